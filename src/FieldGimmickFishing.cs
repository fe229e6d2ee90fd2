/*
 * Fishing spot gimmick that is set up from placement data through Initialize and then handed to
 * EventManager by Run. Whether fishing is possible comes from save data for each placement id, and
 * OnFinish writes the next allowed time using the placement's interval. Use also requires the
 * character with ACTION_CHARACTER_ID to be in the party. The motion and effect name constants are
 * public for use by other code.
 */
using System;
using UnityEngine;

namespace Garveto {
	/// <summary>
	/// 釣りギミック.
	/// </summary>
	public class FieldGimmickFishing : FieldGimmick {
		
		/// <summary>
		/// IsConditionsEnable checks whether this character is in the party.
		/// </summary>
		public const string ACTION_CHARACTER_ID			= "CP_0001";				//!< 釣りをする際に必要な行動キャラクターのID.
		public const float CHARACTER_FADE_TIME			= 1.0f;						//!< キャラクターのフェード時の時間.
		public const float FLOAT_OFFSET_Z				= 8.0f;						//!< ポインターの浮きを視差合わせるためのオフセットZ.
		
		public const string MOTION_NAME_START			= "f_fishingStart";			//!< 釣り開始モーションの名前.
		public const string MOTION_NAME_LOOP			= "f_fishingLoop";			//!< 釣り中（魚がかかるのを待っている状態）モーションの名前.
		public const string MOTION_NAME_HIT				= "f_fishingHitLoop";		//!< 魚がかかった状態モーションの名前.
		public const string MOTION_NAME_GOOD			= "f_fishingGood";			//!< 魚を釣り上げた際のGoodモーションの名前.
		public const string MOTION_NAME_BAD				= "f_fishingBad";			//!< 魚が逃げた際のBadモーションの名前.
		
		public const string EFFECT_ID_WAIT				= "eff_eve_110035_0_0";		//!< 魚がかかるのを待っている時のエフェクトのID.
		public const string EFFECT_ID_HIT				= "eff_eve_110035_0_1";		//!< 魚がかかった時の「！」エフェクトのID.
		public const string EFFECT_ID_FISH_UP			= "eff_eve_110035_0_2";		//!< 魚を釣り上げた際のエフェクトのID.
		
		/// <summary>
		/// Copied into m_accessAngle by Initialize.
		/// </summary>
		private const float ACCESS_ANGLE				= 360.0f;					//!< アクセス角度.
		
		
		

		private MstPresentData.Param m_presentData;				//!< プレゼントのマスターデータ.
		protected MstFishingPlacementData.Param m_placementData;		//!< ギミック配置データ.
		
		public MstFishingPlacementData.Param placementData
		{
			get { return m_placementData; }
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="placementData">配置データ.</param>
		public void Initialize(MstFishingPlacementData.Param placementData) {
			// A null argument returns before base initialisation, so the placement id and data
			// keep their previous values.
			if (placementData == null) {
				return;
			}
			
			base.Initialize( placementData.m_gimmickId );
			
			m_placementId = placementData.m_id;
			m_placementData = placementData;
			m_accessAngle = ACCESS_ANGLE;
		}
		
		/// <summary>
		/// 実行.
		/// </summary>
		public override void Run() {
			SingletonMonoBehaviour<EventManager>.instance.Run(this);
		}
		
		/// <summary>
		/// 釣り可能か.
		/// </summary>
		/// <returns>釣り可能か.</returns>
		public bool IsEnable() {
			// An empty placement id gives no save record to check, so fishing is refused.
			if (placementId.IsNullOrEmpty()) {
				return false;
			}
			// 釣り可能か.
			return SingletonMonoBehaviour<SaveDataManager>.instance.IsFishingEnable( placementId );
		}
		
		/// <summary>
		/// 終了時.
		/// </summary>
		public override void OnFinish() {
			// 釣りの次回時間を設定する.
			SingletonMonoBehaviour<SaveDataManager>.instance.SetFishingNextTime(
				placementId, m_placementData.m_interval );
		}
		
		/// <summary>
		/// 起動条件が満たされているかチェックする.
		/// </summary>
		/// <returns>起動条件が満たされているか.</returns>
		public override bool IsConditionsEnable() {
			// Fails when the action character is not in the party; this is the only condition
			// checked.
			if (!SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(ACTION_CHARACTER_ID).isPartyIn) {
				return false;
			}
			return true;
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
