/*
 * Runs the battle menu step for the 04 original command: it lists the 0401 master entries the
 * selected character has unlocked, lets the player pick one, and passes it to the shared original
 * command window before target selection. Open seeds the energy total with the character's
 * original command energy and shows the list, backing out through the cancel path when nothing can
 * be listed. A click checks the entry's MP cost plus that total before building the action
 * parameter. UpdateBattleLoop saves the highlighted entry and scroll position each tick so
 * OpenSkillList can restore them, while cancel wipes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiBattleOriginalCommand04Window : UiBattleBaseWindow
	{
		[Header("UiBattleOriginalCommand04Window")]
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
		/// Scroll position stored with the last highlight; -1 marks that none is saved.
		/// </summary>
		private float m_lastNormalizedPosition;

		/// <summary>
		/// Highlight id last seen by UpdateBattleLoop; null means OpenSkillList looks to the battle
		/// manager instead.
		/// </summary>
		private string m_lastSelectOriginalCommandSkillId;

		/// <summary>
		/// Running energy total: it starts at the character's original command energy in Open and
		/// grows by the MP cost of each accepted entry.
		/// </summary>
		private int m_totalCostEn;

		public override bool showing
		{
			get
			{
				return base.gameObject.activeSelf;
			}
		}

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
		/// Source skill id of the 0401 entry matching the highlighted id; null when nothing is
		/// highlighted or nothing matches.
		/// </summary>
		public string selectingSourceSkillId
		{
			get
			{
				string selectingOriginalCommandSkillId = this.selectingOriginalCommandSkillId;
				if (!selectingOriginalCommandSkillId.IsNullOrEmpty())
				{
					int index = mstOrgCommand0401DataList.FindIndex((MstOriginalCommand0401Data.Param x) => x.m_id == selectingOriginalCommandSkillId);
					if (index >= 0)
					{
						MstOriginalCommand0401Data.Param param = mstOrgCommand0401DataList[index];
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

		private List<MstOriginalCommand0401Data.Param> mstOrgCommand0401DataList
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0401DataList();
			}
		}

		/// <summary>
		/// Entries whose source skill the character holds as a spritnite, sorted by
		/// CompareUnlockedSkill; null with an empty master list or no selected character.
		/// </summary>
		public List<MstOriginalCommand0401Data.Param> unlocked04SkillList
		{
			get
			{
				if (mstOrgCommand0401DataList.IsNullOrEmpty() || m_battleWindow.selectBattleChara == null)
				{
					return null;
				}
				List<MstOriginalCommand0401Data.Param> unlockedList = mstOrgCommand0401DataList.FindAll((MstOriginalCommand0401Data.Param x) => m_battleWindow.selectBattleChara.charaStatus.HaveSkillSpritnite(x.m_sourceSkillId));
				unlockedList.Sort(CompareUnlockedSkill);
				return unlockedList;
			}
		}

		/// <summary>
		/// Puts a first only when its source skill sits strictly earlier in the command spritnite
		/// list, e.g. at 1 against 4; a skill absent from that list counts as index -1.
		/// </summary>
		private int CompareUnlockedSkill(MstOriginalCommand0401Data.Param a, MstOriginalCommand0401Data.Param b)
		{
			int aIndex = m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex((BattleSpritniteParameter x) => x.baseSkillId == a.m_sourceSkillId);
			int bIndex = m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex((BattleSpritniteParameter x) => x.baseSkillId == b.m_sourceSkillId);
			return (aIndex >= bIndex) ? 1 : (-1);
		}

		public string selectEnchantSkillId
		{
			get;
			private set;
		}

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

		/// <summary>
		/// Does nothing while already shown. A list that cannot open runs the cancel path, which
		/// also clears the saved highlight.
		/// </summary>
		public override void Open()
		{
			if (!showing)
			{
				selectEnchantSkillId = null;
				m_totalCostEn = m_battleWindow.selectBattleChara.charaStatus.originalCommandCostEnergy;
				if (!OpenSkillList())
				{
					OnBtnCancelClicked(null);
				}
			}
		}

		public override void Close()
		{
			if (showing)
			{
				SetActive(false);
			}
		}

		/// <summary>
		/// Each tick while shown, this updates each entry's usable state. When the highlight
		/// changes, it records the new id with the vertical scroll position (-1 without a scroll
		/// rect) for the next open.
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
		/// Fails when no character is selected or no entry is unlocked. Row count rounds up: at 2
		/// per row, 4 entries make 2 rows and 5 make 3.
		/// </summary>
		private bool OpenSkillList()
		{
			List<MstOriginalCommand0401Data.Param> unlockedList = unlocked04SkillList;
			if (m_battleWindow.selectBattleChara == null || unlockedList.IsNullOrEmpty())
			{
				return false;
			}
			SetActive(true);
			int scrollItemNum = Mathf.CeilToInt((float)unlockedList.Count / m_scrollItemBase.selectUiNum);
			m_infiniteScrollView.Initialize(scrollItemNum);
			int lastSelectIndex = 0;
			float normalizedPosition = -1f;
			// A saved highlight that is still listed restores its index and scroll position; a
			// saved one no longer listed falls back to entry 0. The battle manager's last choice
			// for this character is tried only when there is no saved highlight, and only when the
			// cursor-save setting is Action or All.
			if (!m_lastSelectOriginalCommandSkillId.IsNullOrEmpty())
			{
				lastSelectIndex = unlockedList.FindIndex((MstOriginalCommand0401Data.Param x) => x.m_id == m_lastSelectOriginalCommandSkillId);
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
					lastSelectIndex = unlockedList.FindIndex((MstOriginalCommand0401Data.Param x) => x.m_id == skillId);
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
				// Without a saved position, the view scrolls to the entry's row: index 4 at 2 per
				// row is row 2.
				m_infiniteScrollView.Scroll(lastSelectIndex / m_scrollItemBase.selectUiNum, true);
			}
			// The entry's row is its index over the entries a row holds, and the remainder picks
			// the entry within that row, which is highlighted.
			SetSelectUi(m_infiniteScrollView.GetScrollItem(lastSelectIndex / m_scrollItemBase.selectUiNum).m_selectUis[lastSelectIndex % m_scrollItemBase.selectUiNum], false);
			// This list shows only the energy caption.
			m_scrollItemCaptionMp.gameObject.SetActive(value: false);
			m_scrollItemCaptionEn.gameObject.SetActive(value: true);
			m_scrollItemCaptionCt.gameObject.SetActive(value: false);
			m_scrollItemCaptionItemNum.gameObject.SetActive(value: false);
			return true;
		}

		private void OnBtnCancelClicked(UiSelectableController clickedUi)
		{
			ClearLastSelect();
			m_battleWindow.ReturnBattleUiState();
		}

		/// <summary>
		/// An entry is accepted only when a character is selected, the entry's enchant skill data
		/// exists, and the character can pay its MP cost on top of the current total.
		/// selectEnchantSkillId is set to the clicked id before these checks.
		/// </summary>
		private void OnBtnScrollItemClicked(UiSelectableController clickedUi)
		{
			UiBattleScrollSelectItem uiBattleScrollSelectItem = clickedUi.m_parentScrollItem as UiBattleScrollSelectItem;
			if (uiBattleScrollSelectItem != null)
			{
				selectEnchantSkillId = uiBattleScrollSelectItem.GetSelectedOriginalCommandSkillId(clickedUi);
				int index = mstOrgCommand0401DataList.FindIndex((MstOriginalCommand0401Data.Param x) => x.m_id == selectEnchantSkillId);
				if (index >= 0)
				{
					MstOriginalCommand0401Data.Param param = mstOrgCommand0401DataList[index];
					MstSkillData.Param enchantSkillData = BattleCommon.GetEnchantSkillData(param);
					int reqMp = (!(m_battleWindow.selectBattleChara != null)) ? 0 : BattleCommon.GetSkillCostMp(selectEnchantSkillId, m_battleWindow.selectBattleChara.charaStatus, 0);
					if (m_battleWindow.selectBattleChara == null)
					{
						param = null;
					}
					else if (enchantSkillData == null)
					{
						param = null;
					}
					else if (!BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, selectEnchantSkillId, reqMp + m_totalCostEn, false, true))
					{
						param = null;
					}
					if (param != null)
					{
						// The accepted cost joins the total, and the whole master entry goes into
						// the action parameter.
						m_totalCostEn += reqMp;
						m_originalCommandWindow.originalCommandActionParam = new OriginalCommand04ActionParam(param);
						m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.SelectTarget);
					}
				}
			}
		}
	}
}
