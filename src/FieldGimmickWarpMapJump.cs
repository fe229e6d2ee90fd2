/*
 * Runs a map-jump warp point whose placement data is looked up by placement id in Awake. It works
 * like the plain warp, but collider stay and exit callbacks drive the on and off animations
 * instead of a per-frame update. It can also need a key: while an unreleased key is required,
 * Awake turns on the gene shader. Notify enables the teleport SE after FadeIn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ワープギミック(MapJump)
	/// </summary>
	public class FieldGimmickWarpMapJump : FieldGimmick
	{
		protected MstWarpMapJumpPlacementData.Param m_placementData	= null;		// 配置データ

		private bool m_accessEnable			= false;	// アクセス可能フラグ
		protected bool m_isSeEnable			= false;

		/// <summary>
		/// リストの取得
		/// </summary>
		/// <returns></returns>
		public List<MstPresentData.Param> GetKeyPresentList()
		{
			// Returns null when there is no placement row, no key id, or the save data shows the
			// key already released. In each case no key is needed.
			if(m_placementData == null || OtherExtension.IsNullOrEmpty(m_placementData.m_keyPresentId) == true)
			{
				return	null;
			}
			if(SingletonMonoBehaviour<SaveDataManager>.instance.IsWarpMapJumpReleaseKey(m_placementId) == true)
			{
				return	null;
			}

			return SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(m_placementData.m_keyPresentId);
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			
			SetModel(this.gameObject);

			//--------------------------------------------------------
			// マスタから

			m_placementData		= SingletonMonoBehaviour<MasterDataManager>.instance.GetWarpMapJumpPlacementData(m_placementId);

			if(m_placementData != null)
			{
				m_lostTextId	= m_placementData.m_lostTextId;						// セリフを消す
				// The lost-flag string is split by delimiter into an array of flags.
				m_lostFlag		= Common.DelimiterToArray(m_placementData.m_lostFlag);	// セリフを消すフラグチェック
			}

			// Only warps still waiting on a key get the gene shader at strength 1.0.
			if(GetKeyPresentList() != null)
			{
				EnableGeneShader(1.0f);
			}

			//--------------------------------------------------------

			contactType	= ContactType.Collider;

			SingletonMonoBehaviour<FieldGimmickManager>.instance.AddEmbed( this );

			this.gameObject.layer	= LayerMask.NameToLayer( "Gimmick" );

			//----------------------------
			// アニメーション

			m_accessEnable			= false;

			PlayGimmickAnimation( "gm_swtc_common_off", crossFade:true, normalizedTime:0.0f );
		}

		/// <summary>
		/// 実行
		/// </summary>
		public override void Run()
		{
			SingletonMonoBehaviour<EventManager>.instance.Run(this);
		}

		/// <summary>
		/// ボタンヘルプ(補助画面で表示されるやつ)のアイコンタイプ
		/// </summary>
		public override UiButtonHelpWindow.Type GetButtonHelpType()
		{
			return UiButtonHelpWindow.Type.Check;
		}

		/// <summary>
		/// アクションボタン表示用テキストId
		/// </summary>
		public override string GetActionButtonTextId()
		{
			return	"MNU0050";	// 調べる
		}

		/// <summary>
		/// アクセスアイコン(カーソルが乗っているもの、中央近くのもの)
		/// </summary>
		public override UiAccessIconWindow.Type GetAccessIconType()
		{
			return UiAccessIconWindow.Type.Check;
		}

		//--------------------------------------------------------
		// コライダー通知

		/// <summary>
		/// 継続中
		/// </summary>
		/// <param name="other"></param>
		protected override void OnStay(Collider other)
		{
			base.OnStay(other);

			// 使用可能
			if(IsAccessEnable() == true)
			{
				// 使用できなかったものが使用可能に
				if(m_accessEnable == false)
				{
					// 開始したらSEを鳴らす
					if(m_isSeEnable == true)
					{
						SingletonMonoBehaviour<SoundManager>.instance.PlaySe( (int)BuildinCueSheet.CueId.SE_GMK_TELEPORT_01 );
					}

					PlayGimmickAnimation( "gm_swtc_common_on", crossFade:true, normalizedTime:0.0f );

					m_accessEnable	= true;
				}
			}
			// 使用不可
			else
			{
				// 使用できたものが使用できなくなった
				if(m_accessEnable == true)
				{
					m_accessEnable	= false;
					PlayGimmickAnimation( "gm_swtc_common_off", crossFade:true, normalizedTime:0.0f );
				}
			}
		}

		/// <summary>
		/// 離脱
		/// </summary>
		/// <param name="other"></param>
		protected override void OnExit(Collider other)
		{
			base.OnExit(other);

			// Leaving the collider always returns a lit warp to its off clip, whatever the
			// machinery condition says.
			if(m_accessEnable == true)
			{
				m_accessEnable	= false;
				PlayGimmickAnimation( "gm_swtc_common_off", crossFade:true, normalizedTime:0.0f );
			}
		}

		/// <summary>
		/// アクセス可能か
		/// </summary>
		/// <returns></returns>
		private bool IsAccessEnable()
		{
			// Uses the same machinery rule as the plain warp, without the active-object check.
			if(m_placementData == null)
			{
				return false;
			}

			FieldCharacter	controlCharacter			= SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			if(controlCharacter != null)
			{
				if(m_placementData.m_machineryCondition == (int)ExcelDefine.MachineryCondition.None)
				{
					return	true;
				}
				if(controlCharacter.isMachinery == true)
				{
					return	m_placementData.m_machineryCondition == (int)ExcelDefine.MachineryCondition.MachineryOnly;
				}
				else
				{
					return	m_placementData.m_machineryCondition == (int)ExcelDefine.MachineryCondition.CharacterOnly;
				}
			}

			return	false;
		}

		public override void Notify(Notification notification)
		{
			base.Notify(notification);

			// 表示時
			if(notification != Notification.FadeIn)
			{
				return;
			}

			// 開始したらSEを鳴らす
			m_isSeEnable	= true;
		}
	}
}
