/*
 * Holds the player's tuning constants and the supporter's lines. Timing values are written as
 * frame counts and turned into seconds by FrameToSec during static initialization. Each supporter
 * line property calls GetCurrentSupoTxt, which picks one of four per-character string arrays based
 * on the character PlayerDataManager reports as current. The Txt_ fields are public, mutable and
 * start empty; PlayerControl's states pass them to its line-posting calls. PlayerControl also
 * copies the ST_ values into its own guard and stamina fields.
 */
using UnityEngine;
using Data;

namespace Actor.Player
{
	//****************************************************
	//プレイヤーキャラクターの各種定数
	//****************************************************
	public class PlayerCData
	{
		//台詞サポーターボイスのタイプこのタイプにしたがってサポーターが適切な台詞を返す
		private enum TxtType_Supo
		{
			/// <summary>
			/// Each member's integer value is used as an index into the TxtSet_Supo_ arrays, so
			/// this order must match the order of the strings in every set.
			/// </summary>
			SPCharged,
			Comeback1,
			Comeback2,
			BtnSlow,
			StunStart,

			/// <summary>
			/// NUM is 5, the number of line types; each set below holds exactly that many strings.
			/// </summary>
			NUM
		}
		
		/// <summary>
		/// GetCurrentSupoTxt maps Cat01, Fox01, Cow01 and Penguin01 to these four sets in this
		/// order, and indexes each set by TxtType_Supo.
		/// </summary>
		private static readonly string[] TxtSet_Supo_JK = {"SPがたまったよ～", "がんばって～", "後がないよ～", "ちょっと遅いかも～", "今は攻撃できないよ～"};
		private static readonly string[] TxtSet_Supo_MIKO = {"必殺技が使えるで", "まだまだこれからやん", "まだ終わったらあかんよ…", "ちょっと遅いみたいやね", "ピヨってる場合と違うで！"};
		private static readonly string[] TxtSet_Supo_CHEF = {"調理して差し上げて！", "気持ち切り替えて！", "後がない！後がないよ！", "少し遅いよ！", "どうしたの！"};
		private static readonly string[] TxtSet_Supo_INUIT = {"…行ける", "…これから", "…危険", "…もう少し速く", "…頑張って"};

		public PlayerCData()
		{
		}

		/// <summary>
		/// These properties are evaluated on every read, so the line always follows whichever
		/// character is current at that moment; nothing is cached.
		/// </summary>
		public static string Txt_Supo_SPCharged
		{
			get{ return GetCurrentSupoTxt(TxtType_Supo.SPCharged); }
		}
		public static string Txt_Supo_Comeback1
		{
			get{ return GetCurrentSupoTxt(TxtType_Supo.Comeback1); }
		}
		public static string Txt_Supo_Comeback2
		{
			get{ return GetCurrentSupoTxt(TxtType_Supo.Comeback2); }
		}
		public static string Txt_Supo_BtnSlow
		{
			get{ return GetCurrentSupoTxt(TxtType_Supo.BtnSlow); }
		}
		public static string Txt_Supo_StunStart
		{
			get{ return GetCurrentSupoTxt(TxtType_Supo.StunStart); }
		}
		
		//キャラクターに応じたサポーターの台詞を返す
		private static string GetCurrentSupoTxt(TxtType_Supo type)
		{
			PLAYER_CHARACTER chara = PlayerDataManager.GetCurrentPlayerCharacter();

			// The set starts as an empty array, so a character outside the four cases yields
			// string.Empty through the length check below.
			string[] set = new string[0];

			switch(chara)
			{
			case PLAYER_CHARACTER.Cat01: set = TxtSet_Supo_JK; break;
			case PLAYER_CHARACTER.Fox01: set = TxtSet_Supo_MIKO; break;
			case PLAYER_CHARACTER.Cow01: set = TxtSet_Supo_CHEF; break;
			case PLAYER_CHARACTER.Penguin01: set = TxtSet_Supo_INUIT; break;
			}

			// This bounds check protects the lookup: an empty set has length 0 and is never
			// indexed. For example, Fox01 with BtnSlow (value 3) returns index 3 of the MIKO set.
			if(set.Length > (int)type) return set[(int)type];

			return string.Empty;
		}


		//フレームを秒に変換する
		private static float FrameToSec(int Frame)
		{
			// One frame is treated as 1/60 s: 25 frames gives about 0.417 s, and 300 frames gives
			// 5 s.
			return Frame / 60.0f;
		}


		/// <summary>
		/// This is the baseline guard percentage. The guard states restore Param.GuardPer to it on
		/// Exit, and DiffenceCheck compares it against a roll of 0 to 100. At 0 the roll never
		/// passes, so only invincibility guards.
		/// </summary>
		public static int ST_DefGuardPer = 0;		//ディフェンス成功率
		/// <summary>
		/// This is the guard percentage while guarding. At 100 the check passes on every roll
		/// except 100, because Random.Range(0,101) can return 100 and the test is strictly
		/// less-than.
		/// </summary>
		public static int ST_DefDoingGuardPer = 100;//調子がいいときのディフェンス成功率
		/// <summary>
		/// This is only a default: PlayerControl.Start replaces its StaminaMAX with the current
		/// stage's value.
		/// </summary>
		public static int ST_DefStamina = 15;		//スタミナ

		//各状態の処理時間
		public static float WT_DoGuard = FrameToSec(25);
		/// <summary>
		/// After a guard times out, NEUTRAL ignores Defence presses until it has been in that state
		/// for longer than this (20 frames, about 0.33 s).
		/// </summary>
		public static float WT_DontGuard = FrameToSec(20);
		/// <summary>
		/// This is the just-defence window: an attack that lands within about 0.083 s (5 frames) of
		/// EnterGuard counts as a just defence.
		/// </summary>
		public static float WT_JustDefenceEffective = FrameToSec(5);
		public static float WT_DoGuardSuccess = FrameToSec(18);
		public static float WT_DoAttack_NormalLow = FrameToSec(12);
		public static float WT_DoAttack_NormalHi = FrameToSec(31);
		public static float WT_DoAttack_Nekopunch_FS = FrameToSec(17);
		public static float WT_DoAttack_Shagamipunch_FS = FrameToSec(6);
		public static float WT_DoAttack_Tamepunch_FS = FrameToSec(30);
		public static float WT_DoAttack_SPFlicker_Pre = FrameToSec(24);
		public static float WT_DoAttack_SPFlicker = FrameToSec(30);
		public static float WT_DoAttack_SPGeyserPre = FrameToSec(36);
		public static float WT_DoAttack_SPGeyser = FrameToSec(24);
		public static float WT_DoAttack_SPScrew_Pre = FrameToSec(48);
		public static float WT_DoAttack_SPScrew = FrameToSec(65);
		public static float WT_DoAttack_SPScrew_Interval = FrameToSec(10);
		public static float WT_DoAttack_SPSSword_Pre = FrameToSec(60);
		public static float WT_DoAttack_SPSSword = FrameToSec(60);
		public static float WT_DoAttack_ATK_FOX01_1 = FrameToSec(17);
		public static float WT_DoAttack_ATK_FOX01_2 = FrameToSec(17);
		public static float WT_DoAttack_ATK_FOX01_3 = FrameToSec(40);
		public static float WT_DoAttack_SP_FOX01 = FrameToSec(20);
		public static float WT_DoAttack_ATK_COW01 = FrameToSec(10);
		public static float WT_DoAttack_SP_COW01 = FrameToSec(10);
		public static float WT_DoAttack_ATK_PENGUIN01 = FrameToSec(26);
		public static float WT_DoAttack_SP_PENGUIN01 = FrameToSec(11);
		public static float WT_DoDamage = FrameToSec(20);
		/// <summary>
		/// 1000 frames is about 16.7 s.
		/// </summary>
		public static float WT_Freeze = FrameToSec(1000);
		/// <summary>
		/// Unlike the other values, this one is already in seconds: it is the length of the stun
		/// after stamina reaches zero.
		/// </summary>
		public static float WT_NoStamina = 5.0f;

		/// <summary>
		/// One frame, about 0.0167 s.
		/// </summary>
		public static float WT_Immediately = FrameToSec(1);
		/// <summary>
		/// 300 frames, which is 5 s.
		/// </summary>
		public static float WT_TimeOut = FrameToSec(300);

		//特殊なテーブル値があるときに設定する(タメパンチLv2,3,4,5の継続時間とか)
		public static float ETC_TamepunchTimeLV2 = FrameToSec(20);
		public static float ETC_TamepunchTimeLV3 = FrameToSec(35);
		public static float ETC_TamepunchTimeLV4 = FrameToSec(52);
		public static float ETC_TamepunchTimeLV5 = FrameToSec(70);
		public static float ETC_SP_FOX01_ComboPossibleTime = FrameToSec(40);
		public static float ETC_SP_FOX01_ComboMaxNum = 3;

		/// <summary>
		/// All of these start empty. States pass them to LinePostTxt on entry; for example,
		/// Txt_GuardToNeutral is used when NEUTRAL follows GUARD.
		/// </summary>
		public static string Txt_InitToNeutral = string.Empty;
		public static string Txt_GuardToNeutral = string.Empty;
		public static string Txt_DamageToNeutral = string.Empty;
		public static string Txt_EnterGuard = string.Empty;
		public static string Txt_EnterAttack_NormalLow = string.Empty;
		public static string Txt_EnterAttack_NormalHi = string.Empty;
		public static string Txt_EnterAttack_SPPre = string.Empty;
		public static string Txt_EnterAttack_SP = string.Empty;
		public static string Txt_EnterDamage = string.Empty;
		public static string Txt_EnterDown = string.Empty;
		public static string Txt_EnterKO = string.Empty;
		public static string Txt_EnterWIN = string.Empty;
		public static string Txt_DoGuard = string.Empty;
	}
}
