/*
 * On entry, posts the enemy's KO line, reports KO to the player and the scene, and shows the Lose
 * supporter picture.
 */
using UnityEngine;
using FSM;
using Messages;

namespace Actor.Enemy
{
  public class StateKO : FSMState<EnemyControl, EnemyControl.States>
  {
    public override EnemyControl.States StateID { get{ return EnemyControl.States.KO; } }

    public override void Enter()
    {
      entity.LinePostTxt( entity.CData.Txt_KOEnter );
      entity.SendStateToPlayer( Message_State.StateType.KO );
      entity.SendStateToScene( Message_State.StateType.KO );
      entity.ChangeSuppoterPicture( Draw.SupporterControl.SUPPORTER_PICID.Lose, true );
    }
  }
}
