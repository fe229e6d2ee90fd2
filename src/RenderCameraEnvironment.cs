/*
 * Sets up a perspective camera that sees the BackGround, Player and Enemy layers within 0.1 to 20
 * units, and exposes it through camera. The camera starts disabled, and OnPreCull switches it off
 * again whenever it is about to render. As a result, it never stays enabled into a later frame.
 */
using System;
using UnityEngine;


namespace Garveto
{
	/// <summary>
	/// 環境用のレンダリングカメラ
	/// </summary>
	public class RenderCameraEnvironment : BaseMonoBehaviour
	{
		[System.NonSerialized]
		Camera m_camera = null;

		/// <summary>
		/// カメラコンポーネント
		/// </summary>
		public Camera camera
		{
			get
			{
				return m_camera;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void Awake()
		{
			m_camera = GetComponent<Camera>();
			if (m_camera == null)
			{
				Destroy(this);
				return;
			}

			int isBackgroundLayerMask = LayerMask.NameToLayer("BackGround");
			int isPlayerLayerMask = LayerMask.NameToLayer("Player");
			int isEnemyLayerMask = LayerMask.NameToLayer("Enemy");

			int isCullingMask =
				(1 << isBackgroundLayerMask)
				| (1 << isPlayerLayerMask)
				| (1 << isEnemyLayerMask);

			m_camera.cullingMask = isCullingMask;

			m_camera.depth = 0f;
			m_camera.backgroundColor = Color.clear;
			m_camera.orthographic = false;
			m_camera.fieldOfView = 20f;
			m_camera.nearClipPlane = 0.1f;
			m_camera.farClipPlane = 20.0f;

			m_camera.enabled = false;
		}

		/// <summary>
		/// 更新
		/// </summary>
		void OnPreCull()
		{
			m_camera.enabled = false;
		}
	}
}
