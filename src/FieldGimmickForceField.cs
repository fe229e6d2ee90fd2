/*
 * Pushes characters tagged Player along the object's forward axis while they stay inside, with the
 * direction flipped by isReverse. Awake restores isReverse from save data and flips the UV scroll
 * of m_targetMeshes to match. SetOn toggles the direction and flips the scroll again, so the push
 * direction and the scroll change together.
 */
using UnityEngine;

namespace Garveto {
	public class FieldGimmickForceField : FieldGimmick {
		protected MstForceFieldPlacementData.Param m_placementData;
		public bool isReverse{ get; set; }

		[SerializeField]
		private GameObject[] m_targetMeshes;
		[SerializeField]
		protected float m_strengthForce = 1.0f;
		[SerializeField]
		protected bool m_ImpactIdle = true;

		/// <summary>
		/// 初期化処理.
		/// </summary>
		protected override void Awake() {
			base.Awake();
			SetModel(gameObject);

			if (!placementId.IsNullOrEmpty()) {
				m_placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetForceFieldPlacementData(placementId);
				
				isReverse = SingletonMonoBehaviour<SaveDataManager>.instance.IsForceFieldReverse(placementId);
				// One flip here matches the single flip SetOn applies each time the direction
				// changes.
				if (isReverse) {
					ReverseUVScroll();
				}
			}
			isInvalid = true;
			
			SingletonMonoBehaviour<FieldGimmickManager>.instance.AddEmbed(this);
			
			// ギミック専用レイヤーを設定する.
			gameObject.layer = LayerMask.NameToLayer("Gimmick");
		}
		
		/// <summary>
		/// ONにする.
		/// </summary>
		/// <param name="animation">If set to <c>true</c> animation.</param>
		public override void SetOn(bool animation = true) {
			// XOR with true inverts the flag on every call.
			isReverse ^= true;

			ReverseUVScroll();
		}
		
		/// <summary>
		/// UVスクロール向きの逆転.
		/// </summary>
		protected void ReverseUVScroll() {
			if (m_targetMeshes.IsNullOrEmpty()) {
				return;
			}
			for (int i = 0; i < m_targetMeshes.Length; ++i ){
				RenderUtility.ReverseUVScroll( m_targetMeshes[i] );
			}
		}


		protected override bool IsCharacterEnable(Collider other){
			if(other == null || other.gameObject == null ){
				return false;
			}
			
			if(other.gameObject.tag != "Player") {
				return false;
			}

			return true;
		}

		protected override void OnStay( Collider other ){
			// A zero strength returns before the component lookup and any movement.
			if( m_strengthForce == 0.0f ){
				return;
			}

			// キャラクター取得失敗.
			FieldCharacter chara = other.gameObject.GetComponent<FieldCharacter>();
			if( chara == null ){
				return;
			}
			
			// 指定条件の時、Idle影響可否を判定.
			if( m_ImpactIdle == false && chara.isIdle == true ){
				return;
			}

			// For example, a strength of 1 with deltaTime 0.02 moves the character 0.02 units
			// along forward per call, or 0.02 units backward when reversed.
			float strength = isReverse ? -m_strengthForce : m_strengthForce;
			Vector3 vec = other.gameObject.transform.position + transform.forward * strength * SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			chara.SetPosition( vec );
		}
	}
}
