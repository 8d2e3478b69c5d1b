// Stand-in for the game engine (Unity): SceneManager and Scene (loads carried out at the end of the frame).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; }
		internal Scene(string name) { this.name = name; }
	}

	public static class SceneManager
	{
		internal static Scene activeScene = new Scene("");

		public static Scene GetActiveScene() => activeScene;

		public static void LoadScene(string sceneName)
		{
			World.pendingScene = sceneName;
			World.pendingOperation = null;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			World.pendingScene = sceneName;
			return World.pendingOperation = new AsyncOperation();
		}
	}
}
