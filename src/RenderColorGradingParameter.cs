/*
 * Holds one LUT settings block and one colour-grading settings block, each starting from its
 * type's defaultSettings. Parameter objects are blended or copied by passing each block to that
 * block type's own Lerp or Copy.
 */
using System;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// カラーグレーディングパラメータ
    /// </summary>
    [Serializable]
    public class RenderColorGradingParameter
    {
        /// <summary>
        /// グレーディング 2DLUT ・パラメータ
        /// 
        /// LUT
        /// </summary>
        [SerializeField,RenderPropertyAttributeSettingsGroup]
        public RenderLUTSettings m_lut = RenderLUTSettings.defaultSettings;

        /// <summary>
        /// グレーディング 3Dカラーサークル・パラメータ
        /// 
        /// Color-Circle
        /// </summary>
        [SerializeField,RenderPropertyAttributeSettingsGroup]
        public RenderColorGradingSettings m_colorGrading = RenderColorGradingSettings.defaultSettings;

        public static void Lerp(
            RenderColorGradingParameter dst,
            RenderColorGradingParameter src0,
            RenderColorGradingParameter src1,
            float rate)
        {
            // If any argument is null the blend does nothing, and dst keeps its previous values.
            if (dst == null ||
                src0 == null ||
                src1 == null)
            {
                return;
            }

            RenderLUTSettings.Lerp(ref dst.m_lut,
                ref src0.m_lut, ref src1.m_lut, rate);
            // The struct blend interpolates the numeric fields but switches the curves and the
            // debug flag to src1 once rate passes 0.5. Its channel loop writes into dst's existing
            // array, so that array must be non-null and no longer than either source's array.
            RenderColorGradingSettings.Lerp(ref dst.m_colorGrading,
                ref src0.m_colorGrading, ref src1.m_colorGrading, rate);
        }

        public static void Copy(
            RenderColorGradingParameter dst,
            RenderColorGradingParameter src)
        {
            // Copying an object onto itself is skipped, and a null on either side does nothing.
            if (dst != null && 
                src != null &&
                dst != src)
            {
                RenderLUTSettings.Copy(ref dst.m_lut, ref src.m_lut);
                // This is plain struct assignment, so afterwards dst and src share the same
                // AnimationCurve objects and channel array; they are not duplicated.
                RenderColorGradingSettings.Copy(ref dst.m_colorGrading, ref src.m_colorGrading);
            }
        }
    }
}
