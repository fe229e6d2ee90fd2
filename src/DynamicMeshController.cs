/*
 * Builds a runtime mesh on its own GameObject and tracks the colliders that touch it as triggers.
 * Initialize must come first: it creates the mesh and the filter, adds a renderer unless invisible
 * is set, and leaves the object inactive. SetMeshParam fills the mesh and activates the object,
 * and the optional collider setters add physics shapes. The trigger callbacks keep
 * hittingColliderList in step with contacts, and Destroy tears down the mesh and each component it
 * added before destroying the object itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Garveto
{
    /// <summary>
	/// DynamicMeshController.
	/// </summary>
    public class DynamicMeshController : BaseMonoBehaviour
    {
        /// <summary>
        /// メッシュ
        /// </summary>
        private Mesh m_mesh = null;

        /// <summary>
        /// メッシュレンダラ
        /// </summary>
        private MeshRenderer m_meshRenderer = null;

        /// <summary>
        /// メッシュフィルタ
        /// </summary>
        private MeshFilter m_meshFilter = null;

        /// <summary>
        /// メッシュコライダ
        /// </summary>
        private MeshCollider m_meshCollider = null;

        /// <summary>
        /// 球コライダ
        /// </summary>
        private SphereCollider m_sphereCollider = null;

        /// <summary>
        /// 接触したコライダリスト
        /// </summary>
        private List<Collider> m_hittingColliderList = new List<Collider>(16);

        /// <summary>
        /// 接触したコライダリスト
        /// </summary>
        public List<Collider> hittingColliderList
        {
            // SafeAdd's result is stored back into the field, so read this property afresh each
            // time rather than holding on to a list obtained earlier.
            get { return m_hittingColliderList; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="layerName">Layer name.</param>
        /// <param name="invisible">『インビジブルフィルター』で使用するフラグ.</param>
        public void Initialize(Transform parent, string layerName, bool invisible)
        {
            // Deactivated here so the object stays hidden until SetMeshParam supplies geometry and
            // turns it on.
            gameObject.SetActive(false);
            gameObject.ChangeLayer(layerName);
            // Passing false keeps the local position, rotation and scale, so the object is placed
            // relative to the new parent.
            gameObject.transform.SetParent(parent, false);
            m_mesh = new Mesh();
            // MarkDynamic tells Unity the vertex data will be rewritten often, as SetMeshParam
            // does on every call.
            m_mesh.MarkDynamic();
            // With invisible set no renderer is added, so SetMaterial and SetMeshRenderEnable do
            // nothing, while the mesh can still back a collider.
            if (invisible == false)
            {
                m_meshRenderer = gameObject.AddComponent<MeshRenderer>();
                // Shadows and light and reflection probes are all turned off, so the mesh is drawn
                // with its material alone.
                m_meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                m_meshRenderer.receiveShadows = false;
                m_meshRenderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
                m_meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
            }
            m_meshFilter = gameObject.AddComponent<MeshFilter>();
            // The filter shares the same Mesh instance, so later changes through m_mesh show up
            // without reassigning it.
            m_meshFilter.sharedMesh = m_mesh;
            m_meshFilter.sharedMesh.name = GetType().Name;
        }
        
        /// <summary>
        /// 破棄します.
        /// </summary>
        public void Destroy()
        {
            m_mesh.Clear();
            // The Mesh was created with new, so it is not freed with the GameObject and has to be
            // destroyed explicitly.
            Destroy(m_mesh);
            if (m_meshRenderer != null)
            {
                Destroy(m_meshRenderer);
            }
            Destroy(m_meshFilter);
            if (m_meshCollider != null)
            {
                Destroy(m_meshCollider);
            }
            if (m_sphereCollider != null)
            {
                Destroy(m_sphereCollider);
            }
            // The component and its GameObject go last, after everything they own has been
            // destroyed.
            Destroy(this);
            Destroy(gameObject);
        }

        /// <summary>
		/// マテリアルを設定します.
		/// </summary>
        /// <param name="mat">Mat.</param>
        public void SetMaterial(Material mat)
        {
            if (m_meshRenderer != null)
            {
                m_meshRenderer.sharedMaterial = mat;
            }
        }

        /// <summary>
        /// パラメータをセットします.
        /// </summary>
        /// <param name="vertices">Vertices.</param>
        /// <param name="triangles">Triangles.</param>
		/// <param name="uv">UV.</param>
        public void SetMeshParam(Vector3[] vertices, int[] triangles, Vector2[] uv)
        {
            // Clearing first lets a vertex array with fewer vertices be set without the old
            // triangle indices pointing past its end; vertices then go in before triangles for the
            // same reason.
            m_mesh.Clear();
            m_mesh.vertices = vertices;
            m_mesh.triangles = triangles;
            m_mesh.uv = uv;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// メッシュコライダーをセットします.
        /// </summary>
        public void SetMeshCollider()
        {
            m_meshCollider = gameObject.AddComponent<MeshCollider>();
            // The collider uses the same Mesh as the filter, so it takes its shape from the
            // geometry supplied by SetMeshParam.
            m_meshCollider.sharedMesh = m_mesh;
            m_meshCollider.sharedMesh.name = GetType().Name;
        }

        /// <summary>
        /// 球コライダーをセットします.
        /// </summary>
        /// <param name="centerPosition">Center position.</param>
        /// <param name="radius">Radius.</param>
        public void SetSphereCollider(Vector3 centerPosition, float radius)
        {
            m_sphereCollider = gameObject.AddComponent<SphereCollider>();
            m_sphereCollider.center = centerPosition;
            m_sphereCollider.radius = radius;
        }

        /// <summary>
        /// Sets the mesh render enable.
        /// </summary>
        /// <param name="meshRenderEnable">If set to <c>true</c> mesh render enable.</param>
        public void SetMeshRenderEnable(bool meshRenderEnable)
        {
            if (m_meshRenderer != null)
            {
                m_meshRenderer.enabled = meshRenderEnable;
            }
        }

        /// <summary>
        /// ColliderがTriggerとして衝突したときに呼び出します.
        /// 衝突したコライダリストに接触したコライダを追加します
        /// </summary>
        /// <param name="other">Other.</param>
        private void OnTriggerEnter(Collider other)
        {
            // Enter and Stay both report the collider, so a contact that was already under way
            // when the trigger became active is still picked up on the next physics step.
            m_hittingColliderList = m_hittingColliderList.SafeAdd(other, 64);
        }

        /// <summary>
        /// OnTriggerStay.
        /// </summary>
        /// <param name="other">Other.</param>
        private void OnTriggerStay(Collider other)
        {
            m_hittingColliderList = m_hittingColliderList.SafeAdd(other, 64);
        }

        /// <summary>
        /// OnTriggerExit.
        /// </summary>
        /// <param name="other">Other.</param>
        private void OnTriggerExit(Collider other)
        {
            // Remove drops a single occurrence of the collider from the list.
            if (m_hittingColliderList.Contains(other))
            {
                m_hittingColliderList.Remove(other);
            }
        }
    }
}
