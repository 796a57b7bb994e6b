/*
 * Tests the title scene. TitleWorld.Build creates every object its scripts look up by name, and
 * Run plays 40 frames. The tests check that the title loads saved options, shows the version and
 * moves to the home scene. They also check that the options popup toggles sound, keeps flick
 * sensitivity within 0 to 4 and saves only on close. Restore shows a notice and gives back
 * characters bought before a fresh install, and the licence button leaves for its scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BoxTitle;
using Data;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	// The title scene (BoxingTitle) as its scripts look it up by name: the Start and Option buttons, the
	// version text, the banner manager and banners, and the options popup "PUMenu" with its parts.
	static class TitleWorld
	{
		public static TitleScene Build()
		{
			string[] menuButtons = { "BtnClose", "BtnSound", "BtnGoLicense", "BtnRestore", "BtnFlickSensitivityUp", "BtnFlickSensitivityDown" };	// PUControl.eButton 0 to 5
			// Each button's id is its index in menuButtons.
			for (int i = 0; i < menuButtons.Length; i++) BattleWorld.Button("PUMenu/Btn/" + menuButtons[i], i);
			foreach (var t in new[] { "SoundONOFF1", "SoundONOFF2", "FlickSensitivity1", "FlickSensitivity2", "FlickSensitivity3" })
				BattleWorld.Make("PUMenu/Text/" + t, typeof(MeshRenderer));
			BattleWorld.Make("PUMenu/Window", typeof(SpriteRenderer));
			BattleWorld.Make("PUMenu/Subject", typeof(SpriteRenderer));
			BattleWorld.Make("PUMenu/ClickBlocker", typeof(SpriteRenderer), typeof(BoxCollider2D));
			var gauge = BattleWorld.Make("PUMenu/Image/FlickSensitivityGuage", typeof(SpriteRenderer), typeof(Draw.SpriteChanger));
			// The five gauge sprites are named gauge0 to gauge4, so a test can read the shown
			// level from the sprite's name.
			gauge.GetComponent<Draw.SpriteChanger>().blockSprites = Enumerable.Range(0, 5).Select(i => new Sprite { name = "gauge" + i }).ToArray();
			// PUControl is added after its child objects exist, so its lookups by name can find
			// them.
			BattleWorld.Make("PUMenu").AddComponent<PUControl>();
			BattleWorld.Button("Btn/BtnStart", 0);
			BattleWorld.Button("Btn/BtnOption", 1);
			BattleWorld.Make("Version", typeof(TextMesh));
			BattleWorld.Make("NCInfoManager", typeof(NC.InfoDisplay.InformationControl));
			foreach (var b in new[] { "ImageAppliTop", "ImageAppliBottom" }) BattleWorld.Make(b, typeof(UnityEngine.UI.Button), typeof(UnityEngine.UI.Image));
			return new GameObject("GameController").AddComponent<TitleScene>();
		}

		// Builds the scene and runs it past the fade-in, ready for input.
		public static TitleScene Run()
		{
			var title = Build();
			Frames.Run(40);
			return title;
		}
	}

	[Collection("Engine")]
	public class TitleTests : IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();

		public TitleTests()
		{
			BattleWorld.NewScene();
			Common.Flick.CurrentFlickSensitivityLevel = Common.Flick.DefaultFlickSensitivityLevel;
			// Scene requests are cleared so a test can assert the exact list it expects.
			SceneManager.s_Requested.Clear();
		}

		public void Dispose()
		{
			Common.Flick.CurrentFlickSensitivityLevel = Common.Flick.DefaultFlickSensitivityLevel;
			CharaSelectTests.EndMenu(m_Folder);
		}

		static Lib.Audio Audio { get { return Lib.Audio.GetInstance().GetComponent<Lib.Audio>(); } }
		static Sprite Gauge { get { return GameObject.Find("PUMenu/Image/FlickSensitivityGuage").GetComponent<SpriteRenderer>().sprite; } }
		static bool PopupShown { get { return GameObject.Find("PUMenu/Window").GetComponent<SpriteRenderer>().enabled; } }

		[Fact]
		public void TitleLoadsTheSaveShowsTheVersionAndStartGoesHome()
		{
			Audio.mute = true;
			Common.Flick.CurrentFlickSensitivityLevel = 1;
			SaveLoadManager.GetInstance().SaveOption();
			// A new run of the app: nothing loaded yet, options back to their defaults.
			typeof(SaveLoadManager).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			Lib.Audio.DestroyInstance();
			Frames.Reset();
			Common.Flick.CurrentFlickSensitivityLevel = Common.Flick.DefaultFlickSensitivityLevel;

			TitleWorld.Run();
			Assert.True(SaveLoadManager.GetInstance().IsLoaded());
			Assert.True(Audio.mute);
			Assert.Equal(0.9f, Audio.BGMMasterVolume);
			Assert.Equal("Version 1.0.0", GameObject.Find("Version").GetComponent<TextMesh>().text);
			// The loaded level 1 appears on the gauge, not the default level.
			Assert.Equal("gauge1", Gauge.name);
			Assert.False(PopupShown);

			BattleWorld.Tap("Btn/BtnStart");
			Frames.Step();
			// Start plays the sound and removes both banners at once. Only after the fade does it
			// ask for BoxingHome, and for no other scene.
			Assert.True(BattleWorld.Playing("Common03"));
			Assert.Null(GameObject.Find("ImageAppliTop"));
			Assert.Null(GameObject.Find("ImageAppliBottom"));
			Frames.Run(30);
			Assert.Equal(new[] { "BoxingHome" }, SceneManager.s_Requested);
		}

		[Fact]
		public void OptionsToggleSoundAndStepSensitivityWithinItsRangeAndCloseSaves()
		{
			TitleWorld.Run();
			BattleWorld.Tap("Btn/BtnOption");
			Frames.Step();
			Assert.True(PopupShown);

			BattleWorld.Tap("PUMenu/Btn/BtnSound");
			Assert.True(Audio.mute);
			BattleWorld.Tap("PUMenu/Btn/BtnSound");
			Assert.False(Audio.mute);
			// Each tap flips mute, so the third tap leaves it on.
			BattleWorld.Tap("PUMenu/Btn/BtnSound");

			BattleWorld.Tap("PUMenu/Btn/BtnFlickSensitivityUp");
			BattleWorld.Tap("PUMenu/Btn/BtnFlickSensitivityUp");
			// Two steps up reach 4. From there, six steps down stop at 0 rather than going
			// negative, and one more step up gives 1, the value saved on close.
			Assert.Equal(4, Common.Flick.CurrentFlickSensitivityLevel);
			Assert.Equal("gauge4", Gauge.name);
			for (int i = 0; i < 6; i++) BattleWorld.Tap("PUMenu/Btn/BtnFlickSensitivityDown");
			Assert.Equal("gauge0", Gauge.name);
			BattleWorld.Tap("PUMenu/Btn/BtnFlickSensitivityUp");
			// Changes in the popup are not written until it is closed.
			Assert.False(File.Exists(Path.Combine(m_Folder.Dir, "XmlData.bin")));

			BattleWorld.Tap("PUMenu/Btn/BtnClose");
			Frames.Step();
			Assert.False(PopupShown);
			Assert.False(GameObject.Find("PUMenu/Btn/BtnClose").GetComponent<BoxCollider2D>().enabled);
			// What was saved comes back on the next load.
			Audio.mute = false;
			// Different values are set before Load, so the asserts prove the saved values were
			// read back.
			Common.Flick.CurrentFlickSensitivityLevel = 3;
			SaveLoadManager.GetInstance().Load();
			Assert.True(Audio.mute);
			Assert.Equal(1, Common.Flick.CurrentFlickSensitivityLevel);
			Assert.Empty(SceneManager.s_Requested);
		}

		[Fact]
		public void RestoreClosesThePopupWithANoticeAndLicenceLeavesTheTitle()
		{
			// A dialog manager must exist for the restore notice to be shown.
			Dialogs.Manager();
			TitleWorld.Run();
			BattleWorld.Tap("Btn/BtnOption");
			Frames.Step();
			BattleWorld.Tap("PUMenu/Btn/BtnRestore");
			Frames.Run(2);
			Assert.False(PopupShown);
			Assert.Contains("iOS Only.", UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Select(t => t.text));
			// Restore also writes the save file.
			Assert.True(File.Exists(Path.Combine(m_Folder.Dir, "XmlData.bin")));
			Assert.Empty(SceneManager.s_Requested);

			BattleWorld.Tap("Btn/BtnOption");
			Frames.Step();
			BattleWorld.Tap("PUMenu/Btn/BtnGoLicense");
			Frames.Step();
			// The licence button removes the banners at once, then asks for BoxingLicense after
			// the fade.
			Assert.Null(GameObject.Find("ImageAppliTop"));
			Frames.Run(30);
			Assert.Equal(new[] { "BoxingLicense" }, SceneManager.s_Requested);
		}

		[Fact]
		public void RestoreGrantsNothingUnpaidAndBringsBackTheFightersBoughtBeforeANewInstall()
		{
			CharaSelectTests.FreshMenu();
			var iap = PistonIAPManager.GetInstance();
			TitleWorld.Run();
			// Restore is reached the way a player does it: open the options, tap Restore, then let
			// two frames run.
			Action restore = () => { BattleWorld.Tap("Btn/BtnOption"); Frames.Step(); BattleWorld.Tap("PUMenu/Btn/BtnRestore"); Frames.Run(2); };
			restore();
			Assert.False(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Fox01));

			StandInStore.SetPaying(true);
			iap.OnPurchaseClicked("playable_character_01");
			Frames.Run(2);
			iap.OnPurchaseClicked("playable_character_03");
			Frames.Run(2);
			DataRulesTests.FreshFighters();	// a new install
			Assert.False(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Fox01));
			restore();
			// Both characters bought before the reset come back through restore, with nothing
			// bought again.
			Assert.True(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Fox01));
			Assert.True(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Penguin01));
		}
	}
}
