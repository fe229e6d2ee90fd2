/*
 * Renders a mask with a replacement shader into the color of RenderManager.SubBuffer, while
 * keeping the main buffer's depth. Awake finds the Camera and loads both mask shaders from the
 * cache. Start sets fixed camera values and an empty culling mask. Update rebinds the render
 * targets each frame. LateUpdate reapplies the shader for the current maskTarget, then turns this
 * camera and the blend buffer's isEnableMask on or off together, depending on whether the culling
 * mask is non-zero. OnPreCull clears the sub buffer to black and copies the main camera's view.
 */
using System;
using UnityEngine;


namespace Garveto
{
	/// <summary>
	/// AOA用のマスクレンダリングカメラ
	/// </summary>
	public class RenderCameraBlendBufferMask : BaseMonoBehaviour
	{
		public enum MaskTarget
		{
			/// <summary>
			/// レイヤー対象
			/// </summary>
			Layer,
			/// <summary>
			/// ゲームオブジェクト対象
			/// </summary>
			GameObject
		}

		[SerializeField]
		private MaskTarget m_maskTarget = MaskTarget.Layer;

		[SerializeField]
		private Shader m_replacedShaderForLayer = null;

		[SerializeField]
		private Shader m_replacedShaderForGameObject = null;

		/// <summary>
		/// Set in Awake, which destroys this component when the GameObject has no Camera; later
		/// callbacks use it without a null check.
		/// </summary>
		[System.NonSerialized]
		private Camera m_camera = null;

		/// <summary>
		/// マスクの対象
		/// </summary>
		public MaskTarget maskTarget
		{
			get
			{
				return m_maskTarget;
			}
			set
			{
				m_maskTarget = value;
			}
		}

		/// <summary>
		/// カリングマスクを設定する
		/// </summary>
		public int cullingMask
		{
			get
			{
				// Returns 0 without a camera, the same value LateUpdate treats as nothing to mask.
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
		/// マスクターゲットを更新する
		/// </summary>
		void UpdateMaskTarget()
		{
			// Layer mode passes no replacement tag, so every object in the culling mask gets the
			// layer shader; GameObject mode swaps only those whose shader carries the
			// GarvetoBlendBufferMask tag.
			if (maskTarget == MaskTarget.Layer)
			{
				m_camera.SetReplacementShader(m_replacedShaderForLayer, null);
			}
			else if (maskTarget == MaskTarget.GameObject)
			{
				m_camera.SetReplacementShader(m_replacedShaderForGameObject, "GarvetoBlendBufferMask");
			}
		}

		void Awake()
		{
			m_camera = GetComponent<Camera>();
			if (m_camera == null)
			{
				Destroy(this);
				return;
			}

			// Both shaders come from the cache here, replacing any values assigned in the
			// Inspector.
			m_replacedShaderForLayer = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.SYSTEM_BLEND_BUFFER_MASK);

			m_replacedShaderForGameObject = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.REPLACED_BLEND_BUFFER_MASK);
		}

		void Start()
		{
			// With an empty mask, LateUpdate keeps the camera disabled until a caller sets
			// cullingMask to a non-zero value.
			int isMaskCullingMask = 0;

			m_camera.depth = 1;
			m_camera.clearFlags = CameraClearFlags.Nothing;
			m_camera.backgroundColor = Color.clear;
			m_camera.cullingMask = isMaskCullingMask;
			m_camera.orthographic = false;
			m_camera.fieldOfView = 20f;
			m_camera.nearClipPlane = 0.3f;
			m_camera.farClipPlane = 1000f;

			// Color goes to the sub buffer and depth comes from the main buffer; since clearFlags
			// is Nothing, the depth already written there is kept.
			m_camera.SetTargetBuffers(RenderManager.SubBuffer.colorBuffer, RenderManager.MainBuffer.depthBuffer);
			UpdateMaskTarget();
		}

		void OnDestroy()
		{
			if (m_camera != null)
			{
				m_camera.targetTexture = null;
			}
		}

		void Update()
		{
			// Rebinds every frame, so the camera follows whatever textures RenderManager exposes
			// at that moment.
			m_camera.SetTargetBuffers(RenderManager.SubBuffer.colorBuffer, RenderManager.MainBuffer.depthBuffer);
		}

		void LateUpdate()
		{
			// Reapplied each frame, so a change to maskTarget takes effect on the next rendered
			// frame.
			UpdateMaskTarget();

			RenderCameraBlendBuffer blendBuffer = null;
			RenderCameraManager cameraManager = RenderManager.CameraManager;
			if (cameraManager != null)
			{
				blendBuffer = cameraManager.blendBuffer;
			}

			// A zero mask disables both this camera and the blend buffer's mask; any non-zero
			// mask, for example 1 << 8, enables both.
			if (m_camera.cullingMask == 0)
			{
				m_camera.enabled = false;
				if (blendBuffer != null)
				{
					blendBuffer.isEnableMask = false;
				}
			}
			else
			{
				m_camera.enabled = true;
				if (blendBuffer != null)
				{
					blendBuffer.isEnableMask = true;
				}
			}
		}

		void OnPreCull()
		{
			// The camera does not clear, so the sub buffer is blacked out here before culling.
			Graphics.Blit(Texture2D.blackTexture, RenderManager.SubBuffer);
			RenderCameraUtility.CopyCameraRenderParameter(RenderCameraUtility.mainCamera, m_camera);
		}
	}
}
