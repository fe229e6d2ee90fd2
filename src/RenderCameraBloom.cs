/*
 * Renders objects whose shader carries the GarvetoBloom tag into RenderManager.BloomBuffer, using
 * the main buffer's depth. After rendering, it extracts luminance into a full-size swap-chain
 * texture and blurs that into two downsampled buffers, and addTexture exposes the first of them.
 * LateUpdate enables the camera from m_param.m_isEnable. OnPreCull switches it off when
 * Update3dRenderFlag is false; otherwise it copies the main camera's view and clears the bloom
 * buffer to black. OnDestroy releases both swap chains.
 */
using UnityEngine;


namespace Garveto
{
	/// <summary>
	/// Bloom用のレンダリングカメラ
	/// </summary>
	public class RenderCameraBloom : RenderCameraBase
	{
		[SerializeField]
		private Shader m_replacedShader = null;

		[SerializeField]
		private Material m_material = null;

		[SerializeField]
		private Shader m_shader = null;

		[SerializeField]
		public RenderPostEffectBloomParam m_param;

		/// <summary>
		/// Two buffers at the downsampled size that the blur works through; addTexture returns the
		/// one at index 0.
		/// </summary>
		[SerializeField]
		private RenderSwapChain m_swapChainLuminance = new RenderSwapChain();

		/// <summary>
		/// One full-resolution buffer that receives the luminance extraction.
		/// </summary>
		[SerializeField]
		private RenderSwapChain m_swapChainBloom = new RenderSwapChain();

		/// <summary>
		/// マテリアル
		/// </summary>
		public Material material
		{
			get
			{
				return m_material;
			}
		}

		/// <summary>
		/// 加算用テクスチャ
		/// </summary>
		public RenderTexture addTexture
		{
			get
			{
				// Returns null while the luminance chain holds no buffers.
				if (m_swapChainLuminance == null || m_swapChainLuminance.buffers.IsNullOrEmpty() == true)
				{
					return null;
				}
				return m_swapChainLuminance.buffers[0];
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

			// If the bloom shader is missing, m_material stays null and OnPostRender returns
			// early.
			m_shader = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.POST_EFFECT_BLOOM);
			if (m_shader != null)
			{
				m_material = new Material(m_shader);
			}

			m_replacedShader = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.REPLACED_BLOOM);
		}

		/// <summary>
		/// 開始
		/// </summary>
		void Start()
		{
			int isBackgroundLayerMask = LayerMask.NameToLayer("BackGround");
			int isPlayerLayerMask = LayerMask.NameToLayer("Player");
			int isEnemyLayerMask = LayerMask.NameToLayer("Enemy");
			int isNpcLayerMask = LayerMask.NameToLayer("Npc");
			int isGimmickLayerMask = LayerMask.NameToLayer("Gimmick");
			int isGenegroundLayerMask = LayerMask.NameToLayer("GeneGround");
			// Each named layer adds one bit to the mask; for example, layers 8 and 9 give
			// (1<<8)|(1<<9) = 768.
			int isCullingMask =
				(1 << isBackgroundLayerMask)
				| (1 << isPlayerLayerMask)
				| (1 << isEnemyLayerMask)
				| (1 << isNpcLayerMask)
				| (1 << isGimmickLayerMask)
				| (1 << isGenegroundLayerMask);

			m_camera.depth = 5f;
			m_camera.clearFlags = CameraClearFlags.Nothing;
			m_camera.backgroundColor = UnityEngine.Color.clear;
			m_camera.cullingMask = isCullingMask;
			m_camera.orthographic = false;
			m_camera.fieldOfView = 20f;
			m_camera.nearClipPlane = 0.3f;
			m_camera.farClipPlane = 1000f;

			// Only objects whose shader has the GarvetoBloom tag draw into the bloom buffer.
			m_camera.SetReplacementShader(m_replacedShader, "GarvetoBloom");
		}

		/// <summary>
		/// 破棄された時に呼ばれる
		/// </summary>
		void OnDestroy()
		{
			if (m_swapChainBloom != null)
			{
				m_swapChainBloom.DeleteBuffers();
			}

			if (m_swapChainLuminance != null)
			{
				m_swapChainLuminance.DeleteBuffers();
			}

			if (m_camera != null)
			{
				m_camera.targetTexture = null;
			}
		}

		void Update()
		{
			SetTargetBuffers(RenderManager.BloomBuffer, RenderManager.BloomBuffer.colorBuffer, RenderManager.MainBuffer.depthBuffer);
		}

		protected override void LateUpdate()
		{
			base.LateUpdate();
			// Unity calls OnPreCull only for an enabled camera, so this flag decides whether bloom
			// runs at all this frame.
			m_camera.enabled = m_param.m_isEnable;
		}

		void OnPreCull()
		{
			// Disabled first, so the early return below leaves the camera off while 3D rendering
			// is not updated.
			m_camera.enabled = false;

			if (RenderManager.Update3dRenderFlag == false)
			{
				return;
			}

			m_camera.enabled = true;

			RenderCameraUtility.CopyCameraRenderParameter(RenderCameraUtility.mainCamera, m_camera);

			// clearFlags is Nothing, so the bloom target is cleared to black here; pixels not
			// covered by tagged objects stay black.
			Graphics.Blit(Texture2D.blackTexture, RenderManager.BloomBuffer);
		}

		void OnPreRender()
		{
		}

		protected override void OnPostRender()
		{
			if (m_material == null || m_swapChainBloom == null || m_swapChainLuminance == null)
			{
				return;
			}

			RenderTexture bloomTexture = RenderManager.BloomBuffer;

			int isWidth = bloomTexture.width;
			int isHeight = bloomTexture.height;
			int isDepthBufferBit = 0;
			int isVolumeDepth = 1;
			RenderTextureFormat isFormat = bloomTexture.format;
			FilterMode isFilterMode = FilterMode.Bilinear;
			// If the chain cannot provide its buffer, nothing is processed this frame.
			if (m_swapChainBloom.Update(1, isWidth, isHeight, isDepthBufferBit, isVolumeDepth, isFormat, isFilterMode) == false)
			{
				return;
			}

			RenderTexture texture0 = m_swapChainBloom.buffers[0];
			// 輝度抽出
			m_material.SetFloat("_SaturateLevel", m_param.m_saturateLevel);
			m_material.SetFloat("_LuminancePow", m_param.m_luminancePow);
			// Material pass 3 writes the luminance of the bloom buffer into texture0, controlled
			// by _SaturateLevel and _LuminancePow.
			Graphics.Blit(bloomTexture, texture0, m_material, 3);

			// Each downsample step halves the size; for example, 1920x1080 with m_downSampleCount
			// 2 gives 480x270.
			int isDownSampleWidth = isWidth >> (int)m_param.m_downSampleCount;
			int isDownSampleHeight = isHeight >> (int)m_param.m_downSampleCount;

			// The blur is skipped when the two-buffer chain cannot be updated, and addTexture then
			// keeps whatever that chain already holds.
			if (m_swapChainLuminance.Update(2, isDownSampleWidth, isDownSampleHeight, isDepthBufferBit, isVolumeDepth, isFormat, isFilterMode) == true)
			{
				// ブラーレンダリング
				RenderUtility.BlurRenderTexture(texture0,
					m_swapChainLuminance.buffers[0], m_swapChainLuminance.buffers[1],
					m_material, (int)m_param.m_downSampleCount, (int)m_param.m_blurIteration, m_param.m_blurSize,
					0, 1, 2);
			}

		}
	}
}
