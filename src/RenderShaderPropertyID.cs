/*
 * Maps a fixed set of shader property names to Unity's integer property IDs and caches them in
 * static arrays, so other code can set material values by enum instead of by string.
 * CreatePropertyID builds the full table from the enum's member names with Shader.PropertyToID,
 * then fills two smaller cached tables from it: one for the character property list and one for
 * the map vertex animation list. Get reads the full table by enum value. The index helpers let
 * callers walk the character and map lists by position. Until CreatePropertyID has run, every ID
 * lookup returns -1.
 */
using UnityEngine;
using System;



namespace Garveto
{
    /// <summary>
    /// シェーダープロパティIDの管理
    /// </summary>
    public class RenderShaderPropertyID
    {
        /// <summary>
        /// idの種類
        /// </summary>
        public enum ShaderPropertyID
        {
           /// <summary>
           /// Each member's name is the exact string passed to Shader.PropertyToID, so a member's
           /// spelling must match the shader property it stands for. Its implicit value (0 here, up
           /// to 89 for the last member) is its slot in the ID table, so members must keep default
           /// consecutive numbering.
           /// </summary>
           _MainTex,
           _Albedo2ndMap,
           _Albedo2ndRate,
           _AlbedoColor,
           _Color,
           _Color2nd,
           _DepthBias,
           _EffectUnitAlpha,
           _ProbesColor,
           _RefractIntensity,
           _RefractFadePow,
           _RefractLength,
           _ErosionValue,
           _UVDistortionRGB,
           _UVDistortionR,
           _UVDistortionG,
           _UVDistortionB,
           _UVScrollOffsetU,
           _UVScrollOffsetV,
           _UVScrollSpeedU,
           _UVScrollSpeedV,
           _UVScaleU,
           _UVScaleV,
           _UVScrollOffsetU2nd,
           _UVScrollOffsetV2nd,
           _DistortionStrengthX,
           _DistortionStrengthY,
           _ShadowRecieveColorRateR,
           _ShadowRecieveColorRateG,
           _ShadowRecieveColorRateB,
           _ShadowCastRate,
           _ShadowCastColorMask,
           _Culling,
           _gReflectionMaskMatrix,
           _gReflectionDepthWrite,
           _gReflectionStencilRef,
           _gReflectionStencilReadMask,
           _gReflectionStencilWriteMask,
           _gReflectionStencilComp,
           _gReflectionStencilPass,
           _gReflectionStencilFail,
           _gReflectionStencilZFail,
           _AnimationColor,
           _GeneColor1st,
           _GeneColor2nd,
           _GeneColorRate,
           _GeneDissolveRange,
           _GeneDissolvePatternSize,
           _GeneEdgeDistortionRange,
           _RippleMap,
           _RipplePrevBuffer1st,
           _RipplePrevBuffer2nd,
           _RippleBuffer,
           _RippleWidth,
           _RippleHeight,
           _RippleSpeed,
           _RippleDecay,
           _EnviromentMapRate,
           _RenderQueueOffset, // 独自追加プロパティ

           // マップギミック用の頂点アニメーション
           _MapVextexAnimationVector,
           _MapVertexAnimationContactDir,
           _MapVextexAnimationVectorRate,
           _MapVertexAnimationContactRate,
           _MapVertexAnimationRate,
           _MapVextexAnimationTex,

           // キャラクター用追加
           _StatusColor,
           _Alpha,
           _BlendSrcColor,
           _BlendDstColor,
           _BlendSrcAlpha,
           _BlendDstAlpha,
           _BlendOp,
           _DepthWrite,
           _EffectLightPosition,
           _EffectLightVector,
           _EffectLightColor,
           _FogColor,
           _EnviromentMap,
           _BoundingMin,
           _BoundingMax,
           _BoundingCenter,
           _DissolveAlpha,
           _DissolveRange,
           _FacialRate0,
           _FacialRate1,
           _FacialRate2,
           _FacialRate3,
           _gBendValue,
           _gBendBias,
           _gBendPivotPoint,
        }

        // シェーダープロパティID
        private static int[] s_shaderPropertyID = null;

        // キャラクター用シェーダープロパティリスト
        private static ShaderPropertyID[] s_characterShaderProperties =
        {
            ShaderPropertyID._StatusColor,
            ShaderPropertyID._Alpha,
            ShaderPropertyID._BlendSrcColor,
            ShaderPropertyID._BlendDstColor,
            ShaderPropertyID._BlendSrcAlpha,
            ShaderPropertyID._BlendDstAlpha,
            ShaderPropertyID._BlendOp,
            ShaderPropertyID._DepthWrite,
            ShaderPropertyID._EffectLightPosition,
            ShaderPropertyID._EffectLightVector,
            ShaderPropertyID._EffectLightColor,
            ShaderPropertyID._FogColor,
            ShaderPropertyID._EnviromentMap,
            ShaderPropertyID._BoundingMin,
            ShaderPropertyID._BoundingMax,
            ShaderPropertyID._BoundingCenter,
            ShaderPropertyID._DissolveAlpha,
            ShaderPropertyID._DissolveRange,
        };

        /// <summary>
        /// Holds cached IDs parallel to s_characterShaderProperties: entry i is the ID of the i-th
        /// listed property. It stays null until CreatePropertyID runs.
        /// </summary>
        static int[] s_characterShaderPropertyID = null;

        // マップ用強制アニメーションシェーダープロパティリスト
        private static ShaderPropertyID[] s_mapVertexAnimationShaderProperties =
        {
            ShaderPropertyID._MapVextexAnimationVector, ShaderPropertyID._MapVertexAnimationContactDir, ShaderPropertyID._MapVextexAnimationVectorRate, ShaderPropertyID._MapVertexAnimationContactRate, ShaderPropertyID._MapVertexAnimationRate,
            ShaderPropertyID._MapVextexAnimationTex,
        };

        /// <summary>
        /// Holds cached IDs parallel to the six-entry map list. While it is null,
        /// GetMapVertexAnimationShaderPropertyID returns -1.
        /// </summary>
        static int[] s_mapVertexAnimationShaderPropertyID = null;

        /// <summary>
        /// シェーダープロパティIDの作成
        /// </summary>
        public static void CreatePropertyID()
        {
            // Each of the three blocks runs only while its array is still null, so repeated calls
            // keep the IDs already computed.
            if ( s_shaderPropertyID == null )
            {
                // With the members declared above this is 90, one slot per enum member.
                int max = RenderShaderPropertyID.GetShaderPropertyIDNum();

                s_shaderPropertyID = new int[max];

                if ( s_shaderPropertyID != null )
                {
                    for (int i = 0; i < max; i++)
                    {
                        // Enum.GetName with integer i yields the member whose value is i. For
                        // example, i = 0 gives "_MainTex", so slot i lines up with the (int)id
                        // cast in Get.
                        s_shaderPropertyID[i] = Shader.PropertyToID(Enum.GetName(typeof(ShaderPropertyID), i));
                    }
                }
            }

            // This block must come after the full table is built, because it fills entries through
            // Get, which returns -1 while that table is null.
            if ( s_characterShaderPropertyID == null )
            {
                int max = s_characterShaderProperties.Length;

                s_characterShaderPropertyID = new int[max];

                if (s_characterShaderPropertyID != null)
                {
                    for (int i = 0; i < max; i++)
                    {
                        s_characterShaderPropertyID[i] = Get(s_characterShaderProperties[i]);
                    }
                }
            }

            if (s_mapVertexAnimationShaderPropertyID == null)
            {
                int max = s_mapVertexAnimationShaderProperties.Length;

                s_mapVertexAnimationShaderPropertyID = new int[max];

                if (s_mapVertexAnimationShaderPropertyID != null)
                {
                    for (int i = 0; i < max; i++)
                    {
                        // Entry i becomes the ID of the i-th map property. For example, entry 0
                        // holds the ID for _MapVextexAnimationVector.
                        s_mapVertexAnimationShaderPropertyID[i] = Get( s_mapVertexAnimationShaderProperties[i] );
                    }
                }
            }
        }

        /// <summary>
        /// シェーダープロパティIDを取得
        /// </summary>
        /// <param name="id">ID列挙</param>
        /// <returns>シェーダープロパティ</returns>
        public static int Get(ShaderPropertyID id)
        {
            if (s_shaderPropertyID == null)
            {
                // Before CreatePropertyID has built the table there is no ID to hand out, so
                // callers get -1.
                return -1;
            }

            // The enum value indexes the table directly. For example, _StatusColor has value 65
            // and _Alpha has value 66.
            return s_shaderPropertyID[(int)id];
        }

        /// <summary>
        /// シェーダープロパティID総数
        /// </summary>
        public static int GetShaderPropertyIDNum()
        {
            // Counts the enum's member names rather than its values. This matches the table size
            // only because the values run 0 to N-1.
            return System.Enum.GetNames(typeof(ShaderPropertyID)).Length;
        }

        /// <summary>
        /// キャラクター用シェーダープロパティインデックス取得
        /// </summary>
        public static int GetCharacterShaderPropertyIndex(ShaderPropertyID propertyID)
        {
            if (s_characterShaderProperties == null)
            {
                return -1;
            }

            // Performs a linear search over the 18-entry character list. For example, _Alpha
            // returns 1, while a property absent from the list, such as _MainTex, falls through
            // and returns -1.
            for ( int i = 0; i < s_characterShaderProperties.Length; i++ )
            {
                if ( s_characterShaderProperties[i] == propertyID )
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// キャラクター用シェーダープロパティID取得
        /// </summary>
        public static int GetCharacterShaderPropertyID( int index )
        {
            if (s_characterShaderProperties == null)
            {
                return -1;
            }

            // Valid indices are 0 to 17. The ID is read through Get each call, so before
            // CreatePropertyID runs it is -1. Indices outside the range also give -1.
            if (index >= 0 && index < s_characterShaderProperties.Length)
            {
                return RenderShaderPropertyID.Get(s_characterShaderProperties[index]);
            }

            return -1;
        }

        /// <summary>
        /// キャラクター用シェーダープロパティID総数取得
        /// </summary>
        public static int GetCharacterShaderPropertyIDNum()
        {
            if (s_characterShaderProperties == null)
            {
                return 0;
            }
            // Returns 18 with the list above. Valid indices for GetCharacterShaderPropertyID run
            // from 0 to one less than this.
            return s_characterShaderProperties.Length;
        }

        /// <summary>
        /// マップ用シェーダープロパティID取得
        /// </summary>
        public static int GetMapVertexAnimationShaderPropertyID( int index )
        {
            // Gates on the cached map array, so this returns -1 until CreatePropertyID has run,
            // even though the ID itself comes from Get below.
            if ( s_mapVertexAnimationShaderPropertyID == null )
            {
                return -1;
            }

            // Valid indices are 0 to 5 for the six map properties. For example, index 5 resolves
            // _MapVextexAnimationTex.
            if ( index >= 0 && index < s_mapVertexAnimationShaderProperties.Length )
            {
                return RenderShaderPropertyID.Get(s_mapVertexAnimationShaderProperties[index]);
            }

            return -1;
        }

        /// <summary>
        /// マップ用シェーダープロパティID総数取得
        /// </summary>
        public static int GetMapVertexAnimationShaderPropertyIDNum()
        {
            if ( s_mapVertexAnimationShaderProperties == null )
            {
                return 0;
            }
            // Returns 6 with the list above.
            return s_mapVertexAnimationShaderProperties.Length;
        }
    }
}
