/*
 * Reports entry into and exit from a region volume. Awake registers the region as an embedded,
 * invalid gimmick on the Gimmick layer. Each enter or exit then adds or removes its placement ID
 * in FieldGimmickManager.
 */
using UnityEngine;

namespace Garveto
{
	// 領域ギミック
	public class FieldGimmickRegion : FieldGimmick
	{
		//---------------------------------------------------------
		// 初期化
		//---------------------------------------------------------
		protected override void Awake()
		{
			base.Awake();

			// プレハブを配置する.
			SetModel( gameObject );

			// 無効化しておく.
			isInvalid = true;

			// リストに登録する.
			SingletonMonoBehaviour<FieldGimmickManager>.instance.AddEmbed( this );

			// レイヤーを変更.
			gameObject.layer = LayerMask.NameToLayer( "Gimmick" );
		}

		//---------------------------------------------------------
		// 指定オブジェクトが接触した
		//---------------------------------------------------------
		protected override void OnEnter( Collider other )
		{
			// The base class decides which colliders reach OnEnter and OnExit; the collider itself
			// is not inspected here.
			FieldGimmickManager.instance.AddRegion( placementId );
		}

		//---------------------------------------------------------
		// 指定オブジェクトが接触から離れた
		//---------------------------------------------------------
		protected override void OnExit( Collider other )
		{
			FieldGimmickManager.instance.RemoveRegion( placementId );
		}
	}
}
