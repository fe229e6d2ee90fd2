/*
 * Fills one row of the shop's special-effect list from the owning special-effect window. The
 * window's type picks the source list. Strengthning rows read strengtheningItemList and are greyed
 * and made unclickable when ItemCommon.IsEnableStrengthening rejects the candidate for the
 * window's current item. Inherit rows read inheritSrcItemList and are always white and clickable.
 * A negative or out-of-range index, or a null inherit entry, returns early and leaves the row's
 * previous text and click state in place.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// ショップの特殊効果リストアイテムUI.
    /// </summary>
    public class UiShopSpecialEffectListItem : UiInfiniteScrollItemBase
    {
        // テキスト名.
        [SerializeField]
        private Text m_txtName;
        // ショップ特殊効果ウィンドウ.
        [SerializeField]
        private UiShopWindowSpecialEffect m_uiShopWindowSpecialEffect;

        /// <summary>
        /// Unity Awake.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// インデックスを指定してアイテム情報を更新.
        /// </summary>
        /// <param name="itemIndex">アイテムのインデックス.負の値なら何もしない.</param>
        public override void UpdateItem(int itemIndex)
        {
            if (itemIndex < 0)
            {
                return;
            }
            // The item index is used unchanged as an index into whichever list the window's type
            // selects.
            SetItemButton(itemIndex);
        }

        private void SetItemButton(int index)
        {
            // Only the Strengthning and Inherit types fill a row; with any other type the switch
            // does nothing and the row keeps its previous content.
            switch(m_uiShopWindowSpecialEffect.type)
            {
                case UiShopWindowSpecialEffect.Type.Strengthning:
                    SetItemButtonNormal(index);
                    break;
                case UiShopWindowSpecialEffect.Type.Inherit:
                    SetItemButtonInherit(index);
                    break;
            }
        }

        /// <summary>
        /// ノーマルの特殊効果ボタンのセット
        /// </summary>
        /// <param name="index">表示リストのインデックス</param>
        private void SetItemButtonNormal(int index)
        {
            // An index at or past the end of the list returns before anything is touched. For
            // example, index 5 with a 5-entry list leaves this row's earlier text and colour
            // showing.
            if (index >= m_uiShopWindowSpecialEffect.strengtheningItemList.Count)
            {
                return;
            }

            Item itemData = m_uiShopWindowSpecialEffect.strengtheningItemList[index];

            m_selectUis[0].gameObject.SetActive(true);

            m_txtName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(itemData.itemId);

            // Both branches below set colour and click state together, so a recycled row never
            // stays grey but clickable, or white but disabled.
            bool isEnableStrengthning = ItemCommon.IsEnableStrengthening(m_uiShopWindowSpecialEffect.item, itemData);

            if (isEnableStrengthning)
            {
                UiCommon.SetColor(m_txtName, UiCommon.ColorType.White);
                m_selectUis[0].EnableClick();
            }
            else
            {
                UiCommon.SetColor(m_txtName, UiCommon.ColorType.Gray);
                m_selectUis[0].DisableClick();
            }
        }

        /// <summary>
        /// 通常引継の特殊効果ボタンのセット
        /// </summary>
        /// <param name="index">表示リストのインデックス</param>
        private void SetItemButtonInherit(int index)
        {
            if (index >= m_uiShopWindowSpecialEffect.inheritSrcItemList.Count)
            {
                return;
            }

            // Inherit rows reset click state and colour here, so nothing an earlier
            // Strengthning setup left on this row remains.
            Item itemData = m_uiShopWindowSpecialEffect.inheritSrcItemList[index];

            // 例外安全でハジく
            if (itemData == null)
            {
                return;
            }

            // No eligibility check applies to inherit sources, so the row is shown and enabled
            // unconditionally once the entry exists.
            m_selectUis[0].gameObject.SetActive(true);

            m_txtName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(itemData.itemId);

            UiCommon.SetColor(m_txtName, UiCommon.ColorType.White);
            m_selectUis[0].EnableClick();
        }
    }
}
