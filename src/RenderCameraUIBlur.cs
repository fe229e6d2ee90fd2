/*
 * Blurs whatever is already in the frame buffer and blends the blur back over it by blurRate. The
 * camera clears nothing and culls no objects, so its only work is OnRenderImage. UpdateBlurRate,
 * run in Start and every Update, enables the camera only while the rate is above zero.
 * OnRenderImage downsamples into a two-buffer swap chain, blurs with passes 0 to 2 and composites
 * with pass 3. It falls back to a plain copy when the material is missing or blur is off.
 */
using UnityEngine;

namespace Garveto
{
    //------------------------------------------
    // UIブラーの計算用のカメラ.
    //------------------------------------------
    public class RenderCameraUIBlur : BaseMonoBehaviour
    {
        [SerializeField] public RenderPostEffectBlurParam m_param; // ブラーのパラメータ.

        [System.NonSerialized] private Camera           m_camera    = null; // カメラ.
        [SerializeField] private Material       m_material  = null; // マテリアル.
        [SerializeField] private Shader         m_shader    = null; // ブラーのシェーダ.
        [System.NonSerialized]private RenderSwapChain    m_swapChain = new RenderSwapChain();    // ブラー計算用のスワップチェイン. 
        
        public float blurRate
        {
            get
            {
                return m_param.m_blurRate;
            }
            set
            {
                m_param.m_blurRate = value;
            }
        }

        //--------------------------------------------
        // モード更新.
        //--------------------------------------------
        private void UpdateBlurRate()
        {
            bool isActive = m_camera.enabled;

            // A rate of zero or below turns blur off; the camera is then disabled, so
            // OnRenderImage does not run and the frame buffer is left as it is.
            if (m_param.m_blurRate <= 0)
            {
                m_param.m_isEnable = false;
            }
            else
            {
                m_param.m_isEnable = true;
            }
            m_camera.enabled = false;
            
            if (m_param.m_isEnable)
            {
                m_camera.enabled = true;
            }
        }

        //--------------------------------------------
        // 初期化.
        //--------------------------------------------
        private void Awake()
        {
            m_camera = GetComponent<Camera>();
            if (m_camera == null)
            {
                // Unlike the other cameras here, this destroys the whole game object, not just the
                // component.
                Destroy(gameObject);
                return;
            }

            // カリング前に適用NearとFarを設定クリア色をNoneにすることでカメラを描画する際にクリアしない.
            m_camera.depth = (int)RenderCameraUtility.E_CAMERA_DEPTH.UI_BLUR;
            // No clearing and an empty mask mean the camera draws no objects and keeps the buffer
            // content, which OnRenderImage then receives as source.
            m_camera.clearFlags = CameraClearFlags.Nothing;
            m_camera.cullingMask = 0;
            m_camera.orthographic = true;                    // カメラの投影設定をOrthograhic(正射影)に変更.
            m_camera.orthographicSize = 1;
            m_camera.nearClipPlane = 0.5f;
            m_camera.farClipPlane = 1;

            // Initialize runs first so the three values set below override its defaults.
            m_param.Initialize();
            
            m_param.m_downSampleCount   = 2;
            
            m_param.m_blurSize          = 5.0f;
            //2パスの繰り返し回数.
            m_param.m_blurIteration     = 2;

            //シェーダを取得.
            m_shader = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.POST_EFFECT_BLUR);
            if (m_shader != null)
            {
                // If the shader is missing, m_material stays null and OnRenderImage only copies
                // source to destination.
                m_material = new Material(m_shader);
            }
        }

        //--------------------------------------------
        // 終了処理.
        //--------------------------------------------
        private void OnDestroy()
        {
            if (m_swapChain != null)
            {
                m_swapChain.DeleteBuffers();
            }
        }

        //--------------------------------------------
        // 開始処理.
        //--------------------------------------------
        private void Start()
        {
            UpdateBlurRate();
        }

        //--------------------------------------------
        // 常時更新処理.
        //--------------------------------------------
        private void Update()
        {
            RenderCameraManager renderCameraManager = RenderManager.CameraManager;
            if (renderCameraManager != null)
            {
                RenderCameraUIBlur renderCameraUIBlur = renderCameraManager.uiBlur;
            }

            // レンダーテクスチャへ出力する.
            // ブラー計算する対象のテクスチャ.
            m_camera.targetTexture = RenderManager.FrameBuffer;

            UpdateBlurRate();
        }

        public void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if ((m_material == null) || (m_param.m_isEnable == false))
            {
                Graphics.Blit(source, destination);
                return;
            }

            // RT サイズ決定.
            int width = source.width >> m_param.m_downSampleCount;
            int height = source.height >> m_param.m_downSampleCount;
            RenderTextureFormat format = source.format;
            FilterMode filter = FilterMode.Bilinear;

            //バッファを２個確保できなかったら処理しない.
            if (m_swapChain != null && m_swapChain.Update(2, width, height, 0, 1, format, filter))
            {
                // The swap chain was asked for two buffers at the reduced size with the source's
                // format, and this block runs only when it reports success.
                RenderTexture[] buffers = m_swapChain.buffers;
                
                // Passes 0, 1 and 2 of the blur material do the blur, and the result read by the
                // composite below is in buffers[0].
                RenderUtility.BlurRenderTexture(source, buffers[0], buffers[1], m_material, m_param.m_downSampleCount,
                    m_param.m_blurIteration, m_param.m_blurSize, 0, 1, 2);

                m_material.SetTexture("_OriginalTex", source);
                m_material.SetFloat("_BlendRate", m_param.m_blurRate);
                // Pass 3 takes the blurred buffers[0] as source plus the original frame and
                // blurRate, and writes the final image; the same rate also decides whether blur
                // runs at all.
                Graphics.Blit(buffers[0], destination, m_material, 3);	// 合成パスは 3.
            }
        }
    }
}
