using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
#if UNITY_IPHONE
using UnityEngine.SocialPlatforms.GameCenter;
#else
#endif

namespace Lib
{
	public sealed class GameCenter
	{
		static public GameCenter m_Instance = null;
        IAchievement[]  m_AchievementList;
        IScore[]		m_LeaderboardList;

 	    uint    m_Flag;

        const uint FLAG_ACTIVATE    =0x00000001;
        const uint FLAG_SEND_LOGIN	=0x00000002;

        private GameCenter (){
        }

		static public GameCenter		GetInstance()
		{
			if( m_Instance == null )
			{
				m_Instance = new GameCenter();
			}
			return m_Instance;
		}

		public bool Activate()
		{
			return false;
		}
		
		public bool LogIn(Action<bool> callback)
		{
			return false;
		}

		public bool LogOut()
		{
			return false;
		}

		public bool DisplayAchievement()
		{
			return false;
		}

		public bool ReportAchievement(string achievementID, bool isOnlyDisp, Action<string, bool> callback)
		{
			return false;
		}

		public bool ReportIncAchievement(string achievementID, int add, Action<string, bool> callback)
		{
			return false;
		}

		public bool DisplayLeaderboard()
		{
			return false;
		}

		public bool ReportLeaderboard(string leaderboardID, Int64 scorePt, Action<string, Int64, bool> callback)
		{
			return false;
		}

		bool _LoadAchievement(Action<bool> callback)
		{
			return false;
		}

		bool _LoadLeaderboard(string leaderboardID, Action<bool> callback)
		{
			return false;
		}

		bool ChkFlag(uint flag)
		{
			return (m_Flag & flag)!= 0 ? true : false ;
		}

		void ClrFlag()
		{
			m_Flag = 0;
		}

		void SetFlag(uint flag)
		{
			m_Flag|=flag;
		}

		void ResFlag(uint flag)
		{
			m_Flag &= ~flag;
		}

		public bool activate{ get{ return ChkFlag(FLAG_ACTIVATE);} }
		public bool logInState{ get{ return false;} }
		public bool busy{ get{ if( ChkFlag(FLAG_SEND_LOGIN) ){return true;} return false;} }
        public IAchievement[]    achievementList    {  get{ return m_AchievementList;} }
        public IScore[]       leaderboardList    {  get{ return m_LeaderboardList;} } 
   }
}
