/*
 * Lists one player's voice records in a paged scroll list that wraps at its ends, and plays the
 * chosen line when a row is clicked. Open looks the player up in the record window's player list,
 * sizes the scroll view from that player's voice list and selects the first row. Update handles
 * wrap, page jumps and marking a row browsed once the cursor leaves it. A click loads the player's
 * cue sheet at most once, tracked in a name list shared with the record window, before playing.
 * Close stops the voice, marks the last selection, drops the player and runs the stored callback.
 */
using System;
using UnityEngine;

namespace Garveto
{
	public class UiRecordWindowVoice : UiBaseWindow
	{
		[SerializeField]
		private UiInfiniteScrollItemBase m_scrollItemBase;

		[SerializeField]
		private UiRecordWindow m_uiRecordWindow;

		[SerializeField]
		private UiAutoScrollToSelectedItem m_uiAutoScrollToSelectedItem;

		/// <summary>
		/// Set by Open and cleared by Close. Update, the click handler and UpdateBrowsed read its
		/// voice list, so they depend on it being set while the window is shown.
		/// </summary>
		private UiRecordWindow.PlayerInfo m_playerInfo;

		private Action m_onClose;

		private string m_selectingId;

		/// <summary>
		/// Row selected at the end of the last frame, or -1. UpdateBrowsed marks this row when the
		/// cursor leaves it.
		/// </summary>
		private int m_selectedIndex = -1;

		public override bool showing
		{
			get
			{
				return gameObject.activeSelf;
			}
		}

		public UiRecordWindow.PlayerInfo playerInfo
		{
			get
			{
				return m_playerInfo;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
			this.SetScrollItemClickUiAction(OnBtnListItemClicked);
		}

		protected override void Update()
		{
			UiSelectableController selectingUiPrev = selectingUi;
			base.Update();
			if (selectingUi != null)
			{
				UiRecordVoiceListItem uiRecordVoiceListItem = selectingUi.m_parentScrollItem as UiRecordVoiceListItem;
				if (uiRecordVoiceListItem != null)
				{
					string id = m_playerInfo.m_voiceList[uiRecordVoiceListItem.index].m_id;
					if (id != m_selectingId)
					{
						m_selectingId = id;
					}
				}
			}
			// With the selection left unchanged by base navigation and at least two rows, a down
			// press jumps to row 0 and an up press jumps to the last row.
			if (selectingUiPrev == selectingUi && m_playerInfo.m_voiceList.Count > 1)
			{
				if (this.inputDown)
				{
					this.m_infiniteScrollView.Scroll(0, true);
					UiRecordVoiceListItem firstListItem = this.m_infiniteScrollView.GetScrollItem(0) as UiRecordVoiceListItem;
					if (firstListItem != null)
					{
						SetSelectUi(firstListItem.m_selectUis[0], true);
					}
				}
				else if (this.inputUp)
				{
					int lastIndex = m_playerInfo.m_voiceList.Count - 1;
					this.m_infiniteScrollView.Scroll(lastIndex, true);
					UiRecordVoiceListItem lastListItem = this.m_infiniteScrollView.GetScrollItem(lastIndex) as UiRecordVoiceListItem;
					if (lastListItem != null)
					{
						SetSelectUi(lastListItem.m_selectUis[0], true);
					}
				}
				if (this.inputR2 || this.repeatR2)
				{
					int nextPageIndex = selectingUi.m_parentScrollItem.index;
					nextPageIndex += this.m_infiniteScrollView.displayItemNum;
					// Clamped to the last row. Row 5, with 8 rows shown and 10 in total, gives
					// min(13, 9) = 9.
					nextPageIndex = Mathf.Min(nextPageIndex, this.m_infiniteScrollView.itemMaxCount - 1);
					this.m_infiniteScrollView.Scroll(nextPageIndex, true);
					this.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(nextPageIndex).m_selectUis[0], true);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
				}
				else if (this.inputL2 || this.repeatL2)
				{
					int prevPageIndex = selectingUi.m_parentScrollItem.index;
					prevPageIndex -= this.m_infiniteScrollView.displayItemNum;
					prevPageIndex = Mathf.Max(prevPageIndex, 0);
					this.m_infiniteScrollView.Scroll(prevPageIndex, true);
					this.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(prevPageIndex).m_selectUis[0], true);
					m_uiAutoScrollToSelectedItem.ForceSetScrollToSelected();
				}
			}
			if (selectingUi == null || m_selectedIndex != selectingUi.m_parentScrollItem.index)
			{
				UpdateBrowsed();
			}
			m_selectedIndex = (selectingUi ? selectingUi.m_parentScrollItem.index : (-1));
		}

		private void OnBtnListItemClicked(UiSelectableController clickedUi)
		{
			UiRecordVoiceListItem uiRecordVoiceListItem = clickedUi.m_parentScrollItem as UiRecordVoiceListItem;
			if (uiRecordVoiceListItem == null)
			{
				return;
			}
			// The voice name field is picked by the player id. An id that matches no case leaves
			// the name empty.
			MstRecordVoiceData.Param param = m_playerInfo.m_voiceList[uiRecordVoiceListItem.index].m_param;
			string voiceName = string.Empty;
			switch (m_playerInfo.m_id)
			{
			case "CP_0001":
				voiceName = param.m_cp_0001_VoiceName;
				break;
			case "CP_0002":
				voiceName = param.m_cp_0002_VoiceName;
				break;
			case "CP_0003":
				voiceName = param.m_cp_0003_VoiceName;
				break;
			case "CP_0004":
				voiceName = param.m_cp_0004_VoiceName;
				break;
			case "CP_0005":
				voiceName = param.m_cp_0005_VoiceName;
				break;
			case "CP_0006":
				voiceName = param.m_cp_0006_VoiceName;
				break;
			case "CP_0007":
				voiceName = param.m_cp_0007_VoiceName;
				break;
			case "CP_0008":
				voiceName = param.m_cp_0008_VoiceName;
				break;
			case "CP_0009":
				voiceName = param.m_cp_0009_VoiceName;
				break;
			}
			// The cue sheet is added only if it is not yet on the record window's shared list, so
			// repeated clicks or reopening the window do not add it twice.
			if (!m_uiRecordWindow.addedVoiceQueSheetNameList.Contains(m_playerInfo.m_voiceQueName))
			{
				SingletonMonoBehaviour<SoundManager>.instance.AddSeCueSheet(m_playerInfo.m_voiceQueName);
				m_uiRecordWindow.addedVoiceQueSheetNameList.Add(m_playerInfo.m_voiceQueName);
			}
			// Plays on slot 0, the same slot that Close stops.
			SingletonMonoBehaviour<SoundManager>.instance.PlayVoice(0, m_playerInfo.m_voiceQueName, voiceName);
		}

		public void Open(string characterId, Action onClose = null)
		{
			if (!showing)
			{
				// An unknown character id leaves the window hidden and does not store onClose.
				UiRecordWindow.PlayerInfo playerInfo = m_uiRecordWindow.playerInfoList.Find((UiRecordWindow.PlayerInfo x) => x.m_id == characterId);
				if (playerInfo != null)
				{
					EnableUpdateEvent();
					m_playerInfo = playerInfo;
					SetActive(true);
					InitializeScrollView();
					m_selectedIndex = -1;
					m_selectingId = string.Empty;
					m_uiRecordWindow.CloseDetail();
					m_uiRecordWindow.CloseDetailLarge();
					m_onClose = onClose;
				}
			}
		}

		public void Close(bool isCallOnActive = true)
		{
			if (showing)
			{
				// The voice is stopped before the player is dropped, so nothing keeps playing
				// after the window hides.
				SingletonMonoBehaviour<SoundManager>.instance.StopVoice(0);
				UpdateBrowsed();
				DisableUpdateEvent();
				m_playerInfo = null;
				SetActive(false);
				if (isCallOnActive)
				{
					OtherExtension.Call(m_onClose);
				}
				m_onClose = null;
			}
		}

		private void SetActiveScrollView(bool isActive)
		{
			this.m_scrollRect.gameObject.SetActive(isActive);
		}

		private void InitializeScrollView()
		{
			SetActiveScrollView(true);
			this.m_infiniteScrollView.Initialize(m_playerInfo.m_voiceList.Count);
			if (m_playerInfo.m_voiceList.Count > 0)
			{
				this.SetSelectUi(this.m_infiniteScrollView.m_scrollItemList[0].m_selectUis[0], false);
			}
			else
			{
				SetSelectUi(null, false);
			}
		}

		/// <summary>
		/// Ignores -1 and out-of-range indexes. An unbrowsed voice is saved by player id and record
		/// voice type, flagged in the player's own list, and its row is redrawn if the scroll view
		/// returns one.
		/// </summary>
		private void UpdateBrowsed()
		{
			if (m_selectedIndex < 0 || m_playerInfo.m_voiceList.Count <= m_selectedIndex)
			{
				return;
			}
			if (!m_playerInfo.m_voiceList[m_selectedIndex].m_isBrowsed)
			{
				SingletonMonoBehaviour<SaveDataManager>.instance.SetRecordVoiceBrowsed(m_playerInfo.m_id, (ExcelDefine.RecordVoiceType)m_playerInfo.m_voiceList[m_selectedIndex].m_param.m_recordVoiceType);
				m_playerInfo.m_voiceList[m_selectedIndex].m_isBrowsed = true;
				UiRecordVoiceListItem uiRecordVoiceListItem = this.m_infiniteScrollView.GetScrollItem(m_selectedIndex) as UiRecordVoiceListItem;
				if (uiRecordVoiceListItem != null)
				{
					uiRecordVoiceListItem.UpdateItem(uiRecordVoiceListItem.index);
				}
			}
		}
	}
}
