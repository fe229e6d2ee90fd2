/*
 * Boot scene that waits for the game manager, fades in, then brings up master data, resident
 * resources and the field gimmick object pool in turn, skipping any step whose ready flag is
 * already set. It then initializes save data and changes to the Title scene with a white fade. On
 * fade-out it clears the back fade mask and builds the background's resident resource cache.
 */
using UnityEngine;
using System.Collections;

namespace Garveto
{

	/// <summary>
	/// 다운로드 씬.
	/// </summary>
	public class DownloadScene : BaseScene
	{

		/// <summary>
		/// 시작 처리.
		/// </summary>
		public override IEnumerator OnFadeIn()
		{
			// 초기화 대기.
			yield return new WaitWhile(() => !GameManager.isInitialized);

			// 페이드.
			SceneChangeManager.instance.ResetFadeTime();
			UiManager.instance.uiFadeMaskBack.StartFade(1.0f, 1.0f, 0.0f, Color.white, Color.white);

			yield break;
		}

		/// <summary>
		/// 메인 루프.
		/// </summary>
		public override IEnumerator MainLoop()
		{
			if (!MasterDataManager.isInitialized) {
				// Resident parameters finish loading before master data initialization starts.
				yield return StartCoroutine (ResourcesManager.instance.LoadResidentParameter ());
				// The coroutine is started without yielding on it; the next line polls the static
				// flag, so this step ends only when the manager reports itself ready.
				StartCoroutine(MasterDataManager.instance.Initialize());
				yield return new WaitWhile(() => !MasterDataManager.isInitialized);
			}

			if (!ResourcesManager.instance.isResidentLoaded) {
				StartCoroutine(ResourcesManager.instance.LoadResident());
				yield return new WaitWhile(() => !ResourcesManager.instance.isResidentLoaded);
			}

			if (!FieldGimmickManager.isCreateObjectPool) {
				StartCoroutine(FieldGimmickManager.instance.CreateObjectPool());
				yield return new WaitWhile(() => !FieldGimmickManager.isCreateObjectPool);
			}

			// 세이브 데이터 초기화.
			SaveDataManager.instance.Initialize();

			// 타이틀로 이동.
			SceneChangeManager.instance.ChangeScene("Title", SceneChangeManager.Scene.Title, SceneChangeManager.FadeType.White, true);

			yield break;
		}

		/// <summary>
		/// 종료 처리.
		/// </summary>
		public override IEnumerator OnFadeOut(string nextSceneName, SceneChangeManager.Scene nextScene)
		{
			UiManager.instance.uiFadeMaskBack.StartFade(0.0f, 0.0f, 0.0f);

			// 背景で使用するResourceのキャッシュを明示的に作成する
			RenderManager.CacheResidentResource();

			yield break;
		}
	}
}

/* EOF */
