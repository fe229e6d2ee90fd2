/*
 * Hosts eight original-command sub-windows and routes work to them according to the battle
 * window's selectedOriginalCommand. The read-only properties forward the selected sub-window's
 * skill IDs and gauge cost, so callers only ever see values for the current command. Lifecycle
 * calls fan out to the sub-windows. PreInitialize and Initialize prepare the sub-windows before
 * use. Open activates this object and opens only the selected sub-window, and Close closes the
 * sub-windows before hiding. Uninitialize tears down the sub-windows and the stored action
 * parameters. While visible, UpdateBattleLoop checks the selected character every frame and
 * returns to the base battle UI state when original commands are not usable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// バトルオリジナルコマンド画面
	/// </summary>
	public class UiBattleOriginalCommandWindow : UiBattleBaseWindow
	{
		/// <summary>
		/// Eight serialized sub-window references, one per OriginalCommand value. Each must be
		/// assigned in the inspector, because the lifecycle methods call into them without null
		/// checks.
		/// </summary>
		[Header("UiBattleOriginalCommandWindow")]
		[SerializeField]
		private UiBattleOriginalCommand01Window m_originalCommand01Window = null;

		[SerializeField]
		private UiBattleOriginalCommand02Window m_originalCommand02Window = null;

		[SerializeField]
		private UiBattleOriginalCommand03Window m_originalCommand03Window = null;

		[SerializeField]
		private UiBattleOriginalCommand04Window m_originalCommand04Window = null;

		[SerializeField]
		private UiBattleOriginalCommand05Window m_originalCommand05Window = null;

		[SerializeField]
		private UiBattleOriginalCommand06Window m_originalCommand06Window = null;

		[SerializeField]
		private UiBattleOriginalCommand07Window m_originalCommand07Window = null;

		[SerializeField]
		private UiBattleOriginalCommand08Window m_originalCommand08Window = null;

		/// <summary>オリジナルコマンドの効果パラメータ</summary>
		private OriginalCommandActionParam m_originalCommandActionParam = null;

		/// <summary>
		/// 表示中か
		/// </summary>
		public override bool showing
		{
			// Visibility is this object's own active flag, and Open and Close use it to ignore
			// repeated calls.
			get { return gameObject.activeSelf; }
		}

		/// <summary>選択中オリジナルコマンドスキルID</summary>
		public string selectingOriginalCommandSkillId
		{
			get
			{
				// Dispatches on the battle window's current selection. If the selection matches
				// none of the eight cases, the getter falls through and returns null.
				switch (m_battleWindow.selectedOriginalCommand)
				{
				case OriginalCommand.Original01: return m_originalCommand01Window.selectingOriginalCommandSkillId;
				case OriginalCommand.Original02: return m_originalCommand02Window.selectingOriginalCommandSkillId;
				case OriginalCommand.Original03: return m_originalCommand03Window.selectingOriginalCommandSkillId;
				case OriginalCommand.Original04: return m_originalCommand04Window.selectingOriginalCommandSkillId;
				case OriginalCommand.Original05: return m_originalCommand05Window.selectingOriginalCommandSkillId;
				case OriginalCommand.Original06: return m_originalCommand06Window.selectingOriginalCommandSkillId;
				case OriginalCommand.Original07: return m_originalCommand07Window.selectingOriginalCommandSkillId;
				case OriginalCommand.Original08: return m_originalCommand08Window.selectingOriginalCommandSkillId;
				}
				return null;
			}
		}

		/// <summary>選択中パラメータ参照元スキルID</summary>
		public string selectingSourceSkillId
		{
			get
			{
				// Dispatches on the same selection as selectingOriginalCommandSkillId and returns
				// null when no original command case matches.
				switch (m_battleWindow.selectedOriginalCommand)
				{
				case OriginalCommand.Original01: return m_originalCommand01Window.selectingSourceSkillId;
				case OriginalCommand.Original02: return m_originalCommand02Window.selectingSourceSkillId;
				case OriginalCommand.Original03: return m_originalCommand03Window.selectingSourceSkillId;
				case OriginalCommand.Original04: return m_originalCommand04Window.selectingSourceSkillId;
				case OriginalCommand.Original05: return m_originalCommand05Window.selectingOriginalCommandSkillId;
				case OriginalCommand.Original06: return m_originalCommand06Window.selectingSourceSkillId;
				case OriginalCommand.Original07: return m_originalCommand07Window.selectingSourceSkillId;
				case OriginalCommand.Original08: return m_originalCommand08Window.selectingOriginalCommandSkillId;
				}
				return null;
			}
		}

		/// <summary>
		/// 選択中オリジナルゲージ消費量
		/// </summary>
		public int selectingOriginalCommandTotalCostEn
		{
			get
			{
				// The cost comes from the selected sub-window's totalCostEn. With no matching
				// selection the result is 0.
				switch (m_battleWindow.selectedOriginalCommand)
				{
				case OriginalCommand.Original01: return m_originalCommand01Window.totalCostEn;
				case OriginalCommand.Original02: return m_originalCommand02Window.totalCostEn;
				case OriginalCommand.Original03: return m_originalCommand03Window.totalCostEn;
				case OriginalCommand.Original04: return m_originalCommand04Window.totalCostEn;
				case OriginalCommand.Original05: return m_originalCommand05Window.totalCostEn;
				case OriginalCommand.Original06: return m_originalCommand06Window.totalCostEn;
				case OriginalCommand.Original07: return m_originalCommand07Window.totalCostEn;
				case OriginalCommand.Original08: return m_originalCommand08Window.totalCostEn;
				}
				return 0;
			}
		}

		/// <summary>
		/// オリジナルコマンドの効果パラメータ
		/// </summary>
		public OriginalCommandActionParam originalCommandActionParam
		{
			// The stored action parameters are owned here. Open and Uninitialize call Clear on
			// them and drop the reference, so a value set through this setter lasts only until the
			// window is next opened or torn down.
			get { return m_originalCommandActionParam; }
			set { m_originalCommandActionParam = value; }
		}

		/// <summary>
		/// Expose each sub-window directly, independent of the current selection.
		/// </summary>
		public UiBattleOriginalCommand01Window originalCommand01Window { get { return m_originalCommand01Window; } }
		public UiBattleOriginalCommand02Window originalCommand02Window { get { return m_originalCommand02Window; } }
		public UiBattleOriginalCommand03Window originalCommand03Window { get { return m_originalCommand03Window; } }
		public UiBattleOriginalCommand04Window originalCommand04Window { get { return m_originalCommand04Window; } }
		public UiBattleOriginalCommand05Window originalCommand05Window { get { return m_originalCommand05Window; } }
		public UiBattleOriginalCommand06Window originalCommand06Window { get { return m_originalCommand06Window; } }
		public UiBattleOriginalCommand07Window originalCommand07Window { get { return m_originalCommand07Window; } }
		public UiBattleOriginalCommand08Window originalCommand08Window { get { return m_originalCommand08Window; } }

		/// <summary>
		/// 事前初期化
		/// </summary>
		public override void PreInitialize()
		{
			// Forwards pre-initialization to the eight sub-windows in command order; this window
			// prepares nothing else here.
			m_originalCommand01Window.PreInitialize();
			m_originalCommand02Window.PreInitialize();
			m_originalCommand03Window.PreInitialize();
			m_originalCommand04Window.PreInitialize();
			m_originalCommand05Window.PreInitialize();
			m_originalCommand06Window.PreInitialize();
			m_originalCommand07Window.PreInitialize();
			m_originalCommand08Window.PreInitialize();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			// Awake is invoked explicitly before the sub-windows are initialized, and Close then
			// hides the window. Close returns early when the object is already inactive, so it
			// only closes sub-windows and hides the window if the object is active at this point.
			Awake();
			m_originalCommand01Window.Initialize();
			m_originalCommand02Window.Initialize();
			m_originalCommand03Window.Initialize();
			m_originalCommand04Window.Initialize();
			m_originalCommand05Window.Initialize();
			m_originalCommand06Window.Initialize();
			m_originalCommand07Window.Initialize();
			m_originalCommand08Window.Initialize();

			Close();
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override void Uninitialize()
		{
			// The sub-windows are uninitialized first, then the action parameters are cleared and
			// released, and finally the window is hidden through Close.
			m_originalCommand01Window.Uninitialize();
			m_originalCommand02Window.Uninitialize();
			m_originalCommand03Window.Uninitialize();
			m_originalCommand04Window.Uninitialize();
			m_originalCommand05Window.Uninitialize();
			m_originalCommand06Window.Uninitialize();
			m_originalCommand07Window.Uninitialize();
			m_originalCommand08Window.Uninitialize();

			if (m_originalCommandActionParam != null)
			{
				m_originalCommandActionParam.Clear();
				m_originalCommandActionParam = null;
			}

			Close();
		}

		/// <summary>
		/// 開く
		/// </summary>
		public override void Open()
		{
			// Opening a window that is already visible does nothing, which leaves the current
			// action parameters and sub-window state untouched.
			if (showing)
			{
				return;
			}
			SetActive(true);

			// Any action parameters left over from an earlier opening are cleared, so each opening
			// starts with none stored.
			if (m_originalCommandActionParam != null)
			{
				m_originalCommandActionParam.Clear();
				m_originalCommandActionParam = null;
			}

			// Only the sub-window for the selected command is opened.
			switch (m_battleWindow.selectedOriginalCommand)
			{
			case OriginalCommand.Original01: m_originalCommand01Window.Open(); break;
			case OriginalCommand.Original02: m_originalCommand02Window.Open(); break;
			case OriginalCommand.Original03: m_originalCommand03Window.Open(); break;
			case OriginalCommand.Original04: m_originalCommand04Window.Open(); break;
			case OriginalCommand.Original05: m_originalCommand05Window.Open(); break;
			case OriginalCommand.Original06: m_originalCommand06Window.Open(); break;
			case OriginalCommand.Original07: m_originalCommand07Window.Open(); break;
			case OriginalCommand.Original08: m_originalCommand08Window.Open(); break;
			// With no recognised selection, no sub-window opens and the battle window's UI state
			// is reset instead.
			default:
				m_battleWindow.ResetBattleUiState();
				break;
			}
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		public override void Close()
		{
			// If already hidden, the method returns, so the sub-window Close calls only run while
			// this window is active.
			if (!showing)
			{
				return;
			}


			// Every sub-window is closed, not only the selected one, so a change of selection
			// between Open and Close cannot leave a different sub-window open.
			m_originalCommand01Window.Close();
			m_originalCommand02Window.Close();
			m_originalCommand03Window.Close();
			m_originalCommand04Window.Close();
			m_originalCommand05Window.Close();
			m_originalCommand06Window.Close();
			m_originalCommand07Window.Close();
			m_originalCommand08Window.Close();

			SetActive(false);
		}

		/// <summary>
		/// 最後に選択したオリジナルコマンドアイテムの選択を解除
		/// </summary>
		public void ClearLastSelect()
		{
			// Resets the last selection in sub-windows 01 through 07.
			m_originalCommand01Window.ClearLastSelect();
			m_originalCommand02Window.ClearLastSelect();
			m_originalCommand03Window.ClearLastSelect();
			m_originalCommand04Window.ClearLastSelect();
			m_originalCommand05Window.ClearLastSelect();
			m_originalCommand06Window.ClearLastSelect();
			m_originalCommand07Window.ClearLastSelect();
		}

		/// <summary>
		/// バトルループ中処理
		/// </summary>
		public override void UpdateBattleLoop()
		{
			// The per-frame battle update only runs while this window is visible.
			if (!showing)
			{
				return;
			}

			// Original commands stay available only for a selected character that is machinery and
			// not under the OriginalCommand action-disabling debuff. Otherwise the UI state is
			// reset and no sub-window is updated this frame.
			if (m_battleWindow.selectBattleChara == null || !m_battleWindow.selectBattleChara.isMachinery || m_battleWindow.selectBattleChara.IsDebuffDisableAction(ExcelDefine.DebuffDisableAction.OriginalCommand))
			{
				m_battleWindow.ResetBattleUiState();
				return;
			}

			// All eight sub-windows receive the update, not just the selected one.
			m_originalCommand01Window.UpdateBattleLoop();
			m_originalCommand02Window.UpdateBattleLoop();
			m_originalCommand03Window.UpdateBattleLoop();
			m_originalCommand04Window.UpdateBattleLoop();
			m_originalCommand05Window.UpdateBattleLoop();
			m_originalCommand06Window.UpdateBattleLoop();
			m_originalCommand07Window.UpdateBattleLoop();
			m_originalCommand08Window.UpdateBattleLoop();
		}
	}
}
