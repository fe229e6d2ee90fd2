/*
 * Fills one location list cell from the floor list of the linked UiRecordWindowLocation.
 * UpdateItem skips negative indexes. SetItemButton writes the floor's text name, looked up by its
 * id, and shows the new mark for floors not yet browsed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiRecordLocationListItem : UiInfiniteScrollItemBase
    {

        [SerializeField]
        private Image m_imgNew;
        [SerializeField]
        private Text m_txt;

        [SerializeField]
        private UiRecordWindowLocation m_uiRecordWindowLocation;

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

            List<UiRecordWindow.FloorInfo> floorIdList = m_uiRecordWindowLocation.floorIdList;

            // A missing list or an index past its end, e.g. index 4 with 4 floors, blanks the text
            // and hides the selectable.
            if (floorIdList == null || floorIdList.Count <= itemIndex)
            {
                m_txt.text = null;
                select_ui.gameObject.SetActive(false);
                return;
            }

            select_ui.gameObject.SetActive(true);
            var name = floorIdList[itemIndex].m_id;

            // The new mark shows only while m_isBrowsed is false.
            m_imgNew.gameObject.SetActive(!floorIdList[itemIndex].m_isBrowsed);

            m_txt.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(name);
        }
    }
}
