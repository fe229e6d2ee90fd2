/*
 * Places its object on a circle of m_radius relative to its anchors, according to a 0..1 value,
 * moving clockwise from the top. It also runs in the editor and recalculates only when the value
 * differs from the last one applied.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// 左から右に周る円
    /// </summary>
    [ExecuteInEditMode]
    public class UiCircleSlider : UiBaseMonoBehaviour
    {
        [SerializeField]
        private float m_radius;

        [Range(0, 1), SerializeField]
        private float m_value;

        /// <summary>
        /// -1 lies outside the clamped 0..1 range, so the first Update always positions the object.
        /// </summary>
        private float m_lastValue = -1;

        public float value
        {
            set
            {
                m_value = Mathf.Clamp01(value);
            }
            get
            {
                return m_value;
            }
        }

        private void Update()
        {
            if (m_lastValue.SafeEquals(value))
            {
                return;
            }

            m_lastValue = value;
            Vector3 pos = Common.VECTOR3_ZERO;
            // The angle starts at 90° (top) and decreases as value grows: 0.25 gives 0°, which is
            // (radius, 0), and 0.5 gives the bottom.
            float angle = (90 - 360 * value) * Mathf.Deg2Rad;
            pos.x = m_radius * Mathf.Cos(angle);
            pos.y = m_radius * Mathf.Sin(angle);
            this.rectTransform.anchoredPosition = pos;
        }
    }
}
