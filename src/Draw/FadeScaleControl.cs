using UnityEngine;

namespace Draw
{
	public class FadeScaleControl : MonoBehaviour
	{
		// Use this for initialization
		void Start()
		{
			// 画面サイズにGUITextureを合わせる
			// Sized once at Start, so later screen size changes are not followed.
			GetComponent<GUITexture>().pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
			transform.position = new Vector3(0f, 0f, 0f);
		}
	}
}
