/*
 * Owns the rain settings and two child rain objects that take turns drawing. Start creates both
 * children, passes them the initial settings and shows only the first. LateUpdate sends color
 * (alpha scaled by alphaRate), speed and density (scaled by densityRate) to the children. When the
 * shown child reports isEnd, drawing switches to the other child. It also finds a scene object
 * named "refrain" and scales the max particle count of every particle system under it by
 * densityRate. Setters clamp density to 0..100 and the rates to their ranges.
 */
using UnityEngine;

namespace Garveto
{
	//============================================================
	/** 雨 */

	public class RenderMapRain : BaseMonoBehaviour
	{
		private GameObject[]							m_rainObjects;
		private GameObject								m_refrainObject;
		private RenderRefrainParticle[]					m_refrainParticles;
		private int										m_enableIndex;
		
		private Color									m_color;
		private int										m_pointNum;
		private float									m_range;
		private float									m_rainDropSpeed;
		private float									m_density;
		private float									m_densityRate;

		private float									m_alphaRate = 1.0f;
		private float									m_rainDropSpeedRate = 1.0f;

		private Vector3									m_euler = Vector3.zero;

		public Color		color
		{
			get{ return m_color; }
			set { m_color = value; }
		}
		
		public int		pointNum
		{
			get{ return m_pointNum; }
			set { m_pointNum = value; }
		}
		
		public float		range
		{
			get{ return m_range;  }
			set { m_range = value; }
		}
		
		public float		rainDropSpeed
		{
			get{ return m_rainDropSpeed;  }
			set { m_rainDropSpeed = value; }
		}

		
		public float		density
		{
			get { return m_density; }
			// Clamps to 0..100, so setting 150 stores 100.
			set { m_density = value; m_density = Common.Clamp(m_density, 0, 100);
			}
		}

		public float		alphaRate
		{
			get { return m_alphaRate; }
			set { m_alphaRate = value; m_alphaRate = Common.Clamp(m_alphaRate, 0, 1.0f); }
		}

		public float		rainDropSpeedRate
		{
			get { return m_rainDropSpeedRate; }
			// The speed rate never drops below half speed: 0.2 is stored as 0.5.
			set { m_rainDropSpeedRate = value; m_rainDropSpeedRate = Common.Clamp(m_rainDropSpeedRate, 0.5f, 1.0f ); }
		}

		public float		densityRate
		{
			get { return m_densityRate; }
			set { m_densityRate = value; m_densityRate = Common.Clamp(m_densityRate, 0, 1.0f);
				// Rescales the petal particles at once; before Start has filled the array, this
				// does nothing, and Start applies the current rate itself.
				UpdateParticleRate();
			}
		}

		public Vector3		euler
		{
			get { return m_euler; }
			set { m_euler = value; }
		}

		private void	UpdateParticleRate()
		{
			if( m_refrainParticles != null )
			{
				for (int i = 0; i < m_refrainParticles.Length; i++)
				{
					// MainModule is a struct, but Unity writes its property setters through to the
					// particle system, so assigning maxParticles on the copy takes effect.
					ParticleSystem.MainModule	main = m_refrainParticles[i].m_paticle.main;

					// Scales from the original count, and the cast truncates: 500 at rate 0.3
					// gives 150, and 1 at rate 0.5 gives 0, which deactivates the system.
					int		maxParticleNum = (int)(m_refrainParticles[i].m_maxParticleNum * m_densityRate);
					main.maxParticles = maxParticleNum;

					m_refrainParticles[i].m_paticle.gameObject.SetActive(maxParticleNum > 0);
				}
			}
		}
		
		private void	Start()
		{
			m_enableIndex = 0;

			// Two children alternate: one is drawn while the other waits.
			m_rainObjects = new GameObject[ 2 ];
			if( m_rainObjects != null )
			{
				for (int i = 0; i < m_rainObjects.Length; i++)
				{
					m_rainObjects[i] = new GameObject("RenderMapRainObject" + i);
					if(m_rainObjects[i] != null )
					{
						m_rainObjects[i].transform.parent = this.gameObject.transform;
						RenderMapRainObject	rainObject = m_rainObjects[i].AddComponent<RenderMapRainObject>();

						if( rainObject != null )
						{
							// pointNum and range are passed only here; the child reads them in its
							// own Start, so later changes to them here do not reach the children.
							rainObject.color = m_color;
							rainObject.pointNum = m_pointNum;
							rainObject.range = m_range;
							rainObject.rainDropSpeed = m_rainDropSpeed;
							rainObject.density = m_density;
							rainObject.euler = m_euler;
						}
					}
				}

				// With m_enableIndex at 0, child 0 is shown and child 1 is hidden.
				ChangeRainObject();
			}

			// 花びら
			m_refrainObject = GameObject.Find("refrain");
			if( m_refrainObject != null )
			{
				ParticleSystem[]	particleSytems = m_refrainObject.GetComponentsInChildren<ParticleSystem>();
				if( particleSytems != null )
				{
					m_refrainParticles = new RenderRefrainParticle[ particleSytems.Length ];
					if( m_refrainParticles != null )
					{
						for( int i = 0; i < particleSytems.Length; i++)
						{
							// The original maxParticles is kept, so every later densityRate is
							// applied to it and not to an already scaled value.
							m_refrainParticles[i].m_paticle = particleSytems[i];
							ParticleSystem.MainModule	main = particleSytems[i].main;
							m_refrainParticles[i].m_maxParticleNum = main.maxParticles;
						}
					}
				}
			}
			
			UpdateParticleRate();
		}

		private void	LateUpdate()
		{
			if( m_rainObjects == null ){ return; }

			bool	isChange = false;
			for( int i = 0; i < m_rainObjects.Length; i++ )
			{
				// isDisp only switches renderers, so both children stay active and both receive
				// the parameters. The loop stops at the first child reporting isEnd and advances
				// the shown index.
				if( m_rainObjects[i].activeSelf )
				{
					RenderMapRainObject	rainObject = m_rainObjects[i].GetComponent<RenderMapRainObject>();
					if( rainObject != null )
					{
						Color	color = m_color;
						// Alpha 0.8 with alphaRate 0.5 gives 0.4; RGB is unchanged.
						color.a *= m_alphaRate;
						rainObject.color = color;


						rainObject.rainDropSpeed = m_rainDropSpeed;
						rainObject.rainDropSpeedRate = m_rainDropSpeedRate;
							// Density 80 with densityRate 0.5 sends 40; the child hides its
							// renderer when this reaches 0.
							rainObject.density = m_density*m_densityRate;
						rainObject.euler = m_euler;

						if( rainObject.isEnd )
						{
							isChange = true;
							// Wraps around the array, so with two children the index goes 0, 1, 0.
							m_enableIndex = ( m_enableIndex + 1 ) % m_rainObjects.Length;
							break;
						}
					}
				}
			}

			if( isChange )
			{
				ChangeRainObject();
			}
		}

		private void	ChangeRainObject()
		{
			for( int i = 0; i < m_rainObjects.Length; i++ )
			{
				RenderMapRainObject	rainObject = m_rainObjects[i].GetComponent<RenderMapRainObject>();
				if( rainObject != null )
				{
					// Exactly the child at m_enableIndex is shown.
					rainObject.isDisp = ( m_enableIndex == i );
				}
			}
		}

	}
}
