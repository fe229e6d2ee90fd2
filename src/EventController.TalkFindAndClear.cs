/*
 * Drives field events for an EventController: restoring a lost character, one-off NPC
 * conversations, finding characters, objects and effects by ID, and tearing down everything an
 * event created. Run checks whether restoring is possible and asks the player through the generate
 * window. It then plays GenerateAnimationCoroutine, consumes the key presents and starts the
 * Reverse game flow. Conversation turns the player and the NPC toward each other, shows the talk
 * text and restores the NPC afterwards. Clear and ClearCoroutine release the same shared lists and
 * dictionaries and reset the camera and screen filters; the coroutine version first waits for node
 * movement and the talk window timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NLua;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    public partial class EventController : PauseMonoBehaviour
    {
        /// <summary>
        /// 再生.
        /// </summary>
        /// <param name="character">対象のキャラクター</param>
        public IEnumerator Run(FieldCharacter character)
        {
            // A missing character ends the coroutine before isRunning is set, so callers never see
            // a running state for it.
            if (character == null)
            {
                //キャラクターがシーン内にいない場合
                yield break;
            }
            // isRunning stays true until an exit below clears it; each yield break after this
            // point is preceded by resetting it.
            isRunning = true;

            //復元できない場合
            if (!SingletonMonoBehaviour<GameManager>.instance.IsEnableLostRelease())
            {
                // When restoring is not possible, a one-line system window shows the static text
                // and the flow ends once that window closes; no trigger and no game flow run on
                // this path.
                ShowSystemWindow(new string[] { SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD2011", false) });
                yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing == true);
                //終了
                isRunning = false;
                yield break;
            }
            // コスト計算対象のPresentセット.
            List<MstPresentData.Param> keyPresentList = character.GetKeyPresentList();

            // A null or empty key present list skips the selection window, the animation and item
            // consumption, and goes straight to the Reverse game flow lookup below.
            if (!keyPresentList.IsNullOrEmpty())
            {
                //Keyアイテムを消費する必要がある場合は、選択ウィンドウを開く。
                string lostTextId = character.GetLostTextId();

                // The generate window takes parallel lists, and here each holds exactly one entry,
                // so index 0 of the names, descriptions and present sets all describe this one
                // character.
                List<string> nameList = new List<string>() { SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(lostTextId) };
                List<string> descriptionList = new List<string>() { SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(lostTextId) };
                List<List<MstPresentData.Param>> presentList = new List<List<MstPresentData.Param>>() { keyPresentList };

                // This yield waits for the window to be created; the WaitWhile below then waits
                // for the player's choice.
                yield return SingletonMonoBehaviour<UiManager>.instance.CreateGenerateSystemWindow(nameList, descriptionList, presentList, UiGenerateSystemWindow.Type.Character);

                //復元するキャラを選択し終えるまで待機
                yield return new UnityEngine.WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.showing == true);

                //復元しなかった場合
                if (SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.selectIndex < 0)
                {
                    // A negative selectIndex means nothing was restored. Which trigger fires
                    // depends on enablePlaceCount: zero or less fires ReverseFailure, and above
                    // zero fires ReverseCancel. Both use only the first entry of GetLostFlag.
                    if (SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.enablePlaceCount <= 0)
                    {
                        //フールウィンドウを開かずに復元しないを選んだ場合（復元条件を満たしていないのに復元する。）は「復元失敗」発動。.
                        EventDataCheck(character.GetLostFlag()[0], ExcelDefine.EventTrigger.ReverseFailure);
                    }
                    else
                    {
                        //復元するか選択で復元しないを選んだ場合は「復元キャンセル」発動。.
                        EventDataCheck(character.GetLostFlag()[0], ExcelDefine.EventTrigger.ReverseCancel);
                    }
                    // The window is deleted on this exit too, and the Reverse game flow below is
                    // skipped.
                    SingletonMonoBehaviour<UiManager>.instance.DeleteGenerateSystemWindow();
                    isRunning = false;
                    yield break;
                }
                // Order matters from here: the window goes first and the full animation runs. Only
                // after it finishes are the key presents subtracted and the character marked
                // released, resumed and set wandering.
                SingletonMonoBehaviour<UiManager>.instance.DeleteGenerateSystemWindow();

                //演出の再生
                yield return StartCoroutine(GenerateAnimationCoroutine(character));

                // アイテム（キャラ）を消費する.
                SingletonMonoBehaviour<ItemManager>.instance.SubItem(keyPresentList);

                //解決フラグを更新する
                character.SetLostRelease();

                //席があったら座らせる
                character.AnimationResume();

                //徘徊フラグを活かす
                character.EnableWandering();
            }

            //復元時ゲームフローを探す
            var gameFlowParam = SingletonMonoBehaviour<EventManager>.instance.GetGameFlowData(character.GetLostFlag()[0], ExcelDefine.EventTrigger.Reverse);
            // Reached after a successful restore or when no key presents were needed. A missing
            // Reverse entry for the first lost flag simply ends the flow.
            if (gameFlowParam != null)
            {
                SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam = gameFlowParam;
                SingletonMonoBehaviour<EventManager>.instance.Run(gameFlowParam.m_id);
            }

            isRunning = false;
            yield break;
        }

        /// <summary>
        /// ロストオブジェクトを復元する為の演出
        /// </summary>
        /// <param name="obj">生成するやつ</param>
        /// <param name="lostObjectList">復活して表れるオブジェクト</param>
        /// <returns></returns>
        private IEnumerator GenerateAnimationCoroutine(SceneObject obj, List<FieldGimmick> lostObjectList = null, Action pingPongCallback = null, Action artifactCallback = null, float artifactCallbackWait = -1f)
        {
            // isRunningGenerate covers the whole restore animation; it is reset only at the end,
            // so it stays true across every yield below.
            SingletonMonoBehaviour<EventManager>.instance.isRunningGenerate = true;

            FieldCharacter character = null;

            // The restorer is whichever character the game manager reports, which may differ from
            // the party member being controlled; the two branches below handle each case.
            string releaseCharacterId = SingletonMonoBehaviour<GameManager>.instance.GetEnableLostReleaseCharacterId();
            // The controlled character's transform is the reference point: the restorer faces the
            // object from it and, in the second branch, is spawned on it.
            Transform accessTrans = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter.transform;

            List<FieldCharacter> partyList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;

            // If the controlled character is the restorer, every other party member fades from
            // alpha 1 to 0 over 0.5 and the restorer is picked out of the party list. For example,
            // party [A, B, C] with B as restorer fades A and C and sets character to B.
            if (SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter.GetUniqueId() == releaseCharacterId)
            {
                string charactaerId = string.Empty;
                for (int i = 0; i < partyList.Count; i++)
                {
                    charactaerId = partyList[i].GetUniqueId();
                    if (partyList[i].GetUniqueId() == releaseCharacterId)
                    {
                        character = partyList[i];
                        continue;
                    }

                    FadeObject(charactaerId, 1.0f, 0.0f, 0.5f);
                }
            }
            else
            {
                //操作キャラがほかのキャラクターに切り替わった場合

                //現在のキャラクターを消す
                SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(1.0f, 0.0f, 0.5f);
                // If the restorer is a different character, the whole party fades out. Once the
                // controlled character's fade stops, the restorer is spawned at its position and
                // yaw in the idle loop, then looked up after creation finishes.
                yield return new UnityEngine.WaitWhile(() => SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter.colorController.isAnimation == true);

                int characterIndex = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(releaseCharacterId).characterIndex;

                AppearanceCharacter(releaseCharacterId, accessTrans.position.x, accessTrans.transform.position.y, accessTrans.transform.position.z, accessTrans.transform.eulerAngles.y, "f_idleLoop", characterIndex);
                yield return new WaitWhile(() => SingletonMonoBehaviour<FieldPartyManager>.instance.creatingCount > 0);

                character = SingletonMonoBehaviour<FieldPartyManager>.instance.FindFromCharacterId(releaseCharacterId);
                character.SetPosition(accessTrans.position);

                // Fades the object with this fixed ID from 0 back to 1 over 0.5.
                FadeObject("CP_0001", 0.0f, 1.0f, 0.5f);
            }

            //キャラクターをオブジェクトの方へ向ける
            Vector3 vec = obj.transform.position - accessTrans.position;
            // FromToRotation from forward to the offset gives the yaw that faces the object; for
            // example, an offset of (1, 0, 0) yields 90 degrees. The spin runs at 540 and the
            // coroutine waits until it stops.
            character.SpinToAngle(540.0f, Quaternion.FromToRotation(Vector3.forward, vec).eulerAngles.y);
            yield return new UnityEngine.WaitWhile(() => character.transMoveCtrl.spinning == true);

            //復元モーションを読み込み
            LoadResourceAnimation(releaseCharacterId, 0, new string[] { "MTN_EVE_P01_002_1" });
            LoadResourceAnimation(releaseCharacterId, 0, new string[] { "MTN_EVE_P01_002_2" });
            LoadResourceAnimation(releaseCharacterId, 0, new string[] { "MTN_EVE_P01_002_3" });
            // All three motions are requested first, then awaited together by waiting for the
            // shared load counter to reach zero.
            yield return new UnityEngine.WaitWhile(() => m_loadingAssetCount > 0);

            //モーションが切り替り終わるまで待つ
            yield return new UnityEngine.WaitWhile(() => character.animCtrl.isTransition == true);

            //キャラクターの復元モーション開始
            PlayAnimation(releaseCharacterId, "MTN_EVE_P01_002_1");

            // The start motion plays to its end before the loop motion is switched on.
            yield return new UnityEngine.WaitWhile(() => character.animCtrl.playing == true);

            //キャラクターの復元モーションループ開始
            PlayAnimation(releaseCharacterId, "MTN_EVE_P01_002_2");

            // The artifact callback fires while the loop motion plays, after an optional delay. A
            // zero or negative wait, including the default -1, calls it straight away.
            if (artifactCallback != null)
            {
                if (artifactCallbackWait > 0.0f)
                {
                    yield return new WaitForSecondsWithPause(artifactCallbackWait);
                }
                artifactCallback.Call();
            }

            // A looping SE starts here. Its returned index is needed to stop it later, either from
            // the first lost object's callback or directly below.
            int seIndex = SingletonMonoBehaviour<SoundManager>.instance.PlaySeLoop(686);

            //生成物が反転し終わるまでの時間
            float geneReverseDelayTime = SceneObject.GENE_REVERSE_TIME_LENGTH * 0.65f;
            // With lost objects, the delay passed with the inner callback is 65 percent of the
            // reverse length; with a length of 2.0 it would be 1.3. Without lost objects the delay
            // is -1.
            if (lostObjectList.IsNullOrEmpty())
            {
                geneReverseDelayTime = -1.0f;
            }
            // The object's dissolve runs with pingPongCallback. The inner lambda starts a fade-out
            // dissolve on each lost object without waiting for it, and only the first one gets a
            // callback, which stops the looping SE with 1000.
            yield return StartCoroutine(obj.StartGeneShaderAnimationCoroutine(pingPongCallback, RenderUtility.DissolveFadeType.FadeOut, 0.5f, 0.5f, () =>
             {
                 for (int lostObjectIndex = 0; lostObjectIndex < lostObjectList.Count; lostObjectIndex++)
                 {
                     if (lostObjectIndex == 0)
                     {
                         Action callBack = () =>
                         {
                             SingletonMonoBehaviour<SoundManager>.instance.StopSeLoop(seIndex, 1000);
                         };
                         StartCoroutine(lostObjectList[lostObjectIndex].StartGeneShaderAnimationCoroutine
                         (callBack, RenderUtility.DissolveFadeType.FadeOut, 0.0f, 0.5f));
                         continue;
                     }
                     StartCoroutine(lostObjectList[lostObjectIndex].StartGeneShaderAnimationCoroutine(null, RenderUtility.DissolveFadeType.FadeOut, 0.0f, 0.5f));
                 }
             }, geneReverseDelayTime));
            // With no lost objects there is no object callback to stop the loop SE, so it is
            // stopped here after the object's dissolve coroutine has finished.
            if (geneReverseDelayTime < 0.0f)
            {
                SingletonMonoBehaviour<SoundManager>.instance.StopSeLoop(seIndex, 1000);
            }
            obj.DisableGeneShader();

            // Both branches play the end motion; they differ in what they wait for.
            if (!lostObjectList.IsNullOrEmpty())
            {
                //キャラクターの復元終了モーション開始
                PlayAnimation(releaseCharacterId, "MTN_EVE_P01_002_3");

                // The predicate runs every frame. Once the end motion stops playing it switches to
                // the idle loop, again on each frame until the wait ends. The wait lasts while any
                // lost object still reports isGeneShaderAnimation.
                yield return new UnityEngine.WaitWhile(() =>
                {
                    if (character.animCtrl.playing == false)
                    {
                        //待機モーションに戻す
                        PlayAnimation(releaseCharacterId, "f_idleLoop");
                    }
                    //生成されているオブジェクトが反転し終わるまで待つ。
                    return lostObjectList.FindIndex(lostObject => lostObject.isGeneShaderAnimation == true) >= 0;
                });

                // Each lost object is marked released and switched on only after every dissolve
                // has ended.
                for (int lostObjectIndex = 0; lostObjectIndex < lostObjectList.Count; lostObjectIndex++)
                {
                    lostObjectList[lostObjectIndex].SetLostRelease();
                    lostObjectList[lostObjectIndex].SetOn(true);
                }
            }
            else
            {
                //キャラクターの復元終了モーション開始
                PlayAnimation(releaseCharacterId, "MTN_EVE_P01_002_3");

                // Without lost objects, only the end motion is waited for before returning to
                // idle.
                yield return new UnityEngine.WaitWhile(() => character.animCtrl.playing == true);

                //待機モーションに戻す
                PlayAnimation(releaseCharacterId, "f_idleLoop");
            }

            // When any appearance characters are recorded, the restorer fades out, and
            // DisappearCharacter deletes them and sets the list to null.
            if (m_appearanceCharacterList.Count > 0)
            {
                FadeObject(releaseCharacterId, 1.0f, 0.0f, 0.5f);
                yield return new UnityEngine.WaitWhile(() => character.colorController.isAnimation == true);

                DisappearCharacter();
            }
            // Called here as well as in Clear, so the motion controllers and animation-end waits
            // for this event are released once the animation is over.
            EventCharacterMotionControllerClear();

            // Fades every party member except the restorer back in from 0 to 1, undoing the
            // fade-outs at the start; the check compares references with the character chosen
            // above.
            for (int i = 0; i < partyList.Count; i++)
            {
                if (partyList[i] == character)
                {
                    //復元したキャラクターは無視
                    continue;
                }
                //元のキャラに戻す
                FadeObject(partyList[i].GetUniqueId(), 0.0f, 1.0f, 0.5f);
            }

            SingletonMonoBehaviour<EventManager>.instance.isRunningGenerate = false;
            yield break;
        }


        /// <summary>
        /// Plays one conversation entry: m_key names the NPC placement and m_motionName its talk
        /// motion. If LoadResourceAnimation does not return a FieldCharacter, the coroutine ends
        /// without calling finish.
        /// </summary>
        private IEnumerator Conversation(MstConversationTextData.Param conversationTextData, Action finish = null)
        {
            FieldCharacter npc = LoadResourceAnimation(conversationTextData.m_key, 0, new string[] { conversationTextData.m_motionName }) as FieldCharacter;
            if (npc == null)
            {
                yield break;
            }
            // This is the motion to return to afterwards: a wandering NPC goes back to its idle
            // state, and any other NPC to the clip it was playing before the talk.
            string motionEnd;
            if (npc.wanderingController != null)
            {
                motionEnd = npc.idleStateName;
            }
            else
            {
                motionEnd = npc.animCtrl.GetPlayingAnimationClipName();
            }
            // The NPC's starting rotation, used to turn a non-wandering NPC back after the talk.
            Vector3 angle = npc.transform.eulerAngles;

            List<string> text = new List<string>();
            text.SafeAddRange(SingletonMonoBehaviour<EventManager>.instance.SplitMessage(SingletonMonoBehaviour<MasterDataManager>.instance.GetConversationText(conversationTextData)));
            if (m_loadingAssetCount > 0)
            {
                yield return new WaitWhile(() => m_loadingAssetCount > 0);
            }
            FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
            // The controlled character turns toward the NPC at 540 without being awaited; only the
            // NPC's own spin below is waited on.
            SpinCharacterToXYZ(controlCharacter, 540f, npc.transform.position.x, npc.transform.position.y, npc.transform.position.z);

            string placementId = conversationTextData.m_key;
            // The NPC turns only when spinning is not disabled and the angle between its forward
            // direction and the direction to the player is over 45 degrees. A player 30 degrees
            // off-axis gets no spin; one at 90 degrees does.
            if (!conversationTextData.m_disableSpin && controlCharacter != null &&
                Vector3.Angle(npc.transform.forward, controlCharacter.transform.position - npc.transform.position) > 45.0f) /// 話しかけられると 45 度以上向きが違うと向く.
            {
                SpinCharacterToControlCharacter(placementId, NORMAL_CONVERSATION_SPIN_SPEED, 0, 0, null, null, npc);
                yield return new WaitWhile(() => npc.transMoveCtrl.spinning == true);
            }

            if (npc.neckController != null)
            {
                // The look target is the player's head bone plus the vertical offset from the
                // NPC's master data, or no offset when the parameter or its master data is
                // missing.
                Transform target = controlCharacter.transform.FindInChildren("head");
                if (target != null)
                {
                    Vector3 pos = target.position;
                    NpcParameter param = npc.GetParameter<NpcParameter>();
                    pos.y += param==null || param.masterData == null ? 0 : param.masterData.m_lookAtOffsetY;
                    LookAt(null, pos.x, pos.y, pos.z, 0.25f, 0, npc);
                }
            }
            if (!conversationTextData.m_motionName.IsNullOrEmpty())
            {
                // The talk motion plays with a 0.1 blend and motionEnd passed along, only when a
                // motion name is set.
                PlayAnimation(placementId, conversationTextData.m_motionName, 0.1f, motionEnd, 0, null, 0, null, npc);
            }

            // The NPC is registered as the current talker before the talk window opens.
            SingletonMonoBehaviour<EventManager>.instance.talkerTransform = npc;
            ShowTalkWindow(null, null, text.ToArray());
            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.Event);
            // The help window stays open exactly as long as the talk window shows.
            yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing == true);
            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
            // Wandering NPCs and those with spinning disabled are not turned back; other NPCs
            // return to their saved yaw.
            if (npc.wanderingController == null && !conversationTextData.m_disableSpin)
            {
                npc.SpinToAngle(540f, angle.y, null, motionEnd);
            }
            if (npc.neckController != null)
            {
                //首を戻す
                npc.neckController.ResetTarget(0.2f);
                // The fixed 0.2 second wait matches the 0.2 passed to ResetTarget.
                yield return new WaitForSeconds(0.2f);
            }
            // Waits for the turn-back spin, if any, before restoring the end motion.
            yield return new WaitWhile(() => npc.transMoveCtrl.spinning == true);
            PlayAnimation(placementId, motionEnd, 0.1f, null, 0, null, 0, null, npc);

            // Clears the shared event character list and unloads resources in the Event category
            // before finish is called.
            m_characterList.Clear();
            //会話相手のリソース解放
            SingletonMonoBehaviour<ResourcesManager>.instance.UnloadCategory(ResourcesLoadCategory.Event);

            //終わったら処理終了
            finish.Call();
            yield break;
        }


        /// <summary>
        /// 指定したIDのキャラを登場キャラ・NPC・敵キャラの中から探す
        /// </summary>
        /// <param name="id">指定したID</param>
        /// <param name="index">複数存在する敵キャラの時の配置ID 0が通常で1以降はコピーキャラ</param>
        /// <returns></returns>
        public FieldCharacter FindCharacter(string id, int index = 0)
        {
            // Lookups go in order: party, then NPC placements, then enemy placements, and the
            // first hit wins. A party ID therefore shadows an NPC with the same ID, and index
            // affects only the enemy lookup.
            FieldCharacter obj = SingletonMonoBehaviour<FieldPartyManager>.instance.FindFromCharacterId(id);
            if (obj != null)
            {
                return obj;
            }
            obj = SingletonMonoBehaviour<FieldNpcManager>.instance.FindFromPlacementId(id);
            if (obj != null)
            {
                return obj;
            }
            obj = SingletonMonoBehaviour<FieldEnemyManager>.instance.FindFromPlacementId(id, index);
            if (obj != null)
            {
                return obj;
            }
            return null;
        }

        /// <summary>
        /// 指定したIDの「置かれている」オブジェクトを探す（Field内で生成もしくは、発見しているオブジェクト）
        /// もしある場合はこれを使って処理を行うと良い。
        /// ない場合は<see cref="ObjectBuilder"/>で同じIDのモノを探し用意し <see cref="ObjectBuilder.BuildObject(string, Action{BuilderData}, GameObject, bool, int)"/>を実行して生成する事で対応する。
        /// </summary>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public EventObject FindObject(string objectId, int index = 0)
        {
            // Characters take precedence. Otherwise only the first gimmick registered under the ID
            // is returned, even if several exist.
            FieldCharacter character = FindCharacter(objectId, index);
            if (character != null)
            {
                return character;
            }
            //見つからなかったら ギミック群を検索
            List<FieldGimmick> list = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetGimmickList(objectId);
            if (!list.IsNullOrEmpty())
            {
                return list[0];
            }
            return null;
        }


        /// <summary>
        /// 指定したエフェクト管理IDの<see cref="RenderEffectUnit"/>を検索して返す
        /// </summary>
        /// <param name="effectUniqueId">検索する 再生管理ID</param>
        /// <returns>見つからなかったらNullで返ってくる</returns>
        public RenderEffectUnit FindEffect(string effectUniqueId)
        {
            if (m_effectList.IsNullOrEmpty() || m_effectList.Count <= 0)
            {
                return null;
            }
            // Matching is by substring, not equality: searching "fx" would match an entry with ID
            // "fx_01". The first match in list order is returned, and entries with an empty ID are
            // skipped.
            EventEffect findObject = m_effectList.Find(unit =>
            {
                if (unit.m_uniqueId.IsNullOrEmpty())
                {
                    return false;
                }
                if (unit.m_uniqueId.Contains(effectUniqueId))
                {
                    return true;
                }
                return false;
            });
            // A found entry whose effect unit is missing is reported as null, the same as no
            // match.
            if (findObject == null || findObject.m_effectUnit == null)
            {
                return null;
            }
            return findObject.m_effectUnit;
        }

        /// <summary>
        /// コルーチン版Clear.
        /// </summary>
        private IEnumerator ClearCoroutine()
        {
            //キャラクターモーションクリア.
            EventCharacterMotionControllerClear();

            EventEffectClear();
            // The keys are copied to a new list before their cue sheets are removed; then the
            // dictionary is cleared and set to null.
            var keys = new List<string>(m_sePackDic.Keys);
            for (int i = 0; i < keys.Count; ++i)
            {
                SingletonMonoBehaviour<SoundManager>.instance.RemoveCueSheet(keys[i]);
            }
            m_sePackDic.Clear();
            m_sePackDic = null;

            // Node controllers are reset here with the default speeds of 6 and 540, unlike Clear,
            // which passes -1 for both. They are destroyed only after the wait below.
            if (m_nodeControllerList.Count > 0)
            {
                ResetNodeController();
            }
            EventCharacterClear();

            //登場させたキャラクターを削除
            DisappearCharacter();

            m_LostObjectList.Clear();
            m_LostObjectList = null;

            yield return StartCoroutine(ResetCameraCoroutine());

            // Waits while the first node controller found moving or spinning sits on an active
            // GameObject. When that first match is inactive, or none is moving, the wait ends at
            // once.
            yield return new WaitWhile(() =>
            {
                var controller = m_nodeControllerList.Find(node =>
                {
                    return node.m_nodeController.moving ||
                       node.m_nodeController.spinning == true;
                });
                if (controller == null || !controller.m_nodeController.gameObject.activeInHierarchy)
                {
                    return false;
                }
                return true;
            });
            // Waits for the talk window's timed deletion coroutine to finish, where Clear closes
            // the window instead.
            yield return new WaitWhile(() => m_talkWindowTimeDeleteCoroutine != null);

            // Destroys the node controllers; the list is then cleared and set to null.
            NodeControllerListClear();
            m_nodeControllerList = null;

            // From here the steps match Clear: filters go to zero, time stop is lifted, masks are
            // cleared, event UI windows are deleted, camera target control is given back, voice
            // cue sheets are removed and Event resources unloaded.
            SetSepiaRate(0.0f, 0.0f, 0.0f);
            SetMonochromeRate(0.0f, 0.0f, 0.0f);
            TimeStopResume();
            m_timeStopExceptObject = null;
            ClearFilterMaskObject();
            m_filterMaskObjectList = null;
            RenderUtility.SetPostColorMask(false, false, false, false);
            SingletonMonoBehaviour<UiManager>.instance.DeleteFoodWindow();
            SingletonMonoBehaviour<UiManager>.instance.DeleteShowImageWindow();
            SingletonMonoBehaviour<UiManager>.instance.DeleteTutorialWindow();
            SingletonMonoBehaviour<UiManager>.instance.DeleteGenerateSystemWindow();

            //演出によって操作できなくしていたキャラクターを通常に戻す
            SingletonMonoBehaviour<FieldPartyManager>.instance.disableSetCameraTarget = false;

            for (int i = 0; i < m_voicePackList.Count; ++i)
            {
                SingletonMonoBehaviour<SoundManager>.instance.RemoveCueSheet(m_voicePackList[i]);
            }
            m_voicePackList.Clear();

            //演出終了時にロードしたやつは破棄
            SingletonMonoBehaviour<ResourcesManager>.instance.UnloadCategory(ResourcesLoadCategory.Event);

            yield break;
        }

        /// <summary>
        /// クリア処理.
        /// </summary>
        public void Clear()
        {
            //キャラクターモーションクリア.
            EventCharacterMotionControllerClear();

            EventEffectClear();
            var keys = new List<string>(m_sePackDic.Keys);
            for (int i = 0; i < keys.Count; ++i)
            {
                SingletonMonoBehaviour<SoundManager>.instance.RemoveCueSheet(keys[i]);
            }
            m_sePackDic.Clear();
            m_sePackDic = null;

            // The same teardown as ClearCoroutine but without waiting: node controllers are reset
            // with -1 speeds and destroyed in the same call.
            ResetNodeController(-1, -1);
            NodeControllerListClear();
            m_nodeControllerList = null;
            EventCharacterClear();

            //登場させたキャラクターを削除
            DisappearCharacter();

            m_LostObjectList.Clear();
            m_LostObjectList = null;

            // The camera is reset at once through ResetCamera, not through the coroutine version.
            ResetCamera();

            //会話ウィンドウ終了
            if (m_talkWindowTimeDeleteCoroutine != null)
            {
                // A pending timed close is replaced by closing the talk window now and dropping
                // the coroutine reference.
                CloseTalkWindow();
                m_talkWindowTimeDeleteCoroutine = null;
            }

            SetSepiaRate(0.0f, 0.0f, 0.0f);
            SetMonochromeRate(0.0f, 0.0f, 0.0f);
            TimeStopResume();
            m_timeStopExceptObject = null;
            ClearFilterMaskObject();
            m_filterMaskObjectList = null;
            RenderUtility.SetPostColorMask(false, false, false, false);
            SingletonMonoBehaviour<UiManager>.instance.DeleteFoodWindow();
            SingletonMonoBehaviour<UiManager>.instance.DeleteShowImageWindow();
            SingletonMonoBehaviour<UiManager>.instance.DeleteTutorialWindow();
            SingletonMonoBehaviour<UiManager>.instance.DeleteGenerateSystemWindow();

            //演出によって操作できなくしていたキャラクターを通常に戻す
            SingletonMonoBehaviour<FieldPartyManager>.instance.disableSetCameraTarget = false;

            for (int i = 0; i < m_voicePackList.Count; ++i)
            {
                SingletonMonoBehaviour<SoundManager>.instance.RemoveCueSheet(m_voicePackList[i]);
            }
            m_voicePackList.Clear();

            //演出終了時にロードしたやつは破棄
            SingletonMonoBehaviour<ResourcesManager>.instance.UnloadCategory(ResourcesLoadCategory.Event);
        }

        /// <summary>
        /// キャラクターのイベントのクリア.
        /// </summary>
        private void EventCharacterMotionControllerClear()
        {
            // Each motion controller is uninitialized before the list is cleared. The
            // end-animation list and the wait dictionary are cleared and set to null whether or
            // not any controllers existed.
            if (!m_charaMotionCtrlList.IsNullOrEmpty())
            {
                for (int i = 0; i < m_charaMotionCtrlList.Count; ++i)
                {
                    m_charaMotionCtrlList[i].Uninitialize();
                }
                m_charaMotionCtrlList.Clear();
                m_charaMotionCtrlList = null;
            }
            m_endAnimationObjectList.Clear();
            m_endAnimationObjectList = null;
            m_waitAnimationEnd.Clear();
            m_waitAnimationEnd = null;
        }

        /// <summary>
        /// 操作していたキャラクターを初期化
        /// </summary>
        public void EventCharacterClear()
        {
            // For each character the event touched, override motions are cleared, fully
            // transparent characters are deactivated, running spin coroutines are stopped and the
            // signal SE flag is reset.
            for (int i = 0; i < m_characterList.Count; i++)
            {
                FieldCharacter character = m_characterList[i];
                //オーバーライドしていたモーションをクリア
                if (character.animCtrl != null)
                {
                    character.animCtrl.ClearOverrideState();
                }
                // A character left at alpha 0 by a fade is deactivated rather than left active and
                // invisible.
                if (character.colorController.alpha.SafeEquals(0.0f))
                {
                    //透明になっていた場合は非表示にする
                    character.gameObject.SetActive(false);
                }
                if (m_spinCharacterDic.ContainsKey(character))
                {
                    //回転中のキャラクターは回転を全て削除
                    StopCoroutine(m_spinCharacterDic[character]);
                }

                //ON/OF切り替え時のSEReqをStop相当に戻す.
                character.isDisableSignalSe = false;
            }
            m_characterList.Clear();
            m_characterList = null;
            m_spinCharacterDic.Clear();
            m_spinCharacterDic = null;
        }
        /// <summary>
        /// 発見，発生していたキャラクターを破棄する。
        /// </summary>
        private void DisappearCharacter()
        {
            // Null entries are removed first so that every remaining entry can be dereferenced in
            // the loop.
            m_appearanceCharacterList.RemoveAll(param => param == null);

            for (int i = 0; i < m_appearanceCharacterList.Count; i++)
            {
                FieldCharacter character = m_appearanceCharacterList[i];
                //オーバーライドしていたモーションをクリア
                if (character.animCtrl != null)
                {
                    character.animCtrl.ClearOverrideState();
                }
                //破棄
                SingletonMonoBehaviour<FieldPartyManager>.instance.Delete(character);
                character = null;
            }
            m_appearanceCharacterList.Clear();
            m_appearanceCharacterList = null;
        }

        /// <summary>
        /// フィルターマスクオブジェクトのクリア
        /// </summary>
        private void ClearFilterMaskObject()
        {
            // Each object's post colour mask is cleared before the list is emptied. The list
            // object itself is kept, and the callers set it to null separately.
            for (int i = 0; i < m_filterMaskObjectList.Count; ++i)
            {
                EventObject filterMaskObject = m_filterMaskObjectList[i];
                RenderUtility.ClearPostColorMask(filterMaskObject.gameObject);
            }

            m_filterMaskObjectList.Clear();
        }
        /// <summary>
        /// アニメーションが終わりを迎えているかどうかを判定する
        /// </summary>
        private bool IsAnimationEnd(EventObject character)
        {
            // No pending waits counts as finished, and so does a character with no registered
            // wait.
            if (m_waitAnimationEnd == null || m_waitAnimationEnd.Count <= 0)
            {
                return true;
            }
            //判定用のDicに指定したキャラがいるか確認
            if (m_waitAnimationEnd.ContainsKey(character))
            {
                // A character in the middle of a transition never counts as finished.
                if (character.IsAnimationTransition())
                {
                    return false;
                }
                //モーションが上書きされていたら消す
                if (!character.animCtrl.IsStackAnimation(m_waitAnimationEnd[character].m_waitAnimationName) &&
                    !m_endAnimationObjectList.Contains(character))
                {
                    // If the awaited animation is no longer on the character's stack and the
                    // character is not in the end-animation list, the wait is dropped and treated
                    // as finished.
                    m_waitAnimationEnd.Remove(character);
                    return true;
                }

                string name = character.animCtrl.GetPlayingAnimationStateName();
                //静止モーションの場合ClipNameが無い
                string motionName = m_waitAnimationEnd[character].isStaticClip == true ? name : character.animCtrl.GetPlayingAnimationClipName();
                // Static clips have no clip name, so the state name stands in for the motion name
                // in the comparison below.
                AnimatorStateInfo stateInfo = character.GetAnimatorStateInfo();

                //再生中のモーション名を確認
                if (motionName != null &&
                    !m_waitAnimationEnd[character].m_waitAnimationName.Equals(motionName))
                {
                    // A different motion playing means not finished yet; a null motion name skips
                    // this check.
                    return false;
                }
                // The animation is finished only when normalizedTime has reached 1.0 on the same
                // state: 0.98 returns false and 1.0 passes. Unity's normalizedTime keeps growing
                // across loops, so a looping state passes after its first cycle.
                if (stateInfo.normalizedTime < 1.0f ||
                    !stateInfo.IsName(name))
                {
                    //アニメーションが終了しているかチェック
                    return false;
                }

                // On completion the entry is nulled and removed, so the next call for this
                // character returns true at once.
                m_waitAnimationEnd[character] = null;
                m_waitAnimationEnd.Remove(character);
            }
            return true;
        }

        /// <summary>
        /// イベントで呼び出したエフェクトの操作を完了にする
        /// </summary>
        private void EventEffectClear()
        {
            // Entries without an effect unit are dropped first.
            m_effectList.RemoveAll(unit => unit.m_effectUnit == null);

            List<EventEffect> removeList = new List<EventEffect>();
            for (int effectIndex = 0; effectIndex < m_effectList.Count; effectIndex++)
            {
                RenderEffectUnit effectUnit = m_effectList[effectIndex].m_effectUnit;

                // Effects still playing, or looping with alpha above 0, are taken out of the list
                // and so are not unloaded here. A loop at alpha 0.5 stays out of the unload, while
                // a finished one-shot is unloaded.
                if (effectUnit.isPlaying || ( effectUnit.alpha > 0f && effectUnit.isLoop ))
                {
                    removeList.Add(m_effectList[effectIndex]);
                }
            }

            //消去対象エフェクトをリストから弾く.
            for (int i = 0; i < removeList.Count; ++i)
            {
                m_effectList.Remove(removeList[i]);
            }

            removeList.Clear();
            removeList = null;

            // Each remaining effect's pool is unloaded by effect name, so a name listed twice is
            // passed twice.
            for (int targetIndex = 0; targetIndex < m_effectList.Count; targetIndex++)
            {
                // ここでエフェクトを破棄すると、EffectManager で大量に保持しているプールが削除され、
                // 同じエフェクトの生成で生成コストが高く演出が止まってしまうので、以下のように特別な処理をする。
                SingletonMonoBehaviour<EffectManager>.instance.UnloadAndClearPool(m_effectList[targetIndex].m_effectName);
            }

            m_effectList.Clear();
            m_effectList = null;
        }

        /// <summary>
        /// ノードコントローラーの操作をだめにして通常座標に戻す
        /// </summary>
        private void ResetNodeController(float resetMoveSpeed = 6f, float resetSpinSpeed = 540f)
        {
            //回転終了まで保持しておく
            NodeControllerClear(resetMoveSpeed, resetSpinSpeed);
        }

        /// <summary>
        /// ノードコントローラーの操作をクリアする。
        /// </summary>
        private void NodeControllerClear(float moveClearSpeed, float spinClearSpeed)
        {
            // Calls Clear on each entry with the given move and spin speeds; the entries stay in
            // the list.
            if (m_nodeControllerList.Count > 0)
            {
                for (int nodeIndex = 0; nodeIndex < m_nodeControllerList.Count; nodeIndex++)
                {
                    m_nodeControllerList[nodeIndex].Clear(moveClearSpeed, spinClearSpeed);
                }
            }
        }

        /// <summary>
        /// ノードリストのクリア.
        /// </summary>
        private void NodeControllerListClear()
        {
            if (m_nodeControllerList.Count > 0)
            {
                for (int nodeIndex = 0; nodeIndex < m_nodeControllerList.Count; nodeIndex++)
                {
                    // Destroy acts on each node controller object, and Unity completes the
                    // destruction at the end of the frame.
                    Destroy(m_nodeControllerList[nodeIndex].m_nodeController);
                }
            }
            m_nodeControllerList.Clear();
        }

        /// <summary>
        /// カメラを元に場所に戻す.
        /// </summary>
        private void ResetCamera()
        {
            // When the event manager disables the end-of-event reset, the position, floor
            // parameters and target are left as they are. Move speed and the stored start target
            // are reset either way.
            if (SingletonMonoBehaviour<EventManager>.instance.disableEventEndResetCamera == false)
            {
                SingletonMonoBehaviour<MainCameraManager>.instance.ResetParameter();
                SingletonMonoBehaviour<MainCameraManager>.instance.ResetFloorParameter();
                // A time of 0 moves the camera at once.
                SingletonMonoBehaviour<MainCameraManager>.instance.MoveCameraPositionFromTime(0.0f, Ease.Linear);
                // An unlocked camera is snapped to its locked position and then locked.
                if (SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock == false)
                {
                    Vector3 position = SingletonMonoBehaviour<MainCameraManager>.instance.transCamera.position;
                    position = SingletonMonoBehaviour<MainCameraManager>.instance.GetCameraLockedPosition(ref position);
                    SingletonMonoBehaviour<MainCameraManager>.instance.MoveCameraPosition(position, 0.0f, Ease.Linear);
                    SingletonMonoBehaviour<MainCameraManager>.instance.cameraLock = true;
                }
                ResetCameraTarget(0f);
            }
            SingletonMonoBehaviour<MainCameraManager>.instance.ResetCameraMoveSpeed();
            m_eventStartCameraTarget = null;
        }
    }
}
