// Stand-in for the Unity engine's UnityEngine.UI.Slider: a value kept between a minimum and a
// maximum.
namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[SerializeField]
		private float m_minValue;
		[SerializeField]
		private float m_maxValue = 1f;
		[SerializeField]
		private float m_value;

		public float minValue
		{
			get { return m_minValue; }
			set
			{
				m_minValue = value;
				this.value = m_value;
			}
		}

		public float maxValue
		{
			get { return m_maxValue; }
			set
			{
				m_maxValue = value;
				this.value = m_value;
			}
		}

		public float value
		{
			get { return m_value; }
			set { m_value = Mathf.Clamp(value, m_minValue, m_maxValue); }
		}
	}
}
