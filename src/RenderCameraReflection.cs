/*
 * On each active-scene change, this code scans the scene's renderers for materials flagged by
 * shader defines, collects the reflection planes (creating one over the flagged renderers' bounds
 * if the scene has none), groups coplanar planes, and builds one child camera with
 * RenderCameraReflectionSub per group. Group data goes to each sub camera directly, while the
 * combined plane meshes and the mask shader go through static fields on RenderCameraReflectionSub.
 * A shared ReflectionSubCameraData counts sub-camera draws per frame: Update resets it, and the
 * sub cameras increment it so that the first one each frame clears and builds the stencil mask.
 * InitializeSceneSetUp pushes the far-clip offset to existing sub cameras, and TestPlanesAABB asks
 * every sub camera whether bounds are visible.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// 反射用のカメラ制御。
    /// </summary>
    public class RenderCameraReflection : BaseMonoBehaviour
    {
        /// <summary>
        /// カメラ.
        /// </summary>
        private Camera m_camera = null;
        /// <summary>
        /// One child GameObject per reflection group. They are destroyed and rebuilt on every scene
        /// change.
        /// </summary>
        private GameObject[] m_cameraObject = null;
        /// <summary>
        /// Sub-camera components at the same indices as m_cameraObject. This is null until
        /// ActiveSceneChanged builds cameras, and TestPlanesAABB reads it.
        /// </summary>
        private RenderCameraReflectionSub[] m_cameraSub = null;
        /// <summary>
        /// Layer bitmask rebuilt in ActiveSceneChanged. A sub camera uses it as its culling mask
        /// when its own mask is negative.
        /// </summary>
        private int m_cameraLayer = 0;
        /// <summary>
        /// 反射平面.
        /// </summary>
        private RenderReflectionPlane[] m_reflectionPlanes = null;
        /// <summary>
        /// One entry per group of coplanar planes. Entry i feeds sub camera i, depth offset i+1 and
        /// stencil reference i+1.
        /// </summary>
        private List<ReflectionData> m_reflectionData = null;
        /// <summary>
        /// Renderers with a material that passes the Map-category check. A renderer is added once
        /// per matching material, so it can appear more than once.
        /// </summary>
        private List<Renderer> m_targetRenderers = new List<Renderer>();
        /// <summary>
        /// 反射対象オブジェクトまでのバウンディング.
        /// </summary>
        private Bounds m_targetBounds = new Bounds();
        /// <summary>
        /// Added to each sub camera's far clip plane. It comes from the global render parameters.
        /// </summary>
        private float m_farClipOffset = 0.0f;
        /// <summary>
        /// Shared between this object and its sub cameras. It holds this frame's draw count and the
        /// number of sub cameras built.
        /// </summary>
        private ReflectionSubCameraData m_subCameraData = new ReflectionSubCameraData();
        public Shader m_maskShader = null;

        /// <summary>
        /// 反射用データ.
        /// (カメラ登録拡張のため 一旦つくった)
        /// </summary>
        public class ReflectionData
        {
            /// <summary>
            /// Union of the bounds of every plane in the group. Sub cameras cull against it before
            /// testing individual planes.
            /// </summary>
            public Bounds m_allBounds;
            public List<Bounds> m_reflectionBounds;
            public List<Mesh> m_reflectionMesh;
            /// <summary>
            /// Plane of the first plane in the group. Later planes join only if their center lies
            /// within 0.02 of it and their normal nearly matches.
            /// </summary>
            public Plane m_cameraPlane;
            /// <summary>
            /// Taken from the first plane of the group. It is applied to the sub camera only when
            /// it is zero or greater.
            /// </summary>
            public int m_cullingMask;
            /// <summary>
            /// カメラ背景色.
            /// </summary>
            public Color m_clearColor = Color.black;
        }

        public List<ReflectionData> reflectionData
        {
            get { return this.m_reflectionData; }
        }

        public class ReflectionSubCameraData
        {
            /// <summary>
            /// Sub cameras that have started drawing this frame. A value of 0 tells a sub camera
            /// that it is the first one.
            /// </summary>
            public int m_drawCount;

            /// <summary>
            /// Sub cameras created at the last scene change.
            /// </summary>
            public int m_cameraCount;

            public void IncDrawCount()
            {
                this.m_drawCount += 1;
            }

            /// <summary>
            /// Resets only the draw count, so the camera count survives per-frame clears.
            /// </summary>
            public void Clear()
            {
                this.m_drawCount = 0;
            }
        }

        public int cameraLayer
        {
            get { return this.m_cameraLayer; }
        }

        /// <summary>
        /// Returns -1 without shared data. Sub cameras treat any non-zero value as "not first", so
        /// none of them clears or draws masks.
        /// </summary>
        public int GetDrawCount()
        {
            if (this.m_subCameraData != null)
            {
                return this.m_subCameraData.m_drawCount;
            }

            return -1;
        }

        public int GetCameraCount()
        {
            if (this.m_subCameraData != null)
            {
                return this.m_subCameraData.m_cameraCount;
            }

            return 0;
        }

        public void IncDrawCount()
        {
            if (this.m_subCameraData != null)
            {
                this.m_subCameraData.IncDrawCount();
            }
        }

        /// <summary>
        /// Awake時のコールバック
        /// </summary>
        void Awake()
        {
            // Every scene change rebuilds the planes, groups and sub cameras through
            // ActiveSceneChanged.
            UnityEngine.SceneManagement.SceneManager.activeSceneChanged += ActiveSceneChanged;

            m_camera = this.GetComponent<Camera>();
            if (m_camera == null)
            {
                GameObject.Destroy(this);
                return;
            }

            // This camera never renders itself. It is a template copied into each sub camera, so
            // -20 becomes the base depth that sub-camera offsets add to (group 0 ends at -19,
            // group 1 at -18).
            m_camera.depth = -20.0f;
            m_camera.enabled = false;

            // Stored here and handed to the sub cameras through a static field when they are
            // built.
            m_maskShader = RenderResourceShaderCache.GetShader(RenderResourceShaderCache.E_SHADER_TYPE.SYSTEM_REFLECTION_MASK);
        }

        void Update()
        {
            if (this.m_subCameraData != null)
            {
                // Resetting once per frame lets the first sub camera to pre-render in the frame
                // see a count of 0.
                this.m_subCameraData.Clear();
            }
        }

        /// <summary>
        /// シーンのセットアップ処理
        /// </summary>
        public void InitializeSceneSetUp()
        {
            // If this runs before ActiveSceneChanged, the offset is still stored and reaches
            // cameras built later. Without global parameters, nothing changes.
            RenderGlobalParameter globalParameter = RenderManager.GlobalParameter;
            if (globalParameter != null && globalParameter.m_parameter != null)
            {
                this.m_farClipOffset = globalParameter.m_parameter.m_reflectionFarClipOffset;

                if (this.m_cameraObject != null)
                {
                    for (int i = 0; i < this.m_cameraObject.Length; i++)
                    {
                        RenderCameraReflectionSub camera = this.m_cameraObject[i].GetComponent<RenderCameraReflectionSub>();
                        if (camera != null)
                        {
                            camera.m_farClipOffset = this.m_farClipOffset;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// シーン終了時の処理
        /// </summary>
        public void TerminateSceneSetUp()
        {
        }

        /// <summary>
        /// Rebuilds all reflection state for the new scene. Old sub cameras are discarded, and the
        /// scene's reflection plane components are destroyed at the end.
        /// </summary>
        private void ActiveSceneChanged(UnityEngine.SceneManagement.Scene oldScene, UnityEngine.SceneManagement.Scene newScene)
        {
            this.m_cameraLayer = 0;
            this.m_targetRenderers.Clear();
            // Stays true when no target renderer is found. In that case no plane is generated.
            bool isFirst = true;
            Renderer[] rr = GameObject.FindObjectsOfType(typeof(Renderer)) as Renderer[];
            foreach (Renderer r in rr)
            {
                foreach (Material mat in r.sharedMaterials)
                {
                    // A material that passes this check marks its renderer as a reflection target
                    // and widens m_targetBounds.
                    if (RenderShaderDefine.GetFunction(mat, RenderShaderDefine.Category.Map, 12ul) != 0)
                    {
                        m_targetRenderers.Add(r);
                        if (isFirst)
                        {
                            // Seeding from the first renderer's min with zero size and then adding
                            // its max gives exactly that renderer's bounds, so the default bounds
                            // at the origin are not included.
                            m_targetBounds = new Bounds(r.bounds.min, Vector3.zero);
                            m_targetBounds.Encapsulate(r.bounds.max);
                            isFirst = false;
                        }
                        else
                        {
                            m_targetBounds.Encapsulate(r.bounds);
                        }
                    }

                    // Any renderer with a material passing this Common-category check adds its
                    // layer to the camera layer mask.
                    if (RenderShaderDefine.GetFunction(mat, RenderShaderDefine.Category.Common, 1099511627776ul) != 0)
                    {
                        GameObject go = r.gameObject;
                        this.m_cameraLayer |= (1 << go.layer);
                    }
                }
            }

            this.m_reflectionPlanes = GameObject.FindObjectsOfType(typeof(RenderReflectionPlane)) as RenderReflectionPlane[];
            // A plane is generated only when targets exist and the scene has no plane. For target
            // bounds with center (0,1,0) and extents (5,1,3), the plane sits at (0,2,0) with sizes
            // 5 and 3.
            if (!isFirst && this.m_reflectionPlanes.Length <= 0)
            {
                GameObject go = new GameObject();
                RenderReflectionPlane ReflectionPlane = go.AddComponent<RenderReflectionPlane>();
                go.transform.parent = this.transform;
                go.transform.position = new Vector3(m_targetBounds.center.x, m_targetBounds.max.y, m_targetBounds.center.z);
                go.transform.rotation = Quaternion.identity;
                // 拡縮を反映させない
                go.transform.localScale = new Vector3(1.0f / go.transform.lossyScale.x, 1.0f / go.transform.lossyScale.y, 1.0f / go.transform.lossyScale.z);
                ReflectionPlane.m_useMeshFilter = false;
                ReflectionPlane.m_sizeX = m_targetBounds.extents.x;
                ReflectionPlane.m_sizeZ = m_targetBounds.extents.z;
                // Started by hand so its data is ready now. The scene is then searched again so
                // the array includes the new plane.
                ReflectionPlane.Start();

                this.m_reflectionPlanes = GameObject.FindObjectsOfType(typeof(RenderReflectionPlane)) as RenderReflectionPlane[];
            }

            if (this.m_reflectionData == null)
            {
                this.m_reflectionData = new List<ReflectionData>();
            }
            else
            {
                this.m_reflectionData.Clear();
            }

            // 出っ張りを使用する時は、平面の向きを考慮する必要がある
            foreach (RenderReflectionPlane reflection in this.m_reflectionPlanes)
            {
                // Start runs explicitly before plane, center, bounds and mesh are read in this
                // same call.
                reflection.Start();
                Plane plane = reflection.plane;

                bool isMerge = false;
                for (int i = 0; i < this.m_reflectionData.Count; i++)
                {
                    float dist = Mathf.Abs(this.m_reflectionData[i].m_cameraPlane.GetDistanceToPoint(reflection.center));
                    // A plane whose center is more than 0.02 from the group's plane starts or
                    // joins another group.
                    if (dist > 0.02f)
                    {
                        continue;
                    }

                    float f = Vector3.Dot(this.m_reflectionData[i].m_cameraPlane.normal, reflection.plane.normal);
                    // Normals must point the same way (cosine of at least 0.99999), so
                    // opposite-facing planes at the same height form separate groups.
                    if (f < 0.99999f)
                    {
                        continue;
                    }

                    // A merged plane adds only its bounds and mesh. The culling mask and clear
                    // color of the group's first plane are kept.
                    this.m_reflectionData[i].m_allBounds.Encapsulate(reflection.bounds);
                    this.m_reflectionData[i].m_reflectionBounds.Add(reflection.bounds);
                    this.m_reflectionData[i].m_reflectionMesh.Add(reflection.mesh);
                    isMerge = true;
                    break;
                }

                if (!isMerge)
                {
                    ReflectionData data = new ReflectionData();
                    // Same seeding as the target bounds, so the union starts from this plane's
                    // bounds alone.
                    data.m_allBounds = new Bounds(reflection.bounds.min, Vector3.zero);
                    data.m_allBounds.Encapsulate(reflection.bounds.max);
                    data.m_reflectionBounds = new List<Bounds>();
                    data.m_reflectionBounds.Add(reflection.bounds);
                    data.m_reflectionMesh = new List<Mesh>();
                    data.m_reflectionMesh.Add(reflection.mesh);
                    data.m_cameraPlane = plane;
                    data.m_cullingMask = reflection.m_cullingMask;
                    data.m_clearColor = reflection.m_clearColor;
                    this.m_reflectionData.Add(data);
                }
            }

            // These layers are always reflected. If a name is undefined, NameToLayer returns -1,
            // and the shift sets bit 31.
            this.m_cameraLayer |= 1 << LayerMask.NameToLayer("Player");
            this.m_cameraLayer |= 1 << LayerMask.NameToLayer("Enemy");
            this.m_cameraLayer |= 1 << LayerMask.NameToLayer("Npc");
            this.m_cameraLayer |= 1 << LayerMask.NameToLayer("Gimmick");
            this.m_cameraLayer |= 1 << LayerMask.NameToLayer("ReflectionOnly");


            // 古い情報を破棄します
            if (this.m_cameraObject != null)
            {
                for (int i = 0; i < this.m_cameraObject.Length; i++)
                {
                    GameObject.Destroy(this.m_cameraObject[i]);
                    this.m_cameraObject[i] = null;
                }
                this.m_cameraObject = null;
            }
            this.m_cameraObject = null;
            this.m_cameraSub = null;
            // When no cameras are built, GetCameraCount reports 0.
            this.m_subCameraData.m_cameraCount = 0;

            // 反射カメラの作成
            if (this.m_reflectionData != null && this.m_reflectionData.Count > 0 && this.m_camera != null)
            {
                // One combined mesh per group. Identity transforms keep the vertex coordinates
                // each plane mesh already has.
                Mesh[] r = new Mesh[this.m_reflectionData.Count];
                for (int i = 0; i < r.Length; i++)
                {
                    CombineInstance[] combine = new CombineInstance[this.m_reflectionData[i].m_reflectionMesh.Count];
                    for (int j = 0; j < combine.Length; j++)
                    {
                        combine[j].mesh = this.m_reflectionData[i].m_reflectionMesh[j];
                        combine[j].subMeshIndex = 0;
                        combine[j].transform = Matrix4x4.identity;
                    }
                    r[i] = new Mesh();
                    r[i].CombineMeshes(combine);
                }

                // These statics are set before the sub components are added, so each sub camera's
                // Start reads this scene's meshes and shader.
                RenderCameraReflectionSub.s_reflectionMesh = r;
                RenderCameraReflectionSub.s_maskShader = this.m_maskShader;
                this.m_subCameraData.Clear();
                this.m_cameraObject = new GameObject[this.m_reflectionData.Count];
                this.m_cameraSub = new RenderCameraReflectionSub[this.m_reflectionData.Count];
                // Stencil references start at 1, matching the mask material that sub-camera Start
                // gives mesh i (reference i+1).
                int stencilRef = 1;
                for (int i = 0; i < this.m_cameraObject.Length; i++)
                {
                    this.m_cameraObject[i] = new GameObject("RenderCameraReflectionSub" + i);
                    this.m_cameraObject[i].transform.parent = this.transform;
                    Camera camera = this.m_cameraObject[i].AddComponent<Camera>();
                    // Copies the template's settings, including depth -20 and culling mask, before
                    // the sub component adjusts them.
                    camera.CopyFrom(this.m_camera);
                    camera.enabled = true;
                    RenderCameraReflectionSub sub = this.m_cameraObject[i].AddComponent<RenderCameraReflectionSub>();
                    sub.m_linkUpdate3dRenderFlag = true;
                    sub.m_root = this;
                    sub.m_allBounds = this.m_reflectionData[i].m_allBounds;
                    sub.m_reflectionBounds = this.m_reflectionData[i].m_reflectionBounds.ToArray();
                    sub.m_cameraPlane = this.m_reflectionData[i].m_cameraPlane;
                    // Depth offset i+1 makes the sub cameras render in group order.
                    sub.m_depthOffset = i + 1;
                    sub.m_stencilRef = stencilRef;
                    sub.m_farClipOffset = this.m_farClipOffset;
                    sub.m_clearColor = this.m_reflectionData[i].m_clearColor;
                    int cullingMask = this.m_reflectionData[i].m_cullingMask;
                    // With a negative group mask, the copied template mask stays, and sub-camera
                    // Start may replace it with cameraLayer.
                    if (cullingMask >= 0)
                    {
                        sub.cameraCullingMask = cullingMask;
                    }
                    this.m_cameraSub[i] = sub;
                    this.m_subCameraData.m_cameraCount += 1;
                    stencilRef += 1;
                }
            }

            // 平面は不要になったため廃棄
            if (this.m_reflectionPlanes != null)
            {
                for (int i = 0; i < this.m_reflectionPlanes.Length; i++)
                {
                    // For a scene plane with a mesh filter, only the component is removed. A
                    // generated plane loses its whole GameObject.
                    if (this.m_reflectionPlanes[i].m_useMeshFilter)
                    {
                        GameObject.Destroy(this.m_reflectionPlanes[i]);
                    }
                    else
                    {
                        GameObject.Destroy(this.m_reflectionPlanes[i].gameObject);
                    }
                    this.m_reflectionPlanes[i] = null;
                }
                this.m_reflectionPlanes = null;
            }

            return;
        }

        /// <summary>
        /// Returns true as soon as any sub camera accepts the bounds. It returns false when there
        /// is no manager, no reflection root or no sub cameras.
        /// </summary>
        public static bool TestPlanesAABB(Bounds bounds)
        {
            RenderCameraManager manager = RenderManager.CameraManager;
            if (manager == null)
            {
                return false;
            }

            RenderCameraReflection root = manager.reflection;
            if (root == null)
            {
                return false;
            }

            if (root.m_cameraSub == null)
            {
                return false;
            }

            for (int i = 0; i < root.m_cameraSub.Length; i++)
            {
                if (root.m_cameraSub[i].TestPlanesAABB(bounds))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
