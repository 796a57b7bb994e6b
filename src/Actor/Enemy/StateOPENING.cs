/*
 * Enter makes the enemy invincible, posts the opening line and reports OpeningEnd to the scene,
 * then the state waits. Only a State message of type GameStart moves it on: the supporter picture
 * is reset and the machine switches to NEUTRAL. Returning true marks that message as handled;
 * every other message returns false.
 */
using UnityEngine;
using Common;
using Messages;
using Draw;

using FSM;

namespace Actor.Enemy {
	// 開始
	public class StateOPENING : FSMState<EnemyControl, EnemyControl.States> {	
		
		public override EnemyControl.States StateID {
			get {
				return EnemyControl.States.OPENING;
			}
		}

		// 開始時に呼び出されるメソッド.
		public override void Enter() {

			// SP発射OKまで必殺技発射入力はできないようにしておく（念のため）
			entity.Param.IsMuteki = true;

			// 発言
			entity.LinePostTxt(entity.CData.Txt_OpeningEnter);

			// 召喚完（Scene側に発射OKを出す）
			entity.SendStateToScene(Message_State.StateType.OpeningEnd);
		}

		// メッセージを受け取る
		public override bool OnMessage(Messages.Message msg)
		{
			LogHelper.Log("OnMessage" + msg.MsgType);
			// MsgObj is cast to Message_State only after MsgType has been confirmed as State.
			if(msg.MsgType == Message.MessageType.State){
				Message_State MsgState = (Message_State)msg.MsgObj;
				LogHelper.Log("MsgState.Type" + MsgState.Type);
				switch(MsgState.Type)
				{
				// ゲームスタート
				case Message_State.StateType.GameStart:
					// 応援メッセージ画像を通常状態に変更
					entity.ChangeSuppoterPicture(SupporterControl.SUPPORTER_PICID.Neutral, true);
					// ステート移行
					entity.ChangeState(EnemyControl.States.NEUTRAL);
					return true;
				}
			}
			return false;
		}
	}
}
