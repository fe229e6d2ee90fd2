// Stand-in for the Unity engine's UnityEngine.Object: not the engine, only what the game's code calls,
// so that it compiles and runs without the host program. A destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_lastInstanceId;
		readonly int m_instanceId = ++s_lastInstanceId;
		string m_name = "";
		internal bool m_isDestroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return m_instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return other is Object obj ? this == obj : other == null && m_isDestroyed;
		}

		public override int GetHashCode()
		{
			return m_instanceId;
		}

		static bool IsNull(Object obj)
		{
			return (object)obj == null || obj.m_isDestroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		// Clones a GameObject tree with its components (or the tree of a component, returning the
		// clone of that component): serialized fields are copied, references inside the tree point at the clones.
		public static T Instantiate<T>(T original) where T : Object
		{
			if (IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				T copy = (T)CreateUninitialized(original.GetType());
				CopySerializedFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, null, map);
			foreach (KeyValuePair<object, object> pair in map.ToList())
			{
				if (pair.Key is Component from)
				{
					CopySerializedFields(from, pair.Value, map);
				}
			}
			clone.name = source.name + "(Clone)";
			clone.transform.position = source.transform.position;
			clone.transform.rotation = source.transform.rotation;
			clone.transform.localScale = source.transform.localScale;
			clone.RefreshTree();
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var clone = new GameObject(source.name);
			if (source.transform.GetType() != typeof(Transform))
			{
				clone.AddComponent(source.transform.GetType());
			}
			clone.m_activeSelf = source.activeSelf;
			clone.tag = source.tag;
			clone.layer = source.layer;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.SetParent(parent, false);
			Transform from = source.transform;
			clone.transform.localPosition = from.localPosition;
			clone.transform.localRotation = from.localRotation;
			clone.transform.localScale = from.localScale;
			foreach (Component component in source.m_components.Skip(1))
			{
				Component copy = (Component)CreateUninitialized(component.GetType());
				clone.Attach(copy);
				if (copy is Behaviour behaviour)
				{
					behaviour.m_enabled = ((Behaviour)component).m_enabled;
				}
				map[component] = copy;
			}
			foreach (Transform child in source.transform)
			{
				CloneTree(child.gameObject, clone.transform, map);
			}
			return clone;
		}

		static object CreateUninitialized(Type type)
		{
			return Activator.CreateInstance(type, true);
		}

		// The fields the engine saves: public or [SerializeField] ones; of a Transform's subclass, all its own.
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			bool all = type.IsSubclassOf(typeof(Transform));
			for (; type != typeof(Transform) && type != typeof(Object) && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((all || field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly)
					{
						yield return field;
					}
				}
			}
		}

		static void CopySerializedFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo field in SerializedFields(from.GetType()))
			{
				field.SetValue(to, CopyValue(field.GetValue(from), map));
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			// A null reference to a serializable class stays null in the clone here; Unity's
			// serializer puts a new default instance in such a field.
			if (value == null || value is string || value.GetType().IsValueType)
			{
				return value;
			}
			if (value is Object)
			{
				return map.TryGetValue(value, out object clone) ? clone : value;
			}
			if (value is Array array)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if (value.GetType().IsDefined(typeof(SerializableAttribute)) && !(value is Delegate))
			{
				object copy = CreateUninitialized(value.GetType());
				CopySerializedFields(value, copy, map);
				return copy;
			}
			return value;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
			{
				PlayerLoop.s_destroyQueue.Add((obj, Time.time + t));
			}
		}

		[Obsolete("use Object.Destroy")]
		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		/// <summary>
		/// Unity also has an overload with allowDestroyingAssets, which this stub lacks.
		/// </summary>
		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
			{
				obj.OnDestroyObject();
			}
		}

		internal virtual void OnDestroyObject()
		{
			m_isDestroyed = true;
		}

		/// <summary>
		/// Here a child object moves its whole root to the persistent scene; Unity applies
		/// DontDestroyOnLoad only to root objects and warns otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = target as GameObject ?? (target as Component)?.gameObject;
			if (gameObject != null)
			{
				gameObject.transform.root.gameObject.m_scene = SceneManagement.Scene.s_dontDestroyOnLoad;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		// The array is of the asked type, as the engine makes it (callers cast it: "as Renderer[]").
		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = GameObject.s_all.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components.Prepend<Object>(o))
				.Where(o => type.IsInstanceOfType(o) && !(o is Behaviour b && !b.enabled)).ToArray();
			var array = (Object[])Array.CreateInstance(type, found.Length);
			found.CopyTo(array, 0);
			return array;
		}
	}
}
