/*
 * Tests the save and load path. Each test gets its own empty save folder through TestFolder, and
 * the constructor clears the frame clock, the audio singleton and fighter data. Most tests set
 * values, save them, reset what is in memory, load, and check that the values come back. The file
 * checks are that XmlData.bin holds no plain XML, that XmlBackUp.bin is written beside it, and
 * that a load still works from the backup when the main file has been deleted.
 */
using System;
using System.IO;
using Data;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	// A test's own surroundings: a fresh save folder as Application.persistentDataPath and no web proxy
	// (a test may set one); both are given back and the folder removed when the test is done.
	sealed class TestFolder : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor body, so the outer values are captured
		/// here before the constructor overwrites them. Dispose writes them back.
		/// </summary>
		readonly string m_SavedPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
		readonly string m_Proxy = Environment.GetEnvironmentVariable("http_proxy");
		/// <summary>
		/// The "N" format gives 32 hex digits with no hyphens, so each instance gets its own folder
		/// name and no test reads another test's save.
		/// </summary>
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		public TestFolder()
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Dir);
			// Setting a variable to null removes it from the process. Requests then go direct
			// unless a test sets its own proxy.
			Environment.SetEnvironmentVariable("http_proxy", null);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_SavedPath);
			Environment.SetEnvironmentVariable("http_proxy", m_Proxy);
			// The folder only exists if something was saved, so it is checked first and then
			// deleted with everything in it.
			if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
		}
	}

	/// <summary>
	/// xUnit runs tests in one collection one after another. These tests share environment
	/// variables and static singletons, so they must not run in parallel.
	/// </summary>
	[Collection("Engine")]
	public class SaveDataTests : IDisposable
	{
		/// <summary>
		/// This initializer runs before the constructor, so the save path already points at the new
		/// folder when the singletons are reset.
		/// </summary>
		readonly TestFolder m_Folder = new TestFolder();

		public SaveDataTests()
		{
			Frames.Reset();
			Lib.Audio.DestroyInstance();
			DataRulesTests.FreshFighters();
		}

		public void Dispose()
		{
			// The flick level is a static that tests change, so it is put back before the next
			// test starts.
			Common.Flick.CurrentFlickSensitivityLevel = Common.Flick.DefaultFlickSensitivityLevel;
			m_Folder.Dispose();
		}

		static Lib.Audio Audio { get { return Lib.Audio.GetInstance().GetComponent<Lib.Audio>(); } }

		[Fact]
		public void ProgressAndOptionsSavedAreReadBackFromTheEncryptedFile()
		{
			var slm = SaveLoadManager.GetInstance();
			var cat = PlayerData.GetInstance(PLAYER_CHARACTER.Cat01);
			var baseTime = new DateTime(2020, 1, 2, 3, 4, 5);
			cat.Exp = 500;
			cat.SetGameStart(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01);
			cat.SetBattleResult(GAME_RESULT.WIN_KO, 0, 1);
			cat.CurrentStamina = 2;
			cat.BaseStaminaTime = baseTime;
			cat.PlayerDataSave();
			Audio.mute = true;
			// Level 1 differs from the default restored below, so the later assert can only pass
			// if the value was read from the file.
			Common.Flick.CurrentFlickSensitivityLevel = 1;
			slm.SaveOption();
			PlayerDataManager.ChangePlayerCharater(PLAYER_CHARACTER.Fox01);
			slm.SaveSelectedChara();

			string file = File.ReadAllText(Path.Combine(m_Folder.Dir, "XmlData.bin"));
			// A save file containing no '<' character shows that the XML was not stored as plain
			// text.
			Assert.DoesNotContain("<", file);
			// SaveSelectedChara runs after the other saves, and the backup file is expected to
			// exist once these saves have run.
			Assert.True(File.Exists(Path.Combine(m_Folder.Dir, "XmlBackUp.bin")));

			// Forget everything in memory, then read the file as the next run's title scene does.
			DataRulesTests.FreshFighters();
			// Mute and flick are set to values other than the saved ones, so the asserts after
			// Load prove the values came from disk.
			Audio.mute = false;
			Common.Flick.CurrentFlickSensitivityLevel = Common.Flick.DefaultFlickSensitivityLevel;
			slm.Load();

			cat = PlayerData.GetInstance(PLAYER_CHARACTER.Cat01);
			Assert.True(slm.IsLoaded());
			// The 500 that was assigned comes back as 578, so the value saved is the one left
			// after the start and win calls that follow the assignment.
			Assert.Equal(578, cat.Exp);
			Assert.Equal(1, cat.GetStageClearNum(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01));
			Assert.Equal(3, cat.GetStageStarNum(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01));
			Assert.Equal(2, cat.CurrentStamina);
			Assert.Equal(baseTime, cat.BaseStaminaTime);
			Assert.Equal(PLAYER_CHARACTER.Fox01, PlayerDataManager.GetCurrentPlayerCharacter());
			Assert.True(Audio.mute);
			Assert.Equal(1, Common.Flick.CurrentFlickSensitivityLevel);
		}

		[Fact]
		public void WithoutAVersionNameTheSaveIsStillWrittenAsVersionZero()
		{
			string version = PlayerSettings.bundleVersion;
			PlayerSettings.bundleVersion = "";	// as in the editor or a build other than Android
			// bundleVersion is static, so the finally block restores it even when an assert fails.
			try
			{
				SaveLoadManager.GetInstance().Save();
				Assert.Equal(0, SaveLoadManager.GetInstance().appVer);
				Assert.True(File.Exists(Path.Combine(m_Folder.Dir, "XmlData.bin")));
			}
			finally { PlayerSettings.bundleVersion = version; }
		}

		[Fact]
		public void TheSavedXmlReadsBackWholeAndFromTheBackupWhenTheMainFileIsGone()
		{
			var xml = new Lib.XmlSaveLoad();
			// 10203 is written as appVer and must be read back exactly as that text from the saved
			// file.
			xml.Save(new SaveLoadManager.SaveData { appVer = 10203 }, typeof(SaveLoadManager.SaveData));
			string text = xml.LoadXmlStr();
			Assert.EndsWith("</SaveData>", text);	// no padding left after the XML
			Assert.Equal("10203", xml.GetTagContent(text, "appVer"));
			// With the main file gone, LoadXmlStr must return the same text from XmlBackUp.bin.
			File.Delete(Path.Combine(m_Folder.Dir, "XmlData.bin"));
			Assert.Equal(text, xml.LoadXmlStr());
		}

		[Fact]
		public void WithoutASaveFileTheFightersKeepTheirFreshData()
		{
			var cat = PlayerData.GetInstance(PLAYER_CHARACTER.Cat01);
			// The folder is new and empty, so Load finds no file. It still reports loaded and
			// leaves the fresh values in place: Exp 0 and full stamina.
			SaveLoadManager.GetInstance().Load();
			Assert.True(SaveLoadManager.GetInstance().IsLoaded());
			Assert.Equal(0, cat.Exp);
			Assert.Equal(StaminaData.StaminaMAX, cat.CurrentStamina);
		}
	}
}
