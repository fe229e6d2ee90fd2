/*
 * Loads, places and tracks the gimmicks of one field, and holds the state that goes with them.
 * Each Create overload looks up the gimmick's master data, loads its prefab through
 * ResourcesManager, attaches the matching FieldGimmick component, registers it and places it from
 * MasterDataManager collision data. Most gimmicks go through Add into m_gimmickList, pooled
 * shining points go through AddStatic into m_staticGimmickList, and m_allGimmickList holds every
 * registered gimmick for lookups and Notify. The class also keeps region entry counts that drive
 * the vehicle state, navmesh area costs it has overridden, panel puzzle groups keyed by group id,
 * and a set of placement ids whose event colliders are disabled. CreateObjectPool fills the pools
 * that shining-point creation draws from, and DeleteAll tears down all of this state between
 * fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Garveto
{
    //フィールドギミック管理.
    public class FieldGimmickManager : SingletonMonoBehaviour<FieldGimmickManager>
    {
        #region Constant
        /// <summary>
        /// Master-data gimmick id read by the ship Create overload; unlike every other kind, the
        /// ship's id is fixed here instead of coming from a parameter.
        /// </summary>
        private const string SHIP_ID               = "SHP_0001";                //船のID.
        /// <summary>
        /// This class does not read the airship ids; the airship Create overload takes its gimmick
        /// id from AirshipCreateParameter.
        /// </summary>
        public const string AIRSHIP_ID             = "ASP_0001";                //飛空艇のID.
        public const string AIRSHIP2_ID            = "ASP_0002";                //飛空艇のID.
        /// <summary>
        /// The four graphic ids are loaded once each by CreateObjectPool, and each is paired with
        /// the pool-size constant that has the same number.
        /// </summary>
        private const string SHINING_POINT_01_GRAPHIC_ID = "gm_shpt_01";        //輝点01のグラフィック用ギミックID.
        private const string SHINING_POINT_02_GRAPHIC_ID = "gm_shpt_02";        //輝点02のグラフィック用ギミックID.
        private const string SHINING_POINT_03_GRAPHIC_ID = "gm_shpt_03";        //輝点03のグラフィック用ギミックID.
        private const string SHINING_POINT_04_GRAPHIC_ID = "gm_shpt_04";        //輝点04のグラフィック用ギミックID.
        /// <summary>
        /// Initial instance counts passed to ObjectPoolManager.CreatePool: 8, 8, 90 and 20 for
        /// points 01 to 04.
        /// </summary>
        private const int SHINING_POINT_01_POOL_NUM = 8;                        //輝点01の初期プール数.
        private const int SHINING_POINT_02_POOL_NUM = 8;                        //輝点02の初期プール数.
        private const int SHINING_POINT_03_POOL_NUM = 90;                       //輝点03の初期プール数.
        private const int SHINING_POINT_04_POOL_NUM = 20;                       //輝点04の初期プール数.
        #endregion

        #region Public Variable
        /// <summary>
        /// Static, so it can be read without going through the singleton instance; CreateObjectPool
        /// sets it false when it starts and true only after all four pool callbacks have run.
        /// </summary>
        public static bool isCreateObjectPool { get; private set; }             //オブジェクトプールの生成完了フラグ.
        #endregion

        #region Private Variable
        /// <summary>
        /// Keyed by the placement data's m_groupId and filled by AddPanel; DeleteAll destroys each
        /// group's camera-target object before clearing it.
        /// </summary>
        private Dictionary<int, PanelGroup> m_panelDic = new Dictionary<int, PanelGroup>(); //パネルの辞書.
        /// <summary>
        /// Set by the ship Create overload after the ship is registered, and cleared by DeleteAll;
        /// the ship object is also in m_gimmickList.
        /// </summary>
        private FieldGimmickShip m_ship = null;                                 //船.
        private FieldGimmickAirship m_airShip                                   //飛空艇.
            = null;                                                             //飛空艇.
        /// <summary>
        /// Filled by Add. Remove, Delete and SetActive act only on this list, and it is the one
        /// DeleteAll destroys object by object.
        /// </summary>
        private List<FieldGimmick> m_gimmickList                                //ギミックリスト.
            = new List<FieldGimmick>(128);                                      //ギミックリスト.
        /// <summary>
        /// Filled by AddEmbed, which neither reparents nor runs add callbacks; DeleteAll only
        /// clears it and does not destroy the objects.
        /// </summary>
        private List<FieldGimmick> m_embedGimmickList                           //ギミック内部リスト.
            = new List<FieldGimmick>(64);                                       //ギミック内部リスト.
        /// <summary>
        /// Filled by AddStatic with pooled shining points; DeleteAll returns each of these to
        /// ObjectPoolManager instead of destroying it.
        /// </summary>
        private List<FieldGimmick> m_staticGimmickList                          //静的ギミックリスト.
            = new List<FieldGimmick>(64);                                       //静的ギミックリスト.
        /// <summary>
        /// Holds the entries of the three lists above in insertion order, so GetGimmickList and
        /// Notify reach every kind of gimmick.
        /// </summary>
        private List<FieldGimmick> m_allGimmickList                             //全ギミックリスト.
            = new List<FieldGimmick>(256);                                      //全ギミックリスト.
        /// <summary>
        /// Records the cost each navmesh area had before AddIgnoreAreaMask changed it, so DeleteAll
        /// can restore it.
        /// </summary>
        private List<AreaMask> m_ignoreAreaMaskList                             //無視エリアマスクリスト.
            = new List<AreaMask>(4);                                            //無視エリアマスクリスト.
        /// <summary>
        /// Counts, per region placement id, the AddRegion calls not yet matched by RemoveRegion; an
        /// entry is dropped once its count reaches zero.
        /// </summary>
        private Dictionary<string, int> m_regionDic                             //リージョン辞書.
            = new Dictionary<string, int>();                                    //リージョン辞書.
        /// <summary>
        /// Used as a set: only the keys are read, and every stored value is true.
        /// </summary>
        private Dictionary<string, bool> m_disableEventColliderIdDic            //イベント用コライダー無効化ID辞書.
            = new Dictionary<string, bool>();                                   //イベント用コライダー無効化ID辞書.
        //生成と削除のコールバック用.
        private List<System.Action<GameObject>> m_onAddList                     //生成用リスト.
            = new List<System.Action<GameObject>>(4);                           //生成用リスト.
        /// <summary>
        /// Add and AddStatic run every entry of m_onAddList, and Delete runs every entry of this
        /// list before calling the gimmick's OnDelete; SetCallback fills both lists in pairs.
        /// </summary>
        private List<System.Action<GameObject>> m_onDeleteList                  //削除用リスト.
            = new List<System.Action<GameObject>>(4);                           //削除用リスト.
        #endregion

        #region Public Property
        public FieldGimmickShip ship { get { return m_ship; } }                                         //船.
        public FieldGimmickAirship airShip { get { return m_airShip; } }                                //飛空艇.
        /// <summary>
        /// These properties return the live lists, not copies, so a caller that changes one changes
        /// what this manager tracks.
        /// </summary>
        public List<FieldGimmick> gimmickList { get { return m_gimmickList; } }                         //ギミックリスト.
        public List<FieldGimmick> embedGimmickList { get { return m_embedGimmickList; } }               //ギミック内部リスト.
        public List<FieldGimmick> staticGimmickList { get { return m_staticGimmickList; } }             //静的ギミックリスト.
        public List<FieldGimmick> allGimmickList { get { return m_allGimmickList; } }                   //全ギミックリスト.
        public List<AreaMask> ignoreAreaMaskList { get { return m_ignoreAreaMaskList; } }               //無視エリアマスクリスト.
        /// <summary>
        /// Each count goes up just before its Create overload starts the resource load and comes
        /// down when that load's coroutine finishes, so a nonzero value means loads of that kind
        /// are still in progress; the ship and airship overloads keep no count.
        /// </summary>
        public int itemBoxCreatingCount { get; private set; }                   //宝箱の生成中カウント.
        public int shiningPointCreatingCount { get; private set; }              //輝点の生成中カウント.
        public int artifactReleaseCreatingCount { get; private set; }           //聖遺物解放の生成中カウント.
        public int savePointCreatingCount { get; private set; }                 //セーブポイントの生成中カウント.
        public int symbolCreatingCount { get; private set; }                    //シンボルの生成中カウント.
        public int destructionCreatingCount { get; private set; }               //破壊オブジェクトの生成中カウント.
        public int patrolCreatingCount { get; private set; }                    //パトロール敵の生成中カウント.
        public int patrolCollisionCreatingCount { get; private set; }           //パトロール判定の生成中カウント.
        public int bronzeStatueCreatingCount { get; private set; }              //ブロンズ像の生成中カウント.
        public int panelCreatingCount { get; private set; }                     //パネルの生成中カウント.
        public int fishingCreatingCount { get; private set; }                   //釣りの生成中カウント.
        public int warpCreatingCount { get; private set; }                      //ワープの生成中カウント.
        public int exDungeonWarpMapJumpCreatingCount { get; private set; }      //ダンジョン限定の生成中カウント.
        public int lostObjectCreatingCount { get; private set; }                //ロストオブジェクトの生成中カウント.
        /// <summary>
        /// Flags written by other code; DeleteAll resets all four to false.
        /// </summary>
        public bool isPanelHit { get; set; }                                    //パネルに乗っているフラグ.
        public bool isShipRide { get; set; }                                    //船に乗っているフラグ.
        public bool isAirshipRide { get; set; }                                 //飛空艇に接触しているフラグ.
        public bool isSavePointEnter { get; set; }                              //セーブポイントに入っているフラグ.
        #endregion

        #region Public Method
        //初期化.
        public void Initialize()
        {
            // Only empties the lists. Objects, callbacks, regions, area masks and panel groups
            // stay as they are, unlike in DeleteAll.
            m_gimmickList.Clear();
            m_embedGimmickList.Clear();
            m_staticGimmickList.Clear();
            m_allGimmickList.Clear();
        }

        //オブジェクトプールの生成.
        public IEnumerator CreateObjectPool()
        {
            // Cleared first so that code polling the flag waits again while the pools are rebuilt.
            isCreateObjectPool = false;

            // Shared by the four completion callbacks below; each raises it once, so it reaches 4
            // when every pool has reported done.
            int count = 0;

            //輝点01生成.
            yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(SHINING_POINT_01_GRAPHIC_ID, (filePath, asset) =>
            {
                // Runs once the asset has loaded and builds a pool of SHINING_POINT_01_POOL_NUM
                // instances, whose completion callback raises count; these loads use
                // ResourcesLoadCategory.Static, while the Create overloads use Field.
                SingletonMonoBehaviour<ObjectPoolManager>.instance.CreatePool(asset, SHINING_POINT_01_POOL_NUM, 10, () =>
                {
                    count++;
                });
            }, ResourcesLoadCategory.Static);

            //輝点02生成.
            yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(SHINING_POINT_02_GRAPHIC_ID, (filePath, asset) =>
            {
                SingletonMonoBehaviour<ObjectPoolManager>.instance.CreatePool(asset, SHINING_POINT_02_POOL_NUM, 10, () =>
                {
                    count++;
                });
            }, ResourcesLoadCategory.Static);

            //輝点03生成.
            yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(SHINING_POINT_03_GRAPHIC_ID, (filePath, asset) =>
            {
                SingletonMonoBehaviour<ObjectPoolManager>.instance.CreatePool(asset, SHINING_POINT_03_POOL_NUM, 10, () =>
                {
                    count++;
                });
            }, ResourcesLoadCategory.Static);

            //輝点04生成.
            yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(SHINING_POINT_04_GRAPHIC_ID, (filePath, asset) =>
            {
                SingletonMonoBehaviour<ObjectPoolManager>.instance.CreatePool(asset, SHINING_POINT_04_POOL_NUM, 10, () =>
                {
                    count++;
                });
            }, ResourcesLoadCategory.Static);

            //4つ生成されるまで待つ.
            yield return new WaitWhile(() =>
            {
                // The loads are awaited one after another, but CreatePool reports through its
                // callback, so this polls every frame until all four callbacks have run; if one
                // never runs, the coroutine keeps waiting and isCreateObjectPool stays false.
                return 4 > count;
            });

            isCreateObjectPool = true;
        }

        //追加.
        public void Add(FieldGimmick gimmick)
        {
            // A null gimmick is ignored before any callback runs.
            if (null == gimmick)
            {
                return;
            }

            //生成用コールバックを実行.
            for (int i = 0; i < m_onAddList.Count; ++i)
            {
                // Add callbacks receive the object before it is reparented or listed.
                m_onAddList[i].Call(gimmick.gameObject);
            }

            // Parents the gimmick under this manager; Remove later moves it under the game root.
            gimmick.transform.SetParent(this.transform);
            // Nothing checks for duplicates, so calling Add twice with one gimmick lists it twice
            // in both lists.
            m_gimmickList.Add(gimmick);
            m_allGimmickList.Add(gimmick);
        }

        //内部ギミック追加.
        public void AddEmbed(FieldGimmick gimmick)
        {
            // No null check, no callbacks and no reparenting here, unlike Add; the gimmick keeps
            // its current parent.
            m_embedGimmickList.Add(gimmick);
            m_allGimmickList.Add(gimmick);
        }

        //常時出現するギミックの追加.
        public void AddStatic(FieldGimmick gimmick)
        {
            // Same steps as Add, but the gimmick is filed in the static list, whose entries
            // DeleteAll hands back to the object pool.
            if (null == gimmick)
            {
                return;
            }

            //生成用コールバックを実行.
            for (int i = 0; i < m_onAddList.Count; ++i)
            {
                m_onAddList[i].Call(gimmick.gameObject);
            }

            gimmick.transform.SetParent(this.transform);
            m_staticGimmickList.Add(gimmick);
            m_allGimmickList.Add(gimmick);
        }

        //生成.
        public IEnumerator Create(MstItemBoxPlacementData.Param param, System.Action<FieldGimmickItemBox> callback = null)
        {
            // The Create overloads mostly share one shape: check the input, look up master data,
            // raise the kind's count, load the prefab, build the component, lower the count,
            // register, then place it from collision data and pass it to the callback. A null
            // param or unknown gimmick id ends the coroutine before any count changes.
            if (null == param)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            // Raised only after both checks, so the early exits above leave the count unchanged.
            ++itemBoxCreatingCount;

            FieldGimmickItemBox itemBox = null;
            // Run as a nested coroutine, so this method resumes only after LoadGimmick has
            // finished; the lambda assigns itemBox, which stays null if no prefab arrives.
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    // The component is added to the created object itself, and that same object is
                    // passed to SetModel as the model.
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    itemBox = gameObj.AddComponent<FieldGimmickItemBox>();
                    itemBox.Initialize(param);
                    itemBox.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            // Lowered whether or not a prefab arrived, so a failed load still brings the count
            // back down.
            --itemBoxCreatingCount;

            if (null == itemBox)
            {
                yield break;
            }

            //開け済みならOFFにする.
            if (SingletonMonoBehaviour<SaveDataManager>.instance.IsItemBoxOpen(itemBox.placementId))
            {
                // An opened box is still registered and placed below; only the state set here
                // differs.
                itemBox.SetOn(false);
            }

            // Registered before it is positioned, so add callbacks see the object before the
            // collision data moves it.
            Add(itemBox);

            //座標などの情報を取得.
            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            // Without collision data for m_placementPosId, the gimmick stays registered where it
            // was created and the callback is never called.
            if (null == collision)
            {
                yield break;
            }

            // Position comes from the collision data. Only the yaw is applied; the X and Z angles
            // are set to 0.
            itemBox.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            itemBox.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            //生成したアイテムボックスを返す.
            callback.Call(itemBox);
        }

        //輝点.
        public IEnumerator Create(MstShiningPointPlacementData.Param param, MstPresentData.Param presentData, MstPresentData.Param memoryPresentData, System.Action<FieldGimmickShiningPoint> callback = null)
        {
            // presentData must be present, but memoryPresentData is passed to Initialize without a
            // check.
            if (null == param || null == presentData)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            ++shiningPointCreatingCount;

            FieldGimmickShiningPoint shiningPoint = null;
            // The object is taken from the ObjectPoolManager pool instead of being instantiated. A
            // pooled object may already have the component from an earlier use, so it is reused
            // when found and added only when missing.
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    //プールから取り出す.
                    var gameObj = SingletonMonoBehaviour<ObjectPoolManager>.instance.GetFromPool(prefab).gameObject;
                    shiningPoint = gameObj.GetComponent<FieldGimmickShiningPoint>();
                    //ない場合は作成.
                    if (null == shiningPoint)
                    {
                        shiningPoint = gameObj.AddComponent<FieldGimmickShiningPoint>();
                    }
                    // Initialize runs on every creation, so a reused pooled object takes this
                    // placement's data.
                    shiningPoint.Initialize(param, presentData, memoryPresentData);
                    shiningPoint.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            --shiningPointCreatingCount;

            if (null == shiningPoint)
            {
                yield break;
            }

            // Filed through AddStatic, so DeleteAll returns it to the pool; Remove only searches
            // m_gimmickList for the entry it detaches.
            AddStatic(shiningPoint);

            //座標などの情報を取得.
            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == collision)
            {
                yield break;
            }

            shiningPoint.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            shiningPoint.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            //生成した輝点を返す.
            callback.Call(shiningPoint);
        }

        //聖遺物解放.
        public IEnumerator Create(MstArtifactReleasePlacementData.Param param, System.Action<FieldGimmickArtifactRelease> callback = null)
        {
            if (null == param)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            ++artifactReleaseCreatingCount;

            FieldGimmickArtifactRelease artifactRelease = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    artifactRelease = gameObj.AddComponent<FieldGimmickArtifactRelease>();
                    artifactRelease.Initialize(param);
                    artifactRelease.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            --artifactReleaseCreatingCount;

            if (null == artifactRelease)
            {
                yield break;
            }

            Add(artifactRelease);

            //座標などの情報を取得.
            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == collision)
            {
                yield break;
            }

            artifactRelease.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            artifactRelease.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            //生成した聖遺物解放を返す.
            callback.Call(artifactRelease);
        }

        //セーブポイント.
        public IEnumerator Create(MstSavePointPlacementData.Param param, System.Action<FieldGimmickSavePoint> callback = null)
        {
            if (null == param)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            ++savePointCreatingCount;

            FieldGimmickSavePoint savePoint = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    savePoint = gameObj.AddComponent<FieldGimmickSavePoint>();
                    savePoint.Initialize(param);
                    savePoint.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            --savePointCreatingCount;

            if (null == savePoint)
            {
                yield break;
            }

            Add(savePoint);

            //座標などの情報を取得.
            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == collision)
            {
                yield break;
            }

            savePoint.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            savePoint.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            //生成したセーブポイントを返す.
            callback.Call(savePoint);
        }

        //船.
        public IEnumerator Create(ShipCreateParameter param, System.Action<FieldGimmickShip> callback = null)
        {
            // This overload keeps no count, and its gimmick id is the fixed SHIP_ID rather than a
            // value from the parameter.
            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(SHIP_ID);
            if (null == gimmickData)
            {
                yield break;
            }

            FieldGimmickShip ship = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    ship = gameObj.AddComponent<FieldGimmickShip>();
                    // Initialize receives the master-data id, because the ship has no placement
                    // parameter.
                    ship.Initialize(gimmickData.m_id);
                    ship.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            if (null == ship)
            {
                yield break;
            }

            Add(ship);

            //座標などの情報を取得.
            ship.SetPosition(param.m_posX, param.m_posY, param.m_posZ);
            // Position and yaw come straight from the parameter rather than from collision data,
            // so nothing after a successful load can end this coroutine early. The position is set
            // through the gimmick's own SetPosition.
            ship.transform.SetLocalEulerAngles(0, param.m_rotY, 0);

            // Stored only after a successful load; another ship Create replaces this reference,
            // but the earlier ship stays in m_gimmickList.
            m_ship = ship;

            callback.Call(ship);
        }

        //飛空艇.
        public IEnumerator Create(AirshipCreateParameter param, System.Action<FieldGimmickAirship> callback = null)
        {
            // The gimmick id comes from the parameter, so this one overload serves every airship
            // id.
            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            FieldGimmickAirship airShip = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    airShip = gameObj.AddComponent<FieldGimmickAirship>();
                    airShip.Initialize(gimmickData.m_id);
                    airShip.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            if (null == airShip)
            {
                yield break;
            }

            Add(airShip);

            //座標などの情報を取得.
            airShip.transform.SetPosition(param.m_posX, param.m_posY, param.m_posZ);
            // Placed from the parameter through the transform, not from collision data.
            airShip.transform.SetLocalEulerAngles(0, param.m_rotY, 0);

            // Stored last, so airShip returns the new airship only once it is registered and
            // placed; DeleteAll clears it.
            m_airShip = airShip;

            callback.Call(airShip);
        }

        //シンボル.
        public IEnumerator Create(MstSymbolPlacementData.Param param, System.Action<FieldGimmickSymbol> callback = null)
        {
            // The symbol, destruction, bronze statue, fishing, warp and dungeon warp overloads
            // follow the item-box shape and differ only in component type and count.
            if (null == param)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            ++symbolCreatingCount;

            FieldGimmickSymbol symbol = null;
            // The symbol instance is created and initialized inside the load callback, so nothing
            // exists if the load fails.
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    symbol = gameObj.AddComponent<FieldGimmickSymbol>();
                    symbol.Initialize(param);
                    symbol.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            --symbolCreatingCount;

            if (null == symbol)
            {
                yield break;
            }

            Add(symbol);

            //座標などの情報を取得.
            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == collision)
            {
                yield break;
            }

            symbol.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            symbol.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            callback.Call(symbol);
        }

        //破壊オブジェクト.
        public IEnumerator Create(MstDestructionPlacementData.Param param, System.Action<FieldGimmickDestruction> callback = null)
        {
            if (null == param)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            ++destructionCreatingCount;

            FieldGimmickDestruction destruction = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    destruction = gameObj.AddComponent<FieldGimmickDestruction>();
                    destruction.Initialize(param);
                    destruction.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            --destructionCreatingCount;

            if (null == destruction)
            {
                yield break;
            }

            Add(destruction);

            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == collision)
            {
                yield break;
            }

            destruction.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            destruction.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            callback.Call(destruction);
        }

        //パトロール敵.
        public IEnumerator Create(MstPatrolPlacementData.Param param, System.Action<FieldGimmickPatrol> callback = null)
        {
            if (null == param)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            ++patrolCreatingCount;

            FieldGimmickPatrol patrol = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    patrol = gameObj.AddComponent<FieldGimmickPatrol>();
                    patrol.Initialize(param);
                    patrol.SetModel(gameObj);
                    // The idle animation starts as soon as the model is set, before the save-data
                    // check, registration and placement.
                    patrol.PlayGimmickAnimation("f_idleLoop", true, 0f, null);
                }
            }, ResourcesLoadCategory.Field));

            --patrolCreatingCount;

            if (null == patrol)
            {
                yield break;
            }

            //撃破済みならOFFにする.
            if (SingletonMonoBehaviour<SaveDataManager>.instance.IsPatrolFaint(patrol.placementId))
            {
                // A defeated patrol is still registered and placed; SetOff is called on it with
                // false.
                patrol.SetOff(false);
            }

            Add(patrol);

            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == collision)
            {
                yield break;
            }

            patrol.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            patrol.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            callback.Call(patrol);
        }

        //パトロール判定.
        public IEnumerator Create(MstPatrolCollisionPlacementData.Param param, System.Action<FieldGimmickPatrolCollision> callback = null)
        {
            if (null == param)
            {
                yield break;
            }

            // Nothing here yields before the decrement, so this count rises and falls back within
            // the same frame.
            ++patrolCollisionCreatingCount;

            //判定はそのままの形で生成しデリゲートだけ登録する.
            var gameObj = new GameObject();
            // A bare GameObject is built in place with no prefab load. Its name is the placement
            // position id, which also keys its collision data below.
            gameObj.name = param.m_placementPosId;

            var collision = gameObj.AddComponent<FieldGimmickPatrolCollision>();
            collision.Initialize(param);
            collision.SetModel(gameObj);

            // Registered before the count drops and before it is placed.
            Add(collision);

            --patrolCollisionCreatingCount;

            // When no collision data exists, the object stays registered at the origin of its new
            // GameObject and the callback is not called.
            var patrolCollision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == patrolCollision)
            {
                yield break;
            }

            collision.transform.SetPosition(patrolCollision.m_posX, patrolCollision.m_posY, patrolCollision.m_posZ);
            collision.transform.SetLocalEulerAngles(0, patrolCollision.m_rotY, 0);

            callback.Call(collision);
        }

        //ブロンズ像.
        public IEnumerator Create(MstBronzeStatuePlacementData.Param param, System.Action<FieldGimmickBronzeStatue> callback = null)
        {
            if (null == param)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            ++bronzeStatueCreatingCount;

            FieldGimmickBronzeStatue bronzeStatue = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    bronzeStatue = gameObj.AddComponent<FieldGimmickBronzeStatue>();
                    bronzeStatue.Initialize(param);
                    bronzeStatue.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            --bronzeStatueCreatingCount;

            if (null == bronzeStatue)
            {
                yield break;
            }

            Add(bronzeStatue);

            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == collision)
            {
                yield break;
            }

            bronzeStatue.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            bronzeStatue.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            callback.Call(bronzeStatue);
        }

        //パネル.
        public IEnumerator Create(MstPanelPlacementData.Param param, System.Action<FieldGimmickPanel> callback = null)
        {
            if (null == param)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            ++panelCreatingCount;

            FieldGimmickPanel panel = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    panel = gameObj.AddComponent<FieldGimmickPanel>();
                    panel.Initialize(param);
                    panel.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            --panelCreatingCount;

            if (null == panel)
            {
                yield break;
            }

            Add(panel);
            // Each panel is also filed into its PanelGroup by AddPanel. InitializePanel reads the
            // groups as they stand when it runs, so panels created later are not set up by it.
            AddPanel(panel);

            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == collision)
            {
                yield break;
            }

            panel.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            panel.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            callback.Call(panel);
        }

        //釣り.
        public IEnumerator Create(MstFishingPlacementData.Param param, System.Action<FieldGimmickFishing> callback = null)
        {
            if (null == param)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            ++fishingCreatingCount;

            FieldGimmickFishing fishing = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    fishing = gameObj.AddComponent<FieldGimmickFishing>();
                    fishing.Initialize(param);
                    fishing.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            --fishingCreatingCount;

            if (null == fishing)
            {
                yield break;
            }

            Add(fishing);

            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == collision)
            {
                yield break;
            }

            fishing.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            fishing.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            callback.Call(fishing);
        }

        //ワープ.
        public IEnumerator Create(MstWarpPlacementData.Param param, System.Action<FieldGimmickWarp> callback = null)
        {
            if (null == param)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            ++warpCreatingCount;

            FieldGimmickWarp warp = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    warp = gameObj.AddComponent<FieldGimmickWarp>();
                    warp.Initialize(param);
                    warp.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            --warpCreatingCount;

            if (null == warp)
            {
                yield break;
            }

            Add(warp);

            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == collision)
            {
                yield break;
            }

            warp.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            warp.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            callback.Call(warp);
        }

        //ダンジョンワープ.
        public IEnumerator Create(MstExDungeonWarpMapJumpPlacementData.Param param, System.Action<FieldGimmickExDungeonWarpMapJump> callback = null)
        {
            if (null == param)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            // Dungeon warps have a count of their own, which their placement waits on.
            ++exDungeonWarpMapJumpCreatingCount;

            FieldGimmickExDungeonWarpMapJump warp = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    warp = gameObj.AddComponent<FieldGimmickExDungeonWarpMapJump>();
                    warp.Initialize(param);
                    warp.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            --exDungeonWarpMapJumpCreatingCount;

            if (null == warp)
            {
                yield break;
            }

            Add(warp);

            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == collision)
            {
                yield break;
            }

            warp.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            warp.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            callback.Call(warp);
        }

        //ロストオブジェクト.
        public IEnumerator Create(MstLostObjectPlacementData.Param param, bool isPlaySe, System.Action<FieldGimmickLostObject> callback = null)
        {
            // isPlaySe goes to Initialize together with the param; this is the only Create
            // overload that takes an extra flag.
            if (null == param)
            {
                yield break;
            }

            var gimmickData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData(param.m_gimmickId);
            if (null == gimmickData)
            {
                yield break;
            }

            ++lostObjectCreatingCount;

            FieldGimmickLostObject lostObject = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadGimmick(gimmickData.m_graphicId, (filePath, prefab) =>
            {
                if (null != prefab)
                {
                    var gameObj = Common.CreateGameObject(prefab, null, false, false, false, false);
                    lostObject = gameObj.AddComponent<FieldGimmickLostObject>();
                    lostObject.Initialize(param, isPlaySe);
                    lostObject.SetModel(gameObj);
                }
            }, ResourcesLoadCategory.Field));

            --lostObjectCreatingCount;

            if (null == lostObject)
            {
                yield break;
            }

            Add(lostObject);

            var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(param.m_placementPosId, true);
            if (null == collision)
            {
                yield break;
            }

            lostObject.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
            lostObject.transform.SetLocalEulerAngles(0, collision.m_rotY, 0);

            callback.Call(lostObject);
        }

        //除外.
        public void Remove(FieldGimmick gimmick)
        {
            // Compares by reference and removes only the first match. The gimmick is moved under
            // GameManager's gameRoot so it no longer sits under this manager.
            for (int i = 0; i < m_gimmickList.Count; ++i)
            {
                if (gimmick == m_gimmickList[i])
                {
                    gimmick.transform.SetParent(SingletonMonoBehaviour<GameManager>.instance.gameRoot.transform);
                    m_gimmickList.RemoveAt(i);
                    break;
                }
            }

            // Runs even when the gimmick was not in m_gimmickList, so an embedded gimmick also
            // leaves the all list here; List.Remove takes only the first occurrence, and the
            // embedded and static lists are not changed.
            m_allGimmickList.Remove(gimmick);
        }

        //削除.
        public void Delete(FieldGimmick gimmick)
        {
            // A null gimmick is ignored before any callback runs.
            if (null == gimmick)
            {
                return;
            }

            //削除用コールバックを実行.
            for (int i = 0; i < m_onDeleteList.Count; ++i)
            {
                // Delete callbacks receive the object while it is still intact and registered.
                m_onDeleteList[i].Call(gimmick.gameObject);
            }

            // OnDelete runs while the gimmick is still listed; Remove then detaches it, and
            // Destroy takes the object away at the end of the frame, as Unity's Destroy does.
            gimmick.OnDelete();
            Remove(gimmick);

            Destroy(gimmick.gameObject);
        }

        //全削除.
        public void DeleteAll()
        {
            //ギミックの削除.
            for (int i = m_gimmickList.Count - 1; i >= 0; --i)
            {
                // Walks backwards because Delete removes the entry from m_gimmickList. With three
                // entries, indices 2, 1 and 0 are deleted in turn, and none of them shifts into a
                // slot still to be visited.
                Delete(m_gimmickList[i]);
            }

            //静的ギミックの削除.
            m_ship = null;
            // Ship and airship were registered with Add, so the loop above has already deleted
            // their objects unless they were removed earlier; only the references are dropped
            // here.
            m_airShip = null;

            isPanelHit = false;
            isShipRide = false;
            isAirshipRide = false;
            isSavePointEnter = false;

            for (int i = 0; i < m_panelDic.Count; ++i)
            {
                // Only the camera-target objects made by InitializePanel are destroyed here,
                // because the panels went with m_gimmickList. Groups are read by the keys 0 to
                // Count-1.
                GameObject.Destroy(m_panelDic[i].m_cameraTarget);
            }
            m_panelDic.Clear();

            //内部ギミックの削除.
            m_gimmickList.Clear();
            // Embedded gimmicks are only forgotten here; their objects are not destroyed.
            m_embedGimmickList.Clear();

            //常時出現するギミックの削除.
            for (int i = 0; i < m_staticGimmickList.Count; ++i)
            {
                // Pooled shining points go back to ObjectPoolManager instead of being destroyed,
                // so the next field can reuse them; no delete callbacks run for them.
                SingletonMonoBehaviour<ObjectPoolManager>.instance.ReturnToPool( m_staticGimmickList[i].transform);
            }
            m_staticGimmickList.Clear();

            m_allGimmickList.Clear();

            //エリアマスクを戻す.
            for (int i = 0; i < m_ignoreAreaMaskList.Count; ++i)
            {
                // Puts back each area cost saved by AddIgnoreAreaMask, overwriting any change made
                // to those areas since then.
                NavMesh.SetAreaCost(NavMesh.GetAreaFromName(m_ignoreAreaMaskList[i].m_areaName), m_ignoreAreaMaskList[i].m_cost);
            }
            m_ignoreAreaMaskList.Clear();

            //リージョンの削除.
            m_regionDic.Clear();

            // Regions are cleared without calling UpdateMachineryState, so the last vehicle state
            // set stays in place.
            m_disableEventColliderIdDic.Clear();
        }

        //アクティブ設定.
        public void SetActive<T>(bool active) where T : FieldGimmick
        {
            // Only m_gimmickList is scanned, so embedded and static gimmicks keep their active
            // state; the is test also matches subclasses of T.
            for (int i = 0; i < m_gimmickList.Count; ++i)
            {
                var gimmick = m_gimmickList[i];
                if (!(gimmick is T))
                {
                    continue;
                }
                gimmick.gameObject.SetActive(active);
            }
        }

        //指定ギミックリストの取得.
        public List<FieldGimmick> GetGimmickList<T>() where T : FieldGimmick
        {
            // Builds a new list on each call, in m_allGimmickList order; when nothing matches it
            // returns an empty list, not null.
            var list = new List<FieldGimmick>();
            for (int i = 0; i < m_allGimmickList.Count; ++i)
            {
                var gimmick = m_allGimmickList[i];
                if( !(gimmick is T) )
                {
                    continue;
                }

                list.Add(gimmick);
            }
            return list;
        }

        //指定ギミックリストの取得.
        public List<FieldGimmick> GetGimmickList(string placementId)
        {
            // Exact string comparison over every kind of gimmick; a null argument matches gimmicks
            // whose placementId is null.
            var list = new List<FieldGimmick>();
            for (int i = 0; i < m_allGimmickList.Count; ++i)
            {
                var gimmick = m_allGimmickList[i];
                if (gimmick.placementId == placementId)
                {
                    list.Add(gimmick);
                }
            }
            return list;
        }

        //無視対象の目的地情報を追加.
        public void AddIgnoreAreaMask(string areaName)
        {
            // Returns early when the area is already tracked, so the saved cost is the one from
            // before the first call and a repeat call cannot save 1.0 in its place.
            if (0 <= m_ignoreAreaMaskList.FindIndex((areaMask) => { return areaMask.m_areaName == areaName; }))
            {
                return;
            }

            var id = NavMesh.GetAreaFromName(areaName);
            var mask = new AreaMask();
            mask.m_areaName = areaName;
            // The current cost is saved before it is changed.
            mask.m_cost = NavMesh.GetAreaCost(id);
            m_ignoreAreaMaskList.Add(mask);

            // Sets the area's traversal cost to 1.0 until DeleteAll puts back the saved value.
            NavMesh.SetAreaCost(id, 1.0f);
        }

        //指定エリアの追加.
        public void AddRegion(string placementId)
        {
            // Entries are reference counted, so overlapping triggers can enter the same region:
            // two AddRegion calls with one id give a count of 2, and the region stays active until
            // two RemoveRegion calls.
            if (placementId.IsNullOrEmpty())
            {
                return;
            }

            if (!m_regionDic.ContainsKey(placementId))
            {
                m_regionDic.Add(placementId, 1);
            }
            else
            {
                m_regionDic[placementId] += 1;
            }

            // The vehicle state is checked again on every call, not only on the first entry.
            UpdateMachineryState();
        }

        //指定エリアの除外.
        public void RemoveRegion(string placementId)
        {
            if (placementId.IsNullOrEmpty())
            {
                return;
            }

            // Unknown ids are ignored, so an extra RemoveRegion cannot push a count below zero.
            if (!m_regionDic.ContainsKey(placementId))
            {
                return;
            }

            // The entry is dropped once its count reaches zero, so GetMachineryCondition no longer
            // looks at that region.
            m_regionDic[placementId] -= 1;

            if (0 >= m_regionDic[placementId])
            {
                m_regionDic.Remove(placementId);
            }

            UpdateMachineryState();
        }

        //乗り物条件の取得.
        public ExcelDefine.MachineryCondition GetMachineryCondition()
        {
            // With several active regions, the first one in dictionary enumeration order whose
            // master data has a condition other than None decides the result.
            foreach (var region in m_regionDic)
            {
                var data = SingletonMonoBehaviour<MasterDataManager>.instance.GetRegionPlacementData(region.Key);
                if (null == data)
                {
                    // Regions with no master data are skipped.
                    continue;
                }

                if (ExcelDefine.MachineryCondition.None != (ExcelDefine.MachineryCondition)data.m_machineryCondition)
                {
                    return (ExcelDefine.MachineryCondition)data.m_machineryCondition;
                }
            }

            return ExcelDefine.MachineryCondition.None;
        }

        //乗り物状態の更新.
        public void UpdateMachineryState()
        {
            var machineryCondition = GetMachineryCondition();
            // Only two conditions change the state: CharacterOnly sets Deplaning and MachineryOnly
            // sets Boarding. Any other value, None included, returns before the party update and
            // leaves the current state as it is.
            switch (machineryCondition)
            {
                case ExcelDefine.MachineryCondition.CharacterOnly:
                    SingletonMonoBehaviour<GameManager>.instance.SetMachineryState(MachineryState.Deplaning);
                    break;
                case ExcelDefine.MachineryCondition.MachineryOnly:
                    SingletonMonoBehaviour<GameManager>.instance.SetMachineryState(MachineryState.Boarding);
                    break;
                default:
                    return;
            }

            //パーティを更新する.
            SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateMachineryState(true);
        }

        //パネルを追加.
        public void AddPanel(FieldGimmickPanel panel)
        {
            // Panels without placement data are ignored. A group is created when its id is first
            // seen, so the panels of one group can arrive in any order.
            if (null == panel || null == panel.placementData)
            {
                return;
            }

            var data = panel.placementData;

            var groupId = data.m_groupId;
            if (!m_panelDic.ContainsKey(groupId))
            {
                var g = new PanelGroup();
                m_panelDic.Add(panel.placementData.m_groupId, g);
            }

            // Switch, FloorStart and FloorGoal hold one panel each, so a second panel of the same
            // type in a group replaces the first; Light and Floor panels accumulate. Other panel
            // types are not filed into the group.
            switch( (ExcelDefine.PanelType)data.m_panelType )
            {
                case ExcelDefine.PanelType.Switch:
                    m_panelDic[groupId].m_switch = panel;
                   break;
                case ExcelDefine.PanelType.Light:
                    m_panelDic[groupId].m_lightList.Add(panel);
                    break;
                case ExcelDefine.PanelType.Floor:
                    m_panelDic[groupId].m_floorList.Add(panel);
                    break;
                case ExcelDefine.PanelType.FloorStart:
                    m_panelDic[groupId].m_floorStart = panel;
                    break;
                case ExcelDefine.PanelType.FloorGoal:
                    m_panelDic[groupId].m_floorGoal = panel;
                    break;
            }
        }

        //パネルグループを取得.
        public PanelGroup GetPanelGroup(int groupId)
        {
            // Returns null for unknown groups, which GetPanelResult turns into None.
            if( !m_panelDic.ContainsKey(groupId) )
            {
                return null;
            }

            return m_panelDic[groupId];
        }

        //パネルの初期化.
        public void InitializePanel()
        {
            // Uses the loop counter as the group id, so groups are read by the keys 0 to Count-1.
            for (int count = 0; count < m_panelDic.Count; ++count)
            {
                var group = m_panelDic[count];

                //個別パネルのライトを消す.
                for (int i = 0; i < group.m_lightList.Count; ++i)
                {
                    // Every light starts off. Lights are then turned on from the end of the light
                    // list, one for each floor panel saved as on.
                    group.m_lightList[i].SetOff(false);
                }

                //床を初期化.
                int lightIndex = group.m_lightList.Count - 1;
                // Example: with 3 lights and floors saved on at indices 0 and 2, lights 2 and 1
                // come on and light 0 stays off; once lightIndex drops below 0, more lit floors
                // turn on no more lights.
                for (int i = 0; i < group.m_floorList.Count; ++i)
                {
                    var on = SingletonMonoBehaviour<SaveDataManager>.instance.IsPanelOn(group.m_floorList[i].placementData.m_id);
                    if (on)
                    {
                        group.m_floorList[i].SetOn(false);

                        if (0 <= lightIndex)
                        {
                            group.m_lightList[lightIndex--].SetOn(false);
                        }
                    }
                    else
                    {
                        group.m_floorList[i].SetOff(false);
                    }
                }

                //スイッチのセーブデータを確認.
                if (null != group.m_switch)
                {
                    // A switch saved as on marks the switch and every floor panel invalid; lights
                    // and the start and goal panels are not changed.
                    var on = SingletonMonoBehaviour<SaveDataManager>.instance.IsPanelOn(group.m_switch.placementData.m_id);
                    if (on)
                    {
                        group.m_switch.isInvalid = true;
                        for (int i = 0; i < group.m_floorList.Count; ++i)
                        {
                            group.m_floorList[i].isInvalid = true;
                        }
                    }
                }

                //床スタートの設定.
                if (null != group.m_floorStart)
                {
                    // A new empty object is parented to the start panel, keeping its world
                    // position, and then moved to the collision point named by the start panel's
                    // m_param; DeleteAll destroys it.
                    group.m_cameraTarget = new GameObject();
                    group.m_cameraTarget.transform.SetParent(group.m_floorStart.transform, true);

                    var collision = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(group.m_floorStart.placementData.m_param, true);
                    if (null != collision)
                    {
                        group.m_cameraTarget.transform.SetPosition(collision.m_posX, collision.m_posY, collision.m_posZ);
                    }
                }

                //床ゴールの設定.
                if (null != group.m_floorGoal)
                {
                    // The goal panel's m_param holds one accepted answer per line, and
                    // Common.DelimiterToArray splits each line into panel ids.
                    var goalData = group.m_floorGoal.placementData.m_param;
                    if (!goalData.IsNullOrEmpty())
                    {
                        // CRLF is turned into LF first, so Windows line endings leave no carriage
                        // return on the last id of a line.
                        var separateStr = goalData.Replace("\r\n", "\n").Split('\n');
                        group.m_goalList = new List<int>[separateStr.Length];
                        for( int i = 0; i < separateStr.Length; ++i)
                        {
                            var stringArray = Common.DelimiterToArray(separateStr[i]);

                            group.m_goalList[i] = new List<int>(stringArray.Length);

                            for (int val = 0; val < stringArray.Length; ++val)
                            {
                                //番号のチェック.
                                int num = 0;
                                // Fields that are not integers are skipped, so a line can give
                                // fewer ids than it has fields.
                                if (!int.TryParse(stringArray[val], out num))
                                {
                                    continue;
                                }

                                group.m_goalList[i].Add(num);
                            }
                        }
                    }
                }
            }
        }

        //パネルのリセット.
        public void ResetPanel()
        {
            //パネルの初期化.
            for (int count = 0; count < m_panelDic.Count; ++count)
            {
                // Uses the same key walk as InitializePanel. Every floor panel is also saved as
                // off, but switch invalid flags and goal lists are left alone.
                var group = m_panelDic[count];
                //個別パネルのライトを消す.
                for (int i = 0; i < group.m_lightList.Count; ++i)
                {
                    group.m_lightList[i].SetOff(false);
                }

                for (int i = 0; i < group.m_floorList.Count; ++i)
                {
                    SingletonMonoBehaviour<SaveDataManager>.instance.SetPanelOn(group.m_floorList[i].placementData.m_id, false);
                    group.m_floorList[i].SetOff(false);
                }
            }
        }

        //パネルの結果取得.
        public PanelResult GetPanelResult(int groupId)
        {
            var panelGroup = GetPanelGroup(groupId);
            if (null == panelGroup)
            {
                return PanelResult.None;
            }

            var result = PanelResult.None;
            // Collects the floor panels that are lit right now.
            var list = panelGroup.m_floorList.FindAll((floor) =>
            {
                return true == floor.isLighting;
            });

            // No lit floors gives None. A match is tried only when the number of lit floors equals
            // the number of lights and goal lines exist.
            if (!list.IsNullOrEmpty())
            {
                //最低一つは正解になっている.
                if (list.Count == panelGroup.m_lightList.Count && !panelGroup.m_goalList.IsNullOrEmpty())
                {
                    // Each goal line is tried in turn: its ids are copied and each lit floor's
                    // panel id is removed once. If nothing is left, every id of that answer is
                    // lit; for example, answer 3,5,7 with lit ids 7,3,5 leaves nothing, which
                    // gives Correct.
                    for (int count = 0; count < panelGroup.m_goalList.Length; ++count)
                    {
                        var leftGoalList = new List<int>();
                        leftGoalList.AddRange(panelGroup.m_goalList[count]);
                        for ( int i = 0; i < list.Count; ++i )
                        {
                            leftGoalList.Remove(list[i].placementData.m_panelId );
                        }

                        if (leftGoalList.IsNullOrEmpty())
                        {
                            result = PanelResult.Correct;
                            break;
                        }
                    }
                }
                else if (panelGroup.m_lightList.Count < list.Count) //ライトを超える数点灯している場合は不正解.
                {
                    // More lit floors than lights gives Wrong. Fewer, or an equal count that
                    // matches no goal line, leaves the result at None.
                    result = PanelResult.Wrong;
                }
            }

            return result;
        }

        //カメラのターゲットを一時変更.
        public IEnumerator SetCameraTarget(Transform target)
        {
            // Unlocks the camera and resets its move speed before setting the new target; the
            // coroutine ends once MainCameraManager is no longer moving. Of the methods here, only
            // ResetCameraTarget sets cameraLock back to true.
            SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = false;
            SingletonMonoBehaviour<MainCameraManager>.instance.ResetCameraMoveSpeed();
            SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(target, false);

            //移動が終わるまで待つ.
            yield return new WaitWhile(() =>
            {
                return true == SingletonMonoBehaviour<MainCameraManager>.instance.moving;
            });
        }

        //カメラのターゲットを一時変更.
        public IEnumerator SetCameraTarget(Vector3 targetPos)
        {
            // Drops the follow target before moving the look-at point, with 10.0 and Ease.Linear,
            // to the given position.
            SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = false;
            SingletonMonoBehaviour<MainCameraManager>.instance.ResetCameraMoveSpeed();
            SingletonMonoBehaviour<MainCameraManager>.instance.ClearTarget();
            SingletonMonoBehaviour<MainCameraManager>.instance.MoveToSetLookAtPosition(targetPos, 10.0f, Ease.Linear);

            //移動が終わるまで待つ.
            yield return new WaitWhile(() =>
            {
                return true == SingletonMonoBehaviour<MainCameraManager>.instance.moving;
            });
        }

        //カメラのターゲットを元に戻す.
        public IEnumerator ResetCameraTarget(Transform target)
        {
            //ターゲットの初期化.
            SingletonMonoBehaviour<MainCameraManager>.instance.MoveToSetLookAtPosition(SingletonMonoBehaviour<MainCameraManager>.instance.lockedLookAtPosition, 10.0f, Ease.Linear);
            // The look-at point and the camera position return to their locked values first. Only
            // after the move ends is the target set and the lock applied again, so the target is
            // set once the camera has arrived.
            SingletonMonoBehaviour<MainCameraManager>.instance.MoveCameraPosition(SingletonMonoBehaviour<MainCameraManager>.instance.lockedMainCameraPosition, 10.0f, Ease.Linear);

            //移動が終わるまで待つ.
            yield return new WaitWhile(() =>
            {
                return true == SingletonMonoBehaviour<MainCameraManager>.instance.moving;
            });

            SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(target, false);
            SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = true;
        }

        //コライダー無効化IDを登録.
        public void AddDisableEventColliderId(string placementId)
        {
            // Null or empty ids and repeats are ignored, so, unlike regions, one
            // RemoveDisableMapJumpId call clears an id however often it was added.
            if (placementId.IsNullOrEmpty())
            {
                return;
            }

            if (m_disableEventColliderIdDic.ContainsKey(placementId))
            {
                return;
            }

            m_disableEventColliderIdDic.Add(placementId, true);
        }

        //コライダー無効化IDを削除.
        public void RemoveDisableMapJumpId(string placementId)
        {
            // Removes from the same key set that AddDisableEventColliderId fills; unknown or empty
            // ids do nothing.
            if (placementId.IsNullOrEmpty())
            {
                return;
            }

            if (!m_disableEventColliderIdDic.ContainsKey(placementId))
            {
                return;
            }

            m_disableEventColliderIdDic.Remove(placementId);
        }

        //指定IDのイベント用コライダーが無効なら.
        public bool IsDisableEventCollider(string placementId)
        {
            // A null or empty id always reports the collider as enabled.
            if (placementId.IsNullOrEmpty()) 
            {
                return false;
            }

            return m_disableEventColliderIdDic.ContainsKey(placementId);
        }

        //通知.
        public void Notify(Notification notification)
        {
            // Passes the notification to every registered gimmick, embedded and static ones
            // included, in insertion order.
            for (int i = 0; i < m_allGimmickList.Count; ++i)
            {
                m_allGimmickList[i].Notify(notification);
            }
        }

        //登録(コールバック).
        public void SetCallback(System.Action<GameObject> onAdd, System.Action<GameObject> onDelete)
        {
            // The add and delete callbacks are registered together, and DeleteCallback removes
            // them together.
            m_onAddList.SafeAdd(onAdd, 64);
            m_onDeleteList.SafeAdd(onDelete, 64);
        }

        //コールバック解除.
        public void DeleteCallback(System.Action<GameObject> onAdd, System.Action<GameObject> onDelete)
        {
            // RemoveAll takes every entry equal to the given delegate, so a callback registered
            // twice is gone after one call.
            m_onAddList.RemoveAll((item) => { return item == onAdd; });
            m_onDeleteList.RemoveAll((item) => { return item == onDelete; });
        }
        #endregion

        //--------------------------------------------------------------.
        /// <summary>
        /// 船登録用.
        /// </summary>
        public class ShipCreateParameter
        {
            /// <summary>
            /// Used by the ship Create overload: the X, Y, Z world position and the yaw applied as
            /// the local Y angle.
            /// </summary>
            public float m_posX;
            public float m_posY;
            public float m_posZ;
            public float m_rotY;
        }
        /// <summary>
        /// 飛空艇登録用.
        /// </summary>
        public class AirshipCreateParameter
        {
            /// <summary>
            /// Same as the ship's parameter, plus the master-data gimmick id that selects which
            /// airship is loaded.
            /// </summary>
            public string m_gimmickId;
            public float m_posX;
            public float m_posY;
            public float m_posZ;
            public float m_rotY;
        }
        /// <summary>
        /// ナビメッシュエリアマスク.
        /// </summary>
        public class AreaMask
        {
            /// <summary>
            /// Navmesh area name and the cost it had before AddIgnoreAreaMask set it to 1.0.
            /// </summary>
            public string m_areaName;
            public float m_cost;
        }
        /// <summary>
        /// パネルのグループ.
        /// </summary>
        public class PanelGroup
        {
            /// <summary>
            /// AddPanel fills this: at most one switch, start and goal panel per group, with light
            /// and floor panels kept in lists.
            /// </summary>
            public FieldGimmickPanel m_switch;
            public List<FieldGimmickPanel> m_lightList = new List<FieldGimmickPanel>(8);
            public List<FieldGimmickPanel> m_floorList = new List<FieldGimmickPanel>(16);
            public FieldGimmickPanel m_floorStart;
            public FieldGimmickPanel m_floorGoal;

            /// <summary>
            /// One set of accepted floor panel ids per goal line, filled by InitializePanel; it
            /// stays null for a group with no goal panel or an empty goal parameter.
            /// </summary>
            public List<int>[] m_goalList;
            /// <summary>
            /// Made by InitializePanel under the start panel and destroyed by DeleteAll.
            /// </summary>
            public GameObject m_cameraTarget;

            //無効にする.
            public void SetInvalid()
            {
                // Marks the switch, start, goal and every floor panel invalid; light panels are
                // not changed.
                if (null != m_switch)
                {
                    m_switch.isInvalid = true;
                }

                if (null != m_floorStart)
                {
                    m_floorStart.isInvalid = true;
                }

                if (null != m_floorGoal)
                {
                    m_floorGoal.isInvalid = true;
                }

                for (int i = 0; i < m_floorList.Count; ++i)
                {
                    m_floorList[i].isInvalid = true;
                }
            }
        }

        /// <summary>
        /// Result of GetPanelResult: None for an undecided or unknown group, Wrong when more floors
        /// are lit than there are lights, Correct when the lit floors cover one goal line.
        /// </summary>
        public enum PanelResult : int
        {
            None = 0,
            Wrong,
            Correct,
        }
    }
}
