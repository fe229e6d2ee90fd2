/*
 * Renders the alpha layers of registered characters into TransparentBuffer from the main camera's
 * viewpoint with the GarvetoAlpha replacement shader, and publishes that buffer as a shared shader
 * texture. Characters sit in a static list shared by all instances through AddCharacterRenderer
 * and RemoveCharacterRenderer. Each frame Update switches the camera on and sets its target.
 * OnPreCull then switches it off again unless 3D rendering is flagged and a character is
 * registered. In that case it copies the main camera's placement and builds the culling mask from
 * the characters' layers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    //------------------------------------------
    // 透過用のカメラコンポーネント.
    //------------------------------------------
    public class RenderCameraTransparent : BaseMonoBehaviour
    {
        private Camera  m_camera;   // カメラ.
        private Shader  m_shader;   // シェーダ.
        /// <summary>
        /// Static, so entries outlive any camera instance and stay until removed.
        /// </summary>
        private static List<RenderCharacter> s_characters = new List<RenderCharacter>(); // 更新するキャラクター.

        //------------------------------------------
        // 初期化.
        //------------------------------------------
        private void Awake()
        {
            m_camera = GetComponent<Camera>();
            if (m_camera == null)
            {
                Destroy(this);
                return;
            }

            m_shader = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.REPLACED_CHARACTER_TRANSPARENT);
            m_camera.SetReplacementShader(m_shader, "GarvetoAlpha");
        }
        private void Start()
        {
            int layer = LayerMask.NameToLayer("Player");
            int layerMask = 1 << layer;
            // Field of view, clip planes and projection set here are overwritten by
            // CopyCameraRenderParameter on each frame that OnPreCull gets past its checks, and the
            // Player mask is replaced the same way.
            m_camera.depth                      = (int)(RenderCameraUtility.E_CAMERA_DEPTH.CHARACTER_TRANSPARENT);
            m_camera.clearFlags                 = CameraClearFlags.SolidColor;
            m_camera.backgroundColor            = Color.black;
            m_camera.cullingMask                = layerMask;
            m_camera.orthographic               = false;
            m_camera.fieldOfView                = 20f;
            m_camera.nearClipPlane              = 0.3f;
            m_camera.farClipPlane               = 1000f;
        }

        //------------------------------------------
        // 終了処理.
        //------------------------------------------
        private void OnDestroy()
        {
            if (m_camera != null)
            {
                m_camera.targetTexture = null;
            }
        }

        //------------------------------------------
        // フレーム更新時の処理.
        //------------------------------------------
        private void Update()
        {
            m_camera.enabled = true;
            m_camera.targetTexture = RenderManager.TransparentBuffer;

            //パラメータを使用するオブジェクトたちに通知.
            RenderParameterManager parameterManager = RenderManager.ParameterManager;
            if (parameterManager != null)
            {
                parameterManager.SetParameterTexture(RenderParameterManager.ID._gCharacterTransparentTexture, RenderManager.TransparentBuffer);
            }
        }

        //------------------------------------------
        // カリング前.
        //------------------------------------------
        void OnPreCull()
        {
            // Off by default, so either early return leaves the camera disabled; Update turns it
            // back on next frame so this check runs again.
            m_camera.enabled = false;

            if (RenderManager.Update3dRenderFlag == false)
            {
                return;
            }
            if (s_characters.Count <= 0)
            {
                return;
            }
            m_camera.enabled = true;
            
            //メインカメラからコンポーネント情報をこちらにコピー.
            RenderCameraUtility.CopyCameraRenderParameter(RenderCameraUtility.mainCamera, m_camera);
            
            int layer = 0;
            // ORs each character's layer bits, for example layers 8 and 9 give 0x300; the list
            // holds no duplicates because AddCharacterRenderer checks Contains.
            for (int i = 0; i < s_characters.Count; i++)
            {
                layer |= s_characters[i].alphaLayer;
            }
            
            m_camera.cullingMask = layer;
        }

        //------------------------------------------
        // ALPHA描画対象のキャラクターを追加.
        //------------------------------------------
        public static void AddCharacterRenderer(RenderCharacter renderer)
        {
            // Linear search keeps a renderer from being registered twice.
            if (!s_characters.Contains(renderer))
            {
                s_characters.Add(renderer);
            }
        }

        //------------------------------------------
        // ALPHA描画対象のキャラクターをはずす.
        //------------------------------------------
        public static void RemoveCharacterRenderer(RenderCharacter renderer)
        {
            // Removing a renderer that is not registered does nothing.
            s_characters.Remove(renderer);
        }
    }
}
