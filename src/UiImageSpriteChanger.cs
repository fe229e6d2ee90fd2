/*
 * Animates an Image by swapping through a sprite array at a fixed interval, in one of three modes:
 * once, looping, or back and forth. Update advances one step whenever accumulated game time
 * reaches m_changeTimeAtOnce. It does nothing while stopped, while any pause is active, or when
 * the array is empty. Play and Pause only toggle the playing flag and keep the position, while
 * Stop also rewinds to index 0 and shows the first sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    [RequireComponent(typeof(Image))]
    /// <summary>
    /// UGUI.Imageの画像を連続で切り替えるクラス
    /// </summary>
    public class UiImageSpriteChanger : UiBaseMonoBehaviour
    {
        /// <summary>
        /// 再生のタイプ
        /// </summary>
        public enum PlayType
        {
            /// <summary>
            /// 最後まで一回のみ再生
            /// </summary>
            Once,

            /// <summary>
            /// 最後まで再生したら最初に戻る
            /// </summary>
            Loop,

            /// <summary>
            /// 往復して再生
            /// </summary>
            PingPong
        }

        /// <summary>
        /// 変更する画像リスト
        /// </summary>
        [SerializeField]
        private Sprite[] m_sprites;

        /// <summary>
        /// 一回変更するのにかかる時間
        /// </summary>
        [SerializeField]
        private float m_changeTimeAtOnce;

        /// <summary>
        /// 再生の仕方
        /// </summary>
        [SerializeField]
        private PlayType m_playType;

        /// <summary>
        /// Awake時に再生を始めるかどうか
        /// </summary>
        [SerializeField]
        private bool m_playOnAwake;

        /// <summary>
        /// イメージクラス
        /// </summary>
        private Image m_image;

        /// <summary>
        /// 再生中かどうか
        /// </summary>
        private bool m_playing;

        /// <summary>
        /// いま何番目の画像か
        /// </summary>
        private int m_nowIndex;

        /// <summary>
        /// 前回の切り替えからの経過時間
        /// </summary>
        private float m_timeCount;

        public bool playing
        {
            get
            {
                return m_playing;
            }
        }

        private void Awake()
        {
            m_image = GetComponent<Image>();
            // Auto-play only sets the flag. The Image keeps its current sprite until the first
            // switch, which shows index 1.
            if (m_playOnAwake)
            {
                m_playing = true;
            }
        }

        private void Update()
        {
            if
            (
                !m_playing ||
                m_sprites.IsNullOrEmpty() ||
                SingletonMonoBehaviour<PauseManager>.instance.isAnyPause
            )
            {
                return;
            }

            // Time is summed from the game manager's delta time, and the counter resets to 0
            // instead of being reduced, so leftover time past the interval is dropped. For
            // example, with a 0.1 s interval and 0.12 s elapsed, the next wait starts from 0.
            m_timeCount += SingletonMonoBehaviour<GameManager>.instance.deltaTime;

            if (m_timeCount < m_changeTimeAtOnce)
            {
                return;
            }
            m_timeCount = 0;

            switch (m_playType)
            {
                case PlayType.Once:
                    // Once stops when it steps past the last index and leaves the last sprite
                    // shown. m_nowIndex then stays at Length, so Play alone ends again on the next
                    // switch; Stop rewinds it first.
                    m_nowIndex++;
                    if (m_nowIndex >= m_sprites.Length)
                    {
                        m_playing = false;
                    }
                    else
                    {
                        m_image.sprite = m_sprites[m_nowIndex];
                    }
                    break;

                case PlayType.Loop:
                    // Loop goes back to index 0 after the last sprite.
                    m_nowIndex++;
                    if (m_nowIndex >= m_sprites.Length)
                    {
                        m_nowIndex = 0;
                    }
                    m_image.sprite = m_sprites[m_nowIndex];
                    break;

                case PlayType.PingPong:
                    m_nowIndex++;
                    if (m_nowIndex >= m_sprites.Length)
                    {
                        // PingPong uses negative indices for the way back. With 4 sprites the
                        // index runs 0, 1, 2, 3, -2, -1, 0, 1, and Abs shows 0, 1, 2, 3, 2, 1, 0,
                        // 1, so the end frames are not repeated.
                        m_nowIndex = -(m_sprites.Length - 2);
                    }
                    m_image.sprite = m_sprites[Mathf.Abs(m_nowIndex)];
                    break;
            }
        }

        /// <summary>
        /// 再生リストを再生する
        /// </summary>
        public void Play()
        {
            if (m_sprites.IsNullOrEmpty())
            {
                return;
            }

            m_playing = true;
        }

        /// <summary>
        /// 再生リストを停止する
        /// </summary>
        public void Stop()
        {
            if (m_sprites.IsNullOrEmpty())
            {
                return;
            }

            // Stop resets the counter and index and shows the first sprite right away.
            m_playing = false;
            m_timeCount = 0;
            m_nowIndex = 0;
            m_image.sprite = m_sprites[m_nowIndex];
        }

        /// <summary>
        /// 再生リストを一時停止する
        /// </summary>
        public void Pause()
        {
            if (m_sprites.IsNullOrEmpty())
            {
                return;
            }

            // Pause keeps the index and elapsed time, so Play resumes from the same frame.
            m_playing = false;
        }
    }
}
