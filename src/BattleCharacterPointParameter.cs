/*
 * Tracks one battle character's gauges, per-turn flags, skill cooldowns, debuff-invalid timers,
 * skill use counts and power-manage counters. During a turn, callers set flags, merge damage
 * elements and drain settings, and reserve power-manage changes. ClearTurn then folds those into
 * battle-long values, applying reserved resets before reserved additions, and clears the per-turn
 * state. AddTurn advances the turn counter and ticks cooldown and debuff-invalid entries down by
 * one. The constructors seed the ATB gauge from a random range and, for players, the setsuna gauge
 * from the encounter type; Clear zeroes everything and ends by calling ClearTurn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class BattleCharacterPointParameter
	{
		/// <summary>
		/// Cooldown entry keyed either by a skill id or by an OriginalCommand's ToString text;
		/// m_turn is the remaining turns, and the entry is removed once it falls to zero or below.
		/// </summary>
		private class CoolTurn
		{
			public string m_skillId;

			public int m_turn;

			public CoolTurn(string skillId, int turn)
			{
				m_skillId = skillId;
				m_turn = turn;
			}
		}

		/// <summary>
		/// Keeps a debuff id from applying for m_turn more turns; each AddTurn lowers the count by
		/// one and drops the entry when it reaches zero.
		/// </summary>
		public class DebuffInvalidTurn
		{
			public string m_debuffId;

			public int m_turn;

			public DebuffInvalidTurn(string debuffId, int turn)
			{
				m_debuffId = debuffId;
				m_turn = turn;
			}
		}

		/// <summary>
		/// Drain settings merged across the current turn by SetTurnDrainInfo; ClearTurn sets the
		/// reference back to null.
		/// </summary>
		public class DrainInfo
		{
			public ExcelDefine.BattleCollisionValueHeal m_healType;

			public int m_drainRatio;

			public ExcelDefine.DrainWork m_drainWork;

			public ExcelDefine.PowerManageTarget m_drainTarget;

			public DrainInfo(ExcelDefine.BattleCollisionValueHeal healType, int drainRatio, ExcelDefine.DrainWork drainWork, ExcelDefine.PowerManageTarget drainTarget)
			{
				m_healType = healType;
				m_drainRatio = drainRatio;
				m_drainWork = drainWork;
				m_drainTarget = drainTarget;
			}
		}

		/// <summary>
		/// Turn-start and turn-end snapshots are written by callers through the properties; this
		/// class itself only zeroes them in Clear.
		/// </summary>
		private int m_turnStartNowHp;

		private int m_turnStartMaxHp;

		private int m_turnStartNowMp;

		private int m_turnStartMaxMp;

		private float m_turnStartNowSp;

		private float m_turnEndNowSp;

		private float m_lastMoveDistance;

		/// <summary>
		/// Readable here only by ClearTurn, which counts a turn with this flag set into
		/// m_totalHpDamageCount.
		/// </summary>
		private bool m_isTurnHpDamage;

		private bool m_isTurnAvoid;

		private bool m_isTurnPlayedOriginalCommand;

		private bool m_isTurnCriticalAttack;

		private bool m_isTurnWeakAttack;

		private bool m_isTurnResistAttack;

		private bool m_isTurnExtraHeal;

		private bool m_isTurnNormalAttack;

		private bool m_isTurnCounterSpritnite;

		private bool m_isTurnSetsunaSystem;

		private bool m_isRemovedPowerUpTurn;

		private bool m_isAfterDamage;

		private int m_turnGiveDamage;

		private int m_totalHpDamage;

		private int m_totalHpDamageCount;

		/// <summary>
		/// Kept within 0 to 100 by the atbPoint setter; Clear writes the field directly.
		/// </summary>
		private float m_atbPoint;

		/// <summary>
		/// Kept within 0 to BattleCommon.SETSUNA_MAX_POINT by the setsunaPoint setter.
		/// </summary>
		private float m_setsunaPoint;

		private int m_turnCount;

		private bool m_usedSetsunaSurvive;

		/// <summary>
		/// Starts as Normal, but Clear sets both last-element fields to None.
		/// </summary>
		private ExcelDefine.Element m_lastHpDamageElement = ExcelDefine.Element.Normal;

		private ExcelDefine.Element m_lastHpDamageElementTemp = ExcelDefine.Element.Normal;

		/// <summary>
		/// Per-turn element accumulators; ClearTurn copies them into the two last-element fields
		/// only when they are not None, so a turn without HP damage keeps the previous values.
		/// </summary>
		private ExcelDefine.Element m_turnHpDamageElementMix;

		private ExcelDefine.Element m_turnHpDamageElementUsed;

		/// <summary>
		/// One entry per id is kept in each list, because the add methods update an existing match
		/// instead of appending.
		/// </summary>
		private List<CoolTurn> m_coolTurnList = new List<CoolTurn>(32);

		private List<DebuffInvalidTurn> m_debuffInvalidTurnList = new List<DebuffInvalidTurn>(32);

		private DrainInfo m_turnDrainInfo;

		private Dictionary<string, int> m_skillUseCounterDic = new Dictionary<string, int>(32);

		/// <summary>
		/// Committed power-manage counts; the reserve dictionary and lists below hold changes made
		/// during a turn, so GetPowerManageCount does not see them until ClearTurn applies them.
		/// </summary>
		private Dictionary<ExcelDefine.PowerManageType, int> m_powerManageCountDic = new Dictionary<ExcelDefine.PowerManageType, int>(64);

		private Dictionary<ExcelDefine.PowerManageType, int> m_powerManageCountReserveAddDic = new Dictionary<ExcelDefine.PowerManageType, int>(64);

		private List<ExcelDefine.Element> m_powerManagePlayedElementList = new List<ExcelDefine.Element>(16);

		private List<ExcelDefine.Element> m_powerManagePlayedElementReserveAddList = new List<ExcelDefine.Element>(16);

		private List<string> m_powerManagePlayedActionTypeList = new List<string>(16);

		private List<string> m_powerManagePlayedActionTypeReserveAddList = new List<string>(16);

		private List<ExcelDefine.PowerManageType> m_powerManageCountReserveResetList = new List<ExcelDefine.PowerManageType>(64);

		/// <summary>
		/// The setter stores the caller's list reference, so when Clear or ClearTurn empties it,
		/// the list the caller passed is emptied too.
		/// </summary>
		private List<MstOriginalCommand0702Data.Param> m_slotBonusParamList;

		public int turnStartNowHp
		{
			get
			{
				return m_turnStartNowHp;
			}
			set
			{
				m_turnStartNowHp = value;
			}
		}

		public int turnStartMaxHp
		{
			get
			{
				return m_turnStartMaxHp;
			}
			set
			{
				m_turnStartMaxHp = value;
			}
		}

		public int turnStartNowMp
		{
			get
			{
				return m_turnStartNowMp;
			}
			set
			{
				m_turnStartNowMp = value;
			}
		}

		public int turnStartMaxMp
		{
			get
			{
				return m_turnStartMaxMp;
			}
			set
			{
				m_turnStartMaxMp = value;
			}
		}

		public float turnStartNowSp
		{
			get
			{
				return m_turnStartNowSp;
			}
			set
			{
				m_turnStartNowSp = value;
			}
		}

		public float turnEndNowSp
		{
			get
			{
				return m_turnEndNowSp;
			}
			set
			{
				m_turnEndNowSp = value;
			}
		}

		public float lastMoveDistance
		{
			get
			{
				return m_lastMoveDistance;
			}
			set
			{
				m_lastMoveDistance = value;
			}
		}

		public bool isTurnHpDamage
		{
			set
			{
				m_isTurnHpDamage = value;
			}
		}

		public bool isTurnAvoid
		{
			get
			{
				return m_isTurnAvoid;
			}
			set
			{
				m_isTurnAvoid = value;
			}
		}

		public bool isTurnPlayedOriginalCommand
		{
			get
			{
				return m_isTurnPlayedOriginalCommand;
			}
			set
			{
				m_isTurnPlayedOriginalCommand = value;
			}
		}

		public bool isTurnCriticalAttack
		{
			get
			{
				return m_isTurnCriticalAttack;
			}
			set
			{
				m_isTurnCriticalAttack = value;
			}
		}

		public bool isTurnWeakAttack
		{
			get
			{
				return m_isTurnWeakAttack;
			}
			set
			{
				m_isTurnWeakAttack = value;
			}
		}

		public bool isTurnResistAttack
		{
			get
			{
				return m_isTurnResistAttack;
			}
			set
			{
				m_isTurnResistAttack = value;
			}
		}

		public bool isTurnExtraHeal
		{
			get
			{
				return m_isTurnExtraHeal;
			}
			set
			{
				m_isTurnExtraHeal = value;
			}
		}

		public bool isTurnNormalAttack
		{
			get
			{
				return m_isTurnNormalAttack;
			}
			set
			{
				m_isTurnNormalAttack = value;
			}
		}

		public bool isTurnCounterSpritnite
		{
			get
			{
				return m_isTurnCounterSpritnite;
			}
			set
			{
				m_isTurnCounterSpritnite = value;
			}
		}

		public bool isTurnSetsunaSystem
		{
			get
			{
				return m_isTurnSetsunaSystem;
			}
			set
			{
				m_isTurnSetsunaSystem = value;
			}
		}

		public bool isRemovedPowerUpTurn
		{
			get
			{
				return m_isRemovedPowerUpTurn;
			}
			set
			{
				m_isRemovedPowerUpTurn = value;
			}
		}

		public bool isAfterDamage
		{
			get
			{
				return m_isAfterDamage;
			}
			set
			{
				m_isAfterDamage = value;
			}
		}

		public int turnGiveDamage
		{
			get
			{
				return m_turnGiveDamage;
			}
			set
			{
				m_turnGiveDamage = value;
			}
		}

		public int turnCreatedFunnelNum
		{
			get;
			set;
		}

		public int funnelClearNumAtTurnEnd
		{
			get;
			set;
		}

		public int totalHpDamage
		{
			get
			{
				return m_totalHpDamage;
			}
			set
			{
				// Example: setting 1,000,250 stores 999999, and a negative value stores 0.
				m_totalHpDamage = Mathf.Clamp(value, 0, 999999);
			}
		}

		public int totalHpDamageCount
		{
			get
			{
				return m_totalHpDamageCount;
			}
		}

		public float atbPoint
		{
			get
			{
				return m_atbPoint;
			}
			set
			{
				// Example: a Preempt start with a roll of 40 gives 140, which is stored as 100.
				m_atbPoint = Mathf.Clamp(value, 0f, 100f);
			}
		}

		public float setsunaPoint
		{
			get
			{
				return m_setsunaPoint;
			}
			set
			{
				m_setsunaPoint = Mathf.Clamp(value, 0f, BattleCommon.SETSUNA_MAX_POINT);
			}
		}

		public int setsunaPointRatio
		{
			get
			{
				// Percentage of the full setsuna gauge, rounded down; a gauge one third full gives
				// 33.33, which becomes 33.
				return Mathf.FloorToInt(m_setsunaPoint / BattleCommon.SETSUNA_MAX_POINT * 100f);
			}
		}

		public int setsunaStock
		{
			get
			{
				// Number of whole stocks held, rounded down; a point value worth 2.5 stocks
				// returns 2.
				return Mathf.FloorToInt(m_setsunaPoint / BattleCommon.SETSUNA_STOCK_POINT);
			}
		}

		public int turnCount
		{
			get
			{
				return m_turnCount;
			}
		}

		public bool usedSetsunaSurvive
		{
			get
			{
				return m_usedSetsunaSurvive;
			}
			set
			{
				m_usedSetsunaSurvive = value;
			}
		}

		public ExcelDefine.Element lastHpDamageElement
		{
			get
			{
				return m_lastHpDamageElement;
			}
		}

		public ExcelDefine.Element lastHpDamageElementTemp
		{
			get
			{
				return m_lastHpDamageElementTemp;
			}
		}

		public List<DebuffInvalidTurn> debuffInvalidTurnList
		{
			get
			{
				return m_debuffInvalidTurnList;
			}
		}

		public DrainInfo turnDrainInfo
		{
			get
			{
				return m_turnDrainInfo;
			}
		}

		public List<MstOriginalCommand0702Data.Param> slotBonusParamList
		{
			set
			{
				m_slotBonusParamList = value;
			}
		}

		public BattleCharacterPointParameter(PlayerParameter playerParam)
		{
			// The roll is an int and is clamped to 0..100 only when it is assigned to atbPoint
			// below.
			int atbPoint = Common.RandomRange(playerParam.atbInitValueMin, playerParam.atbInitValueMax);
			float setsunaPoint = 0f;
			// Pincer adds a configured ATB bonus and sets setsuna to a configured amount; Preempt
			// adds 100, which after the clamp always fills the ATB gauge, and grants one setsuna
			// stock. Other encounter types keep the plain roll and zero setsuna.
			switch (SingletonMonoBehaviour<BattleManager>.instance.encountType)
			{
			case ExcelDefine.BattleEncount.Pincer:
				atbPoint += SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_pincerAtbAdd;
				setsunaPoint = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_pincerSpAdd;
				break;
			case ExcelDefine.BattleEncount.Preempt:
				atbPoint += 100;
				setsunaPoint = BattleCommon.SETSUNA_STOCK_POINT;
				break;
			}
			this.atbPoint = atbPoint;
			// disableSp is checked first and wins over both the tutorial and the encounter value;
			// Tutorial2 forces exactly one stock.
			if (SingletonMonoBehaviour<BattleManager>.instance.disableSp)
			{
				this.setsunaPoint = 0f;
			}
			else if (SingletonMonoBehaviour<BattleManager>.instance.forceTutorial == BattleForceTutorial.Tutorial2)
			{
				this.setsunaPoint = BattleCommon.SETSUNA_STOCK_POINT;
			}
			else
			{
				this.setsunaPoint = setsunaPoint;
			}
			// Reads the value back through the property, so turnEndNowSp receives the clamped
			// amount.
			turnEndNowSp = this.setsunaPoint;
		}

		/// <summary>
		/// Enemies get only a random ATB start; their setsuna gauge keeps its default of zero.
		/// </summary>
		public BattleCharacterPointParameter(EnemyParameter enemyParam)
		{
			int atbPoint = Common.RandomRange(enemyParam.masterBattleData.m_atbInitValueMin, enemyParam.masterBattleData.m_atbInitValueMax);
			this.atbPoint = atbPoint;
		}

		public void Clear()
		{
			m_turnStartNowHp = 0;
			m_turnStartMaxHp = 0;
			m_turnStartNowMp = 0;
			m_turnStartMaxMp = 0;
			m_turnStartNowSp = 0f;
			m_turnEndNowSp = 0f;
			m_lastMoveDistance = 0f;
			m_isTurnHpDamage = false;
			m_totalHpDamage = 0;
			m_totalHpDamageCount = 0;
			m_atbPoint = 0f;
			m_setsunaPoint = 0f;
			m_turnCount = 0;
			m_turnHpDamageElementMix = ExcelDefine.Element.None;
			m_turnHpDamageElementUsed = ExcelDefine.Element.None;
			m_lastHpDamageElement = ExcelDefine.Element.None;
			m_lastHpDamageElementTemp = ExcelDefine.Element.None;
			m_coolTurnList.Clear();
			m_debuffInvalidTurnList.Clear();
			m_turnDrainInfo = null;
			m_skillUseCounterDic.Clear();
			m_powerManageCountDic.Clear();
			m_powerManageCountReserveAddDic.Clear();
			m_powerManagePlayedElementList.Clear();
			m_powerManagePlayedElementReserveAddList.Clear();
			m_powerManagePlayedActionTypeList.Clear();
			m_powerManagePlayedActionTypeReserveAddList.Clear();
			m_powerManageCountReserveResetList.Clear();
			// A null list stays null; an empty list is left in place and its reference is kept.
			if (!m_slotBonusParamList.IsNullOrEmpty())
			{
				m_slotBonusParamList.Clear();
				m_slotBonusParamList = null;
			}
			// Runs after the flags and elements have been zeroed, so it counts no damaged turn and
			// copies no element; it still resets the per-turn flags that the lines above do not
			// touch.
			ClearTurn();
		}

		public void ClearTurn()
		{
			if (m_isTurnHpDamage)
			{
				// Counts turns in which HP damage happened, not hits, capped at 999.
				m_totalHpDamageCount = Mathf.Clamp(m_totalHpDamageCount + 1, 0, 999);
			}
			m_isTurnHpDamage = false;
			m_isTurnAvoid = false;
			m_isTurnPlayedOriginalCommand = false;
			m_isTurnCriticalAttack = false;
			m_isTurnWeakAttack = false;
			m_isTurnResistAttack = false;
			m_isTurnExtraHeal = false;
			m_isTurnNormalAttack = false;
			m_isTurnCounterSpritnite = false;
			m_isTurnSetsunaSystem = false;
			m_isRemovedPowerUpTurn = false;
			m_turnGiveDamage = 0;
			turnCreatedFunnelNum = 0;
			funnelClearNumAtTurnEnd = 0;
			if (m_turnHpDamageElementMix != ExcelDefine.Element.None)
			{
				m_lastHpDamageElement = m_turnHpDamageElementMix;
			}
			if (m_turnHpDamageElementUsed != ExcelDefine.Element.None)
			{
				m_lastHpDamageElementTemp = m_turnHpDamageElementUsed;
			}
			m_turnHpDamageElementMix = ExcelDefine.Element.None;
			m_turnHpDamageElementUsed = ExcelDefine.Element.None;
			m_turnDrainInfo = null;
			// Reserved resets run before reserved additions. Example: a count of 5 with both a
			// reset and an add of 2 reserved ends at 2, not 7.
			for (int i = 0; i < m_powerManageCountReserveResetList.Count; i++)
			{
				ExcelDefine.PowerManageType key = m_powerManageCountReserveResetList[i];
				// List-backed types are reset by emptying their list; other types are zeroed only
				// if they already have a dictionary entry, and no new entry is created.
				if (key == ExcelDefine.PowerManageType.PlayElementCount)
				{
					m_powerManagePlayedElementList.Clear();
				}
				else if (key == ExcelDefine.PowerManageType.ActionTypeCount)
				{
					m_powerManagePlayedActionTypeList.Clear();
				}
				else if (m_powerManageCountDic.ContainsKey(key))
				{
					m_powerManageCountDic[key] = 0;
				}
			}
			m_powerManageCountReserveResetList.Clear();
			// Existing counts grow by the reserved amount, capped at 99999; a type seen for the
			// first time is added with the reserved amount as it is.
			Dictionary<ExcelDefine.PowerManageType, int>.Enumerator enumerator = m_powerManageCountReserveAddDic.GetEnumerator();
			while (enumerator.MoveNext())
			{
				KeyValuePair<ExcelDefine.PowerManageType, int> current = enumerator.Current;
				if (m_powerManageCountDic.ContainsKey(current.Key))
				{
					m_powerManageCountDic[current.Key] = Mathf.Clamp(m_powerManageCountDic[current.Key] + current.Value, 0, 99999);
				}
				else
				{
					m_powerManageCountDic.Add(current.Key, current.Value);
				}
			}
			m_powerManageCountReserveAddDic.Clear();
			for (int j = 0; j < m_powerManagePlayedElementReserveAddList.Count; j++)
			{
				// SafeAdd returns the list to keep, so the field is reassigned each time; 64 is
				// passed as its initial capacity.
				m_powerManagePlayedElementList = m_powerManagePlayedElementList.SafeAdd(m_powerManagePlayedElementReserveAddList[j], 64);
			}
			m_powerManagePlayedElementReserveAddList.Clear();
			for (int k = 0; k < m_powerManagePlayedActionTypeReserveAddList.Count; k++)
			{
				m_powerManagePlayedActionTypeList = m_powerManagePlayedActionTypeList.SafeAdd(m_powerManagePlayedActionTypeReserveAddList[k], 64);
			}
			m_powerManagePlayedActionTypeReserveAddList.Clear();
			// Slot bonus parameters last for one turn only and must be set again before the next
			// turn.
			if (!m_slotBonusParamList.IsNullOrEmpty())
			{
				m_slotBonusParamList.Clear();
				m_slotBonusParamList = null;
			}
		}

		/// <summary>
		/// Unlike AddTurn, this applies no clamp.
		/// </summary>
		public void SetTurnCount(int count)
		{
			m_turnCount = count;
		}

		/// <summary>
		/// The turn counter is capped at 999999999; cooldowns and debuff-invalid timers each lose
		/// one turn, and lastHpDamageElementTemp lasts only until the next call.
		/// </summary>
		public void AddTurn()
		{
			m_turnCount = Mathf.Clamp(m_turnCount + 1, 0, 999999999);
			ConsumCoolTurn();
			ConsumDebuffInvalidTurn();
			m_isAfterDamage = false;
			m_lastHpDamageElementTemp = ExcelDefine.Element.None;
		}

		public void AddCoolTurn(string skillId, int turn)
		{
			if (skillId.IsNullOrEmpty())
			{
				return;
			}
			// An existing cooldown is extended, not replaced: an entry with 2 turns left plus
			// AddCoolTurn(id, 3) gives 5.
			int index = m_coolTurnList.FindIndex((CoolTurn x) => x.m_skillId == skillId);
			if (index >= 0)
			{
				m_coolTurnList[index].m_turn += turn;
			}
			else
			{
				m_coolTurnList.Add(new CoolTurn(skillId, turn));
			}
		}

		/// <summary>
		/// Original commands share the cooldown list with skills under their ToString text; the
		/// "Original" filters below rely on that text.
		/// </summary>
		public void AddCoolTurn(OriginalCommand originalCommand, int turn)
		{
			if (originalCommand == OriginalCommand.None)
			{
				return;
			}
			string originalCommandId = originalCommand.ToString();
			int index = m_coolTurnList.FindIndex((CoolTurn x) => x.m_skillId == originalCommandId);
			if (index >= 0)
			{
				m_coolTurnList[index].m_turn += turn;
			}
			else
			{
				m_coolTurnList.Add(new CoolTurn(originalCommandId, turn));
			}
		}

		public void ConsumCoolTurn(int turn = 1)
		{
			// Walks backwards so that RemoveAt does not shift entries that have not been visited
			// yet. An entry with 1 turn left is removed on the first call.
			for (int i = m_coolTurnList.Count - 1; i >= 0; i--)
			{
				m_coolTurnList[i].m_turn -= turn;
				if (m_coolTurnList[i].m_turn <= 0)
				{
					m_coolTurnList.RemoveAt(i);
				}
			}
		}

		public bool IsCoolTurn(string skillId)
		{
			// Only a positive remaining count counts as cooling down, so an id with no entry
			// returns false.
			return GetRemainCoolTurn(skillId) > 0;
		}

		public bool IsCoolTurn(OriginalCommand originalCommand)
		{
			return GetRemainCoolTurn(originalCommand.ToString()) > 0;
		}

		public int GetRemainCoolTurn(string skillId)
		{
			int index = m_coolTurnList.FindIndex((CoolTurn x) => x.m_skillId == skillId);
			if (index < 0)
			{
				return 0;
			}
			return m_coolTurnList[index].m_turn;
		}

		public int GetRemainCoolTurn(OriginalCommand originalCommand)
		{
			return GetRemainCoolTurn(originalCommand.ToString());
		}

		/// <summary>
		/// Sums the remaining turns of the entries; with includeOriginalCommand false, any id
		/// containing "Original", including a skill id, is left out.
		/// </summary>
		public int GetAllRemainCoolTurn(bool includeOriginalCommand)
		{
			int allRemainTurn = 0;
			for (int i = 0; i < m_coolTurnList.Count; i++)
			{
				if (includeOriginalCommand || !m_coolTurnList[i].m_skillId.Contains("Original"))
				{
					allRemainTurn += m_coolTurnList[i].m_turn;
				}
			}
			return allRemainTurn;
		}

		/// <summary>
		/// With includeOriginalCommand false, only entries whose id contains "Original" survive.
		/// </summary>
		public void ClearAllCoolTurn(bool includeOriginalCommand)
		{
			if (includeOriginalCommand)
			{
				m_coolTurnList.Clear();
				return;
			}
			for (int i = m_coolTurnList.Count - 1; i >= 0; i--)
			{
				if (!m_coolTurnList[i].m_skillId.Contains("Original"))
				{
					m_coolTurnList.RemoveAt(i);
				}
			}
		}

		public void AddDebuffInvalidTurn(string debuffId, int turn)
		{
			// Zero or negative turns are ignored, and an existing entry is overwritten rather than
			// added to: an entry with 3 turns left followed by a call with 2 leaves 2.
			if (debuffId.IsNullOrEmpty() || turn <= 0)
			{
				return;
			}
			int index = m_debuffInvalidTurnList.FindIndex((DebuffInvalidTurn x) => x.m_debuffId == debuffId);
			if (index >= 0)
			{
				m_debuffInvalidTurnList[index].m_turn = turn;
			}
			else
			{
				m_debuffInvalidTurnList.Add(new DebuffInvalidTurn(debuffId, turn));
			}
		}

		private void ConsumDebuffInvalidTurn()
		{
			for (int i = m_debuffInvalidTurnList.Count - 1; i >= 0; i--)
			{
				// Pre-decrement, so an entry added with 1 turn is removed on the next AddTurn.
				int remainTurn = --m_debuffInvalidTurnList[i].m_turn;
				if (remainTurn <= 0)
				{
					m_debuffInvalidTurnList.RemoveAt(i);
				}
			}
		}

		public bool IsDebuffInvalidTurn(string debuffId)
		{
			// Presence is enough, because entries are added only with positive turns and are
			// removed when they reach zero.
			int index = m_debuffInvalidTurnList.FindIndex((DebuffInvalidTurn x) => x.m_debuffId == debuffId);
			return index >= 0;
		}

		public void AddTurnHpDamageElement(ExcelDefine.Element mixElement, ExcelDefine.Element usedElement)
		{
			// Bitwise OR merges every element passed during the turn, while the used element keeps
			// the last non-None value passed.
			m_turnHpDamageElementMix |= mixElement;
			if (usedElement != ExcelDefine.Element.None)
			{
				m_turnHpDamageElementUsed = usedElement;
			}
		}

		public void SetTurnDrainInfo(ExcelDefine.BattleCollisionValueHeal healType, int drainRatio, ExcelDefine.DrainWork drainWork, ExcelDefine.PowerManageTarget drainTarget)
		{
			// The first call in a turn stores the values as they are; later calls merge them. Heal
			// types are ORed, the larger ratio wins (30 then 50 gives 50), Total overrides any
			// work mode, Max overrides anything but Total, and PartyAll, once set, stays.
			if (m_turnDrainInfo == null)
			{
				m_turnDrainInfo = new DrainInfo(healType, drainRatio, drainWork, drainTarget);
				return;
			}
			m_turnDrainInfo.m_healType |= healType;
			m_turnDrainInfo.m_drainRatio = Mathf.Max(m_turnDrainInfo.m_drainRatio, drainRatio);
			if (drainWork == ExcelDefine.DrainWork.Total || (m_turnDrainInfo.m_drainWork != ExcelDefine.DrainWork.Total && drainWork == ExcelDefine.DrainWork.Max))
			{
				m_turnDrainInfo.m_drainWork = drainWork;
			}
			if (drainTarget == ExcelDefine.PowerManageTarget.PartyAll)
			{
				m_turnDrainInfo.m_drainTarget = drainTarget;
			}
		}

		public void AddSkillUseCount(string skillId)
		{
			if (skillId.IsNullOrEmpty())
			{
				return;
			}
			// Ids found in the 0701 master list are counted under their m_sourceSkillId, so a
			// derived command and its source skill share one counter.
			List<MstOriginalCommand0701Data.Param> originalCommand0701DataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0701DataList();
			if (!originalCommand0701DataList.IsNullOrEmpty())
			{
				int index = originalCommand0701DataList.FindIndex((MstOriginalCommand0701Data.Param x) => x.m_id == skillId);
				if (index >= 0)
				{
					skillId = originalCommand0701DataList[index].m_sourceSkillId;
				}
			}
			if (m_skillUseCounterDic.ContainsKey(skillId))
			{
				// Capped at 99999 uses.
				m_skillUseCounterDic[skillId] = Mathf.Clamp(m_skillUseCounterDic[skillId] + 1, 0, 99999);
			}
			else
			{
				m_skillUseCounterDic.Add(skillId, 1);
			}
		}

		/// <summary>
		/// No 0701 mapping is applied here, so a derived id has no entry of its own and returns 0;
		/// the source id must be passed.
		/// </summary>
		public int GetSkillUseCount(string skillId)
		{
			if (m_skillUseCounterDic.ContainsKey(skillId))
			{
				return m_skillUseCounterDic[skillId];
			}
			return 0;
		}

		public void AddPowerManageCountReserve(ExcelDefine.PowerManageType powManageType, bool limitToOncePerTurn = false, int addVal = 1)
		{
			// The first reservation in a turn stores addVal unclamped; with limitToOncePerTurn
			// set, later ones in the same turn are skipped. Example: two default calls reserve 2,
			// or 1 if both pass true.
			if (m_powerManageCountReserveAddDic.ContainsKey(powManageType))
			{
				if (!limitToOncePerTurn)
				{
					m_powerManageCountReserveAddDic[powManageType] = Mathf.Clamp(m_powerManageCountReserveAddDic[powManageType] + addVal, 0, 99999);
				}
			}
			else
			{
				m_powerManageCountReserveAddDic.Add(powManageType, addVal);
			}
		}

		public void AddPowerManagePlayedElementReserve(ExcelDefine.Element mixElement)
		{
			// Normal and None are not recorded as played elements. A combined element is
			// split into its members by BattleCommon.GetElementList before being reserved.
			if (mixElement != ExcelDefine.Element.None && mixElement != ExcelDefine.Element.Normal)
			{
				// Entries are added to the reserve list and reach the played-element list only in
				// ClearTurn.
				m_powerManagePlayedElementReserveAddList = m_powerManagePlayedElementReserveAddList.SafeAddRange(BattleCommon.GetElementList(mixElement, false), 64);
			}
		}

		public void AddPowerManagePlayedActionTypeReserve(string actionType)
		{
			if (!actionType.IsNullOrEmpty())
			{
				// Null or empty action types are skipped; the rest wait in the reserve list until
				// ClearTurn.
				m_powerManagePlayedActionTypeReserveAddList = m_powerManagePlayedActionTypeReserveAddList.SafeAdd(actionType, 64);
			}
		}

		public int GetPowerManageCount(ExcelDefine.PowerManageType powManageType)
		{
			if (powManageType == ExcelDefine.PowerManageType.PlayElementCount)
			{
				// List-backed types return how many distinct entries have been recorded, since
				// SafeAdd skips repeats.
				return m_powerManagePlayedElementList.Count;
			}
			if (powManageType == ExcelDefine.PowerManageType.ActionTypeCount)
			{
				return m_powerManagePlayedActionTypeList.Count;
			}
			if (m_powerManageCountDic.ContainsKey(powManageType))
			{
				return m_powerManageCountDic[powManageType];
			}
			return 0;
		}

		public void ReserveResetPowerManageCount(ExcelDefine.PowerManageType powManageType)
		{
			// Only records the request; ClearTurn performs the reset before it applies the
			// reserved additions.
			m_powerManageCountReserveResetList = m_powerManageCountReserveResetList.SafeAdd(powManageType, 64);
		}

		public bool IsSlotBonus(ExcelDefine.LotType lotType, out string lotValue)
		{
			// Returns the first entry whose lot type matches the enum's int value; with no list or
			// no match, lotValue is null and the result is false.
			int index = (!m_slotBonusParamList.IsNullOrEmpty()) ? m_slotBonusParamList.FindIndex((MstOriginalCommand0702Data.Param x) => x.m_lotType == (int)lotType) : (-1);
			if (index >= 0)
			{
				lotValue = m_slotBonusParamList[index].m_lotValue;
				return true;
			}
			lotValue = null;
			return false;
		}
	}
}
