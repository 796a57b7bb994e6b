/*
 * Runs the special-attack button. A flick reported by the Common.Flick component sets isFlicked
 * unless the battle is paused, and the next Update turns it into a PushStampEV call if the manager
 * still shows the button. Every frame, Update also shows or hides this button, its blinking label
 * and the flick guide from the manager's isDisableDisplayStamp and isDisableDisplayGuide answers.
 */
using UnityEngine;
using Draw;
using Overlay;

namespace BoxGame
{	
	[RequireComponent (typeof (BoxCollider2D))]
	public class StampButtonSP : MonoBehaviour {		
		/****************************************
		 * Public Numbers
		 ***************************************/
		public StampPanelManager.BUTTON_ID ButtonID = StampPanelManager.BUTTON_ID.SPECIAL_ATTACK;

		/****************************************
		 * Private Numbers
		 ***************************************/
		bool isFlicked = false;

		StampPanelManager stampPanelManager;	
		GameObject _TypoObj;

		SpriteRenderer _FlickGuideRend;

		/****************************************
		 * Methods
		 ***************************************/
		private void Start()
		{
			stampPanelManager = GameObject.Find("GameController").GetComponent<StampPanelManager>();
			_TypoObj = GameObject.Find("SPPanel/Typo-SPATTACK");
			_FlickGuideRend = GameObject.Find("SPPanel/FlickGuide").GetComponent<SpriteRenderer>();

			// Flicks reach this script only through this callback, which sets isFlicked for Update
			// to handle.
			GetComponent<Common.Flick>().SetCallback( 0, flickCheckerCB );
		}

		private void Update()
		{
			if( stampPanelManager.isDisableDisplayStamp( ButtonID ) )
			{
				GetComponent<Renderer>().enabled = false;

				_TypoObj.GetComponent<Renderer>().enabled = false;
				_TypoObj.GetComponent<BlinkTypo>().StopBlink();
			}
			else
			{
				GetComponent<Renderer>().enabled = true;

				_TypoObj.GetComponent<BlinkTypo>().StartBlink( 0.5f, true );
				_TypoObj.GetComponent<Renderer>().enabled = true;
			}

			if( stampPanelManager.isDisableDisplayGuide( ButtonID ) )
			{
				_FlickGuideRend.enabled = false;
			}
			else
			{
				_FlickGuideRend.enabled = true;			
			}

			if( isFlicked )
			{
				if( stampPanelManager.isDisableDisplayStamp( ButtonID ) == false )
				{
					stampPanelManager.PushStampEV( ButtonID );
				}
			}
			// The flag is cleared every frame, so a flick made while the button is hidden is
			// dropped rather than held for later.
			isFlicked = false;
		}

		void OnDestroy()
		{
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

		private void flickCheckerCB()
		{
			Common.LogHelper.Log("★フリック★");

			// Flicks during a pause are ignored outright, not queued.
			if( BoxBattlePauser.IsPausing )
			return;

			isFlicked = true;
		}
	}
}
