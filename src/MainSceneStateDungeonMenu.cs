/*
 * Runs the dungeon selection menu as a game state. Initialize closes the announce and button help
 * windows and starts a coroutine that opens the dungeon menu with the given talk lines and
 * speaker. Run polls each frame; once the menu has finished opening and is no longer showing, it
 * sets the end flag so that the next call returns true. Uninitialize copies the chosen button
 * index into EventManager's exDungeonSelectIndex before deleting the window, since the index is
 * read from that window.
 */
using System.Collections;
using System.Collections.Generic;

namespace Garveto
{
	public class MainSceneStateDungeonMenu : MainSceneState
	{
		private bool m_isEnd;
		private List<string> m_talkTextList;
		private string m_talkerName;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MainSceneStateDungeonMenu(string talkText, string talkerName)
		{
			m_talkTextList = new List<string>();
			m_talkTextList.Add(talkText);
			m_talkerName = talkerName;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MainSceneStateDungeonMenu(List<string> talkTextList, string talkerName)
		{
			// The caller's list object is kept, not copied.
			m_talkTextList = talkTextList;
			m_talkerName = talkerName;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			SingletonMonoBehaviour<UiManager>.instance.uiAnnounceWindow.Close();
			SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();

			// ダンジョンメニューウィンドウの開閉が終わるまで待つ
			SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(InitializeCoroutine());
		}

		private IEnumerator InitializeCoroutine()
		{
			SingletonMonoBehaviour<UiManager>.instance.OpenDungeonMenu(m_talkTextList, m_talkerName);

			// Nothing waits on this coroutine's wait; Run checks isOpeningDungeonMenu itself.
			yield return new UnityEngine.WaitWhile(() => true == SingletonMonoBehaviour<UiManager>.instance.isOpeningDungeonMenu);
		}

		/// <summary>
		/// 実行
		/// </summary>
		public override bool Run()
		{
			if (m_isEnd)
			{
				return true;
			}

			// ゲームオーバーの場合はゲームオーバーへ移行する
			if (SingletonMonoBehaviour<GameManager>.instance.IsGameOver())
			{
				SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateGameOver(true));
				return false;
			}

			if (!SingletonMonoBehaviour<UiManager>.instance.isOpeningDungeonMenu && null != SingletonMonoBehaviour<UiManager>.instance.uiDungeonMenuWindow
				&& !SingletonMonoBehaviour<UiManager>.instance.uiDungeonMenuWindow.showing)
			{
				// Unity runs a coroutine up to its first yield inside StartCoroutine, so m_isEnd
				// is set at once and Run returns true on its next call.
				SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(EndCoroutine());
			}

			return false;
		}

		private IEnumerator EndCoroutine()
		{
			m_isEnd = true;
			yield break;
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override BaseState Uninitialize()
		{
			// 選んだダンジョンを記憶しておく
			SingletonMonoBehaviour<EventManager>.instance.exDungeonSelectIndex = SingletonMonoBehaviour<UiManager>.instance.uiDungeonMenuWindow.menuButtonIndex;

			// ダンジョンウィンドウを削除
			SingletonMonoBehaviour<UiManager>.instance.DeleteDungeonMenuWindow();

			return null;
		}

		/// <summary>
		/// 自身のステートを返します。
		/// </summary>
		public override int GetState()
		{
			return 21;
		}
	}
}
