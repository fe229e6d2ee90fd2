/*
 * Drives a ripple effect on a surface. Awake creates three wave render textures cleared with
 * shader pass 2, a fixed pool of footprint slots, and bounds from the MeshFilter, then registers
 * with the ripple manager. Each Update tests the bounds against the camera frustum, uses frame
 * parity and m_rippleIndex to decide whether this surface updates on the current frame, and copies
 * timing and wave settings into the ripple camera sub-object and the point object. Footprints
 * arrive through RayFootPrint or PutFootPrint, which claim a free slot in the shared pool.
 * UpdateRippleTexture puts a finished texture on the renderer's materials.
 */
using System;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// 波紋効果を担当
    /// </summary>
    public class RenderRipple : BaseMonoBehaviour
    {
        /// <summary>
        /// Waveバッファ数
        /// </summary>
        [NonSerialized]
        private RenderTexture[] m_waveBuffer = new RenderTexture[3];

        /// <summary>
        /// 波紋結果テクスチャ
        /// </summary>
        [SerializeField]
        public RenderTexture m_rippleTexture;

        /// <summary>
        /// 波紋演算用シェーダーマテリアル
        /// </summary>
        [NonSerialized]
        private RenderResourceMaterial m_material;

        /// <summary>
        /// 波紋生成用メッシュ
        /// </summary>
        [NonSerialized]
        private RenderRippleMesh m_mesh = default(RenderRippleMesh);

        /// <summary>
        /// 波紋情報
        /// </summary>
        [NonSerialized]
        private RenderRippleFootPrint[] m_footPrints;

        [NonSerialized]
        private float m_footPrintRemainTime;

        /// <summary>
        /// 波紋用カメラと海面のサブオブジェクト
        /// </summary>
        [SerializeField]
        public RenderCameraRippleSub m_cameraRippleSubObject;

        /// <summary>
        /// 水面の専用オブジェクト
        /// </summary>
        [SerializeField]
        public RenderRipplePointObject m_ripplePointObject;

        /// <summary>
        /// 波紋の領域
        /// </summary>
        [SerializeField]
        private Bounds m_bounds;

        /// <summary>
        /// Its lowest bit chooses which frame parity this surface updates on. It can be set through
        /// rippleIndex.
        /// </summary>
        [SerializeField]
        private int m_rippleIndex;

        /// <summary>
        /// Holds the visibility result from the previous Update, so that a change from visible to
        /// hidden can be detected.
        /// </summary>
        [SerializeField]
        private bool m_isVisible = false;

        /// <summary>
        /// 波紋テクスチャサイズ
        /// 正方形
        /// </summary>
        [SerializeField]
        public int m_textureSize = 256;

        /// <summary>
        /// 波紋伝播速度
        /// </summary>
        [SerializeField]
        public float m_rippleSpeed = 4.0f;

        /// <summary>
        /// 波紋を生成する領域
        /// </summary>
        [SerializeField]
        public float m_rippleWidth = 2048.0f;

        /// <summary>
        /// 波紋の稼働領域
        /// </summary>
        [SerializeField]
        public float m_rippleHeight = 2048.0f;

        /// <summary>
        /// 波紋の初期値設定を行う領域の設置初期パワー
        /// </summary>
        [SerializeField]
        public float m_rippleInitialPower = 1.0f;

        /// <summary>
        /// 波紋挙動による劣化計算用のレート
        /// 
        /// 補間している数値を1.0に近い値で値が保持されるほど変動が遅くなる
        /// </summary>
        [SerializeField]
        public float m_rippleDecay = 0.99f;

        /// <summary>
        /// 出現時間
        /// </summary>
        [SerializeField]
        public float m_appearTime = 0.1f;

        /// <summary>
        /// 表示時間
        /// </summary>
        [SerializeField]
        public float m_remainTime = 9.0f;

        /// <summary>
        /// 消滅時間
        /// </summary>
        [SerializeField]
        public float m_decayTime = 8.0f;

        /// <summary>
        /// This is the default pool size. The serialized m_rippleCount can override it per
        /// instance, and Awake sizes m_footPrints from that value.
        /// </summary>
        private static readonly int s_rippleCount = 32;
        [SerializeField]
        private int m_rippleCount = s_rippleCount;

        public int rippleCount
        {
            get
            {
                return m_rippleCount;
            }
        }
        public int rippleIndex
        {
            get
            {
                return m_rippleIndex;
            }
            set
            {
                m_rippleIndex = value;
            }
        }

        private void Awake()
        {
            if (m_textureSize <= 0)
            {
                Destroy(this);
                return;
            }

            // 描画計算用のマテリアル作成
            m_material = new RenderResourceMaterial(
                RenderResourceShaderCache.E_SHADER_TYPE.SYSTEM_RIPPLE);

            // Without a material, Awake stops here: there are no wave buffers, no footprint pool,
            // no bounds and no registration. Update still runs because m_material is non-null, and
            // it calls CreateColliderList from there.
            if (m_material.material == null)
            {
                return;
            }

            // 波動計算用バッファ作成
            for (int i = 0, max_i = m_waveBuffer.Length; i < max_i; ++i)
            {
                // 波紋用に波動計算用バッファを用意
                m_waveBuffer[i] = new RenderTexture(m_textureSize, m_textureSize, 0);

                // テクスチャのUV値部分をwrapして扱えるようにテクスチャ設定を行う
                m_waveBuffer[i].wrapMode = TextureWrapMode.Repeat;

                // レンダリングテクスチャを使用するために生成
                m_waveBuffer[i].Create();

                // 2番のPassを指定してバッファを初期化する
                Graphics.Blit(
                    m_waveBuffer[i],
                    m_material.material,
                    2);
            }

            // 衝突用の配列
            m_footPrints = new RenderRippleFootPrint[m_rippleCount];

            // メッシュから領域を取得
            MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
            // If the MeshFilter or its mesh is missing, m_bounds keeps its serialized value.
            if (meshFilter != null)
            {
                Mesh mesh = meshFilter.mesh;
                if (mesh != null)
                {
                    m_bounds = mesh.bounds;
                    Vector3 size = m_bounds.size;
                    // A flat mesh has zero height, so the height is forced to 1 to give the box
                    // volume for the frustum test in Update.
                    if (size.y <= 0)
                    {
                        size.y = 1;
                        m_bounds.size = size;
                    }
                }
            }

            // Registration comes last, after the buffers, the pool and the bounds exist.
            CreateColliderList();
        }

        private void OnDestroy()
        {
            DeleteColliderList();

            for (int i = 0, max_i = m_waveBuffer.Length; i < max_i; ++i)
            {
                if (m_waveBuffer[i] != null)
                {
                    // Release frees the GPU memory and Destroy removes the texture object. The
                    // slot is then set to null, so a second pass skips it.
                    m_waveBuffer[i].Release();
                    Destroy(m_waveBuffer[i]);
                    m_waveBuffer[i] = null;
                }
            }
        }

        /// <summary>
        /// Update calls this again on any frame where no MeshCollider is stored. On an object
        /// without one it therefore runs every frame, including the AddRippleObject call.
        /// </summary>
        public void CreateColliderList()
        {
            MeshCollider meshCollider = gameObject.GetComponent<MeshCollider>();

            // コライダーのチェック
            if (meshCollider != null)
            {
                m_mesh.m_meshCollider = meshCollider;

                m_mesh.m_gameObject = gameObject;

                Renderer renderer = gameObject.GetComponent<Renderer>();
                if (renderer != null)
                {
                    // renderer.materials returns per-renderer instances, so a texture set later by
                    // UpdateRippleTexture affects only this object.
                    m_mesh.m_materials = renderer.materials;
                }
            }

            // リストに追加
            RenderRippleManager manager = RenderManager.rippleManager;
            if (manager != null)
            {
                manager.AddRippleObject(this);
            }
        }

        public void DeleteColliderList()
        {
            // リストから削除
            RenderRippleManager manager = RenderManager.rippleManager;
            if (manager != null)
            {
                manager.RemoveRippleObject(this);
            }

            // メッシュ情報を消す
            m_mesh.m_gameObject = null;
            m_mesh.m_materials = null;
            // With the collider cleared, Update's next pass calls CreateColliderList and registers
            // again.
            m_mesh.m_meshCollider = null;
        }

        /// <summary>
        /// 地形の姿勢から計算をやり直す
        /// </summary>
        private Bounds CalcBounds()
        {
            // Only the centre goes through TransformPoint; the size stays as the local mesh size.
            // For example, a local box of size 10 on an object scaled by 2 is still tested as size
            // 10.
            Bounds bounds = m_bounds;
            Vector3 center = bounds.center;
            center = transform.TransformPoint(center);
            bounds.center = center;
            return bounds;
        }

        private void Update()
        {
            // m_material is null only when Awake returned before creating it, because the texture
            // size was not positive. m_waveBuffer is always allocated by its field initializer.
            if (m_material == null || m_waveBuffer == null)
            {
                return;
            }

            //裏カメラは影響しない
            Bounds bounds = CalcBounds();
            bool isVisible = RenderCameraUtility.TestPlanesAABB(bounds);
            bool isReflectionCamera = false;
            
            RenderRippleManager ripplemanager = RenderManager.rippleManager;
            if(ripplemanager != null)
            {
                // The manager's isRippleWrite decides whether the ripple camera may run at all.
                // Without a manager it stays false.
                isReflectionCamera = ripplemanager.isRippleWrite;
            }

            // This is true only on the single Update where visibility changes from true to false.
            // A change from hidden to visible leaves it false.
            bool justVisibleEdge = false;
            if (m_isVisible != isVisible)
            {
                if (isVisible == false)
                {
                    justVisibleEdge = true;
                }
            }
            m_isVisible = isVisible;

            // コライダー辞書に追加されていないなら再度追加
            if (m_mesh.m_meshCollider == null)
            {
                CreateColliderList();
            }

            // 現在
            int currentFrame = Time.frameCount;
            // Frame parity: even frames give 0 and odd frames give 1, and nextIndex is always the
            // other value.
            int currentIndex = (currentFrame & 0x1) == 0 ? 0 : 1;

            // 次
            int nextIndex;
            if (currentIndex == 1)
            {
                nextIndex = 0;
            }
            else
            {
                nextIndex = 1;
            }

            // このレンダーの作業フラグ
            int selfFlag = m_rippleIndex & 0x1;
            bool unequalPrev;
            // unequalPrev is simply selfFlag expressed as a bool.
            if (selfFlag == 0)
            {
                unequalPrev = false;
            }
            else
            {
                unequalPrev = true;
            }

            // 波紋水面用の波紋更新タイミングを取得
            bool unequal = false;
            // Both branches come to the same thing: selfFlag 1 updates when currentIndex is 1,
            // selfFlag 0 updates when nextIndex is 1, so each surface updates when the frame
            // parity equals its own flag.
            if (unequalPrev)
            {
                if (currentIndex != selfFlag)
                {
                    unequal = true;
                }
            }
            else
            {
                if (nextIndex == selfFlag)
                {
                    unequal = true;
                }
            }

            // For example, m_rippleIndex 3 (flag 1) on frame 100 (parity 0) is skipped, and on
            // frame 101 it proceeds. Skipping clears only the local isVisible; m_isVisible has
            // already stored the real result.
            if (unequal)
            {
                // 次の更新タイミングでないので、更新しない
                isVisible = false;
            }

            // 足跡の更新ポインタをセット
            m_ripplePointObject.footPrints = m_footPrints;

            // 共通値
            m_ripplePointObject.m_appearTime = m_appearTime;
            // The footPrints line above passes the array by reference, so the point object and
            // PutFootPrint share the same slots. The timing values are copied every frame.
            m_ripplePointObject.m_remainTime = m_remainTime;
            
            // 波紋値の調整
            m_ripplePointObject.m_rippleInitialPower = m_rippleInitialPower;
            // Wave parameters are copied every frame, so Inspector edits take effect on the next
            // Update.
            m_cameraRippleSubObject.m_rippleSpeed = m_rippleSpeed;
            m_cameraRippleSubObject.m_rippleWidth = m_rippleWidth;
            m_cameraRippleSubObject.m_rippleHeight = m_rippleHeight;
            m_cameraRippleSubObject.m_rippleDecay = m_rippleDecay;
            m_cameraRippleSubObject.m_rippleDecayTimeMax = m_decayTime;

            // カメラはこのタイミングではなくていい
            m_cameraRippleSubObject.cameraEnable = isVisible ? isReflectionCamera : false;
            // cameraEnable above is true only when the surface is visible, this is its parity
            // frame, and the manager reports isRippleWrite. When the camera is allowed,
            // m_onCulling follows the visible-to-hidden edge; otherwise it is forced to true.
            m_cameraRippleSubObject.m_onCulling = isReflectionCamera ? justVisibleEdge : true;
        }

        /// <summary>
        /// 波紋テクスチャを地形のマテリアルに適用
        /// </summary>
        public void UpdateRippleTexture(RenderTexture rippleTexture)
        {
            if (rippleTexture != null)
            {
                // The property ID is looked up on every call. A null texture leaves the materials
                // unchanged.
                int _RippleMap = RenderShaderPropertyID.Get(RenderShaderPropertyID.ShaderPropertyID._RippleMap);
                // m_materials is filled only when CreateColliderList found both a MeshCollider and
                // a Renderer, so in other cases nothing is set.
                Material[] materials = m_mesh.m_materials;
                if (materials != null)
                {
                    for (int i = 0; i < materials.Length; ++i)
                    {
                        materials[i].SetTexture(_RippleMap, rippleTexture);
                    }
                }
            }
        }

        /// <summary>
        /// 足元の波紋要求
        /// </summary>
        public bool PutFootPrint(float u, float v, float channelB = 1.0f)
        {
            // The pool stays null until Awake gets past the material check.
            var footPrints = m_footPrints;
            if (footPrints == null)
            {
                return false;
            }

            // This is a first-fit search: a slot with a positive time is busy. When all
            // m_rippleCount slots are busy, the request is dropped and false is returned.
            for (int i = 0; i < footPrints.Length; ++i)
            {
                // 足跡が使用されているなら次へ
                if (footPrints[i].m_footPrintTime > 0.0f)
                {
                    continue;
                }

                // 位置情報
                footPrints[i].m_u = u;
                footPrints[i].m_v = v;

                // 出現時間のばらつきをランダムで行う
                float randomRate = Common.RandomRange(0.8f, 1.2f);

                // 足跡の生存時間
                footPrints[i].m_footPrintTimeMax = m_appearTime * randomRate;
                // Lifetime is m_appearTime multiplied by a random factor requested between 0.8 and
                // 1.2, so 0.1 s gives about 0.08 to 0.12 s. The countdown starts full.
                footPrints[i].m_footPrintTime = footPrints[i].m_footPrintTimeMax;

                // ブルーチャンネルの数値を設定
                footPrints[i].m_channelB = channelB;

                return true;
            }

            return false;
        }

        /// <summary>
        /// 足跡ヒットのテスト
        /// </summary>
        public bool RayFootPrint(Vector3 origin, Vector3 dir, float channelB = 1.0f)
        {
            // コライダーがなくても反応なし
            if (m_mesh.m_meshCollider == null)
            {
                return false;
            }

            Ray ray = new Ray(origin, dir);
            RaycastHit hit;
            // Only hits within 1 unit of origin along dir count, and only against this collider.
            // textureCoord gives the hit's UV, which becomes the footprint position.
            if (m_mesh.m_meshCollider.Raycast(ray, out hit, 1.0f))
            {
                bool isput = PutFootPrint(hit.textureCoord.x, hit.textureCoord.y, channelB);
                return isput;
            }
            return false;
        }
    }
}
