/*
 * One battle command button. For the currently selected character it decides whether the button is
 * shown, selectable and clickable, based on its inspector-set action type. UpdateCommand
 * dispatches on m_actionType to a per-type check. Each check ends in SetEnable or SetDisable,
 * which toggle the base controller's select and click flags and recolor the label.
 * Original-command label text is rewritten only when the selected character id changes, tracked in
 * m_lastSelectBattleCharaId. OnDisable and hiding the button clear that id, so the text is rebuilt
 * when the button next shows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiBattleCommandController : UiSelectableController
    {
        #region Constant
        /// <summary>
        /// Chooses which of the select and click flags SetDisable turns off. Every variant greys
        /// the label.
        /// </summary>
        public enum DisableType
        {
            DisableNormal = 0,  // 非活性
            DisableClick,       // クリックのみ非活性
            DisableSelect,      // 選択非活性
        }
        #endregion Constant

        #region Variables
        [SerializeField]
        private BattleActionType m_actionType = BattleActionType.None;

        [SerializeField]
        private Text m_txtCommandName = null;

        /// <summary>
        /// Character id the label text was last built for. Text is only rewritten when this
        /// differs, so it is set once per character rather than every frame.
        /// </summary>
        private string m_lastSelectBattleCharaId = null;
        #endregion Variables

        #region Properties
        public BattleActionType actionType
        {
            get
            {
                return m_actionType;
            }
        }
        #endregion Properties

        #region MonoBehaviour
        private void OnDisable()
        {
            // Clearing the id forces the label to be rebuilt the next time the button becomes
            // active.
            m_lastSelectBattleCharaId = null;
        }
        #endregion MonoBehaviour

        #region Public
        /// <summary>
        /// Called every battle-loop frame by the command window. A null character leaves the button
        /// selectable but not clickable, with a grey label, and does not change its visibility.
        /// </summary>
        public void UpdateCommand(BattleCharacter selectBattleChara, OriginalCommand selectOriginalCommand)
        {
            if (selectBattleChara == null)
            {
                SetDisable(DisableType.DisableClick);
                return;
            }

            switch (m_actionType)
            {
            case BattleActionType.Attack:

                UpdateAttackCommand(selectBattleChara);

                break;

            case BattleActionType.Skill:

                UpdateSkillCommand(selectBattleChara);

                break;

            case BattleActionType.Item:

                UpdateItemCommand(selectBattleChara);

                break;

            case BattleActionType.Original:

                UpdateOriginalCommand(selectBattleChara, selectOriginalCommand);

                break;

            case BattleActionType.Member:

                UpdateMemberCommand(selectBattleChara);

                break;

            case BattleActionType.Machinery:

                UpdateMachineryCommand(selectBattleChara);

                break;

            default:

                gameObject.SetActive(false);

                break;
            }
        }
        #endregion Public

        #region Private
        private void SetEnable()
        {
            EnableSelect();
            EnableClick();
            m_txtCommandName.color = UiCommon.COLOR_DEFAULT;
        }

        /// <summary>
        /// DisableNormal and unknown values leave both selection and click enabled, so the button
        /// only looks disabled. The command window's click handler repeats the check and reports
        /// why. The disabled colour is applied in every case.
        /// </summary>
        private void SetDisable(DisableType disableType)
        {
            switch (disableType)
            {
            case DisableType.DisableClick:

                EnableSelect();
                DisableClick();

                break;

            case DisableType.DisableSelect:

                DisableSelect();
                DisableClick();

                break;

            case DisableType.DisableNormal:
            default:

                EnableSelect();
                EnableClick();

                break;
            }
            m_txtCommandName.color = UiCommon.COLOR_DISABLE;
        }

        /// <summary>
        /// Machinery characters never show Attack. For other characters, a debuff that blocks
        /// normal attacks only greys the button.
        /// </summary>
        private void UpdateAttackCommand(BattleCharacter selectBattleChara)
        {
            if (selectBattleChara.isMachinery == true)
            {
                // 非表示
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);

                if (selectBattleChara.IsDebuffDisableAction(ExcelDefine.DebuffDisableAction.NormalAttack) == false)
                {
                    // 有効
                    SetEnable();
                }
                else
                {
                    // 効果なし
                    SetDisable(DisableType.DisableNormal);
                }
            }
        }

        private void UpdateSkillCommand(BattleCharacter selectBattleChara)
        {
            // Needs a non-empty commandSpritniteList and no skill-blocking debuff. Otherwise the
            // button is greyed but still clickable.
            if (selectBattleChara.charaStatus.commandSpritniteList.IsNullOrEmpty() == false
                && selectBattleChara.IsDebuffDisableAction(ExcelDefine.DebuffDisableAction.AllSkill) == false)
            {
                // 有効
                SetEnable();
            }
            else
            {
                // 効果なし
                SetDisable(DisableType.DisableNormal);
            }
        }

        private void UpdateItemCommand(BattleCharacter selectBattleChara)
        {
            // The item list is global on BattleManager, not per character. Either an empty list or
            // the item debuff greys the button.
            if (SingletonMonoBehaviour<BattleManager>.instance.battleItemList.IsNullOrEmpty() == false
                && selectBattleChara.IsDebuffDisableAction(ExcelDefine.DebuffDisableAction.Item) == false)
            {
                // 有効
                SetEnable();
            }
            else
            {
                // 効果なし
                SetDisable(DisableType.DisableNormal);
            }
        }

        private void UpdateOriginalCommand(BattleCharacter selectBattleChara, OriginalCommand selectOriginalCommand)
        {
            // Shown only for a machinery character when an original command is selected. Hiding
            // also clears the cached id so the label is rebuilt on return.
            if (selectBattleChara.isMachinery == false || selectOriginalCommand == OriginalCommand.None)
            {
                // 非表示
                gameObject.SetActive(false);
                m_lastSelectBattleCharaId = null;
            }
            else
            {
                gameObject.SetActive(true);

                // With usableOriginalCommand false, the label becomes the BTL0030 static text and
                // the button is made unselectable as well as unclickable, so the cursor-link
                // predicate in the command window excludes it.
                if (selectBattleChara.charaStatus.usableOriginalCommand == false)
                {
                    // EMとして仕切っていない
                    if (m_lastSelectBattleCharaId != selectBattleChara.charaStatus.characterId)
                    {
                        m_txtCommandName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0030");
                        m_lastSelectBattleCharaId = selectBattleChara.charaStatus.characterId;
                    }
                    // 選択不可
                    SetDisable(DisableType.DisableSelect);
                }
                else
                {
                    bool isEnable = false;

                    string skillName;
                    string elementAttributeName;
                    string num;

                    // With an EnchantAttack buff whose parameters can be read, the label shows the
                    // enchant's skill name, falling back to BTL0001 when that lookup is empty. The
                    // button is then always enabled.
                    if (selectBattleChara.IsBuffType(ExcelDefine.Buff.EnchantAttack)
                        && selectBattleChara.charaStatus.GetBuffParamEnchant(out skillName, out elementAttributeName, out num))
                    {
                        // エンチャント発動中
                        if (m_lastSelectBattleCharaId != selectBattleChara.charaStatus.characterId)
                        {
                            m_txtCommandName.text = BattleCommon.GetOriginalCommandSkillName(skillName);
                            if (m_txtCommandName.text.IsNullOrEmpty() == true)
                            {
                                m_txtCommandName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0001");
                            }
                            m_lastSelectBattleCharaId = selectBattleChara.charaStatus.characterId;
                        }
                        isEnable = true;
                    }
                    else
                    {
                        // Otherwise the label comes from TEXT_KEY_ORIGINAL_COMMAND_DIC for the
                        // selected command, or is cleared when unmapped. Usability is taken from
                        // CheckOriginalCommandUsable.
                        if (m_lastSelectBattleCharaId != selectBattleChara.charaStatus.characterId)
                        {
                            // 表示テキスト設定
                            if (UiCommon.TEXT_KEY_ORIGINAL_COMMAND_DIC.ContainsKey(selectOriginalCommand) == true)
                            {
                                m_txtCommandName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(UiCommon.TEXT_KEY_ORIGINAL_COMMAND_DIC[selectOriginalCommand]);
                            }
                            else
                            {
                                m_txtCommandName.text = null;
                            }
                            m_lastSelectBattleCharaId = selectBattleChara.charaStatus.characterId;
                        }

                        // OC単位では判定しない場合の使用可能判定
                        isEnable = BattleCommon.CheckOriginalCommandUsable(selectBattleChara);
                    }

                    if (isEnable == true)
                    {
                        // 有効
                        SetEnable();
                    }
                    else
                    {
                        // 効果なし
                        SetDisable(DisableType.DisableNormal);
                    }
                }
            }
        }

        private void UpdateMemberCommand(BattleCharacter selectBattleChara)
        {
            // Failure greys the button but leaves it clickable, so the click handler can report
            // the reason.
            if (BattleCommon.CheckMemberChangeUsable(selectBattleChara) == true)
            {
                // 有効
                SetEnable();
            }
            else
            {
                // 効果なし
                SetDisable(DisableType.DisableNormal);
            }
        }

        private void UpdateMachineryCommand(BattleCharacter selectBattleChara)
        {
            // Same pattern as the member button, using the machinery change check.
            if (BattleCommon.CheckMachineryChangeUsable(selectBattleChara) == true)
            {
                // 有効
                SetEnable();
            }
            else
            {
                // 効果なし
                SetDisable(DisableType.DisableNormal);
            }
        }
        #endregion Private
    }
}
