/*
 * Keeps one shared record of game mode, convention and victory count, created on the first
 * GetInstance call; IsBossBattle reads the mode and convention.
 */
namespace Data
{
	// 試合の進み方・大会・勝利数
	public class RankData
	{
		public static RankData m_Instance = null;

		public eGameMode	gameMode	= eGameMode.World;
		public int			victoryNum	= 0;
		public eConvention	convention	= eConvention.Start;

		private RankData()
		{
		}

		public static RankData GetInstance()
		{
			if(m_Instance == null) m_Instance = new RankData();
			return m_Instance;
		}

		// サバイバルは毎回ボス戦、ワールドはボスのいる大会だけ
		public bool IsBossBattle()
		{
			if(gameMode == eGameMode.Survival) return true;
			// In World mode, only a convention whose boss entry is not None counts as a boss
			// battle.
			return AthleteList.GetEntryBoss(convention) != eAthlete.None;
		}
	}
}
