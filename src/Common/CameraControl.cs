/*
 * Fits the camera viewport to a fixed 3:5 aspect every frame, adding bars top and bottom or left
 * and right. It also shakes the camera with random offsets that shrink by a fixed step per frame,
 * and eases the orthographic size and height toward targets. Shake, SetZoom and CancelZoom only
 * set intensities and targets; Update does all the motion. Shake refuses to start during a zoom
 * and the zoom calls refuse during a shake, so neither can be started over the other.
 */
using UnityEngine;

/// <summary>
/// カメラ制御.
/// </summary>
namespace Common
{
	/// <summary>
	/// カメラ制御.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class CameraControl : MonoBehaviour 
	{
        /// <summary>
        /// Only Low, Mid and Hi have cases in Shake; NONE and NUM leave the intensity unchanged.
        /// </summary>
        public enum SHAKE_TYPE
        {
            NONE = -1,
            Low,
            Mid,
            Hi,

            NUM,
        }
        public float m_x_aspect = 3.0f;
        public float m_y_aspect = 5.0f;

		public float shake_decay_low = 0.1f;
        public float coef_shake_intensity_low  = 2.0f;
        public float shake_decay_mid = 0.2f;
        public float coef_shake_intensity_mid  = 4.0f;
        public float shake_decay_hi = 0.2f;
        public float coef_shake_intensity_hi  = 5.0f;
        
        public const int ZoomSpeed = 150;
        /// <summary>
        /// Half the display height, 40, which frames the full 80-unit height.
        /// </summary>
        public float		targetOrthographicSize = Define.DISPLAY_HEIGHT * 0.5f;
        public float		targetPositionY = Define.DISPLAY_HEIGHT * 0.5f;
        public bool        doZoomPosition = false;
        public bool        doZoomSize     = false;
    	/// <summary>
    	/// True while either the size or the height still has to move; setting it sets both flags
    	/// at once.
    	/// </summary>
    	public bool doZoom {
			get { 
				if (doZoomPosition || doZoomSize) {
					return true;
				} else {
					return false;
				}
			}
			set {
                doZoomPosition = value;
                doZoomSize     = value;
            }
        }

  		private Vector3 originPosition;
		private float current_shake_decay;
        private float shake_intensity;

        // Use this for initialization
        void Awake () 
        {
        	// 初期化
            Camera cam = GetComponent<Camera>();
			cam.rect = calcAspect(m_x_aspect, m_y_aspect);
        }

        // Update is called once per frame
		void Update ()
        {
			Camera cam = GetComponent<Camera>();
			// Recomputed every frame so that a change in window size or in the aspect fields takes
			// effect immediately.
			cam.rect = calcAspect(m_x_aspect, m_y_aspect);

			// A zero deltaTime (timeScale 0) freezes the shake instead of jittering it in place.
			if (shake_intensity > 0 && Time.deltaTime!=0)
            {
                transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
                // Decay is per frame, not per second: Low 2.0/0.1 lasts 20 frames, Mid 4.0/0.2
                // lasts 20 frames and Hi 5.0/0.2 lasts 25 frames.
                shake_intensity -= current_shake_decay;

                if(shake_intensity <= 0)
                    transform.position = originPosition;
            }

            // ゆっくりズームする.
            if (doZoom)
            {
            	// サイズ.
                if (targetOrthographicSize > cam.orthographicSize)
                {
                    // Moves at 150 units per second; e.g. growing from 30 to 40 at 60 fps takes
                    // about 4 steps of 2.5, with the last one clamped.
                    cam.orthographicSize += ZoomSpeed * Time.deltaTime;

                    // An overshoot is clamped to the target, which also keeps the shrink branch
                    // below from running in the same frame.
                    if (targetOrthographicSize < cam.orthographicSize)
                    {
                        cam.orthographicSize = targetOrthographicSize;
                        doZoomSize = false;
                    }
                }

                if (targetOrthographicSize < cam.orthographicSize)
                {
                    cam.orthographicSize -= ZoomSpeed * Time.deltaTime;
                    
                    if (targetOrthographicSize > cam.orthographicSize)
                    {
                        cam.orthographicSize = targetOrthographicSize;
                        doZoomSize = false;
                    }
                }

            	// 座標.
                if (targetPositionY > cam.transform.position.y)
                {
                    float y = cam.transform.position.y + ZoomSpeed * Time.deltaTime;

                    if (targetPositionY < y)
                    {
                        y = targetPositionY;
                        doZoomPosition = false;
                    }

                    // x is pinned to the midpoint of the left and right edges, 24, and z is pinned
                    // to -10.
                    cam.transform.position = new Vector3((Define.RIGHT_EDGE_X + Define.LEFT_EDGE_X) / 2, y, -10.0f);
                }

                if (targetPositionY < cam.transform.position.y)
                {
                    float y = cam.transform.position.y - ZoomSpeed * Time.deltaTime;

                    if (targetPositionY > y)
                    {
                        y = targetPositionY;
                        doZoomPosition = false;
                    }
                    
                    cam.transform.position = new Vector3((Define.RIGHT_EDGE_X + Define.LEFT_EDGE_X) / 2, y, -10.0f);
                }

                // A size or height already on its target has nothing left to zoom.
                if (targetOrthographicSize == cam.orthographicSize) doZoomSize = false;
                if (targetPositionY == cam.transform.position.y) doZoomPosition = false;
            }
        }

		/// <summary>
		/// アスペクトの計算().
		/// </summary>
		/// <returns>The aspect.</returns>
		/// <param name="width">Width.</param>
		/// <param name="height">Height.</param>
		public Rect calcAspect(float width, float height)
		{
			// E.g. 3:5 gives 0.6; a 1080x1920 window gives 0.5625 and scaleHeight 0.9375, so the
			// viewport is full width, 0.9375 high and starts at y 0.03125.
			float targetAspect = width / height; // アスペクト比を計算
			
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
				// E.g. a 1200x1600 window gives 0.75 and scaleHeight 1.25, so scaleWidth is 0.8
				// and x is 0.1.
				float scaleWidth = 1.0f / scaleHeight; // 左右に黒帯
				
				rect.x      = (1.0f - scaleWidth) / 2.0f;
				rect.y      = 0;
				rect.width  = scaleWidth;
				rect.height = 1.0f;
			}

			return rect;
		}

		/// <summary>
		/// ゆらす.
		/// </summary>
		public void Shake(SHAKE_TYPE shaketype = SHAKE_TYPE.Low)
		{
            if (doZoom)
            {
                return;
            }

			// The shake jitters around this point and Update puts the camera back here when the
			// intensity reaches zero.
			originPosition = transform.position;

            switch(shaketype)
            {
            case SHAKE_TYPE.Low:
				//低.
				shake_intensity	= coef_shake_intensity_low;
				current_shake_decay = shake_decay_low;
                break;
            case SHAKE_TYPE.Mid:
				//中.
				shake_intensity	= coef_shake_intensity_mid;
				current_shake_decay = shake_decay_mid;
                break;
            case SHAKE_TYPE.Hi:
				//高.
				shake_intensity	= coef_shake_intensity_hi;
				current_shake_decay = shake_decay_hi;
                break;
            }
		}

        /// <summary>
        /// ズーム開始.
        /// </summary>
        public void SetZoom()
        {
            if (shake_intensity > 0)
            {
                return;
            }

            // Zooms in: size 30 shows 60 units of height, centred at y 36.
            targetOrthographicSize = 30;
            targetPositionY = 36;
            doZoom = true;
        }

        /// <summary>
        /// ズームキャンセル開始.
        /// </summary>
        public void CancelZoom()
        {
            if (shake_intensity > 0)
            {
                return;
            }

            Camera cam = GetComponent<Camera>();

            // Returns to the default framing, 40 for both size and height.
            targetOrthographicSize = Define.DISPLAY_HEIGHT * 0.5f;
            targetPositionY        = Define.DISPLAY_HEIGHT * 0.5f;

            // When the camera is already at the default there is nothing to do, so the flags stay
            // off.
            if (targetOrthographicSize == cam.orthographicSize)
            {
                if (targetPositionY == cam.transform.position.y)
                {
                    return;
                }
            }

            doZoom = true;
        }
	}
}
