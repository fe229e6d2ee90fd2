/*
 * Perspective camera that draws BackGround-layer objects through a replacement shader into
 * RenderManager.Distortion3DBuffer, cleared to black at depth -22. Each Update rebinds that buffer
 * and publishes it to the parameter manager as _gDistortion3DTexture. Update also enables the
 * camera only while Update3dRenderFlag is set. OnPreCull copies the main camera's view, so the
 * texture lines up with the main image. cullingMask gives access to the camera's mask and reads 0
 * when there is no camera.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace Garveto
{
	/// <summary>
	/// 3D歪み用のレンダリングカメラ
	/// </summary>
	public class RenderCameraDistortion3D : BaseMonoBehaviour
	{
		[SerializeField]
		private Shader m_replacedShader = null;

		[System.NonSerialized]
		private Camera m_camera = null;

		/// <summary>
		/// カリングマスクを設定する
		/// </summary>
		public int cullingMask
		{
			get
			{
				if (m_camera == null)
				{
					return 0;
				}
				return m_camera.cullingMask;
			}
			set
			{
				if (m_camera != null)
				{
					m_camera.cullingMask = value;
				}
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

			// Overwrites any shader assigned in the Inspector with the cached one.
			m_replacedShader = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.REPLACED_DISTORTION3D);
		}

		/// <summary>
		/// 開始
		/// </summary>
		void Start()
		{
			int isBackgroundLayerMask = LayerMask.NameToLayer("BackGround");
			int isCullingMask = (1 << isBackgroundLayerMask);

			m_camera.depth = -22f;
			m_camera.clearFlags = CameraClearFlags.Color;
			m_camera.backgroundColor = Color.black;
			m_camera.cullingMask = isCullingMask;
			m_camera.orthographic = false;
			m_camera.fieldOfView = 20f;
			m_camera.nearClipPlane = 0.3f;
			m_camera.farClipPlane = 1000f;
			m_camera.targetTexture = RenderManager.Distortion3DBuffer;

			// Only background objects whose shader is tagged GarvetoGroundWater write into the
			// distortion texture.
			m_camera.SetReplacementShader(m_replacedShader, "GarvetoGroundWater");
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
		/// 更新
		/// </summary>
		void Update()
		{
			// Reassigned each frame, so the camera always writes to the buffer RenderManager
			// currently exposes.
			m_camera.targetTexture = RenderManager.Distortion3DBuffer;

			RenderParameterManager isRenderParameterManager = RenderManager.ParameterManager;
			if (isRenderParameterManager != null)
			{
				// Skipped when there is no parameter manager; the camera still renders into the
				// buffer.
				isRenderParameterManager.SetParameterTexture(RenderParameterManager.ID._gDistortion3DTexture, RenderManager.Distortion3DBuffer);
			}

			m_camera.enabled = RenderManager.Update3dRenderFlag;
		}

		/// <summary>
		/// レンダリング準備
		/// </summary>
		void OnPreCull()
		{
			RenderCameraUtility.CopyCameraRenderParameter(RenderCameraUtility.mainCamera, m_camera);
		}
	}
}
