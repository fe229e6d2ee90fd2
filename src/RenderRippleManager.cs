/*
 * Keeps the registered ripple surfaces and builds two helper objects for each one it adds. One is
 * a sub camera, registered with the ripple camera of RenderManager.CameraManager and given a depth
 * offset equal to the surface's index. The other is a point object that is parented to the surface
 * and draws its footprints. Removing a surface unregisters and destroys both helpers before the
 * surface leaves the list. Footprints reach the surfaces only through RayFootPrint, and only
 * between StartRippleWrite and EndRippleWrite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// Holds every registered ripple surface; a surface's rippleIndex is the lowest index not held
	/// by another registered surface when it was added.
	/// </summary>
	[Serializable]
	public class RenderRippleManager
	{
		/// <summary>
		/// Write gate: StartRippleWrite sets it and EndRippleWrite clears it, and RayFootPrint does
		/// nothing while it is false.
		/// </summary>
		private bool m_isRippleWrite;

		private List<RenderRipple> m_rippleList = new List<RenderRipple>();

		public List<RenderRipple> rippleList
		{
			get
			{
				return m_rippleList;
			}
		}

		public bool isRippleWrite
		{
			get
			{
				return m_isRippleWrite;
			}
		}

		public void Initialize()
		{
		}

		public void SetDefault()
		{
		}

		/// <summary>
		/// Counts up from 0 until no non-null surface holds the value, so held indexes 0 and 2
		/// yield 1; an empty list yields 0.
		/// </summary>
		private int GetFreeRippleIndex()
		{
			int index = 0;
			while (m_rippleList.Exists(r => r != null && r.rippleIndex == index))
			{
				index++;
			}
			return index;
		}

		public void AddRippleObject(RenderRipple rippleObject)
		{
			// Adding a surface that is already registered does nothing, so a surface never gets a
			// second camera or point object.
			if (m_rippleList != null && !m_rippleList.Contains(rippleObject))
			{
				// The lowest unused index is taken before Add, so the first surface gets 0, the
				// second 1, and so on.
				rippleObject.rippleIndex = GetFreeRippleIndex();
				m_rippleList.Add(rippleObject);
				RenderCameraRippleSub renderCameraRippleSub = null;
				GameObject cameraObject = new GameObject("RenderCameraRippleSub" + rippleObject.rippleIndex);
				if (cameraObject != null && (renderCameraRippleSub = cameraObject.AddComponent<RenderCameraRippleSub>()) != null)
				{
					renderCameraRippleSub.textureSize = rippleObject.m_textureSize;
					// Indexes of registered surfaces are distinct, so each sub camera gets its own
					// depth offset.
					renderCameraRippleSub.cameraDepthOffset = rippleObject.rippleIndex;
					rippleObject.m_cameraRippleSubObject = renderCameraRippleSub;
				}
				// If the camera manager or its ripple camera is missing, the sub camera still
				// exists but is not registered anywhere.
				if (renderCameraRippleSub != null)
				{
					RenderCameraManager cameraManager = RenderManager.CameraManager;
					if (cameraManager != null)
					{
						RenderCameraRipple ripple = cameraManager.ripple;
						if (ripple != null)
						{
							ripple.AddCamera(renderCameraRippleSub);
						}
					}
				}
				// Parenting to the surface's transform makes the point object follow the surface
				// and be destroyed along with it; meshNum gives the point object its mesh count
				// before its Start runs.
				GameObject pointObject = new GameObject("RippleObject" + rippleObject.rippleIndex);
				if (pointObject != null)
				{
					pointObject.transform.parent = rippleObject.transform;
					RenderRipplePointObject renderRipplePointObject = pointObject.AddComponent<RenderRipplePointObject>();
					if (renderRipplePointObject != null)
					{
						renderRipplePointObject.meshNum = rippleObject.rippleCount;
						renderRipplePointObject.rippleIndex = rippleObject.rippleIndex;
						rippleObject.m_ripplePointObject = renderRipplePointObject;
					}
				}
			}
		}

		/// <summary>
		/// A surface that is not in the list still has its helpers destroyed, and the final Remove
		/// simply returns false.
		/// </summary>
		public void RemoveRippleObject(RenderRipple rippleObject)
		{
			if (m_rippleList != null)
			{
				RenderRipplePointObject ripplePointObject = rippleObject.m_ripplePointObject;
				if (ripplePointObject != null)
				{
					UnityEngine.Object.Destroy(ripplePointObject.gameObject);
					rippleObject.m_ripplePointObject = null;
				}
				RenderCameraRippleSub cameraRippleSubObject = rippleObject.m_cameraRippleSubObject;
				if (cameraRippleSubObject != null)
				{
					RenderCameraManager cameraManager = RenderManager.CameraManager;
					if (cameraManager != null)
					{
						RenderCameraRipple ripple = cameraManager.ripple;
						if (ripple != null)
						{
							// Unregistered before the Destroy call, so the ripple camera never
							// keeps a reference to a destroyed component.
							ripple.RemoveCamera(cameraRippleSubObject);
						}
					}
					UnityEngine.Object.Destroy(cameraRippleSubObject.gameObject);
				}
				// The remaining surfaces keep their rippleIndex, so indexes can stop matching list
				// positions after a removal; lookups go by the index.
				m_rippleList.Remove(rippleObject);
			}
		}

		public void StartRippleWrite()
		{
			m_isRippleWrite = true;
		}

		public void EndRippleWrite()
		{
			m_isRippleWrite = false;
		}

		public void RayFootPrint(Vector3 footPos, Vector3 footDir, float channelB = 1f)
		{
			if (m_isRippleWrite && m_rippleList != null)
			{
				// A 0.1-unit box centred on the foot is tested with
				// RenderCameraUtility.TestPlanesAABB before any surface is asked.
				Bounds bounds = default(Bounds);
				bounds.center = footPos;
				bounds.size = new Vector3(0.1f, 0.1f, 0.1f);
				if (RenderCameraUtility.TestPlanesAABB(bounds))
				{
					// Surfaces are tried in list order, and the first one that reports a hit ends
					// the loop, so one footprint lands on at most one surface.
					for (int i = 0; i < m_rippleList.Count; i++)
					{
						if (m_rippleList[i].RayFootPrint(footPos, footDir, channelB))
						{
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null when the camera manager or its ripple camera is missing. If no surface
		/// holds the index, FindIndex gives -1, and that value is passed on as it is.
		/// </summary>
		public RenderCameraRippleSub GetCameraRippleSub(int index)
		{
			RenderCameraManager cameraManager = RenderManager.CameraManager;
			if (cameraManager != null)
			{
				RenderCameraRipple ripple = cameraManager.ripple;
				if (ripple != null)
				{
					// Sub cameras are listed in the order of their surfaces, so the camera is found
					// at the list position of the surface that holds the index.
					RenderCameraRippleSub cameraRippleSub = ripple.GetCameraRippleSub(m_rippleList.FindIndex(r => r != null && r.rippleIndex == index));
					return cameraRippleSub;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns null for a null or empty list, or when no non-null surface holds the index.
		/// </summary>
		public RenderRipple GetRipple(int index)
		{
			if (!m_rippleList.IsNullOrEmpty())
			{
				return m_rippleList.Find(r => r != null && r.rippleIndex == index);
			}
			return null;
		}
	}
}
