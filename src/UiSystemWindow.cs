/*
 * Drives a message window with two modes: a system-text mode that pages through a list of strings
 * shown as flowing text, and an item mode that fills fixed line slots with item icons and texts
 * built from master-data templates. Each public Open variant leads into either the string-list
 * Open or one of the item setups, and then plays the open animation. Update clears skip and steps
 * the memory-window state machine. Once no window animation is playing, a skip goes to
 * SkipMessage, which advances m_fullTextIndex and either shows the next page or closes. The close
 * animation's handler hides the window and clears the text list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// システムウィンドウ.
    /// </summary>
    public class UiSystemWindow : UiBaseWindow
    {
        //================================================================================
        // エディタ用変数.
        //================================================================================
        [SerializeField]
        private UiPauseController m_pauseCtrl = null;               // ポーズコントローラ.
        [SerializeField]
        private UiSelectableController m_btnWindow = null;          // ウィンドウ用ボタン.
        [SerializeField]
        private GameObject m_objSystemText = null;                  // システムテキストウィンドウ.
        [SerializeField]
        private GameObject m_objGetItemText = null;                 // アイテム取得テキストウィンドウ.
        [SerializeField]
        private UiHyphenationJpnText m_uiHyphenationJpnText = null; // 禁則処理付き日本語テキスト.
        [SerializeField]
        private GameObject m_goNextIcon = null;                     // Nextアイコン.
        [SerializeField]
        private UiTalkExtraction m_uiTalkExtraction = null;         // 流れるテキスト管理.
        /// <summary>
        /// m_objLine, m_objItemIcon, m_imgItemIcon and m_txtLine are used together as one line slot
        /// per index. Loops bounded by the length of one array index the others, so all four need
        /// at least the same length.
        /// </summary>
        [SerializeField]
        private GameObject[] m_objLine = null;                      // 何行目かのオブジェクト.
        [SerializeField]
        private GameObject[] m_objItemIcon = null;                  // アイテムのアイコン.
        [SerializeField]
        private Image[] m_imgItemIcon = null;                       // アイテムのアイコン画像.
        [SerializeField]
        private Text[] m_txtLine = null;                            // 何行目かのテキスト.
        [SerializeField]
        private AnimationController m_animCtrlWindow = null;        // ウィンドウのアニメ管理.
        /// <summary>
        /// Shown, hidden and resized by SetActiveMemoryWindow and animated by the
        /// UpdateMemoryWindow phases, only while the GameManager reports lost release as enabled.
        /// </summary>
        [SerializeField]
        private GameObject m_goMemoryWindow = null;                 // メモリウィンドウ.
        [SerializeField]
        private RectTransform m_transMemoryWindowTextWidthAdjust = null;    // メモリウィンドウのテキストのサイズ調整用.
        [SerializeField]
        private Text m_txtMemoryWindow = null;                      // メモリウィンドウのテキスト.
        [SerializeField]
        private AnimationController m_animCtrlMemoryWindow = null;  // メモリウィンドウのアニメ管理.

        //================================================================================
        // 変数.
        //================================================================================
        private string m_text = null;                                       // 一時保存(抽出用).
        /// <summary>
        /// The pages of system-text mode, read by SkipMessage and SetText through m_fullTextIndex.
        /// The caller's list is kept by reference rather than copied, and the close handler sets it
        /// to null.
        /// </summary>
        private List<string> m_fullTextList = null;                         // 流れるテキストのみの表示の時のフルテキストリスト.
        /// <summary>
        /// The current page index in both modes: an index into m_fullTextList in system-text mode,
        /// and into m_presentList and m_getEnableList in item mode. Every open path resets it to 0.
        /// </summary>
        private int m_fullTextIndex = 0;                                    // フルテキストの位置.
        /// <summary>
        /// Each inner list is one page that SetGetPresentListText spreads over the line slots. The
        /// single-item and fishing paths set it to null, so SkipMessage closes on their first skip.
        /// </summary>
        private List<List<MstPresentData.Param>> m_presentList = null;      // プレゼントのItemId.
        /// <summary>
        /// Parallel to m_presentList with one flag per page; the flag picks the obtained or
        /// not-obtained message and whether the item sound plays.
        /// </summary>
        private List<bool> m_getEnableList = null;                          // ItemIdリストの取得が可能かどうか.
        /// <summary>
        /// The UpdateMemoryWindow phase: 0 hidden, 1 opening, 2 open, 3 closing.
        /// </summary>
        private int m_memoryWindowState = 0;                                // メモリウィンドウの状態管理用.
        /// <summary>
        /// Set whenever a memory animation starts. UpdateMemoryWindow clears it instead of starting
        /// the next animation, which delays that animation by one frame.
        /// </summary>
        private bool m_isWaitMemoryAnim = false;                            // メモリウィンドウのアニメの待機フラグ(次のアニメが再生されるまでの待機).
        private bool m_isEnableNextIcon = true;                             // Nextアイコンを表示するかどうか.
        /// <summary>
        /// Set only by the string-list Open. The first Update after the window animation stops
        /// consumes it and returns early, so that frame refreshes no Next icon and runs neither
        /// base.Update nor the skip check.
        /// </summary>
        private bool m_isWaitOneFrame = false;                              // アップデート処理を1フレーム停止するかどうか.
        private bool m_skip = false;                                        // シーンのスキップを行うかどうか.
        /// <summary>
        /// When true, Update hides the Next icon and ignores skip; the memory window keeps
        /// updating.
        /// </summary>
        private bool m_disableInput = false;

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
        /// シーンスキップ用.
        /// </summary>
        /// <returns> シーンスキップ中かどうか.</returns>
        //--------------------------------------------------------------------------------
        public bool skip { get { return m_skip; } set { m_skip = value; } }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 入力を無効にする.
        /// </summary>
        /// <returns> 入力を無効にする.</returns>
        //--------------------------------------------------------------------------------
        public bool disableInput { get { return m_disableInput; } set { m_disableInput = value; } }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// ウィンドウアニメーションの再生中かどうか.
        /// </summary>
        /// <returns> ウィンドウアニメーションの再生中かどうか.</returns>
        //--------------------------------------------------------------------------------
        public bool playingWindowAnim { get { return m_animCtrlWindow.playing; } }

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
            m_pauseCtrl.SetIgnorePauseFlag(PauseFlag.Event | PauseFlag.Battle | PauseFlag.Menu | PauseFlag.GameOver);

            // ウィンドウを非表示.
            SetActive(false);

            AddClickUiAction(m_btnWindow, OnBtnBalloonClicked);

            // 最初は無効にしておく.
            skip = false;
            m_disableInput = false;
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 更新.
        /// </summary>
        //--------------------------------------------------------------------------------
        protected override void Update()
        {
            // スキップは演出中に一時的にだけ有効になる.
            skip = false;

            // メモリウィンドウの更新.
            UpdateMemoryWindow();

            // アニメ中ならタップさせない.
            if (playingWindowAnim)
            {
                // While the open or close animation plays, nothing below runs. A skip raised
                // during this time is lost, because skip is cleared again at the top of the next
                // Update.
                return;
            }

            // 待機フラグ.
            if (m_isWaitOneFrame == true)
            {
                m_isWaitOneFrame = false;
                // Open hid the Next icon, and it stays hidden for this frame.
                return;
            }

            // Nextアイコン.
            if (m_isEnableNextIcon == true)
            {
                // The icon shows only when the current page allows it and input is not disabled.
                m_goNextIcon.SetActive(!m_disableInput);
            }
            else
            {
                m_goNextIcon.SetActive(false);
            }

            // skip was cleared at the top of this method, so only a value set after that point,
            // here or in between, reaches the check below.
            base.Update();

            // スキップ処理.
            if (skip == true && m_disableInput == false)
            {
                // A skip is ignored while the game is in the additional content notification
                // state, even with input enabled.
                if (SingletonMonoBehaviour<GameStateManager>.instance.GetActiveState() != MainSceneState.STATE_ADDITIONAL_CONTENT_NOTIFY)
                {
                    SkipMessage();
                }
            }
        }

        //================================================================================
        // 関数.
        //================================================================================

        //--------------------------------------------------------------------------------
        /// <summary>
        /// ボタンクリック時に呼び出されます.
        /// </summary>
        /// <param name="clickedUi"> クリックされたボタン.</param>
        //--------------------------------------------------------------------------------
        private void OnBtnBalloonClicked(UiSelectableController clickedUi)
        {
            // This only requests a skip. Update acts on it only if no window animation is playing,
            // no one-frame wait is pending and input is not disabled.
            skip = true;
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 開きます、開始補足、ユニークテキスト.
        /// </summary>
        /// <param name="text"> テキスト.</param>
        //--------------------------------------------------------------------------------
        public void Open(string text)
        {
            // 表示中なら開かない.
            if (showing == true)
            {
                return;
            }

            // A single text becomes a one-page list and goes through the same paging. The first
            // skip raises the index to 1, which is not below 1, so the window closes.
            List<string> tempList = new List<string>();
            tempList.Add(text);

            Open(tempList);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 開きます、スキップは一瞬で、そして追加に対応しているテキストリスト.
        /// </summary>
        /// <param name="fullTextList"> 完全なテキストリスト(数字が入っている).</param>
        //--------------------------------------------------------------------------------
        public void Open(List<string> fullTextList)
        {
            // 表示中なら開かない.
            if (showing == true)
            {
                return;
            }

            // Selects system-text mode. SkipMessage tells the two modes apart by whether
            // m_objSystemText is active.
            m_objSystemText.SetActive(true);
            m_objGetItemText.SetActive(false);

            // 保存用テキストの初期化.
            m_text = string.Empty;

            // 外から渡したほうを渡す.
            m_fullTextList = fullTextList;
            m_fullTextIndex = 0;

            // 流れるテキストを閉じておく.
            m_uiTalkExtraction.Close();
            // SetText below turns the Next icon on again once a page is set. With an empty list
            // SetText returns early and the icon stays off.
            m_isEnableNextIcon = false;

            // Nextアイコンを非表示.
            m_goNextIcon.SetActive(false);

            // With an empty list the window still opens, blank. The first skip raises the index to
            // 1, which is not below 0, so it closes.
            SetActive(true);

            // テキストの設定.
            SetText();

            // メモリーウィンドウ状態リセット.
            m_memoryWindowState = 0;

            // 1フレーム待機させる.
            m_isWaitOneFrame = true;

            // メモリーウィンドウは消しておく.
            m_animCtrlMemoryWindow.StopPlayingAnimation();
            // Stops any memory animation left from an earlier message and hides the memory window,
            // matching phase 0 set above, so UpdateMemoryWindow starts over from hidden.
            SetActiveMemoryWindow(false);

            // アニメ管理.
            PlayOpenAnimation();
        }

        //-----------------------------------------------------------------------
        /// <summary>
        /// プレゼントの開きます、一瞬でスキップ、追加対応しているテキストリスト（presentIDで呼び出すバージョン）.
        /// </summary>
        /// <param name="presentId"> プレゼントのID.</param>
        /// <param name="getEnable"> プレゼントを取得できるかどうか.</param>
        //-----------------------------------------------------------------------
        public void Open(string presentId, bool getEnable)
        {
            // Wraps the single ID and its flag into one-element lists for the list overload.
            List<string> presentIdList = new List<string>();
            presentIdList.Add(presentId);

            List<bool> getEnableList = new List<bool>();
            getEnableList.Add(getEnable);

            Open(presentIdList, getEnableList);
        }

        //-----------------------------------------------------------------------
        /// <summary>
        /// プレゼントの開きます、一瞬でスキップ、追加対応しているテキストリスト（presentIDのリストで呼び出すバージョン）.
        /// </summary>
        /// <param name="presentIdList"> プレゼントのIDのリスト.</param>
        /// <param name="getEnableList"> プレゼントを取得できるかどうかのリスト.</param>
        //-----------------------------------------------------------------------
        public void Open(List<string> presentIdList, List<bool> getEnableList)
        {
            // IDs whose present data is null are dropped, so the page list can end up shorter than
            // getEnableList, and the final overload then refuses to open. For example, IDs A and B
            // with flags true and false, where B has no data, give one page against two flags, and
            // nothing opens.
            var presentList = new List<List<MstPresentData.Param>>();
            for (int i = 0; i < presentIdList.Count; i++)
            {
                List<MstPresentData.Param> presentData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(presentIdList[i]);
                if (null != presentData)
                {
                    presentList.Add(presentData);
                }
            }
            Open(presentList, getEnableList);
        }

        //-----------------------------------------------------------------------
        /// <summary>
        /// プレゼントの開きます、一瞬でスキップ、追加対応しているテキストリスト（presentListで呼び出すバージョン）.
        /// </summary>
        /// <param name="presentList"> プレゼントの内容.</param>
        /// <param name="getEnable"> プレゼントを取得できるかどうか.</param>
        //-----------------------------------------------------------------------
        public void Open(List<MstPresentData.Param> presentList, bool getEnable)
        {
            // Wraps one page of presents and its flag into one-element lists.
            List<List<MstPresentData.Param>> tempList = new List<List<MstPresentData.Param>>();
            tempList.Add(presentList);

            List<bool> getEnableList = new List<bool>();
            getEnableList.Add(getEnable);

            Open(tempList, getEnableList);
        }

        //-----------------------------------------------------------------------
        /// <summary>
        /// プレゼントの開きます、一瞬でスキップ、追加対応しているテキストリスト.
        /// </summary>
        /// <param name="presentList"> プレゼントの内容.</param>
        /// <param name="getEnableList"> プレゼントを取得できるかどうかのリスト.</param>
        //-----------------------------------------------------------------------
        public void Open(List<List<MstPresentData.Param>> presentList, List<bool> getEnableList)
        {
            // 表示中なら開かない.
            if (showing == true)
            {
                return;
            }

            // プレゼントの中身が無ければ開かない.
            if (presentList.Count <= 0 || getEnableList.Count <= 0)
            {
                // Empty lists leave the window closed and the previously stored lists untouched.
                return;
            }

            // プレゼントとフラグの数が違っていたら開かない.
            if (presentList.Count != getEnableList.Count)
            {
                // Pages and flags are matched by index, so a count mismatch leaves the window
                // closed.
                return;
            }

            // Both lists are kept by reference and read again on every skip.
            m_presentList = presentList;
            m_getEnableList = getEnableList;

            // Resets the page index to 0 and switches to item mode so the first page is shown.
            // Unlike the string-list Open, this path sets no one-frame wait and does not reset the
            // memory window.
            InitializeItemMessage();

            SetGetPresentListText();

            // アニメ管理.
            PlayOpenAnimation();
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// (簡易化)[アイテムは次の指定IDを使用]、スキップは一瞬で＆追加に対応しているテキストリスト.
        /// </summary>
        /// <param name="itemId"> アイテムID.</param>
        //--------------------------------------------------------------------------------
        public void OpenGetItem(string itemId)
        {
            // 表示中なら開かない.
            if (showing == true)
            {
                return;
            }

            // テキストのデータを作っていきます.
            InitilizeGetItemData(itemId);

            // アニメ管理.
            PlayOpenAnimation();
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// アイテム渡す用のデータを作る.
        /// </summary>
        /// <param name="itemId"> アイテムID.</param>
        //--------------------------------------------------------------------------------
        private void InitilizeGetItemData(string itemId)
        {
            // メッセージの初期化.
            InitializeItemMessage();

            // プレゼントとフラグをNULLにしておく.
            m_presentList = null;
            // With no present lists, SkipMessage closes the window on the first skip, since this
            // message has only one page.
            m_getEnableList = null;

            // データをアイテムを渡すようにする.
            string tempText = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0001", false);
            // FLD0001 is also the template for an obtained present page. Here its <PRESENT_LIST>
            // placeholder receives the item's name, and the result is split at line breaks, one
            // line per slot.
            tempText = tempText.Replace("<PRESENT_LIST>", SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(itemId));
            var splitMessages = tempText.Split('\n');

            // Only slots with a matching split line are filled. For example, with three slots and
            // two lines, slot 2 stays hidden from InitializeItemMessage, and lines beyond the slot
            // count are not shown.
            for (int i = 0; i < m_txtLine.Length; ++i)
            {
                if (i < splitMessages.Length)
                {
                    // アイテムを入れる.
                    m_objLine[i].SetActive(true);
                    // Only the first line gets the item icon; the other icons stay hidden.
                    if (i == 0)
                    {
                        // 一行目だけ画像を表示.
                        m_objItemIcon[i].SetActive(true);
                        m_imgItemIcon[i].sprite = UiCommon.GetItemIconSprite(itemId);
                    }
                    m_txtLine[i].text = splitMessages[i];
                    m_txtLine[i].rectTransform.SetSizeDeltaX(m_txtLine[0].preferredWidth);
                }
            }
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 開きます、スキップは一瞬で、追加に対応している魚釣り用(種類用).
        /// </summary>
        /// <param name="itemId"> アイテムID.</param>
        //--------------------------------------------------------------------------------
        public void OpenFromFishingData(string itemId)
        {
            if (showing == true)
            {
                return;
            }

            // データの初期化.
            InitilizeFishingData(itemId, 0, false);

            // アニメ管理.
            PlayOpenAnimation();
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 開きます、スキップは一瞬で、追加に対応している魚釣り用(サイズ).
        /// </summary>
        /// <param name="itemId"> アイテムのID.</param>
        /// <param name="size"> サイズ.</param>
        //--------------------------------------------------------------------------------
        public void OpenFromFishingData(string itemId, int size)
        {
            if (showing == true)
            {
                return;
            }

            // サイズ付きのデータ.
            InitilizeFishingData(itemId, size, true);

            // アニメ管理.
            PlayOpenAnimation();
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// アイテムメッセージの初期化.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void InitializeItemMessage()
        {
            // フルテキスト変数の初期化.
            m_fullTextIndex = 0;

            // アイテム取得用のウィンドウにしておく.
            m_objSystemText.SetActive(false);
            // Switches to item mode, which SkipMessage recognizes by m_objSystemText being
            // inactive.
            m_objGetItemText.SetActive(true);

            // テキスト流れるのを非表示にしておく.
            m_uiTalkExtraction.Close();

            // The window is activated here, and the callers fill the line slots afterwards.
            SetActive(true);

            // Item pages always allow the Next icon, though Update still hides it while input is
            // disabled.
            m_isEnableNextIcon = true;
            m_goNextIcon.SetActive(true);

            // 行数分繰り返す.
            for (int i = 0; i < m_objLine.Length; ++i)
            {
                // アイテムの画像非表示かつTextの非表示
                m_objItemIcon[i].SetActive(false);
                // Every slot and icon starts hidden, and each caller turns on only the slots it
                // fills.
                m_objLine[i].SetActive(false);
            }
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// アイテム渡す用のデータを作る.
        /// </summary>
        /// <param name="itemId"> アイテムのID.</param>
        /// <param name="size"> アイテムのサイズ.</param>
        /// <param name="sizeData"> サイズを追加するかどうか.</param>
        //--------------------------------------------------------------------------------
        private void InitilizeFishingData(string itemId, int size, bool sizeData)
        {
            // アイテムメッセージの初期化.
            InitializeItemMessage();

            // プレゼントとフラグをnullにする.
            m_presentList = null;
            m_getEnableList = null;

            string tempText;
            // With a size, the FLD1704 template is used and its <FISH_SIZE> placeholder gets the
            // number as text; for example, 35 becomes "35". Without one, FLD1703 is used and the
            // size argument is ignored.
            if (sizeData)
            {
                // サイズバージョンの文章を入れる.
                tempText = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1704", false);
                tempText = tempText.Replace("<FISH_SIZE>", size.ToString());
            }
            else
            {
                // データはサイズ無しバージョンの文章.
                tempText = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1703", false);
            }

            // Either template then has <PRESENT_NAME> replaced by the item's name and is split
            // into slots the same way as in InitilizeGetItemData.
            tempText = tempText.Replace("<PRESENT_NAME>", SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(itemId));
            var splitMessages = tempText.Split('\n');

            for (int i = 0; i < m_txtLine.Length; ++i)
            {
                if (i < splitMessages.Length)
                {
                    m_objLine[i].SetActive(true);
                    if (i == 0)
                    {
                        // 一行目に画像を出す.
                        m_objItemIcon[i].SetActive(true);
                        m_imgItemIcon[i].sprite = UiCommon.GetItemIconSprite(itemId);
                    }
                    m_txtLine[i].text = splitMessages[i];
                    m_txtLine[i].rectTransform.SetSizeDeltaX(m_txtLine[0].preferredWidth);
                }
            }

            // The item sound plays during setup, before the open animation starts.
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.GET_ITEM);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 閉じます.
        /// </summary>
        //--------------------------------------------------------------------------------
        public void Close()
        {
            // Only acts while the window is active. The window stays active until the close
            // animation ends, so the cleanup happens in the close handler.
            if (!showing)
            {
                return;
            }

            m_uiTalkExtraction.Close();
            PlayCloseAnimation();
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 次のテキストへスキップです(orウィンドウを閉じる).
        /// </summary>
        //--------------------------------------------------------------------------------
        private void SkipMessage()
        {
            // Every skip plays the decide sound, including the one that closes. The index is
            // raised before it is checked, so with three pages it goes 1, 2, then 3, which is not
            // below 3, and the window closes. In item mode, a null m_presentList closes on the
            // first skip.
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.DECIDE);

            //フルテキストの場所を加算する.
            ++m_fullTextIndex;

            // テキスト表示のみならば.
            if (m_objSystemText.activeSelf == true)
            {
                // フルテキストの場所が最大値以下だったら.
                if (m_fullTextIndex < m_fullTextList.Count)
                {
                    // テキストを設定する.
                    SetText();
                }
                // フルテキストの場所が最大値を超えていたら.
                else
                {
                    // ウィンドウを閉じる.
                    Close();
                }
            }
            // プレゼントテキストが残っていれば.
            else if (m_presentList != null && m_fullTextIndex < m_presentList.Count)
            {
                // テキストを設定する.
                SetGetPresentListText();
            }
            // 残っていなければ.
            else
            {
                // ウィンドウを閉じる.
                Close();
            }
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// テキストの設定.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void SetText()
        {
            // Stops at an index past the end, which also covers an empty list at open.
            if (m_fullTextIndex >= m_fullTextList.Count)
            {
                return;
            }

            // Any flowing text still running from the previous page is closed before the next page
            // starts.
            m_uiTalkExtraction.Close();

            // フルテキストからメモリを検索して保存 & メモリを削除.
            m_text = m_uiTalkExtraction.FindMemoryTextAndDeleteTag(m_fullTextList[m_fullTextIndex]);

            // 禁則処理つきの文章に設定する.
            m_uiHyphenationJpnText.SetTextWithFormat(m_text);

            // スキップされてNextアイコンが消えているかもしれないので再表示.
            m_isEnableNextIcon = true;
            m_goNextIcon.SetActive(true);

            // 流れるテキストを開く.
            m_uiTalkExtraction.Open(m_text, m_uiHyphenationJpnText.lineSpacing, true, OnExtraction);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 取得したプレゼント用のテキストの設定.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void SetGetPresentListText()
        {
            //フルテキストの場所がプレゼントリストの数を超えていたら.
            if (m_fullTextIndex >= m_presentList.Count || m_fullTextIndex >= m_getEnableList.Count)
            {
                // これ以上の処理は行わない.
                return;
            }

            // One page: its entries fill slots from 0, and the slot right after the last entry
            // receives the obtained or not-obtained message.
            var presentData = m_presentList[m_fullTextIndex];
            int index;
            // Every slot is visited so that slots left over from a longer earlier page are hidden.
            // For example, a 3-item page followed by a 1-item page hides slots 1 and 2, and then
            // the message reuses slot 1.
            for(index = 0; index < m_objLine.Length; index++)
            {
                if(index < presentData.Count)
                {
                    // プレゼントのテキストを設定し、オブジェクトをアクティブにする.
                    m_objLine[index].SetActive(true);
                    //アイテムアイコンをアクティブ化.
                    m_objItemIcon[index].SetActive(true);
                    // The MONEY ID uses the FLD0004 template, which takes only the amount. Any
                    // other ID uses FLD0003, which takes the item name and the amount.
                    if (presentData[index].m_itemId == "MONEY")
                    {
                        // ゴールド表記.
                        string presentMoney = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0004", false);
                        presentMoney = presentMoney.Replace("<PRESENT_NUM>", presentData[index].m_itemNum.ToString());
                        m_txtLine[index].text = presentMoney;
                    }
                    else
                    {
                        string presentItem = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0003", false);
                        presentItem = presentItem.Replace("<PRESENT_NAME>", SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(presentData[index].m_itemId));
                        presentItem = presentItem.Replace("<PRESENT_NUM>", presentData[index].m_itemNum.ToString());
                        m_txtLine[index].text = presentItem;
                    }

                    // アイテムアイコンを指定.
                    m_imgItemIcon[index].sprite = UiCommon.GetItemIconSprite(presentData[index].m_itemId);

                    // 幅調整.　プレゼント用の1行すべてを包む.
                    m_txtLine[index].rectTransform.SetSizeDeltaX(m_txtLine[index].preferredWidth);
                }
                else
                {
                    // いらない項目を消していく.
                    m_objLine[index].SetActive(false);
                }
            }

            //プレゼントテキストを入れる.
            string presentMessage = string.Empty;

            // プレゼントが取得できるかどうかで文章が違う.
            if (m_getEnableList[m_fullTextIndex])
            {
                //プレゼントを取得した場合.
                presentMessage = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0001", false);
                //SEの再生.
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.GET_ITEM);
            }
            else
            {
                //プレゼントが取得できなかった場合.
                presentMessage = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0002", false);
            }
            //プレゼント情報の挿入.
            if(presentData.Count < m_objLine.Length)
            {
                // The message is only placed when a slot is free; with as many entries as slots it
                // is not shown. It is flattened to one line and its <PRESENT_LIST> placeholder is
                // removed, since the items already fill the slots above.
                presentMessage = presentMessage.Replace("\n", string.Empty);
                // Re-activates the slot that the loop above hid, because it was past the last
                // entry.
                m_objLine[presentData.Count].SetActive(true);
                m_txtLine[presentData.Count].text = presentMessage.Replace("<PRESENT_LIST>", string.Empty);
                // 幅調整.　プレゼント用の1行すべてを包む.
                m_txtLine[presentData.Count].rectTransform.SetSizeDeltaX(m_txtLine[presentData.Count].preferredWidth);
            }
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 開くアニメーションを再生する.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void PlayOpenAnimation()
        {
            // The same handler is passed for both finish and cancel, so a cancelled open ends in
            // the same state as a finished one.
            m_animCtrlWindow.Play("Button_System@open", false, 0f, 1f, 0.0f, null, OnFinishOrCancelOpenAnimation, OnFinishOrCancelOpenAnimation);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 閉じるアニメーションを再生する.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void PlayCloseAnimation()
        {
            // Finish and cancel reach one handler, so hiding the window and clearing the text list
            // also happen when the close animation is cancelled.
            m_animCtrlWindow.Play("Button_System@close", false, 0f, 1f, 0.0f, null, OnFinishOrCancelCloseAnimation, OnFinishOrCancelCloseAnimation);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 開くアニメーションが終了した/キャンセルされたときに呼ばれます.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void OnFinishOrCancelOpenAnimation()
        {
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 閉じるアニメーションが終了した/キャンセルされたときに呼ばれます.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void OnFinishOrCancelCloseAnimation()
        {
            // メッセージの削除.
            SetActive(false);

            // シーンスキップを無しにしておく.
            skip = false;

            // テキストのリストを削除.
            m_fullTextList = null;
            // The list and index stay set while the close animation plays and are cleared only
            // here. m_presentList and m_getEnableList are left as they were.
            m_fullTextIndex = 0;
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// メモリウィンドウを開くアニメ再生.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void PlayOpenMemoryAnimation()
        {
            // 待機フラグ立てる.
            m_isWaitMemoryAnim = true;

            // Runs on its own controller, independent of the main window animation and of
            // playingWindowAnim.
            m_animCtrlMemoryWindow.Play("Memory_Window@open", false, 0f, 1f, 0.0f, null, OnFinishOrCancelOpenMemoryAnimation, OnFinishOrCancelOpenMemoryAnimation);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// メモリウィンドウを閉じるアニメ再生.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void PlayCloseMemoryAnimation()
        {
            // 待機フラグ立てる.
            m_isWaitMemoryAnim = true;

            m_animCtrlMemoryWindow.Play("Memory_Window@close", false, 0f, 1f, 0.0f, null, OnFinishOrCancelCloseMemoryAnimation, OnFinishOrCancelCloseMemoryAnimation);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// メモリウィンドウを開くアニメキャンセル関数.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void OnFinishOrCancelOpenMemoryAnimation()
        {
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// メモリウィンドウを閉じるアニメキャンセル関数.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void OnFinishOrCancelCloseMemoryAnimation()
        {
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// 流れるメッセージ終了コールバック関数.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void OnExtraction()
        {
			// 本文内にエフェクトがかかっているテキストがあれば解除する.
			int startColorTag = m_text.IndexOf("<color=");
			// Only the first <color= and the first </color> are found, so one call removes at most
			// one pair.
			int endColorTag = m_text.IndexOf("</color>");

			// 両方ともなければ無し(早期リターン).
			if (startColorTag < 0 || endColorTag < 0)
			{
				// Text without both tags is left as displayed.
				return;
			}

			// タグ内容すべて.
			var deleteTag = m_text.Substring(startColorTag, ">".Length + m_text.IndexOf(">", startColorTag) - startColorTag);

			// タグを削除.
			m_text = m_text.Remove(endColorTag, "</color>".Length);
			// The closing tag is removed first because it lies after the opening tag, so
			// startColorTag still points to the right place. For a<color=#f00>b</color>c, the
			// opening tag spans 12 characters from index 1 and the closing tag starts at index 14.
			// Removing 14 to 21, then 1 to 12, leaves abc.
			m_text = m_text.Remove(startColorTag, deleteTag.Length);

			// テキストを再設定.
			m_uiHyphenationJpnText.SetTextWithFormat(m_text);
		}

        //--------------------------------------------------------------------------------
        /// <summary>
        /// メモリーウィンドウ.
        /// メモリー解放ON & メモリテキスト有.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void UpdateMemoryWindow()
        {
            // メモリ解放がオフなら処理しない.
            if (SingletonMonoBehaviour<GameManager>.instance.IsEnableLostRelease() == false)
            {
                // With the setting off, the memory window is hidden every frame but
                // m_memoryWindowState is kept, so turning the setting back on resumes from the
                // same phase.
                SetActiveMemoryWindow(false);
                return;
            }

            // Phases run 0, 1, 2, 3 and back to 0. The window opens when m_uiTalkExtraction
            // reports extraction enabled, stays open while it does, and closes when it stops.
            switch (m_memoryWindowState)
            {
                // メモリテキスト無。
                case 0:
                    SetActiveMemoryWindow(false);

                    // メモリーテキスト有。
                    if (true == m_uiTalkExtraction.IsEnableExtraction())
                    {
                        // アニメーション再生中。
                        if (m_animCtrlMemoryWindow.playing == true)
                        {
                            // The open animation is not started while a previous memory animation
                            // is still playing.
                            break;
                        }

                        // アニメーション待機。
                        if (m_isWaitMemoryAnim == true)
                        {
                            m_isWaitMemoryAnim = false;
                            // The flag left by the close animation costs one frame here, so a
                            // close and the following reopen are at least one frame apart.
                            break;
                        }

                        // 開くアニメーションからスタート
                        m_memoryWindowState = 1;
                        // The phase moves to 1 before the animation starts. Phase 1 shows the
                        // window every frame until the animation stops, then moves to 2.
                        PlayOpenMemoryAnimation();
                    }
                    break;

                // メモリーウィンドウオープン。
                case 1:
                    SetActiveMemoryWindow(true);

                    if (m_animCtrlMemoryWindow.playing == false)
                    {
                        m_memoryWindowState = 2;
                    }
                    break;

                // メモリーウィンドウは開いたまま。
                // メモリーテキスト有。
                case 2:
                    SetActiveMemoryWindow(true);

                    // メモリーテキスト無(テキストが流れ終わった)。
                    if (false == m_uiTalkExtraction.IsEnableExtraction())
                    {
                        // アニメーション再生中。
                        if (m_animCtrlMemoryWindow.playing == true)
                        {
                            break;
                        }

                        // アニメーション待機。
                        if (m_isWaitMemoryAnim == true)
                        {
                            m_isWaitMemoryAnim = false;
                            // As in phase 0, the flag left by the open animation delays the close
                            // by one frame.
                            break;
                        }

                        // 閉じるアニメーションへ。
                        m_memoryWindowState = 3;
                        PlayCloseMemoryAnimation();
                    }
                    break;

                // メモリーウィンドウクローズ.
                case 3:
                    // The window stays shown during the close animation. Phase 0 hides it on the
                    // frame after the animation has stopped.
                    SetActiveMemoryWindow(true);

                    if (m_animCtrlMemoryWindow.playing == false)
                    {
                        m_memoryWindowState = 0;
                    }
                    break;
            }
        }

        //-----------------------------------------------------------------------
        /// <summary>
        /// メモリーウィンドウのアクティブ化.
        /// </summary>
        /// <param name="isActive"> メモリーウィンドウをアクティブにするかどうか.</param>
        //-----------------------------------------------------------------------
        private void SetActiveMemoryWindow(bool isActive)
        {
            if (isActive == true)
            {
                m_goMemoryWindow.SetActive(true);

                // The adjust rect is sized to the text's preferred width times its horizontal
                // scale, because preferredWidth is measured in the text's local units; for
                // example, 200 at scale 0.5 gives 100. Phases 1 to 3 call this every frame, so the
                // width follows the text.
                m_transMemoryWindowTextWidthAdjust.SetSizeDeltaX(m_txtMemoryWindow.preferredWidth * m_txtMemoryWindow.rectTransform.localScale.x);
            }
            else
            {
                m_goMemoryWindow.SetActive(false);
            }
        }
    }
}
