/*
 * Hides a group of child renderers when their shared region leaves the camera view or, optionally,
 * lies too far from the main camera. Awake caches every child Renderer and can derive the region
 * from their positions. Update then tests the region each frame and switches all cached renderers
 * on or off together.
 */
using System;
using UnityEngine;

namespace Garveto
{
/// <summary>
/// カメラカリングのクラス
/// 一定の範囲外にカメラが近づいたら、非表示にする処理を記述
/// </summary>
public class  RenderCulling : BaseMonoBehaviour
{
    /// <summary>
    /// オブジェクト群の領域
    /// </summary>
    [SerializeField]
    private Bounds m_parentBounds;

    /// <summary>
    /// 親の領域を自動で算出するのか
    /// </summary>
    [SerializeField]
    private bool m_parentBoundsAutoCalc = false;

    /// <summary>
    /// 親の領域を自動で算出する場合のサイズ
    /// </summary>
    [SerializeField]
    private float m_parentBoundsAutoCalcSize = 0.5f;

    /// <summary>
    /// 親からの最大距離（0だと無効）
    /// </summary>
    [SerializeField]
    private float m_parentBoundsDistance = 0.0f;

    /// <summary>
    /// オブジェクトに設定されているレンダラーの参照
    /// </summary>
    [NonSerialized]
    private Renderer[] m_renderers;

    /// <summary>
    /// オブジェクトに設定されているバウンディングボックスの参照
    /// </summary>
    [NonSerialized]
    private Bounds[] m_bounds;

    /// <summary>
    /// 親が視界内に入っているか
    /// </summary>
    [NonSerialized]
    private bool m_isEnableParent = true;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // Passing true also collects renderers under inactive children.
        Renderer[] renderers = this.GetComponentsInChildren<Renderer>(true);
        if (renderers.IsNullOrEmpty() == false)
        {
	        m_renderers = new Renderer[renderers.Length];
	        m_bounds = new Bounds[renderers.Length];
            if (m_renderers.IsNullOrEmpty() == false && m_bounds.IsNullOrEmpty() == false)
            {
                Vector3 vCenter = Vector3.zero;
                for(int i = 0; i < renderers.Length; ++i)
                {
                    m_renderers[i] = renderers[i];
                    vCenter += (renderers[i].gameObject).transform.position;
                }

                if(m_parentBoundsAutoCalc)
                {
                    // With auto calculation the region starts as a cube of side
                    // m_parentBoundsAutoCalcSize at the average renderer position, then grows to
                    // enclose an equal cube around each renderer: renderers at (0,0,0) and (4,0,0)
                    // with size 0.5 give x from -0.25 to 4.25.
                    vCenter = vCenter/renderers.Length;
                    m_parentBounds = new Bounds(vCenter, new Vector3( m_parentBoundsAutoCalcSize,  m_parentBoundsAutoCalcSize, m_parentBoundsAutoCalcSize));
                }
                
                for(int i = 0; i < renderers.Length; ++i)
                {
                    if(m_parentBoundsAutoCalc)
                    {
                        var bound = new Bounds((renderers[i].gameObject).transform.position, new Vector3( m_parentBoundsAutoCalcSize,  m_parentBoundsAutoCalcSize, m_parentBoundsAutoCalcSize));
                        m_parentBounds.Encapsulate(bound);
                    }
                }
            }
        }

    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        Vector3 size = m_parentBounds.size;
        // A region with zero size on every axis, such as an unset serialized value without auto
        // calculation, turns the whole update off and leaves renderers as they are.
        if(size.x > 0f || size.y > 0f || size.z > 0f)
        {
            m_isEnableParent = RenderCameraUtility.TestPlanesAABB(m_parentBounds);

            // A distance of 0 or less disables the range check, and the check only runs when the
            // region is already in view.
            if(m_parentBoundsDistance > 0.0f && m_isEnableParent == true)
            {
                var cameraObject = RenderCameraUtility.mainCamera;

                float distSq = (m_parentBounds.center).Distance(cameraObject.transform.position);

                // The region is hidden once the value from Distance between its center and the
                // main camera exceeds m_parentBoundsDistance.
                if(m_parentBoundsDistance < distSq)
                {
                    m_isEnableParent = false;
                }
            }

            for(int i = 0; i < m_renderers.Length; ++i)
            {
                if(m_renderers[i] == null) { continue; }
                
                // All renderers are switched together as one group, by their GameObjects rather
                // than by the Renderer components, except a renderer on this component's own
                // GameObject, which is switched by its Renderer component so Update keeps running.
                if(m_renderers[i].gameObject == this.gameObject)
                {
                    m_renderers[i].enabled = m_isEnableParent;
                    continue;
                }
                m_renderers[i].gameObject.SetActive(m_isEnableParent);
            }
        }
    }
}
}
