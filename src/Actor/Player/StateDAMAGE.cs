/*
 * Plays the player's hit reaction. Enter posts a line, plays the damage animation and sound, adds
 * 10 to the special gauge, and uses HealthCheck to choose DOWN or NEUTRAL. Execute enters the
 * chosen state after WT_DoDamage.
 */
using UnityEngine;
using FSM;
using Messages;


using BoxGame;
namespace Actor.Player
{
	public class StateDAMAGE : FSMState<PlayerControl, PlayerControl.States>
	{
		private float _stateTimer;
		private float _waitTime;
		private PlayerControl.States _nextState = PlayerControl.States.NEUTRAL;

		bool IsLinePosted;
		
		public override PlayerControl.States StateID
		{
			get { return PlayerControl.States.DAMAGE; }
		}

		public override void Enter()
		{
			_stateTimer = 0.0f;
          	// Reset on each entry so the supporter's button hint is posted at most once per hit.
          	IsLinePosted = false;
			
			entity.LinePostTxt(PlayerCData.Txt_EnterDamage);

			entity.CharaAnim.Play("PC_Damage");

			entity.PlaySE(BattleSoundManager.SE_ID.HitMid);
			entity.MoveSpecialAttackGuage(10);

			bool IsAlive = entity.HealthCheck();

			if (!IsAlive)
			{
				_nextState = PlayerControl.States.DOWN;
				_waitTime = PlayerCData.WT_DoDamage;
			}
			else
			{
				_nextState = PlayerControl.States.NEUTRAL;
				_waitTime = PlayerCData.WT_DoDamage;
				
				//相棒表示を戻すのは死んでないときのみ
				entity.ChangeSuppoterPicture(Draw.SupporterControl.SUPPORTER_PICID.Damage, false);
			}
		}

		public override void Execute()
		{
			_stateTimer += Time.deltaTime;

			if (_stateTimer > _waitTime)
			{
				entity.ChangeState(_nextState);
			}
		}

		public override bool OnMessage(Message msg)
		{
			if (msg.MsgType == Message.MessageType.Button)
			{
				Message_Button Btn = (Message_Button)msg.MsgObj;
				switch (Btn.Type)
				{
					case Message_Button.BtnType.Action:

						if (!IsLinePosted)
						{
							entity.LinePostTxtBySupporter(PlayerCData.Txt_Supo_BtnSlow);
							IsLinePosted = true;	
						}
						
						break;
				}

				// Every button message is consumed during the hit reaction, so button inputs have
				// no other effect here.
				return true;
			}
			
			return false;
		}
	}
}
