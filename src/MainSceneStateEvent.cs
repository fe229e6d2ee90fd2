/*
 * Runs a script event frame by frame as a game state. Initialize starts the event from the
 * contacted object, the contacted collider or the stored event id, and Run handles
 * hold-to-fast-forward, the backlog button and the button help while the EventManager is running.
 * Once the event stops, Run walks a fixed chain of post-event steps: item notice, party refill,
 * party-out and party-in notices, BeforeMachinery, and party organization. Each step is a small
 * enum state machine kept in a field and returns true while it still needs frames. Uninitialize
 * writes back the saved time scale and picks the follow-up state from the game flow or sub-event
 * parameters.
 */
using UnityEngine;
using System.Collections.Generic;
using Garveto;

namespace Garveto
{
	public class MainSceneStateEvent : MainSceneState
	{
		/// <summary>
		/// Base time scale captured in Initialize; fast-forward multiplies it, and OnDeactivate,
		/// Uninitialize and every frame without fast-forward write it back.
		/// </summary>
		protected float m_timeScale = 1f;

		/// <summary>
		/// Hold time in seconds that turns on fast-forward.
		/// </summary>
		private const float TAP_SECONDS_SKIP = 2f;

		/// <summary>
		/// Seconds the screen button has been held without release, compared against
		/// TAP_SECONDS_SKIP.
		/// </summary>
		private float m_tapSeconds;

		/// <summary>
		/// Seconds the party-in notice ignores input.
		/// </summary>
		private const float WAIT_PARTY_IN_WINDOW = 2f;

		/// <summary>
		/// Timer shared by the party-in input lock and the BeforeMachinery wait; each resets it
		/// before counting.
		/// </summary>
		private float m_waitTime;

		/// <summary>
		/// The six step fields start at their enum's first member because they are not initialized,
		/// and nothing here resets them, so each step's opening action runs at most once per
		/// instance.
		/// </summary>
		private PartyOutCheck m_partyOutCheck;

		private PartyOutWindow m_partyOutWindow;

		private PartyInWindow m_partyInWindow;

		private PartyOrganizationWindow m_partyOrganizationWindow;

		private GetItemWindow m_getItemWindow;

		private BeforeMachinery m_beforeMachinery;

		/// <summary>
		/// Closing the minimap is the default; pass false to leave it as it is. Nothing is closed
		/// when the UiManager has no minimap window.
		/// </summary>
		public MainSceneStateEvent(bool isCloseMinimap = true)
		{
			if (isCloseMinimap && null != SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow.Close();
			}
		}

		public override void Initialize()
		{
			// The talk log is emptied before the event starts, so the backlog begins from this
			// event's text.
			SingletonMonoBehaviour<EventManager>.instance.TalkTextList.Clear();
			SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.EventStart);
			// Only one source starts the event, in priority order: contact object, then contact
			// collider, then a non-empty eventId. If none is set, nothing is started here.
			if (null != SingletonMonoBehaviour<EventManager>.instance.contactObject)
			{
				SingletonMonoBehaviour<EventManager>.instance.contactObject.Run();
			}
			else if (null != SingletonMonoBehaviour<EventManager>.instance.contactCollider)
			{
				SingletonMonoBehaviour<EventManager>.instance.contactCollider.Run();
			}
			else if (!SingletonMonoBehaviour<EventManager>.instance.eventId.IsNullOrEmpty())
			{
				SingletonMonoBehaviour<EventManager>.instance.Run(SingletonMonoBehaviour<EventManager>.instance.eventId);
			}
			// The scale in effect when the event starts becomes the base value that fast-forward
			// multiplies and that every exit path writes back.
			m_timeScale = SingletonMonoBehaviour<GameManager>.instance.timeScale;
			m_tapSeconds = 0f;
		}

		public override bool Run()
		{
			// Game over takes over only once the script has stopped. disableFlowEndProcess is
			// raised before the game over state is pushed, which keeps the post-event chain below
			// from running for this event.
			if (SingletonMonoBehaviour<GameManager>.instance.IsGameOver() && !SingletonMonoBehaviour<EventManager>.instance.isRunning)
			{
				SingletonMonoBehaviour<EventManager>.instance.disableFlowEndProcess = true;
				SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateGameOver(true, true));
				return false;
			}
			// The hold counter grows only while the screen button stays pressed; any frame without
			// the press starts it over from zero.
			if (SingletonMonoBehaviour<UiManager>.instance.uiScreenTap.isBtnScreenPressed)
			{
				// Each frame adds at most 2 seconds, so one long hitch alone can just reach the
				// 2-second threshold.
				m_tapSeconds += Mathf.Min(SingletonMonoBehaviour<GameManager>.instance.deltaTime, 2f);
			}
			else
			{
				m_tapSeconds = 0f;
			}
			// Fast-forward is on while the forward input is held or the screen has been held for 2
			// seconds, unless the event disables skipping. Example: a base scale of 1 and an
			// m_eventFastforwardSpeed of 3 give a timeScale of 3. At 60 frames per second, a
			// screen hold reaches the threshold after about 120 frames.
			if (!SingletonMonoBehaviour<EventManager>.instance.disableEventSkip && (SingletonMonoBehaviour<GameManager>.instance.isInputEventForward || m_tapSeconds >= TAP_SECONDS_SKIP))
			{
				SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.skip = true;
				SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.skip = true;
				SingletonMonoBehaviour<EventManager>.instance.isFastForward = true;
				if (null != SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow)
				{
					SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.skip = true;
				}
				SingletonMonoBehaviour<GameManager>.instance.timeScale = m_timeScale * SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_eventFastforwardSpeed;
			}
			else
			{
				// Every frame without the trigger clears all skip flags and writes back the base
				// scale, so releasing the input ends fast-forward on the next frame.
				SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.skip = false;
				SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.skip = false;
				SingletonMonoBehaviour<EventManager>.instance.isFastForward = false;
				if (null != SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow)
				{
					SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.skip = false;
				}
				SingletonMonoBehaviour<GameManager>.instance.timeScale = m_timeScale;
			}
			// After the script stops, the steps run in this order on every frame. The first step
			// that returns true ends the frame, so a later step starts only after every earlier
			// one has returned false.
			if (!SingletonMonoBehaviour<EventManager>.instance.isRunning)
			{
				if (!SingletonMonoBehaviour<EventManager>.instance.disableFlowEndProcess)
				{
					if (IsGetItemWindow())
					{
						return false;
					}
					if (IsPartyOutZeroCount())
					{
						return false;
					}
					// The || short-circuits, so the party-in notice waits until the party-out
					// notice returns false. Both notices are skipped when disablePartyInOutNotify
					// is set.
					if (!SingletonMonoBehaviour<EventManager>.instance.disablePartyInOutNotify && (IsShowPartyOutWindow() || IsShowPartyInWindow()))
					{
						return false;
					}
					if (IsBeforeMachinery())
					{
						return false;
					}
					if (IsShowPartyOrganizationWindow())
					{
						return false;
					}
				}
				// Reached only when no post-event step is holding, or when disableFlowEndProcess
				// skips them all.
				return true;
			}
			// Pages of the talk window still ahead of the current one. Example: fullTextListCount
			// 5 and textIndex 1 give 3. The clamp stops the count going negative when textIndex
			// runs past the end.
			int remainingPageCount = SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.fullTextListCount - SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.textIndex - 1;
			if (remainingPageCount < 0)
			{
				remainingPageCount = 0;
			}
			// The backlog is offered only when at least two log entries come before the pages
			// still ahead (6 entries with 3 ahead gives 3). One window must also be up and not
			// animating: a talk window whose text has started, or a narration window not in scroll
			// mode. Because && binds tighter than ||, these two window checks are alternatives.
			if (SingletonMonoBehaviour<EventManager>.instance.TalkTextList.Count - remainingPageCount >= 2 && (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.textStarted && SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing && !SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.playingWindowAnim || SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.showing && !SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.playingWindowAnim && !SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.scrollMode))
			{
				SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveBacklogButton(true);
				// The backlog state is pushed on top of this one, but not while the item select
				// window is up or while the talk window blocks closing by input.
				if (SingletonMonoBehaviour<UiManager>.instance.isInputBacklog && !SingletonMonoBehaviour<UiManager>.instance.uiItemSelectWindow.showing && !SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.isDisableCloseByInput)
				{
					SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEventBacklog());
				}
			}
			else
			{
				SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveBacklogButton(false);
			}
			if (!SingletonMonoBehaviour<EventManager>.instance.disableButtonHelp)
			{
				// TalkEvent is the default help. It drops to Event when fewer than two entries
				// come before the pages ahead, or when the talk window blocks closing. The window
				// checks that follow then override it, and the first match wins.
				UiButtonHelpWindow.Type type = UiButtonHelpWindow.Type.TalkEvent;
				if (SingletonMonoBehaviour<EventManager>.instance.TalkTextList.Count < 2 || SingletonMonoBehaviour<EventManager>.instance.TalkTextList.Count - (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.fullTextListCount - SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.textIndex - 1) < 2 || SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.isDisableCloseByInput)
				{
					type = UiButtonHelpWindow.Type.Event;
				}
				if (null != SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow && SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.showing)
				{
					type = SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.GetButtonHelpType();
				}
				else if (null != SingletonMonoBehaviour<UiManager>.instance.uiSaveLoadWindow && SingletonMonoBehaviour<UiManager>.instance.uiSaveLoadWindow.showing)
				{
					type = UiButtonHelpWindow.Type.SaveDataList;
				}
				else if (SingletonMonoBehaviour<UiManager>.instance.uiItemSelectWindow.showing)
				{
					type = UiButtonHelpWindow.Type.ItemSelect;
				}
				else if (SingletonMonoBehaviour<UiManager>.instance.uiTextInputWindow.showing)
				{
					type = UiButtonHelpWindow.Type.Invalid;
				}
				else if (null != SingletonMonoBehaviour<UiManager>.instance.uiMonumentWindow && SingletonMonoBehaviour<UiManager>.instance.uiMonumentWindow.showing)
				{
					if (SingletonMonoBehaviour<UiManager>.instance.uiMonumentWindow.isArtifactEnable)
					{
						type = UiButtonHelpWindow.Type.ArtifactDisable;
					}
					else
					{
						type = UiButtonHelpWindow.Type.ArtifactEnable;
					}
				}
				else if (null != SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow && SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.showing)
				{
					type = UiButtonHelpWindow.Type.Invalid;
				}
				else if (null != SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemResultWindow)
				{
					type = UiButtonHelpWindow.Type.Invalid;
				}
				else if (SingletonMonoBehaviour<EventManager>.instance.isRunningGenerate)
				{
					type = UiButtonHelpWindow.Type.Invalid;
				}
				else if (SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick)
				{
					type = UiButtonHelpWindow.Type.Event;
				}
				else if (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing)
				{
					// Only two talk types change the help: Normal with memory extraction, and
					// Select after the skip-last-page input. Any other type keeps the type chosen
					// above.
					switch (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showType)
					{
					case UiTalkWindow.Type.Normal:
						if (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.isMemoryExtraction)
						{
							type = UiButtonHelpWindow.Type.MemoryExtraction;
						}
						break;
					case UiTalkWindow.Type.Select:
						if (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.isInputedSkipLastPage)
						{
							type = UiButtonHelpWindow.Type.Invalid;
						}
						break;
					}
				}
				else if (SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing || SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.showing)
				{
					type = UiButtonHelpWindow.Type.Invalid;
				}
				else if (SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.showing && SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.scrollMode)
				{
					type = UiButtonHelpWindow.Type.Event;
				}
				// Invalid means no help, so the help window is closed instead of opened.
				if (type != UiButtonHelpWindow.Type.Invalid)
				{
					SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(type);
				}
				else
				{
					SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
				}
			}
			return false;
		}

		/// <summary>
		/// Writes back the base scale on deactivation so the fast-forward speed is not left in
		/// place; Run sets the scale again on every frame it runs.
		/// </summary>
		public override void OnDeactivate(int nextState)
		{
			SingletonMonoBehaviour<GameManager>.instance.timeScale = m_timeScale;
		}

		public override BaseState Uninitialize()
		{
			SingletonMonoBehaviour<EventManager>.instance.Uninitialize();
			SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.EventEnd);
			SingletonMonoBehaviour<GameManager>.instance.timeScale = m_timeScale;
			BaseState result = null;
			// The follow-up state comes from the running game flow parameters, falling back to the
			// sub-event parameters; when neither is set, the result is null.
			MstGameFlowData.Param param = SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam ?? SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam;
			if (param != null)
			{
				// A shop re-show restarts this state, and a selected shop talk hands the choice to
				// NextRequestFood. Otherwise the next event check runs with the EventEnd trigger
				// for the finished flow's id.
				if (SingletonMonoBehaviour<EventManager>.instance.IsReShopWindow())
				{
					result = new MainSceneStateEvent();
				}
				else if (SingletonMonoBehaviour<EventManager>.instance.isShopSelectedTalk)
				{
					result = SingletonMonoBehaviour<EventManager>.instance.NextRequestFood(param);
				}
				else
				{
					result = new MainSceneStateEventCheck(param.m_id, ExcelDefine.EventTrigger.EventEnd);
				}
			}
			return result;
		}

		public override int GetState()
		{
			return STATE_EVENT;
		}

		/// <summary>
		/// Refills the field party when the event has emptied it. Players still in the party and
		/// not on partyOutList are sorted by characterIndex in ascending order (3 and 1 become 1,
		/// 3). The first becomes the lead, swapped in for the current control character if there is
		/// one or created fresh otherwise. With nobody left, the first partyInList entry is
		/// created, if any. The step returns true until creatingCount falls to zero.
		/// </summary>
		private bool IsPartyOutZeroCount()
		{
			switch (m_partyOutCheck)
			{
			case PartyOutCheck.ZeroCheck:
				if (SingletonMonoBehaviour<EventManager>.instance.IsPartyOutInFieldPartyCountZero())
				{
					List<PlayerParameter> stayingPlayerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList.FindAll((PlayerParameter player) => player.isPartyIn && SingletonMonoBehaviour<EventManager>.instance.partyOutList.IndexOf(player.characterId) < 0);
					if (!stayingPlayerList.IsNullOrEmpty())
					{
						// Camera retargeting follows the event's disableEventEndResetCamera while
						// the party is rebuilt; CreateWait sets it back to false.
						SingletonMonoBehaviour<FieldPartyManager>.instance.disableSetCameraTarget = SingletonMonoBehaviour<EventManager>.instance.disableEventEndResetCamera;
						stayingPlayerList.Sort((PlayerParameter a, PlayerParameter b) => a.characterIndex - b.characterIndex);
						FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
						if (null != controlCharacter)
						{
							string uniqueId = controlCharacter.GetUniqueId();
							SingletonMonoBehaviour<CoroutineManager>.instance.StartIE(SingletonMonoBehaviour<FieldPartyManager>.instance.Organization(uniqueId, stayingPlayerList[0].characterId));
						}
						else
						{
							SingletonMonoBehaviour<CoroutineManager>.instance.StartIE(SingletonMonoBehaviour<FieldPartyManager>.instance.Create(stayingPlayerList[0].characterId));
						}
					}
					else
					{
						SingletonMonoBehaviour<FieldPartyManager>.instance.disableSetCameraTarget = SingletonMonoBehaviour<EventManager>.instance.disableEventEndResetCamera;
						if (!SingletonMonoBehaviour<EventManager>.instance.partyInList.IsNullOrEmpty())
						{
							SingletonMonoBehaviour<CoroutineManager>.instance.StartIE(SingletonMonoBehaviour<FieldPartyManager>.instance.Create(SingletonMonoBehaviour<EventManager>.instance.partyInList[0]));
						}
					}
					m_partyOutCheck = PartyOutCheck.CreateWait;
					return true;
				}
				// No refill is needed, so the step finishes and returns false in the same frame,
				// letting the next step run at once.
				m_partyOutCheck = PartyOutCheck.Finish;
				break;
			case PartyOutCheck.CreateWait:
				if (SingletonMonoBehaviour<FieldPartyManager>.instance.creatingCount > 0)
				{
					return true;
				}
				SingletonMonoBehaviour<FieldPartyManager>.instance.disableSetCameraTarget = false;
				m_partyOutCheck = PartyOutCheck.Finish;
				break;
			}
			return false;
		}

		/// <summary>
		/// Opens the party-out notice once and returns true until the system window closes. With a
		/// null or empty partyOutList it returns false and leaves its state unchanged; after Finish
		/// it always returns false.
		/// </summary>
		private bool IsShowPartyOutWindow()
		{
			if (SingletonMonoBehaviour<EventManager>.instance.partyOutList != null && SingletonMonoBehaviour<EventManager>.instance.partyOutList.Count > 0)
			{
				switch (m_partyOutWindow)
				{
				case PartyOutWindow.PartyOut:
				{
					List<string> fixedText = UiCommon.GetPartyOutText(SingletonMonoBehaviour<EventManager>.instance.partyOutList);
					SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(fixedText);
					m_partyOutWindow = PartyOutWindow.PartyOutWindowWait;
					break;
				}
				case PartyOutWindow.PartyOutWindowWait:
					if (!SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing)
					{
						m_partyOutWindow = PartyOutWindow.Finish;
						return false;
					}
					break;
				default:
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Follows the same flow as the party-out notice, with one extra stage. The window ignores
		/// input until WAIT_PARTY_IN_WINDOW seconds of deltaTime have built up; then input is
		/// restored and the step waits for the window to close.
		/// </summary>
		private bool IsShowPartyInWindow()
		{
			if (SingletonMonoBehaviour<EventManager>.instance.partyInList != null && SingletonMonoBehaviour<EventManager>.instance.partyInList.Count > 0)
			{
				switch (m_partyInWindow)
				{
				case PartyInWindow.PartyIn:
				{
					List<string> fixedText = UiCommon.GetPartyInText(SingletonMonoBehaviour<EventManager>.instance.partyInList);
					SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.disableInput = true;
					SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(fixedText);
					m_partyInWindow = PartyInWindow.WaitDisableInput;
					// m_waitTime is also used by IsBeforeMachinery. The two never count at once,
					// because Run stops at the first step that returns true and this step comes
					// earlier.
					m_waitTime = 0f;
					break;
				}
				case PartyInWindow.WaitDisableInput:
					m_waitTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
					if (m_waitTime >= WAIT_PARTY_IN_WINDOW)
					{
						SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.disableInput = false;
						m_partyInWindow = PartyInWindow.PartyInWindowWait;
					}
					break;
				case PartyInWindow.PartyInWindowWait:
					if (!SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing)
					{
						m_partyInWindow = PartyInWindow.Finish;
						return false;
					}
					break;
				default:
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Opens the camp party menu when the event ends with a fixed party, then holds until that
		/// menu is closed and FieldPartyManager's fade is over. If the party is not fixed, the
		/// state stays Open, so the check repeats on each later call.
		/// </summary>
		private bool IsShowPartyOrganizationWindow()
		{
			switch (m_partyOrganizationWindow)
			{
			case PartyOrganizationWindow.Open:
				if (SingletonMonoBehaviour<EventManager>.instance.IsEventEndFixedParty())
				{
					SingletonMonoBehaviour<EventManager>.instance.GameFlowPartyInOut();
					SingletonMonoBehaviour<EventManager>.instance.disablePartyInOut = true;
					SingletonMonoBehaviour<FieldPartyManager>.instance.disableSetCameraTarget = SingletonMonoBehaviour<EventManager>.instance.disableEventEndResetCamera;
					SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateCamp(UiCampMenuWindow.Menu.Party, false));
					m_partyOrganizationWindow = PartyOrganizationWindow.CloseWait;
					return true;
				}
				break;
			case PartyOrganizationWindow.CloseWait:
				if (SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.showing || SingletonMonoBehaviour<FieldPartyManager>.instance.IsFadeAlpha())
				{
					return true;
				}
				m_partyOrganizationWindow = PartyOrganizationWindow.Finish;
				SingletonMonoBehaviour<FieldPartyManager>.instance.disableSetCameraTarget = false;
				break;
			}
			return false;
		}

		/// <summary>
		/// Shows every item the event handed out in one system window: presentId first, then each
		/// extraction id, all flagged true. Example: one presentId and two extraction ids give
		/// three entries and three true flags. With nothing to show, the step finishes in the same
		/// frame. When disableGetItemNotify is set, it returns false without changing state.
		/// </summary>
		private bool IsGetItemWindow()
		{
			if (!SingletonMonoBehaviour<EventManager>.instance.disableGetItemNotify)
			{
				switch (m_getItemWindow)
				{
				case GetItemWindow.GetItem:
				{
					string presentId = SingletonMonoBehaviour<EventManager>.instance.presentId;
					List<string> extractionPresentIdList = SingletonMonoBehaviour<EventManager>.instance.extractionPresentIdList;
					List<string> presentIdList = new List<string>();
					List<bool> getEnableList = new List<bool>();
					if (!presentId.IsNullOrEmpty())
					{
						presentIdList.Add(presentId);
						getEnableList.Add(true);
					}
					if (!extractionPresentIdList.IsNullOrEmpty())
					{
						for (int i = 0; i < extractionPresentIdList.Count; i++)
						{
							presentIdList.Add(extractionPresentIdList[i]);
							getEnableList.Add(true);
						}
					}
					if (!presentIdList.IsNullOrEmpty())
					{
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.GET_ITEM);
						SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(presentIdList, getEnableList);
						m_getItemWindow = GetItemWindow.GetItemWindowWait;
						return true;
					}
					m_getItemWindow = GetItemWindow.Finish;
					break;
				}
				case GetItemWindow.GetItemWindowWait:
					if (SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing)
					{
						return true;
					}
					m_getItemWindow = GetItemWindow.Finish;
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// When the next event is a battle, SetBeforeMachineryState is applied. With a fixed party,
		/// the step then holds Run while accumulated deltaTime stays at or below 1 second, so
		/// roughly one second plus a frame. Otherwise it finishes at once.
		/// </summary>
		private bool IsBeforeMachinery()
		{
			switch (m_beforeMachinery)
			{
			case BeforeMachinery.SetMachinery:
				if (SingletonMonoBehaviour<EventManager>.instance.IsNextEventBattle())
				{
					SingletonMonoBehaviour<EventManager>.instance.SetBeforeMachineryState();
					if (SingletonMonoBehaviour<EventManager>.instance.IsEventEndFixedParty())
					{
						m_beforeMachinery = BeforeMachinery.ChangeWait;
						m_waitTime = 0f;
						return true;
					}
				}
				m_beforeMachinery = BeforeMachinery.Finish;
				break;
			case BeforeMachinery.ChangeWait:
				m_waitTime += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
				if (m_waitTime <= 1f)
				{
					return true;
				}
				m_beforeMachinery = BeforeMachinery.Finish;
				break;
			}
			return false;
		}

		private enum BeforeMachinery
		{
			SetMachinery,
			ChangeWait,
			Finish
		}

		private enum GetItemWindow
		{
			GetItem,
			GetItemWindowWait,
			Finish
		}

		/// <summary>
		/// WaitDisableInput is the input-lock stage that only the party-in notice has, between
		/// opening the window and waiting for it to close.
		/// </summary>
		private enum PartyInWindow
		{
			PartyIn,
			WaitDisableInput,
			PartyInWindowWait,
			Finish
		}

		private enum PartyOrganizationWindow
		{
			Open,
			CloseWait,
			Finish
		}

		private enum PartyOutCheck
		{
			ZeroCheck,
			CreateWait,
			Finish
		}

		private enum PartyOutWindow
		{
			PartyOut,
			PartyOutWindowWait,
			Finish
		}
	}
}
