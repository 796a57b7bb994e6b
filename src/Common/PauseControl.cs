/*
 * Freezes game time while the app is in the background by saving Time.timeScale and setting it to
 * 0, then restores the saved value on resume.
 */
using UnityEngine;

namespace Common
{
    /// <summary>
    // ポーズのコントロールクラス.
    /// </summary>
    public class PauseControl : MonoBehaviour 
    {
        private float timeScaleBackUp = 1;

        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                LogHelper.Log("applicationWillResignActive or onPause");
                // Saved so that a slowed or already stopped time scale comes back unchanged.
                this.timeScaleBackUp = Time.timeScale;
                Time.timeScale = 0;
            }
            else
            {
                LogHelper.Log("applicationDidBecomeActive or onResume");
                Time.timeScale = this.timeScaleBackUp;
            }
        }
    }
}
