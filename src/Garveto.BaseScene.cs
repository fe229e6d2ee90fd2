/*
 * Base scene whose fade-in, main-loop and fade-out coroutines end at once by default. The default
 * frame rate is 30 on mobile platforms and 60 elsewhere.
 */
using UnityEngine;

namespace Garveto
{
	public class BaseScene : BaseMonoBehaviour
	{
		public virtual System.Collections.IEnumerator OnFadeIn()
		{
			yield break;
		}

		public virtual System.Collections.IEnumerator MainLoop()
		{
			yield break;
		}

		public virtual System.Collections.IEnumerator OnFadeOut(string nextSceneName, SceneChangeManager.Scene nextScene)
		{
			yield break;
		}

		public virtual int GetDefaultFrameRate()
		{
			if (Common.IsMobilePlatform()) return 30;
			return 60;
		}
	}
}
