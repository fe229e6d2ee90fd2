/*
 * Renders shadow casters from the light's point of view into a temporary buffer, blurs it into the
 * shadow map and publishes the map and its matrix as shared shader parameters. Awake fixes the
 * layer mask, depth, target and replacement shader. Each frame LateUpdate shrinks the view.
 * OnPreCull then either shuts the camera down with a black map when no shadow light or renderer
 * exists, or places the camera from RenderShadowLight and publishes the world-to-light matrix.
 * OnPostRender copies ShadowTmpBuffer into ShadowBuffer, through the blur material when one was
 * found.
 */
using UnityEngine;

namespace Garveto
{
    //------------------------------------------
    // シャドウ用のカメラ.
    //------------------------------------------
    public class RenderCameraShadow : RenderCameraBase
    {
        private Material    m_replaceMaterial;   // 置き換えマテリアル.
        private Material    m_blurMaterial;      // ブラーマテリアル.
        
        public Shader m_replacedShader;
        public Shader m_blurShader;
        public Shader m_edgeShader;

        //------------------------------------------
        // 初期化.
        //------------------------------------------
        protected void Awake()
        {
            int playerLayer         = LayerMask.NameToLayer("Player");
            int npcLayer            = LayerMask.NameToLayer("Npc");
            int enemyLayer          = LayerMask.NameToLayer("Enemy");
            int gimmickLayer        = LayerMask.NameToLayer("Gimmick");
            int shadowObjectLayer   = LayerMask.NameToLayer("ShadowObject");
            int defaultLayer        = LayerMask.NameToLayer("Default");

            // A missing layer gives -1 from NameToLayer, and a shift by -1 sets bit 31, adding
            // layer 31 to the mask.
            int rendererLayer = 1 << playerLayer | 1 << npcLayer | 1 << enemyLayer | 1 << gimmickLayer | 1 << shadowObjectLayer | 1 << defaultLayer;

            //カメラを設定する.
            SetupCameraOrthographic(
                    (int)RenderCameraUtility.E_CAMERA_DEPTH.SHADOW, CameraClearFlags.Color, Color.clear,
                    rendererLayer,
                    10.666f, 0.3f, 1000f, 1f);

            //ターゲットを設定する.
            SetTargetBuffers(RenderManager.ShadowTmpBuffer);
            
            //空でdepthが入らないように置き換えする.
            m_replacedShader = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.REPLACED_CHARACTER_SHADOW);
            if (m_replacedShader != null)
            {
                // With a tag given, only objects whose shader carries a GarvetoShadow tag are
                // drawn, each with the replacement sub-shader whose tag value matches.
                m_camera.SetReplacementShader(m_replacedShader, "GarvetoShadow");
                m_replaceMaterial = new Material(m_replacedShader);
                if (m_replaceMaterial != null)
                {
                    m_replaceMaterial.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 1.0f));
                }
            }
            
            // If the blur shader is not found, OnPostRender falls back to a plain copy.
            m_blurShader = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.POST_EFFECT_SHADOW_BLUR);
            if (m_blurShader != null)
            {
                m_blurMaterial = new Material(m_blurShader);
            }
            else
            {
                m_blurMaterial = null;
            }
        }

        //------------------------------------------
        // 常時更新処理.
        //------------------------------------------
        protected void Update()
        {
            UpdateTestPlanes();
        }

        //------------------------------------------
        // 後更新処理.
        //------------------------------------------
        protected override void LateUpdate()
        {
            // Runs after the base LateUpdate so this size wins; OnPreCull replaces it with the
            // light's size whenever a shadow light with renderers exists.
            base.LateUpdate();

            //光源からの視点.常に最小サイズにしておく.
            m_camera.orthographicSize = 0.1f;
        }

        //------------------------------------------
        // カメラカリング直前.
        //------------------------------------------
        protected void OnPreCull()
        {
            RenderParameterManager parameterManager = RenderManager.ParameterManager;

            RenderShadowLight shadowLight = RenderManager.ShadowLight;
            // With no light or no renderers the camera is turned off, the dummy buffer becomes the
            // target and the shadow map parameter gets Texture2D.blackTexture instead of
            // ShadowBuffer.
            if (shadowLight == null || shadowLight.rendererCount <= 0)
            {
                m_camera.enabled = false;

                //ターゲットを設定する.
                SetTargetBuffers(RenderManager.ShadowDummyBuffer);

                if (parameterManager != null)
                {
                    parameterManager.SetParameterTexture(RenderParameterManager.ID._gShadowMapTexture, Texture2D.blackTexture);
                }
                return;
            }
            m_camera.enabled = true;
            
            //ターゲットを設定する.
            SetTargetBuffers(RenderManager.ShadowTmpBuffer);
            
            // Target and replacement are set again every frame, since the no-light branch may have
            // switched the target.
            m_camera.SetReplacementShader(m_replacedShader, "GarvetoShadow");

            //カメラの配置を更新.
            transform.position = shadowLight.cameraPosition;
            transform.rotation = shadowLight.cameraRotation;
            m_camera.orthographicSize = shadowLight.cameraSize;

            // view *　プロジェクション行列*0.5した行列.
            // 世界座標からライトから見たスクリーン座標に変換する行列.
            Matrix4x4 pers = GL.GetGPUProjectionMatrix(m_camera.projectionMatrix, false);
            Matrix4x4 mat = pers * m_camera.worldToCameraMatrix;

            if (parameterManager != null)
            {
                parameterManager.SetParameterMatrix(RenderParameterManager.ID._gShadowMapMatrix, mat);
            }

            //レンダリング対象を描画に使用する.
            if (parameterManager != null)
            {
                parameterManager.SetParameterTexture(RenderParameterManager.ID._gShadowMapTexture, RenderManager.ShadowBuffer);
            }
        }

        protected override void OnPostRender()
        {
            // A zero mask means the camera drew no objects, so the blit is skipped and
            // ShadowBuffer keeps its previous content.
            if (m_camera.cullingMask == 0)
            {
                return;
            }
            if (m_blurMaterial != null)
            {
                float width = (float)RenderManager.ShadowTmpBuffer.width;
                float height = (float)RenderManager.ShadowTmpBuffer.height;

                // Four diagonal sample offsets half a texel out: _Offset0 holds (+x,+y) and
                // (-x,+y), _Offset1 holds (+x,-y) and (-x,-y); for a 1024-wide buffer x is 0.5 /
                // 1024, about 0.00049.
                m_blurMaterial.SetVector("_Offset0", new Vector4(0.5f / width, 0.5f / height, -0.5f / width, +0.5f / height));
                m_blurMaterial.SetVector("_Offset1", new Vector4(0.5f / width, -0.5f / height, -0.5f / width, -0.5f / height));
                
                Graphics.Blit(RenderManager.ShadowTmpBuffer, RenderManager.ShadowBuffer, m_blurMaterial);
            }
            else
            {
                Graphics.Blit(RenderManager.ShadowTmpBuffer, RenderManager.ShadowBuffer);
            }
        }
    }
}
