/*
 * Fills one row of the character record list from the info list of the linked record window,
 * choosing the label and the New mark by that window's type. Main characters and machinery show a
 * name from their own lookups, sub characters prefer a unique text id, and enemies prefer a
 * separate name id. The New mark stays on while the entry or, for some types, any of its voice,
 * command or drop items is not browsed. Out-of-range rows are blanked and hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Garveto
{

/// <summary>
/// キャラクター一覧アイテム
/// </summary>
public class UiRecordCharacterListItem : UiInfiniteScrollItemBase
{
    [SerializeField] private Image                  m_imgNew                        = null; // New画像
    [SerializeField] private Text                   m_txt                           = null; // テキスト

    [SerializeField] private UiRecordWindowCharacter m_uiRecordWindowCharacter      = null; // キャラボイス詳細

    protected override void Awake()
    {
        base.Awake();
    }

    public override void UpdateItem( int itemIndex )
    {
        if( itemIndex < 0 ){
            return;
        }

        SetItemButton( itemIndex );
    }

    /// <summary>
    /// アイテムの更新
    /// </summary>
    /// <param name="itemIndex"></param>
    private void SetItemButton( int itemIndex )
    {
        var itemButtonUiSelectableCtrl = m_selectUis[0];

        var infoList = m_uiRecordWindowCharacter.infoList;

        // NULLチェック
        if( infoList == null || infoList.Count <= itemIndex ){
            m_txt.text = null;
            itemButtonUiSelectableCtrl.gameObject.SetActive( false );
            return;
        }

        itemButtonUiSelectableCtrl.gameObject.SetActive( true );

        string  id   = infoList[ itemIndex ].m_id;
        string      txt  = string.Empty;
        // Starts from the entry's own flag; the cases below can only turn it from true to false.
        bool        isBrowsed = infoList[ itemIndex ].m_isBrowsed;

        switch( m_uiRecordWindowCharacter.type ){
        // 通常キャラの場合
        case UiRecordWindowCharacter.Type.CharacterMain:
            txt = UiCommon.GetPlayerNameText( id );

            // ボイスが 全て確認済みか
            isBrowsed = isBrowsed && ( infoList[ itemIndex ].m_voiceList.Find( x=> ( x.m_isBrowsed == false ) ) == null );

            break;

        // サブキャラの場合
        case UiRecordWindowCharacter.Type.CharacterSub:
            if( !OtherExtension.IsNullOrEmpty( infoList[ itemIndex ].m_uniqueTextId ) ){
                // The unique text id replaces the entry id for the name lookup when present.
                id = infoList[ itemIndex ].m_uniqueTextId;
            }
            txt = MasterDataManager.instance.GetUniqueTextName( id );
            break;

        // 機械人形の場合
        case UiRecordWindowCharacter.Type.Machinery:
            txt = UiCommon.GetMachineryNameText( id );

            // ボイス が 全て確認済みか
            isBrowsed = isBrowsed &&
                        ( infoList[ itemIndex ].m_originalCommandList == null || infoList[ itemIndex ].m_originalCommandList.Find( x=> ( x.m_isBrowsed == false ) ) == null );

            break;

        // 魔物の場合
        case UiRecordWindowCharacter.Type.Enemy:
            isBrowsed = isBrowsed &&
                        ( infoList[ itemIndex ].m_dropInfoList == null || infoList[ itemIndex ].m_dropInfoList.Find( x=> x.m_isBrowsed == false && x.m_isDroped == true ) == null );

            string nameId = infoList[ itemIndex ].m_nameId;

            // 花火など魔物のIdと花火用のNameIDが異なる場合はNameIDから取る
            if( OtherExtension.IsNullOrEmpty( nameId ) ){
                txt = MasterDataManager.instance.GetUniqueTextName( id );
            }else{
                txt = MasterDataManager.instance.GetUniqueTextName( nameId );
            }
            break;

        default:
            txt = MasterDataManager.instance.GetUniqueTextName( id );

            break;
        }

        m_imgNew.gameObject.SetActive( !( isBrowsed ) );

        m_txt.text = txt;
    }
}

}
