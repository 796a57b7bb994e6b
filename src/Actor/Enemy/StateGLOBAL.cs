/*
 * Acts as the enemy's always-running state. It owns the stun timer that other states set or
 * extend, and counts it down each frame. It handles incoming attacks: each one becomes a hit
 * effect and a defence check, then is absorbed by armour, turned into a DAMAGE transition, or
 * shown as a guard. It also handles round-level state messages that move the enemy to WIN, STOP or
 * INIT.
 */
using UnityEngine;
using FSM;
using Messages;

namespace Actor.Enemy
{
  public class StateGLOBAL : FSMState<EnemyControl, EnemyControl.States>
  {
    public override EnemyControl.States StateID { get { return EnemyControl.States.GLOBAL; } }
    float StunTime;

    public StateGLOBAL(){}

    public float GetStunTime()
    {
      return StunTime;
    }

    /// <summary>
    /// SetStunTime replaces the remaining stun and starts the entity's stun with the same value.
    /// </summary>
    public void SetStunTime( float time )
    {
      StunTime = time;
      entity.StartStun( time );
    }

    public void AddStunTime( float time )
    {
      StunTime += time;
    }

    /// <summary>
    /// The counter drops by frame time and is clamped at 0: with 0.01 left and a 0.016 frame, it
    /// becomes 0 rather than negative.
    /// </summary>
    public override void Execute()
    {
      if( StunTime > 0 )
      {
        StunTime -= Time.deltaTime;

        if( StunTime < 0 )
        {
          StunTime = 0;
        }
      }
    }

    public override bool OnMessage( Message msg )
    {
      Common.LogHelper.Log( "OnMessage" + msg.MsgType );

      switch( msg.MsgType )
      {
        case Message.MessageType.Attack:
          {
            // A downed or knocked-out enemy ignores attacks and returns false.
            if( entity.CurrentStateID == EnemyControl.States.DOWN ||
                entity.CurrentStateID == EnemyControl.States.KO )
            {
              return false;
            }

            Message_Attack body = (Message_Attack)msg.MsgObj;
            // NormalHi gives HitMid and SP gives HitExHi, and an open counter window forces
            // HitExHi over either. Any other type stays HitLow.
            ActorControlBase.HitEffectID effectHandle = ActorControlBase.HitEffectID.HitLow;
            if( body.Type == Message_Attack.AtkType.NormalHi )
            {
              effectHandle = ActorControlBase.HitEffectID.HitMid;
            }
            if( body.Type == Message_Attack.AtkType.SP )
            {
              effectHandle = ActorControlBase.HitEffectID.HitExHi;
            }
            if( entity.Param.IsCounterOK )
            {
              effectHandle = ActorControlBase.HitEffectID.HitExHi;
            }
          
            //ディフェンス判定を作る
            int cost = 0;
            bool isHit = entity.DiffenceCheck( body, effectHandle, ref cost );

            // True here means the hit landed. Armour pays the cost and absorbs
            // the hit while armour and HP are both above zero. Otherwise the attack attribute is
            // stored before DAMAGE so that DAMAGE.Enter can read it.
            if( isHit )
            {
              // With armour 10 and cost 4, armour drops to 6 and the hit is absorbed while HP is
              // above 0. A cost of 12 leaves -2, and the enemy enters DAMAGE.
              entity.Param.HyperArmorPoint -= cost;
              if( entity.Param.IsCounterOK )
              {
                Common.LogHelper.Log( "COUNTER!!" );
              }

              if( entity.Param.HyperArmorPoint > 0 && entity.Param.HitPoint > 0 )
              {
                Common.LogHelper.Log( "HYPER ARMOR!!" );
              }
              else
              {
                entity.LastAtkAttribute = body.GetAttribute();
                entity.ChangeState( EnemyControl.States.DAMAGE );
              }
            }
            else
            {
              // An invincible enemy blocks silently, without the guard animation or line.
              if( entity.Param.IsMuteki ){return true;}
              entity.CharaAnim.Play( "Enemy_Guard" );
              entity.LinePostTxt( entity.CData.Txt_GlobalDoGuard );
            }
          }
          return true;

        case Message.MessageType.State:
          {
            Message_State body = (Message_State)msg.MsgObj;
            // These four checks are separate ifs, and any State message returns true. Down and
            // TKODown show the Defeat picture but still switch to WIN, just as KO does.
            if( body.Type == Message_State.StateType.KO )
            {
              entity.ChangeSuppoterPicture( Draw.SupporterControl.SUPPORTER_PICID.Win, true );
              entity.ChangeState( EnemyControl.States.WIN );
            }

            if(
              body.Type == Message_State.StateType.Down ||
              body.Type == Message_State.StateType.TKODown )
            {
              entity.ChangeSuppoterPicture( Draw.SupporterControl.SUPPORTER_PICID.Defeat, true );
              entity.ChangeState( EnemyControl.States.WIN );
            }

            if( body.Type == Message_State.StateType.TimeUp )
            {
              entity.ChangeState( EnemyControl.States.STOP );
            }

            if( body.Type == Message_State.StateType.Reset )
            {
              entity.ChangeState( EnemyControl.States.INIT );
            }
          }
          return true;
      }

      return false;
    }
  }
}
