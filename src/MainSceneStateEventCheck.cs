/*
 * A main-scene state that looks up a flow entry for a check id and trigger, stores it on
 * EventManager, applies any scene BGM change, then uses that entry to pick the next state.
 * Initialize first tries the game-flow table, for FloorIn also under the placement scene name, and
 * falls back to the sub-event table. Colosseum sub-events are read with an empty id and the
 * colosseum triggers instead. Run returns true on its first call, and Uninitialize reads the
 * stored entries back from EventManager, so Initialize must run first. The next state is an event,
 * a battle or null.
 */
namespace Garveto
{
	public class MainSceneStateEventCheck : MainSceneState
	{
		private string m_eventCheckId;

		private ExcelDefine.EventTrigger m_eventTrigger;

		public MainSceneStateEventCheck(string eventCheckId, ExcelDefine.EventTrigger eventTrigger)
		{
			m_eventCheckId = eventCheckId;
			m_eventTrigger = eventTrigger;
		}

		public override void Initialize()
		{
			SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam = GetGameFlowData();

			// The sub-event lookup runs only when no game-flow entry was found, so a game-flow
			// entry always takes priority.
			if (SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam == null)
			{
				SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam = GetSubEventFlowData();
			}

			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(SceneChangeManager.currentSceneName);

			MasterDataManager.ChangeBgmData gameFlowChangeSceneBgm = SingletonMonoBehaviour<EventManager>.instance.GetGameFlowChangeSceneBgm(stringBuilder.ToString());

			if (gameFlowChangeSceneBgm != null)
			{
				// Stays null when isStopBgm is set, so the PlayBgm call below is skipped after
				// stopping.
				string userHomeChangeBgm = null;

				if (gameFlowChangeSceneBgm.isStopBgm)
				{
					SingletonMonoBehaviour<SoundManager>.instance.StopBgm(1f);
				}
				else if (gameFlowChangeSceneBgm.isResetBgm)
				{
					userHomeChangeBgm = SingletonMonoBehaviour<GameManager>.instance.GetDefaultFieldBgmId();
				}
				else
				{
					userHomeChangeBgm = gameFlowChangeSceneBgm.changeBgm;
				}

				// Also skips playback when the default field BGM id or changeBgm is null or empty.
				if (!userHomeChangeBgm.IsNullOrEmpty())
				{
					SingletonMonoBehaviour<SoundManager>.instance.PlayBgm(userHomeChangeBgm, 1f, true, false, false);
				}
			}
		}

		public override bool Run()
		{
			return true;
		}

		public override BaseState Uninitialize()
		{
			BaseState returnBaseState = null;

			MstGameFlowData.Param runningGameFlowParam = SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam;

			MstGameFlowData.Param runningSubEventParam = SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam;

			// With no entry of either kind, an inn script name, if present, is still run as an
			// event; otherwise no next state.
			if (runningGameFlowParam == null && runningSubEventParam == null)
			{
				if (SingletonMonoBehaviour<EventManager>.instance.innInfo != null && !SingletonMonoBehaviour<EventManager>.instance.innInfo.m_scriptName.IsNullOrEmpty())
				{
					SingletonMonoBehaviour<EventManager>.instance.eventId = SingletonMonoBehaviour<EventManager>.instance.innInfo.m_scriptName;

					returnBaseState = new MainSceneStateEvent(isCloseMinimap: false);
					return returnBaseState;
				}

				return null;
			}

			// At least one entry is non-null here, so the sub-event fallback never dereferences
			// null; the game-flow entry wins when both are set.
			string eventId = ((runningGameFlowParam != null) ? runningGameFlowParam.m_id : runningSubEventParam.m_id);
			string placementId = ((runningGameFlowParam != null) ? runningGameFlowParam.m_battleId : runningSubEventParam.m_battleId);

			// An event id takes precedence over a battle placement id when an entry has both.
			if (!eventId.IsNullOrEmpty())
			{
				SingletonMonoBehaviour<EventManager>.instance.eventId = eventId;
				returnBaseState = new MainSceneStateEvent(isCloseMinimap: false);
			}
			else if (!placementId.IsNullOrEmpty())
			{
				FieldCharacter fieldObject = SingletonMonoBehaviour<FieldEnemyManager>.instance.FindFromPlacementId(placementId, 0, false);
				// If no field enemy has that placement id, no battle starts and null is returned.
				if (fieldObject != null)
				{
					int encount = (runningGameFlowParam != null) ? runningGameFlowParam.m_battleEncount : runningSubEventParam.m_battleEncount;
					EnemyParameter parameter = fieldObject.GetParameter<EnemyParameter>();

					// The entry's encounter number is cast directly to ExcelDefine.BattleEncount.
					SingletonMonoBehaviour<BattleManager>.instance.SetEncountEnemy(fieldObject, parameter, (ExcelDefine.BattleEncount)encount);
					returnBaseState = new MainSceneStateBattle();
				}
			}
			else if (SingletonMonoBehaviour<EventManager>.instance.timeLimitParam != null
				|| SingletonMonoBehaviour<EventManager>.instance.countLimitParam != null)
			{
				// Reached only when the entry names neither an event nor a battle; with a time or
				// count limit active, the flow is ended and its running entry cleared.
				SingletonMonoBehaviour<EventManager>.instance.GameFlowEnd();
				SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam = null;
			}

			return returnBaseState;
		}

		public override int GetState()
		{
			return 5;
		}

		private MstGameFlowData.Param GetGameFlowData()
		{
			MstGameFlowData.Param param = null;

			// Only FloorIn uses the two-step lookup; other triggers query the check id once.
			if (m_eventTrigger == ExcelDefine.EventTrigger.FloorIn)
			{
				param = GetFloorInGameFlowData();
			}
			else
			{
				param = SingletonMonoBehaviour<EventManager>.instance.GetGameFlowData(m_eventCheckId, m_eventTrigger);
			}

			return param;
		}

		private MstGameFlowData.Param GetFloorInGameFlowData()
		{
			MstGameFlowData.Param param = SingletonMonoBehaviour<EventManager>.instance.GetGameFlowData(m_eventCheckId, m_eventTrigger);

			if (param != null)
			{
				return param;
			}

			// Retries with the placement scene name derived from the check id when the direct id
			// has no entry.
			param = SingletonMonoBehaviour<EventManager>.instance.GetGameFlowData(GameManager.GetPlacementSceneName(m_eventCheckId), m_eventTrigger);

			if (param != null)
			{
				return param;
			}

			return null;
		}

		private MstGameFlowData.Param GetSubEventFlowData()
		{
			MstGameFlowData.Param param = null;

			// In the colosseum, m_eventCheckId is ignored; triggers other than FloorIn and
			// BattleEnd leave the result null.
			if (ColosseumDataManager.IsColosseum())
			{
				switch (m_eventTrigger)
				{
					case ExcelDefine.EventTrigger.FloorIn:
						{
							MstGameFlowData.Param genericParam = SingletonMonoBehaviour<EventManager>.instance.GetSubEventFlowData(string.Empty, ExcelDefine.EventTrigger.ColosseumFloorIn);

							if (genericParam != null)
							{
								// The battle id is written on the object returned by
								// CloneGameFlowDataParam, not on genericParam itself.
								param = SingletonMonoBehaviour<EventManager>.instance.CloneGameFlowDataParam(genericParam);

								MstColosseumData.Param colosseumParam = ColosseumDataManager.GetData();
								if (colosseumParam != null)
								{
									param.m_battleId = colosseumParam.m_enemyPlacementId;
								}
								else
								{
									// Without colosseum data there is no enemy placement to fight,
									// so the floor-in entry is dropped.
									param = null;
								}
							}
						}
						break;
					case ExcelDefine.EventTrigger.BattleEnd:
						param = SingletonMonoBehaviour<EventManager>.instance.GetSubEventFlowData(string.Empty, ExcelDefine.EventTrigger.ColosseumBattleEnd);
						break;
				}
			}
			else if (m_eventTrigger == ExcelDefine.EventTrigger.FloorIn)
			{
				param = GetFloorInSubEventFlowData();
			}
			else
			{
				param = SingletonMonoBehaviour<EventManager>.instance.GetSubEventFlowData(m_eventCheckId, m_eventTrigger);
			}

			return param;
		}

		private MstGameFlowData.Param GetFloorInSubEventFlowData()
		{
			// Same direct-then-placement-scene lookup as GetFloorInGameFlowData, but against the
			// sub-event table.
			MstGameFlowData.Param param = SingletonMonoBehaviour<EventManager>.instance.GetSubEventFlowData(m_eventCheckId, m_eventTrigger);

			if (param != null)
			{
				return param;
			}

			param = SingletonMonoBehaviour<EventManager>.instance.GetSubEventFlowData(GameManager.GetPlacementSceneName(m_eventCheckId), m_eventTrigger);

			if (param != null)
			{
				return param;
			}

			return null;
		}
	}
}
