/*
 * Base state over an entity of type T with an ID of type U; call RegisterState before overrides
 * use entity, and override StateID, whose base getter throws.
 */
using System;
using Messages;
namespace FSM
{
#pragma warning disable 0693
	// ステートマシン用抽象クラス
	public class FSMState<T, U>
	{
		protected T entity;

		// ステートに入る
		public virtual void Enter(){}
		// ステートでの実行
		public virtual void Execute(){}
		// ステートから出る
		public virtual void Exit(){}

		// メッセージ
		public virtual bool OnMessage( Message msg ){return false;} 

		public void RegisterState(T entity){
			this.entity = entity;
		}

		public virtual U StateID{
			get{
				throw new ArgumentException("State ID not spicified in child class");
			}
		}
	}
#pragma warning restore 0693
}
