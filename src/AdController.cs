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
