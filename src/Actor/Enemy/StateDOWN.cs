/*
 * Handles the enemy being knocked down. On entry it counts the down, tells the player and the
 * scene whether this is an ordinary down or a technical knockout on the third down of the round,
 * and picks a random time to stay on the floor. Each frame it either goes straight to KO after
 * three downs or, once the time passes, restores hit points, announces the stand-up and returns to
 * NEUTRAL. A ten-count message ends in KO.
 */
using UnityEngine;
using FSM;
using Messages;

namespace Actor.Enemy
{
  public class StateDOWN : FSMState<EnemyControl, EnemyControl.States>
  {
    public override EnemyControl.States StateID { get{ return EnemyControl.States.DOWN; } }
    float stateTimer;
    float wakeUpTime;

    public override void Enter()
    {
      stateTimer = 0;
      entity.Param.IncrementDownCount();
      if( entity.Param.DownCountOnRound >= 3 )
      {
        entity.SendStateToPlayer( Message_State.StateType.TKODown );
        entity.SendStateToScene( Message_State.StateType.TKODown );
      }
      else
      {
        entity.SendStateToPlayer( Message_State.StateType.Down );
        entity.SendStateToScene( Message_State.StateType.Down );
      }
      
      entity.LinePostTxt( entity.CData.Txt_DownEnter );
      entity.CharaAnim.Play( "Common_Down" );
      entity.ChangeSuppoterPicture( Draw.SupporterControl.SUPPORTER_PICID.Down, true );

      // The wait grows with every down: with TotalDownCount at 0 it falls between 1 and 2 seconds,
      // and at 2 between 5 and 6 seconds.
      wakeUpTime = Random.Range( 1f + entity.Param.TotalDownCount * 2, 2f + entity.Param.TotalDownCount * 2 );
    }

    public override void Execute()
    {
      // Three downs in the round move to KO on the first frame, before the timer advances.
      if( entity.Param.DownCountOnRound >= 3 )
      {
        entity.ChangeState( EnemyControl.States.KO );
        return;
      }

      stateTimer += Time.deltaTime;
      if( stateTimer > wakeUpTime )
      {
        entity.Param.HitPoint = entity.GetStandUpHP();
        entity.SendStateToPlayer( Message_State.StateType.StandUp );
        entity.SendStateToScene( Message_State.StateType.StandUp );
        // Two or more downs this round show the Pinch supporter picture on standing up.
        if( entity.Param.DownCountOnRound >= 2 )
        {
          entity.ChangeSuppoterPicture( Draw.SupporterControl.SUPPORTER_PICID.Pinch, true );
        }
        else
        {
          entity.ChangeSuppoterPicture( Draw.SupporterControl.SUPPORTER_PICID.Neutral, true );
        }
        entity.ChangeState( EnemyControl.States.NEUTRAL );
      }
    }

    public override bool OnMessage( Message msg )
    {
      Common.LogHelper.Log( "OnMessage" + msg.MsgType );

      switch( msg.MsgType )
      {
        case Message.MessageType.State:
          {
            Message_State body = (Message_State)msg.MsgObj;
            if( body.Type == Message_State.StateType.TenCount )
            {
              entity.ChangeState( EnemyControl.States.KO );
            }
          }
          // Every State message is reported as handled, not only TenCount.
          return true;
      }
      return false;
    }
  }
}
