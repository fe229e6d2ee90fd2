/*
 * Hit-count popup. Open writes the number into digit images and shows it for SHOW_TIME seconds.
 * UpdateBattleLoop counts down with GameManager.deltaTime and closes at zero or below. Calling
 * Open while it is already showing rewrites the digits and restarts the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public class UiBattleHitCountController : UiBaseMonoBehaviour
    {
        #region Constant
        private const float SHOW_TIME = 2.0f;
        #endregion Constant

        #region Variables
        [SerializeField]
        private Image[] m_imgNo = null;

        [SerializeField]
        private Sprite[] m_sprNo = null;

        private float m_showTime = 0f;
        #endregion Variables

        #region Properties
        public bool showing
        {
            get
            {
                return gameObject.activeSelf;
            }
        }
        #endregion Properties

        #region Public
        public void Initialize()
        {
            Close();
        }

        public void Uninitialize()
        {
            Close();
        }

        public void Open(int hitCount)
        {
            SetHitCount(hitCount);
            m_showTime = SHOW_TIME;
            gameObject.SetActive(true);
        }

        public void Close()
        {
            if (showing == false)
            {
                return;
            }

            m_showTime = 0;
            gameObject.SetActive(false);
        }

        public void UpdateBattleLoop()
        {
            if (showing == false)
            {
                return;
            }

            m_showTime -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
            if (m_showTime <= 0f)
            {
                Close();
            }
        }
        #endregion Public

        #region Private
        /// <summary>
        /// Slot i takes value = hitCount / 10^i. Slot 0 always shows at least 0, and higher slots
        /// hide once value reaches 0, which suppresses leading zeros. Example with three slots and
        /// 205: slot 0 gets 205 % 10 = 5, slot 1 gets 20 % 10 = 0, and slot 2 gets 2. With only two
        /// slots, 205 shows as 05. A negative count shows a single 0.
        /// </summary>
        private void SetHitCount(int hitCount)
        {
            for (int i = 0; i < m_imgNo.Length; i++)
            {
                int value = hitCount / (int)Mathf.Pow(10, i);
                if (value <= 0)
                {
                    if (i == 0)
                    {
                        m_imgNo[i].sprite = m_sprNo[0];
                        m_imgNo[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        m_imgNo[i].sprite = null;
                        m_imgNo[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    int spriteIndex = value % 10;
                    // Covers a sprite array with fewer than ten entries.
                    if (spriteIndex < 0 || spriteIndex > m_sprNo.Length - 1)
                    {
                        m_imgNo[i].sprite = null;
                        m_imgNo[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        m_imgNo[i].sprite = m_sprNo[spriteIndex];
                        m_imgNo[i].gameObject.SetActive(true);
                    }
                }
            }
        }
        #endregion Private
    }
}
