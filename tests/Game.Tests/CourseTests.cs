using System;
using BoxCourse;
using Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	// The course select screen (BoxingCourse): the objects CourseScene and its four StageButtonControls
	// look up by name, the arrows with the ids CourseScene.eButton gives them, and the dialogs.
	[Collection("Engine")]
	public class CourseTests : IDisposable
	{
		/// <summary>
		/// Created anew for each test, since xUnit builds one class instance per test, and disposed
		/// by Dispose after it.
		/// </summary>
		readonly TestFolder m_Folder = new TestFolder();

		public void Dispose() { m_Folder.Dispose(); }

		public CourseTests()
		{
			// Everything below is static and shared by the Engine collection, so state left by an
			// earlier test is cleared here: requested scenes, every fighter's save data, the
			// course the scene starts on, and the scene's objects.
			SceneManager.s_Requested.Clear();
			DataRulesTests.FreshFighters();
			// Without this, a course paged to in one test would carry into the next, whose first
			// checks assume the beginners' course.
			CourseScene.ResetSelectedCource();
			BattleWorld.NewScene();
		}

		static PlayerData Cat { get { return PlayerData.GetInstance(PLAYER_CHARACTER.Cat01); } }

		/// <summary>
		/// Every path the scene script and the four StageButtonControls look up must exist before
		/// CourseScene is added on the last lines; the arrows get ids 0 to 2 in the order back,
		/// next, previous.
		/// </summary>
		static void BuildCourse()
		{
			foreach (var t in new[] { "Guide1", "Guide2", "Guide3", "StaminaHelp" }) BattleWorld.Make("Text/" + t, typeof(TextMesh));
			BattleWorld.Make("SelectedChara", typeof(SpriteRenderer));
			BattleWorld.Make("Icon/CourseName", typeof(SpriteRenderer), typeof(Draw.SpriteChanger));
			BattleWorld.Make("Icon/Cbelt", typeof(SpriteRenderer));
			BattleWorld.Button("BtnBack", 0);
			BattleWorld.Make("Btn/BtnNextCourseBase/NewIcon", typeof(SpriteRenderer));
			Flick("Btn/BtnNextCourseBase", 270);	// a flick to the left
			BattleWorld.Button("Btn/BtnNextCourseBase/BtnCourse", 1);
			// 90 degrees is a flick to the right, the opposite of the next base's 270; the last
			// paging test uses it to step back.
			Flick("Btn/BtnPrevCourseBase", 90);
			BattleWorld.Button("Btn/BtnPrevCourseBase/BtnCourse", 2);
			// Four stage buttons, BtnStage1 to BtnStage4; a course with three stages hides the
			// fourth.
			for (int i = 1; i <= 4; i++)
			{
				string set = "Btn/BtnStage" + i + "/BtnSet";
				foreach (var t in new[] { "Text_VS", "Text_EnemyName", "Text_StageNum", "Text_ClearNum", "Text_Star" })
					BattleWorld.Make(set + "/" + t, typeof(MeshRenderer), typeof(TextMesh));
				BattleWorld.Make(set + "/Enemy", typeof(SpriteRenderer));
				BattleWorld.Make(set + "/NewIcon", typeof(SpriteRenderer));
				// Added after the texts and sprites under BtnSet, so StageButtonControl is created
				// once its children are in place.
				BattleWorld.Make(set, typeof(BoxCollider2D), typeof(UI.Button), typeof(StageButtonControl));
			}
			// The dialog templates are registered before the scene starts, because a stage tap
			// opens them through this manager.
			Dialogs.Manager();
			new GameObject("GameController").AddComponent<CourseScene>();
			Frames.Run(40);	// fade-in done: main mode
		}

		// The flick's rule for its direction is set in the scene; CourseScene hands it the callback.
		static void Flick(string path, int deg)
		{
			BattleWorld.Make(path, typeof(Common.Flick)).GetComponent<Common.Flick>().rules = new[] { new Common.FlickCallBackRule { deg = deg } };
		}

		static string Text(string path) { return GameObject.Find(path).GetComponent<TextMesh>().text; }
		static UI.Button Btn(string path) { return GameObject.Find(path).GetComponent<UI.Button>(); }
		static SpriteRenderer Sprite(string path) { return GameObject.Find(path).GetComponent<SpriteRenderer>(); }

		[Fact]
		public void AStageConfirmedPaysStaminaAndLoadsTheBattle()
		{
			// LIGHT opens only once the beginners' course is cleared; the next arrow then leads to
			// it.
			ClearBeginner();
			BuildCourse();
			Assert.Equal("スターをあと 5個集めると", Text("Text/Guide1"));	// 9 stars, the next skill at 14
			// One step to LIGHT, whose stages cost a stamina point each, unlike the beginners'
			// course.
			BattleWorld.Tap("Btn/BtnNextCourseBase/BtnCourse");
			BattleWorld.Tap("Btn/BtnStage1/BtnSet");
			Assert.Equal("ライトコース ステージ1\nこのステージに挑む？\n<color=#802020>（バトルごとに気力が1必要だよ）</color>", Dialogs.Shown<YesNoDialogControl>());
			// Seeded after the confirm dialog shows and before the answer, so the draw that
			// decides the ad offer uses this seed.
			UnityEngine.Random.InitState(2);	// no ad offer this time
			Dialogs.Answer(true);
			// Frames run until the scene asks for a load; the check passes as soon as one scene is
			// requested.
			BattleWorld.RunUntil(() => SceneManager.s_Requested.Count > 0);
			Assert.Equal(new[] { "BoxingLoading" }, SceneManager.s_Requested);
			// A full bar loses exactly one point, and the chosen course and stage are stored on
			// the fighter before the loading scene.
			Assert.Equal(StaminaData.StaminaMAX - 1, StaminaData.GetInstance().CurrentStamina);
			Assert.Equal(COURSE_TYPE.LIGHT, Cat.CurrentCourse);
			Assert.Equal(STAGE_TYPE.STAGE_01, Cat.CurrentStage);
		}

		[Fact]
		public void StageButtonsShowClearsStarsNewLocksAndNoMissingStage()
		{
			Cat.SetGameStart(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01);
			// One clear with two stars, as in the first case of the stars test in DataRulesTests.
			Cat.SetBattleResult(GAME_RESULT.WIN_JUDGE, 1, 2);	// two stars
			BuildCourse();
			Assert.Equal("クリア 1回", Text("Btn/BtnStage1/BtnSet/Text_ClearNum"));
			Assert.Equal("★★<color=#77777777>★</color>", Text("Btn/BtnStage1/BtnSet/Text_Star"));
			Assert.False(Sprite("Btn/BtnStage1/BtnSet/NewIcon").enabled);
			// Stage 2 opens after stage 1's win, so its enemy is named from the table; stage 3
			// stays locked, with the unknown name and no touch.
			Assert.Equal(StageCData.EnemytypeToEnemyName[StageCData.ENEMY_TYPE.Fox01], Text("Btn/BtnStage2/BtnSet/Text_EnemyName"));
			// Not fought yet: the clear count is blank and the new icon shows.
			Assert.Equal("", Text("Btn/BtnStage2/BtnSet/Text_ClearNum"));
			Assert.True(Sprite("Btn/BtnStage2/BtnSet/NewIcon").enabled);
			Assert.True(Btn("Btn/BtnStage2/BtnSet").touchable);
			Assert.Equal("？？？", Text("Btn/BtnStage3/BtnSet/Text_EnemyName"));
			Assert.False(Btn("Btn/BtnStage3/BtnSet").touchable);
			Assert.False(Btn("Btn/BtnStage4/BtnSet").visible);	// the beginners' course has three stages
			// The next arrow is hidden because LIGHT needs all three beginner stages won.
			Assert.False(Btn("Btn/BtnNextCourseBase/BtnCourse").visible);
			Assert.Equal("（気力消費なし！）", Text("Text/StaminaHelp"));
			Assert.Equal("挑戦するステージを選ぼう！", Text("Text/Guide1"));
		}

		[Fact]
		public void ArrowsAndFlicksPageThroughTheOpenCoursesOneStepARedraw()
		{
			ClearBeginner();
			// Winning LIGHT's stage 4 opens MIDDLE as well, so three courses are open and two taps
			// could page twice.
			Cat.SetGameStart(COURSE_TYPE.LIGHT, STAGE_TYPE.STAGE_04);
			Cat.SetBattleResult(GAME_RESULT.WIN_KO, 0, 1);	// MIDDLE open too
			BuildCourse();
			Assert.False(Btn("Btn/BtnPrevCourseBase/BtnCourse").visible);
			Assert.True(Sprite("Btn/BtnNextCourseBase/NewIcon").enabled);	// LIGHT's first stage not fought yet
			var next = GameObject.Find("Btn/BtnNextCourseBase/BtnCourse");
			// Both taps land before a frame runs; the checks below find LIGHT and not MIDDLE, so
			// the second tap is ignored.
			BattleWorld.Tap(next);
			BattleWorld.Tap(next);	// within the same frame
			// Three frames let the redraw finish before the checks.
			Frames.Run(3);
			Assert.True(Btn("Btn/BtnStage4/BtnSet").visible);	// no longer BEGINNER, which has three stages
			Assert.Equal("？？？", Text("Btn/BtnStage2/BtnSet/Text_EnemyName"));
			Assert.True(Sprite("Icon/Cbelt").enabled);			// LIGHT's belt: one step only, not on to MIDDLE
			Assert.True(Btn("Btn/BtnPrevCourseBase/BtnCourse").visible);
			// LIGHT costs stamina, so the no-cost note is blank.
			Assert.Equal("", Text("Text/StaminaHelp"));

			// Press at x 300, one frame, release at x 500: a 200-pixel drag to the right, the
			// 90-degree flick that pages back to BEGINNER and hides the fourth stage again.
			Input.PressMouse(new Vector3(300, 600, 0));
			Frames.Step();
			Input.ReleaseMouse(new Vector3(500, 600, 0));	// a flick to the right: the course before
			Frames.Run(3);
			Assert.False(Btn("Btn/BtnStage4/BtnSet").visible);
		}

		[Fact]
		public void WithoutStaminaTheStaminaDialogOpensAndNoBattleStarts()
		{
			ClearBeginner();
			// No points and a recovery base time of now, so nothing has come back by the time of
			// the tap.
			Cat.CurrentStamina = 0;
			Cat.BaseStaminaTime = DateTime.Now;
			BuildCourse();
			BattleWorld.Tap("Btn/BtnNextCourseBase/BtnCourse");
			BattleWorld.Tap("Btn/BtnStage1/BtnSet");
			Assert.StartsWith("気力がもうないよ", Dialogs.Shown<StaminaDialogControl>());
			// The stamina dialog replaces the confirm dialog; nothing is spent and no scene is
			// requested.
			Assert.Null(UnityEngine.Object.FindObjectOfType<YesNoDialogControl>());
			Assert.Equal(0, StaminaData.GetInstance().CurrentStamina);
		}

		[Fact]
		public void TheAdOfferWatchedBoostsTheFighterThenTheBattleStarts()
		{
			ClearBeginner();
			BuildCourse();
			BattleWorld.Tap("Btn/BtnNextCourseBase/BtnCourse");
			BattleWorld.Tap("Btn/BtnStage1/BtnSet");
			// Waits for the confirm dialog before seeding, so the offer's draw uses seed 1.
			Dialogs.Shown<YesNoDialogControl>();
			UnityEngine.Random.InitState(1);	// the 30 % chance of the offer
			Dialogs.Answer(true);
			// With the offer drawn, the yes brings a second yes/no dialog instead of loading; its
			// yes boosts the fighter and an OK dialog reports it.
			Assert.Contains("ＣＭを見て一息つくと", Dialogs.Shown<YesNoDialogControl>());
			Dialogs.Answer(true);
			Assert.Contains("が大幅アップしたよ", Dialogs.Shown<OKDialogControl>());
			Assert.True(Cat.CheckBoostParam());
			// The battle waits for that OK; only then is the loading scene requested.
			Assert.Empty(SceneManager.s_Requested);
			Dialogs.Ok();
			BattleWorld.RunUntil(() => SceneManager.s_Requested.Count > 0);
			Assert.Equal(new[] { "BoxingLoading" }, SceneManager.s_Requested);
			// Still just one point spent, the same as without an offer.
			Assert.Equal(StaminaData.StaminaMAX - 1, StaminaData.GetInstance().CurrentStamina);
		}

		// BEGINNER's three stages won with three stars each: LIGHT opens.
		static void ClearBeginner()
		{
			foreach (var stage in new[] { STAGE_TYPE.STAGE_01, STAGE_TYPE.STAGE_02, STAGE_TYPE.STAGE_03 })
			{
				Cat.SetGameStart(COURSE_TYPE.BEGINNER, stage);
				Cat.SetBattleResult(GAME_RESULT.WIN_KO, 0, 1);
			}
		}
	}
}
