/*
 * Holds the round counter and a clock; Reset and GoNextRound both set the clock back to 180.
 */
namespace BoxGame
{
	// ラウンド数と残り時間（1ラウンド180、3ラウンド目が最終）
	public class RoundData
	{
		public int RoundNum { get; private set; }
		public float RemainingTime;

		// 試合開始前（ラウンド0）に戻す
		public void Reset(){
			RoundNum = 0;
			RemainingTime = 180f;
		}

		// 次のラウンドへ進み、時計を戻す
		public void GoNextRound(){
			RoundNum++;
			RemainingTime = 180f;
		}
	}
}
