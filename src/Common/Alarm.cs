/*
 * Keeps a list of named countdown alarms. Each frame they count down by Time.deltaTime and are
 * removed once their time runs out, so callers poll IsRest to learn whether a name is still
 * counting. Set adds or restarts an alarm, Pause and Resume (and their All forms) toggle a
 * per-alarm flag that Update skips, and Reset clears every alarm. Because deltaTime is scaled,
 * alarms also stand still while Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アラームクラス.
/// </summary>
namespace Common
{
    /// <summary>
    /// アラーム.
    /// </summary>
    public class Alarm : MonoBehaviour {
        /// <summary>
        /// This is a value type, so every method copies an element out of the list, changes the
        /// copy and writes it back by index; without the write-back the change would be lost.
        /// </summary>
        private struct sElement
        {
            public string   name;       ///< アラームの名前.
            public float    restTime;   ///< アラームの時間(s).
			public bool 	bPause;		///< ポーズフラグ.
            public void			Reset()
            {
                name     = null;
                restTime = 0;
                bPause = false;
            }
        };
        /// <summary>
        /// Holds at most one entry per name, because Set reuses an existing entry before adding a
        /// new one.
        /// </summary>
        private List<sElement>  m_AlarmList = new List<sElement>();     ///< アラームリスト.
        private uint            m_Flag;                                 ///< 管理フラグ.

		public void	Update()
		{
			// Walks backwards so that RemoveAt does not shift entries that have not been visited
			// yet.
			for(int i=m_AlarmList.Count-1;i>=0;i--)
			{
				sElement alarm = m_AlarmList[i];
				if (alarm.bPause) continue;
				alarm.restTime -= Time.deltaTime;
				m_AlarmList[i] = alarm;

				// An alarm is dropped only once restTime goes below zero; e.g. Set("a", 1.0f) at
				// 60 fps (deltaTime ≈ 0.0167) is gone after about 60 frames, and IsRest("a") is
				// false from then on.
				if(alarm.restTime < 0)
				{
					//アラーム終了.
					alarm.restTime = 0;
					m_AlarmList.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public void Init()
		{
			Reset();
		}

        /// <summary>
        /// リセット.
        /// </summary>
        public void	Reset()
        {
            m_AlarmList.Clear();
        }

        /// <summary>
        /// 設定.
        /// </summary>
        /// <param name="idStr">ID.</param>
        /// <param name="second">リミット時間.</param>
        /// <returns>成功:TRUE.</returns>
		public bool		Set(string idStr, float second)
		{
			for(int i=0;i<m_AlarmList.Count;i++)
			{
                sElement alarm = m_AlarmList[i];
				if(idStr != alarm.name) continue;
				
				// Restarting keeps the current pause flag, so a paused alarm stays paused with its
				// new time.
				alarm.restTime = second;
				m_AlarmList[i] = alarm;
				return true;
			}
			
			//ないので作る.
			sElement element;
			element.name		= idStr;
			element.restTime	= second;
			element.bPause = false;
			m_AlarmList.Add(element);
			// Both paths return true; there is no failing case.
			return true;

		}

		/// <summary>
		/// アラーム中かどうか.
		/// </summary>
		/// <returns><c>true</c>, if rest was ised, <c>false</c> otherwise.</returns>
		/// <param name="idStr">Identifier string.</param>
		public bool		IsRest(string idStr)
		{
			for(int i=0;i<m_AlarmList.Count;i++)
			{
                sElement element = m_AlarmList[i];
				if(idStr != element.name) continue;
                // True while the entry exists, whether it is paused or counting.
                return true;
			}

			return false;
		}

		/// <summary>
		/// 一時中止.
		/// </summary>
		/// <param name="idStr">Identifier string.</param>
		public void	Pause(string idStr)
		{
			for(int i=0;i<m_AlarmList.Count;i++)
			{
                sElement element = m_AlarmList[i];
				if(idStr != element.name) continue;
				element.bPause = true;
				m_AlarmList[i] = element;
				// Stopping at the first match is enough because names are unique in the list.
				break;
			}
		}

		/// <summary>
		/// 全て中止.
		/// </summary>
		public void AllPause()
		{
			for(int i=0;i<m_AlarmList.Count;i++)
			{
                sElement element = m_AlarmList[i];
				element.bPause = true;
				m_AlarmList[i] = element;
			}
		}

		/// <summary>
		/// 再開.
		/// </summary>
		/// <param name="idStr">Identifier string.</param>
		public void Resume(string idStr)
		{
			for(int i=0;i<m_AlarmList.Count;i++)
			{
                sElement element = m_AlarmList[i];
				if(idStr != element.name) continue;
				element.bPause = false;
				m_AlarmList[i] = element;
				break;
			}
		}

		/// <summary>
		/// 全て再開.
		/// </summary>
		public void AllResume()
		{
			for(int i=0;i<m_AlarmList.Count;i++)
			{
                sElement element = m_AlarmList[i];
				element.bPause = false;
				m_AlarmList[i] = element;
			}
		}

        /// <summary>
        /// フラグの確認.
        /// </summary>
        /// <param name="flag">調べたいチェックフラグ.</param>
        /// <returns>0:無し, その他:有り.</returns>
        private bool    ChkFlag(uint flag)
        {
            // Nonzero if any bit of flag is set; e.g. m_Flag 0b0101 with flag 0b0100 gives true.
            return (m_Flag & flag) != 0 ? true : false;
        }

        /// <summary>
        /// フラグのクリア.
        /// </summary>
        private void    ClrFlag()
        {
            m_Flag = 0;
        }

        /// <summary>
        /// フラグをセット.
        /// </summary>
        /// <param name="flag">セットするフラグ.</param>
        private void    SetFlag(uint flag)
        {
            m_Flag |= flag;
        }

        /// <summary>
        /// フラグをリセット.
        /// </summary>
        /// <param name="flag">リセットするフラグ.</param>
        private void    ResFlag(uint flag)
        {
            // Clears only the given bits; e.g. 0b0111 with flag 0b0010 leaves 0b0101.
            m_Flag &= ~flag;
        }
	}
}
