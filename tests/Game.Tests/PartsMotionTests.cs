/*
 * Checks components that change over frames or lay out values, mostly each on a bare GameObject.
 * Each test steps Frames and reads positions, alphas, colours, camera height, time scale and
 * alarms. The rest are plain objects checked by calls alone: the message splitter and the race
 * time. The constructor only resets the frame clock, and there is nothing to dispose.
 */
using Data;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	// The shared pieces that run over frames or lay out text: Extend.Trans moves, the blinking
	// typography, the app pause, the alert's line breaking and the race times.
	[Collection("Engine")]
	public class PartsMotionTests
	{
		/// <summary>
		/// The frame clock starts again for each test, so the frame counts below are counted from
		/// zero.
		/// </summary>
		public PartsMotionTests() { Frames.Reset(); }

		[Fact]
		public void TransMovesAnAxisAtItsSpeedAFrameStopsOnTheTargetHoldsWhilePausedAndForceQuitJumps()
		{
			var t = new GameObject("Element").AddComponent<Extend.Trans>();
			t.dstPosY = 1f;
			t.speedPosY = 0.3f;
			Frames.Step();
			// One frame at 0.3 a frame moves Y from 0 to 0.3.
			Assert.Equal(0.3f, t.posY, 3);
			t.Pause();
			Frames.Run(5);
			Assert.Equal(0.3f, t.posY, 3);
			t.Resume();
			// Paused frames do not count. The next three frames give 0.6, 0.9 and 1.2, and the
			// last is clamped to the target.
			Frames.Run(3);
			Assert.Equal(1f, t.posY);	// 1.2 snapped back onto the target
			Assert.False(t.isAnimated);

			t.dstPosX = -2f;
			t.speedPosX = -0.5f;
			t.dstScaleF = 3f;
			t.speedScaleF = 0.1f;
			Frames.Step();
			// The speed is negative towards a negative target, so one frame gives -0.5.
			Assert.Equal(-0.5f, t.posX, 3);
			Assert.Equal(1f, t.posY);	// the X target kept Y where it stood
			t.ForceQuit();
			// ForceQuit puts every axis with a target straight onto it, scale included, and ends
			// the animation.
			Assert.Equal(new Vector3(-2f, 1f, 0f), t.pos);
			Assert.Equal(new Vector3(3f, 3f, 3f), t.scale);
			Assert.False(t.isAnimated);

			t.dstPosY = 3f;
			t.speedPos = new Vector3(0.5f, 0.5f, 0.5f);	// X and Z already stand on their targets
			// Y goes from 1 to 3 at 0.5 a frame in four frames, so five frames end it.
			Frames.Run(5);
			Assert.Equal(new Vector3(-2f, 3f, 0f), t.pos);
			Assert.False(t.isAnimated);

			t.dstEulerRotX = 180f;	// past 90, where the engine reads X back folded
			t.speedEulerRotX = 10f;
			Frames.Run(11);
			// Rotation is compared by where the up vector points, since the Euler X read back is
			// folded. 11 frames at 10 degrees give 110.
			Assert.InRange(Vector3.Distance(Quaternion.Euler(110f, 0f, 0f) * Vector3.up, t.transform.localRotation * Vector3.up), 0f, 1e-3f);
			Frames.Run(7);
			// Seven more frames reach 180, where up points down, and the animation is over.
			Assert.InRange(Vector3.Distance(-Vector3.up, t.transform.localRotation * Vector3.up), 0f, 1e-3f);
			Assert.False(t.isAnimated);
		}

		[Fact]
		public void AFadeTowardsTheColourAlreadyShownEndsAtOnce()
		{
			var rend = new GameObject("Fade", typeof(SpriteRenderer)).AddComponent<Extend.Rend>();
			rend.alpha = 1f;
			rend.dstAlpha = 1f;
			rend.speedAlpha = 0.1f;
			Frames.Step();
			// With the alpha already at its target, the first frame ends the fade.
			Assert.False(rend.isAnimated);
		}

		[Fact]
		public void AZoomWhoseSizeIsAlreadyOnTargetEndsOnceTheHeightArrivesAndShakesWorkAgain()
		{
			var cam = new GameObject("Main Camera", typeof(Camera)).AddComponent<Common.CameraControl>();
			cam.GetComponent<Camera>().orthographicSize = 30f;	// SetZoom's size; the height is elsewhere
			cam.SetZoom();
			Frames.Run(60);
			// After 60 frames the zoom has ended with the camera at height 36.
			Assert.Equal(36f, cam.transform.position.y);
			Assert.False(cam.doZoom);
			cam.Shake(Common.CameraControl.SHAKE_TYPE.Hi);
			Frames.Step();
			// Shake moves the camera again after the zoom.
			Assert.NotEqual(36f, cam.transform.position.y);
		}

		[Fact]
		public void TypoBlinksOutToItsColourAndBackOnceUnlessLoopedAndStopRestoresTheColour()
		{
			var typo = new GameObject("Typo1-SP", typeof(MeshRenderer)).AddComponent<Draw.BlinkTypo>();
			var material = typo.GetComponent<MeshRenderer>().material;
			material.SetColor("_OutlineColor", Color.black);
			typo.BlinkColor = new Color32(255, 0, 0, 255);
			Frames.Step();
			// Here the blink is looped.
			typo.StartBlink(0.5f, true);
			Frames.Run(75);
			// After 75 frames the outline is part way through a second trip out.
			Assert.InRange(Outline(material).r, 0.3f, 0.7f);	// out, back, and out again
			typo.StopBlink();
			// StopBlink puts the outline back to the colour it had before the blink.
			Assert.Equal(Color.black, Outline(material));

			typo.StartBlink(0.5f, false);
			Frames.Run(15);
			// At 60 frames a second the outline is about half way after 15 frames out and about
			// half way again 30 frames later, on the way back.
			Assert.Equal(0.5f, Outline(material).r, 1);
			Frames.Run(30);
			Assert.Equal(0.5f, Outline(material).r, 1);	// on its way back
			Frames.Run(20);
			float end = Outline(material).r;
			// About 65 frames in, the outline is back near black.
			Assert.True(end < 0.1f);
			Frames.Run(30);
			Assert.Equal(end, Outline(material).r);	// not looped: it stays

			typo.StartBlink(0.5f, false);	// again: out and back as the first time
			Frames.Run(65);
			// A new blink starts over, so the same 65 frames bring it back near black.
			Assert.True(Outline(material).r < 0.1f);
		}

		[Fact]
		public void AGUITextScalesItsFontAndOffsetWithTheVisibleScreen()
		{
			var go = new GameObject("Label");
			var text = go.AddComponent<GUIText>();
			text.fontSize = 16;
			text.pixelOffset = new Vector2(10f, 20f);
			go.AddComponent<GUITextBehavior>();
			Frames.Step();	// 720 x 1280 shows 720 x 1200 of the 480 x 800 design
			// 720 over a design width of 480 is a factor of 1.5, so font size 16 becomes 24 and
			// offset (10, 20) becomes (15, 30).
			Assert.Equal(24, text.fontSize);
			Assert.Equal(new Vector2(15f, 30f), text.pixelOffset);
		}

		/// <summary>
		/// Reads the material property that the blink animates.
		/// </summary>
		static Color Outline(Material m) { return m.GetColor("_OutlineColor"); }

		[Fact]
		public void AnAppPauseFreezesScaledTimeAndResumeGivesBackTheScaleItHad()
		{
			var go = new GameObject("GameController", typeof(Common.PauseControl));
			var alarm = go.AddComponent<Common.Alarm>();
			Time.timeScale = 0.5f;
			// Both alarms get the same time, and only "held" is paused on the alarm itself.
			alarm.Set("round", 0.25f);
			alarm.Set("held", 0.25f);
			alarm.Pause("held");
			go.SendMessage("OnApplicationPause", true);
			Assert.Equal(0f, Time.timeScale);
			Frames.Run(60);
			// While the app is paused, 60 frames do not run the alarm out.
			Assert.True(alarm.IsRest("round"));
			go.SendMessage("OnApplicationPause", false);
			Assert.Equal(0.5f, Time.timeScale);
			Frames.Run(32);
			Assert.False(alarm.IsRest("round"));
			// After resuming, "round" runs out in 32 frames, while "held", paused on the alarm,
			// still has time left.
			Assert.True(alarm.IsRest("held"));
		}

		[Fact]
		public void AlertTextBreaksAtNewlinesAndTheWidthAndDropsWhatIsPastTheLastLine()
		{
			var msg = new Msg.MsgUnit();
			msg.SetMsg("ab\n\ncdefgh", 3, 10, 4);	// 2 pixels a character here: 5 to a line
			// "ab" and an empty line come from the two newlines. "cdefgh" is cut after five
			// characters, and the "h" would start a fourth line, so it is dropped.
			Assert.Equal(new[] { "ab", "", "cdefg" }, new[] { msg[0], msg[1], msg[2] });
			msg.SetMsg(null, 3, 10, 4);
			// Null text still leaves the requested three lines.
			Assert.Equal(3, msg.msgLine);
			msg.SetMsg("abcdefg", 0, 10, 4);	// at least one line
			Assert.Equal(1, msg.msgLine);
			// Zero lines asked for gives one line, cut after five characters.
			Assert.Equal("abcde", msg[0]);
		}

		[Fact]
		public void ARaceTimeSplitsIntoMinutesSecondsAndMillisecondsAndAFoulWipesItAndTheOtherFouls()
		{
			var time = new PastTime();
			time.floatTime = 125.034f;
			// 125.034 seconds is held as 125034 milliseconds, and the next line shows 2 minutes, 5
			// seconds and 34 ms.
			Assert.Equal(125034, time.intTime);
			Assert.Equal("02:05.034", time.timeStr);
			time.intTime = PastTime.intMaxTime + 60000;
			// Times past the maximum are shown as 99:59.999.
			Assert.Equal("99:59.999", time.timeStr);

			time.wrong = true;
			time.flying = true;
			// Setting flying clears the wrong flag and zeroes the time.
			Assert.False(time.wrong);
			Assert.Equal(0, time.intTime);
			Assert.Equal("フライング", time.timeStr);
			var copy = new PastTime();
			copy.intTime = 5000;
			copy.pastTime = time;
			Assert.True(copy.foul && copy.flying && copy.isSet);
			// Assigning pastTime copies the flying state and the zero time over the copy's own
			// 5000.
			Assert.Equal(0, copy.intTime);
		}
	}
}
