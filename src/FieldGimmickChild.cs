/*
 * Forwards trigger enter, stay and exit events from a child collider to the FieldGimmick component
 * on its immediate parent. It passes its own collider along so the parent can tell which child
 * part was touched. Awake puts the child on the Gimmick layer, the same layer the gimmicks set on
 * themselves.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// フィールドギミックの子コンポーネント
	/// </summary>
	public class FieldGimmickChild : MonoBehaviour
	{
		// 初期化
		private void Awake()
		{
			// 物理(Collider)判定プレイヤー用レイヤー
			gameObject.layer = LayerMask.NameToLayer( "Gimmick" );
		}

		/// <summary>
		/// プレイヤー出現
		/// </summary>
		private void OnTriggerEnter( Collider other )
		{
			// 親オブジェクト取得
			Transform parent = transform.parent;
			// Only the direct parent is checked, so a child at the root or under an object without
			// FieldGimmick drops the event.
			if( parent == null ) return;

			// 親オブジェクト上のフィールドギミックを取得
			FieldGimmick gimmick = parent.GetComponent<FieldGimmick>();
			if( gimmick == null ) return;

			// Colliderまで渡す
			gimmick.RedirectedOnTriggerEnter( other, GetComponent<Collider>() );
		}

		/// <summary>
		/// プレイヤー退出
		/// </summary>
		private void OnTriggerExit( Collider other )
		{
			// 親オブジェクト取得
			Transform parent = transform.parent;
			if( parent == null ) return;

			// 親オブジェクト上のフィールドギミックを取得
			FieldGimmick gimmick = parent.GetComponent<FieldGimmick>();
			if( gimmick == null ) return;

			// Colliderまで渡す
			gimmick.RedirectedOnTriggerExit( other, GetComponent<Collider>() );
		}

		/// <summary>
		/// プレイヤー接触
		/// </summary>
		private void OnTriggerStay( Collider other )
		{
			// 親オブジェクト取得
			Transform parent = transform.parent;
			if( parent == null ) return;

			// 親オブジェクト上のフィールドギミックを取得
			FieldGimmick gimmick = parent.GetComponent<FieldGimmick>();
			if( gimmick == null ) return;

			// Colliderまで渡す
			gimmick.RedirectedOnTriggerStay( other, GetComponent<Collider>() );
		}
	}
}
