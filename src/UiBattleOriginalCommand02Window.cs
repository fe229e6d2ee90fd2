/*
 * Shows the selected character's reaction-type original commands in a scrolling list and passes
 * the clicked one on to the next selection step. Only master entries whose source skill the
 * character holds through HaveSkillSpritnite are listed, ordered by that skill's place in the
 * character's command list. Open resets the accumulated EN cost and restores the previous cursor.
 * UpdateBattleLoop refreshes usable states and records the cursor. A click checks the entry
 * against the accumulated cost and, when it passes, stores an action param built from the whole
 * master entry, with no partner search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiBattleOriginalCommand02Window : UiBattleBaseWindow
	{
		// public members
		public override bool showing
		{
			get { return gameObject.activeSelf; }
		}
		public string selectingOriginalCommandSkillId
		{
			get
			{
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
					// Maps the cursor's command id to its source skill id, or null when the id is
					// absent.
					int index = mstOrgCommand0201DataList.FindIndex(x => x.m_id == commandSkillId);
					if (index >= 0)
					{
						MstOriginalCommand0201Data.Param data = mstOrgCommand0201DataList[index];
						return data.m_sourceSkillId;
					}
				}
				return null;
			}
		}
		public int totalCostEn
		{
			get{ return m_totalCostEn; }
		}
		
		// private members
		[Header("UiBattleOriginalCommand02Window")]
		[SerializeField] private UiBattleOriginalCommandWindow m_originalCommandWindow;
		[SerializeField] private UiSelectableController m_btnCancel;
		[SerializeField] private UiInfiniteScrollItemBase m_scrollItemBase;
		[SerializeField] private Text m_scrollItemCaptionMp;
		[SerializeField] private Text m_scrollItemCaptionEn;
		[SerializeField] private Text m_scrollItemCaptionCt;
		[SerializeField] private Text m_scrollItemCaptionItemNum;
		// totalCostEn
		private int m_totalCostEn;
		private float m_lastNormalizedPosition;
		private string m_lastSelectOriginalCommandSkillId;

		// private properties
		private List<MstOriginalCommand0201Data.Param> mstOrgCommand0201DataList
		{
			// Fetched from the manager on every access rather than cached.
			get { return MasterDataManager.instance.GetOriginalCommand0201DataList(); }
		}
		// public properties
		public List<MstOriginalCommand0201Data.Param> unlocked02SkillList
		{
			get
			{
				// Unlike the link list, this one also needs a selected character, because both the
				// filter and the sort read its status.
				if (mstOrgCommand0201DataList.IsNullOrEmpty () || m_battleWindow.selectBattleChara == null)
				{
					return null;
				}

				List<MstOriginalCommand0201Data.Param> unlockedList = mstOrgCommand0201DataList.FindAll(
					x => m_battleWindow.selectBattleChara.charaStatus.HaveSkillSpritnite (x.m_sourceSkillId));

				// The list is filtered and sorted again on every access.
				unlockedList.Sort(CompareUnlockedSkill);

				return unlockedList;
			}
		}

		private int CompareUnlockedSkill(MstOriginalCommand0201Data.Param a, MstOriginalCommand0201Data.Param b)
		{
			// 左から右の並びにする
			int aIndex = m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex(x => x.baseSkillId == a.m_sourceSkillId);
			int bIndex = m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex(x => x.baseSkillId == b.m_sourceSkillId);
			// Compares the positions of the two source skills in commandSpritniteList, e.g.
			// positions 2 and 0 give 1, putting a after b. A skill missing from that list gets -1
			// and sorts first, and equal positions also return 1.
			return aIndex >= bIndex ? 1 : -1;
		}

		public string selectReactionSkillId { get; private set; }
		public string selectStandbySkillId
		{
			get
			{
				// Looks up the master entry for the clicked reaction id and returns its standby
				// skill id, or null while nothing is selected.
				return !OtherExtension.IsNullOrEmpty (selectReactionSkillId)
					? SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0201Data (selectReactionSkillId).m_standbySkillId
					: null;
			}
		}
		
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
			m_lastNormalizedPosition = -1;
			m_lastSelectOriginalCommandSkillId = null;
		}

		public override void Open()
		{
			if (showing)
			{
				return;
			}

			selectReactionSkillId = null;
			// Costs from an earlier open are discarded here.
			m_totalCostEn = m_battleWindow.selectBattleChara.charaStatus.originalCommandCostEnergy;
			// With no character or no entries the window stays hidden and behaves as if cancelled.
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
			
			for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
			{
				UiBattleScrollSelectItem item = m_infiniteScrollView.m_scrollItemList[i] as UiBattleScrollSelectItem;
				if (item != null)
				{
					item.UpdateUsableState();
				}
			}

			// The scroll position is saved only when the cursor changes entry.
			if (m_lastSelectOriginalCommandSkillId != selectingOriginalCommandSkillId)
			{
				m_lastSelectOriginalCommandSkillId = selectingOriginalCommandSkillId;
				m_lastNormalizedPosition = m_scrollRect != null ? m_scrollRect.verticalNormalizedPosition : -1;
			}
		}

		// private method
		private bool OpenSkillList()
		{
			List<MstOriginalCommand0201Data.Param> unlocked02SkillList = this.unlocked02SkillList;
			if (m_battleWindow.selectBattleChara == null || unlocked02SkillList.IsNullOrEmpty())
			{
				return false;
			}

			SetActive(true);
			
			// スクロールビューを設定
			int scrollItemNum = Mathf.CeilToInt (unlocked02SkillList.Count / (float)m_scrollItemBase.selectUiNum);
			m_infiniteScrollView.Initialize(scrollItemNum);

			int lastSelectIndex = 0;
			float lastNormalizedPosition = -1;
			// This window's own last entry with its scroll position comes first, then the battle
			// manager's remembered skill when cursor memory is Action or All, otherwise index 0.
			if (!m_lastSelectOriginalCommandSkillId.IsNullOrEmpty())
			{
				lastSelectIndex = unlocked02SkillList.FindIndex (x => x.m_id == this.m_lastSelectOriginalCommandSkillId);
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
					lastSelectIndex = unlocked02SkillList.FindIndex (x => x.m_id == skillId);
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
				// Integer division gives the row, e.g. index 4 with 3 per row is row 1.
				m_infiniteScrollView.Scroll(lastSelectIndex / m_scrollItemBase.selectUiNum, true);
			}

			// Row and slot come from the entry's index, e.g. index 4 with 3 per row is row 1, slot
			// 1.
			SetSelectUi(m_infiniteScrollView.GetScrollItem(lastSelectIndex / m_scrollItemBase.selectUiNum).m_selectUis[lastSelectIndex % m_scrollItemBase.selectUiNum], false);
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
				selectReactionSkillId = item.GetSelectedOriginalCommandSkillId(clickedUi);
				int index = mstOrgCommand0201DataList.FindIndex(x => x.m_id == this.selectReactionSkillId);
				if (index >= 0)
				{
					MstOriginalCommand0201Data.Param selectMst0201Data = mstOrgCommand0201DataList[index];
					MstSkillData.Param reactionSkillData = BattleCommon.GetReactionSkillData (selectMst0201Data);
					int reqMp = (m_battleWindow.selectBattleChara != null) ? BattleCommon.GetSkillCostMp(selectReactionSkillId, m_battleWindow.selectBattleChara.charaStatus, 0) : 0;
					// Any failed check nulls the entry, so the click only leaves
					// selectReactionSkillId set.
					if (m_battleWindow.selectBattleChara == null)
					{
						selectMst0201Data = null;
					}
					else if (reactionSkillData == null)
					{
						selectMst0201Data = null;
					}
					else if (!BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, selectReactionSkillId, reqMp + m_totalCostEn, false, true))
					{
						selectMst0201Data = null;
					}
					if (selectMst0201Data != null)
					{
						// Cost is added only after every check passes.
						m_totalCostEn += reqMp;

						// 発動者選択画面へ
						m_originalCommandWindow.originalCommandActionParam = new OriginalCommand02ActionParam (selectMst0201Data);
						m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.SelectTarget);
						// 発動者選択画面を表示しているため、このUIの各種情報を消してはならない
					}
				}
			}
		}
	}
}
