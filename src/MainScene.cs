/*
 * Builds a field scene from master and save data, runs it frame by frame, and tears it down again.
 * OnFadeIn resolves a placement scene name, sets floor data, and starts many placement coroutines
 * that it awaits together by polling PlacementManager.placementCount. Next it places the NPCs and
 * lost points marked to wait, then the player, then everything else in the background, and finally
 * builds the GameStateManager state stack before rendering setup. MainLoop runs that state stack
 * each frame until a scene change is requested. OnFadeOut clears the managers and unloads field
 * resources, keeping the character assets that the next scene's enabled NPCs use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// フィールドシーン
    /// </summary>
    public class MainScene : BaseScene
    {
        /// <summary>
        /// Each stage depends on the one before it. Floor data must be set before activeFloorData
        /// is read. The player position must be known before NPC and lost-point lists are built
        /// from it. The state stack is built before RenderManager's setup calls.
        /// </summary>
        public override IEnumerator OnFadeIn()
        {
            // The base rendering reset always runs. The world-map initialisation is added on top
            // of it only for world-map scenes.
            RenderManager.InitializeScene();

            if (SceneChangeManager.isWorldMap)
            {
                RenderManager.InitializeWorldMap();

                // Each entry into a world map resets the machinery boost time to zero.
                SingletonMonoBehaviour<GameManager>.instance.SetMachineryBoostTime(0);
            }

            string currentSceneName = SceneChangeManager.currentSceneName;
            // All master-data lookups below use the placement scene name. The FloorIn event checks
            // use the raw current scene name.
            string placementSceneName = GameManager.GetPlacementSceneName(currentSceneName);

            SingletonMonoBehaviour<GameManager>.instance.SetFloorIn(placementSceneName);
            // The floor data has to be set here because the waitDistance line below reads
            // activeFloorData right after this call.
            SingletonMonoBehaviour<GameManager>.instance.SetActiveFloorData(placementSceneName);
            SingletonMonoBehaviour<MasterDataManager>.instance.SetActivePlacementCollision(placementSceneName);

            // These flags are computed once and reused by many of the placement calls and enemy
            // branches below.
            bool isEventRun = SingletonMonoBehaviour<EventManager>.instance.IsEventRun(currentSceneName, ExcelDefine.EventTrigger.FloorIn);
            bool isMachineryScan = SingletonMonoBehaviour<GameManager>.instance.IsMachineryScan();
            bool isExDungeon = ExDungeonDataManager.IsExDungeon();
            bool isColosseum = ColosseumDataManager.IsColosseum();
            // When there is no active floor data, waitDistance falls back to
            // PlacementManager.WAIT_DISTANCE_DEFAULT. The value is then passed to the NPC,
            // lost-point and enemy placement calls.
            float waitDistance = SingletonMonoBehaviour<GameManager>.instance.activeFloorData == null ? PlacementManager.WAIT_DISTANCE_DEFAULT : SingletonMonoBehaviour<GameManager>.instance.activeFloorData.m_loadWaitDistance;
            // When this is non-null, its coordinates replace the saved player position below, and
            // the Airship exit type also uses it to position the airship.
            MstPlacementCollisionData.Param mapJump = SingletonMonoBehaviour<GameManager>.instance.GetMapJumpDestinationData();

            // 配置：当たり判定
            {
                // Each block below fetches one category list and starts its Placement coroutine
                // only when the list is non-empty. The coroutines are not awaited one by one: they
                // run concurrently, and the placementCount poll after the ship and airship awaits
                // them together.
                List<MstEventCollisionPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetEventCollisionPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList));
            }

            // Area placement runs only when the placement scene name equals this single literal.
            // GetAreaDataList takes no scene argument, so the whole area list is placed.
            if (placementSceneName == "mw_0001_01")
            {
                // 配置：エリア
                List<MstAreaData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetAreaDataList();
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList));
            }

            // 配置：落下地点
            {
                List<MstFallPointPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetFallPointPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList));
            }

            // 配置：マップ移行
            {
                List<MstMapJumpPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetMapJumpPlacementData(placementSceneName);
                // The map-jump, item box, shining point, artifact, save point, symbol and
                // ex-dungeon warp placements receive isExDungeon and isColosseum. The other
                // categories are placed without those flags.
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList, isExDungeon, isColosseum));
            }

            // 配置：宝箱
            {
                List<MstItemBoxPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetItemBoxPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList, isExDungeon, isColosseum));
            }

            // 配置：創光点
            {
                List<MstShiningPointPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetShiningPointPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList, isExDungeon, isColosseum));
            }

            // 配置：聖遺物発見
            {
                List<MstArtifactReleasePlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactReleasePlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList, isExDungeon, isColosseum));
            }

            // 配置：セーブ
            {
                List<MstSavePointPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetSavePointPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList, isExDungeon, isColosseum));
            }

            // 配置：記号
            {
                List<MstSymbolPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetSymbolPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList, isExDungeon, isColosseum));
            }

            // 配置：破壊オブジェクト
            {
                List<MstDestructionPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetDestructionPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList));
            }

            // 配置：巡回モンスター
            {
                List<MstPatrolPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetPatrolPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList));
            }

            // 配置：巡回モンスター用当たり判定
            {
                List<MstPatrolCollisionPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetPatrolCollisionPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList));
            }

            // 配置：青銅像
            {
                List<MstBronzeStatuePlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetBronzeStatuePlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList));
            }

            // 配置：パネル
            {
                List<MstPanelPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetPanelPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList));
            }

            // 配置：釣りポイント
            {
                List<MstFishingPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetFishingPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList));
            }

            // 配置：ワープポイント
            {
                List<MstWarpPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetWarpPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList));
            }

            // 配置：EXダンジョン用バトル後マップ移行
            {
                List<MstExDungeonWarpMapJumpPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetExDungeonWarpPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList, isExDungeon, isColosseum));
            }

            // 配置：船
            StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.PlacementShip());
            // 配置：飛空艇
            StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.PlacementAirship());

            // WaitWhile checks the condition once per frame. If placementCount never returns to
            // zero, the fade-in stays at this line.
            yield return new WaitWhile(() => SingletonMonoBehaviour<PlacementManager>.instance.placementCount > 0);

            // プレイヤー位置の決定
            Vector3 controlCharacterPosition = mapJump != null ? new Vector3(mapJump.m_posX, mapJump.m_posY, mapJump.m_posZ) : SingletonMonoBehaviour<SaveDataManager>.instance.playerPosition;
            float controlCharacterRotY = mapJump != null ? mapJump.m_rotY : SingletonMonoBehaviour<SaveDataManager>.instance.playerRotY;

            List<PlacementManager.NpcPlacementData> npcPlacementDataList = null;
            // isLoaded decides where NPCs come from: the saved NPC placement when restoring a
            // save, or master data otherwise. If the save holds no NPC placement, the list stays
            // null and no NPCs are placed.
            if (SingletonMonoBehaviour<SaveDataManager>.instance.isLoaded)
            {
                SaveDataManager.NpcPlacement selvesNpcPlacementData = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlacement().m_npcPlacement;
                if (selvesNpcPlacementData != null)
                {
                    npcPlacementDataList = SingletonMonoBehaviour<PlacementManager>.instance.GetNpcPlacementDataList(selvesNpcPlacementData, controlCharacterPosition, waitDistance, isEventRun);
                }
            }
            else
            {
                List<MstNpcPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetNpcPlacementData(placementSceneName);
                // Only the master-data path passes the ex-dungeon and colosseum flags on to the
                // NPC list builder.
                if (!placementList.IsNullOrEmpty()) npcPlacementDataList = SingletonMonoBehaviour<PlacementManager>.instance.GetNpcPlacementDataList(placementList, controlCharacterPosition, waitDistance, isEventRun, isExDungeon, isColosseum);
            }

            List<PlacementManager.LostPointPlacementData> lostPointPlacementDataList = null;
            {
                // Lost points always come from master data, whether or not a save is being
                // restored. They use the same position, waitDistance and event flag as the NPCs.
                List<MstLostPointPlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetLostPointPlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) lostPointPlacementDataList = SingletonMonoBehaviour<PlacementManager>.instance.GetLostPointPlacementDataList(placementList, controlCharacterPosition, waitDistance, isEventRun);
            }

            // 配置：画面中央優先
            if (!npcPlacementDataList.IsNullOrEmpty())
            {
                // In this pass, only entries flagged isWait are placed, one at a time, each
                // awaited before the player is placed. Non-wait entries are started later without
                // waiting. Both passes pass the list index i, so each NPC gets the same index
                // whichever pass places it.
                for (int i = 0; i < npcPlacementDataList.Count; i++)
                {
                    if (!npcPlacementDataList[i].isWait) continue;
                    yield return StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(npcPlacementDataList[i], i));
                }
            }
            if (!lostPointPlacementDataList.IsNullOrEmpty())
            {
                // Lost points flagged isWait are likewise placed one by one and awaited before the
                // player.
                for (int i = 0; i < lostPointPlacementDataList.Count; i++)
                {
                    if (!lostPointPlacementDataList[i].isWait) continue;
                    yield return StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(lostPointPlacementDataList[i]));
                }
            }

            // 配置：プレイヤー
            yield return StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.PlacementPlayer(controlCharacterPosition, controlCharacterRotY));

            // 配置：非同期
            if (!npcPlacementDataList.IsNullOrEmpty())
            {
                // This is the second pass over the same list. It starts the NPCs not flagged
                // isWait concurrently, and the later placementCount wait covers them.
                for (int i = 0; i < npcPlacementDataList.Count; i++)
                {
                    if (npcPlacementDataList[i].isWait) continue;
                    StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(npcPlacementDataList[i], i));
                }
            }

            // フィールド上のモンスター配置
            if (SingletonMonoBehaviour<SaveDataManager>.instance.isLoaded) // 再現
            {
                List<SaveDataManager.EnemyPlacement> saveFieldEnemyList = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlacement().m_enemyPlacementList;
                if (!saveFieldEnemyList.IsNullOrEmpty())
                {
                    bool isForceLoad = false;
                    // Each branch forces the load when a FloorIn event will run or a machinery
                    // scan is active. That flag is passed along with waitDistance.
                    if (isEventRun || isMachineryScan) isForceLoad = true;
                    StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(saveFieldEnemyList, waitDistance, isForceLoad));
                }
            }
            else if (isExDungeon)
            {
                int exDungeonId = ExDungeonDataManager.GetId();
                int exDungeonFloor = ExDungeonDataManager.GetFloor();
                // The ex-dungeon enemy list is derived from this scene's master enemy data,
                // filtered by the current dungeon id and floor.
                List<ExDungeonDataManager.EnemyPlacement> exDungeonEnemyList = ExDungeonDataManager.GetEnemyPlacementData(SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyPlacementData(placementSceneName), exDungeonId, exDungeonFloor);
                if (!exDungeonEnemyList.IsNullOrEmpty())
                {
                    bool isForceLoad = false;
                    if (isEventRun || isMachineryScan) isForceLoad = true;
                    StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(exDungeonEnemyList, waitDistance, isForceLoad));
                }
            }
            else if (isColosseum)
            {
                List<ColosseumDataManager.EnemyPlacement> colosseumEnemyList = ColosseumDataManager.GetEnemyPlacementData();
                if (!colosseumEnemyList.IsNullOrEmpty())
                {
                    bool isForceLoad = false;
                    if (isEventRun || isMachineryScan) isForceLoad = true;
                    StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(colosseumEnemyList, waitDistance, isForceLoad));
                }
            }
            else // 新規
            {
                // This fresh-entry path places the master-data enemies for the placement scene.
                List<MstEnemyPlacementData.Param> saveFieldEnemyList = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyPlacementData(placementSceneName);
                if (!saveFieldEnemyList.IsNullOrEmpty())
                {
                    bool isForceLoad = false;
                    if (isEventRun || isMachineryScan) isForceLoad = true;
                    StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(saveFieldEnemyList, waitDistance, isForceLoad));
                }
            }

            // 配置：非同期
            if (!lostPointPlacementDataList.IsNullOrEmpty())
            {
                for (int i = 0; i < lostPointPlacementDataList.Count; i++)
                {
                    // These are the lost points skipped earlier, started now without waiting.
                    if (lostPointPlacementDataList[i].isWait) continue;
                    StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(lostPointPlacementDataList[i]));
                }
            }

            // 配置：SE
            {
                // SE placements are started asynchronously like the other categories.
                List<MstSePlacementData.Param> placementList = SingletonMonoBehaviour<MasterDataManager>.instance.GetSePlacementData(placementSceneName);
                if (!placementList.IsNullOrEmpty()) StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(placementList));
            }

            List<MstLostObjectPlacementData.Param> lostObjectGroupList = SingletonMonoBehaviour<MasterDataManager>.instance.GetLostObjectPlacementData(placementSceneName);
            // Lost objects are awaited directly. The second argument is true only when the scene
            // is not a world map.
            if (!lostObjectGroupList.IsNullOrEmpty()) yield return StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.Placement(lostObjectGroupList, !SceneChangeManager.isWorldMap));

            // 配置完了待ち
            yield return new WaitWhile(() => SingletonMonoBehaviour<PlacementManager>.instance.placementCount > 0);

            // スキャン法発動中
            if (isMachineryScan)
            {
                // The scan result is set only after all enemies are placed, and the coroutine then
                // waits until the UI has finished building the scan result display.
                SingletonMonoBehaviour<GameManager>.instance.SetMachineryScanResult();
                yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.isCreatingScanResultUi == true);
            }

            // その他処理
            SingletonMonoBehaviour<FieldPartyManager>.instance.SetDisableSignalEffect(false);
            // Signal SE is disabled on world maps and enabled elsewhere. Signal effects are
            // re-enabled on every entry.
            SingletonMonoBehaviour<GameManager>.instance.SetDisableSignalSe(SceneChangeManager.isWorldMap);
            SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateScale();

            Chapter currentChapter = SingletonMonoBehaviour<EventManager>.instance.GetCurrentChapter();
            // The scenario text and party chat data are swapped only when the current chapter
            // differs from the EventManager's chapterState.
            if (currentChapter != SingletonMonoBehaviour<EventManager>.instance.chapterState)
            {
                SingletonMonoBehaviour<MasterDataManager>.instance.SwitchScenarioTextData(currentChapter);
                SingletonMonoBehaviour<MasterDataManager>.instance.SwitchPartyChatData(currentChapter);
            }

            // 世界地図ミニマップ生成
            if (SceneChangeManager.isWorldMap && !SceneChangeManager.isWorldMap2)
            {
                yield return StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateMinimapWindow(SingletonMonoBehaviour<SaveDataManager>.instance.minimapState));
            }

            // mapJumpExitType decides the starting state stack. Field is always added first. In
            // the default case it plays the field BGM and ambience; under Ship and Airship exits
            // it plays neither, so the vehicle state controls them.
            switch (SingletonMonoBehaviour<GameManager>.instance.mapJumpExitType)
            {
                default:
                    // Field starts with the field BGM and ambience, then gets layered states when
                    // a save is restored.
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateField(isPlayBgm: true, isPlayEnvironmentBgm: true));

                    if (SingletonMonoBehaviour<SaveDataManager>.instance.isLoaded)
                    {
                        // A saved Ship, Airship or Boost state is pushed above Field. Any other
                        // saved state adds nothing.
                        switch (SingletonMonoBehaviour<SaveDataManager>.instance.mainSceneState)
                        {
                            case MainSceneState.STATE_SHIP:
                                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateShip(null));
                                break;
                            case MainSceneState.STATE_AIRSHIP:
                                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateAirship(skip: true));
                                break;
                            case MainSceneState.STATE_BOOST:
                                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateBoost(skip: true));
                                break;
                        }

                        // Scan result icons are rebuilt for the restored field enemies. The saved
                        // camera lock area index is then reapplied.
                        yield return StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateScanResultIconWindow(SingletonMonoBehaviour<FieldEnemyManager>.instance.characterList));
                        SingletonMonoBehaviour<MainCameraManager>.instance.cameraLockAreaIndex = SingletonMonoBehaviour<SaveDataManager>.instance.cameraLockAreaIndex;
                    }

                    // The event-check state is pushed and run here by hand, because MainLoop has
                    // not started yet. The loop yields one frame per Run and ends once event check
                    // is no longer the active state.
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEventCheck(SceneChangeManager.currentSceneName, ExcelDefine.EventTrigger.FloorIn));
                    while (SingletonMonoBehaviour<GameStateManager>.instance.GetActiveState() == MainSceneState.STATE_EVENT_CHECK)
                    {
                        SingletonMonoBehaviour<GameStateManager>.instance.Run();
                        yield return null;
                    }

                    // If machinery boost is still active after the event check, a Boost state is
                    // pushed on top.
                    if (SingletonMonoBehaviour<GameManager>.instance.IsMachineryBoost())
                    {
                        SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateBoost(skip: true));
                    }
                    break;
                case ExcelDefine.MapJumpExitType.Ship:
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateField(isPlayBgm: false, isPlayEnvironmentBgm: false));
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateShip(null));
                    break;
                case ExcelDefine.MapJumpExitType.Airship:
                    // The airship is moved only when there is a map-jump destination and an
                    // airship exists. It takes the destination X and Z with a fixed Y of 14, plus
                    // the destination Y rotation, and the result is then saved.
                    if (mapJump != null && SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip != null)
                    {
                        SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip.transform.SetPosition(mapJump.m_posX, 14f, mapJump.m_posZ);
                        SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip.transform.SetEulerAnglesY(mapJump.m_rotY);
                        SingletonMonoBehaviour<SaveDataManager>.instance.SaveAirship();
                    }

                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateField(isPlayBgm: false, isPlayEnvironmentBgm: false));
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateAirship(skip: true));
                    break;
                case ExcelDefine.MapJumpExitType.AirshipKeepPosition:
                    if (SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip != null)
                    {
                        // This exit keeps the saved airship X and Z, uses the same fixed Y of 14,
                        // and leaves the rotation unchanged before saving.
                        SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip.transform.SetPosition(SingletonMonoBehaviour<SaveDataManager>.instance.airshipPosition.x, 14f, SingletonMonoBehaviour<SaveDataManager>.instance.airshipPosition.z);
                        SingletonMonoBehaviour<SaveDataManager>.instance.SaveAirship();
                    }

                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateField(isPlayBgm: false, isPlayEnvironmentBgm: false));
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateAirship(skip: true));
                    break;
            }

            // Scene render setup runs after the state stack is built. World-map setup is added
            // only for world maps.
            RenderManager.InitializeSceneSetUp();

            if (SceneChangeManager.isWorldMap)
            {
                RenderManager.InitializeWorldMapSetUp();
            }

            RenderCameraMapTexture.ChangeScene();

            // The coroutine yields to the end of each frame until RenderManager reports that the
            // scene change has completed.
            while (!RenderManager.IsChangedScene())
            {
                yield return new WaitForEndOfFrame();
            }

            // In the colosseum, the camera is unlocked and its X angle is snapped to the colosseum
            // data with a zero duration, keeping Y and Z. It is then moved at once to the computed
            // look-at point.
            if (isColosseum)
            {
                ColosseumDataManager.SetBackgroundActive(placementSceneName);
                MstColosseumData.Param colosseumData = ColosseumDataManager.GetData();
                SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = false;
                SingletonMonoBehaviour<MainCameraManager>.instance.SpinCameraAngleFromTime(colosseumData.m_cameraAngleX, SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle.y, SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle.z, 0f, Ease.Linear);

                Vector3 spinAngle = SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle;
                Vector3 traceOffset = SingletonMonoBehaviour<MainCameraManager>.instance.traceOffset;
                float traceDistance = SingletonMonoBehaviour<MainCameraManager>.instance.traceDistance;
                Quaternion rotate2 = Quaternion.Euler(spinAngle);
                // The current camera angle rotates Vector3.forward to give the view direction,
                // which is used as a unit vector.
                Vector3 add2 = (rotate2 * Vector3.forward).normalized;

                // The look-at point is the camera position minus traceOffset plus the view
                // direction times traceDistance. For example, position (0,5,0), offset (0,1,0),
                // direction (0,0,1) and distance 10 give (0,4,10).
                SingletonMonoBehaviour<MainCameraManager>.instance.MoveToSetLookAtPositionFromTime(new Vector3(colosseumData.m_cameraPositionX, colosseumData.m_cameraPositionY, colosseumData.m_cameraPositionZ) - traceOffset + (add2 * traceDistance), 0f, easeType : Ease.Linear);
            }

            // A restored save pushes the additional-content notify state. A fresh entry sends the
            // FadeIn notification directly instead.
            if (SingletonMonoBehaviour<SaveDataManager>.instance.isLoaded)
            {
                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateAdditionalContentNotify());
            }
            else
            {
                SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.FadeIn);
            }

            // isLoaded is cleared here, so the save-restore branches above apply only to the first
            // fade-in after loading. The camera lock set in OnFadeOut is released at the same
            // point.
            SingletonMonoBehaviour<SaveDataManager>.instance.isLoaded = false;
            SingletonMonoBehaviour<MainCameraManager>.instance.cameraLockInvalid = false;

            RenderManager.InitializeSceneStartFadeIn();
        }

        public override IEnumerator MainLoop()
        {
            while (true)
            {
                // The loop ends as soon as a scene change is requested. Otherwise it runs the
                // active state once per frame.
                if (SingletonMonoBehaviour<GameManager>.instance.IsChangeScene()) yield break;
                SingletonMonoBehaviour<GameStateManager>.instance.Run();
                yield return null;
            }
        }

        public override IEnumerator OnFadeOut(string nextSceneName, SceneChangeManager.Scene nextScene)
        {
            // The camera lock is marked invalid and signal effects are disabled for the
            // transition. OnFadeIn resets both.
            SingletonMonoBehaviour<MainCameraManager>.instance.cameraLockInvalid = true;
            SingletonMonoBehaviour<FieldPartyManager>.instance.SetDisableSignalEffect(true);

            // A full teardown happens when leaving to a non-Main scene or when a save is being
            // loaded: BGM and ambience stop, the party is deleted, and Main resources are
            // unloaded. A Main-to-Main move keeps all of these and only sends the MapJump
            // notification.
            if (nextScene != SceneChangeManager.Scene.Main || SingletonMonoBehaviour<SaveDataManager>.instance.isLoaded)
            {
                SingletonMonoBehaviour<SoundManager>.instance.StopBgm();
                SingletonMonoBehaviour<SoundManager>.instance.StopEnvironmentBgm();
                SingletonMonoBehaviour<MainCameraManager>.instance.ClearTarget();
                SingletonMonoBehaviour<FieldPartyManager>.instance.DeleteAll();
                SingletonMonoBehaviour<ResourcesManager>.instance.UnloadCategory(ResourcesLoadCategory.Main);
            }
            else
            {
                SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.MapJump);
            }

            // World-map rendering is terminated on every world-map exit. The minimap is deleted
            // only for the variant that created it.
            if (SceneChangeManager.isWorldMap)
            {
                RenderManager.TerminateWorldMap();

                if (!SceneChangeManager.isWorldMap2)
                {
                    SingletonMonoBehaviour<UiManager>.instance.DeleteMinimapWindow();
                }
            }

            SingletonMonoBehaviour<MainCameraManager>.instance.StopAutoShake();
            SingletonMonoBehaviour<GameManager>.instance.ClearAreaId();
            // Every exit re-enables machinery boost and scan and resets the scan time to zero.
            SingletonMonoBehaviour<GameManager>.instance.SetEnableMachineryBoost(true);
            SingletonMonoBehaviour<GameManager>.instance.SetEnableMachineryScan(true);
            SingletonMonoBehaviour<GameManager>.instance.SetMachineryScanTime(0);
            RenderManager.TerminateScene();
            SingletonMonoBehaviour<EventManager>.instance.DeleteEventColliderAll();
            SingletonMonoBehaviour<FieldEnemyManager>.instance.DeleteAll();
            SingletonMonoBehaviour<FieldNpcManager>.instance.DeleteAll();
            SingletonMonoBehaviour<FieldGimmickManager>.instance.DeleteAll();
            SingletonMonoBehaviour<GenerateSystemManager>.instance.DeleteAll();
            SingletonMonoBehaviour<EffectManager>.instance.UnloadAndClearPoolAll();
            // All states are removed here, and the next OnFadeIn rebuilds the stack from scratch.
            SingletonMonoBehaviour<GameStateManager>.instance.DeleteAll();
            SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskBack.StartFade(0, 0, 0, null, null, null, null);
            // The UI close coroutine is awaited before resource unloading starts.
            yield return StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CloseCoroutine());

            // The next scene name is resolved the same way OnFadeIn resolves its own, so the NPC
            // lookup below matches what will be placed.
            nextSceneName = GameManager.GetPlacementSceneName(nextSceneName);

            // ignoreDic collects the character asset paths of NPCs that will be enabled in the
            // next scene. These paths are excluded from the Field unload below.
            Dictionary<string, bool> ignoreDic = new Dictionary<string, bool>();
            List<MstNpcPlacementData.Param> npcPlacementDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetNpcPlacementData(nextSceneName);
            if (npcPlacementDataList != null)
            {
                for (int i = 0; i < npcPlacementDataList.Count; i++)
                {
                    MstNpcPlacementData.Param npcPlacementData = npcPlacementDataList[i];
                    // NPCs that IsEnable rejects for their time zone, progress range or flags add
                    // no assets to the exclusion set.
                    if (!SingletonMonoBehaviour<PlacementManager>.instance.IsEnable((ExcelDefine.TimeZone)npcPlacementData.m_timeZone, npcPlacementData.m_minProgress, npcPlacementData.m_maxProgress, npcPlacementData.m_enableFlag, npcPlacementData.m_disableFlag))
                    {
                        continue;
                    }

                    MstNpcData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetNpcData(npcPlacementData.m_npcId);
                    // NPC placements whose NPC data is missing are skipped.
                    if (data == null) continue;
                    if (ignoreDic == null) ignoreDic = new Dictionary<string, bool>(64);
                    {
                        string assetPath = SingletonMonoBehaviour<ResourcesManager>.instance.GetCharacterPath(data.m_graphicId) + "_root";
                        // Several NPCs can share a graphic id, and Dictionary.Add would throw on a
                        // duplicate key. Checking ContainsKey first keeps each path to one entry.
                        if (!ignoreDic.ContainsKey(assetPath))
                            ignoreDic.Add(assetPath, true);
                    }
                    {
                        // Both the _root and the _mesh asset of each enabled NPC graphic are kept.
                        string assetPath = SingletonMonoBehaviour<ResourcesManager>.instance.GetCharacterPath(data.m_graphicId) + "_mesh";
                        if (!ignoreDic.ContainsKey(assetPath))
                            ignoreDic.Add(assetPath, true);
                    }
                }
            }

            // Field resources are unloaded with the collected paths excluded. When the next scene
            // has no NPC data, the dictionary is empty and nothing is excluded.
            SingletonMonoBehaviour<ResourcesManager>.instance.UnloadCategory(ResourcesLoadCategory.Field, true, ignoreDic);

            // PlacementManager is uninitialized last, after every manager that placed objects has
            // been cleared.
            SingletonMonoBehaviour<PlacementManager>.instance.UnInitialize();
        }
    }
}
