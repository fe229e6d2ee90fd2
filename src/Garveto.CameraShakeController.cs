/*
 * Produces a random camera offset in shakePosition every frame for callers to read. The sign of
 * m_shakeTime selects the mode. A positive value is a timed shake counting down with fading
 * intensity, a negative value shakes at the start intensity until Stop is called, and zero is
 * idle. Stop clears the offset and invokes the stored callback, and a timed shake calls Stop
 * itself when its time runs out.
 */
using UnityEngine;

namespace Garveto
{
	public class CameraShakeController : PauseMonoBehaviour
	{
		private float m_shakeIntensityStart;
		private float m_shakeIntensityEnd;
		private float m_shakeTimeStart;
		private float m_shakeTime;
		private bool m_useUnscaledDeltaTime;
		private System.Action m_stopCallback;

		public Vector3 shakePosition { get; private set; }
		public bool isShake { get { return m_shakeTime > 0f ? true : false; } }
		public bool isShakeKeep { get { return m_shakeTime < 0f ? true : false; } }

		public void Play(float shakeIntensityStart, float shakeIntensityEnd, float shakeTime, bool useUnscaledDeltaTime, System.Action stopCallback = null)
		{
			// A zero duration is ignored and leaves any current shake running.
			if (shakeTime == 0f) return;

			m_shakeIntensityStart = shakeIntensityStart;
			m_shakeIntensityEnd = shakeIntensityEnd;
			// The original duration is kept as the denominator for the fade ratio.
			m_shakeTimeStart = shakeTime;
			m_shakeTime = shakeTime;
			m_useUnscaledDeltaTime = useUnscaledDeltaTime;

			// Replaces the previous callback without invoking it.
			m_stopCallback = stopCallback;
		}

		public void Stop()
		{
			m_shakeTime = 0f;
			shakePosition = Common.VECTOR3_ZERO;
			m_stopCallback.Call();
		}

		private void Update()
		{
			if (m_shakeTime > 0f)
			{
				if (m_useUnscaledDeltaTime) m_shakeTime -= SingletonMonoBehaviour<GameManager>.instance.unscaledDeltaTime;
				else m_shakeTime -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;

				if (m_shakeTime <= 0f)
				{
					// Once the countdown crosses zero, the shake stops and the offset resets
					// instead of producing one more offset.
					Stop();
					return;
				}
				// Intensity fades from start to end as time runs out. With start 1, end 0 and a 2
				// s shake, 1.5 s remaining gives a ratio of 0.75 and a radius of 0.75.
				shakePosition = Random.insideUnitSphere * Mathf.Lerp(m_shakeIntensityEnd, m_shakeIntensityStart, m_shakeTime / m_shakeTimeStart);
			}
			else if (m_shakeTime < 0f)
			{
				// A negative time never counts down, so this shake lasts until Stop.
				shakePosition = Random.insideUnitSphere * m_shakeIntensityStart;
			}
		}
	}
}
