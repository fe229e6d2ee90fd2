// Stand-in for the Unity engine's UnityEngine.UI.ToggleGroup: the toggles of which only one is on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		private readonly List<Toggle> m_toggles = new List<Toggle>();

		internal void RegisterToggle(Toggle toggle)
		{
			if (!m_toggles.Contains(toggle))
			{
				m_toggles.Add(toggle);
			}
		}

		internal void UnregisterToggle(Toggle toggle)
		{
			m_toggles.Remove(toggle);
		}

		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in m_toggles)
			{
				if (other != toggle)
				{
					other.isOn = false;
				}
			}
		}
	}
}
