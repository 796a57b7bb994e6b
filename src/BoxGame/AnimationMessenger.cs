/*
 * Turns animation events into messages for the game's MessageManager. SendMsg maps a MsgType to a
 * Message_AnimationEvent type and wraps it in a Message from SendActor to ReceiveActor. _SendMsg
 * then hands that Message to the MessageManager found on the GameController object in Start, so
 * SendMsg needs Start to have run.
 */
using UnityEngine;

using Messages;

namespace BoxGame
{
	// アニメーションに添付することで、アニメーションイベントの通知メッセージを送信する
	public class AnimationMessenger : MonoBehaviour
	{
		private const bool	LOGOUTPUT = true;
		
		public enum MsgSender
		{
			NONE = -1,
			
			PlayerAnimation,
			
			NUM
		}
		
		/**
		 	送る要求の種類
		 */
		public enum MsgType
		{
			NONE = -1,
			
			ATTACK,
			CATCH_ON,
			CATCH_OFF,
			HYPERARMOR_ON,
			HYPERARMOR_OFF,
			
			NUM
		}

		// メンバ変数 //
		private MessageManager _MsgMgr;
		/// <summary>
		/// Public, so each instance can address other actors than the enemy animation and the
		/// enemy.
		/// </summary>
		public Message.Actor SendActor = Message.Actor.EnemyAnimation;
		public Message.Actor ReceiveActor = Message.Actor.Enemy;

		// メソッド //
		void Start () 
		{
			// GameController must be an active object carrying a MessageManager, or later sends
			// fail.
			_MsgMgr = GameObject.Find("GameController").GetComponent<MessageManager>();
		}
		
	

	
		/**
		 * 	タイプを引数に、受信側のルーチンで処理すべきメッセージの送信
		 */
		public void SendMsg(MsgType _type)
		{
			Debug_Log_OnScreen.PushLog("SendMsg from Animation" + _type, LOGOUTPUT);
			
			Message_AnimationEvent data = new Message_AnimationEvent();
			switch(_type)
			{
				// NONE, NUM and any unlisted value fall through to the Attack event.
				default: case MsgType.ATTACK: 
					data.Type = Message_AnimationEvent.EventType.Attack;
					break;
					
				case MsgType.CATCH_ON: 
					data.Type = Message_AnimationEvent.EventType.Catchable_ON;
					break;
					
				case MsgType.CATCH_OFF: 
					data.Type = Message_AnimationEvent.EventType.Catchable_OFF;
					break;
					
				case MsgType.HYPERARMOR_ON: 
					data.Type = Message_AnimationEvent.EventType.HyperArmor_ON;
					break;
					
				case MsgType.HYPERARMOR_OFF: 
					data.Type = Message_AnimationEvent.EventType.HyperArmor_OFF;
					break;
			}
			
			Message msg = new Message(SendActor, ReceiveActor, Message.MessageType.AnimationEvent, data); 
		
			_SendMsg(msg);
		}
	
		/**
		 	メッセージの送出
		 */
		private void _SendMsg(Message Msg)
		{
			Debug_Log_OnScreen.PushLog("SendMsg" + Msg, LOGOUTPUT);
			_MsgMgr.SendMsg(Msg);	
		}
	}





}
