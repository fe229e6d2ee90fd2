/*
 * Detects a double tap on an assigned button by watching its pressed state each frame for press
 * edges. A first press opens a window of m_intervalTime seconds, and a second press inside that
 * window sets the second flag. Reading isDoubleTap reports whether both flags are set and clears
 * them. Once the window runs out, Update clears both flags, so the next press starts over.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// ダブルタップの判定クラス
    /// </summary>
    public class UiDoubleTap : UiBaseMonoBehaviour
    {
        #region プロパティ

        /// <summary>
        /// ダブルタップかどうか
        /// </summary>
        public bool isDoubleTap
        {
            get
            {
                // Reading consumes the result: both flags are cleared, so a double tap is reported
                // once.
                bool tmp = m_isFirstTap && m_isSecondTap;
                m_isFirstTap = m_isSecondTap = false;
                return tmp;
            }

            protected set
            {
                m_isFirstTap = m_isSecondTap = value;
            }
        }

        #endregion

        #region メンバプロパティ

        protected float taptime
        {
            get
            {
                return m_tapTime;
            }
            set
            {
                m_tapTime = value;
            }
        }

        #endregion

        #region アサイン、プライベート項目

        /// <summary>
        /// タップを判定するボタン
        /// </summary>
        [SerializeField]
        private UiSelectableController m_button;

        /// <summary>
        /// ダブルタップ判定の残り時間
        /// </summary>
        private float m_tapTime = 0;

        /// <summary>
        /// 1回目タップしたかどうか
        /// </summary>
        private bool m_isFirstTap = false;

        /// <summary>
        /// 2回目タップしたかどうか
        /// </summary>
        private bool m_isSecondTap = false;

        /// <summary>
        /// タップしているかどうか
        /// </summary>
        private bool m_isTap = false;

        /// <summary>
        /// 一つ前のタップしているかどうか
        /// </summary>
        private bool m_isPrevTap = false;

        /// <summary>
        /// ダブルタップ判定最大時間
        /// </summary>
        [SerializeField]
        private float m_intervalTime = 0.25f;

        #endregion

        /// <summary>
        /// 更新
        /// </summary>
        protected void Update()
        {
            m_isPrevTap = m_isTap;
            m_isTap = m_button.pressed;

            // A tap is the frame in which pressed turns true, so holding the button does not
            // repeat it.
            if (m_isTap && !m_isPrevTap)
            {
                OnTapDown();
            }

            // While the window is open, the first flag is forced back on, so it stays armed even
            // after a read. For example, 0.25 s at 60 frames per second lasts about 15 frames.
            if (taptime > 0)
            {
                m_isFirstTap = true;
                taptime -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
            }
            else
            {
                // When the window has expired, the setter clears both flags.
                isDoubleTap = false;
            }
        }

        /// <summary>
        /// タップした瞬間
        /// </summary>
        private void OnTapDown()
        {
            // A press while armed counts as the second tap; otherwise it arms the detector and
            // restarts the window.
            if (m_isFirstTap)
            {
                m_isSecondTap = true;
            }
            else
            {
                m_isFirstTap = true;
                taptime = m_intervalTime;
            }
        }
    }
}
