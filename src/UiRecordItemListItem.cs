/*
 * Fills one row of the record window's infinite-scroll item list with an item name and a "new"
 * marker, reading the window's itemInfoList at the row's index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiRecordItemListItem : UiInfiniteScrollItemBase
	{
		[SerializeField]
		private Image m_imgNew;
		[SerializeField]
		private Text m_txt;
		[SerializeField]
		private UiRecordWindowItem m_uiRecordWindowItem = null;

		protected override void Awake()
		{
			base.Awake();
		}

		public override void UpdateItem(int itemIndex)
		{
			// Negative indexes are ignored and leave the row as it was.
			if (itemIndex < 0)
			{
				return;
			}

			SetItemButton(itemIndex);
		}

		private void SetItemButton(int itemIndex)
		{
			var uiButton = m_selectUis[0];

			var infoList = m_uiRecordWindowItem.itemInfoList;
			// Rows past the end of the list, or any row while the list is null, have their text
			// cleared and their button hidden.
			if (infoList == null || infoList.Count <= itemIndex)
			{
				m_txt.text = null;
				uiButton.gameObject.SetActive(false);
				return;
			}
			uiButton.gameObject.SetActive(true);

			// The "new" marker shows until the entry has been browsed.
			m_imgNew.gameObject.SetActive(!infoList[itemIndex].m_isBrowsed);
			m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(infoList[itemIndex].m_id, Language.Invalid, 0, true);
			if (m_txt.text.IsNullOrEmpty())
			{
				// If no display name is found, the raw id is shown instead.
				m_txt.text = infoList[itemIndex].m_id;
			}
		}
	}
}
