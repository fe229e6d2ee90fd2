/*
 * Renders one group of coplanar reflection planes into the reflection buffer as a mirrored view of
 * the main camera. Start builds the mirror matrix about the group's plane and also rebuilds the
 * static mask materials and command buffers that every instance shares, from the static meshes
 * RenderCameraReflection sets. Each LateUpdate enables the camera only when the group's bounds and
 * at least one plane's bounds pass the frustum test, then copies the main camera and mirrors its
 * view. OnPreCull sets global stencil state so replacement-shaded objects draw only where the
 * stencil equals this camera's reference. OnPreRender lets the first camera of the frame clear and
 * attach the mask buffers, while later cameras draw without clearing.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Garveto
{
    /// <summary>
    /// 反射カメラ.
    /// </summary>
    public class RenderCameraReflectionSub : RenderCameraBase
    {
        /// <summary>
        /// One material per combined mesh, with stencil reference i+1. Every instance's Start
        /// replaces the array.
        /// </summary>
        private static Material[] s_maskMaterial = null;
        /// <summary>
        /// 反射平面描画CommandBuffer.
        /// </summary>
        private static CommandBuffer[] s_commandBuffer = null;
        public static Mesh[] s_reflectionMesh = null;
        public static Shader s_maskShader = null;

        //============================================
        private Matrix4x4 m_matrixOffset = Matrix4x4.identity;
        /// <summary>
        /// These public fields are set by RenderCameraReflection before Start runs.
        /// </summary>
        public RenderCameraReflection m_root = null;
        public Bounds m_allBounds = new Bounds();
        public Bounds[] m_reflectionBounds = null;
        public Plane m_cameraPlane;
        public int m_depthOffset;
        public int m_stencilRef;
        public float m_farClipOffset;
        public Color m_clearColor = Color.black;
        //============================================
        private Matrix4x4 m_matrixOffsetInv;
        /// <summary>
        /// Plane normal in xyz and distance in w, sent to shaders in OnPreRender.
        /// </summary>
        private Vector4 m_cameraPlaneParam;
        private Shader m_replacedShader;

        /// <summary>
        /// Awake時のコールバック
        /// </summary>
        protected void Awake()
        {
            this.m_camera = this.GetComponent<Camera>();
            if (this.m_camera == null)
            {
                GameObject.Destroy(this);
                return;
            }
        }

        /// <summary>
        /// Start時のコールバック
        /// </summary>
        protected void Start()
        {
            // Adds to the depth copied from the template camera.
            this.m_camera.depth += this.m_depthOffset;
            // A negative mask falls back to the root's collected layer mask.
            if (this.m_camera.cullingMask < 0)
            {
                this.m_camera.cullingMask = this.m_root.cameraLayer;
            }
            this.m_camera.aspect = (float)RenderManager.MainBufferWidth / RenderManager.MainBufferHeight;
            this.m_camera.backgroundColor = this.m_clearColor;

            this.m_replacedShader = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.REPLACED_REFLECTION);
            // Without the replacement shader, the component removes itself before any mirror or
            // mask setup.
            if (this.m_replacedShader == null)
            {
                GameObject.Destroy(this);
                return;
            }

            // Objects are drawn with the replacement shader's subshader matching their
            // "GarvetoReflection" tag. Objects whose shaders lack that tag are not drawn.
            this.m_camera.SetReplacementShader(this.m_replacedShader, "GarvetoReflection");

            // 反射平面で鏡映する行列とその逆行列をセットします
            Quaternion rot = Quaternion.identity;
            // The matrices below apply right to left. For the plane y=2 (normal up, distance -2),
            // p0 is (0,-2,0). Point (0,5,0) moves to (0,3,0), flips to (0,-3,0) and moves back to
            // (0,-1,0), its mirror image.
            rot.SetFromToRotation(this.m_cameraPlane.normal, Vector3.up);

            Vector3 p0 = this.m_cameraPlane.distance * this.m_cameraPlane.normal;
            this.m_matrixOffset = Matrix4x4.TRS(p0, Quaternion.identity, Vector3.one) * this.m_matrixOffset;
            this.m_matrixOffset = Matrix4x4.TRS(Vector3.zero, rot, Vector3.one) * this.m_matrixOffset;
            this.m_matrixOffset = Matrix4x4.Scale(new Vector3(1.0f, -1.0f, 1.0f)) * this.m_matrixOffset;
            this.m_matrixOffset = Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(rot), Vector3.one) * this.m_matrixOffset;
            this.m_matrixOffset = Matrix4x4.TRS(-p0, Quaternion.identity, Vector3.one) * this.m_matrixOffset;
            this.m_matrixOffsetInv = this.m_matrixOffset.inverse;

            // 反射平面のパラメータ(法線と原点からの距離)
            Vector3 pos = this.m_cameraPlane.distance * this.m_cameraPlane.normal;
            Vector3 nor = this.m_cameraPlane.normal.normalized;
            // With a unit normal, this dot product equals the plane distance. The plane y=2 gives
            // (0,1,0,-2).
            float cd = Vector3.Dot(nor, pos);
            this.m_cameraPlaneParam = new Vector4(nor.x, nor.y, nor.z, cd);

            // Mask material i gets stencil reference i+1, matching the reference that group i's
            // camera tests against.
            if (s_maskShader != null && s_reflectionMesh != null && s_reflectionMesh.Length > 0)
            {
                s_maskMaterial = new Material[s_reflectionMesh.Length];
                for (int i = 0; i < s_reflectionMesh.Length; i++)
                {
                    s_maskMaterial[i] = new Material(s_maskShader);
                    s_maskMaterial[i].SetInt("_StencilRef", i + 1);
                }
            }
            else
            {
                s_maskMaterial = null;
            }

            if (s_maskMaterial != null)
            {
                s_commandBuffer = new CommandBuffer[2];
                s_commandBuffer[0] = new CommandBuffer();
                s_commandBuffer[1] = new CommandBuffer();
                for (int i = 0; i < s_reflectionMesh.Length; i++)
                {
                    s_commandBuffer[0].DrawMesh(s_reflectionMesh[i], Matrix4x4.identity, s_maskMaterial[i], 0, 0);
                }
                s_commandBuffer[1].Blit(BuiltinRenderTextureType.CameraTarget, BuiltinRenderTextureType.CameraTarget, s_maskMaterial[0], 1);
            }
            else
            {
                s_commandBuffer = null;
            }
        }

        /// <summary>
        /// Update時のコールバック
        /// </summary>
        protected void Update()
        {
        }

        /// <summary>
        /// LateUpdate時のコールバック
        /// </summary>
        protected override void LateUpdate()
        {
            // The target buffer is set again every frame before visibility is checked.
            SetTargetBuffer(RenderManager.ReflectionBuffer);

            // Enabled first, so each failed check below can turn it off.
            m_camera.enabled = true;

            //============================================================================
            Camera main = RenderCameraUtility.mainCamera;
            if (main == null)
            {
                m_camera.enabled = false;
            }

            if (this.m_root == null)
            {
                m_camera.enabled = false;
            }

            // The group's union bounds are tested first as a cheap rejection.
            if (!RenderCameraUtility.TestPlanesAABB(this.m_allBounds))
            {
                m_camera.enabled = false;
            }
            //============================================================================
            if (m_camera.enabled)
            {
                // Stays disabled unless at least one individual plane's bounds pass the test.
                m_camera.enabled = false;
                for (int i = 0; i < this.m_reflectionBounds.Length; i++)
                {
                    if (!RenderCameraUtility.TestPlanesAABB(this.m_reflectionBounds[i]))
                    {
                        continue;
                    }

                    m_camera.enabled = true;
                    break;
                }
            }
            //============================================================================
            if (m_camera.enabled)
            {
                // The main camera is non-null here, because a null main camera disabled this one.
                RenderCameraUtility.CopyCameraRenderParameter(main, m_camera);
                m_camera.farClipPlane += this.m_farClipOffset;
                // Resetting makes the view follow the transform again. Without it, the mirror
                // would be multiplied onto last frame's already-mirrored matrix.
                m_camera.ResetWorldToCameraMatrix();
                // World points are mirrored first and then viewed, so the scene renders reflected.
                m_camera.worldToCameraMatrix = m_camera.worldToCameraMatrix * this.m_matrixOffset;
                UpdateTestPlanes();
                base.LateUpdate();
            }
        }

        protected void OnPreCull()
        {
            // 置換シェーダーのステンシルパラメータを設定
            Shader.SetGlobalInt(RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gReflectionStencilRef), this.m_stencilRef);
            Shader.SetGlobalInt(RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gReflectionStencilReadMask), 0xff);
            Shader.SetGlobalInt(RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gReflectionStencilWriteMask), 0x00);
            Shader.SetGlobalInt(RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gReflectionStencilComp), (int)UnityEngine.Rendering.CompareFunction.Equal);
            Shader.SetGlobalInt(RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gReflectionStencilPass), (int)UnityEngine.Rendering.StencilOp.Keep);
            Shader.SetGlobalInt(RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gReflectionStencilFail), (int)UnityEngine.Rendering.StencilOp.Keep);
            Shader.SetGlobalInt(RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gReflectionStencilZFail), (int)UnityEngine.Rendering.StencilOp.Keep);
        }

        protected void OnPreRender()
        {
            // コマンドバッファは空になるはずだが 念のため
            m_camera.RemoveAllCommandBuffers();

            if (this.m_root != null)
            {
                int drawCount = this.m_root.GetDrawCount();
                // Only the first sub camera to pre-render this frame takes this branch.
                if (drawCount == 0)
                {
                    int cameraCount = this.m_root.GetCameraCount();

                    int gReflectionMaskMatrix = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gReflectionMaskMatrix);
                    Shader.SetGlobalMatrix(gReflectionMaskMatrix, m_matrixOffsetInv);

                    // ここで Command Buffer の ステンシルマスク作成を Stencil Buffer にセットしている
                    int gReflectionDepthWrite = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._gReflectionDepthWrite);
                    // Depth writing in the reflection shaders is turned on only when more than one
                    // sub camera exists.
                    if (cameraCount > 1)
                    {
                        Shader.SetGlobalInt(gReflectionDepthWrite, 1);
                    }
                    else
                    {
                        Shader.SetGlobalInt(gReflectionDepthWrite, 0);
                    }

                    if (s_commandBuffer != null)
                    {
                        m_camera.AddCommandBuffer(CameraEvent.BeforeForwardOpaque, s_commandBuffer[0]);
                        if (cameraCount > 1)
                        {
                            // The blit buffer is attached only with more than one camera.
                            m_camera.AddCommandBuffer(CameraEvent.BeforeForwardOpaque, s_commandBuffer[1]);
                        }
                    }

                    // 最初のカメラは背景色でクリア
                    m_camera.clearFlags = CameraClearFlags.SolidColor;

                    // Bumping the count sends every later camera this frame into the no-clear
                    // branch.
                    this.m_root.IncDrawCount();
                }
                else
                {
                    // 2つ目以降はクリアしない
                    m_camera.clearFlags = CameraClearFlags.Nothing;
                }
            }

            RenderParameterManager ps = RenderManager.ParameterManager;
            if (ps != null)
            {
                // Each camera publishes its own plane just before it renders.
                ps.SetParameterVector4(RenderParameterManager.ID._gReflectionPlane, this.m_cameraPlaneParam);
            }
        }
    }
}
