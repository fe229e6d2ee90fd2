/*
 * Builds and runs the record screen. For each category it shows which characters, machinery,
 * enemies, items, spritnites, locations, memories and story entries the save data has unlocked,
 * with a completion percentage and a marker when something is still unbrowsed. Open starts
 * OpenCoroutine, which rebuilds every Info list from master data and save data, fills the rate
 * rows, then shows the window and plays the open animation; Update stays idle until that animation
 * reports back. A category change goes through SetCategory, which closes the child windows, waits
 * for them to hide and calls SetState. SetState is a state machine whose child-window callbacks
 * call SetState again to move deeper or back. Close removes the recorded voice cue sheets and
 * plays the close animation, whose end hides the window and invokes the callback given to Open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiRecordWindow : UiBaseWindow
	{
		/// <summary>
		/// Text ids for the two rows of the Character list. UpdateListTextId copies them into
		/// m_textIdList, and SetState turns row 0 and row 1 into State.CharacterMain and
		/// State.CharacterSub by adding the row index.
		/// </summary>
		private static readonly string[] m_characterListTextIds =
		{
			"MNU1011", // メインキャラクター
			"MNU1012"  // サブキャラクター
		};

		/// <summary>
		/// Fixed display order of the enemy categories. OpenCoroutine seeds m_enemyInfoDic with one
		/// empty list per entry, UpdateListTextId emits one list label per entry in this order, and
		/// SetState(State.Enemy) walks the same order to turn a list row back into a category.
		/// These three uses must stay aligned.
		/// </summary>
		private static readonly ExcelDefine.EnemyCategory[] m_enemyCategoryArray =
		{
			ExcelDefine.EnemyCategory.Bird,
			ExcelDefine.EnemyCategory.Beast,
			ExcelDefine.EnemyCategory.Insect,
			ExcelDefine.EnemyCategory.Plant,
			ExcelDefine.EnemyCategory.Material,
			ExcelDefine.EnemyCategory.Relic,
			ExcelDefine.EnemyCategory.Mecha,
			ExcelDefine.EnemyCategory.Monster,
			ExcelDefine.EnemyCategory.Demi,
			ExcelDefine.EnemyCategory.Human
		};

		/// <summary>
		/// Row labels for the Spritnite list. SetState casts the row index to SpritniteListItem, so
		/// the order here must match that enum: Skill, Counter, Setsuna.
		/// </summary>
		private static readonly string[] m_spritniteListTextIds =
		{
			"MNU1018", // スキル
			"MNU1019", // カウンター
			"MNU1020", // 刹那
		};

		/// <summary>
		/// Row labels for the Memory list. UpdateListTextId always adds the first entry and adds
		/// the second only when the camp memory is released, so row 1 exists only then; rows are
		/// cast to MemoryListItem.
		/// </summary>
		private static readonly string[] m_memoryListTextIds =
		{
			"MNU1007", // 記憶のかけら
			"MNU1086", // 記憶のアーティファクト
		};

		/// <summary>
		/// Row labels for the Item list, in the same order as ItemListItem, because SetState casts
		/// the chosen row index straight to that enum.
		/// </summary>
		private static readonly string[] m_itemListTextIds =
		{
			"MNU1014", // 武器
			"MNU1016", // 防具
			"MNU1008", // 消耗品
			"MNU1026", // 素材
			"MNU1041", // カテゴリ別食材
			"MNU1042", // 料理
			"MNU1027"  // 換金素材
		};

		/// <summary>
		/// Row labels for the Story list, cast to StoryListItem by row index.
		/// </summary>
		private static readonly string[] m_storyListTextIds =
		{
			"MNU1028", // 物語
			"MNU1029", // 用語録
		};

		/// <summary>
		/// Inspector-set widgets for one completion row on the top panel. m_rates holds one per
		/// category except Top, so the row for a category is m_rates[(int)category - 1].
		/// </summary>
		[Serializable]
		private class RecordRate
		{
			public Text		m_txtCategory;		// カテゴリ
			public Text		m_txtRate;			// 完了率
			public Image	m_imgNewIcon;		// NewアイコンImage
			public Image	m_imgCompleteIcon;	// 完了アイコンImage
		}

		/// <summary>
		/// Base for every listed record. It holds the master-data id and whether the save data
		/// marks the record as browsed; UpdateBrowsed uses that flag to decide each category's
		/// marker.
		/// </summary>
		public class RecordInfo
		{
			public string	m_id;
			public bool		m_isBrowsed;        //表示されたか
		}

		/// <summary>
		/// Record entry for a playable character. It holds the text id to show, which can change
		/// with story progress, the cue sheet name from the player row, and the voice lines
		/// OpenCoroutine unlocks for it.
		/// </summary>
		public class PlayerInfo : RecordInfo
		{
			public string					m_uniqueTextId;
			public string					m_voiceQueName;
			public List<VoiceInfo>			m_voiceList = new List<VoiceInfo>();

			/// <summary>
			/// Chooses m_uniqueTextId by scanning m_recordTextId in order and keeping the last
			/// usable entry. Empty entries are skipped. Entry 0 needs no condition; later entries
			/// also need scenarioProgress of at least m_recordSwitchProgress and, when a switch
			/// flag is set, an event value above zero. Example: entries {A, "", C} with progress
			/// reached and no flag give C; progress not reached gives A; all entries empty leaves
			/// the character id itself.
			/// </summary>
			public PlayerInfo( string id )
			{
				m_id             = id;
				m_uniqueTextId   = id;
				MstPlayerData.Param playerParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerData( id );
				for( int i = 0; i < playerParam.m_recordTextId.Length; ++i )
				{
					string textId = playerParam.m_recordTextId[i];
					if( textId.IsNullOrEmpty() == true )
					{
						continue;
					}
					// The switch conditions are the same for every entry after the first, so
					// either all of those entries qualify or none do.
					if( 0 < i )
					{
						if( SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress < playerParam.m_recordSwitchProgress )
						{
							continue;
						}
						if( playerParam.m_recordSwitchFlag.IsNullOrEmpty() == false &&
							SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( playerParam.m_recordSwitchFlag ) <= 0 )
						{
							continue;
						}
					}
					m_uniqueTextId = playerParam.m_recordTextId[i];
				}
				m_voiceQueName = playerParam.m_cueSheetName;
				m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed( id );
			}

			/// <summary>
			/// True when every voice line in m_voiceList is browsed, and also when the list is
			/// empty. UpdateBrowsed combines it with m_isBrowsed for the Character marker.
			/// </summary>
			public bool isBrowsedVoice
			{
				get
				{
					for( int i = 0; i < m_voiceList.Count; ++i )
					{
						if( m_voiceList[i].m_isBrowsed == false )
						{
							return false;
						}
					}
					return true;
				}
			}
		}

		/// <summary>
		/// One unlocked voice line: its master row, and whether the save data records it as browsed
		/// for the owning character.
		/// </summary>
		public class VoiceInfo : RecordInfo
		{
			public MstRecordVoiceData.Param m_param;
		}

		/// <summary>
		/// Record entry for an NPC. The text id follows the same last-usable-entry rule as
		/// PlayerInfo, and m_sortId orders m_npcInfoList through SortNpc.
		/// </summary>
		public class NpcInfo : RecordInfo
		{
			public string	m_uniqueTextId;
			public int		m_sortId;

			public NpcInfo( string id )
			{
				m_id = id;
				m_uniqueTextId = id;
				MstNpcData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetNpcData( id );
				for( int i = 0; i < param.m_recordTextId.Length; ++i )
				{
					string textId = param.m_recordTextId[i];
					if( textId.IsNullOrEmpty() == true )
					{
						continue;
					}
					if( 0 < i )
					{
						if( SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress < param.m_recordSwitchProgress )
						{
							continue;
						}
						if( param.m_recordSwitchFlag.IsNullOrEmpty() == false &&
							SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( param.m_recordSwitchFlag ) <= 0 )
						{
							continue;
						}
					}
					m_uniqueTextId = param.m_recordTextId[i];
				}
				m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed( id );
				m_sortId = param.m_recordSortId;
			}
		}

		/// <summary>
		/// Machinery record keyed by two ids. m_id holds the owning player's id (OpenCoroutine
		/// passes playerId and later reads it back as the character id), while the browsed flag is
		/// looked up under the machinery id.
		/// </summary>
		public class MachineryInfo : RecordInfo
		{
			public string m_machineryId;

			public MachineryInfo( string id, string machineryId )
			{
				m_id = id;
				m_machineryId = machineryId;
				m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed( machineryId );
			}
		}

		/// <summary>
		/// One original command of a character. When m_recordId is set it names another command of
		/// the same character that is listed in its place; m_excludeRecordRate keeps the command
		/// out of the Machinery percentage.
		/// </summary>
		public class OriginalCommandInfo : RecordInfo
		{
			public string m_characterId;
			public string m_recordId;
			public bool m_excludeRecordRate;

			public OriginalCommandInfo( string id, string characterId, bool excludeRecordRate, string recordId = null )
			{
				m_id = id;
				m_characterId = characterId;
				m_excludeRecordRate = excludeRecordRate;
				m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed( m_id );
				m_recordId = recordId;
			}
		}

		/// <summary>
		/// Enemy record holding the name text id and the list of drop items. The drop list is built
		/// from the enemy's present data and the save data's drop bitmasks.
		/// </summary>
		public class EnemyInfo : RecordInfo
		{
			public string			m_nameId = string.Empty;
			public List<DropInfo>	m_dropInfoList = new List<DropInfo>();

			public EnemyInfo( string id )
			{
				m_id = id;

				MstEnemyData.Param enemyData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData( m_id );
				// Returning here leaves m_nameId empty, the drop list empty and m_isBrowsed at its
				// default false, because the browsed lookup at the end is never reached. The
				// present-data check below returns the same way.
				if( enemyData == null )
				{
					return;
				}
				m_nameId = enemyData.m_recordNameId;

				List<MstPresentData.Param> presentParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData( enemyData.m_presentId );
				if( presentParam == null )
				{
					return;
				}

				// Two 32-bit masks per enemy. Bit n of dropItems is set once the drop whose
				// m_recordId is n + 1 has dropped; bit n of dropItemsBrowsed is set once that drop
				// has been browsed.
				uint dropItems = SingletonMonoBehaviour<SaveDataManager>.instance.GetEnemyDropItem( id );
				uint dropItemsBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.GetEnemyDropItemBrowsed( id );

				for( int i = 0; i < presentParam.Count; ++i )
				{
					// Money rows never enter the drop list or its bitmasks.
					if( presentParam[i].m_itemId == "MONEY" )
					{
						continue;
					}

					// Converts the one-based m_recordId to a bit position. Only record ids 1 to 32
					// fit in a uint, so 0, negatives and anything above 32 are skipped. Example:
					// m_recordId 3 gives index 2, which is tested with mask 1 << 2 = 4.
					int index = presentParam[i].m_recordId - 1;
					if( index < 0 || index > 31 )
					{
						continue;
					}

					// The same item can appear in several present rows. The first row creates the
					// DropInfo and later rows only merge into it. FindIndex runs immediately, so
					// the lambda reads the current value of i.
					int infoIndex = m_dropInfoList.FindIndex( info => info.m_id == presentParam[i].m_itemId );
					if( 0 <= infoIndex )
					{
						// Merging ORs the flags: once any row for the item is released or dropped,
						// the entry stays so. m_isBrowsed and m_index keep the first row's values.
						if( m_dropInfoList[infoIndex].m_isReleased == false )
						{
							m_dropInfoList[infoIndex].m_isReleased = presentParam[i].m_enableFlag.IsNullOrEmpty() == true ||
								SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( presentParam[i].m_enableFlag ) > 0;
						}

						if( m_dropInfoList[infoIndex].m_isDroped == false )
						{
							m_dropInfoList[infoIndex].m_isDroped = ( dropItems & (1 << index) ) != 0;
						}
					}
					else
					{
						// A new entry is released when its row has no enable flag or that flag's
						// event value is above zero. Its dropped and browsed states come from the
						// bit at index.
						DropInfo dropInfo = new DropInfo();
						dropInfo.m_id         = presentParam[i].m_itemId;
						dropInfo.m_isReleased = presentParam[i].m_enableFlag.IsNullOrEmpty() == true ||
						                        SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( presentParam[i].m_enableFlag ) > 0;
						dropInfo.m_isDroped   = ( dropItems & (1 << index) ) != 0;
						dropInfo.m_isBrowsed  = ( dropItemsBrowsed & (1 << index) ) != 0;
						dropInfo.m_index = index;
						m_dropInfoList.Add( dropInfo );
					}
				}
				m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed( id );
			}
		}

		/// <summary>
		/// One drop of an enemy. m_isReleased comes from the row's enable flag, m_isDroped and
		/// m_isBrowsed from the save bitmasks, and m_index is the bit position. UpdateBrowsed
		/// counts a drop as unbrowsed only when it is both released and dropped.
		/// </summary>
		public class DropInfo : RecordInfo
		{
			public bool m_isReleased;
			public bool m_isDroped;
			public int  m_index;
		}

		/// <summary>
		/// Generic list entry shared by weapons, guards, consumables, materials, ingredients, food,
		/// valuables, spritnites and memory items. m_sortId comes from Item.sortId and drives
		/// SortItem.
		/// </summary>
		public class ItemInfo : RecordInfo
		{
			public int m_sortId;
			public ItemInfo( string id, int sortId )
			{
				m_id      = id;
				m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed( id );
				m_sortId = sortId;
			}
		}

		/// <summary>
		/// One floor under an area. The constructor leaves m_sortId at 0; OpenCoroutine sets it
		/// from the floor's m_recordSortId before adding the entry.
		/// </summary>
		public class FloorInfo : RecordInfo
		{
			public int m_sortId;
			public FloorInfo( string id )
			{
				m_id        = id;
				m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed( id );
			}
		}

		/// <summary>
		/// One area in the Location category, with its shining-point counts from CreateAreaInfo and
		/// its unlocked floors. It is not a RecordInfo and has no browsed flag, so UpdateBrowsed
		/// looks only at its floors. m_areaId stays -1 until CreateAreaInfo sets it.
		/// </summary>
		public class AreaInfo
		{		
			public int               m_areaId = -1;
			public int               m_shiningPointCount;
			public int               m_shiningPointMax;
			public List<FloorInfo>   m_floorInfoList = new List<FloorInfo>();
			public int m_sortId;
		}

		/// <summary>
		/// Artifact record; its browsed state comes from the save data under the artifact id.
		/// </summary>
		public class ArtifactInfo : RecordInfo
		{
			public ArtifactInfo( string id )
			{
				m_id        = id;
				m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed( id );
			}
		}

		/// <summary>
		/// Story summary record; like ArtifactInfo it carries only the id and the browsed flag.
		/// </summary>
		public class SummaryInfo : RecordInfo
		{
			public SummaryInfo( string id )
			{
				m_id        = id;
				m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed( id );
			}
		}

		/// <summary>
		/// Glossary record; m_sortId is read from the glossary master row and drives SortGlossary.
		/// </summary>
		public class GlossaryInfo : RecordInfo
		{
			public int m_sortId;
			public GlossaryInfo( string id )
			{
				m_id      = id;
				m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordBrowsed( id );
				MstGlossaryData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlossaryDataDic()[id];
				if( param != null )
				{
					m_sortId = param.m_sortId;
				}
			}
		}

		/// <summary>
		/// The public accessors return the live collections this window owns. OpenCoroutine clears
		/// and refills the same list and dictionary instances on every open, so a reference taken
		/// earlier sees the new contents. m_textIdList, m_areaIdList and m_enemyInfoList are the
		/// exceptions: UpdateListTextId and SetState reassign them.
		/// </summary>
		public List<string> textIdList { get { return m_textIdList; } }
		public List<int> areaIdList { get { return m_areaIdList; } }

		public List<AreaInfo> areaList { get { return m_areaList; } }
		public List<PlayerInfo> playerInfoList { get { return m_playerInfoList; } }
		public List<NpcInfo> npcInfoList { get { return m_npcInfoList; } }
		public List<MachineryInfo> machineryInfoList { get { return m_machineryInfoList; } }
		public Dictionary<string, List<OriginalCommandInfo>> originalCommandInfoDic { get { return m_originalCommandInfoDic; } }
		/// <summary>
		/// Returns the static array itself, so every caller shares the one instance and its order.
		/// </summary>
		public ExcelDefine.EnemyCategory[] enemyCategoryArray { get { return m_enemyCategoryArray; } }
		public Dictionary<ExcelDefine.EnemyCategory, List<EnemyInfo>> enemyInfoDic { get { return m_enemyInfoDic; } }
		public List<EnemyInfo> enemyInfoList { get { return m_enemyInfoList; } }

		public Dictionary<string, List<ItemInfo>> weaponInfoDic { get { return m_weaponInfoDic; } }
		public List<ItemInfo> guardInfoList { get { return m_guardInfoList; } }
		public List<ItemInfo> consumptionInfoList { get { return m_consumptionInfoList; } }
		public List<ItemInfo> materialInfoList { get { return m_materialInfoList; } }
		public Dictionary<ExcelDefine.IngredientType, List<ItemInfo>> ingredientInfoDic { get { return m_ingredientInfoDic; } }
		public List<ItemInfo> foodInfoList { get { return m_foodInfoList; } }
		public List<ItemInfo> valuableInfoList { get { return m_valuableInfoList; } }
		public ExcelDefine.CharacterId selectSpritniteChara { get { return m_selectSpritniteChara; } }
		public Dictionary<ExcelDefine.CharacterId, List<ItemInfo>> spritniteSkillInfoDic { get { return m_spritniteSkillInfoDic; } }
		public Dictionary<ExcelDefine.CharacterId, List<ItemInfo>> spritniteCounterInfoDic { get { return m_spritniteCounterInfoDic; } }
		public List<ItemInfo> spritniteSetsunaInfoList { get { return m_spritniteSetsunaInfoList; } }
		public List<ItemInfo> memoryItemInfoList { get { return m_memoryItemInfoList; } }
		public List<ArtifactInfo> artifactInfoList { get { return m_artifactInfoList; } }
		public List<SummaryInfo> summaryInfoList { get { return m_summaryInfoList; } }
		public List<GlossaryInfo> glossaryInfoList { get { return m_glossaryInfoList; } }

		public List<string> addedVoiceQueSheetNameList { get { return m_addedVoiceQueSheetNameList; } }

		/// <summary>
		/// Visibility is the GameObject's active flag. Open and Close both check it so that
		/// repeated calls are ignored.
		/// </summary>
		public override bool showing { get { return gameObject.activeSelf; } }

		/// <summary>
		/// Set by OnBtnBackClicked and cleared at the top of each Update outside State.Close.
		/// </summary>
		public bool isClickedBack { get; private set; }

		/// <summary>
		/// True while animCtrl exists and reports playing; Open and Close make the same check
		/// inline.
		/// </summary>
		public bool playingAnimation
		{
			get{ return animCtrl != null && animCtrl.playing == true; }
		}

		public State state { get { return m_state; } }

		/// <summary>
		/// Starts the window hidden and tells m_pauseCtrl to ignore PauseFlag.Menu. Binds Cross, L1
		/// and R1 to the back and category arrow buttons, then registers the click handlers and
		/// their sound effects. Every entry of m_btnCategory shares OnBtnCategoryClicked, which
		/// works out the category from the button's position in the array.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			m_pauseCtrl.SetIgnorePauseFlag( PauseFlag.Menu );

			SetActive( false );

			AddInputToClickUi( KeyConfig.Cross, m_btnBack );
			AddInputToClickUi( KeyConfig.L1, m_btnCategoryLeft );
			AddInputToClickUi( KeyConfig.R1, m_btnCategoryRight );
			AddClickUiAction( m_btnBack, OnBtnBackClicked );
			for( int index = 0; index < m_btnCategory.Length; ++index )
			{
				AddClickUiAction( m_btnCategory[index], OnBtnCategoryClicked );
			}
			AddClickUiAction( m_btnCategoryLeft, OnBtnCategoryLeftClicked );
			AddClickUiAction( m_btnCategoryRight, OnBtnCategoryRightClicked );
			
			m_btnBack.seIdClicked = se_sys.CANCEL;
			m_btnCategoryLeft.seIdClicked = se_sys.FEED_PAGE;
			m_btnCategoryRight.seIdClicked = se_sys.FEED_PAGE;
		}

		/// <summary>
		/// Per-frame input handling. The early returns run in a fixed order: window closed, the one
		/// frame skipped after the open animation, still opening, a child animation of the camp
		/// menu, this window's own animation, and a category change in progress. Only when all of
		/// them pass does base.Update run, followed by the category arrows or Top-state scrolling.
		/// </summary>
		protected override void Update()
		{
			// When closed, even the click flags below are left untouched.
			if( m_state == State.Close )
			{
				return;
			}

			// The flags are cleared each processed frame, so a category step happens only for a
			// flag set again after this reset and before the checks below, and at most once.
			isClickedBack = false;
			m_isClickedCategoryLeft = false;
			m_isClickedCategoryRight = false;

			// Set by OnFinishOrCancelOpen; exactly one frame is skipped after the open animation
			// ends or is cancelled.
			if( m_waitUpdateFlag == true )
			{
				m_waitUpdateFlag = false;
				return;
			}

			if( m_isOpening == true )
			{
				return;
			}

			// メニュー子ウィンドウ出現中は何もしない
			if( SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.isPlayingChildAnimation == true )
			{
				return;
			}

			if( playingAnim == true )
			{
				// 再生中は何もしない
				return;
			}
			if( m_isChangingCategory == true )
			{
				return;
			}

			// Runs only after every early return has passed, so nothing in the base update happens
			// while opening, animating or changing category.
			base.Update();

			if( m_isClickedCategoryLeft == true )
			{
				// Steps one category to the left. When machinery is disabled the Machinery slot is
				// skipped by stepping again, and stepping left past Top (value -1) wraps to Story.
				// Example: from Enemy with machinery off, Enemy goes to Machinery and then to
				// Character.
				m_category--;
				if( m_category == Category.Machinery && SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery() == false )
				{
					m_category--;
				}
				if( m_category < 0 )
				{
					m_category = Category.Story;
				}
				// The argument-free SetCategory reuses m_category with isInitChildWindow true, so
				// the new category's child window starts fresh.
				SetCategory();
				return;
			}
			else if( m_isClickedCategoryRight == true )
			{
				// Steps right with the same Machinery skip; stepping past Story wraps to Top.
				// Example: from Character with machinery off, Character goes to Machinery and then
				// to Enemy.
				m_category++;
				if( m_category == Category.Machinery && SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery() == false )
				{
					m_category++;
				}
				if( m_category > Category.Story )
				{
					m_category = Category.Top;
				}
				SetCategory();
				return;
			}


			// Only the Top state is handled in this switch; every other state gets no per-frame
			// handling here.
			switch( m_state )
			{
			case State.Top:

				SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open( UiButtonHelpWindow.Type.ListSwitchCategory );

				int oldIndex = m_scrollIndex;
				// Highest first-row index that still fills the view. PlayLogItem.Max is 28, so
				// with, for example, 10 rows on screen the index runs from 0 to 18.
				int maxIndex = (int)PlayLogItem.Max - m_infiniteScrollView.displayItemNum;
				// Single presses wrap around at the ends, while key repeat and the L2/R2 page
				// jumps (a full screen each) clamp at them. Example with maxIndex 18: Up at 0
				// gives 18, held Up at 0 stays 0, and R2 at 15 gives 25, clamped to 18.
				bool isButtonPress = false;
					
				if( inputDown == true )
				{
					m_scrollIndex++;
					isButtonPress = true;
				}
				else if( repeatDown == true )
				{
					m_scrollIndex++;
				}
				else if( inputUp == true )
				{
					m_scrollIndex--;
					isButtonPress = true;
				}
				else if( repeatUp == true )
				{
					m_scrollIndex--;
				}
				else if( inputL2 == true || repeatL2 == true )
				{
					m_scrollIndex -= m_infiniteScrollView.displayItemNum;
				}
				else if( inputR2 == true || repeatR2 == true )
				{
					m_scrollIndex += m_infiniteScrollView.displayItemNum;
				}

				if( isButtonPress == true )
				{
					if( m_scrollIndex < 0 )
					{
						m_scrollIndex = maxIndex;
					}
					else if( m_scrollIndex > maxIndex )
					{
						m_scrollIndex = 0;
					}
				}
				else
				{
					if( m_scrollIndex < 0 )
					{
						m_scrollIndex = 0;
					}
					else if( m_scrollIndex > maxIndex )
					{
						m_scrollIndex = maxIndex;
					}
				}

				// Scrolls by moving the content rect to the row index times
				// m_infiniteScrollView.itemScale.
				RectTransform content = (RectTransform)m_scrollRect.content.transform;
				content.SetAnchoredPositionY( m_scrollIndex * m_infiniteScrollView.itemScale );

				// The cursor sound plays only when the index actually changed, so pressing against
				// a clamped end makes no sound.
				if( oldIndex != m_scrollIndex )
				{
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe( se_sys.CURSOR_MOVE );
				}

				break;
			}
		}

		/// <summary>
		/// Back from any category's top list closes the whole record window. Back from a
		/// second-level list (weapon or ingredient choice, spritnite character choice, summary or
		/// glossary) closes only m_uiRecordListWindow. In every other state only isClickedBack is
		/// set.
		/// </summary>
		public void OnBtnBackClicked( UiSelectableController clickedUi )
		{
			isClickedBack = true;
			switch( m_state )
			{
			case State.Top:
			case State.CharacterTop:
			case State.EnemyTop:
			case State.ItemTop:
			case State.SpritniteTop:
			case State.LocationTop:
			case State.MemoryTop:
			case State.StoryTop:
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe( se_sys.CANCEL );
				Close();
				break;
			case State.ItemWeaponCharacter:
			case State.ItemIngredientType:
			case State.SpritniteSkillCharacter:
			case State.SpritniteCounterCharacter:
			case State.StorySummary:
			case State.StoryGlossary:
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe( se_sys.CANCEL );
				m_uiRecordListWindow.Close( false );
				break;
			}
		}

		/// <summary>
		/// Maps the clicked button to the Category with the same index, so m_btnCategory must be
		/// ordered like the Category enum.
		/// </summary>
		public void OnBtnCategoryClicked( UiSelectableController clickedUi )
		{
			for( int index = 0; index < m_btnCategory.Length; ++index )
			{
				if( clickedUi == m_btnCategory[index] )
				{
					SetCategory( (Category)index );
					break;
				}
			}
		}

		/// <summary>
		/// Only raises a flag; Update performs the step, applying the Machinery skip and the
		/// wrap-around.
		/// </summary>
		public void OnBtnCategoryLeftClicked( UiSelectableController clickedUi )
		{
			m_isClickedCategoryLeft = true;
		}

		public void OnBtnCategoryRightClicked( UiSelectableController clickedUi )
		{
			m_isClickedCategoryRight = true;
		}

		/// <summary>
		/// Does nothing while already showing or while an animation plays. Otherwise it stores the
		/// close callback, forgets the previous session's cue sheet names, closes the button guide
		/// and sets m_isOpening, so Update stays idle until the open animation finishes.
		/// </summary>
		public void Open( Action onClose )
		{
			if( showing == true || ( animCtrl != null && animCtrl.playing == true ) )
			{
				return;
			}
			m_onClose = onClose;
			m_isChangingCategory = false;

			m_addedVoiceQueSheetNameList.Clear();

			// ボタンガイドを一度閉じる
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();

			m_isOpening = true;
			// Started on the CoroutineManager instead of this window, which is still hidden here
			// and is only shown near the end of OpenCoroutine.
			SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine( OpenCoroutine() );
		}

		/// <summary>
		/// Rebuilds every record list and completion rate, then shows the window. Each category
		/// keeps a max count of what can be recorded and a browsed count of what is unlocked; where
		/// a category checks m_excludeRecordRate, flagged rows are left out of both. The item pass
		/// yields every 200 items to spread the work over frames. At the end it labels the rate
		/// rows, enables or hides the Machinery button, resets the scroll view, selects Top and
		/// plays the open animation.
		/// </summary>
		private IEnumerator OpenCoroutine()
		{
			// 全キャラ
			
			m_playerInfoList.Clear();
			int browsedCount    = 0;  // 閲覧済み
			int maxCount        = 0;  // 全データ

			// Every player counts toward the Character max because IsEnableRecordPlayer is always
			// true; only unlocked players get a PlayerInfo and add to the browsed count.
			for (int i = 0; i < Common.m_playerCharacterIdArray.Length; i += 1)
			{
				string characterId = Common.m_playerCharacterIdArray[i];
				MstPlayerData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerData( characterId );
				if(IsEnableRecordPlayer(param))
					maxCount += 1;

				if (IsUnlockPlayer (characterId) == false)
					continue;

				browsedCount += 1;
				m_playerInfoList.Add (new PlayerInfo (characterId));
			}

			// Second pass over the same players, this time for voice lines. A voice row counts
			// toward the max for a character only when that character has a voice name in the row.
			// Players without a PlayerInfo add to the max but never to the browsed count.
			List<MstRecordVoiceData.Param> recordVoiceDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetRecordVoiceDataList();
				
			for(int i = 0; i < Common.m_playerCharacterIdArray.Length; i += 1)
			{
				string characterId = Common.m_playerCharacterIdArray[i];
				PlayerInfo playerInfo = m_playerInfoList.Find( x => x.m_id == characterId );

				for( int dataIndex = 0; dataIndex < recordVoiceDataList.Count; ++dataIndex )
				{
					MstRecordVoiceData.Param recordVoiceData = recordVoiceDataList[dataIndex];
					// Picks this character's voice-name column; a row with an empty name for the
					// character is neither counted nor listed. Ids outside CP_0001 to CP_0009
					// match no case and take every row.
					switch( characterId )
					{
					case "CP_0001":
						if( recordVoiceData.m_cp_0001_VoiceName.IsNullOrEmpty() == true ){ continue; }
						break;
					case "CP_0002":
						if( recordVoiceData.m_cp_0002_VoiceName.IsNullOrEmpty() == true ){ continue; }
						break;
					case "CP_0003":
						if( recordVoiceData.m_cp_0003_VoiceName.IsNullOrEmpty() == true ){ continue; }
						break;
					case "CP_0004":
						if( recordVoiceData.m_cp_0004_VoiceName.IsNullOrEmpty() == true ){ continue; }
						break;
					case "CP_0005":
						if( recordVoiceData.m_cp_0005_VoiceName.IsNullOrEmpty() == true ){ continue; }
						break;
					case "CP_0006":
						if( recordVoiceData.m_cp_0006_VoiceName.IsNullOrEmpty() == true ){ continue; }
						break;
					case "CP_0007":
						if( recordVoiceData.m_cp_0007_VoiceName.IsNullOrEmpty() == true ){ continue; }
						break;
					case "CP_0008":
						if( recordVoiceData.m_cp_0008_VoiceName.IsNullOrEmpty() == true ){ continue; }
						break;
					case "CP_0009":
						if( recordVoiceData.m_cp_0009_VoiceName.IsNullOrEmpty() == true ){ continue; }
						break;
					}

					maxCount++;
					if( playerInfo == null )
					{
						continue;
					}

					// A line is listed when it has been played, or its m_progress is above zero
					// and reached, or its enable flag's event value is above zero. For CP_0009
					// only, a line is also listed once CP_0007 has played the same voice type.
					// Example: m_progress 0, flag value 0 and not played means skipped, unless the
					// character is CP_0009 and CP_0007 has played that type.
					if( SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordVoicePlayed( characterId, (ExcelDefine.RecordVoiceType)recordVoiceData.m_recordVoiceType ) == false )
					{
						if( recordVoiceData.m_progress <= 0 || SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress < recordVoiceData.m_progress )
						{
							if( SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( recordVoiceData.m_enableFlag ) <= 0 )
							{
								if( characterId == "CP_0009" )
								{
									if( SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordVoicePlayed( "CP_0007", (ExcelDefine.RecordVoiceType)recordVoiceData.m_recordVoiceType ) == false )
									{
										continue;
									}
								}
								else
								{
									continue;
								}
							}
						}
					}

					// A listed line adds to the Character browsed count whether or not the line
					// itself has been browsed; its own browsed flag only feeds the New marker.
					VoiceInfo voiceInfo = new VoiceInfo();
					voiceInfo.m_param = recordVoiceData;
					voiceInfo.m_isBrowsed = SingletonMonoBehaviour<SaveDataManager>.instance.IsRecordVoiceBrowsed( characterId, (ExcelDefine.RecordVoiceType)recordVoiceData.m_recordVoiceType );

					playerInfo.m_voiceList.Add( voiceInfo );
					browsedCount++;
				}
			}

			m_npcInfoList.Clear();
			// NPC ids come from the dictionary keys. An NPC that fails IsEnableRecordNpc adds
			// nothing to the max and can never unlock, so it stays out of the rate entirely.
			List<string> npcDataList = new List<string>( SingletonMonoBehaviour<MasterDataManager>.instance.GetNpcDataDic().Keys );
			for(int i = 0; i < npcDataList.Count; i += 1)
			{
				string npcDataId = npcDataList[i];
				MstNpcData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetNpcData( npcDataId );
				if(IsEnableRecordNpc(param))
					maxCount += 1;

				if (IsUnlockNpc (npcDataId) == false)
					continue;

				browsedCount += 1;
				m_npcInfoList.Add (new NpcInfo (npcDataId));
			}
			// Sorted by m_recordSortId through SortNpc, so the key order above does not decide the
			// display order.
			m_npcInfoList.Sort( SortNpc );

			// Players, player voice lines and NPCs share one Character rate.
			SetCompleteRate( Category.Character, browsedCount, maxCount );

			// 機械人形
			int machineryBrowsedCount = 0;  // 閲覧済み
			int machineryMaxCount     = 0;  // 全データ

			// The Machinery max counts each player whose machinery row is recordable, unlocked or
			// not. The list only gets machinery of unlocked players whose machinery is itself
			// unlocked.
			m_machineryInfoList.Clear();
			List<string> recordIdList = new List<string>();
			for( int i = 0; i < Common.m_playerCharacterIdArray.Length; i += 1 )
			{
				string playerId = Common.m_playerCharacterIdArray[i];
				MstPlayerData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerData( playerId );
				MstMachineryData.Param machineryParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetMachineryData( param.m_machineryId );
				if( IsEnableRecordMachinery( machineryParam ) == true )
				{
					machineryMaxCount += 1;
					recordIdList.Add( param.m_machineryId );
				}
				
				PlayerInfo playerInfo = m_playerInfoList.Find( x => x.m_id == playerId );
				if( playerInfo == null )
				{
					continue;
				}

				if( IsUnlockMachinery( param.m_machineryId ) == false )
				{
					continue;
				}

				machineryBrowsedCount++;
				m_machineryInfoList.Add( new MachineryInfo( playerId, param.m_machineryId ) );
			}

			m_originalCommandInfoDic.Clear();

			var originalCommand0101 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0101DataList();
			var originalCommand0201 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0201DataList();
			var originalCommand0301 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0301DataList();
			var originalCommand0401 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0401DataList();
			var originalCommand0501 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0501DataList();
			var originalCommand0601 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0601DataList();
			var originalCommand0701 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0701DataList();
			var originalCommand0801 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0801DataList();
			
			// The Machinery max also counts every original command row not marked
			// m_excludeRecordRate, across all eight tables. In the CP_0008 table only rows without
			// m_recordId count, since rows with one are listed as the row they point to.
			int originalCommandCount = 0;

			foreach (var param in originalCommand0101) {
				if (param.m_excludeRecordRate == false)
					originalCommandCount += 1;
			}
			foreach (var param in originalCommand0201) {
				if (param.m_excludeRecordRate == false) 
					originalCommandCount += 1;
			}
			foreach (var param in originalCommand0301) {
				if (param.m_excludeRecordRate == false)
					originalCommandCount += 1;
			}
			foreach (var param in originalCommand0401) {
				if (param.m_excludeRecordRate == false)
					originalCommandCount += 1;
			}
			foreach (var param in originalCommand0501) {
				if (param.m_excludeRecordRate == false)
					originalCommandCount += 1;
			}
			foreach (var param in originalCommand0601) {
				if (param.m_excludeRecordRate == false)
					originalCommandCount += 1;
			}
			foreach (var param in originalCommand0701) {
				if (param.m_excludeRecordRate == false)
					originalCommandCount += 1;
			}
			for( int i = 0; i < originalCommand0801.Count; ++i )
			{
				if( originalCommand0801[i].m_recordId.IsNullOrEmpty() == true && originalCommand0801[i].m_excludeRecordRate == false )
				{
					originalCommandCount += 1;
				}
			}
			machineryMaxCount += originalCommandCount;

			// For each listed machinery, builds OriginalCommandInfo entries from that character's
			// table. A character with no matching case, such as CP_0009, gets an empty list and so
			// no dictionary entry.
			for( int i = 0; i < m_machineryInfoList.Count; ++i )
			{
				string characterId = m_machineryInfoList[i].m_id;
				List<OriginalCommandInfo> infoList = new List<OriginalCommandInfo>();
				switch( characterId )
				{
				case "CP_0001":
					for( int index = 0; index < originalCommand0101.Count; ++index )
					{
						infoList.Add( new OriginalCommandInfo( originalCommand0101[index].m_id, characterId, originalCommand0101[index].m_excludeRecordRate ) );
					}
					break;
				case "CP_0002":
					for( int index = 0; index < originalCommand0201.Count; ++index )
					{
						infoList.Add( new OriginalCommandInfo( originalCommand0201[index].m_id, characterId, originalCommand0201[index].m_excludeRecordRate ) );
					}
					break;
				case "CP_0003":
					for( int index = 0; index < originalCommand0301.Count; ++index )
					{
						infoList.Add( new OriginalCommandInfo( originalCommand0301[index].m_id, characterId, originalCommand0301[index].m_excludeRecordRate ) );
					}
					break;
				case "CP_0004":
					for( int index = 0; index < originalCommand0401.Count; ++index )
					{
						infoList.Add( new OriginalCommandInfo( originalCommand0401[index].m_id, characterId, originalCommand0401[index].m_excludeRecordRate ) );
					}
					break;
				case "CP_0005":
					for( int index = 0; index < originalCommand0501.Count; ++index )
					{
						infoList.Add( new OriginalCommandInfo( originalCommand0501[index].m_id, characterId, originalCommand0501[index].m_excludeRecordRate ) );
					}
					break;
				case "CP_0006":
					for( int index = 0; index < originalCommand0601.Count; ++index )
					{
						infoList.Add( new OriginalCommandInfo( originalCommand0601[index].m_id, characterId, originalCommand0601[index].m_excludeRecordRate ) );
					}
					break;
				case "CP_0007":
					for( int index = 0; index < originalCommand0701.Count; ++index )
					{
						infoList.Add( new OriginalCommandInfo( originalCommand0701[index].m_id, characterId, originalCommand0701[index].m_excludeRecordRate ) );
					}
					break;
				case "CP_0008":
					for( int index = 0; index < originalCommand0801.Count; ++index )
					{
						infoList.Add( new OriginalCommandInfo( originalCommand0801[index].m_id, characterId, originalCommand0801[index].m_excludeRecordRate, originalCommand0801[index].m_recordId ) );
					}
					break;
				}

				for( int index = 0; index < infoList.Count; ++index )
				{
					OriginalCommandInfo info = infoList[index];
					// Only commands the save data marks as used are listed. A character's
					// dictionary entry is created on its first used command, so characters with no
					// used command have no key.
					if( IsUnlockOriginalCommand( info.m_id ) == false )
					{
						continue;
					}

					if( m_originalCommandInfoDic.ContainsKey( characterId ) == false )
					{
						m_originalCommandInfoDic.Add( characterId, new List<OriginalCommandInfo>() );
					}
					// A used command that has m_recordId is listed as the command it names, looked
					// up in the same list, and Contains keeps each listed command once. Example:
					// rows A and B with B.m_recordId = A. Using B lists A; using both still lists
					// A once and adds one to the browsed count.
					if( info.m_recordId.IsNullOrEmpty() == false )
					{
						OriginalCommandInfo findInfo = infoList.Find( x => x.m_id == info.m_recordId );
						if( m_originalCommandInfoDic[characterId].Contains( findInfo ) == false )
						{
							m_originalCommandInfoDic[characterId].Add( findInfo );
							if( findInfo.m_excludeRecordRate == false )
							{
								machineryBrowsedCount++;
							}
						}
					}
					else if( m_originalCommandInfoDic[characterId].Contains( info ) == false )
					{
						m_originalCommandInfoDic[characterId].Add( info );
						if( info.m_excludeRecordRate == false )
						{
							machineryBrowsedCount++;
						}
					}
				}
			}

			// Machinery rate: listed machinery plus listed commands, over recordable machinery
			// plus countable commands.
			SetCompleteRate( Category.Machinery, machineryBrowsedCount, machineryMaxCount );

			// 敵情報
			int enemyBrowsedCount = 0;  // 閲覧済み
			int enemyMaxCount = 0;  // 全データ
			// Seeded with one empty list for each entry of m_enemyCategoryArray, so each of those
			// categories has a key, and therefore a list row, even with no enemies. A category
			// outside the array is added on demand below.
			m_enemyInfoDic.Clear();
			for (int i = 0; i < m_enemyCategoryArray.Length; i += 1)
			{
				m_enemyInfoDic.Add(m_enemyCategoryArray[i], new List<EnemyInfo>());
			}

			List<string> enemyIdList = SingletonMonoBehaviour<MasterDataManager>.instance.enemyIdList;
			for( int i = 0; i < enemyIdList.Count; i += 1 )
			{
				string enemyId = enemyIdList[i];
				MstEnemyData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData(enemyId);
				// The max counts recordable enemies not marked m_excludeRecordRate; IsUnlockEnemy
				// also requires that the enemy has been battled. Excluded enemies are still listed
				// below, just not counted.
				if (IsEnableRecordEnemy (param) == true && param.m_excludeRecordRate == false)
					enemyMaxCount += 1;

				if (IsUnlockEnemy(enemyId) == false)
					continue;

				MstEnemyData.Param enemyParam	= SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData( enemyId );
				ExcelDefine.EnemyCategory category = (ExcelDefine.EnemyCategory)enemyParam.m_category;
				if( m_enemyInfoDic.ContainsKey( category ) == false )
				{
					m_enemyInfoDic.Add( category, new List<EnemyInfo>() );
				}

				if( param.m_excludeRecordRate == false )
				{
					enemyBrowsedCount += 1;
				}
				m_enemyInfoDic[category].Add(new EnemyInfo(enemyId));
			}

			SetCompleteRate( Category.Enemy, enemyBrowsedCount, enemyMaxCount );

			// アイテム
			int weaponBrowsedCount			= 0;  // 閲覧済み
			// One item pass fills three counter pairs. The weapon counters feed the Item rate,
			// which also covers guards, consumables, ingredients, materials, valuables and any
			// other category. The spritnite counters feed the Spritnite rate. The artifact
			// counters start with memory items and later take the artifacts for the Memory rate.
			int spritniteBrowsedCount		= 0;
			int artifactBrowsedCount		= 0;
			int weaponMaxCount				= 0;  // 全データ
			int spritniteMaxCount			= 0;
			int artifactMaxCount			= 0;

			// The weapon, ingredient and spritnite dictionaries are seeded with fixed keys; an
			// item whose character or type is not among them is not listed.
			m_weaponInfoDic.Clear();
			m_weaponInfoDic.Add( "CP_0001", new List<ItemInfo>() );
			m_weaponInfoDic.Add( "CP_0002", new List<ItemInfo>() );
			m_weaponInfoDic.Add( "CP_0003", new List<ItemInfo>() );
			m_weaponInfoDic.Add( "CP_0004", new List<ItemInfo>() );
			m_weaponInfoDic.Add( "CP_0005", new List<ItemInfo>() );
			m_weaponInfoDic.Add( "CP_0006", new List<ItemInfo>() );
			m_weaponInfoDic.Add( "CP_0007", new List<ItemInfo>() );
			m_weaponInfoDic.Add( "CP_0008", new List<ItemInfo>() );
			m_weaponInfoDic.Add( "CP_0009", new List<ItemInfo>() );

			m_guardInfoList.Clear();

			m_consumptionInfoList.Clear();
			m_materialInfoList.Clear();
			m_ingredientInfoDic.Clear();
			m_ingredientInfoDic.Add( ExcelDefine.IngredientType.Fish, new List<ItemInfo>() );
			m_ingredientInfoDic.Add( ExcelDefine.IngredientType.Mushroom, new List<ItemInfo>() );
			m_ingredientInfoDic.Add( ExcelDefine.IngredientType.Vegetables, new List<ItemInfo>() );
			m_ingredientInfoDic.Add( ExcelDefine.IngredientType.Meat, new List<ItemInfo>() );
			m_ingredientInfoDic.Add( ExcelDefine.IngredientType.Seasoning, new List<ItemInfo>() );

			m_foodInfoList.Clear();
			m_valuableInfoList.Clear();

			m_spritniteSkillInfoDic.Clear();
			m_spritniteSkillInfoDic.Add( ExcelDefine.CharacterId.CP_0001, new List<ItemInfo>() );
			m_spritniteSkillInfoDic.Add( ExcelDefine.CharacterId.CP_0002, new List<ItemInfo>() );
			m_spritniteSkillInfoDic.Add( ExcelDefine.CharacterId.CP_0003, new List<ItemInfo>() );
			m_spritniteSkillInfoDic.Add( ExcelDefine.CharacterId.CP_0004, new List<ItemInfo>() );
			m_spritniteSkillInfoDic.Add( ExcelDefine.CharacterId.CP_0005, new List<ItemInfo>() );
			m_spritniteSkillInfoDic.Add( ExcelDefine.CharacterId.CP_0006, new List<ItemInfo>() );
			m_spritniteSkillInfoDic.Add( ExcelDefine.CharacterId.CP_0007, new List<ItemInfo>() );
			m_spritniteSkillInfoDic.Add( ExcelDefine.CharacterId.CP_0008, new List<ItemInfo>() );
			m_spritniteSkillInfoDic.Add( ExcelDefine.CharacterId.CP_0009, new List<ItemInfo>() );

			m_spritniteCounterInfoDic.Clear();
			m_spritniteCounterInfoDic.Add( ExcelDefine.CharacterId.CP_0001, new List<ItemInfo>() );
			m_spritniteCounterInfoDic.Add( ExcelDefine.CharacterId.CP_0002, new List<ItemInfo>() );
			m_spritniteCounterInfoDic.Add( ExcelDefine.CharacterId.CP_0003, new List<ItemInfo>() );
			m_spritniteCounterInfoDic.Add( ExcelDefine.CharacterId.CP_0004, new List<ItemInfo>() );
			m_spritniteCounterInfoDic.Add( ExcelDefine.CharacterId.CP_0005, new List<ItemInfo>() );
			m_spritniteCounterInfoDic.Add( ExcelDefine.CharacterId.CP_0006, new List<ItemInfo>() );
			m_spritniteCounterInfoDic.Add( ExcelDefine.CharacterId.CP_0007, new List<ItemInfo>() );
			m_spritniteCounterInfoDic.Add( ExcelDefine.CharacterId.CP_0008, new List<ItemInfo>() );
			m_spritniteCounterInfoDic.Add( ExcelDefine.CharacterId.CP_0009, new List<ItemInfo>() );

			m_spritniteSetsunaInfoList.Clear();

			m_memoryItemInfoList.Clear();

			List<string> itemIdList = SingletonMonoBehaviour<MasterDataManager>.instance.itemIdList;
			for( int index = 0; index < itemIdList.Count; ++index )
			{
				// Yields whenever index modulo 200 is 199, i.e. before items 199, 399 and so on.
				// The first frame therefore handles 199 items and each later frame 200.
				if( index % CREATE_LIST_NUM_AT_ONE_FRAME_ITEM == CREATE_LIST_NUM_AT_ONE_FRAME_ITEM - 1 )
				{
					yield return new WaitForEndOfFrame();
				}

				string itemId = itemIdList[index];

				// An Item is built per id to read its category, sort id and typed parameters.
				Item item = new Item();
				item.Initialize( itemId );
				// Max counts by category: spritnites, weapons and guards only when not excluded;
				// memory items always go to the artifact counter; every other category,
				// ingredients and consumables included, always adds to the Item max.
				switch( item.category )
				{
				case ItemCategory.Spritnite:
					ItemSpritniteParameter spritniteParam = item.GetParameter<ItemSpritniteParameter>();
					if( spritniteParam != null )
					{
						if( spritniteParam.masterData.m_excludeRecordRate == false )
						{
							spritniteMaxCount++;
						}
					}
					break;
				case ItemCategory.Weapon:
					ItemWeaponParameter weaponParam = item.GetParameter<ItemWeaponParameter>();
					if( weaponParam != null )
					{
						if( weaponParam.masterData.m_excludeRecordRate == false )
						{
							weaponMaxCount++;
						}
					}
					break;
				case ItemCategory.Guard:
					ItemGuardParameter guardParam = item.GetParameter<ItemGuardParameter>();
					if( guardParam != null )
					{
						if( guardParam.masterData.m_excludeRecordRate == false )
						{
							weaponMaxCount++;
						}
					}
					break;
				case ItemCategory.Memory:
					artifactMaxCount++;
					break;
				default:
					weaponMaxCount++;
					break;
				}

				// An item is listed only when IsItemNew returns true for it; the category rules
				// below then pick its list and decide whether it counts.
				if (IsUnlockItem (itemId) == false)
					continue;

				switch (item.category)
				{
				case ItemCategory.Weapon:
					ItemWeaponParameter param = item.GetParameter<ItemWeaponParameter> ();
					// Weapons of players without a PlayerInfo are neither listed nor counted.
					if (m_playerInfoList.Find (x => x.m_id == param.masterData.m_characterId) == null)
						break;
							
					if (m_weaponInfoDic.ContainsKey (param.masterData.m_characterId) == true)
					{
						m_weaponInfoDic [param.masterData.m_characterId].Add (new ItemInfo (itemId, item.sortId));
						if (param.masterData.m_excludeRecordRate == false)
							weaponBrowsedCount ++;
					}
					break;
				case ItemCategory.Consumption:
					ItemConsumptionParameter consumptionParam = item.GetParameter<ItemConsumptionParameter>();
					// Consumables are split into food and non-food lists, but both count toward
					// the Item rate.
					if( consumptionParam.isFoodItem == true )
					{
						m_foodInfoList.Add( new ItemInfo( itemId, item.sortId ) );
					}
					else
					{
						m_consumptionInfoList.Add( new ItemInfo( itemId, item.sortId ) );
					}
					weaponBrowsedCount++;
					break;
				case ItemCategory.Ingredient:
					ItemIngredientParameter ingredientParam = item.GetParameter<ItemIngredientParameter>();
					// Only the five seeded ingredient types are listed and counted; any other type
					// is dropped.
					if( m_ingredientInfoDic.ContainsKey( (ExcelDefine.IngredientType)ingredientParam.masterData.m_ingredientType ) == true )
					{
						m_ingredientInfoDic[(ExcelDefine.IngredientType)ingredientParam.masterData.m_ingredientType].Add( new ItemInfo( itemId, item.sortId ) );
						weaponBrowsedCount++;
					}
					break;
				case ItemCategory.Spritnite:
					ItemSpritniteParameter spritniteParameter = item.GetParameter<ItemSpritniteParameter>();
					ExcelDefine.SpritniteCategory spritniteCategory = spritniteParameter.GetSpritniteCategory();
					switch( spritniteCategory )
					{
					case ExcelDefine.SpritniteCategory.Command:
						//スキルスニット
						{
							// A skill spritnite is added to the list of every unlocked character
							// whose bit is set in its m_characterId mask. It counts once toward
							// the browsed total, and only if at least one character listed it.
							bool isListed = false;
							for( int charaIndex = 0; charaIndex < Common.m_playerCharacterIdArray.Length; ++charaIndex )
							{
								string strCharaId = Common.m_playerCharacterIdArray[charaIndex];
								PlayerInfo playerInfo = m_playerInfoList.Find( x => x.m_id == strCharaId );
								if( playerInfo == null )
								{
									continue;
								}
								ExcelDefine.CharacterId charaId = GetExcelDefineCharacterId( strCharaId );
								// m_characterId is read as a CharacterId flags value; HasFlag
								// tests whether this character's bit is set.
								if( ((ExcelDefine.CharacterId)spritniteParameter.masterData.m_characterId).HasFlag( charaId ) == true )
								{
									isListed = true;
									m_spritniteSkillInfoDic[charaId].Add( new ItemInfo( itemId, item.sortId ) );
								}
							}
							if( isListed == true && spritniteParameter.masterData.m_excludeRecordRate == false )
							{
								spritniteBrowsedCount++;
							}
							break;
						}
					case ExcelDefine.SpritniteCategory.Counter:
						//カウンタースニット
						{
							bool isListed = false;
							for( int charaIndex = 0; charaIndex < Common.m_playerCharacterIdArray.Length; ++charaIndex )
							{
								string strCharaId = Common.m_playerCharacterIdArray[charaIndex];
								PlayerInfo playerInfo = m_playerInfoList.Find( x => x.m_id == strCharaId );
								if( playerInfo == null )
								{
									continue;
								}
								ExcelDefine.CharacterId charaId = GetExcelDefineCharacterId( strCharaId );
								if( ((ExcelDefine.CharacterId)spritniteParameter.masterData.m_characterId).HasFlag( charaId ) == true )
								{
									isListed = true;
									m_spritniteCounterInfoDic[charaId].Add( new ItemInfo( itemId, item.sortId ) );
								}
							}
							if( isListed == true && spritniteParameter.masterData.m_excludeRecordRate == false )
							{
								spritniteBrowsedCount++;
							}
							break;
						}
					// Setsuna spritnites share one list with no character filter.
					case ExcelDefine.SpritniteCategory.Setsuna:
						m_spritniteSetsunaInfoList.Add( new ItemInfo( itemId, item.sortId ) );
						if( spritniteParameter.masterData.m_excludeRecordRate == false )
						{
							spritniteBrowsedCount++;
						}
						break;
					}
					break;
				// Guards are always listed; the null check affects only the browsed count.
				case ItemCategory.Guard:
					ItemGuardParameter guardParameter = item.GetParameter<ItemGuardParameter>();
					m_guardInfoList.Add( new ItemInfo( itemId, item.sortId ) );
					if( guardParameter != null && guardParameter.masterData.m_excludeRecordRate == false )
					{
						weaponBrowsedCount++;
					}
					break;
				case ItemCategory.Material:
					m_materialInfoList.Add( new ItemInfo( itemId, item.sortId ) );
					weaponBrowsedCount++;
					break;
				case ItemCategory.Valuable:
					m_valuableInfoList.Add( new ItemInfo( itemId, item.sortId ) );
					weaponBrowsedCount++;
					break;
				// Memory items count into the artifact browsed counter, which the artifact pass
				// below adds to.
				case ItemCategory.Memory:
					m_memoryItemInfoList.Add(new ItemInfo(itemId, item.sortId));
					artifactBrowsedCount++;
					break;
				}
			}

			// Every list is sorted ascending by m_sortId through SortItem. List.Sort is not
			// stable, so items with equal sort ids may come out in any order.
			m_weaponInfoDic["CP_0001"].Sort( SortItem );
			m_weaponInfoDic["CP_0002"].Sort( SortItem );
			m_weaponInfoDic["CP_0003"].Sort( SortItem );
			m_weaponInfoDic["CP_0004"].Sort( SortItem );
			m_weaponInfoDic["CP_0005"].Sort( SortItem );
			m_weaponInfoDic["CP_0006"].Sort( SortItem );
			m_weaponInfoDic["CP_0007"].Sort( SortItem );
			m_weaponInfoDic["CP_0008"].Sort( SortItem );
			m_weaponInfoDic["CP_0009"].Sort( SortItem );
			m_guardInfoList.Sort( SortItem );
			m_consumptionInfoList.Sort( SortItem );
			m_materialInfoList.Sort( SortItem );
			m_ingredientInfoDic[ExcelDefine.IngredientType.Fish].Sort( SortItem );
			m_ingredientInfoDic[ExcelDefine.IngredientType.Mushroom].Sort( SortItem );
			m_ingredientInfoDic[ExcelDefine.IngredientType.Vegetables].Sort( SortItem );
			m_ingredientInfoDic[ExcelDefine.IngredientType.Meat].Sort( SortItem );
			m_ingredientInfoDic[ExcelDefine.IngredientType.Seasoning].Sort( SortItem );
			m_foodInfoList.Sort( SortItem );
			m_valuableInfoList.Sort( SortItem );
			m_spritniteSkillInfoDic[ExcelDefine.CharacterId.CP_0001].Sort( SortItem );
			m_spritniteSkillInfoDic[ExcelDefine.CharacterId.CP_0002].Sort( SortItem );
			m_spritniteSkillInfoDic[ExcelDefine.CharacterId.CP_0003].Sort( SortItem );
			m_spritniteSkillInfoDic[ExcelDefine.CharacterId.CP_0004].Sort( SortItem );
			m_spritniteSkillInfoDic[ExcelDefine.CharacterId.CP_0005].Sort( SortItem );
			m_spritniteSkillInfoDic[ExcelDefine.CharacterId.CP_0006].Sort( SortItem );
			m_spritniteSkillInfoDic[ExcelDefine.CharacterId.CP_0007].Sort( SortItem );
			m_spritniteSkillInfoDic[ExcelDefine.CharacterId.CP_0008].Sort( SortItem );
			m_spritniteSkillInfoDic[ExcelDefine.CharacterId.CP_0009].Sort( SortItem );
			m_spritniteCounterInfoDic[ExcelDefine.CharacterId.CP_0001].Sort( SortItem );
			m_spritniteCounterInfoDic[ExcelDefine.CharacterId.CP_0002].Sort( SortItem );
			m_spritniteCounterInfoDic[ExcelDefine.CharacterId.CP_0003].Sort( SortItem );
			m_spritniteCounterInfoDic[ExcelDefine.CharacterId.CP_0004].Sort( SortItem );
			m_spritniteCounterInfoDic[ExcelDefine.CharacterId.CP_0005].Sort( SortItem );
			m_spritniteCounterInfoDic[ExcelDefine.CharacterId.CP_0006].Sort( SortItem );
			m_spritniteCounterInfoDic[ExcelDefine.CharacterId.CP_0007].Sort( SortItem );
			m_spritniteCounterInfoDic[ExcelDefine.CharacterId.CP_0008].Sort( SortItem );
			m_spritniteCounterInfoDic[ExcelDefine.CharacterId.CP_0009].Sort( SortItem );
			m_spritniteSetsunaInfoList.Sort( SortItem );
			m_memoryItemInfoList.Sort( SortItem );

			// The Memory rate is not set here because its counters still wait for the artifact
			// pass.
			SetCompleteRate( Category.Item, weaponBrowsedCount, weaponMaxCount );
			SetCompleteRate( Category.Spritnite, spritniteBrowsedCount, spritniteMaxCount );

			//場所
			int locationBrowsedCount = 0; //閲覧済み
			int locationMaxCount = 0;  //全データ
			m_areaList.Clear();

			Dictionary<string, List<MstFloorData.Param>> floorDataDic = SingletonMonoBehaviour<MasterDataManager>.instance.GetFloorDataDic();
			List<string> floorIdList = new List<string>(floorDataDic.Keys);

			// Areas 1 to 8 that the save data marks as entered get an AreaInfo even when none of
			// their floors is unlocked.
			for( int areaId = 1; areaId <= 8; ++areaId )
			{
				if( !SingletonMonoBehaviour<SaveDataManager>.instance.IsAreaIn( areaId ) ) continue;
					
				CreateAreaInfo( areaId );
			}
			
			// Each floor id maps to a list of rows. The first row with m_disableRecord false
			// supplies the area, sort id and exclusion flag, and a floor with no such row is
			// skipped entirely.
			for( int i = 0; i < floorIdList.Count; i += 1 )
			{
				string floorId = floorIdList[i];
				List<MstFloorData.Param> floorParamList = SingletonMonoBehaviour<MasterDataManager>.instance.GetFloorDataList( floorId );
				int enableIndex = GetEnableIndexFromFloorDataList( floorParamList );
				if( enableIndex < 0 )
				{
					continue;
				}
				// Once enableIndex is found, IsEnableRecordFloor is true here, so the max counts
				// every floor whose enabled row is not excluded.
				if( IsEnableRecordFloor( floorParamList ) == true && floorParamList[enableIndex].m_excludeRecordRate == false )
				{
					locationMaxCount++;
				}
				if( IsUnlockFloor( floorId ) == false )
				{
					continue;
				}
				int areaId = floorParamList[enableIndex].m_areaId;
				int areaIndex = m_areaList.FindIndex( x => x.m_areaId == areaId );
				// A floor whose area does not exist yet gets it from CreateAreaInfo, which
				// appends, so the new area is the last element.
				if( areaIndex < 0 )
				{
					CreateAreaInfo( areaId );
					areaIndex = m_areaList.Count - 1;
				}

				if( floorParamList[enableIndex].m_excludeRecordRate == false )
				{
					locationBrowsedCount++;
				}
				FloorInfo floorInfo = new FloorInfo( floorId );
				floorInfo.m_sortId = floorParamList[enableIndex].m_recordSortId;
				m_areaList[areaIndex].m_floorInfoList.Add( floorInfo );
			}

			// Areas are sorted by the area master sort id and floors within an area by
			// m_recordSortId. The Location list rows and m_selectIndex both index this sorted
			// m_areaList.
			m_areaList.Sort( SortArea );
			for( int i = 0; i < m_areaList.Count; ++i )
			{
				if( m_areaList[i].m_floorInfoList.Count > 1 )
				{
					m_areaList[i].m_floorInfoList.Sort( SortFloor );
				}
			}


			SetCompleteRate( Category.Location, locationBrowsedCount, locationMaxCount );

			// アーティファクト
			m_artifactInfoList.Clear();
			List<MstArtifactData.Param> artifactDataList	= SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactDataAllList();	// ゲーム設定にかかわらず、すべて取得
			for( int i = 0; i < artifactDataList.Count; i += 1 )
			{
				// Rows with m_artifactType 1 are neither counted nor listed.
				if( artifactDataList[i].m_artifactType == 1 )
				{
					continue;
				}
				string id = artifactDataList[i].m_id;
				// Artifacts unlock once the save data reports them as placed; these counts add to
				// the memory-item counts from the item pass.
				if( IsEnableRecordArtifact( id ) == true && artifactDataList[i].m_excludeRecordRate == false )
				{
					artifactMaxCount++;
				}
				if( IsUnlockArtifact( id ) == false )
				{
					continue;
				}
				if( artifactDataList[i].m_excludeRecordRate == false )
				{
					artifactBrowsedCount++;
				}
				m_artifactInfoList.Add( new ArtifactInfo( id ) );
			}
			// Memory rate: listed memory items plus artifacts, over all memory items plus
			// countable artifacts.
			SetCompleteRate( Category.Memory, artifactBrowsedCount, artifactMaxCount );

			//ストーリー
			int storyBrowsedCount = 0; //閲覧済み
			int storyMaxCount = 0; //全データ
			m_summaryInfoList.Clear();
			// Summaries keep the order in which the dictionary yields its keys; glossaries are
			// sorted below by sort id.
			List<string> summaryIdList = new List<string>(SingletonMonoBehaviour<MasterDataManager>.instance.GetSummaryDataDic().Keys);
			for( int i = 0; i < summaryIdList.Count; i += 1 )
			{
				string summaryId = summaryIdList[i];
				MstSummaryData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetSummaryDataDic()[summaryId];
				if( IsEnableRecordSummary( param ) == true )
				{
					storyMaxCount ++;
				}
				if( IsUnlockSummary( summaryId ) == false )
				{
					continue;
				}
				storyBrowsedCount ++;
				m_summaryInfoList.Add( new SummaryInfo( summaryId ) );
			}

			m_glossaryInfoList.Clear();
			List<string> glossaryIdList = new List<string>( SingletonMonoBehaviour<MasterDataManager>.instance.GetGlossaryDataDic().Keys );
			for( int i = 0; i < glossaryIdList.Count; i += 1 )
			{
				string glossaryId = glossaryIdList[i];
				MstGlossaryData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlossaryDataDic()[glossaryId];
				if( IsEnableRecordGlossary( param ) == true )
				{
					storyMaxCount++;
				}
				if( IsUnlockGlossary( glossaryId ) == false )
				{
					continue;
				}
				storyBrowsedCount++;
				m_glossaryInfoList.Add( new GlossaryInfo( glossaryId ) );
			}
			m_glossaryInfoList.Sort( SortGlossary );

			// Summaries and glossary entries share one Story rate.
			SetCompleteRate( Category.Story, storyBrowsedCount, storyMaxCount );

			// Rate row i is labelled with category i + 1, since Top has no row. With machinery
			// disabled, its row shows the MNU0043 static text instead of the category name.
			for( int i = 0; i < m_rates.Length; ++i )
			{
				Category category = (Category)(i + 1);
				switch( category )
				{
				case Category.Machinery:
					if( SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery() == true )
					{
						m_rates[i].m_txtCategory.text = GetCategoryText( category );
					}
					else
					{
						m_rates[i].m_txtCategory.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0043" );
					}
					break;
				default:
					m_rates[i].m_txtCategory.text = GetCategoryText( category );
					break;
				}

			}

			SetActive( true );
			// With machinery disabled the Machinery button can be neither clicked, selected nor
			// seen, in line with the skip in Update and the guard in SetCategory.
			if( SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery() == true )
			{
				m_btnCategory[(int)Category.Machinery].EnableClick();
				m_btnCategory[(int)Category.Machinery].EnableSelect();
				m_btnCategory[(int)Category.Machinery].gameObject.SetActive(true);
			}
			else
			{
				m_btnCategory[(int)Category.Machinery].DisableClick();
				m_btnCategory[(int)Category.Machinery].DisableSelect();
				m_btnCategory[(int)Category.Machinery].gameObject.SetActive(false);
			}

			// ItemListItem.Max is 7, so the scroll view is initialized for 28 entries, the same
			// count as PlayLogItem.Max, which bounds the Top-state scroll.
			m_infiniteScrollView.Initialize( (int)ItemListItem.Max + 21 );

			// Entering Top also runs UpdateBrowsed through SetState, so the New markers reflect
			// the lists just built.
			SetCategory( Category.Top );

			// m_isOpening stays true until OnFinishOrCancelOpen, so no input reaches the window
			// while the animation runs.
			PlayAnimationOpen();
		}

		/// <summary>
		/// Does nothing while hidden or animating. Sets State.Close first so Update stops at once,
		/// turns off the UI light probes if a light manager exists, removes every cue sheet in
		/// m_addedVoiceQueSheetNameList, closes the menu title and plays the close animation.
		/// Hiding and the Open callback follow when that animation finishes or is cancelled.
		/// </summary>
		public void Close()
		{
			if( showing == false || ( animCtrl != null && animCtrl.playing == true ) )
			{
				return;
			}

			m_state = State.Close;
			m_isOpening = false;
			
			var light = RenderManager.LightManager;
			if( light != null ) {
				light.DisableUILightProbes();
			}

			for (int i = 0; i < m_addedVoiceQueSheetNameList.Count; i++)
			{
				SingletonMonoBehaviour<SoundManager>.instance.RemoveCueSheet (m_addedVoiceQueSheetNameList [i]);
			}

			SingletonMonoBehaviour<UiManager>.instance.uiMenuTitleWindow.Close();

			PlayAnimationClose();
		}
		
		/// <summary>
		/// Category.Machinery is refused while machinery is disabled. isInitChildWindow is true
		/// only when the category actually changes; choosing the current category again reloads it
		/// with false.
		/// </summary>
		private void SetCategory( Category category )
		{
			if( category == Category.Machinery && SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery() == false )
			{
				return;
			}

			bool isInitChildWindow = ( m_category != category );
			m_category = category;
			SetCategory( isInitChildWindow );
		}

		/// <summary>
		/// Closes all five child windows and leaves the rest to SetCategoryCoroutine, which waits
		/// for them to hide. Unlike OpenCoroutine, this coroutine runs on this component.
		/// </summary>
		private void SetCategory( bool isInitChildWindow = true )
		{
			m_uiRecordListWindow.Close( true );
			m_uiRecordWindowCharacter.Close( true );
			m_uiRecordWindowItem.Close( true );
			m_uiRecordWindowArtifact.Close( true );
			m_uiRecordWindowLocation.Close( true );

			m_isChangingCategory = false;
			StartCoroutine( SetCategoryCoroutine( isInitChildWindow ) );
		}

		private IEnumerator SetCategoryCoroutine( bool isInitChildWindow )
		{
			// Waits until both the list window and the character window report not showing; the
			// item, artifact and location windows are not waited for.
			yield return new WaitWhile( ()=>
			{
				return m_uiRecordListWindow.showing || m_uiRecordWindowCharacter.showing;
			} );

			UiSelectableController btnCategory = m_btnCategory[(int)m_category];
			// Moves the highlight under the chosen category button; SetAsFirstSibling makes it
			// draw before, and therefore behind, the button's other children.
			m_transSelectedCategoryUi.SetParent( btnCategory.rectTransform, false );
			m_transSelectedCategoryUi.SetAsFirstSibling();
			UpdateTitleText();
			UpdateListTextId();

			// The row index resets to 0 on every category change; the top list states get
			// defaultIndex 0 from SetState's default.
			m_selectIndex = 0;
			switch( m_category )
			{
				case Category.Top:
					SetState( State.Top, isInitChildWindow );
					break;
				case Category.Character:
					SetState( State.CharacterTop, isInitChildWindow );
					break;
				case Category.Machinery:
					SetState( State.Machinery, isInitChildWindow );
					break;
				case Category.Enemy:
					SetState( State.EnemyTop, isInitChildWindow );
					break;
				case Category.Item:
					SetState( State.ItemTop, isInitChildWindow );
					break;
				case Category.Spritnite:
					SetState( State.SpritniteTop, isInitChildWindow );
					break;
				case Category.Location:
					SetState( State.LocationTop, isInitChildWindow );
					break;
				case Category.Memory:
					SetState( State.MemoryTop, isInitChildWindow );
					break;
				case Category.Story:
					SetState( State.StoryTop, isInitChildWindow );
					break;
			}

			m_isChangingCategory = false;
		}

		/// <summary>
		/// Enters a state and opens the matching child window. List states pass a callback that
		/// receives the chosen row and calls SetState again to go deeper or back. Detail windows
		/// get a close callback that returns to their list, so all navigation is a chain of these
		/// calls. The states that pass it forward defaultIndex to the list window.
		/// </summary>
		private void SetState( State state, bool isInitChildWindow = true, int defaultIndex = 0 )
		{
			m_state = state;

			switch( m_state )
			{
			// Top shows the summary panel, closes the list, clears the selection and every
			// description and detail panel, and refreshes the New markers.
			case State.Top:
				m_goTop.SetActive( true );
				m_goListRoot.SetActive( false );
				m_uiRecordListWindow.Close( false );
				SetSelectUi( null );
				CloseDescription();
				CloseDetail();
				CloseDetailLarge();

				UpdateBrowsed();
				break;

			case State.CharacterTop:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					{
						if( selectedIndex >= 0 )
						{
							// Relies on CharacterMain and CharacterSub being consecutive in State:
							// row 0 gives CharacterMain and row 1 gives CharacterSub.
							SetState( State.CharacterMain + selectedIndex );
						}
					},
					isInitChildWindow
				);
				break;

			case State.CharacterMain:
				m_uiRecordWindowCharacter.Open( UiRecordWindowCharacter.Type.CharacterMain, OnCloseCharacterWindow );
				break;

			case State.CharacterSub:
				m_uiRecordWindowCharacter.Open( UiRecordWindowCharacter.Type.CharacterSub, OnCloseCharacterWindow );
				break;

			case State.Machinery:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				// Machinery has no list level. Its character window opens directly, and closing it
				// closes the whole record window through OnCloseCharacterWindowMachinery.
				m_uiRecordWindowCharacter.Open( UiRecordWindowCharacter.Type.Machinery, OnCloseCharacterWindowMachinery );
				break;

			case State.EnemyTop:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					{
						if( selectedIndex >= 0 )
						{
							SetState( State.Enemy );
						}
					},
					isInitChildWindow
				);
				break;

			case State.Enemy:
				// Reads the list window's current selection, not the callback's value. Only
				// categories present in m_enemyInfoDic are counted, in array order, so row n picks
				// the n-th present category. Example: row 2 is Insect when Bird and Beast are
				// present. With no match, m_enemyInfoList keeps its previous list.
				if( m_uiRecordListWindow.selectedIndex < 0 )
				{
					break;
				}
				int infoArrayIndex = 0;
				for( int i = 0; i < m_enemyCategoryArray.Length; ++i )
				{
					if( m_enemyInfoDic.ContainsKey( m_enemyCategoryArray[i] ) == false )
					{
						continue;
					}
					if( infoArrayIndex >= m_uiRecordListWindow.selectedIndex )
					{
						m_enemyInfoList = m_enemyInfoDic[m_enemyCategoryArray[i]];
						break;
					}
					infoArrayIndex++;
				}

				m_uiRecordWindowCharacter.Open( UiRecordWindowCharacter.Type.Enemy, OnCloseCharacterWindow );
				break;

			case State.ItemTop:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					{
						// The row index is cast to ItemListItem. Weapon and Ingredient lead to a
						// second selection list; the other rows choose m_itemInfoList and open the
						// item window. m_selectIndex keeps the row so that closing the item window
						// reopens ItemTop on it.
						switch( (ItemListItem)selectedIndex )
						{
						case ItemListItem.Weapon:
							SetState( State.ItemWeaponCharacter );
							break;
						case ItemListItem.Guard:
							m_itemInfoList = m_guardInfoList;
							SetState( State.Item );
							break;
						case ItemListItem.Consumption:
							m_itemInfoList = m_consumptionInfoList;
							SetState( State.Item );
							break;
						case ItemListItem.Material:
							m_itemInfoList = m_materialInfoList;
							SetState( State.Item );
							break;
						case ItemListItem.Ingredient:
							SetState( State.ItemIngredientType );
							break;
						case ItemListItem.Food:
							m_itemInfoList = m_foodInfoList;
							SetState( State.Item );
							break;
						case ItemListItem.Valuable:
							m_itemInfoList = m_valuableInfoList;
							SetState( State.Item );
							break;
						}
						m_selectIndex = selectedIndex;
					},
					isInitChildWindow,
					defaultIndex
				);
				break;

			case State.Item:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordWindowItem.Open( m_itemInfoList, () =>
					{
						SetState( State.ItemTop, true, m_selectIndex );
					},
					true
				);
				break;

			case State.ItemWeaponCharacter:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				// Rows index m_playerInfoList, i.e. the unlocked players in
				// Common.m_playerCharacterIdArray order. A negative row returns to ItemTop; a row
				// past the list is ignored.
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					{
						if( selectedIndex < 0 )
						{
							SetState( State.ItemTop );
						}
						else if( selectedIndex < m_playerInfoList.Count )
						{
							m_itemInfoList = m_weaponInfoDic[m_playerInfoList[selectedIndex].m_id];
							m_selectIndex = selectedIndex;
							SetState( State.ItemWeapon );
						}
					},
					isInitChildWindow
				);
				break;

			case State.ItemWeapon:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordWindowItem.Open( m_itemInfoList, () =>
					{
						// Returns to the character choice with isInitChildWindow false.
						SetState( State.ItemWeaponCharacter, false );
					},
					true
				);
				break;

			case State.ItemIngredientType:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					{
						// Row n maps to IngredientType n + 1. A negative row, or a type with no
						// seeded list, returns to ItemTop with the Ingredient row preselected.
						if( selectedIndex < 0 || m_ingredientInfoDic.ContainsKey( (ExcelDefine.IngredientType)selectedIndex + 1 ) == false )
						{
							SetState( State.ItemTop, true, (int)ItemListItem.Ingredient );
						}
						else
						{
							m_itemInfoList = m_ingredientInfoDic[(ExcelDefine.IngredientType)selectedIndex + 1];
							SetState( State.ItemIngredient );
						}
					},
					isInitChildWindow
				);
				break;

			case State.ItemIngredient:
				m_goTop.SetActive(false);
				m_goListRoot.SetActive(true);
				m_uiRecordWindowItem.Open( m_itemInfoList, () =>
					{
						SetState( State.ItemIngredientType, false );
					},
					true
				);
				break;

			case State.SpritniteTop:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					{
						switch( (SpritniteListItem)selectedIndex )
						{
						case SpritniteListItem.Skill:
							SetState( State.SpritniteSkillCharacter );
							break;
						case SpritniteListItem.Counter:
							SetState( State.SpritniteCounterCharacter );
							break;
						case SpritniteListItem.Setsuna:
							SetState( State.SpritniteSetsuna );
							break;
						}
						m_selectIndex = selectedIndex;
					},
					isInitChildWindow,
					defaultIndex
				);
				break;

			case State.SpritniteSkillCharacter:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					{
						if( selectedIndex < 0 )
						{
							SetState( State.SpritniteTop );
						}
						else if( selectedIndex < m_playerInfoList.Count )
						{
							// Parses the player id string into CharacterId by member name, so
							// every id in m_playerInfoList must also be a member name of that
							// enum. The choice is kept in m_selectSpritniteChara and exposed by
							// selectSpritniteChara.
							m_selectSpritniteChara = (ExcelDefine.CharacterId)Enum.Parse(typeof(ExcelDefine.CharacterId), m_playerInfoList[selectedIndex].m_id);

							m_itemInfoList = m_spritniteSkillInfoDic[m_selectSpritniteChara];
							SetState( State.SpritniteSkill );
						}
					},
					isInitChildWindow
				);
				break;

			case State.SpritniteSkill:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordWindowItem.Open( m_itemInfoList, () =>
					{
						SetState( State.SpritniteSkillCharacter, false );
					},
					true
				);
				break;
				
			case State.SpritniteCounterCharacter:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					{
						if( selectedIndex < 0 )
						{
							// Unlike the skill list, backing out of the counter list preselects
							// the Counter row on SpritniteTop.
							SetState( State.SpritniteTop, true, (int)SpritniteListItem.Counter );
						}
						else if( selectedIndex < m_playerInfoList.Count )
						{
							m_selectSpritniteChara = (ExcelDefine.CharacterId)Enum.Parse(typeof(ExcelDefine.CharacterId), m_playerInfoList[selectedIndex].m_id);

							m_itemInfoList = m_spritniteCounterInfoDic[m_selectSpritniteChara];
							SetState( State.SpritniteCounter );
						}
					},
					isInitChildWindow
				);
				break;
				
			case State.SpritniteCounter:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordWindowItem.Open( m_itemInfoList, () =>
					{
						SetState( State.SpritniteCounterCharacter, false );
					},
					true
				);
				break;

			// Setsuna has no character level: the list is assigned and the item window opens
			// directly.
			case State.SpritniteSetsuna:
				m_goTop.SetActive(false);
				m_goListRoot.SetActive(true);
				m_itemInfoList = m_spritniteSetsunaInfoList;
				m_uiRecordWindowItem.Open( m_itemInfoList, () =>
					{
						SetState( State.SpritniteTop, false );
					},
					true
				);
				break;

			case State.LocationTop:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					{
						// A negative row is ignored here and the state stays unchanged.
						if( selectedIndex < 0 )
						{
							return;
						}
						m_selectIndex = selectedIndex;
						SetState( State.Location );
					},
					isInitChildWindow
				);
				break;

			case State.Location:
				m_goTop.SetActive(false);
				m_goListRoot.SetActive(true);
				// m_selectIndex indexes m_areaList directly. The Location rows come from
				// m_areaIdList, which is built from the same sorted m_areaList, so the two line
				// up.
				m_uiRecordWindowLocation.Open( m_areaList[m_selectIndex].m_floorInfoList, () =>
					{
						SetState( State.LocationTop, false );
					},
					true
				);
				break;

			case State.MemoryTop:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				// Row 0 is the memory items and row 1 the artifacts; row 1 exists only when
				// UpdateListTextId added it.
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					 {
						 switch( (MemoryListItem)selectedIndex )
						 {
						 case MemoryListItem.Item:
							 SetState( State.Memory );
							 break;
						 case MemoryListItem.Artifact:
							 SetState( State.MemoryArtifact );
							 break;
						 }
						 m_selectIndex = selectedIndex;
					 },
					 isInitChildWindow
				);
				break;

			case State.Memory:
				m_goTop.SetActive(false);
				m_goListRoot.SetActive(true);
				m_itemInfoList = m_memoryItemInfoList;
				m_uiRecordWindowItem.Open( m_itemInfoList, () =>
					{
						SetState( State.MemoryTop, false );
					},
					true
				);
				break;

			case State.MemoryArtifact:
				m_goTop.SetActive(false);
				m_goListRoot.SetActive(true);
				m_uiRecordWindowArtifact.Open( m_artifactInfoList, () =>
					{
						SetState( State.MemoryTop, false );
					},
					true
				);
				break;

			case State.StoryTop:
				m_goTop.SetActive( false );
				m_goListRoot.SetActive( true );
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					{
						switch( (StoryListItem)selectedIndex )
						{
						case StoryListItem.Summary:
							SetState( State.StorySummary );
							break;
						case StoryListItem.Glossary:
							SetState(State.StoryGlossary);
							break;
						}
						m_selectIndex = selectedIndex;
					},
					isInitChildWindow,
					defaultIndex
				);
				break;

			case State.StorySummary:
				m_goTop.SetActive(false);
				m_goListRoot.SetActive(true);
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					{
						// Any result, a chosen row or back, returns to StoryTop with the Summary
						// or Glossary row, kept in m_selectIndex, selected again.
						SetState( State.StoryTop, true, m_selectIndex );
					},
					true
				);
				break;

			case State.StoryGlossary:
				m_goTop.SetActive(false);
				m_goListRoot.SetActive(true);
				m_uiRecordListWindow.Open( ( int selectedIndex ) =>
					{
						SetState( State.StoryTop, true, m_selectIndex );
					},
					true
				);
				break;
			}
		}

		/// <summary>
		/// Shows the current category's name and icon as the camp menu title.
		/// </summary>
		private void UpdateTitleText()
		{
			SetTitleText( GetCategoryText(), GetCategorySprite() );
		}

		private void SetTitleText( string text, Sprite sprite )
		{
			SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.OpenMenuName( text, sprite, UiCommon.ColorType.Black );
		}

		/// <summary>
		/// isItem selects UiCommon's item description; otherwise the unique-text description for
		/// the id is used. An empty result hides the panel rather than showing it blank.
		/// </summary>
		public void OpenDescription( string textId, bool isItem = false )
		{
			string description = string.Empty;
			if( isItem == true )
			{
				description = UiCommon.GetItemDescriptionText( textId );
			}
			else
			{
				description = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription( textId );
			}

			if( description.IsNullOrEmpty() == true )
			{
				CloseDescription();
				return;
			}

			m_goDescription.SetActive( true );
			m_txtDescription.text = description;
		}

		public void CloseDescription()
		{
			m_goDescription.SetActive( false );
		}

		/// <summary>
		/// Opening either detail panel first closes the other, so at most one of them shows. Empty
		/// record text hides the panel.
		/// </summary>
		public void OpenDetail( string textId )
		{
			CloseDetailLarge();
			string record = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextRecord( textId );
			if( record.IsNullOrEmpty() == true )
			{
				CloseDetail();
				return;
			}

			m_goDetail.SetActive( true );
			m_txtDetail.text = record;
		}

		public void CloseDetail()
		{
			m_goDetail.SetActive( false );
		}

		public void OpenDetailLarge( string textId )
		{
			CloseDetail();
			string record = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextRecord( textId );
			if( record.IsNullOrEmpty() == true )
			{
				CloseDetailLarge();
				return;
			}

			m_goDetailLarge.SetActive( true );
			m_txtDetailLarge.text = record;
		}

		public void CloseDetailLarge()
		{
			m_goDetailLarge.SetActive( false );
		}
		
		/// <summary>
		/// Builds the enemy's location text: the MNU0280 header, then lines that each start with
		/// the MNU0283 static text. Missing enemy data returns an empty string, which makes
		/// OpenEnemyInfoDetail hide the panel.
		/// </summary>
		private string CreateEnemyDescriptionText( string enemyId )
		{
			string descriptionText = string.Empty;
			
			MstEnemyData.Param paramEnemy = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData( enemyId );
			if( paramEnemy == null )
			{
				return descriptionText;
			}
			descriptionText = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0280" );

			// An enemy with m_secretRecordDetail gets a single line ending in the MNU0043 text,
			// with no floor lookup.
			if( paramEnemy.m_secretRecordDetail == true )
			{
				descriptionText += "\n" + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0283" ) + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0043" );
				return descriptionText;
			}


			// m_floorId holds delimited floor ids; if there are none, the text gets a single line
			// ending in the MNU0282 text.
			string[] enemyFloorId = Common.DelimiterToArray( paramEnemy.m_floorId );
			if( enemyFloorId == null || enemyFloorId.Length <= 0 )
			{
				return descriptionText + "\n" + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0283" ) + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0282" ); 
			}
	
			List<string> floorList = new List<string>();
			
			for( int i = 0; i < enemyFloorId.Length; i += 1 )
			{
				string floorId = enemyFloorId[i];
				// Floors never entered are left out.
				if( SingletonMonoBehaviour<SaveDataManager>.instance.IsFloorIn( floorId ) == false ) continue;
				List<MstFloorData.Param> floorData = SingletonMonoBehaviour<MasterDataManager>.instance.GetFloorDataList( floorId );
				// When the floor's first row has m_textId, that id is looked up as a floor and
				// used in its place. Several floors pointing to the same one are then listed once,
				// thanks to the Contains check below.
				if( floorData[0].m_textId.IsNullOrEmpty() == false )
				{
					floorData = SingletonMonoBehaviour<MasterDataManager>.instance.GetFloorDataList( floorData[0].m_textId );
				}

				// A floor that can be recorded but is not yet unlocked is hidden; a floor whose
				// rows are all m_disableRecord is not recordable and is listed anyway.
				if( IsEnableRecordFloor( floorData ) == true && IsUnlockFloor( floorData[0].m_id ) == false )
				{
					continue;
				}
				if( floorList.Contains( floorData[0].m_id ) == false )
				{
					floorList.Add( floorData[0].m_id );
				}
			}
			
			// If no floor is left, the text gets the same single MNU0043 line as a secret enemy.
			if( floorList == null || floorList.Count <= 0 )
			{
				return descriptionText + "\n" + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0283" ) + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0043" ); 
			}
							
			// 表示最大数
			int maxDispLine = 7;
			// Exactly maxDispLine lines are always appended: floor names up to that count, then
			// lines holding only the prefix. Example: 2 floors give 2 named lines and 5
			// prefix-only lines; 9 floors show only the first 7.
			string[] floorArray = new string[maxDispLine];
			for( int i = 0; i < floorArray.Length; ++i )
			{
				floorArray[i] = string.Empty;
			}
			for( int i = 0, count = Math.Min( floorList.Count, maxDispLine ); i < count; ++i )
			{
				floorArray[i] = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName( floorList[i] );
			}
			for( int i = 0; i < floorArray.Length; ++i )
			{
				descriptionText += "\n" + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU0283" ) + floorArray[i];
			}

			return descriptionText;
		}
			

		/// <summary>
		/// Writes straight into the detail text shared with OpenDetail; an empty result hides the
		/// detail panel.
		/// </summary>
		public void OpenEnemyInfoDetail( string enemyId )
		{			
			m_txtDetail.text = CreateEnemyDescriptionText( enemyId );

			if( m_txtDetail.text.IsNullOrEmpty() == true )
			{
				CloseEnemyInfoDetail();
				return;
			}

			m_goDetail.SetActive( true );
		}

		public void CloseEnemyInfoDetail()
		{
			m_goDetail.SetActive( false );
		}

		/// <summary>
		/// Always true, so every player can be recorded; IsUnlockPlayer still applies the progress
		/// and flag checks.
		/// </summary>
		private bool IsEnableRecordPlayer( MstPlayerData.Param param )
		{
			return true; // パターンがないので全部true
		}
		/// <summary>
		/// A player is unlocked when scenarioProgress has reached m_recordReleaseProgress and, if
		/// m_recordReleaseFlag is set, that event value is above zero. Example: release progress 5
		/// with progress 4 stays locked; progress 5 with no flag unlocks.
		/// </summary>
		private bool IsUnlockPlayer(string id)
		{	
			MstPlayerData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerData( id );
			if (IsEnableRecordPlayer (param) == false)
				return false;

			// シナリオの進行度による条件の確認
			if ( SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress < param.m_recordReleaseProgress ) return false;

			// フラグによる条件の確認
			if( param.m_recordReleaseFlag.IsNullOrEmpty() == false )
			{
				int enableFlagValue = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( param.m_recordReleaseFlag );
				if( enableFlagValue <= 0) return false;
			}
			return true;
		}

		/// <summary>
		/// An NPC is recordable only when it has a release progress above zero or a release flag,
		/// and no m_recordId of its own.
		/// </summary>
		private bool IsEnableRecordNpc( MstNpcData.Param param )
		{
			if( param.m_recordReleaseProgress <= 0 && param.m_recordReleaseFlag.IsNullOrEmpty() == true )
			{
				return false;
			}
			if( param.m_recordId.IsNullOrEmpty() == false )
			{
			return false;
			}
			return true;
		}

		/// <summary>
		/// Applies the same progress and flag test as IsUnlockPlayer, after the recordable check.
		/// </summary>
		private bool IsUnlockNpc(string id)
		{
			MstNpcData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetNpcData( id );
			if( IsEnableRecordNpc( param ) == false )
			{
				return false;
			}
			
			//シナリオの進行度による条件の確認
			if( SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress < param.m_recordReleaseProgress ) return false;
			
			//フラグによる条件の確認
			if( param.m_recordReleaseFlag.IsNullOrEmpty() == false )
			{
				int enableFlagValue = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( param.m_recordReleaseFlag );
				if( enableFlagValue <= 0 ) return false;
			}

			return true;
		}
		
		/// <summary>
		/// Machinery is recordable when it has a release progress above zero or a release flag;
		/// IsUnlockMachinery then checks both.
		/// </summary>
		private bool IsEnableRecordMachinery( MstMachineryData.Param param )
		{
			if( param.m_recordReleaseProgress <= 0 && param.m_recordReleaseFlag.IsNullOrEmpty() == true )
			{
				return false;
			}
			return true;
		}

		private bool IsUnlockMachinery( string id )
		{
			MstMachineryData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetMachineryData( id );
			if( IsEnableRecordMachinery( param ) == false )
			{
				return false;
			}

			if( SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress < param.m_recordReleaseProgress )
			{
				return false;
			}

			//フラグによる条件の確認
			if( param.m_recordReleaseFlag.IsNullOrEmpty() == false )
			{
				int enableFlagValue = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( param.m_recordReleaseFlag );
				if( enableFlagValue <= 0 )
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Enemies are recordable unless m_disableRecord is set or they carry an m_recordId.
		/// </summary>
		private bool IsEnableRecordEnemy( MstEnemyData.Param param )
		{
			if( param.m_disableRecord == true )
			{
				return false;
			}
			if( param.m_recordId.IsNullOrEmpty() == false )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Unlocking needs only recordability and the save data's battled mark.
		/// </summary>
		private bool IsUnlockEnemy( string id )
		{
			MstEnemyData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData( id );
			if( IsEnableRecordEnemy( param ) == false )
			{
				return false;
			}
			if( SingletonMonoBehaviour<SaveDataManager>.instance.IsEnemyBattled( id ) == false )
			{
				return false;
			}
			return true;
		}
			
		private bool IsEnableRecordItem( string id )
		{
			return true;
		}

		/// <summary>
		/// IsEnableRecordItem is always true, so unlocking depends only on IsItemNew for the id.
		/// </summary>
		private bool IsUnlockItem( string id )
		{
			if( IsEnableRecordItem( id ) == false )
			{
				return false;
			}
			if( SingletonMonoBehaviour<SaveDataManager>.instance.IsItemNew( id ) == false )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Takes all rows of one floor id. The local flag stays true only while every row has
		/// m_disableRecord set, and its negation is returned, so the result is true when at least
		/// one row is recordable. Null or empty input gives false.
		/// </summary>
		private bool IsEnableRecordFloor( List<MstFloorData.Param> floorData )
		{
			if( floorData == null || floorData.Count <= 0 )
			{
				return false;
			}

			bool isAllEnableRecordFloor = true;
			for( int i = 0; i < floorData.Count; ++i)
			{
				if( floorData[i].m_disableRecord == false)
				{
					isAllEnableRecordFloor = false;
				}
			}

			return !isAllEnableRecordFloor;
		}

		/// <summary>
		/// Checks the first recordable row: its progress must be reached and its flag, if any, must
		/// be above zero. A row with release progress 0 and no flag needs the save data's entered
		/// mark for the floor instead. Example: progress 0, no flag and never entered gives false;
		/// once entered, true.
		/// </summary>
		private bool IsUnlockFloor( string id )
		{
			List<MstFloorData.Param> floorData = SingletonMonoBehaviour<MasterDataManager>.instance.GetFloorDataList( id );
			if( IsEnableRecordFloor( floorData ) == false )
			{
				return false;
			}
			int enableIndex = GetEnableIndexFromFloorDataList( floorData );
			if( enableIndex < 0 )
			{
				return false;
			}

			//シナリオの進行度による条件の確認
			if( SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress < floorData[enableIndex].m_recordReleaseProgress ) return false;
			
			//フラグによる条件の確認
			if( floorData[enableIndex].m_recordReleaseFlag.IsNullOrEmpty() == false )
			{
				int enableFlagValue = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( floorData[enableIndex].m_recordReleaseFlag );
				if( enableFlagValue <= 0) return false;
			}

			if( floorData[enableIndex].m_recordReleaseProgress == 0 && floorData[enableIndex].m_recordReleaseFlag.IsNullOrEmpty() == true &&
			    SingletonMonoBehaviour<SaveDataManager>.instance.IsFloorIn( id ) == false )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Index of the first row with m_disableRecord false, or -1 when every row is disabled;
		/// callers skip the floor on -1.
		/// </summary>
		private int GetEnableIndexFromFloorDataList( List<MstFloorData.Param> floorData )
		{

			for( int i = 0; i < floorData.Count; ++i)		
			{
				if( floorData[i].m_disableRecord == false )
				{
					return i;
				}
			}
		
			return -1;	
		}

		private bool IsEnableRecordArtifact( string id )
		{
			return true;
		}

		/// <summary>
		/// Artifacts unlock once the save data reports them as placed.
		/// </summary>
		private bool IsUnlockArtifact( string id )
		{
			if( IsEnableRecordArtifact( id ) == false )
			{
				return false;
			}
			if( SingletonMonoBehaviour<SaveDataManager>.instance.IsPlacedArtifactId( id ) == false )
			{
				return false;
			}
			return true;
		}

		private bool IsEnableRecordSummary( MstSummaryData.Param param )
		{
			return true; // パターンがないので全部true
		}

		/// <summary>
		/// Summaries unlock when m_progress is reached and their enable flag, if set, has an event
		/// value above zero; IsUnlockGlossary applies the same rule to glossary rows.
		/// </summary>
		private bool IsUnlockSummary( string id )
		{
			MstSummaryData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetSummaryDataDic()[id];
			if( IsEnableRecordSummary( param ) == false )
			{
				return false;
			}
			if( SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress < param.m_progress )
			{
				return false;
			}
			if( param.m_enableFlag.IsNullOrEmpty() == false && SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( param.m_enableFlag ) <= 0 )
			{
				return false;
			}
			return true;
		}

		private bool IsEnableRecordGlossary( MstGlossaryData.Param param )
		{
			return true;
		}
		
		private bool IsUnlockGlossary( string id )
		{
			MstGlossaryData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlossaryDataDic()[id];
			if( IsEnableRecordGlossary( param ) == false )
			{
				return false;
			}
			if( SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress < param.m_progress )
			{
				return false;
			}
			if( param.m_enableFlag.IsNullOrEmpty() == false && SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue( param.m_enableFlag ) <= 0 )
			{
				return false;
			}
			return true;
		}

		private bool IsEnableRecordOriginalCommand( string id )
		{
			return true;
		}

		/// <summary>
		/// Original commands unlock once the save data marks them as used.
		/// </summary>
		private bool IsUnlockOriginalCommand( string id )
		{
			if( IsEnableRecordOriginalCommand( id ) == false )
			{
				return false;
			}
			if( SingletonMonoBehaviour<SaveDataManager>.instance.IsOriginalCommandUsed( id ) == false )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Comparers for List.Sort, each ordering ascending by m_sortId.
		/// </summary>
		private int SortNpc( NpcInfo lhs, NpcInfo rhs )
		{
			return lhs.m_sortId.CompareTo( rhs.m_sortId );
		}

		private int SortItem(ItemInfo lhs, ItemInfo rhs)
		{
			return lhs.m_sortId.CompareTo( rhs.m_sortId );
		}

		private int SortArea( AreaInfo lhs, AreaInfo rhs )
		{
			return lhs.m_sortId.CompareTo( rhs.m_sortId );
		}

		private int SortFloor( FloorInfo lhs, FloorInfo rhs )
		{
			return lhs.m_sortId.CompareTo( rhs.m_sortId );
		}

		private int SortGlossary( GlossaryInfo lhs, GlossaryInfo rhs )
		{
			return lhs.m_sortId.CompareTo( rhs.m_sortId );
		}

		/// <summary>
		/// Closing a character, NPC or enemy window reloads the current category with
		/// isInitChildWindow false, which brings back its list.
		/// </summary>
		private void OnCloseCharacterWindow()
		{
			SetCategory( false );
		}

		private void OnCloseCharacterWindowMachinery()
		{
			Close();
		}

		/// <summary>
		/// Refreshes the list window's label source from m_category. Character, Spritnite, Item and
		/// Story copy their static arrays, while Enemy and Memory build theirs. Location fills
		/// m_areaIdList and leaves m_textIdList unchanged; Machinery changes neither; Top sets
		/// m_textIdList to null.
		/// </summary>
		private void UpdateListTextId()
		{
			switch( m_category )
			{
			case Category.Character:
				m_textIdList = new List<string>( m_characterListTextIds );
				break;
			case Category.Machinery:
				break;
			// One label per category that has a key in m_enemyInfoDic, in m_enemyCategoryArray
			// order; each of the ten array categories has its own label id.
			case Category.Enemy:
				List<string> infoTextIdList = new List<string>();
				for( int i = 0; i < m_enemyCategoryArray.Length; ++i )
				{
					if( m_enemyInfoDic.ContainsKey( m_enemyCategoryArray[i] ) == false )
					{
						continue;
					}
					switch( m_enemyCategoryArray[i] )
					{
					case ExcelDefine.EnemyCategory.Beast:
						infoTextIdList.Add( "MNU1035" );
						break;
					case ExcelDefine.EnemyCategory.Bird:
						infoTextIdList.Add( "MNU1037" );
						break;
					case ExcelDefine.EnemyCategory.Insect:
						infoTextIdList.Add( "MNU1032" );
						break;
					case ExcelDefine.EnemyCategory.Human:
						infoTextIdList.Add( "MNU1038" );
						break;
					case ExcelDefine.EnemyCategory.Demi:
						infoTextIdList.Add( "MNU1030" );
						break;
					case ExcelDefine.EnemyCategory.Monster:
						infoTextIdList.Add( "MNU1033" );
						break;
					case ExcelDefine.EnemyCategory.Plant:
						infoTextIdList.Add( "MNU1036" );
						break;
					case ExcelDefine.EnemyCategory.Material:
						infoTextIdList.Add( "MNU1039" );
						break;
					case ExcelDefine.EnemyCategory.Relic:
						infoTextIdList.Add( "MNU1031" );
						break;
					case ExcelDefine.EnemyCategory.Mecha:
						infoTextIdList.Add( "MNU1040" );
						break;
					}
				}
				m_textIdList = infoTextIdList;
				break;
			case Category.Spritnite:
				m_textIdList = new List<string>( m_spritniteListTextIds );
				break;
			// The artifact row is added only when the camp memory is released, so this list has
			// one or two rows.
			case Category.Memory:
				List<string> textList = new List<string>();
				textList.Add( m_memoryListTextIds[0] );
				if( SingletonMonoBehaviour<GameManager>.instance.IsReleaseCampMemory() == true )
				{
					textList.Add( m_memoryListTextIds[1] );
				}
				m_textIdList = textList;
				break;
			case Category.Item:
				m_textIdList = new List<string>( m_itemListTextIds );
				break;
			case Category.Location:
				List<int> areaList = new List<int>();
				for( int index = 0; index < m_areaList.Count; ++index )
				{
					areaList.Add( m_areaList[index].m_areaId );
				}
				m_areaIdList = areaList;
				break;
			case Category.Story:
				m_textIdList = new List<string>( m_storyListTextIds );
				break;
			default:
				m_textIdList = null;
				break;
			}
		}

		private string GetCategoryText()
		{
			return GetCategoryText( m_category );
		}

		/// <summary>
		/// Maps a category to its static text id and returns the looked-up text; every Category
		/// value has a case.
		/// </summary>
		private string GetCategoryText( Category category )
		{
			string textId = string.Empty;
			switch( category )
			{
			case Category.Top:
				textId = "MNU1001";		// マメ知識
				break;
			case Category.Character:
				textId = "MNU1002";		// キャラクター
				break;
			case Category.Machinery:
				textId = "MNU1003";		// 機械人形
				break;
			case Category.Enemy:
				textId = "MNU1004";		// 敵情報
				break;
			case Category.Spritnite:
				textId = "MNU1006";		// スニット
				break;
			case Category.Memory:
				textId = "MNU1007";		// 記憶
				break;
			case Category.Item:
				textId = "MNU1008";		// アイテム
				break;
			case Category.Location:
				textId = "MNU1009";		// 場所
				break;
			case Category.Story:
				textId = "MNU1010";		// ストーリー
				break;
			}
			return SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( textId );
		}

		private Sprite GetCategorySprite()
		{
			return GetCategorySprite( m_category );
		}

		/// <summary>
		/// Same mapping, but to a resident sprite name for the title icon.
		/// </summary>
		private Sprite GetCategorySprite( Category category )
		{
			string resourceName = string.Empty;
			switch( category )
			{
			case Category.Top:
				resourceName = "ui_cmp_059";
				break;
			case Category.Character:
				resourceName = "ui_cmp_060";
				break;
			case Category.Machinery:
				resourceName = "ui_icn_009";
				break;
			case Category.Enemy:
				resourceName = "ui_icon_item_17";
				break;
			case Category.Spritnite:
				resourceName = "ui_icon_item_03";
				break;
			case Category.Memory:
				resourceName = "ui_icn_016";
				break;
			case Category.Item:
				resourceName = "ui_icon_item_01";
				break;
			case Category.Location:
				resourceName = "ui_icon_item_15";
				break;
			case Category.Story:
				resourceName = "ui_icon_item_13";
				break;
			}
			return SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(resourceName);
		}

		/// <summary>
		/// Appends a new AreaInfo; OpenCoroutine relies on this when it takes the last index after
		/// a call. m_shiningPointMax counts every placement in the area, and m_shiningPointCount
		/// only those whose next time from the save data is above zero. Example: 5 placements, 3
		/// with a positive next time, give 3 of 5.
		/// </summary>
		private void CreateAreaInfo( int areaId )
		{
			AreaInfo areaInfo = new AreaInfo();

			List<MstShiningPointPlacementData.Param>  placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetShiningPointPlacementData(areaId);

			for(int i = 0; i < placementData.Count; i++)
			{
				if( SingletonMonoBehaviour<SaveDataManager>.instance.GetShiningPointNextTime(placementData[i].m_id) > 0 )areaInfo.m_shiningPointCount++;
				areaInfo.m_shiningPointMax++;
			}
			areaInfo.m_areaId = areaId;
			var param = SingletonMonoBehaviour<MasterDataManager>.instance.GetAreaData( areaId );
			areaInfo.m_sortId = param.m_sortId;

			m_areaList.Add(areaInfo);
		}
		
		/// <summary>
		/// The argument is compared with m_areaId, not a list position; an area missing from
		/// m_areaList gives -1. GetShiningPointMax follows the same rule.
		/// </summary>
		public int GetShiningPointCount( int areaIndex )
		{
			AreaInfo area = m_areaList.Find( x => x.m_areaId == areaIndex );
			if( area == null )
			{
				return -1;
			}
			return area.m_shiningPointCount;
		}

		public int GetShiningPointMax( int areaIndex )
		{
			AreaInfo area = m_areaList.Find( x => x.m_areaId == areaIndex );
			if( area == null )
			{
				return -1;
			}
			return area.m_shiningPointMax;
		}

		/// <summary>
		/// Writes the floored percentage and shows the complete icon at 100 or more. Example: 7 of
		/// 9 gives 77.7, floored to 77; a max of 0 gives 0 instead of dividing by zero. The row
		/// used is (int)category - 1, since Top has no rate row.
		/// </summary>
		private void SetCompleteRate( Category category, float val, float maxVal )
		{
			float ratio = ( maxVal > 0 ) ? val / maxVal : 0f;
			ratio = Mathf.Floor( ratio * 100 );
			m_rates[(int)category - 1].m_txtRate.text = ratio.ToString() + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData( "MNU1046" );      // 100%

			if( ratio >= 100 )
			{
				m_rates[(int)category - 1].m_imgCompleteIcon.gameObject.SetActive( true );
			}
			else
			{
				m_rates[(int)category - 1].m_imgCompleteIcon.gameObject.SetActive( false );
			}
		}

		/// <summary>
		/// Maps a player id string to its CharacterId member; any other string gives
		/// CharacterId.None.
		/// </summary>
		private ExcelDefine.CharacterId GetExcelDefineCharacterId( string id )
		{
			ExcelDefine.CharacterId characterId = ExcelDefine.CharacterId.None;
			switch( id )
			{
			case "CP_0001":
				characterId = ExcelDefine.CharacterId.CP_0001;
				break;
			case "CP_0002":
				characterId = ExcelDefine.CharacterId.CP_0002;
				break;
			case "CP_0003":
				characterId = ExcelDefine.CharacterId.CP_0003;
				break;
			case "CP_0004":
				characterId = ExcelDefine.CharacterId.CP_0004;
				break;
			case "CP_0005":
				characterId = ExcelDefine.CharacterId.CP_0005;
				break;
			case "CP_0006":
				characterId = ExcelDefine.CharacterId.CP_0006;
				break;
			case "CP_0007":
				characterId = ExcelDefine.CharacterId.CP_0007;
				break;
			case "CP_0008":
				characterId = ExcelDefine.CharacterId.CP_0008;
				break;
			case "CP_0009":
				characterId = ExcelDefine.CharacterId.CP_0009;
				break;
			}
			return characterId;
		}

		/// <summary>
		/// Shows each category's New icon while anything in it is unbrowsed. The loop covers every
		/// Category value; Top falls to default and is skipped, which keeps m_rates[i - 1] in
		/// range.
		/// </summary>
		private void UpdateBrowsed()
		{
			for( int i = 0; i < Enum.GetValues( typeof( Category ) ).Length; ++i )
			{
				Category category = (Category)i;
				bool isAllBrowsed = true;
				switch( category )
				{
				// Character: any player not browsed or with an unbrowsed voice line, or any NPC
				// not browsed.
				case Category.Character:
					for( int index = 0; index < m_playerInfoList.Count; ++index )
					{
						if( m_playerInfoList[index].m_isBrowsed == false || m_playerInfoList[index].isBrowsedVoice == false )
						{
							isAllBrowsed = false;
							break;
						}
					}
					if( isAllBrowsed == true )
					{
						for( int index = 0; index < m_npcInfoList.Count; ++index )
						{
							if( m_npcInfoList[index].m_isBrowsed == false )
							{
								isAllBrowsed = false;
								break;
							}
						}
					}
					break;

				// Machinery: any unbrowsed machinery entry or listed original command.
				case Category.Machinery:
					for( int index = 0; index < m_machineryInfoList.Count; ++index )
					{
						if( m_machineryInfoList[index].m_isBrowsed == false )
						{
							isAllBrowsed = false;
							break;
						}
					}
					if( isAllBrowsed == true )
					{
						foreach( string characterId in m_originalCommandInfoDic.Keys )
						{
							if( m_originalCommandInfoDic[characterId].Find( x => x.m_isBrowsed == false ) != null )
							{
								isAllBrowsed = false;
							}
						}
					}
					break;

				// Enemy: an enemy not browsed, or one of its drops that is released and dropped
				// but not browsed; a drop not yet obtained does not raise the marker.
				case Category.Enemy:
					foreach( ExcelDefine.EnemyCategory enemyCategory in m_enemyInfoDic.Keys )
					{
						List<EnemyInfo> infoList = m_enemyInfoDic[enemyCategory];
						for( int index = 0; index < infoList.Count; ++index )
						{
							EnemyInfo info = infoList[index];
							if( info.m_isBrowsed == false )
							{
								isAllBrowsed = false;
								break;
							}
							if( info.m_dropInfoList.Find( x => x.m_isReleased == true && x.m_isDroped == true && x.m_isBrowsed == false ) != null )
							{
								isAllBrowsed = false;
								break;
							}
						}
						if( isAllBrowsed == false )
						{
							break;
						}
					}
					break;

				// Item: checks weapons per character, ingredient types, food, consumables, guards,
				// materials and valuables, stopping at the first unbrowsed entry.
				case Category.Item:
					foreach( string characterId in m_weaponInfoDic.Keys )
					{
						isAllBrowsed = m_weaponInfoDic[characterId].Find( x => x.m_isBrowsed == false ) == null;
						if( isAllBrowsed == false )
						{
							break;
						}
					}
					if( isAllBrowsed == true )
					{
						foreach( ExcelDefine.IngredientType ingredientType in m_ingredientInfoDic.Keys )
						{
							isAllBrowsed = m_ingredientInfoDic[ingredientType].Find( x => x.m_isBrowsed == false ) == null;
							if( isAllBrowsed == false )
							{
								break;
							}
						}
					}
					if( isAllBrowsed == true )
					{
						isAllBrowsed = m_foodInfoList.Find( x => x.m_isBrowsed == false ) == null;
					}
					if( isAllBrowsed == true )
					{
						isAllBrowsed = m_consumptionInfoList.Find( x => x.m_isBrowsed == false ) == null;
					}
					if( isAllBrowsed == true )
					{
						isAllBrowsed = m_guardInfoList.Find( x => x.m_isBrowsed == false ) == null;
					}
					if( isAllBrowsed == true )
					{
						isAllBrowsed = m_materialInfoList.Find( x => x.m_isBrowsed == false ) == null;
					}
					if( isAllBrowsed == true )
					{
						isAllBrowsed = m_valuableInfoList.Find( x => x.m_isBrowsed == false ) == null;
					}
					break;

				// Spritnite: the skill and counter lists per character, then the setsuna list.
				case Category.Spritnite:
					foreach( ExcelDefine.CharacterId characterId in m_spritniteSkillInfoDic.Keys )
					{
						isAllBrowsed = m_spritniteSkillInfoDic[characterId].Find( x => x.m_isBrowsed == false ) == null;
						if( isAllBrowsed == false )
						{
							break;
						}
					}
					if( isAllBrowsed == true )
					{
						foreach( ExcelDefine.CharacterId characterId in m_spritniteCounterInfoDic.Keys )
						{
							isAllBrowsed = m_spritniteCounterInfoDic[characterId].Find( x => x.m_isBrowsed == false ) == null;
							if( isAllBrowsed == false )
							{
								break;
							}
						}
					}
					if( isAllBrowsed == true )
					{
						isAllBrowsed = m_spritniteSetsunaInfoList.Find( x => x.m_isBrowsed == false ) == null;
					}
					break;

				// Location: floors only, since areas carry no browsed flag.
				case Category.Location:
					for( int index = 0; index < m_areaList.Count; ++index )
					{
						isAllBrowsed = m_areaList[index].m_floorInfoList.Find( x => x.m_isBrowsed == false ) == null;
						if( isAllBrowsed == false )
						{
							break;
						}
					}
					break;

				case Category.Memory:
					isAllBrowsed = m_memoryItemInfoList.Find( x => x.m_isBrowsed == false ) == null;
					if( isAllBrowsed == true )
					{
						isAllBrowsed = m_artifactInfoList.Find( x => x.m_isBrowsed == false ) == null;
					}
					break;

				case Category.Story:
					isAllBrowsed = m_summaryInfoList.Find( x => x.m_isBrowsed == false ) == null;
					if( isAllBrowsed == true )
					{
						isAllBrowsed = m_glossaryInfoList.Find( x => x.m_isBrowsed == false ) == null;
					}
					break;

				default:
					continue;
				}

				// Shown when something is unbrowsed; hidden when everything is browsed, including
				// when a category has no entries at all.
				m_rates[i - 1].m_imgNewIcon.gameObject.SetActive( isAllBrowsed == false );
			}
		}

		/// <summary>
		/// Screen states. SetState relies on CharacterSub directly following CharacterMain, and
		/// Close makes Update return immediately.
		/// </summary>
		public enum State
		{
			Top,

			CharacterTop,
			CharacterMain,
			CharacterSub,

			Machinery,

			EnemyTop,
			Enemy,

			ItemTop,
			ItemWeaponCharacter,
			Item,
			ItemIngredientType,
			ItemWeapon,
			ItemIngredient,

			SpritniteTop,
			SpritniteSkillCharacter,
			SpritniteSkill,
			SpritniteCounterCharacter,
			SpritniteCounter,
			SpritniteSetsuna,

			LocationTop,
			Location,

			MemoryTop,
			Memory,
			MemoryArtifact,

			StoryTop,
			StorySummary,
			StoryGlossary,
			Close
		}

		/// <summary>
		/// The order matters. It is the index into m_btnCategory, m_rates is indexed by value - 1,
		/// and the arrow keys step through it with Top and Story as the wrap points.
		/// </summary>
		private enum Category
		{
			Top,
			Character,
			Machinery,
			Enemy,
			Item,
			Spritnite,
			Location,
			Memory,
			Story,
		}

		/// <summary>
		/// Rows of the play log on the Top panel; Max (28) sets the Top-state scroll limit.
		/// </summary>
		public enum PlayLogItem 
		{
			PlayTime,                   // プレイ時間
			Distance,                   // 歩行距離
			DistanceBattle,             // 戦闘位置移動距離
			Experience,                 // 獲得経験値
			Money,                      // 獲得硬貨数
			Battle,                     // 戦闘回数
			BattleCharacterAction,      // キャラクター行動数
			BattleMachineryAction,      // 機械人形行動数
			MachineryKill,              // 機械人形撃破数
			SetsunaKill,                // セツナ撃破数
			Hit,                        // 攻撃命中数
			SimultaneousAttack,         // アシスト回数
			Damage,                     // 敵との接触回数
			WeakAttack,                 // 停滞攻撃成功数
			Critical,                   // クリティカル発生回数
			Avoid,                      // 回避行動回数
			Sublimation,                // サブちゃん変身回数
			SetsunaSystem,              // 自動行動使用回数
			Counter,             		// カウンター反撃行動回数
			ItemBox,                    // 宝箱開封数
			ShiningPoint,               // 光の道しるべ灯火数
			Fishing,                    // 釣り
			CreateSpritnite,            // スニットレシピ数
			CreateArtifact,             // アーティファクトレシピ数
			FieldMachinerySkill,        // フィールド用機械人形スキル使用回数
			Food,                       // 料理作成回数
			Buy,                        // お金を使った回数
			Sell,                       // 売った数

			Max
		};

		/// <summary>
		/// Row order of the Character list; rows 0 and 1 match m_characterListTextIds.
		/// </summary>
		public enum CharacterListItem
		{
			Main,
			Sub,

			Max
		}

		public enum SpritniteListItem
		{
			Skill,
			Counter,
			Setsuna,

			Max
		}

		public enum MemoryListItem
		{
			Item,
			Artifact,

			Max
		}

		/// <summary>
		/// Row order of the Item list, matched by m_itemListTextIds; Max also feeds the scroll view
		/// size in OpenCoroutine.
		/// </summary>
		public enum ItemListItem
		{
			Weapon,
			Guard,
			Consumption,
			Material,
			Ingredient,
			Food,
			Valuable,

			Max
		}

		public enum StoryListItem
		{
			Summary,
			Glossary,

			Max
		}

		[SerializeField] private UiPauseController	m_pauseCtrl;
		/// <summary>
		/// One button per Category in enum order; OnBtnCategoryClicked and SetCategoryCoroutine
		/// index it by category.
		/// </summary>
		[SerializeField] private UiSelectableController[] m_btnCategory;
		[SerializeField] private UiSelectableController	m_btnCategoryRight;
		[SerializeField] private UiSelectableController	m_btnCategoryLeft;
		[SerializeField] private RectTransform			m_transSelectedCategoryUi;
		[SerializeField] private UiSelectableController	m_btnBack;
		[SerializeField] private GameObject   m_goTop;		// メインのパネル
		/// <summary>
		/// Completion rows for categories Character through Story, indexed by category - 1.
		/// </summary>
		[SerializeField] private RecordRate[] m_rates;
		[SerializeField] private GameObject m_goDescription;    // 説明
		[SerializeField] private Text       m_txtDescription;
		[SerializeField] private GameObject m_goDetail;         // 詳細
		[SerializeField] private Text       m_txtDetail;
		[SerializeField] private GameObject m_goDetailLarge;    // 詳細大
		[SerializeField] private Text       m_txtDetailLarge;
		[SerializeField] private GameObject m_goListRoot;
		[SerializeField] private UiRecordListWindow m_uiRecordListWindow;
		[SerializeField] private UiRecordWindowCharacter m_uiRecordWindowCharacter;
		[SerializeField] private UiRecordWindowItem m_uiRecordWindowItem;
		[SerializeField] private UiRecordWindowArtifact m_uiRecordWindowArtifact;
		[SerializeField] private UiRecordWindowLocation m_uiRecordWindowLocation;

		private State			m_state;
		private Category		m_category;
		/// <summary>
		/// Row chosen in the current list. SetCategoryCoroutine resets it, and SetState's callbacks
		/// use it to reselect a row or pick the area.
		/// </summary>
		private int				m_selectIndex;

		private Action			m_onClose;

		/// <summary>
		/// Items handled per frame by the item pass in OpenCoroutine before it yields.
		/// </summary>
		private const int CREATE_LIST_NUM_AT_ONE_FRAME_ITEM = 200;

		private List<PlayerInfo> m_playerInfoList = new List<PlayerInfo>();
		private List<NpcInfo> m_npcInfoList = new List<NpcInfo>();
		private List<MachineryInfo> m_machineryInfoList = new List<MachineryInfo>();
		private Dictionary<string, List<OriginalCommandInfo>> m_originalCommandInfoDic = new Dictionary<string, List<OriginalCommandInfo>>();

		private Dictionary<ExcelDefine.EnemyCategory, List<EnemyInfo>>	m_enemyInfoDic = new Dictionary<ExcelDefine.EnemyCategory, List<EnemyInfo>>();
		/// <summary>
		/// Enemy list of the category last chosen in State.Enemy; null until a category has been
		/// chosen.
		/// </summary>
		private List<EnemyInfo> m_enemyInfoList;

		private Dictionary<string, List<ItemInfo>> m_weaponInfoDic = new Dictionary<string, List<ItemInfo>>();
		private List<ItemInfo> m_guardInfoList = new List<ItemInfo>();
		private List<ItemInfo> m_consumptionInfoList = new List<ItemInfo>();
		private List<ItemInfo> m_materialInfoList = new List<ItemInfo>();
		private Dictionary<ExcelDefine.IngredientType, List<ItemInfo>> m_ingredientInfoDic = new Dictionary<ExcelDefine.IngredientType, List<ItemInfo>>();
		private List<ItemInfo> m_foodInfoList = new List<ItemInfo>();
		private List<ItemInfo> m_valuableInfoList = new List<ItemInfo>();
		private ExcelDefine.CharacterId m_selectSpritniteChara;
		private Dictionary<ExcelDefine.CharacterId, List<ItemInfo>> m_spritniteSkillInfoDic = new Dictionary<ExcelDefine.CharacterId, List<ItemInfo>>();
		private Dictionary<ExcelDefine.CharacterId, List<ItemInfo>> m_spritniteCounterInfoDic = new Dictionary<ExcelDefine.CharacterId, List<ItemInfo>>();
		private List<ItemInfo> m_spritniteSetsunaInfoList = new List<ItemInfo>();
		private List<AreaInfo>  m_areaList  = new List<AreaInfo>();
		private List<ItemInfo> m_memoryItemInfoList = new List<ItemInfo>();
		/// <summary>
		/// List handed to the item window; SetState sets it before each item-window state.
		/// </summary>
		private List<ItemInfo> m_itemInfoList;
		private List<ArtifactInfo> m_artifactInfoList = new List<ArtifactInfo>();

		private List<SummaryInfo> m_summaryInfoList = new List<SummaryInfo>();
		private List<GlossaryInfo> m_glossaryInfoList = new List<GlossaryInfo>();

		/// <summary>
		/// First visible row of the Top panel scroll, kept across frames.
		/// </summary>
		private int m_scrollIndex;

		private bool m_isClickedCategoryLeft;
		private bool m_isClickedCategoryRight;

		/// <summary>
		/// Set when the open animation ends, so that Update skips one frame.
		/// </summary>
		private bool m_waitUpdateFlag;
		/// <summary>
		/// Update ignores input while this is true; SetCategory and SetCategoryCoroutine both set
		/// it to false.
		/// </summary>
		private bool m_isChangingCategory;

		/// <summary>
		/// True from Open until the open animation ends or is cancelled; Close also clears it.
		/// </summary>
		private bool m_isOpening;

		/// <summary>
		/// Cue sheet names removed in Close; Open clears the list for the new session.
		/// </summary>
		private List<string> m_addedVoiceQueSheetNameList = new List<string>();

		/// <summary>
		/// Label sources for the list window, reassigned by UpdateListTextId on each category
		/// change.
		/// </summary>
		private List<string> m_textIdList = new List<string>();
		private List<int>    m_areaIdList = new List<int>();

		/// <summary>
		/// Finish and cancel both call OnFinishOrCancelOpen, so the window becomes interactive
		/// either way.
		/// </summary>
		private void PlayAnimationOpen()
		{
			animCtrl.Play("UiRecordWindow@open", false, 0f, 1f, 0f, null, OnFinishOrCancelOpen, OnFinishOrCancelOpen);
		}

		/// <summary>
		/// Turns the UI light probes back on if a light manager exists, then clears m_isOpening and
		/// sets the one-frame skip for Update.
		/// </summary>
		private void OnFinishOrCancelOpen()
		{
			var light = RenderManager.LightManager;
			if( light != null ) {
				light.EnableUILightProbes();
			}

			m_waitUpdateFlag = true;
			m_isOpening = false;
		}

		/// <summary>
		/// Finish and cancel both end in OnFinishOrCancelClose, which hides the window and calls
		/// the callback given to Open, if any.
		/// </summary>
		private void PlayAnimationClose()
		{
			animCtrl.Play("UiRecordWindow@close", false, 0f, 1f, 0f, null, OnFinishOrCancelClose, OnFinishOrCancelClose);
		}

		private void OnFinishOrCancelClose()
		{
			SetActive(false);

			if (m_onClose != null) {
				m_onClose.Call();
			}
		}
	}
}
