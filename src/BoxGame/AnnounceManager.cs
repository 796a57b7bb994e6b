/*
 * Shows announcement text through an animated object named "AnnounceTypo" and tracks whether an
 * announcement is still on screen. Display sets the text, plays one of three animations, marks the
 * announcement as shown and starts a two-update wait. Update clears the mark once the animator is
 * back in its Idle state and the wait has run out.
 */
using UnityEngine;

namespace BoxGame
{
	public class AnnounceManager : MonoBehaviour
	{
		private const bool	LOGOUTPUT = false;
		
		public enum AnnounceType
		{
			None = -1,
		
			Short = 0,
			Long,
			
			Hold,
			
			NUM = 3
		}
		
		// メンバ変数 //
		private GameObject AnnounceTypo;
		
		private bool _IsDisplay;
		/// <summary>
		/// Counted down once per Update; Display sets it to 2.
		/// </summary>
		private int _StateChangeWaitTime;				// 通知終了時の一定時間のプレイヤー操作不能
		
		
		void Update()
		{
			getAnnounceTypo();
			
			
			// The check runs before the decrement. After Display sets 2, the next Updates see 2
			// and then 1, so the flag can first clear on the third Update. That gives the animator
			// time to leave Idle.
			if(AnnounceTypo.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Idle") && _StateChangeWaitTime == 0)	
			{
				_IsDisplay = false;
			}
			
			
			if(_StateChangeWaitTime > 0)
			{
				_StateChangeWaitTime--;
			}
			
		}
		
		public void Display(string txt , AnnounceType type)
		{
			getAnnounceTypo();
			
			AnnounceTypo.transform.Find("Typo").GetComponent<TypogenicText>().Text = txt;
			
			
			
			// Hold and any other type fall through to the hold animation.
			if(type == AnnounceType.Short)
			{
				Debug_Log_OnScreen.PushLog("DisplayAnnounce:" + txt + Time.time, LOGOUTPUT);
						AnnounceTypo.GetComponent<Animator>().Play("DisplayAnnounce");
						
			}
			else if(type == AnnounceType.Long)
			{
				Debug_Log_OnScreen.PushLog("DisplayAnnounceLong:" + txt + Time.time, LOGOUTPUT);
						AnnounceTypo.GetComponent<Animator>().Play("DisplayAnnounceLong");
						
			}
			else					// Shutter Type
			{
				Debug_Log_OnScreen.PushLog("DisplayAnnounceHold:" + txt + Time.time, LOGOUTPUT);
						AnnounceTypo.GetComponent<Animator>().Play("DisplayAnnounceHold");
			}

			
			_IsDisplay = true;
			_StateChangeWaitTime = 2;
		}
		
		public void UnDisplay()
		{
			getAnnounceTypo();
			// Leaves _IsDisplay alone; Update clears it once the animator is in Idle again.
			AnnounceTypo.GetComponent<Animator>().Play("DisplayAnnounceClear");
		}
		
		public bool IsDisplay()
		{
			Debug_Log_OnScreen.PushLog("IsDisplay:" + _IsDisplay + Time.time, LOGOUTPUT);
			return _IsDisplay;
		}
		
		
		/** 
		 * 	インスタンスの取得
		 */
		private void getAnnounceTypo()
		{
			// Looked up once and then cached. GameObject.Find sees only active objects.
			if(AnnounceTypo != null)	return;
			AnnounceTypo = GameObject.Find("AnnounceTypo");
		}
		
	}



}
