/*
 * Holds serializable linear fog settings with copying, interpolation between two settings, and
 * upload to shaders. UpdateShaderParameter toggles a global shader keyword and sends the fog
 * colour and a distance-to-factor pair through the render manager's parameter manager.
 */
using System;
using UnityEngine;

namespace Garveto
{
	[Serializable]
	public class RenderFogParameter
	{
		public RenderFogParameter()
		{
		}

		/// <summary>
		/// Copies every field except m_mode, which stays at its default value.
		/// </summary>
		public RenderFogParameter(RenderFogParameter src)
		{
			this.m_name = src.m_name;
			this.m_flag = src.m_flag;
			this.m_color = new Color(src.m_color.r, src.m_color.g, src.m_color.b, src.m_color.a);
			this.m_start = src.m_start;
			this.m_end = src.m_end;
		}

		public static void Lerp(RenderFogParameter dst, RenderFogParameter src0, RenderFogParameter src1, float rate)
		{
			if (dst == null || src0 == null || src1 == null)
			{
				return;
			}
			// Mode cannot be blended, so it switches to src1 only above rate 0.5. The name is not
			// changed.
			dst.m_mode = ((rate <= 0.5f) ? src0.m_mode : src1.m_mode);
			dst.m_flag = Mathf.Lerp(src0.m_flag, src1.m_flag, rate);
			dst.m_color.r = Mathf.Lerp(src0.m_color.r, src1.m_color.r, rate);
			dst.m_color.g = Mathf.Lerp(src0.m_color.g, src1.m_color.g, rate);
			dst.m_color.b = Mathf.Lerp(src0.m_color.b, src1.m_color.b, rate);
			dst.m_color.a = Mathf.Lerp(src0.m_color.a, src1.m_color.a, rate);
			dst.m_start = Mathf.Lerp(src0.m_start, src1.m_start, rate);
			dst.m_end = Mathf.Lerp(src0.m_end, src1.m_end, rate);
		}

		public void CopyParameter(ref RenderFogParameter src)
		{
			this.m_name = src.m_name;
			this.m_flag = src.m_flag;
			this.m_color.a = src.m_color.a;
			this.m_color.r = src.m_color.r;
			this.m_color.g = src.m_color.g;
			this.m_color.b = src.m_color.b;
			this.m_start = src.m_start;
			this.m_end = src.m_end;
		}

		public Vector4 GetFogParameter()
		{
			// Returns x = 1/(end - start) and y = -start/(end - start), both scaled by alpha times
			// flag, so distance * x + y gives the fog factor. Defaults 23 and 40 give x ≈ 0.0588
			// and y ≈ -1.353, reaching 1 at distance 40. m_end must differ from m_start.
			return new Vector4(1f / (this.m_end - this.m_start) * this.m_color.a * this.m_flag, -this.m_start / (this.m_end - this.m_start) * this.m_color.a * this.m_flag, 0f, 0f);
		}

		public void UpdateShaderParameter()
		{
			RenderParameterManager parameterManager = RenderManager.ParameterManager;
			// Fog is off whenever flag times alpha is zero or negative; the colour is cleared, but
			// the last fog parameter vector is left as it was.
			if (this.m_flag * this.m_color.a <= 0f)
			{
				Shader.DisableKeyword("GARVETO_SHADER_ENABLE_GLOBAL_FOG");
				if (parameterManager != null)
				{
					parameterManager.SetParameterColor(RenderParameterManager.ID._gFogColor, Color.clear);
				}
			}
			else
			{
				Shader.EnableKeyword("GARVETO_SHADER_ENABLE_GLOBAL_FOG");
				if (parameterManager != null)
				{
					parameterManager.SetParameterVector4(RenderParameterManager.ID._gFogParameter, this.GetFogParameter());
				}
				if (parameterManager != null)
				{
					parameterManager.SetParameterColor(RenderParameterManager.ID._gFogColor, this.m_color);
				}
			}
		}

		public RenderFogMode m_mode;

		public string m_name = string.Empty;

		public float m_flag = 1f;

		public Color m_color = Color.white;

		public float m_start = 23f;

		public float m_end = 40f;
	}
}
