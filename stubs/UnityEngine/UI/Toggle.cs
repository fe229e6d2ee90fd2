// Stand-in for the Unity engine's UnityEngine.UI.Toggle: an on/off control; turning one on turns
// the others of its group off.
namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		[SerializeField]
		private bool m_isOn;
		[SerializeField]
		private ToggleGroup m_group;

		public ToggleGroup group
		{
			get { return m_group; }
			set
			{
				if (m_group != null)
				{
					m_group.UnregisterToggle(this);
				}
				m_group = value;
				if (m_group != null)
				{
					m_group.RegisterToggle(this);
				}
			}
		}

		public bool isOn
		{
			get { return m_isOn; }
			set
			{
				m_isOn = value;
				if (value && m_group != null)
				{
					m_group.NotifyToggleOn(this);
				}
			}
		}

		// A toggle copied with its group joins it here.
		protected override void OnEnable()
		{
			base.OnEnable();
			if (m_group != null)
			{
				m_group.RegisterToggle(this);
			}
		}
	}
}
