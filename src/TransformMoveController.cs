/*
 * Drives one transform through three kinds of timed job: a straight, quadratic or cubic Bézier
 * move, an open-ended orbit about a centre point, and an eased rotation. Each kind keeps its state
 * in a reusable param object. A start method cancels the running job of its kind, takes a duration
 * from a speed or directly, and raises the moving or spinning flag. Update or LateUpdate then
 * advances the job by GameManager's deltaTime. On completion the job snaps to its end, clears its
 * state and then calls onFinish. Cancelling calls onCancel first and then clears.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// Only one controller per GameObject, since every job writes the same transform.
    /// </summary>
    [DisallowMultipleComponent]
    public class TransformMoveController : BaseMonoBehaviour
    {
        /// <summary>
        /// The mid positions pick the path: both set gives a cubic Bézier, only m_midPosition1
        /// gives a quadratic, and otherwise the path is a straight lerp, so m_midPosition2 alone is
        /// ignored.
        /// </summary>
        private class MoveParam
        {
            public Vector3 m_fromPosition = Common.VECTOR3_ZERO;
            public Vector3 m_toPosition = Common.VECTOR3_ZERO;
            public Vector3? m_midPosition1;
            public Vector3? m_midPosition2;
            public float m_totalTime;
            public bool m_useGravity;
            public System.Action m_onFinish;
            public System.Action m_onCancel;
            public Ease m_easeType;
            public bool m_autoSpinToMovePos;

            /// <summary>
            /// m_moving gates UpdateMove, and m_timeCount accumulates elapsed seconds toward
            /// m_totalTime.
            /// </summary>
            public bool m_moving;
            public float m_timeCount;

            /// <summary>
            /// Resets the instance to idle for reuse and drops the callback references.
            /// </summary>
            public void Clear()
            {
                m_fromPosition.Set(0f, 0f, 0f);
                m_toPosition.Set(0f, 0f, 0f);
                m_midPosition1 = null;
                m_midPosition2 = null;
                m_totalTime = 0f;
                m_useGravity = false;
                m_onFinish = null;
                m_onCancel = null;
                m_easeType = Ease.Linear;
                m_autoSpinToMovePos = false;
                
                m_moving = false;
                m_timeCount = 0f;
            }
        }
        /// <summary>
        /// m_axisSpeed holds degrees per second about the world y, x and z axes through
        /// m_centerPosition. There is no end time, so an orbit lasts until it is cancelled or
        /// replaced.
        /// </summary>
        private class CircleMoveParam
        {
            public Vector3 m_centerPosition = Common.VECTOR3_ZERO;
            public Vector3 m_axisSpeed = Common.VECTOR3_ZERO;
            public System.Action m_onCancel;
            public bool m_autoSpinToMovePos;

            public bool m_moving;

            public void Clear()
            {
                m_centerPosition.Set(0f, 0f, 0f);
                m_axisSpeed.Set(0f, 0f, 0f);
                m_onCancel = null;
                m_autoSpinToMovePos = false;
                
                m_moving = false;
            }
        }
        /// <summary>
        /// Rotation from m_fromQuat to m_toQuat over m_totalTime seconds, shaped by m_easeType.
        /// </summary>
        private class SpinParam
        {
            public Quaternion m_fromQuat = Quaternion.identity;
            public Quaternion m_toQuat = Quaternion.identity;
            public float m_totalTime;
            public System.Action m_onFinish;
            public System.Action m_onCancel;
            public Ease m_easeType;

            public bool m_spinning;
            public float m_timeCount;

            public void Clear()
            {
                m_fromQuat.Set(0f, 0f, 0f, 0f);
                m_toQuat.Set(0f, 0f, 0f, 0f);
                m_totalTime = 0f;
                m_onFinish = null;
                m_onCancel = null;
                m_easeType = Ease.Linear;

                m_spinning = false;
                m_timeCount = 0f;
            }
        }

        /// <summary>
        /// Created once and reused by every job, so starting a job never allocates.
        /// </summary>
        private MoveParam m_moveParam = new MoveParam();
        private CircleMoveParam m_circleMoveParam = new CircleMoveParam();
        private SpinParam m_spinParam = new SpinParam();

        /// <summary>
        /// True for a point move or an orbit. Eased rotations are reported separately by spinning.
        /// </summary>
        public bool moving { get { return (m_moveParam.m_moving || m_circleMoveParam.m_moving); } }
        public bool spinning { get { return m_spinParam.m_spinning; } }
        public float remainingMoveTime
        {
            // Reads 0 when idle, because Clear zeroes both fields. Orbits have no duration and are
            // not reflected here.
            get { return ((m_moveParam != null) ? m_moveParam.m_totalTime - m_moveParam.m_timeCount : 0f); }
        }
        public Ease moveEaseType { get { return ((m_moveParam != null) ? m_moveParam.m_easeType : Ease.Linear); } }

        /// <summary>
        /// While set and isLateUpdate is on, LateUpdate pins the position to this value instead of
        /// calling UpdateMove, so the move's timer stops advancing.
        /// </summary>
        public Vector3? nodeEndPos { get; set; }
        public Quaternion? nodeEndRot { get; set; }
        /// <summary>
        /// Picks which callback advances the jobs. In LateUpdate mode orbits are not advanced at
        /// all, because only Update calls UpdateCircleMove.
        /// </summary>
        public bool isLateUpdate { get; set; }

        void OnDestroy()
        {
            // Clears without calling onCancel, so no callback of a running job fires on
            // destruction.
            m_moveParam.Clear();
            m_circleMoveParam.Clear();
            m_spinParam.Clear();
        }

        void Update()
        {
            if (!isLateUpdate)
            {
                // Order matters: a move's auto-spin starts a spin that UpdateSpin advances later
                // in the same frame.
                UpdateMove();
                UpdateCircleMove();
                UpdateSpin();
            }
        }

        void LateUpdate()
        {
            if (isLateUpdate)
            {
                if (nodeEndPos != null)
                {
                    transform.position = (Vector3)nodeEndPos;
                }
                else
                {
                    UpdateMove();
                }

                if (nodeEndRot != null)
                {
                    transform.rotation = (Quaternion)nodeEndRot;
                }
                else
                {
                    UpdateSpin();
                }
            }
        }

        void UpdateMove()
        {
            // Each frame re-evaluates the whole path from the stored start position at the eased
            // progress, so errors do not accumulate from frame to frame.
            if (!m_moveParam.m_moving) return;

            m_moveParam.m_timeCount += GameManager.instance.deltaTime;
            // The Bezier methods and Vector3.Lerp both clamp the eased fraction, so an ease that
            // overshoots cannot carry the object past the ends.
            float percentage = Easing.Get(m_moveParam.m_easeType, m_moveParam.m_timeCount, m_moveParam.m_totalTime, 0f, 1f, 1f);
            Vector3 curvePoint;
            if (m_moveParam.m_midPosition1 != null && m_moveParam.m_midPosition2 != null)
            {
                curvePoint = Bezier.GetCurvePoint(m_moveParam.m_fromPosition, (Vector3)m_moveParam.m_midPosition1, (Vector3)m_moveParam.m_midPosition2, m_moveParam.m_toPosition, percentage);
            }
            else if (m_moveParam.m_midPosition1 != null)
            {
                curvePoint = Bezier.GetCurvePoint(m_moveParam.m_fromPosition, (Vector3)m_moveParam.m_midPosition1, m_moveParam.m_toPosition, percentage);
            }
            else
            {
                curvePoint = Vector3.Lerp(m_moveParam.m_fromPosition, m_moveParam.m_toPosition, percentage);
            }

            if (m_moveParam.m_autoSpinToMovePos)
            {
                // Called before the position is written, so the direction runs from the old
                // position to the new point; after the write the two would coincide and SpinToPos
                // would cancel. It turns only yaw, at 540°/s, and replaces whatever spin is
                // running each frame.
                SpinToPos(540f, curvePoint.x, curvePoint.z, true);
            }

            if (m_moveParam.m_useGravity)
            {
                // Only x and z follow the path. The curve's y is discarded and the current height
                // is kept.
                transform.SetPositionX(curvePoint.x);
                transform.SetPositionZ(curvePoint.z);
            }
            else
            {
                transform.position = curvePoint;
            }

            if (m_moveParam.m_timeCount >= m_moveParam.m_totalTime)
            {
                // onFinish runs after the final snap and after Clear, so a callback may start
                // a new move.
                System.Action onFinish = m_moveParam.m_onFinish;
                // Snaps exactly to the target, because the last eased sample may fall short of it.
                if (m_moveParam.m_useGravity)
                {
                    transform.SetPositionX(m_moveParam.m_toPosition.x);
                    transform.SetPositionZ(m_moveParam.m_toPosition.z);
                }
                else
                {
                    transform.position = m_moveParam.m_toPosition;
                }
                m_moveParam.Clear();
                if (m_moveParam.m_autoSpinToMovePos) m_spinParam.Clear();
                onFinish.Call();
            }
        }

        void UpdateCircleMove()
        {
            if (!m_circleMoveParam.m_moving) return;

            float deltaTime = GameManager.instance.deltaTime;
            // Saved before RotateAround, which turns the object as well as moving it.
            Quaternion rot = transform.rotation;

            Vector3 oldPos = transform.position;
            // The three rotations are applied in y, x, z order. RotateAround keeps the distance to
            // the centre, so the radius stays at the starting distance.
            transform.RotateAround(m_circleMoveParam.m_centerPosition, Vector3.up, m_circleMoveParam.m_axisSpeed.y * deltaTime);
            transform.RotateAround(m_circleMoveParam.m_centerPosition, Vector3.right, m_circleMoveParam.m_axisSpeed.x * deltaTime);
            transform.RotateAround(m_circleMoveParam.m_centerPosition, Vector3.forward, m_circleMoveParam.m_axisSpeed.z * deltaTime);

            if (m_circleMoveParam.m_autoSpinToMovePos)
            {
                // Aims one unit ahead along this frame's displacement. SpinToPos measures from the
                // already-moved position, so the facing follows the horizontal motion. With zero
                // speed the displacement is zero and the spin request is cancelled.
                Vector3 newPos = (transform.position - oldPos).normalized + transform.position;
                SpinToPos(540f, newPos.x, newPos.z, true);
            }
            else
            {
                // Undoes the turn that RotateAround applied, so the orbit moves the object without
                // rotating it.
                transform.rotation = rot;
            }

        }

        void UpdateSpin()
        {
            if (!m_spinParam.m_spinning) return;

            m_spinParam.m_timeCount += GameManager.instance.deltaTime;
            float percentage = Easing.Get(m_spinParam.m_easeType, m_spinParam.m_timeCount, m_spinParam.m_totalTime, 0f, 1f, 1f);
            // Quaternion.Lerp clamps its fraction and interpolates from the fixed start each
            // frame.
            transform.rotation = Quaternion.Lerp(m_spinParam.m_fromQuat, m_spinParam.m_toQuat, percentage);
            if (m_spinParam.m_timeCount >= m_spinParam.m_totalTime)
            {
                // The callback is copied before Clear wipes it, so it still runs after the state
                // is reset and may start a new spin.
                System.Action onFinish = m_spinParam.m_onFinish;
                transform.rotation = m_spinParam.m_toQuat;
                m_spinParam.Clear();
                onFinish.Call();
            }
        }

        /// <summary>
        /// Stops both a point move and an orbit, leaving the transform where it stopped. Each
        /// onCancel fires before its state is cleared, while moving is still true.
        /// </summary>
        public void MoveCancel()
        {
            if (m_moveParam.m_moving)
            {
                m_moveParam.m_onCancel.Call();
                m_moveParam.Clear();
            }
            if (m_circleMoveParam.m_moving)
            {
                m_circleMoveParam.m_onCancel.Call();
                m_circleMoveParam.Clear();
            }
        }

        public void MoveToPos(float speed, float toX, float toZ, bool autoSpinToMovePos = true, bool useGravity = false, System.Action onFinish = null, System.Action onCancel = null, Ease easeType = Ease.Linear)
        {
            // Straight move on the horizontal plane that keeps the current height.
            MoveToPos(speed, new Vector3(toX, transform.position.y, toZ), null, null, autoSpinToMovePos, useGravity, onFinish, onCancel, easeType);
        }

        public void MoveToPos(float speed, Vector3 toPosition, Vector3? midPosition1 = null, Vector3? midPosition2 = null, bool autoSpinToMovePos = true, bool useGravity = false, System.Action onFinish = null, System.Action onCancel = null, Ease easeType = Ease.Linear)
        {
            // Cancels first, so a running move or orbit gets its onCancel before its state is
            // overwritten.
            MoveCancel();
            m_moveParam.m_fromPosition.x = transform.position.x;
            m_moveParam.m_fromPosition.y = transform.position.y;
            m_moveParam.m_fromPosition.z = transform.position.z;
            m_moveParam.m_toPosition = toPosition;
            m_moveParam.m_midPosition1 = midPosition1;
            m_moveParam.m_midPosition2 = midPosition2;
            m_moveParam.m_autoSpinToMovePos = autoSpinToMovePos;
            m_moveParam.m_useGravity = useGravity;
            m_moveParam.m_onFinish = onFinish;
            m_moveParam.m_onCancel = onCancel;
            m_moveParam.m_easeType = easeType;
            // Duration is the path length divided by speed via Common: the cubic curve length, the
            // quadratic curve length, or the straight distance between the endpoints.
            if (m_moveParam.m_midPosition1 != null && m_moveParam.m_midPosition2 != null)
            {
                float distance = Bezier.GetCurveDistance(m_moveParam.m_fromPosition, (Vector3)m_moveParam.m_midPosition1, (Vector3)m_moveParam.m_midPosition2, m_moveParam.m_toPosition);
                m_moveParam.m_totalTime = Common.GetMoveTime(distance, speed);
            }
            else if (m_moveParam.m_midPosition1 != null)
            {
                float distance = Bezier.GetCurveDistance(m_moveParam.m_fromPosition, (Vector3)m_moveParam.m_midPosition1, m_moveParam.m_toPosition);
                m_moveParam.m_totalTime = Common.GetMoveTime(distance, speed);
            }
            else
            {
                m_moveParam.m_totalTime = Common.GetLinearMoveTime(ref m_moveParam.m_fromPosition, ref m_moveParam.m_toPosition, speed);
            }
            // A non-positive duration leaves nothing to animate. The target is set at once and
            // onFinish runs before this method returns, with moving left false.
            if (m_moveParam.m_totalTime <= 0f)
            {
                if (m_moveParam.m_useGravity)
                {
                    transform.SetPositionX(m_moveParam.m_toPosition.x);
                    transform.SetPositionZ(m_moveParam.m_toPosition.z);
                }
                else
                {
                    transform.position = m_moveParam.m_toPosition;
                }
                
                m_moveParam.Clear();
                onFinish.Call();
                return;
            }

            // The count restarts at zero. For example, totalTime 0.5 at 60 frames per second
            // finishes after about 30 frames.
            m_moveParam.m_moving = true;
            m_moveParam.m_timeCount = 0f;
        }

        /// <summary>
        /// Same as MoveToPos, but the duration is given directly, so a longer path simply moves
        /// faster.
        /// </summary>
        public void MoveToPosFromTime(float time, Vector3 toPosition, Vector3? midPosition1 = null, Vector3? midPosition2 = null, bool autoSpinToMovePos = true, bool useGravity = false, System.Action onFinish = null, System.Action onCancel = null, Ease easeType = Ease.Linear)
        {
            MoveCancel();
            m_moveParam.m_fromPosition.x = transform.position.x;
            m_moveParam.m_fromPosition.y = transform.position.y;
            m_moveParam.m_fromPosition.z = transform.position.z;
            m_moveParam.m_toPosition = toPosition;
            m_moveParam.m_midPosition1 = midPosition1;
            m_moveParam.m_midPosition2 = midPosition2;
            m_moveParam.m_autoSpinToMovePos = autoSpinToMovePos;
            m_moveParam.m_useGravity = useGravity;
            m_moveParam.m_onFinish = onFinish;
            m_moveParam.m_onCancel = onCancel;
            m_moveParam.m_easeType = easeType;
            m_moveParam.m_totalTime = time;
            if (m_moveParam.m_totalTime <= 0f)
            {
                if (m_moveParam.m_useGravity)
                {
                    transform.SetPositionX(m_moveParam.m_toPosition.x);
                    transform.SetPositionZ(m_moveParam.m_toPosition.z);
                }
                else
                {
                    transform.position = m_moveParam.m_toPosition;
                }
                
                m_moveParam.Clear();
                onFinish.Call();
                return;
            }

            m_moveParam.m_moving = true;
            m_moveParam.m_timeCount = 0f;
        }

        /// <summary>
        /// Cancels any point move or orbit but leaves a running spin alone. There is no onFinish
        /// because an orbit never ends on its own.
        /// </summary>
        public void MoveCircle(Vector3 centerPosition, Vector3 axisSpeed, bool autoSpinToMovePos = true, System.Action onCancel = null)
        {
            MoveCancel();
            m_circleMoveParam.m_centerPosition = centerPosition;
            m_circleMoveParam.m_axisSpeed = axisSpeed;
            m_circleMoveParam.m_autoSpinToMovePos = autoSpinToMovePos;
            m_circleMoveParam.m_onCancel = onCancel;

            m_circleMoveParam.m_moving = true;
        }

        /// <summary>
        /// Leaves the rotation wherever the spin had reached. onCancel fires before the clear.
        /// </summary>
        public void SpinCancel()
        {
            if (m_spinParam.m_spinning)
            {
                m_spinParam.m_onCancel.Call();
                m_spinParam.Clear();
            }
        }

        public void SpinToPos(float speed, float x, float z, bool lockX = true, bool lockY = false, bool lockZ = true, System.Action onFinish = null, System.Action onCancel = null, Ease easeType = Ease.Linear)
        {
            // Faces the point (x, current height, z) as seen from the current position.
            SpinToPos(speed, transform.position, x, transform.position.y, z, lockX, lockY, lockZ, onFinish, onCancel, easeType);
        }

        public void SpinToPos(float speed, float x, float y, float z, bool lockX = true, bool lockY = false, bool lockZ = true, System.Action onFinish = null, System.Action onCancel = null, Ease easeType = Ease.Linear)
        {
            SpinToPos(speed, transform.position, x, y, z, lockX, lockY, lockZ, onFinish, onCancel, easeType);
        }

        public void SpinToPos(float speed, Vector3 fromPos, float x, float z, bool lockX = true, bool lockY = false, bool lockZ = true, System.Action onFinish = null, System.Action onCancel = null, Ease easeType = Ease.Linear)
        {
            // Same as above, but the direction is measured from fromPos instead of the current
            // position.
            SpinToPos(speed, fromPos, x, transform.position.y, z, lockX, lockY, lockZ, onFinish, onCancel, easeType);
        }

        public void SpinToPos(float speed, Vector3 fromPos, float x, float y, float z, bool lockX = true, bool lockY = false, bool lockZ = true, System.Action onFinish = null, System.Action onCancel = null, Ease easeType = Ease.Linear)
        {
            Vector3 toPos = new Vector3(x, y, z);

            Vector3 dir = fromPos.GetDirection(toPos);
            // A zero direction has no defined LookRotation. onCancel is called and any spin
            // already running continues untouched.
            if (dir.x.SafeEquals(0f) && dir.y.SafeEquals(0f) && dir.z.SafeEquals(0f))
            {
                onCancel.Call();
                return;
            }

            Quaternion rot = Quaternion.LookRotation(dir);
            Vector3 euler = rot.eulerAngles;
            // Locked euler components are copied from the current rotation. With the default locks
            // only yaw changes.
            if (lockX) euler.x = transform.eulerAngles.x;
            if (lockY) euler.y = transform.eulerAngles.y;
            if (lockZ) euler.z = transform.eulerAngles.z;

            SpinToAngle(speed, euler.x, euler.y, euler.z, onFinish, onCancel, easeType);
        }

        public void SpinToAngle(float speed, float y, System.Action onFinish = null, System.Action onCancel = null, Ease easeType = Ease.Linear)
        {
            // Turns yaw only, keeping the current pitch and roll.
            SpinToAngle(speed, transform.eulerAngles.x, y, transform.eulerAngles.z, onFinish, onCancel, easeType);
        }

        public void SpinToAngle(float speed, float x, float y, float z, System.Action onFinish = null, System.Action onCancel = null, Ease easeType = Ease.Linear)
        {
            // Replaces any running spin, calling its onCancel first.
            SpinCancel();
            m_spinParam.m_onFinish = onFinish;
            m_spinParam.m_onCancel = onCancel;
            m_spinParam.m_easeType = easeType;
            m_spinParam.m_fromQuat = transform.rotation;
            m_spinParam.m_toQuat = Quaternion.Euler(x, y, z);
            float angle = Mathf.Abs(Quaternion.Angle(m_spinParam.m_fromQuat, m_spinParam.m_toQuat));
            // Duration is angle divided by speed. For example, 90° at 540°/s takes 1/6 s. Zero
            // speed or zero angle gives 0, which snaps to the target and calls onFinish at once.
            m_spinParam.m_totalTime = (speed > 0f) ? angle / speed : 0f;
            if (m_spinParam.m_totalTime <= 0f)
            {
                transform.rotation = m_spinParam.m_toQuat;
                m_spinParam.Clear();
                onFinish.Call();
                return;
            }

            m_spinParam.m_spinning = true;
            m_spinParam.m_timeCount = 0f;
        }

        /// <summary>
        /// Same as SpinToAngle, but the duration is given directly, whatever the angle.
        /// </summary>
        public void SpinToAngleFromTime(float time, float x, float y, float z, System.Action onFinish = null, System.Action onCancel = null, Ease easeType = Ease.Linear)
        {
            SpinCancel();
            m_spinParam.m_onFinish = onFinish;
            m_spinParam.m_onCancel = onCancel;
            m_spinParam.m_easeType = easeType;
            m_spinParam.m_fromQuat = transform.rotation;
            m_spinParam.m_toQuat = Quaternion.Euler(x, y, z);
            m_spinParam.m_totalTime = time;
            if (m_spinParam.m_totalTime <= 0f)
            {
                transform.rotation = m_spinParam.m_toQuat;
                m_spinParam.Clear();
                onFinish.Call();
                return;
            }

            m_spinParam.m_spinning = true;
            m_spinParam.m_timeCount = 0f;
        }
    }
}
