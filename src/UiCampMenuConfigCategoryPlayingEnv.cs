/*
 * Shows the play-environment page of the camp-menu config window, with switches for language, text
 * speed, difficulty and skip speed backed by SaveDataManager. Button positions map to stored
 * values through the static tables. Bind methods store a value and notify the shared
 * UiCampMenuWindowConfig, and the Set...ConfigData methods read it back to light the matching
 * toggle. Update finds the group under the cursor by its parent's name, shows its help text and
 * passes the focused button to all four handlers, so resting the cursor on a button applies it.
 * m_group limits cursor re-placement to changes of group.
 */
using UnityEngine;


namespace Garveto
{
	/**
	 * プレイ環境設定カテゴリクラス
	 */
	public class UiCampMenuConfigCategoryPlayingEnv : UiBaseWindow {

		/**
		 * 設定グループ
		 */
		private enum ConfigGroup
		{
			/// <summary>
			/// eInvalid is the start state of m_group and differs from every group, so the first
			/// cursor placement after start, or after DefaultConfig, always happens.
			/// </summary>
			eInvalid = -1,
			eLanguageGroup,
			eTextSpeedGroup,
			eSkipSpeedGroup,
			eDifficultyGroup,
		}


		/// <summary>
		/// Language button i stores LANGUAGE[i]. SetLanguageConfigData and SetDefaultSelectCursor
		/// map the four languages back to buttons in the same order.
		/// </summary>
		private static readonly Language[]				LANGUAGE				= new Language[]				{ Language.English			, Language.French	, Language.German	, Language.Japanese };
		private static readonly ExcelDefine.TextSpeed[]	TEXT_SPEED				= new ExcelDefine.TextSpeed[]	{ ExcelDefine.TextSpeed.Slow, ExcelDefine.TextSpeed.Normal	, ExcelDefine.TextSpeed.Fast, ExcelDefine.TextSpeed.Moment };
		/// <summary>
		/// Indexed by the saved text speed cast to int: values 0 and 1 both light button 0, and
		/// values 2, 3 and 4 light buttons 1, 2 and 3. With five entries, any value outside 0 to 4
		/// throws.
		/// </summary>
		private static readonly int[]					TEXT_SPEED_UI_INDEX		= new int[]						{ 0							, 0					, 1					, 2					, 3 };
		/// <summary>
		/// Difficulty button i stores DIFFICULTY[i]. A saved difficulty that is not in this table
		/// shows button 0.
		/// </summary>
		private static readonly Difficulty[]			DIFFICULTY				= new Difficulty[]				{ Difficulty.Easy			, Difficulty.Normal	, Difficulty.Hard};
		/// <summary>
		/// Button 0 stores 2.0 and button 1 stores 16.0. Reading back picks the first entry not
		/// below the saved speed: 2.0 or less gives button 0, and anything above 2.0 up to 16.0
		/// gives button 1.
		/// </summary>
		private static readonly float[]					SKIP_SPEED				= new float[]					{ 2.0f						, 16.0f };

		/// <summary>
		/// Text IDs read through MasterDataManager.GetStaticTextData in Update for the group under
		/// the cursor.
		/// </summary>
		private static readonly string TEXT_HELP_TEXT_SPEED		= "MNU0403";	// 「イベント中に『上画面を触ると文字送り』に設定している場合の、文字送りの速度が3種類から選べます。 」 
		private static readonly string TEXT_HELP_LANGUAGE		= "MNU0408";	// 「ゲーム内で使われる文章が選択した言語になります」
		private static readonly string TEXT_HELP_DIFFICULTY		= "MNU1430";	// 「ゲームの難易度を設定します。」
		private static readonly string TEXT_HELP_SKIP_SPEED		= "MNU1455";	// 「スキップや早送りの際の速度を調整します」



		/// <summary>
		/// The tables above index each switcher's switchBtn list by position, so reordering buttons
		/// in the scene changes which value each button stores.
		/// </summary>
		[SerializeField]
		private UiCampMenuConfigSwitcher	m_textSpeedUi;
		[SerializeField]
		private UiCampMenuConfigSwitcher	m_languageUi;
		[SerializeField]
		private UiCampMenuConfigSwitcher	m_difficultyUi;
		[SerializeField]
		private UiCampMenuConfigSwitcher	m_skipSpeedUi;
		[SerializeField]
		private UiSelectableController[]	m_btnTextSpeeds;
		[SerializeField]
		private UiSelectableController[]	m_btnDifficulties;
		[SerializeField]
		private UiCampMenuWindowConfig		m_uiCampMenuWindowConfig;


		/// <summary>
		/// Last group the cursor was placed in. SetDefaultSelectCursor sets it, only DefaultConfig
		/// clears it, and it is kept across Close.
		/// </summary>
		private ConfigGroup m_group = ConfigGroup.eInvalid;



		/// <summary>
		/// activeSelf ignores inactive parents. Open and Close use this flag to ignore repeated
		/// calls.
		/// </summary>
		public override bool showing { get { return gameObject.activeSelf; } }


		/// <summary>
		/// Starts hidden and binds every button of each switch to that switch's handler. Default
		/// and Back go to the parent window's handlers.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
			
			for ( int i = 0; i < m_textSpeedUi.switchBtn.Count; ++i )
			{
				AddClickUiAction( m_textSpeedUi.switchBtn[i], OnTextSpeedBtnClicked );
			}
			for ( int i = 0; i < m_languageUi.switchBtn.Count; ++i )
			{
				AddClickUiAction( m_languageUi.switchBtn[i], OnLanguageBtnClicked );
			}
			for ( int i = 0; i < m_difficultyUi.switchBtn.Count; ++i )
			{
				AddClickUiAction( m_difficultyUi.switchBtn[i], OnDifficultyBtnClicked );
			}
			for ( int i = 0; i < m_skipSpeedUi.switchBtn.Count; ++i )
			{
				AddClickUiAction( m_skipSpeedUi.switchBtn[i], OnSkipSpeedBtnClicked );
			}


			AddClickUiAction( m_uiCampMenuWindowConfig.configDefaultBtn, m_uiCampMenuWindowConfig.OnBtnDefaultClicked );
			AddClickUiAction( m_uiCampMenuWindowConfig.configBackBtn, m_uiCampMenuWindowConfig.OnBtnBackClicked );
		}
		
		
		protected override void Update()
		{
			// While the key-config screen is being built or shown, this page changes no selection,
			// help text or setting.
			if ( SingletonMonoBehaviour< UiManager >.instance.isCreatingKeyConfigUi ) { return; }
			if ( SingletonMonoBehaviour< UiManager >.instance.uiKeyConfigWindow != null && SingletonMonoBehaviour< UiManager >.instance.uiKeyConfigWindow.showing ) { return; }

			base.Update();
			UiSelectableController selectingUiCopy = selectingUi;
			if ( selectingUi == null || !selectingUi.canSelect ) { return; }
			m_uiCampMenuWindowConfig.SetSelectUiGroup( selectingUi.transform.parent );
			
			// カーソルが当たっているグループ判定、ヘルプ文字列更新
			ConfigGroup group = ConfigGroup.eInvalid;
			// The group comes from the selected button's parent object name. Any parent other than
			// the first three is treated as the skip-speed group.
			if ( selectingUi.transform.parent.name.CompareTo( "Text Speed" ) == 0 )
			{
				group = ConfigGroup.eTextSpeedGroup;
				m_uiCampMenuWindowConfig.textHelp.text = SingletonMonoBehaviour< MasterDataManager >.instance.GetStaticTextData( TEXT_HELP_TEXT_SPEED );
			}
			else if ( selectingUi.transform.parent.name.CompareTo( "Language" ) == 0 )
			{
				group = ConfigGroup.eLanguageGroup;
				m_uiCampMenuWindowConfig.textHelp.text = SingletonMonoBehaviour< MasterDataManager >.instance.GetStaticTextData( TEXT_HELP_LANGUAGE );
			}
			else if ( selectingUi.transform.parent.name.CompareTo( "Difficulty" ) == 0 )
			{
				group = ConfigGroup.eDifficultyGroup;
				m_uiCampMenuWindowConfig.textHelp.text = SingletonMonoBehaviour< MasterDataManager >.instance.GetStaticTextData( TEXT_HELP_DIFFICULTY );
			}
			else
			{
				group = ConfigGroup.eSkipSpeedGroup;
				m_uiCampMenuWindowConfig.textHelp.text = SingletonMonoBehaviour< MasterDataManager >.instance.GetStaticTextData( TEXT_HELP_SKIP_SPEED );
			}
			// Entering a new group moves the cursor to the saved value's button. Staying inside a
			// group leaves the cursor where it is.
			SetDefaultSelectCursor( group );

			// The selection may have moved in SetDefaultSelectCursor, so the copy is refreshed
			// before it is applied.
			selectingUiCopy = selectingUi;
			if ( selectingUi != null && !selectingUi.canSelect ) { return; }
			// Only the handler whose switch contains the focused button acts, and it runs on every
			// frame the cursor rests there. For a language button, this repeats the scene-wide
			// text reset in BindLanguageConfigData on each of those frames.
			OnTextSpeedBtnClicked( selectingUiCopy );
			OnLanguageBtnClicked( selectingUiCopy );
			OnDifficultyBtnClicked( selectingUiCopy );
			OnSkipSpeedBtnClicked( selectingUiCopy );
		}



		private void OnTextSpeedBtnClicked( UiSelectableController clickedUi )
		{
			for ( int i = 0; i < m_textSpeedUi.switchBtn.Count; ++i )
			{
				if ( clickedUi == m_textSpeedUi.switchBtn[i] )
				{
					// Button i stores TEXT_SPEED[i]. The toggle is then redrawn through
					// TEXT_SPEED_UI_INDEX from the stored value.
					BindTextSpeedConfigData( TEXT_SPEED[i] );
					SetTextSpeedConfigData();
					break;
				}
			}
		}
		
		private void OnLanguageBtnClicked( UiSelectableController clickedUi )
		{
			for ( int i = 0; i < m_languageUi.switchBtn.Count; ++i )
			{
				if ( clickedUi == m_languageUi.switchBtn[i] )
				{
					BindLanguageConfigData( LANGUAGE[i] );
					SetLanguageConfigData();
					break;
				}
			}
		}
		
		private void OnDifficultyBtnClicked( UiSelectableController clickedUi )
		{
			for ( int i = 0; i < m_difficultyUi.switchBtn.Count; ++i )
			{
				if ( clickedUi == m_difficultyUi.switchBtn[i] )
				{
					BindDifficultyConfigData( DIFFICULTY[i] );
					SetDifficultyConfigData();
					break;
				}
			}
		}
		
		private void OnSkipSpeedBtnClicked( UiSelectableController clickedUi )
		{
			for ( int i = 0; i < m_skipSpeedUi.switchBtn.Count; ++i )
			{
				if ( clickedUi == m_skipSpeedUi.switchBtn[i] )
				{
					// Stores SKIP_SPEED[i]. The table has only two entries, so the skip switch can
					// have at most two buttons.
					BindSkipSpeedConfigData( SKIP_SPEED[i] );
					SetSkipSpeedConfigData();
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
			// Ignored while the window is already open or animating, so a repeated Open does not
			// redraw or move the cursor.
			if ( showing || ( animCtrl != null && animCtrl.playing ) ) { return; }
			SetActive( true );
			
			// Every open redraws all four switches from the stored settings.
			SetTextSpeedConfigData();
			SetLanguageConfigData();
			SetDifficultyConfigData();
			SetSkipSpeedConfigData();
			
			// The cursor starts in the language group, on the saved language's button.
			SetDefaultSelectCursor( ConfigGroup.eLanguageGroup );
			if ( selectingUi != null )
			{
				m_uiCampMenuWindowConfig.SetSelectUiGroup( selectingUi.transform.parent );
			}
		}


		public void Close()
		{
			// Same guard as Open. Nothing is saved on close, because every change was stored when
			// made.
			if ( !showing || ( animCtrl != null && animCtrl.playing ) ) { return; }
			SetActive( false );
		}



		/**
		 * グループに応じで始点の選択カーソルを移動させる
		 */
		private void SetDefaultSelectCursor( ConfigGroup group )
		{
			// Moves the cursor only when entering a new group. A saved value with no match moves
			// nothing, for example a skip speed above 16.0, which no SKIP_SPEED entry reaches.
			if ( m_group != group )
			{
				switch ( group )
				{
				case ConfigGroup.eTextSpeedGroup:
					switch ( SingletonMonoBehaviour< SaveDataManager >.instance.GetTextSpeed() )
					{
					case ExcelDefine.TextSpeed.Slow		: SetSelectUi( m_textSpeedUi.switchBtn[0], false ); break;
					case ExcelDefine.TextSpeed.Normal	: SetSelectUi( m_textSpeedUi.switchBtn[1], false ); break;
					case ExcelDefine.TextSpeed.Fast		: SetSelectUi( m_textSpeedUi.switchBtn[2], false ); break;
					case ExcelDefine.TextSpeed.Moment	: SetSelectUi( m_textSpeedUi.switchBtn[3], false ); break;
					}
					break;
			
				case ConfigGroup.eLanguageGroup:
					switch ( SingletonMonoBehaviour< SaveDataManager >.instance.GetLanguage() )
					{
					case Language.English	: SetSelectUi( m_languageUi.switchBtn[0], false ); break;
					case Language.French	: SetSelectUi( m_languageUi.switchBtn[1], false ); break;
					case Language.German	: SetSelectUi( m_languageUi.switchBtn[2], false ); break;
					case Language.Japanese	: SetSelectUi( m_languageUi.switchBtn[3], false ); break;
					}
					break;
			
				case ConfigGroup.eDifficultyGroup:
				{
					// Difficulty is read from the field of the object that GetConfig returns,
					// rather than through a getter as the other groups use.
					Difficulty difficulty = SingletonMonoBehaviour< SaveDataManager >.instance.GetConfig().m_difficulty;
					switch ( difficulty )
					{
					case Difficulty.Easy	: SetSelectUi( m_difficultyUi.switchBtn[0], false ); break;
					case Difficulty.Normal	: SetSelectUi( m_difficultyUi.switchBtn[1], false ); break;
					case Difficulty.Hard	: SetSelectUi( m_difficultyUi.switchBtn[2], false ); break;
					}
					break;
				}
				
				case ConfigGroup.eSkipSpeedGroup:
				{
					float skipSpeed = SingletonMonoBehaviour< SaveDataManager >.instance.GetConfig().m_eventFastforwardSpeed;
					for ( int i = 0; i < SKIP_SPEED.Length; ++i )
					{
						// Same search as SetSkipSpeedConfigData. A saved 8.0 selects button 1,
						// since 2.0 is below 8.0 and 16.0 is not.
						if ( SKIP_SPEED[i] >= skipSpeed )
						{
							SetSelectUi( m_skipSpeedUi.switchBtn[i], false );
							break;
						}
					}
					break;
				}
				}
				m_group = group;
			}
		}


		#region 設定データの反映
		/**
		 * テキスト速度設定データに応じてスイッチビジュアルを更新
		 */
		private void SetTextSpeedConfigData()
		{
			// The toggle index goes through TEXT_SPEED_UI_INDEX, not the raw value. The saved
			// value's int must be 0 to 4.
			int toggleIndex = (int)SingletonMonoBehaviour< SaveDataManager >.instance.GetTextSpeed();
			m_textSpeedUi.SetToggle( TEXT_SPEED_UI_INDEX[toggleIndex] );
		}


		/**
		 * テキスト速度設定データの更新
		 */
		public void BindTextSpeedConfigData( ExcelDefine.TextSpeed speed )
		{
			// Stores the speed and notifies the parent window. The caller redraws the toggle
			// afterwards.
			SingletonMonoBehaviour< SaveDataManager >.instance.SetTextSpeed( speed );
			m_uiCampMenuWindowConfig.UpdateConfig();
		}



		/**
		 * 言語設定データの更新
		 */
		public void BindLanguageConfigData( Language language )
		{
			// The language is stored first. Then each UiLocalizeText from FindObjectsOfType
			// (active objects in Unity) is reset, and the parent window refreshes its menu name,
			// button help and config.
			SingletonMonoBehaviour< SaveDataManager >.instance.SetLanguage( language );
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
			m_uiCampMenuWindowConfig.UpdateConfig();
		}


		/**
		 * 言語設定データに応じてスイッチビジュアルを更新
		 */
		private void SetLanguageConfigData()
		{
			// Starts at 0, so a language outside the four cases shows the English button.
			int toggleIndex = 0;
			switch ( SingletonMonoBehaviour< SaveDataManager >.instance.GetLanguage() )
			{
			case Language.English	: toggleIndex = 0; break;
			case Language.French	: toggleIndex = 1; break;
			case Language.German	: toggleIndex = 2; break;
			case Language.Japanese	: toggleIndex = 3; break;
			}
			m_languageUi.SetToggle( toggleIndex );
		}
		
		
		
		/**
		 * 難易度設定データの更新
		 */
		public void BindDifficultyConfigData( Difficulty difficulty )
		{
			// Writes the field on the object that GetConfig returns directly, instead of going
			// through a SaveDataManager setter.
			SingletonMonoBehaviour< SaveDataManager >.instance.GetConfig().m_difficulty = difficulty;
			m_uiCampMenuWindowConfig.UpdateConfig();
		}


		/**
		 * 難易度設定データに応じてスイッチビジュアルを更新
		 */
		private void SetDifficultyConfigData()
		{
			// Scans the whole table without breaking. If nothing matches, toggleIndex stays 0.
			int toggleIndex = 0;
			Difficulty difficulty = SingletonMonoBehaviour< SaveDataManager >.instance.GetConfig().m_difficulty;
			for ( int i = 0; i < DIFFICULTY.Length; ++i )
			{
				if ( DIFFICULTY[i] == difficulty )
				{
					toggleIndex = i;
				}
			}
			m_difficultyUi.SetToggle( toggleIndex );
		}
		
		
		
		/**
		 * スキップ速度設定データの更新
		 */
		public void BindSkipSpeedConfigData( float skipSpeed )
		{
			// Writes the speed straight to the config field, then notifies the parent window.
			SingletonMonoBehaviour< SaveDataManager >.instance.GetConfig().m_eventFastforwardSpeed = skipSpeed;
			m_uiCampMenuWindowConfig.UpdateConfig();
		}
		
		
		/**
		 * スキップ速度　設定データに応じてスイッチビジュアルを更新
		 */
		private void SetSkipSpeedConfigData()
		{
			// A saved speed above 16.0 matches no entry and falls back to button 0. For example,
			// 20.0 shows button 0 while 16.0 shows button 1.
			int toggleIndex = 0;
			float skipSpeed = SingletonMonoBehaviour< SaveDataManager >.instance.GetConfig().m_eventFastforwardSpeed;
			for ( int i = 0; i < SKIP_SPEED.Length; ++i )
			{
				if ( SKIP_SPEED[i] >= skipSpeed )
				{
					toggleIndex = i;
					break;
				}
			}
			m_skipSpeedUi.SetToggle( toggleIndex );
		}
		#endregion 設定データの反映
		
		
		/**
		 * 設定をデフォルトに戻す
		 */
		public void DefaultConfig()
		{
			// Redraws the four switches from the values SaveDataManager holds now. No value is
			// changed here.
			SetTextSpeedConfigData();
			SetLanguageConfigData();
			SetDifficultyConfigData();
			SetSkipSpeedConfigData();
			
			// Resets each UiLocalizeText found and refreshes the parent window's menu name and
			// button help, the same steps BindLanguageConfigData takes after storing a language.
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
			
			// m_group is cleared first so SetDefaultSelectCursor does not skip the move, and the
			// cursor re-lands on the saved value in the same group. If prev was eInvalid, nothing
			// moves.
			ConfigGroup prev = m_group;
			m_group = ConfigGroup.eInvalid;
			SetDefaultSelectCursor( prev );
		}

	}

}
