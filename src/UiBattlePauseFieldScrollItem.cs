/*
 * Shows one field artifact's name in the pause screen scroll. It takes the ID at its index from
 * the field page window's list and keeps it, so the page can read which artifact the selected row
 * represents.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// バトルのポーズ画面フィールドアーティファクト情報スクロールのアイテム.
	/// </summary>
	public class UiBattlePauseFieldScrollItem : UiInfiniteScrollItemBase
	{
		[SerializeField]
		private Text m_txtName;
		[SerializeField]
		private UiBattlePauseFieldPageWindow m_battlePauseFieldPageWindow;
		private string m_artifactId;

		/// <summary>
		/// アーティファクトID.
		/// </summary>
		public string artifactId
		{
			get { return m_artifactId; }
		}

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
			// An index past the list clears the ID, so selectingArtifactId returns null for this
			// row.
			if (m_battlePauseFieldPageWindow.battleArtifactIdList.Count <= itemIndex) {
				m_artifactId = null;
				m_txtName.text = null;
				return;
			}
			m_artifactId = m_battlePauseFieldPageWindow.battleArtifactIdList[itemIndex];
			m_txtName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(m_artifactId, Language.Invalid, 0, true);
		}
	}
}
