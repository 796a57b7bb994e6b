/*
 * Base component for fighting actors. Awake looks up the scene's LINE simulator and message
 * manager by object name. Start loads four hit-effect prefabs into HitEffect. Subclasses supply
 * the state machine by overriding Update, ChangeState and ReceiveMsg. The delayed ChangeState
 * overload and the two LinePost helpers work through those cached references and Param's SNS ids,
 * so they depend on Awake having run and on Param being filled.
 */
using System.Collections;
using UnityEngine;

namespace Actor
{
    public class ActorControlBase : MonoBehaviour
    {
        /// <summary>
        /// START and HitLow both equal 0, so the usable ids are 0 to 3 and NUM is 4, which is the
        /// HitEffect array length; NONE (-1) is not a valid index.
        /// </summary>
        public enum HitEffectID
        {
            NONE = -1,
            START = 0,
            HitLow = START,
            HitMid,
            HitHi,
            HitExHi,
            NUM,
        };

        public const bool LOGOUTPUT = true;
        
		[HideInInspector]
		public SNSSimulator.LINESimulator LINEsim = null;		//!< アイテムメール時にLINEに吐くから
        
		[HideInInspector]
		public Messages.MessageManager MsgMgr = null;			//!< アクターからメッセージ飛ばす用。Awakeで取得しておく。

        /// <summary>
        /// Slots stay null until Start loads them; index them with HitEffectID values.
        /// </summary>
        protected GameObject[] HitEffect = new GameObject[(int)HitEffectID.NUM];

		public ActorParam Param = new ActorParam();								//!< 状態

		/// <summary>
		/// このクラスはこの関数をオーバーライドして使用して下さい。
		/// </summary>
		public virtual void Awake()
		{
			// GameObject.Find returns null when no object has that exact name, and GetComponent on
			// null then throws. A subclass that overrides Awake without calling base leaves both
			// references null.
			LINEsim = GameObject.Find("LINE Simulator").GetComponent<SNSSimulator.LINESimulator>();
			MsgMgr = GameObject.Find("GameController").GetComponent<Messages.MessageManager>();
		}

		/// <summary>
		/// このクラスはこの関数をオーバーライドして使用して下さい。
		/// </summary>
		public virtual void Start()
		{
            // Resources.Load returns null for a missing path, so a slot whose prefab is absent
            // stays null instead of failing here.
            HitEffect[(int)HitEffectID.HitLow] = (GameObject)Resources.Load("Prefabs/BoxGame/Effect/effect_HitLow");
            HitEffect[(int)HitEffectID.HitMid] = (GameObject)Resources.Load("Prefabs/BoxGame/Effect/effect_HitMid");
            HitEffect[(int)HitEffectID.HitHi] = (GameObject)Resources.Load("Prefabs/BoxGame/Effect/effect_HitHi");
            HitEffect[(int)HitEffectID.HitExHi] = (GameObject)Resources.Load("Prefabs/BoxGame/Effect/effect_HitExHi");
        }

		/// <summary>
		/// ステートの更新
		/// ・継承クラスはこの関数をオーバーライドして使用して下さい。
		/// </summary>
		public virtual void Update()
		{
		}

		/// <summary>
		/// ステートの変更指令
		/// ・継承クラスはこの関数をオーバーライドして使用して下さい。
		/// </summary>
		/// <param name="newState"></param>
		public virtual void ChangeState(int newState)
		{
		}

		/// <summary>
		/// ディレイを入れてステートの変更指令
		/// </summary>
		/// <param name="newState"></param>
		public void ChangeState(int newState, float delay)
		{
			// The coroutine runs on this component and, after the delay, calls the virtual
			// ChangeState, so the subclass override gets the request. If the GameObject is
			// deactivated or destroyed first, the change never happens.
			StartCoroutine(ChangeStateWithDelay(newState, delay));
		}
		
		/// <summary>
		/// メッセージ送信
		/// </summary>
		/// <param name="Msg"></param>
		public void SendMsg( Messages.Message Msg)
		{
			MsgMgr.SendMsg( Msg);
		}

		/// <summary>
		/// メッセージ受信（仮想関数）
		/// </summary>
		/// <param name="Msg"></param>
		public virtual void ReceiveMsg(Messages.Message Msg)
		{
			// The base version only writes a log line, so an actor that can receive messages has
			// to override this.
			Common.LogHelper.Log("BUGBUG");
		}

		/// <summary>
		/// 共通処理：LINE投げる
		/// ステート切り替えなど全部変えられちゃった後のケアとか。
		/// </summary>
		/// <param name="posttext"></param>
		public void LinePostTxt(string posttext)
		{
			// Empty text posts nothing; a null posttext throws here, because Equals is called on
			// it.
			if (posttext.Equals(string.Empty))
			{
				return;
			}
			LINEsim.Post(Param.SNSCharacter, posttext);
		}

		/// <summary>
		/// 共通処理：LINEポスト　味方版
		/// </summary>
		/// <param name="posttext"></param>
		public void LinePostTxtBySupporter(string posttext)
		{
			if (posttext.Equals(string.Empty))
			{
				return;
			}
			// Works like LinePostTxt but posts as Param.SNSSupporter, which Param.Set does not
			// fill.
			LINEsim.Post(Param.SNSSupporter, posttext);
		}
		
		IEnumerator ChangeStateWithDelay(int newState, float delay)
		{
			// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the state change is
			// held back.
			yield return new WaitForSeconds(delay);
			ChangeState(newState);
		}


    }//!< class ActorControlBase


}//namespace Actor
