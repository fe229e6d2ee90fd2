/*
 * Abstract base for the battle sub-windows. It declares the lifecycle hooks the battle screen
 * drives: pre-initialize, initialize, open, close, a per-frame battle update and uninitialize.
 * Awake caches the parent UiBattleWindow and is guarded, so subclasses can call it explicitly
 * without repeating setup. Update extends the base update with a cursor jump into the infinite
 * scroll list.
 */
using UnityEngine;

namespace Garveto
{
    public abstract class UiBattleBaseWindow : UiBaseWindow
    {
        /// <summary>
        /// Found with GetComponentInParent in Awake, so the window must sit under a UiBattleWindow
        /// in the hierarchy. It stays null until Awake runs.
        /// </summary>
        protected UiBattleWindow m_battleWindow = null;

        /// <summary>
        /// Set at the end of the first Awake. Later calls, whether Unity's own or explicit ones
        /// from Initialize, return early.
        /// </summary>
        protected bool m_awaked = false;

        #region Abstract
        public abstract void PreInitialize();
        public abstract void Initialize();
        public abstract void Uninitialize();
        public abstract void Open();
        public abstract void Close();
        public abstract void UpdateBattleLoop();
        #endregion Abstract

        protected override void Awake()
        {
            if (m_awaked == true)
            {
                return;
            }

            base.Awake();

            m_battleWindow = GetComponentInParent<UiBattleWindow>();

            m_awaked = true;
        }

        protected override void Update()
        {
            // Captured before base.Update so the jump below only fires when the base update did
            // not move the cursor this frame.
            var lastSelectUi = selectingUi;

            base.Update();

            // Scroll対象外に選択カーソルがある場合、上下で上下スクロール対象に移動
            if (m_infiniteScrollView != null && m_infiniteScrollView.gameObject.activeSelf == true && m_infiniteScrollView.itemMaxCount >= 2 && selectingUi != null && selectingUi.m_parentScrollItem != null && selectingUi == lastSelectUi)
            {
                // Requires an active list with at least two items. Up wraps to the last item and
                // Down to item 0. In both cases the selection is cleared, the list is scrolled so
                // the item exists, and then its first selectable is focused. Example: with 5
                // items, Up scrolls to index 4.
                if (inputUp == true)
                {
                    // 解除
                    SetSelectUi(null, false);

                    // スクロール
                    m_infiniteScrollView.Scroll(m_infiniteScrollView.itemMaxCount - 1, true);

                    // フォーカス
                    SetSelectUi(m_infiniteScrollView.GetScrollItem(m_infiniteScrollView.itemMaxCount - 1).m_selectUis[0], true);
                }
                else if (inputDown == true)
                {
                    // 解除
                    SetSelectUi(null, false);

                    // スクロール
                    m_infiniteScrollView.Scroll(0, true);

                    // フォーカス
                    SetSelectUi(m_infiniteScrollView.GetScrollItem(0).m_selectUis[0], true);
                }
            }
        }
    }
}
