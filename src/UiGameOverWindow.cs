/*
 * Game-over panel that can offer Retry and Title choices and reports which one was picked after a
 * short selection animation. Open resets the selection state and shows or hides the buttons, text
 * panel and cursors. It also fills the message from master data for the current scenario progress
 * and starts the open animation. When that animation ends or is cancelled, the cursor animation
 * follows. A click records selectIndex and plays a choice animation; Update then stops calling the
 * base window and, after CURSOR_SELECTED_ANIMATION_TIME seconds of game time, raises pressedButton
 * for the caller to poll.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	//***********************************
	//CLASS:UiGameOverWindow
	//@brief	了理用ゲームオーバーウィンドウ
	//***********************************
	public class UiGameOverWindow : UiBaseWindow
	{
		//***********************************
		// 定数
		//***********************************
		//カーソル用
		private const float CURSOR_SELECTED_ANIMATION_TIME = 1.5f;	// カーソル選択時のアニメを1つの長さ(単位は秒)

		//***********************************
		// シリアライズメンバ
		//***********************************
		[SerializeField]	private UiPauseController m_pauseCtrl;
		[Header("UiGameOverWindow")]
		[SerializeField]	private UiSelectableController	m_btnRetry;
		[SerializeField]	private UiSelectableController	m_btnTitle;
		/// <summary>
		/// Two entries are used: index 0 is the cursor beside Retry and index 1 the cursor beside
		/// Title; Open hides both, and Update switches them to follow the selection.
		/// </summary>
		[SerializeField]	private Image[]	m_imageCursor;
		[SerializeField]	private GameObject	m_textPanel;
		[SerializeField]	private Text m_message;

		//***********************************
		// privateメンバ
		//***********************************
		//バトル中のボタンを表示させるかどうか
		private bool		m_showSelectButton = false;

		//選択中フラグ
		private bool		m_isSelectButton = false;

		//カーソル用時間
		private float		m_timer = 0.0f;

		//***********************************
		// publicメンバ
		//***********************************
		public override bool showing
		{
			get { return gameObject.activeSelf;}
		}

		//ボタンが決定された場合trueに
		public bool pressedButton
		{
			// Cleared by Open and set by Update once the selection timer reaches the limit; it
			// then stays true until the next Open.
			get;
			private set;
		}

		//選択状態にあるものを取得(0:リトライボタン 1:タイトルボタン)
		public int selectIndex
		{
			// Open sets -1 to mean nothing chosen; the click handlers set 0 or 1 before the choice
			// animation starts, so the value is known before pressedButton turns true.
			get;
			private set;
		}

		//アニメーションの途中かどうか(再生中はtrue)
		public bool playingAnimation
		{
			get { bool ret = true; return animCtrl.playing == ret;}
		}

		//***********************************
		// プロテクトメンバ関数
		//***********************************
		protected override void Awake()
		{
			base.Awake();

			// Registers the Menu and GameOver pause flags as ones this window's pause controller
			// ignores.
			m_pauseCtrl.SetIgnorePauseFlag(PauseFlag.Menu | PauseFlag.GameOver);

			SetActive(false);

			AddClickUiAction(m_btnTitle, OnBtnTitleClicked);
			AddClickUiAction(m_btnRetry, OnBtnRetryClicked);
			
			m_btnRetry.seIdClickedDisable = 0;
			m_btnTitle.seIdClickedDisable = 0;
		}

		//選択ボタンの更新が無効になるため
		protected override void Update()
		{
			// Once a choice is made, base.Update is skipped entirely. With a deltaTime of 0.5 s
			// the timer reads 0.5, 1.0 and 1.5, so pressedButton turns true on the third frame and
			// stays set on every later frame.
			if(m_isSelectButton)
			{
				m_timer += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
				if(CURSOR_SELECTED_ANIMATION_TIME <= m_timer)
				{
					pressedButton = true;
				}
				return;
			}

			// During any animation the base Update is skipped too, so the selection cannot change
			// until the clip ends.
			if(playingAnimation)
			{
				return;
			}
			
			base.Update();

			UiSelectableController selectingUi = this.selectingUi;

			// With no selection, or with the buttons hidden, both cursors keep the hidden state
			// Open gave them.
			if (selectingUi == null || !m_showSelectButton)
			{
				return;
			}

			// Only the cursor matching the selected button is shown; a null entry in m_imageCursor
			// is skipped here.
			if (selectingUi == m_btnTitle)
			{
				if (m_imageCursor[0] != null) { m_imageCursor[0].gameObject.SetActive(false); }
				if (m_imageCursor[1] != null) { m_imageCursor[1].gameObject.SetActive(true); }
			}
			else if (selectingUi == m_btnRetry)
			{
				if (m_imageCursor[0] != null) { m_imageCursor[0].gameObject.SetActive(true); }
				if (m_imageCursor[1] != null) { m_imageCursor[1].gameObject.SetActive(false); }
			}
		}

		//***********************************
		//追加黙示録ゲームオーバーウィンドウを開く
		//***********************************
		public void Open(bool showSelectButton)
		{
			m_isSelectButton = false;
			pressedButton = false;
			selectIndex = -1;

			this.m_showSelectButton = showSelectButton;

			SetActive(true);

			// Without buttons nothing is selected, so Update returns before touching the cursors;
			// with buttons, the base window's default selection is applied.
			if(!m_showSelectButton)
			{
				m_btnRetry.gameObject.SetActive(false);
				m_btnTitle.gameObject.SetActive(false);
				m_textPanel.gameObject.SetActive(false);
				SetSelectUi(null, false);
			}
			else
			{
				m_btnRetry.gameObject.SetActive(true);
				m_btnTitle.gameObject.SetActive(true);
				m_textPanel.gameObject.SetActive(true);
				SetSelectUi(m_defaultSelectUi, false);
			}

			m_imageCursor[0].gameObject.SetActive(false);
			m_imageCursor[1].gameObject.SetActive(false);

			// The message is chosen by the saved scenario progress; an empty result hides the text
			// object instead of showing a blank line.
			m_message.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetGameOverText(SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress);
			m_message.gameObject.SetActive(true);
			if (m_message.text.IsNullOrEmpty())
			{
				m_message.gameObject.SetActive(false);
			}

			PlayAnimationOpen();
		}

		//***********************************
		//システムウィンドウを閉じる
		//***********************************
		public void Close(float totalTime = 0.0f)
		{
		}

		/// <summary>
		/// Ignored while the window is inactive. Records choice 0, restarts the timer and plays the
		/// retry animation, after which Update counts toward pressedButton.
		/// </summary>
		private void OnBtnRetryClicked(UiSelectableController clickedUi)
		{
			if(!showing)
			{
				return;
			}

			m_isSelectButton = true;
			m_timer = 0.0f;
			selectIndex = 0;
			PlayAnimationSelectRetry();
		}

		/// <summary>
		/// Same as the retry handler, but records choice 1 and plays the title animation.
		/// </summary>
		private void OnBtnTitleClicked(UiSelectableController clickedUi)
		{
			if(!showing)
			{
				return;
			}

			m_isSelectButton = true;
			m_timer = 0.0f;
			selectIndex = 1;
			PlayAnimationSelectTitle();
		}


		//アニメーション再生
		//***********************************
		//開く 
		//***********************************
		private void PlayAnimationOpen()
		{
			string label = "UiGameOverWindow@open";
			// The same callback is passed for finish and cancel, so a cancelled open animation
			// still moves on to the cursor animation.
			animCtrl.Play(label, false, 0.0f, 1.0f, 0, null, OnFinishOrCancelOpen, OnFinishOrCancelOpen);
		}
		
		private void OnFinishOrCancelOpen()
		{
			PlayAnimationSelectCursor();
		}

		//***********************************
		//タイトルへ
		//***********************************
		private void PlayAnimationSelectTitle()
		{
			string label = "UiGameOverWindow@title";
			animCtrl.Play(label, false, 0.0f, 1.0f, 0, null, OnFinishOrCancelSelectTitle, OnFinishOrCancelSelectTitle);
		}
		
		private void OnFinishOrCancelSelectTitle()
		{
		}


		//***********************************
		//リトライ
		//***********************************
		private void PlayAnimationSelectRetry()
		{
			string label = "UiGameOverWindow@retry";
			animCtrl.Play(label, false, 0.0f, 1.0f, 0, null, OnFinishOrCancelSelectRetry, OnFinishOrCancelSelectRetry);
		}
		
		private void OnFinishOrCancelSelectRetry()
		{
		}


		//***********************************
		//カーソル
		//***********************************
		private void PlayAnimationSelectCursor()
		{
			string label = "UiGameOverWindow@casor";
			animCtrl.Play(label, false, 0.0f, 1.0f, 0, null, OnFinishOrCancelSelectCursor, OnFinishOrCancelSelectCursor);
		}
		
		private void OnFinishOrCancelSelectCursor()
		{
		}
	}
}
