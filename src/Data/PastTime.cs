/*
 * Holds one race result, stored either as a time split into minutes, seconds and milliseconds or
 * as one of four outcome flags, plus whether anything has been set. Setting any flag true clears
 * the other three and zeroes the time, so at most one flag is true at once. Every setter marks the
 * record as set, and only Reset clears that mark. Time can be read or written as whole
 * milliseconds or as float seconds, capped at 99 minutes, and timeStr shows either the flag text
 * or mm:ss.fff.
 */
using System;

namespace Data
{
	#region PastTime
	// 過去記録データ
	public class PastTime
	{
		// バリデーションセットが完了しているか
		private bool		m_bSet;
		
		// 通常のタイム変数
		private int			m_Minute;
		private int			m_Second;
		private int			m_MilliSecond;
		
		// 押し間違い変数
		private bool		m_bFlying;
		private bool		m_bWrong;
		private bool		m_bTimeOver;
		
		// コミュニケーションスタンプが有効だったか？
		private bool		m_bCommunication;
		
		public PastTime()
		{
		}
		
		// 初期化
		public void Reset()
		{
			m_bSet = false;
			m_Minute = 0;
			m_Second = 0;
			m_MilliSecond = 0;
			m_bFlying = false;
			m_bWrong = false;
			m_bTimeOver = false;
			m_bCommunication = false;
		}
		
		// セットされているかを取得
		public bool isSet
		{
			get{ return m_bSet; }
		}
		
		// ファールかどうかを調べる
		public bool foul
		{
			get
			{
				if(flying) return true;
				if(wrong) return true;
				if(timeOver) return true;
				return false;
			}
		}
		
		// フライングかどうか
		public bool flying
		{
			get{ return m_bFlying; }
			// Setting false changes only this flag, but it still marks the record as set.
			set{ m_bFlying = value; if(m_bFlying){ m_bWrong = false; m_bTimeOver = false; m_bCommunication = false; m_Minute = 0; m_Second = 0; m_MilliSecond = 0; } m_bSet = true; }
		}
		
		// 押し間違いかどうか
		public bool wrong
		{
			get{ return m_bWrong; }
			set{ m_bWrong = value; if(m_bWrong){ m_bFlying = false; m_bTimeOver = false; m_bCommunication = false; m_Minute = 0; m_Second = 0; m_MilliSecond = 0; } m_bSet = true; }
		}
		
		// 時間切れかどうか
		public bool timeOver
		{
			get{ return m_bTimeOver; }
			set{ m_bTimeOver = value; if(m_bTimeOver){ m_bFlying = false; m_bWrong = false; m_bCommunication = false; m_Minute = 0; m_Second = 0; m_MilliSecond = 0; } m_bSet = true; }
		}
		
		// コミュニケーションスタンプ攻略１位かどうか
		public bool communication
		{
			get{ return m_bCommunication; }
			set{ m_bCommunication = value; if(m_bCommunication){ m_bFlying = false; m_bWrong = false; m_bTimeOver = false; m_Minute = 0; m_Second = 0; m_MilliSecond = 0; } m_bSet = true; }
		}
		
		// PastTimeデータを上書きする
		public PastTime pastTime
		{
			set
			{
				// Copies the flags one at a time; since each setter clears the others only when
				// true, the result matches a source with at most one flag. The copy is marked set
				// even if the source was not.
				flying = value.flying;
				wrong = value.wrong;
				timeOver = value.timeOver;
				communication = value.communication;
				
				intTime = value.intTime;

				m_bSet = true;
			}
		}
		
		// 分取得
		public int minute
		{
		   	get{ return m_Minute; }
		   	set{ m_Minute = value; if(m_Minute > 99) m_Minute = 99; m_bSet = true; }
		}
		
		// 秒取得
		public int second
		{
		   	get{ return m_Second; }
		   	set{ m_Second = value; if(m_Second > 59) m_Second = 59; m_bSet = true; }
		}
		
		// ミリ秒取得
		public int milliSecond
		{
			get{ return m_MilliSecond; }
			set{ m_MilliSecond = value; if(m_MilliSecond > 999) m_MilliSecond = 999; m_bSet = true; }
		}
		
		// タイムを(Milli秒)・int型で取得
		public int intTime
		{
			get
			{
				// For example, 1 minute, 2 seconds and 345 ms give 60000 + 2000 + 345 = 62345.
				return m_Minute * 60 * 1000 + m_Second * 1000 + m_MilliSecond;
			}
			set
			{
				// Reverses the getter: 62345 gives 1 minute, 2 seconds and 345 ms. Only the minute
				// is capped; seconds and milliseconds come from the uncapped division.
				m_Minute = (value / (60 * 1000));
				m_Second = (value - (m_Minute * 60 * 1000)) / 1000;
				m_MilliSecond = value - (m_Minute * 60 * 1000) - (m_Second * 1000);
				
		   		if(m_Minute > 99) m_Minute = 99;
				m_bSet = true;
			}
		}
		
		// タイムの最大値
		public static int intMaxTime
		{
			get
			{
				return 5999999;	// 99分59秒９９９
			}
		}

		// タイムを(秒)・float型で取得
		public float floatTime
		{
			get
			{
				return m_Minute * 60.0f + m_Second * 1.0f + m_MilliSecond * 0.001f;
			}
			set
			{
				// For example, 62.345 gives 1 minute and 2 seconds, and the 0.345 remainder
				// becomes 345 ms.
				m_Minute = (int)Math.Floor(value / 60.0f);
				m_Second = (int)Math.Floor(value - (m_Minute * 60.0f));
				// Rounds to the nearest millisecond. A value like 1.9996 gives 1000 ms, which is
				// carried over into the seconds, and 60 seconds into the minutes.
				m_MilliSecond = (int)((value - (m_Minute * 60.0f) - (m_Second * 1.0f)) * 1000 + 0.5f);
				if(m_MilliSecond > 999){ m_MilliSecond -= 1000; m_Second++; }
				if(m_Second > 59){ m_Second -= 60; m_Minute++; }
				
		   		if(m_Minute > 99) m_Minute = 99;
				m_bSet = true;
			}
		}
		
		// タイムの最大値
		public static float floatMaxTime
		{
			get
			{
				return 5999.999f;
			}
		}

		// タイムを文字列で取得する
		public string timeStr
		{
			get
			{
				if(m_bFlying == true) return "フライング";
				if(m_bWrong == true) return "押し間違い";
				if(m_bTimeOver == true) return "時間切れ";
				if(m_bCommunication == true) return "隠しスタンプ発見";
				// Zero-padded: 62345 ms shows as 01:02.345.
				return m_Minute.ToString("00") + ':' + m_Second.ToString("00") + '.' + m_MilliSecond.ToString("000");
			}
		}
	}
	#endregion
}
