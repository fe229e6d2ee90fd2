/*
 * Coroutine yield that counts down a wait time, skipping frames where another pause is active.
 */
using UnityEngine;

namespace Garveto 
{
	public class WaitForSecondsWithPause : CustomYieldInstruction
	{
		private float m_waitTime;
		private PauseFlag m_ignorePauseFlag;
		public WaitForSecondsWithPause(float waitTime, PauseFlag ignorePauseFlag = PauseFlag.None)
		{
			m_waitTime = waitTime;
			m_ignorePauseFlag = ignorePauseFlag;
		}
		public override bool keepWaiting
		{
			get
			{
				// Example: wait 1.0 with deltaTime 0.4 ends on the third unpaused check (0.6, 0.2,
				// then -0.2).
				if (!SingletonMonoBehaviour<PauseManager>.instance.IsOtherPause(m_ignorePauseFlag)) { m_waitTime -= SingletonMonoBehaviour<GameManager>.instance.deltaTime; }
				return 0f < m_waitTime;
			}
		}
	}
}
