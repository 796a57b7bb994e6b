/*
 * Runs the fighter select scene on objects built in code and checks buying, picking and saving
 * fighters. FreshMenu resets the frame loop and the fighters, reads the save and sets an unpaid
 * store before each test. EndMenu resets again and removes the test folder afterwards. Open
 * creates every object the scene redraws by name, adds CharaSelectScene to a GameController and
 * runs 30 frames. Tests then call _ButtonAction with the scene's button ids, step frames, and read
 * sprites, texts and images by path.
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
	public class CharaSelectTests : IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();

		public CharaSelectTests() { FreshMenu(); }
		public void Dispose() { EndMenu(m_Folder); }

		// A menu scene's start (in a test's own folder, no web): fresh fighters, the save read (none yet), an unpaid store.
		internal static void FreshMenu()
		{
			BattleWorld.NewScene();
			DataRulesTests.FreshFighters();
			SaveLoadManager.GetInstance().Load();
			// Clears the purchase manager's static instance left by any earlier test.
			PistonIAPManager.INSTANCE = null;
			StandInStore.SetPaying(false);
		}

		// The scene is left (its OnDestroy saves) before the test folder goes; Cat is the fighter again.
		internal static void EndMenu(TestFolder folder)
		{
			Frames.Reset();
			DataRulesTests.FreshFighters();
			StandInStore.SetPaying(false);
			folder.Dispose();
		}

		// The back button as SceneBase._InitBtn finds it, and the inspector's operation guard prefab.
		internal static GameObject BackButton()
		{
			// The back button takes id 0.
			BattleWorld.Button("Btn/BtnBack", 0);
			return Prefab("CanvasOperationGuard");
		}

		// The fighter select scene: the objects redraw looks up by name, then the scene run into its main mode.
		static CharaSelectScene Open()
		{
			var guard = BackButton();
			for (int i = 0; i < 4; i++)
				foreach (var p in new[] { "Chara", "Lock", "Select" }) Make("SelectButton" + i + "/ButtonItem/" + p, typeof(SpriteRenderer));
			foreach (var p in new[] { "SelectedChara", "TypeFrame" }) Make(p, typeof(SpriteRenderer));
			foreach (var p in new[] { "TextType", "TextLevel", "TextStar", "TextExp", "TextName1", "TextName2", "TextDetail", "TextAttackDetail", "TextSpecialDetail", "GuideBuy/Text" })
				Make(p, typeof(Text));
			foreach (var p in new[] { "Text/TextMeshAttack", "Text/TextMeshSpecial" }) Make(p, typeof(TextMesh));
			foreach (var p in new[] { "ButtonBuy", "ButtonDecide", "GuideBuy" }) Make(p, typeof(Image));
			// The guard prefab has to be handed to the scene before its first frame runs.
			var scene = new GameObject("GameController").AddComponent<CharaSelectScene>();
			scene.OperationGuard = guard;
			// Thirty frames carry the scene from its start into its main mode.
			Frames.Run(30);
			return scene;
		}

		static T Get<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }
		/// <summary>
		/// A fighter counts as locked while its Lock sprite is enabled. Slots count from 0, so
		/// Fox's slot is 1 while its button id is 2.
		/// </summary>
		static bool Locked(int fighter) { return Get<SpriteRenderer>("SelectButton" + fighter + "/ButtonItem/Lock").enabled; }

		// CharaSelectScene.eButton: the fighter tabs, Buy and Decide.
		const int Fox = 2, Cow = 3, Penguin = 4, Buy = 5, Decide = 6;

		[Fact]
		public void AFighterIsBoughtOnlyFromAPayingStoreAndThenPickedForHome()
		{
			var scene = Open();
			// The buy guide's price text is already set before any tab is chosen.
			Assert.Equal("\u00a5120", Get<Text>("GuideBuy/Text").text);
			scene._ButtonAction(Fox);
			Frames.Step();
			Assert.Equal("ツネチカ", Get<Text>("TextName1").text);
			Assert.True(Locked(1));
			Assert.True(Get<Image>("ButtonBuy").enabled);
			Assert.True(Get<Image>("GuideBuy").enabled);

			// With the store unpaid, the purchase fails: the operation guard shows during the
			// attempt, is gone two frames later, and Fox stays unowned.
			scene._ButtonAction(Buy);
			Assert.NotNull(GameObject.Find("CanvasOperationGuard"));
			Frames.Run(2);
			Assert.Null(GameObject.Find("CanvasOperationGuard"));
			Assert.False(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Fox01));

			StandInStore.SetPaying(true);
			// Once the store pays, the same button buys Fox, unlocks its slot and swaps the Buy
			// button for Decide.
			scene._ButtonAction(Buy);
			Frames.Run(2);
			Assert.True(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Fox01));
			Assert.False(Locked(1));
			Assert.True(Get<Image>("ButtonDecide").enabled);
			Assert.False(Get<Image>("ButtonBuy").enabled);

			// Buying doesn't change the current fighter; only Decide does.
			Assert.Equal(PLAYER_CHARACTER.Cat01, PlayerDataManager.GetCurrentPlayerCharacter());
			scene._ButtonAction(Decide);
			Frames.Run(30);
			Assert.Equal("BoxingHome", SceneManager.s_Requested.Last());
			Assert.Equal(PLAYER_CHARACTER.Fox01, PlayerDataManager.GetCurrentPlayerCharacter());
		}

		[Fact]
		public void AnUnownedTabThenBackLeavesWithTheFighterOnEntry()
		{
			var scene = Open();
			scene._ButtonAction(Cow);
			Tap("Btn/BtnBack");
			Frames.Run(30);
			Assert.Equal("BoxingHome", SceneManager.s_Requested.Last());
			UnityEngine.Object.Destroy(scene.gameObject);	// what loading the next scene does
			Frames.Step();
			Assert.Equal(PLAYER_CHARACTER.Cat01, PlayerDataManager.GetCurrentPlayerCharacter());
			DataRulesTests.FreshFighters();
			// The in-memory fighter is changed to Cow and then the save is read back; Cat returns,
			// which shows that leaving saved Cat.
			PlayerDataManager.ChangePlayerCharater(PLAYER_CHARACTER.Cow01);
			SaveLoadManager.GetInstance().Load();
			Assert.Equal(PLAYER_CHARACTER.Cat01, PlayerDataManager.GetCurrentPlayerCharacter());
		}

		[Fact]
		public void AfterTheMiddleCourseOneFighterIsFreeThroughTheDialogAndTheLastPickIsSavedOnLeaving()
		{
			var cat = PlayerData.GetInstance(PLAYER_CHARACTER.Cat01);
			cat.SetGameStart(COURSE_TYPE.MIDDLE, STAGE_TYPE.STAGE_04);
			// A KO win on STAGE_04 of the MIDDLE course makes one fighter free, so Cow's buy guide
			// is hidden.
			cat.SetBattleResult(GAME_RESULT.WIN_KO, 0, 1);
			Dialogs.Manager();
			var scene = Open();
			scene._ButtonAction(Cow);
			Frames.Step();
			Assert.False(Get<Image>("GuideBuy").enabled);

			scene._ButtonAction(Buy);
			Frames.Run(2);
			var dialog = UnityEngine.Object.FindObjectOfType<YesNoDialogControl>();
			Assert.Contains("フォード", dialog.transform.Find("Panel/Text").GetComponent<Text>().text);
			// Answering No leaves Cow unowned, and Buy can ask again.
			dialog.BtnAction_No();
			Assert.False(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Cow01));

			scene._ButtonAction(Buy);
			Frames.Run(2);
			UnityEngine.Object.FindObjectOfType<YesNoDialogControl>().BtnAction_Yes();
			Assert.True(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Cow01));
			Assert.False(Locked(2));
			// Once the free fighter has been taken, Penguin shows its buy guide again.
			scene._ButtonAction(Penguin);
			Frames.Step();
			Assert.True(Get<Image>("GuideBuy").enabled);

			// Cow is the last tab picked before the scene is destroyed; reloading after resetting
			// the fighters gives Cow, so it was saved on leaving.
			scene._ButtonAction(Cow);
			UnityEngine.Object.Destroy(scene.gameObject);	// what loading the next scene does
			Frames.Step();
			DataRulesTests.FreshFighters();
			SaveLoadManager.GetInstance().Load();
			Assert.Equal(PLAYER_CHARACTER.Cow01, PlayerDataManager.GetCurrentPlayerCharacter());
			Assert.True(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Cow01));
		}
	}
}
