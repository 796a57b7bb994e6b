/*
 * Checks the save-data rules directly, without a scene. It covers stars, clears, experience and
 * levels from SetBattleResult, unlocks of stages, courses and skills, stamina recovery and
 * services, the ability split and fighter ownership. Every test starts from FreshFighters, which
 * the scene test classes also call in their constructors. Fight pairs SetGameStart with
 * SetBattleResult, so each result is booked to the course and stage set just before.
 */
using System;
using Data;
using Xunit;

namespace Game.Tests
{
	// PlayerData and StaminaData are singletons shared with SaveDataTests, so these run in the same collection.
	[Collection("Engine")]
	public class DataRulesTests : IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();

		public void Dispose() { m_Folder.Dispose(); }

		// Hands every fighter fresh save data through the game's own load path and picks Cat01.
		internal static void FreshFighters()
		{
			var slm = SaveLoadManager.GetInstance();
			slm.PlayerData = Fresh(PLAYER_CHARACTER.Cat01);
			slm.AnotherPlayerData_Fox01 = Fresh(PLAYER_CHARACTER.Fox01);
			slm.AnotherPlayerData_Cow01 = Fresh(PLAYER_CHARACTER.Cow01);
			slm.AnotherPlayerData_Penguin01 = Fresh(PLAYER_CHARACTER.Penguin01);
			// The four save records are assigned before UpdateLoad, and Cat01 is chosen after it,
			// so GetDataInstance returns Cat01 until a test changes fighter.
			PlayerDataManager.UpdateLoad();
			PlayerDataManager.ChangePlayerCharater(PLAYER_CHARACTER.Cat01);
		}

		static PlayerDataForSave Fresh(PLAYER_CHARACTER chara)
		{
			var d = new PlayerDataForSave();
			// Filled by PlayerData for that character, so a fresh record holds what the game
			// itself writes, not values chosen here.
			PlayerData.SetParamToPlayerDataForSave(d, chara);
			return d;
		}

		public DataRulesTests() { FreshFighters(); }

		static PlayerData Cat { get { return PlayerData.GetInstance(PLAYER_CHARACTER.Cat01); } }

		static PlayerBattleResult Fight(COURSE_TYPE course, STAGE_TYPE stage, GAME_RESULT result, int downs, int rounds)
		{
			Cat.SetGameStart(course, stage);
			return Cat.SetBattleResult(result, downs, rounds);
		}

		[Fact]
		public void BattleStarsComeFromRoundsAndDownsAndTheBestIsKept()
		{
			// Stars: a judge win in 2 rounds with 1 down gives 2, a KO in 2 rounds with none gives
			// 3, a TKO in 3 rounds with 2 downs gives 1, a loss gives 0.
			Assert.Equal(2, Fight(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01, GAME_RESULT.WIN_JUDGE, 1, 2).ThisGameStarNum);
			Assert.Equal(3, Fight(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01, GAME_RESULT.WIN_KO, 0, 2).ThisGameStarNum);
			var r = Fight(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01, GAME_RESULT.WIN_TKO, 2, 3);
			Assert.Equal(1, r.ThisGameStarNum);
			// AfterStarNum keeps the stage's best, 3, not this fight's 1.
			Assert.Equal(3, r.AfterStarNum);
			Assert.Equal(0, Fight(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01, GAME_RESULT.LOSE_KO, 0, 1).ThisGameStarNum);
			Assert.Equal(3, Cat.GetStageStarNum(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01));
			// Four fights count as four challenges; only the three wins count as clears.
			Assert.Equal(4, Cat.GetStageChallengeNum(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01));
			Assert.Equal(3, Cat.GetStageClearNum(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01));
		}

		[Fact]
		public void BattleExpIsCutOnALossRaisedByThreeStarsAndCapped()
		{
			var loss = Fight(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01, GAME_RESULT.LOSE_JUDGE, 0, 3);
			// A judge loss over 3 rounds adds 18; a one-round KO win adds 78, 18 of it the
			// three-star bonus, enough for level 2.
			Assert.Equal(18, loss.AddedExp);
			var win = Fight(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01, GAME_RESULT.WIN_KO, 0, 1);
			Assert.Equal(18, win.BonusExp);
			Assert.Equal(78, win.AddedExp);
			Assert.Equal(2, win.AfterLV);
			// At 40570 only 6 more experience fit under the cap; no bonus is paid and the level
			// stays at 40.
			Cat.Exp = 40570;
			var capped = Fight(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01, GAME_RESULT.WIN_KO, 0, 1);
			Assert.Equal(6, capped.AddedExp);
			Assert.Equal(0, capped.BonusExp);
			Assert.Equal(40, capped.AfterLV);
		}

		[Fact]
		public void AWinGoesToTheNextStageAndTheLastStageClearsTheCourse()
		{
			var lost = Fight(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_02, GAME_RESULT.LOSE_TKO, 0, 1);
			Assert.False(lost.IsCourseClear);
			Assert.Equal(STAGE_TYPE.STAGE_02, Cat.CurrentStage);
			// No new SetGameStart: the result is booked to the current stage, still 2 after the
			// loss.
			var won = Cat.SetBattleResult(GAME_RESULT.WIN_KO, 0, 1);
			Assert.True(won.IsNextStageExist);
			Assert.Equal(STAGE_TYPE.STAGE_03, Cat.CurrentStage);
			Assert.True(Cat.SetBattleResult(GAME_RESULT.WIN_KO, 0, 1).IsCourseClear);
			// Winning the third and last beginner stage clears the course and sets the current
			// stage back to stage 1.
			Assert.Equal(STAGE_TYPE.STAGE_01, Cat.CurrentStage);
		}

		[Fact]
		public void CoursesStagesAndSkillsOpenWithProgress()
		{
			Assert.False(Cat.StageOpenCheck(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_02));
			Assert.False(Cat.CourseOpenCheck(COURSE_TYPE.LIGHT));
			Assert.False(Cat.SkillOpenCheck(SKILL_TYPE.S00_FLICKER));
			Fight(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01, GAME_RESULT.WIN_KO, 0, 1);
			Fight(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_02, GAME_RESULT.WIN_KO, 0, 1);
			Assert.True(Cat.StageOpenCheck(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_03));
			Assert.True(Cat.SkillOpenCheck(SKILL_TYPE.S00_FLICKER));
			Assert.False(Cat.SkillOpenCheck(SKILL_TYPE.N01_ONETWO_UPPER));
			// Two of the three beginner stages are not enough; LIGHT opens only after the third is
			// won.
			Assert.False(Cat.CourseOpenCheck(COURSE_TYPE.LIGHT));
			Fight(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_03, GAME_RESULT.WIN_KO, 0, 1);
			Fight(COURSE_TYPE.LIGHT, STAGE_TYPE.STAGE_01, GAME_RESULT.WIN_JUDGE, 0, 2);
			Assert.True(Cat.CourseOpenCheck(COURSE_TYPE.LIGHT));
			Assert.False(Cat.CourseOpenCheck(COURSE_TYPE.MIDDLE));
			Assert.True(Cat.SkillOpenCheck(SKILL_TYPE.N01_ONETWO_UPPER));
			// Unlocks are kept per fighter: Fox01's fresh record has even the punch closed.
			Assert.False(PlayerData.GetInstance(PLAYER_CHARACTER.Fox01).SkillOpenCheck(SKILL_TYPE.N00_PUNCH));
		}

		[Fact]
		public void StaminaRecoversSpendsAndTakesServices()
		{
			var st = StaminaData.GetInstance();
			Cat.CurrentStamina = 1;
			// The getter adds the points recovered since the base time: 1 stored plus 2 recovered
			// over 1810 seconds gives 3.
			Cat.BaseStaminaTime = DateTime.Now.AddSeconds(-1810);
			Assert.Equal(3, st.CurrentStamina);
			Assert.True(st.DownStamina(COURSE_TYPE.BEGINNER, PLAYER_CHARACTER.Cat01));
			Assert.True(st.DownStamina(COURSE_TYPE.LIGHT, PLAYER_CHARACTER.Cat01));
			// Beginner fights cost nothing and LIGHT costs 1; asking for 3 with 2 left fails and
			// spends nothing, so 2 remain.
			Assert.False(st.DownStamina(3));
			Assert.Equal(2, st.CurrentStamina);

			// Each service pays only once: the daily tweet adds 1, the in-app purchase adds 4 (3
			// to 7), and a second claim is refused.
			Assert.True(st.UpStaminaService(StaminaData.SERVICE_TYPE.DAILY_TWEET));
			Assert.Equal(3, st.CurrentStamina);
			Assert.False(st.UpStaminaService(StaminaData.SERVICE_TYPE.DAILY_TWEET));

			Assert.True(st.UpStaminaService(StaminaData.SERVICE_TYPE.IAP));
			Assert.Equal(7, st.CurrentStamina);
			Assert.False(st.UpStaminaService(StaminaData.SERVICE_TYPE.IAP));
		}

		[Fact]
		public void AbilitySplitMustSpendExactlyTheLevelsPoints()
		{
			// At Exp 0 there are no points to split, so the split is refused.
			Assert.False(Cat.SetNewParam(new[] { 2, 1, 1, 1 }));
			Cat.Exp = 49;
			// At Exp 49 a split with the same sum but a zero in the first place is refused, and so
			// is one with three values.
			Assert.False(Cat.ValidationParam(new[] { 0, 2, 2, 1 }));
			Assert.False(Cat.ValidationParam(new[] { 3, 1, 1 }));
			Assert.True(Cat.SetNewParam(new[] { 2, 1, 1, 1 }));
			Cat.Exp = 0;
			// The pending split is applied only while the level still allows it: refused at Exp 0,
			// it becomes Ability again at 49.
			Assert.False(Cat.ApplyNewParam());
			Cat.Exp = 49;
			Assert.True(Cat.ApplyNewParam());
			Assert.Equal(new[] { 2, 1, 1, 1 }, Cat.Ability);
		}

		[Fact]
		public void CatIsAlwaysOwnedAndAFreeFighterIsOfferedAfterTheMiddleCourse()
		{
			Assert.True(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Cat01));
			Assert.False(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Cow01));
			Assert.False(PlayerDataManager.IsHaveFreeGetCharacter());
			// A fresh save owns only Cat01; winning MIDDLE's stage 4 brings the free-fighter
			// offer, and stocking Cow01 ends it.
			Fight(COURSE_TYPE.MIDDLE, STAGE_TYPE.STAGE_04, GAME_RESULT.WIN_KO, 0, 1);
			Assert.True(PlayerDataManager.IsHaveFreeGetCharacter());
			PlayerData.GetInstance(PLAYER_CHARACTER.Cow01).MoveItemStockNum(ITEM_TYPE.PlayableCharacter, 1);
			Assert.True(PlayerDataManager.IsHaveCharacter(PLAYER_CHARACTER.Cow01));
			Assert.False(PlayerDataManager.IsHaveFreeGetCharacter());
			// NUM names no fighter and is refused; a real change makes GetDataInstance return that
			// fighter's data.
			Assert.False(PlayerDataManager.ChangePlayerCharater(PLAYER_CHARACTER.NUM));
			Assert.True(PlayerDataManager.ChangePlayerCharater(PLAYER_CHARACTER.Cow01));
			Assert.Same(PlayerData.GetInstance(PLAYER_CHARACTER.Cow01), PlayerDataManager.GetDataInstance());
		}
	}
}
