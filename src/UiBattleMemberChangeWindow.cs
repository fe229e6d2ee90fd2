/*
 * Lists the battle manager's sub-player members so one can be swapped in for the selected battle
 * character. Open shows the list only when a character is selected and sub members exist;
 * otherwise it goes back to the battle UI through the cancel handler. Picking an item records a
 * member-change action by its characterId and then goes back the same way.
 */
using UnityEngine.UI;

namespace Garveto
{
    public class UiBattleMemberChangeWindow : UiBattleBaseWindow
    {
        [UnityEngine.HeaderAttribute("UiBattleMemberChangeWindow")]
        [UnityEngine.SerializeField]
        UiSelectableController m_btnCancel;

        public override bool showing { get { return gameObject.activeSelf; } }

        /// <summary>
        /// The Cross key is routed to the cancel button, so pressing it behaves like clicking that
        /// button.
        /// </summary>
        public override void PreInitialize()
        {
            this.SetScrollItemClickUiAction(OnBtnScrollItemClicked);
            this.AddInputToClickUi(KeyConfig.Cross, m_btnCancel);
            this.AddClickUiAction(m_btnCancel, OnBtnCancelClicked);
        }
        public override void Initialize()
        {
            Awake();
            Close();
        }
        public override void Uninitialize()
        {
            Close();
        }
        public override void Open()
        {
            if (showing)
                return;

            //サポートメンバー取得
            if (OpenSubMemberList())
                return;

            // サポートメンバーがいない場合、UiCancel相当の処理を行い戦闘状態へ戻る.
            OnBtnCancelClicked(null);
        }
        public override void Close()
        {
            if (!showing)
                return;

            SetSelectUi(null);
            // Every item is cleared before the window hides, and each is cast to
            // UiBattleMemberChangeItem.
            for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
            {
                var item = m_infiniteScrollView.m_scrollItemList[i] as UiBattleMemberChangeItem;
                item.Clear();
            }
            SetActive(false);
        }
        public override void UpdateBattleLoop()
        {
            if (!showing)
                return;
        }

        bool OpenSubMemberList()
        {
            var mananger = SingletonMonoBehaviour<BattleManager>.instance;
            var subList = mananger.subPlayerParamList;
            // Returns false without activating anything when no character is selected or the sub
            // list is null or empty.
            if (m_battleWindow.selectBattleChara == null ||
                subList.IsNullOrEmpty())
                return false;

            SetActive(true);

            var cnt = subList.Count;
            m_infiniteScrollView.Initialize(cnt);
            // Focus starts on the first selectable of the first item.
            SetSelectUi(m_infiniteScrollView.GetScrollItem(0).m_selectUis[0]);

            return true;
        }

        void OnBtnCancelClicked(UiSelectableController clickedUi)
        {
            m_battleWindow.ReturnBattleUiState();
        }
        void OnBtnScrollItemClicked(UiSelectableController clickedUi)
        {
            var item = clickedUi.m_parentScrollItem as UiBattleMemberChangeItem;
            if (item != null)
            {
                var id = item.characterId;
                // With an empty id or no selected character the action is skipped, but the UI
                // still returns to the battle state below.
                if (m_battleWindow.selectBattleChara != null && !id.IsNullOrEmpty())
                {
                    m_battleWindow.selectBattleChara.SetActionMemberChangePlayer(id);
                }
                m_battleWindow.ReturnBattleUiState();
            }
        }
    }
}
