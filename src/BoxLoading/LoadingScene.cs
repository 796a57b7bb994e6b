/*
 * Runs the loading screen shown before a bout: it shows the player's character, course, stage
 * number, course map and next opponent, and one hint from a fixed table. Start reads the player
 * data, picks the hint from a stored index and writes the next index back. Update then runs a
 * small step machine that, once the base scene reports main mode, starts an asynchronous load of
 * "BoxingGame" with a 4.5 second delay, saves the player data once, and waits. Awake must run
 * before Start because Start writes into the text meshes and sprite array that Awake collects.
 */
using System;
using System.Collections.Generic; // Dictionary
using UnityEngine;
using UnityEngine.UI;

namespace BoxLoading
{
    /// <summary>
    /// ロード中シーン
    /// </summary>
    public class LoadingScene : Scene.SceneBase
    {
        /// <summary>
        /// Passed to the on-screen log so the hint number line is hidden while this is false.
        /// </summary>
        private const bool LOGOUTPUT = false;

        /// <summary>
        /// ローディング画面に表示するヒントのテキスト定義
        /// </summary>
        private static readonly string[,] TEXT_HINT = new string[,]
        {
            { "「アタック」で攻撃して", "相手のＨＰをゼロにするのが", "基本ルールだよ" },
            { "ＨＰゼロでダウンした時に", "１０カウントを取られると", "負けになるよ…" },
            { "ダウンしても立ち上がれば", "負けにはならないよ", "（同じラウンドで２回まで…）" },
            { "ＰＯＷがゼロになると", "しばらくの間", "「よける」しかできなくなるよ" },
            { "攻撃を「よける」と", "相手にスキができるよ", "そのスキに「アタック」しよう！" },
            { "「よける」を連続して", "出すことはできないよ", "よけおわった直後のスキに注意！" },
            { "レベルアップした時に", "「ちから」を成長させると", "相手に与えるダメージが増えるよ" },
            { "レベルアップした時に", "「たいりょく」を成長させると", "最大ＨＰが増えるよ" },
            { "レベルアップした時に", "「せいしん」を成長させると", "バトル開始時のＳＰが増えるよ" },
            { "レベルアップした時に", "「きあい」を成長させると", "まんべんなく強くなるよ" },
            { "レベルアップできる", "最大のレベルは「４０」だよ", "成長は計画的にね" },
            { "できるだけダウンせずに", "すばやくバトルに勝つと", "スターの評価が良くなるよ" },
            { "バトルに勝った時に", "スターの評価が良かったら", "経験値を少し多めにもらえるよ" },
            { "スターをたくさん集めると", "新しいスキルをゲットできるよ", "（コネコの場合だけど…）" },
            { "３ラウンドで", "決着がつかなかった場合は", "判定負けになるよ…" },
            { "相手の攻撃を受けると", "ＳＰがすこし多めに増えるよ", "（ダメージも受けるけど…）" },
            { "相手の連続攻撃は", "最後の一発がよけられれば", "相手にスキができるよ" },
            { "相手の攻撃を", "ギリギリで「よける」と", "相手のスキが大きくなるよ" },
            { "相手の攻撃を", "ギリギリで「よける」と", "ＳＰが少し多めに増えるよ" },
            { "相手の攻撃を", "ギリギリで「よける」と", "ＨＰがほんの少し回復するよ" },
            { "必殺技を出した直後は", "一瞬だけ無敵になるよ", "（ならない技もあるけど…）" },
            { "必殺技で吹き飛ばした相手に", "タイミングよく攻撃すれば", "追い打ちができるよ" },
            { "必殺技で吹き飛ばした相手に", "さらに必殺技も", "当てることもできるよ" },
            { "ＳＰはためてから", "一気に使うと", "ＴＫＯを狙いやすくなるよ" },
            { "必殺技や一部の攻撃は", "相手にガードされても", "少しダメージを与えられるよ" }
        };

        /// <summary>
        /// NONE is the state before the first main-mode frame; START runs once and WAIT repeats
        /// until the scene changes.
        /// </summary>
        private enum STEP
        {
            NONE = -1,

            START,
            WAIT,

            NUM
        };

        /// <summary>
        /// Resource folder prefix; the file names from the enemy map below are appended to it.
        /// </summary>
        private const string _enemyPicturePath ="Designs/BoxLoading/Textures/"; 
        /// <summary>
        /// Every enemy type a stage can use needs an entry here, because Start reads it with the
        /// dictionary indexer, which throws for a missing key.
        /// </summary>
        private static Dictionary<Data.StageCData.ENEMY_TYPE, string> EnemytypeToPictureFile = new Dictionary<Data.StageCData.ENEMY_TYPE, string>()
        {
            {Data.StageCData.ENEMY_TYPE.Dog01,          "nekopan_loading_frame_enemy1"},
            {Data.StageCData.ENEMY_TYPE.Saru01,         "nekopan_loading_frame_enemy2"},
            {Data.StageCData.ENEMY_TYPE.Fox01,          "nekopan_loading_frame_enemy3"},
            {Data.StageCData.ENEMY_TYPE.Cow01,          "nekopan_loading_frame_enemy4"},
            {Data.StageCData.ENEMY_TYPE.Penguin01,      "nekopan_loading_frame_enemy5"},
            {Data.StageCData.ENEMY_TYPE.Panther01,      "nekopan_loading_frame_enemy6"},
            {Data.StageCData.ENEMY_TYPE.Cat02,          "nekopan_loading_frame_enemy7"}
       };
        
        /// <summary>
        /// Values double as indexes into tm_array, and NUM sizes that array.
        /// </summary>
        private enum TEXTMESH
        {
            NONE = -1,

            LOADING = 0,
            LOADING_PROGRESS,
            TIPS1,
            TIPS2,
            TIPS3,
            STAGENUM,

            NUM,
        }

        // ボタン列挙型
        private enum eButton
        {
            None = -1,
            // ボタン
            Num,
        };

        //チャラクター
        public Sprite _spriteChara0;
        public Sprite _spriteChara1;
        public Sprite _spriteChara2;
        public Sprite _spriteChara3;
        /// <summary>
        /// Built in Awake in this order so that casting a PLAYER_CHARACTER to int picks its sprite;
        /// a value of 4 or more would fall outside the array.
        /// </summary>
        private Sprite[] _arrayChara;
        // 選択中のキャラクターのイメージ用レンダラ
        private SpriteRenderer _rendererSelectedChara = null;

        // ステップ
        private STEP step = STEP.NONE;

        // テキストメッシュ
        private TextMesh[] tm_array = new TextMesh[(int)TEXTMESH.NUM];

        /// <summary>
        /// JINGLE is registered in _LoadSound and played once in Start.
        /// </summary>
        public enum SE_ID
        {
            NONE = -1,

            JINGLE,

            NUM
        };

        // Awake()
        public override void Awake()
        {
            // ログ準備
            Debug_Log_OnScreen.Init();

            // テキストメッシュゲームオブジェクト検索
            tm_array[(int)TEXTMESH.LOADING] = GameObject.Find("Text_Loading").GetComponent<TextMesh>();
            // Each lookup throws if the named object is missing or inactive, since GameObject.Find
            // only returns active objects.
            tm_array[(int)TEXTMESH.LOADING_PROGRESS] = GameObject.Find("Text_LoadingProgress").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.TIPS1] = GameObject.Find("Text_Tips1").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.TIPS2] = GameObject.Find("Text_Tips2").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.TIPS3] = GameObject.Find("Text_Tips3").GetComponent<TextMesh>();
            tm_array[(int)TEXTMESH.STAGENUM] = GameObject.Find("Text_Stage").GetComponent<TextMesh>();
            _arrayChara = new Sprite[] { _spriteChara0, _spriteChara1, _spriteChara2, _spriteChara3 };
            // Kept in a field because Start swaps its sprite after the player data is read.
            _rendererSelectedChara = GameObject.Find("Player").GetComponent<SpriteRenderer>();
            
            // Called after the lookups so the base class starts with this scene's fields already
            // filled.
            base.Awake();
        }

        // Start()
        public override void Start()
        {
            // SE再生
            m_AudioManager.PlaySE((int)SE_ID.JINGLE, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());


            // キャラクターに合わせてプレハブを切り替え
            Data.PLAYER_CHARACTER playerCharacter = Data.PlayerDataManager.GetCurrentPlayerCharacter();
            // The cast from the character enum indexes the sprite array built in Awake.
            _rendererSelectedChara.sprite= _arrayChara[(int)playerCharacter];

            // コースに合わせてプレハブを切り替え
            Data.COURSE_TYPE course = Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).CurrentCourse;
            // Sprite slots 0 to 3 follow the course order below; a course outside these four cases
            // leaves the sprite unchanged.
            Draw.SpriteChanger _SpriteChanger = GameObject.Find("Course").GetComponent<Draw.SpriteChanger>();
            switch (course)
            {
                case Data.COURSE_TYPE.BEGINNER: _SpriteChanger.ChangeSprite(0); break;
                case Data.COURSE_TYPE.LIGHT: _SpriteChanger.ChangeSprite(1); break;
                case Data.COURSE_TYPE.MIDDLE: _SpriteChanger.ChangeSprite(2); break;
                case Data.COURSE_TYPE.HEAVY: _SpriteChanger.ChangeSprite(3); break;
            }
            
           

            // 現在のステージ番号の表示 
            tm_array[(int)TEXTMESH.STAGENUM].text = "ステージ " + ((int)Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).CurrentStage + 1);
            
            //コースに合わせてマップを切り替え
            string PrefabCourse_path="";
            // BEGINNER and any unlisted course use one map prefab; the other three courses share
            // the second.
            switch (course)
            {
                case Data.COURSE_TYPE.BEGINNER:
                default: PrefabCourse_path = "Prefabs/BoxLoading/CourseMap3"; break;
                case Data.COURSE_TYPE.LIGHT: 
                case Data.COURSE_TYPE.MIDDLE:
                case Data.COURSE_TYPE.HEAVY: PrefabCourse_path = "Prefabs/BoxLoading/CourseMap4"; break;
            }
            // Resources.Load takes the path without an extension and looks under a Resources
            // folder.
            GameObject CourseMapPrefab = Instantiate(Resources.Load(PrefabCourse_path)) as GameObject;
            // The map marks the current stage using the same zero-based stage number.
            CourseMapPrefab.GetComponent<CourseMapControl>().ChangeIcon((int)Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).CurrentStage);
            
            Data.Stage currentStage = Data.StageCData.GetCurrentStageData();
            // 次の相手の画像を設定
            GameObject.Find("NextEnemy").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(_enemyPicturePath+EnemytypeToPictureFile[currentStage.EnemyType]);

            // The hint index is kept in the player data so each visit shows the next row of
            // TEXT_HINT.
            int NowTipsNum = Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).CurrentTipsNum;
            // A stored index at or past the row count (25 here) is reset to the first row before
            // use.
            if (NowTipsNum >= TEXT_HINT.GetLength(0))
            {//配列外アクセス防止
                NowTipsNum = 0;
            }


            // Logged only when LOGOUTPUT is true.
            Debug_Log_OnScreen.PushLog("HINT TEXT No. " + NowTipsNum, LOGOUTPUT);
            tm_array[(int)TEXTMESH.TIPS1].text = TEXT_HINT[NowTipsNum, 0];
            tm_array[(int)TEXTMESH.TIPS2].text = TEXT_HINT[NowTipsNum, 1];
            tm_array[(int)TEXTMESH.TIPS3].text = TEXT_HINT[NowTipsNum, 2];

            // Advances and wraps the index for the next visit; with 25 rows, showing row 24 stores
            // 0, and a reset stored value of 30 shows row 0 and stores 1.
            NowTipsNum++;
            if (NowTipsNum >= TEXT_HINT.GetLength(0))
            {//配列外アクセス防止
                NowTipsNum = 0;
            }
            // Written to the shared player data, which is saved when the step machine reaches
            // START.
            Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).CurrentTipsNum = NowTipsNum;

            // Runs after all the screen setup so the base start logic sees a finished screen.
            base.Start();
        }

        // Update()
        public override void Update()
        {
            // The base update runs first, every frame, even while IsMainMode is false.
            base.Update();

            // Nothing below runs until the base scene reports main mode, so the load cannot start
            // during the scene's opening.
            if (!IsMainMode())
            {
                return;
            }

            switch (step)
            {
                case STEP.NONE:
                    {
                        // One frame is spent here, so the load starts on the second main-mode
                        // frame.
                        step = STEP.START;
                    }
                    break;
                case STEP.START:
                    {
                        // 演出等の処理
                        tm_array[(int)TEXTMESH.LOADING_PROGRESS].text = string.Empty;


                        // 次のシーンを開始する処理
                        //      引数 string nextSceneName : ロードしたいシーン名
                        //           waitTime             : 何秒後にシーン開始
                        _GoNextSceneAsync("BoxingGame", 4.5f);

                        // プレイヤーの変更点をセーブする
                        Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).PlayerDataSave();
                        // Moving to WAIT at once ensures the load call and the save each happen
                        // only once.
                        step = STEP.WAIT;
                    }
                    break;
                case STEP.WAIT:
                    {
                        // Logs the async load progress scaled by 100 each frame while the scene
                        // waits to switch.
                        Common.LogHelper.Log("Progress:" + _GetAOProgress() * 100);
                        tm_array[(int)TEXTMESH.LOADING_PROGRESS].text = string.Empty;
                    }
                    break;
            }
        }

        // OnDestroy()
        public override void OnDestroy()
        {
            // All cleanup is left to the base class.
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
            // SEの読み込み
            m_AudioManager.RegistSE((int)SE_ID.JINGLE, null, "SE/Loading/Loading00");
        }

        /// <summary>
        /// サウンドアンロード
        /// </summary>
        protected override void _UnloadSound()
        {
            // Pairs with the registration in _LoadSound under the same id.
            m_AudioManager.UnregistSE((int)SE_ID.JINGLE);
        }

        /// <summary>
        /// シーン終了時に呼ばれる
        /// </summary>
        protected override void _OnEndScene()
        {
            // SEを停止する
            m_AudioManager.StopSE(Lib.Audio.eSEChannel.All);

            // The sound is stopped before the base class ends the scene.
            base._OnEndScene();
        }

        /// <summary>
        /// 次のシーンへの切り替え時(_OnEndScene後に呼ばれる)
        /// </summary>
        /// <param name="nextSceneName">次のシーン名</param>
        protected override void _GoNextScene(string nextSceneName)
        {
            // 次のシーン変更
            base._GoNextScene(nextSceneName);
        }

        /// <summary>
        /// ボタンのコールバック
        /// </summary>
        /// <param name="id">ボタンID</param>
        private void _ButtonCallback(int id)
        {
            // Input is ignored until the scene is in main mode.
            if (!IsMainMode())
            {
                return;
            }

            eButton button = (eButton)id;
            switch(button)
            {
            }
        }

    }
}
