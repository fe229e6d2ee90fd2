// Stand-in for the Unity engine's UnityEngine.UI.InputField: an editable line of text, cut to its
// character limit (0 for none); there is no keyboard behind it.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[SerializeField]
		private string m_text = string.Empty;
		[SerializeField]
		private int m_characterLimit;

		public int characterLimit
		{
			get { return m_characterLimit; }
			set
			{
				m_characterLimit = Mathf.Max(0, value);
				text = m_text;
			}
		}

		public string text
		{
			get { return m_text; }
			set
			{
				m_text = value ?? string.Empty;
				if (m_characterLimit > 0 && m_text.Length > m_characterLimit)
				{
					m_text = m_text.Substring(0, m_characterLimit);
				}
			}
		}
	}
}
