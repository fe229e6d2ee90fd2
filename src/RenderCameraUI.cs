/*
 * UI camera that renders into the shared frame buffer and, right before culling, sets six shared
 * color parameters to transparent black. Awake requires a Camera on the same object, Update
 * re-targets it each frame and OnDestroy detaches it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    //-----------------------------------------------------
    // UI用のカメラ.
    //-----------------------------------------------------
    public class RenderCameraUI : BaseMonoBehaviour
    {
        public enum Mode
        {
            Back,
            Front,
            Debug,
        }

        private Camera m_camera;	// カメラ.

        //--------------------------------------------
        // 射影行列を更新.
        //--------------------------------------------
        private void UpdateProjectionMatrix()
        {
        }

        //--------------------------------------------
        // モードを更新.
        //--------------------------------------------
        private void UpdateMode()
        {
        }

        //--------------------------------------------
        // 初期化.
        //--------------------------------------------
        private void Awake()
        {
            m_camera = GetComponent<Camera>();
            if (m_camera == null)
            {
                // Without a Camera the component removes itself; Update and OnPreCull use m_camera
                // without a null check.
                Destroy(this);
                return;
            }

            UpdateMode();
        }

        //--------------------------------------------
        // 開始処理.
        //--------------------------------------------
        private void Start()
        {
            //カメラを設定する.
            UpdateMode();
        }

        //--------------------------------------------
        // 終了処理.
        //--------------------------------------------
        private void OnDestroy()
        {
            if (m_camera != null)
            {
                // Clearing the target keeps the camera from still referring to FrameBuffer once
                // this component is gone.
                m_camera.targetTexture = null;
            }
        }

        //--------------------------------------------
        // 常時更新処理.
        //--------------------------------------------
        private void Update()
        {
            // Reassigned every frame, so a FrameBuffer replaced by RenderManager is picked up on
            // the next frame.
            m_camera.targetTexture = RenderManager.FrameBuffer;
            UpdateMode();
        }
        
        //--------------------------------------------
        // カリング前.
        //--------------------------------------------
        void OnPreCull()
        {

            //シェーダパラメータを更新
            RenderParameterManager manager = RenderManager.ParameterManager;
            if (manager != null)
            {
                // Each color becomes Color.clear, all four components 0, replacing whatever rim,
                // specular, fog, height fog, effect light and shadow map colors were set before
                // this camera's objects are drawn.
                manager.SetParameterColor(RenderParameterManager.ID._gCharacterRimColor,    Color.clear);
                manager.SetParameterColor(RenderParameterManager.ID._gSpecularLightColor,   Color.clear);
                manager.SetParameterColor(RenderParameterManager.ID._gFogColor,             Color.clear);
                manager.SetParameterColor(RenderParameterManager.ID._gHeightFogColor,       Color.clear);
                manager.SetParameterColor(RenderParameterManager.ID._gEffectLightColor,     Color.clear);
                manager.SetParameterColor(RenderParameterManager.ID._gShadowMapColor, Color.clear);
            }
        }
    }
}
