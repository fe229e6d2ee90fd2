/*
 * Gimmick that restores its saved state on load and plays a short shot effect when switched on
 * with animation. Awake reads the placement data and the saved flag, which is stored under the
 * bridge-open record, and calls SetOn(false) or SetOff(false). It then marks itself invalid and
 * registers with FieldGimmickManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Garveto {
	public class FieldGimmickEnemyEraser : FieldGimmick {
		public const string EFFECT_SHOT_ID			= "eff_gm_021_00";
		public const string EFFECT_FIELD_ID			= "eff_gm_022_00";

		protected MstEnemyEraserPlacementData.Param m_placementData;

		/// <summary>
		/// 取得アイテムのプレゼントリストを取得する.
		/// </summary>
		/// <returns>取得アイテムのプレゼントリスト.</returns>
		public List<MstPresentData.Param> GetKeyPresentList() {
			if (m_placementData == null || m_placementData.m_keyPresentId.IsNullOrEmpty()) {
				return null;
			}
			
			// Key release is checked through IsBridgeOpen, the same record Awake uses for the on
			// state, so once this gimmick is on, no key list is returned.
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
				m_placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyEraserPlacementData(placementId);
				if (m_placementData != null) {
					m_lostTextId = m_placementData.m_lostTextId;
					m_lostFlag = Common.DelimiterToArray(m_placementData.m_lostFlag);
				}

				// すでに起動しているか.
				bool isOn = SingletonMonoBehaviour<SaveDataManager>.instance.IsBridgeOpen(placementId);
				if (isOn) {
					// SetOn(false) does nothing here, because SetOn acts only when animation is
					// true.
					SetOn(false);
				}
				else {
					SetOff(false);
				}
				if (GetKeyPresentList() != null) {
					EnableGeneShader(1f);
				}
			}
			// Set regardless of placement id or saved state.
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
			if( animation ) {
				// Uses this component's StartCoroutine, so stopping the effect depends on this
				// object staying active.
				StartCoroutine( PlayEffect() );
			}
		}
		public IEnumerator PlayEffect() {
			RenderEffectUnit shotEff = SingletonMonoBehaviour<EffectManager>.instance.Play(
				EFFECT_SHOT_ID, null, this.transform.position, this.transform.localEulerAngles );

			// The shot effect is stopped after one second of pause-aware time.
			yield return new WaitForSecondsWithPause(1.0f);

			shotEff.Stop();
		}
	}
}
