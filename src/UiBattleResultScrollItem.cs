/*
 * Fills one row of the battle result's item scroll with the icon, name and count at its index, all
 * read from the result window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// バトルのリザルトの獲得アイテム情報スクロールのアイテム.
	/// </summary>
	public class UiBattleResultScrollItem : UiInfiniteScrollItemBase
	{
		[SerializeField]
		private UiBattleResultWindow m_battleResultWindow;
		[SerializeField]
		private Image m_imgItemIcon;
		[SerializeField]
		private Text m_txtItemName;
		[SerializeField]
		private Text m_txtItemNum;

		protected override void Awake()
		{
			base.Awake();
		}

		/// <summary>
		/// スクロールアイテムの更新時のコールバック.
		/// </summary>
		/// <param name="itemIndex">アイテム番号.</param>
		public override void UpdateItem(int itemIndex)
		{
			// A negative index leaves the row unchanged.
			if (itemIndex < 0) {
				return;
			}

			// スプライトと名前と数
			m_imgItemIcon.sprite = m_battleResultWindow.GetSuccessItemIcon(itemIndex);
			m_txtItemName.text = m_battleResultWindow.GetSuccessItemName(itemIndex);
			m_txtItemNum.text = m_battleResultWindow.GetSuccessItemNum(itemIndex).ToString();
		}
	}
}
