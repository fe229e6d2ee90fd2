/*
 * Draws one row of an infinite-scroll list of floor passive entries, taken by index from the
 * memory window's floorPassiveList. The name comes from the saved artifact name for the entry's
 * placement id, falling back to the master text name for the artifact id. The row is white only
 * when both m_enable and m_enableArea are set, while clickability depends on m_enableArea alone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiCampMenuMemoryFloorPassiveListItem : UiInfiniteScrollItemBase
    {
        //=========================================================================
        // 公開変数.
        //=========================================================================
        [SerializeField]
        private Text m_txtName;

        [SerializeField]
        private UiCampMenuWindowMemory m_uiCampMenuWindowMemory;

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
            if (itemIndex < 0) return;

            SetItemButton(itemIndex);
        }

        //=========================================================================
        // 非公開関数.
        //=========================================================================
        private void SetItemButton(int index)
        {
            // An index past the end returns without touching the row, so it keeps whatever it
            // showed before.
            if (index >= m_uiCampMenuWindowMemory.floorPassiveList.Count)
            {
                return;
            }

            var infomation = m_uiCampMenuWindowMemory.floorPassiveList[index];

            m_txtName.text = SaveDataManager.instance.GetArtifactName(infomation.m_placementId);
            if (m_txtName.text.IsNullOrEmpty())
            {
                m_txtName.text = MasterDataManager.instance.GetUniqueTextName(infomation.m_artifactParam.m_id);
            }

            // Example: m_enable true with m_enableArea false gives gray and unclickable; m_enable
            // false with m_enableArea true gives gray but clickable.
            UiCommon.SetColor(m_txtName, (infomation.m_enable && infomation.m_enableArea) ? UiCommon.ColorType.White : UiCommon.ColorType.Gray);

            if (infomation.m_enableArea)
            {
                m_selectUis[0].EnableClick();
            }
            else
            {
                m_selectUis[0].DisableClick();
            }
        }
    }
}
