/*
 * Victory pose state: entering sets IsMuteki, plays Common_Win and posts the win line, and leaving
 * clears IsMuteki. While in WIN, a StandUp notice returns the player to NEUTRAL and a KO notice
 * shows the Win supporter picture; all other messages return false.
 */
using UnityEngine;
using Common;
using Messages;
using Draw;

namespace Actor
{
    namespace Player
    {
        public class StateWIN : FSM.FSMState<PlayerControl, PlayerControl.States> 
        {
            //----------
            public StateWIN(){
                
            }

            //----------
            public override PlayerControl.States StateID{
                get{ 
                    return PlayerControl.States.WIN; 
                }
            }

            //----------
            public override void Enter(){          
                entity.Param.IsMuteki = true;
                entity.CharaAnim.Play( "Common_Win" );
                entity.LinePostTxt ( PlayerCData.Txt_EnterWIN );     
            }

            //----------
            public override void Exit(){
                entity.Param.IsMuteki = false;
            }

            //----------
            public override bool OnMessage( Message msg ){
                if( msg.MsgType == Message.MessageType.State ) {
                    Message_State mm = (Message_State)msg.MsgObj;

                    // StandUp clears IsWin and resumes play. The picture is then Pinch once the
                    // round has two or more downs: DownCountOnRound 2 gives Pinch, and 1 gives
                    // Neutral.
                    if( mm.Type == Message_State.StateType.StandUp ){
                        entity.Param.IsWin = false;
                        entity.ChangeState( PlayerControl.States.NEUTRAL );
                        if( entity.Param.DownCountOnRound >= 2 ){
                            entity.ChangeSuppoterPicture( SupporterControl.SUPPORTER_PICID.Pinch );
                        } else {
                            entity.ChangeSuppoterPicture( SupporterControl.SUPPORTER_PICID.Neutral );
                        }

						return true;

                    } else if( mm.Type == Message_State.StateType.KO ){

                        // Only the picture changes; the player stays in WIN.
                        entity.ChangeSuppoterPicture( SupporterControl.SUPPORTER_PICID.Win );

						return true;
                    }
                }

                return false;
            }
        }
    }
}
