/*
 * Pauses and resumes every live BoxBattlePauser together through static state, and offers a
 * give-up dialog while paused. Pause switches off each instance's enabled child Behaviours and
 * remembers them. When a BoxBattleScene sits on the same object, Pause also sets Time.timeScale to
 * zero, plays a sound and opens a yes/no dialog whose answer reaches dialogCB. Resume re-enables
 * the remembered Behaviours and restores the saved time scale. The Escape key starts a pause;
 * resuming comes from the dialog or from ResumeWrapper.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BoxGame
{
    public class BoxBattlePauser : MonoBehaviour
    {
        /// <summary>
        /// Static, so it is shared by all instances and outlives any one of them. Pause and Resume
        /// use it to ignore repeated calls.
        /// </summary>
        public static bool IsPausing = false;
        /// <summary>
        /// When false, Pause does nothing, but Resume is not gated by it.
        /// </summary>
        public static bool IsAllowPause = true;

        private const string PauseText =
            "ギブアップする？\n" +
            "<color=#802020>（ギブアップすると経験値はもらえないよ）</color>\n";

        /// <summary>
        /// Each instance adds itself here in Start and removes itself in OnDestroy.
        /// </summary>
        public static List<BoxBattlePauser> targets = new List<BoxBattlePauser>();
        
        // For Pause
        private Behaviour[] pauseBehavs;

        BoxBattleScene sceneMng;
        DialogManager dialogMng;

        /// <summary>
        /// Written by OnPause and read by OnResume, both only when sceneMng is present, so every
        /// restore matches a save.
        /// </summary>
        float timescaleBackUp;

        void Start()
        {
            targets.Add(this);
            sceneMng = GetComponent<BoxBattleScene>();

            var dialog = GameObject.Find("DialogManager");
            if (dialog != null)
            {
                dialogMng = dialog.GetComponent<DialogManager>();
            }
        }

        void OnDestroy()
        {
            targets.Remove(this);
            // Once no instances remain, the flag is cleared so the next set of instances does not
            // start out treated as paused.
            if (targets.Count == 0)IsPausing = false;
        }

        void Update()
        {
            // While paused, this component is among the disabled Behaviours, so Escape cannot
            // trigger again until OnResume re-enables it.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Pause();
            }
        }

        void OnPause()
        {
            // A second OnPause with no resume in between would capture only the still-enabled
            // Behaviours and overwrite the saved list, so it returns early.
            if (pauseBehavs != null) return;
            // GetComponentsInChildren includes this object's own components. Only those enabled
            // right now are captured, so Behaviours that were already off stay off after resume.
            pauseBehavs = System.Array.FindAll(GetComponentsInChildren<Behaviour>(), obj => obj.enabled);
            foreach (var b in pauseBehavs)
                b.enabled = false;

            if (sceneMng != null)
            {
                Common.LogHelper.Log("Battle Pause!" + Time.time);
                timescaleBackUp = Time.timeScale;
                Time.timeScale = 0;
                sceneMng.PlaySE(BoxBattleScene.SE_ID.CommonSubmit, Lib.Audio.eSEChannel.All);
                dialogMng.Generate(
                    DialogManager.DIALOG_TYPE.YESNO_GIVEUP,
                    PauseText,
                    dialogCB);
            }
        }

        void OnResume()
        {
            if (pauseBehavs == null) return;
            foreach (var b in pauseBehavs)
            {
                // Behaviours destroyed during the pause compare equal to null and are skipped.
                if (b == null) continue;
                b.enabled = true;
            }
            pauseBehavs = null;

            if (sceneMng != null)
            {
                Common.LogHelper.Log("Battle Resume!" + Time.time);
                Time.timeScale = timescaleBackUp;
            }
        }

        public static void Pause()
        {
            if (!IsAllowPause) return;

            // ポーズ中はポーズできないよ
            if (IsPausing) return;
     
            foreach (var behav in targets)
            {
                if (behav != null)
                {
                    behav.OnPause();
                    // Becomes true only if at least one non-null instance was paused.
                    IsPausing = true;
                }
            }
        }

        /// <summary>
        /// Gives a non-static entry point, since Unity inspector events can only target instance
        /// methods.
        /// </summary>
        public void PauseWrapper()
        {
            Pause();
        }

        public static void Resume()
        {

            if (!IsPausing) return;

            foreach (var behav in targets)
            {
                if (behav != null)
                {
                    behav.OnResume();
                    IsPausing = false;
                }
            }
        }

        public void ResumeWrapper()
        {
            Resume();
        }

        // 広告マネージャ取得
        private GameObject m_adMng = null;
        private GameObject _GetAdManager()
        {
            if (m_adMng != null)
            {
                return m_adMng;
            }
            m_adMng = GameObject.Find("ExternalAdManager");
            return m_adMng;
        }


        /// <summary>
        /// OK plays the submit sound, runs the give-up, then resumes. CANCEL plays the cancel sound
        /// and resumes. Any other result leaves the game paused.
        /// </summary>
        void dialogCB(int id)
        {
            switch(id)
            {
                case (int)DialogManager.DIALOG_RESULT.OK:
                    if (sceneMng != null)
                    {
                        sceneMng.PlaySE(BoxBattleScene.SE_ID.CommonSubmit, Lib.Audio.eSEChannel.All);
                    }
                if (sceneMng != null)
                    {
                        // Runs while the time scale is still zero and the Behaviours are still
                        // disabled; Resume follows afterwards.
                        sceneMng.ExecuteGiveUp();
                    }
                    Resume();
                    break;
                case (int)DialogManager.DIALOG_RESULT.CANCEL:
                    if (sceneMng != null)
                    {
                        sceneMng.PlaySE(BoxBattleScene.SE_ID.CommonCancel, Lib.Audio.eSEChannel.All);
                    }
                    Resume();
                    break;
            }

        }
     }
}
