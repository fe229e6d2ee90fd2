/*
 * Fills one row of an infinite scroll list in the camp menu's skill window. Each row holds
 * selectUiNum skill slots. UpdateItem maps a row index onto a slice of the window's itemSkillList,
 * and SetItemButton draws each slot's name, icon, MP and CT texts and colors. ResetItem redraws
 * the filled slots after the list changes, and GetClickedItem turns a clicked selectable back into
 * its skill. The four serialized arrays and m_selectUis are indexed by the same slot number, so
 * each needs at least selectUiNum entries.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiCampMenuSkillListItem : UiInfiniteScrollItemBase
	{
		[SerializeField]
		private Text[] m_txtNames;
		[SerializeField]
		private Image[] m_images;
		[SerializeField]
		private Text[] m_txtMps;
		[SerializeField]
		private Text[] m_txtCTs;
		[SerializeField]
		private UiCampMenuWindowSkill m_uiCampMenuWindowStatus;

		/// <summary>
		/// Skill shown in each slot, null where the slot is empty.
		/// </summary>
		private UiCampMenuWindowSkill.PlayerSkill[] m_Items;
		/// <summary>
		/// Index in itemSkillList of this row's first slot, kept so ResetItem can re-read the same
		/// slice.
		/// </summary>
		private int m_startIndex;

		#region ====================== MonoBehaviour ======================

		protected override void Awake()
		{
			base.Awake();

			// UpdateItem repeats this check, so the buffer exists whichever of the two runs first.
			if (m_Items == null)
			{
				m_Items = new UiCampMenuWindowSkill.PlayerSkill[selectUiNum];
			}
		}

		public override void UpdateItem(int itemIndex)
		{
			if (itemIndex < 0) return;

			if (m_Items == null)
			{
				m_Items = new UiCampMenuWindowSkill.PlayerSkill[selectUiNum];
			}

			// Row r starts at entry r*selectUiNum: with 3 slots, row 2 shows entries 6, 7 and 8;
			// if the list has only 7 entries, slots 1 and 2 stay null and are hidden.
			m_startIndex = selectUiNum * itemIndex;

			var itemList = m_uiCampMenuWindowStatus.itemSkillList;

			for (int i = 0; i < selectUiNum; i++)
			{
				m_Items[i] = null;
				if (m_startIndex + i < itemList.Count)
				{
					m_Items[i] = itemList[m_startIndex + i];
				}

				SetItemButton(i);
			}
		}

		public void ResetItem()
		{
			if (m_Items == null) return;

			var itemList = m_uiCampMenuWindowStatus.itemSkillList;

			for (int i = 0; i < m_Items.Length; i++)
			{
				// Only slots that were filled are re-read, so a shrunken list empties trailing
				// slots but never fills slots that were empty.
				if (m_Items[i] == null) continue;

				m_Items[i] = null;
				if (m_startIndex + i < itemList.Count)
				{
					m_Items[i] = itemList[m_startIndex + i];
				}

				SetItemButton(i);
			}

			// The whole row is hidden once its first entry lies past the end of the list.
			if (m_startIndex >= itemList.Count)
			{
				gameObject.SetActive(false);
			}
		}

		public UiCampMenuWindowSkill.PlayerSkill GetClickedItem(UiSelectableController clickedUi)
		{
			for (int i = 0; i < selectUiNum; i++)
			{
				if (m_selectUis[i] == clickedUi)
				{
					// This is null when the clicked slot is empty; no match at all also gives
					// null.
					return m_Items[i];
				}
			}

			return null;
		}

		#endregion


		private void SetItemButton(int index)
		{
			var item = m_Items[index];
			var select = m_selectUis[index];
			var txtName = m_txtNames[index];
			var image = m_images[index];
			var txtMp = m_txtMps[index];
			var txtCt = m_txtCTs[index];

			// An empty slot clears its name and hides its selectable, leaving the other texts as
			// they were.
			if (item == null)
			{
				txtName.text = null;
				select.gameObject.SetActive(false);
				return;
			}
			select.gameObject.SetActive(true);

			// Original commands take their name from save data, falling back to the master text
			// for the unique id.
			if (item.isOriginalCommand)
			{
				txtName.text = SingletonMonoBehaviour<SaveDataManager>.instance.GetOriginalCommandName(item.m_skillId);
				if (txtName.text.IsNullOrEmpty())
				{
					txtName.text = MasterDataManager.instance.GetUniqueTextName(item.m_uniqueId);
				}
			}
			else
			{
				txtName.text = item.m_spritnite.name;
				if (txtName.text.IsNullOrEmpty())
				{
					txtName.text = MasterDataManager.instance.GetUniqueTextName(item.m_uniqueId);
					// The looked-up name is written back to the spritnite, so later draws read it
					// from there.
					item.m_spritnite.name = txtName.text;
				}
			}

			// Counter spritnites are always drawn gray, with the static text MNU0287 in both the
			// MP and CT fields instead of numbers.
			if (item.m_spritnite != null && item.m_spritnite.GetSpritniteCategory() == ExcelDefine.SpritniteCategory.Counter)
			{
				image.sprite = UiCommon.GetSpritniteItemIconSprite(ExcelDefine.SpritniteCategory.Counter);
				var str = MasterDataManager.instance.GetStaticTextData("MNU0287", false);
				txtMp.text = str;
				txtCt.text = str;
				UiCommon.SetColor(txtName, UiCommon.ColorType.Gray);
				UiCommon.SetColor(txtMp, UiCommon.ColorType.Gray);
				UiCommon.SetColor(txtCt, UiCommon.ColorType.Gray);
				UiCommon.SetColor(image, UiCommon.ColorType.Gray);
			}
			else
			{
				image.sprite = UiCommon.GetSkillIconSprite(item.m_skillId);
				var skillData = MasterDataManager.instance.GetSkillData(item.m_skillId);
				if (skillData != null)
				{
					// For original commands a zero MP cost is left blank and CT shows the MNU0287
					// text; other skills show both numbers.
					if (item.isOriginalCommand)
					{
						if (skillData.m_costMp > 0)
						{
							txtMp.text = skillData.m_costMp.ToString();
						}
						else
						{
							txtMp.text = string.Empty;
						}
						txtCt.text = MasterDataManager.instance.GetStaticTextData("MNU0287", false);
					}
					else
					{
						txtMp.text = skillData.m_costMp.ToString();
						txtCt.text = skillData.m_coolTurn.ToString();
					}

					var usablePlace = (ExcelDefine.SkillUsablePlace)skillData.m_usablePlace;
					// Skills usable in All or Field are drawn white, with MP turned red when the
					// owner lacks the MP; any other usable place grays the whole slot.
					if (usablePlace == ExcelDefine.SkillUsablePlace.All ||
						usablePlace == ExcelDefine.SkillUsablePlace.Field)
					{
						UiCommon.SetColor(txtName, UiCommon.ColorType.White);
						if (!ItemCommon.IsEnoughMp(item.m_spritnite, item.m_playerParameter))
						{
							UiCommon.SetColor(txtMp, UiCommon.ColorType.Red);
						}
						else
						{
							UiCommon.SetColor(txtMp, UiCommon.ColorType.White);
						}
						UiCommon.SetColor(txtCt, UiCommon.ColorType.White);
						UiCommon.SetColor(image, UiCommon.ColorType.White);
					}
					else
					{
						UiCommon.SetColor(txtName, UiCommon.ColorType.Gray);
						UiCommon.SetColor(txtMp, UiCommon.ColorType.Gray);
						UiCommon.SetColor(txtCt, UiCommon.ColorType.Gray);
						UiCommon.SetColor(image, UiCommon.ColorType.Gray);
					}
				}
			}
		}
	}
}
