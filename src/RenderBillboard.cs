/*
 * Turns a chosen set of transforms to face the main camera in LateUpdate. InheritMode picks the
 * set, which UpdateTransforms builds in Start and refreshes before each turn. Mode picks either
 * full facing or facing that turns only about the vertical axis. Nothing happens until Start has
 * built the set, or while the camera manager or main camera is missing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    public class RenderBillboard : BaseMonoBehaviour
    {
        public enum InheritMode
        {
            Self,
            ChildrenOnly,
            ChildrenAll,
        }

        public enum Mode
        {
            None,
            Full,
            AxisY,
        }

        private Transform[] m_transforms;
        public InheritMode m_inheritMode;
        /// <summary>
        /// Cast from -1 so that it matches no mode, which forces the first UpdateTransforms call to
        /// build the set.
        /// </summary>
        private InheritMode m_inheritModePrev = (InheritMode)(-1);
        public Mode m_mode;

        private void UpdateTransforms()
        {
            switch (m_inheritMode)
            {
                case InheritMode.Self:
                    // Self and unknown modes rebuild only when the mode has changed. The two
                    // children modes rebuild on every call, so added or removed children are
                    // picked up each frame.
                    if (m_inheritModePrev != m_inheritMode)
                    {
                        m_transforms = new Transform[1] { transform };
                    }
                    break;
                case InheritMode.ChildrenOnly:
                    {
                        List<Transform> list = new List<Transform>();
                        // GetComponentsInChildren returns this object's own transform and inactive
                        // descendants; this loop drops the own transform, while ChildrenAll keeps
                        // it.
                        Transform[] parents = GetComponentsInChildren<Transform>(true);
                        for (int i = 0; i < parents.Length; ++i)
                        {
                            if (parents[i] == this.transform)
                            {
                                continue;
                            }
                            list.Add(parents[i]);
                        }
                        m_transforms = list.ToArray();
                    }
                    break;
                case InheritMode.ChildrenAll:
                    m_transforms = GetComponentsInChildren<Transform>(true);
                    break;
                default:
                    if (m_inheritModePrev != m_inheritMode)
                    {
                        m_transforms = new Transform[0];
                    }
                    break;
            }
            m_inheritModePrev = m_inheritMode;
        }

        private void Start()
        {
            UpdateTransforms();
        }
        
        private void LateUpdate()
        {
            RenderCameraManager renderCameraManager = RenderManager.CameraManager;
            if (renderCameraManager == null)
            {
                return;
            }
            Camera camera = RenderCameraUtility.mainCamera;
            if (camera == null
            || m_transforms == null)
            {
                return;
            }
            UpdateTransforms();
            switch (m_mode)
            {
                case Mode.Full:
                    for (int i = 0; i < m_transforms.Length; ++i)
                    {
                        // Points each transform's forward axis at the camera, using the camera's
                        // up vector.
                        m_transforms[i].LookAt(camera.transform, camera.transform.up);
                    }
                    break;
                case Mode.AxisY:
                    for (int i = 0; i < m_transforms.Length; ++i)
                    {
                        // The target takes the camera's x and z but the transform's own height, so
                        // the forward axis stays level and only the yaw follows the camera.
                        Vector3 front = new Vector3(camera.transform.position.x, m_transforms[i].position.y, camera.transform.position.z);
                        Vector3 up = m_transforms[i].TransformVector(Vector3.up);
                        m_transforms[i].LookAt(front, up);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
