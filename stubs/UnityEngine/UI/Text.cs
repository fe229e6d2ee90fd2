// Stand-in for the Unity engine's UnityEngine.UI.Text: keeps its string and settings and draws
// nothing. preferredWidth is a simple measure: half the font size for a narrow character, the
// whole for a wide one, rich text tags left out, the widest line counted.
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		private static readonly Regex s_richTextTag = new Regex("</?(b|i|size|color)(=[^>]*)?>");

		[SerializeField]
		private string m_text = string.Empty;
		[SerializeField]
		private int m_fontSize = 14;
		[SerializeField]
		private float m_lineSpacing = 1f;
		[SerializeField]
		private bool m_supportRichText = true;
		[SerializeField]
		private TextAnchor m_alignment;
		[SerializeField]
		private HorizontalWrapMode m_horizontalOverflow;

		public string text
		{
			get { return m_text; }
			set { m_text = value ?? string.Empty; }
		}

		public float lineSpacing
		{
			get { return m_lineSpacing; }
			set { m_lineSpacing = value; }
		}

		public bool supportRichText
		{
			get { return m_supportRichText; }
			set { m_supportRichText = value; }
		}

		public TextAnchor alignment
		{
			get { return m_alignment; }
			set { m_alignment = value; }
		}

		public HorizontalWrapMode horizontalOverflow
		{
			get { return m_horizontalOverflow; }
			set { m_horizontalOverflow = value; }
		}

		public float preferredWidth
		{
			get
			{
				string shown = supportRichText ? s_richTextTag.Replace(m_text, string.Empty) : m_text;
				float widest = 0f;
				foreach (string line in shown.Split('\n'))
				{
					float width = 0f;
					foreach (char c in line)
					{
						width += c >= 0x1100 ? m_fontSize : m_fontSize * 0.5f;
					}
					widest = Mathf.Max(widest, width);
				}
				return widest;
			}
		}
	}
}
