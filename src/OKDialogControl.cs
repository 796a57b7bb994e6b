/*
 * Single-button dialog. The caller passes its DialogManagerData and a close action to
 * SetDialogData, which picks the character image through the two type tables and sets the message
 * text. Pressing OK reports DIALOG_RESULT.OK to the data's callback, then runs the close action
 * and destroys the dialog object. Start attaches the canvas to Main Camera when one is found, and
 * Update keeps Panel active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class OKDialogControl : MonoBehaviour {

	static readonly Dictionary<DIALOG_TYPE, int> DialogTypeToImageID = new Dictionary<DIALOG_TYPE, int>()
	{
		{ DIALOG_TYPE.OK_Normal,            0 },
	};

	/// <summary>
	/// Only OK_NORMAL is mapped, so SetDialogData with any other DialogManager type throws
	/// KeyNotFoundException from the indexer.
	/// </summary>
	static readonly Dictionary<DialogManager.DIALOG_TYPE, DIALOG_TYPE> ConvDialogTypeOK = new Dictionary<DialogManager.DIALOG_TYPE, DIALOG_TYPE>()
	{
		{ DialogManager.DIALOG_TYPE.OK_NORMAL, DIALOG_TYPE.OK_Normal },
	};

	//----------------------------------------------------
	// Public
	//----------------------------------------------------
	public GameObject Panel;
	public Sprite[] Images;

	private enum SE_ID{
		NONE                     = -1,
		CommonSubmit             = 0,
		CommonCancel             = 1,
		NUM,
	}
	
	public enum DIALOG_TYPE{
		NONE                     = -1,
		OK_Normal                = 0,
		NUM,
	}
	
	//----------------------------------------------------
	// Private
	//----------------------------------------------------
	System.Action _OnCloseDialogAction;
	DialogManagerData _DialogData;
	
	Text _PanelText;
	Image _PanelImage;
	
	//----------------------------------------------------
	// Methods.
	//----------------------------------------------------
	// Use this for initialization
	void Awake(){
		// The child paths are fixed, and these references must be set before _SetType and _SetText
		// use them.
		_PanelText     = transform.Find ("Panel/Text").GetComponent<Text>();
		_PanelImage    = transform.Find ("Panel/ImageChara").GetComponent<Image>();
	}

	void Start () {
		// ダイアログの生成時にMainCameraを指定する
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
	
	public void BtnAction_OK(){
		// The result callback runs before the close action, and the object is destroyed last.
		_execCbFunc( (int)DialogManager.DIALOG_RESULT.OK );
		
		_closeDialog();
	}
	
	// _DialogDataを設定するときに、_DialogDataのタイプから判断し、
	// _SetType()で画像を切り替える
	public void SetDialogData( DialogManagerData ddata, System.Action OnClose ){
		
		_DialogData = ddata;
		_OnCloseDialogAction = OnClose;
		
		// ダイアログの画像を変更する
		_SetType( ConvDialogTypeOK[_DialogData.Type ] );
		// ダイアログのテキストを変更する
		_SetText( _DialogData.Text );
	}
	
	void _SetType( OKDialogControl.DIALOG_TYPE type ){
		int imgIdx = DialogTypeToImageID[type];
		
		// The index is checked only against the array length; an index past the end leaves the
		// previous sprite.
		if( imgIdx < Images.Length ){
			_PanelImage.sprite    = Images[imgIdx];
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
