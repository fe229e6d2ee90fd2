/*
 * Rotates this object's local transform each frame by angles read from up to three animation
 * curves, one for each Euler axis. Awake creates a curve player for each assigned curve and
 * records the starting local rotation. Update advances the players, turns each curve value into
 * degrees and applies the result on top of that starting rotation.
 */
using UnityEngine;

namespace Garveto
{
    public class RenderTransformRotateAnimation : PauseMonoBehaviour
    {
        private RenderAnimationCurvePlayer[] m_curvePlayer = null;
        private float[] m_rotations = null;

        public AnimationCurve m_curveX = null;
        public AnimationCurve m_curveY = null;
        public AnimationCurve m_curveZ = null;

        public bool m_isRandomStart = true;

        public Quaternion m_defaultRotation;

        protected override void Awake()
        {
            base.Awake();

            // Slots whose curve is null stay null, and Update keeps that axis at 0.
            m_curvePlayer = new RenderAnimationCurvePlayer[3];
            if (m_curvePlayer != null)
            {
                if (m_curveX != null)
                {
                    m_curvePlayer[0] = new RenderAnimationCurvePlayer();
                    if (m_curvePlayer[0] != null)
                    {
                        m_curvePlayer[0].Init(m_curveX, m_isRandomStart);
                    }
                }
                if (m_curveY != null)
                {
                    m_curvePlayer[1] = new RenderAnimationCurvePlayer();
                    if (m_curvePlayer[1] != null)
                    {
                        m_curvePlayer[1].Init(m_curveY, m_isRandomStart);
                    }
                }
                if (m_curveZ != null)
                {
                    m_curvePlayer[2] = new RenderAnimationCurvePlayer();
                    if (m_curvePlayer[2] != null)
                    {
                        m_curvePlayer[2].Init(m_curveZ, m_isRandomStart);
                    }
                }
            }
            else{
                Destroy( this );
                return;
            }

            m_rotations = new float[ m_curvePlayer.Length];
            // Captured only once, so any other change to localRotation after Awake is overwritten
            // on the next Update.
            m_defaultRotation = transform.localRotation;
        }

        private void Update()
        {
            float deltaTime = RenderUtility.GetDeltaTime();
            for (int i = 0; i < m_curvePlayer.Length; i++)
            {
                if (m_curvePlayer[i] != null)
                {
                    m_curvePlayer[i].Play(deltaTime);
                }
            }

            for (int i = 0; i < m_curvePlayer.Length; i++)
            {
                // Only the fractional part of the curve value is used, with one unit as a full
                // turn: 1.25 gives 0.25, which is 90 degrees. C# % keeps the sign, so -0.25 gives
                // -90 degrees.
                m_rotations[i] = m_curvePlayer[i] != null ? (m_curvePlayer[i].Evaluate() % 1.0f) * 360.0f : 0.0f;
            }

            // The curve rotation is multiplied on the right, so it turns about the axes of the
            // default rotation rather than the parent's.
            transform.localRotation = m_defaultRotation * Quaternion.Euler(m_rotations[0],m_rotations[1],m_rotations[2]);
        }
    }
}
