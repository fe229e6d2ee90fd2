/*
 * Scans the open scene once to work out four things: whether any effect unit draws to the map
 * texture, whether height fog is active, the combined bounds of all renderers with a ground
 * material, and whether a distant view exists. Once the scan finishes, m_initFlag is set, which
 * turns later calls into no-ops until the flag is cleared.
 */
using UnityEngine;

namespace Garveto
{
	[ExecuteInEditMode]
	public class RenderSceneConfig : MonoBehaviour
	{
		public Bounds m_groundBounds;

		public bool m_initFlag;

		public bool m_useHeightFog;

		public bool m_useMapTextureEffect;

		public bool m_hasGround;

		public bool m_distanceView;

		public bool m_albedoOnlyCamera;

		public void UpdateSceneConfig()
		{
			if (m_initFlag)
			{
				return;
			}
			// Each flag is reset before its scan, so a rerun after clearing m_initFlag does not
			// keep stale results; m_distanceView is the exception, since it is only ever set to
			// true.
			m_useMapTextureEffect = false;
			Object[] effectUnits = Object.FindObjectsOfType(typeof(RenderEffectUnit));
			foreach (Object effectUnitObject in effectUnits)
			{
				RenderEffectUnit renderEffectUnit = (RenderEffectUnit)effectUnitObject;
				if (renderEffectUnit.m_drawLayer == RenderEffectUnit.DrawLayer.MapTexture)
				{
					m_useMapTextureEffect = true;
					break;
				}
			}
			m_useHeightFog = false;
			RenderGlobalParameter globalParameter = RenderManager.GlobalParameter;
			// Height fog counts as in use only when both its base rate and its colour alpha are
			// above zero.
			if (globalParameter != null && globalParameter.m_parameter.m_heightFogBaseRate > 0f && globalParameter.m_parameter.m_heightFogColor.a > 0f)
			{
				m_useHeightFog = true;
			}
			m_hasGround = false;
			m_groundBounds = new Bounds(Vector3.zero, Vector3.zero);
			Object[] renderers = Object.FindObjectsOfType(typeof(Renderer));
			foreach (Object rendererObject in renderers)
			{
				Renderer renderer = (Renderer)rendererObject;
				Material[] sharedMaterials = renderer.sharedMaterials;
				for (int j = 0; j < sharedMaterials.Length; j++)
				{
					Material material = sharedMaterials[j];
					if (RenderShaderDefine.IsEnabled(material, RenderShaderDefine.Category.Map, (ulong)RenderShaderDefine.Map.Ground))
					{
						// The first ground renderer seeds the bounds from its own min and max;
						// encapsulating into the zero-size bounds at the origin would drag the
						// origin into the result.
						if (!m_hasGround)
						{
							m_groundBounds = new Bounds(renderer.bounds.min, Vector3.zero);
							m_groundBounds.Encapsulate(renderer.bounds.max);
							m_hasGround = true;
						}
						else
						{
							// A renderer with the ground define on several material slots is
							// encapsulated more than once, which leaves the bounds unchanged.
							m_groundBounds.Encapsulate(renderer.bounds);
						}
					}
				}
			}
			RenderMapDistantView renderMapDistantView = Object.FindObjectOfType<RenderMapDistantView>();
			if (renderMapDistantView != null)
			{
				m_distanceView = true;
			}
			m_initFlag = true;
		}

		private void Awake()
		{
		}

		private void Update()
		{
		}
	}
}
