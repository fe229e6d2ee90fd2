/*
 * Shows a location name in a text field and hides it on Close. Open either looks the message up as
 * a unique text id or shows it as given, and has no showing or animation guard, so a repeated call
 * just replaces the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiLocationNameWindow : UiBaseWindow
	{
		[SerializeField]
		private Text m_txtLocationName;

		public override bool showing
		{
			get
			{
				GameObject gameObject = base.gameObject;
				return gameObject.activeSelf;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
		}

		public void Open(string message, bool isUniqueTextId = true)
		{
			SetActive(true);
			if (isUniqueTextId)
			{
				m_txtLocationName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(message);
			}
			else
			{
				m_txtLocationName.text = message;
			}
		}

		public void Close()
		{
			SetActive(false);
		}
	}
}
