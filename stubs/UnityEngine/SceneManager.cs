// Stand-in for Unity's engine (UnityEngine.SceneManagement): there are no scene files, so the
// example registers a builder per scene name (Register, not Unity). LoadScene takes effect at
// the end of the current frame (PlayerLoop.Step): every object not kept by DontDestroyOnLoad
// (and not a prefab asset) is destroyed, "[Scene] <name>" is printed and the builder runs.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string m_Name;

		internal Scene(string name)
		{
			m_Name = name;
		}

		public string name
		{
			get { return m_Name; }
		}

		// the scene's root objects (those kept by DontDestroyOnLoad are not in it)
		public GameObject[] GetRootGameObjects()
		{
			var roots = new List<GameObject>();
			foreach (GameObject go in PlayerLoop.s_Objects)
				if (go.transform.parent == null && !go.m_DontDestroy && !go.m_IsAsset && !go.m_Destroyed)
					roots.Add(go);
			return roots.ToArray();
		}
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		internal static string s_ActiveScene;

		// not Unity: what the scene file would hold, made by code
		public static void Register(string name, Action builder)
		{
			s_Builders[name] = builder;
		}

		public static void LoadScene(string sceneName)
		{
			if (!s_Builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			PlayerLoop.s_PendingScene = sceneName;
		}

		public static Scene GetActiveScene()
		{
			return new Scene(s_ActiveScene);
		}

		internal static void Load(string sceneName)
		{
			foreach (GameObject go in PlayerLoop.s_Objects.ToArray())
				if (go.transform.parent == null && !go.m_DontDestroy && !go.m_IsAsset)
					PlayerLoop.DestroyNow(go);
			s_ActiveScene = sceneName;
			Console.WriteLine("[Scene] " + sceneName);
			s_Builders[sceneName]();
		}
	}
}
