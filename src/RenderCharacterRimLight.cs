/*
 * Sends a rim light direction, colour and power to global render parameters every frame through
 * the render manager's parameter manager, and clears the rim colour when destroyed.
 * RenderRimLightParam holds the three values; Awake fills defaults when the serialized struct is
 * entirely zero.
 */
using System;
using UnityEngine;

namespace Garveto
{
	[Serializable]
	public struct RenderRimLightParam
	{
		public void Initialize()
		{
			this.m_direction = Vector3.zero;
			// Alpha 0 makes the colour contribute nothing, since Update multiplies the colour by
			// its own alpha.
			this.m_color = new Color(0.8f, 0.8f, 0.8f, 0f);
			this.m_power = 0f;
		}

		[SerializeField]
		public Vector3 m_direction;

		[SerializeField]
		public Color m_color;

		[SerializeField]
		public float m_power;
	}

	public class RenderCharacterRimLight : BaseMonoBehaviour
	{
		public RenderRimLightParam parameter
		{
			get
			{
				return this.m_rimLightParameter;
			}

			set
			{
				this.m_rimLightParameter = value;
			}
		}

		private void Awake()
		{
			// Only an all-zero struct is replaced, so a deliberately zeroed setting also receives
			// these defaults.
			if (this.m_rimLightParameter.Equals(default(RenderRimLightParam)))
			{
				this.m_rimLightParameter.Initialize();
			}
		}

		private void Update()
		{
			RenderParameterManager.ID id = RenderParameterManager.ID._gCharacterRimVector;
			RenderParameterManager.ID id2 = RenderParameterManager.ID._gCharacterRimColor;
			RenderParameterManager.ID id3 = RenderParameterManager.ID._gCharacterRimPower;
			RenderParameterManager parameterManager = RenderManager.ParameterManager;
			if (parameterManager != null)
			{
				Vector3 direction = this.m_rimLightParameter.m_direction;
				parameterManager.SetParameterVector3(id, direction.normalized);
				// Every channel, alpha included, is scaled by alpha: (1, 0.5, 0, 0.5) is sent as
				// (0.5, 0.25, 0, 0.25).
				parameterManager.SetParameterColor(id2, this.m_rimLightParameter.m_color * this.m_rimLightParameter.m_color.a);
				parameterManager.SetParameterFloat(id3, this.m_rimLightParameter.m_power);
			}
		}

		private void OnDestroy()
		{
			RenderParameterManager.ID id = RenderParameterManager.ID._gCharacterRimColor;
			RenderParameterManager parameterManager = RenderManager.ParameterManager;
			if (parameterManager != null)
			{
				// Only the colour is reset; direction and power keep their last values, but a
				// clear colour removes the rim contribution.
				parameterManager.SetParameterColor(id, Color.clear);
			}
		}

		[SerializeField]
		private RenderRimLightParam m_rimLightParameter = default(RenderRimLightParam);
	}
}
