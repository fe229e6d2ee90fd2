/*
 * Copies global render settings from a RenderGlobalParameterObject into the render managers and
 * shader globals every frame, and decides which scene RenderLocalParameter zones apply. Awake
 * makes sure a parameter asset exists, builds the rain object and sets the height-fog globals.
 * Start adds two disabled RenderLocalParameter components, a blend source and the current result,
 * and seeds both from the one already on this object. ActiveSceneChanged rebuilds the zone list
 * and resets the clock, and Update runs UpdateParameter. Each unpaused frame gathers the zones
 * that contain the camera or the controlled character, then the default, rebuilds the source only
 * when that set changes, and blends the current parameter toward it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto {
    /// <summary>レンダーに関連するしたグローバルパラメータ</summary>
    public class RenderGlobalParameter : BaseMonoBehaviour {
        /// <summary>RenderLocalParameter</summary>
        private RenderLocalParameter[] m_sceneLocalParameters;

        /// <summary>ターゲットのRenderLocalParameter</summary>
        private RenderLocalParameter[] m_targetLocalParameters = new RenderLocalParameter[0];

        /// <summary>以前のターゲットのRenderLocalParameter</summary>
        private RenderLocalParameter[] m_prevTargetLocalParameters = new RenderLocalParameter[1];

        /// <summary>ブレンド用ソース</summary>
        private RenderLocalParameter m_sourceLocalParameter;

        /// <summary>デフォルト</summary>
        private RenderLocalParameter m_defaultLocalParameter;

        /// <summary>現在のパラメータ</summary>
        private RenderLocalParameter m_currentLocalParameter;

        /// <summary>現在までの時間</summary>
        private float m_currentTime;
        /// <summary>
        /// Per-frame shader values sent as _gLerp: x is game time that wraps at 1, y ping-pongs
        /// between 0 and 1, and w holds y's direction, +1 or -1.
        /// </summary>
        private Vector4 m_lerp = new Vector4(0f, 0f, 0f, 1f);

        /// <summary>ポストエフェクトカラーマスク</summary>
        private int m_postColorMask;

        /// <summary>ポストエフェクトキャラカラーマスク</summary>
        private int m_postColorMaskCountPlayer;

        /// <summary>ポストエフェクトキャラカラーマスク</summary>
        private int m_postColorMaskCountEnemy;

        /// <summary>ポストエフェクトキャラカラーマスク</summary>
        private int m_postColorMaskCountNpc;

        /// <summary>ポストエフェクトギミックカラーマスク</summary>
        private int m_postColorMaskCountGimmick;

        /// <summary>キャラマスク用レート</summary>
        private float m_characterMaskRate = 1f;

        /// <summary>パラメータ</summary>
        public RenderGlobalParameterObject m_parameter;

        /// <summary>
        /// Set by CreateRainObject; stays null when the asset's rain range or point count is not
        /// positive, and the per-frame rain updates are then skipped.
        /// </summary>
        private RenderMapRain m_rain;

        private GameObject m_childGameObject1;

        private GameObject m_childGameObject2;

        private GameObject m_childGameObject3;

        /// <summary>
        /// The blended component added in Start; null until Start has run.
        /// </summary>
        public RenderLocalParameter currentLocalParameter {
            get {
                return m_currentLocalParameter;
            }
        }

        /// <summary>
        /// Null when no rain object was created.
        /// </summary>
        public RenderMapRain rain {
            get {
                return m_rain;
            }
        }

        /// <summary>ポストエフェクトカラーマスクを設定します</summary>
        public int postColorMask {
            // UpdateParameter uses this value each frame as the base of the blend buffer's culling
            // mask, before any layer bits are added.
            get {
                return m_postColorMask;
            }
            set {
                m_postColorMask = value;
            }
        }

        /// <summary>プレイヤーのポストエフェクトカラーマスクを設定します</summary>
        public int postColorMaskCountPlayer {
            get {
                return m_postColorMaskCountPlayer;
            }
            set {
                m_postColorMaskCountPlayer = value;
            }
        }

        /// <summary>Enemyのポストエフェクトカラーマスクを設定します</summary>
        public int postColorMaskCountEnemy {
            get {
                return m_postColorMaskCountEnemy;
            }
            set {
                m_postColorMaskCountEnemy = value;
            }
        }

        /// <summary>Npcのポストエフェクトカラーマスクを設定します</summary>
        public int postColorMaskCountNpc {
            get {
                return m_postColorMaskCountNpc;
            }
            set {
                m_postColorMaskCountNpc = value;
            }
        }

        /// <summary>Gimmickのポストエフェクトカラーマスクを設定します</summary>
        public int postColorMaskCountGimmick {
            get {
                return m_postColorMaskCountGimmick;
            }
            set {
                m_postColorMaskCountGimmick = value;
            }
        }

        /// <summary>RenderFogParameterを取得</summary>
        /// <param name="name">探すRenderFogParameterです</param>
        /// <returns>RenderFogParameter取得</returns>
        public RenderFogParameter GetFogParameter(string name) {
            // Null both before the first scene change and when the scene had no matching zones.
            if (m_sceneLocalParameters == null) {
                return null;
            }

            for (int i = 0; i < m_sceneLocalParameters.Length; ++i) {
                // Zones are searched in the order FindObjectsOfType returned them, and the first
                // name match wins.
                RenderFogParameter findParameter = m_sceneLocalParameters[i].m_parameter.m_fogParameter;

                // Entries with a null name are skipped; string.Equals compares ordinally and is
                // case-sensitive.
                if (findParameter.m_name != null && findParameter.m_name.Equals(name)) {
                    return findParameter;
                }
            }

            return null;
        }

        /// <summary>スクリーンオーバーレイ系のパラメータ更新</summary>
        /// <remarks>
        /// しばらく毎フレーム呼び出しを続けて、次のフレームからOFF切替を行なう。
        /// （ダブルバッファリングになっているので）
        /// </remarks>
        private void UpdateScreenOverlay() {
            // Without the parameter manager, the post-effect overlay is not updated either.
            RenderParameterManager parameterManager = RenderManager.ParameterManager;

            if (parameterManager == null) {
                return;
            }

            RenderGlobalParameterObject.ScreenOverlayKind screenOverlayKind = m_parameter.m_screenOverlayMode;
            Texture screenOverlayTexture = m_parameter.m_screenOverlayTexture;

            // A missing texture forces Off, so the post effect never receives an overlay mode
            // without a texture.
            if (m_parameter.m_screenOverlayTexture == null) {
                screenOverlayKind = RenderGlobalParameterObject.ScreenOverlayKind.Off;
                screenOverlayTexture = null;
            }

            RenderPostEffectManager postEffectManager = RenderManager.PostEffectManager;

            if (postEffectManager != null) {
                postEffectManager.UpdateScreenOverlay(
                    screenOverlayKind,
                    screenOverlayTexture);
            }

            // Only x carries data (the intensity); y, z and w are sent as 0.
            Vector4 screenOverlayParam = default(Vector4);

            screenOverlayParam.x = m_parameter.m_screenOverlayIntensity;
            screenOverlayParam.y = 0f;
            screenOverlayParam.z = 0f;
            screenOverlayParam.w = 0f;
            parameterManager.SetParameterVector4(RenderParameterManager.ID._gScreenOverlayParam, screenOverlayParam);
        }

        private void CreateRainObject() {
            // Runs at most once per component, because it returns early once m_rain is set.
            if (m_parameter != null && m_rain == null) {
                RenderGlobalParameterObject gparam = m_parameter;
                float range = gparam.m_rainParam.m_range;
                int pointNum = gparam.m_rainParam.m_pointNum;

                // A zero or negative range or point count means no rain object.
                if (range > 0.0f && pointNum > 0) {
                    GameObject go = new GameObject("RenderMapRain");

                    if (go != null) {
                        // Parented under this object, so it is destroyed along with it.
                        go.transform.parent = this.gameObject.transform;

                        RenderMapRain ps = go.AddComponent<RenderMapRain>();

                        if (ps != null) {
                            ps.pointNum = pointNum;
                            ps.range = range;
                            ps.rainDropSpeed = gparam.m_rainParam.m_dropSpeed;
                            ps.color = gparam.m_rainParam.m_rainColor;
                            ps.density = gparam.m_rainParam.m_density;
                            // densityRate and euler are set only here; UpdateParameter later
                            // refreshes just speed, color and density.
                            ps.densityRate = gparam.m_rainParam.m_defaultDensityRate;
                            ps.euler = gparam.m_rainParam.m_defaultEuler;

                            m_rain = ps;
                        }
                    }
                }
            }
        }

        // Messageイベント (MonoBehaviour)
        protected void Awake() {
            // Subscribed here and removed in OnDestroy; the handler rebuilds the zone list from
            // the scene being entered.
            UnityEngine.SceneManagement.SceneManager.activeSceneChanged += ActiveSceneChanged;

            // Guarantees m_parameter is non-null for every later method, which reads it without
            // checks; a runtime instance carries the field defaults of
            // RenderGlobalParameterObject.
            if (m_parameter == null) {
                m_parameter = ScriptableObject.CreateInstance<RenderGlobalParameterObject>();
            }

            // 雨オブジェクト.
            CreateRainObject();

            // ScreenOverlay.
            UpdateScreenOverlay();

            // RenderParameterManager.
            RenderParameterManager parameterManager = RenderManager.ParameterManager;

            if (parameterManager != null) {
                // The same fog values are rewritten every frame in UpdateParameter; setting them
                // here has them in place before the first update.
                parameterManager.SetParameterFloat(RenderParameterManager.ID._gHeightFogBaseRate, m_parameter.m_heightFogBaseRate);

                if (m_parameter.m_heightFogBaseTexture != null) {
                    parameterManager.SetParameterTexture(RenderParameterManager.ID._gHeightFogBaseTexture, m_parameter.m_heightFogBaseTexture);

                    // A global shader keyword, so it switches the height-fog texture variant for
                    // every shader that uses it.
                    Shader.EnableKeyword("GLOBAL_ENABLE_HEIGHT_FOG_TEXTURE");
                }
                else {
                    Shader.DisableKeyword("GLOBAL_ENABLE_HEIGHT_FOG_TEXTURE");
                }

                parameterManager.SetParameterVector4(RenderParameterManager.ID._gHeightFogBaseOffsetUV, m_parameter.m_heightFogBaseOffsetUV);
            }
        }

        // Messageイベント (MonoBehaviour)
        private void Start() {
            // Called before the two AddComponent calls, so it returns the component already on
            // this object, not one added below.
            m_defaultLocalParameter = this.gameObject.GetComponent<RenderLocalParameter>();

            if (m_defaultLocalParameter != null) {
                // アタッチされているだけで動いてしまうので.
            }

            // Disabled so Unity does not drive it on its own; this class updates it through Blend
            // and UpdateParameter.
            m_currentLocalParameter = this.gameObject.AddComponent<RenderLocalParameter>();

            if (m_currentLocalParameter != null) {
                m_currentLocalParameter.enabled = false;

                m_currentLocalParameter.MergeOverWrite(m_defaultLocalParameter);
            }

            // Holds the merged settings of the zones in effect; the current parameter blends
            // toward it.
            m_sourceLocalParameter = this.gameObject.AddComponent<RenderLocalParameter>();

            if (m_sourceLocalParameter != null) {
                m_sourceLocalParameter.enabled = false;

                m_sourceLocalParameter.MergeOverWrite(m_defaultLocalParameter);
            }

            // Running once here means the globals are set before the first Update.
            UpdateParameter();
        }

        // Messageイベント (MonoBehaviour)
        private void Update() {
            UpdateParameter();
        }

        // Messageイベント (MonoBehaviour)
        protected void OnDestroy() {
            // activeSceneChanged is a static event, so without this removal it would keep calling
            // into the destroyed component.
            UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= ActiveSceneChanged;

            RenderPostEffectManager postEffectManager = RenderManager.PostEffectManager;

            if (postEffectManager != null) {
                // ScreenOverlay（うまく消えないときがあったので、明示的にOFFをかけておく）
                postEffectManager.UpdateScreenOverlay(
                   RenderGlobalParameterObject.ScreenOverlayKind.Off,
                   null);
            }
        }

        // デリゲート呼び出し (MonoBehaviour)
        private void ActiveSceneChanged(UnityEngine.SceneManagement.Scene oldScene, UnityEngine.SceneManagement.Scene newScene) {
            // Only components on the layer named "RenderLocalParameter" count as zones; if no
            // layer has that name, NameToLayer gives -1 and nothing matches.
            int gameObjectLayer = LayerMask.NameToLayer("RenderLocalParameter");
            List<RenderLocalParameter> renderLocalParameters = new List<RenderLocalParameter>();
            RenderLocalParameter[] renderLocalParametersFind = (RenderLocalParameter[])UnityEngine.Object.FindObjectsOfType(typeof(RenderLocalParameter));

            if (renderLocalParametersFind != null) {
                for (int i = 0; i < renderLocalParametersFind.Length; i++) {
                    if (renderLocalParametersFind[i].gameObject.layer == gameObjectLayer) {
                        renderLocalParameters.Add(renderLocalParametersFind[i]);
                    }
                }
            }

            // An empty result is stored as null, so GetFogParameter and UpdateParameter handle "no
            // zones" through their null checks.
            if (renderLocalParameters.Count > 0) {
                m_sceneLocalParameters = renderLocalParameters.ToArray();
            }
            else {
                m_sceneLocalParameters = null;
            }

            // 時間のリセット.
            m_currentTime = 0.0f;
        }

        /// <summary>パラメータの更新</summary>
        private void UpdateParameter() {
            // Shadow color and light-probe rate are written even while paused; everything after
            // the pause check, including time and zone blending, is frozen.
            RenderParameterManager parameterManager = RenderManager.ParameterManager;

            if (parameterManager == null) {
                return;
            }

            parameterManager.SetParameterColor(RenderParameterManager.ID._gShadowMapColor, m_parameter.m_shadowColor);
            parameterManager.SetParameterFloat(RenderParameterManager.ID._gLightProbesRate, m_parameter.m_lightProbesRate);

            PauseManager pauseManager = SingletonMonoBehaviour<PauseManager>.instance;

            // With no PauseManager the method also stops after those two writes.
            if (pauseManager == null) {
                return;
            }

            if (pauseManager.isAnyPause) {
                // ポーズ中のみ.
                return;
            }

            // シャドウバッファスケール指示（サブ機向け）.
            RenderBufferManager renderBufferManager = RenderManager.BufferManager;

            if (renderBufferManager != null) {
                float shadowBufferScale = 0.0f;

                // Scale100 and any value not listed send -1; the others send their fraction, e.g.
                // Scale050 gives 0.5.
                switch (m_parameter.m_shadowBufferScale) {
                    case RenderGlobalParameterObject.ShadowBufferScale.Scale100:
                    default:
                        shadowBufferScale = -1.0f;
                        break;
                    case RenderGlobalParameterObject.ShadowBufferScale.Scale075:
                        shadowBufferScale = 0.75f;
                        break;
                    case RenderGlobalParameterObject.ShadowBufferScale.Scale050:
                        shadowBufferScale = 0.5f;
                        break;
                    case RenderGlobalParameterObject.ShadowBufferScale.Scale025:
                        shadowBufferScale = 0.25f;
                        break;
                }

                renderBufferManager.shadowBufferScale = shadowBufferScale;
            }

            // カメラのポストエフェクトカラーマスク.
            RenderCameraManager renderCameraManager = RenderManager.CameraManager;
            RenderCameraBlendBufferMask blendBufferMask = null;

            if (renderCameraManager != null) {
                blendBufferMask = renderCameraManager.blendBufferMask;

                if (blendBufferMask != null) {
                    // Starts from the externally set postColorMask, and each flag ORs in its named
                    // layer's bit. If Player is layer 8, it adds 1 << 8 = 256. A name with no
                    // layer gives -1, and because C# masks shift counts to five bits, 1 << -1 sets
                    // bit 31.
                    int cullingMask = m_postColorMask;

                    if ((m_parameter.m_postColorMaskLayer & RenderPostColorMaskLayer.Player) != 0) {
                        cullingMask |= 1 << LayerMask.NameToLayer("Player");
                    }

                    if ((m_parameter.m_postColorMaskLayer & RenderPostColorMaskLayer.Enemy) != 0) {
                        cullingMask |= 1 << LayerMask.NameToLayer("Enemy");
                    }

                    if ((m_parameter.m_postColorMaskLayer & RenderPostColorMaskLayer.Npc) != 0) {
                        cullingMask |= 1 << LayerMask.NameToLayer("Npc");
                    }

                    if ((m_parameter.m_postColorMaskLayer & RenderPostColorMaskLayer.Gimmick) != 0) {
                        cullingMask |= 1 << LayerMask.NameToLayer("Gimmick");
                    }

                    // Recomputed every frame, so changes to postColorMask or the asset's flags
                    // take effect on the next update.
                    blendBufferMask.cullingMask = cullingMask;
                }
            }

            // CharacterMaskParam.
            parameterManager.SetParameterColor(RenderParameterManager.ID._gCharacterMaskColor,
                        new Color(
                            m_parameter.m_characterMaskColor.r,
                            m_parameter.m_characterMaskColor.g,
                            m_parameter.m_characterMaskColor.b,
                            m_parameter.m_characterMaskColor.a * m_characterMaskRate));

            // HeightFogParam.
            parameterManager.SetParameterFloat(RenderParameterManager.ID._gHeightFogBaseRate, m_parameter.m_heightFogBaseRate);
            // Only m_rate of the distortion settings is used by this class.
            parameterManager.SetParameterFloat(RenderParameterManager.ID._gDistortion3DTextureRate, m_parameter.m_distortion3DParam.m_rate);

            // Repeats Awake's fog setup each frame, so runtime changes to the asset show up.
            if (m_parameter.m_heightFogBaseTexture != null) {
                parameterManager.SetParameterTexture(RenderParameterManager.ID._gHeightFogBaseTexture, m_parameter.m_heightFogBaseTexture);

                Shader.EnableKeyword("GLOBAL_ENABLE_HEIGHT_FOG_TEXTURE");
            }
            else {
                Shader.DisableKeyword("GLOBAL_ENABLE_HEIGHT_FOG_TEXTURE");
            }

            parameterManager.SetParameterVector4(RenderParameterManager.ID._gHeightFogBaseOffsetUV, m_parameter.m_heightFogBaseOffsetUV);
            parameterManager.SetParameterColor(RenderParameterManager.ID._gHeightFogColor, m_parameter.m_heightFogColor);
            parameterManager.SetParameterFloat(RenderParameterManager.ID._gHeightFogDensity, m_parameter.m_heightFogDensity);

            // ReflectionParam.
            if (RenderManager.ReflectionBuffer != null) {
                // When there is no reflection buffer, this global is left as it was.
                parameterManager.SetParameterTexture(RenderParameterManager.ID._gReflectionTexture,
                                               RenderManager.ReflectionBuffer);
            }

            parameterManager.SetParameterFloat(RenderParameterManager.ID._gReflectionFadeStart, m_parameter.m_reflectionFadeStart);
            // The shader gets a length, not an end position: with the asset defaults, -2 - (-1) =
            // -1.
            parameterManager.SetParameterFloat(RenderParameterManager.ID._gReflectionFadeLength, m_parameter.m_reflectionFadeEnd - m_parameter.m_reflectionFadeStart);

            // Runs every frame; per its remarks, turning the overlay off needs continued calls
            // because of double buffering.
            UpdateScreenOverlay();

            // 遠景のRasterScrollParameter(ラスタスクロールパラメータ)
            RenderCameraDistantView renderCameraDistantView = renderCameraManager != null ? renderCameraManager.distantView : null;

            if (renderCameraDistantView != null) {
                // Passed by ref, so the distant view works on the asset's own struct rather than a
                // copy.
                renderCameraDistantView.SetParameter(ref m_parameter.m_rasterScrollParam);
            }

            // 雨.
            if (m_rain != null) {
                // Only these three rain values follow the asset at runtime.
                m_rain.rainDropSpeed = m_parameter.m_rainParam.m_dropSpeed;
                m_rain.color = m_parameter.m_rainParam.m_rainColor;
                m_rain.density = m_parameter.m_rainParam.m_density;
            }

            RenderLightManager renderLightManager = RenderManager.LightManager;

            if (renderLightManager != null) {
                RenderCharacterRimLight characterRimLight = renderLightManager.characterRimLight;

                if (characterRimLight != null) {
                    // Default writes Initialize's values, Write copies the asset's values, and any
                    // other mode (Ignore) writes defaults with a clear color.
                    if (m_parameter.m_rimLightMode == RenderGlobalParameterObject.Mode.Default) {
                        RenderRimLightParam defaultRimLightParam = default(RenderRimLightParam);

                        defaultRimLightParam.Initialize();
                        characterRimLight.parameter = defaultRimLightParam;
                    }
                    else if (m_parameter.m_rimLightMode == RenderGlobalParameterObject.Mode.Write) {
                        characterRimLight.parameter = m_parameter.m_rimLightParam;
                    }
                    else {
                        RenderRimLightParam defaultRimLightParam2 = default(RenderRimLightParam);

                        defaultRimLightParam2.Initialize();
                        defaultRimLightParam2.m_color = Color.clear;
                        characterRimLight.parameter = defaultRimLightParam2;
                    }
                }

                RenderSpecularLight specularLight = renderLightManager.specularLight;

                if (specularLight != null) {
                    if (m_parameter.m_specularLightMode == RenderGlobalParameterObject.Mode.Default) {
                        // Default mode derives the specular light from the shadow light: direction
                        // is its camera rotation applied to forward, and color is the directional
                        // light's RGB with alpha 0.4.
                        RenderShadowLight shadowLight = RenderManager.ShadowLight;

                        if (shadowLight != null) {
                            Quaternion shadowCameraRotation = shadowLight.cameraRotation;
                            Vector3 shadowDirection = Vector3.forward;

                            // With an identity rotation this gives (0, 0, 1).
                            shadowDirection = shadowCameraRotation * shadowDirection;
                            shadowDirection.Normalize();

                            RenderSpecularLightParam defaultSpecularLightParam = default(RenderSpecularLightParam);

                            defaultSpecularLightParam.Initialize();
                            defaultSpecularLightParam.m_direction = shadowDirection;
                            defaultSpecularLightParam.m_color.r = shadowLight.directionalLightColor.r;
                            defaultSpecularLightParam.m_color.g = shadowLight.directionalLightColor.g;
                            defaultSpecularLightParam.m_color.b = shadowLight.directionalLightColor.b;
                            defaultSpecularLightParam.m_color.a = 0.4f;
                            specularLight.parameter = defaultSpecularLightParam;
                        }
                        else {
                            RenderSpecularLightParam defaultSpecularLightParam2 = default(RenderSpecularLightParam);

                            defaultSpecularLightParam2.Initialize();
                            specularLight.parameter = defaultSpecularLightParam2;
                        }
                    }
                    else if (m_parameter.m_specularLightMode == RenderGlobalParameterObject.Mode.Write) {
                        specularLight.parameter = m_parameter.m_specularLightParam;
                    }
                    else {
                        RenderSpecularLightParam defaultSpecularLightParam3 = default(RenderSpecularLightParam);

                        defaultSpecularLightParam3.Initialize();
                        defaultSpecularLightParam3.m_color = Color.clear;
                        specularLight.parameter = defaultSpecularLightParam3;
                    }
                }
            }

            RenderCameraBloom bloom = null;

            if (renderCameraManager != null) {
                bloom = renderCameraManager.bloom;
            }

            // Default writes Initialize's values and Write copies the asset's. Ignore writes a
            // zeroed struct with m_isEnable false, so it is not Initialize'd at all.
            if (m_parameter.m_bloomhMode != RenderGlobalParameterObject.Mode.Ignore) {
                if (bloom != null) {
                    if (m_parameter.m_bloomhMode == RenderGlobalParameterObject.Mode.Default) {
                        RenderPostEffectBloomParam defaultBloomParam = default(RenderPostEffectBloomParam);

                        defaultBloomParam.Initialize();
                        bloom.m_param = defaultBloomParam;
                    }
                    else {
                        bloom.m_param = m_parameter.m_bloomParam;
                    }
                }
            }
            else {
                if (bloom != null) {
                    RenderPostEffectBloomParam emptyBloomParam = default(RenderPostEffectBloomParam);

                    emptyBloomParam.m_isEnable = false;
                    bloom.m_param = emptyBloomParam;
                }
            }

            // A new value in [0, 1] each unpaused frame, available to shaders as _gRandom.
            float random = Common.RandomRange(0.0f, 1.0f);
            parameterManager.SetParameterFloat(RenderParameterManager.ID._gRandom, random);

            // Every time value below advances by the game manager's delta time, so none of them
            // move while paused.
            float deltaTime = SingletonMonoBehaviour<GameManager>.instance.deltaTime;

            m_lerp.x += deltaTime;
            // Wraps into [0, 1): 0.9 plus a 0.2 step gives 1.1, stored as 0.1.
            m_lerp.x %= 1.0f; // 修正できないので小数で切る.

            // Moves y by delta times direction; at either end it clamps and flips w. Example: y =
            // 0.95, w = 1, dt = 0.1 gives 1.05, clamped to 1, and w becomes -1. A full round trip
            // takes 2 seconds.
            m_lerp.y += deltaTime * m_lerp.w;

            if (m_lerp.y >= 1.0f) {
                m_lerp.y = 1.0f;
                m_lerp.w = -m_lerp.w;
            }
            else if (m_lerp.y <= 0.0f) {
                m_lerp.y = 0.0f;
                m_lerp.w = -m_lerp.w;
            }

            parameterManager.SetParameterVector4(RenderParameterManager.ID._gLerp, m_lerp);

            // Accumulates from 0 after each scene change, since ActiveSceneChanged resets it.
            m_currentTime += deltaTime;

            float t8 = m_currentTime / 8f;
            float t4 = m_currentTime / 4f;
            float t2 = m_currentTime / 2f;

            // _gTime packs t/20, t, 2t and 3t, while sin and cos use t/8, t/4, t/2 and t. At t =
            // 4, _gTime is (0.2, 4, 8, 12) and _gSinTime.w is sin(4).
            parameterManager.SetParameterVector4(RenderParameterManager.ID._gTime, new Vector4(m_currentTime / 20f, m_currentTime, m_currentTime * 2f, m_currentTime * 3f));
            parameterManager.SetParameterVector4(RenderParameterManager.ID._gSinTime, new Vector4(Mathf.Sin(t8), Mathf.Sin(t4), Mathf.Sin(t2), Mathf.Sin(m_currentTime)));
            parameterManager.SetParameterVector4(RenderParameterManager.ID._gCosTime, new Vector4(Mathf.Cos(t8), Mathf.Cos(t4), Mathf.Cos(t2), Mathf.Cos(m_currentTime)));

            // The rate is copied into x, y and z, and w is 0.
            parameterManager.SetParameterVector4(RenderParameterManager.ID._gMapVertexAnimationVectorRate, new Vector4(
                                                      m_parameter.m_mapVertexAnimationRate,
                                                      m_parameter.m_mapVertexAnimationRate,
                                                      m_parameter.m_mapVertexAnimationRate,
                                                      0.0f));

            // WorldMap用の風.
            RenderMapVertexAnimator.speedRate = m_parameter.m_mapVertexAnimationSpeed;

            // Counts the entries written into the scratch array this frame.
            int id = 0;

            if (m_sceneLocalParameters != null) {
                // The scratch array is sized zone count + 1, so there is always room for the
                // default entry, and it is reallocated only when the count changes. With no zones
                // it keeps its current length, at least 1, which fits the default alone.
                if (m_prevTargetLocalParameters.Length != m_sceneLocalParameters.Length + 1) {
                    m_prevTargetLocalParameters = new RenderLocalParameter[m_sceneLocalParameters.Length + 1];
                }
            }

            if (m_sceneLocalParameters != null && m_sceneLocalParameters.Length > 0) {
                // Starts at float.MaxValue so that, without a camera or character, no finite zone
                // bounds contain the point.
                Vector3 camPos = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                UnityEngine.Camera cam = RenderCameraUtility.mainCamera;

                if (cam != null) {
                    camPos = cam.transform.position;
                }

                // カメラとプレイヤーを比較.
                Vector3 playerPos = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                FieldPartyManager partyManager = SingletonMonoBehaviour<FieldPartyManager>.instance;

                if (partyManager != null) {
                    FieldCharacter ch = partyManager.controlCharacter;

                    if (ch != null) {
                        playerPos = ch.transform.position;
                    }
                }

                for (int i = 0; i < m_sceneLocalParameters.Length; ++i) {
                    Bounds bounds = m_sceneLocalParameters[i].GetBounds();

                    // Each zone tests the camera or the character position according to its own
                    // setting; any other detect-target value matches nothing.
                    if (m_sceneLocalParameters[i].m_parameter.m_colliderDetectTarget == RenderLocalParameterObject.ColliderDetectTarget.MainCamera) {
                        if (bounds.Contains(camPos)) {
                            m_prevTargetLocalParameters[id] = m_sceneLocalParameters[i];
                            ++id;
                        }
                    }
                    else {
                        if (m_sceneLocalParameters[i].m_parameter.m_colliderDetectTarget == RenderLocalParameterObject.ColliderDetectTarget.Player) {
                            if (bounds.Contains(playerPos)) {
                                m_prevTargetLocalParameters[id] = m_sceneLocalParameters[i];
                                ++id;
                            }
                        }
                    }
                }
            }

            // The default is always appended last, after all matched zones; it may be null if no
            // RenderLocalParameter was on this object.
            m_prevTargetLocalParameters[id] = m_defaultLocalParameter;
            ++id;

            bool isDirty = false;

            // Compares by reference and in order: any length difference or changed entry marks the
            // set dirty. Example: the camera enters zone A, so [default] becomes [A, default],
            // lengths 1 and 2 differ, and the set is dirty.
            if (m_targetLocalParameters.Length == id) {
                for (int i = 0; i < m_targetLocalParameters.Length; ++i) {
                    if (m_targetLocalParameters[i] != m_prevTargetLocalParameters[i]) {

                        isDirty = true;
                        break;
                    }
                }
            }
            else {
                isDirty = true;
            }

            if (isDirty) {
                // Copies only the entries matched this frame, so the two fields keep separate
                // storage.
                m_targetLocalParameters = new RenderLocalParameter[id];
                System.Array.Copy(m_prevTargetLocalParameters, m_targetLocalParameters, id);
            }

            // The source is rebuilt only when the set changed: it is cleared, then merged in
            // detection order with the default last, skipping null entries.
            if (isDirty && m_sourceLocalParameter != null) {
                m_sourceLocalParameter.ClearParameter();

                for (int i = 0; i < m_targetLocalParameters.Length; ++i) {
                    if (m_targetLocalParameters[i] != null) {
                        m_sourceLocalParameter.MergeUpdate(m_targetLocalParameters[i]);
                    }
                }
            }

            if (m_currentLocalParameter != null && m_sourceLocalParameter != null) {
                // Runs every frame even when the set is unchanged, so the current parameter keeps
                // moving toward the source.
                m_currentLocalParameter.Blend(m_sourceLocalParameter);
            }

            RenderWorldMapParameter renderWorldMapParameter = RenderManager.RenderWorldMapParameter;

            if (renderWorldMapParameter != null) {
                if (renderWorldMapParameter.colorGradingParameter != null) {
                    // World-map color grading and fog replace the blended values after Blend and
                    // before the current parameter applies them, so they win for this frame.
                    currentLocalParameter.m_parameter.m_postEffectParameter.m_colorGradingParameter = renderWorldMapParameter.colorGradingParameter;
                }

                if (renderWorldMapParameter.fogParameter != null) {
                    currentLocalParameter.m_parameter.m_fogParameter = renderWorldMapParameter.fogParameter;
                }
            }

            if (m_currentLocalParameter != null) {
                // Applied last, after the blend and any world-map overrides.
                m_currentLocalParameter.UpdateParameter();
            }
        }
    }
}
