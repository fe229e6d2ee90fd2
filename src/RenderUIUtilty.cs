/*
 * Static drop-shadow helpers shared by the extended UI image and text. UpdateMaterialKeyword turns
 * the shadow keyword on a material on or off. IsNeedFillVBO tells whether a shadow needs extra
 * vertices, and FillVBO appends them. Callers run these from their mesh rebuild, passing their own
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// UIシェーダー専用
	/// </summary>
	public class RenderUIUtilty
	{
		/// <summary>
		/// 使用するキーワードを切り替える
		/// </summary>
		public static void UpdateMaterialKeyword(Material material, ref int materialBlur, ref int materialShadow, bool font, float shadowOffsetX, float shadowOffsetY, Color shadowColor, float blurSize)
		{
			// ドロップシャドウの有効無効判定
			int useShadow = 0;
			// useShadow becomes 1 only for a non-font graphic whose shadow has alpha above 0, a
			// nonzero offset and some positive RGB channel; pure black (0,0,0,0.5) gives 0, and
			// fonts always give 0.
			if (shadowColor.a > 0.0f)
			{
				if (shadowOffsetX != 0.0f || shadowOffsetY != 0.0f)
				{
					bool shadowUseRGB = false;
					if (font == false)
					{
						// 黒だった場合には外の影は描画しない
						if (shadowColor.r <= 0.0f && shadowColor.g <= 0.0f && shadowColor.b <= 0.0f)
						{
							shadowUseRGB = false;
						}
						else
						{
							shadowUseRGB = true;
						}
					}

					if ( font == false )
					{
						if ( shadowUseRGB == true ) {
							useShadow = 1;
						} 
						else {
							useShadow = 0;
						}
					}
				}
			}

			// シェーダー相違する可能性がある
			if (materialShadow != useShadow)
			{
				// The keyword is written only when the cached state differs, so repeated calls
				// with the same settings do nothing; a caller's -1 start forces the first write.
				switch (useShadow)
				{
				case 0:
					material.DisableKeyword ("ENABLE_UI_SHADOW");
					break;
				case 1:
					material.EnableKeyword ("ENABLE_UI_SHADOW");
					break;
				}
				
				materialShadow = useShadow;
			}
		}

		/// <summary>
		/// Font and blur size do not affect the result; only a visible shadow with a nonzero offset
		/// does.
		/// </summary>
		public static bool IsNeedFillVBO(
			bool font,
			float shadowOffsetX, float shadowOffsetY, Color shadowColor,
			float blurSize)
		{
			// ドロップシャドウ有効かどうかのチェック
			if (shadowColor.a > 0.0f)
			{
				if (shadowOffsetX != 0.0f || shadowOffsetY != 0.0f)
				{
					return true;
				}
			}

			return false;
		}

		public static void FillVBO(
			List<UIVertex> vbo,
			bool font,
			float shadowOffsetX, float shadowOffsetY, Color shadowColor,
			float blurSize)
		{
			int startIndex = 0;
			int endCount = vbo.Count;
			int overlayVertexCount = 0;
			int shadowVertexCount = 0;

			// ドロップシャドウ
			if (shadowColor.a > 0.0f)
			{
				if (shadowOffsetX != 0.0f || shadowOffsetY != 0.0f)
				{
					for (int i = 0; i < endCount; ++i)
					{
						// The list doubles to 2N; the first N become the shadow and the appended N
						// stay as the original graphic, listed after it.
						vbo.Add(vbo[startIndex + i]);
					}
					startIndex = endCount;
					shadowVertexCount = endCount;

					// RGBを使用するかどうか
					bool shadowUseRGB = false;
					if (font == false)
					{
						// 黒だった場合には外の影は描画しない
						if (shadowColor.r <= 0.0f && shadowColor.g <= 0.0f && shadowColor.b <= 0.0f)
						{
							shadowUseRGB = false;
						}
						else
						{
							shadowUseRGB = true;
						}
					}

					// 影表示の頂点色を変更する
					var shadowOffset = new Vector3(shadowOffsetX, -shadowOffsetY, -1);
					// The Y offset is negated, so offsets (2,3) move shadow vertices by (2,-3,-1)
					// and give them the shadow color.
					for (int verts = 0; verts < shadowVertexCount; ++verts)
					{
						var vert = vbo[overlayVertexCount + verts];
						vert.position += shadowOffset;
						vert.color = shadowColor;
						vbo[overlayVertexCount + verts] = vert;
					}

					// RGBを使用する場合にはマスク表示に切り替える
					if (shadowUseRGB == true)
					{
						// 影表示はマスク表示
						for (int j = 0; j < shadowVertexCount; ++j)
						{
							// uv1.x marks each vertex for the shader, 1 on shadow copies and 0 on
							// originals; uv1.y is kept.
							var vert = vbo[overlayVertexCount + j];
							vert.uv1 = new Vector2(1, vert.uv1.y);
							vbo[overlayVertexCount + j] = vert;
						}
						// フォント表示色はシェーダー側で白色に変えるので白に
						for (int j = 0; j < endCount; ++j)
						{
							var vert = vbo[startIndex + j];
							vert.uv1 = new Vector2(0, vert.uv1.y);
							vbo[startIndex + j] = vert;
						}
					}
				}
			}
		}
	}
}
