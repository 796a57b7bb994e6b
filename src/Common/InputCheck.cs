/*
 * Turns a mouse click, a touch release or the back key into one action: OK, NG, Reset or Quit.
 * When a collider is passed, the input must also land on that 2D collider. Each platform reader
 * first checks SystemInfo.operatingSystem and returns None on other systems, then reports only on
 * the frame a button or touch is released. GetInput asks the PC, Android and iOS readers in that
 * order and maps the first result; it is meant to be polled every frame.
 */
using UnityEngine;

namespace Common
{
	/// <summary>
	/// 入力チェック.
	/// </summary>
	public class InputCheck : MonoBehaviour
	{
		public enum eType
		{
			None = -1,			///<無.
			OK=0,				///<肯定.
			NG,					///<否定.
			Reset,				///<リセット.
			Quit,				///<終了
			
			Num,
		};

		public enum ePCType
		{
			None = -1,	///<無.
			LeftClick=0,	///<左クリック.
			RightClick,   	///<右クリック.
            CenterClick,   	///<センタークリック.

			Num,
		};
		
		public enum eAndroidType
		{
			None = -1,	///<無.
			SingleTouch=0,	///<タッチ
			DoubleTouch,	///<2点タッチ.
			MultiTouch,	///<3点タッチ以上.
			PhysicalReturn,	///<物理的な戻るキー.
			
			Num,
		};
		
		public enum eIOSType
		{
			None = -1,	///<無.
			SingleTouch=0,	///<タッチ
			DoubleTouch,	///<2点タッチ.
			MultiTouch,	///<3点タッチ以上.
			
			Num,
		};
		
		/// <summary>
		/// プラットフォームタイプ.
		/// </summary>
		public static eType GetInput(Collider2D col)
		{
			ePCType pt = GetPCInput(col);
			// Left, right and middle clicks map to OK, NG and Reset.
			if(pt == ePCType.LeftClick)		return eType.OK;
			if(pt == ePCType.RightClick)	return eType.NG;
            if(pt == ePCType.CenterClick)	return eType.Reset;

			eAndroidType at = GetAndroidInput(col);
			if(at == eAndroidType.SingleTouch)	return eType.OK;
			if(at == eAndroidType.DoubleTouch)	return eType.NG;
			if(at == eAndroidType.MultiTouch)	return eType.Reset;
			// Only Android produces Quit; the iOS reader has no back-key case.
			if(at == eAndroidType.PhysicalReturn)	return eType.Quit;
			
			eIOSType it = GetIOSInput(col);
			if(it == eIOSType.SingleTouch)	return eType.OK;
			if(it == eIOSType.DoubleTouch)	return eType.NG;
			if(it == eIOSType.MultiTouch)	return eType.Reset;

			return eType.None;
		}
		
		/// <summary>
		/// PCによる入力チェック.
		/// </summary>
		public static ePCType GetPCInput(Collider2D col)
		{
			bool bPC = false;
			// Matches by substring of the OS description, e.g. any string containing "Windows".
			if (SystemInfo.operatingSystem.Contains("Windows"))
				bPC = true;
			else if (SystemInfo.operatingSystem.Contains("Mac"))
				bPC = true;
			
			if(!bPC)	return ePCType.None;
			
			//左クリック.
			if(Input.GetMouseButtonUp(0))
			{
				// Converts the screen point to a world point through Camera.main, which must
				// exist.
				Vector2 pos2d = Camera.main.ScreenToWorldPoint ( Input.mousePosition );
				Collider2D overlapCol = Physics2D.OverlapPoint( pos2d );
				// A null col accepts a click anywhere; otherwise the collider that
				// Physics2D.OverlapPoint finds at the point must be col.
				if( col == null || overlapCol == col)
				{
					return ePCType.LeftClick;
				}
			}
			
			//右クリック.
			if( Input.GetMouseButtonUp(1) )
			{
				Vector2 pos2d = Camera.main.ScreenToWorldPoint ( Input.mousePosition );
				Collider2D overlapCol = Physics2D.OverlapPoint( pos2d );
				if( col == null || overlapCol == col)
				{
					return ePCType.RightClick;
				}
			}

            //センタークリック.
            if (Input.GetMouseButtonUp(2) )
            {
                Vector2 pos2d = Camera.main.ScreenToWorldPoint ( Input.mousePosition );
                Collider2D overlapCol = Physics2D.OverlapPoint( pos2d );
                if( col == null || overlapCol == col)
                {
                    return ePCType.CenterClick;
                }
            }

			return ePCType.None;
		}

		public static eAndroidType GetAndroidInput(Collider2D col)
		{
			bool bAndroid = false;
			if (SystemInfo.operatingSystem.Contains("Android"))
				bAndroid = true;
			
			if(!bAndroid)	return eAndroidType.None;

			//物理的な戻るキー.
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				return eAndroidType.PhysicalReturn;
			}
			
			//単純なタッチ.
			if( Input.touchCount  == 1 )
			{					
				// Only the release of the single touch counts, so a held finger reports nothing.
				if( Input.touches[0].phase == TouchPhase.Ended )
				{
					Vector2 pos2d = Camera.main.ScreenToWorldPoint ( Input.touches[0].position );
					Collider2D overlapCol = Physics2D.OverlapPoint( pos2d );
					if( col == null || overlapCol == col)
					{
						return eAndroidType.SingleTouch;
					}
				}
			}
			
			//2点タッチ.
			if( Input.touchCount == 2 )
			{
				//判定ポイント内でのタッチかどうか.
				Vector2 pos2d0 = Camera.main.ScreenToWorldPoint ( Input.touches[0].position );
				Collider2D overlapCol0 = Physics2D.OverlapPoint( pos2d0 );
				Vector2 pos2d1 = Camera.main.ScreenToWorldPoint ( Input.touches[1].position );
				Collider2D overlapCol1 = Physics2D.OverlapPoint( pos2d1 );
				
				// Both touches must be over col; the gesture then fires on the frame either one
				// ends, e.g. two fingers on a button with one lifted gives DoubleTouch, which
				// GetInput maps to NG.
				if( col == null || (overlapCol0 == col && overlapCol1 == col) )
				{
					for(int i=0;i<Input.touchCount;++i)
					{	
						//タッチ終了のフレームだけ反応.
						if( Input.touches[i].phase == TouchPhase.Ended )
						{
							return eAndroidType.DoubleTouch;
						}
					}
				}
			}

			//マルチタッチ.
			if( Input.touchCount >= 3 )
			{
				//判定ポイント内でのタッチかどうか.
				Vector2 pos2d0 = Camera.main.ScreenToWorldPoint ( Input.touches[0].position );
				Collider2D overlapCol0 = Physics2D.OverlapPoint( pos2d0 );
				Vector2 pos2d1 = Camera.main.ScreenToWorldPoint ( Input.touches[1].position );
				Collider2D overlapCol1 = Physics2D.OverlapPoint( pos2d1 );
				Vector2 pos2d2 = Camera.main.ScreenToWorldPoint ( Input.touches[2].position );
				Collider2D overlapCol2 = Physics2D.OverlapPoint( pos2d2 );
				
				// Only the first three touches are hit-tested; any further touches may be
				// anywhere.
				if( col == null || (overlapCol0 == col && overlapCol1 == col && overlapCol2 == col) )
				{
					for(int i=0;i<Input.touchCount;++i)
					{	
						//タッチ終了のフレームだけ反応.
						if( Input.touches[i].phase == TouchPhase.Ended )
						{
							return eAndroidType.MultiTouch;
						}
					}
				}
			}
			
			return eAndroidType.None;
		}

		public static eIOSType GetIOSInput(Collider2D col)
		{
			bool bIOS = false;
			// Any OS string containing "iPhone" enables the iOS reader.
			if (SystemInfo.operatingSystem.Contains("iPhone"))
				bIOS = true;
			
			if(!bIOS)	return eIOSType.None;

			//単純なタッチ.
			if( Input.touchCount == 1 )
			{
				if( Input.touches[0].phase == TouchPhase.Ended )
				{
					Vector2 pos2d = Camera.main.ScreenToWorldPoint ( Input.touches[0].position );
					Collider2D overlapCol = Physics2D.OverlapPoint( pos2d );
					if( col == null || overlapCol == col)
					{
						return eIOSType.SingleTouch;
					}
				}
			}
			
			//2点タッチ.
			if( Input.touchCount == 2 )
			{
				//判定ポイント内でのタッチかどうか.
				Vector2 pos2d0 = Camera.main.ScreenToWorldPoint ( Input.touches[0].position );
				Collider2D overlapCol0 = Physics2D.OverlapPoint( pos2d0 );
				Vector2 pos2d1 = Camera.main.ScreenToWorldPoint ( Input.touches[1].position );
				Collider2D overlapCol1 = Physics2D.OverlapPoint( pos2d1 );
				
				if( col == null || (overlapCol0 == col && overlapCol1 == col) )
				{
					for(int i=0;i<Input.touchCount;++i)
					{	
						//タッチ終了のフレームだけ反応.
						if( Input.touches[i].phase == TouchPhase.Ended )
						{
							return eIOSType.DoubleTouch;
						}
					}
				}
			}

			//マルチタッチ.
			if( Input.touchCount >= 3 )
			{
				//判定ポイント内でのタッチかどうか.
				Vector2 pos2d0 = Camera.main.ScreenToWorldPoint ( Input.touches[0].position );
				Collider2D overlapCol0 = Physics2D.OverlapPoint( pos2d0 );
				Vector2 pos2d1 = Camera.main.ScreenToWorldPoint ( Input.touches[1].position );
				Collider2D overlapCol1 = Physics2D.OverlapPoint( pos2d1 );
				Vector2 pos2d2 = Camera.main.ScreenToWorldPoint ( Input.touches[2].position );
				Collider2D overlapCol2 = Physics2D.OverlapPoint( pos2d2 );
				
				if( col == null || (overlapCol0 == col && overlapCol1 == col && overlapCol2 == col) )
				{
					for(int i=0;i<Input.touchCount;++i)
					{	
						//タッチ終了のフレームだけ反応.
						if( Input.touches[i].phase == TouchPhase.Ended )
						{
							return eIOSType.MultiTouch;
						}
					}
				}
			}
			
			
			return eIOSType.None;
		}
		
	}
}
