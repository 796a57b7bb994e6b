/*
 * Fades a renderer's material color towards a target color, channel by channel, and forwards color
 * and visibility changes to child objects that also carry a Rend. Callers set dstColor or a single
 * dst channel as the target and a signed speed per channel. Each unpaused Update moves every
 * channel by FPS.Value of its speed and snaps it to the target once it passes it, zeroing that
 * speed. isAnimated reports whether any speed is still nonzero, ForceQuit jumps running channels
 * to their targets, and Pause/Resume toggle the flag Update checks first.
 */
using UnityEngine;
using Common;

namespace Extend {
	//============================================================
	/**
	* RendererでColor変更系
	* 	色の変化
	*/
	//============================================================
	public class Rend : MonoBehaviour
	{
		/// <summary>
		/// Target black and zero speeds, so nothing moves until a caller sets a speed.
		/// </summary>
		public Rend() {
			Reset();
		}


		//----------------------------------------
		//	更新
		//----------------------------------------
		public void Update() {
			// While paused, values and speeds are kept, so Resume continues each fade where it
			// stopped.
			if( ChkFlag( FLAG_PAUSE ) ) {
				return;
			}
			// Direction comes from the sign of the speed, not from the target; the stop check only
			// looks ahead in that direction, so the sign must point towards dstRed. A channel
			// already on its target has its speed zeroed, which ends its fade.
			if( dstRed != red ) {
				// Example: red 0.2, dstRed 0.8, speedRed 0.5, and FPS.Value returns 0.25 per
				// frame; red becomes 0.45, then 0.7, then 0.95, and that frame's check snaps it to
				// 0.8 and stops the channel.
				if( speedRed > 0.0f ) {
					// red is read back from the material each frame, so each step builds on the
					// renderer's actual color, and the setter clamps the result to 0..1.
					red += FPS.Value( speedRed );
					if( dstRed <= red ) {
						red = dstRed;
						speedRed = 0.0f;
					}
				}
				else if( speedRed < 0.0f ) {
					red += FPS.Value( speedRed );
					if( dstRed >= red ) {
						red = dstRed;
						speedRed = 0.0f;
					}
				}
			}
			else {
				speedRed = 0.0f;
			}
			// Green, blue and alpha below use the same stepping and snapping as red.
			if( dstGreen != green ) {
				if( speedGreen > 0.0f ) {
					green += FPS.Value( speedGreen );
					if( dstGreen <= green ) {
						green = dstGreen;
						speedGreen = 0.0f;
					}
				}
				else if( speedGreen < 0.0f ) {
					green += FPS.Value( speedGreen );
					if( dstGreen >= green ) {
						green = dstGreen;
						speedGreen = 0.0f;
					}
				}
			}
			else {
				speedGreen = 0.0f;
			}
			if( dstBlue != blue ) {
				if( speedBlue > 0.0f ) {
					blue += FPS.Value( speedBlue );
					if( dstBlue <= blue ) {
						blue = dstBlue;
						speedBlue = 0.0f;
					}
				}
				else if( speedBlue < 0.0f ) {
					blue += FPS.Value( speedBlue );
					if( dstBlue >= blue ) {
						blue = dstBlue;
						speedBlue = 0.0f;
					}
				}
			}
			else {
				speedBlue = 0.0f;
			}
			// Fading alpha to 0 does not disable the renderer; visibility is handled separately by
			// visible.
			if( dstAlpha != alpha ) {
				if( speedAlpha > 0.0f ) {
					alpha += FPS.Value( speedAlpha );
					if( dstAlpha <= alpha ) {
						alpha = dstAlpha;
						speedAlpha = 0.0f;
					}
				}
				else if( speedAlpha < 0.0f ) {
					alpha += FPS.Value( speedAlpha );
					if( dstAlpha >= alpha ) {
						alpha = dstAlpha;
						speedAlpha = 0.0f;
					}
				}
			}
			else {
				speedAlpha = 0.0f;
			}
		}
		//----------------------------------------
		//	強制終了
		//----------------------------------------
		public void ForceQuit() {
			// Only channels that are still moving are snapped; a channel whose speed is already
			// zero keeps its current value even if it differs from its target.
			if( speedRed != 0.0f ) {
				red = dstRed;
				speedRed = 0.0f;
			}
			if( speedGreen != 0.0f ) {
				green = dstGreen;
				speedGreen = 0.0f;
			}
			if( speedBlue != 0.0f ) {
				blue = dstBlue;
				speedBlue = 0.0f;
			}
			if( speedAlpha != 0.0f ) {
				alpha = dstAlpha;
				speedAlpha = 0.0f;
			}
		}
		//----------------------------------------
		//	リセット
		//----------------------------------------
		public void Reset() {
			// Clears targets and speeds only; the renderer's current color and the pause flag are
			// left as they are.
			m_DstColor = Color.black;
			m_SpeedColor = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
		}
		//----------------------------------------
		//	フラグ
		//----------------------------------------
		uint	m_Flag;
		/// <summary>
		/// The pause flag stops only this component's Update; child Rend components keep their own
		/// flags.
		/// </summary>
		public void Pause() {
			SetFlag( FLAG_PAUSE );
		}
		public void Resume() {
			ResFlag( FLAG_PAUSE );
		}
		//----------------------------------------
		//	フラグ確認
		//----------------------------------------
		public bool ChkFlag( uint flag ) { return ( ( m_Flag & flag ) != 0 ) ? true : false; }
		//----------------------------------------
		//	クリア
		//----------------------------------------
		public void ClrFlag() { m_Flag = 0; }
		//----------------------------------------
		//	セット
		//----------------------------------------
		public void SetFlag( uint flag ) { m_Flag |= flag; }
		//----------------------------------------
		//	リセット
		//----------------------------------------
		public void ResFlag( uint flag ) { m_Flag &= ~flag; }
		//----------------------------------------
		//	描画
		//----------------------------------------
		public bool visible {
			// True if this renderer is enabled or any child Rend reports visible, searched
			// recursively; a child without a Rend ends the search down that branch.
			get {
				Renderer renderer = GetComponent<Renderer>();
				if( renderer != null ) {
					if( renderer.enabled ) {
						return true;
					}
				}
				foreach( Transform child in transform ) {
					Rend rend = child.GetComponent<Rend>();
					if( rend != null ) {
						if( rend.visible ) {
							return true;
						}
					}
				}
				return false;
			}
			// Enables or disables this renderer and every Rend reached through children that carry
			// one; a child without a Rend, and everything below it, is skipped.
			set {
				Renderer renderer = GetComponent<Renderer>();
				if( renderer != null ) {
					renderer.enabled = value;
				}
				foreach( Transform child in transform ) {
					Rend rend = child.GetComponent<Rend>();
					if( rend != null ) {
						rend.visible = value;
					}
				}
			}
		}
		//----------------------------------------
		//	色
		//----------------------------------------
		public virtual Color color {
			// Own material color if there is a renderer; otherwise the first direct child with a
			// Rend answers recursively; white when neither exists.
			get {
				Renderer renderer = GetComponent<Renderer>();
				if( renderer != null ) {
					return renderer.material.color;
				}
				foreach( Transform child in transform ) {
					Rend rend = child.GetComponent<Rend>();
					if( rend != null ) {
						return rend.color;
					}
				}
				return Color.white;
			}
			// Unlike the single-channel setters, this writes all four channels without clamping
			// and passes the same color to each direct child Rend.
			set {
				Renderer renderer = GetComponent<Renderer>();
				if( renderer != null ) {
					// In Unity, renderer.material gives this renderer its own material instance,
					// so other objects sharing the material keep their color.
					renderer.material.color = value;
				}
				foreach( Transform child in transform ) {
					Rend rend = child.GetComponent<Rend>();
					if( rend != null ) {
						rend.color = value;
					}
				}
			}
		}
		Color	m_DstColor = Color.black;
		//	取得
		public Color dstColor {
			get { return m_DstColor; }
			set { m_DstColor = value; }
		}
		/// <summary>
		/// Signed speeds are stored in a Color, so components can be negative here.
		/// </summary>
		Color	m_SpeedColor = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
		//	取得
		public Color speedColor {
			get { return m_SpeedColor; }
			set { m_SpeedColor = value; }
		}
		public virtual float red {
			get {
				Renderer renderer = GetComponent<Renderer>();
				if( renderer != null ) {
					return renderer.material.color.r;
				}
				foreach( Transform child in transform ) {
					Rend rend = child.GetComponent<Rend>();
					if( rend != null ) {
						return rend.red;
					}
				}
				return 0;
			}
			// Clamping happens inside the renderer branch, so without a renderer the raw value is
			// passed on and each child clamps it itself.
			set {
				Renderer renderer = GetComponent<Renderer>();
				if( renderer != null ) {
					Color color = renderer.material.color;
					if( value < 0.0f ) {
						value = 0.0f;
					}
					if( value > 1.0f ) {
						value = 1.0f;
					}
					color.r = value;
					renderer.material.color = color;
				}
				foreach( Transform child in transform ) {
					Rend rend = child.GetComponent<Rend>();
					if( rend != null ) {
						rend.red = value;
					}
				}
			}
		}
		public float dstRed {
			//	取得
			get { return m_DstColor.r; }
			//	設定
			set {
				// Targets are clamped to 0..1; e.g. dstRed = 1.5 stores 1.0, which the channel can
				// still reach.
				if( value < 0.0f ) {
					value = 0.0f;
				}
				if( value > 1.0f ) {
					value = 1.0f;
				}
				m_DstColor.r = value;
			}
		}
		public float speedRed {
			//	取得
			get { return m_SpeedColor.r; }
			//	設定
			set {
				// Speeds are clamped to -1..1 before FPS.Value scaling; e.g. speedRed = 3 stores
				// 1.
				if( value < -1.0f ) {
					value = -1.0f;
				}
				if( value > 1.0f ) {
					value = 1.0f;
				}
				m_SpeedColor.r = value;
			}
		}
		public virtual float green {
			get {
				Renderer renderer = GetComponent<Renderer>();
				if( renderer != null ) {
					return renderer.material.color.g;
				}
				foreach( Transform child in transform ) {
					Rend rend = child.GetComponent<Rend>();
					if( rend != null ) {
						return rend.green;
					}
				}
				return 0;
			}
			set {
				Renderer renderer = GetComponent<Renderer>();
				if( renderer != null ) {
					Color color = renderer.material.color;
					if( value < 0.0f ) {
						value = 0.0f;
					}
					if( value > 1.0f ) {
						value = 1.0f;
					}
					color.g = value;
					renderer.material.color = color;
				}
				foreach( Transform child in transform ) {
					Rend rend = child.GetComponent<Rend>();
					if( rend != null ) {
						rend.green = value;
					}
				}
			}
		}
		public float dstGreen {
			//	取得
			get { return m_DstColor.g; }
			//	設定
			set {
				if( value < 0.0f ) {
					value = 0.0f;
				}
				if( value > 1.0f ) {
					value = 1.0f;
				}
				m_DstColor.g = value;
			}
		}
		public float speedGreen {
			//	取得
			get { return m_SpeedColor.g; }
			//	設定
			set {
				if( value < -1.0f ) {
					value = -1.0f;
				}
				if( value > 1.0f ) {
					value = 1.0f;
				}
				m_SpeedColor.g = value;
			}
		}
		public virtual float blue {
			get {
				Renderer renderer = GetComponent<Renderer>();
				if( renderer != null ) {
					return renderer.material.color.b;
				}
				foreach( Transform child in transform ) {
					Rend rend = child.GetComponent<Rend>();
					if( rend != null ) {
						return rend.blue;
					}
				}
				return 0;
			}
			set {
				Renderer renderer = GetComponent<Renderer>();
				if( renderer != null ) {
					Color color = renderer.material.color;
					if( value < 0.0f ) {
						value = 0.0f;
					}
					if( value > 1.0f ) {
						value = 1.0f;
					}
					color.b = value;
					renderer.material.color = color;
				}
				foreach( Transform child in transform ) {
					Rend rend = child.GetComponent<Rend>();
					if( rend != null ) {
						rend.blue = value;
					}
				}
			}
		}
		public float dstBlue {
			//	取得
			get { return m_DstColor.b; }
			//	設定
			set {
				if( value < 0.0f ) {
					value = 0.0f;
				}
				if( value > 1.0f ) {
					value = 1.0f;
				}
				m_DstColor.b = value;
			}
		}
		public float speedBlue {
			//	取得
			get { return m_SpeedColor.b; }
			//	設定
			set {
				if( value < -1.0f ) {
					value = -1.0f;
				}
				if( value > 1.0f ) {
					value = 1.0f;
				}
				m_SpeedColor.b = value;
			}
		}
		public virtual float alpha {
			get {
				Renderer renderer = GetComponent<Renderer>();
				if( renderer != null ) {
					return renderer.material.color.a;
				}
				foreach( Transform child in transform ) {
					Rend rend = child.GetComponent<Rend>();
					if( rend != null ) {
						return rend.alpha;
					}
				}
				return 0;
			}
			set {
				Renderer renderer = GetComponent<Renderer>();
				if( renderer != null ) {
					Color color = renderer.material.color;
					if( value < 0.0f ) {
						value = 0.0f;
					}
					if( value > 1.0f ) {
						value = 1.0f;
					}
					color.a = value;
					renderer.material.color = color;
				}
				foreach( Transform child in transform ) {
					Rend rend = child.GetComponent<Rend>();
					if( rend != null ) {
						rend.alpha = value;
					}
				}
			}
		}
		public float dstAlpha {
			//	取得
			get { return m_DstColor.a; }
			//	設定
			set {
				if( value < 0.0f ) {
					value = 0.0f;
				}
				if( value > 1.0f ) {
					value = 1.0f;
				}
				m_DstColor.a = value;
			}
		}
		public float speedAlpha {
			//	取得
			get { return m_SpeedColor.a; }
			//	設定
			set {
				if( value < -1.0f ) {
					value = -1.0f;
				}
				if( value > 1.0f ) {
					value = 1.0f;
				}
				m_SpeedColor.a = value;
			}
		}
		/// <summary>
		/// True while any speed is nonzero; a speed is zeroed only when its channel lands on the
		/// target, by Update or ForceQuit, or when a caller sets it to zero. A paused fade still
		/// counts as animated.
		/// </summary>
		public bool isAnimated {
			//	取得
			get {
				if( speedRed != 0.0f ) {
					return true;
				}
				if( speedGreen != 0.0f ) {
					return true;
				}
				if( speedBlue != 0.0f ) {
					return true;
				}
				if( speedAlpha != 0.0f ) {
					return true;
				}
				return false;
			}
		}
		//----------------------------------------
		//	定義
		//----------------------------------------
		public const uint FLAG_PAUSE		= 1 << 0;
	}
}
