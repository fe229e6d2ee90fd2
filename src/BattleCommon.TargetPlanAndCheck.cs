/*
 * Builds, steps through and checks the list of characters a battle skill can aim at, based on the
 * skill's select-target type. GetPlanTargetCharaList collects candidates from the BattleManager's
 * full character list. GetNextTargetChara and GetNextDirectionTargetChara move a single-target
 * cursor through one side's candidates by screen position. CheckActionTarget prunes a chosen
 * action's target list and falls back to a default list when it empties. Each of these first runs
 * the type through ConvertLivePartyUseFunnelTarget and applies the same breakaway and
 * self-breakaway filtering, while CheckActionRangeCoroutine places a shadow model and collision
 * range over several frames to find which characters the skill's area reaches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public static partial class BattleCommon
	{
		/// <summary>
		/// Returns a new list of candidates for the user under the given select-target type, or
		/// null when the user is null, the battle list is empty, the type is None, or the type has
		/// no case below. Single- and all-target variants of a type share one case, so both get the
		/// same list and the caller decides how many to pick.
		/// </summary>
		public static List<BattleCharacter> GetPlanTargetCharaList(BattleCharacter userBattleChara, ExcelDefine.SkillSelectTarget selectTargetType)
		{
			if (userBattleChara == null || SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.IsNullOrEmpty<BattleCharacter>())
			{
				return null;
			}
			List<BattleCharacter> targetCharaList = null;
			// The switch and the filters below work on the converted type, not the argument as
			// passed.
			selectTargetType = BattleCommon.ConvertLivePartyUseFunnelTarget(userBattleChara, selectTargetType);
			switch (selectTargetType)
			{
			case ExcelDefine.SkillSelectTarget.None:
				break;
			case ExcelDefine.SkillSelectTarget.LivePartyOne:
			case ExcelDefine.SkillSelectTarget.LivePartyAll:
				targetCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsParty(userBattleChara) && x.isLive);
				break;
			case ExcelDefine.SkillSelectTarget.LivePartyOneNotSelf:
				targetCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsParty(userBattleChara) && x.isLive && x != userBattleChara);
				break;
			case ExcelDefine.SkillSelectTarget.DeadPartyOne:
			case ExcelDefine.SkillSelectTarget.DeadPartyAll:
				targetCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsParty(userBattleChara) && !x.isLive);
				break;
			case ExcelDefine.SkillSelectTarget.LiveDeadPartyOne:
			case ExcelDefine.SkillSelectTarget.LiveDeadPartyAll:
				targetCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsParty(userBattleChara));
				break;
			case ExcelDefine.SkillSelectTarget.LiveRivalOne:
			case ExcelDefine.SkillSelectTarget.LiveRivalAll:
				targetCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsRival(userBattleChara) && x.isLive);
				break;
			case ExcelDefine.SkillSelectTarget.Self:
				if (userBattleChara.isLive)
				{
					// targetCharaList is null here; SafeAdd is relied on to create the list, so Self
					// yields either only the user or null when the user is dead.
					targetCharaList = targetCharaList.SafeAdd(userBattleChara);
				}
				break;
			case ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne:
			case ExcelDefine.SkillSelectTarget.SelfAndLiveRivelAll:
				// Live rivals come first and the user, when alive, is appended at the end.
				targetCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsRival(userBattleChara) && x.isLive);
				if (userBattleChara.isLive)
				{
					targetCharaList = targetCharaList.SafeAdd(userBattleChara);
				}
				break;
			case ExcelDefine.SkillSelectTarget.LiveAll:
			case ExcelDefine.SkillSelectTarget.LivePartyAllAndLiveRivalOne:
			{
				// For both types the result is live rivals followed by live party members, in that
				// order.
				targetCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsRival(userBattleChara) && x.isLive);
				List<BattleCharacter> livePartyList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsParty(userBattleChara) && x.isLive);
				if (targetCharaList != null)
				{
					targetCharaList.AddRange(livePartyList);
				}
				else
				{
					targetCharaList = livePartyList;
				}
				break;
			}
			case ExcelDefine.SkillSelectTarget.DeadAll:
			{
				// Here live rivals are joined by dead party members.
				targetCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsRival(userBattleChara) && x.isLive);
				List<BattleCharacter> deadPartyList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsParty(userBattleChara) && !x.isLive);
				if (targetCharaList != null)
				{
					targetCharaList.AddRange(deadPartyList);
				}
				else
				{
					targetCharaList = deadPartyList;
				}
				break;
			}
			case ExcelDefine.SkillSelectTarget.LiveDeadAll:
			{
				// Live rivals are joined by every party member, alive or dead.
				targetCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsRival(userBattleChara) && x.isLive);
				List<BattleCharacter> partyList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsParty(userBattleChara));
				if (targetCharaList != null)
				{
					targetCharaList.AddRange(partyList);
				}
				else
				{
					targetCharaList = partyList;
				}
				break;
			}
			case ExcelDefine.SkillSelectTarget.RangeOnly:
				// RangeOnly, like Self, yields only the living user, or null when the user is
				// dead.
				if (userBattleChara.isLive)
				{
					targetCharaList = targetCharaList.SafeAdd(userBattleChara);
				}
				break;
			case ExcelDefine.SkillSelectTarget.BreakawayRivalOne:
				// Only rivals marked as breakaway are candidates here, whether alive or not.
				targetCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindAll((BattleCharacter x) => x.IsRival(userBattleChara) && x.isBreakaway);
				break;
			}
			// Filtering runs only on a non-empty list, so a null result passes through unchanged.
			if (!targetCharaList.IsNullOrEmpty<BattleCharacter>())
			{
				// Breakaway characters are dropped for every type except BreakawayRivalOne, where
				// only breakaway characters that are not rivals go.
				if (selectTargetType != ExcelDefine.SkillSelectTarget.BreakawayRivalOne)
				{
					targetCharaList.RemoveAll((BattleCharacter x) => x.isBreakaway);
				}
				else
				{
					targetCharaList.RemoveAll((BattleCharacter x) => !x.IsRival(userBattleChara) && x.isBreakaway);
				}
				// Under Self and the two SelfAndLiveRival types the user stays even when
				// self-breakaway. For example, a self-breakaway user targeting Self keeps [user],
				// while any other self-breakaway character would be removed.
				if (selectTargetType == ExcelDefine.SkillSelectTarget.Self || selectTargetType == ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne || selectTargetType == ExcelDefine.SkillSelectTarget.SelfAndLiveRivelAll)
				{
					targetCharaList.RemoveAll((BattleCharacter x) => x != userBattleChara && x.isSelfBreakaway);
				}
				else
				{
					targetCharaList.RemoveAll((BattleCharacter x) => x.isSelfBreakaway);
				}
			}
			return targetCharaList;
		}

		/// <summary>
		/// Finds the character the cursor moves to from nowSelectTarget in the given direction.
		/// Unlike GetPlanTargetCharaList, it draws from the split player and enemy lists and
		/// handles only single-target types. Any other type, including LivePartyUseFunnel, leaves
		/// the candidate list null and the result null.
		/// </summary>
		public static BattleCharacter GetNextTargetChara(BattleCharacter userBattleChara, ExcelDefine.SkillSelectTarget selectTargetType, BattleCharacter nowSelectTarget, Direction2d direction)
		{
			if (userBattleChara == null || nowSelectTarget == null || SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.IsNullOrEmpty<BattleCharacter>())
			{
				return null;
			}
			// The sides are chosen by whether the user is a player.
			List<BattleCharacter> ownSideList = (!userBattleChara.isPlayer) ? SingletonMonoBehaviour<BattleManager>.instance.battleCharaListEnemy : SingletonMonoBehaviour<BattleManager>.instance.battleCharaListPlayer;
			List<BattleCharacter> otherSideList = (!userBattleChara.isPlayer) ? SingletonMonoBehaviour<BattleManager>.instance.battleCharaListPlayer : SingletonMonoBehaviour<BattleManager>.instance.battleCharaListEnemy;
			selectTargetType = BattleCommon.ConvertLivePartyUseFunnelTarget(userBattleChara, selectTargetType);
			List<BattleCharacter> candidateList = null;
			switch (selectTargetType)
			{
			case ExcelDefine.SkillSelectTarget.LivePartyOne:
				candidateList = ownSideList.FindAll((BattleCharacter x) => x.isLive);
				break;
			case ExcelDefine.SkillSelectTarget.LivePartyOneNotSelf:
				candidateList = ownSideList.FindAll((BattleCharacter x) => x.isLive && x != userBattleChara);
				break;
			case ExcelDefine.SkillSelectTarget.DeadPartyOne:
				candidateList = ownSideList.FindAll((BattleCharacter x) => !x.isLive);
				break;
			case ExcelDefine.SkillSelectTarget.LiveDeadPartyOne:
				// BattleManager builds the side list anew on each read, so the RemoveAll calls below
				// change only this copy.
				candidateList = ownSideList;
				break;
			case ExcelDefine.SkillSelectTarget.LiveRivalOne:
			case ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne:
			case ExcelDefine.SkillSelectTarget.LivePartyAllAndLiveRivalOne:
				// The three rival-picking types step through live rivals only, so for
				// SelfAndLiveRivalOne the user is not part of the cursor cycle.
				candidateList = otherSideList.FindAll((BattleCharacter x) => x.isLive);
				break;
			case ExcelDefine.SkillSelectTarget.BreakawayRivalOne:
				candidateList = otherSideList.FindAll((BattleCharacter x) => x.isBreakaway);
				break;
			case ExcelDefine.SkillSelectTarget.LivePartyUseFunnel:
				break;
			}
			// Applies the same breakaway and self-breakaway rules as GetPlanTargetCharaList before
			// the directional step.
			if (!candidateList.IsNullOrEmpty<BattleCharacter>())
			{
				if (selectTargetType != ExcelDefine.SkillSelectTarget.BreakawayRivalOne)
				{
					candidateList.RemoveAll((BattleCharacter x) => x.isBreakaway);
				}
				else
				{
					candidateList.RemoveAll((BattleCharacter x) => !x.IsRival(userBattleChara) && x.isBreakaway);
				}
				if (selectTargetType == ExcelDefine.SkillSelectTarget.Self || selectTargetType == ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne || selectTargetType == ExcelDefine.SkillSelectTarget.SelfAndLiveRivelAll)
				{
					candidateList.RemoveAll((BattleCharacter x) => x != userBattleChara && x.isSelfBreakaway);
				}
				else
				{
					candidateList.RemoveAll((BattleCharacter x) => x.isSelfBreakaway);
				}
			}
			return BattleCommon.GetNextDirectionTargetChara(candidateList, nowSelectTarget, direction);
		}

		/// <summary>
		/// Sorts a copy of targetList by screen position and returns the neighbour of
		/// nowSelectTarget, wrapping at both ends, so the caller's list order is left as it was.
		/// Returns null on an empty list, a null current target, or a direction other than the four
		/// handled.
		/// </summary>
		public static BattleCharacter GetNextDirectionTargetChara(List<BattleCharacter> targetList, BattleCharacter nowSelectTarget, Direction2d direction)
		{
			if (targetList.IsNullOrEmpty<BattleCharacter>() || nowSelectTarget == null)
			{
				return null;
			}
			List<BattleCharacter> sortedList = new List<BattleCharacter>(targetList);
			switch (direction)
			{
			case Direction2d.Up:
			case Direction2d.Down:
				// Up/Down sort by descending y so index 0 is the highest character. Left/Right
				// sort by ascending x so index 0 is the leftmost.
				sortedList.Sort((BattleCharacter a, BattleCharacter b) => -a.transformTarget.position.y.CompareTo(b.transformTarget.position.y));
				break;
			case Direction2d.Left:
			case Direction2d.Right:
				sortedList.Sort((BattleCharacter a, BattleCharacter b) => a.transformTarget.position.x.CompareTo(b.transformTarget.position.x));
				break;
			}
			BattleCharacter result = null;
			switch (direction)
			{
			case Direction2d.Up:
			case Direction2d.Left:
			{
				// Up and Left step to the previous index. Example: y values A=3, B=2, C=1 sort to
				// [A, B, C]; Up from B gives A, and Up from A wraps to C.
				int nowIndex = sortedList.IndexOf(nowSelectTarget);
				if (nowIndex >= 0)
				{
					result = ((nowIndex > 0) ? sortedList[nowIndex - 1] : sortedList[sortedList.Count - 1]);
				}
				else
				{
					// A current target that is not in the list, such as one just filtered out,
					// restarts at the first sorted character.
					result = sortedList[0];
				}
				break;
			}
			case Direction2d.Down:
			case Direction2d.Right:
			{
				int nowIndex = sortedList.IndexOf(nowSelectTarget);
				if (nowIndex >= 0)
				{
					// Down and Right step forward; with [A, B, C], Down from C wraps to A.
					result = ((nowIndex < sortedList.Count - 1) ? sortedList[nowIndex + 1] : sortedList[0]);
				}
				else
				{
					result = sortedList[0];
				}
				break;
			}
			}
			return result;
		}

		/// <summary>
		/// Prunes actionParam.m_targetCharaList in place so it fits the skill's select-target type,
		/// refills it from GetDefaultTargetCharaList when pruning leaves nothing, and reports
		/// whether the action can go ahead.
		/// </summary>
		public static bool CheckActionTarget(BattleActionParameter actionParam)
		{
			// Nulls are removed first because every predicate below reads members of each
			// character.
			actionParam.m_targetCharaList.RemoveAll((BattleCharacter x) => x == null);
			ExcelDefine.SkillSelectTarget skillSelectTarget = (ExcelDefine.SkillSelectTarget)actionParam.m_skillData.m_selectTarget;
			skillSelectTarget = BattleCommon.ConvertLivePartyUseFunnelTarget(actionParam.m_userChara, skillSelectTarget);
			switch (skillSelectTarget)
			{
			case ExcelDefine.SkillSelectTarget.LivePartyOne:
			case ExcelDefine.SkillSelectTarget.LivePartyAll:
			case ExcelDefine.SkillSelectTarget.LiveRivalOne:
			case ExcelDefine.SkillSelectTarget.LiveRivalAll:
			case ExcelDefine.SkillSelectTarget.Self:
			case ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne:
			case ExcelDefine.SkillSelectTarget.SelfAndLiveRivelAll:
			case ExcelDefine.SkillSelectTarget.LiveAll:
			case ExcelDefine.SkillSelectTarget.LivePartyOneNotSelf:
			case ExcelDefine.SkillSelectTarget.LivePartyAllAndLiveRivalOne:
				// Types that aim only at living characters drop anyone in the list who is no
				// longer alive.
				actionParam.m_targetCharaList.RemoveAll((BattleCharacter x) => !x.isLive);
				break;
			case ExcelDefine.SkillSelectTarget.DeadPartyOne:
			case ExcelDefine.SkillSelectTarget.DeadPartyAll:
				actionParam.m_targetCharaList.RemoveAll((BattleCharacter x) => x.isLive);
				break;
			case ExcelDefine.SkillSelectTarget.LiveDeadPartyOne:
			case ExcelDefine.SkillSelectTarget.LiveDeadPartyAll:
				break;
			case ExcelDefine.SkillSelectTarget.DeadAll:
				// DeadAll keeps dead party members and live rivals, the same mix
				// GetPlanTargetCharaList builds for it. LiveDeadAll below keeps any party member
				// but only living rivals.
				actionParam.m_targetCharaList.RemoveAll((BattleCharacter x) => x.IsParty(actionParam.m_userChara) && x.isLive);
				actionParam.m_targetCharaList.RemoveAll((BattleCharacter x) => x.IsRival(actionParam.m_userChara) && !x.isLive);
				break;
			case ExcelDefine.SkillSelectTarget.LiveDeadAll:
				actionParam.m_targetCharaList.RemoveAll((BattleCharacter x) => x.IsRival(actionParam.m_userChara) && !x.isLive);
				break;
			case ExcelDefine.SkillSelectTarget.BreakawayRivalOne:
				// Characters not marked breakaway are dropped here, and the filter after the
				// switch then removes breakaway characters who are not rivals.
				actionParam.m_targetCharaList.RemoveAll((BattleCharacter x) => !x.isBreakaway);
				break;
			}
			if (!actionParam.m_targetCharaList.IsNullOrEmpty<BattleCharacter>())
			{
				if (skillSelectTarget != ExcelDefine.SkillSelectTarget.BreakawayRivalOne)
				{
					actionParam.m_targetCharaList.RemoveAll((BattleCharacter x) => x.isBreakaway);
				}
				else
				{
					actionParam.m_targetCharaList.RemoveAll((BattleCharacter x) => !x.IsRival(actionParam.m_userChara) && x.isBreakaway);
				}
				if (skillSelectTarget == ExcelDefine.SkillSelectTarget.Self || skillSelectTarget == ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne || skillSelectTarget == ExcelDefine.SkillSelectTarget.SelfAndLiveRivelAll)
				{
					actionParam.m_targetCharaList.RemoveAll((BattleCharacter x) => x != actionParam.m_userChara && x.isSelfBreakaway);
				}
				else
				{
					actionParam.m_targetCharaList.RemoveAll((BattleCharacter x) => x.isSelfBreakaway);
				}
			}
			// A list that is empty, whether on entry or after pruning, is replaced with the
			// default list for the user and skill.
			if (actionParam.m_targetCharaList.IsNullOrEmpty<BattleCharacter>())
			{
				actionParam.m_targetCharaList = BattleCommon.GetDefaultTargetCharaList(actionParam.m_userChara, actionParam.m_skillData, false, false, false, null);
			}
			// The self-and-rival types need at least one rival in the list; a list holding only
			// the user, for example, is replaced with the default list.
			if (skillSelectTarget == ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne || skillSelectTarget == ExcelDefine.SkillSelectTarget.SelfAndLiveRivelAll)
			{
				int rivalIndex = actionParam.m_targetCharaList.FindIndex((BattleCharacter x) => x.IsRival(actionParam.m_userChara));
				if (rivalIndex < 0)
				{
					actionParam.m_targetCharaList = BattleCommon.GetDefaultTargetCharaList(actionParam.m_userChara, actionParam.m_skillData, false, false, false, null);
				}
			}
			// RangeOnly passes even with an empty list; every other type needs at least one target
			// left.
			return skillSelectTarget == ExcelDefine.SkillSelectTarget.RangeOnly || !actionParam.m_targetCharaList.IsNullOrEmpty<BattleCharacter>();
		}

		/// <summary>
		/// Coroutine that previews the action at its planned position, reads which characters the
		/// collision range reaches, and passes the outcome and those characters to resultCallback.
		/// m_targetCharaList must hold at least one character, since element 0 anchors the range.
		/// The shadow model and collision range are hidden again before the callback runs.
		/// </summary>
		public static IEnumerator CheckActionRangeCoroutine(BattleActionParameter actionParam, Action<bool, List<BattleCharacter>> resultCallback)
		{
			bool result = true;
			List<BattleCharacter> targetAsSubCharaList = null;
			List<BattleCharacter> planCharaList;
			List<BattleCharacter> obstacleCharaList;
			BattleCommon.GetShadowCharaPlanAndObstacleCharaList(actionParam.m_userChara, actionParam.m_skillData, out planCharaList, out obstacleCharaList);
			// A planned move or spin stored in actionParam takes priority; otherwise the user's
			// current transform is used.
			Vector3 defaultPosition = (actionParam.m_moveToPosition == null) ? actionParam.m_userChara.transform.position : actionParam.m_moveToPosition.Value;
			Vector3 defaultAngle = (actionParam.m_spinToAngle == null) ? actionParam.m_userChara.transform.eulerAngles : actionParam.m_spinToAngle.Value;
			SingletonMonoBehaviour<BattleManager>.instance.ShowBattleCharaShadowModel(actionParam.m_userChara, obstacleCharaList, defaultPosition, defaultAngle, true);
			// The collision range is shown one frame after the shadow model.
			yield return null;
			SingletonMonoBehaviour<BattleManager>.instance.ShowBattleCollisionRange(actionParam.m_userChara, actionParam.m_targetCharaList[0], actionParam.m_targetCharaList[0].transformTarget, actionParam.m_skillId, false, actionParam.m_isReverseTarget, true);
			// The simulator's hit list is read only after the next fixed update, the step in which
			// Unity runs physics.
			yield return new WaitForFixedUpdate();
			targetAsSubCharaList = SingletonMonoBehaviour<BattleManager>.instance.GetBattleCollitionSimulator(true).targetAsSubCharaList;
			// Only a player's RangeOnly skill that hits nobody gets a second try. The shadow moves
			// to a default spot from GetShadowCharaDefaultPosition, and the new position and angle
			// are written into actionParam so the caller sees them.
			if (actionParam.m_userChara.isPlayer && targetAsSubCharaList.IsNullOrEmpty<BattleCharacter>() && BattleCommon.IsTargetSkill(actionParam.m_skillData, ExcelDefine.SkillSelectTarget.RangeOnly))
			{
				BattleCommon.GetShadowCharaDefaultPosition(actionParam.m_userChara, planCharaList, obstacleCharaList, actionParam.m_skillData, out defaultPosition, out defaultAngle);
				actionParam.m_moveToPosition = new Vector3?(defaultPosition);
				actionParam.m_spinToAngle = new Vector3?(defaultAngle);
				SingletonMonoBehaviour<BattleManager>.instance.HideBattleCharaShadowModel(true);
				SingletonMonoBehaviour<BattleManager>.instance.HideBattleCollisionRange(true);
				SingletonMonoBehaviour<BattleManager>.instance.ShowBattleCharaShadowModel(actionParam.m_userChara, obstacleCharaList, actionParam.m_moveToPosition.Value, actionParam.m_spinToAngle.Value, true);
				yield return null;
				SingletonMonoBehaviour<BattleManager>.instance.ShowBattleCollisionRange(actionParam.m_userChara, actionParam.m_targetCharaList[0], actionParam.m_targetCharaList[0].transformTarget, actionParam.m_skillId, false, actionParam.m_isReverseTarget, true);
				yield return new WaitForFixedUpdate();
				targetAsSubCharaList = SingletonMonoBehaviour<BattleManager>.instance.GetBattleCollitionSimulator(true).targetAsSubCharaList;
				// Failure is reported only when this retry also hits nobody. An enemy, a skill
				// that is not RangeOnly, or a first pass that hits characters still reports true,
				// in the first two cases possibly with an empty list.
				if (targetAsSubCharaList.IsNullOrEmpty<BattleCharacter>())
				{
					result = false;
				}
			}
			SingletonMonoBehaviour<BattleManager>.instance.HideBattleCharaShadowModel(true);
			SingletonMonoBehaviour<BattleManager>.instance.HideBattleCollisionRange(true);
			// targetAsSubCharaList holds the result of the last simulation run, which is the
			// retry's when one happened.
			resultCallback(result, targetAsSubCharaList);
			yield break;
		}
	}
}
