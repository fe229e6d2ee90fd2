/*
 * Maps each name in the ID enum to a Unity shader property ID and sets global shader values
 * through those IDs. Initialize must run first: it builds the ID table from the enum names and
 * creates a small black placeholder texture, and until then every SetParameter call returns
 * without effect. SetDefault then pushes neutral values for character, map, fog, time, post-effect
 * and distortion globals, with SetMapTextureDefault pointing the map texture at the placeholder.
 * Other classes, such as RenderPostEffectManager, reach it through RenderManager.ParameterManager.
 */
namespace Garveto
{
    /// <summary>
    /// レンダリングパラメータマネージャー
    /// </summary>
    public class RenderParameterManager
    {
        /// <summary>
        /// シェーダーグローバルプロパティID
        /// </summary>
        public enum ID : int
        {
            /// <summary>
            /// ターゲットとなる（grab）テクスチャ
            /// </summary>
            _gGrab3dTexture,
            /// <summary>
            /// キャラクターシェーダー：リム向き
            /// </summary>
            _gCharacterRimVector,
            /// <summary>
            /// キャラクターシェーダー：リム設定
            /// </summary>
            _gCharacterRimColor,
            /// <summary>
            /// キャラクターシェーダー：リム設定
            /// </summary>
            _gCharacterRimPower,
            /// <summary>
            /// キャラクターシェーダー：スペキュラ向き
            /// </summary>
            _gSpecularLightVector,
            /// <summary>
            /// キャラクターシェーダー：スペキュラ設定
            /// </summary>
            _gSpecularLightColor,
            /// <summary>
            /// キャラクターシェーダー：カラーマスク
            /// </summary>
            _gCharacterMaskColor,
            /// <summary>
            /// キャラクターシェーダー：透過に利用した際のテクスチャ
            /// </summary>
            _gCharacterTransparentTexture,
            /// <summary>
            /// スノーグランドシェーダー：範囲
            /// </summary>
            _gSnowGroundBounds,
            /// <summary>
            /// スノーグランドシェーダー：高さ
            /// </summary>
            _gSnowGroundHeight,
            /// <summary>
            /// 水面屈折シェーダー テクスチャ
            /// </summary>
            _gRefractTexture,
            /// <summary>
            /// マップテクスチャ
            /// </summary>
            _gMapTexture,
            /// <summary>
            /// マップ頂点アニメーションテクスチャ
            /// </summary>
            _gMapVertexAnimationTexture,
            /// <summary>
            /// マップ頂点アニメーションの現在の再生レート
            /// </summary>
            _gMapVertexAnimationVectorRate,
            /// <summary>
            /// フォグ設定
            /// </summary>
            _gFogParameter,
            /// <summary>
            /// フォグ色設定
            /// </summary>
            _gFogColor,
            /// <summary>
            /// ハイトフォグ ベース
            /// </summary>
            _gHeightFogBaseRate,
            /// <summary>
            /// ハイトフォグ ベーステクスチャ
            /// </summary>
            _gHeightFogBaseTexture,
            /// <summary>
            /// ハイトフォグ ベーステクスチャのUVオフセット
            /// </summary>
            _gHeightFogBaseOffsetUV,
            /// <summary>
            /// ハイトフォグ色
            /// </summary>
            _gHeightFogColor,
            /// <summary>
            /// ハイトフォグ 密度
            /// </summary>
            _gHeightFogDensity,
            /// <summary>
            /// 画面合成テクスチャ向けのパラメータ
            /// </summary>
            _gScreenOverlayParam,
            /// <summary>
            /// 画面合成テクスチャ
            /// </summary>
            _gScreenOverlayTexture,
            /// <summary>
            /// 反射テクスチャ
            /// </summary>
            _gReflectionTexture,
            /// <summary>
            /// 反射平面
            /// </summary>
            _gReflectionPlane,
            /// <summary>
            /// 反射マップのフェード開始位置
            /// </summary>
            _gReflectionFadeStart,
            /// <summary>
            /// 反射マップのフェード
            /// </summary>
            _gReflectionFadeLength,
            /// <summary>
            /// 座標
            /// </summary>
            _gEffectLightPosition,
            /// <summary>
            /// 色
            /// </summary>
            _gEffectLightColor,
            /// <summary>
            /// シャドウテクスチャ
            /// </summary>
            _gShadowMapTexture,
            /// <summary>
            /// シャドウテクスチャ座標変換計算用の行列
            /// </summary>
            _gShadowMapMatrix,
            /// <summary>
            /// シャドウテクスチャの色
            /// </summary>
            _gShadowMapColor,
            /// <summary>
            /// ライトプローブ率
            /// </summary>
            _gLightProbesRate,
            /// <summary> 
            /// 時間
            /// </summary>
            _gTime,
            /// <summary>
            /// lerp制御用
            /// </summary>
            _gLerp,
            /// <summary> 
            /// sin(time)
            /// </summary>
            _gSinTime,
            /// <summary>
            /// cos(time)
            /// </summary>
            _gCosTime,
            /// <summary>
            /// ランダム
            /// </summary>
            _gRandom,
            /// <summary>
            /// パーティクルの被写界深度作成用の距離
            /// </summary>
            _gParticleDofLength,
            /// <summary>
            /// ポストエフェクトの色補正（ガンマ）
            /// </summary>
            _gPostCcGamma,
            /// <summary>
            /// ポストエフェクトの色補正（マトリクス）
            /// </summary>
            _gPostCcMatrix,
            /// <summary>
            /// グレアの閾値
            /// </summary>
            _gGlareThreshold,
            /// <summary>
            /// グレアの明るさ
            /// </summary>
            _gGlareIntensity,
            /// <summary>
            /// 歪みに使用する3Dテクスチャ
            /// </summary>
            _gDistortion3DTexture,
            /// <summary>
            /// 歪みに使用する3Dテクスチャのスケール
            /// </summary>
            _gDistortion3DTextureRate,
        }

        /// <summary>
        /// シェーダーグローバルプロパティID
        /// </summary>
        [System.NonSerialized]
        private int[] m_propertyIDs;

        /// <summary>
        /// AAを強制無効化するフラグ
        /// </summary>
        [System.NonSerialized]
        private bool m_isAADisableFlag;
        /// <summary>
        /// Plain read and write access to m_isAADisableFlag; this class only stores the value and
        /// applies nothing itself.
        /// </summary>
        public bool isAADisableFlag
        {
            get { return m_isAADisableFlag; }
            set { m_isAADisableFlag = value; }
        }

        /// <summary>
        /// 代替テクスチャ
        /// </summary>
        [System.NonSerialized]
        private UnityEngine.Texture2D m_emptyTexture;

        /// <summary>
        /// パラメータ設定
        /// </summary>
        public void SetParameterFloat( ID id, float param )
        {
            // Before Initialize the ID table is null and the call is ignored; the same guard opens
            // every SetParameter method.
            if ( m_propertyIDs == null ) {
                return;
            }

            // The enum value indexes the table Initialize built, so the property set is the global
            // whose name equals the enum member's name.
            int tag = m_propertyIDs[( int )id];
            UnityEngine.Shader.SetGlobalFloat( tag, param );
        }

        /// <summary>
        /// パラメータ設定
        /// </summary>
        public void SetParameterColor( ID id, UnityEngine.Color param )
        {
            if ( m_propertyIDs == null ) {
                return;
            }

            int tag = m_propertyIDs[( int )id];
            UnityEngine.Shader.SetGlobalColor( tag, param );
        }

        /// <summary>
        /// パラメータ設定
        /// </summary>
        public void SetParameterVector3( ID id, UnityEngine.Vector3 param )
        {
            if ( m_propertyIDs == null ) {
                return;
            }

            int tag = m_propertyIDs[( int )id];
            // Shader globals are set as four-component vectors, so the Vector3 is widened with w =
            // 0; for example (1, 2, 3) becomes (1, 2, 3, 0).
            UnityEngine.Vector4 vector4;
            vector4.x = param.x;
            vector4.y = param.y;
            vector4.z = param.z;
            vector4.w = 0.0f;
            UnityEngine.Shader.SetGlobalVector( tag, vector4 );
        }

        /// <summary>
        /// パラメータ設定
        /// </summary>
        public void SetParameterVector4( ID id, UnityEngine.Vector4 param )
        {
            if ( m_propertyIDs == null ) {
                return;
            }

            int tag = m_propertyIDs[( int )id];
            UnityEngine.Shader.SetGlobalVector( tag, param );
        }

        /// <summary>
        /// パラメータ設定
        /// </summary>
        public void SetParameterMatrix( ID id, UnityEngine.Matrix4x4 param )
        {
            if ( m_propertyIDs == null ) {
                return;
            }

            int tag = m_propertyIDs[( int )id];
            UnityEngine.Shader.SetGlobalMatrix( tag, param );
        }

        /// <summary>
        /// パラメータ設定
        /// </summary>
        public void SetParameterTexture( ID id, UnityEngine.Texture param )
        {
            if ( m_propertyIDs == null ) {
                return;
            }

            int tag = m_propertyIDs[( int )id];
            UnityEngine.Shader.SetGlobalTexture( tag, param );
        }

        /// <summary>
        /// マップテクスチャのクリア
        /// </summary>
        public void SetMapTextureDefault()
        {
            // The placeholder is null until Initialize runs, but before that SetParameterTexture
            // returns early, so nothing is bound.
            SetParameterTexture( ID._gMapTexture, m_emptyTexture );
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // Names are looked up by the values 0 to count - 1, which relies on the members
            // keeping the default consecutive numbering. A member's name is the exact global
            // property name shaders must declare, so renaming one changes which shader property it
            // drives.
            int name_length = System.Enum.GetNames( typeof( RenderParameterManager.ID ) ).Length;
            m_propertyIDs = new int[name_length];
            if ( m_propertyIDs != null ) {
                for ( int i = 0; i < name_length; ++i ) {
                    m_propertyIDs[i] = UnityEngine.Shader.PropertyToID( System.Enum.GetName( typeof( RenderParameterManager.ID ), i ) );
                }
            }

            // The placeholder uses RGBA4444 when the device supports it and RGBA32 otherwise.
            UnityEngine.TextureFormat format = UnityEngine.TextureFormat.RGBA32;
            if ( UnityEngine.SystemInfo.SupportsTextureFormat( UnityEngine.TextureFormat.RGBA4444 ) ) {
                format = UnityEngine.TextureFormat.RGBA4444;
            }
            // A 4x4 texture without mipmaps, filled pixel by pixel with opaque black and uploaded
            // with Apply so the GPU copy holds those pixels.
            m_emptyTexture = new UnityEngine.Texture2D( 4, 4, format, false );
            if ( m_emptyTexture != null ) {
                UnityEngine.Color color = new UnityEngine.Color( 0.0f, 0.0f, 0.0f, 1.0f );
                for ( int y = 0; y < m_emptyTexture.height; ++y ) {
                    for ( int x = 0; x < m_emptyTexture.width; ++x ) {
                        m_emptyTexture.SetPixel( x, y, color );
                    }
                }

                m_emptyTexture.Apply();
            }
        }

        /// <summary>
        ///デフォルト設定（リセット）
        /// </summary>
        public void SetDefault()
        {
            // Normalizing (0, -1, 0, 1) as a four-component vector divides by the square root of
            // 2, giving about (0, -0.707, 0, 0.707); this is the default rim and specular
            // direction.
            UnityEngine.Vector4 n = new UnityEngine.Vector4( 0.0f, -1.0f, 0.0f, 1.0f );
            n.Normalize();

            SetParameterVector4( ID._gCharacterRimVector, n );
            // Color.clear is all zeros, alpha included, so rim, specular and mask colors default
            // to none.
            SetParameterColor( ID._gCharacterRimColor, UnityEngine.Color.clear );
            SetParameterFloat( ID._gCharacterRimPower, 1.0f );

            SetParameterVector4( ID._gSpecularLightVector, n );
            SetParameterColor( ID._gSpecularLightColor, UnityEngine.Color.clear );
            SetParameterColor( ID._gCharacterMaskColor, UnityEngine.Color.clear );

            // Only the globals listed here are reset; the rest, such as the shadow, reflection and
            // height fog entries, keep whatever was last set.
            SetMapTextureDefault();
            SetParameterVector4( ID._gSnowGroundBounds, UnityEngine.Vector4.zero );
            SetParameterVector4( ID._gSnowGroundHeight, UnityEngine.Vector4.zero );

            SetParameterVector4( ID._gFogParameter, UnityEngine.Vector4.zero );
            SetParameterColor( ID._gFogColor, UnityEngine.Color.clear );

            SetParameterVector4( ID._gScreenOverlayParam, UnityEngine.Vector4.zero );

            // Time, lerp, sin and cos globals start at zero, and this class's Update sets nothing,
            // so they keep these values until set again through the SetParameter methods.
            SetParameterFloat( ID._gTime, 0.0f );
            SetParameterVector4( ID._gLerp, UnityEngine.Vector4.zero );
            SetParameterFloat( ID._gSinTime, 0.0f );
            SetParameterFloat( ID._gCosTime, 0.0f );

            SetParameterFloat( ID._gParticleDofLength, 0.0f );

            // Post color correction gamma defaults to all ones and its matrix to identity.
            SetParameterVector4( ID._gPostCcGamma, UnityEngine.Vector4.one );
            SetParameterMatrix( ID._gPostCcMatrix, UnityEngine.Matrix4x4.identity );

            SetParameterFloat( ID._gGlareThreshold, 0.0f );
            SetParameterFloat( ID._gGlareIntensity, 0.0f );

            // The distortion 3D texture global receives the placeholder texture, with its rate at
            // 1.
            SetParameterTexture( ID._gDistortion3DTexture, m_emptyTexture );
            SetParameterFloat( ID._gDistortion3DTextureRate, 1.0f );
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {

        }
    }
}
