/*
 * Tests the stamina gauge and the stamina dialogs in a menu scene that Display builds from named
 * objects. FreshMenu and EndMenu reset and tear down the menu state around each test. The gauge
 * shows the count, the time to full recovery and four lit or unlit sprites. Its add button opens a
 * dialog through DialogManager, and buying there raises stamina only when the StandInStore is set
 * to paying.
 */
using System;
using System.Reflection;
using Data;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.BattleWorld;

namespace Game.Tests
{
	[Collection("Engine")]
	public class StaminaDisplayTests : IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();
		/// <summary>
		/// Each gauge is compared by reference with On to tell whether it is lit.
		/// </summary>
		static readonly Sprite Off = Resources.Load<Sprite>("Off"), On = Resources.Load<Sprite>("On");

		public StaminaDisplayTests() { CharaSelectTests.FreshMenu(); }
		public void Dispose() { CharaSelectTests.EndMenu(m_Folder); }

		static PlayerData Cat { get { return PlayerData.GetInstance(PLAYER_CHARACTER.Cat01); } }
		static int Stamina { get { return StaminaData.GetInstance().CurrentStamina; } }

		// The stamina gauge as a menu scene holds it (its add button on, as the inspector sets it),
		// and the dialog manager with the stamina dialog prefab.
		static DialogManager Display()
		{
			Make("TextStaminaNum", typeof(TextMesh));
			Make("TextRemainTime", typeof(TextMesh));
			// blockSprites puts Off at index 0 and On at index 1 for each of the four gauges
			// ImgGuage1 to ImgGuage4.
			for (int i = 1; i <= 4; i++) Make("ImgGuage" + i, typeof(SpriteRenderer), typeof(Draw.SpriteChanger)).GetComponent<Draw.SpriteChanger>().blockSprites = new[] { Off, On };
			Make("ImgAddStamina", typeof(SpriteRenderer));
			BattleWorld.Button("BGBtn", (int)Common.Define.eButton.AddStamina);
			var display = new GameObject("StaminaDisplay").AddComponent<StaminaDisplayControl>();
			// The field is non-public, so reflection sets it. If the field is renamed, GetField
			// returns null and this line fails at run time.
			typeof(StaminaDisplayControl).GetField("AutoBtnEnabled", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(display, true);

			var manager = Dialogs.Manager();
			manager.StaminaDialogObj.GetComponent<StaminaDialogControl>().OperationGuard = Prefab("CanvasOperationGuard");
			PistonIAPManager.GetInstance();
			// One frame step lets the new components run their Start before the test reads them.
			Frames.Step();
			return manager;
		}

		static string Mesh(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
		static bool Lit(int gauge) { return GameObject.Find("ImgGuage" + gauge).GetComponent<SpriteRenderer>().sprite == On; }

		// The dialog that shows two frames after it is asked for: the dialog manager makes it, then it starts.
		static StaminaDialogControl ShownDialog(out string text)
		{
			Frames.Run(2);
			var dialog = UnityEngine.Object.FindObjectOfType<StaminaDialogControl>();
			text = dialog.transform.Find("Panel/Text").GetComponent<Text>().text;
			// Every stamina dialog is expected to show the ¥120 price, so the check sits in the
			// shared helper.
			Assert.Equal("\u00a5120", dialog.transform.Find("Panel/ImageKakaku/Text").GetComponent<Text>().text);
			return dialog;
		}

		[Fact]
		public void TheGaugeCountsRecoveryAndItsAddButtonBuysStaminaOnlyFromAPayingStore()
		{
			Cat.CurrentStamina = 1;
			// The 3 and 14:55 here and the 58:20 below fit 900 s a point and a full gauge of four.
			// 1805.5 s gives two points, taking 1 to 3, and leaves 894.5 s until the fourth point.
			Cat.BaseStaminaTime = DateTime.Now.AddSeconds(-1805.5);
			Display();
			Assert.Equal("3", Mesh("TextStaminaNum"));
			Assert.Equal("14:55", Mesh("TextRemainTime"));
			Assert.True(Lit(3));
			Assert.False(Lit(4));

			string text;
			Tap("BGBtn");
			ShownDialog(out text).BtnAction_BuyStamina();
			Assert.Equal("気力が増やせるよ\n４ポイントチャージする？\n(完全回復まで14:55)", text);
			Frames.Run(2);
			// With the store not paying, the buy closes the dialog and removes the guard but
			// grants nothing: stamina stays 3.
			Assert.Null(UnityEngine.Object.FindObjectOfType<StaminaDialogControl>());
			Assert.Null(GameObject.Find("CanvasOperationGuard"));
			Assert.Equal(3, Stamina);

			StandInStore.SetPaying(true);
			Tap("BGBtn");
			ShownDialog(out text).BtnAction_BuyStamina();
			Frames.Run(2);
			// Once the store pays, the buy adds four points: 3 becomes 7, which is above the four
			// gauges. The time then reads "--:--" as it does at full.
			Assert.Equal(7, Stamina);
			Assert.Equal("7", Mesh("TextStaminaNum"));
			Assert.Equal("--:--", Mesh("TextRemainTime"));
		}

		[Fact]
		public void AtFullStaminaTheAddButtonIsOffAndAllGaugesAreLit()
		{
			// Fresh fighters start with full stamina, so the add button is hidden and cannot be
			// touched.
			Display();
			Assert.False(GameObject.Find("ImgAddStamina").GetComponent<SpriteRenderer>().enabled);
			Assert.False(GameObject.Find("BGBtn").GetComponent<UI.Button>().touchable);
			Assert.Equal("--:--", Mesh("TextRemainTime"));
			Assert.True(Lit(1) && Lit(4));
		}

		[Fact]
		public void OutOfStaminaDialogsShowOneAtATimeWithTheTimeToFullRecovery()
		{
			Cat.CurrentStamina = 0;
			Cat.BaseStaminaTime = DateTime.Now.AddSeconds(-100.5);
			var manager = Display();
			manager.Generate(DialogManager.DIALOG_TYPE.STAMINA_ZERO);
			// Two dialogs are asked for at once, but only one may be shown. The second appears
			// only after the first is closed.
			manager.Generate(DialogManager.DIALOG_TYPE.STAMINA_ADD);
			string text;
			var first = ShownDialog(out text);
			Assert.Equal("気力がもうないよ…\n４ポイントチャージする？\n(完全回復まで58:20)", text);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<StaminaDialogControl>());

			first.BtnAction_CloseDialog();
			ShownDialog(out text);
			Assert.StartsWith("気力が増やせるよ", text);
			// Closing the dialogs buys nothing, so stamina is still 0.
			Assert.Equal(0, Stamina);
		}
	}
}
