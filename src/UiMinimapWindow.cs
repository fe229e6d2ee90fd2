/*
 * Draws a minimap with markers for the player, the ship, the airship, map-jump points and lost
 * points, scaling world X/Z positions to the size of the current parent rect. Open computes the
 * map bounds from two corner constants, grows the marker pools, and calls ChangeParent to place
 * the static markers. Update then moves the player and vehicle markers every frame through
 * MoveMarker. Clicking the map button cycles through m_transParents, and each parent index picks
 * its own marker sizes from the size arrays. m_range and m_deviationFromCenter are shared by
 * layout and marker movement, so Open must set them before either runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    public class UiMinimapWindow : UiBaseWindow
    {
        /// <summary>
        /// マップの親の種類
        /// </summary>
        private enum Parent
        {
            Small = 0,
            Large,
        }


        #region serialized
        [SerializeField] private UiPauseController m_pauseCtrl;

        [SerializeField] private UiSelectableController m_btnMap = null;
        [SerializeField] private UnityEngine.UI.Image m_image = null;

        /// <summary>
        /// Alternative map containers indexed by indexParent. A slot may be null, and selecting a
        /// null slot hides the map image.
        /// </summary>
        [SerializeField] private RectTransform[] m_transParents = null;
        [SerializeField] private RectTransform m_transPlayer = null;
        [SerializeField] private RectTransform m_transShip = null;
        [SerializeField] private RectTransform m_transAirship = null;
        [SerializeField] private RectTransform m_transMapJumpBase = null;
        [SerializeField] private RectTransform m_transLostPointBase = null;

        [SerializeField] private UnityEngine.UI.Text m_txtShipDescription = null;
        [SerializeField] private GameObject m_goShipDescription = null;

        /// <summary>
        /// Marker sizes per parent index; if the index is past an array's end, that marker keeps
        /// its current size.
        /// </summary>
        [SerializeField] private Vector2[] m_playerSize = null;
        [SerializeField] private Vector2[] m_shipSize = null;
        [SerializeField] private Vector2[] m_mapJumpSize = null;
        [SerializeField] private Vector2[] m_lostPointSize = null;
        #endregion


        #region private
        private Vector2 m_worldSize;
        /// <summary>
        /// Center of the map bounds on the X/Z plane, with x holding world X and y holding world Z.
        /// It is subtracted from world positions before scaling, so the bounds' center lands at the
        /// parent's local origin.
        /// </summary>
        private Vector2 m_deviationFromCenter;
        /// <summary>
        /// Absolute extent of the map bounds per axis. Only x and z are used for scaling, and z
        /// maps to the UI's vertical axis.
        /// </summary>
        private Vector3 m_range = Common.VECTOR3_ZERO;
        /// <summary>
        /// Marker pools reused across opens; entry i shows the i-th map-jump collider or artifact
        /// from the matching manager list.
        /// </summary>
        private List<RectTransform> m_transMapJumpList = new List<RectTransform>();
        private List<RectTransform> m_transLostPointList = new List<RectTransform>();
        #endregion


        #region property
        /// <summary>
        /// ウィンドウが表示中かどうかを判定します.
        /// </summary>
        public override bool showing { get { return gameObject.activeSelf; } }

        /// <summary>
        /// マップの親の種類
        /// </summary>
        public int indexParent { get; set; }

        /// <summary>
        /// ゴースト再生中などのフラグによって、マーカーの位置の更新を無効化
        /// </summary>
        public bool disableUpdateMarkerPosition { get; set; }
        #endregion


        // =====================================================================
        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            SetActive(false);

            AddClickUiAction(m_btnMap, OnBtnMapClicked);

            indexParent = 0;
        }

        /// <summary>
        /// 更新
        /// </summary>
        protected override void Update()
        {
            base.Update();

            // The player and vehicle markers are repositioned every frame while the window runs,
            // unless disableUpdateMarkerPosition is set.
            MoveMarker();
        }

        /// <summary>
        /// [ボタンハンドラ]ボタンが押されたとき
        /// </summary>
        public void OnBtnMapClicked(UiSelectableController clickedUi)
        {
            ChangeParent();
        }

        public override void SetActive(bool active)
        {
            base.SetActive(active);
        }


        /// <summary>
        /// 開く
        /// </summary>
        public void Open(int index)
        {
            // When the minimap is disabled, Open closes the window if it is shown instead of
            // opening it.
            if (!GameManager.instance.IsEnableMinimap())
            {
                Close();
                return;
            }

            // A call while the window is shown or while its animation plays is ignored, so layout
            // happens once per open.
            if (showing || (animCtrl != null && animCtrl.playing))
            {
                return;
            }

            // Marker updates are re-enabled on each open, dropping any earlier suppression.
            disableUpdateMarkerPosition = false;

            // Ship and airship markers are shown only if the object exists at open time;
            // MoveMarker skips positioning for a missing one.
            m_transShip.gameObject.SetActive(FieldGimmickManager.instance.ship != null);
            m_transAirship.gameObject.SetActive(FieldGimmickManager.instance.airShip != null);

            bool isShipGetFlag = SaveDataManager.instance.GetEventValue((int)EventValue.SHIP) > 0;
            bool isShipGetCutsceneFlag = SaveDataManager.instance.GetEventValue((int)EventValue.SHIP) > 0;
            bool isAirShipGetFlag = SaveDataManager.instance.GetEventValue((int)EventValue.AIRSHIP) > 0;
            // The ship text takes precedence over the airship text when both conditions apply.
            if (isShipGetFlag || isShipGetCutsceneFlag)
            {
                m_goShipDescription.SetActive(true);
                m_txtShipDescription.text = MasterDataManager.instance.GetStaticTextData("FLD0702");
            }
            else if(isAirShipGetFlag)
            {
                m_goShipDescription.SetActive(true);
                m_txtShipDescription.text = MasterDataManager.instance.GetStaticTextData("FLD0705");
            }
            else
            {
                m_goShipDescription.SetActive(false);
            }

            //マップジャンプのデータを集めてくる
            CreateMapJump();
            CreateLostPoint();
            // Bounds from two corners. Example: corners at x -100 and 300 and z 50 and -150 give
            // m_range x 400, z 200 and a center of (100, -50).
            Vector3 ltPos = Common.MAPW_LT_POSITION;
            Vector3 rbPos = Common.MAPW_RB_POSITION;
            m_range = new Vector3(Mathf.Abs(ltPos.x - rbPos.x), Mathf.Abs(ltPos.y - rbPos.y), Mathf.Abs(ltPos.z - rbPos.z));
            m_deviationFromCenter = (new Vector2((ltPos.x + rbPos.x), (ltPos.z + rbPos.z))) * 0.5f;
            // Layout must come after the bounds computation above, because ChangeParent scales by
            // m_range and m_deviationFromCenter.
            ChangeParent(index);

            SetActive(true);
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public void Close()
        {
            // Closing is ignored when the window is already hidden or its animation is playing.
            if (!showing || (animCtrl != null && animCtrl.playing))
            {
                return;
            }

            SetActive(false);
        }

        /// <summary>
        /// マップの親を切り替える
        /// </summary>
        public void ChangeParent()
        {
            // Moves to the next parent index, wrapping to 0 after the last one, then lays out with
            // the overload below and plays a cursor sound.
            indexParent += 1;
            if (indexParent >= m_transParents.Length)
            {
                indexParent = 0;
            }

            ChangeParent(indexParent);

            SoundManager.instance.PlaySe(se_sys.CURSOR_MOVE);
        }

        /// <summary>
        /// マップの親を設定
        /// </summary>
        public void ChangeParent(int index)
        {
            // An out-of-range index falls back to 0. Every parent is hidden first so that only the
            // chosen one ends up visible.
            if (index < 0 || index >= m_transParents.Length)
            {
                index = 0;
            }
            indexParent = index;

            // ひとまず一旦非表示にする
            for (int i = 0; i < m_transParents.Length; ++i)
            {
                if (m_transParents[i] == null) continue;
                m_transParents[i].gameObject.SetActive(false);
            }

            var curTrans = m_transParents[index];
            // A null slot hides the map image and returns before any marker layout, so the markers
            // keep their previous positions.
            if(curTrans == null)
            {
                SetMapActive(false);
                return;
            }

            curTrans.gameObject.SetActive(true);
            SetMapActive(true);

            // 画像変更
            m_btnMap.transform.SetParent(curTrans, false);

            // ひとまず見た目のサイズを変更する
            if (m_image.sprite != null)
            {
                // Width is recomputed from the parent's height to keep the bounds' X:Z aspect.
                // Example: height 400 with m_range x 400 and z 200 gives width 800. This step runs
                // only when the image has a sprite.
                var spriteInfo = curTrans.sizeDelta;
                spriteInfo.x = spriteInfo.y * m_range.x / m_range.z;
                curTrans.sizeDelta = spriteInfo;
            }

            Vector2 rate;
            // UI units per world unit on each axis. With width 800, height 400 and the ranges
            // above, both rates are 2, so a collider at world x 150, z -25 lands at local (100,
            // 50).
            rate = new Vector2(curTrans.sizeDelta.x / m_range.x, curTrans.sizeDelta.y / m_range.z);

            // マップジャンプ
            {
                var colliderList = EventManager.instance.GetEventColliderList<EventColliderAccessMapJump>();
                for (int i = 0; i < m_transMapJumpList.Count; ++i)
                {
                    // Pool entries beyond the current collider count are not positioned here;
                    // UpdateMapJumpActive hides them.
                    if (i >= colliderList.Count)
                    {
                        break;
                    }

                    m_transMapJumpList[i].SetLocalPosition(
                        (colliderList[i].transform.position.x - m_deviationFromCenter.x) * rate.x,
                        (colliderList[i].transform.position.z - m_deviationFromCenter.y) * rate.y);
                }
                UpdateMapJumpActive();
            }

            // ロストポイント
            {
                List<FieldArtifact> artifactList = GenerateSystemManager.instance.artifactList;
                for(int i = 0; i < m_transLostPointList.Count; ++i)
                {
                    if (i >= artifactList.Count) break;
                    m_transLostPointList[i].SetLocalPosition(
                        (artifactList[i].transform.position.x - m_deviationFromCenter.x) * rate.x,
                        (artifactList[i].transform.position.z - m_deviationFromCenter.y) * rate.y);
                }
                UpdateLostPointActive();
            }

            // The player and both vehicle markers take their size from the current parent index,
            // and the ship and airship share m_shipSize.
            if (indexParent < m_playerSize.Length)
            {
                Vector2 size = m_playerSize[indexParent];
                m_transPlayer.SetSizeDelta(size.x, size.y);
            }
            if (indexParent < m_shipSize.Length)
            {
                Vector2 size = m_shipSize[indexParent];
                m_transShip.SetSizeDelta(size.x, size.y);
                m_transAirship.SetSizeDelta(size.x, size.y);
            }

            // The player and vehicle markers are placed right away rather than on the next Update.
            MoveMarker();
        }

        /// <summary>
        /// マップを表示・領域するフラグ
        /// セーブポイントのない部屋などを選択したら非表示にしないとだめ
        /// </summary>
        private void SetMapActive(bool isActive)
        {
            m_image.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// マーカーを移動
        /// </summary>
        private void MoveMarker()
        {
            // Returns early while suppressed, leaving the markers where they were.
            if (disableUpdateMarkerPosition)
            {
                return;
            }

            var curTrans = m_transParents[indexParent];
            if(curTrans == null)
            {
                return;
            }

            // The rate is recomputed on each call from the current parent size, using the same
            // formula as ChangeParent, so markers follow any later resize.
            var rate = new Vector2(curTrans.sizeDelta.x / m_range.x, curTrans.sizeDelta.y / m_range.z);

            if(FieldGimmickManager.instance.ship != null)
            {
                m_transShip.SetLocalPosition(
                    (FieldGimmickManager.instance.ship.transform.position.x - m_deviationFromCenter.x) * rate.x,
                    (FieldGimmickManager.instance.ship.transform.position.z - m_deviationFromCenter.y) * rate.y,
                    0f);
            }

            if(FieldGimmickManager.instance.airShip != null)
            {
                m_transAirship.SetLocalPosition(
                    (FieldGimmickManager.instance.airShip.transform.position.x - m_deviationFromCenter.x) * rate.x,
                    (FieldGimmickManager.instance.airShip.transform.position.z - m_deviationFromCenter.y) * rate.y,
                    0f);
            }

            var party = FieldPartyManager.instance;
            var c = party.controlCharacter;
            if (c != null)
            {
                Vector3 pos;
                // While riding, the player marker follows the ship or airship, falling back to the
                // character's own position when that vehicle object is missing. Ship riding is
                // checked before airship riding.
                if (FieldGimmickManager.instance.isShipRide)
                {
                    pos = FieldGimmickManager.instance.ship == null ? c.transform.position : FieldGimmickManager.instance.ship.transform.position;
                }
                else if (FieldGimmickManager.instance.isAirshipRide)
                {
                    pos = FieldGimmickManager.instance.airShip == null ? c.transform.position : FieldGimmickManager.instance.airShip.transform.position;
                }
                else
                {
                    pos = c.transform.position;
                }

                m_transPlayer.SetLocalPosition(
                (pos.x - m_deviationFromCenter.x) * rate.x,
                (pos.z - m_deviationFromCenter.y) * rate.y,
                0f);
            }
        }

        /// <summary>
        /// Grows the map-jump pool to at least the current collider count by cloning
        /// m_transMapJumpBase. Each clone goes under the base's parent at the base's sibling index,
        /// so it is drawn before the base.
        /// </summary>
        private void CreateMapJump()
        {
            var eventColliderList = EventManager.instance.GetEventColliderList<EventColliderAccessMapJump>();
            for (int i = 0; i < eventColliderList.Count; ++i)
            {
                // Markers are only ever added, never removed, so the pool only grows; extra
                // markers are hidden by the later loops.
                if (i >= m_transMapJumpList.Count)
                {
                    GameObject go = GameObject.Instantiate(m_transMapJumpBase.gameObject);
                    RectTransform transform = go.transform as RectTransform;

                    m_transMapJumpList.Add(transform);

                    go.transform.SetParent(m_transMapJumpBase.parent, false);
                    go.transform.SetSiblingIndex(m_transMapJumpBase.GetSiblingIndex());
                }
            }
        }

        /// <summary>
        /// マップジャンプベースの表示を更新する
        /// </summary>
        public void UpdateMapJumpActive()
        {
            // Hides surplus pool entries and sizes the rest for the current parent. A marker is
            // shown only when save data says its collider's scene has been entered; a failed cast
            // hides it too.
            var colliderList = EventManager.instance.GetEventColliderList<EventColliderAccessMapJump>();
            for (int i = 0; i < m_transMapJumpList.Count; ++i)
            {
                // まずは表示サイズを調整する
                if (i >= colliderList.Count)
                {
                    m_transMapJumpList[i].gameObject.SetActive(false);
                    continue;
                }

                // 大きさ
                if (indexParent < m_mapJumpSize.Length)
                {
                    Vector2 size = m_mapJumpSize[indexParent];
                    m_transMapJumpList[i].SetSizeDelta(size.x, size.y);
                }

                var col = colliderList[i] as EventColliderAccessMapJump;
                // マップで遷移しちゃいけないシーンもあるので注意
                // 現状だと入れるようになったことを判断するところしかデータがないので、
                // 一旦入ったこと前提でダメだったら遷移しない操作を入れておく
                bool isActive = col != null && SaveDataManager.instance.IsFloorIn(col.sceneName);
                if (isActive)
                {
                    m_transMapJumpList[i].gameObject.SetActive(true);
                }
                else
                {
                    m_transMapJumpList[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Same pooling as CreateMapJump, using the artifact list and m_transLostPointBase.
        /// </summary>
        private void CreateLostPoint()
        {
            var artifactList = GenerateSystemManager.instance.artifactList;
            for (int i = 0; i < artifactList.Count; ++i)
            {
                if (i >= m_transLostPointList.Count)
                {
                    GameObject go = GameObject.Instantiate(m_transLostPointBase.gameObject);
                    RectTransform transform = go.transform as RectTransform;

                    m_transLostPointList.Add(transform);

                    go.transform.SetParent(m_transLostPointBase.parent, false);
                    go.transform.SetSiblingIndex(m_transLostPointBase.GetSiblingIndex());
                }
            }
        }

        /// <summary>
        /// Surplus entries are hidden; the others are sized for the current parent and shown only
        /// when save data allows access to the artifact's placement id.
        /// </summary>
        public void UpdateLostPointActive()
        {
            var artifactList = GenerateSystemManager.instance.artifactList;
            for (int i = 0; i < m_transLostPointList.Count; ++i)
            {
                // まずは表示サイズを調整する
                if (i >= artifactList.Count)
                {
                    m_transLostPointList[i].gameObject.SetActive(false);
                    continue;
                }

                // 大きさ
                if (indexParent < m_lostPointSize.Length)
                {
                    Vector2 size = m_lostPointSize[indexParent];
                    m_transLostPointList[i].SetSizeDelta(size.x, size.y);
                }

                // アクセス可能判定
                if (SaveDataManager.instance.IsLostPointAccess(artifactList[i].placementData.m_id))
                {
                    m_transLostPointList[i].gameObject.SetActive(true);
                }
                else
                {
                    m_transLostPointList[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
