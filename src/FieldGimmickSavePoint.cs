/*
 * Runs a save point. Initialize takes its IDs, key item and loss data from placement data, adds a
 * trigger sphere sized by the gimmick's master data, and turns on a shader while a key is still
 * required. Entering the sphere sets a flag shared through FieldGimmickManager, may fully restore
 * the party, and plays a sound once FadeIn has been notified. Leaving clears the flag. Run passes
 * the point to the EventManager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
  public class FieldGimmickSavePoint : FieldGimmick
  {
    //=========================================================================
    // 定数
    //=========================================================================

    //=========================================================================
    // 変数(const readonly)
    //=========================================================================

    //=========================================================================
    // 変数(static)
    //=========================================================================

    //=========================================================================
    // 変数
    //=========================================================================
    [SerializeField]
    protected string m_keyPresentId;

    /// <summary>
    /// Stays false until a FadeIn notification arrives, so entries before then make no sound.
    /// </summary>
    protected bool m_isSeEnable;

    //=========================================================================
    // プロパティ(public)
    //=========================================================================
    
		// 鍵アイテム情報
    public string keyPresentId { get { return m_keyPresentId; } }

    //=========================================================================
    // プロパティ(override)
    //=========================================================================

    //=========================================================================
    // public関数
    //=========================================================================

    //---------------------------------------------------------
    // 解除条件であるプレゼント一覧取得
    //---------------------------------------------------------
    public List<MstPresentData.Param> GetKeyPresentList()
    {
      // Returns null both when no key is configured and when save data shows this point's key
      // released. A non-null result therefore means the point still needs its key.
      if ( OtherExtension.IsNullOrEmpty( m_keyPresentId ) )
      {
        return null;
      }

      if ( SingletonMonoBehaviour<SaveDataManager>.instance.IsSavePointReleaseKey( m_placementId ) )
      {
        return null;
      }

      return SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData( m_keyPresentId );
    }

    //---------------------------------------------------------
    // 初期化
    //---------------------------------------------------------
    public void Initialize( MstSavePointPlacementData.Param placementData )
    {
      if ( placementData == null )
      {
        return;
      }

      base.Initialize( placementData.m_gimmickId );

      // 配置IDを記録.
      m_placementId = placementData.m_id;

      // 鍵アイテムID.
      m_keyPresentId = placementData.m_keyPresentId;

      m_lostTextId	= placementData.m_lostTextId;
      // The loss flags arrive as one delimited string and are stored split into an array.
      m_lostFlag		= Common.DelimiterToArray( placementData.m_lostFlag );

			// 当たり判定を設定する.
			GimmickParameter gimmickParameter = GetParameter();

      // 変数を取得.
      SphereCollider sphereCollider = gameObject.AddComponent<SphereCollider>();
      // The trigger's radius and its offset along local Z come from the gimmick master record
      // returned by GetParameter.
      sphereCollider.radius = gimmickParameter.masterData.m_reactionRange;
      sphereCollider.center = new Vector3( 0.0f, 0.0f, gimmickParameter.masterData.m_reactionOffsetZ );
      sphereCollider.isTrigger = true;

			// 接触タイプを記録.
			contactType = ContactType.Collider;

      // 鍵となるアイテムが存在すれば、シェーダーを有効化.
      if ( GetKeyPresentList() != null )
      {
				// The shader is enabled only while a key is still needed; once the key is
				// released, the point initialises without it.
				EnableGeneShader( 1.0f );
      }
    }
    
		//---------------------------------------------------------
		// 指定オブジェクトが接触した
		//---------------------------------------------------------
		protected override void OnEnter( Collider other )
    {
			// The enter flag lives in FieldGimmickManager and is shared by every save point. While
			// it is set, entering any save point skips base handling, recovery and the sound.
			if ( SingletonMonoBehaviour<FieldGimmickManager>.instance.isSavePointEnter )
			{
				return;
			}

			base.OnEnter( other );

      // 愛聖の遺物[コマ]
      if ( SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag( EventValue.FIELD_SAVE_POINT_RECOVERY_ALL ) )
      {
        // With the artifact flag set, each entry calls RecoveryRatio with 100 for all three ratios
        // and false as the fourth argument.
        SingletonMonoBehaviour<FieldPartyManager>.instance.RecoveryRatio( 100.0f, 100.0f, 100.0f, false );
      }

			// 中にいる状態.
			SingletonMonoBehaviour<FieldGimmickManager>.instance.isSavePointEnter = true;

			// SEを鳴らす.
			if ( m_isSeEnable )
			{
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe( 374 );
			}
    }

		//---------------------------------------------------------
		// 指定オブジェクトが接触から離れた
		//---------------------------------------------------------
		protected override void OnExit( Collider other )
		{
			// Clearing the shared flag on exit lets the next entry, here or at another save point,
			// run OnEnter again.
			base.OnExit( other );

			// 中から離れた状態.
			SingletonMonoBehaviour<FieldGimmickManager>.instance.isSavePointEnter = false;
		}

		//---------------------------------------------------------
		// オンの状態へ
		//---------------------------------------------------------

		public override void SetOn( bool animation = true )
		{
			// 非アクティブ時は演出しない.
			if ( !gameObject.activeSelf )
			{
				// アニメーションする場合に呼ぶが、演出は無し
				if ( animation )
				{
					// Acts only when the object is inactive, and base.SetOn is not called. With
					// animation requested, the first RenderEffectUnit found among the children is
					// told to interpolate its alpha.
					RenderEffectUnit renderEffectUnit = base.GetComponentInChildren<RenderEffectUnit>();
					if ( renderEffectUnit != null )
					{
						// このまま不透明にいっておく
						renderEffectUnit.SetInterporateAlpha( 0.0f, 1.0f, 1.0f );
					}
				}
			}
		}

    //---------------------------------------------------------
    // 実行
    //---------------------------------------------------------
    public override void Run()
    {
      SingletonMonoBehaviour<EventManager>.instance.Run( this );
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
    // 通知
    //---------------------------------------------------------
    public override void Notify( Notification notification )
    {
      base.Notify( notification );

      switch ( notification )
      {
        // キャラクター演出
        case Notification.FadeIn:
        {
          // FadeIn enables the entry sound for the rest of this object's life; nothing here turns
          // it off again.
          m_isSeEnable = true;
          break;
        }
      }
    }

    //=========================================================================
    // private関数
    //=========================================================================
  }
}
