/*
 * Shows a shop window with the given shop ID, talk text and talker name, and ends once the shop
 * window has finished opening and then closed. Run calls EndCoroutine to set m_isEnd, so the state
 * returns true on the next frame. On exit the window is kept only when the talk option was chosen,
 * and the shop talk is then handed to EventManager.
 */
using System.Collections;
using UnityEngine;

namespace Garveto
{
	public class MainSceneStateShop : MainSceneState
	{
		private bool m_isEnd;

		private string m_shopId;

		private string m_talkText;

		private string m_talkerName;

		public MainSceneStateShop(string shopId, string talkText, string talkerName)
		{
			m_shopId = shopId;
			m_talkText = talkText;
			m_talkerName = talkerName;
		}

		public override void Initialize()
		{
			UiManager.instance.uiAnnounceWindow.Close();
			UiManager.instance.Notify(Notification.ShopStart);
			CoroutineManager.instance.StartCoroutine(InitializeCoroutine());
		}

		private IEnumerator InitializeCoroutine()
		{
			UiManager.instance.OpenShop(m_shopId, m_talkText, m_talkerName);
			yield return new WaitWhile(() => UiManager.instance.isOpeningShop == true);
		}

		public override bool Run()
		{
			if (m_isEnd)
			{
				return true;
			}
			if (GameManager.instance.IsGameOver())
			{
				GameStateManager.instance.Add(new MainSceneStateGameOver(enableRetry: true, pause: true));
				return false;
			}
			// Ends only when the shop has stopped opening, a window exists and it is no longer
			// showing.
			if (!UiManager.instance.isOpeningShop && UiManager.instance.uiShopWindow != null && !UiManager.instance.uiShopWindow.showing)
			{
				CoroutineManager.instance.StartCoroutine(EndCoroutine());
			}
			return false;
		}

		private IEnumerator EndCoroutine()
		{
			m_isEnd = true;
			yield break;
		}

		public override BaseState Uninitialize()
		{
			UiManager.instance.Notify(Notification.ShopEnd);
			// The talk choice is read before the window may be deleted, because deleting the
			// window would lose it.
			EventManager.instance.isShopSelectedTalk = UiManager.instance.uiShopWindow.isSelectedTalk;
			if (!UiManager.instance.uiShopWindow.isSelectedTalk)
			{
				UiManager.instance.DeleteShopWindow();
			}
			EventManager.instance.ShopTalk();
			PauseManager.instance.Resume(PauseFlag.Menu);
			return null;
		}

		public override int GetState()
		{
			return 2;
		}
	}
}
