/*
 * Runs the fighter selection screen. Four tabs preview each fighter's art, stats and skills; an
 * owned fighter can be made current, and an unowned one is offered either free through a confirm
 * dialog or through in-app purchase. _localSelect holds the previewed index 0 to 3, and every
 * display lookup uses it. redraw rebuilds the whole screen from that index and from
 * PlayerDataManager ownership, and Update calls it every frame once in WAIT. When the scene is
 * destroyed it compares the current fighter with the one at entry, resets the chosen course if
 * they differ, and saves the selection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Scene;
using Data;

namespace BoxParamReset
{
    public class CharaSelectScene : SceneBase
    {
        /// <summary>
        /// Prefab that is instantiated before a paid purchase starts.
        /// </summary>
        public GameObject OperationGuard;
		private GameObject submit_btn;

		/// <summary>
		/// Store product IDs, one per fighter in character order; ItemIDList indexes them by
		/// _localSelect.
		/// </summary>
		private const string ItemParamGetChara_ProductID00 = "playable_character_00";
		private const string ItemParamGetChara_ProductID01 = "playable_character_01";
		private const string ItemParamGetChara_ProductID02 = "playable_character_02";
		private const string ItemParamGetChara_ProductID03 = "playable_character_03";

		/// <summary>
		/// Button ids the dialog passes to _ConfirmDialogCallback; any other id is ignored there.
		/// </summary>
		private const int DialogButtonYes = 101;
		private const int DialogButtonNo = 102;

        #region enum
        /// <summary>
        /// ステップID
        /// </summary>
        enum STEP
        {
            NONE = -1,
            START,
            WAIT,
			NUM,
        }
        /// <summary>
        /// シーンSEID
        /// </summary>
        public enum SE_ID
        {
            NONE = -1,

            CommonSubmit,
            CommonCancel,
            CommonSelect,
            CommonSubmitStrong,
            
            NUM
        }
        #endregion

        enum eButton
        {
            None = -1,

            Back,
            CharaTabButton0,
            CharaTabButton1,
            CharaTabButton2,
            CharaTabButton3,
            Buy,
            Decide,

            Num,
        };

		enum DIALOG_TYPE{
			NONE = -1,

			Confirm,

			NUM,
		}
		/// <summary>
		/// Rich-text prompt for the free-fighter dialog; _showDialog replaces {0} with the
		/// fighter's name_f.
		/// </summary>
		const string ConfirmDialog = "<color=#ff4324>■ミドルコースクリア特典■</color>\n<color=#FF6F00>「{0}」</color>をゲットする？\n（無料でゲットできるのは１体だけだよ）";

        string[] ItemIDList = {
			ItemParamGetChara_ProductID00,
			ItemParamGetChara_ProductID01,
			ItemParamGetChara_ProductID02,
			ItemParamGetChara_ProductID03
		};

        private STEP step = STEP.NONE;
        /// <summary>
        /// Index of the previewed fighter, 0 to 3, matching PLAYER_CHARACTER; unlike the current
        /// player character, it can point at an unowned fighter.
        /// </summary>
        private int _localSelect = 0;

		/// <summary>
		/// Fighter that was current when the scene started; OnDestroy compares against it to decide
		/// whether the course selection must be reset.
		/// </summary>
		private PLAYER_CHARACTER _entrySelectedChara;
        #region publicメソッド
		private int MAXPOINT;
		public Sprite spriteChara0;
		public Sprite spriteChara1;
		public Sprite spriteChara2;
		public Sprite spriteChara3;
		public Sprite spriteCharaWithSupporter0;
		public Sprite spriteCharaWithSupporter1;
		public Sprite spriteCharaWithSupporter2;
		public Sprite spriteCharaWithSupporter3;
		public Sprite typeFrame0;
		public Sprite typeFrame1;
		public Sprite typeFrame2;
		public Sprite typeFrame3;

		/// <summary>
		/// Sprite tables indexed 0 to 3 by fighter, filled in Awake from the inspector fields, so
		/// each set must be assigned in character order.
		/// </summary>
		private Sprite[] arrayChara;
		private Sprite[] arraySupport;
		private Sprite[] arrayTypeFrame;

        #endregion

        #region privateメソッド
        public override void Awake()
        {
			Debug_Log_OnScreen.Init();

			arrayChara = new Sprite[]{spriteChara0, spriteChara1, spriteChara2, spriteChara3};
			arraySupport = new Sprite[]{spriteCharaWithSupporter0, spriteCharaWithSupporter1, spriteCharaWithSupporter2, spriteCharaWithSupporter3};
			arrayTypeFrame = new Sprite[]{typeFrame0, typeFrame1, typeFrame2, typeFrame3};

            base.Awake();
        }

        public override void Start()
        {
            _InitBtn("Btn/BtnBack", _ButtonCallback);
			_entrySelectedChara = PlayerDataManager.GetCurrentPlayerCharacter();
			// The preview starts on the current fighter, so the screen opens with its details and
			// highlight.
			_localSelect = (int)_entrySelectedChara;
        	redraw();
            base.Start();
        }

        public override void Update()
        {
            base.Update();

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
                        step = STEP.WAIT;
                    }
                    break;
                case STEP.WAIT:
                    {
                        // Redraws every frame in WAIT, so any ownership change recorded in
                        // PlayerDataManager appears on the next frame.
                        redraw();
                    }
                    break;
            }
        }

        public override void OnDestroy()
        {
			// The course selection is cleared only when the current fighter differs from the one
			// at entry; leaving with the same fighter keeps it.
			if (PlayerDataManager.GetCurrentPlayerCharacter() != _entrySelectedChara) {
				BoxCourse.CourseScene.ResetSelectedCource();
			}

			// The selected fighter is saved on every exit, whether it changed or not.
			SaveLoadManager.GetInstance().SaveSelectedChara();

            base.OnDestroy();
        }

        protected override void OnApplicationQuit()
        {
            base.OnApplicationQuit();
        }
        #endregion

        /// <summary>
        /// Public entry point for after a purchase completes: plays the strong submit sound and
        /// refreshes the lock and button state.
        /// </summary>
        public void AfterPurchase()
        {
            _playSE(SE_ID.CommonSubmitStrong);
            redraw();
            Debug.Log("Character Purchase Completed.");
        }

        /// <summary>
        /// SEロード
        /// </summary>
        protected override void _LoadSound()
        {
            m_AudioManager.RegistSE((int)SE_ID.CommonSubmit, null, "SE/Common/Common00");
            m_AudioManager.RegistSE((int)SE_ID.CommonCancel, null, "SE/Common/Common01");
            m_AudioManager.RegistSE((int)SE_ID.CommonSelect, null, "SE/Common/Common02");
			m_AudioManager.RegistSE((int)SE_ID.CommonSubmitStrong, null, "SE/Common/Common03");
        }

        /// <summary>
        /// SEアンロード
        /// </summary>
        protected override void _UnloadSound()
        {
            m_AudioManager.UnregistSE((int)SE_ID.CommonSubmit);
            m_AudioManager.UnregistSE((int)SE_ID.CommonCancel);
            m_AudioManager.UnregistSE((int)SE_ID.CommonSelect);
			m_AudioManager.UnregistSE((int)SE_ID.CommonSubmitStrong);
        }

        protected override void _GoNextScene(string nextSceneName)
        {
			base._GoNextScene(nextSceneName);
        }
        /// <summary>
        /// 効果音再生
        /// </summary>
        /// <param name="seid"></param>
        private void _playSE(SE_ID seid)
        {
			m_AudioManager.PlaySE((int)seid, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
        }

		// リドロー
		void redraw() {
            // シーン情報
			CharaInfo charainfo = CharaInfo.GetCharaInfo((PLAYER_CHARACTER)_localSelect);
			PlayerData data = PlayerData.GetInstance((PLAYER_CHARACTER)_localSelect);

			// Each of the four tab buttons shows its fighter, shows a lock when that fighter is
			// not owned, and is highlighted only when it is the previewed one; with _localSelect
			// 2, only SelectButton2 gets the highlight.
			for (int i = 0; i < 4; i++) {
				string root = "SelectButton" + i;
				SpriteRenderer sprerender_chara =    GameObject.Find(root + "/ButtonItem/Chara").GetComponent<SpriteRenderer>();
				SpriteRenderer sprerender_lock =     GameObject.Find(root + "/ButtonItem/Lock").GetComponent<SpriteRenderer>();
				SpriteRenderer sprerender_select =   GameObject.Find(root + "/ButtonItem/Select").GetComponent<SpriteRenderer>();

				sprerender_chara.sprite =  arrayChara[i];
				sprerender_lock.enabled =  !PlayerDataManager.IsHaveCharacter((PLAYER_CHARACTER)i);
				sprerender_select.enabled= i == _localSelect;
			}

			// The large art, frame and texts all follow the previewed fighter, not the current
			// one, so an unowned fighter can be browsed.
			GameObject.Find("SelectedChara").GetComponent<SpriteRenderer>().sprite = arraySupport[_localSelect];
			GameObject.Find("TypeFrame").GetComponent<SpriteRenderer>().sprite = arrayTypeFrame[_localSelect];
			GameObject.Find("TextType").GetComponent<Text>().text = charainfo.type;
			GameObject.Find("TextLevel").GetComponent<Text>().text = string.Format("LV{0}", data.Level);
			GameObject.Find("TextStar").GetComponent<Text>().text = string.Format("★×{0}", data.GetTotalStarNum());
			GameObject.Find("TextExp").GetComponent<Text>().text = string.Format("経験値 {0}", data.Exp);
			GameObject.Find("TextName1").GetComponent<Text>().text = charainfo.name_f;
			GameObject.Find("TextName2").GetComponent<Text>().text = "＆" + charainfo.name_p;
			GameObject.Find("TextDetail").GetComponent<Text>().text = charainfo.detail;
			GameObject.Find("Text/TextMeshAttack").GetComponent<TextMesh>().text = charainfo.attack;
			GameObject.Find("TextAttackDetail").GetComponent<Text>().text = charainfo.attack_detail;
			GameObject.Find("Text/TextMeshSpecial").GetComponent<TextMesh>().text = charainfo.special;
			GameObject.Find("TextSpecialDetail").GetComponent<Text>().text = charainfo.special_detail;

            // 購入か決定かを画像ON/OFFで切り替え
            bool is_have = PlayerDataManager.IsHaveCharacter((PLAYER_CHARACTER)_localSelect);
			#region Unityroom用削除
            // Exactly one of Buy and Decide is visible: Decide for an owned fighter, Buy
            // otherwise.
            GameObject.Find("ButtonBuy").GetComponent<Image>().enabled = !is_have;
            GameObject.Find("ButtonDecide").GetComponent<Image>().enabled = is_have;
            // 購入可能???
            GameObject.Find("GuideBuy").GetComponent<Image>().enabled = !is_have && !PlayerDataManager.IsHaveFreeGetCharacter();
            // The guide image and its text show only for an unowned fighter while no free pick is
            // available, which is the same case in which Buy opens the store instead of the free
            // dialog.
            GameObject.Find("GuideBuy/Text").GetComponent<Text>().enabled = !is_have && !PlayerDataManager.IsHaveFreeGetCharacter();
			#endregion

			#region Unityroom用削除
			Text buyText = GameObject.Find("GuideBuy/Text").GetComponent<Text>();
			// The price always comes from product 01, whichever fighter is previewed, and an empty
			// result falls back to a fixed paid label.
			string priceText = PistonIAPManager.GetInstance().GetPriceText(ItemParamGetChara_ProductID01);
			if (priceText == string.Empty) {
				buyText.text = "有料";
			} else {
				buyText.text = priceText;
			}
			#endregion
        }

        void _ButtonCallback(int id)
        {
            // Presses outside main mode are dropped; Back plays the cancel sound and returns home.
            if (!IsMainMode()) return;

            eButton btn = (eButton)id;

            switch (btn)
            {
                case eButton.Back:
                    {
                        _playSE(SE_ID.CommonCancel);
                        _GoNextScene("BoxingHome");
                    }
                    break;
            }
        }

        public void _ButtonAction(int id)
        {
            if (!IsMainMode()) return;

            eButton btn = (eButton)id;

            switch (btn)
            {
                case eButton.CharaTabButton0:
                case eButton.CharaTabButton1:
                case eButton.CharaTabButton2:
                case eButton.CharaTabButton3:
                    {
						// Tab values start at 1 after Back, so subtracting CharaTabButton0 gives
						// the fighter index: CharaTabButton2 (3) minus 1 is 2.
						_localSelect = (int)btn - (int)eButton.CharaTabButton0;

                        // 所持キャラ変更
                        PLAYER_CHARACTER chara = (PLAYER_CHARACTER)_localSelect;
                        // Only an owned fighter becomes the current one; leaving keeps the last owned pick.
                        if (PlayerDataManager.IsHaveCharacter(chara)) PlayerDataManager.ChangePlayerCharater(chara);

                        redraw();
                        _playSE(SE_ID.CommonSelect);
                    }
                    break;
                case eButton.Buy:
                // Buy and Decide share one path, so the branch depends on whether the previewed
                // fighter is owned, not on which button was pressed.
                case eButton.Decide:
                	#region Unityroom用変更
				PLAYER_CHARACTER selchara = (PLAYER_CHARACTER)_localSelect;
                    // 所持さえしていればアウトゲーム側で扱うキャラを決定
            		bool is_have = PlayerDataManager.IsHaveCharacter(selchara);
                    if (is_have)
                    {
                        // Sets the fighter again before leaving; for an owned pick the tab press
                        // has already done this.
                        PlayerDataManager.ChangePlayerCharater(selchara);
                        _playSE(SE_ID.CommonSubmitStrong);
                        _GoNextScene("BoxingHome");
                    }
                    else
                    {
                        #region  購入
                        _playSE(SE_ID.CommonSubmit);
                        
                        // 無料の場合はダイアログ経由で購入処理！
                        if (PlayerDataManager.IsHaveFreeGetCharacter()) {
							#region Unityroom用削除
							// A free pick opens the confirm dialog, and ownership is granted only
							// when the dialog answers Yes.
							_showDialog(DIALOG_TYPE.Confirm);
							#endregion
                        } else {
                            // Otherwise the guard prefab is cloned and renamed to the prefab's own
                            // name, dropping the "(Clone)" suffix Unity adds. The store purchase
                            // then starts for the previewed fighter's product ID, such as
                            // playable_character_02 for index 2.
                            GameObject operationGuard = UnityEngine.Object.Instantiate(OperationGuard) as GameObject;
                            operationGuard.name = OperationGuard.name;
                            PistonIAPManager.GetInstance().OnPurchaseClicked(ItemIDList[_localSelect]);
                        }
                        #endregion
                    }
                    break;
                    #endregion
            }
        }

		#region ダイアログ関係
		void _showDialog(DIALOG_TYPE type) {
		#region Unityroom用削除
			string text = string.Empty;

            // ダイアログマネージャの存在があるか
            GameObject go = GameObject.Find("DialogManager");
            // Without a DialogManager object in the scene, nothing is shown and no callback will
            // run.
            if (go != null)
            {
                switch (type)
                {
                    case DIALOG_TYPE.Confirm:
						CharaInfo charainfo = CharaInfo.GetCharaInfo((PLAYER_CHARACTER)_localSelect);
						text = string.Format(ConfirmDialog, charainfo.name_f);
						// ダイアログテーブルID決定
						DialogManager.DIALOG_TYPE dialogType;
						switch ((PLAYER_CHARACTER)_localSelect) {

							// The default label sits with Fox01, so any fighter other than Cow01
							// and Penguin01 uses the Fox01 dialog entry.
							default:
							case PLAYER_CHARACTER.Fox01:
							    dialogType = DialogManager.DIALOG_TYPE.YESNO_GET_FREE_FIGHTER_FOX01;
								break;
							case PLAYER_CHARACTER.Cow01:
							    dialogType = DialogManager.DIALOG_TYPE.YESNO_GET_FREE_FIGHTER_COW01;
								break;
							case PLAYER_CHARACTER.Penguin01:
							    dialogType = DialogManager.DIALOG_TYPE.YESNO_GET_FREE_FIGHTER_PENGUIN01;
								break;
						}
                        // Generate receives _ConfirmDialogCallback, which is where the free
                        // fighter is actually granted.
                        go.GetComponent<DialogManager>().Generate(dialogType, text, _ConfirmDialogCallback);
                        break;
                }
            }

        #endregion
		}

		
		void _ConfirmDialogCallback(int id) {
			#region Unityroom用変更
			switch (id) {
                case DialogButtonYes:
                    m_AudioManager.PlaySE((int)SE_ID.CommonSubmit, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                    PLAYER_CHARACTER selchara = (PLAYER_CHARACTER)_localSelect;
                    // ★所持状態にする
                    PlayerData.GetInstance(selchara).MoveItemStockNum(ITEM_TYPE.PlayableCharacter, 1);
                    // The grant is written out only when SaveLoadManager reports loaded data;
                    // otherwise no save is made here.
                    if (SaveLoadManager.GetInstance().IsLoaded()) {
                        PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).PlayerDataSave();
                    }
                    // The redraw shows the fighter as owned, which swaps Buy for Decide; the
                    // current fighter is not changed here.
                    redraw();
                    break;
                case DialogButtonNo:
                    m_AudioManager.PlaySE((int)SE_ID.CommonCancel, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                    break;
            }
		}
		#endregion
		#endregion
    }
}
