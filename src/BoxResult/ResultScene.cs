/*
 * Shows the result screen after a game: a clear display with the winner music when the stage
 * number from GameData is above 3, or a game-over display with one random hint and the loser
 * music. Awake collects the three hint text meshes, and Start picks which display to hide and
 * which music to play. The single button plays a submit sound, stops all music and moves to
 * "BoxingTitle". Update only walks a short step machine and does no work of its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BoxResult
{
    /// <summary>
    /// リザルトシーン
    /// </summary>
    public class ResultScene : Scene.SceneBase
    {
        /// <summary>
        /// Passed to the on-screen log, so the chosen hint number is shown.
        /// </summary>
        private const bool LOGOUTPUT = true;

        private static readonly string[,] TEXT_HINT = new string[,]
        {
            { "攻撃をうけると痛いけど","ＳＰがたくさん増えるみたいだよ","うまく使えば逆転できるかも？"},
            { "攻撃をギリギリでよけると","ちょっとだけ相手のスキが","大きくなるみたいだよ"},
            { "攻撃をギリギリでよけると","ＳＰがいつもより増えるし","ＨＰもちょっとだけ増えるよ"},
            { "ラウンド１でＳＰを溜めておいて","次のラウンドで一気に攻めれば","ＴＫＯを狙いやすくなるよ"},
            { "ブルコのラッシュは","最後の攻撃さえよけられれば","相手に大きいスキができるよ"},
            { "ヒデヨシのジャンプ攻撃は","当たると大ダメージだけど","かわした時の相手のスキも大きいよ"},
            { "必殺技を出した直後は","一瞬だけ相手の攻撃が","当たらない状態になるらしいよ"}
        };

        /// <summary>
        /// NONE moves to START and then to WAIT, where the scene idles until the button is pressed.
        /// </summary>
        private enum STEP
        {
            NONE = -1,

            START,
            WAIT,

            NUM
        };

        /// <summary>
        /// Ids match the two tracks registered in _LoadSound.
        /// </summary>
        public enum BGM_ID
        {
            NONE = -1,

            Winner,
            Loser,

            NUM,
            /// <summary>
            /// START equals 0, the same value as Winner, so it names the first id without adding
            /// one.
            /// </summary>
            START = 0
        };

        /// <summary>
        /// CommonSubmit is the sound played by the title button.
        /// </summary>
        public enum SE_ID
        {
            NONE = -1,

            CommonSubmit,

            NUM,
            START = 0
        };

        /// <summary>
        /// Values double as indexes into tm_array, and NUM sizes it to 3.
        /// </summary>
        private enum TEXTMESH
        {
            NONE = -1,

            LINE1 = 0,
            LINE2,
            LINE3,

            NUM,
        }

        // ボタン列挙型
        private enum eButton
        {
            /// <summary>
            /// Start is the button id handled in _ButtonCallback.
            /// </summary>
            None = -1,
            // ボタン
            Start = 0,

            Num,
        };

        // ステップ
        private STEP step = STEP.NONE;

        // テキストメッシュ
        private TextMesh[] tm_array = new TextMesh[(int)TEXTMESH.NUM];

        // Awake()
        public override void Awake()
        {
            // ログ準備
            Debug_Log_OnScreen.Init();

            // テキストメッシュゲームオブジェクト検索
            tm_array[(int)TEXTMESH.LINE1] = GameObject.Find("GameoverSet/Text1").GetComponent<TextMesh>();
            // These three lookups run in Awake while "GameoverSet" is still active; Start may
            // deactivate it, and GameObject.Find does not return inactive objects.
            tm_array[(int)TEXTMESH.LINE2] = GameObject.Find("GameoverSet/Text2").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.LINE3] = GameObject.Find("GameoverSet/Text3").GetComponent<TextMesh>();

            // Runs after the text lookups so the base class starts with them in place.
            base.Awake();
        }

        // Start()
        public override void Start()
        {
            // Throws if "BtnGoTitle" is absent; GetComponent returns null if it lacks the
            // component.
            UI.Button btn = GameObject.Find("BtnGoTitle").GetComponent<UI.Button>();
            // When the component is missing, the button stays unwired and the scene has no way
            // forward.
            if (btn != null)
            {
                btn.pushedCallback = _ButtonCallback;
                btn.touchable = true;
            }

            // A stage number above 3 is treated as a clear; 3 or lower shows the game-over set.
            if (Data.GameData.GetInstance().GetStageNum() > 3)
            {
                // Hidden before the music starts, so only the clear set is visible.
                GameObject.Find("GameoverSet").SetActive(false);
                Lib.Audio.stOption _option = Lib.Audio.stOption.BGMDefault();
                // Fade-in is set to zero so the track starts at full volume.
                _option.m_FadeInTime = 0f;
                m_AudioManager.PlayBGM((int)BGM_ID.Winner, Lib.Audio.eBGMChannel.CH0, _option);
            }
            else
            {
                // Hides the clear set; the game-over set keeps its hint text.
                GameObject.Find("ClearSet").SetActive(false);
                // ヒントテキストを抽選で選ぶ
                int targetTextIndex = UnityEngine.Random.Range(0, TEXT_HINT.GetLength(0));

                // Random.Range with int arguments excludes the upper bound, so with 7 rows the
                // index is 0 to 6 and always valid.
                Debug_Log_OnScreen.PushLog("HINT TEXT No. " + targetTextIndex, LOGOUTPUT);
                tm_array[(int)TEXTMESH.LINE1].text = TEXT_HINT[targetTextIndex, 0];
                tm_array[(int)TEXTMESH.LINE2].text = TEXT_HINT[targetTextIndex, 1];
                tm_array[(int)TEXTMESH.LINE3].text = TEXT_HINT[targetTextIndex, 2];
                // Same zero fade-in as the winner track.
                Lib.Audio.stOption _option = Lib.Audio.stOption.BGMDefault();
                _option.m_FadeInTime = 0f;
                m_AudioManager.PlayBGM((int)BGM_ID.Loser, Lib.Audio.eBGMChannel.CH0, _option);
            }

            // Runs after the display and music are chosen.
            base.Start();
        }

        // Update()
        public override void Update()
        {
            // The base update runs first, every frame.
            base.Update();

            // No steps run until the base scene reports main mode.
            if (!IsMainMode())
            {
                return;
            }

            switch (step)
            {
                case STEP.NONE:
                    {
                        step = STEP.START;
                    }
                    break;
                case STEP.START:
                    {
                        step = STEP.WAIT;
                    }
                    break;
                // Idles here; leaving the scene happens only through the button callback.
                case STEP.WAIT:
                    {
                    }
                    break;
            }
        }

        // OnDestroy()
        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// アプリケーションを終了(ゲームを終了)する直前に呼ばれる
        /// </summary>
        protected override void OnApplicationQuit()
        {
            base.OnApplicationQuit();
        }

        /// <summary>
        /// サウンドロード
        /// </summary>
        protected override void _LoadSound()
        {
            // BGMの読み込み
            m_AudioManager.RegistBGM((int)BGM_ID.Winner, null, "BGM/Winner");
            // Both tracks are registered, since Start decides which one plays.
            m_AudioManager.RegistBGM((int)BGM_ID.Loser, null, "BGM/Loser");
            
            // SEの読み込み
            m_AudioManager.RegistSE((int)SE_ID.CommonSubmit, null, "SE/Common/Common00");
        }

        /// <summary>
        /// サウンドアンロード
        /// </summary>
        protected override void _UnloadSound()
        {
            // Releases the same ids that _LoadSound registered.
            m_AudioManager.UnregistBGM((int)BGM_ID.Winner);
            m_AudioManager.UnregistBGM((int)BGM_ID.Loser);
            m_AudioManager.UnregistSE((int)SE_ID.CommonSubmit);
        }

        /// <summary>
        /// 次のシーンへの切り替え時
        /// </summary>
        /// <param name="nextSceneName">次のシーン名</param>
        protected override void _GoNextScene(string nextSceneName)
        {
            // 次のシーン変更
            base._GoNextScene(nextSceneName);
        }

        ///------------------------------------------------------------------
        /// <summary>
        /// ボタンのコールバック
        /// </summary>
        /// <param name="id">ボタンID</param>
        private void _ButtonCallback(int id)
        {
            // Presses are ignored until the scene reports main mode.
            if (!IsMainMode())
            {
                return;
            }

            eButton button = (eButton)id;
            switch (button)
            {
                case eButton.Start:
                    {
                        // The sound starts before the music stops and the scene changes.
                        m_AudioManager.PlaySE((int)SE_ID.CommonSubmit, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                        // Stops every BGM channel so the result music does not carry into the
                        // title scene.
                        m_AudioManager.StopBGM(Lib.Audio.eBGMChannel.All);
                        // Goes back to "BoxingTitle" with no data saved.
                        _GoNextScene("BoxingTitle");
                    }
                    break;
            }
        }
    }
}
