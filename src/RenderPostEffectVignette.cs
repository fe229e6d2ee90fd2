/*
 * Blurs a quarter-size copy of the source and passes it to a vignette shader, which renders the
 * full-size source together with the blurred copy. OnStart must run first to create the parameters
 * and the three materials. Nothing is drawn, and false is returned, when the source is null,
 * m_blur is zero or the manager turns vignette blur off.
 */
using System;
using UnityEngine;

namespace Garveto
{
	public class RenderPostEffectVignette : RenderPostEffectComponentBase
	{
		public override void OnStart()
		{
			this.m_parameter = new RenderVignetteParameter();
			this.m_downSample = new RenderResourceMaterial(RenderResourceShaderCache.E_SHADER_TYPE.POST_EFFECT_DOWN_SAMPLE);
			this.m_vignette = new RenderResourceMaterial(RenderResourceShaderCache.E_SHADER_TYPE.POST_EFFECT_VIGNETTE);
			this.m_blur = new RenderResourceMaterial(RenderResourceShaderCache.E_SHADER_TYPE.POST_EFFECT_SEPARABLE_BLUR);
		}

		public override bool OnRenderImage(RenderTexture source, RenderTexture destination, Camera camera)
		{
			bool result = false;
			if (source == null)
			{
				return result;
			}
			int width = source.width;
			int height = source.height;
			// Quarter resolution on each axis using integer division, so a 1366-wide source gives
			// 341.
			int blurWidth = width / 4;
			int blurHeight = height / 4;
			bool hasBlur = Mathf.Abs(this.m_parameter.m_blur) > 0f;
			float aspect = 1f * width / (1f * height);
			RenderPostEffectManager postEffectManager = RenderManager.PostEffectManager;
			if (hasBlur)
			{
				bool isVignetteBlur = true;
				if (postEffectManager != null)
				{
					isVignetteBlur = postEffectManager.m_isVignetteBlur;
				}
				if (isVignetteBlur)
				{
					RenderTexture renderTexture = RenderUtility.CreateTemporaryRenderTexture(blurWidth, blurHeight, source.format, FilterMode.Bilinear);
					Graphics.Blit(source, renderTexture, this.m_downSample.material, 0);
					// Two rounds of a vertical then a horizontal separable pass; each blit writes
					// into a fresh temporary and frees the one it read, so only renderTexture is
					// held after the loop. The horizontal offset is divided by aspect, and a
					// spread of 0.75 gives a vertical offset of about 0.00146.
					for (int i = 0; i < 2; i++)
					{
						this.m_blur.material.SetVector("offsets", new Vector4(0f, this.m_parameter.m_blurSpread * 0.001953125f, 0f, 0f));
						RenderTexture blurTexture = RenderUtility.CreateTemporaryRenderTexture(blurWidth, blurHeight, source.format, FilterMode.Bilinear);
						Graphics.Blit(renderTexture, blurTexture, this.m_blur.material);
						RenderUtility.DeleteTemporaryRenderTexture(ref renderTexture);
						this.m_blur.material.SetVector("offsets", new Vector4(this.m_parameter.m_blurSpread * 0.001953125f / aspect, 0f, 0f, 0f));
						renderTexture = RenderUtility.CreateTemporaryRenderTexture(blurWidth, blurHeight, source.format, FilterMode.Bilinear);
						Graphics.Blit(blurTexture, renderTexture, this.m_blur.material);
						RenderUtility.DeleteTemporaryRenderTexture(ref blurTexture);
					}
					// Sends m_blur/(1 − m_blur): 0.5 gives 1 and 0.75 gives 3, growing without
					// bound as m_blur nears 1.
					this.m_vignette.material.SetFloat("_Blur", 1f / (1f - this.m_parameter.m_blur) - 1f);
					this.m_vignette.material.SetTexture("_VignetteTex", (!(renderTexture == null)) ? renderTexture : source);
					if (this.m_parameter.m_blurMask != null)
					{
						this.m_vignette.material.EnableKeyword("ENABLE_VIGNETTE_BLUR_MASK");
						this.m_vignette.material.SetTexture("_VignetteBlurMask", this.m_parameter.m_blurMask);
					}
					else
					{
						this.m_vignette.material.DisableKeyword("ENABLE_VIGNETTE_BLUR_MASK");
					}
					Graphics.Blit(source, destination, this.m_vignette.material, 0);
					// The last blurred temporary is freed only after the final blit has read it.
					RenderUtility.DeleteTemporaryRenderTexture(ref renderTexture);
					result = true;
				}
			}
			return result;
		}

		[SerializeField]
		public RenderVignetteParameter m_parameter;

		[NonSerialized]
		private RenderResourceMaterial m_downSample;

		[NonSerialized]
		private RenderResourceMaterial m_vignette;

		[NonSerialized]
		private RenderResourceMaterial m_blur;
	}
}
