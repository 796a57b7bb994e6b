/*
 * Two-button dialog with a Yes and a No result. SetDialogData converts the DialogManager type
 * through ConvDialogTypeYesNo, and _SetType uses the local type to choose the character image and,
 * for some types, a replacement OK button sprite and pressed sprite. BtnAction_Yes reports
 * DIALOG_RESULT.OK and BtnAction_No reports CANCEL to the data's callback. Both then run the close
 * action and destroy the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class YesNoDialogControl : MonoBehaviour {

	/// <summary>
	/// Gives the index into Images for each type; GiveUp reuses image 0 with BattleStart.
	/// </summary>
	static readonly Dictionary<DIALOG_TYPE, int> DialogTypeToImageID = new Dictionary<DIALOG_TYPE, int>()
	{
		{ DIALOG_TYPE.YESNO_BattleStart,            0 },
		{ DIALOG_TYPE.YESNO_Enquete,                1 },
		{ DIALOG_TYPE.YESNO_AskReview,              2 },
		{ DIALOG_TYPE.YESNO_GiveUp,                 0 },
		{ DIALOG_TYPE.YESNO_PlayAdMovie,            3 },
		{ DIALOG_TYPE.YESNO_GetFreeFighter_Fox01,    4 },
		{ DIALOG_TYPE.YESNO_GetFreeFighter_Cow01,    5 },
		{ DIALOG_TYPE.YESNO_GetFreeFighter_Penguin01,    6 },
	};

	/// <summary>
	/// Gives the index into BtnImages and BtnPressedImages. A value of -1 means the button keeps
	/// its current sprites, which leaves PlayAdMovie as the only type with its own button art.
	/// </summary>
	static readonly Dictionary<DIALOG_TYPE, int> DialogTypeToBtnImageID = new Dictionary<DIALOG_TYPE, int>()
	{
		{ DIALOG_TYPE.YESNO_BattleStart,            -1 },
		{ DIALOG_TYPE.YESNO_Enquete,                -1 },
		{ DIALOG_TYPE.YESNO_AskReview,              -1 },
		{ DIALOG_TYPE.YESNO_GiveUp,                 -1 },
		{ DIALOG_TYPE.YESNO_PlayAdMovie,            0 },
		{ DIALOG_TYPE.YESNO_GetFreeFighter_Fox01,      -1 },
		{ DIALOG_TYPE.YESNO_GetFreeFighter_Cow01,      -1 },
		{ DIALOG_TYPE.YESNO_GetFreeFighter_Penguin01,      -1 },
	};

	/// <summary>
	/// Each DialogManager yes/no type maps to one local type; a DialogManager type not listed here
	/// makes SetDialogData throw KeyNotFoundException.
	/// </summary>
	static readonly Dictionary<DialogManager.DIALOG_TYPE, DIALOG_TYPE> ConvDialogTypeYesNo = new Dictionary<DialogManager.DIALOG_TYPE, DIALOG_TYPE>()
	{
		{ DialogManager.DIALOG_TYPE.YESNO_BATTLE_START,    DIALOG_TYPE.YESNO_BattleStart },
		{ DialogManager.DIALOG_TYPE.YESNO_ENQUETE,           DIALOG_TYPE.YESNO_Enquete },
		{ DialogManager.DIALOG_TYPE.YESNO_ASK_REVIEW,           DIALOG_TYPE.YESNO_AskReview },
		{ DialogManager.DIALOG_TYPE.YESNO_GIVEUP,            DIALOG_TYPE.YESNO_GiveUp },
		{ DialogManager.DIALOG_TYPE.YESNO_PLAY_ADMOVIE,            DIALOG_TYPE.YESNO_PlayAdMovie },
		{ DialogManager.DIALOG_TYPE.YESNO_GET_FREE_FIGHTER_FOX01,            DIALOG_TYPE.YESNO_GetFreeFighter_Fox01 },
		{ DialogManager.DIALOG_TYPE.YESNO_GET_FREE_FIGHTER_COW01,            DIALOG_TYPE.YESNO_GetFreeFighter_Cow01 },
		{ DialogManager.DIALOG_TYPE.YESNO_GET_FREE_FIGHTER_PENGUIN01,            DIALOG_TYPE.YESNO_GetFreeFighter_Penguin01 },
	};

	//----------------------------------------------------
	// Public
	//----------------------------------------------------
	public GameObject Panel;
	public Sprite[] Images;
	public Sprite[] BtnImages;
	public Sprite[] BtnPressedImages;

	private enum SE_ID{
		NONE                     = -1,
		CommonSubmit             = 0,
		CommonCancel             = 1,
		NUM,
	}
	
	/// <summary>
	/// Each value is a key in both image tables, so a new type needs entries in all three
	/// dictionaries or SetDialogData and _SetType will throw.
	/// </summary>
	public enum DIALOG_TYPE{
		NONE                     = -1,
		YESNO_BattleStart        = 0,
		YESNO_Enquete            = 1,
		YESNO_AskReview          = 2,
		YESNO_GiveUp             = 3,
		YESNO_PlayAdMovie        = 4,
		YESNO_GetFreeFighter_Fox01  = 5,
		YESNO_GetFreeFighter_Cow01  = 6,
		YESNO_GetFreeFighter_Penguin01  = 7,
		NUM,
	}

	//----------------------------------------------------
	// Private
	//----------------------------------------------------
	System.Action _OnCloseDialogAction;
	DialogManagerData _DialogData;

	Text                     _PanelText;
	Image                     _PanelImage;
	Image                     _PanelBtnOKImage;
	Button                    _PanelBtnOK;
	
	//----------------------------------------------------
	// Methods.
	//----------------------------------------------------
	// Use this for initialization
	void Awake(){
		_PanelText       = transform.Find ("Panel/Text").GetComponent<Text>();
		_PanelImage      = transform.Find ("Panel/ImageChara").GetComponent<Image>();
		_PanelBtnOKImage = transform.Find ("Panel/ButtonOK").GetComponent<Image>();
		// The image and the button are both on the ButtonOK child; _SetType changes its normal
		// sprite and its pressed sprite.
		_PanelBtnOK      = transform.Find ("Panel/ButtonOK").GetComponent<Button>();
	}

	void Start () {
		// ダイアログの生成時にMainCameraを指定する　これやらないと真っ黒けんすけのままになる
		var maincamera = GameObject.Find( "Main Camera" );
		Camera cam = null;
		
		if( null != maincamera){
			cam = maincamera.GetComponent<Camera>();
		}
		
		if( null != cam){
			gameObject.GetComponent<Canvas>().worldCamera = cam;
		}
	}
	// Update is called once per frame
	void Update () {

		if( Panel.activeSelf == false){
			Panel.SetActive( true );
		}
	}

	public void BtnAction_Yes(){
		// Yes and No differ only in the result id; the callback always runs before the dialog
		// closes.
		_execCbFunc( (int)DialogManager.DIALOG_RESULT.OK );

		_closeDialog();
	}

	public void BtnAction_No(){
		_execCbFunc( (int)DialogManager.DIALOG_RESULT.CANCEL );

		_closeDialog();
	}

	// _DialogDataを設定するときに、_DialogDataのタイプから判断し、
	// _SetType()で画像を切り替える
	public void SetDialogData( DialogManagerData ddata, System.Action OnClose ){

		_DialogData = ddata;
		_OnCloseDialogAction = OnClose;

		// ダイアログの画像を変更する
		_SetType( ConvDialogTypeYesNo[_DialogData.Type ] );
		// ダイアログのテキストを変更する
		_SetText( _DialogData.Text );
	}

	void _SetType( YesNoDialogControl.DIALOG_TYPE type ){
		int imgIdx = DialogTypeToImageID[type];

		// The character image is checked only against the upper bound; every index in the table is
		// 0 or more.
		if( imgIdx < Images.Length ){
			_PanelImage.sprite    = Images[imgIdx];
		}

		imgIdx = DialogTypeToBtnImageID[type];
		// For PlayAdMovie (index 0), the button's sprite becomes BtnImages[0]; for the -1 types,
		// this block and the next are skipped.
		if( imgIdx >= 0 && imgIdx < BtnImages.Length ){
			_PanelBtnOKImage.sprite = BtnImages[imgIdx];
		}

		if( imgIdx >= 0 && imgIdx < BtnPressedImages.Length ){
			// A fresh SpriteState carries only the pressed sprite, so any highlighted or disabled
			// sprites the button had are replaced with none.
			SpriteState state = new SpriteState();
			state.pressedSprite = BtnPressedImages[imgIdx];
            _PanelBtnOK.spriteState = state;
		}
	}

	// ダイアログのテキストを設定し直します
	void _SetText(string text){
		if( _PanelText != null ){
			_PanelText.text = text;
		}
	}

	void _closeDialog(){
		if( null != _OnCloseDialogAction ){
			_OnCloseDialogAction();
		}
		Destroy( this.gameObject );
	}

	void _execCbFunc( int id ){
		if( null != _DialogData.cbFunc ){
			_DialogData.cbFunc( id );
		}
	}
}
