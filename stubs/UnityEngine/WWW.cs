// A plain stand-in for Unity's engine (UnityEngine.WWW, WWWForm): a real HTTP GET or POST, sent only through
// the proxy that http_proxy names; without it the request ends with an error and touches no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly StringBuilder m_Body = new StringBuilder();
		public void AddField(string fieldName, string value)
		{
			if (m_Body.Length > 0) m_Body.Append('&');
			m_Body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(m_Body.ToString()); } }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		public string url { get; private set; }

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			var proxy = Environment.GetEnvironmentVariable("http_proxy");
			if (string.IsNullOrEmpty(proxy))
			{
				m_Error = "Cannot connect to destination host (no http_proxy: the stand-in reaches no network)";
				m_Done = true;
				return;
			}
			new Thread(() => Send(proxy, postData)) { IsBackground = true }.Start();
		}

		void Send(string proxy, byte[] postData)
		{
			try
			{
				var request = (HttpWebRequest)WebRequest.Create(url);
				request.Proxy = new WebProxy(proxy);
				request.Timeout = 30000;
				if (postData != null)
				{
					request.Method = "POST";
					request.ContentType = "application/x-www-form-urlencoded";
					using (var s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				using (var response = (HttpWebResponse)request.GetResponse())
				using (var s = response.GetResponseStream())
				using (var mem = new MemoryStream())
				{
					s.CopyTo(mem);
					m_Bytes = mem.ToArray();
				}
			}
			catch (WebException e)
			{
				var r = e.Response as HttpWebResponse;
				m_Error = r != null ? (int)r.StatusCode + " " + r.StatusDescription : e.Message;
			}
			catch (Exception e) { m_Error = e.Message; }
			m_Done = true;
		}

		public override bool keepWaiting { get { return !m_Done; } }
		public bool isDone { get { return m_Done; } }
		/// <summary>
		/// Jumps from 0 to 1 when done; Unity's WWW reports progress in between.
		/// </summary>
		public float progress { get { return m_Done ? 1f : 0f; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get { var t = new Texture2D(2, 2) { name = url }; t.LoadImage(bytes); return t; }
		}
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
		/// <summary>
		/// Does nothing here, so a running request goes on; Unity's Dispose aborts it.
		/// </summary>
		public void Dispose() { }
	}
}
