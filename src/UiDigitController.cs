/*
 * Holds an integer between 0 and a configured maximum, shows it in a Text, and either clamps or
 * wraps it when it is stepped past either end. The nowValue setter is the single place that
 * enforces the range and refreshes the text. Awake seeds the value from the Text's initial
 * contents, and UpValue and DownValue step it and can play a cursor sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// 数値の最大値、最小値、増減値を指定できるUI
    /// </summary>
    public class UiDigitController : UiBaseMonoBehaviour
    {
        /// <summary>
        /// 値を表示するテキスト
        /// </summary>
        [SerializeField]
        private Text m_txtDigitValue;

        /// <summary>
        /// 最大最小値を超えたとき繰り返すかどうか
        /// </summary>
        [SerializeField]
        private bool m_repeat;

        /// <summary>
        /// 最大値
        /// </summary>
        [Range(0, 1000), SerializeField]
        private int m_rangeMax;

        /// <summary>
        /// 現在の値
        /// </summary>
        private int m_nowValue;

        #region 値のアクセサ

        /// <summary>
        /// 数値
        /// </summary>
        public int nowValue
        {
            get
            {
                return m_nowValue;
            }
            set
            {
                // A maximum of 0 or less pins the value to 0, whatever is assigned.
                if (0 >= m_rangeMax)
                {
                    m_nowValue = 0;
                    m_txtDigitValue.text = m_nowValue.ToString();
                    return;
                }

                m_nowValue = value;

                if (m_nowValue > m_rangeMax)
                {
                    // With repeat, one step past the top wraps to the bottom: with max 9, a value
                    // of 10 becomes 0 and 11 becomes 1. Without repeat the value stops at max.
                    if (m_repeat)
                        m_nowValue = (m_nowValue) - (m_rangeMax) - 1;
                    else
                        m_nowValue = m_rangeMax;
                }

                if (m_nowValue < 0)
                {
                    // With repeat, values below 0 wrap to the top: with max 9, -1 becomes 9 + (-1)
                    // + 1 = 9, and -2 becomes 8.
                    if (m_repeat)
                        m_nowValue = (m_rangeMax - 0) + (m_nowValue) + 1;
                    else
                        m_nowValue = 0;
                }

                m_txtDigitValue.text = m_nowValue.ToString();
            }
        }

        #endregion

        #region Unityコールバック

        /// <summary>
        /// 値を表すテキストの中身からm_nowValueをセットする
        /// </summary>
        private void Awake()
        {
            int nowValue = 0;
            // Text that is not an integer starts the value at 0. In both cases the setter rewrites
            // the text with the in-range value.
            if (int.TryParse(m_txtDigitValue.text, out nowValue))
            {
                this.nowValue = nowValue;
            }
            else
            {
                this.nowValue = 0;
            }
        }

        #endregion

        /// <summary>
        /// 数値を増やす
        /// </summary>
        /// <param name="upValue">増やす数値</param>
        public void UpValue(int upValue)
        {
            // The step goes through the setter, so range handling and the displayed text apply to
            // every step.
            nowValue += upValue;

            if(m_isEnableSeUpDown)
            {
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CURSOR_MOVE);
            }
        }

        /// <summary>
        /// 数値を減らす
        /// </summary>
        /// <param name="downValue">減らす数値</param>
        public void DownValue(int downValue)
        {
            nowValue -= downValue;

            if (m_isEnableSeUpDown)
            {
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(se_sys.CURSOR_MOVE);
            }
        }

        /// <summary>
        /// 数値をリセット
        /// </summary>
        public void ResetValue()
        {
            nowValue = 0;
        }

        /// <summary>
        /// 増減時に上下のSEを出すかどうか
        /// </summary>
        [SerializeField]
        private bool m_isEnableSeUpDown = true;
    }
}
