/*
 * Maps each E_SHADER_TYPE to a Unity shader found by name. Initialize looks up every entry of
 * SHADER_NAME_TABLE once with Shader.Find and stores the results in a static array indexed by the
 * enum's integer value. GetShader reads that array and returns null before Initialize has run.
 * RenderResourceMaterial builds its materials from these shaders, so Initialize has to run before
 * any of them is created.
 */
using UnityEngine;

namespace Garveto
{
	public class RenderResourceShaderCache {
	
		// シェーダー定義
		public enum E_SHADER_TYPE
		{
			/// <summary>
			/// Members match SHADER_NAME_TABLE by position: both hold 34 entries, and a new member
			/// needs its shader name at the same index.
			/// </summary>
			REPLACED_CHARACTER_TRANSPARENT,
			REPLACED_CHARACTER_SHADOW,
			POST_EFFECT_BLEND_BUFFER_MERGE,
			POST_EFFECT_LETTER_BOX,
			POST_EFFECT_BLOOM,
			POST_EFFECT_BLUR,
			POST_EFFECT_DOF,
			POST_EFFECT_DOF_BLUR,
			POST_EFFECT_SHADOW_BLUR,
			POST_EFFECT_SHADOW_EDGE,
			POST_EFFECT_NFAA,
			POST_EFFECT_VIGNETTE,
			POST_EFFECT_SEPARABLE_BLUR,
			POST_EFFECT_CHROMATIC_ABERRATION,
			POST_EFFECT_COLOR_GRADING,
			REPLACED_BLOOM,
			SYSTEM_MAP_TEXTURE_INIT,
			SYSTEM_MAP_TEXTURE_HEIGHT,
			SYSTEM_BATTLE_COLLISION,
			POST_EFFECT_DOWN_SAMPLE,
			REPLACED_REFLECTION,
			SYSTEM_REFLECTION_MASK,
			SYSTEM_RAIN,
			SYSTEM_RIPPLE,
			SYSTEM_RIPPLE_POINT,
			POST_EFFECT_RASTER_SCROLL,
			POST_EFFECT_EDGE_DETECT,
			POST_EFFECT_FEEDBACK_BLUR,
			SYSTEM_BLEND_BUFFER_MASK,
			POST_EFFECT_DOF_SIMPLE,
			SYSTEM_COPY,
			REPLACED_ALBEDO_ONLY,
			REPLACED_DISTORTION3D,
			REPLACED_BLEND_BUFFER_MASK,
		}

		public enum E_COMPUTE_TYPE
		{
			COMPUTE_RIPPLE_POINT,
		}

		// シェーダー名リスト
		private static readonly string[] SHADER_NAME_TABLE =
		{
			// replaced
			"Garveto/CharacterTransparent/GarvetoReplacedCharacterTransparent",
			"Garveto/Shadow/GarvetoReplacedShadow",

			// post effect
			"Garveto/PostEffect/BlendBufferMerge",
			"Garveto/PostEffect/LetterBox",
			"Garveto/PostEffect/Bloom",
			"Garveto/PostEffect/Blur",
			"Garveto/PostEffect/DOF",
			"Garveto/PostEffect/DOFBlur",
			"Garveto/PostEffect/ShadowBlur",
			"Garveto/PostEffect/ShadowEdge",
			"Garveto/PostEffect/NFAA",
			"Garveto/PostEffect/Vignette",
			"Garveto/PostEffect/SeparableBlur",
			"Garveto/PostEffect/ChromaticAberration",
			"Garveto/PostEffect/ColorGrading",
			// replaced
			"Garveto/Bloom/GarvetoReplacedBloom",
			// system
			"Garveto/System/RenderMapTextureInit",
			"Garveto/System/RenderMapTextureHeight",
			"Garveto/System/BattleCollision",
			"Garveto/PostEffect/DownSample",
			// replaced
			"Garveto/Reflection/GarvetoReplacedReflection",
			"Garveto/System/ReflectionMask",
			"Garveto/System/Rain",
			// battle
			"Garveto/System/Ripple",
			"Garveto/System/RipplePoint",
			"Garveto/PostEffect/RasterScroll",
			"Garveto/PostEffect/EdgeDetect",
			"Garveto/PostEffect/FeedbackBlur",
			"Garveto/System/BlendBufferMask",
			"Garveto/PostEffect/DOFSimple",
			"Garveto/System/Copy",
			"Garveto/AlbedoOnly/GarvetoReplacedAlbedoOnly",
			"Garveto/Distortion3D/GarvetoReplacedDistortion3D",
			"Garveto/BlendBufferMask/GarvetoReplacedBlendBufferMask",
		};

		// 静的メンバ
		static Shader[] s_shaderCache = null;
		static ComputeShader[] s_computeCache = null;

		// 静的メソッド

		public static bool Initialize()
		{
			// The array length comes from the enum, so a table shorter than the enum throws
			// IndexOutOfRangeException inside the loop. Calling Initialize again replaces the
			// whole cache. Shader.Find yields null for a name it cannot find, which leaves that
			// slot null.
			int _EnumNum = System.Enum.GetNames(typeof(E_SHADER_TYPE)).Length;

			s_shaderCache = new Shader[_EnumNum];
			if (s_shaderCache != null)
			{
				for (int i = 0; i < _EnumNum; i++)
				{
					s_shaderCache[i] = Shader.Find(SHADER_NAME_TABLE[i]);
				}
				return true;
			}
			return false;
		}

		public static Shader GetShader(E_SHADER_TYPE type)
		{
			if (s_shaderCache == null)
			{
				return null;
			}
			// Example: POST_EFFECT_BLOOM has the value 4 and reads slot 4, which holds the shader
			// found for "Garveto/PostEffect/Bloom". The range check rejects values cast from
			// integers outside the enum and returns null for them.
			int index = (int)type;
			if (0 <= index && index < s_shaderCache.Length)
			{
				return s_shaderCache[index];
			}
			return null;
		}

		public static ComputeShader GetCompute(E_COMPUTE_TYPE type)
		{
			if (s_computeCache == null)
			{
				return null;
			}
			return null;
		}

	}
}
