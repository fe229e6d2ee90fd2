/*
 * Holds the vignette blur settings and blends two sets: strength and spread are interpolated by
 * rate, while the mask switches from src0 to src1 once rate exceeds 0.5.
 */
using System;
using UnityEngine;

namespace Garveto
{
	[Serializable]
	public class RenderVignetteParameter
	{
		public static void Lerp(RenderVignetteParameter dst, RenderVignetteParameter src0, RenderVignetteParameter src1, float rate)
		{
			dst.m_blur = Mathf.Lerp(src0.m_blur, src1.m_blur, rate);
			dst.m_blurSpread = Mathf.Lerp(src0.m_blurSpread, src1.m_blurSpread, rate);
			dst.m_blurMask = ((rate <= 0.5f) ? src0.m_blurMask : src1.m_blurMask);
		}

		[SerializeField]
		[Range(0f, 1f)]
		public float m_blur = 0f;

		[SerializeField]
		public Texture m_blurMask = null;

		[SerializeField]
		public float m_blurSpread = 0.75f;
	}
}
