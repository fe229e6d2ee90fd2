/*
 * Draws one row of an infinite-scroll equipment list, using the item at this row's index in the
 * owning list window's itemList. A row past the end of the list, or holding a null entry, clears
 * its name and hides its button. Weapons and guards show their unique name and strengthening
 * count. Spritnite shows its own name, falling back to the master text name, and its sublimation
 * count. The list window's IsEnableListButton decides whether the row is clickable and whether it
 * is tinted white or gray.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiCampMenuEquipmentListItem : UiInfiniteScrollItemBase
    {
        //=========================================================================
        // 公開変数.
        //=========================================================================
        [SerializeField]
        private Image m_imgIcon;

        [SerializeField]
        private Text m_txtName;

        [SerializeField]
        private GameObject m_goSublimation;

        [SerializeField]
        private Text m_txtSublimationNum;

        [SerializeField]
        private UiCampMenuWindowEquipmentItemList m_uiCampMenuWindowEquipmentItemList;

        //=========================================================================
        // イベントハンドラ.
        //=========================================================================
        protected override void Awake()
        {
            base.Awake();
        }

        //=========================================================================
        // 公開関数.
        //=========================================================================
        public override void UpdateItem(int itemIndex)
        {
            // Negative indexes are ignored, and the row keeps what it last showed.
            if (itemIndex < 0) return;

            SetItemButton(itemIndex);
        }

        public void ResetItem()
        {
            // Redraws the row at its current index, for example after the list window's contents
            // have changed.
            if (this.index < 0) return;

            this.SetItemButton(this.index);
        }

        /// <summary>
        /// The clickedUi argument is not used, because each row holds a single item; the result is
        /// the list entry at this row's index.
        /// </summary>
        public Item GetClickedItem(UiSelectableController clickedUi)
        {
            return m_uiCampMenuWindowEquipmentItemList.itemList[this.index];
        }

        //=========================================================================
        // 非公開関数.
        //=========================================================================
        private void SetItemButton(int index)
        {
            // A row past the end of the list clears its name and hides its only button.
            if (index >= m_uiCampMenuWindowEquipmentItemList.itemList.Count)
            {
                m_txtName.text = null;
                m_selectUis[0].gameObject.SetActive(false);
                return;
            }

            var item = m_uiCampMenuWindowEquipmentItemList.itemList[index];

            if(item == null)
            {
                m_txtName.text = null;
                m_selectUis[0].gameObject.SetActive(false);
                return;
            }

            m_selectUis[0].gameObject.SetActive(true);

            // The icon is set before the category switch, so every non-null item gets its icon.
            m_imgIcon.sprite = UiCommon.GetItemIconSprite(item.itemId);

            // Categories other than the three handled below leave the name, badge and count as a
            // previous item left them.
            switch (item.category) {
                case ItemCategory.Weapon:
                case ItemCategory.Guard:
                    m_txtName.text = MasterDataManager.instance.GetUniqueTextName(item.itemId);
                    // Sizes the label box to the text's preferred width.
                    m_txtName.rectTransform.SetSizeDeltaX(m_txtName.preferredWidth);

                    int count = ItemCommon.GetStrengtheningCount(item);
                    // The badge and number appear only when the count is above zero, though the
                    // text is still set (for example to "0").
                    m_goSublimation.SetActive(count > 0);
                    m_txtSublimationNum.gameObject.SetActive(count > 0);
                    m_txtSublimationNum.text = count.ToString();
                    break;
                case ItemCategory.Spritnite:
                    ItemSpritniteParameter param = item.GetParameter<ItemSpritniteParameter>();

                    m_txtName.text = param.name;
                    // A Spritnite with no name of its own falls back to the master text name for
                    // its item id.
                    if (m_txtName.text.IsNullOrEmpty()) {
                        m_txtName.text = MasterDataManager.instance.GetUniqueTextName(item.itemId);
                    }

                    m_txtName.rectTransform.SetSizeDeltaX(m_txtName.preferredWidth);

                    int num = param.sublimationList.Count;
                    m_goSublimation.SetActive(num > 0);
                    m_txtSublimationNum.gameObject.SetActive(num > 0);
                    m_txtSublimationNum.text = num.ToString();
                    break;
            }

            // セット中のものは選択不可.
            if(m_uiCampMenuWindowEquipmentItemList.IsEnableListButton(index))
            {
                m_selectUis[0].EnableClick();
                UiCommon.SetColor(m_txtName, UiCommon.ColorType.White);
                UiCommon.SetColor(m_imgIcon, UiCommon.ColorType.White);
            }
            else
            {
                m_selectUis[0].DisableClick();
                UiCommon.SetColor(m_txtName, UiCommon.ColorType.Gray);
                UiCommon.SetColor(m_imgIcon, UiCommon.ColorType.Gray);
            }
        }
    }
}
