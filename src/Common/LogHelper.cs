using UnityEngine;

namespace Common
{
    /// <summary>
    /// Wraps Debug logging so nothing is written outside development builds.
    /// </summary>
    public class LogHelper : MonoBehaviour
    {
        private static bool IsPutLog()
        {
            //Debug.isDebugBuild returns boolean as to if the platform is in debug mode or not.
            return Debug.isDebugBuild;
        }
        public static void Log(object obj) 
        {
            if (IsPutLog())
            {
                Debug.Log(obj);
            }
        }
        public static void LogWarning(object obj) 
        {
            if (IsPutLog())
            {
                Debug.LogWarning(obj);
            }
        }
        public static void LogError(object obj) 
        {
            if (IsPutLog())
            {
                Debug.LogError(obj);
            }
        }
    }
}
