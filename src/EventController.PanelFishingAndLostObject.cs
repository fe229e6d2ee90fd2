/*
 * Runs three field gimmicks as coroutines on the shared EventController: a panel puzzle (the
 * switch resets it, and a floor panel plays a wrong or correct sequence), a timed fishing
 * minigame, and handing key items to a lost object. The panel and fishing routines raise isRunning
 * and EventManager.instance.isRunningGimmick, and clear them in one shared block at the end. The
 * lost-object routine only uses isRunning. Asset loads go through partial-class helpers that raise
 * m_loadingAssetCount, and each routine waits for it to reach zero before playing anything. The
 * private check methods look up game flow or sub event data by key and trigger, then start that
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// イベントコントローラー基底クラス.
    /// </summary>
    public partial class EventController : PauseMonoBehaviour
    {
        /// <summary>
        /// ギミックの実行.
        /// </summary>
        /// <param name="panel">パネル.</param>
        public IEnumerator Run(FieldGimmickPanel panel)
        {
            // ギミックパネルが無い.
            if (panel == null)
            {
                yield break;
            }
            // 操作キャラがいない.
            FieldCharacter controlCharacter = FieldPartyManager.instance.controlCharacter;
            if (controlCharacter == null)
            {
                yield break;
            }
            // 配置データが無い.
            MstPanelPlacementData.Param placementData = panel.placementData;
            if (placementData == null)
            {
                yield break;
            }

            // ギミックグループ.
            FieldGimmickManager.PanelGroup panelGroup = FieldGimmickManager.instance.GetPanelGroup(placementData.m_groupId);
            // The switch is required because both floor outcomes read
            // panelGroup.m_switch.placementData. A group without a switch ends here, before any
            // flag is raised.
            if (panelGroup == null || panelGroup.m_switch == null)
            {
                yield break;
            }

            // Both flags stay true until the shared block at the end. Every branch below,
            // including answering No and an unknown panel type, falls through to that block, so
            // the flags are cleared.
            isRunning = true;
            EventManager.instance.isRunningGimmick = true;

            // m_panelType comes from master data and is cast to the enum. Any value other than
            // Switch or Floor does nothing, but still sets and clears the flags.
            switch ((ExcelDefine.PanelType)placementData.m_panelType)
            {
                // スイッチパネル.
                case ExcelDefine.PanelType.Switch:
                    {
                        UiCommon.ShowYesNoSelectWindow(MasterDataManager.instance.GetStaticTextData("FLD1401"));
                        // Polls each frame until the yes/no window closes. The answer is then read
                        // back from UiCommon rather than returned.
                        yield return new WaitWhile(() => UiCommon.IsYesNoSelectWindowShowing() == true);
                        if (UiCommon.IsSelectNo() == true)
                        {
                            // Choosing No skips the sound and the reset. This break leaves the
                            // outer switch, so the running flags are still cleared below.
                            break;
                        }

                        SoundManager.instance.PlaySe(528);

                        // Fades the back mask from 0 to 1 over 0.5 seconds and waits for it.
                        // ResetPanel therefore runs while the screen is fully covered, and the
                        // reverse fade reveals the reset state.
                        UiManager.instance.uiFadeMaskBack.StartFade(0.0f, 1.0f, 0.5f);
                        yield return new WaitWhile(() => UiManager.instance.uiFadeMaskBack.fading == true);

                        // ギミックのリセット.
                        FieldGimmickManager.instance.ResetPanel();

                        UiManager.instance.uiFadeMaskBack.StartFade(1.0f, 0.0f, 0.5f);
                        yield return new WaitWhile(() => UiManager.instance.uiFadeMaskBack.fading == true);
                    }
                    break;

                // 床パネル.
                case ExcelDefine.PanelType.Floor:
                    {
                        // The result is computed per group id by FieldGimmickManager. Only Wrong
                        // and Correct start a sequence; any other result hits the default and does
                        // nothing.
                        FieldGimmickManager.PanelResult panelResult = FieldGimmickManager.instance.GetPanelResult(placementData.m_groupId);
                        switch (panelResult)
                        {
                            // 不正解
                            case FieldGimmickManager.PanelResult.Wrong:
                                {
                                    // The helpers LoadResourceAnimation, PlayAnimation, LookAngleY
                                    // and PlayManp find the character by this unique id, not by
                                    // the object.
                                    string controlCharaId = controlCharacter.GetUniqueId();

                                    // Waiting until m_loadingAssetCount drops to zero makes sure
                                    // the effect is loaded before PlayManp uses it later in this
                                    // branch.
                                    LoadResourceEffect("eff_eve_100_00", 1, ResourcesLoadCategory.Event);
                                    yield return new WaitWhile(() => m_loadingAssetCount > 0);


                                    // Machinery characters play a dedicated failure clip. Other
                                    // characters turn their head 45 degrees one way, then 45
                                    // degrees the other way, with pauses between.
                                    if (controlCharacter.isMachinery == true)
                                    {
                                        LoadResourceAnimation(controlCharaId, 0, "f_fail");
                                        yield return new WaitWhile(() => m_loadingAssetCount > 0);

                                        // Waits out any animation transition so the fail clip
                                        // starts from a settled state, then waits for the clip
                                        // itself to finish.
                                        yield return new WaitWhile(() => controlCharacter.animCtrl.isTransition == true);
                                        PlayAnimation(controlCharaId, "f_fail", 0.1f);
                                        yield return new WaitWhile(() => controlCharacter.animCtrl.playing == true);
                                    }
                                    else
                                    {
                                        // 間.
                                        yield return new WaitForSecondsWithPause(0.1f);

                                        // Each LookAngleY is followed by a wait on
                                        // neckController.spinning, so the second turn starts only
                                        // after the first one ends.
                                        LookAngleY(controlCharaId, 45.0f, 0.1f);
                                        yield return new WaitWhile(() => controlCharacter.neckController.spinning == true);

                                        // 間.
                                        yield return new WaitForSecondsWithPause(0.5f);

                                        LookAngleY(controlCharaId, -45.0f, 0.1f);
                                        yield return new WaitWhile(() => controlCharacter.neckController.spinning == true);

                                        // 間.
                                        yield return new WaitForSecondsWithPause(0.7f);
                                    }

                                    // ギミックのリセット.
                                    FieldGimmickManager.instance.ResetPanel();

                                    // 間.
                                    yield return new WaitForSecondsWithPause(0.2f);

                                    // Plays the effect loaded above on the control character,
                                    // together with sound 536, after the panel has been reset.
                                    PlayManp(controlCharaId, "eff_eve_100_00", 0, 0.0f, 0.8f, -1);

                                    SoundManager.instance.PlaySe(536);

                                    // 間.
                                    yield return new WaitForSecondsWithPause(0.5f);
                                    // These two consecutive pausable waits total 1.5 seconds,
                                    // giving the effect and sound time to play before the screen
                                    // fades out.
                                    yield return new WaitForSecondsWithPause(1.0f);

                                    UiManager.instance.uiFadeMaskBack.StartFade(0.0f, 1.0f, 0.5f);
                                    yield return new WaitWhile(() => UiManager.instance.uiFadeMaskBack.fading == true);

                                    if (controlCharacter.isMachinery == false)
                                    {
                                        // Returns the head to its default target over 0.5 seconds
                                        // while the screen is black. This undoes the LookAngleY
                                        // turns, so it is done only for the non-machinery branch
                                        // that made them.
                                        controlCharacter.neckController.ResetTarget(0.5f, false);
                                    }

                                    // 間.
                                    yield return new WaitForSecondsWithPause(1.0f);

                                    // The effect is unloaded by name once it has finished playing
                                    // behind the fade.
                                    ResourcesManager.instance.UnloadEffect("eff_eve_100_00");

                                    // スイッチの位置へパーティーを再配置.
                                    MstPlacementCollisionData.Param collisionData = MasterDataManager.instance.GetPlacementCollisionData(panelGroup.m_switch.placementData.m_param, true);
                                    if (collisionData != null)
                                    {
                                        Vector3 position = new Vector3(collisionData.m_posX, collisionData.m_posY, collisionData.m_posZ);
                                        controlCharacter.SetPosition(position);
                                        controlCharacter.transform.SetEulerAnglesY(collisionData.m_rotY);
                                        // Each party member in characterList is placed at
                                        // formation slot i, built from the control character's
                                        // just-moved transform, and given the same facing.
                                        for (int i = 0; i < FieldPartyManager.instance.characterCount; i++)
                                        {
                                            FieldCharacter character = FieldPartyManager.instance.characterList[i];
                                            character.SetPosition(PlacementManager.GetPlayerPlacementPosition(controlCharacter.transform, i));
                                            character.transform.SetEulerAnglesY(collisionData.m_rotY);
                                        }
                                    }
                                    // Resets the panel camera instantly (0 seconds) and re-targets
                                    // the main camera before the fade-in, so no camera move is
                                    // seen.
                                    panel.ResetCamera(controlCharacter.transform, 0.0f);
                                    MainCameraManager.instance.SetTarget(controlCharacter.transform, true);

                                    UiManager.instance.uiFadeMaskBack.StartFade(1.0f, 0.0f, 0.5f);
                                    yield return new WaitWhile(() => UiManager.instance.uiFadeMaskBack.fading == true);
                                }
                                break;
                            // 正解
                            case FieldGimmickManager.PanelResult.Correct:
                                {
                                    // SE再生.
                                    SoundManager.instance.PlaySe(529);

                                    // Gimmicks are looked up by the switch's placement id. Only
                                    // doors whose doorType is Panel are opened; every other entry
                                    // in the list is skipped.
                                    List<FieldGimmick> gimmickList = FieldGimmickManager.instance.GetGimmickList(panelGroup.m_switch.placementData.m_id);
                                    if (gimmickList.IsNullOrEmpty() == false)
                                    {
                                        // ギミック起動.
                                        for (int i = 0; i < gimmickList.Count; i++)
                                        {
                                            FieldGimmick gimmick = gimmickList[i];
                                            FieldGimmickDoor gimmickDoor = gimmick as FieldGimmickDoor;
                                            if (gimmickDoor != null && gimmickDoor.doorType == FieldGimmickDoor.DoorType.Panel)
                                            {
                                                // For each panel door, the camera moves to it, the
                                                // door is switched on, its animation is waited out,
                                                // and a one-second pause follows. The doors
                                                // therefore open one after another, not together.
                                                yield return StartCoroutine(FieldGimmickManager.instance.SetCameraTarget(gimmick.transform));

                                                gimmick.SetOn(true);

                                                yield return new WaitWhile(() => gimmick.playingAnimation == true);

                                                // 間.
                                                yield return new WaitForSecondsWithPause(1.0f);
                                            }
                                        }
                                        // After the doors, the camera returns to the control
                                        // character over 0.75 seconds. This happens only when the
                                        // gimmick list was non-empty.
                                        panel.ResetCamera(controlCharacter.transform, 0.75f);
                                        yield return new WaitWhile(() => MainCameraManager.instance.moving == true);
                                    }

                                    // リンクしてるパネルはギミック終了判定を無効に.
                                    panelGroup.SetInvalid();

                                    // Stores both the switch and the group's start floor panel as
                                    // on in save data, keyed by their placement ids, so the solved
                                    // state persists.
                                    SingletonMonoBehaviour<SaveDataManager>.instance.SetPanelOn(panelGroup.m_switch.placementData.m_id, true);
                                    SingletonMonoBehaviour<SaveDataManager>.instance.SetPanelOn(panelGroup.m_floorStart.placementData.m_id, true);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    break;

                default:
                    break;
            }

            {
                // Shared exit for every path that raised the flags. Clearing them here ends the
                // gimmick state seen by EventManager.
                isRunning = false;
                EventManager.instance.isRunningGimmick = false;

                yield break;
            }
        }

        /// <summary>
        /// 釣り開始.
        /// </summary>
        /// <param name="fishing">釣り場</param>
        public IEnumerator Run(FieldGimmickFishing fishing)
        {
            // Both early exits happen before any flag is raised.
            if (fishing == null)
            {
                yield break;
            }

            FieldCharacter controlCharacter = FieldPartyManager.instance.controlCharacter;
            if (controlCharacter == null)
            {
                yield break;
            }

            // Unlike the lost-object routine, both flags are raised before the enable check. The
            // disabled-spot path below still reaches the shared exit that clears them.
            isRunning = true;
            EventManager.instance.isRunningGimmick = true;

            // A disabled spot only shows text FLD1701 and waits for the window to close. No count
            // is added and nothing is loaded.
            if (fishing.IsEnable() == false)
            {
                ShowSystemWindow(MasterDataManager.instance.GetStaticTextData("FLD1701"));
                yield return new WaitWhile(() => UiManager.instance.uiSystemWindow.showing == true);
            }
            else
            {
                // The count goes up before the outcome is known, so it counts attempts rather than
                // catches.
                GameManager.instance.AddFishingCount();
                
                // Fades the party out, from alpha 1 to 0 over 1 second, and waits on the control
                // character's color animation.
                FieldPartyManager.instance.SetFadeAlpha(1.0f, 0.0f, 1.0f);
                yield return new WaitWhile(() => controlCharacter.colorController.isAnimation == true);

                // Fishing is always done by character "CP_0001". If it is not in the party, it is
                // spawned at the spot with its saved character index and idle loop. The coroutine
                // waits until creation finishes.
                FieldCharacter fishingCharacter = FieldPartyManager.instance.FindFromCharacterId("CP_0001");
                if (fishingCharacter == null)
                {
                    int characterIndex = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter("CP_0001").characterIndex;

                    AppearanceCharacter("CP_0001", fishing.transform.position.x, fishing.transform.position.y, fishing.transform.position.z, fishing.transform.eulerAngles.y, "f_idleLoop", characterIndex);

                    yield return new WaitWhile(() => FieldPartyManager.instance.creatingCount > 0);

                    // If the spawn produced no character, the party fade is undone and the
                    // coroutine exits early. In that case isRunning and isRunningGimmick are cleared.
                    if (m_characterList.Count > 0)
                    {
                        // The spawned character is read from the first entry of m_characterList.
                        fishingCharacter = m_characterList[0];
                    }
                    else
                    {
                        FieldPartyManager.instance.SetFadeAlpha(0.0f, 1.0f, 1.0f);
                        isRunning = false;
                        EventManager.instance.isRunningGimmick = false;
                        yield break;
                    }
                }
                else
                {
                    // When CP_0001 is in the party but is not the character being controlled, it
                    // is placed on the spot and spun to the spot's facing. When it is the control
                    // character, it walks there below instead.
                    if (fishingCharacter != controlCharacter)
                    {
                        fishingCharacter.SetPosition(fishing.transform.position);
                        fishingCharacter.SpinToAngle(360f * 1.5f, fishing.transform.eulerAngles.y, null, null);

                        yield return new WaitWhile(() => fishingCharacter.transMoveCtrl.moving == true);
                    }
                }

                // 機械種族は待機モーションに差し替え.
                bool characterMachineryFlg = fishingCharacter.isMachinery;
                // The machinery flag is kept so SetMachinery(1, ...) at the end can undo this
                // SetMachinery(0, ...).
                if (characterMachineryFlg == true)
                {
                    SetMachinery(0, "CP_0001");
                }

                // 移動.
                controlCharacter.MoveToPos(MasterDataManager.instance.GetGlobalFieldData().m_fieldWalkSpeed, fishing.transform.position);
                // The control character walks to the spot at the global field walk speed, then
                // spins to the spot's Y angle. Each move is awaited before the next starts.
                yield return new WaitWhile(() => controlCharacter.transMoveCtrl.moving == true);

                controlCharacter.SpinToAngle(360f * 1.5f, fishing.transform.eulerAngles.y, null, null);
                yield return new WaitWhile(() => controlCharacter.transMoveCtrl.spinning == true);

                // Fades CP_0001 in from 0 to 1 over 1 second while the assets load. Its completion
                // is awaited after the loads.
                FadeObject("CP_0001", 0.0f, 1.0f, 1.0f);

                // All five fishing clips and three effects are queued first and awaited together,
                // so no later play call finds an asset missing.
                LoadResourceAnimation("CP_0001", 0, "f_fishingStart");
                LoadResourceAnimation("CP_0001", 0, "f_fishingLoop");
                LoadResourceAnimation("CP_0001", 0, "f_fishingHitLoop");
                LoadResourceAnimation("CP_0001", 0, "f_fishingGood");
                LoadResourceAnimation("CP_0001", 0, "f_fishingBad");

                LoadResourceEffect("eff_eve_110035_0_0", 1, ResourcesLoadCategory.Event);
                LoadResourceEffect("eff_eve_110035_0_1", 1, ResourcesLoadCategory.Event);
                LoadResourceEffect("eff_eve_110035_0_2", 1, ResourcesLoadCategory.Event);

                yield return new WaitWhile(() => m_loadingAssetCount > 0);

                yield return new WaitWhile(() => fishingCharacter.animCtrl.isTransition == true);
                yield return new WaitWhile(() => fishingCharacter.colorController.isAnimation == true);

                // マークの位置
                Vector3 floatPos = new Vector3(0.0f, 0.0f, 8.0f);
                // The float mark sits 8 units ahead of the fishing character in its local space,
                // and its height is replaced by the spot's m_floatOffsetY. For example, a
                // character at the origin facing +X gives (8, offsetY, 0).
                floatPos = fishingCharacter.transform.TransformPoint(floatPos);
                floatPos.y = fishing.placementData.m_floatOffsetY;

                PlayAnimation("CP_0001", "f_fishingStart", 0.1f);
                // Sound 589 plays 0.6 seconds into the start clip, and the loop clip begins once
                // that clip has ended.
                yield return new WaitForSecondsWithPause(0.6f);

                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(589);
                yield return new WaitWhile(() => fishingCharacter.animCtrl.playing == true);

                PlayAnimation("CP_0001", "f_fishingLoop", 0.1f);

                PlayEffect("eff_eve_110035_0_0", floatPos.x, floatPos.y, floatPos.z, "eff_eve_110035_0_0");
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(588);

                // fishUpFlg is set only inside the wait predicate below, and it decides between
                // the catch branch and the escape branch.
                bool fishUpFlg = false;

                // hitTimer is a random delay, between the spot's minimum and maximum, before the
                // bite. inputEnableTimer is how long the player has to react after the bite.
                float hitTimer = Common.RandomRange(fishing.placementData.m_minHitTime, fishing.placementData.m_maxHitTime);
                float inputEnableTimer = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_fishingInputTime;
                int loopSeIndex = 0;
                // The predicate runs every frame, and the wait ends when it returns false. Example
                // with hitTimer 3 and input time 1.5: pressing Circle at 2 seconds ends with no
                // catch, pressing at 3.5 seconds catches, and not pressing ends as an escape at
                // about 4.5 seconds.
                yield return new WaitWhile(() =>
                {
                    if (SingletonMonoBehaviour<GameManager>.instance.IsInputButton(KeyConfig.Circle) == true)
                    {
                        // A press after the bite is a catch and stops the bite effect and sounds.
                        // A press before the bite ends the wait with fishUpFlg still false. The
                        // float effect is stopped in both cases.
                        if (hitTimer <= 0.0f)
                        {
                            StopEffect("eff_eve_110035_0_1");

                            SingletonMonoBehaviour<SoundManager>.instance.StopSe(586);
                            SingletonMonoBehaviour<SoundManager>.instance.StopSeLoop(loopSeIndex);
                            fishUpFlg = true;
                        }
                        StopEffect("eff_eve_110035_0_0");
                        return false;
                    }
                    else
                    {
                        if (hitTimer > 0.0f)
                        {
                            // hitTimer counts down by GameManager's deltaTime, and returning true
                            // keeps the wait going.
                            hitTimer -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                            return true;
                        }

                        // Checking the current clip name makes the bite setup run once. The first
                        // frame after hitTimer reaches zero switches the animation, effect and
                        // sounds, and later frames skip this block.
                        if (fishingCharacter.animCtrl.GetPlayingAnimationClipName() != "f_fishingHitLoop")
                        {
                            StopEffect("eff_eve_110035_0_0");

                            PlayAnimation("CP_0001", "f_fishingHitLoop", 0.1f);
                            PlayEffect("eff_eve_110035_0_1", floatPos.x, floatPos.y, floatPos.z, "eff_eve_110035_0_1");
                            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(586);
                            // The loop sound's index is kept so both exits from the wait can stop
                            // it with StopSeLoop.
                            loopSeIndex = SingletonMonoBehaviour<SoundManager>.instance.PlaySeLoop(590, null);
                        }

                        // This countdown starts only after the bite. When it reaches zero the wait
                        // ends and the attempt counts as an escape.
                        inputEnableTimer -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                        if (inputEnableTimer <= 0.0f)
                        {
                            StopEffect("eff_eve_110035_0_1");

                            SingletonMonoBehaviour<SoundManager>.instance.StopSe(586);
                            SingletonMonoBehaviour<SoundManager>.instance.StopSeLoop(loopSeIndex);
                            return false;
                        }
                    }

                    return true;
                });

                // イベント参照チェック
                Action eventCheckCall = null;

                // 釣り上げ
                if (fishUpFlg == true)
                {
                    // On a catch, sound 584 plays 1.15 seconds into the good clip.
                    SingletonMonoBehaviour<SoundManager>.instance.PlaySe(587);
                    PlayAnimation("CP_0001", "f_fishingGood", 0.1f);
                    PlayEffect("eff_eve_110035_0_2", floatPos.x, floatPos.y, floatPos.z);
                    yield return new WaitForSecondsWithPause(1.15f);

                    SingletonMonoBehaviour<SoundManager>.instance.PlaySe(584);
                    yield return new WaitWhile(() => fishingCharacter.animCtrl.playing == true);

                    // アイテム付与確認
                    List<MstPresentData.Param> presentDataList = ItemCommon.GetDropItemList(fishing.placementData.m_presentId);
                    // itemData is set only when the first drop is a Material or Ingredient item.
                    // Other categories go to the generic window below.
                    MstItemMaterialData.Param itemData = null;
                    if(presentDataList.IsNullOrEmpty() == false)
                    {
                        if (ItemCommon.GetCategory(presentDataList[0].m_itemId) == ItemCategory.Material ||
                            ItemCommon.GetCategory(presentDataList[0].m_itemId) == ItemCategory.Ingredient)
                        {
                            itemData = SingletonMonoBehaviour<MasterDataManager>.instance.GetItemMaterialData(presentDataList[0].m_itemId);
                        }
                    }

                    // 魚だった場合
                    if(itemData != null && itemData.m_sizeMin > 0 )
                    {
                        // サイズを決定
                        int size = 0;
                        // An item with equal minimum and maximum always gets that size. Otherwise
                        // a weighted pick is made over every size from minimum to maximum.
                        if (itemData.m_sizeMin == itemData.m_sizeMax)
                        {
                            size = itemData.m_sizeMin;
                        }
                        else
                        {
                            // One weight per size, rising from 1 toward m_rateMax at m_rateMaxSize
                            // and falling after it. Example: min 10, max 14, rateMaxSize 12 and
                            // rateMax 5 give diff 2 and weights 1, 2.67, 5, 3, 1 for sizes 10 to
                            // 14.
                            float[] rate = new float[itemData.m_sizeMax - itemData.m_sizeMin + 1];
                            var diff = itemData.m_rateMaxSize - itemData.m_sizeMin;
                            for (var i = 0; i < rate.Length; i++)
                            {
                                if (i < diff)
                                {
                                    float blance = ((float)itemData.m_rateMax / (diff + 1));
                                    rate[i] = 1 + (blance * i);
                                }
                                else
                                {
                                    float blance = (float)((itemData.m_rateMax - 1) / (float)(itemData.m_sizeMax - itemData.m_rateMaxSize));
                                    rate[i] = itemData.m_rateMax + (blance * (diff - i));
                                }
                            }

                            // The value from Common.RandomChoose is treated as an offset into rate
                            // and shifted by m_sizeMin. In the example, a pick of 2 gives size 12.
                            size = Common.RandomChoose(rate);
                            size += itemData.m_sizeMin;
                        }
                        // The caught size is saved per item id, then shown in the fishing window.
                        SingletonMonoBehaviour<SaveDataManager>.instance.SetFishSize(itemData.m_id, size);

                        ShowSystemWindowFromFishingData(itemData.m_id, size);
                        yield return new WaitWhile(() => UiManager.instance.uiSystemWindow.showing == true);
                    }
                    else
                    {
                        // A drop that is not a sized fish shows the fishing window with only the
                        // first item's id.
                        ShowSystemWindowFromFishingData(presentDataList[0].m_itemId);
                        yield return new WaitWhile(() => UiManager.instance.uiSystemWindow.showing == true);
                    }

                    // Items are added only when IsEnableObtain allows it. Otherwise the present
                    // list window is shown and no access event is queued.
                    bool isEnableObtain = ItemCommon.IsEnableObtain(presentDataList);
                    if (isEnableObtain == true)
                    {
                        SingletonMonoBehaviour<ItemManager>.instance.AddItem(presentDataList, null, null, false);

                        // イベント参照
                        eventCheckCall = () =>
                        {
                            GimmickAccessEventCheck(fishing.placementData.m_id);
                        };
                    }
                    else
                    {
                        ShowSystemWindowFromPresentList(presentDataList, false);
                        yield return new WaitWhile(() => UiManager.instance.uiSystemWindow.showing == true);
                    }
                }
                // 逃げられた
                else
                {
                    // On an escape, sound 585 plays 1.7 seconds into the bad clip, followed by
                    // message FLD1702.
                    PlayAnimation("CP_0001", "f_fishingBad", 0.1f);
                    yield return new WaitForSecondsWithPause(1.7f);

                    SingletonMonoBehaviour<SoundManager>.instance.PlaySe(585);
                    yield return new WaitWhile(() => fishingCharacter.animCtrl.playing == true);

                    ShowSystemWindow(MasterDataManager.instance.GetStaticTextData("FLD1702"));
                    yield return new WaitWhile(() => UiManager.instance.uiSystemWindow.showing == true);

                    // イベント参照
                    eventCheckCall = () =>
                    {
                        // The failure event is keyed on the spot's placement id and deferred in
                        // the same way as the catch case.
                        GimmickFailureEventCheck(fishing.placementData.m_id);
                    };
                }

                // CP_0001 fades out, and the fade is awaited before the Event category, which
                // holds the clips and effects loaded above, is unloaded.
                FadeObject("CP_0001", 1.0f, 0.0f, 1.0f);
                yield return new WaitWhile(() => fishingCharacter.colorController.isAnimation == true);

                // リソースのアンロード
                ResourcesManager.instance.UnloadCategory(ResourcesLoadCategory.Event, false, null);

                // Runs after the fade-out, so the removal is not seen.
                DisappearCharacter();

                // 機械種族フラグを戻す.
                if (characterMachineryFlg == true)
                {
                    SetMachinery(1, "CP_0001");
                }

                // プレイヤーを再配置.
                List<FieldCharacter> playerList = FieldPartyManager.instance.characterList;
                // Party members other than the control character are placed around the fishing
                // spot, using their own characterIndex as the slot, and take the spot's rotation.
                // The control character stays where it walked.
                for (var i = 0; i < playerList.Count; i++)
                {
                    FieldCharacter character = playerList[i];
                    
                    // 操作キャラは再配置しない.
                    if (character == FieldPartyManager.instance.controlCharacter)
                    {
                        continue;
                    }

                    character.SetPosition(PlacementManager.GetPlayerPlacementPosition(fishing.transform, character.characterIndex));
                    character.transform.rotation = fishing.transform.rotation;
                }

                // Fades the party back in, reversing the fade-out at the start of the attempt.
                FieldPartyManager.instance.SetFadeAlpha(0.0f, 1.0f, 1.0f);

                // ギミック終了処理.
                fishing.OnFinish();

                // イベント参照
                eventCheckCall.Call();
            }

            {
                // Shared exit for both the disabled-spot path and the completed attempt.
                isRunning = false;
                EventManager.instance.isRunningGimmick = false;

                yield break;
            }
        }

        /// <summary>
        /// 落し物の実行.
        /// </summary>
        /// <param name="lostObject">落し物</param>
        public IEnumerator Run(FieldGimmickLostObject lostObject)
        {
            // 落し物を調べてない.
            if (lostObject == null)
            {
                // A null object exits before isRunning is set. This routine never touches
                // isRunningGimmick.
                yield break;
            }

            isRunning = true;

            // Only objects with a key present list run the hand-over. Without one, the routine
            // goes straight to clearing isRunning.
            List<MstPresentData.Param> keyPresentList = lostObject.GetKeyPresentList();
            if (keyPresentList.IsNullOrEmpty() == false)
            {
                int selectIndex = 0;
                // Runs the selection coroutine with the lost text id and the key list, and the
                // callback stores the chosen index. A negative index is treated as no selection.
                yield return StartCoroutine(Run(lostObject.GetLostTextId(), keyPresentList, (ret) =>
                {
                    selectIndex = ret;
                }));
                // On cancel, the failure event is checked first, and the cancel event only if that
                // did not start. The two differ only in whether the generate window has free place
                // slots, so at most one of them can start.
                if (selectIndex < 0)
                {
                    // バナーイベントチェック.
                    if (ReverseFailureEventCheck(lostObject.GetLostFlag()) == false)
                    {
                        // バナーキャンセルイベントチェック.
                        ReverseCancelEventCheck(lostObject.GetLostFlag());
                    }

                    isRunning = false;
                    yield break;
                }

                // The current trace target is saved before the camera moves, so ResetCameraTarget
                // can return to it afterwards.
                Transform transTraceTarget = MainCameraManager.instance.transTraceTarget;
                if (lostObject.isDisableFocus == false)
                {
                    yield return StartCoroutine(FieldGimmickManager.instance.SetCameraTarget(lostObject.transform));
                }

                {
                    // This callback hides every renderer under the object and is passed to
                    // GenerateAnimationCoroutine as its ping-pong callback.
                    Action pingPongCallback = () =>
                    {
                        Renderer[] renderers = lostObject.GetComponentsInChildren<Renderer>();
                        if (renderers.IsNullOrEmpty() == false)
                        {
                            for (int i = 0; i < renderers.Length; i++)
                            {
                                renderers[i].enabled = false;
                            }
                        }
                    };
                    yield return StartCoroutine(GenerateAnimationCoroutine(lostObject, null, pingPongCallback));
                }

                // The key items are removed only after the animation. The release is saved by
                // placement id before the object is marked released in the scene.
                SingletonMonoBehaviour<ItemManager>.instance.SubItem(keyPresentList);

                SingletonMonoBehaviour<SaveDataManager>.instance.SetLostObjectReleaseKey(lostObject.placementId, true);

                lostObject.SetLostRelease();

                // The camera returns to the saved target before the object is switched on and the
                // reverse event check runs.
                yield return StartCoroutine(FieldGimmickManager.instance.ResetCameraTarget(transTraceTarget));

                lostObject.SetOn(true);

                // バナーイベントチェック.
                ReverseEventCheck(lostObject.GetLostFlag());
            }

            {
                // Shared exit that clears isRunning for the completed hand-over and for objects
                // without keys.
                isRunning = false;
                yield break;
            }
        }

        /// <summary>
        /// ギミックアクセスイベントチェック.
        /// </summary>
        /// <param name="criteria">参照キー</param>
        private bool GimmickAccessEventCheck(string criteria)
        {
            // A null or empty key returns false without any lookup. The other checks below follow
            // the same guard.
            if(criteria.IsNullOrEmpty() == true)
            {
                return false;
            }
            return EventDataCheck(criteria, ExcelDefine.EventTrigger.GimmickAccess);
        }

        /// <summary>
        /// ギミック失敗決定イベントチェック.
        /// </summary>
        /// <param name="criteria">参照キー</param>
        private bool GimmickFailureEventCheck(string criteria, Action eventEndCallback = null)
        {
            if (criteria.IsNullOrEmpty() == true)
            {
                return false;
            }
            return EventDataCheck(criteria, ExcelDefine.EventTrigger.GimmickFailure, eventEndCallback);
        }

        /// <summary>
        /// 断片決定後イベントチェック.
        /// </summary>
        /// <param name="criteria">参照キー</param>
        private bool ReverseEventCheck(string[] criteria)
        {
            if (criteria.IsNullOrEmpty() == true)
            {
                return false;
            }
            // Only the first element of the flag array is used as the event key.
            return EventDataCheck(criteria[0], ExcelDefine.EventTrigger.Reverse);
        }

        /// <summary>
        /// 断片決定失敗イベントチェック.
        /// </summary>
        /// <param name="criteria">参照キー</param>
        private bool ReverseFailureEventCheck(string[] criteria)
        {
            if (criteria.IsNullOrEmpty() == true)
            {
                return false;
            }

            // 設置枠に空きが無い場合に、決定イベントをチェック.
            if(UiManager.instance.uiGenerateSystemWindow.selectIndex < 0 &&
                UiManager.instance.uiGenerateSystemWindow.enablePlaceCount <= 0 &&
                EventDataCheck(criteria[0], ExcelDefine.EventTrigger.ReverseFailure) == true)
            {
                // Reached only when nothing was selected, no place slot is free, and
                // EventDataCheck started an event. Because && short-circuits, the event lookup
                // runs only after both window checks pass. The generate window is then deleted.
                UiManager.instance.DeleteGenerateSystemWindow();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 断片決定キャンセルイベントチェック.
        /// </summary>
        /// <param name="criteria">参照キー</param>
        private bool ReverseCancelEventCheck(string[] criteria)
        {
            if (criteria.IsNullOrEmpty() == true)
            {
                return false;
            }

            // 設置枠空き枠ありのキャンセルでイベントチェック.
            if (UiManager.instance.uiGenerateSystemWindow.selectIndex < 0 &&
                UiManager.instance.uiGenerateSystemWindow.enablePlaceCount > 0 &&
                EventDataCheck(criteria[0], ExcelDefine.EventTrigger.ReverseCancel) == true)
            {
                // Same as the failure check, but requires at least one free place slot. The window
                // is deleted only when an event actually started.
                UiManager.instance.DeleteGenerateSystemWindow();
                return true;
            }
            return false;
        }

        /// <summary>
        /// スニーキングイベントチェック.
        /// </summary>
        /// <param name="criteria">参照キー</param>
        private bool SneakingEventCheck(string criteria)
        {
            if (criteria.IsNullOrEmpty() == true)
            {
                return false;
            }
            return EventDataCheck(criteria, ExcelDefine.EventTrigger.Sneaking);
        }

        /// <summary>
        /// イベントデータの確認.
        /// </summary>
        /// <param name="criteria">参照キー</param>
        /// <param name="trigger">発生タイプ</param>
        /// <param name="eventEndCallback">コールバック関数</param>
        private bool EventDataCheck(string criteria, ExcelDefine.EventTrigger trigger, Action eventEndCallback = null)
        {
            // Game flow data is checked first, and sub event flow data only when no game flow
            // entry matches the key and trigger. The match is stored in the matching running field
            // before the end callback is set and the event is run by id.
            MstGameFlowData.Param data = EventManager.instance.GetGameFlowData(criteria, trigger);
            if (data != null)
            {
                EventManager.instance.runningGameFlowParam = data;

                // イベント終了時コールバックをセット.
                EventManager.instance.SetEventEndCallback(eventEndCallback, true);

                EventManager.instance.Run(data.m_id);
                return true;
            }

            data = EventManager.instance.GetSubEventFlowData(criteria, trigger);
            if (data != null)
            {
                EventManager.instance.runningSubEventParam = data;

                // イベント終了時コールバックをセット.
                EventManager.instance.SetEventEndCallback(eventEndCallback, true);

                EventManager.instance.Run(data.m_id);
                return true;
            }

            // Returns false when neither table has an entry, which lets a caller try another
            // trigger, as the lost-object cancel does.
            return false;
        }
    }
}
