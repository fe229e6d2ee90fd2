/*
 * Wraps one Material built from a shader that RenderResourceShaderCache supplies by type, and
 * forwards parameter, texture, keyword and pass calls to it. Every forwarding method does nothing
 * while no material exists, so a wrapper whose shader lookup failed can still be called without
 * null checks.
 */
using UnityEngine;

namespace Garveto
{
	public class RenderResourceMaterial
	{
		public RenderResourceMaterial(RenderResourceShaderCache.E_SHADER_TYPE shaderType)
		{
			Create(shaderType);
		}

		public Shader shader
		{
			get
			{
				return m_shader;
			}
		}

		public Material material
		{
			get
			{
				return m_material;
			}
		}

		public string[] shaderKeywords
		{
			get
			{
				if (m_material != null)
				{
					return m_material.shaderKeywords;
				}
				return null;
			}
			set
			{
				if (m_material != null)
				{
					m_material.shaderKeywords = value;
				}
			}
		}

		/// <summary>
		/// Returns true at once if a material already exists. Otherwise the shader comes from
		/// RenderResourceShaderCache.GetShader, which yields null before that class's Initialize or
		/// when Shader.Find found nothing. In that case the result is false, and a later call can
		/// try again.
		/// </summary>
		public bool Create(RenderResourceShaderCache.E_SHADER_TYPE shaderType)
		{
			if (m_material != null)
			{
				return true;
			}

			m_shader = RenderResourceShaderCache.GetShader(shaderType);
			if (m_shader != null)
			{
				m_material = new Material(m_shader);
			}

			return (m_material != null);
		}

		/// <summary>
		/// Drops both references without calling Object.Destroy on the material. Calling Create
		/// afterwards builds a fresh material.
		/// </summary>
		public void Delete()
		{
			m_material = null;
			m_shader = null;
		}

		public void SetFloat(string paramName, float param)
		{
			if (m_material != null)
			{
				m_material.SetFloat(paramName, param);
			}
		}
		public void SetFloat(int paramID, float param)
		{
			if (m_material != null)
			{
				m_material.SetFloat(paramID, param);
			}
		}

		/// <summary>
		/// Unity widens the Vector3 to a Vector4 with w set to 0.
		/// </summary>
		public void SetVector(string paramName, ref Vector3 param)
		{
			if (m_material != null)
			{
				m_material.SetVector(paramName, param);
			}
		}
		public void SetVector(string paramName, ref Vector4 param)
		{
			if (m_material != null)
			{
				m_material.SetVector(paramName, param);
			}
		}
		/// <summary>
		/// Unity converts the Color to a Vector4 as (r, g, b, a).
		/// </summary>
		public void SetVector(string paramName, ref Color param)
		{
			if (m_material != null)
			{
				m_material.SetVector(paramName, param);
			}
		}

		public void SetTexture(string paramName, Texture texture)
		{
			if (m_material != null)
			{
				m_material.SetTexture(paramName, texture);
			}
		}
		public void SetTexture(int paramID, Texture texture)
		{
			if (m_material != null)
			{
				m_material.SetTexture(paramID, texture);
			}
		}
		public void SetTexture(string paramName, RenderTexture texture)
		{
			if (m_material != null)
			{
				m_material.SetTexture(paramName, texture);
			}
		}
		public void SetTexture(int paramID, RenderTexture texture)
		{
			if (m_material != null)
			{
				m_material.SetTexture(paramID, texture);
			}
		}

		/// <summary>
		/// A null keyword is ignored rather than passed on to the material.
		/// </summary>
		public void EnableKeyword(string keyword)
		{
			if (m_material != null && keyword != null)
			{
				m_material.EnableKeyword(keyword);
			}
		}
		public void DisableKeyword(string keyword)
		{
			if (m_material != null && keyword != null)
			{
				m_material.DisableKeyword(keyword);
			}
		}

		public void SetPass(int pass)
		{
			if (m_material != null)
			{
				m_material.SetPass(pass);
			}
		}

		// データ部

		[System.NonSerialized]
		private Shader m_shader = null;
		[System.NonSerialized]
		private Material m_material = null;
	}
}
