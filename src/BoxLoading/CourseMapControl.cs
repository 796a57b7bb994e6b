/*
 * Shows progress on the loading map: ChangeIcon switches every icon before the current point to
 * sprite 1 through its SpriteChanger, hides the renderer of every icon after it, and leaves the
 * current icon as it is.
 */
using UnityEngine;

using Draw ;


/// \brief  ローディング中に写す、地図コントロールクラス
namespace BoxLoading
{
	public class CourseMapControl : MonoBehaviour 
	{

		public GameObject[] MapIcon ;
		

		
		
		//-----------------------------------
		/// \brief 現在のゲージ量にアイコンを移動させる
		public void ChangeIcon( int _currentPoint )
		{

			// With five icons, point 2 switches icons 0 and 1 and hides 3 and 4, while -1 or 5
			// changes nothing.
			if( _currentPoint < 0 || _currentPoint >= MapIcon.Length )
			{
				return ;
			}


			//-----------------------------------
			// ■ クリア済みのチェックマークに。
			for( int count = 0 ; count < _currentPoint ;  ++count )
			{
				MapIcon[ count ].GetComponent<SpriteChanger>().ChangeSprite( 1 );
			}


			//-----------------------------------
			// ■ 前になにも無しの時期。
			for( int count = _currentPoint + 1 ; count < MapIcon.Length ;  ++count )
			{
				MapIcon[ count ].GetComponent<SpriteRenderer>().enabled = false ;
			}
		}


	}
}
