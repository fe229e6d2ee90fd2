/*
 * Groups post-effect settings. A container class creates its vignette and colour-grading parameter
 * objects in its constructor, and four standalone types hold the bloom, blur, depth-of-field and
 * raster-scroll settings. Each standalone type has an Initialize method that writes its starting
 * values. Field declarations and constructors do not set those values, so a new instance keeps
 * zero, false or null until Initialize is called. The Range attributes only limit Inspector
 * sliders; nothing here clamps values that code assigns.
 */
using System;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// ポストエフェクトパラメータ
    /// </summary>
    [Serializable]
    public class RenderPostEffectParameter
    {
        public RenderPostEffectParameter()
        {
            // Both members are created in the constructor, so code that reads them from a newly
            // constructed container does not get null.
            m_vignetteParameter = new RenderVignetteChromaticAberrationParameter();
            m_colorGradingParameter = new RenderColorGradingParameter();
        }

        //
        // Vignette と Chromatic Aberration
        // サークル用のパラメータ
        //
        public RenderVignetteChromaticAberrationParameter m_vignetteParameter;

        //
        // Color Grading
        //
        public RenderColorGradingParameter m_colorGradingParameter;
    }

    //
    // Unity標準ポストエフェクト・パラメータ
    //

    /// <summary>
    /// ポストエフェクト ブルーム
    /// </summary>
    [Serializable]
    public struct RenderPostEffectBloomParam
    {
        /// <summary>
        /// デシメーション係数
        /// </summary>
        [SerializeField,Range(0.0f, 2.0f)]
        public int m_downSampleCount;

        /// <summary>
        /// ぼかし領域
        /// </summary>
        [SerializeField,Range(0.0f, 10.0f)]
        public float m_blurSize;

        /// <summary>
        /// ぼかし反復回数
        /// </summary>
        [SerializeField,Range(1, 4)]
        public int m_blurIteration;

        /// <summary>
        /// 彩和度
        /// </summary>
        [SerializeField]
        public float m_saturateLevel;

        /// <summary>
        /// 明度計算のためのべき乗
        /// </summary>
        [SerializeField]
        public float m_luminancePow;

        /// <summary>
        /// 有効ならば true
        /// </summary>
        [SerializeField]
        public bool m_isEnable;

        public void Initialize()
        {
            // Two is the top of the Inspector range for this integer field, whose Range is written
            // with float bounds.
            m_downSampleCount = 2;
            m_blurSize = 0;
            m_blurIteration = 2;
            m_saturateLevel = 0;
            m_luminancePow = 2.0f;
            // Bloom starts enabled, while the blur settings below start disabled.
            m_isEnable = true;
        }
    }

    /// <summary>
    /// ポストエフェクト ぼかし
    /// </summary>
    [Serializable]
    public struct RenderPostEffectBlurParam
    {
        /// <summary>
        /// デシメーション係数
        /// </summary>
        [SerializeField,Range(0.0f, 2.0f)]
        public int m_downSampleCount;

        /// <summary>
        /// ぼかし半径・調整レート
        /// </summary>
        [SerializeField,Range(0.0f, 1.0f)]
        public float m_blurRate;

        /// <summary>
        /// ぼかし半径
        /// </summary>
        [SerializeField,Range(0.0f, 10.0f)]
        public float m_blurSize;

        /// <summary>
        /// ぼかし反復回数
        /// </summary>
        [SerializeField,Range(1, 4)]
        public int m_blurIteration;

        /// <summary>
        /// 処理の有効判定
        /// </summary>
        [SerializeField]
        public bool m_isEnable;

        public void Initialize()
        {
            // Blur starts with half of bloom's default downsample count, a radius rate of 0 and a
            // radius of 3.
            m_downSampleCount = 1;
            m_blurRate = 0.0f;
            m_blurSize = 3.0f;
            m_blurIteration = 1;
            // Blur stays off until something sets m_isEnable to true.
            m_isEnable = false;
        }
    }

    /// <summary>
    /// ポストエフェクト DOF
    /// 
    /// DepthOfField
    /// 被写界深度
    /// </summary>
    [Serializable]
    public class RenderPostEffectDOFParam
    {
        /// <summary>
        /// The empty constructor leaves every field at 0 or null. Initialize supplies the intended
        /// starting values, in particular a fore distance of 0.1 and a scale of 1.
        /// </summary>
        public RenderPostEffectDOFParam()
        {
        }
        
        /// <summary>
        /// 焦点位置領域
        /// </summary>
        [SerializeField]
        public float m_focalSize;

        /// <summary>
        /// 焦点手前を調整するためのレート
        /// </summary>
        [SerializeField,Range(0.0f, 1.0f)]
        public float m_focalForeRate;

        /// <summary>
        /// 焦点手前のソース
        /// </summary>
        [SerializeField]
        public float m_focalForeDistance;

        /// <summary>
        /// 焦点手前のソースのスケール
        /// </summary>
        [SerializeField]
        public float m_focalForeDistanceScale;

        /// <summary>
        /// 焦点固定位置
        /// </summary>
        [SerializeField]
        public float m_focalForePoint;

        /// <summary>
        ///  焦点手前のオブジェクト
        /// </summary>
        [SerializeField]
        public Transform m_focalForeObject;

        public void Initialize()
        {
            m_focalSize = 0.0f;
            m_focalForeRate = 0.0f;
            m_focalForeDistance = 0.1f;
            m_focalForeDistanceScale = 1.0f;
            m_focalForePoint = 0.0f;
            // No focus object is assigned by default.
            m_focalForeObject = null;
        }
    }

    // ラスタースクロール用

    /// <summary>
    /// ポストエフェクト ラスター
    /// </summary>
    [Serializable]
    public class RenderPostEffectRasterScrollParam
    {
        /// <summary>
        /// As with the DOF type, the constructor sets nothing, so all four values stay 0 until
        /// Initialize runs.
        /// </summary>
        public RenderPostEffectRasterScrollParam()
        {
        }
        
        /// <summary>
        /// オフセット
        /// </summary>
        [Range(0.0f, 1.0f),SerializeField]
        public float m_rate;
        
        /// <summary>
        /// 横帯影響幅
        /// </summary>
        [Range(0.0f,1.0f),SerializeField]
        public float m_width;

        /// <summary>
        /// 走査速度
        /// </summary>
        [Range(0.0f,5.0f),SerializeField]
        public float m_speed;

        /// <summary>
        /// 区間往復数
        /// </summary>
        [Range(1.0f,10.0f),SerializeField]
        public float m_roundTrip;

        public void Initialize()
        {
            // Each default lies inside its slider range: rate 1 is the top of 0..1, width 0.2 is
            // within 0..1, speed 0.2 is within 0..5, and round trip 3 is within 1..10.
            m_rate = 1.0f;
            m_width = 0.2f;
            m_speed = 0.2f;
            m_roundTrip = 3.0f;
        }
    }
}
