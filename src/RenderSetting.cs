/*
 * Static pass-through to UnityEngine.RenderSettings for ambient lighting, fog, flare, halo and
 * skybox. Every getter reads the live value and every setter writes it at once, with nothing
 * cached, so results follow whichever scene's settings Unity currently holds.
 */
using UnityEngine;

namespace Garveto
{
	public class RenderSetting
	{
		public static Color ambientLight
		{
			get
			{
				return RenderSettings.ambientLight;
			}
			set
			{
				RenderSettings.ambientLight = value;
			}
		}

		/// <summary>
		/// Sky, equator and ground colours are the three ambient colours Unity uses for gradient
		/// ambient lighting.
		/// </summary>
		public static Color ambientSkyColor
		{
			get
			{
				return RenderSettings.ambientSkyColor;
			}
			set
			{
				RenderSettings.ambientSkyColor = value;
			}
		}

		public static Color ambientEquatorColor
		{
			get
			{
				return RenderSettings.ambientEquatorColor;
			}
			set
			{
				RenderSettings.ambientEquatorColor = value;
			}
		}

		public static Color ambientGroundColor
		{
			get
			{
				return RenderSettings.ambientGroundColor;
			}
			set
			{
				RenderSettings.ambientGroundColor = value;
			}
		}

		/// <summary>
		/// Scales the ambient contribution Unity applies to lighting.
		/// </summary>
		public static float ambientIntensity
		{
			get
			{
				return RenderSettings.ambientIntensity;
			}
			set
			{
				RenderSettings.ambientIntensity = value;
			}
		}

		/// <summary>
		/// Turns fog on or off; the mode, colour, density and distances below only take effect
		/// while it is on.
		/// </summary>
		public static bool fog
		{
			get
			{
				return RenderSettings.fog;
			}
			set
			{
				RenderSettings.fog = value;
			}
		}

		public static FogMode fogMode
		{
			get
			{
				return RenderSettings.fogMode;
			}
			set
			{
				RenderSettings.fogMode = value;
			}
		}

		public static Color fogColor
		{
			get
			{
				return RenderSettings.fogColor;
			}
			set
			{
				RenderSettings.fogColor = value;
			}
		}

		/// <summary>
		/// Density is used by the exponential fog modes.
		/// </summary>
		public static float fogDensity
		{
			get
			{
				return RenderSettings.fogDensity;
			}
			set
			{
				RenderSettings.fogDensity = value;
			}
		}

		/// <summary>
		/// Start and end distances are used by linear fog.
		/// </summary>
		public static float fogStartDistance
		{
			get
			{
				return RenderSettings.fogStartDistance;
			}
			set
			{
				RenderSettings.fogStartDistance = value;
			}
		}

		public static float fogEndDistance
		{
			get
			{
				return RenderSettings.fogEndDistance;
			}
			set
			{
				RenderSettings.fogEndDistance = value;
			}
		}

		public static float flareFadeSpeed
		{
			get
			{
				return RenderSettings.flareFadeSpeed;
			}
			set
			{
				RenderSettings.flareFadeSpeed = value;
			}
		}

		public static float flareStrength
		{
			get
			{
				return RenderSettings.flareStrength;
			}
			set
			{
				RenderSettings.flareStrength = value;
			}
		}

		public static float haloStrength
		{
			get
			{
				return RenderSettings.haloStrength;
			}
			set
			{
				RenderSettings.haloStrength = value;
			}
		}

		/// <summary>
		/// Assigning a material replaces the skybox for the current scene's render settings.
		/// </summary>
		public static Material skybox
		{
			get
			{
				return RenderSettings.skybox;
			}
			set
			{
				RenderSettings.skybox = value;
			}
		}
	}
}
