/*
 * Shows a dialogue window that types out pages of text, optionally followed by pages of up to four
 * choices, and places itself near a speaker's screen position. An Open overload stores the pages
 * and placement through InitialSetting, activates the object and plays the open animation, whose
 * callback types the first page. Each confirm press, screen tap or set skip flag then goes through
 * SkipMessage, which finishes typing, feeds the next page, and after the last page either closes
 * the window or shows the choice buttons. Close plays the close animation, then a coroutine
 * deactivates the object after WINDOW_MOVE_TIME while m_isWaitInactive blocks Update and every
 * Open. Backlog calls swap in a past line and restore the saved type and placement on
 * BacklogClose, and a memory panel steps through four numeric states alongside the extraction
 * component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Garveto
{
	/// <summary>
	/// UiTalkWindow.
	/// </summary>
    public class UiTalkWindow : UiBaseWindow
	{
		/// <summary>
		/// Used both as the duration of the slide from the initial to the target anchor in
		/// MoveWindowPosition and as the delay before the object is deactivated after the close
		/// animation.
		/// </summary>
		private const float WINDOW_MOVE_TIME = 0.2f;

		/// <summary>
		/// Choices shown per page; the choice list passed to Open is cut into pages of this size,
		/// and clicked indexes are rebuilt as page * BUTTON_MAX + button index.
		/// </summary>
		private const int BUTTON_MAX = 4;

        //==========================================================
        // using Components
        //==========================================================
        [SerializeField] private UiPauseController m_pauseCtrl;
		[SerializeField] private Text m_txtTalkerName;
		[SerializeField] private UiTypewriterText m_typewriterText;
		[SerializeField] private Transform m_transBalloon;
		[SerializeField] private GameObject m_goNextIcon;
		[SerializeField] private AnimationController m_animCtrlWindow;
		[SerializeField] private Image m_imgTalkerNameBar;

		[SerializeField] private GameObject m_SelectWindowRoot;

		/// <summary>
		/// Each entry here stands for two choices: SetButton shows entry i only when the current
		/// page has more than 2 * i choices.
		/// </summary>
		[SerializeField] private GameObject[] m_goButtonSelects;
		[SerializeField] private UiSelectableController[] m_btnSelects;
		[SerializeField] private Text[] m_txtSelects;
		[SerializeField] private UiSelectableController m_btnPrev;
		[SerializeField] private UiSelectableController m_btnNext;

		[SerializeField] private RectTransform m_rectTransWindow;
		[SerializeField] private UiTalkExtraction m_uiTalkExtraction;

		[SerializeField] private GameObject m_goMemoryWindow;
		[SerializeField] private RectTransform m_transMemoryWindowTextWidthAdjust;
		[SerializeField] private Text m_txtMemoryWindow;
		[SerializeField] private AnimationController m_animCtrlMemoryWindow;

		[SerializeField] private Text m_txtBackLogTalkerName;
		[SerializeField] private UiHyphenationJpnText m_hyphenationBackLogText;
		[SerializeField] private Image m_imgBackLogNameBar;

		/// <summary>
		/// Anchor used when there is neither a talker position nor a specified anchor, and always
		/// for select windows opened without an anchor.
		/// </summary>
		[Header("デフォルトウィンドウ位置アンカー")] [SerializeField] private Vector2 m_defaultWindowAnchor = new Vector2(0.5f, 0.3f);

		[Header("ウィンドウ位置アンカー範囲")]
		[SerializeField] private float m_windowAnchorMinX = 0.255f;
		[SerializeField] private float m_windowAnchorMaxX = 0.745f;
		[SerializeField] private float m_windowAnchorMinY = 0.125f;
		[SerializeField] private float m_windowAnchorMaxY = 0.875f;

		[Header("ウィンドウ位置アンカーのX位置オフセット")]
		[SerializeField] private float m_windowAnchorXOffset = 0.3f;
		[SerializeField] private float m_windowAnchorXOffsetDiagonal = 0.25f;
		[Header("ウィンドウ位置アンカーのY位置オフセット")]
		[SerializeField] private float m_windowAnchorYOffsetTop = 0.25f;
		[SerializeField] private float m_windowAnchorYOffsetBottom = -0.175f;
		[SerializeField] private float m_windowAnchorYOffsetTopDiagonal = 0.175f;
		[SerializeField] private float m_windowAnchorYOffsetBottomDiagonal = -0.125f;


		//==========================================================
		// for Prop
		//==========================================================
		private List<string> m_fullTextList = null;
		/// <summary>
		/// Index into m_fullTextList of the page being typed; it starts at 0 and SkipMessage
		/// increments it before checking whether another page exists.
		/// </summary>
		private int m_fullTextIndex = 0;

		/// <summary>
		/// Current choice page shown by SetButton, kept between 0 and m_selectTextList.Count - 1 by
		/// the page buttons and the left/right handling in Update.
		/// </summary>
		private int m_selectPage = 0;
		/// <summary>
		/// Choices split into pages of BUTTON_MAX; the list is reused and cleared on each select
		/// Open.
		/// </summary>
		private List<List<string>> m_selectTextList = new List<List<string>>();
		/// <summary>
		/// Set false while a page is being typed and true once the typewriter finishes; Update
		/// shows the next icon only while it is true.
		/// </summary>
		private bool m_isEnableNextIcon = true;

		/// <summary>
		/// World position of the speaker's base, or null for no speaker; cleared when the close
		/// animation ends.
		/// </summary>
		private Vector3? m_transTalker;
		private float m_heightTalker = 0f;
		/// <summary>
		/// Viewport anchors the window slides between; m_time measures the seconds since
		/// InitialSetting and drives the slide.
		/// </summary>
		private Vector3 m_viewportPointInit;
		private Vector3 m_viewportPointTarget;
		private float m_time;
		private bool m_isUseAnchorSpecify = false;
		private Vector3 m_viewportPointSpecify;

		private string m_voicePackName;
		private string m_voiceName;

		/// <summary>
		/// Values saved before a backlog view so BacklogClose can restore the talk window: the type
		/// is saved in InitialSettingBacklog, the placement in InitialSetting.
		/// </summary>
		private Type m_typePre;
		private Vector3? m_transTalkerPre;
		private float m_heightTalkerPre;
		private bool m_isUseAnchorSpecifyPre = false;
		private Vector3 m_viewportPointSpecifyPre;

        private Type m_type;
		private UiButtonHelpWindow.Type m_prevButtonHelpType;
		
		/// <summary>
		/// Memory panel state: 0 hidden, 1 opening, 2 open, 3 closing; the animation callbacks move
		/// 1 to 2 and 3 to 0.
		/// </summary>
		private int m_memoryWindowState = 0;
		/// <summary>
		/// Set when a memory animation starts; after it ends, UpdateMemoryWindow spends one more
		/// frame clearing this flag before it can start the opposite animation.
		/// </summary>
		private bool m_isWaitMemoryAnim = false;

		/// <summary>
		/// True from the end of the close animation until the delayed deactivation runs; Update,
		/// Close and every Open return early while it is set.
		/// </summary>
		private bool m_isWaitInactive = false;
		/// <summary>
		/// Set in InitialSetting so that the first frame after the open animation ends is skipped
		/// before any input is read.
		/// </summary>
		private bool m_isWaitOneFrame;

		//==========================================================
		// for property
		//==========================================================
		/// <summary>
		/// Getter showing.
		/// </summary>
		public override bool showing
		{
			get { return gameObject.activeSelf; }
		}
		
		/// <summary>
		/// Getter selectIndex.
		/// </summary>
		public int selectIndex { get; private set; }

		/// <summary>
		/// Getter playingWindowAnim.
		/// </summary>
		public bool playingWindowAnim
		{
			get { return m_animCtrlWindow.playing; }
		}

		/// <summary>
		/// テキスト開始フラグ
		/// </summary>
		public bool textStarted { get; private set; } = false;

		/// <summary>
		/// Getter Setter skip.
		/// </summary>
		public bool skip { get; set; } = false;

		/// <summary>
		/// viewportPointを返す
		/// </summary>
		public Vector3 viewportPoint
		{
			get { return m_viewportPointTarget; }
		}

		/// <summary>
		/// 再生中テキストインデックスを返す
		/// </summary>
		public int textIndex
		{
			get { return m_fullTextIndex; }
		}

		/// <summary>
		/// fullTextListのカウントを返す
		/// </summary>
		public int fullTextListCount
		{
			// Returns 0 when no text is loaded, e.g. after Close has cleared the list.
			get { return m_fullTextList == null ? 0 : m_fullTextList.Count; }
		}

		/// <summary>
		/// ウィンドウタッチによる終了禁止
		/// </summary>
		public bool isDisableCloseByInput { get; set; } = false;

		public bool isEndMessage
		{
			get
			{
				// True only when the last page has been reached, its typewriter has stopped
				// showing, and text has started; with three pages it turns true once index 2 has
				// finished typing.
				return m_fullTextList != null && 
					m_fullTextIndex >= m_fullTextList.Count - 1 && 
					!m_typewriterText.showing && 
					textStarted == true;
			}
		}
		/// <summary>
		/// Set once input is given past the last page; SkipMessage then ignores further input and
		/// OpenSelect requires it before showing choices.
		/// </summary>
		public bool isInputedSkipLastPage { get; private set; } = false;

		/// <summary>
		/// When set by a select Open, the cancel button picks the last choice and ends the
		/// selection.
		/// </summary>
		public bool isEnableCancelInput { get; private set; } = false;
		
		public Type showType { get { return m_type; } }

		public bool isMemoryExtraction
		{
			get { return m_uiTalkExtraction.isActiveAndEnabled; }
		}

		//==========================================================
		// UnityMethod
		//==========================================================
		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			// Lets this window keep running while event, battle or menu pause flags are set.
			m_pauseCtrl.SetIgnorePauseFlag(PauseFlag.Event | PauseFlag.Battle | PauseFlag.Menu);
			for (int i = 0; i < m_btnSelects.Length; ++i)
			{
				AddClickUiAction(m_btnSelects[i], OnBtnSelectClicked);
			}
			AddClickUiAction(m_btnPrev, OnBtnPrevClicked);
			AddClickUiAction(m_btnNext, OnBtnNextClicked);
			
			// Hides choices, backlog and the window itself at startup so the first Open, which
			// returns when showing is already true, can proceed.
			HideSelectButtons();
			SetBacklogActive(false);
			m_btnPrev.DisableSelect();
			m_btnNext.DisableSelect();
			SetActive(false);
			skip = false;
			textStarted = false;
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		protected override void Update()
        {
			// Nothing runs while the close delay is pending, so the window neither moves nor reads
			// input before it is deactivated.
			if (disableUpdateEvent) return;
			if (m_isWaitInactive) return;

			// The memory panel is only driven for normal talk; select and backlog views keep it
			// hidden.
			switch (m_type)
			{
				case Type.Normal:
					UpdateMemoryWindow();
					break;
				default:
					SetActiveMemoryWindow(false);
					break;
			}

			m_time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			// Position is updated before the animation check, so the window keeps sliding while
			// the open animation plays.
			MoveWindowPosition();

			// Input, the next icon and base selection handling are all skipped until the window
			// animation ends.
			if (playingWindowAnim) return;

			if (m_isWaitOneFrame)
			{
				m_isWaitOneFrame = false;
				return;
			}

			if (m_isEnableNextIcon)
			{
				// The icon is always shown when input may close the window and no choices are up;
				// otherwise it is shown only while further pages remain.
				if (!isDisableCloseByInput && !IsActiveSelectButtons())
				{
					m_goNextIcon.SetActive(true);
				}
				else
				{
					m_goNextIcon.SetActive(m_fullTextIndex < m_fullTextList.Count - 1);
				}
			}
			else
			{
				m_goNextIcon.SetActive(false);
			}

			// Captured before base.Update so the left/right code below only acts when the base
			// update left the selection unchanged.
			UiSelectableController lastSelectUi = selectingUi;

			base.Update();

			if (m_type != Type.Backlog)
			{
				// The skip flag acts like a held confirm button and advances every frame.
				if(skip ||  SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.Circle) || SingletonMonoBehaviour<UiManager>.instance.uiScreenTap.isBtnScreenClicked)
				{
					// Each call either completes the current page at once, moves to the next page,
					// or handles the end of the text.
					SkipMessage();
				}
			}

			// Page turning by left/right only applies once the choice buttons are visible.
			if (m_type == Type.Select && IsActiveSelectButtons())
			{
				//　同じUiならボタンを変えるために入力
				if(selectingUi == lastSelectUi)
				{
					// ボタンカーソル操作
					for (int i = 0; i < m_btnSelects.Length; i++)
					{
						// Even indexes are the left column and odd indexes the right one; leaving
						// the left column turns back a page and lands on the right-column button
						// of the same row (i + 1), leaving the right column turns forward and
						// lands on i - 1, and a hidden landing button falls back to the default.
						if (selectingUi == m_btnSelects[i])
						{
							// 左上か左下を選択中
							if (i % 2 == 0)
							{
								// 左上左下どっち選択してても左に行く
								if (inputLeft && m_selectPage > 0)
								{
									m_selectPage--;
									SetButton();
									SetSelectUi(m_btnSelects[i + 1]);
									if (!selectingUi.gameObject.activeSelf)
									{
										SetSelectUi(m_defaultSelectUi);
									}
									break;
								}
							}
							// 右上右下を選択中
							else if (inputRight && m_selectPage < m_selectTextList.Count - 1)
							{
								m_selectPage++;
								SetButton();
								SetSelectUi(m_btnSelects[i - 1]);
								if (!selectingUi.gameObject.activeSelf)
								{
									SetSelectUi(m_defaultSelectUi);
								}
								break;
							}
						}
					}
				}

				// キャンセル入力なら最後の選択肢を選んで選択終了
				if (isEnableCancelInput && SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.Cross))
				{
					// Holds the last page's choices; with four buttons and six choices the pages
					// hold 4 and 2, so the cancel index is 1 * 4 + (2 - 1) = 5, the last choice.
					var cancelIndex = m_selectTextList[m_selectTextList.Count - 1];
					selectIndex = (m_selectTextList.Count - 1) * m_btnSelects.Length + (cancelIndex.Count - 1);
					EndSelect();
				}
			}
        }

		//==========================================================
		// private         関数[SelectBtnクリック時]
		//==========================================================
		/// <summary>
		/// 選択肢ボタンが押された場合の処理
		/// </summary>
		/// <param name="clickedUi">Click.</param>
		private void OnBtnSelectClicked(UiSelectableController clickedUi)
		{
			if (m_type != Type.Select) return;

			for (int i = 0; i < m_btnSelects.Length; ++i)
			{
				if (clickedUi == m_btnSelects[i])
				{
					// Page 1, button 2 gives 1 * 4 + 2 = 6 as the index into the original choice
					// list.
					selectIndex = m_selectPage * BUTTON_MAX + i;
				}
			}

			EndSelect();
		}


		private void OnBtnPrevClicked(UiSelectableController clickedUi)
		{
			if (m_type != Type.Select) return;
			// Clamped to the first page even if this handler runs on page 0.
			m_selectPage = Mathf.Max(m_selectPage - 1, 0);
			SetButton();

			// The page may have fewer choices than the button that was selected, so selection
			// falls back to the default button.
			if (!selectingUi.gameObject.activeSelf)
			{
				SetSelectUi(m_defaultSelectUi);
			}
		}

		private void OnBtnNextClicked(UiSelectableController clickedUi)
		{
			if (m_type != Type.Select) return;
			// Clamped to the last page; the next button is only shown while a later page exists.
			m_selectPage = Mathf.Min(m_selectPage + 1, m_selectTextList.Count - 1);
			SetButton();

			if (!selectingUi.gameObject.activeSelf)
			{
				SetSelectUi(m_defaultSelectUi);
			}
		}

		private void OnFinishTypewriter()
		{
			// Runs when a page finishes typing; besides showing the next icon, it opens the
			// extraction component on the typed text with OnExtraction, which strips color tags.
			m_isEnableNextIcon = true;
			m_goNextIcon.SetActive(true);

			m_uiTalkExtraction.Open(m_typewriterText.fullText, m_typewriterText.lineSpacing, false, OnExtraction);
		}

		//==========================================================
		// public overrider[基底クラスメソッド]
		//==========================================================
		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		/// <summary>
		/// Waits the given seconds in game delta time, one yield per frame, then sets the active
		/// state and clears m_isWaitInactive; a zero or negative delay acts on the first step.
		/// </summary>
		IEnumerator SetActiveInSeconds(bool active, float second)
		{
			if (second > 0)
			{
				// Counts with the GameManager delta time, so the delay follows that time source
				// rather than wall-clock time.
				for (float timeCount = 0; timeCount < second; timeCount += SingletonMonoBehaviour<GameManager>.instance.deltaTime)
				{
					yield return 0;
				}
			}
			SetActive(active);
			m_isWaitInactive = false;
		}

		//==========================================================
		// public open と close　[外部呼び出し系Function]
		//==========================================================
		/// <summary>
		/// 喋っているキャラの位置に合わせて会話ウィンドウを表示する
		/// BtnSelect非表示
		/// </summary>
		/// <param name="text"> 会話テキスト</param>
		/// <param name="TalkerName"> 話者名</param>
		/// <param name="transTalker"> 話者の位置</param>
		/// <param name="heightTalker"> 話者の高さ</param>
		public void Open(string text, string TalkerName, Vector3? transTalker=null, float heightTalker = 0f, string voicePackName = "", string voiceName = "")
		{
			// Wraps a single page in a list so all overloads share the list version.
			var textList = new List<string>();
			textList.Add(text);
			Open(textList, TalkerName, transTalker, heightTalker, voicePackName, voiceName);
		}

		public void Open(List<string> fullTextList, string TalkerName, Vector3? transTalker = null, float heightTalker = 0f, string voicePackName = "", string voiceName = "")
		{
			// Ignored while visible, animating or waiting to deactivate, so a second Open during
			// any of these is dropped rather than queued.
			if (showing || playingWindowAnim || m_isWaitInactive) return;

			m_type = Type.Normal;
			// Without an anchor the window slides from the talker's centre to the chosen target,
			// or sits at the default anchor when there is no talker.
			m_isUseAnchorSpecify = false;
			InitialSetting(fullTextList, TalkerName, transTalker, heightTalker, voicePackName, voiceName);
			SetActive(true);
			PlayOpenAnimation();
		}

		public void Open(string text, string TalkerName, Vector2 anchor, Vector3? transTalker=null, float height = 0f, string voicePackName = "", string voiceName = "")
		{
			var textList = new List<string>();
			textList.Add(text);
			Open(textList, TalkerName, anchor, transTalker, height, voicePackName, voiceName);
		}

		public void Open(List<string> fullTextList, string TalkerName, Vector2 anchor, Vector3? transTalker=null, float height = 0f, string voicePackName = "", string voiceName = "")
		{
			if (showing || playingWindowAnim || m_isWaitInactive) return;

			m_type = Type.Normal;
			// The anchor becomes the target; with no talker the initial point is the same anchor,
			// so the window stays put, while with a talker it slides from the talker to the
			// anchor.
			m_isUseAnchorSpecify = true;
			m_viewportPointSpecify = new Vector3(anchor.x, anchor.y);
			InitialSetting(fullTextList, TalkerName, transTalker, height, voicePackName, voiceName);
			SetActive(true);
			PlayOpenAnimation();
		}

		/// <summary>
		/// 選択肢付きで会話ウィンドウを表示する
		/// </summary>
		public void Open(string text, string TalkerName, List<string> selectTextList, bool isEnableCancel = false, string voicePackName="", string voiceName="")
		{
			var textList = new List<string>();
			textList.Add(text);
			Open(textList, TalkerName, selectTextList, isEnableCancel, voicePackName, voiceName);
		}

		public void Open(List<string> fullTextList, string TalkerName, List<string> selectTextList, bool isEnableCancel=false, string voicePackName = "", string voiceName = "")
		{
			if (showing || playingWindowAnim || m_isWaitInactive) return;
			
			// An empty choice list opens nothing, which also keeps SetButton from indexing an
			// empty page list.
			if (selectTextList.Count <= 0) return;

			m_type = Type.Select;
			m_isUseAnchorSpecify = false;
			isEnableCancelInput = isEnableCancel;

			var splitSelectTextList = m_selectTextList;
			splitSelectTextList.Clear();
			List<string> splitList = null;
			// Pages are filled in order and a new one starts after every BUTTON_MAX items: six
			// choices give pages of 4 and 2.
			for (int i = 0; i < selectTextList.Count; i++)
			{
				if (splitList == null)
				{
					splitList = new List<string>();
					splitSelectTextList.Add(splitList);
				}
				splitList.Add(selectTextList[i]);

				if (i % BUTTON_MAX == BUTTON_MAX - 1) splitList = null; //ページが埋まったらリセット
			}

			// Select windows take no talker, so MoveWindowPosition keeps them at the default
			// anchor.
			InitialSetting(fullTextList, TalkerName, null, 0f, voicePackName, voiceName);
			SetActive(true);
			PlayOpenAnimation();
		}

		/// <summary>
		/// 会話ウィンドウ初期設定
		/// </summary>
		private void InitialSetting(List<string> fullTextList, string TalkerName, Vector3? transTalker = null, float heightTalker = 0f, string voicePackName = "", string voiceName = "")
        {
			isInputedSkipLastPage = false;
            // Stops any typing left from before so the new pages start clean.
            m_typewriterText.End();

			m_fullTextList = fullTextList;
			m_fullTextIndex = 0;

			m_transTalker = transTalker;
			// Placement is snapshotted here so BacklogClose can restore it after backlog views
			// overwrite the live values.
			m_transTalkerPre = m_transTalker;
			m_heightTalker = heightTalker;
			m_heightTalkerPre = m_heightTalker;
			m_isUseAnchorSpecifyPre = m_isUseAnchorSpecify;
			m_viewportPointSpecifyPre = m_viewportPointSpecify;

			m_voiceName = voiceName;
			m_voicePackName = voicePackName;
			// The voice cue sheet is added here and removed in Close, so each named pack is paired
			// with one removal.
			if (!m_voicePackName.IsNullOrEmpty())
			{
				SingletonMonoBehaviour<SoundManager>.instance.AddVoiceCueSheet(m_voicePackName);
			}

			MoveWindowPosition();

			// The next icon stays hidden until the first page finishes typing.
			m_isEnableNextIcon = false;
			m_goNextIcon.SetActive(false);
            // 左下にキャラ名を表示
            m_txtTalkerName.text = TalkerName;
			m_imgTalkerNameBar.enabled = !TalkerName.IsNullOrEmpty();

			// The target must be computed before the initial point, because a talker behind the
			// camera makes the initial point copy the target.
			SetWindowTargetPosition();
			SetWindowInitPosition();
			MoveWindowInitPosition();

			// Resets the extraction and memory panel so nothing from the previous text carries
			// over.
			m_uiTalkExtraction.Close();
			m_memoryWindowState = 0;
			SetBacklogActive(false);

			// Restarts the slide timer so the move from the initial to the target anchor runs over
			// WINDOW_MOVE_TIME from now.
			m_time = 0;
			skip = false;
			m_isWaitOneFrame = true;
		}

		//==========================================================
		// private 選択肢表示
		//==========================================================
		private void OpenSelect()
		{
			if (playingWindowAnim) return;
			// Choices appear only after input has been given past the last page.
			if (!isInputedSkipLastPage) return;

			m_selectPage = 0;
			SetButton();
			SetSelectUi(m_defaultSelectUi);

			// When the help window is visible it switches to the decide layout, and its previous
			// type is remembered for EndSelect to restore.
			if (SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.showing)
			{
				m_prevButtonHelpType = SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.type;
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.Decide);
			}
		}

		public void Close()
		{
			// Only a visible, idle window can close; a second call during the close animation is
			// ignored.
			if (!showing || playingWindowAnim || m_isWaitInactive) return;

			// Stops the voice and removes the cue sheet added in InitialSetting, then clears both
			// names so a later Close removes nothing twice.
			SingletonMonoBehaviour<SoundManager>.instance.StopVoice(0);
			if (!m_voicePackName.IsNullOrEmpty())
			{
				SingletonMonoBehaviour<SoundManager>.instance.RemoveCueSheet(m_voicePackName);
			}
			m_voicePackName = string.Empty;
			m_voiceName = string.Empty;

			m_uiTalkExtraction.Close();
			m_typewriterText.End();
			// Clearing the list makes fullTextListCount 0 and isEndMessage false until the next
			// Open.
			m_fullTextList = null;
			m_fullTextIndex = 0;
			skip = false;
			textStarted = false;

			m_isEnableNextIcon = false;
			m_goNextIcon.SetActive(false);
			
			HideSelectButtons();

			// Deactivation happens later, from the close animation's callback, via the delayed
			// coroutine.
			PlayCloseAnimation();
		}

		/// <summary>
		/// 一度非表示にする
		/// </summary>
		public void Suspend()
		{
			// Plays the same close animation as Close, so it also ends in the delayed
			// deactivation, but text, voice and choices are kept for Resume.
			if (!showing || playingWindowAnim) return;
			PlaySuspendAnimation();
		}
		/// <summary>
		/// Suspendから再開する
		/// </summary>
		public void Resume()
		{
			// Reactivates and replays the open animation without its callback, so the current page
			// is not retyped.
			if (showing || playingWindowAnim) return;
			SetActive(true);
			PlayResumeAnimation();
		}

		//==========================================================
		// private メッセージ制御
		//==========================================================
		private void SkipMessage()
		{
			if (playingWindowAnim) return;
			// After the last page has been passed, every further input is ignored until the next
			// Open.
			if (isInputedSkipLastPage) return;
			// First input completes the current page; a later input moves to the next page.
			if (m_typewriterText.showing)
			{
				m_typewriterText.Skip();
			}
			else
			{
				++m_fullTextIndex;
				if (m_fullTextList != null && m_fullTextIndex < m_fullTextList.Count)
				{
					m_isEnableNextIcon = false;
					m_goNextIcon.SetActive(false);
					DisplayNextText();
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.FEED_PAGE);
				}
				else
				{
					// Past the last page: normal windows close unless closing by input is
					// disabled, select windows show their choices.
					isInputedSkipLastPage = true;
					switch (m_type)
					{
						case Type.Normal:
							// The flag has already been set above, so with closing disabled the
							// window stays open and ignores input until closed from outside.
							if (isDisableCloseByInput) return;
							SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.FEED_PAGE);
							Close();
							break;
						case Type.Select:
							OpenSelect();
							break;
					}
				}
			}
		}

		private void DisplayNextText()
		{
			textStarted = true;

			var textSpeed = 0.0f;
			// Without global event data a fixed 0.05 is used; otherwise the saved speed setting
			// picks one of its three values, and any other setting leaves 0.
			var globalEvent = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalEventData();
			if (globalEvent == null)
			{
				textSpeed = 0.05f;
			}
			else
			{
				switch (SingletonMonoBehaviour<SaveDataManager>.instance.GetTextSpeed())
				{
					case ExcelDefine.TextSpeed.Fast:
						textSpeed = globalEvent.m_textSpeedFast;
						break;
					case ExcelDefine.TextSpeed.Normal:
						textSpeed = globalEvent.m_textSpeedNormal;
						break;
					case ExcelDefine.TextSpeed.Slow:
						textSpeed = globalEvent.m_textSpeedSlow;
						break;
				}
			}

			m_uiTalkExtraction.Close();

			// Memory tags are handled by the extraction component and removed before the text is
			// typed.
			var moreText = m_uiTalkExtraction.FindMemoryTextAndDeleteTag(m_fullTextList[m_fullTextIndex]);
			m_typewriterText.StartTypewriter(moreText, textSpeed, OnFinishTypewriter);

			// With the Moment setting the page is skipped right after starting, which completes it
			// at once instead of typing it.
			if (SingletonMonoBehaviour<SaveDataManager>.instance.GetTextSpeed() == ExcelDefine.TextSpeed.Moment)
			{
				SkipMessage();
			}
		}

		//==========================================================
		// private 選択肢制御
		//==========================================================
		private bool IsActiveSelectButtons()
		{
			// Assumes the choice groups are shown and hidden together, so the first entry stands
			// for all of them.
			return m_goButtonSelects[0].activeSelf;
		}

		/// <summary>
		/// Hide select buttons.
		/// </summary>
		private void HideSelectButtons()
		{
			for (int i = 0; i < m_goButtonSelects.Length; ++i)
			{
				m_goButtonSelects[i].SetActive(false);
			}
			for (int i = 0; i < m_btnSelects.Length; ++i)
			{
				m_btnSelects[i].gameObject.SetActive(false);
			}
			m_btnPrev.gameObject.SetActive(false);
			m_btnNext.gameObject.SetActive(false);
		}

		private void SetButton()
		{
			for (int i = 0; i < m_goButtonSelects.Length; ++i)
			{
				// Entry i is shown when the page has more than 2 * i choices: a page of three
				// shows entries 0 and 1.
				if (i * 2 < m_selectTextList[m_selectPage].Count)
				{
					m_goButtonSelects[i].SetActive(true);
				}
				else
				{
					m_goButtonSelects[i].SetActive(false);
				}
			}
			for (int i = 0; i < m_btnSelects.Length; i++)
			{
				if (i < m_selectTextList[m_selectPage].Count)
				{
					m_btnSelects[i].gameObject.SetActive(true);
				}
				else
				{
					m_btnSelects[i].gameObject.SetActive(false);
				}
			}
			m_btnPrev.gameObject.SetActive(m_selectPage > 0);
			// Previous and next page buttons only appear when such a page exists.
			m_btnNext.gameObject.SetActive(m_selectPage < m_selectTextList.Count - 1);

			for (int i = 0; i < m_txtSelects.Length; ++i)
			{
				// Text is only written for choices on this page; labels of hidden buttons keep
				// their old text.
				if (i < m_selectTextList[m_selectPage].Count)
				{
					m_txtSelects[i].text = m_selectTextList[m_selectPage][i];
				}
			}
		}

		//==========================================================
		// private　選択終了時
		//==========================================================
		private void EndSelect()
		{
			// Restores the help window type saved in OpenSelect before closing.
			if (SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.showing)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(m_prevButtonHelpType);
			}
			Close();
		}

		//==========================================================
		// バックログ開閉
		//==========================================================
		public void OpenBacklog(string text, string talkerName, Vector3? transTalker = null, float heightTalker = 0f)
		{
			m_isUseAnchorSpecify = false;
			InitialSettingBacklog(text, talkerName, transTalker, heightTalker);
		}

		public void OpenBacklog(string text, string talkerName, Vector2 anchor, Vector3? transTalker = null, float heightTalker = 0f)
		{
			m_isUseAnchorSpecify = true;
			m_viewportPointSpecify = new Vector3(anchor.x, anchor.y);
			InitialSettingBacklog(text, talkerName, transTalker, heightTalker);
		}

		private void InitialSettingBacklog(string text, string talkerName, Vector3? transTalker, float heightTalker)
		{
			// Cleared so the memory panel hides while a backlog line is shown.
			textStarted = false;

			if (!showing)
			{
				SetActive(true);
			}
			SetBacklogActive(true);
			// The talk type is saved only on the first backlog view, so stepping through several
			// backlog lines keeps the original type for BacklogClose.
			if (m_type != Type.Backlog)
			{
				m_typePre = m_type;
				m_type = Type.Backlog;
			}
			SetTalkObjectActive(false);
			m_SelectWindowRoot.SetActive(false);
			m_txtBackLogTalkerName.text = talkerName;
			m_imgBackLogNameBar.enabled = !talkerName.IsNullOrEmpty();

			// Tags are removed before display so no markup appears in the backlog text.
			m_hyphenationBackLogText.SetTextWithFormat(m_uiTalkExtraction.DeleteTag(text));
			m_transTalker = transTalker;
			m_heightTalker = heightTalker;
			SetWindowTargetPosition();
			// Backlog jumps straight to its target instead of sliding.
			MoveWindowTargetPosition();

			SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.FEED_PAGE);
		}

		public void SetBacklogActive(bool active)
		{
			m_txtBackLogTalkerName.transform.parent.gameObject.SetActive(active);
		}

		public void BacklogClose()
		{
			SetBacklogActive(false);
			m_SelectWindowRoot.SetActive(true);
			// Restores the type saved in InitialSettingBacklog; calling this without a prior
			// backlog view leaves whatever value m_typePre held.
			m_type = m_typePre;
			SetTalkObjectActive(true);

			// With text still loaded, the saved placement is restored, the window replays its open
			// animation without retyping, and extraction reopens on the current page; otherwise
			// the window is deactivated.
			if (m_fullTextList != null && m_fullTextList.Count > 0)
			{
				m_transTalker = m_transTalkerPre;
				m_heightTalker = m_heightTalkerPre;
				m_isUseAnchorSpecify = m_isUseAnchorSpecifyPre;
				m_viewportPointSpecify = m_viewportPointSpecifyPre;
				SetWindowTargetPosition();
				MoveWindowTargetPosition();
				m_animCtrlWindow.Play("TalkWindow@open");
				textStarted = true;
				m_uiTalkExtraction.Open(m_typewriterText.fullText, m_typewriterText.lineSpacing, false, OnExtraction);
			}
			else
			{
				SetActive(false);
			}
		}

		public void SetTalkObjectActive(bool active)
		{
			m_txtTalkerName.transform.parent.gameObject.SetActive(active);
		}


		//==========================================================
		// animation 制御
		//==========================================================
		private void PlayOpenAnimation()
		{
			// The same callback is passed for finish and cancel, so the first page is typed even
			// if the animation is cut short.
			m_animCtrlWindow.Play("TalkWindow@open", false, 0f, 1.0f, 0.0f, null, OnFinishOrCancelOpenAnimation, OnFinishOrCancelOpenAnimation);
		}

		private void PlayResumeAnimation()
		{
			m_animCtrlWindow.Play("TalkWindow@open");
		}

		private void PlayCloseAnimation()
		{
			m_animCtrlWindow.Play("TalkWindow@close", false, 0f, 1.0f, 0.0f, null, OnFinishOrCancelCloseAnimation, OnFinishOrCancelCloseAnimation);
		}

		private void PlaySuspendAnimation()
		{
			m_animCtrlWindow.Play("TalkWindow@close", false, 0f, 1.0f, 0.0f, null, OnFinishOrCancelCloseAnimation, OnFinishOrCancelCloseAnimation);
		}
		
		private void OnFinishOrCancelOpenAnimation()
		{
			DisplayNextText();

			// The voice is skipped while the Start button repeats.
			if (!m_voiceName.IsNullOrEmpty() && !m_voicePackName.IsNullOrEmpty() && !SingletonMonoBehaviour<UiManager>.instance.IsRepeatButton(KeyConfig.Start))
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlayVoice(0, m_voicePackName, m_voiceName);
			}
		}

		private void OnFinishOrCancelCloseAnimation()
		{
			m_transTalker = null;
			// Blocks Update, Close and every Open until the coroutine deactivates the object
			// WINDOW_MOVE_TIME later.
			m_isWaitInactive = true;
			StartCoroutine(SetActiveInSeconds(false, WINDOW_MOVE_TIME));
		}

		private void PlayOpenMemoryAnimation()
		{
			m_isWaitMemoryAnim = true;
			m_animCtrlMemoryWindow.Play("Memory_Window@open", false, 0f, 1.0f, 0.0f, null, OnFinishOrCancelOpenMemoryAnimation, OnFinishOrCancelOpenMemoryAnimation);
		}

		private void PlayCloseMemoryAnimation()
		{
			m_isWaitMemoryAnim = true;
			m_animCtrlMemoryWindow.Play("Memory_Window@close", false, 0f, 1.0f, 0.0f, null, OnFinishOrCancelCloseMemoryAnimation, OnFinishOrCancelCloseMemoryAnimation);
		}

		private void OnFinishOrCancelOpenMemoryAnimation()
		{
			m_memoryWindowState = 2;
		}

		private void OnFinishOrCancelCloseMemoryAnimation()
		{
			m_memoryWindowState = 0;
		}

		private void OnExtraction()
		{
			m_typewriterText.RemoveColorTag();
		}

		private void UpdateMemoryWindow()
		{
			// Without started text or when GameManager reports it as not enabled, the panel stays
			// hidden without changing its state.
			if (!textStarted || !SingletonMonoBehaviour<GameManager>.instance.IsEnableLostRelease())
			{
				SetActiveMemoryWindow(false);
				return;
			}

			switch (m_memoryWindowState)
			{
				case 0:
					SetActiveMemoryWindow(false);
					// Opens the panel when extraction becomes possible, but waits for any running
					// animation and for one more frame after it before doing so.
					if (m_uiTalkExtraction.IsEnableExtraction())
					{
						if(m_animCtrlMemoryWindow.playing)
						{
							return;
						}
						if (m_isWaitMemoryAnim)
						{
							m_isWaitMemoryAnim = false;
							return;
						}
						m_memoryWindowState = 1;
						PlayOpenMemoryAnimation();
					}
					break;
				case 1:
					SetActiveMemoryWindow(true);
					break;
				case 2:
					SetActiveMemoryWindow(true);
					// Closes the panel once extraction is no longer possible, with the same
					// waiting as opening.
					if (!m_uiTalkExtraction.IsEnableExtraction())
					{
						if (m_animCtrlMemoryWindow.playing)
						{
							return;
						}
						if (m_isWaitMemoryAnim)
						{
							m_isWaitMemoryAnim = false;
							return;
						}
						m_memoryWindowState = 3;
						PlayCloseMemoryAnimation();
					}
					break;
				case 3:
					SetActiveMemoryWindow(true);
					break;
			}
		}

		private void SetActiveMemoryWindow(bool isActive)
		{
			if (isActive)
			{
				m_goMemoryWindow.SetActive(true);
				// Sizes the panel to the text's preferred width times its horizontal scale, so
				// scaled text still fits.
				m_transMemoryWindowTextWidthAdjust.SetSizeDeltaX(m_txtMemoryWindow.preferredWidth * m_txtMemoryWindow.rectTransform.localScale.x);
			}
			else
			{
				m_goMemoryWindow.SetActive(false);
			}
		}

		private void MoveWindowDefaultPosition()
		{
			m_rectTransWindow.anchorMin = m_defaultWindowAnchor;
			m_rectTransWindow.anchorMax = m_defaultWindowAnchor;
		}

		private void MoveWindowInitPosition()
		{
			// With neither a talker nor an anchor, the initial point is ignored and the window
			// sits at the default anchor.
			if(m_transTalker == null && !m_isUseAnchorSpecify)
			{
				MoveWindowDefaultPosition();
				return;
			}
			m_rectTransWindow.anchorMin = m_viewportPointInit;
			m_rectTransWindow.anchorMax = m_viewportPointInit;
		}

		private void MoveWindowTargetPosition()
		{
			m_rectTransWindow.anchorMin = m_viewportPointTarget;
			m_rectTransWindow.anchorMax = m_rectTransWindow.anchorMin;
		}

		private void SetWindowInitPosition()
		{
			if (m_transTalker == null)
			{
				if (m_isUseAnchorSpecify)
				{
					m_viewportPointInit = m_viewportPointSpecify;
				}
				else
				{
					m_viewportPointInit = m_defaultWindowAnchor;
				}
				return;
            }

			// Starts from the talker's vertical middle, base plus half its height.
			var tempTransTalker = m_transTalker.Value;
			tempTransTalker.y += m_heightTalker * 0.5f;
			var viewportPoint = SingletonMonoBehaviour<MainCameraManager>.instance.camera.WorldToViewportPoint(tempTransTalker);

			// Viewport z is negative for points behind the camera; then the window starts at its
			// target and does not slide.
			if (viewportPoint.z < 0)
			{
				m_viewportPointInit = m_viewportPointTarget;
				return;
			}

			// Adds both vertical offsets, by default 0.25 + (-0.175) = 0.075, so the slide starts
			// slightly above the talker's middle.
			viewportPoint.y += m_windowAnchorYOffsetTop + m_windowAnchorYOffsetBottom;
			m_viewportPointInit = viewportPoint;
		}

		private void SetWindowTargetPosition()
		{
			if (m_isUseAnchorSpecify)
			{
				m_viewportPointTarget = m_viewportPointSpecify;
				return;
			}
			if (m_transTalker == null)
			{
				m_viewportPointTarget = m_defaultWindowAnchor;
				return;
			}

			// Three points at the top, middle and base of the talker are projected;
			// talkerLowerViewportPoint holds the top and talkerUpperViewportPoint the base.
			var tempTalkerUpperTransTalker = m_transTalker.Value;
			tempTalkerUpperTransTalker.y += m_heightTalker;

			var tempCenterTransTalker = m_transTalker.Value;
			tempCenterTransTalker.y += m_heightTalker * 0.5f;

			var tempTalkerLowerTransTalker = m_transTalker.Value;
			
			var talkerLowerViewportPoint = SingletonMonoBehaviour<MainCameraManager>.instance.camera.WorldToViewportPoint(tempTalkerUpperTransTalker);
			var talkerCenterViewportPoint = SingletonMonoBehaviour<MainCameraManager>.instance.camera.WorldToViewportPoint(tempCenterTransTalker);
			var talkerUpperViewportPoint = SingletonMonoBehaviour<MainCameraManager>.instance.camera.WorldToViewportPoint(tempTalkerLowerTransTalker);

			// The window above is placed from the top point and the window below from the base
			// point, each shifted by its offset.
			var windowUp = new Vector3(talkerLowerViewportPoint.x, talkerLowerViewportPoint.y + m_windowAnchorYOffsetTop);
			var windowUpDiagonalRight = new Vector3(talkerLowerViewportPoint.x + m_windowAnchorXOffsetDiagonal, talkerLowerViewportPoint.y + m_windowAnchorYOffsetTopDiagonal);
			var windowUpDiagonalLeft = new Vector3(talkerLowerViewportPoint.x - m_windowAnchorXOffsetDiagonal, talkerLowerViewportPoint.y + m_windowAnchorYOffsetTopDiagonal);

			var windowRight = new Vector3(talkerCenterViewportPoint.x + m_windowAnchorXOffset, talkerCenterViewportPoint.y);
			var windowLeft = new Vector3(talkerCenterViewportPoint.x - m_windowAnchorXOffset, talkerCenterViewportPoint.y);

			var windowDown = new Vector3(talkerUpperViewportPoint.x, talkerUpperViewportPoint.y + m_windowAnchorYOffsetBottom);
			var windowDownDiagonalRight = new Vector3(talkerUpperViewportPoint.x + m_windowAnchorXOffsetDiagonal, talkerUpperViewportPoint.y + m_windowAnchorYOffsetBottomDiagonal);
			var windowDownDiagonalLeft = new Vector3(talkerUpperViewportPoint.x - m_windowAnchorXOffsetDiagonal, talkerUpperViewportPoint.y + m_windowAnchorYOffsetBottomDiagonal);

			List<Vector3> windowTargetPointList = new List<Vector3>();

			var windowCandidates = new []
			{
				windowUp,
				windowUpDiagonalRight,
				windowUpDiagonalLeft,
				windowRight,
				windowLeft,
				windowDown,
				windowDownDiagonalRight,
				windowDownDiagonalLeft
			};

			//採用する位置
			windowTargetPointList.Add(windowCandidates[0]);
			windowTargetPointList.Add(windowCandidates[5]);

			// The candidate nearer to the screen centre by OtherExtension.Distance wins; on a tie
			// the earlier one, above the talker, is kept.
			var center = new Vector3(0.5f, 0.5f);
			var selectWindowPosition = windowTargetPointList[0];
			for(int i = 1; i < windowTargetPointList.Count; ++i)
			{
				if(OtherExtension.Distance(windowTargetPointList[i], center) < OtherExtension.Distance(selectWindowPosition, center))
				{
					selectWindowPosition = windowTargetPointList[i];
				}
			}

			selectWindowPosition.x = Mathf.Clamp(selectWindowPosition.x, m_windowAnchorMinX, m_windowAnchorMaxX);
			selectWindowPosition.y = Mathf.Clamp(selectWindowPosition.y, m_windowAnchorMinY, m_windowAnchorMaxY);
			m_viewportPointTarget = selectWindowPosition;
		}

		private void MoveWindowPosition()
		{
			// Select windows without an anchor and windows without a talker are pinned to the
			// default anchor every frame.
			if(!m_isUseAnchorSpecify && ( m_type == Type.Select || m_transTalker == null))
			{
				MoveWindowDefaultPosition();
				return;
			}

			// Vector3.Lerp clamps its factor to 0..1, so the window reaches the target after
			// WINDOW_MOVE_TIME and stays; at m_time 0.1 it is halfway.
			m_rectTransWindow.anchorMin = Vector3.Lerp(m_viewportPointInit, m_viewportPointTarget, m_time / WINDOW_MOVE_TIME);
			m_rectTransWindow.anchorMax = m_rectTransWindow.anchorMin;
		}

		//==========================================================
		// enumerations
		//==========================================================
		/// <summary>
		/// Type.
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// Pages then close the window after the last one.
			/// </summary>
			Normal,
			/// <summary>
			/// Pages then show the paged choices.
			/// </summary>
			Select,
			/// <summary>
			/// Shows one past line in place of the talk contents until BacklogClose.
			/// </summary>
			Backlog,
		}
	}
}
