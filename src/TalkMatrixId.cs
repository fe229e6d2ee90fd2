using System.Collections.Generic;

namespace Garveto
{
	/// <summary>
	/// The talk matrix id of the conversation: unset until a value is added, then the values in the
	/// order they came, Current being the last.
	/// </summary>
	public class TalkMatrixId
	{
		private List<string> m_values = new List<string>();

		public bool IsDefined { get { return m_values.Count > 0; } }
		public string Current { get { return m_values[m_values.Count - 1]; } }

		public void AddNewValue(string value)
		{
			m_values.Add(value);
		}
	}
}
