using Common;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	// The stand-in engine is one static world: tests that run frames share it, so they run one at a time.
	[CollectionDefinition("Engine", DisableParallelization = true)]
	public class EngineCollection { }

	[Collection("Engine")]
	public class EngineTests
	{
		public EngineTests() { Frames.Reset(); }

		[Fact]
		public void AlarmExpiresAfterItsTimeFrameByFrame()
		{
			var alarm = new GameObject("Alarm").AddComponent<Alarm>();
			Assert.True(alarm.Set("round", 0.5f));
			Frames.Run(20);
			Assert.True(alarm.IsRest("round"));
			Frames.Run(15);
			Assert.False(alarm.IsRest("round"));
		}
	}
}
