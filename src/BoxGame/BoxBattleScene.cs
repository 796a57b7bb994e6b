/*
 * Runs one boxing bout as a step machine polled every frame from Update. Awake and Start find the
 * scene's managers, create RoundData and instantiate the player and enemy controllers. Both
 * fighters report events through ReceiveMsg, which only sets fields in Flag. Update reads those
 * flags to choose next_step, runs one-time entry work when the step changes, then runs the current
 * step's per-frame work. CHECK_RESULT decides the outcome, which feeds BattleResultControl, and
 * CLOSING_2 then either loads another scene or resets everything for the next round.
 */
using UnityEngine;
using static Lib.Audio;
using UnityEngine.UI;
using Scene;
using SNSSimulator;
using Messages;
using Data;
using Draw;
using Actor;
using Actor.Player;
using Actor.Enemy;

namespace BoxGame
{
	public class BoxBattleScene : SceneBase
	{
		private const bool LOGOUTPUT = true;
		
		/// <summary>
		/// Each value is cast to int and used as the slot key in _LoadSound, _UnloadSound and
		/// _PlaySE, so all three must use this same enum for a sound to be found.
		/// </summary>
		public enum SE_ID
		{
			NONE = -1,

			CommonSubmit = 0,
			CommonCancel = 1,
			CommonSelect = 2,
			Gong,
			Gong5,
			Kansei,
			PointUp,
			LevelUp,
			Info,

			NUM,
			START = Gong
		};
		
		/// <summary>
		/// _changeBGM plays Game on CH0 and both down tracks on CH1, stopping the other channel, so
		/// only one of the two groups is heard at a time.
		/// </summary>
		public enum BGM_ID
		{
			NONE = -1,

			Game  = 0,
			PlayerDown,		// BattleBGM02
			EnemyDown,		// BattleBGM01

			NUM,
			START = Game
		};

		private enum eButton
		{
			None = -1,
			
			Close = 0,
			
			Num,
		};

		//==========================================================
		// Private Variables
		//==========================================================
		
		private SNSSimulator.LINESimulator			LINEsim;
		private	Messages.MessageManager				MsgMgr        = null;
		private	StampPanelManager					stampPanelMgr = null;
		private AnnounceManager						announceMgr   = null;
		private StandUpPanelControl					standUpPanelMgr = null;

		private BattleResultControl					resultMgr     = null;

		private GameObject							_PlayerControllerObj = null;
		private Actor.Player.PlayerControl			_PlayerController    = null;

		private GameObject							_EnemyControllerObj  = null;
		private Actor.ActorControlBase				_EnemyController     = null;
		private Actor.Enemy.EnemyControl			_EnemyControllerforPC= null;

		public	RoundData							roundData = null;

		/// <summary>
		/// These two values are passed straight to LINEsim.Init in Awake.
		/// </summary>
		private const float							LINEAreaY      = 78.8f;
		private const float							LINEAreaHeight =  8.0f;
		

		/// <summary>
		/// DOWN's per-frame block posts the next count each time the accumulated time passes this
		/// value. Counts 1 to 10 therefore take about 10 × 0.8 = 8 seconds.
		/// </summary>
		private const float							CountReductionInterval = 0.8f;		// ダウンカウントが進む間隔
		
		
		/// <summary>
		/// Main path: IDLE, INIT, OPENING, GAME, which can go to DOWN and back, or to TIMEUP or
		/// GAMESET. TIMEUP, JUDGE and GAMESET lead to CHECK_RESULT, then RESULT_WAIT or CLOSING,
		/// then CLOSING_2, which returns to INIT for another round. FORCEQUIT can be entered from
		/// any step.
		/// </summary>
		private enum STEP
		{
			NONE = -1,
			
			IDLE = 0,
			INIT,
			OPENING,
			GAME,
			DOWN,
			TIMEUP,
			JUDGE,
			GAMESET,
			CHECK_RESULT,
			RESULT_WAIT,
			CLOSE_WAIT,
			CLOSING,
			CLOSING_2,
			FORCEQUIT,

			NUM,
		};
		/// <summary>
		/// next_step holds a pending transition, and NONE means none is pending. Starting at IDLE
		/// with step at NONE makes the first main-mode Update run IDLE's entry block; IDLE's case
		/// then requests INIT on the next frame.
		/// </summary>
		private STEP			next_step	= STEP.IDLE;
		private STEP			step		= STEP.NONE;
		
		/// <summary>
		/// This is reset to 0 on every step change, so the 1.5, 3.0, 3.5 and 4.5 second checks
		/// measure time since the current step was entered.
		/// </summary>
		private float			sceneTimer;

		private float			_downCountTime;
		/// <summary>
		/// Set to 1 when a normal down begins and reset to 0 when the fighter stands. It stays 0
		/// for a TKO down, and it reaches 11 after the tenth count. GAMESET uses zero versus
		/// nonzero to choose between the "K O !" and "T K O !" posts.
		/// </summary>
		private int				_downCount;
		
		/// <summary>
		/// NONE means the round ended without a decided bout, which sends CLOSING_2 down the
		/// next-round branch instead of a scene change.
		/// </summary>
		private GAME_RESULT		_gameResult;
		private PlayerBattleResult _playerBattleResult;
		
		private GameObject		_SpecialBGObj;

		private Object			TenCountObj;	// ダウンカウント用エフェクト
		
		private Button			_pauseBtn;

		//------------------------------
		// フラグ群
		//------------------------------
		private struct FLAGS
		{
			public bool isDonePlayerInit;
			public bool isDoneEnemyInit;
			public bool isDonePlayerOpening;
			public bool isDoneEnemyOpening;

			public bool isPlayerDown;
			public bool isEnemyDown;
			public bool isPlayerKO;
			public bool isEnemyKO;
			public bool isPlayerSP;
			public bool isEnemySP;
			public bool isTKO;

			public bool isDisplayEndAnnounce;
			public bool isGoNextStep;
			public bool isFadeOut;

			public bool isForceQuit;
			
			//----------------------------------------------------------
			// フラグ初期化
			//----------------------------------------------------------
			public void Init()
			{
				isDonePlayerInit    = false;
				isDoneEnemyInit     = false;
				isDonePlayerOpening = false;
				isDoneEnemyOpening  = false;

				isPlayerDown = false;
				isEnemyDown  = false;
				isPlayerKO   = false;
				isEnemyKO    = false;
				isPlayerSP   = false;
				isEnemySP    = false;

				isTKO = false;
				
				isDisplayEndAnnounce = false;
				isGoNextStep         = false;
				isFadeOut            = false;

				isForceQuit = false;
			}
		}
		private FLAGS Flag;
		
		//==========================================================
		// MonoBehaviour
		//==========================================================
		
		public BoxBattleScene() : base()
		{
		}
		
		//----------------------------------------------------------
		// 初期化
		//----------------------------------------------------------
		public override void Awake()
		{
			Debug_Log_OnScreen.Init();
			
			// Both LINEsim and standUpPanelMgr are found by scene path. The other managers must be
			// components on this same GameObject.
			LINEsim = GameObject.Find("LINE Simulator").GetComponent<SNSSimulator.LINESimulator>();
			LINEsim.Init(LINEAreaY, LINEAreaHeight);
			

			MsgMgr = GetComponent<Messages.MessageManager>();			// メッセージマネージャ
			
			stampPanelMgr = GetComponent<StampPanelManager>();			// ステッカーパネルマネジャー
			
			announceMgr = GetComponent<AnnounceManager>();				// アナウンスマネジャー
			
			standUpPanelMgr  = GameObject.Find("StandUpPanel").GetComponent<StandUpPanelControl>();	// 起き上がりパネル
						
			resultMgr = GetComponent<BattleResultControl>();			// バトルリザルトマネージャ
			
			
			roundData = new RoundData();
			// Reset followed by GoNextRound puts roundData into its first round before any step
			// runs. CLOSING_2 calls GoNextRound again for each later round.
			roundData.Reset();
			roundData.GoNextRound();
			
			// 背景に必要なデータをセットする
			COURSE_TYPE ct = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CurrentCourse;
			string       courseName       = StageCData.CourseName[ct];		// 現在のコース名
			// CurrentStage is shown plus one, so a stored stage of 0 displays as "ステージ 1" after
			// the course name.
			string       stageDisplayName = courseName + "  ステージ " + (int)(PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CurrentStage + 1);
			GameObject.Find("StatusDisplay/Text-Stage").GetComponent<TextMesh>().text = stageDisplayName;
			
			base.Awake();
			
			//ダウンカウント用のエフェクトのロード
			TenCountObj = Resources.Load("Prefabs/BoxGame/Effect/effect_NumText");
		}

		//----------------------------------------------------------
		// 起動
		//----------------------------------------------------------
		public override void Start()
		{
			// Creates both fighter prefabs and applies their sprites and the stage background
			// before base.Start. The getters below reuse these same instances.
			_getPlayerController();
			_getEnemyController();
			
			_SpecialBGObj = GameObject.Find("BackGrounds/SpecialLoopBG");
			
			stampPanelMgr.InitPosition();

			//ポーズボタン取得
			GameObject pauseBtn = GameObject.Find("CanvasPause/PauseButton");
			// The pause button is optional. When it is found, it starts disabled and setAllowPause
			// enables it only during GAME and DOWN.
			if (pauseBtn != null) { 
				_pauseBtn = pauseBtn.GetComponent<Button>();
			}
			
			if (_pauseBtn != null) {
				_pauseBtn.interactable = false;
			}
			
			base.Start();
		}
		
		//----------------------------------------------------------
		// 更新
		//----------------------------------------------------------
		public override void Update()
		{
			base.Update();	// シーンチェンジ遷移のため先頭で呼ぶ
			
			// While not in main mode, neither the timers nor any step advance.
			if(IsMainMode() == false){
				return;
			}
			

			sceneTimer += Time.deltaTime;
			
			// This first switch only decides transitions by setting next_step. Entry work happens
			// in the block after it.
			switch(step)
			{
			case STEP.IDLE:
				next_step = STEP.INIT;
				break;

			case STEP.INIT:
				next_step = STEP.OPENING;
				break;
			
			// Waits for OpeningEnd from both fighters and for the round announcement to disappear.
			// The two flags are cleared so the next round's OPENING waits again.
			case STEP.OPENING:
				// 挨拶が終了したらゲーム開始
				if((Flag.isDonePlayerOpening == true) &&
				   (Flag.isDoneEnemyOpening  == true) &&
				   (announceMgr.IsDisplay()  == false)){
					next_step = STEP.GAME;
					
					Flag.isDonePlayerOpening = false;
					Flag.isDoneEnemyOpening  = false;
				}
				break;
			
			case STEP.GAME:
				// The down check runs after the KO check, so a frame with both a down and a KO
				// flag goes to DOWN first. DOWN's entry skips its announcement when KO is set, and
				// its case then moves to GAMESET on the following frame.
				if (Flag.isPlayerKO || Flag.isEnemyKO){
					next_step = STEP.GAMESET;
				}

				if (Flag.isPlayerDown || Flag.isEnemyDown) {
					next_step = STEP.DOWN;
				}

				// Hides the special background whenever a transition is pending. This includes
				// TIMEUP set by GAME's per-frame block on the previous frame.
				if(next_step != STEP.NONE){
					_displaySpecialBG(false);
				}
				break;
			
			case STEP.DOWN:
				// Both fighters must be standing to return to GAME. The count is zeroed so a later
				// GAMESET reads it as no count running. The KO check below runs second and wins if
				// both apply.
				if(Flag.isPlayerDown == false && Flag.isEnemyDown == false) {
					next_step = STEP.GAME;
					
					standUpPanelMgr.UnDisplay();
					_downCount = 0;
					
					_changeBGM(BGM_ID.Game);	// BGM変更
				}
				if( Flag.isPlayerKO || Flag.isEnemyKO) {
					next_step = STEP.GAMESET;
					standUpPanelMgr.UnDisplay();
				}
				break;
			
			case STEP.TIMEUP:
				// ラウンド経過しているなら
				if(Flag.isGoNextStep == true){
					
					// For example, a time-up in round 1 or 2 goes to CHECK_RESULT, finds no result
					// there, and continues to the next round. A time-up in round 3 or later goes
					// through JUDGE first.
					if(roundData.RoundNum < 3){
						next_step = STEP.CHECK_RESULT;
					}
					else{
						next_step = STEP.JUDGE;		// 判定モードへ
					}

					Flag.isGoNextStep = false;
				}
				break;
			
			case STEP.JUDGE:
				if(Flag.isGoNextStep == true){
					next_step = STEP.CHECK_RESULT;
					Flag.isGoNextStep = false;
				}
				break;
			
			case STEP.GAMESET:
				if(Flag.isGoNextStep == true){
					next_step = STEP.CHECK_RESULT;
					Flag.isGoNextStep = false;
				}
				break;

			case STEP.CHECK_RESULT:
				// CHECK_RESULT's entry block always sets isGoNextStep, so this case runs on the
				// very next frame.
				if(Flag.isGoNextStep == true){
					if(_gameResult != GAME_RESULT.NONE) {
						next_step = STEP.RESULT_WAIT;
					}
					else{
						next_step = STEP.CLOSING;
					}

					Flag.isGoNextStep = false;
				}
				break;
			
			case STEP.RESULT_WAIT:
				
				// Polls BattleResultControl until its result display ends.
				if (resultMgr.IsWorking() == false) {
					next_step = STEP.CLOSING;
					Flag.isGoNextStep = false;
				}
				break;
			
			case STEP.CLOSE_WAIT:
				
				if(Flag.isGoNextStep == true){
					next_step = STEP.CLOSING;
					Flag.isGoNextStep = false;
				}
				break;
					
			case STEP.CLOSING:
				// Waits for the fade-out started on entering CLOSING to finish.
				if(_IsFade() == false){
					next_step = STEP.CLOSING_2;
				}
				break;
			
			case STEP.CLOSING_2:
				// プレイヤーもエネミーもセットアップが終了するまで待つ
				if((Flag.isDonePlayerInit == true) && 
				   (Flag.isDoneEnemyInit  == true)){
					next_step = STEP.INIT;
					
					Flag.isDonePlayerInit = false;
					Flag.isDoneEnemyInit  = false;
				}
				break;
			
			}
			
			// 強制終了チェック
			if (Flag.isForceQuit == true) {
				next_step = STEP.FORCEQUIT;
				Flag.isForceQuit = false;
			}


			//--------------------
			// 新ステップ設定時
			//--------------------
			if(next_step != STEP.NONE)
			{
				switch(next_step){
				case STEP.IDLE:
					Debug_Log_OnScreen.PushLog("-> STEP.IDLE" + Time.time);
					break;
				
				case STEP.INIT:
					Debug_Log_OnScreen.PushLog("-> STEP.INIT" + Time.time);
					
					// Every INIT tells both fighters to reset, which covers the first round and
					// each later round.
					SendStateToPlayer(Message_State.StateType.Reset);
					SendStateToEnemy(Message_State.StateType.Reset);
				
					// isFadeOut is true only when CLOSING_2 prepared another round after CLOSING
					// faded out. On the first INIT it is false, so no fade-in happens.
					if(Flag.isFadeOut == true){
						_FadeIn();
						Flag.isFadeOut = false;
					}
						
					_changeBGM(BGM_ID.Game);	// BGM変更
				
					break;
				
				case STEP.OPENING:
					Debug_Log_OnScreen.PushLog("-> STEP.OPENING" + Time.time);

					// ラウンド毎の時報
					if(roundData.RoundNum < 3){
						announceMgr.Display("ROUND " + roundData.RoundNum, AnnounceManager.AnnounceType.Long);
					}
					else{
						announceMgr.Display("FINAL ROUND", AnnounceManager.AnnounceType.Long);
					}
					
					break;
				
				case STEP.GAME:
					Debug_Log_OnScreen.PushLog("-> STEP.GAME" + Time.time);
					
					SendStateToPlayer(Message_State.StateType.GameStart);
					SendStateToEnemy(Message_State.StateType.GameStart);
					
					// パンパン
					PlaySE(SE_ID.Gong, eSEChannel.All);
					
					// ファイト！！
					announceMgr.Display("FIGHT!!", AnnounceManager.AnnounceType.Short);
					
					break;
				
				case STEP.DOWN:
					Debug_Log_OnScreen.PushLog("-> STEP.DOWN" + Time.time);
					
					// When a KO flag is already set, the whole entry is skipped: no announcement,
					// no count and no BGM change.
					if(Flag.isPlayerKO == false && Flag.isEnemyKO == false){
						// ダウン時報
						if (Flag.isTKO == false) {
							announceMgr.Display("DOWN!", AnnounceManager.AnnounceType.Short);

							_downCountTime = 0f;
							_downCount     = 1;	// ダウンカウントを1からスタート
						}
						
						// Only a player down shows the stand-up panel, and only for a non-TKO
						// down. The BGM switch happens either way.
						if(Flag.isPlayerDown == true){

							if (Flag.isTKO == false) {
								standUpPanelMgr.Display();	// とってもじゃないが起きれない・・・
							}

							// BGM変更
							_changeBGM(BGM_ID.PlayerDown);
						}
						else{

							// BGM変更
							_changeBGM(BGM_ID.EnemyDown);
						}
					}
					break;
				
				case STEP.TIMEUP:
					SendStateToPlayer(Message_State.StateType.TimeUp);
					SendStateToEnemy(Message_State.StateType.TimeUp);
					
					// パンパンパン
					PlaySE(SE_ID.Gong, eSEChannel.All);
					
					// サウンドマネージャーにストップさせる
					m_AudioManager.StopBGM(eBGMChannel.All);
					
					// TIMEUP時報
					if(roundData.RoundNum < 3){
						announceMgr.Display("TIME UP", AnnounceManager.AnnounceType.Hold);
					}
					else{
						announceMgr.Display("TIME UP", AnnounceManager.AnnounceType.Long);
					}
					
					break;
				
				case STEP.JUDGE:
					// 歓声！
					PlaySE(SE_ID.Kansei, eSEChannel.All);
					
					break;

				case STEP.GAMESET:
					Debug_Log_OnScreen.PushLog("-> STEP.GAMESET" + Time.time);

					// Cleared so GAMESET's per-frame block shows the KO announcement exactly once,
					// 1.5 seconds after entry.
					Flag.isDisplayEndAnnounce = false;
					break;

				case STEP.CHECK_RESULT:
					Debug_Log_OnScreen.PushLog("-> STEP.SHOW_RESULT" + Time.time);
					
					// 各フラグから勝敗に関する処理を決定し、各処理に委ねる
					// 敗北系
					
					_gameResult = GAME_RESULT.NONE;
					
					// Checked first. For example, RoundNum 3 with neither KO flag set gives
					// LOSE_JUDGE. The player KO branch comes before the enemy one, so if both are
					// set the bout is a loss. isTKO chooses the TKO variant of either result.
					if(roundData.RoundNum >= 3 && Flag.isEnemyKO == false && Flag.isPlayerKO == false){	// 判定で負ける
						_gameResult = GAME_RESULT.LOSE_JUDGE;
					}
					else if(Flag.isPlayerKO == true){				// プレイヤーがKOされた
						if (Flag.isTKO == true) {
							_gameResult = GAME_RESULT.LOSE_TKO;
						} else {
							_gameResult = GAME_RESULT.LOSE_KO;
						}

					}
					// 勝利系
					else if(Flag.isEnemyKO == true){				// エネミーがKOされた
						if (Flag.isTKO == true) {
							_gameResult = GAME_RESULT.WIN_TKO;
						} else {
							_gameResult = GAME_RESULT.WIN_KO;
						}
					}
					


					//--------------------
					// 結果描画準備・実行
					//--------------------
					
					if (_gameResult != GAME_RESULT.NONE) {
						
						//===================================================
						// 今回のバトル結果を専用のクラスとして作り、戦績記録と結果描画用データを得る。
						//	必要なパラメータ:	今回のゲーム結果, プレイヤーのダウン回数, ゲームを行ったラウンド数
						//===================================================
						// 今回の戦績を作成
						_playerBattleResult = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).SetBattleResult(_gameResult, _PlayerController.GetTotalDownCount(), roundData.RoundNum);
						PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).BoostParamOff();	// リザルト開始時点でブーストパラメータをオフに
						
						// リザルトを開始する
						resultMgr.Start(_playerBattleResult);
					
					}
					
					// Set on every path, so the CHECK_RESULT case moves on next frame, to
					// RESULT_WAIT when there is a result and straight to CLOSING when there is
					// none.
					Flag.isGoNextStep = true;	// リザルト表示を回避できるように
					break;
				
				case STEP.RESULT_WAIT:
					Debug_Log_OnScreen.PushLog("-> STEP.RESULT_WAIT" + Time.time);
					break;

				case STEP.CLOSE_WAIT:
					Debug_Log_OnScreen.PushLog("-> STEP.CLOSE_WAIT" + Time.time);
					break;
				
				case STEP.CLOSING:
					Debug_Log_OnScreen.PushLog("-> STEP.CLOSING" + Time.time);
					// Stops the music and starts the fade that the CLOSING case polls with
					// _IsFade.
					m_AudioManager.StopBGM(eBGMChannel.All);
					_FadeOut();
					break;
				
				case STEP.CLOSING_2:
					Debug_Log_OnScreen.PushLog("-> STEP.CLOSING_2" + Time.time);
					
					// リザルトの結果から次に何をやるかを決める
					if (_gameResult != GAME_RESULT.NONE) {


						// 現在のバトルをクローズする
						PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CloseCurrentBattle();

						// BGMを止める
						_stopAllBGM();

						// リザルトの結果、クリアNEXTステージあり＝>ロード画面
						// リザルトの結果、クリアNEXTステージなし＝>ホーム画面を経由してからトラベル画面
						if(_playerBattleResult.IsNextStageExist == true) {
							
							// 続けるならばロード画面へ
							if (resultMgr.NextSceneReserve == BattleResultControl.NEXTSCENE.CONTINUE || resultMgr.NextSceneReserve == BattleResultControl.NEXTSCENE.NEXTGAME) {
								// スタミナ消費処理を行ってからロード画面へ
								COURSE_TYPE ct = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CurrentCourse;
								StaminaData.GetInstance().DownStamina(ct, PlayerDataManager.GetCurrentPlayerCharacter());
								_GoNextScene("BoxingLoading");
							} else {	// ホームならホーム
								// ホームへPlayerデータ保存してから移動
								PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).PlayerDataSave();
								_GoNextScene("BoxingHome");
							}
						} else {
							
							// クリア or 敗北
							COURSE_TYPE ct = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CurrentCourse;
							// When no next stage exists, only CONTINUE spends stamina and reloads.
							// Otherwise the clear scene is used if GoClearSceneCheck allows it,
							// and home if not.
							if (resultMgr.NextSceneReserve == BattleResultControl.NEXTSCENE.CONTINUE) {
								// スタミナ消費処理を行ってからロード画面へ
								StaminaData.GetInstance().DownStamina(ct, PlayerDataManager.GetCurrentPlayerCharacter());
								_GoNextScene("BoxingLoading");
								
							} else {
								// クリア演出可能ならクリア演出シーンへ
								// ただし、そのコースで初クリアの場合のみ、演出する
								if (GoClearSceneCheck(_playerBattleResult) == true) {

									// クリア演出する場合のみセットしておく
									BoxClear.ClearScene.SceneMode     = BoxClear.ClearScene.Mode.AfterClear;
									BoxClear.ClearScene.ShowEventType = BoxClear.ClearScene.CourseTypeToEventType[ct];

									// Playerデータだけは保存しておく
									PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).PlayerDataSave();
									_GoNextScene("BoxingClear");
								
								} else {

									// ホームへPlayerデータ保存してから移動
									PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).PlayerDataSave();
									_GoNextScene("BoxingHome");
								}
							}
							
						}
						
					} else {	// ゲーム結果がない場合＝>次のラウンドへ
						
						// Next-round preparation: the announcement and chat are cleared and the
						// round is advanced. Flag.Init clears every flag, including both init
						// flags, so CLOSING_2 waits for fresh InitEnd replies. isFadeOut is set
						// after Init, because Init would otherwise clear it, so the following INIT
						// fades back in.
						announceMgr.UnDisplay();
						LINEsim.Reset();
						roundData.GoNextRound();
						Flag.Init();
						Flag.isFadeOut = true;

						SendStateToPlayer(Message_State.StateType.Reset);
						SendStateToEnemy(Message_State.StateType.Reset);
						
						_gameResult = GAME_RESULT.NONE;		// これまで指定されていた総合判定をリセット
						
					}
					break;

				case STEP.FORCEQUIT:
					Debug_Log_OnScreen.PushLog("-> STEP.FORCEQUIT" + Time.time);

					// A give-up also turns the boost parameters off. ForceStopBGM is used here
					// instead of the StopBGM used on the normal close path.
					PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).BoostParamOff();	// 強制終了時にブーストパラメータを変更

					_forcestopAllBGM();

					_GoNextScene("BoxingHome");
					break;
				
				default:
					break;
				}
		
				// Committing here means the per-frame switch below already runs the new step on
				// this same frame. It also means sceneTimer restarts from 0.
				step = next_step;
				next_step = STEP.NONE;
				
				sceneTimer = 0.0f;
			}
			
			
			//--------------------
			// 常時処理を記述
			//--------------------
			switch(step)
			{
				case STEP.GAME:
					// The clock drains at three times real time. For example, 90 units of
					// RemainingTime run out in 30 real seconds.
					roundData.RemainingTime -= Time.deltaTime * 3;
					
					// Clamped to 0 and requests TIMEUP. The transition switch on the next frame
					// can still replace this with GAMESET or DOWN if a KO or down flag is set.
					if(roundData.RemainingTime <= 0f){
						roundData.RemainingTime = 0f;
						
						next_step = STEP.TIMEUP;
					}
					// 必殺時
					else if(Flag.isPlayerSP == true || Flag.isEnemySP == true){
						_displaySpecialBG(true);
					}
					else{
						_displaySpecialBG(false);
					}
					break;
				
				case STEP.DOWN:
					_downCountTime += Time.deltaTime;
					
					if(_downCountTime > CountReductionInterval) {
						// Counts 1 to 9 each post to the chat, spawn a number effect, reset the
						// interval and increment. A _downCount of 0 (a TKO down) never enters
						// either branch, so no count runs.
						if(_downCount > 0 && _downCount < 10) {
						
							LINEsim.Post(SNSSimulator.eID.Referee, _downCount + "!");	// LINEシュミレータに送信
							GameObject countEffect = (GameObject)Object.Instantiate(TenCountObj);
							countEffect.GetComponent<TextMesh>().text = "" + _downCount;

							
							_downCountTime = 0f;
							_downCount++;
						}
						// 10のみ特別な表記で
						else if(_downCount == 10) {
							LINEsim.Post(SNSSimulator.eID.Referee, _downCount + "!");	// LINEシュミレータに送信
							GameObject countEffect = (GameObject)Object.Instantiate(TenCountObj);
							countEffect.GetComponent<TextMesh>().text = "" + _downCount;
							
							// 10カウント通達を送信
							SendStateToPlayer(Message_State.StateType.TenCount);
							SendStateToEnemy(Message_State.StateType.TenCount);

							_downCount++;
						}
					}
					
					break;
				
				case STEP.TIMEUP:
					
					// ラウンド毎に
					if (roundData.RoundNum < 3) {
						if(sceneTimer > 3.0f){
							Flag.isGoNextStep = true;
						}
					}
					// 最終ラウンドの場合は時報が表示されなくなったら次へ
					else if (announceMgr.IsDisplay() == false) {
						Flag.isGoNextStep = true;
					}

					break;
				
				case STEP.JUDGE:
					if(sceneTimer > 3.5f){
						Flag.isGoNextStep = true;
					}
					break;

				case STEP.GAMESET:
					// KO時報
					if(sceneTimer > 1.5f && Flag.isDisplayEndAnnounce == false){
						if (_downCount != 0) {
							LINEsim.Post(SNSSimulator.eID.Referee, "K O !");	// LINEシュミレータに送信
							announceMgr.Display("KNOCK OUT!", AnnounceManager.AnnounceType.Hold);
						}
						else {
							LINEsim.Post(SNSSimulator.eID.Referee, "T K O !");	// LINEシュミレータに送信
							announceMgr.Display("KNOCK OUT!", AnnounceManager.AnnounceType.Hold);
						}
						
						// パンパンパーン, 歓声
						PlaySE(SE_ID.Gong5, eSEChannel.All);
						PlaySE(SE_ID.Kansei, eSEChannel.All);
						
						Flag.isDisplayEndAnnounce = true;
					}
					
					// Whatever happened with the announcement, the step advances 4.5 seconds after
					// GAMESET was entered.
					if(sceneTimer > 4.5f){
						Flag.isGoNextStep = true;
					}
					break;

				case STEP.CLOSE_WAIT:
					// 選択されたら
					if(tapChecker()){
						// SEを送信
						PlaySE(SE_ID.CommonSubmit, eSEChannel.All);
						
						// 進む
						Flag.isGoNextStep = true;
					}
					break;
			}
			//----------------------------
			// ※　常時処理　ここまで　※
			//----------------------------
			
			// ゲームのポーズ可能処理
			setAllowPause();
		}
		
		//----------------------------------------------------------
		// 解放
		//----------------------------------------------------------
		public override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		//----------------------------------------------------------
		// 終了時
		//----------------------------------------------------------
		protected override void OnApplicationQuit()
		{
			base.OnApplicationQuit();
		}
		
		
		//==========================================================
		// SceneBase の仮想関数（オーバーライドして使用する）
		//==========================================================
		protected override void _LoadSound()
		{

			// ホーム画面のBGMは最終判定によって変化するようになった
			// BGMロード
			if(StageCData.IsExistNextStage() == false) {
				// ホーム画面背景
				if (PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CurrentCourse == COURSE_TYPE.HEAVY) {
					m_AudioManager.RegistBGM((int)BGM_ID.Game, null, "BGM/HomeBGM");
				} else {
					m_AudioManager.RegistBGM((int)BGM_ID.Game, null, "BGM/BattleBGM03");
				}

			} else {
				// バトル背景
				m_AudioManager.RegistBGM((int)BGM_ID.Game, null, "BGM/BattleBGM00");
			}
			
			m_AudioManager.RegistBGM((int)BGM_ID.EnemyDown, null, "BGM/BattleBGM01");
			m_AudioManager.RegistBGM((int)BGM_ID.PlayerDown, null, "BGM/BattleBGM02");
			
			
			// SEロード
			m_AudioManager.RegistSE((int)SE_ID.CommonSubmit, null, "SE/Common/Common00");
			m_AudioManager.RegistSE((int)SE_ID.CommonCancel, null, "SE/Common/Common01");
			m_AudioManager.RegistSE((int)SE_ID.CommonSelect, null, "SE/Common/Common02");

			m_AudioManager.RegistSE((int)SE_ID.Gong        , null, "SE/Battle/Battle05");
			m_AudioManager.RegistSE((int)SE_ID.Gong5       , null, "SE/Battle/Battle06");
			m_AudioManager.RegistSE((int)SE_ID.Kansei      , null, "SE/Battle/Battle15");

			m_AudioManager.RegistSE((int)SE_ID.PointUp     , null, "SE/Result/Result00");
			m_AudioManager.RegistSE((int)SE_ID.LevelUp     , null, "SE/Result/Result01");
			m_AudioManager.RegistSE((int)SE_ID.Info        , null, "SE/Result/Result02");
		}

		protected override void _UnloadSound()
		{			
			m_AudioManager.UnregistBGM((int)BGM_ID.Game);
			m_AudioManager.UnregistBGM((int)BGM_ID.EnemyDown);
			m_AudioManager.UnregistBGM((int)BGM_ID.PlayerDown);
			
			m_AudioManager.UnregistSE((int)SE_ID.CommonSubmit);
			m_AudioManager.UnregistSE((int)SE_ID.CommonCancel);
			m_AudioManager.UnregistSE((int)SE_ID.CommonSelect);
			m_AudioManager.UnregistSE((int)SE_ID.Gong);
			m_AudioManager.UnregistSE((int)SE_ID.Gong5);
			m_AudioManager.UnregistSE((int)SE_ID.Kansei);
			
			m_AudioManager.UnregistSE((int)SE_ID.PointUp);
			m_AudioManager.UnregistSE((int)SE_ID.LevelUp);
			m_AudioManager.UnregistSE((int)SE_ID.Info);
		}
		
		//==========================================================
		// Message関連
		//==========================================================
		
		public void ReceiveMsg(Message msg)
		{
			Debug_Log_OnScreen.PushLog("OnMessage" + Time.time);
			
			if(msg.MsgType == Message.MessageType.State){
				Message_State MsgState = (Message_State)msg.MsgObj;
				
				Debug_Log_OnScreen.PushLog("MsgState.Type" + MsgState.Type + Time.time);
				
				switch(MsgState.Type){
				case Message_State.StateType.InitEnd:
					// 誰からのイベントか判定
					if(msg.FromActor == Message.Actor.Player){
						Flag.isDonePlayerInit = true;
					}

					if(msg.FromActor == Message.Actor.Enemy){
						Flag.isDoneEnemyInit = true;
					}
					
					break;
					
				case Message_State.StateType.OpeningEnd:
					// 誰からのイベントか判定
					if(msg.FromActor == Message.Actor.Player){
						Flag.isDonePlayerOpening = true;
					}
					
					if(msg.FromActor == Message.Actor.Enemy){
						Flag.isDoneEnemyOpening = true;
					}
					break;

				case Message_State.StateType.Down:
					// 誰からのイベントか判定
					if(msg.FromActor == Message.Actor.Player){
						Flag.isPlayerDown = true;
					}
					
					if(msg.FromActor == Message.Actor.Enemy){
						Flag.isEnemyDown = true;
					}
					break;

				case Message_State.StateType.TKODown:
					// 誰からのイベントか判定
					if(msg.FromActor == Message.Actor.Player){
						Flag.isPlayerDown = true;
						Flag.isTKO = true;
					}
					
					if(msg.FromActor == Message.Actor.Enemy){
						Flag.isEnemyDown = true;
						Flag.isTKO = true;
					}
					break;
					
				case Message_State.StateType.StandUp:
					// 誰からのイベントか判定
					if(msg.FromActor == Message.Actor.Player){
						Flag.isPlayerDown = false;
					}
					
					if(msg.FromActor == Message.Actor.Enemy){
						Flag.isEnemyDown = false;
					}
					break;
					
				case Message_State.StateType.KO:
					// 誰からのイベントか判定
					if(msg.FromActor == Message.Actor.Player){
						Flag.isPlayerKO = true;
					}
					
					if(msg.FromActor == Message.Actor.Enemy){
						Flag.isEnemyKO = true;
					}
					break;

				case Message_State.StateType.StartSP:
					// 誰からのイベントか判定
					if(msg.FromActor == Message.Actor.Player){
						Flag.isPlayerSP = true;
					}
					
					if(msg.FromActor == Message.Actor.Enemy){
						Flag.isEnemySP = true;
					}
					break;

				case Message_State.StateType.StopSP:
					// 誰からのイベントか判定
					if(msg.FromActor == Message.Actor.Player){
						Flag.isPlayerSP = false;
					}
					
					if(msg.FromActor == Message.Actor.Enemy){
						Flag.isEnemySP = false;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Wraps the state in a Message from Scene to Player and hands it to MsgMgr.
		/// SendStateToEnemy differs only in its target.
		/// </summary>
		public void SendStateToPlayer(Message_State.StateType stateType)
		{
			Message_State State = new Message_State();
			State.Type = stateType;
			Message msg = new Message(Message.Actor.Scene, Message.Actor.Player, Message.MessageType.State, State);
			
			MsgMgr.SendMsg(msg);
		}
		
		public void SendStateToEnemy(Message_State.StateType stateType)
		{
			Message_State State = new Message_State();
			State.Type = stateType;
			Message msg = new Message(Message.Actor.Scene, Message.Actor.Enemy, Message.MessageType.State, State);
			
			MsgMgr.SendMsg(msg);
		}
		
		//==========================================================
		// 公開メソッド
		//==========================================================

		public Actor.Player.PlayerControl GetPlayerController()
		{
			_getPlayerController();
			
			return _PlayerController;
		}

		/// <summary>
		/// The same enemy object also provides _EnemyControllerforPC, read as the EnemyControl
		/// component.
		/// </summary>
		public ActorControlBase GetEnemyController()
		{
			_getEnemyController();
			
			return _EnemyController;
		}

		public Actor.Enemy.EnemyControl GetEnemyControllerforPC()
		{
			_getEnemyController();

			return _EnemyControllerforPC;
		}

		// デバッグ用　アニメポーズ処理
		public void ForceAnimePause(bool sw)
		{
			_getPlayerController();
			_PlayerController.ForceAnimePause(sw);

			_getEnemyController();
			_EnemyControllerforPC.ForceAnimePause(sw);
		}

		//----------------------------------------------------------
		// 効果音再生・停止処理
		//----------------------------------------------------------
		public void PlaySE(SE_ID seid, eSEChannel channel = eSEChannel.All)
		{
			_PlaySE(seid, channel);
		}
		
		public void StopSE(eSEChannel channel = eSEChannel.All)
		{
			_StopSE(channel);
		}

		//----------------------------------------------------------
		// ギブアップ実行
		//----------------------------------------------------------
		public bool ExecuteGiveUp()
		{
			Flag.isForceQuit = true;	// Update内で処理を行う

			return true;
		}

		//==========================================================
		// 非公開メソッド
		//==========================================================
		
		//----------------------------------------------------------
		// コールバック受信
		//----------------------------------------------------------
		private void _ButtonCallback(int id)
		{
			if(IsMainMode() == false){
				return;
			}
		}
		
		//----------------------------------------------------------
		// 次シーンへ
		//----------------------------------------------------------
		protected override void _GoNextScene(string nextSceneName)
		{
			base._GoNextScene(nextSceneName);
		}
		
		
		//----------------------------------------------------------
		// SE_ID を指定して SE を鳴らす
		//----------------------------------------------------------
		private void _PlaySE(SE_ID seid, eSEChannel channel = eSEChannel.All)
		{
			m_AudioManager.PlaySE(
				(int)seid,
				channel,
				stOption.SEDefault());
		}
		
		//----------------------------------------------------------
		// SE を止める
		//----------------------------------------------------------
		private void _StopSE(eSEChannel channel = eSEChannel.All)
		{
			m_AudioManager.StopSE(channel);
		}
		
		//----------------------------------------------------------
		// プレイヤーコントロールの取得
		//----------------------------------------------------------
		private void _getPlayerController()
		{
			Common.LogHelper.Log("_getPlayerController");
			
			if(_PlayerControllerObj == null){
				_PlayerControllerObj = Object.Instantiate(Resources.Load("Prefabs/BoxGame/Actor/PlayerCtrl"),
				                                          new Vector3(0, 0, 0),
				                                          Quaternion.identity) as GameObject;
				
				// 現在選択中の各キャラ画像を反映させる
				string fighterSpriteFullPath   = PlayerVariousCData.GetFighterSpriteSetFullPath();
				string suppoterSpriteFullPath  = PlayerVariousCData.SuppoterSpriteSetFullPath();

				// 挑戦者スプライトセットをロードし、配列を取得、プレイヤーのスプライトにセットする
				GameObject fighterSpriteSetObj = (GameObject)Resources.Load(fighterSpriteFullPath);
				GameObject.Find("Player_BasePoint").GetComponent<Draw.SpriteChanger>().SetSpriteArray(fighterSpriteSetObj.GetComponent<SpriteArray>().GetSpriteArray());
				
				// サポーター・スプライトセットをロードし、配列を取得、プレイヤーのスプライトにセットする
				GameObject supporterSpriteSetObj = (GameObject)Resources.Load(suppoterSpriteFullPath);
				GameObject.Find("PlayerSupporter").GetComponent<Draw.SpriteChanger>().SetSpriteArray(supporterSpriteSetObj.GetComponent<SpriteArray>().GetSpriteArray());

				
				_PlayerControllerObj.transform.parent = transform;
			}
			
			if(_PlayerController == null){
				_PlayerController = _PlayerControllerObj.GetComponent<Actor.Player.PlayerControl>();
			}
		}
		
		//----------------------------------------------------------
		// エネミーコントロールの取得
		//----------------------------------------------------------
		private void _getEnemyController()
		{
			Common.LogHelper.Log("_getEnemyController");
			
			if(_EnemyControllerObj == null){
				Stage stageData = StageCData.GetCurrentStageData();
				Object fighterData = Resources.Load(stageData.FighterDataFullPath);
				_EnemyControllerObj = Object.Instantiate(fighterData,
				                                          new Vector3(0, 0, 0),
				                                          Quaternion.identity) as GameObject;
				
				
				// ステージのスプライトセットをロードし、配列を取得、エネミーのスプライトにセットする
				GameObject fighterSpriteSetObj = (GameObject)Resources.Load(stageData.FighterSpriteSetFullPath);
				GameObject.Find("Enemy_BasePoint").GetComponent<SpriteChanger>().SetSpriteArray(fighterSpriteSetObj.GetComponent<SpriteArray>().GetSpriteArray());

				
				// ステージのサポータースプライトセットをロードし、配列を取得、サポータースプライトにセットする
				GameObject suppoterSpriteObj = (GameObject)Resources.Load(stageData.SuppoterSpriteSetFullPath);
				GameObject.Find("EnemySupporter").GetComponent<SpriteChanger>().SetSpriteArray(suppoterSpriteObj.GetComponent<SpriteArray>().GetSpriteArray());
				
				// ステージの背景を変更する
				GameObject.Find("BackGrounds/BattleBG").GetComponent<SpriteChanger>().ChangeSprite(stageData.BGpictureID);
				
				
				_EnemyControllerObj.transform.parent = transform;
			}
			
			if(_EnemyController == null){
				_EnemyController = _EnemyControllerObj.GetComponent<ActorControlBase>();
				_EnemyControllerforPC = _EnemyControllerObj.GetComponent<Actor.Enemy.EnemyControl>();
				
			}
		}
		
		//----------------------------------------------------------
		// BGM切り替え処理
		//----------------------------------------------------------
		private void _changeBGM(BGM_ID bgmid)
		{
			switch(bgmid) {
			case BGM_ID.Game:
				m_AudioManager.StopBGM(eBGMChannel.CH1);
				stOption gameBgmOption = stOption.BGMDefault();
				gameBgmOption.m_FadeInTime = 0.7f;
				gameBgmOption.m_bLoop = true;
				gameBgmOption.m_Volume = 0.5f;
				m_AudioManager.PlayBGM((int)BGM_ID.Game, eBGMChannel.CH0, gameBgmOption);
				break;
			case BGM_ID.PlayerDown:
			case BGM_ID.EnemyDown:
				m_AudioManager.StopBGM(eBGMChannel.CH0);
				stOption downBgmOption = stOption.BGMDefault();
				downBgmOption.m_FadeInTime = 0.7f;
				downBgmOption.m_bLoop = true;
				downBgmOption.m_Volume = 0.5f;
				m_AudioManager.PlayBGM((int)bgmid, eBGMChannel.CH1, downBgmOption);
				break;
			}
		}


		//----------------------------------------------------------
		// BGM停止処理
		//----------------------------------------------------------
		private void _stopAllBGM() {
			m_AudioManager.StopBGM(eBGMChannel.CH0);
			m_AudioManager.StopBGM(eBGMChannel.CH1);
		}

		private void _forcestopAllBGM() {
			m_AudioManager.ForceStopBGM(eBGMChannel.CH0);
			m_AudioManager.ForceStopBGM(eBGMChannel.CH1);
		}
		
		
		//----------------------------------------------------------
		// 必殺背景表示
		//----------------------------------------------------------
		private void _displaySpecialBG(bool display)
		{
			// Toggles only the renderer, so the background object stays active while hidden.
			_SpecialBGObj.GetComponent<MeshRenderer>().enabled = display;
		}


		// **** バトル結果メソッド ****
		//----------------------------------------------------------
		// クリア演出を判定
		//----------------------------------------------------------
		// 戦果からクリア演出を行うか判定する
		// Playerの場合、ステージのラストまで勝利かつ初回の場合
		// Enemyの場合、ヘビーコースで初回クリアの場合
		private bool GoClearSceneCheck(PlayerBattleResult battleresult) {
			bool returnValue = false;

			if (PlayerDataManager.GetCurrentPlayerCharacter() == PLAYER_CHARACTER.MainChara) {
				if (battleresult.IsCourseClear == true &&
				    PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CourseClearNum[(int)battleresult.CourseType] == 1) {
					returnValue = true;
				}
			} else {
				if (battleresult.IsCourseClear == true &&
				    battleresult.CourseType == COURSE_TYPE.HEAVY &&
				    PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CourseClearNum[(int)battleresult.CourseType] == 1) {
					returnValue = true;
				}
			}

			return returnValue;
		}
		
		//----------------------------------------------------------
		// 入力チェック
		//----------------------------------------------------------
		
		private bool tapChecker()
		{
			// マウスがタッチされているかチェック
			if (Input.GetMouseButtonDown(0)){
				
				// 警告ダイアログが出ていないことを確認
				Overlay.AlertDisplayManager adm = Overlay.AlertDisplayManager.GetInstance().GetComponent<Overlay.AlertDisplayManager>();
				if (adm.IsDisplay() == true) {
					return false;
				}

				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Pausing is allowed only during GAME and DOWN. The result is written both to the optional
		/// button and to the static BoxBattlePauser.IsAllowPause.
		/// </summary>
		public void setAllowPause(){
			bool pause_flg = false;
			switch(step)
			{
			case STEP.GAME:
			case STEP.DOWN:
				pause_flg = true;
				break;
			default:
				break;
			}
			
			if (_pauseBtn != null) {
				_pauseBtn.interactable = pause_flg;
			}
			BoxBattlePauser.IsAllowPause = pause_flg;
		}
		
		
	}
}
