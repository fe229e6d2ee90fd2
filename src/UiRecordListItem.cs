/*
 * Fills one recycled row of an infinite-scroll list inside the record window. Each row shows a
 * label, a button and an icon for new entries. UpdateItem passes a row index to SetItemButton.
 * SetItemButton reads the window's current state and its info lists and dictionaries, and from
 * them sets the label and the button's visibility and clickability. The icon is shown when any
 * entry behind the row has m_isBrowsed false. Top-level menu rows get their label from the
 * window's textIdList through UpdateStaticText, so that list must match the state the window is
 * in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// ジャーナル情報のアイテム用スクリプト.
	/// </summary>
	public class UiRecordListItem : UiInfiniteScrollItemBase
	{
		//------------------------------------------------//
		// Inspector.
		//------------------------------------------------//
		/// <summary> 新規情報アイコン. </summary>
		[SerializeField] private Image m_imgNew = null;
		/// <summary> 名称表示テキスト. </summary>
		[SerializeField] private Text m_txt = null;



		/// <summary> ジャーナル情報. </summary>
		[SerializeField] private UiRecordWindow m_uiRecordWindow = null;
		/// <summary>
		/// Static text ids for the five ingredient-type rows, indexed by itemIndex 0 to 4 in the
		/// ItemIngredientType state.
		/// </summary>
		private static readonly string[] ITEMINGREDIENTTYPE_IDS = new string[]{ "MNU1088", "MNU1089", "MNU1090", "MNU1091", "MNU1092" };

		//================================================================================
		// 関数(Unity組込み).
		//================================================================================
		/// <summary>
		/// インスタンス初期化.
		/// </summary>
		protected override void Awake()
		{
			// Only runs the base initialization; this item keeps no state of its own beyond the
			// serialized references.
			base.Awake();
		}

		/// <summary>
		/// アイテム情報更新.
		/// </summary>
		/// <param name="itemIndex">アイテムインデックス.</param>
		public override void UpdateItem( int itemIndex )
		{
			// A negative index returns at once, so the row keeps whatever label, button state and
			// icon it showed before.
			if( itemIndex < 0 ) { return; }
			SetItemButton( itemIndex );
		}

		/// <summary>
		/// アイテムボタン情報設定.
		/// </summary>
		/// <param name="itemIndex">アイテムインデックス.</param>
		private void SetItemButton( int itemIndex )
		{
			// Treats the first entry of m_selectUis as the row's button. Clickability and white
			// text are reset on every call because rows are reused and the LocationTop branch may
			// have left the button disabled and the text gray.
			var btnUi = m_selectUis[ 0 ];
			btnUi.EnableClick();
			UiCommon.SetColor( m_txt, UiCommon.ColorType.White );
			var state = m_uiRecordWindow.state;
			switch( state )
			{
				case UiRecordWindow.State.ItemTop:
				{
					// Sets the label from textIdList, then casts the row index to ItemListItem to
					// choose which category's lists to scan.
					UpdateStaticText( btnUi, itemIndex );
					// isNew stays true only while every scanned entry is browsed; the first
					// unbrowsed entry sets it false and ends the scan.
					var isNew = true;
					var itemState = (UiRecordWindow.ItemListItem)itemIndex;
					switch( itemState )
					{
						case UiRecordWindow.ItemListItem.Weapon:
						{
							for( var i=0;i<m_uiRecordWindow.playerInfoList.Count;i++ )
							{
								// Looks up each player's weapon list by player id. A null list is
								// skipped and counts as nothing unbrowsed.
								var infoList = m_uiRecordWindow.weaponInfoDic[ m_uiRecordWindow.playerInfoList[i].m_id ];
								if( infoList == null ) { continue; }
								for( var j=0;j<infoList.Count;j++ )
								{
									if( ! infoList[ j ].m_isBrowsed ) { 
										isNew = false; break; }
								}
								// Stops the outer loop too once an unbrowsed weapon is found,
								// since the result can no longer change.
								if( ! isNew ) 
								{
									break; }
							}
							break;
						}
						case UiRecordWindow.ItemListItem.Consumption:
						{
							for( var i=0;i<m_uiRecordWindow.consumptionInfoList.Count;i++ )
							{
								if( ! m_uiRecordWindow.consumptionInfoList[ i ].m_isBrowsed ) { 
									isNew = false; break; }
							}
							break;
						}
						case UiRecordWindow.ItemListItem.Ingredient:
						{
							// Walks IngredientType values from Fish up to numeric value 5
							// inclusive. These are the same values the ItemIngredientType rows
							// reach through itemIndex + 1.
							for( var type=ExcelDefine.IngredientType.Fish;(int)type<= 5;type++ )
							{
								var infoList = m_uiRecordWindow.ingredientInfoDic[ type ];
								if( infoList == null ) { continue; }
								for( var j=0;j<infoList.Count;j++ )
								{
									if( ! infoList[ j ].m_isBrowsed ) { 
										isNew = false; break; }
								}
								if( ! isNew ) 
								{
									break; }
							}
							break;
						}
						case UiRecordWindow.ItemListItem.Guard:
						{
							for( var i=0;i<m_uiRecordWindow.guardInfoList.Count;i++ )
							{
								if( ! m_uiRecordWindow.guardInfoList[ i ].m_isBrowsed ) { 
									isNew = false; break; }
							}
							break;
						}
						case UiRecordWindow.ItemListItem.Material:
						{
							for( var i=0;i<m_uiRecordWindow.materialInfoList.Count;i++ )
							{
								if( ! m_uiRecordWindow.materialInfoList[ i ].m_isBrowsed ) { 
									isNew = false; break; }
							}
							break;
						}
						case UiRecordWindow.ItemListItem.Valuable:
						{
							for( var i=0;i<m_uiRecordWindow.valuableInfoList.Count;i++ )
							{
								if( ! m_uiRecordWindow.valuableInfoList[ i ].m_isBrowsed ) { 
									isNew = false; break; }
							}
							break;
						}
						case UiRecordWindow.ItemListItem.Food:
						{
							for( var i=0;i<m_uiRecordWindow.foodInfoList.Count;i++ )
							{
								if( ! m_uiRecordWindow.foodInfoList[ i ].m_isBrowsed ) { 
									isNew = false; break; }
							}
							break;
						}
					}
					// The icon is shown exactly when the scan found an unbrowsed entry; an empty
					// category leaves it hidden.
					m_imgNew.gameObject.SetActive( ! isNew );
					break;
				}
				case UiRecordWindow.State.ItemWeaponCharacter:
				{
					// Rows beyond the player count are blanked and hidden, and the method returns
					// without touching the icon.
					if( itemIndex >= m_uiRecordWindow.playerInfoList.Count )
					{
						m_txt.text = null;
						btnUi.gameObject.SetActive( false );
						return;
					}
					btnUi.gameObject.SetActive( true );
					// Fetches a template text and puts the player's display name in place of the
					// <CHARACTER_NAME> placeholder.
					m_txt.text = MasterDataManager.instance.GetStaticTextData( "MNU1043" );
					var charaName = UiCommon.GetPlayerNameText( m_uiRecordWindow.playerInfoList[ itemIndex ].m_id );
					m_txt.text = m_txt.text.Replace( "<CHARACTER_NAME>", charaName );
					var isNew = true;
					// A player with no weapon entry, or with a null list, keeps isNew true, so the
					// icon is hidden.
					if( ! m_uiRecordWindow.weaponInfoDic.ContainsKey( m_uiRecordWindow.playerInfoList[ itemIndex ].m_id ) )
					{
						m_imgNew.gameObject.SetActive( ! isNew );
						break;
					}
					var infoList = m_uiRecordWindow.weaponInfoDic[ m_uiRecordWindow.playerInfoList[ itemIndex ].m_id ];
					if( infoList == null )
					{
						m_imgNew.gameObject.SetActive( ! isNew );
						break;
					}
					for( var i=0;i<infoList.Count;i++ )
					{
						if( ! infoList[ i ].m_isBrowsed ) { isNew = false; break; }
					}
					m_imgNew.gameObject.SetActive( ! isNew );
					break;
				}
				case UiRecordWindow.State.ItemIngredientType:
				{
					// Only five ingredient-type rows exist, matching the length of
					// ITEMINGREDIENTTYPE_IDS; higher indices are hidden.
					if( itemIndex >= 5 )
					{
						m_txt.text = null;
						btnUi.gameObject.SetActive( false );
						return;
					}
					btnUi.gameObject.SetActive( true );
					m_txt.text = MasterDataManager.instance.GetStaticTextData( ITEMINGREDIENTTYPE_IDS[ itemIndex ] );
					// Row index maps to ingredient type by adding one, for example itemIndex 2
					// uses the third text id and type value 3.
					var type = (ExcelDefine.IngredientType)( itemIndex + 1 );
					var isNew = true;
					if( m_uiRecordWindow.ingredientInfoDic.ContainsKey( type ) )
					{
						var infoList = m_uiRecordWindow.ingredientInfoDic[ type ];
						// isNew is true when the list is null or Find returns null, meaning no
						// entry is unbrowsed.
						isNew = infoList == null || infoList.Find( ( x ) => ! x.m_isBrowsed ) == null;
					}
					m_imgNew.gameObject.SetActive( ! isNew );
					break;
				}
				case UiRecordWindow.State.SpritniteTop:
				{
					UpdateStaticText( btnUi, itemIndex );
					var isNew = true;
					var itemState = (UiRecordWindow.SpritniteListItem)itemIndex;
					switch( itemState )
					{
						case UiRecordWindow.SpritniteListItem.Skill:
						{
							// Steps through CharacterId values by doubling the numeric value each
							// time, stopping once it passes 256, so only single-bit values from
							// CP_0001 upward are visited.
							for( var charaId=ExcelDefine.CharacterId.CP_0001;(int)charaId <= 256;charaId = (ExcelDefine.CharacterId)( (int)charaId << 1 ) )
							{
								// Skips characters that are not in playerInfoList. Each player's
								// m_id string is parsed into a CharacterId, and Enum.Parse throws
								// if an id is not a name of that enum.
								if( m_uiRecordWindow.playerInfoList.Find( ( x ) => (ExcelDefine.CharacterId)System.Enum.Parse( typeof(ExcelDefine.CharacterId), x.m_id ) == charaId ) == null ) { continue; }
								// Indexes the skill dictionary directly once the character is
								// known to be a player. A null list is skipped.
								var infoList = m_uiRecordWindow.spritniteSkillInfoDic[ charaId ];
								if( infoList == null ) { continue; }
								for( var j=0;j<infoList.Count;j++ )
								{
									if( ! infoList[ j ].m_isBrowsed )
									{
										isNew = false;
										break;
									}
								}
								if( ! isNew ) { break; }
							}
							break;
						}
						case UiRecordWindow.SpritniteListItem.Counter:
						{
							for( var charaId=ExcelDefine.CharacterId.CP_0001;(int)charaId <= 256;charaId = (ExcelDefine.CharacterId)( (int)charaId << 1 ) )
							{
								// Same player filter and early exit as the Skill case, applied to
								// the counter dictionary.
								if( m_uiRecordWindow.playerInfoList.Find( ( x ) => (ExcelDefine.CharacterId)System.Enum.Parse( typeof(ExcelDefine.CharacterId), x.m_id ) == charaId ) == null ) { continue; }
								var infoList = m_uiRecordWindow.spritniteCounterInfoDic[ charaId ];
								if( infoList == null ) { continue; }
								for( var j=0;j<infoList.Count;j++ )
								{
									if( ! infoList[ j ].m_isBrowsed )
									{
										isNew = false;
										break;
									}
								}
								if( ! isNew ) { break; }
							}
							break;
						}
						case UiRecordWindow.SpritniteListItem.Setsuna:
						{
							for( var i=0;i<m_uiRecordWindow.spritniteSetsunaInfoList.Count;i++ )
							{
								if( ! m_uiRecordWindow.spritniteSetsunaInfoList[ i ].m_isBrowsed ) { 
									isNew = false; break; }
							}
							break;
						}
					}
					m_imgNew.gameObject.SetActive( ! isNew );
					break;
				}
				case UiRecordWindow.State.SpritniteSkillCharacter:
				{
					// Rows beyond the player count are hidden; the remaining rows show the
					// character-name template for the selected player.
					if( itemIndex >= m_uiRecordWindow.playerInfoList.Count )
					{
						m_txt.text = null;
						btnUi.gameObject.SetActive( false );
						return;
					}
					btnUi.gameObject.SetActive( true );
					m_txt.text = MasterDataManager.instance.GetStaticTextData( "MNU1080" );
					var charaName = UiCommon.GetPlayerNameText( m_uiRecordWindow.playerInfoList[ itemIndex ].m_id );
					m_txt.text = m_txt.text.Replace( "<CHARACTER_NAME>", charaName );
					var isNew = true;
					// Converts the player's string id into the CharacterId key used by the
					// spritnite dictionaries.
					var charaId = (ExcelDefine.CharacterId)System.Enum.Parse( typeof(ExcelDefine.CharacterId), m_uiRecordWindow.playerInfoList[ itemIndex ].m_id );
					// No dictionary entry or a null list means nothing is unbrowsed, so the icon
					// is hidden.
					if( ! m_uiRecordWindow.spritniteSkillInfoDic.ContainsKey( charaId ) )
					{
						m_imgNew.gameObject.SetActive( ! isNew );
						break;
					}
					var infoList = m_uiRecordWindow.spritniteSkillInfoDic[ charaId ];
					if( infoList == null )
					{
						m_imgNew.gameObject.SetActive( ! isNew );
						break;
					}
					for( var i=0;i<infoList.Count;i++ )
					{
						if( ! infoList[ i ].m_isBrowsed ) { isNew = false; break; }
					}
					m_imgNew.gameObject.SetActive( ! isNew );
					break;
				}
				case UiRecordWindow.State.SpritniteCounterCharacter:
				{
					// Same flow as SpritniteSkillCharacter, but scans spritniteCounterInfoDic
					// instead of the skill dictionary.
					if( itemIndex >= m_uiRecordWindow.playerInfoList.Count )
					{
						m_txt.text = null;
						btnUi.gameObject.SetActive( false );
						return;
					}
					btnUi.gameObject.SetActive( true );
					m_txt.text = MasterDataManager.instance.GetStaticTextData( "MNU1080" );
					var charaName = UiCommon.GetPlayerNameText( m_uiRecordWindow.playerInfoList[ itemIndex ].m_id );
					m_txt.text = m_txt.text.Replace( "<CHARACTER_NAME>", charaName );
					var isNew = true;
					var charaId = (ExcelDefine.CharacterId)System.Enum.Parse( typeof(ExcelDefine.CharacterId), m_uiRecordWindow.playerInfoList[ itemIndex ].m_id );
					if( ! m_uiRecordWindow.spritniteCounterInfoDic.ContainsKey( charaId ) )
					{
						m_imgNew.gameObject.SetActive( ! isNew );
						break;
					}
					var infoList = m_uiRecordWindow.spritniteCounterInfoDic[ charaId ];
					if( infoList == null )
					{
						m_imgNew.gameObject.SetActive( ! isNew );
						break;
					}
					for( var i=0;i<infoList.Count;i++ )
					{
						if( ! infoList[ i ].m_isBrowsed ) { isNew = false; break; }
					}
					m_imgNew.gameObject.SetActive( ! isNew );
					break;
				}
				case UiRecordWindow.State.LocationTop:
				{
					// Rows beyond areaIdList are hidden. The label is the area name looked up from
					// the area id at this index.
					if( itemIndex >= m_uiRecordWindow.areaIdList.Count )
					{
						m_txt.text = null;
						btnUi.gameObject.SetActive( false );
						return;
					}
					btnUi.gameObject.SetActive( true );
					var areaId = m_uiRecordWindow.areaIdList[ itemIndex ];
					m_txt.text = MasterDataManager.instance.GetAreaName( areaId );
					var areaInfo = m_uiRecordWindow.areaList.Find( ( x ) => x.m_areaId == areaId );
					// An area with no matching info or no floors gets gray text and a disabled
					// button. Otherwise the row is white and clickable again.
					if( areaInfo != null && areaInfo.m_floorInfoList.Count > 0 )
					{
						UiCommon.SetColor( m_txt, UiCommon.ColorType.White );
						btnUi.EnableClick();
					}
					else
					{
						UiCommon.SetColor( m_txt, UiCommon.ColorType.Gray );
						btnUi.DisableClick();
					}
					var isNew = true;
					// A missing area gives a null list, and the loop condition guards against it,
					// so the icon is then hidden.
					var infoList = areaInfo != null ? areaInfo.m_floorInfoList : null;
					for( var i=0;infoList != null && i<infoList.Count;i++ )
					{
						if( ! infoList[ i ].m_isBrowsed ) { isNew = false; break; }
					}
					m_imgNew.gameObject.SetActive( ! isNew );
					break;
				}
				case UiRecordWindow.State.MemoryTop:
				{
					UpdateStaticText( btnUi, itemIndex );
					var isNew = true;
					var itemState = (UiRecordWindow.MemoryListItem)itemIndex;
					switch( itemState )
					{
						case UiRecordWindow.MemoryListItem.Item:
						{
							for( var i=0;i<m_uiRecordWindow.memoryItemInfoList.Count;i++ )
							{
								if( ! m_uiRecordWindow.memoryItemInfoList[ i ].m_isBrowsed ) { 
									isNew = false; break; }
							}
							break;
						}
						case UiRecordWindow.MemoryListItem.Artifact:
						{
							for( var i=0;i<m_uiRecordWindow.artifactInfoList.Count;i++ )
							{
								if( ! m_uiRecordWindow.artifactInfoList[ i ].m_isBrowsed ) { 
									isNew = false; break; }
							}
							break;
						}
					}
					m_imgNew.gameObject.SetActive( ! isNew );
					break;
				}
				case UiRecordWindow.State.StoryTop:
				{
					UpdateStaticText( btnUi, itemIndex );
					var isNew = true;
					var itemState = (UiRecordWindow.StoryListItem)itemIndex;
					switch( itemState )
					{
						case UiRecordWindow.StoryListItem.Summary:
						{
							for( var i=0;i<m_uiRecordWindow.summaryInfoList.Count;i++ )
							{
								if( ! m_uiRecordWindow.summaryInfoList[ i ].m_isBrowsed ) { 
									isNew = false; break; }
							}
							break;
						}
						case UiRecordWindow.StoryListItem.Glossary:
						{
							for( var i=0;i<m_uiRecordWindow.glossaryInfoList.Count;i++ )
							{
								if( ! m_uiRecordWindow.glossaryInfoList[ i ].m_isBrowsed ) { 
									isNew = false; break; }
							}
							break;
						}
					}
					m_imgNew.gameObject.SetActive( ! isNew );
					break;
				}
				case UiRecordWindow.State.StorySummary:
				{
					// Each summary row shows one entry's name, and its icon reflects only that
					// entry's own m_isBrowsed flag.
					if( itemIndex >= m_uiRecordWindow.summaryInfoList.Count )
					{
						m_txt.text = null;
						btnUi.gameObject.SetActive( false );
						return;
					}
					btnUi.gameObject.SetActive( true );
					m_txt.text = MasterDataManager.instance.GetUniqueTextName( m_uiRecordWindow.summaryInfoList[ itemIndex ].m_id );
					m_imgNew.gameObject.SetActive( ! m_uiRecordWindow.summaryInfoList[ itemIndex ].m_isBrowsed );
					break;
				}
				case UiRecordWindow.State.StoryGlossary:
				{
					// Same per-entry display as StorySummary, but reading glossaryInfoList.
					if( itemIndex >= m_uiRecordWindow.glossaryInfoList.Count )
					{
						m_txt.text = null;
						btnUi.gameObject.SetActive( false );
						return;
					}
					btnUi.gameObject.SetActive( true );
					m_txt.text = MasterDataManager.instance.GetUniqueTextName( m_uiRecordWindow.glossaryInfoList[ itemIndex ].m_id );
					m_imgNew.gameObject.SetActive( ! m_uiRecordWindow.glossaryInfoList[ itemIndex ].m_isBrowsed );
					break;
				}
				case UiRecordWindow.State.CharacterTop:
				{
					UpdateStaticText( btnUi, itemIndex );
					var isNew = true;
					var itemState = (UiRecordWindow.CharacterListItem)itemIndex;
					switch( itemState )
					{
						case UiRecordWindow.CharacterListItem.Main:
						{
							for( var i=0;i<m_uiRecordWindow.playerInfoList.Count;i++ )
							{
								// A main character counts as browsed only when both its record and
								// its voice are browsed; either one unread shows the icon.
								if(! ( m_uiRecordWindow.playerInfoList[ i ].m_isBrowsed && m_uiRecordWindow.playerInfoList[ i ].isBrowsedVoice ) )
								{
									isNew = false;
									break;
								}
							}
							break;
						}
						case UiRecordWindow.CharacterListItem.Sub:
						{
							for( var i=0;i<m_uiRecordWindow.npcInfoList.Count;i++ )
							{
								if( ! m_uiRecordWindow.npcInfoList[ i ].m_isBrowsed ) { 
									isNew = false; break; }
							}
							break;
						}
					}
					m_imgNew.gameObject.SetActive( ! isNew );
					break;
				}
				case UiRecordWindow.State.EnemyTop:
				{
					UpdateStaticText( btnUi, itemIndex );
					var isNew = true;
					// Finds the category for this row: categories absent from enemyInfoDic are
					// skipped and the rest are counted. For example, with categories A, B and C
					// where only A and C have entries, itemIndex 1 selects C.
					var count = 0;
					// Starts as an empty list so that, when no category matches the index, the
					// scan finds nothing and the icon stays hidden.
					var infoList = new List<UiRecordWindow.EnemyInfo>();
					for( var i=0;i<m_uiRecordWindow.enemyCategoryArray.Length;i++ )
					{
						if( ! m_uiRecordWindow.enemyInfoDic.ContainsKey( m_uiRecordWindow.enemyCategoryArray[ i ] ) ) { continue; }
						if( count >= itemIndex )
						{
							infoList = m_uiRecordWindow.enemyInfoDic[ m_uiRecordWindow.enemyCategoryArray[ i ] ];
							break;
						}
						count++;
					}
					for( var i=0;i<infoList.Count;i++ )
					{
						var enemyInfo = infoList[ i ];
						// An unbrowsed enemy alone is enough to show the icon, and the drop list
						// is then not checked.
						if( ! enemyInfo.m_isBrowsed ) { isNew = false; break; }
						var dropInfoList = enemyInfo.m_dropInfoList;
						for( var j=0;j<dropInfoList.Count;j++ )
						{
							var dropInfo = dropInfoList[ j ];
							// A drop entry shows the icon only when it is released, has dropped,
							// and is not yet browsed.
							if( dropInfo.m_isReleased && dropInfo.m_isDroped && ! dropInfo.m_isBrowsed ) { isNew = false; break; }
						}
						if( ! isNew ) { break; }
					}
					m_imgNew.gameObject.SetActive( ! isNew );
					break;
				}
				default:
				{
					// Any other state sets only the label and button visibility; the icon keeps
					// whatever state the reused row last had.
					UpdateStaticText( btnUi, itemIndex );
					break;
				}
			}
		}

		/// <summary>
		/// 静的テキスト情報更新.
		/// </summary>
		/// <param name="btnUi">ボタンUI.</param>
		/// <param name="itemIndex">アイテムインデックス.</param>
		private void UpdateStaticText( UiSelectableController btnUi, int itemIndex )
		{
			// Shared label setter for top-level menu rows. A null textIdList or an index past its
			// end blanks the text and hides the button.
			var textIdList = m_uiRecordWindow.textIdList;
			if( textIdList == null || textIdList.Count <= itemIndex )
			{
				m_txt.text = null;
				btnUi.gameObject.SetActive( false );
				return;
			}
			btnUi.gameObject.SetActive( true );
			m_txt.text = MasterDataManager.instance.GetStaticTextData( textIdList[ itemIndex ] );
			// When the static text lookup is empty, the raw text id is shown instead of an empty
			// label.
			if( m_txt.text.IsNullOrEmpty() )
			{
				m_txt.text = textIdList[ itemIndex ];
			}
		}
	}
}
