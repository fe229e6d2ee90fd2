/*
 * Keeps pools of inactive instances per prefab, parented under this manager, so objects can be
 * reused instead of repeatedly instantiated and destroyed. Pools are keyed by the prefab's
 * instance ID and created lazily on first access. Bulk filling (CreatePool) and gradual emptying
 * (RemoveObjectPool with a positive limit) are queued as requests and worked through in Update, a
 * bounded number of objects per frame. GetFromPool hands out an inactive instance, or makes a new
 * one, and activates it. ReturnToPool deactivates it again, which is what marks it free for the
 * next GetFromPool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// オブジェクトプール管理クラス
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class ObjectPoolManager : SingletonMonoBehaviour<ObjectPoolManager>
    {
        /// <summary>
        /// One queued create or destroy job, processed a slice per frame by UpdateRequest until it
        /// completes and invokes its callback.
        /// </summary>
        private class RequestParam
        {
            public GameObject m_prefab;
            /// <summary>
            /// Target pool size for create requests; destroy requests store -1 and ignore it.
            /// </summary>
            public int        m_goalNum;
            /// <summary>
            /// Maximum number of instantiations or destructions this request performs in a single
            /// frame.
            /// </summary>
            public int        m_limitAtFrame;
            public Action     m_onFinish;

            public RequestParam(GameObject prefab, int goalNum, int limitAtFrame, Action onFinish)
            {
                m_prefab       = prefab;
                m_goalNum      = goalNum;
                m_limitAtFrame = limitAtFrame;
                m_onFinish     = onFinish;
            }

            public void Clear()
            {
                m_prefab       = null;
                m_goalNum      = 0;
                m_limitAtFrame = 0;
                m_onFinish     = null;
            }
        }

        /// <summary>
        /// Per-prefab pool state; an entry's activeSelf flag is the only marker of whether it is in
        /// use.
        /// </summary>
        private class PoolingParam
        {
            public List<Transform> m_objectList;
            /// <summary>
            /// Index where the last free object was found; GetFromPool starts its search here so
            /// repeated calls don't rescan taken entries from the front.
            /// </summary>
            public int             m_lastFindIndex;

            public PoolingParam()
            {
                m_objectList    = new List<Transform>(128);
                m_lastFindIndex = 0;
            }
        }

        private List<RequestParam>        m_createRequestList  = new List<RequestParam>(128);
        private List<RequestParam>        m_destroyRequestList = new List<RequestParam>(128);
        /// <summary>
        /// Keyed by the prefab's GetInstanceID, so different prefabs with the same name still get
        /// separate pools.
        /// </summary>
        private Dictionary<int, PoolingParam> m_poolingDic     = new Dictionary<int, PoolingParam>(128);



        /// <summary>
        /// 更新処理
        /// </summary>
        private void Update()
        {
            // リクエスト処理
            UpdateRequest();
        }

        /// <summary>
        /// 指定フレーム分かけて生成、破棄処理を行う
        /// </summary>
        private void UpdateRequest()
        {
            // 削除リクエストの処理
            if (m_destroyRequestList.IsNullOrEmpty() == false)
            {
                // Only the head request is worked on, and a destroy request blocks every create
                // request until the destroy queue is empty, so at most one request advances per
                // frame.
                RequestParam request = m_destroyRequestList[0];

                // プールの配列を取得(なければ生成)
                PoolingParam poolParam = GetOrCreatePoolParam(request.m_prefab);
                // Objects are about to be removed from the front, which shifts indices, so the
                // cached search position is reset.
                poolParam.m_lastFindIndex = 0;

                // 登録されてない場合は終了
                if (poolParam.m_objectList.IsNullOrEmpty() == true)
                {
                    // The callback is taken out first because Clear nulls it; the request is
                    // removed before the callback runs.
                    Action onFinish = request.m_onFinish;
                    request.Clear();
                    m_destroyRequestList.Remove(request);
                    onFinish.Call();
                    return;
                }

                // 破棄
                for (int i = 0; i < request.m_limitAtFrame; i++)
                {
                    // Removes from the front up to m_limitAtFrame objects; if the loop ends with
                    // objects left, the request stays at the head and continues next frame.
                    poolParam.m_objectList[0].gameObject.DestroyChildMaterials();
                    Destroy(poolParam.m_objectList[0].gameObject);
                    poolParam.m_objectList.RemoveAt(0);

                    // なくなったら終了
                    if (poolParam.m_objectList.IsNullOrEmpty() == true)
                    {
                        Action onFinish = request.m_onFinish;
                        request.Clear();
                        m_destroyRequestList.Remove(request);
                        onFinish.Call();
                        return;
                    }
                }
            }
            // 作成リクエストの処理
            else if (m_createRequestList.IsNullOrEmpty() == false)
            {
                RequestParam request = m_createRequestList[0];

                // プールの配列を取得(なければ生成)
                PoolingParam poolParam = GetOrCreatePoolParam(request.m_prefab);

                // 作成
                if (poolParam.m_objectList.Count >= request.m_goalNum)
                {
                    // The goal counts every object in the pool, including ones currently handed
                    // out, so a pool already at or above the goal finishes without creating
                    // anything.
                    Action onFinish = request.m_onFinish;
                    request.Clear();
                    m_createRequestList.Remove(request);
                    onFinish.Call();
                    return;
                }
                // Example: goal 25, limit 10, empty pool: frame one adds 10, frame two reaches 20,
                // frame three adds 5, reaches 25, finishes and breaks.
                for (int i = 0; i < request.m_limitAtFrame; i++)
                {
                    Transform trans = CreateInstance(request.m_prefab);
                    poolParam.m_objectList.Add(trans);

                    // 指定数に達したら終了
                    if (poolParam.m_objectList.Count >= request.m_goalNum)
                    {
                        Action onFinish = request.m_onFinish;
                        request.Clear();
                        m_createRequestList.Remove(request);
                        onFinish.Call();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up or lazily creates the prefab's pool, then drops entries Unity reports as null
        /// (destroyed elsewhere), so callers never index a destroyed object; this pruning runs on
        /// every call.
        /// </summary>
        private PoolingParam GetOrCreatePoolParam(GameObject prefab)
        {
            PoolingParam poolParam;
            int prefabID = prefab.GetInstanceID();
            if (m_poolingDic.ContainsKey(prefabID) == true)
            {
                poolParam = m_poolingDic[prefabID];
            }
            else
            {
                poolParam = new PoolingParam();
                m_poolingDic.Add(prefabID, poolParam);
            }

            // nullになっていないか(流石に破棄されると思っておこう)
            poolParam.m_objectList.RemoveAll(x => x == null);

            return poolParam;
        }

        /// <summary>
        /// 実体生成
        /// </summary>
        private Transform CreateInstance(GameObject prefab)
        {
            // New instances start inactive so they count as free to GetFromPool.
            GameObject instance = Common.CreateGameObject(prefab, transform, false);
            instance.SetActive(false);
            return instance.transform;
        }


        
        /// <summary>
        /// プールを作成
        /// </summary>
        /// <param name="prefab">作成するプレハブ</param>
        /// <param name="createNum">作成数</param>
        /// <param name="instantiateLimitAtFrame">実体化処理の限界数/frame</param>
        /// <param name="onCreateFinish">作成完了時に呼ばれる</param>
        public void CreatePool(GameObject prefab, int createNum, int instantiateLimitAtFrame = 10, Action onCreateFinish = null)
        {
            // Only queues the request; nothing is instantiated until the following Update calls.
            RequestParam request = new RequestParam(prefab, createNum, instantiateLimitAtFrame, onCreateFinish);
            m_createRequestList.Add(request);
        }

        /// <summary>
        /// プールから取得
        /// </summary>
        public Transform GetFromPool(GameObject prefab)
        {
            // プールの配列を取得(なければ生成)
            PoolingParam poolParam = GetOrCreatePoolParam(prefab);

            // 検索開始場所からのオブジェクトを探す
            int i;
            // Wraps around: with five entries and a saved index of 3 it checks 3 and 4, then 0, 1
            // and 2.
            for (i = poolParam.m_lastFindIndex; i < poolParam.m_objectList.Count; i++)
            {
                // 使われていないオブジェクトは返す
                if (poolParam.m_objectList[i].gameObject.activeSelf == false)
                {
                    poolParam.m_lastFindIndex = i;
                    poolParam.m_objectList[i].gameObject.SetActive(true);
                    return poolParam.m_objectList[i];
                }
            }
            // 完全に0からの探すことを考えて、検索開始場所までさらに探索
            for (i = 0; i < poolParam.m_lastFindIndex; i++)
            {
                // The saved index can exceed the list size after null entries were pruned, so the
                // second pass stops at the end of the list.
                if (i >= poolParam.m_objectList.Count)
                    break;

                // 使われていないオブジェクトは返す
                if (poolParam.m_objectList[i].gameObject.activeSelf == false)
                {
                    poolParam.m_lastFindIndex = i;
                    poolParam.m_objectList[i].gameObject.SetActive(true);
                    return poolParam.m_objectList[i];
                }
            }

            // なければ追加して返してあげる
            Transform trans = CreateInstance(prefab);
            // A newly made instance is appended, so the pool grows on demand, and the saved search
            // index is left unchanged.
            poolParam.m_objectList.Add(trans);
            trans.gameObject.SetActive(true);
            return trans;
            
        }

        /// <summary>
        /// プールのオブジェクトを削除する
        /// </summary>
        /// <param name="prefab">削除するプレハブ</param>
        /// <param name="destroyLimitAtFrame">実体破棄処理の限界数/frame。0以下の指定で一気に削除する</param>
        /// <param name="onDestroyFinish">完了時に呼ばれる</param>
        public void RemoveObjectPool(GameObject prefab, int destroyLimitAtFrame = -1, System.Action onDestroyFinish = null)
        {
            // プールの配列を取得(なければ生成)
            PoolingParam poolParam = GetOrCreatePoolParam(prefab);

            // 登録されてない場合は終了
            if (poolParam.m_objectList.IsNullOrEmpty() == true)
            {
                // Even for an unknown prefab, GetOrCreatePoolParam has by now added an empty pool
                // entry.
                onDestroyFinish.Call();
                return;
            }

            // フレーム分かけて削除
            if (destroyLimitAtFrame > 0)
            {
                // -1 fills the unused goal slot; the objects are destroyed from UpdateRequest over
                // later frames.
                RequestParam request = new RequestParam(prefab, -1, destroyLimitAtFrame, onDestroyFinish);
                m_destroyRequestList.Add(request);
            }
            // 一気に削除
            else
            {
                // 登録してるオブジェクトの削除
                for (int i = 0; i < poolParam.m_objectList.Count; i++)
                {
                    // Unity's Destroy takes effect at the end of the frame, so the objects still
                    // exist until then, but they are unreachable from the pool once the list is
                    // cleared.
                    poolParam.m_objectList[i].gameObject.DestroyChildMaterials();
                    Destroy(poolParam.m_objectList[i].gameObject);
                }

                // 登録解除
                poolParam.m_objectList.Clear();
                // Reset so the next GetFromPool search starts at the front of the now empty list.
                poolParam.m_lastFindIndex = 0;

                onDestroyFinish.Call();
            }
        }
        
        /// <summary>
        /// プールに返却する。Pool管理外のオブジェクトがプールに入らないように注意
        /// </summary>
        public void ReturnToPool(Transform trans)
        {
            // Deactivating is what makes the object available again, and reparenting under the
            // manager undoes any parent the caller gave it; membership is not checked, so an
            // object that was never in a pool list just sits here inactive and is never handed
            // out.
            trans.gameObject.SetActive(false);
            trans.SetParent(transform, false);
        }
        
    }


}
