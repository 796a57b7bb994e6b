/*
 * Builds the home scene with every text, sprite and button HomeScene looks up by name. Tests check
 * what it shows and where its buttons lead. That covers the fighter's stats, the move to course
 * select, the daily stamina tweet, a one-time review request, and unread news fetched through a
 * local web server. A fighter other than Cat01 is covered too. The Dialogs class at the end
 * registers the dialog templates and finds and answers the dialogs on screen; CourseTests use it
 * as well.
 */
using System;
using System.Linq;
using Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	// The home screen (BoxingHome): the objects HomeScene looks up by name, its buttons with the ids
	// HomeScene.eButton gives them, and a DialogManager with the yes/no, OK and news dialogs.
	[Collection("Engine")]
	public class HomeTests : IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();

		public HomeTests()
		{
			SceneManager.s_Requested.Clear();
			DataRulesTests.FreshFighters();
			BattleWorld.NewScene();
		}

		public void Dispose() { m_Folder.Dispose(); }

		static PlayerData Cat { get { return PlayerData.GetInstance(PLAYER_CHARACTER.Cat01); } }

		/// <summary>
		/// Each name's index here is its id, 0 for BtnBack to 9 for BtnInfo.
		/// </summary>
		static readonly string[] Buttons = { "BtnBack", "BtnChangeAttack", "BtnChangeSpecial", "BtnBattle", "BtnReview",
			"BtnCharaSelect", "BtnTweet2", "BtnApp", "BtnParamReset", "BtnInfo" };

		/// <summary>
		/// news is the information dialog template, or null when a test shows no news; everything
		/// exists before HomeScene is added.
		/// </summary>
		static void BuildHome(GameObject news = null)
		{
			foreach (var t in new[] { "LV", "HP1", "HP2", "SP", "WINNUM", "PARAM1", "PARAM2", "PARAM3", "PARAM4", "EXP", "STAR" })
				new GameObject("Text_" + t, typeof(TextMesh));
			new GameObject("SelectedChara", typeof(SpriteRenderer));
			for (int i = 0; i < Buttons.Length; i++)
				BattleWorld.Button(Buttons[i], i);
			Dialogs.Manager().NCInfoDialogObj = news;
			new GameObject("GameController").AddComponent<BoxHome.HomeScene>();
			Frames.Run(40);	// fade-in done: main mode
		}

		static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
		static UI.Button Btn(string name) { return GameObject.Find(name).GetComponent<UI.Button>(); }

		[Fact]
		public void HomeShowsTheFighterAndBattleGoesToTheCourses()
		{
			// Exp 49 is level 2, as in DataRulesTests; the judge win adds one fight, one win and
			// two stars, and SP stays blank for Cat01.
			Cat.Exp = 49;
			Cat.SetGameStart(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01);
			Cat.SetBattleResult(GAME_RESULT.WIN_JUDGE, 1, 2);
			BuildHome();
			Assert.Equal("LV2", Text("Text_LV"));
			Assert.Equal("HP:" + Cat.MaxHP, Text("Text_HP1"));
			Assert.Equal("", Text("Text_SP"));
			Assert.Equal("1戦 1勝", Text("Text_WINNUM"));
			Assert.Equal("経験値 " + Cat.Exp + " / " + Cat.ExpForLevelUp, Text("Text_EXP"));
			Assert.Equal("★×2", Text("Text_STAR"));
			BattleWorld.Tap("BtnBattle");
			BattleWorld.RunUntil(() => SceneManager.s_Requested.Count > 0);
			Assert.Equal(new[] { "BoxingCourse" }, SceneManager.s_Requested);
		}

		[Fact]
		public void TheDailyTweetGivesStaminaOnceADay()
		{
			// 2 points with a base time of now: the first tweet adds 1 for 3, while the second tap
			// shows the dialog without the service line and adds nothing.
			Cat.CurrentStamina = 2;
			Cat.BaseStaminaTime = DateTime.Now;
			BuildHome();
			BattleWorld.Tap("BtnTweet2");
			Assert.Contains("気力チャージサービス中", Dialogs.Shown<YesNoDialogControl>());
			Dialogs.Answer(true);
			Assert.StartsWith("https://twitter.com/intent/tweet?text=", Application.s_OpenedURLs.Last());
			Assert.Equal(3, StaminaData.GetInstance().CurrentStamina);

			BattleWorld.Tap("BtnTweet2");
			Assert.DoesNotContain("気力チャージサービス中", Dialogs.Shown<YesNoDialogControl>());
			Dialogs.Answer(true);
			Assert.Equal(3, StaminaData.GetInstance().CurrentStamina);
		}

		[Fact]
		public void AFirstCourseClearAsksForAReviewOnce()
		{
			// Winning LIGHT's last stage is a first course clear, so the review dialog shows on
			// the home visit; yes opens the store page and records the event.
			Cat.SetGameStart(COURSE_TYPE.LIGHT, STAGE_TYPE.STAGE_04);
			Cat.SetBattleResult(GAME_RESULT.WIN_KO, 0, 1);
			BuildHome();
			Assert.Contains("GooglePlay", Dialogs.Shown<YesNoDialogControl>());
			Dialogs.Answer(true);
			Assert.Equal("https://play.google.com/store/apps/details?id=jp.co.renvevia.nekopunch", Application.s_OpenedURLs.Last());
			Assert.True(Cat.GetEventCheck(EVENT_TYPE.AskReview_LightCourse));

			BattleWorld.NewScene();
			BuildHome();
			// A fresh home with the event recorded draws its stats but opens no yes/no dialog.
			Assert.StartsWith("LV", Text("Text_LV"));
			Assert.Null(UnityEngine.Object.FindObjectOfType<YesNoDialogControl>());
		}

		[Fact]
		public void UnreadNewsShowsAndIsMarkedReadWhenClosed()
		{
			// Zero read items, so the first news fetched counts as unread.
			TALNOVIO.InfoPopup.InformationControl.AlreadyReadNum = 0;
			var news = SceneFrameworkTests.InfoDialogPrefab();
			using (var web = new SceneFrameworkTests.LocalWeb(true))
			{
				Environment.SetEnvironmentVariable("http_proxy", web.Proxy);
				BuildHome(news);
				TALNOVIO.InfoPopup.InformationDialog shown = null;
				// The dialog looked for must be a copy, not the news template itself, which is
				// also an InformationDialog.
				SceneFrameworkTests.RunUntil(() => (shown = UnityEngine.Object.FindObjectsOfType<TALNOVIO.InfoPopup.InformationDialog>().FirstOrDefault(d => d.gameObject != news)) != null);
				shown.Close();
			}
			// Closing the copy shown marks one item read.
			Assert.Equal(1, TALNOVIO.InfoPopup.InformationControl.AlreadyReadNum);
		}

		[Fact]
		public void AnotherFighterHasFixedMovesAndNoFreeFighterOffer()
		{
			var fox = PlayerData.GetInstance(PLAYER_CHARACTER.Fox01);
			// Fox01 is stocked, raised to level 2 and given its split before the change, so the
			// home draws it as the current fighter.
			fox.MoveItemStockNum(ITEM_TYPE.PlayableCharacter, 1);
			fox.Exp = 49;
			fox.SetNewParam(new[] { 1, 1, 2, 1 });	// a point in spirit: the fighter starts with SP
			fox.ApplyNewParam();
			PlayerDataManager.ChangePlayerCharater(PLAYER_CHARACTER.Fox01);
			BuildHome();
			// As a fighter other than Cat01, its move buttons are not touchable, the info button
			// is hidden, HP1 is blank and SP shows 20.
			Assert.False(Btn("BtnInfo").visible);
			Assert.False(Btn("BtnChangeAttack").touchable);
			Assert.False(Btn("BtnChangeSpecial").touchable);
			Assert.Equal("", Text("Text_HP1"));
			Assert.Equal("SP+:20", Text("Text_SP"));
		}
	}

	// The dialogs DialogManager instantiates, as their scripts look up their parts.
	static class Dialogs
	{
		public static DialogManager Manager()
		{
			var mgr = new GameObject("DialogManager").AddComponent<DialogManager>();
			// Empty sprite arrays, so the yes/no dialog is given no images.
			mgr.YesNoDialogObj = Prefab<YesNoDialogControl>("YesNoDialog", (d, panel) => { d.Panel = panel; d.Images = d.BtnImages = d.BtnPressedImages = new Sprite[0]; }).gameObject;
			mgr.GiveUpDialogObj = mgr.YesNoDialogObj;	// the battle's give-up dialog: a yes/no dialog of its own look
			mgr.OKDialogObj = Prefab<OKDialogControl>("OKDialog", (d, panel) => { d.Panel = panel; d.Images = new Sprite[0]; }).gameObject;
			mgr.StaminaDialogObj = Prefab<StaminaDialogControl>("StaminaDialog", (d, panel) => d.Panel = panel).gameObject;
			return mgr;
		}

		// Its parts as the dialog scripts look them up; registered as a prefab, so its copies start active.
		static T Prefab<T>(string name, Action<T, GameObject> set) where T : MonoBehaviour
		{
			var go = BattleWorld.Template(name, typeof(Canvas), typeof(T));
			BattleWorld.Make(go, "Panel/Text", typeof(UnityEngine.UI.Text));
			BattleWorld.Make(go, "Panel/ImageChara", typeof(UnityEngine.UI.Image));
			BattleWorld.Make(go, "Panel/ButtonOK", typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button));
			BattleWorld.Make(go, "Panel/ImageKakaku/Text", typeof(UnityEngine.UI.Text));
			set(go.GetComponent<T>(), go.transform.Find("Panel").gameObject);
			Resources.AddPrefab("Prefabs/Dialog/" + name, go);
			return go.GetComponent<T>();
		}

		// The text of the dialog on screen, once it shows.
		public static string Shown<T>() where T : MonoBehaviour
		{
			T d = null;
			string text = "";
			// Waits up to 30 frames for a dialog of type T whose text is no longer empty, since
			// the text may be set after the dialog appears.
			BattleWorld.RunUntil(() => (d = UnityEngine.Object.FindObjectOfType<T>()) != null && (text = d.transform.Find("Panel/Text").GetComponent<UnityEngine.UI.Text>().text) != "", 30);
			return text;
		}

		// Yes or no on the yes/no dialog, OK on the OK dialog, as their buttons call them.
		public static void Answer(bool yes)
		{
			var d = UnityEngine.Object.FindObjectOfType<YesNoDialogControl>();
			if (yes) d.BtnAction_Yes(); else d.BtnAction_No();
			// One frame after the answer lets the dialog's handlers run before the next check.
			Frames.Step();
		}
		public static void Ok()
		{
			UnityEngine.Object.FindObjectOfType<OKDialogControl>().BtnAction_OK();
			Frames.Step();
		}
	}
}
