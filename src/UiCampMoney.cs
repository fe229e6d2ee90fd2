/*
 * Shows the player's money on the camp screen: Open activates the object and writes the current
 * money from SaveDataManager, and Close deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;



namespace Garveto
{
	public class UiCampMoney : UiBaseMonoBehaviour
	{
		[SerializeField] private Text m_txtMoney = null;

		// アウェイク時に1度だけ実行
		private void Awake()
		{
		}
		
		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}


		public void Open()
		{
			SetActive(true);
			SetText(SaveDataManager.instance.money.ToString());
		}

		public void Close()
		{
			SetActive(false);
		}

		public void SetText(string title)
		{
			// Skipped when no text component is assigned.
			if (m_txtMoney)
			{
				m_txtMoney.text = title;
			}
		}
	}



}
