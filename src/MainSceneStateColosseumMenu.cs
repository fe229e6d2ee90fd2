/*
 * Runs the arena menu as a game state. Initialize closes the announce and button help windows and
 * starts a coroutine that opens the arena window with the given talk lines and speaker. Run polls
 * each frame; once the window has finished opening and is no longer showing, it sets the end flag
 * so that the next call returns true. Uninitialize then starts the arena with the window's
 * selected parameter and deletes the window, in that order, because the parameter is read from the
 * window.
 */
using System.Collections;
using System.Collections.Generic;

namespace Garveto
{
	public class MainSceneStateColosseumMenu : MainSceneState
	{
		private bool m_isEnd;
		private List<string> m_talkTextList;
		private string m_talkerName;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MainSceneStateColosseumMenu(string talkText, string talkerName)
		{
			m_talkTextList = new List<string>();
			m_talkTextList.Add(talkText);
			m_talkerName = talkerName;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MainSceneStateColosseumMenu(List<string> talkTextList, string talkerName)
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

			// 闘技場メニューウィンドウの開閉が終わるまで待つ
			SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(InitializeCoroutine());
		}

		private IEnumerator InitializeCoroutine()
		{
			SingletonMonoBehaviour<UiManager>.instance.OpenColosseum(m_talkTextList, m_talkerName);

			// Nothing waits on this coroutine's wait; Run checks isOpeningColosseum itself.
			yield return new UnityEngine.WaitWhile(() => true == SingletonMonoBehaviour<UiManager>.instance.isOpeningColosseum);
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

			if (!SingletonMonoBehaviour<UiManager>.instance.isOpeningColosseum && null != SingletonMonoBehaviour<UiManager>.instance.uiColosseumWindow
				&& !SingletonMonoBehaviour<UiManager>.instance.uiColosseumWindow.showing)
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
			// 闘技場スタート
			ColosseumDataManager.Start(SingletonMonoBehaviour<UiManager>.instance.uiColosseumWindow.selectedColosseumParam);

			// 闘技場ウィンドウを削除
			SingletonMonoBehaviour<UiManager>.instance.DeleteColosseumWindow();

			return null;
		}

		/// <summary>
		/// 自身のステートを返します。
		/// </summary>
		public override int GetState()
		{
			return 22;
		}
	}
}
