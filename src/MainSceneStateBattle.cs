/*
 * Runs a battle. On entry it chooses and plays the battle BGM, hides the field UI, notifies the
 * battle start and starts the encounter. Run then waits until BattleManager reports Finish. On
 * exit it may hand over to an event check for the battle-end trigger, tears down the BattleManager
 * and notifies the battle end.
 */
using UnityEngine;

namespace Garveto
{
public class MainSceneStateBattle : MainSceneState
{
	/// <summary>
	/// 初期化.
	/// </summary>
	public override void Initialize()
	{
        // The default BGM depends on the rare flag. It is replaced by the BGM of the encounter
        // group's placement data when both the group name and that BGM id are non-empty.
        string bgmId = SingletonMonoBehaviour<GameManager>.instance.GetDefaultBattleBgmId(SingletonMonoBehaviour<BattleManager>.instance.rareFlag);

        if(!SingletonMonoBehaviour<BattleManager>.instance.encountGroupName.IsNullOrEmpty())
        {
            MstEnemyPlacementData.Param encountParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyPlacementDataFromId(SingletonMonoBehaviour<BattleManager>.instance.encountGroupName);

            if (encountParam != null && !encountParam.m_bgmId.IsNullOrEmpty())
            {
                bgmId = encountParam.m_bgmId;
            }
		}

        SingletonMonoBehaviour<SoundManager>.instance.PlayBgm(bgmId);

        // ヘルプは不要
        SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();

		// バーチャルパッドを閉じる.
		SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.Close();

		// 戦闘開始の通知を飛ばす.
		SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.BattleStart);

		// The encounter starts only after the BGM, UI and start notification are in place.
		SingletonMonoBehaviour<BattleManager>.instance.StartEncount();
	}

	/// <summary>
	/// 実行.
	/// </summary>
	/// <returns>ステートが終了しているか.</returns>
	public override bool Run()
	{
		// 戦闘が終了状態の時はおしまい.
		if (SingletonMonoBehaviour<BattleManager>.instance.nowState == BattleState.Finish)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 終了.
	/// </summary>
	public override BaseState Uninitialize()
	{
		BaseState state = null;
		// An event check follows unless the battle ended in game over. Inside the colosseum it
		// follows even after a game over.
		if (!SingletonMonoBehaviour<BattleManager>.instance.IsGameover() || ColosseumDataManager.IsColosseum())
        {
			var flowParam = SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam;
			// Falls back to the running sub-event when no game-flow parameter is running.
			flowParam = flowParam != null ? flowParam : SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam;
			if (flowParam != null && !flowParam.m_battleId.IsNullOrEmpty())
			{
				// 戦闘イベントを埋め込んでいる場合はここで終了する
				SingletonMonoBehaviour<EventManager>.instance.Uninitialize();
			}
			// This state is returned as the next one. When the condition above fails, state stays
			// null.
			state = new MainSceneStateEventCheck(SingletonMonoBehaviour<BattleManager>.instance.encountGroupName, ExcelDefine.EventTrigger.BattleEnd);
		}

		// Runs after the event-check state has been built, because that constructor reads
		// encountGroupName from the BattleManager.
		SingletonMonoBehaviour<BattleManager>.instance.Uninitialize();

		// 戦闘終了の通知を飛ばす.
		SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.BattleEnd);
		
		return state;
	}

	/// <summary>
	/// 状態取得.
	/// </summary>
	/// <returns>ステート.</returns>
	public override int GetState()
	{
		return STATE_BATTLE;
	}
}
}
