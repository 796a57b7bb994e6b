using Xunit;

namespace Game.Tests
{
	// The stand-in engine is one static world: tests that run frames share it, so they run one at a time.
	[CollectionDefinition("Engine", DisableParallelization = true)]
	public class EngineCollection { }
}
