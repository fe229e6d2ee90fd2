// Stand-in for the Unity engine's audio output: AudioSource, AudioClip and AudioListener keep what
// is playing; no sound is made.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool m_playing;
		bool m_paused;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;
		public float spatialBlend { get; set; }
		public float time { get; set; }

		public bool isPlaying
		{
			get { return m_playing && !m_paused; }
		}

		public void Play()
		{
			m_playing = true;
			m_paused = false;
		}

		public void Stop()
		{
			m_playing = false;
			m_paused = false;
			time = 0f;
		}

		public void Pause()
		{
			m_paused = true;
		}

		public void UnPause()
		{
			m_paused = false;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour
	{
	}
}
