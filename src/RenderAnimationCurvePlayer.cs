/*
 * Advances a time cursor across the key span of a Unity AnimationCurve and samples the curve at
 * that time. Init measures the earliest and latest key times, turns the curve's pre and post wrap
 * modes into loop-or-clamp flags, and places the cursor. Play then moves a time by a signed step,
 * wrapping or clamping at the span edges, and Evaluate reads the curve there. Init must run before
 * Play, because Play reads the loop flags that Init builds.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// アニメーションカーブの再生
    /// </summary>
    public class RenderAnimationCurvePlayer
    {
        public RenderAnimationCurvePlayer()
        {

        }

        public void Init(AnimationCurve src, bool random_start)
        {
            m_curve = src;
            if (null == m_curve
            || null == m_curve.keys)
            {
                return;
            }
            // Start above end marks that no key has been read yet, so the first key sets both
            // bounds and later keys only widen them; with no keys the bounds stay at 1 and -1.
            m_startTime = 1.0f;
            m_endTime = -1.0f;
            for (int i = 0; i < m_curve.keys.Length; i++)
            {
                Keyframe key = m_curve.keys[i];
                if (m_startTime > m_endTime)
                {
                    m_startTime = key.time;
                    m_endTime = key.time;
                }
                else
                {
                    if (m_startTime > key.time)
                    {
                        m_startTime = key.time;
                    }
                    if (m_endTime < key.time)
                    {
                        m_endTime = key.time;
                    }
                }
            }
            // Index 0 holds the pre-wrap rule, used when stepping backward past the start, and
            // index 1 holds the post-wrap rule, used when stepping forward past the end.
            m_isLoop = new bool[2];
            WrapMode[] wrap = { m_curve.preWrapMode, m_curve.postWrapMode };
            for (int i = 0; i < 2; ++i)
            {
                switch (wrap[i])
                {
                    case WrapMode.Default:
                    case WrapMode.Once:
                    case WrapMode.ClampForever:
                        {
                            m_isLoop[i] = false;
                        }
                        break;
                    case WrapMode.Loop:
                        {
                            m_isLoop[i] = true;
                        }
                        break;
                    case WrapMode.PingPong:
                        {
                            m_isLoop[i] = true;
                            // PingPong lengthens the span by its own length so that a full
                            // there-and-back cycle fits: keys at 0 and 2 give an end of 4, and
                            // AnimationCurve.Evaluate folds times past 2 back through its own wrap
                            // handling.
                            m_endTime += (m_endTime - m_startTime);
                        }
                        break;
                    default:
                        break;
                }
            }
            Reset(random_start);
        }

        public void Reset(bool isRandomStart)
        {
            if (isRandomStart)
            {
                // Picks a point across the span by scaling Common.RandomRange(0, 1) over end minus
                // start; for example, 0.25 over a span of 0 to 4 gives 1.
                m_currentTime = Common.RandomRange(0.0f, 1.0f) * (m_endTime - m_startTime) + m_startTime;
            }
            else
            {
                m_currentTime = m_startTime;
            }
        }

        public void Reset()
        {
            Reset(false);
        }

        public void Play(ref float time, float deltaTime)
        {
            if (null == m_curve)
            {
                return;
            }
            // The sign of the step chooses which edge is checked, and a zero step takes the
            // forward branch. The overshoot is moved to the other edge once: with a span of 0 to
            // 2, time 1.8 plus 0.5 is 2.3, which loops to 0.3 or clamps to 2.
            time += deltaTime;
            if (deltaTime < 0.0f)
            {
                if (time < m_startTime)
                {
                    if (m_isLoop[0])
                    {
                        time = m_endTime + (time - m_startTime);
                    }
                    else
                    {
                        time = m_startTime;
                    }
                }
            }
            else
            {
                if (time > m_endTime)
                {
                    if (m_isLoop[1])
                    {
                        time = m_startTime + (time - m_endTime);
                    }
                    else
                    {
                        time = m_endTime;
                    }
                }
            }
        }

        public void Play(float deltaTime)
        {
            Play(ref m_currentTime, deltaTime);
        }

        public float Evaluate(float time)
        {
            if (null == m_curve)
            {
                return 0.0f;
            }
            return m_curve.Evaluate(time);
        }

        public float Evaluate()
        {
            return Evaluate(m_currentTime);
        }

        private AnimationCurve m_curve;
        private float m_currentTime;
        private float m_startTime;
        private float m_endTime;
        private bool[] m_isLoop;
    }
}
