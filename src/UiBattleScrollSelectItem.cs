/*
 * Fills and refreshes one row of battle command buttons in an infinite scroll list. Each row shows
 * a block of selectUiNum entries. Depending on the battle window's selected action type, the
 * entries come from the selected character's spritnite list, the scroll window's item list, or the
 * unlocked skill list of the chosen original command. UpdateItem writes names, icons and the two
 * slot texts and caches each slot's source entry, then calls UpdateUsableState. UpdateUsableState
 * recolors the visible buttons and switches their clicks on or off, and it can also be called on
 * its own to refresh a row after battle state changes. The GetSelected methods map a clicked
 * controller back to the entry cached for its slot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiBattleScrollSelectItem : UiInfiniteScrollItemBase
	{
		/// <summary>
		/// Highlight color for spritnite buttons already picked in the Original05 or Original08
		/// sub-windows.
		/// </summary>
		private static readonly Color COLOR_SELECTED_SKILL = new Color32(0xf0, 0x9b, 0x14, 0xff);

		/// <summary>
		/// The serialized arrays are parallel per-button widgets, indexed by the same slot number
		/// as m_selectUis, so each must hold at least selectUiNum elements.
		/// </summary>
		[SerializeField]
		private Text[] m_txtNames;
		[SerializeField]
		private Image[] m_imgIcons;
		[SerializeField]
		private Text[] m_txtSlot1;
		[SerializeField]
		private Text[] m_txtSlot2;
		[SerializeField]
		private GameObject[] m_goSelectedNo;
		[SerializeField]
		private Text[] m_txtSelectedNo;

		/// <summary>戦闘画面</summary>
		private UiBattleWindow m_battleWindow;
		/// <summary>戦闘画面</summary>
		private UiBattleWindow battleWindow
		{
			get
			{
				if (m_battleWindow == null)
				{
					// Looked up on first access and reused while it stays non-null.
					m_battleWindow = SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow;
				}
				return m_battleWindow;
			}
		}

		/// <summary>
		/// 選択しているボタンが表すスクロールのインデックス
		/// </summary>
		public int nowItemIndex { get { return m_nowItemIndex; } }

		/// <summary>
		/// Found with GetComponentInParent the first time GetItemFromIndex runs for an Item action,
		/// then kept.
		/// </summary>
		private UiBattleScrollSelectWindow m_scrollSelectWindow;
		/// <summary>
		/// The next three arrays hold, per button slot, the entry that slot currently shows. The
		/// GetSelected methods read them back, so their contents only mean something after
		/// UpdateItem has run.
		/// </summary>
		private BattleSpritniteParameter[] m_spritnites;
		private Item[] m_items;
		private string[] m_orgCommandSkillIds;
		/// <summary>
		/// Raw row index from UpdateItem, stored even when it is negative.
		/// </summary>
		private int m_nowItemIndex;
		/// <summary>
		/// Index in the source list of this row's first button, equal to the row index times
		/// selectUiNum.
		/// </summary>
		private int m_startIndex;
		/// <summary>残りクールタイム</summary>
		private int[] m_remainCoolTurns;

		/// <summary>
		/// Sizes the per-slot caches right after base.Awake. This relies on selectUiNum already
		/// being set at that point.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			m_spritnites = new BattleSpritniteParameter[selectUiNum];
			m_items = new Item[selectUiNum];
			m_orgCommandSkillIds = new string[selectUiNum];
			m_remainCoolTurns = new int[selectUiNum];
		}

		private void OnDisable()
		{
			// Runs only when the object has really left the active hierarchy. It hides each slot's
			// m_goSelectUi so that no selection marker is left over when the row is shown again.
			if (!gameObject.activeInHierarchy && !m_selectUis.IsNullOrEmpty())
			{
				for (int i = 0; i < m_selectUis.Length; ++i)
				{
					m_selectUis[i].m_goSelectUi.SetActive(false);
				}
			}
		}

		/// <summary>
		/// A null or empty name means the slot has no entry, so every widget is cleared and the
		/// button is hidden. selectedNo is a 1-based pick order, and zero or the default -1 hides
		/// the badge.
		/// </summary>
		private void SetButton(int uiIndex, string showName, string slot1, string slot2, Sprite showIcon, int selectedNo = -1)
		{
			if (showName.IsNullOrEmpty())
			{
				m_imgIcons[uiIndex].sprite = null;
				m_txtNames[uiIndex].text = null;
				m_txtSlot1[uiIndex].text = null;
				m_txtSlot2[uiIndex].text = null;
				m_goSelectedNo[uiIndex].SetActive(false);
				m_selectUis[uiIndex].gameObject.SetActive(false);
			}
			else
			{
				m_imgIcons[uiIndex].sprite = showIcon;
				m_txtNames[uiIndex].text = showName;
				m_txtSlot1[uiIndex].text = slot1;
				m_txtSlot2[uiIndex].text = slot2;

				if (selectedNo > 0)
				{
					m_txtSelectedNo[uiIndex].text = selectedNo.ToString();
					m_goSelectedNo[uiIndex].SetActive(true);
				}
				else
				{
					m_goSelectedNo[uiIndex].SetActive(false);
				}
				m_selectUis[uiIndex].gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Tints the icon and the three texts together; the selected-number badge keeps its own
		/// color.
		/// </summary>
		private void SetColor(int uiIndex, Color color)
		{
			m_imgIcons[uiIndex].color = color;
			m_txtNames[uiIndex].color = color;
			m_txtSlot1[uiIndex].color = color;
			m_txtSlot2[uiIndex].color = color;
		}

		public override void UpdateItem(int itemIndex)
		{
			//残りクールタイムを初期化
			System.Array.Clear(m_remainCoolTurns, 0, m_remainCoolTurns.Length);

			m_nowItemIndex = itemIndex;
			// A negative row index keeps the old button contents and skips UpdateUsableState; only
			// the cooldown cache has been reset.
			if (itemIndex < 0)
			{
				return;
			}

			// Example: with selectUiNum of 4, row 3 shows list entries 12 through 15. Entries past
			// the end of the list come back null, which hides their buttons.
			m_startIndex = itemIndex * selectUiNum;

			switch (battleWindow.selectedActionType)
			{
				case BattleActionType.Skill:
					// For skill rows, slot1 shows the MP cost with no cost cut. Slot2 shows the
					// remaining cooldown after the BTL0116 prefix, or the master cooldown when
					// none remains. The remaining turns are cached so UpdateUsableState can tell
					// when slot2 must be rewritten.
					for (int i = 0; i < selectUiNum; ++i)
					{
						string showName = null;
						string slot1 = null;
						string slot2 = null;
						Sprite showIcon = null;

						m_spritnites[i] = GetBattleSpritniteFromIndex(m_startIndex + i);
						if (m_spritnites[i] != null)
						{
							showName = m_spritnites[i].baseSkillName;
							//コスト
							int skillCostMp = BattleCommon.GetSkillCostMp(m_spritnites[i].baseSkillId, battleWindow.selectBattleChara.charaStatus, 0);
							slot1 = skillCostMp.ToString();
							//クールタイムを取得
							m_remainCoolTurns[i] = battleWindow.selectBattleChara.battlePoint.GetRemainCoolTurn(m_spritnites[i].baseSkillId);
							if (m_remainCoolTurns[i] > 0)
							{
								//クールタイム中の場合は残りクールタイムを表示
								slot2 = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0116")
									+ m_remainCoolTurns[i].ToString();
							}
							else
							{
								//もとのクールタイムを表示
								slot2 = m_spritnites[i].baseMstSkillData.m_coolTurn.ToString();
							}
							showIcon = UiCommon.GetSkillIconSprite(m_spritnites[i].baseSkillId);
						}

						SetButton(i, showName, slot1, slot2, showIcon);
					}
					break;
				case BattleActionType.Item:
					for (int i = 0; i < selectUiNum; ++i)
					{
						string showName = null;
						string slot1 = null;
						string slot2 = null;
						Sprite showIcon = null;

						m_items[i] = GetItemFromIndex(m_startIndex + i);
						if (m_items[i] != null)
						{
							// The master-data name is used when present, otherwise the raw item
							// id. Slot1 stays empty and slot2 shows the possession count.
							showName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(m_items[i].itemId);							
							if (showName.IsNullOrEmpty())
							{
								showName = m_items[i].itemId;
							}

							slot2 = m_items[i].possessionNumber.ToString();
							showIcon = UiCommon.GetItemIconSprite(m_items[i].itemId);
						}

						SetButton(i, showName, slot1, slot2, showIcon);
					}

					break;

				case BattleActionType.Original:
					for (int i = 0; i < selectUiNum; ++i)
					{
						m_orgCommandSkillIds[i] = GetOriginalCommandSkillIdFromIndex(m_startIndex + i);

						string showName = null;
						string slot1 = null;
						string slot2 = null;
						Sprite showIcon = null;

						int selectedNumber = -1;

						// Original01 to 04, 06 and 07 list unlocked skill ids, and their shown
						// cost is the MP cost with the command's cut ratio plus the stock cost.
						switch (battleWindow.selectedOriginalCommand)
						{
							case OriginalCommand.Original01:
							case OriginalCommand.Original02:
							case OriginalCommand.Original03:
							case OriginalCommand.Original04:
							case OriginalCommand.Original06:
							case OriginalCommand.Original07:
								if (m_orgCommandSkillIds[i] != null)
								{
									showName = BattleCommon.GetOriginalCommandSkillName(m_orgCommandSkillIds[i]);

									int costCutRatio = GetOriginalCommandCostCutRatio();
									int stockCost = GetOriginalCommandStockCost();
									int skillCostMp = BattleCommon.GetSkillCostMp(m_orgCommandSkillIds[i], battleWindow.selectBattleChara.charaStatus, costCutRatio);
									int actualCost = skillCostMp + stockCost;
									slot1 = actualCost.ToString();
								}
								break;

							case OriginalCommand.Original05:
							case OriginalCommand.Original08:
								m_spritnites[i] = GetBattleSpritniteFromIndex(m_startIndex + i);
								if (m_spritnites[i] != null)
								{
									showName = m_spritnites[i].baseSkillName;

									int costCutRatio = GetOriginalCommandCostCutRatio();
									int stockCost = GetOriginalCommandStockCost();
									int skillCostMp = BattleCommon.GetSkillCostMp(m_spritnites[i].baseSkillId, battleWindow.selectBattleChara.charaStatus, costCutRatio);
									// The stock cost is added only when it equals the character's
									// originalCommandCostEnergy. For example, an MP cost of 10
									// with a stock cost of 5 shows 15 when that energy is 5, and
									// 10 when it is 8.
									int actualCost = skillCostMp + (battleWindow.selectBattleChara.charaStatus.originalCommandCostEnergy != stockCost ? 0 : stockCost);
									slot1 = actualCost.ToString();

									if (battleWindow.selectedOriginalCommand == OriginalCommand.Original05)
									{
										// IndexOf gives -1 for a spritnite that was not picked,
										// which keeps the badge hidden. A spritnite picked first,
										// at index 0, is shown as 1 after the increment below.
										selectedNumber = battleWindow.originalCommandWindow.originalCommand05Window.selectedSpritniteList.IndexOf(m_spritnites[i]);
									}
									if (battleWindow.selectedOriginalCommand == OriginalCommand.Original08)
									{
										selectedNumber = battleWindow.originalCommandWindow.originalCommand08Window.selectedSpritniteList.IndexOf(m_spritnites[i]);
									}
									if (selectedNumber >= 0)
									{
										selectedNumber++;
									}
								}
								break;
						}
						// For Original05 and 08 the stored id is the spritnite's base skill id, so
						// the icon fits both kinds of list. An empty slot has a null id here.
						showIcon = UiCommon.GetSkillIconSprite(m_orgCommandSkillIds[i]);
						SetButton(i, showName, slot1, slot2, showIcon, selectedNumber);
					}
					break;
			}

			// The usability pass reads the per-slot caches filled above, so it must run after
			// them.
			UpdateUsableState();
		}

		public void UpdateUsableState()
		{
			// Inactive rows are skipped entirely, and slots hidden by SetButton are skipped one by
			// one below.
			if (!gameObject.activeSelf)
			{
				return;
			}

			for (int i = 0; i < selectUiNum; ++i)
			{
				if (!m_selectUis[i].gameObject.activeSelf)
				{
					continue;
				}

				switch (battleWindow.selectedActionType)
				{
					case BattleActionType.Skill:
						// Fetches the entry again instead of trusting the cache, so the colors
						// follow the current list.
						m_spritnites[i] = GetBattleSpritniteFromIndex(m_startIndex + i);
						int skillCostMp = m_spritnites[i] == null
							? 0 : BattleCommon.GetSkillCostMp(m_spritnites[i].baseSkillId, battleWindow.selectBattleChara.charaStatus, 0);

						// A skill counts as usable when CheckSkillUsable passes with the unreduced
						// MP cost. Otherwise the button is grayed out.
						if (m_spritnites[i] != null && BattleCommon.CheckSkillUsable(battleWindow.selectBattleChara, m_spritnites[i].baseSkillId, skillCostMp, true, false))
						{
							SetColor(i, UiCommon.COLOR_DEFAULT);
						}
						else
						{
							SetColor(i, UiCommon.COLOR_DISABLE);
						}

						//クールタイムによって必要なターン数を更新.
						//クールタイム中でなければ,マスターデータのクールタイムの値に戻す.
						int remainCoolTurn = battleWindow.selectBattleChara.battlePoint.GetRemainCoolTurn(m_spritnites[i].baseSkillId);

						// Each button keeps the remaining turns its slot2 shows, and slot2 is
						// rewritten only when the fresh value differs from it.
						if (m_remainCoolTurns[i] != remainCoolTurn)
						{
							m_remainCoolTurns[i] = remainCoolTurn;

							// Only the slot2 text is touched here; the name, icon and slot1 keep
							// what UpdateItem wrote.
							if (remainCoolTurn > 0)
							{
								//クールタイム中の場合は残りクールタイムを表示
								m_txtSlot2[i].text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0116")
									+ remainCoolTurn.ToString();
							}
							else
							{
								//もとのクールタイムを表示
								m_txtSlot2[i].text = m_spritnites[i].baseMstSkillData.m_coolTurn.ToString();
							}
						}

						// Grayed skill and item buttons still stay clickable; in these rows, color
						// alone shows whether an entry can be used.
						m_selectUis[i].EnableClick();
						break;

					case BattleActionType.Item:

						m_items[i] = GetItemFromIndex(m_startIndex + i);
						// The battle window's isItemToAll flag is passed straight to the usability
						// check.
						if (m_items[i] != null && BattleCommon.CheckItemUsable(battleWindow.selectBattleChara, m_items[i].itemId, m_battleWindow.isItemToAll, false))
						{
							SetColor(i, UiCommon.COLOR_DEFAULT);
						}
						else
						{
							SetColor(i, UiCommon.COLOR_DISABLE);
						}
						//所持数が変わったら変更
						if (m_txtSlot2[i].text.ToInt() != m_items[i].possessionNumber)
						{
							m_txtSlot2[i].text = m_items[i].possessionNumber.ToString();
						}

						m_selectUis[i].EnableClick();
						break;

					case BattleActionType.Original:
						switch (battleWindow.selectedOriginalCommand)
						{
							case OriginalCommand.Original01:
							case OriginalCommand.Original02:
							case OriginalCommand.Original03:
							case OriginalCommand.Original04:
							case OriginalCommand.Original06:
							case OriginalCommand.Original07:
								string skillId = GetOriginalCommandSkillIdFromIndex(m_startIndex + i);
								int costCutRatio = GetOriginalCommandCostCutRatio();
								int stockCost = GetOriginalCommandStockCost();
								int stockParamCost = BattleCommon.GetSkillCostMp(skillId, battleWindow.selectBattleChara.charaStatus, costCutRatio);
								// The full cost, the cut MP cost plus the stock cost, is checked
								// against the character. Original01 also requires its link skill
								// check to pass before the button is shown in the default color.
								if (BattleCommon.CheckSkillUsable(battleWindow.selectBattleChara, skillId, stockParamCost + stockCost, false, false))
								{
									if (battleWindow.selectedOriginalCommand == OriginalCommand.Original01
										&& !BattleCommon.CheckOriginalLinkSkillUsable(battleWindow.selectBattleChara, skillId, false))
									{
										SetColor(i, UiCommon.COLOR_DISABLE);
									}
									else
									{
										SetColor(i, UiCommon.COLOR_DEFAULT);
									}
								}
								else
								{
									SetColor(i, UiCommon.COLOR_DISABLE);
								}
								m_selectUis[i].EnableClick();
								break;

							case OriginalCommand.Original05:
							case OriginalCommand.Original08:
								m_spritnites[i] = GetBattleSpritniteFromIndex(m_startIndex + i);
								// In Original08 an already picked spritnite cannot be picked
								// again, so its button is locked and highlighted. In Original05 a
								// picked spritnite stays clickable and is highlighted only when it
								// is otherwise usable.
								if (battleWindow.selectedOriginalCommand == OriginalCommand.Original08
									&& battleWindow.originalCommandWindow.originalCommand08Window.selectedSpritniteList.Contains(m_spritnites[i]))
								{
									m_selectUis[i].DisableClick();
									SetColor(i, COLOR_SELECTED_SKILL);
								}
								else
								{
									costCutRatio = GetOriginalCommandCostCutRatio();
									stockCost = GetOriginalCommandStockCost();
									int spritniteCost = m_spritnites[i] == null
										? 0 : BattleCommon.GetSkillCostMp(m_spritnites[i].baseSkillId, battleWindow.selectBattleChara.charaStatus, costCutRatio);
									if (m_spritnites[i] != null && BattleCommon.CheckSkillUsable(battleWindow.selectBattleChara, m_spritnites[i].baseSkillId, spritniteCost + stockCost, false, false))
									{
										if (battleWindow.selectedOriginalCommand == OriginalCommand.Original05
											&& battleWindow.originalCommandWindow.originalCommand05Window.selectedSpritniteList.Contains(m_spritnites[i]))
										{
											SetColor(i, COLOR_SELECTED_SKILL);
										}
										else
										{
											SetColor(i, UiCommon.COLOR_DEFAULT);
										}
									}
									else
									{
										SetColor(i, UiCommon.COLOR_DISABLE);
									}
									m_selectUis[i].EnableClick();
								}
								break;

							// Commands without a case here leave the button unclickable and keep
							// its current color.
							default:
								m_selectUis[i].DisableClick();
								break;
						}
						break;

					default:
						m_selectUis[i].DisableClick();
						break;
				}
			}
		}

		/// <summary>
		/// Gives the cut ratio passed to GetSkillCostMp. It is fixed at 50 for Original05, read
		/// from the Original08 sub-window, and zero for every other command or when the action is
		/// not Original.
		/// </summary>
		private int GetOriginalCommandCostCutRatio()
		{
			if (battleWindow.selectedActionType == BattleActionType.Original)
			{
				switch (battleWindow.selectedOriginalCommand)
				{
					case OriginalCommand.Original01:
					case OriginalCommand.Original02:
					case OriginalCommand.Original03:
					case OriginalCommand.Original04:
					case OriginalCommand.Original06:
					case OriginalCommand.Original07:
						return 0;

					case OriginalCommand.Original05:
						return 50;

					case OriginalCommand.Original08:
						return battleWindow.originalCommandWindow.originalCommand08Window.costEnCutRatio;
				}
			}
			return 0;
		}

		/// <summary>
		/// Gives the extra cost added on top of a skill's MP cost. Original03 has no case here and
		/// falls through to 0, while 05 and 08 use their sub-window's totalCostEn.
		/// </summary>
		private int GetOriginalCommandStockCost()
		{
			if (battleWindow.selectedActionType == BattleActionType.Original)
			{
				switch (battleWindow.selectedOriginalCommand)
				{
					case OriginalCommand.Original01:
					case OriginalCommand.Original02:
					case OriginalCommand.Original04:
					case OriginalCommand.Original06:
					case OriginalCommand.Original07:
						return battleWindow.selectBattleChara.charaStatus.originalCommandCostEnergy;

					case OriginalCommand.Original05:
						return battleWindow.originalCommandWindow.originalCommand05Window.totalCostEn;

					case OriginalCommand.Original08:
						return battleWindow.originalCommandWindow.originalCommand08Window.totalCostEn;
				}
			}
			return 0;
		}

		/// <summary>
		/// Skill and Original actions share the character's commandSpritniteList. Any other action
		/// type, a missing character, an empty list or an out-of-range index gives null.
		/// </summary>
		private BattleSpritniteParameter GetBattleSpritniteFromIndex(int index)
		{
			switch (battleWindow.selectedActionType)
			{
				case BattleActionType.Skill:
				case BattleActionType.Original:
					if (index < 0 || battleWindow.selectBattleChara == null
						|| battleWindow.selectBattleChara.charaStatus.commandSpritniteList.IsNullOrEmpty()
						|| index >= battleWindow.selectBattleChara.charaStatus.commandSpritniteList.Count)
					{
						return null;
					}
					return battleWindow.selectBattleChara.charaStatus.commandSpritniteList[index];
			}
			return null;
		}

		/// <summary>
		/// Commands 01 to 04, 06 and 07 each read their own sub-window's unlocked skill list.
		/// Commands 05 and 08 reuse the spritnite at the same index and return its base skill id. A
		/// null result hides the slot.
		/// </summary>
		private string GetOriginalCommandSkillIdFromIndex(int index)
		{
			if (battleWindow.selectedActionType == BattleActionType.Original)
			{
				OriginalCommand targetCommand = battleWindow.selectedOriginalCommand;
				switch (targetCommand)
				{
					case OriginalCommand.Original01:

						var _unlocked01SkillList = battleWindow.originalCommandWindow.originalCommand01Window.unlocked01SkillList;
						if (_unlocked01SkillList.IsNullOrEmpty() || index < 0 || index >= _unlocked01SkillList.Count)
						{
							return null;
						}
						return _unlocked01SkillList[index].m_id;

					case OriginalCommand.Original02:

						var _unlocked02SkillList = battleWindow.originalCommandWindow.originalCommand02Window.unlocked02SkillList;
						if (_unlocked02SkillList.IsNullOrEmpty() || index < 0 || index >= _unlocked02SkillList.Count)
						{
							return null;
						}
						return _unlocked02SkillList[index].m_id;

					case OriginalCommand.Original03:

						var _unlocked03SkillList = battleWindow.originalCommandWindow.originalCommand03Window.unlocked03SkillList;
						if (_unlocked03SkillList.IsNullOrEmpty() || index < 0 || index >= _unlocked03SkillList.Count)
						{
							return null;
						}
						return _unlocked03SkillList[index].m_id;

					case OriginalCommand.Original04:

						var _unlocked04SkillList = battleWindow.originalCommandWindow.originalCommand04Window.unlocked04SkillList;
						if (_unlocked04SkillList.IsNullOrEmpty() || index < 0 || index >= _unlocked04SkillList.Count)
						{
							return null;
						}
						return _unlocked04SkillList[index].m_id;

					case OriginalCommand.Original06:

						var _unlocked06SkillList = battleWindow.originalCommandWindow.originalCommand06Window.unlocked06SkillList;
						if (_unlocked06SkillList.IsNullOrEmpty() || index < 0 || index >= _unlocked06SkillList.Count)
						{
							return null;
						}
						return _unlocked06SkillList[index].m_id;

					case OriginalCommand.Original07:

						var _unlocked07SkillList = battleWindow.originalCommandWindow.originalCommand07Window.unlocked07SkillList;
						if (_unlocked07SkillList.IsNullOrEmpty() || index < 0 || index >= _unlocked07SkillList.Count)
						{
							return null;
						}
						return _unlocked07SkillList[index].m_id;

					case OriginalCommand.Original05:
					case OriginalCommand.Original08:
						BattleSpritniteParameter spritnite = GetBattleSpritniteFromIndex(index);
						if (spritnite != null)
						{
							return spritnite.baseSkillId;
						}

						break;
				}
			}

			return null;
		}

		/// <summary>
		/// Only Item actions read the scroll window's battleItemList; every other action type gives
		/// null.
		/// </summary>
		private Item GetItemFromIndex(int index)
		{
			switch (battleWindow.selectedActionType)
			{
				case BattleActionType.Item:
					if (m_scrollSelectWindow == null)
					{
						m_scrollSelectWindow = GetComponentInParent<UiBattleScrollSelectWindow>();
					}
					if (index < 0 || m_scrollSelectWindow == null
						|| m_scrollSelectWindow.battleItemList.IsNullOrEmpty() || index >= m_scrollSelectWindow.battleItemList.Count)
					{
						return null;
					}
					return m_scrollSelectWindow.battleItemList[index];
			}
			return null;
		}

		/// <summary>
		/// Searches the slots one by one for the clicked controller and returns the spritnite
		/// stored there by the last fill. It returns null when the controller belongs to another
		/// row.
		/// </summary>
		public BattleSpritniteParameter GetSelectedSpritnite(UiSelectableController selectedUi)
		{
			for (int i = 0; i < selectUiNum; ++i)
			{
				if (m_selectUis[i] == selectedUi)
				{
					return m_spritnites[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Same slot search as above, returning the item cached for that slot by the last fill.
		/// </summary>
		public Item GetSelectedItem(UiSelectableController selectedUi)
		{
			for (int i = 0; i < selectUiNum; ++i)
			{
				if (m_selectUis[i] == selectedUi)
				{
					return m_items[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Same slot search, returning the skill id cached by UpdateItem for an Original action.
		/// </summary>
		public string GetSelectedOriginalCommandSkillId(UiSelectableController selectedUi)
		{
			for (int i = 0; i < selectUiNum; ++i)
			{
				if (m_selectUis[i] == selectedUi)
				{
					return m_orgCommandSkillIds[i];
				}
			}
			return null;
		}
	}
}
