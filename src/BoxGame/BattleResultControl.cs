/*
 * Drives the after-battle result screen as a step machine that advances once per frame. A caller
 * passes in a PlayerBattleResult through Start(result). Update then walks from IDLE through the
 * result panel, one parameter choice for each level gained, any pending info notices and an
 * optional rewarded-ad offer, and ends by posting analytics and tearing the display down. Each
 * frame Update first picks next_step from the current step, then runs that step's entry actions.
 * Most steps advance when Flag.isGoNextStep is set, either by their own entry action or by
 * _ButtonCallback when the player presses a spawned button. The ad and dialog callbacks end a run
 * by clearing Flag.isWorking, which IsWorking reports to the caller.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Common;
using Data;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using Analyze;
using Draw;
using static Lib.Audio;

namespace BoxGame
{
    /// <summary>
    /// バトル結果画面をつかさどるクラス
    /// </summary>
    public class BattleResultControl : MonoBehaviour
    {
        const bool LOGOUTPUT = true;

        /// <summary>
        /// 結果画面のステップ.
        /// </summary>
        private enum STEP
        {
            /// <summary> 無効.</summary>
            NONE = -1,

            /// <summary> アイドル状態.</summary>
            IDLE = 0,
            /// <summary> 初期化.</summary>
            INIT,

            /// <summary> 結果表示開始.</summary>
            RESULT_SHOW,
            /// <summary> 結果表示アニメーション中.</summary>
            RESULT_ANIME,
            /// <summary> 結果表示終了待ち.</summary>
            RESULT_WAIT,
            /// <summary> 結果表示終了.</summary>
            RESULT_CLOSE,

            /// <summary> パワーアップ.</summary>
            LEVELUP_SHOW,
            /// <summary> パワーアップ終了待ち.</summary>
            LEVELUP_WAIT,
            /// <summary> パワーアップ終了.</summary>
            LEVELUP_CLOSE,

            /// <summary> 情報画面表示中.</summary>
            INFO_SHOW,
            /// <summary> 情報画面表示終了待ち.</summary>
            INFO_WAIT,
            /// <summary> 情報表示終了.</summary>
            INFO_CLOSE,

            /// <summary> 広告.</summary>
            AD_SHOW,
            /// <summary>
            /// Waits for the ad offer to resolve. On entry it advances at once only when
            /// Flag.isAdPUWorking is clear.
            /// </summary>
            AD_WAIT,
            /// <summary>
            /// Passes straight through to END on the next frame.
            /// </summary>
            AD_CLOSE,

            /// <summary>
            /// The entry action posts analytics and destroys the result display. The step returns
            /// to IDLE once Flag.isWorking is false.
            /// </summary>
            END,

            /// <summary> 最大.</summary>
            NUM,
        };

        /// <summary>
        /// ゲーム中に使用するテキスト.
        /// </summary>
        private enum TEXTMESH
        {
            /// <summary>
            /// Values other than NONE and NUM index tm_array. The slots in use are filled from
            /// scene objects by _InitResult and _InitLVUP.
            /// </summary>
            NONE = -1,
            /// <summary> 獲得した経験値.</summary>
            RESULT_EXP1,
            /// <summary> 獲得した経験値数値.</summary>
            RESULT_EXP2,
            /// <summary> 獲得した経験値と共に獲得したボーナス.</summary>
            RESULT_EXP3,
            /// <summary> ボーナス表示.</summary>
            RESULT_EXP4,

            /// <summary> プレイヤーのレベル.</summary>
            RESULT_LV1,
            /// <summary> プレイヤーのレベル数値.</summary>
            RESULT_LV2,
            /// <summary> 次のレベルまでに必要な経験値.</summary>
            RESULT_LV3,
            /// <summary> 新記録表示.</summary>
            RESULT_STAR1,
            /// <summary> 新記録表示.</summary>
            RESULT_STAR2,
            /// <summary> 新記録表示.</summary>
            RESULT_STAR3,
            /// <summary> スタミナ表示.</summary>
            RESULT_STAMINADOWN,
            /// <summary> リバーストレインング表示.</summary>
            LEVELUP,
            /// <summary>
            /// Value texts beside the four parameter buttons on the level-up panel, holding POW,
            /// VIT, SPR and KAI in that order.
            /// </summary>
            LEVELUP_PARAM1,
            LEVELUP_PARAM2,
            LEVELUP_PARAM3,
            LEVELUP_PARAM4,
            INFO_1,
            INFO_2,

            /// <summary> 要素数.</summary>
            NUM,
        }

        /// <summary>
        /// 結果画面のボタン種別
        /// </summary>
        private enum eButton
        {
            /// <summary>
            /// _ButtonCallback casts the id passed by a pressed UI.Button to this enum.
            /// </summary>
            None = -1,
            OK = 0,                         //OK
            OK_WIN,                         //OK.WIN
            OK_LOSE,                        //OK.LOSE
            GO_NEXTGAME,                    //GO NEXT GAME
            GO_HOME,                        //GO HOME
            GO_CONTINUE,                    //GO CONTINUE

            /// <summary>
            /// Selection buttons on the level-up panel, numbered on from 11, so PARAMUP_2 is 12.
            /// _ButtonCallback maps PARAMUP_1 to 4 onto POW, VIT, SPR and KAI.
            /// </summary>
            PARAMUP_1 = 11,
            PARAMUP_2,
            PARAMUP_3,
            PARAMUP_4,

            Num
        };

        /// <summary>
        /// Where the player chose to go after the result screen. NONE means no choice has been
        /// made.
        /// </summary>
        public enum NEXTSCENE
        {
            NONE = -1,
            NEXTGAME = 0,
            CONTINUE,
            HOME,
            NUM,
        }

        /// <summary>
        /// Set by _ButtonCallback to HOME, NEXTGAME or CONTINUE and read by _CheckAd. Nothing in
        /// this class resets it between runs.
        /// </summary>
        public NEXTSCENE NextSceneReserve = NEXTSCENE.NONE;

        /// <summary>
        /// フラグ.
        /// </summary>
        struct FLAGS
        {
            /// <summary>
            /// Set by Start(result) to begin a run. Cleared at END or by the ad and dialog
            /// callbacks, and reported by IsWorking.
            /// </summary>
            public bool isWorking;          //!< 動作フラグ.
            /// <summary>
            /// Tracks whether btnObjList holds live buttons. _UnDisplayButton does nothing while it
            /// is false.
            /// </summary>
            public bool isDisplayButton;    //!< ボタンが画面にある.
            /// <summary>
            /// Handshake between entry actions or button presses and the transition switch. Each
            /// transition consumes it by setting it back to false.
            /// </summary>
            public bool isGoNextStep;       //!< 次のステップに移行
            /// <summary>
            /// Makes _StartEXPAnime animate the gauge rather than set it directly. INIT sets it,
            /// and it is cleared after the pass that runs with no points left has animated.
            /// </summary>
            public bool isEXPGuageAnime;    //!< EXPゲージのアニメを行う
            /// <summary>
            /// Set when the ad offer dialog is shown. AD_WAIT advances on entry only while it is
            /// clear.
            /// </summary>
            public bool isAdPUWorking;

            /// <summary>
            /// Puts every flag back to false.
            /// </summary>
            public void Init()
            {
                isWorking = false;
                isDisplayButton = false;
                isGoNextStep = false;
                isEXPGuageAnime = false;
                isAdPUWorking = false;
            }
        };

        /// <summary>
        /// バトルのステップ.
        /// </summary>
        private STEP step = STEP.NONE;
        /// <summary>
        /// 次のフレームのバトルのステップ.
        /// </summary>
        private STEP next_step = STEP.IDLE;
        /// <summary>
        /// 予約されたステップ.
        /// </summary>
        private STEP reserved_step = STEP.NONE;

        /// <summary>
        /// シーン制御用のタイマー.
        /// </summary>
        private float sceneTimer = 0.0f;

        /// <summary>
        /// 制御用フラグ.
        /// </summary>
        FLAGS Flag;

        /// <summary>
        /// リザルト演出処理をまとめたもの
        /// </summary>
        private GameObject ResultPanel;

        /// <summary>
        /// Found by name in _InitInfo, shown by _DisplayInfo and hidden by _UnDisplayInfo.
        /// </summary>
        private GameObject InfoPanel;

        /// <summary>
        /// Found by name in _InitLVUP. _DisplayLVUP wires its four BtnParam children.
        /// </summary>
        private GameObject LVUPPanel;

        /// <summary>
        /// Shown alongside the result and info panels, and hidden when they close.
        /// </summary>
        private GameObject StaminaPanel;

        /// <summary>
        /// リザルト演出方処理をまとめたPrefab
        /// </summary>
        public GameObject ResultDisplayObjectPrefab;

        /// <summary>
        /// 実体化したリザルト申す方処理
        /// </summary>
        private GameObject ResultDisplayObjectEntity;

        /// <summary>
        /// テキストメッシュ.
        /// </summary>
        private TextMesh[] tm_array = new TextMesh[(int)TEXTMESH.NUM];

        /// <summary>
        /// 上げられるパラメータの回数
        /// </summary>
        int _upParamMax = 0;

        /// <summary>
        /// のこり
        /// </summary>
        private int _upParamRest = 0;

        /// <summary>
        /// 選択したレベルアップパラメータ
        /// </summary>
        private ABILITY_TYPE _upParamType = ABILITY_TYPE.NONE;

        /// <summary>
        /// Level-up effect prefab, loaded once in Start. _UpdateDisplayResult instantiates it on
        /// each pass that gains a level.
        /// </summary>
        private UnityEngine.Object LVUPAnime;

        /// <summary>
        /// The live effect instance. _UnDisplayResult destroys it before the panel hides.
        /// </summary>
        private UnityEngine.Object LVUPAnimeEntity;

        /// <summary>
        /// 上げたレベルアップパラメータ
        /// </summary>
        private int[] _upParamCount = new int[(int)ABILITY_TYPE.NUM];

        /// <summary>
        /// 配置されているボタン保存用.
        /// </summary>
        private List<GameObject> btnObjList = new List<GameObject>();

        /// <summary>
        /// 戦闘で使用するシーンマネージャー.
        /// </summary>
        private BoxBattleScene BattleSceneMng = null;

        /// <summary>
        /// ユーザ通知用ダイアログ.
        /// </summary>
        GameObject _dialogMgr = null;

        /// <summary>
        /// 戦闘結果.
        /// </summary>
        Data.PlayerBattleResult _PlayerBattleResult = null;

        /// <summary>
        /// コース名からイベント詳細に変換する辞書
        /// </summary>
        static readonly Dictionary<COURSE_TYPE, eEventSubType> CourseToEVSubType = new Dictionary<COURSE_TYPE, eEventSubType>()
        {
            { COURSE_TYPE.BEGINNER, eEventSubType.Beginner },
            { COURSE_TYPE.LIGHT,    eEventSubType.Light },
            { COURSE_TYPE.MIDDLE,   eEventSubType.Middle },
            { COURSE_TYPE.HEAVY,    eEventSubType.Heavy },
        };

        /// <summary>
        /// スキル名からイベントラベルに変換する辞書
        /// </summary>
        static readonly Dictionary<SKILL_TYPE, eEventLabelType> SkillToEVLabel = new Dictionary<SKILL_TYPE, eEventLabelType>()
        {
            { SKILL_TYPE.NONE,              eEventLabelType.Skill_None },
            { SKILL_TYPE.N00_PUNCH,         eEventLabelType.Skill_N00 },
            { SKILL_TYPE.N01_ONETWO_UPPER,  eEventLabelType.Skill_N01 },
            { SKILL_TYPE.N02_TAME,          eEventLabelType.Skill_N02 },
            { SKILL_TYPE.N03_SHAGAMI,       eEventLabelType.Skill_N03 },
            { SKILL_TYPE.S00_FLICKER,       eEventLabelType.Skill_S00 },
            { SKILL_TYPE.S01_GEYSER,        eEventLabelType.Skill_S01 },
            { SKILL_TYPE.S02_SCREW,         eEventLabelType.Skill_S02 },
            { SKILL_TYPE.S03_SSWORD,        eEventLabelType.Skill_S03 },
        };

        /// <summary>
        /// Set by the loaded event and cleared by the load-failure event. The Yes answer in
        /// _PlayMoviePU_CB shows the video only while this is true.
        /// </summary>
        private bool IsAdMovieLoaded = false;

        /// <summary>
        /// Prepares the on-screen log before the first Update, whose step transitions push entries
        /// to it.
        /// </summary>
        private void Awake()
        {
            Debug_Log_OnScreen.Init();
        }

        /// <summary>
        /// 初期化処理.
        /// </summary>
        void Start()
        {
            // BoxBattleScene must sit on the same GameObject. Sound effects are played through it
            // in _PlaySE and stopped through it in RESULT_WAIT.
            BattleSceneMng = this.GetComponent<BoxBattleScene>();
            // Can be null when no object of this name is active. The dialog paths check for null
            // before use.
            _dialogMgr = GameObject.Find("DialogManager");
            // Loaded once here and instantiated once for each level gained.
            LVUPAnime = Resources.Load("Prefabs/BoxResult/LevelUp");

            // Requests the first rewarded video early, so one may be loaded by the time an offer
            // is made.
            AdMovieInitialize();
        }

        /// <summary>
        /// Identifiers passed to MobileAds.Initialize and to LoadAd.
        /// </summary>
        private const string appId = "YOUR_ADMOB_APP_ID";
        private const string adRewardUnitID = "YOUR_ADMOB_REWARD_UNIT_ID";

        /// <summary>
        /// Shared rewarded-video instance from the Google Mobile Ads plugin. Its events drive the
        /// load state, the reward and the end of the flow.
        /// </summary>
        private RewardBasedVideoAd rewardBasedVideo;

        /// <summary>
        /// Initializes the SDK and subscribes all four handlers before requesting a load, so the
        /// loaded or failed result reaches IsAdMovieLoaded.
        /// </summary>
        private void AdMovieInitialize()
        {
            MobileAds.Initialize(appId);
            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdFailedToLoad += RewardBasedVideo_OnAdFailedToLoad;
            rewardBasedVideo.OnAdRewarded += RewardBasedVideo_OnAdRewarded;
            rewardBasedVideo.OnAdClosed += RewardBasedVideo_OnAdClosed;
            rewardBasedVideo.OnAdLoaded += RewardBasedVideo_OnAdLoaded;

            AdRequest request = new AdRequest.Builder().Build();
            if (rewardBasedVideo != null)
            {
                rewardBasedVideo.LoadAd(request, adRewardUnitID);
            }
        }

        /// <summary>
        /// Marks a video as ready. Only this flag lets a Yes answer show it.
        /// </summary>
        private void RewardBasedVideo_OnAdLoaded(object sender, System.EventArgs e)
        {
            Debug.Log("BattleResultConstrol : AdMovie Loaded.");
            IsAdMovieLoaded = true;
        }

        /// <summary>
        /// Ends the flow whenever the video closes, rewarded or not, by clearing isWorking.
        /// </summary>
        private void RewardBasedVideo_OnAdClosed(object sender, System.EventArgs e)
        {
            Debug.Log("BattleResultConstrol : OnAdClosed AdMovie");

            // End Flow.
            Flag.isWorking = false;
        }

        /// <summary>
        /// Grants the reward. BoostParamOn returns the parameter it raised, and that parameter's
        /// display name goes into a notice dialog whose OK callback also clears isWorking.
        /// </summary>
        private void RewardBasedVideo_OnAdRewarded(object sender, Reward e)
        {
            Debug.Log("BattleResultControl : Complete Ad Movie Rewarded");

            // Execute Rebound.
            ABILITY_TYPE reboundParam = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).BoostParamOn();
            string reboundParamName = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetPlayerParamName(reboundParam);

            Debug.Log("Power up!");
            // Display Dialog.
            if (_dialogMgr != null)
            {
                string powerupText = "ゆっくり休息して\n<color=#ff4324>" + reboundParamName + "</color>が大幅アップしたよ！\n<color=#803939>（次のバトルだけ有効だよ）</color>";
                _dialogMgr.GetComponent<DialogManager>().Generate(DialogManager.DIALOG_TYPE.OK_NORMAL, powerupText, this._AfterPlayMoviePU_CB);
            }
        }

        /// <summary>
        /// Leaves the flag false, so a later Yes answer ends the flow without showing a video.
        /// </summary>
        private void RewardBasedVideo_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            Debug.Log("BattleResultControl : Failed load AdMovie");

            IsAdMovieLoaded = false;
        }

        /// <summary>
        /// 更新処理.
        /// </summary>
        void Update()
        {
            // Time spent in the current step. It is reset to zero on every transition.
            sceneTimer += Time.deltaTime;

            // First pass: choose next_step from the current step. Most cases move on only when
            // isGoNextStep has been set by an entry action or a button, and they clear it as they
            // consume it.
            switch (step)
            {
                // Stays here until Start(result) sets isWorking.
                case STEP.IDLE:
                    if (Flag.isWorking)
                        next_step = STEP.INIT;
                    break;

                // INIT's entry action already set isGoNextStep, so this moves on one frame after
                // entering.
                case STEP.INIT:
                    if (Flag.isGoNextStep == true)
                    {
                        next_step = STEP.RESULT_SHOW;
                        Flag.isGoNextStep = false;
                    }
                    break;

                case STEP.RESULT_SHOW:
                    if (Flag.isGoNextStep == true)
                    {
                        next_step = STEP.RESULT_ANIME;
                        Flag.isGoNextStep = false;
                    }
                    break;

                // Advances only once the panel is active and ResultAnimeControl reports that the
                // EXP gauge animation has finished.
                case STEP.RESULT_ANIME:
                    if (ResultPanel.activeInHierarchy && !ResultPanel.GetComponent<ResultAnimeControl>().IsEXPGuageAnimation())
                        next_step = STEP.RESULT_WAIT;
                    break;

                // Waits for a button press, which _ButtonCallback turns into isGoNextStep.
                case STEP.RESULT_WAIT:
                    if (Flag.isGoNextStep == true)
                    {
                        next_step = STEP.RESULT_CLOSE;
                        Flag.isGoNextStep = false;
                    }
                    break;

                // Routes the flow after the result panel closes: pending level-ups first, then
                // info notices, then the ad offer. Example: BeforeLV 3 and AfterLV 5 give two
                // level-up passes before any notice is shown.
                case STEP.RESULT_CLOSE:
                    if (Flag.isGoNextStep == true)
                    {
                        if(_CheckLVUP())
                        {
                            next_step = STEP.LEVELUP_SHOW;
                        }
                        else if(_CheckInfo())
                        {
                            next_step = STEP.INFO_SHOW;
                        }
                        else
                        {
                            next_step = STEP.AD_SHOW;
                        }

                        Flag.isGoNextStep = false;
                    }
                    break;

                case STEP.LEVELUP_SHOW:
                    if (Flag.isGoNextStep == true)
                    {
                        // A reserved step, when one is set, replaces the usual LEVELUP_WAIT and is
                        // cleared after use.
                        if(reserved_step != STEP.NONE)
                        {
                            next_step = reserved_step;
                            reserved_step = STEP.NONE;
                        }
                        else
                        {
                            next_step = STEP.LEVELUP_WAIT;
                        }

                        Flag.isGoNextStep = false;
                    }
                    break;

                // The OK button spawned by the per-step check at the end of Update sets
                // isGoNextStep here.
                case STEP.LEVELUP_WAIT:
                    if (Flag.isGoNextStep == true)
                    {
                        next_step = STEP.LEVELUP_CLOSE;
                        Flag.isGoNextStep = false;
                    }
                    break;

                // After each confirmed point the result panel is shown again, with the level and
                // the gauge advanced by one.
                case STEP.LEVELUP_CLOSE:
                    if (Flag.isGoNextStep == true)
                    {
                        next_step = STEP.RESULT_SHOW;
                        Flag.isGoNextStep = false;
                    }
                    break;

                case STEP.INFO_SHOW:
                    if (Flag.isGoNextStep == true)
                    {
                        // Same reserved-step override as in LEVELUP_SHOW.
                        if(reserved_step != STEP.NONE)
                        {
                            next_step = reserved_step;
                            reserved_step = STEP.NONE;
                        }
                        else
                        {
                            next_step = STEP.INFO_WAIT;
                        }
                        Flag.isGoNextStep = false;
                    }
                    break;

                case STEP.INFO_WAIT:
                    if (Flag.isGoNextStep == true)
                    {
                        next_step = STEP.INFO_CLOSE;
                        Flag.isGoNextStep = false;
                    }
                    break;
                
                // Loops back to INFO_SHOW while InfoData still reports pending events, so several
                // notices appear one after another.
                case STEP.INFO_CLOSE:
                    if (Flag.isGoNextStep == true)
                    {
                        if(_CheckInfo())
                        {
                            next_step = STEP.INFO_SHOW;
                        }
                        else
                        {
                            next_step = STEP.AD_SHOW;
                        }

                        Flag.isGoNextStep = false;
                    }
                    break;

                // Entry actions set isGoNextStep on both the offer and no-offer paths, so this
                // moves on the next frame.
                case STEP.AD_SHOW:
                    if (Flag.isGoNextStep == true)
                    {
                        next_step = STEP.AD_WAIT;
                        Flag.isGoNextStep = false;
                    }
                    break;

                // Moves on only when something sets isGoNextStep while waiting. The AD_WAIT entry
                // action does that when no offer is in progress.
                case STEP.AD_WAIT:
                    if (Flag.isGoNextStep == true)
                    {
                        next_step = STEP.AD_CLOSE;
                        Flag.isGoNextStep = false;
                    }
                    break;

                case STEP.AD_CLOSE:
                    if (Flag.isGoNextStep == true)
                    {
                        next_step = STEP.END;
                        Flag.isGoNextStep = false;
                    }
                    break;

                // Returns to IDLE once END's entry action has cleared isWorking. IDLE then
                // rebuilds the display for another Start(result).
                case STEP.END:
                    if (!Flag.isWorking)
                    {
                        next_step = STEP.IDLE;
                    }
                    break;
            }

            //ステップが動いた時に初期化しなければならない処理.
            if (next_step != STEP.NONE)
            {
                switch (next_step)
                {
                    // Entered on the very first frame, because next_step starts as IDLE, and again
                    // after each END. An existing ResultDisplay object is used when no prefab is
                    // assigned; otherwise a fresh instance is created.
                    case STEP.IDLE:
                        Debug_Log_OnScreen.PushLog("-> STEP.IDLE" + Time.time);
                        if(ResultDisplayObjectPrefab == null)
                        {
                            ResultDisplayObjectEntity = GameObject.Find("ResultDisplay");
                        }
                        else
                        {
                            ResultDisplayObjectEntity = (GameObject)GameObject.Instantiate(ResultDisplayObjectPrefab);
                        }
                        // Each _Init call finds its panel with GameObject.Find, which returns only
                        // active objects. It must therefore run before the matching _UnDisplay
                        // call deactivates that panel.
                        _InitResult();
                        _UnDisplayResult();
                        _InitInfo();
                        _UnDisplayInfo();
                        _InitLVUP();
                        _UnDisplayLVUP();
                        _InitStamina();
                        _UnDisplayStamina();

                        // The dark backdrop stays hidden until RESULT_SHOW.
                        ResultDisplayObjectEntity.transform.Find("BlackBG").GetComponent<SpriteRenderer>().enabled = false;
                        break;

                    case STEP.INIT:
                        Debug_Log_OnScreen.PushLog("-> STEP.INIT" + Time.time);
                        // Number of parameter points to hand out, one per level gained. Example:
                        // BeforeLV 3 and AfterLV 5 give 2. _upParamRest counts down from this
                        // value as points are confirmed.
                        _upParamMax = _PlayerBattleResult.AfterLV - _PlayerBattleResult.BeforeLV;
                        _upParamRest = _upParamMax;
                        Flag.isEXPGuageAnime = true;
                        Flag.isGoNextStep = true;
                        break;
                    case STEP.RESULT_SHOW:
                        Debug_Log_OnScreen.PushLog("-> STEP.RESULT_SHOW" + Time.time);
                        // Turns the backdrop on. The gauge animation needs an active ResultPanel,
                        // so _DisplayResult must run before _StartEXPAnime.
                        ResultDisplayObjectEntity.transform.Find("BlackBG").GetComponent<SpriteRenderer>().enabled = true;
                        _DisplayStamina();
                        _DisplayResult();
                        _StartEXPAnime();
                        Flag.isGoNextStep = true;
                        break;

                    case STEP.RESULT_ANIME:
                        Debug_Log_OnScreen.PushLog("-> STEP.RESULT_ANIME" + Time.time);
                        break;

                    case STEP.RESULT_WAIT:
                        // Silences the gauge sound that _StartEXPAnime started on SP_CH0.
                        BattleSceneMng.StopSE(eSEChannel.SP_CH0);
                        Debug_Log_OnScreen.PushLog("-> STEP.RESULT_WAIT" + Time.time);
                        // Adds the level arrow, the level-up effect and the buttons once the gauge
                        // has settled.
                        _UpdateDisplayResult();
                        break;

                    case STEP.RESULT_CLOSE:
                        Debug_Log_OnScreen.PushLog("-> STEP.RESULT_CLOSE" + Time.time);
                        // Hides the result panel together with its buttons and the level-up
                        // effect.
                        _UnDisplayResult();
                        _UnDisplayStamina();
                        Flag.isGoNextStep = true;
                        break;

                    case STEP.LEVELUP_SHOW:
                        Debug_Log_OnScreen.PushLog("-> STEP.LEVELUP_SHOW" + Time.time);
                        // Guard for reaching this step with no points left; the step still
                        // advances. Otherwise the selection is reset, so no earlier choice carries
                        // over.
                        if(!_CheckLVUP())
                        {
                            Flag.isGoNextStep = true;
                            break;
                        }
                            _upParamType = ABILITY_TYPE.NONE;
                            _DisplayLVUP();
                            Flag.isGoNextStep = true;
                        break;

                    // Entering adds nothing. The OK button appears only after a parameter is
                    // chosen, through the check that follows the transition block.
                    case STEP.LEVELUP_WAIT:
                        Debug_Log_OnScreen.PushLog("-> STEP.LEVELUP_WAIT" + Time.time);
                        break;

                    case STEP.LEVELUP_CLOSE:
                        Debug_Log_OnScreen.PushLog("-> STEP.LEVELUP_CLOSE" + Time.time);
                        // Spends the chosen point before the panel hides. The following
                        // RESULT_SHOW reads the reduced _upParamRest for its level text and gauge.
                        _confirmParamUp();
                        _UnDisplayLVUP();
                        Flag.isGoNextStep = true;
                        break;

                    case STEP.INFO_SHOW:
                        Debug_Log_OnScreen.PushLog("-> STEP.INFO_SHOW" + Time.time);
                        // Same guard pattern as LEVELUP_SHOW. The stamina panel is shown with each
                        // notice.
                        if(!_CheckInfo())
                        {
                            Flag.isGoNextStep = true;
                            break;
                        }
                            _DisplayStamina();
                            _DisplayInfo();
                            Flag.isGoNextStep = true;
                        break;

                    case STEP.INFO_WAIT:
                        Debug_Log_OnScreen.PushLog("-> STEP.INFO_WAIT" + Time.time);
                        break;

                    case STEP.INFO_CLOSE:
                        Debug_Log_OnScreen.PushLog("-> STEP.INFO_CLOSE" + Time.time);
                        _UnDisplayInfo();
                        _UnDisplayStamina();
                        Flag.isGoNextStep = true;
                        break;

                    case STEP.AD_SHOW:
                        Debug_Log_OnScreen.PushLog("-> STEP.AD_SHOW" + Time.time);
                        // No offer is made on the beginner course or when the choice was home; the
                        // rules are in _CheckAd. The step advances either way.
                        if (!_CheckAd())
                        {
                            Flag.isGoNextStep = true;
                            break;
                        }
                        

                            // Marks an offer in progress, so AD_WAIT does not pass straight
                            // through. The dialog answer and the ad callbacks then end the flow
                            // through isWorking.
                            Flag.isAdPUWorking = true;
                        _DisplayAd();
                            Flag.isGoNextStep = true;
                        break;

                    case STEP.AD_WAIT:
                        Debug_Log_OnScreen.PushLog("-> STEP.AD_WAIT" + Time.time);

                        // Passes straight through when no offer was made.
                        if (!Flag.isAdPUWorking)
                        {
                            Flag.isGoNextStep = true;
                        }
                        
                        break;

                    case STEP.AD_CLOSE:
                        Debug_Log_OnScreen.PushLog("-> STEP.AD_CLOSE" + Time.time);
                        Flag.isGoNextStep = true;
                        break;

                    case STEP.END:

                        // Posts analytics while _PlayerBattleResult and _upParamCount still hold
                        // this run's values. Then the display is removed and the run ends.
                        _Analyze();
                        GameObject.DestroyImmediate(ResultDisplayObjectEntity);
                        ResultDisplayObjectEntity = null;
                        Flag.isWorking = false;
                        break;
                }

                // Commits the transition. next_step stays NONE until a case picks a new one.
                step = next_step;
                next_step = STEP.NONE;
                sceneTimer = 0.0f;
            }

            // Per-frame work for the current step, done after any transition.
            switch (step)
            {
                case STEP.LEVELUP_WAIT:
                    // Once a parameter is selected, a single OK button is shown in win or lose
                    // style. isDisplayButton stops it from being rebuilt every frame, and choosing
                    // another parameter afterwards keeps the existing button.
                    if (_upParamType != ABILITY_TYPE.NONE && !Flag.isDisplayButton)
                    {
                        if(_PlayerBattleResult.IsWin)
                        {
                            _DisplayButton(eButton.OK_WIN);
                        }
                        else
                        {
                            _DisplayButton(eButton.OK_LOSE);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// シーンの実行開始処理.
        /// </summary>
        public void Start(PlayerBattleResult _result)
        {
            // Ignored while a run is in progress, so a second call cannot replace the result
            // mid-screen.
            if (Flag.isWorking)
                return;

            // The result is read by every step and by _Analyze at END.
            _PlayerBattleResult = _result;

            // On the next Update, IDLE sees this flag and moves to INIT.
            Flag.isWorking = true;
        }

        /// <summary>
        /// シーンが実行中かを調べる.
        /// </summary>
        /// <returns></returns>
        public bool IsWorking()
        {
            return Flag.isWorking;
        }

        /// <summary>
        /// リザルトパネルの初期化.
        /// </summary>
        private void _InitResult()
        {
            //Panel
            ResultPanel = GameObject.Find("ResultPanel");

            //経験値
            tm_array[(int)TEXTMESH.RESULT_EXP2] = GameObject.Find("TextExp2").GetComponent<TextMesh>();
            // Each lookup searches the whole scene by object name and takes the first active
            // match.
            tm_array[(int)TEXTMESH.RESULT_EXP4] = GameObject.Find("TextExpBonus").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.RESULT_LV1] = GameObject.Find("TextNowLV").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.RESULT_LV2] = GameObject.Find("TextAfterLV").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.RESULT_LV3] = GameObject.Find("TextNextExp").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.RESULT_STAR1] = GameObject.Find("TextNewRecore").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.RESULT_STAR2] = GameObject.Find("TextStar").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.RESULT_STAR3] = GameObject.Find("TextBattleResult").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.RESULT_STAMINADOWN] = GameObject.Find("TextStaminaDown").GetComponent<TextMesh>();
        }

        /// <summary>
        /// リザルト演出開始.
        /// </summary>
        private void _DisplayResult()
        {
            // Reactivated on every pass through RESULT_SHOW, including each return after a
            // level-up.
            ResultPanel.SetActive(true);
            if (_PlayerBattleResult.IsWin == true)
            {
                // Sprite index 0 marks a win and 1 a loss.
                ResultPanel.transform.Find("WinLose").GetComponent<SpriteChanger>().ChangeSprite(0);
            }
            else
            {
                ResultPanel.transform.Find("WinLose").GetComponent<SpriteChanger>().ChangeSprite(1);
            }

            tm_array[(int)TEXTMESH.RESULT_EXP2].text = "" + _PlayerBattleResult.AddedExp;
            // Level reached so far on this screen: BeforeLV plus the points already confirmed.
            // Example: BeforeLV 3, max 2 and rest 1 show LV4.
            tm_array[(int)TEXTMESH.RESULT_LV1].text = "LV" + (_PlayerBattleResult.BeforeLV + (_upParamMax - _upParamRest));
            // The arrow and next-level texts are filled later by _UpdateDisplayResult.
            tm_array[(int)TEXTMESH.RESULT_LV2].text = "";
            tm_array[(int)TEXTMESH.RESULT_LV3].text = "";
            // The record text appears only when the star count rose above the previous best.
            if (_PlayerBattleResult.AfterStarNum > _PlayerBattleResult.BeforeStarNum)
                tm_array[(int)TEXTMESH.RESULT_STAR1].text = "NEW RECORD!";
            else
                tm_array[(int)TEXTMESH.RESULT_STAR1].text = "";

            string starText;

            // Builds three stars and wraps the unearned ones in a rich-text color tag. Any count
            // outside 1 to 3 puts all three stars inside that tag.
            switch(_PlayerBattleResult.ThisGameStarNum)
            {
                case 1:
                    starText = "★<color=#77777777>★★</color>";
                    break;
                case 2:
                    starText = "★★<color=#77777777>★</color>";
                    break;
                case 3:
                    starText = "★★★";
                    break;
                default:
                    starText = "<color=#77777777>★★★</color>";
                    break;
            }
            tm_array[(int)TEXTMESH.RESULT_STAR2].text = starText;
            tm_array[(int)TEXTMESH.RESULT_STAR3].text = "終了ラウンド " + _PlayerBattleResult.EndRound + "  プレイヤーダウン " + _PlayerBattleResult.PlayerDownCount;
            // The bonus line stays blank when no bonus was earned.
            if(_PlayerBattleResult.BonusExp == 0)
            {
                tm_array[(int)TEXTMESH.RESULT_EXP4].text = "";
            }
            else
            {
                tm_array[(int)TEXTMESH.RESULT_EXP4].text = "(★BONUS " + _PlayerBattleResult.BonusExp + ")";
            }

            tm_array[(int)TEXTMESH.RESULT_STAMINADOWN].text = "";
        }

        /// <summary>
        /// Runs on entering RESULT_WAIT, after the gauge has stopped, to show the level change and
        /// the buttons that lead on.
        /// </summary>
        private void _UpdateDisplayResult()
        {
            ResultPanel.SetActive(true);
            if(_upParamRest > 0)
            {
                // Shows the level this pass reaches: BeforeLV + (max - (rest - 1)). Example:
                // BeforeLV 3, max 2 and rest 2 give → 4, and the next pass with rest 1 gives → 5.
                // It also spawns the level-up effect and plays its sound.
                tm_array[(int)TEXTMESH.RESULT_LV2].text = "→ " + (_PlayerBattleResult.BeforeLV + (_upParamMax - (_upParamRest - 1)));
                LVUPAnimeEntity = Instantiate(LVUPAnime);
                _PlaySE(BoxBattleScene.SE_ID.LevelUp);
            }
            else
            {
                tm_array[(int)TEXTMESH.RESULT_LV2].text = "";
            }

            if (_upParamRest == 0)
            {
                // Runs only once no points remain. ExpForLevelUp minus AfterExp is the experience
                // still needed; example: 350 - 260 shows 90. A negative ExpForLevelUp selects the
                // level-max message instead.
                int nextEXP = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).ExpForLevelUp - _PlayerBattleResult.AfterExp;
                if (PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).ExpForLevelUp >= 0)
                {
                    tm_array[(int)TEXTMESH.RESULT_LV3].text = "つぎのレベルまで " + nextEXP;
                }
                else
                {
                    tm_array[(int)TEXTMESH.RESULT_LV3].text = "レベルＭＡＸだよ";
                }
            }

            // Buttons that leave the screen appear only when nothing else follows: Next and Home
            // if another stage exists, or Continue and Home after a loss. Otherwise a single OK
            // button in win or lose style leads to the next screen.
            if (!_CheckInfo() && !_CheckLVUP() && _PlayerBattleResult.IsNextStageExist)
            {
                _DisplayButton(eButton.GO_NEXTGAME);
            }
            else if(!_CheckInfo() && !_CheckLVUP() && !_PlayerBattleResult.IsWin)
            {
                _DisplayButton(eButton.GO_CONTINUE);
            }
            else if(_PlayerBattleResult.IsWin)
            {
                _DisplayButton(eButton.OK_WIN);
            }
            else
            {
                _DisplayButton(eButton.OK_LOSE);
            }
        }

        /// <summary>
        /// リザルト演出終了.
        /// </summary>
        private void _UnDisplayResult()
        {
            _UnDisplayButton();
            // Destroys the level-up effect instance, so each pass leaves none behind.
            if(LVUPAnimeEntity != null)
            {
                GameObject.DestroyImmediate(LVUPAnimeEntity);
                LVUPAnimeEntity = null;
            }
            ResultPanel.SetActive(false);
        }

        /// <summary>
        /// ゲージのアニメーション開始
        /// </summary>
        private void _StartEXPAnime()
        {
            // Skipped while the panel is inactive, because the gauge component lives on it.
            if (!ResultPanel.activeInHierarchy)
                return;

            // Level shown on this pass, using the same formula as the LV text.
            int nowLevelBefore = _PlayerBattleResult.BeforeLV + (_upParamMax - _upParamRest);
            Common.LogHelper.Log("DisplayLV:" + nowLevelBefore);

            // Progress into the current level at the start of the battle. On later passes
            // BeforeExp lies below this level's threshold, so the value is clamped to 0 and the
            // gauge starts empty.
            int forNextEXPCurrentBefore = _PlayerBattleResult.BeforeExp - PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetExpForLevel(nowLevelBefore);
            if (forNextEXPCurrentBefore < 0)
                forNextEXPCurrentBefore = 0;

            int forNextEXPCurrentAfter = 0;

            // A negative threshold for the next level is treated as having no further level, which
            // gives 0.
            if (PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetExpForLevel(nowLevelBefore + 1) < 0)
            {
                forNextEXPCurrentAfter = 0;
            }
            else
            {
                // If AfterExp reaches the next threshold, the gauge fills the whole level span.
                // Otherwise it stops at AfterExp's progress within the level.
                if(_PlayerBattleResult.AfterExp >= PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetExpForLevel(nowLevelBefore + 1))
                {
                    forNextEXPCurrentAfter = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetExpForLevel(nowLevelBefore + 1) - PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetExpForLevel(nowLevelBefore);
                }
                else
                {
                    forNextEXPCurrentAfter = _PlayerBattleResult.AfterExp - PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetExpForLevel(nowLevelBefore);
                }
            }

            int forNextEXPTotal = 0;

            if (PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetExpForLevel(nowLevelBefore + 1) < 0)
            {
                forNextEXPTotal = 0;
            }
            else
            {
                // Width of the current level span in experience points.
                forNextEXPTotal = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetExpForLevel(nowLevelBefore + 1) - PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetExpForLevel(nowLevelBefore);
            }

            Common.LogHelper.Log("forNextEXPCurrentBefore:" + forNextEXPCurrentBefore);
            Common.LogHelper.Log("forNextEXPCurrentAfter:" + forNextEXPCurrentAfter);
            Common.LogHelper.Log("forNextEXPTotal:" + forNextEXPTotal);

            float guageBefore = ((float)forNextEXPCurrentBefore / (float)forNextEXPTotal) * 100;
            float guageAfter = ((float)forNextEXPCurrentAfter / (float)forNextEXPTotal) * 100;
            // Example with thresholds 100 for LV3, 200 for LV4 and 350 for LV5, BeforeExp 150 and
            // AfterExp 260: the LV3 pass goes from 50% to 100%, and the LV4 pass from 0% to 40%. A
            // span of zero shows a full gauge.
            if (forNextEXPTotal == 0)
            {
                guageBefore = 100;
                guageAfter = 100;
            }
            else
            {
                guageBefore = ((float)forNextEXPCurrentBefore / (float)forNextEXPTotal) * 100;
                guageAfter = ((float)forNextEXPCurrentAfter / (float)forNextEXPTotal) * 100;
            }

            if (Flag.isEXPGuageAnime)
            {
                // Animates on every pass up to and including the one with no points left, which
                // then clears the flag. The PointUp sound plays on SP_CH0, so RESULT_WAIT can stop
                // it.
                ResultPanel.GetComponent<ResultAnimeControl>().StartAnimeEXPGuage(guageBefore, guageAfter);
                _PlaySE(BoxBattleScene.SE_ID.PointUp, eSEChannel.SP_CH0);

                if(_upParamRest == 0)
                {
                    Flag.isEXPGuageAnime = false;
                }
            }
            else
            {
                // Without animation the gauge jumps straight to its end value.
                ResultPanel.GetComponent<ResultAnimeControl>().SetEXPGuage(guageAfter);
            }
        }

        private bool _CheckInfo()
        {
            // True when InfoData.EventChecker reports at least one pending event. It is asked
            // again after each notice to decide whether another one follows.
            EVENT_TYPE[] shows = InfoData.EventChecker();
            if (shows.Length == 0)
                return false;

            return true;
            
        }

        private void _InitInfo()
        {
            InfoPanel = GameObject.Find("InfoPanel");
        }

        private void _DisplayInfo()
        {
            Info info = null;
            // Shows only the first pending event, finds its Info entry by EventType, and then
            // marks that event checked.
            EVENT_TYPE[] shows = InfoData.EventChecker();
            // With no pending event nothing is shown and the panel stays hidden.
            if (shows.Length == 0)
                return;
            InfoPanel.SetActive(true);

            Common.LogHelper.Log("ShowEvent: " + shows[0]);
            foreach (var i in InfoData.Data)
            {
                if (i.EventType == shows[0])
                {
                    info = i;
                    break;
                }
            }

            // With no matching Info entry the panel stays active but is not filled, and no buttons
            // are added.
            if (info == null)
                return;

            // TitleType, PicType and LogoType are used directly as SpriteChanger indices.
            InfoPanel.transform.Find("InfoSubject").GetComponent<SpriteChanger>().ChangeSprite((int)info.TitleType);
            InfoPanel.transform.Find("InfoObject").GetComponent<SpriteChanger>().ChangeSprite((int)info.PicType);
            InfoPanel.transform.Find("InfoObjectLogo").GetComponent<SpriteChanger>().ChangeSprite((int)info.LogoType);
            
            InfoPanel.transform.Find("TextInfo1").GetComponent<TextMesh>().text = info.DescriptionL1;
            InfoPanel.transform.Find("TextInfo2").GetComponent<TextMesh>().text = info.DescriptionL2;

            // Recorded before the button choice below, so those _CheckInfo calls run after this
            // event is marked.
            PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).SetEventCheckedFlag(shows[0]);

            _PlaySE(BoxBattleScene.SE_ID.Info);

            // Same button choice as in _UpdateDisplayResult. Buttons that leave the screen appear
            // only when no notice or level-up remains.
            if(!_CheckInfo() && !_CheckLVUP() && _PlayerBattleResult.IsNextStageExist)
            {
                _DisplayButton(eButton.GO_NEXTGAME);
            }
            else if (!_CheckInfo() && !_CheckLVUP() && !_PlayerBattleResult.IsWin)
            {
                _DisplayButton(eButton.GO_CONTINUE);
            }
            else if(_PlayerBattleResult.IsWin)
            {
                _DisplayButton(eButton.OK_WIN);
            }
            else
            {
                _DisplayButton(eButton.OK_LOSE);
            }
        }

        private void _UnDisplayInfo()
        {
            _UnDisplayButton();
            InfoPanel.SetActive(false);
        }

        private bool _CheckLVUP()
        {
            // True while parameter points remain unconfirmed.
            if (_upParamRest > 0)
                return true;
            return false;
        }

        /// <summary>
        /// リバーストレイン画面の初期化
        /// </summary>
        private void _InitLVUP()
        {
            // Looks up the panel and its four value texts while the panel is still active, and
            // fills them with the current POW, VIT, SPR and KAI.
            LVUPPanel = GameObject.Find("LevelUpPanel");

            tm_array[(int)TEXTMESH.LEVELUP_PARAM1] = LVUPPanel.transform.Find("TextParam1").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.LEVELUP_PARAM2] = LVUPPanel.transform.Find("TextParam2").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.LEVELUP_PARAM3] = LVUPPanel.transform.Find("TextParam3").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.LEVELUP_PARAM4] = LVUPPanel.transform.Find("TextParam4").GetComponent<TextMesh>();

            tm_array[(int)TEXTMESH.LEVELUP_PARAM1].text = "" + PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).Ability[(int)ABILITY_TYPE.POW];
            tm_array[(int)TEXTMESH.LEVELUP_PARAM2].text = "" + PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).Ability[(int)ABILITY_TYPE.VIT];
            tm_array[(int)TEXTMESH.LEVELUP_PARAM3].text = "" + PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).Ability[(int)ABILITY_TYPE.SPR];
            tm_array[(int)TEXTMESH.LEVELUP_PARAM4].text = "" + PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).Ability[(int)ABILITY_TYPE.KAI];

        }

        /// <summary>
        /// リバーストレイン画面の表示
        /// </summary>
        private void _DisplayLVUP()
        {
            LVUPPanel.SetActive(true);
            UI.Button btn;

            // Each of the four buttons reports to _ButtonCallback and is made touchable.
            btn = LVUPPanel.transform.Find("BtnParam1").GetComponent<UI.Button>();
            if (btn != null)
            {
                btn.pushedCallback = new UI.Button.PushedCallback(_ButtonCallback);
                btn.touchable = true;
            }
            btn = LVUPPanel.transform.Find("BtnParam2").GetComponent<UI.Button>();
            if (btn != null)
            {
                btn.pushedCallback = new UI.Button.PushedCallback(_ButtonCallback);
                btn.touchable = true;
            }
            btn = LVUPPanel.transform.Find("BtnParam3").GetComponent<UI.Button>();
            if (btn != null)
            {
                btn.pushedCallback = new UI.Button.PushedCallback(_ButtonCallback);
                btn.touchable = true;
            }
            btn = LVUPPanel.transform.Find("BtnParam4").GetComponent<UI.Button>();
            if (btn != null)
            {
                btn.pushedCallback = new UI.Button.PushedCallback(_ButtonCallback);
                btn.touchable = true;
            }
            // Applies the current values and the unselected look, since _upParamType was reset on
            // entering LEVELUP_SHOW.
            _ChangeParamButton();
        }

        private void _UnDisplayLVUP()
        {
            // Also removes the OK button spawned during LEVELUP_WAIT.
            _UnDisplayButton();
            LVUPPanel.SetActive(false);
        }

        private void _InitStamina()
        {
            StaminaPanel = GameObject.Find("StaminaPanel");
        }

        private void _DisplayStamina()
        {
            StaminaPanel.SetActive(true);
        }

        private void _UnDisplayStamina()
        {
            StaminaPanel.SetActive(false);
        }

        private bool _CheckAd()
        {
            // Decides whether to offer the rewarded ad. The beginner course never gets an offer,
            // CONTINUE always does, and HOME or no choice never does. For NEXTGAME a draw of 0 to
            // 99 offers on 0 to 29, which is 30 of the 100 values.
            if(COURSE_TYPE.BEGINNER == _PlayerBattleResult.CourseType)
            {
                return false;
            }
            else if(NextSceneReserve == NEXTSCENE.CONTINUE)
            {
                return true;
            }
            else if(NextSceneReserve == NEXTSCENE.NEXTGAME)
            {
                int rndValue = UnityEngine.Random.Range(0, 100);

                if (rndValue < 30)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }


        private void _DisplayAd()
        {
            // Opens a yes/no offer dialog whose answer comes back through _PlayMoviePU_CB. Nothing
            // opens when no DialogManager was found.
            if (_dialogMgr != null)
            {
                string offerText = "<color=#ff6f00>◆ひとやすみチャンス◆</color>\nＣＭを見て一息つくと\nパワーアップした状態でバトルに挑めるよ";
                _dialogMgr.GetComponent<DialogManager>().Generate(
                    DialogManager.DIALOG_TYPE.YESNO_PLAY_ADMOVIE,
                    offerText, this._PlayMoviePU_CB);
            }
        }

        private void _PlayMoviePU_CB(int id)
        {
            // Yes shows the video if one has loaded and otherwise ends the flow. No ends the flow
            // at once. Both answers play the submit sound.
            switch ((Define.eButton)id)
            {
                case Define.eButton.YesNoDialog_Yes:
                    _PlaySE(BoxBattleScene.SE_ID.CommonSubmit);

                    if (IsAdMovieLoaded)
                    {
                        // The RewardBasedVideo handlers then deal with the reward and with closing
                        // the video.
                        rewardBasedVideo.Show();
                    }
                    else
                    {
                        Flag.isWorking = false;
                    }
                    
                    break;

                case Define.eButton.YesNoDialog_No:
                    _PlaySE(BoxBattleScene.SE_ID.CommonSubmit);
                    Flag.isWorking = false;
                    break;
            }
        }

        /// <summary>
        /// Handles a Unity Ads show result. A full view grants the same parameter boost and notice
        /// dialog as OnAdRewarded. A skip, a failure or any other result ends the flow.
        /// </summary>
        private void _AfterPlayMovie_CB(UnityEngine.Advertisements.ShowResult result)
        {
            switch(result)
            {
                case UnityEngine.Advertisements.ShowResult.Finished: // 全部見たとき

                    _PlaySE(BoxBattleScene.SE_ID.Info);

                    // Execute Rebound.
                    ABILITY_TYPE reboundParam = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).BoostParamOn();
                    string reboundParamName = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetPlayerParamName(reboundParam);

                    // Display Dialog.
                    if (_dialogMgr != null)
                    {
                        string powerupText = "ゆっくり休息して\n<color=#ff4324>" + reboundParamName + "</color>が大幅アップしたよ！\n<color=#803939>（次のバトルだけ有効だよ）</color>";
                        _dialogMgr.GetComponent<DialogManager>().Generate(DialogManager.DIALOG_TYPE.OK_NORMAL, powerupText, this._AfterPlayMoviePU_CB);
                    }

                    break;
                case UnityEngine.Advertisements.ShowResult.Skipped: // 一部見たとき
                case UnityEngine.Advertisements.ShowResult.Failed:
                default:
                    Flag.isWorking = false;
                    break;
            }
        }

        private void _AfterPlayMoviePU_CB(int id)
        {
            // Only the YesNoDialog_Yes id ends the flow; other ids change nothing.
            switch ((Define.eButton)id)
            {
                case Define.eButton.YesNoDialog_Yes:
                    //(はい)を押した!
                    Flag.isWorking = false;
                    break;
            }
        }

        /// <summary>
        /// ボタンを表示する.
        /// </summary>
        void _DisplayButton(eButton btnID)
        {
            // Any existing buttons are destroyed first, so only one set is ever on screen.
            if(Flag.isDisplayButton)
            {
                _UnDisplayButton();
            }

            switch (btnID)
            {
                case eButton.OK_WIN:
                    {
                        var btnObj = (GameObject)Instantiate(Resources.Load("Prefabs/BoxResult/BtnOKWin"));
                        btnObjList.Add(btnObj);
                    }
                    break;

                case eButton.OK_LOSE:
                    {
                        var btnObj = (GameObject)Instantiate(Resources.Load("Prefabs/BoxResult/BtnOKLose"));
                        btnObjList.Add(btnObj);
                    }
                    break;
                
                // GO_HOME shares this case, so it also produces the Next and Home pair.
                case eButton.GO_NEXTGAME:
                case eButton.GO_HOME:
                    {
                        var btnObj = (GameObject)Instantiate(Resources.Load("Prefabs/BoxResult/BtnGoNext"));
                        btnObjList.Add(btnObj);

                        btnObj = (GameObject)Instantiate(Resources.Load("Prefabs/BoxResult/BtnGoHome"));
                        btnObjList.Add(btnObj);

                    }
                    break;

                case eButton.GO_CONTINUE:
                    {
                        var btnObj = (GameObject)Instantiate(Resources.Load("Prefabs/BoxResult/BtnGoContinue"));
                        btnObjList.Add(btnObj);

                        btnObj = (GameObject)Instantiate(Resources.Load("Prefabs/BoxResult/BtnGoHome"));
                        btnObjList.Add(btnObj);

                    }
                    break;
            }

            // Wires every spawned button to _ButtonCallback and makes it touchable.
            foreach (var i in btnObjList)
            {
                var btn = i.GetComponent<UI.Button>();
                if (btn != null)
                {
                    btn.pushedCallback = new UI.Button.PushedCallback(_ButtonCallback);
                    btn.touchable = true;
                }
            }

            Flag.isDisplayButton = true;
        }

        /// <summary>
        /// ボタンを消します.
        /// </summary>
        void _UnDisplayButton()
        {
            // Returns at once when no buttons are displayed, which lets every close step call this
            // unconditionally.
            if (Flag.isDisplayButton == false)
                return;

            foreach (var i in btnObjList)
            {
                // DestroyImmediate removes the objects within the same frame, before the list is
                // cleared.
                GameObject.DestroyImmediate(i);
            }
            btnObjList.Clear();
            Flag.isDisplayButton = false;
        }

        /// <summary>
        /// Redraws the four parameter buttons after a selection. The chosen button uses its pressed
        /// sprite in both states and shows its value with the next value; example: POW 12 selected
        /// reads 12→13. The other buttons show their plain value.
        /// </summary>
        private void _ChangeParamButton()
        {
            // Returns at once while the panel is inactive.
            if (!LVUPPanel.activeInHierarchy)
                return;

            tm_array[(int)TEXTMESH.LEVELUP_PARAM1].text = "" + PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).Ability[(int)ABILITY_TYPE.POW];
            tm_array[(int)TEXTMESH.LEVELUP_PARAM2].text = "" + PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).Ability[(int)ABILITY_TYPE.VIT];
            tm_array[(int)TEXTMESH.LEVELUP_PARAM3].text = "" + PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).Ability[(int)ABILITY_TYPE.SPR];
            tm_array[(int)TEXTMESH.LEVELUP_PARAM4].text = "" + PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).Ability[(int)ABILITY_TYPE.KAI];

            UI.Button btn;
            string btn_default;
            string btn_pressed;
            TextMesh btn_text;

            btn = LVUPPanel.transform.Find("BtnParam1").GetComponent<UI.Button>();
            btn_default = "nekopan_result_btn_atk";
            btn_pressed = "nekopan_result_btn_atk_pressed";
            btn_text = tm_array[(int)TEXTMESH.LEVELUP_PARAM1];
            int pow = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).Ability[(int)ABILITY_TYPE.POW];
            // Selected: the pressed sprite is used for both states, so the choice stays
            // highlighted after release.
            if (_upParamType == ABILITY_TYPE.POW)
            {
                btn.defaultSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_pressed);
                btn.pushedSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_pressed);
                btn_text.text = "" + pow + "→" + (pow + 1);
            }
            else
            {
                btn.defaultSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_default);
                btn.pushedSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_pressed);
                btn_text.text = "" + pow;
            }

            btn = LVUPPanel.transform.Find("BtnParam2").GetComponent<UI.Button>();
            btn_default = "nekopan_result_btn_def";
            btn_pressed = "nekopan_result_btn_def_pressed";
            btn_text = tm_array[(int)TEXTMESH.LEVELUP_PARAM2];
            int vit = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).Ability[(int)ABILITY_TYPE.VIT];
            if (_upParamType == ABILITY_TYPE.VIT)
            {
                btn.defaultSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_pressed);
                btn.pushedSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_pressed);
                btn_text.text = "" + vit + "→" + (vit + 1);
            }
            else
            {
                btn.defaultSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_default);
                btn.pushedSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_pressed);
                btn_text.text = "" + vit;
            }

            btn = LVUPPanel.transform.Find("BtnParam3").GetComponent<UI.Button>();
            btn_default = "nekopan_result_btn_vit";
            btn_pressed = "nekopan_result_btn_vit_pressed";
            btn_text = tm_array[(int)TEXTMESH.LEVELUP_PARAM3];
            int spr = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).Ability[(int)ABILITY_TYPE.SPR];
            if (_upParamType == ABILITY_TYPE.SPR)
            {
                btn.defaultSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_pressed);
                btn.pushedSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_pressed);
                btn_text.text = "" + spr + "→" + (spr + 1);
            }
            else
            {
                btn.defaultSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_default);
                btn.pushedSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_pressed);
                btn_text.text = "" + spr;
            }

            btn = LVUPPanel.transform.Find("BtnParam4").GetComponent<UI.Button>();
            btn_default = "nekopan_result_btn_spr";
            btn_pressed = "nekopan_result_btn_spr_pressed";
            btn_text = tm_array[(int)TEXTMESH.LEVELUP_PARAM4];
            int kai = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).Ability[(int)ABILITY_TYPE.KAI];
            if (_upParamType == ABILITY_TYPE.KAI)
            {
                btn.defaultSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_pressed);
                btn.pushedSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_pressed);
                btn_text.text = "" + kai + "→" + (kai + 1);
            }
            else
            {
                btn.defaultSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_default);
                btn.pushedSprite = TextureResource.LoadAtlas(
                    "Designs/BoxResult/Textures/nekopan_result_divide_btn", btn_pressed);
                btn_text.text = "" + kai;
            }
        }

        private void _confirmParamUp()
        {
            // Counts the choice for analytics even when no point is left. The ability moves only
            // while _upParamRest is positive.
            _upParamCount[(int)_upParamType]++;

            if(_upParamRest > 0)
            {
                PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).MoveAbility(_upParamType, 1);
                _upParamRest--;
            }

            // Clears the selection for the next level-up pass.
            _upParamType = ABILITY_TYPE.NONE;
        }

        /// <summary>
        /// SEを鳴らす.
        /// </summary>
        /// <param name="seid"></param>
        void _PlaySE(BoxBattleScene.SE_ID seid, eSEChannel channel = eSEChannel.All)
        {
            // Skipped when no BoxBattleScene was found in Start. The channel defaults to All.
            if (BattleSceneMng != null)
            {
                BattleSceneMng.PlaySE(seid, channel);

            }
        }

        private void _Analyze()
        {
            // Posts this run's analytics between PostStart and PostEnd: progress, points spent,
            // equipped skills, first-clear level and try count, and any newly three-starred stage.
            GameObject poster = PlayerAnalyzer.GetInstance();
            PlayerAnalyzer playerAnalyzer = poster.GetComponent<PlayerAnalyzer>();
            playerAnalyzer.PostStart();

            //進行度
            if (_PlayerBattleResult.IsWin == false || _PlayerBattleResult.IsCourseClear == true)
            {
                eEventSubType subR = eEventSubType.None;
                // Courses missing from the table are reported as eEventSubType.None.
                if (CourseToEVSubType.ContainsKey(_PlayerBattleResult.CourseType))
                {
                    subR = CourseToEVSubType[_PlayerBattleResult.CourseType];
                }
                eEventLabelType subL = eEventLabelType.None;
                if(_PlayerBattleResult.IsCourseClear)
                {
                    subL = eEventLabelType.Progress_CourseClear;
                }
                else
                {
                    // The label comes from the stage number: StageNum 0 gives label value 1, and
                    // StageNum 2 gives value 3.
                    subL = (eEventLabelType)(1 + _PlayerBattleResult.StageNum);
                }
                playerAnalyzer.PostEvent(eEventType.Progress, subR, subL);
            }

            //ステータス
            for (int i = _upParamCount[(int)ABILITY_TYPE.POW]; i > 0; i--)
            {
                playerAnalyzer.PostEvent(eEventType.Param, eEventSubType.Param, eEventLabelType.Param_POW);
            }
            for (int i = _upParamCount[(int)ABILITY_TYPE.VIT]; i > 0; i--)
            {
                playerAnalyzer.PostEvent(eEventType.Param, eEventSubType.Param, eEventLabelType.Param_VIT);
            }
            for (int i = _upParamCount[(int)ABILITY_TYPE.SPR]; i > 0; i--)
            {
                playerAnalyzer.PostEvent(eEventType.Param, eEventSubType.Param, eEventLabelType.Param_SPR);
            }
            for (int i = _upParamCount[(int)ABILITY_TYPE.KAI]; i > 0; i--)
            {
                playerAnalyzer.PostEvent(eEventType.Param, eEventSubType.Param, eEventLabelType.Param_KAI);
            }

            //装備
            eEventSubType subCR = eEventSubType.None;
            if (CourseToEVSubType.ContainsKey(_PlayerBattleResult.CourseType) == true)
            {
                subCR = CourseToEVSubType[_PlayerBattleResult.CourseType];
            }
            eEventLabelType subCL = eEventLabelType.None;
            // Two EquipmentSkill events are posted under the same course: the normal attack, then
            // the special attack. If the special attack is not in the table, the second event
            // repeats the normal attack's label.
            if (SkillToEVLabel.ContainsKey(PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).EquippedNormalAttack) == true)
            {
                subCL = SkillToEVLabel[PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).EquippedNormalAttack];
            }
            playerAnalyzer.PostEvent(eEventType.EquipmentSkill, subCR, subCL);

            if (SkillToEVLabel.ContainsKey(PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).EquippedSpecialAttack) == true)
            {
                subCL = SkillToEVLabel[PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).EquippedSpecialAttack];
            }

            playerAnalyzer.PostEvent(eEventType.EquipmentSkill, subCR, subCL);

            //課題コース達成プレイ時レベル
            if (_PlayerBattleResult.IsCourseClear == true && PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CourseClearNum[(int)_PlayerBattleResult.CourseType] == 1)
            {
                eEventSubType subCCR = eEventSubType.None;
                if (CourseToEVSubType.ContainsKey(_PlayerBattleResult.CourseType) == true)
                {
                    subCCR = CourseToEVSubType[_PlayerBattleResult.CourseType];
                }

                int subCCL = _PlayerBattleResult.BeforeLV;

                playerAnalyzer.PostEvent(eEventType.CourseClearLevel, subCCR, subCCL);
            }

            // 課題コース達成プレイ回数
            if (_PlayerBattleResult.IsCourseClear == true && PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CourseClearNum[(int)_PlayerBattleResult.CourseType] == 1)
            {
                eEventSubType subCCR = eEventSubType.None;
                if (CourseToEVSubType.ContainsKey(_PlayerBattleResult.CourseType) == true)
                {
                    subCCR = CourseToEVSubType[_PlayerBattleResult.CourseType];
                }

                int subCCL = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetCourseChallengeNum(_PlayerBattleResult.CourseType);

                playerAnalyzer.PostEvent(eEventType.CourseClearChallengeNum, subCCR, subCCL);
            }

            // 星3獲得ステージ
            if (_PlayerBattleResult.AfterStarNum == 3 && _PlayerBattleResult.AfterStarNum > _PlayerBattleResult.BeforeStarNum)
            {
                int courseNum = (int)_PlayerBattleResult.CourseType + 1;
                int stageNum = _PlayerBattleResult.StageNum + 1;
                string subGSL = courseNum + "-" + stageNum;

                playerAnalyzer.PostEvent(eEventType.GetStar, eEventSubType.Get3Star, subGSL);
            }

            // Closes the batch opened by PostStart.
            playerAnalyzer.PostEnd();
        }

        /// <summary>
        /// ボタンの通知.
        /// </summary>
        /// <param name="id"></param>
        void _ButtonCallback(int id)
        {
            // The id passed by the pressed UI.Button is cast to eButton.
            eButton btnId = (eButton)id;

            Debug_Log_OnScreen.PushLog("Push:" + btnId);
            switch (btnId)
            {
                case eButton.OK_WIN:
                case eButton.OK_LOSE:
                case eButton.GO_HOME:
                        // Home plays the cancel sound; OK plays the submit sound.
                        if(btnId == eButton.GO_HOME)
                        {
                        _PlaySE(BoxBattleScene.SE_ID.CommonCancel);
                        }
                        else
                        {
                        _PlaySE(BoxBattleScene.SE_ID.CommonSubmit);
                        }
                    // Advances only from a wait step. Pressed at any other time, only the home
                    // choice below is recorded.
                    switch (step)
                    {
                        case STEP.RESULT_WAIT:
                        case STEP.LEVELUP_WAIT:
                        case STEP.INFO_WAIT:
                            Flag.isGoNextStep = true;
                            break;
                    }
                    //←戻る押したよ！
                    if(btnId == eButton.GO_HOME)
                    {
                        // Stored for _CheckAd and for code outside this class. The flow still
                        // passes through the ad check before ending.
                        NextSceneReserve = NEXTSCENE.HOME;
                    }
                        
                    break;
                
                case eButton.GO_NEXTGAME:
                    _PlaySE(BoxBattleScene.SE_ID.CommonSubmit);
                    // With too little stamina for another try, a stamina-zero dialog opens and the
                    // screen stays where it is. No choice is recorded.
                    if(false == StaminaData.GetInstance().StaminaCheckForChallenge(_PlayerBattleResult.CourseType, PlayerDataManager.GetCurrentPlayerCharacter()))
                    {
                        var dialogManager = GameObject.Find("DialogManager");
                        if (dialogManager != null)
                        {
                            dialogManager.GetComponent<DialogManager>().Generate(DialogManager.DIALOG_TYPE.STAMINA_ZERO, "", null);
                        }
                    }
                    else
                    {
                        NextSceneReserve = NEXTSCENE.NEXTGAME;
                        // Unlike OK, this advances only from RESULT_WAIT or INFO_WAIT, the steps
                        // whose button choice can spawn it.
                        switch (step)
                        {
                            case STEP.RESULT_WAIT:
                            case STEP.INFO_WAIT:
                                Flag.isGoNextStep = true;
                                break;
                        }
                    }                   
                    break;

                case eButton.GO_CONTINUE:
                    _PlaySE(BoxBattleScene.SE_ID.CommonSubmit);
                    if (false == StaminaData.GetInstance().StaminaCheckForChallenge(_PlayerBattleResult.CourseType, PlayerDataManager.GetCurrentPlayerCharacter()))
                    {
                        var dialogManager = GameObject.Find("DialogManager");
                        if (dialogManager != null)
                        {
                            dialogManager.GetComponent<DialogManager>().Generate(DialogManager.DIALOG_TYPE.STAMINA_ZERO, "", null);
                        }
                    }
                    else
                    {
                        // Same stamina gate as GO_NEXTGAME. A CONTINUE choice makes _CheckAd
                        // always offer the ad, except on the beginner course.
                        NextSceneReserve = NEXTSCENE.CONTINUE;
                        switch (step)
                        {
                            case STEP.RESULT_WAIT:
                            case STEP.INFO_WAIT:
                                Flag.isGoNextStep = true;
                                break;
                        }
                    }
                    break;
                

                // Parameter buttons only change the selection and redraw. The point is spent when
                // OK leads to LEVELUP_CLOSE.
                case eButton.PARAMUP_1:
                    _PlaySE(BoxBattleScene.SE_ID.CommonSelect);
                    _upParamType = ABILITY_TYPE.POW;
                    _ChangeParamButton();
                    break;

                case eButton.PARAMUP_2:
                    _PlaySE(BoxBattleScene.SE_ID.CommonSelect);
                    _upParamType = ABILITY_TYPE.VIT;
                    _ChangeParamButton();
                    break;

                case eButton.PARAMUP_3:
                    _PlaySE(BoxBattleScene.SE_ID.CommonSelect);
                    _upParamType = ABILITY_TYPE.SPR;
                    _ChangeParamButton();
                    break;

                case eButton.PARAMUP_4:
                    _PlaySE(BoxBattleScene.SE_ID.CommonSelect);
                    _upParamType = ABILITY_TYPE.KAI;
                    _ChangeParamButton();
                    break;
                

            }

        }
    }

}
