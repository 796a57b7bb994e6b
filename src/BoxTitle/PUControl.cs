/*
 * Drives the options pop-up on the title screen. Start looks up six buttons and five text
 * renderers, finds the TitleScene on the GameController object, sets the sound button and
 * sensitivity gauge from the current settings, and then hides everything. Each frame, Update shows
 * or hides the window according to the public IsDisplay flag; TitleScene sets it to true, and the
 * Back and Restore buttons set it to false. Button presses go through _ButtonCallback, which reads
 * and changes the mute and flick-sensitivity settings through TitleScene and saves options before
 * closing or leaving.
 */
using UnityEngine;


namespace BoxTitle{
public class PUControl : MonoBehaviour{
			
		private const bool LOGOUTPUT = false;
		

		enum TEXTMESH
		{
			NONE   = -1,
			
			SoundONOFF1,
			SoundONOFF2,
			FlickSensitivity1,
			FlickSensitivity2,
			FlickSensitivity3,
			
			NUM     ,//管理数
		}
		
		enum eButton
		{
			None = -1,
			Back,			//戻る
			Sound,			//サウンドON/OFF
			GoLicense,		//ライセンス画面へ
			Restore,		//リストア処理
			FlickSensitivityUp,			//フリック感度アップ
			FlickSensitivityDown,		//フリック感度ダウン
			
			
			Num,
			
			/// <summary>
			/// ShowAlwaysStart..ShowAlwaysEnd spans Back (0) through FlickSensitivityDown (5),
			/// which is every button below Num (6).
			/// </summary>
			ShowAlwaysStart = Back,
			ShowAlwaysEnd = FlickSensitivityDown,
			
		} ;
		
		//OP画面
		TitleScene _SceneMng;

		/// <summary>
		/// Indexed by eButton values and filled in Start, which Unity runs before the first Update
		/// that reads it through _Display.
		/// </summary>
		UI.Button[] Btn = new UI.Button[(int)eButton.Num];
		
		//MeshRendererの格納
		MeshRenderer[] tmr_array = new MeshRenderer[(int)TEXTMESH.NUM];

		
		/// <summary>
		/// Polled every frame by Update; setting it is how the pop-up is opened and closed.
		/// </summary>
		public bool IsDisplay = false;

		Draw.SpriteChanger FlickSensitivityGuage_Changer;	
		
		public GameObject OperationGuard;
	
		
		// Use this for initialization
		void Start () {
			//OPシーンに割り当てておく
			_SceneMng = GameObject.Find ("GameController").GetComponent<TitleScene>();

			Btn[(int)eButton.Back] = _InitBtn("PUMenu/Btn/BtnClose");
			Btn[(int)eButton.Sound] = _InitBtn("PUMenu/Btn/BtnSound");
			Btn[(int)eButton.GoLicense] = _InitBtn("PUMenu/Btn/BtnGoLicense");
			Btn[(int)eButton.Restore] = _InitBtn("PUMenu/Btn/BtnRestore");
			Btn[(int)eButton.FlickSensitivityUp] = _InitBtn("PUMenu/Btn/BtnFlickSensitivityUp");
			Btn[(int)eButton.FlickSensitivityDown] = _InitBtn("PUMenu/Btn/BtnFlickSensitivityDown");


			tmr_array[(int)TEXTMESH.SoundONOFF1] = GameObject.Find ("PUMenu/Text/SoundONOFF1").GetComponent<MeshRenderer>();
			tmr_array[(int)TEXTMESH.SoundONOFF2] = GameObject.Find ("PUMenu/Text/SoundONOFF2").GetComponent<MeshRenderer>();
			tmr_array[(int)TEXTMESH.FlickSensitivity1] = GameObject.Find ("PUMenu/Text/FlickSensitivity1").GetComponent<MeshRenderer>();
			tmr_array[(int)TEXTMESH.FlickSensitivity2] = GameObject.Find ("PUMenu/Text/FlickSensitivity2").GetComponent<MeshRenderer>();
			tmr_array[(int)TEXTMESH.FlickSensitivity3] = GameObject.Find ("PUMenu/Text/FlickSensitivity3").GetComponent<MeshRenderer>();

			
			
			// When sound is muted at start, the sound button gets the off sprites; otherwise it
			// keeps the sprites it was authored with.
			if( _SceneMng.GetMuteSetting() ){
				Btn[(int)eButton.Sound].defaultSprite = Draw.TextureResource.LoadAtlas("Designs/BoxTitle/Textures/nekopan_option_btn_sound","nekopan_option_btn_soundoff");
				Btn[(int)eButton.Sound].pushedSprite = Draw.TextureResource.LoadAtlas("Designs/BoxTitle/Textures/nekopan_option_btn_sound","nekopan_option_btn_soundoff_pressed");
			}
			
			FlickSensitivityGuage_Changer = GameObject.Find("Image/FlickSensitivityGuage").GetComponent<Draw.SpriteChanger>();
			// The stored sensitivity level is passed straight in as the sprite selector, so the
			// gauge shows the current level.
			FlickSensitivityGuage_Changer.ChangeSprite(_SceneMng.GetFlickSensitivitySetting());
				
			
			
			// _InitBtn left every button touchable, so this hide call switches them all off until
			// IsDisplay is set.
			_Display (false);
		
		}
		
		// Update is called once per frame
		void Update () {
			// Runs every frame. The per-button touchable checks keep repeat calls from re-setting
			// buttons that are already in the requested state, while the renderer and collider
			// toggles are reapplied each time.
			_Display(IsDisplay);

		}
		
		private void _Display(bool _display){
			
			if(_display){
				//イベントの受付を始める
				for(int i =(int)eButton.ShowAlwaysStart ; i <= (int)eButton.ShowAlwaysEnd ; i++){
					if(Btn[i].touchable == false){
						Btn[i].touchable = true;
						Btn[i].visible = true;
					}
				}
				transform.Find("Window").GetComponent<SpriteRenderer>().enabled = true;
				transform.Find("ClickBlocker").GetComponent<SpriteRenderer>().enabled = true;
				transform.Find("ClickBlocker").GetComponent<BoxCollider2D>().enabled = true;

				transform.Find("Subject").GetComponent<SpriteRenderer>().enabled = true;
				for(int i =0 ; i < tmr_array.Length ; i++){
					tmr_array[i].enabled = true;
				}

				
				transform.Find("Image/FlickSensitivityGuage").GetComponent<SpriteRenderer>().enabled = true;
	

			}else{
				// Hiding walks every index below Num rather than the ShowAlways range; with the
				// current enum the two spans are the same.
				for(int i =0 ; i < (int)eButton.Num ; i++){
					if(Btn[i].touchable == true){
						Btn[i].touchable = false;
						Btn[i].visible = false;
					}
				}
				transform.Find("Window").GetComponent<SpriteRenderer>().enabled = false;
				transform.Find("ClickBlocker").GetComponent<SpriteRenderer>().enabled = false;
				transform.Find("ClickBlocker").GetComponent<BoxCollider2D>().enabled = false;

				transform.Find("Subject").GetComponent<SpriteRenderer>().enabled = false;
				for(int i =0 ; i < tmr_array.Length ; i++){
					tmr_array[i].enabled = false;
				}


				transform.Find("Image/FlickSensitivityGuage").GetComponent<SpriteRenderer>().enabled = false;

				
				
			}
		}
		



		private UI.Button _InitBtn(string objName){
			// Hooks each button to the shared _ButtonCallback, which switches on the id the button
			// reports.
			UI.Button btn = GameObject.Find(objName).GetComponent< UI.Button >();
			if( btn != null ){
				btn.pushedCallback = _ButtonCallback;
				btn.touchable = true;
			}  
			return btn;
		}


		/// <summary>
		/// Ids are cast straight to eButton; unmatched ids do nothing.
		/// </summary>
		private void _ButtonCallback(int id){
			switch((eButton)id){
			case eButton.Back:
				_SceneMng.PlaySE(TitleScene.SE_ID.CommonCancel);
				// Options are saved before the pop-up is closed.
				Data.SaveLoadManager.GetInstance().SaveOption();
				IsDisplay = false;
				break;
			case eButton.Sound:
				// When currently muted, the setting is flipped to unmuted, the on sprites are
				// swapped in, and the submit sound plays after the flip. When unmuted, the setting
				// is flipped to muted and no sound is played.
				if ( _SceneMng.GetMuteSetting() == true){
					_SceneMng.ChangeMuteSetting();
					
					//BTNのスプライトを入れ替える
					Btn[(int)eButton.Sound].defaultSprite = Draw.TextureResource.LoadAtlas("Designs/BoxTitle/Textures/nekopan_option_btn_sound","nekopan_option_btn_soundon");
					Btn[(int)eButton.Sound].pushedSprite = Draw.TextureResource.LoadAtlas("Designs/BoxTitle/Textures/nekopan_option_btn_sound","nekopan_option_btn_soundon_pressed");
					
					_SceneMng.PlaySE(TitleScene.SE_ID.CommonSubmit);
				}else{
					_SceneMng.ChangeMuteSetting();
					
					//BTNのスプライトを入れ替える
					Btn[(int)eButton.Sound].defaultSprite = Draw.TextureResource.LoadAtlas("Designs/BoxTitle/Textures/nekopan_option_btn_sound","nekopan_option_btn_soundoff");
					Btn[(int)eButton.Sound].pushedSprite = Draw.TextureResource.LoadAtlas("Designs/BoxTitle/Textures/nekopan_option_btn_sound","nekopan_option_btn_soundoff_pressed");

				}
				break;
			case eButton.GoLicense:
				_SceneMng.PlaySE(TitleScene.SE_ID.CommonSubmit);
				Data.SaveLoadManager.GetInstance().SaveOption();
				// Options are saved first, then the scene is left through TitleScene.MoveScene,
				// which also stops BGM and hides the NC images.
				_SceneMng.MoveScene("BoxingLicense");
				break;
			case eButton.Restore:
				_SceneMng.PlaySE(TitleScene.SE_ID.CommonSubmit);
				Data.SaveLoadManager.GetInstance().SaveOption();
				
				Debug.Log("restore start");
				// After the restore request, the pop-up is closed. If a DialogManager object is
				// present, an OK dialog is shown with a fixed message.
				PistonIAPManager.GetInstance().iOSRestorePurchases();
				
				IsDisplay = false;
				
			
				GameObject dialogObj = GameObject.Find("DialogManager");
				if(dialogObj != null){
					dialogObj.GetComponent<DialogManager>().Generate(DialogManager.DIALOG_TYPE.OK_NORMAL, "iOS Only.");
				}
				break;
			
			case eButton.FlickSensitivityUp:
				_SceneMng.PlaySE(TitleScene.SE_ID.CommonSubmit);
				// Reads the level, adds one and writes it back through TitleScene, then reads the
				// stored value again to pick the gauge sprite.
				_SceneMng.ChangeFlickSensitivitySetting(_SceneMng.GetFlickSensitivitySetting() + 1);
				FlickSensitivityGuage_Changer.ChangeSprite(_SceneMng.GetFlickSensitivitySetting());
				break;
			case eButton.FlickSensitivityDown:
				_SceneMng.PlaySE(TitleScene.SE_ID.CommonSubmit);
				// Same as the up case, with one subtracted.
				_SceneMng.ChangeFlickSensitivitySetting(_SceneMng.GetFlickSensitivitySetting() - 1);
				FlickSensitivityGuage_Changer.ChangeSprite(_SceneMng.GetFlickSensitivitySetting());
				break;
			}
		}
		

}

}
