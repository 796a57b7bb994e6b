/*
 * Declares the integer IDs used across the game for player characters, opponents, stages,
 * tournaments, rounds, results, equipment, skills, titles, items, game states, abilities, enemy
 * skills, courses, events and info-screen images. Most enums use -1 for none, count from 0 and end
 * with a NUM/Num member. Alias members such as Start/End or BossStart/BossEnd mark sub-ranges
 * inside an enum. Several enums fix NUM above their declared members, which leaves gaps of unused
 * IDs. The analytics subtype enum casts COURSE_TYPE values directly, so renumbering courses
 * changes those codes too.
 */
using UnityEngine;

namespace Data {
	// プレイヤーキャラ識別ID
	public enum PLAYER_CHARACTER
	{
		NONE = -1,  // 無し
		
		Cat01=0,   // ネコ(通常),
		Fox01, 
		Cow01, 
		Penguin01, 
		
		NUM, // 数
		
		/// <summary>
		/// MainChara is an alias of Cat01 (0), not a new ID. Because it comes after NUM, NUM stays
		/// 4.
		/// </summary>
		MainChara = PLAYER_CHARACTER.Cat01,
	};
	
	// 敵キャラ識別ID
	public enum eAthlete
	{
		None = -1,  // 無し
		Player=0,   // プレイヤー(メインキャラ)
		
		Agono=1,
		Tan,
		Papas,
		Kou,
		Foo,
		AgonoR,
		TanR,
		PapasR,
		KouR,
		FooR,
		
		Kurochin,
		Arisawa,
		
		JapanMob,
		AsiaMob,
		EuropeMob,
		AfricaMob,
		WorldMob,
		FreeMob,
		
		Num, // 数
		
		/// <summary>
		/// Bosses run from Agono (1) to Arisawa (12) inclusive, covering both normal and R variants
		/// plus Kurochin and Arisawa. Mobs run from JapanMob (13) to FreeMob (18). Inserting a
		/// member anywhere shifts these ranges.
		/// </summary>
		BossStart = eAthlete.Agono,
		BossEnd = eAthlete.Arisawa,
		
		MobStart = eAthlete.JapanMob,
		MobEnd = eAthlete.FreeMob,
	};
	
	// ステージ種別
	public enum STAGE_TYPE
	{
		NONE = -1,  // 無し

		STAGE_01=0,
		
		STAGE_02,
		
		STAGE_03,
		
		STAGE_04,
		
		/// <summary>
		/// NUM is fixed at 16 although only STAGE_01..STAGE_04 (0-3) are declared, so it does not
		/// count the declared stages.
		/// </summary>
		NUM = 16, // 数
	};
	
	
	//大会種別
	public enum eConvention
	{
		None = -1,	
		Japan = 0,		
		Asia,	
		Europe,	
		Africa,	
		Best16,	
		Best8,	
		SemiFinal,	
		Final,
		Free,
		
		Num,// 数
		
		Start = eConvention.Japan,
		End = eConvention.Free,
		/// <summary>
		/// RivalClassNum = End - Start = Free (8) - Japan (0) = 8. This is one less than Num (9)
		/// because the subtraction leaves out one endpoint.
		/// </summary>
		RivalClassNum = (eConvention.End - eConvention.Start),
	};
	
	//試合の進み方
	public enum eGameMode
	{
		None = -1,	
		World = 0,		
		Survival,	
		
		Num,// 数
	};
	
	//勝負の段階
	public enum eRace
	{
		None = -1,	
		Primary,
		SemiFinal,
		Final,	
		
		Num,// 数
		
		/// <summary>
		/// The BossBattle and Survival names share values with Primary/SemiFinal/Final, so a switch
		/// cannot list, for example, Primary and BossBattle1st as separate cases.
		/// </summary>
		Start = Primary,
		End = Final,
		
		BossBattle1st = Primary,
		BossBattle2nd = SemiFinal,
		BossBattle3rd = Final,
		
		Survival = Primary, //サバイバルでは１段階固定。
	};
	
	//世界での勝敗
	public enum eResult
	{
		None = -1,
		PrimaryLose = 0,
		SemiFinalLose,
		FinalLose,
		Final3rd,
		Final2nd,
		Final1st,
		
		Num,
		
		/// <summary>
		/// Foul (100) and SSNum (7) are set explicitly after Num and do not change it, so Num stays
		/// 6.
		/// </summary>
		Foul = 100,
		SSNum = 7
	};
	
	// 勝敗 種別
	public enum GAME_RESULT
	{
		NONE = -1,  // 無し
		
		WIN_KO=0, // 勝の種類「KO」
		
		WIN_TKO,
		
		WIN_JUDGE, // 勝の種類「判定」
		
		LOSE_KO, // 敗の種類「KO」
		
		LOSE_TKO,
		
		LOSE_JUDGE, // 敗の種類「判定」
		
		DRAW, // 引き分け
		
		NUM, // 数
		
		/// <summary>
		/// START aliases WIN_KO, so START through NUM-1 covers all seven outcomes including DRAW.
		/// </summary>
		START = WIN_KO,
	};
	
	// 装備種別
	public enum EQUIP_TYPE
	{
		NONE = -1,  // 無し
		
		NORMAL_ATTACK=0,
		
		SPECIAL_ATTACK=1,
		
		RESERVED_1, // [予約済み]未使用
		
		RESERVED_2, // [予約済み]未使用
		
		NUM, // 数
	};
	
	// スキル種別
	public enum SKILL_TYPE
	{
		NONE = -1,  // 無し
		
		N00_PUNCH=0,
		N01_ONETWO_UPPER,
		N02_TAME,
		N03_SHAGAMI,
		
		/// <summary>
		/// Skills are grouped in blocks of 16: normal from 0, special from 16, AN from 32 and AS
		/// from 48. NUM = 64 closes the fourth block. N_START..N_END (0-3) and S_START..S_END
		/// (16-19) cover only the first two blocks.
		/// </summary>
		S00_FLICKER=16,
		S01_GEYSER,
		S02_SCREW,
		S03_SSWORD,
		

		AN00_FOX_COMBO=32,
		AN01_COW_TURN,
		AN02_PNG_ZUSTUKI,

		
		AS00_FOX_KASANE=48,
		AS01_COW_RUSH,
		AS02_PNG_ASUKA,

		
		NUM = 64, // 数
		
		N_START = N00_PUNCH,
		N_END = N03_SHAGAMI,
		S_START = S00_FLICKER,
		S_END = S03_SSWORD,
	};
	
	//称号
	public enum eTitle
	{
		None = -1,
		/// <summary>
		/// East1st takes 0 implicitly because it follows None = -1.
		/// </summary>
		East1st,
		East2nd,
		East3rd,
		Stamp1st,
		Stamp2nd,
		Stamp3rd,
		Finger1st,
		Finger2nd,
		Finger3rd,
		FingerFinal,
		God,
		
		Num,
		
		Start = East1st,
		End = God,
	}

	// コンストデータ識別ＩＤ
	public enum ITEM_TYPE
	{
		NONE = -1,  // 無し
		
		// プレイヤーキャラ(プレイアブルキャラ)
		PlayableCharacter=0,

		/// <summary>
		/// NUM is fixed at 64 even though only PlayableCharacter (0) is declared.
		/// </summary>
		NUM=64, // 数
	};
	
	// プレイヤーのゲーム状態
	public enum PLAYER_GAMESTATE
	{
		NONE = -1,  // 無し
		
		// 初期設定
		OTHERS=0,
		
		// 初級 
		GAME_BEGINNER,
		
		GAME_LIGHT,
		
		GAME_MIDDLE,
		
		GAME_HEAVY,
		
		// サバイバル
		GAME_SURVIVAL,
		
		NUM, // 数
	};
	
	// 能力値
	public enum ABILITY_TYPE
	{
		NONE = -1,  // 無し
		
		POW = 0,
		
		VIT,
		
		SPR,
		
		KAI,
		
		NUM, // 数
		
		START = ABILITY_TYPE.POW,
	};
	
	// 敵のスキル
	public enum ENEMYSKILL_TYPE
	{
		NONE = -1,
		
		E01_LOWPUNCH=0,
		
		E02_HIPUNCH,
		
		E03_DOG_RUSH,
		
		E04_SARU_SANKAKU,
		
		E05_SARU_DJUMP,
		
		E06_LOWPUNCH2,
		
		E07_FOX_COMBO,
		
		E08_FOX_KASANE,
		
		E09_PNG_ZUSTUKI,
		
		E10_PNG_ZUTSUKI2,
		
		E11_PNG_ASUKA,
		
		E12_COW_TURN,
		
		E13_COW_RUSH,

		E14_KURO_REPPU,
		E15_KURO_DREPPU,
		E16_KURO_KWAVE,
		E17_KURO_KWAVEMAX,
		
		E18_CAT2_TELEPORT,
		E19_CAT2_TELEPORT_FIVE,
		   
		NUM, // 数
	};
	
	// コース種別
	public enum COURSE_TYPE
	{
		NONE = -1, //無し
		
		BEGINNER = 0, //ビギナー 
		
		LIGHT = 1,
		
		MIDDLE = 2,
		
		HEAVY = 3,
		
		/// <summary>
		/// START..END spans the four courses 0-3, while NUM is fixed at 32.
		/// </summary>
		START = BEGINNER,
		END = HEAVY,
		
		// 数
		NUM = 32,
	};
	
	// イベント識別コード定義
	public enum EVENT_TYPE
	{
		NONE = -1, //無し
		
		Checked_Opening, 
		
		Checked_Ending, 
		
		Open_LightCourse,
		Open_MiddleCourse,
		Open_HeavyCourse,
		
		//レビュー促進イベント用
		AskReview_LightCourse,
		AskReview_MiddleCourse,
		AskReview_HeavyCourse,
		
		/// <summary>
		/// GetSkill_N01 jumps to 31, leaving 8-30 unassigned after AskReview_HeavyCourse (7). The
		/// GetSkill IDs run from 31 to 37, and NUM is fixed at 128.
		/// </summary>
		GetSkill_N01=31,
		GetSkill_N02, 
		GetSkill_N03, 
	
		GetSkill_S00, 
		GetSkill_S01, 
		GetSkill_S02, 
		GetSkill_S03, 

		NUM=128, // 数
	};
    
    /// <summary>
    /// The three INFO enums have no explicit values, so each numbers its members from 0 in
    /// declaration order.
    /// </summary>
    public enum INFO_PICTURE_TYPE{
        NewCourse_Light,
        NewCourse_Middle,
        NewCourse_Heavy,
        
        NewSkill_Attack02,
        NewSkill_Attack03,
        NewSkill_Attack04,
        
        NewSkill_Special01,
        NewSkill_Special02,
        NewSkill_Special03,
        NewSkill_Special04,
    };
    public enum INFO_TITLE_TYPE{
        NewCourse,
        NewSkill,
    };
    public enum INFO_LOGO_TYPE{
        Go,
        Get,
    };
    
}// namespace
