// Stand-in for the Unity engine's asset loading: the game's data ship as JSON files under the
// Resources folder beside the program. A ScriptableObject is read from the JSON of its serialized
// fields (public and [SerializeField] ones, by name; lists, arrays and nested [Serializable] classes;
// enums as numbers or names). Art (prefabs, textures, models...) is not shipped: it comes back as a
// blank placeholder of the asked type; a material's data file gives it its shader's float properties
// by name ({ "_Name": 0 }).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class AssetData
	{
		// The asset of that type from the data file at path (or path.json); null where data is needed and missing.
		internal static Object Load(string path, Type type)
		{
			string file = File.Exists(path) ? path : File.Exists(path + ".json") ? path + ".json" : null;
			Object asset;
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				if (file == null)
				{
					return null;
				}
				using (JsonDocument json = JsonDocument.Parse(File.ReadAllBytes(file)))
				{
					asset = (Object)Read(json.RootElement, type);
				}
			}
			else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab;
				if (file != null)
				{
					using (JsonDocument json = JsonDocument.Parse(File.ReadAllBytes(file)))
					{
						prefab = PrefabData.Build(json.RootElement)[0];
					}
				}
				else
				{
					prefab = new GameObject { m_isAsset = true };
					GameObject.s_all.Remove(prefab);
				}
				asset = type == typeof(GameObject) ? prefab : prefab.GetComponent(type) ?? prefab.AddComponent(type);
			}
			else
			{
				ConstructorInfo constructor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.OrderBy(c => c.GetParameters().Length).First();
				asset = (Object)constructor.Invoke(constructor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
				if (asset is Material material && file != null)
				{
					using (JsonDocument json = JsonDocument.Parse(File.ReadAllBytes(file)))
					{
						foreach (JsonProperty property in json.RootElement.EnumerateObject())
						{
							material.SetFloat(property.Name, property.Value.GetSingle());
						}
					}
				}
			}
			asset.name = Path.GetFileNameWithoutExtension(path);
			// A clip of a model@clip file is named after its clip, as the engine's model import names it.
			if (asset is AnimationClip)
			{
				asset.name = asset.name.Substring(asset.name.IndexOf('@') + 1);
			}
			return asset;
		}

		// resolve finds an object that a view's field names by path (see PrefabData).
		static object Read(JsonElement json, Type type, Func<string, Type, Object> resolve = null)
		{
			if (resolve != null && json.ValueKind == JsonValueKind.String && typeof(Object).IsAssignableFrom(type))
			{
				return resolve(json.GetString(), type);
			}
			if (json.ValueKind == JsonValueKind.Null || typeof(Object).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type.IsEnum)
			{
				return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString(), true) : Enum.ToObject(type, json.GetInt64());
			}
			if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
			{
				return json.Deserialize(type);
			}
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				object[] items = json.EnumerateArray().Select(e => Read(e, element, resolve)).ToArray();
				var array = Array.CreateInstance(element, items.Length);
				Array.Copy(items, array, items.Length);
				return array;
			}
			object value = Activator.CreateInstance(type, true);
			if (value is IList list && type.IsGenericType)
			{
				foreach (JsonElement item in json.EnumerateArray())
				{
					list.Add(Read(item, type.GetGenericArguments()[0], resolve));
				}
				return list;
			}
			ReadFields(json, value, resolve);
			return value;
		}

		internal static void ReadFields(JsonElement json, object value, Func<string, Type, Object> resolve)
		{
			foreach (FieldInfo field in Object.SerializedFields(value.GetType()))
			{
				if (json.TryGetProperty(field.Name, out JsonElement property))
				{
					field.SetValue(value, Read(property, field.FieldType, resolve));
				}
			}
			(value as ISerializationCallbackReceiver)?.OnAfterDeserialize();
		}
	}
}
