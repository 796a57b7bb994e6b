/*
 * Measures the real frame rate as an average over half-second windows, and offers helpers that
 * scale per-frame amounts by frame time.
 */
using UnityEngine;

namespace Common
{
	/// <summary>
	/// 現在のFPSを計測する.
	/// </summary>
	public class FPS : MonoBehaviour
	{
		private const float COUNT_INTERVAL = 0.5f;
	
		private float m_FPSValue;
		private float m_Accumulated;
		private int m_UpdateCount;
		private float m_RestTime = COUNT_INTERVAL;

		static public int	Value(int value)
		{
			// Converts an amount tuned per frame at 60 fps into one for this frame; e.g. 2 at 30
			// fps (deltaTime ≈ 0.0333) gives 3.996, which this overload truncates to 3.
			return (int)( value * 60 * Time.deltaTime );
		}
		static public float	Value(float value)
		{
			return value * 60 * Time.deltaTime;
		}

		public void	Awake()
		{
			m_FPSValue = 0;
			m_Accumulated = 0;
			m_RestTime = COUNT_INTERVAL;
			m_UpdateCount = 0;
		}

		public void	Update()
		{
			m_RestTime -= Time.deltaTime;
			// timeScale divided by the scaled deltaTime gives the real frames per second, whatever
			// the time scale is.
			m_Accumulated += Time.timeScale / Time.deltaTime;
			++m_UpdateCount;
			
			if( m_RestTime < 0 )
			{
				// Average over the window; e.g. if every frame runs at 60 fps, each adds 60 and
				// the result is 60.
				m_FPSValue = m_Accumulated / m_UpdateCount;
				
				m_Accumulated = 0;
				m_RestTime = COUNT_INTERVAL;
				m_UpdateCount = 0;
			}
		}
		
		/// <summary>
		/// 画面に出す.
		/// </summary>
		/// <param name="rect">矩形.</param>
		/// <param name="col">表示文字列の色.</param>
		public void	GUIDisplay( Rect rect, Color col )
		{
			string text = "現在のFPS: " + m_FPSValue;
			GUIStyle fps = new GUIStyle();
			fps.normal.textColor = col;
			// GUI.Label draws only when it is called from OnGUI.
			GUI.Label( rect, text, fps);
		}
	}
}
