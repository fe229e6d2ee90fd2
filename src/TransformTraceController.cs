/*
 * Makes this object follow other transforms after they have moved each frame. It can copy one
 * target's euler angles plus an offset, another's position plus an offset taken along this
 * object's own orientation, and a third's scale multiplied per axis. StartTrace sets the targets,
 * offsets and flags. PauseTrace and ResumeTrace only toggle tracing, while ClearTrace resets
 * everything. A destroyed target ends that frame's work and can destroy this object.
 */
using UnityEngine;

namespace Garveto
{
    [DisallowMultipleComponent]
    public class TransformTraceController : BaseMonoBehaviour
    {
        /// <summary>
        /// Separate targets let position, angle and scale follow different transforms. A target
        /// only matters when its flag is set.
        /// </summary>
        Transform m_tracePositionTarget;
        Transform m_traceAngleTarget;
        Transform m_traceScaleTarget;

        Vector3 m_posOffset;
        Vector3 m_angleOffset;
        Vector3 m_scaleOffset;

        bool m_tracePosition;
        bool m_traceAngle;
        bool m_traceScale;

        /// <summary>
        /// Decides whether a missing target destroys this GameObject or only skips the rest of the
        /// frame.
        /// </summary>
        bool m_autoDestroyAtTargetDead;

        /// <summary>
        /// 追踪中
        /// </summary>
        public bool tracing { get; private set; }
        /// <summary>
        /// 是否正在追踪位置
        /// </summary>
        public bool tracePosition { get { return m_tracePosition; } }
        /// <summary>
        /// 是否正在追踪视角
        /// </summary>
        public bool traceAngle { get { return m_traceAngle; } }
        /// <summary>
        /// 是否正在追踪尺寸
        /// </summary>
        public bool traceScale { get { return m_traceScale; } }
        /// <summary>
        /// 位置偏移
        /// </summary>
        public Vector3 posOffset { get { return m_posOffset; } set { m_posOffset = value; } }
        /// <summary>
        /// 角度偏移
        /// </summary>
        public Vector3 angleOffset { get { return m_angleOffset; } set { m_angleOffset = value; } }
        /// <summary>
        /// 尺寸偏移
        /// </summary>
        public Vector3 scaleOffset { get { return m_scaleOffset; } set { m_scaleOffset = value; } }

        /// <summary>
        /// Runs in LateUpdate so targets moved in Update are read at their final place for the
        /// frame. Angle comes first because the position offset is applied using this object's
        /// updated euler angles.
        /// </summary>
        void LateUpdate()
        {
            if (!tracing) return;

            if (m_traceAngle)
            {
                // Unity's == null is also true for a destroyed object. In that case the rest of
                // this frame is skipped, so later aspects are not updated.
                if (m_traceAngleTarget == null)
                {
                    if (m_autoDestroyAtTargetDead) Destroy(gameObject);
                    return;
                }

                transform.eulerAngles = m_traceAngleTarget.eulerAngles + m_angleOffset;
            }

            if (m_tracePosition)
            {
                if (m_tracePositionTarget == null)
                {
                    if (m_autoDestroyAtTargetDead) Destroy(gameObject);
                    return;
                }

                transform.position = m_tracePositionTarget.position;
                // The offset is added relative to the euler angles just set, so, for example, a
                // forward offset stays in front of the object as it turns.
                transform.position = Common.AddLocalPositionOffset(transform.position, transform.eulerAngles, m_posOffset.x, m_posOffset.y, m_posOffset.z);
            }

            if (m_traceScale)
            {
                if (m_traceScaleTarget == null)
                {
                    if (m_autoDestroyAtTargetDead) Destroy(gameObject);
                    return;
                }

                // Vector3.one means no scaling, so the target scale is copied directly. Otherwise,
                // for example, target (2,2,2) with offset (0.5,1,1) gives (1,2,2).
                if (m_scaleOffset != Vector3.one)
                {
                    transform.localScale = new Vector3(m_traceScaleTarget.localScale.x * m_scaleOffset.x,
                                                        m_traceScaleTarget.localScale.y * m_scaleOffset.y,
                                                        m_traceScaleTarget.localScale.z * m_scaleOffset.z);
                }
                else
                {
                    transform.localScale = m_traceScaleTarget.localScale;
                }
            }
        }

        /// <summary>
        /// 开始追踪
        /// </summary>
        public void StartTrace(Transform tracePositionTarget, Transform traceAngleTarget, Transform traceScaleTarget, Vector3 posOffset, Vector3 angleOffset, Vector3 scaleOffset, bool tracePosition, bool traceAngle, bool traceScale, bool autoDestroyAtTargetDead)
        {
            // Only flagged aspects read their target, so a target may be null when its flag is
            // false.
            m_tracePositionTarget = tracePositionTarget;
            m_traceAngleTarget = traceAngleTarget;
            m_traceScaleTarget = traceScaleTarget;
            m_posOffset = posOffset;
            m_angleOffset = angleOffset;
            m_scaleOffset = scaleOffset;
            m_tracePosition = tracePosition;
            m_traceAngle = traceAngle;
            m_traceScale = traceScale;
            m_autoDestroyAtTargetDead = autoDestroyAtTargetDead;
            // Tracing takes effect from the next LateUpdate.
            tracing = true;
        }

        /// <summary>
        /// 结束追踪
        /// </summary>
        public void ClearTrace()
        {
            // Unlike PauseTrace, this drops the whole setup, so StartTrace must be called again.
            m_tracePositionTarget = null;
            m_traceAngleTarget = null;
            m_traceScaleTarget = null;
            m_posOffset = Common.VECTOR3_ZERO;
            m_angleOffset = Common.VECTOR3_ZERO;
            m_scaleOffset = Common.VECTOR3_ZERO;
            m_tracePosition = false;
            m_traceAngle = false;
            m_traceScale = false;
            m_autoDestroyAtTargetDead = false;
            tracing = false;
        }

        /// <summary>
        /// 暂停追踪
        /// </summary>
        public void PauseTrace()
        {
            // Targets and offsets are kept, so ResumeTrace continues with the same setup.
            tracing = false;
        }

        /// <summary>
        /// 继续追踪
        /// </summary>
        public void ResumeTrace()
        {
            // If a target was destroyed meanwhile, the next LateUpdate applies the missing-target
            // handling.
            tracing = true;
        }
    }
}
