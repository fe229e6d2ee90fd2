/*
 * Runs a battle menu where the player picks several spritnites from a scrolling grid, one per
 * click, to build one combined command. Open sets the running energy cost to the character's base
 * original-command cost, and each accepted pick adds that spritnite's reduced cost. When the
 * number of picks reaches the recipe size, CheckMixSkill looks for a matching recipe, and the
 * picks go to the original-command window before target selection. Cancel removes the last pick
 * and refunds its cost. UpdateBattleLoop runs each frame: it refreshes usability, exits when
 * energy drops below the running cost, and remembers the cursor for the next Open.
 */
using static Garveto.ExcelDefine;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiBattleOriginalCommand05Window : UiBattleBaseWindow
	{
		public override bool showing
		{
			get
			{
				return base.gameObject.activeSelf;
			}
		}

		/// <summary>
		/// Skill id under the cursor, read through the row that owns the focused selectable; null
		/// when nothing is focused or the row is not a battle scroll select item.
		/// </summary>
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
		/// Spritnite under the cursor, found the same way; UpdateBattleLoop stores it so the next
		/// Open can restore the cursor.
		/// </summary>
		public BattleSpritniteParameter selectingSpritnite
		{
			get
			{
				if (this.selectingUi != null)
				{
					UiBattleScrollSelectItem uiBattleScrollSelectItem = this.selectingUi.m_parentScrollItem as UiBattleScrollSelectItem;
					if (uiBattleScrollSelectItem != null)
					{
						return uiBattleScrollSelectItem.GetSelectedSpritnite(this.selectingUi);
					}
				}
				return null;
			}
		}

		private List<MstOriginalCommand0501Data.Param> mstOrgCommand0501DataList
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0501DataList();
			}
		}

		public List<BattleSpritniteParameter> selectedSpritniteList
		{
			get
			{
				return this.m_selectedSpritniteList;
			}
		}

		/// <summary>
		/// Number of picks that completes a selection, taken from the first recipe only; indexing
		/// [0] throws if the master list is empty.
		/// </summary>
		private int skillSelectNum
		{
			get
			{
				return this.mstOrgCommand0501DataList[0].m_recipeSkillId.Length;
			}
		}

		/// <summary>
		/// Base cost plus the reduced cost of each pick so far, e.g. base 10 with picks costing 4
		/// and 6 gives 20.
		/// </summary>
		public int totalCostEn
		{
			get
			{
				return this.m_totalCostEn;
			}
		}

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

		/// <summary>
		/// A negative position means no saved scroll offset, so OpenSkillList falls back to the
		/// saved battle cursor and scrolls by row.
		/// </summary>
		public void ClearLastSelect()
		{
			this.m_lastNormalizedPosition = -1f;
			this.m_lastSelectSpritnite = null;
		}

		/// <summary>
		/// Returns at once if the window is already visible, so a selection in progress is kept. If
		/// the character has no spritnites, the battle UI is reset instead.
		/// </summary>
		public override void Open()
		{
			if (this.showing)
			{
				return;
			}
			this.m_selectedSpritniteList.Clear();
			this.m_totalCostEn = this.m_battleWindow.selectBattleChara.charaStatus.originalCommandCostEnergy;
			if (!this.OpenSkillList())
			{
				this.m_battleWindow.ResetBattleUiState();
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
		/// Resets the battle UI when current energy no longer covers the running cost, e.g. cost 20
		/// against 18 energy. Without a ScrollRect the saved offset is -1.
		/// </summary>
		public override void UpdateBattleLoop()
		{
			if (!this.showing)
			{
				return;
			}
			if (this.m_battleWindow.selectBattleChara.charaStatus.nowEnergy < this.m_totalCostEn)
			{
				this.m_battleWindow.ResetBattleUiState();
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
			this.m_lastSelectSpritnite = this.selectingSpritnite;
			this.m_lastNormalizedPosition = ((!(this.m_scrollRect != null)) ? -1f : this.m_scrollRect.verticalNormalizedPosition);
		}

		/// <summary>
		/// Returns false and leaves the window hidden when there is no character or it has no
		/// command spritnites. Each row holds selectUiNum entries, so 7 spritnites at 3 per row
		/// give ceil(7/3) = 3 rows.
		/// </summary>
		private bool OpenSkillList()
		{
			bool result;
			if (this.m_battleWindow.selectBattleChara == null || this.m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.IsNullOrEmpty<BattleSpritniteParameter>())
			{
				result = false;
			}
			else
			{
				this.SetActive(true);
				int scrollItemNum = Mathf.CeilToInt((float)this.m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.Count / this.m_scrollItemBase.selectUiNum);
				this.m_infiniteScrollView.Initialize(scrollItemNum);
				int lastSelectIndex = 0;
				float normalizedPosition = -1f;
				// Restore order: first the spritnite focused last time, with its scroll offset, if
				// it is still in the list. Otherwise, when cursor memory is Action or All, the
				// skill BattleManager remembers for this character.
				if (this.m_lastSelectSpritnite != null)
				{
					lastSelectIndex = this.m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.IndexOf(this.m_lastSelectSpritnite);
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
							lastSelectIndex = this.m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.FindIndex((BattleSpritniteParameter x) => x.baseSkillId == playerLastSelectOriginalCommandSkillId);
						}
					}
				}
				// A spritnite no longer in the list, or a saved skill not found, gives -1 and
				// falls back to the first entry.
				if (lastSelectIndex < 0)
				{
					lastSelectIndex = 0;
				}
				// Turns the entry index into a row index, e.g. entry 5 at 3 per row is row 1; the
				// cursor then goes on that row's first entry.
				lastSelectIndex /= this.m_scrollItemBase.selectUiNum;
				if (normalizedPosition >= 0f)
				{
					this.m_infiniteScrollView.Scroll(normalizedPosition, true);
				}
				else
				{
					this.m_infiniteScrollView.Scroll(lastSelectIndex, true);
				}
				this.SetSelectUi(this.m_infiniteScrollView.GetScrollItem(lastSelectIndex).m_selectUis[0], false);
				this.m_scrollItemCaptionMp.gameObject.SetActive(false);
				this.m_scrollItemCaptionEn.gameObject.SetActive(true);
				this.m_scrollItemCaptionCt.gameObject.SetActive(false);
				this.m_scrollItemCaptionItemNum.gameObject.SetActive(false);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Returns the first recipe whose ingredient set equals the picks' base skill ids. Returns
		/// null when there are too few picks, no recipes or no match. Order is ignored: picks A,B
		/// match recipe B,A, but picks A,A do not match A,B because B is never picked.
		/// </summary>
		private string CheckMixSkill()
		{
			string result;
			if (this.mstOrgCommand0501DataList.IsNullOrEmpty<MstOriginalCommand0501Data.Param>() || this.m_selectedSpritniteList.IsNullOrEmpty<BattleSpritniteParameter>() || this.m_selectedSpritniteList.Count < this.skillSelectNum)
			{
				result = null;
			}
			else
			{
				string mixSkillId = null;
				for (int i = 0; i < this.mstOrgCommand0501DataList.Count; i++)
				{
					MstOriginalCommand0501Data.Param mstData = this.mstOrgCommand0501DataList[i];
					// The first clause checks that no pick is outside the recipe; the second
					// checks that no ingredient is missing from the picks.
					if (this.m_selectedSpritniteList.FindIndex((BattleSpritniteParameter x) => Array.IndexOf<string>(mstData.m_recipeSkillId, x.baseSkillId) < 0) < 0 && Array.FindIndex<string>(mstData.m_recipeSkillId, (string x) => this.m_selectedSpritniteList.FindIndex((BattleSpritniteParameter y) => x == y.baseSkillId) < 0) < 0)
					{
						mixSkillId = mstData.m_id;
						break;
					}
				}
				result = mixSkillId;
			}
			return result;
		}

		/// <summary>
		/// Preview for when exactly one pick is held: returns the recipe that the given spritnite
		/// would complete with it, working on a copy so the selection is unchanged. Any other pick
		/// count returns null.
		/// </summary>
		public string CheckMixSkillPlan(BattleSpritniteParameter selectingSpritnite)
		{
			string result;
			if (selectingSpritnite == null || this.mstOrgCommand0501DataList.IsNullOrEmpty<MstOriginalCommand0501Data.Param>() || this.m_selectedSpritniteList.IsNullOrEmpty<BattleSpritniteParameter>() || this.m_selectedSpritniteList.Count != 1)
			{
				result = null;
			}
			else
			{
				List<BattleSpritniteParameter> tmpSpritniteList = new List<BattleSpritniteParameter>(this.m_selectedSpritniteList);
				tmpSpritniteList.Add(selectingSpritnite);
				string mixSkillId = null;
				for (int i = 0; i < this.mstOrgCommand0501DataList.Count; i++)
				{
					MstOriginalCommand0501Data.Param mstData = this.mstOrgCommand0501DataList[i];
					if (tmpSpritniteList.FindIndex((BattleSpritniteParameter x) => Array.IndexOf<string>(mstData.m_recipeSkillId, x.baseSkillId) < 0) < 0 && Array.FindIndex<string>(mstData.m_recipeSkillId, (string x) => tmpSpritniteList.FindIndex((BattleSpritniteParameter y) => x == y.baseSkillId) < 0) < 0)
					{
						mixSkillId = mstData.m_id;
						break;
					}
				}
				result = mixSkillId;
			}
			return result;
		}

		/// <summary>
		/// With no picks, goes back to the previous battle UI state. Otherwise it undoes only the
		/// latest pick and refunds the same reduced cost, so the running cost stays equal to base
		/// plus the remaining picks.
		/// </summary>
		private void OnBtnCancelClicked(UiSelectableController clickedUi)
		{
			if (this.m_selectedSpritniteList.IsNullOrEmpty<BattleSpritniteParameter>())
			{
				this.m_battleWindow.ReturnBattleUiState();
			}
			else
			{
				BattleSpritniteParameter battleSpritniteParameter = this.m_selectedSpritniteList[this.m_selectedSpritniteList.Count - 1];
				this.m_totalCostEn -= BattleCommon.GetSkillCostMp(battleSpritniteParameter.baseSkillId, this.m_battleWindow.selectBattleChara.charaStatus, BattleCommon.ORIGINAL_05_COST_CUT_RATIO);
				this.m_selectedSpritniteList.Remove(battleSpritniteParameter);
				for (int i = 0; i < this.m_infiniteScrollView.m_scrollItemList.Count; i++)
				{
					UiBattleScrollSelectItem uiBattleScrollSelectItem = this.m_infiniteScrollView.m_scrollItemList[i] as UiBattleScrollSelectItem;
					if (uiBattleScrollSelectItem != null && uiBattleScrollSelectItem.gameObject.activeInHierarchy)
					{
						uiBattleScrollSelectItem.UpdateItem(uiBattleScrollSelectItem.nowItemIndex);
					}
				}
			}
		}

		/// <summary>
		/// Ignored once the selection is full. A pick is rejected without a character, or when the
		/// character can't afford the running cost plus this pick, e.g. 15 + 6 is checked as 21.
		/// </summary>
		private void OnBtnScrollItemClicked(UiSelectableController clickedUi)
		{
			if (this.m_selectedSpritniteList.Count < this.skillSelectNum)
			{
				UiBattleScrollSelectItem uiBattleScrollSelectItem = clickedUi.m_parentScrollItem as UiBattleScrollSelectItem;
				if (uiBattleScrollSelectItem != null)
				{
					BattleSpritniteParameter selectedSpritnite = uiBattleScrollSelectItem.GetSelectedSpritnite(clickedUi);
					if (selectedSpritnite != null)
					{
						int reqMp = (!(this.m_battleWindow.selectBattleChara != null)) ? 0 : BattleCommon.GetSkillCostMp(selectedSpritnite.baseSkillId, this.m_battleWindow.selectBattleChara.charaStatus, BattleCommon.ORIGINAL_05_COST_CUT_RATIO);
						if (this.m_battleWindow.selectBattleChara == null)
						{
							selectedSpritnite = null;
						}
						else
						{
							if (!BattleCommon.CheckSkillUsable(this.m_battleWindow.selectBattleChara, selectedSpritnite.baseSkillId, reqMp + this.m_totalCostEn, false, true))
							{
								selectedSpritnite = null;
							}
						}
						if (selectedSpritnite != null)
						{
							this.m_selectedSpritniteList.Add(selectedSpritnite);
							uiBattleScrollSelectItem.UpdateItem(uiBattleScrollSelectItem.nowItemIndex);
							this.m_totalCostEn += reqMp;
							// The final pick hands over the picks and the matched recipe id (null
							// if none matches) and moves to target selection; earlier picks only
							// play the confirm sound.
							if (this.m_selectedSpritniteList.Count >= this.skillSelectNum)
							{
								string mixSkillId = this.CheckMixSkill();
								this.m_originalCommandWindow.originalCommandActionParam = new OriginalCommand05ActionParam(this.m_selectedSpritniteList, mixSkillId);
								this.m_battleWindow.ChangeBattleUiState(UiBattleWindow.BattleUiState.SelectTarget);
							}
							else
							{
								SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.DECIDE);
							}
						}
					}
				}
			}
		}

		[SerializeField]
		[Header("UiBattleOriginalCommand05Window")]
		private UiBattleOriginalCommandWindow m_originalCommandWindow;

		[SerializeField]
		private UiSelectableController m_btnCancel;

		/// <summary>
		/// Its selectUiNum gives the number of entries per grid row.
		/// </summary>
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

		private int m_totalCostEn = 0;

		private float m_lastNormalizedPosition;

		private BattleSpritniteParameter m_lastSelectSpritnite = null;

		/// <summary>
		/// Picks in click order; cancel removes the last one.
		/// </summary>
		private List<BattleSpritniteParameter> m_selectedSpritniteList = new List<BattleSpritniteParameter>();
	}
}
