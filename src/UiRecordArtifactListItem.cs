/*
 * Fills one row of the scrolling artifact list from the artifact info list of the linked record
 * window, with index i showing entry i. A row whose index falls outside that list is blanked and
 * its button hidden. A row shows a New mark while its entry is not browsed. Its label is the
 * master-data name for the entry id, or the raw id when that name is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Garveto
{

/// <summary>
/// 遺物一覧アイテム
/// </summary>
public class UiRecordArtifactListItem : UiInfiniteScrollItemBase
{
    [SerializeField] private Image                  m_imgNew                        = null; // New画像
    [SerializeField] private Text                   m_txt                           = null; // テキスト

    [SerializeField] private UiRecordWindowArtifact m_uiRecordWindowArtifact        = null; // 遺物詳細

    protected override void Awake()
    {
        base.Awake();
    }

    public override void UpdateItem( int itemIndex )
    {
        // Negative indexes leave the row exactly as it was.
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
        // The row's first selectable is the button that gets hidden or shown.
        var itemButtonUiSelectableCtrl = m_selectUis[0];

        var infoList = m_uiRecordWindowArtifact.artifactInfoList;

        // NULLチェック
        if( infoList == null || infoList.Count <= itemIndex ){
            m_txt.text = null;
            itemButtonUiSelectableCtrl.gameObject.SetActive( false );
            return;
        }

        itemButtonUiSelectableCtrl.gameObject.SetActive( true );

        m_imgNew.gameObject.SetActive( !( infoList[ itemIndex ].m_isBrowsed ) );

        m_txt.text = MasterDataManager.instance.GetUniqueTextName( infoList[ itemIndex ].m_id );

        if( OtherExtension.IsNullOrEmpty( m_txt.text ) ){
            m_txt.text = infoList[ itemIndex ].m_id;
        }
    }
}

}
