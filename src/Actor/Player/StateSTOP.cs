/*
 * Freezes the player: entering sets IsMuteki and stops the character animator, and leaving
 * restores animator speed 1 and clears IsMuteki.
 */
using UnityEngine;
using Messages;
using Common;

namespace Actor
{
    namespace Player
    {
        public class StateSTOP : FSM.FSMState<PlayerControl, PlayerControl.States> 
        {
            public StateSTOP(){
                
            }

            public override PlayerControl.States StateID{
                get{ 
                    return PlayerControl.States.STOP; 
                }
            }
            
            public override void Enter(){                
                entity.Param.IsMuteki = true;
                // Speed 0 holds the animation on its current frame.
                entity.CharaAnim.speed = 0;
            }

            public override void Exit(){
                entity.CharaAnim.speed = 1;
                entity.Param.IsMuteki = false;
            }
        }
    }
}
