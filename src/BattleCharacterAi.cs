/*
 * Chooses the action of a computer-controlled battle character from the enemy AI master rows for
 * its character id. Initialize loads the rows and splits them into first-attack, final-attack,
 * random-target and normal lists. GetUseSkillAndTarget picks one row per action, tests each row's
 * conditions through GetTargetListFromAiData and RangeCheck, and returns the skill, targets and
 * link members. FinishAction must follow each action: it counts down per-row and per-skill
 * cooldowns and sets up a forced follow-up row. These calls share the cooldown lists, the selected
 * ids and the forced id, and Uninitialize clears most of that state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	public class BattleCharacterAi
	{
		/// <summary>
		/// Cooldown counter for one AI id or one skill id; the matching rows are blocked while the
		/// counter is not zero.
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

		/// <summary>
		/// Cooldowns keyed by AI id. GetUseSkillAndTarget sets an entry to the chosen row's
		/// m_intervalTurnAiId, FinishAction counts positive entries down, and
		/// GetTargetListFromAiData blocks any row whose entry is not zero. Entries stay until
		/// Uninitialize.
		/// </summary>
		private List<IntervalTurn> m_intervalTurnAiIdList = new List<IntervalTurn>(64);

		/// <summary>
		/// Cooldowns keyed by skill id and filled from m_intervalTurnSkillId. Rows that use the
		/// same skill share one entry, so choosing one of them blocks the others too.
		/// </summary>
		private List<IntervalTurn> m_intervalTurnSkillIdList = new List<IntervalTurn>(64);

		/// <summary>
		/// Id of the row chosen by the last GetUseSkillAndTarget. FinishAction skips that row's
		/// cooldown for this action, reads the row's m_nextAiId and then sets this field to null.
		/// </summary>
		private string m_selectedAiId;

		private string m_selectedSkillId;

		/// <summary>
		/// Row id that the next GetUseSkillAndTarget tries first in the normal branch. It is
		/// cleared after one try, whether or not that row had targets.
		/// </summary>
		private string m_forceNextAiId;

		public List<MstEnemyAiData.Param> selfAiDataList => m_selfAiDataList;

		public bool haveAiData => !m_selfAiDataList.IsNullOrEmpty();

		public bool haveFirstAttack => !m_firstAttackList.IsNullOrEmpty();

		public bool haveFinalAttack => !m_finalAttackList.IsNullOrEmpty();

		/// <summary>
		/// The four sub-lists are split from one master list, so a row may appear in several. Rows
		/// flagged first or final are left out of m_normalAttackList, and
		/// m_randomTargetAttackList ignores those flags.
		/// </summary>
		public void Initialize(BattleCharacter battleChara)
		{
			// When the character id is empty or has no AI rows, every list stays null. haveAiData
			// is then false, and GetUseSkillAndTarget returns false at once.
			m_selfBattleChara = battleChara;
			if (!battleChara.charaStatus.characterId.IsNullOrEmpty())
			{
				m_selfAiDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyAiData(battleChara.charaStatus.characterId);
				if (!m_selfAiDataList.IsNullOrEmpty())
				{
					m_firstAttackList = m_selfAiDataList.FindAll((MstEnemyAiData.Param x) => x.m_isFirstAttack);
					m_finalAttackList = m_selfAiDataList.FindAll((MstEnemyAiData.Param x) => x.m_isFinalAttack);
					m_randomTargetAttackList = m_selfAiDataList.FindAll((MstEnemyAiData.Param x) => x.m_isDebuffRandomTargetAttack);
					m_normalAttackList = m_selfAiDataList.FindAll((MstEnemyAiData.Param x) => !x.m_isFirstAttack && !x.m_isFinalAttack);
				}
			}
		}

		/// <summary>
		/// After this call haveAiData is false, so Initialize must run again before the AI can pick
		/// any action.
		/// </summary>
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
		/// Targets the given skill without testing any AI row condition, and returns true only when
		/// targetList is not empty. An unknown skill id returns false with both lists null. A link
		/// skill that finds no link members drops its targets, so the call fails.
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
				if (skillData.m_linkMemberCount != 0 && linkMemberType != ExcelDefine.LinkMemberType.None)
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
		/// Returns true when a row was chosen. The source list is picked in priority order: first
		/// attack when requested and available, then final attack, then the random-target list
		/// under the RandomTarget debuff, then the forced next row, and finally the normal list.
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
			// The forced path and the draw below both skip rows whose skill equals this sealed
			// skill id.
			m_selfBattleChara.charaStatus.GetDebuffParamSealedSkill(out sealedSkillId);
			MstEnemyAiData.Param param = null;
			bool isRandomTarget = false;
			List<MstEnemyAiData.Param> aiDataList = null;
			// When isFirstAttack is set but no first-attack rows exist, the request falls through
			// to the checks below.
			if (isFirstAttack && haveFirstAttack)
			{
				aiDataList = m_firstAttackList;
			}
			else if (isFinalAttack)
			{
				aiDataList = m_finalAttackList;
			}
			else
			{
				if (m_selfBattleChara.IsDebuffType(ExcelDefine.Debuff.RandomTarget))
				{
					aiDataList = m_randomTargetAttackList;
					isRandomTarget = true;
				}
				else
				{
					// The forced row is looked up in the full list, so it can also be a first- or
					// final-attack row. When it yields targets, param is set and aiDataList stays
					// null, which skips the draw below.
					if (!m_forceNextAiId.IsNullOrEmpty())
					{
						int forceAiIndex = m_selfAiDataList.FindIndex((MstEnemyAiData.Param x) => x.m_aiId == m_forceNextAiId && (sealedSkillId.IsNullOrEmpty() || x.m_skillId != sealedSkillId));
						if (forceAiIndex >= 0)
						{
							bool isForceReverseTarget = default(bool);
							List<BattleCharacter> targetListFromAiData = GetTargetListFromAiData(m_selfAiDataList[forceAiIndex], isRandomTarget: false, out isForceReverseTarget);
							if (!targetListFromAiData.IsNullOrEmpty())
							{
								param = m_selfAiDataList[forceAiIndex];
								m_selectedAiId = param.m_aiId;
								m_selectedSkillId = param.m_skillId;
								targetList = targetListFromAiData;
								isReverseTarget = isForceReverseTarget;
							}
						}
						m_forceNextAiId = null;
					}
					if (param == null)
					{
						aiDataList = m_normalAttackList;
					}
				}
			}
			if (!aiDataList.IsNullOrEmpty())
			{
				List<MstEnemyAiData.Param> usableAiDataList = null;
				List<List<BattleCharacter>> usableTargetLists = null;
				// usableAiDataList, usableTargetLists and usableReverseTargets are filled together, so
				// one index selects a row, its targets and its reverse flag.
				List<bool> usableReverseTargets = new List<bool>(aiDataList.Count);
				// A row joins the draw only if it is not sealed and GetTargetListFromAiData still
				// returns targets for it.
				for (int i = 0; i < aiDataList.Count; i++)
				{
					if (!sealedSkillId.IsNullOrEmpty() && sealedSkillId == aiDataList[i].m_skillId)
					{
						continue;
					}
					bool isRowReverseTarget = false;
					List<BattleCharacter> rowTargetList = GetTargetListFromAiData(aiDataList[i], isRandomTarget, out isRowReverseTarget);
					if (!rowTargetList.IsNullOrEmpty())
					{
						usableAiDataList = usableAiDataList.SafeAdd(aiDataList[i]);
						usableTargetLists = usableTargetLists.SafeAdd(rowTargetList);
						usableReverseTargets.Add(isRowReverseTarget);
					}
				}
				if (!usableAiDataList.IsNullOrEmpty())
				{
					int index = 0;
					// Under the RandomTarget debuff the index comes from Common.RandomRange, so
					// m_actionRate plays no part.
					if (isRandomTarget)
					{
						index = Common.RandomRange(0, usableAiDataList.Count - 1);
					}
					else
					{
						// In every other case, each usable row's m_actionRate goes to
						// Common.RandomChoose. The index it returns selects the row, its target
						// list and its reverse flag together.
						float[] actionRates = new float[usableAiDataList.Count];
						for (int j = 0; j < usableAiDataList.Count; j++)
						{
							actionRates[j] = usableAiDataList[j].m_actionRate;
						}
						index = Common.RandomChoose(actionRates);
					}
					param = usableAiDataList[index];
					m_selectedAiId = param.m_aiId;
					m_selectedSkillId = param.m_skillId;
					targetList = usableTargetLists[index];
					isReverseTarget = usableReverseTargets[index];
				}
			}
			skillId = m_selectedSkillId;
			if (param != null)
			{
				// The link members are looked up again for the chosen skill. On the non-random
				// path, GetTargetListFromAiData has already rejected link skills that had no
				// members.
				MstSkillData.Param skillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(m_selectedSkillId);
				ExcelDefine.LinkMemberType linkMemberType = (ExcelDefine.LinkMemberType)skillData.m_linkMemberType;
				if (skillData.m_linkMemberCount != 0 && linkMemberType != ExcelDefine.LinkMemberType.None)
				{
					linkMemberList = GetLinkSkillMemberList(skillData.m_linkMemberCount, linkMemberType);
				}
				// Starts or restarts the cooldowns for the chosen row and its skill. Example: a
				// row with m_intervalTurnAiId 2 is chosen. FinishAction leaves its counter at 2
				// because it is the selected id. The next two FinishAction calls, after other rows
				// are chosen, bring it to 1 and then 0. So the row sits out two actions.
				int intervalIndex = m_intervalTurnAiIdList.FindIndex((IntervalTurn x) => x.m_id == m_selectedAiId);
				if (intervalIndex >= 0)
				{
					m_intervalTurnAiIdList[intervalIndex].m_intervalTurn = param.m_intervalTurnAiId;
				}
				else
				{
					m_intervalTurnAiIdList.Add(new IntervalTurn(m_selectedAiId, param.m_intervalTurnAiId));
				}
				intervalIndex = m_intervalTurnSkillIdList.FindIndex((IntervalTurn x) => x.m_id == m_selectedSkillId);
				if (intervalIndex >= 0)
				{
					m_intervalTurnSkillIdList[intervalIndex].m_intervalTurn = param.m_intervalTurnSkillId;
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
		/// Must run once after each action. Counters for the ids selected this action stay as just
		/// set, and every other positive counter drops by one. A negative counter never changes, so
		/// it keeps its row blocked until Uninitialize.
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
			// Queues the chosen row's m_nextAiId for the next call. Because m_selectedAiId is
			// cleared, a later FinishAction with no new choice counts down every AI id, including
			// this one.
			if (!m_selectedAiId.IsNullOrEmpty())
			{
				int selectedAiIndex = m_selfAiDataList.FindIndex((MstEnemyAiData.Param x) => x.m_aiId == m_selectedAiId);
				if (selectedAiIndex >= 0 && !m_selfAiDataList[selectedAiIndex].m_nextAiId.IsNullOrEmpty())
				{
					m_forceNextAiId = m_selfAiDataList[selectedAiIndex].m_nextAiId;
				}
				m_selectedAiId = null;
			}
		}

		/// <summary>
		/// Returns the targets a row can hit now, or null when the row is unusable. The
		/// random-target path looks only at the skill and the debuff. Otherwise each row condition
		/// is checked in turn; a failed check clears the list instead of returning, so any failure
		/// leads to null.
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
			List<BattleCharacter> targetList = BattleCommon.GetPlanTargetCharaList(m_selfBattleChara, skillSelectTarget);
			if (isRandomTarget)
			{
				int reverseRatio = 0;
				bool isPartyOnly = false;
				// If the RandomTarget debuff parameters cannot be read, the row gets no targets at
				// all.
				if (m_selfBattleChara.charaStatus.GetDebuffParamRandomTarget(out reverseRatio, out isPartyOnly))
				{
					List<BattleCharacter> reverseTargetList = null;
					ExcelDefine.SkillSelectTarget reverseSelectTarget = BattleCommon.ReverseSkillSelectTargetType(skillSelectTarget);
					// A target type with no reverse maps to itself, so no reverse list is built
					// and targeting stays on the normal side.
					if (reverseSelectTarget != skillSelectTarget)
					{
						reverseTargetList = BattleCommon.GetPlanTargetCharaList(m_selfBattleChara, reverseSelectTarget);
					}
					// The reverse chance is reverseRatio percent. Example: reverseRatio 30 reverses when
					// a roll from 1 to 100 is 30 or less; isPartyOnly forces reversal.
					isReverseTarget = isPartyOnly || Common.RandomRange(1, 100) <= reverseRatio;
					// The acting character is removed from the reversed list. If nobody else
					// remains, targeting falls back to the normal side below and isReverseTarget
					// is reset.
					if (isReverseTarget && !reverseTargetList.IsNullOrEmpty())
					{
						reverseTargetList.RemoveAll((BattleCharacter x) => x == m_selfBattleChara);
						if (!reverseTargetList.IsNullOrEmpty())
						{
							return BattleCommon.GetDefaultTargetCharaList(m_selfBattleChara, skillData, true, false, false, reverseTargetList);
						}
					}
					isReverseTarget = false;
					// Self is removed from the normal side only when there are at least two
					// candidates, so a lone self target stays. Example: [self, ally] becomes
					// [ally], but [self] stays [self].
					if (!targetList.IsNullOrEmpty() && targetList.Count >= 2)
					{
						targetList.RemoveAll((BattleCharacter x) => x == m_selfBattleChara);
					}
					return BattleCommon.GetDefaultTargetCharaList(m_selfBattleChara, skillData, true, false, false, targetList);
				}
				return null;
			}
			if (targetList.IsNullOrEmpty())
			{
				return null;
			}
			// A link skill with no available link members makes the row unusable.
			ExcelDefine.LinkMemberType linkMemberType = (ExcelDefine.LinkMemberType)skillData.m_linkMemberType;
			if (skillData.m_linkMemberCount != 0 && linkMemberType != ExcelDefine.LinkMemberType.None)
			{
				List<BattleCharacter> linkSkillMemberList = GetLinkSkillMemberList(skillData.m_linkMemberCount, linkMemberType);
				if (linkSkillMemberList.IsNullOrEmpty())
				{
					return null;
				}
			}
			// partyList is the acting character's own side and rivalList is the other side, chosen
			// by isPlayer.
			List<BattleCharacter> partyList = (!m_selfBattleChara.isPlayer) ? SingletonMonoBehaviour<BattleManager>.instance.battleCharaListEnemy : SingletonMonoBehaviour<BattleManager>.instance.battleCharaListPlayer;
			List<BattleCharacter> rivalList = (!m_selfBattleChara.isPlayer) ? SingletonMonoBehaviour<BattleManager>.instance.battleCharaListPlayer : SingletonMonoBehaviour<BattleManager>.instance.battleCharaListEnemy;
			bool isAllTargetSkill = BattleCommon.IsAnyAllTargetSkill(skillData, m_selfBattleChara);
			int outOfRangeCount = 0;
			// The loop walks backwards so that RemoveAt does not shift entries not yet visited.
			// Single-target skills drop each out-of-range target. All-target skills keep such
			// targets and only count them.
			for (int i = targetList.Count - 1; i >= 0; i--)
			{
				float distance = m_selfBattleChara.transformTarget.DistanceXZ(targetList[i].transformTarget);
				if (!RangeCheck(distance, aiData.m_minDistance, aiData.m_maxDistance))
				{
					if (isAllTargetSkill)
					{
						outOfRangeCount++;
						continue;
					}
					targetList.RemoveAt(i);
				}
			}
			// An all-target skill is dropped only when every target is out of range. Example:
			// three targets with two out of range keeps all three; three out of three clears the
			// list.
			if (isAllTargetSkill && outOfRangeCount >= targetList.Count)
			{
				targetList.Clear();
			}
			// The HP, MP, count and turn bounds all go through RangeCheck, so a negative bound in
			// the data leaves that side open.
			int nowHitPointRatio = m_selfBattleChara.charaStatus.nowHitPointRatio;
			if (!RangeCheck(nowHitPointRatio, aiData.m_minSelfHpRatio, aiData.m_maxSelfHpRatio))
			{
				targetList.Clear();
			}
			// The party and rival HP and MP checks pass when at least one living member is in
			// range, not all of them. Dead members are ignored.
			bool isPartyHpInRange = false;
			for (int i = 0; i < partyList.Count; i++)
			{
				int partyHitPointRatio = partyList[i].charaStatus.nowHitPointRatio;
				if (partyList[i].isLive && RangeCheck(partyHitPointRatio, aiData.m_minPartyHpRatio, aiData.m_maxPartyHpRatio))
				{
					isPartyHpInRange = true;
					break;
				}
			}
			if (!isPartyHpInRange)
			{
				targetList.Clear();
			}
			bool isRivalHpInRange = false;
			for (int i = 0; i < rivalList.Count; i++)
			{
				int rivalHitPointRatio = rivalList[i].charaStatus.nowHitPointRatio;
				if (rivalList[i].isLive && RangeCheck(rivalHitPointRatio, aiData.m_minRivalHpRatio, aiData.m_maxRivalHpRatio))
				{
					isRivalHpInRange = true;
					break;
				}
			}
			if (!isRivalHpInRange)
			{
				targetList.Clear();
			}
			bool isRivalMpInRange = false;
			for (int i = 0; i < rivalList.Count; i++)
			{
				int nowMagicPointRatio = rivalList[i].charaStatus.nowMagicPointRatio;
				if (rivalList[i].isLive && RangeCheck(nowMagicPointRatio, aiData.m_minRivalMpRatio, aiData.m_maxRivalMpRatio))
				{
					isRivalMpInRange = true;
					break;
				}
			}
			if (!isRivalMpInRange)
			{
				targetList.Clear();
			}
			// Living members are counted for each side, and separately for party members whose
			// linkNo equals this character's.
			int partyLiveNum = 0;
			for (int i = 0; i < partyList.Count; i++)
			{
				partyLiveNum += ((!partyList[i].isLive) ? 0 : 1);
			}
			if (!RangeCheck(partyLiveNum, aiData.m_minPartyLiveNum, aiData.m_maxPartyLiveNum))
			{
				targetList.Clear();
			}
			int rivalLiveNum = 0;
			for (int i = 0; i < rivalList.Count; i++)
			{
				rivalLiveNum += ((!rivalList[i].isLive) ? 0 : 1);
			}
			if (!RangeCheck(rivalLiveNum, aiData.m_minRivalLiveNum, aiData.m_maxRivalLiveNum))
			{
				targetList.Clear();
			}
			int sameLinkLiveNum = 0;
			for (int i = 0; i < partyList.Count; i++)
			{
				sameLinkLiveNum += ((partyList[i].isLive && partyList[i].charaStatus.linkNo == m_selfBattleChara.charaStatus.linkNo) ? 1 : 0);
			}
			if (!RangeCheck(sameLinkLiveNum, aiData.m_minSameLiveNum, aiData.m_maxSameLiveNum))
			{
				targetList.Clear();
			}
			// nowTurn is turnCount plus one, so a row with startTurn 1 and endTurn 1 matches while
			// turnCount is 0.
			int nowTurn = m_selfBattleChara.battlePoint.turnCount + 1;
			if (!RangeCheck(nowTurn, aiData.m_startTurn, aiData.m_endTurn))
			{
				targetList.Clear();
			}
			// Any non-zero cooldown blocks the row, a negative one included.
			int intervalIndex = m_intervalTurnAiIdList.FindIndex((IntervalTurn x) => x.m_id == aiData.m_aiId);
			if (intervalIndex >= 0 && (m_intervalTurnAiIdList[intervalIndex].m_intervalTurn > 0 || m_intervalTurnAiIdList[intervalIndex].m_intervalTurn < 0))
			{
				targetList.Clear();
			}
			intervalIndex = m_intervalTurnSkillIdList.FindIndex((IntervalTurn x) => x.m_id == aiData.m_skillId);
			if (intervalIndex >= 0 && (m_intervalTurnSkillIdList[intervalIndex].m_intervalTurn > 0 || m_intervalTurnSkillIdList[intervalIndex].m_intervalTurn < 0))
			{
				targetList.Clear();
			}
			// The enable flag needs an event value of at least 1. The disable flag blocks the row
			// once its value is 1 or more.
			if (!aiData.m_enableScenarioFlag.IsNullOrEmpty() && SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(aiData.m_enableScenarioFlag) <= 0)
			{
				targetList.Clear();
			}
			if (!aiData.m_disableScenarioFlag.IsNullOrEmpty() && SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(aiData.m_disableScenarioFlag) >= 1)
			{
				targetList.Clear();
			}
			// A buff or debuff type of None skips its check. For the enable debuff, Anything
			// accepts any debuff at all.
			ExcelDefine.Buff enableBuff = (ExcelDefine.Buff)aiData.m_enableBuffType;
			if (enableBuff != ExcelDefine.Buff.None && !m_selfBattleChara.IsBuffType(enableBuff))
			{
				targetList.Clear();
			}
			ExcelDefine.Buff disableBuff = (ExcelDefine.Buff)aiData.m_disableBuffType;
			if (disableBuff != ExcelDefine.Buff.None && m_selfBattleChara.IsBuffType(disableBuff))
			{
				targetList.Clear();
			}
			ExcelDefine.Debuff enableDebuff = (ExcelDefine.Debuff)aiData.m_enableDebuffType;
			switch (enableDebuff)
			{
			default:
				if (!m_selfBattleChara.IsDebuffType(enableDebuff))
				{
					targetList.Clear();
				}
				break;
			case ExcelDefine.Debuff.None:
				break;
			case ExcelDefine.Debuff.Anything:
				if (!m_selfBattleChara.charaStatus.IsAnyDebuff())
				{
					targetList.Clear();
				}
				break;
			}
			ExcelDefine.Debuff disableDebuff = (ExcelDefine.Debuff)aiData.m_disableDebuffType;
			if (disableDebuff != ExcelDefine.Debuff.None && m_selfBattleChara.IsDebuffType(disableDebuff))
			{
				targetList.Clear();
			}
			// The row needs a child transform with this name whose own activeSelf is true. A
			// missing node blocks the row.
			if (!aiData.m_enableNodeName.IsNullOrEmpty())
			{
				Transform transform = m_selfBattleChara.transform.FindInChildren(aiData.m_enableNodeName);
				if (transform == null || !transform.gameObject.activeSelf)
				{
					targetList.Clear();
				}
			}
			// A pure HP heal aimed at one living ally skips allies whose HP ratio is 100 or more.
			// Heals that also add buffs or remove debuffs keep those allies.
			if (skillSelectTarget == ExcelDefine.SkillSelectTarget.LivePartyOne && BattleCommon.IsHealHpSkill(skillData) && !BattleCommon.IsAddBuffSkill(skillData) && !BattleCommon.IsRemoveDebuffSkill(skillData))
			{
				targetList.RemoveAll((BattleCharacter x) => x.charaStatus.nowHitPointRatio >= 100);
			}
			// The remaining targets go through BattleCommon.GetDefaultTargetCharaList, and its
			// result is returned. An empty list returns null.
			List<BattleCharacter> result = null;
			if (!targetList.IsNullOrEmpty())
			{
				result = BattleCommon.GetDefaultTargetCharaList(m_selfBattleChara, skillData, true, false, false, targetList);
			}
			return result;
		}

		/// <summary>
		/// Tests val against a range in which a negative bound means no limit on that side. With
		/// the default flags: min 30 and max 80 accept 30 through 80; min 30 and max -1 accept 30
		/// and above; min -1 and max 80 accept 80 and below; both negative accept everything. The
		/// include flags choose an inclusive or strict test for each bound.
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
		/// Collects other characters on the same side (same isEnemy) that have isEnableLinkSkill
		/// and share this character's id (SameId) or linkNo (SameLinkNo). Other link types return
		/// null. A positive count needs at least that many members and removes the farthest by XZ
		/// distance until exactly that many remain. Example: count 2 with candidates at 3, 5, 8 and
		/// 10 removes 10, then 8. A negative count accepts any non-empty list without trimming.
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
				BattleCharacter farthest = list.FindMax((BattleCharacter x) => x.transform.DistanceXZ(m_selfBattleChara.transform));
				list.Remove(farthest);
			}
			return list;
		}

		/// <summary>
		/// True when any normal-list row uses a skill whose master data has m_enableSealed set.
		/// Rows that are only first- or final-attack rows are not checked.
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

		/// <summary>
		/// Adds one entry per qualifying normal row. A skill used by several rows therefore appears
		/// several times in the list passed to GetRandom.
		/// </summary>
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

		/// <summary>
		/// Checks every row, first- and final-attack rows included.
		/// </summary>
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

		/// <summary>
		/// True only when one row both uses skillId and is flagged as a final attack. Other rows
		/// with the same skill but no flag do not count.
		/// </summary>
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
