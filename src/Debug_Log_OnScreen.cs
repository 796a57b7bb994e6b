using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 画面上のデバッグログ. The last lines pushed are drawn on screen in a debug build; a line pushed with
/// output false is not shown.
/// </summary>
public static class Debug_Log_OnScreen
{
	private const int LINE_MAX = 20;
	private static readonly List<string> m_Lines = new List<string>();

	public static void Init()
	{
		m_Lines.Clear();
		if (Object.FindObjectOfType<Drawer>() == null)
		{
			var go = new GameObject("Debug_Log_OnScreen");
			Object.DontDestroyOnLoad(go);
			go.AddComponent<Drawer>();
		}
	}

	public static void PushLog(string text, bool output = true)
	{
		if (!output)
		{
			return;
		}
		m_Lines.Add(text);
		if (m_Lines.Count > LINE_MAX)
		{
			m_Lines.RemoveAt(0);
		}
	}

	private class Drawer : MonoBehaviour
	{
		void OnGUI()
		{
			if (Debug.isDebugBuild && m_Lines.Count > 0)
			{
				GUILayout.Label(string.Join("\n", m_Lines.ToArray()));
			}
		}
	}
}
