/*
 * Declares the IDs for simulated SNS users, post kinds and the stamps usable in conversations.
 */
using UnityEngine;

namespace SNSSimulator{
	// ユーザータイプ
	public enum eID
	{
		None = -1,	
		
		//	Fighterは必ず先頭から固める
		FighterCat = 0,
		FighterDog,
		FighterSaru,
		FighterFox,
		FighterCow,
		FighterPenguin,
		FighterPanther,
		FighterCat2,
		/// <summary>
		/// SupporterJK is set to 13, leaving 8-12 unused after FighterCat2 (7). Supporters and the
		/// referee and system users continue upward from 13.
		/// </summary>
		SupporterJK = 13,
		SupporterIKEMEN,
		SupporterNANKIN,
		SupporterMIKO,
		SupporterCHEF,
		SupporterINUIT,
		SupporterBOSS,
		SupporterJK2,
		Referee,			//レフェリー
		System,				//システム
		StorySystem,		//システム(ストーリー中)
		
	};
	
	// 投稿タイプ
	public enum ePostType
	{
		None = -1,
		Post,
		Brand,
		Announce,
		Num,
	};
	
	
	
	//会話に使用できるスタンプ
	//※ステートに結びつけて扱うのでAthleteEnumと並びれ番合わせておく
	public enum eStamp
	{
		None = -1,
		Player,
		Correct = Player,
		
		Wrong00,
		Wrong01,
		Wrong02,
		Wrong03,
		Wrong04,
		Wrong05,
		Wrong06,
		Judge,
		JudgeWrong00,
		JudgeWrong01,
		JudgeWrong02,
		
		Mob,
		JapanBoss,
		AsiaBoss,
		EuropeBoss,
		AfricaBoss,
		AmericaBoss,
		
		JapanRBoss,
		AsiaRBoss,
		EuropeRBoss,
		AfricaRBoss,
		AmericaRBoss,
		
		KurochinBoss,
		ArisawaBoss,
		
		//ここから
        //スタンプ用漫画セリフ
		Comic00,
		Comic01,
		Comic02,
		Comic03,
		Comic04,
		Comic05,
		Comic06,
		Comic07,
		Comic08,
		Comic09,//=34
		
		//ここまで
		
		
		Num,
		
		/// <summary>
		/// Stamps run from Correct (0) to ArisawaBoss (24), and Comic00 is 25. Start..End therefore
		/// covers every non-comic stamp only when End is treated as exclusive.
		/// </summary>
		Start = eStamp.Correct,
		End = eStamp.Comic00,
		
		BossStart = JapanBoss,
		BossEnd = ArisawaBoss,
		
		ComicStart = eStamp.Comic00,
		ComicEnd = eStamp.Comic09,
		/// <summary>
		/// ComicNum = Comic09 (34) - Comic00 (25) + 1 = 10.
		/// </summary>
		ComicNum = ( ComicEnd - ComicStart ) + 1,//10個
	};
	
	
	
}
