/*
 * Runs the course-select screen, where the player switches between courses, picks one of four
 * stages, and may watch a rewarded video ad before a battle. Start finds the scene objects and
 * wires the buttons and flick areas to one shared button callback, then draws the screen for the
 * static displayCourse. Switching course only changes displayCourse and sets a flag, and Update
 * redraws on its next WAIT frame. A stage press goes through a stamina check and a confirm dialog,
 * and may go on to an ad offer. Each of those paths ends in _startGame, which reads the course and
 * stage stored in the reserved fields.
 */
using UnityEngine;
using Data;
using static Lib.Audio;
using System;
using GoogleMobileAds.Api;
namespace BoxCourse
{
	/// <summary>
	/// Scene controller for course and stage selection; the base SceneBase supplies m_AudioManager,
	/// IsMainMode and _GoNextScene.
	/// </summary>
	public class CourseScene : Scene.SceneBase
	{
		private const bool LOGOUTPUT = false;

		// メッセージ
		private const string StaminaHelp_Beginner		= "（気力消費なし！）"; 
		/// <summary>
		/// The confirm dialog joins these pieces: course and stage line, this question, then either
		/// the no-stamina note or Ahead + needed amount + Behind.
		/// </summary>
		private const string BattleStartText			= "このステージに挑む？\n";
		private const string BattleStartText_UseNoStamina 		= "<color=#202080>（気力は減らないよ）</color>";
		private const string BattleStartText_UseStamina_Ahead 	= "<color=#802020>（バトルごとに気力が"; 		
		private const string BattleStartText_UseStamina_Behind 	= "必要だよ）</color>"; 
		
		/// <summary>
		/// Update steps through NONE and START on one frame each, then stays in WAIT, where
		/// deferred redraws run.
		/// </summary>
		private enum STEP
		{
			NONE = -1,
			START,
			WAIT,
			NUM
		}

		/// <summary>
		/// IDs passed to _ButtonCallback; stage buttons get GoStage1 to GoStage4 through SetBtnID,
		/// so these values and the switch cases must stay in step.
		/// </summary>
		private enum eButton{
			None = -1,
			Back = 0,
			NextCourse,	
			PrevCourse,
			GoStage1,
			GoStage2,
			GoStage3,
			GoStage4,
			Num
		}

		/// <summary>
		/// Indexes into StageBtnCtrl_array only; the callback ID comes from eButton instead.
		/// </summary>
		private enum StageBtnController
		{
			None = -1,
			GoStage1 = 0,
			GoStage2,
			GoStage3,
			GoStage4,
			Num
		}

		private enum FlickBtnController
		{
			None = -1,
			NextCourse = 0,
			PrevCourse,
			Num
		}

		/// <summary>
		/// CommonSubmit shares START's value, so _LoadSound registers IDs from START upward.
		/// </summary>
		public enum SE_ID
		{
			NONE = -1,
			START = 0,
			CommonSubmit = START,
			CommonCancel,
			CommonSubmitStrong,
			Info,
			NUM,
		}
		
		/// <summary>
		/// Indexes into tm_array, which is sized by NUM, so a new entry here needs a matching Find
		/// in Start.
		/// </summary>
		private enum TEXTMESH
		{
			NONE = -1,
			GuideL1, // ゲーム概要
			GuideL2,
			GuideL3,
			StaminaHelp,
			NUM,
		}

		/// <summary>
		/// Each guide array holds exactly three lines, one per GuideL1 to GuideL3 text mesh, as
		/// read in _SetGuideTxt.
		/// </summary>
		private static readonly string[] TEXT_GUIDE_CAT_1 = new string[]
		{
			"挑戦するステージを選ぼう！",
			"バトルに勝つと",
			"次のステージに進めるよ"
		};

		private static readonly string[] TEXT_GUIDE_CAT_2 = new string[]
		{
			"ボスステージが出現したよ！",
			"ボスに勝ったら",
			"次のコースがオープンするよ"
		};

		/// <summary>
		/// The empty first line is replaced at runtime by the star count in _SetGuideTxt. That
		/// write goes into this static array itself.
		/// </summary>
		private static readonly string[] TEXT_GUIDE_CAT_3 = new string[]
		{
			string.Empty,
			"新しいスキルが",
			"ゲットできるみたいだよ"
		};

		private static readonly string[] TEXT_GUIDE_CAT_4 = new string[]
		{
			"たくさん遊んでくれて",
			"ありがとう！",
			"（新スキルはもうないけど…）"
		};

		private static readonly string[] TEXT_GUIDE_FOX_1 = new string[]
		{
			"挑戦するステージを選ぼう！",
			"バトルに勝つと",
			"次のステージに進めるよ"
		};

		private static readonly string[] TEXT_GUIDE_COW_1 = new string[]
		{
			"挑戦するステージを選ぼう！",
			"バトルに勝つと",
			"次のステージに進めるよ"
		};

		private static readonly string[] TEXT_GUIDE_PENGUIN_1 = new string[]
		{
			"挑戦するステージを選ぼう！",
			"バトルに勝つと",
			"次のステージに進めるよ"
		};
		
		// アドモブ可能判定フラグ
		private bool IsAdMovieLoaded = false;
		private const string appId 			= "YOUR_ADMOB_APP_ID";

		// 広告再生ユニットID
		private const string adRewardUnitID = "YOUR_ADMOB_REWARD_UNIT_ID";


		/// <summary>
		/// Starts at NONE so the first Update moves it to START.
		/// </summary>
		private STEP step = STEP.NONE;
		private UnityEngine.TextMesh[] tm_array = new UnityEngine.TextMesh[(int)TEXTMESH.NUM];
		private StageButtonControl[] StageBtnCtrl_array = new StageButtonControl[(int)StageBtnController.Num];
		private Common.Flick[] Flick_array = new Common.Flick[(int)FlickBtnController.Num];
		private GameObject _dialogMgr = null;
		/// <summary>
		/// Static, so the shown course carries over when the scene is loaded again;
		/// ResetSelectedCource sets it back to BEGINNER.
		/// </summary>
		private static COURSE_TYPE displayCourse = COURSE_TYPE.BEGINNER;
		/// <summary>
		/// Course and stage held between the confirm dialog and _startGame across several dialog
		/// callbacks; NONE means nothing is reserved.
		/// </summary>
		private COURSE_TYPE _reservedChallengeCourse = COURSE_TYPE.NONE;
		private STAGE_TYPE  _reservedChallengeStage  = STAGE_TYPE.NONE;

		/// <summary>
		/// Set by the course-move methods and cleared by Update after the redraw; while true,
		/// further moves are ignored.
		/// </summary>
		private bool _DoSetAllParts = false;

		// 動画広告関係
		private RewardBasedVideoAd rewardBasedVideo;

		// キャラ画像挿げ替え関連
		public Sprite _spriteChara0 = null;
		public Sprite _spriteChara1 = null;
		public Sprite _spriteChara2 = null; 
		public Sprite _spriteChara3 = null; 

		/// <summary>
		/// Indexed by the integer value of the current PLAYER_CHARACTER, so the four sprite fields
		/// must follow that enum's order.
		/// </summary>
		private Sprite[] _arrayChara = null;
		private SpriteRenderer _rendererSelectedChara = null;
		
		/// <summary>
		/// The renderer lookup and sprite array are built before base.Awake, so they exist by the
		/// time Start indexes them.
		/// </summary>
		public override void Awake ()
		{
			Debug_Log_OnScreen.Init();

			// 差し替える画像設定
			_rendererSelectedChara = UnityEngine.GameObject.Find("SelectedChara").GetComponent<SpriteRenderer> ();
			_arrayChara = new Sprite[]
			{
				_spriteChara0,
				_spriteChara1,
				_spriteChara2,
				_spriteChara3
			};
			
			base.Awake ();
		}
		
		/// <summary>
		/// The order matters: the text meshes, flick components and stage button controllers must
		/// be in their arrays before _SetAllParts reads them.
		/// </summary>
		public override void Start ()
		{	
			AdMovieInitialize ();

			tm_array [(int)TEXTMESH.GuideL1] = UnityEngine.GameObject.Find ("Text/Guide1").GetComponent<TextMesh> ();
			tm_array [(int)TEXTMESH.GuideL2] = UnityEngine.GameObject.Find ("Text/Guide2").GetComponent<TextMesh> ();
			tm_array [(int)TEXTMESH.GuideL3] = UnityEngine.GameObject.Find ("Text/Guide3").GetComponent<TextMesh> ();
			tm_array [(int)TEXTMESH.StaminaHelp] = UnityEngine.GameObject.Find ("Text/StaminaHelp").GetComponent<TextMesh> ();

			// ボタンコントロールクラスを割り当てる
			_InitBtn ("BtnBack", new UI.Button.PushedCallback(_ButtonCallback));
			// Both arrow buttons take the same callback; the button component's own ID picks
			// NextCourse or PrevCourse.
			_InitBtn("Btn/BtnNextCourseBase/BtnCourse", new UI.Button.PushedCallback(this._ButtonCallback));
			_InitBtn("Btn/BtnPrevCourseBase/BtnCourse", new UI.Button.PushedCallback(this._ButtonCallback));

			// 選択中のキャラをセット
			Data.PLAYER_CHARACTER current_player_chara = Data.PlayerDataManager.GetCurrentPlayerCharacter();
			// Throws if the character value falls outside the four sprites, for example NONE at
			// -1.
			_rendererSelectedChara.sprite = _arrayChara[(int)current_player_chara];
			 
			// フリック関連
			Flick_array[(int)FlickBtnController.NextCourse] 	= UnityEngine.GameObject.Find("Btn/BtnNextCourseBase").GetComponent<Common.Flick>();
			Flick_array[(int)FlickBtnController.PrevCourse]		= UnityEngine.GameObject.Find("Btn/BtnPrevCourseBase").GetComponent<Common.Flick>();
			
			// フリックに方向とコールバックを登録
			Flick_array[(int)FlickBtnController.NextCourse].SetCallback	(270, this._FlickCallback_Next);
			Flick_array[(int)FlickBtnController.PrevCourse].SetCallback	(90, this._FlickCallback_Prev);

			// ポップアップ全般管理クラスの取得
			_dialogMgr = GameObject.Find("DialogManager");

			// 関数呼んで、ステージ選択ボタンコントローラーを準備
			StageBtnCtrl_array[(int)StageBtnController.GoStage1]	 = UnityEngine.GameObject.Find("Btn/BtnStage1/BtnSet").GetComponent<StageButtonControl>();
			StageBtnCtrl_array[(int)StageBtnController.GoStage2]	 = UnityEngine.GameObject.Find("Btn/BtnStage2/BtnSet").GetComponent<StageButtonControl>();
			StageBtnCtrl_array[(int)StageBtnController.GoStage3]	 = UnityEngine.GameObject.Find("Btn/BtnStage3/BtnSet").GetComponent<StageButtonControl>();
			StageBtnCtrl_array[(int)StageBtnController.GoStage4]	 = UnityEngine.GameObject.Find("Btn/BtnStage4/BtnSet").GetComponent<StageButtonControl>();

			// ステージボタンごとにボタンIDをセットしておく
			StageBtnCtrl_array[(int)StageBtnController.GoStage1].SetBtnID((int)eButton.GoStage1);
			StageBtnCtrl_array[(int)StageBtnController.GoStage2].SetBtnID((int)eButton.GoStage2);
			StageBtnCtrl_array[(int)StageBtnController.GoStage3].SetBtnID((int)eButton.GoStage3);
			StageBtnCtrl_array[(int)StageBtnController.GoStage4].SetBtnID((int)eButton.GoStage4);

			// ステージボタンごとにボタンのコールバックを登録
			StageBtnCtrl_array[(int)StageBtnController.GoStage1].SetBtnCallback(this._ButtonCallback);
			StageBtnCtrl_array[(int)StageBtnController.GoStage2].SetBtnCallback(this._ButtonCallback);
			StageBtnCtrl_array[(int)StageBtnController.GoStage3].SetBtnCallback(this._ButtonCallback);
			StageBtnCtrl_array[(int)StageBtnController.GoStage4].SetBtnCallback(this._ButtonCallback);
			// Draws the screen for whatever course was shown last time, because displayCourse is
			// static.
			_SetAllParts (displayCourse);

			// Guide text is set once here; course switching does not call it again.
			_SetGuideTxt ();

			base.Start ();
		}

		/// <summary>
		/// Initializes the ads SDK, subscribes the four ad events and requests one rewarded video.
		/// Only OnAdLoaded makes Show reachable in _PlayMoviePU_CB.
		/// </summary>
		private void AdMovieInitialize()
		{
			Debug.Log ("AdMovieInitialize");
			// 動画広告関連
			MobileAds.Initialize (appId);
			// RewardBasedVideoのインスタンスを取得
			rewardBasedVideo = RewardBasedVideoAd.Instance;
			
			// 広告のイベントを登録
			rewardBasedVideo.OnAdFailedToLoad 	+= RewardBasedVideo_OnAdFailedToLoad;
			rewardBasedVideo.OnAdRewarded 		+= RewardBasedVideo_OnAdRewarded;
			rewardBasedVideo.OnAdClosed 		+= RewardBasedVideo_OnAdClosed;
			// 読み込みが完了した時
			rewardBasedVideo.OnAdLoaded 		+= RewardBasedVideo_OnAdLoaded;

			AdRequest request = new AdRequest.Builder ().Build ();	
			
			if (rewardBasedVideo != null) {
				rewardBasedVideo.LoadAd (request, adRewardUnitID);
			}
		}
		
		/// <summary>
		/// Sets the flag that _PlayMoviePU_CB checks before calling Show.
		/// </summary>
		private void RewardBasedVideo_OnAdLoaded (object sender, System.EventArgs e)
		{
			Debug.Log ("CourseScene : AdMovie Loaded.");
			// 広告が読み込まれたのでフラグを切り替える
			IsAdMovieLoaded = true;
		}
		
		/// <summary>
		/// Runs after the user earns the reward. It turns on a stat boost, shows a dialog naming
		/// the boosted stat, and the dialog's OK handler starts the battle.
		/// </summary>
		private void RewardBasedVideo_OnAdRewarded (object sender, GoogleMobileAds.Api.Reward e)
		{
			Debug.Log ("CourseScene : Complete Ad Movie Rewarded");

			// CM鑑賞したプレイヤーのデータをインスタンス取得
			PlayerData pd = Data.PlayerDataManager.GetDataInstance (Data.PLAYER_CHARACTER.NONE);

			// BoostParamOn returns which ability was raised, and that ability gives the name shown
			// in the dialog.
			ABILITY_TYPE bonusType = pd.BoostParamOn ();
			string paramName = pd.GetPlayerParamName (bonusType);

			// With no dialog manager, no dialog appears and _startGame is not reached along this
			// path.
			if (null != _dialogMgr)
			{
				// 休憩して回復しました！
				string restTxt = "ゆっくり休息して\n" +
								"<color=#ff4324>" + paramName + "</color>" +
								"が大幅アップしたよ！\n" + 
								"<color=#803939>" + 
								"（次のバトルだけ有効だよ）" + 
								"</color>";
				
				// 休息後のコールバック
				_dialogMgr.GetComponent<DialogManager>().Generate(DialogManager.DIALOG_TYPE.OK_NORMAL, restTxt , _AfterPlayMoviePU_CB);
			}
		}

		/// <summary>
		/// Leaves the flag false, so choosing to watch falls back to starting the battle straight
		/// away.
		/// </summary>
		private void RewardBasedVideo_OnAdFailedToLoad (object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs e)
		{
			Debug.Log ("CourseScene : Failed load AdMovie");
			IsAdMovieLoaded = false;
		}
		
		private void RewardBasedVideo_OnAdClosed (object sender, System.EventArgs e)
		{
			Debug.Log ("CourseScene : OnAdClosed AdMovie");
		}


		
		/// <summary>
		/// base.Update runs first. Step and redraw work only happens while IsMainMode is true, so
		/// it pauses during scene transition effects.
		/// </summary>
		public override void Update ()
		{
			// ロード処理を行う
			base.Update ();

			// 界遷移SEエフェクト中なら、処理をスキップ
			if (IsMainMode () == false) {
				return;
			}

			switch (step) {
			case STEP.NONE:
				step = STEP.START;
				break;
			case STEP.START:		// ロード開始
				step = STEP.WAIT;
				break;
			case STEP.WAIT:			// ロード処理待ち
				
				// 画面描画だけ切り替えておく
				// 画像の差し替えみたいなのは、直接呼んじゃだめみたい。
				if( true == _DoSetAllParts ){
					// Redraw here covers every course switch; the move methods only raise the
					// flag.
					_SetAllParts (displayCourse);
					_DoSetAllParts = false;
				}
				break;
			default:
				break;
			}
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();
		}

		protected override void OnApplicationQuit ()
		{
			base.OnApplicationQuit ();
		}
		
		/// <summary>
		/// Registers the four sound effects under SE_ID values; _UnloadSound releases the same four
		/// IDs.
		/// </summary>
		protected override void _LoadSound ()
		{
			// infoSE の初期化
			m_AudioManager.RegistSE (
				(int)SE_ID.CommonSubmit,
				null,
				"SE/Common/Common00"
				);
			
			m_AudioManager.RegistSE (
				(int)SE_ID.CommonCancel,
				null,
				"SE/Common/Common01"
				);
			
			m_AudioManager.RegistSE (
				(int)SE_ID.CommonSubmitStrong,
				null,
				"SE/Common/Common03"
				);
			
			m_AudioManager.RegistSE (
				(int)SE_ID.Info,
				null,
				"SE/Result/Result02"
				);
		}
		
		protected override void _UnloadSound ()
		{
			// infoSE の解放
			m_AudioManager.UnregistSE ((int)SE_ID.CommonSubmit);
			m_AudioManager.UnregistSE ((int)SE_ID.CommonCancel);
			m_AudioManager.UnregistSE ((int)SE_ID.CommonSubmitStrong);
			m_AudioManager.UnregistSE ((int)SE_ID.Info);
		}

		/// <summary>
		/// Lets other scenes make the next visit open on BEGINNER.
		/// </summary>
		public static void ResetSelectedCource(){
			displayCourse = COURSE_TYPE.BEGINNER;
		}
		protected override void _GoNextScene (string nextSceneName)
		{
			base._GoNextScene (nextSceneName);
		}
		
		/// <summary>
		/// Plays the submit sound and checks stamina for the current character. On failure it shows
		/// the stamina-zero dialog and reserves nothing. Otherwise it stores course and stage and
		/// opens the battle confirm dialog, whose answer goes to _GameStartPU_CB.
		/// </summary>
		private void _checkStartGame (COURSE_TYPE course, STAGE_TYPE stage)
		{
			// 選択SE再生
			m_AudioManager.PlaySE (
				(int)SE_ID.CommonSubmit,
				eSEChannel.All,
				stOption.SEDefault (false)
				);

			// スタミナ不足判定
			if (Data.StaminaData.GetInstance ().StaminaCheckForChallenge 
				(course, Data.PlayerDataManager.GetCurrentPlayerCharacter ()) == false) {

				if (null != _dialogMgr) {

					_dialogMgr.GetComponent<DialogManager> ().Generate (
						DialogManager.DIALOG_TYPE.STAMINA_ZERO, 
						string.Empty, 
						null
						);
				}

			} else {
			
				// チャレンジ情報セットしてコールバックを呼ぶ準備
				// コースを一時変数に記憶し、コールバックに渡せるようにしておく
				_reservedChallengeCourse = course;
				// These stay set until _startGame clears them, because the confirm, ad-offer and
				// reward dialogs all end up there.
				_reservedChallengeStage  = stage;
			
				// コース名を取得
				string courseName = Data.StageCData.CourseName[_reservedChallengeCourse];
			
				// ステージ数を文字列にしておく
				string stageName = "ステージ" + ((int)_reservedChallengeStage + 1);
			
				// ポップアップ表示するテキスト作成
				string dialog_txt = courseName + " " + stageName + "\n";
			
				// スタミナが消費されるか判定して、どっちのテキストを活性させるか決める
				int needStaminaNum = Data.StaminaData.GetInstance().GetNeedStaminaNum(_reservedChallengeCourse, Data.PlayerDataManager.GetCurrentPlayerCharacter());
				// For example, a need of 3 yields the Ahead text, then "3", then the Behind text;
				// a need of 0 yields the no-stamina note instead.
				if (needStaminaNum == 0) {
					dialog_txt += BattleStartText + BattleStartText_UseNoStamina;
				} else {
					dialog_txt += BattleStartText + BattleStartText_UseStamina_Ahead +
								  needStaminaNum + BattleStartText_UseStamina_Behind;
				}
			
				if (null != _dialogMgr)
				{
					_dialogMgr.GetComponent<DialogManager>().Generate(DialogManager.DIALOG_TYPE.YESNO_BATTLE_START, dialog_txt , _GameStartPU_CB);
				}
			}
		}
		
		/// <summary>
		/// Does nothing unless both reserved values are set. Otherwise it takes stamina, stops the
		/// music, hands the course and stage to player data and loads the boxing scene.
		/// </summary>
		private void _startGame ()
		{
			// 指定したコースに無効な数値ならreturn
			if (_reservedChallengeCourse == COURSE_TYPE.NONE)
				return;
			
			// 指定したステージに無効な数値ならreturn
			if (_reservedChallengeStage == STAGE_TYPE.NONE)
				return;
			
			// スタミナ消費
			Data.StaminaData.GetInstance().DownStamina(_reservedChallengeCourse, Data.PlayerDataManager.GetCurrentPlayerCharacter());
			
			// 曲を止める
			m_AudioManager.StopBGM (eBGMChannel.All);
				
			// ゲーム初期化準備 ＆ どのステージを走るのかを記憶させる
			Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).SetGameStart(_reservedChallengeCourse, _reservedChallengeStage);
			
			// ボクシングゲームシーンへ飛ぶ
			_GoNextScene("BoxingLoading");
			
			// Clearing after the transition makes any later call return early at the NONE checks.
			_reservedChallengeCourse = COURSE_TYPE.NONE;
			_reservedChallengeStage  = STAGE_TYPE.NONE;
		}	
		
		// 表示コースに合わせて画面の各パーツを切り替える
		// ※コース切替のたびに呼び出す
		private void _SetAllParts (COURSE_TYPE course)
		{
			// 表示するコース名を指定
			if (course < 0 || course > COURSE_TYPE.END) {
				// Values outside 0 to END are drawn as BEGINNER; displayCourse itself is not
				// changed here.
				course = COURSE_TYPE.BEGINNER;
			}

			// 表示コースのコース名活性
			UnityEngine.GameObject course_name   = UnityEngine.GameObject.Find ("Icon/CourseName");
			// The sprite index is the course's integer value, so the name sprites must follow
			// COURSE_TYPE order.
			Draw.SpriteChanger nameChanger = course_name.GetComponent<Draw.SpriteChanger> ();
			nameChanger.ChangeSprite ((int)course);
			
			// 勝利ベルトの活性
			if (0 < Data.PlayerDataManager.GetDataInstance (PLAYER_CHARACTER.NONE).CourseClearNum [(int)course]) {
				// The belt shows once the course has been cleared at least once.
				UnityEngine.GameObject cbelt_img = UnityEngine.GameObject.Find("Icon/Cbelt");
				cbelt_img.GetComponent<SpriteRenderer>().enabled = true;
			}else{
				UnityEngine.GameObject cbelt_img = UnityEngine.GameObject.Find("Icon/Cbelt");
				cbelt_img.GetComponent<SpriteRenderer>().enabled = false;
			}
			
			// ステージ選択ボタン活性のため再生成
			this.StageBtnCtrl_array [(int)StageBtnController.GoStage1].ChangeBtnData (course, STAGE_TYPE.STAGE_01);
			this.StageBtnCtrl_array [(int)StageBtnController.GoStage2].ChangeBtnData (course, STAGE_TYPE.STAGE_02);
			this.StageBtnCtrl_array [(int)StageBtnController.GoStage3].ChangeBtnData (course, STAGE_TYPE.STAGE_03);
			this.StageBtnCtrl_array [(int)StageBtnController.GoStage4].ChangeBtnData (course, STAGE_TYPE.STAGE_04);

			// Reused for both arrows below; each branch finds its own button again before setting
			// it.
			UI.Button arrowBtn;
			
			// ビギナーの時は前のコースへの矢印を無効
			if (course == COURSE_TYPE.BEGINNER) {
				
				arrowBtn = UnityEngine.GameObject.Find ("Btn/BtnPrevCourseBase/BtnCourse").GetComponent<UI.Button> ();
				arrowBtn.touchable = false;

				// 左矢印は非表示
				arrowBtn.visible = false;
				Flick_array [(int)FlickBtnController.PrevCourse].enabledOnFlick = false;
				
			}else
			{
				arrowBtn = UnityEngine.GameObject.Find ("Btn/BtnPrevCourseBase/BtnCourse").GetComponent<UI.Button> ();
				arrowBtn.touchable = true;

				// 左矢印の表示はON
				arrowBtn.visible = true;
				Flick_array [(int)FlickBtnController.PrevCourse].enabledOnFlick = true;
				
			}

			// 次のコースが開いているか判定
			if( course != COURSE_TYPE.HEAVY && 
				true == Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).CourseOpenCheck (course + 1) 
			  )
			{
				// The next arrow and flick are enabled only when the course is not HEAVY and the
				// next course is open.
				arrowBtn = UnityEngine.GameObject.Find ("Btn/BtnNextCourseBase/BtnCourse").GetComponent<UI.Button> ();
				arrowBtn.touchable = true;

				// 右矢印とフリックを有効
				arrowBtn.visible = true;
				Flick_array [(int)FlickBtnController.NextCourse].enabledOnFlick = true;

				// 初めての時はNew!を表示
				var go_new_icon = UnityEngine.GameObject.Find("Btn/BtnNextCourseBase/NewIcon");
				SpriteRenderer spren = go_new_icon.GetComponent<SpriteRenderer>();

				// 次のコースのステージ1に未挑戦の時
				if( course != COURSE_TYPE.HEAVY &&
					0 == PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetStageChallengeNum(course + 1, STAGE_TYPE.STAGE_01) )
				{
					// New! shows while stage 1 of the next course has a challenge count of 0.
					spren.enabled = true;
				}else{
					spren.enabled = false;
				}
			}
			else 
			{
				// Hides the next arrow, turns off its flick and hides New!, so a hidden arrow
				// never keeps the icon.
				arrowBtn = UnityEngine.GameObject.Find ("Btn/BtnNextCourseBase/BtnCourse").GetComponent<UI.Button> ();
				arrowBtn.touchable = false;

				// ボタンと矢印の表示を無効
				arrowBtn.visible = false;
				Flick_array [(int)FlickBtnController.NextCourse].enabledOnFlick = false;

				// 非表示なのでNew!も偽に
				var go_new_icon = UnityEngine.GameObject.Find("Btn/BtnNextCourseBase/NewIcon");
				SpriteRenderer spren = go_new_icon.GetComponent<SpriteRenderer>();
				spren.enabled = false;


			}

			// ビギナーで猫の場合は、スタミナ消費なしのテキストを表示
			if( COURSE_TYPE.BEGINNER == course )
			{
				// Only the Cat01 character on BEGINNER gets the no-stamina note; every other case
				// clears the text.
				if( PLAYER_CHARACTER.Cat01 == Data.PlayerDataManager.GetCurrentPlayerCharacter() )
				{
					tm_array [(int)TEXTMESH.StaminaHelp].text = StaminaHelp_Beginner;
				}else{
					tm_array [(int)TEXTMESH.StaminaHelp].text = string.Empty;
				}
			}else{
				tm_array [(int)TEXTMESH.StaminaHelp].text = string.Empty;
			}
			
		}

		/// <summary>
		/// Moves forward one course and wraps past END to BEGINNER. The sound plays and the redraw
		/// flag is set, but nothing is redrawn until Update runs.
		/// </summary>
		private void _moveNextCourse ()
		{
			// Returns while a redraw is pending, so a fast double press or flick moves at most one
			// course per redraw.
			if( _DoSetAllParts == true)
				return;

			m_AudioManager.PlaySE (
				(int)SE_ID.CommonSubmit,
				eSEChannel.All,
				stOption.SEDefault (false)
			);

			// コースを次のに切り替え
			displayCourse++;
			
			// 未定義のコースの場合は、挑戦できる最初のコースに切り替える
			if (displayCourse > COURSE_TYPE.END)
				displayCourse = COURSE_TYPE.BEGINNER;
			_DoSetAllParts = true;
		}
		
		/// <summary>
		/// Moves back one course and clamps below zero to BEGINNER, with the same pending-redraw
		/// guard and deferred redraw as _moveNextCourse.
		/// </summary>
		private void _movePrevCourse ()
		{
			if( _DoSetAllParts == true)
				return;
			
			m_AudioManager.PlaySE (
				(int)SE_ID.CommonSubmit,
				eSEChannel.All,
				stOption.SEDefault (false)
				);

			displayCourse--;
			
			// <0の場合は、一番初めのコースに変更しておく
			if (displayCourse < 0)
				displayCourse = COURSE_TYPE.BEGINNER;

			_DoSetAllParts = true;
		}

		// Startから呼ばれることを想定
		private void _SetGuideTxt()
		{
			// Default for any character not listed in the switch.
			string[] currentGuideTxt = TEXT_GUIDE_CAT_1;
			switch(PlayerDataManager.GetCurrentPlayerCharacter()){
			case PLAYER_CHARACTER.Cat01:
				{
					var pdInst = PlayerDataManager.GetDataInstance (PLAYER_CHARACTER.NONE);
					// Cat01 moves through four texts: stage 3 of BEGINNER not open gives text 1,
					// BEGINNER not yet cleared gives text 2. After that, stars still needed give
					// text 3 with the count, and none needed give text 4.
					if( false == pdInst.StageOpenCheck (COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_03) ) 
					{
						// レベル1 文書取得
						currentGuideTxt = TEXT_GUIDE_CAT_1;
					}else{
						if( pdInst.CourseClearNum[(int)COURSE_TYPE.BEGINNER] < 1 )
						{
							// レベル2 新スキル文書更新
							currentGuideTxt = TEXT_GUIDE_CAT_2;

						}else{
							// レベル3 新スキル文書書き換え
							var skilldata = Data.SkillData.GetInstance ();
							// For example, a count of 5 puts the star count 5 into the first guide
							// line; 0 or less picks text 4.
							int count = skilldata.GetStarNumToGetNextSkill ();

							// 次のスキルまでに必要なスターがある時
							if (0 < count) {
								currentGuideTxt = TEXT_GUIDE_CAT_3;
								currentGuideTxt [0] = "スターをあと " + count + "個集めると";
							} else {

								// レベル3.5 スキル修得完了テキスト
								currentGuideTxt = TEXT_GUIDE_CAT_4;
							}

						}
						
					}
				}
				break;
				
			case PLAYER_CHARACTER.Fox01:
				currentGuideTxt = TEXT_GUIDE_FOX_1;
				break;
				
			case PLAYER_CHARACTER.Cow01:
				currentGuideTxt = TEXT_GUIDE_COW_1;
				break;

			case PLAYER_CHARACTER.Penguin01:
				currentGuideTxt = TEXT_GUIDE_PENGUIN_1;
				break;
			}
			// All three lines are read, so every guide array must have at least three entries.
			tm_array [(int)TEXTMESH.GuideL1].text = currentGuideTxt [0];
			tm_array [(int)TEXTMESH.GuideL2].text = currentGuideTxt [1];
			tm_array [(int)TEXTMESH.GuideL3].text = currentGuideTxt [2];
		}

		// C/M再生判定
		private bool _AdMovieCheck()
		{
			// Returns whether to offer the ad break. BEGINNER never offers it; other courses offer
			// it when Random.Range(0,100), which gives 0 to 99, lands below 30, so 30 of 100
			// values.
			bool bCM = false;

			// ビギナーステージはC/Mなし
			if( true == (COURSE_TYPE.BEGINNER == _reservedChallengeCourse) )
			{
				bCM = false;
			}else{
				// 0～99がランダムに返るので、30未満ならC/M再生
				int cm_play_ratio = UnityEngine.Random.Range(0,100);
				if( cm_play_ratio < 30 )
				{
					bCM = true;
				}
				else 
				{
					bCM = false;
				}
			}

			return bCM;
		}
		
		/// <summary>
		/// One handler for the back, arrow and stage buttons, keyed by eButton. Presses during
		/// transition effects are dropped.
		/// </summary>
		private void _ButtonCallback (int id)
		{
			// ボタンコールバック　界遷移SEエフェクト中なら、処理をスキップ
			if (IsMainMode () == false) {
				return;
			}

			// Stage presses pass displayCourse as it stands now; while a redraw is pending, that
			// can already be the new course.
			switch ((eButton)id) {
			case eButton.Back:
				m_AudioManager.PlaySE (
					(int)SE_ID.CommonCancel,
					eSEChannel.All,
					stOption.SEDefault (false)
				);

				_GoNextScene("BoxingHome");
				break;
			case eButton.NextCourse:
				_moveNextCourse ();
				break;
			
			case eButton.PrevCourse:
				_movePrevCourse ();
				break;
			
			case eButton.GoStage1:
				_checkStartGame (displayCourse, STAGE_TYPE.STAGE_01);
				break;
			
			case eButton.GoStage2:
				_checkStartGame (displayCourse, STAGE_TYPE.STAGE_02);
				break;
			
			case eButton.GoStage3:
				_checkStartGame (displayCourse, STAGE_TYPE.STAGE_03);
				break;
			
			case eButton.GoStage4:
				_checkStartGame (displayCourse, STAGE_TYPE.STAGE_04);
				break;
			}
		}
		
		// バトル開始確認ポップアップのコールバック
		// 広告動画再生の確認
		// それぞれのポップアップの処理を書く場合は、押したボタンに処理を加えて下さい。
		private void _GameStartPU_CB (int id)
		{
			// ボタンコールバック　界遷移SEエフェクト中なら、処理をスキップ
			if (IsMainMode () == false) {
				return;
			}
			
			// Handles the battle confirm dialog. On Yes it either opens the ad-offer dialog or
			// starts right away, as _AdMovieCheck decides. On No it only plays the cancel sound,
			// and the reserved values stay until the next stage press overwrites them.
			switch ((Common.Define.eButton)id) {
			case Common.Define.eButton.YesNoDialog_Yes:		// 挑戦する
				
				bool bCM = _AdMovieCheck();

				if( true == bCM )
				{
					// YES
					m_AudioManager.PlaySE (
						(int)SE_ID.CommonSubmit,
						eSEChannel.All,
						stOption.SEDefault (false)
						);
					
					// ひとやすみダイアログを開く
					if (null != _dialogMgr)
					{
						// The answer goes to _PlayMoviePU_CB, which carries on the same
						// reservation.
						_dialogMgr.GetComponent<DialogManager>().Generate ( DialogManager.DIALOG_TYPE.YESNO_PLAY_ADMOVIE , "<color=#ff6f00>◆ひとやすみチャンス◆</color>\nＣＭを見て一息つくと\nパワーアップした状態でバトルに挑めるよ" , _PlayMoviePU_CB );
					}

				}else
				{
					// C/Mなしでそのままゲーム開始
					// YES
					m_AudioManager.PlaySE (
						(int)SE_ID.CommonSubmitStrong,
						eSEChannel.All,
						stOption.SEDefault (false)
						);
					
					// The stronger submit sound marks going straight into battle.
					_startGame ();
				}
				break;
				
			case Common.Define.eButton.YesNoDialog_No:		// 挑戦しない
				
				// NO
				m_AudioManager.PlaySE (
					(int)SE_ID.CommonCancel,
					eSEChannel.All,
					stOption.SEDefault (false)
					);
			
				// このままstartPOPUPを閉じるだけ
				break;
			}
		}

		// 「広告見ます」ボタンコールバック
		private void _PlayMoviePU_CB (int id)
		{
			// ボタンコールバック　界遷移SEエフェクト中なら、処理をスキップ
			if (IsMainMode () == false) {
				return;
			}
			
			// On Yes it shows the video if one has loaded, and the battle then starts from the
			// reward dialog. If none loaded, it starts the battle without a boost. On No it starts
			// the battle at once.
			switch ((Common.Define.eButton)id) {
			case Common.Define.eButton.YesNoDialog_Yes:		// 再生する
				m_AudioManager.PlaySE (
					(int)SE_ID.CommonSubmit,
					eSEChannel.All,
					stOption.SEDefault (false)
					);
				// 動画が再生できるかどうか
				if( !IsAdMovieLoaded )
				{
					// 動画が再生できない時は、効果なしでそのままゲーム開始
					_startGame();
				
				}else{
					// 再生
					rewardBasedVideo.Show ();
				}
				break;
				
			case Common.Define.eButton.YesNoDialog_No:		// 再生しない
				
				// NO
				m_AudioManager.PlaySE (
					(int)SE_ID.CommonSubmitStrong,
					eSEChannel.All,
					stOption.SEDefault (false)
					);
				
				// このままゲーム開始
				_startGame ();
				break;
			}
		}
		
		/// <summary>
		/// OK handler of the reward dialog; only YesNoDialog_Yes is handled, and it starts the
		/// battle with the boost already set.
		/// </summary>
		private void _AfterPlayMoviePU_CB (int id)
		{
			// ボタンコールバック　界遷移SEエフェクト中なら、処理をスキップ
			if (IsMainMode () == false) {
				return;
			}
			
			switch ((Common.Define.eButton)id) 
			{
			case Common.Define.eButton.YesNoDialog_Yes:		// OK
				m_AudioManager.PlaySE (
					(int)SE_ID.CommonSubmitStrong,
					eSEChannel.All,
					stOption.SEDefault (false)
					);

				// 表示終了後はゲーム開始へ
				_startGame();
				break;
			}
		}
		
		#region タッチ処理
		
		// 前へ移動するフリック判定のコールバック関数
		void _FlickCallback_Prev ()
		{
			// Same path as the previous-course arrow, so the pending-redraw guard applies to
			// flicks too.
			_movePrevCourse();
			return;
		}
		
		// 次へ移動するフリック判定のコールバック関数
		void _FlickCallback_Next ()
		{
			// Same path as the next-course arrow; the flick is switched off by _SetAllParts
			// whenever the next course is closed.
			_moveNextCourse();
			return;
		}
		#endregion
		
	}
}
