/*
 * Perspective camera for the DistantView layer. It renders into the main buffer, clears to
 * transparent, and passes -3 as its priority. After rendering, a raster scroll effect processes
 * the main buffer in place, using it as both source and destination. SetParameter forwards
 * settings only once Start has created that effect; any call before then is dropped.
 */
using System;
using UnityEngine;


namespace Garveto
{
	/// <summary>
	/// 遠景用のレンダリングカメラ
	/// </summary>
	public class RenderCameraDistantView : RenderCameraBase
	{
		[System.NonSerialized]
		RenderPostEffectRasterScroll m_rasterScroll = null;

		public void SetParameter(ref RenderPostEffectRasterScrollParam param)
		{
			if (m_rasterScroll != null)
			{
				m_rasterScroll.m_paramRaster = param;
			}
		}
		
		protected void Awake()
		{
			int backgroundLayerMask = LayerMask.NameToLayer("DistantView");
			int cullingMask = (1 << backgroundLayerMask);

			SetupCameraPerspective(-3.0f
				, CameraClearFlags.SolidColor
				, Color.clear
				, cullingMask
				, -1.0f
				, 0.1f
				, 4000
				, 16.0f / 9.0f
			);


			if (m_camera == null)
			{
				Destroy(this);
				return;
			}


		}

		void Start()
		{
			m_rasterScroll = new RenderPostEffectRasterScroll();
			if (m_rasterScroll != null)
			{
				m_rasterScroll.OnStart();
			}
		}

		protected void Update()
		{
			// Aspect follows the main buffer every frame; for example, 1280x720 gives 1.777.
			m_camera.aspect = (float)RenderManager.MainBufferWidth / (float)RenderManager.MainBufferHeight;

			SetTargetBuffers(RenderManager.MainBuffer);
		}

		protected override void LateUpdate()
		{
			base.LateUpdate();
		}

		void OnDestroy()
		{
		}



		protected override void OnPostRender()
		{

			RenderTexture src = RenderManager.MainBuffer;
			RenderTexture dest = RenderManager.MainBuffer;

			if (m_rasterScroll != null)
			{
				m_rasterScroll.OnRenderImage(src, dest, m_camera);
			}
		}
	}
}
