using System;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// 色のパラメータ
    /// </summary>
    [Serializable]
    public struct RenderColorGradingSettings
    {
        /// <summary>
        /// A property rather than a static field, so each read builds fresh curves and channel
        /// arrays; editing a copied curve or channel array in place does not edit this default.
        /// </summary>
        public static RenderColorGradingSettings defaultSettings
        {
            get
            {
                return new RenderColorGradingSettings()
                {
                    m_blend = 0.0f,
                    m_showDebug = false,
                    m_colorWheels = RenderColorWheelsSettings.defaultSettings,
                    m_basics = RenderBasicsSettings.defaultSettings,
                    m_channelMixer = RenderChannelMixerSettings.defaultSettings,
                    m_curves = RenderCurvesSettings.defaultSettings,
                };
            }
        }

        /// <summary>
        /// カラーグレーディング効力
        /// </summary>
        [Range(0.0f, 1.0f),Tooltip("Blending factor.")]
        public float m_blend;

        /// <summary>
        /// 3-way カラーホイール
        /// </summary>
        [RenderPropertyAttributeColorWheelGroup, Space]
        public RenderColorWheelsSettings m_colorWheels;

        //
        // ベーシックパラメータ
        // https://docs.unity3d.com/ja/2018.2/Manual/PostProcessing-ColorGrading.html
        //
        [Space,RenderPropertyAttributeIndentedGroup]
        public RenderBasicsSettings m_basics;

        //
        // チャンネルミキサー
        // https://docs.unity3d.com/ja/2018.2/Manual/PostProcessing-ColorGrading.html
        //
        [Space,RenderPropertyAttributeChannelMixer]
        public RenderChannelMixerSettings m_channelMixer;

        //
        // カーブ
        // https://docs.unity3d.com/ja/2018.2/Manual/PostProcessing-ColorGrading.html
        //
        [RenderPropertyAttributeIndentedGroup,Space]
        public RenderCurvesSettings m_curves;

        /// <summary>
        /// LUT へのカラースペースのレンダリング結果を画面左上に表示.
        /// 以下のシェーダーが登録されているマテリアルが対象.
        /// "Garveto/RenderSystem/PostEffect/LUT.shader"
        /// 
        /// Displays the generated LUT in the top left corner of the GameView.
        /// rendering results to color space for use LUT.
        /// Subject to materials registered the following shaders.
        /// 
        /// "Garveto / RenderSystem / PostEffect / LUT.shader"
        /// </summary>
        [Tooltip("Displays the generated LUT in the top left corner of the GameView.")]
        public bool m_showDebug;

        /// <summary>
        /// Blends every sub-setting by rate; dst may be the same struct as src0 or src1, since each
        /// field reads its sources before writing its own result.
        /// </summary>
        public static void Lerp(ref RenderColorGradingSettings dst,
            ref RenderColorGradingSettings src0,
            ref RenderColorGradingSettings src1,
            float rate)
        {
            // Mathf.Lerp clamps rate to 0..1, so rate outside that range gives src0 or src1
            // exactly rather than extrapolating.
            dst.m_blend = Mathf.Lerp(src0.m_blend, src1.m_blend, rate);

            RenderColorWheelsSettings.Lerp(ref dst.m_colorWheels,
                ref src0.m_colorWheels, ref src1.m_colorWheels, rate);

            RenderBasicsSettings.Lerp(ref dst.m_basics,
                ref src0.m_basics, ref src1.m_basics, rate);

            RenderChannelMixerSettings.Lerp(ref dst.m_channelMixer,
                ref src0.m_channelMixer, ref src1.m_channelMixer, rate);

            RenderCurvesSettings.Lerp(ref dst.m_curves,
                ref src0.m_curves, ref src1.m_curves, rate);

            // A bool cannot be blended, so it switches at the midpoint: rate 0.5 still keeps src0,
            // anything above takes src1.
            dst.m_showDebug = rate <= 0.5f ? src0.m_showDebug : src1.m_showDebug;
        }

        public static void Copy(ref RenderColorGradingSettings dst,
            ref RenderColorGradingSettings src)
        {
            // Struct assignment copies value fields, but the curve objects and the channel-mixer
            // array stay shared between dst and src.
            dst = src;
        }
    }

    /// <summary>
    /// 3-wayホイールカラーパラメータ
    /// </summary>
    [Serializable]
    public struct RenderColorWheelsSettings
    {
        /// <summary>
        /// A property rather than a static field, so each read builds a fresh struct and callers
        /// cannot alter a shared default.
        /// </summary>
        public static RenderColorWheelsSettings defaultSettings
        {
            get
            {
                // White on all three wheels is the neutral setting that leaves colors unchanged.
                return new RenderColorWheelsSettings()
                {
                    m_shadows = Color.white,
                    m_midtones = Color.white,
                    m_highlights = Color.white,
                };
            }
        }

        /// <summary>
        /// 陰
        /// </summary>
        [ColorUsage(false)]
        public Color m_shadows;

        /// <summary>
        /// 中間
        /// </summary>
        [ColorUsage(false)]
        public Color m_midtones;

        /// <summary>
        /// 光
        /// </summary>
        [ColorUsage(false)]
        public Color m_highlights;

        /// <summary>
        /// 補間
        /// </summary>
        /// <param name="dst">補間結果</param>
        /// <param name="src0">補間項０</param>
        /// <param name="src1">補間項１</param>
        /// <param name="rate">補間係数</param>
        public static void Lerp(ref RenderColorWheelsSettings dst,
            ref RenderColorWheelsSettings src0,
            ref RenderColorWheelsSettings src1,
            float rate)
        {
            // Color.Lerp clamps rate to 0..1, matching the scalar blends elsewhere.
            dst.m_shadows = Color.Lerp(src0.m_shadows, src1.m_shadows, rate);
            dst.m_midtones = Color.Lerp(src0.m_midtones, src1.m_midtones, rate);
            dst.m_highlights = Color.Lerp(src0.m_highlights, src1.m_highlights, rate);
        }
    }

    /// <summary>
    /// ベーシックパラメータ
    /// </summary>
    [Serializable]
    public struct RenderBasicsSettings
    {
        /// <summary>
        /// Neutral values: the multiplicative terms (contrast, saturation, value, gain, gamma) are
        /// 1 and the additive shifts are 0.
        /// </summary>
        public static RenderBasicsSettings defaultSettings
        {
            get
            {
                return new RenderBasicsSettings()
                {
                    m_temperatureShift = 0.0f,
                    m_tint = 0.0f,
                    m_contrast = 1.0f,
                    m_hue = 0.0f,
                    m_saturation = 1.0f,
                    m_value = 1.0f,
                    m_vibrance = 0.0f,
                    m_gain = 1.0f,
                    m_gamma = 1.0f,
                };
            }
        }

        /// <summary>
        /// Adjusts the intensity of the amber to blue colors.
        /// </summary>
        [Range(-2.0f, 2.0f), Tooltip("Sets the white balance to a custom color temperature.")]
        public float m_temperatureShift;

        /// <summary>
        /// Adjusts the intensity of the green to magenta colors.
        /// </summary>
        [Range(-2.0f, 2.0f), Tooltip("Sets the white balance to compensate for a green or magenta tint.")]
        public float m_tint;

        /// <summary>
        /// Shifts the hue of all colors.
        /// 
        /// 色相を調整
        /// </summary>
        [Range(-0.5f, 0.5f), Tooltip("Shift the hue of all colors."), Space]
        public float m_hue;

        /// <summary>
        /// Pushes the intensity of all colors.
        /// 
        /// 彩度を調整
        /// </summary>
        [Range(0.0f, 2.0f), Tooltip("Pushes the intensity of all colors.")]
        public float m_saturation;

        /// <summary>
        /// Adjusts the saturation so that clipping is minimized as colors approach full saturation.
        /// 
        /// 鮮やかさを調整
        /// </summary>
        [Range(-1.0f, 1.0f), Tooltip("Adjusts the saturation so that clipping is minimized as colors approach full saturation.")]
        public float m_vibrance;

        /// <summary>
        /// Brightens or darkens all colors.
        /// 
        /// 明度を調整
        /// </summary>
        [Range(0.0f, 10.0f), Tooltip("Brightens or darkens all colors.")]
        public float m_value;

        /// <summary>
        /// Expands or shrinks the overall range of tonal values.
        /// 
        /// コントラスト
        /// </summary>
        [Range(0.0f, 2.0f), Tooltip("Expands or shrinks the overall range of tonal values."), Space]
        public float m_contrast;

        //
        // カーブリフトゲインを参考
        // https://docs.unity3d.com/ja/2018.2/Manual/PostProcessing-ColorGrading.html
        //

        /// <summary>
        /// Contrast gain curve. Controls the steepness of the curve.
        /// 
        /// ゲイン
        /// </summary>
        [Range(0.01f, 5.0f), Tooltip("Contrast gain curve. Controls the steepness of the curve.")]
        public float m_gain;

        /// <summary>
        /// Applies a pow function to the source.
        /// 
        /// ガンマ
        /// </summary>
        [Range(0.01f, 5.0f), Tooltip("Applies a pow function to the source.")]
        public float m_gamma;

        /// <summary>
        /// 補間
        /// </summary>
        /// <param name="dst">補間結果</param>
        /// <param name="src0">補間項０</param>
        /// <param name="src1">補間項１</param>
        /// <param name="rate">補間係数</param>
        public static void Lerp(ref RenderBasicsSettings dst,
            ref RenderBasicsSettings src0,
            ref RenderBasicsSettings src1,
            float rate)
        {
            // Each field is a straight linear blend; values stay inside the inspector Range only
            // if both sources do, since Range is enforced only by the inspector.
            dst.m_temperatureShift = Mathf.Lerp(src0.m_temperatureShift, src1.m_temperatureShift, rate);
            dst.m_tint = Mathf.Lerp(src0.m_tint, src1.m_tint, rate);
            dst.m_hue = Mathf.Lerp(src0.m_hue, src1.m_hue, rate);
            dst.m_saturation = Mathf.Lerp(src0.m_saturation, src1.m_saturation, rate);
            dst.m_vibrance = Mathf.Lerp(src0.m_vibrance, src1.m_vibrance, rate);
            dst.m_value = Mathf.Lerp(src0.m_value, src1.m_value, rate);
            dst.m_contrast = Mathf.Lerp(src0.m_contrast, src1.m_contrast, rate);
            dst.m_gain = Mathf.Lerp(src0.m_gain, src1.m_gain, rate);
            dst.m_gamma = Mathf.Lerp(src0.m_gamma, src1.m_gamma, rate);
        }
    }

    /// <summary>
    /// チャンネルミキサー・パラメータ
    /// 
    /// モニタの設定色を直接いじるパラメータ
    /// </summary>
    [Serializable]
    public struct RenderChannelMixerSettings
    {
        /// <summary>
        /// A fresh identity matrix each read: row 0 takes only red, row 1 only green, row 2 only
        /// blue.
        /// </summary>
        public static RenderChannelMixerSettings defaultSettings
        {
            get
            {
                return new RenderChannelMixerSettings()
                {
                    m_currentChannel = 0,
                    m_channels = new Vector3[]
                    {
                        new Vector3(1.0f, 0.0f, 0.0f), 
                        new Vector3(0.0f, 1.0f, 0.0f), 
                        new Vector3(0.0f, 0.0f, 1.0f), 
                    }
                };
            }
        }

        /// <summary>
        /// 現在のチャンネル
        /// </summary>
        public int m_currentChannel;

        /// <summary>
        /// 各チャンネル
        /// </summary>
        public Vector3[] m_channels;

        public static void Lerp(ref RenderChannelMixerSettings dst,
            ref RenderChannelMixerSettings src0,
            ref RenderChannelMixerSettings src1,
            float rate)
        {
            // The cast truncates toward zero, so blending channel 0 to 2 gives 0 until rate
            // reaches 0.5, then 1, and 2 only at rate 1.
            dst.m_currentChannel = (int)Mathf.Lerp(src0.m_currentChannel, src1.m_currentChannel, rate);

            // Loops over dst's length and indexes both sources with it, so src0 and src1 need at
            // least as many channels as dst or this throws IndexOutOfRangeException; a null dst
            // array throws NullReferenceException.
            for (int i = 0; i < dst.m_channels.Length; ++i)
            {
                // Writes into dst's existing array, so if dst shares that array with a source or
                // the default, those change as well.
                dst.m_channels[i] = Vector3.Lerp(src0.m_channels[i], src1.m_channels[i], rate);
            }
        }
    }

    /// <summary>
    /// カーブパラメータ
    /// </summary>
    [Serializable]
    public struct RenderCurvesSettings
    {
        /// <summary>
        /// Each curve gets its own defaultCurve instance, so editing one channel's curve does not
        /// change the others.
        /// </summary>
        public static RenderCurvesSettings defaultSettings
        {
            get
            {
                return new RenderCurvesSettings()
                {
                    m_master = defaultCurve,
                    m_red = defaultCurve,
                    m_green = defaultCurve,
                    m_blue = defaultCurve,
                };
            }
        }

        /// <summary>
        /// Identity curve from (0,0) to (1,1) with slope 1 at both ends, so output equals input; a
        /// new instance is built on every read.
        /// </summary>
        public static AnimationCurve defaultCurve
        {
            get
            {
                return new AnimationCurve(
                    new Keyframe(0f, 0f, 1f, 1f),
                    new Keyframe(1f, 1f, 1f, 1f)
                );
            }
        }
        
        /// <summary>
        /// The attribute colors are only for the inspector curve display; white for master, red,
        /// green and cyan for the channels.
        /// </summary>
        [RenderPropertyAttributeCurve]
        public AnimationCurve m_master;

        [RenderPropertyAttributeCurve(1.0f, 0.0f, 0.0f, 1.0f)]
        public AnimationCurve m_red;

        [RenderPropertyAttributeCurve(0.0f, 1.0f, 0.0f, 1.0f)]
        public AnimationCurve m_green;

        [RenderPropertyAttributeCurve(0.0f, 1.0f, 1.0f, 1.0f)]
        public AnimationCurve m_blue;

        /// <summary>
        /// Curves are not blended key by key; the whole curve object switches at rate 0.5 and dst
        /// then shares it with the source chosen.
        /// </summary>
        public static void Lerp(ref RenderCurvesSettings dst,
            ref RenderCurvesSettings src0,
            ref RenderCurvesSettings src1,
            float rate)
        {
            dst.m_master = rate <= 0.5f ? src0.m_master : src1.m_master;
            dst.m_red = rate <= 0.5f ? src0.m_red : src1.m_red;
            dst.m_green = rate <= 0.5f ? src0.m_green : src1.m_green;
            dst.m_blue = rate <= 0.5f ? src0.m_blue : src1.m_blue;
        }
    }
}
