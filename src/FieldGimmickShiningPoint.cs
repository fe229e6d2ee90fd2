/*
 * Runs a collectible shining point. Initialize records its placement, its present and its memory
 * present. Run hands the point to the EventManager. OnFinish hides the point, decides whether the
 * area's points are all done, and writes a cooldown to save data. IsRange keeps the base range
 * test and plays a sound each time src comes into range.
 */
using UnityEngine;

namespace Garveto
{
  public class FieldGimmickShiningPoint : FieldGimmick
  {
    //=========================================================================
    // 定数
    //=========================================================================

    private const float ACCESS_ANGLE = 360.0f;

    //=========================================================================
    // 変数(const readonly)
    //=========================================================================

    //=========================================================================
    // 変数(static)
    //=========================================================================

    //=========================================================================
    // 変数
    //=========================================================================
    private MstShiningPointPlacementData.Param m_placementData;                   // 配置データ
    private MstPresentData.Param m_presentData;                                   // プレゼントデータ
    private MstPresentData.Param m_memoryPresentData;                             // 記憶回収プレゼントデータ

    /// <summary>
    /// Remembers whether the last IsRange check was in range, so the approach sound plays only on
    /// entry.
    /// </summary>
    private bool m_accessEnable;                                                  // アクセス範囲内か


    //=========================================================================
    // プロパティ(public)
    //=========================================================================

    // 配置データ
    public MstShiningPointPlacementData.Param placementData { get { return m_placementData; } }

    // プレゼントデータ
    public MstPresentData.Param presentData { get { return m_presentData; } }

    // 記憶回収プレゼントデータ
    public MstPresentData.Param memoryPresentData { get { return m_memoryPresentData; } }
    
    // 記憶回収完了フラグ
    public bool isComplete { get; set; }

    //=========================================================================
    // プロパティ(override)
    //=========================================================================

    //=========================================================================
    // public関数
    //=========================================================================

    //---------------------------------------------------------
    // 初期化
    //---------------------------------------------------------
    public void Initialize( MstShiningPointPlacementData.Param placementData, MstPresentData.Param presentData, MstPresentData.Param memoryPresentData )
    {
      // placementData is dereferenced first and must not be null. The present arguments may be
      // null, and OnFinish handles a null present.
      base.Initialize( placementData.m_gimmickId );

      // 配置データを記録.
      m_placementData = placementData;

      // 配置IDを記録.
      m_placementId = placementData.m_id;

      // プレゼントデータを記録.
      m_presentData = presentData;

      // 記憶プレゼントデータを記録.
      m_memoryPresentData = memoryPresentData;

      // その他初期化.
      m_accessEnable = false;
      // Clearing the invalid and complete states lets a point that is initialised again be used
      // again.
      isInvalid = false;
      isComplete = false;

      // アクセス角度.
      m_accessAngle = ACCESS_ANGLE;
    }

    //---------------------------------------------------------
    // 実行
    //---------------------------------------------------------
    public override void Run()
    {
      SingletonMonoBehaviour<EventManager>.instance.Run( this );
    }

    //---------------------------------------------------------
    // 終了
    //---------------------------------------------------------
    public override void OnFinish()
    {
      // The point is invalidated and hidden before the completion check and before its cooldown is
      // written.
      isInvalid = true;
      gameObject.SetActive( false );

      // Completion is judged only when this point's next time is zero or less. The other points in
      // the same area are listed, and isComplete is set when none of them has a next time of zero
      // or less. Example: finishing A while B and C both have pending times gives FindIndex -1, so
      // the area counts as complete.
      if ( m_placementData != null )
      {
        // 時間切れされていない場合.
        if ( SingletonMonoBehaviour<SaveDataManager>.instance.GetShiningPointNextTime( placementId ) <= 0 )
        {
          // 現在プレゼントを取る予定のオブジェクト以外が残っていないか.
          var shiningPointList = SingletonMonoBehaviour<MasterDataManager>.instance.GetShiningPointPlacementData( m_placementData.m_areaId );
          shiningPointList.RemoveAll( placementData => placementData.m_id == m_placementData.m_id );

          // 一つでも時間切れされてないオブジェクトがある間は完了しない.
          var result = shiningPointList.FindIndex( placementData => { return SingletonMonoBehaviour<SaveDataManager>.instance.GetShiningPointNextTime( placementData.m_id ) <= 0; } );

          if ( result < 0 )
          {
            isComplete = true;
          }
        }
      }

      long nextTime = 0;
      // A missing present, or an item outside the memory category, uses the normal pop time;
      // memory items use the separate memory pop time. Either value is stored as this point's next
      // open time.
      if ( m_presentData == null || ItemCommon.GetCategory(m_presentData.m_itemId) != ItemCategory.Memory )
      {
        nextTime = (long)SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_shiningPointPopTime;
      }
      else
      {
        // 記憶プレゼントは次の獲得時間が特殊.
        nextTime = (long)SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_shiningPointMemoryPopTime;
      }
      SingletonMonoBehaviour<SaveDataManager>.instance.SetShiningPointOpen( placementId, nextTime );
    }

    //---------------------------------------------------------
    // ボタン状態取得
    //---------------------------------------------------------
    public override UiButtonHelpWindow.Type GetButtonHelpType()
    {
      return UiButtonHelpWindow.Type.Check;
    }

    //---------------------------------------------------------
    // アクションボタンテキスト取得
    //---------------------------------------------------------
    public override string GetActionButtonTextId()
    {
      return "MNU0050";	// 調べる
    }

    //---------------------------------------------------------
    // アクセスアイコン状態取得
    //---------------------------------------------------------
    public override UiAccessIconWindow.Type GetAccessIconType()
    {
      return UiAccessIconWindow.Type.Check;
    }

    //---------------------------------------------------------
    // 指定範囲に入っているか
    //---------------------------------------------------------
    public override bool IsRange( Transform src, float radius )
    {
      // The base range result is returned unchanged; only the sound and the m_accessEnable
      // tracking are added. Leaving range resets the flag, so coming back plays sound 375 again.
      bool isRange = base.IsRange( src, radius );

      if ( isRange )
      {
        // 初範囲
        if ( !m_accessEnable )
        {
          // SEを鳴らす.
          SingletonMonoBehaviour<SoundManager>.instance.PlaySe( 375 );
          m_accessEnable = true;
        }
      }
      else
      {
        m_accessEnable = false;
      }

      return isRange;
    }

    //=========================================================================
    // override関数
    //=========================================================================

    //=========================================================================
    // private関数
    //=========================================================================
  }
}
