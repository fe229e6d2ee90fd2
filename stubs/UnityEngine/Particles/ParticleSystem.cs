// Stand-in for the Unity engine's ParticleSystem and its modules: settings, play state and time
// kept; no particle is simulated, so a system that does not loop ends with its duration.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		int m_maxParticles = 1000;
		[SerializeField]
		bool m_loop = true;
		bool m_playOnAwake = true;
		MinMaxCurve m_startSize = 1f;
		MinMaxCurve m_startSpeed = 5f;
		float m_simulationSpeed = 1f;
		MinMaxCurve m_rateOverTime = 10f;
		float m_duration = 5f;
		bool m_playing;
		float m_playTime;

		public bool isPaused { get; private set; }
		public float time { get; set; }

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }

		public void Play(bool withChildren = true)
		{
			m_playing = true;
			isPaused = false;
			m_playTime = Time.time;
		}

		public void Stop(bool withChildren = true)
		{
			m_playing = false;
			isPaused = false;
		}

		public void Pause(bool withChildren = true)
		{
			isPaused = true;
		}

		public void Simulate(float t)
		{
			time = t;
		}

		// With no particles, a system lives while it plays: one that loops until it stops, another
		// for its duration.
		public bool IsAlive()
		{
			return m_playing && (m_loop || Time.time - m_playTime < m_duration);
		}

		public struct MainModule
		{
			readonly ParticleSystem m_system;

			internal MainModule(ParticleSystem system)
			{
				m_system = system;
			}

			public int maxParticles
			{
				get { return m_system.m_maxParticles; }
				set { m_system.m_maxParticles = value; }
			}

			public bool loop
			{
				get { return m_system.m_loop; }
				set { m_system.m_loop = value; }
			}

			public bool playOnAwake
			{
				get { return m_system.m_playOnAwake; }
				set { m_system.m_playOnAwake = value; }
			}

			public MinMaxCurve startSize
			{
				get { return m_system.m_startSize; }
				set { m_system.m_startSize = value; }
			}

			public MinMaxCurve startSpeed
			{
				get { return m_system.m_startSpeed; }
				set { m_system.m_startSpeed = value; }
			}

			public float simulationSpeed
			{
				get { return m_system.m_simulationSpeed; }
				set { m_system.m_simulationSpeed = value; }
			}
		}

		public struct EmissionModule
		{
			readonly ParticleSystem m_system;

			internal EmissionModule(ParticleSystem system)
			{
				m_system = system;
			}

			public MinMaxCurve rateOverTime
			{
				get { return m_system.m_rateOverTime; }
				set { m_system.m_rateOverTime = value; }
			}
		}

		public struct MinMaxCurve
		{
			public float constant { get; set; }

			// The upper constant, which is the constant of a constant curve.
			public float constantMax
			{
				get { return constant; }
				set { constant = value; }
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve { constant = constant };
			}
		}
	}
}
