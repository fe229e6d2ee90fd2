/*
 * Runs a three-buffer wave simulation on the GPU and hands the latest wave texture to a
 * RenderRipple. Awake creates the camera, the ripple material and a command buffer. Start reads
 * textureSize and cameraDepthOffset, so both must be set before it runs. It then builds an
 * orthographic camera, the texture this camera draws into and three square wave buffers. Each
 * frame Update turns the decay timer into a rate, OnPreRender pushes speed, size and decay to the
 * material and queues one Blit step, and OnPostRender passes m_rippleTexture to the RenderRipple
 * found by the depth offset. When m_onCulling is false, a Color clear flag, set through
 * cameraEnable, is what lets the step and the hand-off run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Garveto
{
    //------------------------------------------
    // リップル用のカメラ.
    //------------------------------------------
    public class RenderCameraRippleSub : RenderCameraBase
    {
        [System.NonSerialized] private RenderResourceMaterial   m_material      = null; // Material.
        [SerializeField] public  RenderTexture                  m_rippleTexture = null; // 波を格納しているテクスチャ.
        /// <summary>
        /// Index of the wave buffer the next step writes to; it stays in 0..2 because
        /// UpdateWaveBuffer advances it modulo the buffer count.
        /// </summary>
        [System.NonSerialized] private int                      m_currentTargetIdx;
        [System.NonSerialized] private RenderTexture            m_renderTexture;    // リップルの変形に使用する描画対象.
        /// <summary>
        /// Ring of wave states: each step reads the two earlier states and writes the third, so
        /// with three entries the previous, before-previous and target indices are all different.
        /// </summary>
        [System.NonSerialized] private RenderTexture[]          m_waveBuffer = new RenderTexture[3];  // 波のバッファ.
        /// <summary>
        /// Added to the RIPPLE depth in Start, and also used in OnPostRender as the key that picks
        /// which RenderRipple receives this camera's texture.
        /// </summary>
        [System.NonSerialized] private int                      m_cameraDepthOffset;
        /// <summary>
        /// Width and height of every texture made in Start; it is read only there, so changes after
        /// Start have no effect.
        /// </summary>
        [System.NonSerialized] private int                      m_textureSize;
        [System.NonSerialized] private CommandBuffer            m_commandBuffer = null; // コマンドバッファ.

        [SerializeField] public float m_rippleSpeed   = 4f;     // 波紋の速さ.
        [SerializeField] public float m_rippleWidth   = 2048f;  // 波紋の幅.
        [SerializeField] public float m_rippleHeight  = 2048f;  // 波紋の高さ.
        [SerializeField] public float m_rippleDecay   = 0.99f;  // 時間減衰値.
        [SerializeField] public float m_rippleDecayTimeMax = 8f;    // 時間減衰秒.
        
        /// <summary>
        /// Multiplier applied to m_rippleDecay each frame, from 1 down to 0 while decay runs;
        /// Update holds it at 1 while decay is off.
        /// </summary>
        [SerializeField] private float m_rippleDecayRate = 1f;    // 時間減衰の現時点レート.
        [SerializeField] private float m_rippleDecayTime;
        /// <summary>
        /// Copy of m_rippleDecayTimeMax taken when decay is switched on, so editing the max during
        /// a running decay does not change that decay's length.
        /// </summary>
        [SerializeField] private float m_rippleDecayTimeLength;
        [SerializeField] private bool m_isRippleDecay = false;
        public bool isRippleDecay
        {
            set
            {
                // Acts only on a change of value, so setting true while already decaying does not
                // restart the timer; turning it off leaves the timer as it is, and Update puts the
                // rate back to 1.
                if (m_isRippleDecay != value)
                {
                    m_isRippleDecay = value;
                    if (value)
                    {
                        m_rippleDecayTime = 0f;
                        m_rippleDecayTimeLength = m_rippleDecayTimeMax;
                    }
                }
            }
        }

        [SerializeField] public int  m_pass       = 0;     // シェーダのパス.

        [SerializeField] public bool m_onCulling  = false;  // カリングありの場合.

        public int textureSize
        {
            set
            {
                m_textureSize = value;
            }
        }
        
        public int cameraDepthOffset
        {
            set
            {
                m_cameraDepthOffset = value;
            }
        }

        /// <summary>
        /// Toggles between Color and Nothing clearing; with m_onCulling false this is what turns
        /// the simulation step and the texture hand-off on or off, since both check for Color.
        /// </summary>
        public bool cameraEnable
        {
            set
            {
                m_camera.clearFlags = value ? CameraClearFlags.Color : CameraClearFlags.Nothing;
            }
        }
        
        //--------------------------------------------
        // 初期化.
        //--------------------------------------------
        private void Awake()
        {
            m_camera = gameObject.GetComponent<Camera>();
            if (m_camera == null)
            {
                m_camera = gameObject.AddComponent<Camera>();
                // If no Camera can be added, the component removes itself before the material or
                // command buffer is created.
                if (m_camera == null)
                {
                    Destroy(this);
                    return;
                }
            }

            transform.position = new Vector3(0, 0, -1);

            // マテリアルを作る.
            m_material = new RenderResourceMaterial(RenderResourceShaderCache.E_SHADER_TYPE.SYSTEM_RIPPLE);
            // One command buffer serves every frame; UpdateWaveBuffer clears and reattaches it
            // instead of making a new one.
            m_commandBuffer = new CommandBuffer();
        }
        
        //--------------------------------------------
        // 終了処理.
        //--------------------------------------------
        private void OnDestroy()
        {
            RenderUtility.DeleteRenderTexture(ref m_renderTexture);
            // The wave buffers are made with new RenderTexture rather than through RenderUtility,
            // so each is released and destroyed here by hand.
            for (int i = 0; i < m_waveBuffer.Length; i++)
            {
                if (m_waveBuffer[i] != null)
                {
                    m_waveBuffer[i].Release();
                    Destroy(m_waveBuffer[i]);
                    m_waveBuffer[i] = null;
                }
            }
            // m_rippleTexture only refers to one of the wave buffers destroyed above, so it is
            // just dropped.
            m_rippleTexture = null;
            if (m_commandBuffer != null)
            {
                m_commandBuffer.Release();
                m_commandBuffer = null;
            }
        }

        //--------------------------------------------
        // 開始処理.
        //--------------------------------------------
        private void Start()
        {
            int additionalLayer = LayerMask.NameToLayer("RenderRipple");
            // If the "RenderRipple" layer does not exist, NameToLayer returns -1 and C# masks the
            // shift count to 31, giving a mask for layer 31 only.
            int rendererLayer = 1 << additionalLayer;

            //カメラを設定する.
            SetupCameraOrthographic(
                (int)RenderCameraUtility.E_CAMERA_DEPTH.RIPPLE + m_cameraDepthOffset + 1.0f, CameraClearFlags.Color, Color.clear,
                rendererLayer,
                1.0f, 0.0f, 1.0f, 1f);

            m_renderTexture = RenderUtility.CreateRenderTexture(m_textureSize, m_textureSize, 24, RenderTextureFormat.ARGB32, FilterMode.Bilinear, 1);
            // Runs pass 2 of the ripple material with the new texture as source; the same pass is
            // run on each wave buffer below and is the pass used every frame when m_onCulling is
            // true.
            Graphics.Blit(m_renderTexture, m_material.material, 2);

            //ターゲットを設定する.
            SetTargetBuffer(m_renderTexture);

            //リップルの波を計算するためのバッファを作る.
            for (int i = 0; i < m_waveBuffer.Length; i++)
            {
                // Made without a depth buffer, unlike m_renderTexture which has 24 bits.
                m_waveBuffer[i] = new RenderTexture(m_textureSize, m_textureSize, 0);
                m_waveBuffer[i].wrapMode = TextureWrapMode.Clamp;		// UV がオーバーしたらぴったりと端でぬりっぱにする.
                m_waveBuffer[i].Create();
                Graphics.Blit(m_waveBuffer[i], m_material.material, 2);
            }

            // Until the first step runs, the published texture is buffer 0.
            m_rippleTexture = m_waveBuffer[0];
        }

        //--------------------------------------------
        // 常時更新処理.
        //--------------------------------------------
        private void Update()
        {
            if (m_isRippleDecay)
            {
                // Example with a length of 8 seconds: after 2 seconds the rate is 1 - 2/8 = 0.75,
                // and past 8 seconds it stays at 0 until decay is switched off.
                m_rippleDecayTime += RenderUtility.GetDeltaTime();
                bool b = m_rippleDecayTime > m_rippleDecayTimeLength;
                if (b)
                {
                    m_rippleDecayRate = 0f;
                }
                else
                {
                    m_rippleDecayRate = 1f - (m_rippleDecayTime / m_rippleDecayTimeLength);
                }
            }
            else
            {
                m_rippleDecayRate = 1f;
            }
        }
        
        //--------------------------------------------
        // カメラ描画直前.
        //--------------------------------------------
        protected void OnPreRender()
        {
            // シェーダへデータを転送.
            {
                int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._RippleSpeed);
                RenderUtility.SetMaterialFloat(m_material.material, RenderShaderPropertyID.ShaderPropertyID._RippleSpeed, m_rippleSpeed, id);
            }
            {
                int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._RippleWidth);
                RenderUtility.SetMaterialFloat(m_material.material, RenderShaderPropertyID.ShaderPropertyID._RippleWidth, m_rippleWidth, id);
            }
            {
                int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._RippleHeight);
                RenderUtility.SetMaterialFloat(m_material.material, RenderShaderPropertyID.ShaderPropertyID._RippleHeight, m_rippleHeight, id);
            }
            {
               
                // Effective decay is the base value scaled by the timer rate, for example 0.99 *
                // 0.75 = 0.7425; with decay off it is plain m_rippleDecay.
                float d = (m_rippleDecay * m_rippleDecayRate);
                int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._RippleDecay);
                RenderUtility.SetMaterialFloat(m_material.material, RenderShaderPropertyID.ShaderPropertyID._RippleDecay, d, id);
            }

            //オーバーライドしてCGをブラー計算させる場合はカリングはしない.
            //Queue = Overlay　の物なのでFrustumの直後に使用するため、カリング不要
            if (m_onCulling == true)
            {
                // Culling mode runs the step every frame with pass 2, ignoring both m_pass and the
                // clear flag.
                UpdateWaveBuffer(2);
            }
            else
            {
                //シーンが作成されていない状態で更新されてしまうのでカメラの状態で判断.
                if (m_camera.clearFlags == CameraClearFlags.Color)
                {
                    UpdateWaveBuffer(m_pass);
                }
            }
        }

        /// <summary>
        /// Uses the same condition as OnPreRender, so the texture is handed over only on frames
        /// where a step was queued.
        /// </summary>
        protected override void OnPostRender()
        {
            bool b = false;
            // シェーダ.
            if (m_onCulling == true)
            {
                b = true;
            }
            else
            {
                // シーンが作成されていない状態で更新されてしまうのでカメラの状態で判断.
                if (m_camera.clearFlags == CameraClearFlags.Color)
                {
                    b = true;
                }
            }

            if (b)
            {
                RenderRippleManager manager = RenderManager.rippleManager;
                if (manager != null)
                {
                    // m_cameraDepthOffset is the lookup key; if no ripple answers to it, the
                    // texture is not delivered this frame.
                    RenderRipple ripple = manager.GetRipple(m_cameraDepthOffset);
                    if (ripple != null)
                    {
                        ripple.UpdateRippleTexture(m_rippleTexture);
                    }
                }
            }
        }

        //--------------------------------------------
        // 波のリップルテクスチャを更新.
        //--------------------------------------------
        private void UpdateWaveBuffer(int pass)
        {
            // Removing everything first keeps exactly one copy of m_commandBuffer attached; adding
            // it each frame without this would queue the step again on every render.
            m_camera.RemoveAllCommandBuffers();

            int waveBufferCount = m_waveBuffer.Length;
            // Adding the count before the modulo keeps the result non-negative: with the target at
            // 0 the previous index is (0 - 1 + 3) % 3 = 2 and the one before is (0 - 2 + 3) % 3 =
            // 1.
            int previousIndex = (m_currentTargetIdx - 1 + waveBufferCount) % waveBufferCount;
            int beforePreviousIndex = (m_currentTargetIdx - 2 + waveBufferCount) % waveBufferCount;

            // 前の波のプロパティを設定.
            {
                int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._RipplePrevBuffer1st);
                m_material.SetTexture(id, m_waveBuffer[previousIndex]);
            }

            // 前々の波のプロパティを設定.
            {
                int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._RipplePrevBuffer2nd);
                m_material.SetTexture(id, m_waveBuffer[beforePreviousIndex]);
            }

            // Deformationのプロパティを設定.
            {
                int id = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._RippleBuffer);
                // Binds the texture this camera renders into, made in Start, as a third input to
                // the step.
                m_material.SetTexture(id, m_renderTexture);
            }

            m_commandBuffer.Clear();
            // The step reads the previous state as source and writes the current target; it is
            // only recorded here and runs when this camera reaches AfterForwardOpaque.
            m_commandBuffer.Blit(m_waveBuffer[previousIndex], m_waveBuffer[m_currentTargetIdx], m_material.material, pass);
            m_camera.AddCommandBuffer(CameraEvent.AfterForwardOpaque, m_commandBuffer);

            // Advances the ring 0 to 1 to 2 and back to 0; m_rippleTexture follows the new index
            // and is published in OnPostRender after this render.
            m_currentTargetIdx = (m_currentTargetIdx + 1) % waveBufferCount;
            m_rippleTexture = m_waveBuffer[m_currentTargetIdx];
        }
    }
}
