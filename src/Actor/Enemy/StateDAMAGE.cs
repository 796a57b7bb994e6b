/*
 * Runs the enemy's hit reaction. Enter reads the attack attribute that StateGLOBAL stores before
 * switching here, then picks an animation, a wait time and the next state. Execute waits out that
 * time and switches, diverting to DOWN if the health check fails. Exit restores invincibility and
 * the guard rate. Animation events during the reaction open and close a window in which the enemy
 * can be hit and is stunned. Slams, finishing hits and ordinary hits take separate paths, and only
 * ordinary hits lead into STUN.
 */
using UnityEngine;
using FSM;
using Messages;

namespace Actor.Enemy
{
  public class StateDAMAGE : FSMState<EnemyControl, EnemyControl.States>
  {
    public override EnemyControl.States StateID { get { return EnemyControl.States.DAMAGE; } }

    float stateTimer;
    EnemyControl.States nextState;
    float stateChangeWT;
    /// <summary>
    /// Only Enter toggles parapara, so the value persists across entries. Successive non-blow-up
    /// hits alternate animations, for example Enemy_Damage, then Enemy_Damage_Para, then
    /// Enemy_Damage again. The slam path flips the same flag.
    /// </summary>
    bool parapara = true;

    public override void Enter()
    {
      stateTimer = 0;
      nextState = EnemyControl.States.NEUTRAL;

      entity.ChangeSuppoterPicture( Draw.SupporterControl.SUPPORTER_PICID.Damage, false );

      // A slam takes priority over every other case. Because it returns early, the combo-lock stun
      // and the last-hit check below are skipped, and the next state is always NEUTRAL.
      if( Message_Attack.ChkAttributeS( Message_Attack.Attribute.IsSlam, entity.LastAtkAttribute ) )
      {
        entity.Param.IsMuteki = true;
        entity.LinePostTxt( entity.CData.Txt_DamageEnter );

        // SetStunTime(0) overwrites any accumulated stun and also passes 0 to the entity's
        // StartStun.
        entity.stateGLOBAL.SetStunTime( 0 );

        if( parapara )
        {
          parapara = false;
          entity.CharaAnim.Play( "Enemy_Damage_Rolling" );
        }
        else
        {
          parapara = true;
          entity.CharaAnim.Play( "Enemy_Damage_Rolling_Para" );
        }

        stateChangeWT = EnemyCDataBase.WT_DamageRolling;
        nextState = EnemyControl.States.NEUTRAL;
        return;
      }
      else
      {
        if( Message_Attack.ChkAttributeS( Message_Attack.Attribute.IsComboLock, entity.LastAtkAttribute ) )
        {
          // AddStunTime only extends the counter kept in StateGLOBAL; unlike SetStunTime, it does
          // not call StartStun.
          entity.stateGLOBAL.AddStunTime( EnemyCDataBase.WT_StunByComboLock );
        }
      }

      // On a finishing hit the enemy stays invincible, any stun is ended and NEUTRAL is queued. A
      // failed health check in Execute still redirects it to DOWN.
      if( entity.IsLastHitChance() )
      {
        entity.Param.IsMuteki = true;
        entity.LinePostTxt( entity.CData.Txt_DamageEnterLast );

        //残りhpが０の場合
        if( Message_Attack.ChkAttributeS( Message_Attack.Attribute.IsBlowUp, entity.LastAtkAttribute ) )
        {
          entity.CharaAnim.Play( "Enemy_Damage_BlowUp" );
          stateChangeWT = EnemyCDataBase.WT_DamageBlowUp;
        }
        else
        {
          entity.CharaAnim.Play( "Enemy_Damage2" );
          stateChangeWT = EnemyCDataBase.WT_DamageFinish;
        }

        entity.EndStun();
        nextState = EnemyControl.States.NEUTRAL;
      }
      else
      {
        // An ordinary hit leaves the enemy open with a guard rate of 0 during the reaction, and
        // then sends it to STUN.
        entity.Param.IsMuteki = false;
        entity.Param.GuardPer = 0;
        entity.LinePostTxt( entity.CData.Txt_DamageEnter );

        //通常攻撃を受けた場合
        if( Message_Attack.ChkAttributeS( Message_Attack.Attribute.IsBlowUp, entity.LastAtkAttribute ) )
        {
          entity.CharaAnim.Play( "Enemy_Damage_BlowUp" );
          stateChangeWT = EnemyCDataBase.WT_Damage;
        }
        else if( parapara )
        {
          parapara = false;
          entity.CharaAnim.Play( "Enemy_Damage" );
          stateChangeWT = EnemyCDataBase.WT_Damage;
        }
        else
        {
          parapara = true;
          entity.CharaAnim.Play( "Enemy_Damage_Para" );
          stateChangeWT = EnemyCDataBase.WT_Damage;
        }

        nextState = EnemyControl.States.STUN;
      }
    }

    public override void Execute()
    {
      stateTimer += Time.deltaTime;

      // The comparison is strict, so even with a wait of 0 the switch needs one frame with a
      // positive deltaTime.
      if( stateTimer > stateChangeWT )
      {
        if( !entity.HealthCheck() )
        {
          entity.EndStun();
          nextState = EnemyControl.States.DOWN;
        }

        entity.ChangeState( nextState );
      }
    }

    /// <summary>
    /// Exit re-arms invincibility and the configured guard rate whatever state comes next, undoing
    /// what Enter or Catchable_ON changed.
    /// </summary>
    public override void Exit()
    {
      entity.Param.IsMuteki = true;
      entity.Param.GuardPer = entity.CData.ST_GuardPer;
    }

    public override bool OnMessage( Message msg )
    {
      Common.LogHelper.Log( "OnMessage" + msg.MsgType );

      switch( msg.MsgType )
      {
        case Message.MessageType.AnimationEvent:
          {
            Message_AnimationEvent body = (Message_AnimationEvent)msg.MsgObj;
            switch( body.Type )
            {
              // Catchable_ON opens the enemy to hits and sets the stun time to
              // WT_DamageAddStunTime; Catchable_OFF closes that window and clears the stun. Other
              // animation events and other message types return false.
              case Message_AnimationEvent.EventType.Catchable_ON:
                {
                  entity.Param.IsMuteki = false;
                  entity.Param.GuardPer = 0;
                  entity.stateGLOBAL.SetStunTime( EnemyCDataBase.WT_DamageAddStunTime );
                }
                return true;
                
              case Message_AnimationEvent.EventType.Catchable_OFF:
                {
                  entity.Param.IsMuteki = true;
                  entity.Param.GuardPer = entity.CData.ST_GuardPer;
                  entity.stateGLOBAL.SetStunTime( 0 );
                }
                return true;
            }
          }
          break;
      }

      return false;
    }
  }
}
