// Stand-in for the Unity engine's GameObject: a named node holding its Transform and components,
// active or not; adding a component runs its Awake and OnEnable as the engine does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal SceneManagement.Scene m_scene = SceneManagement.SceneManager.GetActiveScene();

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			s_all.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)m_components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Any string is accepted here; Unity throws when the tag is not defined in the project's
		/// tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		/// <summary>
		/// Any int is accepted here, where Unity only allows layers 0 to 31.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return m_activeSelf && !m_isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf != value)
			{
				m_activeSelf = value;
				RefreshTree();
			}
		}

		internal void Attach(Component component)
		{
			component.m_gameObject = this;
			m_components.Add(component);
		}

		// Runs the lifecycle messages (Awake, OnEnable, OnDisable) that a change of activity calls for, parents first.
		internal void RefreshTree()
		{
			foreach (Behaviour behaviour in m_components.OfType<Behaviour>().ToList())
			{
				behaviour.Refresh();
			}
			foreach (Transform child in transform.m_children.ToList())
			{
				child.gameObject.RefreshTree();
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// DisallowMultipleComponent is not checked here, so a second copy of such a component is
		/// added, where Unity refuses it.
		/// </summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type type in require.m_types.Where(t => GetComponent(t) == null))
				{
					AddComponent(type);
				}
			}
			var component = (Component)Activator.CreateInstance(componentType, true);
			if (component is Transform transform)
			{
				this.transform.MoveTo(transform);
				m_components[0] = transform;
				transform.m_gameObject = this;
				return transform;
			}
			Attach(component);
			(component as Behaviour)?.Refresh();
			return component;
		}

		public T GetComponent<T>()
		{
			return m_components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return m_components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T[] GetComponents<T>()
		{
			return m_components.OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Descendants(includeInactive).SelectMany(o => o.m_components.OfType<T>()).ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			result.Clear();
			result.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		public T GetComponentInParent<T>()
		{
			return GetComponentsInParent<T>().FirstOrDefault();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (includeInactive || activeInHierarchy)
				{
					found.AddRange(t.gameObject.m_components.OfType<T>());
				}
			}
			return found.ToArray();
		}

		IEnumerable<GameObject> Descendants(bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
			{
				yield return this;
			}
			foreach (Transform child in transform.m_children.ToList())
			{
				foreach (GameObject o in child.gameObject.Descendants(includeInactive))
				{
					yield return o;
				}
			}
		}

		// Finds an active object by name, or by a path of names from a root object ("a/b").
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/', 2);
			foreach (GameObject o in s_all.ToList())
			{
				bool match = path.Length == 1 ? o.name == path[0] : o.transform.parent == null && o.name == path[0];
				Transform found = !match ? null : path.Length == 1 ? o.transform : o.transform.Find(path[1]);
				if (found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// An unknown tag gives null here, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return s_all.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		internal override void OnDestroyObject()
		{
			foreach (Transform child in transform.m_children.ToList())
			{
				child.gameObject.OnDestroyObject();
			}
			foreach (Component component in m_components.Skip(1).Reverse().ToList())
			{
				component.OnDestroyObject();
			}
			transform.m_isDestroyed = true;
			transform.parent?.m_children.Remove(transform);
			s_all.Remove(this);
			m_isDestroyed = true;
		}
	}
}
