/*
 * Shows a modal alert built from one prefab. GetInstance creates or finds a persistent manager
 * object. Display instantiates the prefab once or reuses it, shows zero, one or two buttons and up
 * to three text lines, and stores the button callbacks. Button presses arrive in EVfromButton,
 * which runs the stored callback, plays a sound and disables the buttons' colliders. Undisplay
 * destroys the prefab instance and sets a flag that the next Update turns into the
 * UndisplayCallback call.
 */
using UnityEngine;

namespace Overlay {
public class AlertDisplayManager : MonoBehaviour {



	private Lib.Audio libAudio;

	public delegate void Callback();
	/// <summary>
	/// DisplayCallback1 runs for OK and YES presses, and DisplayCallback2 runs for NO.
	/// </summary>
	private Callback DisplayCallback1;
	private Callback DisplayCallback2;
	private Callback UndisplayCallback;
	private GameObject alertDisplay;
	private Animator alertDisplayAnim;
	private GameObject buttonOKobj;
	private GameObject buttonYESobj;
	private GameObject buttonNOobj;

	/// <summary>
	/// This is a struct field, so isUndisplayFinished starts false without Init being called.
	/// </summary>
	private FLAGS Flag;

	public enum WindowsType
	{
		NONE = -1,
		START = 0,
		BGOnly = START,
		NoButton,
		OneButton,
		TwoButton,
		NUM,
		END = TwoButton,
	};

	private enum SE_ID
	{
		NONE = -1,
		START = 0,
		CommonSubmit = START,
		CommonCancel,
		MoveWindow,
		NUM,
	};

	/// <summary>
	/// The names are indexed by SE_ID and also serve as the keys passed to Lib.Audio, so their
	/// order must match the enum.
	/// </summary>
	private string[] SE_NAME = new string[(int)SE_ID.NUM] { "CommonSubmit", "CommonCancel", "MoveWindow" };

	private const int MAIN_FONT_SIZE = 28;
	/// <summary>
	/// Asking MsgUnit for at most three lines matches the three TextMesh slots in tm_array.
	/// </summary>
	private const int MAX_WORD_LINE = 3;
	private const int MAX_WORD_WIDTH = 300;


	private TextMesh[] tm_array = new TextMesh[(int)TEXTMESH.NUM];



	private enum TEXTMESH
	{
		NONE = -1,
		L1,
		L2,
		L3,
		NUM,
	}

	private struct FLAGS
	{
		public bool isUndisplayFinished;
		public void Init()
		{
			isUndisplayFinished = false;
		}
	}



	/// <summary>
	/// The flag is static, so it survives scene loads along with the DontDestroyOnLoad object. The
	/// instance is found by name, so no other object may be named AlertDisplayManager.
	/// </summary>
	private static bool s_bCreated = false;
	
	private AlertDisplayManager()
	{
		
	}
	public static GameObject GetInstance()
	{
		if (s_bCreated)
		{
			return GameObject.Find("AlertDisplayManager");
		}
		GameObject newObj = new GameObject("AlertDisplayManager");
		newObj.AddComponent< AlertDisplayManager >();
		s_bCreated = true;
		return newObj;
	}

	public static void DestroyInstance()
	{
		if (s_bCreated)
		{
			GameObject obj = GameObject.Find("AlertDisplayManager");
			// Destroy takes effect at the end of the frame, while the flag is cleared at once.
			Destroy(obj);
			s_bCreated = false;
		}
	}

	// Use this for initialization
	void Awake()
	{
		
		libAudio = Lib.Audio.GetInstance().GetComponent<Lib.Audio>();
		libAudio.RegistSE(-1, SE_NAME[(int)SE_ID.CommonSubmit], "SE/Common/Common00");
		libAudio.RegistSE(-1, SE_NAME[(int)SE_ID.CommonCancel], "SE/Common/Common01");
		libAudio.RegistSE(-1, SE_NAME[(int)SE_ID.MoveWindow], "SE/Result/Result07");

		// Keeps the manager, and the prefab instance parented under it, across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	// Update is called once per frame
	void Update()
	{
		// The callback runs here, at the first Update after Undisplay, not inside Undisplay
		// itself; the flag is cleared after the call.
		if (Flag.isUndisplayFinished)
		{
			if (UndisplayCallback != null)
			{
				UndisplayCallback();
			}
			Flag.isUndisplayFinished = false;
		}
	}

	/// <summary>
	/// Out-of-range types such as NONE are ignored; callbacks set for the buttons are replaced on
	/// every call, so a later Display drops earlier ones. Call it inside OnGUI, as the debug scene
	/// does: MsgUnit measures the text with GUILayout.
	/// </summary>
	public void Display(WindowsType _type, string _str = "", Callback _cb1 = null, Callback _cb2 = null)
	{
		if ((_type < WindowsType.START) || (WindowsType.END < _type))
		{
			return;
		}
		
		if (alertDisplay == null)
		{
			// The first call builds the window. Parenting it under the manager gives it the same
			// DontDestroyOnLoad lifetime.
			alertDisplay = Instantiate(Resources.Load("Prefabs/Overlay/AlertDisplay")) as GameObject;
		
			alertDisplay.transform.parent = this.gameObject.transform;
			// The Window starts at zero scale. BGOnly leaves it that way, while the other types
			// call openWindow to play the WindowOpen state.
			alertDisplay.transform.Find("Window").transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			alertDisplayAnim = alertDisplay.GetComponent<Animator>();


			tm_array[(int)TEXTMESH.L1] = alertDisplay.transform.Find("Window/Text1").GetComponent<TextMesh>();
			tm_array[(int)TEXTMESH.L2] = alertDisplay.transform.Find("Window/Text2").GetComponent<TextMesh>();
			tm_array[(int)TEXTMESH.L3] = alertDisplay.transform.Find("Window/Text3").GetComponent<TextMesh>();
			buttonOKobj = alertDisplay.transform.Find("Window/ButtonOK").gameObject;
			buttonYESobj = alertDisplay.transform.Find("Window/ButtonYES").gameObject;
			buttonNOobj = alertDisplay.transform.Find("Window/ButtonNO").gameObject;
			// All three buttons share one handler, which tells them apart by the id it receives.
			buttonOKobj.GetComponent<UI.Button>().pushedCallback = EVfromButton;
			buttonYESobj.GetComponent<UI.Button>().pushedCallback = EVfromButton;
			buttonNOobj.GetComponent<UI.Button>().pushedCallback = EVfromButton;
			
		}
		else
		{
			//てっぺんで表示しているので「縮めて隠す」必要がある
			alertDisplay.transform.Find("Window").transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		}

		// Every button is hidden first, so only the ones the type turns on below are shown.
		buttonOKobj.SetActive(false);
		buttonYESobj.SetActive(false);
		buttonNOobj.SetActive(false);


		switch (_type)
		{
		case WindowsType.BGOnly:
			DisplayCallback1 = null;
			DisplayCallback2 = null;
			break;
		// NoButton clears the callbacks as BGOnly does, but it still shows the window sprite and
		// opens the window.
		case WindowsType.NoButton:
			DisplayCallback1 = null;
			DisplayCallback2 = null;
			break;
		case WindowsType.OneButton:
			buttonOKobj.SetActive(true);
			((Collider2D)buttonOKobj.GetComponent("BoxCollider2D")).enabled = true;
			DisplayCallback1 = _cb1;
			DisplayCallback2 = null;
			break;
		case WindowsType.TwoButton:
			buttonYESobj.SetActive(true);
			buttonNOobj.SetActive(true);
			((Collider2D)buttonYESobj.GetComponent("BoxCollider2D")).enabled = true;
			((Collider2D)buttonNOobj.GetComponent("BoxCollider2D")).enabled = true;
			DisplayCallback1 = _cb1;
			DisplayCallback2 = _cb2;
			break;
		}

		// Clearing all three lines first stops text from a longer earlier message from lingering
		// when the new one has fewer lines.
		for (int i = 0; i < (int)TEXTMESH.NUM; ++i)
		{
			tm_array[i].text = string.Empty;
		}
		Msg.MsgUnit msgUnit = new Msg.MsgUnit();
		msgUnit.SetMsg(_str, MAX_WORD_LINE, MAX_WORD_WIDTH, MAIN_FONT_SIZE);
		// Example: a message that MsgUnit splits into two lines fills Text1 and Text2 and leaves
		// Text3 empty.
		for (int line = 0; line < msgUnit.msgLine; ++line)
		{
			tm_array[line].text = msgUnit[line];
		}

		if (_type != WindowsType.BGOnly)
		{
			((SpriteRenderer)alertDisplay.transform.Find("Window").GetComponent("SpriteRenderer")).enabled = true;
			openWindow();
		}
		else
		{
			((SpriteRenderer)alertDisplay.transform.Find("Window").GetComponent("SpriteRenderer")).enabled = false;
		}

	}

	public void Undisplay(Callback _cb = null)
	{
		// If nothing is displayed, the method returns before storing _cb, so that callback never
		// runs.
		if (alertDisplay == null)
		{
			return;
		}
		UndisplayCallback = _cb;
		Destroy(alertDisplay);
		// Nulling the field makes IsDisplay return false and makes the next Display build a fresh
		// instance.
		alertDisplay = null;

		Flag.isUndisplayFinished = true;

	}
	
	public bool IsDisplay()
	{
		if (alertDisplay == null)
		{
			return false;
		}
		return true;
	}
	
	public void PlaySE(int _seid)
	{
	}

	void EVfromButton(int id)
	{
		// Judging by which colliders each case disables, id 0 is OK, 1 is YES and 2 is NO; any
		// other id is ignored.
		switch (id)
		{
		case 0:
			// The sound and the collider disabling happen only when a callback is set, so a button
			// with a null callback stays clickable and silent.
			if (DisplayCallback1 != null)
			{
				DisplayCallback1();
				// Disabling the collider stops repeat presses until the next Display turns it back
				// on.
				libAudio.PlaySE(SE_NAME[(int)SE_ID.CommonSubmit], Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
				((Collider2D)buttonOKobj.GetComponent("BoxCollider2D")).enabled = false;
			}
			break;
		case 1:
			if (DisplayCallback1 != null)
			{
				DisplayCallback1();
				libAudio.PlaySE(SE_NAME[(int)SE_ID.CommonSubmit], Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
				((Collider2D)buttonYESobj.GetComponent("BoxCollider2D")).enabled = false;
				((Collider2D)buttonNOobj.GetComponent("BoxCollider2D")).enabled = false;
			}
			break;
		case 2:
			if (DisplayCallback2 != null)
			{
				DisplayCallback2();
				libAudio.PlaySE(SE_NAME[(int)SE_ID.CommonCancel], Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
				((Collider2D)buttonYESobj.GetComponent("BoxCollider2D")).enabled = false;
				((Collider2D)buttonNOobj.GetComponent("BoxCollider2D")).enabled = false;
			}
			break;
		}
	

	}

	private void openWindow()
	{
		libAudio.PlaySE(SE_NAME[(int)SE_ID.MoveWindow], Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
		alertDisplayAnim.Play("WindowOpen");
	}
	

	private void closeWindow()
	{
		alertDisplayAnim.Play("WindowClose");
	}
	

}

} // namespace Overlay
