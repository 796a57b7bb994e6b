using UnityEngine;

namespace Draw
{
	/// <summary>
	/// 画面フェード効果: a sprite over the screen ("Red_Fade") whose colour OnFadeOut brings up to MaxAlpha and
	/// OnFadeIn takes away, over FadeTime seconds. With Loop the fade goes on back and forth until StopFadeLoop,
	/// which stops it where it is.
	/// </summary>
	[RequireComponent(typeof(SpriteRenderer))]
	public class ScreenFadeEffector : MonoBehaviour
	{
		public float FadeTime = 0.5f;
		public float MaxAlpha = 1.0f;
		public bool Loop = true;

		private SpriteRenderer m_Renderer;
		private float m_Target;
		private bool m_Fading = false;

		void Awake()
		{
			m_Renderer = GetComponent<SpriteRenderer>();
		}

		void Update()
		{
			if (!m_Fading)
			{
				return;
			}
			Color color = m_Renderer.color;
			color.a = Mathf.MoveTowards(color.a, m_Target, MaxAlpha * Time.deltaTime / FadeTime);
			m_Renderer.color = color;
			if (color.a == m_Target)
			{
				// 折り返し
				if (Loop)
				{
					m_Target = MaxAlpha - m_Target;
				}
				else
				{
					m_Fading = false;
				}
			}
		}

		public void OnFadeOut()
		{
			m_Target = MaxAlpha;
			m_Fading = true;
		}

		public void OnFadeIn()
		{
			m_Target = 0.0f;
			m_Fading = true;
		}

		public void StopFadeLoop()
		{
			m_Fading = false;
		}
	}
}
