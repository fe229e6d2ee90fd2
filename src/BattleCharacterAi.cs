using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// Chooses a skill and targets for a computer-controlled fighter from its enemy AI rows, and
	/// tracks per-AI-id and per-skill cooldowns between actions.
	/// </summary>
	public class BattleCharacterAi
	{
		/// <summary>
		/// Cooldown entry keyed by an AI id or a skill id; a nonzero m_intervalTurn blocks that id
		/// from being chosen.
		/// </summary>
		private class IntervalTurn
		{
			public string m_id;

			public int m_intervalTurn;

			public IntervalTurn(string id, int intervalTurn)
			{
				m_id = id;
				m_intervalTurn = intervalTurn;
			}
		}
		private BattleCharacter m_selfBattleChara;

		private List<MstEnemyAiData.Param> m_selfAiDataList;

		private List<MstEnemyAiData.Param> m_firstAttackList;

		private List<MstEnemyAiData.Param> m_finalAttackList;

		private List<MstEnemyAiData.Param> m_randomTargetAttackList;

		private List<MstEnemyAiData.Param> m_normalAttackList;

		private List<IntervalTurn> m_intervalTurnAiIdList = new List<IntervalTurn>(64);

		private List<IntervalTurn> m_intervalTurnSkillIdList = new List<IntervalTurn>(64);

		private string m_selectedAiId;

		private string m_selectedSkillId;

		/// <summary>
		/// Set by FinishAction from the chosen row's m_nextAiId; tried once, ahead of normal
		/// selection, on the next call, then cleared whether or not it could be used.
		/// </summary>
		private string m_forceNextAiId;

		public List<MstEnemyAiData.Param> selfAiDataList => m_selfAiDataList;

		public bool haveAiData => !m_selfAiDataList.IsNullOrEmpty();

		public bool haveFirstAttack => !m_firstAttackList.IsNullOrEmpty();

		public bool haveFinalAttack => !m_finalAttackList.IsNullOrEmpty();

		/// <summary>
		/// The four sub-lists are split from one master list, so a row may appear in several. Rows
		/// flagged both first and final are left out of m_normalAttackList, and
		/// m_randomTargetAttackList ignores those flags.
		/// </summary>
		public void Initialize(BattleCharacter battleChara)
		{
			m_selfBattleChara = battleChara;
			if (!battleChara.charaStatus.characterId.IsNullOrEmpty())
			{
				m_selfAiDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyAiData(battleChara.charaStatus.characterId);
				if (!m_selfAiDataList.IsNullOrEmpty())
				{
					m_firstAttackList = m_selfAiDataList.FindAll((MstEnemyAiData.Param x) => x.m_isFirstAttack);
					m_finalAttackList = m_selfAiDataList.FindAll((MstEnemyAiData.Param x) => x.m_isFinalAttack);
					m_randomTargetAttackList = m_selfAiDataList.FindAll((MstEnemyAiData.Param x) => x.m_isDebuffRandomTargetAttack);
					// If the character has no id or no AI rows, the sub-lists stay null, and
					// haveAiData is false.
					m_normalAttackList = m_selfAiDataList.FindAll((MstEnemyAiData.Param x) => !x.m_isFirstAttack && !x.m_isFinalAttack);
				}
			}
		}

		public void Uninitialize()
		{
			m_selfBattleChara = null;
			m_selfAiDataList = null;
			m_firstAttackList = null;
			m_finalAttackList = null;
			m_randomTargetAttackList = null;
			m_normalAttackList = null;
			m_intervalTurnAiIdList.Clear();
			m_intervalTurnSkillIdList.Clear();
			m_selectedAiId = null;
			m_selectedSkillId = null;
		}

		/// <summary>
		/// Targets a given skill without any AI conditions. A linked skill whose teammates can't be
		/// found yields no targets, so the return value is false.
		/// </summary>
		public bool GetForceUseSkillTarget(string skillId, out List<BattleCharacter> targetList, out List<BattleCharacter> linkMemberList)
		{
			targetList = null;
			linkMemberList = null;
			MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(skillId);
			if (skillData != null)
			{
				targetList = BattleCommon.GetDefaultTargetCharaList(m_selfBattleChara, skillData, true, false, false, null);
				ExcelDefine.LinkMemberType linkMemberType = (ExcelDefine.LinkMemberType)skillData.m_linkMemberType;
				if (skillData.m_linkMemberCount != 0 && linkMemberType != 0)
				{
					linkMemberList = GetLinkSkillMemberList(skillData.m_linkMemberCount, linkMemberType);
					if (linkMemberList.IsNullOrEmpty())
					{
						if (!targetList.IsNullOrEmpty())
						{
							targetList.Clear();
						}
						targetList = null;
					}
				}
			}
			return !targetList.IsNullOrEmpty();
		}

		/// <summary>
		/// Returns false with skillId possibly set to the previous choice: skillId is copied from
		/// m_selectedSkillId even when nothing new was picked.
		/// </summary>
		public bool GetUseSkillAndTarget(out string skillId, out List<BattleCharacter> targetList, out List<BattleCharacter> linkMemberList, out bool isReverseTarget, bool isFirstAttack, bool isFinalAttack)
		{
			skillId = null;
			targetList = null;
			linkMemberList = null;
			isReverseTarget = false;
			if (!haveAiData)
			{
				return false;
			}
			string sealedSkillId = default(string);
			m_selfBattleChara.charaStatus.GetDebuffParamSealedSkill(out sealedSkillId);
			MstEnemyAiData.Param param = null;
			bool flag = false;
			List<MstEnemyAiData.Param> list = null;
			// First attacks fall through to the final or normal path when none exist, but a final
			// attack with no rows yields nothing rather than falling back.
			if (isFirstAttack && haveFirstAttack)
			{
				list = m_firstAttackList;
			}
			else if (isFinalAttack)
			{
				list = m_finalAttackList;
			}
			else
			{
				// Under the RandomTarget debuff the forced next AI is neither used nor cleared, so
				// it waits for a turn without that debuff.
				if (m_selfBattleChara.IsDebuffType(ExcelDefine.Debuff.RandomTarget))
				{
					list = m_randomTargetAttackList;
					flag = true;
				}
				else
				{
					if (!m_forceNextAiId.IsNullOrEmpty())
					{
						// A forced AI whose skill is sealed, or whose conditions leave no target,
						// is dropped and normal selection runs instead.
						int num = m_selfAiDataList.FindIndex((MstEnemyAiData.Param x) => x.m_aiId == m_forceNextAiId && (sealedSkillId.IsNullOrEmpty() || x.m_skillId != sealedSkillId));
						if (num >= 0)
						{
							bool flag2 = default(bool);
							List<BattleCharacter> targetListFromAiData = GetTargetListFromAiData(m_selfAiDataList[num], isRandomTarget: false, out flag2);
							if (!targetListFromAiData.IsNullOrEmpty())
							{
								param = m_selfAiDataList[num];
								m_selectedAiId = param.m_aiId;
								m_selectedSkillId = param.m_skillId;
								targetList = targetListFromAiData;
								isReverseTarget = flag2;
							}
						}
						m_forceNextAiId = null;
					}
					if (param == null)
					{
						list = m_normalAttackList;
					}
				}
			}
			if (!list.IsNullOrEmpty())
			{
				List<MstEnemyAiData.Param> list2 = null;
				List<List<BattleCharacter>> list3 = null;
				// list2, list3 and list4 are filled together, so one index selects a row, its
				// targets and its reverse flag.
				List<bool> list4 = new List<bool>(list.Count);
				for (int i = 0; i < list.Count; i++)
				{
					// Sealed skills are skipped before any condition check, so they never get
					// targets.
					if (!sealedSkillId.IsNullOrEmpty() && sealedSkillId == list[i].m_skillId)
					{
						continue;
					}
					bool item = false;
					List<BattleCharacter> targetListFromAiData2 = GetTargetListFromAiData(list[i], flag, out item);
					if (!targetListFromAiData2.IsNullOrEmpty())
					{
						list2 = list2.SafeAdd(list[i]);
						list3 = list3.SafeAdd(targetListFromAiData2);
						list4.Add(item);
					}
				}
				if (!list2.IsNullOrEmpty())
				{
					int index = 0;
					if (flag)
					{
						// Confused characters pick uniformly among usable rows and ignore
						// m_actionRate. Example: with three rows, each has a one-in-three chance.
						index = Common.RandomRange(0, list2.Count - 1);
					}
					else
					{
						float[] array = new float[list2.Count];
						for (int j = 0; j < list2.Count; j++)
						{
							array[j] = list2[j].m_actionRate;
						}
						// Rows are weighted by m_actionRate. Example: rates 10, 30 and 60 give
						// roughly 10%, 30% and 60%.
						index = Common.RandomChoose(array);
					}
					param = list2[index];
					m_selectedAiId = param.m_aiId;
					m_selectedSkillId = param.m_skillId;
					targetList = list3[index];
					isReverseTarget = list4[index];
				}
			}
			skillId = m_selectedSkillId;
			if (param != null)
			{
				// Link members are fetched again here, after targeting, to return them to the
				// caller; GetTargetListFromAiData only checked that they exist.
				MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(m_selectedSkillId);
				ExcelDefine.LinkMemberType linkMemberType = (ExcelDefine.LinkMemberType)skillData.m_linkMemberType;
				if (skillData.m_linkMemberCount != 0 && linkMemberType != 0)
				{
					linkMemberList = GetLinkSkillMemberList(skillData.m_linkMemberCount, linkMemberType);
				}
				// The chosen AI id and skill id get their cooldowns reset to the row's values.
				// FinishAction skips the chosen ids, so a cooldown of 2 blocks the next two
				// actions.
				int num2 = m_intervalTurnAiIdList.FindIndex((IntervalTurn x) => x.m_id == m_selectedAiId);
				if (num2 >= 0)
				{
					m_intervalTurnAiIdList[num2].m_intervalTurn = param.m_intervalTurnAiId;
				}
				else
				{
					m_intervalTurnAiIdList.Add(new IntervalTurn(m_selectedAiId, param.m_intervalTurnAiId));
				}
				num2 = m_intervalTurnSkillIdList.FindIndex((IntervalTurn x) => x.m_id == m_selectedSkillId);
				if (num2 >= 0)
				{
					m_intervalTurnSkillIdList[num2].m_intervalTurn = param.m_intervalTurnSkillId;
				}
				else
				{
					m_intervalTurnSkillIdList.Add(new IntervalTurn(m_selectedSkillId, param.m_intervalTurnSkillId));
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Ticks every other cooldown down by one and never below zero. It must run after
		/// GetUseSkillAndTarget so the chosen ids keep their full cooldown this turn.
		/// </summary>
		public void FinishAction()
		{
			for (int i = 0; i < m_intervalTurnAiIdList.Count; i++)
			{
				if (m_intervalTurnAiIdList[i].m_id != m_selectedAiId && m_intervalTurnAiIdList[i].m_intervalTurn > 0)
				{
					m_intervalTurnAiIdList[i].m_intervalTurn--;
				}
			}
			for (int j = 0; j < m_intervalTurnSkillIdList.Count; j++)
			{
				if (m_intervalTurnSkillIdList[j].m_id != m_selectedSkillId && m_intervalTurnSkillIdList[j].m_intervalTurn > 0)
				{
					m_intervalTurnSkillIdList[j].m_intervalTurn--;
				}
			}
			// m_selectedSkillId is not cleared here, so it is still excluded from the next tick if
			// no new skill is chosen.
			if (!m_selectedAiId.IsNullOrEmpty())
			{
				int num = m_selfAiDataList.FindIndex((MstEnemyAiData.Param x) => x.m_aiId == m_selectedAiId);
				if (num >= 0 && !m_selfAiDataList[num].m_nextAiId.IsNullOrEmpty())
				{
					m_forceNextAiId = m_selfAiDataList[num].m_nextAiId;
				}
				m_selectedAiId = null;
			}
		}

		/// <summary>
		/// Returns the targets for one AI row, or null when its skill is unknown or any condition
		/// fails. Most checks empty the list instead of returning early, so all checks run.
		/// </summary>
		private List<BattleCharacter> GetTargetListFromAiData(MstEnemyAiData.Param aiData, bool isRandomTarget, out bool isReverseTarget)
		{
			isReverseTarget = false;
			MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(aiData.m_skillId);
			if (skillData == null)
			{
				return null;
			}
			ExcelDefine.SkillSelectTarget skillSelectTarget = (ExcelDefine.SkillSelectTarget)skillData.m_selectTarget;
			List<BattleCharacter> list = BattleCommon.GetPlanTargetCharaList(m_selfBattleChara, skillSelectTarget);
			// The random-target path skips every distance, HP, turn, cooldown and flag condition.
			if (isRandomTarget)
			{
				int value = 0;
				bool value2 = false;
				if (m_selfBattleChara.charaStatus.GetDebuffParamRandomTarget(out value, out value2))
				{
					List<BattleCharacter> list2 = null;
					ExcelDefine.SkillSelectTarget skillSelectTarget2 = BattleCommon.ReverseSkillSelectTargetType(skillSelectTarget);
					if (skillSelectTarget2 != skillSelectTarget)
					{
						list2 = BattleCommon.GetPlanTargetCharaList(m_selfBattleChara, skillSelectTarget2);
					}
					// The reverse chance is value percent. Example: value 30 reverses when a roll
					// from 1 to 100 is 30 or less; value2 forces reversal.
					isReverseTarget = value2 || Common.RandomRange(1, 100) <= value;
					if (isReverseTarget && !list2.IsNullOrEmpty())
					{
						list2.RemoveAll((BattleCharacter x) => x == m_selfBattleChara);
						if (!list2.IsNullOrEmpty())
						{
							return BattleCommon.GetDefaultTargetCharaList(m_selfBattleChara, skillData, true, false, false, list2);
						}
					}
					isReverseTarget = false;
					// Self is removed from normal targets only when others remain, so a lone
					// self-target survives.
					if (!list.IsNullOrEmpty() && list.Count >= 2)
					{
						list.RemoveAll((BattleCharacter x) => x == m_selfBattleChara);
					}
					return BattleCommon.GetDefaultTargetCharaList(m_selfBattleChara, skillData, true, false, false, list);
				}
				return null;
			}
			if (list.IsNullOrEmpty())
			{
				return null;
			}
			ExcelDefine.LinkMemberType linkMemberType = (ExcelDefine.LinkMemberType)skillData.m_linkMemberType;
			if (skillData.m_linkMemberCount != 0 && linkMemberType != 0)
			{
				List<BattleCharacter> linkSkillMemberList = GetLinkSkillMemberList(skillData.m_linkMemberCount, linkMemberType);
				if (linkSkillMemberList.IsNullOrEmpty())
				{
					return null;
				}
			}
			List<BattleCharacter> list3 = (!m_selfBattleChara.isPlayer) ? SingletonMonoBehaviour<BattleManager>.instance.battleCharaListEnemy : SingletonMonoBehaviour<BattleManager>.instance.battleCharaListPlayer;
			List<BattleCharacter> list4 = (!m_selfBattleChara.isPlayer) ? SingletonMonoBehaviour<BattleManager>.instance.battleCharaListPlayer : SingletonMonoBehaviour<BattleManager>.instance.battleCharaListEnemy;
			// For whole-side skills one in-range target is enough; the list is cleared only when
			// every target is out of range.
			bool flag = BattleCommon.IsAnyAllTargetSkill(skillData, m_selfBattleChara);
			int num = 0;
			// Iterates backward so RemoveAt does not shift unvisited indices.
			for (int num2 = list.Count - 1; num2 >= 0; num2--)
			{
				float value3 = m_selfBattleChara.transformTarget.DistanceXZ(list[num2].transformTarget);
				if (!RangeCheck(value3, aiData.m_minDistance, aiData.m_maxDistance))
				{
					if (flag)
					{
						num++;
						continue;
					}
					list.RemoveAt(num2);
				}
			}
			if (flag && num >= list.Count)
			{
				list.Clear();
			}
			int nowHitPointRatio = m_selfBattleChara.charaStatus.nowHitPointRatio;
			if (!RangeCheck(nowHitPointRatio, aiData.m_minSelfHpRatio, aiData.m_maxSelfHpRatio))
			{
				list.Clear();
			}
			bool flag2 = false;
			for (int num3 = 0; num3 < list3.Count; num3++)
			{
				int nowHitPointRatio2 = list3[num3].charaStatus.nowHitPointRatio;
				if (list3[num3].isLive && RangeCheck(nowHitPointRatio2, aiData.m_minPartyHpRatio, aiData.m_maxPartyHpRatio))
				{
					flag2 = true;
					break;
				}
			}
			if (!flag2)
			{
				list.Clear();
			}
			bool flag3 = false;
			for (int num4 = 0; num4 < list4.Count; num4++)
			{
				int nowHitPointRatio3 = list4[num4].charaStatus.nowHitPointRatio;
				if (list4[num4].isLive && RangeCheck(nowHitPointRatio3, aiData.m_minRivalHpRatio, aiData.m_maxRivalHpRatio))
				{
					flag3 = true;
					break;
				}
			}
			if (!flag3)
			{
				list.Clear();
			}
			bool flag4 = false;
			for (int num5 = 0; num5 < list4.Count; num5++)
			{
				int nowMagicPointRatio = list4[num5].charaStatus.nowMagicPointRatio;
				if (list4[num5].isLive && RangeCheck(nowMagicPointRatio, aiData.m_minRivalMpRatio, aiData.m_maxRivalMpRatio))
				{
					flag4 = true;
					break;
				}
			}
			if (!flag4)
			{
				list.Clear();
			}
			int value4 = 0;
			for (int num6 = 0; num6 < list3.Count; num6++)
			{
				value4 += ((!list3[num6].isLive) ? 0 : 1);
			}
			if (!RangeCheck(value4, aiData.m_minPartyLiveNum, aiData.m_maxPartyLiveNum))
			{
				list.Clear();
			}
			int value5 = 0;
			for (int num7 = 0; num7 < list4.Count; num7++)
			{
				value5 += ((!list4[num7].isLive) ? 0 : 1);
			}
			if (!RangeCheck(value5, aiData.m_minRivalLiveNum, aiData.m_maxRivalLiveNum))
			{
				list.Clear();
			}
			int num8 = 0;
			for (int num9 = 0; num9 < list3.Count; num9++)
			{
				// Counts living allies sharing this character's linkNo, including itself when
				// alive.
				num8 += ((list3[num9].isLive && list3[num9].charaStatus.linkNo == m_selfBattleChara.charaStatus.linkNo) ? 1 : 0);
			}
			if (!RangeCheck(num8, aiData.m_minSameLiveNum, aiData.m_maxSameLiveNum))
			{
				list.Clear();
			}
			// turnCount is zero-based, while m_startTurn and m_endTurn are one-based. Example:
			// turnCount 0 is checked as turn 1.
			int battleStartTurn = m_selfBattleChara.battlePoint.turnCount + 1;
			if (!RangeCheck(battleStartTurn, aiData.m_startTurn, aiData.m_endTurn))
			{
				list.Clear();
			}
			int num10 = m_intervalTurnAiIdList.FindIndex((IntervalTurn x) => x.m_id == aiData.m_aiId);
			// Any nonzero cooldown blocks the row, so a negative cooldown blocks it permanently,
			// because FinishAction only decrements positive values.
			if (num10 >= 0 && (m_intervalTurnAiIdList[num10].m_intervalTurn > 0 || m_intervalTurnAiIdList[num10].m_intervalTurn < 0))
			{
				list.Clear();
			}
			num10 = m_intervalTurnSkillIdList.FindIndex((IntervalTurn x) => x.m_id == aiData.m_skillId);
			if (num10 >= 0 && (m_intervalTurnSkillIdList[num10].m_intervalTurn > 0 || m_intervalTurnSkillIdList[num10].m_intervalTurn < 0))
			{
				list.Clear();
			}
			if (!aiData.m_enableScenarioFlag.IsNullOrEmpty() && SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(aiData.m_enableScenarioFlag) <= 0)
			{
				list.Clear();
			}
			if (!aiData.m_disableScenarioFlag.IsNullOrEmpty() && SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(aiData.m_disableScenarioFlag) >= 1)
			{
				list.Clear();
			}
			ExcelDefine.Buff buff = (ExcelDefine.Buff)aiData.m_enableBuffType;
			if (buff != 0 && !m_selfBattleChara.IsBuffType(buff))
			{
				list.Clear();
			}
			ExcelDefine.Buff buff2 = (ExcelDefine.Buff)aiData.m_disableBuffType;
			if (buff2 != 0 && m_selfBattleChara.IsBuffType(buff2))
			{
				list.Clear();
			}
			ExcelDefine.Debuff debuff = (ExcelDefine.Debuff)aiData.m_enableDebuffType;
			// Debuff.None means no condition, and Anything means any debuff at all.
			switch (debuff)
			{
			default:
				if (!m_selfBattleChara.IsDebuffType(debuff))
				{
					list.Clear();
				}
				break;
			case ExcelDefine.Debuff.None:
				break;
			case ExcelDefine.Debuff.Anything:
				if (!m_selfBattleChara.charaStatus.IsAnyDebuff())
				{
					list.Clear();
				}
				break;
			}
			ExcelDefine.Debuff debuff2 = (ExcelDefine.Debuff)aiData.m_disableDebuffType;
			if (debuff2 != 0 && m_selfBattleChara.IsDebuffType(debuff2))
			{
				list.Clear();
			}
			if (!aiData.m_enableNodeName.IsNullOrEmpty())
			{
				Transform transform = m_selfBattleChara.transform.FindInChildren(aiData.m_enableNodeName);
				if (transform == null || !transform.gameObject.activeSelf)
				{
					list.Clear();
				}
			}
			// Single-ally pure heals skip allies already at full HP.
			if (skillSelectTarget == ExcelDefine.SkillSelectTarget.LivePartyOne && BattleCommon.IsHealHpSkill(skillData) && !BattleCommon.IsAddBuffSkill(skillData) && !BattleCommon.IsRemoveDebuffSkill(skillData))
			{
				list.RemoveAll((BattleCharacter x) => x.charaStatus.nowHitPointRatio >= 100);
			}
			List<BattleCharacter> result = null;
			if (!list.IsNullOrEmpty())
			{
				result = BattleCommon.GetDefaultTargetCharaList(m_selfBattleChara, skillData, true, false, false, list);
			}
			return result;
		}

		/// <summary>
		/// A negative bound means that side is unbounded; if both are negative, every value passes.
		/// Example: min 50 and max -1 accept 50 and above.
		/// </summary>
		private bool RangeCheck(float val, float min, float max, bool includeMin = true, bool includeMax = true)
		{
			if (min >= 0f && max >= 0f)
			{
				if (includeMin)
				{
					if (includeMax)
					{
						return val >= min && val <= max;
					}
				}
				if (includeMin && !includeMax)
				{
					return val >= min && val < max;
				}
				if (!includeMin)
				{
					if (includeMax)
					{
						return val > min && val <= max;
					}
				}
				return val > min && val < max;
			}
			if (min >= 0f && max < 0f)
			{
				return (!includeMin) ? (val > min) : (val >= min);
			}
			if (min < 0f && max >= 0f)
			{
				return (!includeMax) ? (val < max) : (val <= max);
			}
			return true;
		}

		/// <summary>
		/// Returns the other same-side linkable characters, or null when fewer than linkMemberCount
		/// exist. A negative count takes all. The farthest are dropped until the count fits.
		/// </summary>
		public List<BattleCharacter> GetLinkSkillMemberList(int linkMemberCount, ExcelDefine.LinkMemberType linkMemberType)
		{
			if (linkMemberCount == 0 || linkMemberType == ExcelDefine.LinkMemberType.None)
			{
				return null;
			}
			List<BattleCharacter> list = null;
			switch (linkMemberType)
			{
			case ExcelDefine.LinkMemberType.SameId:
				list = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => m_selfBattleChara != x && m_selfBattleChara.isEnemy == x.isEnemy && x.isEnableLinkSkill && m_selfBattleChara.charaStatus.characterId == x.charaStatus.characterId);
				break;
			case ExcelDefine.LinkMemberType.SameLinkNo:
				list = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => m_selfBattleChara != x && m_selfBattleChara.isEnemy == x.isEnemy && x.isEnableLinkSkill && m_selfBattleChara.charaStatus.linkNo == x.charaStatus.linkNo);
				break;
			}
			if (list.IsNullOrEmpty() || (linkMemberCount > 0 && list.Count < linkMemberCount))
			{
				return null;
			}
			while (linkMemberCount > 0 && list.Count > linkMemberCount)
			{
				// Each loop removes the member farthest in XZ from self.
				BattleCharacter x2 = list.FindMax((BattleCharacter x) => x.transform.DistanceXZ(m_selfBattleChara.transform));
				list.Remove(x2);
			}
			return list;
		}

		/// <summary>
		/// Only the normal list is searched, so first- and final-attack skills never count as
		/// sealable.
		/// </summary>
		public bool HaveSealedEnableSkill()
		{
			if (m_normalAttackList.IsNullOrEmpty())
			{
				return false;
			}
			for (int i = 0; i < m_normalAttackList.Count; i++)
			{
				MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(m_normalAttackList[i].m_skillId);
				if (skillData.m_enableSealed)
				{
					return true;
				}
			}
			return false;
		}

		public string GetRandomSealedSkillId()
		{
			if (m_normalAttackList.IsNullOrEmpty())
			{
				return null;
			}
			List<string> list = null;
			for (int i = 0; i < m_normalAttackList.Count; i++)
			{
				MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(m_normalAttackList[i].m_skillId);
				if (skillData.m_enableSealed)
				{
					list = list.SafeAdd(skillData.m_id);
				}
			}
			return (!list.IsNullOrEmpty()) ? list.GetRandom() : null;
		}

		public bool HasSkill(string skillId)
		{
			if (m_selfAiDataList.IsNullOrEmpty())
			{
				return false;
			}
			for (int i = 0; i < m_selfAiDataList.Count; i++)
			{
				if (m_selfAiDataList[i].m_skillId == skillId)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsFinalAttackSkill(string skillId)
		{
			if (m_selfAiDataList.IsNullOrEmpty())
			{
				return false;
			}
			for (int i = 0; i < m_selfAiDataList.Count; i++)
			{
				if (m_selfAiDataList[i].m_skillId == skillId && m_selfAiDataList[i].m_isFinalAttack)
				{
					return true;
				}
			}
			return false;
		}
	}
}
