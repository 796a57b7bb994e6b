/*
 * Holds the enemy machine at IDLE, the first state Start sets; it overrides only StateID.
 */
using UnityEngine;
using Messages;
using FSM;
using Common;
using BoxGame;
using Actor.Player;

namespace Actor.Enemy {
	// 初期化前
	public class StateIDLE : FSMState<EnemyControl, EnemyControl.States> {
		public override EnemyControl.States StateID {
			get {
				return EnemyControl.States.IDLE;
			}
		}
	}
}
