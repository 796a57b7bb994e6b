/*
 * Runs the tutorial as a sequence of page images shown on a Main Frame object. The set of pages is
 * picked by the static m_Type, which SetType writes before the scene starts. Taps on the frame's
 * colliders or on the Back and Next buttons turn the page: _GoBackPage or _GoNextPage changes
 * m_Page, sets a rotation target on the frame's Trans, raises a direction flag and starts
 * m_AnimStep. Update then steps through Ready, AngleFirst, AngleSecond and WaitEnd, swapping in a
 * blank texture and then the new page image at rotation thresholds, and restores the buttons once
 * Trans stops animating. Skip, or Next on the last page, leaves for a scene chosen by type.
 */
using UnityEngine;

using Scene;

using Extend;


using UI;

namespace BoxTutorial {
    public class TutorialScene : SceneBase
    {
	
		/// <summary>
		/// A turn rotates the frame a full 360 degrees with speed 15, positive for back and
		/// negative for next.
		/// </summary>
		private const float PAGE_ROTATE_SPEED = 15.0f;
		private const float PAGE_ROTATE_SUM = 360.0f;
		/// <summary>
		/// These are the thresholds for the two texture swaps. A back turn swaps to blank at 90 and
		/// to the page at 270; a next turn swaps at 270 and then at 90.
		/// </summary>
		private const float PAGE_FIRST_CHECK_BACK = 90.0f;
		private const float PAGE_FIRST_CHECK_NEXT = 270.0f;
		private const float PAGE_SECOND_CHECK_BACK = 270.0f;
		private const float PAGE_SECOND_CHECK_NEXT = 90.0f;
		

		/// <summary>
		/// Static, so SetType can set it before this scene loads; the value stays set across scene
		/// loads and defaults to AlphaTest.
		/// </summary>
		private static eType m_Type = eType.AlphaTest;
		
		private int m_Page = 0;
	
		enum eAnimStep
		{
			None = -1,
			
			Ready = 0,
			AngleFirst = 1,
			AngleSecond = 2,
			WaitEnd = 3,
		};

		enum eButton
		{
			None = -1,
			Skip = 0,
			Back = 1,
			Next = 2,
			Num = 3,
		};

		public enum eType
		{
			None = -1,
			AlphaTest = 0,
			Dummy = 1,
			Num = 2,
		};

		/// <summary>
		/// Bits 29 and 30 of the flag set read by ChkFlag. One bit is set per turn, and both are
		/// cleared in WaitEnd.
		/// </summary>
		protected const uint FLAG_BACK_PAGE = 1 << 29;
		protected const uint FLAG_NEXT_PAGE = 1 << 30;
		
		/// <summary>
		/// Indexed as [type, page]. The Dummy row only fills page 0, which matches its page count
		/// of 1.
		/// </summary>
		private string[,] TUTORIAL_IMG =
		{
			{
				"Designs/BoxTutorial/Textures/Tutorial0",
				"Designs/BoxTutorial/Textures/Tutorial1",
				"Designs/BoxTutorial/Textures/Tutorial2",
				"Designs/BoxTutorial/Textures/Tutorial3",
				"Designs/BoxTutorial/Textures/Tutorial4",
			},
			{
				"Designs/BoxTutorial/Textures/Tutorial0",
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
			}
			
		};
		
		private string TUTORIAL_EMPTY = "Designs/BoxTutorial/Textures/TutorialEmpty";
		/// <summary>
		/// Page count per eType: 5 for AlphaTest and 1 for Dummy. The last valid page index is the
		/// count minus one.
		/// </summary>
		private int[] TUTORIAL_PAGE_NUM =
		{
			5,
			1
		};
		

		private eAnimStep m_AnimStep = eAnimStep.None;


		/// <summary>
		/// Must be called before this scene's Start, because Start reads m_Type to pick the first
		/// image and the page count.
		/// </summary>
		public static void SetType(eType type){
			m_Type = type;
		}

        public override void Start()
        {
        	base.Start();
			
			UI.Button SkipButton = gameObject.transform.Find("Skip Button").GetComponent<UI.Button>();
			if( SkipButton != null ){
				SkipButton.pushedCallback = _ButtonCallback;
				switch(m_Type){
					case eType.Dummy:
						// For Dummy, the Skip button is disabled.
						SkipButton.touchable = false;
						break;
				}
			}

			UI.Button BackButton = gameObject.transform.Find("Back Button").GetComponent<UI.Button>();
			if( BackButton != null ){
				BackButton.pushedCallback = _ButtonCallback;
				// Back starts untouchable because the tutorial opens on page 0.
				BackButton.touchable = false;
			}

			UI.Button NextButton = gameObject.transform.Find("Next Button").GetComponent<UI.Button>();
			if( NextButton != null ){
				NextButton.pushedCallback = _ButtonCallback;
			}
			
			UI.Label PageLabel = gameObject.transform.Find("Page").GetComponent<UI.Label>();
			if( PageLabel != null ){
				// For AlphaTest on the first page this reads 1 / 5.
				PageLabel.text = (m_Page + 1).ToString() + " / " + TUTORIAL_PAGE_NUM[(int)m_Type].ToString();
			}

			m_AnimStep = eAnimStep.None;
			
			m_Page = 0;

			Extend.SpriteRend Frame = gameObject.transform.Find("Main Frame").GetComponent<Extend.SpriteRend>();
			// Loads page 0 of the chosen type into the frame.
			Frame.LoadSingle(TUTORIAL_IMG[(int)m_Type,m_Page]);
        }

        // Update is called once per frame
        public override void Update()
        {
            base.Update();
			if (!IsMainMode()){
				return;
			}
			switch (m_AnimStep)
			{
			// Ready lasts one frame, in which the input icons are hidden for the duration of the
			// turn.
			case eAnimStep.Ready:
				_HideIcon();
				m_AnimStep = eAnimStep.AngleFirst;
				break;
				
			case eAnimStep.AngleFirst:
				{
					GameObject Frame = gameObject.transform.Find("Main Frame").gameObject;
					
					Trans Trans = Frame.GetComponent<Trans>();
					
					// A back turn moves the rotation up, so its checks use >=; a next turn moves
					// it down and uses <=.
					if (ChkFlag(FLAG_BACK_PAGE))
					{
						if (Trans.eulerRotY >= PAGE_FIRST_CHECK_BACK)
						{
							SpriteRend FrameRend = Frame.GetComponent<Extend.SpriteRend>();
							
							// Between the two thresholds the frame shows the blank texture instead
							// of either page.
							FrameRend.LoadSingle(TUTORIAL_EMPTY);
							
							m_AnimStep = eAnimStep.AngleSecond;
						}
					}
					else if (ChkFlag(FLAG_NEXT_PAGE))
					{
						if (Trans.eulerRotY <= PAGE_FIRST_CHECK_NEXT)
						{
							SpriteRend FrameRend = Frame.GetComponent<Extend.SpriteRend>();
							
							FrameRend.LoadSingle(TUTORIAL_EMPTY);
							
							m_AnimStep = eAnimStep.AngleSecond;
						}
					}
				}
				
				break;
			
			case eAnimStep.AngleSecond:
				{
					GameObject Frame = gameObject.transform.Find("Main Frame").gameObject;
				
					Trans Trans = Frame.GetComponent<Trans>();
					
					
					if (ChkFlag(FLAG_BACK_PAGE))
					{
						if (Trans.eulerRotY >= PAGE_SECOND_CHECK_BACK)
						{
							SpriteRend FrameRend = Frame.GetComponent<Extend.SpriteRend>();
							
							// m_Page was already changed when the turn started, so this loads the
							// destination page.
							FrameRend.LoadSingle(TUTORIAL_IMG[(int)m_Type,m_Page]);
						
							m_AnimStep = eAnimStep.WaitEnd;
						}
					}
					else if (ChkFlag(FLAG_NEXT_PAGE))
					{
						if (Trans.eulerRotY <= PAGE_SECOND_CHECK_NEXT)
						{
							SpriteRend FrameRend = Frame.GetComponent<Extend.SpriteRend>();
							
							FrameRend.LoadSingle(TUTORIAL_IMG[(int)m_Type,m_Page]);
							
							m_AnimStep = eAnimStep.WaitEnd;
						}
					}
				}
				
				break;
			
			case eAnimStep.WaitEnd:
				{
					GameObject Frame = gameObject.transform.Find("Main Frame").gameObject;
				
					Trans Trans = Frame.GetComponent<Trans>();
					
					// Waits until Trans reports that the rotation has finished. It then clears
					// both direction flags, refreshes the buttons and label, and returns to None
					// so input is accepted again.
					if (!Trans.isAnimated)
					{
						ResFlag(FLAG_BACK_PAGE);
						ResFlag(FLAG_NEXT_PAGE);
						
						_CheckIcon();
				
						m_AnimStep = eAnimStep.None;
					}
				}
				break;
			}
			
        }

        //入力判定
	    protected override void _InputCheck()
	    {
			base._InputCheck ();
			
			if (!IsMainMode()){
				return;
			}
			
	        // Each BoxCollider2D on Main Frame is a tap zone: one with a negative x offset turns
	        // back, and any other turns forward. If two report OK in one frame, the first starts a
	        // turn and IsAnimated makes the second return early.
	        BoxCollider2D[] clickColliders = gameObject.transform.Find("Main Frame").GetComponents<BoxCollider2D>();
            foreach (BoxCollider2D it in clickColliders)
            {
                if (Common.InputCheck.GetInput(it) == Common.InputCheck.eType.OK)
                {
					if( it.offset.x < 0 ){
						_GoBackPage();
					}
					else{
						_GoNextPage();
					}
                }
            }
	    }
	    
	    //サウンド読込
		protected override void _LoadSound()
		{
			// Registered under the name Common00 with id -1, so it is played and released by name.
			m_AudioManager.RegistSE(-1,"Common00","SE/Common/Common00");
		}
		//サウンド破棄
		protected override void _UnloadSound()
		{
			m_AudioManager.UnregistSE("Common00");
		}

	    private void _GoBackPage(){
			// Ignores taps while a turn is running.
			if (IsAnimated()){
				return;
			}

			// No turn is started before page 0.
			if( m_Page <= 0 ){
				return;
			}
			
			m_AudioManager.PlaySE("Common00", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
			
			GameObject Frame = gameObject.transform.Find("Main Frame").gameObject;
			
			Trans Trans = Frame.GetComponent<Trans>();
			
			// Only the target rotation and speed are set here; Trans performs the motion while
			// Update watches eulerRotY.
			Trans.dstEulerRotY = PAGE_ROTATE_SUM;
			Trans.speedEulerRotY = PAGE_ROTATE_SPEED;
			
			m_AnimStep = eAnimStep.Ready;
			
			--m_Page;
			
			SetFlag(FLAG_BACK_PAGE);
		}

		private void _GoNextPage()
		{
			if (IsAnimated())
			{
				return;
			}

			// No turn is started past the last page; for AlphaTest the limit is m_Page 4.
			if( m_Page >= TUTORIAL_PAGE_NUM[(int)m_Type] - 1 ){
				return;
			}
			
			m_AudioManager.PlaySE("Common00", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
			
			GameObject Frame = gameObject.transform.Find("Main Frame").gameObject;
			
			Trans Trans = Frame.GetComponent<Trans>();
			
			Trans.dstEulerRotY = -PAGE_ROTATE_SUM;
			Trans.speedEulerRotY = -PAGE_ROTATE_SPEED;
			
			m_AnimStep = eAnimStep.Ready;
			
			++m_Page;
			
			SetFlag(FLAG_NEXT_PAGE);
		}
		
		private void _HideIcon(){
			UI.Button BackButton = gameObject.transform.Find("Back Button").GetComponent<UI.Button>();
			BackButton.touchable = false;
			
			UI.Button NextButton = gameObject.transform.Find("Next Button").GetComponent<UI.Button>();
			NextButton.touchable = false;
			
			UI.Label PageLabel = gameObject.transform.Find("Page").GetComponent<UI.Label>();
			PageLabel.visible = false;
		}
		private void _CheckIcon(){
			UI.Button BackButton = gameObject.transform.Find("Back Button").GetComponent<UI.Button>();
			if( BackButton != null ){
				if( m_Page == 0 ){
					BackButton.touchable = false;
				}
				else{
					BackButton.touchable = true;
				}
			}

			UI.Button NextButton = gameObject.transform.Find("Next Button").GetComponent<UI.Button>();
			if( NextButton != null ){
				// On the last page (index 4 for AlphaTest), Next shows the End sprites, because
				// pressing it there leaves the tutorial.
				if( m_Page == TUTORIAL_PAGE_NUM[(int)m_Type] - 1 ){
					NextButton.defaultSprite = Draw.TextureResource.LoadAtlas("Designs/Tutorial/Textures/TutorialIcon","TutorialIcon_DefEnd");
					NextButton.pushedSprite = Draw.TextureResource.LoadAtlas("Designs/Tutorial/Textures/TutorialIcon","TutorialIcon_PushEnd");
				}
				else{
					NextButton.defaultSprite = Draw.TextureResource.LoadAtlas("Designs/Tutorial/Textures/TutorialIcon","TutorialIcon_DefNext");
					NextButton.pushedSprite = Draw.TextureResource.LoadAtlas("Designs/Tutorial/Textures/TutorialIcon","TutorialIcon_PushNext");
				}
				// Next is re-enabled whenever the button is found, including on the last page,
				// where pressing it leaves the scene.
				NextButton.touchable = true;
			}

			UI.Label PageLabel = gameObject.transform.Find("Page").GetComponent<UI.Label>();
			if( PageLabel != null ){
				PageLabel.text = (m_Page + 1).ToString() + " / " + TUTORIAL_PAGE_NUM[(int)m_Type].ToString();
				PageLabel.visible = true;
			}
		}
		
		/// <summary>
		/// AlphaTest continues into BoxingGame; every other type returns to BoxingTitle.
		/// </summary>
		private void _CheckNextScene(){
			switch(m_Type){
				case eType.AlphaTest:
					_GoNextScene("BoxingGame");
					break;
				default:
					_GoNextScene("BoxingTitle");
					break;
			}
		}
		
		private void _ButtonCallback(int id){
			//モードが変わっている時はボタンを押せないようにしておく
			if (!IsMainMode())
				{
					return;
				}
			
		switch((eButton)id){
			case eButton.Skip:
				m_AudioManager.PlaySE("Common00", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
				_CheckNextScene();
				break;

			
			case eButton.Back:
					// Back relies on _GoBackPage's own page-0 and animation checks.
					_GoBackPage();
				break;
			
			
			case eButton.Next:
				// On the last page, Next leaves the tutorial instead of turning; on any other page
				// it turns forward.
				if( m_Page >= TUTORIAL_PAGE_NUM[(int)m_Type] - 1 ){
					m_AudioManager.PlaySE("Common00", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
					_CheckNextScene();
				}
				else{
					_GoNextPage();
				}
				break;
			
			default:
					break;
		}
		}

		private bool IsAnimated()
		{
			// A turn is in progress whenever m_AnimStep is anything other than None.
			return (m_AnimStep == eAnimStep.None) ? false : true;
		}
    }
}
