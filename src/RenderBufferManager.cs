/*
 * Creates and holds the render targets and shadow maps, sized from the screen and the quality
 * level. Each kind of target has two slots. When the screen size or shadow size changes, the index
 * flips to the other slot, that slot's old textures are released and new ones are created, and
 * every buffer property then reads the new slot. Initialize and each Update build the screen
 * targets first and the shadow maps second, because the shadow size is scaled by the screen width
 * the first step records. LateUpdate copies the main buffer into its copy when a copy has been
 * requested, which needs SetUpShader to have created the copy material.
 */
using System;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// The [NonSerialized] fields below keep textures and sizes out of Unity serialization, so they
    /// exist only at run time.
    /// </summary>
    [Serializable]
    public class RenderBufferManager
    {
        public enum RenderTextureKind
        {
            FrameBuffer,
            Main,
            MainCopy,
            Sub,
            Reflection,
            Transparent,
            Bloom,
            Distortion2D,
            GenePrepass,
            GenePostpass,
            Dummy,
            Distortion3D,
        }

        public enum RenderShadowTextureKind
        {
            Shadow,
            ShadowTmp,
            ShadowDummy,
        }

        /// <summary>
        /// frameBuffer is always null, because CreateRenderTexture stores null in that slot; Unity
        /// treats a null RenderTexture as the screen for Blit and camera targets.
        /// </summary>
        public RenderTexture frameBuffer { get { return m_renderTexture[(int)RenderTextureKind.FrameBuffer][m_renderTextureIndex]; } }
        public RenderTexture mainBuffer { get { return m_renderTexture[(int)RenderTextureKind.Main][m_renderTextureIndex]; } }
        public RenderTexture mainCopyBuffer { get { return m_renderTexture[(int)RenderTextureKind.MainCopy][m_renderTextureIndex]; } }
        public RenderTexture subBuffer { get { return m_renderTexture[(int)RenderTextureKind.Sub][m_renderTextureIndex]; } }
        public RenderTexture shadowBuffer { get { return m_shadowTexture[(int)RenderShadowTextureKind.Shadow][m_shadowTextureIndex]; } }
        public RenderTexture shadowTmpBuffer { get { return m_shadowTexture[(int)RenderShadowTextureKind.ShadowTmp][m_shadowTextureIndex]; } }
        public RenderTexture shadowDummyBuffer { get { return m_shadowTexture[(int)RenderShadowTextureKind.ShadowDummy][m_shadowTextureIndex]; } }
        public RenderTexture reflectionBuffer { get { return m_renderTexture[(int)RenderTextureKind.Reflection][m_renderTextureIndex]; } }
        public RenderTexture transparentBuffer { get { return m_renderTexture[(int)RenderTextureKind.Transparent][m_renderTextureIndex]; } }
        public RenderTexture bloomBuffer { get { return m_renderTexture[(int)RenderTextureKind.Bloom][m_renderTextureIndex]; } }
        public RenderTexture distortion2DBuffer { get { return m_renderTexture[(int)RenderTextureKind.Distortion2D][m_renderTextureIndex]; } }
        public RenderTexture genePrepassBuffer { get { return m_renderTexture[(int)RenderTextureKind.GenePrepass][m_renderTextureIndex]; } }
        public RenderTexture genePostpassBuffer { get { return m_renderTexture[(int)RenderTextureKind.GenePostpass][m_renderTextureIndex]; } }
        public RenderTexture dummyBuffer { get { return m_renderTexture[(int)RenderTextureKind.Dummy][m_renderTextureIndex]; } }
        /// <summary>
        /// Created only at High quality; at other levels the rebuild does not fill this slot.
        /// </summary>
        public RenderTexture distortion3DBuffer { get { return m_renderTexture[(int)RenderTextureKind.Distortion3D][m_renderTextureIndex]; } }

        /// <summary>
        /// The slot, 0 or 1, that every render texture property reads; each rebuild flips it.
        /// </summary>
        [System.NonSerialized]
        private int m_renderTextureIndex = 0;
        [System.NonSerialized]
        public RenderTexture[][] m_renderTexture = null;
        [System.NonSerialized]
        private int m_shadowTextureIndex = 0;
        [System.NonSerialized]
        public RenderTexture[][] m_shadowTexture = null;
        [System.NonSerialized]
        public RenderTexture m_emptyTexture = null;
        [System.NonSerialized]
        private int m_screenWidth = 0;
        [System.NonSerialized]
        private int m_screenHeight = 0;
        /// <summary>
        /// Size overrides; values of 0 or less, the default, fall back to Screen.width and
        /// Screen.height.
        /// </summary>
        [System.NonSerialized]
        private int m_screenWidthSetting = -1;
        [System.NonSerialized]
        private int m_screenHeightSetting = -1;
        [System.NonSerialized]
        private int m_mainBufferWidth = 0;
        [System.NonSerialized]
        private int m_mainBufferHeight = 0;
        /// <summary>
        /// Anti-alias override; a negative value, the default, keeps the quality-based sample
        /// count.
        /// </summary>
        [System.NonSerialized]
        private int m_mainBufferAntiAlias = -1;
        [System.NonSerialized]
        private int m_shadowBufferWidth = 0;
        [System.NonSerialized]
        private int m_shadowBufferHeight = 0;
        /// <summary>
        /// Shadow size multiplier; a value of 0 or less leaves the base size unscaled.
        /// </summary>
        [System.NonSerialized]
        private float m_shadowBufferScale = -1;
        /// <summary>
        /// Counts the users that want the main buffer copied on every frame, raised and lowered
        /// through IncCopyCount and DecCopyCount. m_isCopyMain instead requests a single copy and
        /// is cleared once that copy is made.
        /// </summary>
        [System.NonSerialized]
        private int m_copyMainCount = 0;
        [System.NonSerialized]
        private bool m_isCopyMain = false;
        /// <summary>
        /// m_fullScreen is the last observed Screen.fullScreen, and m_fullScreenChange is the
        /// wanted state; CreateRenderTexture reconciles the two.
        /// </summary>
        [System.NonSerialized]
        private bool m_fullScreen = false;
        [System.NonSerialized]
        private bool m_fullScreenChange = false;
        [System.NonSerialized]
        private bool m_defaultFullScreen = false;

        [System.NonSerialized]
        private bool m_hdrFlag = false;

        [System.NonSerialized]
        private bool m_captureMode = false;

        [System.NonSerialized]
        private Action m_emptyBufferCallback = null;
        [System.NonSerialized]
        private RenderResourceMaterial m_material;

        public int screenWidth { get { return m_screenWidth; } }
        public int screenHeight { get { return m_screenHeight; } }
        /// <summary>
        /// Uses the requested screen size, not the letterboxed buffer size. Before the first build
        /// both values are 0, and the division gives NaN.
        /// </summary>
        public float screenAspect { get { return (float)screenWidth / (float)screenHeight; } }
        public bool screenFullScreen { get { return m_fullScreen; } }

        public int mainBufferWidth { get { return m_mainBufferWidth; } }
        public int mainBufferHeight { get { return m_mainBufferHeight; } }

        public float shadowBufferScale
        {
            get { return m_shadowBufferScale; }
            set {  m_shadowBufferScale = value; }
        }
        public int copyMainCount { get { return m_copyMainCount; } }
        public bool isCopyMain
        {
            set { m_isCopyMain = value; }
        }
        public bool captureMode { get { return m_captureMode; } }

        public void IncCopyCount()
        {
            m_copyMainCount++;
        }
        public void DecCopyCount()
        {
            m_copyMainCount--;
        }

        public RenderBufferManager()
        {
        }

        /// <summary>
        /// Takes the current full-screen state as both the observed and the wanted state, so the
        /// first reconcile changes nothing.
        /// </summary>
        public void Initialize()
        {
            m_defaultFullScreen = Screen.fullScreen;
            m_fullScreen = m_defaultFullScreen;
            m_fullScreenChange = m_defaultFullScreen;
            CreateRenderTexture();
            CreateShadowTexture(m_shadowBufferScale);
        }

        public void SetDefault()
        {
        }
        
        /// <summary>
        /// Must run before any copy: without this material, CopyMainToMainCopy skips the blit and
        /// leaves m_isCopyMain set.
        /// </summary>
        public void SetUpShader()
        {
            m_material = new RenderResourceMaterial(RenderResourceShaderCache.E_SHADER_TYPE.SYSTEM_COPY);
        }

        /// <summary>
        /// Both builders return early unless the screen or shadow size differs from the recorded
        /// one.
        /// </summary>
        public void Update()
        {
            CreateRenderTexture();
            CreateShadowTexture(m_shadowBufferScale);
        }

        public void LateUpdate()
        {
            CopyMainToMainCopy();
        }

        /// <summary>
        /// With letterboxing, the result is the largest 16:9 area inside the screen. A 2560x1080
        /// screen is wider than 16:9, so the height is kept and the width becomes 1920; a 1024x768
        /// screen keeps its width and gets a height of 576.
        /// </summary>
        private void CalcMainBufferSize(out float width, out float height, int screenWidth, int screenHeight)
        {
            if (RenderManager.IsNeedLetterBox())
            {
                if ((float)screenWidth / (float)screenHeight > 16.0f / 9.0f)
                {
                    width = 16.0f * (float)screenHeight / 9.0f;
                    height = (float)screenHeight;
                }
                else
                {
                    width = (float)screenWidth;
                    height = 9.0f * (float)screenWidth / 16.0f;
                }
                // Results within one pixel of the screen size snap to it: 1366x768 gives a width
                // of 1365.33, which becomes 1366.
                if (Mathf.Abs(width - screenWidth) <= 1.0f)
                {
                    width = (float)screenWidth;
                }
                if (Mathf.Abs(height - screenHeight) <= 1.0f)
                {
                    height = screenHeight;
                }
            }
            else
            {
                width = (float)screenWidth;
                height = (float)screenHeight;
            }
        }

        private void CopyMainToMainCopy()
        {
            // A copy is made when the count is non-zero or a one-off copy has been requested. The
            // count is not consumed here, so counted copies repeat on every frame until
            // DecCopyCount brings it back to 0.
            if (this.copyMainCount == 0 && !m_isCopyMain)
            {
                return;
            }
            if (m_material == null)
            {
                return;
            }
            if (m_material.material == null)
            {
                return;
            }
            // Uses pass 0 of the system copy shader.
            Graphics.Blit(this.mainBuffer, this.mainCopyBuffer, m_material.material, 0);
            m_isCopyMain = false;
        }

        private void CreateRenderTexture()
        {
            // If the actual full-screen state differs from the last observed one, it was changed
            // elsewhere and becomes the wanted state. Otherwise, a wanted state that differs from
            // the observed one is applied to Screen.fullScreen.
            bool toFullScreen = (m_fullScreen != Screen.fullScreen);
            bool isChanged = (m_fullScreen != m_fullScreenChange);
            if (toFullScreen)
            {
                m_fullScreenChange = Screen.fullScreen;
            }
            else
            {
                if (isChanged)
                {
                    Screen.fullScreen = m_fullScreenChange;
                }
            }
            m_fullScreen = Screen.fullScreen;

            int nowScreenWidth = Screen.width;
            int nowScreenHeight = Screen.height;

            int newScreenWidth = nowScreenWidth;
            if (m_screenWidthSetting > 0)
            {
                newScreenWidth = m_screenWidthSetting;
            }
            int newScreenHeight = nowScreenHeight;
            if (m_screenHeightSetting > 0)
            {
                newScreenHeight = m_screenHeightSetting;
            }
            // The comparison is against the requested size, which is recorded only after a
            // successful build, so the first call always builds.
            if (m_screenWidth == newScreenWidth &&
                m_screenHeight == newScreenHeight)
            {
                return;
            }

            if (m_renderTexture == null)
            {
                // Creates one array per RenderTextureKind, each with two slots.
                m_renderTexture = new RenderTexture[Enum.GetNames(typeof(RenderTextureKind)).Length][];
                if (m_renderTexture == null)
                {
                    return;
                }
                for (int i = 0; i < m_renderTexture.Length; ++i)
                {
                    m_renderTexture[i] = new RenderTexture[2];
                }
            }
            // Flips to the other slot and releases what it held from the build before last; the
            // slot read until now is left untouched. Only textures that report IsCreated are
            // released and cleared, and others keep their reference until overwritten.
            m_renderTextureIndex = (++m_renderTextureIndex) & 1;
            //解除
            for (int i = 0; i < m_renderTexture.Length; ++i)
            {
                if (m_renderTexture[i][m_renderTextureIndex] != null)
                {
                    if (m_renderTexture[i][m_renderTextureIndex].IsCreated())
                    {
                        m_renderTexture[i][m_renderTextureIndex].Release();
                        m_renderTexture[i][m_renderTextureIndex] = null;
                    }
                }
            }

            //取得
            float mainBufferWidth, mainBufferHeight;
            CalcMainBufferSize(out mainBufferWidth, out mainBufferHeight, newScreenWidth, newScreenHeight);
            m_mainBufferWidth = (int)mainBufferWidth;
            m_mainBufferHeight = (int)mainBufferHeight;
            // The screen resolution is requested at the buffer size, so with letterboxing it is
            // requested at the 16:9 size.
            Screen.SetResolution(m_mainBufferWidth, m_mainBufferHeight, m_fullScreen);
            
            RenderTextureKind frameBuffer = RenderTextureKind.FrameBuffer;
            m_renderTexture[(int)frameBuffer][m_renderTextureIndex] = null;

            RenderTextureKind mainBuffer = RenderTextureKind.Main;
            RenderTextureKind mainCopyBuffer = RenderTextureKind.MainCopy;
            RenderTextureKind subBuffer = RenderTextureKind.Sub;

            // The sample count is 2 by default and 4 at High; m_mainBufferAntiAlias replaces the
            // result when it is 0 or more.
            int antiAlias = 2;
            if (RenderQuality.kind == RenderQuality.QualityKind.High)
            {
                if (RenderUtility.IsPS4Pro())
                {
                    //PS4 ProはアンチAさらに増やす
                    antiAlias = 8;
                }
                else
                {
                    antiAlias = 4;
                }
            }
            if (m_mainBufferAntiAlias >= 0)
            {
                antiAlias = m_mainBufferAntiAlias;
            }
            // HDR selects a half-float format for main, copy and sub; main and copy get a 24-bit
            // depth buffer, and sub gets none.
            if (m_hdrFlag)
            {
                m_renderTexture[(int)mainBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)mainBufferWidth, (int)mainBufferHeight,
                                                                                                        24, RenderTextureFormat.ARGBHalf, FilterMode.Bilinear, antiAlias);
                m_renderTexture[(int)mainCopyBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)mainBufferWidth, (int)mainBufferHeight,
                                                                                                        24, RenderTextureFormat.ARGBHalf, FilterMode.Bilinear, antiAlias);
                m_renderTexture[(int)subBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)mainBufferWidth, (int)mainBufferHeight,
                                                                                                        0, RenderTextureFormat.ARGBHalf, FilterMode.Bilinear, antiAlias);
            }
            else
            {
                m_renderTexture[(int)mainBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)mainBufferWidth, (int)mainBufferHeight,
                                                                                                        24, RenderTextureFormat.ARGB32, FilterMode.Bilinear, antiAlias);
                m_renderTexture[(int)mainCopyBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)mainBufferWidth, (int)mainBufferHeight,
                                                                                                        24, RenderTextureFormat.ARGB32, FilterMode.Bilinear, antiAlias);
                m_renderTexture[(int)subBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)mainBufferWidth, (int)mainBufferHeight,
                                                                                                        0, RenderTextureFormat.ARGB32, FilterMode.Bilinear, antiAlias);
            }

            // Lower qualities run reflection and transparency at half size: a 1920x1080 buffer
            // gives 960x540, and Distortion2D at a quarter gives 480x270.
            float resolusionScaleReflection = RenderQuality.kind == RenderQuality.QualityKind.High || RenderQuality.kind == RenderQuality.QualityKind.Middle ? 1.0f : 0.5f;
            RenderTextureKind reflectionBuffer = RenderTextureKind.Reflection;
            m_renderTexture[(int)reflectionBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)(mainBufferWidth * resolusionScaleReflection), (int)(mainBufferHeight * resolusionScaleReflection),
                                                                                                      24, RenderTextureFormat.ARGB32, FilterMode.Bilinear, 1);

            float resolusionScaleTransparent = RenderQuality.kind == RenderQuality.QualityKind.High || RenderQuality.kind == RenderQuality.QualityKind.Middle ? 1.0f : 0.5f;
            RenderTextureKind transparentBuffer = RenderTextureKind.Transparent;
            m_renderTexture[(int)transparentBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)(mainBufferWidth * resolusionScaleTransparent), (int)(mainBufferHeight * resolusionScaleTransparent),
                                                                                                      16, RenderTextureFormat.ARGB32, FilterMode.Bilinear, 1);

            float resolusionScaleBloom = 1.0f;
            RenderTextureKind bloomBuffer = RenderTextureKind.Bloom;
            m_renderTexture[(int)bloomBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)(mainBufferWidth * resolusionScaleBloom), (int)(mainBufferHeight * resolusionScaleBloom),
                                                                                                  0, RenderTextureFormat.ARGB32, FilterMode.Bilinear, antiAlias);

            float resolusionScaleDistortion2D = RenderQuality.kind == RenderQuality.QualityKind.High || RenderQuality.kind == RenderQuality.QualityKind.Middle ? 0.5f : 0.25f;
            RenderTextureKind distortion2DBuffer = RenderTextureKind.Distortion2D;
            m_renderTexture[(int)distortion2DBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)(mainBufferWidth * resolusionScaleDistortion2D), (int)(mainBufferHeight * resolusionScaleDistortion2D),
                                                                                                  0, RenderTextureFormat.ARGB32, FilterMode.Bilinear, 1);

            float resolusionScaleGenePrepass = 1.0f;
            RenderTextureKind genePrepassBuffer = RenderTextureKind.GenePrepass;
            m_renderTexture[(int)genePrepassBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)(mainBufferWidth * resolusionScaleGenePrepass), (int)(mainBufferHeight * resolusionScaleGenePrepass),
                                                                                                  24, RenderTextureFormat.ARGB32, FilterMode.Bilinear, 1);
            
            float resolusionScaleGenePostpass = 0.5f;
            RenderTextureKind genePostpassBuffer = RenderTextureKind.GenePostpass;
            m_renderTexture[(int)genePostpassBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)(mainBufferWidth * resolusionScaleGenePostpass), (int)(mainBufferHeight * resolusionScaleGenePostpass),
                                                                                                  24, RenderTextureFormat.ARGB32, FilterMode.Bilinear, 1);

            RenderTextureKind dummyBuffer = RenderTextureKind.Dummy;
            // Fixed at 4x4 whatever the screen size.
            m_renderTexture[(int)dummyBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture(4, 4,
                                                                                                0, RenderTextureFormat.ARGB32, FilterMode.Bilinear, 1);

            if (RenderQuality.kind == RenderQuality.QualityKind.High)
            {
                float resolusionScaleDistortion3D = 1.0f;
                RenderTextureKind distortion3DBuffer = RenderTextureKind.Distortion3D;
                m_renderTexture[(int)distortion3DBuffer][m_renderTextureIndex] = RenderUtility.CreateRenderTexture((int)(mainBufferWidth * resolusionScaleDistortion3D), (int)(mainBufferHeight * resolusionScaleDistortion3D),
                                                                                                      24, RenderTextureFormat.ARGB32, FilterMode.Bilinear, 1);
            }

            //リターン
            if (m_renderTexture[(int)mainBuffer][m_renderTextureIndex] == null)
            {
                return;
            }

            // The size is recorded only when the main buffer exists. If its creation returned
            // null, the sizes keep their old values, so the next Update flips slots and tries
            // again.
            m_screenWidth = newScreenWidth;
            m_screenHeight = newScreenHeight;
        }

        private void CreateShadowTexture(float shadowSizeScale = -1.0f)
        {
            if (m_shadowTexture == null)
            {
                m_shadowTexture = new RenderTexture[Enum.GetNames(typeof(RenderShadowTextureKind)).Length][];
                if (m_shadowTexture == null)
                {
                    return;
                }
                for (int i = 0; i < m_shadowTexture.Length; ++i)
                {
                    m_shadowTexture[i] = new RenderTexture[2];
                }
            }
            
            //取得
            float shadowBufferSize = 512.0f;
            // The base size is 512, or 1024 at High and Middle, multiplied by m_shadowBufferScale
            // when positive, then by the screen width over 1920: at High with a width of 1280 that
            // is 1024 × 1280 / 1920 = 682.
            if (RenderQuality.kind == RenderQuality.QualityKind.High || RenderQuality.kind == RenderQuality.QualityKind.Middle)
            {
                shadowBufferSize = 1024.0f;
            }
            if (shadowSizeScale > 0.0f)
            {
                shadowBufferSize *= shadowSizeScale;
            }

            //画面の大きさで補正
            shadowBufferSize *= (float)this.screenWidth/ 1920.0f;

            // While screenWidth is still 0, the size is 0, which equals the initial recorded size,
            // so no shadow maps exist until a screen size has been stored.
            int nowShadowBufferWidth = (int)shadowBufferSize;
            int nowShadowBufferHeight = (int)shadowBufferSize;
            if (m_shadowBufferWidth == nowShadowBufferWidth
            &&  m_shadowBufferHeight == nowShadowBufferHeight)
            {
                return;
            }
            // Uses the same two-slot flip and release as the screen targets.
            m_shadowTextureIndex = (++m_shadowTextureIndex) & 1;
            for (int i = 0; i < m_shadowTexture.Length; ++i)
            {
                if (m_shadowTexture[i][m_shadowTextureIndex] != null)
                {
                    if (m_shadowTexture[i][m_shadowTextureIndex].IsCreated())
                    {
                        m_shadowTexture[i][m_shadowTextureIndex].Release();
                        m_shadowTexture[i][m_shadowTextureIndex] = null;
                    }
                }
            }

            RenderShadowTextureKind shadowBuffer = RenderShadowTextureKind.Shadow;
            RenderShadowTextureKind shadowTmpBuffer = RenderShadowTextureKind.ShadowTmp;
            RenderShadowTextureKind shadowDummyBuffer = RenderShadowTextureKind.ShadowDummy;
            
            //取得
            RenderTextureFormat shadowFmt = RenderTextureFormat.ARGB32;
            // Prefers 16-bit RGB565, then ARGB1555, and falls back to ARGB32.
            if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGB565))
            {
                shadowFmt = RenderTextureFormat.RGB565;
            }
            else if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB1555))
            {
                shadowFmt = RenderTextureFormat.ARGB1555;
            }
            // Shadow maps are square.
            m_shadowTexture[(int)shadowBuffer][m_shadowTextureIndex] = RenderUtility.CreateRenderTexture((int)shadowBufferSize, (int)shadowBufferSize,
                                                                                                  0, shadowFmt, FilterMode.Bilinear, 1);
            m_shadowTexture[(int)shadowTmpBuffer][m_shadowTextureIndex] = RenderUtility.CreateRenderTexture((int)shadowBufferSize, (int)shadowBufferSize,
                                                                                                  0, shadowFmt, FilterMode.Bilinear, 1);
            m_shadowTexture[(int)shadowDummyBuffer][m_shadowTextureIndex] = RenderUtility.CreateRenderTexture(4, 4,
                                                                                                  0, shadowFmt, FilterMode.Bilinear, 1);

            m_shadowBufferWidth = (int)shadowBufferSize;
            m_shadowBufferHeight = (int)shadowBufferSize;
        }

        /// <summary>
        /// Only a fullScreen value of 1 selects full screen. Buffers are not rebuilt here; the next
        /// Update rebuilds them once Screen.width or Screen.height differs from the recorded size.
        /// </summary>
        public void RebuildMainBuffer(int width, int height, int fullScreen, bool hdr = false, bool capture = false)
        {
            Screen.SetResolution(width, height, fullScreen == 1);
        }
    }
}
