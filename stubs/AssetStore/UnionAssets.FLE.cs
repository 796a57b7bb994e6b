// A plain stand-in for the asset-store event library UnionAssets.FLE: the event a data handler receives.
// The dispatcher interface is the game's own (src/UnionAssets/FLE/IDispatcher.cs).
namespace UnionAssets.FLE
{
	public class CEvent { }
}
