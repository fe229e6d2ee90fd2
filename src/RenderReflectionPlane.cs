/*
 * Works out a reflection plane for this object, together with world-space bounds, a centre point
 * and a world-space mesh, once in Start, and exposes them through read-only properties. The data
 * comes either from the MeshFilter mesh baked into world space, or from a quad built in the
 * object's local XZ plane with half-extents m_sizeX and m_sizeZ. LateUpdate is empty, so moving
 * the object after Start does not refresh these values. On destroy, the plane transform's object
 * is passed to RenderUtility.RemoveEmptyGameObject.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// リフレクションプラン処理を担当
    /// </summary>
    public class RenderReflectionPlane : BaseMonoBehaviour
    {
        private Plane m_plane;
        private Bounds m_bounds;
        private Vector3 m_center;
        private Mesh m_mesh;

        /// <summary>
        /// この変数に値が入っていて、m_planeDataFlagがfalseの場合、このTransformの上方向と位置がPlaneに使用される
        /// </summary>
        public Transform m_planeTransform = null;
        /// <summary>
        /// このフラグがtrueの場合、m_planeNormalとm_planePositionはm_planeTransformより優先される
        /// </summary>
        public bool m_planeDataFlag = false;
        
        // trueの場合GameObjectのMeshFilterをPlaneとして使用します
        public bool m_useMeshFilter = true;
        // falseの場合は以下を使用
        //==============================================
        public float m_sizeX = 5;
        public float m_sizeZ = 5;
        //==============================================

        // Planeの法線ベクトルと位置
        public Vector3 m_planeNormal = Vector3.up;
        public Vector3 m_planePosition = Vector3.zero;

        public Color m_clearColor = Color.black;
        public int m_cullingMask = -1;

        /// <summary>
        /// Until Start has run, this returns a default-valued Plane, and mesh returns null.
        /// </summary>
        public Plane plane
        {
            get
            {
                return m_plane;
            }
        }

        public Bounds bounds
        {
            get
            {
                return m_bounds;
            }
        }

        public Vector3 center
        {
            get
            {
                return m_center;
            }
        }

        public Mesh mesh
        {
            get
            {
                return m_mesh;
            }
        }

        public Transform planeTransform
        {
            get
            {
                return m_planeTransform;
            }
            set
            {
                m_planeTransform = value;
            }
        }

        private void UpdateInfo()
        {
            if (m_useMeshFilter)
            {
                // This path needs a MeshFilter on the same object. Reading .mesh instead of
                // sharedMesh gives this object its own mesh instance.
                var meshfilter = GetComponent<MeshFilter>();
                m_mesh = new Mesh();
                CombineInstance[] combine = new CombineInstance[1];
                combine[0].mesh = meshfilter.mesh;
                combine[0].subMeshIndex = 0;
                // Combining one submesh with localToWorldMatrix bakes the mesh into world space,
                // so m_bounds below is a world-space box.
                combine[0].transform = transform.localToWorldMatrix;

                mesh.CombineMeshes(combine);

                m_bounds = m_mesh.bounds;

                if (m_planeDataFlag)
                {
                    // When m_planeDataFlag is set, the explicit normal and position take priority
                    // over m_planeTransform.
                    m_plane = new Plane(m_planeNormal, m_planePosition);
                }
                else if (m_planeTransform != null)
                {
                    m_plane = new Plane(m_planeTransform.up, m_planeTransform.position);
                }
                else
                {
                    // The fallback is a horizontal plane through the top corner of the bounds,
                    // which puts it at the mesh's highest y.
                    m_plane = new Plane(Vector3.up, m_bounds.max);
                }

                // XZの中心地点取得
                m_center = new Vector3(m_bounds.center.x, m_bounds.max.y, m_bounds.center.z);
            }
            else
            {
                // 自力でPlaneのデータを用意する場合
                Vector3[] vertices = new Vector3[4];
                // These are half-extents: with m_sizeX of 5, the corners sit at x = ±5, a quad 10
                // units wide before the transform's scale is applied.
                vertices[0] = new Vector3(m_sizeX, 0, m_sizeZ);
                vertices[1] = new Vector3(-m_sizeX, 0, m_sizeZ);
                vertices[2] = new Vector3(-m_sizeX, 0, -m_sizeZ);
                vertices[3] = new Vector3(m_sizeX, 0, -m_sizeZ);

                for (int i = 0; i < vertices.Length; i++)
                {
                    // TransformPoint applies position, rotation and scale, so the corners, the
                    // bounds and the mesh all end up in world space.
                    vertices[i] = transform.TransformPoint(vertices[i]);
                }

                // 法線ベクトルの取得
                Vector3 normal = transform.TransformVector(Vector3.up).normalized;

                // 中心点の取得
                m_center = transform.TransformPoint(Vector3.zero);

                // plane
                m_plane = new Plane(normal, m_center);
                // Starting from a zero-size box at the first corner and encapsulating the other
                // three gives the tightest axis-aligned box. A tilted quad therefore gives a box
                // with some height.
                m_bounds = new Bounds(vertices[0], Vector3.zero);
                m_bounds.Encapsulate(vertices[1]);
                m_bounds.Encapsulate(vertices[2]);
                m_bounds.Encapsulate(vertices[3]);

                m_mesh = new Mesh();
                m_mesh.vertices = vertices;
                // Two triangles cover the four corners; no normals or UVs are assigned.
                m_mesh.triangles = new int[6] { 0, 3, 1, 1, 3, 2 };
            }
        }

        /// <summary>
        /// All derived data is computed only here. UpdateInfo is private, so settings changed after
        /// Start do not take effect.
        /// </summary>
        public void Start()
        {
            UpdateInfo();
        }

        private void LateUpdate()
        {
        }

        private void OnDestroy()
        {
            // Only the plane transform's object is passed on, and only while the transform is
            // still assigned.
            if (m_planeTransform != null)
            {
                RenderUtility.RemoveEmptyGameObject(m_planeTransform.gameObject);
            }
        }
    }
}
