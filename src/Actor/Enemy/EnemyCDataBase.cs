/*
 * Holds an enemy's tunable data. It has serialized ST_ stats and WT_..._Frame waits that are set
 * per instance, static timing and probability values shared by every enemy, and NonSerialized
 * dialogue strings that the EnemyCData subclasses fill in their Awake. All times are written in
 * frames and turned into seconds by FrameToSec, which treats 60 frames as one second. The instance
 * wait properties convert on every read, while the static values are converted once, when the
 * class is initialized.
 */
using UnityEngine;

using SNSSimulator;

namespace Actor.Enemy
{
    public class EnemyCDataBase : MonoBehaviour
    {
        /*
		 *  パラメータ
		 */
        public SNSSimulator.eID ST_SNSCharacter;
        /// <summary>
        /// Serialized per-instance stats, set on each enemy's component. Apart from ST_GuardPer
        /// they have no initializer, so an int left unset reads 0.
        /// </summary>
        public AI_Type ST_AIType;
        public int ST_HitPoint;
        public int ST_HitPointAngry;
		public int ST_AttackPower;
		public int ST_DefencePower;
		public int ST_GuardPer = 0;

		public int ST_HyperArmorPoint;

        /*
         * 状態不能時間
         */
		public int WT_NeutralNormal_1_Wait_Frame = 84;
		/// <summary>
		/// Frame counts stay serialized ints so each enemy can be tuned in whole frames. A 0, such
		/// as the rival-stun wait, converts to no wait at all.
		/// </summary>
		public int WT_NeutralNormal_2_Wait_Frame = 60;
		public int WT_NeutralNormal_1_Polling_Frame = 48;
		public int WT_NeutralNormal_2_Polling_Frame = 30;
		public int WT_NeutralRivalStunWait_Frame = 0;
		/// <summary>
		/// 30 frames is 0.5 s, the same as the NeutralNormal_2 polling interval.
		/// </summary>
		public int WT_NeutralRivalStunPolling_Frame = 30;
        
		/// <summary>
		/// Each property converts on read, so a changed _Frame value takes effect on the next
		/// access: 84 frames / 60 = 1.4 s, 60 = 1.0 s, 48 = 0.8 s.
		/// </summary>
		public float WT_NeutralNormal_1_Wait { get { return FrameToSec(WT_NeutralNormal_1_Wait_Frame); } }			//!< NeutralNormal1の移行時間 (この1割ほど遅れて先方のターンかと)
		public float WT_NeutralNormal_2_Wait { get { return FrameToSec(WT_NeutralNormal_2_Wait_Frame); } }			//!< NeutralNormal2の移行時間
		public float WT_NeutralRivalStunWait { get { return FrameToSec(WT_NeutralRivalStunWait_Frame); } }			 //!< 自分が相手にスタンをかけた時待たされる時間
		public float WT_NeutralNormal_1_Polling { get { return FrameToSec(WT_NeutralNormal_1_Polling_Frame); } }	//!< NeutralNormal1のポーリング間隔
		public float WT_NeutralNormal_2_Polling { get { return FrameToSec(WT_NeutralNormal_2_Polling_Frame); } }	//!< NeutralNormal2のポーリング間隔
		public float WT_NeutralRivalStunPolling { get { return FrameToSec(WT_NeutralRivalStunPolling_Frame); } }	//!< Stun時のポーリング間隔

        /// <summary>
        /// Static fields are shared by every enemy, and Unity does not serialize them, so they
        /// cannot be tuned per prefab. They are computed once when the class initializes; the
        /// initializers can call FrameToSec because it reads no other static field. Example: 48
        /// frames is 0.8 s.
        /// </summary>
        public static float WT_ActionAction_01_Pre = FrameToSec(48);
        public static float WT_ActionAction_01_Do = FrameToSec(0);
        /// <summary>
        /// Wait is 120 frames, or 2.0 s; Post is 60 frames, or 1.0 s; Do is 0 s.
        /// </summary>
        public static float WT_ActionAction_01_Wait = FrameToSec(120);
        public static float WT_ActionAction_01_Post = FrameToSec(60);

        /// <summary>
        /// Action 02 has a longer lead-in than action 01: 90 frames, or 1.5 s, against 48 frames.
        /// </summary>
        public static float WT_ActionAction_02_Pre = FrameToSec(90);
        public static float WT_ActionAction_02_Do = FrameToSec(0);
        public static float WT_ActionAction_02_Wait = FrameToSec(120);
        public static float WT_ActionAction_02_Post = FrameToSec(60);

        /// <summary>
        /// Action 03 has extra phases for its attack and finisher: AtkPre is 12 frames (0.2 s) and
        /// Atk is 18 frames (0.3 s).
        /// </summary>
        public static float WT_ActionAction_03_Pre = FrameToSec(48);
        public static float WT_ActionAction_03_AtkPre = FrameToSec(12);
        public static float WT_ActionAction_03_Atk = FrameToSec(18);
        /// <summary>
        /// FinishPre is 90 frames (1.5 s) and Finish is 0 s.
        /// </summary>
        public static float WT_ActionAction_03_FinishPre = FrameToSec(90);
        public static float WT_ActionAction_03_Finish = FrameToSec(0);
        /// <summary>
        /// 5 frames is about 0.083 s (5 / 60).
        /// </summary>
        public static float WT_ActionAction_03_FinishCounter = FrameToSec(5);
        public static float WT_ActionAction_03_Wait = FrameToSec(120);
        public static float WT_ActionAction_03_Post = FrameToSec(60);

		/// <summary>
		/// 10 frames is about 0.167 s.
		/// </summary>
		public static float WT_ActionMiss = FrameToSec(10);

        /// <summary>
        /// Actions 04 to 19 define only a Wait value here, each 120 frames or 2.0 s; their Pre, Do
        /// and Post times are not defined in this class.
        /// </summary>
        public static float WT_ActionAction_04_Wait = FrameToSec(120);
        public static float WT_ActionAction_05_Wait = FrameToSec(120);
        public static float WT_ActionAction_06_Wait = FrameToSec(120);
        public static float WT_ActionAction_07_Wait = FrameToSec(120);
        public static float WT_ActionAction_08_Wait = FrameToSec(120);
        public static float WT_ActionAction_09_Wait = FrameToSec(120);
        public static float WT_ActionAction_10_Wait = FrameToSec(120);
        public static float WT_ActionAction_11_Wait = FrameToSec(120);
        public static float WT_ActionAction_12_Wait = FrameToSec(120);
		public static float WT_ActionAction_13_Wait = FrameToSec(120);
        public static float WT_ActionAction_14_Wait = FrameToSec(120);
        public static float WT_ActionAction_15_Wait = FrameToSec(120);
        public static float WT_ActionAction_16_Wait = FrameToSec(120);
        public static float WT_ActionAction_17_Wait = FrameToSec(120);
        public static float WT_ActionAction_18_Wait = FrameToSec(120);
        public static float WT_ActionAction_19_Wait = FrameToSec(120);

        /// <summary>
        /// 硬直時間
        /// </summary>
        public static float WT_StunAction01 = FrameToSec(45);
        /// <summary>
        /// Stun lengths differ by action: 45 frames is 0.75 s, 75 frames is 1.25 s, 100 frames is
        /// about 1.667 s and 105 frames is 1.75 s.
        /// </summary>
        public static float WT_StunAction02 = FrameToSec(60);
        public static float WT_StunAction03 = FrameToSec(100);
        public static float WT_StunAction04 = FrameToSec(75);
        public static float WT_StunAction05 = FrameToSec(100);
        public static float WT_StunAction06 = FrameToSec(45);
        public static float WT_StunAction07 = FrameToSec(75);
        public static float WT_StunAction08 = FrameToSec(75);
        public static float WT_StunAction09 = FrameToSec(75);
        public static float WT_StunAction10 = FrameToSec(90);
        public static float WT_StunAction11 = FrameToSec(105);
        public static float WT_StunAction12 = FrameToSec(90);
        public static float WT_StunAction13 = FrameToSec(90);
        /// <summary>
        /// 0 frames converts to 0 s, as it also does for action 17.
        /// </summary>
        public static float WT_StunAction14 = FrameToSec(0);
        public static float WT_StunAction15 = FrameToSec(45);
        public static float WT_StunAction16 = FrameToSec(100);
        public static float WT_StunAction17 = FrameToSec(0);
        public static float WT_StunAction18 = FrameToSec(45);
        public static float WT_StunAction19 = FrameToSec(100);
        /// <summary>
        /// 20 frames is about 0.333 s, and the combo-lock stun of 45 frames is 0.75 s.
        /// </summary>
        public static float WT_StunByJustDefence = FrameToSec(20);
        public static float WT_StunByComboLock = FrameToSec(45);

        /// <summary>
        /// 被弾時硬直継続時間
        /// </summary>
        public static float WT_Damage = FrameToSec(5);
        /// <summary>
        /// BlowUp is 20 frames (about 0.333 s), Finish is 50 frames (about 0.833 s) and Rolling is
        /// 69 frames (1.15 s).
        /// </summary>
        public static float WT_DamageBlowUp = FrameToSec(20);
        public static float WT_DamageFinish = FrameToSec(50);
        public static float WT_DamageRolling = FrameToSec(69);
        /// <summary>
        /// 90 frames is 1.5 s; the last-hit time below is 18 frames, or 0.3 s.
        /// </summary>
        public static float WT_DamageAddStunTime = FrameToSec(90);
        public static float WT_DamageLastHitTime = FrameToSec(18);

        /*
         * 状態遷移の確率
         */
        public static int AI_NeutralNormal_1_Action = 100;
        /// <summary>
        /// These are static ints, so every enemy shares them, and changing one at runtime changes
        /// it for all enemies.
        /// </summary>
        public static int AI_NeutralNormal_2_Action = 75;       //!< 追撃確率
        public static int AI_NeutralRivalStunAction = 80;       //!< 追撃確率

        /*
         * 台詞
         */
        [System.NonSerialized] public string Txt_OpeningEnter="";
        /// <summary>
        /// The dialogue fields are NonSerialized, so Unity neither saves them nor shows them in the
        /// inspector. Each starts as an empty string and keeps it unless a subclass Awake assigns
        /// it.
        /// </summary>
        [System.NonSerialized] public string Txt_NeutralFromDown="";
        [System.NonSerialized] public string Txt_NeutralNormal_1_FromOpening="";
        [System.NonSerialized] public string Txt_NeutralNormal_1="";
        [System.NonSerialized] public string Txt_NeutralNormal_2="";
        [System.NonSerialized] public string Txt_NeutralRivalStun="";
        [System.NonSerialized] public string Txt_NeutralNormal_1_Aori="";
        [System.NonSerialized] public string Txt_NeutralNormal_2_Aori="";
        [System.NonSerialized] public string Txt_NeutralRivalStunAori="";
        [System.NonSerialized] public string Txt_ActionAction_01_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_01_Do="";
        [System.NonSerialized] public string Txt_ActionAction_01_Post="";
        [System.NonSerialized] public string Txt_ActionAction_02_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_02_Do="";
        [System.NonSerialized] public string Txt_ActionAction_02_Post="";
        [System.NonSerialized] public string Txt_ActionAction_03_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_03_Atk="";
        [System.NonSerialized] public string Txt_ActionAction_03_FinishPre="";
        [System.NonSerialized] public string Txt_ActionAction_03_Finish="";
        [System.NonSerialized] public string Txt_ActionAction_03_Post="";
        [System.NonSerialized] public string Txt_ActionAction_04_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_04_Do="";
        [System.NonSerialized] public string Txt_ActionAction_04_Post="";
        [System.NonSerialized] public string Txt_ActionAction_05_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_05_Do="";
        [System.NonSerialized] public string Txt_ActionAction_05_Post="";
        [System.NonSerialized] public string Txt_ActionAction_06_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_06_Do="";
        [System.NonSerialized] public string Txt_ActionAction_06_Post="";
        [System.NonSerialized] public string Txt_ActionAction_07_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_07_Do="";
        [System.NonSerialized] public string Txt_ActionAction_07_Post="";
        [System.NonSerialized] public string Txt_ActionAction_08_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_08_Do="";
        [System.NonSerialized] public string Txt_ActionAction_08_Post="";
        [System.NonSerialized] public string Txt_ActionAction_09_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_09_Do="";
        [System.NonSerialized] public string Txt_ActionAction_09_Post="";
        [System.NonSerialized] public string Txt_ActionAction_10_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_10_Do="";
        [System.NonSerialized] public string Txt_ActionAction_10_Post="";
        [System.NonSerialized] public string Txt_ActionAction_11_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_11_Do="";
        [System.NonSerialized] public string Txt_ActionAction_11_Post="";
        [System.NonSerialized] public string Txt_ActionAction_12_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_12_Do="";
        [System.NonSerialized] public string Txt_ActionAction_12_Post="";
        [System.NonSerialized] public string Txt_ActionAction_13_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_13_Do="";
        [System.NonSerialized] public string Txt_ActionAction_13_Post="";
        [System.NonSerialized] public string Txt_ActionAction_14_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_14_Do="";
        [System.NonSerialized] public string Txt_ActionAction_14_Post="";
        [System.NonSerialized] public string Txt_ActionAction_15_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_15_Do="";
        [System.NonSerialized] public string Txt_ActionAction_15_Post="";
        [System.NonSerialized] public string Txt_ActionAction_16_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_16_Do="";
        [System.NonSerialized] public string Txt_ActionAction_16_Post="";
        [System.NonSerialized] public string Txt_ActionAction_17_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_17_Do="";
        [System.NonSerialized] public string Txt_ActionAction_17_Post="";
        [System.NonSerialized] public string Txt_ActionAction_18_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_18_Do="";
        [System.NonSerialized] public string Txt_ActionAction_18_Post="";
        [System.NonSerialized] public string Txt_ActionAction_19_Pre="";
        [System.NonSerialized] public string Txt_ActionAction_19_Do="";
        [System.NonSerialized] public string Txt_ActionAction_19_Post="";
        [System.NonSerialized] public string Txt_StunEnter="";
        [System.NonSerialized] public string Txt_DamageEnter="";
        [System.NonSerialized] public string Txt_DamageEnterLast="";
        [System.NonSerialized] public string Txt_DownEnter="";
        [System.NonSerialized] public string Txt_KOEnter="";
        [System.NonSerialized] public string Txt_WinEnter="";
		[System.NonSerialized] public string Txt_GlobalDoGuard = "";

		/// <summary>
		/// The float literal forces float division, so 45 gives 0.75 instead of the integer result
		/// 0.
		/// </summary>
		private static float FrameToSec(int Frame) { return (Frame / 60.0f); }				//!< フレーム相当の時間に直す
    }
}
