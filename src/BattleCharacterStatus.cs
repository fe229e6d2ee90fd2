/*
 * Holds one battle participant's stats, read from either a player parameter or an enemy parameter,
 * and keeps a table of computed final values for HP, MP, attack, defence, speeds and resistances.
 * CalculateAllStatus fills that table: each stat starts from its base value, gets level shifts
 * from level buffs and debuffs, then the summed modifiers from GetUpAndDownStatusParam, then the
 * gap between the equipped (extended) value and the base value, and is clamped. Most public stat
 * getters only read the table, so it has to be recalculated whenever buffs or debuffs change;
 * AddBuffDebuff and the Remove methods do this themselves. The many GetBuffParam and
 * GetDebuffParam methods turn the string parameters stored on active buffs and debuffs into
 * numbers, flags or ids for the battle logic. Which backing parameter is read is decided
 * throughout by the category the constructor sets.
 */
namespace Garveto
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class BattleCharacterStatus
	{
		/// <summary>
		/// Picks which stat GetSyncStatusValue reads from each character holding the Sync buff.
		/// CalculateStatus uses it only for the seven stats that branch on Sync: both attacks, both
		/// defences, recovery, critical and avoid.
		/// </summary>
		private enum SyncStatus
		{
			PhysicalAttack,
			PhysicalDefence,
			MagicalAttack,
			MagicalDefence,
			Recovery,
			Critical,
			Avoid,
		}

		/// <summary>
		/// The battle character that owns this status. It is passed to the skill usability check in
		/// isExistsUsableSpritnite, and its machinery flag picks the growth table in
		/// GetUpAndDownLvParam.
		/// </summary>
		private BattleCharacter m_battleChara;

		/// <summary>
		/// Set to Player or Enemy by the constructors and to Invalid by Clear. Every isPlayer and
		/// isEnemy branch keys on it, so after Clear most getters fall through to their default
		/// values.
		/// </summary>
		private CharacterParameter.Category m_charaCategory;

		private PlayerParameter m_playerParam;

		private EnemyParameter m_enemyParam;

		/// <summary>
		/// Scratch enemy parameter owned by this object and reused by GetUpAndDownLvParam. Its
		/// level is set to the shifted level so that its stats can be compared with the real
		/// enemy's stats at the current level. Both constructors create it, so it is non-null until
		/// the object is dropped.
		/// </summary>
		private EnemyParameter m_enemyParamLvChange;

		/// <summary>
		/// Command-category spritnites for a player, filled in the player constructor. The list is
		/// created lazily by SafeAdd, so it stays null when no equipped item qualifies and is
		/// always null for enemies.
		/// </summary>
		private List<BattleSpritniteParameter> m_commandSpritniteList;

		/// <summary>
		/// Counter-category spritnites for a player. Like the command list it is null until the
		/// first entry is added, and it is always null for enemies.
		/// </summary>
		private List<BattleSpritniteParameter> m_counterSpritniteList;

		/// <summary>
		/// Computed final value per stat, keyed by the int value of ExcelDefine.StatusParam and
		/// stored as float; the int getters truncate. Both constructors pre-seed every key at zero,
		/// and CalculateStatus and CalculateStatusCore silently skip any stat without a key. A new
		/// stat therefore needs an entry in both initializers and a call in CalculateAllStatus. The
		/// dictionary is null after Clear.
		/// </summary>
		private Dictionary<int, float> m_calculatedStatusDic;

		/// <summary>
		/// Builds a player status. The stat table holds zeros until CalculateAllStatus runs, so
		/// maxHitPoint reads 0 and nowHitPoint clamps to 0 until the first calculation.
		/// </summary>
		public BattleCharacterStatus(BattleCharacter battleChara, PlayerParameter playerParam)
		{
			this.m_enemyParamLvChange = new EnemyParameter();
			this.m_calculatedStatusDic = new Dictionary<int, float>
			{
				{
					(int)ExcelDefine.StatusParam.MaxHp,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.MaxMp,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.PhysicalAtk,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.MagicalAtk,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.PhysicalDef,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.MagicalDef,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.HealPow,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.AvoidRatio,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.CriticalRatio,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.AtbpSpeed,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.SpSpeed,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.AddSpAction,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.AddSpDamage,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.PhysicalResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.MagicalResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.RatioResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.FireResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.WaterResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.WindResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.EarthResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.ThunderResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.HolyResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.DarkResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.ChronoResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.SlipResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.ConfuResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.TimeCtrlResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.PalsyResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.StoneResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.FearResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.SealedResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.ChickenResist,
					0f
				}
			};
			// The enemy parameter is left null here, and each enemy branch in the getters is
			// guarded by isEnemy, which is false for this category.
			this.m_battleChara = battleChara;
			this.m_charaCategory = CharacterParameter.Category.Player;
			this.m_playerParam = playerParam;
			this.m_enemyParam = null;
			// For each spritnite slot the Base and Setsuna items at the same index are paired into
			// one BattleSpritniteParameter. The category comes from the base item only. A command
			// spritnite is kept only if IsUsableBattleSpritnite accepts it, a counter spritnite is
			// kept without that check, and items of any other category are dropped.
			for (int i = 0; i < ItemCommon.SPRITNITE_EQUIPMENT_MAX; i++)
			{
				Item spritniteItem = this.m_playerParam.GetSpritniteItem(i, SpritniteIndex.Base);
				Item setsunaSpritniteItem = this.m_playerParam.GetSpritniteItem(i, SpritniteIndex.Setsuna);
				ExcelDefine.SpritniteCategory spritniteCategory = BattleCommon.GetSpritniteCategory(spritniteItem);
				if (spritniteCategory == ExcelDefine.SpritniteCategory.Command && BattleCommon.IsUsableBattleSpritnite(spritniteItem))
				{
					this.m_commandSpritniteList = this.m_commandSpritniteList.SafeAdd(new BattleSpritniteParameter(spritniteItem, setsunaSpritniteItem), 64);
				}
				else if (spritniteCategory == ExcelDefine.SpritniteCategory.Counter)
				{
					this.m_counterSpritniteList = this.m_counterSpritniteList.SafeAdd(new BattleSpritniteParameter(spritniteItem, setsunaSpritniteItem), 64);
				}
			}
		}

		/// <summary>
		/// Builds an enemy status. It has no spritnite lists and no player parameter. As with the
		/// player constructor, the stat table stays at zero until CalculateAllStatus runs.
		/// </summary>
		public BattleCharacterStatus(BattleCharacter battleChara, EnemyParameter enemyParam)
		{
			this.m_enemyParamLvChange = new EnemyParameter();
			this.m_calculatedStatusDic = new Dictionary<int, float>
			{
				{
					(int)ExcelDefine.StatusParam.MaxHp,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.MaxMp,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.PhysicalAtk,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.MagicalAtk,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.PhysicalDef,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.MagicalDef,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.HealPow,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.AvoidRatio,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.CriticalRatio,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.AtbpSpeed,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.SpSpeed,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.AddSpAction,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.AddSpDamage,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.PhysicalResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.MagicalResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.RatioResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.FireResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.WaterResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.WindResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.EarthResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.ThunderResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.HolyResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.DarkResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.ChronoResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.SlipResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.ConfuResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.TimeCtrlResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.PalsyResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.StoneResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.FearResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.SealedResist,
					0f
				},
				{
					(int)ExcelDefine.StatusParam.ChickenResist,
					0f
				}
			};
			this.m_battleChara = battleChara;
			this.m_charaCategory = CharacterParameter.Category.Enemy;
			this.m_enemyParam = enemyParam;
			this.m_playerParam = null;
			this.m_commandSpritniteList = null;
			this.m_counterSpritniteList = null;
		}

		/// <summary>
		/// Returns the backing parameter for the current category through their shared base type,
		/// or null when the category is Invalid, as it is after Clear. The buff and debuff wrappers
		/// below go through this property, so after Clear they return false or null instead of
		/// reaching a backing object.
		/// </summary>
		public CharacterStatusParameter statusParam
		{
			get
			{
				if (this.isPlayer)
				{
					return this.m_playerParam;
				}
				if (this.isEnemy)
				{
					return this.m_enemyParam;
				}
				return null;
			}
		}

		public bool isPlayer
		{
			get
			{
				return this.m_charaCategory == CharacterParameter.Category.Player;
			}
		}

		public bool isEnemy
		{
			get
			{
				return this.m_charaCategory == CharacterParameter.Category.Enemy;
			}
		}

		public string characterId
		{
			get
			{
				CharacterStatusParameter statusParam = this.statusParam;
				if (statusParam != null)
				{
					return statusParam.characterId;
				}
				return null;
			}
		}

		/// <summary>
		/// Players use the name stored on their parameter. Enemies get the text looked up in master
		/// data by character id, and any other category returns characterId, which is null when
		/// there is no backing parameter.
		/// </summary>
		public string name
		{
			get
			{
				if (this.isPlayer)
				{
					return this.m_playerParam.name;
				}
				if (this.isEnemy)
				{
					return SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(this.characterId, Language.Invalid, 0, true);
				}
				return this.characterId;
			}
		}

		/// <summary>
		/// The unshifted level from the backing parameter. GetUpAndDownLv starts from this value
		/// and GetUpAndDownLvParam compares against it.
		/// </summary>
		public int level
		{
			get
			{
				CharacterStatusParameter statusParam = this.statusParam;
				if (statusParam != null)
				{
					return statusParam.level;
				}
				return 0;
			}
		}

		/// <summary>
		/// Truncated from the stat table. It is 0 before the first CalculateAllStatus, which makes
		/// the HP ratio getters return 0 and nowHitPoint clamp to 0.
		/// </summary>
		public int maxHitPoint
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.MaxHp];
			}
		}

		/// <summary>
		/// The stored HP may exceed the current maximum, because both setters below use the
		/// IgnoreMax variants. This getter clamps to 0..maxHitPoint, so a stored 600 with a maximum
		/// of 500 reads as 500. The setter clamps before storing, so values written through this
		/// property stay in range.
		/// </summary>
		public int nowHitPoint
		{
			get
			{
				int hitPoint = 0;
				if (this.isPlayer)
				{
					hitPoint = this.m_playerParam.nowHitPoint;
				}
				else if (this.isEnemy)
				{
					hitPoint = this.m_enemyParam.nowHitPoint;
				}
				hitPoint = Mathf.Clamp(hitPoint, 0, this.maxHitPoint);
				return hitPoint;
			}
			set
			{
				if (this.isPlayer)
				{
					this.m_playerParam.SetNowHitPointIgnoreMax(Mathf.Clamp(value, 0, this.maxHitPoint));
				}
				else if (this.isEnemy)
				{
					this.m_enemyParam.SetNowHitPointIgnoreMax(Mathf.Clamp(value, 0, this.maxHitPoint));
				}
			}
		}

		/// <summary>
		/// Whole-number percentage, rounded down. For example, 333 of 1000 gives 33.3, which
		/// becomes 33. A maximum of 0 or less returns 0 before the division.
		/// </summary>
		public int nowHitPointRatio
		{
			get
			{
				if (this.maxHitPoint <= 0)
				{
					return 0;
				}
				return Mathf.FloorToInt((float)this.nowHitPoint / this.maxHitPoint * 100f);
			}
		}

		/// <summary>
		/// Unrounded version of the HP percentage. The MaxHp branch of CalculateStatus uses it to
		/// carry the exact fraction across a change of maximum.
		/// </summary>
		public float nowHitPointRatioFloat
		{
			get
			{
				if (this.maxHitPoint <= 0)
				{
					return 0f;
				}
				return (float)this.nowHitPoint / this.maxHitPoint * 100f;
			}
		}

		/// <summary>
		/// Truncated from the stat table, like maxHitPoint. MP has a minimum of 0 instead of 1, so
		/// 0 is a valid computed maximum.
		/// </summary>
		public int maxMagicPoint
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.MaxMp];
			}
		}

		/// <summary>
		/// Same clamping as nowHitPoint. The stored MP may exceed the maximum, but reads are
		/// clamped to 0..maxMagicPoint and writes are clamped before they are stored.
		/// </summary>
		public int nowMagicPoint
		{
			get
			{
				int magicPoint = 0;
				if (this.isPlayer)
				{
					magicPoint = this.m_playerParam.nowMagicPoint;
				}
				else if (this.isEnemy)
				{
					magicPoint = this.m_enemyParam.nowMagicPoint;
				}
				magicPoint = Mathf.Clamp(magicPoint, 0, this.maxMagicPoint);
				return magicPoint;
			}
			set
			{
				if (this.isPlayer)
				{
					this.m_playerParam.SetNowMagicPointIgnoreMax(Mathf.Clamp(value, 0, this.maxMagicPoint));
				}
				else if (this.isEnemy)
				{
					this.m_enemyParam.SetNowMagicPointIgnoreMax(Mathf.Clamp(value, 0, this.maxMagicPoint));
				}
			}
		}

		/// <summary>
		/// Rounded-down MP percentage. It returns 0 when the maximum is 0, which the MP minimum of
		/// 0 allows.
		/// </summary>
		public int nowMagicPointRatio
		{
			get
			{
				if (this.maxMagicPoint <= 0)
				{
					return 0;
				}
				return Mathf.FloorToInt((float)this.nowMagicPoint / this.maxMagicPoint * 100f);
			}
		}

		public float nowMagicPointRatioFloat
		{
			get
			{
				if (this.maxMagicPoint <= 0)
				{
					return 0f;
				}
				return (float)this.nowMagicPoint / this.maxMagicPoint * 100f;
			}
		}

		/// <summary>
		/// Energy is a single value held by GameManager, not a per-character value. Every player
		/// status reports the same energy, and enemies report 0.
		/// </summary>
		public int maxEnergy
		{
			get
			{
				if (this.isPlayer)
				{
					return SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergyMax();
				}
				return 0;
			}
		}

		/// <summary>
		/// The setter passes the value straight to GameManager without clamping here. Enemy
		/// statuses ignore writes.
		/// </summary>
		public int nowEnergy
		{
			get
			{
				if (this.isPlayer)
				{
					return SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy();
				}
				return 0;
			}
			set
			{
				if (this.isPlayer)
				{
					SingletonMonoBehaviour<GameManager>.instance.SetMachineryEnergy(value);
				}
			}
		}

		/// <summary>
		/// Rounded-down percentage of the shared energy pool, or 0 for enemies, whose maximum is 0.
		/// </summary>
		public int nowEnergyRatio
		{
			get
			{
				if (this.maxEnergy <= 0)
				{
					return 0;
				}
				return Mathf.FloorToInt((float)this.nowEnergy / this.maxEnergy * 100f);
			}
		}

		/// <summary>
		/// Under NoGuardStance the core defence is added to attack, and physicalDefence returns 0.
		/// For example, attack 300 with defence 200 gives attack 500 and defence 0. If
		/// ChangeChicken is also active, the core defence is already 0, so attack gains nothing.
		/// </summary>
		public int physicalAttack
		{
			get
			{
				int attack = (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.PhysicalAtk];
				if (this.IsBuffType(ExcelDefine.Buff.NoGuardStance))
				{
					attack += this.physicalDefenceCore;
				}
				return attack;
			}
		}

		/// <summary>
		/// Returns 0 while NoGuardStance is active, because that stance has moved the defence into
		/// physicalAttack.
		/// </summary>
		public int physicalDefence
		{
			get
			{
				if (this.IsBuffType(ExcelDefine.Buff.NoGuardStance))
				{
					return 0;
				}
				return this.physicalDefenceCore;
			}
		}

		/// <summary>
		/// Defence from the stat table with the ChangeChicken override applied but NoGuardStance
		/// ignored. Both the attack bonus and the visible defence are built from it.
		/// </summary>
		private int physicalDefenceCore
		{
			get
			{
				int defence = (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.PhysicalDef];
				if (this.IsDebuffType(ExcelDefine.Debuff.ChangeChicken))
				{
					defence = 0;
				}
				return defence;
			}
		}

		/// <summary>
		/// Magical counterpart of physicalAttack: under NoGuardStance the core magical defence is
		/// added to magical attack.
		/// </summary>
		public int magicalAttack
		{
			get
			{
				int attack = (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.MagicalAtk];
				if (this.IsBuffType(ExcelDefine.Buff.NoGuardStance))
				{
					attack += this.magicalDefenceCore;
				}
				return attack;
			}
		}

		/// <summary>
		/// Reads 0 under NoGuardStance, like physicalDefence.
		/// </summary>
		public int magicalDefence
		{
			get
			{
				if (this.IsBuffType(ExcelDefine.Buff.NoGuardStance))
				{
					return 0;
				}
				return this.magicalDefenceCore;
			}
		}

		/// <summary>
		/// Magical defence from the table, forced to 0 by ChangeChicken.
		/// </summary>
		private int magicalDefenceCore
		{
			get
			{
				int defence = (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.MagicalDef];
				if (this.IsDebuffType(ExcelDefine.Debuff.ChangeChicken))
				{
					defence = 0;
				}
				return defence;
			}
		}

		public int recovery
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.HealPow];
			}
		}

		public int critical
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.CriticalRatio];
			}
		}

		public int avoid
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.AvoidRatio];
			}
		}

		/// <summary>
		/// Kept as a float and clamped to 0.5..10 by CalculateStatus. GetUpAndDownStatusParam
		/// reverses the sign of modifiers for this stat, so an Up modifier lowers the number.
		/// </summary>
		public float atbpSpeed
		{
			get
			{
				return this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.AtbpSpeed];
			}
		}

		/// <summary>
		/// Not part of the stat table. Players use their parameter's value and enemies use the
		/// master battle data, so buffs have no effect on it.
		/// </summary>
		public int atbpInitValueMin
		{
			get
			{
				if (this.isPlayer)
				{
					return this.m_playerParam.atbInitValueMin;
				}
				if (this.isEnemy)
				{
					return this.m_enemyParam.masterBattleData.m_atbInitValueMin;
				}
				return 0;
			}
		}

		public int atbpInitValueMax
		{
			get
			{
				if (this.isPlayer)
				{
					return this.m_playerParam.atbInitValueMax;
				}
				if (this.isEnemy)
				{
					return this.m_enemyParam.masterBattleData.m_atbInitValueMax;
				}
				return 0;
			}
		}

		/// <summary>
		/// Float value clamped to 0.5..30. Enemies have a base of 0, so they end at 0.5 at least.
		/// Like atbpSpeed, its modifiers work in reverse.
		/// </summary>
		public float spSpeed
		{
			get
			{
				return this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.SpSpeed];
			}
		}

		public int spAddAction
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.AddSpAction];
			}
		}

		public int spAddDamage
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.AddSpDamage];
			}
		}

		/// <summary>
		/// Read directly from the player parameter or the enemy master data, and not affected by
		/// the stat table.
		/// </summary>
		public int weight
		{
			get
			{
				if (this.isPlayer)
				{
					return this.m_playerParam.weight;
				}
				if (this.isEnemy)
				{
					return this.m_enemyParam.masterBattleData.m_weight;
				}
				return 0;
			}
		}

		/// <summary>
		/// The range is scaled by the model scale, read as a percentage. A scale of 150 multiplies
		/// the range by 1.5. A scale of 0 or less leaves the range unscaled instead of collapsing
		/// it.
		/// </summary>
		public float collisionRange
		{
			get
			{
				if (this.isPlayer)
				{
					float modelScale = this.m_playerParam.modelScaleF;
					return this.m_playerParam.collisionRange * ((!(modelScale > 0f)) ? 1f : modelScale / 100f);
				}
				if (this.isEnemy)
				{
					MstEnemyData.Param masterBattleData = this.m_enemyParam.masterBattleData;
					float modelScale = masterBattleData.m_modelScaleXF;
					return masterBattleData.m_collisionRange * ((!(modelScale > 0f)) ? 1f : modelScale / 100f);
				}
				return 0f;
			}
		}

		/// <summary>
		/// Only players carry a weapon element. Enemies report None.
		/// </summary>
		public ExcelDefine.Element weaponElement
		{
			get
			{
				if (this.isPlayer)
				{
					return this.m_playerParam.weaponElement;
				}
				return ExcelDefine.Element.None;
			}
		}

		/// <summary>
		/// Combines the first parameter of every active EnchantElement entry with bitwise OR, so
		/// the element type is used as flags. A Fire entry and a Water entry give Fire|Water.
		/// Without the buff the result is None.
		/// </summary>
		public ExcelDefine.Element buffEnchantElement
		{
			get
			{
				ExcelDefine.Element element = ExcelDefine.Element.None;
				if (this.IsBuffType(ExcelDefine.Buff.EnchantElement))
				{
					List<string[]> buffParamsList = this.GetBuffParamsList(ExcelDefine.Buff.EnchantElement);
					if (!buffParamsList.IsNullOrEmpty<string[]>())
					{
						for (int i = 0; i < buffParamsList.Count; i++)
						{
							element |= buffParamsList[i][0].ToEnum<ExcelDefine.Element>();
						}
					}
				}
				return element;
			}
		}

		/// <summary>
		/// Returns the backing parameter's own list, not a copy made here, so callers see later
		/// additions and removals.
		/// </summary>
		public List<BuffDebuffParameter> buffDebuffParamList
		{
			get
			{
				CharacterStatusParameter statusParam = this.statusParam;
				if (statusParam != null)
				{
					return statusParam.buffDebuffParamList;
				}
				return null;
			}
		}

		/// <summary>
		/// The modifier entries consumed by GetUpAndDownStatusParam. A null result there means the
		/// value passes through unchanged.
		/// </summary>
		private List<StatusUpDownParameter> statusUpDownParamList
		{
			get
			{
				CharacterStatusParameter statusParam = this.statusParam;
				if (statusParam != null)
				{
					return statusParam.statusUpDownParamList;
				}
				return null;
			}
		}

		/// <summary>
		/// Resistances are clamped to -99999..99999 rather than at 0. Negative values are allowed,
		/// and GetMinElementResist and IsElementWeak depend on them.
		/// </summary>
		public int physicalResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.PhysicalResist];
			}
		}

		public int magicalResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.MagicalResist];
			}
		}

		public int ratioResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.RatioResist];
			}
		}

		/// <summary>
		/// Raw fire resistance before equipment and buffs: the player's base field, or the enemy
		/// master value for any non-player. The same value is the base for the FireResist
		/// calculation and the threshold test in AddBuffDebuff's EnchantWeak handling. The seven
		/// properties below follow the same pattern for the other elements.
		/// </summary>
		private int fireResistBase
		{
			get
			{
				return (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_fireResist : this.m_playerParam.fireResistBase;
			}
		}

		private int waterResistBase
		{
			get
			{
				return (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_waterResist : this.m_playerParam.waterResistBase;
			}
		}

		private int windResistBase
		{
			get
			{
				return (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_windResist : this.m_playerParam.windResistBase;
			}
		}

		private int earthResistBase
		{
			get
			{
				return (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_earthResist : this.m_playerParam.earthResistBase;
			}
		}

		private int thunderResistBase
		{
			get
			{
				return (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_thunderResist : this.m_playerParam.thunderResistBase;
			}
		}

		private int holyResistBase
		{
			get
			{
				return (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_holyResist : this.m_playerParam.holyResistBase;
			}
		}

		private int darkResistBase
		{
			get
			{
				return (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_darkResist : this.m_playerParam.darkResistBase;
			}
		}

		private int chronoResistBase
		{
			get
			{
				return (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_chronoResist : this.m_playerParam.chronoResistBase;
			}
		}

		/// <summary>
		/// The computed fire resistance after EnchantWeak, modifiers and equipment.
		/// GetElementResist maps elements onto this and the sibling element getters.
		/// </summary>
		public int fireResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.FireResist];
			}
		}

		public int waterResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.WaterResist];
			}
		}

		public int windResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.WindResist];
			}
		}

		public int earthResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.EarthResist];
			}
		}

		public int thunderResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.ThunderResist];
			}
		}

		public int holyResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.HolyResist];
			}
		}

		public int darkResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.DarkResist];
			}
		}

		public int chronoResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.ChronoResist];
			}
		}

		/// <summary>
		/// The debuff resistances below come from the table. CalculateStatusCore keeps each one at
		/// 100 or more whenever its base value is already 100 or more.
		/// </summary>
		public int slipResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.SlipResist];
			}
		}

		public int confuResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.ConfuResist];
			}
		}

		public int timeCtrlResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.TimeCtrlResist];
			}
		}

		public int palsyResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.PalsyResist];
			}
		}

		public int stoneResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.StoneResist];
			}
		}

		public int fearResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.FearResist];
			}
		}

		public int sealedResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.SealedResist];
			}
		}

		public int chickenResist
		{
			get
			{
				return (int)this.m_calculatedStatusDic[(int)ExcelDefine.StatusParam.ChickenResist];
			}
		}

		/// <summary>
		/// Returns the player parameter only while the category is Player, so an enemy status
		/// yields null even though the field is typed.
		/// </summary>
		public PlayerParameter playerParam
		{
			get
			{
				if (this.isPlayer)
				{
					return this.m_playerParam;
				}
				return null;
			}
		}

		public ExcelDefine.Gender gender
		{
			get
			{
				if (this.isPlayer)
				{
					return this.m_playerParam.gender;
				}
				return ExcelDefine.Gender.None;
			}
		}

		public int exp
		{
			get
			{
				if (this.isPlayer)
				{
					return this.m_playerParam.experiencePoint;
				}
				return 0;
			}
		}

		public bool isMachinery
		{
			get
			{
				// Requires both the Player category and the parameter's own machinery flag.
				// Enemies always report false.
				return this.isPlayer && this.m_playerParam.isMachinery;
			}
		}

		public bool isHaveMachinery
		{
			get
			{
				return this.isPlayer && this.m_playerParam.isHaveMachinery;
			}
		}

		/// <summary>
		/// Exposes the live list, which can be null. It is the same list that
		/// GetSpritniteFromSkillId and isExistsUsableSpritnite search.
		/// </summary>
		public List<BattleSpritniteParameter> commandSpritniteList
		{
			get
			{
				return this.m_commandSpritniteList;
			}
		}

		public List<BattleSpritniteParameter> counterSpritniteList
		{
			get
			{
				return this.m_counterSpritniteList;
			}
		}

		/// <summary>
		/// Looks up the equipped weapon's item id in BattleCommon's weapon-override table. The
		/// player's weapon slot is expected to hold an item, because its itemId is read without a
		/// null check.
		/// </summary>
		public bool isEquipAttackChangeWeapon
		{
			get
			{
				if (this.isPlayer)
				{
					Item equipmentItem = this.m_playerParam.GetEquipmentItem(EquipmentIndex.Weapon);
					return BattleCommon.ATTACK_CHANGE_WEAPON_ID_DIC.ContainsKey(equipmentItem.itemId);
				}
				return false;
			}
		}

		/// <summary>
		/// A weapon listed in the override table wins over the per-character attack skill. Without
		/// either entry, and for any enemy or null character id, the result is null.
		/// </summary>
		public string attackSkillId
		{
			get
			{
				if (this.isPlayer && !this.characterId.IsNullOrEmpty())
				{
					Item equipmentItem = this.m_playerParam.GetEquipmentItem(EquipmentIndex.Weapon);
					if (BattleCommon.ATTACK_CHANGE_WEAPON_ID_DIC.ContainsKey(equipmentItem.itemId))
					{
						return BattleCommon.ATTACK_CHANGE_WEAPON_ID_DIC[equipmentItem.itemId];
					}
					if (BattleCommon.ATTACK_SKILL_ID_DIC.ContainsKey(this.characterId))
					{
						return BattleCommon.ATTACK_SKILL_ID_DIC[this.characterId];
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Per-character critical attack skill from BattleCommon's table, or null for enemies and
		/// unlisted characters.
		/// </summary>
		public string attackSkillIdCritical
		{
			get
			{
				if (this.isPlayer && !this.characterId.IsNullOrEmpty() && BattleCommon.ATTACK_SKILL_ID_DIC_CRITICAL.ContainsKey(this.characterId))
				{
					return BattleCommon.ATTACK_SKILL_ID_DIC_CRITICAL[this.characterId];
				}
				return null;
			}
		}

		/// <summary>
		/// Per-character random attack skill, looked up the same way as the critical one.
		/// </summary>
		public string attackSkillIdRandom
		{
			get
			{
				if (this.isPlayer && !this.characterId.IsNullOrEmpty() && BattleCommon.ATTACK_SKILL_ID_DIC_RANDOM.ContainsKey(this.characterId))
				{
					return BattleCommon.ATTACK_SKILL_ID_DIC_RANDOM[this.characterId];
				}
				return null;
			}
		}

		/// <summary>
		/// Per-character original command, or None for enemies and unlisted characters.
		/// </summary>
		public OriginalCommand originalCommand
		{
			get
			{
				if (this.isPlayer && !this.characterId.IsNullOrEmpty() && BattleCommon.ORIGINAL_COMMAND_DIC.ContainsKey(this.characterId))
				{
					return BattleCommon.ORIGINAL_COMMAND_DIC[this.characterId];
				}
				return OriginalCommand.None;
			}
		}

		/// <summary>
		/// Usable when master data has common data for this character id and either its unlock flag
		/// is 0, meaning no requirement, or that flag's saved event value is exactly 1. There is no
		/// category check, so an enemy id with common data counts as well.
		/// </summary>
		public bool usableOriginalCommand
		{
			get
			{
				MstOriginalCommandCommonData.Param originalCommandCommonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommandCommonData(this.characterId);
				if (originalCommandCommonData != null)
				{
					if (originalCommandCommonData.m_unlockFlag == 0 || SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(originalCommandCommonData.m_unlockFlag) == 1)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// The master energy cost is passed through the CostEn modifiers and rounded down. Because
		/// cost modifiers run in reverse, a cost of 50 with an Up Mult of 20 becomes 50 - 10 = 40.
		/// </summary>
		public int originalCommandCostEnergy
		{
			get
			{
				MstOriginalCommandCommonData.Param originalCommandCommonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommandCommonData(this.characterId);
				if (originalCommandCommonData != null)
				{
					return Mathf.FloorToInt(this.GetUpAndDownStatusParam(ExcelDefine.StatusParam.CostEn, originalCommandCommonData.m_costEnergy, false));
				}
				return 0;
			}
		}

		/// <summary>
		/// Read from master data without modifiers. It is 0 when the character has no common data.
		/// </summary>
		public int originalCommandCoolTurn
		{
			get
			{
				MstOriginalCommandCommonData.Param originalCommandCommonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommandCommonData(this.characterId);
				if (originalCommandCommonData != null)
				{
					return originalCommandCommonData.m_coolTurn;
				}
				return 0;
			}
		}

		/// <summary>
		/// Unmodified master value, or 0 without common data.
		/// </summary>
		public int originalCommandAfterAtbpRatio
		{
			get
			{
				MstOriginalCommandCommonData.Param originalCommandCommonData = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommandCommonData(this.characterId);
				if (originalCommandCommonData != null)
				{
					return originalCommandCommonData.m_afterAtbpRatio;
				}
				return 0;
			}
		}

		/// <summary>
		/// Players only. The number comes from the player parameter's release count.
		/// </summary>
		public int spritniteReleaseNo
		{
			get
			{
				if (this.isPlayer)
				{
					return this.m_playerParam.GetSpriniteReleaseNumber();
				}
				return 0;
			}
		}

		public bool isFixedPartyMember
		{
			get
			{
				return this.isPlayer && this.m_playerParam.isFixedPartyMember;
			}
		}

		public EnemyParameter enemyParam
		{
			get
			{
				if (this.isEnemy)
				{
					return this.m_enemyParam;
				}
				return null;
			}
		}

		public string recordId
		{
			get
			{
				if (this.isEnemy)
				{
					return this.m_enemyParam.masterData.m_recordId;
				}
				return null;
			}
		}

		/// <summary>
		/// In the colosseum, an id listed in BattleCommon's colosseum table overrides the enemy's
		/// own experience reward. Players give 0.
		/// </summary>
		public int getExp
		{
			get
			{
				if (this.isEnemy)
				{
					if (ColosseumDataManager.IsColosseum() && BattleCommon.COLOSSEUM_ENEMY_EXP_DIC.ContainsKey(this.characterId))
					{
						return BattleCommon.COLOSSEUM_ENEMY_EXP_DIC[this.characterId];
					}
					return this.m_enemyParam.getExp;
				}
				return 0;
			}
		}

		public int getMoney
		{
			get
			{
				if (this.isEnemy)
				{
					return this.m_enemyParam.getMoney;
				}
				return 0;
			}
		}

		/// <summary>
		/// The enemy's present id from master battle data. Players return null.
		/// </summary>
		public string getPresentId
		{
			get
			{
				if (this.isEnemy)
				{
					return this.m_enemyParam.masterBattleData.m_presentId;
				}
				return null;
			}
		}

		/// <summary>
		/// An enemy can move only if its master battle move speed is above 0. Players always can.
		/// </summary>
		public bool moveEnable
		{
			get
			{
				return !this.isEnemy || this.m_enemyParam.masterBattleData.m_moveSpeedBattle > 0f;
			}
		}

		public bool lookAtEnable
		{
			get
			{
				return !this.isEnemy || this.m_enemyParam.masterBattleData.m_battleLookAtEnable;
			}
		}

		/// <summary>
		/// The placement's parameter string for this enemy is split into tokens, and the first
		/// token starting with ENTER decides the result by converting the text after ENTER with
		/// ToBool. Without such a token the master data value applies, and players always use the
		/// encounter motion. The placement's parameter array must have an entry at enemyIndex.
		/// </summary>
		public bool encountMotion
		{
			get
			{
				if (this.isEnemy)
				{
					if (!this.m_enemyParam.enemySetData.m_param.IsNullOrEmpty<string>() && !this.m_enemyParam.enemySetData.m_param[this.m_enemyParam.enemyIndex].IsNullOrEmpty())
					{
						string[] setParams = Common.DelimiterToArray(this.m_enemyParam.enemySetData.m_param[this.m_enemyParam.enemyIndex]);
						if (!setParams.IsNullOrEmpty<string>())
						{
							for (int i = 0; i < setParams.Length; i++)
							{
								if (setParams[i].StartsWith("ENTER"))
								{
									string enterValue = setParams[i].Replace("ENTER", string.Empty);
									return enterValue.ToBool();
								}
							}
						}
					}
					return this.m_enemyParam.masterBattleData.m_encountMotion;
				}
				return true;
			}
		}

		public ExcelDefine.EnemyCategory category
		{
			get
			{
				if (this.isEnemy)
				{
					return (ExcelDefine.EnemyCategory)this.m_enemyParam.masterBattleData.m_category;
				}
				return ExcelDefine.EnemyCategory.None;
			}
		}

		public int linkNo
		{
			get
			{
				if (this.isEnemy)
				{
					return this.m_enemyParam.masterBattleData.m_linkNo;
				}
				return 0;
			}
		}

		/// <summary>
		/// The first DEAD token whose remainder parses to a value other than None wins. Tokens that
		/// parse to None are skipped, and the search goes on to later tokens. Without a usable
		/// token the master data death type is cast and returned, and players get None.
		/// </summary>
		public ExcelDefine.EnemyDeathType deathType
		{
			get
			{
				if (this.isEnemy)
				{
					if (!this.m_enemyParam.enemySetData.m_param.IsNullOrEmpty<string>() && !this.m_enemyParam.enemySetData.m_param[this.m_enemyParam.enemyIndex].IsNullOrEmpty())
					{
						string[] setParams = Common.DelimiterToArray(this.m_enemyParam.enemySetData.m_param[this.m_enemyParam.enemyIndex]);
						if (!setParams.IsNullOrEmpty<string>())
						{
							for (int i = 0; i < setParams.Length; i++)
							{
								if (setParams[i].StartsWith("DEAD"))
								{
									string deadValue = setParams[i].Replace("DEAD", string.Empty);
									ExcelDefine.EnemyDeathType enemyDeathType = deadValue.ToEnum<ExcelDefine.EnemyDeathType>();
									if (enemyDeathType != ExcelDefine.EnemyDeathType.None)
									{
										return enemyDeathType;
									}
								}
							}
						}
					}
					return (ExcelDefine.EnemyDeathType)this.m_enemyParam.masterBattleData.m_deathType;
				}
				return ExcelDefine.EnemyDeathType.None;
			}
		}

		/// <summary>
		/// True only for enemies whose master data asks for the mesh effect to stop at death.
		/// </summary>
		public bool meshEffectStopAtDeath
		{
			get
			{
				return this.isEnemy && this.m_enemyParam.masterData.m_meshEffectStopAtDeath;
			}
		}

		public string startAddBuffId
		{
			get
			{
				if (this.isEnemy)
				{
					return this.m_enemyParam.masterBattleData.m_startAddBuffId;
				}
				return null;
			}
		}

		public string startAddDebuffId
		{
			get
			{
				if (this.isEnemy)
				{
					return this.m_enemyParam.masterBattleData.m_startAddDebuffId;
				}
				return null;
			}
		}

		/// <summary>
		/// Enemies listed in BattleCommon's count-down table return their turn count. All others
		/// return 0.
		/// </summary>
		public int countDownTurnNum
		{
			get
			{
				if (this.isEnemy && BattleCommon.COUNT_DOWN_TURN_ENEMY_DIC.ContainsKey(this.characterId))
				{
					return BattleCommon.COUNT_DOWN_TURN_ENEMY_DIC[this.characterId];
				}
				return 0;
			}
		}

		/// <summary>
		/// Drops every reference and empties the spritnite lists before nulling them. Afterwards
		/// the category is Invalid and the stat table is null, so the getters that read the table
		/// can no longer be used.
		/// </summary>
		public void Clear()
		{
			this.m_battleChara = null;
			this.m_charaCategory = CharacterParameter.Category.Invalid;
			this.m_playerParam = null;
			this.m_enemyParam = null;
			if (!this.m_commandSpritniteList.IsNullOrEmpty<BattleSpritniteParameter>())
			{
				this.m_commandSpritniteList.Clear();
			}
			this.m_commandSpritniteList = null;
			if (!this.m_counterSpritniteList.IsNullOrEmpty<BattleSpritniteParameter>())
			{
				this.m_counterSpritniteList.Clear();
			}
			this.m_counterSpritniteList = null;
			this.m_calculatedStatusDic.Clear();
			this.m_calculatedStatusDic = null;
		}

		/// <summary>
		/// Reads each current value and writes it back through the setter. The getter's clamp then
		/// becomes the stored value: a stored HP of 800 with a new maximum of 600 is saved as 600.
		/// </summary>
		private void ResetNowHpAndMp()
		{
			this.nowHitPoint = this.nowHitPoint;
			this.nowMagicPoint = this.nowMagicPoint;
		}

		/// <summary>
		/// Recomputes every stat in the table, then clamps current HP and MP to the new maxima. The
		/// initialize flag only reaches MaxHp and MaxMp, where it skips rescaling current HP and MP
		/// by their old ratio. On a first calculation the old maximum is 0, so the old ratio reads
		/// 0; with initialize false, a new maximum of 500 would set HP to floor(500 * 0) = 0. The
		/// first call should therefore pass true.
		/// </summary>
		public void CalculateAllStatus(bool initialize = false)
		{
			this.CalculateStatus(ExcelDefine.StatusParam.MaxHp, initialize);
			this.CalculateStatus(ExcelDefine.StatusParam.MaxMp, initialize);
			this.CalculateStatus(ExcelDefine.StatusParam.PhysicalAtk, false);
			this.CalculateStatus(ExcelDefine.StatusParam.MagicalAtk, false);
			this.CalculateStatus(ExcelDefine.StatusParam.PhysicalDef, false);
			this.CalculateStatus(ExcelDefine.StatusParam.MagicalDef, false);
			this.CalculateStatus(ExcelDefine.StatusParam.HealPow, false);
			this.CalculateStatus(ExcelDefine.StatusParam.AvoidRatio, false);
			this.CalculateStatus(ExcelDefine.StatusParam.CriticalRatio, false);
			this.CalculateStatus(ExcelDefine.StatusParam.AtbpSpeed, false);
			this.CalculateStatus(ExcelDefine.StatusParam.SpSpeed, false);
			this.CalculateStatus(ExcelDefine.StatusParam.AddSpAction, false);
			this.CalculateStatus(ExcelDefine.StatusParam.AddSpDamage, false);
			this.CalculateStatus(ExcelDefine.StatusParam.PhysicalResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.MagicalResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.RatioResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.FireResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.WaterResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.WindResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.EarthResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.ThunderResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.HolyResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.DarkResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.ChronoResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.SlipResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.ConfuResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.TimeCtrlResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.PalsyResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.StoneResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.FearResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.SealedResist, false);
			this.CalculateStatus(ExcelDefine.StatusParam.ChickenResist, false);
			this.ResetNowHpAndMp();
		}

		/// <summary>
		/// Chooses the base value (without equipment) and the extended value (with it) for one stat
		/// and hands both to CalculateStatusCore. Enemies pass the same number for both, so their
		/// extended-minus-base term is 0. Under the Sync buff the seven synced stats take both
		/// numbers from the strongest synced character instead.
		/// </summary>
		private void CalculateStatus(ExcelDefine.StatusParam statusParam, bool initialize = false)
		{
			int key = (int)statusParam;
			if (!this.m_calculatedStatusDic.ContainsKey(key))
			{
				return;
			}
			switch (statusParam)
			{
			case ExcelDefine.StatusParam.MaxHp:
			{
				// The old maximum, ratio and alive state are read before CalculateStatusCore
				// overwrites the table entry that these getters depend on.
				int oldMaxHitPoint = this.maxHitPoint;
				float oldHitPointRatio = this.nowHitPointRatioFloat;
				bool wasAlive = this.nowHitPoint > 0;
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.maxHitPoint : this.m_playerParam.maxHitPointBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.maxHitPoint : this.m_playerParam.maxHitPoint;
				// HP has a minimum of 1, so a computed maximum never reaches 0 and the ratio
				// getters never divide by 0 after this.
				this.CalculateStatusCore(statusParam, 1, 99999, baseValue, extendedValue);
				// When the maximum changes, current HP keeps its percentage: rounded down when the
				// maximum rises and up when it falls. For example, 1 HP of 3 (33.3%) becomes
				// floor(3.33) = 3 when the maximum goes to 10, and ceil(0.67) = 1 when it goes to
				// 2.
				if (!initialize && oldMaxHitPoint != this.maxHitPoint)
				{
					if (oldMaxHitPoint < this.maxHitPoint)
					{
						this.nowHitPoint = Mathf.FloorToInt(this.maxHitPoint * (oldHitPointRatio / 100f));
					}
					else
					{
						this.nowHitPoint = Mathf.CeilToInt(this.maxHitPoint * (oldHitPointRatio / 100f));
					}
					// A character that had HP before the change keeps at least 1, whatever the
					// rounding produced.
					if (wasAlive && this.nowHitPoint <= 0)
					{
						this.nowHitPoint = 1;
					}
				}
				break;
			}
			case ExcelDefine.StatusParam.MaxMp:
			{
				int oldMaxMagicPoint = this.maxMagicPoint;
				float oldMagicPointRatio = this.nowMagicPointRatioFloat;
				// Same rescaling as HP, but with a minimum maximum of 0. A character that had MP
				// keeps at least 1 after the rescale.
				bool hadMagicPoint = this.nowMagicPoint > 0;
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.maxMagicPoint : this.m_playerParam.maxMagicPointBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.maxMagicPoint : this.m_playerParam.maxMagicPoint;
				this.CalculateStatusCore(statusParam, 0, 99999, baseValue, extendedValue);
				if (!initialize && oldMaxMagicPoint != this.maxMagicPoint)
				{
					if (oldMaxMagicPoint < this.maxMagicPoint)
					{
						this.nowMagicPoint = Mathf.FloorToInt(this.maxMagicPoint * (oldMagicPointRatio / 100f));
					}
					else
					{
						this.nowMagicPoint = Mathf.CeilToInt(this.maxMagicPoint * (oldMagicPointRatio / 100f));
					}
					if (hadMagicPoint && this.nowMagicPoint <= 0)
					{
						this.nowMagicPoint = 1;
					}
				}
				break;
			}
			case ExcelDefine.StatusParam.PhysicalAtk:
			{
				// Without Sync, players use their base and equipped attack and enemies use one
				// value for both. With Sync, both numbers come from GetSyncStatusValue, so base
				// and extended come from the same synced character. The next six cases follow this
				// pattern.
				int baseValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.physicalAttack : this.m_playerParam.physicalAttackBase) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.PhysicalAttack, true));
				int extendedValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.physicalAttack : this.m_playerParam.physicalAttack) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.PhysicalAttack, false));
				this.CalculateStatusCore(statusParam, 0, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.MagicalAtk:
			{
				int baseValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.magicalAttack : this.m_playerParam.magicalAttackBase) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.MagicalAttack, true));
				int extendedValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.magicalAttack : this.m_playerParam.magicalAttack) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.MagicalAttack, false));
				this.CalculateStatusCore(statusParam, 0, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.PhysicalDef:
			{
				int baseValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.physicalDefence : this.m_playerParam.physicalDefenceBase) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.PhysicalDefence, true));
				int extendedValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.physicalDefence : this.m_playerParam.physicalDefence) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.PhysicalDefence, false));
				this.CalculateStatusCore(statusParam, 0, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.MagicalDef:
			{
				int baseValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.magicalDefence : this.m_playerParam.magicalDefenceBase) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.MagicalDefence, true));
				int extendedValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.magicalDefence : this.m_playerParam.magicalDefence) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.MagicalDefence, false));
				this.CalculateStatusCore(statusParam, 0, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.HealPow:
			{
				int baseValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.recovery : this.m_playerParam.recoveryBase) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.Recovery, true));
				int extendedValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.recovery : this.m_playerParam.recovery) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.Recovery, false));
				this.CalculateStatusCore(statusParam, 0, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.AvoidRatio:
			{
				// Enemy avoid and critical come from master battle data rather than the enemy
				// parameter's computed fields.
				int baseValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_avoid : this.m_playerParam.avoidBase) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.Avoid, true));
				int extendedValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_avoid : this.m_playerParam.avoid) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.Avoid, false));
				this.CalculateStatusCore(statusParam, 0, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.CriticalRatio:
			{
				int baseValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_critical : this.m_playerParam.criticalBase) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.Critical, true));
				int extendedValue = (!this.IsBuffType(ExcelDefine.Buff.Sync)) ? ((!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_critical : this.m_playerParam.critical) : ((int)this.GetSyncStatusValue(BattleCharacterStatus.SyncStatus.Critical, false));
				this.CalculateStatusCore(statusParam, 0, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.AtbpSpeed:
			{
				// Uses the float overload of CalculateStatusCore because the bounds and values are
				// fractional, which also skips the level shift and the rounding.
				float baseValue = (!this.isPlayer) ? this.m_enemyParam.atbSpeedBase : this.m_playerParam.atbSpeedBase;
				float extendedValue = (!this.isPlayer) ? this.m_enemyParam.atbSpeed : this.m_playerParam.atbSpeed;
				this.CalculateStatusCore(statusParam, 0.5f, 10f, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.SpSpeed:
			{
				// Enemies have no SP speed of their own, so both values are 0 and the result is
				// decided by modifiers and the 0.5 minimum.
				float baseValue = (!this.isPlayer) ? 0f : this.m_playerParam.spSpeedBase;
				float extendedValue = (!this.isPlayer) ? 0f : this.m_playerParam.spSpeed;
				this.CalculateStatusCore(statusParam, 0.5f, 30f, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.AddSpAction:
			{
				// SP action and damage bonuses exist only for players. Enemies start at 0 and are
				// clamped at no less than 0.
				int baseValue = (!this.isPlayer) ? 0 : this.m_playerParam.spAddActionBase;
				int extendedValue = (!this.isPlayer) ? 0 : this.m_playerParam.spAddAction;
				this.CalculateStatusCore(statusParam, 0, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.AddSpDamage:
			{
				int baseValue = (!this.isPlayer) ? 0 : this.m_playerParam.spAddDamageBase;
				int extendedValue = (!this.isPlayer) ? 0 : this.m_playerParam.spAddDamage;
				this.CalculateStatusCore(statusParam, 0, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.PhysicalResist:
			{
				// Resistances allow a negative range so that weaknesses are kept. Enemies take
				// them from master battle data.
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_physicalResist : this.m_playerParam.physicalResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_physicalResist : this.m_playerParam.physicalResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.MagicalResist:
			{
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_magicalResist : this.m_playerParam.magicalResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_magicalResist : this.m_playerParam.magicalResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.RatioResist:
			{
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_ratioResist : this.m_playerParam.ratioResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_ratioResist : this.m_playerParam.ratioResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.FireResist:
			{
				// The element base comes from the shared *ResistBase properties, which
				// AddBuffDebuff also uses to choose the EnchantWeak element.
				int baseValue = this.fireResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_fireResist : this.m_playerParam.fireResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.WaterResist:
			{
				int baseValue = this.waterResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_waterResist : this.m_playerParam.waterResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.WindResist:
			{
				int baseValue = this.windResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_windResist : this.m_playerParam.windResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.EarthResist:
			{
				int baseValue = this.earthResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_earthResist : this.m_playerParam.earthResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.ThunderResist:
			{
				int baseValue = this.thunderResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_thunderResist : this.m_playerParam.thunderResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.HolyResist:
			{
				int baseValue = this.holyResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_holyResist : this.m_playerParam.holyResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.DarkResist:
			{
				int baseValue = this.darkResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_darkResist : this.m_playerParam.darkResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.ChronoResist:
			{
				int baseValue = this.chronoResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_chronoResist : this.m_playerParam.chronoResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.SlipResist:
			{
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_slipResist : this.m_playerParam.slipResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_slipResist : this.m_playerParam.slipResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.ConfuResist:
			{
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_confuResist : this.m_playerParam.confuResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_confuResist : this.m_playerParam.confuResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.TimeCtrlResist:
			{
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_timeCtrlResist : this.m_playerParam.timeCtrlResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_timeCtrlResist : this.m_playerParam.timeCtrlResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.PalsyResist:
			{
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_palsyResist : this.m_playerParam.palsyResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_palsyResist : this.m_playerParam.palsyResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.StoneResist:
			{
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_stoneResist : this.m_playerParam.stoneResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_stoneResist : this.m_playerParam.stoneResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.FearResist:
			{
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_fearResist : this.m_playerParam.fearResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_fearResist : this.m_playerParam.fearResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.SealedResist:
			{
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_sealedResist : this.m_playerParam.sealedResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_sealedResist : this.m_playerParam.sealedResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			case ExcelDefine.StatusParam.ChickenResist:
			{
				int baseValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_chickenResist : this.m_playerParam.chickenResistBase;
				int extendedValue = (!this.isPlayer) ? this.m_enemyParam.masterBattleData.m_chickenResist : this.m_playerParam.chickenResist;
				this.CalculateStatusCore(statusParam, -99999, 99999, baseValue, extendedValue);
				break;
			}
			}
		}

		/// <summary>
		/// Integer stat pipeline with three branches: element resistances, debuff resistances and
		/// all other stats. Afterwards the equipment difference (extended minus base) is added and
		/// the result is clamped to at least minValue and at most 99999. The maxValue argument is
		/// not applied here; the upper bound is the fixed 99999.
		/// </summary>
		private void CalculateStatusCore(ExcelDefine.StatusParam statusParam, int minValue, int maxValue, int baseValue, int extendedValue)
		{
			int key = (int)statusParam;
			if (!this.m_calculatedStatusDic.ContainsKey(key))
			{
				return;
			}
			int statusCalcValue = baseValue;
			if (statusParam == ExcelDefine.StatusParam.FireResist || statusParam == ExcelDefine.StatusParam.WaterResist || statusParam == ExcelDefine.StatusParam.WindResist || statusParam == ExcelDefine.StatusParam.EarthResist || statusParam == ExcelDefine.StatusParam.ThunderResist || statusParam == ExcelDefine.StatusParam.HolyResist || statusParam == ExcelDefine.StatusParam.DarkResist || statusParam == ExcelDefine.StatusParam.ChronoResist)
			{
				ExcelDefine.Element element;
				int weakValue;
				// If an active EnchantWeak debuff names this stat's element, its stored value
				// replaces the base before any modifier is applied.
				if (this.GetDebuffParamEnchantWeak(out element, out weakValue) && ((statusParam == ExcelDefine.StatusParam.FireResist && element == ExcelDefine.Element.Fire) || (statusParam == ExcelDefine.StatusParam.WaterResist && element == ExcelDefine.Element.Water) || (statusParam == ExcelDefine.StatusParam.WindResist && element == ExcelDefine.Element.Wind) || (statusParam == ExcelDefine.StatusParam.EarthResist && element == ExcelDefine.Element.Earth) || (statusParam == ExcelDefine.StatusParam.ThunderResist && element == ExcelDefine.Element.Thunder) || (statusParam == ExcelDefine.StatusParam.HolyResist && element == ExcelDefine.Element.Holy) || (statusParam == ExcelDefine.StatusParam.DarkResist && element == ExcelDefine.Element.Dark) || (statusParam == ExcelDefine.StatusParam.ChronoResist && element == ExcelDefine.Element.Chrono)))
				{
					statusCalcValue = weakValue;
				}
				// The element-specific and all-element modifiers are each evaluated from the same
				// starting value, and only their changes are summed. Base 20 with Fire Up Add 10
				// gives 30, and AllElementResist Down Add 5 gives 15, so the result is 20 + 10 - 5
				// = 25.
				int elementResistValue = Mathf.CeilToInt(this.GetUpAndDownStatusParam(statusParam, statusCalcValue, false));
				int allElementResistValue = Mathf.CeilToInt(this.GetUpAndDownStatusParam(ExcelDefine.StatusParam.AllElementResist, statusCalcValue, false));
				statusCalcValue = statusCalcValue + (elementResistValue - statusCalcValue) + (allElementResistValue - statusCalcValue);
			}
			else if (statusParam == ExcelDefine.StatusParam.SlipResist || statusParam == ExcelDefine.StatusParam.ConfuResist || statusParam == ExcelDefine.StatusParam.TimeCtrlResist || statusParam == ExcelDefine.StatusParam.PalsyResist || statusParam == ExcelDefine.StatusParam.StoneResist || statusParam == ExcelDefine.StatusParam.FearResist || statusParam == ExcelDefine.StatusParam.SealedResist || statusParam == ExcelDefine.StatusParam.ChickenResist)
			{
				// Each debuff resistance is combined with AllDebuffResist the same way, by summing
				// the two changes from a shared start.
				int debuffResistValue = Mathf.CeilToInt(this.GetUpAndDownStatusParam(statusParam, statusCalcValue, false));
				int allDebuffResistValue = Mathf.CeilToInt(this.GetUpAndDownStatusParam(ExcelDefine.StatusParam.AllDebuffResist, statusCalcValue, false));
				statusCalcValue = statusCalcValue + (debuffResistValue - statusCalcValue) + (allDebuffResistValue - statusCalcValue);
				// A base of 100 or more raises the minimum to 100, so down modifiers and equipment
				// cannot push such a resistance below 100.
				if (baseValue >= 100)
				{
					minValue = 100;
				}
			}
			else
			{
				// Core stats are first shifted by level buffs and debuffs, then modified and
				// rounded up. Attack 200 shifted +30 by the growth table gives 230; Up Mult 10
				// adds 23, giving 253; an extended value of 260 over a base of 200 then adds 60,
				// for 313. The percentage applies to the level-shifted value.
				statusCalcValue = this.GetUpAndDownLvParam(statusParam, statusCalcValue);
				statusCalcValue = Mathf.CeilToInt(this.GetUpAndDownStatusParam(statusParam, statusCalcValue, false));
			}
			// Both branches add extended minus base. For the two speed stats it is written as
			// subtracting base minus extended, which is the same amount.
			if (statusParam == ExcelDefine.StatusParam.AtbpSpeed || statusParam == ExcelDefine.StatusParam.SpSpeed)
			{
				statusCalcValue -= baseValue - extendedValue;
			}
			else
			{
				statusCalcValue += extendedValue - baseValue;
			}
			statusCalcValue = Mathf.Clamp(statusCalcValue, minValue, 99999);
			this.m_calculatedStatusDic[key] = statusCalcValue;
		}

		/// <summary>
		/// Float pipeline used for AtbpSpeed and SpSpeed. It has no level shift and no rounding,
		/// and it does honour maxValue in the final clamp.
		/// </summary>
		private void CalculateStatusCore(ExcelDefine.StatusParam statusParam, float minValue, float maxValue, float baseValue, float extendedValue)
		{
			int key = (int)statusParam;
			if (!this.m_calculatedStatusDic.ContainsKey(key))
			{
				return;
			}
			float statusCalcValue = baseValue;
			statusCalcValue = this.GetUpAndDownStatusParam(statusParam, statusCalcValue, false);
			if (statusParam == ExcelDefine.StatusParam.AtbpSpeed || statusParam == ExcelDefine.StatusParam.SpSpeed)
			{
				statusCalcValue -= baseValue - extendedValue;
			}
			else
			{
				statusCalcValue += extendedValue - baseValue;
			}
			statusCalcValue = Mathf.Clamp(statusCalcValue, minValue, maxValue);
			this.m_calculatedStatusDic[key] = statusCalcValue;
		}

		/// <summary>
		/// Returns true on the first command spritnite whose base skill passes
		/// BattleCommon.CheckSkillUsable. The MP cost is computed per skill with costCutRatio, and
		/// cool turns are checked only when checkCoolTurn is set. A null or empty list gives false.
		/// </summary>
		public bool isExistsUsableSpritnite(bool checkCoolTurn = true, int costCutRatio = 0)
		{
			if (!this.m_commandSpritniteList.IsNullOrEmpty<BattleSpritniteParameter>())
			{
				for (int i = 0; i < this.m_commandSpritniteList.Count; i++)
				{
					if (BattleCommon.CheckSkillUsable(this.m_battleChara, this.m_commandSpritniteList[i].baseSkillId, BattleCommon.GetSkillCostMp(this.m_commandSpritniteList[i].baseSkillId, this, costCutRatio), checkCoolTurn, false))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first command spritnite whose base skill id equals skillId, or null when the
		/// list is missing or has no match. Counter spritnites are not searched.
		/// </summary>
		public BattleSpritniteParameter GetSpritniteFromSkillId(string skillId)
		{
			if (this.m_commandSpritniteList.IsNullOrEmpty<BattleSpritniteParameter>())
			{
				return null;
			}
			int index = this.m_commandSpritniteList.FindIndex((BattleSpritniteParameter x) => x.baseSkillId == skillId);
			if (index < 0)
			{
				return null;
			}
			return this.m_commandSpritniteList[index];
		}

		public bool HaveSkillSpritnite(string skillId)
		{
			return this.GetSpritniteFromSkillId(skillId) != null;
		}

		/// <summary>
		/// Only a status built from a player parameter gains experience. Enemy statuses and cleared
		/// ones return without calling the callback.
		/// </summary>
		public void AddExp(int expValue, Action<PlayerParameter.LevelupResult> lvUpCallback)
		{
			if (this.m_playerParam == null)
			{
				return;
			}
			this.m_playerParam.AddExperiencePoint(expValue, lvUpCallback);
		}

		/// <summary>
		/// Maps a single element to its computed resistance. Combined flags, None, Normal and any
		/// unlisted element give 0, so callers with several flags go through GetMinElementResist.
		/// </summary>
		public int GetElementResist(ExcelDefine.Element element)
		{
			switch (element)
			{
			case ExcelDefine.Element.Holy:
				return this.holyResist;
			case ExcelDefine.Element.Dark:
				return this.darkResist;
			case ExcelDefine.Element.Fire:
				return this.fireResist;
			case ExcelDefine.Element.Water:
				return this.waterResist;
			case ExcelDefine.Element.Earth:
				return this.earthResist;
			case ExcelDefine.Element.Wind:
				return this.windResist;
			case ExcelDefine.Element.Thunder:
				return this.thunderResist;
			case ExcelDefine.Element.Chrono:
				return this.chronoResist;
			}
			return 0;
		}

		/// <summary>
		/// Walks every defined element except None and Normal and keeps the lowest resistance among
		/// those set in checkElement; ties keep the earlier element in enum order. Fire|Water with
		/// fire 20 and water -10 returns -10 and sets Water. When no flag matches, the result is
		/// Normal with resistance 0.
		/// </summary>
		public int GetMinElementResist(ExcelDefine.Element checkElement, out ExcelDefine.Element useElement)
		{
			useElement = ExcelDefine.Element.None;
			int minResist = int.MaxValue;
			Array values = Enum.GetValues(typeof(ExcelDefine.Element));
			for (int i = 0; i < values.Length; i++)
			{
				ExcelDefine.Element element = (ExcelDefine.Element)values.GetValue(i);
				if (element != ExcelDefine.Element.None && element != ExcelDefine.Element.Normal)
				{
					if (checkElement.HasFlag(element))
					{
						int elementResist = this.GetElementResist(element);
						if (elementResist < minResist)
						{
							useElement = element;
							minResist = elementResist;
						}
					}
				}
			}
			if (useElement == ExcelDefine.Element.None)
			{
				useElement = ExcelDefine.Element.Normal;
				minResist = 0;
			}
			return minResist;
		}

		/// <summary>
		/// Weak means the lowest resistance among the checked elements is negative. Fire 30 with
		/// Water -10 counts as weak even though fire is resisted.
		/// </summary>
		public bool IsElementWeak(ExcelDefine.Element checkElement)
		{
			ExcelDefine.Element element = ExcelDefine.Element.None;
			int minElementResist = this.GetMinElementResist(checkElement, out element);
			return minElementResist < 0;
		}

		/// <summary>
		/// Resisted only when even the lowest of the checked resistances is positive, so the Fire
		/// 30 with Water -10 pair is not resisted. Normal or unmatched input gives 0, which is
		/// neither weak nor resisted.
		/// </summary>
		public bool IsElementResist(ExcelDefine.Element checkElement)
		{
			ExcelDefine.Element element = ExcelDefine.Element.None;
			int minElementResist = this.GetMinElementResist(checkElement, out element);
			return minElementResist > 0;
		}

		/// <summary>
		/// Adds a buff or debuff through the backing parameter and, only if that succeeds, finishes
		/// the setup: it chooses an EnchantWeak element, recalculates this character's table for
		/// stat-changing types, and recalculates the whole side for Sync. Returns false when there
		/// is no backing parameter or the add was refused.
		/// </summary>
		public bool AddBuffDebuff(BuffDebuffParameter buffDebuffParam)
		{
			if (this.statusParam != null)
			{
				bool isAdded = this.statusParam.AddBuffDebuff(buffDebuffParam);
				if (isAdded)
				{
					if (buffDebuffParam.isDebuff)
					{
						int enchantWeakIndex = buffDebuffParam.m_debuffTypeList.FindIndex((ExcelDefine.Debuff x) => x == ExcelDefine.Debuff.EnchantWeak);
						if (enchantWeakIndex >= 0)
						{
							// The first EnchantWeak parameter is the weak value. Only elements
							// whose raw base resistance is above it qualify, so the debuff can
							// only lower a resistance. With a value of 0, fire 20 and water -10,
							// only Fire is a candidate.
							int checkValue = buffDebuffParam.m_paramsList[enchantWeakIndex][0].ToInt();
							List<ExcelDefine.Element> weakElementList = new List<ExcelDefine.Element>();
							if (this.fireResistBase > checkValue)
							{
								weakElementList.Add(ExcelDefine.Element.Fire);
							}
							if (this.waterResistBase > checkValue)
							{
								weakElementList.Add(ExcelDefine.Element.Water);
							}
							if (this.windResistBase > checkValue)
							{
								weakElementList.Add(ExcelDefine.Element.Wind);
							}
							if (this.earthResistBase > checkValue)
							{
								weakElementList.Add(ExcelDefine.Element.Earth);
							}
							if (this.thunderResistBase > checkValue)
							{
								weakElementList.Add(ExcelDefine.Element.Thunder);
							}
							if (this.holyResistBase > checkValue)
							{
								weakElementList.Add(ExcelDefine.Element.Holy);
							}
							if (this.darkResistBase > checkValue)
							{
								weakElementList.Add(ExcelDefine.Element.Dark);
							}
							if (this.chronoResistBase > checkValue)
							{
								weakElementList.Add(ExcelDefine.Element.Chrono);
							}
							// The chosen element's name is written into the debuff's own second
							// parameter, in place, and GetDebuffParamEnchantWeak later parses it
							// back. If no element qualifies, None is written and
							// CalculateStatusCore matches no element.
							buffDebuffParam.m_paramsList[enchantWeakIndex][1] = ((!weakElementList.IsNullOrEmpty<ExcelDefine.Element>()) ? weakElementList.GetRandom<ExcelDefine.Element>() : ExcelDefine.Element.None).ToString();
						}
					}
					// Only these types change table values, so only they trigger a recalculation.
					// Effects such as NoGuardStance or ChangeChicken are read live by the getters.
					if (buffDebuffParam.IsBuffType(ExcelDefine.Buff.UpStatus) || buffDebuffParam.IsBuffType(ExcelDefine.Buff.LvUp) || buffDebuffParam.IsDebuffType(ExcelDefine.Debuff.DownStatus) || buffDebuffParam.IsDebuffType(ExcelDefine.Debuff.LvDown) || buffDebuffParam.IsDebuffType(ExcelDefine.Debuff.EnchantWeak))
					{
						this.CalculateAllStatus(false);
					}
					// A Sync change alters what GetSyncStatusValue returns for the others, so
					// every character whose player or enemy flag matches this one's is
					// recalculated, this character included.
					if (buffDebuffParam.IsBuffType(ExcelDefine.Buff.Sync))
					{
						for (int i = 0; i < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++)
						{
							BattleCharacter battleCharacter = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
							if (battleCharacter.isPlayer == this.isPlayer || battleCharacter.isEnemy == this.isEnemy)
							{
								battleCharacter.charaStatus.CalculateAllStatus(false);
							}
						}
					}
				}
				return isAdded;
			}
			return false;
		}

		/// <summary>
		/// The buff and debuff queries below delegate to the backing parameter and answer false or
		/// null when there is none.
		/// </summary>
		public bool IsBuff(string buffId)
		{
			return this.statusParam != null && this.statusParam.IsBuff(buffId);
		}

		public bool IsDebuff(string debuffId)
		{
			return this.statusParam != null && this.statusParam.IsDebuff(debuffId);
		}

		public bool IsBuffType(ExcelDefine.Buff buffType)
		{
			return this.statusParam != null && this.statusParam.IsBuffType(buffType);
		}

		public bool IsDebuffType(ExcelDefine.Debuff debuffType)
		{
			return this.statusParam != null && this.statusParam.IsDebuffType(debuffType);
		}

		public bool IsAnyBuff()
		{
			return this.statusParam != null && this.statusParam.IsAnyBuff();
		}

		public bool IsAnyDebuff()
		{
			return this.statusParam != null && this.statusParam.IsAnyDebuff();
		}

		public bool IsPassiveBuffDebuff(string passiveId, string buffDebuffId)
		{
			return this.statusParam != null && this.statusParam.IsPassiveBuffDebuff(passiveId, buffDebuffId);
		}

		public BuffDebuffParameter GetBuff(string buffId)
		{
			if (this.statusParam != null)
			{
				return this.statusParam.GetBuff(buffId);
			}
			return null;
		}

		public BuffDebuffParameter GetDebuff(string debuffId)
		{
			if (this.statusParam != null)
			{
				return this.statusParam.GetDebuff(debuffId);
			}
			return null;
		}

		public List<BuffDebuffParameter> GetBuffList(ExcelDefine.Buff buffType)
		{
			if (this.statusParam != null)
			{
				return this.statusParam.GetBuffList(buffType);
			}
			return null;
		}

		public List<BuffDebuffParameter> GetDebuffList(ExcelDefine.Debuff debuffType)
		{
			if (this.statusParam != null)
			{
				return this.statusParam.GetDebuffList(debuffType);
			}
			return null;
		}

		/// <summary>
		/// Removes the buff only when its passive flag equals isPassive, so a passive buff is left
		/// alone unless isPassive is true. Its types are read before removal so the matching
		/// recalculation can follow, including the side-wide one for Sync.
		/// </summary>
		public void RemoveBuff(string buffId, bool isPassive = false)
		{
			if (this.statusParam != null)
			{
				BuffDebuffParameter buff = this.GetBuff(buffId);
				if (buff != null && buff.isPassive == isPassive)
				{
					bool isStatusBuff = buff.IsBuffType(ExcelDefine.Buff.UpStatus) || buff.IsBuffType(ExcelDefine.Buff.LvUp);
					bool isSyncBuff = buff.IsBuffType(ExcelDefine.Buff.Sync);
					this.statusParam.RemoveBuff(buffId);
					if (isStatusBuff)
					{
						this.CalculateAllStatus(false);
					}
					if (isSyncBuff)
					{
						for (int i = 0; i < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++)
						{
							BattleCharacter battleCharacter = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
							if (battleCharacter.isPlayer == this.isPlayer || battleCharacter.isEnemy == this.isEnemy)
							{
								battleCharacter.charaStatus.CalculateAllStatus(false);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same passive rule as RemoveBuff. DownStatus, LvDown and EnchantWeak debuffs trigger a
		/// recalculation of this character only.
		/// </summary>
		public void RemoveDebuff(string debuffId, bool isPassive = false)
		{
			if (this.statusParam != null)
			{
				BuffDebuffParameter debuff = this.GetDebuff(debuffId);
				if (debuff != null && debuff.isPassive == isPassive)
				{
					bool isStatusDebuff = (debuff.IsDebuffType(ExcelDefine.Debuff.DownStatus) || debuff.IsDebuffType(ExcelDefine.Debuff.LvDown)) || debuff.IsDebuffType(ExcelDefine.Debuff.EnchantWeak);
					this.statusParam.RemoveDebuff(debuffId);
					if (isStatusDebuff)
					{
						this.CalculateAllStatus(false);
					}
				}
			}
		}

		/// <summary>
		/// Recalculates unconditionally after the bulk removal, even when nothing was removed.
		/// </summary>
		public void RemoveAllBuff(bool removePassive, bool ignoreRemoveEnableFlag)
		{
			if (this.statusParam != null)
			{
				this.statusParam.RemoveAllBuff(removePassive, ignoreRemoveEnableFlag);
				this.CalculateAllStatus(false);
			}
		}

		public void RemoveAllDebuff(bool removePassive, bool ignoreRemoveEnableFlag)
		{
			if (this.statusParam != null)
			{
				this.statusParam.RemoveAllDebuff(removePassive, ignoreRemoveEnableFlag);
				this.CalculateAllStatus(false);
			}
		}

		/// <summary>
		/// Checks first whether any entry has this passive type, so nothing is removed and no
		/// recalculation happens when none matches.
		/// </summary>
		public void RemovePassiveBuffDebuff(PassiveType passiveType)
		{
			if (this.statusParam != null)
			{
				List<BuffDebuffParameter> buffDebuffList = this.statusParam.buffDebuffParamList;
				if (!buffDebuffList.IsNullOrEmpty<BuffDebuffParameter>() && buffDebuffList.FindIndex((BuffDebuffParameter x) => x.m_passiveType == passiveType) >= 0)
				{
					this.statusParam.RemovePassiveBuffDebuff(passiveType);
					this.CalculateAllStatus(false);
				}
			}
		}

		/// <summary>
		/// Skips both the removal and the recalculation when the list is null or empty.
		/// </summary>
		public void RemoveAllBuffDebuff()
		{
			if (this.statusParam != null)
			{
				List<BuffDebuffParameter> buffDebuffList = this.statusParam.buffDebuffParamList;
				if (!buffDebuffList.IsNullOrEmpty<BuffDebuffParameter>())
				{
					this.statusParam.RemoveAllBuffDebuff();
					this.CalculateAllStatus(false);
				}
			}
		}

		/// <summary>
		/// Maps a debuff resistance kind to its computed value. Unlisted kinds give 0.
		/// </summary>
		public int GetDebuffResist(ExcelDefine.DebuffResist debuffResist)
		{
			switch (debuffResist)
			{
			case ExcelDefine.DebuffResist.Slip:
				return this.slipResist;
			case ExcelDefine.DebuffResist.Confu:
				return this.confuResist;
			case ExcelDefine.DebuffResist.TimeCtrl:
				return this.timeCtrlResist;
			case ExcelDefine.DebuffResist.Palsy:
				return this.palsyResist;
			case ExcelDefine.DebuffResist.Stone:
				return this.stoneResist;
			case ExcelDefine.DebuffResist.Fear:
				return this.fearResist;
			case ExcelDefine.DebuffResist.Sealed:
				return this.sealedResist;
			case ExcelDefine.DebuffResist.Chicken:
				return this.chickenResist;
			}
			return 0;
		}

		/// <summary>
		/// True when any SlowAtbp debuff has a negative remove time value and the first parameter
		/// of its SlowAtbp entry is 100 or more.
		/// </summary>
		public bool IsGameoverDebuff()
		{
			if (!this.IsDebuffType(ExcelDefine.Debuff.SlowAtbp))
			{
				return false;
			}
			List<BuffDebuffParameter> debuffList = this.GetDebuffList(ExcelDefine.Debuff.SlowAtbp);
			return !debuffList.IsNullOrEmpty<BuffDebuffParameter>() && debuffList.FindIndex((BuffDebuffParameter x) => x.m_removeTimeValue < 0 && x.m_paramsList[x.m_debuffTypeList.FindIndex((ExcelDefine.Debuff y) => y == ExcelDefine.Debuff.SlowAtbp)][0].ToInt() >= 100) >= 0;
		}

		/// <summary>
		/// Collects the parameter array of every entry of the given type across all matching buffs,
		/// in list order. A buff that lists the type twice contributes twice. The arrays are the
		/// buffs' own, not copies, and the result is null when none match.
		/// </summary>
		public List<string[]> GetBuffParamsList(ExcelDefine.Buff buffType)
		{
			List<string[]> paramsList = null;
			List<BuffDebuffParameter> buffList = this.GetBuffList(buffType);
			if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = 0; i < buffList.Count; i++)
				{
					BuffDebuffParameter buffDebuffParameter = buffList[i];
					for (int j = 0; j < buffDebuffParameter.m_buffTypeList.Count; j++)
					{
						if (buffDebuffParameter.m_buffTypeList[j] == buffType)
						{
							paramsList = paramsList.SafeAdd(buffDebuffParameter.m_paramsList[j], 64);
						}
					}
				}
			}
			return paramsList;
		}

		/// <summary>
		/// Debuff counterpart of GetBuffParamsList, with the same order, sharing of arrays and null
		/// result.
		/// </summary>
		public List<string[]> GetDebuffParamsList(ExcelDefine.Debuff debuffType)
		{
			List<string[]> paramsList = null;
			List<BuffDebuffParameter> debuffList = this.GetDebuffList(debuffType);
			if (!debuffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = 0; i < debuffList.Count; i++)
				{
					BuffDebuffParameter buffDebuffParameter = debuffList[i];
					for (int j = 0; j < buffDebuffParameter.m_debuffTypeList.Count; j++)
					{
						if (buffDebuffParameter.m_debuffTypeList[j] == debuffType)
						{
							paramsList = paramsList.SafeAdd(buffDebuffParameter.m_paramsList[j], 64);
						}
					}
				}
			}
			return paramsList;
		}

		/// <summary>
		/// Takes the id from the last buff in the returned list. The three methods below read the
		/// last entry the same way.
		/// </summary>
		public string GetLastBuffId(ExcelDefine.Buff buffType)
		{
			List<BuffDebuffParameter> buffList = this.GetBuffList(buffType);
			if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				return buffList[buffList.Count - 1].m_id;
			}
			return null;
		}

		public string GetLastDebuffId(ExcelDefine.Debuff debuffType)
		{
			List<BuffDebuffParameter> debuffList = this.GetDebuffList(debuffType);
			if (!debuffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				return debuffList[debuffList.Count - 1].m_id;
			}
			return null;
		}

		public string GetLastBuffPlayEffectId(ExcelDefine.Buff buffType)
		{
			List<BuffDebuffParameter> buffList = this.GetBuffList(buffType);
			if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				return buffList[buffList.Count - 1].m_playEffectId;
			}
			return null;
		}

		public string GetLastDebuffPlayEffectId(ExcelDefine.Debuff debuffType)
		{
			List<BuffDebuffParameter> debuffList = this.GetDebuffList(debuffType);
			if (!debuffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				return debuffList[debuffList.Count - 1].m_playEffectId;
			}
			return null;
		}

		/// <summary>
		/// Scans buffs from the end of the list and returns the first entry of the given type
		/// inside the first buff that has one. Most of the single-value getters below rely on this,
		/// so only one buff's parameters count when several are stacked.
		/// </summary>
		private string[] GetLastBuffParams(ExcelDefine.Buff buffType)
		{
			List<BuffDebuffParameter> buffList = this.GetBuffList(buffType);
			if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = buffList.Count - 1; i >= 0; i--)
				{
					BuffDebuffParameter buffDebuffParameter = buffList[i];
					for (int j = 0; j < buffDebuffParameter.m_buffTypeList.Count; j++)
					{
						if (buffDebuffParameter.m_buffTypeList[j] == buffType)
						{
							return buffDebuffParameter.m_paramsList[j];
						}
					}
				}
			}
			return null;
		}

		private string[] GetLastDebuffParams(ExcelDefine.Debuff debuffType)
		{
			List<BuffDebuffParameter> debuffList = this.GetDebuffList(debuffType);
			if (!debuffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = debuffList.Count - 1; i >= 0; i--)
				{
					BuffDebuffParameter buffDebuffParameter = debuffList[i];
					for (int j = 0; j < buffDebuffParameter.m_debuffTypeList.Count; j++)
					{
						if (buffDebuffParameter.m_debuffTypeList[j] == debuffType)
						{
							return buffDebuffParameter.m_paramsList[j];
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Sums every modifier entry aimed at targetStatusParam onto originalValue. Add adds its
		/// value, and Mult adds originalValue times value/100. Mult always uses the starting value,
		/// so two +10% modifiers on 200 give 240, not 242. For the two speeds, MP cost, energy cost
		/// and debuff remove time, the sign is reversed, so Up lowers the number.
		/// </summary>
		public float GetUpAndDownStatusParam(ExcelDefine.StatusParam targetStatusParam, float originalValue, bool selfCall = false)
		{
			List<StatusUpDownParameter> upDownParamList = this.statusUpDownParamList;
			// An empty list still goes on to the PowerUp rates below.
			if ((targetStatusParam == ExcelDefine.StatusParam.None || upDownParamList == null))
			{
				return originalValue;
			}
			float resultValue = originalValue;
			for (int i = 0; i < upDownParamList.Count; i++)
			{
				StatusUpDownParameter statusUpDownParameter = upDownParamList[i];
				if (statusUpDownParameter.m_targetStatus == targetStatusParam)
				{
					if (statusUpDownParameter.m_statusType == StatusUpDownParameter.StatusType.Up)
					{
						// Outside a nested call, a modifier that comes from neither food nor
						// equipment is first scaled by the StatusUp modifiers. An Up Add 20 with a
						// StatusUp Mult of 50 becomes 20 + 10 = 30 before it is applied. The
						// nested call passes selfCall true, so the scaling goes only one level
						// deep.
						float calcValue = statusUpDownParameter.m_calcValue;
						if (!selfCall)
						{
							if (!statusUpDownParameter.m_isFood)
							{
								if (!statusUpDownParameter.m_isEquip)
								{
									// The StatusUp modifiers themselves are not scaled by
									// StatusUp.
									if (targetStatusParam != ExcelDefine.StatusParam.StatusUp)
									{
										calcValue = this.GetUpAndDownStatusParam(ExcelDefine.StatusParam.StatusUp, calcValue, true);
									}
								}
							}
						}
						switch (statusUpDownParameter.m_calcType)
						{
						case ExcelDefine.StatusCalc.Add:
							if (targetStatusParam == ExcelDefine.StatusParam.AtbpSpeed || targetStatusParam == ExcelDefine.StatusParam.SpSpeed || targetStatusParam == ExcelDefine.StatusParam.CostMp || targetStatusParam == ExcelDefine.StatusParam.CostEn || targetStatusParam == ExcelDefine.StatusParam.DebuffRemoveTime)
							{
								resultValue -= calcValue;
							}
							else
							{
								resultValue += calcValue;
							}
							break;
						case ExcelDefine.StatusCalc.Mult:
							if (targetStatusParam == ExcelDefine.StatusParam.AtbpSpeed || targetStatusParam == ExcelDefine.StatusParam.SpSpeed || targetStatusParam == ExcelDefine.StatusParam.CostMp || targetStatusParam == ExcelDefine.StatusParam.CostEn || targetStatusParam == ExcelDefine.StatusParam.DebuffRemoveTime)
							{
								resultValue -= originalValue * (calcValue / 100f);
							}
							else
							{
								resultValue += originalValue * (calcValue / 100f);
							}
							break;
						}
					}
					else
					{
						if (statusUpDownParameter.m_statusType == StatusUpDownParameter.StatusType.Down)
						{
							// Down modifiers are scaled by StatusDown the same way, and StatusDown
							// entries are not scaled by themselves.
							float calcValue = statusUpDownParameter.m_calcValue;
							if (!selfCall)
							{
								if (!statusUpDownParameter.m_isFood)
								{
									if (!statusUpDownParameter.m_isEquip)
									{
										if (targetStatusParam != ExcelDefine.StatusParam.StatusDown)
										{
											calcValue = this.GetUpAndDownStatusParam(ExcelDefine.StatusParam.StatusDown, calcValue, true);
										}
									}
								}
							}
							switch (statusUpDownParameter.m_calcType)
							{
							case ExcelDefine.StatusCalc.Add:
								if (targetStatusParam == ExcelDefine.StatusParam.AtbpSpeed || targetStatusParam == ExcelDefine.StatusParam.SpSpeed || targetStatusParam == ExcelDefine.StatusParam.CostMp || targetStatusParam == ExcelDefine.StatusParam.CostEn || targetStatusParam == ExcelDefine.StatusParam.DebuffRemoveTime)
								{
									resultValue += calcValue;
								}
								else
								{
									resultValue -= calcValue;
								}
								break;
							case ExcelDefine.StatusCalc.Mult:
								if (targetStatusParam == ExcelDefine.StatusParam.AtbpSpeed || targetStatusParam == ExcelDefine.StatusParam.SpSpeed || targetStatusParam == ExcelDefine.StatusParam.CostMp || targetStatusParam == ExcelDefine.StatusParam.CostEn || targetStatusParam == ExcelDefine.StatusParam.DebuffRemoveTime)
								{
									resultValue += originalValue * (calcValue / 100f);
								}
								else
								{
									resultValue -= originalValue * (calcValue / 100f);
								}
								break;
							}
						}
					}
				}
			}
			// With the PowerUp buff, the four attack and defence stats gain originalValue times
			// the master rate minus originalValue. A rate of 1.5 on 200 adds 100. This is applied
			// after the modifier loop and is based on the starting value, not on the running
			// result.
			if (targetStatusParam == ExcelDefine.StatusParam.PhysicalAtk || targetStatusParam == ExcelDefine.StatusParam.MagicalAtk || targetStatusParam == ExcelDefine.StatusParam.PhysicalDef || targetStatusParam == ExcelDefine.StatusParam.MagicalDef)
			{
				if (this.IsBuffType(ExcelDefine.Buff.PowerUp))
				{
					MstOriginalCommand0302Data.Param originalCommand0302Data = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0302Data();
					if (originalCommand0302Data != null)
					{
						if (targetStatusParam == ExcelDefine.StatusParam.PhysicalAtk)
						{
							resultValue += originalValue * originalCommand0302Data.m_powUpPhysicAtkRate - originalValue;
						}
						else if (targetStatusParam == ExcelDefine.StatusParam.MagicalAtk)
						{
							resultValue += originalValue * originalCommand0302Data.m_powUpMagicAtkRate - originalValue;
						}
						else if (targetStatusParam == ExcelDefine.StatusParam.PhysicalDef)
						{
							resultValue += originalValue * originalCommand0302Data.m_powUpPhysicDefRate - originalValue;
						}
						else if (targetStatusParam == ExcelDefine.StatusParam.MagicalDef)
						{
							resultValue += originalValue * originalCommand0302Data.m_powUpMagicDefRate - originalValue;
						}
					}
				}
			}
			return resultValue;
		}

		/// <summary>
		/// Adds the first parameter of every LvUp entry, subtracts every LvDown entry, and clamps
		/// to 1..99. Level 50 with +5 and -20 gives 35.
		/// </summary>
		public int GetUpAndDownLv()
		{
			int upAndDownLv = this.level;
			if (this.IsBuffType(ExcelDefine.Buff.LvUp))
			{
				List<string[]> buffParamsList = this.GetBuffParamsList(ExcelDefine.Buff.LvUp);
				if (!buffParamsList.IsNullOrEmpty<string[]>())
				{
					for (int i = 0; i < buffParamsList.Count; i++)
					{
						int upLv = buffParamsList[i][0].ToInt();
						upAndDownLv += upLv;
					}
				}
			}
			if (this.IsDebuffType(ExcelDefine.Debuff.LvDown))
			{
				List<string[]> debuffParamsList = this.GetDebuffParamsList(ExcelDefine.Debuff.LvDown);
				if (!debuffParamsList.IsNullOrEmpty<string[]>())
				{
					for (int j = 0; j < debuffParamsList.Count; j++)
					{
						int downLv = debuffParamsList[j][0].ToInt();
						upAndDownLv -= downLv;
					}
				}
			}
			upAndDownLv = Mathf.Clamp(upAndDownLv, 1, 99);
			return upAndDownLv;
		}

		/// <summary>
		/// Shifts the seven core stats by the difference between the stat at the shifted level and
		/// at the current level. It returns the value unchanged when the list of buffs and debuffs
		/// is null or empty or when the shifted level equals the current one. A player at level 40
		/// shifted to 45, whose growth table lists attack 300 and 340, gains 40.
		/// </summary>
		public int GetUpAndDownLvParam(ExcelDefine.StatusParam targetStatusParam, int originalValue)
		{
			if (!this.buffDebuffParamList.IsNullOrEmpty<BuffDebuffParameter>() && (targetStatusParam == ExcelDefine.StatusParam.MaxHp || targetStatusParam == ExcelDefine.StatusParam.MaxMp || targetStatusParam == ExcelDefine.StatusParam.PhysicalAtk || targetStatusParam == ExcelDefine.StatusParam.MagicalAtk || targetStatusParam == ExcelDefine.StatusParam.PhysicalDef || targetStatusParam == ExcelDefine.StatusParam.MagicalDef || targetStatusParam == ExcelDefine.StatusParam.HealPow))
			{
				int upAndDownLv = this.GetUpAndDownLv();
				if (upAndDownLv == this.level)
				{
					return originalValue;
				}
				int deltaValue = 0;
				// Non-machinery players use the player growth table. A machinery player also uses
				// it for MaxMp, so only its other stats come from the machinery table.
				if (this.isPlayer && (!this.m_battleChara.isMachinery || targetStatusParam == ExcelDefine.StatusParam.MaxMp))
				{
					List<MstPlayerGrowthData.Param> playerGrowthData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerGrowthData(this.characterId);
					// The table is indexed by level minus 1 and must have exactly 99 rows,
					// matching the 1..99 clamp in GetUpAndDownLv. Otherwise no shift is applied.
					if (playerGrowthData.IsNullOrEmpty<MstPlayerGrowthData.Param>() || playerGrowthData.Count != 99)
					{
						return originalValue;
					}
					MstPlayerGrowthData.Param nowGrowth = playerGrowthData[this.level - 1];
					MstPlayerGrowthData.Param upAndDownGrowth = playerGrowthData[upAndDownLv - 1];
					switch (targetStatusParam)
					{
					case ExcelDefine.StatusParam.MaxHp:
						deltaValue = upAndDownGrowth.m_maxHP - nowGrowth.m_maxHP;
						break;
					case ExcelDefine.StatusParam.MaxMp:
						deltaValue = upAndDownGrowth.m_maxMP - nowGrowth.m_maxMP;
						break;
					case ExcelDefine.StatusParam.PhysicalAtk:
						deltaValue = upAndDownGrowth.m_physicalAttack - nowGrowth.m_physicalAttack;
						break;
					case ExcelDefine.StatusParam.MagicalAtk:
						deltaValue = upAndDownGrowth.m_magicalAttack - nowGrowth.m_magicalAttack;
						break;
					case ExcelDefine.StatusParam.PhysicalDef:
						deltaValue = upAndDownGrowth.m_physicalDefence - nowGrowth.m_physicalDefence;
						break;
					case ExcelDefine.StatusParam.MagicalDef:
						deltaValue = upAndDownGrowth.m_magicalDefence - nowGrowth.m_magicalDefence;
						break;
					case ExcelDefine.StatusParam.HealPow:
						deltaValue = upAndDownGrowth.m_recovery - nowGrowth.m_recovery;
						break;
					}
				}
				else if (this.isPlayer && this.m_battleChara.isMachinery)
				{
					List<MstMachineryGrowthData.Param> machineryGrowthData = SingletonMonoBehaviour<MasterDataManager>.instance.GetMachineryGrowthData(this.characterId);
					if (machineryGrowthData.IsNullOrEmpty<MstMachineryGrowthData.Param>() || machineryGrowthData.Count != 99)
					{
						return originalValue;
					}
					MstMachineryGrowthData.Param nowGrowth = machineryGrowthData[this.level - 1];
					MstMachineryGrowthData.Param upAndDownGrowth = machineryGrowthData[upAndDownLv - 1];
					switch (targetStatusParam)
					{
					case ExcelDefine.StatusParam.MaxHp:
						deltaValue = upAndDownGrowth.m_maxHP - nowGrowth.m_maxHP;
						break;
					case ExcelDefine.StatusParam.MaxMp:
						break;
					case ExcelDefine.StatusParam.PhysicalAtk:
						deltaValue = upAndDownGrowth.m_physicalAttack - nowGrowth.m_physicalAttack;
						break;
					case ExcelDefine.StatusParam.MagicalAtk:
						deltaValue = upAndDownGrowth.m_magicalAttack - nowGrowth.m_magicalAttack;
						break;
					case ExcelDefine.StatusParam.PhysicalDef:
						deltaValue = upAndDownGrowth.m_physicalDefence - nowGrowth.m_physicalDefence;
						break;
					case ExcelDefine.StatusParam.MagicalDef:
						deltaValue = upAndDownGrowth.m_magicalDefence - nowGrowth.m_magicalDefence;
						break;
					case ExcelDefine.StatusParam.HealPow:
						deltaValue = upAndDownGrowth.m_recovery - nowGrowth.m_recovery;
						break;
					}
				}
				else if (this.isEnemy)
				{
					// For enemies the scratch parameter is set to this enemy's id at the shifted
					// level, and the difference from the real enemy parameter gives the shift.
					this.m_enemyParamLvChange.characterId = this.characterId;
					this.m_enemyParamLvChange.SetLevel(upAndDownLv, false);
					switch (targetStatusParam)
					{
					case ExcelDefine.StatusParam.MaxHp:
						deltaValue = this.m_enemyParamLvChange.maxHitPoint - this.m_enemyParam.maxHitPoint;
						break;
					case ExcelDefine.StatusParam.MaxMp:
						deltaValue = this.m_enemyParamLvChange.maxMagicPoint - this.m_enemyParam.maxMagicPoint;
						break;
					case ExcelDefine.StatusParam.PhysicalAtk:
						deltaValue = this.m_enemyParamLvChange.physicalAttack - this.m_enemyParam.physicalAttack;
						break;
					case ExcelDefine.StatusParam.MagicalAtk:
						deltaValue = this.m_enemyParamLvChange.magicalAttack - this.m_enemyParam.magicalAttack;
						break;
					case ExcelDefine.StatusParam.PhysicalDef:
						deltaValue = this.m_enemyParamLvChange.physicalDefence - this.m_enemyParam.physicalDefence;
						break;
					case ExcelDefine.StatusParam.MagicalDef:
						deltaValue = this.m_enemyParamLvChange.magicalDefence - this.m_enemyParam.magicalDefence;
						break;
					case ExcelDefine.StatusParam.HealPow:
						deltaValue = this.m_enemyParamLvChange.recovery - this.m_enemyParam.recovery;
						break;
					}
				}
				return originalValue + deltaValue;
			}
			return originalValue;
		}

		/// <summary>
		/// Maps the target's enemy category to its PowTo stat and returns only the change the
		/// modifiers make. Power 1000 with a PowToBeast Up Mult of 20 against a beast returns 200.
		/// An unmapped category stays at None, for which GetUpAndDownStatusParam returns the input,
		/// so the result is 0.
		/// </summary>
		public float GetUpAndDownPowerToEnemyCategoryAddValue(ExcelDefine.EnemyCategory toEnemyCategory, float orgPower)
		{
			ExcelDefine.StatusParam targetStatusParam = ExcelDefine.StatusParam.None;
			switch (toEnemyCategory)
			{
			case ExcelDefine.EnemyCategory.Beast:
				targetStatusParam = ExcelDefine.StatusParam.PowToBeast;
				break;
			case ExcelDefine.EnemyCategory.Bird:
				targetStatusParam = ExcelDefine.StatusParam.PowToBird;
				break;
			case ExcelDefine.EnemyCategory.Insect:
				targetStatusParam = ExcelDefine.StatusParam.PowToInsect;
				break;
			case ExcelDefine.EnemyCategory.Human:
				targetStatusParam = ExcelDefine.StatusParam.PowToHuman;
				break;
			case ExcelDefine.EnemyCategory.Demi:
				targetStatusParam = ExcelDefine.StatusParam.PowToDemi;
				break;
			case ExcelDefine.EnemyCategory.Monster:
				targetStatusParam = ExcelDefine.StatusParam.PowToMonster;
				break;
			case ExcelDefine.EnemyCategory.Plant:
				targetStatusParam = ExcelDefine.StatusParam.PowToPlant;
				break;
			case ExcelDefine.EnemyCategory.Material:
				targetStatusParam = ExcelDefine.StatusParam.PowToMaterial;
				break;
			case ExcelDefine.EnemyCategory.Relic:
				targetStatusParam = ExcelDefine.StatusParam.PowToRelic;
				break;
			case ExcelDefine.EnemyCategory.Mecha:
				targetStatusParam = ExcelDefine.StatusParam.PowToMecha;
				break;
			}
			return this.GetUpAndDownStatusParam(targetStatusParam, orgPower, false) - orgPower;
		}

		/// <summary>
		/// Scans Reraise buffs from the end and uses the first entry with a non-empty parameter
		/// array: its first parameter is the heal ratio and the buff's play effect id is returned
		/// alongside. Returns false with 0 and null when none is found.
		/// </summary>
		public bool GetBuffParamReraise(out int healHpRatio, out string playEffectId)
		{
			healHpRatio = 0;
			playEffectId = null;
			if (this.IsBuffType(ExcelDefine.Buff.Reraise))
			{
				List<BuffDebuffParameter> buffList = this.GetBuffList(ExcelDefine.Buff.Reraise);
				if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
				{
					for (int i = buffList.Count - 1; i >= 0; i--)
					{
						BuffDebuffParameter buffDebuffParameter = buffList[i];
						for (int j = 0; j < buffDebuffParameter.m_buffTypeList.Count; j++)
						{
							if (buffDebuffParameter.m_buffTypeList[j] == ExcelDefine.Buff.Reraise)
							{
								string[] buffParams = buffDebuffParameter.m_paramsList[j];
								if (!buffParams.IsNullOrEmpty<string>())
								{
									healHpRatio = buffParams[0].ToInt();
									playEffectId = buffDebuffParameter.m_playEffectId;
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Uses only the last Endure buff's first parameter as the HP to keep.
		/// </summary>
		public bool GetBuffParamEndure(out int remainHp)
		{
			remainHp = 0;
			if (!this.IsBuffType(ExcelDefine.Buff.Endure))
			{
				return false;
			}
			string[] lastBuffParams = this.GetLastBuffParams(ExcelDefine.Buff.Endure);
			if (!lastBuffParams.IsNullOrEmpty<string>())
			{
				remainHp = lastBuffParams[0].ToInt();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds the first parameter of every DrainElement entry, so two buffs of 10 and 15 give 25.
		/// The result is true only if at least one entry had a non-empty parameter array.
		/// </summary>
		public bool GetBuffParamDrainElement(out int drainRatio)
		{
			drainRatio = 0;
			if (!this.IsBuffType(ExcelDefine.Buff.DrainElement))
			{
				return false;
			}
			bool result = false;
			List<string[]> buffParamsList = this.GetBuffParamsList(ExcelDefine.Buff.DrainElement);
			if (!buffParamsList.IsNullOrEmpty<string[]>())
			{
				for (int i = 0; i < buffParamsList.Count; i++)
				{
					if (!buffParamsList[i].IsNullOrEmpty<string>())
					{
						drainRatio += buffParamsList[i][0].ToInt();
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Same summing as GetBuffParamDrainElement, applied to DamageToHeal entries.
		/// </summary>
		public bool GetBuffParamDamageToHeal(out int drainRatio)
		{
			drainRatio = 0;
			if (!this.IsBuffType(ExcelDefine.Buff.DamageToHeal))
			{
				return false;
			}
			bool result = false;
			List<string[]> buffParamsList = this.GetBuffParamsList(ExcelDefine.Buff.DamageToHeal);
			if (!buffParamsList.IsNullOrEmpty<string[]>())
			{
				for (int i = 0; i < buffParamsList.Count; i++)
				{
					if (!buffParamsList[i].IsNullOrEmpty<string>())
					{
						drainRatio += buffParamsList[i][0].ToInt();
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Adds the hit count, power ratio and power limit across all HitNumUp entries. Each
		/// non-empty entry must hold at least three parameters.
		/// </summary>
		public bool GetBuffParamHitNumUp(out int upHitNum, out int powRatio, out int limitPow)
		{
			upHitNum = 0;
			powRatio = 0;
			limitPow = 0;
			if (!this.IsBuffType(ExcelDefine.Buff.HitNumUp))
			{
				return false;
			}
			bool result = false;
			List<string[]> buffParamsList = this.GetBuffParamsList(ExcelDefine.Buff.HitNumUp);
			if (!buffParamsList.IsNullOrEmpty<string[]>())
			{
				for (int i = 0; i < buffParamsList.Count; i++)
				{
					if (!buffParamsList[i].IsNullOrEmpty<string>())
					{
						upHitNum += buffParamsList[i][0].ToInt();
						powRatio += buffParamsList[i][1].ToInt();
						limitPow += buffParamsList[i][2].ToInt();
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Adds the first parameter of every CriticalPowUp entry.
		/// </summary>
		public bool GetBuffParamCriticalPowUp(out int powUpValue)
		{
			powUpValue = 0;
			if (!this.IsBuffType(ExcelDefine.Buff.CriticalPowUp))
			{
				return false;
			}
			bool result = false;
			List<string[]> buffParamsList = this.GetBuffParamsList(ExcelDefine.Buff.CriticalPowUp);
			if (!buffParamsList.IsNullOrEmpty<string[]>())
			{
				for (int i = 0; i < buffParamsList.Count; i++)
				{
					if (!buffParamsList[i].IsNullOrEmpty<string>())
					{
						powUpValue += buffParamsList[i][0].ToInt();
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Adds the first parameter of every WeakPowUp entry.
		/// </summary>
		public bool GetBuffParamWeakPowUp(out int powUpValue)
		{
			powUpValue = 0;
			if (!this.IsBuffType(ExcelDefine.Buff.WeakPowUp))
			{
				return false;
			}
			bool result = false;
			List<string[]> buffParamsList = this.GetBuffParamsList(ExcelDefine.Buff.WeakPowUp);
			if (!buffParamsList.IsNullOrEmpty<string[]>())
			{
				for (int i = 0; i < buffParamsList.Count; i++)
				{
					if (!buffParamsList[i].IsNullOrEmpty<string>())
					{
						powUpValue += buffParamsList[i][0].ToInt();
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Scans every battle character on the same side that holds Sync, including this one, and
		/// keeps the base and extended values of the one with the greatest extended value, so the
		/// pair always comes from one character. If A has extended 300 and base 250 and B has 280
		/// and 270, the result is 250 or 300. Ties keep the earlier character. The search starts at
		/// 0 with a strict comparison, so if no extended value is above 0 both results are 0.
		/// </summary>
		private float GetSyncStatusValue(BattleCharacterStatus.SyncStatus syncStatus, bool getBaseValue)
		{
			float syncBaseValue = 0f;
			float syncExtendedValue = 0f;
			for (int i = 0; i < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++)
			{
				BattleCharacter battleCharacter = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
				if ((this.isPlayer && battleCharacter.isPlayer) || (this.isEnemy && battleCharacter.isEnemy))
				{
					if (battleCharacter.IsBuffType(ExcelDefine.Buff.Sync))
					{
						float baseValue = 0f;
						float extendedValue = 0f;
						if (syncStatus == BattleCharacterStatus.SyncStatus.PhysicalAttack)
						{
							baseValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.physicalAttack : battleCharacter.charaStatus.m_playerParam.physicalAttackBase);
							extendedValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.physicalAttack : battleCharacter.charaStatus.m_playerParam.physicalAttack);
						}
						else if (syncStatus == BattleCharacterStatus.SyncStatus.PhysicalDefence)
						{
							baseValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.physicalDefence : battleCharacter.charaStatus.m_playerParam.physicalDefenceBase);
							extendedValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.physicalDefence : battleCharacter.charaStatus.m_playerParam.physicalDefence);
						}
						else if (syncStatus == BattleCharacterStatus.SyncStatus.MagicalAttack)
						{
							baseValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.magicalAttack : battleCharacter.charaStatus.m_playerParam.magicalAttackBase);
							extendedValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.magicalAttack : battleCharacter.charaStatus.m_playerParam.magicalAttack);
						}
						else if (syncStatus == BattleCharacterStatus.SyncStatus.MagicalDefence)
						{
							baseValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.magicalDefence : battleCharacter.charaStatus.m_playerParam.magicalDefenceBase);
							extendedValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.magicalDefence : battleCharacter.charaStatus.m_playerParam.magicalDefence);
						}
						else if (syncStatus == BattleCharacterStatus.SyncStatus.Recovery)
						{
							baseValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.recovery : battleCharacter.charaStatus.m_playerParam.recoveryBase);
							extendedValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.recovery : battleCharacter.charaStatus.m_playerParam.recovery);
						}
						else if (syncStatus == BattleCharacterStatus.SyncStatus.Critical)
						{
							baseValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.masterBattleData.m_critical : battleCharacter.charaStatus.m_playerParam.criticalBase);
							extendedValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.masterBattleData.m_critical : battleCharacter.charaStatus.m_playerParam.critical);
						}
						else if (syncStatus == BattleCharacterStatus.SyncStatus.Avoid)
						{
							baseValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.masterBattleData.m_avoid : battleCharacter.charaStatus.m_playerParam.avoidBase);
							extendedValue = ((!battleCharacter.isPlayer) ? battleCharacter.charaStatus.m_enemyParam.masterBattleData.m_avoid : battleCharacter.charaStatus.m_playerParam.avoid);
						}
						if (extendedValue > syncExtendedValue)
						{
							syncBaseValue = baseValue;
							syncExtendedValue = extendedValue;
						}
					}
				}
			}
			return (!getBaseValue) ? syncExtendedValue : syncBaseValue;
		}

		/// <summary>
		/// Reflection parameters are trigger flags, ratio, ignore-element-resist flag and
		/// only-resisted-element flag. Buffs are scanned from the end, and the first whose trigger
		/// flags contain all bits of checkTrigger wins; Enum.HasFlag with a zero argument is always
		/// true. The ratio is clamped to 0..1000.
		/// </summary>
		public BuffDebuffParameter GetBuffParamReflection(ExcelDefine.BuffDebuffTrigger checkTrigger, out int reflectRatio, out bool ignoreElementResist, out bool onlyResistElement)
		{
			reflectRatio = 0;
			ignoreElementResist = false;
			onlyResistElement = false;
			if (!this.IsBuffType(ExcelDefine.Buff.Reflection))
			{
				return null;
			}
			List<BuffDebuffParameter> buffList = this.GetBuffList(ExcelDefine.Buff.Reflection);
			if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = buffList.Count - 1; i >= 0; i--)
				{
					BuffDebuffParameter buffDebuffParameter = buffList[i];
					for (int j = 0; j < buffDebuffParameter.m_buffTypeList.Count; j++)
					{
						if (buffDebuffParameter.m_buffTypeList[j] == ExcelDefine.Buff.Reflection)
						{
							string[] buffParams = buffDebuffParameter.m_paramsList[j];
							if (!buffParams.IsNullOrEmpty<string>())
							{
								ExcelDefine.BuffDebuffTrigger buffDebuffTrigger = buffParams[0].ToEnum<ExcelDefine.BuffDebuffTrigger>();
								if (buffDebuffTrigger.HasFlag(checkTrigger))
								{
									reflectRatio = Mathf.Clamp(buffParams[1].ToInt(), 0, 1000);
									ignoreElementResist = buffParams[2].ToBool();
									onlyResistElement = buffParams[3].ToBool();
									return buffDebuffParameter;
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first PerfectAvoid buff, scanning from the end, whose trigger flags include
		/// checkTrigger, or null.
		/// </summary>
		public BuffDebuffParameter GetBuffParamPerfectAvoid(ExcelDefine.BuffDebuffTrigger checkTrigger)
		{
			if (!this.IsBuffType(ExcelDefine.Buff.PerfectAvoid))
			{
				return null;
			}
			List<BuffDebuffParameter> buffList = this.GetBuffList(ExcelDefine.Buff.PerfectAvoid);
			if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = buffList.Count - 1; i >= 0; i--)
				{
					BuffDebuffParameter buffDebuffParameter = buffList[i];
					for (int j = 0; j < buffDebuffParameter.m_buffTypeList.Count; j++)
					{
						if (buffDebuffParameter.m_buffTypeList[j] == ExcelDefine.Buff.PerfectAvoid)
						{
							string[] buffParams = buffDebuffParameter.m_paramsList[j];
							if (!buffParams.IsNullOrEmpty<string>())
							{
								ExcelDefine.BuffDebuffTrigger buffDebuffTrigger = buffParams[0].ToEnum<ExcelDefine.BuffDebuffTrigger>();
								if (buffDebuffTrigger.HasFlag(checkTrigger))
								{
									return buffDebuffParameter;
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Same trigger matching as PerfectAvoid, for PerfectDefence buffs.
		/// </summary>
		public BuffDebuffParameter GetBuffParamPerfectDefence(ExcelDefine.BuffDebuffTrigger checkTrigger)
		{
			if (!this.IsBuffType(ExcelDefine.Buff.PerfectDefence))
			{
				return null;
			}
			List<BuffDebuffParameter> buffList = this.GetBuffList(ExcelDefine.Buff.PerfectDefence);
			if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = buffList.Count - 1; i >= 0; i--)
				{
					BuffDebuffParameter buffDebuffParameter = buffList[i];
					for (int j = 0; j < buffDebuffParameter.m_buffTypeList.Count; j++)
					{
						if (buffDebuffParameter.m_buffTypeList[j] == ExcelDefine.Buff.PerfectDefence)
						{
							string[] buffParams = buffDebuffParameter.m_paramsList[j];
							if (!buffParams.IsNullOrEmpty<string>())
							{
								ExcelDefine.BuffDebuffTrigger buffDebuffTrigger = buffParams[0].ToEnum<ExcelDefine.BuffDebuffTrigger>();
								if (buffDebuffTrigger.HasFlag(checkTrigger))
								{
									return buffDebuffParameter;
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Shield parameters are trigger, shield value and the id of a character the shield
		/// ignores. Only the first matching buff from the end is used.
		/// </summary>
		public BuffDebuffParameter GetBuffParamShield(ExcelDefine.BuffDebuffTrigger checkTrigger, out int shieldValue, out string ignoreShieldCharaId)
		{
			shieldValue = 0;
			ignoreShieldCharaId = null;
			if (!this.IsBuffType(ExcelDefine.Buff.Shield))
			{
				return null;
			}
			List<BuffDebuffParameter> buffList = this.GetBuffList(ExcelDefine.Buff.Shield);
			if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = buffList.Count - 1; i >= 0; i--)
				{
					BuffDebuffParameter buffDebuffParameter = buffList[i];
					for (int j = 0; j < buffDebuffParameter.m_buffTypeList.Count; j++)
					{
						if (buffDebuffParameter.m_buffTypeList[j] == ExcelDefine.Buff.Shield)
						{
							string[] buffParams = buffDebuffParameter.m_paramsList[j];
							if (!buffParams.IsNullOrEmpty<string>())
							{
								ExcelDefine.BuffDebuffTrigger buffDebuffTrigger = buffParams[0].ToEnum<ExcelDefine.BuffDebuffTrigger>();
								if (buffDebuffTrigger.HasFlag(checkTrigger))
								{
									shieldValue = buffParams[1].ToInt();
									ignoreShieldCharaId = buffParams[2];
									return buffDebuffParameter;
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike the other trigger lookups, this one collects every matching DamageCut buff and
		/// adds their cut ratios without clamping, so 20 and 30 give 50. The list is null when none
		/// match.
		/// </summary>
		public List<BuffDebuffParameter> GetBuffParamDamageCut(ExcelDefine.BuffDebuffTrigger checkTrigger, out int cutRatio)
		{
			List<BuffDebuffParameter> result = null;
			cutRatio = 0;
			if (!this.IsBuffType(ExcelDefine.Buff.DamageCut))
			{
				return null;
			}
			List<BuffDebuffParameter> buffList = this.GetBuffList(ExcelDefine.Buff.DamageCut);
			if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = buffList.Count - 1; i >= 0; i--)
				{
					BuffDebuffParameter buffDebuffParameter = buffList[i];
					for (int j = 0; j < buffDebuffParameter.m_buffTypeList.Count; j++)
					{
						if (buffDebuffParameter.m_buffTypeList[j] == ExcelDefine.Buff.DamageCut)
						{
							string[] buffParams = buffDebuffParameter.m_paramsList[j];
							if (!buffParams.IsNullOrEmpty<string>())
							{
								ExcelDefine.BuffDebuffTrigger buffDebuffTrigger = buffParams[0].ToEnum<ExcelDefine.BuffDebuffTrigger>();
								if (buffDebuffTrigger.HasFlag(checkTrigger))
								{
									cutRatio += buffParams[1].ToInt();
									result = result.SafeAdd(buffDebuffParameter, 64);
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// ChaseAttack keeps its trigger in the second parameter, with the skill id first and the
		/// ratio third.
		/// </summary>
		public BuffDebuffParameter GetBuffParamChaseAttack(ExcelDefine.BuffDebuffTrigger checkTrigger, out string chaseSkillId, out int chaseRatio)
		{
			chaseSkillId = null;
			chaseRatio = 0;
			if (!this.IsBuffType(ExcelDefine.Buff.ChaseAttack))
			{
				return null;
			}
			List<BuffDebuffParameter> buffList = this.GetBuffList(ExcelDefine.Buff.ChaseAttack);
			if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = buffList.Count - 1; i >= 0; i--)
				{
					BuffDebuffParameter buffDebuffParameter = buffList[i];
					for (int j = 0; j < buffDebuffParameter.m_buffTypeList.Count; j++)
					{
						if (buffDebuffParameter.m_buffTypeList[j] == ExcelDefine.Buff.ChaseAttack)
						{
							string[] buffParams = buffDebuffParameter.m_paramsList[j];
							if (!buffParams.IsNullOrEmpty<string>())
							{
								ExcelDefine.BuffDebuffTrigger buffDebuffTrigger = buffParams[1].ToEnum<ExcelDefine.BuffDebuffTrigger>();
								if (buffDebuffTrigger.HasFlag(checkTrigger))
								{
									chaseSkillId = buffParams[0].ToString();
									chaseRatio = buffParams[2].ToInt();
									return buffDebuffParameter;
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Counter triggers are compared for equality, not as flags: a buff fires for its own
		/// trigger or for All. The first parameter is the counter skill id.
		/// </summary>
		public BuffDebuffParameter GetBuffParamCounter(ExcelDefine.CounterTrigger checkTrigger, out string skillId)
		{
			skillId = null;
			if (!this.IsBuffType(ExcelDefine.Buff.Counter))
			{
				return null;
			}
			List<BuffDebuffParameter> buffList = this.GetBuffList(ExcelDefine.Buff.Counter);
			if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = buffList.Count - 1; i >= 0; i--)
				{
					BuffDebuffParameter buffDebuffParameter = buffList[i];
					for (int j = 0; j < buffDebuffParameter.m_buffTypeList.Count; j++)
					{
						if (buffDebuffParameter.m_buffTypeList[j] == ExcelDefine.Buff.Counter)
						{
							string[] buffParams = buffDebuffParameter.m_paramsList[j];
							if (!buffParams.IsNullOrEmpty<string>())
							{
								ExcelDefine.CounterTrigger counterTrigger = buffParams[1].ToEnum<ExcelDefine.CounterTrigger>();
								if (counterTrigger == ExcelDefine.CounterTrigger.All || counterTrigger == checkTrigger)
								{
									skillId = buffParams[0];
									return buffDebuffParameter;
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Scans the collected parameter arrays from the start rather than from the end. The second
		/// parameter holds trigger flags and the first the buff id to apply.
		/// </summary>
		public bool GetBuffParamSelfBuffOnDamage(ExcelDefine.BuffDebuffTrigger checkTrigger, out string buffId)
		{
			buffId = null;
			if (!this.IsBuffType(ExcelDefine.Buff.SelfBuffOnDamage))
			{
				return false;
			}
			List<string[]> buffParamsList = this.GetBuffParamsList(ExcelDefine.Buff.SelfBuffOnDamage);
			if (!buffParamsList.IsNullOrEmpty<string[]>())
			{
				for (int i = 0; i < buffParamsList.Count; i++)
				{
					if (!buffParamsList[i].IsNullOrEmpty<string>())
					{
						ExcelDefine.BuffDebuffTrigger buffDebuffTrigger = buffParamsList[i][1].ToEnum<ExcelDefine.BuffDebuffTrigger>();
						if (buffDebuffTrigger.HasFlag(checkTrigger))
						{
							buffId = buffParamsList[i][0];
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the drain ratios of all entries and combines their heal types with OR, so two
		/// entries with different heal flags report both.
		/// </summary>
		public bool GetBuffParamDrainAttack(out int drainRatio, out ExcelDefine.BattleCollisionValueHeal healType)
		{
			drainRatio = 0;
			healType = ExcelDefine.BattleCollisionValueHeal.None;
			if (!this.IsBuffType(ExcelDefine.Buff.DrainAttack))
			{
				return false;
			}
			bool result = false;
			List<string[]> buffParamsList = this.GetBuffParamsList(ExcelDefine.Buff.DrainAttack);
			if (!buffParamsList.IsNullOrEmpty<string[]>())
			{
				for (int i = 0; i < buffParamsList.Count; i++)
				{
					if (!buffParamsList[i].IsNullOrEmpty<string>())
					{
						drainRatio += buffParamsList[i][0].ToInt();
						healType |= buffParamsList[i][1].ToEnum<ExcelDefine.BattleCollisionValueHeal>();
						result = true;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The stored parameter is the funnel count minus one, so a stored 2 means three funnels.
		/// </summary>
		public int GetBuffFunnelNum()
		{
			if (!this.IsBuffType(ExcelDefine.Buff.Funnel))
			{
				return 0;
			}
			string[] lastBuffParams = this.GetLastBuffParams(ExcelDefine.Buff.Funnel);
			if (!lastBuffParams.IsNullOrEmpty<string>())
			{
				return lastBuffParams[0].ToInt() + 1;
			}
			return 0;
		}

		/// <summary>
		/// Finds the same buff as GetBuffFunnelNum and also returns it, with the count decoded as
		/// the stored value plus one.
		/// </summary>
		public BuffDebuffParameter GetBuffParamFunnel(out int funnelNum)
		{
			funnelNum = 0;
			if (!this.IsBuffType(ExcelDefine.Buff.Funnel))
			{
				return null;
			}
			List<BuffDebuffParameter> buffList = this.GetBuffList(ExcelDefine.Buff.Funnel);
			if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = buffList.Count - 1; i >= 0; i--)
				{
					BuffDebuffParameter buffDebuffParameter = buffList[i];
					for (int j = 0; j < buffDebuffParameter.m_buffTypeList.Count; j++)
					{
						if (buffDebuffParameter.m_buffTypeList[j] == ExcelDefine.Buff.Funnel)
						{
							string[] buffParams = buffDebuffParameter.m_paramsList[j];
							if (!buffParams.IsNullOrEmpty<string>())
							{
								funnelNum = buffParams[0].ToInt() + 1;
								return buffDebuffParameter;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Charges costNum funnels against the last Funnel entry found from the end. A stored 4
		/// (five funnels) paid 2 leaves three and stores 2; paying 5 or more asks RemoveBuff to
		/// remove the buff, which only happens if that buff is not passive.
		/// </summary>
		public void PayCostFunnel(int costNum)
		{
			if (this.IsBuffType(ExcelDefine.Buff.Funnel))
			{
				List<BuffDebuffParameter> buffList = this.GetBuffList(ExcelDefine.Buff.Funnel);
				if (!buffList.IsNullOrEmpty<BuffDebuffParameter>())
				{
					for (int i = buffList.Count - 1; i >= 0; i--)
					{
						BuffDebuffParameter buffDebuffParameter = buffList[i];
						for (int j = 0; j < buffDebuffParameter.m_buffTypeList.Count; j++)
						{
							if (buffDebuffParameter.m_buffTypeList[j] == ExcelDefine.Buff.Funnel)
							{
								string[] buffParams = buffDebuffParameter.m_paramsList[j];
								if (!buffParams.IsNullOrEmpty<string>())
								{
									int funnelNum = buffParams[0].ToInt() + 1;
									int remainFunnelNum = funnelNum - costNum;
									if (remainFunnelNum <= 0)
									{
										this.RemoveBuff(buffDebuffParameter.m_id, false);
									}
									else
									{
										// The remaining count is written back into the buff's own
										// parameter array in the same minus-one encoding.
										buffParams[0] = (remainFunnelNum - 1).ToString();
									}
									// Returning here leaves both loops, so older funnel buffs
									// are not charged.
									return;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the first parameter of the last FunnelAutoAdd buff as the funnel buff id.
		/// </summary>
		public bool GetBuffParamFunnelAutoAdd(out string funnelBuffId)
		{
			funnelBuffId = null;
			if (!this.IsBuffType(ExcelDefine.Buff.FunnelAutoAdd))
			{
				return false;
			}
			string[] lastBuffParams = this.GetLastBuffParams(ExcelDefine.Buff.FunnelAutoAdd);
			if (!lastBuffParams.IsNullOrEmpty<string>())
			{
				funnelBuffId = lastBuffParams[0];
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reaction parameters are reaction skill id, source skill id, trigger as an integer cast
		/// to the enum, and a trigger parameter. Only the last Reaction buff is read, and it must
		/// have at least four parameters.
		/// </summary>
		public bool GetBuffParamReaction(out string reactionSkillId, out string sourceSkillId, out ExcelDefine.ReactionTrigger trigger, out string triggerParam)
		{
			reactionSkillId = null;
			sourceSkillId = null;
			trigger = ExcelDefine.ReactionTrigger.None;
			triggerParam = null;
			if (!this.IsBuffType(ExcelDefine.Buff.Reaction))
			{
				return false;
			}
			string[] lastBuffParams = this.GetLastBuffParams(ExcelDefine.Buff.Reaction);
			if (!lastBuffParams.IsNullOrEmpty<string>())
			{
				reactionSkillId = lastBuffParams[0];
				sourceSkillId = lastBuffParams[1];
				trigger = (ExcelDefine.ReactionTrigger)lastBuffParams[2].ToInt();
				triggerParam = lastBuffParams[3];
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads enchant id, enchant attack skill id and source skill id from the last
		/// EnchantAttack buff.
		/// </summary>
		public bool GetBuffParamEnchant(out string enchantId, out string enchantAttackSkillId, out string sourceSkillId)
		{
			enchantId = null;
			enchantAttackSkillId = null;
			sourceSkillId = null;
			if (!this.IsBuffType(ExcelDefine.Buff.EnchantAttack))
			{
				return false;
			}
			string[] lastBuffParams = this.GetLastBuffParams(ExcelDefine.Buff.EnchantAttack);
			if (!lastBuffParams.IsNullOrEmpty<string>())
			{
				enchantId = lastBuffParams[0];
				enchantAttackSkillId = lastBuffParams[1];
				sourceSkillId = lastBuffParams[2];
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when any DisableAction entry's first parameter, read as flags, contains every bit
		/// of checkDisableAction. A check value of None always gives false because the test is
		/// skipped.
		/// </summary>
		public bool IsDebuffDisableAction(ExcelDefine.DebuffDisableAction checkDisableAction)
		{
			if (!this.IsDebuffType(ExcelDefine.Debuff.DisableAction))
			{
				return false;
			}
			List<string[]> debuffParamsList = this.GetDebuffParamsList(ExcelDefine.Debuff.DisableAction);
			if (!debuffParamsList.IsNullOrEmpty<string[]>())
			{
				for (int i = 0; i < debuffParamsList.Count; i++)
				{
					if (checkDisableAction != ExcelDefine.DebuffDisableAction.None)
					{
						ExcelDefine.DebuffDisableAction debuffDisableAction = debuffParamsList[i][0].ToEnum<ExcelDefine.DebuffDisableAction>();
						if (debuffDisableAction.HasFlag(checkDisableAction))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Reads the reverse ratio, clamped to 0..100, and the party-only flag from the last
		/// RandomTarget debuff.
		/// </summary>
		public bool GetDebuffParamRandomTarget(out int reverseRatio, out bool isPartyOnly)
		{
			reverseRatio = 0;
			isPartyOnly = false;
			if (!this.IsDebuffType(ExcelDefine.Debuff.RandomTarget))
			{
				return false;
			}
			string[] lastDebuffParams = this.GetLastDebuffParams(ExcelDefine.Debuff.RandomTarget);
			if (!lastDebuffParams.IsNullOrEmpty<string>())
			{
				reverseRatio = Mathf.Clamp(lastDebuffParams[0].ToInt(), 0, 100);
				isPartyOnly = lastDebuffParams[1].ToBool();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads back the weak value and the element that AddBuffDebuff wrote into the last
		/// EnchantWeak debuff. CalculateStatusCore uses both to replace a resistance's base.
		/// </summary>
		public bool GetDebuffParamEnchantWeak(out ExcelDefine.Element weakElement, out int weakValue)
		{
			weakElement = ExcelDefine.Element.None;
			weakValue = 0;
			if (!this.IsDebuffType(ExcelDefine.Debuff.EnchantWeak))
			{
				return false;
			}
			string[] lastDebuffParams = this.GetLastDebuffParams(ExcelDefine.Debuff.EnchantWeak);
			if (!lastDebuffParams.IsNullOrEmpty<string>())
			{
				weakValue = lastDebuffParams[0].ToInt();
				weakElement = lastDebuffParams[1].ToEnum<ExcelDefine.Element>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only the last SealedSkill debuff counts, so a single skill id is reported even when
		/// several are stacked.
		/// </summary>
		public bool GetDebuffParamSealedSkill(out string sealedSkillId)
		{
			sealedSkillId = null;
			if (!this.IsDebuffType(ExcelDefine.Debuff.SealedSkill))
			{
				return false;
			}
			string[] lastDebuffParams = this.GetLastDebuffParams(ExcelDefine.Debuff.SealedSkill);
			if (!lastDebuffParams.IsNullOrEmpty<string>())
			{
				sealedSkillId = lastDebuffParams[0];
				return true;
			}
			return false;
		}

		/// <summary>
		/// Debuffs added during the current battle turn are skipped. From the rest, the power
		/// ratios, each clamped to 0..1000, and the weak-element power values are added together.
		/// </summary>
		public bool GetDebuffParamChaseTarget(out int powRatio, out int weakElementPowUpValue)
		{
			powRatio = 0;
			weakElementPowUpValue = 0;
			if (!this.IsDebuffType(ExcelDefine.Debuff.ChaseTarget))
			{
				return false;
			}
			bool result = false;
			List<BuffDebuffParameter> debuffList = this.GetDebuffList(ExcelDefine.Debuff.ChaseTarget);
			if (!debuffList.IsNullOrEmpty<BuffDebuffParameter>())
			{
				for (int i = debuffList.Count - 1; i >= 0; i--)
				{
					BuffDebuffParameter buffDebuffParameter = debuffList[i];
					if (buffDebuffParameter.addedTurn != SingletonMonoBehaviour<BattleManager>.instance.globalPoint.battleTurn)
					{
						for (int j = 0; j < buffDebuffParameter.m_debuffTypeList.Count; j++)
						{
							if (buffDebuffParameter.m_debuffTypeList[j] == ExcelDefine.Debuff.ChaseTarget)
							{
								if (!buffDebuffParameter.m_paramsList[j].IsNullOrEmpty<string>())
								{
									powRatio += Mathf.Clamp(buffDebuffParameter.m_paramsList[j][0].ToInt(), 0, 1000);
									weakElementPowUpValue += buffDebuffParameter.m_paramsList[j][1].ToInt();
									result = true;
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Only SlowAtbp and SlowSp are accepted. Each entry's ratio is clamped to 0..100 and then
		/// the total is clamped again, so 60 and 70 give 100. The reset flag is taken only from the
		/// last entry's second parameter.
		/// </summary>
		public bool GetDebuffParamSlow(ExcelDefine.Debuff slowType, out int slowRatio, out bool isLastReset)
		{
			slowRatio = 0;
			isLastReset = false;
			if (slowType != ExcelDefine.Debuff.SlowAtbp && slowType != ExcelDefine.Debuff.SlowSp)
			{
				return false;
			}
			if (!this.IsDebuffType(slowType))
			{
				return false;
			}
			bool result = false;
			List<string[]> debuffParamsList = this.GetDebuffParamsList(slowType);
			if (!debuffParamsList.IsNullOrEmpty<string[]>())
			{
				for (int i = 0; i < debuffParamsList.Count; i++)
				{
					string[] debuffParams = debuffParamsList[i];
					if (!debuffParams.IsNullOrEmpty<string>())
					{
						slowRatio += Mathf.Clamp(debuffParams[0].ToInt(), 0, 100);
						if (i == debuffParamsList.Count - 1 && debuffParams[1].ToBool())
						{
							isLastReset = true;
						}
						result = true;
					}
				}
			}
			slowRatio = Mathf.Clamp(slowRatio, 0, 100);
			return result;
		}
	}
}
