/*
 * Runs the home screen. Awake looks up the stat text meshes and the selected-character renderer by
 * scene object name. Start then wires the buttons, fills the labels from the player data returned
 * for PLAYER_CHARACTER.NONE, sets the skill button art, starts the home BGM and may open the
 * review prompt. Each button press goes through _ButtonCallback, which either changes scene
 * through _GoNextScene or opens a dialog through _showDialog. Dialog answers come back to a
 * callback chosen per dialog type, as eButton ids. Most handlers return early while IsMainMode()
 * is false, so input outside the base scene's main mode is dropped.
 */
using UnityEngine;

namespace BoxHome
{
	/// <summary>
	/// Unity adds InformationControl whenever this script is attached, so the GetComponent call at
	/// the end of Start finds one.
	/// </summary>
	[RequireComponent(typeof(TALNOVIO.InfoPopup.InformationControl))]
	public class HomeScene : Scene.SceneBase
	{
		/// <summary>
		/// Passed as the second argument of every Debug_Log_OnScreen.PushLog call in Start.
		/// </summary>
		private const bool LOGOUTPUT = true;



		//-----------------------------------------------------------
		// ■ダイアログ文言： ツイート
		private const string TweetDialogText01 

			= "<color=#55ACEE>Twitter</color>で" +
			  "<color=#FF6F00>ステージ追加</color>をリクエストしよう！\n";

		/// <summary>
		/// _showDialog appends TweetDialogCaution to each request text, and adds
		/// TweetDialogServiceText after it only while the daily tweet stamina service check passes.
		/// </summary>
		private const string TweetDialogText02
			
			= "<color=#55ACEE>Twitter</color>で" +
			  "<color=#FF6F00>キャラ追加</color>をリクエストしよう！\n";

		/// <summary>
		/// Placed last in the tweet dialog text, only when StaminaData reports the DAILY_TWEET
		/// service as available.
		/// </summary>
		private const string TweetDialogServiceText
			
			= "<color=#ff4324>（気力チャージサービス中！１日１回まで）</color>" ;

		//-----------------------------------------------------------
		// ■ダイアログ文言： ツイート
		private const string TweetDialogCaution

			= "リクエスト次第でアップデートの内容がかわるかも\n" ;


		//-----------------------------------------------------------
		// ■ダイアログ文言：レビュー
		private const string AskReviewDialog 

			= "「ねこぱん！」お楽しみいただけてますか？\n" +
			  "もしよければ" +
			  "<color=#FF6F00>GooglePlay</color>" +
			  "で評価をお願いします！\n" +
			  "<color=#322bea>（★をたくさん頂けると開発者のやる気がUPします）</color>";



		//-----------------------------------------------------------
		// ■ダイアログ文言：別ファイター
		private const string InfoDialogText_AnotherFighter 
			
			= "コネコでミドルコースをクリアすると\n" +
			  "<color=#FF6F00>新ファイターを１体</color>無料でゲットできるよ！\n" +
			  "<color=#ff4324>（購入でゲットした場合は無効になるよ）</color>";
			 



		//-----------------------------------------------------------
		// ■ツイート文面
		private const string Tweet01 =

			"ステージを増やしてほしいにゃ…( Φ ω Φ ) " + 
			"http://goo.gl/nk7UsN #ねこぱん2015";

		/// <summary>
		/// _DialogCallbackCore_Tweet picks Tweet01 or Tweet02 by dialog type and URL-escapes it
		/// into the share link's text parameter.
		/// </summary>
		private const string Tweet02 =
			
			"他のキャラクターを使いたいにゃ…( Φ ω Φ ) " +
			"http://goo.gl/nk7UsN #ねこぱん2015";


		//-----------------------------------------------------------
		// ■レビューへのURL
		private const string ReviewURL 
		
			= "https://play.google.com/store/apps/details?id=jp.co.renvevia.nekopunch";


		//-----------------------------------------------------------
		// ■分析用
		private GameObject analyzeObj ;
		/// <summary>
		/// Stays null when PlayerAnalyzer.GetInstance returns null, and every analytics post checks
		/// it first.
		/// </summary>
		private Analyze.PlayerAnalyzer _Analyzer ;


		//-----------------------------------------------------------
		// ■ホーム画面で設定されていた、ねこイメージ
		public Sprite spriteChara0 ;
		/// <summary>
		/// These inspector slots feed charaList in this order, and the list is indexed by the
		/// PLAYER_CHARACTER value cast to int.
		/// </summary>
		public Sprite spriteChara1 ;
		public Sprite spriteChara2 ;
		public Sprite spriteChara3 ;

		/// <summary>
		/// Built in Awake so it is ready when Start indexes it; a current character whose int value
		/// is outside 0 to 3 throws IndexOutOfRangeException there.
		/// </summary>
		private Sprite[] charaList ;
		private SpriteRenderer rendererSelectedChara ;

		//-----------------------------------------------------------
		// ■ SEID
		public enum SE_ID
		{
			NONE = -1,

			START = 0,
			/// <summary>
			/// START and CommonSubmit share the value 0, so START marks the first id rather than a
			/// separate sound.
			/// </summary>
			CommonSubmit = 0,
			CommonCancel = 1,
			CommonSubmitStrong = 2,
			
			NUM,
		}

		//-----------------------------------------------------------
		// ■ BGMID
		public enum BGM_ID
		{
			NONE = -1,

			START = 0,
			/// <summary>
			/// Registered in _LoadSound under this id and played on BGM channel 0 in Start.
			/// </summary>
			Home = 0,			
			NUM,
		}		

		//-----------------------------------------------------------
		// ■ボタンIDの管理
		enum eButton : int
		{
			/// <summary>
			/// _ButtonCallback casts the int id it receives to this enum, so the values must line
			/// up with the ids the buttons report.
			/// </summary>
			None = -1, 
			Back = 0,
			CustomizeAttack,
			CustomizeSpecial,
			Battle,
			Review,
			CharaSelect,
			Tweet2,
			App,
			ParamReset,
			Info,
			Num,

			/// <summary>
			/// The dialog callbacks cast their id to eButton too, so yes and no answers arrive as
			/// 101 and 102, kept apart from the screen button range that ends at Num.
			/// </summary>
			Dialog_YesNo_Yes = 101,
			Dialog_YesNo_No = 102,
		}
		
		//-----------------------------------------------------------
		// ■ステップ管理
		private enum STEP : int
		{
			NONE = -1,
			START = 0,
			WAIT = 1,
			NUM
		}
		/// <summary>
		/// Update moves NONE to START to WAIT on successive main-mode frames and then stays in
		/// WAIT.
		/// </summary>
		private STEP step = STEP.NONE ;	


		//-----------------------------------------------------------
		// ■テキストメッシュID
		private enum TEXTMESH : int
		{
			NONE = -1,
			LV,
			HP1,
			HP2,
			SP,
			WINNUM,
			PARAM1,
			PARAM2,
			PARAM3,
			PARAM4,
			EXP,
			STAR,
			NUM
		}
		/// <summary>
		/// NONE is -1, so LV lands at index 0 and the array holds one slot for each of the eleven
		/// labels up to NUM.
		/// </summary>
		TextMesh[] tm_array = new TextMesh[(int)TEXTMESH.NUM];


		//-----------------------------------------------------------
		// ■ダイアログの質問種類
		private enum DIALOG_TYPE : int
		{
			/// <summary>
			/// _showDialog uses this value to choose both the dialog text and the callback that
			/// receives the answer.
			/// </summary>
			NONE = -1,
			Tweet1,
			Tweet2,
			AskReview,
			Info,
			NUM,
		}

		//-----------------------------------------------------------------
		public override void Awake () 
		{
			//-----------------------------------------------------------
			// ■ 画面デバッグログ初期化
			Debug_Log_OnScreen.Init();


			//-----------------------------------------------------------
			// ■ テキストメッシュ取得
			tm_array[(int)TEXTMESH.LV     ] = GameObject.Find("Text_LV"     ).GetComponent<TextMesh>() ;
			// Each name must match an active object in the scene. GameObject.Find returns null
			// otherwise, and the GetComponent call then throws.
			tm_array[(int)TEXTMESH.HP1    ] = GameObject.Find("Text_HP1"    ).GetComponent<TextMesh>() ;
			tm_array[(int)TEXTMESH.HP2    ] = GameObject.Find("Text_HP2"    ).GetComponent<TextMesh>() ;
			tm_array[(int)TEXTMESH.SP     ] = GameObject.Find("Text_SP"     ).GetComponent<TextMesh>() ;
			tm_array[(int)TEXTMESH.WINNUM ] = GameObject.Find("Text_WINNUM" ).GetComponent<TextMesh>() ;
			tm_array[(int)TEXTMESH.PARAM1 ] = GameObject.Find("Text_PARAM1" ).GetComponent<TextMesh>() ;
			tm_array[(int)TEXTMESH.PARAM2 ] = GameObject.Find("Text_PARAM2" ).GetComponent<TextMesh>() ;
			tm_array[(int)TEXTMESH.PARAM3 ] = GameObject.Find("Text_PARAM3" ).GetComponent<TextMesh>() ;
			tm_array[(int)TEXTMESH.PARAM4 ] = GameObject.Find("Text_PARAM4" ).GetComponent<TextMesh>() ;
			tm_array[(int)TEXTMESH.EXP	  ] = GameObject.Find("Text_EXP" ).GetComponent<TextMesh>() ;
			tm_array[(int)TEXTMESH.STAR	  ] = GameObject.Find("Text_STAR" ).GetComponent<TextMesh>();

			// Start later swaps this renderer's sprite to match the current character.
			rendererSelectedChara = GameObject.Find("SelectedChara").GetComponent<SpriteRenderer>() ;

			charaList = new Sprite[]
			{
				spriteChara0,
				spriteChara1,
				spriteChara2,
				spriteChara3,
			};


			// The base Awake runs only after the lookups, so everything Start reads is already in
			// place.
			base.Awake();
		}

		//-----------------------------------------------------------
		public override void Start () 
		{
			//-----------------------------------------------------------
			// ■ボタンイベント初期化
			this._InitBtn( "BtnBack", _ButtonCallback );
			// All buttons share one callback, and _ButtonCallback tells them apart by the id cast
			// to eButton.
			this._InitBtn( "BtnBattle", _ButtonCallback );
			this._InitBtn( "BtnReview", _ButtonCallback );
			this._InitBtn( "BtnCharaSelect", _ButtonCallback );
			this._InitBtn( "BtnTweet2", _ButtonCallback );
			this._InitBtn( "BtnApp", _ButtonCallback );

			this._InitBtn( "BtnParamReset", _ButtonCallback );

			UI.Button btn ;



			//-----------------------------------------------------------
			// ■ 「おすすめ」ボタン初期化
			btn= this._InitBtn( "BtnInfo", _ButtonCallback );



			//-----------------------------------------------------------
			// ■ 「ほかの人を使う」取得済み時、「おすすめ」ボタンを使用不可にする
			if( Data.PlayerDataManager.IsHaveAnotherCharacter  () ) 
			{
				// The button is hidden and made untouchable once the player already has another
				// character, since the Info dialog it opens is about getting a new fighter.
				btn .visible	= false ;
				btn .touchable  = false ;
			}





			//-----------------------------------------------------------
			Data.PLAYER_CHARACTER  pc 
				= Data.PlayerDataManager.GetCurrentPlayerCharacter();
			
			// The int value of pc picks the portrait; for example, value 2 shows spriteChara2.
			rendererSelectedChara.sprite 
				= charaList[(int)pc] ;


			//-----------------------------------------------------------
			// ■テキスト内容
			tm_array[(int)TEXTMESH.LV].text 
			= "LV" + Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).Level ;
			
			// With no initial SP, HP goes on the HP1 label and the HP2 and SP labels are blanked.
			// Otherwise HP moves to HP2 beside the SP label, e.g. InitSP 3 gives "SP+:3".
			if( Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).InitSP == 0)
			{
				tm_array[(int)TEXTMESH.HP1].text = 
					"HP:" + Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).MaxHP ;
				tm_array[(int)TEXTMESH.HP2].text = string.Empty;
				tm_array[(int)TEXTMESH.SP].text = string.Empty;
			}
			else
			{
				tm_array[(int)TEXTMESH.HP1].text = string.Empty;
				tm_array[(int)TEXTMESH.HP2].text = 
					"HP:" + Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).MaxHP ;
				tm_array[(int)TEXTMESH.SP].text  = 
					"SP+:" + Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).InitSP ;
			}

			// Shows total battles, then wins, e.g. 12 battles with 5 wins gives "12戦 5勝".
			tm_array[(int)TEXTMESH.WINNUM].text 
				= Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).BattleTotalNum + "戦 " + 
				  Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).BattleWinTotalNum + "勝";
			// Ability is indexed by ABILITY_TYPE, one label for each of POW, VIT, SPR and KAI.
			tm_array[(int)TEXTMESH.PARAM1].text = "ちから　　:" + 
				Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).Ability[(int)Data.ABILITY_TYPE.POW] ;
			tm_array[(int)TEXTMESH.PARAM2].text = "たいりょく:" + Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).Ability[(int)Data.ABILITY_TYPE.VIT] ;
			tm_array[(int)TEXTMESH.PARAM3].text = "せいしん　:" + Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).Ability[(int)Data.ABILITY_TYPE.SPR] ;
			tm_array[(int)TEXTMESH.PARAM4].text = "きあい　　:" + Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).Ability[(int)Data.ABILITY_TYPE.KAI] ;

			string	exp = string.Empty ;
			
			// A negative ExpForLevelUp is shown as "---". With Exp 40 the label reads "経験値 40 /
			// 100" for 100 and "経験値 40 / ---" for -1.
			if( Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).ExpForLevelUp >= 0 )
			{
				exp = string.Empty  + Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).ExpForLevelUp;
			}
			else
			{
				exp = "---" ;
			}
			
			tm_array[(int)TEXTMESH.EXP].text 
				=  "経験値 " 
					+ Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).Exp + " / "  
					+ exp;


			// Shows the total star count returned by GetTotalStarNum.
			tm_array[(int)TEXTMESH.STAR].text 
					= "★×" + Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).GetTotalStarNum();	




			//-----------------------------------------------------------
			//必殺技カスタマイズ、弱攻撃カスタマイズボタン
			UI.Button equipbtn = null;
			// Skills belong to the main fighter: its attack and special buttons show the equipped skills
			// and can be tapped.
			Data.SKILL_TYPE skillType = Data.SKILL_TYPE.NONE;
			string spriteName = string.Empty;
			// Only the main character gets its equipped skill art and tappable customize buttons;
			// every other character gets fixed per-character art.
			if( pc == Data.PLAYER_CHARACTER.MainChara )
			{
				// The attack button always gets art, with normal and pressed sprite names both
				// taken from SkillData for the equipped normal attack and loaded from the same
				// atlas.
				equipbtn = this._InitBtn( "BtnChangeAttack", _ButtonCallback );
				skillType = Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).EquippedNormalAttack;
				spriteName = Data.SkillData.GetInstance().GetCustomizeButtonSprite( skillType ) ;
				Debug_Log_OnScreen.PushLog("CustomBtnSpecialTexturePath:Designs/BoxCommon/Textures/nekopan_common_custom_btn_attack" , LOGOUTPUT ) ;
				Debug_Log_OnScreen.PushLog("textureName:" + spriteName, LOGOUTPUT);
				equipbtn.defaultSprite = 
					Draw.TextureResource.LoadAtlas( "Designs/BoxCommon/Textures/nekopan_common_custom_btn_attack"  , spriteName );
				
				spriteName 
					= Data.SkillData.GetInstance().GetCustomizeButtonPressedSprite( skillType ) ;
				equipbtn.pushedSprite  = 
					Draw.TextureResource.LoadAtlas( "Designs/BoxCommon/Textures/nekopan_common_custom_btn_attack", spriteName );




				equipbtn = this._InitBtn( "BtnChangeSpecial", _ButtonCallback );
				skillType = Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).EquippedSpecialAttack;
				// With no special equipped the special button keeps whatever sprites it already
				// has, but it is still wired and tappable.
				if( skillType != Data.SKILL_TYPE.NONE )
				{
					spriteName = Data.SkillData.GetInstance().GetCustomizeButtonSprite( skillType ) ;
					Debug_Log_OnScreen.PushLog("CustomBtnSpecialTexturePath:Designs/BoxCommon/Textures/nekopan_common_custom_btn_special" , LOGOUTPUT );
					Debug_Log_OnScreen.PushLog("textureName:" + spriteName, LOGOUTPUT );
					equipbtn.defaultSprite = 
						Draw.TextureResource.LoadAtlas(
						"Designs/BoxCommon/Textures/nekopan_common_custom_btn_special", spriteName );

					spriteName = Data.SkillData.GetInstance().GetCustomizeButtonPressedSprite( skillType ) ;
					Debug_Log_OnScreen.PushLog("textureName:" + spriteName, LOGOUTPUT );
					equipbtn.pushedSprite  = 
						Draw.TextureResource.LoadAtlas(
						"Designs/BoxCommon/Textures/nekopan_common_custom_btn_special", spriteName);
				}
			}
			else
			{
				equipbtn = this._InitBtn( "BtnChangeAttack", _ButtonCallback );
				// The sprite name is built from the character number, e.g. pc value 2 gives
				// "nekopan_common_custom_enemy_attack_2", and the same sprite is used for normal
				// and pressed states.
				spriteName = "nekopan_common_custom_enemy_attack_" + (int)pc ;
				equipbtn.defaultSprite = 
					Draw.TextureResource.LoadAtlas(
					"Designs/BoxCommon/Textures/nekopan_common_custom_enemy_attack", spriteName )  ;
				equipbtn.pushedSprite  = 
					Draw.TextureResource.LoadAtlas(
					"Designs/BoxCommon/Textures/nekopan_common_custom_enemy_attack", spriteName )  ;

				// Made untouchable so non-main characters cannot open the customize scene from
				// this button.
				equipbtn.touchable = false ;

				equipbtn = this._InitBtn( "BtnChangeSpecial", _ButtonCallback );
				spriteName = "nekopan_common_custom_enemy_special_" + (int)pc ;

				equipbtn.defaultSprite = 
					Draw.TextureResource.LoadAtlas(
					"Designs/BoxCommon/Textures/nekopan_common_custom_enemy_special", spriteName )  ;
				equipbtn.pushedSprite  = 
					Draw.TextureResource.LoadAtlas(
					"Designs/BoxCommon/Textures/nekopan_common_custom_enemy_special", spriteName )  ;

				// Same for the special button, so neither customize path can be reached for this
				// character.
				equipbtn.touchable = false ;

			}

			

			//-----------------------------------------------------------
			//	サウンド再生
			Debug_Log_OnScreen.PushLog("GetBGMState:" + m_AudioManager.GetBGMState(Lib.Audio.eBGMChannel.CH0) , LOGOUTPUT ) ;
			// BGM starts only when channel 0 is stopped, so a home track that is already playing
			// is not restarted.
			if( m_AudioManager.GetBGMState(Lib.Audio.eBGMChannel.CH0) == Lib.Audio.eState.Stop )
			{
				// Fades in over 0.7 seconds, loops, and plays at half volume.
				Lib.Audio.stOption option = Lib.Audio.stOption.BGMDefault();
				option.m_FadeInTime 		= 0.7f ;
				option.m_bLoop 				= true ;
				option.m_Volume				= 0.5f ;
				m_AudioManager.PlayBGM( (int)BGM_ID.Home ,
				                       Lib.Audio.eBGMChannel.CH0, option );
			}


			//-----------------------------------------------------------
			//	アスクレビュー表示
			_showAskReview();


			//-----------------------------------------------------------
			//	インフォメーション表示		
			GetComponent<TALNOVIO.InfoPopup.InformationControl>().
				ShowInformation(TALNOVIO.InfoPopup.InformationControl.AlreadyReadNum) ;

			// GetInstance returns a GameObject; when it is null, _Analyzer stays null and
			// analytics are skipped.
			analyzeObj = Analyze.PlayerAnalyzer.GetInstance () ;
			if( analyzeObj != null )
			{
				_Analyzer = analyzeObj.GetComponent<Analyze.PlayerAnalyzer>();
			}
			// The base Start runs last, after buttons, labels, sound and popups are set up.
			base.Start();
		}

		//-----------------------------------------------------------------
		public override void Update () 
		{
			// The base update runs every frame, even when the step logic below is skipped outside
			// main mode.
			base.Update();
			if( IsMainMode() == false ){return;}

			switch( step )
			{
				//-----------------------------------------------------------
				case STEP.NONE:
					step = STEP.START ;
				
					break ;

				//-----------------------------------------------------------
				case STEP.START:
					step = STEP.WAIT ;
					break ;
				
				//-----------------------------------------------------------
				case STEP.WAIT:
					break ;
				//-----------------------------------------------------------
			}
		}

		//-----------------------------------------------------------------
		public override void OnDestroy () 
		{
			base.OnDestroy();
		}
		protected override void OnApplicationQuit()
		{
			base.OnApplicationQuit();
		}

		//-----------------------------------------------------------------
		protected override void _LoadSound()
		{
			// The ids registered here are the ones PlayBGM and PlaySE use later, and _UnloadSound
			// must release the same ones.
			m_AudioManager.RegistBGM( (int)BGM_ID.Home, null, "BGM/HomeBGM" );

			m_AudioManager.RegistSE( (int)SE_ID.CommonSubmit , null, "SE/Common/Common00" );
			m_AudioManager.RegistSE( (int)SE_ID.CommonCancel , null, "SE/Common/Common01" );
		}

		//-----------------------------------------------------------------
		protected override void _UnloadSound()
		{
			m_AudioManager.UnregistBGM( (int)BGM_ID.Home );

			m_AudioManager.UnregistSE( (int)SE_ID.CommonSubmit );
			m_AudioManager.UnregistSE( (int)SE_ID.CommonCancel );
		}

		//-----------------------------------------------------------------
		protected override void _GoNextScene( string nextSceneName )
		{
			// Passes straight to the base scene change, with no extra work on this screen.
			base._GoNextScene(nextSceneName);
		}

		//-----------------------------------------------------------
		//	ダイアログ表示
		private void _showDialog( DIALOG_TYPE type )
		{
			string text = string.Empty ;

			// ダイアログマネージャー取得
			GameObject	DialogManagerObj ;
			// The manager is looked up by name on each call; if it is missing, no dialog opens and
			// no answer callback ever runs.
			DialogManagerObj	= GameObject.Find( "DialogManager" );
			
			if( DialogManagerObj != null )
			{
				//-----------------------------------
				// ■ Tweet１
				if( type == DIALOG_TYPE.Tweet1 )
				{
					// The types are checked with separate ifs, and only one can match, so each
					// call builds at most one dialog.
					text = TweetDialogText01 + TweetDialogCaution ;



					//-----------------------------------
					// ■ 気力チャージサービス中のキャプション追加
					if ( Data.StaminaData.GetInstance().CheckStaminaService 
						( Data.StaminaData.SERVICE_TYPE.DAILY_TWEET ) )
					{
						text += TweetDialogServiceText;
					}


					// A YESNO_ENQUETE dialog, whose answer reaches _TweetDialogCallback01 and from
					// there the shared tweet handler.
					DialogManagerObj.GetComponent<DialogManager>().Generate( 
					DialogManager.DIALOG_TYPE.YESNO_ENQUETE, text, _TweetDialogCallback01 );




				}

				//-----------------------------------
				// ■ Tweet２
				if( type == DIALOG_TYPE.Tweet2)
				{
					text = TweetDialogText02 + TweetDialogCaution ;



					//-----------------------------------
					// ■ 気力チャージサービス中のキャプション追加
					if ( Data.StaminaData.GetInstance().CheckStaminaService 
						( Data.StaminaData.SERVICE_TYPE.DAILY_TWEET ) )
					{
						text += TweetDialogServiceText;
					}


					DialogManagerObj.GetComponent<DialogManager>().Generate( 
					DialogManager.DIALOG_TYPE.YESNO_ENQUETE, text, _TweetDialogCallback02 );
				}

				//-----------------------------------
				// ■ AskReview
				if( type == DIALOG_TYPE.AskReview)
				{
					text = AskReviewDialog ;
					// Both the automatic prompt and the Review button open this same dialog,
					// answered in _AskReviewDialogCallback.
					DialogManagerObj.GetComponent<DialogManager>().Generate( 
					DialogManager.DIALOG_TYPE.YESNO_ASK_REVIEW, text, _AskReviewDialogCallback );
				}


				//-----------------------------------
				// ■ Info
				if( type == DIALOG_TYPE.Info)
				{
					text = InfoDialogText_AnotherFighter ;
					// An OK-only dialog; its answer just plays a sound in _InfoDialogCallback.
					DialogManagerObj.GetComponent<DialogManager>().Generate( 
					DialogManager.DIALOG_TYPE.OK_NORMAL, text, _InfoDialogCallback );
				}




			}
		}


	
		//-----------------------------------------------------------
		private void _showAskReview()
		{
			// Each course asks once, and only when its clear count is exactly 1 and its event flag
			// is unset. The flag is then set, so a first light-course clear asks once and never
			// again, while a count already past 1 without the flag never asks.
			bool ask = false ;
			if( Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).
				GetEventCheck( Data.EVENT_TYPE.AskReview_LightCourse )  == false 
				&& Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).
				CourseClearNum[(int)Data.COURSE_TYPE.LIGHT] == 1)
			{	
				ask = true ;
				Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).
					SetEventCheckedFlag(Data.EVENT_TYPE.AskReview_LightCourse );
			}
			if( Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).
				GetEventCheck( Data.EVENT_TYPE.AskReview_MiddleCourse )  == false 
				&& Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).
				CourseClearNum[(int)Data.COURSE_TYPE.MIDDLE] == 1)
			{	
				ask = true ;	
				Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).
					SetEventCheckedFlag(Data.EVENT_TYPE.AskReview_MiddleCourse );
			}
			if( Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).
				GetEventCheck( Data.EVENT_TYPE.AskReview_HeavyCourse )  == false 
				&& Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).
				CourseClearNum[(int)Data.COURSE_TYPE.HEAVY] == 1)
			{	
				ask = true ;	
				Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).
					SetEventCheckedFlag(Data.EVENT_TYPE.AskReview_HeavyCourse );
			}

			// If several courses qualify together, only one dialog opens, but all their flags are
			// set.
			if( ask )
			{
				_showDialog( DIALOG_TYPE.AskReview ) ;
				// Saving right after setting the flags keeps them after a restart, so the prompt
				// is not repeated.
				Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).PlayerDataSave();
			}
			
		}

		//-----------------------------------------------------------
		//	ボタンCB
		private void _ButtonCallback( int id )
		{
			// Presses are ignored until the base scene reports main mode.
			if( IsMainMode() == false ){return;}

			eButton btn = (eButton)id ;

			switch( btn )
			{
				//---------------------------------------------
				//	戻る
				case eButton.Back:
				{
					//SE再生
					m_AudioManager.PlaySE( (int)SE_ID.CommonCancel ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );
					// All BGM is stopped before going back to the title, since the home track
					// loops.
					m_AudioManager.StopBGM(Lib.Audio.eBGMChannel.All  );
					_GoNextScene("BoxingTitle") ;
				}
				break ;

				//---------------------------------------------
				//技カスタマイズ
				case eButton.CustomizeAttack:
				case eButton.CustomizeSpecial:
				{
					//SE再生
					m_AudioManager.PlaySE( (int)SE_ID.CommonSubmit ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );
					// The customize scene reads this static start panel once it loads, so it must
					// be set before _GoNextScene.
					if( btn == eButton.CustomizeSpecial )
					{
						BoxCustomize.CustomizeScene.SetStartPanelType( BoxCustomize.CustomizeScene.PANELTYPE.SPECIAL ) ;
					}
					else
					{
						BoxCustomize.CustomizeScene.SetStartPanelType( BoxCustomize.CustomizeScene.PANELTYPE.ATTACK ) ;					
					}

					_GoNextScene("BoxingCustomize") ;
				}
				break ;
				
				//---------------------------------------------
				//	しあいスタート
				case eButton.Battle:
				{
					//SE再生
					m_AudioManager.PlaySE( (int)SE_ID.CommonSubmit ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );

					_GoNextScene("BoxingCourse") ;
				}
				break ;

				//---------------------------------------------
				//	レビュー
				case eButton.Review:
				{
					//SE再生
					m_AudioManager.PlaySE( (int)SE_ID.CommonSubmit ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );

					// レビュー依頼
					_showDialog( DIALOG_TYPE.AskReview );
										
					//-----------------------------------------------------------
					//	分析用
					if( _Analyzer != null )
					{
						// Every analytics event is wrapped in PostStart and PostEnd around a
						// single PostEvent.
						_Analyzer.PostStart () ;
						_Analyzer.PostEvent
							( Analyze.eEventType.Operation,
							 	  Analyze.eEventSubType.HomeScene,
							 	  Analyze.eEventLabelType.Btn_AskReview);
						_Analyzer.PostEnd () ;
					}


				}
				break ;			
				//---------------------------------------------
				//	キャラセレクトへ
				case eButton.CharaSelect:
				{
					//SE再生

					m_AudioManager.PlaySE( (int)SE_ID.CommonSubmit ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );
					_GoNextScene("BoxingCharaSelect") ;


				}
				break ;

				//---------------------------------------------
				//	ツイート２へ
				case eButton.Tweet2:
				{
					//SE再生

					m_AudioManager.PlaySE( (int)SE_ID.CommonSubmit ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );
					// Only the Tweet2 dialog is reachable from a button here.
					_showDialog( DIALOG_TYPE.Tweet2 ) ;


					//-----------------------------------------------------------
					//	分析用
					if( _Analyzer != null )
					{
						_Analyzer.PostStart () ;
						_Analyzer.PostEvent
							( Analyze.eEventType.Operation,
							 	  Analyze.eEventSubType.HomeScene,
							 	  Analyze.eEventLabelType.Btn_Tweet2);
						_Analyzer.PostEnd () ;
					}

				}
				break ;
				
				//---------------------------------------------
				//アプリ
				case eButton.App:
				{
					//SE再生

					m_AudioManager.PlaySE( (int)SE_ID.CommonSubmit ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );

					GameObject	ExternalAdManager = GameObject.Find("ExternalAdManager") ;
					if( ExternalAdManager != null )
					{
						Application.OpenURL("https://play.google.com/store/apps/developer?id=Renvevia.inc");
					}
					else
					{
						Application.OpenURL("https://play.google.com/store/apps/developer?id=Renvevia.inc");
					}


					//-----------------------------------------------------------
					//	分析用
					if( _Analyzer != null )
					{
						// Logged with the Btn_AnotherApp label under the HomeScene subtype.
						_Analyzer.PostStart () ;
						_Analyzer.PostEvent
							( Analyze.eEventType.Operation,
								Analyze.eEventSubType.HomeScene,
								Analyze.eEventLabelType.Btn_AnotherApp);
						_Analyzer.PostEnd () ;
					}

				}
				break ;			
				//---------------------------------------------
				//_ポイントをリセットしていいか画面へ
				case eButton.ParamReset:
				{
					m_AudioManager.PlaySE( (int)SE_ID.CommonSubmit ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );
					
					// The reset screen is a separate scene; no data changes here.
					_GoNextScene("BoxingParamReset") ;
				}
				break ;

				//---------------------------------------------
				//Info
				case eButton.Info:
				{
					m_AudioManager.PlaySE( (int)SE_ID.CommonSubmit ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );					
					// The Info button is hidden in Start once another character is owned, so this
					// branch runs only before that.
					_showDialog( DIALOG_TYPE.Info ) ;
				}
				break ;
				//---------------------------------------------

			}
		}
	
		//-----------------------------------------------------------
		//	ダイアログCB(ツイート１、２共通)
		private void _DialogCallbackCore_Tweet( DIALOG_TYPE type,  int id )
		{
			// Dialog answers are dropped while the scene is not in main mode, like button presses.
			if( IsMainMode() == false ){return;}


			eButton btn = (eButton)id ;
			string text = string.Empty ;
			
			// The type picks the tweet body; any other type leaves text empty.
			switch( type )
			{
				case DIALOG_TYPE.Tweet1:
					text = Tweet01;
				break;
				case DIALOG_TYPE.Tweet2:
					text = Tweet02 ;
				break ;
			}

			// Only Dialog_YesNo_Yes opens the Twitter share intent; No only plays the cancel
			// sound.
			switch( btn )
			{
				//---------------------------------------------
				//	はい
				case eButton.Dialog_YesNo_Yes:
				{
					//SE再生

					m_AudioManager.PlaySE( (int)SE_ID.CommonSubmit ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );
					
					
					// Build the Tweet share intent to publish on Twitter.
					string tweetShareIntentUrl 
						= "https://twitter.com/intent/tweet?text=" 
							+ System.Uri.EscapeDataString( text ) ;
					
					// The share URL opens in the browser whether or not the stamina service
					// applies.
					Debug.Log("Open Tweet Share intent");
					
					// Launch browser with the Twitter Share Intent.
					Application.OpenURL(tweetShareIntentUrl);

					// 気力チャージサービスを終了する
					if( Data.StaminaData.GetInstance().CheckStaminaService 
					   ( Data.StaminaData.SERVICE_TYPE.DAILY_TWEET ))
					{
						// UpStaminaService and the save run only on Yes, and only while the
						// DAILY_TWEET check still passes, so the service is used up once the share
						// opens.
						Data.StaminaData.GetInstance().UpStaminaService
							( Data.StaminaData.SERVICE_TYPE.DAILY_TWEET );
						Data.PlayerDataManager.GetDataInstance
							( Data.PLAYER_CHARACTER.NONE ).PlayerDataSave();
					}
				}
				break ;
				
				//---------------------------------------------
				//	いいえ
				case eButton.Dialog_YesNo_No:
				{
					//SE再生
					
					m_AudioManager.PlaySE( (int)SE_ID.CommonCancel ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );
				}
				break ;
			}			
		}

		//-----------------------------------------------------------
		private void _TweetDialogCallback01( int id )
		{
			// These two wrappers bind the dialog type, since the dialog callback passes only the
			// button id.
			_DialogCallbackCore_Tweet( DIALOG_TYPE.Tweet1, id ) ;
		}
		private void _TweetDialogCallback02( int id )
		{
			_DialogCallbackCore_Tweet( DIALOG_TYPE.Tweet2, id ) ;
		}
		//-----------------------------------------------------------
		private void _AskReviewDialogCallback( int id )
		{
			if( IsMainMode() == false ){return;}


			// A Yes opens the store review page and a No only plays the cancel sound; neither
			// changes the ask-review flags.
			eButton btn = (eButton)id ;
			
			switch( btn )
			{
				//---------------------------------------------
				//	はい
				case eButton.Dialog_YesNo_Yes:
				{
					//SE再生
					
					m_AudioManager.PlaySE( (int)SE_ID.CommonSubmit ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );
					
					// 評価するのに渡す
					Application.OpenURL( ReviewURL );
					

				}
				break ;
				
				//---------------------------------------------
				//	いいえ
				case eButton.Dialog_YesNo_No:
				{
					//SE再生
					
					m_AudioManager.PlaySE( (int)SE_ID.CommonCancel ,
					                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );

				}
				break ;
			}			
		}
		//-----------------------------------------------------------
		//	ダイアログCB(インフォ)
		private void _InfoDialogCallback( int id )
		{
			//SE再生
			
			m_AudioManager.PlaySE( (int)SE_ID.CommonSubmit ,
			                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );
			
		}
	}
}
