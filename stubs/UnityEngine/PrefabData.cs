// Stand-in for the Unity engine's prefab and scene files: a view is a JSON file describing its
// GameObject tree. A prefab is one object, a scene (SceneManager) a list of root objects:
//   { "name": "UiFadeMask", "active": true, "tag": "Untagged", "layer": 5,
//     "components": [ { "type": "Garveto.UiFadeMask", "m_imgMask": "UiFadeMask/Mask" } ],
//     "children": [ { "name": "Mask", "components": [ { "type": "UnityEngine.UI.Image" } ] } ] }
// Every key but "name" may be left out. A component is named by its full type name (a Transform
// subclass replaces the object's Transform; one that another component required, and so is there
// already, is taken as it is); its other keys are its serialized fields, read as
// AssetData reads a ScriptableObject. A field (or array or list element) that holds an object or a
// component names it by its path from the file's top, as GameObject.Find does ("Root/Child"); a
// component field takes the first component of its type on that object. A path outside the tree
// is an asset loaded through Resources. Objects wake only once the whole tree is built. An object's
// "position" is its local position, [x, y, z], and its "scale" its local scale.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	internal static class PrefabData
	{
		// The root objects of the tree, built asleep (as assets); Wake brings them into a scene.
		internal static List<GameObject> Build(JsonElement json)
		{
			var fields = new List<(Component, JsonElement)>();
			List<GameObject> roots = (json.ValueKind == JsonValueKind.Array ? json.EnumerateArray() : Enumerable.Repeat(json, 1))
				.Select(o => Build(o, null, fields)).ToList();
			Func<string, Type, Object> resolve = (path, type) => Find(roots, path, type);
			foreach ((Component component, JsonElement values) in fields)
			{
				AssetData.ReadFields(values, component, resolve);
			}
			return roots;
		}

		internal static void Wake(GameObject root, SceneManagement.Scene scene)
		{
			foreach (Transform o in root.GetComponentsInChildren<Transform>(true))
			{
				GameObject.s_all.Add(o.gameObject);
			}
			root.m_scene = scene;
			root.m_isAsset = false;
			// Children wake before their parents, so a window that hides itself as it wakes has
			// let the windows inside it wake first, as the game's scenes need.
			foreach (Transform o in root.GetComponentsInChildren<Transform>(true).Reverse())
			{
				o.gameObject.RefreshTree();
			}
		}

		static GameObject Build(JsonElement json, Transform parent, List<(Component, JsonElement)> fields)
		{
			var gameObject = new GameObject(json.GetProperty("name").GetString()) { m_isAsset = parent == null };
			GameObject.s_all.Remove(gameObject);
			gameObject.transform.SetParent(parent, false);
			gameObject.m_activeSelf = !json.TryGetProperty("active", out JsonElement active) || active.GetBoolean();
			gameObject.tag = json.TryGetProperty("tag", out JsonElement tag) ? tag.GetString() : gameObject.tag;
			gameObject.layer = json.TryGetProperty("layer", out JsonElement layer) ? layer.GetInt32() : 0;
			if (json.TryGetProperty("position", out JsonElement position))
			{
				gameObject.transform.localPosition = new Vector3(position[0].GetSingle(), position[1].GetSingle(), position[2].GetSingle());
			}
			if (json.TryGetProperty("scale", out JsonElement scale))
			{
				gameObject.transform.localScale = new Vector3(scale[0].GetSingle(), scale[1].GetSingle(), scale[2].GetSingle());
			}
			foreach (JsonElement component in json.TryGetProperty("components", out JsonElement list) ? list.EnumerateArray() : Enumerable.Empty<JsonElement>())
			{
				string typeName = component.GetProperty("type").GetString();
				Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
					?? throw new TypeLoadException("No component type " + typeName);
				Component added = gameObject.GetComponent(type);
				fields.Add((added != null && fields.All(f => f.Item1 != added) ? added : gameObject.AddComponent(type), component));
			}
			foreach (JsonElement child in json.TryGetProperty("children", out JsonElement children) ? children.EnumerateArray() : Enumerable.Empty<JsonElement>())
			{
				Build(child, gameObject.transform, fields);
			}
			return gameObject;
		}

		static Object Find(List<GameObject> roots, string path, Type type)
		{
			string[] names = path.Split('/', 2);
			Transform found = roots.FirstOrDefault(r => r.name == names[0])?.transform;
			found = names.Length == 1 || found == null ? found : found.Find(names[1]);
			if (found == null)
			{
				return AssetData.Load(System.IO.Path.Combine(Application.streamingAssetsPath, path), type);
			}
			return type == typeof(GameObject) || type == typeof(Object) ? found.gameObject : found.GetComponent(type);
		}
	}
}
