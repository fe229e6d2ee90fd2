/*
 * UI Text that draws eight offset copies of its glyphs in a glow color around the normal text.
 * Update compares the color and offsets with their last values and requests a mesh rebuild on
 * change; the rebuild expands the vertex list through FillGlowVBO.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// UI用拡張テキストクラス
	/// </summary>
	public class RenderUITextGlow : Text
	{
		[SerializeField]
		public Color m_glowColor = new Color(0.0f, 0.0f, 0.0f, 0.3f);

		[SerializeField]
		public float m_offsetX = 3.0f;

		[SerializeField]
		public float m_offsetY = 3.0f;

		[NonSerialized]
		private Color m_glowColorPrev = Color.clear;

		/// <summary>
		/// Starting at -1 and clear makes the default 3.0 offsets and 0.3-alpha color differ, so
		/// the first Update always rebuilds.
		/// </summary>
		[NonSerialized]
		private float m_offsetXPrev = -1.0f;

		[NonSerialized]
		private float m_offsetYPrev = -1.0f;

		private bool CheckDirty()
		{
			bool dirty = false;
			if (m_glowColor != m_glowColorPrev)
			{
				m_glowColorPrev = m_glowColor;
				dirty = true;
			}

			if (m_offsetX != m_offsetXPrev)
			{
				m_offsetXPrev = m_offsetX;
				dirty = true;
			}

			if (m_offsetY != m_offsetYPrev)
			{
				m_offsetYPrev = m_offsetY;
				dirty = true;
			}
			return dirty;
		}

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
		}

		private void Update()
		{
			if (CheckDirty())
			{
				SetVerticesDirty();
			}
		}

		// オーバーライド
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			// Every rebuild adds the glow, even when the glow color's alpha is 0.
			base.OnPopulateMesh(vh);
			var vbo = new List<UIVertex>();
			vh.GetUIVertexStream(vbo);
			FillGlowVBO(vbo, m_glowColor, m_offsetX, m_offsetY);
			vh.Clear();
			vh.AddUIVertexTriangleStream(vbo);
		}



		private void FillGlowVBO(List<UIVertex> vbo, Color vertexColor, float offsetX, float offsetY)
		{
			int LOOP_COUNT = 8;
			int startIndex = 0;
			int endCount = vbo.Count;
			int vertexCount = endCount * LOOP_COUNT;
			for (int i = 0; i < vertexCount; ++i)
			{
				// Indexing the growing list makes the appended entries repeat the original N
				// vertices, so the list ends at 9N: eight copies, then the originals. One quad (N
				// = 6) becomes 54 vertices.
				vbo.Add(vbo[startIndex + i]);
			}
			startIndex = vertexCount;

			float z = -1;
			int index = 0;
			for (int j = 0; j < LOOP_COUNT; ++j)
			{
				Vector3 offset = new Vector3(0, 0, z);
				// Steps of 45 degrees around a circle; j = 2 gives 90 degrees, so the offset is
				// (0, offsetY), and the ellipse's radii are offsetX and offsetY.
				float d = 360f / LOOP_COUNT * j * Mathf.PI / 180;
				float cos = Mathf.Cos(d);
				float sin = Mathf.Sin(d);
				offset.x = cos;
				offset.y = sin;
				offset.x *= offsetX;
				offset.y *= offsetY;

				for (int verts = 0; verts < endCount; ++verts)
				{
					UIVertex vert = vbo[index];
					vert.position += offset;
					vert.color = vertexColor;
					vbo[index] = vert;
					++index;
				}
			}

			// The last N vertices are the unmodified text, listed after the glow copies; only
			// their uv1.x is set to 0 and uv1.y is kept.
			for (int k = 0; k < endCount; k++)
			{
				UIVertex vert = vbo[startIndex + k];
				vert.uv1 = new Vector2(0, vert.uv1.y);
				vbo[startIndex + k] = vert;
			}
		}

	}
}
