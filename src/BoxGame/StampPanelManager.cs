/*
 * Owns the stamp panel and turns stamp button presses into Button messages for the player. A
 * step/next_step state machine, advanced in Update, rebuilds the buttons on INIT (requested by
 * InitPosition) and slides the panel upward at PanelSpeed during MOVE until it reaches
 * StampPanelEndPosition. Stamps are marked disabled in INIT and STOP. Buttons call PushStampEV and
 * ReleaseStampEV and query the is... methods, which combine panel flags, the player's current
 * state, stamina and special-attack readiness. Presses or releases made while the player guards
 * are held for up to 0.3 seconds and sent once the player is back in NEUTRAL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Actor.Player;
using SNSSimulator;

namespace BoxGame
{	
	public class StampPanelManager : MonoBehaviour
	{
		/****************************************
		 * Enum
		 ***************************************/
		public enum BUTTON_ID
		{	
			NONE = -1,
	        ATTACK,                 //攻撃ボタンのIDナンバー
	        DEFENCE,                //ガードボタンのIDナンバー
			SPECIAL_ATTACK,			//必殺技ボタンのIDナンバー

			NUM,

			/// <summary>
			/// BTNPANEL_START and BTNPANEL_END reuse the values 0 and 1, so they compare equal to
			/// ATTACK and DEFENCE.
			/// </summary>
			BTNPANEL_START = 0,
			BTNPANEL_END = 1
		};
		/// <summary>
		/// Indexes the two reservation slots: one for a pending press and one for a pending
		/// release. Num sizes the arrays.
		/// </summary>
		private enum BTN_TYPE
		{
			Press = 0,
			Release,

			Num,
		}

		public enum PANEL_STATE
		{
			NONE = -1,
	        INIT,
	        MOVE,
	        MOVE_END, //MOVE に戻す状態は存在しない
	        STOP,

	        NUM
		}
		/// <summary>
		/// step is the current state. When next_step is not NONE, it is applied at the start of the
		/// next Update, which runs that state's entry actions once.
		/// </summary>
		private PANEL_STATE step = PANEL_STATE.NONE;
		private PANEL_STATE next_step = PANEL_STATE.NONE;

		/****************************************
		 * Public Numbers
		 ***************************************/
		private bool IsOneBtn;

		public Vector2 StampPanelStartPosition;
		public Vector2 StampPanelEndPosition;
		public float PanelSpeed = 1.0f;
		/// <summary>
		/// Prefabs are indexed by BUTTON_ID value, so element i is the prefab for button i.
		/// </summary>
		public GameObject[] StampButton;
		public GameObject StampButtonLarge;

		/****************************************
		 * Private Numbers
		 ***************************************/
		private const bool LOGOUTPUT = true;						//ログを出す
		
		Messages.MessageManager MsgMgr;
		PlayerControl PlayerController;
		
		//各fragment
		private struct FLAGS
		{
			public bool isStamped;
			public bool isDisableStamp;
			public bool isDisableStampforPlayerState;

			public void Init()
			{
				isStamped = false;
				isDisableStamp = false;
				isDisableStampforPlayerState = false;
			}
		}
		FLAGS Flag;
		GameObject StampPanel;
		Queue<GameObject> GameObjQueue;

		//最強の座標
		Vector2[] Position_1 = new Vector2[]{ 
				new Vector2(00.0f,  02.0f)			
		};
		float Scale_1 = 1.0f;

		const float Scale_2 = 1.0f;
		Vector2[] Position_2 = new Vector2[]{ 
				new Vector2(19.8f, 10.9f),
				new Vector2(33.7f, 07.6f)				
		};

		const float Scale_3 = 1.0f;
		Vector2[] Position_3 = new Vector2[]{ 
			new Vector2(-14.8f, 02.0f),
			new Vector2( 00.0f, 02.0f),
			new Vector2( 14.8f, 02.0f)
		};

		const float Scale_4 = 1.0f;
		Vector2[] Position_4 = new Vector2[]{ 
			new Vector2(-18.0f, 02.0f),
			new Vector2( -6.0f, 02.0f),
			new Vector2(  6.0f, 02.0f),
			new Vector2( 18.0f, 02.0f)
		};

		const float Scale_8 = 0.06f;
		Vector2[] Position_8 = new Vector2[]{ 
			new Vector2(-15.0f, -4.8f),
			new Vector2( -5.0f, -4.8f),
			new Vector2(  5.0f, -4.8f),
			new Vector2( 15.0f, -4.8f),
			new Vector2(-15.0f,  4.8f),
			new Vector2( -5.0f,  4.8f),
			new Vector2(  5.0f,  4.8f),
			new Vector2( 15.0f,  4.8f)
		};

		/// <summary>
		/// Slot i holds a message waiting for the player to reach NEUTRAL, and the matching timer
		/// counts how long it has waited in seconds.
		/// </summary>
		Messages.Message[] _reservationBtnMessage = new Messages.Message[(int)BTN_TYPE.Num];
		float[] _reservationBtnTimer = new float[(int)BTN_TYPE.Num];		

		/****************************************
		 * Main Methods
		 ***************************************/
		void Start()
		{
			GameObjQueue = new Queue<GameObject>();

			getStampPanel();
			// Until InitPosition is called, step stays NONE, so Update neither moves the panel nor
			// builds buttons. Assigning a Vector2 sets z to 0.
			StampPanel.transform.position = StampPanelStartPosition;

			MsgMgr = GetComponent<Messages.MessageManager>();
			PlayerController = GetComponent<BoxBattleScene>().GetPlayerController();
		}

		void Update()
		{	
			if( next_step != PANEL_STATE.NONE )
			{
				// MOVE_END has no entry case, so reaching it only stops the panel movement and
				// leaves stamps enabled.
				switch( next_step )
				{	
					case PANEL_STATE.INIT:
					{
						Debug_Log_OnScreen.PushLog( "->PANEL_STATE.INIT", LOGOUTPUT );

						// Entering INIT resets every flag, returns the panel to its start position
						// and replaces any earlier buttons with fresh ones.
						Flag.Init();
						StampPanel.transform.position = StampPanelStartPosition;

						DestroyAllStampButton();
						setStartButton();

						// The INIT case below requests MOVE at once, so this disabled state lasts
						// a single frame.
						Flag.isDisableStamp = true;
						break;
					}

					case PANEL_STATE.MOVE:
					{
						Debug_Log_OnScreen.PushLog( "->PANEL_STATE.MOVE", LOGOUTPUT );	

						Flag.isDisableStamp = false;
						break;
					}

					case PANEL_STATE.STOP:
					{
						Debug_Log_OnScreen.PushLog( "->PANEL_STATE.STOP", LOGOUTPUT );	

						Flag.isDisableStamp = true;
						break;
					}
				}

				step = next_step;
				next_step = PANEL_STATE.NONE;
			}

			switch( step )
			{
				case PANEL_STATE.INIT:
				{		
					next_step = PANEL_STATE.MOVE;			
					break;
				}				

				case PANEL_STATE.MOVE:
				{
					// The panel moves up PanelSpeed units per second, for example about 0.0167 per
					// frame at speed 1.0 and 60 frames per second. Overshooting the end y snaps
					// the panel exactly onto the end position, x included.
					StampPanel.transform.position += new Vector3( 0.0f, PanelSpeed * Time.deltaTime, 0.0f );
					if( StampPanel.transform.position.y > StampPanelEndPosition.y )
					{
						StampPanel.transform.position = StampPanelEndPosition;
						next_step = PANEL_STATE.MOVE_END;
					}

					break;
				}
			}
			

			// プレイヤー状態に合わせてスタンプの無効状態を変更する
			if( PlayerController.CurrentStateID == PlayerControl.States.NEUTRAL
			 || PlayerController.CurrentStateID == PlayerControl.States.DAMAGE
			 || PlayerController.CurrentStateID == PlayerControl.States.GUARD
			 || PlayerController.CurrentStateID == PlayerControl.States.GUARDSUCCESS
			)
			{
				// Only NEUTRAL, DAMAGE, GUARD and GUARDSUCCESS allow stamps. Any other player
				// state disables every button through isDisableStamp.
				Flag.isDisableStampforPlayerState = false;
			}
			else
			{
				Flag.isDisableStampforPlayerState = true;
			}


			//Guard is endじゃ無いと送っても無駄じゃん☆
			for( int i = 0; i < (int)BTN_TYPE.Num; i++ )
			{
		        // A reserved message is sent on the first frame the player is in NEUTRAL, and its
		        // slot is cleared. The timer is reset when the next reservation is made.
		        if( PlayerController.CurrentStateID == PlayerControl.States.NEUTRAL && _reservationBtnMessage[i] != null )
				{
					SendMsg( _reservationBtnMessage[i] );
					_reservationBtnMessage[i] = null;
				}

				//猶予時間はボタン長押しによって押下情報やガード成功の判定がくるので結構長めの猶予時間を設定しています。
		        if( _reservationBtnMessage[i] != null )
		        {
		        	_reservationBtnTimer[i] += Time.deltaTime;
		        	Common.LogHelper.Log( "先行入力 経過時間："+_reservationBtnTimer[i] );
			        // A reservation older than 0.3 seconds is dropped, which is roughly 18 frames
			        // at 60 frames per second.
			        if( _reservationBtnTimer[i] > 0.300f ) // USE MAGIC NUM
			        {
			        	_reservationBtnMessage[i] = null;
			        	_reservationBtnTimer[i] = 0.0f;
			        }
		        }
			}
		}

		public void InitPosition()
		{
			// Both overloads only request INIT for the next Update.
			InitPosition( eStamp.None );
		}

		public void InitPosition( eStamp stamp )
		{
			Debug_Log_OnScreen.PushLog( "InitPosition() stamp = "+stamp, LOGOUTPUT );
			next_step = PANEL_STATE.INIT;
		}

		public void EnableStamp()
		{			
			Debug_Log_OnScreen.PushLog( "EnableStamp()" , LOGOUTPUT );

			// This only moves out of INIT early. Calls in any other state do nothing.
			if( step == PANEL_STATE.INIT )
				next_step = PANEL_STATE.MOVE;
		}

		public void DisableStamp()
		{
			Debug_Log_OnScreen.PushLog( "DisableStamp()" , LOGOUTPUT );

			// STOP can be reached only from MOVE or MOVE_END, and only a new InitPosition leaves
			// it.
			if( (step == PANEL_STATE.MOVE) || (step == PANEL_STATE.MOVE_END) )
				next_step = PANEL_STATE.STOP;
		}

		//押下
		public void PushStampEV( BUTTON_ID ButtonID )
		{
			Debug_Log_OnScreen.PushLog( "PushStampEV() ID:"+ButtonID , LOGOUTPUT );

			// Presses during INIT are ignored entirely and do not set isStamped.
			if( step == PANEL_STATE.INIT )
				return;
			
			Flag.isStamped = true;
			
			Messages.Message_Button BtnMsg = new Messages.Message_Button();
			// ATTACK and SPECIAL_ATTACK map to their own types. Every other ID, DEFENCE included,
			// becomes Defence.
			if( ButtonID == BUTTON_ID.ATTACK ) BtnMsg.Type = Messages.Message_Button.BtnType.Attack;
			else if( ButtonID == BUTTON_ID.SPECIAL_ATTACK ) BtnMsg.Type =  Messages.Message_Button.BtnType.SP_Attack;
			else BtnMsg.Type = Messages.Message_Button.BtnType.Defence;

			Messages.Message Msg =  new Messages.Message(
							        Messages.Message.Actor.StampPanel,
							        Messages.Message.Actor.Player,
							        Messages.Message.MessageType.Button,
							        BtnMsg
								);

			//連打しないとガードが微妙に続かないのでガードの猶予時間を導入しています
			if( PlayerController.CurrentStateID == PlayerControl.States.GUARD 
				|| PlayerController.CurrentStateID == PlayerControl.States.GUARDSUCCESS  )
			{
				_reservationBtnMessage[(int)BTN_TYPE.Press] = Msg;
				_reservationBtnTimer[(int)BTN_TYPE.Press] = 0.0f;
			}
			else
			{
				SendMsg( Msg );
				_reservationBtnMessage[(int)BTN_TYPE.Press] = null;
				_reservationBtnTimer[(int)BTN_TYPE.Press] = 0.0f;
			}
		}

		public void ReleaseStampEV( BUTTON_ID ButtonID )
		{
			Debug_Log_OnScreen.PushLog( "ReleaseStampEV() ID:"+ButtonID , LOGOUTPUT );

			if( step == PANEL_STATE.INIT )
				return;

			Messages.Message_Button BtnMsg = new Messages.Message_Button();
			// Only ATTACK sets a release type here. Other IDs leave Type as the new Message_Button
			// has it.
			if( ButtonID == BUTTON_ID.ATTACK ) BtnMsg.Type = Messages.Message_Button.BtnType.Attack_Release;

			Messages.Message Msg =  new Messages.Message(
							        Messages.Message.Actor.StampPanel,
							        Messages.Message.Actor.Player,
							        Messages.Message.MessageType.Button,
							        BtnMsg
								);

			//Guard is endじゃ無いと送っても無駄じゃん
			if( PlayerController.CurrentStateID == PlayerControl.States.GUARD
				|| PlayerController.CurrentStateID == PlayerControl.States.GUARDSUCCESS  )
			{
				// This works like the press path but uses the Release slot, so a press and a
				// release can wait at the same time.
				_reservationBtnMessage[(int)BTN_TYPE.Release] = Msg;
				_reservationBtnTimer[(int)BTN_TYPE.Release] = 0f;
			}
			else
			{
				SendMsg( Msg );
				_reservationBtnMessage[(int)BTN_TYPE.Release] = null;
				_reservationBtnTimer[(int)BTN_TYPE.Release] = 0f;
			}
		}

		public bool isStamped() { return Flag.isStamped; }		

		/// <summary>
		/// The checks run in order: panel state, then player state, then per-button needs.
		/// SPECIAL_ATTACK also needs its attack to be ready, and ATTACK and SPECIAL_ATTACK need
		/// nonzero stamina. DEFENCE is blocked only by the first two checks.
		/// </summary>
		public bool isDisableStamp( BUTTON_ID btnID )
		{
			if( Flag.isDisableStamp ) return true;

			if( Flag.isDisableStampforPlayerState ) return true;
			
			if( btnID == BUTTON_ID.SPECIAL_ATTACK )
			{
				if( PlayerController.CheckSPAttackIsReady() == false )
					return true;

				if( PlayerController.Param.Stamina == 0 )
					return true;
			}

			if( btnID == BUTTON_ID.ATTACK )
			{
				if( PlayerController.Param.Stamina == 0 )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Only ATTACK with zero stamina grays out, so a disabled DEFENCE or SPECIAL_ATTACK button
		/// keeps its normal sprite.
		/// </summary>
		public bool isGrayOutStamp( BUTTON_ID btnID )
		{
			if( btnID == BUTTON_ID.ATTACK )
			{
				if( PlayerController.Param.Stamina == 0 )
					return true; 
			}

			return false;
		}

		/// <summary>
		/// ボタン要素自体を描画を停止しようとしているのか？
		/// </summary>
		/// <returns><c>true</c>, if disable display stamp was ised, <c>false</c> otherwise.</returns>
		/// <param name="btnID">Button I.</param>
		public bool isDisableDisplayStamp( BUTTON_ID btnID )
		{
			// SPECIAL_ATTACK is shown only when its attack is ready and stamina is nonzero. Every
			// other ID always counts as hidden.
			if( btnID == BUTTON_ID.SPECIAL_ATTACK )
			{
				if( PlayerController.CheckSPAttackIsReady() == false )
					return true;

				if( PlayerController.Param.Stamina == 0 )
					return true;

				return false;
			}

			// それ以外の必殺技はSPATTACKしかない
			return true;
		}

		/// <summary>
		/// These are the same checks as isDisableDisplayStamp plus CheckAttackGuideEnable, so the
		/// guide can be hidden while the button is still shown.
		/// </summary>
		public bool isDisableDisplayGuide( BUTTON_ID btnID )
		{
			if( btnID == BUTTON_ID.SPECIAL_ATTACK )
			{
				if( PlayerController.CheckSPAttackIsReady() == false )
					return true;

				if( PlayerController.Param.Stamina == 0 )
					return true;
				
				if( PlayerController.CheckAttackGuideEnable() == false )
					return true;

				return false;
			}

			// それ以外の必殺技はSPATTACKしかない
			return true;
		}
		
		/// <summary>
		/// ボタン生成
		/// </summary>
		private void setStartButton()
		{
            Vector2[] Position;
            float Scale = 0.0f;
            // BtnNum picks the layout. For example, 2 uses Position_2 with scale 1.0, and each
            // button i takes Position[i], so the chosen table needs at least BtnNum entries.
            int BtnNum = 2;
            if( IsOneBtn ) BtnNum = 1;
			switch( BtnNum )
			{
				case 1:
					Position = Position_1;
				    Scale    = Scale_1;
					break;

				case 2:
					Position = Position_2;
   				    Scale    = Scale_2;
					break;

				case 3:
					Position = Position_3;
   				    Scale    = Scale_3;
					break;
	            
	            case 4:
	                Position = Position_4;
	                Scale    = Scale_4;
	                break;

	            case 8:
	                Position = Position_8;
   				    Scale    = Scale_8;
	                break;

				default:
					Position = Position_1;
   				    Scale    = Scale_1;
					break;
			}
			
			bool RandomRotate = false; //true で向き固定のシャッフリング

			for( int i = 0; i < BtnNum; ++i)
			{	
				// Button i gets BUTTON_ID i and the sprite name for eStamp i, so the two enums'
				// orders must line up.
				string FileName = SNSSimulator.LINESimulator.GetStampSpriteName( (SNSSimulator.eStamp)i );
                generateStampButton( (BUTTON_ID)i, Position[i], Scale, FileName, RandomRotate );
			}
		}

		/// <summary>
		/// 指定されたIDのスタンプボタンを生成します
		/// </summary>
		/// <param name="ButtonID">Button ID.</param>
		/// <param name="Position">Position.</param>
		/// <param name="Scale">Scale.</param>
		void generateStampButton( BUTTON_ID ButtonID, Vector2 Position, float Scale, string FilePath, bool RandomRotate )
		{
			Debug_Log_OnScreen.PushLog( "GenerateStampButton() ButtonID:"+ButtonID , LOGOUTPUT );

			getStampPanel();
			GameObject prefabObj = null;
			if( IsOneBtn )
			{
			}
			else
			{
				prefabObj = StampButton[(int)ButtonID];
			}			

			// Each button is created at the panel's position and parented to it, so it moves with
			// the panel as the panel slides.
			GameObject gameobj = Instantiate( prefabObj, StampPanel.transform.position , StampPanel.transform.rotation ) as GameObject;
			gameobj.transform.parent = StampPanel.transform;

			Vector3 Current;

			// 座標変更 
			Current = gameobj.transform.position;
			// Offsets are added in world space after creation. For example, Position_2[1] puts the
			// second button 33.7 to the right of the panel position and 7.6 above it.
			Current.x += Position.x;
			Current.y += Position.y;
			gameobj.transform.position = Current;

			// 大きさ変更
			Current = gameobj.transform.localScale;
			// Only x and y are multiplied, keeping the prefab's z scale.
			Current.x *= Scale;
			Current.y *= Scale;
			gameobj.transform.localScale = Current;

			//友好的オブジェクト
			GameObjQueue.Enqueue( gameobj );

			// ButtonID is set after Instantiate, overwriting the prefab's value, and is the ID the
			// button later reports in PushStampEV and ReleaseStampEV.
			StampButton stampButton = gameobj.GetComponent<StampButton>();
			stampButton.ButtonID = ButtonID;
			stampButton.ChangeSprite( FilePath );

			if( RandomRotate )
			{
				stampButton.RandomRotateStamp();
				stampButton.ReversalStamp();
			}
		}

		/// <summary>
		/// Destroys every button queued by generateStampButton, skipping any already destroyed, and
		/// then empties the queue so the next INIT starts with none.
		/// </summary>
		private void DestroyAllStampButton()
		{
			Debug_Log_OnScreen.PushLog( "DestroyAllStampButton()" , LOGOUTPUT );

			//フレンドリーなのど飴
			foreach( GameObject DestroyObj in GameObjQueue )
			{
				if( DestroyObj )
					Destroy( DestroyObj );
			}
			GameObjQueue.Clear();
		}

		public void SendMsg( Messages.Message Msg )
		{
			Debug_Log_OnScreen.PushLog( "SendMsg"+Msg , LOGOUTPUT );
			MsgMgr.SendMsg( Msg );
		}
		


		/// <summary>
		/// StampPanelをGETる
		/// </summary>
		void getStampPanel()
		{
			// Looks the panel up by name once and caches it. generateStampButton also calls this,
			// so it works whichever caller runs first.
			if( StampPanel == null )
				StampPanel = GameObject.Find("StampPanel");
		}
	}
}
