/*
 * Shows a modal list of two or three names, lets the player pick one by click or up/down input,
 * and reports the picked index through a callback when it closes. Open picks the two-line or
 * three-line layout by reparenting the panel, fills the labels, resets selectedIndex to -1 and
 * shows the window. A name click records its index and calls Close, while the close button or the
 * Cross key calls Close without changing the index. Close invokes the stored callback before
 * hiding, and Open and Close both do nothing while the window's animation is playing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Garveto
{
    /// <summary>
    /// 2行または3行の名前から1つを選択するウィンドウのクラス
    /// </summary>
    public class UiChangeNameSelectWindow : UiBaseWindow
    {
        /// <summary>
        /// Name buttons and m_txtNames are parallel by index: button i shows label i, and a click
        /// on it reports i.
        /// </summary>
        [SerializeField]
        private UiSelectableController[] m_btnNames;
        [SerializeField]
        private Text[] m_txtNames;
        [SerializeField]
        private UiSelectableController m_btnClose;

        /// <summary>
        /// 選択した名前のインデックス外部通達用コールバック
        /// </summary>
        [SerializeField]
        private System.Action<int> m_onClose;

        /// <summary>
        /// ウィンドウパネル
        /// </summary>
        [SerializeField]
        private RectTransform m_transWindow;
        [SerializeField]
        private Transform m_transTwoLine;
        [SerializeField]
        private Transform m_transThreeLine;

        /// <summary>
        /// Visibility is the object's own active flag, which is what Open and Close gate on.
        /// </summary>
        public override bool showing
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        /// <summary>
        /// Open sets this to -1 and only a name click changes it, so a close through the back
        /// button or Cross key normally reports -1.
        /// </summary>
        public int selectedIndex
        {
            get;
            private set;
        }

        protected override void Awake()
        {
            base.Awake();
            SetActive(false);

            // The Cross key is routed to the close button, so it reaches the same
            // OnClickeBackButton handler as a click.
            AddInputToClickUi(KeyConfig.Cross, m_btnClose);

            for (int i = 0; i < m_btnNames.Length; i++)
            {
                AddClickUiAction(m_btnNames[i], OnClickChangeNameButton);
            }
            AddClickUiAction(m_btnClose, OnClickeBackButton);

            m_btnClose.DisableSelect();
            m_btnClose.seIdClicked = se_sys.DECIDE;
        }

        protected override void Update()
        {
            // The selection is captured before base.Update handles navigation, to tell afterwards
            // whether it moved this frame.
            var tmpSelecting = this.selectingUi;

            base.Update();

            // Only when base navigation left the selection unchanged does up jump to the bottom
            // name and down to the top one. For example, if up from index 0 is not handled by the
            // base, the three-line layout lands on index 2.
            if (this.selectingUi == tmpSelecting)
            {
                if (this.inputUp)
                {
                    // The panel's current parent tells which layout Open chose: the two-line
                    // layout ends at index 1, the three-line one at index 2.
                    if (m_transWindow.transform.parent == m_transTwoLine)
                    {
                        SetSelectUi(m_btnNames[1]);
                    }
                    else
                    {
                        SetSelectUi(m_btnNames[2]);
                    }
                }
                else if (this.inputDown)
                {
                    SetSelectUi(m_btnNames[0]);
                }
            }
        }

        /// <summary>
        /// 名前変更ボタンをクリックしたとき
        /// </summary>
        /// <param name="clickedUi"></param>
        private void OnClickChangeNameButton(UiSelectableController clickedUi)
        {
            // The clicked button is matched by reference, so its array position becomes the
            // reported index.
            for (int i = 0; i < m_btnNames.Length; i++)
            {
                if (m_btnNames[i] == clickedUi)
                {
                    selectedIndex = i;
                    break;
                }
            }
            Close();//close
        }

        /// <summary>
        /// 戻るボタンを押したときのコールバック
        /// </summary>
        /// <param name="clickedUi">クリックしたUi</param>
        private void OnClickeBackButton(UiSelectableController clickedUi)
        {
            Close();
        }

        public override void SetActive(bool active)
        {
            base.SetActive(active);
        }

        /// <summary>
        /// ウィンドウを開く
        /// </summary>
        /// <param name="names">表示する名前のリスト</param>
        /// <param name="onClose">閉じたときの通達コールバック</param>
        public void Open(List<string> names, System.Action<int> onClose = null)
        {
            // A reopen while visible or mid-animation is ignored, so the callback and labels of a
            // showing window are not replaced.
            if (this.showing || (this.animCtrl != null && this.animCtrl.playing))
            {
                return;
            }

            // ウィンドウパネルの親を選択
            if (names.Count <= 2)
            {
                m_transWindow.transform.SetParent(m_transTwoLine);
            }
            else
            {
                m_transWindow.transform.SetParent(m_transThreeLine);
            }
            // Zero offsets make the panel's edges coincide with its anchors inside the newly
            // chosen parent.
            m_transWindow.offsetMax = Vector2.zero;
            m_transWindow.offsetMin = Vector2.zero;

            // 名前を設定
            for (int i = 0; i < m_txtNames.Length; i++)
            {
                // Buttons past the name count are hidden; for example, two names with three
                // buttons hides button 2. The break keeps i inside m_btnNames when there are more
                // labels than buttons.
                if (i >= names.Count)
                {
                    if (i >= m_btnNames.Length)
                        break;
                    m_btnNames[i].gameObject.SetActive(false);
                }
                else
                {
                    m_btnNames[i].gameObject.SetActive(true);
                    m_txtNames[i].text = names[i];
                }
            }

            // Reset so that a close without a name click reports -1.
            selectedIndex = -1;

            m_onClose = onClose;

            // デフォルトで選択中のUiを設定
            SetSelectUi(m_defaultSelectUi, false);

            SetActive(true);
        }

        /// <summary>
        /// ウィンドウを閉じる
        /// </summary>
        public void Close()
        {
            if (!this.showing || (this.animCtrl != null && this.animCtrl.playing))
            {
                return;
            }

            // The callback receives selectedIndex while the window is still active, and the window
            // hides afterwards.
            m_onClose.Call(selectedIndex);

            SetActive(false);
        }
    }
}
