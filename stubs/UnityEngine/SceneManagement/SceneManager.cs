// Stand-in for UnityEngine.SceneManagement.SceneManager: loads a scene registered with Engine.RegisterScene.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Application.LoadLevelAsync(sceneName);
		}
	}
}
