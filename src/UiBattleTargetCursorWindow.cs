/*
 * Runs the battle target-selection overlay. Open works out the skill's selection type from the
 * chosen action, picks default targets, shows the simulator shadow model and collision range, and
 * attaches pooled cursors. Each battle loop tick then does several things: it re-checks that the
 * acting character can still perform the action, prunes or refills group targets, moves a single
 * target from directional input, and syncs cursors for the simulator's secondary targets before
 * refreshing flashing and the submit button. PreInitialize must run first to build the cursor pool
 * and wire the buttons. Close resets the shared selection state so the next Open starts clean.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Garveto
{
    /// <summary>
    /// バトルのターゲットカーソルUI
    /// </summary>
    public class UiBattleTargetCursorWindow : UiBattleBaseWindow
    {
        //----- params -----
        private const int CURSOR_MAX_NUM = 12;

        //----- field -----

        [Header("UiBattleTargetCursorWindow")]
        #region SerializeField
        [SerializeField]
        private UiSelectableController m_btnSubmit = null;
        /// <summary>
        /// Hidden in Open for item-use skills and for Original07/08. UpdateBattleLoop reads its
        /// active state to choose between returning to the previous UI state and a full reset.
        /// </summary>
        [SerializeField]
        private UiSelectableController m_btnCancel = null;
        [SerializeField]
        private GameObject m_goCursorOrg = null;
        #endregion

        /// <summary>カーソルコントローラーリスト</summary>
        private List<UiBattleTargetCursorController> m_cursorCtrlList = new List<UiBattleTargetCursorController>(CURSOR_MAX_NUM);

        /// <summary>スキル選択ターゲット種別</summary>
        private ExcelDefine.SkillSelectTarget m_selectTargetType = ExcelDefine.SkillSelectTarget.None;
        /// <summary>全体を選択するかどうか</summary>
        private bool m_selectToAll = false;
        /// <summary>選択キャラ</summary>
        private List<BattleCharacter> m_selectCharaList = null;

        /// <summary>バトルキャラシミュレータのターゲットになっているキャラ</summary>
        private List<BattleCharacter> m_selectAsSubCharaList = null;
        /// <summary>対象がシミュレータのターゲットになっているかどうか</summary>
        private bool m_isSelectAsSubShadowModel = false;

        //----- property -----

        /// <summary>
        /// 表示中かどうか
        /// </summary>
        public override bool showing { get { return gameObject.activeSelf; } }

        /// <summary>
        /// 選択しているキャラリストを取得
        /// </summary>
        public List<BattleCharacter> selectCharaList { get { return m_selectCharaList == null ? null : new List<BattleCharacter>(m_selectCharaList); } }

        /// <summary>
        /// １体選択のスキルか
        /// </summary>
        public bool isSingleSelect
        {
            // Gives true for the one-target selection kinds unless m_selectToAll is set. For
            // LivePartyUseFunnel it gives true only when there is no acting character or that
            // character has fewer than 2 usable funnels. For example, usableFunnelNum 1 gives
            // single selection and 3 gives group selection. The result decides whether directional
            // input moves the target (UpdateSelectCharacter) or UpdateBattleLoop maintains the
            // list as a group.
            get
            {
                if (m_selectTargetType == ExcelDefine.SkillSelectTarget.LivePartyOne ||
                    m_selectTargetType == ExcelDefine.SkillSelectTarget.DeadPartyOne ||
                    m_selectTargetType == ExcelDefine.SkillSelectTarget.LiveDeadPartyOne ||
                    m_selectTargetType == ExcelDefine.SkillSelectTarget.LiveRivalOne ||
                    m_selectTargetType == ExcelDefine.SkillSelectTarget.SelfAndLiveRivalOne ||
                    m_selectTargetType == ExcelDefine.SkillSelectTarget.LivePartyAllAndLiveRivalOne ||
                    m_selectTargetType == ExcelDefine.SkillSelectTarget.BreakawayRivalOne||
                    m_selectTargetType == ExcelDefine.SkillSelectTarget.LivePartyOneNotSelf)
                {
                    if (m_selectToAll == false)
                    {
                        return true;
                    }
                }
                else if (m_selectTargetType == ExcelDefine.SkillSelectTarget.LivePartyUseFunnel)
                {
                    // A missing acting character is treated as single selection here, so this
                    // property never dereferences a null character.
                    if (this.m_battleWindow.selectBattleChara == null ||
                        this.m_battleWindow.selectBattleChara.usableFunnelNum < 2)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// ターゲットを決められるかどうか
        /// </summary>
        public bool disableTargetSelect
        {
            get
            {
                // RangeOnly skills never pick a character directly: targets come only from the
                // collision simulator. Open therefore leaves the right stick off for them, and the
                // cursor and flash routines skip primary targets.
                if (m_selectTargetType == ExcelDefine.SkillSelectTarget.RangeOnly)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 決定できる状態か
        /// </summary>
        private bool isPossibleRangeOnly
        {
            get
            {
                // Blocks submit only for RangeOnly skills, and only when the simulator currently
                // reports no secondary characters and no shadow-model hit. Every other selection
                // type gives true. Both inputs are refreshed each tick by
                // UpdateSelectAsSubCharacter, so the result follows the latest simulator state.
                if (m_selectTargetType == ExcelDefine.SkillSelectTarget.RangeOnly &&
                    m_selectAsSubCharaList.IsNullOrEmpty() == true &&
                    m_isSelectAsSubShadowModel == false)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// ターゲットポジションのトランスフォーム情報を取得
        /// </summary>
        private Transform targetTransform { get { return m_selectCharaList.IsNullOrEmpty() == true ? null : m_selectCharaList[0].transformTarget; } }

        /// <summary>
        /// 全体に使用したかどうか
        /// </summary>
        private bool selectItemToAll
        {
            get
            {
                // Recomputed on every read, unlike m_selectToAll. It is true only for an item
                // action whose spritnite's base skill targets ItemToAll, and it is passed to
                // ShowBattleCollisionRange so the range display matches an all-target item.
                return (m_battleWindow.selectedActionType == BattleActionType.Item && m_battleWindow.useItemSpritnite != null &&
                    BattleCommon.IsTargetSkill(m_battleWindow.useItemSpritnite.baseMstSkillData, ExcelDefine.SkillSelectTarget.ItemToAll));
            }
        }

        /// <summary>
        /// awake
        /// </summary>
        protected override void Awake()
        {
            // Initialize calls Awake directly as well as the engine calling it. Returning once
            // m_awaked is true keeps the base setup and the flag changes below from being applied
            // twice.
            if (this.m_awaked == true) return;

            base.Awake();

            // Turns off the base class's stick, d-pad and shoulder navigation, because target
            // movement is handled in UpdateSelectCharacter. Open turns the right stick back on for
            // every selection type except RangeOnly.
            base.m_enableSelectLeftStick = false;
            base.m_enableSelectRightStick = false;
            base.m_enableSelectDpad = false;
            base.m_enableSelectL1 = false;
            base.m_enableSelectR1 = false;
        }

        //----- method -----

        /// <summary>
        /// [Initialize用]初期化前にやりたい処理
        /// </summary>
        public override void PreInitialize()
        {
            // カーソルを生成
            for (int i = 0; i < CURSOR_MAX_NUM; i++)
            {
                // Each clone is parented to this window and added to the pool in creation order.
                GameObject cursorObj = Common.CreateGameObject(m_goCursorOrg, this.transform, false, false, false, false);
                m_cursorCtrlList.Add(cursorObj.GetComponent<UiBattleTargetCursorController>());
                // Moving each clone to the first sibling places cursors before the buttons in the
                // hierarchy, so Unity UI draws them underneath.
                cursorObj.transform.SetAsFirstSibling();
            }
            // The template is hidden only after cloning; the clones are created from it while it
            // is still in its serialized state.
            m_goCursorOrg.SetActive(false);

            // 入力とUIクリックを紐付け
            this.AddInputToClickUi(KeyConfig.Circle, m_btnSubmit);
            // Mapping Circle and Cross onto the two buttons makes pad input go through the same
            // click handlers as pointer clicks.
            this.AddInputToClickUi(KeyConfig.Cross, m_btnCancel);

            // UIのクリックアクションを登録
            this.AddClickUiAction(m_btnSubmit, OnBtnSubmitClicked);
            // The handlers are registered here rather than in Awake, so PreInitialize must run
            // before any click can reach them.
            this.AddClickUiAction(m_btnCancel, OnBtnCancelClicked);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            // The guarded Awake makes this safe to call after the engine's own Awake. Close then
            // acts only if the GameObject is active, hiding it and resetting the selection state.
            Awake();

            //----- bottom -----
            Close();
        }

        /// <summary>
        /// 終期化
        /// </summary>
        public override void Uninitialize()
        {
            //----- top -----

            //----- bottom -----
            Close();
        }

        /// <summary>
        /// 開く
        /// </summary>
        public override void Open()
        {
            //----- top -----

            if (showing == true)
            {
                //--- 表示中
                return;
            }

            //----- start -----

            // オリジナルコマンドがセレクト中か
            if (m_battleWindow.selectedActionType == BattleActionType.Original &&
                m_battleWindow.selectedOriginalCommand == OriginalCommand.Original05)
            {
                // スプリンバニッシュターゲット
                var originalCommand05ActionParam = m_battleWindow.originalCommandWindow.originalCommandActionParam as OriginalCommand05ActionParam;

                #region get m_selectTargetType
                // For Original05 without a mixed skill, the selection type is synthesized from
                // every listed spritnite. Only party-side kinds give LiveDeadPartyAll, only rival
                // kinds give LiveRivalAll, and anything else gives LiveDeadAll. For example,
                // LivePartyOne plus LiveRivalOne sets both flags and gives LiveDeadAll. An empty
                // list leaves both flags false and also falls through to LiveDeadAll.
                if (originalCommand05ActionParam.m_mixSkillId.IsNullOrEmpty() == true)
                {
                    var isContaintLive = false;
                    var isContaintRival = false;
                    for (int i = 0; i < originalCommand05ActionParam.m_spritniteList.Count; i++)
                    {
                        switch ((ExcelDefine.SkillSelectTarget)originalCommand05ActionParam.m_spritniteList[i].baseMstSkillData.m_selectTarget)
                        {
                            case ExcelDefine.SkillSelectTarget.LivePartyOne:
                            case ExcelDefine.SkillSelectTarget.LivePartyAll:
                            case ExcelDefine.SkillSelectTarget.DeadPartyOne:
                            case ExcelDefine.SkillSelectTarget.DeadPartyAll:
                            case ExcelDefine.SkillSelectTarget.LiveDeadPartyOne:
                            case ExcelDefine.SkillSelectTarget.LiveDeadPartyAll:
                            case ExcelDefine.SkillSelectTarget.Self:
                            case ExcelDefine.SkillSelectTarget.LivePartyOneNotSelf:
                            case ExcelDefine.SkillSelectTarget.LivePartyUseFunnel:
                                isContaintLive = true;
                                break;
                            case ExcelDefine.SkillSelectTarget.LiveRivalOne:
                            case ExcelDefine.SkillSelectTarget.LiveRivalAll:
                            case ExcelDefine.SkillSelectTarget.BreakawayRivalOne:
                                isContaintRival = true;
                                break;
                            // Any kind not listed above, such as RangeOnly or a combined kind,
                            // sets both flags and so forces the combined LiveDeadAll result.
                            default:
                                isContaintLive = true;
                                isContaintRival = true;
                                break;
                        }
                    }
                    if (isContaintLive == true && isContaintRival == false)
                    {
                        m_selectTargetType = ExcelDefine.SkillSelectTarget.LiveDeadPartyAll;
                    }
                    else if (isContaintRival == true && isContaintLive == false)
                    {
                        m_selectTargetType = ExcelDefine.SkillSelectTarget.LiveRivalAll;
                    }
                    else
                    {
                        m_selectTargetType = ExcelDefine.SkillSelectTarget.LiveDeadAll;
                    }
                }
                else
                {
                    // ミックススプリンの場合は選択結果から判定
                    var skillData = MasterDataManager.instance.GetSkillData(originalCommand05ActionParam.m_mixSkillId);
                    // With a mixed skill, the type comes from that skill's master data. If the
                    // skill is not found, the type becomes None.
                    m_selectTargetType = (skillData == null ? ExcelDefine.SkillSelectTarget.None : (ExcelDefine.SkillSelectTarget)skillData.m_selectTarget);
                }
                #endregion

                // Here the default targets are looked up from the synthesized type alone through
                // the nearest-target helper, and the all-target flag is always false.
                m_selectToAll = false;
                m_selectCharaList = BattleCommon.GetDefaultTargetCharaListAtNear(m_battleWindow.selectBattleChara, m_selectTargetType, false);
                // If there are no default targets, the code shows message key BTL0312, resets the
                // whole battle UI and returns before SetActive. In that case no shadow model,
                // range or cursor is shown.
                if (m_selectCharaList.IsNullOrEmpty() == true)
                {
                    // 対象がいなければ、何もしない
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0312", 3);
                    m_battleWindow.ResetBattleUiState();
                    return;
                }
            }
            else if (m_battleWindow.selectedActionType == BattleActionType.Original &&
                     m_battleWindow.selectedOriginalCommand == OriginalCommand.Original08)
            {
                // Original08 always selects a single live rival, whatever the skill data says.
                m_selectTargetType = ExcelDefine.SkillSelectTarget.LiveRivalOne;
                m_selectToAll = false;
                m_selectCharaList = BattleCommon.GetDefaultTargetCharaListAtNear(m_battleWindow.selectBattleChara, m_selectTargetType, false);
                if (m_selectCharaList.IsNullOrEmpty() == true)
                {
                    // 対象がいなければ、何もしない
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0312", 3);
                    m_battleWindow.ResetBattleUiState();
                    return;
                }
            }
            else
            {
                // ターゲット対象の指定
                m_selectTargetType = (ExcelDefine.SkillSelectTarget)m_battleWindow.selectedSkillData.m_selectTarget;
                m_selectToAll = false;
                if (m_battleWindow.selectedActionType == BattleActionType.Item &&
                    m_battleWindow.useItemSpritnite != null)
                {
                    // m_selectToAll becomes true only for an item whose spritnite targets
                    // ItemToAll. It turns one-target kinds into group selection in isSingleSelect
                    // and is passed to the default target lookup.
                    m_selectToAll = BattleCommon.IsTargetSkill(m_battleWindow.useItemSpritnite.baseMstSkillData, ExcelDefine.SkillSelectTarget.ItemToAll);
                }
                m_selectCharaList = BattleCommon.GetDefaultTargetCharaList(m_battleWindow.selectBattleChara, m_battleWindow.selectedSkillData, false, false, m_selectToAll);
                if (m_selectCharaList.IsNullOrEmpty() == true)
                {
                    // 対象がいなければ、何もしない
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0312", 3);
                    m_battleWindow.ResetBattleUiState();
                    return;
                }
            }

            // Checks every non-empty collision id against master data. Any id with no collision
            // data aborts with a UI reset and no message. Empty ids are skipped, and the whole
            // check is skipped when there is no selected skill.
            if (m_battleWindow.selectedSkillData != null)
            {
                // 当たり判定が見つからなければ、何もしない
                for (int i = 0; i < m_battleWindow.selectedSkillData.m_collisionId.Length; i++)
                {
                    if (m_battleWindow.selectedSkillData.m_collisionId[i].IsNullOrEmpty() == false &&
                        MasterDataManager.instance.GetBattleCollisionData(m_battleWindow.selectedSkillData.m_collisionId[i]) == null)
                    {
                        m_battleWindow.ResetBattleUiState();
                        return;
                    }
                }
            }

            List<BattleCharacter> shadowCharaPlanList;
            List<BattleCharacter> obstacleCharaList;
            {// シミュレータと障害物キャラのデフォルト行動キャラクター
                // Collects the characters the simulator plans to move and the obstacle characters.
                // For RangeOnly an empty plan means nothing could be affected, so it aborts the
                // same way as the no-target case.
                BattleCommon.GetShadowCharaPlanAndObstacleCharaList(m_battleWindow.selectBattleChara, m_battleWindow.selectedSkillData, out shadowCharaPlanList, out obstacleCharaList);

                // 範囲選択のみでシミュレータ対象者が一人もいなければ、スキルを使用できません。
                if (m_selectTargetType == ExcelDefine.SkillSelectTarget.RangeOnly && shadowCharaPlanList.IsNullOrEmpty())
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0312", 3);
                    m_battleWindow.ResetBattleUiState();
                    return;
                }
            }

            // The sound plays only after every abort check has passed.
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);

            Vector3 shadowModelPosition;
            Vector3 shadowObstacleModelPosition;
            {// シミュレータのデフォルト位置
                // The default shadow and obstacle positions come from the plan and obstacle lists.
                // The collision range is anchored on the first selected character and its
                // transformTarget.
                BattleCommon.GetShadowCharaDefaultPosition(m_battleWindow.selectBattleChara, shadowCharaPlanList, obstacleCharaList, m_battleWindow.selectedSkillData,
                                                           out shadowModelPosition, out shadowObstacleModelPosition);
            }
            SingletonMonoBehaviour<BattleManager>.instance.ShowBattleCharaShadowModel(m_battleWindow.selectBattleChara, obstacleCharaList, shadowModelPosition, shadowObstacleModelPosition);
            SingletonMonoBehaviour<BattleManager>.instance.ShowBattleCollisionRange(m_battleWindow.selectBattleChara,
                                                                                    m_selectCharaList[0], this.targetTransform, m_battleWindow.selectedSkillId, selectItemToAll);

            // アイテム使用スキルもしくはオリジナルコマンド(Original07 | Original08)の場合はキャンセルボタンを非表示にする
            if (m_battleWindow.isOriginalCommandItemUseSkill ||
                (m_battleWindow.selectedActionType == BattleActionType.Original &&
                (m_battleWindow.selectedOriginalCommand == OriginalCommand.Original07 ||
                 m_battleWindow.selectedOriginalCommand == OriginalCommand.Original08)))
            {
                m_btnCancel.gameObject.SetActive(false);
            }
            else
            {
                m_btnCancel.gameObject.SetActive(true);
            }

            // Right-stick selection is enabled for every type except RangeOnly.
            m_enableSelectRightStick = !disableTargetSelect;
            // Cursors and flashing are set up before SetActive(true). Once active, showing is true
            // and any repeated Open returns at the top.
            SetSelectCursor();
            SetSelectAndAsSubCharaFlash();

            // アクティブにする
            SetActive(true);
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public override void Close()
        {
            //----- top -----

            if (showing == false)
            {
                //--- 表示中でない
                return;
            }

            //----- start -----

            SingletonMonoBehaviour<BattleManager>.instance.HideBattleCharaShadowModel(false);
            // Hides both the shadow model and the collision range first, then clears cursors and
            // character flashing.
            SingletonMonoBehaviour<BattleManager>.instance.HideBattleCollisionRange(false);

            // ClearAllCursor clears both primary and secondary cursors, and the flash on every
            // battle character.
            ClearAllCursor();
            if (m_selectCharaList.IsNullOrEmpty() == false)
            {
                m_selectCharaList.Clear();
                m_selectCharaList = null;
            }
            if (m_selectAsSubCharaList.IsNullOrEmpty() == false)
            {
                m_selectAsSubCharaList.Clear();
                m_selectAsSubCharaList = null;
            }
            // Resetting to None makes isSingleSelect and disableTargetSelect both report false
            // until the next Open.
            m_selectTargetType = ExcelDefine.SkillSelectTarget.None;

            // 非アクティブにする
            SetActive(false);
        }

        /// <summary>
        /// Does nothing while hidden. It first decides whether the action is still performable
        /// (isFail) and whether a failure must skip the return-to-previous path (isCancelFail). For
        /// group selections it then prunes and refills targets. On failure it shows a message and
        /// leaves the target state; otherwise it refreshes input, secondary targets, cursors,
        /// flashing and submit, in that order.
        /// </summary>
        public override void UpdateBattleLoop()
        {
            if (showing == false)
            {
                return;
            }

            // 行動出来る状態か
            var isFail = false;
            var isCancelFail = false;
            // The action fails if the acting character is missing, dead or breakaway. It also
            // fails if a normal attack is blocked by a debuff, if the skill is not usable at its
            // MP cost, or if the item is not usable.
            if (m_battleWindow.selectBattleChara == null ||
                m_battleWindow.selectBattleChara.isLiveAndNotBreakaway == false ||
                (m_battleWindow.selectedActionType == BattleActionType.Attack && m_battleWindow.selectBattleChara.IsDebuffDisableAction(ExcelDefine.DebuffDisableAction.NormalAttack)) ||
                (m_battleWindow.selectedActionType == BattleActionType.Skill &&
                 BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, m_battleWindow.selectedSkillId, BattleCommon.GetSkillCostMp(m_battleWindow.selectedSkillId, m_battleWindow.selectBattleChara.charaStatus), false,
                     false) == false) ||
                (m_battleWindow.selectedActionType == BattleActionType.Item &&
                 BattleCommon.CheckItemUsable(m_battleWindow.selectBattleChara, m_battleWindow.selectedItemId, m_battleWindow.isItemToAll) == false))
            {
                //----- ターゲット選択を終了 -----
                isFail = true;
            }

            // オリジナルコマンドの場合はコスト量の確認処理を追加
            if (m_battleWindow.selectedActionType == BattleActionType.Original)
            {
                // For original commands, a non-machinery actor or an OriginalCommand debuff fails
                // with isCancelFail set, forcing a full reset. Each later check runs only while
                // isFail is still false, so the first failing condition decides.
                if (m_battleWindow.selectBattleChara.isMachinery == false || m_battleWindow.selectBattleChara.IsDebuffDisableAction(ExcelDefine.DebuffDisableAction.OriginalCommand))
                {
                    isFail = true;
                    isCancelFail = true;
                }
                // The total energy cost of the selected original command, reused as the cost in
                // each CheckSkillUsable call below. For example, nowEnergy 20 against a cost of 30
                // fails.
                int selectingOriginalCommandTotalCostEn = m_battleWindow.originalCommandWindow.selectingOriginalCommandTotalCostEn;

                if (!isFail)
                {
                    //エネルギー値の消費があるか
                    if (m_battleWindow.selectBattleChara.charaStatus.nowEnergy < selectingOriginalCommandTotalCostEn)
                    {
                        isFail = true;
                    }
                }

                //複製可能などのスキルの使用可否
                if (!isFail)
                {
                    if (m_battleWindow.selectedSkillId != null &&
                        !BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, m_battleWindow.selectedSkillId, selectingOriginalCommandTotalCostEn, false, false))
                    {
                        isFail = true;
                    }
                }

                //オリジナルリンクスキルの場合の考慮
                if (!isFail)
                {
                    // Original01 must also pass the link-skill usability check.
                    if (m_battleWindow.selectedOriginalCommand == OriginalCommand.Original01 &&
                        !BattleCommon.CheckOriginalLinkSkillUsable(m_battleWindow.selectBattleChara, m_battleWindow.selectedSkillId, false))
                    {
                        isFail = true;
                    }
                }

                //オリジナルコマンド05の場合は複数チェック
                if (!isFail)
                {
                    if (m_battleWindow.selectedOriginalCommand == OriginalCommand.Original05)
                    {
                        // スプリンバニッシュはMP以外の条件も必要
                        var originalCommand05ActionParam = m_battleWindow.originalCommandWindow.originalCommandActionParam as OriginalCommand05ActionParam;
                        // With a mixed skill, only that skill is checked. Otherwise each listed
                        // spritnite's base skill must pass at the same total cost, and the loop
                        // stops at the first failure.
                        if (!originalCommand05ActionParam.m_mixSkillId.IsNullOrEmpty())
                        {
                            isFail = !BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, originalCommand05ActionParam.m_mixSkillId, selectingOriginalCommandTotalCostEn, false, false);
                        }
                        else
                        {
                            for (int i = 0; i < originalCommand05ActionParam.m_spritniteList.Count; i++)
                            {
                                var spritniteParam = originalCommand05ActionParam.m_spritniteList[i];
                                if (!BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, spritniteParam.baseSkillId, selectingOriginalCommandTotalCostEn, false, false))
                                {
                                    isFail = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                //オリジナルコマンド08の場合は前提条件が合致しているか
                if (!isFail)
                {
                    if (m_battleWindow.selectedOriginalCommand == OriginalCommand.Original08)
                    {
                        // Original08 needs every spritnite's base skill, and its finish skill when
                        // one is set, to be usable at the total cost.
                        var originalCommand08ActionParam = m_battleWindow.originalCommandWindow.originalCommandActionParam as OriginalCommand08ActionParam;
                        for (int i = 0; i < originalCommand08ActionParam.m_spritniteList.Count; i++)
                        {
                            var spritniteParam = originalCommand08ActionParam.m_spritniteList[i];
                            if (!BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, spritniteParam.baseSkillId, selectingOriginalCommandTotalCostEn, false, false))
                            {
                                isFail = true;
                                break;
                            }
                        }

                        if (!isFail)
                        {
                            if (!originalCommand08ActionParam.m_finishSkillId.IsNullOrEmpty() &&
                                !BattleCommon.CheckSkillUsable(m_battleWindow.selectBattleChara, originalCommand08ActionParam.m_finishSkillId, selectingOriginalCommandTotalCostEn, false, false))
                            {
                                isFail = true;
                            }
                        }
                    }
                }
            }

            var isTarget = false;
            // Group upkeep runs only for non-single, non-RangeOnly selection. Single selection is
            // handled in UpdateSelectCharacter, and RangeOnly has no primary targets to maintain.
            if (isSingleSelect == false && disableTargetSelect == false)
            {
                if (m_selectCharaList.IsNullOrEmpty() == false)
                {
                    // ターゲットリストに含まれるキャラがすでにターゲットでない場合は、リストから取り除く
                    var planTargetCharaList = BattleCommon.GetPlanTargetCharaList(m_battleWindow.selectBattleChara, m_selectTargetType);
                    // Walks backwards so that RemoveAt does not shift an unvisited element into
                    // the current index. Each removal of a null entry, or of a character missing
                    // from the plan list, sets isTarget so the cursors are redrawn.
                    for (int i = m_selectCharaList.Count - 1; i >= 0; i--)
                    {
                        if (m_selectCharaList[i] == null || planTargetCharaList.Contains(m_selectCharaList[i]) == false)
                        {
                            m_selectCharaList.RemoveAt(i);
                            isTarget = true;
                        }
                    }
                }

                // 選択キャラがいなくなったらデフォルトターゲットをセット
                if (m_selectCharaList.IsNullOrEmpty())
                {
                    // An emptied list is refilled the same way Open filled it: Original05 through
                    // the nearest-target lookup by type, everything else through the skill's
                    // default with m_selectToAll. If the list is still empty, the action fails.
                    if (m_battleWindow.selectedActionType == BattleActionType.Original &&
                        m_battleWindow.selectedOriginalCommand == OriginalCommand.Original05)
                    {
                        m_selectCharaList = BattleCommon.GetDefaultTargetCharaListAtNear(m_battleWindow.selectBattleChara, m_selectTargetType, false);
                    }
                    else
                    {
                        m_selectCharaList = BattleCommon.GetDefaultTargetCharaList(m_battleWindow.selectBattleChara, m_battleWindow.selectedSkillData, false, false, m_selectToAll);
                    }

                    // デフォルトターゲットでもだめだったら終了
                    if (m_selectCharaList.IsNullOrEmpty() == true)
                    {
                        // 選択キャラがいないような範囲なら、何もしない
                        isFail = true;
                    }
                    else
                    {
                        isTarget = true;
                    }
                }
            }

            if (isFail == true)
            {
                // Items show message key BTL0316 and other actions BTL0315.
                if (m_battleWindow.selectedActionType == BattleActionType.Item)
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0316", -1);
                }
                else
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0315", -1);
                }

                // The code returns to the previous UI state only when isCancelFail is false, the
                // cancel button is visible, and the actor is still alive and not breakaway. Any
                // other failure resets the whole UI, and both paths skip the rest of the tick.
                if (isCancelFail == false &&
                    m_btnCancel.gameObject.activeSelf &&
                    m_battleWindow.selectBattleChara != null &&
                    m_battleWindow.selectBattleChara.isLiveAndNotBreakaway == true)
                {
                    // ターゲット未選択状態に戻す
                    m_battleWindow.ReturnBattleUiState();
                }
                else
                {
                    m_battleWindow.ResetBattleUiState();
                }
                return;
            }

            // Primary cursors are rebuilt only when pruning or refilling changed the list.
            if (isTarget == true)
            {
                // ターゲットを再表示
                SetSelectCursor();
            }

            // Input is applied first so the target is current before the secondary-target refresh.
            // SetSubmitBtn comes last because isPossibleRangeOnly reads the secondary state
            // refreshed just before it.
            UpdateSelectCharacter();
            UpdateSelectAsSubCharacter();
            UpdateCursorPositionAndParam();
            SetSelectAndAsSubCharaFlash();
            SetSubmitBtn();
        }

        /// <summary>
        /// 選択キャラの更新
        /// </summary>
        private void UpdateSelectCharacter()
        {
            // 何かしら処理を行うか
            if (m_battleWindow.selectBattleChara == null ||
                isSingleSelect == false ||
                m_selectCharaList.IsNullOrEmpty() == true)
            {
                // Only single selection with an actor and a current target is handled here. Only
                // element 0 of the list is ever replaced.
                return;
            }

            BattleCharacter newTargetChara = null;
            // Checks up, down, left and right in that priority, so at most one direction is
            // applied per tick. Arrow keys count the same as the base input flags.
            if (inputUp || SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.UpArrow))
            {
                // ↑
                newTargetChara = BattleCommon.GetNextTargetChara(m_battleWindow.selectBattleChara, m_selectTargetType, m_selectCharaList[0], Direction2d.Up);
            }
            else if (inputDown || SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.DownArrow))
            {
                // ↓
                newTargetChara = BattleCommon.GetNextTargetChara(m_battleWindow.selectBattleChara, m_selectTargetType, m_selectCharaList[0], Direction2d.Down);
            }
            else if (inputLeft || SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.LeftArrow))
            {
                // ←
                newTargetChara = BattleCommon.GetNextTargetChara(m_battleWindow.selectBattleChara, m_selectTargetType, m_selectCharaList[0], Direction2d.Left);
            }
            else if (inputRight || SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.RightArrow))
            {
                // →
                newTargetChara = BattleCommon.GetNextTargetChara(m_battleWindow.selectBattleChara, m_selectTargetType, m_selectCharaList[0], Direction2d.Right);
            }
            else if (BattleCommon.CheckSelectableTargetChara(m_battleWindow.selectBattleChara, m_selectTargetType, m_selectCharaList[0]) == false)
            {
                // 存在しないキャラを対象にしている場合は↓、これでもなしの場合はキャンセル
                newTargetChara = BattleCommon.GetNextTargetChara(m_battleWindow.selectBattleChara, m_selectTargetType, m_selectCharaList[0], Direction2d.Down);
                // When there is no input but the current target is no longer selectable, the code
                // tries the next target downward. If none exists, it behaves as a cancel and
                // returns to the previous UI state.
                if (newTargetChara == null)
                {
                    OnBtnCancelClicked(m_btnCancel);
                    return;
                }
            }

            // A candidate must also pass the selectability check. On success, the cursor is
            // redrawn and the collision range is hidden and then shown again for the new target.
            if (newTargetChara != null &&
                BattleCommon.CheckSelectableTargetChara(m_battleWindow.selectBattleChara, m_selectTargetType, newTargetChara) == true)
            {
                // 新しいターゲットキャラをセット
                m_selectCharaList[0] = newTargetChara;

                // ターゲットを再表示
                SetSelectCursor();
                SingletonMonoBehaviour<BattleManager>.instance.HideBattleCollisionRange(false);
                SingletonMonoBehaviour<BattleManager>.instance.ShowBattleCollisionRange(m_battleWindow.selectBattleChara,
                                                                                        m_selectCharaList[0], this.targetTransform, m_battleWindow.selectedSkillId, selectItemToAll);
            }
        }

        /// <summary>
        /// ターゲットになっているキャラの更新
        /// </summary>
        private void UpdateSelectAsSubCharacter()
        {
            // The lists count as changed if either is null or empty, if the counts differ, or if
            // either holds an element missing from the other. For example, [A,B] against [B,A] is
            // unchanged, while [A,B] against [A,C] is changed. Because an empty side counts as a
            // change, the secondary cursors are rebuilt on those ticks too.
            var isChanged = false;

            //----- ターゲットになっているキャラに変更があったかどうか -----
            var newSelectAsSubCharaList = SingletonMonoBehaviour<BattleManager>.instance.GetBattleCollitionSimulator(false).targetAsSubCharaList;
            if (m_selectAsSubCharaList.IsNullOrEmpty() == true ||
                newSelectAsSubCharaList.IsNullOrEmpty() == true ||
                m_selectAsSubCharaList.Count != newSelectAsSubCharaList.Count ||
                m_selectAsSubCharaList.FindIndex(x => newSelectAsSubCharaList.FindIndex(y => x == y) < 0) >= 0 ||
                newSelectAsSubCharaList.FindIndex(x => m_selectAsSubCharaList.FindIndex(y => x == y) < 0) >= 0)
            {
                isChanged = true;
            }

            // Adopted unconditionally so that isPossibleRangeOnly and the flash routine see the
            // simulator's latest list.
            m_selectAsSubCharaList = newSelectAsSubCharaList;

            //----- シミュレータがターゲットになっているかどうか -----
            if (m_selectCharaList.IsNullOrEmpty() == false && m_selectCharaList.Contains(m_battleWindow.selectBattleChara))
            {
                // 複製と逆移動スキルの場合は、使用者とシミュレータがかぶる事がある。
                // かぶった場合はシミュレータの方を消しておく
                m_isSelectAsSubShadowModel = false;
            }
            else
            {
                // Otherwise the simulator's flag is adopted, and a flip in either direction
                // triggers a cursor rebuild.
                var isShadowModel = SingletonMonoBehaviour<BattleManager>.instance.GetBattleCollitionSimulator(false).isSelectAsSubShadowModel;
                if (m_isSelectAsSubShadowModel != isShadowModel)
                {
                    isChanged = true;
                }

                m_isSelectAsSubShadowModel = isShadowModel;
            }

            //----- 変更があった場合は修正 -----
            if (isChanged == true)
            {
                // ターゲットリプレースを再表示
                SetSelectAsSubCursor();
            }
        }

        /// <summary>
        /// カーソルの位置とパラメータの更新
        /// </summary>
        private void UpdateCursorPositionAndParam()
        {
            // Every pooled cursor is updated, including hidden ones.
            for (int i = 0; i < m_cursorCtrlList.Count; i++)
            {
                m_cursorCtrlList[i].UpdatePositionAndStatus();
            }
        }

        /// <summary>
        /// ボタン押下/クリック(○)
        /// </summary>
        /// <param name="clickedUi">クリックしたUI</param>
        private void OnBtnSubmitClicked(UiSelectableController clickedUi)
        {
            // Submit is ignored while free running, or for RangeOnly with nothing hit;
            // SetSubmitBtn applies the same two conditions to the button state.
            if (SingletonMonoBehaviour<BattleManager>.instance.isFreeRunning ||
                isPossibleRangeOnly == false)
            {
                return;
            }

            // The parent commits the target first and the UI is reset afterwards.
            m_battleWindow.OnBtnSelectTargetSubmitClicked();
            m_battleWindow.ResetBattleUiState();

            // 今決定したボタンが新しくUiSelectableになった場合でもフォーカスしないように明示的にnullにして非アクティブにする
            SetSelectUi(null, false);
        }

        /// <summary>
        /// ボタン押下/クリック(×)
        /// </summary>
        /// <param name="clickedUi">クリックしたUI</param>
        private void OnBtnCancelClicked(UiSelectableController clickedUi)
        {
            // Cancel has no free-running guard. It is also reached from UpdateSelectCharacter when
            // no selectable target remains.
            m_battleWindow.ReturnBattleUiState();

            // 今決定したボタンが新しくUiSelectableになった場合でもフォーカスしないように明示的にnullにして非アクティブにする
            SetSelectUi(null, false);
        }

        #region cursor

        /// <summary>
        /// 選択カーソルのセット
        /// </summary>
        private void SetSelectCursor()
        {
            // 選択外になっているカーソルをクリア
            for (int i = 0; i < m_cursorCtrlList.Count; i++)
            {
                // Only primary cursors (selectAsSub false) are cleared here, so secondary cursors
                // survive a primary redraw.
                if (m_cursorCtrlList[i].showing && m_cursorCtrlList[i].selectAsSub == false)
                {
                    m_cursorCtrlList[i].ClearTarget();
                }
            }
            // 範囲選択ではなく、選択キャラがいる場合
            if (this.disableTargetSelect == false && m_selectCharaList.IsNullOrEmpty() == false)
            {
                for (int i = 0; i < m_selectCharaList.Count; i++)
                {
                    // Each selected character takes the first cursor that is not showing. Once the
                    // pool is used up, the remaining characters get no cursor.
                    for (int j = 0; j < m_cursorCtrlList.Count; j++)
                    {
                        // 一致するカーソルがいなければ、貼り付ける
                        if (m_cursorCtrlList[j].showing == false)
                        {
                            // 使用キャラの場合はターゲットするモデルのソケットが見つからないケースが出るのでシミュレーターのソケットから拾う
                            if(m_battleWindow.selectBattleChara == m_selectCharaList[i])
                            {
                                // When the actor is its own target, the cursor follows the
                                // simulator shadow model's bottom status transform instead of the
                                // character.
                                var simulatorSimulator = SingletonMonoBehaviour<BattleManager>.instance.GetBattleCharaSimulator(false);
                                m_cursorCtrlList[j].SetTarget(simulatorSimulator.shadowModelStatusTransformBottom);
                            }
                            else
                            {
                                m_cursorCtrlList[j].SetTarget(m_selectCharaList[i]);
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 被選択カーソルのセット
        /// </summary>
        private void SetSelectAsSubCursor()
        {
            // 被選択外になっているカーソルをクリア
            for (int i = 0; i < m_cursorCtrlList.Count; i++)
            {
                // This mirrors SetSelectCursor but clears only secondary cursors, leaving primary
                // ones in place.
                if (m_cursorCtrlList[i].showing && m_cursorCtrlList[i].selectAsSub)
                {
                    m_cursorCtrlList[i].ClearTarget();
                }
            }
            if (m_selectAsSubCharaList.IsNullOrEmpty() == false)
            {
                for (int i = 0; i < m_selectAsSubCharaList.Count; i++)
                {
                    for (int j = 0; j < m_cursorCtrlList.Count; j++)
                    {
                        // 一致するカーソルがいなければ、貼り付ける
                        if (m_cursorCtrlList[j].showing == false)
                        {
                            // The true argument marks the cursor as secondary, which the two clear
                            // loops rely on to tell the kinds apart.
                            m_cursorCtrlList[j].SetTarget(m_selectAsSubCharaList[i], true);
                            break;
                        }
                    }
                }
            }

            // A shadow-model hit adds one more secondary cursor on the simulator's bottom status
            // transform, if any cursor is still free.
            if (m_isSelectAsSubShadowModel == true)
            {
                for (int i = 0; i < m_cursorCtrlList.Count; i++)
                {
                    // 一致するカーソルがいなければ、貼り付ける
                    if (m_cursorCtrlList[i].showing == false)
                    {
                        var simulatorSimulator = SingletonMonoBehaviour<BattleManager>.instance.GetBattleCharaSimulator(false);
                        m_cursorCtrlList[i].SetTarget(simulatorSimulator.shadowModelStatusTransformBottom, true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// カーソルをすべてクリア
        /// </summary>
        private void ClearAllCursor()
        {
            // Unlike the two selective clears, this clears every cursor regardless of kind.
            int i;
            for (i = 0; i < m_cursorCtrlList.Count; i++)
            {
                m_cursorCtrlList[i].ClearTarget();
            }

            // 選択キャラを光らせてれば直す
            var charaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList;
            // Flashing is cleared on every battle character, not only the targets.
            for (i = 0; i < charaList.Count; i++)
            {
                charaList[i].ClearSelectColorFlash();
            }
        }

        /// <summary>
        /// 選択キャラの点滅
        /// </summary>
        private void SetSelectAndAsSubCharaFlash()
        {
            var battleCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList;
            for (int i = 0; i < battleCharaList.Count; i++)
            {
                // A character flashes when it is a primary target (outside RangeOnly and not the
                // actor) or a secondary target. Every other character is cleared on each call, so
                // stale flashes disappear. The actor targeting itself does not flash; its cursor
                // sits on the shadow model instead.
                if ((this.disableTargetSelect == false &&
                    m_battleWindow.selectBattleChara != battleCharaList[i] &&
                    m_selectCharaList.IsNullOrEmpty() == false &&
                    m_selectCharaList.Contains(battleCharaList[i])) ||
                    (m_selectAsSubCharaList.IsNullOrEmpty() == false &&
                    m_selectAsSubCharaList.Contains(battleCharaList[i])))
                {
                    battleCharaList[i].SetSelectColorFlash();
                }
                else
                {
                    battleCharaList[i].ClearSelectColorFlash();
                }
            }
        }

        #endregion

        #region submit button

        /// <summary>
        /// 決定ボタンの更新
        /// </summary>
        private void SetSubmitBtn()
        {
            // Free running always disables submit. Otherwise the state follows
            // isPossibleRangeOnly, matching the guard in OnBtnSubmitClicked.
            if (SingletonMonoBehaviour<BattleManager>.instance.isFreeRunning)
            {
                m_btnSubmit.DisableClick();
                return;
            }
            else if (isPossibleRangeOnly == false)
            {
                m_btnSubmit.DisableClick();
            }
            else
            {
                m_btnSubmit.EnableClick();
            }
        }

        #endregion
    }
}
