/*
 * Nested helpers and one coroutine for the event controller. EventCharacterMotionController adds a
 * CharacterMotionController to an event character and routes its effect and sound callbacks back
 * into itself. Each effect it plays is recorded as an EventEffect, so that motion data ids can
 * later be resolved to those effects to stop or fade them, and Uninitialize cleans them up.
 * EventNodeControl captures a transform's local pose once and can send the transform back to it.
 * Run(FieldGimmickElevatorMapJump) drives an elevator gimmick: it either consumes the key items
 * the elevator needs, or moves the party onto the elevator and lifts everyone before changing
 * scene, while it holds isRunning and the EventManager's isRunningGimmick flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Garveto.ExcelDefine;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public partial class EventController : PauseMonoBehaviour
    {
        /// <summary>
        /// Links one played effect instance to the master effect row it came from; instances are
        /// only created in CallbackPlayEffect.
        /// </summary>
        private class EventEffect
        {
            /// <summary>
            /// Instance returned by PlayEffectData; it can later compare equal to null once the
            /// effect object is gone, so Uninitialize filters those entries out first.
            /// </summary>
            public RenderEffectUnit m_effectUnit;

            /// <summary>
            /// Set from the effect master row's m_id and compared by string equality with motion
            /// data m_effectId values in GetEffectData.
            /// </summary>
            public string m_uniqueId;

            /// <summary>
            /// Effect name handed to EffectManager.UnloadAndClearPool when the owning controller is
            /// uninitialized.
            /// </summary>
            public string m_effectName;
        }

        /// <summary>
        /// Wraps a TransformMoveController together with the local position and Euler angles it had
        /// when wrapped, so the node can later be moved back to that pose.
        /// </summary>
        private class EventNodeControl
        {
            public TransformMoveController m_nodeController;

            /// <summary>
            /// Captured once in the constructor and never updated, so a clear always returns to the
            /// pose the node had at wrap time.
            /// </summary>
            public Vector3 m_localPosition;

            /// <summary>
            /// Euler angles in degrees, captured at the same moment as m_localPosition.
            /// </summary>
            public Vector3 m_localEulerAngle;

            public EventNodeControl(TransformMoveController nodeController)
            {
                m_nodeController = nodeController;
                m_localPosition = nodeController.transform.localPosition;
                m_localEulerAngle = nodeController.transform.localEulerAngles;
            }

            /// <summary>
            /// Resets position first, then angle; each value is forwarded unchanged, so a negative
            /// value makes the position reset happen in zero time.
            /// </summary>
            public void Clear(float moveTime, float spinTime)
            {
                PositionClear(moveTime);
                AngleClear(spinTime);
            }

            public void PositionClear(float moveSpeed, Ease ease = Ease.Linear)
            {
                // The target is the parent's world position plus the stored local offset, added
                // directly without applying the parent's rotation or scale. Example: parent at
                // (10,0,5) and stored (1,2,0) give (11,2,5).
                Vector3 pos = m_nodeController.transform.parent.position + m_localPosition;
                // Clears any pending end position on the controller before the new move is issued.
                m_nodeController.nodeEndPos = default(Vector3?);
                // A negative speed selects the time-based move with a duration of 0, which snaps
                // the node into place; zero or a positive value moves it at that speed.
                if (moveSpeed < 0f)
                {
                    m_nodeController.MoveToPosFromTime(0f, pos, default(Vector3?), default(Vector3?), false, false, null, null, ease);
                }
                else
                {
                    m_nodeController.MoveToPos(moveSpeed, pos, default(Vector3?), default(Vector3?), false, false, null, null, ease);
                }
            }

            public void AngleClear(float spinSpeed, Ease ease = Ease.Linear)
            {
                // The angle target is built the same way, as the parent's world Euler angles plus
                // the stored local Euler angles, component by component.
                Vector3 euler = m_nodeController.transform.parent.eulerAngles + m_localEulerAngle;
                m_nodeController.nodeEndRot = default(Quaternion?);
                // A negative value selects the time-based spin, which receives the value
                // unchanged; otherwise the value is used as a spin speed.
                if (spinSpeed < 0f)
                {
                    m_nodeController.SpinToAngleFromTime(spinSpeed, euler.x, euler.y, euler.z, null, null, ease);
                }
                else
                {
                    m_nodeController.SpinToAngle(spinSpeed, euler.x, euler.y, euler.z, null, null, ease);
                }
            }
        }

        /// <summary>
        /// Bridges a CharacterMotionController on an event character to the effect and sound
        /// managers, and keeps every effect it plays so those effects can be found again by motion
        /// data id.
        /// </summary>
        private class EventCharacterMotionController
        {
            /// <summary>
            /// Added to the character's GameObject by the constructor and destroyed by
            /// Uninitialize, so each instance owns exactly one such component.
            /// </summary>
            private CharacterMotionController m_charaMotionCtrl;
            /// <summary>
            /// Grows by one entry for each effect played through CallbackPlayEffect; entries are
            /// only pruned in Uninitialize.
            /// </summary>
            private List<EventEffect> m_effectList;
            /// <summary>
            /// Target passed to PlayEffectData as the second object; it is set by Initialize and
            /// cleared when a motion started by PlayMotion completes.
            /// </summary>
            private EventObject m_targetCharacter;

            public EventObject fieldCharacter { get; private set; }

            /// <summary>
            /// Adding the component here means a second wrapper on the same character adds a second
            /// CharacterMotionController.
            /// </summary>
            public EventCharacterMotionController(EventObject fieldChara)
            {
                fieldCharacter = fieldChara;
                m_charaMotionCtrl = fieldCharacter.gameObject.AddComponent<CharacterMotionController>();
                m_effectList = new List<EventEffect>();
            }

            /// <summary>
            /// Must run before PlayMotion so that the motion controller has its effect and sound
            /// callbacks; the remaining three callback slots are left null.
            /// </summary>
            public void Initialize(EventObject targetCharacter = null)
            {
                m_charaMotionCtrl.Initialize(CallbackPlayEffect, CallbackStopEffect, CallbackPlaySe, CallbackStopSe, null, null, null);
                m_targetCharacter = targetCharacter;
            }

            /// <summary>
            /// Stops the motion controller, prunes the effect list, unloads the effect pools of the
            /// entries that remain, then destroys the added component.
            /// </summary>
            public void Uninitialize()
            {
                m_charaMotionCtrl.Uninitialize();
                // Entries whose unit is gone are dropped first so that the checks below never read
                // a destroyed unit.
                m_effectList.RemoveAll((EventEffect unit) => { return unit.m_effectUnit == null; });
                // Entries are collected into a separate list and removed afterwards, because
                // removing from m_effectList during the index loop would skip elements.
                List<EventEffect> removeList = new List<EventEffect>();
                for (int i = 0; i < m_effectList.Count; i++)
                {
                    RenderEffectUnit effUnit = m_effectList[i].m_effectUnit;
                    // Entries are excluded from unloading if they are no longer playing, or if
                    // they loop while still visible (alpha above 0). What remains is playing
                    // one-shot effects and loops faded to alpha 0.
                    if(effUnit.isPlaying == false || (effUnit.alpha > 0f && effUnit.isLoop))
                    {
                        removeList.Add(m_effectList[i]);
                    }
                }
                for (int i = 0; i < removeList.Count; i++)
                {
                    m_effectList.Remove(removeList[i]);
                }
                removeList.Clear(); removeList = null;
                for (int i = 0; i < m_effectList.Count; i++)
                {
                    // Unloading is done per entry by effect name, so two entries with the same
                    // name unload that name twice.
                    SingletonMonoBehaviour<EffectManager>.instance.UnloadAndClearPool(m_effectList[i].m_effectName, -1, null);
                }
                UnityEngine.Object.Destroy(m_charaMotionCtrl);
            }

            public void PlayMotion(string stateName, Action action = null)
            {
                // The wrapper clears the effect target when the motion finishes, so effects
                // triggered afterwards get a null target until Initialize is called again.
                Action callback = () =>
                {
                    m_targetCharacter = null;
                    OtherExtension.Call(action);
                };
                m_charaMotionCtrl.PlayMotion(fieldCharacter.animCtrl, stateName, true, 1f, callback);
            }

            /// <summary>
            /// Stops every tracked effect whose master id appears in the rows of the given motion
            /// data; if nothing matches, nothing happens.
            /// </summary>
            public void StopEffect(string motionDataId)
            {
                List<EventEffect> list = GetEffectData(motionDataId);
                if (list.IsNullOrEmpty() == false)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        SingletonMonoBehaviour<EffectManager>.instance.Stop(list[i].m_effectUnit);
                    }
                }
            }

            /// <summary>
            /// Fades the same set of effects that StopEffect would pick, from fromAlpha to toAlpha
            /// over time, one AlphaFade call per entry.
            /// </summary>
            public void FadeEffect(string motionDataId, float time, float fromAlpha, float toAlpha)
            {
                List<EventEffect> list = GetEffectData(motionDataId);
                if (list.IsNullOrEmpty() == false)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        SingletonMonoBehaviour<EffectManager>.instance.AlphaFade(list[i].m_effectUnit, fromAlpha, toAlpha, time, null);
                    }
                }
            }

            /// <summary>
            /// Returns null for an empty id or when the motion data has no rows. Otherwise it
            /// returns a list, possibly empty, of tracked entries whose unique id equals a row's
            /// m_effectId. If an effect id appears in two rows, its entries are added twice.
            /// </summary>
            private List<EventEffect> GetEffectData(string motionDataId)
            {
                if (motionDataId.IsNullOrEmpty())
                {
                    return null;
                }
                List<MstMotionData.Param> motionParamList = SingletonMonoBehaviour<MasterDataManager>.instance.GetMotionData(motionDataId, true);
                if (motionParamList.IsNullOrEmpty())
                {
                    return null;
                }
                List<EventEffect> list = new List<EventEffect>();
                for (int i = 0; i < motionParamList.Count; i++)
                {
                    // Rows without an effect id are skipped; only rows that carry one can select
                    // tracked effects.
                    string effectUniqueId = motionParamList[i].m_effectId;
                    if (effectUniqueId.IsNullOrEmpty() == false)
                    {
                        list.SafeAddRange(m_effectList.FindAll((EventEffect param) => { return param.m_uniqueId.Equals(effectUniqueId) == true; }));
                    }
                }
                return list;
            }

            /// <summary>
            /// True if any tracked effect that is still playing is in the middle of an alpha fade;
            /// non-playing entries are ignored, and an empty list gives false.
            /// </summary>
            public bool IsFadeEffect()
            {
                for (int i = 0; i < m_effectList.Count; i++)
                {
                    RenderEffectUnit unit = m_effectList[i].m_effectUnit;
                    if (unit.isPlaying == false)
                    {
                        continue;
                    }
                    if (SingletonMonoBehaviour<EffectManager>.instance.IsAlphaFading(m_effectList[i].m_effectUnit) == true)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Called by the motion controller when a motion fires an effect. The effect is looked
            /// up in master data and played on the field character toward the current target, using
            /// position, angle and scale parent modes cast from the master row. The result is then
            /// recorded for later lookup.
            /// </summary>
            public void CallbackPlayEffect(AnimationController fromAnimCtrl, string effectId)
            {
                if (effectId.IsNullOrEmpty())
                {
                    return;
                }
                MstEffectData.Param motionEffectParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(effectId, true);
                // An unknown effect id plays nothing and records nothing.
                if(motionEffectParam == null)
                {
                    return;
                }
                RenderEffectUnit effUnit = PlayEffectData(motionEffectParam, fieldCharacter, m_targetCharacter, (EffectParent)motionEffectParam.m_startPosition, (EffectParent)motionEffectParam.m_startAngle, (EffectParent)motionEffectParam.m_startScale);
                EventEffect eventEffect = new EventEffect();
                eventEffect.m_uniqueId = motionEffectParam.m_id;
                eventEffect.m_effectName = motionEffectParam.m_effectName;
                eventEffect.m_effectUnit = effUnit;
                m_effectList.SafeAdd(eventEffect);
            }

            /// <summary>
            /// Called by the motion controller to stop an effect. It fades by effect name from
            /// alpha 1 to 0 with a duration of 1, and leaves m_effectList unchanged.
            /// </summary>
            private void CallbackStopEffect(string effectId)
            {
                if (effectId.IsNullOrEmpty())
                {
                    return;
                }
                MstEffectData.Param motionEffectParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(effectId, true);
                if (motionEffectParam == null)
                {
                    return;
                }
                SingletonMonoBehaviour<EffectManager>.instance.AlphaFade(motionEffectParam.m_effectName, 1f, 0f, 1f, null);
            }

            /// <summary>
            /// Sounds are skipped while the event is fast-forwarding; stopping a sound is not gated
            /// this way.
            /// </summary>
            public void CallbackPlaySe(string sePack, string seId)
            {
                if (SingletonMonoBehaviour<EventManager>.instance.isFastForward)
                {
                    return;
                }
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(sePack, seId, SoundManager.SeCategory.Normal);
            }

            public void CallbackStopSe(string sePack, string seId)
            {
                SingletonMonoBehaviour<SoundManager>.instance.StopSe(sePack, seId);
            }
        }

        /// <summary>
        /// Pairs a wait animation state name with a flag, set once at construction, that marks the
        /// clip as static.
        /// </summary>
        private class WaitAnimationInfo
        {
            public string m_waitAnimationName;

            public WaitAnimationInfo(string waitAnimationName, bool staticClip)
            {
                m_waitAnimationName = waitAnimationName;
                isStaticClip = staticClip;
            }

            public bool isStaticClip { get; private set; }
        }

        /// <summary>
        /// Coroutine for one use of an elevator map jump. Missing elevator or placement data exits
        /// before any flag is set. Every later exit clears isRunning and isRunningGimmick again.
        /// </summary>
        public IEnumerator Run(FieldGimmickElevatorMapJump elevator)
        {
            if (elevator == null)
            {
                yield break;
            }

            MstElevatorMapJumpPlacementData.Param elevatorParam = elevator.placementData;
            if (elevatorParam == null)
            {
                yield break;

            }

            isRunning = true;
            SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = true;

            // When the elevator needs key items, this run only handles unlocking: it shows the
            // item selection, plays the generate animation, consumes the items, saves the release
            // key and marks the elevator released, with no lift and no scene change.
            List<MstPresentData.Param> presentList = elevator.GetKeyPresentList();
            if (presentList.IsNullOrEmpty() == false)
            {
                // This stays 0 if the selection callback is never invoked, which counts as a
                // selection; a negative index from the callback means the choice was declined.
                int selectIndex = 0;
                yield return StartCoroutine(Run(elevator.GetLostTextId(), presentList, (int _selectIndex) =>
                {
                    selectIndex = _selectIndex;

                }));

                if (selectIndex < 0)
                {
                    isRunning = false;
                    SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
                    yield break;
                }

                yield return StartCoroutine(GenerateAnimationCoroutine(elevator));

                SingletonMonoBehaviour<ItemManager>.instance.SubItem(presentList);
                SingletonMonoBehaviour<SaveDataManager>.instance.SetElevatorMapJumpReleaseKey(elevator.placementId, true);
                elevator.SetLostRelease();

                isRunning = false;
                SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
                yield break;
            }

            // The door variant walks the party to the exit, waits, slides them onto the elevator
            // and waits for the ride. The box variant only slides the party onto the box and
            // waits.
            switch (elevator.elevatorType)
            {
                case FieldGimmickElevatorMapJump.ElevatorType.WithDoor:
                    {
                        // Nav mesh agents are enabled for the walk, and one frame passes before
                        // any auto move starts.
                        SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(true);
                        yield return null;
                        Vector3[] goalPos = new Vector3[SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount];
                        // Speed and motion are shared across the loop and recomputed for each
                        // character.
                        float _speed = 0f;
                        string motion = string.Empty;
                        for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
                        {
                            FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                            int _playerIndex = chara.characterIndex;
                            // Swaps placement slots 0 and 3 and keeps 1 and 2; for example
                            // characterIndex 0 stands in slot 3. Indices outside 0 to 3 pass
                            // through unchanged.
                            switch (_playerIndex)
                            {
                                case 0: _playerIndex = 3; break;
                                case 1: _playerIndex = 1; break;
                                case 2: _playerIndex = 2; break;
                                case 3: _playerIndex = 0; break;
                            }

                            Vector3 walkPos;
                            // The exit object is shifted one unit along the elevator's forward
                            // vector only while the slot position is computed, then put back in
                            // the same frame. Example: exit at (0,0,0) with forward (0,0,1) places
                            // the slots around (0,0,1).
                            if(elevator.exitObject != null)
                            {
                                Vector3 orgPos = elevator.exitObject.transform.position;
                                elevator.exitObject.transform.position += elevator.transform.forward;
                                walkPos = PlacementManager.GetPlayerPlacementPosition(elevator.exitObject.transform, _playerIndex, 0f, 0f, 1.0f);
                                elevator.exitObject.transform.position = orgPos;
                            }
                            else
                            {
                                walkPos = PlacementManager.GetPlayerPlacementPosition(elevator.transform, _playerIndex, 0f, 0f, 1.0f);
                            }
                            goalPos[i] = walkPos;

                            // Characters closer than the global auto-move run distance walk;
                            // others run. The stopping distance of 0 makes each one reach its
                            // exact slot.
                            float _dis = Vector3.Distance(chara.transform.position, walkPos);
                            _speed = _dis < SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_autoMoveRunDistance ? chara.walkSpeed : chara.runSpeed;
                            motion = _dis < SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_autoMoveRunDistance ? chara.walkStateName : chara.runStateName;
                            chara.PlayAnimation(motion);
                            chara.navMeshCtrl.StartAutoMove(ref walkPos, _speed, true);
                            chara.navMeshCtrl.SetStoppingDistance(0f);
                        }

                        float checkForceResetPosTimer = 0f;
                        // Never written after allocation, so every entry stays false and the waits
                        // that read it depend only on the stop state.
                        bool[] spinning1 = new bool[SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount];

                        // 移動が終わったら回転終了まで待機して上昇開始
                        {
                            // Only the first character's nav mesh movement is awaited before the
                            // elevator is switched on; afterwards the wait continues while any
                            // character is still turning.
                            yield return new WaitWhile(() => SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[0].navMeshCtrl.moving);
                            elevator.SetOn(true);
                            yield return new WaitWhile(() =>
                            {
                                bool spin = false;
                                for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
                                {
                                    FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                                    if (chara.transMoveCtrl.spinning)
                                    {
                                        spin = true;
                                    }
                                }
                                return spin;
                            });
                        }

                        // Uses the pause-aware wait, so game pauses extend this half second.
                        yield return new WaitForSecondsWithPause(0.5f);

                        //上昇開始　エレベーターに停止
                        yield return new WaitWhile(() =>
                        {
                            // Only the last character in the list is checked, so the wait ends
                            // when that one stops auto-moving, whatever the others are doing.
                            bool[] stop = new bool[SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount];
                            for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
                            {
                                FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                                stop[i] = !(chara.isAutoMoving);
                            }
                            return !(!spinning1[spinning1.Length - 1] && stop[spinning1.Length - 1]);

                        });
                        // Agents are turned off before the position correction, and one frame
                        // passes before the direct XZ moves are issued.
                        SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(false);
                        yield return null;

                        // 座標補正開始
                        for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
                        {
                            FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                            int _playerIndex = chara.characterIndex;
                            switch (_playerIndex)
                            {
                                case 0: _playerIndex = 3; break;
                                case 1: _playerIndex = 1; break;
                                case 2: _playerIndex = 2; break;
                                case 3: _playerIndex = 0; break;
                            }

                            // These slots are computed from the elevator itself, without the exit
                            // shift, so characters slide from the exit positions onto the platform
                            // while their Y is left alone.
                            Vector3 elevatorPos = PlacementManager.GetPlayerPlacementPosition(elevator.transform, _playerIndex, 0f, 0f, 1.0f);
                            chara.MoveToXZ(chara.walkSpeed, elevatorPos.x, elevatorPos.z, null);
                        }

                        bool[] spinning = new bool[SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount];
                        //Y座標は動かさず、XZ座標を補正完了するまで待機
                        yield return new WaitWhile(() =>
                        {
                            // As before, the wait ends when the last character in the list stops
                            // auto-moving.
                            bool[] stop = new bool[SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount];
                            for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
                            {
                                FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                                stop[i] = !(chara.isAutoMoving);
                            }
                            return !(!spinning[spinning.Length - 1] && stop[spinning.Length - 1]);
                        });

                        //Y座標を下げる
                        elevator.SetOff(true);
                        //補正が完了したらYを下げて
                       // 各キャラが降下を一旦待機
                       yield return new WaitWhile(() =>
                        {
                            // After the elevator is switched off, this waits while any character
                            // is still turning.
                            bool spin = false;
                            for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
                            {
                                FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                                if (chara.transMoveCtrl.spinning)
                                {
                                    spin = true;
                                }
                            }
                            return spin;
                        });

                        // 降下開始
                        yield return new WaitWhile(() =>
                        {
                            // Each pass of the loop overwrites _end, so only the last character
                            // counts: the wait continues while its _elevator is null and ends once
                            // it is set.
                            bool _end = false;
                            for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
                            {
                                FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                                _end = chara._elevator == null ? true : false;
                            }
                            return _end;
                        });

                        //降下完了時に効果音が発生する。
                        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(514);
                        break;
                    }
                // Box variant: there is no walk, so agents are switched off at once and the party
                // is slid straight onto the box slots.
                case FieldGimmickElevatorMapJump.ElevatorType.OnBox:
                    {
                        // 目的地に移動開始
                        SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(false);

                        // 移動開始時に回転開始
                        yield return null;

                        // 座標補正開始
                        for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
                        {
                            FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                            int _playerIndex = chara.characterIndex;
                            switch (_playerIndex)
                            {
                                case 0: _playerIndex = 3; break;
                                case 1: _playerIndex = 1; break;
                                case 2: _playerIndex = 2; break;
                                case 3: _playerIndex = 0; break;
                            }

                            Vector3 elevatorPos = PlacementManager.GetPlayerPlacementPosition(elevator.transform, _playerIndex, 0f, 0f, 1.0f);
                            chara.MoveToXZ(chara.walkSpeed, elevatorPos.x, elevatorPos.z);
                        }

                        bool[] spinning = new bool[SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount];

                        // ボックス所定位置に停止待ち
                        yield return new WaitWhile(() =>
                        {
                            // The wait ends when the last character in the list stops auto-moving.
                            bool[] stop = new bool[SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount];
                            for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
                            {
                                FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                                stop[i] = !(chara.isAutoMoving);
                            }
                            return !(stop[spinning.Length - 1]);

                        });

                        // 座標補正完了待ち
                        yield return new WaitWhile(() =>
                        {
                            // Then waits while any character is still turning.
                            bool spin = false;
                            for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
                            {
                                FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                                if (chara.transMoveCtrl.spinning)
                                {
                                    spin = true;
                                }
                            }
                            return spin;
                        });

                        // 昇降完了待ち
                        yield return new WaitWhile(() =>
                        {
                            // Only the last entry is returned, so the wait lasts while the last
                            // character's _elevator is null.
                            bool[] _end = new bool[SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount];
                            for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
                            {
                                FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                                _end[i] = chara._elevator == null ? true : false;
                            }
                            return _end[_end.Length - 1];
                        });

                        // Default and Elevator_01 play the same sound id, while Elevator_02 plays
                        // a different one; any other value plays nothing.
                        FieldGimmickElevatorMapJump.SeType type = elevator.seType;
                        switch (type)
                        {
                            case FieldGimmickElevatorMapJump.SeType.Defualt:
                                {
                                    SingletonMonoBehaviour<SoundManager>.instance.PlaySe(515);
                                    break;
                                }
                            case FieldGimmickElevatorMapJump.SeType.Elevator_01:
                                {
                                    SingletonMonoBehaviour<SoundManager>.instance.PlaySe(515);
                                    break;
                                }
                            case FieldGimmickElevatorMapJump.SeType.Elevator_02:
                                {
                                    SingletonMonoBehaviour<SoundManager>.instance.PlaySe(531);
                                    break;
                                }
                        }

                        break;
                    }
            }

            //エレベーター停止時にキャラップ
            float yPos = 50f;
            // Everyone rises 50 units at the elevator's speed. A negative moveSpeed flips the move
            // downward and uses its magnitude; for example -3 targets the elevator's Y minus 50 at
            // speed 3.
            float speed = elevator.moveSpeed;
            if (speed < 0)
            {
                yPos = -yPos;
                speed = -speed;
            }
            for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
            {
                FieldCharacter chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                // The target height comes from the elevator's Y, not the character's, while each
                // character keeps its own X and Z.
                Vector3 dst = new Vector3(chara.transform.position.x, elevator.transform.position.y + yPos, chara.transform.position.z);
                // Floor snapping is turned off so the vertical move is not pulled back to the
                // ground.
                chara.isFloorSnap = false;
                chara.transMoveCtrl.MoveToPos(speed, dst, default(Vector3?), default(Vector3?), true, false, null, null, Ease.Linear);
            }
            Vector3 dstElevatorPos = new Vector3(elevator.transform.position.x, elevator.transform.position.y + yPos, elevator.transform.position.z);
            elevator.transMoveCtrl.MoveToPos(speed, dstElevatorPos, default(Vector3?), default(Vector3?), true, false, null, null, Ease.Linear);
            // The scene change follows this fixed pause-aware second and does not check whether
            // the moves have finished.
            yield return new WaitForSecondsWithPause(1f);

            string sceneName = elevatorParam.m_jumpDestinationScene;
            string areaId = elevatorParam.m_jumpDestinationId;
            // The progress destination replaces the default only when m_minProgress is above 0 and
            // progress has reached it. Example: with a minimum of 20, progress 25 uses the
            // progress scene and progress 19 keeps the default.
            if (elevatorParam.m_minProgress > 0)
            {
                if (SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress >= elevatorParam.m_minProgress)
                {
                    sceneName = elevatorParam.m_progressJumpDestinationScene;
                    areaId = elevatorParam.m_progressJumpDestinationId;
                }
            }
            SingletonMonoBehaviour<GameManager>.instance.ChangeScene(sceneName, areaId, MapJumpExitType.None);

            // Both flags are cleared after the scene change has been requested.
            isRunning = false;
            SingletonMonoBehaviour<EventManager>.instance.isRunningGimmick = false;
        }

        /// <summary>
        /// Static readonly fixes only the array reference; its elements can still be overwritten at
        /// runtime.
        /// </summary>
        private static readonly string[] m_registerFunctions = new string[] { "Log", "LogWarning", "LogError", "SetWait", "ChangeScene", "GetCurrentSceneName", "IsEarlyTimeLimitClear", "LoadResourceAnimation", "LoadResourceEffect", "LoadResourceSe", "LoadResourceAnimationPlayer", "SetMoney", "GetMoney", "AddItem", "SubItem", "GetItemPossessionCount", "SubItemFromPresentId", "GetWeaponPossessionCount", "GetSpritnitePossessionCount", "WeaponPossessionMax", "SpritnitePossessionMax", "GetConversationData", "ShowTalkWindow", "ShowSystemWindow", "ShowShopWindow", "ShowSaveWindow", "ShowTalkWindowTimeDelete", "SetTalkWindowTimeDelete", "CloseTalkWindow", "ShowShopNameWindow", "ShowFoodWindow", "CloseFoodWindow", "ShowNarrationWindow", "ShowGenerateWindow", "ShowSelectTalkWindow", "ShowSelectSystemWindow", "ShowInnSelectWindow", "ShowItemSelectWindow", "ShowYesNoSelectSaveWindow", "ShowEndSaveQuestionWindow", "ShowPartyInWindow", "ShowPartyOutWindow", "GetSelectTalkResult", "GetSelectSystemResult", "GetItemSelectResult", "IsGenerateSystemResult", "GetInnResult", "GetSuccessSave", "ShowSystemWindowFromPresentId", "ShowSystemWindowFromItemId", "ShowImageWindow", "CloseImageWindow", "ShowTutorialWindow", "CloseTutorialWindow", "SetTalkWindowCharacterName", "SetTalkWindowPosition", "SetTalkWindowAnchor", "SetTalkWindowNode", "DisablePartyInOutNotify", "DisablePartyInOut", "DisableFlowEndProcess", "DisableAddCounter", "DisableEventSkip", "SavePartyCharacterIndex", "DisableGetItemNotify", "IsShopSelectedTalk", "ReShowShopWindow", "GetShopNpcId", "InputCharacterName", "SetCharacterName", "DisableCloseByInput", "EnableCloseByInput", "DisableSystemWindowCloseByInput", "EnableSystemWindowCloseByInput", "DisableButtonHelp", "EnableButtonHelp", "OpenEnergyWindow", "CloseEnergyWindow", "SetHitPoint", "SubHitPointAll", "SetLevel", "RecoveryAll", "RecoveryPlayer", "RecoveryEnemyGroup", "RecoveryEnemy", "RecoveryEnergy", "SetMachinery", "GetPlacementArgument", "GetPlacementMotion", "IsCollisionData", "GetCollisionDataPosition", "GetCollisionDataAngleY", "GetNpcCollisionDataAngleY", "GetObjectPosition", "GetObjectAngle", "GetObjectColliderRadius", "GetObjectColliderHeight", "GetAngleToObjectDirection", "SetObjectActive", "SetObjectVisible", "IsObjectActive", "SetGimmickActive", "FadeObject", "IsAlphaZero", "GetContactObjectId", "GetControlCharacterId", "GetAllPlayerCharacterId", "GetFieldPartyCharacterId", "SetCharacterPosition", "SetPlayerPlacementPosition", "SetFieldPartyPlacementPosition", "MoveCharacterToXYZ", "MoveCharacterToXZ", "SetEnableFloorSnap", "SetEnemyGroupActive", "EnemyBossDeadActing", "EnemyCommonDeadActing", "IsPartyMember", "IsFieldPartyMember", "IsCharacterFind", "AppearanceCharacter", "IsAppearanceCharacter", "RemoveAppearanceCharacter", "IsBoardingMachinery", "SpinCharacterToXYZ", "SpinCharacterToAngleY", "LookAtTransfom", "LookAtTransfomClear", "SpinCharacterToControlCharacter", "PartyOrganization", "PartyOrganizationWindow", "EquipmentSpritniteWindow", "PlayAnimation", "GetPlayingAnimationName", "Blink", "WaitPlayAnimation", "PauseAnimation", "ResumeAnimation", "SetAnimeCullingMode", "GetGameFlowFoodItemId", "GetGameFlowLostObjectId", "GetGameFlowKeyLostPresentId", "GetGameFlowAddPresentId", "GetGameFlowReferenceCounter", "IsSubEventClear", "IsRequestFood", "IsNextRequestFood", "GameFlowPrecedingSetItem", "FadeOut", "FadeIn", "SetSepiaRate", "SetMonochromeRate", "GetCameraPosition", "MoveCameraToXYZ", "GetCameraTraceOffset", "SetCameraTraceOffset", "GetCameraAngle", "SetCameraAngle", "SetCameraShake", "StopCameraShake", "SetCameraTarget", "ResetCameraTarget", "ClearCameraTarget", "SetCameraTargetPosition", "GetCameraDistance", "SetCameraDistance", "ResetCameraFloor", "ResetCameraTitle", "SetCameraFarClipPlane", "ResetCameraFarClipPlane", "StartEventCameraDistance", "SetCameraFieldOfView", "ResetCameraFieldOfView", "PlayEffect", "MoveEffectToXYZ", "FadeOutEffect", "FadeInEffect", "StopEffect", "StopMotionDataEffect", "PlayManp", "FadeOutMotionDataEffect", "FadeInMotionDataEffect", "SetWTimeZone", "GetWTimeZone", "SetFTimeZone", "GetFTimeZone", "GetNodePosition", "GetNodeAngle", "MoveNodeToXYZ", "SpinNodeToXYZ", "NodePositionClear", "NodeAngleClear", "LookAt", "LookAtH", "LookAtCharacter", "LookAtClear", "LookAngleY", "LookAngleX", "SetNodeParent", "IsNodeExist", "PlayBgm", "PlaySe", "StopBgm", "StopSe", "ResetBgm", "PlaySystemSe", "PlayEnvironmentBgm", "StopEnvironmentBgm", "ResetEnvironmentBgm", "PlaySe3d", "SetSeVolume", "ResetSeVolume", "StopSeLoop", "StopSe3d", "SetFootStepsCharacter", "SetFootStepsAll", "PlayVoice", "StopVoice", "SetShipPosition", "SetShipAngle", "SaveShip", "SetAirShipPosition", "SetAirShipAngle", "SaveAirShip", "DisableEventEndResetCamera", "GimmickOn", "GimmickOff", "ReverseGenerateSystem", "SetLostObjectReleaseInfo", "SaveLostObjectReleaseInfo", "WritingLostObjectReleaseInfo", "GetCurrentWeaponId", "SetWeapon", "RemoveEquipment", "SetRainRate", "PlayMapEffect", "StopMapEffect", "GetGlobalFieldDataRunSpeed", "SetTimeStopExceptObject", "TimeStop", "TimeStopResume", "SetEnableReflection", "PlayAnimationFromAnimator", "SetLayer", "CreateMesh", "SetAlbedo2ndRate", "SetAlbedo2ndRateCharacter", "PlayRipple", "BlendFogSubParameter", "ClearFogSubParameter", "CreateStuffedRoll", "StopStuffedRoll", "Conversation", "SaveInnInfo", "ClearInnInfo", "GetInnInfo", "GetEventValue", "SetBendPivot", "ShowStorePage", "ShowTrialEndWindow", "ShowStoreSelectWindow", "ShowDungeonSelectWindow", "GetDungeonSelectResult", "DungeonStartNotice", "DungeonChooseScene", "ShowColosseumSelectWindow", "GetColosseumSelectResult", "ColosseumEndNotice", "ChangeSceneColosseum" };
    }
}
