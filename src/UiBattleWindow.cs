/*
 * Drives the battle screen's player UI by owning its child windows and moving them through a stack
 * of BattleUiState values. ChangeBattleUiState pushes a state, ReturnBattleUiState pops one, and
 * UpdateBattleUiState opens or closes children and sets the BattleManager's wait or active mode
 * for whichever state is on top. Initialize wires the buttons and pre-initializes the children,
 * and then Open and Close bracket each battle. UpdateBattleLoop, called every battle frame,
 * forwards updates to each child and runs the shared checks for escape movement, setsuna input,
 * button help and effect skipping. The command and target callbacks turn the player's selections
 * into BattleCharacter action calls.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// Button wiring goes through the inherited AddInputToClickUi and AddClickUiAction, and Update
	/// calls base.Update before its own escape-button check.
	/// </summary>
	public class UiBattleWindow : UiBaseWindow
	{
		/// <summary>
		/// These Inspector references are dereferenced without null checks in Initialize, Open,
		/// Close and UpdateBattleLoop, so each one must be assigned on the prefab.
		/// </summary>
		[SerializeField, Header("UiBattleWindow")]	// パラメータ.
		private UiBattleStatusWindow m_statusWindow;
		[SerializeField]	// パラメータ.
		private UiBattleCommandWindow m_commandWindow;
		[SerializeField]	// パラメータ.
		private UiBattleScrollSelectWindow m_scrollSelectWindow;
		[SerializeField]	// パラメータ.
		private UiBattleOriginalCommandWindow m_originalCommandWindow;
		[SerializeField]	// パラメータ.
		private UiBattleListInformationWindow m_listInfoWindow;
		[SerializeField]	// パラメータ.
		private UiBattleMoneyInputWindow m_moneyInputWindow;
		[SerializeField]	// パラメータ.
		private UiBattleTargetCursorWindow m_targetCursorWindow;
		[SerializeField]	// パラメータ.
		private UiBattleEscapeModeWindow m_escapeModeWindow;
		[SerializeField]	// パラメータ.
		private UiBattleMemberChangeWindow m_memberChangeWindow;
		[SerializeField]	// パラメータ.
		private UiBattleActionInfoWindow m_actionInfoWindow;
		[SerializeField]	// パラメータ.
		private UiBattleActionEffectWindow m_actionEffectWindow;
		[SerializeField]	// パラメータ.
		private UiBattlePopupTextWindow m_popupTextWindow;
		[SerializeField]	// パラメータ.
		private UiBattleSkillNameWindow m_skillNameWindow;
		[SerializeField]	// パラメータ.
		private UiSelectableController m_btnPause;
		[SerializeField]	// パラメータ.
		private UiSelectableController m_btnEscape;
		/// <summary>
		/// Only the active state of this mask's GameObject is used. It is shown by
		/// StartSetsunaInput and hidden again by InitializeSetsunaInput.
		/// </summary>
		[SerializeField]	// パラメータ.
		private RectTransform m_rectTransSetsunaMask;
		/// <summary>
		/// Kept in step with BattleManager.isBattleEffectSkipCore by InitializeBattleEffectSkip and
		/// UpdateBattleEffectSkip.
		/// </summary>
		[SerializeField]	// パラメータ.
		private GameObject m_goBattleEffectSkipIcon;
		/// <summary>
		/// Initialize and Open clear and hide this text, and nothing in this class shows it again.
		/// </summary>
		[SerializeField]	// パラメータ.
		private Text m_txtEnemyGroupName;

		/// <summary>
		/// Stored by StartSetsunaInput, invoked at most once by FinishSetsunaInput, then dropped
		/// when InitializeSetsunaInput nulls it.
		/// </summary>
		private System.Action m_setsunaSuccessCallback;	// 刹那入力成功時コールバック.
		private System.Action m_setsunaFailedCallback;	// 刹那入力失敗時コールバック.
		/// <summary>
		/// Accumulates GameManager.deltaTime once per battle loop while a setsuna window is open,
		/// and is compared against globalBattleData.m_setsunaInputTime.
		/// </summary>
		private float m_setsunaInputTimeCount;	// 刹那入力受付時間.
		/// <summary>
		/// Set to Time.time on every KeyConfig.Square press, including presses made while no
		/// setsuna window is open.
		/// </summary>
		private float m_setsunalastInputTime;	// 最後にRボタンを入力した時間.
		/// <summary>
		/// Only a counted Square press during an open window sets this. FinishSetsunaInput reads it
		/// once to choose between the two callbacks.
		/// </summary>
		private bool m_setsunaInputSuccess;	// 刹那入力成功したか.
		/// <summary>
		/// The top entry is the current state. After InitializeBattleUiState the bottom entry is
		/// None, and ReturnBattleUiState never pops it. Example: [None, SelectCommand, SelectSkill,
		/// SelectTarget] returns to SelectSkill on one pop.
		/// </summary>
		private List<BattleUiState> m_battleUiStateStack = new List<BattleUiState>();	// バトル画面状態リスト.
		/// <summary>
		/// A reused buffer that UpdateButtonHelp clears and refills each loop instead of allocating
		/// a new list.
		/// </summary>
		private List<UiButtonHelpWindow.HelpType> m_buttonHelpType = new List<UiButtonHelpWindow.HelpType>(16);	// ボタンヘルプ種類リスト.

		/// <summary>
		/// Reflects this GameObject's own active flag, not whether its parents are active.
		/// </summary>
		public override bool showing { get { return gameObject.activeSelf; } }	// 表示しているか.
		public bool showingPopupText { get { return m_popupTextWindow.showing; } }	// ポップ文章を表示中か.
		public bool showingSkillName { get { return m_skillNameWindow.showing; } }	// 技名を表示中か.
		public string nowShowingSkillName { get { return m_skillNameWindow.nowShowingName; } }	// 現在表示している技名.
		public bool showingActionEffectText { get { return m_actionEffectWindow.showing; } }	// アクションエフェクト文章を表示中か.
		/// <summary>
		/// Reflects only the popup text child's flag, which is taken as a proxy for the whole
		/// window.
		/// </summary>
		public bool initialized { get { return m_popupTextWindow.initialized; } }	// 初期化済みか.
		/// <summary>
		/// Falls back to None when the stack is empty. That can only happen before
		/// InitializeBattleUiState first runs, because Initialize seeds the stack with None.
		/// </summary>
		public BattleUiState nowUiState { get { return m_battleUiStateStack.Count < 1 ? BattleUiState.None : m_battleUiStateStack[m_battleUiStateStack.Count - 1]; } }	// 現在のUI状態.
		/// <summary>
		/// A linear scan over BattleManager.battleCharaList that returns true at the first non-null
		/// character whose enableFreeRun is set.
		/// </summary>
		public bool existEscapableChara { get { var charaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList; for (int i = 0; i < charaList.Count; ++i) { if (charaList[i] != null && charaList[i].enableFreeRun){ return true;}} return false; } }	// 逃走可能なキャラがいるか.
		public BattleCharacter escapeBattleChara { get { return m_escapeModeWindow.escapeBattleChara; } }	// 逃走キャラ.
		public BattleCharacter selectBattleChara { get { return m_statusWindow.selectBattleChara; } }	// 選択し戦闘キャラ.
		public List<BattleCharacter> targetBattleCharaList { get { return m_targetCursorWindow.selectCharaList; } }	// 選択した対象キャラリスト.
		public bool disableTargetSelect { get { return m_targetCursorWindow.disableTargetSelect; } }	// 対象の選択が無効か.
		public BattleSpritniteParameter selectingSpritnite { get { return m_scrollSelectWindow.selectingSpritnite; } }	// 選択中のスクリプト.
		public Item selectingItem { get { return m_scrollSelectWindow.selectingItem; } }	// 選択中のアイテム.
		public BattleSpritniteParameter selectedSpritnite { get { return m_scrollSelectWindow.selectedSpritnite; } }	// 選択したスクリプト.
		/// <summary>
		/// Set from outside this class and cleared when the state returns to SelectCommand. A
		/// non-null value makes isItemToAll true and is passed to SetActionItemPlayer.
		/// </summary>
		public BattleSpritniteParameter useItemSpritnite { get; set; }	// アイテム使用時のスクリプト.
		public Item selectedItem { get { return m_scrollSelectWindow.selectedItem; } }	// 選択したアイテム.
		/// <summary>
		/// Cleared on return to SelectCommand. While it is true, confirming an item target goes
		/// through SetOriginalCommandPlayer instead of SetActionItemPlayer.
		/// </summary>
		public bool isOriginalCommandItemUseSkill { get; set; }	// オリジナルコマンドでのアイテム検索のスキルか.
		/// <summary>
		/// Derived fresh on each read from selectedActionType and the child windows' current picks.
		/// The SelectTarget state passes it to GetSkillData and pops back if no data is returned.
		/// </summary>
		public string selectedSkillId // 選択したスキルID.
		{
			get
			{
				switch (selectedActionType)
				{
				case BattleActionType.Attack:
					// The basic attack uses the selected character's own attack skill id. Every
					// case yields null when its source selection is missing.
					return selectBattleChara == null ? null : selectBattleChara.charaStatus.attackSkillId;
				case BattleActionType.Skill:
					return selectedSpritnite == null ? null : selectedSpritnite.baseSkillId;
				case BattleActionType.Item:
					// An item maps to a skill through BattleCommon.GetItemSkillId applied to its
					// item id.
					return selectedItem == null ? null : BattleCommon.GetItemSkillId(selectedItem.itemId);
				case BattleActionType.Original:
					switch (selectedOriginalCommand)
					{
					case OriginalCommand.Original01:
						return m_originalCommandWindow.originalCommand01Window.selectLinkSkillId;
					case OriginalCommand.Original02:
						return m_originalCommandWindow.originalCommand02Window.selectStandbySkillId;
					case OriginalCommand.Original03:
						return m_originalCommandWindow.originalCommand03Window.selectPowerUpSkillId;
					case OriginalCommand.Original04:
						// While the EnchantAttack buff is active, the element id stored in the
						// buff parameters is returned instead of the window's selection, and the
						// skill id and time outputs are discarded.
						if (selectBattleChara.IsBuffType(ExcelDefine.Buff.EnchantAttack))
						{// バフ中の場合.
							string skillId, elementId, time;
							selectBattleChara.charaStatus.GetBuffParamEnchant(out skillId, out elementId, out time);
							return elementId;
						}
						return m_originalCommandWindow.originalCommand04Window.selectEnchantSkillId;
					case OriginalCommand.Original06:
						return m_originalCommandWindow.originalCommand06Window.selectEatSkillId;
					case OriginalCommand.Original07:
						return m_originalCommandWindow.originalCommand07Window.selectSlotSkillId;
					}
					// Original commands with no case here, such as Original05 and Original08, fall
					// through to null. SelectTarget opens those two without looking up skill data.
					break;
				}
				return null;
			}
		}
		public string selectedItemId { get { return selectedItem == null ? null : selectedItem.itemId; } }	// 選択したアイテムID.
		/// <summary>
		/// Set only when entering SelectTarget, and reset to null on entering SelectCommand,
		/// SelectSkill, SelectItem or OriginalCommand.
		/// </summary>
		public MstSkillData.Param selectedSkillData { get; private set; }	// 選択したスキルデータ.
		public int inputMoney { get { return m_moneyInputWindow.inputMoney; } }	// 投げるガルド.
		public bool isItemToAll { get { return useItemSpritnite != null || isOriginalCommandItemUseSkill; } }	// 全体アイテム.
		/// <summary>
		/// Written by OnBtnCommandClicked. A Skill press made under the PowerUp buff is rewritten
		/// to Original before any state change.
		/// </summary>
		public BattleActionType selectedActionType	// 選択したコマンド.
		{
			get;
			private set;
		}
		/// <summary>
		/// Read from the selected character's status on every access, so it follows whichever
		/// character is currently selected.
		/// </summary>
		public OriginalCommand selectedOriginalCommand { get { return selectBattleChara == null ? OriginalCommand.None : selectBattleChara.charaStatus.originalCommand; } }	// 選択したオリジナルコマンド.
		public UiBattleOriginalCommandWindow originalCommandWindow { get { return m_originalCommandWindow; } }	// オリジナルコマンドウィンドウ.
		public bool isSetsunaInput { get; private set; }	// 刹那入力中か？.
		/// <summary>
		/// All three conditions must hold: no action is running or stacked, the top state is
		/// SelectCommand, and at least one character can run freely.
		/// </summary>
		private bool isPossibleEscapeBtn	// 逃走ボタンが押せる状態か.
		{
			get
			{
				if (SingletonMonoBehaviour<BattleManager>.instance.isActioningOrStacking
					|| nowUiState != BattleUiState.SelectCommand
					|| !existEscapableChara)
				{
					return false;
				}
				return true;
			}
		}
		public bool isEscapePhysicalButton { get; private set; }	// 逃走の物理ボタンで入力したか.



		/// <summary>
		/// Runs every Unity frame, separately from UpdateBattleLoop, so the escape button's
		/// clickability is refreshed even when the battle loop is not driving this window.
		/// </summary>
		protected override void Update()
		{
			base.Update();

			UpdateBtnEnableState();
		}
		private void UpdateBtnEnableState()
		{
			if (isPossibleEscapeBtn)
			{
				m_btnEscape.EnableClick();
				// A press or key repeat of R1 is routed through OnBtnEscapeClicked with a null
				// sender, which that method records as physical-button input.
				if (SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.R1) || SingletonMonoBehaviour<GameManager>.instance.IsRepeatButton(KeyConfig.R1))
					OnBtnEscapeClicked(null);
			}
			else
			{
				m_btnEscape.DisableClick();
			}
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize()
		{
			// Both buttons are activated here, and the Start key is mapped to the pause button as
			// a click.
			m_btnPause.gameObject.SetActive(true);
			m_btnEscape.gameObject.SetActive(true);
			// ボタン操作追加.
			AddInputToClickUi(KeyConfig.Start, m_btnPause);

			AddClickUiAction(m_btnPause, OnBtnPauseClicked);
			AddClickUiAction(m_btnEscape, OnBtnEscapeClicked);
			
			m_txtEnemyGroupName.text = null;
			m_txtEnemyGroupName.gameObject.SetActive(false);

			// Before any child is pre-initialized, the stack is reduced to just None.
			InitializeBattleUiState();
			m_statusWindow.PreInitialize();
			m_commandWindow.PreInitialize();
			m_scrollSelectWindow.PreInitialize();
			m_originalCommandWindow.PreInitialize();
			m_listInfoWindow.PreInitialize();
			m_moneyInputWindow.PreInitialize();
			m_targetCursorWindow.PreInitialize();
			m_escapeModeWindow.PreInitialize();
			m_memberChangeWindow.PreInitialize();
			m_actionInfoWindow.PreInitialize();
			m_actionEffectWindow.PreInitialize();
			m_popupTextWindow.PreInitialize();
			m_skillNameWindow.PreInitialize();
			InitializeSetsunaInput();
			InitializeBattleEffectSkip();

			// The window ends hidden. Open is what shows it and starts the SelectCommand state.
			SetActive(false);
		}

		/// <summary>
		/// ウィンドウを開く.
		/// </summary>
		public void Open()
		{
			// The window is activated and every child initialized before SelectCommand is pushed.
			// This order matters because the SelectCommand handler calls Close and ClearLastSelect
			// on those children.
			SetActive(true);

			m_txtEnemyGroupName.text = null;
			m_txtEnemyGroupName.gameObject.SetActive(false);
			
			m_statusWindow.Initialize();
			m_commandWindow.Initialize();
			m_scrollSelectWindow.Initialize();
			m_originalCommandWindow.Initialize();
			m_listInfoWindow.Initialize();
			m_moneyInputWindow.Initialize();
			m_targetCursorWindow.Initialize();
			m_escapeModeWindow.Initialize();
			m_memberChangeWindow.Initialize();
			m_actionInfoWindow.Initialize();
			m_actionEffectWindow.Initialize();
			m_popupTextWindow.Initialize();
			m_skillNameWindow.Initialize();
			InitializeSetsunaInput();
			InitializeBattleEffectSkip();

			ChangeBattleUiState(BattleUiState.SelectCommand);
		}

		/// <summary>
		/// ウィンドウを閉じる.
		/// </summary>
		public void Close()
		{
			// Children are uninitialized and the stack is reset to None. The shared button help
			// window is closed as well, because UpdateButtonHelp reopens it on every battle loop.
			SetActive(false);

			m_statusWindow.Uninitialize();
			m_commandWindow.Uninitialize();
			m_scrollSelectWindow.Uninitialize();
			m_originalCommandWindow.Uninitialize();
			m_listInfoWindow.Uninitialize();
			m_moneyInputWindow.Uninitialize();
			m_targetCursorWindow.Uninitialize();
			m_escapeModeWindow.Uninitialize();
			m_memberChangeWindow.Uninitialize();
			m_actionInfoWindow.Uninitialize();
			m_actionEffectWindow.Uninitialize();
			m_popupTextWindow.Uninitialize();
			m_skillNameWindow.Uninitialize();
			InitializeBattleUiState();

			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
		}

		/// <summary>
		/// バトル更新処理.
		/// </summary>
		public void UpdateBattleLoop()
		{
			// Only SelectCommand sets the battle mode every loop: Wait while any player is
			// choosing an action (activePlayerCount > 0), and Active otherwise. The other states
			// set their mode once, on entry, in UpdateBattleUiState.
			if (nowUiState == BattleUiState.SelectCommand)
			{// コマンド選択中.
				if (SingletonMonoBehaviour<BattleManager>.instance.activePlayerCount > 0)
				{// 行動選択中のプレイヤーキャラがいるので、全体を待機して停止する.
					SingletonMonoBehaviour<BattleManager>.instance.ChangeBattleStateWait(ExcelDefine.BattleMode.Wait);
				}
				else
				{// 行動中のプレイヤーキャラがいないので、全体を行動中にして動作させる.
					SingletonMonoBehaviour<BattleManager>.instance.ChangeBattleStateActive();
				}
			}

			// 各コンポーネント更新.
			m_statusWindow.UpdateBattleLoop();
			m_commandWindow.UpdateBattleLoop();
			m_scrollSelectWindow.UpdateBattleLoop();
			m_originalCommandWindow.UpdateBattleLoop();
			m_listInfoWindow.UpdateBattleLoop();
			m_moneyInputWindow.UpdateBattleLoop();
			m_targetCursorWindow.UpdateBattleLoop();
			m_escapeModeWindow.UpdateBattleLoop();
			m_memberChangeWindow.UpdateBattleLoop();
			m_actionInfoWindow.UpdateBattleLoop();
			m_actionEffectWindow.UpdateBattleLoop();
			m_popupTextWindow.UpdateBattleLoop();
			m_skillNameWindow.UpdateBattleLoop();
			UpdateSetsunaInput();

			// バトル共通処理.
			CheckEscapePosition();
			UpdateAnalogStick();
			UpdateEscapeFreeRunInput();
			UpdateButtonHelp();
			UpdateBattleEffectSkip();
		}

		/// <summary>
		/// ポーズボタンが押されたときのコールバック.
		/// </summary>
		private void OnBtnPauseClicked(UiSelectableController clickedUi)
		{
			// Pause opens only when no pause is already active and the battle state is
			// BattleActive or BattleWait.
			if (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause
				|| (SingletonMonoBehaviour<BattleManager>.instance.nowState != BattleState.BattleActive
				&& SingletonMonoBehaviour<BattleManager>.instance.nowState != BattleState.BattleWait))
			{
				return;
			}

			// ポーズを開く.
			SingletonMonoBehaviour<UiManager>.instance.uiBattlePauseWindow.Open();
		}

		/// <summary>
		/// 逃走ボタンが押されたときのコールバック.
		/// </summary>
		private void OnBtnEscapeClicked(UiSelectableController clickedUi)
		{
			// The check is repeated here because this callback is reachable both from a button
			// click and from the R1 path in UpdateBtnEnableState.
			if (!isPossibleEscapeBtn)
				return;

			// EscapeMode is entered when BattleManager.disableEscape is set or when the tutorial
			// check returns false. Otherwise the press has no effect.
			if (SingletonMonoBehaviour<BattleManager>.instance.disableEscape || !SingletonMonoBehaviour<BattleManager>.instance.battleTutorialController.CheckEscapeTutorial())	{ 
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
				// A null sender means the R1 key path, and a non-null sender means the on-screen
				// button.
				isEscapePhysicalButton = clickedUi == null;
				ChangeBattleUiState(BattleUiState.EscapeMode);
			}
		}

		/// <summary>
		/// コマンドボタンがクリックされたときまたは物理ボタンが押されたときのコールバック.
		/// </summary>
		public void OnBtnCommandClicked(BattleActionType actionType)
		{
			// The command is ignored unless a character is selected and the top state is
			// SelectCommand.
			if (selectBattleChara == null
				|| nowUiState != BattleUiState.SelectCommand)
			{
				return;
			}

			// Stored before the switch so that the state handlers and selectedSkillId read the new
			// type.
			selectedActionType = actionType;
			switch (selectedActionType)
			{
			case BattleActionType.Attack:
				ChangeBattleUiState(BattleUiState.SelectTarget);
				break;
			case BattleActionType.Skill:
				// Under the PowerUp buff, the Skill command opens the original command window and
				// the action type becomes Original.
				if (selectBattleChara.IsBuffType(ExcelDefine.Buff.PowerUp))
				{// バフ中の場合.
					selectedActionType = BattleActionType.Original;
					ChangeBattleUiState(BattleUiState.OriginalCommand);
				}
				else
				{// 選択可能.
					ChangeBattleUiState(BattleUiState.SelectSkill);
				}
				break;
			case BattleActionType.Item:
				ChangeBattleUiState(BattleUiState.SelectItem);
				break;
			case BattleActionType.Original:
				// Under the EnchantAttack buff, the original command window is skipped. An
				// OriginalCommand04ActionParam built with null is stored, and target selection
				// opens directly, where selectedSkillId yields the buff's element id.
				if (selectBattleChara.IsBuffType(ExcelDefine.Buff.EnchantAttack))
				{// 中の場合.
					m_originalCommandWindow.originalCommandActionParam = new OriginalCommand04ActionParam(null);
					ChangeBattleUiState(BattleUiState.SelectTarget);
				}
				else
				{
					ChangeBattleUiState(BattleUiState.OriginalCommand);
				}
				break;
			case BattleActionType.Member:
				ChangeBattleUiState(BattleUiState.MemberChange);
				break;
			case BattleActionType.Machinery:
				// Machinery acts at once on the selected character, and the UI state does not
				// change.
				selectBattleChara.SetActionMachineryChangePlayer();
				break;
			}
		}
		
		/// <summary>
		/// 対象選択画面で決定ボタンが押されたときのコールバック.
		/// </summary>
		public void OnBtnSelectTargetSubmitClicked()
		{
			// Nothing happens unless a character is selected, the top state is SelectTarget, and
			// the target cursor has at least one character selected.
			if (selectBattleChara == null
				|| nowUiState != BattleUiState.SelectTarget)
			{
				return;
			}

			var targetCharaList = targetBattleCharaList;
			if (targetCharaList.IsNullOrEmpty())
			{
				return;
			}

			switch (selectedActionType)
			{
			case BattleActionType.Attack:
				selectBattleChara.SetActionAttackPlayer(targetCharaList);
				break;
			case BattleActionType.Skill:
				// The last-used skill id is recorded for this character before the action is
				// issued. Item confirmation does the same for the item id.
				SingletonMonoBehaviour<BattleManager>.instance.SetPlayerLastSelectSkillId(selectBattleChara.charaStatus.characterId, selectedSpritnite.baseSkillId);
				selectBattleChara.SetActionSkillPlayer(selectedSpritnite, targetCharaList);
				break;
			case BattleActionType.Item:
				SingletonMonoBehaviour<BattleManager>.instance.SetPlayerLastSelectItemId(selectBattleChara.charaStatus.characterId, selectedItemId);
				if (isOriginalCommandItemUseSkill)
				{ // 常設VGの全回復または同盟タイプ.
					// Carries both the original command parameters and the item id, so the
					// character runs the original command with that item.
					selectBattleChara.SetOriginalCommandPlayer(m_originalCommandWindow.originalCommandActionParam, targetCharaList, selectedItemId);
				} else { // それ以外.
					selectBattleChara.SetActionItemPlayer(selectedItemId, targetCharaList, useItemSpritnite);
				}
				break;
			case BattleActionType.Original:
				selectBattleChara.SetOriginalCommandPlayer(m_originalCommandWindow.originalCommandActionParam, targetCharaList, null);
				break;
			}
			
			// The last command type is recorded for every action type that reaches this point,
			// including types that have no case in the switch above.
			SingletonMonoBehaviour<BattleManager>.instance.SetPlayerLastSelectCommandAction(selectBattleChara.charaStatus.characterId, selectedActionType);
		}

		/// <summary>
		/// バトル画面状態を初期化する.
		/// </summary>
		public void InitializeBattleUiState()
		{
			// Seeds None as the floor of the stack, so nowUiState has a value and
			// ReturnBattleUiState always keeps one entry.
			m_battleUiStateStack.Clear();
			m_battleUiStateStack.Add(BattleUiState.None);
		}

		/// <summary>
		/// バトル画面状態を戻す.
		/// </summary>
		public void ResetBattleUiState()
		{
			// Discards all history, leaving exactly [None, SelectCommand], and runs the
			// SelectCommand handler.
			InitializeBattleUiState();
			ChangeBattleUiState(BattleUiState.SelectCommand);
		}

		/// <summary>
		/// バトル画面状態を変更する.
		/// </summary>
		public void ChangeBattleUiState(BattleUiState nextState)
		{
			// Pushes without checking for duplicates. Pushing the same state twice therefore takes
			// two returns to leave it.
			m_battleUiStateStack.Add(nextState);
			UpdateBattleUiState();
		}

		/// <summary>
		/// 1つ前のバトル画面状態へ戻す. 
		/// </summary>
		public void ReturnBattleUiState()
		{
			// Pops only while more than one entry remains. On a stack of just [None], it re-runs
			// the None handler, which does nothing.
			if (1 < m_battleUiStateStack.Count)
			{
				m_battleUiStateStack.RemoveAt(m_battleUiStateStack.Count - 1);
			}
			UpdateBattleUiState();
		}

		/// <summary>
		/// バトル画面状態を更新する.
		/// </summary>
		private void UpdateBattleUiState()
		{
			// Only the top state is handled. A state whose preconditions fail calls
			// ReturnBattleUiState, which re-enters this method for the state below. Example:
			// SelectTarget with no skill data pops back to SelectSkill, which reopens the scroll
			// and list windows.
			switch (nowUiState)
			{
			case BattleUiState.None:
				break;

			case BattleUiState.SelectCommand:
				// コマンドウィンドウ.
				m_commandWindow.UpdateBattleLoop();
				m_statusWindow.EnableUpdateEvent();
				m_scrollSelectWindow.Close();
				m_moneyInputWindow.Close();
				m_targetCursorWindow.Close();
				m_originalCommandWindow.Close();
				m_listInfoWindow.Close();
				m_memberChangeWindow.Close();
				m_actionInfoWindow.Close();
				// Returning to command selection clears the children's last picks and the
				// per-action fields, so the next command starts from scratch.
				m_scrollSelectWindow.ClearLastSelect();
				m_originalCommandWindow.ClearLastSelect();
				selectedSkillData = null;
				useItemSpritnite = null;
				isOriginalCommandItemUseSkill = false;
				break;

			case BattleUiState.SelectSkill:
			case BattleUiState.SelectItem:
				// If no character is selected, the state undoes itself by popping back.
				// InputMoney, SelectTarget and OriginalCommand use the same guard.
				if (selectBattleChara == null)
				{
					ReturnBattleUiState();
					break;
				}
				// Choosing a skill or an item switches the battle to SemiActive wait mode.
				SingletonMonoBehaviour<BattleManager>.instance.ChangeBattleStateWait(ExcelDefine.BattleMode.SemiActive);
				m_statusWindow.DisableUpdateEvent();
				m_moneyInputWindow.Close();
				m_targetCursorWindow.Close();
				m_actionInfoWindow.Close();
				m_scrollSelectWindow.Open();
				m_listInfoWindow.Open();
				selectedSkillData = null;
				break;

			case BattleUiState.OriginalCommand:
				if (selectBattleChara == null)
				{
					ReturnBattleUiState();
					break;
				}
				SingletonMonoBehaviour<BattleManager>.instance.ChangeBattleStateWait(ExcelDefine.BattleMode.SemiActive);
				m_statusWindow.DisableUpdateEvent();
				m_scrollSelectWindow.Close();
				m_targetCursorWindow.Close();
				m_actionInfoWindow.Close();
				// The list info window opens for every original command except Original03, and for
				// Original03 too while the PowerUp buff is active.
				if ((selectedOriginalCommand != OriginalCommand.Original03)||(selectBattleChara.IsBuffType(ExcelDefine.Buff.PowerUp)))
				{
					m_listInfoWindow.Open();
				}
				m_originalCommandWindow.Open();
				selectedSkillData = null;
				break;

			case BattleUiState.InputMoney:
				if (selectBattleChara == null)
				{
					ReturnBattleUiState();
					break;
				}
				SingletonMonoBehaviour<BattleManager>.instance.ChangeBattleStateWait(ExcelDefine.BattleMode.SemiActive);
				m_scrollSelectWindow.Close();
				m_listInfoWindow.Close();
				m_targetCursorWindow.Close();
				m_actionInfoWindow.Close();
				m_moneyInputWindow.Open();
				break;

			case BattleUiState.SelectTarget:
				if (selectBattleChara == null)
				{
					ReturnBattleUiState();
					break;
				}
				SingletonMonoBehaviour<BattleManager>.instance.ChangeBattleStateWait(ExcelDefine.BattleMode.SemiActive);
				m_scrollSelectWindow.Close();
				m_moneyInputWindow.Close();
				m_listInfoWindow.Close();
				m_originalCommandWindow.Close();
				m_statusWindow.DisableUpdateEvent();
				// Original05 and Original08 open target selection without a skill data lookup,
				// because selectedSkillId has no case for them.
				if (selectedActionType == BattleActionType.Original &&
					(selectedOriginalCommand == OriginalCommand.Original05 
					|| selectedOriginalCommand == OriginalCommand.Original08))// ヴァイス属性付与とフェクトの場合.
				{
					m_actionInfoWindow.Open();
					m_targetCursorWindow.Open();
				}
				else
				{
					// The lookup uses selectedSkillId, so its result depends on selectedActionType
					// and the current picks in the child windows.
					selectedSkillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData(selectedSkillId);
					if (selectedSkillData != null)
					{
						m_actionInfoWindow.Open();
						m_targetCursorWindow.Open();
					}
					else
					{// 選択したスキルのデータがない.
						// With no skill data, the push of SelectTarget is undone, and the handler
						// for the previous state runs again.
						ReturnBattleUiState();
					}
				}
				break;

			case BattleUiState.EscapeMode:
				// Escape mode puts the battle into active mode rather than a wait mode. The help
				// window closed here is reopened with escape entries by the next UpdateButtonHelp
				// call.
				SingletonMonoBehaviour<BattleManager>.instance.ChangeBattleStateActive();
				m_statusWindow.DisableUpdateEvent();
				m_escapeModeWindow.Open();
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
				break;

			case BattleUiState.MemberChange:
				// Member change opens the action info window alongside the member change window
				// and disables status window update events.
				SingletonMonoBehaviour<BattleManager>.instance.ChangeBattleStateWait(ExcelDefine.BattleMode.SemiActive);
				m_statusWindow.DisableUpdateEvent();
				m_actionInfoWindow.Open();
				m_memberChangeWindow.Open();
				break;
			}
		}

		/// <summary>
		/// クリティカル表示する.
		/// </summary>
		public void ShowCritical()
		{
			m_actionEffectWindow.ShowCritical();
		}

		/// <summary>
		/// 連続ダメージ回数を表示する.
		/// </summary>
		public void ShowHitCount()
		{
			// The hit count is read from globalPoint.nowHitCount when this method is called.
			m_actionEffectWindow.ShowHitCount(SingletonMonoBehaviour<BattleManager>.instance.globalPoint.nowHitCount);
		}

		/// <summary>
		/// 特殊テキストを表示する.
		/// </summary>
		/// <param name="specialText"> 特殊テキスト.</param>
		public void ShowSpecialText(string specialText)
		{
			// A null or empty text is ignored, so the effect window is never asked to show blank
			// text.
			if (specialText.IsNullOrEmpty())
			{
				return;
			}
			m_actionEffectWindow.ShowSpecialText(specialText);
		}

		/// <summary>
		/// ポップアップテキストを表示する.
		/// </summary>
		/// <param name="targetChara"> 対象キャラ.</param>
		/// <param name="intValue"> 表示する整数値.</param>
		/// <param name="textType"> テキスト種類.</param>
		public void ShowPopupText(BattleCharacter targetChara, int intValue, UiBattlePopupTextType textType)
		{
			// Every popup overload anchors the popup at the target's transformStatusTop. This one
			// shows the integer without any filtering.
			m_popupTextWindow.ShowPopupText(targetChara.transformStatusTop, intValue, textType);
		}

		/// <summary>
		/// ポップアップテキストを表示する.
		/// </summary>
		/// <param name="targetChara"> 対象キャラ.</param>
		/// <param name="strValue"> 表示する文字列.</param>
		/// <param name="textType"> テキスト種類.</param>
		public void ShowPopupText(BattleCharacter targetChara, string strValue, UiBattlePopupTextType textType)
		{
			if (!strValue.IsNullOrEmpty())
			{
				m_popupTextWindow.ShowPopupText(targetChara.transformStatusTop, strValue, textType);
			}
		}

		/// <summary>
		/// 無効テキストのポップアップテキストを表示する.
		/// </summary>
		/// <param name="targetChara"> 対象キャラ.</param>
		/// <param name="strValue"> 表示するデバフ名.</param>
		public void ShowPopupTextInvalid(BattleCharacter targetChara, string strValue)
		{
			if (!strValue.IsNullOrEmpty())
			{
				// A static text entry is appended to the debuff name before it is shown as an
				// InvalidDebuff popup.
				strValue += SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0025");
				m_popupTextWindow.ShowPopupText(targetChara.transformStatusTop, strValue, UiBattlePopupTextType.InvalidDebuff);
			}
		}

		/// <summary>
		/// ミス表示のポップアップテキストを表示する.
		/// </summary>
		/// <param name="targetChara"> 対象キャラ.</param>
		public void ShowPopupTextMiss(BattleCharacter targetChara)
		{
			// The miss text is fetched on each call, and unlike the string overloads it is shown
			// without an empty check.
			var strValue = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0010");
			m_popupTextWindow.ShowPopupText(targetChara.transformStatusTop, strValue, UiBattlePopupTextType.Miss);
		}

		/// <summary>
		/// 封印スキル表示のポップアップテキストを表示する.
		/// </summary>
		/// <param name="targetChara"> 対象キャラ.</param>
		/// <param name="sealedSkillId"> 封印したスキルID.</param>
		public void ShowPopupTextSealedSkill(BattleCharacter targetChara, string sealedSkillId)
		{
			// The sealed skill's name is looked up from its id. If no name is found, no popup
			// appears.
			var skillName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(sealedSkillId);
			if (!skillName.IsNullOrEmpty())
			{
				string text = skillName + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("BTL0039");
				m_popupTextWindow.ShowPopupText(targetChara.transformStatusTop, text, UiBattlePopupTextType.SealedSkill);
			}
		}

		/// <summary>
		/// レベルアップ表示のポップアップテキストを表示する.
		/// </summary>
		/// <param name="targetChara"> 対象キャラ.</param>
		public void ShowPopupTextLvUp(BattleCharacter targetChara)
		{
			m_popupTextWindow.ShowPopupLvUp(targetChara.transformStatusTop);
		}

		/// <summary>
		/// 撃破(特殊)の習得を表示するポップアップテキストを表示する.
		/// </summary>
		/// <param name="targetChara"> 対象キャラ.</param>
		public void ShowPopupKillName(BattleCharacter targetChara, ExcelDefine.DropType dropType)
		{
			m_popupTextWindow.ShowPopupKillName(targetChara.transformStatusTop, dropType);
		}

		/// <summary>
		/// スキル名を表示する.
		/// </summary>
		/// <param name="skillName"> スキル名.</param>
		/// <param name="autoClose"> 自動で閉じるか.</param>
		/// <param name="windowType"> タイプ.</param>
		public void ShowSkillName(string skillName, bool autoClose, UiBattleSkillNameWindow.WindowType windowType)
		{
			m_skillNameWindow.Open(skillName, autoClose, windowType);
		}

		/// <summary>
		/// スキル名を非表示にする.
		/// </summary>
		public void HideSkillName()
		{
			m_skillNameWindow.Close();
		}
		/// <summary>
		/// ボス攻撃スキル名を表示する.
		/// </summary>
		/// <param name="skillName">スキル名</param>
		public void ShowSkillNameCrash(string skillName, string crashName, bool autoClose, UiBattleSkillNameWindow.WindowType windowType)
		{
			m_skillNameWindow.OpenCrash(skillName, crashName, autoClose, windowType);
		}

		/// <summary>
		/// 様々なリスト情報表示しているウィンドウを閉じる.
		/// （使えなくして弾く処理などで使います）.
		/// </summary>
		public void CloseListInfoWindow()
		{
			m_listInfoWindow.Close();
		}

		/// <summary>
		/// 刹那入力の初期化.
		/// </summary>
		private void InitializeSetsunaInput()
		{
			// Clears every piece of setsuna state and hides the mask. Initialize, Open and each
			// FinishSetsunaInput call this, so every new window starts with a zero timer and no
			// success.
			m_rectTransSetsunaMask.gameObject.SetActive(false);
			m_setsunaSuccessCallback = null;
			m_setsunaFailedCallback = null;
			m_setsunaInputTimeCount = 0.0f;
			m_setsunalastInputTime = 0.0f;
			m_setsunaInputSuccess = false;
			isSetsunaInput = false;
		}

		/// <summary>
		/// 刹那入力の開始.
		/// </summary>
		/// <param name="userChara"> 使用キャラクタ.</param>
		/// <param name="successCallback"> 入力成功時のコールバック.</param>
		/// <param name="failedCallback"> 入力失敗時のコールバック.</param>
		public void StartSetsunaInput(BattleCharacter userChara, System.Action successCallback, System.Action failedCallback)
		{
			// The timer and success flag are not reset here, so this relies on the preceding
			// InitializeSetsunaInput having cleared them.
			m_setsunaSuccessCallback = successCallback;
			m_setsunaFailedCallback = failedCallback;
			m_rectTransSetsunaMask.gameObject.SetActive(true);
			userChara.PlayEffectData("EFF_COM_000_01");
			SingletonMonoBehaviour<SoundManager>.instance.PlaySe(305);
			isSetsunaInput = true;
		}

		/// <summary>
		/// 刹那入力を終了する.
		/// </summary>
		private void FinishSetsunaInput()
		{
			// Exactly one of the two callbacks runs, chosen by whether a counted press happened.
			// Both are then dropped by the reset.
			if (m_setsunaInputSuccess)
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(306);
				m_setsunaSuccessCallback.Call();
			}
			else
			{
				m_setsunaFailedCallback.Call();
			}
			InitializeSetsunaInput();
		}

		/// <summary>
		/// 刹那入力の更新.
		/// </summary>
		private void UpdateSetsunaInput()
		{
			// The Square press is checked on every battle loop, whether or not a setsuna window is
			// open.
			if (SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.Square))
			{
				if (isSetsunaInput)
				{//チュートリアル刹那チュートリアルの時間制限解除
					// During Tutorial2, while the setsuna tutorial value is below 1, a press does
					// not set success, although the timer below keeps advancing.
					if (SingletonMonoBehaviour<BattleManager>.instance.forceTutorial == BattleForceTutorial.Tutorial2
						&& SingletonMonoBehaviour<GameManager>.instance.GetTutorialValue(EventValue.TUTORIAL_BATTLE_SETSUNA) < 1
						)
					{
						//チュートリアル中
					}
					else
					{
						if (Time.time - m_setsunalastInputTime > 0.3f)
						{
							m_setsunaInputSuccess = true;
						}
						else
						{
							m_setsunaInputSuccess = true;
						}
					}
				}
				// The timestamp is updated for every press, including presses made outside a
				// window.
				m_setsunalastInputTime = Time.time;
			}

			if (isSetsunaInput)
			{
				// The check comes before the increment, so the window closes on the loop after the
				// count reaches the limit. Example: limit 1.0 and deltaTime 0.25 give counts 0,
				// 0.25, 0.5 and 0.75, reach 1.0 after the fourth loop, and finish on the fifth. A
				// press on that fifth loop still counts, because the press check runs first.
				if (m_setsunaInputTimeCount >= SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_setsunaInputTime)
				{
					FinishSetsunaInput();
				}
				else
				{
					m_setsunaInputTimeCount += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
				}
			}
		}

		/// <summary>
		/// アナログスティック表示らの更新.
		/// </summary>
		private void UpdateAnalogStick()
		{
			// The stick is shown only when escape has not succeeded and either EscapeMode has an
			// escape character with nothing acting or stacked, or SelectTarget has a selected
			// character. Every other combination hides it.
			if (SingletonMonoBehaviour<BattleManager>.instance.IsEscapeSuccess()	// 逃走成功.
				|| (nowUiState != BattleUiState.EscapeMode	// 逃走画面.
				&& nowUiState != BattleUiState.SelectTarget)	// 対象選択画面以外.
				|| (nowUiState == BattleUiState.EscapeMode	// 逃走中.
				&& (escapeBattleChara == null	// 逃走しキャラがいない.
				|| SingletonMonoBehaviour<BattleManager>.instance.isActioningOrStacking))	// 行動中かスタック中.
				|| (nowUiState == BattleUiState.SelectTarget	// 対象選択中.
				&& selectBattleChara == null))	// 選択中のキャラがいない.
			{
				SingletonMonoBehaviour<UiManager>.instance.uiAnalogStick.SetActive(false);
			}
			else
			{
				SingletonMonoBehaviour<UiManager>.instance.uiAnalogStick.SetActive(true);
			}
		}

		/// <summary>
		/// 逃走モードの自由移動入力.
		/// </summary>
		private void UpdateEscapeFreeRunInput()
		{
			// If any condition holds, free-run is cleared for every character on each loop until
			// all the conditions clear.
			if (SingletonMonoBehaviour<BattleManager>.instance.disableEscape	// 逃走不可.
				|| SingletonMonoBehaviour<BattleManager>.instance.isTutorial	// チュートリアル中.
				|| SingletonMonoBehaviour<BattleManager>.instance.isActioningOrStacking	// 行動中スタック中.
				|| SingletonMonoBehaviour<BattleManager>.instance.IsEscapeSuccess()	// 逃走成功中.
				|| nowUiState != BattleUiState.EscapeMode	// 逃走ウィンドウを開いていない.
				|| escapeBattleChara == null)	// 逃走キャラがいない.
			{
				DisableEscapeFreeRun();
				return;
			}

			var cachedCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList;
			// Non-players are skipped. The escaping character drives its own free-run with true,
			// and every other player receives false together with the escaping character as a
			// reference.
			for (int i = 0; i < cachedCharaList.Count; ++i)
			{
				if (!cachedCharaList[i].isPlayer)
				{
					continue;
				}

				if (nowUiState == BattleUiState.EscapeMode
					&& cachedCharaList[i] == escapeBattleChara)
				{
					cachedCharaList[i].UpdateEscapeFreeRun(true, null);
				}
				else
				{
					cachedCharaList[i].UpdateEscapeFreeRun(false, escapeBattleChara);
				}
			}
		}

		/// <summary>
		/// 自由移動入力を無効にする.
		/// </summary>
		public void DisableEscapeFreeRun()
		{
			// Clears free-run on every character in battleCharaList, players and non-players
			// alike.
			var cachedCharaList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList;
			for (int i = 0; i < cachedCharaList.Count; ++i)
			{
				cachedCharaList[i].ClearEscapeFreeRun();
			}
		}

		/// <summary>
		/// 逃走自由移動入力で逃げている判定.
		/// </summary>
		private void CheckEscapePosition()
		{
			// When any guard holds, the method returns before escapePositionRunning is touched, so
			// the flag keeps its last value.
			if (SingletonMonoBehaviour<BattleManager>.instance.isTutorial	// チュートリアル中.
				|| SingletonMonoBehaviour<BattleManager>.instance.isActioningOrStacking	// 行動中スタック中.
				|| SingletonMonoBehaviour<BattleManager>.instance.IsEscapeSuccess()	// 逃走成功中.
				|| nowUiState != BattleUiState.EscapeMode	// 逃走ウィンドウを開いていない.
				|| escapeBattleChara == null)	// 逃走キャラがいない.
			{
				return;
			}

			// The flag is reset to false on each qualifying loop and is set back to true only when
			// every check below passes.
			SingletonMonoBehaviour<BattleManager>.instance.escapePositionRunning = false;
			// Only the stick's magnitude matters. The test direction below comes from the
			// character's position relative to the battle center, not from the stick.
			var inputAxis = SingletonMonoBehaviour<UiManager>.instance.GetStickInputDeviceOrVirtual(true);
			if (inputAxis.magnitude <= 0.0f)	// 入力していない.
			{
				return;
			}

			var escapeRunCenter = escapeBattleChara.transform.position;	// 走っている先の仮の位置.
			// Example: with the character at (4,0,0) and the center at the origin, the test point
			// is (4.5,0,0), half a unit farther out from the center.
			escapeRunCenter += (escapeBattleChara.transform.position - SingletonMonoBehaviour<BattleManager>.instance.battleCenterPosition).normalized * 0.5f;
			var resultPosition = escapeRunCenter;
			BattleCommon.ClampBattleRange(ref resultPosition);
			// escapePositionRunning becomes true only if ClampBattleRange moves the test point by
			// more than 0.1 in XZ. If the point moves 0.1 or less, the flag stays false.
			if (OtherExtension.DistanceXZ(escapeRunCenter, resultPosition) <= 0.1f)	// 逃げる方向がステージ外.
			{
				return;
			}

			SingletonMonoBehaviour<BattleManager>.instance.escapePositionRunning = true;
		}

		/// <summary>
		/// ボタンヘルプ表示の更新.
		/// </summary>
		private void UpdateButtonHelp()
		{
			// The list is rebuilt on every loop. The Original07 slot branch must stay ahead of the
			// general OriginalCommand branch, or the slot help would never appear.
			if (nowUiState == BattleUiState.SelectCommand
				&& selectBattleChara != null
				&& selectBattleChara.isActive
				&& !SingletonMonoBehaviour<BattleManager>.instance.isMemberChanging)
			{
				m_buttonHelpType.Clear();
				m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.Pause);
				// The escape entry needs both: escape must not be disabled, and at least one
				// character must be able to run freely.
				if (!SingletonMonoBehaviour<BattleManager>.instance.disableEscape && existEscapableChara)
				{
					m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.EscapeMode);
				}
				// The machinery entry shows getting off when the character is already on a
				// machine, and boarding otherwise.
				if (BattleCommon.CheckMachineryChangeUsable(selectBattleChara,false))
				{// 機械の変更可能.
					if (selectBattleChara.isMachinery)
					{// 降りる.
						m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.GetOffMachine);
					}
					else
					{// 機械に乗る.
						m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.Boarding);
					}
				}
				if (BattleCommon.CheckMemberChangeUsable(selectBattleChara))
				{
					m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.MemberChange);
				}
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(m_buttonHelpType);
			}
			else if (nowUiState == BattleUiState.OriginalCommand
				&& selectedOriginalCommand == OriginalCommand.Original07
				&& m_originalCommandWindow.originalCommand07Window.slotShowing)
			{// オリジナルコマンドのスロット占い.
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.BattleOriginalCommandSlot);
			}
			else if (nowUiState == BattleUiState.SelectSkill
				|| nowUiState == BattleUiState.SelectItem
				|| nowUiState == BattleUiState.OriginalCommand)
			{
				m_buttonHelpType.Clear();
				m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.Pause);
				// The info-switching entry is added only when the list info window reports more
				// than one page of sub info.
				if (m_listInfoWindow.isMultiPageSubInfo)
				{// 複数ページある場合.
					m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.InfoSwitching);
				}
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(m_buttonHelpType);
			}
			else if (nowUiState == BattleUiState.SelectTarget)
			{
				m_buttonHelpType.Clear();
				m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.Pause);
				// If target selection is disabled, the direction-change entry is added. Otherwise
				// the select entry is added only for single-target selection. The move entry is
				// always added.
				if (m_targetCursorWindow.disableTargetSelect)
				{
					m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.CharacterChangeDir);
				}
				else if(m_targetCursorWindow.isSingleSelect)
				{
					m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.CharacterSelect);
				}
				m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.CharacterMove);
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(m_buttonHelpType);
			}
			else if (nowUiState == BattleUiState.EscapeMode)
			{
				m_buttonHelpType.Clear();
				m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.Pause);
				// When escape is disabled, escape mode shows only the pause entry.
				if (!SingletonMonoBehaviour<BattleManager>.instance.disableEscape)
				{
					m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.CancelEscapeMode);
					m_buttonHelpType.Add(UiButtonHelpWindow.HelpType.CharacterMove);
				}
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(m_buttonHelpType);
			}
			else if (nowUiState == BattleUiState.InputMoney)
			{
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.BattleMoneyThrow);
			}
			else
			{
				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.BattleOther);
			}
		}

		/// <summary>
		/// バトルエフェクトスキップの初期化.
		/// </summary>
		private void InitializeBattleEffectSkip()
		{
			// The icon is synced with BattleManager.isBattleEffectSkipCore on Initialize and Open.
			m_goBattleEffectSkipIcon.SetActive(SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkipCore);
		}

		/// <summary>
		/// バトルエフェクトスキップの更新.
		/// </summary>
		private void UpdateBattleEffectSkip()
		{
			// Each loop in which R3 or either Control key reports true flips the BattleManager's
			// skip flag and updates the icon to match.
			if (SingletonMonoBehaviour<InputDeviceManager>.instance.isInputR3
				|| SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.LeftControl)
				|| SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.RightControl))
			{
				SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkipCore = !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkipCore;
				m_goBattleEffectSkipIcon.SetActive(SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkipCore);
			}
		}

		/// <summary>
		/// キャラクターIDから顔スプライトをセットする.
		/// </summary>
		/// <param name="imgFace"> 顔画像オブジェクト.</param>
		/// <param name="characterId"> キャラクターID.</param>
		/// <param name="isSubMember"> サブメンバーか.</param>
		public void SetFaceSprite(Image imgFace, string characterId,bool isSubMember = false)
		{
			// When no sprite is found, the image is cleared and disabled instead of showing a
			// stale face.
			Sprite faceSprite = GetFaceSprite(characterId,isSubMember);
			if (faceSprite != null)
			{
				imgFace.sprite = faceSprite;
				imgFace.enabled = true;
			}
			else
			{
				imgFace.sprite = null;
				imgFace.enabled = false;
			}
		}

		/// <summary>
		/// Finds the first entry in allPlayerParamList whose characterId matches. An empty id or an
		/// unknown id returns null.
		/// </summary>
		private Sprite GetFaceSprite(string characterId, bool isSubMember)
		{
			if (!string.IsNullOrEmpty(characterId))
			{
				int charaIndex = -1;
				var playerParamList = SingletonMonoBehaviour<BattleManager>.instance.allPlayerParamList;
				for (int i = 0; i < playerParamList.Count; ++i)
				{
					if (playerParamList[i].characterId == characterId)
					{
						charaIndex = i;
						break;
					}
				}
				if (charaIndex >= 0)
				{
					if (isSubMember)
					{
						// For a sub member, the saved machinery state decides the sprite. Default
						// falls back to the character's own isMachinery flag, and any state
						// without a case returns null.
						switch (SingletonMonoBehaviour<SaveDataManager>.instance.machineryState)
						{
							case MachineryState.Deplaning:
								return UiCommon.GetFaceImageSprite(characterId);
							case MachineryState.Boarding:
								return UiCommon.GetMachineryFaceImageSprite(characterId);
							case MachineryState.Default:
								if (playerParamList[charaIndex].isMachinery)
									return UiCommon.GetMachineryFaceImageSprite(characterId);
								else
									return UiCommon.GetFaceImageSprite(characterId);
						}
					}
					else
					{
						// For a main member, only the character's isMachinery flag chooses between
						// the machinery face and the normal face.
						if (playerParamList[charaIndex].isMachinery)
							return UiCommon.GetMachineryFaceImageSprite(characterId);
						else
							return UiCommon.GetFaceImageSprite(characterId);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// バトル画面状態.
		/// </summary>
		public enum BattleUiState
		{
			/// <summary>
			/// None is kept as the floor of the state stack and has no handling in
			/// UpdateBattleUiState.
			/// </summary>
			None = 0,
			SelectCommand = 1,
			SelectSkill = 2,
			SelectItem = 3,
			InputMoney = 4,
			SelectTarget = 5,
			OriginalCommand = 6,
			EscapeMode = 7,
			MemberChange = 8,
		}
	}
}
