/*
 * Static helpers shared by the rendering code: render-queue numbers, paired creation and release
 * of render textures, reflection-based component copying, copying of renderer settings, and the
 * enums other parts of this partial class use as switch values and bit positions. Each create
 * helper has a matching delete helper. A texture from CreateRenderTexture goes back through
 * DeleteRenderTexture, and one from CreateTemporaryRenderTexture goes back through
 * DeleteTemporaryRenderTexture. Both delete helpers set the caller's variable to null, so a second
 * call does nothing.
 */
#pragma warning disable 672
using UnityEngine;

namespace Garveto
{
	//共通処理クラス
	public partial class RenderUtility
	{
		/// <summary>
		/// These match Unity's built-in queue numbers. OPAQUE and GEOMETRY are both 2000, so
		/// materials given either one sort the same.
		/// </summary>
		public const int RENDER_QUEUE_BACKGROUND = 1000;
		public const int RENDER_QUEUE_GEOMETRY = 2000;
		public const int RENDER_QUEUE_OPAQUE = 2000;
		public const int RENDER_QUEUE_ALPHATEST = 2450;
		public const int RENDER_QUEUE_TRANSPARENT = 3000;
		public const int RENDER_QUEUE_OVERLAY = 4000;

		public static RenderTexture CreateRenderTexture(int width, int height, int depth, RenderTextureFormat format, FilterMode filterMode, int antiAliasing = 1)
		{
			// The texture is built with the given depth-buffer bits and format, and is configured
			// before Create() so that the GPU resource is allocated with these settings.
			RenderTexture renderTexture = new RenderTexture(width, height, depth, format);
			if (renderTexture != null)
			{
               
				renderTexture.filterMode = filterMode;
				// Anti-aliasing has to be assigned before Create(), because Unity cannot change it
				// on a texture that has already been created.
				renderTexture.antiAliasing = antiAliasing;
				renderTexture.Create();

			}
			return renderTexture;
		}
		
		//RT削除
		public static void DeleteRenderTexture(ref RenderTexture renderTexture)
		{
			if (renderTexture != null)
			{
				// Release frees the GPU memory. The ref parameter then clears the caller's field,
				// so a repeated delete or a null input is a no-op.
				renderTexture.Release();
				renderTexture = null;
			}
		}
		
		public static RenderTexture CreateTemporaryRenderTexture(int width, int height, RenderTextureFormat format, FilterMode filterMode=FilterMode.Bilinear)
		{
			// A pooled texture with no depth buffer (depth 0). It must go back through
			// DeleteTemporaryRenderTexture rather than Release, or the pool never gets it back.
			RenderTexture renderTexture = RenderTexture.GetTemporary(width, height, 0, format);
			if (renderTexture != null)
			{
                renderTexture.filterMode = filterMode;
			}
			return renderTexture;
		}
		
		//RT削除
		public static void DeleteTemporaryRenderTexture(ref RenderTexture renderTexture)
		{
			if (renderTexture != null)
			{
				 
				RenderTexture.ReleaseTemporary(renderTexture);
				renderTexture = null;
			}
		}
		
		public static bool IsSameMaterial(Material mat0, Material mat1)
		{
			
			// The == here is UnityEngine.Object equality, so two references to the same material
			// match, two distinct instances with equal settings do not, and two nulls count as the
			// same.
			if(mat0 == mat1)
			{
				
				return true;
			}
			return false;	
		}

		//Componentコピー
		public static T CopyComponent<T>(T original, GameObject destination) where T : Component
		{
			// Uses the runtime type, so a subclass passed as T is copied as that subclass. An
			// existing component of that type on the destination is reused instead of adding a
			// second one.
			System.Type type = original.GetType();
			Component copy = destination.GetComponent( type );
  			if ( copy == null )
				copy = destination.AddComponent(type);
  			// Type.GetFields() returns only public fields, so properties and non-public serialized
  			// fields are not copied. Reference-type field values end up shared between the
  			// original and the copy, not cloned.
  			System.Reflection.FieldInfo[] fields = type.GetFields();
  			foreach ( System.Reflection.FieldInfo field in fields )
				field.SetValue( copy, field.GetValue( original ) );
  			return copy as T;
		}

		//Rendererコピー
		public static void CopyRenderer(ref Renderer dst, Renderer src)
		{
			if(dst == null || src == null)
			{
				return;
			}
			dst.lightmapIndex = src.lightmapIndex;
			dst.lightmapScaleOffset = src.lightmapScaleOffset;
			dst.realtimeLightmapScaleOffset = src.realtimeLightmapScaleOffset;
			dst.receiveShadows = src.receiveShadows;
			dst.reflectionProbeUsage = src.reflectionProbeUsage;
			dst.shadowCastingMode = src.shadowCastingMode;
			// sharedMaterials is assigned right after sharedMaterial and replaces the whole
			// material list, so the final slots come from the array.
			dst.sharedMaterial = src.sharedMaterial;
			dst.sharedMaterials = src.sharedMaterials;
			dst.sortingLayerID = src.sortingLayerID;
			dst.sortingLayerName = src.sortingLayerName;
			dst.sortingOrder = src.sortingOrder;
			dst.lightProbeUsage = src.lightProbeUsage;
		}

		//MeshRendererコピー
		public static void CopyMeshRenderer(ref MeshRenderer dst, MeshRenderer src)
		{
			if(dst == null || src == null)
			{
				return;
			}
			// These are the same settings CopyRenderer copies, typed for MeshRenderer callers.
			// Nothing happens if either renderer is null.
			dst.lightmapIndex = src.lightmapIndex;
			dst.lightmapScaleOffset = src.lightmapScaleOffset;
			dst.realtimeLightmapScaleOffset = src.realtimeLightmapScaleOffset;
			dst.receiveShadows = src.receiveShadows;
			dst.reflectionProbeUsage = src.reflectionProbeUsage;
			dst.shadowCastingMode = src.shadowCastingMode;
			dst.sharedMaterial = src.sharedMaterial;
			dst.sharedMaterials = src.sharedMaterials;
			dst.sortingLayerID = src.sortingLayerID;
			dst.sortingLayerName = src.sortingLayerName;
			dst.sortingOrder = src.sortingOrder;
			dst.lightProbeUsage = src.lightProbeUsage;
		}

		/// <summary>
		/// With None the dissolve range is not eased at all, and the range value stays at 2.
		/// </summary>
		public enum DissolveFadeDirection
		{
			None = 0,
			BottomToTop = 1,
			TopToBottom = 2,
		}

		public enum DissolveFadeType
		{
			FadeOut = 0,
			FadeIn = 1,
		}

		/// <summary>
		/// The numeric value is stored in the material's _EffectAlphaBlendMode int property by
		/// SetEffectAlphaBlendMode and read back by GetEffectAlphaBlendMode.
		/// </summary>
		public enum EffectAlphaBlendMode
		{
			Blend = 0,
			Add = 1,
			Sub = 2,
			Multiply = 3,
			Negative = 4,
			BlendAdd = 5,
		}

		/// <summary>
		/// Each value is a bit position in the mask built by GetMeshInputMask. For example, Uv = 4
		/// is bit 16.
		/// </summary>
		public enum MeshInputIndex
		{
			Vertex = 0,
			Color = 1,
			Normal = 2,
			Tangent = 3,
			Uv = 4,
			Uv2 = 5,
			Uv3 = 6,
			Uv4 = 7,
		}
	}
}
