/*
 * Runs the title screen. Awake fixes the frame rate, loads save data when it is not yet loaded,
 * and sets the BGM master volume. Start hands the OperationGuard to the options pop-up, wires the
 * Start and Option buttons, and shows the version string and the NC info. The scene also exposes
 * sound, mute and flick-sensitivity accessors that PUControl calls, so the pop-up changes settings
 * through this scene. Both the Start button and MoveScene stop BGM and hide the NC images before
 * switching scenes.
 */
using UnityEngine;

using Scene;

using NC.InfoDisplay;


namespace BoxTitle {
    public class TitleScene : SceneBase
    {
	
		#region cs_define
		private const bool LOGOUTPUT = false;
		#endregion
	
		enum STEP
		{
			NONE   = -1,
			START   ,//開始処理
			WAIT    ,//待機中（ユーザからの入力待ち等）

			NUM     ,//ステップ数
		}
		
		//サウンドリスト
		public enum SE_ID {
			NONE                    = -1,
			START = 0,
			CommonSubmit = 0,
			CommonCancel = 1,
			/// <summary>
			/// START and CommonSubmit share the value 0, so NUM comes out as 3.
			/// </summary>
			CommonSubmitStrong = 2,
			NUM,
		}
		
		//テキストメッシュリスト
		enum TEXTMESH
		{
			NONE   = -1,
			
			NUM     ,//管理数
		}
		
		enum eButton{
			None = -1,
			Start = 0,
			Option,
			Num,
		};

		STEP step = STEP.NONE;

		//オプションメニュー
		private PUControl _puCtrl;

		private int _FlickSensitivityLevel;
		
		public GameObject OperationGuard;
		
	
	    public override void Awake()
        {
			Debug_Log_OnScreen.Init();
			
			Application.targetFrameRate = 60;
			
			//セーブデータをロードしていなかったらロードしておく
			if(Data.SaveLoadManager.GetInstance().IsLoaded() == false ){
				Data.SaveLoadManager.GetInstance().Load();
			}
			
			//起動時にBGMのマスターボリュームを設定する
			Lib.Audio.GetInstance().GetComponent<Lib.Audio>().BGMMasterVolume = 0.8f;
			// Two writes in a row; the value left in place is 0.9.
			Lib.Audio.GetInstance().GetComponent<Lib.Audio>().BGMMasterVolume = 0.9f;

			base.Awake ();
        }
        
        public override void Start()
        {
        	
        	_puCtrl = GameObject.Find("PUMenu").GetComponent< PUControl >();
        	// PUControl receives its OperationGuard from here, while its own Start looks up this
        	// scene on GameController.
        	_puCtrl.OperationGuard = OperationGuard;
			
			_InitBtn("Btn/BtnStart", _ButtonCallback);
			_InitBtn("Btn/BtnOption", _ButtonCallback);
	        
	        TextMesh AppVerText =GameObject.Find("Version").GetComponent<TextMesh>();
			AppVerText.text = Data.ApplicationManager.GetInstance().appVerStr;
			
			 //NC情報を更新して表示
			_showNCAd();
			
	        base.Start ();
        }

        // Update is called once per frame
        public override void Update()
        {
            base.Update();
			if (!IsMainMode()){
				return;
			}
			switch (step)
			{
			case STEP.NONE:         // 開始処理    
				step = STEP.START;
				break;
			case STEP.START:
				step = STEP.WAIT;
				break;
			case STEP.WAIT:         // 待機中（ユーザからの入力待ち等）
				break;
			}
        }
        
        //破棄直前
		public override void OnDestroy()
		{
			base.OnDestroy ();
		}
		
		//アプリ終了直前
		protected override void OnApplicationQuit()
		{
			base.OnApplicationQuit();
		}
		

		//---------------------------
		public void PlaySE(SE_ID seid)
		{
			_playSE(seid);
		}
		
		public bool GetMuteSetting(){
			// Mute state lives on the shared audio manager. ChangeMuteSetting flips it, and
			// PUControl swaps the sound button sprites to match.
			return m_AudioManager.mute;
		}
		
		public void ChangeMuteSetting(){

			m_AudioManager.mute = !m_AudioManager.mute;
		}
		
		public int GetFlickSensitivitySetting(){
			// Flick sensitivity is a static on Common.Flick, so the value is not held by this
			// scene instance.
			return Common.Flick.CurrentFlickSensitivityLevel;
		}
		
		public void ChangeFlickSensitivitySetting(int level){
			Common.Flick.CurrentFlickSensitivityLevel = level;
		}
	

		public void MoveScene(string scenename){
			 //BGMを止める
	        m_AudioManager.StopBGM(Lib.Audio.eBGMChannel.All);
			
			_hideNCAd();
			
			_GoNextScene(scenename);
		}


		//サウンド読込
		protected override void _LoadSound()
		{
			m_AudioManager.RegistSE((int)SE_ID.CommonSubmit,null, "SE/Common/Common00");
			m_AudioManager.RegistSE((int)SE_ID.CommonCancel,null, "SE/Common/Common01");
			// The three SE_ID values are registered by number, and _UnloadSound releases the same
			// three.
			m_AudioManager.RegistSE((int)SE_ID.CommonSubmitStrong,null, "SE/Common/Common03");
		}
		//サウンド破棄
		protected override void _UnloadSound()
		{
			m_AudioManager.UnregistSE((int)SE_ID.CommonSubmit);
			m_AudioManager.UnregistSE((int)SE_ID.CommonCancel);
			m_AudioManager.UnregistSE((int)SE_ID.CommonSubmitStrong);
		}
		protected override void _GoNextScene(string nextSceneName)
		{
	        base._GoNextScene(nextSceneName);
		}
		
		private void _playSE(SE_ID seid)
		{
			m_AudioManager.PlaySE((int)seid, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
		}
		


		private void _showNCAd(){
			InformationControl ncInfoControl = GameObject.Find("NCInfoManager").GetComponent<InformationControl>();
			ncInfoControl.ShowNCInfo(false);
		}
		
		private void _hideNCAd(){
				GameObject ncAd_Bottom = GameObject.Find("ImageAppliBottom");
			// Each image is deactivated only if an object with that name is found; a missing one
			// is skipped.
			if(ncAd_Bottom != null){
					ncAd_Bottom.SetActive(false);
			}
			
			GameObject ncAd_Top = GameObject.Find("ImageAppliTop");
			if(ncAd_Top != null){
					ncAd_Top.SetActive(false);
			}

		}
		
		private void _ButtonCallback(int id){
			//モードが変わっている時はボタンを押せないようにしておく
			if (!IsMainMode())
				{
					return;
				}
		switch((eButton)id){
			case eButton.Start:
				_playSE(SE_ID.CommonSubmitStrong);
				
				//BGMを止める
				m_AudioManager.StopBGM(Lib.Audio.eBGMChannel.All);
				
				_hideNCAd();
				
				 _GoNextScene("BoxingHome");
				break;
			case eButton.Option:
				_playSE(SE_ID.CommonSubmit);
				
				// Only raises the flag; PUControl.Update shows the pop-up on its next frame.
				_puCtrl.IsDisplay = true;
				
				break;
			}
		}
    }
}
