// Stand-in for Unity's SceneManager (scenes built by the host's registered builders) and the SocialPlatforms namespace.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Queues the scene; the loop loads it at the end of the frame and the operation turns done.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!Engine.HasScene(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			var op = new AsyncOperation();
			Engine.QueueScene(sceneName, op);
			return op;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Present so the namespace exists: the game imports it and uses nothing of it.</summary>
	public enum NamespaceMarker { }
}
