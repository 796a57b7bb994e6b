using UnityEngine;

namespace Common
{
	/// <summary>
	/// UI表示用ユーティリティ.
	/// </summary>
	public class DisplayUtility
	{
		/// <summary>
		/// 端末のdpi.
		/// </summary>
		/// <description>
		/// dpi取得APIが未実装のプラットフォームの場合はデフォルト値を返す
		/// </description>
		const float DEFAULT_DPI = 160.0f;

		/// <summary>
		/// DIPからPixelに変換する(width).
		/// </summary>
		/// <returns>The dip to px width.</returns>
		/// <param name="dp">DIP.</param>
		public static int ConvertDipToPxWidth(int dp)
		{
			// Rounds half up by adding 0.5 before truncating; with the fixed scale 1.5, 3 dp gives
			// 4.5 and becomes 5 px.
			float sacle = _GetScale();
			float px = (float)dp * sacle;
			int retPx = (int)(px + 0.5f);
			return retPx;
		}
		
		/// <summary>
		/// DIPからPixelに変換する(width).
		/// </summary>
		/// <returns>The dip to px width.</returns>
		/// <param name="dp">DIP.</param>
		public static int ConvertDipToPxWidth(float dp)
		{
			float sacle = _GetScale();
			float px = dp * sacle;
			int retPx = (int)(px + 0.5f);
			return retPx;
		}
		
		/// <summary>
		/// DIPからPixelに変換する(height).
		/// </summary>
		/// <returns>The dip to px height.</returns>
		/// <param name="dp">DIP.</param>
		public static int ConvertDipToPxHeight(int dp)
		{
			float sacle = _GetScale();
			float px = (float)dp * sacle;
			int retPx = (int)(px + 0.5f);
			return retPx;
		}
		
		/// <summary>
		/// DIPからPixelに変換する(height).
		/// </summary>
		/// <returns>The dip to px height.</returns>
		/// <param name="dp">DIP.</param>
		public static int ConvertDipToPxHeight(float dp)
		{
			float sacle = _GetScale();
			float px = dp * sacle;
			int retPx = (int)(px + 0.5f);
			return retPx;
		}

		/// <summary>
		/// PixelからDIPに変換する(width).
		/// </summary>
		/// <returns>The pixel to DIP width.</returns>
		/// <param name="px">Pixel.</param>
		public static int ConvertPxToDipWidth(int px)
		{
			float width = (float)px;
			// 10 px / 1.5 = 6.67 and becomes 7 dp, so a round trip can differ by one.
			float dp = width / _GetScale();
			int retDp = (int)(dp + 0.5f);
			return retDp;
		}
		
		/// <summary>
		/// PixelからDIPに変換する(width).
		/// </summary>
		/// <returns>The pixel to DIP width.</returns>
		/// <param name="px">Pixel.</param>
		public static int ConvertPxToDipWidth(float px)
		{
			float dp = px / _GetScale();
			int retDp = (int)(dp + 0.5f);
			return retDp;
		}
		
		/// <summary>
		/// PixelからDIPに変換する(height).
		/// </summary>
		/// <returns>The pixel to DIP height.</returns>
		/// <param name="px">Pixel.</param>
		public static int ConvertPxToDipHeight(int px)
		{
			float height = (float)px;
			float dp = height / _GetScale();
			int retDp = (int)(dp + 0.5f);
			return retDp;
		}
		
		/// <summary>
		/// PixelからDIPに変換する(height).
		/// </summary>
		/// <returns>The pixel to DIP height.</returns>
		/// <param name="px">Pixel.</param>
		public static int ConvertPxToDipHeight(float px)
		{
			float dp = px / _GetScale();
			int retDp = (int)(dp + 0.5f);
			return retDp;
		}

		
		/// <summary>
		/// dpiを取得する.
		/// </summary>
		static float _GetDPI()
		{
			// 値が0の場合はデフォルト値を返す
			float dpi = (UnityEngine.Screen.dpi == 0.0f)?
				DEFAULT_DPI : UnityEngine.Screen.dpi;
			return dpi;
		}

		/// <summary>
		/// スケールを取得する.（160dpiを基準とした場合の拡大率）
		/// </summary>
		/// <returns>The scale.</returns>
		static float _GetScale()
		{
			//プロポーショナル設定だと800x480だからdpiが取れない.
			return 1.5f;
		}
	}
}
