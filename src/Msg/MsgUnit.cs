/*
 * Breaks a message into at most a set number of lines, each fitting a pixel width, by measuring
 * text with the IMGUI Box style at a given font size. Because measuring calls GUILayout, SetMsg
 * must run inside OnGUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Msg
{
	public class MsgUnit
	{
		#region プロパティ

		public string this [int i]
		{
			get{ return m_MsgLine[i]; }
		}

		public int msgLine
		{
			get{ return m_MsgLine.Count; }
		}

		#endregion


		#region 非公開メンバ変数

		string m_Message;
		List<string> m_MsgLine = new List<string>();


		int m_MaxLine = 1;
		int m_Width = 1;

		int m_FontSize = 1;

		#endregion

		#region 公開関数

		public MsgUnit()
		{

		}



		/// <summary>
		/// A null message keeps the previous lines; sizes of zero or less become 1.
		/// </summary>
		public void SetMsg(string msg, int maxLine, int width, int fontSize)
		{
			if(msg == null)
			{
				return;
			}

			m_Message = msg;

			m_MaxLine = maxLine;	// 表示最大行数
			if(m_MaxLine <= 0){ m_MaxLine = 1; }

			m_Width = width;		//一行の幅
			if(m_Width <= 0){ m_Width = 1; }

			m_FontSize = fontSize;
			if(m_FontSize <= 0){ m_FontSize = 1; }

			_Arrange();
		}


		#endregion


		private void _Arrange()
		{
		m_MsgLine.Clear();

		List<char> target = new List<char>(m_Message);

		// Greedy fill: characters are appended while the rounded-up width stays within m_Width. A
		// newline ends the line and is dropped, and text beyond m_MaxLine lines is discarded.
		for(int i = 0 ; i < m_MaxLine ; i++)
		{
			if(target.Count == 0)
			{
				break;
			}

			string buf = string.Empty;

			while(true)
			{
				if(target.Count == 0)
				{
					break;
				}
				
				if(target[0]== '\n')
				{
					target.RemoveAt(0);
					break;
				}
				
				
				
				string add = buf + target[0];
				
				int strWidth = (int)System.Math.Ceiling(_GetStringWidth(add));
				
				
				if(strWidth > m_Width)
				{
					break;
				}
				
				buf = add;
				target.RemoveAt(0);
			}

			m_MsgLine.Add(buf);
		}

		}

		private double _GetStringWidth(string target)
		{
			Color c = GUI.color;

			c.a = 0;

			GUI.color = c;

			GUILayout.Box(target);

			c.a = 1;

			GUI.color = c;

			var content = new GUIContent(target);
			var style = GUI.skin.GetStyle("Box");
			// Sets the font size on the shared Box style before measuring.
			style.fontSize = m_FontSize;
			return style.CalcSize(content).x;
		}

	
	}
}
