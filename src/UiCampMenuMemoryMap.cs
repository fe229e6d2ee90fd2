/*
 * Shows a map panel that plots saved lost points as marker images over a map image and toggles
 * per-area overlay objects. Open grows a pool of markers cloned from a template, computes a scale
 * and centre from the map's corner constants, and positions one marker per saved lost point
 * through LostPointInfo.Set. It then hides the surplus markers, resets selection and sets the
 * overlays. SetSelectedLostPoint switches one marker to the selecting sprite and draws it on top.
 * Markers are reused across opens, and the pool only grows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiCampMenuMemoryMap : UiBaseMonoBehaviour
    {
        /// <summary>
        /// One pooled marker. m_isEnableArea records whether the marker's area allows floor
        /// passives, and it also decides whether the marker is shown.
        /// </summary>
        private class LostPointInfo
        {
            public string m_placementId;
            public Transform m_transform;
            public Image m_image;
            public bool m_isEnableArea;

            /// <summary>
            /// Maps world X/Z to local map coordinates: (pos − centre) × rate. For example, centre
            /// (0,0), rate (2,2), posX 10 and posZ −5 give (20, −10).
            /// </summary>
            public void Set(string placementId, Vector2 rate, Vector2 diviationFromCenter)
            {
                m_placementId = placementId;
                var collisionData = MasterDataManager.instance.GetLostPointPlacementCollisionData(placementId);
                
                m_transform.SetLocalPosition(
                    (collisionData.m_posX - diviationFromCenter.x) * rate.x,
                    (collisionData.m_posZ - diviationFromCenter.y) * rate.y
                );

                var param = MasterDataManager.instance.GetLostPointPlacementDataFromId(m_placementId);

                // Missing placement data counts as not enabled, which hides the marker.
                m_isEnableArea = (param != null && SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableFloorPassive(param.m_areaId, ExDungeonDataManager.IsExDungeon(), ColosseumDataManager.IsColosseum(), SingletonMonoBehaviour<GameManager>.instance.IsMoonAreaId()));
                    

                m_transform.gameObject.SetActive(m_isEnableArea);
            }
        }

        //=========================================================================
        // 公開変数.
        //=========================================================================
        [SerializeField]
        private Image m_imageMap;

        [SerializeField]
        private Image m_imageLostPointBase;

        [SerializeField]
        private Sprite m_spriteLostPoint;

        [SerializeField]
        private Sprite m_spriteLostPointSelecting;

        [SerializeField]
        private GameObject[] m_goArea;

        //=========================================================================
        // 非公開変数.
        //=========================================================================
        private Vector3 m_range = Common.VECTOR3_ZERO;
        /// <summary>
        /// Marker pool, with one entry per instantiated template copy. Entries are reused and never
        /// removed.
        /// </summary>
        private List<LostPointInfo> m_lostPointInfoList = new List<LostPointInfo>();

        //=========================================================================
        // プロパティ.
        //=========================================================================
        public bool showing { get { return gameObject.activeSelf; } }
        public int indexParent { get; set; }

        //=========================================================================
        // イベントハンドラ.
        //=========================================================================
        protected void Awake()
        {
        }

        protected void Update()
        {
        }

        //=========================================================================
        // 公開関数.
        //=========================================================================
        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void Open()
        {
            // The pool must be grown before the positioning loop, so that every saved lost point
            // has a marker.
            CreateLostPoint();

            var lt = Common.MAPW_LT_POSITION;
            var rb = Common.MAPW_RB_POSITION;
            // World extent between the two map corners; only its x and z are used for the scale.
            m_range = new Vector3(Mathf.Abs(lt.x - rb.x), Mathf.Abs(lt.y - rb.y), Mathf.Abs(lt.z - rb.z));
            // Midpoint of the corners in X/Z, which becomes the map's centre at local (0,0).
            var diviationFromCenter = new Vector2(lt.x + rb.x, lt.z + rb.z) * 0.5f;
            // Map size per world unit on each axis. For example, a map 500 wide over 1000 world
            // units of X gives 0.5.
            var rate = new Vector2(m_imageMap.rectTransform.sizeDelta.x / m_range.x, m_imageMap.rectTransform.sizeDelta.y / m_range.z);

            var lostPointInfoList = SaveDataManager.instance.GetLostPointList(true);

            for ( int i = 0; i < m_lostPointInfoList.Count; ++i )
            {
                // Every marker past the saved count is hidden.
                if(i>=lostPointInfoList.Count)
                {
                    m_lostPointInfoList[i].m_transform.gameObject.SetActive(false);
                    continue;
                }

                m_lostPointInfoList[i].Set(lostPointInfoList[i].m_placementId, rate, diviationFromCenter);
            }

            // An empty id matches no marker, so every marker is reset to the normal sprite.
            SetSelectedLostPoint( string.Empty );

            var areaList = MasterDataManager.instance.GetAreaDataList();

            // areaIndex advances only for areas that are not skipped, so the overlay slots follow
            // the remaining areas in order: i=1 to 8 fill slots 0 to 7, and i=10 fills slot 8. The
            // loop stops once m_goArea runs out.
            for ( int i = 0, areaIndex = 0; i < areaList.Count; ++i )
            {
                if ( i == 0 || i == 9 )
                {
                    continue;
                }

                if( areaIndex >= m_goArea.Length )
                {
                    break;
                }

                // An overlay is shown when its area does not allow floor passives; the loop index
                // i is passed as the area id.
                m_goArea[areaIndex].SetActive( !SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableFloorPassive( i, ExDungeonDataManager.IsExDungeon(), ColosseumDataManager.IsColosseum(), SingletonMonoBehaviour<GameManager>.instance.IsMoonAreaId() ) );

                areaIndex++;
            }

            // Shown only after all markers and overlays are set.
            SetActive(true);
        }

        public void Close()
        {
            // Closing an already hidden map does nothing.
            if ( !showing ){
                return;
            }

            SetActive(false);
        }

        public void SetSelectedFloorPassive(string placementId)
        {

        }

        /// <summary>
        /// Instantiates template copies only for saved lost points beyond the current pool size.
        /// Each copy goes under the template's parent at the template's sibling position.
        /// </summary>
        private void CreateLostPoint()
        {
            var lostPointInfoList = SaveDataManager.instance.GetLostPointList(true);
            for (int i = 0; i < lostPointInfoList.Count; ++i)
            {
                if (i >= m_lostPointInfoList.Count)
                {
                    var info = new LostPointInfo();
                    // This local shadows the component's own gameObject property within the loop.
                    var gameObject = Instantiate(m_imageLostPointBase.gameObject);
                    info.m_transform = gameObject.transform;
                    info.m_image = gameObject.transform.GetComponent<Image>();
                    m_lostPointInfoList.Add(info);
                    gameObject.transform.SetParent(m_imageLostPointBase.transform.parent, false);
                    gameObject.transform.SetSiblingIndex(m_imageLostPointBase.transform.GetSiblingIndex());
                }
            }
        }

        /// <summary>
        /// Every marker whose placement id matches switches to the selecting sprite and moves to
        /// last sibling, so it draws above the other markers. An empty or null id selects nothing.
        /// All other markers get the normal sprite.
        /// </summary>
        public void SetSelectedLostPoint(string placementId)
        {
            for (int i = 0; i < m_lostPointInfoList.Count; i++)
            {
                if (m_lostPointInfoList[i].m_placementId == placementId && !placementId.IsNullOrEmpty() )
                {
                    m_lostPointInfoList[i].m_image.sprite = m_spriteLostPointSelecting;
					m_lostPointInfoList [i].m_transform.SetAsLastSibling ();
                }
                else
                {
                    m_lostPointInfoList[i].m_image.sprite = m_spriteLostPoint;
                }
            }
        }
    }
}
