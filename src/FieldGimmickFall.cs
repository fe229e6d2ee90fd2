/*
 * Gimmick marking a drop between two heights, given by child objects named top and bottom, with a
 * fall speed set in the inspector. Awake finds those children and registers the gimmick with
 * FieldGimmickManager. The trigger callbacks keep enterObject set while something is inside, and
 * Run hands the gimmick to EventManager.
 */
using UnityEngine;
using System;

namespace Garveto {
	public class FieldGimmickFall : FieldGimmick {
		/// <summary>
		/// 落ちる上の高さを表したオブジェクトの名前.
		/// </summary>
		public const string TOP_OBJECT_NAME = "top";
		/// <summary>
		/// 落ちた先の高さを表したオブジェクトの名前.
		/// </summary>
		public const string BOTTOM_OBJECT_NAME = "bottom";
		/// <summary>
		/// Zero unless set in the inspector.
		/// </summary>
		public float speed { get { return m_speed; } }
		public GameObject topObject { get; private set; }		//!< 落ちる上の高さを表したゲームオブジェクト.
		public GameObject bottomObject { get; private set; }	//!< 落ちた先の高さを表したゲームオブジェクト.
		public GameObject enterObject { get; private set; }		//!< 中に入ったオブジェクトが.
		
		
		[SerializeField]
		private float m_speed = 0;				//!< 落ちる速度.

		///!繋がれたイベントの通知発生時に呼ばれる.
		public override void Run() {
			SingletonMonoBehaviour<EventManager>.instance.Run(this);
		}

		///!初期化.
		protected override void Awake() {
			base.Awake();

			SetModel(gameObject);
			contactType = ContactType.Collider;			//コンタクトタイプを設定.

			// Either child may be missing, which leaves that property null.
			topObject = OtherExtension.FindInChildren(gameObject, TOP_OBJECT_NAME);

			bottomObject = OtherExtension.FindInChildren(gameObject, BOTTOM_OBJECT_NAME);
			
			SingletonMonoBehaviour<FieldGimmickManager>.instance.AddEmbed(this);

			// ギミック専用レイヤーを設定する.
			gameObject.layer = LayerMask.NameToLayer("Gimmick");
		}

		//! @protected @brief ギミックに衝突するとよばれる.
		//! Colliderタイプの当たり判定を使用するギミック用のヒットのコールバック.
		//! ギミックに使用しているコライダーの種類にかかわらず実装されている.
		/*!
		\param other 衝突対象のColliderコンポーネント
		\param myself 衝突したギミックに設定されているColliderコンポーネント
		*/
		public override void RedirectedOnTriggerEnter(Collider other, Collider myself) {
			base.RedirectedOnTriggerEnter(other, myself);

			// Records myself, the gimmick's own collider object, not the entering collider, and
			// only after the base call has set isEnter.
			if (isEnter) {
				enterObject = myself.gameObject;
			}
		}

		//! @protected @brief ギミックから衝突対象がExitすると呼ばれる.
		/*!
		\param other 衝突対象のColliderコンポーネント
		*/
		protected override void OnExit(Collider other) {
			base.OnExit(other);

			// Cleared on any exit, whatever collider left.
			enterObject = null;
		}

		/// <summary>
		/// ボタンヘルプの種別を取得する.
		/// </summary>
		/// <returns>ボタンヘルプの種別.</returns>
		public override UiButtonHelpWindow.Type GetButtonHelpType() {
			return UiButtonHelpWindow.Type.Check;
		}
		/// <summary>
		/// ボタンヘルプのテキストを取得する.
		/// </summary>
		/// <returns>ボタンヘルプのテキストID.</returns>
		public override string GetActionButtonTextId() {
			return "MNU0050";
		}
		
		/// <summary>
		/// アクセスアイコンの種別を取得する.
		/// </summary>
		/// <returns>アクセスアイコンの種別.</returns>
		public override UiAccessIconWindow.Type GetAccessIconType() {
			return UiAccessIconWindow.Type.Check;
		}
	}
}
