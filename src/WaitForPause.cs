/*
 * Coroutine yield that keeps waiting while PauseManager.IsOtherPause, given the ignored pause
 * flags, returns true.
 */
using UnityEngine;

namespace Garveto  
{
	public class WaitForPause : CustomYieldInstruction
	{
		private PauseFlag m_ignorePauseFlag;
		public WaitForPause(PauseFlag ignorePauseFlag = PauseFlag.None)
		{
			m_ignorePauseFlag = ignorePauseFlag;
		}
		public override bool keepWaiting
		{
			get { return SingletonMonoBehaviour<PauseManager>.instance.IsOtherPause(m_ignorePauseFlag); }
		}
	}
}
