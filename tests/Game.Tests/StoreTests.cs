/*
 * Tests in-app purchases through PistonIAPManager against the StandInStore. Each test starts with
 * no manager instance and a store that refuses payment. An unpaid purchase grants nothing but
 * still removes the CanvasOperationGuard. A paying store grants the bought character. A purchase
 * made before the store has answered is refused.
 */
using Data;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class StoreTests : System.IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();

		/// <summary>
		/// Clearing INSTANCE makes GetInstance build a new manager, which must set up the store
		/// again from the start.
		/// </summary>
		public StoreTests() { Frames.Reset(); DataRulesTests.FreshFighters(); PistonIAPManager.INSTANCE = null; StandInStore.SetPaying(false); }
		public void Dispose() { StandInStore.SetPaying(false); m_Folder.Dispose(); }

		[Fact]
		public void UnpaidStoreGrantsNothingAndPayingStoreGrantsTheCharacter()
		{
			var iap = PistonIAPManager.GetInstance();
			// One frame lets the store answer, after which price text is available.
			Frames.Step();
			Assert.NotEqual("", iap.GetPriceText("im_staminaplus"));

			int stamina = StaminaData.GetInstance().CurrentStamina;
			// The guard object is what the purchase flow removes once a purchase ends, whatever
			// the outcome.
			new GameObject("CanvasOperationGuard");
			iap.OnPurchaseClicked("im_staminaplus");
			Frames.Run(2);
			Assert.Equal(stamina, StaminaData.GetInstance().CurrentStamina);
			Assert.Null(GameObject.Find("CanvasOperationGuard"));

			Assert.False(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Fox01));
			StandInStore.SetPaying(true);
			iap.OnPurchaseClicked("playable_character_01");
			Frames.Run(2);
			Assert.True(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Fox01));
		}

		[Fact]
		public void PurchaseBeforeTheStoreAnswersIsRefusedAndFreesTheScreen()
		{
			StandInStore.SetPaying(true);
			var iap = PistonIAPManager.GetInstance();
			// No frame has run yet, so the store has not answered and the price is empty.
			Assert.Equal("", iap.GetPriceText("im_staminaplus"));
			int stamina = StaminaData.GetInstance().CurrentStamina;
			new GameObject("CanvasOperationGuard");
			iap.OnPurchaseClicked("im_staminaplus");
			Frames.Run(2);
			Assert.Equal(stamina, StaminaData.GetInstance().CurrentStamina);
			Assert.Null(GameObject.Find("CanvasOperationGuard"));
		}
	}
}
