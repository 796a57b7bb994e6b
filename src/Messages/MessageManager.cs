/*
 * Routes Message objects between the battle scene and its player and enemy controllers, which
 * Awake fetches from the BoxBattleScene on the same GameObject. SendMsg never delivers at once: a
 * coroutine waits at least one frame, keeps waiting while Time.timeScale is zero, logs the sender
 * and receiver, and then calls ReceiveMsg on the controller or scene picked by ToActor. Message
 * holds sender, receiver, type and an untyped payload; the Message_* classes are payloads, and
 * Message_Attack keeps its attack attributes as OR-ed bits in a uint.
 */
using UnityEngine;
using System.Collections;
using BoxGame;

namespace Messages{
	public class MessageManager : MonoBehaviour{
        Actor.ActorControlBase  EnemyController;
        Actor.Player.PlayerControl PlayerController;

        BoxBattleScene  Scene;

		/// <summary>
		/// The controllers are read once here, so the scene must already return them during Awake,
		/// and later changes to the scene's controllers are not seen.
		/// </summary>
		void Awake(){
            this.Scene = GetComponent<BoxGame.BoxBattleScene>();
            this.PlayerController = this.Scene.GetPlayerController();
            this.EnemyController = this.Scene.GetEnemyController();
		}

        public void SendMsg(Message Msg)
        {
            if (Msg == null) { return; }
            // The coroutine runs on this component, so a pending message is dropped if this
            // GameObject is deactivated or destroyed before delivery.
            StartCoroutine(SendMsgWithDelay(Msg));
        }

        private IEnumerator SendMsgWithDelay(Message Msg)
        {
            if (Msg == null) { yield break; }

            // This wait makes delivery happen no earlier than the next frame, outside the sender's
            // own call.
            yield return null;

            // While the game is paused by a zero time scale, messages are held, not lost, and go
            // out in the first frame after it resumes.
            while (Time.timeScale == 0.0f)
            {
                yield return null;
            }


            Common.LogHelper.Log("[MSG]From;" + Msg.FromActor + " To:" + Msg.ToActor + " " + Time.time);


            // Only Enemy, Player and Scene are routed; any other Actor value, such as Rule or
            // StampPanel, reaches the default case and is only logged.
            switch (Msg.ToActor)
            {
                case Message.Actor.Enemy:
                    EnemyController.ReceiveMsg(Msg);
                    break;

                case Message.Actor.Player:
                    PlayerController.ReceiveMsg(Msg);
                    break;

                case Message.Actor.Scene:
                    this.Scene.ReceiveMsg(Msg);
                    break;


                default:
                    Common.LogHelper.Log("[ERR]Destination does not exist");
                    break;
            }
        }
	}

    //メッセージクラス
    public class Message
    {
        //送信先・送信元
        public enum Actor
        {
            None = -1,
            Player = 0,
            Enemy,
            Rule,
            StampPanel,
            Scene,
            StandUpPanel,
            PlayerAnimation,
            EnemyAnimation,
            Num,
        }

        //メッセージの種類
        public enum MessageType
        {
            None = -1,
            Attack,         //攻撃
            AttackResult,   //攻撃結果
            Button,         //ボタンからの操作
            State,          //攻撃時の判定
            AnimationEvent, //アニメーションイベント
            Num,            //メッセージの種類
        }

        public Actor    FromActor = Actor.None;
        public Actor    ToActor = Actor.None;
        public MessageType  MsgType = MessageType.None;

        /// <summary>
        /// Payload whose type the receiver must know and cast; it stays null when the constructor's
        /// last argument is left out.
        /// </summary>
        public object MsgObj;

        //コンストラクタ
        public Message(Actor _FromActor, Actor _ToActor, MessageType _MsgType, object _MsgObj = null)
        {
            FromActor = _FromActor;
            ToActor = _ToActor;
            MsgType = _MsgType;
            MsgObj = _MsgObj;
        }
    }

    //攻撃
    public class Message_Attack
    {
        //攻撃属性（ガード不可、コンボロック、ひるみのみの攻撃、相手を打ち上げる、地面に叩きつける）
        public enum Attribute
        {
            None            = 0,
            IsDefenseImpossible = 1 << 0,
            IsComboLock     = 1 << 1,
            IsBlowUp        = 1 << 2,
            IsSlam          = 1 << 3,
            IsKezuri        = 1 << 4,
            IsKesigumui     = 1 << 5,
            IsBlind         = 1 << 6,
            IsDrunk         = 1 << 7,
            IsMotazuki      = 1 << 8,
            IsKorobi        = 1 << 9,
        };

        //攻撃の種類
        public enum AtkType
        {
            None        = -1,
            NormalLow   = 0,    //通常弱
            NormalHi,           //通常強
            SP,                 //SP
            Num,                //攻撃の種類
        };

        public AtkType Type;  //攻撃の種類

        public int  AtkPower;       //攻撃力

        private uint _AtkAttribute;     //攻撃属性

#region Public Method
        //攻撃属性のビットチェック(引数：チェックしたいAttribute)
        public bool ChkAttribute(Attribute atype)
        {
            // True when any bit of the argument is set, so passing IsBlowUp | IsSlam returns true
            // if either one is present.
            return (_AtkAttribute & (uint)atype) != 0 ? true : false;
        }

        // 攻撃属性のビットセットへ引数のAtkAttributeを立てただけ
        public void SetAttribute(Attribute atype)
        {
            _AtkAttribute |= (uint)atype;
        }

        /// <summary>
        /// Unlike the Attribute overload, which ORs one bit in, this replaces the whole set, for
        /// example with a value from GetAttribute or MakeAttributeS.
        /// </summary>
        public void SetAttribute(uint atkAttribute)
        {
            _AtkAttribute = atkAttribute;
        }

        public uint GetAttribute()
        {
            return _AtkAttribute;
        }

        // 引数のAtkAttributeのフラグをなくしただけ
        public void ResAttribute(Attribute atype)
        {
            // Clears only the given bits; bits not in the argument are kept.
            _AtkAttribute &= ~(uint)atype ;
        }

        public static bool ChkAttributeS(Attribute atype, uint attributes)
        {
            return (attributes & (uint)atype) != 0 ? true : false;
        }

        public static uint MakeAttributeS(Attribute atype)
        {
            // Starting from None (0) and OR-ing in atype just returns atype's bits, for example 8
            // for IsSlam.
            uint attribute = (uint)Attribute.None;

            attribute |= (uint)atype;
            return attribute;
        }

#endregion Public Method
    }

    //攻撃ヒット時の処理に使用
    public class Message_Attack_Result
    {
        //攻撃結果の種類
        public enum AtkResultType
        {
            None = -1,
            Guard = 0,                      // 攻撃はガードされた
            Miss,                           // 攻撃はミスした
            JustDefence,                    // ジャストガード
            Hit,                            // 攻撃は命中した
            Num,                            // 攻撃結果の種類
        };

        public Message_Attack_Result.AtkResultType Type = Message_Attack_Result.AtkResultType.None;     // 攻撃結果の種類
    }

    public class Message_Button
    {
        //ボタンの種類
        public enum BtnType
        {
            None = -1,
            Attack,         //攻撃ボタン
            Attack_Release, //攻撃ボタン(リリース)
            SP_Attack,  
            Defence,        //防御ボタン
            StandUp,        //起き上がりボタン

            Action,         //アクションボタン

            Num,

        };

        public Message_Button.BtnType Type = Message_Button.BtnType.None;    //ボタンの種類
    }

    public class Message_State
    {
        // シーン状態の種類
        public enum StateType
        {
            None = -1,
            InitEnd,        // 初期化完了
            OpeningEnd,     // 開始演出完了
            GameStart,      // ゲーム開始
            Down,           // ダウン
            TKODown,        // テンカウントダウン
            StandUp,        // 起き上がり成功
            TenCount,
            KO,             // テンカウントKO
            TimeUp,         // タイムアップ
            Reset,          // 最初の状態に戻っている
            StartSP,
            StopSP,

            Num
        };
        public Message_State.StateType Type = Message_State.StateType.None;        // シーン状態の種類
    };
    public class Message_AnimationEvent
    {
        public enum EventType
        {
            None = -1,
            Attack,
            Catchable_ON,
            Catchable_OFF,

            HyperArmor_ON,
            HyperArmor_OFF,

            Num
        }

        public EventType Type = EventType.None;
    }

}
