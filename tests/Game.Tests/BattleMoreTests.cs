using System;
using System.Collections.Generic;
using System.Linq;
using Actor.Enemy;
using Actor.Player;
using BoxGame;
using Data;
using SNSSimulator;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	// The battle's chat feed, pause and give-up, special attack, stand-up taps, enemy AI and TKO, and the
	// result screen's level-up picks, news panels and ad boost, on the BattleWorld scene.
	[Collection("Engine")]
	public class BattleMoreTests : System.IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();

		public BattleMoreTests() { Frames.Reset(); }
		public void Dispose() { m_Folder.Dispose(); }

		/// <summary>
		/// The cat fighter's data, which several tests change and then read back.
		/// </summary>
		static PlayerData Cat { get { return PlayerData.GetInstance(PLAYER_CHARACTER.Cat01); } }
		static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
		static string Text(Component c, string child) { return c.transform.Find(child).GetComponent<TextMesh>().text; }

		// The chat lines that showed while the battle ran to the point given, oldest first: "name: text".
		static List<string> FeedUntil(Func<bool> done)
		{
			var seen = new List<string>();
			BattleWorld.RunUntil(() =>
			{
				foreach (var m in UnityEngine.Object.FindObjectsOfType<LINEMessage>())
				{
					string line = Text(m, "Name Text") + ": " + Text(m, "SNS Text1");
					// A line is added only the first time it is seen, so a message that stays up
					// many frames counts once, but the same words shown again later are dropped
					// too.
					if (!seen.Contains(line)) seen.Add(line);
				}
				// The messages are read before done() is asked, so lines shown on the final frame
				// are kept.
				return done();
			});
			return seen;
		}

		[Fact]
		public void TheChatFeedShowsTheFightersAndTheRefereesLinesUpToTheKnockout()
		{
			// With 1 HP the first attack knocks the enemy out; the feed ends when the result's
			// next button appears.
			BattleWorld.Fight(enemyHP: 1);
			BattleWorld.Press(StampPanelManager.BUTTON_ID.ATTACK);
			var feed = FeedUntil(() => GameObject.Find("BtnGoNext") != null);
			string dog = CharaProvider.ENEMY_F_NAME[0];
			// A knockout runs the referee's full count from 1 to 10, unlike the TKO below, whose
			// count never reaches 10.
			var expected = new[] { dog + ": ネコパン打ってきなよ！", dog + ": 効いたね…そのパンチ…" }
				.Concat(Enumerable.Range(1, 10).Select(i => "レフェリー: " + i + "!"))
				.Concat(new[] { dog + ": 負けたね…", "レフェリー: K O !" });
			Assert.Equal(expected, feed);
		}

		[Fact]
		public void StampsAndNoticesWaitOutAPauseOfTheFeedThenStackBelowTheLastLine()
		{
			BattleWorld.Fight();
			var sim = GameObject.Find("LINE Simulator").GetComponent<LINESimulator>();
			sim.Reset();
			sim.Pause();
			// Both entries are made while the feed is paused.
			Assert.True(sim.Brand(eID.FighterCat, eStamp.Wrong00));
			Assert.False(sim.Brand(eID.System, eStamp.Wrong00));	// only named senders
			sim.Announce("ROUND 2");
			// Two frames while paused must show no element at all.
			Frames.Run(2);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<LINEElement>());
			sim.Resume();
			// One frame after Resume both the stamp and the notice are up.
			Frames.Step();
			var stamp = UnityEngine.Object.FindObjectOfType<LINEStamp>();
			var notice = UnityEngine.Object.FindObjectOfType<LINEAnnounce>();
			Assert.Equal("既読", Text(stamp, "Receipt Text"));
			// Hours and minutes in two digits each, such as 09:05.
			Assert.Matches(@"^\d\d:\d\d$", Text(stamp, "Time Text"));
			Assert.Equal("ROUND 2", Text(notice, "Main Text1"));
			// The notice starts where the stamp ends, so it sits directly below it.
			Assert.Equal(stamp.endPosY, notice.posY);
		}

		[Fact]
		public void PauseStopsTheBattleNoGoesOnAndGivingUpGoesHomeWithNoResult()
		{
			Dialogs.Manager();
			BattleWorld.Fight();
			int exp = Cat.Exp, battles = Cat.BattleTotalNum;
			// Turned on so the test can check that giving up spends it.
			Cat.BoostParamOn();	// as the course's ad gives
			Input.PressKey(KeyCode.Escape);	// the device's back key
			Assert.StartsWith("ギブアップする？", Dialogs.Shown<YesNoDialogControl>());
			float clock = BattleWorld.Scene.roundData.RemainingTime;
			// Sixty frames with the dialog up leave the round clock where it was.
			Frames.Run(60);
			Assert.Equal(clock, BattleWorld.Scene.roundData.RemainingTime);
			Dialogs.Answer(false);
			Frames.Run(60);
			// Sixty frames after No take about three seconds off, within 0.1 s, which is about
			// 0.05 s of round time a frame.
			Assert.InRange(BattleWorld.Scene.roundData.RemainingTime, clock - 3.1f, clock - 2.9f);

			Input.PressKey(KeyCode.Escape);
			Dialogs.Shown<YesNoDialogControl>();
			Dialogs.Answer(true);
			// Giving up only asks for the home scene; experience and battle count stay as they
			// were and the boost is off.
			BattleWorld.RunUntil(() => SceneManager.s_Requested.Count > 0);
			Assert.Equal(new[] { "BoxingHome" }, SceneManager.s_Requested);
			Assert.Equal(exp, Cat.Exp);
			Assert.Equal(battles, Cat.BattleTotalNum);
			Assert.False(Cat.CheckBoostParam());
		}

		// An upward flick anywhere, as the SP button's Flick reads it.
		static void FlickUp()
		{
			// Each step is a frame of its own because Input applies queued presses only when the
			// next frame begins; y grows from 300 to 500 between press and release.
			Input.PressMouse(new Vector3(360, 300));
			Frames.Step();
			Input.ReleaseMouse(new Vector3(360, 500));
			Frames.Step();
		}

		[Fact]
		public void AFullSPGaugeLetsAFlickLaunchTheSpecialAttack()
		{
			var player = BattleWorld.Fight();
			// Equipped before the first flick, which must still do nothing with the gauge not yet
			// charged.
			Cat.EquippedSpecialAttack = SKILL_TYPE.S00_FLICKER;
			var enemy = BattleWorld.Enemy;
			FlickUp();
			Assert.Equal(PlayerControl.States.NEUTRAL, player.CurrentStateID);	// not charged: the button is hidden

			// Moves the gauge by the difference so it ends at exactly 70: a gauge at 20 gets +50.
			player.MoveSpecialAttackGuage(70 - player.Param.SPGuage);	// what the flicker costs
			// Still hidden on this frame; the feed then runs until the button shows and must carry
			// the charged message.
			Assert.False(GameObject.Find("SPPanel/StampButtonSP").GetComponent<Renderer>().enabled);
			var feed = FeedUntil(() => GameObject.Find("SPPanel/StampButtonSP").GetComponent<Renderer>().enabled);
			Assert.Contains("なの: SPがたまったよ～", feed);
			int hp = enemy.Param.HitPoint;
			FlickUp();
			BattleWorld.RunUntil(() => GameObject.Find("BackGrounds/SpecialLoopBG").GetComponent<MeshRenderer>().enabled, 5);	// the special's backdrop
			Assert.Equal(PlayerControl.States.ACTION, player.CurrentStateID);
			// Launching spends the whole gauge.
			Assert.Equal(0, player.Param.SPGuage);
			BattleWorld.RunUntil(() => enemy.Param.HitPoint < hp);
		}

		[Fact]
		public void TappingTheStandUpPanelGetsTheDownedFighterUp()
		{
			// With 10000 enemy power the one punch that lands puts the player down.
			var player = BattleWorld.Fight(enemyPower: 10000);
			BattleWorld.EnemyPunchStarts();
			BattleWorld.EnemyPunchLands();
			var typo = GameObject.Find("StandUpPanel/StandUpPanelTypo").GetComponent<TypogenicText>();
			BattleWorld.RunUntil(() => typo.Text == "STAND UP!!");
			Assert.Equal(PlayerControl.States.DOWN, player.CurrentStateID);
			for (int i = 0; i < 12 && player.CurrentStateID == PlayerControl.States.DOWN; i++)
			{
				Input.PressMouse(new Vector3(360, 640));
				Frames.Step();
			}
			Assert.Equal(PlayerControl.States.NEUTRAL, player.CurrentStateID);
			// The casts truncate: MaxHP 100 gives a range of 75 to 85.
			Assert.InRange(player.Param.HitPoint, (int)(Cat.MaxHP * 0.75f), (int)(Cat.MaxHP * 0.85f));	// 80% after a first down
			// A frame later the prompt text is cleared and the bar hidden.
			Frames.Step();
			Assert.Equal("", typo.Text);
			Assert.False(GameObject.Find("StandUpPanel/StandUpBar").GetComponent<Renderer>().enabled);
		}

		[Fact]
		public void TwoLevelsUpOnTheResultScreenAskForTwoStatPicks()
		{
			BattleWorld.Fight(enemyHP: 1);
			Cat.Exp = 48;	// this win's 78 reach LV3
			// A copy, so later changes to Ability leave this baseline alone.
			int[] before = Cat.Ability.ToArray();
			BattleWorld.Press(StampPanelManager.BUTTON_ID.ATTACK);
			for (int i = 1; i <= 2; i++)	// a pass of the result panel and a pick for each level: POW, then VIT
			{
				BattleWorld.Tap("BtnOKWin");
				// Each pass shows the next level: 2, then 3.
				Assert.Equal("→ " + (i + 1), Text("TextAfterLV"));
				BattleWorld.Tap("BtnParam" + i);
				// Pick i raises stat i-1 by one: POW 5 shows 5→6 while Ability still holds 5.
				Assert.Equal(before[i - 1] + "→" + (before[i - 1] + 1), Text("TextParam" + i));
				Assert.Equal(before[i - 1], Cat.Ability[i - 1]);	// only previewed until OK
				BattleWorld.Tap("BtnOKWin");
				Frames.Step();	// that OK's button goes
			}
			BattleWorld.Tap("BtnGoNext");
			Assert.Equal("LV3", Text("TextNowLV"));
			Assert.Equal("つぎのレベルまで " + (Cat.ExpForLevelUp - Cat.Exp), Text("TextNextExp"));
			// After going on, only the first two stats are one higher.
			Assert.Equal(new[] { before[0] + 1, before[1] + 1, before[2], before[3] }, Cat.Ability);
			BattleWorld.RunUntil(() => SceneManager.s_Requested.Count > 0);
			Assert.Equal(new[] { "BoxingLoading" }, SceneManager.s_Requested);
		}

		[Fact]
		public void ANewlyOpenedCourseIsNewsOnTheResultScreenOnce()
		{
			BattleWorld.Fight(enemyHP: 1, stage: STAGE_TYPE.STAGE_03);
			// Marks the light course's opening as unseen, so this win must announce it.
			SaveLoadManager.GetInstance().PlayerData._CheckedEvent[(int)EVENT_TYPE.Open_LightCourse] = false;
			BattleWorld.Press(StampPanelManager.BUTTON_ID.ATTACK);
			BattleWorld.Tap("BtnOKWin");
			BattleWorld.RunUntil(() => GameObject.Find("InfoPanel") != null);
			Assert.Equal("ライトコース出現！", Text("TextInfo1"));
			Assert.Equal("ここからがスタートだよ", Text("TextInfo2"));
			Assert.True(Cat.GetEventCheck(EVENT_TYPE.Open_LightCourse));
			// Once shown, no event is left pending, so the news comes only once.
			Assert.Empty(InfoData.EventChecker());
			Frames.Step();	// the panel's OK counts from the next frame on
			BattleWorld.Tap("BtnOKWin");
			BattleWorld.RunUntil(() => SceneManager.s_Requested.Count > 0);
			// After this stage 3 win the next scene is BoxingClear, not BoxingLoading.
			Assert.Equal(new[] { "BoxingClear" }, SceneManager.s_Requested);
		}

		[Fact]
		public void WatchingTheAdOfferedOnContinueBoostsAStatForTheNextBattle()
		{
			Dialogs.Manager();
			// A strong enemy on the light course: one punch loses the fight and brings up the
			// continue button.
			BattleWorld.Fight(enemyPower: 10000, course: COURSE_TYPE.LIGHT);
			BattleWorld.EnemyPunchStarts();
			BattleWorld.EnemyPunchLands();
			BattleWorld.Tap("BtnGoContinue");
			Assert.StartsWith("<color=#ff6f00>◆ひとやすみチャンス◆</color>", Dialogs.Shown<YesNoDialogControl>());
			Assert.False(Cat.CheckBoostParam());
			Dialogs.Answer(true);
			string shown = Dialogs.Shown<OKDialogControl>();
			// Exactly one of the four stats must have a total above its base by the ad's bonus;
			// Single fails if none or several do.
			var boosted = Enumerable.Range(0, 4).Single(i => Cat.AbilityTotal[i] == Cat.Ability[i] + PlayerData._addParamNumByPlayAdMovie);
			Assert.Contains(Cat.GetPlayerParamName((ABILITY_TYPE)boosted) + "</color>が大幅アップしたよ", shown);
			Dialogs.Ok();
			BattleWorld.RunUntil(() => SceneManager.s_Requested.Count > 0);
			Assert.Equal(new[] { "BoxingLoading" }, SceneManager.s_Requested);
			// The boost stays on for the next battle.
			Assert.True(Cat.CheckBoostParam());
		}

		[Fact]
		public void LeftAloneAMiddleEnemyWindsUpItsTablesPunchesOverFramesAndTheyLand()
		{
			var player = BattleWorld.Fight(enemyPower: 0, course: COURSE_TYPE.MIDDLE, ai: AI_Type.Middle);
			var anim = BattleWorld.Enemy.CharaAnim;
			int hp = player.Param.HitPoint, held = 0;
			var clips = new List<string>();
			BattleWorld.RunUntil(() =>	// no input: only each strike clip's Attack event, on its third frame
			{
				// A new clip name starts a new entry and resets held, which counts the frames the
				// current clip has been seen.
				if (clips.LastOrDefault() != anim.currentState) { clips.Add(anim.currentState); held = 0; }
				// held++ == 2 is true on a clip's third frame, where the test lands the punch
				// itself.
				if (held++ == 2 && (anim.currentState == "Enemy_Attack" || anim.currentState == "Enemy_Attack_NormalHi")) BattleWorld.EnemyPunchLands();
				return clips.Contains("Enemy_Attack_NormalHi") && clips.Last() == "Common_Neutral";
			});
			// the Middle table's low and high punches (not the Beginner's 06), each after its own wind-up, then back to neutral
			Assert.Matches(@"^(Common_Neutral Enemy_Attack_Kamae(_NormalHi|) Enemy_Attack\2 )+Common_Neutral$", string.Join(" ", clips));
			Assert.Contains("Enemy_Attack", clips);
			// Each punch takes three entries and the closing Common_Neutral one more: 7 entries
			// give 7/3 = 2 punches in integer division.
			Assert.Equal(hp - clips.Count / 3, player.Param.HitPoint);	// no power: 1 a punch
		}

		[Fact]
		public void AThirdDownInARoundEndsTheFightAsATKOWinWithNoCount()
		{
			var player = BattleWorld.Fight(enemyHP: 10);	// a punch downs it, and it gets up
			var enemy = BattleWorld.Enemy;
			var feed = FeedUntil(() =>
			{
				// Attacks only while both fighters are neutral, so each press starts a fresh
				// exchange.
				if (enemy.CurrentStateID == EnemyControl.States.NEUTRAL && player.CurrentStateID == PlayerControl.States.NEUTRAL)
					BattleWorld.Press(StampPanelManager.BUTTON_ID.ATTACK);
				return GameObject.Find("BtnGoNext") != null;
			});
			string dog = CharaProvider.ENEMY_F_NAME[0];
			Assert.Equal(3, enemy.Param.DownCountOnRound);
			Assert.Equal(new[] { dog + ": 負けたね…", "レフェリー: T K O !" }, feed.Skip(feed.Count - 2));
			Assert.DoesNotContain("レフェリー: 10!", feed);
			BattleWorld.Tap("BtnGoNext");	// a win
			BattleWorld.RunUntil(() => SceneManager.s_Requested.Count > 0);
			Assert.Equal(new[] { "BoxingLoading" }, SceneManager.s_Requested);
			// The win moves the current stage on to stage 2.
			Assert.Equal(STAGE_TYPE.STAGE_02, PlayerDataManager.GetDataInstance().CurrentStage);
		}
	}
}
