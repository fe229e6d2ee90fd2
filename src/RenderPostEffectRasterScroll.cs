/*
 * Applies a raster scroll effect. OnStart builds default parameters and the material, and
 * OnRenderImage scales width, speed and round trip by m_rate before a single blit. A rate of zero
 * or less, or a missing material, skips the blit and returns false.
 */
using System;
using UnityEngine;

namespace Garveto
{
	[Serializable]
	public class RenderPostEffectRasterScroll : RenderPostEffectComponentBase
	{
		public override void OnStart()
		{
			this.m_paramRaster = new RenderPostEffectRasterScrollParam();
			this.m_paramRaster.Initialize();
			this.m_raster = new RenderResourceMaterial(RenderResourceShaderCache.E_SHADER_TYPE.POST_EFFECT_RASTER_SCROLL);
		}

		public override bool OnRenderImage(RenderTexture source, RenderTexture destination, Camera camera)
		{
			bool result = false;
			float rate = this.m_paramRaster.m_rate;
			if (this.m_raster == null || rate <= 0f)
			{
				return result;
			}
			// Each value is multiplied by rate, so a rate of 0.5 halves width, speed and round
			// trip together.
			this.m_raster.SetFloat("_RasterWidth", this.m_paramRaster.m_width * rate);
			this.m_raster.SetFloat("_RasterSpeed", this.m_paramRaster.m_speed * rate);
			this.m_raster.SetFloat("_RasterRoundTrip", this.m_paramRaster.m_roundTrip * rate);
			Graphics.Blit(source, destination, this.m_raster.material, 0);
			result = true;
			return result;
		}

		[NonSerialized]
		private RenderResourceMaterial m_raster;

		[SerializeField]
		public RenderPostEffectRasterScrollParam m_paramRaster;
	}
}
