/*
 * Shows a modal list of sort buttons and reports the chosen index through a callback when it
 * closes. Open resets the choice to -1 and stores the callback. Clicking a sort button records its
 * position in m_btnSorts and closes the window, while the close button or the Cross key closes it
 * with the index unchanged. Close invokes the callback before hiding, and Open and Close are both
 * ignored while an animation is playing or when the window is already in the target state.
 */
using UnityEngine;


namespace Garveto
{
    public class UiSortSelectWindow : UiBaseWindow
    {
        /// <summary>ソートボタン</summary>
        [SerializeField]
        UiSelectableController[] m_btnSorts;

        /// <summary>戻るボタン</summary>
        [SerializeField]
        private UiSelectableController m_btnClose;

        [SerializeField]
        private System.Action<int> m_onClose;

        /// <summary>表示中</summary>
        public override bool showing { get { return gameObject.activeSelf; } }

        public int selectedIndex { get; private set; }


        #region Unity methods

        protected override void Awake()
        {
            base.Awake();
            // Starts hidden. The Cross key is routed to the close button, which is also removed
            // from focus navigation by DisableSelect and given SE ID 1.
            SetActive(false);

            AddInputToClickUi(KeyConfig.Cross, m_btnClose);

            for (var i = 0; i < m_btnSorts.Length; i++) {
                AddClickUiAction(m_btnSorts[i], OnClickSortButton);
            }

            AddClickUiAction(m_btnClose, OnClickeBackButton);

            m_btnClose.DisableSelect();
            m_btnClose.seIdClicked = 1;
        }

        protected override void Update()
        {
            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.SortFinish);

            // base.Update handles navigation; if it left selectingUi unchanged, up input jumps to
            // the last sort button and down input to the first, so navigation wraps at both ends.
            var before = selectingUi;
            base.Update();
            if (before == selectingUi) {
                if (inputUp) {
                    SetSelectUi(m_btnSorts[m_btnSorts.Length - 1], true);
                }
                else if (inputDown) {
                    SetSelectUi(m_btnSorts[0], true);
                }
            }
        }

        #endregion


        #region Button callbacks

        void OnClickSortButton(UiSelectableController clickedUi)
        {
            // If clickedUi is not in the array, selectedIndex keeps the -1 that Open set.
            for (var index = 0; index < m_btnSorts.Length; index++) {
                if (m_btnSorts[index] == clickedUi) {
                    selectedIndex = index;
                    break;
                }
            }

            Close();
        }

        void OnClickeBackButton(UiSelectableController clickedUi)
        {
            Close();
        }

        #endregion

        public override void SetActive(bool active)
        {
            base.SetActive(active);
        }

        public void Open(System.Action<int> onClose = null)
        {
            if (showing || animCtrl != null && animCtrl.playing) {
                return;
            }

            // The callback receives -1 when the window closes through the back button or Cross.
            this.selectedIndex = -1;
            m_onClose = onClose;

            SetSelectUi(m_defaultSelectUi, false);
            SetActive(true);
        }

        public void Close()
        {
            if (!showing || animCtrl != null && animCtrl.playing) {
                return;
            }

            // The callback runs while the window is still active.
            m_onClose.Call(selectedIndex);
            SetActive(false);
        }
    }
}
