/*
 * Runs the field game state: it sets up music and field UI on entry, checks each frame what the
 * controlled character can interact with, and hands control to other states. Initialize and
 * OnActivate pick the BGM from game-flow data and open the virtual pad, energy and announce
 * windows, then send FieldStart. Run checks for reset, pause, game over and camp, then scans
 * enemies, gimmicks, NPCs, artifacts and event colliders to find contact targets. It uses those
 * targets to fill the help, action, access-icon, drop-icon and location windows, and reacts to
 * input by adding the next state to GameStateManager. When no input leads elsewhere, CheckEncount
 * tests the enemy list for a battle start. Uninitialize and OnDeactivate close the UI that entry
 * opened, and Uninitialize sends FieldEnd.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// フィールドシーンステート.
    /// </summary>
    public class MainSceneStateField : MainSceneState
    {
        /// <summary>
        /// BGM再生フラグ.
        /// </summary>
        private bool m_isPlayBgm = false;

        /// <summary>
        /// 環境音再生フラグ.
        /// </summary>
        private bool m_isPlayEnvironmentBgm = false;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public MainSceneStateField(bool isPlayBgm = true, bool isPlayEnvironmentBgm = true)
        {
            // Both flags default to true here even though the fields start as false, so a bare
            // constructor plays both tracks. Only Initialize reads them; OnActivate picks and
            // plays BGM without checking m_isPlayBgm.
            m_isPlayBgm = isPlayBgm;
            m_isPlayEnvironmentBgm = isPlayEnvironmentBgm;
        }

        /// <summary>
        /// 初期化.
        /// </summary>
        public override void Initialize()
        {
            // The branches are checked in order, so a record with both isStopBgm and isResetBgm
            // set stops the music. In the stop branch bgmId stays null, so the play call below is
            // skipped.
            if (m_isPlayBgm)
            {
                string bgmId = null;
                // イベントフローかの判定があったフラグを取得します
                MasterDataManager.ChangeBgmData data = SingletonMonoBehaviour<EventManager>.instance.GetGameFlowChangeSceneBgm(SceneChangeManager.currentSceneName);
                // No game-flow record for the current scene means the field's default BGM is used.
                if (data == null)
                {
                    bgmId = SingletonMonoBehaviour<GameManager>.instance.GetDefaultFieldBgmId();
                }
                else if (data.isStopBgm)
                {
                    SingletonMonoBehaviour<SoundManager>.instance.StopBgm(1f);
                }
                else if (data.isResetBgm)
                {
                    bgmId = SingletonMonoBehaviour<GameManager>.instance.GetDefaultFieldBgmId();
                }
                else
                {
                    bgmId = data.changeBgm;
                }

                // An empty or null id, from the stop branch or from empty data, leaves the current
                // BGM as it is instead of starting a track.
                if (!bgmId.IsNullOrEmpty())
                {
                    SingletonMonoBehaviour<SoundManager>.instance.PlayBgm(bgmId, 1f, true, false, false);
                }
            }

            // The environment track always comes from the field default; game-flow BGM data has no
            // effect on it.
            if (m_isPlayEnvironmentBgm)
            {
                string bgmId = SingletonMonoBehaviour<GameManager>.instance.GetDefaultFieldEnvironmentBgmId();
                if (!bgmId.IsNullOrEmpty())
                {
                    SingletonMonoBehaviour<SoundManager>.instance.PlayEnvironmentBgm(bgmId, 1f, true, false);
                }
            }

            // The same UI set is opened again in OnActivate, except that the announce window gets
            // true here and false there.
            SingletonMonoBehaviour<UiManager>.instance.uiAnalogStick.SetActive(true);
            SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.Open(UiVirtualPad.Type.Field);
            SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveMachinerySkillButton(true);
            SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Open();
            SingletonMonoBehaviour<UiManager>.instance.uiAnnounceWindow.Open(true);

            // Pairs with the FieldEnd notification sent from Uninitialize.
            SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.FieldStart);
        }

        /// <summary>
        /// 毎フレームの実行処理.
        /// </summary>
        /// <returns>ステート継続.</returns>
        public override bool Run()
        {
            // These checks come before any contact or encounter work, so a reset, pause, game over
            // or camp request stops the frame before field time or targets are updated.
            if (SingletonMonoBehaviour<GameManager>.instance.isInputSoftwareReset)
            {
                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateSoftwareReset());
                return false;
            }

            // While any pause is active the frame ends at once, with no state added and no UI
            // updated.
            if (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
            {
                return false;
            }

            if (SingletonMonoBehaviour<GameManager>.instance.IsGameOver())
            {
                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateGameOver(true, true));
                return false;
            }

            // Camp needs both the input and IsEnableCamp; the input alone does nothing here.
            if (SingletonMonoBehaviour<GameManager>.instance.isInputCamp && SingletonMonoBehaviour<GameManager>.instance.IsEnableCamp())
            {
                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateCamp(UiCampMenuWindow.Menu.Top, false));
                return false;
            }

            // 探索機能が解放されていたら時間を減らします
            SingletonMonoBehaviour<GameManager>.instance.SubMachineryScanTime();

            // With no controlled character, or while it falls, the help window is closed and
            // contact, quick save and encounter checks all wait for a later frame.
            FieldCharacter control = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
            if (control == null || control.isFalling)
            {
                // UiへルプWindowを閉じます
                SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
                return false;
            }

            // クイックセーブ
            if (SingletonMonoBehaviour<GameManager>.instance.isInputQuickSave)
            {
                // Quick save is checked only after the falling check, so it cannot start mid-fall;
                // the sound effect plays before the save state is added.
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateQuickSave());
                return false;
            }

            // A copy of the player position is made here; the enemy and NPC range checks use it,
            // and it is also passed by ref into CheckEncount.
            Vector3 playerPosition = new Vector3(control.transform.position.x, control.transform.position.y, control.transform.position.z);

            // 敵との接触判定を行います
            FieldCharacter targetEnemy = null;
            // Only the first enemy in list order that passes every test becomes the target,
            // because the loop breaks as soon as one is found.
            List<FieldCharacter> enemyList = SingletonMonoBehaviour<FieldEnemyManager>.instance.characterList;
            for (int i = 0; i < enemyList.Count; ++i)
            {
                FieldCharacter target = enemyList[i];
                // Inactive or invalid enemies, enemies with no EnemyParameter and enemies for
                // which IsLostRelease is true are never targets.
                if (!target.gameObject.activeSelf || target.isInvalid)
                {
                    continue;
                }

                EnemyParameter param = target.GetParameter<EnemyParameter>();
                if (param == null)
                {
                    continue;
                }

                // 逃亡タイプならば無視
                if (target.IsLostRelease())
                {
                    continue;
                }

                // The reaction point is the enemy position moved along the enemy's own forward by
                // m_reactionOffsetZ, so a positive value places it in front of the enemy.
                Vector3 enemyPosition = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z);

                MstEnemyData.Param enemyData = param.masterData;

                // 前方向のオフセット
                enemyPosition += target.transform.forward * enemyData.m_reactionOffsetZ;

                Vector3 costPosition = enemyPosition - playerPosition;
                // Reach is the player's capsule radius plus the enemy's reaction range. Example:
                // radius 0.5 and range 1.5 give 2.0, so an offset point 1.8 away passes and one
                // 2.1 away is skipped.
                if (costPosition.magnitude > control.capsuleCollider.radius + enemyData.m_reactionRange)
                {
                    continue;
                }

                // キャラと敵の角度を測ります
                float angle = Vector3.Angle(target.transform.position - control.transform.position, control.transform.forward);
                // The angle is taken from the player's forward to the enemy's real position, not
                // the offset point; anything more than 90 degrees off, behind the player, is
                // ignored.
                if (angle > 90f)
                {
                    continue;
                }

                targetEnemy = target;
                break;
            }

            // ギミックとの接触判定を行います
            FieldGimmick targetGimmick = null;
            // An auto-start gimmick ends the loop at once and is handled before any other target,
            // so gimmicks after it in the list are not examined that frame.
            FieldGimmick targetAutoGimmick = null;
            List<FieldGimmick> gimmickList = SingletonMonoBehaviour<FieldGimmickManager>.instance.allGimmickList;
            for (int i = 0; i < gimmickList.Count; ++i)
            {
                FieldGimmick target = gimmickList[i];
                // Invalid gimmicks and gimmicks whose conditions are not met take part in neither
                // the auto-start nor the contact check.
                if (target.isInvalid || !target.IsConditionsEnable())
                {
                    continue;
                }

                if (target.IsAutoStartup())
                {
                    targetAutoGimmick = target;
                    break;
                }
                else if (target.IsAutoStartupOnly())
                {
                    // Gimmicks that can only auto-start are never chosen as button contact
                    // targets.
                    continue;
                }

                switch (target.contactType)
                {
                    // Range gimmicks test the player's transform and radius with IsRange; Collider
                    // gimmicks use their isEnter flag. Other contact types are never chosen.
                    case FieldGimmick.ContactType.Range:
                        if (target.IsRange(control.transform, control.capsuleCollider.radius))
                        {
                            if (targetGimmick != null)
                            {
                                // A lower GetAccessPriority value wins. Example: current 1 and new
                                // 2 keeps the current one; current 2 and new 1 swaps. On a tie the
                                // gimmick later in the list replaces the earlier one.
                                if (targetGimmick.GetAccessPriority() < target.GetAccessPriority())
                                {
                                    continue;
                                }
                            }

                            targetGimmick = target;
                        }
                        break;
                    case FieldGimmick.ContactType.Collider:
                        // Same priority rule as the Range case: the new gimmick is skipped only if
                        // the current target's priority value is strictly lower.
                        if (target.isEnter)
                        {
                            if (targetGimmick != null)
                            {
                                if (targetGimmick.GetAccessPriority() < target.GetAccessPriority())
                                {
                                    continue;
                                }
                            }

                            targetGimmick = target;
                        }
                        break;
                }
            }
            // NPCとの接触判定を行います
            FieldCharacter targetNpc = null;
            // Among NPCs in reach, the one closest to the player's facing direction wins, and an
            // earlier NPC keeps the target on equal angles.
            List<FieldCharacter> npcList = SingletonMonoBehaviour<FieldNpcManager>.instance.characterList;
            for (int i = 0; i < npcList.Count; ++i)
            {
                FieldCharacter target = npcList[i];
                // Inactive or invalid NPCs and NPCs without an NpcParameter are skipped.
                if (!target.gameObject.activeSelf || target.isInvalid)
                {
                    continue;
                }

                NpcParameter param = target.GetParameter<NpcParameter>();
                if (param == null)
                {
                    continue;
                }

                // 接触種類タイプ別の処理を行います
                switch (param.accessType)
                {
                    // ボタン入力で接触
                    case ExcelDefine.AccessType.Button:
                        {
                            // 反応開始位置を計算
                            Vector3 npcPosition = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z);

                            // Only Button access NPCs are tested here; any other access type
                            // matches no case and is never a target.
                            MstNpcData.Param npcData = param.masterData;

                            // 前方向のオフセット
                            npcPosition += target.transform.forward * npcData.m_reactionOffsetZ;

                            Vector3 costPosition = npcPosition - playerPosition;
                            // Same reach formula as for enemies: capsule radius plus
                            // m_reactionRange, measured from the forward-offset point.
                            if (costPosition.magnitude <= control.capsuleCollider.radius + npcData.m_reactionRange)
                            {
                                // キャラとnpcの角度を測ります
                                float angle = Vector3.Angle(target.transform.position - control.transform.position, control.transform.forward);
                                if (angle <= 90f)
                                {
                                    if (targetNpc != null)
                                    {
                                        float targetAngle = Vector3.Angle(targetNpc.transform.position - control.transform.position, control.transform.forward);
                                        // Strictly smaller angle is required. Example: the current
                                        // target at 30 degrees and a new NPC at 20 degrees makes
                                        // the new one the target; a new NPC at 30 degrees does
                                        // not.
                                        if (angle < targetAngle)
                                        {
                                            // これまで見たNPCよりも角度が低いので、ターゲットNPC変更
                                            targetNpc = target;
                                        }
                                    }
                                    else
                                    {
                                        targetNpc = target;
                                    }
                                }
                            }
                        }
                        // Inside the switch this continue moves straight to the next NPC.
                        continue;
                }
            }

            // Artifacts use the first match in list order, with no priority or angle test; the
            // break below stops the loop once one is found.
            FieldArtifact targetArtifact = null;
            List<FieldArtifact> artifactList = SingletonMonoBehaviour<GenerateSystemManager>.instance.artifactList;
            for (int i = 0; i < artifactList.Count; ++i)
            {
                FieldArtifact target = artifactList[i];
                if (target.isInvalid)
                {
                    continue;
                }

                switch (target.contactType)
                {
                    case FieldArtifact.ContactType.Range:
                        if (target.IsRange(control.transform, control.capsuleCollider.radius))
                        {
                            targetArtifact = target;
                        }
                        break;
                    case FieldArtifact.ContactType.Collider:
                        if (target.isEnter)
                        {
                            targetArtifact = target;
                        }
                        break;
                }

                // This check runs after either contact type has had a chance to set the target, so
                // the first matching artifact is kept.
                if (targetArtifact != null)
                {
                    break;
                }
            }

            // Only entries that are EventColliderAccess count here. There is no break, so the last
            // active entered one in the list wins.
            EventCollider targetCollider = null;
            List<EventCollider> colliderList = SingletonMonoBehaviour<EventManager>.instance.eventColliderList;
            for (int i = 0; i < colliderList.Count; ++i)
            {
                EventColliderAccess target = colliderList[i] as EventColliderAccess;
                if (target == null || !target.gameObject.activeSelf || !target.isEnter)
                {
                    continue;
                }

                // Other collider types give null from the cast and are skipped by the check above.
                targetCollider = target;
            }

            // Same scan for EventColliderNotice entries; the last active entered one wins. This
            // collider only feeds the access icon when nothing else is targeted, and the drop
            // icon.
            EventCollider noticeCollider = null;
            List<EventCollider> cList = SingletonMonoBehaviour<EventManager>.instance.eventColliderList;
            for (int i = 0; i < cList.Count; ++i)
            {
                EventColliderNotice target = cList[i] as EventColliderNotice;
                if (target == null || !target.gameObject.activeSelf || !target.isEnter)
                {
                    continue;
                }

                noticeCollider = target;
            }

            // 自動起動のギミックがあったならば実行
            if (targetAutoGimmick != null)
            {
                // 起動コピー
                SingletonMonoBehaviour<EventManager>.instance.contactObject = targetAutoGimmick;
                // 起動処理
                targetAutoGimmick.AutoStartup();
                // The auto gimmick is stored as the contact object and started before the event
                // state is added, so the event state finds it in place; no input is needed.
                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEvent(true));
                return false;
            }

            // ボタン説明文タイプ
            UiButtonHelpWindow.Type buttonHelpType = UiButtonHelpWindow.Type.Invalid;
            // The same order is used for the help window, action text, access icon, location name
            // and action input: enemy, access collider, gimmick, NPC, then artifact.
            if (targetEnemy != null)
            {
                buttonHelpType = targetEnemy.GetButtonHelpType();
            }
            else if (targetCollider != null)
            {
                buttonHelpType = targetCollider.GetButtonHelpType();
            }
            else if (targetGimmick != null)
            {
                buttonHelpType = targetGimmick.GetButtonHelpType();
            }
            else if (targetNpc != null)
            {
                buttonHelpType = targetNpc.GetButtonHelpType();
            }
            else if (targetArtifact != null)
            {
                buttonHelpType = targetArtifact.GetButtonHelpType();
            }

            // A target with a valid help type replaces the general help list for this frame.
            if (buttonHelpType != UiButtonHelpWindow.Type.Invalid)
            {
                // 変更
                SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(buttonHelpType);
            }
            else
            {
                // With no target, the general list is built fresh each frame, and entries appear
                // in the order they are added.
                List<UiButtonHelpWindow.HelpType> helpTypes = new List<UiButtonHelpWindow.HelpType>();

                // Map size and quick save help appear only when those features are enabled.
                if (SingletonMonoBehaviour<GameManager>.instance.IsEnableMinimap())
                {
                    helpTypes.Add(UiButtonHelpWindow.HelpType.MapSize);
                }

                if (SingletonMonoBehaviour<GameManager>.instance.IsEnableQuickSave())
                {
                    helpTypes.Add(UiButtonHelpWindow.HelpType.QuickSave);
                }

                // Party talk help is always listed, whether or not chat data exists.
                helpTypes.Add(UiButtonHelpWindow.HelpType.PartyTalk);

                // The machinery entry needs both machinery and machinery switching to be enabled,
                // and it shows the saved MachineryState. A state outside the three cases adds
                // nothing.
                if (SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery() &&
                    SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinerySwitch())
                {
                    MachineryState state = SingletonMonoBehaviour<SaveDataManager>.instance.machineryState;
                    switch (state)
                    {
                        case MachineryState.Default:
                            helpTypes.Add(UiButtonHelpWindow.HelpType.MachineStateDefault);
                            break;
                        case MachineryState.Boarding:
                            helpTypes.Add(UiButtonHelpWindow.HelpType.MachineStateBoarding);
                            break;
                        case MachineryState.Deplaning:
                            helpTypes.Add(UiButtonHelpWindow.HelpType.MachineStateDeplaning);
                            break;
                    }
                }

                // These three entries are always appended last, whether or not the related actions
                // are available now.
                helpTypes.Add(UiButtonHelpWindow.HelpType.AirShipCall);
                helpTypes.Add(UiButtonHelpWindow.HelpType.MachinerySkillMenu);
                helpTypes.Add(UiButtonHelpWindow.HelpType.Menu);

                SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(helpTypes);
            }

            // ACTIONボタン文言
            string actionButtonTextId = string.Empty;
            // A null or empty id from the target hides the action button, as does having no target
            // at all.
            if (targetEnemy != null)
            {
                actionButtonTextId = targetEnemy.GetActionButtonTextId();
            }
            else if (targetCollider != null)
            {
                actionButtonTextId = targetCollider.GetActionButtonTextId();
            }
            else if (targetGimmick != null)
            {
                actionButtonTextId = targetGimmick.GetActionButtonTextId();
            }
            else if (targetNpc != null)
            {
                actionButtonTextId = targetNpc.GetActionButtonTextId();
            }
            else if (targetArtifact != null)
            {
                actionButtonTextId = targetArtifact.GetActionButtonTextId();
            }

            if (!actionButtonTextId.IsNullOrEmpty())
            {
                SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveActionButton(true);
                SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActionTextId(actionButtonTextId);
            }
            else
            {
                SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveActionButton(false);
            }

            // アクセスアイコンタイプ
            UiAccessIconWindow.Type accessIconType = UiAccessIconWindow.Type.Invalid;
            // Unlike the other chains, the access icon falls back to the notice collider when no
            // target is found.
            if (targetEnemy != null)
            {
                accessIconType = targetEnemy.GetAccessIconType();
            }
            else if (targetCollider != null)
            {
                accessIconType = targetCollider.GetAccessIconType();
            }
            else if (targetGimmick != null)
            {
                accessIconType = targetGimmick.GetAccessIconType();
            }
            else if (targetNpc != null)
            {
                accessIconType = targetNpc.GetAccessIconType();
            }
            else if (targetArtifact != null)
            {
                accessIconType = targetArtifact.GetAccessIconType();
            }
            else if (noticeCollider != null)
            {
                accessIconType = noticeCollider.GetAccessIconType();
            }

            if (accessIconType != UiAccessIconWindow.Type.Invalid)
            {
                // The icon is opened with the controlled character and the fixed id
                // "PG_STATUS_01".
                SingletonMonoBehaviour<UiManager>.instance.uiAccessIconWindow.Open(accessIconType, control, "PG_STATUS_01");
            }
            else
            {
                SingletonMonoBehaviour<UiManager>.instance.uiAccessIconWindow.Close();
            }

            // ドロップアイコンタイプ
            UiDropIconWindow.Type dropIconType = UiDropIconWindow.Type.Invalid;
            // The drop icon comes only from the notice collider, whatever other targets exist.
            if (noticeCollider != null)
            {
                dropIconType = noticeCollider.GetDropIconType();
            }

            // noticeCollider is not null inside this branch, because the type stays Invalid unless
            // the collider set it.
            if (dropIconType != UiDropIconWindow.Type.Invalid)
            {
                SingletonMonoBehaviour<UiManager>.instance.uiDropIconWindow.Open(dropIconType, noticeCollider.transform);
            }
            else
            {
                SingletonMonoBehaviour<UiManager>.instance.uiDropIconWindow.Close();
            }

            // パーティに機械がいるか取得します
            List<FieldCharacter> characterList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;
            // The skill button is shown only outside the world map and only when at least one
            // party member has isMachinery set. This check runs every frame and overrides the true
            // set in Initialize and OnActivate.
            bool checkMachinery = characterList.FindIndex((x) => x.isMachinery) >= 0;

            if (!SceneChangeManager.isWorldMap && checkMachinery)
            {
                SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveMachinerySkillButton(true);
            }
            else
            {
                SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveMachinerySkillButton(false);
            }

            // 場所名称文言
            string locationNameTextId = string.Empty;
            // The notice flag passed to the location window stays true except when the name comes
            // from an artifact.
            bool isNoticeFlag = true;
            if (targetEnemy != null)
            {
                locationNameTextId = targetEnemy.GetLocationName();
            }
            else if (targetCollider != null)
            {
                locationNameTextId = targetCollider.GetLocationName();
            }
            else if (targetGimmick != null)
            {
                locationNameTextId = targetGimmick.GetLocationName();
            }
            else if (targetNpc != null)
            {
                locationNameTextId = targetNpc.GetLocationName();
            }
            else if (targetArtifact != null)
            {
                locationNameTextId = targetArtifact.GetLocationName();
                isNoticeFlag = false;
            }

            // A null or empty name closes the location window, so it stays open only while a
            // target supplies a name.
            if (!locationNameTextId.IsNullOrEmpty())
            {
                SingletonMonoBehaviour<UiManager>.instance.uiLocationNameWindow.Open(locationNameTextId, isNoticeFlag);
            }
            else
            {
                SingletonMonoBehaviour<UiManager>.instance.uiLocationNameWindow.Close();
            }

            // The action input starts at most one event, for the first target in priority order;
            // each branch returns so later inputs are not handled this frame.
            if (SingletonMonoBehaviour<GameManager>.instance.isInputAction)
            {
                // Enemies, gimmicks, NPCs and artifacts go into contactObject, but the access
                // collider goes into contactCollider.
                if (targetEnemy != null)
                {
                    SingletonMonoBehaviour<EventManager>.instance.contactObject = targetEnemy;
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEvent(true));
                    return false;
                }

                if (targetCollider != null)
                {
                    SingletonMonoBehaviour<EventManager>.instance.contactCollider = targetCollider;
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEvent(true));
                    return false;
                }

                if (targetGimmick != null)
                {
                    SingletonMonoBehaviour<EventManager>.instance.contactObject = targetGimmick;
                    // Only the gimmick event is built with false; every other contact event here
                    // is built with true.
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEvent(false));
                    return false;
                }

                if (targetNpc != null)
                {
                    SingletonMonoBehaviour<EventManager>.instance.contactObject = targetNpc;
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEvent(true));
                    return false;
                }

                if (targetArtifact != null)
                {
                    // runType is set before the artifact is stored, so the event started from it
                    // sees Default rather than a value left over from an earlier Unique or Rename
                    // use.
                    targetArtifact.runType = FieldArtifact.RunType.Default;
                    SingletonMonoBehaviour<EventManager>.instance.contactObject = targetArtifact;
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEvent(true));
                    return false;
                }
            }

            // The unique action needs a targeted artifact with isEnableUnique; otherwise the input
            // is ignored and the frame goes on.
            if (SingletonMonoBehaviour<GameManager>.instance.isInputArtifactUnique &&
                targetArtifact != null && targetArtifact.isEnableUnique)
            {
                // Sets the Unique run type, then hands the artifact to the event state in the same
                // way as the action input.
                targetArtifact.runType = FieldArtifact.RunType.Unique;
                SingletonMonoBehaviour<EventManager>.instance.contactObject = targetArtifact;
                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEvent(true));
                return false;
            }

            // Rename works like the unique action but checks isEnableRename and plays sound effect
            // 0 before the state is added.
            if (SingletonMonoBehaviour<GameManager>.instance.isInputArtifactRename &&
                targetArtifact != null && targetArtifact.isEnableRename)
            {
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(0);
                targetArtifact.runType = FieldArtifact.RunType.Rename;
                SingletonMonoBehaviour<EventManager>.instance.contactObject = targetArtifact;
                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEvent(true));
                return false;
            }

            // The event state is added before EventManager.Run starts the chat. With no chat data
            // the input does nothing and the frame goes on to airship and encounter checks.
            if (SingletonMonoBehaviour<GameManager>.instance.isInputPartyChat)
            {
                // パーティチャットがあったならば再生します
                List<MstPartyChatData.Param> chatData = SingletonMonoBehaviour<EventManager>.instance.GetPartyChatData();
                if (chatData != null)
                {
                    // チャットシーンへ移行します
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEvent(true));
                    // チャット開始
                    SingletonMonoBehaviour<EventManager>.instance.Run(chatData);
                    return false;
                }
            }

            // An airship call needs both the input and IsEnableAirshipCall.
            if (SingletonMonoBehaviour<GameManager>.instance.isInputAirshipCall && SingletonMonoBehaviour<GameManager>.instance.IsEnableAirshipCall())
            {
                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateAirshipCall());
                return false;
            }

            // Encounters are tested only when the artifact flag ARTIFACT_MIN is not enabled.
            bool isCheckEncount = true;
            if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.ARTIFACT_MIN))
            {
                isCheckEncount = false;
            }

            if (isCheckEncount)
            {
                float playerRadius = control.capsuleCollider.radius;
                // A hit in CheckEncount has already stored the enemy and encounter type in
                // BattleManager, so only the battle state needs to be added here.
                if (CheckEncount(ref playerPosition, playerRadius))
                {
                    SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateBattle());
                    return false;
                }
            }

            // The machinery menu opens only off the world map, with machinery enabled, at least
            // one of boost or scan enabled, and save event value 2008 at zero or below.
            if (SingletonMonoBehaviour<GameManager>.instance.isInputMachineryMenu && !SceneChangeManager.isWorldMap)
            {
                if (SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery())
                {
                    if (SingletonMonoBehaviour<GameManager>.instance.IsEnableMachineryMenuBoost() || SingletonMonoBehaviour<GameManager>.instance.IsEnableMachineryMenuScan())
                    {
                        if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2008) <= 0)
                        {
                            SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateMachineryMenu());
                            return false;
                        }
                    }
                }
            }

            // Switching the machinery state does not end the frame, so the world map block below
            // still runs.
            if (SingletonMonoBehaviour<GameManager>.instance.isInputMachineryStateChange && SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinerySwitch())
            {
                SingletonMonoBehaviour<GameManager>.instance.IncrementMachineryState();
                SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateMachineryState(true);
            }

            // Minimap switching and game time only advance on the world map.
            if (SceneChangeManager.isWorldMap)
            {
                if (SingletonMonoBehaviour<GameManager>.instance.isInputMinimapChange)
                {
                    SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow.ChangeParent();
                    // The minimap parent index chosen here is written to save data so the choice
                    // persists.
                    SingletonMonoBehaviour<SaveDataManager>.instance.minimapState = SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow.indexParent;
                }

                SingletonMonoBehaviour<GameManager>.instance.ForwardGameTime();
            }

            // Every path through Run returns false; leaving the field is done only by adding a
            // state to GameStateManager.
            return false;
        }

        /// <summary>
        /// 終了処理.
        /// </summary>
        /// <returns>
        /// 次に実行するステート.
        /// 遷移なしの場合はnullを指定する.
        /// </returns>
        public override BaseState Uninitialize()
        {
            // Closes the pad and location window that Initialize and Run opened; the other windows
            // Initialize opened are left as they are.
            SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.Close();
            SingletonMonoBehaviour<UiManager>.instance.uiLocationNameWindow.Close();

            // The environment track is stopped only when IsAutoStopEnvironmentBgm says so;
            // otherwise it keeps playing into the next state.
            if (SingletonMonoBehaviour<GameManager>.instance.IsAutoStopEnvironmentBgm())
            {
                SingletonMonoBehaviour<SoundManager>.instance.StopEnvironmentBgm(0f);
            }

            // フィールド終了通知
            SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.FieldEnd);
            // Returning null names no next state from here; transitions come from the states that
            // Run added.
            return null;
        }

        /// <summary>
        /// 非選択状態になった時処理.
        /// </summary>
        public override void OnDeactivate(int nextState)
        {
            // For a next state of 1 the analog stick and virtual pad stay up; for any other value
            // they are hidden.
            if (nextState != 1)
            {
                SingletonMonoBehaviour<UiManager>.instance.uiAnalogStick.SetActive(false);
                SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.Close();
            }

            // The announce and location windows are closed for every next state.
            SingletonMonoBehaviour<UiManager>.instance.uiAnnounceWindow.Close();
            SingletonMonoBehaviour<UiManager>.instance.uiLocationNameWindow.Close();
        }

        /// <summary>
        /// 選択状態になった時処理.
        /// </summary>
        public override void OnActivate(int prevState)
        {
            // Chooses BGM by the same rules as Initialize, but without the m_isPlayBgm check, so
            // returning to the field always re-evaluates the music.
            string bgmId = null;
            MasterDataManager.ChangeBgmData data = SingletonMonoBehaviour<EventManager>.instance.GetGameFlowChangeSceneBgm(SceneChangeManager.currentSceneName);
            if (data == null)
            {
                bgmId = SingletonMonoBehaviour<GameManager>.instance.GetDefaultFieldBgmId();
            }
            else if (data.isStopBgm)
            {
                SingletonMonoBehaviour<SoundManager>.instance.StopBgm(1f);
            }
            else if (data.isResetBgm)
            {
                bgmId = SingletonMonoBehaviour<GameManager>.instance.GetDefaultFieldBgmId();
            }
            else
            {
                bgmId = data.changeBgm;
            }

            if (!bgmId.IsNullOrEmpty())
            {
                // The last PlayBgm argument is true only when the previous state is 3; Initialize
                // always passes false there.
                SingletonMonoBehaviour<SoundManager>.instance.PlayBgm(bgmId, 1f, true, false, prevState == 3);
            }


            SingletonMonoBehaviour<UiManager>.instance.uiAnalogStick.SetActive(true);
            SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.Open(UiVirtualPad.Type.Field);
            SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveMachinerySkillButton(true);
            SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Open();
            // Reopens the field UI closed by OnDeactivate; the announce window gets false here,
            // unlike the true used in Initialize.
            SingletonMonoBehaviour<UiManager>.instance.uiAnnounceWindow.Open(false);

            SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.FieldStart);
        }

        /// <summary>
        /// ステート種別取得.
        /// </summary>
        /// <returns>ステート種別.</returns>
        public override int GetState()
        {
            // This state always reports 0 as its state kind.
            return 0;
        }

        /// <summary>
        /// 遭遇判定するかどうかをチェックします.
        /// </summary>
        /// <param name="playerPosition">プレイヤーポジション.</param>
        /// <param name="playerRadius">プレイヤー半径.</param>
        private bool CheckEncount(ref Vector3 playerPosition, float playerRadius)
        {
            // Returns true after storing one enemy and encounter type in BattleManager, or false
            // when no enemy qualifies or there is no controlled character.
            FieldCharacter control = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
            if (control == null)
            {
                return false;
            }

            // 反応優先度
            ExcelDefine.BattleEncount[] prioritys = new ExcelDefine.BattleEncount[]
            {
                ExcelDefine.BattleEncount.Sound,    // 音で反応
                ExcelDefine.BattleEncount.Threat,    // 威嚇で反応
                ExcelDefine.BattleEncount.Pincer,    // 挟撃で反応
                ExcelDefine.BattleEncount.Preempt,    // 先制で反応
            };

            // 先制優先フラグ
            bool isEncountFlag = SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_ENCOUNT_PREEMPT);

            // Vertical distance limit from global field data, so enemies on another floor or level
            // do not start a battle.
            float encountHeight = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_encountHeightThreshold;

            // 敵を拾ってリアクションをチェックします
            List<FieldCharacter> enemyList = SingletonMonoBehaviour<FieldEnemyManager>.instance.characterList;
            // The first enemy in list order that meets any encounter type wins, and no later enemy
            // is tested.
            for (int loop = 0; loop < enemyList.Count; ++loop)
            {
                FieldCharacter enemy = enemyList[loop];
                EnemyParameter param = enemy.GetParameter<EnemyParameter>();

                // Enemies that are inactive, lack parameters, have no hit points left, are invalid
                // or have encounters disabled never trigger a battle.
                if (!enemy.gameObject.activeSelf || !enemy.gameObject.activeSelf || param == null || param.nowHitPoint <= 0 || enemy.isInvalid || param.disableEncount)
                {
                    continue;
                }

                // 活性化グループが有効か
                GameObject group = SingletonMonoBehaviour<FieldEnemyManager>.instance.GetGroupObject(param.groupName);
                // A group object that exists but is inactive blocks the enemy; a missing group
                // does not.
                if (group != null && group.activeSelf == false)
                {
                    continue;
                }

                // 高さチェック
                if (Mathf.Abs(control.transform.position.y - enemy.transform.position.y) > encountHeight)
                {
                    // Example: threshold 2, player y 5 and enemy y 7.5 give a difference of 2.5,
                    // so the enemy is skipped.
                    continue;
                }

                // 敵の中心
                Vector3 enemyCenter = new Vector3(enemy.transform.position.x, enemy.transform.position.y + enemy.capsuleCollider.center.y, enemy.transform.position.z);
                // Distances are measured from the enemy's capsule center height to the player's
                // transform position, not to the player's capsule center.
                MstEnemyData.Param enemyData = param.masterData;

                // 優先度順
                for (int priorityLoop = 0; priorityLoop < prioritys.Length; ++priorityLoop)
                {
                    // Types are tried Sound, Threat, Pincer, then Preempt, and the first one that
                    // matches is the encounter type used.
                    ExcelDefine.BattleEncount battleEncount = prioritys[priorityLoop];

                    // 走ってなかったら音遭遇はない
                    if (battleEncount == ExcelDefine.BattleEncount.Sound && control.isRunning == false)
                    {
                        // Sound is only tested while the controlled character is running.
                        continue;
                    }

                    // 遭遇判定範囲と角度
                    float encountLength = 0f;
                    float encountAngle = 0f;

                    // The default case treats any other value like Preempt, so unknown types use
                    // the encounter range with a full circle.
                    switch (battleEncount)
                    {
                        case ExcelDefine.BattleEncount.Sound:
                            // 音反応
                            encountLength = enemyData.m_soundRange;
                            // Sound and Preempt use 360 degrees, which reaches the player from any
                            // direction once the distance passes.
                            encountAngle = 360f;
                            break;
                        case ExcelDefine.BattleEncount.Threat:
                            // 威嚇反応
                            encountLength = enemyData.m_threatenRange;
                            encountAngle = enemyData.m_threatenAngle;
                            break;
                        case ExcelDefine.BattleEncount.Pincer:
                            // 挟撃反応
                            encountLength = enemyData.m_threatenRange;
                            // Pincer uses the threaten distance with its own angle, so it differs
                            // from Threat only in the angle tested.
                            encountAngle = enemyData.m_pincerAngle;
                            break;
                        case ExcelDefine.BattleEncount.Preempt:
                        default:
                            // 先制反応
                            encountLength = enemyData.m_encountRange;
                            // Preempt uses m_encountRange with a full circle; since it is tried
                            // last, it applies only when every other type failed.
                            encountAngle = 360f;
                            break;
                    }

                    // The table angles are halved before FrontCheck. Example: a threaten angle of
                    // 120 is passed as 60.
                    encountAngle /= 2f;

                    // 範囲内かチェック
                    if ((enemyCenter - playerPosition).magnitude <= playerRadius + encountLength)
                    {
                        // 角度チェック
                        if (enemy.transform.FrontCheck(ref playerPosition, encountAngle))
                        {
                            // When the FIELD_ENCOUNT_PREEMPT artifact flag is on, any type that
                            // matched is reported as Preempt.
                            if (isEncountFlag)
                            {
                                // 先制反応は固定
                                battleEncount = ExcelDefine.BattleEncount.Preempt;
                            }

                            // 遭遇設定
                            SingletonMonoBehaviour<BattleManager>.instance.SetEncountEnemy(enemy, param, battleEncount);

                            // 遭遇したのでtrueを返す
                            return true;
                        }
                    }
                }
            }

            // No enemy met any encounter type this frame.
            return false;
        }
    }
}
