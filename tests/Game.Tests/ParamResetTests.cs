/*
 * Checks the stat reset scene, where a new split of points becomes the fighter's stats only after
 * a paid purchase. Open builds the texts and buttons the scene looks up and sets the operation
 * guard. It also wires the Buy button to the scene the way its inspector would. Tap calls
 * _ButtonAction directly with the eButton ids and then steps one frame. Payment is simulated by
 * StandInStore.SetPaying, so the same press first fails and then succeeds.
 */
using System;
using System.Linq;
using BoxParamReset;
using Data;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.BattleWorld;

namespace Game.Tests
{
	[Collection("Engine")]
	public class ParamResetTests : IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();
		/// <summary>
		/// Set by Open, so Open must run before Tap or any Buy press; the Buy listener reads this
		/// field when clicked.
		/// </summary>
		ParamResetScene m_Scene;

		public ParamResetTests()
		{
			CharaSelectTests.FreshMenu();
			Cat.Exp = 49;	// level 2: five points to spread
		}

		public void Dispose() { CharaSelectTests.EndMenu(m_Folder); }

		static PlayerData Cat { get { return PlayerData.GetInstance(PLAYER_CHARACTER.Cat01); } }

		// The stat reset scene: the texts Start looks up, the Buy button wired to the scene as its inspector does.
		void Open()
		{
			var guard = CharaSelectTests.BackButton();
			for (int i = 1; i <= 4; i++)
				foreach (var t in new[] { "TextParamNum1", "TextParamNum2" }) Make("PanelParam" + i + "/" + t, typeof(Text));
			foreach (var t in new[] { "PanelLV/Text", "GuideBuy/Text" }) Make(t, typeof(Text));
			Make("SelectedChara", typeof(SpriteRenderer));
			var buy = Make("ButtonBuy", typeof(UnityEngine.UI.Button)).GetComponent<UnityEngine.UI.Button>();
			m_Scene = new GameObject("GameController").AddComponent<ParamResetScene>();
			m_Scene.OperationGuard = guard;
			// The listener calls the scene with the Buy id, as a press of the real button would.
			buy.onClick.AddListener(() => m_Scene._ButtonAction(Buy));
			// The 30 frames let the scene's start-up fill the texts and the fade-in end.
			Frames.Run(30);
		}

		// ParamResetScene.eButton
		const int Up1 = 1, Up3 = 3, Down1 = 5, Down2 = 6, Buy = 9;

		/// <summary>
		/// Several actions go in before a single step, so the texts are checked once, after all of
		/// them.
		/// </summary>
		void Tap(params int[] buttons) { foreach (var b in buttons) m_Scene._ButtonAction(b); Frames.Step(); }
		static string Shown(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
		static UnityEngine.UI.Button BuyButton { get { return GameObject.Find("ButtonBuy").GetComponent<UnityEngine.UI.Button>(); } }

		[Fact]
		public void ANewSplitIsAppliedOnlyWhenTheStorePays()
		{
			Open();
			// At level 2 there are five points, and four stats at 1 use four of them, which leaves
			// the one shown.
			Assert.Equal("LV2 残りポイント<color=#FFE300>1</color>", Shown("PanelLV/Text"));
			Assert.Equal("\u00a5120", Shown("GuideBuy/Text"));
			// Buy stays off while the split still matches the saved stats.
			Assert.False(BuyButton.interactable);

			Tap(Up1);
			// The raised value is shown in the colour used for values above the saved stat.
			Assert.Equal("<color=#88D9FF>2</color>", Shown("PanelParam1/TextParamNum2"));
			Assert.Equal("LV2 残りポイント0", Shown("PanelLV/Text"));
			BuyButton.Press();
			Assert.NotNull(GameObject.Find("CanvasOperationGuard"));
			// Without payment the guard is up for the purchase and gone within two frames, and the
			// stats stay unchanged.
			Frames.Run(2);
			Assert.Null(GameObject.Find("CanvasOperationGuard"));
			Assert.Equal(new[] { 1, 1, 1, 1 }, Cat.Ability);

			StandInStore.SetPaying(true);
			BuyButton.Press();
			Frames.Run(2);
			Assert.Equal(new[] { 2, 1, 1, 1 }, Cat.Ability);
			Assert.Equal("2", Shown("PanelParam1/TextParamNum1"));
			// After the purchase the split matches the saved stats again, so Buy turns off.
			Assert.False(BuyButton.interactable);

			BattleWorld.Tap("Btn/BtnBack");
			Frames.Run(30);
			Assert.Equal("BoxingHome", SceneManager.s_Requested.Last());
		}

		[Fact]
		public void PointsMoveOnlyWithinTheLevelsTotalAndNoStatGoesBelowOne()
		{
			// A saved 2,1,1,1 spends all five points before the scene opens.
			Cat.SetNewParam(new[] { 2, 1, 1, 1 });
			Cat.ApplyNewParam();
			Open();
			Tap(Down2, Up3);	// VIT 1 to 0, then a sixth point
			// The lowering was refused because the stat was at 1, and the raise was refused
			// because no point was left, so both show 1.
			Assert.Equal("1", Shown("PanelParam2/TextParamNum2"));
			Assert.Equal("1", Shown("PanelParam3/TextParamNum2"));

			Tap(Down1);
			// A value below the saved stat gets the other colour.
			Assert.Equal("<color=#FFB4A0>1</color>", Shown("PanelParam1/TextParamNum2"));
			// With a point unspent, Buy stays off even though the split differs from the saved
			// one.
			Assert.False(BuyButton.interactable);
			Tap(Up3);
			Assert.Equal("<color=#88D9FF>2</color>", Shown("PanelParam3/TextParamNum2"));
			// With all five points spent and the split different from the saved stats, Buy comes
			// on.
			Assert.True(BuyButton.interactable);
		}
	}
}
