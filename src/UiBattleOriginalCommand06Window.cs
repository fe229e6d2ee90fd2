/*
 * Shows a scrolling list of recipes whose source skill the selected character owns, and commits
 * one of them with a single click. unlocked06SkillList filters the master recipes by owned source
 * skill and orders them by that skill's position in the character's command list. OpenSkillList
 * lays them out in rows and restores the cursor. A click checks the recipe's eat skill data and
 * whether the running energy cost is affordable. It then passes the recipe id, source skill and
 * eat type to the original-command window and moves to target selection.
 */
using static Garveto.ExcelDefine;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiBattleOriginalCommand06Window : UiBattleBaseWindow
	{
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
				if (this.selectingUi != null)
				{
					UiBattleScrollSelectItem uiBattleScrollSelectItem = this.selectingUi.m_parentScrollItem as UiBattleScrollSelectItem;
					if (uiBattleScrollSelectItem != null)
					{
						return uiBattleScrollSelectItem.GetSelectedOriginalCommandSkillId(this.selectingUi);
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Source skill id of the recipe under the cursor; null when nothing is focused or the id
		/// matches no recipe.
		/// </summary>
		public string selectingSourceSkillId
		{
			get
			{
				string selectingOriginalCommandSkillId = this.selectingOriginalCommandSkillId;
				if (!selectingOriginalCommandSkillId.IsNullOrEmpty())
				{
					int index = this.mstOrgCommand0601DataList.FindIndex((MstOriginalCommand0601Data.Param x) => x.m_id == selectingOriginalCommandSkillId);
					if (index >= 0)
					{
						MstOriginalCommand0601Data.Param param = this.mstOrgCommand0601DataList[index];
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
				return this.m_totalCostEn;
			}
		}

		private List<MstOriginalCommand0601Data.Param> mstOrgCommand0601DataList
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0601DataList();
			}
		}

		/// <summary>
		/// Returns null, not an empty list, when there are no recipes or no selected character;
		/// OpenSkillList checks this with IsNullOrEmpty.
		/// </summary>
		public List<MstOriginalCommand0601Data.Param> unlocked06SkillList
		{
			get
			{
				List<MstOriginalCommand0601Data.Param> result;
				if (this.mstOrgCommand0601DataList.IsNullOrEmpty<MstOriginalCommand0601Data.Param>() || this.m_battleWindow.selectBattleChara == null)
				{
					result = null;
				}
				else
				{
					List<MstOriginalCommand0601Data.Param> unlockedList = this.mstOrgCommand0601DataList.FindAll((MstOriginalCommand0601Data.Param x) => this.m_battleWindow.selectBattleChara.charaStatus.HaveSkillSpritnite(x.m_sourceSkillId));
					unlockedList.Sort(new Comparison<MstOriginalCommand0601Data.Param>(this.CompareUnlockedSkill));
					result = unlockedList;
				}
				return result;
			}
		}

		/// <summary>
		/// Orders by each recipe's source skill index in the character's command spritnite list; it
		/// never returns 0, so equal indices give 1.
		/// </summary>
		private int CompareUnlockedSkill(MstOriginalCommand0601Data.Param a, MstOriginalCommand0601Data.Param b)
		{
			int aIndex = this.m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex((BattleSpritniteParameter x) => x.baseSkillId == a.m_sourceSkillId);
			int bIndex = this.m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex((BattleSpritniteParameter x) => x.baseSkillId == b.m_sourceSkillId);
			return (aIndex >= bIndex) ? 1 : -1;
		}

		/// <summary>
		/// Recipe id of the last click; it keeps that id even when the pick is rejected, and Open
		/// clears it.
		/// </summary>
		public string selectEatSkillId { get; private set; }

		public override void PreInitialize()
		{
			base.SetScrollItemClickUiAction(new Action<UiSelectableController>(this.OnBtnScrollItemClicked));
			base.AddInputToClickUi(KeyConfig.Cross, this.m_btnCancel);
			base.AddClickUiAction(this.m_btnCancel, new Action<UiSelectableController>(this.OnBtnCancelClicked));
		}

		public override void Initialize()
		{
			base.Awake();
			this.Close();
		}

		public override void Uninitialize()
		{
			this.Close();
		}

		public void ClearLastSelect()
		{
			this.m_lastNormalizedPosition = -1f;
			this.m_lastSelectOriginalCommandSkillId = null;
		}

		/// <summary>
		/// If the list can't be built, it goes through the cancel handler, which also forgets the
		/// remembered cursor before stepping back.
		/// </summary>
		public override void Open()
		{
			if (this.showing)
			{
				return;
			}
			this.selectEatSkillId = null;
			this.m_totalCostEn = this.m_battleWindow.selectBattleChara.charaStatus.originalCommandCostEnergy;
			if (!this.OpenSkillList())
			{
				this.OnBtnCancelClicked(null);
			}
		}

		public override void Close()
		{
			if (!this.showing)
			{
				return;
			}
			this.SetActive(false);
		}

		/// <summary>
		/// There is no energy check here. The cursor and scroll offset are recorded only when the
		/// focused id changes, so the offset is the one at the moment focus moved.
		/// </summary>
		public override void UpdateBattleLoop()
		{
			if (!this.showing)
			{
				return;
			}
			for (int i = 0; i < this.m_infiniteScrollView.m_scrollItemList.Count; i++)
			{
				UiBattleScrollSelectItem uiBattleScrollSelectItem = this.m_infiniteScrollView.m_scrollItemList[i] as UiBattleScrollSelectItem;
				if (uiBattleScrollSelectItem != null)
				{
					uiBattleScrollSelectItem.UpdateUsableState();
				}
			}
			if (this.m_lastSelectOriginalCommandSkillId != this.selectingOriginalCommandSkillId)
			{
				this.m_lastSelectOriginalCommandSkillId = this.selectingOriginalCommandSkillId;
				this.m_lastNormalizedPosition = ((!(this.m_scrollRect != null)) ? -1f : this.m_scrollRect.verticalNormalizedPosition);
			}
		}

		/// <summary>
		/// Returns false when there is no character or no unlocked recipe. Rows hold selectUiNum
		/// entries, e.g. 5 recipes at 2 per row give 3 rows.
		/// </summary>
		private bool OpenSkillList()
		{
			List<MstOriginalCommand0601Data.Param> unlockedList = this.unlocked06SkillList;
			bool result;
			if (this.m_battleWindow.selectBattleChara == null || unlockedList.IsNullOrEmpty<MstOriginalCommand0601Data.Param>())
			{
				result = false;
			}
			else
			{
				this.SetActive(true);
				int scrollItemNum = Mathf.CeilToInt((float)unlockedList.Count / this.m_scrollItemBase.selectUiNum);
				this.m_infiniteScrollView.Initialize(scrollItemNum);
				int lastSelectIndex = 0;
				float normalizedPosition = -1f;
				// Restore order: first the recipe focused last time, with its scroll offset, if it
				// is still unlocked. Otherwise, for Action or All cursor memory, the character's
				// last skill from BattleManager; otherwise the first entry.
				if (!this.m_lastSelectOriginalCommandSkillId.IsNullOrEmpty())
				{
					lastSelectIndex = unlockedList.FindIndex((MstOriginalCommand0601Data.Param x) => x.m_id == this.m_lastSelectOriginalCommandSkillId);
					if (lastSelectIndex >= 0)
					{
						normalizedPosition = this.m_lastNormalizedPosition;
					}
				}
				else
				{
					if (SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == BattleCursor.Action || SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == BattleCursor.All)
					{
						string playerLastSelectOriginalCommandSkillId = SingletonMonoBehaviour<BattleManager>.instance.GetPlayerLastSelectOriginalCommandSkillId(this.m_battleWindow.selectBattleChara.charaStatus.characterId);
						if (!playerLastSelectOriginalCommandSkillId.IsNullOrEmpty())
						{
							lastSelectIndex = unlockedList.FindIndex((MstOriginalCommand0601Data.Param x) => x.m_id == playerLastSelectOriginalCommandSkillId);
						}
					}
				}
				if (lastSelectIndex < 0)
				{
					lastSelectIndex = 0;
				}
				if (normalizedPosition >= 0f)
				{
					this.m_infiniteScrollView.Scroll(normalizedPosition, true);
				}
				else
				{
					// The index is split into row and slot, e.g. entry 5 at 3 per row is row 1,
					// slot 2, so the cursor lands on the exact entry.
					this.m_infiniteScrollView.Scroll(lastSelectIndex / this.m_scrollItemBase.selectUiNum, true);
				}
				this.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(lastSelectIndex / this.m_scrollItemBase.selectUiNum).m_selectUis[lastSelectIndex % this.m_scrollItemBase.selectUiNum], false);
				this.m_scrollItemCaptionMp.gameObject.SetActive(false);
				this.m_scrollItemCaptionEn.gameObject.SetActive(true);
				this.m_scrollItemCaptionCt.gameObject.SetActive(false);
				this.m_scrollItemCaptionItemNum.gameObject.SetActive(false);
				result = true;
			}
			return result;
		}

		private void OnBtnCancelClicked(UiSelectableController clickedUi)
		{
			this.ClearLastSelect();
			this.m_battleWindow.ReturnBattleUiState();
		}

		/// <summary>
		/// An id that matches no recipe does nothing. The cost uses a reduction ratio of 0. The
		/// pick is rejected without a character, without eat skill data, or when running cost plus
		/// this cost is unaffordable.
		/// </summary>
		private void OnBtnScrollItemClicked(UiSelectableController clickedUi)
		{
			UiBattleScrollSelectItem uiBattleScrollSelectItem = clickedUi.m_parentScrollItem as UiBattleScrollSelectItem;
			if (uiBattleScrollSelectItem != null)
			{
				this.selectEatSkillId = uiBattleScrollSelectItem.GetSelectedOriginalCommandSkillId(clickedUi);
				int index = this.mstOrgCommand0601DataList.FindIndex((MstOriginalCommand0601Data.Param x) => x.m_id == this.selectEatSkillId);
				if (index >= 0)
				{
					MstOriginalCommand0601Data.Param param = this.mstOrgCommand0601DataList[index];
					MstSkillData.Param eatSkillData = BattleCommon.GetEatSkillData(param);
					int reqMp = (!(this.m_battleWindow.selectBattleChara != null)) ? 0 : BattleCommon.GetSkillCostMp(this.selectEatSkillId, this.m_battleWindow.selectBattleChara.charaStatus, 0);
					if (this.m_battleWindow.selectBattleChara == null)
					{
						param = null;
					}
					else
					{
						if (eatSkillData == null)
						{
							param = null;
						}
						else
						{
							if (!BattleCommon.CheckSkillUsable(this.m_battleWindow.selectBattleChara, this.selectEatSkillId, reqMp + this.m_totalCostEn, false, true))
							{
								param = null;
							}
						}
					}
					if (param != null)
					{
						// Cost is added only for an accepted pick, and the window then hands over
						// control to target selection.
						this.m_totalCostEn += reqMp;
						this.m_originalCommandWindow.originalCommandActionParam = new OriginalCommand06ActionParam(this.selectEatSkillId, param.m_sourceSkillId, (EatType)param.m_eatType);
						this.m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.SelectTarget);
					}
				}
			}
		}

		[Header("UiBattleOriginalCommand06Window")]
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
		/// -1 means no saved scroll offset.
		/// </summary>
		private float m_lastNormalizedPosition;

		/// <summary>
		/// Recipe id focused while the window was shown; Open uses it to restore the cursor.
		/// </summary>
		private string m_lastSelectOriginalCommandSkillId = null;

		private int m_totalCostEn = 0;
	}
}
