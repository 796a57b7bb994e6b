/*
 * Runs the shop screen as a SceneBase subclass. Start wires the single back button, and Update
 * steps from NONE through START to WAIT, but only while IsMainMode holds. A back press plays the
 * cancel sound and leaves for the BoxingHome scene. The two sound effects are registered and
 * released in the _LoadSound and _UnloadSound overrides.
 */
using UnityEngine;

using Scene;

using NC.InfoDisplay;


namespace BoxShop {
    public class ShopScene : SceneBase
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
			/// <summary>
			/// START and CommonSubmit share the value 0, so NUM comes out as 2.
			/// </summary>
			CommonSubmit = 0,
			CommonCancel = 1,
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
			Back = 0,
			Num,
		};

		STEP step = STEP.NONE;
	
	    public override void Awake()
        {
			Debug_Log_OnScreen.Init();
			base.Awake ();
        }
        
        public override void Start()
        {
			_InitBtn("Btn/BtnBack", _ButtonCallback);
	        base.Start ();
        }

        // Update is called once per frame
        public override void Update()
        {
            base.Update();
		if (!IsMainMode()){
			return;
			}
			// It takes two main-mode frames to reach WAIT, and the step then stays there; nothing
			// in this class moves it back.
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
		
		//サウンド読込
		protected override void _LoadSound()
		{
			m_AudioManager.RegistSE((int)SE_ID.CommonSubmit,null, "SE/Common/Common00");
			m_AudioManager.RegistSE((int)SE_ID.CommonCancel,null, "SE/Common/Common01");
		}
		//サウンド破棄
		protected override void _UnloadSound()
		{
			m_AudioManager.UnregistSE((int)SE_ID.CommonSubmit);
			m_AudioManager.UnregistSE((int)SE_ID.CommonCancel);
		}
		protected override void _GoNextScene(string nextSceneName)
		{
	        base._GoNextScene(nextSceneName);
		}
		
		private void _playSE(SE_ID seid)
		{
			m_AudioManager.PlaySE((int)seid, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
		}
		
		/// <summary>
		/// Button ids arrive as ints and are cast to eButton; any id other than Back falls through
		/// with no effect.
		/// </summary>
		private void _ButtonCallback(int id){
			//モードが変わっている時はボタンを押せないようにしておく
			if (!IsMainMode())
				{
					return;
				}
		switch((eButton)id){
			case eButton.Back:
				// The cancel sound is started before the scene change is requested.
				_playSE(SE_ID.CommonCancel);
				_GoNextScene("BoxingHome");
				break;
			}
		}
    }
}
