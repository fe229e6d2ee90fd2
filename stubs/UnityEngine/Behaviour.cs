// Stand-in for the Unity engine's Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled != value)
				{
					m_enabled = value;
					Refresh();
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && gameObject.activeInHierarchy; }
		}

		// Runs the lifecycle messages that the object's activity and enabled state call for.
		internal virtual void Refresh()
		{
		}
	}
}
