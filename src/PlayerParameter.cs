/*
 * Computes a playable character's battle stats and manages its gear, level, experience and food
 * bonuses. Each stat has a "Base" getter and a final getter. The "Base" getter reads the machinery
 * values when a machinery is attached and active, and otherwise reads the character's master row.
 * The final getter then adds the equipment corrections, and for attack and defence the weapon or
 * guard values as well. Equipped weapons, guards and spritnite stones are kept only as unique ids
 * and are looked up through ItemManager on every read. While equipped, each of those items carries
 * this character's id in its characterId field.
 */
using static Garveto.ExcelDefine;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// A stat is read in two layers. For example, physicalAttackBase picks the source value and
	/// physicalAttack then applies the equipment corrections. Code that needs the stat before any
	/// gear bonus should read the Base member.
	/// </summary>
	public class PlayerParameter : CharacterStatusParameter
	{
		/// <summary>
		/// Totals of the stat corrections from the weapon and guard. Each stat has a flat amount
		/// and a Ratio field, which is a percentage. The two are applied together in the stat
		/// getters.
		/// </summary>
		public struct EquipmentCorrectParameter
		{
			public int hp;

			public float hpRatio;

			public int mp;

			public float mpRatio;

			public int physicalAttack;

			public float physicalAttackRatio;

			public int physicalDefence;

			public float physicalDefenceRatio;

			public int magicalAttack;

			public float magicalAttackRatio;

			public int magicalDefence;

			public float magicalDefenceRatio;

			public int avoid;

			public float avoidRatio;

			public float atbSpeed;

			public float atbSpeedRatio;

			public float spSpeed;

			public float spSpeedRatio;

			public int spAddAction;

			public float spAddActionRatio;

			public int spAddDamage;

			public float spAddDamageRatio;

			/// <summary>
			/// Resets every field to zero. GetEquipmentCorrectParameter adds onto the struct with
			/// +=, so without this reset a reused struct would count the gear twice.
			/// </summary>
			public void Clear()
			{
				this.hp = 0;
				this.hpRatio = 0f;
				this.mp = 0;
				this.mpRatio = 0f;
				this.physicalAttack = 0;
				this.physicalAttackRatio = 0f;
				this.physicalDefence = 0;
				this.physicalDefenceRatio = 0f;
				this.magicalAttack = 0;
				this.magicalAttackRatio = 0f;
				this.magicalDefence = 0;
				this.magicalDefenceRatio = 0f;
				this.avoid = 0;
				this.avoidRatio = 0f;
				this.atbSpeed = 0f;
				this.atbSpeedRatio = 0f;
				this.spSpeed = 0f;
				this.spSpeedRatio = 0f;
				this.spAddAction = 0;
				this.spAddActionRatio = 0f;
				this.spAddDamage = 0;
				this.spAddDamageRatio = 0f;
			}
		}

		/// <summary>
		/// Filled by SetLevel and AddExperiencePoint just before the new level is applied, and
		/// passed to their callback. The stat fields hold the values from before the change. level
		/// holds the difference between the new and old level, not the new level.
		/// </summary>
		public struct LevelupResult
		{
			public int level;

			public int maxHitPoint;

			public int maxMagicPoint;

			public int physicalAttack;

			public int physicalDefence;

			public int magicalAttack;

			public int magicalDefence;

			/// <summary>
			/// The number of spritnite slots unlocked at the old level, as counted by
			/// GetSpriniteReleaseNumber.
			/// </summary>
			public int spritniteReleaseNo;
		}

		/// <summary>
		/// Total experience earned so far. The setter caps it at 999999999.
		/// </summary>
		private int m_experiencePoint;

		/// <summary>
		/// Experience still needed to reach the next level. It counts down as points come in,
		/// rather than holding a running total.
		/// </summary>
		private int m_experiencePointNext;

		/// <summary>
		/// Flat HP bonus from food. SetFoodBuff sets it and ClearFoodBuff zeroes it. It is added
		/// last in maxHitPoint.
		/// </summary>
		private int m_foodCorrectHp;

		private int m_foodCorrectMp;

		private bool m_isHaveMachinery;

		private string m_name = string.Empty;

		/// <summary>
		/// Unique ids of equipped items, one per EquipmentIndex slot. RemoveEquipmentItem writes 0
		/// to mark a slot empty.
		/// </summary>
		private int[] m_equipArray = new int[(int)EquipmentIndex.Max];

		/// <summary>
		/// Spritnite unique ids, indexed by [slot, SpritniteIndex]. Only the first
		/// GetSpriniteReleaseNumber() slots can be filled through SetSpritniteItem. A value of 0
		/// means empty.
		/// </summary>
		private int[,] m_spritniteArray = new int[ItemCommon.SPRITNITE_EQUIPMENT_MAX, (int)SpritniteIndex.Max];

		/// <summary>
		/// Returns the custom name if one was set. If m_name is null or empty, it falls back to the
		/// master text for this characterId.
		/// </summary>
		public string name
		{
			get
			{
				if (OtherExtension.IsNullOrEmpty(this.m_name))
				{
					return SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(this.characterId, Language.Invalid, 0, true);
				}
				return this.m_name;
			}
			set
			{
				this.m_name = value;
			}
		}

		/// <summary>
		/// The raw custom name, with no fallback. It can be empty, whereas name never falls back to
		/// it.
		/// </summary>
		public string trueName
		{
			get
			{
				return this.m_name;
			}
		}

		public bool isPartyIn
		{
			get;
			set;
		}

		public bool isFixedPartyMember
		{
			get;
			set;
		}

		public bool isHaveMachinery
		{
			get
			{
				return this.m_isHaveMachinery;
			}
			set
			{
				this.m_isHaveMachinery = value;
			}
		}

		/// <summary>
		/// Stats come from this object only when it is non-null and isMachinery is also true.
		/// </summary>
		public MachineryParameter machineryParameter
		{
			get;
			set;
		}

		/// <summary>
		/// Turns the machinery stat source on or off. Every "Base" getter that checks machinery
		/// requires both this flag and a non-null machineryParameter.
		/// </summary>
		public bool isMachinery
		{
			get;
			set;
		}

		public bool isMachinerySave
		{
			get;
			set;
		}

		/// <summary>
		/// Read from masterBattleData, so a character with a separate battle row takes its gender
		/// from that row.
		/// </summary>
		public Gender gender
		{
			get
			{
				return (Gender)this.masterBattleData.m_gender;
			}
		}

		/// <summary>
		/// The percentage is applied first and rounded up, then the flat bonus, then food. Example:
		/// base 205 with hpRatio 10 gives ceil(20.5) = 21, so 226. Adding hp 50 gives 276, then
		/// m_foodCorrectHp is added. Ratios of zero or below are ignored, but negative flat amounts
		/// still subtract.
		/// </summary>
		public override int maxHitPoint
		{
			get
			{
				int total = this.maxHitPointBase;
				PlayerParameter.EquipmentCorrectParameter equipmentCorrectParameter = default(PlayerParameter.EquipmentCorrectParameter);
				this.GetEquipmentCorrectParameter(ref equipmentCorrectParameter);
				if (equipmentCorrectParameter.hpRatio > 0f)
				{
					total += Mathf.CeilToInt(total * equipmentCorrectParameter.hpRatio * 0.01f);
				}
				total += equipmentCorrectParameter.hp;
				return total + this.m_foodCorrectHp;
			}
		}

		/// <summary>
		/// Same order as maxHitPoint: the percentage rounded up, then the flat mp bonus, then the
		/// food MP bonus.
		/// </summary>
		public override int maxMagicPoint
		{
			get
			{
				int total = this.maxMagicPointBase;
				PlayerParameter.EquipmentCorrectParameter equipmentCorrectParameter = default(PlayerParameter.EquipmentCorrectParameter);
				this.GetEquipmentCorrectParameter(ref equipmentCorrectParameter);
				if (equipmentCorrectParameter.mpRatio > 0f)
				{
					total += Mathf.CeilToInt(total * equipmentCorrectParameter.mpRatio * 0.01f);
				}
				total += equipmentCorrectParameter.mp;
				return total + this.m_foodCorrectMp;
			}
		}

		/// <summary>
		/// Returns the machinery attack while the machinery is active. Otherwise it returns the
		/// value stored in the base class, which SetLevel and AddExperiencePoint write from the
		/// growth table.
		/// </summary>
		public override int physicalAttackBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.physicalAttack;
				}
				else
				{
					result = base.physicalAttack;
				}
				return result;
			}
		}

		/// <summary>
		/// The percentage only scales the base. The weapon's own physicalAttack is added afterwards
		/// and is not scaled. Example: base 55 with ratio 10 gives ceil(5.5) = 6, so 61. A flat
		/// bonus of 4 gives 65, and a weapon attack of 30 gives 95.
		/// </summary>
		public override int physicalAttack
		{
			get
			{
				int total = this.physicalAttackBase;
				PlayerParameter.EquipmentCorrectParameter equipmentCorrectParameter = default(PlayerParameter.EquipmentCorrectParameter);
				this.GetEquipmentCorrectParameter(ref equipmentCorrectParameter);
				if (equipmentCorrectParameter.physicalAttackRatio > 0f)
				{
					total += Mathf.CeilToInt(total * equipmentCorrectParameter.physicalAttackRatio * 0.01f);
				}
				total += equipmentCorrectParameter.physicalAttack;
				Item equipmentItem = this.GetEquipmentItem(EquipmentIndex.Weapon);
				if (equipmentItem != null)
				{
					ItemWeaponParameter parameter = equipmentItem.GetParameter<ItemWeaponParameter>();
					if (parameter != null)
					{
						total += parameter.physicalAttack;
					}
				}
				return total;
			}
		}

		public override int physicalDefenceBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.physicalDefence;
				}
				else
				{
					result = base.physicalDefence;
				}
				return result;
			}
		}

		/// <summary>
		/// Like physicalAttack, but the unscaled extra comes from the guard items visited in the
		/// GuardMin to Max loop rather than the weapon.
		/// </summary>
		public override int physicalDefence
		{
			get
			{
				int total = this.physicalDefenceBase;
				PlayerParameter.EquipmentCorrectParameter equipmentCorrectParameter = default(PlayerParameter.EquipmentCorrectParameter);
				this.GetEquipmentCorrectParameter(ref equipmentCorrectParameter);
				if (equipmentCorrectParameter.physicalDefenceRatio > 0f)
				{
					total += Mathf.CeilToInt(total * equipmentCorrectParameter.physicalDefenceRatio * 0.01f);
				}
				total += equipmentCorrectParameter.physicalDefence;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.physicalDefence;
						}
					}
				}
				return total;
			}
		}

		public override int magicalAttackBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.magicalAttack;
				}
				else
				{
					result = base.magicalAttack;
				}
				return result;
			}
		}

		/// <summary>
		/// Same steps as physicalAttack, using the magical fields and the weapon's magicalAttack.
		/// </summary>
		public override int magicalAttack
		{
			get
			{
				int total = this.magicalAttackBase;
				PlayerParameter.EquipmentCorrectParameter equipmentCorrectParameter = default(PlayerParameter.EquipmentCorrectParameter);
				this.GetEquipmentCorrectParameter(ref equipmentCorrectParameter);
				if (equipmentCorrectParameter.magicalAttackRatio > 0f)
				{
					total += Mathf.CeilToInt(total * equipmentCorrectParameter.magicalAttackRatio * 0.01f);
				}
				total += equipmentCorrectParameter.magicalAttack;
				Item equipmentItem = this.GetEquipmentItem(EquipmentIndex.Weapon);
				if (equipmentItem != null)
				{
					ItemWeaponParameter parameter = equipmentItem.GetParameter<ItemWeaponParameter>();
					if (parameter != null)
					{
						total += parameter.magicalAttack;
					}
				}
				return total;
			}
		}

		public override int magicalDefenceBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.magicalDefence;
				}
				else
				{
					result = base.magicalDefence;
				}
				return result;
			}
		}

		/// <summary>
		/// Same steps as physicalDefence, using the magical fields and each guard's magicalDefence.
		/// </summary>
		public override int magicalDefence
		{
			get
			{
				int total = this.magicalDefenceBase;
				PlayerParameter.EquipmentCorrectParameter equipmentCorrectParameter = default(PlayerParameter.EquipmentCorrectParameter);
				this.GetEquipmentCorrectParameter(ref equipmentCorrectParameter);
				if (equipmentCorrectParameter.magicalDefenceRatio > 0f)
				{
					total += Mathf.CeilToInt(total * equipmentCorrectParameter.magicalDefenceRatio * 0.01f);
				}
				total += equipmentCorrectParameter.magicalDefence;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.magicalDefence;
						}
					}
				}
				return total;
			}
		}

		/// <summary>
		/// Machinery value when the machinery is active, otherwise the value stored in the base
		/// class, which the level code writes from the growth table.
		/// </summary>
		public override int recoveryBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.recovery;
				}
				else
				{
					result = base.recovery;
				}
				return result;
			}
		}

		/// <summary>
		/// Equipment does not change recovery, so this equals recoveryBase.
		/// </summary>
		public override int recovery
		{
			get
			{
				return this.recoveryBase;
			}
		}

		/// <summary>
		/// Without machinery, this reads masterBattleData directly, not a base-class value. It
		/// therefore never changes with level.
		/// </summary>
		public int physicalResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.physicalResist;
				}
				else
				{
					result = this.masterBattleData.m_physicalResist;
				}
				return result;
			}
		}

		/// <summary>
		/// No equipment term, so this is always equal to physicalResistBase.
		/// </summary>
		public int physicalResist
		{
			get
			{
				return this.physicalResistBase;
			}
		}

		public int magicalResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.magicalResist;
				}
				else
				{
					result = this.masterBattleData.m_magicalResist;
				}
				return result;
			}
		}

		public int magicalResist
		{
			get
			{
				return this.magicalResistBase;
			}
		}

		public int ratioResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.ratioResist;
				}
				else
				{
					result = this.masterBattleData.m_ratioResist;
				}
				return result;
			}
		}

		public int ratioResist
		{
			get
			{
				return this.ratioResistBase;
			}
		}

		/// <summary>
		/// Each elemental and status "Base" resist below follows this pattern: the machinery value
		/// when it is active, otherwise the matching field of masterBattleData.
		/// </summary>
		public int fireResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.fireResist;
				}
				else
				{
					result = this.masterBattleData.m_fireResist;
				}
				return result;
			}
		}

		/// <summary>
		/// Adds the fire resist from each guard's master data in the GuardMin to Max loop to the
		/// base value. There is no percentage step. Each resist getter below uses the same sum with
		/// its own field.
		/// </summary>
		public int fireResist
		{
			get
			{
				int total = this.fireResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_fireResist;
						}
					}
				}
				return total;
			}
		}

		public int waterResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.waterResist;
				}
				else
				{
					result = this.masterBattleData.m_waterResist;
				}
				return result;
			}
		}

		public int waterResist
		{
			get
			{
				int total = this.waterResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_waterResist;
						}
					}
				}
				return total;
			}
		}

		public int windResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.windResist;
				}
				else
				{
					result = this.masterBattleData.m_windResist;
				}
				return result;
			}
		}

		public int windResist
		{
			get
			{
				int total = this.windResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_windResist;
						}
					}
				}
				return total;
			}
		}

		public int earthResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.earthResist;
				}
				else
				{
					result = this.masterBattleData.m_earthResist;
				}
				return result;
			}
		}

		public int earthResist
		{
			get
			{
				int total = this.earthResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_earthResist;
						}
					}
				}
				return total;
			}
		}

		public int thunderResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.thunderResist;
				}
				else
				{
					result = this.masterBattleData.m_thunderResist;
				}
				return result;
			}
		}

		public int thunderResist
		{
			get
			{
				int total = this.thunderResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_thunderResist;
						}
					}
				}
				return total;
			}
		}

		public int holyResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.holyResist;
				}
				else
				{
					result = this.masterBattleData.m_holyResist;
				}
				return result;
			}
		}

		public int holyResist
		{
			get
			{
				int total = this.holyResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_holyResist;
						}
					}
				}
				return total;
			}
		}

		public int darkResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.darkResist;
				}
				else
				{
					result = this.masterBattleData.m_darkResist;
				}
				return result;
			}
		}

		public int darkResist
		{
			get
			{
				int total = this.darkResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_darkResist;
						}
					}
				}
				return total;
			}
		}

		public int chronoResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.chronoResist;
				}
				else
				{
					result = this.masterBattleData.m_chronoResist;
				}
				return result;
			}
		}

		public int chronoResist
		{
			get
			{
				int total = this.chronoResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_chronoResist;
						}
					}
				}
				return total;
			}
		}

		public int slipResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.slipResist;
				}
				else
				{
					result = this.masterBattleData.m_slipResist;
				}
				return result;
			}
		}

		/// <summary>
		/// Same guard sum as fireResist, adding m_slipResist from each guard's master data to
		/// slipResistBase.
		/// </summary>
		public int slipResist
		{
			get
			{
				int total = this.slipResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_slipResist;
						}
					}
				}
				return total;
			}
		}

		public int confuResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.confuResist;
				}
				else
				{
					result = this.masterBattleData.m_confuResist;
				}
				return result;
			}
		}

		public int confuResist
		{
			get
			{
				int total = this.confuResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_confuResist;
						}
					}
				}
				return total;
			}
		}

		public int timeCtrlResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.timeCtrlResist;
				}
				else
				{
					result = this.masterBattleData.m_timeCtrlResist;
				}
				return result;
			}
		}

		public int timeCtrlResist
		{
			get
			{
				int total = this.timeCtrlResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_timeCtrlResist;
						}
					}
				}
				return total;
			}
		}

		public int palsyResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.palsyResist;
				}
				else
				{
					result = this.masterBattleData.m_palsyResist;
				}
				return result;
			}
		}

		public int palsyResist
		{
			get
			{
				int total = this.palsyResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_palsyResist;
						}
					}
				}
				return total;
			}
		}

		public int stoneResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.stoneResist;
				}
				else
				{
					result = this.masterBattleData.m_stoneResist;
				}
				return result;
			}
		}

		public int stoneResist
		{
			get
			{
				int total = this.stoneResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_stoneResist;
						}
					}
				}
				return total;
			}
		}

		public int fearResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.fearResist;
				}
				else
				{
					result = this.masterBattleData.m_fearResist;
				}
				return result;
			}
		}

		public int fearResist
		{
			get
			{
				int total = this.fearResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_fearResist;
						}
					}
				}
				return total;
			}
		}

		public int sealedResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.sealedResist;
				}
				else
				{
					result = this.masterBattleData.m_sealedResist;
				}
				return result;
			}
		}

		public int sealedResist
		{
			get
			{
				int total = this.sealedResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_sealedResist;
						}
					}
				}
				return total;
			}
		}

		public int chickenResistBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.chickenResist;
				}
				else
				{
					result = this.masterBattleData.m_chickenResist;
				}
				return result;
			}
		}

		public int chickenResist
		{
			get
			{
				int total = this.chickenResistBase;
				for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
				{
					Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
					if (equipmentItem != null)
					{
						ItemGuardParameter parameter = equipmentItem.GetParameter<ItemGuardParameter>();
						if (!(parameter == null))
						{
							total += parameter.masterData.m_chickenResist;
						}
					}
				}
				return total;
			}
		}

		/// <summary>
		/// The element from the equipped weapon's master data. It is Element.Normal when there is
		/// no weapon, no weapon parameter, or no master row.
		/// </summary>
		public Element weaponElement
		{
			get
			{
				Item equipmentItem = this.GetEquipmentItem(EquipmentIndex.Weapon);
				if (equipmentItem != null)
				{
					ItemWeaponParameter parameter = equipmentItem.GetParameter<ItemWeaponParameter>();
					if (parameter != null)
					{
						MstItemWeaponData.Param masterData = parameter.masterData;
						if (masterData != null)
						{
							return (Element)masterData.m_elements;
						}
					}
				}
				return Element.Normal;
			}
		}

		/// <summary>
		/// The setter caps values at 999999999 but sets no lower bound.
		/// </summary>
		public int experiencePoint
		{
			get
			{
				return this.m_experiencePoint;
			}
			set
			{
				this.m_experiencePoint = Mathf.Min(value, 999999999);
			}
		}

		/// <summary>
		/// Same cap as experiencePoint. AddExperiencePoint lowers this value as points arrive.
		/// </summary>
		public int experiencePointNext
		{
			get
			{
				return this.m_experiencePointNext;
			}
			set
			{
				this.m_experiencePointNext = Mathf.Min(value, 999999999);
			}
		}

		/// <summary>
		/// Direct access with no side effects. Unlike SetFoodBuff, setting this does not change
		/// nowHitPoint.
		/// </summary>
		public int foodCorrectHp
		{
			get
			{
				return this.m_foodCorrectHp;
			}
			set
			{
				this.m_foodCorrectHp = value;
			}
		}

		public int foodCorrectMp
		{
			get
			{
				return this.m_foodCorrectMp;
			}
			set
			{
				this.m_foodCorrectMp = value;
			}
		}

		/// <summary>
		/// A float, unlike most stats. It uses the same machinery-or-master choice.
		/// </summary>
		public override float atbSpeedBase
		{
			get
			{
				float result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.atbSpeed;
				}
				else
				{
					result = this.masterBattleData.m_atbSpeed;
				}
				return result;
			}
		}

		/// <summary>
		/// Corrections are subtracted here, so gear lowers this value. The flat amount goes first
		/// and the percentage is taken from what remains. Example: 100 minus atbSpeed 10 is 90, and
		/// an atbSpeedRatio of 20 then removes 18, giving 72. There is no rounding.
		/// </summary>
		public override float atbSpeed
		{
			get
			{
				float total = this.atbSpeedBase;
				PlayerParameter.EquipmentCorrectParameter equipmentCorrectParameter = default(PlayerParameter.EquipmentCorrectParameter);
				this.GetEquipmentCorrectParameter(ref equipmentCorrectParameter);
				total -= equipmentCorrectParameter.atbSpeed;
				if (equipmentCorrectParameter.atbSpeedRatio > 0f)
				{
					total -= total * equipmentCorrectParameter.atbSpeedRatio * 0.01f;
				}
				return total;
			}
		}

		/// <summary>
		/// The machinery value when it is active, otherwise the master value. Equipment does not
		/// adjust it.
		/// </summary>
		public int atbInitValueMinBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.atbInitValueMin;
				}
				else
				{
					result = this.masterBattleData.m_atbInitValueMin;
				}
				return result;
			}
		}

		public int atbInitValueMin
		{
			get
			{
				return this.atbInitValueMinBase;
			}
		}

		public int atbInitValueMaxBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.atbInitValueMax;
				}
				else
				{
					result = this.masterBattleData.m_atbInitValueMax;
				}
				return result;
			}
		}

		public int atbInitValueMax
		{
			get
			{
				return this.atbInitValueMaxBase;
			}
		}

		public float spSpeedBase
		{
			get
			{
				float result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.spSpeed;
				}
				else
				{
					result = this.masterBattleData.m_spSpeed;
				}
				return result;
			}
		}

		/// <summary>
		/// Same subtract-then-percentage steps as atbSpeed, using the spSpeed corrections.
		/// </summary>
		public float spSpeed
		{
			get
			{
				float total = this.spSpeedBase;
				PlayerParameter.EquipmentCorrectParameter equipmentCorrectParameter = default(PlayerParameter.EquipmentCorrectParameter);
				this.GetEquipmentCorrectParameter(ref equipmentCorrectParameter);
				total -= equipmentCorrectParameter.spSpeed;
				if (equipmentCorrectParameter.spSpeedRatio > 0f)
				{
					total -= total * equipmentCorrectParameter.spSpeedRatio * 0.01f;
				}
				return total;
			}
		}

		public int spAddActionBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.spAddAction;
				}
				else
				{
					result = this.masterBattleData.m_spAddAction;
				}
				return result;
			}
		}

		/// <summary>
		/// Unlike maxHitPoint, the flat amount is added before the percentage, so the percentage
		/// also scales the flat bonus. Example: base 15 plus 6 is 21, and a ratio of 10 adds
		/// ceil(2.1) = 3, giving 24.
		/// </summary>
		public int spAddAction
		{
			get
			{
				int total = this.spAddActionBase;
				PlayerParameter.EquipmentCorrectParameter equipmentCorrectParameter = default(PlayerParameter.EquipmentCorrectParameter);
				this.GetEquipmentCorrectParameter(ref equipmentCorrectParameter);
				total += equipmentCorrectParameter.spAddAction;
				if (equipmentCorrectParameter.spAddActionRatio > 0f)
				{
					total += Mathf.CeilToInt(total * equipmentCorrectParameter.spAddActionRatio * 0.01f);
				}
				return total;
			}
		}

		public int spAddDamageBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.spAddDamage;
				}
				else
				{
					result = this.masterBattleData.m_spAddDamage;
				}
				return result;
			}
		}

		/// <summary>
		/// Flat amount first, then the rounded-up percentage of that sum, as in spAddAction.
		/// </summary>
		public int spAddDamage
		{
			get
			{
				int total = this.spAddDamageBase;
				PlayerParameter.EquipmentCorrectParameter equipmentCorrectParameter = default(PlayerParameter.EquipmentCorrectParameter);
				this.GetEquipmentCorrectParameter(ref equipmentCorrectParameter);
				total += equipmentCorrectParameter.spAddDamage;
				if (equipmentCorrectParameter.spAddDamageRatio > 0f)
				{
					total += Mathf.CeilToInt(total * equipmentCorrectParameter.spAddDamageRatio * 0.01f);
				}
				return total;
			}
		}

		public int criticalBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.critical;
				}
				else
				{
					result = this.masterBattleData.m_critical;
				}
				return result;
			}
		}

		/// <summary>
		/// Equipment does not change critical, so it equals criticalBase.
		/// </summary>
		public int critical
		{
			get
			{
				return this.criticalBase;
			}
		}

		public int avoidBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.avoid;
				}
				else
				{
					result = this.masterBattleData.m_avoid;
				}
				return result;
			}
		}

		/// <summary>
		/// Flat avoid is added before the percentage, so the percentage applies to base plus flat,
		/// rounded up.
		/// </summary>
		public int avoid
		{
			get
			{
				int total = this.avoidBase;
				PlayerParameter.EquipmentCorrectParameter equipmentCorrectParameter = default(PlayerParameter.EquipmentCorrectParameter);
				this.GetEquipmentCorrectParameter(ref equipmentCorrectParameter);
				total += equipmentCorrectParameter.avoid;
				if (equipmentCorrectParameter.avoidRatio > 0f)
				{
					total += Mathf.CeilToInt(total * equipmentCorrectParameter.avoidRatio * 0.01f);
				}
				return total;
			}
		}

		public int weightBase
		{
			get
			{
				int result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.weight;
				}
				else
				{
					result = this.masterBattleData.m_weight;
				}
				return result;
			}
		}

		public int weight
		{
			get
			{
				return this.weightBase;
			}
		}

		public float collisionRangeBase
		{
			get
			{
				float result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.collisionRange;
				}
				else
				{
					result = this.masterBattleData.m_collisionRange;
				}
				return result;
			}
		}

		public float collisionRange
		{
			get
			{
				return this.collisionRangeBase;
			}
		}

		/// <summary>
		/// While the machinery is active, this reads the scale from the machinery's own
		/// masterBattleData rather than from a field on the machinery.
		/// </summary>
		public float modelScaleFBase
		{
			get
			{
				float result;
				if (this.machineryParameter != null && this.isMachinery)
				{
					result = this.machineryParameter.masterBattleData.m_modelScaleF;
				}
				else
				{
					result = this.masterBattleData.m_modelScaleF;
				}
				return result;
			}
		}

		public float modelScaleF
		{
			get
			{
				return this.modelScaleFBase;
			}
		}

		/// <summary>
		/// When the character's master row names a separate battle row in m_battleDataId, that row
		/// is looked up and used. Otherwise the character's own row is returned. Most non-machinery
		/// stats read from here.
		/// </summary>
		public MstPlayerData.Param masterBattleData
		{
			get
			{
				MstPlayerData.Param result;
				if (!OtherExtension.IsNullOrEmpty(this.masterData.m_battleDataId))
				{
					result = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerData(this.masterData.m_battleDataId);
				}
				else
				{
					result = this.masterData;
				}
				return result;
			}
		}

		/// <summary>
		/// Looked up from MasterDataManager by characterId on every access. Nothing is cached.
		/// </summary>
		public MstPlayerData.Param masterData
		{
			get
			{
				return SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerData(base.characterId);
			}
		}

		/// <summary>
		/// Jumps straight to a level and rebuilds the base stats and experience from the growth
		/// table. It does nothing when the level is unchanged or the table is missing or not
		/// exactly 99 rows, and the callback is then not called.
		/// </summary>
		public void SetLevel(int value, Action<PlayerParameter.LevelupResult> callback = null)
		{
			// Clamping keeps value - 1 a valid index into the 99-row table.
			value = Mathf.Clamp(value, 1, 99);
			if (base.level != value)
			{
				List<MstPlayerGrowthData.Param> playerGrowthData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerGrowthData(base.characterId);
				// The row count is checked because the code indexes the table directly by level -
				// 1 and by 98.
				if (!OtherExtension.IsNullOrEmpty<MstPlayerGrowthData.Param>(playerGrowthData) && playerGrowthData.Count == 99)
				{
					MstPlayerGrowthData.Param param = playerGrowthData[value - 1];
					PlayerParameter.LevelupResult levelupResult = default(PlayerParameter.LevelupResult);
					// These values are captured before the base stats change, so the callback
					// receives the old stats and can compare them with the new ones.
					levelupResult.level = value - base.level;
					levelupResult.maxHitPoint = this.maxHitPoint;
					levelupResult.maxMagicPoint = this.maxMagicPoint;
					levelupResult.physicalAttack = this.physicalAttack;
					levelupResult.physicalDefence = this.physicalDefence;
					levelupResult.magicalAttack = this.magicalAttack;
					levelupResult.magicalDefence = this.magicalDefence;
					levelupResult.spritniteReleaseNo = this.GetSpriniteReleaseNumber();
					// The base is set before nowHitPoint, so HP is refilled to the new total
					// including equipment and food. MP is refilled in the same way.
					this.maxHitPointBase = param.m_maxHP;
					this.nowHitPoint = this.maxHitPoint;
					this.maxMagicPointBase = param.m_maxMP;
					this.nowMagicPoint = this.maxMagicPoint;
					this.physicalAttackBase = param.m_physicalAttack;
					this.physicalDefenceBase = param.m_physicalDefence;
					this.magicalAttackBase = param.m_magicalAttack;
					this.magicalDefenceBase = param.m_magicalDefence;
					this.recoveryBase = param.m_recovery;
					this.experiencePoint = 0;
					// Total experience becomes the sum of the rows below the new level. Example:
					// for level 3, rows 0 and 1 are added. For level 1, the loop does not run and
					// the total is 0.
					for (int i = 0; i < value - 1; i++)
					{
						this.experiencePoint += playerGrowthData[i].m_experiencePoint;
					}
					if (value >= 99)
					{
						this.experiencePointNext = playerGrowthData[98].m_experiencePoint;
					}
					else
					{
						this.experiencePointNext = param.m_experiencePoint;
					}
					// Keeps an attached machinery at the same level, even while isMachinery is
					// off.
					if (this.machineryParameter != null)
					{
						this.machineryParameter.SetLevel(value, false);
					}
					// The level is stored only after every stat and the machinery have been
					// updated, so the earlier reads and GetSpriniteReleaseNumber still saw the old
					// level.
					this.m_level = value;
					OtherExtension.Call<PlayerParameter.LevelupResult>(callback, levelupResult);
				}
			}
		}

		/// <summary>
		/// Adds experience and applies any level-ups it causes. Zero or negative gains are ignored.
		/// The callback runs only when at least one level is gained and the growth table has 99
		/// rows.
		/// </summary>
		public void AddExperiencePoint(int value, Action<PlayerParameter.LevelupResult> callback = null)
		{
			// Caps a single gain at the same ceiling as the experience setters.
			value = Math.Min(value, 999999999);
			if (value > 0)
			{
				// A gain smaller than the remaining need only moves the counters. A gain exactly
				// equal to the need takes the level-up branch.
				if (this.experiencePointNext > value)
				{
					this.experiencePointNext -= value;
					this.experiencePoint += value;
				}
				else
				{
					List<MstPlayerGrowthData.Param> playerGrowthData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerGrowthData(base.characterId);
					if (!OtherExtension.IsNullOrEmpty<MstPlayerGrowthData.Param>(playerGrowthData) && playerGrowthData.Count == 99)
					{
						// The walk starts at the row for the current level, and the remaining need
						// at that level is the first amount to pay off.
						MstPlayerGrowthData.Param param = playerGrowthData[base.level - 1];
						int experiencePointNext = this.experiencePointNext;
						int remainPoint = value;
						int needPoint;
						// Carries the gained points across as many growth rows as they cover. Each
						// pass pays off the current row's remaining need (needPoint) from what is
						// left (remainPoint), then moves to the next row's need. Example: 30 left to
						// next, gain 100, next row needs 50 and the one after needs 80. Then 100-30=70,
						// 70-50=20, and the loop stops with 80-20=60 still needed.
						for (;;)
						{
							needPoint = experiencePointNext;
							if (needPoint > remainPoint)
							{
								break;
							}
							// Moves to the row after param's level. Once level 99 is reached, the
							// minimum keeps the index on the last row, so the level stays at 99.
							param = playerGrowthData[Mathf.Min(param.m_level + 1, 99) - 1];
							remainPoint -= needPoint;
							experiencePointNext = param.m_experiencePoint;
						}
						// needPoint is the need that was not met and remainPoint is the remainder, so
						// this is what is still needed at the new level.
						experiencePointNext = needPoint - remainPoint;
						this.experiencePointNext = experiencePointNext;
						PlayerParameter.LevelupResult levelupResult = default(PlayerParameter.LevelupResult);
						// The stats are captured before the base stats are rewritten. level is the
						// number of levels gained, param.m_level minus the old level.
						levelupResult.level = param.m_level - base.level;
						levelupResult.maxHitPoint = this.maxHitPoint;
						levelupResult.maxMagicPoint = this.maxMagicPoint;
						levelupResult.physicalAttack = this.physicalAttack;
						levelupResult.physicalDefence = this.physicalDefence;
						levelupResult.magicalAttack = this.magicalAttack;
						levelupResult.magicalDefence = this.magicalDefence;
						levelupResult.spritniteReleaseNo = this.GetSpriniteReleaseNumber();
						// The same rebuild as in SetLevel, but using the row the loop stopped on.
						// HP and MP are refilled to the new totals.
						this.maxHitPointBase = param.m_maxHP;
						this.nowHitPoint = this.maxHitPoint;
						this.maxMagicPointBase = param.m_maxMP;
						this.nowMagicPoint = this.maxMagicPoint;
						this.physicalAttackBase = param.m_physicalAttack;
						this.physicalDefenceBase = param.m_physicalDefence;
						this.magicalAttackBase = param.m_magicalAttack;
						this.magicalDefenceBase = param.m_magicalDefence;
						this.recoveryBase = param.m_recovery;
						if (this.machineryParameter != null)
						{
							this.machineryParameter.SetLevel(param.m_level, false);
						}
						// The whole gain is added to the total. The loop only worked out the level
						// and the remaining need.
						this.experiencePoint += value;
						this.m_level = param.m_level;
						// A level-up also removes every debuff through the base class.
						base.RemoveAllDebuff(false, false);
						OtherExtension.Call<PlayerParameter.LevelupResult>(callback, levelupResult);
					}
				}
			}
		}

		/// <summary>
		/// Finds the slot from the item through ItemCommon.GetEquipmentIndex, then equips the item
		/// in that slot.
		/// </summary>
		public void SetEquipmentItem(Item item)
		{
			EquipmentIndex equipmentIndex = ItemCommon.GetEquipmentIndex(item);
			this.SetEquipmentItem(equipmentIndex, item);
		}

		/// <summary>
		/// Does nothing for a null item, an Invalid slot, or an item that ItemCommon says this
		/// character cannot equip.
		/// </summary>
		protected void SetEquipmentItem(EquipmentIndex index, Item item)
		{
			if (item != null && index != EquipmentIndex.Invalid)
			{
				if (ItemCommon.IsEnableEquipment(base.characterId, index, item))
				{
					// Only the Weapon and GuardMin slots look up the previous item, so only those
					// clear the previous item's owner before the new id is stored.
					Item oldItem = null;
					if (index != EquipmentIndex.Weapon)
					{
						if (index == EquipmentIndex.GuardMin)
						{
							oldItem = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Guard, this.m_equipArray[(int)index]);
						}
					}
					else
					{
						oldItem = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Weapon, this.m_equipArray[(int)index]);
					}
					if (oldItem != null)
					{
						oldItem.characterId = string.Empty;
					}
					// The item is marked with this owner and its unique id is stored in the slot.
					// Equipping the same item again clears its owner, then sets it straight back.
					item.characterId = base.characterId;
					this.m_equipArray[(int)index] = item.uniqueId;
				}
			}
		}

		/// <summary>
		/// Resolves a slot's stored id through ItemManager. The Weapon slot is looked up under the
		/// weapon category and GuardMin under the guard category. Max returns null. The stat
		/// getters call this on every read.
		/// </summary>
		public Item GetEquipmentItem(EquipmentIndex index)
		{
			Item result;
			if (index == EquipmentIndex.Max)
			{
				result = null;
			}
			else
			{
				Item item = null;
				if (index != EquipmentIndex.Weapon)
				{
					if (index == EquipmentIndex.GuardMin)
					{
						item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Guard, this.m_equipArray[(int)index]);
					}
				}
				else
				{
					item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Weapon, this.m_equipArray[(int)index]);
				}
				result = item;
			}
			return result;
		}

		/// <summary>
		/// Returns the raw stored unique id (0 when the slot is empty), or -1 for Max.
		/// </summary>
		public int GetEquipmentItemId(EquipmentIndex index)
		{
			int result;
			if (index == EquipmentIndex.Max)
			{
				result = -1;
			}
			else
			{
				result = this.m_equipArray[(int)index];
			}
			return result;
		}

		/// <summary>
		/// Rebuilds the correction totals from scratch by clearing the struct, then adding the
		/// weapon's corrections and those of each guard found in the GuardMin to Max loop. Ratios
		/// from several items add up, so two +10 items give 20.
		/// </summary>
		public void GetEquipmentCorrectParameter(ref PlayerParameter.EquipmentCorrectParameter correctParameter)
		{
			correctParameter.Clear();
			Item equipmentItem = this.GetEquipmentItem(EquipmentIndex.Weapon);
			if (equipmentItem != null)
			{
				ItemWeaponParameter parameter = equipmentItem.GetParameter<ItemWeaponParameter>();
				if (parameter != null)
				{
					correctParameter.hp += parameter.correctHp;
					correctParameter.hpRatio += parameter.correctHpRatio;
					correctParameter.mp += parameter.correctMp;
					correctParameter.mpRatio += parameter.correctMpRatio;
					correctParameter.physicalAttack += parameter.correctPhysicalAttack;
					correctParameter.physicalAttackRatio += parameter.correctPhysicalAttackRatio;
					correctParameter.physicalDefence += parameter.correctPhysicalDefence;
					correctParameter.physicalDefenceRatio += parameter.correctPhysicalDefenceRatio;
					correctParameter.magicalAttack += parameter.correctMagicalAttack;
					correctParameter.magicalAttackRatio += parameter.correctMagicalAttackRatio;
					correctParameter.magicalDefence += parameter.correctMagicalDefence;
					correctParameter.magicalDefenceRatio += parameter.correctMagicalDefenceRatio;
					correctParameter.avoid += parameter.correctAvoid;
					correctParameter.avoidRatio += parameter.correctAvoidRatio;
					correctParameter.atbSpeed += parameter.correctAtbSpeed;
					correctParameter.atbSpeedRatio += parameter.correctAtbSpeedRatio;
					correctParameter.spSpeed += parameter.correctSpSpeed;
					correctParameter.spSpeedRatio += parameter.correctSpSpeedRatio;
					correctParameter.spAddAction += parameter.correctSpAddAction;
					correctParameter.spAddActionRatio += parameter.correctSpAddActionRatio;
					correctParameter.spAddDamage += parameter.correctSpAddDamage;
					correctParameter.spAddDamageRatio += parameter.correctSpAddDamageRatio;
				}
			}
			// A guard item without an ItemGuardParameter adds nothing and is skipped.
			for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
			{
				Item guardItem = this.GetEquipmentItem(equipmentIndex);
				if (guardItem != null)
				{
					ItemGuardParameter guardParameter = guardItem.GetParameter<ItemGuardParameter>();
					if (!(guardParameter == null))
					{
						correctParameter.hp += guardParameter.correctHp;
						correctParameter.hpRatio += guardParameter.correctHpRatio;
						correctParameter.mp += guardParameter.correctMp;
						correctParameter.mpRatio += guardParameter.correctMpRatio;
						correctParameter.physicalAttack += guardParameter.correctPhysicalAttack;
						correctParameter.physicalAttackRatio += guardParameter.correctPhysicalAttackRatio;
						correctParameter.physicalDefence += guardParameter.correctPhysicalDefence;
						correctParameter.physicalDefenceRatio += guardParameter.correctPhysicalDefenceRatio;
						correctParameter.magicalAttack += guardParameter.correctMagicalAttack;
						correctParameter.magicalAttackRatio += guardParameter.correctMagicalAttackRatio;
						correctParameter.magicalDefence += guardParameter.correctMagicalDefence;
						correctParameter.magicalDefenceRatio += guardParameter.correctMagicalDefenceRatio;
						correctParameter.avoid += guardParameter.correctAvoid;
						correctParameter.avoidRatio += guardParameter.correctAvoidRatio;
						correctParameter.atbSpeed += guardParameter.correctAtbSpeed;
						correctParameter.atbSpeedRatio += guardParameter.correctAtbSpeedRatio;
						correctParameter.spSpeed += guardParameter.correctSpSpeed;
						correctParameter.spSpeedRatio += guardParameter.correctSpSpeedRatio;
						correctParameter.spAddAction += guardParameter.correctSpAddAction;
						correctParameter.spAddActionRatio += guardParameter.correctSpAddActionRatio;
						correctParameter.spAddDamage += guardParameter.correctSpAddDamage;
						correctParameter.spAddDamageRatio += guardParameter.correctSpAddDamageRatio;
					}
				}
			}
		}

		/// <summary>
		/// Collects the passive ids from the weapon first, then from the guards in slot order.
		/// Duplicates are kept. The result is empty when no gear has passives.
		/// </summary>
		public List<string> GetEquipmentPassiveIdList()
		{
			List<string> list = new List<string>(4);
			Item equipmentItem = this.GetEquipmentItem(EquipmentIndex.Weapon);
			if (equipmentItem != null)
			{
				ItemWeaponParameter parameter = equipmentItem.GetParameter<ItemWeaponParameter>();
				if (parameter != null)
				{
					if (!OtherExtension.IsNullOrEmpty<string>(parameter.passiveIdList))
					{
						list.AddRange(parameter.passiveIdList);
					}
				}
			}
			for (EquipmentIndex equipmentIndex = EquipmentIndex.GuardMin; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
			{
				Item guardItem = this.GetEquipmentItem(equipmentIndex);
				if (guardItem != null)
				{
					ItemGuardParameter guardParameter = guardItem.GetParameter<ItemGuardParameter>();
					if (!(guardParameter == null) && !OtherExtension.IsNullOrEmpty<string>(guardParameter.passiveIdList))
					{
						list.AddRange(guardParameter.passiveIdList);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Clears a slot and removes the owner from the item that was in it. The Weapon slot is
		/// only cleared when isForce is true. The stored id becomes 0 even if no item was found.
		/// </summary>
		public void RemoveEquipmentItem(EquipmentIndex index, bool isForce = false)
		{
			if (index != EquipmentIndex.Invalid)
			{
				if (isForce || index != EquipmentIndex.Weapon)
				{
					Item item = null;
					if (index != EquipmentIndex.Weapon)
					{
						item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Guard, this.m_equipArray[(int)index]);
					}
					else
					{
						item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Weapon, this.m_equipArray[(int)index]);
					}
					if (item != null)
					{
						item.characterId = string.Empty;
					}
					this.m_equipArray[(int)index] = 0;
				}
			}
		}

		/// <summary>
		/// Puts a spritnite stone into a slot. It only acts for a non-null spritnite item, a valid
		/// SpritniteIndex, and a slot below the unlocked count.
		/// </summary>
		public void SetSpritniteItem(int index, SpritniteIndex spritniteIndex, Item item)
		{
			if (index >= 0 && index < this.m_spritniteArray.Length && item != null && item.category == ItemCategory.Spritnite && spritniteIndex != SpritniteIndex.Invalid && spritniteIndex != SpritniteIndex.Max)
			{
				// The unlocked count depends on the current level, so slots above it cannot be
				// filled until the character levels up.
				int spriniteReleaseNumber = this.GetSpriniteReleaseNumber();
				if (index < spriniteReleaseNumber)
				{
					// A Setsuna stone can only go into a slot whose Base entry already holds a
					// non-zero id.
					if (spritniteIndex != SpritniteIndex.Setsuna || this.m_spritniteArray[index, (int)SpritniteIndex.Base] > 0)
					{
						Item oldItem = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Spritnite, this.m_spritniteArray[index, (int)spritniteIndex]);
						if (oldItem != null)
						{
							oldItem.characterId = string.Empty;
						}
						// When Base is replaced, an existing Setsuna stone whose spritnite
						// category differs from the new Base stone is removed and loses its owner.
						// One with the same category stays.
						if (spritniteIndex == SpritniteIndex.Base)
						{
							Item setsunaItem = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Spritnite, this.m_spritniteArray[index, (int)SpritniteIndex.Setsuna]);
							if (setsunaItem != null)
							{
								ItemSpritniteParameter parameter = item.GetParameter<ItemSpritniteParameter>();
								ItemSpritniteParameter setsunaParameter = setsunaItem.GetParameter<ItemSpritniteParameter>();
								if (parameter.GetSpritniteCategory() != setsunaParameter.GetSpritniteCategory())
								{
									setsunaItem.characterId = string.Empty;
									this.m_spritniteArray[index, (int)SpritniteIndex.Setsuna] = 0;
								}
							}
						}
						item.characterId = base.characterId;
						this.m_spritniteArray[index, (int)spritniteIndex] = item.uniqueId;
					}
				}
			}
		}

		/// <summary>
		/// Looks up the stone stored at [index, spritniteIndex]. A negative index returns null.
		/// </summary>
		public Item GetSpritniteItem(int index, SpritniteIndex spritniteIndex)
		{
			Item result;
			if (index >= 0 && index < this.m_spritniteArray.Length)
			{
				result = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Spritnite, this.m_spritniteArray[index, (int)spritniteIndex]);
			}
			else
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Returns the stored raw id, with 0 meaning empty, or -1 for a negative index. No item
		/// lookup is made.
		/// </summary>
		public int GetSpritniteItemId(int index, SpritniteIndex spritniteIndex)
		{
			int result;
			if (index >= 0 && index <= this.m_spritniteArray.Length)
			{
				result = this.m_spritniteArray[index, (int)spritniteIndex];
			}
			else
			{
				result = -1;
			}
			return result;
		}

		/// <summary>
		/// Clears one stone entry and removes its owner. Removing the Base entry also removes the
		/// slot's Setsuna stone.
		/// </summary>
		public void RemoveSpritniteItem(int index, SpritniteIndex spritniteIndex)
		{
			if (index >= 0 && index < this.m_spritniteArray.Length && spritniteIndex != SpritniteIndex.Invalid && spritniteIndex != SpritniteIndex.Max)
			{
				Item item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Spritnite, this.m_spritniteArray[index, (int)spritniteIndex]);
				if (item != null)
				{
					item.characterId = string.Empty;
				}
				this.m_spritniteArray[index, (int)spritniteIndex] = 0;
				// The Setsuna id is zeroed only when a Setsuna item is found, which mirrors the
				// rule that Setsuna needs a Base stone.
				if (spritniteIndex == SpritniteIndex.Base)
				{
					Item setsunaItem = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Spritnite, this.m_spritniteArray[index, (int)SpritniteIndex.Setsuna]);
					if (setsunaItem != null)
					{
						setsunaItem.characterId = string.Empty;
						this.m_spritniteArray[index, (int)SpritniteIndex.Setsuna] = 0;
					}
				}
			}
		}

		/// <summary>
		/// Counts the entries of the release-level array, from the start, that are at or below the
		/// current level, and stops at the first higher one. Example: levels [1, 10, 30] at level
		/// 12 give 2.
		/// </summary>
		public int GetSpriniteReleaseNumber()
		{
			MstPlayerData.Param masterData = this.masterData;
			int releaseNumber = 0;
			for (int i = 0; i < masterData.m_spritniteReleaseLevel.Length; i++)
			{
				if (masterData.m_spritniteReleaseLevel[i] > base.level)
				{
					break;
				}
				releaseNumber++;
			}
			return releaseNumber;
		}

		/// <summary>
		/// Passes the itemId of each item found in the Weapon to Max equipment slots and in all
		/// spritnite slots to SaveDataManager.SetItemNew. Empty slots are skipped.
		/// </summary>
		public void RegistEquipmentItem()
		{
			for (EquipmentIndex equipmentIndex = EquipmentIndex.Weapon; equipmentIndex < EquipmentIndex.Max; equipmentIndex++)
			{
				Item equipmentItem = this.GetEquipmentItem(equipmentIndex);
				if (equipmentItem != null)
				{
					SingletonMonoBehaviour<SaveDataManager>.instance.SetItemNew(equipmentItem.itemId);
				}
			}
			for (int i = 0; i < ItemCommon.SPRITNITE_EQUIPMENT_MAX; i++)
			{
				for (SpritniteIndex spritniteIndex = SpritniteIndex.Base; spritniteIndex < SpritniteIndex.Max; spritniteIndex++)
				{
					Item spritniteItem = this.GetSpritniteItem(i, spritniteIndex);
					if (spritniteItem != null)
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetItemNew(spritniteItem.itemId);
					}
				}
			}
		}

		/// <summary>
		/// Sets the food HP and MP bonuses from a buff and adds the same amounts to current HP and
		/// MP. A null parameter or one that is not a buff leaves everything unchanged.
		/// </summary>
		public void SetFoodBuff(BuffDebuffParameter buffDebuffParameter, bool isArtifactCorrect = false)
		{
			if (buffDebuffParameter != null)
			{
				if (buffDebuffParameter.isBuff)
				{
					// Earlier food bonuses are zeroed first, so a new buff replaces the old one
					// instead of stacking. Current HP and MP are not reduced here.
					this.m_foodCorrectHp = 0;
					this.m_foodCorrectMp = 0;
					for (int i = 0; i < buffDebuffParameter.m_buffTypeList.Count; i++)
					{
						if (buffDebuffParameter.m_buffTypeList[i] == Buff.UpStatus)
						{
							int addHp = 0;
							int addMp = 0;
							float multHp = 0f;
							float multMp = 0f;
							// Each UpStatus entry is read as a string array. Index 0 is the
							// calculation, index 1 the stat, and index 3 the amount. Index 2 is
							// not read.
							string[] buffParams = buffDebuffParameter.m_paramsList[i];
							StatusCalc statusCalc = OtherExtension.ToEnum<StatusCalc>(buffParams[0]);
							StatusParam statusParam = OtherExtension.ToEnum<StatusParam>(buffParams[1]);
							if (statusCalc != StatusCalc.Add)
							{
								if (statusCalc == StatusCalc.Mult)
								{
									if (statusParam != StatusParam.MaxHp)
									{
										if (statusParam == StatusParam.MaxMp)
										{
											multMp += OtherExtension.ToFloat(buffParams[3]);
										}
									}
									else
									{
										multHp += OtherExtension.ToFloat(buffParams[3]);
									}
								}
							}
							else
							{
								if (statusParam != StatusParam.MaxHp)
								{
									if (statusParam == StatusParam.MaxMp)
									{
										addMp += OtherExtension.ToInt(buffParams[3]);
									}
								}
								else
								{
									addHp += OtherExtension.ToInt(buffParams[3]);
								}
							}
							// The artifact ratio is a percentage added on top. Flat amounts round
							// up, multipliers do not. Example: an add of 30 with ratio 25 gives 30
							// + ceil(7.5) = 38, and a mult of 10 becomes 12.5.
							if (isArtifactCorrect)
							{
								MstGlobalArtifactData.Param globalArtifactData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalArtifactData();
								addHp += Mathf.CeilToInt(addHp * globalArtifactData.m_foodUpRatio * 0.01f);
								addMp += Mathf.CeilToInt(addMp * globalArtifactData.m_foodUpRatio * 0.01f);
								multHp += multHp * globalArtifactData.m_foodUpRatio * 0.01f;
								multMp += multMp * globalArtifactData.m_foodUpRatio * 0.01f;
							}
							// A multiplier is a percentage of m_maxHitPointBase, not of the
							// equipped total, and is rounded up before the flat amount is added.
							// Example: base 500 with mult 12.5 gives ceil(62.5) = 63.
							int foodHp = Mathf.CeilToInt(this.m_maxHitPointBase * multHp * 0.01f) + addHp;
							int foodMp = Mathf.CeilToInt(this.m_maxMagicPointBase * multMp * 0.01f) + addMp;
							this.m_foodCorrectHp += foodHp;
							this.m_foodCorrectMp += foodMp;
							// Current HP and MP rise by the same amounts, so the gap between
							// current and maximum stays the same.
							this.nowHitPoint += foodHp;
							this.nowMagicPoint += foodMp;
						}
					}
				}
			}
		}

		/// <summary>
		/// Zeroes both food bonuses, which lowers maxHitPoint and maxMagicPoint by those amounts.
		/// Current HP and MP are then written back through their own properties.
		/// </summary>
		public void ClearFoodBuff()
		{
			this.m_foodCorrectHp = 0;
			this.m_foodCorrectMp = 0;
			this.nowHitPoint = this.nowHitPoint;
			this.nowMagicPoint = this.nowMagicPoint;
		}

		/// <summary>
		/// Identifies this parameter set as a player in the CharacterParameter categories.
		/// </summary>
		public override CharacterParameter.Category GetCategory()
		{
			return CharacterParameter.Category.Player;
		}
	}
}
