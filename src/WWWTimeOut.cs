using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

/// <summary>
/// タイムアウト付きダウンロード: SetURL downloads with WWW in a coroutine. The text goes to SuccessActionJson as
/// a parsed JSONObject, the image to SuccessActionTex; an error, a text that is no JSON object or no answer
/// within TimeOut seconds ends in FailedAction.
/// </summary>
public class WWWTimeOut : MonoBehaviour
{
    public float TimeOut = 10.0f;

    public System.Action<JSONObject> SuccessActionJson;
    public System.Action<Texture2D>  SuccessActionTex;
    public System.Action             FailedAction;

    public void SetURL(string url)
    {
        this.StartCoroutine(this._Download(url));
    }

    IEnumerator _Download(string url)
    {
        WWW www = new WWW(url);
        float limit = Time.realtimeSinceStartup + this.TimeOut;
        while (!www.isDone)
        {
            // 時間切れ
            if (Time.realtimeSinceStartup >= limit)
            {
                www.Dispose();
                this._Failed();
                yield break;
            }
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            this._Failed();
            yield break;
        }

        if (this.SuccessActionJson != null)
        {
            JSONObject json = JSONObject.Parse(www.text);
            if (json == null)
            {
                this._Failed();
                yield break;
            }
            this.SuccessActionJson(json);
        }
        if (this.SuccessActionTex != null)
        {
            this.SuccessActionTex(www.texture);
        }
    }

    void _Failed()
    {
        if (this.FailedAction != null)
        {
            this.FailedAction();
        }
    }
}
