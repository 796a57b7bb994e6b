/*
 * Detects mouse-button flicks and sends them to direction rules. Down records the press position
 * and time. Up accepts the gesture only if it is short enough and its pixel length is in range,
 * turns it into a clockwise angle, and fires the first rule whose angle window contains that
 * angle. A static sensitivity level, shared by every instance, picks the preset that Start copies
 * over the inspector values.
 */
using UnityEngine;

namespace Common
{
    // Flickのルール設定をインスペクタに表示するためのCallback設定
    // 独自のenumやクラスをインスペクタに表示するため


	[System.Serializable]
	public class FlickCallBackRule{

        // デリゲート
        public delegate void Callback();

		public int deg;
		public string callbackName;
        public Callback callbackFunction;
	}
	
	public class FlickSensitivity{
		public float validityFlickTime;
		public float validityFlickMinDistance;
		public float validityFlickMaxDistance;
		public int validityFlickDegRange;
		
		public FlickSensitivity( float time, float minDistance, float maxDistance, int degRange){
			validityFlickTime = time;
			validityFlickMinDistance = minDistance;
			validityFlickMaxDistance = maxDistance;
			validityFlickDegRange = degRange;
		}
	}	
	
    // フリック処理クラス
	public class Flick : MonoBehaviour
	{
		// フリック感度レベルの初期値
		public const int DefaultFlickSensitivityLevel = 3;

		// 変更したいルールをインスペクタにて設定する

        public float validityFlickTime = 0.3f;				// フリック処理が有効となる秒
		public float validityFlickMinDistance = 30;			// フリック処理が有効となる2点間の最小pixel 
		public float validityFlickMaxDistance = 300;		// フリック処理が有効となる2点間の最大pixel 
		public int validityFlickDegRange = 20;				// フリック処理が有効となる角度 (ここではplus-minus 20度)
		public FlickCallBackRule[] rules;
		public bool enabledOnFlick = true;  				// フリック処理有効/無効、trueで初期化しておく
		
		// 現在のフリック感度レベル
		public static int CurrentFlickSensitivityLevel
        {
            get
            {
                return _CurrentFlickSensitivityLevel;
            }
            set
            {
                // Out-of-range levels are clamped: -1 becomes 0 and 9 becomes 4, the last of the
                // five presets.
                if( value < 0 ){
                	_CurrentFlickSensitivityLevel = 0;
				} else if( value >= _FlickSensitivityArray.Length ){
					_CurrentFlickSensitivityLevel = _FlickSensitivityArray.Length - 1;
				} else {
					_CurrentFlickSensitivityLevel = value;
				}
            }
        }
		
		/// <summary>
		/// All presets use 0.3 s, 1000 px and a 120 degree window. Only the minimum distance
		/// differs, falling from 120 px at level 0 to 10 px at level 4.
		/// </summary>
		private static readonly FlickSensitivity[] _FlickSensitivityArray = {
						new FlickSensitivity(0.3f, 120, 1000, 120),	// 鈍感
						new FlickSensitivity(0.3f, 90, 1000, 120),	//
						new FlickSensitivity(0.3f, 60, 1000, 120),	// 標準
						new FlickSensitivity(0.3f, 30, 1000, 120),	//
						new FlickSensitivity(0.3f, 10, 1000, 120),	// 敏感
				};
		
		// 現在のフリック感度レベル用変数
		private static int _CurrentFlickSensitivityLevel = DefaultFlickSensitivityLevel;
		
		private float touchTime;							// タッチされた時間
		private bool isTouch;							// タッチ開始時にtrueされ、フリック判定後にfalseされる管理フラグ
		private Vector3 touchPosition; 		 	        // タッチした時の位置(2d)
			
        //初期化
        void Start(){
			// Start overwrites all four thresholds, so inspector values are replaced by the preset
			// for the current level.
			int lvl = CurrentFlickSensitivityLevel;
			if( lvl < 0 ){ lvl = 0; }
			if( lvl >= _FlickSensitivityArray.Length ){ lvl = DefaultFlickSensitivityLevel;}
			FlickSensitivity fs = _FlickSensitivityArray[lvl];
			this.validityFlickTime = fs.validityFlickTime;
			this.validityFlickMinDistance = fs.validityFlickMinDistance;
			this.validityFlickMaxDistance = fs.validityFlickMaxDistance;
			this.validityFlickDegRange = fs.validityFlickDegRange;
        }

		void Update()
		{
			if (Input.GetMouseButtonDown(0)) 
			{
                Down();
			}
			
			if (Input.GetMouseButtonUp(0)) 
			{
                Up();
			}
			
			// Clearing isTouch every frame while disabled means a press made while disabled can
			// never complete a flick, even if flicks are enabled before the release.
			if( false == enabledOnFlick ) {
				isTouch = false;
			}
		}
		
        //マウスタッチ開始時
        void Down()
		{
            touchPosition = Input.mousePosition;
            touchTime = Time.time;
            isTouch = true;
		}

        //マウスタッチ終了時
        void Up()
		{
			// タッチしていない場合はスルー
			if( false == isTouch ) {
				return;
			}
		
			Vector3 endPosition = Input.mousePosition;   // タッチ(クリック)修了時の位置情報取得
			
			float touchelapse = Time.time - touchTime;   // フリックが掛られた時間の差
			float distance = Vector3.Distance(touchPosition, endPosition);  		// タッチした2点間の距離
			
			// タッチした場所からのフリックした方向をdeg形式で取得する
            int deg = getDeg(touchPosition, endPosition);
			
			// フリック判定
			if( enabledOnFlick && ValidateFlick(touchelapse, distance) ) {
                
				 // フリック判定に一致したルールが見つかったら、そのCallBackにメッセージを送る
                foreach (FlickCallBackRule rule in rules) {
                    // Rules are checked in array order and the loop stops at the first match, so
                    // overlapping windows fire only the earlier rule. A rule with no delegate
                    // falls back to SendMessage with its callbackName.
                    if( ValidateFlickDeg(rule.deg, deg) ) {
                        if (rule.callbackFunction != null) {
                            rule.callbackFunction();
                        }
                        else {
                        	SendMessage( rule.callbackName );
                        }
                        break;
                    }
				}
			}
			
			// フリック判定を無効化
			isTouch = false;
		}

        // タッチ時間と開始位置と終了位置からフリックの有効判定
        bool ValidateFlick( float deltaTime, float distance ){
			// A release slower than validityFlickTime fails; otherwise the distance must be within
			// the inclusive min..max range. For example, 0.2 s and 80 px passes at level 2
			// (60..1000).
			if( validityFlickTime < deltaTime ){ return false; }
			return (validityFlickMinDistance <= distance && distance <= validityFlickMaxDistance);
		}
		
		// フリックの向き判定
		bool ValidateFlickDeg( int ruleDeg, int deg){
			int min = ruleDeg - validityFlickDegRange;
			int max = ruleDeg + validityFlickDegRange;
			
			if( min <= deg && deg <= max) { return true; }
			
			// A second window shifted by a full turn catches angles past zero: rule 0 with range
			// 20 checks -20..20 and then 340..380, so a flick at 350 matches.
			min = min + 360;
			max = max + 360;
			return (min <= deg && deg <= max);
		}
		
		int getDeg(Vector2 start, Vector2 end){
			// The angle runs clockwise from up in 0..360: a rightward drag gives 90, downward 180
			// and leftward 270, and straight up lands near 0 or 360.
			return Mathf.RoundToInt( 180 + Mathf.Atan2( start.x - end.x , start.y - end.y ) * Mathf.Rad2Deg);
		}
		
		// 指定したdegを持つCallbackを差し替える
		public void SetCallback( int _deg, FlickCallBackRule. Callback _cb ){
			// Only the first rule whose deg exactly equals _deg is changed; with no match nothing
			// happens.
			foreach( FlickCallBackRule rule in rules ){
				if( rule.deg == _deg){ rule.callbackFunction = _cb; break; }
			}
		}
	}
}
