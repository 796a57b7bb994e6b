// A plain stand-in for Unity's engine (UnityEngine.SceneManagement): loading a scene destroys the objects of
// the current one, but those kept with DontDestroyOnLoad, and asks the host (StandIn.Frames.SceneBuilder) to
// build the named one at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene s_Active = new Scene { name = "" };
		// The scenes asked for, oldest first: what a test reads.
		public static readonly System.Collections.Generic.List<string> s_Requested = new System.Collections.Generic.List<string>();

		public static Scene GetActiveScene() { return s_Active; }

		public static void LoadScene(string sceneName) { Request(sceneName, null); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			Request(sceneName, op);
			return op;
		}

		static void Request(string sceneName, AsyncOperation op)
		{
			s_Requested.Add(sceneName);
			System.Action load = null;
			load = () =>
			{
				if (op != null && !op.allowSceneActivation) { StandIn.Frames.s_AfterFrame += load; return; }
				if (!Build(sceneName))
					Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				if (op != null) op.isDone = true;
			};
			StandIn.Frames.s_AfterFrame += load;
		}

		// Replaces the scene at once; the host also calls it to build the first scene.
		public static bool Build(string sceneName)
		{
			var builder = StandIn.Frames.SceneBuilder;
			if (builder == null) return false;
			StandIn.Frames.ClearScene();
			s_Active = new Scene { name = sceneName };
			return builder(sceneName);
		}
	}
}
