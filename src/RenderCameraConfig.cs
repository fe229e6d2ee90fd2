using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// カメラ設定
	/// </summary>
	[ExecuteInEditMode]
	public class RenderCameraConfig : SingletonMonoBehaviour<RenderCameraConfig>
	{
		/// <summary>
		/// 有効なカメラエリア種別
		/// </summary>
		public enum AreaKind
		{
			/// <summary>
			/// ツール
			/// </summary>
			Tool,
			/// <summary>
			/// ユーザー
			/// </summary>
			User,
		}
		AreaKind m_areaKind = AreaKind.Tool;        // 有効なカメラエリア種別
		Bounds m_cameraLockArea;                    // ツールで使用するカメラロック範囲
		bool m_cameraLockFlag = false;              // ツールで使用するカメラロックフラグ
		Bounds m_copiedArea;                        // ユーザーからコピーしてきた範囲
		bool m_copiedFlag = false;                  // ユーザーからカメラ範囲をコピーしたかどうか

		Color m_backgroundColor = Color.black;		// 背景クリアの色
		bool m_isBackgroundClear = true;			// 背景クリアするかどうか

		/// <summary>
		/// 背景クリア色
		/// </summary>
		public Color backGroundColor
		{
			get
			{
				return m_backgroundColor;
			}
			set
			{
				m_backgroundColor = value;
			}
		}

		/// <summary>
		/// 背景クリアするかどうか
		/// </summary>
		public bool isBackGroundClear
		{
			get
			{
				return m_isBackgroundClear;
			}
			set
			{
				m_isBackgroundClear = value;
			}
		}

		/// <summary>
		/// カメラエリア種別
		/// </summary>
		public AreaKind areaKind
		{
			get
			{
				return m_areaKind;
			}
			set
			{
				m_areaKind = value;
			}
		}

		/// <summary>
		/// カメラエリア
		/// </summary>
		public Bounds cameraLockArea
		{
			get
			{
				// In Tool mode the tool's own area is used even if an area was copied from the
				// user.
				if (m_areaKind == AreaKind.Tool) return m_cameraLockArea;

				// In User mode the copied area wins only once a copy has been made, otherwise it
				// falls back to the tool area.
				if (m_copiedFlag)
				{
					return m_copiedArea;
				}
				return m_cameraLockArea;
			}
			set
			{
				m_cameraLockArea = value;
			}
		}

		/// <summary>
		/// ツールで使用するカメラロックフラグ
		/// </summary>
		public bool cameraLockFlag
		{
			get
			{
				return m_cameraLockFlag;
			}
			set
			{
				m_cameraLockFlag = value;
			}
		}

	}
}
