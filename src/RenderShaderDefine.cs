/*
 * Decodes Garveto shader names into a category and per-category bit fields, and answers feature
 * questions such as shadow casting, vertex colour, normals and tangents for shaders, materials and
 * renderers. All queries go through GetShaderInfo, which parses a name once and stores the result
 * in a static dictionary keyed by the full name. The public enums describe where each feature sits
 * in the parsed words: single bits, or multi-bit fields whose codes are listed in the enums named
 * after them. Material and renderer overloads pass down to the shader overloads.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Rendering;

namespace Garveto
{
	/// <summary>
	/// Decodes the shader name format
	/// "Garveto/[Sample/]&lt;Category&gt;/&lt;name&gt;_&lt;categoryHex&gt;_&lt;commonHex&gt;[/...]"
	/// into a category and per-category bit fields.
	/// </summary>
	public class RenderShaderDefine
	{
        /// <summary>
        /// Values 0 to 7 index ShaderInfo.function. The parser matches these names against the
        /// folder after "Garveto/". None is -1, which is only returned as a result and cannot be
        /// used as an index.
        /// </summary>
        public enum Category
        {
            Character = 0,  // キャラクター
            Map,            // マップ
            Effect,         // エフェクト
            UI,             // UI
            Common,         // 共通
            System,         // システム
            Debug,          // デバッグ
            PostEffect,     // ポストエフェクト
            None = -1,
        }

        /// <summary>
        /// Every Character feature is a single bit in the Character slot.
        /// </summary>
        public enum Character : ulong
        {
            RimLight            = 1 << 0,
            StatusColor         = 1 << 1,
            Facial              = 1 << 2,
            Alpha               = 1 << 3,
            EffectLightHigh     = 1 << 4,
            MaskDraw            = 1 << 5,
            EnviromentMap       = 1 << 6,
            DissolveFade        = 1 << 7,
        }

        /// <summary>
        /// Some Map features span several bits. ReflectionRecieve (bits 2–3), Ground (bits 7–9) and
        /// VertexLMap (bits 12–13) hold codes from Map_ReflectionRecieve, Map_Ground and
        /// Map_VertexLMap rather than plain flags.
        /// </summary>
        public enum Map : ulong
        {
            LMapDistortion      = 1 << 0,
            ReflectionRecieve   = 3 << 2,
            VertexAnimation     = 1 << 4,
            ReflectionTexAlpha  = 1 << 5,
            MaskDrawEnable      = 1 << 6,
            Ground              = 7 << 7,
            CircleFog           = 1 << 10,
            VertexLMap          = 3 << 12,
            SSSFakeLeaf         = 1 << 14,
        }

        /// <summary>
        /// RefractMode, EdgeFade and Height0SoftParticle are two-bit fields read against the
        /// Effect_ enums of the same names. The rest are single bits.
        /// </summary>
        public enum Effect : ulong
        {
            SoftParticle        = 1 << 0,
            LightProbes         = 1 << 1,
            RefractMode         = 3 << 2,
            RefractAlpha        = 1 << 4,
            RefractLength       = 1 << 5,
            EdgeFade            = 3 << 6,
            NormalParticle      = 1 << 8,
            CameraFade          = 1 << 9,
            DofParticle         = 1 << 10,
            HeightFogCast       = 1 << 11,
            Height0SoftParticle = 3 << 12,
            Erosion             = 1 << 14,
            MaterialProperty    = 1 << 15,
            Grab3D              = 1 << 16,
        }

        public enum UI : ulong
        {
            Font                = 1 << 5,
        }

        /// <summary>
        /// Fields in the Common slot. From bit 30 on, the values use UL literals, because an int
        /// shift there would go negative, which a ulong enum constant cannot hold.
        /// </summary>
        public enum Common : ulong
        {
            AlphaBlend                  = 15 << 0,
            Lighting                    = 7 << 12,
            VertexColor                 = 1 << 15,
            DepthBias                   = 1 << 19,
            UVSeparateControl           = 1 << 20,
            UVDistortion                = 3 << 21,
            UVScroll                    = 3 << 23,
            UVRotation                  = 15 << 25,
            UVScale                     = 1 << 29,
            NormalMap                   = 3UL << 30,
            Albedo2ndMap                = 1UL << 32,
            CameraFade                  = 1UL << 33,
            Fog                         = 1UL << 34,
            HeightFogRecieve            = 3UL << 35,
            Color                       = 3UL << 37,
            Bending                     = 1UL << 39,
            ReflectionCast              = 1UL << 40,
            EffectLight                 = 3UL << 41,
            RealTimeShadowRecieve       = 7UL << 43,
            RealTimeShadowCast          = 3UL << 46,
            EmissionMap                 = 1UL << 48,
            GeneShader                  = 1UL << 49,
            GeneGroundMeshShader        = 1UL << 50,
            GeneGroundShader            = 1UL << 51,
        }


        // PropetyName
        public static string[] TexturePropertyName =
        {
            "_MainTex",
            "_NormalMap",
            "_MapVextexAnimationTex",
            "_Albedo2ndMap",
            "_Albedo3rdMap" ,
            "_EmissionMap",
            "_SpecularMask" ,
            "_FakeEnvironmentMap" ,
            "_FakeEnvironmentMask" ,
            "_FakeFresnelReflectionMap" ,
            "_RippleMap" ,
        };

        /// <summary>
        /// Codes stored in the four-bit Common.AlphaBlend field. Example: a Common word ending in
        /// hex 2 masked with (ulong)Common.AlphaBlend gives 2, which is Blend. Codes 9 to 15 have
        /// no name.
        /// </summary>
        public enum Common_AlphaBlend : ulong
        {
            Opaque      = 0 << 0,   // "Opaque"
            CutOut      = 1 << 0,   // "CutOut"
            Blend       = 2 << 0,   // "Blend"
            Add         = 3 << 0,   // "Add"
            Sub         = 4 << 0,   // "Sub"
            Mul         = 5 << 0,   // "Mul"
            Neg         = 6 << 0,   // "Neg"
            BlendAdd    = 7 << 0,   // "BlendAdd"
            CutBlend    = 8 << 0,   // "CutBlend"
        }

        /// <summary>
        /// The Lighting mask spans three bits (7 &lt;&lt; 12), but codes go up to 3 only. Example:
        /// a Common word of 0x2000 gives Specular0.
        /// </summary>
        public enum Common_Lighting : ulong
        {
            off         = 0 << 12,  // Lighting off
            Diffuse     = 1 << 12,  // Psuedo Directional Light
            Specular0   = 2 << 12,  // Psuedo Directional Light + Specular
            Specular1   = 3 << 12,  // unuse
        }

        public enum Common_Color : ulong
        {
            off             = 0UL << 37,
            color1_mul      = 1UL << 37,
            color1_overwrite= 2UL << 37,
            color2_overwrite= 3UL << 37,
        }

        public enum Common_HeightFogRecieve : ulong
        {
            off         = 0UL << 35,
            on_vertex   = 1UL << 35,
            on_pixel    = 2UL << 35,
        }

        /// <summary>
        /// A three-bit field with codes 0 to 4. IsEnabled on Common.RealTimeShadowRecieve is true
        /// for every code but off.
        /// </summary>
        public enum Common_RealTimeShadowRecieve : ulong
        {
            off             = 0UL << 43,
            vertex_LH       = 1UL << 43,
            vertex_H        = 2UL << 43,
            pixel_LH        = 3UL << 43,
            pixel_H         = 4UL << 43,
        }

        public enum Common_RealTimeShadowCast : ulong
        {
            off             = 0UL << 46,
            low             = 1UL << 46,
            high            = 2UL << 46,
        }

        public enum Common_EffectLight : ulong
        {
            off             = 0UL << 41,
            vertex          = 1UL << 41,
            pixel           = 2UL << 41,
        }

        public enum Common_UVDistortion : ulong
        {
            off             = 0 << 21,
            on              = 1 << 21,
            on_RGB          = 2 << 21,
        }

        public enum Common_UVScroll : ulong
        {
            off             = 0 << 23,
            on              = 1 << 23,
            offset          = 2 << 23,
        }

        public enum Common_UVRotation : ulong
        {
            off             = 0 << 25,
            on              = 1 << 25,
            Auto_x4         = 2 << 25,
            Auto_x2         = 3 << 25,
            Auto_x1         = 4 << 25,
            Auto_x0_5       = 5 << 25,
            Auto_x0_25      = 6 << 25,
            Auto_x0_125     = 7 << 25,
            rotation        = 8 << 25,
        }

        /// <summary>
        /// Codes within the three-bit Map.Ground field. Example: a Map word of 0x100 gives water (2
        /// &lt;&lt; 7).
        /// </summary>
        public enum Map_Ground : ulong
        {
            off             = 0 << 7,
            ground          = 1 << 7,
            water           = 2 << 7,
            underwater      = 3 << 7,
            reserve1        = 4 << 7,
        }

        public enum Map_ReflectionRecieve : ulong
        {
            off             = 0 << 2,
            on              = 1 << 2,
            on_normalmap    = 2 << 2,
        }

        public enum Map_VertexLMap : ulong
        {
            off             = 0 << 12,
            auto            = 1 << 12,
            on              = 2 << 12,
        }

        public enum Effect_RefractMode : ulong
        {
            off             = 0 << 2,
            vertex          = 1 << 2,
            pixel           = 2 << 2,
        }

        public enum Effect_EdgeFade : ulong
        {
            off             = 0 << 6,
            on_low          = 1 << 6,
            on_high         = 2 << 6,
        }

        /// <summary>
        /// Here auto is the zero code, so IsEnabled reports false for auto and true for off (1
        /// &lt;&lt; 12).
        /// </summary>
        public enum Effect_Height0SoftParticle : ulong
        {
            auto            = 0 << 12,
            off             = 1 << 12,
            on_pixel        = 2 << 12,
            high            = 3 << 12,
        }

		/// <summary>
		/// Static parse cache keyed by the full shader name. It gains one entry per distinct name
		/// stored, and no entry is ever removed.
		/// </summary>
		private static Dictionary<string, ShaderInfo> s_shaderInfoList = new Dictionary<string, ShaderInfo>();

		/// <summary>
		/// function holds one word per Category name, indexed by (int)Category. The parser fills
		/// only the slot of the parsed category and the Common slot.
		/// </summary>
		private struct ShaderInfo
		{
			public Category category;
			public ulong[] function;
			public bool garveto;
		}
		
		// マスク定義
		private const ulong BIT_MASK_1 = (1 << 1) - 1;
		/// <summary>
		/// Together with BIT_MASK_1 these cover the low 1 to 4 bits (1, 3, 7, 15), which are the
		/// widths of the fields above once shifted down to bit 0.
		/// </summary>
		private const ulong BIT_MASK_2 = (1 << 2) - 1;
		private const ulong BIT_MASK_3 = (1 << 3) - 1;
		private const ulong BIT_MASK_4 = (1 << 4) - 1;

		/// <summary>
		/// Example: "Garveto/Map/Rock_1F_3000" gives category Map, function[Map] = 0x1F and
		/// function[Common] = 0x3000, so VertexLMap (3 &lt;&lt; 12) reads as on (2 &lt;&lt; 12). A
		/// hex part that is not valid hex throws FormatException from ulong.Parse.
		/// </summary>
		private static ShaderInfo GetShaderInfo(string name)
		{
			if (s_shaderInfoList.ContainsKey(name))
			{
				return s_shaderInfoList[name];
			}
			else
			{
				// Counts every Category name including None, so function has 9 slots and the
				// parser uses indices 0 to 7.
				int _typeMax = System.Enum.GetNames(typeof(Category)).Length;

				string _name = name;
				ShaderInfo _info = new ShaderInfo();
				_info.garveto = false;
				_info.category = Category.Common;
				_info.function = new ulong[_typeMax];

				// Sekaiかどうか判断
				if (name.IndexOf("Garveto/") != 0)
				{
					// これはSekaiシェーダーではない
					s_shaderInfoList.Add(_name, _info);
					// A name that does not start with "Garveto/" is not a Garveto shader. It is
					// cached with category Common and all fields 0.
					return _info;
				}
				// Set for any name starting with "Garveto/", even when no category folder is found
				// later.
				_info.garveto = true; // Sekaiである

				bool _findCategory = false;

				// カテゴリを取り出す
				name = name.Substring(name.IndexOf("/") + 1);

				// Sampleはスキップする
				if (name.IndexOf("Sample/") == 0)
				{
					// Removes one "Sample/" level, so "Garveto/Sample/Map/Rock_1F_2000" parses
					// like "Garveto/Map/Rock_1F_2000".
					name = name.Substring(name.IndexOf("/") + 1);
				}

				// カテゴリsyのものを見つける
				for (int i = 0; i < _typeMax; ++i)
				{
					// The folder name must be followed by "/", so "Map/Rock" matches Map but
					// "MapX/Rock" does not. The first match in enum order wins.
					if (name.IndexOf(System.Enum.GetName(typeof(Category), i) + "/") == 0)
					{
						// Categoryが見つかった
						_info.category = (Category)i;
						_findCategory = true;
						break;
					}
				}
				
				// カテゴリがなかった
				if (!_findCategory)
				{
					s_shaderInfoList.Add(_name, _info);
					// A Garveto shader with no known category folder stays Common, with no fields
					// set.
					return _info;
				}

				// 残りのシェーダー情報														
				string _directory = name.Substring(0, name.IndexOf("/"));

				// カテゴリ情報を取る
				name = name.Substring(_directory.Length + 1);

				// 名前情報をスキップする
				name = name.Substring(name.IndexOf("_") + 1);

				// The display name up to the first "_" has just been dropped. When the rest has no
				// "_", IndexOf gives -1 and the +1 keeps the whole string.
				int _nextPos = name.IndexOf("_");

				// No second "_" means there is no hex pair. "Garveto/PostEffect/Bloom" leaves
				// "Bloom" and becomes PostEffect, while "Garveto/Map/Rock" becomes None. This
				// return does not store the result in s_shaderInfoList, so such names are parsed
				// again on each lookup, with every field left 0.
				if (_nextPos < 0)
				{
					// 16進数なしでDirectory名で判別
					if (_directory .Equals("System") )
					{
						_info.category = Category.System;
					}
					else if(_directory.Equals("Debug"))
					{
						_info.category = Category.Debug;
					}
					else if (_directory.Equals("PostEffect"))
					{
						_info.category = Category.PostEffect;
					}
					else
					{
						_info.category = Category.None;
					}
					
					// 以下の処理に行かないように
					return _info;
				}

				// Categoryの取る
				string _functionName = name.Substring(0, _nextPos);
				
				// Example: "Garveto/Effect/Fire_3_800000/Add" puts 0x3 in the Effect slot, which
				// is SoftParticle plus LightProbes.
				_info.function[(int)_info.category] = ulong.Parse(_functionName, NumberStyles.HexNumber);

				// 残り
				// common情報になる
				name = name.Substring(name.IndexOf("_") + 1);
				// Cuts any trailing "/..." after the common hex. For the same example,
				// "800000/Add" becomes "800000", giving Common 0x800000, which is UVScroll on (1
				// << 23).
				if (name.IndexOf("/") > 0)
				{
					name = name.Substring(0, name.IndexOf("/"));
				}
				_info.function[(int)Category.Common] = ulong.Parse(name, NumberStyles.HexNumber);

				// Dictionary.Add throws on a duplicate key, but a name only reaches this line
				// after missing the ContainsKey check above.
				s_shaderInfoList.Add(_name, _info);

				return _info;
			}
		}

		// Sekaiのシェーダーかどうか
		public static bool IsGarvetoShader( Shader shader )
		{
			if( shader == null )
			{
				return false;
			}
            // True for any name that starts with "Garveto/", whether or not a category folder was
            // recognised.
            return (GetShaderInfo(shader.name).garveto);
		}

		// Sekaiベースのシェーダーかどうか
		public static bool IsGarvetoBaseShader(Shader shader)
		{
            // Null shaders and non-Garveto shaders return false here, because their categories
            // are None and Common.
            Category _category = GetCategory(shader);
            if (_category == Category.Character || _category == Category.Map || _category == Category.Effect || _category == Category.UI)
			{
				return true;
			}
			return false;
		}

		
		
		// 取得系

		// カテゴリ取得
		public static Category GetCategory(Shader shader)
		{
			if (shader == null)
			{
				return Category.None;
			}
			// Names without a hex pair give System, Debug, PostEffect or None. Other Garveto names
			// give their folder's category, and names outside "Garveto/" give Common.
			return GetShaderInfo(shader.name).category;
		}
		public static Category GetCategory(Material material)
		{
			if (material == null)
			{
				return Category.None;
			}
			return GetCategory(material.shader);
		}

		// Function情報取得
		public static ulong GetFunction(Shader shader, Category category, ulong mask)
		{
			if (shader == null)
			{
				return 0;
			}
			// The category indexes function, so it has to be one of the non-negative categories.
			// The masked value stays shifted: a Map word of 0x2000 masked with
			// (ulong)Map.VertexLMap (0x3000) gives 0x2000, which is Map_VertexLMap.on.
			return GetShaderInfo(shader.name).function[(int)category] & mask;
		}
		public static ulong GetFunction(Material material, Category category, ulong mask)
		{
			if (material == null)
			{
				return 0;
			}
			return GetFunction(material.shader, category, mask);
		}

		// 指定項目が存在するか確認する
		public static bool IsEnabled(Shader shader, Category category, ulong mask)
		{
			if (shader == null)
			{
				return false;
			}
			// True when any bit of the mask is set, so for a multi-bit field every non-zero code
			// counts. RealTimeShadowCast low and high both pass.
			if( (GetShaderInfo(shader.name).function[(int)category] & mask) != 0 )
			{
				return true;
			}
			return false;
		}
		public static bool IsEnabled(Material material, Category category, ulong mask)
		{
			if (material == null)
			{
				return false;
			}
			return IsEnabled(material.shader, category, mask);
		}
		public static bool IsEnabled(Renderer renderer, Category category, ulong mask)
		{
			if (renderer == null)
			{
				return false;
			}
			// True as soon as one shared material qualifies. A null entry gives false through the
			// material overload.
			for (int i = 0; i < renderer.sharedMaterials.Length; ++i)
			{
				if (IsEnabled(renderer.sharedMaterials[i], category, mask))
				{
					return true;
				}
			}
			return false;
		}
		public static bool IsShadowCaster(Shader shader)
		{
			// Any non-zero RealTimeShadowCast code (low or high) makes the shader a caster.
			return IsEnabled(shader, Category.Common, (ulong)Common.RealTimeShadowCast);
		}
		public static bool IsShadowCaster(Material material)
		{
			return IsEnabled(material, Category.Common, (ulong)Common.RealTimeShadowCast);
		}
		public static bool IsShadowReceiver(Shader shader)
		{
			// Any non-zero code from Common_RealTimeShadowRecieve makes the shader a receiver.
			return IsEnabled(shader, Category.Common, (ulong)Common.RealTimeShadowRecieve);
		}
		public static bool IsShadowReceiver(Material material)
		{
			return IsEnabled(material, Category.Common, (ulong)Common.RealTimeShadowRecieve);
		}
		public static bool HasColor(Shader shader)
		{
			// Only the single VertexColor bit (15) of the Common word is checked.
			return IsEnabled(shader, Category.Common, (ulong)Common.VertexColor);
		}
		public static bool HasColor(Material material)
		{
			if (material == null)
			{
				return false;
			}
			return HasColor(material.shader);
		}
		public static bool HasColor(Renderer renderer)
		{
			if (renderer == null)
			{
				return false;
			}
			for (int i = 0; i < renderer.sharedMaterials.Length; ++i)
			{
				if (HasColor(renderer.sharedMaterials[i]))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// A normal-map, lighting or effect-light field makes this true. Failing those, only a Map
		/// shader reports false, so every other category passes, including None, which GetCategory
		/// returns for a null shader.
		/// </summary>
		public static bool HasNormal(Shader shader)
		{
            if (IsEnabled(shader, Category.Common, (ulong)Common.NormalMap))
			{
				return true;
			}
            if (IsEnabled(shader, Category.Common, (ulong)Common.Lighting))
			{
				return true;
			}
            if (IsEnabled(shader, Category.Common, (ulong)Common.EffectLight))
            {
                return true;
            }
			if (GetCategory(shader) != Category.Map)
			{
				return true;
			}
			return false;
		}
		public static bool HasNormal(Material material)
		{
			if (material == null)
			{
				return false;
			}
			return HasNormal(material.shader);
		}
		public static bool HasNormal(Renderer renderer)
		{
			if (renderer == null)
			{
				return false;
			}
			for (int i = 0; i < renderer.sharedMaterials.Length; ++i)
			{
				if (HasNormal(renderer.sharedMaterials[i]))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Only a non-zero NormalMap field (bits 30–31 of the Common word) reports tangents.
		/// </summary>
		public static bool HasTangent(Shader shader)
		{
			if (IsEnabled(shader, Category.Common, (ulong)Common.NormalMap))
			{
				return true;
			}
			return false;
		}
		public static bool HasTangent(Material material)
		{
			if (material == null)
			{
				return false;
			}
			return HasTangent(material.shader);
		}
		public static bool HasTangent(Renderer renderer)
		{
			if (renderer == null)
			{
				return false;
			}
			for (int i = 0; i < renderer.sharedMaterials.Length; ++i)
			{
				if (HasTangent(renderer.sharedMaterials[i]))
				{
					return true;
				}
			}
			return false;
		}
	}
}
