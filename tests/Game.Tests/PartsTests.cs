/*
 * Checks shared services: the save file and its backup, the music and sound channels, flicks,
 * multi-touch checks and buttons. The constructor resets the frame clock and destroys the audio
 * object, so each test reaches fresh channels through GetInstance. It also restores the default
 * flick sensitivity and resets the fighters; Dispose restores the sensitivity again and removes
 * the folder. Input is faked through the engine's mouse and touch state, and one step applies each
 * change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using static Lib.Audio;

namespace Game.Tests
{
	// The shared pieces the scenes rest on: the save file and its backup, the sound channels, flicks,
	// touches, and buttons pressed through the engine's mouse events.
	[Collection("Engine")]
	public class PartsTests : IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();

		public PartsTests()
		{
			Frames.Reset();
			Lib.Audio.DestroyInstance();
			Common.Flick.CurrentFlickSensitivityLevel = Common.Flick.DefaultFlickSensitivityLevel;
			DataRulesTests.FreshFighters();
		}

		public void Dispose()
		{
			Common.Flick.CurrentFlickSensitivityLevel = Common.Flick.DefaultFlickSensitivityLevel;
			m_Folder.Dispose();
		}

		/// <summary>
		/// Read through the singleton each time, so the instance created after DestroyInstance is
		/// the one used.
		/// </summary>
		static Lib.Audio Audio { get { return Lib.Audio.GetInstance().GetComponent<Lib.Audio>(); } }
		static AudioSource[] Sources { get { return Audio.GetComponents<AudioSource>(); } }	// BGM CH0-1, then SE CH0-7, SP_CH0-1

		[Fact]
		public void AMissingOrEmptyMainSaveIsRestoredFromTheBackupAndBothEmptyLoadNothing()
		{
			// The main save and its backup, both in the test folder.
			string main = Path.Combine(m_Folder.Dir, "XmlData.bin"), backup = Path.Combine(m_Folder.Dir, "XmlBackUp.bin");
			var cat = PlayerData.GetInstance(PLAYER_CHARACTER.Cat01);
			cat.Exp = 500;
			// The save writes both files, so deleting the main one leaves the backup holding Exp
			// 500.
			cat.PlayerDataSave();
			File.Delete(main);
			DataRulesTests.FreshFighters();
			SaveLoadManager.GetInstance().Load();
			Assert.Equal(500, PlayerData.GetInstance(PLAYER_CHARACTER.Cat01).Exp);
			// Loading from the backup also rewrote the main file with the backup's contents.
			Assert.Equal(File.ReadAllText(backup), File.ReadAllText(main));	// the main file written again

			File.WriteAllText(main, "");
			DataRulesTests.FreshFighters();
			SaveLoadManager.GetInstance().Load();
			Assert.Equal(500, PlayerData.GetInstance(PLAYER_CHARACTER.Cat01).Exp);
			Assert.NotEqual("", File.ReadAllText(main));

			File.WriteAllText(main, "");
			File.WriteAllText(backup, "");
			DataRulesTests.FreshFighters();
			SaveLoadManager.GetInstance().Load();
			// With both files empty the load still counts as done, keeps the fresh values and
			// leaves the main file empty.
			Assert.True(SaveLoadManager.GetInstance().IsLoaded());
			Assert.Equal(0, PlayerData.GetInstance(PLAYER_CHARACTER.Cat01).Exp);
			Assert.Equal("", File.ReadAllText(main));
		}

		[Fact]
		public void MusicFadesInAndOutUnderTheMasterVolumeOnTheFirstFreeChannel()
		{
			var audio = Audio;
			audio.RegistBGM(1, "home", "BGM/HomeBGM");
			audio.BGMMasterVolume = 0.5f;
			// Judging by the frames below, this option fades in over 60 frames and out over 60
			// frames.
			var fade = stOption.BGMDefault(true);
			fade.m_Volume = 0.8f;
			// The option's 0.8 times the master 0.5 gives a target of 0.4. All takes the first
			// free channel, CH0, starting from 0.
			Assert.True(audio.PlayBGM(1, eBGMChannel.All, fade));
			var ch0 = Sources[0];
			Assert.True(ch0.isPlaying && ch0.loop);
			Assert.Equal(0f, ch0.volume);
			Frames.Run(30);
			// Half way through the fade-in the volume is 0.2.
			Assert.Equal(0.2f, ch0.volume, 2);
			Assert.True(audio.ChangeBGMVolume(eBGMChannel.CH0, 1f));	// not in Play yet: no change
			Frames.Run(31);
			Assert.Equal(eState.Play, audio.GetBGMState(eBGMChannel.CH0));
			Assert.Equal(0.4f, ch0.volume, 3);

			var atOnce = stOption.SEDefault(true);
			atOnce.m_Volume = 0.8f;
			// The same music, by name, goes to the next free channel, CH1.
			Assert.True(audio.PlayBGM("home", eBGMChannel.All, atOnce));
			Assert.Equal(0.8f, Sources[1].volume);	// no fade: the option's volume without the master
			// Both channels are busy, so All finds no room.
			Assert.False(audio.PlayBGM(1, eBGMChannel.All, fade));	// both channels busy
			Assert.False(audio.PlayBGM(2, eBGMChannel.CH1, fade));	// no such music
			Assert.True(Sources[1].isPlaying);

			audio.StopBGM(eBGMChannel.All);
			// Stopping All ends CH1 at once, while CH0 fades down through 0.2 at 30 frames and
			// stops by 61.
			Assert.False(Sources[1].isPlaying);	// no fade-out time: stopped at once
			Frames.Run(30);
			Assert.True(ch0.isPlaying);
			Assert.Equal(0.2f, ch0.volume, 2);
			Frames.Run(31);
			Assert.False(ch0.isPlaying);
			Assert.Equal(0f, ch0.volume);
			Assert.Equal(eState.Stop, audio.GetBGMState(eBGMChannel.All));
			audio.PauseBGM(eBGMChannel.All);	// stopped channels stay stopped: a resume plays no old track
			audio.ResumeBGM(eBGMChannel.All);
			Assert.DoesNotContain(Sources, s => s.isPlaying);
		}

		[Fact]
		public void SoundEffectsFillTheEightFreeChannelsOnlyAndMuteHoldsThroughPlays()
		{
			var audio = Audio;
			audio.RegistSE(5, null, "SE/Common/Common00");
			// This sound is registered under a name and played by that name below.
			audio.RegistSE(-1, "Cancel", "SE/Common/Common01");
			// Mute is set before any play and applies to every source that plays afterwards.
			audio.mute = true;
			// The eight sound channels are sources 2 to 9, so eight plays fill them.
			for (int i = 0; i < 8; i++) Assert.True(audio.PlaySE(5, eSEChannel.All, stOption.SEDefault()));
			Assert.False(audio.PlaySE("Cancel", eSEChannel.All, stOption.SEDefault()));
			// The special channel SP_CH0 is source 10, outside the eight that All uses.
			Assert.True(audio.PlaySE("Cancel", eSEChannel.SP_CH0, stOption.SEDefault()));
			Assert.Equal("Common01", Sources[10].clip.name);
			// Sources 2 to 10 play muted, and SP_CH1 at index 11 stays free.
			Assert.True(Sources.Skip(2).Take(9).All(s => s.isPlaying && s.mute));
			Assert.False(Sources[11].isPlaying);

			audio.StopSE(eSEChannel.All);
			audio.PauseSE(eSEChannel.All);	// stopped channels stay stopped: a resume replays nothing
			audio.ResumeSE(eSEChannel.All);
			Assert.DoesNotContain(Sources, s => s.isPlaying);
			audio.mute = false;
			Assert.DoesNotContain(Sources, s => s.mute);
			Assert.True(audio.UnregistSE(5));
			// A second unregister fails because the id is already gone.
			Assert.False(audio.UnregistSE(5));
			Assert.False(audio.PlaySE(5, eSEChannel.All, stOption.SEDefault()));
			Assert.True(audio.PlaySE("Cancel", eSEChannel.All, stOption.SEDefault()));
			// Every channel is free again, so the next play takes source 2.
			Assert.True(Sources[2].isPlaying);	// the first free channel again
		}

		[Fact]
		public void AFlickCountsOnlyFastAndFarEnoughForTheSensitivityAndTheFirstRuleInRangeWins()
		{
			Common.Flick.CurrentFlickSensitivityLevel = 0;	// 120 pixels at least
			var got = new List<string>();
			var flick = NewFlick(got);
			// 100 pixels is short of the 120 needed at this level, so only the 150-pixel drag
			// counts.
			Drag(0, 100);
			Drag(0, 150);
			Assert.Equal(new[] { "up" }, got);	// 360 degrees reaches the rule at 0 across the turn
			Drag(0, -150);
			Assert.Equal("down", got.Last());

			Input.PressMouse(new Vector3(300, 300, 0));
			Frames.Run(20);	// a third of a second: too slow
			// A 200-pixel drag over 20 frames is too slow, so nothing fires.
			Input.ReleaseMouse(new Vector3(300, 500, 0));
			Frames.Step();
			Input.PressMouse(new Vector3(300, 300, 0));
			Frames.Step();
			flick.enabledOnFlick = false;	// a press under way is dropped
			Frames.Step();
			flick.enabledOnFlick = true;
			Input.ReleaseMouse(new Vector3(300, 500, 0));
			Frames.Step();
			// Neither the slow drag nor the dropped press added a call, so the count is still 2.
			Assert.Equal(2, got.Count);

			Common.Flick.CurrentFlickSensitivityLevel = 4;	// 10 pixels: only flicks started later
			Drag(0, 50);
			Assert.Equal(2, got.Count);
			NewFlick(got);
			// The flick made after the change counts the 50-pixel drag, and the old flick still
			// ignores it, so one call is added.
			Drag(0, 50);
			Assert.Equal(3, got.Count);
		}

		/// <summary>
		/// Rules at 180 and 0 degrees, each with a callback under the same degree value; the step
		/// runs the flick's start-up.
		/// </summary>
		static Common.Flick NewFlick(List<string> got)
		{
			var flick = new GameObject("Flick").AddComponent<Common.Flick>();
			flick.rules = new[] { new Common.FlickCallBackRule { deg = 180 }, new Common.FlickCallBackRule { deg = 0 } };
			flick.SetCallback(180, () => got.Add("down"));
			flick.SetCallback(0, () => got.Add("up"));
			Frames.Step();
			return flick;
		}

		/// <summary>
		/// Press and release are one frame apart, which is fast enough to count as a flick.
		/// </summary>
		static void Drag(float dx, float dy)
		{
			Input.PressMouse(new Vector3(300, 300, 0));
			Frames.Step();
			Input.ReleaseMouse(new Vector3(300 + dx, 300 + dy, 0));
			Frames.Step();
		}

		[Fact]
		public void TouchesOverAColliderAreOKWithOneFingerNGWithTwoResetWithThreeAndNothingIfOneIsOutside()
		{
			new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
			var col = new GameObject("Pad").AddComponent<BoxCollider2D>();
			// On a 720 by 1280 screen, (360, 640) is the centre, where the pad at the origin lies,
			// and 600 is off the pad.
			Vector2 on = new Vector2(360, 640), off = new Vector2(600, 640);
			Assert.Equal(Common.InputCheck.eType.OK, Fingers(col, on));
			Assert.Equal(Common.InputCheck.eType.None, Fingers(col, off));
			// With no collider, a touch anywhere counts.
			Assert.Equal(Common.InputCheck.eType.OK, Fingers(null, off));
			Assert.Equal(Common.InputCheck.eType.NG, Fingers(col, on, on));
			Assert.Equal(Common.InputCheck.eType.None, Fingers(col, on, off));
			// Three fingers give Reset, but one finger off the pad gives None whatever the count.
			Assert.Equal(Common.InputCheck.eType.Reset, Fingers(col, on, on, on));
			Assert.Equal(Common.InputCheck.eType.None, Fingers(col, on, on, off));
		}

		// The fingers on the screen in one frame, the last one lifted.
		static Common.InputCheck.eType Fingers(Collider2D col, params Vector2[] at)
		{
			// Every finger but the last is stationary, and the last is lifted in this frame.
			Input.SetTouches(at.Select((p, i) => new Touch { position = p, phase = i == at.Length - 1 ? TouchPhase.Ended : TouchPhase.Stationary }).ToArray());
			Frames.Step();
			return Common.InputCheck.GetInput(col);
		}

		[Fact]
		public void AButtonShowsItsPushedImageAndCallsBackWithItsIdOnlyWhenReleasedOverIt()
		{
			new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
			var button = BattleWorld.Button("Btn", 7).GetComponent<UI.Button>();
			var ids = new List<int>();
			button.pushedCallback = id => ids.Add(id);
			var pushed = button.transform.Find("Pushed Button").GetComponent<SpriteRenderer>();
			var normal = button.transform.Find("Default Button").GetComponent<SpriteRenderer>();
			Vector3 on = new Vector3(360, 640, 0), off = new Vector3(600, 640, 0);

			Input.PressMouse(on);
			Frames.Step();
			Assert.True(pushed.enabled && !normal.enabled);
			Input.mousePosition = off;
			Frames.Step();
			// Sliding off while pressed shows the normal image again.
			Assert.True(normal.enabled && !pushed.enabled);
			Input.ReleaseMouse(off);
			Frames.Step();
			// A release off the button calls nothing.
			Assert.Empty(ids);

			Input.PressMouse(on);
			Frames.Step();
			Input.mousePosition = off;
			Frames.Step();
			Input.mousePosition = on;	// back in before release: it still counts
			Frames.Step();
			Assert.True(pushed.enabled);
			Input.ReleaseMouse(on);
			Frames.Step();
			// Returning over the button before release counts, and the callback gets the id 7 the
			// button was made with.
			Assert.Equal(new[] { 7 }, ids);
			Assert.True(normal.enabled && !pushed.enabled);

			button.touchable = false;
			Input.PressMouse(on);
			Frames.Step();
			// An untouchable button shows no pushed image and adds no call.
			Assert.False(pushed.enabled);
			Input.ReleaseMouse(on);
			Frames.Step();
			Assert.Single(ids);
		}
	}
}
