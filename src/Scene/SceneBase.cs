/*
 * Base scene driver: Awake gathers the audio and analytics singletons and reports a view of the
 * active scene. Update then steps through fade-in, main, and either a synchronous
 * fade-out-and-load or an asynchronous load. Subclasses switch scenes with _GoNextScene or
 * _GoNextSceneAsync and hook in through _LoadSound, _UnloadSound, _InputCheck and _OnEndScene.
 * FLAG_FADEOUT records whether the screen is faded out, so _FadeIn and _FadeOut each act only from
 * the opposite state. The external ad manager, when present, is started after the fade-in and
 * stopped before a synchronous transition.
 */
using UnityEngine;
using System.Collections;

namespace Scene
{
	public class SceneBase : MonoBehaviour
	{
		public enum eBaseStep
		{
			None = -1,
			Start,
			FadeInWait,
			Main,
			FadeOutWait,
			LoadSceneAsync,
			End,
			Num,
		}

		protected Lib.Audio						m_AudioManager;

		private eBaseStep						m_BaseStep					= eBaseStep.None;
		protected Analyze.PlayerAnalyzer		m_Analyzer;
		private FadeCamera						m_Fade;
		private string							m_NextSceneName;
		protected AsyncOperation				m_AO;
		private float							m_AO_WaitTime;
		private float							m_AsyncProgress;
		private GameObject						m_adMng;

		private uint							m_Flag;

		protected const uint					FLAG_INIT_FADE_OK = (1<<0);
		protected const uint					FLAG_FADEOUT = (1<<1);



		public virtual void Awake()
		{
			var audioObj = Lib.Audio.GetInstance();
			m_AudioManager = audioObj.GetComponent<Lib.Audio>();

			var analyzerObj = Analyze.PlayerAnalyzer.GetInstance();
			m_Analyzer = analyzerObj.GetComponent<Analyze.PlayerAnalyzer>();
			m_Analyzer.PostStart();
			m_Analyzer.PostView(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			m_Analyzer.PostEnd();

			// The scene starts marked as faded out so that the first _FadeIn passes its flag
			// check.
			SetFlag(FLAG_FADEOUT);

			_LoadSound();
		}

		public virtual void Start()
		{
			m_BaseStep = eBaseStep.Start;
		}

		public virtual void Update()
		{
			_InputCheck();

			switch(m_BaseStep)
			{
			case eBaseStep.Start:
				{
					// _InitFade must run before _FadeIn; until then m_Fade is null, and both fades
					// do nothing.
					_InitFade();
					_FadeIn();
					m_BaseStep = eBaseStep.FadeInWait;
				}break;

			case eBaseStep.FadeInWait:
				{
					// Main is entered once the fade finishes, or at once if no FadeCamera is
					// available, since _IsFade is then false.
					if(!_IsFade())
					{
						var adMng = _GetAdManager(); 
						if(adMng != null)
						{
							adMng.GetComponent<AdController>().StartAdManage();
						}
						m_BaseStep = eBaseStep.Main;
					}
				}break;

			case eBaseStep.Main:
				{
				}break;

			case eBaseStep.FadeOutWait:
				{
					if(!_IsFade())
					{
						// After _LoadNextScene the step stays at End, which has no case in this
						// switch, so nothing here acts again.
						_LoadNextScene();
						m_BaseStep = eBaseStep.End;
					}
				}break;

			case eBaseStep.LoadSceneAsync:
				{
				}break;
			}



			// コルーチンで Time.timeScall が使えないので Update で処理
			if(m_AO_WaitTime > 0)
			{
				// Counts down with Time.deltaTime; the clamp below turns an overshoot such as 0.05
				// - 0.1 into 0, so the coroutine's wait loop sees exactly zero.
				m_AO_WaitTime -= Time.deltaTime;
			}

			// Prevent Overflow
			if(m_AO_WaitTime < 0)
			{
				m_AO_WaitTime = 0;
			}
		}

		public virtual void LastUpdate()
		{
		}

		public virtual void OnDestroy()
		{
		}

		protected virtual void OnApplicationQuit()
		{
		}

		protected virtual void _LoadSound()
		{
		}

		protected virtual void _UnloadSound()
		{
		}

		protected bool IsMainMode()
		{
			return ((m_BaseStep == eBaseStep.Main) || (m_BaseStep == eBaseStep.LoadSceneAsync)) ? true : false;
		}

		protected virtual void _GoNextScene(string nextSceneName)
		{
			if(nextSceneName == null)
			{
				return;
			}

			var adMng = _GetAdManager(); 
			if(adMng != null)
			{
				adMng.GetComponent<AdController>().StopAdManage();
			}

			_FadeOut();
			m_NextSceneName = nextSceneName;
			m_BaseStep = eBaseStep.FadeOutWait;
		}

		protected virtual void _GoNextSceneAsync(string nextSceneName, float waitTime = 0)
		{
			if(nextSceneName == null)
			{
				return;
			}

			// Only one asynchronous load may run. StartCoroutine runs the coroutine up to its
			// first yield, so m_AO is already set when this returns, and later calls are ignored.
			if(m_AO != null)
			{
				return;
			}

			m_AO_WaitTime = waitTime;

			StartCoroutine(_LoadLevelAsync(nextSceneName));
			m_BaseStep = eBaseStep.LoadSceneAsync;
		}

		protected virtual System.Collections.IEnumerator _LoadLevelAsync(string nextSceneName)
		{
			m_AO = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(nextSceneName);
			m_AO.allowSceneActivation = false;	// シーンの切り替えを待つ trueでキャッシュ終わり間でシーンにいってしまう

			// With activation held back, Unity reports progress only up to 0.9, so the loop waits
			// for 0.9 rather than 1.
			while(m_AO.progress < 0.9f)
			{
				m_AsyncProgress = m_AO.progress;
				yield return new WaitForSeconds(0.1f);
			}

			Common.LogHelper.Log((m_AO.progress * 100f) + "%");

			// for 外部ad SDK
			// この値が 1.0 になるまでDontdestroyObjectが待つ様にする
			m_AsyncProgress = 1;

			// Ad SDKがread完了するまで待つ (キャッシュ終了まで)
			while(m_AO_WaitTime > 0)
			{

				// Waits for the countdown that Update runs on m_AO_WaitTime, which is set from
				// _GoNextSceneAsync or _SetAOWaitTime.
				Common.LogHelper.Log("Waittime:" + m_AO_WaitTime);
				yield return new WaitForSeconds(0.1f);

			}

			_FadeOut();
			while(_IsFade())
			{
				yield return new WaitForSeconds(0);
			}

			// Sounds are unloaded through _OnEndScene only after the fade-out completes, just
			// before the new scene is allowed to activate.
			_OnEndScene();

			m_AO.allowSceneActivation = true;
			yield return m_AO;
		}

		protected virtual float _GetAOProgress()
		{
			Common.LogHelper.Log("m_AsyncProgress:" + m_AsyncProgress);
			// Reads 1 once loading has reached 0.9, even while activation is still held back.
			return m_AsyncProgress;
		}

		protected virtual void _SetAOWaitTime(float _waittime)
		{
			Common.LogHelper.Log("_SetAOWaitTime:" + _waittime);
			m_AO_WaitTime = _waittime;
		}

		protected void _InitFade()
		{
			m_Fade = SingletonMonoBehaviour<FadeCamera>.Instance;

			SetFlag(FLAG_INIT_FADE_OK);
		}

		protected bool _IsFade()
		{
			if(m_Fade == null)
			{
				return false;
			}

			return m_Fade.fading;
		}

		protected void _FadeIn()
		{
			if(m_Fade == null)
			{
				return;
			}

			if(_IsFade())
			{
				return;
			}

			if(!ChkFlag(FLAG_FADEOUT))
			{
				return;
			}

			m_Fade.FadeIn(0.4f);
			ResFlag(FLAG_FADEOUT);
		}

		protected void _FadeOut()
		{
			if(m_Fade == null)
			{
				return;
			}

			if(_IsFade())
			{
				return;
			}

			if(ChkFlag(FLAG_FADEOUT))
			{
				return;
			}

			m_Fade.FadeOut(0.4f);
			SetFlag(FLAG_FADEOUT);
		}

		protected virtual void _InputCheck()
		{
			if(!IsMainMode())
			{
				return;
			}
		}

		//--------------------------------------------
		// 共通メソッド
		//--------------------------------------------
		protected virtual UI.Button _InitBtn(string objName, UI.Button.PushedCallback _ButtonCallback)
		{
			UI.Button btn = null;
			// Returns null when the found object has no UI.Button; the callback and the touchable
			// state are set only on a found button.
			btn = GameObject.Find(objName).GetComponent<UI.Button>();
			if(btn != null)
			{
				btn.pushedCallback = _ButtonCallback;
				btn.touchable = true;
			}
			return btn;
		}

		protected virtual void _OnEndScene()
		{
			_UnloadSound();
		}

		// 画面遷移
		// ここでアンロード等の解放関数を呼ぶように
		private void _LoadNextScene()
		{
			_OnEndScene();
			// The pending name is cleared before the load starts.
			string sceneName = m_NextSceneName;
			m_NextSceneName = null;

			UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
		}

		private GameObject _GetAdManager()
		{
			// Caches the manager once it is found; while it is missing, each call searches for it
			// by name again.
			if(m_adMng != null) { return m_adMng; }

			m_adMng = GameObject.Find("ExternalAdManager");
			return m_adMng;
		}




		//ステータスフラグを調べる
		protected bool ChkFlag(uint flag){ return ((m_Flag & flag) != 0) ? true : false; }

		//ステータスフラグを消す
		protected void ClrFlag(){ m_Flag=0; }

		//ステータスフラグにビットを立てる
		protected void SetFlag(uint flag){ m_Flag |= flag; }

		//ステータスフラグからビットを消す
		protected void ResFlag(uint flag){ m_Flag &= ~flag; }
	}

}
