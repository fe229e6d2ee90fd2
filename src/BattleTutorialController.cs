/*
 * Pauses a battle to show either a one-off system message or a keyed tutorial window, then resumes
 * the battle once the window closes or a skip is requested. The public Check methods read a
 * per-tutorial progress value from GameManager. When that value matches a stage, StartTutorial
 * pauses the battle, advances the stored value by one and starts TutorialCoroutine. The callers
 * and the running coroutines share three fields. m_nowTutorialId makes overlapping tutorials run
 * one after another, and m_isSkip lets Uninitialize end whichever window is being waited on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class BattleTutorialController : BaseMonoBehaviour
	{
		private bool m_isTutorial;

		/// <summary>
		/// Id of the tutorial whose window is open or being opened, and null between tutorials.
		/// While it is non-empty, a newly started TutorialCoroutine waits until it is cleared.
		/// </summary>
		private string m_nowTutorialId;

		/// <summary>
		/// Ends the current wait loop early; each coroutine clears it again after closing its
		/// window and resuming the battle.
		/// </summary>
		private bool m_isSkip;

		public bool isTutorial
		{
			get
			{
				return this.m_isTutorial;
			}
		}

		public void Initialize()
		{
			this.m_isTutorial = false;
			this.m_isSkip = false;
		}

		/// <summary>
		/// Only requests a skip when a message or tutorial is running; the waiting coroutine itself
		/// closes the window and resumes on its next check.
		/// </summary>
		public void Uninitialize()
		{
			if (this.isTutorial)
			{
				this.m_isSkip = true;
			}
		}

		public void ShowSystemMessageFromKey(string msgTextKey, int playSe = -1)
		{
			if (OtherExtension.IsNullOrEmpty(msgTextKey))
			{
				return;
			}
			// Resolves the key through master data, and the resulting text then passes the same
			// null/empty guard in ShowSystemMessage.
			this.ShowSystemMessage(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(msgTextKey, false), playSe);
		}

		public void ShowSystemMessage(string msgText, int playSe = -1)
		{
			if (OtherExtension.IsNullOrEmpty(msgText))
			{
				return;
			}
			// A negative playSe, including the default -1, plays no sound.
			if (playSe >= 0)
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(playSe);
			}
			// Pausing here rather than inside the coroutine stops the battle in the same frame;
			// the coroutine's Resume balances this Pause.
			SingletonMonoBehaviour<PauseManager>.instance.Pause(PauseFlag.Battle);
			this.m_isTutorial = true;
			base.StartCoroutine(this.ShowSystemMessageCoroutine(msgText));
		}

		private IEnumerator ShowSystemMessageCoroutine(string msgText)
		{
			SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(msgText);
			// Holds until the player closes the window or a skip is requested.
			yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing && !this.m_isSkip);
			SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Close();
			this.m_isTutorial = false;
			this.m_isSkip = false;
			SingletonMonoBehaviour<PauseManager>.instance.Resume(PauseFlag.Battle);
			yield break;
		}

		private void StartTutorial(EventValue targetEventValue, int nowEventValue, string tutorialId)
		{
			SingletonMonoBehaviour<PauseManager>.instance.Pause(PauseFlag.Battle);
			// Only these three tutorials reset the battle UI state before showing.
			if (targetEventValue == EventValue.TUTORIAL_BATTLE_MIN || targetEventValue == EventValue.TUTORIAL_BATTLE_SETSUNA || targetEventValue == EventValue.TUTORIAL_BATTLE_ARTIFACT)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ResetBattleUiState();
			}
			// Stores the next stage before the window appears, so a repeated check with the same
			// value cannot start this stage again. Example: TUTORIAL_BATTLE_MIN at 0 becomes 1, so
			// a later CheckBaseTutorial(1) shows TUT_0102.
			SingletonMonoBehaviour<GameManager>.instance.SetTutorialValue(targetEventValue, nowEventValue + 1);
			this.m_isTutorial = true;
			base.StartCoroutine(this.TutorialCoroutine(targetEventValue, tutorialId));
		}

		private IEnumerator TutorialCoroutine(EventValue targetEventValue, string tutorialId)
		{
			// If another tutorial still holds m_nowTutorialId, this one waits for it. That
			// tutorial's ending resumes the battle and clears m_isTutorial, so both are set again
			// here.
			if (!OtherExtension.IsNullOrEmpty(this.m_nowTutorialId))
			{
				yield return new WaitWhile(() => !OtherExtension.IsNullOrEmpty(this.m_nowTutorialId));
				SingletonMonoBehaviour<PauseManager>.instance.Pause(PauseFlag.Battle);
				this.m_isTutorial = true;
			}
			this.m_nowTutorialId = tutorialId;
			if (!OtherExtension.IsNullOrEmpty(tutorialId))
			{
				// Creates the window on first use and yields its creation routine; later tutorials
				// reopen the existing window.
				if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow == null)
				{
					yield return SingletonMonoBehaviour<UiManager>.instance.CreateTutorialWindow(tutorialId, false, true, null, true);
				}
				else
				{
					SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.Open(tutorialId, false, true, null, true);
				}
				// Also stops waiting if the window object has been destroyed.
				yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow != null && SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.showing && !this.m_isSkip);
			}
			if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow != null)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.Close();
			}
			// Clearing the id releases any tutorial queued at the wait above.
			this.m_nowTutorialId = null;
			this.m_isTutorial = false;
			this.m_isSkip = false;
			SingletonMonoBehaviour<PauseManager>.instance.Resume(PauseFlag.Battle);
			yield break;
		}

		public bool CheckBaseTutorial(int checkValue)
		{
			int tutorialValue = SingletonMonoBehaviour<GameManager>.instance.GetTutorialValue(EventValue.TUTORIAL_BATTLE_MIN);
			// Stage 0 starts only if the battle list holds an active player character. Otherwise
			// the method returns false without advancing, so a later call can try again.
			if (tutorialValue == checkValue && tutorialValue == 0)
			{
				using (List<BattleCharacter>.Enumerator enumerator = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						BattleCharacter battleCharacter = enumerator.Current;
						if (battleCharacter.isPlayer && battleCharacter.isActive)
						{
							this.StartTutorial(EventValue.TUTORIAL_BATTLE_MIN, tutorialValue, "TUT_0101");
							return true;
						}
					}
					return false;
				}
			}

			// Stage 1 starts with no further condition once the stored value equals checkValue.
			if (tutorialValue == checkValue && tutorialValue == 1)
			{
				this.StartTutorial(EventValue.TUTORIAL_BATTLE_MIN, tutorialValue, "TUT_0102");
				return true;
			}

			return false;
		}

		public bool CheckSetsunaTutorial(int checkValue)
		{
			int tutorialValue = SingletonMonoBehaviour<GameManager>.instance.GetTutorialValue(EventValue.TUTORIAL_BATTLE_SETSUNA);
			if (tutorialValue == checkValue && tutorialValue == 0)
			{
				this.StartTutorial(EventValue.TUTORIAL_BATTLE_SETSUNA, tutorialValue, "TUT_0103");
				return true;
			}
			if (tutorialValue == checkValue && tutorialValue == 1)
			{
				this.StartTutorial(EventValue.TUTORIAL_BATTLE_SETSUNA, tutorialValue, "TUT_0104");
				return true;
			}
			return false;
		}

		/// <summary>
		/// Starts only while the stored value is 0; StartTutorial then stores 1, so later calls
		/// return false.
		/// </summary>
		public bool CheckEscapeTutorial()
		{
			int tutorialValue = SingletonMonoBehaviour<GameManager>.instance.GetTutorialValue(EventValue.TUTORIAL_BATTLE_ESCAPE);
			if (tutorialValue == 0)
			{
				this.StartTutorial(EventValue.TUTORIAL_BATTLE_ESCAPE, tutorialValue, "TUT_0105");
				return true;
			}
			return false;
		}

		public bool CheckSublimationTutorial()
		{
			int tutorialValue = SingletonMonoBehaviour<GameManager>.instance.GetTutorialValue(EventValue.TUTORIAL_BATTLE_SUBLIMATION);
			if (tutorialValue == 0)
			{
				this.StartTutorial(EventValue.TUTORIAL_BATTLE_SUBLIMATION, tutorialValue, "TUT_0106");
				return true;
			}
			return false;
		}

		public bool CheckArtifactTutorial()
		{
			int tutorialValue = SingletonMonoBehaviour<GameManager>.instance.GetTutorialValue(EventValue.TUTORIAL_BATTLE_ARTIFACT);
			if (tutorialValue == 0)
			{
				this.StartTutorial(EventValue.TUTORIAL_BATTLE_ARTIFACT, tutorialValue, "TUT_0107");
				return true;
			}
			return false;
		}

		public bool CheckLevelMaxTutorial()
		{
			int tutorialValue = SingletonMonoBehaviour<GameManager>.instance.GetTutorialValue(EventValue.TUTORIAL_BATTLE_LV_MAX);
			if (tutorialValue == 0)
			{
				this.StartTutorial(EventValue.TUTORIAL_BATTLE_LV_MAX, tutorialValue, "TUT_0108");
				return true;
			}
			return false;
		}

		/// <summary>
		/// Two stages: value 0 shows TUT_0121 and value 1 shows TUT_0001; from 2 on the method
		/// returns false.
		/// </summary>
		public bool CheckOriginalCommandTutorial()
		{
			int tutorialValue = SingletonMonoBehaviour<GameManager>.instance.GetTutorialValue(EventValue.TUTORIAL_BATTLE_ORIGINAL_COMMDAD);
			if (tutorialValue == 0)
			{
				this.StartTutorial(EventValue.TUTORIAL_BATTLE_ORIGINAL_COMMDAD, tutorialValue, "TUT_0121");
				return true;
			}
			if (tutorialValue == 1)
			{
				this.StartTutorial(EventValue.TUTORIAL_BATTLE_ORIGINAL_COMMDAD, tutorialValue, "TUT_0001");
				return true;
			}
			return false;
		}
	}
}
