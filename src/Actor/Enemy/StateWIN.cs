/*
 * Holds the enemy in its win pose after StateGLOBAL receives a KO, Down or TKODown message, until
 * a stand-up message returns it to NEUTRAL.
 */
using UnityEngine;
using FSM;
using Messages;

namespace Actor.Enemy
{
  public class StateWIN : FSMState<EnemyControl, EnemyControl.States>
  {
    public override EnemyControl.States StateID { get{ return EnemyControl.States.WIN; } }

    public override void Enter()
    {
      entity.CharaAnim.Play( "Common_Win" );
      entity.LinePostTxt( entity.CData.Txt_WinEnter );
    }

    public override bool OnMessage( Message msg )
    {
      Common.LogHelper.Log( "OnMessage" + msg.MsgType );

      switch( msg.MsgType )
      {
        case Message.MessageType.State:
          {
            Message_State body = (Message_State)msg.MsgObj;
            // StandUp switches to NEUTRAL and shows Pinch after two or more downs this round,
            // Neutral otherwise. KO only swaps in the Win picture and stays in WIN. Other State
            // types fall through and return false.
            if( body.Type == Message_State.StateType.StandUp )
            {
              entity.ChangeState( EnemyControl.States.NEUTRAL );
              if( entity.Param.DownCountOnRound >= 2 )
              {
                entity.ChangeSuppoterPicture( Draw.SupporterControl.SUPPORTER_PICID.Pinch, true );
              }
              else
              {
                entity.ChangeSuppoterPicture( Draw.SupporterControl.SUPPORTER_PICID.Neutral, true );
              }
              return true;
            }

            if( body.Type == Message_State.StateType.KO )
            {
              entity.ChangeSuppoterPicture( Draw.SupporterControl.SUPPORTER_PICID.Win, true );
              return true;
            }
          }
          break;
      }

      return false;
    }
  }
}
