/*
 * UI Image with an optional drop shadow, a blur size and a tint taken from a RenderUIAnimationData
 * on the same object. Once any of these is active, the image switches to its own copy of its
 * rendering material, made once and then kept. The shadow keyword and the extra shadow vertices
 * are handled by RenderUIUtilty while the mesh is rebuilt. Each frame Update pushes the tint to
 * the copy and compares the shadow and blur fields with their last seen values, marking vertices
 * dirty only when one changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// EXイメージクラス
	/// </summary>
	public class RenderUIImage : Image
	{
		public float m_shadowOffsetX = 0.0f;
		public float m_shadowOffsetY = 0.0f;
		public Color m_shadowColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);

		[Range(0.0f, 1.0f)]
		public float m_blurSize = 0.0f;

		private bool m_materialDuplicated = false;
		private int m_materialKeywordBlur = -1;
		/// <summary>
		/// Starting at -1 matches neither keyword state (0 or 1), so the first
		/// UpdateMaterialKeyword call always writes the shadow keyword.
		/// </summary>
		private int m_materialKeywordShadow = -1;
		/// <summary>
		/// Last values seen by CheckDirty; they start equal to the field defaults, so untouched
		/// defaults are not reported as changed.
		/// </summary>
		private float m_shadowOffsetXPrev = 0.0f;
		private float m_shadowOffsetYPrev = 0.0f;
		private Color m_shadowColorPrev = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		private float m_blurSizePrev = 0.0f;
		private RenderUIAnimationData m_animationData = null;

		/// <summary>
		/// True for a shadow with alpha above 0 and a nonzero offset, a nonzero blur, or a
		/// non-white tint; alpha 0.5 with offsets (0,0) and nothing else returns false.
		/// </summary>
		private bool IsEnabledExFunction()
		{
			// ドロップシャドウが有効かどうかのチェック
			if (m_shadowColor.a > 0.0f)
			{
				if (m_shadowOffsetX != 0.0f || m_shadowOffsetY != 0.0f)
				{
					return true;
				}
			}

			// ブラーが有効かどうかのチェック
			if (m_blurSize != 0.0f)
			{
				return true;
			}

			// アニメーションが有効かどうかのチェック
			if (m_animationData != null)
			{
				if (
					m_animationData.m_color.r != 1.0f ||
					m_animationData.m_color.g != 1.0f ||
					m_animationData.m_color.b != 1.0f || 
					m_animationData.m_color.a != 1.0f
				)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Runs again from Update every frame, so a feature enabled later still triggers the copy;
		/// until then the shared material stays in use.
		/// </summary>
		private void CreateMaterial()
		{
			if (m_materialDuplicated)
			{
				return;
			}

			if (IsEnabledExFunction() == false)
			{
				return;
			}

			// Assigning a copy means the keyword and color changes below reach only this image.
			var duplicateMaterial = new Material(this.materialForRendering);
			if (duplicateMaterial != null)
			{
				this.material = duplicateMaterial;
				m_materialDuplicated = true;
			}
		}

		/// <summary>
		/// Each changed field is copied into its previous value, so one edit reports dirty once;
		/// the tint is not compared because it goes to the material, not the vertices.
		/// </summary>
		private bool CheckDirty()
		{
			bool dirty = false;
			if (m_shadowOffsetXPrev != m_shadowOffsetX)
			{
				m_shadowOffsetXPrev = m_shadowOffsetX;
				dirty = true;
			}
			if (m_shadowOffsetYPrev != m_shadowOffsetY)
			{
				m_shadowOffsetYPrev = m_shadowOffsetY;
				dirty = true;
			}
			if (m_shadowColorPrev != m_shadowColor)
			{
				m_shadowColorPrev = m_shadowColor;
				dirty = true;
			}
			if (m_blurSizePrev != m_blurSize)
			{
				m_blurSizePrev = m_blurSize;
				dirty = true;
			}
			return dirty;
		}

		protected override void Awake()
		{
			base.Awake();

			m_animationData = GetComponent<RenderUIAnimationData>();
			CreateMaterial();
		}

		protected override void Start()
		{
			base.Start();

			CreateMaterial();
			// Syncs the previous values before the forced rebuild, so the first Update does not
			// rebuild again for the same settings.
			CheckDirty();
			SetVerticesDirty();
		}

		private void Update()
		{
			CreateMaterial();

			// The tint is written every frame, and only once the copy exists, so it is never
			// written to the shared material here.
			if (m_materialDuplicated && m_animationData != null)
			{
				material.SetColor(RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._AnimationColor), m_animationData.m_color);
			}

			if (CheckDirty())
			{
				SetVerticesDirty();
			}
		}

		// オーバーライド
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			base.OnPopulateMesh(vh);

			if (m_materialDuplicated)
			{
				// The keyword is updated inside the mesh rebuild, so it follows the same field
				// changes that triggered the rebuild; false marks this graphic as an image, not a
				// font.
				RenderUIUtilty.UpdateMaterialKeyword(this.material, ref m_materialKeywordBlur, ref m_materialKeywordShadow, false, m_shadowOffsetX, m_shadowOffsetY, m_shadowColor, m_blurSize);
			}

			// With an active shadow the vertices are flattened to a triangle list, extended with
			// shadow copies and loaded back into the helper.
			if (RenderUIUtilty.IsNeedFillVBO(false, m_shadowOffsetX, m_shadowOffsetY, m_shadowColor, m_blurSize))
			{
				var vbo = new List<UIVertex>();
				vh.GetUIVertexStream(vbo);
				RenderUIUtilty.FillVBO(vbo, false, m_shadowOffsetX, m_shadowOffsetY, m_shadowColor, m_blurSize);
				vh.Clear();
				vh.AddUIVertexTriangleStream(vbo);
			}
		}
	}
}
