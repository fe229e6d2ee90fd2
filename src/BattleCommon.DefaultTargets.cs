/*
 * Picks and validates battle skill targets, and checks the ground under a position for
 * damage-floor effects. GetDefaultTargetCharaList rewrites a skill's select-target type with
 * ToAllSkillSelectTargetType, then ReverseSkillSelectTargetType, then
 * ConvertLivePartyUseFunnelTarget. A switch on the result then decides whether to take one
 * character or every character from a list of candidate targets. Single targets are chosen by
 * priority: collision hits (nearest variant only), then taunting characters, then a random pick, a
 * skill-effect rule in GetDefaultTargetCharaFromPlanList, or the nearest on the XZ plane. All
 * methods read the shared character lists on the BattleManager singleton, and
 * CheckSelectableTargetChara applies breakaway filters to a chosen character.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Garveto;

namespace Garveto
{
    public static partial class BattleCommon
    {
        //ダメージ床のチェック
        public static bool CheckDamageFloor(Vector3 checkPosition, out MstGroundData.Param groundData)
        {
            // Callers can't rely on groundData being null when false comes back, because the check
            // at the end returns false with the record still assigned.
            groundData = null;

            // Casting from the position to itself samples the NavMesh at that point; only
            // hitInfo.mask, the area mask there, is used, and the bool returned by Raycast is
            // ignored.
            NavMeshHit hitInfo = new NavMeshHit();
            NavMesh.Raycast(checkPosition, checkPosition, out hitInfo, Common.GetGroundCheckMask());
            // Area masks numerically below Common.GIMMICK_MASK count as ordinary ground, so no
            // gimmick lookup is made for them.
            if (hitInfo.mask < Common.GIMMICK_MASK)
            {
                return false;
            }
            string areaName = Common.GetNavMeshAreaName(hitInfo.mask);
            // Areas in the FieldGimmickManager ignore list are matched by name and never count as
            // damage floors, even if master data defines them.
            if (SingletonMonoBehaviour<FieldGimmickManager>.instance.ignoreAreaMaskList.FindIndex((areaMask) => { return areaMask.m_areaName == areaName; }) >= 0)
            {
                return false;
            }
            // Ground data is looked up by NavMesh area name; an area with no master record is not
            // a damage floor.
            groundData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGroundData(areaName);
            if (groundData == null)
            {
                return false;
            }
            // A record counts only if it pushes the character (m_slipDistance above 0) or applies
            // a buff/debuff id; for example, slip 0 with an empty id returns false while
            // groundData stays set.
            if (groundData.m_slipDistance <= 0 && groundData.m_buffDebuffId.IsNullOrEmpty())
            {
                return false;
            }
            return true;
        }

        //選択ターゲットの反転
        public static ExcelDefine.SkillSelectTarget ReverseSkillSelectTargetType(ExcelDefine.SkillSelectTarget nowSelectTargetType)
        {
            // Only the four live party/rival single and all types swap sides, keeping their count;
            // for example, LivePartyAll becomes LiveRivalAll. Dead, Self and mixed types fall
            // through unchanged.
            switch (nowSelectTargetType)
            {
                case ExcelDefine.SkillSelectTarget.LivePartyOne:
                    return ExcelDefine.SkillSelectTarget.LiveRivalOne;
                case ExcelDefine.SkillSelectTarget.LivePartyAll:
                    return ExcelDefine.SkillSelectTarget.LiveRivalAll;
                case ExcelDefine.SkillSelectTarget.LiveRivalOne:
                    return ExcelDefine.SkillSelectTarget.LivePartyOne;
                case ExcelDefine.SkillSelectTarget.LiveRivalAll:
                    return ExcelDefine.SkillSelectTarget.LivePartyAll;
            }
            return nowSelectTargetType;
        }
        //選択ターゲットを「全体」に変換
        public static ExcelDefine.SkillSelectTarget ToAllSkillSelectTargetType(ExcelDefine.SkillSelectTarget nowSelectTargetType)
        {
            // Widens single-target types to the matching all-target type on the same side. Self
            // widens to the user's whole live party, and LivePartyAllAndLiveRivalOne widens to
            // LiveAll. Types already covering many, or with no mapping, are returned unchanged.
            switch (nowSelectTargetType)
            {
                case ExcelDefine.SkillSelectTarget.LivePartyOne:
                case ExcelDefine.SkillSelectTarget.Self:
                    return ExcelDefine.SkillSelectTarget.LivePartyAll;
                case ExcelDefine.SkillSelectTarget.DeadPartyOne:
                    return ExcelDefine.SkillSelectTarget.DeadPartyAll;
                case ExcelDefine.SkillSelectTarget.LiveDeadPartyOne:
                    return ExcelDefine.SkillSelectTarget.LiveDeadPartyAll;
                case ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne:
                    return ExcelDefine.SkillSelectTarget.SelfAndLiveRivelAll;
                case ExcelDefine.SkillSelectTarget.LiveRivalOne:
                    return ExcelDefine.SkillSelectTarget.LiveRivalAll;
                case ExcelDefine.SkillSelectTarget.LivePartyAllAndLiveRivalOne:
                    return ExcelDefine.SkillSelectTarget.LiveAll;
            }
            return nowSelectTargetType;
        }
        //機動砲対応ターゲットを使用可能な機動砲の数に応じて変換
        public static ExcelDefine.SkillSelectTarget ConvertLivePartyUseFunnelTarget(BattleCharacter userChara, ExcelDefine.SkillSelectTarget selectTargetType)
        {
            // userChara is dereferenced only for LivePartyUseFunnel, so a null user passes any
            // other type through untouched.
            if (selectTargetType == ExcelDefine.SkillSelectTarget.LivePartyUseFunnel)
            {
                // Two or more usable funnels target the whole live party, and fewer target one
                // member: usableFunnelNum 2 gives LivePartyAll, while 1 or 0 gives LivePartyOne.
                if (userChara.usableFunnelNum >= 2)
                {
                    return ExcelDefine.SkillSelectTarget.LivePartyAll;
                }
                else
                {
                    return ExcelDefine.SkillSelectTarget.LivePartyOne;
                }
            }
            return selectTargetType;
        }

        //選択可能なターゲットかチェック
        public static bool CheckSelectableTargetChara(BattleCharacter userBattleChara, ExcelDefine.SkillSelectTarget selectTargetType, BattleCharacter selectedChara)
        {
            // A missing user, a missing selected character or an empty battle roster makes nothing
            // selectable.
            if (userBattleChara == null || SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.IsNullOrEmpty() || selectedChara == null)
            {
                return false;
            }
            // Party and rival lists depend on the user's side: for a player user the party is the
            // player list and the rivals are the enemy list, and the reverse holds for an enemy
            // user.
            List<BattleCharacter> livePartyList = userBattleChara.isPlayer ? SingletonMonoBehaviour<BattleManager>.instance.battleCharaListPlayer : SingletonMonoBehaviour<BattleManager>.instance.battleCharaListEnemy;
            List<BattleCharacter> liveRivalList = userBattleChara.isPlayer ? SingletonMonoBehaviour<BattleManager>.instance.battleCharaListEnemy : SingletonMonoBehaviour<BattleManager>.instance.battleCharaListPlayer;

            // Stays null for any type without a case below (all-target types, Self, RangeOnly and
            // so on), which makes the method return false.
            List<BattleCharacter> canSelectList = null;

            // Funnel targets are resolved first, so the switch sees LivePartyOne or LivePartyAll
            // instead of LivePartyUseFunnel.
            selectTargetType = ConvertLivePartyUseFunnelTarget(userBattleChara, selectTargetType);
            switch (selectTargetType)
            {
                case ExcelDefine.SkillSelectTarget.LivePartyOne:
                    List<BattleCharacter> livePartyL = livePartyList.FindAll((x) => { return x.isLive; });
                    if (!livePartyL.IsNullOrEmpty())
                    {
                        // canSelectList starts null, so the list returned by SafeAddRange is
                        // stored each time.
                        canSelectList = canSelectList.SafeAddRange(livePartyL);
                    }
                    break;
                case ExcelDefine.SkillSelectTarget.LivePartyOneNotSelf:
                    var livePartyOneNotSelf = livePartyList.FindAll((x) => { return x.isLive && x != userBattleChara; });
                    if (!livePartyOneNotSelf.IsNullOrEmpty())
                    {
                        canSelectList = canSelectList.SafeAddRange(livePartyOneNotSelf);
                    }
                    break;
                case ExcelDefine.SkillSelectTarget.DeadPartyOne:
                    List<BattleCharacter> deadPartyL = livePartyList.FindAll((x) => { return !x.isLive; });
                    if (!deadPartyL.IsNullOrEmpty())
                    {
                        canSelectList = canSelectList.SafeAddRange(deadPartyL);
                    }
                    break;
                case ExcelDefine.SkillSelectTarget.LiveDeadPartyOne:
                    // Both living and dead party members are candidates, with no isLive filter.
                    canSelectList = canSelectList.SafeAddRange(livePartyList);
                    break;
                case ExcelDefine.SkillSelectTarget.LiveRivalOne:
                // For the mixed types only the single rival is checked against the selection, so
                // the candidates are the living rivals.
                case ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne:
                case ExcelDefine.SkillSelectTarget.LivePartyAllAndLiveRivalOne:
                    List<BattleCharacter> liveRivalL = liveRivalList.FindAll((x) => { return x.isLive; });
                    if (!liveRivalL.IsNullOrEmpty())
                    {
                        canSelectList = canSelectList.SafeAddRange(liveRivalL);
                    }
                    break;
                case ExcelDefine.SkillSelectTarget.BreakawayRivalOne:
                    // Candidates are rivals flagged isBreakaway, whatever their isLive state.
                    List<BattleCharacter> breakawayRivalL = liveRivalList.FindAll((x) => { return x.isBreakaway; });
                    if (!breakawayRivalL.IsNullOrEmpty())
                    {
                        canSelectList = canSelectList.SafeAddRange(breakawayRivalL);
                    }
                    break;
                case ExcelDefine.SkillSelectTarget.LivePartyUseFunnel:
                    break;
            }
            if (!canSelectList.IsNullOrEmpty())
            {
                //離脱時に選択可能かチェック
                if (selectTargetType == ExcelDefine.SkillSelectTarget.BreakawayRivalOne)
                {
                    // For BreakawayRivalOne, breakaway rivals stay selectable and only breakaway
                    // characters that are not rivals of the user are dropped; every other type
                    // drops all breakaway characters.
                    canSelectList.RemoveAll((x) => { return !x.IsRival(userBattleChara) && x.isBreakaway; });
                }
                else
                {
                    canSelectList.RemoveAll((x) => { return x.isBreakaway; });
                }

                //自分離脱時に選択可能かチェック
                if (selectTargetType == ExcelDefine.SkillSelectTarget.Self || selectTargetType == ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne || selectTargetType == ExcelDefine.SkillSelectTarget.SelfAndLiveRivelAll)
                {
                    // Self-targeting types keep the user even when self-breakaway and drop other
                    // self-breakaway characters; all other types drop every self-breakaway
                    // character, the user included.
                    canSelectList.RemoveAll((x) => { return x != userBattleChara && x.isSelfBreakaway; });
                }
                else
                {
                    canSelectList.RemoveAll((x) => { return x.isSelfBreakaway; });
                }
            }
            // The chosen character is valid only if it survived every filter; for example, a dead
            // ally checked against LivePartyOne is absent from the list, which gives false.
            return !canSelectList.IsNullOrEmpty() && canSelectList.Contains(selectedChara);
        }

        //デフォルトターゲットキャラリスト取得
        public static List<BattleCharacter> GetDefaultTargetCharaList(BattleCharacter userBattleChara, MstSkillData.Param skillData, bool selectRandomOne = false, bool selectReverse = false, bool selectToAll = false, List<BattleCharacter> planCharaList = null)
        {
            // Returns null, not an empty list, when there is no user, skill or battle roster; the
            // later early return and empty switch cases also yield null.
            if (userBattleChara == null || skillData == null || SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.IsNullOrEmpty())
            {
                return null;
            }

            // The type is read from master data and cast to the enum before any rewriting.
            ExcelDefine.SkillSelectTarget nowSkillSelectTargetType = (ExcelDefine.SkillSelectTarget)skillData.m_selectTarget;
            // Widening runs before reversing, and the order matters: Self with both flags becomes
            // LivePartyAll and then LiveRivalAll, whereas reversing first would keep Self and end
            // at LivePartyAll.
            if (selectToAll)
            {
                nowSkillSelectTargetType = ToAllSkillSelectTargetType(nowSkillSelectTargetType);
            }

            if (selectReverse)
            {
                nowSkillSelectTargetType = ReverseSkillSelectTargetType(nowSkillSelectTargetType);
            }

            // A caller-supplied candidate list is used as is. Otherwise candidates are built from
            // the rewritten type before the funnel conversion below, so GetPlanTargetCharaList
            // still receives LivePartyUseFunnel.
            if (planCharaList == null)
            {
                planCharaList = GetPlanTargetCharaList(userBattleChara, nowSkillSelectTargetType);
            }
            // An empty candidate list means null for every type, including RangeOnly, which would
            // only add the user.
            if (planCharaList.IsNullOrEmpty())
            {
                return null;
            }

            List<BattleCharacter> targetBattleCharaList = null;

            // Funnel types are converted only at this point, so the switch picks one target or all
            // of them based on the user's usable funnel count.
            nowSkillSelectTargetType = ConvertLivePartyUseFunnelTarget(userBattleChara, nowSkillSelectTargetType);
            switch (nowSkillSelectTargetType)
            {
                case ExcelDefine.SkillSelectTarget.None:
                    break;
                case ExcelDefine.SkillSelectTarget.LivePartyOne:
                case ExcelDefine.SkillSelectTarget.LiveDeadPartyOne:
                case ExcelDefine.SkillSelectTarget.LivePartyOneNotSelf:
                    BattleCharacter selectChara = null;
                    // selectRandomOne picks any candidate; otherwise
                    // GetDefaultTargetCharaFromPlanList chooses by the skill's effect, with the
                    // one nearest the user as fallback.
                    if (selectRandomOne)
                    {
                        selectChara = planCharaList.GetRandom();
                    }
                    else
                    {
                        selectChara = GetDefaultTargetCharaFromPlanList(planCharaList, skillData, userBattleChara.transformTarget);
                    }
                    if (selectChara != null)
                    {
                        targetBattleCharaList = targetBattleCharaList.SafeAdd(selectChara);
                    }
                    break;
                case ExcelDefine.SkillSelectTarget.DeadPartyOne:
                    // Dead party targets are always chosen at random, ignoring selectRandomOne and
                    // the skill's effect.
                    BattleCharacter selectCharaD = planCharaList.GetRandom();
                    if (selectCharaD != null)
                    {
                        targetBattleCharaList = targetBattleCharaList.SafeAdd(selectCharaD);
                    }
                    break;
                case ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne:
                case ExcelDefine.SkillSelectTarget.LivePartyAllAndLiveRivalOne:
                    BattleCharacter selectCharaL = null;
                    // The candidate list may also hold the user and allies, so only rivals other
                    // than the user are considered for the single rival slot.
                    var rivalPlanList = planCharaList.FindAll((BattleCharacter x) => { return x != userBattleChara && x.IsRival(userBattleChara); });
                    if (!rivalPlanList.IsNullOrEmpty())
                    {
                        // An enemy user with two or more rival candidates ignores Invisible ones,
                        // but with a single candidate it may still target an Invisible one.
                        // RemoveAll changes only rivalPlanList, which FindAll built as a new list,
                        // and leaves planCharaList alone.
                        if (userBattleChara.isEnemy && rivalPlanList.Count >= 2)
                        {
                            rivalPlanList.RemoveAll((BattleCharacter x) => { return x.IsBuffType(ExcelDefine.Buff.Invisible); });
                        }
                        // A taunting rival overrides both the random and the skill-based choice;
                        // with several taunters, one is picked at random.
                        List<BattleCharacter> tauntBattleCharaList = rivalPlanList.FindAll((BattleCharacter x) => { return x.IsBuffType(ExcelDefine.Buff.Taunt); });
                        if (!tauntBattleCharaList.IsNullOrEmpty())
                        {
                            selectCharaL = tauntBattleCharaList.GetRandom();//挑発３人いても最終的には１人にしかならない
                        }
                        else
                        {
                            selectCharaL = selectRandomOne ? rivalPlanList.GetRandom() : GetDefaultTargetCharaFromPlanList(rivalPlanList, skillData, userBattleChara.transformTarget);
                        }
                    }
                    if (selectCharaL != null)
                    {
                        targetBattleCharaList = targetBattleCharaList.SafeAdd(selectCharaL);
                    }
                    // Extra targets are added only after a rival was found, so with no valid rival
                    // the whole result stays null.
                    if (!targetBattleCharaList.IsNullOrEmpty())
                    {
                        // The rival comes first in the list, followed by the user if the user is
                        // alive.
                        if (nowSkillSelectTargetType == ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne)
                        {
                            if (userBattleChara.isLive)
                            {
                                targetBattleCharaList = targetBattleCharaList.SafeAdd(userBattleChara);
                            }
                        }
                        else if (nowSkillSelectTargetType == ExcelDefine.SkillSelectTarget.LivePartyAllAndLiveRivalOne)
                        {
                            // Every living member of the user's party in the full battle roster is
                            // appended after the rival; battleCharaList is read directly rather
                            // than the candidate list.
                            for (int i = 0; i < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++)
                            {
                                BattleCharacter battleChara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
                                if (battleChara.IsParty(userBattleChara) && battleChara.isLive)
                                {
                                    targetBattleCharaList = targetBattleCharaList.SafeAdd(battleChara);
                                }
                            }
                        }
                    }
                    break;
                case ExcelDefine.SkillSelectTarget.LiveRivalOne:
                case ExcelDefine.SkillSelectTarget.BreakawayRivalOne:
                    BattleCharacter selectCharaR = null;
                    // FindAll builds a new list and replaces only the local reference, so the
                    // Invisible filter leaves the caller's planCharaList unchanged. The filter
                    // applies only to enemy users with at least two candidates.
                    if (userBattleChara.isEnemy && planCharaList.Count >= 2)
                    {
                        planCharaList = planCharaList.FindAll((BattleCharacter x) => { return !x.IsBuffType(ExcelDefine.Buff.Invisible); });
                    }
                    // Taunt takes priority over the random and the skill-based choice here as
                    // well.
                    List<BattleCharacter> tauntBattleCharaList2 = planCharaList.FindAll((BattleCharacter x) => { return x.IsBuffType(ExcelDefine.Buff.Taunt); });
                    if (!tauntBattleCharaList2.IsNullOrEmpty())
                    {
                        selectCharaR = tauntBattleCharaList2.GetRandom();//挑発３人いても最終的には１人にしかならない
                    }
                    else
                    {
                        selectCharaR = selectRandomOne ? planCharaList.GetRandom() : GetDefaultTargetCharaFromPlanList(planCharaList, skillData, userBattleChara.transformTarget);
                    }
                    if (selectCharaR != null)
                    {
                        targetBattleCharaList = targetBattleCharaList.SafeAdd(selectCharaR);
                    }
                    break;
                case ExcelDefine.SkillSelectTarget.LivePartyAll:
                case ExcelDefine.SkillSelectTarget.DeadPartyAll:
                case ExcelDefine.SkillSelectTarget.LiveDeadPartyAll:
                case ExcelDefine.SkillSelectTarget.LiveRivalAll:
                case ExcelDefine.SkillSelectTarget.Self:
                case ExcelDefine.SkillSelectTarget.SelfAndLiveRivelAll:
                case ExcelDefine.SkillSelectTarget.LiveAll:
                case ExcelDefine.SkillSelectTarget.DeadAll:
                case ExcelDefine.SkillSelectTarget.LiveDeadAll:
                    // Multi-target types take every candidate unchanged, so the candidate list
                    // alone decides who is included.
                    targetBattleCharaList = targetBattleCharaList.SafeAddRange(planCharaList);
                    break;
                case ExcelDefine.SkillSelectTarget.RangeOnly:
                    // RangeOnly targets only the user, but a non-empty candidate list is still
                    // needed to get here.
                    targetBattleCharaList = targetBattleCharaList.SafeAdd(userBattleChara);
                    break;
            }

            return targetBattleCharaList;
        }

        //プランキャラリストからデフォルトターゲットを判定
        public static BattleCharacter GetDefaultTargetCharaFromPlanList(List<BattleCharacter> planCharaList, MstSkillData.Param skillData, Transform userTransform)
        {
            // Empty or null candidates give null, and callers then skip the add.
            if (planCharaList.IsNullOrEmpty())
            {
                return null;
            }

            BattleCharacter result = null;
            //スキル効果に応じたターゲットを選択
            if (IsHealHpSkill(skillData))
            {
                // HP healing goes to the candidate with the lowest nowHitPoint. The effect checks
                // run in a fixed order, so a skill matching several of them uses only the first;
                // MP, setsuna and ATB restores likewise take the lowest value.
                result = planCharaList.FindMin((x) => x.charaStatus.nowHitPoint);
            }
            else if (IsHealMpSkill(skillData))
            {
                result = planCharaList.FindMin((x) => x.charaStatus.nowMagicPoint);
            }
            else if (IsHealSpSkill(skillData))
            {
                result = planCharaList.FindMin((x) => x.battlePoint.setsunaPoint);
            }
            else if (IsHealAtbpSkill(skillData))
            {
                result = planCharaList.FindMin((x) => x.battlePoint.atbPoint);
            }
            else if (IsRemoveAllBuffSkill(skillData))
            {
                // Removing all buffs goes to the candidate with the most isBuff entries in
                // buffDebuffParamList, so two entries of the same buff count twice.
                result = planCharaList.FindMax((x) => x.charaStatus.buffDebuffParamList.Count((y) => y.isBuff));
            }
            else if (IsRemoveAllDebuffSkill(skillData))
            {
                // Removing all debuffs goes to the candidate with the most isDebuff entries.
                result = planCharaList.FindMax((x) => x.charaStatus.buffDebuffParamList.Count((y) => y.isDebuff));
            }
            else
            {
                List<string> removeBuffIdList = null;
                // For removal of specific buffs, the candidate holding the most of the listed ids
                // wins; for example, with ids A, B and C, a character holding A and B beats one
                // holding only C.
                if (IsRemoveBuffSkill(skillData, out removeBuffIdList))
                {
                    result = planCharaList.FindMax((x) => removeBuffIdList.Count((y) => x.IsBuff(y)));
                }
                List<string> removeDebuffIdList = null;
                // This check runs after the buff check rather than in its place, so a skill that
                // removes both specific buffs and specific debuffs ends up choosing by debuffs.
                if (IsRemoveDebuffSkill(skillData, out removeDebuffIdList))
                {
                    result = planCharaList.FindMax((x) => removeDebuffIdList.Count((y) => x.IsDebuff(y)));
                }
            }
            //上記で選択されなかった場合はプレイヤーから直近を選択
            if (result == null)
            {
                // Fallback when no effect rule picked anyone: the candidate nearest to
                // userTransform on the XZ plane.
                result = planCharaList.FindMin((x) => x.transformTarget.DistanceXZ(userTransform, false));
            }
            return result;
        }

        //最近のターゲットを指定
        public static List<BattleCharacter> GetDefaultTargetCharaListAtNear(BattleCharacter userBattleChara, ExcelDefine.SkillSelectTarget selectTargetType, bool priorityHitChara = false)
        {
            // Unlike GetDefaultTargetCharaList, this variant ignores skill effects and the widen
            // and reverse options and chooses by distance, with collision hits and taunt taking
            // precedence.
            if (userBattleChara == null || SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.IsNullOrEmpty())
            {
                return null;
            }

            // Candidates are built from the unconverted type, and the funnel conversion follows,
            // as in GetDefaultTargetCharaList.
            List<BattleCharacter> planCharaList = GetPlanTargetCharaList(userBattleChara, selectTargetType);
            if (planCharaList.IsNullOrEmpty())
            {
                return null;
            }

            List<BattleCharacter> targetBattleCharaList = null;

            selectTargetType = ConvertLivePartyUseFunnelTarget(userBattleChara, selectTargetType);
            switch (selectTargetType)
            {
                case ExcelDefine.SkillSelectTarget.None:
                    break;
                case ExcelDefine.SkillSelectTarget.LivePartyOne:
                // DeadPartyOne belongs to the single-target group here, so dead allies are also
                // chosen by nearness rather than at random.
                case ExcelDefine.SkillSelectTarget.DeadPartyOne:
                case ExcelDefine.SkillSelectTarget.LiveDeadPartyOne:
                case ExcelDefine.SkillSelectTarget.LiveRivalOne:
                case ExcelDefine.SkillSelectTarget.BreakawayRivalOne:
                case ExcelDefine.SkillSelectTarget.LivePartyOneNotSelf:
                    BattleCharacter selectChara = null;
                    // With priorityHitChara, candidates in this turn's collision-hit list come
                    // first and the nearest of them is chosen. Taunt is consulted only when none
                    // of the hit characters is a candidate.
                    if (priorityHitChara)
                    {
                        List<BattleCharacter> hitBattleCharaList = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaCollisionHit;
                        if (!hitBattleCharaList.IsNullOrEmpty())
                        {
                            List<BattleCharacter> hitPlanList = hitBattleCharaList.FindAll((x) => { return planCharaList.Contains(x); });
                            if (!hitPlanList.IsNullOrEmpty())
                            {
                                selectChara = hitPlanList.FindMin((x) => x.transformTarget.DistanceXZ(userBattleChara.transformTarget, false));
                            }
                        }
                    }
                    if (selectChara == null)
                    {
                        // This method does no Invisible filtering, so taunt or distance can pick
                        // an Invisible candidate.
                        List<BattleCharacter> tauntBattleCharaList = planCharaList.FindAll((BattleCharacter x) => { return x.IsBuffType(ExcelDefine.Buff.Taunt); });
                        if (!tauntBattleCharaList.IsNullOrEmpty())
                        {
                            selectChara = tauntBattleCharaList.GetRandom();
                        }
                        else
                        {
                            // Distance is measured between transformTarget points on the XZ plane.
                            selectChara = planCharaList.FindMin((x) => x.transformTarget.DistanceXZ(userBattleChara.transformTarget, false));
                        }
                    }
                    if (selectChara != null)
                    {
                        targetBattleCharaList = targetBattleCharaList.SafeAdd(selectChara);
                    }
                    break;
                case ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne:
                case ExcelDefine.SkillSelectTarget.LivePartyAllAndLiveRivalOne:
                    BattleCharacter selectCharaL = null;
                    // Uses the same rival-only narrowing as the single-rival path of
                    // GetDefaultTargetCharaList, followed by hit priority, taunt and nearness in
                    // that order.
                    var rivalPlanList = planCharaList.FindAll((BattleCharacter x) => { return x != userBattleChara && x.IsRival(userBattleChara); });
                    if (!rivalPlanList.IsNullOrEmpty())
                    {
                        if (priorityHitChara)
                        {
                            List<BattleCharacter> hitBattleCharaList = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaCollisionHit;
                            if (!hitBattleCharaList.IsNullOrEmpty())
                            {
                                // Hit characters are matched against rivalPlanList, so a hit ally
                                // or the user never becomes the rival target.
                                List<BattleCharacter> hitPlanList = hitBattleCharaList.FindAll((x) => { return rivalPlanList.Contains(x); });
                                if (!hitPlanList.IsNullOrEmpty())
                                {
                                    selectCharaL = hitPlanList.FindMin((x) => x.transformTarget.DistanceXZ(userBattleChara.transformTarget, false));
                                }
                            }
                        }
                        if (selectCharaL == null)
                        {
                            List<BattleCharacter> tauntBattleCharaList = rivalPlanList.FindAll((BattleCharacter x) => { return x.IsBuffType(ExcelDefine.Buff.Taunt); });
                            if (!tauntBattleCharaList.IsNullOrEmpty())
                            {
                                selectCharaL = tauntBattleCharaList.GetRandom();
                            }
                            else
                            {
                                selectCharaL = rivalPlanList.FindMin((x) => x.transformTarget.DistanceXZ(userBattleChara.transformTarget, false));
                            }
                        }
                    }
                    if (selectCharaL != null)
                    {
                        targetBattleCharaList = targetBattleCharaList.SafeAdd(selectCharaL);
                    }
                    // As in GetDefaultTargetCharaList, the user or party members are appended only
                    // when a rival was selected.
                    if (!targetBattleCharaList.IsNullOrEmpty())
                    {
                        if (selectTargetType == ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne)
                        {
                            if (userBattleChara.isLive)
                            {
                                targetBattleCharaList = targetBattleCharaList.SafeAdd(userBattleChara);
                            }
                        }
                        else if (selectTargetType == ExcelDefine.SkillSelectTarget.LivePartyAllAndLiveRivalOne)
                        {
                            // Appends living party members from the full roster rather than from
                            // the candidate list.
                            for (int i = 0; i < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++)
                            {
                                BattleCharacter battleChara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
                                if (battleChara.IsParty(userBattleChara) && battleChara.isLive)
                                {
                                    targetBattleCharaList = targetBattleCharaList.SafeAdd(battleChara);
                                }
                            }
                        }
                    }
                    break;
                case ExcelDefine.SkillSelectTarget.LivePartyAll:
                case ExcelDefine.SkillSelectTarget.DeadPartyAll:
                case ExcelDefine.SkillSelectTarget.LiveDeadPartyAll:
                case ExcelDefine.SkillSelectTarget.LiveRivalAll:
                case ExcelDefine.SkillSelectTarget.Self:
                case ExcelDefine.SkillSelectTarget.SelfAndLiveRivelAll:
                case ExcelDefine.SkillSelectTarget.LiveAll:
                case ExcelDefine.SkillSelectTarget.DeadAll:
                case ExcelDefine.SkillSelectTarget.LiveDeadAll:
                    // All-target types return the whole candidate list.
                    targetBattleCharaList = targetBattleCharaList.SafeAddRange(planCharaList);
                    break;
                case ExcelDefine.SkillSelectTarget.RangeOnly:
                    // RangeOnly yields the user alone once candidates exist.
                    targetBattleCharaList = targetBattleCharaList.SafeAdd(userBattleChara);
                    break;
            }

            // Null when the type is None, has no case, or no single target could be chosen.
            return targetBattleCharaList;
        }
    }
}
