/*
 * Plays the end credits and then returns to the Title scene. OnFadeIn loads the "Endroll" UI under
 * the back UI root and keeps both the created object and its Endroll component. MainLoop then
 * steps through states: start a 180-second scroll, wait until it stops playing, and change to
 * Title. OnFadeOut destroys the loaded object.
 */
using System.Collections;
using UnityEngine;

namespace Garveto
{
	public class EndingScene : BaseScene
	{
		private const int ENDROLL_TIME = 180;
		
		private int m_state;
		private GameObject m_endrollObj;
		private Endroll m_endroll;
		
		public override IEnumerator OnFadeIn()
		{
			this.m_state = 0;
			yield return this.StartCoroutine(UiManager.instance.LoadAndCreateUnderUiRootFromSceneCoroutine("Endroll", UiRootType.Back, delegate (GameObject scene)
			{
				this.m_endrollObj = scene;
			}));
			// This runs only after the load coroutine has finished, because the callback sets
			// m_endrollObj only then.
			this.m_endroll = this.m_endrollObj.GetComponent<Endroll>();
			yield break;
		}
		
		public override IEnumerator MainLoop()
		{
			for (;;)
			{
				// This is checked before the state switch, so the roll can be skipped at any
				// state.
				if (GameManager.instance.IsInputButton(KeyConfig.Circle))
				{
					SceneChangeManager.instance.ChangeScene("Title", SceneChangeManager.Scene.Title, SceneChangeManager.FadeType.Black, true);
					break;
				}
				if (GameManager.instance.IsChangeScene())
				{
					break;
				}
				switch (this.m_state)
				{
				case 0:
				{
					this.m_endroll.scrollTime = 180f;
					this.m_endroll.StartScroll();
					this.m_state++;
					break;
				}
				case 1:
				{
					// The state also advances if the component has been destroyed, not only when
					// scrolling ends.
					if (this.m_endroll == null || !this.m_endroll.isPlaying)
					{
						this.m_state++;
					}
					break;
				}
				case 2:
					SceneChangeManager.instance.ChangeScene("Title", SceneChangeManager.Scene.Title, SceneChangeManager.FadeType.Black, true);
					yield break;
				}
				yield return null;
			}
			yield break;
		}
		
		public override IEnumerator OnFadeOut(string nextSceneName, SceneChangeManager.Scene nextScene)
		{
			UnityEngine.Object.DestroyObject(this.m_endrollObj);
			yield break;
		}
	}
}
