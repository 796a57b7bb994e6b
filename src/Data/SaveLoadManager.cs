/*
 * Keeps one SaveData in memory and moves it to and from disk through Lib.XmlSaveLoad. Load
 * replaces that data with the file's, when a file is read, and pushes its mute, flick level, read
 * count and selected character out to audio, input, the info popup and PlayerDataManager. Save
 * first asks PlayerDataManager and ApplicationManager to update, then writes. SaveOption and
 * SaveSelectedChara copy the live settings in before saving. The properties at the end read and
 * write the in-memory data only.
 */
namespace Data
{
	// セーブデータ（Lib.XmlSaveLoad で暗号化して persistentDataPath に保存、バックアップ付き）
	public class SaveLoadManager
	{
		// ファイルに書く中身（XmlSerializer のため public）
		public class SaveData
		{
			public int appVer;
			public int saveVer;
			public PlayerDataForSave PlayerData;
			public PlayerDataForSave AnotherPlayerData_Fox01;
			public PlayerDataForSave AnotherPlayerData_Cow01;
			public PlayerDataForSave AnotherPlayerData_Penguin01;
			// オプション
			public bool mute;
			/// <summary>
			/// XmlSerializer builds SaveData with its constructor, so a file that lacks this
			/// element keeps this default level.
			/// </summary>
			public int flickSensitivityLevel = Common.Flick.DefaultFlickSensitivityLevel;
			public int alreadyReadNum;
			// 選択中のキャラ
			public PLAYER_CHARACTER selectedChara = PLAYER_CHARACTER.Cat01;
		}

		private static SaveLoadManager m_Instance = null;
		/// <summary>
		/// A fresh SaveData holds null player data, so the player-data properties return null until
		/// Load or a setter fills them.
		/// </summary>
		private SaveData m_Data = new SaveData();
		private bool m_bLoaded = false;

		private SaveLoadManager()
		{
		}

		public static SaveLoadManager GetInstance()
		{
			if(m_Instance == null) m_Instance = new SaveLoadManager();
			return m_Instance;
		}

		public bool IsLoaded()
		{
			return m_bLoaded;
		}

		// ファイルが無ければ各キャラは初期データのまま
		public void Load()
		{
			SaveData data = (SaveData)new Lib.XmlSaveLoad().Load(typeof(SaveData));
			if(data != null)
			{
				// m_Data is replaced before PlayerDataManager.UpdateLoad runs, so anything read
				// through this manager during that call sees the file's data.
				m_Data = data;
				PlayerDataManager.UpdateLoad();
				Lib.Audio.GetInstance().GetComponent<Lib.Audio>().mute = data.mute;
				Common.Flick.CurrentFlickSensitivityLevel = data.flickSensitivityLevel;
				TALNOVIO.InfoPopup.InformationControl.AlreadyReadNum = data.alreadyReadNum;
				PlayerDataManager.ChangePlayerCharater(data.selectedChara);
			}
			// Set even when no file was read, so IsLoaded means Load has run, not that saved data
			// was found.
			m_bLoaded = true;
		}

		public void Save()
		{
			// Both updates run before the write, so anything they put into m_Data reaches the
			// file.
			PlayerDataManager.UpdateSave();
			ApplicationManager.GetInstance().UpdateSave();
			new Lib.XmlSaveLoad().Save(m_Data, typeof(SaveData));
		}

		public void SaveOption()
		{
			// Copies the live option values back so the file keeps what the player changed.
			m_Data.mute = Lib.Audio.GetInstance().GetComponent<Lib.Audio>().mute;
			m_Data.flickSensitivityLevel = Common.Flick.CurrentFlickSensitivityLevel;
			m_Data.alreadyReadNum = TALNOVIO.InfoPopup.InformationControl.AlreadyReadNum;
			Save();
		}

		public void SaveSelectedChara()
		{
			m_Data.selectedChara = PlayerDataManager.GetCurrentPlayerCharacter();
			Save();
		}

		/// <summary>
		/// These properties pass straight through to m_Data; a change reaches disk only on the next
		/// Save.
		/// </summary>
		public int appVer
		{
			get { return m_Data.appVer; }
			set { m_Data.appVer = value; }
		}

		public int saveVer
		{
			get { return m_Data.saveVer; }
			set { m_Data.saveVer = value; }
		}

		public PlayerDataForSave PlayerData
		{
			get { return m_Data.PlayerData; }
			set { m_Data.PlayerData = value; }
		}

		public PlayerDataForSave AnotherPlayerData_Fox01
		{
			get { return m_Data.AnotherPlayerData_Fox01; }
			set { m_Data.AnotherPlayerData_Fox01 = value; }
		}

		public PlayerDataForSave AnotherPlayerData_Cow01
		{
			get { return m_Data.AnotherPlayerData_Cow01; }
			set { m_Data.AnotherPlayerData_Cow01 = value; }
		}

		public PlayerDataForSave AnotherPlayerData_Penguin01
		{
			get { return m_Data.AnotherPlayerData_Penguin01; }
			set { m_Data.AnotherPlayerData_Penguin01 = value; }
		}
	}
}
