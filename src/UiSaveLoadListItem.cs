/*
 * Draws one save/load slot row from the save/load window's save data list at the row's index. A
 * slot marked new shows only its new marker. Any other slot shows the save data group with its
 * clear marker and its title, date, time and location text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiSaveLoadListItem : UiInfiniteScrollItemBase
	{
		[SerializeField]
		private Image m_imgButton;

		[SerializeField]
		private GameObject m_goNew;

		[SerializeField]
		private GameObject m_goSaveDataRoot;

		[SerializeField]
		private GameObject m_goClear;

		[SerializeField]
		private Text m_txtTitle;

		[SerializeField]
		private Text m_txtDate;

		[SerializeField]
		private Text m_txtTime;

		[SerializeField]
		private Text m_txtLocation;

		[SerializeField]
		private UiSaveLoadWindow m_uiSaveLoadWindow;

		protected override void Awake()
		{
			base.Awake();
		}

		public override void UpdateItem(int itemIndex)
		{
			// A negative index leaves the row unchanged. An index past the end of the list hides
			// the row, so rows beyond the slot count stay hidden.
			if (itemIndex >= 0)
			{
				if (itemIndex >= m_uiSaveLoadWindow.saveDataList.Count)
				{
					((Component)this).gameObject.SetActive(false);
					return;
				}
				((Component)this).gameObject.SetActive(true);
				UiSaveLoadWindow.SaveDataInfo saveDataInfo = m_uiSaveLoadWindow.saveDataList[itemIndex];
				if (saveDataInfo.isNew)
				{
					m_goNew.SetActive(true);
					m_goSaveDataRoot.SetActive(false);
					return;
				}
				m_goNew.SetActive(false);
				m_goSaveDataRoot.SetActive(true);
				m_goClear.SetActive(saveDataInfo.m_header.m_isClear);
				m_txtTitle.text = saveDataInfo.GetTitleText();
				m_txtDate.text = saveDataInfo.GetDateText();
				m_txtTime.text = saveDataInfo.GetTimeText();
				m_txtLocation.text = saveDataInfo.GetLocationText();
			}
		}

		/// <summary>
		/// Redraws the row from its current index.
		/// </summary>
		public void ResetItem()
		{
			UpdateItem(index);
		}

		public void SetSprite(Sprite sprite)
		{
			m_imgButton.sprite = sprite;
		}
	}
}
