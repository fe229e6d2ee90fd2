/*
 * Builds a strip of one-way OffMeshLinks between two edges described by child objects.
 * BuildJumpPoint first calls CacheStructure, which removes any earlier "links" container, checks
 * that the object has exactly two children with two children each, reads their four world
 * positions and creates a fresh container. It then spreads the same number of points along the
 * start edge and the end edge with CreatePoints, and joins the points that share an index with an
 * OffMeshLink. The cached positions and the container are shared fields, so they are valid only
 * after CacheStructure returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;


namespace Garveto
{
    /// <summary>
    /// ジャンプポイント生成クラス
    /// 指定された領域に線形補完したジャンプポイントを生成する。
    /// このコンポーネントがアタッチされたオブジェクトに、
    /// "jump_start"、"jump_end"という名前の二つのオブジェクトを格納し、
    /// それぞれ二つのオブジェクトを子として持たせる。
    /// </summary>
    public class JumpPointCreator : BaseMonoBehaviour
    {
        /// <summary>リンク配置ルート</summary>
        Transform linkRoot;

        Vector3 pointStartA, pointStartB;
        Vector3 pointEndA, pointEndB;

        /// <summary>リンク間サイズ</summary>
        const float linkSize = 0.6f;

        public const string nameEditPlaneStart = "jump_start";
        public const string nameEditPlaneEnd = "jump_end";
        const string nameLinkStart = "linkStart";
        const string nameLinkEnd = "linkEnd";
        const string nameLinkRoot = "links";


        /// <summary>
        /// 初期化
        /// </summary>
        void Start()
        {
        }


        /// <summary>
        /// ジャンプポイントの生成（配置）
        /// </summary>
        /// <param name="areaIndex">使用するエリア</param>
        public void BuildJumpPoint( int areaIndex )
        {
            // Must run first: it also deletes the previous links, so a rebuild does not stack
            // duplicates.
            if ( !CacheStructure() )
            {
                Debug.LogError( "ジャンプポイントの構成が正しくありません。\n" + name );
                return;
            }

            var startDist = ( pointStartA - pointStartB ).magnitude;
            var endDist = ( pointEndA - pointEndB ).magnitude;
            var longDist = ( startDist > endDist ) ? startDist : endDist;
            // Both edges take their count from the longer edge, so their point lists match in
            // length; e.g. edges of 2.0 and 1.5 give ceil(2.0 / 0.6) = 4 intervals and five points
            // per edge.
            var intervalCount = Mathf.Ceil( longDist / linkSize );

            // リンク作成
            var linkStart = CreatePoints( pointStartA, pointStartB, nameLinkStart, startDist, intervalCount );
            var linkEnd = CreatePoints( pointEndA, pointEndB, nameLinkEnd, endDist, intervalCount );

            // Index i pairs points at the same fraction along each edge, because both lists are
            // filled in the same order: A, B, then the interior points.
            for ( int i = 0; i < linkStart.Count; i++ )
            {
                var linkPoint = linkStart[i].AddComponent<OffMeshLink>();
                // Links run only from the start edge to the end edge.
                linkPoint.biDirectional = false;
                linkPoint.area = areaIndex;
                linkPoint.startTransform = linkStart[i].transform;
                linkPoint.endTransform = linkEnd[i].transform;
            }
        }


        /// <summary>
        /// ポイント生成
        /// </summary>
        /// <param name="pointA">始点座標</param>
        /// <param name="pointB">終点座標</param>
        /// <param name="pointName">生成するオブジェクト名</param>
        /// <param name="maxDistance">始点座標と終点座標の距離</param>
        /// <param name="intervalCount">生成オブジェクトの間隔数</param>
        /// <returns>指定された間隔を持つオブジェクトリスト</returns>
        List<GameObject> CreatePoints
        (
            Vector3 pointA, Vector3 pointB,
            string pointName,
            float maxDistance, float intervalCount
        )
        {
            var linkPoints = new List<GameObject>();

            var linkA = new GameObject( pointName );
            var linkB = new GameObject( pointName );
            linkA.transform.position = pointA;
            linkB.transform.position = pointB;
            linkPoints.Add( linkA );
            linkPoints.Add( linkB );

            var interval = maxDistance / intervalCount;
            for ( int i = 1; i < intervalCount; i++ )
            {
                // interval * i / maxDistance reduces to i / intervalCount; with 4 intervals the
                // interior points sit at 0.25, 0.5 and 0.75 of the way from A to B.
                var position = Vector3.Lerp( pointA, pointB, interval * i / maxDistance );
                var link = new GameObject( pointName );
                link.transform.position = position;
                linkPoints.Add( link );
            }

            // Setting parent keeps world positions, so the points stay where they were placed.
            foreach ( var plink in linkPoints )
                plink.transform.parent = linkRoot;

            return linkPoints;
        }


        /// <summary>
        /// 自身の構成をキャッシュする
        /// </summary>
        /// <returns>成功ならtrue</returns>
        bool CacheStructure()
        {
            // DestroyImmediate removes the old container at once, so the childCount check below no
            // longer counts it.
            var oldLinkRoot = transform.FindChild( nameLinkRoot );
            if ( oldLinkRoot )
            {
                // 古いルートデータがあったら削除する
                DestroyImmediate( oldLinkRoot.gameObject );
            }

            // 構成を確認する
            if ( transform.childCount != 2 ) return false;

            // The planes are found by child order, not by name: child 0 is the start edge and
            // child 1 the end edge.
            var jumpPointSt = transform.GetChild( 0 );
            if ( jumpPointSt.childCount != 2 ) return false;

            var jumpPointEnd = transform.GetChild( 1 );
            if ( jumpPointEnd.childCount != 2 ) return false;

            // 編集コライダーから座標を取得
            pointStartA = jumpPointSt.GetChild( 0 ).position;
            pointStartB = jumpPointSt.GetChild( 1 ).position;

            pointEndA = jumpPointEnd.GetChild( 0 ).position;
            pointEndB = jumpPointEnd.GetChild( 1 ).position;

            // ルート作成
            linkRoot = new GameObject( nameLinkRoot ).transform;
            linkRoot.position = transform.position; // サブオブジェクト配列の都合で、自身の位置は考慮しない
            linkRoot.parent = transform;

            return true;
        }
    }
}
