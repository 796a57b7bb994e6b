/*
 * Holds the skill table: each Skill pairs a SKILL_TYPE with a name, a three-line description,
 * per-hit attack values and an SP cost. SkillData is a lazily created singleton whose instance
 * array is searched by type, while static dictionaries give customise-button sprite names, star
 * thresholds for the cat skills, and the power, attack type and attribute of each enemy skill.
 * GetStarNumToGetNextSkill joins the threshold table with Cat01's star total from
 * PlayerDataManager to report how many stars remain until the next threshold.
 */
using System;
using System.Collections.Generic;
using Messages;

namespace Data
{
	public class SkillData
	{
		/// <summary>
		/// Used for the NONE entry and for every fox, cow and penguin skill, so those skills show
		/// three empty lines.
		/// </summary>
		private static readonly string[] NONE_DES = new string[]
		{
			string.Empty,
			string.Empty,
			string.Empty
		};

		private static readonly string[] N00_PUNCH_DES = new string[]
		{
			"パワー：C　スピード：A",
			"最初から使えるネコパンチ",
			"強さはまあまあかな"
		};

		private static readonly string[] N01_ONETWO_UPPER_DES = new string[]
		{
			"パワー：B　スピード：A",
			"連続パンチからアッパーまで続くコンボ",
			"使いやすくて威力もある基本の攻撃だよ"
		};

		private static readonly string[] N02_TAME_DES = new string[]
		{
			"パワー：D～S　スピード：D～S",
			"ため時間によって威力が変わるパンチ",
			"最大までためるとすごい威力になるよ"
		};

		private static readonly string[] N03_SHAGAMI_DES = new string[]
		{
			"パワー：D　スピード：S",
			"一発の威力は小さいけど連続で出せるパンチ",
			"思いっきり連打してみよう"
		};

		/// <summary>
		/// For the special skills the SP figure in the first line (70, 100, 120, 140 across S00 to
		/// S03) equals the UseSP each gets in the skill table, so changing a cost means editing
		/// both.
		/// </summary>
		private static readonly string[] S00_FLICKER_DES = new string[]
		{
			"パワー：A　スピード：A　必要SP：70",
			"ムチのようにしならせたパンチを繰り出す！",
			"必殺技のなかでは出るのが一番早いよ"
		};

		private static readonly string[] S01_GEYSER_DES = new string[]
		{
			"パワー：A+　スピード：B+　必要SP：100",
			"地面に叩きつけたパンチからオーラが爆発！",
			"出るのが早くて威力も高いよ"
		};

		private static readonly string[] S02_SCREW_DES = new string[]
		{
			"パワー：S　スピード：B　必要SP：120",
			"振り上げたアッパーカットが嵐を呼ぶ！",
			"出るのがちょっと遅いけど威力はすごいよ"
		};

		private static readonly string[] S03_SSWORD_DES = new string[]
		{
			"パワー：S+　スピード：C　必要SP：140",
			"コブシに集めたオーラで相手を一刀両断！",
			"ガード不能！でも出るのがおっそーい！"
		};

		/* カスタマイズボタンのテクスチャパス*/
		public const string CustomBtnAttackTexturePath =
			 "Designs/BoxCommon/Textures/nekopan_common_custom_btn_attack";
		public const string CustomBtnSpecialTexturePath =
			"Designs/BoxCommon/Textures/nekopan_common_custom_btn_special";
		public const string CustomBtnEnemyAttackTexturePath =
			 "Designs/BoxCommon/Textures/nekopan_common_custom_enemy_attack";
		public const string CustomBtnEnemySpecialTexturePath =
			"Designs/BoxCommon/Textures/nekopan_common_custom_enemy_special";

		/// <summary>
		/// Only the eight cat skills have button sprites; any other type, such as the fox, cow and
		/// penguin skills, gets an empty string from both sprite getters.
		/// </summary>
		private static Dictionary<SKILL_TYPE, string> SkilltypeToBtnSpriteName = new Dictionary<SKILL_TYPE, string> {
			{SKILL_TYPE.N00_PUNCH,      "attack_00"},
			{SKILL_TYPE.N01_ONETWO_UPPER,  "attack_01"},
			{SKILL_TYPE.N02_TAME,       "attack_02"},
			{SKILL_TYPE.N03_SHAGAMI,    "attack_03"},
			{SKILL_TYPE.S00_FLICKER,    "special_00"},
			{SKILL_TYPE.S01_GEYSER,     "special_01"},
			{SKILL_TYPE.S02_SCREW,      "special_02"},
			{SKILL_TYPE.S03_SSWORD,     "special_03"}
		};

		/// <summary>
		/// Star totals needed per skill: both starting skills need 0, and the rest step by 7 from 7
		/// to 42 in the order N01, S01, N02, S02, N03, S03.
		/// </summary>
		public static Dictionary<SKILL_TYPE, int> SkilltypeToNeedStar = new Dictionary<SKILL_TYPE, int> {
			{SKILL_TYPE.N00_PUNCH,      0},
			{SKILL_TYPE.N01_ONETWO_UPPER,  7},
			{SKILL_TYPE.N02_TAME,       21},
			{SKILL_TYPE.N03_SHAGAMI,    35},
			{SKILL_TYPE.S00_FLICKER,    0},
			{SKILL_TYPE.S01_GEYSER,     14},
			{SKILL_TYPE.S02_SCREW,      28},
			{SKILL_TYPE.S03_SSWORD,     42}
		};

		/// <summary>
		/// Built per instance, so it exists once the singleton is created. Each entry holds one to
		/// five attack values (N02_TAME has five), and UseSP is 0 for every normal skill.
		/// </summary>
		public Skill[] skill = new Skill[] {
			new Skill(SKILL_TYPE.NONE, 			 string.Empty,            NONE_DES,            new int[1],      	 	0),
			new Skill(SKILL_TYPE.N00_PUNCH, 		 "猫パンチ",          		N00_PUNCH_DES,              new int[]{15},                 	0),
			new Skill(SKILL_TYPE.N01_ONETWO_UPPER, 	 "猫ワンツーアッパー",    N01_ONETWO_UPPER_DES,         new int[]{10,30},                0),
			new Skill(SKILL_TYPE.N02_TAME, 		 "猫ためパンチ", 					N02_TAME_DES,                 new int[]{10,20,50,90,130},      0),
			new Skill(SKILL_TYPE.N03_SHAGAMI, 		 "猫しゃがみパンチ", 				N03_SHAGAMI_DES,              new int[]{10},                 	0),
			new Skill(SKILL_TYPE.S00_FLICKER,		 "猫フリッカー",          S00_FLICKER_DES,        new int[]{120},    			70),
			new Skill(SKILL_TYPE.S01_GEYSER,		 "猫ゲイザー", S01_GEYSER_DES,        new int[]{190},    		 	100),
			new Skill(SKILL_TYPE.S02_SCREW,			 "猫スクリュー",          S02_SCREW_DES,        new int[]{50},    		 	120),
			new Skill(SKILL_TYPE.S03_SSWORD,		 "猫オーラソード",			   S03_SSWORD_DES,             new int[]{320},    		140),
			
			new Skill(SKILL_TYPE.AN00_FOX_COMBO,			 "稲荷三連",			   NONE_DES,             new int[]{15, 15, 25},    		0),
			new Skill(SKILL_TYPE.AS00_FOX_KASANE,		 "稲荷重ね",			   NONE_DES,             new int[]{90},    		45),
			
			new Skill(SKILL_TYPE.AN01_COW_TURN,			 "ニクパンチ",			   NONE_DES,             new int[]{50},    		0),
			new Skill(SKILL_TYPE.AS01_COW_RUSH,		 "ニクバスチュー",			   NONE_DES,             new int[]{65, 65, 85},    		100),
			
			new Skill(SKILL_TYPE.AN02_PNG_ZUSTUKI,			 "マカロニヘッド",			   NONE_DES,             new int[]{40},    		0),
			new Skill(SKILL_TYPE.AS02_PNG_ASUKA,		 "ドリームヘッド",			   NONE_DES,             new int[]{450},    		120),
		};

		/// <summary>
		/// One float per enemy skill, mostly between 1.0 and 3.0, with E11_PNG_ASUKA and
		/// E17_KURO_KWAVEMAX set to 100. The three enemy tables list the same 19 keys, so a new
		/// enemy skill belongs in all three.
		/// </summary>
		public static Dictionary<ENEMYSKILL_TYPE, float> EnemySkilltypeToAttackPower = new Dictionary<ENEMYSKILL_TYPE, float> {
			{ENEMYSKILL_TYPE.E01_LOWPUNCH,		 1.0f},
			{ENEMYSKILL_TYPE.E02_HIPUNCH,		 1.5f},
			{ENEMYSKILL_TYPE.E03_DOG_RUSH,		 1.2f},
			{ENEMYSKILL_TYPE.E04_SARU_SANKAKU,	 1.5f},
			{ENEMYSKILL_TYPE.E05_SARU_DJUMP,	 3.0f},
			{ENEMYSKILL_TYPE.E06_LOWPUNCH2,		 1.0f},
			{ENEMYSKILL_TYPE.E07_FOX_COMBO,		 1.2f},
			{ENEMYSKILL_TYPE.E08_FOX_KASANE,	 3.0f},
			{ENEMYSKILL_TYPE.E09_PNG_ZUSTUKI,	 1.5f},
			{ENEMYSKILL_TYPE.E10_PNG_ZUTSUKI2,	 1.5f},
			{ENEMYSKILL_TYPE.E11_PNG_ASUKA,		 100f},
			{ENEMYSKILL_TYPE.E12_COW_TURN,		 1.5f},
			{ENEMYSKILL_TYPE.E13_COW_RUSH,		 1.3f},
			{ENEMYSKILL_TYPE.E14_KURO_REPPU,	 1.2f},
			{ENEMYSKILL_TYPE.E15_KURO_DREPPU,	 1.5f},
			{ENEMYSKILL_TYPE.E16_KURO_KWAVE,	 3.0f},
			{ENEMYSKILL_TYPE.E17_KURO_KWAVEMAX,  100f},
			{ENEMYSKILL_TYPE.E18_CAT2_TELEPORT,     1.5f},
			{ENEMYSKILL_TYPE.E19_CAT2_TELEPORT_FIVE, 1.2f},
		};

		/// <summary>
		/// NormalLow is used only by E01 and E06; every other entry is NormalHi or SP.
		/// </summary>
		public static Dictionary<ENEMYSKILL_TYPE, Message_Attack.AtkType> EnemySkilltypeToAttackType = new Dictionary<ENEMYSKILL_TYPE, Message_Attack.AtkType> {
			{ENEMYSKILL_TYPE.E01_LOWPUNCH,			Message_Attack.AtkType.NormalLow},
			{ENEMYSKILL_TYPE.E02_HIPUNCH,			Message_Attack.AtkType.NormalHi},
			{ENEMYSKILL_TYPE.E03_DOG_RUSH,			Message_Attack.AtkType.NormalHi},
			{ENEMYSKILL_TYPE.E04_SARU_SANKAKU,		Message_Attack.AtkType.NormalHi},
			{ENEMYSKILL_TYPE.E05_SARU_DJUMP,		Message_Attack.AtkType.SP},
			{ENEMYSKILL_TYPE.E06_LOWPUNCH2,			Message_Attack.AtkType.NormalLow},
			{ENEMYSKILL_TYPE.E07_FOX_COMBO,			Message_Attack.AtkType.NormalHi},
			{ENEMYSKILL_TYPE.E08_FOX_KASANE,		Message_Attack.AtkType.SP},
			{ENEMYSKILL_TYPE.E09_PNG_ZUSTUKI,		Message_Attack.AtkType.NormalHi},
			{ENEMYSKILL_TYPE.E10_PNG_ZUTSUKI2,		Message_Attack.AtkType.SP},
			{ENEMYSKILL_TYPE.E11_PNG_ASUKA,			Message_Attack.AtkType.SP},
			{ENEMYSKILL_TYPE.E12_COW_TURN,			Message_Attack.AtkType.NormalHi},
			{ENEMYSKILL_TYPE.E13_COW_RUSH,			Message_Attack.AtkType.SP},
			{ENEMYSKILL_TYPE.E14_KURO_REPPU,		Message_Attack.AtkType.NormalHi},
			{ENEMYSKILL_TYPE.E15_KURO_DREPPU,		Message_Attack.AtkType.NormalHi},
			{ENEMYSKILL_TYPE.E16_KURO_KWAVE,		Message_Attack.AtkType.SP},
			{ENEMYSKILL_TYPE.E17_KURO_KWAVEMAX, 	Message_Attack.AtkType.SP},
			{ENEMYSKILL_TYPE.E18_CAT2_TELEPORT,		Message_Attack.AtkType.NormalHi},
			{ENEMYSKILL_TYPE.E19_CAT2_TELEPORT_FIVE,Message_Attack.AtkType.SP},
		};

		/// <summary>
		/// E17_KURO_KWAVEMAX is the only entry with IsDefenseImpossible; every other enemy skill is
		/// None.
		/// </summary>
		public static Dictionary<ENEMYSKILL_TYPE, Message_Attack.Attribute> EnemySkilltypeToAttackAttribute = new Dictionary<ENEMYSKILL_TYPE, Message_Attack.Attribute> {
			{ENEMYSKILL_TYPE.E01_LOWPUNCH,			Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E02_HIPUNCH,			Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E03_DOG_RUSH,			Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E04_SARU_SANKAKU,		Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E05_SARU_DJUMP,		Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E06_LOWPUNCH2,			Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E07_FOX_COMBO,			Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E08_FOX_KASANE,		Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E09_PNG_ZUSTUKI,		Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E10_PNG_ZUTSUKI2,		Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E11_PNG_ASUKA,			Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E12_COW_TURN,			Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E13_COW_RUSH,			Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E14_KURO_REPPU,		Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E15_KURO_DREPPU,		Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E16_KURO_KWAVE,		Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E17_KURO_KWAVEMAX, 	Message_Attack.Attribute.IsDefenseImpossible},
			{ENEMYSKILL_TYPE.E18_CAT2_TELEPORT,		Message_Attack.Attribute.None},
			{ENEMYSKILL_TYPE.E19_CAT2_TELEPORT_FIVE,Message_Attack.Attribute.None},
		};
		
		/// <summary>
		/// Created on the first GetInstance call and kept for the rest of the run; the constructor
		/// is private, so this is the only instance.
		/// </summary>
		private static SkillData m_Instance = null;

		private SkillData()
		{
			Init();
		}

		public static SkillData GetInstance()
		{
			if (m_Instance == null)
			{
				m_Instance = new SkillData();
			}
			return m_Instance;
		}

		public void Init()
		{
		}

		public Skill GetSingleSkillData(SKILL_TYPE type)
		{
			// Linear search that returns the first entry whose SkillType matches, so with
			// duplicate types the earlier one wins.
			for (int i = 0; i < skill.Length; i++)
			{
				if (skill[i].SkillType == type)
				{
					return skill[i];
				}
			}
			// Types absent from the array return null, but NONE is present as the first entry and
			// returns that placeholder instead.
			return null;
		}

		public string GetCustomizeButtonSprite(SKILL_TYPE type)
		{
			if (SkilltypeToBtnSpriteName.ContainsKey(type))
			{
				return SkilltypeToBtnSpriteName[type];
			}
			return string.Empty;
		}

		public string GetCustomizeButtonPressedSprite(SKILL_TYPE type)
		{
			if (SkilltypeToBtnSpriteName.ContainsKey(type))
			{
				// Appends "_pressed" to the base name, so N02_TAME gives "attack_02_pressed".
				return SkilltypeToBtnSpriteName[type] + "_pressed";
			}
			return string.Empty;
		}

		public int GetStarNumToGetNextSkill()
		{
			// Only Cat01's total is read, whichever character is current.
			int totalStarNum = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.Cat01).GetTotalStarNum();
			int needStarNum = -1;
			foreach (KeyValuePair<SKILL_TYPE, int> item in SkilltypeToNeedStar)
			{
				// Keeps the smallest threshold above the current total, with -1 meaning none found
				// yet. With a total of 20, the values 0, 7 and 14 are skipped and 21 is kept as
				// the lowest of 21, 28, 35 and 42; dictionary order doesn't matter because every
				// entry is compared.
				if (totalStarNum < item.Value && (needStarNum > item.Value || needStarNum == -1))
				{
					needStarNum = item.Value;
				}
			}
			// Converts the threshold to a remaining count, so 21 - 20 returns 1; a total of 42 or
			// more finds no threshold and returns -1.
			if (needStarNum != -1)
			{
				needStarNum -= totalStarNum;
			}
			return needStarNum;
		}
	}

	public class Skill
	{
		public SKILL_TYPE	SkillType;			// スキルタイプ
		public string 		SkillName;		// スキル名
		public string[]		SkillDescription;		// スキル説明
		public int[] 		AttackPoint;	// 攻撃力
		public int			UseSP;

		/// <summary>
		/// description holds three lines and attackPoint one damage value per hit.
		/// The arrays are stored by reference, not copied.
		/// </summary>
		public Skill(SKILL_TYPE type, string name, string[] description, int[] attackPoint, int useSP)
		{
			this.SkillType			= type;
			this.SkillName			= name;
			this.SkillDescription	= description;
			this.AttackPoint		= attackPoint;
			this.UseSP				= useSP;
		}
	}
}
