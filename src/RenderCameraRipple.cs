/*
 * Holds a parent camera for ripple sub cameras that itself renders nothing, and keeps a list of
 * those sub cameras that callers fill and empty through AddCamera and RemoveCamera and read by
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Garveto
{
    /// <summary>
    /// 波紋用カメラ.
    /// </summary>
    public class RenderCameraRipple : RenderCameraBase
    {
        /// <summary>
        /// 波紋用カメラ(サブ)リスト.
        /// </summary>
        private List<RenderCameraRippleSub> m_cameraSubList = new List<RenderCameraRippleSub>();

        public RenderCameraRippleSub GetCameraRippleSub(int index)
        {
            // Returns null for an empty list or an out-of-range index.
            if (!this.m_cameraSubList.IsNullOrEmpty() && 0 <= index && index < this.m_cameraSubList.Count)
            {
                return this.m_cameraSubList[index];
            }

            return null;
        }


        /// <summary>
        /// Awake時のコールバック
        /// </summary>
        void Awake()
        {
            this.m_camera = this.GetComponent<Camera>();
            if (this.m_camera == null)
            {
                GameObject.Destroy(this);
                return;
            }

            // Culling mask 0, no clearing and a disabled camera mean this camera never draws
            // anything itself.
            this.m_camera.depth = -50.0f;
            this.m_camera.cullingMask = 0;
            this.m_camera.backgroundColor = Color.clear;
            this.m_camera.clearFlags = CameraClearFlags.Nothing;
            this.m_camera.enabled = false;
        }

        /// <summary>
        /// 波紋用カメラ(サブ)を追加.
        /// </summary>
        public void AddCamera(RenderCameraRippleSub subCamera)
        {
            if (this.m_cameraSubList != null)
            {
                // Sub cameras are reparented under this object before being listed.
                subCamera.transform.parent = this.transform;
                this.m_cameraSubList.SafeAdd(subCamera, 64);
            }
        }

        /// <summary>
        /// 波紋用カメラ(サブ)を削除.
        /// </summary>
        public void RemoveCamera(RenderCameraRippleSub subCamera)
        {
            if (this.m_cameraSubList != null)
            {
                // Removal leaves the sub camera's parent unchanged.
                this.m_cameraSubList.Remove(subCamera);
            }
        }

        void Update()
        {
        }
    }
}
