/*
 * Switch-like gimmick that shows an on or off animation depending on whether the controlled
 * character is in range and the object is active. Initialize must be called with placement data
 * first; it stores the data, sets the access angle to 360 and plays the off animation. Update then
 * drives the transitions every frame, using m_accessEnable as a latch so each animation plays only
 * when the state changes. Notify turns on a sound for the on transition after a FadeIn
 * notification.
 */
using UnityEngine;
using System;

namespace Garveto {
	public class FieldGimmickExDungeonWarpMapJump : FieldGimmick {
		
		public const float FADE_TIME = 0.5f;				//!< フェードアウトの時間.
		private const float ACCESS_ANGLE = 360.0f;			//!< アクセス角度.
		
		protected MstExDungeonWarpMapJumpPlacementData.Param m_placementData;	//!< 配置データ.
		/// <summary>
		/// Latch compared every frame so that the on and off animations are played only on a
		/// change.
		/// </summary>
		private bool m_accessEnable = false;
		/// <summary>
		/// Set by a FadeIn notification; this class never clears it.
		/// </summary>
		protected bool m_isSeEnable = false; // 歯車再生フラグ

		public MstExDungeonWarpMapJumpPlacementData.Param placementData
		{
			get { return m_placementData; }
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="placementData">配置データ.</param>
		public void Initialize(MstExDungeonWarpMapJumpPlacementData.Param placementData) {
			// A null argument returns before base initialisation, leaving no placement data, so
			// IsAccessEnable stays false.
			if (placementData == null) {
				return;
			}
			
			base.Initialize( placementData.m_gimmickId );
			
			m_placementId = placementData.m_id;
			m_placementData = placementData;
			m_accessAngle = ACCESS_ANGLE;
			// Starts latched true while the off animation plays, so being in range does not
			// trigger the on animation until the latch is cleared by leaving range or losing
			// access.
			m_accessEnable = true;

			PlayGimmickAnimation( "gm_swtc_common_off",true,0f);
		}

		protected override void Update() {
			base.Update();

			FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			if (character == null) {
				return;
			}
			
			// IsRange is given the character's capsule radius as well as its transform.
			if (IsRange(character.transform, character.capsuleCollider.radius)){
				if( IsAccessEnable() ) {
					if( !m_accessEnable ){

						if( m_isSeEnable ){
							// エンチャント転送システム起動開始時に、専用SEを再生する
							SingletonMonoBehaviour<SoundManager>.instance.PlaySe( 516 );
						}

						PlayGimmickAnimation("gm_swtc_common_on",true,0f);
						
						m_accessEnable = true;
					}
				}else{
					if( m_accessEnable ) {
						m_accessEnable = false;
						// 激ダサなのでとりあえずギミック認識特殊で使用するシステムで初期化.
						PlayGimmickAnimation( "gm_swtc_common_off",true,0f);
					}
				}
			}else{
				if( m_accessEnable ) {
					m_accessEnable = false;
					// 激ダサなのでとりあえずギミック認識特殊で使用するシステムで初期化.
					PlayGimmickAnimation( "gm_swtc_common_off",true,0f);
				}
			}
		}

		/// <summary>
		/// 実行.
		/// </summary>
		public override void Run() {
			SingletonMonoBehaviour<EventManager>.instance.Run(this);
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
		
		private bool IsAccessEnable() {
			if (m_placementData == null) {
				return false;
			}
			
			if(!IsConditionsEnable()){
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// 起動条件が満たされているかチェックする.
		/// </summary>
		/// <returns>起動条件が満たされているか.</returns>
		public override bool IsConditionsEnable() {
			//isConditionsの失敗はギミック認識と歯車のアニメーションで分けている関係上、どちらでも分岐するように変更する
			if (!gameObject.activeSelf) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// ギミック認識通知を受け取る.
		/// </summary>
		/// <param name="notification">通知.</param>
		public override void Notify(Notification notification) {
			base.Notify(notification);
			
			switch (notification) {
			case Notification.FadeIn:
				m_isSeEnable = true;
				break;
			}
		}
	}
}
