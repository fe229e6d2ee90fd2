/*
 * Runs a text-entry window that shows a message, an InputField and OK and Cancel buttons, and
 * leaves its result in inputtedText. State is Edit while the field is being edited and Select
 * otherwise. In Select, Cursor tells whether the custom cursor marks the field or a button holds
 * the selection. Update moves between the field and the buttons on up, down and Circle input, and
 * switches to Edit once the EventSystem selects the field. OnEndEdit and a coroutine bring it back
 * to Select after the frame ends. OK stores the field text, Cancel the base text, and both close
 * the window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

namespace Garveto
{
    /// <summary>
    /// テキスト入力ウィンドウ.
    /// </summary>
    public class UiTextInputWindow : UiBaseWindow
    {
        /// <summary>
        /// Edit is when the field has focus and button clicks are ignored. Select is when input
        /// moves between the field and the buttons.
        /// </summary>
        private enum State
        {
            // テキスト編集中.
            Edit,
            // ボタン操作中.
            Select,
        }

        /// <summary>
        /// Only used in Select state. InputField shows m_goCursor with no button selected; Buttons
        /// hides it and relies on the base class's UI selection.
        /// </summary>
        private enum Cursor
        {
            // InputField.
            InputField,
            // ボタン(決定, キャンセル).
            Buttons,
        }

        //================================================================================
        // エディタ用変数.
        //================================================================================
        [SerializeField]
        private UiPauseController m_pauseCtrl = null;               // ポーズコントローラ.
        [SerializeField]
        private Text m_txtMessage = null;                           // メッセージテキスト.
        [SerializeField]
        private InputField m_inputField = null;                     // 入力欄.
        [SerializeField]
        private UiSelectableController m_btnOk = null;              // 決定ボタン.
        [SerializeField]
        private UiSelectableController m_btnCancel = null;          // キャンセルボタン.
        [SerializeField]
        private GameObject m_goCursor = null;                       // 選択中のカーソル.

        //================================================================================
        // 変数.
        //================================================================================
        private string m_defaultText = null;     // デフォルトで入力されるテキスト.
        /// <summary>
        /// Restored into inputtedText when Cancel is pressed.
        /// </summary>
        private string m_baseText = null;        // 最初に入力されているテキスト.
        /// <summary>
        /// Written into the field's character limit on every Open.
        /// </summary>
        private int m_maxTextLength;             // 最大何文字まで入力できるか.

        private State m_state;
        private Cursor m_cursor;
        /// <summary>
        /// The button to reselect when the cursor moves down from the field. Open sets it to
        /// m_btnOk, and it becomes the selected button whenever the cursor moves up to the field.
        /// </summary>
        private UiSelectableController m_lastSelectedUi;

        //================================================================================
        // プロパティ.
        //================================================================================

        //--------------------------------------------------------------------------------
        /// <summary>
        /// ウィンドウが表示中かどうか.
        /// </summary>
        /// <returns> ウィンドウが表示中かどうか.</returns>
        //--------------------------------------------------------------------------------
        public override bool showing { get { return gameObject.activeSelf; } }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 入力されたテキスト.
        /// </summary>
        /// <returns> 入力されたテキスト.</returns>
        //--------------------------------------------------------------------------------
        public string inputtedText { get; private set; }

        //================================================================================
        // 関数(virtual).
        //================================================================================

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 生成時に呼び出されます.
        /// </summary>
        //--------------------------------------------------------------------------------
        protected override void Awake()
        {
            base.Awake();

            // 無視するポーズの設定.
            m_pauseCtrl.SetIgnorePauseFlag(PauseFlag.Event | PauseFlag.Menu);

            // ウィンドウを非表示.
            SetActive(false);

            AddClickUiAction(m_btnOk, OnBtnOkClicked);
            AddClickUiAction(m_btnCancel, OnBtnCancelClicked);
            AddInputToClickUi(KeyConfig.Cross, m_btnCancel);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 更新.
        /// </summary>
        //--------------------------------------------------------------------------------
        protected override void Update()
        {
            base.Update();

            switch (m_state)
            {
                case State.Edit:
                    // Edit reacts only to Start. Returning to Select goes through OnEndEdit and
                    // its coroutine, not through this switch.
                    if (SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.Start) == true)
                    {
                        // Keyboardを閉じる.
                        EventSystem.current.SetSelectedGameObject(null);
                    }
                    break;

                case State.Select:
                    switch (m_cursor)
                    {
                        case Cursor.InputField:
                            // Circle selects the field through its Selectable, and the check after
                            // this switch then moves to Edit in the same frame.
                            if (SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.Circle) == true)
                            {
                                // Keyboardを開く.
                                var selectable = m_inputField.GetComponent<Selectable>();
                                selectable.Select();
                            }
                            else if (inputDown == true)
                            {
                                // 下が押されたらボタンへ.
                                m_cursor = Cursor.Buttons;
                                // Moving down reselects the last button, which is m_btnOk right
                                // after Open, and hides the field cursor.
                                SetSelectUi(m_lastSelectedUi, false);
                                m_goCursor.SetActive(false);
                            }
                            break;

                        case Cursor.Buttons:
                            // When the EventSystem has moved the selection to the field while the
                            // cursor was on the buttons, the current button is remembered and its
                            // selection cleared before the field is selected.
                            if (EventSystem.current.currentSelectedGameObject == m_inputField.gameObject)
                            {
                                // ボタンがInputFieldを選択したらInputFieldへ.
                                m_cursor = Cursor.InputField;
                                m_lastSelectedUi = selectingUi;
                                SetSelectUi(null, false);
                                var selectable = m_inputField.GetComponent<Selectable>();
                                selectable.Select();
                            }
                            else if (inputUp == true)
                            {
                                // 上が押されたらInputFieldへ.
                                m_cursor = Cursor.InputField;
                                // Moving up remembers the current button so that moving down
                                // returns to it. It only shows the field cursor without selecting
                                // the field, so editing still needs Circle.
                                m_lastSelectedUi = selectingUi;
                                SetSelectUi(null, false);
                                m_goCursor.SetActive(true);
                            }
                            break;
                    }

                    // InputFieldはEvent.Submitで編集状態になるので、それに反応する.
                    if (EventSystem.current.currentSelectedGameObject == m_inputField.gameObject)
                    {
                        // Runs after the cursor switch on every Select frame, so every path that
                        // selects the field ends in Edit.
                        ChangeState(State.Edit);
                    }
                    break;
            }
        }

        //================================================================================
        // イベント.
        //================================================================================

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 決定ボタンが押された時に呼ばれます.
        /// </summary>
        /// <param name="clickedUi"> クリックされたボタン.</param>
        //--------------------------------------------------------------------------------
        private void OnBtnOkClicked(UiSelectableController clickedUi)
        {
            // Clicks are ignored while the field is being edited, so inputtedText is only set from
            // Select.
            if (m_state == State.Edit)
            {
                // InputField編集中はButtonは操作しない.
                return;
            }

            if (m_cursor == Cursor.InputField)
            {
                // When clicked while the field cursor was shown, the cursor moves to the clicked
                // button before the window closes.
                m_cursor = Cursor.Buttons;
                m_goCursor.SetActive(false);
                SetSelectUi(clickedUi, false);
            }

            // テキストを決定する.
            inputtedText = m_inputField.text;
            // The field text is stored as it stands, so an empty base text that was never edited
            // comes back empty; only OnEndEdit substitutes m_defaultText.
            Close();
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// キャンセルボタンが押された時に呼ばれます.
        /// </summary>
        /// <param name="clickedUi"> クリックされたボタン.</param>
        //--------------------------------------------------------------------------------
        private void OnBtnCancelClicked(UiSelectableController clickedUi)
        {
            if (m_state == State.Edit)
            {
                // InputField編集中はButtonは操作しない.
                return;
            }

            if (m_cursor == Cursor.InputField)
            {
                m_cursor = Cursor.Buttons;
                m_goCursor.SetActive(false);
                SetSelectUi(clickedUi, false);
            }

            // テキストをキャンセルする.
            inputtedText = m_baseText;
            // Cancel returns the text the window opened with, regardless of what was typed.
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CANCEL);
            Close();
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// InputField編集終了したら呼ばれます.
        /// </summary>
        //--------------------------------------------------------------------------------
        public void OnEndEdit()
        {
            // テキストが空ならデフォルトに.
            var text = m_inputField.text;
            // An empty field falls back to m_defaultText, so erasing everything and ending the
            // edit leaves the default text in the field.
            if (text.IsNullOrEmpty() == true)
            {
                text = m_defaultText;
            }
            m_inputField.text = text;

            // 編集終了はフレーム終了前に通知を受け取るので、フレーム終了待ちをしてから改めて編集終了状態に入りたい(文字入力中はInputFieldとButtonsを切り替えられないため).
            SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(EndEditCoroutine());
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// InputField編集終了でのフレーム終了待ち.
        /// </summary>
        //--------------------------------------------------------------------------------
        private IEnumerator EndEditCoroutine()
        {
            // Resumes at the end of the frame in which editing ended, so Update sees Select only
            // from the next frame on.
            yield return new WaitForEndOfFrame();

            ChangeState(State.Select);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// Keyboardで完了した時に呼ばれます.
        /// </summary>
        /// <param name="text"> 入力されたテキスト.</param>
        //--------------------------------------------------------------------------------
        public void OnCloseKeyboard(string text)
        {
            // InputFieldのTextを更新して編集終了処理をする.
            m_inputField.text = text;
            // The keyboard's text is copied into the field and then goes through the normal
            // end-of-edit path, so the default-text fallback applies here too.
            OnEndEdit();
        }

        //================================================================================
        // 関数.
        //================================================================================

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 開きます.
        /// </summary>
        /// <param name="message"> メッセージ.</param>
        /// <param name="defaultText"> デフォルトのテキスト.</param>
        /// <param name="baseText"> 最初に設定されているテキスト.</param>
        /// <param name="maxTextLength"> 最大文字数.</param>
        //--------------------------------------------------------------------------------
        public void Open(string message, string defaultText, string baseText, int maxTextLength)
        {
            // inputtedText is not reset here, so it holds the previous result until OK or Cancel
            // is pressed.
            SetActive(true);

            // 各種情報を設定.
            m_defaultText = defaultText;
            m_baseText = baseText;
            m_txtMessage.text = message;
            m_maxTextLength = maxTextLength;
            // The length limit is applied to the field itself, so typing cannot go past it. It is
            // set before the text, so the starting text is cut by this open's limit only.
            m_inputField.characterLimit = m_maxTextLength;
            m_inputField.text = m_baseText;

            // 選択状態で開始.
            m_lastSelectedUi = m_btnOk;
            // Starts in Select with the field cursor shown. SetSelectUi with null clears any
            // button selection so that only the field is marked.
            ChangeState(State.Select);
            SetSelectUi(null, false);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 閉じます.
        /// </summary>
        //--------------------------------------------------------------------------------
        public void Close()
        {
            // Only hides the window; the next Open sets the state, cursor and texts again.
            SetActive(false);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// ステートの変更.
        /// </summary>
        /// <param name="nextState"> 次のステート.</param>
        //--------------------------------------------------------------------------------
        private void ChangeState(State nextState)
        {
            m_state = nextState;

            switch (m_state)
            {
                case State.Edit:
                    {
                        // The custom cursor is hidden while the field has focus.
                        m_goCursor.SetActive(false);
                        break;
                    }
                case State.Select:
                    {
                        // InputFieldが選択されていれば選択を解除する.
                        if (EventSystem.current.currentSelectedGameObject == m_inputField.gameObject)
                        {
                            // Deselecting the field keeps the Select check in Update from
                            // switching straight back to Edit after an edit ends.
                            EventSystem.current.SetSelectedGameObject(null);
                        }

                        // Select always starts with the cursor on the field, including after an
                        // edit ends.
                        m_cursor = Cursor.InputField;
                        m_goCursor.SetActive(true);
                        break;
                    }
            }
        }
    }
}
