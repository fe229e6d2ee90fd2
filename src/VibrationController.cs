/*
 * Holds a vibration request for a limited time. StartVibration converts two motor strengths to
 * 0..255 and caps the duration, and Update passes the levels to Vibration every frame until the
 * time runs out.
 */
using UnityEngine;

namespace Garveto
{
    public class VibrationController : BaseMonoBehaviour
    {
        private const float VIBRATION_TIME_MAX = 6f;
        private const float SMALL_MOTOR_MIN = 0f;
        private const float SMALL_MOTOR_MAX = 255f;
        private const float BIG_MOTOR_MIN = 0f;
        private const float BIG_MOTOR_MAX = 255f;

        private int m_smallMotor;
        private int m_bigMotor;
        private float m_time;
        private bool m_enableVibration = true;

        public bool enableVibration { get { return m_enableVibration; } set { m_enableVibration = value; } }
        public bool isVibration { get { return (m_time > 0f) ? true : false; } }

        void Update()
        {
            if (m_time <= 0f) return;

            Vibration(m_smallMotor, m_bigMotor);

            // Time is subtracted after sending, so the final frame still vibrates.
            m_time -= GameManager.instance.deltaTime;
            if (m_time <= 0f)
            {
                StopVibration();
            }
        }

        public void StartVibration(float smallMotor, float bigMotor, float time)
        {
            // Does nothing when the device reports no vibration support or vibration is disabled.
            // StopVibration has the same guard, so once disabled, a running vibration ends only
            // when its time runs out.
            if (!SystemInfo.supportsVibration || !enableVibration) return;

            // Clamped first, then truncated by the int cast. For example, 0.5 becomes 127.5 and
            // then 127.
            smallMotor = Mathf.Clamp01(smallMotor) * SMALL_MOTOR_MAX;
            bigMotor = Mathf.Clamp01(bigMotor) * BIG_MOTOR_MAX;
            m_smallMotor = (int)smallMotor;
            m_bigMotor = (int)bigMotor;
            // Durations are capped at 6 seconds. A negative time leaves nothing running.
            m_time = Mathf.Min(time, VIBRATION_TIME_MAX);
        }

        public void StopVibration()
        {
            if (!SystemInfo.supportsVibration || !enableVibration) return;

            m_time = 0f;
        }

        void Vibration(int smallMotor, int bigMotor)
        {
        }
    }
}
