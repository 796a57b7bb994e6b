/*
 * Waits in a neutral stance and decides when the enemy acts. Enter sends the enemy to WIN or DOWN
 * when due, and otherwise picks a sub-state from the rival's stamina and the enemy's HP. Execute
 * posts that sub-state's lines, waits, then polls at fixed intervals, each poll either scheduling
 * ACTION or, once per entry, posting a taunt. Exit restores invincibility.
 */
using UnityEngine;
using Common;
using Messages;
using Data;
using FSM;

namespace Actor.Enemy {
	// 中立
	public class StateNEUTRAL : FSMState<EnemyControl, EnemyControl.States> {
		private enum SubStates {
			NONE = -1,
			Normal_1 = 0,
			Normal_2,
			RivalStun,
			GoNextState,
			NUM
		}

		/// <summary>
		/// A value other than NONE in next_subStates marks a pending switch, which the top of
		/// Execute applies before running any sub-state.
		/// </summary>
		private SubStates subStates = SubStates.NONE;
		private SubStates next_subStates = SubStates.NONE;

		private float	stateTimer; 	// ステート中の経過時間
		private float  previousJudgeTime;		// 行動決定を判断した時の経過ミリ秒記入用
		private bool IsSaidAori;		// 煽り発言をすでに行ったかどうか（一定確率煽り発言を行うので、状態開始から一回以上煽ってはならない）
		private EnemyControl.States _nextState = EnemyControl.States.NEUTRAL;
		/// <summary>
		/// Always set to 0 before a switch to GoNextState, so the change to _nextState happens on
		/// the first frame of that sub-state with a positive deltaTime.
		/// </summary>
		private float _waitTime = 0f;			// 次の状態への変遷の待機時間

		// プロパティのオーバーライド
		public override EnemyControl.States StateID {
			get {
				return EnemyControl.States.NEUTRAL;
			}
		}

		// 開始時に呼び出されるメソッド.
		public override void Enter() {
			// 時間リセット
			stateTimer = 0;
			// Guard rate is restored because StateSTUN drops it to 0.
			IsSaidAori = false;

			// 無敵解除
			entity.Param.IsMuteki = false;

			// パラメータ設定
			entity.Param.GuardPer = entity.CData.ST_GuardPer;

			// 勝利状態だったら勝利ステートへ
			if(entity.Param.IsWin){
				entity.ChangeState(EnemyControl.States.WIN);
				return;
			}

			// HPが残っているかどうか
			bool isHealthy = entity.HealthCheck();
			if(!isHealthy){
				entity.ChangeState(EnemyControl.States.DOWN);
				return;
			}

			// 初期アニメ再生
			entity.CharaAnim.Play("Common_Neutral");

			// 最初の状態
			if(entity.rival.Param.Stamina == 0){
				// Rival stamina at 0 takes priority; otherwise HP above ST_HitPointAngry picks
				// Normal_1, and HP at or below it picks Normal_2.
				next_subStates = SubStates.RivalStun;
			}else if(entity.Param.HitPoint > entity.CData.ST_HitPointAngry){
				next_subStates = SubStates.Normal_1;
			}else{
				next_subStates = SubStates.Normal_2;
			}
		}

		// 実行時に呼び出されるメソッド.
		public override void Execute()
		{
			// 時間計算
			stateTimer += Time.deltaTime;

			// サブステートが変わったかどうか
			if(next_subStates != SubStates.NONE) {
				// ダウンから起きた状態なら特別発言を行う
				if(entity.PreviousStateID == EnemyControl.States.DOWN){
					// Checked on every pending switch, so the from-down line is posted ahead of
					// the sub-state's own line whenever the previous state was DOWN.
					entity.LinePostTxt(entity.CData.Txt_NeutralFromDown);
				}

				switch(next_subStates) {
				case SubStates.Normal_1:
					// オープニングから来た際の発言（Normal_1）
					if(entity.PreviousStateID == EnemyControl.States.OPENING){
						entity.LinePostTxt(entity.CData.Txt_NeutralNormal_1_FromOpening);
					}

					// 通常状態1発言
					entity.LinePostTxt(entity.CData.Txt_NeutralNormal_1);
					previousJudgeTime = 0f;
					break;
				case SubStates.Normal_2:
					// 通常状態2発言
					entity.LinePostTxt(entity.CData.Txt_NeutralNormal_2);
					previousJudgeTime = 0f;
					break;
				case SubStates.RivalStun:
					// 相手発言
					entity.LinePostTxt(entity.CData.Txt_NeutralRivalStun);
					previousJudgeTime = 0f;
					break;
				}
				subStates = next_subStates;
				next_subStates = SubStates.NONE;
				// The timer restarts at each switch, so the wait and polling below count from the
				// moment the sub-state began.
				stateTimer = 0;
			}

			// サブステート実行
			switch(subStates) {
			// 通常状態1
			case SubStates.Normal_1:
				// 最初の一定時間サブステート内にいないと非実行
				if(stateTimer < entity.CData.WT_NeutralNormal_1_Wait){
					break;
				}

				// 一定時間ポーリング
				if(stateTimer - previousJudgeTime > entity.CData.WT_NeutralNormal_1_Polling){
					// 行動確率で行動を決める
					if(Random.Range(0, 101) < EnemyCDataBase.AI_NeutralNormal_1_Action){
						_nextState = EnemyControl.States.ACTION;
						_waitTime = 0f;
						// 行動
						next_subStates = SubStates.GoNextState;
					}else if(IsSaidAori == false){
						entity.LinePostTxt(entity.CData.Txt_NeutralNormal_1_Aori);
						IsSaidAori = true;
					}
					previousJudgeTime = stateTimer;
				}
				break;

			// 通常状態2
			case SubStates.Normal_2:
				// 最初の一定時間サブステート内にいないと非実行
				if(stateTimer < entity.CData.WT_NeutralNormal_2_Wait){
					break;
				}

				// 一定時間ポーリング
				if(stateTimer - previousJudgeTime > entity.CData.WT_NeutralNormal_2_Polling){
					// 行動確率で行動を決める
					if(Random.Range(0, 101) < EnemyCDataBase.AI_NeutralNormal_2_Action){
						_nextState = EnemyControl.States.ACTION;
						_waitTime = 0f;
						// 行動
						next_subStates = SubStates.GoNextState;
					}else if(IsSaidAori == false){
						entity.LinePostTxt(entity.CData.Txt_NeutralNormal_2_Aori);
						IsSaidAori = true;
					}
					previousJudgeTime = stateTimer;
				}
				break;

			// 相手隙状態
			case SubStates.RivalStun:
				// 最初の一定時間サブステート内にいないと非実行
				if(stateTimer < entity.CData.WT_NeutralRivalStunWait){
					break;
				}

				// 一定時間ポーリング
				if(stateTimer - previousJudgeTime > entity.CData.WT_NeutralRivalStunPolling){
					// 行動確率で行動を決める
					if(Random.Range(0, 101) < EnemyCDataBase.AI_NeutralRivalStunAction){
						_nextState = EnemyControl.States.ACTION;
						_waitTime = 0f;
						// 行動
						next_subStates = SubStates.GoNextState;
					}else if(IsSaidAori == false){
						entity.LinePostTxt(entity.CData.Txt_NeutralRivalStunAori);
						IsSaidAori = true;
					}
					previousJudgeTime = stateTimer;
				}
				break;

			// 次のステートへ変遷（Executeは一瞬しか借りられないので、変遷前に個別に時間計算行う）
			case SubStates.GoNextState:
				// 時間計算
				stateTimer += Time.deltaTime;

				// 変遷
				if(stateTimer > _waitTime){
					entity.ChangeState(_nextState);
					return;
				}
				break;
			}
		}

		// 終了時に呼び出されるメソッド.
		public override void Exit()
		{
			// プレイヤー操作無効
			entity.Param.IsMuteki = true;
		}

	}
}
