/*
 * Fills one original command list cell from originalCommandInfoList of the linked
 * UiRecordWindowOriginalCommand. Negative indexes are skipped, and an index past the list blanks
 * and hides the cell. Otherwise the cell shows a new mark for unbrowsed entries and the command's
 * name.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiRecordOriginalCommandListItem : UiInfiniteScrollItemBase
    {

        [SerializeField]
        private Image m_imgNew;
        [SerializeField]
        private Text m_txt;

        [SerializeField]
        private UiRecordWindowOriginalCommand m_uiRecordWindowOriginalCommand;

        protected override void Awake()
        {
            base.Awake();
        }

        // スクロールビューに表示されたときのイベントハンドラ
        public override void UpdateItem(int itemIndex)
        {
            if (itemIndex < 0)
            {
                return;
            }
            SetItemButton(itemIndex);
        }

        // Listのアイテム画像を表示
        private void SetItemButton(int itemIndex)
        {
            UiSelectableController select_ui = m_selectUis[0];

            List<UiRecordWindow.OriginalCommandInfo> list = m_uiRecordWindowOriginalCommand.originalCommandInfoList;

            // Index 3 in a list of 3 entries is past the end, so the text is cleared and the
            // selectable hidden.
            if (list == null || list.Count <= itemIndex)
            {
                m_txt.text = null;
                select_ui.gameObject.SetActive(false);
                return;
            }

            select_ui.gameObject.SetActive(true);

            // The new mark shows only while the entry's m_isBrowsed is false.
            m_imgNew.gameObject.SetActive(!list[itemIndex].m_isBrowsed);

            // The name stored in save data wins; when it is null or empty, the master data text
            // name for the same id is used.
            m_txt.text = SingletonMonoBehaviour<SaveDataManager>.instance.GetOriginalCommandName(list[itemIndex].m_id);
            if (m_txt.text.IsNullOrEmpty())
            {
                m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(list[itemIndex].m_id);
            }
        }
    }
}
