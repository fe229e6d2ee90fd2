/*
 * Draws one tip per scroll row. The row index picks an entry from the tips window's tipsIdList,
 * and the name comes from master text, with the tip id itself as fallback. The new mark shows
 * while save data has not recorded the tip as browsed. Rows past the list end, or with no list,
 * hide their selectable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiCampMenuTipsListItem : UiInfiniteScrollItemBase
	{
		[SerializeField]
		private Text m_txt;
		[SerializeField]
		private Image m_imgNew;
		[SerializeField]
		private UiCampMenuWindowTips m_uiCampMenuWindowTips;

		#region ====================== MonoBehaviour ======================

		protected override void Awake()
		{
			base.Awake();
		}

		public override void UpdateItem(int itemIndex)
		{
			if (itemIndex < 0) return;

			SetItemButton(itemIndex);
		}

		#endregion


		private void SetItemButton(int itemIndex)
		{
			var select = m_selectUis[0];
			var list = m_uiCampMenuWindowTips.tipsIdList;

			if (list == null || list.Count <= itemIndex)
			{
				m_txt.text = null;
				select.gameObject.SetActive(false);
				return;
			}
			select.gameObject.SetActive(true);

			var tipsId = list[itemIndex].m_tipsId;

			m_txt.text = MasterDataManager.instance.GetUniqueTextName(tipsId);
			if (m_txt.text.IsNullOrEmpty())
			{
				m_txt.text = tipsId;
			}

			m_imgNew.gameObject.SetActive(!SingletonMonoBehaviour<SaveDataManager>.instance.IsTipsBrowsed(tipsId));
		}
	}
}
