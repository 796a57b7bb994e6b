/*
 * Fades a TextMesh's color from its current value to BlinkColor and back, one leg per Interval
 * seconds, repeating while looping. StartBlink captures the original color and the per-channel
 * differences. Update adds a time-scaled share of those differences each frame and swaps direction
 * at endTime. StopBlink restores the captured color. Only red, green and blue change; alpha keeps
 * its start value.
 */
using UnityEngine;

//-------------------------------------------------------------------------------
//! @brief テキストの点滅エフェクト。インスペクタとCSからON/OFF可能
//-------------------------------------------------------------------------------

namespace Draw {
		[ExecuteInEditMode]
		[RequireComponent (typeof(TextMesh))]
		public class BlinkTextMesh : MonoBehaviour {
				public Color32 BlinkColor = new Color32(255, 255, 255, 255);

				public bool PlayOnAwake;

				public float Interval = 1.0f;

				TextMesh textMesh;
				Color originalColor;
				Color fromColor;
				Color toColor;
				float endTime;
		
				float marginR;
				float marginG;
				float marginB;
		
				//点滅処理の実行可否判定
				bool DoBlink = false;
				bool IsLoop;
				bool IsReverse;

				void Start() {
						textMesh = GetComponent<TextMesh> ();	
						// StartBlink reads textMesh, which is assigned here, so calling it before
						// Start runs dereferences a null field. The inspector Interval is passed
						// explicitly; the 0.5 default applies only to code callers.
						if (PlayOnAwake) StartBlink (Interval);
				}
		
				void Update () {
						if (DoBlink) {
								// Linear step: with Interval 0.5 and a channel rising from 0 to 1,
								// each 1/60 s frame adds about 0.033.
								fromColor.r = fromColor.r + (Time.deltaTime / Interval) * marginR;	
								fromColor.g = fromColor.g + (Time.deltaTime / Interval) * marginG;	
								fromColor.b = fromColor.b + (Time.deltaTime / Interval) * marginB;	
				
								textMesh.color = fromColor;
				
								// At endTime the color snaps to BlinkColor exactly and the fade
								// back toward the original color begins.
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
										// Without looping, the blink ends after one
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
												textMesh.color = fromColor;
												DoBlink = false;
										}
								}
						}					
				}
		
				/*******************************************************/
				//! Blink Actions
				/*******************************************************/
		
				//! Start Blink
				public void StartBlink(float interval = 0.5f, bool loop = true) {
						// A second StartBlink while blinking is ignored, so its interval and loop
						// values do not apply.
						if (DoBlink) {
								return;
						}
						IsLoop = loop;
						Interval = interval;
						originalColor = textMesh.color;
						fromColor = originalColor;
						toColor = BlinkColor;
						endTime = Time.time + Interval;
						marginR = toColor.r - fromColor.r;
						marginG = toColor.g - fromColor.g;
						marginB = toColor.b - fromColor.b;
		
						DoBlink = true;
				}
		
				//! Stop Blink
				public void StopBlink() {
						if (!DoBlink) {
								return;
						}
						// Restores the color captured at StartBlink, not the in-progress one.
						textMesh.color = originalColor;
						DoBlink = false;
				}
		}
}
