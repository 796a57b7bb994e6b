/*
 * Runs the license screen, which has only a back button. Start wires "Btn/BtnBack" to
 * _ButtonCallback, which plays the cancel sound through _playSE and loads the BoxingTitle scene.
 * Two common sound effects are registered in _LoadSound and released in _UnloadSound. Update only
 * steps the state to WAIT, and input is ignored while IsMainMode() is false.
 */
using UnityEngine;

namespace BoxLicense
{
	public class LicenseScene : Scene.SceneBase
	{
		private const bool LOGOUTPUT = false ;

		//-----------------------------------------------------------
		// ■ SEID
		public enum SE_ID
		{
			NONE = -1,
			
			START = 0,
			CommonSubmit = 0,
			CommonCancel = 1,
			
			NUM,
		}

		//-----------------------------------------------------------
		//ボタンIDの管理
		enum eButton : int
		{
			None = -1, 

			Back = 0,			

			Num,
		}
		
		//-----------------------------------------------------------
		//ステップ管理
		private enum STEP : int
		{
			NONE = -1,
			START = 0,
			WAIT = 1,
			NUM
		}
		/// <summary>
		/// Advances NONE to START to WAIT on successive main-mode frames in Update, then stays in
		/// WAIT.
		/// </summary>
		private STEP step = STEP.NONE ;	

		//-----------------------------------------------------------
		//テキストメッシュID
		private enum TEXTMESH : int
		{
			NONE = -1,
			NUM
		}

		
		//-----------------------------------------------------------------
		public override void Awake () 
		{
			//-----------------------------------------------------------
			// ■ 画面デバッグログ初期化
			Debug_Log_OnScreen.Init();



			base.Awake();

		}

		//-----------------------------------------------------------
		public override void Start () 
		{
			//-----------------------------------------------------------
			//ボタンイベント初期化
			this._InitBtn( "Btn/BtnBack", _ButtonCallback );



			base.Start();
		}

		//-----------------------------------------------------------------
		public override void Update () 
		{
			base.Update();
			if( IsMainMode() == false ){return;}

			switch( step )
			{
				//-----------------------------------------------------------
				case STEP.NONE:
					step = STEP.START ;
				
					break ;

				//-----------------------------------------------------------
				case STEP.START:
					step = STEP.WAIT ;
					break ;
				
				//-----------------------------------------------------------
				case STEP.WAIT:
					break ;
				//-----------------------------------------------------------
			}
		}

		//-----------------------------------------------------------------
		public override void OnDestroy () 
		{
			base.OnDestroy();
		}
		protected override void OnApplicationQuit()
		{
			base.OnApplicationQuit();
		}

		//-----------------------------------------------------------------
		protected override void _LoadSound()
		{
			m_AudioManager.RegistSE( (int)SE_ID.CommonSubmit , null, "SE/Common/Common00" );
			m_AudioManager.RegistSE( (int)SE_ID.CommonCancel , null, "SE/Common/Common01" ); 
		}

		//-----------------------------------------------------------------
		protected override void _UnloadSound()
		{
			m_AudioManager.UnregistSE( (int)SE_ID.CommonSubmit );
			m_AudioManager.UnregistSE( (int)SE_ID.CommonCancel );

		}

		//-----------------------------------------------------------------
		protected override void _GoNextScene( string nextSceneName )
		{
			base._GoNextScene(nextSceneName);
		}

		//-----------------------------------------------------------------

		private void _playSE( SE_ID seid )
		{
			// Every effect plays on all SE channels with the default options.
			m_AudioManager.PlaySE((int)seid,
			                      Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
	
		}
				



		//-----------------------------------------------------------
		//	ボタンCB
		private void _ButtonCallback( int id )
		{
			// Presses are ignored until the base scene reports main mode.
			if( IsMainMode() == false ){return;}


			eButton btn = (eButton)id ;

			switch( btn )
			{

				//---------------------------------------------
				//	戻る
				case eButton.Back:
				{	
					// The cancel sound is played before the scene change request.
					_playSE( SE_ID.CommonCancel  ) ;
					_GoNextScene("BoxingTitle") ;
				}
				break ;

				//---------------------------------------------
			}
		}
	
	
	
	}

}
