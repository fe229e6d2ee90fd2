/*
 * Draws one row of a scrolling item grid that holds selectUiNum slots. Row n covers list entries
 * n×selectUiNum up to n×selectUiNum + selectUiNum − 1 of the item window's itemList. Each slot's
 * Item is cached in m_Items, so GetClickedItem can map a clicked button back to its item. Slots
 * past the end of the list are hidden. Unique items hide their possession counts, and other items
 * show "held / max".
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiCampMenuItemListItem : UiInfiniteScrollItemBase
    {
        /// <summary>
        /// UI references for one slot; m_objects[i] belongs with the button m_selectUis[i].
        /// </summary>
        [System.Serializable]
        public class Objects
        {
            [SerializeField]
            public Text m_txtName;

            [SerializeField]
            public Text m_txtPossession;

            [SerializeField]
            public Text m_txtPossessionMax;

            [SerializeField]
            public Text m_txtPossessionSlash;

            [SerializeField]
            public Image m_image;
        }

        //=========================================================================
        // 公開変数.
        //=========================================================================
        [SerializeField]
        private Objects[] m_objects;

        [SerializeField]
        private UiCampMenuWindowItem m_uiCampMenuWindowItem;

        /// <summary>
        /// Items in slot order, with length selectUiNum; an entry is null when its slot is empty.
        /// </summary>
        private Item[] m_Items;

        /// <summary>
        /// Index in the item list of this row's first slot.
        /// </summary>
        private int m_startIndex;

        //=========================================================================
        // イベントハンドラ.
        //=========================================================================
        protected override void Awake()
        {
            base.Awake();

            // Allocated by Awake or lazily by UpdateItem, whichever runs first.
            if (m_Items == null) {
                m_Items = new Item[selectUiNum];
            }
        }

        //=========================================================================
        // 公開関数.
        //=========================================================================
        public override void UpdateItem(int itemIndex)
        {
            if (itemIndex < 0) return;

            if (m_Items == null) {
                m_Items = new Item[selectUiNum];
            }

            // Example: with selectUiNum 4 and itemIndex 3, the start is 12 and the slots show
            // entries 12 to 15.
            m_startIndex = selectUiNum * itemIndex;

            // Without the item window, the start index is stored but no slots are filled.
            if (m_uiCampMenuWindowItem == null) return;

            var itemList = m_uiCampMenuWindowItem.itemList;

            for (int i = 0; i < selectUiNum; ++i)
            {
                // Cleared first so that a slot past the list end stays null and SetItemButton
                // hides it.
                m_Items[i] = null;

                if ((m_startIndex + i) < itemList.Count)
                {
                    m_Items[i] = itemList[m_startIndex + i];
                }

                this.SetItemButton(i);
            }
        }

        /// <summary>
        /// Refreshes only the slots that currently hold an item; empty slots stay empty even if the
        /// list has grown. If the list has shrunk below this row's start, the whole row is hidden.
        /// For example, a row starting at 12 is hidden when the list drops to 12 entries.
        /// </summary>
        public void ResetItem()
        {
            if (m_Items == null) {
                return;
            }

            var itemList = m_uiCampMenuWindowItem.itemList;

            for (int i = 0; i < m_Items.Length; ++i)
            {
                if (m_Items[i] == null) {
                    continue;
                }

                m_Items[i] = null;

                if ((m_startIndex + i) < itemList.Count)
                {
                    m_Items[i] = itemList[m_startIndex + i];
                }

                this.SetItemButton(i);
            }

            if (m_startIndex >= itemList.Count) {
                this.gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Finds the clicked button among the slots by reference. It returns null when there is no
        /// match or when the matching slot is empty.
        /// </summary>
        public Item GetClickedItem(UiSelectableController clickedUi)
        {
            if (m_Items == null) {
                return null;
            }
            for( int i = 0; i < selectUiNum; i++)
            {
                if(m_selectUis[i] == clickedUi)
                {
                    return m_Items[i];
                }
            }
            return null;
        }

        //=========================================================================
        // 非公開関数.
        //=========================================================================
        private void SetItemButton(int index)
        {
            var item = m_Items[index];
            var button = m_selectUis[index];
            var txtName = m_objects[index].m_txtName;
            var txtPossesion = m_objects[index].m_txtPossession;
            var txtPossesionMax = m_objects[index].m_txtPossessionMax;
            var txtSlash = m_objects[index].m_txtPossessionSlash;
            var image = m_objects[index].m_image;


            // An empty slot clears its name and hides its button.
            if (item == null)
            {
                txtName.text = null;
                button.gameObject.SetActive(false);
                return;
            }

            button.gameObject.SetActive(true);

            image.sprite = UiCommon.GetItemIconSprite(item.itemId);

            txtName.text = MasterDataManager.instance.GetUniqueTextName(item.itemId);

            // Unique items hide the count, slash and max. Other items show, for example, 3 / 99.
            if(item.isUnique)
            {
                txtPossesion.gameObject.SetActive(false);
                txtPossesionMax.gameObject.SetActive(false);
                txtSlash.gameObject.SetActive(false);
            }
            else
            {
                txtPossesion.gameObject.SetActive(true);
                txtPossesionMax.gameObject.SetActive(true);
                txtSlash.gameObject.SetActive(true);
                txtPossesion.text = item.possessionNumber.ToString();
                txtPossesionMax.text = item.possessionMax.ToString();
            }
        }
    }
}
