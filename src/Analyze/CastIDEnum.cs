using UnityEngine;

namespace Analyze {
	//イベント種別
	public enum eEventType
	{
		Progress,			//ゲームの進行に伴うイベント
		Param,				//ステータス
		EquipmentSkill,		//装備スキル
		CourseClearLevel,	//コースクリア時の終了レベル
		CourseClearChallengeNum,	//コースクリアにかかったチャレンジ回数
		GetStar,			//スター獲得
		Operation,			//オペレーション
	};
	
	//イベントのラベル種別(※分析側で設定したものと合わせておく)
	public enum eEventLabelType
	{
		None = -1,							// 未設定
		Progress_CourseClear = 0,			// コースクリア
		Progress_Lose_Stage1,				// 近所対決 敗北
		Progress_Lose_Stage2,				// 全国対決 敗北
		Progress_Lose_Stage3,				// 世界編 敗北
		Progress_Lose_Stage4,				// 日本編 敗北
		Param_POW,							// Timesヘビー級クリア POW
		Param_VIT,							// Timesヘビー級クリア VIT
		Param_SPR,							// Timesヘビー級クリア SPR
		Param_KAI,							// Timesヘビー級クリア KAI
		Skill_None,							// 装備しているスキル無し RE1
		Skill_N00,							// Timesヘビー級クリア スキル
		Skill_N01,
		Skill_N02,
		Skill_N03,
		Skill_S00,
		Skill_S01,
		Skill_S02,
		Skill_S03,
		Btn_AskReview,						// ボタン AskReview AR
		Btn_Tweet1,							// ボタン Tweet1 YZ
		Btn_Tweet2,							// ボタン Tweet2 ZX
		Btn_AnotherApp,						// ボタン AnotherApp AA_1
	};
	
	//イベントのsubType(※分析側で設定したものと合わせておく)
	public enum eEventSubType
	{
		/// <summary>
		/// The course values 0–3 come from COURSE_TYPE. CourseNameStart and CourseNameEnd alias 0
		/// and 3. The other subtypes start at 10 so they never overlap a course.
		/// </summary>
		None = -1,                                          // 未設定
		Beginner = (int)Data.COURSE_TYPE.BEGINNER,          // 初級
		Light = (int)Data.COURSE_TYPE.LIGHT,                // LIGHT
		Middle = (int)Data.COURSE_TYPE.MIDDLE,              // MIDDLE
		Heavy = (int)Data.COURSE_TYPE.HEAVY,                // HEAVY
		CourseNameStart = (int)Data.COURSE_TYPE.START,          // コース名：開始
		CourseNameEnd = (int)Data.COURSE_TYPE.END,              // コース名：終了
		Param = 10,                                         // POW,VIT,SPR,KAI
		Get3Star = 11,                                      // 3つ星
		HomeScene = 12,                                     // ホーム画面
		StaminaChargePU = 13,                               // スタミナ補充パックの購入チェーン
	};
	
	//Viewの種別(※分析側で設定したものと合わせておく)
	public enum eViewType
	{
		Activity = 0,		//Activity
	};
}
