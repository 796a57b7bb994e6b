/*
 * Sends hits to the Google Analytics Measurement Protocol as form posts: session start and end
 * events, plain events and app views. Every hit first gets shared fields fixed once in the
 * constructor. These are the tracking ID, app name, version, client ID, screen sizes and system
 * language, followed by the fields of its own hit type. The request is handed to the MonoBehaviour
 * given to the constructor, which runs a coroutine that waits for it, logs any error and disposes
 * of it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Common;

//GoogleAnalyticsで分析をするためのクラス
namespace Lib
{
	public class Analyzer
	{
        private const string GOOGLE_URL = "http://www.google-analytics.com/collect";

        private string m_TrackingID;
        private string m_AppName;
        private string m_Version;
        private string m_CustomerID;	
        private string m_ScreenResolution;
        private string m_ViewPortSize;
        private string m_UserLanguage;
        private MonoBehaviour m_Called;

        //GoogleAnalyticsカスタムメトリクス
        private Dictionary<int, int> m_CustomMetrics = new Dictionary<int, int>();

        //GoogleAnalyticsカスタムディメンション
        private Dictionary<int, string> m_CustomDimensions = new Dictionary<int, string>();

		//コンストラクタ
		public Analyzer( string version, string trackingID, string appName, MonoBehaviour called)
        {
            m_TrackingID = trackingID;
            m_AppName = appName;
            m_Version = version;
            // The device identifier serves as the client ID. When it is empty, the client ID is
            // built from the hash of the elapsed time in milliseconds joined to a random number,
            // prefixed with "rnd.".
            m_CustomerID = SystemInfo.deviceUniqueIdentifier;
            if (m_CustomerID.Length == 0)
            {
                string now = (Time.time * 1000).ToString() + new System.Random().Next();
                m_CustomerID = "rnd." + now.GetHashCode();
            }
            // Sizes are sent as width x height, such as 1920x1080; sr takes the display's current
            // resolution and vp the game window.
            m_ScreenResolution = Screen.currentResolution.width + "x" + Screen.currentResolution.height;
            m_ViewPortSize = Screen.width + "x" + Screen.height;
            // Sent as the SystemLanguage enum name, such as English or Japanese, rather than a
            // locale code.
            m_UserLanguage = Application.systemLanguage.ToString();
            m_Called = called;
        }
		
        //トラッキング開始
        public void TrackingStart()
        {
            WWWForm param = new WWWForm();
            _AddDefaultFields(ref param);
            // A session start or end is marked with sc on an event hit of its own.
            param.AddField("t", "event");
            param.AddField("ec", "session");
            param.AddField("ea", "start");
            param.AddField("sc", "start");
            _MakeRequest(param);
            LogHelper.Log("GoogleAnalytics:送信開始");
        }
        //トラッキング終了
        public void TrackingEnd()
        {
            WWWForm param = new WWWForm();
            _AddDefaultFields(ref param);
            param.AddField("t", "event");
            param.AddField("ec", "session");
            param.AddField("ea", "end");
            param.AddField("sc", "end");
            _MakeRequest(param);
            LogHelper.Log("GoogleAnalytics:送信終了");
        }
		//イベント送信
		public void TrackingEvent(string category, string action, string label)
        {
            WWWForm param = new WWWForm();
            _AddDefaultFields(ref param);
            param.AddField("t", "event");
            param.AddField("ec", category);
            param.AddField("ea", action);
            param.AddField("el", label);
            // The event value is 1 for every event.
            param.AddField("ev", 1);
            _MakeRequest(param);
            LogHelper.Log("GoogleAnalytics:イベント送信");
            LogHelper.Log("GoogleAnalytics(Stub):イベント送信" + category + action + label);
        }
        //ビュー送信
        public void TrackingView(string screenName)
        {
            WWWForm param = new WWWForm();
            _AddDefaultFields(ref param);
            param.AddField("t", "appview");
            // A cd field without a number is the screen name of an appview hit; numbered cd fields
            // are custom dimensions.
            param.AddField("cd", screenName);
            _MakeRequest(param);
            LogHelper.Log("GoogleAnalytics:ビュー送信");
        }
        //全トラッキングのデフォルトパラメータ
        private void _AddDefaultFields(ref WWWForm param)
        {
            // v is the protocol version, always 1.
            param.AddField("v", 1);
            param.AddField("tid", m_TrackingID);
            param.AddField("an", m_AppName);
            param.AddField("av", m_Version);
            param.AddField("cid", m_CustomerID);
            param.AddField("sr", m_ScreenResolution);
            param.AddField("vp", m_ViewPortSize);
            param.AddField("ul", m_UserLanguage);
            foreach (int key in m_CustomMetrics.Keys)
            {
                // Keys become field suffixes, so metric 2 is sent as cm2.
                param.AddField( "cm" + key, m_CustomMetrics[key] );
            }
            // Cleared after each hit, so an entry goes out with the next hit only.
            m_CustomMetrics.Clear();
            foreach (int key in m_CustomDimensions.Keys)
            {
                param.AddField("cd" + key, m_CustomDimensions[key]);
            }
            m_CustomDimensions.Clear();
        }
		//通信する
		private void _MakeRequest(WWWForm param)
        {
            WWW www = new WWW(GOOGLE_URL, param);
            // Without a MonoBehaviour to run the coroutine, the request is still created but
            // nothing waits for it, reports its errors or disposes of it.
            if (m_Called != null)
            {
                m_Called.StartCoroutine(_WaitForRequest(www));
            }
        }
        //通信終了を待つ
        private IEnumerator _WaitForRequest(WWW www)
        {
            // Yielding a WWW inside a coroutine resumes once the request has finished or failed.
            yield return www;
            if (www.error != null)
            {
                LogHelper.Log("GoogleAnalytics:Error " + www.error);
			}
            // Disposed whether or not the request failed.
            www.Dispose();
		}
	}
}
