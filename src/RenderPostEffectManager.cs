/*
 * Holds the on/off switches for individual post effects, drives the global screen-overlay mode,
 * and defines interpolation helpers for chromatic aberration, vignette and LUT settings.
 * UpdateScreenOverlay records the requested overlay kind and texture, while isScreenOverlay
 * decides whether that request is applied or held back. Both end in UpdateScreenOverlayInner,
 * which toggles the GLOBAL_SO_MODE shader keywords and passes the texture to
 * RenderParameterManager. SetDefault turns every effect on and resets the overlay to the -1 kind,
 * which clears all overlay keywords.
 */
namespace Garveto
{
    /// <summary>
    /// ポストエフェクトパラメータマネージャー
    /// </summary>
    [System.Serializable]
    public class RenderPostEffectManager
    {
        /// <summary>
        /// Per-effect switches, serialized for the inspector; SetDefault sets all of them back to
        /// true.
        /// </summary>
        [UnityEngine.SerializeField]
        public bool m_isFeedbackBlur;
        [UnityEngine.SerializeField]
        public bool m_isBloom;
        [UnityEngine.SerializeField]
        public bool m_isVignetteBlur;
        [UnityEngine.SerializeField]
        public bool m_isChromaticAberration;
        [UnityEngine.SerializeField]
        public bool m_isLUT;
        [UnityEngine.SerializeField]
        public bool m_isColorGrading;

        /// <summary>
        /// オーバーレイテクスチャ
        /// </summary>
        [System.NonSerialized]
        private UnityEngine.Texture m_screenOverlayTexture;
        /// <summary>
        /// オーバーレイテクスチャの利用を切り替える
        /// </summary>
        [UnityEngine.SerializeField]
        private bool m_isScreenOverlay;
        /// <summary>
        /// Changing the flag reapplies at once: turning it off applies the Off kind, turning it on
        /// reapplies the stored kind and texture; assigning the current value does nothing.
        /// </summary>
        public bool isScreenOverlay
        {
            get { return m_isScreenOverlay; }
            set
            {
                if ( m_isScreenOverlay != value ) {
                    m_isScreenOverlay = value;
                    // アクティブの切り変わりで再設定
                    UpdateScreenOverlayInner( !m_isScreenOverlay ? RenderGlobalParameterObject.ScreenOverlayKind.Off : m_screenOverlayKind, m_screenOverlayTexture );
                }
            }
        }

        /// <summary>
        /// オーバーレイテクスチャの利用方法
        /// </summary>
        [System.NonSerialized]
        private RenderGlobalParameterObject.ScreenOverlayKind m_screenOverlayKind    = ( RenderGlobalParameterObject.ScreenOverlayKind )( -1 );

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            SetDefault();
        }

        /// <summary>
        /// デフォルト設定（リセット）
        /// </summary>
        public void SetDefault()
        {
            m_isScreenOverlay = true;
            m_isFeedbackBlur = true;
            m_isBloom = true;
            m_isVignetteBlur = true;
            m_isChromaticAberration = true;
            m_isLUT = true;
            m_isColorGrading = true;

            // The -1 kind matches no named case and reaches the default branch in
            // UpdateScreenOverlayInner, disabling every overlay keyword.
            m_screenOverlayKind = ( RenderGlobalParameterObject.ScreenOverlayKind )( -1 );
            m_screenOverlayTexture = null;
            UpdateScreenOverlayInner( m_screenOverlayKind, null );
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {

        }

        private void UpdateScreenOverlayInner( RenderGlobalParameterObject.ScreenOverlayKind kind, UnityEngine.Texture overlayTexture )
        {
            // Each named case enables one mode keyword and disables the other three; any other
            // kind, including Off and -1, disables all four. No case here enables
            // GLOBAL_SO_MODE_OVERLAY.
            switch ( kind ) {
                case RenderGlobalParameterObject.ScreenOverlayKind.Additive: {
                    UnityEngine.Shader.EnableKeyword( "GLOBAL_SO_MODE_ADDITIVE" );
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_SCREEN_BLEND" );
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_MULTIPLY" );
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_OVERLAY" );
                }
                    break;

                case RenderGlobalParameterObject.ScreenOverlayKind.ScreenBlend: {
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_ADDITIVE" );
                    UnityEngine.Shader.EnableKeyword( "GLOBAL_SO_MODE_SCREEN_BLEND" );
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_MULTIPLY" );
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_OVERLAY" );
                }
                    break;

                case RenderGlobalParameterObject.ScreenOverlayKind.Multiply: {
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_ADDITIVE" );
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_SCREEN_BLEND" );
                    UnityEngine.Shader.EnableKeyword( "GLOBAL_SO_MODE_MULTIPLY" );
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_OVERLAY" );
                }
                    break;

                default: {
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_ADDITIVE" );
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_SCREEN_BLEND" );
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_MULTIPLY" );
                    UnityEngine.Shader.DisableKeyword( "GLOBAL_SO_MODE_OVERLAY" );
                }
                    break;
            }

            RenderParameterManager parameter_manager = RenderManager.ParameterManager;
            if ( parameter_manager != null ) {
                // A null texture leaves the global overlay texture as it was, yet
                // m_screenOverlayTexture is still set to null below.
                if ( overlayTexture != null ) {
                    parameter_manager.SetParameterTexture( RenderParameterManager.ID._gScreenOverlayTexture, overlayTexture );
                }
            }
            m_screenOverlayTexture = overlayTexture;
        }

        /// <summary>
        /// オーバーレイを更新する
        /// </summary>
        public void UpdateScreenOverlay( RenderGlobalParameterObject.ScreenOverlayKind kind, UnityEngine.Texture overlayTexture )
        {
            // While the overlay is off, requests are only saved and applied when it is turned on.
            if ( !m_isScreenOverlay ) {
                m_screenOverlayKind = kind;
                m_screenOverlayTexture = overlayTexture;
                return;
            }

            // A change of kind or of texture reapplies.
            if ( m_screenOverlayKind != kind || m_screenOverlayTexture != overlayTexture ) {
                m_screenOverlayKind = kind;
                // Only the kind is stored here; UpdateScreenOverlayInner stores the texture
                // itself.
                UpdateScreenOverlayInner( m_screenOverlayKind, overlayTexture );
            }
        }
    }

    /// <summary>
    /// ポストエフェクトChromaticAberrationパラメータ
    /// </summary>
    [System.Serializable]
    public class RenderChromaticAberration
    {
        [UnityEngine.SerializeField]
        public float m_chromaticAberration = 0.2f;

        /// <summary>
        /// 補間処理
        /// </summary>
        public static void Lerp( RenderChromaticAberration dst, RenderChromaticAberration src0, RenderChromaticAberration src1, float rate )
        {
            // Mathf.Lerp clamps rate to 0..1, so values 0.2 and 0.6 at rate 0.5 give 0.4, and rate
            // 1.5 gives src1's value.
            dst.m_chromaticAberration = UnityEngine.Mathf.Lerp( src0.m_chromaticAberration, src1.m_chromaticAberration, rate );
        }
    }

    /// <summary>
    /// ポストエフェクトVignetteパラメータ
    /// </summary>
    [System.Serializable]
    public class RenderVignetteChromaticAberrationParameter
    {
        [UnityEngine.SerializeField, UnityEngine.Range( 0.0f, 1.0f )]
        public float m_blur;
        [UnityEngine.SerializeField]
        public UnityEngine.Texture m_blurMask;
        [UnityEngine.SerializeField]
        public float m_blurSpread = 0.75f;
        [UnityEngine.SerializeField]
        public float m_chromaticAberration = 0.2f;

        /// <summary>
        /// 補間処理
        /// </summary>
        public static void Lerp( ref RenderVignetteChromaticAberrationParameter dst, RenderVignetteChromaticAberrationParameter src0, RenderVignetteChromaticAberrationParameter src1, float rate )
        {
            // dst is passed by ref but is a class, so these assignments write into the object dst
            // refers to.
            dst.m_blur = UnityEngine.Mathf.Lerp( src0.m_blur, src1.m_blur, rate );
            dst.m_blurSpread = UnityEngine.Mathf.Lerp( src0.m_blurSpread, src1.m_blurSpread, rate );
            // Textures are not blended, so the mask switches: a rate up to and including 0.5 keeps
            // src0's mask, above it src1's.
            dst.m_blurMask = ( rate <= 0.5f ) ? src0.m_blurMask : src1.m_blurMask;
            dst.m_chromaticAberration = UnityEngine.Mathf.Lerp( src0.m_chromaticAberration, src1.m_chromaticAberration, rate );
        }

        /// <summary>
        /// コピー
        /// </summary>
        public static void Copy( RenderVignetteChromaticAberrationParameter dst, RenderVignetteChromaticAberrationParameter src )
        {
            // Null arguments or copying an object onto itself return without change.
            if ( dst == null || src == null || dst == src ) {
                return;
            }

            dst.m_blur = src.m_blur;
            dst.m_blurSpread = src.m_blurSpread;
            dst.m_blurMask = src.m_blurMask;
            dst.m_chromaticAberration = src.m_chromaticAberration;
        }
    }

    /// <summary>
    /// LUT設定
    /// </summary>
    [System.Serializable]
    public struct RenderLUTSettings
    {
        /// <summary>
        /// Each access builds a new value with no textures and both blend factors at 0.
        /// </summary>
        public static RenderLUTSettings defaultSettings => new RenderLUTSettings
        {
            m_texture1 = null,
            m_texture2 = null,
            m_lutBlend = 0f,
            m_texBlend = 0f
        };

        [UnityEngine.Tooltip( "Custom lookup texture (strip format, e.g. 256x16)." )]
        public UnityEngine.Texture m_texture1;
        [UnityEngine.Tooltip( "Custom lookup texture (strip format, e.g. 256x16)." )]
        public UnityEngine.Texture m_texture2;
        [UnityEngine.Tooltip( "LUT Blending factor." )]
        [UnityEngine.Range( 0.0f, 1.0f )]
        public float m_lutBlend;
        [UnityEngine.Tooltip( "LUT Texture Blending factor." )]
        [UnityEngine.Range( 0.0f, 1.0f )]
        public float m_texBlend;

        /// <summary>
        /// 補間処理
        /// </summary>
        public static void Lerp( ref RenderLUTSettings dst, ref RenderLUTSettings src0, ref RenderLUTSettings src1, float rate )
        {
            // Textures switch at rate 0.5 like the vignette mask while the blend factors
            // interpolate, so at rate 0.5 the textures come from src0 and the factors sit halfway.
            dst.m_texture1 = ( rate <= 0.5f ) ? src0.m_texture1 : src1.m_texture1;
            dst.m_texture2 = ( rate <= 0.5f ) ? src0.m_texture2 : src1.m_texture2;
            dst.m_lutBlend = UnityEngine.Mathf.Lerp( src0.m_lutBlend, src1.m_lutBlend, rate );
            dst.m_texBlend = UnityEngine.Mathf.Lerp( src0.m_texBlend, src1.m_texBlend, rate );
        }

        /// <summary>
        /// コピー
        /// </summary>
        public static void Copy( ref RenderLUTSettings dst, ref RenderLUTSettings src )
        {
            // Struct assignment copies every field; the texture fields then refer to the same
            // texture objects as src.
            dst = src;
        }
    }
}
