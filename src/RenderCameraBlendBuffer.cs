/*
 * Compositing camera. Start turns the attached Camera into an orthographic camera at depth 20 that
 * culls and clears nothing, then creates the vignette and blend-buffer post effects. LateUpdate
 * copies the main camera's render parameters each frame. OnPostRender then runs the vignette with
 * RenderManager.MainBuffer as both source and destination, then the blend buffer from MainBuffer
 * to FrameBuffer, feeding both from the stored parameter objects.
 */
using UnityEngine;
using System;

namespace Garveto
{
	public class RenderCameraBlendBuffer : BaseMonoBehaviour
	{
		[NonSerialized]
		private Camera m_camera = null;

		[NonSerialized]
		private RenderVignetteChromaticAberrationParameter m_vignetteChromaticAberrationParameter = null;
		[NonSerialized]
		private RenderColorGradingParameter m_colorGradingParameter = null;
		
		[NonSerialized]
		private RenderPostEffectVignette m_vignette = null;
		[NonSerialized]
		private RenderPostEffectBlendBuffer m_blendBuffer = null;
		[NonSerialized]
		private float m_vignetteRate = 1.0f;

		public RenderVignetteChromaticAberrationParameter vignetteChromaticAberrationParameter
		{
			get { return m_vignetteChromaticAberrationParameter; }
			// The setter copies values into the object Start created rather than replacing it, so
			// references taken from the getter stay in use.
			set { RenderVignetteChromaticAberrationParameter.Copy( m_vignetteChromaticAberrationParameter, value ); }
		}
		public RenderColorGradingParameter colorGradingParameter
		{
			get { return m_colorGradingParameter; }
			set { RenderColorGradingParameter.Copy( m_colorGradingParameter, value ); }
		}

		public bool isEnableMask
		{
			// Reads false and ignores writes until Start has created the blend buffer.
			get { return m_blendBuffer != null ? m_blendBuffer.maskFlag : false; }
			set{ if( m_blendBuffer != null ){ m_blendBuffer.maskFlag = value; } }
		}
		public float vignetteRate
		{
			set
			{
				m_vignetteRate = value;
				// Clamped to 0–1, so 1.5 becomes 1. It scales only the vignette blur.
				m_vignetteRate = Mathf.Clamp01( m_vignetteRate );
			}
		}

		private void Start()
		{
			m_camera = GetComponent<Camera>();
			if( m_camera == null )
			{
				GameObject.Destroy( this );
				return;
			}
			
			// A culling mask of 0 means no scene objects are drawn; the output comes only from the
			// post effects in OnPostRender.
			m_camera.depth = 20;
			m_camera.clearFlags = CameraClearFlags.Nothing;
			m_camera.cullingMask = 0;
			m_camera.orthographic = true;
			m_camera.orthographicSize = 1.0f;
			m_camera.nearClipPlane = 0.5f;
			m_camera.farClipPlane = 1.0f;

			m_vignetteChromaticAberrationParameter = new RenderVignetteChromaticAberrationParameter();
			m_colorGradingParameter = new RenderColorGradingParameter();

			m_vignette = new RenderPostEffectVignette();
			if( m_vignette != null ){ m_vignette.OnStart(); }

			m_blendBuffer = new RenderPostEffectBlendBuffer();
			if( m_blendBuffer != null ){ m_blendBuffer.OnStart(); }
		}

		private void OnDestroy()
		{
			if( m_camera != null )
			{
				// Detaches any target texture before the component goes away.
				m_camera.targetTexture = null;
			}
		}

		private void Update()
		{
			if( m_blendBuffer != null )
			{
				m_blendBuffer.OnUpdate();
			}
		}

		private void LateUpdate()
		{
			if( m_camera != null )
			{
				// Runs after every Update, so the camera mirrors the main camera before it
				// renders.
				RenderCameraUtility.CopyCameraRenderParameter( RenderCameraUtility.mainCamera, m_camera );
			}
		}

		private void OnPreRender()
		{
			if( m_blendBuffer != null )
			{
				m_blendBuffer.OnPreRender( m_camera );
			}
		}

		private void OnGUI()
		{
		}

		private void OnPostRender()
		{
			RenderTexture targetRenderBuffer1 = RenderManager.MainBuffer;

			// Source and destination are the same main buffer for the vignette pass.
			RenderTexture targetRenderBuffer2 = RenderManager.MainBuffer;
			if( m_vignette != null )
			{
				// The blur is scaled by m_vignetteRate, so a blur of 0.8 at rate 0.5 gives 0.4.
				m_vignette.m_parameter.m_blur = m_vignetteChromaticAberrationParameter.m_blur * m_vignetteRate;
				m_vignette.m_parameter.m_blurSpread = m_vignetteChromaticAberrationParameter.m_blurSpread;
				m_vignette.m_parameter.m_blurMask = m_vignetteChromaticAberrationParameter.m_blurMask;
				m_vignette.OnRenderImage( targetRenderBuffer1, targetRenderBuffer2, m_camera );
			}

			// Only the blend pass gets FrameBuffer as its destination, with MainBuffer still as
			// its source.
			targetRenderBuffer2 = RenderManager.FrameBuffer;
			if( m_blendBuffer != null )
			{
				m_blendBuffer.m_chromaticAberrationParameter.m_chromaticAberration = m_vignetteChromaticAberrationParameter.m_chromaticAberration;
				m_blendBuffer.colorGrading = m_colorGradingParameter.m_colorGrading;
				m_blendBuffer.lut = m_colorGradingParameter.m_lut;
				m_blendBuffer.OnRenderImage( targetRenderBuffer1, targetRenderBuffer2, m_camera );
			}
		}
	}
}
