// A plain stand-in for Unity Ads (UnityEngine.Advertisements): the result of a shown video, all the game names.
namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
}
