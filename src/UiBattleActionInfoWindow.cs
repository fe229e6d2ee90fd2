/*
 * Shows which character is choosing an action during battle and which action is being chosen,
 * taking all state from m_battleWindow. Open fills in the name and face of the selected battle
 * character. It then picks the action label from the current UI state and, during target
 * selection, from the selected action type and original command. Close clears the name and face
 * and deactivates the window. Open returns early when already active, so the window must be closed
 * before it can show new content.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Garveto.ExcelDefine;

namespace Garveto
{
    /// <summary>
    /// バトルシステムの情報表示ウィンドウ
    /// </summary>
    public class UiBattleActionInfoWindow : UiBattleBaseWindow
    {
        /// <summary>
        /// キャラクター名
        /// </summary>
        [Header("UiBattleActionInfoWindow")]
        [SerializeField] private Text m_txtCharacterName;

        /// <summary>
        /// 行動選択しているキャラクターの顔画像
        /// </summary>
        [SerializeField] private Image m_imgCharacterFace;

        /// <summary>
        /// 行動名
        /// </summary>
        [SerializeField] private Text m_txtActionName;


        /// <summary>
        /// 表示中 or 非表示中
        /// </summary>
        public override bool showing
        {
            get { return gameObject.activeSelf; }
        }


        /// <summary>
        /// 事前初期化
        /// </summary>
        public override void PreInitialize()
        {
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize()
        {
            Awake();

            Close();
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        public override void Uninitialize()
        {            
            Close();
        }

        /// <summary>
        /// 表示
        /// </summary>
        public override void Open()
        {
            if (showing)
            {
                return;
            }

            // Name and face are refreshed on every open, so selectBattleChara must be set before
            // Open is called.
            m_txtCharacterName.text = m_battleWindow.selectBattleChara.charaStatus.name;
            m_battleWindow.SetFaceSprite(m_imgCharacterFace, m_battleWindow.selectBattleChara.charaStatus.characterId);

            // SelectCommand, InputMoney and EscapeMode leave m_txtActionName untouched. Close does
            // not clear it either, so the label keeps the text set on an earlier open.
            switch (m_battleWindow.nowUiState)
            {
                case UiBattleWindow.BattleUiState.SelectCommand:
                    {
                        break;
                    }
                case UiBattleWindow.BattleUiState.SelectSkill:
                    {
                        m_txtActionName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0002");
                        break;
                    }
                case UiBattleWindow.BattleUiState.SelectItem:
                    {
                        m_txtActionName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0003");
                        break;
                    }
                case UiBattleWindow.BattleUiState.InputMoney:
                    {
                        break;
                    }
                case UiBattleWindow.BattleUiState.SelectTarget:
                    {
                        // During target selection the label depends on the chosen action: fixed
                        // text for a plain attack, the selected skill's base name, the selected
                        // item's name, or a label derived from the original command.
                        if (m_battleWindow.selectedActionType == BattleActionType.Attack)
                        {
                            m_txtActionName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0001");
                        }
                        else if (m_battleWindow.selectedActionType == BattleActionType.Skill)
                        {
                            m_txtActionName.text = m_battleWindow.selectedSpritnite.baseSkillName;
                        }
                        else if (m_battleWindow.selectedActionType == BattleActionType.Item)
                        {
                            m_txtActionName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(m_battleWindow.selectedItemId);
                        }
                        else if (m_battleWindow.selectedActionType == BattleActionType.Original)
                        {
                            if (m_battleWindow.selectedOriginalCommand == OriginalCommand.Original02)
                            {
                                // カウンター
                                OriginalCommand02ActionParam originalCommand02ActionParam = m_battleWindow.originalCommandWindow.originalCommandActionParam as OriginalCommand02ActionParam;
                                // The param is cast with as, so any other param type leaves the
                                // label unchanged.
                                if (originalCommand02ActionParam != null)
                                {
                                    m_txtActionName.text = BattleCommon.GetOriginalCommandSkillName(originalCommand02ActionParam.m_reactionSkillId);
                                }
                            }
                            else if (m_battleWindow.selectedOriginalCommand == OriginalCommand.Original04 &&
                                     m_battleWindow.selectBattleChara.IsBuffType(Buff.EnchantAttack))
                            {
                                // エンチャント斬り
                                String buffIconId;
                                String buffType;
                                String buffEffectValue;
                                // The label is set only when GetBuffParamEnchant reports success,
                                // and buffIconId is then used as the skill ID for the name lookup.
                                if (m_battleWindow.selectBattleChara.charaStatus.GetBuffParamEnchant(
                                    out buffIconId, out buffType, out buffEffectValue))
                                {
                                    m_txtActionName.text = BattleCommon.GetOriginalCommandSkillName(buffIconId);
                                }
                            }
                            else if (m_battleWindow.selectedOriginalCommand == OriginalCommand.Original03 &&
                                     !m_battleWindow.selectBattleChara.IsBuffType(Buff.PowerUp) ||
                                     m_battleWindow.selectedOriginalCommand == OriginalCommand.Original05 ||
                                     m_battleWindow.selectedOriginalCommand == OriginalCommand.Original08) 
                            {
                                // Because && binds tighter than ||, this branch runs for
                                // Original03 without the PowerUp buff, or for Original05 or
                                // Original08 whatever the buffs. Original03 with PowerUp instead
                                // goes to the fallback below.
                                m_txtActionName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(UiCommon.TEXT_KEY_ORIGINAL_COMMAND_DIC[m_battleWindow.selectedOriginalCommand]);
                            }
                            else
                            {
                                // Any other original command is named from selectedSkillId.
                                m_txtActionName.text = BattleCommon.GetOriginalCommandSkillName(m_battleWindow.selectedSkillId);
                            }
                        }
                        break;
                    }
                case UiBattleWindow.BattleUiState.OriginalCommand:
                    {
                        // オリジナルコマンド
                        m_txtActionName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(UiCommon.TEXT_KEY_ORIGINAL_COMMAND_DIC[m_battleWindow.selectedOriginalCommand]);
                        break;
                    }
                case UiBattleWindow.BattleUiState.EscapeMode:
                    {
                        break;
                    }
                case UiBattleWindow.BattleUiState.MemberChange:
                    {
                        // メンバーチェンジ
                        m_txtActionName.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0101");
                        break;
                    }
            }
            
            // The window is activated only after all of its text has been set.
            SetActive(true);
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public override void Close()
        {
            if (showing == false)
            {
                return;
            }

            // Only the name and face are cleared here; the action label keeps its text.
            m_txtCharacterName.text = null;
            m_imgCharacterFace.sprite = null;

            SetActive(false);
        }

        /// <summary>
        /// メインゲームのUpdate処理
        /// </summary>
        public override void UpdateBattleLoop()
        {
            // Apart from this active check, the window does no work per tick.
            if (showing == false)
            {
                return;
            }
        }
    }
}
