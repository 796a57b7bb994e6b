/*
 * Applies the same fade as BlinkTextMesh to the "_OutlineColor" property of this object's
 * MeshRenderer material instead of a text color. The color is read from and written to
 * Renderer.material, which Unity instantiates per renderer, so other objects sharing the material
 * are not affected. Unlike BlinkTextMesh, StartBlink resets the direction, so every start fades
 * toward BlinkColor first.
 */
using UnityEngine;

//*******************************/
/*! @file BlinkTypo.cs */
//*******************************/
//-------------------------------------------------------------------------------
/*! @brief タイポグラフイクの点滅エフェクト。インスペクタとCSからON/OFF可能 */
//-------------------------------------------------------------------------------

namespace Draw {
		//-------------------------------------------------------------------------------
		/*! @brief 点滅するタイポグラフィック */
		//-------------------------------------------------------------------------------
		public class BlinkTypo : MonoBehaviour {		

				/// <summary>
				/// Used both as the inspector default for Interval and as StartBlink's default
				/// argument.
				/// </summary>
				public const float DefaultInterval = 0.5f;

				public Color32 BlinkColor = new Color32(255, 255, 255, 255);
				public bool StartAutomatic;
                public float Interval = DefaultInterval;
		
				private MeshRenderer _typoRend;
				private Color originalColor;
				private Color fromColor;
				private Color toColor;
				private float endTime;

				float marginR;
				float marginG;
				float marginB;
		
				//点滅処理の実行可否判定
				private bool DoBlink = false;
				private bool IsLoop;
				private bool IsReverse;

				void Start() {
						_typoRend = GetComponent<MeshRenderer> ();	
						// _typoRend is assigned here, so StartBlink relies on Start having run.
						// The inspector Interval is passed explicitly.
						if (StartAutomatic) StartBlink (Interval);
				}
		
				void Update () {
						if (DoBlink) {
								// Each frame adds deltaTime/Interval of the per-channel
								// difference. For example, 0.5 s at 60 fps gives about 30 steps
								// per leg.
								fromColor.r = fromColor.r + (Time.deltaTime / Interval) * marginR;	
								fromColor.g = fromColor.g + (Time.deltaTime / Interval) * marginG;	
								fromColor.b = fromColor.b + (Time.deltaTime / Interval) * marginB;	
				
								_typoRend.material.SetColor("_OutlineColor", fromColor);
				
								// At endTime the outline snaps to BlinkColor and the fade back to
								// the original begins.
								if (Time.time >= endTime && IsReverse == false) {
										fromColor = BlinkColor;
										toColor = originalColor;
										endTime = Time.time + Interval;
						
										marginR = toColor.r - fromColor.r;
										marginG = toColor.g - fromColor.g;
										marginB = toColor.b - fromColor.b;
						
										IsReverse = true;
				
										DoBlink = true;
								} else if (Time.time >= endTime && IsReverse == true) {
										// Without looping, the effect stops after one full
										// there-and-back.
										if (IsLoop) {
												fromColor = originalColor;
												toColor = BlinkColor;
												endTime = Time.time + Interval;
						
												marginR = toColor.r - fromColor.r;
												marginG = toColor.g - fromColor.g;
												marginB = toColor.b - fromColor.b;
						
												IsReverse = false;
												DoBlink = true;
										} else {		
												_typoRend.material.SetColor("_OutlineColor", fromColor);
												DoBlink = false;
										}
								}
						}					
                }

				
				/*******************************************************/
				/*! @name Blink Actions
				 */
				///@{
				
				//-------------------------------------------------------------------------------
				/*! @brief 点滅の処理を開始する */
				//-------------------------------------------------------------------------------
				public void StartBlink(float interval = DefaultInterval, bool loop = true) {
						// Ignored while already blinking, so a new interval or loop value takes
						// effect only after StopBlink.
						if (DoBlink) {
								return;
						}
						IsLoop = loop;
						Interval = interval;
						// The outline color present at start becomes the value StopBlink restores.
						originalColor = _typoRend.material.GetColor("_OutlineColor");
						fromColor = originalColor;
						toColor = BlinkColor;
						endTime = Time.time + Interval;
						marginR = toColor.r - fromColor.r;
						marginG = toColor.g - fromColor.g;
						marginB = toColor.b - fromColor.b;
						// Forces the first leg to fade toward BlinkColor even if a previous blink
						// stopped mid-return.
						IsReverse = false;
		
						DoBlink = true;
				}
		
				//-------------------------------------------------------------------------------
				/*! @brief 点滅の処理を止める */
				//-------------------------------------------------------------------------------
				public void StopBlink() {
						if (!DoBlink) {
								return;
						}
						// Restores the captured outline color rather than leaving the in-progress
						// one.
						_typoRend.material.SetColor("_OutlineColor", originalColor);
						DoBlink = false;
				}

				///@}
		}
}
