/*
 * Shows the selected character's link-type original commands in a scrolling list and starts target
 * selection for the one the player clicks. The list holds master entries whose unlock flag is 0 or
 * whose save event with that id equals 1, laid out as rows of selectUiNum slots. Open resets the
 * accumulated EN cost to the character's base value, builds the rows and restores the previous
 * cursor. UpdateBattleLoop refreshes usable states every frame and records the cursor for the next
 * open. A click checks the entry against the accumulated cost, picks nearby partner allies, hands
 * an action param to the command window and switches to target selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiBattleOriginalCommand01Window : UiBattleBaseWindow
	{
		// public members
		public override bool showing
		{
			// Open and Close test this, so calling either twice in a row does nothing the second
			// time.
			get { return gameObject.activeSelf; }
		}
		public string selectingOriginalCommandSkillId
		{
			get
			{
				// Null when no slot is under the cursor or the slot's row is not a
				// UiBattleScrollSelectItem.
				if (selectingUi != null)
				{
					UiBattleScrollSelectItem parent = selectingUi.m_parentScrollItem as UiBattleScrollSelectItem;
					if (parent != null)
					{
						return parent.GetSelectedOriginalCommandSkillId(selectingUi);
					}
				}
				return null;
			}
		}
		public string selectingSourceSkillId
		{
			get
			{
				string commandSkillId = selectingOriginalCommandSkillId;
				if (!commandSkillId.IsNullOrEmpty())
				{
					// Maps the cursor's command id to its source skill id in master data, or null
					// when the id is absent.
					int index = mstOrgCommand0101DataList.FindIndex(x => x.m_id == commandSkillId);
					if (index >= 0)
					{
						MstOriginalCommand0101Data.Param data = mstOrgCommand0101DataList[index];
						return data.m_sourceSkillId;
					}
				}
				return null;
			}
		}
		public int totalCostEn
		{
			// Reset to the character's base cost on each Open, and raised by the MP cost of each
			// entry that passes the click checks.
			get{ return m_totalCostEn; }
		}

		// private members
		[Header("UiBattleOriginalCommand01Window")]
		[SerializeField] private UiBattleOriginalCommandWindow m_originalCommandWindow;
		[SerializeField] private UiSelectableController m_btnCancel;
		[SerializeField] private UiInfiniteScrollItemBase m_scrollItemBase;
		[SerializeField] private Text m_scrollItemCaptionMp;
		[SerializeField] private Text m_scrollItemCaptionEn;
		[SerializeField] private Text m_scrollItemCaptionCt;
		[SerializeField] private Text m_scrollItemCaptionItemNum;
		/// <summary>
		/// -1 means no saved scroll position, and OpenSkillList only restores values of 0 or more.
		/// </summary>
		private float m_lastNormalizedPosition;
		private string m_lastSelectOriginalCommandSkillId;
		// totalCostEn
		private int m_totalCostEn;
		
		// private properties
		private List<MstOriginalCommand0101Data.Param> mstOrgCommand0101DataList
		{
			// Fetched from the manager on every access rather than cached.
			get { return MasterDataManager.instance.GetOriginalCommand0101DataList(); }
		}
		// public properties
		public List<MstOriginalCommand0101Data.Param> unlocked01SkillList
		{
			get
			{
				if (mstOrgCommand0101DataList.IsNullOrEmpty ())
				{
					return null;
				}

				// Builds a new filtered list on each call, and returns null instead of an empty
				// list when master data is empty.
				return mstOrgCommand0101DataList.FindAll (x => x.m_unlockFlag == 0 || SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue (x.m_unlockFlag) == 1);
			}
		}

		/// <summary>
		/// Set on every click, even when the later checks reject the entry.
		/// </summary>
		public string selectLinkSkillId { get; private set; }
		
		// public method
		public override void PreInitialize()
		{
			SetScrollItemClickUiAction(OnBtnScrollItemClicked);
			AddInputToClickUi(KeyConfig.Cross, m_btnCancel);
			AddClickUiAction(m_btnCancel, OnBtnCancelClicked);
		}

		public override void Initialize()
		{
			Awake();
			Close();
		}

		public override void Uninitialize()
		{
			Close();
		}

		public void ClearLastSelect()
		{
			// After this the next open falls back to the battle manager's remembered skill, or to
			// the first entry.
			m_lastNormalizedPosition = -1;
			m_lastSelectOriginalCommandSkillId = null;
		}

		public override void Open()
		{
			if (showing)
			{
				return;
			}

			selectLinkSkillId = null;
			m_totalCostEn = m_battleWindow.selectBattleChara.charaStatus.originalCommandCostEnergy;
			// With no character or no unlocked entries, the window never activates and behaves as
			// if cancelled.
			if (!OpenSkillList())
			{
				OnBtnCancelClicked(null);
				return;
			}
		}

		public override void Close()
		{
			if (!showing)
			{
				return;
			}

			SetActive(false);
		}

		public override void UpdateBattleLoop()
		{
			if (!showing)
			{
				return;
			}
			
			// Usability can change while the list is open, so every row re-checks each frame.
			for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
			{
				UiBattleScrollSelectItem item = m_infiniteScrollView.m_scrollItemList[i] as UiBattleScrollSelectItem;
				if (item != null)
				{
					item.UpdateUsableState();
				}
			}

			// The scroll position is saved only when the cursor moves to a different entry, so
			// scrolling without moving the cursor is not remembered.
			if (m_lastSelectOriginalCommandSkillId != selectingOriginalCommandSkillId)
			{
				m_lastSelectOriginalCommandSkillId = selectingOriginalCommandSkillId;
				m_lastNormalizedPosition = m_scrollRect != null ? m_scrollRect.verticalNormalizedPosition : -1;
			}
		}

		// private method
		private bool OpenSkillList()
		{
			List<MstOriginalCommand0101Data.Param> unlocked01SkillList = this.unlocked01SkillList;
			// Returning before SetActive leaves the window hidden.
			if (m_battleWindow.selectBattleChara == null || unlocked01SkillList.IsNullOrEmpty())
			{
				return false;
			}

			SetActive(true);

			// スクロールビューを設定
			int scrollItemNum = Mathf.CeilToInt (unlocked01SkillList.Count / (float)m_scrollItemBase.selectUiNum);
			m_infiniteScrollView.Initialize(scrollItemNum);
			
			int lastSelectIndex = 0;
			float lastNormalizedPosition = -1;
			// This window's own last entry, with its saved scroll position, wins; otherwise, when
			// cursor memory is Action or All, the battle manager's last skill for this character
			// is used.
			if (!m_lastSelectOriginalCommandSkillId.IsNullOrEmpty())
			{
				lastSelectIndex = unlocked01SkillList.FindIndex (x => x.m_id == this.m_lastSelectOriginalCommandSkillId);
				// A remembered id that is no longer in the list gives -1, which becomes 0 below,
				// and the saved position is then ignored.
				if (lastSelectIndex >= 0)
				{
					lastNormalizedPosition = m_lastNormalizedPosition;
				}
			}
			else if (BattleManager.instance.saveBattleCursor == ExcelDefine.BattleCursor.Action || BattleManager.instance.saveBattleCursor == ExcelDefine.BattleCursor.All)
			{
				string skillId = BattleManager.instance.GetPlayerLastSelectOriginalCommandSkillId(m_battleWindow.selectBattleChara.charaStatus.characterId);

				if (!skillId.IsNullOrEmpty())
				{
					lastSelectIndex = unlocked01SkillList.FindIndex (x => x.m_id == skillId);
				}
			}

			if (lastSelectIndex < 0)
			{
				lastSelectIndex = 0;
			}

			if (lastNormalizedPosition >= 0)
			{
				m_infiniteScrollView.Scroll(lastNormalizedPosition, true);
			}
			else
			{
				// Without a saved position the view scrolls to the entry's row, e.g. index 7 with
				// 3 per row gives row 2.
				m_infiniteScrollView.Scroll(lastSelectIndex / m_scrollItemBase.selectUiNum, true);
			}
			
			// Each row holds selectUiNum entries, so the entry's row and its place in the row are
			// found from its index.
			SetSelectUi(m_infiniteScrollView.GetScrollItem(lastSelectIndex / m_scrollItemBase.selectUiNum).m_selectUis[lastSelectIndex % m_scrollItemBase.selectUiNum], false);
			// Only the EN cost caption is shown for this list.
			m_scrollItemCaptionMp.gameObject.SetActive (false);
			m_scrollItemCaptionEn.gameObject.SetActive (true);
			m_scrollItemCaptionCt.gameObject.SetActive (false);
			m_scrollItemCaptionItemNum.gameObject.SetActive (false);
			return true;
		}
		
		private void OnBtnCancelClicked(UiSelectableController clickedUi)
		{
			ClearLastSelect ();
			m_battleWindow.ReturnBattleUiState();
		}

		private void OnBtnScrollItemClicked(UiSelectableController clickedUi)
		{
			UiBattleScrollSelectItem item = clickedUi.m_parentScrollItem as UiBattleScrollSelectItem;
			if (item != null)
			{
				selectLinkSkillId = item.GetSelectedOriginalCommandSkillId(clickedUi);

				int index = mstOrgCommand0101DataList.FindIndex(x => x.m_id == this.selectLinkSkillId);
				if (index >= 0)
				{
					var selectMst0101Data = mstOrgCommand0101DataList[index];
					MstSkillData.Param linkSkillData = BattleCommon.GetLinkSkillData (selectMst0101Data);
					int reqMp = (m_battleWindow.selectBattleChara != null) ? BattleCommon.GetSkillCostMp(selectLinkSkillId, m_battleWindow.selectBattleChara.charaStatus, 0) : 0;
					// Any failed check nulls the entry, which skips the partner search, so the
					// click leaves the window open with nothing else changed.
					if (m_battleWindow.selectBattleChara == null)
					{
						selectMst0101Data = null;
					}
					else if (linkSkillData == null)
					{
						selectMst0101Data = null;
					}
					else if (!BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, selectLinkSkillId, reqMp + m_totalCostEn, false, true))
					{
						selectMst0101Data = null;
					}
					else if (!BattleCommon.CheckOriginalLinkSkillUsable(m_battleWindow.selectBattleChara, selectLinkSkillId, true))
					{
						selectMst0101Data = null;
					}
					
					// ターゲット取得
					List<BattleCharacter> battleCharaList = BattleManager.instance.battleCharaListPlayer;	// 毎回取得する
					// The acting character is dropped from the candidates so it cannot become its
					// own partner.
					battleCharaList.Remove(m_battleWindow.selectBattleChara);

					int neededTargetsCount = 0;
					if (selectMst0101Data != null && !battleCharaList.IsNullOrEmpty())
					{
						List<BattleCharacter> targetList = null;

						// TWO, THREE and ALL need 1, 2 and 3 partners. Any other value is treated
						// as the character id of the one required partner.
						if (selectMst0101Data.m_memberId == "TWO" ||
						    selectMst0101Data.m_memberId == "THREE" ||
						    selectMst0101Data.m_memberId == "ALL")
						{
							if (selectMst0101Data.m_memberId == "TWO")
							{
								neededTargetsCount = 1;
							}
							else if (selectMst0101Data.m_memberId == "THREE")
							{
								neededTargetsCount = 2;
							}
							else if (selectMst0101Data.m_memberId == "ALL")
							{
								neededTargetsCount = 3;
							}

							// Sorting nearest first on the XZ plane means the closest allies with
							// link skills enabled are taken, e.g. THREE takes the two nearest
							// enabled allies and then stops.
							battleCharaList.Sort ((a, b) => (a.transform.DistanceXZ (m_battleWindow.selectBattleChara.transform) 
							                                < b.transform.DistanceXZ (m_battleWindow.selectBattleChara.transform)) ? -1 : 1);

							for (int battleCharaIndex = 0; battleCharaIndex < battleCharaList.Count; battleCharaIndex++)
							{
								if (battleCharaList [battleCharaIndex].isEnableLinkSkill)
								{
									targetList = targetList.SafeAdd (battleCharaList [battleCharaIndex]);
									if (targetList.Count >= neededTargetsCount)
									{
										break;
									}
								}
							}
						}
						else
						{
							neededTargetsCount = 1;
							// If no ally has that id, SafeAdd skips the null, so the count check
							// below fails.
							targetList = targetList.SafeAdd (battleCharaList.FirstOrDefault (x => x.charaStatus.characterId == selectMst0101Data.m_memberId));
						}

						// With fewer enabled partners than needed, nothing changes and no cost is
						// added.
						if (!targetList.IsNullOrEmpty() && targetList.Count >= neededTargetsCount)
						{
							// Cost is added only once the entry is confirmed, so rejected clicks
							// never raise the total.
							m_totalCostEn += reqMp;

							// ターゲット選択画面へ
							m_originalCommandWindow.originalCommandActionParam = new OriginalCommand01ActionParam (
								selectLinkSkillId,
								selectMst0101Data.m_sourceSkillId,
								selectMst0101Data.m_overrideCollisionId,
								targetList);
							m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.SelectTarget);

							// ターゲット選択画面を表示しているため、このUIの各種情報を消してはならない
						}
					}
				}
			}
		}
	}
}
