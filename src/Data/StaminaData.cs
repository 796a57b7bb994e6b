/*
 * Tracks the player's stamina as a count that refills one point per 900 seconds until it reaches
 * 4. The stamina lives in the PlayerData fetched for PLAYER_CHARACTER.Cat01. The lazily created
 * single instance holds no state of its own: CurrentStamina, BaseStaminaTime and
 * StaminaServiceTime all live in that player data. Each public member that reads or changes
 * stamina first calls _RecalculationStamina. It turns the time elapsed since BaseStaminaTime into
 * points and moves the base time forward by what it granted. Spending, items, the daily tweet
 * bonus and in-app purchases then adjust the count.
 */
using System;

namespace Data {
    //-------------------------------------------------------------------------------
    //@brief	スタミナデータの取得クラス（シングルトン）
    //-------------------------------------------------------------------------------
    public class StaminaData {
		/// <summary>
		/// NONE and NUM match neither branch in CheckStaminaService, so it returns false for both.
		/// </summary>
		public enum SERVICE_TYPE {
			NONE = -1,
			DAILY_TWEET = 0,
			IAP,

			NUM
		}
		
		//シングルトン実装作業用のため参照不可
		private static StaminaData m_Instance = null;
		
		//スタミナ最大値
		private const int _StaminaMAX = 4;
		
		//スタミナ最小値
		private const int _StaminaMIN = 0;
		
		//スタミナが徐々に増えていく間隔（秒）
		private const int _TimeforUpStamina = 900;
		
		//スタミナサービス　インアプリ課金時 回復スタミナ
        public const int UpPointByPurchase = 4;

		//スタミナサービス　ツイート投稿 回復スタミナ
        public const int UpPointByTweet = 1;

		private StaminaData() {
			Init();
		}

		//シングルトンインスタンスを取得
		public static StaminaData GetInstance() {
			// Creates the instance on first call. Init is empty, so the instance carries no data
			// of its own.
			if(m_Instance == null) {
				m_Instance = new StaminaData();
			}
			return m_Instance;
		}

		//初期化処理
		private void Init() {
		}
		
		//-------------------------------------------------------------------------------
		//@brief	指定されたコースのキャラで挑戦するときにスタミナを減らす
		//-------------------------------------------------------------------------------
		public bool DownStamina(COURSE_TYPE course, PLAYER_CHARACTER chara) {
			// The cost comes from GetNeedStaminaNum: 0 for Cat01 on BEGINNER, 1 otherwise.
			int point = GetNeedStaminaNum(course, chara);

			return DownStamina(point);
		}
		
		//-------------------------------------------------------------------------------
		//@brief	スタミナを減らす（敵と戦うなど）
		//-------------------------------------------------------------------------------
		public bool DownStamina(int point) {			
			// Refill runs first, so points earned while idle can pay this cost.
			_RecalculationStamina();
			
			//負の値は禁止
			if(this._PData.CurrentStamina < point || point < 0) {
				// A refused spend leaves stamina and the base time untouched.
				return false;
			}
			
			// When stamina drops from full to below 4, the refill clock restarts now. While
			// stamina is full, _RecalculationStamina returns early and never advances
			// BaseStaminaTime. Example: at 4, spending 1 leaves 3, and the next point is due 900 s
			// from now.
			if(this._PData.CurrentStamina >= StaminaData._StaminaMAX && this._PData.CurrentStamina - point < StaminaData._StaminaMAX) {
				this._PData.BaseStaminaTime = System.DateTime.Now;
			}
			
			this._PData.CurrentStamina -= point; 
			
			return true;
		}
		
		//-------------------------------------------------------------------------------
		//@brief	スタミナを増やす（特定のアイテムの使用）
		//-------------------------------------------------------------------------------
		public bool UpStamina(int point) {			
			_RecalculationStamina();
			
			// Nothing clamps the result here, so stamina can exceed 4, e.g. 3 plus a purchase of 4
			// gives 7. While at or above 4, time-based refill stops.
			this._PData.CurrentStamina += point;
			
			return true;
		}
		
		//-------------------------------------------------------------------------------
		//@brief	スタミナサービス適用（一日一回ツイートで得られる、アプリ内課金でスタミナを得る）
		//-------------------------------------------------------------------------------
		public bool UpStaminaService(SERVICE_TYPE type) {			
			_RecalculationStamina();

			//適用可能かを判定
			if(!CheckStaminaService(type)) {
				return false;
			}

			//----------------------------
			//スタミナサービス
			switch(type) {
				case SERVICE_TYPE.DAILY_TWEET:
					UpStamina(StaminaData.UpPointByTweet);
					// The claim time is what CheckStaminaService compares against today's date,
					// which allows one tweet bonus per calendar day.
					this._PData.StaminaServiceTime = System.DateTime.Now;
					break;
				case SERVICE_TYPE.IAP:
					// Purchases record no time, so only the not-full check limits them.
					UpStamina(StaminaData.UpPointByPurchase);
					break;
			}
			return true;
		}
		
		//-------------------------------------------------------------------------------
		//@brief	指定したスタミナサービスが適用可能か／利用時間を更新するか
		//-------------------------------------------------------------------------------
		public bool CheckStaminaService(SERVICE_TYPE type) {			
			_RecalculationStamina();
			
			if(type == SERVICE_TYPE.DAILY_TWEET) {
				//最大スタミナならスタミナサービスによるスタミナ増加不可
				if(this._PData.CurrentStamina >= StaminaData._StaminaMAX) {
					UnityEngine.Debug.Log("CheckStaminaService : Cannot use StaminaService");
					return false;
				}
			
				//ツイッター投稿ボーナスは一日に一回だけ受け取れる
				if(this._PData.StaminaServiceTime.Date < System.DateTime.Now.Date) {
					// Allowed when the last claim fell on an earlier local date. For example, a
					// claim at 23:59 yesterday allows another right after midnight.
					return true;
				}else {
					// A claim date in the future, e.g. after the clock moved back, is reset to
					// now. The bonus then opens again on the following date. Today's claim falls
					// through to the final false.
					if(this._PData.StaminaServiceTime.Date > System.DateTime.Now.Date) {
						this._PData.StaminaServiceTime = System.DateTime.Now;
					}
				}
			}
			
			//アプリ内課金
			if(type ==  SERVICE_TYPE.IAP) {
				//最大スタミナならスタミナサービスによるスタミナ増加不可
				if(this._PData.CurrentStamina >= StaminaData._StaminaMAX) {
					UnityEngine.Debug.Log("CheckStaminaService : Cannot use StaminaService");
					return false;
				}else {
					return true;
				}
			}
			
			// Reached for DAILY_TWEET already claimed today, and for NONE or NUM.
			UnityEngine.Debug.Log("CheckStaminaService : Cannot use StaminaService");
			return false;
		}
		
		//-------------------------------------------------------------------------------
		//@brief	挑戦に必要なスタミナを満たしてるかチェック
		//-------------------------------------------------------------------------------
		public bool StaminaCheckForChallenge(COURSE_TYPE course, PLAYER_CHARACTER chara) {
			// Refill is applied first, as in DownStamina, so stamina earned while idle counts.
			_RecalculationStamina();
			if(_PData.CurrentStamina >= GetNeedStaminaNum(course, chara)) {
				return true;
			}
			return false;
		}
		
		//-------------------------------------------------------------------------------
		//@brief	必要スタミナ取得
		//-------------------------------------------------------------------------------
		public int GetNeedStaminaNum(COURSE_TYPE course, PLAYER_CHARACTER chara) {
			// Only Cat01 on the BEGINNER course is free; every other pairing costs one point.
			if(course == COURSE_TYPE.BEGINNER && chara == PLAYER_CHARACTER.Cat01) {
				return 0;
			}
			return 1;
		}
		
		//-------------------------------------------------------------------------------
		//@brief	残りスタミナ回復時間
		//-------------------------------------------------------------------------------
		private TimeSpan _getTimeforRecoveryAllStamina() {
			_RecalculationStamina();
			
			if(_PData.CurrentStamina >= StaminaData._StaminaMAX) return TimeSpan.Zero;
			// Example: stamina 1 with 200 s since the base time gives (4-1)*900 = 2700, minus 200,
			// so 2500 s remain.
			int remain = ((StaminaData._StaminaMAX - _PData.CurrentStamina) * StaminaData._TimeforUpStamina); 
			TimeSpan time = DateTime.Now - _PData.BaseStaminaTime;
			remain -= (int)time.TotalSeconds;
	
			return TimeSpan.FromSeconds(remain);	
		}	
		
		//-------------------------------------------------------------------------------
		//@brief	次にスタミナ回復するまでの時間
		//-------------------------------------------------------------------------------
		private TimeSpan _getTimeforRecoveryNextStamina() {
			_RecalculationStamina();
			
			if(_PData.CurrentStamina >= StaminaData._StaminaMAX) return TimeSpan.Zero;
			// Recalculation has already moved the base time, so with stamina from 0 to 3 less than
			// 900 s have elapsed. Example: stamina 2 with 1000 s elapsed is granted 1 point and
			// the base moves 900 s, leaving 900 - 100 = 800 s.
			int remain = StaminaData._TimeforUpStamina; 
			TimeSpan time = DateTime.Now - _PData.BaseStaminaTime;
			remain -= (int)time.TotalSeconds;
	
			return TimeSpan.FromSeconds(remain);	
		}	
		
		//-------------------------------------------------------------------------------
		//@brief	前回の基準時間から見て、スタミナが更新されているべき数を再計算
		//-------------------------------------------------------------------------------
		private void _RecalculationStamina() {	
			//最大数なら回復しない
			if(_PData.CurrentStamina >= StaminaData._StaminaMAX) return;
	
			int revision = 0;
			
			//保存された時間から、どれだけの時間が経過したかを取得
			TimeSpan time = DateTime.Now - _PData.BaseStaminaTime;
			// A base time in the future, e.g. after a clock change, is reset to now instead of
			// producing a negative count. Any partial interval is dropped.
			if((int)time.TotalSeconds < 0) {
				_PData.BaseStaminaTime = System.DateTime.Now;
				return;
			}
			//前回の基準時間から、経過時間回復したスタミナの数を取得
			revision = (int)time.TotalSeconds / StaminaData._TimeforUpStamina;
			// Integer division drops the partial interval. For example, 1799 s gives 1 point, and
			// the leftover 899 s stay in the gap to the base time.
			if(revision <= 0) return;
			
			int oldStamina = _PData.CurrentStamina;
		
			//最大値より大きくなる場合クリップ
			if(_PData.CurrentStamina + revision > StaminaData._StaminaMAX) {
				// Clip to the maximum. The base time below then only advances by the points
				// actually granted.
				_PData.CurrentStamina = StaminaData._StaminaMAX;	
			}else if(_PData.CurrentStamina + revision < StaminaData._StaminaMIN) {
				//最小値より小さくなる場合クリップ
				_PData.CurrentStamina = StaminaData._StaminaMIN;
			}else {
				_PData.CurrentStamina += revision;	
			}
			
			Common.LogHelper.Log("Before _PData.BaseStaminaTime" + _PData.BaseStaminaTime);
			//時刻の更新幅
            double fSecAddVal = (_PData.CurrentStamina - oldStamina) * StaminaData._TimeforUpStamina;
             // The base advances by granted points times 900, so unclipped leftover seconds count
             // toward the next point. Example: stamina 1 with 2000 s elapsed gains 2 points, the
             // base moves 1800 s, and 200 s carry over. When clipped at full, the offset no longer
             // matters: refill stops, and DownStamina resets the base when stamina leaves full.
             _PData.BaseStaminaTime = _PData.BaseStaminaTime.AddSeconds(fSecAddVal);
			
			Common.LogHelper.Log("After _PData.BaseStaminaTime" + _PData.BaseStaminaTime);
		}
		
		//-------------------------------------------------------------------------------
		//@brief	プレイヤーデータの取得
		//-------------------------------------------------------------------------------
		private PlayerData _PData {
			// All stamina state is read from Cat01's player data, whichever character is passed to
			// the cost methods.
			get { return PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.Cat01); }
		}

		//スタミナ最大値
		public static int StaminaMAX {
			get { return StaminaData._StaminaMAX; }
		}

		#region CurrentMemberプロパティ
        /// <summary>現在のスタミナ</summary>
        public int CurrentStamina {
            get {
                // Reading this property applies any pending refill, so it can change the stored
                // stamina and BaseStaminaTime.
                _RecalculationStamina();

                return this._PData.CurrentStamina;
            }
        }

        #endregion // CurrentMember

        //すべてのスタミナが回復する時間
		public System.TimeSpan TimeforRecoveryAllStamina {
			get { return this._getTimeforRecoveryAllStamina(); }
		}
	
        //次のスタミナが回復する時間
		public System.TimeSpan TimeforRecoveryNextStamina {
			get { return this._getTimeforRecoveryNextStamina(); }
		}

		//スタミナ最小値
		public static int StaminaMIN {
			get { return StaminaData._StaminaMIN; }
		}
	};
}
