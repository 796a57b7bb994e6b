/*
 * Wraps a Lib.Analyzer in one GameObject that survives scene loads, and turns the game's
 * enum-coded events and views into text for it. GetInstance creates the object named "Player
 * Analyzer" once and records that in a static flag. Awake then builds the analyzer from the
 * application version and name held by Data.ApplicationManager. PostStart and PostEnd forward to
 * TrackingStart and TrackingEnd. Each PostEvent overload switches on the event type and hands off
 * to a private _Check method, which maps the subtype and label to Japanese text and makes one
 * TrackingEvent call under a numbered group name from "1." to "7.".
 */
using UnityEngine;

namespace Analyze
{
	public class PlayerAnalyzer : MonoBehaviour 
	{
		// アクセスでトラッキングID
		private const string TRACKING_ID	= "UA-00000000-0";

		// 解析管理クラスのインスタンス
		private Lib.Analyzer m_Analyzer;

		/// <summary>
		/// Static, so it outlives scene changes and is cleared only by DestroyInstance; GetInstance
		/// and DestroyInstance look the object up by the name "Player Analyzer", so that name must
		/// match in all three places.
		/// </summary>
		private static bool s_bCreated = false;

		////////////////////////////////////////////////////////
		//	インスタンス生成処理
		public static GameObject GetInstance()
		{
			// 既に生成している場合は、生成済みのインスタンスを返す
			if (s_bCreated) {
				return GameObject.Find( "Player Analyzer" );
			}

			// AddComponent on this new, active object runs Awake at once, so the analyzer already
			// exists when this method returns.
			GameObject newAnalyzer = new GameObject("Player Analyzer");
			newAnalyzer.AddComponent< PlayerAnalyzer >();
			s_bCreated = true;

			return newAnalyzer;
		}

		////////////////////////////////////////////////////////
		//	インスタンス削除処理
		public static void DestroyInstance()
		{
			// Does nothing unless an instance was created through GetInstance.
			if (s_bCreated) {
				GameObject analyzerInstance = GameObject.Find( "Player Analyzer" );
				Destroy( analyzerInstance );
				s_bCreated = false;
			}
		}

		////////////////////////////////////////////////////////
		//	生成時処理
		public void Awake()
		{
			// Both values come from the ApplicationManager instance, so it must be usable before
			// the first GetInstance call; the constant tracking ID is passed as the ua argument.
			string appVer	= Data.ApplicationManager.GetInstance().appVerStr;
			string appName	= Data.ApplicationManager.GetInstance().appName;
			string ua		= TRACKING_ID;

			// 解析管理クラスを生成する
			m_Analyzer = new Lib.Analyzer( appVer, ua, appName, this );

			// Keeps the object across scene loads, so the one instance and its analyzer last until
			// DestroyInstance.
			DontDestroyOnLoad(gameObject);
		}

		// トラッキング開始
		public void PostStart()
		{
			// トラッキングを開始する
			m_Analyzer.TrackingStart();
		}

		// トラッキング終了
		public void PostEnd()
		{
			// トラッキングを終了する
			m_Analyzer.TrackingEnd();
		}

		// イベント送信処理
		public void PostEvent( eEventType type, eEventSubType subType, eEventLabelType label )
		{
			Debug.Log("GoogleAnalytics:イベント送信処理が呼ばれました");

			// This overload handles only Progress, Param, EquipmentSkill and Operation; any other
			// event type logs the message above and sends nothing.
			switch( type )
			{
			case eEventType.Progress:
				_CheckProgress( subType, label );
				break;

			case eEventType.Param:
				_CheckParam( subType, label );
				break;

			case eEventType.EquipmentSkill:
				_CheckEquipmentSkill( subType, label );
				break;

			case eEventType.Operation:
				_CheckOperation( subType, label );
				break;
			}

		}

		// 数値系イベント送信処理
		public void PostEvent( eEventType type, eEventSubType subType, int label_num )
		{
			Debug.Log("GoogleAnalytics:イベント送信処理が呼ばれました");

			// The number becomes the label text, so a level of 12 is sent as "12"; only the two
			// course-clear types send anything.
			string label_str = label_num.ToString();

			switch( type )
			{
			case eEventType.CourseClearLevel:
				_CheckCourseClearLevel( subType, label_str );
				break;

			case eEventType.CourseClearChallengeNum:
				_CheckCourseClearChallengeNum( subType, label_str );
				break;
			}

		}

		// 特殊系イベント送信処理
		public void PostEvent( eEventType type, eEventSubType subType, string labelname )
		{
			Debug.Log("GoogleAnalytics:イベント送信処理が呼ばれました");

			// The label text is passed through unchanged; only GetStar is sent, and other types
			// are ignored.
			switch( type )
			{
			case eEventType.GetStar:
				_CheckGetStar( subType, labelname );
				break;
			}

		}

		// ビュー送信処理
		public void PostView( eViewType type )
		{
			Debug.Log("GoogleAnalytics:ビュー送信処理が呼ばれました");

			// Only Activity maps to a screen name here; other view types send nothing, while the
			// string overload below sends any name as given.
			switch( type )
			{
			case eViewType.Activity:
				m_Analyzer.TrackingView( "Activity" );
				break;
			}

		}


		// 画面名ビュー送信処理
		public void PostView( string screenName )
		{
			Debug.Log("GoogleAnalytics:ビュー送信処理が呼ばれました");
			m_Analyzer.TrackingView( screenName );
		}


		////////////////////////////////////////////////////////
		//	制御に対して進捗系イベントを送信するかを調べる
		private void _CheckProgress( eEventSubType subType, eEventLabelType label )
		{
			// An event is always sent: a label not listed in the switch keeps the "（未設定）" text and
			// still goes out under group "1.進捗".
			string course_name	= _GetCourseName( subType );		// カテゴリ

			string label_name	= "（未設定）";
			switch( label )
			{
			case eEventLabelType.Progress_CourseClear:	label_name = "コースクリア";		break;
			case eEventLabelType.Progress_Lose_Stage1:	label_name = "ステージ1で負け";	break;
			case eEventLabelType.Progress_Lose_Stage2:	label_name = "ステージ2で負け";	break;
			case eEventLabelType.Progress_Lose_Stage3:	label_name = "ステージ3で負け";	break;
			case eEventLabelType.Progress_Lose_Stage4:	label_name = "ステージ4で負け";	break;
			default:	break;
			}

			//-----------------------------------------------
			// イベントの送信
			m_Analyzer.TrackingEvent( "1.進捗", course_name, label_name );
		}

		////////////////////////////////////////////////////////
		//	制御に対してステ振り系イベントを送信するかを調べる
		private void _CheckParam( eEventSubType subType, eEventLabelType label )
		{
			// subType is not read here; every stat-allocation event uses the fixed second argument
			// "ステ振り", and only the label varies.
			string label_name	= "（未設定）";
			switch( label )
			{
			case eEventLabelType.Param_POW:			label_name = "ちから";		break;
			case eEventLabelType.Param_VIT:			label_name = "たいりょく";	break;
			case eEventLabelType.Param_SPR:			label_name = "せいしん";	break;
			case eEventLabelType.Param_KAI:			label_name = "きあい";		break;
			default:	break;
			}

			//-----------------------------------------------
			// イベントの送信
			m_Analyzer.TrackingEvent( "2.ステ振り", "ステ振り", label_name );
		}

		////////////////////////////////////////////////////////
		//	制御に対して装備スキル系イベントを送信するかを調べる
		private void _CheckEquipmentSkill( eEventSubType subType, eEventLabelType label )
		{
			// Skill_None is sent as its own label, "装備なし", which is distinct from the "（未設定）" text
			// used for labels the switch does not list.
			string course_name	= _GetCourseName( subType );		// カテゴリ

			string label_name	= "（未設定）";
			switch( label )
			{
			case eEventLabelType.Skill_None:	label_name = "装備なし";			break;
			case eEventLabelType.Skill_N00:		label_name = "猫パンチ";			break;
			case eEventLabelType.Skill_N01:		label_name = "猫ワンツーアッパー";	break;
			case eEventLabelType.Skill_N02:		label_name = "猫ためパンチ";		break;
			case eEventLabelType.Skill_N03:		label_name = "猫しゃがみパンチ";	break;
			case eEventLabelType.Skill_S00:		label_name = "必殺猫フリッカー";	break;
			case eEventLabelType.Skill_S01:		label_name = "必殺猫ゲイザー";		break;
			case eEventLabelType.Skill_S02:		label_name = "必殺猫スクリュー";	break;
			case eEventLabelType.Skill_S03:		label_name = "必殺猫オーラソード";	break;
			default:	break;
			}

			//-----------------------------------------------
			// イベントの送信
			m_Analyzer.TrackingEvent( "3.装備スキル", course_name, label_name );
		}

		////////////////////////////////////////////////////////
		//	制御に対してコースクリア時のレベル系イベントを送信するかを調べる
		private void _CheckCourseClearLevel( eEventSubType subType, string labelname )
		{
			// labelname is the level already turned into text by the numeric PostEvent overload.
			string course_name	= _GetCourseName( subType );	// カテゴリ

			//-----------------------------------------------
			// イベントの送信
			m_Analyzer.TrackingEvent( "4.コース初クリア時レベル", course_name, labelname );
		}

		////////////////////////////////////////////////////////
		//	制御に対してコースクリア時の、挑戦回数系イベントを送信するかを調べる
		private void _CheckCourseClearChallengeNum( eEventSubType subType, string labelname )
		{
			// Same shape as _CheckCourseClearLevel, but it is sent under the fifth group, and the
			// label is the challenge count as text.
			string course_name	= _GetCourseName( subType );	// カテゴリ

			//-----------------------------------------------
			// イベントの送信
			m_Analyzer.TrackingEvent( "5.コース初クリア時挑戦回数", course_name, labelname );
		}

		////////////////////////////////////////////////////////
		//	制御に対してスター入手系イベントを送信するかを調べる
		private void _CheckGetStar( eEventSubType subType, string labelname )
		{
			//-----------------------------------------------
			// イベントの送信
			m_Analyzer.TrackingEvent( "6.スター入手", "スター３つ入手", labelname );
		}

		////////////////////////////////////////////////////////
		//	制御に対して操作系イベントを送信するかを調べる
		private void _CheckOperation( eEventSubType subType, eEventLabelType label )
		{
			// The second argument here is a screen name instead of a course, and an unknown
			// subtype gives "（未設定）".
			string screen_name		= _GetScreenName( subType );		// カテゴリ

			string label_name	= "（未設定）";
			switch( label )
			{
			case eEventLabelType.Btn_AskReview:	label_name = "レビューボタン";		break;
			case eEventLabelType.Btn_Tweet1:	label_name = "ツイートボタン1";		break;
			case eEventLabelType.Btn_Tweet2:	label_name = "ツイートボタン2";		break;
			case eEventLabelType.Btn_AnotherApp:label_name = "他アプリボタン";		break;
			default:	break;
			}

			//-----------------------------------------------
			// イベントの送信
			m_Analyzer.TrackingEvent( "7.操作", screen_name, label_name );
		}

		////////////////////////////////////////////////////////
		//	コース名の取得
		private string _GetCourseName( eEventSubType subType )
		{
			// Relies on the enum declaring Beginner through Heavy in that order: a subtype
			// declared before Beginner or after Heavy returns here, and one declared between them
			// but missing from the switch gets the same text from the default case.
			if( subType < eEventSubType.Beginner ){
				return "（未設定）";
			}
			else if( subType > eEventSubType.Heavy ){
				return "（未設定）";
			}

			string course_name = "（未設定）";
			switch( subType )
			{
			case eEventSubType.Beginner:	course_name = "ビギナーコース";		break;
			case eEventSubType.Light:		course_name = "ライトコース";	break;
			case eEventSubType.Middle:		course_name = "ミドルコース";	break;
			case eEventSubType.Heavy:		course_name = "ヘビーコース";	break;
			default:		 break;
			}

			return course_name;
		}

		////////////////////////////////////////////////////////
		//	スクリーン名の取得
		private string _GetScreenName( eEventSubType subType )
		{
			// Only two subtypes have names; a course subtype passed here gives "（未設定）".
			string screen_name = "（未設定）";
			switch( subType )
			{
			case eEventSubType.HomeScene:				screen_name = "ホーム画面";			break;
			case eEventSubType.StaminaChargePU:			screen_name = "チャージPOPUP";		break;
			default:		 break;
			}

			return screen_name;
		}

		////////////////////////////////////////////////////////
		//	インスタンスが生成済みかどうか
		public static bool bCreated
		{
			get
			{
				// Lets callers check for an instance without creating one, which GetInstance would
				// do.
				return s_bCreated;
			}

		}
		
	}
}
