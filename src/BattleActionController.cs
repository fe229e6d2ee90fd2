/*
 * Runs one battle action from start to finish: it checks that the action can be used, loads its
 * motions, effects and sound packs, moves and turns the acting character, plays the skill, item,
 * member-change or machinery sequence, then settles turn results and unloads what it loaded.
 * PlayBattleAction validates and starts PlayBattleActionCoroutine, which hands off to
 * FinishActionCoroutine, which calls Uninitialize; CancelAction jumps straight to Uninitialize.
 * Uninitialize either starts a queued chain action through PlayBattleAction or unloads assets and
 * reports to BattleManager. The current action is held in m_actionParam and guarded by
 * isActioning, so only one action plays at a time.
 */
namespace Garveto {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Keeps per-action state (the running parameter, loaded asset records, kill and item flags,
    /// setsuna bonuses) and per-battle counters used to pace memory release; the per-action state
    /// is reset in Uninitialize.
    /// </summary>
    public class BattleActionController : BaseMonoBehaviour {
        private BattleActionParameter m_actionParam;

        /// <summary>
        /// Names of effects pooled for the current action; UnloadActionAssets unloads and clears
        /// each, and an empty list makes it start memory release directly.
        /// </summary>
        private List<string> m_loadedEffectNameList = new List<string>(0x40);

        /// <summary>
        /// Records which character loaded which motion clip and from which path, so
        /// UnloadActionAssets can unload by path and skip clips that the character is still
        /// playing.
        /// </summary>
        private List<LoadedMotionInfo> m_loadedMotionInfoList = new List<LoadedMotionInfo>(0x40);

        /// <summary>
        /// Outstanding asset loads: incremented before each request and decremented in its
        /// completion callback, so a wait on it being above zero lasts until every requested load
        /// has reported back.
        /// </summary>
        private int m_loadingAssetCount;

        /// <summary>
        /// Sound effect cue sheets added for the current action, removed again in
        /// UnloadActionAssets.
        /// </summary>
        private List<string> m_addedSePackList = new List<string>(0x10);

        /// <summary>
        /// Voice cue sheets added for the current action; they are added and removed through the
        /// same SoundManager calls as the effect packs.
        /// </summary>
        private List<string> m_addedVoicePackList = new List<string>(0x10);

        /// <summary>
        /// Set when the action killed any character other than its user; FinishActionCoroutine then
        /// uses the skill's kill values for after-ATB and SP, and Uninitialize resets it.
        /// </summary>
        private bool m_killed;

        /// <summary>
        /// One-shot flag that makes the next PayItemConsum skip removing the item; it is cleared
        /// when used and in Uninitialize.
        /// </summary>
        private bool m_ignoreItemConsume;

        /// <summary>
        /// Per-character ATB increases gathered through AddSetsunaAtbpUp while an action plays,
        /// applied with HealAtbp and cleared in FinishActionCoroutine.
        /// </summary>
        private Dictionary<BattleCharacter, int> m_setsunaAtbpUpDic = new Dictionary<BattleCharacter, int>(8);

        /// <summary>
        /// Per-character cool-turn reductions gathered through AddSetsunaCtDown, applied with
        /// HealCoolTurn and cleared in FinishActionCoroutine.
        /// </summary>
        private Dictionary<BattleCharacter, int> m_setsunaCtDownDic = new Dictionary<BattleCharacter, int>(8);

        /// <summary>
        /// Per-character setsuna point increases gathered through AddSetsunaSpUp, applied with
        /// HealSetsunaPoint and cleared in FinishActionCoroutine.
        /// </summary>
        private Dictionary<BattleCharacter, float> m_setsunaSpUpDic = new Dictionary<BattleCharacter, float>(8);

        /// <summary>
        /// Per-character buff duration increases gathered through AddSetsunaBuffRemoveTurnUp;
        /// unlike the other three, these are applied before the user's FinishAction call.
        /// </summary>
        private Dictionary<BattleCharacter, int> m_setsunaBuffRemoveTurnUpDic = new Dictionary<BattleCharacter, int>(8);

        /// <summary>
        /// Above zero while effect pools are being unloaded or memory release is running;
        /// isUnloadingResources reports it and ReleaseMemoryCoroutine sets it back to zero at its
        /// end.
        /// </summary>
        private int m_unloadingResourcesCount;

        /// <summary>
        /// Counts calls to ReleaseMemoryCoroutine; GC.Collect runs each time it reaches a multiple
        /// of MEMORY_RELEASE_TURN_GC_COLLECT, after which it restarts from zero. It is also reset
        /// when the battle finishes.
        /// </summary>
        private int m_turnCountForGcCollect;

        /// <summary>
        /// Same pacing as the GC counter but for Resources.UnloadUnusedAssets, using
        /// MEMORY_RELEASE_TURN_UNLOAD_UNUSED_ASSETS as the step.
        /// </summary>
        private int m_turnCountForUnloadUnusedAssets;

        /// <summary>
        /// One loaded motion clip: the character that loaded it, the resource path passed to
        /// Unload, and the clip name compared with the character's playing clip.
        /// </summary>
        private struct LoadedMotionInfo {
            public BattleCharacter m_battleChara;

            public string m_motionPath;

            public string m_motionName;

            public LoadedMotionInfo(BattleCharacter battleChara, string motionPath, string motionName) {
                this.m_battleChara = battleChara;
                this.m_motionPath = motionPath;
                this.m_motionName = motionName;
            }

            public void Clear() {
                this.m_battleChara = null;
                this.m_motionPath = null;
                this.m_motionName = null;
            }
        }

        /// <summary>
        /// True from the moment PlayBattleAction accepts a parameter until Uninitialize runs; a
        /// second PlayBattleAction call while it is true is ignored.
        /// </summary>
        public bool isActioning { get; private set; }

        public bool isUnloadingResources {
            get { return m_unloadingResourcesCount > 0; }
        }

        public BattleActionParameter actioningParam {
            get { return m_actionParam; }
        }

        public BattleCharacter actioningChara {
            // Null whenever no action is held, as are the link member list and false final-attack
            // flag below.
            get { return (m_actionParam != null) ? m_actionParam.m_userChara : null; }
        }

        public List<BattleCharacter> actioningLinkMember {
            get { return (m_actionParam != null) ? m_actionParam.m_linkMemberCharaList : null; }
        }

        public bool isFinalAttacking {
            get { return (m_actionParam != null) ? m_actionParam.m_isFinalAttack : false; }
        }

        public BattleActionType nowActioningType {
            // Returns Attack when no action is held, so this alone cannot tell an idle controller
            // from an attack; check isActioning as well.
            get { return (m_actionParam != null) ? m_actionParam.m_actionType : BattleActionType.Attack; }
        }

        /// <summary>
        /// Only clears the busy flag; loaded asset records, counters and setsuna dictionaries are
        /// left untouched.
        /// </summary>
        public void Initialize() {
            isActioning = false;
        }

        /// <summary>
        /// Ends the current action. With isBattleFinish false it plays a queued chain action or, if
        /// none, unloads this action's assets and reports the finished user to BattleManager. With
        /// isBattleFinish true the chain is dropped, no finish is reported and the memory-release
        /// counters restart.
        /// </summary>
        public void Uninitialize(bool isBattleFinish = false) {
            BattleCharacter battleCharacter = null;
            BattleActionParameter battleActionParameter = null;

            // The user and chain are read before Clear, because Clear wipes the parameter they
            // live in and m_actionParam is then set to null.
            if (m_actionParam != null) {
                battleCharacter = m_actionParam.m_userChara;
                if (!isBattleFinish && m_actionParam.haveChainAction) {
                    battleActionParameter = m_actionParam.m_chainAction;
                }
                m_actionParam.Clear(isBattleFinish);
                m_actionParam = null;
            }
            m_killed = false;
            m_ignoreItemConsume = false;
            // isActioning must be false before the chain action starts below, or PlayBattleAction
            // would return at its busy check.
            isActioning = false;

            // Assets are unloaded only when no chain follows, so motions and effects loaded for
            // this action stay available to the chained one and are unloaded after the last link.
            if (battleActionParameter == null) {
                UnloadActionAssets();
                if (!isBattleFinish)
                    SingletonMonoBehaviour<BattleManager>.instance.FinishAction(battleCharacter);
            }
            else {
                // Starts the chain as a new action; its own success or cancel ends in another
                // Uninitialize, so a chain of N actions unloads once, after the Nth.
                PlayBattleAction(battleActionParameter);
            }

            if (isBattleFinish) {
                m_turnCountForGcCollect = 0;
                m_turnCountForUnloadUnusedAssets = 0;
            }
        }

        /// <summary>
        /// Validates the parameter and either starts PlayBattleActionCoroutine or cancels. A null
        /// user returns before isActioning is set, so nothing is held or cancelled in that case.
        /// </summary>
        public void PlayBattleAction(BattleActionParameter actionParam) {
            if (isActioning)
                return;
            if (actionParam.m_userChara == null)
                return;

            isActioning = true;

            // A Reserve action is replaced by the action the user's GetActionEnemy supplies. If
            // that returns null the type stays Reserve, which the type check below rejects, so the
            // action is cancelled.
            if (actionParam.m_actionType == BattleActionType.Reserve) {
                BattleActionParameter actionEnemy = actionParam.m_userChara.GetActionEnemy();
                if (actionEnemy != null) {
                    actionParam = actionEnemy;
                }
            }

            m_actionParam = actionParam;
            // Each check runs only while no earlier one has failed.
            bool isInvalid = false;
            // Only Attack, Skill, Item, Member and Machinery pass; for example Original or an
            // unreplaced Reserve marks the action invalid here.
            if (m_actionParam.m_actionType != BattleActionType.Attack && m_actionParam.m_actionType != BattleActionType.Skill && m_actionParam.m_actionType != BattleActionType.Item && m_actionParam.m_actionType != BattleActionType.Member && m_actionParam.m_actionType != BattleActionType.Machinery) {
                isInvalid = true;
            }
            if (!isInvalid && !m_actionParam.m_userChara.isAction) {
                isInvalid = true;
            }
            // Member and Machinery changes are checked only for change usability; every other type
            // goes through the skill data, target, machinery, cost, item and link checks below.
            if (m_actionParam.m_actionType == BattleActionType.Member || m_actionParam.m_actionType == BattleActionType.Machinery) {
                if (!isInvalid && m_actionParam.m_actionType == BattleActionType.Member && !BattleCommon.CheckMemberChangeUsable(m_actionParam.m_userChara, m_actionParam.m_changeCharacterId, false)) {
                    isInvalid = true;
                }
                if (!isInvalid && m_actionParam.m_actionType == BattleActionType.Machinery && !BattleCommon.CheckMachineryChangeUsable(m_actionParam.m_userChara, false)) {
                    isInvalid = true;
                }
            }
            else {
                // Attack, Skill and Item actions that pass validation therefore always have skill
                // data, which the coroutine relies on when it reads m_skillData without a null
                // check.
                if (!isInvalid && m_actionParam.m_skillData == null) {
                    isInvalid = true;
                }
                if (!isInvalid && !BattleCommon.CheckActionTarget(m_actionParam)) {
                    isInvalid = true;
                }
                if (!isInvalid) {
                    if (m_actionParam.m_isMachineryAction || m_actionParam.m_isMachineOriginalCommand) {
                        if (!m_actionParam.m_userChara.isMachinery) {
                            isInvalid = true;
                        }
                    }
                }
                // Skill usability is checked with the MP cost for every non-item type, while items
                // are checked separately by item id.
                if (!isInvalid && m_actionParam.m_actionType != BattleActionType.Item && !BattleCommon.CheckSkillUsable(m_actionParam.m_userChara, m_actionParam.m_skillId, m_actionParam.m_costMp, false, false)) {
                    isInvalid = true;
                }
                if (!isInvalid && m_actionParam.m_actionType == BattleActionType.Item && !BattleCommon.CheckItemUsable(m_actionParam.m_userChara, m_actionParam.m_itemId, false, false)) {
                    isInvalid = true;
                }
                // Link usability is checked only when the action has link members; a null or empty
                // list skips it.
                if (!isInvalid && !m_actionParam.m_linkMemberCharaList.IsNullOrEmpty<BattleCharacter>() && !BattleCommon.CheckLinkSkillUsable(m_actionParam.m_userChara, m_actionParam.m_linkMemberCharaList, m_actionParam.m_skillId)) {
                    isInvalid = true;
                }
            }
            if (!isInvalid) {
                // Stores every battle character's HP, MP and setsuna point as they stand before
                // the action, as the turn-start values in battlePoint.
                for (int i = 0; i < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; i++) {
                    BattleCharacter battleCharacter = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[i];
                    battleCharacter.battlePoint.turnStartNowHp = battleCharacter.charaStatus.nowHitPoint;
                    battleCharacter.battlePoint.turnStartMaxHp = battleCharacter.charaStatus.maxHitPoint;
                    battleCharacter.battlePoint.turnStartNowMp = battleCharacter.charaStatus.nowMagicPoint;
                    battleCharacter.battlePoint.turnStartMaxMp = battleCharacter.charaStatus.maxMagicPoint;
                    battleCharacter.battlePoint.turnStartNowSp = battleCharacter.battlePoint.setsunaPoint;
                }
                // Player actions reset the idle timer and mark turn flags; member and machinery
                // changes do not count as a player action for isTurnPlayerAction.
                if (m_actionParam.m_userChara.isPlayer) {
                    SingletonMonoBehaviour<BattleManager>.instance.globalPoint.playerNonActionTime = 0f;

                    if (m_actionParam.m_actionType != BattleActionType.Member && m_actionParam.m_actionType != BattleActionType.Machinery) {
                        SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerAction = true;
                    }
                    BattleGlobalPointParameter globalPoint = SingletonMonoBehaviour<BattleManager>.instance.globalPoint;
                    // Reaction is OR-ed in, so once any player action this turn was a reaction
                    // attack, the flag stays true for later actions.
                    globalPoint.isTurnPlayerReaction = (globalPoint.isTurnPlayerReaction || m_actionParam.m_isReactionAttack);

                    if (m_actionParam.m_isMachineOriginalCommand) {
                        SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerPlayedOriginalCommand = true;
                        m_actionParam.m_userChara.battlePoint.isTurnPlayedOriginalCommand = true;
                    } else if (m_actionParam.m_isMachineryAction && m_actionParam.m_actionType == BattleActionType.Skill && m_actionParam.m_skillId != "SKL_PREEMPT_ATTACK") {
                        SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerPlayedMachinerySkill = true;
                    }
                }

                StartCoroutine(PlayBattleActionCoroutine());
            }
            else {
                // Cancelling clears m_actionParam through Uninitialize, so after this point the
                // controller is idle again or already playing a chain action.
                CancelAction();
            }
        }

        /// <summary>
        /// Plays the validated action over several frames: range check, movement, the type-specific
        /// sequence, death and reraise handling, then starts FinishActionCoroutine as a separate
        /// coroutine rather than waiting on it.
        /// </summary>
        private IEnumerator PlayBattleActionCoroutine() {
            SingletonMonoBehaviour<BattleManager>.instance.PauseWandering();
            yield return null;
            // Waits until neither the user nor any link member is playing a damage animation; &&
            // binds tighter than ||, so link members are checked only when the list is non-empty.
            yield return new WaitWhile(() => m_actionParam.m_userChara.playingDamageAnim || !m_actionParam.m_linkMemberCharaList.IsNullOrEmpty<BattleCharacter>() && m_actionParam.m_linkMemberCharaList.FindIndex(x => x.playingDamageAnim) >= 0);

            if (m_actionParam.m_skillData != null) {
                bool isCancel = false;
                // The callback reports whether the action is still in range and, on success, which
                // characters are hit as secondary targets; a failed check cancels before anything
                // is moved or loaded.
                yield return BattleCommon.CheckActionRangeCoroutine(m_actionParam, delegate (bool result, List<BattleCharacter> targetAsSubCharaList) {
                    isCancel = !result;
                    if (!isCancel)
                        m_actionParam.m_targetAsSubCharaList = targetAsSubCharaList;
                });
                if (isCancel) {
                    CancelAction();
                    yield break;
                }
            }

            // Navigation obstacles and agents are switched off for all characters before the user
            // moves, and one frame is waited so the change takes effect.
            SingletonMonoBehaviour<BattleManager>.instance.SetEnableAllNavMeshObstacle(false);
            SingletonMonoBehaviour<BattleManager>.instance.SetEnableAllNavMeshAgent(false);
            yield return null;

            // Member and machinery changes skip loading and movement; a fixed turn move distance
            // is recorded and the user's last move distance is zeroed.
            if (m_actionParam.m_actionType == BattleActionType.Member || m_actionParam.m_actionType == BattleActionType.Machinery) {
                SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnPlayerMoveDistance = 0.6f;
                m_actionParam.m_userChara.battlePoint.lastMoveDistance = 0f;
            }
            else {
                yield return LoadActionAssetsCoroutine();

                // For skills that select a range only and carry an original-command target, the
                // move position and angle are recomputed from that one target, overriding any
                // preset values.
                if (BattleCommon.IsTargetSkill(m_actionParam.m_skillData, ExcelDefine.SkillSelectTarget.RangeOnly) && m_actionParam.m_originalCommand08TargetChara != null) {
                    List<BattleCharacter> targetCharaList = new List<BattleCharacter>();
                    targetCharaList.Add(m_actionParam.m_originalCommand08TargetChara);

                    BattleCommon.GetShadowCharaDefaultPosition(m_actionParam.m_userChara, targetCharaList, null, m_actionParam.m_skillData, out var pos, out var ang);
                    m_actionParam.m_moveToPosition = pos;
                    m_actionParam.m_spinToAngle = ang;
                }
                // Movement happens only when both a position and an angle are set; with either
                // missing the user stays put and no move distance is recorded.
                if (m_actionParam.m_moveToPosition != null && m_actionParam.m_spinToAngle != null) {
                    bool isMove = SingletonMonoBehaviour<SaveDataManager>.instance.IsBattleMove();

                    // Distance is measured on the XZ plane, so height differences do not count; a
                    // distance of 0 skips both running and fading.
                    float moveDistance = m_actionParam.m_userChara.transform.position.DistanceXZ(m_actionParam.m_moveToPosition.Value);
                    if (moveDistance > 0f) {
                        // With battle movement enabled in save data the user runs to the spot and
                        // the coroutine waits for the move callback; otherwise the user fades out,
                        // is placed at the target and fades back in.
                        if (isMove) {
                            m_actionParam.m_userChara.PlayBattleRunLoopAnimation(SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_freeRunMotionSpeed);

                            bool moving = true;
                            m_actionParam.m_userChara.MoveToPosition(SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_freeRunMoveSpeed, m_actionParam.m_moveToPosition.Value, true, null, delegate {
                                moving = false;
                            });

                            yield return new WaitWhile(() => moving);
                        }
                        else {
                            m_actionParam.m_userChara.colorCtrl.SetFade(1f, 0f, BattleCommon.NOT_MOVE_CHARA_FADE_TIME, null);
                            float fadeTimeCount = 0f;
                            // The fade loop ends when the color animation stops or when unpaused
                            // time reaches the fade time, whichever is first; paused frames add no
                            // time, so a pause stretches the wait.
                            while (m_actionParam.m_userChara.colorCtrl.isAnimation && fadeTimeCount < BattleCommon.NOT_MOVE_CHARA_FADE_TIME) {
                                yield return null;
                                if (!SingletonMonoBehaviour<PauseManager>.instance.isAnyPause) {
                                    fadeTimeCount += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                                }
                            }
                            // Alpha is forced to 0 after the loop, so the teleport is hidden even
                            // if the time limit ended the fade early.
                            m_actionParam.m_userChara.colorCtrl.SetAlpha(0f);

                            m_actionParam.m_userChara.transform.position = m_actionParam.m_moveToPosition.Value;
                        }
                        SingletonMonoBehaviour<GameManager>.instance.AddBattleMoveDistance(moveDistance);
                    }
                    SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnPlayerMoveDistance = moveDistance;
                    m_actionParam.m_userChara.battlePoint.lastMoveDistance = moveDistance;

                    Vector3 currentAngle = m_actionParam.m_userChara.transform.eulerAngles;
                    // Turning is skipped when the current yaw already equals the target yaw;
                    // otherwise it is animated at the given spin speed when moving is enabled, or
                    // set at once when it is not.
                    if (!currentAngle.y.SafeEquals(m_actionParam.m_spinToAngle.Value.y)) {
                        if (isMove) {
                            bool spinning = true;
                            m_actionParam.m_userChara.SpinToAngle(540, m_actionParam.m_spinToAngle.Value.y, null, delegate {
                                spinning = false;
                            });

                            yield return new WaitWhile(() => spinning);
                        }
                        else {
                            m_actionParam.m_userChara.transform.SetEulerAnglesY(m_actionParam.m_spinToAngle.Value.y);
                        }
                    }

                    // Settles the user after a real move: back to the idle loop when running, or
                    // fade in and restore buff and debuff alpha and flash when teleporting.
                    if (moveDistance > 0f) {
                        if (isMove) {
                            m_actionParam.m_userChara.PlayBattleIdleLoopAnimation();
                            yield return null;
                        }
                        else {
                            m_actionParam.m_userChara.colorCtrl.SetFade(0f, 1f, BattleCommon.NOT_MOVE_CHARA_FADE_TIME, null);
                            float fadeTimeCount = 0f;
                            while (m_actionParam.m_userChara.colorCtrl.isAnimation && fadeTimeCount < BattleCommon.NOT_MOVE_CHARA_FADE_TIME) {
                                yield return null;
                                if (!SingletonMonoBehaviour<PauseManager>.instance.isAnyPause) {
                                    fadeTimeCount += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                                }
                            }
                            m_actionParam.m_userChara.SetBuffDebuffCharaAlpha();
                            m_actionParam.m_userChara.SetBuffDebuffColorFlash();
                        }
                    }
                }

                // Start positions and angles are recorded after movement. Dictionary.Add throws on
                // an existing key, so the user and each link member must be distinct and not
                // already present in these dictionaries.
                m_actionParam.m_startCharaPositionDic.Add(m_actionParam.m_userChara, m_actionParam.m_userChara.transform.position);
                m_actionParam.m_startCharaAngleDic.Add(m_actionParam.m_userChara, m_actionParam.m_userChara.transform.eulerAngles);
                if (!m_actionParam.m_linkMemberCharaList.IsNullOrEmpty<BattleCharacter>()) {
                    for (int i = 0; i < m_actionParam.m_linkMemberCharaList.Count; i++) {
                        m_actionParam.m_startCharaPositionDic.Add(m_actionParam.m_linkMemberCharaList[i], m_actionParam.m_linkMemberCharaList[i].transform.position);
                        m_actionParam.m_startCharaAngleDic.Add(m_actionParam.m_linkMemberCharaList[i], m_actionParam.m_linkMemberCharaList[i].transform.eulerAngles);
                    }
                }
            }

            switch (m_actionParam.m_actionType) {
                case BattleActionType.Attack:
                case BattleActionType.Skill:
                    UiBattleSkillNameWindow.WindowType windowType = m_actionParam.m_userChara.isPlayer ? UiBattleSkillNameWindow.WindowType.NormalAction : UiBattleSkillNameWindow.WindowType.EnemyAction;
                    if (m_actionParam.m_isMachineOriginalCommand) {
                        windowType = UiBattleSkillNameWindow.WindowType.OriginalCommand;
                    }

                    bool isCancelAction = false;
                    // Under the CancelAction debuff, players always lose the action, while enemies
                    // lose it only when the skill data has m_enableSealed set.
                    if (m_actionParam.m_userChara.charaStatus.IsDebuffType(ExcelDefine.Debuff.CancelAction)) {
                        if (m_actionParam.m_userChara.isEnemy) {
                            if (m_actionParam.m_skillData != null && m_actionParam.m_skillData.m_enableSealed) {
                                isCancelAction = true;
                            }
                        } else {
                            isCancelAction = true;
                        }
                    }

                    // A cancelled action shows the crashed skill name with the debuff's name,
                    // plays the debuff effect, reserves one removal count for it, waits for the
                    // window and plays no sequence; the turn still finishes normally afterwards.
                    if (isCancelAction) {
                        string cancelActionId = m_actionParam.m_userChara.charaStatus.GetLastDebuffId(ExcelDefine.Debuff.CancelAction);
                        SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowSkillNameCrash(m_actionParam.m_showSkillName, SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(cancelActionId), true, windowType);
                        m_actionParam.m_userChara.PlayBuffDebuffEffect(m_actionParam.m_userChara.charaStatus.GetLastDebuffPlayEffectId(ExcelDefine.Debuff.CancelAction));
                        SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddDebuffRemoveCountReserve(m_actionParam.m_userChara, ExcelDefine.Debuff.CancelAction);
                        yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.showingSkillName);
                    } else {
                        SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowSkillName(m_actionParam.m_showSkillName, true, windowType);

                        // A random-target action shows the debuff effect and reserves one removal
                        // count on the RandomTarget debuff.
                        if (m_actionParam.m_isRandomTarget) {
                            m_actionParam.m_userChara.PlayBuffDebuffEffect(m_actionParam.m_userChara.charaStatus.GetLastDebuffPlayEffectId(ExcelDefine.Debuff.RandomTarget));
                            SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddDebuffRemoveCountReserve(m_actionParam.m_userChara, ExcelDefine.Debuff.RandomTarget);
                        }

                        // Chase and counter actions play the effect of the buff that triggered
                        // them and reserve a removal count on it; a buff that is no longer present
                        // is skipped.
                        if (m_actionParam.isChaseAttack) {
                            BuffDebuffParameter chaseAttackBuff = m_actionParam.m_userChara.charaStatus.GetBuff(m_actionParam.m_chaseAttackBuffId);
                            if (chaseAttackBuff != null) {
                                m_actionParam.m_userChara.PlayBuffDebuffEffect(chaseAttackBuff.m_playEffectId);
                                SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddBuffDebuffRemoveCountReserve(m_actionParam.m_userChara, chaseAttackBuff);
                            }
                        }

                        if (m_actionParam.isCounterSkill) {
                            BuffDebuffParameter counterSkillBuff = m_actionParam.m_userChara.charaStatus.GetBuff(m_actionParam.m_counterSkillBuffId);
                            if (counterSkillBuff != null) {
                                m_actionParam.m_userChara.PlayBuffDebuffEffect(counterSkillBuff.m_playEffectId);
                                SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddBuffDebuffRemoveCountReserve(m_actionParam.m_userChara, counterSkillBuff);
                            }
                        }

                        // Each target except the user that has Taunt gets a Taunt removal count
                        // reserved, for main targets and secondary targets alike, so hitting a
                        // taunting character uses up its taunt.
                        if (!m_actionParam.m_targetCharaList.IsNullOrEmpty<BattleCharacter>()) {
                            for (int j = 0; j < m_actionParam.m_targetCharaList.Count; j++) {
                                BattleCharacter targetChara = m_actionParam.m_targetCharaList[j];
                                if (targetChara != m_actionParam.m_userChara && targetChara.IsBuffType(ExcelDefine.Buff.Taunt))
                                    SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddBuffRemoveCountReserve(targetChara, ExcelDefine.Buff.Taunt);
                            }
                        }

                        if (!m_actionParam.m_targetAsSubCharaList.IsNullOrEmpty<BattleCharacter>()) {
                            for (int j = 0; j < m_actionParam.m_targetAsSubCharaList.Count; j++) {
                                BattleCharacter targetChara = m_actionParam.m_targetAsSubCharaList[j];
                                if (targetChara != m_actionParam.m_userChara && targetChara.IsBuffType(ExcelDefine.Buff.Taunt))
                                    SingletonMonoBehaviour<BattleManager>.instance.globalPoint.AddBuffRemoveCountReserve(targetChara, ExcelDefine.Buff.Taunt);
                            }
                        }

                        // For funnel-using party skills, when the user has at least the needed
                        // funnel count, the turn-end clear count is raised to that need; a value
                        // already at or above it is left as is.
                        if (m_actionParam.m_skillData.m_selectTarget == (int)ExcelDefine.SkillSelectTarget.LivePartyUseFunnel && m_actionParam.m_userChara.usableFunnelNum >= BattleCommon.LIVE_PARTY_USE_FUNNEL_NEED_NUM && m_actionParam.m_userChara.battlePoint.funnelClearNumAtTurnEnd < BattleCommon.LIVE_PARTY_USE_FUNNEL_NEED_NUM)
                            m_actionParam.m_userChara.battlePoint.funnelClearNumAtTurnEnd = BattleCommon.LIVE_PARTY_USE_FUNNEL_NEED_NUM;

                        if (m_actionParam.m_actionType == BattleActionType.Attack)
                            m_actionParam.m_userChara.battlePoint.isTurnNormalAttack = true;
                        // An enemy on its first turn with a first-action voice plays that voice
                        // instead of the skill voice; everyone else plays the skill voice with the
                        // link members.
                        if (m_actionParam.m_userChara.isEnemy && m_actionParam.m_userChara.battlePoint.turnCount <= 0 && m_actionParam.m_userChara.battleVoice.HasSituationVoice(ExcelDefine.BattleVoiceSituation.FirstAction)) {
                            m_actionParam.m_userChara.battleVoice.PlaySituationVoice(ExcelDefine.BattleVoiceSituation.FirstAction, false, false);
                        }
                        else if (m_actionParam.m_skillData != null) {
                            SingletonMonoBehaviour<BattleManager>.instance.PlaySkillVoice(m_actionParam.m_userChara.charaStatus.characterId, m_actionParam.m_skillData.m_voiceId, m_actionParam.m_linkMemberCharaList);
                        }
                        m_actionParam.m_userChara.CheckModeChange(m_actionParam.m_skillId);
                        // A new sequence controller is created under this object for each skill or
                        // item action and handed this controller.
                        BattleSequenceController sequenceCtrl = BattleSequenceController.Create(base.transform, this);

                        yield return PlaySkillCoroutine(sequenceCtrl);
                    }
                    break;
                case BattleActionType.Item:
                    // Items show the item's own name; a spritnite item plays its base skill voice,
                    // any other item plays the user's UseItem situation voice.
                    SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowSkillName(SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(m_actionParam.m_itemId), true, UiBattleSkillNameWindow.WindowType.NormalAction);
                    if (m_actionParam.m_spritnite != null) {
                        SingletonMonoBehaviour<BattleManager>.instance.PlaySkillVoice(m_actionParam.m_userChara.charaStatus.characterId, m_actionParam.m_spritnite.baseMstSkillData.m_voiceId, m_actionParam.m_linkMemberCharaList);
                    }
                    else {
                        m_actionParam.m_userChara.battleVoice.PlaySituationVoice(ExcelDefine.BattleVoiceSituation.UseItem, false, false);
                    }
                    BattleSequenceController itemSequenceCtrl = BattleSequenceController.Create(base.transform, this);

                    yield return PlayItemCoroutine(itemSequenceCtrl);

                    break;
                case BattleActionType.Member:
                    // The member-changing flag is raised on BattleManager here; it is not cleared
                    // anywhere in this controller.
                    SingletonMonoBehaviour<BattleManager>.instance.isMemberChanging = true;
                    yield return PlayMemberChangeCoroutine(m_actionParam.m_userChara, m_actionParam.m_changeCharacterId);
                    break;
                case BattleActionType.Machinery:
                    yield return PlayMachineryChangeCoroutine(m_actionParam.m_userChara);
                    break;
            }

            // Overlapping navigation positions are cleared after every action type, including
            // cancelled ones.
            yield return SingletonMonoBehaviour<BattleManager>.instance.ClearOverlapAllNavMeshCoroutine();

            // Death, kill voices and reraise are handled only when no chain action follows, so a
            // chain resolves them once, after its last link.
            if (!m_actionParam.haveChainAction) {
                bool killedPlayer = false;
                bool killedEnemy = false;
                List<BattleCharacter> deadCharaList = SingletonMonoBehaviour<BattleManager>.instance.CheckCharacterDead();
                if (!deadCharaList.IsNullOrEmpty<BattleCharacter>()) {
                    for (int k = 0; k < deadCharaList.Count; k++) {
                        // The user's own death neither sets m_killed nor picks a voice; for
                        // example an enemy killed by a player sets both m_killed and killedEnemy.
                        if (deadCharaList[k] != m_actionParam.m_userChara) {
                            m_killed = true;
                            if (deadCharaList[k].isPlayer) {
                                killedPlayer = true;
                            } else if (deadCharaList[k].isEnemy) {
                                killedEnemy = true;
                            }
                        }
                    }
                }

                yield return new WaitWhile(() => SingletonMonoBehaviour<BattleManager>.instance.isCharacterReactioning);

                // A player death takes priority over the kill voice. The kill voice needs a player
                // user, no dead player and at least one living enemy, so the blow that ends the
                // battle plays no kill voice.
                if (killedPlayer) {
                    SingletonMonoBehaviour<BattleManager>.instance.PlaySituationVoicePartyRandom(ExcelDefine.BattleVoiceSituation.PartyDead, alsoExceptBattleChara: true, notSamePartyPlay: false, alsoLinkMember: true, null, ExcelDefine.BattleVoiceSituation.ReceiveDead);
                } else if (killedEnemy && m_actionParam.m_userChara.isPlayer) {
                    if (SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isPlayer && !x.isLive) < 0) {
                        if (SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.FindIndex(x => x.isEnemy && x.isLive) >= 0) {
                            SingletonMonoBehaviour<BattleManager>.instance.PlaySituationVoicePartyRandom(ExcelDefine.BattleVoiceSituation.PartyKillEnemy, alsoExceptBattleChara: true, notSamePartyPlay: false, alsoLinkMember: true, m_actionParam.m_userChara, ExcelDefine.BattleVoiceSituation.ReceiveDead);
                        }
                    }
                }
                SingletonMonoBehaviour<BattleManager>.instance.CheckCharacterReraise();
            }

            // Waits again for reactions, so any reraise started above finishes before buff, debuff
            // and motion pauses are checked and the finish begins.
            yield return new WaitWhile(() => SingletonMonoBehaviour<BattleManager>.instance.isCharacterReactioning);
            SingletonMonoBehaviour<BattleManager>.instance.CheckCharacterBuffDebuffMotionAndFacialPause();
            StartCoroutine(FinishActionCoroutine());
        }

        /// <summary>
        /// Loads motions for the user (sequence index 0) and each link member (index j + 1), then
        /// effects, sound packs and voice packs. A missing sequence loads nothing and the final
        /// wait returns at once.
        /// </summary>
        private IEnumerator LoadActionAssetsCoroutine() {
            m_loadingAssetCount = 0;

            BattleSequenceParameter battleSeqData = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleSequenceData(m_actionParam.m_sequenceId);

            if (battleSeqData != null) {
                var motionNameList = battleSeqData.GetUseMotionNameList(0);
                if (!motionNameList.IsNullOrEmpty<string>()) {
                    AnimationController userAnimCtrl = m_actionParam.m_userChara.animCtrl;
                    string animCharacterName = userAnimCtrl.overrideCtrl.name;
                    for (int i = 0; i < motionNameList.Count; i++) {
                        string clipName = motionNameList[i];
                        // Static clips are already on the character and are neither loaded nor
                        // recorded; every other clip is recorded for unloading even if its load
                        // has not completed yet.
                        if (!userAnimCtrl.IsStaticClip(clipName)) {
                            m_loadingAssetCount++;
                            yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadAnimationClip(animCharacterName, clipName, delegate(string fileName, AnimationClip clip) {
                                m_loadingAssetCount--;
                            }, ResourcesLoadCategory.Battle);
                            m_loadedMotionInfoList.Add(new LoadedMotionInfo(m_actionParam.m_userChara, SingletonMonoBehaviour<ResourcesManager>.instance.GetAnimationClipPath(animCharacterName, clipName), clipName));
                        }
                    }
                }

                if (!m_actionParam.m_linkMemberCharaList.IsNullOrEmpty<BattleCharacter>()) {
                    for (int j = 0; j < m_actionParam.m_linkMemberCharaList.Count; j++) {
                        BattleCharacter linkMember = m_actionParam.m_linkMemberCharaList[j];
                        motionNameList = battleSeqData.GetUseMotionNameList(j + 1);
                        if (!motionNameList.IsNullOrEmpty<string>()) {
                            AnimationController memberAnimCtrl = linkMember.animCtrl;
                            string animCharacterName = memberAnimCtrl.overrideCtrl.name;
                            for (int k = 0; k < motionNameList.Count; k++) {
                                string clipName = motionNameList[k];
                                if (!memberAnimCtrl.IsStaticClip(clipName)) {
                                    m_loadingAssetCount++;
                                    yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadAnimationClip(animCharacterName, clipName, delegate(string fileName, AnimationClip clip) {
                                        m_loadingAssetCount--;
                                    }, ResourcesLoadCategory.Battle);
                                    m_loadedMotionInfoList.Add(new LoadedMotionInfo(linkMember, SingletonMonoBehaviour<ResourcesManager>.instance.GetAnimationClipPath(animCharacterName, clipName), clipName));
                                }
                            }
                        }
                    }
                }

                // Member count passed to effect lookups is the skill's link count plus one for the
                // user, with a negative link count meaning 7; for example link count 2 gives 3, -1
                // gives 8, and no skill data gives 1.
                int skillUseMemberCount = (m_actionParam.m_skillData != null) ? ((m_actionParam.m_skillData.m_linkMemberCount < 0) ? 7 : m_actionParam.m_skillData.m_linkMemberCount) : 0;
                skillUseMemberCount++;

                Dictionary<string, int> sequenceEffNameAndCountDic = battleSeqData.GetUseEffectNameAndCountDic(skillUseMemberCount);
                if (sequenceEffNameAndCountDic != null) {
                    foreach (var effNameAndCount in sequenceEffNameAndCountDic) {
                        m_loadingAssetCount++;
                        SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(effNameAndCount.Key, effNameAndCount.Value, delegate(string filePath, bool result) {
                            m_loadingAssetCount--;
                        }, ResourcesLoadCategory.Battle);

                        m_loadedEffectNameList = m_loadedEffectNameList.SafeAdd(effNameAndCount.Key, 0x40);
                        // Each effect is waited on before the next is requested, so effects load
                        // one at a time; the counter also covers any motion loads still
                        // outstanding.
                        yield return new WaitWhile(() => m_loadingAssetCount > 0);
                    }
                }

                Dictionary<string, int> collisionEffNameAndCountDic = BattleCommon.GetSkillCollisionEffectNameAndCountDic(m_actionParam.m_skillData, skillUseMemberCount);
                if (collisionEffNameAndCountDic != null) {
                    foreach (var effNameAndCount in collisionEffNameAndCountDic) {
                        m_loadingAssetCount++;
                        // Collision effects are pooled at eight times the listed count, as are the
                        // setsuna collision effects below, while sequence effects use the listed
                        // count.
                        SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(effNameAndCount.Key, effNameAndCount.Value * 8, delegate(string filePath, bool result) {
                            m_loadingAssetCount--;
                        }, ResourcesLoadCategory.Battle);

                        m_loadedEffectNameList = m_loadedEffectNameList.SafeAdd(effNameAndCount.Key, 0x40);
                        yield return new WaitWhile(() => m_loadingAssetCount > 0);
                    }
                }

                Dictionary<string, int> setsunaEffNameAndCountDic = BattleCommon.GetSetsunaCollisionEffectNameAndCountDic(m_actionParam.spritniteOrSkillSetsunaData);
                if (setsunaEffNameAndCountDic != null) {
                    foreach (var effNameAndCount in setsunaEffNameAndCountDic) {
                        m_loadingAssetCount++;
                        SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(effNameAndCount.Key, effNameAndCount.Value * 8, delegate(string filePath, bool result) {
                            m_loadingAssetCount--;
                        }, ResourcesLoadCategory.Battle);

                        m_loadedEffectNameList = m_loadedEffectNameList.SafeAdd(effNameAndCount.Key, 0x40);
                        yield return new WaitWhile(() => m_loadingAssetCount > 0);
                    }
                }

                m_addedSePackList = m_addedSePackList.SafeAddRange(battleSeqData.GetUseSePackList(), 0x40);
                m_addedSePackList = m_addedSePackList.SafeAddRange(BattleCommon.GetSkillCollisionSePackList(m_actionParam.m_skillData), 0x40);
                if (!m_addedSePackList.IsNullOrEmpty<string>()) {
                    // se_sys and se_en are taken out before cue sheets are added, so they are
                    // neither added here nor removed by UnloadActionAssets; List.Remove drops only
                    // the first occurrence of each.
                    m_addedSePackList.Remove("se_sys");
                    m_addedSePackList.Remove("se_en");
                    for (int i = 0; i < m_addedSePackList.Count; i++) {
                        SingletonMonoBehaviour<SoundManager>.instance.AddSeCueSheet(m_addedSePackList[i]);
                    }
                }

                // Voice packs come from the skill's voice data and then from the sequence, and are
                // registered through AddSeCueSheet like the effect packs.
                if (m_actionParam.m_skillData != null && !m_actionParam.m_skillData.m_voiceId.IsNullOrEmpty()) {
                    List<MstVoiceBattleSkillData.Param> voicePackDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetVoiceBattleSkillData(m_actionParam.m_skillData.m_voiceId);
                    if (!voicePackDataList.IsNullOrEmpty<MstVoiceBattleSkillData.Param>()) {
                        for (int l = 0; l < voicePackDataList.Count; l++) {
                            m_addedVoicePackList = m_addedVoicePackList.SafeAdd(voicePackDataList[l].m_packName, 0x40);
                        }
                    }
                }

                m_addedVoicePackList = m_addedVoicePackList.SafeAddRange(battleSeqData.GetUseVoicePackList(), 0x40);
                if (!m_addedVoicePackList.IsNullOrEmpty<string>()) {
                    for (int m = 0; m < m_addedVoicePackList.Count; m++) {
                        SingletonMonoBehaviour<SoundManager>.instance.AddSeCueSheet(m_addedVoicePackList[m]);
                    }
                }
            }

            // Final wait until every motion and effect load has reported completion.
            yield return new WaitWhile(() => m_loadingAssetCount > 0);
        }

        /// <summary>
        /// Releases this action's motions, cue sheets and effect pools, then schedules memory
        /// release. Motions still playing on a living character are kept in the list and tried
        /// again on the next unload.
        /// </summary>
        private void UnloadActionAssets() {
            // Walks the list backwards, so RemoveAt does not shift entries that have not been
            // visited yet.
            for (int i = m_loadedMotionInfoList.Count - 1; i >= 0; i--) {
                // A motion is kept only when its character and field character exist and the
                // character's animator is playing that very clip; a destroyed character's motions
                // are always unloaded.
                if (m_loadedMotionInfoList[i].m_battleChara != null && m_loadedMotionInfoList[i].m_battleChara.fieldChara != null && m_loadedMotionInfoList[i].m_battleChara.animCtrl != null && m_loadedMotionInfoList[i].m_battleChara.animCtrl.GetPlayingAnimationClipName() == m_loadedMotionInfoList[i].m_motionName) {
                    continue;
                }
                SingletonMonoBehaviour<ResourcesManager>.instance.Unload(m_loadedMotionInfoList[i].m_motionPath, false);
                m_loadedMotionInfoList[i].Clear();
                m_loadedMotionInfoList.RemoveAt(i);
            }

            if (!m_addedSePackList.IsNullOrEmpty<string>()) {
                for (int j = 0; j < m_addedSePackList.Count; j++) {
                    SingletonMonoBehaviour<SoundManager>.instance.RemoveCueSheet(m_addedSePackList[j]);
                }
            }
            m_addedSePackList.Clear();

            if (!m_addedVoicePackList.IsNullOrEmpty<string>()) {
                for (int k = 0; k < m_addedVoicePackList.Count; k++) {
                    SingletonMonoBehaviour<SoundManager>.instance.RemoveCueSheet(m_addedVoicePackList[k]);
                }
            }
            m_addedVoicePackList.Clear();

            if (!m_loadedEffectNameList.IsNullOrEmpty<string>()) {
                for (int l = 0; l < m_loadedEffectNameList.Count; l++) {
                    m_unloadingResourcesCount++;
                    // Each effect unload raises the counter, and its callback lowers it; when the
                    // last callback brings it to zero, the counter is raised to 1 again and memory
                    // release starts, so isUnloadingResources stays true until release ends. For
                    // example three effects count 3, 2, 1, 0, then 1 during release, then 0.
                    SingletonMonoBehaviour<EffectManager>.instance.UnloadAndClearPool(m_loadedEffectNameList[l], 3, delegate {
                        m_unloadingResourcesCount--;
                        if (m_unloadingResourcesCount <= 0) {
                            m_unloadingResourcesCount++;
                            StartCoroutine(ReleaseMemoryCoroutine());
                        }
                    });
                }
                m_loadedEffectNameList.Clear();
            }
            else {
                // With no effects to unload, memory release is started directly, with the counter
                // held at 1 while it runs.
                m_unloadingResourcesCount++;
                StartCoroutine(ReleaseMemoryCoroutine());
            }
        }

        /// <summary>
        /// Runs once per unloaded action and calls GC.Collect and Resources.UnloadUnusedAssets only
        /// every few calls; for example with a step of 3, the third, sixth and ninth calls collect.
        /// The unload operation's priority is raised and not waited on.
        /// </summary>
        private IEnumerator ReleaseMemoryCoroutine() {
            if (++m_turnCountForGcCollect % BattleCommon.MEMORY_RELEASE_TURN_GC_COLLECT == 0) {
                GC.Collect();
                m_turnCountForGcCollect = 0;
                yield return null;
            }
            if (++m_turnCountForUnloadUnusedAssets % BattleCommon.MEMORY_RELEASE_TURN_UNLOAD_UNUSED_ASSETS == 0) {
                AsyncOperation asyncOpe = Resources.UnloadUnusedAssets();
                asyncOpe.priority = 99999;
                m_turnCountForUnloadUnusedAssets = 0;
                yield return null;
            }
            m_unloadingResourcesCount = 0;
        }

        /// <summary>
        /// Ends an action without playing it; the user's own CancelAction is called only when no
        /// chain follows, and Uninitialize then starts the chain or unloads and reports the finish.
        /// </summary>
        private void CancelAction() {
            if (!m_actionParam.haveChainAction) {
                m_actionParam.m_userChara.CancelAction();
            }
            Uninitialize(false);
        }

        /// <summary>
        /// Settles the user's turn results, then waits two frames and calls Uninitialize. The turn
        /// result part is skipped when a chain follows, while skill use counting below runs for
        /// every link.
        /// </summary>
        private IEnumerator FinishActionCoroutine() {
            if (!m_actionParam.haveChainAction) {
                int afterAtbpValue = 0;
                int addSpValue = 0;
                string coolTurnSkillId = m_actionParam.m_skillId;
                int coolTurn = 0;
                // Values are chosen in order of precedence: skill base values, then setsuna values
                // for after-ATB and cool turn, then kill values for after-ATB and SP, then
                // per-action overrides, then setsuna overrides. An override of -1 or below means
                // not set.
                if (m_actionParam.m_skillData != null) {
                    afterAtbpValue = m_actionParam.m_skillData.m_afterAtb;
                    addSpValue = m_actionParam.m_skillData.m_addSp;
                    coolTurn = m_actionParam.m_skillData.m_coolTurn;
                }

                bool isSetsunaAction = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerPlayedSetsuna;
                if (isSetsunaAction && m_actionParam.m_skillData != null) {
                    afterAtbpValue = m_actionParam.m_skillData.m_afterAtbSetsuna;
                    coolTurn = m_actionParam.m_skillData.m_coolTurnSetsuna;
                }
                // Kill values come after setsuna values, so with base after-ATB 50, setsuna 80 and
                // kill 100, a killing setsuna action ends with 100 unless an override is set.
                if (m_killed && m_actionParam.m_skillData != null) {
                    afterAtbpValue = m_actionParam.m_skillData.m_afterAtbKill;
                    addSpValue = m_actionParam.m_skillData.m_addSpKill;
                }
                if (m_actionParam.m_overrideAfterAtbp >= 0) {
                    afterAtbpValue = m_actionParam.m_overrideAfterAtbp;
                }
                if (m_actionParam.m_overrideAfterAddSp >= 0) {
                    addSpValue = m_actionParam.m_overrideAfterAddSp;
                }
                if (!m_actionParam.m_overrideCoolTurnSkillId.IsNullOrEmpty()) {
                    coolTurnSkillId = m_actionParam.m_overrideCoolTurnSkillId;
                }
                if (m_actionParam.m_overrideCoolTurnValue >= 0) {
                    coolTurn = m_actionParam.m_overrideCoolTurnValue;
                }
                if (isSetsunaAction) {
                    if (m_actionParam.m_overrideAfterAtbpSetsuna >= 0) {
                        afterAtbpValue = m_actionParam.m_overrideAfterAtbpSetsuna;
                    }
                    if (m_actionParam.m_overrideCoolTurnSetsuna >= 0) {
                        coolTurn = m_actionParam.m_overrideCoolTurnSetsuna;
                    }
                }
                // A non-negative SP gain becomes -1 when the turn was a setsuna action, or when no
                // character took HP damage, was healed, or received a buff or debuff this turn.
                if (addSpValue >= 0 && (isSetsunaAction || (SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaHpDamageList.IsNullOrEmpty<BattleCharacter>() && SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaHealList.IsNullOrEmpty<BattleCharacter>() && SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaAddBuffList.IsNullOrEmpty<BattleCharacter>() && SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaAddDebuffList.IsNullOrEmpty<BattleCharacter>()))) {
                    addSpValue = -1;
                }

                // Buff duration increases are applied before the user's FinishAction, while ATB,
                // cool-turn and setsuna point increases are applied after it.
                foreach (var upCharaInfo in m_setsunaBuffRemoveTurnUpDic) {
                    upCharaInfo.Key.AddBuffRemoveTime(upCharaInfo.Value);
                }
                m_setsunaBuffRemoveTurnUpDic.Clear();
                m_actionParam.m_userChara.FinishAction(m_actionParam.m_actionType, afterAtbpValue, addSpValue, coolTurnSkillId, coolTurn, m_actionParam.m_costMp, m_actionParam.m_isMachineryAction, m_actionParam.isAutoAction, m_actionParam.m_isFinalAttack);

                // Setsuna actions advance the setsuna tutorial during forced Tutorial2;
                // non-setsuna player actions reserve one count of unplayed setsuna.
                if (isSetsunaAction) {
                    if (SingletonMonoBehaviour<BattleManager>.instance.forceTutorial == BattleForceTutorial.Tutorial2) {
                        SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.CheckSetsunaTutorial(1);
                    }
                } else if (m_actionParam.m_userChara.isPlayer) {
                    m_actionParam.m_userChara.battlePoint.AddPowerManageCountReserve(ExcelDefine.PowerManageType.UnplaySetsunaCount);
                }

                // Played action types are recorded by type name for Attack, Member and Machinery,
                // by skill id for Skill and Original, and by item id for Item.
                switch (m_actionParam.m_actionType) {
                    case BattleActionType.Attack:
                    case BattleActionType.Member:
                    case BattleActionType.Machinery:
                        m_actionParam.m_userChara.battlePoint.AddPowerManagePlayedActionTypeReserve(m_actionParam.m_actionType.ToString());
                        break;
                    case BattleActionType.Skill:
                    case BattleActionType.Original:
                        m_actionParam.m_userChara.battlePoint.AddPowerManagePlayedActionTypeReserve(m_actionParam.m_skillId);
                        break;
                    case BattleActionType.Item:
                        m_actionParam.m_userChara.battlePoint.AddPowerManagePlayedActionTypeReserve(m_actionParam.m_itemId);
                        break;
                }

                if (m_actionParam.m_isMachineOriginalCommand) {
                    m_actionParam.m_userChara.battlePoint.AddPowerManageCountReserve(ExcelDefine.PowerManageType.OriginalCommandCount);
                }

                foreach (var upCharaInfo in m_setsunaAtbpUpDic) {
                    upCharaInfo.Key.HealAtbp(upCharaInfo.Value, true);
                }
                m_setsunaAtbpUpDic.Clear();

                foreach (var downCharaInfo in m_setsunaCtDownDic) {
                    downCharaInfo.Key.HealCoolTurn(downCharaInfo.Value, true);
                }
                m_setsunaCtDownDic.Clear();

                foreach (var upCharaInfo in m_setsunaSpUpDic) {
                    upCharaInfo.Key.HealSetsunaPoint(upCharaInfo.Value, true);
                }
                m_setsunaSpUpDic.Clear();

                // Records every character's current setsuna point as the turn-end value, skipping
                // entries whose character, game object or battle point is null.
                for (int k = 0; k < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count; k++) {
                    BattleCharacter battleCharacter = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[k];
                    if (battleCharacter != null && battleCharacter.gameObject != null && battleCharacter.battlePoint != null) {
                        battleCharacter.battlePoint.turnEndNowSp = battleCharacter.battlePoint.setsunaPoint;
                    }
                }
            }

            // Skill use is counted for any non-empty skill id that is not an attack skill; items
            // that carry a use-skill id are counted under that id instead of the action's skill
            // id.
            if (!m_actionParam.m_skillId.IsNullOrEmpty() && !BattleCommon.IsAttackSkillId(m_actionParam.m_skillId)) {
                string idString;
                if (m_actionParam.m_actionType == BattleActionType.Item && !m_actionParam.m_itemUseSkillId.IsNullOrEmpty()) {
                    idString = m_actionParam.m_itemUseSkillId;
                } else {
                    idString = m_actionParam.m_skillId;
                }
                m_actionParam.m_userChara.battlePoint.AddSkillUseCount(idString);
            }

            // Two frames pass before Uninitialize, so the action parameter and its user stay
            // readable for those frames.
            yield return null;
            yield return null;
            Uninitialize(false);
        }

        /// <summary>
        /// Records the cost in the turn totals before the sequence plays, and deducts it only after
        /// the sequence stops playing or its controller is destroyed.
        /// </summary>
        private IEnumerator PlaySkillCoroutine(BattleSequenceController sequenceCtrl) {
            SetSkillCost();
            sequenceCtrl.StartBattleSequence(m_actionParam);
            // The wait also ends when sequenceCtrl compares equal to null, which for a destroyed
            // Unity object happens without a reference being cleared.
            yield return new WaitWhile(() => sequenceCtrl != null && sequenceCtrl.playing);
            PaySkillCost();
        }

        /// <summary>
        /// Enemy actions record nothing. Money replaces the turn's used money, while MP or energy
        /// is added to the running totals, so two 10 MP skills in one turn record 20.
        /// </summary>
        private void SetSkillCost() {
            if (m_actionParam.m_userChara.isEnemy)
                return;

            if (m_actionParam.m_costMoney > 0) {
                SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnPlayerUsedMoney = m_actionParam.m_costMoney;
            }
            if (m_actionParam.m_costMp > 0) {
                // Machinery actions count their cost as energy and all others as MP; PaySkillCost
                // makes the same split when it deducts.
                if (m_actionParam.m_isMachineryAction) {
                    SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnPlayerUsedEnergy += m_actionParam.m_costMp;
                } else {
                    SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnPlayerUsedMp += m_actionParam.m_costMp;
                }
            }
        }

        /// <summary>
        /// Deducts money from save data and MP or energy from the user, for players only; costs of
        /// 0 or below deduct nothing.
        /// </summary>
        private void PaySkillCost() {
            if (m_actionParam.m_userChara.isEnemy)
                return;

            if (m_actionParam.m_costMoney > 0) {
                SingletonMonoBehaviour<SaveDataManager>.instance.money -= m_actionParam.m_costMoney;
            }
            if (m_actionParam.m_costMp > 0) {
                if (m_actionParam.m_isMachineryAction) {
                    m_actionParam.m_userChara.DamageEnergy(m_actionParam.m_costMp);
                } else {
                    m_actionParam.m_userChara.DamageMagicPoint(m_actionParam.m_costMp);
                }
            }
        }

        /// <summary>
        /// Same order as skills, with the item removed from the inventory after the costs are paid.
        /// </summary>
        private IEnumerator PlayItemCoroutine(BattleSequenceController sequenceCtrl) {
            SetSkillCost();
            sequenceCtrl.StartBattleSequence(m_actionParam);
            yield return new WaitWhile(() => sequenceCtrl != null && sequenceCtrl.playing);
            PaySkillCost();
            PayItemConsum();
        }

        /// <summary>
        /// Marks the item as used and records the achievement for every player use, even when the
        /// item is not then consumed.
        /// </summary>
        private void PayItemConsum() {
            if (m_actionParam.m_userChara.isEnemy)
                return;

            SingletonMonoBehaviour<SaveDataManager>.instance.SetItemUsed(m_actionParam.m_itemId);
            SingletonMonoBehaviour<AchievementManager>.instance.OpenItemUse(m_actionParam.m_itemId);

            // A slot bonus on item consumption whose value converts to false keeps the item; the
            // ignore flag is then left as it is until Uninitialize clears it.
            if (m_actionParam.m_userChara.battlePoint.IsSlotBonus(ExcelDefine.LotType.ItemConsume, out var slotBonusValue) && !slotBonusValue.ToBool())
                return;

            if (m_ignoreItemConsume) {
                m_ignoreItemConsume = false;
                return;
            }
            // The battle item list is refreshed after removal so the menu shows the new count.
            SingletonMonoBehaviour<ItemManager>.instance.SubItem(m_actionParam.m_itemId);
            SingletonMonoBehaviour<BattleManager>.instance.RefreshBattleItemList();
        }

        /// <summary>
        /// Makes the next item use in this action keep its item; the flag lasts only until
        /// PayItemConsum or Uninitialize.
        /// </summary>
        public void SetIgnoreItemConsume() {
            m_ignoreItemConsume = true;
        }

        /// <summary>
        /// Sets the member-change flag, waits for BattleManager to swap the characters, then makes
        /// the newly added character the action's user, so later steps such as
        /// FinishActionCoroutine and Uninitialize act on the new member.
        /// </summary>
        public IEnumerator PlayMemberChangeCoroutine(BattleCharacter removeBattleChara, string addCharaId) {
            SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerMemberChangeAction = true;
            BattleCharacter battleCharacter = null;
            yield return SingletonMonoBehaviour<BattleManager>.instance.MemberChangePlayerCoroutine(removeBattleChara, addCharaId, delegate(BattleCharacter newBattleChara) {
                battleCharacter = newBattleChara;
            });
            m_actionParam.m_userChara = battleCharacter;
        }

        /// <summary>
        /// Sets the machinery-change flag and switches the character's machinery at once; the
        /// coroutine ends without waiting a frame.
        /// </summary>
        public IEnumerator PlayMachineryChangeCoroutine(BattleCharacter changeBattleChara) {
            SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerMachineryChangeAction = true;
            changeBattleChara.ChangeMachinery(true);
            yield break;
        }

        /// <summary>
        /// Bonuses for the same character add up; for example calls with 10 and then 15 store 25,
        /// applied once when the action finishes.
        /// </summary>
        public void AddSetsunaAtbpUp(BattleCharacter battleChara, int upRatio) {
            if (m_setsunaAtbpUpDic.ContainsKey(battleChara)) {
                m_setsunaAtbpUpDic[battleChara] += upRatio;
            } else {
                m_setsunaAtbpUpDic.Add(battleChara, upRatio);
            }
        }

        /// <summary>
        /// Cool-turn reductions for the same character add up and are applied with HealCoolTurn in
        /// FinishActionCoroutine.
        /// </summary>
        public void AddSetsunaCtDown(BattleCharacter battleChara, int downValue) {
            if (m_setsunaCtDownDic.ContainsKey(battleChara)) {
                m_setsunaCtDownDic[battleChara] += downValue;
            } else {
                m_setsunaCtDownDic.Add(battleChara, downValue);
            }
        }

        /// <summary>
        /// Setsuna point increases for the same character add up as floats and are applied with
        /// HealSetsunaPoint in FinishActionCoroutine.
        /// </summary>
        public void AddSetsunaSpUp(BattleCharacter battleChara, float upValue) {
            if (m_setsunaSpUpDic.ContainsKey(battleChara)) {
                m_setsunaSpUpDic[battleChara] += upValue;
            } else {
                m_setsunaSpUpDic.Add(battleChara, upValue);
            }
        }

        /// <summary>
        /// Buff duration increases for the same character add up and are applied with
        /// AddBuffRemoveTime in FinishActionCoroutine.
        /// </summary>
        public void AddSetsunaBuffRemoveTurnUp(BattleCharacter battleChara, int upValue) {
            if (m_setsunaBuffRemoveTurnUpDic.ContainsKey(battleChara)) {
                m_setsunaBuffRemoveTurnUpDic[battleChara] += upValue;
            } else {
                m_setsunaBuffRemoveTurnUpDic.Add(battleChara, upValue);
            }
        }

        /// <summary>
        /// Queues another action on the one now playing; it needs a current action, and
        /// Uninitialize later starts the queued one instead of finishing the turn.
        /// </summary>
        public void SetChainAction(BattleActionParameter chainActionParam) {
            m_actionParam.SetChainAction(chainActionParam);
        }
    }
}
