/*
 * Runs one enemy attack from wind-up to recovery as a timed chain of sub-states. Enter picks an
 * opening action from the character's ID, AI type and HP, and parks it in next_subStates. Execute
 * applies each pending sub-state once: it plays animation, sound and text, then reserves the
 * follow-up with a delay. Between sub-states, either a timeout in Execute or an animation event or
 * attack result in OnMessage moves the chain on. It ends by switching to NEUTRAL after a POST
 * step, or to STUN after a miss.
 */
using UnityEngine;
using BoxGame;

namespace Actor.Enemy
{
    /// <summary>
    /// Drives sub-states through three shared slots: subStates (current), next_subStates (applied
    /// on the next Execute) and reserved_subStates (promoted to next when its wait expires or a
    /// message arrives). waitTimer is an absolute deadline on the stateTimer clock, and stateTimer
    /// restarts at 0 whenever a sub-state is applied.
    /// </summary>
    public class StateACTION : StateACTION_Base
	{
		// 定数：待機時間
		private const int   WAIT_ZERO         = 0;
		/// <summary>
		/// Recovery delay used by the POST steps of actions 04 to 19, about 0.333 seconds after
		/// POST starts.
		/// </summary>
		private const float WAIT_POST_COMMON  = 1f / 3f;
		/// <summary>
		/// Sentinel that Execute treats as "no timeout", so only OnMessage can advance the
		/// sub-state. stateTimer starts at 0 and only grows, so a real deadline can never equal it.
		/// </summary>
		private const int   WAIT_FOREVER      = -1;

		/// <summary>
		/// 突入時の処理
		/// </summary>
		override public void Enter()
		{

			// The enemy stays invincible for the whole action until a POST step clears it or the
			// counter or hyper-armor switches lower it temporarily.
			entity.Param.IsMuteki = true;
			stateTimer  = 0;
			comboCount   = 0;
			comboHitNum = 0;
            // This only sets next_subStates to an action's first sub-state. The first Execute call
            // then runs that sub-state's setup in the transition block below.
            _DecisionFirstAction();
		}
		/// <summary>
		/// 実行
		/// </summary>
		override public void Execute()
		{
			// タイマー加算
			stateTimer += Time.deltaTime;
			// 次のステートの処理
			if (next_subStates != SubStates.NONE)
			{
				// タイマーリセット
				stateTimer = 0;

				// Runs once per transition. Each case sets up the new sub-state and usually calls
				// _reserveNextState, which sets waitTimer from the stateTimer just reset to 0.
				// ACTION_MISS has no case here; it only becomes current.
				switch (next_subStates)
				{
					// ACTION01
					case SubStates.ACTION_01_PRE:
						// The PRE step plays the wind-up and reserves DO after a data-driven
						// delay. At that point the default branch below promotes DO into
						// next_subStates.
						entity.CharaAnim.Play("Enemy_Attack_Kamae");
                        entity.PlaySE(BattleSoundManager.SE_ID.Jump);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_01_Pre);
						_reserveNextState(SubStates.ACTION_01_DO, EnemyCDataBase.WT_ActionAction_01_Pre);
						break;
					case SubStates.ACTION_01_DO:
						// stunTime is set before the hit is attempted. If the attack is then
						// defended, ACTION_MISS hands this value, possibly increased by a
						// just-defence bonus, to the STUN state.
						stunTime = EnemyCDataBase.WT_StunAction01;
						entity.CharaAnim.Play("Enemy_Attack");
                        entity.PlaySE(BattleSoundManager.SE_ID.Attack);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_01_Do);
						// DO has no timeout; the attack animation event in OnMessage moves it on
						// to WAITEV once comboCount reaches comboHitNum. comboHitNum is 0 from
						// Enter unless the PRE step raised it, so the first attack event is enough
						// here.
						_reserveNextState(SubStates.ACTION_01_WAITEV, WAIT_FOREVER);
						// OnMessage passes this skill type to AttackToPlayer when the attack
						// animation event fires.
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E01_LOWPUNCH;
						break;
					case SubStates.ACTION_01_WAITEV:
						// WAITEV waits for the attack result. A hit moves on to POST, and any
						// other result moves to ACTION_MISS. If no result arrives within
						// WT_ActionAction_01_Wait, the timeout in Execute moves on to POST anyway.
						_reserveNextState(SubStates.ACTION_01_POST, EnemyCDataBase.WT_ActionAction_01_Wait);
						break;
					case SubStates.ACTION_01_POST:
						// POST removes invincibility and then waits a recovery delay before the
						// default branch switches the enemy to NEUTRAL.
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_01_Post);
						waitTimer   = EnemyCDataBase.WT_ActionAction_01_Wait;
						_reserveNextState(SubStates.END_NEUTRAL, EnemyCDataBase.WT_ActionAction_01_Post);
						break;

					// ACTION02
					case SubStates.ACTION_02_PRE:
						entity.CharaAnim.Play("Enemy_Attack_Kamae_NormalHi");
                        entity.PlaySE(BattleSoundManager.SE_ID.Charge);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_02_Pre);
						_reserveNextState(SubStates.ACTION_02_DO, EnemyCDataBase.WT_ActionAction_02_Pre);
						break;
					case SubStates.ACTION_02_DO:
						stunTime = EnemyCDataBase.WT_StunAction02;
						entity.CharaAnim.Play("Enemy_Attack_NormalHi");
                        entity.PlaySE(BattleSoundManager.SE_ID.Attack);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_02_Do);
						reserved_AtkType =  Data.ENEMYSKILL_TYPE.E02_HIPUNCH;

						_reserveNextState(SubStates.ACTION_02_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_02_WAITEV:
						_reserveNextState(SubStates.ACTION_02_POST, EnemyCDataBase.WT_ActionAction_02_Wait);
						break;
					case SubStates.ACTION_02_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_02_Post);
						_reserveNextState(SubStates.END_NEUTRAL, EnemyCDataBase.WT_ActionAction_02_Post);
						break;

					// ACTION03
					case SubStates.ACTION_03_PRE:
						// Some PRE steps show this launch effect; Exit sends StopSP to the scene
						// when the state ends.
						entity.DisplaySPLaunchEffect(true);
						entity.CharaAnim.Play("Enemy_Attack_03_DogRush_Kamae");
                        entity.PlaySE(BattleSoundManager.SE_ID.Jump);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_03_Pre);
						_reserveNextState(SubStates.ACTION_03_COMBO_ATK, EnemyCDataBase.WT_ActionAction_03_Pre);
						// Five combo hits must land before the finisher. The loop is counted by
						// comboCount in COMBO_ATK, not by the DO handler.
						comboHitNum = 5;
						break;
					case SubStates.ACTION_03_COMBO_ATK_PRE:
						entity.CharaAnim.Play("Enemy_Attack_Kamae");
						// Re-enters COMBO_ATK after a short wind-up, which closes the combo loop
						// ATK → ATK_PRE → ATK until comboCount reaches comboHitNum.
						_reserveNextState(SubStates.ACTION_03_COMBO_ATK, EnemyCDataBase.WT_ActionAction_03_AtkPre);
						break;
					case SubStates.ACTION_03_COMBO_ATK:
						// comboCount here counts COMBO_ATK entries. With comboHitNum 5, entries 1
						// to 4 loop back to ATK_PRE and the fifth goes to FINISH_PRE. OnMessage
						// chooses between the two.
						comboCount++;
						// Combo hits carry no stun value; only the finisher sets stunTime for a
						// possible miss.
						stunTime = 0;
						entity.CharaAnim.Play("Enemy_Attack");
                        entity.PlaySE(BattleSoundManager.SE_ID.Attack);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_03_Atk);
						reserved_AtkType =  Data.ENEMYSKILL_TYPE.E03_DOG_RUSH;
						// This sets waitTimer directly and not through _reserveNextState, so
						// reserved_subStates stays NONE. Only the attack animation event in
						// OnMessage reserves the next step.
						waitTimer = WAIT_FOREVER;
						break;
					case SubStates.ACTION_03_COMBO_FINISH_PRE:
						entity.CharaAnim.Play("Enemy_Attack_Kamae_NormalHi");
                        entity.PlaySE(BattleSoundManager.SE_ID.Charge);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_03_FinishPre);
						_reserveNextState(SubStates.ACTION_03_COMBO_FINISH_COUNTER, EnemyCDataBase.WT_ActionAction_03_FinishPre);
						break;
					case SubStates.ACTION_03_COMBO_FINISH_COUNTER:
						// Opens the counter window: invincibility and guard are dropped and
						// IsCounterOK is set for WT_ActionAction_03_FinishCounter seconds before
						// the finisher.
						_SwitchCounterMode(true);
						_reserveNextState(SubStates.ACTION_03_COMBO_FINISH, EnemyCDataBase.WT_ActionAction_03_FinishCounter);
						break;
					case SubStates.ACTION_03_COMBO_FINISH:
						// Closes the counter window and restores invincibility and guard before
						// the finisher. FINISH is in OnMessage's DO group, and comboCount is
						// already at least comboHitNum, so its first attack event moves on to
						// WAITEV.
						_SwitchCounterMode(false);
						stunTime = EnemyCDataBase.WT_StunAction03;
						entity.CharaAnim.Play("Enemy_Attack");
                        entity.PlaySE(BattleSoundManager.SE_ID.Attack);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_03_Finish);
						reserved_AtkType =  Data.ENEMYSKILL_TYPE.E03_DOG_RUSH;
						_reserveNextState(SubStates.ACTION_03_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_03_WAITEV:
						_reserveNextState(SubStates.ACTION_03_POST, EnemyCDataBase.WT_ActionAction_03_Wait);
						break;
					case SubStates.ACTION_03_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_03_Post);
						_reserveNextState(SubStates.END_NEUTRAL, EnemyCDataBase.WT_ActionAction_03_Post);
						break;
					
					// ACTION04
					case SubStates.ACTION_04_PRE:
						entity.CharaAnim.Play("Enemy_Attack_04_SankakuTobi");
                        entity.PlaySE(BattleSoundManager.SE_ID.Jump);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_04_Pre);
						// With WAIT_ZERO, waitTimer becomes 0. Once a later frame adds a positive
						// deltaTime to stateTimer, the default branch promotes DO, and DO's setup
						// runs on the following frame.
						_reserveNextState(SubStates.ACTION_04_DO, WAIT_ZERO);
						break;
					case SubStates.ACTION_04_DO:
						// Action 04's DO plays no animation of its own; the attack event must come
						// from the animation started in PRE.
						stunTime = EnemyCDataBase.WT_StunAction04;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_04_Do);
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E04_SARU_SANKAKU;
						_reserveNextState(SubStates.ACTION_04_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_04_WAITEV:
						_reserveNextState(SubStates.ACTION_04_POST, EnemyCDataBase.WT_ActionAction_04_Wait);
						break;
					case SubStates.ACTION_04_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_04_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;
					
					// ACTION05
					case SubStates.ACTION_05_PRE:
						entity.DisplaySPLaunchEffect(true);
						entity.CharaAnim.Play("Enemy_Attack_05_DragonJump");

						entity.LinePostTxt(entity.CData.Txt_ActionAction_05_Pre);
						_reserveNextState(SubStates.ACTION_05_DO, WAIT_ZERO);
						break;
					case SubStates.ACTION_05_DO:
						stunTime = EnemyCDataBase.WT_StunAction05;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_05_Do);
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E05_SARU_DJUMP;
						_reserveNextState(SubStates.ACTION_05_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_05_WAITEV:
						_reserveNextState(SubStates.ACTION_05_POST, EnemyCDataBase.WT_ActionAction_05_Wait);
						break;
					case SubStates.ACTION_05_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_05_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;
					
					// ACTION06
					case SubStates.ACTION_06_PRE:
						entity.CharaAnim.Play("Enemy_Attack_06_LowPunch2");
                        entity.PlaySE(BattleSoundManager.SE_ID.Charge);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_06_Pre);
						_reserveNextState(SubStates.ACTION_06_DO, WAIT_ZERO);
						break;
					case SubStates.ACTION_06_DO:
						stunTime = EnemyCDataBase.WT_StunAction06;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_06_Do);
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E06_LOWPUNCH2;
						_reserveNextState(SubStates.ACTION_06_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_06_WAITEV:
						_reserveNextState(SubStates.ACTION_06_POST, EnemyCDataBase.WT_ActionAction_06_Wait);
						break;
					case SubStates.ACTION_06_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_06_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION07
					case SubStates.ACTION_07_FXC_PRE:
						entity.CharaAnim.Play("Enemy_Attack_07_FoxCombo");
                        entity.PlaySE(BattleSoundManager.SE_ID.Charge);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_07_Pre);
						_reserveNextState(SubStates.ACTION_07_FXC_DO, WAIT_ZERO);
						// Three attack animation events must arrive during DO before it moves to
						// WAITEV. Each Attack event also calls AttackToPlayer.
						comboHitNum = 3;
						break;
					case SubStates.ACTION_07_FXC_DO:
						stunTime = EnemyCDataBase.WT_StunAction07;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_07_Do);
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E07_FOX_COMBO;
						_reserveNextState(SubStates.ACTION_07_FXC_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_07_FXC_WAITEV:
						_reserveNextState(SubStates.ACTION_07_FXC_POST, EnemyCDataBase.WT_ActionAction_07_Wait);
						break;
					case SubStates.ACTION_07_FXC_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_07_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION08
					case SubStates.ACTION_08_KSN_PRE:
						entity.DisplaySPLaunchEffect(true);
						entity.CharaAnim.Play("Enemy_Attack_08_KasaneAte");
						
						entity.LinePostTxt(entity.CData.Txt_ActionAction_08_Pre);
						_reserveNextState(SubStates.ACTION_08_KSN_DO, WAIT_ZERO);
						break;
					case SubStates.ACTION_08_KSN_DO:
						stunTime = EnemyCDataBase.WT_StunAction08;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_08_Do);
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E08_FOX_KASANE;
						_reserveNextState(SubStates.ACTION_08_KSN_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_08_KSN_WAITEV:
						_reserveNextState(SubStates.ACTION_08_KSN_POST, EnemyCDataBase.WT_ActionAction_08_Wait);
						break;
					case SubStates.ACTION_08_KSN_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_08_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION09
					case SubStates.ACTION_09_ZTK_PRE:
						entity.CharaAnim.Play("Enemy_Attack_09_SuperZutsuki");
                        entity.PlaySE(BattleSoundManager.SE_ID.Charge);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_09_Pre);
						_reserveNextState(SubStates.ACTION_09_ZTK_DO, WAIT_ZERO);
						break;
					case SubStates.ACTION_09_ZTK_DO:
						stunTime = EnemyCDataBase.WT_StunAction09;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_09_Do);
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E09_PNG_ZUSTUKI;
						_reserveNextState(SubStates.ACTION_09_ZTK_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_09_ZTK_WAITEV:
						_reserveNextState(SubStates.ACTION_09_ZTK_POST, EnemyCDataBase.WT_ActionAction_09_Wait);
						break;
					case SubStates.ACTION_09_ZTK_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_09_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION10
					case SubStates.ACTION_10_ZT2_PRE:
						entity.DisplaySPLaunchEffect(true);
						entity.CharaAnim.Play("Enemy_Attack_10_SuperZutsukiOhfuku");
                        entity.PlaySE(BattleSoundManager.SE_ID.Charge);

						entity.LinePostTxt(entity.CData.Txt_ActionAction_10_Pre);
						_reserveNextState(SubStates.ACTION_10_ZT2_DO, WAIT_ZERO);
						// Example: with comboHitNum 2, the first Attack event in DO makes
						// comboCount 1 and stays in DO; the second makes it 2 and promotes WAITEV.
						comboHitNum = 2;
						break;
					case SubStates.ACTION_10_ZT2_DO:
						stunTime = EnemyCDataBase.WT_StunAction10;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_10_Do);
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E10_PNG_ZUTSUKI2;
						_reserveNextState(SubStates.ACTION_10_ZT2_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_10_ZT2_WAITEV:
						_reserveNextState(SubStates.ACTION_10_ZT2_POST, EnemyCDataBase.WT_ActionAction_10_Wait);
						break;
					case SubStates.ACTION_10_ZT2_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_10_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION11
					case SubStates.ACTION_11_ASK_PRE:
						entity.DisplaySPLaunchEffect(true);
						entity.CharaAnim.Play("Enemy_Attack_11_Asuka");
						
						entity.LinePostTxt(entity.CData.Txt_ActionAction_11_Pre);
						_reserveNextState(SubStates.ACTION_11_ASK_DO, WAIT_ZERO);
						break;
					case SubStates.ACTION_11_ASK_DO:
						stunTime = EnemyCDataBase.WT_StunAction11;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_11_Do);
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E11_PNG_ASUKA;
						_reserveNextState(SubStates.ACTION_11_ASK_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_11_ASK_WAITEV:
						_reserveNextState(SubStates.ACTION_11_ASK_POST, EnemyCDataBase.WT_ActionAction_11_Wait);
						break;
					case SubStates.ACTION_11_ASK_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_11_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION12
					case SubStates.ACTION_12_PRE:
						// From action 12 on, the stun value and skill type are set in PRE, so they
						// are already in place when DO's attack event fires.
						stunTime = EnemyCDataBase.WT_StunAction12;
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E12_COW_TURN;
						entity.CharaAnim.Play("Enemy_Attack_12_TurnPunch");
						
						entity.LinePostTxt(entity.CData.Txt_ActionAction_12_Pre);
						_reserveNextState(SubStates.ACTION_12_DO, WAIT_ZERO);
						break;
					case SubStates.ACTION_12_DO:
						entity.LinePostTxt(entity.CData.Txt_ActionAction_12_Do);
						_reserveNextState(SubStates.ACTION_12_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_12_WAITEV:
						_reserveNextState(SubStates.ACTION_12_POST, EnemyCDataBase.WT_ActionAction_12_Wait);
						break;
					case SubStates.ACTION_12_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_12_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION13
					case SubStates.ACTION_13_PRE:
						entity.DisplaySPLaunchEffect(true);
						stunTime = EnemyCDataBase.WT_StunAction13;
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E13_COW_RUSH;
						entity.CharaAnim.Play("Enemy_Attack_13_FordRush");

						entity.LinePostTxt(entity.CData.Txt_ActionAction_13_Pre);
						_reserveNextState(SubStates.ACTION_13_DO, WAIT_ZERO);
						// Action 13 also needs three attack events before DO hands over to WAITEV.
						comboHitNum = 3;
						break;
					case SubStates.ACTION_13_DO:
						entity.LinePostTxt(entity.CData.Txt_ActionAction_13_Do);
						_reserveNextState(SubStates.ACTION_13_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_13_WAITEV:
						_reserveNextState(SubStates.ACTION_13_POST, EnemyCDataBase.WT_ActionAction_13_Wait);
						break;
					case SubStates.ACTION_13_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_13_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION14
					case SubStates.ACTION_14_PRE:
						stunTime = EnemyCDataBase.WT_StunAction14;
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E14_KURO_REPPU;
						entity.CharaAnim.Play("Enemy_Attack_14_Nekokaze");
						
						entity.LinePostTxt(entity.CData.Txt_ActionAction_14_Pre);
						_reserveNextState(SubStates.ACTION_14_DO, WAIT_ZERO);
						break;
					case SubStates.ACTION_14_DO:
						entity.LinePostTxt(entity.CData.Txt_ActionAction_14_Do);
						_reserveNextState(SubStates.ACTION_14_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_14_WAITEV:
						_reserveNextState(SubStates.ACTION_14_POST, EnemyCDataBase.WT_ActionAction_14_Wait);
						break;
					case SubStates.ACTION_14_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_14_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION15
					case SubStates.ACTION_15_PRE:
						stunTime = EnemyCDataBase.WT_StunAction15;
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E15_KURO_DREPPU;
						entity.CharaAnim.Play("Enemy_Attack_15_DoubleNekokaze");

						entity.LinePostTxt(entity.CData.Txt_ActionAction_15_Pre);
						_reserveNextState(SubStates.ACTION_15_DO, WAIT_ZERO);
						break;
					case SubStates.ACTION_15_DO:
						entity.LinePostTxt(entity.CData.Txt_ActionAction_15_Do);
						_reserveNextState(SubStates.ACTION_15_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_15_WAITEV:
						_reserveNextState(SubStates.ACTION_15_POST, EnemyCDataBase.WT_ActionAction_15_Wait);
						break;
					case SubStates.ACTION_15_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_15_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION16
					case SubStates.ACTION_16_PRE:
						entity.DisplaySPLaunchEffect(true);
						stunTime = EnemyCDataBase.WT_StunAction16;
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E16_KURO_KWAVE;
						entity.CharaAnim.Play("Enemy_Attack_16_NekoKaiser");
						
						entity.LinePostTxt(entity.CData.Txt_ActionAction_16_Pre);
						_reserveNextState(SubStates.ACTION_16_DO, WAIT_ZERO);
						break;
					case SubStates.ACTION_16_DO:
						entity.LinePostTxt(entity.CData.Txt_ActionAction_16_Do);
						_reserveNextState(SubStates.ACTION_16_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_16_WAITEV:
						_reserveNextState(SubStates.ACTION_16_POST, EnemyCDataBase.WT_ActionAction_16_Wait);
						break;
					case SubStates.ACTION_16_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_16_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION17
					case SubStates.ACTION_17_PRE:
						entity.DisplaySPLaunchEffect(true);
						stunTime = EnemyCDataBase.WT_StunAction17;
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E17_KURO_KWAVEMAX;
						entity.CharaAnim.Play("Enemy_Attack_17_NekoKaiserMAX");

						entity.LinePostTxt(entity.CData.Txt_ActionAction_17_Pre);
						_reserveNextState(SubStates.ACTION_17_DO, WAIT_ZERO);
						break;
					case SubStates.ACTION_17_DO:
						entity.LinePostTxt(entity.CData.Txt_ActionAction_17_Do);
						_reserveNextState(SubStates.ACTION_17_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_17_WAITEV:
						_reserveNextState(SubStates.ACTION_17_POST, EnemyCDataBase.WT_ActionAction_17_Wait);
						break;
					case SubStates.ACTION_17_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_17_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION18
					case SubStates.ACTION_18_PRE:
						stunTime = EnemyCDataBase.WT_StunAction18;
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E18_CAT2_TELEPORT;
						// Random.Range with int arguments excludes the upper bound, so logiccode
						// is 0, 1 or 2, each about one third of the time.
						int logiccode = Random.Range(0, 3);
						if (logiccode == 0) 
						{
							entity.CharaAnim.Play("Enemy_Attack_18_Teleport-1");
						}
						else if (logiccode == 1)
						{
							entity.CharaAnim.Play("Enemy_Attack_18_Teleport-2");
						}
						else
						{
							entity.CharaAnim.Play("Enemy_Attack_18_Teleport-3");
						}
						entity.LinePostTxt(entity.CData.Txt_ActionAction_18_Pre);
						_reserveNextState(SubStates.ACTION_18_DO, WAIT_ZERO);
						break;
					case SubStates.ACTION_18_DO:
						entity.LinePostTxt(entity.CData.Txt_ActionAction_18_Do);
						_reserveNextState(SubStates.ACTION_18_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_18_WAITEV:
						_reserveNextState(SubStates.ACTION_18_POST, EnemyCDataBase.WT_ActionAction_18_Wait);
						break;
					case SubStates.ACTION_18_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_18_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

					// ACTION19
					case SubStates.ACTION_19_PRE:
						entity.DisplaySPLaunchEffect(true);
						stunTime = EnemyCDataBase.WT_StunAction19;
						reserved_AtkType = Data.ENEMYSKILL_TYPE.E19_CAT2_TELEPORT_FIVE;
						entity.CharaAnim.Play("Enemy_Attack_19_TeleportFive");
						
						entity.LinePostTxt(entity.CData.Txt_ActionAction_19_Pre);
						_reserveNextState(SubStates.ACTION_19_DO, WAIT_ZERO);
						// Five attack events are needed in DO before WAITEV is reached.
						comboHitNum = 5;
						break;
					case SubStates.ACTION_19_DO:
						entity.LinePostTxt(entity.CData.Txt_ActionAction_19_Do);
						_reserveNextState(SubStates.ACTION_19_WAITEV, WAIT_FOREVER);
						break;
					case SubStates.ACTION_19_WAITEV:
						_reserveNextState(SubStates.ACTION_19_POST, EnemyCDataBase.WT_ActionAction_19_Wait);
						break;
					case SubStates.ACTION_19_POST:
						entity.Param.IsMuteki = false;
						entity.LinePostTxt(entity.CData.Txt_ActionAction_19_Post);
						_reserveNextState(SubStates.END_NEUTRAL, WAIT_POST_COMMON);
						break;

				}
				
				// The new sub-state becomes current only after its setup has run, and next is
				// cleared so the setup runs once.
				subStates       = next_subStates;
				next_subStates = SubStates.NONE;
			}
			// 通常のステートの処理
			switch (subStates)
			{

				// A defended attack lands here. After WT_ActionMiss seconds from entering
				// ACTION_MISS, the enemy is stunned for the accumulated stunTime.
				case SubStates.ACTION_MISS:
					if (stateTimer > EnemyCDataBase.WT_ActionMiss)
					{
						// The stun length must be passed on before ChangeState so the STUN state
						// can read it.
						entity.stateGLOBAL.SetStunTime(stunTime);
						entity.ChangeState(EnemyControl.States.STUN);
					}	
					break;

				default:
					// stateTimer > waitTimer はAttackResultが起きなかった場合のケア
					if (stateTimer > waitTimer && waitTimer != WAIT_FOREVER)
					{
						// END_NEUTRAL is never applied as a sub-state. It marks that the POST
						// recovery has elapsed and the whole state should hand over to NEUTRAL.
						if (reserved_subStates == SubStates.END_NEUTRAL)
						{
							entity.ChangeState(EnemyControl.States.NEUTRAL);
							// next_subStates was set to NONE by the transition block in this same
							// call, so unless ChangeState alters it, this clears the reservation.
							reserved_subStates = next_subStates;
						}
						else
						{
							// Promotes the reserved sub-state so the next Execute call runs its
							// setup. Example: PRE reserved DO with a wait of 0.5 at stateTimer 0,
							// so after stateTimer passes 0.5 DO is promoted.
							next_subStates   = reserved_subStates;
							reserved_subStates = SubStates.NONE;
						}
						// Zeroing waitTimer stops this timeout from firing again before the
						// promoted sub-state sets its own deadline.
						waitTimer = 0;
					}
					break;

			}
		}
		/// <summary>
		/// 退場時の処理
		/// </summary>
		override public void Exit()
		{
			// SPエフェクト終了
			entity.SendStateToScene(Messages.Message_State.StateType.StopSP);
			// カウンター終了
			entity.Param.IsCounterOK = false;

			// ハイパーアーマー終了
			entity.Param.HyperArmorPoint = 0;
		}
		/// <summary>
		/// メッセージ受信
		/// </summary>
		override public bool OnMessage(Messages.Message msg)
		{
			// Every message is logged with its type, the current sub-state and the time before it
			// is handled.
			Common.LogHelper.Log("OnMessage:"+msg.MsgType+"SubStates:"+subStates+" "+Time.time);
			// 各ステートに関係なく発生するメッセージの処理
			switch (msg.MsgType)
			{
			// Hyper-armor events are handled for any sub-state and return early. Because of that
			// they never reach the DO handler and never increase comboCount.
			case Messages.Message.MessageType.AnimationEvent:
				Messages.Message_AnimationEvent anim_ev = (Messages.Message_AnimationEvent)msg.MsgObj;
				if (anim_ev.Type == Messages.Message_AnimationEvent.EventType.HyperArmor_ON)
				{
					_SwitchHyperArmorMode(true);
					return true;
				}
				else if (anim_ev.Type == Messages.Message_AnimationEvent.EventType.HyperArmor_OFF)
				{
					_SwitchHyperArmorMode(false);
					return true;
				}

				// Other animation event types fall through to the sub-state switch below.
				break;
			}


			// ステートによってメッセージ処理を変更する。
			switch (subStates)
			{
				// All DO steps share one handler. COMBO_FINISH is grouped here, so action 03's
				// finisher behaves like a DO step.
				case SubStates.ACTION_01_DO:
				case SubStates.ACTION_02_DO:
				case SubStates.ACTION_03_COMBO_FINISH:

				case SubStates.ACTION_04_DO:
				case SubStates.ACTION_05_DO:
				case SubStates.ACTION_06_DO:
				case SubStates.ACTION_07_FXC_DO:
				case SubStates.ACTION_08_KSN_DO:
				case SubStates.ACTION_09_ZTK_DO:
				case SubStates.ACTION_10_ZT2_DO:
				case SubStates.ACTION_11_ASK_DO:
				case SubStates.ACTION_12_DO:
				case SubStates.ACTION_13_DO:
				case SubStates.ACTION_14_DO:
				case SubStates.ACTION_15_DO:
				case SubStates.ACTION_16_DO:
				case SubStates.ACTION_17_DO:
				case SubStates.ACTION_18_DO:
				case SubStates.ACTION_19_DO:

					if (msg.MsgType == Messages.Message.MessageType.AnimationEvent)
					{
						Common.LogHelper.Log("DO/AnimationEvent "+Time.time);
						
						// Any animation event other than hyper armor increases comboCount here,
						// not only Attack events.
						Messages.Message_AnimationEvent anim_ev = (Messages.Message_AnimationEvent)msg.MsgObj;
						// イベントコールカウントアップ
						comboCount++;
						// 攻撃
						if (anim_ev.Type == Messages.Message_AnimationEvent.EventType.Attack)
						{
							// This sends the skill reserved by the current action; an AttackResult
							// message later reports how it went.
							entity.AttackToPlayer(reserved_AtkType);

							// 指定ヒット数事に待機状態へ
							if (comboCount >= comboHitNum)
							{
								// Promotes the reserved WAITEV. Example: with comboHitNum 3, the
								// third counted event triggers this line.
								next_subStates = reserved_subStates;
								reserved_subStates = SubStates.NONE;
							}
							return true;
						}
					}
					else if (msg.MsgType == Messages.Message.MessageType.AttackResult)
					{
						Common.LogHelper.Log("DO/AttackResult "+Time.time);
						Messages.Message_Attack_Result msg_ar = (Messages.Message_Attack_Result)msg.MsgObj;
						if (msg_ar.Type == Messages.Message_Attack_Result.AtkResultType.Hit)
						{
							// A hit reported while still in DO only changes the supporter picture.
							// It returns true without advancing, because advancing is driven by
							// the animation events.
							entity.ChangeSuppoterPicture(Draw.SupporterControl.SUPPORTER_PICID.Attack, false);
							return true;
						}
					}
					break;

				// Only Attack events matter in the combo loop. An AttackResult here falls to the
				// final return false.
				case SubStates.ACTION_03_COMBO_ATK:
					if (msg.MsgType == Messages.Message.MessageType.AnimationEvent)
					{
						Common.LogHelper.Log("COMBO_ATK/AnimationEvent "+Time.time);
						
						Messages.Message_AnimationEvent anim_ev = (Messages.Message_AnimationEvent)msg.MsgObj;
						// 攻撃
						if (anim_ev.Type == Messages.Message_AnimationEvent.EventType.Attack)
						{
							entity.AttackToPlayer(reserved_AtkType);

							// ヒット数有効時は攻撃、ヒット数超過時は構え。
							if (comboCount < comboHitNum)
							{
								// The wait is measured from the current stateTimer. If the event
								// arrives at stateTimer 0.3, waitTimer becomes 0.7, and Execute
								// promotes the next step once stateTimer exceeds 0.7.
								_reserveNextState(SubStates.ACTION_03_COMBO_ATK_PRE, 0.4f);
							}
							else
							{
								_reserveNextState(SubStates.ACTION_03_COMBO_FINISH_PRE, 0.4f);
							}

							return true;
						}
					}
					break;

				case SubStates.ACTION_04_WAITEV:
				case SubStates.ACTION_05_WAITEV:
				case SubStates.ACTION_06_WAITEV:
				case SubStates.ACTION_07_FXC_WAITEV:
				case SubStates.ACTION_08_KSN_WAITEV:
				case SubStates.ACTION_09_ZTK_WAITEV:
				case SubStates.ACTION_10_ZT2_WAITEV:
				case SubStates.ACTION_11_ASK_WAITEV:
				case SubStates.ACTION_12_WAITEV:
				case SubStates.ACTION_13_WAITEV:
				case SubStates.ACTION_14_WAITEV:
				case SubStates.ACTION_15_WAITEV:
				case SubStates.ACTION_16_WAITEV:
				case SubStates.ACTION_17_WAITEV:
				case SubStates.ACTION_18_WAITEV:
				case SubStates.ACTION_19_WAITEV:
				case SubStates.ACTION_01_WAITEV:
				case SubStates.ACTION_02_WAITEV:
				case SubStates.ACTION_03_WAITEV:
					// WAITEV sub-states react only to AttackResult. Animation events other than
					// hyper armor are ignored and return false.
					if (msg.MsgType == Messages.Message.MessageType.AttackResult)
					{
						Common.LogHelper.Log("WAITEV/AttackResult "+Time.time);
						
						Messages.Message_Attack_Result msg_ar = (Messages.Message_Attack_Result)msg.MsgObj;
						// 攻撃判定成功で次のステートへ
						if (msg_ar.Type == Messages.Message_Attack_Result.AtkResultType.Hit)
						{
							// 攻撃判定成功
							entity.ChangeSuppoterPicture(Draw.SupporterControl.SUPPORTER_PICID.Attack, false);
							// A hit skips the remaining WAITEV timeout and goes straight to the
							// reserved POST step.
							next_subStates = reserved_subStates;
							reserved_subStates = SubStates.NONE;
							return true;
						}
						else
						{
							// 攻撃判定失敗
							entity.DisplayExclamationEffect();

							// A just defence lengthens the coming stun. For example, stunTime s
							// becomes s plus WT_StunByJustDefence; other non-hit results keep s.
							if (msg_ar.Type == Messages.Message_Attack_Result.AtkResultType.JustDefence)
							{
								stunTime = stunTime + EnemyCDataBase.WT_StunByJustDefence;
							}
							// Any non-hit result sends the enemy to ACTION_MISS. Clearing
							// reserved_subStates stops the pending POST reservation from being
							// promoted.
							next_subStates = SubStates.ACTION_MISS;
							reserved_subStates = SubStates.NONE;

							return true;
						}
					}
					break;

				default:
					// In any other sub-state, a Hit result is only acknowledged with true; it
					// changes no state.
					if (msg.MsgType == Messages.Message.MessageType.AttackResult)
					{
						Common.LogHelper.Log("default/AttackResult "+Time.time);
						
						Messages.Message_Attack_Result msg_ar = (Messages.Message_Attack_Result)msg.MsgObj;
						// 攻撃判定成功で次のステートへ
						if (msg_ar.Type == Messages.Message_Attack_Result.AtkResultType.Hit)
						{
							return true;
						}
					}
					break;
			}
			// False means the message was not consumed by this state.
			return false;
		}

		// 最初の行動決定
		private void _DecisionFirstAction()
		{
			// Characters without their own table use the round-robin default. Where a character
			// has AI-type variants, any AI type not tested falls to the last branch listed.
			switch (entity.Param.SNSCharacter)
			{
				case SNSSimulator.eID.FighterCat2:		_DecisionFirstAction_Cat02_L();		break;
				case SNSSimulator.eID.FighterPanther:	_DecisionFirstAction_Panther01_H(); break;
				case SNSSimulator.eID.FighterCow:		_DecisionFirstAction_Cow01_M();		break;

				case SNSSimulator.eID.FighterPenguin:
					if (entity.CData.ST_AIType == AI_Type.Light) 
					{
						_DecisionFirstAction_Penguin01_L();	
					}
					else
					{
						_DecisionFirstAction_Penguin01_M();	
					}
					break;

				case SNSSimulator.eID.FighterFox:
					if (entity.CData.ST_AIType == AI_Type.Beginner) 
					{
						_DecisionFirstAction_Fox01_B();		
					}
					else
					{
						_DecisionFirstAction_Fox01_M();		
					}
					break;

				case SNSSimulator.eID.FighterSaru:
					if (entity.CData.ST_AIType == AI_Type.Beginner) 
					{
						_DecisionFirstAction_Saru01_B();	
					}
					else
					{
						_DecisionFirstAction_Saru01_L();
					}
					break;

				case SNSSimulator.eID.FighterDog:
					// Beginner is checked first, then Light; any other type falls through to M.
					if (entity.CData.ST_AIType == AI_Type.Beginner) 
					{
						_DecisionFirstAction_Dog01_B();		
					}
					else if (entity.CData.ST_AIType == AI_Type.Light) 
					{
						_DecisionFirstAction_Dog01_L();		
					}
					else
					{
						_DecisionFirstAction_Dog01_M();		
					}
					break;

				default:								_DecisionFirstAction_Default();		break;
			}
		}
		// 最初の行動決定（キャット：ライト型）
		private void _DecisionFirstAction_Cat02_L()
		{
			// Random.Range(0, 101) gives 101 equally likely integers from 0 to 100. A test such as
			// rand < 20 therefore covers 20 of 101 values, and the final else takes one more value
			// than its range suggests.
			int rand = Random.Range (0, 101);
			// HP at or below ST_HitPointAngry switches to the angry table, which here favours the
			// teleport attacks 18 and 19.
			if (entity.Param.HitPoint <= entity.CData.ST_HitPointAngry)
			{
				// Angry: 20/101 chance of action 19 and 81/101 of action 18. Calm: 10/101 action
				// 01, 10/101 action 02 and 81/101 action 18.
				if (rand < 20) { next_subStates = SubStates.ACTION_19_PRE; }
				else           { next_subStates = SubStates.ACTION_18_PRE; }
				
			}
			else
			{
				if (rand < 10)      { next_subStates = SubStates.ACTION_01_PRE; }
				else if (rand < 20) { next_subStates = SubStates.ACTION_02_PRE; }
				else                { next_subStates = SubStates.ACTION_18_PRE; }
			}
		}
		// 最初の行動決定（パンサー：ハイキック型）
		private void _DecisionFirstAction_Panther01_H()
		{
			// Angry: actions 14, 15, 16, 17 with 40, 25, 20, 16 out of 101. Calm: actions 01, 02,
			// 14, 15, 16 with 10, 10, 50, 20, 11 out of 101.
			int rand = Random.Range (0, 101);
			if (entity.Param.HitPoint <= entity.CData.ST_HitPointAngry)
			{
				if (rand < 40)	     { next_subStates = SubStates.ACTION_14_PRE; }
				else if (rand < 65)  { next_subStates = SubStates.ACTION_15_PRE; }
				else if (rand < 85)  { next_subStates = SubStates.ACTION_16_PRE; }
				else                 { next_subStates = SubStates.ACTION_17_PRE; }
			}
			else
			{
				if (rand < 10)       { next_subStates = SubStates.ACTION_01_PRE; }
				else if (rand < 20)  { next_subStates = SubStates.ACTION_02_PRE; }
				else if (rand < 70)	 { next_subStates = SubStates.ACTION_14_PRE; }
				else if (rand < 90)  { next_subStates = SubStates.ACTION_15_PRE; }
				else                 { next_subStates = SubStates.ACTION_16_PRE; }
			}
		}
		// 最初の行動決定（カウ：中型）
		private void _DecisionFirstAction_Cow01_M()
		{
			// Angry: actions 13, 12, 02, 01 with 25, 45, 15, 16 out of 101. Calm: actions 01, 02,
			// 12 with 30, 35, 36 out of 101.
			int rand = Random.Range (0, 101);
			if (entity.Param.HitPoint <= entity.CData.ST_HitPointAngry)
			{
				if (rand < 25)		 { next_subStates = SubStates.ACTION_13_PRE; }
				else if (rand < 70)  { next_subStates = SubStates.ACTION_12_PRE; }
				else if (rand < 85)  { next_subStates = SubStates.ACTION_02_PRE; }
				else                 { next_subStates = SubStates.ACTION_01_PRE; }
			}
			else
			{
				if (rand < 30)       { next_subStates = SubStates.ACTION_01_PRE; }
				else if (rand < 65)  { next_subStates = SubStates.ACTION_02_PRE; }
				else                 { next_subStates = SubStates.ACTION_12_PRE; }
			}
		}
		// 最初の行動決定（ペンギンＭ：中型）
		private void _DecisionFirstAction_Penguin01_M()
		{
			// Angry: actions 11, 10, 09, 02 with 15, 30, 35, 21 out of 101. Calm: actions 11, 01,
			// 02, 09 with 5, 30, 30, 36 out of 101.
			int rand = Random.Range (0, 101);
			if (entity.Param.HitPoint <= entity.CData.ST_HitPointAngry)
			{
				if (rand < 15)		 { next_subStates = SubStates.ACTION_11_ASK_PRE; }
				else if (rand < 45)	 { next_subStates = SubStates.ACTION_10_ZT2_PRE; }
				else if (rand < 80)	 { next_subStates = SubStates.ACTION_09_ZTK_PRE; }
				else                 { next_subStates = SubStates.ACTION_02_PRE; }
			}
			else
			{
				if (rand < 5)		 { next_subStates = SubStates.ACTION_11_ASK_PRE; }
				else if (rand < 35)  { next_subStates = SubStates.ACTION_01_PRE; }
				else if (rand < 65)  { next_subStates = SubStates.ACTION_02_PRE; }
				else                 { next_subStates = SubStates.ACTION_09_ZTK_PRE; }
			}
		}
		// 最初の行動決定（ペンギンＬ：中型）
		private void _DecisionFirstAction_Penguin01_L()
		{
			// Angry: actions 11, 09, 01, 02 with 20, 40, 20, 21 out of 101. Calm: actions 01, 02,
			// 09 with 30, 40, 31 out of 101.
			int rand = Random.Range (0, 101);
			if (entity.Param.HitPoint <= entity.CData.ST_HitPointAngry)
			{
				if (rand < 20)		 { next_subStates = SubStates.ACTION_11_ASK_PRE; }
				else if (rand < 60) { next_subStates = SubStates.ACTION_09_ZTK_PRE; }
				else if (rand < 80) { next_subStates = SubStates.ACTION_01_PRE; }
				else                { next_subStates = SubStates.ACTION_02_PRE; }
			}
			else
			{
				if (rand < 30)      { next_subStates = SubStates.ACTION_01_PRE; }
				else if (rand < 70) { next_subStates = SubStates.ACTION_02_PRE; }
				else                { next_subStates = SubStates.ACTION_09_ZTK_PRE; }
			}
		}
		// 最初の行動決定（フォックス：フグ型）
		private void _DecisionFirstAction_Fox01_B()
		{
			// Angry: action 01 with 50/101 and action 02 with 51/101. Calm: action 01 with 90/101
			// and action 02 with 11/101.
			int rand = Random.Range (0, 101);
			if (entity.Param.HitPoint <= entity.CData.ST_HitPointAngry)
			{
				if (rand < 50)   { next_subStates = SubStates.ACTION_01_PRE; }
				else             { next_subStates = SubStates.ACTION_02_PRE; }
			}
			else
			{
				if (rand < 90)   { next_subStates = SubStates.ACTION_01_PRE; }
				else             { next_subStates = SubStates.ACTION_02_PRE; }
			}
		}
		// 最初の行動決定（フォックス：中型）
		private void _DecisionFirstAction_Fox01_M()
		{
			// Angry: actions 06, 02, 07, 08 with 10, 20, 40, 31 out of 101. Calm: actions 06, 02,
			// 07 with 40, 40, 21 out of 101.
			int rand = Random.Range (0, 101);
			if (entity.Param.HitPoint <= entity.CData.ST_HitPointAngry)
			{
				if (rand < 10)   { next_subStates = SubStates.ACTION_06_PRE; }
				else if (rand < 30){ next_subStates = SubStates.ACTION_02_PRE; }
				else if (rand < 70){ next_subStates = SubStates.ACTION_07_FXC_PRE; }
				else             { next_subStates = SubStates.ACTION_08_KSN_PRE; }
			}
			else
			{
				if (rand < 40)   { next_subStates = SubStates.ACTION_06_PRE; }
				else if (rand < 80){ next_subStates = SubStates.ACTION_02_PRE; }
				else             { next_subStates = SubStates.ACTION_07_FXC_PRE; }
			}
		}
		// 最初の行動決定（サル：フグ型）
		private void _DecisionFirstAction_Saru01_B()
		{
			// Angry: actions 06, 02, 04 with 30, 30, 41 out of 101. Calm: action 06 with 70/101
			// and action 02 with 31/101.
			int rand = Random.Range (0, 101);
			if (entity.Param.HitPoint <= entity.CData.ST_HitPointAngry)
			{
				if (rand < 30)	 { next_subStates = SubStates.ACTION_06_PRE; }
				else if (rand < 60) { next_subStates = SubStates.ACTION_02_PRE; }
				else             { next_subStates = SubStates.ACTION_04_PRE; }
			}
			else
			{
				if (rand < 70)	 { next_subStates = SubStates.ACTION_06_PRE; }
				else             { next_subStates = SubStates.ACTION_02_PRE; }
			}
		}
		// 最初の行動決定（サル：近接戦型）
		private void _DecisionFirstAction_Saru01_L()
		{
			// Angry: actions 04, 02, 05 with 40, 30, 31 out of 101. Calm: action 01 with 60/101
			// and action 04 with 41/101.
			int rand = Random.Range (0, 101);
			if (entity.Param.HitPoint <= entity.CData.ST_HitPointAngry)
			{
				if (rand < 40)	 { next_subStates = SubStates.ACTION_04_PRE; }
				else if (rand < 70) { next_subStates = SubStates.ACTION_02_PRE; }
				else             { next_subStates = SubStates.ACTION_05_PRE; }
			}
			else
			{
				if (rand < 60)	 { next_subStates = SubStates.ACTION_01_PRE; }
				else             { next_subStates = SubStates.ACTION_04_PRE; }
			}
		}
		// 最初の行動決定（ドッグ：フグ型）
		private void _DecisionFirstAction_Dog01_B()
		{
			// No roll and no HP check: this variant always opens with action 06.
			next_subStates = SubStates.ACTION_06_PRE;
		}
		// 最初の行動決定（ドッグ：近接戦型）
		private void _DecisionFirstAction_Dog01_L()
		{
			// Angry: actions 01, 06, 02 with 30, 30, 41 out of 101. Calm: action 01 with 50/101
			// and action 06 with 51/101.
			int rand = Random.Range (0, 101);
			if (entity.Param.HitPoint <= entity.CData.ST_HitPointAngry)
			{
				if (rand < 30)	 { next_subStates = SubStates.ACTION_01_PRE; }
				else if (rand < 60) { next_subStates = SubStates.ACTION_06_PRE; }
				else             { next_subStates = SubStates.ACTION_02_PRE; }
			}
			else
			{
				if (rand < 50)	 { next_subStates = SubStates.ACTION_01_PRE; }
				else             { next_subStates = SubStates.ACTION_06_PRE; }
			}
		}
		// 最初の行動決定（ドッグ：中型）
		private void _DecisionFirstAction_Dog01_M()
		{
			// Angry: actions 01, 02, 03 with 30, 30, 41 out of 101, so only the angry table
			// reaches the action 03 combo. Calm: action 01 with 80/101 and action 02 with 21/101.
			int rand = Random.Range (0, 101);
			if (entity.Param.HitPoint <= entity.CData.ST_HitPointAngry)
			{
				if (rand < 30)	 { next_subStates = SubStates.ACTION_01_PRE; }
				else if (rand < 60) { next_subStates = SubStates.ACTION_02_PRE; }
				else             { next_subStates = SubStates.ACTION_03_PRE; }
			}
			else
			{
				if (rand < 80)      { next_subStates = SubStates.ACTION_01_PRE; }
				else                { next_subStates = SubStates.ACTION_02_PRE; }
			}
		}
		// 最初の行動決定（デフォルト）
		private void _DecisionFirstAction_Default()
		{
			// 定義されていないキャラは総当たり
			SubStates[] sequence = new SubStates[]{
				SubStates.ACTION_01_PRE,SubStates.ACTION_02_PRE,SubStates.ACTION_03_PRE,SubStates.ACTION_04_PRE,SubStates.ACTION_05_PRE,
				SubStates.ACTION_06_PRE,SubStates.ACTION_07_FXC_PRE,SubStates.ACTION_08_KSN_PRE,SubStates.ACTION_09_ZTK_PRE,SubStates.ACTION_10_ZT2_PRE,
				SubStates.ACTION_11_ASK_PRE,SubStates.ACTION_12_PRE,SubStates.ACTION_13_PRE,SubStates.ACTION_14_PRE,SubStates.ACTION_15_PRE,
				SubStates.ACTION_16_PRE,SubStates.ACTION_17_PRE,SubStates.ACTION_18_PRE,SubStates.ACTION_19_PRE
			};
            // Picks the next of the 19 actions in order, with no randomness. NowActionID must be
            // between 0 and 18 on entry, or the array index throws.
            next_subStates = sequence[NowActionID];
			NowActionID ++;
            // Wraps after the last entry. Example: NowActionID 18 selects ACTION_19_PRE, becomes
            // 19 and is reset to 0.
            if (NowActionID >= sequence.Length)
            {
                NowActionID = 0;
            }
		}

		/// <summary>
		/// ステートのタイマーと次のステートコールを予約
		/// </summary>
		private void _reserveNextState(SubStates _ns, float wt)
		{
			Common.LogHelper.Log("NextState "+_ns+" "+wt+" "+Time.time);
			
			// Only the last reservation counts. A later call before promotion replaces both the
			// target sub-state and the deadline.
			reserved_subStates = _ns;
			// WAIT_FOREVER (-1) is stored as-is so Execute's "waitTimer != WAIT_FOREVER" check disables the
			// timeout; only an animation event or attack result can then advance the state.
			if (wt == WAIT_FOREVER) { waitTimer = wt; /* 次の状態が決まるまでずっと待つ */ }
			else                    { waitTimer = wt + stateTimer; }
		}
		/// <summary>
		/// ON opens a counter window: invincibility off, guard 0 and IsCounterOK on. OFF restores
		/// invincibility, the configured guard rate and IsCounterOK off. Exit also clears
		/// IsCounterOK.
		/// </summary>
		private void _SwitchCounterMode(bool mode)
		{
			if (mode)
			{
				Common.LogHelper.Log("★COUNTER ON★");
				entity.Param.IsMuteki    = false;
				entity.Param.GuardPer    = 0;
				// カウンターOK
				entity.Param.IsCounterOK = true;
			}
			else
			{
				Common.LogHelper.Log("★COUNTER OFF★");
				entity.Param.IsMuteki    = true;
				entity.Param.GuardPer    = entity.CData.ST_GuardPer;
				// カウンター終了
				entity.Param.IsCounterOK = false;
			}
		}

		/// <summary>
		/// ON lets the enemy be hit but gives it ST_HyperArmorPoint with guard at 0. OFF restores
		/// invincibility and guard and zeroes the points. Animation events call this from
		/// OnMessage, and Exit also zeroes HyperArmorPoint.
		/// </summary>
		private void _SwitchHyperArmorMode(bool mode)
		{
			if (mode)
			{
				Common.LogHelper.Log("★HYPERARMOR ON★");
				entity.Param.IsMuteki		= false;
				entity.Param.GuardPer		= 0;
				entity.Param.HyperArmorPoint	= entity.CData.ST_HyperArmorPoint;
			}
			else
			{
				Common.LogHelper.Log("★HYPERARMOR OFF★");
				entity.Param.IsMuteki		= true;
				entity.Param.GuardPer		= entity.CData.ST_GuardPer;
				entity.Param.HyperArmorPoint	= 0;
			}

		}
		

	}
}
