/*
 * Runs the paused camp menu. Each constructor sets the first menu and the disabled entries on the
 * shared camp-menu window. Initialize pauses the game, blurs the background and opens the window
 * once the blur finishes. Run waits for the close button and for pending creation in the party and
 * placement managers, then starts EndCoroutine. EndCoroutine closes the window, collects garbage,
 * unloads unused assets, waits three frames, removes the blur and sets m_isEnd, so the next Run
 * returns true. m_isEnding keeps Run from starting that coroutine again while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Garveto
{
/// <summary>
/// キャンプ
/// </summary>
public class MainSceneStateCamp : MainSceneState
{
	/// <summary>
	/// メニュー表示無効フラグ.
	/// </summary>
	[Flags]
	public enum MenuDisableFlag
	{
		/// <summary>
		/// なし.
		/// </summary>
		None = 0,

		/// <summary>
		/// ステータス.
		/// </summary>
		Status = 1 << 0,
		/// <summary>
		/// アイテム.
		/// </summary>
		Item = 1 << 1,
		/// <summary>
		/// スキル.
		/// </summary>
		Skill = 1 << 2,
		/// <summary>
		/// 装備.
		/// </summary>
		Equipment = 1 << 3,
		/// <summary>
		/// パーティー.
		/// </summary>
		Party = 1 << 4,
		/// <summary>
		/// 思い出.
		/// </summary>
		Memory = 1 << 5,
		/// <summary>
		/// 記録.
		/// </summary>
		Record = 1 << 6,
		/// <summary>
		/// 設定.
		/// </summary>
		Config = 1 << 7,
		/// <summary>
		/// 保存.
		/// </summary>
		Save = 1 << 8,
	}

    /// <summary>
    /// 最初に開くメニュー.
    /// </summary>
    private UiCampMenuWindow.Menu m_firstMenu;

    /// <summary>
    /// 終了.
    /// </summary>
    private bool m_isEnd = false;

    /// <summary>
    /// 終了待ち.
    /// </summary>
    private bool m_isEnding = false;

    /// <summary>
    /// 更新.
    /// </summary>
    public MainSceneStateCamp(UiCampMenuWindow.Menu menu = UiCampMenuWindow.Menu.Top, bool isCloseOnReturnTop = false)
    {
        m_firstMenu = menu;
        // This constructor clears all disable flags, so every menu entry is available.
        SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.isCloseOnReturnTop = isCloseOnReturnTop;

        // 無効フラグ初期化.
        SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.ClearMenuDisableFlag();
    }

    /// <summary>
    /// 装備.
    /// </summary>
    public MainSceneStateCamp(UiCampMenuWindowEquipment.Category equipmentDefaultCategory, bool isCloseOnReturnTop = false)
    {
        m_firstMenu = UiCampMenuWindow.Menu.Equipment;
        SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.equipmentDefaultCategory = equipmentDefaultCategory;
        SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.isCloseOnReturnTop = isCloseOnReturnTop;

        // 他のメニュー表示無効フラグ.
        var flag = MenuDisableFlag.Status
				| MenuDisableFlag.Item
				| MenuDisableFlag.Skill
				| MenuDisableFlag.Party
				| MenuDisableFlag.Memory
				| MenuDisableFlag.Record
				| MenuDisableFlag.Config
				| MenuDisableFlag.Save;
		// Every flag except Equipment is set, so only the equipment menu stays usable.
		SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.SetMenuDisableFlag(flag);
    }

    /// <summary>
    /// メニュー表示無効.
    /// </summary>
    public MainSceneStateCamp(MenuDisableFlag disableFlag)
    {
        m_firstMenu = UiCampMenuWindow.Menu.Top;
        // Close-on-return is forced off here, and the caller's flags replace the previous ones.
        SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.isCloseOnReturnTop = false;

        // 無効フラグ指定.
        SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.SetMenuDisableFlag(disableFlag);
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public override void Initialize()
    {
        // キャンプを開く時のSE.
        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(16);

        SingletonMonoBehaviour<PauseManager>.instance.Pause(PauseFlag.Menu);
		SingletonMonoBehaviour<UiManager>.instance.Notify(Notification.CampStart);

		// The window opens only after the blur coroutine completes. Until then Run returns false
		// because the blur is still processing.
		SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(InitializeCoroutine());

		m_isEnding = false;
    }

	/// <summary>
	/// 初期化コルーチン.
	/// </summary>
	private IEnumerator InitializeCoroutine()
	{
		yield return SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.BackgroundBlurOnCoroutine());

		SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.Open(m_firstMenu);
	}

    /// <summary>
    /// 実行.
    /// </summary>
    public override bool Run()
    {
        // キャンプ終了.
        if (m_isEnd)
        {
            return true;
        }

        // キャンプ終了中.
        if (m_isEnding)
        {
            return false;
        }

        // 背景ブラー中.
        if (SingletonMonoBehaviour<UiManager>.instance.isProcessingBlur)
        {
            return false;
        }

		// ゲームオーバー開始または、名前変更ウィンドウなり
		if (SingletonMonoBehaviour<GameManager>.instance.IsGameOver() && !SingletonMonoBehaviour<UiManager>.instance.isInputText)
		{
			SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateGameOver(true));
			return false;
		}

        if (!SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.isBtnCloseCampClicked)
        {
            return false;
        }

        // Closing waits until both the party and placement managers have no objects still being
        // created.
        if (SingletonMonoBehaviour<FieldPartyManager>.instance.creatingCount > 0)
        {
            return false;
        }
		if (SingletonMonoBehaviour<PlacementManager>.instance.creatingCount > 0)
		{
			return false;
		}

        	// 終了時のメニュー制御.
        SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(EndCoroutine());

        return false;
    }

    /// <summary>
    /// キャンプシーン終了時の制御.
    /// </summary>
    private IEnumerator EndCoroutine()
    {
        m_isEnding = true;

        SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.Close();
		// Waits until the menu window has fully closed before freeing memory.
		yield return new WaitWhile(() => { return SingletonMonoBehaviour<UiManager>.instance.uiCampMenuWindow.showing == true; });

		GC.Collect();
		yield return Resources.UnloadUnusedAssets();

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		// The blur is removed last, and only then is m_isEnd set.
		yield return SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.BackgroundBlurOffCoroutine());

		m_isEnding = false;
		m_isEnd = true;
	}

    /// <summary>
    /// 終了.
    /// </summary>
    public override BaseState Uninitialize()
    {
        // 閉じる.
        SingletonMonoBehaviour<PauseManager>.instance.Resume(PauseFlag.Menu);

		// ミニマップを開く.
		if (SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow != null)
		{
			SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow.Open(SingletonMonoBehaviour<SaveDataManager>.instance.minimapState);
		}
		
		// If the state ends before EndCoroutine has finished, the blur rate is forced to 0 instead
		// of waiting for the blur-off coroutine.
		if (!m_isEnd)
        {
            // 終了処理が未終了なら強制終了.
            var cameraManager = RenderManager.CameraManager;
            if (cameraManager != null)
            {
                cameraManager.uiBlur.blurRate = 0;
            }
            m_isEnd = true;
        }

        // 不要になったメニューリソースの破棄.
        SingletonMonoBehaviour<ResourcesManager>.instance.UnloadCategory(ResourcesLoadCategory.Menu);

		SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.CampEnd);

		return null;
    }

    /// <summary>
    /// 状態取得.
    /// </summary>
    /// <returns>ステート.</returns>
    public override int GetState()
    {
        return STATE_CAMP;
    }
}
}
