/*
 * Floor gimmick that disappears, or stops its particles, when switched on. Awake loads placement
 * data and reads the saved floor state: a floor that is already on is hidden with SetOn(false),
 * and otherwise SetOff(false) runs, which does nothing. With animation, SetOn stops the particle
 * systems but leaves the object active.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Garveto {
	public class FieldGimmickFloor : FieldGimmick {
		protected MstFloorPlacementData.Param m_placementData;

		/// <summary>
		/// 取得アイテムのプレゼントリストを取得する.
		/// </summary>
		/// <returns>取得アイテムのプレゼントリスト.</returns>
		public List<MstPresentData.Param> GetKeyPresentList() {
			if (m_placementData == null || m_placementData.m_keyPresentId.IsNullOrEmpty()) {
				return null;
			}
			
			// Key release is checked with IsBridgeOpen, a different record from the IsFloorOn
			// state that Awake uses.
			if (SingletonMonoBehaviour<SaveDataManager>.instance.IsBridgeOpen(m_placementId)) {
				return null;
			}
			return SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(m_placementData.m_keyPresentId);
		}

		/// <summary>
		/// 初期化処理.
		/// </summary>
		protected override void Awake() {
			base.Awake();
			SetModel(gameObject);

			if (!placementId.IsNullOrEmpty()) {
				m_placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetFloorPlacementData(placementId);

				// すでに起動しているか.
				bool isOn = SingletonMonoBehaviour<SaveDataManager>.instance.IsFloorOn(placementId);
				if (isOn) {
					SetOn(false);
				}
				else {
					SetOff(false);
				}
				if (GetKeyPresentList() != null) {
					EnableGeneShader(1f);
				}
			}
			// Set even when Awake has just deactivated the object.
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
			if (animation) {
				// GetComponentsInChildren includes this object itself and, by default, only active
				// children.
				ParticleSystem[] particleArray = gameObject.GetComponentsInChildren< ParticleSystem >();
				if( particleArray.IsNullOrEmpty() == false ){
					for( int i = 0 ; i < particleArray.Length ; ++i ){
						particleArray[i].Stop();
					}
				}
			}
			else {
				gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// OFFにする.
		/// </summary>
		/// <param name="animation">If set to <c>true</c> animation.</param>
		public override void SetOff(bool animation = true) {
		}
	}
}
