/*
 * Runs a key configuration window in which each row shows the pad button or keyboard key bound to
 * one action, and the player rebinds a row by pressing a new input while it is selected. Open
 * copies the saved 25-slot key map into m_newKeyMap. Each frame, Update moves the cursor,
 * including held-arrow repeat. Unless the OK or default button is selected, it then passes the
 * selected row to ChangeKey, which reads the pressed input, writes it into that row's slot and
 * swaps it with any row that already held it. SetButtonSprite refreshes the row images and the
 * m_keyMaps cache that later swap searches read, and UpdateKeyConfig writes every slot to the save
 * data and pushes keyboard keys into the input manager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// The rows are the controllers in m_selectCtrls, indexed by the Type enum. A row's index is
    /// also its index into m_keyImages, m_keyMaps and KEY_CONFIG, so all four must keep the same
    /// order.
    /// </summary>
    public class UiKeyConfigWindow : UiBaseWindow
    {
        [SerializeField]
        private UiPauseController m_pauseCtrl = null;

        [SerializeField]
        private Image m_selectCursorImage = null;

        [SerializeField]
        private Image[] m_keyImages = null;

        [SerializeField]
        private UiSelectableController[] m_selectCtrls = null;

        /// <summary>
        /// Label and icon of the default button, tinted white or gray by SetEnableDefaultButton to
        /// show whether that button can be used.
        /// </summary>
        [SerializeField]
        private Text m_txtInitialize = null;

        [SerializeField]
        private Image m_imgInitialize = null;

        /// <summary>
        /// Cache of the input each row currently shows. It is sized to Type.Max in Awake and filled
        /// only by SetButtonSprite. ChangeKey searches it to find which row already holds a pressed
        /// input, so it must be refreshed after every change to m_newKeyMap.
        /// </summary>
        private InputDeviceManager.KeyMap[] m_keyMaps = null;

        // Buttons
        [SerializeField]
        private UiSelectableController m_configDefaultBtn = null;

        /// <summary>
        /// The default button resets every binding and the OK button closes the window; Update
        /// never passes either of them to ChangeKey.
        /// </summary>
        [SerializeField]
        private UiSelectableController m_configOkBtn = null;

        /// <summary>
        /// Working copy of the saved key map, indexed by KeyConfig rather than by Type. The length
        /// 25 matches the bound of the copy and save loops in Open, OnBtnDefaultClicked and
        /// UpdateKeyConfig, so these must change together.
        /// </summary>
        private InputDeviceManager.KeyMap[] m_newKeyMap = new InputDeviceManager.KeyMap[25];
        /// <summary>
        /// Set by ChangeKey just before it calls UpdateKeyConfig, which saves only while this is
        /// true and then clears it.
        /// </summary>
        private bool m_updateConfig = false;

        [SerializeField]
        private GameObject[] m_pcOnlyUis = null;

        /// <summary>
        /// Cursor size read in Awake, restored whenever the cursor moves from a button back to a
        /// key row.
        /// </summary>
        private Vector2 m_defaultSelectCursorSize = Vector2.zero;

        /// <summary>
        /// Arrow keys pressed this frame. Update fills them, and UpdateKeyboardCursor and
        /// UpdatePadCursor read the same fields later in the frame.
        /// </summary>
        private bool m_isInputUp = false;
        private bool m_isInputDown = false;
        private bool m_isInputRight = false;
        private bool m_isInputLeft = false;
        /// <summary>
        /// Arrow keys held. On frames the repeat timers hold back, Update clears them, so a held
        /// key yields at most one step per repeat interval.
        /// </summary>
        private bool m_isRepeatUp = false;
        private bool m_isRepeatDown = false;
        private bool m_isRepeatRight = false;
        private bool m_isRepeatLeft = false;

        /// <summary>
        /// Time an arrow has been held before repeating starts, and time since the last repeat
        /// step. Both reset on a fresh press or when no arrow is held.
        /// </summary>
        private float m_repeatArrowDelayTimeCount = 0f;
        private float m_repeatArrowBetweenTimeCount = 0f;

        /// <summary>
        /// Row identities in display order. Pad rows run from 0 to PadMax minus 1 and keyboard rows
        /// from PadMax to Max minus 1, so each pad row and its keyboard twin are exactly PadMax
        /// (15) apart.
        /// </summary>
        private enum Type
        {
            /// <summary>
            /// Both GetType overloads report no match as the searched array's length, not as this
            /// value.
            /// </summary>
            Invalid = -1,

            // Selected Button
            Up = 0,
            Right,
            Left,
            Down,
            Decide,
            Cancel,
            Menu,
            GeneSystem,
            CategoryR,
            CategoryL,
            MinimapSize,
            Artifact,
            Pause,
            ModelRotationR,
            ModelRotationL,

            /// <summary>
            /// PadMax shares the value 15 with KeyboardUp, so it both ends the pad block and names
            /// the first keyboard row; UpdateKeyboardCursor tests for it to leave the top keyboard
            /// row.
            /// </summary>
            PadMax,
            KeyboardUp = PadMax,
            KeyboardRight,
            KeyboardLeft,
            KeyboardDown,
            KeyboardDecide,
            KeyboardCancel,
            KeyboardMenu,
            KeyboardGeneSystem,
            KeyboardCategoryR,
            KeyboardCategoryL,
            KeyboardMinimapSize,
            KeyboardArtifact,
            KeyboardPause,
            KeyboardModelRotationR,
            KeyboardModelRotationL,
            /// <summary>
            /// Count of rows (30). It is also the length of m_keyMaps, so GetType(KeyMap) returns
            /// Max when no row shows the searched input.
            /// </summary>
            Max,
        }
        /// <summary>
        /// Maps each Type row to the KeyConfig slot of m_newKeyMap that the row edits and displays.
        /// The pad rows ChangeKey refuses to rebind (directions, MinimapSize, Artifact,
        /// ModelRotation) all point at the KeyW slot, as the keyboard up row does.
        /// </summary>
        private static readonly KeyConfig[] KEY_CONFIG = new KeyConfig[(int)Type.Max]
        {
            KeyConfig.KeyW,       // Up
            KeyConfig.KeyW,       // Right
            KeyConfig.KeyW,       // Left
            KeyConfig.KeyW,       // Down

            KeyConfig.Circle,     // Decide
            KeyConfig.Cross,      // Cancel
            KeyConfig.Triangle,   // Menu
            KeyConfig.Square,     // GeneSystem
            KeyConfig.R1,         // CategoryR
            KeyConfig.L1,         // CategoryL
            KeyConfig.KeyW,       // MinimapSize
            KeyConfig.KeyW,       // Artifact
            KeyConfig.Start,      // Pause
            KeyConfig.KeyW,       // ModelRotationR
            KeyConfig.KeyW,       // ModelRotationL

            KeyConfig.KeyW,       // KeyboardUp
            KeyConfig.KeyD,       // KeyboardRight
            KeyConfig.KeyA,       // KeyboardLeft
            KeyConfig.KeyS,       // KeyboardDown
            KeyConfig.KeySpace,   // KeyboardDecide
            KeyConfig.KeyK,       // KeyboardCancel
            KeyConfig.KeyJ,       // KeyboardMenu
            KeyConfig.KeyH,       // KeyboardGeneSystem
            KeyConfig.KeyI,       // KeyboardCategoryR
            KeyConfig.KeyU,       // KeyboardCategoryL
            KeyConfig.KeyO,       // KeyboardMinimapSize
            KeyConfig.KeyY,       // KeyboardArtifact
            KeyConfig.Key1,       // KeyboardPause
            KeyConfig.KeyM,       // KeyboardModelRotationR
            KeyConfig.KeyN,       // KeyboardModelRotationL
        };

        /// <summary>
        /// Selects one of the four fixed image sizes through GetKeyImageSize.
        /// </summary>
        private enum KeyImageSizeType
        {
            KeyImageSizeNormal = 0,
            KeyImageSizeLR,
            KeyImageSizeStart,
            KeyImageSizeSpace,
        }
        /// <summary>
        /// Wider sizes fit longer button art: L1 and R1 are 44 wide, Start 96 and Space 128, and
        /// all are 32 high.
        /// </summary>
        private static readonly Vector2 KEY_IMAGESIZE_NORMAL = new Vector2(32, 32);       // キーコンフィグで設定される画像サイズ
        private static readonly Vector2 KEY_IMAGESIZE_LR = new Vector2(44, 32);           // L1、R1時
        private static readonly Vector2 KEY_IMAGESIZE_START = new Vector2(96, 32);        // Startボタン時
        private static readonly Vector2 KEY_IMAGESIZE_SPACE = new Vector2(128, 32);       // SPACEキー時

        /// <summary>
        /// Reads the GameObject's active flag directly, so it follows SetActive without a separate
        /// field.
        /// </summary>
        public override bool showing { get { return gameObject.activeSelf; } }

        protected override void Awake()
        {
            base.Awake();
            m_pauseCtrl.SetIgnorePauseFlag(PauseFlag.Menu);
            // Starts hidden; Open shows it.
            SetActive(false);

            // Sized for every row, including the pad rows that InitializeButton never refreshes.
            m_keyMaps = new InputDeviceManager.KeyMap[(int)Type.Max];

            // Add
            AddClickUiAction(m_configDefaultBtn, OnBtnDefaultClicked);
            // Both handlers are attached once here, so they stay attached across every Open and
            // Close.
            AddClickUiAction(m_configOkBtn, OnBtnOkClicked);

            // Captured before any selection resizes the cursor, as the size that key rows use.
            m_defaultSelectCursorSize = m_selectCursorImage.rectTransform.sizeDelta;
        }

        /// <summary>
        /// Each frame, lets the base window move the cursor, adds its own arrow-key movement with
        /// repeat, then tries to rebind the row under the cursor.
        /// </summary>
        protected override void Update()
        {
            // カーソルに上下左右入力があった場合、カーソルを移動
            UiSelectableController prevSelectUi = selectingUi;
            // The base update may move the selection itself. Comparing against prevSelectUi keeps
            // the arrow handling below from moving it a second time in the same frame.
            base.Update();

            if (prevSelectUi == selectingUi)
            {
                UiSelectableController newSelectUi = null;

                // 上下左右リピート防止のため、KeyDownとKeyの両方をチェックする
                m_isInputUp = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.UpArrow);
                m_isInputDown = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.DownArrow);
                m_isInputRight = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.RightArrow);
                m_isInputLeft = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.LeftArrow);

                // The held state feeds the repeat branch below; a fresh press always wins over it.
                m_isRepeatUp = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.UpArrow);
                m_isRepeatDown = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.DownArrow);
                m_isRepeatRight = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.RightArrow);
                m_isRepeatLeft = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.LeftArrow);

                // A fresh press moves at once and restarts both timers. Only one direction is
                // taken, in the order up, down, right, left.
                if (m_isInputUp || m_isInputDown || m_isInputRight || m_isInputLeft)
                {
                    m_repeatArrowDelayTimeCount = 0f;
                    m_repeatArrowBetweenTimeCount = 0f;

                    if (m_isInputUp)
                    {
                        newSelectUi = selectingUi.m_upUi;
                    }
                    else if (m_isInputDown)
                    {
                        newSelectUi = selectingUi.m_downUi;
                    }
                    else if (m_isInputRight)
                    {
                        newSelectUi = selectingUi.m_rightUi;
                    }
                    else if (m_isInputLeft)
                    {
                        newSelectUi = selectingUi.m_leftUi;
                    }
                }
                else if (m_isRepeatUp || m_isRepeatDown || m_isRepeatRight || m_isRepeatLeft)
                {
                    // With an arrow held but no fresh press, the first branch swallows frames
                    // until the start delay has passed, the second swallows frames until the
                    // interval has passed, and the last lets one step through and restarts the
                    // interval. Example with a frame time of 0.25, a delay of 0.5 and an interval
                    // of 0.25: frames 1 and 2 are swallowed by the delay, frame 3 by the interval,
                    // and frame 4 moves. After that, every second frame moves.
                    if (m_repeatArrowDelayTimeCount < UiCommon.INPUT_REPEAT_START_DELAY_TIME)
                    {
                        m_repeatArrowDelayTimeCount += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                        // Clearing the held flags cancels this frame's repeat step. It also hides
                        // that step from UpdateKeyboardCursor and UpdatePadCursor, which read the
                        // same fields.
                        m_isRepeatUp = false;
                        m_isRepeatDown = false;
                        m_isRepeatRight = false;
                        m_isRepeatLeft = false;
                    }
                    else if (m_repeatArrowBetweenTimeCount < UiCommon.INPUT_REPEAT_BETWEEN_TIME)
                    {
                        m_repeatArrowBetweenTimeCount += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                        m_isRepeatUp = false;
                        m_isRepeatDown = false;
                        m_isRepeatRight = false;
                        m_isRepeatLeft = false;
                    }
                    else
                    {
                        // The interval has run out, so it restarts here and the held flags are
                        // kept, letting one step through this frame. The delay counter stays past
                        // its limit for as long as the key is held.
                        m_repeatArrowBetweenTimeCount = 0f;
                    }

                    if (m_isRepeatUp)
                    {
                        newSelectUi = selectingUi.m_upUi;
                    }
                    else if (m_isRepeatDown)
                    {
                        newSelectUi = selectingUi.m_downUi;
                    }
                    else if (m_isRepeatRight)
                    {
                        newSelectUi = selectingUi.m_rightUi;
                    }
                    else if (m_isRepeatLeft)
                    {
                        newSelectUi = selectingUi.m_leftUi;
                    }
                }
                else
                {
                    // No arrow is down or held, so the next hold starts from a full delay again.
                    m_repeatArrowDelayTimeCount = 0f;
                    m_repeatArrowBetweenTimeCount = 0f;
                }

                // A direction link can be null at an edge; the cursor then stays where it is.
                if (newSelectUi != null)
                {
                    SetSelectUi(newSelectUi);
                }
            }

            // キー置き換え （カーソルを動かした後に置き換えすると、方向キーが置き換わってしまう）
            if (selectingUi != m_configOkBtn && selectingUi != m_configDefaultBtn)
            {
                // Key rows share one cursor size. The buttons use their own size, set in the else
                // branch.
                m_selectCursorImage.rectTransform.sizeDelta = m_defaultSelectCursorSize;

                // Runs every frame on the selected key row; ChangeKey itself decides whether this
                // frame's input is a rebinding.
                ChangeKey(selectingUi);
            }
            else
            {
                // On the OK or default button, the cursor frame takes the button's size and no
                // input rebinds anything.
                m_selectCursorImage.rectTransform.sizeDelta = selectingUi.rectTransform.sizeDelta;
            }

            //UPDATE HELPS
            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
        }

        /// <summary>
        /// キーボードで操作した時のカーソル移動
        /// </summary>
        private void UpdateKeyboardCursor(Type nowSelectType, Type prevSelectType, KeyCode inputKeyCode)
        {
            // Used only to check whether the input manager reports any key code this frame.
            InputDeviceManager inputMgr = SingletonMonoBehaviour<InputDeviceManager>.instance;

            // キーボードで操作している時
            if (nowSelectType >= Type.KeyboardUp)
            {
                // パッドのキーが操作された時は、そちらに任せる
                if (KeyCode.None != inputMgr.GetKeyCode())
                {
                    // Returning here also skips all four direction checks below, not only the pad
                    // ones.
                    return;
                }

                // The four checks are separate ifs, so several directions in one frame can each
                // call SetSelectUi. Because each check uses the unchanged nowSelectType, the last
                // call wins.
                if (inputUpLstick || repeatUpLstick || inputUpDpad || repeatUpDpad || m_isInputUp || m_isRepeatUp)
                {
                    // KeyboardUp equals PadMax, so this is the top keyboard row. Going up from it
                    // lands on the OK button instead of the last pad row.
                    if(nowSelectType == Type.PadMax)
                    {
                        SetSelectUi(m_configOkBtn);
                        // Resized here as well, because Update has already sized the cursor for a
                        // key row this frame.
                        m_selectCursorImage.rectTransform.sizeDelta = selectingUi.rectTransform.sizeDelta;
                    }
                    else
                    {
                        // Keyboard rows are consecutive in m_selectCtrls, so index minus one is
                        // the row above. For example, KeyboardDown (18) goes to KeyboardLeft (17).
                        SetSelectUi(m_selectCtrls[(int)nowSelectType - 1]);
                    }
                }

                if (inputDownLstick || repeatDownLstick || inputDownDpad || repeatDownDpad || m_isInputDown || m_isRepeatDown)
                {
                    // The last keyboard row continues down to the OK button.
                    if (nowSelectType == Type.KeyboardModelRotationL)
                    {
                        SetSelectUi(m_configOkBtn);
                    }
                    else
                    {
                        // Index plus one is the row below. For example, KeyboardUp (15) goes to
                        // KeyboardRight (16).
                        SetSelectUi(m_selectCtrls[(int)nowSelectType + 1]);
                    }
                }

                // Left and right both jump to the pad twin of this row, since each side has only
                // one column. For example, KeyboardCancel (20) minus PadMax (15) selects Cancel
                // (5).
                if (inputLeftLstick || repeatLeftLstick || inputLeftDpad || repeatLeftDpad || m_isInputLeft || m_isRepeatLeft)
                {
                    SetSelectUi(m_selectCtrls[(int)nowSelectType - (int)Type.PadMax]);
                }

                if (inputRightLstick || repeatRightLstick || inputRightDpad || repeatRightDpad || m_isInputRight || m_isRepeatRight)
                {
                    SetSelectUi(m_selectCtrls[(int)nowSelectType - (int)Type.PadMax]);
                }
            }
        }

        /// <summary>
        /// ゲームパッドで操作した時のカーソル移動
        /// </summary>
        private void UpdatePadCursor(Type nowSelectType, Type prevSelectType)
        {
            // パッドで操作している時
            if (nowSelectType < Type.PadMax)
            {
                if (inputLeftLstick || repeatLeftLstick || inputLeftDpad || repeatLeftDpad || m_isInputLeft || m_isRepeatLeft)
                {
                    // Left or right from a pad row selects its keyboard twin. For example, Decide
                    // (4) plus PadMax (15) selects KeyboardDecide (19).
                    SetSelectUi(m_selectCtrls[(int)nowSelectType + (int)Type.PadMax]);
                }

                if (inputRightLstick || repeatRightLstick || inputRightDpad || repeatRightDpad || m_isInputRight || m_isRepeatRight)
                {
                    SetSelectUi(m_selectCtrls[(int)nowSelectType + (int)Type.PadMax]);
                }
            }
        }

        /// <summary>
        /// Rebinds the selected row from this frame's input. It works out what was pressed, lets
        /// the cursor move, and filters out inputs and rows that may not change. It then writes the
        /// new binding with a swap, refreshes the images and saves at once.
        /// </summary>
        private void ChangeKey(UiSelectableController selected)
        {
            if (selected == null) { return; }            
            Type nowSelectType = Type.Invalid;
            Type prevSelectType = Type.Invalid;
            // Starts as pad input. A matching keyboard key below switches it, so a key press wins
            // over a pad press in the same frame.
            bool isPadInput = true;
            // Stays Invalid when no pad input is read, and the switch further down rejects that
            // case.
            InputDeviceManager.KeyMap newKeyMap = InputDeviceManager.KeyMap.Invalid;

            InputDeviceManager inputMgr = SingletonMonoBehaviour<InputDeviceManager>.instance;

            // 入力されたキーを取得
            if (inputMgr.isInputCircle)
            {
                // Only the first match in this chain counts: buttons are checked before the d-pad,
                // and the sticks come last.
                newKeyMap = InputDeviceManager.KeyMap.Circle;
            }
            else if (inputMgr.isInputCross)
            {
                newKeyMap = InputDeviceManager.KeyMap.Cross;
            }
            else if (inputMgr.isInputTriangle)
            {
                newKeyMap = InputDeviceManager.KeyMap.Triangle;
            }
            else if (inputMgr.isInputSquare)
            {
                newKeyMap = InputDeviceManager.KeyMap.Square;
            }
            else if (inputMgr.isInputR1)
            {
                newKeyMap = InputDeviceManager.KeyMap.R1;
            }
            else if (inputMgr.isInputL1)
            {
                newKeyMap = InputDeviceManager.KeyMap.L1;
            }
            else if (inputMgr.isInputStart)
            {
                newKeyMap = InputDeviceManager.KeyMap.Start;
            }
            else if (inputMgr.inputDPadHorizontal >= 1f)
            {
                // Axis inputs count only at full deflection, 1 or -1.
                newKeyMap = InputDeviceManager.KeyMap.DpadRight;
            }
            else if (inputMgr.inputDPadHorizontal <= -1f)
            {
                newKeyMap = InputDeviceManager.KeyMap.DpadLeft;
            }
            else if (inputMgr.inputDPadVertical >= 1f)
            {
                // A positive vertical d-pad value reads as DpadDown and a negative one as DpadUp.
                newKeyMap = InputDeviceManager.KeyMap.DpadDown;
            }
            else if (inputMgr.inputDPadVertical <= -1f)
            {
                newKeyMap = InputDeviceManager.KeyMap.DpadUp;
            }
            else if (inputMgr.inputRightHorizontal >= 1f)
            {
                newKeyMap = InputDeviceManager.KeyMap.RightStickRight;
            }
            else if (inputMgr.inputRightHorizontal <= -1f)
            {
                newKeyMap = InputDeviceManager.KeyMap.RightStickLeft;
            }
            else if (inputMgr.inputLeftHorizontal >= 1f)
            {
                newKeyMap = InputDeviceManager.KeyMap.LeftStickRight;
            }
            else if (inputMgr.inputLeftHorizontal <= -1f)
            {
                newKeyMap = InputDeviceManager.KeyMap.LeftStickLeft;
            }

            // キーが入力されたかをチェック
            KeyCode keyCode = SingletonMonoBehaviour<InputDeviceManager>.instance.GetDownKeyCode();
            // Only letters, digit-row numbers and Space count as keyboard input. These are exactly
            // the keys ToKeyCode2KeyMap can translate, so any other key leaves the frame treated
            // as pad input.
            if ((keyCode >= KeyCode.A && keyCode <= KeyCode.Z) ||
                (keyCode >= KeyCode.Alpha0 && keyCode <= KeyCode.Alpha9) ||
                 keyCode == KeyCode.Space)
            {
                isPadInput = false;
            }

            // The row's position in m_selectCtrls; a controller outside that array yields the
            // array's length.
            nowSelectType = GetType(selected);

            if (isPadInput)
            {
                // Finds the row that already shows the pressed input, or Max when none does, as
                // the swap partner later on.
                prevSelectType = GetType(newKeyMap);
            }
            else
            {
                // For a key, the same search runs on the key's KeyMap value.
                prevSelectType = GetType(ToKeyCode2KeyMap(keyCode));
            }

            // Both cursor helpers use the nowSelectType found above, so the rebinding below still
            // targets the row passed in, even if the cursor moves.
            UpdateKeyboardCursor(nowSelectType, prevSelectType, keyCode);
            UpdatePadCursor(nowSelectType, prevSelectType);

            // 有効じゃないボタンに対してはキーの変更を行わない
            if (nowSelectType == Type.Invalid || selected.canClick == false) { return; }

            // タイプのチェック
            if(isPadInput)
            {
                // 入力されたキーが変更不可能なキーだった時は変更しない
                switch (newKeyMap)
                {
                    // Only the face buttons, L1, R1 and Start get past this switch. Directions and
                    // sticks drive the cursor, and L2 and R2 are never assigned from this window.
                    case InputDeviceManager.KeyMap.Invalid:        // 入力なし
                    case InputDeviceManager.KeyMap.DpadUp:         // 上キー
                    case InputDeviceManager.KeyMap.DpadDown:       // 下キー
                    case InputDeviceManager.KeyMap.DpadLeft:       // 左キー
                    case InputDeviceManager.KeyMap.DpadRight:      // 右キー
                    case InputDeviceManager.KeyMap.L2:             // L2
                    case InputDeviceManager.KeyMap.R2:             // R2
                    case InputDeviceManager.KeyMap.RightStickLeft: // スティック<-
                    case InputDeviceManager.KeyMap.RightStickRight:// スティック->
                    case InputDeviceManager.KeyMap.LeftStickLeft:  // スティック<-
                    case InputDeviceManager.KeyMap.LeftStickRight: // スティック->
                        return;
                }
            }

            // カーソル位置のチェック（パッド関係は同じ位置にいなくても入力されるが、キーボードは位置が転々とするので、入力されたものだけを対象とする）
            if ((isPadInput && nowSelectType >= Type.KeyboardUp) || (!isPadInput && nowSelectType < Type.KeyboardUp))
            {
                // Keeps each side to its own inputs: a pad button cannot land on a keyboard row,
                // and a key cannot land on a pad row.
                return;
            }

            // ゲームパッド設定の場合の、置き換え対象外のタイプのチェック
            if (isPadInput)
            {
                // These pad rows show fixed controls. Their KEY_CONFIG entries point at the KeyW
                // slot, so a write here would overwrite the keyboard up key.
                switch (nowSelectType)
                {
                    case Type.Up:
                    case Type.Right:
                    case Type.Left:
                    case Type.Down:
                    case Type.MinimapSize:
                    case Type.Artifact:
                    case Type.ModelRotationR:
                    case Type.ModelRotationL:
                        return;
                }
            }

            // パッドの変更処理
            if(isPadInput)
            {
                // Writes the new input into this row's slot of m_newKeyMap.
                SetPadConfig(KEY_CONFIG[(int)nowSelectType], newKeyMap);

                // 他ボタンと交換
                if (prevSelectType != Type.Max)
                {
                    // This is the swap: the row that held the pressed input gets this row's old
                    // input, read from m_keyMaps, which still holds its value from before this
                    // change. For example, if Decide shows Circle and Cancel shows Cross, pressing
                    // Cross on Decide writes Cross to Decide's slot and Circle to Cancel's.
                    SetPadConfig(KEY_CONFIG[(int)prevSelectType], m_keyMaps[(int)nowSelectType]);
                }
            }
            else
            {
                // Keyboard rebinding follows the same write-then-swap order, with the partner
                // found by searching for the key's KeyMap.
                SetPadConfig(KEY_CONFIG[(int)nowSelectType], ToKeyCode2KeyMap(keyCode));

                // 他ボタンと交換
                if (prevSelectType != Type.Max)
                {
                    SetPadConfig(KEY_CONFIG[(int)prevSelectType], m_keyMaps[(int)nowSelectType]);
                }
            }

            // Refreshing both rows also refreshes m_keyMaps, which the next swap search relies on.
            SetButtonSprite(nowSelectType);
            if (prevSelectType != Type.Max)
            {
                SetButtonSprite(prevSelectType);
            }

            // After any change the default button becomes usable, even if the result happens to
            // match the defaults.
            SetEnableDefaultButton(true);
            m_updateConfig = true;
            // Saves immediately, so closing the window needs no further save step.
            UpdateKeyConfig();
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
        }

        /// <summary>
        /// Linear search that returns the count of m_selectCtrls when selected is not in it. For
        /// example, with 30 entries an unrelated controller gives (Type)30, which equals Max.
        /// </summary>
        private Type GetType(UiSelectableController selected)
        {
            //定義したControllerと同じ順番になっているはずなので、探す
            int ctrlIndex = 0;
            foreach (UiSelectableController type in m_selectCtrls)
            {
                if (type == selected)
                {
                    break;
                }

                ctrlIndex++;
            }

            return (Type)ctrlIndex;
        }

        /// <summary>
        /// Returns the first row whose cached input equals map, so when two rows hold the same
        /// input the lower one wins. No match gives Max, because m_keyMaps has Max entries.
        /// </summary>
        private Type GetType(InputDeviceManager.KeyMap map)
        {
            //定義したControllerと同じ順番になっているはずなので、探す
            int mapIndex = 0;
            foreach (InputDeviceManager.KeyMap keyMap in m_keyMaps)
            {
                if (keyMap == map)
                {
                    break;
                }

                mapIndex++;
            }

            return (Type)mapIndex;
        }

        /// <summary>
        /// Only forwards to the base class.
        /// </summary>
        public override void SetActive(bool active)
        {
            base.SetActive(active);
        }

        /// <summary>
        /// Shows the window, loads the saved bindings into m_newKeyMap, refreshes the images and
        /// sets the default button's state. On PS4 and WiiU it also rewires navigation so that only
        /// pad rows can be reached.
        /// </summary>
        public void Open()
        {
            // Ignored while the window is already open or while its animation is playing.
            if (showing || (animCtrl != null && animCtrl.playing)) { return; }

            //Open時にテキストを設定されているものに差し替える
            SetActive(true);
            SetSelectUi(m_defaultSelectUi, false);

            // 保存されているキー情報を更新する
            SaveDataManager.Config config = SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig();
            // KeyMap is an enum, so these element copies leave the saved config untouched until
            // UpdateKeyConfig writes it.
            for (int i = 0; i < 25; i++)
            {
                m_newKeyMap[i] = config.m_keyMap[i];
            }

            // Must follow the copy, since the sprites and m_keyMaps are read from m_newKeyMap.
            InitializeButton();
            // Disabled first, then enabled below only if some slot differs from the defaults.
            SetEnableDefaultButton(false);

            // 初期値から変更されているかをチェック
            SaveDataManager.Config checkConfig = new SaveDataManager.Config();
            // A freshly initialized config, the same source OnBtnDefaultClicked resets from,
            // serves as the comparison.
            checkConfig.Initialize();

            // 必要に応じて、決定ボタン＆キャンセルボタンを初期値に設定する
            if (SaveDataManager.instance.IsEnterButtonAssignmentCross(SaveDataManager.instance.GetLanguage()))
            {
                // The first two slots are swapped here exactly as OnBtnDefaultClicked swaps them,
                // so a reset made there compares equal here.
                checkConfig.m_keyMap[0] = InputDeviceManager.KeyMap.Cross;
                checkConfig.m_keyMap[1] = InputDeviceManager.KeyMap.Circle;
            }

            // A single differing slot is enough, and the loop stops at the first one.
            for (int i = 0; i < 25; i++)
            {
                if (m_newKeyMap[i] != checkConfig.m_keyMap[i])
                {
                    SetEnableDefaultButton(true);
                    break;
                }
            }

            // Opening never triggers a save by itself.
            m_updateConfig = false;

            // PCオンリー対応
            for (int i = 0; i < m_pcOnlyUis.Length; i++)
            {
                // Shown on every open, so a console run then hides them again below.
                m_pcOnlyUis[i].SetActive(true);
            }

            // コンソールの場合はキーボードの設定を触らせないように変更
            var platform = SingletonMonoBehaviour<GameManager>.instance.runtimePlatform;
            if (platform == RuntimePlatform.PS4 || platform == RuntimePlatform.WiiU)
            {
                // カーソルの経路を変更
                m_selectCtrls[(int)Type.Decide].m_upUi = m_configOkBtn;  // 決定 -> OK
                // Decide's up link now goes straight to OK, skipping the four direction rows above
                // it, and both buttons lead down to Decide.
                m_configOkBtn.m_downUi = m_selectCtrls[(int)Type.Decide];
                m_configDefaultBtn.m_downUi = m_selectCtrls[(int)Type.Decide];

                // Pause becomes the last reachable row before OK.
                m_selectCtrls[(int)Type.Pause].m_downUi = m_configOkBtn;  // Pause -> OK
                m_configOkBtn.m_upUi = m_selectCtrls[(int)Type.Pause];
                m_configDefaultBtn.m_upUi = m_selectCtrls[(int)Type.Pause];

                // Pause and CategoryL are linked directly, skipping MinimapSize and Artifact,
                // which sit between them in Type order.
                m_selectCtrls[(int)Type.Pause].m_upUi = m_selectCtrls[(int)Type.CategoryL];  // Pause -> CategoryL
                m_selectCtrls[(int)Type.CategoryL].m_downUi = m_selectCtrls[(int)Type.Pause];

                // Starts the cursor on Decide instead of the default selection set above.
                SetSelectUi(m_selectCtrls[(int)Type.Decide], false);

                // キーボードの変更ボタンには移動できないように変更
                for(int i = (int)Type.KeyboardUp; i < (int)Type.Max; i++)
                {
                    // Covers all 15 keyboard rows, from KeyboardUp up to just before Max.
                    m_selectCtrls[i].DisableSelect();
                }

                // キーボードの説明も表示しない
                foreach(GameObject go in m_pcOnlyUis)
                {
                    go.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Hides the window. Rebindings were already saved as they were made, so nothing is written
        /// here.
        /// </summary>
        public void Close()
        {
            // The same guards as Open, with the showing test reversed.
            if (!showing || (animCtrl != null && animCtrl.playing)) { return; }

            SetActive(false);
            SetSelectUi(m_defaultSelectUi, false);

            UiManager.UpdateAllUiPlatformSetting();
        }

        private void CallbackUpdated()
        {
            SetSelectUi(m_configOkBtn, false);
        }

        /// <summary>
        /// Attached to the OK button in Awake.
        /// </summary>
        public void OnBtnOkClicked(UiSelectableController clickedUi)
        {
            SetSelectUi(m_configOkBtn, false);
            Close();
        }
       
        /// <summary>
        /// Restores the factory bindings for every slot and saves them. It sets the keyboard
        /// bindings in the input manager directly from fixed keys rather than through
        /// UpdateKeyConfig.
        /// </summary>
        public void OnBtnDefaultClicked(UiSelectableController clickedUi)
        {
            SaveDataManager.Config config = new SaveDataManager.Config();
            config.Initialize();

            // All 25 slots are overwritten, pad and keyboard alike.
            for (int i = 0; i < 25; i++)
            {
                m_newKeyMap[i] = config.m_keyMap[i];
            }

            // 設定を保存
            SaveDataManager saveDataMgr = SaveDataManager.instance;
            InputDeviceManager inputDeviceMgr = InputDeviceManager.instance;

            // 必要に応じて、決定ボタン＆キャンセルボタンを初期値に設定する
            if (saveDataMgr.IsEnterButtonAssignmentCross(saveDataMgr.GetLanguage()))
            {
                // Swaps the first two slots when the language's confirm button is Cross, as Open
                // does when comparing.
                m_newKeyMap[0] = InputDeviceManager.KeyMap.Cross;
                m_newKeyMap[1] = InputDeviceManager.KeyMap.Circle;
            }

            // Saves slot by slot, the same 23 slots that UpdateKeyConfig saves; a slot added to
            // KeyConfig needs a line in both places.
            saveDataMgr.SetKeyConfig(KeyConfig.Circle, m_newKeyMap[(int)KeyConfig.Circle]);
            saveDataMgr.SetKeyConfig(KeyConfig.Cross, m_newKeyMap[(int)KeyConfig.Cross]);
            saveDataMgr.SetKeyConfig(KeyConfig.Square, m_newKeyMap[(int)KeyConfig.Square]);
            saveDataMgr.SetKeyConfig(KeyConfig.Triangle, m_newKeyMap[(int)KeyConfig.Triangle]);
            saveDataMgr.SetKeyConfig(KeyConfig.L1, m_newKeyMap[(int)KeyConfig.L1]);
            saveDataMgr.SetKeyConfig(KeyConfig.R1, m_newKeyMap[(int)KeyConfig.R1]);
            saveDataMgr.SetKeyConfig(KeyConfig.Start, m_newKeyMap[(int)KeyConfig.Start]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyW, m_newKeyMap[(int)KeyConfig.KeyW]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyD, m_newKeyMap[(int)KeyConfig.KeyD]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyA, m_newKeyMap[(int)KeyConfig.KeyA]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyS, m_newKeyMap[(int)KeyConfig.KeyS]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeySpace, m_newKeyMap[(int)KeyConfig.KeySpace]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyK, m_newKeyMap[(int)KeyConfig.KeyK]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyJ, m_newKeyMap[(int)KeyConfig.KeyJ]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyH, m_newKeyMap[(int)KeyConfig.KeyH]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyI, m_newKeyMap[(int)KeyConfig.KeyI]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyU, m_newKeyMap[(int)KeyConfig.KeyU]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyO, m_newKeyMap[(int)KeyConfig.KeyO]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyY, m_newKeyMap[(int)KeyConfig.KeyY]);
            saveDataMgr.SetKeyConfig(KeyConfig.Key1, m_newKeyMap[(int)KeyConfig.Key1]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyM, m_newKeyMap[(int)KeyConfig.KeyM]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyN, m_newKeyMap[(int)KeyConfig.KeyN]);
            saveDataMgr.SetKeyConfig(KeyConfig.KeyP, m_newKeyMap[(int)KeyConfig.KeyP]);

            if (saveDataMgr.IsEnterButtonAssignmentCross(SaveDataManager.instance.GetLanguage()))
            {
                // Space is bound to Cross and K to Circle when Cross confirms, and the reverse
                // otherwise.
                inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.Circle, KeyCode.K);
                inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.Cross, KeyCode.Space);
            }
            else
            {
                inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.Circle, KeyCode.Space);
                inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.Cross, KeyCode.K);
            }
            // These fixed keys line up with UpdateKeyConfig's table: H drives Square because the
            // KeyH slot follows the Square slot there, and Y and O drive L2 and R2.
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.Square, KeyCode.H);
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.Triangle, KeyCode.J);
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.L1, KeyCode.U);
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.R1, KeyCode.I);
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.L2, KeyCode.Y);
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.R2, KeyCode.O);
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.Start, KeyCode.Alpha1);
            // W, S, A and D drive the four d-pad directions, as the KeyW, KeyS, KeyA and KeyD
            // slots do in UpdateKeyConfig.
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.DpadUp, KeyCode.W);
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.DpadDown, KeyCode.S);
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.DpadLeft, KeyCode.A);
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.DpadRight, KeyCode.D);
            // M and N drive the right stick's two horizontal directions, matching the KeyM and
            // KeyN slots.
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.RightStickRight, KeyCode.M);
            inputDeviceMgr.SetKeyboardSetting(InputDeviceManager.KeyMap.RightStickLeft, KeyCode.N);

            // Nothing is left to save, and the default button turns gray because the bindings are
            // now the defaults.
            m_updateConfig = false;
            SetEnableDefaultButton(false);

            // Redraws the rows from the reset m_newKeyMap.
            InitializeButton();
        }

        /// <summary>
        /// Refreshes the rebindable pad rows and every keyboard row. The fixed pad rows are
        /// skipped, so their images and m_keyMaps entries are not set here.
        /// </summary>
        public void InitializeButton()
        {
            SetButtonSprite(Type.Decide);
            SetButtonSprite(Type.Cancel);
            SetButtonSprite(Type.Menu);
            SetButtonSprite(Type.GeneSystem);
            SetButtonSprite(Type.CategoryR);
            SetButtonSprite(Type.CategoryL);
            SetButtonSprite(Type.Pause);
            SetButtonSprite(Type.KeyboardUp);
            SetButtonSprite(Type.KeyboardRight);
            SetButtonSprite(Type.KeyboardLeft);
            SetButtonSprite(Type.KeyboardDown);
            SetButtonSprite(Type.KeyboardDecide);
            SetButtonSprite(Type.KeyboardCancel);
            SetButtonSprite(Type.KeyboardMenu);
            SetButtonSprite(Type.KeyboardGeneSystem);
            SetButtonSprite(Type.KeyboardCategoryR);
            SetButtonSprite(Type.KeyboardCategoryL);
            SetButtonSprite(Type.KeyboardMinimapSize);
            SetButtonSprite(Type.KeyboardArtifact);
            SetButtonSprite(Type.KeyboardPause);
            SetButtonSprite(Type.KeyboardModelRotationR);
            SetButtonSprite(Type.KeyboardModelRotationL);
        }

        /// <summary>
        /// ボタンの設定
        /// </summary>
        private void SetButtonSprite(Type type)
        {
            // The sprite comes from the slot's current input; an input that GetPadConfigSprite has
            // no image for gives a null sprite.
            m_keyImages[(int)type].sprite = GetPadConfigSprite(KEY_CONFIG[(int)type]);

            // Each listed case stores the value of the row's own slot, so for those configs this
            // equals GetPadConfig(KEY_CONFIG[type]). A slot that is not listed leaves the cached
            // value unchanged.
            switch (KEY_CONFIG[(int)type])
            {
                case KeyConfig.Circle: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.Circle); break;
                case KeyConfig.Cross: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.Cross); break;
                case KeyConfig.Square: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.Square); break;
                case KeyConfig.Triangle: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.Triangle); break;
                case KeyConfig.L1: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.L1); break;
                case KeyConfig.R1: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.R1); break;
                case KeyConfig.Start: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.Start); break;
                case KeyConfig.KeyW: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyW); break;
                case KeyConfig.KeyD: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyD); break;
                case KeyConfig.KeyA: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyA); break;
                case KeyConfig.KeyS: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyS); break;
                case KeyConfig.KeySpace: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeySpace); break;
                case KeyConfig.KeyK: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyK); break;
                case KeyConfig.KeyJ: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyJ); break;
                case KeyConfig.KeyH: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyH); break;
                case KeyConfig.KeyI: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyI); break;
                case KeyConfig.KeyU: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyU); break;
                case KeyConfig.KeyO: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyO); break;
                case KeyConfig.KeyY: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyY); break;
                case KeyConfig.Key1: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.Key1); break;
                case KeyConfig.KeyM: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyM); break;
                case KeyConfig.KeyN: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyN); break;
                case KeyConfig.KeyP: m_keyMaps[(int)type] = GetPadConfig(KeyConfig.KeyP); break;
            }

            // The size is picked from the cached input just stored. For example, a row set to
            // Start gets 96 by 32.
            if (m_keyMaps[(int)type] == InputDeviceManager.KeyMap.L1 || m_keyMaps[(int)type] == InputDeviceManager.KeyMap.R1)
            {
                m_keyImages[(int)type].rectTransform.sizeDelta = GetKeyImageSize(KeyImageSizeType.KeyImageSizeLR);
            }
            else if (m_keyMaps[(int)type] == InputDeviceManager.KeyMap.Start)
            {
                m_keyImages[(int)type].rectTransform.sizeDelta = GetKeyImageSize(KeyImageSizeType.KeyImageSizeStart);
            }
            else if (m_keyMaps[(int)type] == InputDeviceManager.KeyMap.KeySpace)
            {
                m_keyImages[(int)type].rectTransform.sizeDelta = GetKeyImageSize(KeyImageSizeType.KeyImageSizeSpace);
            }
            else
            {
                m_keyImages[(int)type].rectTransform.sizeDelta = GetKeyImageSize(KeyImageSizeType.KeyImageSizeNormal);
            }
        }

        /// <summary>
        /// Looks up the input bound to a slot, then picks the matching button or key image. Inputs
        /// without a case here, such as the d-pad directions, give null.
        /// </summary>
        private Sprite GetPadConfigSprite(KeyConfig keyConfig)
        {
            var keyMap = InputDeviceManager.KeyMap.Invalid;
            switch (keyConfig)
            {
                case KeyConfig.Circle: keyMap = GetPadConfig(KeyConfig.Circle); break;
                case KeyConfig.Cross: keyMap = GetPadConfig(KeyConfig.Cross); break;
                case KeyConfig.Square: keyMap = GetPadConfig(KeyConfig.Square); break;
                case KeyConfig.Triangle: keyMap = GetPadConfig(KeyConfig.Triangle); break;
                case KeyConfig.L1: keyMap = GetPadConfig(KeyConfig.L1); break;
                case KeyConfig.R1: keyMap = GetPadConfig(KeyConfig.R1); break;
                case KeyConfig.Start: keyMap = GetPadConfig(KeyConfig.Start); break;
                case KeyConfig.KeyW: keyMap = GetPadConfig(KeyConfig.KeyW); break;
                case KeyConfig.KeyD: keyMap = GetPadConfig(KeyConfig.KeyD); break;
                case KeyConfig.KeyA: keyMap = GetPadConfig(KeyConfig.KeyA); break;
                case KeyConfig.KeyS: keyMap = GetPadConfig(KeyConfig.KeyS); break;
                case KeyConfig.KeySpace: keyMap = GetPadConfig(KeyConfig.KeySpace); break;
                case KeyConfig.KeyK: keyMap = GetPadConfig(KeyConfig.KeyK); break;
                case KeyConfig.KeyJ: keyMap = GetPadConfig(KeyConfig.KeyJ); break;
                case KeyConfig.KeyH: keyMap = GetPadConfig(KeyConfig.KeyH); break;
                case KeyConfig.KeyI: keyMap = GetPadConfig(KeyConfig.KeyI); break;
                case KeyConfig.KeyU: keyMap = GetPadConfig(KeyConfig.KeyU); break;
                case KeyConfig.KeyO: keyMap = GetPadConfig(KeyConfig.KeyO); break;
                case KeyConfig.KeyY: keyMap = GetPadConfig(KeyConfig.KeyY); break;
                case KeyConfig.Key1: keyMap = GetPadConfig(KeyConfig.Key1); break;
                case KeyConfig.KeyM: keyMap = GetPadConfig(KeyConfig.KeyM); break;
                case KeyConfig.KeyN: keyMap = GetPadConfig(KeyConfig.KeyN); break;
                case KeyConfig.KeyP: keyMap = GetPadConfig(KeyConfig.KeyP); break;
            }

            UiManager uiMgr = UiManager.instance;
            Sprite sprite = null;

            // Pad face buttons, L1, R1, Start, letters, digits and Space each have an image.
            switch (keyMap)
            {
                case InputDeviceManager.KeyMap.Circle: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_BUTTON_CIRCLE, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Cross: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_BUTTON_CROSS, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Square: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_BUTTON_SQUARE, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Triangle: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_BUTTON_TRIANGLE, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.L1: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_BUTTON_L1, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.R1: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_BUTTON_R1, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Start: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_BUTTON_START, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyA: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_A, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyB: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_B, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyC: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_C, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyD: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_D, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyE: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_E, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyF: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_F, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyG: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_G, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyH: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_H, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyI: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_I, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyJ: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_J, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyK: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_K, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyL: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_L, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyM: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_M, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyN: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_N, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyO: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_O, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyP: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_P, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyQ: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_Q, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyR: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_R, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyS: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_S, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyT: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_T, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyU: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_U, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyV: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_V, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyW: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_W, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyX: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_X, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyY: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_Y, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeyZ: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_Z, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.KeySpace: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_SPACE, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Key0: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_0, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Key1: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_1, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Key2: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_2, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Key3: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_3, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Key4: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_4, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Key5: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_5, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Key6: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_6, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Key7: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_7, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Key8: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_8, ResourcesLoadCategory.Menu); break;
                case InputDeviceManager.KeyMap.Key9: sprite = uiMgr.GetSprite(UiCommon.TEXTURE_KEYBOARD_9, ResourcesLoadCategory.Menu); break;
            }

            return sprite;
        }

        /// <summary>
        /// Besides click and select state, this sets or clears OK's left and right links, which
        /// Update's arrow handling follows from OK.
        /// </summary>
        private void SetEnableDefaultButton(bool enable)
        {
            if (enable)
            {
                m_configOkBtn.m_leftUi = m_configDefaultBtn;
                m_configOkBtn.m_rightUi = m_configDefaultBtn;

                m_configDefaultBtn.EnableClick();
                m_configDefaultBtn.EnableSelect();
                UiCommon.SetColor(m_txtInitialize, UiCommon.ColorType.White);
                UiCommon.SetColor(m_imgInitialize, UiCommon.ColorType.White);
            }
            else
            {
                // With null links, left and right arrows on OK do nothing in Update.
                m_configOkBtn.m_leftUi = null;
                m_configOkBtn.m_rightUi = null;
                m_configDefaultBtn.DisableClick();
                m_configDefaultBtn.DisableSelect();
                UiCommon.SetColor(m_txtInitialize, UiCommon.ColorType.Gray);
                UiCommon.SetColor(m_imgInitialize, UiCommon.ColorType.Gray);
            }
        }

        /// <summary>
        /// Saves m_newKeyMap and applies the keyboard slots to the input manager, but only while
        /// m_updateConfig is set.
        /// </summary>
        private void UpdateKeyConfig()
        {
            if (m_updateConfig)
            {
                // 設定を保存
                SaveDataManager saveDataMgr = SaveDataManager.instance;
                InputDeviceManager inputDeviceMgr = InputDeviceManager.instance;

                saveDataMgr.SetKeyConfig(KeyConfig.Circle, m_newKeyMap[(int)KeyConfig.Circle]);
                saveDataMgr.SetKeyConfig(KeyConfig.Cross, m_newKeyMap[(int)KeyConfig.Cross]);
                saveDataMgr.SetKeyConfig(KeyConfig.Square, m_newKeyMap[(int)KeyConfig.Square]);
                saveDataMgr.SetKeyConfig(KeyConfig.Triangle, m_newKeyMap[(int)KeyConfig.Triangle]);
                saveDataMgr.SetKeyConfig(KeyConfig.L1, m_newKeyMap[(int)KeyConfig.L1]);
                saveDataMgr.SetKeyConfig(KeyConfig.R1, m_newKeyMap[(int)KeyConfig.R1]);
                saveDataMgr.SetKeyConfig(KeyConfig.Start, m_newKeyMap[(int)KeyConfig.Start]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyW, m_newKeyMap[(int)KeyConfig.KeyW]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyD, m_newKeyMap[(int)KeyConfig.KeyD]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyA, m_newKeyMap[(int)KeyConfig.KeyA]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyS, m_newKeyMap[(int)KeyConfig.KeyS]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeySpace, m_newKeyMap[(int)KeyConfig.KeySpace]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyK, m_newKeyMap[(int)KeyConfig.KeyK]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyJ, m_newKeyMap[(int)KeyConfig.KeyJ]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyH, m_newKeyMap[(int)KeyConfig.KeyH]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyI, m_newKeyMap[(int)KeyConfig.KeyI]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyU, m_newKeyMap[(int)KeyConfig.KeyU]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyO, m_newKeyMap[(int)KeyConfig.KeyO]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyY, m_newKeyMap[(int)KeyConfig.KeyY]);
                saveDataMgr.SetKeyConfig(KeyConfig.Key1, m_newKeyMap[(int)KeyConfig.Key1]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyM, m_newKeyMap[(int)KeyConfig.KeyM]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyN, m_newKeyMap[(int)KeyConfig.KeyN]);
                saveDataMgr.SetKeyConfig(KeyConfig.KeyP, m_newKeyMap[(int)KeyConfig.KeyP]);

                // Walks the slots from KeyW up to the last of the 25; a slot that matches no case
                // in either switch is skipped.
                for (int i = (int)KeyConfig.KeyW; i < 25; i++)
                {
                    // Every case overwrites this value and the default case skips the slot, so
                    // this starting value is never applied.
                    KeyCode newKeyCode = KeyCode.A;
                    switch (m_newKeyMap[i])
                    {
                        case InputDeviceManager.KeyMap.KeyA: newKeyCode = KeyCode.A; break;
                        case InputDeviceManager.KeyMap.KeyB: newKeyCode = KeyCode.B; break;
                        case InputDeviceManager.KeyMap.KeyC: newKeyCode = KeyCode.C; break;
                        case InputDeviceManager.KeyMap.KeyD: newKeyCode = KeyCode.D; break;
                        case InputDeviceManager.KeyMap.KeyE: newKeyCode = KeyCode.E; break;
                        case InputDeviceManager.KeyMap.KeyF: newKeyCode = KeyCode.F; break;
                        case InputDeviceManager.KeyMap.KeyG: newKeyCode = KeyCode.G; break;
                        case InputDeviceManager.KeyMap.KeyH: newKeyCode = KeyCode.H; break;
                        case InputDeviceManager.KeyMap.KeyI: newKeyCode = KeyCode.I; break;
                        case InputDeviceManager.KeyMap.KeyJ: newKeyCode = KeyCode.J; break;
                        case InputDeviceManager.KeyMap.KeyK: newKeyCode = KeyCode.K; break;
                        case InputDeviceManager.KeyMap.KeyL: newKeyCode = KeyCode.L; break;
                        case InputDeviceManager.KeyMap.KeyM: newKeyCode = KeyCode.M; break;
                        case InputDeviceManager.KeyMap.KeyN: newKeyCode = KeyCode.N; break;
                        case InputDeviceManager.KeyMap.KeyO: newKeyCode = KeyCode.O; break;
                        case InputDeviceManager.KeyMap.KeyP: newKeyCode = KeyCode.P; break;
                        case InputDeviceManager.KeyMap.KeyQ: newKeyCode = KeyCode.Q; break;
                        case InputDeviceManager.KeyMap.KeyR: newKeyCode = KeyCode.R; break;
                        case InputDeviceManager.KeyMap.KeyS: newKeyCode = KeyCode.S; break;
                        case InputDeviceManager.KeyMap.KeyT: newKeyCode = KeyCode.T; break;
                        case InputDeviceManager.KeyMap.KeyU: newKeyCode = KeyCode.U; break;
                        case InputDeviceManager.KeyMap.KeyV: newKeyCode = KeyCode.V; break;
                        case InputDeviceManager.KeyMap.KeyW: newKeyCode = KeyCode.W; break;
                        case InputDeviceManager.KeyMap.KeyX: newKeyCode = KeyCode.X; break;
                        case InputDeviceManager.KeyMap.KeyY: newKeyCode = KeyCode.Y; break;
                        case InputDeviceManager.KeyMap.KeyZ: newKeyCode = KeyCode.Z; break;
                        case InputDeviceManager.KeyMap.Key0: newKeyCode = KeyCode.Alpha0; break;
                        case InputDeviceManager.KeyMap.Key1: newKeyCode = KeyCode.Alpha1; break;
                        case InputDeviceManager.KeyMap.Key2: newKeyCode = KeyCode.Alpha2; break;
                        case InputDeviceManager.KeyMap.Key3: newKeyCode = KeyCode.Alpha3; break;
                        case InputDeviceManager.KeyMap.Key4: newKeyCode = KeyCode.Alpha4; break;
                        case InputDeviceManager.KeyMap.Key5: newKeyCode = KeyCode.Alpha5; break;
                        case InputDeviceManager.KeyMap.Key6: newKeyCode = KeyCode.Alpha6; break;
                        case InputDeviceManager.KeyMap.Key7: newKeyCode = KeyCode.Alpha7; break;
                        case InputDeviceManager.KeyMap.Key8: newKeyCode = KeyCode.Alpha8; break;
                        case InputDeviceManager.KeyMap.Key9: newKeyCode = KeyCode.Alpha9; break;
                        case InputDeviceManager.KeyMap.KeySpace: newKeyCode = KeyCode.Space; break;
                        case InputDeviceManager.KeyMap.KeyEnter: newKeyCode = KeyCode.Return; break;
                        // A slot holding a non-keyboard input is skipped.
                        default: continue;
                    }

                    InputDeviceManager.KeyMap keyMap = InputDeviceManager.KeyMap.Invalid;
                    // Chooses which pad input this key stands in for. Direction keys go to the
                    // d-pad, and action keys go to whatever pad button that action is bound to
                    // now.
                    switch ((KeyConfig)i)
                    {
                        case KeyConfig.KeyW: keyMap = InputDeviceManager.KeyMap.DpadUp; break;
                        case KeyConfig.KeyS: keyMap = InputDeviceManager.KeyMap.DpadDown; break;
                        case KeyConfig.KeyD: keyMap = InputDeviceManager.KeyMap.DpadRight; break;
                        case KeyConfig.KeyA: keyMap = InputDeviceManager.KeyMap.DpadLeft; break;
                        // For example, if Decide has been rebound so the Circle slot holds
                        // Triangle and KeyboardDecide shows Space, Space is bound to Triangle.
                        case KeyConfig.KeySpace: keyMap = m_newKeyMap[(int)KeyConfig.Circle]; break;
                        case KeyConfig.KeyK: keyMap = m_newKeyMap[(int)KeyConfig.Cross]; break;
                        case KeyConfig.KeyJ: keyMap = m_newKeyMap[(int)KeyConfig.Triangle]; break;
                        case KeyConfig.KeyH: keyMap = m_newKeyMap[(int)KeyConfig.Square]; break;
                        case KeyConfig.KeyI: keyMap = m_newKeyMap[(int)KeyConfig.R1]; break;
                        case KeyConfig.KeyU: keyMap = m_newKeyMap[(int)KeyConfig.L1]; break;
                        // The keys for MinimapSize and Artifact drive R2 and L2, which no pad row
                        // here can change.
                        case KeyConfig.KeyO: keyMap = InputDeviceManager.KeyMap.R2; break;
                        case KeyConfig.KeyY: keyMap = InputDeviceManager.KeyMap.L2; break;
                        case KeyConfig.Key1: keyMap = m_newKeyMap[(int)KeyConfig.Start]; break;
                        case KeyConfig.KeyM: keyMap = InputDeviceManager.KeyMap.RightStickRight; break;
                        case KeyConfig.KeyN: keyMap = InputDeviceManager.KeyMap.RightStickLeft; break;
                        // A slot without a case here is not applied to the input manager.
                        default: continue;
                    }

                    // Both pad and keyboard changes end up here, because a pad rebinding changes
                    // which pad button each action key must drive.
                    InputDeviceManager.instance.SetKeyboardSetting(keyMap, newKeyCode);
                }

                // Cleared so the next call saves nothing until ChangeKey sets the flag again.
                m_updateConfig = false;

                // The default button is enabled after every save, as ChangeKey also does.
                SetEnableDefaultButton(true);
            }
        }

        /// <summary>
        /// Translates the keys ChangeKey accepts (letters, digit row, Space) into KeyMap values;
        /// any other key becomes Invalid.
        /// </summary>
        private InputDeviceManager.KeyMap ToKeyCode2KeyMap(KeyCode keyCode)
        {
            var map = InputDeviceManager.KeyMap.Invalid;
            switch (keyCode)
            {
                case KeyCode.A: map = InputDeviceManager.KeyMap.KeyA; break;
                case KeyCode.B: map = InputDeviceManager.KeyMap.KeyB; break;
                case KeyCode.C: map = InputDeviceManager.KeyMap.KeyC; break;
                case KeyCode.D: map = InputDeviceManager.KeyMap.KeyD; break;
                case KeyCode.E: map = InputDeviceManager.KeyMap.KeyE; break;
                case KeyCode.F: map = InputDeviceManager.KeyMap.KeyF; break;
                case KeyCode.G: map = InputDeviceManager.KeyMap.KeyG; break;
                case KeyCode.H: map = InputDeviceManager.KeyMap.KeyH; break;
                case KeyCode.I: map = InputDeviceManager.KeyMap.KeyI; break;
                case KeyCode.J: map = InputDeviceManager.KeyMap.KeyJ; break;
                case KeyCode.K: map = InputDeviceManager.KeyMap.KeyK; break;
                case KeyCode.L: map = InputDeviceManager.KeyMap.KeyL; break;
                case KeyCode.M: map = InputDeviceManager.KeyMap.KeyM; break;
                case KeyCode.N: map = InputDeviceManager.KeyMap.KeyN; break;
                case KeyCode.O: map = InputDeviceManager.KeyMap.KeyO; break;
                case KeyCode.P: map = InputDeviceManager.KeyMap.KeyP; break;
                case KeyCode.Q: map = InputDeviceManager.KeyMap.KeyQ; break;
                case KeyCode.R: map = InputDeviceManager.KeyMap.KeyR; break;
                case KeyCode.S: map = InputDeviceManager.KeyMap.KeyS; break;
                case KeyCode.T: map = InputDeviceManager.KeyMap.KeyT; break;
                case KeyCode.U: map = InputDeviceManager.KeyMap.KeyU; break;
                case KeyCode.V: map = InputDeviceManager.KeyMap.KeyV; break;
                case KeyCode.W: map = InputDeviceManager.KeyMap.KeyW; break;
                case KeyCode.X: map = InputDeviceManager.KeyMap.KeyX; break;
                case KeyCode.Y: map = InputDeviceManager.KeyMap.KeyY; break;
                case KeyCode.Z: map = InputDeviceManager.KeyMap.KeyZ; break;
                case KeyCode.Alpha0: map = InputDeviceManager.KeyMap.Key0; break;
                case KeyCode.Alpha1: map = InputDeviceManager.KeyMap.Key1; break;
                case KeyCode.Alpha2: map = InputDeviceManager.KeyMap.Key2; break;
                case KeyCode.Alpha3: map = InputDeviceManager.KeyMap.Key3; break;
                case KeyCode.Alpha4: map = InputDeviceManager.KeyMap.Key4; break;
                case KeyCode.Alpha5: map = InputDeviceManager.KeyMap.Key5; break;
                case KeyCode.Alpha6: map = InputDeviceManager.KeyMap.Key6; break;
                case KeyCode.Alpha7: map = InputDeviceManager.KeyMap.Key7; break;
                case KeyCode.Alpha8: map = InputDeviceManager.KeyMap.Key8; break;
                case KeyCode.Alpha9: map = InputDeviceManager.KeyMap.Key9; break;
                case KeyCode.Space: map = InputDeviceManager.KeyMap.KeySpace; break;
            }
            return map;
        }

        /// <summary>
        /// Writes one slot of m_newKeyMap by KeyConfig index; nothing is saved until
        /// UpdateKeyConfig runs.
        /// </summary>
        private void SetPadConfig(KeyConfig keyConfig, InputDeviceManager.KeyMap newKeyMap)
        {
            m_newKeyMap[(int)keyConfig] = newKeyMap;
        }

        /// <summary>
        /// Reads one slot of m_newKeyMap by KeyConfig index.
        /// </summary>
        private InputDeviceManager.KeyMap GetPadConfig(KeyConfig keyConfig)
        {
            return m_newKeyMap[(int)keyConfig];
        }

        /// <summary>
        /// Returns one of the four size constants; a value outside the enum yields a zero vector.
        /// </summary>
        private Vector2 GetKeyImageSize(KeyImageSizeType type)
        {
            Vector2 size = new Vector2();
            switch (type)
            {
                case KeyImageSizeType.KeyImageSizeNormal:
                    size = KEY_IMAGESIZE_NORMAL;
                    break;
                case KeyImageSizeType.KeyImageSizeLR:
                    size = KEY_IMAGESIZE_LR;
                    break;
                case KeyImageSizeType.KeyImageSizeStart:
                    size = KEY_IMAGESIZE_START;
                    break;
                case KeyImageSizeType.KeyImageSizeSpace:
                    size = KEY_IMAGESIZE_SPACE;
                    break;
            }
                    
            return size;
        }
    }
}
