/*
 * Freezes the enemy's animation by setting its speed to 0 on entry, and resumes it at the move
 * speed on exit.
 */
using UnityEngine;
using FSM;
using Messages;

namespace Actor.Enemy
{
  public class StateSTOP : FSMState<EnemyControl, EnemyControl.States>
  {
    public override EnemyControl.States StateID { get{ return EnemyControl.States.STOP; } }

    public override void Enter()
    {
      entity.CharaAnim.speed = 0;
    }

    public override void Exit()
    {
      entity.CharaAnim.speed = entity.Param.MoveSpeed;
    }
  }
}
