using static Garveto.ExcelDefine;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// Menu that lists absorb-type skills whose source skill the active character owns, and starts
	/// targeting once the player picks one.
	/// </summary>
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
					UiBattleScrollSelectItem component = this.selectingUi.m_parentScrollItem as UiBattleScrollSelectItem;
					if (component != null)
					{
						return component.GetSelectedOriginalCommandSkillId(this.selectingUi);
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Maps the skill under the cursor to its source skill through the master row; null when
		/// there is no cursor or the id is unknown.
		/// </summary>
		public string selectingSourceSkillId
		{
			get
			{
				string selectingOriginalCommandSkillId = this.selectingOriginalCommandSkillId;
				bool flag = !selectingOriginalCommandSkillId.IsNullOrEmpty();
				if (flag)
				{
					int num = this.mstOrgCommand0601DataList.FindIndex((MstOriginalCommand0601Data.Param x) => x.m_id == selectingOriginalCommandSkillId);
					bool flag2 = num >= 0;
					if (flag2)
					{
						MstOriginalCommand0601Data.Param param = this.mstOrgCommand0601DataList[num];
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

		public List<MstOriginalCommand0601Data.Param> unlocked06SkillList
		{
			get
			{
				// Null, not an empty list, when master data is missing or no character is
				// selected.
				bool flag = this.mstOrgCommand0601DataList.IsNullOrEmpty<MstOriginalCommand0601Data.Param>() || this.m_battleWindow.selectBattleChara == null;
				List<MstOriginalCommand0601Data.Param> result;
				if (flag)
				{
					result = null;
				}
				else
				{
					List<MstOriginalCommand0601Data.Param> list = this.mstOrgCommand0601DataList.FindAll((MstOriginalCommand0601Data.Param x) => this.m_battleWindow.selectBattleChara.charaStatus.HaveSkillSpritnite(x.m_sourceSkillId));
					list.Sort(new Comparison<MstOriginalCommand0601Data.Param>(this.CompareUnlockedSkill));
					result = list;
				}
				return result;
			}
		}

		/// <summary>
		/// Orders unlocked skills by where their source skill sits in the character's command list.
		/// It never returns 0, so equal positions, such as two sources both missing at -1, compare
		/// inconsistently.
		/// </summary>
		private int CompareUnlockedSkill(MstOriginalCommand0601Data.Param a, MstOriginalCommand0601Data.Param b)
		{
			int num = this.m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex((BattleSpritniteParameter x) => x.baseSkillId == a.m_sourceSkillId);
			int num2 = this.m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex((BattleSpritniteParameter x) => x.baseSkillId == b.m_sourceSkillId);
			return (num >= num2) ? 1 : -1;
		}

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

		public override void Open()
		{
			if (this.showing)
			{
				return;
			}
			// Cleared on every open so an earlier pick does not carry over.
			this.selectEatSkillId = null;
			this.m_totalCostEn = this.m_battleWindow.selectBattleChara.charaStatus.originalCommandCostEnergy;
			// If nothing is unlocked, the menu acts as if cancel were pressed, which also forgets
			// the saved cursor.
			bool flag = !this.OpenSkillList();
			if (flag)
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

		public override void UpdateBattleLoop()
		{
			if (!this.showing)
			{
				return;
			}
			for (int i = 0; i < this.m_infiniteScrollView.m_scrollItemList.Count; i++)
			{
				UiBattleScrollSelectItem component = this.m_infiniteScrollView.m_scrollItemList[i] as UiBattleScrollSelectItem;
				bool flag = component != null;
				if (flag)
				{
					component.UpdateUsableState();
				}
			}
			// Unlike the two-pick menu, the scroll position is saved only when the cursor item
			// changes.
			bool flag2 = this.m_lastSelectOriginalCommandSkillId != this.selectingOriginalCommandSkillId;
			if (flag2)
			{
				this.m_lastSelectOriginalCommandSkillId = this.selectingOriginalCommandSkillId;
				this.m_lastNormalizedPosition = ((!(this.m_scrollRect != null)) ? -1f : this.m_scrollRect.verticalNormalizedPosition);
			}
		}

		private bool OpenSkillList()
		{
			List<MstOriginalCommand0601Data.Param> list = this.unlocked06SkillList;
			bool flag = this.m_battleWindow.selectBattleChara == null || list.IsNullOrEmpty<MstOriginalCommand0601Data.Param>();
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				this.SetActive(true);
				int num = Mathf.CeilToInt((float)list.Count / (float)this.m_scrollItemBase.selectUiNum);
				this.m_infiniteScrollView.Initialize(num);
				int num2 = 0;
				float normalizedPosition = -1f;
				bool flag2 = !this.m_lastSelectOriginalCommandSkillId.IsNullOrEmpty();
				if (flag2)
				{
					// Remembered ids are master row ids, not source skill ids, so the lookup
					// matches on m_id.
					num2 = list.FindIndex((MstOriginalCommand0601Data.Param x) => x.m_id == this.m_lastSelectOriginalCommandSkillId);
					bool flag3 = num2 >= 0;
					if (flag3)
					{
						normalizedPosition = this.m_lastNormalizedPosition;
					}
				}
				else
				{
					bool flag4 = SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == BattleCursor.Action || SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == BattleCursor.All;
					if (flag4)
					{
						string playerLastSelectOriginalCommandSkillId = SingletonMonoBehaviour<BattleManager>.instance.GetPlayerLastSelectOriginalCommandSkillId(this.m_battleWindow.selectBattleChara.charaStatus.characterId);
						bool flag5 = !playerLastSelectOriginalCommandSkillId.IsNullOrEmpty();
						if (flag5)
						{
							num2 = list.FindIndex((MstOriginalCommand0601Data.Param x) => x.m_id == playerLastSelectOriginalCommandSkillId);
						}
					}
				}
				bool flag6 = num2 < 0;
				if (flag6)
				{
					num2 = 0;
				}
				bool flag7 = normalizedPosition >= 0f;
				if (flag7)
				{
					this.m_infiniteScrollView.Scroll(normalizedPosition, true);
				}
				else
				{
					this.m_infiniteScrollView.Scroll(num2 / this.m_scrollItemBase.selectUiNum, true);
				}
				this.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(num2 / this.m_scrollItemBase.selectUiNum).m_selectUis[num2 % this.m_scrollItemBase.selectUiNum], false);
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
			// Cancel drops the remembered cursor, so the next open uses the cross-battle memory or
			// the first row.
			this.ClearLastSelect();
			this.m_battleWindow.ReturnBattleUiState();
		}

		private void OnBtnScrollItemClicked(UiSelectableController clickedUi)
		{
			UiBattleScrollSelectItem component = clickedUi.m_parentScrollItem as UiBattleScrollSelectItem;
			bool flag = component != null;
			if (flag)
			{
				this.selectEatSkillId = component.GetSelectedOriginalCommandSkillId(clickedUi);
				int num = this.mstOrgCommand0601DataList.FindIndex((MstOriginalCommand0601Data.Param x) => x.m_id == this.selectEatSkillId);
				bool flag2 = num >= 0;
				if (flag2)
				{
					MstOriginalCommand0601Data.Param eatSkillId = this.mstOrgCommand0601DataList[num];
					MstSkillData.Param eatSkillData = BattleCommon.GetEatSkillData(eatSkillId);
					// The cost uses 0 as the extra argument here, while the two-pick menu passes
					// 50.
					int num2 = (!(this.m_battleWindow.selectBattleChara != null)) ? 0 : BattleCommon.GetSkillCostMp(this.selectEatSkillId, this.m_battleWindow.selectBattleChara.charaStatus, 0);
					bool flag3 = this.m_battleWindow.selectBattleChara == null;
					if (flag3)
					{
						eatSkillId = null;
					}
					else
					{
						bool flag4 = eatSkillData == null;
						if (flag4)
						{
							eatSkillId = null;
						}
						else
						{
							// Affordability includes the base cost already in the total; a pick is
							// rejected when there is no character or no absorb skill data for the
							// row.
							bool flag5 = !BattleCommon.CheckSkillUsable(this.m_battleWindow.selectBattleChara, this.selectEatSkillId, num2 + this.m_totalCostEn, false, true);
							if (flag5)
							{
								eatSkillId = null;
							}
						}
					}
					bool flag6 = eatSkillId != null;
					if (flag6)
					{
						// The total changes only when the pick is accepted, so rejected clicks
						// leave it as it was.
						this.m_totalCostEn += num2;
						this.m_originalCommandWindow.originalCommandActionParam = new OriginalCommand06ActionParam(this.selectEatSkillId, eatSkillId.m_sourceSkillId, (EatType)eatSkillId.m_eatType);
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

		private float m_lastNormalizedPosition;

		private string m_lastSelectOriginalCommandSkillId = null;

		private int m_totalCostEn = 0;
	}
}
