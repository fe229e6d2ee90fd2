/*
 * Destructible gimmick configured from placement data. Initialize copies the present IDs, lost
 * text and flags, explosion effect and sound IDs, then applies the gene shader while a key is
 * still needed. Running it hands the gimmick to the event manager, and OnFinish marks it invalid
 * and hides it. GetKeyPresentList ties the key requirement to save data for this placement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Garveto
{
	/// <summary>
	/// 破壊ギミックの制御
	/// </summary>
	public class FieldGimmickDestruction : FieldGimmick
	{
		public const string EFFECT_SHOT_ID = "eff_gm_011_00";			// 玉を当てた時の衝撃エフェクトID

		/// <summary>
		/// 破壊後のプレゼントID取得
		/// </summary>
		public string presentId { get { return m_presentId; } }

		/// <summary>
		/// 破壊のキーとなるプレゼントID取得
		/// </summary>
		public string keyPresentId { get { return m_keyPresentId; } }

		/// <summary>
		/// Copied from the placement data in Initialize and read only through this property.
		/// </summary>
		public string explosionEffectId { get; private set; }

		public string seId { get; private set; }

		// 配置データ
		[SerializeField]
		protected string m_presentId;									//!< プレゼントID
		[SerializeField]
		protected string m_keyPresentId;								//!< 破壊キー用プレゼントID

		/// <summary>
		/// 破壊キー用プレゼントID群の取得
		/// </summary>
		public List<MstPresentData.Param> GetKeyPresentList()
		{
			// Null when no key ID is configured or when save data says this placement's key
			// release is done; otherwise returns the present data for the key ID.
			if( m_keyPresentId.IsNullOrEmpty() ) return null;

			if( SaveDataManager.instance.IsDestructionReleaseKey( m_placementId ) ) return null;

			return MasterDataManager.instance.GetPresentData( m_keyPresentId );
		}
		
		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize( MstDestructionPlacementData.Param placementData )
		{
			if( placementData == null ) return;

			base.Initialize( placementData.m_gimmickId );

			// ギミック情報
			m_placementId  = placementData.m_id;

			// 配置データ
			m_presentId = placementData.m_presentId;
			m_keyPresentId = placementData.m_keyPresentId;

			m_lostTextId   = placementData.m_lostTextId;
			// The lost flag string is split into an array with the common delimiter helper.
			m_lostFlag     = Common.DelimiterToArray( placementData.m_lostFlag );

			explosionEffectId = placementData.m_explosionEffectId;
			seId = placementData.m_seId;

			// Must come after m_placementId and m_keyPresentId are assigned, since
			// GetKeyPresentList reads both.
			if( GetKeyPresentList() != null )
			{
				EnableGeneShader( 1.0f );
			}
		}

		/// <summary>
		/// 起動
		/// </summary>
		public override void Run()
		{
			// イベント
			EventManager.instance.Run( this );
		}

		/// <summary>
		/// イベント終了時のみ呼ばれる処理
		/// </summary>
		public override void OnFinish()
		{
			// 無効化
			isInvalid = true;

			// Only hides the object; no save data is written here.
			gameObject.SetActive( false );
		}

		/// <summary>
		/// 起動ボタンヘルプのタイプ取得
		/// </summary>
		public override UiButtonHelpWindow.Type GetButtonHelpType()
		{
			return UiButtonHelpWindow.Type.Check;
		}

		/// <summary>
		/// 起動ボタンテキストID取得
		/// </summary>
		public override string GetActionButtonTextId()
		{
			return "MNU0050";
		}

		/// <summary>
		/// アクセスアイコン表示用タイプ取得.
		/// </summary>
		public override UiAccessIconWindow.Type GetAccessIconType()
		{
			return UiAccessIconWindow.Type.Check;
		}
	}
}
