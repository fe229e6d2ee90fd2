// Stand-in for the Unity engine's SceneManager: scenes by name. Loading a scene in Single mode
// destroys the objects of the scenes loaded before (but those kept by DontDestroyOnLoad) and makes it
// the active scene; new objects go to the active scene. A scene's root objects are read from
// <output>/Scenes/<name>.json where that file is (see PrefabData); other scenes load empty.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		static readonly List<Scene> s_loaded = new List<Scene> { new Scene(1, "") };
		static int s_lastHandle = 1;
		static Scene s_active = s_loaded[0];

		public static event Events.UnityAction<Scene, Scene> activeSceneChanged;

		public static Scene GetActiveScene()
		{
			return s_active;
		}

		public static void LoadScene(string sceneName)
		{
			Load(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			return new AsyncOperation { m_complete = () => Load(sceneName, mode) };
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			return new AsyncOperation { m_complete = () => Unload(s_loaded.FindLast(s => s.name == sceneName)) };
		}

		static void Load(string sceneName, LoadSceneMode mode)
		{
			var scene = new Scene(++s_lastHandle, sceneName);
			if (mode == LoadSceneMode.Single)
			{
				s_loaded.ToList().ForEach(Unload);
			}
			s_loaded.Add(scene);
			Scene previous = s_active;
			if (mode == LoadSceneMode.Single)
			{
				s_active = scene;
			}
			string file = Path.Combine(Application.dataPath, "Scenes", sceneName + ".json");
			if (File.Exists(file))
			{
				using (JsonDocument json = JsonDocument.Parse(File.ReadAllBytes(file)))
				{
					PrefabData.Build(json.RootElement).ForEach(root => PrefabData.Wake(root, scene));
				}
			}
			// As in the engine, the new active scene's objects are awake when the change is told.
			if (mode == LoadSceneMode.Single)
			{
				activeSceneChanged?.Invoke(previous, scene);
			}
		}

		static void Unload(Scene scene)
		{
			s_loaded.Remove(scene);
			foreach (GameObject root in GameObject.s_all.Where(o => o.transform.parent == null && o.m_scene == scene).ToList())
			{
				Object.DestroyImmediate(root);
			}
		}
	}
}
