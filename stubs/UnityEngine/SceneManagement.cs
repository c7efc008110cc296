// Stands in for UnityEngine.SceneManagement: scene loads go to the scenes the start code registers with EngineHost.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0 }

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
	}
}
