/*
 * Shows a battle info panel that describes whatever the player is pointing at in the skill, item
 * or original-command menus. Each battle-loop tick picks a refresh routine from the battle
 * window's UI state. Each routine compares the current selection with the one it cached last time,
 * rebuilds the texts only when that selection changes, and clears everything when nothing is
 * selected. The skill and original-command routines gather skill master data, setsuna data and
 * sublimation lists and pass them to GetSubInfoTextList, which turns them into pages of notes.
 * While more than one page exists, L1 cycles through them, and Close resets every cache so the
 * next Open starts from scratch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using static Garveto.ExcelDefine;

namespace Garveto
{
	public class UiBattleListInformationWindow : UiBattleBaseWindow
	{
		/// <summary>
		/// Wraps a power-manage note whose corrected value has reached its configured maximum, so
		/// that note is shown in a different color from the others.
		/// </summary>
		private const string POW_MANAGE_MAX_TEXT_HEAD = "<color=#ff5858ff>";
		private const string POW_MANAGE_MAX_TEXT_TAIL = "</color>";

		[Header("UiBattleListInformationWindow")]
		[SerializeField] private GameObject m_goHelp		= null;
		[SerializeField] private Text m_helpText			= null;
		[SerializeField] private GameObject m_goSubInfo		= null;
		[SerializeField] private Text m_subInfoText			= null;
		[SerializeField] private GameObject m_goSetsuna		= null;
		[SerializeField] private Text m_setsunaNameText		= null;
		[SerializeField] private Text m_setsunaDescriptionText	= null;

		/// <summary>
		/// The last-selected values below are compared with the battle window's current selection
		/// to skip redundant rebuilds, and ClearInfo resets all of them.
		/// </summary>
		private BattleSpritniteParameter m_lastSelectSpritnite = null;
		private Item m_lastSelectItem = null;
		private string m_lastSelectOriginalCommandSkillId = null;
		/// <summary>
		/// Only used for Original05: a change in the count of the selected-spritnite list forces a
		/// rebuild even when the skill id is unchanged.
		/// </summary>
		private int original05SelectedSptitniteListCount = 0;

		/// <summary>
		/// Pages of the sub-info panel; the whole list is replaced by GetSubInfoTextList, which can
		/// return null, so readers check for null first.
		/// </summary>
		private List<string> m_subInfoTextList = new List<string>( 16 );
		/// <summary>
		/// Index of the page on screen; it is reset to 0 whenever the list is rebuilt and wraps
		/// back to 0 when paging past the end.
		/// </summary>
		private int m_nowSubInfoIndex = 0;


// プロパティ //

		public override bool showing
		{
			// Open, Close and UpdateBattleLoop all guard on this flag, so visibility is simply the
			// GameObject's own active state.
			get { return gameObject.activeSelf; }
		}

		public bool isMultiPageSubInfo
		{
			// True only for two or more pages; a single page has nothing to flip to, so L1 paging
			// is disabled.
			get{ return m_subInfoTextList != null && m_subInfoTextList.Count > 1; }
		}


// メソッド //

		public override void PreInitialize()
		{
		}

		/// <summary>
		/// Close returns early when the object is inactive, so ClearInfo runs here only if the
		/// window was active at this moment.
		/// </summary>
		public override void Initialize()
		{
			Awake();
			Close();
		}

		public override void Uninitialize()
		{
			Close();
		}

		public override void Open()
		{
			// Opening only activates the object; the texts are filled by the next UpdateBattleLoop
			// once it sees a selection.
			if( showing ){ return; }

			SetActive( true );
		}
		
		public override void Close()
		{
			if( showing == false ){ return; }

			// Clearing before deactivation drops the cached selections, so the first tick after
			// reopening always counts as a change and rebuilds.
			ClearInfo();
			SetActive( false );
		}

		public override void UpdateBattleLoop()
		{
			if( showing == false ){ return; }

			// States other than the three listed leave the current texts as they are, though L1
			// paging below still works.
			switch( m_battleWindow.nowUiState )
			{
				case UiBattleWindow.BattleUiState.SelectSkill:
					UpdateSkillInfo();
					break;

				case UiBattleWindow.BattleUiState.SelectItem:
					UpdateItemInfo();
					break;

				case UiBattleWindow.BattleUiState.OriginalCommand:
					UpdateOriginalCommandInfo();
					break;
			}

			// Pressing L1 advances one page and wraps: with 3 pages, index 2 becomes 3, fails the
			// range check and resets to 0.
			if( isMultiPageSubInfo && SingletonMonoBehaviour<GameManager>.instance.IsInputButton( KeyConfig.L1 ) )
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe( 0 );
				m_nowSubInfoIndex++;
				if( m_nowSubInfoIndex >= m_subInfoTextList.Count ){ m_nowSubInfoIndex = 0; }
				m_subInfoText.text = m_subInfoTextList[ m_nowSubInfoIndex ];
			}
		}

		/// <summary>
		/// Hides all three sections, empties their texts and nulls every cache, so the next
		/// non-null selection never equals a cached value.
		/// </summary>
		private void ClearInfo()
		{
			m_goHelp.SetActive( false );
			m_goSubInfo.SetActive( false );
			m_goSetsuna.SetActive( false );

			m_helpText.text = null;
			m_subInfoText.text = null;
			m_setsunaNameText.text = null;
			m_setsunaDescriptionText.text = null;

			m_lastSelectSpritnite = null;
			m_lastSelectItem = null;
			m_lastSelectOriginalCommandSkillId = null;
			original05SelectedSptitniteListCount = 0;

			// The list can be null here because GetSubInfoTextList returns null when it finds no
			// skill data or no notes.
			if( m_subInfoTextList != null ){ m_subInfoTextList.Clear(); }
			m_nowSubInfoIndex = 0;
		}

		private void UpdateSkillInfo()
		{
			// With no spritnite selected the panel is emptied rather than left showing the
			// previous skill.
			if( m_battleWindow.selectingSpritnite == null )
			{
				ClearInfo();
				return;
			}

			// Reference comparison: the same parameter object as last tick means nothing changed,
			// so the texts stay as they are.
			if( m_lastSelectSpritnite == m_battleWindow.selectingSpritnite ) { return; }
			m_lastSelectSpritnite = m_battleWindow.selectingSpritnite;

			m_helpText.text = m_lastSelectSpritnite.baseSkillDescription;
			m_goHelp.SetActive( true );

			// No mix skill or override collision ids apply in plain skill selection, so the
			// skill's own collision values drive the notes.
			m_subInfoTextList = GetSubInfoTextList
			(
				m_lastSelectSpritnite.baseMstSkillData,
				m_lastSelectSpritnite.setsunaData,
				m_lastSelectSpritnite.baseSublimationDataList
			);
			m_nowSubInfoIndex = 0;
			// A null or empty result hides the sub-info section; otherwise the first page is
			// shown.
			if( m_subInfoTextList.IsNullOrEmpty() )
			{
				m_goSubInfo.SetActive( false );
			}else{
				m_subInfoText.text = m_subInfoTextList[ m_nowSubInfoIndex ];
				m_goSubInfo.SetActive( true );
			}

			// The setsuna section appears only when the selected spritnite carries a sub
			// spritnite, showing its name and its description.
			if( m_battleWindow.selectingSpritnite.m_subSpritnite == null )
			{
				m_goSetsuna.SetActive( false );
			}else{
				m_setsunaNameText.text = BattleCommon.GetSpritniteName( m_battleWindow.selectingSpritnite.m_subSpritnite );
				m_setsunaDescriptionText.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription( m_battleWindow.selectingSpritnite.m_subSpritnite.itemId );
				m_goSetsuna.SetActive( true );
			}
		}

		/// <summary>
		/// Items get only a help description; the sub-info and setsuna sections are hidden for
		/// them.
		/// </summary>
		private void UpdateItemInfo()
		{
			if( m_battleWindow.selectingItem == null )
			{
				ClearInfo();
				return;
			}

			// The same reference-equality cache check as for skills, applied to the selected item.
			if( m_lastSelectItem == m_battleWindow.selectingItem ){ return; }
			m_lastSelectItem = m_battleWindow.selectingItem;

			m_helpText.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription( m_lastSelectItem.itemId );
			m_goHelp.SetActive( true );
			m_goSubInfo.SetActive( false );
			m_goSetsuna.SetActive( false );
		}

		private void UpdateOriginalCommandInfo()
		{
			if( m_battleWindow.originalCommandWindow.selectingOriginalCommandSkillId.IsNullOrEmpty() )
			{
				ClearInfo();
				return;
			}

			// For Original05 a rebuild happens when either the skill id or the selected-list count
			// differs: the same id with a count going from 1 to 2 still rebuilds.
			if( m_battleWindow.selectedOriginalCommand == OriginalCommand.Original05 )
			{
				if( m_lastSelectOriginalCommandSkillId == m_battleWindow.originalCommandWindow.selectingOriginalCommandSkillId &&
					original05SelectedSptitniteListCount == m_battleWindow.originalCommandWindow.originalCommand05Window.selectedSpritniteList.Count )
				{
					return;
				}

				original05SelectedSptitniteListCount = m_battleWindow.originalCommandWindow.originalCommand05Window.selectedSpritniteList.Count;
			}else{
				if( m_lastSelectOriginalCommandSkillId == m_battleWindow.originalCommandWindow.selectingOriginalCommandSkillId ){ return; }
			}

			// The cache is updated before the build so later ticks compare against this selection.
			m_lastSelectOriginalCommandSkillId = m_battleWindow.originalCommandWindow.selectingOriginalCommandSkillId;


			// 情報アップデート
			MstSkillData.Param mstSkillData = null;
			List<MstSetsunaSystemData.Param> setsunaData = null;
			List<MstSublimationData.Param> sublimationDataList = null;
			Item subSpritnite = null;
			string mixSkillId = null;
			List<string> overrideCollisionIdList = null;


			// 取得データ設定
			if( m_battleWindow.selectedOriginalCommand == OriginalCommand.Original05 )
			{
				if( m_battleWindow.selectBattleChara != null )
				{
					BattleSpritniteParameter parameter = m_battleWindow.selectBattleChara.charaStatus.GetSpritniteFromSkillId( m_lastSelectOriginalCommandSkillId );
					mixSkillId = m_battleWindow.originalCommandWindow.originalCommand05Window.CheckMixSkillPlan( parameter );
					if( mixSkillId.IsNullOrEmpty() )
					{
						if( parameter != null )
						{
							m_helpText.text = parameter.baseSkillDescription;

							mstSkillData = parameter.baseMstSkillData;
						}
					}else{
						m_helpText.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription( mixSkillId );

						mstSkillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData( mixSkillId );
					}

					if( parameter != null )
					{
						setsunaData			= parameter.setsunaData;
						sublimationDataList	= parameter.baseSublimationDataList;
						subSpritnite		= parameter.m_subSpritnite;
					}
				}
			}else if( m_battleWindow.selectedOriginalCommand == OriginalCommand.Original08 )
			{
				// Original08 takes every piece of data from the spritnite that owns the selected
				// skill id.
				if( m_battleWindow.selectBattleChara != null )
				{
					BattleSpritniteParameter parameter = m_battleWindow.selectBattleChara.charaStatus.GetSpritniteFromSkillId( m_lastSelectOriginalCommandSkillId );
					if( parameter != null )
					{
						m_helpText.text = parameter.baseSkillDescription;

						mstSkillData		= parameter.baseMstSkillData;
						setsunaData			= parameter.setsunaData;
						sublimationDataList	= parameter.baseSublimationDataList;
						subSpritnite		= parameter.m_subSpritnite;
					}
				}
			}else
			{
				// For the other commands the selection is a master skill id, while setsuna and
				// sublimation data come from the spritnite found by the separate source skill id.
				m_helpText.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription( m_lastSelectOriginalCommandSkillId );
				mstSkillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData( m_lastSelectOriginalCommandSkillId );

				string charaReplaceSkillId = m_battleWindow.originalCommandWindow.selectingSourceSkillId;
				if( m_battleWindow.selectBattleChara != null && !charaReplaceSkillId.IsNullOrEmpty() )
				{
					BattleSpritniteParameter parameter = m_battleWindow.selectBattleChara.charaStatus.GetSpritniteFromSkillId( charaReplaceSkillId );
					if( parameter != null )
					{
						setsunaData			= parameter.setsunaData;
						sublimationDataList	= parameter.baseSublimationDataList;
						subSpritnite		= parameter.m_subSpritnite;

						// For Original01 the unlocked entry's override collision ids replace the
						// skill's own collision values when building notes.
						if( m_battleWindow.selectedOriginalCommand == OriginalCommand.Original01 )
						{
							List<MstOriginalCommand0101Data.Param> dataList = m_battleWindow.originalCommandWindow.originalCommand01Window.unlocked01SkillList;
							if( !dataList.IsNullOrEmpty() )
							{
								int index = dataList.FindIndex( x => x.m_id == m_lastSelectOriginalCommandSkillId );
								if( index >= 0 )
								{
									// Building a new list means RemoveAll strips blank ids without
									// touching the master entry; an all-blank result is turned
									// into null so the skill's own values are used instead.
									overrideCollisionIdList = new List<string>( dataList[ index ].m_overrideCollisionId );
									overrideCollisionIdList.RemoveAll( OtherExtension.IsNullOrEmpty );
									if( overrideCollisionIdList.Count <= 0 ){ overrideCollisionIdList = null; }
								}
							}
						}
					}
				}
				
			}


			// 情報表示
			m_goHelp.SetActive( true );

			// Both the mix skill id and the override list go in, so Original05 can put the mix
			// name first and Original01 can use the override formulas.
			m_subInfoTextList = GetSubInfoTextList( mstSkillData, setsunaData, sublimationDataList, mixSkillId, overrideCollisionIdList );
			m_nowSubInfoIndex = 0;
			if( m_subInfoTextList.IsNullOrEmpty() )
			{
				m_goSubInfo.SetActive( false );
			}else{
				m_subInfoText.text = m_subInfoTextList[ m_nowSubInfoIndex ];
				m_goSubInfo.SetActive( true );
			}

			if( subSpritnite == null )
			{
				m_goSetsuna.SetActive( false );
			}else{
				// Unlike UpdateSkillInfo, the name here is read from the master text table by the
				// sub spritnite's item id.
				m_setsunaNameText.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName( subSpritnite.itemId, Language.Invalid, 0, true );
				m_setsunaDescriptionText.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription( subSpritnite.itemId );
				m_goSetsuna.SetActive( true );
			}
		}

		/// <summary>
		/// Builds the pages in a fixed order: mix skill name, collision values, sublimation
		/// power-manage, attack-setting power-manage, then floor passives. powerManageTypeList lets
		/// each power-manage type produce at most one page, and the first source that meets a type
		/// claims it. The method returns null when there is no skill data or when nothing was
		/// added.
		/// </summary>
		private List<string> GetSubInfoTextList( MstSkillData.Param mstSkillData, List<MstSetsunaSystemData.Param> setsunaData, List<MstSublimationData.Param> sublimationDataList, string mixSkillId = null, List<string> overrideCollisionIdList = null )
		{
			if( mstSkillData == null ){ return null; }

			List<string> textList = null;
			List<PowerManageType> powerManageTypeList = null;


			if( !mixSkillId.IsNullOrEmpty() )
			{
				// The mix skill name, when present, becomes the first page.
				textList = textList.SafeAdd( BattleCommon.GetOriginalCommandSkillName( mixSkillId ), 64 );
			}


			// 計算式データ取得
			List<MstBattleCollisionData.ValueParam> valueParamList = null;
			// Override collision ids are all merged; if none resolve to data with values, the
			// fallback below uses the skill's own collision values.
			if( !overrideCollisionIdList.IsNullOrEmpty() )
			{
				for( int i = 0; i < overrideCollisionIdList.Count; i++ )
				{
					if( overrideCollisionIdList[ i ].IsNullOrEmpty() ){ continue; }
					MstBattleCollisionData.Param collisionData = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleCollisionData( overrideCollisionIdList[ i ] );
					if( collisionData != null ) { valueParamList = valueParamList.SafeAddRange( collisionData.m_valueParamList, 64 ); }
				}
			}

			if( valueParamList.IsNullOrEmpty() )
			{
				valueParamList = BattleCommon.GetSkillCollisionValueParamList( mstSkillData );
			}

			if( !valueParamList.IsNullOrEmpty() )
			{
				for( int i = 0; i < valueParamList.Count; i++ )
				{
					MstBattleCollisionData.ValueParam collisionParam = valueParamList[ i ];
					string text = null;

					// Only hit-count and power-manage values yield pages, and the first parameter
					// holds the subtype.
					BattleCollisionValue valueType = ( BattleCollisionValue )collisionParam.m_valueType;
					if( valueType == BattleCollisionValue.HitNumManage )
					{
						HitNumManageType heteNumManageType = ( HitNumManageType )collisionParam.m_valueParam[ 0 ].ToInt();
						text = GetHitNumManageSubInfoText( heteNumManageType, collisionParam.m_valueParam );
					}else if( valueType == BattleCollisionValue.PowerManage )
					{
						PowerManageType powManageType = ( PowerManageType )collisionParam.m_valueParam[ 0 ].ToInt();
						// A power-manage type already listed is skipped, so the same type
						// appearing in several collisions yields one page.
						if( powerManageTypeList.IsNullOrEmpty() || !powerManageTypeList.Contains( powManageType ) )
						{
							text = GetPowerManageSubInfoText( powManageType, collisionParam.m_valueParam, mstSkillData );
							powerManageTypeList = powerManageTypeList.SafeAdd( powManageType, 64 );
						}
					}

					if( !text.IsNullOrEmpty() ){ textList = textList.SafeAdd( text, 64 ); }
				}
			}


			// アトリビュート、ペルソナサブスキル(パワー管理)
			if( !sublimationDataList.IsNullOrEmpty() )
			{
				for( int i = 0; i < sublimationDataList.Count; i++ )
				{
					// Each sublimation id maps to setsuna entries through BattleManager, and only
					// the power-manage entries produce notes.
					List<MstSetsunaSystemData.Param> sublimationSetsunaDataList = SingletonMonoBehaviour<BattleManager>.instance.GetSetsunaDataFromSublimationId( sublimationDataList[ i ].m_id );
					if( !sublimationSetsunaDataList.IsNullOrEmpty() )
					{
						for( int j = 0; j < sublimationSetsunaDataList.Count; j++ )
						{
							MstSetsunaSystemData.Param setsunaParam = sublimationSetsunaDataList[ j ];
							if( setsunaParam.m_valueType == ( int )SetsunaSystem.PowerManage )
							{
								PowerManageType powManageType = setsunaParam.m_param[ 0 ].ToEnum<PowerManageType>();
								if( powerManageTypeList.IsNullOrEmpty() || !powerManageTypeList.Contains( powManageType ) )
								{
									string text = GetPowerManageSubInfoText( powManageType, setsunaParam.m_param, mstSkillData );
									powerManageTypeList = powerManageTypeList.SafeAdd( powManageType, 64 );
									if( !text.IsNullOrEmpty() ){ textList = textList.SafeAdd( text, 64 ); }
								}
							}
						}
					}
				}
			}


			// アタック設定
			if( !setsunaData.IsNullOrEmpty() )
			{
				// Attack-setting notes also pass the duplicate check, and each one gets an extra
				// static text line appended after a newline.
				for( int i = 0; i < setsunaData.Count; i++ )
				{
					MstSetsunaSystemData.Param setsunaParam = setsunaData[ i ];
					if( setsunaParam.m_valueType == ( int )SetsunaSystem.PowerManage )
					{
						PowerManageType powManageType = setsunaParam.m_param[ 0 ].ToEnum<PowerManageType>();
						if( powerManageTypeList.IsNullOrEmpty() || !powerManageTypeList.Contains( powManageType ) )
						{
							string text = GetPowerManageSubInfoText( powManageType, setsunaParam.m_param, mstSkillData );
							powerManageTypeList = powerManageTypeList.SafeAdd( powManageType, 64 );
							if( !text.IsNullOrEmpty() )
							{
								text += "\n";
								text += SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "BTL0224" );
								textList = textList.SafeAdd( text, 64 );
							}
						}
					}
				}
			}


			// パッシブ(パワー管理)
			List<List<MstBattlePassiveData.Param>> floorPassiveDataList = m_battleWindow.selectBattleChara.IsBuffType( Buff.PowerUp ) ? SingletonMonoBehaviour<BattleManager>.instance.floorPassiveDataListForOriginal03 : SingletonMonoBehaviour<BattleManager>.instance.floorPassiveDataList;
			// The list read above is the Original03 variant while the selected character has the
			// PowerUp buff, otherwise the normal floor list.
			if( !floorPassiveDataList.IsNullOrEmpty() )
			{
				// Passive power-manage notes appear only for damage skills, while passive
				// hit-count notes appear regardless.
				bool isDamageSkill = BattleCommon.IsDamageSkill( mstSkillData );

				for( int passiveIndex = 0; passiveIndex < floorPassiveDataList.Count; passiveIndex++ )
				{
					List<MstBattlePassiveData.Param> passiveDataList = floorPassiveDataList[ passiveIndex ];
					if( !BattleCommon.IsPassiveActioning( passiveDataList ) ){ continue; }

					// A failed condition skips this passive, so it adds no notes in the loop below.
					bool isTermsSatisfied = true;
					for( int i = 0; i < passiveDataList.Count; i++ )
					{
						PassiveTarget termsTarget = ( PassiveTarget )passiveDataList[ i ].m_termsTarget;
						PassiveTerms termsValue = ( PassiveTerms )passiveDataList[ i ].m_termsValue;
						string[] termsParam = passiveDataList[ i ].m_termsParam;

						// Party-wide targets are checked against the party, and single targets
						// against the selected character in both roles. Any other target kind
						// counts as satisfied.
						if( termsTarget == PassiveTarget.PlayerAll || termsTarget == PassiveTarget.EnemyAll || termsTarget == PassiveTarget.All )
						{
							if( !BattleCommon.CheckPassiveTermsParty( termsTarget, termsValue, termsParam ) ){ isTermsSatisfied = false; break; }
						}else if( termsTarget == PassiveTarget.PlayerOne || termsTarget == PassiveTarget.EnemyOne || termsTarget == PassiveTarget.PlayerEnemyOne )
						{
							if( !BattleCommon.CheckPassiveTermsParsonal( m_battleWindow.selectBattleChara, m_battleWindow.selectBattleChara, termsTarget, termsValue, termsParam, false ) ) { isTermsSatisfied = false; break; }
						}
					}
					if( !isTermsSatisfied ){ continue; }

					for( int i = 0; i < passiveDataList.Count; i++ )
					{
						MstBattlePassiveData.Param passiveParam = passiveDataList[ i ];
						string text = null;

						BattleCollisionValue valueType = ( BattleCollisionValue )passiveParam.m_valueType;
						if( valueType == BattleCollisionValue.HitNumManage )
						{
							HitNumManageType heteNumManageType = passiveParam.m_valueParam[ 0 ].ToEnum<HitNumManageType>();
							text = GetHitNumManageSubInfoText( heteNumManageType, passiveParam.m_valueParam );
						}else if( valueType == BattleCollisionValue.PowerManage )
						{
							if( isDamageSkill )
							{
								PowerManageType powManageType = passiveParam.m_valueParam[ 0 ].ToEnum<PowerManageType>();
								if( powerManageTypeList.IsNullOrEmpty() || !powerManageTypeList.Contains( powManageType ) )
								{
									text = GetPowerManageSubInfoText( powManageType, passiveParam.m_valueParam, mstSkillData );
									powerManageTypeList = powerManageTypeList.SafeAdd( powManageType, 64 );
								}
							}
						}
						
						if( !text.IsNullOrEmpty() ){ textList = textList.SafeAdd( text, 64 ); }
					}
				}
			}


			return textList;
		}

		/// <summary>
		/// Returns null for types that have no text key. Only FunnelNum has a live value source,
		/// and other keyed types format 0 into the text.
		/// </summary>
		private string GetHitNumManageSubInfoText( HitNumManageType hitNumManageType, string[] valueParam )
		{
			if( !UiCommon.TEXT_KEY_HIT_NUM_MANAGE.ContainsKey( hitNumManageType ) ){ return null; }

			int value = 0;
			switch( hitNumManageType )
			{
				case HitNumManageType.FunnelNum:
					value = m_battleWindow.selectBattleChara.usableFunnelNum;
					break;
			}

			string staticText = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( UiCommon.TEXT_KEY_HIT_NUM_MANAGE[ hitNumManageType ] );
			if( staticText.IsNullOrEmpty() ){ return null; }

			// The value fills the {0} slot of the master text.
			return string.Format( staticText, value );
		}

		/// <summary>
		/// Reads the type's parameters, computes the live count and checks it against the optional
		/// cap. The value is multiplied by the correction and compared with the maximum; "none"
		/// sets the maximum to 0, which disables the check. Example: correction 0.5, maximum 2 and
		/// a count of 4 give 2.0 &gt;= 2, so the note is highlighted.
		/// </summary>
		private string GetPowerManageSubInfoText( PowerManageType powManageType, string[] valueParam, MstSkillData.Param mstSkillData )
		{
			if( !UiCommon.TEXT_KEY_POWER_MANAGE.ContainsKey( powManageType ) ){ return null; }

			int value = 0;
			bool isMax = false;

			switch( powManageType )
			{
				case PowerManageType.SameSkillCount:
				{
					float correction	= valueParam[ 1 ].ToFloat();
					PowerManageTarget target = valueParam[ 2 ].ToEnum<PowerManageTarget>();
					// The ToLower call makes "none" match in any letter case.
					float maxValue		= valueParam[ 3 ].ToLower() == "none" ? 0.0f : valueParam[ 3 ].ToFloat();
					string checkSkillId	= mstSkillData.m_id;

					// If the skill id matches an entry in this master list, that entry's source
					// skill is counted instead of the skill itself.
					List<MstOriginalCommand0701Data.Param> dataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0701DataList();
					if( !dataList.IsNullOrEmpty() )
					{
						int index = dataList.FindIndex( x => x.m_id == checkSkillId );
						if( index >= 0 ){ checkSkillId = dataList[ index ].m_sourceSkillId; }
					}

					value = BattleCommon.GetSameSkillCount( m_battleWindow.selectBattleChara, target, checkSkillId );
					float calcedManageValue = value * correction;
					isMax = maxValue > 0.0f && calcedManageValue >= maxValue;
					break;
				}
				
				case PowerManageType.CtCount:
				{
					float correction	= valueParam[ 1 ].ToFloat();
					PowerManageTarget target = valueParam[ 2 ].ToEnum<PowerManageTarget>();
					float maxValue		= valueParam[ 3 ].ToLower() == "none" ? 0.0f : valueParam[ 3 ].ToFloat();

					value = BattleCommon.GetCoolTurnCount( m_battleWindow.selectBattleChara, target );
					float calcedManageValue = value * correction;
					isMax = maxValue > 0.0f && calcedManageValue >= maxValue;
					break;
				}

				case PowerManageType.BuffDebuffCount:
				{
					// The extra count-type parameter at index 1 shifts the correction, target and
					// maximum one slot later than in the other types.
					PowerManageBuffDebuff countType	= valueParam[ 1 ].ToEnum<PowerManageBuffDebuff>();
					float correction				= valueParam[ 2 ].ToFloat();
					PowerManageTarget target		= valueParam[ 3 ].ToEnum<PowerManageTarget>();
					float maxValue					= valueParam[ 4 ].ToLower() == "none" ? 0.0f : valueParam[ 4 ].ToFloat();

					value = BattleCommon.GetBuffDebuffCount( m_battleWindow.selectBattleChara, target, countType );
					float calcedManageValue = value * correction;
					isMax = maxValue > 0.0f && calcedManageValue >= maxValue;
					break;
				}

				case PowerManageType.FunnelNum:
				{
					// One specific character id uses its own usable funnel count, and everyone
					// else uses the party total; this type never sets isMax.
					if( m_battleWindow.selectBattleChara.charaStatus.characterId == "CP_0002" )
					{
						value = m_battleWindow.selectBattleChara.usableFunnelNum;
					}else{
						value = SingletonMonoBehaviour<BattleManager>.instance.GetPartyFunnelNum( m_battleWindow.selectBattleChara );
					}
					break;
				}

				case PowerManageType.HitCount:
				{
					// Hit count has no target parameter, so its maximum sits at index 2.
					float correction	= valueParam[ 1 ].ToFloat();
					float maxValue		= valueParam[ 2 ].ToLower() == "none" ? 0.0f : valueParam[ 2 ].ToFloat();

					value = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.nowHitCount;
					float calcedManageValue = value * correction;
					isMax = maxValue > 0.0f && calcedManageValue >= maxValue;
					break;
				}

				case PowerManageType.FloorPassiveCount:
				{
					// Floor passive count has the same two-parameter layout as hit count.
					float correction	= valueParam[ 1 ].ToFloat();
					float maxValue		= valueParam[ 2 ].ToLower() == "none" ? 0.0f : valueParam[ 2 ].ToFloat();

					value = SingletonMonoBehaviour<BattleManager>.instance.availableFloorPassiveCount;
					float calcedManageValue = value * correction;
					isMax = maxValue > 0.0f && calcedManageValue >= maxValue;
					break;
				}
				
				case PowerManageType.ActionCount:
				case PowerManageType.SupportCount:
				case PowerManageType.ActionTypeCount:
				case PowerManageType.MachineryActionCount:
				case PowerManageType.OriginalCommandCount:
				case PowerManageType.PlaySetsunaCount:
				case PowerManageType.UnplaySetsunaCount:
				case PowerManageType.CounterCount:
				case PowerManageType.UncounterCount:
				case PowerManageType.ElementAttackCount:
				case PowerManageType.PlayElementCount:
				case PowerManageType.ReceiveDamageCount:
				case PowerManageType.AvoidCount:
				case PowerManageType.CriticalCount:
				case PowerManageType.TotalHitCount:
				case PowerManageType.GiveDamage:
				case PowerManageType.GiveHeal:
				{
					float correction	= valueParam[ 1 ].ToFloat();
					PowerManageTarget target		= valueParam[ 2 ].ToEnum<PowerManageTarget>();
					float maxValue		= valueParam[ 3 ].ToLower() == "none" ? 0.0f : valueParam[ 3 ].ToFloat();
					
					// Every type in this group shares the correction, target and maximum layout
					// and reads its count from one shared helper.
					value = BattleCommon.GetPowerManageCount( m_battleWindow.selectBattleChara, target, powManageType, true );

					float calcedManageValue = 0.0f;
					if( powManageType == PowerManageType.GiveDamage || powManageType == PowerManageType.GiveHeal )
					{
						// Damage and heal amounts are scaled down by 100 first: 250 damage with
						// correction 0.1 gives 2.5 × 0.1 = 0.25.
						calcedManageValue = ( value / 100.0f ) * correction;
					}else
					{
						calcedManageValue = value * correction;
					}

					isMax = maxValue > 0.0f && calcedManageValue >= maxValue;
					break;
				}
			}

			string staticText = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( UiCommon.TEXT_KEY_POWER_MANAGE[ powManageType ] );
			if( staticText.IsNullOrEmpty() ){ return null; }

			// The text shows the raw value, not the corrected one; the correction only affects the
			// maximum check.
			string text = string.Format( staticText, value );
			if( isMax )
			{
				text = POW_MANAGE_MAX_TEXT_HEAD + text + POW_MANAGE_MAX_TEXT_TAIL;
			}

			return text;
		}
	}
}
