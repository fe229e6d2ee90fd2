using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// アーティファクト解放ギミックの制御
	/// </summary>
	public class FieldGimmickArtifactRelease : FieldGimmick
	{
		[SerializeField]
		string m_startupFlag = null;									//!< 起動フラグ

		// 配置データ
		MstArtifactReleasePlacementData.Param m_placementData = null;	//!< 配置データ情報

		// アクセスICON用
		bool m_accessEnable;											// 範囲内に入っている

		/// <summary>
		/// 配置データ情報の取得
		/// </summary>
		public MstArtifactReleasePlacementData.Param placementData
		{
			get { return m_placementData; }
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize( MstArtifactReleasePlacementData.Param placementData )
		{
			// A null placement leaves the gimmick uninitialised: no base setup, no placement ID
			// and no startup flag.
			if( placementData == null ) return;

			base.Initialize( placementData.m_gimmickId );

			// ギミック情報
			m_placementId  = placementData.m_id;

			// 固有
			m_startupFlag = placementData.m_startupFlag;

			// 配置データ情報
			m_placementData = placementData;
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

			// Deactivated before the save is written, so the released artifact stops being
			// reachable on the field at once.
			gameObject.SetActive( false );

			// セーブ情報の更新: アーティファクト解放ギミックの配置IDを追加
			SaveDataManager.instance.SetArtifactReleaseOpen( m_placementId );

			// セーブ情報の更新: 起動フラグ
			if( m_startupFlag.IsNullOrEmpty() == false )
			{
				SaveDataManager.instance.SetEventValue( m_startupFlag, 1 );
			}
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

		/// <summary>
		/// ギミックの範囲内にいるかどうか
		/// </summary>
		/// <param name="src">調べたいTransform</param>
		/// <returns>true:範囲内, false:範囲外</returns>
		public override bool IsRange( Transform src, float radius )
		{
			// The approach sound plays only on the frame the player first enters range;
			// m_accessEnable re-arms it once they leave.
			bool result = base.IsRange( src, radius );

			if( result )
			{
				if( m_accessEnable == false )
				{
					SoundManager.instance.PlaySe( 546 );
					m_accessEnable = true;
				}
			}
			else
			{
				m_accessEnable = false;
			}

			return result;
		}
	}
}
