/*
 * Shows the course-clear screen. It picks a background and a message for the cleared course and
 * the current fighter, plays a one-shot jingle, and returns home when the Next button is pressed.
 * Other code sets the static SceneMode and ShowEventType before this scene loads, and Start reads
 * them once. Awake caches the sprite array and the background renderer that Start uses. Update
 * moves a small step machine from NONE through START, which starts the music, to WAIT. The Next
 * button only acts once WAIT is reached.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace BoxClear
{
    public class ClearScene : Scene.SceneBase
    {
		const bool LOGOUTPUT = false;

        #region 定数
        #region enum
        /// <summary>
        /// ステップID
        /// </summary>
        enum STEP
        {
            NONE = -1,
            START,
            WAIT,
            CHANGE_PIC,
            NUM
        }
        /// <summary>
        /// テキストメッシュID
        /// </summary>
        enum TEXTMESH
        {
            NONE = -1,
            NUM,
        }
        /// <summary>
		/// BGMID
        /// </summary>
        enum BGM_ID
        {
            NONE = -1,

			Clear = 0,

			NUM = Clear + 1,
            START = Clear,
        }
        /// <summary>
        /// シーンSEID
        /// </summary>
        enum SE_ID
        {
            NONE = -1,

            CommonSubmit,

            NUM = CommonSubmit + 1,
            START = CommonSubmit,
        }
        #endregion

        public enum EventType
        {
            None = -1,

            BeginnerCourseClear,
            LightCourseClear,
            MiddleCourseClear,
            HeavyCourseClear,

            Num,
        }

        public enum Mode
        {
            None = -1,

            AfterClear,
            Gallery,

            Num
        }

        enum eButton
        {
            None = -1,

            Next,

            Num,
        };

        #endregion

		/// <summary>
		/// Public lookup from course type to the clear event shown here; the four courses map in
		/// order onto the four clear events.
		/// </summary>
		public static Dictionary<Data.COURSE_TYPE, EventType> CourseTypeToEventType = new Dictionary<Data.COURSE_TYPE, EventType>() {
			{ Data.COURSE_TYPE.BEGINNER,	EventType.BeginnerCourseClear },
			{ Data.COURSE_TYPE.LIGHT,		EventType.LightCourseClear },
			{ Data.COURSE_TYPE.MIDDLE,		EventType.MiddleCourseClear },
			{ Data.COURSE_TYPE.HEAVY,		EventType.HeavyCourseClear }
		};

		/// <summary>
		/// Clear messages are indexed by EventType value, so their order must match the enum:
		/// BeginnerCourseClear is 0 and HeavyCourseClear is 3.
		/// </summary>
		static readonly string[] TEXT_CLEAR = new string[] {
            "ビギナーコース突破！\nコツはつかめた？",
            "ライトコース突破！\n休憩も取りつつ遊んでね",
            "ミドルコース突破！\nさらに本気度を上げていくよ",
            "「ねこぱん！」オールクリア！\nあそんでくれて ありがとう",
        };

        /// <summary>
        /// Current step; it stays NONE until the first Update in main mode and becomes WAIT once
        /// the BGM has started.
        /// </summary>
        private STEP step = STEP.NONE;
		public Sprite _spriteChara0;
		public Sprite _spriteChara1;
		public Sprite _spriteChara2;
		public Sprite _spriteChara3;

		/// <summary>
		/// Index 0 to 3 matches the PLAYER_CHARACTER value cast to int in Start, so the four
		/// inspector sprites must be assigned in character order.
		/// </summary>
		private Sprite[] _arrayChara;
		private SpriteRenderer _rendererSelectedChara;

        /// <summary>
        /// シーンのモード
        /// </summary>
        public static Mode SceneMode = Mode.AfterClear;
        /// <summary>
        /// 表示するイベントタイプ
        /// </summary>
        public static EventType ShowEventType = EventType.HeavyCourseClear;

        #region publicメソッド

        #endregion

        #region privateメソッド
        public override void Awake()
        {
            Debug_Log_OnScreen.Init();

			this._arrayChara = new Sprite[]{_spriteChara0, _spriteChara1, _spriteChara2, _spriteChara3};
			this._rendererSelectedChara = GameObject.Find("BackGrounds/BG").GetComponent<SpriteRenderer>();

            base.Awake();
        }

        public override void Start()
        {
			_InitBtn("Btn/BtnNext", _ButtonCallback);

			// Starts with the selected fighter's background, which the SpriteChanger may replace in
			// AfterClear mode.
			Data.PLAYER_CHARACTER chara = Data.PlayerDataManager.GetCurrentPlayerCharacter();
			this._rendererSelectedChara.sprite = this._arrayChara[(int)chara];

			Text textClear = GameObject.Find("Canvas/Text").GetComponent<Text>();
            switch (SceneMode)
            {
                case Mode.AfterClear:
					// Guards the text lookup, since Num and any larger value would fall outside
					// the four TEXT_CLEAR entries.
					if (ShowEventType < EventType.Num) {
                        int showNum = (int)ShowEventType;
                        if (ShowEventType == EventType.HeavyCourseClear) {
                            // The heavy clear picture also depends on the fighter, so the fighter
                            // index is added: HeavyCourseClear is 3, and fighter index 2 gives
                            // SpriteChanger image 5, while Beginner, Light and Middle use images
                            // 0, 1 and 2.
                            showNum += (int)Data.PlayerDataManager.GetCurrentPlayerCharacter();
                        }
						Draw.SpriteChanger changer = GameObject.Find("BackGrounds/BG").GetComponent<Draw.SpriteChanger>();
						changer.ChangeSprite(showNum);
						textClear.text = TEXT_CLEAR[(int)ShowEventType];
                    } else {
						// Event values at or above Num show no message, and the background keeps
						// the fighter sprite set above.
						textClear.enabled = false;
					}
                    break;
                case Mode.Gallery:
                default:
					textClear.enabled = false;
					break;
            }

            base.Start();
        }

        public override void Update()
        {
            base.Update();

            // Nothing advances until the base scene reports main mode.
            if (!IsMainMode()) return;

            switch (step)
            {
                case STEP.NONE:
                    {
                        step = STEP.START;
                    }
                    break;
                case STEP.START:
                    {
                        #region BGM
                        Lib.Audio.stOption bgmOption = Lib.Audio.stOption.BGMDefault();
                        bgmOption.m_FadeInTime = 0;     // 0秒でフェードイン（そのまま薄塗りせずに出る）
                        bgmOption.m_FadeOutTime = 0;    // 0秒でフェードアウト（次のBGMをすぐ再生するため）

						bgmOption.m_bLoop = false;
						bgmOption.m_Volume = 0.5f;
                        // The clear jingle plays once rather than looping, and the step then moves
                        // to WAIT so this branch runs only once.
                        m_AudioManager.PlayBGM((int)BGM_ID.Clear, Lib.Audio.eBGMChannel.CH0, bgmOption);
                        #endregion
                        step = STEP.WAIT;
                    }
                    break;
                case STEP.WAIT:
                    {
                    }
                    break;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnApplicationQuit()
        {
            base.OnApplicationQuit();
        }
        #endregion

        /// <summary>
        /// サウンドロード
        /// </summary>
        protected override void _LoadSound()
        {
            // The IDs registered here are the same ones PlayBGM, PlaySE and _UnloadSound use, so
            // adding a sound means updating all three places.
            m_AudioManager.RegistBGM((int)BGM_ID.Clear, null, "BGM/Clear01");
			m_AudioManager.RegistSE((int)SE_ID.CommonSubmit, null, "SE/Common/Common00");
        }

        /// <summary>
        /// サウンドアンロード
        /// </summary>
        protected override void _UnloadSound()
        {
            m_AudioManager.UnregistBGM((int)BGM_ID.Clear);
            m_AudioManager.UnregistSE((int)SE_ID.CommonSubmit);
        }

        protected override void _GoNextScene(string nextSceneName)
        {
			base._GoNextScene(nextSceneName);
		}

		/// <summary>
		/// 効果音再生
		/// </summary>
		/// <param name="seid"></param>
		private void _playSE(SE_ID seid) {
			// 決定などは被ると不自然なので排他再生します
			m_AudioManager.PlaySE((int)seid, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
		}

        private void _goNext()
        {
            // Ignores presses before the BGM has started, so the button cannot leave the scene
            // before Update reaches WAIT.
            if (step != STEP.WAIT) return;

            // まずはBGM止めて、SE鳴らす
			m_AudioManager.StopBGM(Lib.Audio.eBGMChannel.CH0);
            _playSE(SE_ID.CommonSubmit);

            switch (SceneMode)
            {
                case Mode.AfterClear:
                    _GoNextScene("BoxingHome");
                    break;
            }
        }

        #region ボタン系
        void _ButtonCallback(int id)
        {
            if (!IsMainMode()) return;

            // The id comes from the button set up in Start; only Next, value 0, is handled.
            eButton btn = (eButton)id;

            switch (btn)
			{
				case eButton.Next:
					{
                        _goNext();
                    }
                    break;
            }
        }
        #endregion
    }
}
