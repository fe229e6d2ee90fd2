/*
 * Carries one battle action: who acts, its targets, the skill or item used, and the many override
 * and flag fields that later battle steps read. The constructor builds the working state, looking
 * up skill data and seeding the sublimation list from the sphere, and Clear resets it all. Clone
 * copies it for follow-up actions. The GetAvailable… methods search the user's sphere, skill,
 * forced, item and artifact sources, or the player party's counter spheres, for setsuna entries
 * that pass every Check… helper, keeping at most one match per source list. Several of these
 * searches also write turn flags on the characters' battle points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Garveto.ExcelDefine;

namespace Garveto
{
	/// <summary>
	/// バトル.アクション情報セット（パラメータ）
	/// </summary>
	public class BattleActionParameter
	{
		/// <summary>
		/// The constructor reads isMachinery from this character, so it must be non-null when an
		/// instance is built. The player-turn checks also dereference it without a null test.
		/// </summary>
		public BattleCharacter m_userChara = null;
		/// <summary>
		/// Main targets. The list passed in is stored by reference, not copied, so Clear empties
		/// the caller's list as well. Clone is the one place a private copy is made.
		/// </summary>
		public List<BattleCharacter> m_targetCharaList = null;
		public BattleActionType m_actionType = BattleActionType.None;
		public BattleSpritniteParameter m_spritnite = null;
		public string m_skillId = null;
		public string m_showSkillName = null;
		public string m_sequenceId = null;
		public string m_itemId = null;
		public int m_costMp = 0;
		public int m_costMoney = 0;
		public Vector3? m_moveToPosition = null;
		public Vector3? m_spinToAngle = null;
		public string m_itemUseSkillId = null;
		/// <summary>
		/// These override fields start at -1 in both the constructor and Clear. Clone copies them
		/// unchanged.
		/// </summary>
		public int m_overrideAfterAtbp = -1;
		public int m_overrideAfterAtbpSetsuna = -1;
		public int m_overrideAfterAddSp = -1;
		public string m_overrideCoolTurnSkillId = null;
		public int m_overrideCoolTurnValue = -1;
		public int m_overrideCoolTurnSetsuna = -1;
		public float m_powBonusRate = 0f;
		public bool m_isRandomTarget = false;
		public bool m_isReverseTarget = false;
		public bool m_isReactionAttack = false;
		public bool m_isFinalAttack = false;
		public bool m_isMachineryAction = false;
		public bool m_isMachineOriginalCommand = false;
		public string m_chaseAttackBuffId = null;
		public string m_counterSkillBuffId = null;
		/// <summary>
		/// A non-null value makes isSetsuna true, and then all three GetAvailable… searches return
		/// null straight away.
		/// </summary>
		public MstSetsunaSystemData.Param m_setsunaData = null;
		public string m_counterSetsunaId = null;
		public bool m_isSublimation = false;
		public bool m_isCounterSetsunaOrSublimation = false;
		public float m_sublimationPowerManageRate = 0;
		public int m_sublimationDamageCollisionCount = 0;
		public string[] m_setsunaCollisionId = null;
		public string[] m_overrideCollisionId = null;
		public ExcelDefine.BattleCollisionValue m_overrideCollisionDamageValue = BattleCollisionValue.None;
		public string m_changeCharacterId = null;
		/// <summary>
		/// Both start-state dictionaries are created in the constructor with capacity 16 and are
		/// never set to null. Clear only empties them, and Clone gives the copy its own
		/// dictionaries.
		/// </summary>
		public Dictionary<BattleCharacter, Vector3> m_startCharaPositionDic = null;
		public Dictionary<BattleCharacter, Vector3> m_startCharaAngleDic = null;
		public MstSkillData.Param m_skillData = null;
		/// <summary>
		/// Starts as a private list holding the sphere's base sublimations.
		/// AddOriginalSourceSkillSetsunaAndSublimation can append more. Duplicate ids are kept on
		/// purpose, because the sublimation searches count them to scale chance and strength.
		/// </summary>
		public List<MstSublimationData.Param> m_sublimationList = null;
		/// <summary>
		/// Forms a singly linked chain. SetChainAction always appends at the tail, and Clear(true)
		/// walks the whole chain recursively.
		/// </summary>
		public BattleActionParameter m_chainAction = null;
		public List<BattleCharacter> m_linkMemberCharaList = null;
		public ExcelDefine.EatType m_eatType = ExcelDefine.EatType.None;
		/// <summary>
		/// One inner list per source sphere's sub slot. GetAvailableSetsunaListPlayerTurn takes at
		/// most one setsuna from each inner list.
		/// </summary>
		private List<List<MstSetsunaSystemData.Param>> m_forceAvailableSetsunaDataList = null;
		/// <summary>
		/// Secondary targets. CheckTargetTerms counts them even for range-only skills, while it
		/// leaves the main targets out for those skills.
		/// </summary>
		public List<BattleCharacter> m_targetAsSubCharaList = null;
		public BattleCharacter m_originalCommand08TargetChara = null;

		/// <summary>
		/// Only the listed arguments are taken from the caller. Everything else is reset to the
		/// same defaults Clear uses, except three things: the machinery flag copies the user's, the
		/// skill data is loaded from master data, and the sublimation list is filled from the
		/// sphere.
		/// </summary>
		public BattleActionParameter(BattleCharacter userChara, List<BattleCharacter> targetCharaList, BattleActionType actionType, BattleSpritniteParameter spritnite, string skillId, string showSkillName, string sequenceId, string itemId = null, int costMp = 0)
		{
			m_userChara = userChara;
			m_targetCharaList = targetCharaList;
			m_actionType = actionType;
			m_spritnite = spritnite;
			m_skillId = skillId;
			m_showSkillName = showSkillName;
			m_sequenceId = sequenceId;
			m_itemId = itemId;
			m_costMp = costMp;
			m_costMoney = 0;
			m_moveToPosition = null;
			m_spinToAngle = null;
			m_itemUseSkillId = null;
			m_overrideAfterAtbp = -1;
			m_overrideAfterAtbpSetsuna = -1;
			m_overrideAfterAddSp = -1;
			m_overrideCoolTurnSkillId = null;
			m_overrideCoolTurnValue = -1;
			m_overrideCoolTurnSetsuna = -1;
			m_powBonusRate = 0f;
			m_isRandomTarget = false;
			m_isReverseTarget = false;
			m_isReactionAttack = false;
			m_isFinalAttack = false;
			m_isMachineryAction = m_userChara.isMachinery;
			m_isMachineOriginalCommand = false;
			m_chaseAttackBuffId = null;
			m_counterSkillBuffId = null;
			m_setsunaData = null;
			m_counterSetsunaId = null;
			m_isSublimation = false;
			m_isCounterSetsunaOrSublimation = false;
			m_sublimationPowerManageRate = 0;
			m_sublimationDamageCollisionCount = 0;
			m_setsunaCollisionId = null;
			m_overrideCollisionId = null;
			m_overrideCollisionDamageValue = BattleCollisionValue.None;
			m_changeCharacterId = null;
			m_startCharaPositionDic = new Dictionary<BattleCharacter, Vector3>(16);
			m_startCharaAngleDic = new Dictionary<BattleCharacter, Vector3>(16);
			// The skill lookup runs only when the id is non-empty. Otherwise m_skillData stays
			// null, and the damage and target helpers receive null.
			m_skillData = (!m_skillId.IsNullOrEmpty()) ? MasterDataManager.instance.GetSkillData(m_skillId) : null;
			m_sublimationList = new List<MstSublimationData.Param>(16);
			// The base sublimations are copied with AddRange into this instance's own list. Later
			// additions therefore never change the sphere's list.
			if (m_spritnite != null && !m_spritnite.baseSublimationDataList.IsNullOrEmpty())
			{
				m_sublimationList.AddRange(m_spritnite.baseSublimationDataList);
			}
			m_chainAction = null;
			m_linkMemberCharaList = null;
			m_eatType = ExcelDefine.EatType.None;
			m_forceAvailableSetsunaDataList = null;
			m_targetAsSubCharaList = null;
			m_originalCommand08TargetChara = null;
		}

		public bool haveChainAction
		{
			get
			{
				return m_chainAction != null;
			}
		}

		public bool isSetsuna
		{
			get
			{
				return m_setsunaData != null;
			}
		}

		public bool isChaseAttack
		{
			get
			{
				return m_chaseAttackBuffId.IsNullOrEmpty() == false;
			}
		}

		public bool isCounterSkill
		{
			get
			{
				return m_counterSkillBuffId.IsNullOrEmpty() == false;
			}
		}

		public bool isBuffCreateCollision
		{
			get
			{
				return m_skillId == "SKL_BUFF_CREATE_COL";
			}
		}

		public bool isPreemptAttack
		{
			get
			{
				return m_skillId == "SKL_PREEMPT_ATTACK";
			}
		}

		/// <summary>
		/// True when any one of the five automatic kinds applies: reaction, chase, counter skill,
		/// buff-created collision, or preemptive attack. These are largely the same kinds that make
		/// the availability searches bail out.
		/// </summary>
		public bool isAutoAction
		{
			get
			{
				if (m_isReactionAttack || isChaseAttack || isCounterSkill || isBuffCreateCollision || isPreemptAttack)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// The sphere wins whenever one is set, even if its setsuna list is null or empty. The
		/// skill's setsuna id is only consulted when no sphere is attached.
		/// </summary>
		public List<MstSetsunaSystemData.Param> spritniteOrSkillSetsunaData
		{
			get
			{
				if (m_spritnite != null)
				{
					return m_spritnite.setsunaData;
				}
				else if (m_skillData != null && !m_skillData.m_setsunaId.IsNullOrEmpty())
				{
					return MasterDataManager.instance.GetSetsunaSystemData(m_skillData.m_setsunaId);
				}
				return null;
			}
		}

		/// <summary>
		/// Returns every field to its default and drops list references, so the instance is no
		/// longer usable until its fields are set again. The constructor-only work, such as skill
		/// lookup and the machinery flag, is not redone here.
		/// </summary>
		public void Clear(bool clearChainAction = false)
		{
			m_userChara = null;
			// Each slot is nulled before the list is cleared. Because the list may be shared with
			// the caller, they see an empty list afterwards.
			if (!m_targetCharaList.IsNullOrEmpty())
			{
				for (int i = 0, count = m_targetCharaList.Count; i < count; ++i)
				{
					m_targetCharaList[i] = null;
				}
				m_targetCharaList.Clear();
			}
			m_targetCharaList = null;
			m_actionType = BattleActionType.None;
			m_spritnite = null;
			m_skillId = null;
			m_showSkillName = null;
			m_sequenceId = null;
			m_itemId = null;
			m_costMp = 0;
			m_costMoney = 0;
			m_moveToPosition = null;
			m_spinToAngle = null;
			m_itemUseSkillId = null;
			m_overrideAfterAtbp = -1;
			m_overrideAfterAtbpSetsuna = -1;
			m_overrideAfterAddSp = -1;
			m_overrideCoolTurnSkillId = null;
			m_overrideCoolTurnValue = -1;
			m_overrideCoolTurnSetsuna = -1;
			m_powBonusRate = 0f;
			m_isRandomTarget = false;
			m_isReverseTarget = false;
			m_isReactionAttack = false;
			m_isFinalAttack = false;
			m_isMachineryAction = false;
			m_isMachineOriginalCommand = false;
			m_chaseAttackBuffId = null;
			m_counterSkillBuffId = null;
			m_setsunaData = null;
			m_counterSetsunaId = null;
			m_isSublimation = false;
			m_isCounterSetsunaOrSublimation = false;
			m_sublimationPowerManageRate = 0;
			m_sublimationDamageCollisionCount = 0;
			m_setsunaCollisionId = null;
			m_overrideCollisionId = null;
			m_overrideCollisionDamageValue = ExcelDefine.BattleCollisionValue.None;
			m_changeCharacterId = null;
			// The dictionaries are emptied but kept. Calling these lines assumes they exist, which
			// the constructor guarantees.
			m_startCharaPositionDic.Clear();
			m_startCharaAngleDic.Clear();
			m_skillData = null;
			if (!m_sublimationList.IsNullOrEmpty())
			{
				m_sublimationList.Clear();
			}
			m_sublimationList = null;
			// Chained actions are cleared only on request, recursively down the chain. Without the
			// flag the link is just dropped and the chained objects stay intact.
			if (clearChainAction && m_chainAction != null)
			{
				m_chainAction.Clear(true);
			}
			m_chainAction = null;
			if (!m_linkMemberCharaList.IsNullOrEmpty())
			{
				m_linkMemberCharaList.Clear();
			}
			m_linkMemberCharaList = null;
			m_eatType = ExcelDefine.EatType.None;
			if (!m_forceAvailableSetsunaDataList.IsNullOrEmpty())
			{
				m_forceAvailableSetsunaDataList.Clear();
			}
			m_forceAvailableSetsunaDataList = null;
			if (!m_targetAsSubCharaList.IsNullOrEmpty())
			{
				for (int i = 0, count = m_targetAsSubCharaList.Count; i < count; ++i)
				{
					m_targetAsSubCharaList[i] = null;
				}
				m_targetAsSubCharaList.Clear();
			}
			m_targetAsSubCharaList = null;
			m_originalCommand08TargetChara = null;
		}

		/// <summary>
		/// Builds through the constructor, which reloads skill data and seeds sublimations from the
		/// sphere. The lines below then overwrite those fields with copies of this instance's
		/// values.
		/// </summary>
		public BattleActionParameter Clone()
		{
			var cloneParam = new BattleActionParameter(m_userChara, m_targetCharaList, m_actionType, m_spritnite, m_skillId, m_showSkillName, m_sequenceId, m_itemId, m_costMp);
			// A copy of the target list replaces the reference the constructor stored. An empty
			// source list becomes null in the clone, not an empty list. The same rule applies to
			// the other copied lists below.
			cloneParam.m_targetCharaList = (!m_targetCharaList.IsNullOrEmpty()) ? new List<BattleCharacter>(m_targetCharaList) : null;
			cloneParam.m_costMoney = m_costMoney;

			cloneParam.m_moveToPosition = m_moveToPosition;
			cloneParam.m_spinToAngle = m_spinToAngle;

			cloneParam.m_itemUseSkillId = m_itemUseSkillId;

			cloneParam.m_overrideAfterAtbp = m_overrideAfterAtbp;
			cloneParam.m_overrideAfterAtbpSetsuna = m_overrideAfterAtbpSetsuna;
			cloneParam.m_overrideAfterAddSp = m_overrideAfterAddSp;
			cloneParam.m_overrideCoolTurnSkillId = m_overrideCoolTurnSkillId;
			cloneParam.m_overrideCoolTurnValue = m_overrideCoolTurnValue;
			cloneParam.m_overrideCoolTurnSetsuna = m_overrideCoolTurnSetsuna;
			cloneParam.m_powBonusRate = m_powBonusRate;

			cloneParam.m_isRandomTarget = m_isRandomTarget;
			cloneParam.m_isReverseTarget = m_isReverseTarget;
			cloneParam.m_isReactionAttack = m_isReactionAttack;
			cloneParam.m_isFinalAttack = m_isFinalAttack;
			cloneParam.m_isMachineryAction = m_isMachineryAction;
			cloneParam.m_isMachineOriginalCommand = m_isMachineOriginalCommand;
			cloneParam.m_chaseAttackBuffId = m_chaseAttackBuffId;
			cloneParam.m_counterSkillBuffId = m_counterSkillBuffId;
			cloneParam.m_setsunaData = m_setsunaData;
			cloneParam.m_counterSetsunaId = m_counterSetsunaId;
			cloneParam.m_isSublimation = m_isSublimation;
			cloneParam.m_isCounterSetsunaOrSublimation = m_isCounterSetsunaOrSublimation;
			cloneParam.m_sublimationPowerManageRate = m_sublimationPowerManageRate;
			cloneParam.m_sublimationDamageCollisionCount = m_sublimationDamageCollisionCount;
			// The setsuna collision id array is shared with the source. The override collision id
			// array just below is duplicated instead.
			cloneParam.m_setsunaCollisionId = m_setsunaCollisionId;
			cloneParam.m_overrideCollisionId = (!m_overrideCollisionId.IsNullOrEmpty()) ? m_overrideCollisionId.Clone() as string[] : null;
			cloneParam.m_overrideCollisionDamageValue = m_overrideCollisionDamageValue;
			cloneParam.m_changeCharacterId = m_changeCharacterId;
			cloneParam.m_startCharaPositionDic = new Dictionary<BattleCharacter, Vector3>(m_startCharaPositionDic);
			cloneParam.m_startCharaAngleDic = new Dictionary<BattleCharacter, Vector3>(m_startCharaAngleDic);

			// This replaces the list the constructor just seeded from the sphere. Sublimations
			// added through AddOriginalSourceSkillSetsunaAndSublimation are therefore kept, and an
			// empty source list yields null.
			cloneParam.m_sublimationList = (!m_sublimationList.IsNullOrEmpty()) ? new List<MstSublimationData.Param>(m_sublimationList) : null;

			// The chain action is shared by reference. Clearing it with Clear(true) on either copy
			// affects both.
			cloneParam.m_chainAction = m_chainAction;
			cloneParam.m_linkMemberCharaList = (!m_linkMemberCharaList.IsNullOrEmpty()) ? new List<BattleCharacter>(m_linkMemberCharaList) : null;
			cloneParam.m_eatType = m_eatType;
			cloneParam.m_forceAvailableSetsunaDataList = (!m_forceAvailableSetsunaDataList.IsNullOrEmpty()) ? new List<List<MstSetsunaSystemData.Param>>(m_forceAvailableSetsunaDataList) : null;
			cloneParam.m_targetAsSubCharaList = (!m_targetAsSubCharaList.IsNullOrEmpty()) ? new List<BattleCharacter>(m_targetAsSubCharaList) : null;
			cloneParam.m_originalCommand08TargetChara = m_originalCommand08TargetChara;
			return cloneParam;
		}

		/// <summary>
		/// Copies the battle simulator's shadow model position and euler angles into the move and
		/// spin targets. When that transform is null, both fields keep their previous values.
		/// </summary>
		public void SetMoveToParam()
		{
			BattleCharacterSimulator charaSimulator = BattleManager.instance.GetBattleCharaSimulator();
			if (charaSimulator.shadowModelTransform != null)
			{
				m_moveToPosition = charaSimulator.shadowModelTransform.position;
				m_spinToAngle = charaSimulator.shadowModelTransform.eulerAngles;
			}
		}

		/// <summary>
		/// Walks recursively to the last link and attaches there. A chain A→B with C added becomes
		/// A→B→C.
		/// </summary>
		public void SetChainAction(BattleActionParameter chainActionParam)
		{
			if (m_chainAction == null)
			{
				m_chainAction = chainActionParam;
			}
			else
			{
				m_chainAction.SetChainAction(chainActionParam);
			}
		}

		/// <summary>
		/// Adds the sub-slot setsuna and base sublimations of the sphere tied to a source skill, so
		/// that follow-up actions keep them. This cannot be called after Clear, because the user
		/// character is null then.
		/// </summary>
		public void AddOriginalSourceSkillSetsunaAndSublimation(string sourceSkillId)
		{
			if (sourceSkillId.IsNullOrEmpty())
				return;

			// The sphere is looked up on the user's status from the skill id. When no sphere
			// matches, nothing is added.
			var spritnite = m_userChara.charaStatus.GetSpritniteFromSkillId(sourceSkillId);
			if (spritnite != null)
			{
				if (spritnite.haveSubSlot)
				{
					// SafeAdd creates the outer list on first use, with capacity 64. The whole
					// setsuna list of the sub sphere is added as one entry.
					m_forceAvailableSetsunaDataList = m_forceAvailableSetsunaDataList.SafeAdd(BattleCommon.GetSpritniteSetsunaData(spritnite.m_subSpritnite), 64);
                }

				var sublimationDataList = spritnite.baseSublimationDataList;
				if (!sublimationDataList.IsNullOrEmpty())
				{
					// The list can be null here, for example in a clone whose source list was
					// empty, so it is recreated before appending.
					if (m_sublimationList == null)
					{
						m_sublimationList = new List<MstSublimationData.Param>(16);
					}
					m_sublimationList.AddRange(sublimationDataList);
				}
			}
		}

		/// <summary>
		/// Returns null for automatic or setsuna actions and for non-player users. Otherwise it
		/// gathers candidates in this order: the sphere or skill source, each forced sub-slot list,
		/// the item source, and finally artifact entries. A null return also means no candidate was
		/// found.
		/// </summary>
		public List<BattleAvailableSetsuna> GetAvailableSetsunaListPlayerTurn()
		{
			if (isSetsuna || isChaseAttack || isCounterSkill || isBuffCreateCollision || isPreemptAttack || !m_userChara.isPlayer)
			{
				return null;
			}
			List<BattleAvailableSetsuna> availableSetsunaList = null;

			//現在使用しようとしている技（連撃/支配含む）のスフィア由来せつな
			var setsunaList = spritniteOrSkillSetsunaData;
			if (!setsunaList.IsNullOrEmpty())
			{
				for (int i = 0; i < setsunaList.Count; i++)
				{
					var setsunaData = setsunaList[i];
					// A negative cost is read as 100. For example, m_costSp = -1 needs at least
					// 100 setsuna points, while m_costSp = 50 needs 50.
					bool availableCostSp = ((setsunaData.m_costSp >= 0) ? setsunaData.m_costSp : 100f) <= m_userChara.battlePoint.setsunaPoint;
					bool availableSpTerms = CheckSpTerms(setsunaData, m_userChara);
					bool availableActionTerms = CheckActionTermsPlayerTurn(setsunaData);
					bool availableTargetTerms = CheckTargetTerms(setsunaData, m_userChara);
					bool availablePartyTerms = CheckPartyTerms(setsunaData, m_userChara);
					bool availablePowerManageFunnelNum = CheckPowerManageFunnelNum(setsunaData, m_userChara);
					// The first entry that passes the five checks ends the scan. If that entry
					// then fails the funnel check, nothing is added for this source and later
					// entries are not tried.
					if (availableCostSp && availableSpTerms && availableActionTerms && availableTargetTerms && availablePartyTerms)
					{
						if (availablePowerManageFunnelNum)
						{
							availableSetsunaList = availableSetsunaList.SafeAdd(new BattleAvailableSetsuna(m_userChara, m_spritnite, setsunaData), 64);
						}
						break; //1種類のみ
					}
				}
			}
			//連撃・支配由来せつな
			if (!m_forceAvailableSetsunaDataList.IsNullOrEmpty())
			{
				// Each inner list is scanned on its own with the same first-match rule. Two
				// sub-slot sources can therefore add two candidates. They are added with no sphere
				// attached.
				for (int i = 0; i < m_forceAvailableSetsunaDataList.Count; i++)
				{
					var forceAvailableSetsunaList = m_forceAvailableSetsunaDataList[i];
					if (forceAvailableSetsunaList.IsNullOrEmpty())
						continue;

					for (int j = 0; j < forceAvailableSetsunaList.Count; j++)
					{
						var setsunaData = forceAvailableSetsunaList[j];
						bool availableCostSp = ((setsunaData.m_costSp >= 0) ? setsunaData.m_costSp : 100f) <= m_userChara.battlePoint.setsunaPoint;
						bool availableSpTerms = CheckSpTerms(setsunaData, m_userChara);
						bool availableActionTerms = CheckActionTermsPlayerTurn(setsunaData);
						bool availableTargetTerms = CheckTargetTerms(setsunaData, m_userChara);
						bool availablePartyTerms = CheckPartyTerms(setsunaData, m_userChara);
						bool availablePowerManageFunnelNum = CheckPowerManageFunnelNum(setsunaData, m_userChara);
						if (availableCostSp && availableSpTerms && availableActionTerms && availableTargetTerms && availablePartyTerms)
						{
							if (availablePowerManageFunnelNum)
							{
								availableSetsunaList = availableSetsunaList.SafeAdd(new BattleAvailableSetsuna(m_userChara, null, setsunaData), 64);
							}
							break; //1種類のみ
						}
					}
				}
			}
			//アイテム香草使用時
			if (m_actionType == BattleActionType.Item && BattleManager.instance.IsEnableArtifactFlag(EventValue.BATTLE_SETSUNA_ITEM_NOT_CONSUME))
			{
				// Only used for item actions while the artifact flag is active. The fixed master
				// id is scanned with the same checks and first-match rule as the other sources.
				var itemNotConsumeSetsuna = MasterDataManager.instance.GetSetsunaSystemData("STN_COM_2000");
				if (!itemNotConsumeSetsuna.IsNullOrEmpty())
				{
					for (int i = 0; i < itemNotConsumeSetsuna.Count; i++)
					{
						var setsunaData = itemNotConsumeSetsuna[i];
						bool availableCostSp = ((setsunaData.m_costSp >= 0) ? setsunaData.m_costSp : 100f) <= m_userChara.battlePoint.setsunaPoint;
						bool availableSpTerms = CheckSpTerms(setsunaData, m_userChara);
						bool availableActionTerms = CheckActionTermsPlayerTurn(setsunaData);
						bool availableTargetTerms = CheckTargetTerms(setsunaData, m_userChara);
						bool availablePartyTerms = CheckPartyTerms(setsunaData, m_userChara);
						bool availablePowerManageFunnelNum = CheckPowerManageFunnelNum(setsunaData, m_userChara);
						if (availableCostSp && availableSpTerms && availableActionTerms && availableTargetTerms && availablePartyTerms)
						{
							if (availablePowerManageFunnelNum)
							{
								availableSetsunaList = availableSetsunaList.SafeAdd(new BattleAvailableSetsuna(m_userChara, null, setsunaData), 64);
							}
							break; //1種類のみ
						}
					}
				}
			}
			//（予約のみ）アーティファクト由来せつな
			if (!availableSetsunaList.IsNullOrEmpty())
			{
				// Artifact entries are only added when some other setsuna was already found. With
				// an empty or null list this block is skipped entirely.
				var artifactReadySetsuna = BattleManager.instance.CheckPassiveAvailableActioning(m_userChara, ExcelDefine.BattleCollisionValue.AddSetsunaSystem);
				if (!artifactReadySetsuna.IsNullOrEmpty())
				{
					for (int i = 0; i < artifactReadySetsuna.Count; i++)
					{
						var artifactData = artifactReadySetsuna[i];
						// A build count of zero or less is treated as 1, so every artifact adds at
						// least one entry.
						int num = BattleManager.instance.GetArtifactBuildNum(artifactData.m_id);
						if (num <= 0)
						{
							num = 1;
						}
						var dummyData1 = new MstSetsunaSystemData.Param();
						dummyData1.m_id = artifactData.m_id;
						dummyData1.m_costSp = 100;
						// Element 0 of the artifact's value params gives the setsuna type.
						// Elements 1 to 7 are copied into a new seven-slot param array, so the
						// artifact data needs at least eight values.
						dummyData1.m_valueType = (int)artifactData.m_valueParam[0].ToEnum<SetsunaSystem>();
						dummyData1.m_param = new string[7];
						for (int j = 0; j < dummyData1.m_param.Length; j++)
						{
							dummyData1.m_param[j] = artifactData.m_valueParam[j+1];
						}
						if (dummyData1.m_valueType == (int)SetsunaSystem.IncreaseSetsunaPower)
						{
							// For item actions, power increase is offered only when an item-use
							// skill id is set.
							if (m_actionType == BattleActionType.Item && m_itemUseSkillId.IsNullOrEmpty())
							{
								continue;
							}
							int powerManage = dummyData1.m_param[0].ToInt();
							// Each extra build lowers the cost by a third of the base, using
							// integer division, and the result is clamped to 100–300. For example,
							// a base of 300 with num = 2 gives 300 − 100 = 200, and num = 4 gives
							// 0, which clamps to 100.
							int costSp = powerManage - powerManage / 3 * (num - 1);
							costSp = Mathf.Clamp(costSp, 1 * 100, 3 * 100);
							dummyData1.m_costSp = costSp;
							if (dummyData1.m_costSp <= m_userChara.battlePoint.setsunaPoint)
							{
								availableSetsunaList.Add(new BattleAvailableSetsuna(m_userChara, null, dummyData1));
							}
						}
						else
						{
							// Non-power types add the same parameter object num times, so all
							// these entries share one instance.
							for (int j = 0; j < num; j++)
							{
								availableSetsunaList.Add(new BattleAvailableSetsuna(m_userChara, null, dummyData1));
							}
						}
					}
				}
			}
			return availableSetsunaList;
		}

		/// <summary>
		/// Searches the sublimations on this action for setsuna entries. Player users and a
		/// non-empty sublimation list are required, and each sublimation id yields at most one
		/// candidate.
		/// </summary>
		public List<BattleAvailableSetsuna> GetAvailableSublimationSetsunaListPlayerTurn()
		{
			if (isSetsuna || isChaseAttack || isCounterSkill || isBuffCreateCollision || isPreemptAttack || !m_userChara.isPlayer || m_sublimationList.IsNullOrEmpty())
			{
				return null;
			}
			List<BattleAvailableSetsuna> availableSetsunaList = null;
			List<string> checkedSamplingIdList = null;

			for (int i = 0; i < m_sublimationList.Count; i++)
			{
				var sublimationData = m_sublimationList[i];
				// A sublimation id is skipped if it already produced a candidate, or if it already
				// failed its chance roll.
				if (!availableSetsunaList.IsNullOrEmpty() && availableSetsunaList.FindIndex(x => { return x.isSublimation && x.m_sublimationData.m_id == sublimationData.m_id; }) >= 0
				|| !checkedSamplingIdList.IsNullOrEmpty() && checkedSamplingIdList.FindIndex(x => { return x == sublimationData.m_id; }) >= 0)
				{
					continue;
				}
				if (BattleCommon.IsSublimationType(sublimationData, ExcelDefine.Sublimation.SetsunaChance))
				{
					// The chance scales with duplicate copies. With m_param = 20 and three entries
					// of the same id the chance is 60, and a roll above 60 marks the id as failed
					// so its other copies are not rolled again.
					var percent = sublimationData.m_param * m_sublimationList.Count(x => x.m_id == sublimationData.m_id);
					var randVal = Common.RandomRange(1, 100);
					if (percent < randVal)
					{
						checkedSamplingIdList = checkedSamplingIdList.SafeAdd(sublimationData.m_id, 64);
						continue;
					}
				}
				var setsunaDataList = BattleManager.instance.GetSetsunaDataFromSublimationId(sublimationData.m_id);
				if (!setsunaDataList.IsNullOrEmpty())
				{
					for (int j = 0; j < setsunaDataList.Count; j++)
					{
						var setsunaData = setsunaDataList[j];
						bool availableActionTerms = CheckActionTermsPlayerTurn(setsunaData);
						bool availableTargetTerms = CheckTargetTerms(setsunaData, m_userChara);
						bool availablePartyTerms = CheckPartyTerms(setsunaData, m_userChara);
						bool availablePowerManageFunnelNum = CheckPowerManageFunnelNum(setsunaData, m_userChara);
						// Unlike the other player sources, this path applies no SP cost or stock
						// check, only the action, target, party and funnel conditions.
						if (availableActionTerms && availableTargetTerms && availablePartyTerms)
						{
							if (availablePowerManageFunnelNum)
							{
								var availableSetsuna = new BattleAvailableSetsuna(m_userChara, m_spritnite, setsunaData);
								availableSetsuna.m_sublimationData = sublimationData;
								// Records how many copies of the id are in the list, the same
								// count that scaled the chance.
								availableSetsuna.m_sublimationNum = m_sublimationList.Count(x => x.m_id == sublimationData.m_id);
								availableSetsunaList = availableSetsunaList.SafeAdd(availableSetsuna, 64);
							}
							break; //1種類のみ
						}
					}
				}
			}
			return availableSetsunaList;
		}

		/// <summary>
		/// Checks counter spheres of living, active player characters against an enemy action. The
		/// caller passes the single action condition that occurred and, when relevant, the
		/// character who died. Each sphere contributes at most one counter setsuna, plus an
		/// optional sub setsuna and sublimation candidates.
		/// </summary>
		public List<BattleAvailableSetsuna> GetAvailableSetsunaListEnemyTurn(ExcelDefine.SetsunaActionTerms checkActionTerms, BattleCharacter deadChara = null)
		{
			if (isSetsuna || isChaseAttack || isCounterSkill || isBuffCreateCollision || isPreemptAttack || !m_userChara.isEnemy)
			{
				return null;
			}
			List<BattleAvailableSetsuna> availableSetsunaList = null;

			//プレイヤー側のバトルキャラをループ
			for (int i = 0; i < BattleManager.instance.battleCharaList.Count; i++)
			{
				var battleChara = BattleManager.instance.battleCharaList[i];
				// Skips non-players, characters that are down or have left, characters with
				// stopped ATB, and characters without counter spheres.
				if (!battleChara.isPlayer || !battleChara.isLiveAndNotBreakaway || battleChara.isAtbpStop || battleChara.charaStatus.counterSpritniteList.IsNullOrEmpty())
				{
					continue;
				}
				//玉のカウンターせつなをループ
				for (int j = 0; j < battleChara.charaStatus.counterSpritniteList.Count; j++)
				{
					var spritnite = battleChara.charaStatus.counterSpritniteList[j];
					var counterSetsunaList = spritnite.counterSetsunaData;
					//カウンターせつなをループ
					if (!counterSetsunaList.IsNullOrEmpty())
					{
						for (int x = 0; x < counterSetsunaList.Count; x++)
						{
							var counterSetsunaData = counterSetsunaList[x];
							// Once a character has used Survive, reaching a Survive entry ends the
							// scan of that sphere, so later entries are not tried either.
							if ((SetsunaSystem)counterSetsunaData.m_valueType == ExcelDefine.SetsunaSystem.Survive && battleChara.battlePoint.usedSetsunaSurvive)
							{
								break;
							}
							// A counter that replaces avoiding with a chain action ends the scan
							// while the current action already has a chain.
							if ((SetsunaSystem)counterSetsunaData.m_valueType == ExcelDefine.SetsunaSystem.ReplaceAvoidChainAction && BattleManager.instance.actioningParamHaveChainAction)
							{
								break;
							}
							bool availableCostSp = ((counterSetsunaData.m_costSp >= 0) ? counterSetsunaData.m_costSp : 100f) <= battleChara.battlePoint.setsunaPoint;
							bool availableSpTerms = CheckSpTerms(counterSetsunaData, battleChara);
							bool availableActionTerms = CheckActionTermsEnemyTurn(counterSetsunaData, checkActionTerms, battleChara, deadChara);
							bool availableTargetTerms = CheckTargetTerms(counterSetsunaData, battleChara);
							bool availablePartyTerms = CheckPartyTerms(counterSetsunaData, battleChara);
							bool availablePowerManageFunnelNum = CheckPowerManageFunnelNum(counterSetsunaData, battleChara);
							if (availableCostSp && availableSpTerms && availableActionTerms && availableTargetTerms && availablePartyTerms)
							{
								if (availablePowerManageFunnelNum)
								{
									var availableSetsuna = new BattleAvailableSetsuna(battleChara, spritnite, counterSetsunaData);
									// Picks the action condition for the sub setsuna and
									// sublimation checks. Physical and magical counters count as
									// attacks, a sequence counts as an attack if any collision in
									// its params deals damage, and anything else counts as another
									// skill.
									var checkActionTermsNoSetsunaStop = SetsunaActionTerms.UseOtherSkill;
									var valueType =((SetsunaSystem)counterSetsunaData.m_valueType);
									if (valueType == SetsunaSystem.PhysicalCounter || valueType == SetsunaSystem.MagicalCounter)
									{
										checkActionTermsNoSetsunaStop = SetsunaActionTerms.UseAttackSkill;
									}
									else if (valueType == SetsunaSystem.PlaySequence)
									{
										// The scan of collision ids starts at param index 2, and
										// empty slots are skipped.
										for (int cnt = 2; cnt < counterSetsunaData.m_param.Length; cnt++)
										{
											if (counterSetsunaData.m_param[cnt].IsNullOrEmpty())
											{
												continue;
											}
											var collisionData = MasterDataManager.instance.GetBattleCollisionData(counterSetsunaData.m_param[cnt]);
											if (collisionData != null && !collisionData.m_valueParamList.IsNullOrEmpty())
											{
												if (collisionData.m_valueParamList.FindIndex(BattleCommon.IsDamageTypeCollision) >= 0)
												{
													checkActionTermsNoSetsunaStop = SetsunaActionTerms.UseAttackSkill;
													break;
												}
											}
										}
									}
									// These flags are written as soon as a candidate is accepted.
									// This happens inside the search itself, so calling it changes
									// battle state even if the result is not used.
									battleChara.battlePoint.isTurnCounterSpritnite = true; //このターンのカウンター玉による発動は確定
									availableSetsuna.m_subSetsunaData = GetAvailableCounterSubSetsuna(battleChara, spritnite, counterSetsunaData, checkActionTermsNoSetsunaStop, deadChara);
									availableSetsunaList = availableSetsunaList.SafeAdd(availableSetsuna, 64);

									availableSetsunaList = availableSetsunaList.SafeAddRange(GetAvailableCounterSublimationSetsunaList(battleChara, spritnite, counterSetsunaData, checkActionTermsNoSetsunaStop, deadChara), 64);
									if ((SetsunaSystem)counterSetsunaData.m_valueType == ExcelDefine.SetsunaSystem.Survive)
									{
										battleChara.battlePoint.usedSetsunaSurvive = true;
									}
								}
								break; //1種類のみ
							}
						}
					}
				}
			}

			return availableSetsunaList;
		}

		/// <summary>
		/// Returns the first non-cancel setsuna of the counter sphere that passes every check, and
		/// marks the character's turn setsuna flag. If that first passing entry fails the funnel
		/// check, it returns null.
		/// </summary>
		private MstSetsunaSystemData.Param GetAvailableCounterSubSetsuna(BattleCharacter battleChara, BattleSpritniteParameter spritnite, MstSetsunaSystemData.Param counterSetsunaData, ExcelDefine.SetsunaActionTerms checkActionTerms, BattleCharacter deadChara)
		{
			//カウンターせつな由来の玉からせつな取得
			var setsunaList = spritnite.setsunaData;
			if (!setsunaList.IsNullOrEmpty())
			{
				for (int j = 0; j < setsunaList.Count; j++)
				{
					var availableSetsunaData = setsunaList[j];
					if ((SetsunaSystem)availableSetsunaData.m_valueType == SetsunaSystem.Cancel)
					{
						continue;
					}
					bool availableCostSp = ((availableSetsunaData.m_costSp >= 0) ? availableSetsunaData.m_costSp : 100f) <= battleChara.battlePoint.setsunaPoint;
					bool availableSpTerms = CheckSpTerms(availableSetsunaData, battleChara);
					bool availableActionTerms = CheckActionTermsEnemyTurn(availableSetsunaData, checkActionTerms, battleChara, deadChara);
					bool availableTargetTerms = CheckTargetTerms(availableSetsunaData, battleChara);
					bool availablePartyTerms = CheckPartyTerms(availableSetsunaData, battleChara);
					bool availablePowerManageFunnelNum = CheckPowerManageFunnelNum(availableSetsunaData, battleChara);
					if (availableCostSp && availableSpTerms && availableActionTerms && availableTargetTerms && availablePartyTerms)
					{
						if (availablePowerManageFunnelNum)
						{
							battleChara.battlePoint.isTurnSetsunaSystem = true;
							return availableSetsunaData;
						}
						break; //1種類のみ
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Works like the player-turn sublimation search, but over the counter sphere's base
		/// sublimations and skipping cancel entries. Each candidate keeps the counter setsuna as
		/// its main data, with the sublimation setsuna attached.
		/// </summary>
		private List<BattleAvailableSetsuna> GetAvailableCounterSublimationSetsunaList(BattleCharacter battleChara, BattleSpritniteParameter spritnite, MstSetsunaSystemData.Param counterSetsunaData, ExcelDefine.SetsunaActionTerms checkActionTerms, BattleCharacter deadChara)
		{
			var sublimationList = spritnite.baseSublimationDataList;
			if (sublimationList.IsNullOrEmpty())
			{
				return null;
			}
			List<BattleAvailableSetsuna> availableSetsunaList = null;
			List<string> checkedSamplingIdList = null;

			for (int i = 0; i < sublimationList.Count; i++)
			{
				var sublimationData = sublimationList[i];
				if (!availableSetsunaList.IsNullOrEmpty() && availableSetsunaList.FindIndex(x => { return x.isSublimation && x.m_sublimationData.m_id == sublimationData.m_id; }) >= 0
				|| !checkedSamplingIdList.IsNullOrEmpty() && checkedSamplingIdList.FindIndex(x => { return x == sublimationData.m_id; }) >= 0)
				{
					continue;
				}
				if (BattleCommon.IsSublimationType(sublimationData, ExcelDefine.Sublimation.SetsunaChance))
				{
					var percent = sublimationData.m_param * sublimationList.Count(x => x.m_id == sublimationData.m_id);
					var randVal = Common.RandomRange(1, 100);
					if (percent < randVal)
					{
						checkedSamplingIdList = checkedSamplingIdList.SafeAdd(sublimationData.m_id, 64);
						continue;
					}
				}
				var setsunaDataList = BattleManager.instance.GetSetsunaDataFromSublimationId(sublimationData.m_id);
				if (!setsunaDataList.IsNullOrEmpty())
				{
					for (int j = 0; j < setsunaDataList.Count; j++)
					{
						var setsunaData = setsunaDataList[j];
						if ((SetsunaSystem)setsunaData.m_valueType == SetsunaSystem.Cancel)
						{
							continue;
						}
						bool availableActionTerms = CheckActionTermsEnemyTurn(setsunaData, checkActionTerms, battleChara, deadChara);
						bool availableTargetTerms = CheckTargetTerms(setsunaData, battleChara);
						bool availablePartyTerms = CheckPartyTerms(setsunaData, battleChara);
						bool availablePowerManageFunnelNum = CheckPowerManageFunnelNum(setsunaData, battleChara);
						if (availableActionTerms && availableTargetTerms && availablePartyTerms)
						{
							if (availablePowerManageFunnelNum)
							{
								var availableSetsuna = new BattleAvailableSetsuna(battleChara, spritnite, counterSetsunaData);
								availableSetsuna.m_sublimationSetsunaData = setsunaData;
								availableSetsuna.m_sublimationData = sublimationData;
								availableSetsuna.m_sublimationNum = sublimationList.Count(x => x.m_id == sublimationData.m_id);
								availableSetsunaList = availableSetsunaList.SafeAdd(availableSetsuna, 64);
							}
							break; //1種類のみ
						}
					}
				}
			}
			return availableSetsunaList;
		}

		/// <summary>
		/// None always passes. StockSp1 to StockSp3 need at least 1, 2 or 3 stocked points
		/// respectively, and any other value fails.
		/// </summary>
		private bool CheckSpTerms(MstSetsunaSystemData.Param setsunaData, BattleCharacter setsunaUserChara)
		{
			var terms = (ExcelDefine.SetsunaSpTerms)setsunaData.m_spTerms;
			if (terms == ExcelDefine.SetsunaSpTerms.None)
			{
				return true;
			}
			switch (terms)
			{
				case ExcelDefine.SetsunaSpTerms.StockSp1:
					if (setsunaUserChara.battlePoint.setsunaStock >= 1)
					{
						return true;
					}
					break;
				case ExcelDefine.SetsunaSpTerms.StockSp2:
					if (setsunaUserChara.battlePoint.setsunaStock >= 2)
					{
						return true;
					}
					break;
				case ExcelDefine.SetsunaSpTerms.StockSp3:
					if (setsunaUserChara.battlePoint.setsunaStock >= 3)
					{
						return true;
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// The action conditions are flags, and the check passes if any one set flag matches the
		/// current action. Only player users with attack, skill or item actions can match, and the
		/// attack versus other split uses IsDamageSkill on this action's skill.
		/// </summary>
		private bool CheckActionTermsPlayerTurn(MstSetsunaSystemData.Param setsunaData)
		{
			var terms = (ExcelDefine.SetsunaActionTerms)setsunaData.m_actionTerms;
			if (terms == ExcelDefine.SetsunaActionTerms.None)
			{
				return true;
			}
			var termsArray = Enum.GetValues(typeof(ExcelDefine.SetsunaActionTerms));
			for (int i = 0; i < termsArray.Length; i++)
			{
				var t = (ExcelDefine.SetsunaActionTerms)termsArray.GetValue(i);
				if (t == ExcelDefine.SetsunaActionTerms.None || !terms.HasFlag(t))
				{
					continue;
				}
				switch (t)
				{
					case ExcelDefine.SetsunaActionTerms.UseSkill:
						if (m_userChara.isPlayer && (m_actionType == BattleActionType.Attack || m_actionType == BattleActionType.Skill))
						{
							return true;
						}
						break;
					case ExcelDefine.SetsunaActionTerms.UseAttackSkill:
						if (m_userChara.isPlayer && (m_actionType == BattleActionType.Attack || m_actionType == BattleActionType.Skill) && BattleCommon.IsDamageSkill(m_skillData))
						{
							return true;
						}
						break;
					case ExcelDefine.SetsunaActionTerms.UseOtherSkill:
						if (m_userChara.isPlayer && (m_actionType == BattleActionType.Attack || m_actionType == BattleActionType.Skill) && !BattleCommon.IsDamageSkill(m_skillData))
						{
							return true;
						}
						break;
					case ExcelDefine.SetsunaActionTerms.UseItem:
						if (m_userChara.isPlayer && m_actionType == BattleActionType.Item)
						{
							return true;
						}
						break;
				}
			}
			return false;
		}

		/// <summary>
		/// The single occurred condition must be among the entry's flags. ReceiveDeadSelf
		/// additionally requires the setsuna user to be the one who died, and a None condition from
		/// the caller always fails unless the entry itself has no conditions.
		/// </summary>
		private bool CheckActionTermsEnemyTurn(MstSetsunaSystemData.Param setsunaData, ExcelDefine.SetsunaActionTerms checkTerms, BattleCharacter userChara, BattleCharacter deadChara)
		{
			var terms = (ExcelDefine.SetsunaActionTerms)setsunaData.m_actionTerms;
			if (terms == ExcelDefine.SetsunaActionTerms.None)
			{
				return true;
			}
			if (checkTerms == ExcelDefine.SetsunaActionTerms.None || !terms.HasFlag(checkTerms))
			{
				return false;
			}
			if (checkTerms == ExcelDefine.SetsunaActionTerms.ReceiveDeadSelf && userChara != deadChara)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Target flags are combined with OR. Single and multi hits use the total target count,
		/// while Self and party checks look for the user or an ally in the target lists.
		/// </summary>
		private bool CheckTargetTerms(MstSetsunaSystemData.Param setsunaData, BattleCharacter setsunaUserChara)
		{
			var terms = (ExcelDefine.SetsunaTargetTerms)setsunaData.m_targetTerms;
			if (terms == ExcelDefine.SetsunaTargetTerms.None)
			{
				return true;
			}
			// For range-only skills the main targets are ignored and only secondary targets count.
			// For example, a non-range skill with one main and one secondary target has a count of
			// 2 and meets HitMulti.
			int targetCount = 0;
			if (!BattleCommon.IsTargetSkill(m_skillData, ExcelDefine.SkillSelectTarget.RangeOnly)) 
			{ 
				targetCount += (!m_targetCharaList.IsNullOrEmpty()) ? m_targetCharaList.Count : 0; 
			}
			targetCount += (!m_targetAsSubCharaList.IsNullOrEmpty()) ? m_targetAsSubCharaList.Count : 0;
			var termsArray = Enum.GetValues(typeof(ExcelDefine.SetsunaTargetTerms));
			for (int i = 0; i < termsArray.Length; i++)
			{
				var t = (ExcelDefine.SetsunaTargetTerms)termsArray.GetValue(i);
				if (t == ExcelDefine.SetsunaTargetTerms.None || !terms.HasFlag(t))
				{
					continue;
				}
				switch (t)
				{
					case ExcelDefine.SetsunaTargetTerms.Self:
						if ((!BattleCommon.IsTargetSkill(m_skillData, ExcelDefine.SkillSelectTarget.RangeOnly) && !m_targetCharaList.IsNullOrEmpty() && m_targetCharaList.Contains(setsunaUserChara))
							|| (!m_targetAsSubCharaList.IsNullOrEmpty() && m_targetAsSubCharaList.Contains(setsunaUserChara)))
						{ //範囲を除く
							return true;
						}
						break;
					case ExcelDefine.SetsunaTargetTerms.HitSingle:
						if (targetCount == 1)
						{
							return true;
						}
						break;
					case ExcelDefine.SetsunaTargetTerms.HitMulti:
						if (targetCount >= 2)
						{
							return true;
						}
						break;
					case ExcelDefine.SetsunaTargetTerms.HitParty:
						{ //範囲を除く
							// The user is excluded, so only another party member among the targets
							// satisfies this flag.
							var index = (!BattleCommon.IsTargetSkill(m_skillData, ExcelDefine.SkillSelectTarget.RangeOnly) && !m_targetCharaList.IsNullOrEmpty()) ? m_targetCharaList.FindIndex(x => x != setsunaUserChara && x.IsParty(setsunaUserChara)) : -1;
							if (index >= 0 || (!m_targetAsSubCharaList.IsNullOrEmpty() && m_targetAsSubCharaList.FindIndex(x => x != setsunaUserChara && x.IsParty(setsunaUserChara)) >= 0))
							{
								return true;
							}
						}
						break;
				}
			}
			return false;
		}

		/// <summary>
		/// Party flags are combined with AND: every set flag must hold, and the first one that
		/// fails returns false. HP and MP ratios are compared against 50 or 30 for living members
		/// of the user's party.
		/// </summary>
		private bool CheckPartyTerms(MstSetsunaSystemData.Param setsunaData, BattleCharacter setsunaUserChara)
		{
			var terms = (ExcelDefine.SetsunaPartyTerms)setsunaData.m_partyTerms;
			if (terms == ExcelDefine.SetsunaPartyTerms.None)
			{
				return true;
			}
			var termsArray = Enum.GetValues(typeof(ExcelDefine.SetsunaPartyTerms));
			for (int i = 0; i < termsArray.Length; i++)
			{
				var t = (ExcelDefine.SetsunaPartyTerms)termsArray.GetValue(i);
				if (t == ExcelDefine.SetsunaPartyTerms.None || !terms.HasFlag(t))
				{
					continue;
				}
				switch (t)
				{
					case ExcelDefine.SetsunaPartyTerms.Machinery:
						if (setsunaUserChara.isMachinery == false)
						{
							return false;
						}
						break;
					case ExcelDefine.SetsunaPartyTerms.HalfHp:
						if (BattleManager.instance.battleCharaList.FindIndex(x => x.isLiveAndNotBreakaway && x.IsParty(setsunaUserChara) && x.charaStatus.nowHitPointRatio <= 50) < 0)
						{
							return false;
						}
						break;
					case ExcelDefine.SetsunaPartyTerms.FewHp:
						if (BattleManager.instance.battleCharaList.FindIndex(x => x.isLiveAndNotBreakaway && x.IsParty(setsunaUserChara) && x.charaStatus.nowHitPointRatio <= 30) < 0)
						{
							return false;
						}
						break;
					case ExcelDefine.SetsunaPartyTerms.FewMp:
						if (BattleManager.instance.battleCharaList.FindIndex(x => x.isLiveAndNotBreakaway && x.IsParty(setsunaUserChara) && x.charaStatus.nowMagicPointRatio <= 30) < 0)
						{
							return false;
						}
						break;
					case ExcelDefine.SetsunaPartyTerms.NoLimitBit:
						{
							var funnelNum = setsunaUserChara.usableFunnelNum;
							// The no-limit flag needs fewer than 4 usable funnels, and the limit
							// flag below needs 4 or more.
							if (funnelNum >= 4)
							{
								return false;
							}
						}
						break;
					case ExcelDefine.SetsunaPartyTerms.LimitBit:
						{
							var funnelNum = setsunaUserChara.usableFunnelNum;
							if (funnelNum < 4)
							{
								return false;
							}
						}
						break;
				}
			}
			return true;
		}

		/// <summary>
		/// Only power-manage setsuna whose first param names the funnel-count type are restricted.
		/// They need a living party member with the fixed character id, and every other setsuna
		/// passes.
		/// </summary>
		private bool CheckPowerManageFunnelNum(MstSetsunaSystemData.Param setsunaData, BattleCharacter setsunaUserChara)
		{
			if (setsunaData.m_valueType == (int)SetsunaSystem.PowerManage)
			{
				if (setsunaData.m_param[0] == ExcelDefine.PowerManageType.FunnelNum.ToString())
				{
					for (int i = 0; i < BattleManager.instance.battleCharaList.Count; i++)
					{
						if (BattleManager.instance.battleCharaList[i].isLiveAndNotBreakaway && BattleManager.instance.battleCharaList[i].IsParty(setsunaUserChara) && BattleManager.instance.battleCharaList[i].charaStatus.characterId == "CP_0002")
						{
							return true;
						}
					}
					return false;
				}
			}
			return true;
		}
	}
}
