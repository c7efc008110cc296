// Stands in for UnityEngine.SceneManagement: scene loads go to the scenes the start code registers with EngineHost.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
		public bool isLoaded => true;
	}

	public class SceneManager
	{
		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!EngineHost.scenes.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return;
			}
			EngineHost.pendingScene = sceneName;
		}
		public static Scene GetActiveScene() => new Scene { name = EngineHost.CurrentScene };
	}
}
