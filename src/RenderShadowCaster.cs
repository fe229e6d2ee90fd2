/*
 * Tracks which renderers under a GameObject use shadow materials, switches the realtime shadow
 * keyword on those materials, and keeps a combined bounding box and sphere for them.
 * RenderShadowCaster registers itself with RenderManager.ShadowManager in Awake and unregisters in
 * OnDestroy. OnSetModel rebuilds the renderer and material lists only when the set of renderers
 * has changed; when shadow materials are found, it enables the keyword and rebuilds bounds.
 * RenderShadowCasterRenderer wraps one Renderer with accessors that return defaults instead of
 * failing on a missing object. RenderShadowCasterRendererList is a plain list with a linear
 * Contains.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;
using System;


namespace Garveto
{
    /// <summary>
    /// レンダラー
    /// </summary>
    public class RenderShadowCasterRenderer
    {
        /// <summary>
        /// Public and reassignable. The accessors below tolerate it being null or destroyed.
        /// </summary>
        public Renderer m_renderer = null;

        public RenderShadowCasterRenderer( Renderer renderer )
        {
            m_renderer = renderer;
        }

        public bool enabled
        {
            get
            {
                if (m_renderer == null)
                {
                    // Unity's overloaded == makes a destroyed renderer compare equal to null, so a
                    // destroyed renderer reports false here instead of throwing.
                    return false;
                }
                return m_renderer.enabled;
            }
        }

        public int layer
        {
            get
            {
                if (m_renderer == null)
                {
                    // Returns layer 0 when the renderer is missing. In the culling mask this
                    // becomes bit 0, a value of 1.
                    return 0;
                }
                if (m_renderer.gameObject == null)
                {
                    return 0;
                }
                return m_renderer.gameObject.layer;
            }
        }

        public bool activeInHierarchy
        {
            get
            {
                if ( m_renderer == null )
                {
                    return false;
                }
                if ( m_renderer.gameObject == null )
                {
                    return false;
                }
                return m_renderer.gameObject.activeInHierarchy;
            }
        }

        public Bounds bounds
        {
            get
            {
                // A missing renderer yields a default Bounds with zero center and zero size.
                Bounds bounds = new Bounds();
                if ( m_renderer != null )
                {
                    bounds = m_renderer.bounds;
                }
                return bounds;
            }
        }
    }

    /// <summary>
    /// レンダーリスト
    /// </summary>
    public class RenderShadowCasterRendererList
    {
        /// <summary>
        /// Created in the constructor and never set back to null by this class. The null checks
        /// below only guard against that.
        /// </summary>
        List<RenderShadowCasterRenderer> m_list = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RenderShadowCasterRendererList()
        {
            m_list = new List<RenderShadowCasterRenderer>();
        }

        /// <summary>
        /// 数
        /// </summary>
        public int count
        {
            get
            {
                if (m_list == null)
                {
                    return 0 ;
                }
                return m_list.Count;
            }
        }

        /// <summary>
        /// アクセッサ
        /// </summary>
        public RenderShadowCasterRenderer this[int index]
        {
            get
            {
                if ( m_list == null )
                {
                    return null;
                }
                // An out-of-range index returns null rather than throwing, so callers must check
                // the result.
                if ( index >= 0 && index < m_list.Count )
                {
                    return m_list[index];
                }
                return null;
            }
        }

        /// <summary>
        /// 含んでいるか
        /// </summary>
        public bool Contains( Renderer renderer )
        {
            if (renderer == null || m_list == null)
            {
                return false;
            }

            // Scans the whole list, comparing wrapped renderers with Unity equality. Each call
            // costs one pass, so repeated Contains calls inside loops grow quadratically with
            // renderer count.
            for ( int i = 0; i < m_list.Count; i++ )
            {
                if ( m_list[i].m_renderer == renderer )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// レンダラーの追加
        /// </summary>
        public void Add( Renderer renderer )
        {
            if (renderer == null || m_list == null)
            {
                return;
            }

            // Add itself does not reject duplicates. CreateRenderers calls Contains before each
            // Add to keep entries unique.
            RenderShadowCasterRenderer add = new RenderShadowCasterRenderer(renderer);

            m_list.Add(add);
        }

        /// <summary>
        /// クリア
        /// </summary>
        public void Clear()
        {
            if ( m_list == null )
            {
                return;
            }

            m_list.Clear();
        }
    }


    /// <summary>
    /// 影キャスター
    /// </summary>
    public class RenderShadowCaster : BaseMonoBehaviour
    {
        // レンダラーリスト
        RenderShadowCasterRendererList m_renderers = null;
        public RenderShadowCasterRendererList renderers
        {
            get
            {
                // Returns null until CreateRenderers first runs. Afterwards it holds only
                // renderers with at least one shadow-tagged material.
                return m_renderers;
            }
        }

        public RenderShadowCasterRendererList renderersAll
        {
            get
            {
                return m_renderersAll;
            }
        }

        /// <summary>
        /// Holds every renderer found on the last rebuild, with or without shadow materials.
        /// CreateRenderers compares against it to decide whether anything changed.
        /// </summary>
        RenderShadowCasterRendererList m_renderersAll = null;

        // マテリアルリスト
        List<Material> m_materials = null;

        // 子を含める
        public bool m_children = true;

        // 境界
        Bounds m_bounds;

        // 可視かどうか
        bool m_isVisible;
        public bool isVisible
        {
            get
            {
                return m_isVisible;
            }
        }

        // 境界を取得
        public Bounds casterBounds
        {
            get
            {
                return m_bounds;
            }
        }

        // 球
        Vector4 m_sphere = Vector4.zero;
        public Vector4 sphere
        {
            get
            {
                // The x, y and z components are the bounds center, and w is the length of the
                // extents vector, giving the radius of a sphere enclosing the box. It keeps its
                // previous value when BuildBounds finds nothing visible.
                return m_sphere;
            }
        }     

        // レイヤーマスク
        int m_cullingMask;
        public int cullingMask
        {
            get
            {
                // The OR of one bit per shadow-material renderer's layer. For example, renderers
                // on layers 0 and 8 give 1 | 256 = 257.
                return m_cullingMask;
            }
        }
        
        // 位置
        public Vector3 position
        {
            get
            {
                return transform.position;
            }
        }

        /// <summary>
        /// シャドウステータス
        /// </summary>
        int m_shadowState = -1;

        /// <summary>
        /// 自己初期化するか
        /// </summary>
        bool m_isSelfInitialize = false;
        public bool isSelfInitialize
        {
            get
            {
                return m_isSelfInitialize;
            }
            set
            {
                m_isSelfInitialize = value;
            }
        }

        /// <summary>
        /// 起動
        /// </summary>
        void Awake()
        {
            // Registration happens at Awake, whether or not any shadow renderers exist yet.
            RenderShadowManager shadowManager = RenderManager.ShadowManager;
            if (shadowManager != null)
            {
                shadowManager.AddShadowCaster(this);
            }
        }

        /// <summary>
        /// レンダラーの生成
        /// </summary>
        bool CreateRenderers()
        {
            // レンダラー情報
            m_shadowState = -1;
            // Setting m_shadowState to -1 just above makes the next SetShaderKeyword call touch
            // every material whatever its flag. The lists are created once and then reused.
            if (m_renderers == null)
            {
                m_renderers = new RenderShadowCasterRendererList();
            }
            if (m_renderersAll == null)
            {
                m_renderersAll = new RenderShadowCasterRendererList();
            }

            // マテリアル情報
            if (m_materials == null)
            {
                m_materials = new List<Material>();
            }

            // レンダラー一覧を取得
            Renderer[] renderers = null;
            if ( m_children == true )
            {
                // Passing true includes inactive children, and the search also covers this
                // object's own renderers.
                renderers = gameObject.GetComponentsInChildren<Renderer>(true);
            }
            else
            {
                renderers = gameObject.GetComponents<Renderer>();
            }

            // Returning false here leaves the existing lists untouched, but m_shadowState has
            // already been reset.
            if ( renderers.Length <= 0 )
            {
                // レンダラーが無い
                return false;
            }

            // 変更がなかったら生成しない
            if ( m_renderersAll.count == renderers.Length )
            {
                // Equal counts plus every found renderer already being present count as
                // "unchanged". Returning false then skips the keyword and bounds steps in
                // OnSetModel, leaving the previous bounds and sphere in place.
                bool sameRenderers = true;
                for ( int i = 0; i < renderers.Length; i++ )
                {
                    if ( m_renderersAll.Contains( renderers[i] ) == false )
                    {
                        sameRenderers = false;
                        break;
                    }
                }

                if ( sameRenderers == true )
                {
                    return false;
                }
            }

            // 生成
            m_renderers.Clear();
            // All three lists are cleared together so that m_renderers and m_materials always
            // describe the same rebuild as m_renderersAll.
            m_renderersAll.Clear();
            m_materials.Clear();

            for ( int i = 0; i < renderers.Length; i++ )
            {
                Renderer renderer = renderers[i];

                if ( m_renderersAll.Contains( renderer ) == false )
                {
                    m_renderersAll.Add(renderer);
                }

                // A renderer already handled on this pass is skipped, so its materials are not
                // scanned twice.
                if (m_renderers.Contains(renderer) == true)
                {
                    continue;
                }

                bool shadowMaterial = false;
                bool shadowCaster = false;
                // Renderer.materials returns per-renderer material instances. The materials
                // collected here, and later given the keyword, belong to this renderer rather than
                // to a shared asset.
                for ( int j = 0; j < renderer.materials.Length; j++ )
                {
                    Material material = renderer.materials[j];

                    // シャドウマテリアルがどうか
                    if ( material.GetTag( "GarvetoShadow", false, string.Empty ) != string.Empty )
                    {
                        shadowMaterial = true;

                        // シャドウマテリアルをリストに追加
                        if (m_materials.Contains(material) == false)
                        {
                            // The same material instance is stored once even if several slots or
                            // renderers reference it.
                            m_materials.Add(material);
                        }
                    }

                    // キャストシャドウを持っているか
                    if ( RenderShaderDefine.IsShadowCaster( material ) == true )
                    {
                        shadowCaster = true;
                    }
                }

                // シャドウマテリアルが存在していた場合
                if (shadowMaterial == true)
                {
                    m_renderers.Add(renderer);
                }

                // キャストシャドウを持っている場合は、適用値を設定する
                if (shadowCaster == true)
                {
                    // ShadowsOnly is preserved. Any other mode, such as Off or TwoSided, is forced
                    // to On.
                    if ( renderer.shadowCastingMode != ShadowCastingMode.ShadowsOnly )
                    {
                        renderer.shadowCastingMode = ShadowCastingMode.On;
                    }
                }
            }

            // 一つも見つからなかったらfalse
            if ( m_renderers.count <= 0 || m_materials.Count <= 0 )
            {
                // A result of false means OnSetModel will not enable the keyword or build bounds.
                // The cleared lists still stay as rebuilt.
                return false;
            }

            // レイヤーをもとめる
            m_cullingMask = 0;
            for ( int i = 0; i < m_renderers.count; i++ )
            {
                // Only shadow-material renderers contribute a layer bit. Renderers that only
                // appear in renderersAll are ignored.
                m_cullingMask |= 1 << m_renderers[i].layer;
            }


            return true;
        }

        /// <summary>
        /// シャドウキーワードを設定
        /// </summary>
        public void SetShaderKeyword(bool flag)
        {
            // マテリアル情報がない
            if (m_materials == null)
            {
                return;
            }

            
            // m_shadowState caches the last applied flag (1 on, 0 off, -1 unknown), so calling
            // twice with true changes materials only the first time.
            if (flag == true)
            {
                if ( m_shadowState != 1 )
                {
                    for (int i = 0; i < m_materials.Count; i++)
                    {
                        m_materials[i].EnableKeyword("ENABLE_REALTIME_SHADOW");
                    }

                    m_shadowState = 1;
                }
            }
            else
            {
                if ( m_shadowState != 0 )
                {
                    for (int i = 0; i < m_materials.Count; i++)
                    {
                        m_materials[i].DisableKeyword("ENABLE_REALTIME_SHADOW");
                    }

                    m_shadowState = 0;
                }
            }
        }

        public void OnSetModel()
        {
            // レンダラーを作る
            bool bCreate = CreateRenderers();
            // Runs only when the renderer set changed and both shadow renderers and shadow
            // materials were found.
            if (bCreate == true)
            {
                // キーワードを設定
                SetShaderKeyword( true );

                // バウンドの更新
                BuildBounds();
            }

        }

        /// <summary>
        /// 破棄
        /// </summary>
        void OnDestroy()
        {
            RenderShadowManager shadowManager = RenderManager.ShadowManager;
            if (shadowManager != null)
            {
                // Mirrors the registration in Awake so the manager does not keep a reference to a
                // destroyed caster.
                shadowManager.RemoveShadowCaster(this);
            }
        }

        /// <summary>
        /// バウンドの構築
        /// </summary>
        public void BuildBounds()
        {
            // No shadow renderers means empty bounds at the origin and an invisible caster.
            if ( m_renderers == null || m_renderers.count <= 0 )
            {
                m_bounds = new Bounds(Vector3.zero, Vector3.zero);
                m_isVisible = false;
                return;
            }

            bool first = true;
            m_isVisible = false;

            // 適応あるバウンドを作成
            for ( int i = 0; i < m_renderers.count; i++ )
            {
                // Only enabled renderers on active objects count. The first one seeds m_bounds, so
                // the previous box is not merged in.
                if (m_renderers[i].enabled == true && m_renderers[i].activeInHierarchy == true)
                {
                    m_isVisible = true;

                    if (first == true)
                    {
                        m_bounds = m_renderers[i].bounds;
                        first = false;
                    }
                    else
                    {
                        m_bounds.Encapsulate(m_renderers[i].bounds);
                    }
                }
            }

            // When nothing is visible, both m_bounds and m_sphere keep their previous values.
            // Otherwise the sphere is rebuilt; for example, center (0,1,0) with extents (1,2,2)
            // gives w = sqrt(1+4+4) = 3.
            if (m_isVisible == false)
            {
                return;
            }

            // 球状境界情報の生成
            m_sphere = new Vector4(m_bounds.center.x, m_bounds.center.y, m_bounds.center.z, m_bounds.extents.magnitude);
        }
    }

}
