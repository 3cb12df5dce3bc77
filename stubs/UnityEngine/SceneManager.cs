// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loading by name, done at the end of the frame by the host's builders. Not Unity's code; only what Super Grav calls.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Throws at once for a scene name no builder knows; otherwise the load happens at the end of this frame.
		public static void LoadScene(string sceneName) { EngineLoop.RequestScene(sceneName); }
	}
}
