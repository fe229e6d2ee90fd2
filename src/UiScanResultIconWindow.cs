/*
 * Shows scan-result icons over enemies. Open builds one Image object for each enemy whose scan
 * level is at least Blue and picks the sprite by level. LateUpdate re-projects each icon from its
 * anchor node's world position to UI space on every unpaused frame. An icon is shown only while
 * its enemy is alive, valid, active and inside the ICON_POS_MIN to ICON_POS_MAX box, and its
 * position is clamped to that box either way. Open calls Close first, which destroys the icons
 * left by a shown window.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    public class UiScanResultIconWindow : UiBaseWindow
    {
        /// <summary>
        /// Bounds of the icon area in anchored coordinates; an icon outside them is hidden and
        /// clamped to the edge.
        /// </summary>
        static readonly Vector2 ICON_POS_MIN = new Vector2(-1000, -590);
        static readonly Vector2 ICON_POS_MAX = new Vector2(1000, 570);

        /// <summary>
        /// Sprites indexed by scan level: 0 for Blue, 1 for Yellow and 2 for Red, as chosen in
        /// Open.
        /// </summary>
        [Header("UiScanResultIcoWindown")]
        [SerializeField] private List<Sprite> m_icons = new List<Sprite>();

        /// <summary>
        /// Per-icon record: the created object, the enemy it tracks, and the node whose world
        /// position it follows.
        /// </summary>
        private struct SpriteIcon
        {
            public GameObject iconObject;
            public FieldCharacter srcCharacter;
            public Transform node;
        }

        private List<SpriteIcon> m_spriteList = new List<SpriteIcon>();

        /// <summary>
        /// ウィンドウが表示中かどうかを判定します.
        /// </summary>
        public override bool showing { get { return gameObject.activeSelf; } }

        protected override void Awake()
        {
            base.Awake();

            // 非表示で初期化
            SetActive(false);
        }

        protected override void Update()
        {
            base.Update();
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();
            // No repositioning while any pause is active, so icons keep their last state.
            if (PauseManager.instance.isAnyPause) return;

            for (int i = 0; i < m_spriteList.Count; ++i)
            {
                var spr = m_spriteList[i];
                // Each icon is hidden first and shown again only if every check below passes, so a
                // skipped icon stays hidden this frame.
                spr.iconObject.SetActive(false);

                FieldCharacter src = m_spriteList[i].srcCharacter;
                // GetParameter is called only when src is not null; the check below then skips
                // the icon of a missing character.
                EnemyParameter parameter = src != null ? src.GetParameter<EnemyParameter>() : null;
                Transform node = m_spriteList[i].node;

                if (parameter == null || src == null || node == null)
                {
                    continue;
                }

                // ランクが足りなければ非表示
                if ((int)parameter.machineryScanLevel < (int)ExcelDefine.MachineryScanLevel.Blue ||
                    parameter.nowHitPoint <= 0)
                {
                    continue;
                }

                if (src.isInvalid)
                {
                    continue;
                }

                Vector3 pos = node.transform.position;
                // Here the node position is passed unchanged with the height offset given to the
                // converter, relative to the parent rect. Open instead adds the offset to the
                // position itself.
                float offsetY = SceneChangeManager.isWorldMap ? MasterDataManager.instance.GetGlobalFieldData().m_worldIconOffsetY : MasterDataManager.instance.GetGlobalFieldData().m_fieldIconOffsetY;
                RectTransform rect = m_spriteList[i].iconObject.GetComponent<RectTransform>();
                rect.anchoredPosition = UiCommon.GetUiPosFromWorldPos(pos, rectTransform.parent as RectTransform, this.uiRootCtrl.uiRootType, offsetY);

                if (rect.anchoredPosition.x >= ICON_POS_MIN.x && rect.anchoredPosition.x <= ICON_POS_MAX.x &&
                    rect.anchoredPosition.y >= ICON_POS_MIN.y && rect.anchoredPosition.y <= ICON_POS_MAX.y)
                {
                    m_spriteList[i].iconObject.SetActive(src.isActiveAndEnabled);
                }

                // Clamping comes after the visibility test, so a hidden out-of-range icon still
                // sits at the edge of the box.
                rect.ClampAnchoredPosition(ICON_POS_MIN, ICON_POS_MAX);
            }
        }

        public override void SetActive(bool active)
        {
            base.SetActive(active);
        }

        public void Open(List<FieldCharacter> enemyList)
        {
            // Removes icons from a previous open before new ones are built.
            Close();

            SetActive(true);

            for (int i = 0; i < enemyList.Count; ++i)
            {
                FieldCharacter src = enemyList[i];
                EnemyParameter parameter = src.GetParameter<EnemyParameter>();
                if (parameter == null)
                {
                    continue;
                }

                // ランクが足りなければ非表示
                if ((int)parameter.machineryScanLevel < (int)ExcelDefine.MachineryScanLevel.Blue)
                {
                    continue;
                }

                Transform node = null;
                // The icon anchors to a child with this name when one is found, otherwise to the
                // character's root transform.
                string str = "PG_STATUS_01";
                if (src != null)
                {
                    node = !OtherExtension.IsNullOrEmpty(str) ? src.transform.FindInChildren(str) : src.transform;
                }
                if (node == null)
                {
                    node = src.transform;
                }

                // オフセット
                Vector3 pos = node.transform.position;
                pos.y += SceneChangeManager.isWorldMap ? MasterDataManager.instance.GetGlobalFieldData().m_worldIconOffsetY : MasterDataManager.instance.GetGlobalFieldData().m_fieldIconOffsetY;

                SpriteIcon spr = new SpriteIcon();
                // A bare GameObject; adding the Image below gives it a RectTransform, which the
                // null check relies on.
                spr.iconObject = new GameObject();
                spr.node = node;
                spr.srcCharacter = src;
                spr.iconObject.transform.SetParent(this.transform);

                UnityEngine.UI.Image image = spr.iconObject.AddComponent<UnityEngine.UI.Image>();
                image.transform.SetLocalScale(1, 1, 1);

                RectTransform rect = spr.iconObject.GetComponent<RectTransform>();
                if (rect == null) continue;
                // A level outside these three cases leaves the sprite unset; each case
                // instantiates a copy of the serialized sprite.
                switch (parameter.machineryScanLevel)
                {
                    case ExcelDefine.MachineryScanLevel.Blue: image.sprite = GameObject.Instantiate(m_icons[0]); break;
                    case ExcelDefine.MachineryScanLevel.Yellow: image.sprite = GameObject.Instantiate(m_icons[1]); break;
                    case ExcelDefine.MachineryScanLevel.Red: image.sprite = GameObject.Instantiate(m_icons[2]); break;
                }
                UiCommon.SetColor(image, UiCommon.ColorType.White, 1f);

                rect.anchoredPosition = UiCommon.GetUiPosFromWorldPos(pos, rectTransform, this.uiRootCtrl.uiRootType, 0);

                rect.ClampAnchoredPosition(ICON_POS_MIN, ICON_POS_MAX);
                // Each icon is created hidden, and LateUpdate decides its visibility on the next
                // unpaused frame.
                spr.iconObject.SetActive(false);
                m_spriteList.Add(spr);
            }
        }

        public void Close()
        {
            // Does nothing when the window is hidden, and any icons in the list are left in place.
            if (!showing)
            {
                return;
            }

            SetActive(false);
            for (int i = 0; i < m_spriteList.Count; ++i)
            {
                SpriteIcon spr = m_spriteList[i];
                GameObject.Destroy(spr.iconObject.GetComponent<UnityEngine.UI.Image>());
                GameObject.Destroy(m_spriteList[i].iconObject);
            }
            m_spriteList.Clear();
        }

        /// <summary>
        /// Sets every icon's color to white with the given alpha.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            for (int i = 0; i < m_spriteList.Count; ++i)
            {
                UiCommon.SetColor(m_spriteList[i].iconObject.GetComponent<UnityEngine.UI.Image>(), UiCommon.ColorType.White, alpha);
            }
        }
    }
}
