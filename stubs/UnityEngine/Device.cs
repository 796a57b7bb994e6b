// A plain stand-in for Unity's engine: the Android bridge (answering only the package-info chain the game
// reads, with the stand-in's player settings), the social platform types, and the player settings.
using System;

namespace UnityEngine.StandIn
{
	public static class PlayerSettings
	{
		public static string bundleVersion = "1.0.0";
		public static string packageName = "com.example.boxing";
	}
}

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_Class;
		/// <summary>
		/// The constructor ignores its arguments and the void Call does nothing, whereas Unity's
		/// AndroidJavaObject creates and calls a real Java object.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { m_Class = className; }

		public T Call<T>(string methodName, params object[] args)
		{
			object r = null;
			switch (methodName)
			{
				case "getApplicationContext": r = new AndroidJavaObject("android.content.Context"); break;
				case "getPackageManager": r = new AndroidJavaObject("android.content.pm.PackageManager"); break;
				case "getPackageInfo": r = new AndroidJavaObject("android.content.pm.PackageInfo"); break;
				case "getPackageName": r = StandIn.PlayerSettings.packageName; break;
			}
			if (r == null) throw new Exception("AndroidJavaObject stand-in: " + m_Class + "." + methodName + " is not answered");
			return (T)r;
		}
		public void Call(string methodName, params object[] args) { }
		public T Get<T>(string fieldName)
		{
			if (m_Class == "android.content.pm.PackageInfo" && fieldName == "versionName") return (T)(object)StandIn.PlayerSettings.bundleVersion;
			throw new Exception("AndroidJavaObject stand-in: " + m_Class + "." + fieldName + " is not answered");
		}
		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
			if (fieldName == "GET_ACTIVITIES") return (T)(object)1;
			throw new Exception("AndroidJavaObject stand-in: " + m_Class + "." + fieldName + " is not answered");
		}
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement { string id { get; set; } double percentCompleted { get; set; } bool completed { get; } }
	public interface IScore { string leaderboardID { get; set; } long value { get; set; } }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
}
