/*
 * Runs the battle menu step for the 03 original command. If the selected character already has the
 * PowerUp buff, it shows a scrolling list of the 0301 master entries that character has unlocked.
 * Otherwise it skips the list and goes straight to target selection with the power-up skill from
 * the 0302 master record. Open picks the path and seeds the energy total, and
 * OnBtnScrollItemClicked checks a clicked entry's cost against that total before handing an action
 * parameter to the shared original command window. UpdateBattleLoop records the highlighted entry
 * and scroll position so OpenSkillList can restore them on the next open, and cancel clears them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiBattleOriginalCommand03Window : UiBattleBaseWindow
	{
		[Header("UiBattleOriginalCommand03Window")]
		[SerializeField]
		private UiBattleOriginalCommandWindow m_originalCommandWindow;

		[SerializeField]
		private UiSelectableController m_btnCancel;

		[SerializeField]
		private UiInfiniteScrollItemBase m_scrollItemBase;

		[SerializeField]
		private Text m_scrollItemCaptionMp;

		[SerializeField]
		private Text m_scrollItemCaptionEn;

		[SerializeField]
		private Text m_scrollItemCaptionCt;

		[SerializeField]
		private Text m_scrollItemCaptionItemNum;

		/// <summary>
		/// Vertical scroll position saved along with the last highlighted entry; -1 means none is
		/// saved, and OpenSkillList then scrolls by row instead.
		/// </summary>
		private float m_lastNormalizedPosition;

		/// <summary>
		/// Id of the entry highlighted when UpdateBattleLoop last checked; null after
		/// ClearLastSelect, which makes OpenSkillList fall back to the battle manager's remembered
		/// choice.
		/// </summary>
		private string m_lastSelectOriginalCommandSkillId;

		/// <summary>
		/// Energy cost gathered for the command so far: Open seeds it, and OnBtnScrollItemClicked
		/// adds an accepted entry's MP cost after checking the two together.
		/// </summary>
		private int m_totalCostEn;

		public override bool showing
		{
			get
			{
				return base.gameObject.activeSelf;
			}
		}

		/// <summary>
		/// Resolves the highlighted selectable through its parent scroll item; null when nothing is
		/// highlighted or the parent is not a battle select item.
		/// </summary>
		public string selectingOriginalCommandSkillId
		{
			get
			{
				if (selectingUi != null)
				{
					UiBattleScrollSelectItem uiBattleScrollSelectItem = selectingUi.m_parentScrollItem as UiBattleScrollSelectItem;
					if (uiBattleScrollSelectItem != null)
					{
						return uiBattleScrollSelectItem.GetSelectedOriginalCommandSkillId(selectingUi);
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Maps the highlighted entry's id to the source skill id of the matching 0301 master
		/// entry, or null when nothing is highlighted or no entry matches.
		/// </summary>
		public string selectingSourceSkillId
		{
			get
			{
				string selectingOriginalCommandSkillId = this.selectingOriginalCommandSkillId;
				if (!selectingOriginalCommandSkillId.IsNullOrEmpty())
				{
					int index = mstOrgCommand0301DataList.FindIndex((MstOriginalCommand0301Data.Param x) => x.m_id == selectingOriginalCommandSkillId);
					if (index >= 0)
					{
						MstOriginalCommand0301Data.Param param = mstOrgCommand0301DataList[index];
						return param.m_sourceSkillId;
					}
				}
				return null;
			}
		}

		public int totalCostEn
		{
			get
			{
				return m_totalCostEn;
			}
		}

		private List<MstOriginalCommand0301Data.Param> mstOrgCommand0301DataList
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0301DataList();
			}
		}

		/// <summary>
		/// Master entries whose source skill the selected character holds as a spritnite, in the
		/// order CompareUnlockedSkill gives; null when the master list is empty or no character is
		/// selected.
		/// </summary>
		public List<MstOriginalCommand0301Data.Param> unlocked03SkillList
		{
			get
			{
				if (mstOrgCommand0301DataList.IsNullOrEmpty() || m_battleWindow.selectBattleChara == null)
				{
					return null;
				}
				List<MstOriginalCommand0301Data.Param> unlockedList = mstOrgCommand0301DataList.FindAll((MstOriginalCommand0301Data.Param x) => m_battleWindow.selectBattleChara.charaStatus.HaveSkillSpritnite(x.m_sourceSkillId));
				unlockedList.Sort(CompareUnlockedSkill);
				return unlockedList;
			}
		}

		/// <summary>
		/// Orders entries by where their source skill sits in the character's command spritnite
		/// list, earlier first: with a at 2 and b at 5 it returns -1, placing a ahead. A skill
		/// missing from that list gets index -1 and sorts ahead of the rest.
		/// </summary>
		private int CompareUnlockedSkill(MstOriginalCommand0301Data.Param a, MstOriginalCommand0301Data.Param b)
		{
			int aIndex = m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex((BattleSpritniteParameter x) => x.baseSkillId == a.m_sourceSkillId);
			int bIndex = m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex((BattleSpritniteParameter x) => x.baseSkillId == b.m_sourceSkillId);
			return (aIndex >= bIndex) ? 1 : (-1);
		}

		private MstOriginalCommand0302Data.Param mstOrgCommand0302Data
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0302Data();
			}
		}

		public string selectPowerUpSkillId
		{
			get;
			private set;
		}

		public int powUpTurn
		{
			get
			{
				return mstOrgCommand0302Data.m_powUpTurn;
			}
		}

		/// <summary>
		/// Routes clicks on any scroll entry to OnBtnScrollItemClicked and binds the Cross key to
		/// the cancel button, whose handler clears the saved selection.
		/// </summary>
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
			m_lastNormalizedPosition = -1f;
			m_lastSelectOriginalCommandSkillId = null;
		}

		public override void Open()
		{
			if (showing)
			{
				return;
			}
			// A character that already has the PowerUp buff picks from the unlocked list, with the
			// cost total starting at 0; if the list cannot open, the cancel path runs and the UI
			// state returns.
			if (m_battleWindow.selectBattleChara.IsBuffType(ExcelDefine.Buff.PowerUp))
			{
				selectPowerUpSkillId = null;
				m_totalCostEn = 0;
				if (!OpenSkillList())
				{
					OnBtnCancelClicked(null);
				}
			}
			else
			{
				// Without the buff no list is shown: the 0302 record's power-up skill is chosen
				// with its turn count, and the cost is that skill's MP cost plus the character's
				// original command energy. The UI then goes back one state and on to target
				// selection.
				selectPowerUpSkillId = mstOrgCommand0302Data.m_powUpSkillId;
				m_totalCostEn = BattleCommon.GetSkillCostMp(selectPowerUpSkillId, m_battleWindow.selectBattleChara.charaStatus, 0) + m_battleWindow.selectBattleChara.charaStatus.originalCommandCostEnergy;
				m_originalCommandWindow.originalCommandActionParam = new OriginalCommand03ActionParam(selectPowerUpSkillId, powUpTurn);
				m_battleWindow.ReturnBattleUiState();
				m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.SelectTarget);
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

		/// <summary>
		/// Each battle-loop tick while shown, this refreshes every entry's usable state. Whenever
		/// the highlight moves, it saves the new id with the current vertical scroll position, or
		/// -1 when there is no scroll rect.
		/// </summary>
		public override void UpdateBattleLoop()
		{
			if (!showing)
			{
				return;
			}
			for (int i = 0; i < m_infiniteScrollView.m_scrollItemList.Count; i++)
			{
				UiBattleScrollSelectItem uiBattleScrollSelectItem = m_infiniteScrollView.m_scrollItemList[i] as UiBattleScrollSelectItem;
				if (uiBattleScrollSelectItem != null)
				{
					uiBattleScrollSelectItem.UpdateUsableState();
				}
			}
			if (m_lastSelectOriginalCommandSkillId != selectingOriginalCommandSkillId)
			{
				m_lastSelectOriginalCommandSkillId = selectingOriginalCommandSkillId;
				m_lastNormalizedPosition = ((!(m_scrollRect != null)) ? (-1f) : m_scrollRect.verticalNormalizedPosition);
			}
		}

		/// <summary>
		/// Returns false without showing anything when no character is selected or nothing is
		/// unlocked. Rows are the entry count over entries per row, rounded up: 7 entries at 3 per
		/// row give 3 rows.
		/// </summary>
		private bool OpenSkillList()
		{
			List<MstOriginalCommand0301Data.Param> unlockedList = unlocked03SkillList;
			if (m_battleWindow.selectBattleChara == null || unlockedList.IsNullOrEmpty())
			{
				return false;
			}
			SetActive(true);
			int scrollItemNum = Mathf.CeilToInt((float)unlockedList.Count / m_scrollItemBase.selectUiNum);
			m_infiniteScrollView.Initialize(scrollItemNum);
			int lastSelectIndex = 0;
			float normalizedPosition = -1f;
			// A remembered highlight still in the list restores both its index and the saved
			// scroll position; one no longer listed yields -1, which falls back to the first entry
			// and row 0. With nothing remembered, the battle manager's last choice for this
			// character is used only when the cursor-save setting is Action or All.
			if (!m_lastSelectOriginalCommandSkillId.IsNullOrEmpty())
			{
				lastSelectIndex = unlockedList.FindIndex((MstOriginalCommand0301Data.Param x) => x.m_id == m_lastSelectOriginalCommandSkillId);
				if (lastSelectIndex >= 0)
				{
					normalizedPosition = m_lastNormalizedPosition;
				}
			}
			else if (SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == ExcelDefine.BattleCursor.Action || SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == ExcelDefine.BattleCursor.All)
			{
				string skillId = SingletonMonoBehaviour<BattleManager>.instance.GetPlayerLastSelectOriginalCommandSkillId(m_battleWindow.selectBattleChara.charaStatus.characterId);
				if (!skillId.IsNullOrEmpty())
				{
					lastSelectIndex = unlockedList.FindIndex((MstOriginalCommand0301Data.Param x) => x.m_id == skillId);
				}
			}
			if (lastSelectIndex < 0)
			{
				lastSelectIndex = 0;
			}
			if (normalizedPosition >= 0f)
			{
				m_infiniteScrollView.Scroll(normalizedPosition, true);
			}
			else
			{
				// Integer division gives the row holding the entry: index 5 at 3 per row scrolls
				// to row 1.
				m_infiniteScrollView.Scroll(lastSelectIndex / m_scrollItemBase.selectUiNum, true);
			}
			// The entry's row is its index over the entries a row holds, and the remainder picks
			// the entry within that row.
			SetSelectUi(m_infiniteScrollView.GetScrollItem(lastSelectIndex / m_scrollItemBase.selectUiNum).m_selectUis[lastSelectIndex % m_scrollItemBase.selectUiNum], false);
			// Only the energy cost caption is shown for this list.
			m_scrollItemCaptionMp.gameObject.SetActive(value: false);
			m_scrollItemCaptionEn.gameObject.SetActive(value: true);
			m_scrollItemCaptionCt.gameObject.SetActive(value: false);
			m_scrollItemCaptionItemNum.gameObject.SetActive(value: false);
			return true;
		}

		/// <summary>
		/// Forgets the saved highlight and scroll position so the next open starts fresh, then goes
		/// back one UI state.
		/// </summary>
		private void OnBtnCancelClicked(UiSelectableController clickedUi)
		{
			ClearLastSelect();
			m_battleWindow.ReturnBattleUiState();
		}

		/// <summary>
		/// Looks up the clicked entry in the 0301 master list. It is accepted only when a character
		/// is selected, its power-up skill data exists, and the character can pay the entry's MP
		/// cost on top of the energy already totalled. The clicked id is stored in
		/// selectPowerUpSkillId before these checks.
		/// </summary>
		private void OnBtnScrollItemClicked(UiSelectableController clickedUi)
		{
			UiBattleScrollSelectItem uiBattleScrollSelectItem = clickedUi.m_parentScrollItem as UiBattleScrollSelectItem;
			if (uiBattleScrollSelectItem != null)
			{
				selectPowerUpSkillId = uiBattleScrollSelectItem.GetSelectedOriginalCommandSkillId(clickedUi);
				int index = mstOrgCommand0301DataList.FindIndex((MstOriginalCommand0301Data.Param x) => x.m_id == selectPowerUpSkillId);
				if (index >= 0)
				{
					MstOriginalCommand0301Data.Param param = mstOrgCommand0301DataList[index];
					MstSkillData.Param powerUpSkillData = BattleCommon.GetPowerUpSkillData(param);
					int reqMp = (!(m_battleWindow.selectBattleChara != null)) ? 0 : BattleCommon.GetSkillCostMp(selectPowerUpSkillId, m_battleWindow.selectBattleChara.charaStatus, 0);
					if (m_battleWindow.selectBattleChara == null)
					{
						param = null;
					}
					else if (powerUpSkillData == null)
					{
						param = null;
					}
					else if (!BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, selectPowerUpSkillId, reqMp + m_totalCostEn, true, true))
					{
						param = null;
					}
					if (param != null)
					{
						// The accepted entry's cost joins the total, and the action parameter
						// pairs its id with its source skill before target selection.
						m_totalCostEn += reqMp;
						m_originalCommandWindow.originalCommandActionParam = new OriginalCommand03ActionParam(selectPowerUpSkillId, param.m_sourceSkillId);
						m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.SelectTarget);
					}
				}
			}
		}
	}
}
