/*
 * Rescales a GUIText's font size and pixel offset to the letterboxed 480x800 area whenever the
 * screen size changes. It always scales from the values read in Start, so repeated resizes do not
 * compound.
 */
using UnityEngine;

public class GUITextBehavior : MonoBehaviour {
	private Vector2 base_pixelOffset;
	private int		base_fontSize = 16;
	private int		previous_screen_width;
	private int		previous_screen_height;

	public float target_width  = 480.0f;
	public float target_height = 800.0f;

	// Use this for initialization
	void Start () {
		
		previous_screen_width = Screen.width;
		
		// Captured once; every later resize scales from these base values.
		base_fontSize = GetComponent<GUIText>().fontSize;
		base_pixelOffset = GetComponent<GUIText>().pixelOffset;
		
		resizeGuitext();
	}
	// Update is called once per frame
	void Update () {
		// previous_screen_height is still 0 after Start, so the first Update resizes again, with
		// the same result.
		if(previous_screen_width!=Screen.width||previous_screen_height!=Screen.height) {
			previous_screen_width = Screen.width;
			previous_screen_height = Screen.height;
			resizeGuitext();
		}
	}
	
	private void resizeGuitext() {
		
		float targetAspect = target_width / target_height; // アスペクト比を計算
		
		// ゲーム画面のアスペクト比
		float windowAspect = (float)Screen.width / (float)Screen.height;
		float scaleHeight = windowAspect / targetAspect;
		
		Rect rect = new Rect(0f, 0f, 1.0f, 1.0f);
		
		
		if(1.0f > scaleHeight) // 上下に黒帯
		{
			rect.x      = 0;
			rect.y      = (1.0f - scaleHeight) / 2.0f;
			rect.width  = 1.0f;
			rect.height = scaleHeight;
		}
		else
		{
			float scaleWidth = 1.0f / scaleHeight; // 左右に黒帯
			
			rect.x      = (1.0f - scaleWidth) / 2.0f;
			rect.y      = 0;
			rect.width  = scaleWidth;
			rect.height = 1.0f;
		}
		
		float now_screen_width = Screen.width*rect.width;
		float now_screen_height = Screen.height*rect.height;
		
		// E.g. at 1080x1920, scaleHeight is 0.9375 and the area is 1080x1800, so both factors
		// (1080/480 and 1800/800) are 2.25 and a 16-point font becomes 36.
		GetComponent<GUIText>().fontSize = (int)(base_fontSize * now_screen_width / target_width);
		GetComponent<GUIText>().pixelOffset = new Vector2(base_pixelOffset.x * now_screen_width / target_width, base_pixelOffset.y * now_screen_height / target_height);
	}
}
