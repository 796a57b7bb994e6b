/*
 * Shows the stamina count, the time until the next point recovers, and a four-segment gauge, all
 * refreshed every frame from the StaminaData instance. Start looks up the text meshes, gauge
 * sprites and add-stamina button by object name, and wires the button only when allowed. The
 * button's callback plays a sound and asks DialogManager for the stamina-add dialog.
 */
using UnityEngine;
using System;
using UI;
	
public class StaminaDisplayControl : MonoBehaviour 
{
	[SerializeField]
	private bool AutoBtnEnabled = false; 
	
	SpriteRenderer addstamina_rend;
	Button addstamina_btn;
	
	private enum SE_ID{
		NONE                     = -1,
		CommonSubmit             = 0,
		CommonCancel             = 1,
		NUM,
	}
	
	private enum TEXTMESH{
		NONE                     = -1,
		StaminaNum				 = 0,
		RemainTime				 = 1,
		NUM,
	}

	/// <summary>
	/// Indexed by TEXTMESH values, so NUM sizes the array for the two text meshes.
	/// </summary>
	TextMesh[] tm_array = new TextMesh[(int)TEXTMESH.NUM];
	
	Draw.SpriteChanger[] schanger_array = new Draw.SpriteChanger[ 4 ];

//----------------------------------------
// Use this for initialization
	void Start () {
	
		tm_array[ (int)TEXTMESH.StaminaNum ] = GameObject.Find( "TextStaminaNum").GetComponent<TextMesh>();
		tm_array[ (int)TEXTMESH.RemainTime ] = GameObject.Find( "TextRemainTime").GetComponent<TextMesh>();
		
		// スプライトチェンジャーを配列に
		for ( int i = 0; i < schanger_array.Length; i++ ){
			// Gauge objects are numbered from 1, so element 0 is ImgGuage1 and element 3 is
			// ImgGuage4.
			string gaugeName = "ImgGuage" + (i+1);
			schanger_array[i] = GameObject.Find( gaugeName ).GetComponent<Draw.SpriteChanger>();
		}
		addstamina_rend = GameObject.Find ( "ImgAddStamina").GetComponent<SpriteRenderer>();
		addstamina_btn = GameObject.Find ( "BGBtn").GetComponent<Button>();

		// 課金サービスが有効な場合のみスタミナ追加ボタンを有効にする
		if( false == AutoBtnEnabled ||false == Data.StaminaData.GetInstance().CheckStaminaService( Data.StaminaData.SERVICE_TYPE.IAP ) ){
			addstamina_btn.touchable = false;
			addstamina_rend.enabled = false;
		} else{
			addstamina_btn.pushedCallback = _ButtonCallback;
			addstamina_btn.touchable = true;
			addstamina_rend.enabled = true;
		}
	}

//----------------------------------------
// Update is called once per frame
	void Update () {
	
		int stamina = Data.StaminaData.GetInstance().CurrentStamina;
		TimeSpan time = Data.StaminaData.GetInstance().TimeforRecoveryNextStamina;
		
		String timeText = "";
		// 満タンなら時間表示を「--:--」にする
		if ( stamina >= Data.StaminaData.StaminaMAX ){
			timeText = "--:--";
		} else {
			// Adding the TimeSpan to DateTime's zero value lets mm:ss format it; 90 seconds shows
			// 01:30, and whole hours are not shown.
			timeText = new DateTime().Add( time ).ToString( "mm:ss" );
		}
		
		tm_array[ (int)TEXTMESH.StaminaNum ].text = "" + stamina;
		tm_array[ (int)TEXTMESH.RemainTime ].text = "" + timeText;
		
		for ( int i = 0; i < schanger_array.Length; i++ ){
			// Sprite 1 marks a filled segment: stamina 2 fills elements 0 and 1 and leaves 2 and 3
			// at sprite 0.
			if ( stamina > i ){
				schanger_array[i].ChangeSprite ( 1 );
			} else {
				schanger_array[i].ChangeSprite ( 0 );
			}
		}
		
	}

	private void _ButtonCallback( int id ) {
        
		// Only the AddStamina id does anything; other ids are ignored.
		Common.Define.eButton btn = (Common.Define.eButton)id;
		
		if( btn == Common.Define.eButton.AddStamina ){
        
			GameObject audioPrefab = Lib.Audio.GetInstance();
			Lib.Audio audio = audioPrefab.GetComponent<Lib.Audio>();
			audio.PlaySE( 
				(int)SE_ID.CommonSubmit, 
				Lib.Audio.eSEChannel.All, 
				Lib.Audio.stOption.SEDefault( false ) 
				);
			
			GameObject dialogMngr = GameObject.Find( "DialogManager" );
			if ( dialogMngr != null ){
				// Nothing is generated when no DialogManager object is found.
				dialogMngr.GetComponent<DialogManager>().Generate( DialogManager.DIALOG_TYPE.STAMINA_ADD , "", null );
			}
		}
	}
}
