/*
 * Holds the global render settings that RenderGlobalParameter reads each frame: height fog, screen
 * overlay, shadows, reflection fade, rim and specular light, bloom, rain, distortion, and map
 * vertex animation. Mode picks, for a feature, between built-in defaults, this asset's values, or
 * a disabled or cleared state. The field initializers are the values an instance created at
 * runtime with CreateInstance carries.
 */
using UnityEngine;

namespace Garveto {
    /// <summary>グローバルパラメータ</summary>
    public class RenderGlobalParameterObject : ScriptableObject {
        /// <summary>短縮値</summary>
        public enum Mode {
            /// <summary>デフォルト</summary>
            Default = 0,
            /// <summary>書き込み</summary>
            Write,
            /// <summary>無視</summary>
            Ignore
        };

        /// <summary>スクリーンオーバーレイ系の演算子</summary>
        public enum ScreenOverlayKind {
            /// <summary>
            /// Also forced whenever m_screenOverlayTexture is null, whatever mode is stored.
            /// </summary>
            Off,
            Additive,
            ScreenBlend,
            Multiply,
        }
        /// <summary>影のバッファスケール</summary>
        public enum ShadowBufferScale {
            /// <summary>100%</summary>
            Scale100,
            /// <summary>75%</summary>
            Scale075,
            /// <summary>50%</summary>
            Scale050,
            /// <summary>25%</summary>
            Scale025,
        }
        /// <summary>影カリング</summary>
        public enum ShadowCulling {
            /// <summary>オン</summary>
            On,
            /// <summary>オフ</summary>
            Off,
        }
        /// <summary>ポストエフペクトカラーマスク反映レイヤー</summary>
        [EnumFlagsAttribute]
        public RenderPostColorMaskLayer m_postColorMaskLayer;
        /// <summary>非アニメーションするハイトフォグのブレンド比(0.0f / 1.0f)</summary>
        [Range(0.0f, 1.0f)]
        public float m_heightFogBaseRate;
        /// <summary>ハイトフォグのテクスチャ</summary>
        [SerializeField]
        public Texture2D m_heightFogBaseTexture;
        /// <summary>ハイトフォグカラー</summary>
        [SerializeField]
        public Color m_heightFogColor;
        /// <summary>スクリーンオーバーレイ系 表示モード</summary>
        [SerializeField]
        public ScreenOverlayKind m_screenOverlayMode;
        /// <summary>スクリーンオーバーレイ系 テクスチャ</summary>
        [SerializeField]
        public Texture2D m_screenOverlayTexture;
        /// <summary>リフレクション遠クリップ面補正オフセット(Tool用)</summary>
        [SerializeField]
        public float m_reflectionFarClipOffset;
        /// <summary>影のバッファスケール</summary>
        [SerializeField]
        public ShadowBufferScale m_shadowBufferScale;
        /// <summary>影カリング</summary>
        [SerializeField]
        public ShadowCulling m_shadowCulling;
        /// <summary>影カメラのサイズスケール</summary>
        [SerializeField]
        public float m_shadowCameraSizeScale;

        /// <summary>
        /// Copied to the character rim light only when m_rimLightMode is Write.
        /// </summary>
        [SerializeField]
        public RenderRimLightParam m_rimLightParam;

        /// <summary>
        /// Copied to the specular light only when m_specularLightMode is Write.
        /// </summary>
        [SerializeField]
        public RenderSpecularLightParam m_specularLightParam;

        /// <summary>
        /// Copied to the camera bloom only when m_bloomhMode is Write; Default uses Initialize's
        /// values, and Ignore disables bloom.
        /// </summary>
        [SerializeField]
        public RenderPostEffectBloomParam m_bloomParam;

        /// <summary>
        /// Passed by ref to the distant view every unpaused frame.
        /// </summary>
        [SerializeField]
        public RenderPostEffectRasterScrollParam m_rasterScrollParam;

        /// <summary>
        /// Range and point count must both be positive for the rain object to be built, which
        /// happens only in Awake. Later changes to speed, color and density are applied each frame.
        /// </summary>
        [SerializeField]
        public RenderRainParameter m_rainParam;

        /// <summary>
        /// Only m_rate is read, and it is sent as a shader float each frame.
        /// </summary>
        [SerializeField]
        public RenderDistortion3DParameter m_distortion3DParam;
        /// <summary>キャラマスク用のカラー</summary>
        [SerializeField]
        public Color m_characterMaskColor = Color.clear;
        /// <summary>マップテクスチャ有効化フラグ</summary>
        [SerializeField]
        public bool m_mapTextureEnable = true;
        /// <summary>ハイトフォグの非アニメーションオフセット</summary>
        [SerializeField]
        public Vector4 m_heightFogBaseOffsetUV = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
        /// <summary>ハイトフォグが描画されるYの距離</summary>
        [SerializeField]
        public float m_heightFogDensity = 0.5f;
        /// <summary>スクリーンオーバーレイ系 明度</summary>
        [SerializeField]
        public float m_screenOverlayIntensity = 1.0f;
        /// <summary>リフレクションのフェードスタートポジション</summary>
        [SerializeField]
        public float m_reflectionFadeStart = -1.0f;
        /// <summary>リフレクションのフェードエンドポジション</summary>
        [SerializeField]
        public float m_reflectionFadeEnd = -2.0f;
        /// <summary>影色</summary>
        [SerializeField]
        public Color m_shadowColor = Color.grey;
        /// <summary>影描画注視領域制限(Y範囲)</summary>
        [SerializeField]
        public float m_shadowBoundsYMin = float.MinValue;
        /// <summary>マップ用の頂点アニメーションレート(強さ)</summary>
        [SerializeField]
        public float m_mapVertexAnimationRate = 1.0f;
        /// <summary>マップ用の頂点アニメーション（風速）</summary>
        [SerializeField]
        public float m_mapVertexAnimationSpeed = 1.0f;
        /// <summary>ライトプローブのレート（投光）</summary>
        [SerializeField]
        public float m_lightProbesRate = 1.0f;

        /// <summary>
        /// With the Ignore default, the rim light gets Initialize's values with a clear color.
        /// </summary>
        [SerializeField]
        public RenderGlobalParameterObject.Mode m_rimLightMode = RenderGlobalParameterObject.Mode.Ignore;

        /// <summary>
        /// With the Ignore default, the specular light gets Initialize's values with a clear color.
        /// </summary>
        [SerializeField]
        public RenderGlobalParameterObject.Mode m_specularLightMode = RenderGlobalParameterObject.Mode.Ignore;

        /// <summary>
        /// With the Ignore default, bloom is written as disabled each frame.
        /// </summary>
        [SerializeField]
        public RenderGlobalParameterObject.Mode m_bloomhMode = RenderGlobalParameterObject.Mode.Ignore;
    }
}
