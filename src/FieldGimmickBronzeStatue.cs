/*
 * Bronze statue gimmick that is set up from placement data, runs through the event manager and
 * shows the Check help and access icons. Initialize copies the placement and switches contact to
 * range detection. The static GetGimmickId picks a gimmick ID for the placement's item from a
 * paired parameter list. SetOff only marks the gimmick invalid and plays no animation.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// 青銅像ギミックの制御
	/// </summary>
	public class FieldGimmickBronzeStatue : FieldGimmick
	{
		public const string EFFECT_SET_ID			= "eff_gm_005_00";			// エフェクトID: 銅像セット
		public const string EFFECT_CRASH_ID			= "eff_gm_008_00";			// エフェクトID: 銅像破壊
		public const string EFFECT_FRAGMENT_ID		= "eff_gm_009_00";			// エフェクトID: 欠片発見

		// 配置データ
		private MstBronzeStatuePlacementData.Param m_placementData = null;		//!< 配置データ情報

		/// <summary>
		/// 配置データ取得
		/// </summary>
		public MstBronzeStatuePlacementData.Param placementData
		{
			get { return m_placementData; }
		}

		/// <summary>
		/// ギミックIDの取得
		/// </summary>
		public static string GetGimmickId( MstBronzeStatuePlacementData.Param placementData )
		{
			if( placementData == null ) return string.Empty;

			string[] idList = Common.DelimiterToArray( placementData.m_itemParam );

			// m_itemParam splits into alternating item ID and gimmick ID entries, so an empty
			// list, a single entry or an odd count yields an empty string.
			if( idList.IsNullOrEmpty() || idList.Length < 2 || idList.Length % 2 != 0 ) return string.Empty;

			List<string> keyList = new List<string>();
			List<string> valueList = new List<string>();
			for( int i = 0; i < idList.Length; i += 2 )
			{
				keyList.Add( idList[ i ] );
				valueList.Add( idList[ i + 1 ] );
			}

			// アイテムIDでマッチしたIDを返す
			int index = keyList.FindIndex( itemId => itemId == placementData.m_itemId );
			// Example: entries [A, g1, B, g2] with m_itemId B give index 1 and return g2. No match
			// gives an empty string, and a repeated item ID resolves to its first pair.
			if( index < 0 ) return string.Empty;
			return valueList[ index ];
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize( MstBronzeStatuePlacementData.Param placementData )
		{
			// A null placement returns before base initialisation, leaving the placement ID and
			// data unset.
			if( placementData == null ) return;

			base.Initialize( placementData.m_gimmickId );

			// ギミック情報
			m_placementId = placementData.m_id;

			// 配置データ
			m_placementData = placementData;

			// 固有
			m_contactType = ContactType.Range;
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
		/// OFF
		/// </summary>
		public override void SetOff( bool animation = true )
		{
			// エフェクト再生中対応
			isInvalid = true;
		}
		
		/// <summary>
		/// 起動ボタンヘルプのタイプ取得
		/// </summary>
		public override UiButtonHelpWindow.Type GetButtonHelpType()
		{
			return UiButtonHelpWindow.Type.Check;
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
