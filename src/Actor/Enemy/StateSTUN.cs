/*
 * While stunned, the enemy can be hit and cannot guard, and it shows sweat. The state lasts until
 * GLOBAL's stun timer reads 0, then hides the stun gauge and returns to NEUTRAL. Exit undoes the
 * guard and invincibility changes.
 */
using UnityEngine;
using Messages;
using FSM;
using BoxGame;

namespace Actor.Enemy {
	// スタン
	public class StateSTUN : FSMState<EnemyControl, EnemyControl.States> {	
		private float stateTimer;

		// プロパティのオーバーライド
		public override EnemyControl.States StateID {
			get {
				return EnemyControl.States.STUN;
			}
		}

		// 開始時に呼び出されるメソッド.
		public override void Enter()
		{
			// 時間リセット
			stateTimer = 0;

			// 発言&アニメ再生（ダメージ中だった場合は最初の発言から引き続くので発言はしない）
			if(entity.PreviousStateID != EnemyControl.States.DAMAGE){
				// When coming from DAMAGE the line, stun sound and stun animation are skipped,
				// since that state already continues from the first stun.
				entity.LinePostTxt(entity.CData.Txt_StunEnter);
				entity.PlaySE(BattleSoundManager.SE_ID.Piyori);
				entity.CharaAnim.Play("Common_Stun");
			}

			// 汗エフェクト表示
			entity.DisplaySweatEffect(true);

			// ガードを無効
			entity.Param.IsMuteki = false;
			// With GuardPer 0 the guard roll in DiffenceCheck can never succeed.
			entity.Param.GuardPer = 0;
		}
		
		// 実行時に呼び出されるメソッド.
		public override void Execute()
		{
			// 時間計算
			stateTimer += Time.deltaTime;

			// スタン時間経過で状態終了
			if(entity.stateGLOBAL.GetStunTime() == 0f){
				// Leaves only when GetStunTime() returns exactly 0f; any other value keeps the
				// enemy stunned.
				entity.EndStun();
				entity.ChangeState(EnemyControl.States.NEUTRAL);
				return;
			}
		}
		
		// 終了時に呼び出されるメソッド.
		public override void Exit()
		{
			// 汗エフェクト非表示
			entity.DisplaySweatEffect(false);

			// パラメータを元に戻す
			entity.Param.GuardPer = entity.CData.ST_GuardPer;
			// Guard rate comes back from CData and invincibility is restored, reversing Enter.
			entity.Param.IsMuteki = true;
		}
	}
}
