/*
 * Lazily created single instance that holds the current stage number: StartGame resets it to 1,
 * GoNextStage adds one, and GetStageNum reads it.
 */
using UnityEngine;
using Common;

namespace Data
{
	//----------------------------------------------------------
	public class GameData
	{
		public int StageNum{ get; set; }

        public static GameData GetInstance()
        {
			// Created on first request; the private constructor leaves GetInstance as the way to
			// obtain one.
			if( m_Instance == null )
            {
                m_Instance = new GameData();
			}
			return m_Instance;
		}

        public static GameData m_Instance = null;
		
		
		/// <summary>
		/// Starts at 1 even before StartGame is called.
		/// </summary>
		private int _StageNum = 1;
		
		//----------------------------------------------------------
        private GameData()
        {
			Init();
		}
		
		//----------------------------------------------------------
        private void Init()
        {
		}
		
        //----------------------------------------------------------
        public void StartGame()
        {
			_StageNum = 1;
		}
		
		//----------------------------------------------------------
        public void GoNextStage()
        {
			_StageNum++;
		}
		
		//----------------------------------------------------------
        public int GetStageNum()
        {
			return _StageNum;
		}
	}
}
