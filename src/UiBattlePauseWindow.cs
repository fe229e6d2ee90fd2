/*
 * Battle pause screen that pauses battle, sound effects and voices while open, and restores them
 * on close. It shows the character page in one of two variants chosen by the saved language, or
 * the field artifact page. L1 and R1 switch between the character page and the field page, and
 * Start closes the screen. Open and Close call the same managers in reverse order, so each pause
 * is matched by a resume.
 */
using System;
using UnityEngine;

namespace Garveto
{
	public class UiBattlePauseWindow : UiBaseWindow
	{
		[SerializeField]
		[Header("UiBattlePauseWindow")]
		private UiPauseController m_pauseCtrl;
		[SerializeField]
		private UiSelectableController m_btnClose;
		[SerializeField]
		private UiSelectableController m_btnPageChange;
		[SerializeField]
		private UiBattlePauseCharacterPageWindow m_charaPageWindowJapanese;
		[SerializeField]
		private UiBattlePauseCharacterPageWindow m_charaPageWindowOther;
		[SerializeField]
		private UiBattlePauseFieldPageWindow m_fieldPageWindow;

		/// <summary>
		/// 表示切替.
		/// </summary>
		public override bool showing
		{
			get { return gameObject.activeSelf; }
		}

		protected override void Awake()
		{
			base.Awake();
			// This window's pause controller ignores the Battle pause flag that Open sets, so the
			// pause screen itself keeps running.
			m_pauseCtrl.SetIgnorePauseFlag(PauseFlag.Battle);

			// Start acts as the close button; L1 and R1 both act as the page-change button.
			AddInputToClickUi(KeyConfig.Start, m_btnClose);
			AddInputToClickUi(KeyConfig.L1, m_btnPageChange);
			AddInputToClickUi(KeyConfig.R1, m_btnPageChange);

			AddClickUiAction(m_btnClose, OnBtnCloseClicked);
			AddClickUiAction(m_btnPageChange, OnBtnPageChangeClicked);

			SetActive(false);
		}

		/// <summary>
		/// 開く.
		/// </summary>
		public void Open()
		{
			// Sound effects and voices are paused along with the battle, and Close resumes all
			// three.
			SingletonMonoBehaviour<SoundManager>.instance.PauseSe();
			SingletonMonoBehaviour<SoundManager>.instance.PauseVoice();
			SingletonMonoBehaviour<PauseManager>.instance.Pause(PauseFlag.Battle);
			// Japanese uses its own character page variant; the other variant is closed so only
			// one is showing.
			if (SingletonMonoBehaviour<SaveDataManager>.instance.GetLanguage() == Language.Japanese) {
				m_charaPageWindowOther.Close();
				m_charaPageWindowJapanese.Open();
			} else {
				m_charaPageWindowJapanese.Close();
				m_charaPageWindowOther.Open();
			}
			// The screen always opens on the character page.
			m_fieldPageWindow.Close();

			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.BattlePause);
			SetActive(true);
		}

		/// <summary>
		/// 閉じる.
		/// </summary>
		public void Close()
		{
			m_charaPageWindowJapanese.Close();
			m_charaPageWindowOther.Close();
			m_fieldPageWindow.Close();
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
			// Resume uses the same flag passed to Pause in Open.
			SingletonMonoBehaviour<PauseManager>.instance.Resume(PauseFlag.Battle);
			SingletonMonoBehaviour<SoundManager>.instance.UnPauseSe();
			SingletonMonoBehaviour<SoundManager>.instance.UnPauseVoice();
			SetActive(false);
		}

		/// <summary>
		/// 閉じるボタン押下時の処理.
		/// </summary>
		/// <param name="clickedUi">クリックしたUI.</param>
		private void OnBtnCloseClicked(UiSelectableController clickedUi)
		{
			// Ignores the Start input while the screen is already hidden.
			if (!showing) { return; }
			Close();
		}

		/// <summary>
		/// アーティファクト情報画面表示ボタン押下時の処理.
		/// </summary>
		/// <param name="clickedUi">クリックしたUI.</param>
		private void OnBtnPageChangeClicked(UiSelectableController clickedUi)
		{
			// Page switching does nothing while save event value 2012 is 0 or below.
			if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2012) <= 0) {
				return;
			}
			// Any showing character page toggles to the field page; otherwise the
			// language-matching character page opens.
			if (m_charaPageWindowJapanese.showing || m_charaPageWindowOther.showing) {
				m_charaPageWindowJapanese.Close();
				m_charaPageWindowOther.Close();
				m_fieldPageWindow.Open();
			} else {
				m_fieldPageWindow.Close();
				if (SingletonMonoBehaviour<SaveDataManager>.instance.GetLanguage() == Language.Japanese) {
					m_charaPageWindowJapanese.Open();
				} else {
					m_charaPageWindowOther.Open();
				}
			}
		}
	}
}
