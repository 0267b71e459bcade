// Stand-in for UnityEngine.SceneManagement: one active scene by name; loading it clears every root that DontDestroyOnLoad does not keep.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }

		public GameObject[] GetRootGameObjects() { return name == World.scene ? World.Roots(false).ToArray() : new GameObject[0]; }
	}

	public static class SceneManager
	{
		// Raised after a load; the host builds what the scene holds here.
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return new Scene { name = World.scene }; }

		// At once: the old roots are destroyed (OnDisable, OnDestroy), then the scene is the active one, then sceneLoaded.
		public static void LoadScene(string sceneName)
		{
			foreach (GameObject root in World.Roots(false)) World.DestroyNow(root);
			World.objects.RemoveAll(o => o.destroyed);
			World.scene = sceneName;
			sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
		}
	}
}
