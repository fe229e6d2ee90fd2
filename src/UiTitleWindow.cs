/*
 * Runs the title screen window. Awake hides it and wires click handlers; Open shows it and selects
 * or greys out the LoadGame and Continue buttons based on the save-data flags. Each frame, Update
 * adjusts the selection and shifts the cursor parent left by the selected label's width. A click
 * sets a flag and plays that button's close animation, and callers read the flag through a
 * property that clears it on read, so each click is reported once.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// タイトル画面.
	/// </summary>
	public class UiTitleWindow : UiBaseWindow
	{
		[SerializeField]
		UiSelectableController m_btnStore;

		[SerializeField]
		UiSelectableController m_btnNewGame;

		[SerializeField]
		UiSelectableController m_btnLoadGame;

		[SerializeField]
		UiSelectableController m_btnContinue;

		[SerializeField]
		RenderUITextGlow m_txtStore;

		[SerializeField]
		RenderUITextGlow m_txtContinue;

		[SerializeField]
		RenderUITextGlow m_txtNewGame;

		[SerializeField]
		RenderUITextGlow m_txtLoadGame;

		[SerializeField]
		AnimationController m_animCtrlStore;

		[SerializeField]
		AnimationController m_animCtrlNewGame;

		[SerializeField]
		AnimationController m_animCtrlLoadGame;

		[SerializeField]
		AnimationController m_animCtrlContinue;

		[SerializeField]
		GameObject m_demoImage;

		[SerializeField]
		Animator m_animTitleWindow;

		[SerializeField]
		RectTransform m_transCursorParent;

		/// <summary>
		/// Lower bound on the cursor parent's leftward offset, so short labels still push the
		/// cursor at least this far.
		/// </summary>
		[SerializeField]
		float m_cursorParentPositionMinX = 150f;

		/// <summary>
		/// "Store"がクリックされた.
		/// </summary>
		bool m_isClickedStore;

		/// <summary>
		/// "NewGame"がクリックされた.
		/// </summary>
		bool m_isClickedNewGame;

		/// <summary>
		/// "LoadGame"がクリックされた.
		/// </summary>
		bool m_isClickedLoadGame;

		/// <summary>
		/// "Continue"がクリックされた.
		/// </summary>
		bool m_isClickedContinue;

		/// <summary>
		/// "Store"がクリックされたか.
		/// </summary>
		/// <value><c>true</c> if clicked store; otherwise, <c>false</c>.</value>
		public bool isClickedStore
		{
			get
			{
				// Read-and-clear: a second read without a new click returns false; the other three
				// properties work the same way.
				var isClickedStore = m_isClickedStore;
				m_isClickedStore = false;
				return isClickedStore;
			}
		}

		/// <summary>
		/// "NewGame"がクリックされたか.
		/// </summary>
		/// <value><c>true</c> if clicked new game; otherwise, <c>false</c>.</value>
		public bool isClickedNewGame
		{
			get
			{
				var isClickedNewGame = m_isClickedNewGame;
				m_isClickedNewGame = false;
				return isClickedNewGame;
			}
		}

		/// <summary>
		/// "LoadGame"がクリックされたか.
		/// </summary>
		/// <value><c>true</c> if clicked load game; otherwise, <c>false</c>.</value>
		public bool isClickedLoadGame
		{
			get
			{
				var isClickedLoadGame = m_isClickedLoadGame;
				m_isClickedLoadGame = false;
				return isClickedLoadGame;
			}
		}

		/// <summary>
		/// "Continue"がクリックされたか.
		/// </summary>
		/// <value><c>true</c> if clicked continue; otherwise, <c>false</c>.</value>
		public bool isClickedContinue
		{
			get
			{
				var isClickedContinue = m_isClickedContinue;
				m_isClickedContinue = false;
				return isClickedContinue;
			}
		}

		/// <summary>
		/// Always reports showing, whatever SetActive state the window is in.
		/// </summary>
		public override bool showing { get { return true; } }
		public bool isPlayAnimation { get { return animCtrl.playing; } }

		public enum buttonType
		{
			/// <summary>
			/// By implicit numbering, Continue is 1, NewGame 2 and LoadGame 3; Open only reacts to
			/// Continue.
			/// </summary>
			Store = 0,
			Continue,
			NewGame,
			LoadGame,
		}

		/// <summary>
		/// これが生成された時に呼ばれる
		/// </summary>
		override protected void Awake()
		{
			base.Awake();

			// Starts hidden; Open is what activates it.
			SetActive(false);

			AddClickUiAction(m_btnNewGame, OnBtnNewGame);
			AddClickUiAction(m_btnLoadGame, OnBtnLoadGame);
			AddClickUiAction(m_btnContinue, OnBtnContinue);
		}

		override protected void Update()
		{
			// Captured before base.Update so the code below can tell whether base input handling
			// already moved the selection this frame.
			UiSelectableController preSelectingUi = selectingUi;

			base.Update();

			if (preSelectingUi == selectingUi)
			{
				// Only when base handling left the selection as it was does down jump to Continue
				// and up jump to LoadGame.
				if (inputDown)
				{
					SetSelectUi(m_btnContinue, true);
				}
				else if (inputUp)
				{
					SetSelectUi(m_btnLoadGame, true);
				}
			}

			float xPos = 0;
			if (selectingUi == m_btnContinue)
			{
				xPos = m_txtContinue.preferredWidth;
			}
			else if (selectingUi == m_btnNewGame)
			{
				xPos = m_txtNewGame.preferredWidth;
			}
			else if (selectingUi == m_btnLoadGame)
			{
				xPos = m_txtLoadGame.preferredWidth;
			}
			// Clamp example: a label 120 wide with the default minimum of 150 puts the cursor
			// parent at -150, and a 200-wide label puts it at -200; with Store or nothing
			// selected, xPos stays 0 and also becomes -150.
			if (xPos < m_cursorParentPositionMinX)
			{
				xPos = m_cursorParentPositionMinX;
			}
			m_transCursorParent.SetAnchoredPositionX(-xPos);
		}

		/// <summary>
		/// "Store"のボタンが押された.
		/// </summary>
		/// <param name="clickedUi">Clicked user interface.</param>
		void OnBtnStore(UiSelectableController clickedUi)
		{
			m_isClickedStore = true;

			// ボタン押下アニメ再生.
			m_animCtrlStore.Play("Store_Text@close", false);
		}

		/// <summary>
		/// "NewGame"のボタンが押された.
		/// </summary>
		/// <param name="clickedUi">Clicked user interface.</param>
		void OnBtnNewGame(UiSelectableController clickedUi)
		{
			m_isClickedNewGame = true;

			// ボタン押下アニメ再生.
			m_animCtrlNewGame.Play("NewGame_Text@close", false);
		}

		/// <summary>
		/// "LoadGame"のボタンが押された.
		/// </summary>
		/// <param name="clickedUi">Clicked user interface.</param>
		void OnBtnLoadGame(UiSelectableController clickedUi)
		{
			m_isClickedLoadGame = true;

			// ボタン押下アニメ再生.
			m_animCtrlLoadGame.Play("LoadGame_Text@close", false);
		}

		/// <summary>
		/// "Continue"のボタンが押された.
		/// </summary>
		/// <param name="clickedUi">Clicked user interface.</param>
		void OnBtnContinue(UiSelectableController clickedUi)
		{
			m_isClickedContinue = true;

			// ボタン押下アニメ再生.
			m_animCtrlContinue.Play("Continue_Text@close", false);
		}

		/// <summary>
		/// オープンする.
		/// </summary>
		/// <param name="isSaveDataExist">セーブデータが存在するかどうか</param>
		/// <param name="isQuickSaveExist">クイックセーブデータが存在するかどうか</param>
		/// <param name="setCursor">カーソルの行先</param>
		public void Open(bool isSaveDataExist, bool isQuickSaveExist, buttonType setCursor)
		{
			SetActive(true);

			// LoadGame is selected here before the Continue check, so when Continue is selected as
			// well it ends up as the selection.
			if (isSaveDataExist)
			{
				// セーブデータがあればクイックロード選択.
				SetSelectLoadGame();
			}
			else
			{
				// セーブデータがなければクイックロード選択不可.
				SetDisableLoadGame();
			}

			if (isQuickSaveExist)
			{
				// クイックセーブデータがあればコンティニュー選択.
				if (setCursor == buttonType.Continue)
				{
					SetSelectContinue();
				}
			}
			else
			{
				// クイックセーブデータがなければコンティニュー選択不可.
				SetDisableContinue();
			}

			// オープンアニメ.
			PlayAnimation("UiTitleWindow@open");
		}

		/// <summary>
		/// ボタンのアニメーションをデフォルトに戻す
		/// </summary>
		public void ResetAnimation()
		{
			// Store is not reset here; only the three buttons wired in Awake go back to their
			// default animation.
			m_animCtrlNewGame.Play("NewGame_Text@default", false);
			m_animCtrlLoadGame.Play("LoadGame_Text@default", false);
			m_animCtrlContinue.Play("Continue_Text@default", false);
		}

		public void OpenAnimationSkip()
		{
			// オープンアニメを終わらせる
			if (isPlayAnimation)
			{
				// Layer 0 at normalized time 1 jumps straight to the end of the open animation
				// instead of letting it play out.
				m_animTitleWindow.Play("UiTitleWindow@open", 0, 1);
			}
		}

		/// <summary>
		/// "LoadGame"を選択状態にする.
		/// </summary>
		public void SetSelectLoadGame()
		{
			SetSelectUi(m_btnLoadGame);
		}

		public void SetDisableLoadGame()
		{
			// Disabling also greys the label so the button looks unavailable; Continue uses the
			// same pair of steps.
			m_btnLoadGame.DisableClick();
			m_txtLoadGame.color = Color.gray;
		}

		/// <summary>
		/// "Continue"を選択状態にする.
		/// </summary>
		public void SetSelectContinue()
		{
			SetSelectUi(m_btnContinue);
		}

		public void SetDisableContinue()
		{
			m_btnContinue.DisableClick();
			m_txtContinue.color = Color.gray;
		}
	}
}
