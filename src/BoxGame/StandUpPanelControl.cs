/*
 * Shows the stand-up panel. While the panel is shown, each fresh tap becomes a StandUp Button
 * message for the player, unless an alert dialog is up, and the bar is stretched to match the
 * player's StandUpGuage. Start caches the player and the panel parts and hides everything. Display
 * and UnDisplay toggle the background, guide, frame, bar and text together.
 */
using UnityEngine;
using Actor.Player;
using Messages;
using Overlay;

namespace BoxGame
{
	public class StandUpPanelControl : MonoBehaviour {

		PlayerControl _PlayerController;
		SpriteRenderer _srStandUpBar;
		MessageManager _MsgMgr;

		bool IsDisplay;

		const string _defaultText = "STAND UP!!";
		TypogenicText _typotext;

		void Start()
		{
			_PlayerController = GameObject.Find("GameController").GetComponent<BoxBattleScene>().GetPlayerController();
			_srStandUpBar = transform.Find("StandUpBar").GetComponent<SpriteRenderer>();

			_typotext = transform.Find("StandUpPanelTypo").GetComponent<TypogenicText>();
			// Start ends hidden, so nothing is drawn or sent until Display is called.
			setText( string.Empty );

			_MsgMgr = GameObject.Find("GameController").GetComponent<MessageManager>();

			UnDisplay();
		}

		void Update()
		{
			if( IsDisplay )
			{
				updateStandUpGuage();

				// Each fresh tap sends a separate message, and holding the button sends nothing
				// more.
				if( tapChecker() )
				{
					Message_Button BtnMsg = new Message_Button();
					BtnMsg.Type = Message_Button.BtnType.StandUp;

					Message Msg =  new Message(
					                        Message.Actor.StandUpPanel,
					                        Message.Actor.Player,
					                        Message.MessageType.Button,
					                        BtnMsg
										);

					SendMsg( Msg );
				}
			}
		}

		/// <summary>
		/// 描画
		/// </summary>
		public void Display()
		{
			changeDisplay( true );
		}

		/// <summary>
		/// 非描画
		/// </summary>
		public void UnDisplay()
		{
			changeDisplay( false );
		}

		/// <summary>
		/// 表示が変更されたときの処理
		/// </summary>
		/// <param name="display">If set to <c>true</c> display.</param>
		private void changeDisplay( bool display )
		{
			// All four sprites and the text change together. IsDisplay is set last, and it gates
			// both tap handling and bar updates in Update.
			_srStandUpBar.GetComponent<Renderer>().enabled = display;
			transform.Find("StandUpPanelBG").GetComponent<SpriteRenderer>().GetComponent<Renderer>().enabled = display;
			transform.Find("StandUpTapGuide").GetComponent<SpriteRenderer>().GetComponent<Renderer>().enabled = display;
			transform.Find("StandUpBarFrame").GetComponent<SpriteRenderer>().GetComponent<Renderer>().enabled = display;

			if( display )
			{
				setText( _defaultText );
			}
			else
			{
				setText( string.Empty );
			}

			IsDisplay = display;
		}

		private void updateStandUpGuage()
		{
            float Base =  _PlayerController.Param.StandUpGuage; // MAX 100.0
			
			// Values outside 0 to 100 leave the bar at its last width instead of clamping it.
			if( Base > 100.0f )
				return;
			
			if( Base < 0.0f )
				return;
			
            const float XSCALE_MAX = 222;
            // The width scales linearly, so a gauge of 50 gives 222 * 50 / 100 = 111 and a gauge
            // of 100 gives the full 222.
            float XScale = XSCALE_MAX * Base / 100;
            if(XScale < 0)
            {
                XScale = 0;
            }
			
            _srStandUpBar.transform.localScale = new Vector3(XScale, _srStandUpBar.transform.localScale.y, _srStandUpBar.transform.localScale.z);
		}

		private void SendMsg( Messages.Message Msg )
		{
			_MsgMgr.SendMsg( Msg );
		}

		/// <summary>
		/// タップされたかを調べる
		/// </summary>
		/// <returns><c>true</c>, if checker was tapped, <c>false</c> otherwise.</returns>
		private bool tapChecker()
		{
			// モーダルダイアログ表示中は何もさせない
			if( Input.GetMouseButtonDown(0) && !AlertDisplayManager.GetInstance().GetComponent<AlertDisplayManager>().IsDisplay() ) 
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		private void setText( string text )
		{
			_typotext.Text = text;
		}

	}
}
