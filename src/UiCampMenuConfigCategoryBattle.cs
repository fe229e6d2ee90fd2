/*
 * Shows the battle page of the camp-menu config window and keeps four switches (battle mode, start
 * cursor, move-back, performance skip) in step with SaveDataManager. Button positions map to
 * stored values through the static tables. Bind methods store a value and notify the shared
 * UiCampMenuWindowConfig, and the Set...ConfigData methods read the value back to light the
 * matching toggle. Update finds the group under the cursor, shows its help text and passes the
 * focused button to all four handlers, so resting the cursor on a button applies it. m_group
 * limits cursor re-placement to changes of group.
 */
using UnityEngine;

namespace Garveto
{
	/**
	 * バトル設定カテゴリクラス
	 */
	public class UiCampMenuConfigCategoryBattle : UiBaseWindow
	{

		/**
		 * 設定グループ
		 */
		private enum ConfigGroup
		{
			/// <summary>
			/// eInvalid is the start state of m_group and differs from every real group, so the
			/// first SetDefaultSelectCursor call after start, or after DefaultConfig clears
			/// m_group, always moves the cursor.
			/// </summary>
			eInvalid = -1,
			eBattleModeGroup,
			eBattleCursorGroup,
			eBattleMoveGroup,
			eBattlePerformanceGroup,
		}


		/// <summary>
		/// Clicking battle-mode button i stores BATTLE_MODE[i]. The table has only three entries,
		/// so the handler can only resolve buttons 0 to 2, and a fourth button in the switch would
		/// index past the end.
		/// </summary>
		private static readonly ExcelDefine.BattleMode[]	BATTLE_MODE				= new ExcelDefine.BattleMode[]	{ ExcelDefine.BattleMode.Wait	, ExcelDefine.BattleMode.SemiActive		, ExcelDefine.BattleMode.Active};
		/// <summary>
		/// Maps a BattleMode enum value, taken as an int, to its switch button index, so
		/// Wait(3)-&gt;0, SemiActive(2)-&gt;1 and Active(1)-&gt;2, and None(0) shares button 0. Open also
		/// reads it by mode to hide the Wait button and place the other two.
		/// </summary>
		private static readonly int[]						BATTLE_MODE_UI_INDEX	= new int[]						{ 0								, 2										, 1, 0 };
		/// <summary>
		/// Cursor button i stores BATTLE_CURSOR[i], in the same order as the cases in
		/// SetDefaultSelectCursor, so stored values and button positions agree both ways.
		/// </summary>
		private static readonly ExcelDefine.BattleCursor[]	BATTLE_CURSOR			= new ExcelDefine.BattleCursor[] { ExcelDefine.BattleCursor.None, ExcelDefine.BattleCursor.Command	, ExcelDefine.BattleCursor.Action, ExcelDefine.BattleCursor.All };
		/// <summary>
		/// Identity table: the saved cursor value cast to int is used directly as the button index,
		/// so that value must lie in 0 to 3.
		/// </summary>
		private static readonly int[]						BATTLE_CURSOR_UI_INDEX	= new int[]						{ 0								, 1										, 2, 3 };

		/// <summary>
		/// Text IDs passed to MasterDataManager.GetStaticTextData in Update, chosen by the group
		/// whose parent object holds the selected button.
		/// </summary>
		private static readonly string TEXT_HELP_BATTLE_MODE			= "MNU0400";	// 「バトル時の動き『戻らない』『少し戻る』『戻る』から選択。」 
		private static readonly string TEXT_HELP_BATTLE_CURSOR			= "MNU0401";	// 「バトル開始時のカーソル位置『無し』、『攻撃』、『技』、『スペシャル攻撃』から選択。」
		private static readonly string TEXT_HELP_BATTLE_MOVE			= "MNU0402";	// 「行動後、席に「戻らない」か「戻るか」を選択できます」
		private static readonly string TEXT_HELP_BATTLE_PERFORMANCE		= "MNU1431";	// 「起動時のスキップを「なし」か「あり」か選択できます」
		/// <summary>
		/// These layout values are applied in Open to the two remaining mode buttons after the
		/// Wait button (button 0) is hidden.
		/// </summary>
		private static readonly Vector2 BATTLE_MODE_SEMIACTIVE_BTN_POS	= new Vector2(-150.6501f, -13.99991f);
		private static readonly Vector2 BATTLE_MODE_ACTIVE_BTN_POS		= new Vector2(152.45f	, -13.99991f);
		private static readonly Vector2 BATTLE_MODE_SIZE				= new Vector2(303.1f	, 40.0f);	// HARDCODE



		/// <summary>
		/// The lookup tables and handlers index each switcher's switchBtn list by position, so
		/// reordering buttons in the scene changes which value each button stores.
		/// </summary>
		[SerializeField]
		private UiCampMenuConfigSwitcher	m_battleModeUi;
		[SerializeField]
		private UiCampMenuConfigSwitcher	m_battleCursorUi;
		[SerializeField]
		private UiCampMenuConfigSwitcher	m_battleMoveUi;
		[SerializeField]
		private UiCampMenuConfigSwitcher	m_battlePerformanceUi;
		[SerializeField]
		private UiSelectableController[]	m_btnBattleModes;
		/// <summary>
		/// Shared parent window: it supplies the Default and Back buttons and the help text, and
		/// UpdateConfig is called on it after every stored change.
		/// </summary>
		[SerializeField]
		private UiCampMenuWindowConfig		m_uiCampMenuWindowConfig;


		/// <summary>
		/// Last group the cursor was placed in. Only SetDefaultSelectCursor writes it, and only
		/// DefaultConfig clears it. Close keeps it, so reopening while the battle-mode group is
		/// still recorded skips the initial cursor placement in Open.
		/// </summary>
		private ConfigGroup m_group = ConfigGroup.eInvalid;



		/// <summary>
		/// Uses the object's own active flag (activeSelf), which ignores inactive parents. Open and
		/// Close rely on it to ignore repeated calls.
		/// </summary>
		public override bool showing { get { return gameObject.activeSelf; } }


		/// <summary>
		/// Starts hidden, then binds every button of each switch to that switch's handler. Default
		/// and Back are forwarded to the parent config window's handlers.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
			
			for ( int i = 0; i < m_battleModeUi.switchBtn.Count; ++i )
			{
				AddClickUiAction( m_battleModeUi.switchBtn[i], OnBattleModeBtnClicked );
			}
			for ( int i = 0; i < m_battleCursorUi.switchBtn.Count; ++i )
			{
				AddClickUiAction( m_battleCursorUi.switchBtn[i], OnBattleCursorBtnClicked );
			}
			for ( int i = 0; i < m_battleMoveUi.switchBtn.Count; ++i )
			{
				AddClickUiAction( m_battleMoveUi.switchBtn[i], OnBattleMoveBtnClicked );
			}
			for ( int i = 0; i < m_battlePerformanceUi.switchBtn.Count; ++i )
			{
				AddClickUiAction( m_battlePerformanceUi.switchBtn[i], OnBattlePerformanceBtnClicked );
			}


			AddClickUiAction( m_uiCampMenuWindowConfig.configDefaultBtn, m_uiCampMenuWindowConfig.OnBtnDefaultClicked );
			AddClickUiAction( m_uiCampMenuWindowConfig.configBackBtn, m_uiCampMenuWindowConfig.OnBtnBackClicked );
		}
		
		
		protected override void Update()
		{
			// While the key-config screen is being built or shown, this page changes no selection,
			// help text or setting behind it.
			if ( SingletonMonoBehaviour< UiManager >.instance.isCreatingKeyConfigUi ) { return; }
			if ( SingletonMonoBehaviour< UiManager >.instance.uiKeyConfigWindow != null && SingletonMonoBehaviour< UiManager >.instance.uiKeyConfigWindow.showing ) { return; }

			base.Update();
			UiSelectableController selectingUiCopy = selectingUi;
			// Nothing happens while no button has the cursor or the selected button cannot be
			// selected. This check also guards the parent-name lookups below.
			if ( selectingUi == null || !selectingUi.canSelect ) { return; }
			m_uiCampMenuWindowConfig.SetSelectUiGroup( selectingUi.transform.parent );
			
			// カーソルが当たっているグループ判定、ヘルプ文字列更新
			ConfigGroup group = ConfigGroup.eInvalid;
			// The group is taken from the name of the selected button's parent object. Any parent
			// name other than the first three is treated as the performance group.
			if ( selectingUi.transform.parent.name.CompareTo( "Battle Mode" ) == 0 )
			{
				group = ConfigGroup.eBattleModeGroup;
				m_uiCampMenuWindowConfig.textHelp.text = SingletonMonoBehaviour< MasterDataManager >.instance.GetStaticTextData( TEXT_HELP_BATTLE_MODE );
			}
			else if ( selectingUi.transform.parent.name.CompareTo( "Battle Cursor" ) == 0 )
			{
				group = ConfigGroup.eBattleCursorGroup;
				m_uiCampMenuWindowConfig.textHelp.text = SingletonMonoBehaviour< MasterDataManager >.instance.GetStaticTextData( TEXT_HELP_BATTLE_CURSOR );
			}
			else if ( selectingUi.transform.parent.name.CompareTo( "Battle Move" ) == 0 )
			{
				group = ConfigGroup.eBattleMoveGroup;
				m_uiCampMenuWindowConfig.textHelp.text = SingletonMonoBehaviour< MasterDataManager >.instance.GetStaticTextData( TEXT_HELP_BATTLE_MOVE );
			}
			else
			{
				group = ConfigGroup.eBattlePerformanceGroup;
				m_uiCampMenuWindowConfig.textHelp.text = SingletonMonoBehaviour< MasterDataManager >.instance.GetStaticTextData( TEXT_HELP_BATTLE_PERFORMANCE );
			}
			// This acts only when the group differs from m_group. Entering a group jumps the
			// cursor to the saved value's button, while moving inside a group leaves the cursor
			// where the player put it.
			SetDefaultSelectCursor( group );

			// SetDefaultSelectCursor may have moved the selection to the saved-value button, so
			// the copy is taken again and that button is the one applied.
			selectingUiCopy = selectingUi;
			if ( selectingUi != null && !selectingUi.canSelect ) { return; }
			// Each handler ignores buttons outside its own switch, so only the focused group
			// stores anything. This runs on every frame the cursor rests on a button, which means
			// moving the cursor is enough to change a setting, with no click needed.
			OnBattleModeBtnClicked( selectingUiCopy );
			OnBattleCursorBtnClicked( selectingUiCopy );
			OnBattleMoveBtnClicked( selectingUiCopy );
			OnBattlePerformanceBtnClicked( selectingUiCopy );
		}



		/**
		 * バトルモードのボタンが押されたときの処理
		 */
		private void OnBattleModeBtnClicked( UiSelectableController clickedUi )
		{
			// Finds the clicked button's position, stores the mode for it and redraws the toggle
			// from save data. A button from another group matches nothing and is ignored.
			for ( int i = 0; i < m_battleModeUi.switchBtn.Count; ++i )
			{
				if ( clickedUi == m_battleModeUi.switchBtn[i] )
				{
					// BATTLE_MODE is indexed by button position. Button 1 therefore writes SemiActive
					// and button 2 writes Active, which matches BATTLE_MODE_UI_INDEX.
					BindBattleModeConfigData( BATTLE_MODE[i] );
					SetBattleModeConfigData();
					break;
				}
			}
		}

		/**
		 * バトルカーソルのボタンが押されたときの処理
		 */
		private void OnBattleCursorBtnClicked( UiSelectableController clickedUi )
		{
			// Same pattern for the cursor switch. For example, button 2 stores Action, and
			// SetBattleCursorConfigData then lights button 2 again through the identity table.
			for ( int i = 0; i < m_battleCursorUi.switchBtn.Count; ++i )
			{
				if ( clickedUi == m_battleCursorUi.switchBtn[i] )
				{
					BindBattleCursorConfigData( BATTLE_CURSOR[i] );
					SetBattleCursorConfigData();
					break;
				}
			}
		}
		
		/**
		 * バトル時の動きボタンが押されたときの処理
		 */
		private void OnBattleMoveBtnClicked( UiSelectableController clickedUi )
		{
			for ( int i = 0; i < m_battleMoveUi.switchBtn.Count; ++i )
			{
				if ( clickedUi == m_battleMoveUi.switchBtn[i] )
				{
					// Worked case: button 0 gives prev 1, so true is stored, and
					// SetBattleMoveConfigData maps true back to button 0. Button 1 stores false
					// and maps back to button 1.
					int prev = ( i == 0 ) ? 1 : 0; // 戻る, 戻らない, の順で定義されているのでIndexを反転
					BindBattleMoveConfigData( prev != 0 );
					SetBattleMoveConfigData();
					break;
				}
			}
		}
		
		/**
		 * バトル進行方法のボタンが押されたときの処理
		 */
		private void OnBattlePerformanceBtnClicked( UiSelectableController clickedUi )
		{
			for ( int i = 0; i < m_battlePerformanceUi.switchBtn.Count; ++i )
			{
				if ( clickedUi == m_battlePerformanceUi.switchBtn[i] )
				{
					// Button 0 gives isOn 1, and BindBattlePerformanceConfigData stores the skip
					// flag as !true, which is false. SetBattlePerformanceConfigData then maps
					// false back to button 0. Button 1 stores skip true and lights button 1.
					int isOn = ( i == 0 ) ? 1 : 0; // なし, あり, の順で定義されているのIndexを反転
					BindBattlePerformanceConfigData( isOn == 1 );
					SetBattlePerformanceConfigData();
					break;
				}
			}
		}



		public override void SetActive( bool active )
		{
			base.SetActive( active );
		}
		
		
		public void Open()
		{
			// Ignored while the window is already open or its animation is playing, so a repeated
			// Open does not redo the refresh and layout below.
			if ( showing || ( animCtrl != null && animCtrl.playing ) ) { return; }
			SetActive( true );
			
			// All four switches are redrawn from the stored settings on every open, so changes
			// made since the last open are shown.
			SetBattleMoveConfigData();
			SetBattleCursorConfigData();
			SetBattleModeConfigData();
			SetBattlePerformanceConfigData();
			
			// The cursor starts in the battle-mode group on the saved mode, and that group is then
			// marked current in the parent window.
			SetDefaultSelectCursor( ConfigGroup.eBattleModeGroup );
			if ( selectingUi != null )
			{
				m_uiCampMenuWindowConfig.SetSelectUiGroup( selectingUi.transform.parent );
			}

			// BATTLE_MODE_UI_INDEX[3] is 0, so this hides button 0, the Wait entry of BATTLE_MODE.
			// Indexes [2] and [1] resolve to buttons 1 and 2, which take the fixed positions and
			// the shared size.
			m_battleModeUi.switchBtn[BATTLE_MODE_UI_INDEX[3]].gameObject.SetActive( false );	// 隠すだけ
			m_battleModeUi.switchBtn[BATTLE_MODE_UI_INDEX[2]].rectTransform.SetAnchoredPosition( BATTLE_MODE_SEMIACTIVE_BTN_POS.x, BATTLE_MODE_SEMIACTIVE_BTN_POS.y );
			m_battleModeUi.switchBtn[BATTLE_MODE_UI_INDEX[2]].rectTransform.SetSizeDelta( BATTLE_MODE_SIZE.x, BATTLE_MODE_SIZE.y );
			m_battleModeUi.switchBtn[BATTLE_MODE_UI_INDEX[1]].rectTransform.SetAnchoredPosition( BATTLE_MODE_ACTIVE_BTN_POS.x, BATTLE_MODE_ACTIVE_BTN_POS.y );
			m_battleModeUi.switchBtn[BATTLE_MODE_UI_INDEX[1]].rectTransform.SetSizeDelta( BATTLE_MODE_SIZE.x, BATTLE_MODE_SIZE.y );
		}

		public void Close()
		{
			// Same guard as Open. Nothing is saved here, because every change was already stored
			// when it was made.
			if ( !showing || ( animCtrl != null && animCtrl.playing ) ) { return; }
			SetActive( false );
		}



		#region 設定データの反映

		/**
		 * バトルモード設定データに応じてスイッチビジュアルを更新
		 */
		private void SetBattleModeConfigData()
		{
			// The saved mode cast to int must be 0 to 3, the length of BATTLE_MODE_UI_INDEX, or
			// the lookup throws.
			int toggleIndex = (int)SingletonMonoBehaviour< SaveDataManager >.instance.GetBattleMode();
			m_battleModeUi.SetToggle( BATTLE_MODE_UI_INDEX[toggleIndex] );
		}


		/**
		 * バトルモード設定データの更新
		 */
		public void BindBattleModeConfigData( ExcelDefine.BattleMode mode )
		{
			// Stores the mode and notifies the parent window but does not redraw the toggle, so
			// the click handler calls SetBattleModeConfigData right after.
			SingletonMonoBehaviour< SaveDataManager >.instance.SetBattleMode( mode );
			m_uiCampMenuWindowConfig.UpdateConfig();
		}



		/**
		 * バトルカーソル設定データに応じてスイッチビジュアルを更新
		 */
		private void SetBattleCursorConfigData()
		{
			// The saved cursor value cast to int goes through the identity table, so it must be 0
			// to 3.
			int toggleIndex = (int)SingletonMonoBehaviour< SaveDataManager >.instance.GetBattleCursor();
			m_battleCursorUi.SetToggle( BATTLE_CURSOR_UI_INDEX[toggleIndex] );
		}
		
		
		/**
		 * バトルカーソル設定データの更新
		 */
		public void BindBattleCursorConfigData( ExcelDefine.BattleCursor cursor )
		{
			SingletonMonoBehaviour< SaveDataManager >.instance.SetBattleCursor( cursor );
			m_uiCampMenuWindowConfig.UpdateConfig();
		}
		
		
		
		/**
		 * バトル時の動き設定データに応じてスイッチビジュアルを更新
		 */
		private void SetBattleMoveConfigData()
		{
			int toggleIndex = SingletonMonoBehaviour< SaveDataManager >.instance.IsBattleMove() ? 0 : 1;	// 戻る, 戻らない　の順で定義されているので反転させる
			m_battleMoveUi.SetToggle( toggleIndex );
		}
		
		
		/**
		 * バトル時の動き設定データの更新
		 */
		public void BindBattleMoveConfigData( bool isMove )
		{
			// Stores the move flag and notifies the parent window. True is the value shown on
			// button 0.
			SingletonMonoBehaviour< SaveDataManager >.instance.SetBattleMove( isMove );
			m_uiCampMenuWindowConfig.UpdateConfig();
		}
		
		
		
		/**
		 * バトルプレゼン設定データに応じてスイッチビジュアルを更新
		 */
		private void SetBattlePerformanceConfigData()
		{
			int toggleIndex = SingletonMonoBehaviour< SaveDataManager >.instance.IsBattleSkip() ? 1 : 0;	// あり, なし, の順で定義されているので反転させる
			m_battlePerformanceUi.SetToggle( toggleIndex );
		}
		
		
		/**
		 * バトルプレゼン設定データの更新
		 */
		public void BindBattlePerformanceConfigData( bool isOn )
		{
			SingletonMonoBehaviour< SaveDataManager >.instance.SetBattleSkip( !isOn );	// あり, なし, の順で定義されているので反転させる
			m_uiCampMenuWindowConfig.UpdateConfig();
		}

		#endregion 設定データの反映


		/**
		 * グループに応じで始点の選択カーソルを移動させる
		 */
		private void SetDefaultSelectCursor( ConfigGroup group )
		{
			// Only a change of group moves the cursor, so the call that Update makes every frame
			// does not pull the cursor back within a group. A saved value with no matching case
			// moves nothing, but m_group is still updated.
			if ( m_group != group )
			{
				switch ( group )
				{
				case ConfigGroup.eBattleModeGroup:
					switch ( SingletonMonoBehaviour< SaveDataManager >.instance.GetBattleMode() )
					{
					case ExcelDefine.BattleMode.Wait		: SetSelectUi( m_battleModeUi.switchBtn[0], false ); break;
					case ExcelDefine.BattleMode.SemiActive	: SetSelectUi( m_battleModeUi.switchBtn[1], false ); break;
					case ExcelDefine.BattleMode.Active		: SetSelectUi( m_battleModeUi.switchBtn[2], false ); break;
					}
					break;
					
				case ConfigGroup.eBattleCursorGroup:
					switch ( SingletonMonoBehaviour< SaveDataManager >.instance.GetBattleCursor() )
					{
					case ExcelDefine.BattleCursor.None		: SetSelectUi( m_battleCursorUi.switchBtn[0], false ); break;
					case ExcelDefine.BattleCursor.Command	: SetSelectUi( m_battleCursorUi.switchBtn[1], false ); break;
					case ExcelDefine.BattleCursor.Action	: SetSelectUi( m_battleCursorUi.switchBtn[2], false ); break;
					case ExcelDefine.BattleCursor.All		: SetSelectUi( m_battleCursorUi.switchBtn[3], false ); break;
					}
					break;
					
				case ConfigGroup.eBattleMoveGroup:
					// True selects button 0 and false selects button 1, the same mapping
					// SetBattleMoveConfigData uses.
					SetSelectUi( m_battleMoveUi.switchBtn[ SingletonMonoBehaviour< SaveDataManager >.instance.IsBattleMove() ? 0 : 1 ], false );
					break;
				
				case ConfigGroup.eBattlePerformanceGroup:
					// Skip true selects button 1 and false selects button 0, the same mapping
					// SetBattlePerformanceConfigData uses.
					SetSelectUi( m_battlePerformanceUi.switchBtn[ SingletonMonoBehaviour< SaveDataManager >.instance.IsBattleSkip() ? 1 : 0 ], false );
					break;
				}
				m_group = group;
			}
		}
		
		
		
		/**
		 * 設定をデフォルトに戻す
		 */
		public void DefaultConfig()
		{
			// Redraws all four switches from whatever SaveDataManager now holds. No stored value
			// is changed here.
			SetBattleMoveConfigData();
			SetBattleCursorConfigData();
			SetBattleModeConfigData();
			SetBattlePerformanceConfigData();
			
			// Resets each UiLocalizeText that FindObjectsOfType returns, which in Unity means
			// active loaded objects. A null or empty result skips the loop.
			UiLocalizeText[] localizeTexts = GameObject.FindObjectsOfType<UiLocalizeText>();
			if ( !localizeTexts.IsNullOrEmpty() )
			{
				for ( int i = 0; i < localizeTexts.Length; ++i )
				{
					localizeTexts[i].ResetText();
				}
			}
			m_uiCampMenuWindowConfig.UpdateMenuName();
			m_uiCampMenuWindowConfig.UpdateButtonHelp();
			
			// m_group is cleared first so the equality check in SetDefaultSelectCursor does not
			// skip the move, and the cursor lands on the saved value in the same group. If no
			// group had been entered, prev is eInvalid and nothing moves.
			ConfigGroup prev = m_group;
			m_group = ConfigGroup.eInvalid;
			SetDefaultSelectCursor( prev );
		}
		
	}

}
