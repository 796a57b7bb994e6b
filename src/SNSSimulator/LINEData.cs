using Common;

namespace SNSSimulator
{
	public class LINEData
	{
		/// <summary>
		/// Created on the first GetInstance call and kept for the rest of the run.
		/// </summary>
		public static LINEData m_Instance = null;


		/// <summary>
		/// Holds one slot per handmade stamp, at index stamp minus ComicStart, so that range
		/// must span at most 10 values.
		/// </summary>
		public bool[] m_bComicFlag = new bool[(int)eStamp.ComicNum];


		private LINEData()
		{
			for( int i=0; i<(int)eStamp.ComicNum; i++ )
			{
				this.m_bComicFlag[i] = false;
			}
		}

		public static LINEData GetInstance()
		{
			if( m_Instance == null )
			{
				m_Instance = new LINEData();
			}
			return m_Instance;
		}


		public bool CheckComicFlag( eStamp stamp )
		{
			// Stamps outside the range read as false.
			if( (int)stamp < (int)eStamp.ComicStart || (int)stamp > (int)eStamp.ComicEnd )
			{
				return false;
			}
			int i = (int)stamp - (int)eStamp.ComicStart;
			return m_bComicFlag[i];
		}

		public bool SetComicFlag( eStamp stamp, bool tf )
		{
			// For an out-of-range stamp, nothing is stored and false is returned.
			if( (int)stamp < (int)eStamp.ComicStart || (int)stamp > (int)eStamp.ComicEnd )
			{
				return false;
			}
			int i = (int)stamp - (int)eStamp.ComicStart;
			m_bComicFlag[i] = tf;
			return true;
		}
	}
}
