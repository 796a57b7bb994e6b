/*
 * Handles the messages the player reacts to whatever state it is in: incoming attacks, the results
 * of its own attacks, and round-flow notices. OnMessage reads the message type, casts MsgObj to
 * the matching payload, and changes the entity's state, gauges, supporter picture or camera shake.
 * Every Attack, AttackResult and State message returns true; any other type returns false.
 */
using UnityEngine;
using Draw;
using Messages;
using Common;

namespace Actor
{
    namespace Player
    {
        public class StateGLOBAL : FSM.FSMState<PlayerControl, PlayerControl.States> 
        {
            //----------
            public StateGLOBAL(){
                
            }

            //----------
            public override PlayerControl.States StateID{
                get{ 
                    return PlayerControl.States.GLOBAL; 
                }
            }
            
            //----------
            public override bool OnMessage( Message msg ){
                if( msg.MsgType == Message.MessageType.Attack  ) {
                    Message_Attack atk = (Message_Attack)msg.MsgObj;
                    // The hit effect starts as HitMid; NormalHi changes it to HitHi and SP to
                    // HitExHi, while NormalLow and any other type keep HitMid.
                    ActorControlBase.HitEffectID hitEffect = ActorControlBase.HitEffectID.HitMid;
                    if( atk.Type == Message_Attack.AtkType.NormalHi ){
                        hitEffect = ActorControlBase.HitEffectID.HitHi;
                    }
                    if( atk.Type == Message_Attack.AtkType.SP ){
                        hitEffect = ActorControlBase.HitEffectID.HitExHi;
                    }

                    // The third argument is true when the attack has IsDefenseImpossible. The
                    // result picks the branch: above zero is a hit, exactly -1 is a just defence,
                    // and any other value is a plain guard.
                    int result = entity.DiffenceCheck( atk.AtkPower, hitEffect, atk.ChkAttribute( Message_Attack.Attribute.IsDefenseImpossible ) );
                    if( result > 0 ){
                        entity.ChangeState( PlayerControl.States.DAMAGE );
                        // Shake strength follows the attack type (NormalLow Low, NormalHi Mid, SP
                        // Hi); other types take damage without a shake.
                        if( atk.Type == Message_Attack.AtkType.NormalLow ){
                            entity.CameraCtl.Shake( CameraControl.SHAKE_TYPE.Low );
                        }
                        if( atk.Type == Message_Attack.AtkType.NormalHi ){
                            entity.CameraCtl.Shake( CameraControl.SHAKE_TYPE.Mid );
                        }
                        if( atk.Type == Message_Attack.AtkType.SP ){
                            entity.CameraCtl.Shake( CameraControl.SHAKE_TYPE.Hi );
                        }
                    } else if( result == -1 ){
                        entity.LinePostTxt ( PlayerCData.Txt_DoGuard );
                        // A just defence adds 10 to the special attack gauge, against 3 for a
                        // plain guard, and also calls MoveHpByJustDefence.
                        entity.MoveSpecialAttackGuage( 10 );
                        entity.MoveHpByJustDefence();
                        // The flag is set before ChangeState, so it already holds the right value
                        // when GUARDSUCCESS is entered.
                        entity.stateGUARDSUCCESS.IsJustDefence = true;
                        entity.ChangeState( PlayerControl.States.GUARDSUCCESS );
                    } else {
                        entity.LinePostTxt ( PlayerCData.Txt_DoGuard );
                        entity.MoveSpecialAttackGuage( 3 );
                        entity.stateGUARDSUCCESS.IsJustDefence = false;
                        // While IsMuteki is set, a plain guard still posts text and fills the
                        // gauge, but the state does not change.
                        if( !entity.Param.IsMuteki ){
                            entity.ChangeState( PlayerControl.States.GUARDSUCCESS );
                        }
                    }
                    return true;

                } else if( msg.MsgType == Message.MessageType.AttackResult  ) {
                    Message_Attack_Result mm = (Message_Attack_Result)msg.MsgObj;
                    // A landed hit changes the supporter picture; any other result costs one
                    // stamina.
                    if( mm.Type == Message_Attack_Result.AtkResultType.Hit ){
                        entity.ChangeSuppoterPicture( SupporterControl.SUPPORTER_PICID.Attack , false );
                        return true;

                    } else {
                        entity.MoveStamina( -1 );
                        return true;
                    }


                } else if( msg.MsgType == Message.MessageType.State ) {
                    Message_State mm = (Message_State)msg.MsgObj;
                    // These are separate ifs, but a message carries one Type, so at most one of
                    // them runs. Unlisted types still return true.
                    if( mm.Type == Message_State.StateType.KO ){
                        entity.ChangeSuppoterPicture( SupporterControl.SUPPORTER_PICID.Win );
                        entity.Param.IsWin = true;
                    }
                    if( mm.Type == Message_State.StateType.Down || mm.Type == Message_State.StateType.TKODown ){
                        entity.ChangeSuppoterPicture( SupporterControl.SUPPORTER_PICID.Defeat );
                        entity.Param.IsWin = true;
                    }
                    if( mm.Type == Message_State.StateType.TimeUp ){
                        // No-stamina mode is cleared, along with its timer, stun and sweat effect,
                        // before the player is frozen in STOP.
                        if( entity.stateNEUTRAL.IsNoStaminaMode ){
                            entity.stateNEUTRAL.IsNoStaminaMode = false;
                            entity.stateNEUTRAL.noStaminaElapsedTime = 0f;
                            entity.EndStun();
                            entity.DisplaySweatEffect( false );
                        }
                        entity.ChangeState( PlayerControl.States.STOP );
                    }
                    if( mm.Type == Message_State.StateType.Reset  ){
                        if ( entity.CurrentStateID != PlayerControl.States.INIT ){
                            entity.ChangeState( PlayerControl.States.INIT );
                        }
                    }
                    return true;

                }
                return false;
            }
        }
    }
}
