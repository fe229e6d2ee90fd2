/*
 * Caches, on Awake, the number of direct children and the first RenderGlobalParameter,
 * RenderCameraLockParameter and RenderShadowControlParameter found on this object or below it.
 * These are exposed as read-only properties, and any that are not found stay null.
 */
using System;
using UnityEngine;

namespace Garveto
{
	public class RenderRootObject : BaseMonoBehaviour
	{
		[NonSerialized]
		private RenderGlobalParameter m_globalParameter;

		[NonSerialized]
		private RenderCameraLockParameter m_cameraLockParameter;

		[NonSerialized]
		private RenderShadowControlParameter m_shadowControlParameter;

		[SerializeField]
		public int m_renderObjectCount;

		public RenderGlobalParameter globalParameter
		{
			get
			{
				return m_globalParameter;
			}
		}

		public RenderCameraLockParameter cameraLockParameter
		{
			get
			{
				return m_cameraLockParameter;
			}
		}

		public RenderShadowControlParameter shadowControlParameter
		{
			get
			{
				return m_shadowControlParameter;
			}
		}

		private void Awake()
		{
			// childCount counts direct children only, not deeper descendants.
			m_renderObjectCount = base.gameObject.transform.childCount;
			// GetComponentInChildren searches this object itself as well as its descendants.
			RenderGlobalParameter componentInChildren = base.gameObject.GetComponentInChildren<RenderGlobalParameter>();
			if (componentInChildren != null)
			{
				m_globalParameter = componentInChildren;
			}
			RenderCameraLockParameter componentInChildren2 = base.gameObject.GetComponentInChildren<RenderCameraLockParameter>();
			if (componentInChildren2 != null)
			{
				m_cameraLockParameter = componentInChildren2;
			}
			RenderShadowControlParameter componentInChildren3 = base.gameObject.GetComponentInChildren<RenderShadowControlParameter>();
			if (componentInChildren3 != null)
			{
				m_shadowControlParameter = componentInChildren3;
			}
		}
	}
}
