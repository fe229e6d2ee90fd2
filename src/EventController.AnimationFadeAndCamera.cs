/*
 * Provides EventController's commands for character animation, enemy death staging, runtime mesh
 * spawning, machinery boarding, screen fades, colour filters and camera control. The int flags and
 * LuaTable arrays these commands take are read through m_lua. Most commands find their target with
 * FindObject or FindCharacter by id and index, and return silently when nothing matches. Shared
 * members tie the commands together. m_filterCoroutine holds the running filter tween, so a new
 * fade, sepia or monochrome call stops the previous one. m_isColorRateFade sends FadeIn to the
 * filter path only after a masked FadeOut. m_filterMaskObjectList tracks per-object masks, and
 * m_loadingAssetCount counts mesh loads in flight.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NLua;

namespace Garveto
{
    //=========================================================
    // class  EventController
    //---------------------------------------------------------
    public partial class EventController : PauseMonoBehaviour
    {
        //---------------------------------------------------------
        // @brief    名前の一致するキャラ・オブジェクトにアニメーション再生命令を出す
        //---------------------------------------------------------
        public void PlayAnimation(string id, string stateName, float crossFadeDuration = 0.1f, string motionEnd = null, int index = 0,
                                        string targetCharacterId = null, int targetCharacterIndex = 0, string motion3 = null, EventObject character = null)
        {
            // Resolves the target and wires an optional chain of follow-up states. It then plays
            // stateName through a per-object EventCharacterMotionController when master data has
            // motion entries for that name, and directly on the animator otherwise. An empty
            // stateName does nothing, not even the end-list bookkeeping below.
            if (stateName.IsNullOrEmpty())
            {
                return;
            }

            // An object passed in by the chained follow-up call is reused as it is, so the chain
            // keeps acting on the same instance instead of searching by id and index again.
            character = (character != null) ? character : FindObject(id, index);
            if (character == null)
            {
                return;
            }

            // Objects without an animation controller are ignored; every later step assumes
            // animCtrl is present.
            if (character.animCtrl == null)
            {
                return;
            }

            // Follow-ups chain by shifting arguments: the callback replays with motionEnd as the
            // state, motion3 as its follow-up, and no target character. Example: stateName walk,
            // motionEnd stop, motion3 idle plays walk, then stop with idle pending, then idle with
            // nothing pending. That last call takes the else branch and drops the object from
            // m_endAnimationObjectList.
            Action motionEndAction = null;
            if (!motionEnd.IsNullOrEmpty())
            {
                motionEndAction = () =>
                {
                    PlayAnimation(id, motionEnd, crossFadeDuration, motion3, index, null, 0, null, character);
                };

                // The object is listed as having a follow-up still to play; a later call without
                // motionEnd removes it again in the branch below.
                m_endAnimationObjectList.SafeAdd(character);
            }
            else
            {
                if (m_endAnimationObjectList != null && m_endAnimationObjectList.Contains(character))
                {
                    m_endAnimationObjectList.Remove(character);
                }
            }

            // A non-empty motion data list for the state name selects the controller path. An
            // empty or missing list falls back to playing the name directly as an animator state.
            var motionDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetMotionData(stateName);
            if (!motionDataList.IsNullOrEmpty())
            {
                // One controller per object is kept in m_charaMotionCtrlList and reused, so it is
                // only created the first time a given object plays motion data.
                var charaMotionCtrl = m_charaMotionCtrlList.Find((ctrl) => ctrl.fieldCharacter == character);
                if (charaMotionCtrl == null)
                {
                    charaMotionCtrl = new EventCharacterMotionController(character);
                    m_charaMotionCtrlList.SafeAdd(charaMotionCtrl);
                }

                // The controller is re-initialized on every call with the optional target object
                // before the motion starts. That target is null when targetCharacterId is empty.
                charaMotionCtrl.Initialize(targetCharacterId.IsNullOrEmpty() ? null : FindObject(targetCharacterId, targetCharacterIndex));
                charaMotionCtrl.PlayMotion(stateName, motionEndAction);
            }
            else
            {
                // On this path crossFadeDuration applies and the follow-up runs as the finish
                // callback; no start callback is passed.
                PlayAnimation(character, stateName, crossFadeDuration, null, motionEndAction);
            }

            // The object is recorded in m_characterList through an as-cast, which yields null for
            // an EventObject that is not a FieldCharacter.
            m_characterList.SafeAdd(character as FieldCharacter);
        }

        //---------------------------------------------------------
        // @brief    現在再生中のアニメーション名を取得する
        //---------------------------------------------------------
        public string GetPlayingAnimationName(string id, int index = 0)
        {
            // Uses FindCharacter, so only field characters match, and returns null when none does.
            // Otherwise the name comes from the controller's currently playing clip.
            FieldCharacter character = FindCharacter(id, index);
            if (character == null)
            {
                return null;
            }

            return character.animCtrl.GetPlayingAnimationClipName();
        }

        //---------------------------------------------------------
        // @brief  アニメーション終了待機
        // @param  id                   対象の名前
        // @param  waitAnimationName    待機対象のアニメーション名
        // @param  index                対象のキャラ・オブジェクトが複数あった時の曖昧な指定
        //---------------------------------------------------------
        public void WaitPlayAnimation(string id, string waitAnimationName, int index = 0)
        {
            // Registers a wait on one object's animation. Both an id and a name are required, or
            // the call does nothing.
            if (id.IsNullOrEmpty() || waitAnimationName.IsNullOrEmpty())
            {
                return;
            }

            EventObject character = FindObject(id, index);
            if (character == null)
            {
                return;
            }

            // When master data defines motions for the given name, the wait is keyed to the first
            // entry's m_motionName, matching the name PlayAnimation resolves through the
            // controller path. Otherwise the name is used as an animator state unchanged.
            string convertMotionName = waitAnimationName;
            var motionDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetMotionData(waitAnimationName);
            if (!motionDataList.IsNullOrEmpty())
            {
                convertMotionName = motionDataList[0].m_motionName;
            }

            // Only one pending wait per object is allowed. The entry stores the converted name and
            // whether animCtrl treats it as a static clip. A second request for the same object is
            // logged as an error and dropped, leaving the first wait in place.
            if (!m_waitAnimationEnd.ContainsKey(character))
            {
                WaitAnimationInfo info = new WaitAnimationInfo(convertMotionName, character.animCtrl.IsStaticClip(convertMotionName));
                m_waitAnimationEnd.Add(character, info);
            }
            else
            {
                Debug.LogError("WaitPlayAnimation:【" + id + "】is already waiting for [" + waitAnimationName + "]");
            }
        }

        //---------------------------------------------------------
        // @brief  アニメーション一時停止
        // @param  id     対象の名前
        // @param  index  対象のキャラ・オブジェクトが複数あった時の曖昧な指定
        //---------------------------------------------------------
        public void PauseAnimation(string id, int index = 0)
        {
            // Acts on the object's animation controller only; an unmatched id or index is ignored.
            EventObject character = FindObject(id, index);
            if (character == null)
            {
                return;
            }

            character.animCtrl.Pause();
        }

        //---------------------------------------------------------
        // @brief  一時停止しているアニメーション再開
        // @param  id     対象の名前
        // @param  index  対象のキャラ・オブジェクトが複数あった時の曖昧な指定
        //---------------------------------------------------------
        public void ResumeAnimation(string id, int index = 0)
        {
            // Counterpart of PauseAnimation, resolving the object the same way before resuming its
            // controller.
            EventObject character = FindObject(id, index);
            if (character == null)
            {
                return;
            }

            character.animCtrl.Resume();
        }

        //---------------------------------------------------------
        // @brief  アニメーション CullingMode 切り替え
        // @param  id     対象の名前
        // @param  mode   AlwaysAnimate:0 CullUpdateTransforms:1 CullCompletely:2
        // @param  index  対象のキャラ・オブジェクトが複数あった時の曖昧な指定
        //---------------------------------------------------------
        public void SetAnimeCullingMode(string id, int mode, int index = 0)
        {
            // Objects without an animation controller keep their current culling mode.
            EventObject character = FindObject(id, index);
            if (character == null)
            {
                return;
            }

            var animCtrl = character.animCtrl;
            if (animCtrl != null)
            {
                AnimatorCullingMode setMode = AnimatorCullingMode.CullUpdateTransforms;
                // Maps the script integer to a Unity culling mode: 0 is AlwaysAnimate, 1 is
                // CullUpdateTransforms and 2 is CullCompletely. Any other value, such as -1 or 5,
                // falls back to CullUpdateTransforms.
                switch (mode)
                {
                    case 0:
                        setMode = AnimatorCullingMode.AlwaysAnimate;
                        break;
                    case 1:
                        setMode = AnimatorCullingMode.CullUpdateTransforms;
                        break;
                    case 2:
                        setMode = AnimatorCullingMode.CullCompletely;
                        break;
                    default:
                        setMode = AnimatorCullingMode.CullUpdateTransforms;
                        break;
                }

                character.SetAnimatorCullingMode(setMode);
            }
        }

        //---------------------------------------------------------
        // @brief    キャラにアニメーション再生命令を出す(オーバライド用)
        // @param    character            対象のキャラ・オブジェクト
        // @param    stateName            アニメーションステート名
        // @param    crossFadeDuration    アニメーション遷移時間
        //---------------------------------------------------------
        private void PlayAnimation(EventObject character, string stateName, float crossFadeDuration = 0.1f, Action onStart = null, Action onFinish = null)
        {
            // Chooses between the object's base state and an override clip by asking animCtrl
            // whether stateName is a static clip. Both calls receive the same remaining arguments,
            // so only the playback route differs.
            if (character.animCtrl.IsStaticClip(stateName))
            {
                character.PlayAnimation(stateName, true, crossFadeDuration, 1.0f, 0.0f, onStart, onFinish);
            }
            else
            {
                character.PlayOverrideAnimation(stateName, true, crossFadeDuration, 1.0f, 0.0f, onStart, onFinish);
            }
        }

        //---------------------------------------------------------
        // @brief    指定したIdのEnemyオブジェクトをActiveにする
        // @param    id       対象の名前
        //---------------------------------------------------------
        public GameObject SetEnemyGroupActive(string id, int active)
        {
            // Looks the group up in FieldEnemyManager by id; a missing group returns null and
            // nothing changes. Any positive active value shows the group and zero or below hides
            // it. The group object is returned in both cases.
            GameObject setActiveGroup = SingletonMonoBehaviour<FieldEnemyManager>.instance.GetGroupObject(id);
            if (setActiveGroup == null)
            {
                return null;
            }

            setActiveGroup.SetActive(active > 0 ? true : false);
            return setActiveGroup;
        }

        public void EnemyBossDeadActing(string id, int index = 0, int deathType = 0)
        {
            // Boss and common death staging share one pattern. The character is added to
            // m_characterList and m_enemyDeath is raised before the sequence starts. The
            // completion callback passed to the character lowers m_enemyDeath again.
            FieldCharacter character = FindCharacter(id, index);
            if (character == null)
            {
                return;
            }

            m_characterList.SafeAdd(character);
            m_enemyDeath = true;
            // deathType is cast straight to ExcelDefine.EnemyDeathType, so the integer has to be a
            // value of that enum; bosses default to 0.
            character.EnemyBossDeadActing(() =>
            {
                m_enemyDeath = false;
            }, (ExcelDefine.EnemyDeathType)deathType);
        }

        public void EnemyCommonDeadActing(string id, int index = 0, int deathType = 3)
        {
            // Same flow as EnemyBossDeadActing, but through EnemyCommonDeadActing with a fixed
            // 0.25f argument and a default death type of 3.
            FieldCharacter character = FindCharacter(id, index);
            if (character == null)
            {
                return;
            }
            
            m_characterList.SafeAdd(character);
            m_enemyDeath = true;
            character.EnemyCommonDeadActing(() =>
            {
                m_enemyDeath = false;
            }, 0.25f, (ExcelDefine.EnemyDeathType)deathType);
        }



        //---------------------------------------------------------
        // @brief    名前のキャラ物体生成
        //---------------------------------------------------------
        public void CreateMesh(string graphicId, float posX = 0.0f, float posY = 0.0f, float posZ = 0.0f, float angleX = 0.0f, float angleY = 0.0f, float angleZ = 0.0f, string parentId = null, string nodeName = null, int index = 0,
            string gameObjectName = null, string layerName = "Default", int setLayerChildAll = 0, int active = 0)
        {
            // parent stays null when no parentId is given. If parentId is given but no object
            // matches, the method returns before anything is loaded or counted. index selects
            // among parent objects sharing parentId, not among spawned meshes.
            Transform parent = null;
            if (!parentId.IsNullOrEmpty())
            {
                EventObject parentObject = FindObject(parentId, index);
                if (parentObject == null)
                {
                    return;
                }

                // With nodeName, the parent is the descendant found by FindInChildren under the
                // matched object; without it, the matched object's own transform is used.
                if (!nodeName.IsNullOrEmpty())
                {
                    parent = parentObject.transform.FindInChildren(nodeName);
                }
                else
                {
                    parent = parentObject.transform;
                }
            }

            // Script integers become flags, and any positive value means true. Because active
            // defaults to 0, the mesh ends up inactive unless a positive value is passed.
            Vector3 pos = new Vector3(posX, posY, posZ);
            Vector3 rot = new Vector3(angleX, angleY, angleZ);
            bool isActive = (active > 0) ? true : false;
            bool isSetLayerAll = (setLayerChildAll > 0) ? true : false;
            // m_loadingAssetCount is raised before the coroutine starts and lowered in the finish
            // callback. CreateMeshCoroutine invokes that callback on both its early-exit and
            // normal paths, so each increment here is matched by one decrement once the coroutine
            // ends.
            m_loadingAssetCount++;
            StartCoroutine(CreateMeshCoroutine(graphicId, pos, rot, parent, gameObjectName, layerName, isSetLayerAll, isActive, () =>
              {
                  m_loadingAssetCount--;
              }));
        }

        private IEnumerator CreateMeshCoroutine(string graphicId, Nullable<Vector3> pos = null, Nullable<Vector3> angle = null, Transform parent = null, string gameObjectName = null, string layerName = "Default", bool setLayerChildAll = false, bool active = false, Action finish = null)
        {
            // go is only assigned inside the load callback, so after the yield it is still null if
            // no prefab arrived.
            GameObject go = null;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadCharacterMesh(
                graphicId,
                (filePath, prefab) =>
                {
                    if (prefab != null)
                    {
                        go = Common.CreateGameObject(prefab, parent, false, false);
                        // Local position and Euler angles fall back to zero when their nullable
                        // arguments carry no value.
                        go.transform.localPosition = (!pos.HasValue) ? Common.VECTOR3_ZERO : pos.Value;
                        go.transform.localEulerAngles = (!angle.HasValue) ? Common.VECTOR3_ZERO : angle.Value;
                        // The layer is looked up by name and set on the root. With
                        // setLayerChildAll, SetLayerChildAll also pushes the same layer to the
                        // descendants; otherwise only the root changes layer.
                        int layer = LayerMask.NameToLayer(layerName);
                        go.layer = layer;
                        if (setLayerChildAll)
                        {
                            SetLayerChildAll(go, layer);
                        }
                        // An empty gameObjectName keeps whatever name the instantiated object
                        // already has.
                        go.name = (!gameObjectName.IsNullOrEmpty()) ? gameObjectName : go.name;
                    }
                },
                ResourcesLoadCategory.Event));
            // Without a spawned object the finish callback still runs, so CreateMesh's loading
            // counter is released even when the load produced nothing.
            if (go == null)
            {
                OtherExtension.Call(finish);
                yield break;
            }
            {
                // Animationを再生してから非表示にする
                Animator anim = go.GetComponent<Animator>();
                // Only objects with an Animator get the one-frame wait; others go straight to
                // their requested active state.
                if (anim != null)
                {
                    anim.Play("f_idleLoop");
                    // Yielding until end of frame gives the Animator one frame with f_idleLoop
                    // before the object may be deactivated below.
                    yield return new WaitForEndOfFrame();
                }
            }
            
            go.SetActive(active);

            // On the normal path finish runs last, after the active state is set, so the loading
            // counter drops only once the mesh is fully set up.
            OtherExtension.Call(finish);
        }

        //---------------------------------------------------------
        // @brief   エネルギーゲージ回復
        //---------------------------------------------------------
        public void RecoveryEnergy()
        {
            // Delegates entirely to GameManager; no object lookup or arguments are involved.
            SingletonMonoBehaviour<GameManager>.instance.RecoveryMachineryEnergy();
        }

        //---------------------------------------------------------
        // @brief    仕掛けに入る/出る
        // @param    isMachinery 1 仕掛けに入る 0 仕掛けから出る
        //---------------------------------------------------------
        public void SetMachinery(int isMachinery, string id = null)
        {
            // Any positive isMachinery means entering and zero or below means leaving. With an id,
            // the change applies to that one player; without one, it goes through EventManager for
            // the whole party.
            bool isChangeMachinery = isMachinery > 0 ? true : false;
            if (!id.IsNullOrEmpty())
            {
                PlayerParameter pParam = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(id);
                // A player without a save parameter, or whose parameter says it has no machinery,
                // is left unchanged and nothing further happens.
                if (pParam == null || !pParam.isHaveMachinery)
                {
                    return;
                }
                
                FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.FindFromCharacterId(id);
                // When the player is in the field party, the character performs the switch itself
                // and only isMachinerySave is written here. When the player is absent, both
                // isMachinery and isMachinerySave are written directly.
                if (character != null)
                {
                    character.SetMachinery(isChangeMachinery, true, false);
                    pParam.isMachinerySave = isChangeMachinery;
                }
                else
                {
                    pParam.isMachinery = isChangeMachinery;
                    pParam.isMachinerySave = isChangeMachinery;
                }

                // After a single-player change, the before-state is saved with the new value for
                // both flags. EventManager.beforeMachineryState and GameManager's machinery state
                // are then both reset to Default.
                SingletonMonoBehaviour<EventManager>.instance.SaveBeforeMachineryState(pParam.characterId, isChangeMachinery, isChangeMachinery);
                SingletonMonoBehaviour<EventManager>.instance.beforeMachineryState = MachineryState.Default;
                SingletonMonoBehaviour<GameManager>.instance.SetMachineryState(MachineryState.Default);
            }
            else
            {
                SingletonMonoBehaviour<EventManager>.instance.SetMachinery(isChangeMachinery);
                // The party-wide path records Boarding or Deplaning and saves the same state for
                // every non-null party member.
                SingletonMonoBehaviour<EventManager>.instance.beforeMachineryState = (!isChangeMachinery) ? MachineryState.Deplaning : MachineryState.Boarding;

                // Walks characterList up to characterCount, and each entry is saved under the
                // character's unique id.
                for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; ++i)
                {
                    FieldCharacter pCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];

                    if (pCharacter != null)
                    {
                        SingletonMonoBehaviour<EventManager>.instance.SaveBeforeMachineryState(pCharacter.GetUniqueId(), isChangeMachinery, isChangeMachinery);
                    }
                }
            }
        }

        //---------------------------------------------------------
        // @brief    フィルター機能のフェードアウト
        // @param type  フィルタの色
        //---------------------------------------------------------
        public void FadeOut(float time, int colorType, int isFront = 0, int maskPlayer = 0, int maskNpc = 0, int maskEnemy = 0, int maskGimmick = 0, params LuaTable[] table)
        {
            // Any positive mask argument enables that category. Unknown colorType values leave the
            // colour black at full alpha, while BlackHalf is black at alpha 0.5.
            bool isPlayerMask = (maskPlayer > 0) ? true : false;
            bool isNpcMask = (maskNpc > 0) ? true : false;
            bool isEnemyMask = (maskEnemy > 0) ? true : false;
            bool isGimmickMask = (maskGimmick > 0) ? true : false;
            Color colorSetting = Color.black;
            switch ((FadeColorType)colorType)
            {
                case FadeColorType.Black:
                    colorSetting = Color.black;
                    break;
                case FadeColorType.White:
                    colorSetting = Color.white;
                    break;
                case FadeColorType.BlackHalf:
                    colorSetting = Color.black;
                    colorSetting.a = 0.5f;
                    break;
            }

            // Route priority: isFront wins and fades the front UI mask from 0 to 1. Otherwise any
            // enabled category selects the post-process colour-rate filter, and with no categories
            // the back UI mask fades. Example: isFront 0 with maskNpc 1 uses the filter and leaves
            // both UI masks untouched.
            if (isFront > 0)
            {
                SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskFront.StartFade(0.0f, 1.0f, time, colorSetting, colorSetting);
            }
            else if (isPlayerMask || isNpcMask || isEnemyMask || isGimmickMask)
            {
                // The category masks and the table's individual objects are set before the tween
                // starts, so masked objects are in place from its first frame.
                RenderUtility.SetPostColorMask(isPlayerMask, isNpcMask, isEnemyMask, isGimmickMask);
                SetPostColorMaskObject(true, table);
                // m_filterCoroutine is shared with FadeIn, SetSepiaRate and SetMonochromeRate, and
                // the running tween is stopped so two tweens never drive the filter at once.
                if (m_filterCoroutine != null)
                {
                    StopCoroutine(m_filterCoroutine);
                }

                Action completeAction = () =>
                {
                    m_filterCoroutine = null;
                };

                // The colour rate runs from 0 to 1 over time, and completion only clears the
                // coroutine field. m_isColorRateFade stays true, so a later FadeIn reverses the
                // filter instead of fading a UI mask.
                m_filterCoroutine = RenderUtility.SetColorRateCoroutine(colorSetting, time, 0.0f, 1.0f, completeAction);
                StartCoroutine(m_filterCoroutine);
                m_isColorRateFade = true;
            }
            else
            {
                SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskBack.StartFade(0.0f, 1.0f, time, colorSetting, colorSetting);
            }
        }

        //---------------------------------------------------------
        // @brief    フィルター機能のフェードイン
        // @param type  フィルタの色
        //---------------------------------------------------------
        public void FadeIn(float time, int colorType, int isFront = 0, params LuaTable[] table)
        {
            // Colour selection matches FadeOut, so passing the same colorType to both halves
            // reverses the same colour.
            Color colorSetting = Color.black;
            switch ((FadeColorType)colorType)
            {
                case FadeColorType.Black:
                    colorSetting = Color.black;
                    break;
                case FadeColorType.White:
                    colorSetting = Color.white;
                    break;
                case FadeColorType.BlackHalf:
                    colorSetting = Color.black;
                    colorSetting.a = 0.5f;
                    break;
            }

            // The front mask wins as in FadeOut. Otherwise m_isColorRateFade, set only by a masked
            // FadeOut, selects the filter path, and the back UI mask is used only when no filter
            // fade is active. No mask flags are taken here; the filter path reuses whatever
            // FadeOut set.
            if (isFront > 0)
            {
                SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskFront.StartFade(1.0f, 0.0f, time, colorSetting, colorSetting);
            }
            else if (m_isColorRateFade)
            {
                if (m_filterCoroutine != null)
                {
                    StopCoroutine(m_filterCoroutine);
                }

                // Cleanup waits until the reverse tween completes. Only then are the per-object
                // masks cleared, every category mask turned off and m_isColorRateFade reset, so
                // masked objects stay marked while the filter fades from 1 to 0.
                Action completeAction = () =>
                {
                    ClearFilterMaskObject();
                    RenderUtility.SetPostColorMask(false, false, false, false);
                    m_filterCoroutine = null;
                    m_isColorRateFade = false;
                };

                m_filterCoroutine = RenderUtility.SetColorRateCoroutine(colorSetting, time, 1.0f, 0.0f, completeAction);
                StartCoroutine(m_filterCoroutine);
            }
            else
            {
                SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskBack.StartFade(1.0f, 0.0f, time, colorSetting, colorSetting);
            }
        }

        //---------------------------------------------------------
        // @brief    MapObjectのレンダリング(SepiaFilter)
        //---------------------------------------------------------
        public void SetSepiaRate(float time, float fromRate, float toRate, int maskPlayer = 0, int maskNpc = 0, int maskEnemy = 0, int maskGimmick = 0, params LuaTable[] table)
        {
            // Takes the same mask flags as FadeOut. A negative time applies toRate immediately,
            // while zero or positive time animates from fromRate to toRate through a coroutine.
            bool isPlayerMask = (maskPlayer > 0) ? true : false;
            bool isNpcMask = (maskNpc > 0) ? true : false;
            bool isEnemyMask = (maskEnemy > 0) ? true : false;
            bool isGimmickMask = (maskGimmick > 0) ? true : false;
            if (time < 0.0f)
            {
                // In the immediate branch the category masks are set from the arguments.
                // Per-object masks are set when toRate is above zero and cleared when it is zero
                // or below.
                RenderUtility.SetSepiaRate(toRate);
                RenderUtility.SetPostColorMask(isPlayerMask, isNpcMask, isEnemyMask, isGimmickMask);
                SetPostColorMaskObject((toRate > 0.0f) ? true : false, table);
                m_filterCoroutine = null;
            }
            else
            {
                // When animating toward a positive rate, the masks are applied before the tween
                // starts. When animating to zero or below, they stay in place and are only removed
                // by the completion callback. Example: fromRate 1, toRate 0, time 2 keeps the
                // masked objects marked for two seconds and clears them at the end.
                if (toRate > 0.0f)
                {
                    RenderUtility.SetPostColorMask(isPlayerMask, isNpcMask, isEnemyMask, isGimmickMask);
                    SetPostColorMaskObject(true, table);
                }

                if (m_filterCoroutine != null)
                {
                    StopCoroutine(m_filterCoroutine);
                }

                // The callback captures this call's toRate, so whether masks get cleared is
                // decided by this call's target rate, not by any later call.
                Action completeAction = () =>
                {
                    if (toRate <= 0.0f)
                    {
                        ClearFilterMaskObject();
                        RenderUtility.SetPostColorMask(false, false, false, false);
                    }
                    m_filterCoroutine = null;
                };

                // Stored in the shared m_filterCoroutine so that a later fade or filter call can
                // stop it.
                m_filterCoroutine = RenderUtility.SetSepiaRateCoroutine(time, fromRate, toRate, completeAction);
                StartCoroutine(m_filterCoroutine);
                return;
            }
        }

        //---------------------------------------------------------
        // @brief    MapObjectのレンダリング(MonochromeFilter)
        //---------------------------------------------------------
        public void SetMonochromeRate(float time, float fromRate, float toRate, int maskPlayer = 0, int maskNpc = 0, int maskEnemy = 0, int maskGimmick = 0, params LuaTable[] table)
        {
            // Mirrors SetSepiaRate step for step but drives the monochrome rate. Masking rules and
            // the shared m_filterCoroutine behave the same way, so a monochrome tween stops a
            // running sepia tween or colour fade.
            bool isPlayerMask = (maskPlayer > 0) ? true : false;
            bool isNpcMask = (maskNpc > 0) ? true : false;
            bool isEnemyMask = (maskEnemy > 0) ? true : false;
            bool isGimmickMask = (maskGimmick > 0) ? true : false;
            if (time < 0.0f)
            {
                RenderUtility.SetMonochromeRate(toRate);
                RenderUtility.SetPostColorMask(isPlayerMask, isNpcMask, isEnemyMask, isGimmickMask);
                SetPostColorMaskObject((toRate > 0.0f) ? true : false, table);
                m_filterCoroutine = null;
            }
            else
            {
                if (toRate > 0.0f)
                {
                    RenderUtility.SetPostColorMask(isPlayerMask, isNpcMask, isEnemyMask, isGimmickMask);
                    SetPostColorMaskObject(true, table);
                }

                if (m_filterCoroutine != null)
                {
                    StopCoroutine(m_filterCoroutine);
                }

                Action completeAction = () =>
                {
                    if (toRate <= 0.0f)
                    {
                        ClearFilterMaskObject();
                        RenderUtility.SetPostColorMask(false, false, false, false);
                    }
                    m_filterCoroutine = null;
                };

                m_filterCoroutine = RenderUtility.SetMonochromeRateCoroutine(time, fromRate, toRate, completeAction);
                StartCoroutine(m_filterCoroutine);
                return;
            }
        }

        private void SetPostColorMaskObject(bool isSetMask, LuaTable[] table)
        {
            // Each table entry is read as a dictionary with an ObjectId string and an optional
            // Index that defaults to 0. Entries that cannot be read, or that carry no ObjectId,
            // are skipped.
            if (table.IsNullOrEmpty())
            {
                return;
            }

            for (int i = 0; i < table.Length; ++i)
            {
                Dictionary<object, object> dic = m_lua.GetTableDict(table[i]);
                if (dic == null)
                {
                    continue;
                }

                string id = (dic.ContainsKey("ObjectId")) ? dic["ObjectId"] as string : null;
                // Convert.ToInt32 converts whichever boxed numeric type the table holds; a value
                // it cannot convert throws.
                int index = (dic.ContainsKey("Index")) ? Convert.ToInt32(dic["Index"]) : 0;
                if (id.IsNullOrEmpty())
                {
                    continue;
                }

                EventObject obj = FindObject(id, index);
                if (obj == null)
                {
                    return;
                }

                // Setting marks the object's GameObject and records the object in
                // m_filterMaskObjectList. Clearing unmarks it and removes it from that list when
                // present.
                if (isSetMask)
                {
                    RenderUtility.SetPostColorMask(obj.gameObject);
                    m_filterMaskObjectList.SafeAdd(obj);
                }
                else
                {
                    RenderUtility.ClearPostColorMask(obj.gameObject);
                    if (m_filterMaskObjectList.Contains(obj))
                    {
                        m_filterMaskObjectList.Remove(obj);
                    }
                }
            }
        }

        //---------------------------------------------------------
        // @brief    キャラのBendをOn
        //---------------------------------------------------------
        public void SetBendPivot(string id, int index = 0)
        {
            // Only field characters qualify: a RenderBendComponent is added to the matched
            // character's GameObject, and an unmatched id or index does nothing.
            FieldCharacter character = FindCharacter(id, index);
            if (character == null)
            {
                return;
            }

            character.gameObject.AddComponent<RenderBendComponent>();
        }

        //---------------------------------------------------------
        // @brief    名前の一致するキャラにBlink変更命令を出す
        // @param    id       名前
        // @param    type     AnimationDataのインデックス
        //---------------------------------------------------------
        public void Blink(string id, int type, int index = 0)
        {
            // Only field characters qualify. The first RenderCharacterFacial that
            // GetComponentInChildren finds on the character or its children receives the new
            // animationDataIndex; characters without one are ignored.
            FieldCharacter character = FindCharacter(id, index);
            if (character == null)
            {
                return;
            }

            RenderCharacterFacial facial = character.GetComponentInChildren<RenderCharacterFacial>();
            if (facial == null)
            {
                return;
            }

            facial.animationDataIndex = type;
        }

        //---------------------------------------------------------
        // @brief    カメラ座標取得 ※EventDataGUI上の数値を見やすくするためだけのメソッドですので、実装時には使用しません。
        //---------------------------------------------------------
        public Dictionary<object, object> GetCameraPosition()
        {
            // Returns null when the main camera has no transform. Otherwise it returns the world
            // position converted by GetPositionDic into a dictionary.
            if (SingletonMonoBehaviour<MainCameraManager>.instance.transCamera == null)
            {
                return null;
            }

            Vector3 pos = SingletonMonoBehaviour<MainCameraManager>.instance.transCamera.position;
            return GetPositionDic(pos);
        }

        //---------------------------------------------------------
        // @brief    カメラ座標取得
        //---------------------------------------------------------
        private Vector3 GetCameraPosition(Nullable<Vector3> lookAtPos = null, Nullable<Vector3> angle = null, Nullable<Vector3> offset = null, Nullable<float> distance = null)
        {
            // Computes a camera position as lookAtPos plus offset plus the rotated backward vector
            // times distance. Each missing argument is filled from MainCameraManager's current
            // angle, trace offset and trace distance.
            if (lookAtPos == null)
            {
                // Without a look-at point, one is recovered from the live camera along its own
                // forward axis: position minus traceOffset plus forward times traceDistance.
                Vector3 target = SingletonMonoBehaviour<MainCameraManager>.instance.transCamera.position;
                lookAtPos = (target - SingletonMonoBehaviour<MainCameraManager>.instance.traceOffset + SingletonMonoBehaviour<MainCameraManager>.instance.transCamera.forward * SingletonMonoBehaviour<MainCameraManager>.instance.traceDistance);
            }

            angle = (angle == null) ? SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle : angle;
            offset = (offset == null) ? SingletonMonoBehaviour<MainCameraManager>.instance.traceOffset : offset;
            distance = (distance == null) ? SingletonMonoBehaviour<MainCameraManager>.instance.traceDistance : distance;

            Quaternion rot = Quaternion.Euler(angle.Value);
            // Example: angle (0,0,0), offset (0,1,0), distance 5 and lookAt (0,0,0) give dir
            // (0,0,-1) and a camera position of (0,1,-5).
            Vector3 dir = (rot * (-Vector3.forward)).normalized;
            return lookAtPos.Value + offset.Value + (dir * distance.Value);
        }

        //---------------------------------------------------------
        // @brief    カメラ座標移動
        //---------------------------------------------------------
        public void MoveCameraToXYZ(float time, float posX, float posY, float posZ, int ease = 14
            , Nullable<float> midPosX = null, Nullable<float> midPosY = null, Nullable<float> midPosZ = null)
        {
            // Unlocks the camera, then treats the given XYZ as a camera position and turns it into
            // a look-at point, the inverse of the private GetCameraPosition. Example: angle
            // (0,0,0), offset (0,1,0) and distance 5 map position (0,1,-5) to
            // (0,1,-5)-(0,1,0)+(0,0,5) = (0,0,0).
            SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = false;
            Vector3 Ang = SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle;
            Vector3 offset = SingletonMonoBehaviour<MainCameraManager>.instance.traceOffset;
            float dist = SingletonMonoBehaviour<MainCameraManager>.instance.traceDistance;
            Quaternion rot = Quaternion.Euler(Ang);
            Vector3 dir = (rot * Vector3.forward).normalized;
            Vector3 pos = new Vector3(posX, posY, posZ) - offset + dir * dist;

            var midPos = default(Nullable<Vector3>);  // targetも動いた分の座標を加味しないと途中で移動先から遠い場所にカメラが見切れる
            // A mid point exists only if at least one mid coordinate is given, and missing
            // coordinates become 0. For example, midPosY 2 alone yields (0,2,0), not the current X
            // and Z.
            if (midPosX.HasValue || midPosY.HasValue || midPosZ.HasValue)
            {
                midPos = new Vector3((midPosX.HasValue) ? midPosX.Value : 0.0f, (midPosY.HasValue) ? midPosY.Value : 0.0f, (midPosZ.HasValue) ? midPosZ.Value : 0.0f);
            }
            // The same mid point is passed for both mid arguments, and ease is cast directly to
            // the Ease enum, so the default 14 is passed through as is.
            SingletonMonoBehaviour<MainCameraManager>.instance.MoveToSetLookAtPositionFromTime(pos, time, midPos, midPos, (Ease)ease);
        }

        //---------------------------------------------------------
        // @brief    カメラ揺らす
        //---------------------------------------------------------
        public void SetCameraShake(float shakeIntensityStart, float shakeIntensityEnd, float shakeTime)
        {
            SingletonMonoBehaviour<MainCameraManager>.instance.AddShake(shakeIntensityStart, shakeIntensityEnd, shakeTime);
        }

        //---------------------------------------------------------
        // @brief    カメラ揺らす停止
        //---------------------------------------------------------
        public void StopCameraShake()
        {
            SingletonMonoBehaviour<MainCameraManager>.instance.StopShake();
        }

        //---------------------------------------------------------
        // @brief    カメラターゲットセット
        //---------------------------------------------------------
        public void SetCameraTarget(string objectId, int index = 0, float time = 0.0f, int cameralock = 0)
        {
            // Does nothing when the object is missing or is already the trace target, so a
            // repeated call neither restarts the move nor changes the lock flag.
            SceneObject target = FindObject(objectId, index);
            if (target == null)
            {
                return;
            }

            if (SingletonMonoBehaviour<MainCameraManager>.instance.transTraceTarget == target.transform)
            {
                return;
            }

            SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = (cameralock == 0) ? false : true;

            // A time of zero or below switches instantly; any positive time is handed to SetTarget
            // for a timed change.
            bool immediate = (time <= 0.0f) ? true : false;
            SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(target.transform, time, immediate);
        }

        //---------------------------------------------------------
        // @brief    カメラターゲットセット
        //---------------------------------------------------------
        public void SetCameraTargetPosition(float posX, float posY, float posZ, float time)
        {
            Vector3 pos = new Vector3(posX, posY, posZ);
            // Unlocks the camera and moves the look-at point, not the camera itself, to the given
            // position over time.
            SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = false;
            SingletonMonoBehaviour<MainCameraManager>.instance.MoveToSetLookAtPositionFromTime(pos, time);
        }

        //---------------------------------------------------------
        // @brief    カメラターゲットリセット
        //---------------------------------------------------------
        public void ResetCameraTarget(float time = 0.0f)
        {
            // Skips the reset when the camera already traces the target recorded at event start. A
            // null trace target never counts as a match, even when no start target was recorded.
            if (SingletonMonoBehaviour<MainCameraManager>.instance.transTraceTarget != null &&
                SingletonMonoBehaviour<MainCameraManager>.instance.transTraceTarget == m_eventStartCameraTarget)
            {
                return;
            }

            Transform target = null;
            // Prefers the event-start target and otherwise uses the party's control character.
            // With neither, the camera is left as it is.
            if (m_eventStartCameraTarget != null)
            {
                target = m_eventStartCameraTarget;
            }
            else
            {
                FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
                if (character == null)
                {
                    return;
                }
                target = character.transform;
            }

            bool immediate = (time <= 0.0f) ? true : false;
            SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(target, time, immediate);
        }

        //---------------------------------------------------------
        // @brief    カメラターゲットをクリア
        //---------------------------------------------------------
        public void ClearCameraTarget()
        {
            SingletonMonoBehaviour<MainCameraManager>.instance.ClearTarget();
        }

        //---------------------------------------------------------
        // @brief    カメラを通常のフロア用のパラメータに戻す
        // @param    time 戻しきるまでの時間
        //---------------------------------------------------------
        public void ResetCameraFloor(float time, int ease = 14)
        {
            // The far clip is read before ResetFloorParameter so that a change can be detected. If
            // it changed, the old value is restored at once and ResetCameraFarClipPlane then runs
            // with the same time, so the far clip eases over time instead of jumping.
            float startFarClip = SingletonMonoBehaviour<MainCameraManager>.instance.camera.farClipPlane;
            SingletonMonoBehaviour<MainCameraManager>.instance.ResetFloorParameter();
            if (!startFarClip.SafeEquals(SingletonMonoBehaviour<MainCameraManager>.instance.camera.farClipPlane))
            {
                SetCameraFarClipPlane(0.0f, startFarClip);
                ResetCameraFarClipPlane(time);
            }
            // cameraAngle is read after the reset, so the spin targets the floor angle; position
            // and angle move over the same time and ease.
            Vector3 startAngle = SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle;
            SingletonMonoBehaviour<MainCameraManager>.instance.MoveCameraPositionFromTime(time, (Ease)ease);
            SingletonMonoBehaviour<MainCameraManager>.instance.SpinCameraAngleFromTime(startAngle.x, startAngle.y, startAngle.z, time, (Ease)ease);
        }

        //---------------------------------------------------------
        // @brief    カメラを通常のタイトル用のパラメータに戻す
        //---------------------------------------------------------
        public void ResetCameraTitle()
        {
            // The target is cleared before the title parameters are applied.
            SingletonMonoBehaviour<MainCameraManager>.instance.ClearTarget();
            SingletonMonoBehaviour<MainCameraManager>.instance.SetTitleParameter();
        }

        //---------------------------------------------------------
        // @brief    カメラの視野角変更
        // @param    fieldOfView
        //---------------------------------------------------------
        public void SetCameraFieldOfView(float fieldOfView)
        {
            SingletonMonoBehaviour<MainCameraManager>.instance.SetFieldOfView(fieldOfView);
        }

        //---------------------------------------------------------
        // @brief    カメラの視野角リセット
        //---------------------------------------------------------
        public void ResetCameraFieldOfView()
        {
            SingletonMonoBehaviour<MainCameraManager>.instance.ResetFieldOfView();
        }

        //---------------------------------------------------------
        // @brief    カメラのターゲットまでの距離(通常)取得
        //---------------------------------------------------------
        public float GetCameraDistance()
        {
            return SingletonMonoBehaviour<MainCameraManager>.instance.traceDistance;
        }
        //---------------------------------------------------------
        // @brief    カメラのターゲットまでの距離(通常)変更
        //---------------------------------------------------------
        public void SetCameraDistance(float time, float distance, int ease = 14)
        {
            // The camera lock is released before the distance changes, as in the other camera
            // setters.
            SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = false;
            if (SingletonMonoBehaviour<MainCameraManager>.instance.transTraceTarget == null)
            {
                // ターゲットがない場合はカメラの移動速度を距離と時間から設定
                Vector3 target = SingletonMonoBehaviour<MainCameraManager>.instance.transCamera.position;
                float currentDist = SingletonMonoBehaviour<MainCameraManager>.instance.traceDistance;
                // The offset lies along the camera's backward axis, so its length is the absolute
                // value of distance minus currentDist. Example: current 5 and new 8 give a 3 unit
                // move back, while new 3 gives 2 units forward; either length goes to
                // Common.GetMoveSpeed together with time.
                Vector3 diff = ((-SingletonMonoBehaviour<MainCameraManager>.instance.transCamera.forward) * (distance - currentDist));
                Vector3 nextCamPos = target + diff;

                SingletonMonoBehaviour<MainCameraManager>.instance.SetCameraMoveSpeed(Common.GetMoveSpeed(Vector3.Distance(target, nextCamPos), time));
            }

            // The new distance is set with a zero second argument, and the timed move then comes
            // from MoveCameraPositionFromTime with the given time and ease.
            SingletonMonoBehaviour<MainCameraManager>.instance.SetTraceDistance(distance, 0.0f);
            SingletonMonoBehaviour<MainCameraManager>.instance.MoveCameraPositionFromTime(time, (Ease)ease);
        }

        //---------------------------------------------------------
        // @brief    カメラのターゲットまでのオフセットのCurrent取得
        //---------------------------------------------------------
        public Dictionary<object, object> GetCameraTraceOffset()
        {
            // Returns the offset as a dictionary keyed offsetX, offsetY and offsetZ, built inline
            // rather than through GetPositionDic or GetAngleDic.
            Vector3 offsetPos = SingletonMonoBehaviour<MainCameraManager>.instance.traceOffset;
            return new Dictionary<object, object>() { { "offsetX", offsetPos.x }, { "offsetY", offsetPos.y }, { "offsetZ", offsetPos.z } };
        }

        //---------------------------------------------------------
        // @brief    カメラのターゲットまでのオフセットを変更
        //---------------------------------------------------------
        public void SetCameraTraceOffset(float time, float offsetX, float offsetY, float offsetZ, int ease = 14)
        {
            // The camera lock is released, the new offset is written at once, and the camera then
            // moves to match over the given time and ease.
            SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = false;
            SingletonMonoBehaviour<MainCameraManager>.instance.traceOffset = new Vector3(offsetX, offsetY, offsetZ);
            SingletonMonoBehaviour<MainCameraManager>.instance.MoveCameraPositionFromTime(time, (Ease)ease);
        }

        //---------------------------------------------------------
        // @brief    カメラの角度取得
        //---------------------------------------------------------
        public Dictionary<object, object> GetCameraAngle()
        {
            // Returns MainCameraManager's stored cameraAngle, converted by GetAngleDic.
            Vector3 angle = SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle;
            return GetAngleDic(angle);
        }

        //---------------------------------------------------------
        // @brief    カメラの角度変更
        //---------------------------------------------------------
        public void SetCameraAngle(float time, float angleX, float angleY, float angleZ, int ease = 14)
        {
            // Releases the lock and spins to the absolute angles given, over time with the cast
            // ease.
            SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = false;
            SingletonMonoBehaviour<MainCameraManager>.instance.SpinCameraAngleFromTime(angleX, angleY, angleZ, time, (Ease)ease);
        }

        //---------------------------------------------------------
        // @brief    Camera.farClipPlaneの値を変更
        //---------------------------------------------------------
        public void SetCameraFarClipPlane(float time, float far)
        {
            // Only one far clip tween is kept in m_cameraFarClipCoroutine; the previous one is
            // stopped before the new value is applied.
            if (m_cameraFarClipCoroutine != null)
            {
                StopCoroutine(m_cameraFarClipCoroutine);
            }

            // A time equal to zero under SafeEquals sets the value immediately. Any other time,
            // including a negative one, starts a coroutine that clears m_cameraFarClipCoroutine
            // when it completes.
            if (time.SafeEquals(0.0f))
            {
                SingletonMonoBehaviour<MainCameraManager>.instance.SetFarClipPlane(far);
            }
            else
            {
                Action completeAction = () =>
                {
                    m_cameraFarClipCoroutine = null;
                };

                m_cameraFarClipCoroutine = SingletonMonoBehaviour<MainCameraManager>.instance.SetFarClipPlaneCoroutine(time, far, completeAction);
                StartCoroutine(m_cameraFarClipCoroutine);
            }
        }
    }
}
