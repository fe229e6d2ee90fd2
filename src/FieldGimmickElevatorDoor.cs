/*
 * Door gimmick used alongside an elevator: SetOn marks it invalid and plays the open animation,
 * and SetOff clears that flag and plays the close animation. Both play a sound chosen by m_seType,
 * but only when animation is requested. Awake loads elevator map-jump placement data for its
 * placement id and registers with FieldGimmickManager. Run is empty; FieldGimmickElevatorMapJump
 * finds a door with the same placement id and calls SetOn and SetOff itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Garveto {
	/// <summary>
	/// エレベーター用の扉を管理するクラス.
	/// </summary>
	public class FieldGimmickElevatorDoor : FieldGimmick {
		public enum SeType {
			None = 0,		//!< なし
			Door_01 = 1,	//!< 扉01
			Door_02 = 2,	//!< 扉02
		}

		protected MstElevatorMapJumpPlacementData.Param m_placementData;	//!< 配置データ.
		[SerializeField]
		public SeType m_seType = SeType.None;								//!< SEの種類.

		/// <summary>
		/// 取得アイテムのプレゼントリストを取得する.
		/// </summary>
		/// <returns>取得アイテムのプレゼントリスト.</returns>
		public List<MstPresentData.Param> GetKeyPresentList() {
			// Null means no key is configured, or the key is already released under the map-jump
			// release record for this placement id.
			if (m_placementData == null || m_placementData.m_keyPresentId.IsNullOrEmpty()) {
				return null;
			}
			
			if (SingletonMonoBehaviour<SaveDataManager>.instance.IsElevatorMapJumpReleaseKey(m_placementId)) {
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

			// Unlike the elevator, this lookup runs even when the placement id is empty; a null
			// result only skips the lost-text settings.
			m_placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetElevatorMapJumpPlacementData(m_placementId);
			if (m_placementData != null) {
				m_lostTextId = m_placementData.m_lostTextId;
				m_lostFlag = Common.DelimiterToArray(m_placementData.m_lostFlag);
			}

			contactType = ContactType.Collider;							//コンタクトタイプを設定.
			SingletonMonoBehaviour<FieldGimmickManager>.instance.AddEmbed(this);

			// ギミック専用レイヤーを設定する.
			gameObject.layer = LayerMask.NameToLayer("Gimmick");
		}

		/// <summary>
		/// 実行.
		/// </summary>
		public override void Run() {
		}
		/// <summary>
		/// ONにする.
		/// </summary>
		/// <param name="animation">If set to <c>true</c> animation.</param>
		public override void SetOn(bool animation = true) {
			isInvalid = true;

			// The third argument is 1 when animation is false and 0 when it is true, because
			// !animation != false equals !animation.
			PlayGimmickAnimation("gm_door_common_open", animation, !animation != false ? 1f : 0f);

			if (animation) {
				// Door_01 and Door_02 use the same sound numbers for opening as SetOff uses for
				// closing.
				switch (m_seType) {
					case SeType.Door_01:
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe(511);
						break;
					case SeType.Door_02:
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe(512);
						break;
					default:
						break;
				}
			}
		}
		/// <summary>
		/// OFFにする.
		/// </summary>
		/// <param name="animation">If set to <c>true</c> animation.</param>
		public override void SetOff(bool animation = true) {
			isInvalid = false;

			PlayGimmickAnimation("gm_door_common_close", animation, !animation != false ? 1f : 0f);

			if (animation) {
				switch (m_seType) {
					case SeType.Door_01:
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe(511);
						break;
					case SeType.Door_02:
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe(512);
						break;
					default:
						break;
				}
			}
		}
	}
}
