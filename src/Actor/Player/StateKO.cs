/*
 * The player's final losing state. Enter makes the player invincible, posts the KO line, informs
 * the enemy and scene, and shows the losing supporter picture.
 */
using UnityEngine;
using FSM;

using Draw;
using Messages;

using BoxGame;
namespace Actor.Player
{
	public class StateKO : FSMState<PlayerControl, PlayerControl.States>
	{
		public override PlayerControl.States StateID { get { return PlayerControl.States.KO; } }

		// --- Method

		public override void Enter()
		{	
			entity.Param.IsMuteki = true;
			
			entity.LinePostTxt(PlayerCData.Txt_EnterKO);
			
			entity.SendStateToEnemy(Message_State.StateType.KO);
			entity.SendStateToScene(Message_State.StateType.KO);

			entity.ChangeSuppoterPicture(Draw.SupporterControl.SUPPORTER_PICID.Lose, true);
		}
		
		/// <summary>
		/// The update is empty, so nothing here moves the player out of KO.
		/// </summary>
		public override void Execute()
		{
		}

		public override void Exit()
		{
			entity.Param.IsMuteki = false;
		}
			
	}
}
