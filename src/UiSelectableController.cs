/*
 * Wraps a UI selectable so its parent window can drive focus, clicks, toggles and sound effects.
 * Pointer down, up and click events set the pressed flag and are forwarded to the window found
 * above this object, while each frame the selection highlight is matched to that window's
 * selectingUi. Four neighbour links give directional navigation and can be filled from the world
 * positions of the window's other controllers. Toggle state is checked against the last recorded
 * value so ToggleUpdateCheck can force a change when a click has not flipped it, after which the
 * owning UiToggleGroupController resyncs every member.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace Garveto
{
    public class UiSelectableController : UiBaseMonoBehaviour,
        IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        /// <summary>
        /// Directional navigation targets; AutoSetNearUi overwrites only the directions it finds a
        /// candidate for, and ClearNearUi sets all four to null.
        /// </summary>
        public UiSelectableController m_upUi;
        public UiSelectableController m_downUi;
        public UiSelectableController m_leftUi;
        public UiSelectableController m_rightUi;

        [SerializeField, Button("AutoSetNearUi", "上下左右のUIを自動設定")]
        bool m_autoSetNearUi;
        [SerializeField, Button("ClearNearUi", "上下左右のUIをクリア")]
        bool m_clearNearUi;

        /// <summary>
        /// Selection highlight: Awake hides it, and UpdateGoSelectUi keeps it active exactly while
        /// the parent window's selectingUi is this controller.
        /// </summary>
        public GameObject m_goSelectUi;
        /// <summary>
        /// Overlay shown while clicks are disabled; DisableClick activates it and EnableClick,
        /// which Awake also runs, hides it.
        /// </summary>
        [SerializeField]
        GameObject m_goDisableClickUi;

        [System.NonSerialized]
        public UiInfiniteScrollItemBase m_parentScrollItem;

        // キャンセル音を使うかどうか
        [SerializeField]
        private bool m_playCancelSeOnClicked;

        UiBaseWindow m_parentWindow;
        Toggle m_toggle;
        /// <summary>
        /// Last isOn value written by SetToggleValue or ToggleUpdateCheck, compared with the live
        /// toggle to tell whether a click has already changed it.
        /// </summary>
        bool m_lastToggleValue;

        // 決定
        private int m_seIdClicked;
        [SerializeField]
        private bool m_isEnableSeClicked = true;
        [SerializeField]
        private bool m_isEnableSeClickedDisable = true;
        [SerializeField]
        private bool m_isEnableSeSelected = true;
        // 不可アクション
        private int m_seIdClickedDisable = 3;
        // フォーカス移動
        private int m_seIdSelected = 2;
        // キャンセル
        private int m_seIdCanceled = 1;
        /// <summary>
        /// Master switch that each PlaySe method checks before its own per-kind flag; it is private
        /// and not serialized, so it starts true on every instance.
        /// </summary>
        private bool m_isEnableSe = true;

        /// <summary>
        /// Set on pointer down and cleared on pointer up, OnDisable, any focus change and
        /// DisableClick, so a held press is not left set across those events.
        /// </summary>
        public bool pressed { get; private set; }

        /// <summary>
        /// Focusability follows the selectable's enabled flag (EnableSelect/DisableSelect), while
        /// canClick follows interactable (EnableClick/DisableClick); activeSelf ignores whether
        /// parents are inactive.
        /// </summary>
        public bool canSelect {
            get {
                return gameObject.activeSelf && selectable.enabled;
            }
        }

        public bool canClick {
            get {
                return gameObject.activeSelf && selectable.interactable;
            }
        }

        /// <summary>
        /// Found with GetComponentInParent, which also checks this GameObject, and then cached;
        /// while no window is found, the lookup repeats on every access.
        /// </summary>
        public UiBaseWindow parentWindow {
            get {
                if (m_parentWindow == null) {
                    m_parentWindow = GetComponentInParent<UiBaseWindow>();
                }

                return m_parentWindow;
            }
        }

        /// <summary>
        /// Null when the selectable is not a Toggle, and in that case the toggle methods below
        /// return without effect.
        /// </summary>
        Toggle toggle {
            get {
                if (m_toggle == null) {
                    m_toggle = selectable as Toggle;
                }

                return m_toggle;
            }
        }

        public bool isToggleOn {
            get {
                return toggle != null && toggle.isOn;
            }
        }

        /// <summary>押された時のSEID</summary>
        public int seIdClicked
        {
            get { return m_seIdClicked; }
            set { m_seIdClicked = value; }
        }

        /// <summary>押せない時のSEID</summary>
        public int seIdClickedDisable
        {
            get { return m_seIdClickedDisable; }
            set { m_seIdClickedDisable = value; }
        }

        /// <summary>フォーカス移動時のSEID</summary>
        public int seIdSelected
        {
            get { return m_seIdSelected; }
            set { m_seIdSelected = value; }
        }

        /// <summary>キャンセル時のSEID</summary>
        public int seIdCanceled
        {
            get { return m_seIdCanceled; }
            set { m_seIdCanceled = value; }
        }

        public bool isEnableSe
        {
            get { return m_isEnableSe; }
            set { m_isEnableSe = value; }
        }

        public bool isEnableSeClicked
        {
            get { return m_isEnableSeClicked; }
            set { m_isEnableSeClicked = value; }
        }

        public bool isEnableSeClickedDisable
        {
            get { return m_isEnableSeClickedDisable; }
            set { m_isEnableSeClickedDisable = value; }
        }

        public bool isEnableSeSelected
        {
            get { return m_isEnableSeSelected; }
            set { m_isEnableSeSelected = value; }
        }


        #region unity methods

        /// <summary>
        /// Every instance starts with the highlight hidden and clicking enabled, whatever state the
        /// overlay and interactable had in the scene.
        /// </summary>
        void Awake()
        {
            if (m_goSelectUi != null) m_goSelectUi.SetActive(false);

            EnableClick();
        }

        void Update()
        {
            UpdateGoSelectUi();
        }

        #endregion


        /// <summary>
        /// SetActive is called only when the current state differs from the wanted one, so running
        /// this every frame does not reapply it.
        /// </summary>
        public void UpdateGoSelectUi()
        {
            if (m_goSelectUi == null || parentWindow == null) {
                return;
            }

            if (!m_goSelectUi.activeSelf && parentWindow.selectingUi == this) {
                m_goSelectUi.SetActive(true);
            }
            else if (m_goSelectUi.activeSelf && parentWindow.selectingUi != this) {
                m_goSelectUi.SetActive(false);
            }
        }

        #region EventSystem


        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            // The press is recorded even without a parent window; only the notification needs one.
            this.pressed = true;

            if (parentWindow == null) {
                return;
            }

            // 押した瞬間だけの判定を取りたいときはこれ使って parentWindow.actionUi.pressed とかで取る
            parentWindow.RegistOnDown(this);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            this.pressed = false;

            if (parentWindow == null) {
                return;
            }

            // 離した瞬間だけの判定を取りたいときはこれ使って parentWindow.actionUi.pressed とかで取る
            parentWindow.RegistOnUp(this);
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (parentWindow == null) {
                return;
            }

            // イベント側にクリックされたUIを通知
            parentWindow.RegistOnClick(this);
        }

        // OnApplicationFocus() が届かない場合があって
        // そのときにコントローラーボタンを押したままアプリをサスペンドさせた場合
        // アプリがレジュームされたときに何かの拍子で Down 情報が残ってるから
        // OnDisable で強制的に Up させる
        void OnDisable()
        {
            // Only a press that is still held is released, so disabling an idle control sends no
            // RegistOnUp.
            if (pressed) {
                pressed = false;

                if (parentWindow != null) {
                    parentWindow.RegistOnUp(this);
                }
            }
        }

        void OnApplicationFocus(bool focusStatus)
        {
            // 上記理由（Surpend - Windowメッセージのサブセット参照）によって OnApplicationFocus(false) が届かない場合対策
            // 押した状態で OnApplicationFocus(false) 来たら強制 Up
            if (pressed) {
                pressed = false;

                if (parentWindow != null) {
                    parentWindow.RegistOnUp(this);
                }
            }
        }

        #endregion

        public void EnableSelect()
        {
            selectable.enabled = true;
        }

        public void DisableSelect()
        {
            selectable.enabled = false;
        }

        /// <summary>
        /// Clickability is set through interactable and the overlay; selectable.enabled, and with
        /// it focus navigation, is left untouched.
        /// </summary>
        public void EnableClick()
        {
            if (m_goDisableClickUi != null) m_goDisableClickUi.SetActive(false);
            selectable.interactable = true;
        }

        public void DisableClick()
        {
            if (m_goDisableClickUi != null) m_goDisableClickUi.SetActive(true);

            selectable.interactable = false;
            // Clears pressed directly without calling RegistOnUp on the window.
            pressed = false;
        }

        /// <summary>
        /// Writes the value and its record together, so a later ToggleUpdateCheck sees no pending
        /// change.
        /// </summary>
        public void SetToggleValue(bool val)
        {
            if (toggle == null) {
                return;
            }

            toggle.isOn = val;
            m_lastToggleValue = val;
        }

        /// <summary>
        /// Example: if the record is false and isOn still reads false, the click did not flip it,
        /// so isOn becomes true; if isOn already reads true it is left as is. Either way the record
        /// ends as true.
        /// </summary>
        public void ToggleUpdateCheck()
        {
            if (toggle == null) {
                return;
            }

            if (m_lastToggleValue == toggle.isOn) {
                toggle.isOn = !toggle.isOn;
            }

            m_lastToggleValue = toggle.isOn;

            // The ToggleGroup may have switched other members off, so the group controller
            // rewrites each member's record from its current isOn.
            if (toggle.group != null) {
                var toggleGroup = toggle.group.GetComponent<UiToggleGroupController>();

                if (toggleGroup != null) {
                    toggleGroup.SetAllToggleCurrentValue();
                }
            }
        }

        /// <summary>
        /// Picks, for each direction, the nearest controller that belongs to the same parent
        /// window, compared by world position.
        /// </summary>
        public void AutoSetNearUi()
        {
            if (parentWindow == null) {
                return;
            }

            // Includes inactive children; the filter below drops controllers whose nearest window
            // is a nested one.
            var uis = parentWindow.GetComponentsInChildren<UiSelectableController>(true);
            if (uis.IsNullOrEmpty()) {
                return;
            }

            var targets = System.Array.FindAll(uis, x => x.parentWindow == parentWindow);
            if (targets.IsNullOrEmpty()) {
                return;
            }

            // A candidate counts as up only if its y is not SafeEquals to this y and is greater,
            // so controllers on the same row, this one included, are excluded. Since x is not
            // constrained, the nearest one may sit diagonally. Left and right apply the same rule
            // on x.
            var up = System.Array.FindAll(targets, x => !x.transform.position.y.SafeEquals(transform.position.y) && x.transform.position.y > transform.position.y).GetNearestComponent(transform.position);
            var down = System.Array.FindAll(targets, x => !x.transform.position.y.SafeEquals(transform.position.y) && x.transform.position.y < transform.position.y).GetNearestComponent(transform.position);
            var left = System.Array.FindAll(targets, x => !x.transform.position.x.SafeEquals(transform.position.x) && x.transform.position.x < transform.position.x).GetNearestComponent(transform.position);
            var right = System.Array.FindAll(targets, x => !x.transform.position.x.SafeEquals(transform.position.x) && x.transform.position.x > transform.position.x).GetNearestComponent(transform.position);

            // A direction with no candidate keeps its previous link instead of being cleared.
            if (up != null) {
                m_upUi = up;
            }

            if (down != null) {
                m_downUi = down;
            }

            if (left != null) {
                m_leftUi = left;
            }

            if (right != null) {
                m_rightUi = right;
            }
        }

        public void ClearNearUi()
        {
            m_upUi = null;
            m_downUi = null;
            m_leftUi = null;
            m_rightUi = null;
        }

        public void PlaySeClicked()
        {
            // A negative seIdClicked blocks this SE even when the cancel SE is configured, because
            // the check comes before choosing which ID to play.
            if (seIdClicked < 0 || !m_isEnableSe || !m_isEnableSeClicked) return;

            if (m_playCancelSeOnClicked) {
                SoundManager.instance.PlaySe(seIdCanceled);
            }
            else {
                SoundManager.instance.PlaySe(seIdClicked);
            }
        }

        public void PlaySeClickedDisable()
        {
            // Each PlaySe method needs a non-negative ID, the master switch and its own flag, so
            // setting one ID to -1 silences only that kind.
            if (seIdClickedDisable < 0 || !m_isEnableSe || !m_isEnableSeClickedDisable) return;
            SoundManager.instance.PlaySe(seIdClickedDisable);
        }

        public void PlaySeSelected()
        {
            if (seIdSelected < 0 || !m_isEnableSe || !m_isEnableSeSelected) return;
            SoundManager.instance.PlaySe(seIdSelected);
        }
    }
}
