/*
 * Command menu for the selected battle character. It shows the character's name and face,
 * refreshes every command button each frame, links cursor navigation between selectable buttons,
 * and picks which button holds the cursor. UpdateBattleLoop opens or closes the window from
 * UiBattleWindow's state, then runs each button's UpdateCommand and rewires the up/down links. It
 * chooses the cursor from per-character memory, then the button remembered at the last Close, then
 * a default priority. Every button's click goes to OnBtnCommandClicked, which repeats the
 * usability checks and forwards the action type to the battle window only when they pass.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiBattleCommandWindow : UiBattleBaseWindow
    {
        #region Variables
        [Header("UiBattleCommandWindow")]
        [SerializeField]
        private Text m_txtCharacterName = null;

        [SerializeField]
        private Image m_imgCharacterFace = null;

        /// <summary>
        /// Ordered top to bottom; this order drives up/down linking, cursor restore and default
        /// selection. The member and machinery change buttons are separate fields, so they get no
        /// cursor links here and are reached through their key bindings.
        /// </summary>
        [SerializeField]
        private System.Collections.Generic.List<UiBattleCommandController> m_btnCommandList = null;

        [SerializeField]
        private UiBattleCommandController m_btnMemberChange = null;

        [SerializeField]
        private UiBattleCommandController m_btnMachineryChange = null;

        /// <summary>
        /// Character id the cursor was last positioned for. A different selected character triggers
        /// a fresh cursor choice.
        /// </summary>
        private string m_lastSelectBattleCharaId = null;
        /// <summary>
        /// Button that held the cursor when the window last closed, restored when nothing is
        /// selected on reopen.
        /// </summary>
        private UiBattleCommandController m_lastSelectedCommand = null;
        #endregion Variables

        #region Properties
        public override bool showing
        {
            get
            {
                return gameObject.activeSelf;
            }
        }
        #endregion Properties

        #region Override UiBaseWindow
        /// <summary>
        /// Triangle and L1 click the member and machinery buttons directly. All buttons, including
        /// those two, share one click handler.
        /// </summary>
        public override void PreInitialize()
        {
            AddInputToClickUi(KeyConfig.Triangle, m_btnMemberChange);
            AddInputToClickUi(KeyConfig.L1, m_btnMachineryChange);

            for (int i = 0; i < m_btnCommandList.Count; i++)
            {
                AddClickUiAction(m_btnCommandList[i], OnBtnCommandClicked);
            }
            AddClickUiAction(m_btnMemberChange, OnBtnCommandClicked);
            AddClickUiAction(m_btnMachineryChange, OnBtnCommandClicked);
        }
        public override void Initialize()
        {
            // Called explicitly so m_battleWindow is cached even if Unity has not run Awake yet;
            // the base guard makes repeat calls harmless. The window then starts hidden.
            Awake();

            Close();
        }

        public override void Uninitialize()
        {
            // Clearing both cursor memories makes the next cursor choice start fresh. Selecting
            // m_defaultSelectUi before Close means that, if the window was open, Close stores that
            // button as the one to restore (when it is a command controller).
            m_lastSelectBattleCharaId = null;
            m_lastSelectedCommand = null;

            SetSelectUi(m_defaultSelectUi, false);
            Close();
        }

        public override void Open()
        {
            if (showing == true)
            {
                return;
            }

            // 表示
            SetActive(true);
        }

        public override void Close()
        {
            if (showing == false)
            {
                return;
            }
            // 非表示
            SetActive(false);

            // The selection is stored before it is cleared. A selection that is not a
            // UiBattleCommandController becomes null through the as cast.
            m_lastSelectedCommand = selectingUi != null ? selectingUi as UiBattleCommandController : null;

            SetSelectUi(null, false);
            for (int i = 0; i < m_btnCommandList.Count; i++)
            {
                m_btnCommandList[i].UpdateGoSelectUi();
            }

            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
        }

        public override void UpdateBattleLoop()
        {
            // Closes when the UI is not in command selection, there is no active selected
            // character, or a member change is running. Only a missing or inactive character
            // clears the stored id, so returning to the same character keeps its current cursor.
            if (m_battleWindow.nowUiState != UiBattleWindow.BattleUiState.SelectCommand
                || m_battleWindow.selectBattleChara == null || m_battleWindow.selectBattleChara.isActive == false
                || SingletonMonoBehaviour<BattleManager>.instance.isMemberChanging == true)
            {
                // 選択中のキャラなし
                Close();

                if (m_battleWindow.selectBattleChara == null || m_battleWindow.selectBattleChara.isActive == false)
                {
                    m_lastSelectBattleCharaId = null;
                }

                return;
            }

            Open();

            if (m_txtCharacterName.text != m_battleWindow.selectBattleChara.charaStatus.name)
            {
                m_txtCharacterName.text = m_battleWindow.selectBattleChara.charaStatus.name;
            }
            m_battleWindow.SetFaceSprite(m_imgCharacterFace, m_battleWindow.selectBattleChara.charaStatus.characterId, false);

            for (int i = 0; i < m_btnCommandList.Count; i++)
            {
                // Buttons are refreshed before the links are rebuilt, so canSelect reflects this
                // frame's state.
                m_btnCommandList[i].UpdateCommand(m_battleWindow.selectBattleChara, m_battleWindow.selectedOriginalCommand);
            }
            m_btnMemberChange.UpdateCommand(m_battleWindow.selectBattleChara, m_battleWindow.selectedOriginalCommand);
            m_btnMachineryChange.UpdateCommand(m_battleWindow.selectBattleChara, m_battleWindow.selectedOriginalCommand);

            // 上下の対象をつなげる
            for (int i = 0; i < m_btnCommandList.Count; i++)
            {
                // The predicate admits only neighbours whose canSelect is true, for example
                // excluding an Original button set to DisableSelect.
                m_btnCommandList[i].m_upUi = m_btnCommandList.GetPrevActiveComponent(i, true, x => x.canSelect);
                m_btnCommandList[i].m_downUi = m_btnCommandList.GetNextActiveComponent(i, true, x => x.canSelect);
            }

            // The cursor is re-chosen only when the character changes. If saveBattleCursor is
            // Command or All, it selects the first active, selectable button matching that
            // character's last chosen action. Otherwise, or when none matches, it falls back to
            // SelectDefaultCommand.
            if (m_lastSelectBattleCharaId != m_battleWindow.selectBattleChara.charaStatus.characterId)
            {
                m_lastSelectBattleCharaId = m_battleWindow.selectBattleChara.charaStatus.characterId;

                if (SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == ExcelDefine.BattleCursor.Command
                    || SingletonMonoBehaviour<BattleManager>.instance.saveBattleCursor == ExcelDefine.BattleCursor.All)
                {
                    // 今回選択キャラのコマンドカーソル記憶を読み込んで復元
                    BattleActionType commandActionType = SingletonMonoBehaviour<BattleManager>.instance.GetPlayerLastSelectCommandAction(m_lastSelectBattleCharaId);

                    // 保存中のコマンドを対象にする
                    int index = m_btnCommandList.FindIndex(x => x.gameObject.activeSelf == true && x.canSelect == true && x.actionType == commandActionType);
                    if (index >= 0)
                    {
                        SetSelectUi(m_btnCommandList[index], false);
                    }
                    else
                    {
                        SelectDefaultCommand();
                    }
                }
                else
                {
                    SelectDefaultCommand();
                }
            }

            // Only applies when nothing is selected, and only if the remembered button is still
            // active and selectable.
            if (selectingUi == null && m_lastSelectedCommand != null && m_lastSelectedCommand.gameObject.activeSelf == true && m_lastSelectedCommand.canSelect == true)
            {
                // 前回カーソル対象を再選択
                SetSelectUi(m_lastSelectedCommand, false);
            }

            // Final guard that the cursor sits on an active, selectable button. If no button
            // qualifies, SelectDefaultCommand selects nothing and the selection stays as it was.
            if (selectingUi == null || selectingUi.gameObject.activeSelf == false || selectingUi.canSelect == false)
            {
                // デフォルトカーソル対象
                SelectDefaultCommand();
            }
        }
        #endregion Override UiBaseWindow

        #region Private
        /// <summary>
        /// Priority in list order: first the first active, selectable Attack or Original button,
        /// then the first such Skill button, then the first active, selectable button of any type.
        /// Example: for a machinery character Attack is hidden, so an enabled Original wins. If
        /// Original is set to DisableSelect, Skill is chosen next.
        /// </summary>
        private void SelectDefaultCommand()
        {
            // アクション優先フォーカス
            for (int i = 0; i < m_btnCommandList.Count; i++)
            {
                if (m_btnCommandList[i].gameObject.activeSelf == true && m_btnCommandList[i].canSelect == true)
                {
                    if (m_btnCommandList[i].actionType == BattleActionType.Attack || m_btnCommandList[i].actionType == BattleActionType.Original)
                    {
                        SetSelectUi(m_btnCommandList[i], false);
                        return;
                    }
                }
            }
            for (int i = 0; i < m_btnCommandList.Count; i++)
            {
                if (m_btnCommandList[i].gameObject.activeSelf == true && m_btnCommandList[i].canSelect == true && m_btnCommandList[i].actionType == BattleActionType.Skill)
                {
                    SetSelectUi(m_btnCommandList[i], false);
                    return;
                }
            }
            // なければ一番上
            int index = m_btnCommandList.FindIndex(x => x.gameObject.activeSelf == true && x.canSelect == true);
            if (index >= 0)
            {
                // カーソル登録
                SetSelectUi(m_btnCommandList[index], false);
            }
        }

        /// <summary>
        /// Greyed buttons stay clickable, so blocked Attack, Skill and Item clicks show a system
        /// message and stop here. Original, Machinery and Member call their BattleCommon checks
        /// with a true flag and simply return when the check fails. A non-command click or no
        /// selected character is ignored.
        /// </summary>
        private void OnBtnCommandClicked(UiSelectableController clickedUi)
        {
            var clickedCommandUi = clickedUi as UiBattleCommandController;
            if (clickedCommandUi == null || m_battleWindow.selectBattleChara == null)
            {
                return;
            }

            switch (clickedCommandUi.actionType)
            {
            case BattleActionType.Attack:

                if (m_battleWindow.selectBattleChara.IsDebuffDisableAction(ExcelDefine.DebuffDisableAction.NormalAttack) == true)
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0310");
                    return;
                }
                break;

            case BattleActionType.Skill:

                if (m_battleWindow.selectBattleChara.charaStatus.commandSpritniteList.IsNullOrEmpty() == true)
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0303");
                    return;
                }
                if (m_battleWindow.selectBattleChara.IsDebuffDisableAction(ExcelDefine.DebuffDisableAction.AllSkill) == true)
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0304");
                    return;
                }
                break;

            case BattleActionType.Item:

                if (SingletonMonoBehaviour<BattleManager>.instance.battleItemList.IsNullOrEmpty() == true)
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0305");
                    return;
                }
                if (m_battleWindow.selectBattleChara.IsDebuffDisableAction(ExcelDefine.DebuffDisableAction.Item) == true)
                {
                    SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.ShowSystemMessageFromKey("BTL0306");
                    return;
                }
                break;

            case BattleActionType.Original:

                // An EnchantAttack buff bypasses the usability check, matching the controller,
                // which enables the button in that case.
                if (m_battleWindow.selectBattleChara.IsBuffType(ExcelDefine.Buff.EnchantAttack) == false
                    && BattleCommon.CheckOriginalCommandUsable(m_battleWindow.selectBattleChara, true) == false)
                {
                    return;
                }
                break;

            case BattleActionType.Machinery:

                if (BattleCommon.CheckMachineryChangeUsable(m_battleWindow.selectBattleChara, true) == false)
                {
                    return;
                }
                break;

            case BattleActionType.Member:

                if (BattleCommon.CheckMemberChangeUsable(m_battleWindow.selectBattleChara, null, true) == false)
                {
                    return;
                }
                break;
            }

            // Every accepted command except Attack plays a sound effect before the action is
            // forwarded.
            if (clickedCommandUi.actionType != BattleActionType.Attack)
            {
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
            }

            m_battleWindow.OnBtnCommandClicked(clickedCommandUi.actionType);
        }
        #endregion Private
    }
}
