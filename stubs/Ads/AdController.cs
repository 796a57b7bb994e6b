// A plain stand-in for the outside ad network's manager, the component of the scene object "ExternalAdManager":
// SceneBase starts it at the end of a scene's fade-in and stops it when the scene is left. It shows no ads.
using UnityEngine;

/// <summary>
/// The component of the scene object "ExternalAdManager": outside ads run from the end of a scene's fade-in
/// until the scene is left.
/// </summary>
public class AdController : MonoBehaviour
{
	public void StartAdManage()
	{
	}

	public void StopAdManage()
	{
	}
}
