/*
 * Serializable per-actor stat block that Unity can show in an inspector. Set overwrites the SNS id
 * and four combat values, IncrementDownCount moves the per-round and whole-match down counts
 * together, and ResetRoundData clears the per-round values between rounds.
 */
namespace Actor
{
    [System.Serializable]
    public class ActorParam
    {
        /// <summary>
        /// Bounds for StandUpGuage; nothing in this class clamps the field to them.
        /// </summary>
        public const float StandUpGuageMin = 0.0f;              //!< 起き上がりゲージの最小値
        public const float StandUpGuageMax = 100.0f;            //!< 起き上がりゲージの最大値

        public SNSSimulator.eID SNSCharacter = SNSSimulator.eID.None;           //!< 自身のLINEキャラ
        public SNSSimulator.eID SNSSupporter = SNSSimulator.eID.None;           //!< 味方のLINEキャラ
				
		public int HitPoint = 100;			                //!< ヒットポイント (HP相当)
		public int AttackPoint = 1;                         //!< アタックポイント
		public int DefencePoint;                            //!< ディフェンスポイント
		public int Stamina;                                 //!< スタミナ
        public int SPGuage;                                 //!< Special Guage (HP0時使用)
		public int HateGuage;                               //!< Hate Guage

        public float StandUpGuage;                          //!< ダウン時起き上がりゲージ
		
		public int HyperArmorPoint;                         //!< スタンダウン耐性ポイント
        public int GuardPer;                                //!< ガード率
        public float MoveSpeed = 1.0f;                      //!< 移動速度

		public bool IsMuteki = true;										//!< 無敵状態か
        public bool IsWin = false;                                          //!< 勝利中か
		public bool IsCounterOK = false;									//!< カウンターポイント通過時に立つフラグ。被弾時、被Ex時にリセット
		public int DownCountOnRound = 0;									//!< ラウンド毎のダウンカウンタ
		public int TotalDownCount = 0;										//!< 試合通してのダウンカウンタ

        /// <summary>
        /// パラメータを設定
        /// </summary>
		public void Set(SNSSimulator.eID _SNSCharacter, int _HitPoint, int _AttackPoint, int _DefencePoint, int _GuardPer)
		{
            // SNSSupporter, stamina, the gauges and the flags keep their current values.
            SNSCharacter = _SNSCharacter;
			HitPoint = _HitPoint;
			AttackPoint = _AttackPoint;
			DefencePoint = _DefencePoint;
            GuardPer = _GuardPer;
		}

		/// <summary>
		/// ダウンカウンタ加算
		/// </summary>
		public void IncrementDownCount()
		{
			// Both counters move together. After two downs in round one, a reset, and one down in
			// round two, DownCountOnRound is 1 and TotalDownCount is 3.
			DownCountOnRound += 1;
			TotalDownCount += 1;
		}

		/// <summary>
		/// ラウンド情報を初期化
		/// </summary>
		public void ResetRoundData()
		{
			// TotalDownCount is left alone so it spans the whole match.
			DownCountOnRound = 0;
			HateGuage = 0;
		}

	}
}
