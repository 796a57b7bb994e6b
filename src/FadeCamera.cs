using UnityEngine;

/// <summary>
/// 画面のフェード. Fades the screen to black (FadeOut) and back (FadeIn) over the given seconds; it stays
/// across scene loads, so a scene fades in from the black that the last one faded out to.
/// </summary>
public class FadeCamera : SingletonMonoBehaviour<FadeCamera>
{
	private float m_Alpha = 1.0f;		///< 黒の濃さ(0:透明 1:黒).
	private float m_Target = 1.0f;
	private float m_Speed = 0.0f;

	public bool fading { get; private set; }

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void FadeIn(float seconds)
	{
		_Fade(0.0f, seconds);
	}

	public void FadeOut(float seconds)
	{
		_Fade(1.0f, seconds);
	}

	private void _Fade(float target, float seconds)
	{
		m_Target = target;
		m_Speed = seconds > 0.0f ? 1.0f / seconds : float.MaxValue;
		fading = true;
	}

	void Update()
	{
		if (!fading)
		{
			return;
		}
		m_Alpha = Mathf.MoveTowards(m_Alpha, m_Target, m_Speed * Time.deltaTime);
		if (m_Alpha == m_Target)
		{
			fading = false;
		}
	}

	void OnGUI()
	{
		if (m_Alpha <= 0.0f)
		{
			return;
		}
		// 画面全体を黒で覆う
		Color color = GUI.color;
		GUI.color = new Color(0.0f, 0.0f, 0.0f, m_Alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
		GUI.color = color;
	}
}
