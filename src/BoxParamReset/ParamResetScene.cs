/*
 * Lets the player redistribute their four ability points before a paid reset. Start copies the
 * saved abilities into a working array, newPlayerParam, and caps the total at 4 plus one point per
 * level above 1. The up and down buttons change only that copy through moveParam, and redraw, run
 * every frame once the step machine reaches WAIT, shows old and new values, the points left, the
 * price and whether Buy is enabled. Buy hands the new values to the player data and, if accepted,
 * covers the screen with an operation guard and starts the store purchase for the reset item.
 * Back, wired through _InitBtn, plays a cancel sound and returns to "BoxingHome".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BoxParamReset
{
    /// <summary>
    /// 初期化シーン
    /// </summary>
    public class ParamResetScene : Scene.SceneBase
    {
        private enum STEP
        {
            NONE = -1,

            START,
            WAIT,

            NUM
        };

        private enum TEXTMESH
        {
            NONE = -1,

            NUM,
        }

        private enum UI_TEXT
        {
            NONE = -1,

            ParamNum1b,
            ParamNum2b,
            ParamNum3b,
            ParamNum4b,
            ParamNum1a,
            ParamNum2a,
            ParamNum3a,
            ParamNum4a,
            LVandRestParamNum,
            Price,

            NUM,
        }

        // ボタン列挙型
        private enum eButton
        {
            None = -1,

            // ボタン
            Back = 0,

            ParamUp1,
            ParamUp2,
            ParamUp3,
            ParamUp4,
            ParamDown1,
            ParamDown2,
            ParamDown3,
            ParamDown4,
            Buy,

            Num,
        };

        /// <summary>
        /// A prefab set in the editor; Buy instantiates it after the new values are accepted.
        /// </summary>
        public GameObject OperationGuard;

        private const bool LOGOUTPUT = false;
        /// <summary>
        /// Total of the four abilities at level 1; moveParam never lets the sum drop below this.
        /// </summary>
        private const int MINPOINT = 4;
        /// <summary>
        /// The Buy button object; redraw turns its Button on or off from checkNewPlayerParam.
        /// </summary>
        private GameObject submit_btn;
        /// <summary>
        /// Set in Start as MINPOINT plus level minus 1, e.g. level 10 gives 4 + 9 = 13.
        /// </summary>
        private int MAXPOINT;
        /// <summary>
        /// Store product id used both to read the price text and to start the purchase.
        /// </summary>
        private const string ItemParamReset_ProductID = "im_paramreset";
        //チャラくたーイメージ
        public Sprite _spriteChara0;
        public Sprite _spriteChara1;
        public Sprite _spriteChara2;
        public Sprite _spriteChara3;
        /// <summary>
        /// Indexed by the current PLAYER_CHARACTER cast to int, so its order must follow that enum.
        /// </summary>
        private Sprite[] _arrayChara;

        // ステップ
        private STEP step = STEP.NONE;

        // テキストメッシュ
        private UnityEngine.UI.Text[] uitext_array = new UnityEngine.UI.Text[(int)UI_TEXT.NUM];

        /// <summary>
        /// Working copy of the four abilities; edits here leave the saved Ability array untouched
        /// until Buy succeeds.
        /// </summary>
        private int[] newPlayerParam = new int[4];

        /// <summary>
        /// Each id is registered in _LoadSound and released in _UnloadSound.
        /// </summary>
        public enum SE_ID
        {
            NONE = -1,

            CommonSubmit,
            CommonCancel,
            CommonSelect,
            CommonSubmitStrong,

            NUM
        };

        // Awake()
        public override void Awake()
        {
            // ログ準備
            Debug_Log_OnScreen.Init();
            // Built in Awake from the editor fields so Start can pick the character sprite.
            _arrayChara = new Sprite[] { _spriteChara0, _spriteChara1, _spriteChara2, _spriteChara3 };


            base.Awake();
        }

        // Start()
        public override void Start()
        {
            // Only the Back button is hooked up here; the parameter and Buy buttons go through the
            // public _ButtonAction.
            _InitBtn("Btn/BtnBack", _ButtonCallback);

            // The "b" texts show the saved values and the "a" texts show the values being edited.
            uitext_array[(int)UI_TEXT.ParamNum1b] = GameObject.Find("PanelParam1/TextParamNum1").GetComponent<UnityEngine.UI.Text>();
            uitext_array[(int)UI_TEXT.ParamNum2b] = GameObject.Find("PanelParam2/TextParamNum1").GetComponent<UnityEngine.UI.Text>();
            uitext_array[(int)UI_TEXT.ParamNum3b] = GameObject.Find("PanelParam3/TextParamNum1").GetComponent<UnityEngine.UI.Text>();
            uitext_array[(int)UI_TEXT.ParamNum4b] = GameObject.Find("PanelParam4/TextParamNum1").GetComponent<UnityEngine.UI.Text>();

            uitext_array[(int)UI_TEXT.ParamNum1a] = GameObject.Find("PanelParam1/TextParamNum2").GetComponent<UnityEngine.UI.Text>();
            uitext_array[(int)UI_TEXT.ParamNum2a] = GameObject.Find("PanelParam2/TextParamNum2").GetComponent<UnityEngine.UI.Text>();
            uitext_array[(int)UI_TEXT.ParamNum3a] = GameObject.Find("PanelParam3/TextParamNum2").GetComponent<UnityEngine.UI.Text>();
            uitext_array[(int)UI_TEXT.ParamNum4a] = GameObject.Find("PanelParam4/TextParamNum2").GetComponent<UnityEngine.UI.Text>();

            uitext_array[(int)UI_TEXT.LVandRestParamNum] = GameObject.Find("PanelLV/Text").GetComponent<UnityEngine.UI.Text>();

            uitext_array[(int)UI_TEXT.Price] = GameObject.Find("GuideBuy/Text").GetComponent<UnityEngine.UI.Text>();

            // Throws later in redraw if no active object has this name.
            submit_btn = GameObject.Find("ButtonBuy");


            // Array.CopyTo copies the int values, so the working array starts equal to the saved
            // abilities.
            Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).Ability.CopyTo(newPlayerParam, 0);

            // One extra point per level above 1; a level-1 player gets exactly 4.
            MAXPOINT = MINPOINT + (Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).Level - 1);

            SpriteRenderer _spriteRenderer = GameObject.Find("SelectedChara").GetComponent<SpriteRenderer>();
            Data.PLAYER_CHARACTER playerCharacter = Data.PlayerDataManager.GetCurrentPlayerCharacter();
            _spriteRenderer.sprite = _arrayChara[(int)playerCharacter];

            // First draw before the step machine runs, so the screen is filled on the first frame.
            redraw();

            // Runs after the screen is filled.
            base.Start();
        }

        // Update()
        public override void Update()
        {
            // The base update runs first, every frame.
            base.Update();

            // No redraw happens until the base scene reports main mode.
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
                        // START does nothing but move on, so redraws begin two main-mode frames
                        // in.
                        step = STEP.WAIT;
                    }
                    break;
                case STEP.WAIT:
                    {
                        // Redraws every frame so button presses show up without a separate refresh
                        // call.
                        redraw();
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

        public static void ExecuteParamChange()
        {
        }
        
        /// <summary>
        /// サウンドロード
        /// </summary>
        protected override void _LoadSound()
        {
            // The four common sounds share one channel setting in _playSE.
            m_AudioManager.RegistSE((int)SE_ID.CommonSubmit, null, "SE/Common/Common00");
            m_AudioManager.RegistSE((int)SE_ID.CommonCancel, null, "SE/Common/Common01");
            m_AudioManager.RegistSE((int)SE_ID.CommonSelect, null, "SE/Common/Common02");
            m_AudioManager.RegistSE((int)SE_ID.CommonSubmitStrong, null, "SE/Common/Common03");
        }

        /// <summary>
        /// Releases the same four ids that _LoadSound registered.
        /// </summary>
        protected override void _UnloadSound()
        {
            m_AudioManager.UnregistSE((int)SE_ID.CommonSubmit);
            m_AudioManager.UnregistSE((int)SE_ID.CommonCancel);
            m_AudioManager.UnregistSE((int)SE_ID.CommonSelect);
            m_AudioManager.UnregistSE((int)SE_ID.CommonSubmitStrong);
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
        /// Plays on all SE channels with default options.
        /// </summary>
        private void _playSE(SE_ID seid)
        {
            m_AudioManager.PlaySE((int)seid, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
        }

        // 能力値を増減する。addpointには足したい値か引きたい値をいれる
        private void moveParam(Data.ABILITY_TYPE atype, int addpoint)
        {
            // Changes only newPlayerParam; the call is dropped without change if the new total or
            // the single value would go out of range.
            Common.LogHelper.Log("addParam" + atype + addpoint);
            // The total is taken before the change, so the checks below test sum plus addpoint.
            int sumpoint = getParamSum();
            Common.LogHelper.Log("MIN:" + MINPOINT + " MAX:" + MAXPOINT + " sumpoint:" + sumpoint);
            // With MINPOINT 4 and a total of 4, any decrease is refused.
            if (sumpoint + addpoint < MINPOINT)
            {
                Common.LogHelper.Log("Change NG");
                return;
            }
            // With MAXPOINT 13 and a total of 13, any increase is refused until another value is
            // lowered.
            if (sumpoint + addpoint > MAXPOINT)
            {
                Common.LogHelper.Log("Change NG");
                return;
            }
            int changenum = newPlayerParam[(int)atype] + addpoint;
            // Each single value must stay between 1 and 99, so a value of 1 cannot be lowered even
            // when the total allows it.
            if(changenum <=0||changenum >99)
            {                
                Common.LogHelper.Log("Change NG");
                return;
            }
            // Stored only after all three checks pass.
            newPlayerParam[(int)atype] = changenum;
        }

        /// <summary>
        /// Refreshes all the screen's text from the saved abilities and newPlayerParam, then
        /// enables Buy only when the edited values are valid and differ from the saved ones.
        /// </summary>
        private void redraw()
        {
            // Saved values are read fresh from the player data on each call.
            int[] current_ability = Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).Ability;
            uitext_array[(int)UI_TEXT.ParamNum1b].text = current_ability[(int)Data.ABILITY_TYPE.POW].ToString();
            uitext_array[(int)UI_TEXT.ParamNum2b].text = current_ability[(int)Data.ABILITY_TYPE.VIT].ToString();
            uitext_array[(int)UI_TEXT.ParamNum3b].text = current_ability[(int)Data.ABILITY_TYPE.SPR].ToString();
            uitext_array[(int)UI_TEXT.ParamNum4b].text = current_ability[(int)Data.ABILITY_TYPE.KAI].ToString();

            uitext_array[(int)UI_TEXT.ParamNum1a].text = makeNewParamText(Data.ABILITY_TYPE.POW);
            uitext_array[(int)UI_TEXT.ParamNum2a].text = makeNewParamText(Data.ABILITY_TYPE.VIT);
            uitext_array[(int)UI_TEXT.ParamNum3a].text = makeNewParamText(Data.ABILITY_TYPE.SPR);
            uitext_array[(int)UI_TEXT.ParamNum4a].text = makeNewParamText(Data.ABILITY_TYPE.KAI);

            // Points still free to spend: with MAXPOINT 13 and a total of 12, one remains.
            int restPoint = MAXPOINT - getParamSum();
            string restFlashON;
            // A non-zero remainder is wrapped in a rich-text color tag; zero is shown plain.
            if (restPoint != 0)
            {
                restFlashON = "<color=#FFE300>" + restPoint + "</color>";
            }
            else
            {
                restFlashON = restPoint.ToString();
            }
            uitext_array[(int)UI_TEXT.LVandRestParamNum].text = "LV" + Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).Level + " 残りポイント" + restFlashON;

            // An empty string from the store manager means no price is known yet.
            string priceText = PistonIAPManager.GetInstance().GetPriceText(ItemParamReset_ProductID);
            // Falls back to a fixed word so the price field is never blank.
            if (priceText == string.Empty)
            {
                uitext_array[(int)UI_TEXT.Price].text = "有料";
            }
            else
            {
                uitext_array[(int)UI_TEXT.Price].text = priceText;
            }

            // Turned back off on any frame where the edited values no longer qualify.
            if (checkNewPlayerParam())
            {
                submit_btn.GetComponent<UnityEngine.UI.Button>().interactable = true;
            }
            else
            {
                submit_btn.GetComponent<UnityEngine.UI.Button>().interactable = false;
            }
        }

        /// <summary>
        /// Returns the edited value as text, wrapped in one color tag if higher than the saved
        /// value, another if lower, and plain if equal.
        /// </summary>
        private string makeNewParamText(Data.ABILITY_TYPE atype)
        {
            string ans;
            int[] current_ability = Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).Ability;
            // Compares against the saved value read from the player data.
            if (newPlayerParam[(int)atype] > current_ability[(int)atype])
            {
                ans = "<color=#88D9FF>" + newPlayerParam[(int)atype] + "</color>";
            }
            else if (newPlayerParam[(int)atype] < current_ability[(int)atype])
            {
                ans = "<color=#FFB4A0>" + newPlayerParam[(int)atype] + "</color>";
            }
            else
            {
                ans = newPlayerParam[(int)atype].ToString();
            }
            return ans;
        }

        /// <summary>
        /// Adds the four working values; the loop bound matches the array's fixed length of 4.
        /// </summary>
        private int getParamSum()
        {
            int sum = 0;
            for (int i = 0; i < 4; i++)
            {
                sum += newPlayerParam[i];
            }
            return sum;
        }

        /// <summary>
        /// True only when the player data accepts newPlayerParam and at least one of the four
        /// values differs from the saved ones, so an unchanged set cannot be bought.
        /// </summary>
        private bool checkNewPlayerParam()
        {
            // The player data decides validity; a refusal here disables Buy whatever the
            // differences.
            if (!Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).ValidationParam(newPlayerParam))
            {
                return false;
            }
            // Starts false, so four equal values leave it false.
            bool ans = false;
            for (int i = 0; i < 4; i++)
            {
                if (newPlayerParam[i] != Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).Ability[i])
                {
                    ans = true;
                }
            }
            return ans;
        }

        /// <summary>
        /// ボタンのコールバック
        /// </summary>
        /// <param name="id">ボタンID</param>
        private void _ButtonCallback(int id)
        {
            if (!IsMainMode())
            {
                return;
            }

            // Only the Back id is handled; other ids fall through with no effect.
            eButton button = (eButton)id;
            switch (button)
            {
                case eButton.Back:
                    {
                        _playSE(SE_ID.CommonCancel);
                        // Leaves for "BoxingHome" without saving newPlayerParam.
                        _GoNextScene("BoxingHome");
                    }
                    break;
            }
        }
        
        /// <summary>
        /// ボタンアクション
        /// </summary>
        /// <param name="id">ボタンID</param>
        public void _ButtonAction(int id)
        {
            if (!IsMainMode())
            {
                return;
            }
            
            // Each parameter button plays the select sound even when moveParam refuses the change.
            switch ((eButton)id)
            {
                // Down buttons pass -1 and up buttons +1, one per press, for POW, VIT, SPR and KAI
                // in that order.
                case eButton.ParamDown1:
                    {
                        _playSE(SE_ID.CommonSelect);
                        moveParam(Data.ABILITY_TYPE.POW,-1);
                    }
                    break;
                case eButton.ParamDown2:
                    {
                        _playSE(SE_ID.CommonSelect);
                        moveParam(Data.ABILITY_TYPE.VIT, -1);
                    }
                    break;
                case eButton.ParamDown3:
                    {
                        _playSE(SE_ID.CommonSelect);
                        moveParam(Data.ABILITY_TYPE.SPR, -1);
                    }
                    break;
                case eButton.ParamDown4:
                    {
                        _playSE(SE_ID.CommonSelect);
                        moveParam(Data.ABILITY_TYPE.KAI, -1);
                    }
                    break;
                case eButton.ParamUp1:
                    {
                        _playSE(SE_ID.CommonSelect);
                        moveParam(Data.ABILITY_TYPE.POW, 1);
                    }
                    break;                
                case eButton.ParamUp2:
                    {
                        _playSE(SE_ID.CommonSelect);
                        moveParam(Data.ABILITY_TYPE.VIT, 1);
                    }
                    break;                
                case eButton.ParamUp3:
                    {
                        _playSE(SE_ID.CommonSelect);
                        moveParam(Data.ABILITY_TYPE.SPR, 1);
                    }
                    break;                
                case eButton.ParamUp4:
                    {
                        _playSE(SE_ID.CommonSelect);
                        moveParam(Data.ABILITY_TYPE.KAI, 1);
                    }
                    break;
                // The submit sound plays before the new values are checked.
                case eButton.Buy:
                    {
                        _playSE(SE_ID.CommonSubmit);
                        // The purchase only starts when the player data accepts the new values.
                        if (Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).SetNewParam(newPlayerParam))
                        {
                            //操作ガードプレハブをインスタンス化して再生
                            GameObject obj = Instantiate(OperationGuard);
                            // Uses the prefab's name for the copy instead of the name Unity gives
                            // a new instance.
                            obj.name = OperationGuard.name;

                            // Starts the store purchase for the reset item once the guard is on
                            // screen.
                            PistonIAPManager.GetInstance().OnPurchaseClicked(ItemParamReset_ProductID);
                        }
                        else
                        {
                            // A refused set is only logged; the screen stays as it is.
                            Common.LogHelper.Log("Validation NG");
                        }
                    }
                    break;
            }
        }
        
    }
    
}
