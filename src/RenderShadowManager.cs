/*
 * Keeps a list of RenderShadowCaster objects. Each LateUpdate, unless the global parameter turns
 * shadow culling off, it tests every caster's bounds against the camera and passes the result to
 * the caster's SetShaderKeyword. AddShadowCaster creates the list on demand and ignores
 * duplicates, and InitializeShadowCaster runs OnSetModel for the casters that do not set
 * themselves up.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Garveto
{
	public class RenderShadowManager
	{
		List<RenderShadowCaster> m_shadowCasters;

		public List<RenderShadowCaster> shadowCasters
		{
			get
			{
				return m_shadowCasters;
			}
		}

		public void Initialize()
		{
			// This replaces the list, so any casters added before this call are dropped.
			m_shadowCasters = new List<RenderShadowCaster>();
		}

		public void SetDefault()
		{ }

		public void Update()
		{ }

		public void LateUpdate()
		{
			if (m_shadowCasters.IsNullOrEmpty<RenderShadowCaster>()) return;

			bool isShadowCulling = true;
			RenderGlobalParameter gp = RenderManager.GlobalParameter;
			if (gp != null && gp.m_parameter != null)
			{
				if (gp.m_parameter.m_shadowCulling == RenderGlobalParameterObject.ShadowCulling.Off)
				{
					isShadowCulling = false;
				}
			}

			if (isShadowCulling)
			{
				// NameToLayer returns -1 when no such layer exists, and then no object matches.
				// Casters on this layer keep whatever keyword state they already had.
				int castLayer = LayerMask.NameToLayer("ShadowObject");
				for (int i = 0; i < m_shadowCasters.Count; i++)
				{
					GameObject castObj = m_shadowCasters[i].gameObject;

					if (castObj.layer == castLayer) continue;

					Bounds castbounds = m_shadowCasters[i].casterBounds;
					// The stored bounds keep their size but are recentred on the current position,
					// so a moving caster is tested where it is now.
					castbounds.center = castObj.transform.position;
					bool isCulling = RenderCameraUtility.TestPlanesAABB(castbounds);

					m_shadowCasters[i].SetShaderKeyword(isCulling);
				}
			}
		}

		public void AddShadowCaster(RenderShadowCaster caster)
		{
			if (m_shadowCasters == null)
			{
				m_shadowCasters = new List<RenderShadowCaster>();
				if (m_shadowCasters == null)
				{
					return;
				}
			}
			if (!m_shadowCasters.Contains(caster))
			{
				m_shadowCasters.Add(caster);
			}
		}

		public void InitializeShadowCaster()
		{
			if (m_shadowCasters != null)
			{
				for (int i = 0; i < m_shadowCasters.Count; i++)
				{
					// Casters that set isSelfInitialize are left to call OnSetModel themselves.
					if (!m_shadowCasters[i].isSelfInitialize)
					{
						m_shadowCasters[i].OnSetModel();
					}
				}
			}
		}

		public void RemoveShadowCaster(RenderShadowCaster caster)
		{
			if (m_shadowCasters == null)
			{
				return;
			}
			m_shadowCasters.Remove(caster);
		}
	}
}
