/*
 * Fills one row of the pause screen's buff/debuff scroll. It reads the name, time and description
 * at the row's index from the character page window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// バトルのポーズ画面の味方キャラ情報スクロールのアイテム.
	/// </summary>
	public class UiBattlePauseCharacterScrollItem : UiInfiniteScrollItemBase
	{
		[SerializeField]
		private Text m_txtName;
		[SerializeField]
		private Text m_txtTime;
		[SerializeField]
		private Text m_txtDescription;
		[SerializeField]
		private UiBattlePauseCharacterPageWindow m_battlePauseCharaPageWindow;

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
			if (itemIndex < 0) {
				return;
			}

			string name = m_battlePauseCharaPageWindow.GetBuffDebuffName(itemIndex);
			string time = m_battlePauseCharaPageWindow.GetBuffDebuffTime(itemIndex);
			string description = m_battlePauseCharaPageWindow.GetBuffDebuffDescription(itemIndex);
			// A null or empty name means the index has no effect, so all three texts are blanked
			// and a row past the end shows nothing.
			if (name.IsNullOrEmpty()) {
				m_txtName.text = null;
				m_txtTime.text = null;
				m_txtDescription.text = null;
			} else {
				m_txtName.text = name;
				m_txtTime.text = time;
				m_txtDescription.text = description;
			}
		}
	}
}
