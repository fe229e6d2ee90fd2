/*
 * Lets the player page back through the text logged during the current event. Initialize hides the
 * button help, skill button and energy window, takes the EventManager's talk text list and works
 * out the newest entry that may be shown. Run moves between entries with L1 and R1 and leaves on
 * Cross. OpenWindow redraws the chosen entry in the talk or narration window, hiding the other
 * kind when the entry type changes.
 */
using UnityEngine;
using System.Collections.Generic;
using Garveto;

namespace Garveto
{
	public class MainSceneStateEventBacklog : MainSceneState
	{
		private List<EventManager.TalkTextData> m_textDataList;

		private int m_logMaxPage;

		private int m_logIndex;

		private int m_logIndexPre;

		public override void Initialize()
		{
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
			SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveMachinerySkillButton(false);
			SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Close();
			m_textDataList = SingletonMonoBehaviour<EventManager>.instance.TalkTextList;
			if (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing)
			{
				// Entries for the window's current page and the pages still ahead are excluded.
				// Example: 10 entries, fullTextListCount 4 and textIndex 1 give 10 - 1 - 3 = 6.
				m_logMaxPage = m_textDataList.Count - 1 - (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.fullTextListCount - SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.textIndex);
			}
			else if (SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.showing)
			{
				m_logMaxPage = m_textDataList.Count - 1 - (SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.fullTextListCount - SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.textIndex);
			}
			// The clamp applies when textIndex runs past fullTextListCount. If neither window is
			// showing, m_logMaxPage keeps its previous value, which is 0 on a new instance.
			if (m_logMaxPage >= m_textDataList.Count)
			{
				m_logMaxPage = m_textDataList.Count - 1;
			}
			m_logIndex = m_logMaxPage;
			// m_logIndexPre starts one past the newest entry, 7 in the example above. The first
			// OpenWindow compares against that entry's type and hides its window kind if the types
			// differ.
			m_logIndexPre = m_logIndex + 1;
			OpenWindow();
		}

		public override bool Run()
		{
			if (SingletonMonoBehaviour<GameManager>.instance.IsGameOver())
			{
				SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateGameOver(true, true));
				return false;
			}
			// Paging stops at either end without a redraw; m_logIndexPre is still updated and then
			// equals m_logIndex.
			if (SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.L1))
			{
				m_logIndexPre = m_logIndex;
				m_logIndex--;
				if (m_logIndex < 0)
				{
					m_logIndex = 0;
				}
				else
				{
					OpenWindow();
				}
			}
			else if (SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.R1))
			{
				m_logIndexPre = m_logIndex;
				m_logIndex++;
				if (m_logIndex > m_logMaxPage)
				{
					m_logIndex = m_logMaxPage;
				}
				else
				{
					OpenWindow();
				}
			}
			else if (SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.Cross))
			{
				// Both windows leave backlog mode whichever one was in use, and Run returns true.
				SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.BacklogClose();
				SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.BacklogClose();
				return true;
			}
			// The backlog help is opened again on every frame that stays in this state.
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.BackLog);
			return false;
		}

		public override BaseState Uninitialize()
		{
			return null;
		}

		public override int GetState()
		{
			return 16;
		}

		/// <summary>
		/// Draws the entry at m_logIndex. When the previous entry used the other window type, that
		/// window's backlog view is hidden first.
		/// </summary>
		private void OpenWindow()
		{
			EventManager.TalkTextData talkTextData = m_textDataList[m_logIndex];
			EventManager.TalkTextData talkTextData2 = m_textDataList[m_logIndexPre];
			if (talkTextData2.m_type != talkTextData.m_type)
			{
				switch (talkTextData2.m_type)
				{
				case EventManager.EventWindowType.TalkWindow:
					SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.SetTalkObjectActive(false);
					SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.SetBacklogActive(false);
					break;
				case EventManager.EventWindowType.Narration:
					SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.BacklogInvisible();
					break;
				}
			}
			switch (talkTextData.m_type)
			{
			case EventManager.EventWindowType.TalkWindow:
				// Entries with m_isUseAchor also pass their stored anchor; the others use the
				// overload without one.
				if (talkTextData.m_isUseAchor)
				{
					SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.OpenBacklog(talkTextData.m_text, talkTextData.m_talkerName, talkTextData.m_anchor, talkTextData.m_talkerPos, talkTextData.m_talkerHeight);
				}
				else
				{
					SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.OpenBacklog(talkTextData.m_text, talkTextData.m_talkerName, talkTextData.m_talkerPos, talkTextData.m_talkerHeight);
				}
				break;
			case EventManager.EventWindowType.Narration:
				SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.BacklogOpen(talkTextData.m_text, talkTextData.m_narrationAnchor, talkTextData.m_backgroundColor, talkTextData.m_backTextureName);
				break;
			}
		}
	}
}
