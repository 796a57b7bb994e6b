/*
 * Handles a knockdown. Enter counts the down, tells the enemy and scene whether it is a normal or
 * a third (TKO) down, and empties the stand-up gauge. Execute drains the gauge over time while
 * each StandUp button press adds 10. Reaching the maximum restores hit points and stamina and
 * returns to NEUTRAL. A third down in the round, or a TenCount message, goes to KO.
 */
using UnityEngine;
using FSM;


using BoxGame;
namespace Actor.Player
{
	public class StateDOWN : FSMState<PlayerControl, PlayerControl.States>
	{
		private float stateTimer;
		 
		public override PlayerControl.States StateID { get { return PlayerControl.States.DOWN; } }
		
		
		// --- Method
		
		public override void Enter()
		{
			stateTimer = 0.0f;
			
			entity.Param.IsMuteki = true;

			entity.CameraCtl.CancelZoom();

			//ダウンのカウントを増やす
			entity.Param.IncrementDownCount();

			// The third down of a round is a technical knockout. Execute sees the same count and
			// moves to KO on its first frame.
			if(entity.Param.DownCountOnRound >= 3)
			{
				entity.SendStateToEnemy(Messages.Message_State.StateType.TKODown);
				entity.SendStateToScene(Messages.Message_State.StateType.TKODown);
			}
			else
			{
				entity.SendStateToEnemy(Messages.Message_State.StateType.Down);
				entity.SendStateToScene(Messages.Message_State.StateType.Down);
			}
			
			entity.Param.StandUpGuage = ActorParam.StandUpGuageMin;

			entity.LinePostTxt(PlayerCData.Txt_EnterDown);

			entity.CharaAnim.Play("Common_Down");
			
			entity.ChangeSuppoterPicture(Draw.SupporterControl.SUPPORTER_PICID.Down, true);
		}

		public override void Execute()
		{
			if (entity.Param.DownCountOnRound >= 3)
			{
				entity.ChangeState(PlayerControl.States.KO);
				return;
			}
			
			

			stateTimer += Time.deltaTime;
			
			// Exact equality works because OnMessage clamps the gauge to the maximum.
			if (entity.Param.StandUpGuage == ActorParam.StandUpGuageMax)
			{

				entity.Param.HitPoint = entity.GetStandUpHP();
				entity.Param.Stamina = entity.StaminaMAX;
				
				
				entity.SendStateToEnemy(Messages.Message_State.StateType.StandUp);
				entity.SendStateToScene(Messages.Message_State.StateType.StandUp);
				
				
				entity.ChangeState(PlayerControl.States.NEUTRAL);
				
				// Two or more downs show the pinch picture. Comeback lines exist only for the
				// first and second downs.
				if (entity.Param.DownCountOnRound >= 2)
				{
					entity.ChangeSuppoterPicture(Draw.SupporterControl.SUPPORTER_PICID.Pinch, true);
				}
				else
				{
					entity.ChangeSuppoterPicture(Draw.SupporterControl.SUPPORTER_PICID.Neutral, true);
				}
				
				
				if (entity.Param.DownCountOnRound == 1)
				{
					entity.LinePostTxtBySupporter(PlayerCData.Txt_Supo_Comeback1);
				}
				else if (entity.Param.DownCountOnRound == 2)
				{
					entity.LinePostTxtBySupporter(PlayerCData.Txt_Supo_Comeback2);
				}
			}
			
			// The drain rate grows with total downs. With TotalDownCount 2 it is 2*15+5 = 35 per
			// second, so more than three presses per second are needed to make progress.
			entity.Param.StandUpGuage -= Time.deltaTime * (entity.Param.TotalDownCount * 15 + 5);

			//起き上がりゲージが負にならないようにする
			if (entity.Param.StandUpGuage < ActorParam.StandUpGuageMin)
			{
				entity.Param.StandUpGuage = ActorParam.StandUpGuageMin;
			}
		}
		
		public override void Exit()
		{
			entity.Param.IsMuteki = false;
		}
		
		// --- Method

		public override bool OnMessage(Messages.Message msg)
		{
			if (msg.MsgType == Messages.Message.MessageType.Button)
			{
				Messages.Message_Button Btn = (Messages.Message_Button)msg.MsgObj;
				switch (Btn.Type)
				{
					case Messages.Message_Button.BtnType.StandUp:
						
						entity.Param.StandUpGuage += 10;
						
						if (entity.Param.StandUpGuage > ActorParam.StandUpGuageMax)
						{
							entity.Param.StandUpGuage = ActorParam.StandUpGuageMax;
						}
						
						entity.PlaySE(BattleSoundManager.SE_ID.HitMid);
						
						break;
				}
				
				return true;
			}
			//テンカウントでKOに移行
			else if (msg.MsgType == Messages.Message.MessageType.State)
			{
				Messages.Message_State StateMsg = (Messages.Message_State)msg.MsgObj;
				if (StateMsg.Type == Messages.Message_State.StateType.TenCount)
				{
					entity.ChangeState(PlayerControl.States.KO);
				}
				
				return true;
			}
			
			return false;
		}
		
	}
}
