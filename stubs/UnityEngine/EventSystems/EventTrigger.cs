// Stand-in for the Unity engine's UnityEngine.EventSystems.EventTrigger: keeps a list of entries,
// each an event type and the callbacks for it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class EventTrigger : MonoBehaviour
	{
		[SerializeField]
		private List<Entry> m_triggers = new List<Entry>();

		public List<Entry> triggers
		{
			get { return m_triggers; }
		}

		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;

			public TriggerEvent callback = new TriggerEvent();
		}
	}
}
