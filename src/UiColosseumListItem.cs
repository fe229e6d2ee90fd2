/*
 * Row of the colosseum window's scrolling list. It shows the name of the entry at its index in
 * that window's paramList, or blanks itself when there is no entry there.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// 決闘アイテムリスト用のアイテム
    /// </summary>
    public class UiColosseumListItem : UiInfiniteScrollItemBase
    {
        [SerializeField]
        private Text m_txtName = null;
        [SerializeField]
        private UiColosseumWindow m_uiColosseumWindow = null;

        protected override void Awake()
        {
            base.Awake();
        }

        public override void UpdateItem(int itemIndex)
        {
            if (itemIndex < 0)
            {
                return;
            }

            SetItemButton(itemIndex);
        }

        // アイテムの情報を再セットしたい場合はこちら
        public void ResetItem()
        {
            // Re-applies the index the row already holds, skipping it when negative, as UpdateItem
            // does.
            if (index < 0)
            {
                return;
            }

            SetItemButton(index);
        }

        // ボタン情報のセット
        private void SetItemButton(int index)
        {
            // An index past the list, or a null entry, clears the name and hides the first select
            // UI, so rows beyond the data show as empty.
            if (index >= m_uiColosseumWindow.paramList.Count)
            {
                m_txtName.text = null;
                m_selectUis[0].gameObject.SetActive(false);
                return;
            }

            var param = m_uiColosseumWindow.paramList[index];
            if (param == null)
            {
                m_txtName.text = null;
                m_selectUis[0].gameObject.SetActive(false);
                return;
            }
            m_selectUis[0].gameObject.SetActive(true);

            m_txtName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(param.m_id, Language.Invalid);
        }
    }
}
