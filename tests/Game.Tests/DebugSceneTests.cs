/*
 * Presses the debug scene's on-screen grid buttons by screen position and checks what they do:
 * boss cut-in sprites, a chat-share URL, the alert overlay, and rank results entered into
 * AthleteList. Other tests drive AlertDisplayManager directly through its Display and Undisplay
 * calls. The constructor resets frames, audio, the overlay and the rank singletons. It also
 * registers a hand-built alert prefab under the path the overlay loads it from.
 */
using System;
using System.Linq;
using Data;
using Overlay;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	// Job 18: the debug test scene's on-screen buttons (cut-ins, chat-share URLs, alert overlay, rank
	// data results) and the alert overlay's own rules.
	[Collection("Engine")]
	public class DebugSceneTests
	{
		public DebugSceneTests()
		{
			Frames.Reset();
			Lib.Audio.DestroyInstance();
			AlertDisplayManager.DestroyInstance();
			// The fields are nulled directly so a convention or entries set by one test are gone
			// in the next.
			RankData.m_Instance = null;
			AthleteList.m_Instance = null;
			SceneManager.s_Requested.Clear();
			Resources.AddPrefab("Prefabs/Overlay/AlertDisplay", AlertPrefab());
		}

		[Fact]
		public void DebugButtonsPlayCutInsShareToChatAndOpenAndCloseTheAlert()
		{
			var cutIn = BattleWorld.Make("BossCutIn", typeof(Animation));
			var enemy = BattleWorld.Make(cutIn, "CutIn_Enemy", typeof(SpriteRenderer), typeof(Draw.SpriteChanger));
			// Eight boss sprites named boss0 to boss7, so the sprite's name shows which boss the
			// scene picked.
			enemy.GetComponent<Draw.SpriteChanger>().blockSprites = Enumerable.Range(0, 8).Select(i => Resources.Load<Sprite>("boss" + i)).ToArray();
			new GameObject("GameController").AddComponent<DBGScene.Input_TestSceneTY>();
			// One frame, so the scene's start runs before any click.
			Frames.Step();

			Click(0, 13);	// CUTIN: the next boss each press
			Click(0, 13);
			// The first press shows boss0 and the second boss1; the next button jumps straight to
			// boss3.
			Assert.Equal("boss1", enemy.GetComponent<SpriteRenderer>().sprite.name);
			Click(6, 13);	// ｱﾌﾘｶ
			Assert.Equal("boss3", enemy.GetComponent<SpriteRenderer>().sprite.name);

			Click(0, 15);	// LINE
			string url = Application.s_OpenedURLs.Last();
			Assert.StartsWith("http://line.me/R/msg/text/?", url);
			// The message follows the 27-character prefix; plus signs stand for spaces in the
			// query, so they are turned back before unescaping.
			Assert.Equal("テストメッセージ… http://bit.ly/WgNfU6", Uri.UnescapeDataString(url.Substring(27).Replace('+', ' ')));

			Click(14, 15);	// Win2: 50 wide characters over the three lines
			var alert = AlertDisplayManager.GetInstance().GetComponent<AlertDisplayManager>();
			Assert.True(alert.IsDisplay());
			// 50 characters wrap at 21 a line: 21, 21 and the last 8.
			Assert.Equal(new[] { 21, 21, 8 }, Texts(alert).Select(t => t.Length).ToArray());
			Click(6, 15);	// DelAlert
			Assert.False(alert.IsDisplay());

			// Escape leaves for the debug top scene.
			Input.PressKey(KeyCode.Escape);
			Frames.Step();
			Assert.Equal("DebugTop", SceneManager.s_Requested.Last());
		}

		[Fact]
		public void AlertButtonsCallBackOnceAndTheCloseCallbackComesAFrameLater()
		{
			var alert = AlertDisplayManager.GetInstance().GetComponent<AlertDisplayManager>();
			int ok = 0, yes = 0, no = 0, closed = 0;
			alert.Display(AlertDisplayManager.WindowsType.OneButton, "１２３", () => ok++);
			// A one-button alert puts the message on the first line, blanks the others and starts
			// the window's open animation.
			Assert.Equal(new[] { "１２３", "", "" }, Texts(alert));
			Assert.Equal("WindowOpen", alert.GetComponentInChildren<Animator>().currentState);
			BattleWorld.Tap(Button(alert, "ButtonOK"));
			Assert.Equal(1, ok);
			// After the tap the collider is off, so a second tap cannot call back again; the other
			// kinds' buttons are inactive.
			Assert.False(Button(alert, "ButtonOK").GetComponent<BoxCollider2D>().enabled);
			Assert.False(Button(alert, "ButtonYES").activeSelf);

			alert.Display(AlertDisplayManager.WindowsType.TwoButton, "", () => yes++, () => no++);
			Assert.False(Button(alert, "ButtonOK").activeSelf);
			BattleWorld.Tap(Button(alert, "ButtonNO"));
			// Counted as ok, yes, no: only the NO callback ran.
			Assert.Equal(new[] { 1, 0, 1 }, new[] { ok, yes, no });
			Assert.False(Button(alert, "ButtonYES").GetComponent<BoxCollider2D>().enabled);

			alert.Display(AlertDisplayManager.WindowsType.BGOnly);
			Assert.False(alert.transform.GetChild(0).Find("Window").GetComponent<SpriteRenderer>().enabled);
			Assert.False(Button(alert, "ButtonNO").activeSelf);

			alert.Undisplay(() => closed++);
			// Undisplay hides at once but calls back only after the frames that follow, so two
			// frames are run before the count is 1.
			Assert.False(alert.IsDisplay());
			Assert.Equal(0, closed);
			Frames.Run(2);
			Assert.Equal(1, closed);
			// The NONE type shows nothing.
			alert.Display(AlertDisplayManager.WindowsType.NONE, "x");
			Assert.False(alert.IsDisplay());
		}

		[Fact]
		public void SecondPlaceResultEntersPlayerBossAndMobsAndRanksEachRace()
		{
			new GameObject("GameController").AddComponent<DBGScene.Input_TestSceneTY>();
			Frames.Step();
			Click(2, 14);	// 準敗: 1st in the heat, 8th in the semi-final, no final
			var list = AthleteList.GetInstance();
			// Entry 0 is the player, entry 1 the boss, then six mob athletes.
			Assert.Equal(new[] { "プレイヤー", "顎野堅", "アスリートA", "アスリートB", "アスリートC", "アスリートD", "アスリートE", "アスリートF" },
				Enumerable.Range(0, 8).Select(i => list.charaProvider.GetName(i)).ToArray());
			Assert.Equal(1, list.GetRankingFromEntryIdx(0, eRace.Primary));
			Assert.Equal(8, list.GetRankingFromEntryIdx(0, eRace.SemiFinal));
			Assert.Equal(eAthlete.None, list.GetAthleteFromRanking(1, eRace.Final));
			// The top rank is the best finish over the races run: 1, from the heat; the result
			// scene is requested.
			Assert.Equal(1, list.GetTopRankNumFromEntryIdx(0));
			Assert.Equal("Result", SceneManager.s_Requested.Last());
		}

		[Fact]
		public void FreeConventionFillsWithRevengersAndAFlyingPlayerIsRankedLast()
		{
			RankData.GetInstance().convention = eConvention.Free;
			new GameObject("GameController").AddComponent<DBGScene.Input_TestSceneTY>();
			Frames.Step();
			Click(4, 14);	// 予失: flying in the heat
			var list = AthleteList.GetInstance();
			Assert.False(RankData.GetInstance().IsBossBattle());
			// After the player and Agono the field repeats athletes, Tan and Kou twice each.
			Assert.Equal(new[] { eAthlete.Player, eAthlete.Agono, eAthlete.Tan, eAthlete.Papas, eAthlete.Kou, eAthlete.Tan, eAthlete.Kou, eAthlete.Foo },
				Enumerable.Range(0, 8).Select(list.GetAthleteFromEntryIdx).ToArray());
			// The foul ranks the player 8th in the heat, gives 0 as the top rank, and -1 marks the
			// semi-final never reached.
			Assert.Equal(8, list.GetRankingFromEntryIdx(0, eRace.Primary));
			Assert.True(list.IsFoulFromEntryIdx(0, eRace.Primary));
			Assert.Equal(0, list.GetTopRankNumFromEntryIdx(0));
			Assert.Equal(-1, list.GetRankingFromEntryIdx(0, eRace.SemiFinal));
		}

		// A press on the on-screen button at column col and row row of the 16 by 16 grid.
		static void Click(int col, int row)
		{
			// Aims 5 pixels inside the cell's top-left corner, with y flipped because mouse
			// positions count from the bottom: col 6, row 13 on an 800 by 600 screen gives x 300+5
			// = 305 and y 600-(487+5) = 108.
			var p = new Vector3(Screen.width * col / 16 + 5, Screen.height - (Screen.height * row / 16 + 5), 0);
			Input.PressMouse(p);
			// A frame after the press and another after the release, so the scene sees both.
			Frames.Step();
			Input.ReleaseMouse(p);
			Frames.Step();
		}

		// The alert prefab as the overlay looks it up: a window with three text lines and OK/YES/NO (ids 0 to 2).
		static GameObject AlertPrefab()
		{
			var alert = new GameObject("AlertDisplay", typeof(Animator));
			alert.SetActive(false);
			BattleWorld.Make(alert, "Window", typeof(SpriteRenderer));
			for (int i = 1; i <= 3; i++) BattleWorld.Make(alert, "Window/Text" + i, typeof(TextMesh));
			string[] buttons = { "ButtonOK", "ButtonYES", "ButtonNO" };
			for (int i = 0; i < buttons.Length; i++)
				BattleWorld.Button(alert, "Window/" + buttons[i], i);
			return alert;
		}

		/// <summary>
		/// The alert copy is the overlay's first child; its Window holds the texts and buttons.
		/// </summary>
		static GameObject Button(AlertDisplayManager alert, string name) { return alert.transform.GetChild(0).Find("Window/" + name).gameObject; }
		static string[] Texts(AlertDisplayManager alert)
		{
			return Enumerable.Range(1, 3).Select(i => alert.transform.GetChild(0).Find("Window/Text" + i).GetComponent<TextMesh>().text).ToArray();
		}
	}
}
