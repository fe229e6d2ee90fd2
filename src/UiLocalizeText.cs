/*
 * Fills the sibling Text with the static text stored under m_key each time the object is enabled;
 * the Text component is fetched once and cached, and ResetText refills it on demand.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	// ローカライズするためのテキストコンポーネント
	[RequireComponent(typeof(Text))]
	public class UiLocalizeText : UiBaseMonoBehaviour
	{
		// データからテキストを取り出す際のキー
		public string m_key;

		Text m_text;

		Text text
		{
			get
			{
				if (m_text == null)
				{
					m_text = GetComponent<Text>();
				}
				return m_text;
			}
		}

		void OnEnable()
		{
			ResetText();
		}

		// テキストを再セットする
		public void ResetText()
		{
			if(text == null)
			{
				return;
			}
			m_text.text = MasterDataManager.instance.GetStaticTextData(m_key);
		}
	}
}
