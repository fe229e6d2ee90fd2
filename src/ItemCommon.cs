/*
 * Holds the shared item rules as static helpers over the item, save-data, master-data and
 * game-state singletons. An item ID is mapped to a category by the substrings it contains, and the
 * result is cached. Most other methods switch on that category to reach the matching parameter
 * type and its master row. The checks (obtain, equip, use, buy, sell, trade, strengthen) read
 * state and return a bool without changing anything. The actions (field use, strengthening,
 * special-effect moves) change parameters or subtract items, and the drop-list builders run
 * weighted lotteries over present data. Each action is meant to follow its matching check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// アイテム共通クラス.
	/// </summary>
	public static class ItemCommon
	{
		// アイテムID.
		public const string ID_MONEY = "MONEY";
		public const string ID_EMPTY = "EMPTY";
		/// <summary>
		/// Both IDs contain the valuable prefix below, so GetCategory files them as Valuable, and
		/// IsEnableObtain treats them as unique items.
		/// </summary>
		public const string ID_MACHINERY_ENERGY_01 = "ITM_VAL_0019";
		public const string ID_MACHINERY_ENERGY_02 = "ITM_VAL_0020";
		public const int MACHINERY_ENERGY_UP = 50;
		public const string ID_IMPORTANT_KEY = "ITM_VAL_0022";

		/// <summary>
		/// GetCategory tests these prefixes with Contains, not StartsWith, in a fixed order, and
		/// the first match wins, so a prefix only needs to appear somewhere in the ID.
		/// </summary>
		public const string ID_SPR_HEAD = "ITM_SPR_";
		public const string ID_MEM_HEAD = "ITM_MEM_";
		public const string ID_WPN_HEAD = "ITM_WPN_";
		public const string ID_GRD_HEAD = "ITM_GRD_";
		public const string ID_CNS_HEAD = "ITM_CNS_";
		public const string ID_STR_HEAD = "ITM_STR_";
		public const string ID_CNV_HEAD = "ITM_CNV_";
		public const string ID_ING_HEAD = "ITM_ING_";
		public const string ID_VAL_HEAD = "ITM_VAL_";

		/// <summary>
		/// Digits after the prefix in IDs such as the ones above, where "ITM_VAL_" is followed by
		/// four digits.
		/// </summary>
		public const int ID_DIGIT_NUMBER = 4;

		// アイテム数.
		public const int KIND_MAX = 2048;
		public const int POSSESSION_MAX = 99;
		public const int SPRITNITE_POSSESSION_MAX = 256;
		public const int MEMORY_POSSESSION_MAX = 256;
		public const int WEAPON_POSSESSION_MAX = 256;
		public const int GUARD_POSSESSION_MAX = 256;
		public const int CONSUMPTION_POSSESSION_MAX = 99;
		public const int MATERIAL_POSSESSION_MAX = 99;
		public const int INGREDIENT_POSSESSION_MAX = 99;
		public const int VALUABLE_POSSESSION_MAX = 256;

		public const int SPRITNITE_EQUIPMENT_MAX = 8;
		public const int SUBLIMATION_MAX = 10;

		public const int PRESENT_ENEMY_DROP_MAX = 12;		// 1回の戦闘で獲得できるアイテムの最大数.
		public const int PRESENT_LOTTERY_MAX = 20;			// 1個のプレゼントに対して1回にドロップできるアイテムの最大数.

		public const int SPECIAL_EFFECT_MAX = 3;			// 特殊効果の最大数.

		/// <summary>
		/// Used as the number of low bits read from a strengthening mask and as the number of equal
		/// steps between a stat's master minimum and maximum.
		/// </summary>
		public const int STRENGTHENING_MAX = 10;            // 武器強化の最大数.

		// アイテムカテゴリ辞書.
		private static Dictionary<string, ItemCategory> m_itemCategoryDic = new Dictionary<string, ItemCategory>(1024);

		/// <summary>
		/// アイテムカテゴリを取得.
		/// </summary>
		/// <returns>アイテムカテゴリ.</returns>
		/// <param name="itemId">アイテムID.</param>
		public static ItemCategory GetCategory(string itemId)
		{
			// Stays Invalid when the ID matches no rule. The Invalid result is cached like any
			// other category.
			ItemCategory category = ItemCategory.Invalid;
			// The cache is checked first, so prefix matching runs once per distinct ID string. A
			// null ID throws here, because Dictionary rejects null keys.
			if (m_itemCategoryDic.ContainsKey(itemId))
			{
				category = m_itemCategoryDic[itemId];
			}
			else
			{
				if (itemId.Equals(ID_MONEY))
				{
					category = ItemCategory.Money;
				}
				else if (itemId.Contains(ID_SPR_HEAD))
				{
					category = ItemCategory.Spritnite;
				}
				else if (itemId.Contains(ID_MEM_HEAD))
				{
					category = ItemCategory.Memory;
				}
				else if (itemId.Contains(ID_WPN_HEAD))
				{
					category = ItemCategory.Weapon;
				}
				else if (itemId.Contains(ID_GRD_HEAD))
				{
					category = ItemCategory.Guard;
				}
				else if (itemId.Contains(ID_CNS_HEAD))
				{
					category = ItemCategory.Consumption;
				}
				else if (itemId.Contains(ID_STR_HEAD))
				{
					// The STR and CNV prefixes both map to Material, so two ID families share one
					// category.
					category = ItemCategory.Material;
				}
				else if (itemId.Contains(ID_CNV_HEAD))
				{
					category = ItemCategory.Material;
				}
				else if (itemId.Contains(ID_ING_HEAD))
				{
					category = ItemCategory.Ingredient;
				}
				else if (itemId.Contains(ID_VAL_HEAD))
				{
					category = ItemCategory.Valuable;
				}
				// Every newly seen ID is stored, including unmatched ones. Nothing in this class
				// removes entries, so the cache grows with each distinct ID asked about.
				m_itemCategoryDic.Add(itemId, category);
			}
			return category;
		}

		/// <summary>
		/// 装備インデックスを取得.
		/// </summary>
		/// <returns>装備インデックス.</returns>
		/// <param name="item">アイテム.</param>
		public static EquipmentIndex GetEquipmentIndex(Item item)
		{
			// Only weapons and guards get a slot. Every other category, and a null item, yields
			// Invalid.
			EquipmentIndex index = EquipmentIndex.Invalid;
			if (item == null)
				return index;

			ItemCategory category = item.category;
			switch (category)
			{
				case ItemCategory.Weapon:
					index = EquipmentIndex.Weapon;
					break;
				case ItemCategory.Guard:
					// A guard whose parameter is missing stays Invalid. All present guards map to
					// the same first guard slot, GuardMin, whatever their type.
					ItemGuardParameter guard = item.GetParameter<ItemGuardParameter>();
					if (guard != null)
					{
						index = EquipmentIndex.GuardMin;
					}
					break;
			}
			return index;
		}

		/// <summary>
		/// 固有アイテムか確認.
		/// </summary>
		/// <returns>The unique.</returns>
		/// <param name="category">Category.</param>
		public static bool IsUnique(ItemCategory category)
		{
			// Unique categories are held as individual instances. IsEnableObtain therefore checks
			// them for a free slot instead of comparing against a stack count.
			bool isUnique = false;
			switch (category)
			{
				case ItemCategory.Spritnite:
				case ItemCategory.Weapon:
				case ItemCategory.Guard:
				case ItemCategory.Valuable:
					isUnique = true;
					break;
			}
			return isUnique;
		}

		/// <summary>
		/// 装備品か確認.
		/// </summary>
		/// <returns>装備品の場合true.</returns>
		/// <param name="category">Category.</param>
		public static bool IsEquipmentItem(ItemCategory category)
		{
			bool isEquipment = false;
			switch (category)
			{
				case ItemCategory.Weapon:
				case ItemCategory.Guard:
					isEquipment = true;
					break;
			}
			return isEquipment;
		}

		/// <summary>
		/// 食料品か確認.
		/// </summary>
		/// <returns>食料品の場合true.</returns>
		/// <param name="item">アイテム.</param>
		public static bool IsFoodItem(Item item)
		{
			bool isFoodItem = false;
			// Only Consumption items consult their parameter. Every other category answers false.
			if (item.category == ItemCategory.Consumption)
			{
				ItemConsumptionParameter consumption = item.GetParameter<ItemConsumptionParameter>();
				isFoodItem = consumption.isFoodItem;
			}
			return isFoodItem;
		}

		/// <summary>
		/// 機械エネルギー回復アイテムか確認.
		/// </summary>
		/// <returns>機械エネルギー回復アイテムの場合true.</returns>
		/// <param name="item">アイテム.</param>
		public static bool IsMachineryEnergyItem(Item item)
		{
			bool isMachineryEnergyItem = false;
			if (item.category == ItemCategory.Consumption)
			{
				ItemConsumptionParameter consumption = item.GetParameter<ItemConsumptionParameter>();
				isMachineryEnergyItem = consumption.isMachineryEnergyItem;
			}
			return isMachineryEnergyItem;
		}

		/// <summary>
		/// アイテムが所持可能か.
		/// </summary>
		/// <returns>所持可能な場合true.</returns>
		/// <param name="presentDataList">プレゼントデータリスト.</param>
		public static bool IsEnableObtain(List<MstPresentData.Param> presentDataList)
		{
			// A null list fails, while an empty list passes because the loop never runs.
			if (presentDataList == null)
				return false;

			for (int i = 0; i < presentDataList.Count; ++i)
			{
				MstPresentData.Param param = presentDataList[i];
				// The scan stops at the first entry that cannot be taken. Each entry is checked
				// against current holdings on its own, so two entries for the same stackable ID
				// are not added together.
				if (IsEnableObtain(param.m_itemId, param.m_itemNum) == false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// アイテムが所持可能か.
		/// </summary>
		/// <returns>所持可能な場合true.</returns>
		/// <param name="itemId">アイテムID.</param>
		/// <param name="addNumber">追加個数.</param>
		public static bool IsEnableObtain(string itemId, int addNumber = 1)
		{
			// There are three branches: money against a fixed cap, unique items by free slot, and
			// stackable items by their own limit. Invalid categories fall into the stackable
			// branch.
			ItemCategory category = GetCategory(itemId);
			if (category == ItemCategory.Money)
			{
				// 所持金は確認.
				if(99999999 < (SingletonMonoBehaviour<SaveDataManager>.instance.money + addNumber))
					return false;
			}
			else if (IsUnique(category) == true)
			{
				// 固有アイテムの場合は空き番号を検索.
				int freeIndex = ItemManager.instance.GetFreeIndex(category);
				// Only one free slot is looked up, whatever addNumber is. For unique items, the
				// count therefore does not change the answer.
				if (freeIndex < 0)
					return false;
			}
			else
			{
				// The stackable branch needs the item to already be known to the item manager. An
				// unknown ID, including an Invalid one, cannot be obtained.
				Item item = ItemManager.instance.GetItem(itemId);
				if (item == null)
					return false;

				// The total may equal the limit. For example, with a limit of 99 and 95 held,
				// adding 4 passes (99) and adding 5 fails (100). The money cap works the same way:
				// 99999990 held plus 10 gives 100000000, which is over the cap and refused.
				if (item.possessionMax < (item.possessionNumber + addNumber))
					return false;
			}
			return true;
		}

		/// <summary>
		/// 装備できるか.
		/// </summary>
		/// <returns>装備できる場合true.</returns>
		/// <param name="characterId">キャラクターID.</param>
		/// <param name="index">装備インデックス.</param>
		/// <param name="item">アイテム.</param>
		public static bool IsEnableEquipment(string characterId, EquipmentIndex index, Item item)
		{
			// A weapon must go in the Weapon slot and belong to this exact character ID string. A
			// guard is checked against a character bit mask. Every other category is refused.
			if (characterId.IsNullOrEmpty() || item == null)
				return false;
			if(item.category == ItemCategory.Weapon)
			{
				// 武器はインデックス0のみ.
				if (index != EquipmentIndex.Weapon)
					return false;

				// 同じキャラクトのみ.
				ItemWeaponParameter weaponParam = item.GetParameter<ItemWeaponParameter>();
				// Weapons compare the master character ID as a string for exact equality, with no
				// "all characters" case.
				if (weaponParam.masterData.m_characterId != characterId)
					return false;
			}
			else if (item.category == ItemCategory.Guard)
			{
				ItemGuardParameter guardParam = item.GetParameter<ItemGuardParameter>();
				if (guardParam == null)
					return false;

				// The guard's master character value is read as a flag set of character IDs.
				ExcelDefine.CharacterId id = (ExcelDefine.CharacterId)guardParam.masterData.m_characterId;

				// ALL accepts any character. Otherwise the character ID string is parsed as a
				// member name of the enum and must share a bit with the guard's mask. Enum.Parse
				// throws if the string names no member.
				if (id != ExcelDefine.CharacterId.ALL && (id & (ExcelDefine.CharacterId)Enum.Parse(typeof(ExcelDefine.CharacterId), characterId)) == 0)
					return false;
			}
			else 
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 装備できるか.
		/// </summary>
		/// <returns>装備できる場合true.</returns>
		/// <param name="characterId">キャラクターID.</param>
		/// <param name="category">スプリナイト属性.</param>
		/// <param name="index">装備インデックス.</param>
		/// <param name="item">アイテム.</param>
		public static bool IsEnableEquipment(string characterId, ExcelDefine.SpritniteCategory category, SpritniteIndex index, Item item)
		{
			// A spritnite fits only if its category matches the requested one and its master
			// character mask includes the character, or is ALL.
			if (characterId.IsNullOrEmpty() || item == null)
				return false;
			if (item.category != ItemCategory.Spritnite)
				return false;

			ItemSpritniteParameter param = item.GetParameter<ItemSpritniteParameter>();
			if (param.GetSpritniteCategory() != category)
				return false;

			if (param.masterData.m_characterId != (int)ExcelDefine.CharacterId.ALL)
			{
				// 全員装備可能でない場合はチェック.
				ExcelDefine.CharacterId charaId = (ExcelDefine.CharacterId)param.masterData.m_characterId;
				// The character name is parsed into its flag and ANDed with the mask. A result of
				// zero means the character is not included.
				if((charaId & (ExcelDefine.CharacterId)Enum.Parse(typeof(ExcelDefine.CharacterId), characterId)) == 0)
					return false;
			}
			return true;
		}

		/// <summary>
		/// 消費できるか.
		/// </summary>
		/// <returns>消費できる場合true.</returns>
		/// <param name="presentDataList">プレゼントデータリスト.</param>
		public static bool IsEnablePossession(List<MstPresentData.Param> presentDataList)
		{
			// A null list fails, and an empty list passes.
			if (presentDataList == null)
				return false;

			for (int i = 0; i < presentDataList.Count; ++i)
			{
				MstPresentData.Param param = presentDataList[i];
				// Entries whose item the manager does not know are skipped, not failed.
				Item item = ItemManager.instance.GetItem(param.m_itemId);
				if (item == null)
					continue;

				// A listed count of 0 or less is treated as needing one. For example, m_itemNum 0
				// requires at least one held, and m_itemNum 3 requires three.
				int itemNumber = Mathf.Max(1, param.m_itemNum);
				if (item.possessionNumber < itemNumber)
					return false;
			}
			return true;
		}

		/// <summary>
		/// フィールド上での使用.
		/// </summary>
		/// <param name="item">アイテム.</param>
		/// <param name="playerParameter">プレイヤーのパラメータ.</param>
		/// <param name="targetParameter">効果を受けるパラメータ.</param>
		public static bool UseAtField(Item item, PlayerParameter playerParameter, PlayerParameter targetParameter)
		{
			// Wraps the single target in a one-element list and uses the list overload.
			List<PlayerParameter> targetParameterList = new List<PlayerParameter>();
			targetParameterList.Add(targetParameter);
			return UseAtField(item, playerParameter, targetParameterList);
		}

		/// <summary>
		/// フィールド上での使用.
		/// </summary>
		/// <param name="item">アイテム.</param>
		/// <param name="playerParameter">プレイヤーのパラメータ.</param>
		/// <param name="targetParameter">効果を受けるパラメータ.</param>
		public static bool UseAtField(Item item, PlayerParameter playerParameter, List<PlayerParameter> targetParameter)
		{
			// Only consumables and spritnites can be used on the field. Any other category returns
			// false.
			bool isUsed = false;
			switch (item.category)
			{
				case ItemCategory.Consumption:
					ItemConsumptionParameter consumption = item.GetParameter<ItemConsumptionParameter>();
					isUsed = UseAtField(consumption, playerParameter, targetParameter);
					break;
				case ItemCategory.Spritnite:
					ItemSpritniteParameter spritnite = item.GetParameter<ItemSpritniteParameter>();
					isUsed = UseAtField(spritnite, playerParameter, targetParameter);
					break;
				default:
					break;
			}
			return isUsed;
		}

		/// <summary>
		/// フィールド上での消耗品使用.
		/// </summary>
		/// <param name="consumption">消耗品.</param>
		/// <param name="playerParameter">プレイヤーのパラメータ.</param>
		/// <param name="targetParameter">効果を受けるパラメータ.</param>
		public static bool UseAtField(ItemConsumptionParameter consumption, PlayerParameter playerParameter, List<PlayerParameter> targetParameter)
		{
			// The steps run in order: check that the current scene allows the skill, resolve the
			// skill, apply it, and only then subtract one item. A failure at any step leaves the
			// inventory untouched.
			if (IsEnableUse(consumption) == false)
				return false;

			MstSkillData.Param skillParam = GetSkillData(consumption);
			if (skillParam == null)
			{
				return false;
			}
			// The consumable path passes no sublimation data.
			if (BattleCommon.UseHealOrRemoveDebuffSkillAtField(skillParam, playerParameter, targetParameter, null) == false)
			{
				return false;
			}

			// One item is removed per successful use, regardless of the number of targets.
			ItemManager.instance.SubItem(consumption.itemId, 1);
			return true;
		}

		/// <summary>
		/// フィールド上でのスプリナイト使用.
		/// </summary>
		/// <param name="spritnite">スプリナイト.</param>
		/// <param name="playerParameter">プレイヤーのパラメータ.</param>
		/// <param name="targetParameter">効果を受けるパラメータ.</param>
		public static bool UseAtField(ItemSpritniteParameter spritnite, PlayerParameter playerParameter, PlayerParameter targetParameter)
		{
			// Wraps the single target in a one-element list and uses the list overload.
			List<PlayerParameter> targetParameterList = new List<PlayerParameter>();
			targetParameterList.Add(targetParameter);
			return UseAtField(spritnite, playerParameter, targetParameterList);
		}

		/// <summary>
		/// フィールド上でのスプリナイト使用.
		/// </summary>
		/// <param name="spritnite">スプリナイト.</param>
		/// <param name="playerParameter">プレイヤーのパラメータ.</param>
		/// <param name="targetParameter">効果を受けるパラメータ.</param>
		public static bool UseAtField(ItemSpritniteParameter spritnite, PlayerParameter playerParameter, List<PlayerParameter> targetParameter)
		{
			// The spritnite path never subtracts an item. It only applies the skill.
			if (IsEnableUse(spritnite) == false)
				return false;

			MstSkillData.Param skillParam = GetSkillData(spritnite);
			if (skillParam == null)
			{
				return false;
			}

			// The spritnite's sublimation IDs are resolved in list order into master rows, which
			// go with the skill to BattleCommon.
			List<MstSublimationData.Param> subParamList = new List<MstSublimationData.Param>();
			for(int i = 0; i < spritnite.sublimationList.Count; ++i)
			{
				subParamList.Add(MasterDataManager.instance.GetSublimationData(spritnite.sublimationList[i]));
			}

			if (BattleCommon.UseHealOrRemoveDebuffSkillAtField(skillParam, playerParameter, targetParameter, subParamList) == false)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 場面とアイテムから使用可能か判定.
		/// </summary>
		/// <returns>使用可能の場合true.</returns>
		/// <param name="item">アイテムマスタ.</param>
		public static bool IsEnableUse(Item item)
		{
			// Only consumables and spritnites can ever be usable. Every other category returns
			// false.
			bool isEnableUse = false;
			switch (item.category)
			{
				case ItemCategory.Consumption:
					ItemConsumptionParameter consumption = item.GetParameter<ItemConsumptionParameter>();
					isEnableUse = IsEnableUse(consumption);
					break;
				case ItemCategory.Spritnite:
					ItemSpritniteParameter spritnite = item.GetParameter<ItemSpritniteParameter>();
					isEnableUse = IsEnableUse(spritnite);
					break;
				default:
					break;
			}
			return isEnableUse;
		}

		/// <summary>
		/// 場面から使用可能か判定.
		/// </summary>
		/// <returns>使用可能の場合true.</returns>
		/// <param name="consumption">消耗品.</param>
		public static bool IsEnableUse(ItemConsumptionParameter consumption)
		{
			// Resolves the skill and applies the scene rules. A null parameter gives a null skill
			// and so returns false.
			MstSkillData.Param skillParam = GetSkillData(consumption);

			return IsEnableUse(skillParam);
		}

		/// <summary>
		/// 場面から使用可能か判定.
		/// </summary>
		/// <returns>使用可能の場合true.</returns>
		/// <param name="spritnite">スプライナイト.</param>
		public static bool IsEnableUse(ItemSpritniteParameter spritnite)
		{
			MstSkillData.Param skillParam = GetSkillData(spritnite);

			return IsEnableUse(skillParam);
		}

		/// <summary>
		/// 場面からスキルが使用可能か判定.
		/// </summary>
		/// <returns>使用可能の場合true.</returns>
		/// <param name="skillParam">スキル.</param>
		private static bool IsEnableUse(MstSkillData.Param skillParam)
		{
			// A missing skill is never usable.
			if (skillParam == null)
				return false;

			// Usability depends on the active game state. In camp, All and Field skills are
			// usable, and Save skills only when saving is currently allowed. In battle, All and
			// Battle skills are usable. Every other state allows nothing.
			ExcelDefine.SkillUsablePlace usablePlace = (ExcelDefine.SkillUsablePlace)skillParam.m_usablePlace;
			int state = GameStateManager.instance.GetActiveState();
			if (state == MainSceneState.STATE_CAMP)
			{
				if ((usablePlace == ExcelDefine.SkillUsablePlace.All) || (usablePlace == ExcelDefine.SkillUsablePlace.Field))
					return true;
				if((usablePlace == ExcelDefine.SkillUsablePlace.Save) && GameManager.instance.IsEnableSave())
					return true;
			}
			else if (state == MainSceneState.STATE_BATTLE)
			{
				if ((usablePlace == ExcelDefine.SkillUsablePlace.All) || (usablePlace == ExcelDefine.SkillUsablePlace.Battle))
					return true;
			}
			return false;
		}

		/// <summary>
		/// マスタのスキルデータを取得.
		/// </summary>
		/// <returns>マスタのスキルデータ.</returns>
		/// <param name="item">利用するアイテム.</param>
		public static MstSkillData.Param GetSkillData(Item item)
		{
			// Reaches the skill through the consumable or spritnite parameter. Other categories
			// return null.
			MstSkillData.Param skillParam = null;
			switch (item.category)
			{
				case ItemCategory.Consumption:
					ItemConsumptionParameter consumption = item.GetParameter<ItemConsumptionParameter>();
					skillParam = GetSkillData(consumption);
					break;
				case ItemCategory.Spritnite:
					ItemSpritniteParameter spritnite = item.GetParameter<ItemSpritniteParameter>();
					skillParam = GetSkillData(spritnite);
					break;
				default:
					break;
			}
			return skillParam;
		}

		/// <summary>
		/// マスタのスキルデータを取得.
		/// </summary>
		/// <returns>マスタのスキルデータ.</returns>
		/// <param name="consumption">利用する消耗品.</param>
		public static MstSkillData.Param GetSkillData(ItemConsumptionParameter consumption)
		{
			if (consumption == null)
				return null;

			// The skill ID comes from the consumable's master row.
			return MasterDataManager.instance.GetSkillData(consumption.masterData.m_skillId);
		}

		/// <summary>
		/// マスタのスキルデータを取得.
		/// </summary>
		/// <returns>マスタのスキルデータ.</returns>
		/// <param name="spritnite">スプリナイト.</param>
		public static MstSkillData.Param GetSkillData(ItemSpritniteParameter spritnite)
		{
			if (spritnite == null)
				return null;

			// The skill ID comes from the spritnite's master row.
			return MasterDataManager.instance.GetSkillData(spritnite.masterData.m_skillId);
		}

		/// <summary>
		/// スプリナイトのコストが足りているか.
		/// </summary>
		/// <returns>足りているか.</returns>
		/// <param name="spritnite">スプリナイト.</param>
		public static bool IsEnoughMp(ItemSpritniteParameter spritnite, PlayerParameter player)
		{
			// A spritnite with no skill never has enough.
			MstSkillData.Param param = GetSkillData(spritnite);
			if (param == null)
			{
				return false;
			}

			// MP不足
			if (player.isMachinery && GameManager.instance.GetMachineryEnergy() < param.m_costMp)
			{
				return false;
			}

			// Other characters pay from their current MP. An exact match passes: cost 10 with 10
			// MP returns true.
			if (!player.isMachinery && player.nowMagicPoint < param.m_costMp)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 購入できるか.
		/// </summary>
		/// <returns>購入できる場合true.</returns>
		/// <param name="item">アイテム.</param>
		public static bool IsEnableBuy(Item item, MstShopData.Param shopParam)
		{
			// A purchase needs room for one more of the item and enough money for the
			// shop-adjusted price. Money equal to the price is enough.
			if (item == null)
				return false;

			if (IsEnableObtain(item.itemId, 1) == false)
				return false;

			if (GetPriceBuy(item, shopParam) > SingletonMonoBehaviour<SaveDataManager>.instance.money)
				return false;

			return true;
		}

		/// <summary>
		/// 売却できるか.
		/// </summary>
		/// <returns>売却できる場合true.</returns>
		/// <param name="item">アイテム.</param>
		public static bool IsEnableSell(Item item)
		{
			// A negative sell price means the item cannot be sold. GetPriceSell returns -1 for a
			// null item or for a material without master data, and passes negative master values
			// through.
			if (item == null)
				return false;

			if (GetPriceSell(item) < 0)
				return false;

			if (item.possessionNumber <= 0)
				return false;

			// An item that carries a character ID is refused.
			if (!item.characterId.IsNullOrEmpty())
				return false;

			return true;
		}

		/// <summary>
		/// 交換できるか.
		/// </summary>
		/// <returns>交換できる場合true.</returns>
		/// <param name="item">アイテム.</param>
		public static bool IsEnableTrade(Item item, MstShopData.Param shopParam)
		{
			// A trade first needs everything a purchase needs, including money for the price, and
			// then the required materials.
			if (IsEnableBuy(item, shopParam) == false)
				return false;

			// Material IDs and counts are paired by index. The loop stops at the shorter array,
			// and materials the manager does not know are skipped.
			for (int i = 0; i < shopParam.m_materialItemId.Length; ++i)
			{
				if (i >= shopParam.m_materialItemNum.Length)
					break;

				Item materialItem = SingletonMonoBehaviour<ItemManager>.instance.GetItem(shopParam.m_materialItemId[i]);
				if (materialItem == null)
					continue;

				if (materialItem.possessionNumber < shopParam.m_materialItemNum[i])
					return false;
			}

			return true;
		}

		/// <summary>
		/// 買値取得.
		/// </summary>
		/// <returns>買値.</returns>
		/// <param name="item">アイテム.</param>
		/// <param name="shopParam">ショップパラメータ.</param>
		public static int GetPriceBuy(Item item, MstShopData.Param shopParam)
		{
			// The shop rate is a percentage applied to the master buy price. For example, a price
			// of 1000 at rate 80 becomes round(1000 × 80 × 0.01) = 800. A rate of 0 leaves the
			// price unchanged. A null shop returns the base price.
			int price = GetPriceBuy(item);
			if (shopParam == null)
				return price;

			if (shopParam.m_priceRate != 0)
			{
				// 何時間帯か.
				switch ((ExcelDefine.TimeZone)shopParam.m_priceRateTimeZone)
				{
					case ExcelDefine.TimeZone.None:
						// TimeZone None applies the rate at all times. Day and Night apply it only
						// when the current time zone matches, and otherwise keep the base price.
						price = (int)Mathf.Round(price * shopParam.m_priceRate * 0.01f);
						break;
					case ExcelDefine.TimeZone.Day:
						if (GameManager.instance.GetFTimeZone() == FTimeZone.Noon)
							price = (int)Mathf.Round(price * shopParam.m_priceRate * 0.01f);
						break;
					case ExcelDefine.TimeZone.Night:
						if (GameManager.instance.GetFTimeZone() == FTimeZone.Night)
							price = (int)Mathf.Round(price * shopParam.m_priceRate * 0.01f);
						break;
					default:
						break;
				}
			}
			return price;
		}

		/// <summary>
		/// 買値取得.
		/// </summary>
		/// <returns>買値.</returns>
		/// <param name="item">アイテム.</param>
		private static int GetPriceBuy(Item item)
		{
			// Takes the base buy price from the category's master row. Categories without a row
			// here, such as Money or Invalid, cost 0.
			int price = 0;
			switch (item.category)
			{
				case ItemCategory.Spritnite:
					price = item.GetParameter<ItemSpritniteParameter>().masterData.m_priceBuy;
					break;
				case ItemCategory.Memory:
					price = item.GetParameter<ItemMemoryParameter>().masterData.m_priceBuy;
					break;
				case ItemCategory.Weapon:
					price = item.GetParameter<ItemWeaponParameter>().masterData.m_priceBuy;
					break;
				case ItemCategory.Guard:
					price = item.GetParameter<ItemGuardParameter>().masterData.m_priceBuy;
					break;
				case ItemCategory.Consumption:
					price = item.GetParameter<ItemConsumptionParameter>().masterData.m_priceBuy;
					break;
				case ItemCategory.Material:
					price = item.GetParameter<ItemMaterialParameter>().masterData.m_priceBuy;
					break;
				case ItemCategory.Ingredient:
					price = item.GetParameter<ItemIngredientParameter>().masterData.m_priceBuy;
					break;
				case ItemCategory.Valuable:
					price = item.GetParameter<ItemValuableParameter>().masterData.m_priceBuy;
					break;
				default:
					break;
			}
			// Negative master prices are raised to 0, so a buy price is never negative.
			return Math.Max(price, 0);
		}

		/// <summary>
		/// 売値取得.
		/// </summary>
		/// <returns>売値.</returns>
		/// <param name="item">アイテム.</param>
		public static int GetPriceSell(Item item)
		{
			if (item == null)
				return -1;

			// Unlike the buy price, the result is not clamped. A negative master sell price
			// reaches IsEnableSell and blocks the sale.
			int result = 0;
			switch (item.category)
			{
				case ItemCategory.Spritnite:
					result = item.GetParameter<ItemSpritniteParameter>().masterData.m_priceSell;
					break;
				case ItemCategory.Memory:
					result = item.GetParameter<ItemMemoryParameter>().masterData.m_priceSell;
					break;
				case ItemCategory.Weapon:
					result = item.GetParameter<ItemWeaponParameter>().masterData.m_priceSell;
					break;
				case ItemCategory.Guard:
					result = item.GetParameter<ItemGuardParameter>().masterData.m_priceSell;
					break;
				case ItemCategory.Consumption:
					result = item.GetParameter<ItemConsumptionParameter>().masterData.m_priceSell;
					break;
				case ItemCategory.Material:
					{
						ItemMaterialParameter materialParameter = item.GetParameter<ItemMaterialParameter>();
						// Materials alone are guarded against a missing parameter or master row.
						// They report -1, which IsEnableSell treats as not sellable.
						if (materialParameter == null || materialParameter.masterData == null)
							return -1;

						result = item.GetParameter<ItemMaterialParameter>().masterData.m_priceSell;
					}
					break;
				case ItemCategory.Ingredient:
					result = item.GetParameter<ItemIngredientParameter>().masterData.m_priceSell;
					break;
				case ItemCategory.Valuable:
					result = item.GetParameter<ItemValuableParameter>().masterData.m_priceSell;
					break;
				default:
					break;
			}
			return result;
		}

		/// <summary>
		/// 特殊効果IDを取得.
		/// </summary>
		/// <returns>特殊効果ID.</returns>
		/// <param name="item">取得するアイテム.</param>
		/// <param name="index">インデックス.</param>
		public static string GetSpecialEffectId(Item item, int index)
		{
			// Only weapons and guards carry special-effect slots. Other categories and a null item
			// give an empty ID.
			string id = string.Empty;
			if (item == null)
			{
				return id;
			}
			switch (item.category)
			{
				case ItemCategory.Weapon:
					ItemWeaponParameter weapon = item.GetParameter<ItemWeaponParameter>();
					id = weapon.GetSpecialEffectId(index);
					break;
				case ItemCategory.Guard:
					ItemGuardParameter guard= item.GetParameter<ItemGuardParameter>();
					id = guard.GetSpecialEffectId(index);
					break;
				default:
					break;
			}
			return id;
		}

		/// <summary>
		/// 特殊効果を取得.
		/// </summary>
		/// <returns>特殊効果.</returns>
		/// <param name="item">取得するアイテム.</param>
		/// <param name="index">インデックス.</param>
		public static MstSpecialEffectData.Param GetSpecialEffect(Item item, int index)
		{
			// An empty slot gives null without a master lookup.
			string id = GetSpecialEffectId(item, index);
			if (id.IsNullOrEmpty())
				return null;

			return SingletonMonoBehaviour<MasterDataManager>.instance.GetSpecialEffectData(id);
		}

		/// <summary>
		/// 設定できるか.
		/// </summary>
		/// <returns>設定できる場合true.</returns>
		/// <param name="dstitem">設定するアイテム.</param>
		/// <param name="specialEffectParam">設定する特殊効果.</param>
		/// <param name="index">設定するインデックス.</param>
		public static bool IsEnableSetSpecialEffect(Item dstitem, MstSpecialEffectData.Param specialEffectParam, int index)
		{
			// Each effect category may appear at most once per item. Setting is allowed when the
			// category is absent, or when it already sits in the target slot, so the effect is
			// replaced in place.
			if (index >= SPECIAL_EFFECT_MAX)
				return false;

			int category = specialEffectParam.m_category;
			int findIndex = -1;

			// All slots are scanned and the first slot holding the same category is kept. An item
			// with no slots, such as a null or non-equipment item, finds nothing and so passes.
			for (int i = 0; i < SPECIAL_EFFECT_MAX; ++i)
			{
				MstSpecialEffectData.Param param = GetSpecialEffect(dstitem, i);
				if (param == null)
				{
					continue;
				}

				if (param.m_category == category)
				{
					findIndex = i;
					break;
				}
			}

			// For example, if slot 1 holds category 3, setting a category-3 effect at index 1
			// passes, while setting it at index 0 fails.
			if (findIndex >= 0 && findIndex != index)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// 特殊効果を設定する.
		/// </summary>
		/// <param name="item">設定するアイテム.</param>
		/// <param name="specialEffectParam">設定する特殊効果.</param>
		/// <param name="index">設定するインデックス.</param>
		public static void SetSpecialEffect(Item item, MstSpecialEffectData.Param specialEffectParam, int index)
		{
			// Writes the effect ID without any checks. Callers run IsEnableSetSpecialEffect first.
			// Non-equipment categories are left unchanged.
			ItemCategory category = item.category;
			switch (category)
			{
				case ItemCategory.Weapon:
					ItemWeaponParameter weapon = item.GetParameter<ItemWeaponParameter>();
					weapon.SetSpecialEffectId(index, specialEffectParam.m_id);
					break;
				case ItemCategory.Guard:
					ItemGuardParameter guard = item.GetParameter<ItemGuardParameter>();
					guard.SetSpecialEffectId(index, specialEffectParam.m_id);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 継承先として継承できるか.
		/// </summary>
		/// <returns>継承先として継承できる場合true.</returns>
		/// <param name="item">設定するアイテム.</param>
		public static bool IsEnableInheritDst(Item item)
		{
			// Only an item whose slots are all empty can receive effects. Non-equipment items
			// report empty slots, so they also pass.
			for (int i = 0; i < SPECIAL_EFFECT_MAX; ++i)
			{
				if (GetSpecialEffectId(item, i).IsNullOrEmpty() == false)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 継承元として継承できるか.
		/// </summary>
		/// <returns>継承元として継承できる場合true.</returns>
		/// <param name="item">設定するアイテム.</param>
		public static bool IsEnableInheritSrc(Item item)
		{
			// The source is the exact opposite case: at least one slot is filled.
			return !IsEnableInheritDst(item);
		}

		/// <summary>
		/// 特殊効果を継承する.
		/// </summary>
		/// <param name="src">継承元.</param>
		/// <param name="srcIndex">継承元インデックス.</param>
		/// <param name="dst">継承先.</param>
		/// <param name="dstIndex">継承先インデックス.</param>
		public static void Inherit(Item src, int srcIndex, Item dst, int dstIndex)
		{
			// Moves a single effect from one slot to another. Nothing happens if either item is
			// null or the two categories differ.
			if (src == null || dst == null)
			{
				return;
			}

			if (src.category != dst.category)
			{
				return;
			}

			ItemCategory category = dst.category;
			switch(category)
			{
				case ItemCategory.Weapon:
					var dstweapon = dst.GetParameter<ItemWeaponParameter>();
					var srcweapon = src.GetParameter<ItemWeaponParameter>();
					// The ID is read first, then written to the destination, and then the source
					// slot is cleared, so the effect ends up in exactly one place.
					string specialId = srcweapon.GetSpecialEffectId(srcIndex);
					dstweapon.SetSpecialEffectId(dstIndex, specialId);
					srcweapon.SetSpecialEffectId(srcIndex, string.Empty);
					break;
				case ItemCategory.Guard:
					var dstguard = dst.GetParameter<ItemGuardParameter>();
					var srcguard = src.GetParameter<ItemGuardParameter>();
					string glassSpecialId = srcguard.GetSpecialEffectId(srcIndex);
					dstguard.SetSpecialEffectId(dstIndex, glassSpecialId);
					srcguard.SetSpecialEffectId(srcIndex, string.Empty);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 強化できるか.
		/// </summary>
		/// <returns>強化できる場合true.</returns>
		/// <param name="item">強化したいアイテム.</param>
		/// <param name="materialItem">強化素材.</param>
		public static bool IsEnableStrengthening(Item item, Item materialItem)
		{
			// Strengthening needs a held target, a held Material item, and a material
			// strengthening index of 1 or more that the target has not yet used.
			if (item == null)
			{
				return false;
			}

			if (item.possessionNumber <= 0)
			{
				return false;
			}

			if (materialItem == null)
			{
				return false;
			}

			if (materialItem.possessionNumber <= 0)
			{
				return false;
			}

			if (materialItem.category != ItemCategory.Material)
			{
				return false;
			}

			// The material's index picks one bit of the target's strengthening mask: index n maps
			// to bit n-1.
			int index = materialItem.GetParameter<ItemMaterialParameter>().masterData.m_strengtheningIndex;
			if (index <= 0)
			{
				return false;
			}

			ItemCategory category = item.category;
			switch(category)
			{
				case ItemCategory.Weapon:
					ItemWeaponParameter weaponParamter = item.GetParameter<ItemWeaponParameter>();
					// A set bit means this material's step was already applied. For example, index
					// 3 tests 1 << 2 = 4, and a mask of 5 (bits 0 and 2) rejects it. Categories
					// other than weapon and guard are refused.
					if ((weaponParamter.strengtheningCount & (1 << (index - 1))) != 0)
					{
						return false;
					}
					break;
				case ItemCategory.Guard:
					ItemGuardParameter guardParamter = item.GetParameter<ItemGuardParameter>();
					if ((guardParamter.strengtheningCount & (1 << (index - 1))) != 0)
					{
						return false;
					}
					break;
				default:
					return false;
			}
			return true;
		}

		/// <summary>
		/// 強化最大になっているか確認.
		/// </summary>
		/// <returns>強化最大になっている場合true.</returns>
		/// <param name="item">強化するアイテム.</param>
		public static bool IsStrengthenedMax(Item item)
		{
			// Both stats of the pair must be at their master maxima. One stat at maximum is not
			// enough.
			ItemCategory category = item.category;
			switch (category)
			{
				case ItemCategory.Weapon:
					ItemWeaponParameter weaponParamter = item.GetParameter<ItemWeaponParameter>();
					if (weaponParamter.physicalAttack >= weaponParamter.masterData.m_physicalAttackMax &&
						weaponParamter.magicalAttack >= weaponParamter.masterData.m_magicalAttackMax)
					{
						return true;
					}
					break;
				case ItemCategory.Guard:
					ItemGuardParameter guardParamter = item.GetParameter<ItemGuardParameter>();
					if (guardParamter.physicalDefence >= guardParamter.masterData.m_physicalDefenceMax &&
						guardParamter.magicalDefence >= guardParamter.masterData.m_magicalDefenceMax)
					{
						return true;
					}
					break;
				default:
					break;
			}
			return false;
		}

		/// <summary>
		/// 強化.
		/// </summary>
		/// <param name="item">強化するアイテム.</param>
		/// <param name="materialItem">強化素材.</param>
		public static void Strengthening(Item item, Item materialItem)
		{
			// All validation is repeated here, so an invalid call changes nothing and consumes
			// nothing.
			if (!IsEnableStrengthening(item, materialItem))
			{
				return;
			}

			int index = materialItem.GetParameter<ItemMaterialParameter>().masterData.m_strengtheningIndex;
			ItemCategory category = item.category;
			switch(category)
			{
				case ItemCategory.Weapon:
					ItemWeaponParameter weaponParamter = item.GetParameter<ItemWeaponParameter>();
					// The new stats are computed before the bit is set. The value functions count
					// the bits already set and add one, so setting the bit first would make them
					// count this step twice.
					weaponParamter.physicalAttack = GetAfterStrengtheningValuePhysical(weaponParamter);
					weaponParamter.magicalAttack = GetAfterStrengtheningValueMagical(weaponParamter);
					weaponParamter.strengtheningCount |= (1 << (index - 1));	// (Int)index:1～10=>int(bit):0～9ずき.
					break;
				case ItemCategory.Guard:
					ItemGuardParameter guardParamter = item.GetParameter<ItemGuardParameter>();
					guardParamter.physicalDefence = GetAfterStrengtheningValuePhysical(guardParamter);
					guardParamter.magicalDefence= GetAfterStrengtheningValueMagical(guardParamter);
					guardParamter.strengtheningCount |= (1 << (index - 1));	// (Int)index:1～10=>int(bit):0～9ずき.
					break;
				default:
					break;
			}

			// One material is consumed only after the stats and mask have been updated.
			ItemManager.instance.SubItem(materialItem.itemId, 1);
		}

		/// <summary>
		/// 武器の強化回数.
		/// </summary>
		/// <returns>強化回数.</returns>
		/// <param name="item">アイテム.</param>
		public static int GetStrengtheningCount(Item item)
		{
			// Null items and non-equipment categories count as 0.
			if (item == null)
				return 0;
			ItemCategory category = item.category;
			switch (category)
			{
				case ItemCategory.Weapon:
					ItemWeaponParameter weaponParamter = item.GetParameter<ItemWeaponParameter>();
					return ItemCommon.GetStrengtheningCount(weaponParamter);
				case ItemCategory.Guard:
					ItemGuardParameter guardParamter = item.GetParameter<ItemGuardParameter>();
					return ItemCommon.GetStrengtheningCount(guardParamter);
				default:
					break;
			}
			return 0;
		}

		/// <summary>
		/// 武器の強化回数.
		/// </summary>
		/// <returns>強化回数.</returns>
		/// <param name="weaponParamter">アイテム.</param>
		public static int GetStrengtheningCount(ItemWeaponParameter weaponParamter)
		{
			// Counts the set bits among the low STRENGTHENING_MAX bits of the mask. For example, a
			// mask of 0b1011 gives 3.
			int count = 0;
			for (int i = 0; i < STRENGTHENING_MAX; i++)
			{
				if ((weaponParamter.strengtheningCount & (1 << i)) == 0)
				{
					continue;
				}
				count++;
			}
			return count;
		}

		/// <summary>
		/// 武器の強化回数.
		/// </summary>
		/// <returns>強化回数.</returns>
		/// <param name="guardParamter">アイテム.</param>
		public static int GetStrengtheningCount(ItemGuardParameter guardParamter)
		{
			// Same bit count as the weapon overload, applied to a guard's mask.
			int count = 0;
			for (int i = 0; i < STRENGTHENING_MAX; i++)
			{
				if ((guardParamter.strengtheningCount & (1 << i)) == 0)
				{
					continue;
				}
				count++;
			}
			return count;
		}

		/// <summary>
		/// 装備品の強さを取得.
		/// </summary>
		/// <param name="item">アイテム.</param>
		/// <param name="physicalAttack">物理攻撃.</param>
		/// <param name="physicalDefence">物理防御.</param>
		/// <param name="magicalAttack">魔法攻撃.</param>
		/// <param name="magicalDefence">魔法防御.</param>
		public static void GetEquipmentStatus(Item item, ref int physicalAttack, ref int physicalDefence, ref int magicalAttack, ref int magicalDefence)
		{
			// All four outputs are zeroed first, so a null item, or the half that does not apply
			// to the category, reads as 0.
			physicalAttack = 0;
			physicalDefence = 0;
			magicalAttack = 0;
			magicalDefence = 0;
			if (item == null)
				return;

			ItemCategory category = item.category;
			switch (category)
			{
				case ItemCategory.Weapon:
					ItemWeaponParameter weapon = item.GetParameter<ItemWeaponParameter>();
					physicalAttack = weapon.physicalAttack;
					magicalAttack = weapon.magicalAttack;
					break;
				case ItemCategory.Guard:
					ItemGuardParameter guard = item.GetParameter<ItemGuardParameter>();
					physicalDefence = guard.physicalDefence;
					magicalDefence = guard.magicalDefence;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 装備品の強さを取得.
		/// </summary>
		/// <param name="item">アイテム.</param>
		/// <param name="physicalAttack">物理攻撃.</param>
		/// <param name="physicalDefence">物理防御.</param>
		/// <param name="magicalAttack">魔法攻撃.</param>
		/// <param name="magicalDefence">魔法防御.</param>
		public static void GetEquipmentStatusAfterStrengthening(Item item, ref int physicalAttack, ref int physicalDefence, ref int magicalAttack, ref int magicalDefence)
		{
			// Starts from the current stats, then replaces the relevant pair with the values the
			// next strengthening would produce. This is the same formula Strengthening writes.
			GetEquipmentStatus(item, ref physicalAttack, ref physicalDefence, ref magicalAttack, ref magicalDefence);
			ItemCategory category = item.category;
			switch (category)
			{
				case ItemCategory.Weapon:
					ItemWeaponParameter weapon = item.GetParameter<ItemWeaponParameter>();
					physicalAttack = ItemCommon.GetAfterStrengtheningValuePhysical(weapon);
					magicalAttack = ItemCommon.GetAfterStrengtheningValueMagical(weapon);
					break;
				case ItemCategory.Guard:
					ItemGuardParameter guard = item.GetParameter<ItemGuardParameter>();
					physicalDefence = ItemCommon.GetAfterStrengtheningValuePhysical(guard);
					magicalDefence = ItemCommon.GetAfterStrengtheningValueMagical(guard);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 強化後の値取得.
		/// </summary>
		/// <returns>強化後の値.</returns>
		/// <param name="weaponParamter">元になる武器.</param>
		public static int GetAfterStrengtheningValuePhysical(ItemWeaponParameter weaponParamter)
		{
			// 取得回数を取得.
			int count = ItemCommon.GetStrengtheningCount(weaponParamter);
			// 1つ強化した場合を想定する.
			count = Math.Min(count + 1, STRENGTHENING_MAX);
			// 最大強化値を取得.
			MstItemWeaponData.Param paramter = weaponParamter.masterData;
			// The result depends only on the step count and master range, not on the current stat.
			// With min 100, max 200 and two bits set, count becomes 3 and the result is 100 + (100
			// / 10) × 3 = 130. With nine bits set, count reaches 10 and the maximum is returned.
			if (count >= STRENGTHENING_MAX)
			{
				// 全強化済みの場合は強化値最大が返される.
				return paramter.m_physicalAttackMax;
			}
			// 平均値を取得.現在取得数が最⼤取得数に達した場合は強化値最⼤.
			float average = (paramter.m_physicalAttackMax - paramter.m_physicalAttackMin) / (float)STRENGTHENING_MAX;
			average *= count;
			// The fractional step is truncated, then the result is capped at the master maximum.
			int result = paramter.m_physicalAttackMin + (int)average;
			return Math.Min(result, weaponParamter.masterData.m_physicalAttackMax);
		}

		/// <summary>
		/// 強化後の値取得.
		/// </summary>
		/// <returns>強化後の値.</returns>
		/// <param name="guardParamter">元になる武器.</param>
		public static int GetAfterStrengtheningValuePhysical(ItemGuardParameter guardParamter)
		{
			// 取得回数を取得.
			int count = GetStrengtheningCount(guardParamter);
			// 1つ強化した場合を想定する.
			count = Math.Min(count + 1, STRENGTHENING_MAX);
			// 最大強化値を取得.
			MstItemGuardData.Param paramter = guardParamter.masterData;
			// This is the weapon formula applied to physical defence. Nine or more set bits return
			// the maximum directly.
			if (count >= STRENGTHENING_MAX)
			{
				// 全強化済みの場合は強化値最大が返される.
				return paramter.m_physicalDefenceMax;
			}
			// 平均値を取得.現在取得数が最⼤取得数に達した場合は強化値最⼤.
			float average = (paramter.m_physicalDefenceMax - paramter.m_physicalDefenceMin) / (float)STRENGTHENING_MAX;
			average *= count;
			// Adds the truncated step total to the minimum, then caps the result at the maximum.
			int result = paramter.m_physicalDefenceMin + (int)average;
			return Math.Min(result, guardParamter.masterData.m_physicalDefenceMax);
		}

		/// <summary>
		/// 強化後の値取得.
		/// </summary>
		/// <returns>強化後の値.</returns>
		/// <param name="weaponParamter">元になる武器.</param>
		public static int GetAfterStrengtheningValueMagical(ItemWeaponParameter weaponParamter)
		{
			// 取得回数を取得.
			int count = ItemCommon.GetStrengtheningCount(weaponParamter);
			// 1つ強化した場合を想定する.
			count = Math.Min(count + 1, STRENGTHENING_MAX);
			// 最大強化値を取得.
			MstItemWeaponData.Param paramter = weaponParamter.masterData;
			// This is the same interpolation for magical attack. For example, min 0 and max 55
			// with one bit set gives count 2, 5.5 × 2 = 11, and a result of 11.
			if (count >= STRENGTHENING_MAX)
			{
				// 全強化済みの場合は強化値最大が返される.
				return paramter.m_magicalAttackMax;
			}
			// 平均値を取得.現在取得数が最⼤取得数に達した場合は強化値最⼤.
			float average = (paramter.m_magicalAttackMax - paramter.m_magicalAttackMin) / (float)STRENGTHENING_MAX;
			average = count*average;
			int result = paramter.m_magicalAttackMin + (int)average;
			return Math.Min(result, weaponParamter.masterData.m_magicalAttackMax);
		}

		/// <summary>
		/// 強化後の値取得.
		/// </summary>
		/// <returns>強化後の値.</returns>
		/// <param name="guardParamter">元になる武器.</param>
		public static int GetAfterStrengtheningValueMagical(ItemGuardParameter guardParamter)
		{
			// 取得回数を取得.
			int count = ItemCommon.GetStrengtheningCount(guardParamter);
			// 1つ強化した場合を想定する.
			count = Math.Min(count + 1, STRENGTHENING_MAX);
			// 最大強化値を取得.
			MstItemGuardData.Param paramter = guardParamter.masterData;
			// This is the same interpolation for magical defence, reaching the master maximum once
			// the count hits STRENGTHENING_MAX.
			if (count >= STRENGTHENING_MAX)
			{
				// 全強化済みの場合は強化値最大が返される.
				return paramter.m_magicalDefenceMax;
			}
			// 平均値を取得.現在取得数が最⼤取得数に達した場合は強化値最⼤.
			float average = (paramter.m_magicalDefenceMax - paramter.m_magicalDefenceMin) / (float)STRENGTHENING_MAX;
			average = count * average;
			int result = paramter.m_magicalDefenceMin + (int)average;
			return Math.Min(result, guardParamter.masterData.m_magicalDefenceMax);
		}

		/// <summary>
		/// 指定したプレゼントIDからドロップアイテムを取得する.
		/// </summary>
		/// <returns>ドロップアイテムリスト.</returns>
		/// <param name="presentId">プレゼントID.</param>
		public static List<MstPresentData.Param> GetDropItemList(string presentId)
		{
			// Returns null only when the ID is empty or the present has no master data. Otherwise
			// the list may be empty.
			if (presentId.IsNullOrEmpty())
			{
				return null;
			}

			List<MstPresentData.Param> presentDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(presentId);
			if (presentDataList == null)
			{
				return null;
			}

			List<MstPresentData.Param> resultList = new List<MstPresentData.Param>(16);

			// アイテムドロップ率のリストにアイテムが存在
			List<MstPresentData.Param> presentFixedList = new List<MstPresentData.Param>(16);

			for (int i = 0; i < presentDataList.Count; ++i)
			{
				MstPresentData.Param param = presentDataList[i];

				// For each flag of an entry: the first flag that is an artifact decides the result
				// alone and ends the scan. An ordinary flag fails the entry when its event value
				// is 0 or less. For example, flags [event with value 1, enabled artifact] pass,
				// while [event with value 0, artifact] fail at the first flag.
				if (!param.m_enableFlag.IsNullOrEmpty())
				{
					// ドロップ条件を満たしているかチェック.
					bool isEnable = true;
					string[] enableFlagArray = Common.DelimiterToArray(param.m_enableFlag);
					for (int j = 0; j < enableFlagArray.Length; ++j)
					{
						if (SaveDataManager.instance.IsArtifact(enableFlagArray[j]))
						{
							// 神器が有効になっているかどうか.
							isEnable = GenerateSystemManager.instance.IsEnableArtifactFlag(enableFlagArray[j]);
							break;
						}
						else if (SaveDataManager.instance.GetEventValue(enableFlagArray[j]) <= 0)
						{
							isEnable = false;
							break;
						}
					}

					if (!isEnable)
					{
						continue;
					}
				}

				presentFixedList.Add(param);
			}
			if (!presentFixedList.IsNullOrEmpty())
			{
				// Lottery bounds are read from the first row of the unfiltered list, even if that
				// row was filtered out.
				int lotteryNum = presentDataList[0].m_lotteryMax;
				if (PRESENT_LOTTERY_MAX < lotteryNum || lotteryNum < presentDataList[0].m_lotteryMin)
				{
					// Brings the maximum into [m_lotteryMin, PRESENT_LOTTERY_MAX] when it falls
					// outside, for example a maximum of 30 becomes 20.
					lotteryNum = Mathf.Clamp(lotteryNum, presentDataList[0].m_lotteryMin, PRESENT_LOTTERY_MAX);
				}

				// 個数はDBで調整可能.
				int dropCount = Common.RandomRange(presentDataList[0].m_lotteryMin, lotteryNum);
				// If the number of candidates does not exceed the drawn count, every candidate is
				// taken.
				if (presentFixedList.Count <= dropCount)
				{
					resultList.AddRange(presentFixedList);
				}
				else
				{
					for (int i = 0; i < dropCount; ++i)
					{
						// Each pass makes a weighted pick by m_itemRate and removes the winner, so
						// no entry is drawn twice. The weight array is rebuilt from the shrinking
						// list every time.
						int indexNo = Common.RandomChoose(presentFixedList.Select(x => (float)x.m_itemRate).ToArray());
						resultList.Add(presentFixedList[indexNo]);
						presentFixedList.RemoveAt(indexNo);
					}
				}
			}
			return resultList;
		}

		/// <summary>
		/// ドロップ種類を指定して、ドロップアイテムリストを取得する.
		/// </summary>
		/// <returns>ドロップアイテムリスト.</returns>
		/// <param name="presentId">プレゼントID.</param>
		/// <param name="dropTypeList">ドロップ種類リスト.</param>
		public static List<MstPresentData.Param> GetDropItemList(string presentId, List<ExcelDefine.DropType> dropTypeList)
		{
			if (presentId.IsNullOrEmpty() || dropTypeList == null)
			{
				return null;
			}

			List<MstPresentData.Param> presentDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(presentId);

			// Uses the global machinery and setsuna rate bonuses, always checks flags and buffs,
			// and filters for the colosseum when one is active.
			return GetDropItemList(
					presentDataList,
					dropTypeList,
					SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalBattleData().m_machineryKillItemDropRateUp,
					SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalBattleData().m_setsunaKillItemDropRateUp,
					true,
					true,
					ColosseumDataManager.IsColosseum());

		}

		/// <summary>
		/// ドロップ種類を指定して、ドロップアイテムリストを取得する.
		/// </summary>
		/// <returns>ドロップアイテムリスト.</returns>
		/// <param name="presentDataList">アイテムプレゼントリスト.</param>
		/// <param name="dropTypeList">ドロップ種類リスト.</param>
		/// <param name="machineryKillItemDropRateUp">機械を倒した場合のアイテムドロップ率.</param>
		/// <param name="setsunaKillItemDropRateUp">セツナを倒した場合のアイテムドロップ率.</param>
		/// <param name="isCheckEnableFlag">獲得条件を確認するか.</param>
		/// <param name="isCheckBuffDebuff">バフデバフを確認するか.</param>
		/// <param name="isColosseum">コロシアム中か.</param>
		public static List<MstPresentData.Param> GetDropItemList(List<MstPresentData.Param> presentDataList, List<ExcelDefine.DropType> dropTypeList, float machineryKillItemDropRateUp, float setsunaKillItemDropRateUp, bool isCheckEnableFlag = true, bool isCheckBuffDebuff = true, bool isColosseum = false)
		{
			// A null type list or present list returns null.
			if (dropTypeList == null)
			{
				return null;
			}

			if (presentDataList == null)
			{
				return null;
			}

			// アイテムドロップ率のリストにアイテムが存在
			List<MstPresentData.Param> presentFixedList = new List<MstPresentData.Param>(16);
			// アイテムドロップ率のリストにアイテムが存在しない
			List<MstPresentData.Param> presentRandomList = new List<MstPresentData.Param>(16);

			// Entries split into guaranteed drops (rate 0 or less) and candidates (positive rate).
			// Here an entry is excluded if any of its flags has an event value of 0 or less, with
			// no special artifact case.
			for (int i = 0; i < presentDataList.Count; ++i)
			{
				MstPresentData.Param param = presentDataList[i];

				if (!param.m_enableFlag.IsNullOrEmpty())
				{
					if (isCheckEnableFlag)
					{
						// ドロップ条件を満たしているかチェック.
						string[] enableFlagArray = Common.DelimiterToArray(param.m_enableFlag);
						int retIndex = Array.FindIndex(enableFlagArray, flag => SaveDataManager.instance.GetEventValue(flag) <= 0);

						if (retIndex >= 0)
						{
							continue;
						}
					}
				}

				// ドロップ率のチェック.
				int addRate = param.m_itemRate;
				if (addRate <= 0)
				{
					// 必ず取得する.
					presentFixedList.Add(param);
				}
				else
				{
					// 取得しない可能性があるアイテム.
					presentRandomList.Add(param);
				}
			}
			if (!presentRandomList.IsNullOrEmpty())
			{
				// A lottery maximum of 0 or less means each candidate is rolled on its own. A
				// positive maximum means a weighted draw of a limited count.
				int lotteryNum = presentDataList[0].m_lotteryMax;
				if (lotteryNum <= 0)
				{
					// 機械撃破時のアイテムドロップ率.
					float machineryKillRate = (dropTypeList.Contains(ExcelDefine.DropType.MachineKill)) ? machineryKillItemDropRateUp * 0.01f : 0f;
					// セツナ撃破時のアイテムドロップ率.
					float setsunaKillRate = (dropTypeList.Contains(ExcelDefine.DropType.SetsunaKill)) ? setsunaKillItemDropRateUp * 0.01f : 0f;

					// 0の場合全て取得判定.
					for (int i = 0; i < presentRandomList.Count; ++i)
					{
						float itemDropRate = (float)presentRandomList[i].m_itemRate;

						// 何かしらのドロップ率アップ処理.
						itemDropRate += presentRandomList[i].m_itemRate * machineryKillRate;
						itemDropRate += presentRandomList[i].m_itemRate * setsunaKillRate;
						itemDropRate = GameManager.instance.GetDifficultyItemDropRate(itemDropRate);

						// スキル効果の優先度は考慮していない.
						if (isCheckBuffDebuff)
						{
							// Every player character computes a buffed rate from the same input.
							// The highest value, rounded up, replaces the rate, so buffs from
							// several characters do not stack.
							List<BattleCharacter> playerList = BattleManager.instance.battleCharaList;
							if (!playerList.IsNullOrEmpty())
							{
								float tmp = 0;
								for (int k = 0; k < playerList.Count; ++k)
								{
									if (playerList[k].isPlayer)
									{
										int retUp = Mathf.CeilToInt(playerList[k].charaStatus.GetUpAndDownStatusParam(ExcelDefine.StatusParam.ItemDropRatio, itemDropRate, false));

										if (tmp < retUp)
										{
											tmp = retUp;
										}
									}
								}
								itemDropRate = tmp;
							}
						}

						// The rate is clamped to 0–100: 0 or less never drops, 100 always drops.
						// For example, 30 becomes a choice between weights {30, 70}, where index 0
						// means the item drops.
						float drop = Mathf.Clamp(itemDropRate, 0, 100);

						if (drop <= 0)
						{
							continue;
						}

						if (drop < 100)
						{
							int chooseIndex = Common.RandomChoose(new float[] { drop, 100 - drop });

							if (chooseIndex > 0)
							{
								// 取得できない.
								continue;
							}
						}

						// ドロップ.
						presentFixedList.Add(presentRandomList[i]);
					}
				}
				else
				{
					// Brings the maximum into [m_lotteryMin, PRESENT_LOTTERY_MAX] when it falls
					// outside.
					if (PRESENT_LOTTERY_MAX < lotteryNum || lotteryNum < presentDataList[0].m_lotteryMin)
					{
						lotteryNum = Mathf.Clamp(lotteryNum, presentDataList[0].m_lotteryMin, PRESENT_LOTTERY_MAX);
					}

					// アイテムの数調整.
					int dropCount = Common.RandomRange(presentDataList[0].m_lotteryMin, lotteryNum);
					// Takes all candidates when they are no more than the drawn count. Otherwise
					// it draws weighted by rate, without replacement.
					if (presentRandomList.Count <= dropCount)
					{
						presentFixedList.AddRange(presentRandomList);
					}
					else
					{
						for (int i = 0; i < dropCount; ++i)
						{
							int indexNo = Common.RandomChoose(presentRandomList.Select(x => (float)x.m_itemRate).ToArray());
							presentFixedList.Add(presentRandomList[indexNo]);
							presentRandomList.RemoveAt(indexNo);
						}
					}
				}
			}

			// Walks backwards so that RemoveAt does not shift entries that have not been checked
			// yet.
			if (isColosseum)
			{
				for (int i = presentFixedList.Count - 1; i >= 0; --i)
				{
					if (ColosseumDataManager.IsIgnoreDropItem(presentFixedList[i].m_itemId))
					{
						presentFixedList.RemoveAt(i);
					}
				}
			}

			// The result holds the guaranteed drops first, followed by the candidates that won.
			return presentFixedList;
		}

		/// <summary>陽点地点以外で復路記憶を取得.</summary>
		/// <param name="areaId">エリアId.</param>
		public static MstPresentData.Param GetShiningPointMemoryPresentData(int areaId)
		{
			// 条件が満たしていない.
			if(!GenerateSystemManager.instance.IsEnableArtifactFlag(EventValue.FIELD_SHINING_POINT_GET_MEMORY, areaId))
			{
				// Nothing is offered unless the area's artifact flag is on.
				return null;
			}

			// 抽選.
			float[] itemSelectRatio = new float[2]{
				MasterDataManager.instance.GetGlobalArtifactData().m_shiningPointMemoryRatio,
				100.0f - MasterDataManager.instance.GetGlobalArtifactData().m_shiningPointMemoryRatio,};
			// The global ratio is a percentage chance of getting a memory. Index 0 is the memory
			// and index 1 is nothing, so a ratio of 25 gives weights {25, 75}.
			int resultIndex = Common.RandomChoose(itemSelectRatio);

			// 選ばれたのはアイテム取得なしの方.
			if(resultIndex > 0)
			{
				return null;
			}

			// 未取得復路記憶リスト調整.
			List<MstItemMemoryData.Param> memoryParamList = new List<MstItemMemoryData.Param>(32);
			// Collects only the memories the save data still marks as new. If there are none, the
			// method returns null after the roll.
			var memoryDic = MasterDataManager.instance.GetItemMemoryDataDic();
			foreach(var param in memoryDic)
			{
				if(!SaveDataManager.instance.IsItemNew(param.Key))
				{
					continue;
				}
				memoryParamList.Add(param.Value);
			}

			if(memoryParamList.IsNullOrEmpty())
			{
				return null;
			}

			MstPresentData.Param ret = new MstPresentData.Param();

			// 確率は同等に.
			float[] memoryRatio = new float[memoryParamList.Count];
			// Equal weights make every remaining memory equally likely.
			for(int i = 0; i < memoryRatio.Length; ++i)
			{
				memoryRatio[i] = 1.0f;
			}

			int result = Common.RandomChoose(memoryRatio);

			// Only the ID and a count of one are filled in. The other fields of the new row keep
			// their defaults.
			ret.m_itemId = memoryParamList[result].m_id;
			ret.m_itemNum = 1;

			return ret;
		}

		/// <summary>地点イベントによるアイテム配置が可能か.</summary>
		/// <returns>地点アイテム配置が可能か.</returns>
		/// <param name="param">地点神器Id.</param>
		public static bool IsEnablePlace(MstArtifactData.Param param)
		{
			// A missing artifact row or key present ID fails before any lookup.
			if(param == null || param.m_keyPresentId.IsNullOrEmpty())
			{
				return false;
			}

			return IsEnablePlace(SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(param.m_keyPresentId));
		}

		/// <summary>地点イベントによるアイテム配置が可能か.</summary>
		/// <returns>地点アイテム配置が可能か.</returns>
		/// <param name="presentDataList">地点プレゼントリスト.</param>
		public static bool IsEnablePlace(List<MstPresentData.Param> presentDataList)
		{
			// Placement is allowed when every listed item known to the manager is held in at least
			// the listed count, as IsEnablePossession decides.
			return IsEnablePossession(presentDataList);
		}

		/// <summary>リスト表示可能か.</summary>
		/// <returns>リスト表示可能か.</returns>
		/// <param name="param">神器リストId.</param>
		public static bool IsEnableDisplayList(MstArtifactData.Param param)
		{
			// A missing artifact row or key present ID fails before any lookup.
			if (param == null || param.m_keyPresentId.IsNullOrEmpty())
			{
				return false;
			}

			return IsEnableDisplayList(SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(param.m_keyPresentId));
		}

		/// <summary>リスト表示可能か.</summary>
		/// <returns>リスト表示可能か.</returns>
		/// <param name="presentDataList">リストプレゼントリスト.</param>
		public static bool IsEnableDisplayList(List<MstPresentData.Param> presentDataList)
		{
			// Passes as soon as any listed item known to the manager is still marked new, and
			// fails if none is.
			for(int i = 0; i < presentDataList.Count; ++i)
			{
				Item item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(presentDataList[i].m_itemId);

				if(item == null)
				{
					continue;
				}

				if(item.isNew)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>プレイヤーが装備中の特殊効果を取得.</summary>
		/// <returns>特殊効果Idリスト.</returns>
		/// <param name="playerParameter">プレイヤーパラメータ.</param>
		public static List<MstSpecialEffectData.Param> GetSpecialEffectList(PlayerParameter playerParameter)
		{
			if(playerParameter == null)
			{
				return null;
			}

			List<MstSpecialEffectData.Param> ret = new List<MstSpecialEffectData.Param>();

			// Both artifact switches are read once, before the slot loop.
			bool weaponSpecialEnable = GameManager.instance.weaponSpecialEffectEnable;
			bool guardSpecialEnable = GameManager.instance.guardSpecialEffectEnable;

			// The loop covers the equipment slots from Weapon up to, but not including, Max.
			for (EquipmentIndex i = EquipmentIndex.Weapon; i < EquipmentIndex.Max; ++i)
			{
				// Empty slots are skipped. Effects from all slots are gathered into one list, and
				// duplicates across slots are kept.
				Item item = playerParameter.GetEquipmentItem(i);
				if(item == null)
				{
					continue;
				}
				
				ItemCategory category = item.category;
		
				switch(category)
				{
				case ItemCategory.Weapon:
					{
						ItemWeaponParameter weaponItem = item.GetParameter<ItemWeaponParameter>();
						if(weaponItem == null)
						{
							// Inside a switch, this continue moves on to the next equipment slot
							// of the outer loop.
							continue;
						}
						
						for(int j = 0; j < ItemCommon.SPECIAL_EFFECT_MAX; ++j)
						{
							string id = weaponItem.GetSpecialEffectId(j);
							if(id.IsNullOrEmpty())
							{
								continue;
							}
							
							// Effect IDs without a master row are dropped.
							MstSpecialEffectData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetSpecialEffectData(id);
							if(param == null)
							{
								continue;
							}

							// 神器関係でフラグ状況を確認して有効か.
							if(param.m_isArtifactRelation && !weaponSpecialEnable)
							{
								continue;
							}

							ret.Add(param);
						}
						break;
					}
				case ItemCategory.Guard:
					{
						ItemGuardParameter guardItem = item.GetParameter<ItemGuardParameter>();
						if(guardItem == null)
						{
							// Inside a switch, this continue moves on to the next equipment slot.
							continue;
						}
						
						for(int j = 0; j < ItemCommon.SPECIAL_EFFECT_MAX; ++j)
						{
							string id = guardItem.GetSpecialEffectId(j);
							if(id.IsNullOrEmpty())
							{
								continue;
							}
							
							MstSpecialEffectData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetSpecialEffectData(id);
							if(param == null)
							{
								continue;
							}

							// 神器関係でフラグ状況を確認して有効か.
							if(param.m_isArtifactRelation && !guardSpecialEnable)
							{
								continue;
							}

							ret.Add(param);
						}
						break;
					}
				}
			}

			return ret;
		}

		/// <summary>並び替え.</summary>
		/// <param name="list">アイテムリスト.</param>
		/// <param name="sort">並び方.</param>
		/// <param name="preSort">事前に選出Idで並び替えるかどうか.</param>
		public static void Sort(List<Item> list, ItemSort sort, bool preSort = true)
		{
			// Any other order is applied to a list already sorted by sortId. Since ties fall back
			// to the position before sorting, equal keys keep sortId order. The nested call sorts
			// by Id, so it never recurses again.
			if (sort != ItemSort.Id)
			{
				// 同じ中身のものを被らないように保持するために先にソートする.
				if (preSort)
					Sort(list, ItemSort.Id);
			}

			// 空を分別.
			List<Item> emptyList = new List<Item>();
			// Items with no ID are taken out and appended after sorting, in their original
			// relative order, so they always end up last.
			for(int i=0; i<list.Count; ++i)
			{
				if(list[i].itemId.IsNullOrEmpty())
				{
					emptyList.Add(list[i]);
				}
			}
			// 空を削除.
			for (int i = 0; i < emptyList.Count; ++i)
			{
				list.Remove(emptyList[i]);
			}

			// Each item is paired with its current position. The comparers use that position to
			// break ties, which gives a stable result from List.Sort.
			List<KeyValuePair<int, Item>> tmpList = new List<KeyValuePair<int, Item>>();
			for (int i = 0; i < list.Count; i++)
			{
				KeyValuePair<int, Item> data = new KeyValuePair<int, Item>(i, list[i]);
				tmpList.Add(data);
			}

			switch (sort)
			{
				case ItemSort.Id:
					tmpList.Sort(SortId);
					break;
				case ItemSort.Name:
					// Japanese uses each item's phonetic reading. Other languages compare the
					// master name text.
					if (SingletonMonoBehaviour<SaveDataManager>.instance.GetLanguage() == Language.Japanese)
					{
						tmpList.Sort(SortNameJp);
					}
					else
					{
						tmpList.Sort(SortName);
					}
					break;
				case ItemSort.Obtain:
					tmpList.Sort(SortObtain);
					break;
			}

			// Writes the sorted items back in place, so the caller's list object is reordered
			// rather than replaced.
			for (int i = 0; i < list.Count; i++)
			{
				list[i] = tmpList[i].Value;
			}

			// 分別していた空を再度追加.
			list.AddRange(emptyList);
		}

		/// <summary>
		/// アイテムIDによる並び替え.
		/// </summary>
		/// <returns>比較結果.</returns>
		/// <param name="a">比較対象.</param>
		/// <param name="b">比較対象.</param>
		private static int SortItemId(KeyValuePair<int, Item> a, KeyValuePair<int, Item> b)
		{
			// Uses string CompareTo on item IDs, which follows current-culture rules. Equal IDs
			// keep their prior positions.
			int result = a.Value.itemId.CompareTo(b.Value.itemId);
			if (result == 0)
			{
				return a.Key.CompareTo(b.Key);
			}
			return result;
		}

		/// <summary>
		/// 選出IDによる並び替え.
		/// </summary>
		/// <returns>比較結果.</returns>
		/// <param name="a">比較対象.</param>
		/// <param name="b">比較対象.</param>
		private static int SortId(KeyValuePair<int, Item> a, KeyValuePair<int, Item> b)
		{
			// Compares sortId as an int, and keeps the prior positions on ties.
			int result = (int)a.Value.sortId;
			result = result.CompareTo((int)b.Value.sortId);
			if (result == 0)
			{
				return a.Key.CompareTo(b.Key);
			}
			return result;
		}

		/// <summary>
		/// 名前による並び替え.
		/// </summary>
		/// <returns>比較結果.</returns>
		/// <param name="a">比較対象.</param>
		/// <param name="b">比較対象.</param>
		private static int SortName(KeyValuePair<int, Item> a, KeyValuePair<int, Item> b)
		{
			// If either name is missing, the pair keeps its prior order instead of being compared.
			string phoneticA = MasterDataManager.instance.GetUniqueTextName(a.Value.itemId, Language.Invalid, 0, true);
			string phoneticB = MasterDataManager.instance.GetUniqueTextName(b.Value.itemId, Language.Invalid, 0, true);
			if (phoneticA == null || phoneticB == null)
			{
				return a.Key.CompareTo(b.Key);
			}
			int result = phoneticA.CompareTo(phoneticB);
			if (result == 0)
			{
				return a.Key.CompareTo(b.Key);
			}
			return result;
		}

		/// <summary>
		/// 名前（読み仮名）による並び替え.
		/// </summary>
		/// <returns>比較結果.</returns>
		/// <param name="a">比較対象.</param>
		/// <param name="b">比較対象.</param>
		private static int SortNameJp(KeyValuePair<int, Item> a, KeyValuePair<int, Item> b)
		{
			// A missing reading on either side keeps the prior order. Otherwise readings are
			// compared as strings.
			if (a.Value.phonetic == null || b.Value.phonetic == null)
			{
				return a.Key.CompareTo(b.Key);
			}
			int result = a.Value.phonetic.CompareTo(b.Value.phonetic);
			if (result == 0)
			{
				return a.Key.CompareTo(b.Key);
			}
			return result;
		}

		/// <summary>
		/// 獲得順による並び替え.
		/// </summary>
		/// <returns>比較結果.</returns>
		/// <param name="a">比較対象.</param>
		/// <param name="b">比較対象.</param>
		public static int SortObtain(KeyValuePair<int, Item> a, KeyValuePair<int, Item> b)
		{
			// Sorts ascending by getTime, so earlier acquisitions come first. Equal times keep
			// their prior positions.
			int result = a.Value.getTime.CompareTo(b.Value.getTime);
			if (result == 0)
			{
				return a.Key.CompareTo(b.Key);
			}
			return result;
		}
	}
}
