/*
 * Runs an owner's states: states are registered by ID, the global state executes before the
 * current one on each Update, and messages try the current state first. A state change exits the
 * old state, records it as previous, and then enters the new one.
 */
using System.Collections.Generic;
using Messages;
namespace FSM
{
	// ステートマシン本体（T:持ち主, U:ステートID）
	public class FiniteStateMachine<T, U>
	{
		private T Owner;
		private FSMState<T, U> CurrentState;
		private FSMState<T, U> PreviousState;
		private FSMState<T, U> GlobalState;
		private Dictionary<U, FSMState<T, U>> StateRef = new Dictionary<U, FSMState<T, U>>();

		public FiniteStateMachine(T owner){
			Owner = owner;
		}

		// ステート登録
		public void RegisterState(FSMState<T, U> state){
			state.RegisterState(Owner);
			// A later state with the same ID replaces the earlier one in the table.
			StateRef[state.StateID] = state;
		}

		// 毎フレーム：グローバル、現在の順に実行
		public void Update(){
			if(GlobalState != null) GlobalState.Execute();
			if(CurrentState != null) CurrentState.Execute();
		}

		// 現在と同じステートへの変更でも Exit と Enter をやり直す
		public void ChangeState(FSMState<T, U> newState){
			// This is recorded even when no state was current, so GetPreviousState can return
			// null.
			PreviousState = CurrentState;
			if(CurrentState != null) CurrentState.Exit();
			CurrentState = newState;
			CurrentState.Enter();
		}

		public void ChangeState(U stateID){
			// An unregistered ID throws KeyNotFoundException from the dictionary.
			ChangeState(StateRef[stateID]);
		}

		public void ChangeGlobalState(FSMState<T, U> newState){
			if(GlobalState != null) GlobalState.Exit();
			GlobalState = newState;
			GlobalState.Enter();
		}

		// 現在のステートが処理しなかったメッセージだけグローバルへ
		public bool OnMessage(Message msg){
			if(CurrentState != null && CurrentState.OnMessage(msg)) return true;
			return GlobalState != null && GlobalState.OnMessage(msg);
		}

		public FSMState<T, U> GetCurrentState(){
			return CurrentState;
		}

		public FSMState<T, U> GetPreviousState(){
			return PreviousState;
		}
	}
}
