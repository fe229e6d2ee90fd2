/*
 * Keeps serialized copies of the ambient light colours and intensity, and each property setter
 * writes its value straight through to the matching RenderSetting member. Initialize reads the
 * current RenderSetting values back through those same setters, so the fields and RenderSetting
 * start out equal.
 */
using UnityEngine;

namespace Garveto
{
	[System.Serializable]
	public class RenderAmbientLightManager
	{
		[SerializeField]
		Color m_ambientLightColor;
		[SerializeField]
		Color m_ambientLightSky;
		[SerializeField]
		Color m_ambientLightEquator;
		[SerializeField]
		Color m_ambientLightGround;
		/// <summary>
		/// The Range attribute only limits the Inspector slider; the ambientLightIntensity setter
		/// passes any value through without clamping.
		/// </summary>
		[SerializeField, Range(0.0f, 8.0f)]
		float m_ambientLightIntensity;

		public Color ambientLightColor
		{
			get
			{
				return m_ambientLightColor;
			}

			set
			{
				m_ambientLightColor = value;
				RenderSetting.ambientLight = m_ambientLightColor;
			}
		}

		public Color ambientLightSky
		{
			get
			{
				return m_ambientLightSky;
			}

			set
			{
				m_ambientLightSky = value;
				RenderSetting.ambientSkyColor = m_ambientLightSky;
			}
		}

		public Color ambientLightEquator
		{
			get
			{
				return m_ambientLightEquator;
			}

			set
			{
				m_ambientLightEquator = value;
				RenderSetting.ambientEquatorColor = m_ambientLightEquator;
			}
		}

		public Color ambientLightGround
		{
			get
			{
				return m_ambientLightGround;
			}

			set
			{
				m_ambientLightGround = value;
				RenderSetting.ambientGroundColor = m_ambientLightGround;
			}
		}

		public float ambientLightIntensity
		{
			get
			{
				return m_ambientLightIntensity;
			}

			set
			{
				m_ambientLightIntensity = value;
				RenderSetting.ambientIntensity = ambientLightIntensity;
			}
		}

		public void Initialize()
		{
			// Each assignment goes through its setter, so every value is copied into the field and
			// then written back to RenderSetting unchanged.
			ambientLightColor = RenderSetting.ambientLight;
			ambientLightSky = RenderSetting.ambientSkyColor;
			ambientLightEquator = RenderSetting.ambientEquatorColor;
			ambientLightGround = RenderSetting.ambientGroundColor;
			ambientLightIntensity = RenderSetting.ambientIntensity;
		}

		public void SetDefault()
		{ }
	}
}
