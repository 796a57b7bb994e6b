/*
 * Drives whole battles frame by frame through BattleWorld, then checks the fighters' states, hit
 * points and SP gauge, the result panel's text and the scene requests. Each battle test builds a
 * fresh scene with Fight and starts the enemy's punch through its animation. It lands the punch by
 * sending the Attack event, presses stamp buttons or taps result buttons, and runs frames until
 * the expected state shows. Result reads the scene's private game result by reflection. The last
 * test exercises the generic state machine alone, with Step states that log each call into their
 * Owner.
 */
using System.Collections.Generic;
using Actor.Enemy;
using Actor.Player;
using BoxGame;
using Data;
using Messages;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// xunit runs the tests of one collection one at a time, and these tests share the engine's
	/// global objects and singletons.
	/// </summary>
	[Collection("Engine")]
	public class BattleTests : System.IDisposable
	{
		/// <summary>
		/// Gives each test its own folder, disposed when the test ends.
		/// </summary>
		readonly TestFolder m_Folder = new TestFolder();

		public BattleTests() { Frames.Reset(); }
		public void Dispose() { m_Folder.Dispose(); }

		[Fact]
		public void APunchEachWayTravelsThroughTheMessageManager()
		{
			// With no attack power, any loss of hit points must come from the one-point minimum
			// for a landed hit.
			var player = BattleWorld.Fight(enemyPower: 0);
			var enemy = BattleWorld.Enemy;
			int hp = player.Param.HitPoint;
			BattleWorld.EnemyPunchStarts();
			BattleWorld.EnemyPunchLands();
			// Four frames let the hit reach the player and the hit result travel back to the
			// enemy.
			Frames.Run(4);
			Assert.Equal(hp - 1, player.Param.HitPoint);	// no power, yet a hit takes 1
			Assert.Equal(PlayerControl.States.DAMAGE, player.CurrentStateID);
			Assert.False(enemy.Param.IsMuteki);				// the Hit result came back: the enemy opens up, no miss-stun
			Assert.Equal(EnemyControl.States.ACTION, enemy.CurrentStateID);

			// The player has to be back in NEUTRAL before the counterpunch is pressed.
			BattleWorld.RunUntil(() => player.CurrentStateID == PlayerControl.States.NEUTRAL);
			int enemyHp = enemy.Param.HitPoint;
			BattleWorld.Press(StampPanelManager.BUTTON_ID.ATTACK);
			Frames.Run(3);
			// The range needs at least one point of damage, while its lower bound of 1 checks that
			// one punch doesn't knock out the 500 HP enemy.
			Assert.InRange(enemy.Param.HitPoint, 1, enemyHp - 1);
			Assert.Equal(EnemyControl.States.DAMAGE, enemy.CurrentStateID);
		}

		[Fact]
		public void AGuardInTheFirstFramesIsAJustGuardALaterOneAPlainGuard()
		{
			var player = BattleWorld.Fight();
			var enemy = BattleWorld.Enemy;
			int hp = player.Param.HitPoint;
			player.Param.GuardPer = 100;	// a guard roll that passes with no guard pressed: a plain guard
			BattleWorld.EnemyPunchStarts();
			BattleWorld.EnemyPunchLands();
			Frames.Run(2);
			Assert.Equal(PlayerControl.States.GUARDSUCCESS, player.CurrentStateID);
			Assert.False(player.stateGUARDSUCCESS.IsJustDefence);
			Assert.Equal(hp, player.Param.HitPoint);
			// SP baseline after the plain guard; both later guards are measured from it.
			int sp = player.Param.SPGuage;

			BattleWorld.RunUntil(() => player.CurrentStateID == PlayerControl.States.NEUTRAL && enemy.CurrentStateID == EnemyControl.States.NEUTRAL);
			BattleWorld.EnemyPunchStarts();
			// Defence is pressed two frames before the punch lands, inside the just-guard window,
			// which adds 10 SP.
			BattleWorld.Press(StampPanelManager.BUTTON_ID.DEFENCE);
			Frames.Run(2);
			BattleWorld.EnemyPunchLands();
			Frames.Run(2);
			Assert.Equal(PlayerControl.States.GUARDSUCCESS, player.CurrentStateID);
			Assert.Equal(hp, player.Param.HitPoint);
			Assert.Equal(sp + 10, player.Param.SPGuage);
			BattleWorld.RunUntil(() => enemy.CurrentStateID == EnemyControl.States.STUN);	// the enemy missed

			BattleWorld.RunUntil(() => player.CurrentStateID == PlayerControl.States.NEUTRAL && enemy.CurrentStateID == EnemyControl.States.NEUTRAL);
			BattleWorld.EnemyPunchStarts();
			// This time the guard is pressed ten frames before the hit, outside the just-guard
			// window.
			BattleWorld.Press(StampPanelManager.BUTTON_ID.DEFENCE);
			Frames.Run(10);
			BattleWorld.EnemyPunchLands();
			Frames.Run(2);
			Assert.Equal(PlayerControl.States.GUARDSUCCESS, player.CurrentStateID);
			Assert.Equal(hp, player.Param.HitPoint);
			// 13 is the earlier 10 plus 3 for this plain guard.
			Assert.Equal(sp + 13, player.Param.SPGuage);
		}

		[Fact]
		public void AKnockoutWinGoesOnToTheNextStage()
		{
			// With one hit point the first punch is a knockout, and the win on this course moves
			// the stage from STAGE_01 to STAGE_02.
			BattleWorld.Fight(enemyHP: 1, course: COURSE_TYPE.LIGHT);
			// Stamina before the fight, to check that the win spends exactly one.
			int stamina = StaminaData.GetInstance().CurrentStamina;
			BattleWorld.Press(StampPanelManager.BUTTON_ID.ATTACK);	// the enemy can't stand up again
			BattleWorld.Tap("BtnGoNext");
			Assert.Equal("終了ラウンド 1  プレイヤーダウン 0", GameObject.Find("TextBattleResult").GetComponent<TextMesh>().text);
			// The scene change is requested some frames after the tap, so the test waits for it.
			BattleWorld.RunUntil(() => SceneManager.s_Requested.Count > 0);
			Assert.Equal(new[] { "BoxingLoading" }, SceneManager.s_Requested);
			Assert.Equal(STAGE_TYPE.STAGE_02, PlayerDataManager.GetDataInstance().CurrentStage);
			Assert.Equal(stamina - 1, StaminaData.GetInstance().CurrentStamina);
		}

		[Fact]
		public void APlayerCountedOutLosesAndContinueFightsTheStageAgain()
		{
			// At this power a single punch puts the player down.
			BattleWorld.Fight(enemyPower: 10000);
			BattleWorld.EnemyPunchStarts();
			BattleWorld.EnemyPunchLands();	// no tapping to stand up: the count reaches ten
			BattleWorld.Tap("BtnGoContinue");
			Assert.Equal("終了ラウンド 1  プレイヤーダウン 1", GameObject.Find("TextBattleResult").GetComponent<TextMesh>().text);
			BattleWorld.RunUntil(() => SceneManager.s_Requested.Count > 0);
			Assert.Equal(new[] { "BoxingLoading" }, SceneManager.s_Requested);
			// After continue, the stage is still STAGE_01, so the same stage is fought again.
			Assert.Equal(STAGE_TYPE.STAGE_01, PlayerDataManager.GetDataInstance().CurrentStage);
		}

		[Fact]
		public void RoundsRunOnTheClockAndAFinalTimeUpLosesOnTheJudge()
		{
			BattleWorld.Fight();
			var scene = BattleWorld.Scene;
			int frames = 0;
			// RunUntil calls the predicate once before each step and once more at the end, so
			// frames counts about two more than the frames stepped.
			BattleWorld.RunUntil(() => { frames++; return scene.roundData.RemainingTime == 0; }, 4000);
			Assert.InRange(frames, 3590, 3610);	// 180 on the clock runs out in 60 s
			// Ending each announcement lets the next round begin; in round 2 the clock starts
			// again at 180.
			BattleWorld.EndAnnouncement("ROUND 2");
			Assert.Equal(2, scene.roundData.RoundNum);
			Assert.Equal(180, scene.roundData.RemainingTime);
			BattleWorld.EndAnnouncement("FINAL ROUND");
			BattleWorld.EndAnnouncement("TIME UP");
			BattleWorld.Tap("BtnGoHome");
			Assert.Equal("終了ラウンド 3  プレイヤーダウン 0", GameObject.Find("TextBattleResult").GetComponent<TextMesh>().text);
			// Three full rounds with no knockout end on the judge, and the player loses.
			Assert.Equal(GAME_RESULT.LOSE_JUDGE, Result());
			BattleWorld.RunUntil(() => SceneManager.s_Requested.Count > 0);
			Assert.Equal(new[] { "BoxingHome" }, SceneManager.s_Requested);
		}

		[Fact]
		public void AKnockoutInTheFinalRoundIsAKOLossNotAJudgeLoss()
		{
			BattleWorld.Fight(enemyPower: 10000);
			BattleWorld.EndAnnouncement("ROUND 2");
			BattleWorld.EndAnnouncement("FINAL ROUND");
			// After the final round's announcement, the player must be in NEUTRAL before the punch
			// can down them.
			BattleWorld.RunUntil(() => BattleWorld.Player.CurrentStateID == PlayerControl.States.NEUTRAL);
			BattleWorld.EnemyPunchStarts();
			BattleWorld.EnemyPunchLands();	// no tapping to stand up: the count reaches ten
			BattleWorld.Tap("BtnGoHome");
			Assert.Equal("終了ラウンド 3  プレイヤーダウン 1", GameObject.Find("TextBattleResult").GetComponent<TextMesh>().text);
			Assert.Equal(GAME_RESULT.LOSE_KO, Result());
		}

		/// <summary>
		/// Reads the scene's private _gameResult field by reflection, since the scene exposes no
		/// getter for it.
		/// </summary>
		static GAME_RESULT Result()
		{
			return (GAME_RESULT)typeof(BoxBattleScene).GetField("_gameResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(BattleWorld.Scene);
		}

		/// <summary>
		/// The entity the test machine works on: it holds the machine so that states can reach it,
		/// and a Log of every state call in order.
		/// </summary>
		class Owner { public FSM.FiniteStateMachine<Owner, int> Fsm; public List<string> Log = new List<string>(); }
		/// <summary>
		/// A state with a fixed id. A then of 0 or more makes Enter change straight on to that
		/// state, and takes is what OnMessage returns, so false passes the message on.
		/// </summary>
		class Step : FSM.FSMState<Owner, int>
		{
			readonly int id, then; readonly bool takes;
			public Step(int id, int then = -1, bool takes = false) { this.id = id; this.then = then; this.takes = takes; }
			public override int StateID { get { return id; } }
			public override void Enter()
			{
				// Reading the previous state inside Enter shows whether the machine set it before
				// calling Enter.
				var previous = entity.Fsm.GetPreviousState();
				entity.Log.Add("enter " + id + " from " + (previous == null ? "-" : "" + previous.StateID));
				// Changing state from inside Enter nests a transition, which is why "exit 1"
				// follows right after "enter 1".
				if (then >= 0) entity.Fsm.ChangeState(then);
			}
			public override void Exit() { entity.Log.Add("exit " + id); }
			public override void Execute() { entity.Log.Add("run " + id); }
			public override bool OnMessage(Message msg) { entity.Log.Add("msg " + id); return takes; }
		}

		[Fact]
		public void TheStateMachineSetsPreviousBeforeEnterReentersAndOffersMessagesToTheCurrentStateFirst()
		{
			var owner = new Owner();
			var fsm = owner.Fsm = new FSM.FiniteStateMachine<Owner, int>(owner);
			var global = new Step(0, takes: true);
			foreach (var s in new[] { global, new Step(1, then: 2), new Step(2), new Step(3, takes: true) }) fsm.RegisterState(s);
			fsm.ChangeGlobalState(global);
			fsm.ChangeState(1);		// 1's Enter moves on to 2
			// Re-entering the current state still runs its Exit and Enter, with the previous state
			// being itself.
			fsm.ChangeState(2);		// again into the current state
			// Update runs the global state's Execute before the current state's.
			fsm.Update();
			fsm.OnMessage(null);	// 2 declines, the global state takes it
			fsm.ChangeState(3);
			// State 3 takes the message, so the global state never sees it.
			fsm.OnMessage(null);
			Assert.Equal(new[] { "enter 0 from -", "enter 1 from -", "exit 1", "enter 2 from 1", "exit 2", "enter 2 from 2",
				"run 0", "run 2", "msg 2", "msg 0", "exit 2", "enter 3 from 2", "msg 3" }, owner.Log);
			Assert.Equal(3, fsm.GetCurrentState().StateID);
		}
	}
}
