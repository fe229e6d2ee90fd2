/*
 * Scrolls a credits panel upward after a start delay, waits, and can fade it out and destroy it.
 * Awake measures the children to get the scroll distance, parks the panel at a fixed start height,
 * hides every descendant RectTransform and makes sure a CanvasGroup exists. Update runs a
 * three-step state machine (wait, scroll, wait) only while isPlaying, which StartScroll sets. It
 * runs the fade separately, once FadeClose has set a non-negative fade time. While scrolling,
 * TextCulling shows or hides each collected element by where it sits against a band of ±550 around
 * the centre.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// エンドロールUIクラス
    /// </summary>
    public class Endroll : PauseMonoBehaviour
    {
        /// <summary>
        /// Used with the lowest child edge to get the scroll distance: with the lowest edge at
        /// -3000 the scroll length is 4100.
        /// </summary>
        private const float SCREEN_SIZE_Y = 1100.0f;    // スクロール終了座標

        // 編集項目
        [SerializeField]
        private float m_startInterval;  // 演出開始待機時間
        [SerializeField]
        private float m_endInterval;    // 演出終了待機時間

        // 各種プロパティ
        public float scrollTime { get; set; }

        public bool isPlaying { get; private set; }

        /// <summary>
        /// 0 waits m_startInterval, 1 scrolls, 2 waits m_endInterval. It is not reset when playback
        /// ends, so a later StartScroll resumes at 2 and only repeats the end wait.
        /// </summary>
        private int m_state;    // State

        private float m_scrollLength;   // スクロールの長さ
        private float m_scrollPos;  // スクロールUIのポジション

        private float m_waitTimeCnt;    // 待機タイマー

        private CanvasGroup m_canvasGrope;  // CanvasGroup

        /// <summary>
        /// A negative value means no fade is running. Awake sets -1 and FadeClose replaces it.
        /// </summary>
        private float m_fadeTime;       // フェードにかかる時間
        private float m_fadeTimeCnt;    // フェードタイマー

        private List<RectTransform> m_tranTextList = new List<RectTransform>();    // スクロールする子要素のリスト

        protected override void Awake()
        {
            base.Awake();

            m_state = 0;

            transform.SetPositionY(0.0f);

            // 最下部の子を探す
            float bottomEdge = 0.0f;
            // bottomEdge starts at 0 and only decreases. With no RectTransform children it stays
            // 0, giving a scroll length of 1100.
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                RectTransform childRect = child.GetComponent<RectTransform>();
                if (childRect == null)
                {
                    continue;
                }
                float value = childRect.localPosition.y + childRect.sizeDelta.y / 2;
                if (value < bottomEdge)
                {
                    bottomEdge = value;
                }
            }

            // スクロールする長さを取得
            m_scrollLength = -(bottomEdge - SCREEN_SIZE_Y);

            // 初期座標を設定
            transform.SetLocalPositionY(-550.0f);

            // 初期座標を取得
            m_scrollPos = transform.localPosition.y;

            // 各要素の子要素を下にたどって参照リストに追加
            var children = this.gameObject.GetComponentsInChildren<RectTransform>();
            // GetComponentsInChildren also returns the panel's own RectTransform, so the Endroll
            // check skips it. Every other descendant is hidden until TextCulling reveals it.
            for (int i = 0; i < children.Length; i++)
            {
                if (children[i].GetComponent<Endroll>() != null)
                {
                    continue;
                }
                children[i].gameObject.SetActive(false);
                m_tranTextList.Add(children[i]);
            }

            // タイマー初期化
            m_waitTimeCnt = 0.0f;
            m_fadeTime = -1.0f;
            m_fadeTimeCnt = 0.0f;

            // CanvasGroup取得
            m_canvasGrope = GetComponent<CanvasGroup>();

            // なければ追加
            if (m_canvasGrope == null)
            {
                m_canvasGrope = gameObject.AddComponent<CanvasGroup>();
            }
        }

        void Update()
        {
            if (isPlaying)
            {
                switch (m_state)
                {
                    // 待機時間
                    case 0:
                        this.m_waitTimeCnt += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                        if (this.m_waitTimeCnt >= m_startInterval)
                        {
                            this.m_waitTimeCnt = 0.0f;
                            this.m_state++;
                        }
                        break;
                    // スクロール再生
                    case 1:
                        // Speed is m_scrollLength / scrollTime per second of GameManager delta
                        // time. With a length of 4100 and a scrollTime of 41 that is 100 units per
                        // second, so climbing from -550 past 4100 takes about 46.5 seconds.
                        this.m_scrollPos += m_scrollLength / scrollTime * SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                        transform.SetLocalPositionY(this.m_scrollPos);
                        TextCulling();
                        // 最下部付近でスクロールストップ
                        if (this.m_scrollPos > m_scrollLength)
                        {
                            this.m_state++;
                        }
                        break;
                    // 待機時間
                    case 2:
                        this.m_waitTimeCnt += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                        if (this.m_waitTimeCnt >= m_endInterval)
                        {
                            this.m_waitTimeCnt = 0.0f;
                            this.isPlaying = false;
                        }
                        break;
                    default:
                        break;
                }
            }

            // フェード処理
            if (this.m_fadeTime >= 0)
            {
                // This is checked before delta time is added, so FadeClose() with the default 0
                // destroys the panel on the next Update. With a fade time of 2, alpha is 0.5 after
                // one second.
                if (this.m_fadeTime <= this.m_fadeTimeCnt)
                {
                    m_canvasGrope.alpha = 0.0f;
                    this.isPlaying = false;
                    Close();
                }
                else
                {
                    this.m_fadeTimeCnt += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                    m_canvasGrope.alpha = 1 - (this.m_fadeTimeCnt / this.m_fadeTime);
                }
            }
        }

        // スクロール開始
        public void StartScroll()
        {
            isPlaying = true;
        }

        // クローズ
        public void FadeClose(float fadeTime = 0.0f)
        {
            this.m_fadeTimeCnt = 0.0f;
            this.m_fadeTime = fadeTime;
        }

        public void Close()
        {
            Destroy(this.gameObject);
        }

        // スクロールされている文字列をカリング
        private void TextCulling()
        {
            // スクロールの中心
            for (int i = 0; i < m_tranTextList.Count; i++)
            {
                // An element whose bottom edge, offset by the scroll position, is above 550 is
                // hidden. Otherwise it is shown once its top edge passes -550, and elements still
                // below the band keep the state they were given in Awake.
                if (this.m_scrollPos + m_tranTextList[i].localPosition.y - m_tranTextList[i].sizeDelta.y / 2 > 550.0f)
                {
                    m_tranTextList[i].gameObject.SetActive(false);
                }
                else if (this.m_scrollPos + m_tranTextList[i].localPosition.y + m_tranTextList[i].sizeDelta.y / 2 > -550.0f)
                {
                    m_tranTextList[i].gameObject.SetActive(true);
                }
            }
        }
    }
}
