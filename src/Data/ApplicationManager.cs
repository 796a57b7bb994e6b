using UnityEngine;

namespace Data
{
    // インゲーム全体の情報#
    public class ApplicationManager
    {
        public static ApplicationManager m_Instance = null;
        private const int SAVE_VERSION = 2;              //セーブデータバージョン.

        private ApplicationManager()                 //コンストラクタ
        {

        }

        public static ApplicationManager GetInstance()
        {
            if (m_Instance == null)
            {
                m_Instance = new ApplicationManager();
            }

            return m_Instance;
        }

        public void UpdateLoad()
        {
        }
        public void UpdateSave()
        {
            // セーブ
            SaveLoadManager sLoadMgr = SaveLoadManager.GetInstance();
            sLoadMgr.appVer  = this.appVer;
            sLoadMgr.saveVer = SAVE_VERSION;
        }

		public static AndroidJavaObject getAndroidPackageInfo() {
			AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
			AndroidJavaObject pm = context.Call<AndroidJavaObject>("getPackageManager");
			AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", context.Call<string>("getPackageName"), pm.GetStatic<int> ("GET_ACTIVITIES"));
			return packageInfo;
		}

		public static string GetVersionName() {
			string versionName = string.Empty;

#if !UNITY_EDITOR && UNITY_ANDROID
			versionName = getAndroidPackageInfo ().Get<string> ("versionName");
#endif
			return versionName;
		}

        private const string APP_NAME = "ねこぱん！";
        public string appName
        {
            get { return APP_NAME; }
        }
        public int appVer
        {
            get {
				string versionName = GetVersionName();
                string[] token = versionName.Split(new char[] { '.' }, 3, System.StringSplitOptions.RemoveEmptyEntries);
                // No version name (the editor, or a build other than Android) reads as version 0.
                if (token.Length < 3) return 0;
                return int.Parse(token[0]) * 10000 + int.Parse(token[1]) * 100 + int.Parse(token[2]);
            }
        }
        public string appVerStr
        {
            get {
                int appVer = this.appVer;
                int Hi = appVer / 10000;
                int Low = (appVer % 10000) / 100;
                int Min = appVer % 100;

                return "Version " + Hi + "." + Low + "." + Min;
            }
        }
        public int saveVer
        {
            get { return SAVE_VERSION; }
        }
    }
}
