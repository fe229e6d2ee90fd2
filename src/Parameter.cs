/*
 * Models owned items and machinery units on top of master data rows that are fetched through
 * MasterDataManager on every read of a masterData property, keyed by itemId or characterId.
 * ItemParameter holds the id and a possession count clamped to a per-category cap, and each
 * subclass fixes its category by overriding GetCategory. Weapons and guards keep three
 * special-effect slots and rebuild their stat corrections from them in CalcCorrectParameter, which
 * runs after Initialize and after every SetSpecialEffectId. MachineryParameter extends
 * CharacterStatusParameter, reads resistances and battle values from a battle-data row, and loads
 * base stats from a 99-row growth table in SetLevel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// Shared base for every item kind; the category returned by GetCategory decides the stack cap
	/// used by possessionNumber.
	/// </summary>
	public class ItemParameter
	{
		/// <summary>
		/// Written only through the possessionNumber setter, so it is clamped against possessionMax
		/// as it stood at the moment of the write.
		/// </summary>
		private int m_possessionNumber;

		public string itemId
		{
			get;
			set;
		}

		public int possessionNumber
		{
			get
			{
				return m_possessionNumber;
			}
			// Out-of-range counts are clamped rather than rejected: with a cap of 20, setting 25
			// stores 20 and setting -3 stores 0.
			set
			{
				m_possessionNumber = Mathf.Clamp(value, 0, possessionMax);
			}
		}

		/// <summary>
		/// Reads the cap from global item data for Memory, Consumption and Material; every other
		/// category falls through to the default branch.
		/// </summary>
		public int possessionMax
		{
			get
			{
				int result = 0;
				switch (GetCategory())
				{
					case ItemCategory.Memory:
						result = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalItemData().m_memoryStackMax;
						break;
					case ItemCategory.Consumption:
						result = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalItemData().m_consumptionStackMax;
						break;
					case ItemCategory.Material:
						result = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalItemData().m_materialStackMax;
						break;
					// Covers Spritnite, Weapon, Guard, Ingredient, Valuable and the Invalid
					// category of the base class, all of which get a cap of 99.
					default:
						result = 99;
						break;
				}
				return result;
			}
		}

		/// <summary>
		/// Not stored on the item; each read asks SaveDataManager about the current itemId.
		/// </summary>
		public bool isNew
		{
			get
			{
				return SingletonMonoBehaviour<SaveDataManager>.instance.IsItemNew(itemId);
			}
		}

		public bool isBrowsed
		{
			get;
			set;
		}

		public long getTime
		{
			get;
			set;
		}

		/// <summary>
		/// Subclasses that read masterData call this base first, because masterData is looked up by
		/// itemId.
		/// </summary>
		public virtual void Initialize(string id)
		{
			itemId = id;
		}

		/// <summary>
		/// Base answer is Invalid; each subclass in this file overrides it with its own category.
		/// </summary>
		public virtual ItemCategory GetCategory()
		{
			return ItemCategory.Invalid;
		}
	}
	/// <summary>
	/// Item with a name, an owning character and up to 10 sublimation ids.
	/// </summary>
	public class ItemSpritniteParameter : ItemParameter
	{
		/// <summary>
		/// Capacity 10 matches the cap of 10 enforced by both add methods.
		/// </summary>
		private List<string> m_sublimationList = new List<string>(10);

		public string name
		{
			get;
			set;
		}

		public string characterId
		{
			get;
			set;
		}

		/// <summary>
		/// Hands out the list itself, so additions made through it skip the checks in
		/// AddSublimationId and AddSublimationIdDirect.
		/// </summary>
		public List<string> sublimationList
		{
			get
			{
				return m_sublimationList;
			}
		}

		public MstItemSpritniteData.Param masterData
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetItemSpritniteData(itemId);
			}
		}

		/// <summary>
		/// Rejects null or empty ids, a full list, ids with no sublimation master row, and ids
		/// already present m_addLimit times; for example with m_addLimit 2 and two copies already
		/// in the list, a third copy is dropped.
		/// </summary>
		public void AddSublimationId(string sublimationId)
		{
			if (sublimationId.IsNullOrEmpty())
			{
				return;
			}
			if (m_sublimationList.Count >= 10)
			{
				return;
			}
			MstSublimationData.Param sublimationData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSublimationData(sublimationId);
			if (sublimationData == null)
			{
				return;
			}
			// Counts the copies of this id already in the list, to compare against the per-id
			// limit.
			Func<string, bool> match = (string x) => x == sublimationId;
			if (m_sublimationList.Count(match) >= sublimationData.m_addLimit)
			{
				return;
			}
			m_sublimationList.Add(sublimationId);
			// Adding is refused once the list holds 10, so this check passes only on the add that
			// brings the count to exactly 10, and the achievement opens then.
			if (m_sublimationList.Count >= 10)
			{
				SingletonMonoBehaviour<AchievementManager>.instance.OpenMaxSublimation();
			}
		}

		/// <summary>
		/// Keeps only the empty-id and 10-entry checks: no master lookup, no per-id limit and no
		/// achievement call.
		/// </summary>
		public void AddSublimationIdDirect(string sublimationId)
		{
			if (sublimationId.IsNullOrEmpty())
			{
				return;
			}
			if (m_sublimationList.Count >= 10)
			{
				return;
			}
			m_sublimationList.Add(sublimationId);
		}

		/// <summary>
		/// Returns None when the id has no spritnite master row; otherwise casts the row's numeric
		/// category to the enum.
		/// </summary>
		public ExcelDefine.SpritniteCategory GetSpritniteCategory()
		{
			if (masterData == null)
			{
				return ExcelDefine.SpritniteCategory.None;
			}
			return (ExcelDefine.SpritniteCategory)masterData.m_spritniteCategory;
		}

		public override ItemCategory GetCategory()
		{
			return ItemCategory.Spritnite;
		}
	}
	/// <summary>
	/// Memory item; its stack cap comes from m_memoryStackMax through the base class.
	/// </summary>
	public class ItemMemoryParameter : ItemParameter
	{
		public MstItemMemoryData.Param masterData
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetItemMemoryData(itemId);
			}
		}

		public override ItemCategory GetCategory()
		{
			return ItemCategory.Memory;
		}
	}
	/// <summary>
	/// Weapon with attack values, three special-effect slots and stat corrections summed from
	/// battle passives.
	/// </summary>
	public class ItemWeaponParameter : ItemParameter
	{
		/// <summary>
		/// Rebuilt from scratch by CalcCorrectParameter; holds one entry for each passive that
		/// contributed data.
		/// </summary>
		private List<string> m_passiveIdList = new List<string>(4);

		/// <summary>
		/// Starts at -1 and is only stored and returned here.
		/// </summary>
		private int m_sortIndex = -1;

		/// <summary>
		/// Slots start null; GetSpecialEffectId returns null for an unset slot and string.Empty
		/// only for an index outside 0..2.
		/// </summary>
		private string[] m_specialEffectId = new string[3];

		public string characterId
		{
			get;
			set;
		}

		/// <summary>
		/// Initialize seeds this with the master minimum; afterwards it is a plain settable value.
		/// </summary>
		public int physicalAttack
		{
			get;
			set;
		}

		public int magicalAttack
		{
			get;
			set;
		}

		public int strengtheningCount
		{
			get;
			set;
		}

		/// <summary>
		/// The correct* values are written only by CalcCorrectParameter and AddCorrectParameter:
		/// the plain ones sum Add entries, the Ratio ones sum Mult entries.
		/// </summary>
		public int correctHp
		{
			get;
			private set;
		}

		public float correctHpRatio
		{
			get;
			private set;
		}

		public int correctMp
		{
			get;
			private set;
		}

		public float correctMpRatio
		{
			get;
			private set;
		}

		public int correctPhysicalAttack
		{
			get;
			private set;
		}

		public float correctPhysicalAttackRatio
		{
			get;
			private set;
		}

		public int correctMagicalAttack
		{
			get;
			private set;
		}

		public float correctMagicalAttackRatio
		{
			get;
			private set;
		}

		public int correctPhysicalDefence
		{
			get;
			private set;
		}

		public float correctPhysicalDefenceRatio
		{
			get;
			private set;
		}

		public int correctMagicalDefence
		{
			get;
			private set;
		}

		public float correctMagicalDefenceRatio
		{
			get;
			private set;
		}

		public int correctAvoid
		{
			get;
			private set;
		}

		public float correctAvoidRatio
		{
			get;
			private set;
		}

		public float correctAtbSpeed
		{
			get;
			private set;
		}

		public float correctAtbSpeedRatio
		{
			get;
			private set;
		}

		public float correctSpSpeed
		{
			get;
			private set;
		}

		public float correctSpSpeedRatio
		{
			get;
			private set;
		}

		public int correctSpAddAction
		{
			get;
			private set;
		}

		public float correctSpAddActionRatio
		{
			get;
			private set;
		}

		public int correctSpAddDamage
		{
			get;
			private set;
		}

		public float correctSpAddDamageRatio
		{
			get;
			private set;
		}

		/// <summary>
		/// Exposes the live list, whose contents are replaced on every recalculation.
		/// </summary>
		public List<string> passiveIdList
		{
			get
			{
				return m_passiveIdList;
			}
		}

		public int sortIndex
		{
			get
			{
				return m_sortIndex;
			}
			set
			{
				m_sortIndex = value;
			}
		}

		public MstItemWeaponData.Param masterData
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetItemWeaponData(itemId);
			}
		}

		/// <summary>
		/// Order matters: base.Initialize sets itemId before masterData is read, and the id needs a
		/// weapon master row because its fields are read without a null check.
		/// </summary>
		public override void Initialize(string id)
		{
			base.Initialize(id);
			physicalAttack = masterData.m_physicalAttackMin;
			magicalAttack = masterData.m_magicalAttackMin;
			CalcCorrectParameter();
		}

		/// <summary>
		/// Indices outside 0..2 are ignored without a recalculation; a valid index stores the id
		/// (null or empty clears the slot) and recomputes every correction.
		/// </summary>
		public void SetSpecialEffectId(int index, string id)
		{
			if (index < 0)
			{
				return;
			}
			if (index >= m_specialEffectId.Length)
			{
				return;
			}
			m_specialEffectId[index] = id;
			CalcCorrectParameter();
		}

		public string GetSpecialEffectId(int index)
		{
			if (index < 0)
			{
				return string.Empty;
			}
			if (index >= m_specialEffectId.Length)
			{
				return string.Empty;
			}
			return m_specialEffectId[index];
		}

		/// <summary>
		/// Resets every correction and the passive list, then sums slots 0, 1 and 2 in order, then
		/// the weapon's own master passive; the same passive in two places is added and counted
		/// twice.
		/// </summary>
		public void CalcCorrectParameter()
		{
			correctHp = 0;
			correctHpRatio = 0f;
			correctMp = 0;
			correctMpRatio = 0f;
			correctPhysicalAttack = 0;
			correctPhysicalAttackRatio = 0f;
			correctMagicalAttack = 0;
			correctMagicalAttackRatio = 0f;
			correctPhysicalDefence = 0;
			correctPhysicalDefenceRatio = 0f;
			correctMagicalDefence = 0;
			correctMagicalDefenceRatio = 0f;
			correctAvoid = 0;
			correctAvoidRatio = 0f;
			correctAtbSpeed = 0f;
			correctAtbSpeedRatio = 0f;
			correctSpSpeed = 0f;
			correctSpSpeedRatio = 0f;
			correctSpAddAction = 0;
			correctSpAddActionRatio = 0f;
			correctSpAddDamage = 0;
			correctSpAddDamageRatio = 0f;
			// Clearing first keeps repeated calls from piling up passive ids from earlier runs.
			m_passiveIdList.Clear();
			// Read once, so a toggle of the global flag only takes effect on the next
			// recalculation.
			bool weaponSpecialEffectEnable = SingletonMonoBehaviour<GameManager>.instance.weaponSpecialEffectEnable;
			for (int i = 0; i < m_specialEffectId.Length; i++)
			{
				if (!m_specialEffectId[i].IsNullOrEmpty())
				{
					MstSpecialEffectData.Param specialEffectData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSpecialEffectData(m_specialEffectId[i]);
					if (specialEffectData != null)
					{
						// Only artifact-related effects depend on the weapon flag; other effects
						// with a non-empty passive are applied regardless.
						if (specialEffectData.m_isArtifactRelation)
						{
							if (!weaponSpecialEffectEnable)
							{
								continue;
							}
							List<MstBattlePassiveData.Param> battlePassiveData = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattlePassiveData(specialEffectData.m_passiveId);
							// A passive id is recorded only when its passive data list is
							// non-empty, keeping passiveIdList in step with what was summed.
							if (!battlePassiveData.IsNullOrEmpty())
							{
								AddCorrectParameter(battlePassiveData);
								m_passiveIdList.Add(specialEffectData.m_passiveId);
							}
							continue;
						}
						List<MstBattlePassiveData.Param> battlePassiveData2 = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattlePassiveData(specialEffectData.m_passiveId);
						if (!battlePassiveData2.IsNullOrEmpty())
						{
							AddCorrectParameter(battlePassiveData2);
							m_passiveIdList.Add(specialEffectData.m_passiveId);
						}
						continue;
					}
				}
			}
			// The weapon's own passive ignores weaponSpecialEffectEnable, and it is the only step
			// of this method with no guard counterpart.
			if (!masterData.m_passiveId.IsNullOrEmpty())
			{
				List<MstBattlePassiveData.Param> battlePassiveData3 = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattlePassiveData(masterData.m_passiveId);
				if (!battlePassiveData3.IsNullOrEmpty())
				{
					AddCorrectParameter(battlePassiveData3);
					m_passiveIdList.Add(masterData.m_passiveId);
				}
			}
		}

		/// <summary>
		/// Turns passive rows into flat or ratio stat bonuses, adding onto whatever totals already
		/// exist.
		/// </summary>
		private void AddCorrectParameter(List<MstBattlePassiveData.Param> passiveDataList)
		{
			if (passiveDataList.IsNullOrEmpty())
			{
				return;
			}
			for (int i = 0; i < passiveDataList.Count; i++)
			{
				// Only rows whose m_termsValue is 0 and whose m_valueType is 10 are considered;
				// all others contribute nothing.
				if (passiveDataList[i].m_termsValue != 0 || passiveDataList[i].m_valueType != 10)
				{
					continue;
				}
				BuffDebuffParameter addBuffDebuffParam = BattleCommon.GetAddBuffDebuffParam(passiveDataList[i], true);
				// Debuffs and rows that yield no buff data are skipped, so corrections can only
				// come from buff entries.
				if (addBuffDebuffParam == null || !addBuffDebuffParam.isBuff)
				{
					continue;
				}
				for (int j = 0; j < addBuffDebuffParam.m_buffTypeList.Count; j++)
				{
					if (addBuffDebuffParam.m_buffTypeList[j] != ExcelDefine.Buff.UpStatus)
					{
						// Only UpStatus entries carry stat changes; other buff types on the same
						// row are passed over.
						continue;
					}
					// m_paramsList runs parallel to m_buffTypeList; index 0 is the calc kind, 1
					// the stat, 3 the amount, and index 2 is not read here.
					string[] paramDataList = addBuffDebuffParam.m_paramsList[j];
					ExcelDefine.StatusCalc statusCalc = paramDataList[0].ToEnum<ExcelDefine.StatusCalc>();
					ExcelDefine.StatusParam statusParam = paramDataList[1].ToEnum<ExcelDefine.StatusParam>();
					// Add is handled inside this switch and jumps to the next entry, any calc
					// other than Add or Mult is dropped, and only Mult breaks out to the ratio
					// switch below.
					switch (statusCalc)
					{
						case ExcelDefine.StatusCalc.Add:
							switch (statusParam)
							{
								case ExcelDefine.StatusParam.MaxHp:
									// Example: two Add entries on MaxHp with amount 50 each leave
									// correctHp at 100 after one recalculation.
									correctHp += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.MaxMp:
									correctMp += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.PhysicalAtk:
									correctPhysicalAttack += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.MagicalAtk:
									correctMagicalAttack += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.PhysicalDef:
									correctPhysicalDefence += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.MagicalDef:
									correctMagicalDefence += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.AvoidRatio:
									// The flat AvoidRatio amount is parsed as an int into
									// correctAvoid, while AtbpSpeed and SpSpeed amounts below are
									// parsed as floats.
									correctAvoid += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.AtbpSpeed:
									correctAtbSpeed += paramDataList[3].ToFloat();
									break;
								case ExcelDefine.StatusParam.SpSpeed:
									correctSpSpeed += paramDataList[3].ToFloat();
									break;
								case ExcelDefine.StatusParam.AddSpAction:
									correctSpAddAction += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.AddSpDamage:
									correctSpAddDamage += paramDataList[3].ToInt();
									break;
							}
							continue;
						default:
							continue;
						case ExcelDefine.StatusCalc.Mult:
							break;
					}
					// Reached only for Mult entries; every stat, integer ones included,
					// accumulates a float ratio here.
					switch (statusParam)
					{
						case ExcelDefine.StatusParam.MaxHp:
							correctHpRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.MaxMp:
							correctMpRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.PhysicalAtk:
							correctPhysicalAttackRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.MagicalAtk:
							correctMagicalAttackRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.PhysicalDef:
							correctPhysicalDefenceRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.MagicalDef:
							correctMagicalDefenceRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.AvoidRatio:
							correctAvoidRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.AtbpSpeed:
							correctAtbSpeedRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.SpSpeed:
							correctSpSpeedRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.AddSpAction:
							correctSpAddActionRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.AddSpDamage:
							correctSpAddDamageRatio += paramDataList[3].ToFloat();
							break;
					}
				}
			}
		}

		public override ItemCategory GetCategory()
		{
			return ItemCategory.Weapon;
		}
	}
	/// <summary>
	/// Guard counterpart of the weapon type, holding defence values instead of attack values.
	/// </summary>
	public class ItemGuardParameter : ItemParameter
	{
		private List<string> m_passiveIdList = new List<string>(4);

		private int m_sortIndex = -1;

		private string[] m_specialEffectId = new string[3];

		public string characterId
		{
			get;
			set;
		}

		public int physicalDefence
		{
			get;
			set;
		}

		public int magicalDefence
		{
			get;
			set;
		}

		public int strengtheningCount
		{
			get;
			set;
		}

		public int correctHp
		{
			get;
			private set;
		}

		public float correctHpRatio
		{
			get;
			private set;
		}

		public int correctMp
		{
			get;
			private set;
		}

		public float correctMpRatio
		{
			get;
			private set;
		}

		public int correctPhysicalAttack
		{
			get;
			private set;
		}

		public float correctPhysicalAttackRatio
		{
			get;
			private set;
		}

		public int correctMagicalAttack
		{
			get;
			private set;
		}

		public float correctMagicalAttackRatio
		{
			get;
			private set;
		}

		public int correctPhysicalDefence
		{
			get;
			private set;
		}

		public float correctPhysicalDefenceRatio
		{
			get;
			private set;
		}

		public int correctMagicalDefence
		{
			get;
			private set;
		}

		public float correctMagicalDefenceRatio
		{
			get;
			private set;
		}

		public int correctAvoid
		{
			get;
			private set;
		}

		public float correctAvoidRatio
		{
			get;
			private set;
		}

		public float correctAtbSpeed
		{
			get;
			private set;
		}

		public float correctAtbSpeedRatio
		{
			get;
			private set;
		}

		public float correctSpSpeed
		{
			get;
			private set;
		}

		public float correctSpSpeedRatio
		{
			get;
			private set;
		}

		public int correctSpAddAction
		{
			get;
			private set;
		}

		public float correctSpAddActionRatio
		{
			get;
			private set;
		}

		public int correctSpAddDamage
		{
			get;
			private set;
		}

		public float correctSpAddDamageRatio
		{
			get;
			private set;
		}

		public List<string> passiveIdList
		{
			get
			{
				return m_passiveIdList;
			}
		}

		public int sortIndex
		{
			get
			{
				return m_sortIndex;
			}
			set
			{
				m_sortIndex = value;
			}
		}

		/// <summary>
		/// Same order rule as the weapon: itemId is set first, and the id needs a guard master row.
		/// </summary>
		public override void Initialize(string id)
		{
			base.Initialize(id);
			physicalDefence = masterData.m_physicalDefenceMin;
			magicalDefence = masterData.m_magicalDefenceMin;
			CalcCorrectParameter();
		}

		public MstItemGuardData.Param masterData
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetItemGuardData(itemId);
			}
		}

		/// <summary>
		/// Out-of-range indices are ignored; a valid index stores the id and triggers a full
		/// recalculation.
		/// </summary>
		public void SetSpecialEffectId(int index, string id)
		{
			if (index < 0)
			{
				return;
			}
			if (index >= m_specialEffectId.Length)
			{
				return;
			}
			m_specialEffectId[index] = id;
			CalcCorrectParameter();
		}

		public string GetSpecialEffectId(int index)
		{
			if (index < 0)
			{
				return string.Empty;
			}
			if (index >= m_specialEffectId.Length)
			{
				return string.Empty;
			}
			return m_specialEffectId[index];
		}

		/// <summary>
		/// Same reset and slot summing as the weapon, gated by guardSpecialEffectEnable, but no
		/// passive from the guard's own master row is added.
		/// </summary>
		public void CalcCorrectParameter()
		{
			correctHp = 0;
			correctHpRatio = 0f;
			correctMp = 0;
			correctMpRatio = 0f;
			correctPhysicalAttack = 0;
			correctPhysicalAttackRatio = 0f;
			correctMagicalAttack = 0;
			correctMagicalAttackRatio = 0f;
			correctPhysicalDefence = 0;
			correctPhysicalDefenceRatio = 0f;
			correctMagicalDefence = 0;
			correctMagicalDefenceRatio = 0f;
			correctAvoid = 0;
			correctAvoidRatio = 0f;
			correctAtbSpeed = 0f;
			correctAtbSpeedRatio = 0f;
			correctSpSpeed = 0f;
			correctSpSpeedRatio = 0f;
			correctSpAddAction = 0;
			correctSpAddActionRatio = 0f;
			correctSpAddDamage = 0;
			correctSpAddDamageRatio = 0f;
			m_passiveIdList.Clear();
			bool guardSpecialEffectEnable = SingletonMonoBehaviour<GameManager>.instance.guardSpecialEffectEnable;
			for (int i = 0; i < m_specialEffectId.Length; i++)
			{
				if (!m_specialEffectId[i].IsNullOrEmpty())
				{
					MstSpecialEffectData.Param specialEffectData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSpecialEffectData(m_specialEffectId[i]);
					if (specialEffectData != null)
					{
						if (specialEffectData.m_isArtifactRelation)
						{
							if (!guardSpecialEffectEnable)
							{
								continue;
							}
							List<MstBattlePassiveData.Param> battlePassiveData = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattlePassiveData(specialEffectData.m_passiveId);
							if (!battlePassiveData.IsNullOrEmpty())
							{
								AddCorrectParameter(battlePassiveData);
								m_passiveIdList.Add(specialEffectData.m_passiveId);
							}
							continue;
						}
						List<MstBattlePassiveData.Param> battlePassiveData2 = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattlePassiveData(specialEffectData.m_passiveId);
						if (battlePassiveData2.IsNullOrEmpty())
						{
							continue;
						}
						AddCorrectParameter(battlePassiveData2);
						m_passiveIdList.Add(specialEffectData.m_passiveId);
					}
				}
			}
		}

		/// <summary>
		/// Same filtering as the weapon version: only buff rows with m_termsValue 0 and m_valueType
		/// 10, and only their UpStatus entries, change the totals.
		/// </summary>
		private void AddCorrectParameter(List<MstBattlePassiveData.Param> passiveDataList)
		{
			if (passiveDataList.IsNullOrEmpty())
			{
				return;
			}
			for (int i = 0; i < passiveDataList.Count; i++)
			{
				if (passiveDataList[i].m_termsValue != 0 || passiveDataList[i].m_valueType != 10)
				{
					continue;
				}
				BuffDebuffParameter addBuffDebuffParam = BattleCommon.GetAddBuffDebuffParam(passiveDataList[i], true);
				if (addBuffDebuffParam == null || !addBuffDebuffParam.isBuff)
				{
					continue;
				}
				for (int j = 0; j < addBuffDebuffParam.m_buffTypeList.Count; j++)
				{
					if (addBuffDebuffParam.m_buffTypeList[j] != ExcelDefine.Buff.UpStatus)
					{
						continue;
					}
					string[] paramDataList = addBuffDebuffParam.m_paramsList[j];
					ExcelDefine.StatusCalc statusCalc = paramDataList[0].ToEnum<ExcelDefine.StatusCalc>();
					ExcelDefine.StatusParam statusParam = paramDataList[1].ToEnum<ExcelDefine.StatusParam>();
					// Add sums into the plain totals and jumps to the next entry, unknown calc
					// kinds are dropped, and Mult falls through to the ratio switch.
					switch (statusCalc)
					{
						case ExcelDefine.StatusCalc.Add:
							switch (statusParam)
							{
								case ExcelDefine.StatusParam.MaxHp:
									correctHp += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.MaxMp:
									correctMp += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.PhysicalAtk:
									correctPhysicalAttack += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.MagicalAtk:
									correctMagicalAttack += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.PhysicalDef:
									correctPhysicalDefence += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.MagicalDef:
									correctMagicalDefence += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.AvoidRatio:
									correctAvoid += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.AtbpSpeed:
									correctAtbSpeed += paramDataList[3].ToFloat();
									break;
								case ExcelDefine.StatusParam.SpSpeed:
									correctSpSpeed += paramDataList[3].ToFloat();
									break;
								case ExcelDefine.StatusParam.AddSpAction:
									correctSpAddAction += paramDataList[3].ToInt();
									break;
								case ExcelDefine.StatusParam.AddSpDamage:
									correctSpAddDamage += paramDataList[3].ToInt();
									break;
							}
							continue;
						default:
							continue;
						case ExcelDefine.StatusCalc.Mult:
							break;
					}
					switch (statusParam)
					{
						case ExcelDefine.StatusParam.MaxHp:
							correctHpRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.MaxMp:
							correctMpRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.PhysicalAtk:
							correctPhysicalAttackRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.MagicalAtk:
							correctMagicalAttackRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.PhysicalDef:
							correctPhysicalDefenceRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.MagicalDef:
							correctMagicalDefenceRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.AvoidRatio:
							correctAvoidRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.AtbpSpeed:
							correctAtbSpeedRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.SpSpeed:
							correctSpSpeedRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.AddSpAction:
							correctSpAddActionRatio += paramDataList[3].ToFloat();
							break;
						case ExcelDefine.StatusParam.AddSpDamage:
							correctSpAddDamageRatio += paramDataList[3].ToFloat();
							break;
					}
				}
			}
		}

		public override ItemCategory GetCategory()
		{
			return ItemCategory.Guard;
		}
	}
	/// <summary>
	/// Consumable item; its stack cap comes from m_consumptionStackMax through the base class.
	/// </summary>
	public class ItemConsumptionParameter : ItemParameter
	{
		public MstItemConsumptionData.Param masterData
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetItemConsumptionData(itemId);
			}
		}

		/// <summary>
		/// True exactly when the consumable's master row names no skill.
		/// </summary>
		public bool isFoodItem
		{
			get
			{
				return masterData.m_skillId.IsNullOrEmpty();
			}
		}

		/// <summary>
		/// False without a skill id or skill row; otherwise keeps only the skill's heal and
		/// remove-debuff collision params, and returns true as soon as one of them is a heal type
		/// for which IsHealTypeEn holds.
		/// </summary>
		public bool isMachineryEnergyItem
		{
			get
			{
				if (masterData.m_skillId.IsNullOrEmpty())
				{
					return false;
				}
				MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(masterData.m_skillId);
				if (skillData == null)
				{
					return false;
				}
				List<MstBattleCollisionData.ValueParam> skillCollisionValueParamList = BattleCommon.GetSkillCollisionValueParamList(skillData);
				if (!skillCollisionValueParamList.IsNullOrEmpty())
				{
					// Entries that neither heal nor remove debuffs are dropped, so an item whose
					// skill has only such entries returns false at the next check.
					skillCollisionValueParamList.RemoveAll((MstBattleCollisionData.ValueParam x) => !BattleCommon.IsHealTypeCollision(x) && !BattleCommon.IsRemoveDebuffParam(x));
				}
				if (skillCollisionValueParamList.IsNullOrEmpty())
				{
					return false;
				}
				bool result = false;
				for (int i = 0; i < skillCollisionValueParamList.Count; i++)
				{
					MstBattleCollisionData.ValueParam valueParam = skillCollisionValueParamList[i];
					if (BattleCommon.IsHealTypeCollision(valueParam) && BattleCommon.IsHealTypeEn(valueParam))
					{
						result = true;
						break;
					}
				}
				return result;
			}
		}

		public override ItemCategory GetCategory()
		{
			return ItemCategory.Consumption;
		}
	}
	/// <summary>
	/// Material item; its stack cap comes from m_materialStackMax through the base class.
	/// </summary>
	public class ItemMaterialParameter : ItemParameter
	{
		public MstItemMaterialData.Param masterData
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetItemMaterialData(itemId);
			}
		}

		public override ItemCategory GetCategory()
		{
			return ItemCategory.Material;
		}

		/// <summary>
		/// Looks for the marker anywhere in itemId, not only at its start.
		/// </summary>
		public bool IsConvertItem()
		{
			return itemId.Contains("ITM_CNV_");
		}
	}
	/// <summary>
	/// Reads the material master table like ItemMaterialParameter, but its Ingredient category
	/// gives it the default cap of 99.
	/// </summary>
	public class ItemIngredientParameter : ItemParameter
	{
		public MstItemMaterialData.Param masterData
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetItemMaterialData(itemId);
			}
		}

		public override ItemCategory GetCategory()
		{
			return ItemCategory.Ingredient;
		}
	}
	/// <summary>
	/// Valuable item; its category falls to the default stack cap of 99.
	/// </summary>
	public class ItemValuableParameter : ItemParameter
	{
		public MstItemValuableData.Param masterData
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetItemValuableData(itemId);
			}
		}

		public override ItemCategory GetCategory()
		{
			return ItemCategory.Valuable;
		}
	}
	/// <summary>
	/// Machinery unit whose name, resistances and battle values come from machinery master rows
	/// looked up by characterId.
	/// </summary>
	public class MachineryParameter : CharacterStatusParameter
	{
		/// <summary>
		/// Empty until a name is assigned; while it is empty, name falls back to the unique text
		/// name for characterId.
		/// </summary>
		private string m_name = string.Empty;

		public string name
		{
			get
			{
				if (m_name.IsNullOrEmpty())
				{
					return SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(characterId, Language.Invalid, 0, true);
				}
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		/// <summary>
		/// Returns only an assigned name, with no fallback, so it is empty when none was set.
		/// </summary>
		public string trueName
		{
			get
			{
				return m_name;
			}
		}

		/// <summary>
		/// These overrides return the base values unchanged.
		/// </summary>
		public override int maxHitPoint
		{
			get
			{
				return base.maxHitPoint;
			}
		}

		public override int physicalAttack
		{
			get
			{
				return base.physicalAttack;
			}
		}

		public override int physicalDefence
		{
			get
			{
				return base.physicalDefence;
			}
		}

		public override int recovery
		{
			get
			{
				return base.recovery;
			}
		}

		/// <summary>
		/// Each resistance is read from masterBattleData on every access, so it follows whichever
		/// row that property resolves to.
		/// </summary>
		public int physicalResist
		{
			get
			{
				return masterBattleData.m_physicalResist;
			}
		}

		public int magicalResist
		{
			get
			{
				return masterBattleData.m_magicalResist;
			}
		}

		public int ratioResist
		{
			get
			{
				return masterBattleData.m_ratioResist;
			}
		}

		public int fireResist
		{
			get
			{
				return masterBattleData.m_fireResist;
			}
		}

		public int waterResist
		{
			get
			{
				return masterBattleData.m_waterResist;
			}
		}

		public int windResist
		{
			get
			{
				return masterBattleData.m_windResist;
			}
		}

		public int earthResist
		{
			get
			{
				return masterBattleData.m_earthResist;
			}
		}

		public int thunderResist
		{
			get
			{
				return masterBattleData.m_thunderResist;
			}
		}

		public int holyResist
		{
			get
			{
				return masterBattleData.m_holyResist;
			}
		}

		public int darkResist
		{
			get
			{
				return masterBattleData.m_darkResist;
			}
		}

		public int chronoResist
		{
			get
			{
				return masterBattleData.m_chronoResist;
			}
		}

		public int slipResist
		{
			get
			{
				return masterBattleData.m_slipResist;
			}
		}

		public int confuResist
		{
			get
			{
				return masterBattleData.m_confuResist;
			}
		}

		public int timeCtrlResist
		{
			get
			{
				return masterBattleData.m_timeCtrlResist;
			}
		}

		public int palsyResist
		{
			get
			{
				return masterBattleData.m_palsyResist;
			}
		}

		public int stoneResist
		{
			get
			{
				return masterBattleData.m_stoneResist;
			}
		}

		public int fearResist
		{
			get
			{
				return masterBattleData.m_fearResist;
			}
		}

		public int sealedResist
		{
			get
			{
				return masterBattleData.m_sealedResist;
			}
		}

		public int chickenResist
		{
			get
			{
				return masterBattleData.m_chickenResist;
			}
		}

		/// <summary>
		/// Replaces the base value with the battle row's ATB speed.
		/// </summary>
		public override float atbSpeed
		{
			get
			{
				return masterBattleData.m_atbSpeed;
			}
		}

		public int atbInitValueMin
		{
			get
			{
				return masterBattleData.m_atbInitValueMin;
			}
		}

		public int atbInitValueMax
		{
			get
			{
				return masterBattleData.m_atbInitValueMax;
			}
		}

		public float spSpeed
		{
			get
			{
				return masterBattleData.m_spSpeed;
			}
		}

		public int spAddAction
		{
			get
			{
				return masterBattleData.m_spAddAction;
			}
		}

		public int spAddDamage
		{
			get
			{
				return masterBattleData.m_spAddDamage;
			}
		}

		public int critical
		{
			get
			{
				return masterBattleData.m_critical;
			}
		}

		public int avoid
		{
			get
			{
				return masterBattleData.m_avoid;
			}
		}

		public int weight
		{
			get
			{
				return masterBattleData.m_weight;
			}
		}

		public float collisionRange
		{
			get
			{
				return masterBattleData.m_collisionRange;
			}
		}

		/// <summary>
		/// When the machinery row names m_battleDataId, battle values come from that other row, and
		/// that row's own m_battleDataId is not followed; otherwise the unit's own row is used.
		/// </summary>
		public MstMachineryData.Param masterBattleData
		{
			get
			{
				if (!masterData.m_battleDataId.IsNullOrEmpty())
				{
					return SingletonMonoBehaviour<MasterDataManager>.instance.GetMachineryData(masterData.m_battleDataId);
				}
				return masterData;
			}
		}

		/// <summary>
		/// Keyed by characterId; a new lookup on every read.
		/// </summary>
		public MstMachineryData.Param masterData
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetMachineryData(characterId);
			}
		}

		/// <summary>
		/// Clamps to 1..99 and skips work when the level is unchanged unless force is set; for
		/// level 1 row 0 of the growth table is used.
		/// </summary>
		public void SetLevel(int value, bool force = false)
		{
			value = Mathf.Clamp(value, 1, 99);
			if (!force && level == value)
			{
				return;
			}
			List<MstMachineryGrowthData.Param> machineryGrowthData = SingletonMonoBehaviour<MasterDataManager>.instance.GetMachineryGrowthData(characterId);
			// Only a growth table of exactly 99 rows is used; with any other size neither the
			// stats nor m_level change.
			if (!machineryGrowthData.IsNullOrEmpty() && machineryGrowthData.Count == 99)
			{
				MstMachineryGrowthData.Param param = machineryGrowthData[value - 1];
				maxHitPointBase = param.m_maxHP;
				// Assigned after maxHitPointBase, so maxHitPoint is read once the new base is in
				// place and current HP is refilled to it.
				nowHitPoint = maxHitPoint;
				physicalAttackBase = param.m_physicalAttack;
				physicalDefenceBase = param.m_physicalDefence;
				magicalAttackBase = param.m_magicalAttack;
				magicalDefenceBase = param.m_magicalDefence;
				recoveryBase = param.m_recovery;
				m_level = value;
			}
		}

		/// <summary>
		/// Reports the Machinery character category.
		/// </summary>
		public override CharacterParameter.Category GetCategory()
		{
			return CharacterParameter.Category.Machinery;
		}
	}
}
