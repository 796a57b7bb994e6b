// A plain stand-in for the asset-store event library UnionAssets.FLE: the event a data handler receives.
// The dispatcher interface is the game's own (src/UnionAssets/FLE/IDispatcher.cs).
namespace UnionAssets.FLE
{
	public class CEvent
	{
		public int id { get; private set; }
		public string name { get; private set; }
		public object data { get; private set; }
		public object dispatcher { get; private set; }
		public CEvent(int id, string name, object data, object dispatcher)
		{
			this.id = id; this.name = name; this.data = data; this.dispatcher = dispatcher;
		}
	}
}
