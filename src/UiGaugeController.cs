/*
 * Stores a current, maximum and minimum value and pushes them to whichever optional displays are
 * assigned: a Slider, a circular slider, and Text labels for the current and maximum values. Each
 * display is null-checked independently, so any combination can be wired in the inspector. The
 * stored values change only through SetValue and are read through the three getters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// 数値とMAXの数値を決めれるゲージを生成するクラス
    /// </summary>
    public class UiGaugeController : UiBaseMonoBehaviour
    {
        #region 宣言

        /// <summary>
        /// 指定した数値とMAX数値、最小値を設定するクラス
        /// </summary>
        [SerializeField]
        private Slider m_slider;

        /// <summary>
        /// 指定した数値とMAX数値、最小値を設定するが、円形になるクラス
        /// </summary>
        [SerializeField]
        private UiCircleSlider m_circleSlider;

        /// <summary>
        /// 指定した数値を表すクラス
        /// </summary>
        [SerializeField]
        private Text m_txtNowValue;

        /// <summary>
        /// 最大値を表すクラス
        /// </summary>
        [SerializeField]
        private Text m_txtMaxValue;

        /// <summary>
        /// 数値
        /// </summary>
        private float m_nowValue = 0;

        /// <summary>
        /// 最大値
        /// </summary>
        private float m_maxValue = 0;

        /// <summary>
        /// 最小値
        /// </summary>
        private float m_minValue = 0;

        #endregion

        /// <summary>
        /// パブリックプロパティ
        /// </summary>
        /// <remarks>
        /// SetValueで設定された数値
        /// </remarks>
        public float nowValue
        {
            get
            {
                return m_nowValue;
            }
        }

        /// <summary>
        /// パブリックプロパティ
        /// </summary>
        /// <remarks>
        /// SetValueで設定された*最大値*
        /// </remarks>
        public float maxValue
        {
            get
            {
                return m_maxValue;
            }
        }

        /// <summary>
        /// パブリックプロパティ
        /// </summary>
        /// <remarks>
        /// SetValueで設定された最小値
        /// </remarks>
        public float minValue
        {
            get
            {
                return m_minValue;
            }
        }

        /// <summary>
        /// 現在、最大、最小値の値をセットし、ゲージに反映する
        /// </summary>
        /// <param name="_nowValue">現在指定したい数値</param>
        /// <param name="_maxValue">プレイヤーが上げれる最大値</param>
        /// <param name="_minValue">プレイヤーが下げれる最小値</param>
        public void SetValue(float _nowValue, float _maxValue, float _minValue = 0f)
        {
            // Values are stored as given; only the Slider clamps its own copy to min and max.
            m_nowValue = _nowValue;
            m_maxValue = _maxValue;
            m_minValue = _minValue;

            // Min and max are assigned before value, so the Slider clamps the new value against
            // the new range and not the previous one.
            if (m_slider != null)
            {
                //m_sliderを使うなら反映させる
                m_slider.minValue = m_minValue;
                m_slider.maxValue = m_maxValue;
                m_slider.value = m_nowValue;
            }

            // The circle takes the ratio to max and ignores min: now 30 with max 120 gives 0.25. A
            // max of 0 or less gives 0, which avoids dividing by zero.
            if (m_circleSlider != null)
            {
                //m_circleSlider使うなら反映させる
                m_circleSlider.value = (m_maxValue > 0) ? m_nowValue / m_maxValue : 0;
            }

            // The text uses float ToString, so 30 shows as "30" and 12.5 as "12.5".
            if (m_txtNowValue != null)
            {
                //m_txtNowValueを使うなら反映させる
                m_txtNowValue.text = m_nowValue.ToString();
            }

            if (m_txtMaxValue != null)
            {
                //m_txtMaxValueを使うなら反映させる
                m_txtMaxValue.text = m_maxValue.ToString();
            }
        }
    }
}
