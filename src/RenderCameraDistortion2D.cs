/*
 * Orthographic camera that renders only the RenderDistortion2D layer into
 * RenderManager.Distortion2DBuffer, cleared to mid-grey. LateUpdate enables it only when
 * RenderEffectUnit reports at least one Distortion2D draw entry. OnPreCull then disables it if the
 * buffer is missing; otherwise it binds the buffer and matches the aspect to the buffer's size.
 * OnDestroy unbinds the target texture.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace Garveto
{
	/// <summary>
	/// 2D歪み用のレンダリングカメラ
	/// </summary>
	public class RenderCameraDistortion2D : BaseMonoBehaviour
	{
		[System.NonSerialized]
		Camera m_camera = null;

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

			m_camera.clearFlags = CameraClearFlags.Color;
			m_camera.backgroundColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			m_camera.cullingMask = 1 << LayerMask.NameToLayer("RenderDistortion2D");
			m_camera.orthographic = true;
			m_camera.orthographicSize = 5.0f;
			m_camera.nearClipPlane = -20f;
			m_camera.farClipPlane = 20f;
			m_camera.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
			// Passes -21 as the depth, so it renders before cameras with a higher depth value.
			m_camera.depth = -21.0f;
			m_camera.renderingPath = RenderingPath.Forward;
			m_camera.useOcclusionCulling = false;
			m_camera.hdr = false;
			m_camera.aspect = RenderManager.screenAspect;
		}

		/// <summary>
		/// 破棄された時に呼ばれる
		/// </summary>
		void OnDestroy()
		{
			if (m_camera != null)
			{
				m_camera.targetTexture = null;
			}
		}

		/// <summary>
		/// 後処理
		/// </summary>
		void LateUpdate()
		{
			m_camera.enabled = false;

			// A count of zero or less leaves the camera disabled for the frame.
			int isNumber = RenderEffectUnit.GetDrawLayerNumber(RenderEffectUnit.DrawLayer.Distortion2D);
			if (isNumber > 0)
			{
				m_camera.enabled = true;
			}
		}

		/// <summary>
		/// 事前描画時に呼ばれる
		/// </summary>
		void OnPreCull()
		{
			var isDistortion = RenderManager.Distortion2DBuffer;
			if( isDistortion == null )
			{
				m_camera.enabled = false;
				return;
			}

			m_camera.enabled = true;
			m_camera.targetTexture = isDistortion;
			// Aspect comes from the buffer rather than the screen; for example, a 512x256 buffer
			// gives 2.
			m_camera.aspect = (float)isDistortion.width / (float)isDistortion.height;
		}
	}
}
