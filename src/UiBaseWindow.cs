/*
 * Abstract base for UI windows that turns controller input into cursor movement between linked
 * selectable elements and into click events. Each Update reads one input value from the UI
 * manager, expands it into per-device and merged direction flags with repeat throttling, moves the
 * selection along neighbour links or through an infinite scroll view, and then turns submit and
 * mapped buttons into clicks, of which the first clickable one runs its registered callback.
 * LateUpdate clears every input flag and the down, up and click lists, so a registration, whether
 * made by this window or by another, lasts only until this window's next LateUpdate. Windows can
 * also temporarily switch off their enabled graphics and play animations through a lazily found or
 * created animation controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// Subclasses must implement showing; a subclass that overrides Awake, OnEnable, Update,
    /// LateUpdate or OnDestroy needs to call the base version, because selection setup, input
    /// clearing and event dispatch all happen there.
    /// </summary>
    public abstract class UiBaseWindow : UiBaseMonoBehaviour
    {
        /// <summary>
        /// Cursor graphic that SetSelectUi shows and reparents under the selected element, and
        /// hides when the selection is cleared.
        /// </summary>
        [SerializeField]
        private RectTransform m_rectTransSelectUi;

        #region セレクトを行う対象に関する設定項目

        /// <summary>
        /// Applied in Awake only when assigned; SetSelectUi ignores it if its canSelect is false,
        /// leaving nothing selected.
        /// </summary>
        [SerializeField]
        protected UiSelectableController m_defaultSelectUi;                  //起動時に選択状態にする

        /// <summary>
        /// When assigned, OnEnable resets its viewport's anchors and pivot each time the window is
        /// enabled.
        /// </summary>
        [SerializeField]
        protected ScrollRect m_scrollRect;

        /// <summary>
        /// Enables the scroll-aware navigation in UpdateScrollItemSelectUi and the one-time click
        /// callback registration in AddScrollItemClickUiAction; both do nothing while it is null.
        /// </summary>
        [SerializeField]
        protected UiInfiniteScrollView m_infiniteScrollView;

        /// <summary>
        /// 現在選択中のUi
        /// </summary>
        public UiSelectableController selectingUi
        {
            // Changed only through SetSelectUi, which keeps the cursor graphic in step with it.
            get;
            private set;
        }

        #endregion

        #region 入力に関する設定項目

        /// <summary>
        /// 決定ボタンとしてL1ボタンを設定する
        /// </summary>
        protected bool m_enableSubmitL1;

        /// <summary>
        /// インプットカーソルの移動ボタンに左スティックを設定する
        /// </summary>
        protected bool m_enableSelectLeftStick;

        /// <summary>
        /// インプットカーソルの移動ボタンに右スティックを設定する
        /// </summary>
        protected bool m_enableSelectRightStick;

        /// <summary>
        /// インプットカーソルの移動ボタンにDPadを設定する
        /// </summary>
        protected bool m_enableSelectDpad;

        /// <summary>
        /// インプットカーソルの左方向移動ボタンにL1ボタンを設定する
        /// 決定ボタンにL1を使う場合は無効になる
        /// </summary>
        protected bool m_enableSelectL1;

        /// <summary>
        /// インプットカーソルの右方向移動ボタンにR1ボタンを設定する
        /// </summary>
        protected bool m_enableSelectR1;

        /// <summary>
        /// キー入力のリピート入力を有効にする
        /// </summary>
        protected bool m_enableSelectRepeat;

        /// <summary>
        /// ScrollView外の上UI
        /// </summary>
        protected UiSelectableController m_uiScrollViewOutUp;

        /// <summary>
        /// ScrollView外の下UI
        /// </summary>
        protected UiSelectableController m_uiScrollViewOutDown;

        /// <summary>
        /// ScrollView外の左UI
        /// </summary>
        protected UiSelectableController m_uiScrollViewOutLeft;

        /// <summary>
        /// ScrollView外の右UI
        /// </summary>
        protected UiSelectableController m_uiScrollViewOutRight;

        /// <summary>
        /// 上方向への押下を検知
        /// </summary>
        protected bool inputUp { get; private set; }

        /// <summary>
        /// 下方向への押下を検知
        /// </summary>
        protected bool inputDown { get; private set; }

        /// <summary>
        /// 左方向への押下を検知
        /// </summary>
        protected bool inputLeft { get; private set; }

        /// <summary>
        /// 右方向への押下を検知
        /// </summary>
        protected bool inputRight { get; private set; }

        /// <summary>
        /// 上方向への押下リピートを検知
        /// </summary>
        protected bool repeatUp { get; private set; }

        /// <summary>
        /// 下方向への押下リピートを検知
        /// </summary>
        protected bool repeatDown { get; private set; }

        /// <summary>
        /// 左方向への押下リピートを検知
        /// </summary>
        protected bool repeatLeft { get; private set; }

        /// <summary>
        /// 右方向への押下リピートを検知
        /// </summary>
        protected bool repeatRight { get; private set; }

        /// <summary>
        /// 上方向への押下を検知（Lスティック限定
        /// </summary>
        protected bool inputUpLstick { get; private set; }

        /// <summary>
        /// 下方向への押下を検知（Lスティック限定
        /// </summary>
        protected bool inputDownLstick { get; private set; }

        /// <summary>
        /// 左方向への押下を検知（Lスティック限定
        /// </summary>
        protected bool inputLeftLstick { get; private set; }

        /// <summary>
        /// 右方向への押下を検知（Lスティック限定
        /// </summary>
        protected bool inputRightLstick { get; private set; }

        /// <summary>
        /// 上方向への押下リピートを検知（Lスティック限定
        /// </summary>
        protected bool repeatUpLstick { get; private set; }

        /// <summary>
        /// 下方向への押下リピートを検知（Lスティック限定
        /// </summary>
        protected bool repeatDownLstick { get; private set; }

        /// <summary>
        /// 左方向への押下リピートを検知（Lスティック限定
        /// </summary>
        protected bool repeatLeftLstick { get; private set; }

        /// <summary>
        /// 右方向への押下リピートを検知（Lスティック限定
        /// </summary>
        protected bool repeatRightLstick { get; private set; }

        /// <summary>
        /// 上方向への押下を検知（Rスティック限定
        /// </summary>
        protected bool inputUpRstick { get; private set; }

        /// <summary>
        /// 下方向への押下を検知（Rスティック限定
        /// </summary>
        protected bool inputDownRstick { get; private set; }

        /// <summary>
        /// 左方向への押下を検知（Rスティック限定
        /// </summary>
        protected bool inputLeftRstick { get; private set; }

        /// <summary>
        /// 右方向への押下を検知（Rスティック限定
        /// </summary>
        protected bool inputRightRstick { get; private set; }

        /// <summary>
        /// 上方向への押下リピートを検知（Rスティック限定
        /// </summary>
        protected bool repeatUpRstick { get; private set; }

        /// <summary>
        /// 下方向への押下リピートを検知（Rスティック限定
        /// </summary>
        protected bool repeatDownRstick { get; private set; }

        /// <summary>
        /// 左方向への押下リピートを検知（Rスティック限定
        /// </summary>
        protected bool repeatLeftRstick { get; private set; }

        /// <summary>
        /// 右方向への押下リピートを検知（Rスティック限定
        /// </summary>
        protected bool repeatRightRstick { get; private set; }

        /// <summary>
        /// 上方向への押下を検知（DPad限定
        /// </summary>
        protected bool inputUpDpad { get; private set; }

        /// <summary>
        /// 下方向への押下を検知（DPad限定
        /// </summary>
        protected bool inputDownDpad { get; private set; }

        /// <summary>
        /// 左方向への押下を検知（DPad限定
        /// </summary>
        protected bool inputLeftDpad { get; private set; }

        /// <summary>
        /// 右方向への押下を検知（DPad限定
        /// </summary>
        protected bool inputRightDpad { get; private set; }

        /// <summary>
        /// 上方向への押下リピートを検知（DPad限定
        /// </summary>
        protected bool repeatUpDpad { get; private set; }

        /// <summary>
        /// 下方向への押下リピートを検知（DPad限定
        /// </summary>
        protected bool repeatDownDpad { get; private set; }

        /// <summary>
        /// 左方向への押下リピートを検知（DPad限定
        /// </summary>
        protected bool repeatLeftDpad { get; private set; }

        /// <summary>
        /// 右方向への押下リピートを検知（DPad限定
        /// </summary>
        protected bool repeatRightDpad { get; private set; }

        /// <summary>
        /// 左方向への押下を検知（L1限定
        /// </summary>
        protected bool inputLeftL1 { get; private set; }

        /// <summary>
        /// 左方向への押下リピートを検知（L1限定
        /// </summary>
        protected bool repeatLeftL1 { get; private set; }

        /// <summary>
        /// 右方向への押下を検知（R1限定
        /// </summary>
        protected bool inputRightR1 { get; private set; }

        /// <summary>
        /// 右方向への押下リピートを検知（R1限定
        /// </summary>
        protected bool repeatRightR1 { get; private set; }

        /// <summary>
        /// L2の押下を検知
        /// </summary>
        protected bool inputL2 { get; private set; }

        /// <summary>
        /// L2の押下のリピート入力を検知
        /// </summary>
        protected bool repeatL2 { get; private set; }

        /// <summary>
        /// R2の押下を検知
        /// </summary>
        protected bool inputR2 { get; private set; }

        /// <summary>
        /// R2の押下のリピート入力を検知
        /// </summary>
        protected bool repeatR2 { get; private set; }

        #endregion

        /// <summary>
        /// Returns null when the GameObject has neither an AnimationController nor an Animator, so
        /// callers such as PlayAnimation must handle a null result.
        /// </summary>
        protected AnimationController animCtrl
        {
            get
            {
                //コンポーネント探索はアクセス時に行う（初期化時に行うとアクセス不可能場合に怒られる

                if (m_animCtrl == null)
                {
                    // Runs only while the cache is empty; Unity's overloaded null comparison also
                    // treats a destroyed controller as empty, so it is looked up again on the next
                    // access.
                    m_animCtrl = GetComponent<AnimationController>();
                    if (m_animCtrl == null)
                    {
                        var anim = GetComponent<Animator>();
                        if (anim != null)
                        {
                            // With only an Animator present, an AnimationController is added to
                            // the same GameObject and cached, so later accesses reuse it instead
                            // of adding another.
                            m_animCtrl = anim.gameObject.AddComponent<AnimationController>();
                        }
                    }
                }

                return m_animCtrl;
            }
        }

        /// <summary>
        /// Read-only view of the flag switched by EnableUpdateEvent and DisableUpdateEvent.
        /// </summary>
        protected bool disableUpdateEvent { get { return m_disableUpdateEvent; } }
        protected bool playingAnim { get; private set; }

        /// <summary>
        /// True between StartHideGraphic and ResumeHideGraphic; both methods check it to ignore
        /// repeated calls.
        /// </summary>
        public bool hiding { get; private set; }

        /// <summary>
        /// Implemented by each concrete window; nothing in this class reads it.
        /// </summary>
        public abstract bool showing { get; }

        /// <summary>
        /// Elements reported as pressed this frame; filled by RegistOnDown and emptied in OnEnable,
        /// OnDestroy and every LateUpdate, like the released and clicked lists below.
        /// </summary>
        List<UiSelectableController> m_onDownUiList = new List<UiSelectableController>(32);
        List<UiSelectableController> m_onUpUiList = new List<UiSelectableController>(32);
        List<UiSelectableController> m_onClickUiList = new List<UiSelectableController>(32);
        /// <summary>
        /// Set once the shared scroll item callback has been attached, so the registration loop in
        /// AddScrollItemClickUiAction runs only once per window.
        /// </summary>
        bool m_initializedBtnAction;
        /// <summary>
        /// Maps a button to the element it clicks; one element per key, and a later
        /// AddInputToClickUi for the same key replaces the earlier one.
        /// </summary>
        Dictionary<KeyConfig, UiSelectableController> m_inputToClickUiDic = new Dictionary<KeyConfig, UiSelectableController>(32);
        /// <summary>
        /// Click callbacks per element; UpdateClickUiAction looks here for the first clickable
        /// element of the frame.
        /// </summary>
        Dictionary<UiSelectableController, Action<UiSelectableController>> m_clickUiActionDic = new Dictionary<UiSelectableController, Action<UiSelectableController>>(32);
        /// <summary>
        /// Shared callback attached to every scroll item element on the first Update where both it
        /// and the scroll view exist.
        /// </summary>
        Action<UiSelectableController> m_scrollItemClickUiAction;
        bool m_disableUpdateEvent;
        /// <summary>
        /// Time a repeat has been held since the last fresh directional, L2 or R2 press; repeats
        /// stay suppressed until it reaches UiCommon.INPUT_REPEAT_START_DELAY_TIME.
        /// </summary>
        float m_repeatDelayTimeCount;
        /// <summary>
        /// Time since the last repeat that was let through; after the start delay a repeat passes
        /// only when this reaches UiCommon.INPUT_REPEAT_BETWEEN_TIME, and it is then reset to zero.
        /// </summary>
        float m_repeatBetweenTimeCount;
        AnimationController m_animCtrl;
        /// <summary>
        /// Selection at the start of the current Update, compared later to tell whether
        /// UpdateSelectUi already moved the cursor this frame.
        /// </summary>
        UiSelectableController m_selectedUiPrevUpdate;
        /// <summary>
        /// Graphics switched off by StartHideGraphic, kept so ResumeHideGraphic re-enables exactly
        /// those and leaves graphics that were already off untouched.
        /// </summary>
        List<Graphic> m_hideGraphicList = new List<Graphic>(256);

        /// <summary>
        /// A subclass that wants different input flags must set them after calling base.Awake,
        /// because the assignments here overwrite any earlier value.
        /// </summary>
        protected virtual void Awake()
        {
            //カーソル位置の初期化
            if (m_defaultSelectUi != null)
            {
                // SetSelectUi also activates the cursor graphic and moves it under this element.
                SetSelectUi(m_defaultSelectUi);
            }

            //決定ボタンとしてL1を使用しない
            m_enableSubmitL1 = false;

            //インプットカーソルの移動ボタンに左スティックを設定する
            m_enableSelectLeftStick = true;

            //インプットカーソルの移動ボタンに右スティックを設定する
            m_enableSelectRightStick = false;

            //インプットカーソルの移動ボタンにDPadを設定する
            m_enableSelectDpad = true;

            //インプットカーソルの移動ボタンにL1を使わない
            m_enableSelectL1 = false;

            //インプットカーソルの移動ボタンにR1を使わない
            m_enableSelectR1 = false;

            //インプットカーソルの移動ボタンにリピート入力を使用する
            m_enableSelectRepeat = true;
        }

        /// <summary>
        /// Reapplies the stored selection so the cursor graphic is shown and parented again, and
        /// discards any input flags or events left over from before the window was disabled.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (selectingUi != null)
            {
                SetSelectUi(selectingUi);
            }

            //スクロール出来そうな物は位置決め
            if (m_scrollRect != null)
            {
                // Each enable resets the viewport anchors and pivot to the shared Common
                // constants, overriding any layout change made while the window was inactive.
                m_scrollRect.viewport.anchorMin = Common.VECTOR2_ZERO;
                m_scrollRect.viewport.anchorMax = Common.VECTOR2_ONE;
                m_scrollRect.viewport.pivot = Common.VECTOR2_HALF;
            }

            // The window starts with no stale direction flags and no down, up or click entries.
            ClearSelectInput();
            ClearEventList();
        }

        /// <summary>
        /// Besides the per-frame state, drops the key-to-click and click-callback maps so they hold
        /// no references to elements after the window is destroyed.
        /// </summary>
        protected virtual void OnDestroy()
        {
            ClearSelectInput();
            ClearEventList();
            m_inputToClickUiDic.Clear();
            m_clickUiActionDic.Clear();
        }

        /// <summary>
        /// Order matters here: the selection is snapshotted first, input flags are built before
        /// anything reads them, neighbour moves run before the scroll view search (which skips when
        /// the cursor already moved), and submit and mapped-key clicks are registered before
        /// UpdateClickUiAction consumes the click list.
        /// </summary>
        protected virtual void Update()
        {
            // While disabled nothing is read or dispatched, but LateUpdate still clears the flags
            // and lists each frame.
            if (m_disableUpdateEvent == true) { return; }

            m_selectedUiPrevUpdate = selectingUi;

            //イベント系
            AddScrollItemClickUiAction();
            UpdateSelectInput();
            UpdateSelectUi();
            UpdateScrollItemSelectUi();
            UpdateSubmitUi();
            UpdateInputToClickUi();
            UpdateClickUiAction();
        }

        /// <summary>
        /// Runs after every Update of the frame, so each input flag and each down, up or click
        /// registration lasts only until the end of the current frame.
        /// </summary>
        protected virtual void LateUpdate()
        {
            // While updates are disabled the repeat timers are zeroed as well, so after
            // EnableUpdateEvent a held direction waits the full start delay again.
            if (m_disableUpdateEvent == true)
            {
                m_repeatDelayTimeCount = 0;
                m_repeatBetweenTimeCount = 0;
            }

            ClearSelectInput();
            ClearEventList();
        }

        /// <summary>
        /// The base only toggles the GameObject; overrides can add work around activation.
        /// </summary>
        public virtual void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        /// <summary>
        /// ウインドウの隠蔽開始
        /// </summary>
        public void StartHideGraphic()
        {
            // A second call while hidden returns here; otherwise it would find no enabled graphics
            // and replace the recorded list with an empty one, so Resume could not restore them.
            if (hiding == true) { return; }
            this.hiding = true;

            //Hiding用に非表示にした物のリストを作成する
            var graphicArray = Array.FindAll(
                        GetComponentsInChildren<Graphic>(),
                        x => x.enabled == true);
            // Only graphics enabled at this moment are recorded and switched off, including one on
            // this object; GetComponentsInChildren without arguments skips inactive GameObjects,
            // so graphics under them are left alone.
            m_hideGraphicList.Clear();
            m_hideGraphicList.AddRange(graphicArray);

            if (m_hideGraphicList.IsNullOrEmpty() != true)
            {
                for (int i = 0; i < m_hideGraphicList.Count; ++i)
                {
                    m_hideGraphicList[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// ウインドウの隠蔽解除
        /// </summary>
        public void ResumeHideGraphic()
        {
            // Does nothing unless StartHideGraphic ran first.
            if (hiding == false) { return; }
            this.hiding = false;

            if (m_hideGraphicList.IsNullOrEmpty() != true)
            {
                for (int i = 0; i < m_hideGraphicList.Count; ++i)
                {
                    // Re-enables only the recorded graphics; ones that were already disabled
                    // before hiding stay disabled.
                    m_hideGraphicList[i].enabled = true;
                }
            }

            // Emptied so the next StartHideGraphic begins a fresh record.
            m_hideGraphicList.Clear();
        }

        /// <summary>
        /// Update系のイベント更新を行う
        /// </summary>
        public void EnableUpdateEvent()
        {
            // Update resumes its event processing from the next frame on; the repeat timers start
            // at zero because LateUpdate reset them while disabled.
            m_disableUpdateEvent = false;
        }

        /// <summary>
        /// Update系のイベント更新を行わない
        /// </summary>
        public void DisableUpdateEvent()
        {
            // Update then returns at once, so no selection change or click callback happens until
            // EnableUpdateEvent, while LateUpdate keeps clearing input.
            m_disableUpdateEvent = true;
        }

        #region イベント系

        /// <summary>
        /// Empties the three per-frame lists; called from OnEnable, OnDestroy and every LateUpdate.
        /// </summary>
        void ClearEventList()
        {
            if (m_onDownUiList.Count > 0)
            {
                m_onDownUiList.Clear();
            }

            if (m_onUpUiList.Count > 0)
            {
                m_onUpUiList.Clear();
            }

            if (m_onClickUiList.Count > 0)
            {
                m_onClickUiList.Clear();
            }
        }

        /// <summary>
        /// 対象UIが押下中であると伝える（別Windowからでも可能）
        /// </summary>
        public void RegistOnDown(UiSelectableController touchedUi)
        {
            // The list is reassigned from SafeAdd's return value; UpdateSelectUi moves the cursor
            // to the last entry when no directional move happened.
            m_onDownUiList = m_onDownUiList.SafeAdd(touchedUi, 64);
        }

        /// <summary>
        /// 対象UIが握放中であると伝える（別Windowからでも可能）
        /// </summary>
        public void RegistOnUp(UiSelectableController touchedUi)
        {
            m_onUpUiList = m_onUpUiList.SafeAdd(touchedUi,
                64);
        }

        /// <summary>
        /// 対象がクリックされたと伝える（別Windowからでも可能
        /// </summary>
        public void RegistOnClick(UiSelectableController touchedUi)
        {
            // The click is handled by UpdateClickUiAction during this window's Update; a call made
            // after this window's Update in the same frame is cleared by LateUpdate before it is
            // ever handled.
            m_onClickUiList = m_onClickUiList.SafeAdd(touchedUi,
                64);
        }

        #endregion

        #region 選択関係

        /// <summary>
        /// Passing null clears the selection and hides the cursor graphic, while a non-null element
        /// whose canSelect is false is ignored and the old selection stays.
        /// </summary>
        public void SetSelectUi(UiSelectableController selectUi, bool playSe = false)
        {
            //明示的に選択不可の場合は設定しない
            //※nullの場合は選択解除として処理したいため
            if (selectUi != null && selectUi.canSelect == false)
            {
                return;
            }

            // The selected sound plays only when playSe is set and the target differs from the
            // current selection, so reselecting the same element is silent.
            if (selectingUi != selectUi && selectUi != null)
            {
                if (playSe == true)
                {
                    selectUi.PlaySeSelected();
                }
            }

            selectingUi = selectUi;
            if (selectingUi != null)
            {
                if (m_rectTransSelectUi != null)
                {
                    m_rectTransSelectUi.gameObject.SetActive(true);
                    // Reparenting is skipped when the cursor is already under this element, so its
                    // sibling order is adjusted only on a real move.
                    if (m_rectTransSelectUi.parent != selectingUi.rectTransform)
                    {
                        // Passing false keeps the cursor's local position and size, so it sits at
                        // the same offset inside every element it moves to.
                        m_rectTransSelectUi.SetParent(selectingUi.rectTransform,
                            false);

                        //親子関係に関してテキストを最前面に表示させるため再設定しておく
                        Text text = selectingUi.GetComponentInChildren<Text>();
                        if (text != null)
                        {
                            // Taking the Text's sibling index places the cursor just before the
                            // Text, and since later siblings draw on top in uGUI, the label stays
                            // visible over the cursor.
                            m_rectTransSelectUi.SetSiblingIndex(
                                text.transform.GetSiblingIndex());
                        }
                    }
                }
            }
            else
            {
                if (m_rectTransSelectUi != null)
                {
                    m_rectTransSelectUi.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Resets every press flag and, through ClearRepeatInput, every repeat flag; an override
        /// that adds its own flags should call this base version.
        /// </summary>
        protected virtual void ClearSelectInput()
        {
            inputUp = false;
            inputDown = false;
            inputLeft = false;
            inputRight = false;
            inputUpLstick = false;
            inputDownLstick = false;
            inputLeftLstick = false;
            inputRightLstick = false;
            inputUpRstick = false;
            inputDownRstick = false;
            inputLeftRstick = false;
            inputRightRstick = false;
            inputUpDpad = false;
            inputDownDpad = false;
            inputLeftDpad = false;
            inputRightDpad = false;
            inputLeftL1 = false;
            inputRightR1 = false;
            inputL2 = false;
            inputR2 = false;

            ClearRepeatInput();
        }

        /// <summary>
        /// Also used by the repeat throttle in UpdateSelectInput to suppress a held direction for
        /// the current frame while keeping press flags.
        /// </summary>
        private void ClearRepeatInput()
        {
            repeatUp = false;
            repeatDown = false;
            repeatLeft = false;
            repeatRight = false;
            repeatUpLstick = false;
            repeatDownLstick = false;
            repeatLeftLstick = false;
            repeatRightLstick = false;
            repeatUpRstick = false;
            repeatDownRstick = false;
            repeatLeftRstick = false;
            repeatRightRstick = false;
            repeatUpDpad = false;
            repeatDownDpad = false;
            repeatLeftDpad = false;
            repeatRightDpad = false;
            repeatLeftL1 = false;
            repeatRightR1 = false;
            repeatL2 = false;
            repeatR2 = false;
        }

        /// <summary>
        /// Expands the single value from UiManager.GetInputStick into per-device flags, each device
        /// gated by its enable switch, merges them into the four press and four repeat directions,
        /// and finally throttles the repeats with the two timers; L2 and R2 are read whatever the
        /// movement switches say.
        /// </summary>
        private void UpdateSelectInput()
        {
            var inputDeviceManager = InputDeviceManager.instance;
            var uiManager = UiManager.instance;

            // Every switch below tests this one value, so each frame contributes one input kind
            // rather than a combination of devices.
            UiCommon.InputType currentInput = uiManager.GetInputStick();

            //スティック入力
            if (m_enableSelectLeftStick)
            {
                switch (currentInput)
                {
                    case UiCommon.InputType.InputUpLStick:
                        inputUpLstick = true;
                        break;
                    case UiCommon.InputType.InputDownLStick:
                        inputDownLstick = true;
                        break;
                    case UiCommon.InputType.RepeatUpLStick:
                        repeatUpLstick = true;
                        break;
                    case UiCommon.InputType.RepeatDownLStick:
                        repeatDownLstick = true;
                        break;
                    case UiCommon.InputType.InputLeftLStick:
                        inputLeftLstick = true;
                        break;
                    case UiCommon.InputType.InputRightLStick:
                        inputRightLstick = true;
                        break;
                    case UiCommon.InputType.RepeatLeftLStick:
                        repeatLeftLstick = true;
                        break;
                    case UiCommon.InputType.RepeatRightLStick:
                        repeatRightLstick = true;
                        break;
                }
            }

            if (m_enableSelectRightStick)
            {
                switch (currentInput)
                {
                    case UiCommon.InputType.InputUpRStick:
                        inputUpRstick = true;
                        break;
                    case UiCommon.InputType.InputDownRStick:
                        inputDownRstick = true;
                        break;
                    case UiCommon.InputType.RepeatUpRStick:
                        repeatUpRstick = true;
                        break;
                    case UiCommon.InputType.RepeatDownRStick:
                        repeatDownRstick = true;
                        break;
                    case UiCommon.InputType.InputLeftRStick:
                        inputLeftRstick = true;
                        break;
                    case UiCommon.InputType.InputRightRStick:
                        inputRightRstick = true;
                        break;
                    case UiCommon.InputType.RepeatLeftRStick:
                        repeatLeftRstick = true;
                        break;
                    case UiCommon.InputType.RepeatRightRStick:
                        repeatRightRstick = true;
                        break;
                }
            }

            //DPad入力
            if (m_enableSelectDpad)
            {
                switch (currentInput)
                {
                    case UiCommon.InputType.InputUpDPad:
                        inputUpDpad = true;
                        break;
                    case UiCommon.InputType.InputDownDPad:
                        inputDownDpad = true;
                        break;
                    case UiCommon.InputType.RepeatUpDPad:
                        repeatUpDpad = true;
                        break;
                    case UiCommon.InputType.RepeatDownDPad:
                        repeatDownDpad = true;
                        break;
                    case UiCommon.InputType.InputLeftDPad:
                        inputLeftDpad = true;
                        break;
                    case UiCommon.InputType.InputRightDPad:
                        inputRightDpad = true;
                        break;
                    case UiCommon.InputType.RepeatLeftDPad:
                        repeatLeftDpad = true;
                        break;
                    case UiCommon.InputType.RepeatRightDPad:
                        repeatRightDpad = true;
                        break;
                }
            }

            //L1入力
            if (m_enableSelectL1 && m_enableSubmitL1 == false)
            {
                // L1 moves the cursor left only while it is not the submit button, so a single L1
                // press cannot both move and submit.
                switch (currentInput)
                {
                    case UiCommon.InputType.InputL1:
                        inputLeftL1 = true;
                        break;
                    case UiCommon.InputType.RepeatL1:
                        repeatLeftL1 = true;
                        break;
                }
            }

            //R1入力
            if (m_enableSelectR1)
            {
                switch (currentInput)
                {
                    case UiCommon.InputType.InputR1:
                        inputRightR1 = true;
                        break;
                    case UiCommon.InputType.RepeatR1:
                        repeatRightR1 = true;
                        break;
                }
            }

            //L2入力
            switch (currentInput)
            {
                case UiCommon.InputType.InputL2:
                    inputL2 = true;
                    break;
                case UiCommon.InputType.RepeatL2:
                    repeatL2 = true;
                    break;
            }

            //R2入力
            switch (currentInput)
            {
                case UiCommon.InputType.InputR2:
                    inputR2 = true;
                    break;
                case UiCommon.InputType.RepeatR2:
                    repeatR2 = true;
                    break;
            }

            //その他スティック入力を統合
            if (inputUpLstick || inputUpRstick || inputUpDpad)
            {
                // The chain takes the first matching direction in the order up, down, left, right;
                // a fresh press restarts the start delay, so holding a direction again always
                // waits the full delay before repeating.
                this.inputUp = true;
                m_repeatDelayTimeCount = 0;
            }
            else if (inputDownLstick || inputDownRstick || inputDownDpad)
            {
                this.inputDown = true;
                m_repeatDelayTimeCount = 0;
            }
            else if (inputLeftLstick || inputLeftRstick || inputLeftDpad || inputLeftL1)
            {
                this.inputLeft = true;
                m_repeatDelayTimeCount = 0;
            }
            else if (inputRightLstick || inputRightRstick || inputRightDpad || inputRightR1)
            {
                this.inputRight = true;
                m_repeatDelayTimeCount = 0;
            }
            else if (inputL2 || inputR2)
            {
                // L2 and R2 have no merged direction flag but still restart the start delay.
                m_repeatDelayTimeCount = 0;
            }

            //リピートスティック入力を統合
            if (repeatUpLstick || repeatUpRstick || repeatUpDpad)
            {
                // Repeats are merged with the same priority as presses; an L1 repeat counts as
                // left and an R1 repeat as right.
                this.repeatUp = true;
            }
            else if (repeatDownLstick || repeatDownRstick || repeatDownDpad)
            {
                this.repeatDown = true;
            }
            else if (repeatLeftLstick || repeatLeftRstick || repeatLeftDpad || repeatLeftL1)
            {
                this.repeatLeft = true;
            }
            else if (repeatRightLstick || repeatRightRstick || repeatRightDpad || repeatRightR1)
            {
                this.repeatRight = true;
            }

            //リピートの場合は各入力の待機時間を入れる
            if (repeatUp || repeatDown || repeatLeft || repeatRight || repeatL2 || repeatR2 || repeatR2)
            {
                // Example with a start delay and between time both of 0.5 s, 0.25 s frames and a
                // between count starting at zero: the first two repeat frames raise the delay
                // count to 0.5 and are suppressed, the next two raise the between count to 0.5 and
                // are suppressed, the fifth passes and resets it, and repeats then pass every
                // third frame.
                if (m_repeatDelayTimeCount >= UiCommon.INPUT_REPEAT_START_DELAY_TIME)
                {
                    if (m_repeatBetweenTimeCount >= UiCommon.INPUT_REPEAT_BETWEEN_TIME)
                    {
                        m_repeatBetweenTimeCount = 0;
                    }
                    else
                    {
                        // The between count is not reset by a fresh press, so a value left over
                        // from an earlier hold can let the first repeat after the start delay
                        // through sooner than the between time.
                        m_repeatBetweenTimeCount += GameManager.instance.deltaTime;
                        ClearRepeatInput();

                    }
                }
                else
                {
                    m_repeatDelayTimeCount += GameManager.instance.deltaTime;
                    ClearRepeatInput();
                }
            }
        }

        /// <summary>
        /// Directions are tried in the order up, down, left, right; the first whose neighbour
        /// exists and can be selected takes the cursor and ends the method, while a missing or
        /// unselectable neighbour falls through to the next direction. Repeats move the cursor only
        /// when m_enableSelectRepeat is set.
        /// </summary>
        private void UpdateSelectUi()
        {
            if (selectingUi == null) { return; }

            //各方向キー入力による移動
            if (inputUp || (repeatUp && m_enableSelectRepeat == true))
            {
                if (selectingUi.m_upUi != null && selectingUi.m_upUi.canSelect)
                {
                    SetSelectUi(selectingUi.m_upUi, true);
                    return;
                }
            }
            if (inputDown || (repeatDown && m_enableSelectRepeat == true))
            {
                if (selectingUi.m_downUi != null && selectingUi.m_downUi.canSelect)
                {
                    SetSelectUi(selectingUi.m_downUi, true);
                    return;
                }
            }
            if (inputLeft || (repeatLeft && m_enableSelectRepeat == true))
            {
                if (selectingUi.m_leftUi != null && selectingUi.m_leftUi.canSelect)
                {
                    SetSelectUi(selectingUi.m_leftUi, true);
                    return;
                }
            }
            if (inputRight || (repeatRight && m_enableSelectRepeat == true))
            {
                if (selectingUi.m_rightUi != null && selectingUi.m_rightUi.canSelect)
                {
                    SetSelectUi(selectingUi.m_rightUi, true);
                    return;
                }
            }

            //指を放していた場合に押下中の物にカーソルを合せる
            if (m_onDownUiList.Count > 0)
            {
                // Reached only when no directional move happened, so a pressed element and a stick
                // move never both set the cursor in one frame.
                SetSelectUi(m_onDownUiList[m_onDownUiList.Count - 1], true);
            }
        }

        //ScrollView用、見えてない領域を横切った時着目箇所を探索する
        private void UpdateScrollItemSelectUi()
        {
            // Needs both a current selection and an infinite scroll view.
            if (selectingUi == null || m_infiniteScrollView == null) { return; }
            // If UpdateSelectUi already moved the cursor this frame, the search is skipped so one
            // press does not move it twice.
            if (m_selectedUiPrevUpdate != selectingUi) { return; }       //ちらつき防止のため初回判定まで実行しない

            //非表示の和のUIを見ている場合の処理
            UiInfiniteScrollItemBase scrollItemBase = null;
            // Case one: the cursor is on one of the elements placed outside the scroll view. Only
            // a press pointing back toward the list (down from the upper one, up from the lower,
            // right from the left, left from the right) re-enters it, at the item nearest the
            // cursor's height; repeats are not considered here.
            if (m_uiScrollViewOutUp != null && selectingUi == m_uiScrollViewOutUp ||
                    m_uiScrollViewOutDown != null && selectingUi == m_uiScrollViewOutDown ||
                    m_uiScrollViewOutLeft != null && selectingUi == m_uiScrollViewOutLeft ||
                    m_uiScrollViewOutRight != null && selectingUi == m_uiScrollViewOutRight)
            {
                if (selectingUi == m_uiScrollViewOutUp && inputDown ||
                    selectingUi == m_uiScrollViewOutDown && inputUp ||
                    selectingUi == m_uiScrollViewOutLeft && inputRight ||
                    selectingUi == m_uiScrollViewOutRight && inputLeft)
                {
                    scrollItemBase = m_infiniteScrollView.GetNearScrollItem(
                        selectingUi.rectTransform.position.y,
                        Direction2d.None);
                }
                else
                {
                    //上下に留まるカーソルは基本方向キーによる入力を無視する
                }
            }
            //リスト毎に上から下に初期カーソル位置を探索する
            else if (selectingUi.m_parentScrollItem != null)
            {
                // Case two: the cursor is on an element inside a scroll item. Up and down look for
                // the nearest item above or below that item, using a press or a repeat regardless
                // of m_enableSelectRepeat.
                if (inputUp || repeatUp)
                {
                    scrollItemBase = m_infiniteScrollView.GetNearScrollItem(
                        selectingUi.m_parentScrollItem.transform.position.y,
                        Direction2d.Up);

                    //上にリストが無い場合は、上方向の強制配置UIが選択していたら配置
                    if (scrollItemBase == null && m_uiScrollViewOutUp != null)
                    {
                        // With no item further up, the cursor leaves the list for the upper
                        // outside element when one is set; otherwise it stays where it is.
                        SetSelectUi(m_uiScrollViewOutUp, true);
                    }
                }
                else if (inputDown || repeatDown)
                {
                    scrollItemBase = m_infiniteScrollView.GetNearScrollItem(
                        selectingUi.m_parentScrollItem.transform.position.y,
                        Direction2d.Down);

                    //下にリストが無い場合は、下方向の強制配置UIが選択していたら配置
                    if (scrollItemBase == null && m_uiScrollViewOutDown != null)
                    {
                        // Likewise, with no item further down the cursor moves to the lower
                        // outside element only when one is set.
                        SetSelectUi(m_uiScrollViewOutDown, true);
                    }
                }
                else if (inputLeft || inputRight || repeatLeft || repeatRight)
                {
                    //上下に方向キーが無い場合は左右の入力のみ調べて対象があるリストの着目位置を探索する
                    scrollItemBase = m_infiniteScrollView.GetNearScrollItem(
                        selectingUi.m_parentScrollItem.transform.position.y,
                        Direction2d.None);
                }
            }

            // Once an item is chosen, the element inside it nearest the cursor is picked, searched
            // toward the pressed side for left and right and without a direction otherwise.
            if (scrollItemBase != null)
            {
                if (inputLeft || repeatLeft)
                {
                    UiSelectableController newInitialSelectUi = scrollItemBase.GetNearSelectUi(
                            selectingUi.rectTransform.position,
                            Direction2d.Left);

                    if (newInitialSelectUi != null)
                    {
                        SetSelectUi(newInitialSelectUi, true);
                    }
                    else if (m_uiScrollViewOutLeft != null)
                    {
                        // When the item has nothing further left, the cursor moves to the left
                        // outside element if one is set, and otherwise stays put.
                        SetSelectUi(m_uiScrollViewOutLeft, true);
                    }
                }
                else if (inputRight || repeatRight)
                {
                    UiSelectableController newInitialSelectUi = scrollItemBase.GetNearSelectUi(
                            selectingUi.rectTransform.position,
                            Direction2d.Right);

                    if (newInitialSelectUi != null)
                    {
                        SetSelectUi(newInitialSelectUi, true);
                    }
                    else if (m_uiScrollViewOutRight != null)
                    {
                        // Same fallback on the right side: the right outside element if set,
                        // otherwise no move.
                        SetSelectUi(m_uiScrollViewOutRight, true);
                    }
                }
                else
                {
                    UiSelectableController newInitialSelectUi = scrollItemBase.GetNearSelectUi(
                            selectingUi.rectTransform.position,
                            Direction2d.None);

                    if (newInitialSelectUi != null)
                    {
                        SetSelectUi(newInitialSelectUi, true);
                    }
                    else
                    {
                        //選択対象が見つからなかったら以前の位置で止まったままとする
                    }
                }
            }
        }

        /// <summary>
        /// Circle always submits, and L1 submits only when m_enableSubmitL1 is set; the click is
        /// only registered here and is handled later in the same Update by UpdateClickUiAction.
        /// </summary>
        private void UpdateSubmitUi()
        {
            if (selectingUi == null) { return; }

            if (UiManager.instance.IsInputButton(KeyConfig.Circle)
                || (m_enableSubmitL1 == true
                && UiManager.instance.IsInputButton(KeyConfig.L1)))
            {
                RegistOnClick(selectingUi);
            }
        }

        /// <summary>
        /// ボタン押下時に選択状態にしたい対象を設定する
        /// </summary>
        protected void AddInputToClickUi(KeyConfig key, UiSelectableController ui)
        {
            // Indexer assignment replaces any element already mapped to this key.
            m_inputToClickUiDic[key] = ui;
        }

        /// <summary>
        /// ボタン押下時に選択状態にしたい対象を削除する
        /// </summary>
        protected void RemoveInputToClickUi(KeyConfig key)
        {
            if (m_inputToClickUiDic.ContainsKey(key) == true)
            {
                m_inputToClickUiDic.Remove(key);
            }
        }

        /// <summary>
        /// Every mapped key pressed this frame registers its element as both pressed and clicked;
        /// the click is handled by UpdateClickUiAction later in this Update.
        /// </summary>
        private void UpdateInputToClickUi()
        {
            foreach (var info in m_inputToClickUiDic)
            {
                if (UiManager.instance.IsInputButton(info.Key))
                {
                    RegistOnDown(info.Value);
                    RegistOnClick(info.Value);
                }
            }
        }

        /// <summary>
        /// 対象のUIがクリックされた際のイベントを設定
        /// </summary>
        protected void AddClickUiAction(UiSelectableController ui, Action<UiSelectableController> callAction)
        {
            // Replaces any callback already set for this element.
            m_clickUiActionDic[ui] = callAction;
        }

        /// <summary>
        /// 対象のUIがクリックされた際のイベントを削除
        /// </summary>
        protected void RemoveClickUiAction(UiSelectableController ui)
        {
            if (m_clickUiActionDic.ContainsKey(ui) == true)
            {
                m_clickUiActionDic[ui] = null;
                m_clickUiActionDic.Remove(ui);
            }
        }

        /// <summary>
        /// Walks the click list in order: each entry that cannot be clicked plays the disabled
        /// sound and is passed over, and the first clickable one toggles its update check, runs its
        /// callback if one is registered, plays the click sound and ends the loop, so at most one
        /// callback runs per frame.
        /// </summary>
        private void UpdateClickUiAction()
        {
            for (int i = 0; i < m_onClickUiList.Count; i++)
            {
                UiSelectableController uiElement = m_onClickUiList[i];
                if (uiElement.canClick == true)
                {
                    uiElement.ToggleUpdateCheck();

                    if (m_clickUiActionDic.ContainsKey(uiElement))
                    {
                        m_clickUiActionDic[uiElement].Call(uiElement);
                    }

                    uiElement.PlaySeClicked();
                    // Stopping here means that, for example, a Circle submit and a mapped key in
                    // the same frame do not both fire, and entries after the handled one make no
                    // sound.
                    break;
                }
                else
                {
                    uiElement.PlaySeClickedDisable();
                }
            }
        }

        /// <summary>
        /// スクロールさせるアイテムのクリックイベント一覧を設定
        /// </summary>
        protected void SetScrollItemClickUiAction(Action<UiSelectableController> callAction)
        {
            // Only the callback present on the first Update where both it and the scroll view
            // exist is attached; replacing it afterwards does not change elements already
            // registered.
            m_scrollItemClickUiAction = callAction;
        }

        /// <summary>
        /// Attaches the shared callback to the first selectUiNum entries of every scroll item in
        /// the list at that moment, then sets m_initializedBtnAction so it never runs again; items
        /// added to m_scrollItemList later get no callback from here.
        /// </summary>
        private void AddScrollItemClickUiAction()
        {
            if (m_initializedBtnAction == true ||
                m_infiniteScrollView == null ||
                m_scrollItemClickUiAction == null)
            {
                return;
            }

            for (int initializeIndex = 0;
                initializeIndex < m_infiniteScrollView.m_scrollItemList.Count;
                initializeIndex++)
            {
                UiInfiniteScrollItemBase infiniteScrollItemBase =
                    m_infiniteScrollView.m_scrollItemList[initializeIndex];

                // Null slots in the item list are skipped.
                if (infiniteScrollItemBase != null)
                {
                    for (int selectIndex = 0;
                        selectIndex < infiniteScrollItemBase.selectUiNum;
                        selectIndex++)
                    {
                        AddClickUiAction(
                            infiniteScrollItemBase.m_selectUis[selectIndex], m_scrollItemClickUiAction
                        );
                    }
                }
            }

            m_initializedBtnAction = true;
        }

        #endregion

        /// <summary>
        /// Plays a state on the lazily found controller, passing the same callback as both the
        /// finish and the cancel handler so it runs whichever way the animation ends.
        /// </summary>
        protected void PlayAnimation(string stateName,
            Action onFinishOrCancel = null, float normalizeTime = 0)
        {
            // Without a controller or Animator the callback is invoked straight away, so callers
            // waiting on it still continue.
            if (animCtrl == null)
            {
                onFinishOrCancel.Call();
                return;
            }

            animCtrl.Play(stateName,
                          false,
                          0,
                          1f,
                          normalizeTime,
                          null,
                          onFinishOrCancel,
                          onFinishOrCancel);
        }
    }
}
