/*
 * Runs the stamina purchase dialog. SetDialogData maps the dialog manager's type to STAMINA_ADD or
 * STAMINA_ZERO and stores a close callback; each Update then shows the panel, writes the store
 * price or the fallback 有料 when it is empty, and builds the prompt for the type with the time left
 * to full recovery. Each of the three buttons plays a sound and ends in _closeDialog, which runs
 * the callback and destroys the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StaminaDialogControl : MonoBehaviour {

    public enum DIALOG_TYPE {
        NONE = -1,

        START = 0,

        STAMINA_ADD = START,
        STAMINA_ZERO,
    };

    // ダイアログ文言
    private const string ItemStamina_ProductID = "im_staminaplus";

    private const string StaminaZeroText = "気力がもうないよ…\n４ポイントチャージする？\n";
    private const string ChargeStaminaText = "気力が増やせるよ\n４ポイントチャージする？\n";

    // SE_ID
    private enum SE_ID {
        NONE = -1,

        CommonSubmit = 0,
        CommonCancel,

        NUM,
    }


    /// <summary>
    /// Only these two types are mapped, so SetDialogData throws KeyNotFoundException for any other
    /// DialogManager type.
    /// </summary>
    static readonly private Dictionary<DialogManager.DIALOG_TYPE, DIALOG_TYPE> ConvDialogTypeStamina = new Dictionary<DialogManager.DIALOG_TYPE, DIALOG_TYPE>() {
		{ DialogManager.DIALOG_TYPE.STAMINA_ADD, DIALOG_TYPE.STAMINA_ADD},
		{ DialogManager.DIALOG_TYPE.STAMINA_ZERO, DIALOG_TYPE.STAMINA_ZERO},
	};

	public GameObject Panel;

    public GameObject OperationGuard;	// さわれなくするやつ

    void Start(){
        // レンダーカメラの設定をやる
		GameObject camera = GameObject.Find ("Main Camera");
        Camera renderCamera = null;
        if(camera != null) renderCamera = camera.GetComponent<Camera>();
        // Without a Main Camera object or Camera component, the canvas camera is left as it was.
        if(renderCamera != null) this.GetComponent<Canvas>().worldCamera = renderCamera;

        this._PanelText = this.transform.Find("Panel/Text").GetComponent<Text>();
        this._PriceText = this.transform.Find("Panel/ImageKakaku/Text").GetComponent<Text>();
    }

	void Update () {

        if(!this.Panel.activeSelf){
			this.Panel.SetActive(true);
		}

        string priceText = PistonIAPManager.GetInstance().GetPriceText(ItemStamina_ProductID);
        if(priceText == string.Empty){
            this._PriceText.text = "有料";
        } else{
            this._PriceText.text = priceText;
        }

        string panelText;
        // _DialogType starts as STAMINA_ZERO, so the zero-stamina text shows if SetDialogData has
        // not been called.
        if(this._DialogType == DIALOG_TYPE.STAMINA_ZERO){
            panelText = StaminaZeroText + this._getRemainTimeText();
        } else if(this._DialogType == DIALOG_TYPE.STAMINA_ADD){
            panelText = ChargeStaminaText + this._getRemainTimeText();
        } else{
            panelText = string.Empty;
        }

        if(this._PanelText != null){
            this._PanelText.text = panelText;
        }
	}

    //★ダイアログイベント登録用
    // 気力回復ボタン
    public void BtnAction_BuyStamina(){
        // 効果音
        GameObject audio = Lib.Audio.GetInstance();
        Lib.Audio _Audio = audio.GetComponent<Lib.Audio>();
        _Audio.PlaySE((int)SE_ID.CommonSubmit, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());

        // 購入ボタン押した直後はSleepが入っているので、触れなくなるようにパネルを閉じるまでオペレーションガードを敷く
        GameObject operationGuard = GameObject.Instantiate(this.OperationGuard) as GameObject;
        // Keeps the prefab's name instead of the (Clone) name Unity gives copies; this class never
        // destroys the guard.
        operationGuard.name = this.OperationGuard.name;

        // 気力回復処理
        PistonIAPManager.GetInstance().OnPurchaseClicked(StaminaDialogControl.ItemStamina_ProductID);
        // The dialog closes right after the purchase starts, without waiting for its result.
        _closeDialog();
    }
    // いいえ
    public void BtnAction_CloseDialog(){
        GameObject audio = Lib.Audio.GetInstance();
        Lib.Audio _Audio = audio.GetComponent<Lib.Audio>();
        _Audio.PlaySE((int)SE_ID.CommonCancel, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
        _closeDialog();
    }
    // 気力を回復する広告
    public void BtnAction_OwnAd(){
        // 効果音
        GameObject audio = Lib.Audio.GetInstance();
        Lib.Audio _Audio = audio.GetComponent<Lib.Audio>();
        _Audio.PlaySE((int)SE_ID.CommonSubmit, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());

        // 自社ページオープン
		GameObject go = GameObject.Find("ExternalAdManager");
		if(go != null){
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
		} else {
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
		}

        // Analytics
		GameObject analyzer = Analyze.PlayerAnalyzer.GetInstance();
		Analyze.PlayerAnalyzer _Analyzer = null;
        if(analyzer != null){
			_Analyzer = analyzer.GetComponent<Analyze.PlayerAnalyzer>();
		}
        if(_Analyzer != null){
			_Analyzer.PostStart();
			_Analyzer.PostEvent(Analyze.eEventType.Operation, Analyze.eEventSubType.StaminaChargePU, Analyze.eEventLabelType.Btn_AnotherApp);
			_Analyzer.PostEnd();
		}
        _closeDialog();
    }


    /// <summary>
    /// The stored callback is run once by _closeDialog before the dialog is destroyed, and may be
    /// null.
    /// </summary>
    public void SetDialogData(DialogManagerData ddata, System.Action OnClose){
        this._DialogData = ddata;
        this._OnCloseDialogAction = OnClose;
        this._SetType(StaminaDialogControl.ConvDialogTypeStamina[ddata.Type]);
    }
    
    private void _SetType(DIALOG_TYPE type){
        this._DialogType = type;
    }

    // 気力MAXになるまでの時間テキストを取得
    private string _getRemainTimeText(){
        string retStr;
        // At or above the maximum no recovery time is shown.
        if(Data.StaminaData.GetInstance().CurrentStamina >= Data.StaminaData.StaminaMAX){
            retStr = string.Empty;
        } else{
            TimeSpan remainTime = Data.StaminaData.GetInstance().TimeforRecoveryAllStamina; // 気力が全回復するまでの残り時間
            // Adding the span to tick 0 lets DateTime format it, and only minutes and seconds are
            // printed, so 1 h 5 min 30 s shows as 05:30.
            string timeText = new DateTime(0).Add(remainTime).ToString("mm:ss");
            retStr = "(完全回復まで" + timeText + ")";
        }
        return retStr;
    }

    // ダイアログクローズ処理
    private void _closeDialog(){
        if(this._OnCloseDialogAction != null) {
            this._OnCloseDialogAction();
        }
        // Destroy takes effect at the end of the frame, after the callback has already run.
        GameObject.Destroy(gameObject); 
    }


    private Text _PanelText;
    private Text _PriceText;
    private Button _BuyButton;

    private DIALOG_TYPE _DialogType = DIALOG_TYPE.STAMINA_ZERO;

	private System.Action _OnCloseDialogAction;
    private DialogManagerData _DialogData;
}
