// Stand-in for the Unity engine's MonoBehaviour: the game's scripts. The engine's messages (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, ...) are found by name, as the engine
// does, and called by the object model and PlayerLoop; coroutines run in PlayerLoop's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal static readonly List<MonoBehaviour> s_awoken = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
		bool m_awoken;
		internal bool m_enabledCalled;
		internal bool m_started;

		internal override void Refresh()
		{
			bool active = !m_isDestroyed && gameObject.activeInHierarchy;
			if (active && !m_awoken)
			{
				m_awoken = true;
				s_awoken.Add(this);
				SendMessage("Awake");
			}
			else if (!active && m_awoken)
			{
				StopAllCoroutines();
			}
			bool enable = m_enabled && !m_isDestroyed && gameObject.activeInHierarchy;
			if (m_awoken && enable != m_enabledCalled)
			{
				m_enabledCalled = enable;
				if (enable)
				{
					// A script enabled again updates after those enabled before it, as in the engine.
					s_awoken.Remove(this);
					s_awoken.Add(this);
				}
				SendMessage(enable ? "OnEnable" : "OnDisable");
			}
		}

		// Calls the message method of that name if the script has one; an exception is logged, as the engine does.
		internal void SendMessage(string methodName, params object[] args)
		{
			Type type = GetType();
			if (!s_messages.TryGetValue((type, methodName), out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
				}
				s_messages[(type, methodName)] = method;
			}
			try
			{
				method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e, this);
			}
		}

		internal override void OnDestroyObject()
		{
			StopAllCoroutines();
			if (m_enabledCalled)
			{
				m_enabledCalled = false;
				SendMessage("OnDisable");
			}
			if (m_awoken)
			{
				SendMessage("OnDestroy");
			}
			s_awoken.Remove(this);
			base.OnDestroyObject();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var coroutine = new Coroutine(this, routine);
			PlayerLoop.s_coroutines.Add(coroutine);
			coroutine.Advance();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			routine?.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			PlayerLoop.s_coroutines.Find(c => c.m_owner == this && c.m_routine == routine && !c.m_done)?.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in PlayerLoop.s_coroutines.Where(c => c.m_owner == this).ToList())
			{
				coroutine.Stop();
			}
		}
	}
}
