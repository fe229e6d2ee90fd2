// Stand-in for the Unity engine's UnityEngine.Events.UnityEventBase: the list of listeners that a
// UnityEvent calls in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		private readonly List<Delegate> m_listeners = new List<Delegate>();

		protected void AddDelegate(Delegate call)
		{
			m_listeners.Add(call);
		}

		protected void RemoveDelegate(Delegate call)
		{
			m_listeners.Remove(call);
		}

		public void RemoveAllListeners()
		{
			m_listeners.Clear();
		}

		// A copy, so a listener may add or remove listeners while the event runs.
		protected Delegate[] GetDelegates()
		{
			return m_listeners.ToArray();
		}
	}
}
