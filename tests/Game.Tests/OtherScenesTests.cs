/*
 * Checks the tutorial, result and shop scenes. Each test builds the named objects a scene looks
 * up, mostly under a "GameController", then adds the scene component last. It runs frames past the
 * fade-in and then drives the scene with BattleWorld.Tap or faked touches. Page labels, frame
 * sprites, button touchability, music and SceneManager.s_Requested show the outcome. The
 * constructor resets the world and the request list so that Last() sees only this test's requests.
 */
using System;
using System.Linq;
using BoxTutorial;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	// Job 17: the tutorial, game-over/clear result, shop and demo scenes, each on a "GameController"
	// with the objects it looks up by name.
	[Collection("Engine")]
	public class OtherScenesTests : IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();

		public OtherScenesTests()
		{
			BattleWorld.NewScene();
			SceneManager.s_Requested.Clear();
		}

		public void Dispose() { m_Folder.Dispose(); }

		/// <summary>
		/// Four taps on Next, each followed by a 30-frame turn, take the tutorial from page 1 to
		/// page 5. A fifth tap leaves for BoxingGame.
		/// </summary>
		[Fact]
		public void TutorialTurnsItsPagesAndLeavesForTheGameFromTheLastOne()
		{
			var gc = Tutorial(TutorialScene.eType.AlphaTest);
			for (int i = 0; i < 4; i++)
			{
				BattleWorld.Tap("GameController/Next Button");
				Frames.Run(30);
			}
			Assert.Equal("5 / 5", Page(gc));
			// The frame sprite index is the page number minus one, so page 5 shows Tutorial4.
			Assert.Equal("Tutorial4", Frame(gc).sprite.name);
			Assert.Empty(SceneManager.s_Requested);

			BattleWorld.Tap("GameController/Next Button");
			Frames.Run(30);
			Assert.Equal("BoxingGame", SceneManager.s_Requested.Last());
		}

		[Fact]
		public void TutorialFrameTapTurnsForwardOnTheRightAndBackOnTheLeftButNotBeforePageOne()
		{
			var gc = Tutorial(TutorialScene.eType.AlphaTest);
			var back = gc.transform.Find("Back Button").GetComponent<UI.Button>();
			// A tap on the left half on page 1 turns nothing, and Back stays untouchable there.
			TapFrame(-1f);
			Frames.Run(30);
			Assert.Equal("1 / 5", Page(gc));
			Assert.False(back.touchable);

			TapFrame(1f);
			Frames.Run(5);
			// Five frames into the turn the page label is hidden, which shows the turn is under
			// way.
			Assert.False(gc.transform.Find("Page").GetComponent<UI.Label>().visible);
			TapFrame(1f);	// mid-turn: dropped
			Frames.Run(30);
			// The tap made mid-turn was ignored, so one turn ends on page 2 rather than 3.
			Assert.Equal("2 / 5", Page(gc));
			Assert.Equal("Tutorial1", Frame(gc).sprite.name);
			Assert.True(back.touchable);

			TapFrame(-1f);
			Frames.Run(30);
			Assert.Equal("1 / 5", Page(gc));
			Assert.Equal("Tutorial0", Frame(gc).sprite.name);
		}

		[Fact]
		public void DummyTutorialCannotBeSkippedAndItsOnlyPageLeavesForTheTitle()
		{
			// The dummy type has a single page, so Next on it ends the tutorial.
			var gc = Tutorial(TutorialScene.eType.Dummy);
			Assert.Equal("1 / 1", Page(gc));
			Assert.False(gc.transform.Find("Skip Button").GetComponent<UI.Button>().touchable);
			BattleWorld.Tap("GameController/Next Button");
			Frames.Run(30);
			Assert.Equal("BoxingTitle", SceneManager.s_Requested.Last());
			// Leaving does not change the frame, which still shows Tutorial0.
			Assert.Equal("Tutorial0", Frame(gc).sprite.name);
		}

		[Fact]
		public void ResultAfterStageThreeShowsTheClearSetToWinnerMusicAndGoesToTheTitle()
		{
			// Three GoNextStage calls after StartGame put the game past stage 3, which selects the
			// clear set.
			Data.GameData.GetInstance().StartGame();
			for (int i = 0; i < 3; i++) Data.GameData.GetInstance().GoNextStage();
			var gameover = Result();
			Assert.False(gameover.activeSelf);
			Assert.True(GameObject.Find("ClearSet").activeSelf);
			Assert.Equal("Winner", Playing().clip.name);

			BattleWorld.Tap("BtnGoTitle");
			Frames.Run(61);	// the music's 1 s fade-out
			Assert.Null(Playing());
			Assert.Equal("BoxingTitle", SceneManager.s_Requested.Last());
		}

		[Fact]
		public void ResultUpToStageThreeShowsAGameOverHintToLoserMusic()
		{
			Data.GameData.GetInstance().StartGame();
			var gameover = Result();
			Assert.True(gameover.activeSelf);
			// GameObject.Find skips inactive objects, so a null here means the scene deactivated
			// ClearSet.
			Assert.Null(GameObject.Find("ClearSet"));
			var hint = Enumerable.Range(1, 3).Select(i => gameover.transform.Find("Text" + i).GetComponent<TextMesh>().text).ToArray();
			// Each of the three hint lines Text1 to Text3 must be filled.
			Assert.All(hint, line => Assert.False(string.IsNullOrEmpty(line)));
			Assert.Equal("Loser", Playing().clip.name);
		}

		[Fact]
		public void ShopBackGoesHomeWithTheCancelSoundOnceFadedIn()
		{
			var btn = BattleWorld.Button("Btn/BtnBack", 0);
			new GameObject("GameController").AddComponent<BoxShop.ShopScene>();
			Frames.Step();
			// This tap comes one frame after the scene was added, still inside the fade-in; 40
			// frames later nothing has been requested, so the tap was dropped.
			BattleWorld.Tap(btn);
			Frames.Run(40);
			Assert.Empty(SceneManager.s_Requested);

			BattleWorld.Tap(btn);
			// The cancel sound starts on the frame after the tap, and the home scene is requested
			// after a 30-frame fade.
			Frames.Step();
			Assert.True(BattleWorld.Playing("Common01"));
			Frames.Run(30);
			Assert.Equal("BoxingHome", SceneManager.s_Requested.Last());
		}

		// The tutorial scene's objects: buttons Skip/Back/Next (ids 0 to 2), the page label and the
		// frame with its left and right tap colliders; run until the fade-in is over.
		static GameObject Tutorial(TutorialScene.eType type)
		{
			// The type is set before the scene is added, since the scene reads it at start. The
			// main camera is tagged so that screen taps can be turned into world points.
			TutorialScene.SetType(type);
			new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
			var gc = new GameObject("GameController");
			string[] buttons = { "Skip Button", "Back Button", "Next Button" };
			for (int i = 0; i < buttons.Length; i++)
			{
				// The buttons sit at x -1, 0 and 1 and y -5, below the frame's colliders at y 0,
				// so a frame tap never lands on a button.
				BattleWorld.Button(gc, buttons[i], i).transform.position = new Vector3(i - 1, -5f, 0f);
			}
			BattleWorld.Make(gc, "Page", typeof(UI.Label));
			var frame = BattleWorld.Make(gc, "Main Frame", typeof(SpriteRenderer), typeof(Extend.SpriteRend), typeof(Extend.Trans));
			// Two colliders, one unit left and one unit right of the frame's centre, tell a
			// backward tap from a forward one.
			frame.AddComponent<BoxCollider2D>().offset = new Vector2(-1f, 0f);
			frame.AddComponent<BoxCollider2D>().offset = new Vector2(1f, 0f);
			gc.AddComponent<TutorialScene>();
			Frames.Run(40);
			return gc;
		}

		// A finger lifted over the frame at world x (the camera shows 100 pixels a unit).
		static void TapFrame(float x)
		{
			// With 100 pixels a unit, TapFrame(1) lifts the finger 100 pixels right of the screen
			// centre, over the right collider.
			Input.SetTouches(new Touch { position = new Vector2(Screen.width / 2f + x * 100f, Screen.height / 2f), phase = TouchPhase.Ended });
			Frames.Step();
			// The touches are cleared after one frame so that the lift is seen only once.
			Input.SetTouches();
		}

		static string Page(GameObject gc) { return gc.transform.Find("Page").GetComponent<UI.Label>().text; }
		static SpriteRenderer Frame(GameObject gc) { return gc.transform.Find("Main Frame").GetComponent<SpriteRenderer>(); }

		// The result scene's two sets, its text lines and its button; returns the game-over set.
		static GameObject Result()
		{
			// Both sets start active, and the scene hides the one that does not apply; the 40
			// frames cover its start-up and fade-in.
			var gameover = BattleWorld.Make("GameoverSet");
			for (int i = 1; i <= 3; i++) BattleWorld.Make(gameover, "Text" + i, typeof(TextMesh));
			BattleWorld.Make("ClearSet");
			BattleWorld.Button("BtnGoTitle", 0);
			new GameObject("GameController").AddComponent<BoxResult.ResultScene>();
			Frames.Run(40);
			return gameover;
		}

		static AudioSource[] Sources() { return GameObject.Find("Audio").GetComponents<AudioSource>(); }
		/// <summary>
		/// Returns the first source playing Winner or Loser, or null once the music has stopped.
		/// </summary>
		static AudioSource Playing() { return Sources().FirstOrDefault(s => s.isPlaying && s.clip != null && (s.clip.name == "Winner" || s.clip.name == "Loser")); }
	}
}
