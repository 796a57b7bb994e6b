/*
 * Runs battle-start setup in Enter and moves on to OPENING at once: stats come from
 * InitActorParam, the neutral animation starts, the supporter picture is held at Neutral and
 * InitEnd is reported to the scene.
 */
using UnityEngine;
using Data;
using Common;
using Messages;
using Draw;
using FSM;

namespace Actor.Enemy {
	// 初期化
	public class StateINIT : FSMState<EnemyControl, EnemyControl.States> {	
		public override EnemyControl.States StateID {
			get {
				return EnemyControl.States.INIT;
			}
		}

		// 開始時に呼び出されるメソッド.
		public override void Enter()
		{
			//==================================================
			// 初期化（バトルシーン開始時のみ呼び出される）
			//==================================================

			// 基本パラメータ初期設定
			entity.InitActorParam();

			// 初期アニメ再生
			entity.CharaAnim.Play("Common_Neutral");
			// Depends on InitActorParam having set MoveSpeed above, so the two calls must stay in
			// this order.
			entity.CharaAnim.speed = entity.Param.MoveSpeed;

			// 応援メッセージ画像を通常状態に設定（書き換えを防ぐ）
			entity.ChangeSuppoterPicture(SupporterControl.SUPPORTER_PICID.Neutral, true);

			// 初期化完（Scene側に発射OKを出す）
			entity.SendStateToScene(Message_State.StateType.InitEnd);

			// 次の状態へ
			entity.ChangeState(EnemyControl.States.OPENING);
		}
	}
}
