/*
 * Keeps the field party: a list of spawned FieldCharacter objects parented under this component,
 * sorted by characterIndex, in which each member chases the one ahead of it. Create and the
 * Organization coroutines load or swap members and hand them to Add. Delete and Remove take
 * members out and rebuild the chase chain. Update runs per-frame field work that turns walked
 * distance, stored in SaveDataManager, into regeneration and slip damage. The HP, MP, recovery and
 * damage methods act on the party-in entries of SaveDataManager's player parameter list rather
 * than on the spawned characters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Garveto
{
    public class FieldPartyManager : SingletonMonoBehaviour<FieldPartyManager>
    {
        //--------------------------------------------------------------------
        // ■ 変数.
        //--------------------------------------------------------------------
        List<FieldCharacter> m_characterList = new List<FieldCharacter>(8);
        /// <summary>
        /// Kept parallel to m_characterList: Add and Remove change both lists, and
        /// GetColorControllerDefaultState searches this one so that a newly added character can
        /// match one that is already animating.
        /// </summary>
        List<CharacterColorController> m_colorControllerList = new List<CharacterColorController>(8);
        /// <summary>
        /// Seconds left in the window during which isWaitingAnimation reads true. Only UpdateField
        /// counts it down, so the window pauses while the game is in any other state.
        /// </summary>
        float m_waitingAnimationCount;
        /// <summary>
        /// Set by Notify on FadeIn and cleared on MapJump and by DeleteAll; read through
        /// IsEnableInputMove.
        /// </summary>
        bool m_isEnableInputMove;
        bool m_chaseControlCharacter;
        /// <summary>
        /// Listeners get the character's GameObject from Add, before it is parented and listed, and
        /// from Delete, before it is unloaded and destroyed. SetCallback and DeleteCallback
        /// register and remove them in pairs.
        /// </summary>
        List<System.Action<GameObject>> m_onAddList = new List<System.Action<GameObject>>(4);
        List<System.Action<GameObject>> m_onDeleteList = new List<System.Action<GameObject>>(4);

        //--------------------------------------------------------------------
        // ■ プロパティ.
        //--------------------------------------------------------------------
        /// <summary>キャラクターリスト</summary>
        public List<FieldCharacter> characterList { get { return m_characterList; } }
        /// <summary>キャラクター数</summary>
        public int characterCount { get { return m_characterList.Count; } }
        /// <summary>生成中のキャラクター数</summary>
        public int creatingCount { get; private set; }

        /// <summary>
        /// A 1-based slot that UpdateChaseIndex advances once per field or boost frame and wraps
        /// after characterCount. With three members it reads 2, 3, 1, 2, 3, 1 from the first frame,
        /// so each slot comes up once every characterCount frames.
        /// </summary>
        int m_chaseUpdateIndex = 1;
        public int chaseUpdateIndex
        {
            get { return m_chaseUpdateIndex; }
            private set { m_chaseUpdateIndex = value; }
        }

        public bool chaseControlCharacter
        {
            get { return m_chaseControlCharacter; }
            set { m_chaseControlCharacter = value; }
        }

        /// <summary>
        /// Only the setter is public. When the value is true, both public Organization overloads
        /// skip pointing MainCameraManager at the control character, whatever their setCameraTarget
        /// argument says.
        /// </summary>
        public bool disableSetCameraTarget
        {
            private get;
            set;
        }

        /// <summary>操作キャラクター</summary>
        public FieldCharacter controlCharacter
        {
            // Scans the list in sorted order and returns the first member flagged
            // isControlCharacter, or null when none is flagged. The scan repeats on every read,
            // including each read inside SetFadeAlpha's and SetShadowRate's loops.
            get
            {
                for (int i = 0; i < m_characterList.Count; ++i)
                {   
                    FieldCharacter character = m_characterList[i];
                    if (!character.isControlCharacter){ continue; }
                    return character;
                }
                return null;
            }
        }

        /// <summary>アニメーション付アイテム取得中</summary>
        public bool isWaitingAnimation
        {
            // True while time remains. Assigning true restarts the window from the master field
            // data's m_waitingPlayInvalidTime, and assigning false zeroes it at once.
            get { return 0f < m_waitingAnimationCount; }
            set
            {
                m_waitingAnimationCount = value ? SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_waitingPlayInvalidTime : 0f;
            }
        }

        //--------------------------------------------------------------------
        // ■ 関数.
        //--------------------------------------------------------------------
        #region UNITY
        /// <summary>
        /// 更新.
        /// </summary>
        void Update()
        {
            // Only the field and boost states do per-frame work here. In every other state the
            // waiting countdown, the distance conversions and the chase index all stay frozen.
            GameStateManager gsMgr = SingletonMonoBehaviour<GameStateManager>.instance;
            int activeState = gsMgr.GetActiveState();
            switch (activeState)
            {
                case MainSceneState.STATE_FIELD:
                    UpdateField();
                    break;

                case MainSceneState.STATE_BOOST:
                    UpdateBoost();
                    break;
            }
        }

        void UpdateField()
        {
            // Counts down by GameManager's deltaTime. The value may end slightly below zero, which
            // still reads as not waiting.
            if (0 < m_waitingAnimationCount)
            {
                m_waitingAnimationCount -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
            }

            // [移動にかかるダメージによる回復]
            if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_AUTO_RECOVERY_HP))
            {
                MstGlobalArtifactData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalArtifactData();
                float moveRecoveryHpDistance = param.m_moveRecoveryHpDistance;
                // Walked distance accumulates in SaveDataManager. At most one heal fires per frame
                // and only the threshold is subtracted, so the surplus carries over. Example: with
                // a threshold of 10 and 23 stored, one heal fires now leaving 13, and another
                // fires next frame leaving 3.
                if (moveRecoveryHpDistance <= SingletonMonoBehaviour<SaveDataManager>.instance.recoveryHpMoveDistance)
                {
                    RecoveryValue(param.m_moveRecoveryHpValue, 0);
                    SingletonMonoBehaviour<SaveDataManager>.instance.recoveryHpMoveDistance -= moveRecoveryHpDistance;
                }
            }
            else
            {
                // With the artifact flag off, the counter is reset every frame, so distance walked
                // before the flag turns on never counts toward a heal.
                SingletonMonoBehaviour<SaveDataManager>.instance.recoveryHpMoveDistance = 0.0f;
            }

            // [移動にかかるダメージによるMP回復]
            if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_AUTO_RECOVERY_MP))
            {
                MstGlobalArtifactData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalArtifactData();
                float moveRecoveryMpDistance = param.m_moveRecoveryMpDistance;
                // Uses the same carry-over scheme as HP, but with its own counter and threshold,
                // and passes RecoveryValue only the MP amount.
                if (moveRecoveryMpDistance <= SingletonMonoBehaviour<SaveDataManager>.instance.recoveryMpMoveDistance)
                {
                    RecoveryValue(0, param.m_moveRecoveryMpValue);
                    SingletonMonoBehaviour<SaveDataManager>.instance.recoveryMpMoveDistance -= moveRecoveryMpDistance;
                }
            }
            else
            {
                SingletonMonoBehaviour<SaveDataManager>.instance.recoveryMpMoveDistance = 0.0f;
            }

            // [デバフ状態にかかるダメージ]
            {
                MstGlobalFieldData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();
                float debuffDamageDistance = param.m_debuffDamageDistance;
                // Checked once per frame. Each qualifying debuff row deals one tick of slip
                // damage, and then one threshold's worth of distance is taken from the counter.
                if (debuffDamageDistance <= SingletonMonoBehaviour<SaveDataManager>.instance.debuffSlipMoveDistance)
                {
                    bool isNormalDamageEffect = false;

                    // Reads the save list rather than the spawned characters, so members count
                    // here even when their field model is not loaded.
                    List<PlayerParameter> playerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
                    for (int i = 0; i < playerList.Count; ++i)
                    {
                        PlayerParameter player = playerList[i];
                        // Only party-in members that carry a TimeHpDamage debuff are touched;
                        // every other entry in the save list is skipped.
                        if (!player.isPartyIn) { continue; }
                        if (!player.IsDebuffType(ExcelDefine.Debuff.TimeHpDamage)) { continue; }

                        List<BuffDebuffParameter> debuffDataList = player.GetDebuffList(ExcelDefine.Debuff.TimeHpDamage);
                        for (int j = 0; j < debuffDataList.Count; ++j)
                        {
                            BuffDebuffParameter debuffData = debuffDataList[j];
                            // One BuffDebuffParameter may hold several debuff types with parallel
                            // parameter rows. Only rows typed TimeHpDamage deal damage, and each
                            // such row deals its own tick.
                            for (int k = 0; k < debuffData.m_debuffTypeList.Count; ++k)
                            {
                                if (debuffData.m_debuffTypeList[k] != ExcelDefine.Debuff.TimeHpDamage) { continue; }
                                // Row entry 1 is used as a percentage of max HP, and row entry 2
                                // as the cap on damage per tick.
                                float damage = debuffData.m_paramsList[k][1].ToFloat();
                                int max = debuffData.m_paramsList[k][2].ToInt();

                                // (デバフ)継続ダメージ
                                int bonus = Mathf.Clamp(Mathf.CeilToInt(player.maxHitPoint * (damage / 100f)), 1, max);
                                // The clamp's lower bound makes every tick remove at least one
                                // point. Example: max HP 500, percentage 3 and cap 10 give
                                // ceil(15) = 15, clamped to 10. With 8 HP left the result is
                                // Max(1, -2) = 1, so slip damage lowers HP to 1 but never to zero.
                                player.nowHitPoint = Mathf.Max(1, player.nowHitPoint - bonus);
                                isNormalDamageEffect = true;
                            }
                        }
                    }

                    // The screen flash and sound play once per tick, however many members or rows
                    // dealt damage.
                    if (isNormalDamageEffect)
                    {
                        SingletonMonoBehaviour<GameManager>.instance.screenColorController.SetFade(ScreenColorController.FilterIndex.Field, Common.SCREEN_COLOR_SLIP, 0.1f);
                        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(542);
                    }

                    // Subtracted inside the threshold check even when no member took damage, so
                    // walking without debuffs still uses up the counter.
                    SingletonMonoBehaviour<SaveDataManager>.instance.debuffSlipMoveDistance -= debuffDamageDistance;
                }
            }

            UpdateChaseIndex();
        }

        /// <summary>
        /// Boost frames only advance the chase index. Regeneration, slip damage and the waiting
        /// countdown do not run here.
        /// </summary>
        void UpdateBoost()
        {
            UpdateChaseIndex();
        }

        void UpdateChaseIndex()
        {
            ++chaseUpdateIndex;
            // With an empty party, 2 > 0 holds, so the index resets to 1 every frame.
            if(chaseUpdateIndex>characterCount)
            {
                chaseUpdateIndex = 1;
            }
        }
        #endregion

        #region PARTY
        /// <summary>
        /// キャラクター追加.
        /// </summary>
        /// <param name="character">キャラクター</param>
        public void Add(FieldCharacter character)
        {
            if(character == null) { return; }

            // Listeners run before parenting and sorting, so they see a character that is not yet
            // in characterList.
            for(int i = 0; i < m_onAddList.Count; ++i) { m_onAddList[i].Call(character.gameObject); }

            // Remove reverses this by moving the character under GameManager's gameRoot.
            character.transform.SetParent(transform);
            m_characterList.SafeAdd(character);
            // Gives the character's color controller a way to read the time and ping-pong
            // direction of a member that is already animating, through
            // GetColorControllerDefaultState.
            character.colorController.SetDefaultStateDelegate(GetColorControllerDefaultState);
            m_colorControllerList.SafeAdd(character.colorController);

            // ソート（キャラクターの並び順）.
            m_characterList.Sort((a, b) =>
            {
                // Sorting after every add keeps index 0 at the lowest characterIndex. List.Sort is
                // not stable, so two members with the same index may swap order.
                return a.characterIndex.CompareTo(b.characterIndex);
            });

            // The argument becomes the front member's target, and every other member chases the
            // one ahead. Passing the front member makes the leader chase itself.
            SetChaseTarget(m_characterList[0]);
        }

        /// <summary>
        /// キャラクター生成.
        /// </summary>
        /// <param name="characterId">キャラクターID</param>
        /// <param name="characterIndex">キャラクターのindex</param>
        /// <param name="defaultActive">デフォルトアクティブ</param>
        /// <returns>コルーチンの参照</returns>
        public System.Collections.IEnumerator Create(string characterId, int characterIndex = 0, bool defaultActive = true, bool ignoreSaveMachineryState = false, System.Action<FieldCharacter> callback = null, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Main)
        {
            // [キャラクターパラメータ読み込み]
            MstPlayerData.Param player = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlayerData(characterId);
            // An unknown id ends the coroutine before creatingCount changes. The callback is not
            // invoked, so the caller's result stays unset.
            if (player == null) { yield break; }

            // Counts the coroutines that passed the master-data check. Each path below that ends
            // the coroutine decrements it again.
            ++creatingCount;

            // [リソース読み込み]
            FieldCharacter character = null;
            // The root prefab loads under the Field category, while the mesh below uses
            // loadCategory. If the prefab fails to load, the lambda leaves character null and
            // creation ends.
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadCharacterRoot(player.m_graphicId, (filePath, prefab) =>
            {
                if (prefab != null){ character = Common.CreateGameObject(prefab, null).GetComponent<FieldCharacter>(); }
            }, ResourcesLoadCategory.Field));
            if (character == null) { --creatingCount; yield break; }

            // The Organization helper passes false here, so a replacement stays hidden until it
            // has been placed and faded in.
            character.gameObject.SetActive(defaultActive);

            // [初期化]
            bool isControlCharacter = characterIndex == 0;
            {
                FieldCharacter.InitializePlayerParam initializeParam = new FieldCharacter.InitializePlayerParam();
                {
                    // Slot 0 becomes the control character and gets the control area mask.
                    // Priority drops by one per slot: 20 for the leader, 18 for slot 2.
                    initializeParam.navMeshAreaMask = FieldCharacter.GetNavMeshAreaMask(isControlCharacter, true);
                    initializeParam.navMeshPriority = 20 - characterIndex;
                    initializeParam.navMeshAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
                }
                character.InitializePlayer(characterId, ref initializeParam);      // 基本パラメータ.
                character.isControlCharacter = isControlCharacter;                 // 操作キャラクターであるか.
                // A negative index keeps whatever characterIndex the prefab already had. The
                // priority above still uses the negative value, for example 20 - (-1) = 21.
                if (0 <= characterIndex) { character.characterIndex = characterIndex; }  // パーティの並び番号.
            }

            // 3Dモデル読み込み.
            yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadCharacterMesh(player.m_graphicId, (filePath, prefab) =>
            {
                if (prefab != null)
                {
                    GameObject model = Common.CreateGameObject(prefab, null);
                    character.SetModel(model);
                    character.PlayAnimation(character.idleStateName);
                    // AlwaysAnimate keeps the animator updating while the model is off screen.
                    character.normalAnimCtrl.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                }
            }, loadCategory));

            //------------------------------------------------
            // マシナリー武器.
            PlayerParameter playerParameter = character.GetParameter<PlayerParameter>();
            // The weapon and machinery models load one after the other, each finishing before the
            // next starts. Both use the Main category whatever loadCategory was given.
            Item weaponItem = playerParameter.GetEquipmentItem(EquipmentIndex.Weapon);
            yield return StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.SetWeaponModel(weaponItem, character, (ExcelDefine.WeaponType)playerParameter.masterData.m_weaponType, ResourcesLoadCategory.Main));
            // マシナリー.
            yield return StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.SetMachineryModel(playerParameter.machineryParameter.characterId, character, playerParameter.machineryParameter, ResourcesLoadCategory.Main));
            
            // マシナリー状態変更.
            character.SetMachinery(SingletonMonoBehaviour<GameManager>.instance.GetMachineryState(playerParameter, ignoreSaveMachineryState), false, true);
            // SE.
            SingletonMonoBehaviour<SoundManager>.instance.AddSeCueSheet(playerParameter.masterData.m_cueSheetName);
            
            // 追加処理.
            SingletonMonoBehaviour<GameManager>.instance.OnCreateParty(character);

            // Add comes last, after every load, so the add listeners and the chase chain see a
            // fully built member. GameManager.OnCreateParty runs just before it.
            Add(character);

            // The callback runs after Add, so the character is already sorted into the list when
            // the caller receives it.
            callback.Call(character);
            --creatingCount;
        }

        /// <summary>
        /// キャラクターに指定IDが存在が登用で返す.
        /// </summary>
        /// <param name="addCharacterId">キャラクターID</param>
        /// <returns>コルーチンの参照</returns>
        System.Collections.IEnumerator Organization(string addCharacterId, int characterIndex, bool ignoreSaveMachineryState = false, System.Action<FieldCharacter> callback = null)
        {
            // Private helper used by both public overloads. It reuses a member already in the
            // party, or otherwise creates one at the given slot.
            FieldCharacter character = FindFromCharacterId(addCharacterId);

            // [Characters already exist]
            if (character != null)
            {
                // [Treatment of players already existing]
                character.characterIndex = characterIndex;
                // An existing member only has its index and navigation settings updated here. It
                // is not re-sorted, and its control flag and area mask stay as they were.
                character.navMeshCtrl.priority = 20 - characterIndex;
                character.navMeshCtrl.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
                callback.Call(character);
                yield break;
            }

            // [Character creation]
            yield return StartCoroutine(Create(addCharacterId, characterIndex, defaultActive: false, ignoreSaveMachineryState: ignoreSaveMachineryState, callback: (ret) => { character = ret; }, loadCategory:ResourcesLoadCategory.Main));
            // Create does not call back when loading fails, so character stays null and null is
            // passed on.
            callback.Call(character);
        }

        /// <summary>
        /// キャラクターを変更.
        /// </summary>
        /// <param name="deleteCharacterId">外すキャラクターID</param>
        /// <param name="addCharacterId">加えるキャラクターID</param>
        /// <returns>コルーチンの参照</returns>
        public System.Collections.IEnumerator Organization(string deleteCharacterId, string addCharacterId, bool setCameraTarget = true, bool ignoreSaveMachineryState = false, System.Action<FieldCharacter> callback = null)
        {
            // Each guard below reports failure by passing null to the callback, and stops before
            // anything has been changed.
            FieldCharacter deleteCharacter = FindFromCharacterId(deleteCharacterId);
            if (deleteCharacter == null)
            {
                callback.Call(null);
                yield break;
            }

            PlayerParameter deleteCharacterParameter = deleteCharacter.GetParameter<PlayerParameter>();
            if (deleteCharacterParameter == null)
            {
                callback.Call(null);
                yield break;
            }

            // A character who is already in the party cannot be swapped in.
            FieldCharacter addCharacter = FindFromCharacterId(addCharacterId);
            if (addCharacter != null)
            {
                callback.Call(null);
                yield break;
            }

            PlayerParameter addCharacterParameter = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(addCharacterId);
            if (addCharacterParameter == null)
            {
                callback.Call(null);
                yield break;
            }

            // Everything the replacement inherits is read here, before Delete destroys the
            // outgoing GameObject.
            bool isControlCharacter = deleteCharacter.isControlCharacter;
            int characterIndex = deleteCharacter.characterIndex;
            Vector3 position = deleteCharacter.transform.position;
            Vector3 rotation = deleteCharacter.transform.rotation.eulerAngles;
            FieldCharacter chaseTargetCharacter = deleteCharacter.chaseTargetCharacter;

            // The outgoing member's saved parameter takes the incoming member's characterIndex.
            // The two trade slot numbers in the save data, while the new field character takes the
            // old slot.
            deleteCharacterParameter.characterIndex = addCharacterParameter.characterIndex;
            // Delete calls Remove, which rebuilds the chase chain among the remaining members
            // before the replacement exists.
            Delete(deleteCharacter);
            
            FieldCharacter character = null;
            yield return StartCoroutine(Organization(addCharacterId, characterIndex, ignoreSaveMachineryState:ignoreSaveMachineryState, callback: (ret) => { character = ret; }));

            if (character != null)
            {
                // Create built the newcomer inactive. It is shown here, faded from alpha 0 to 1
                // over 1, and moved to the recorded position and rotation.
                character.gameObject.SetActive(true);
                character.colorController.SetFade(0f, 1f, 1f);
                character.SetPosition(position);
                character.transform.SetLocalEulerAngles(rotation.x, rotation.y, rotation.z);
                character.isControlCharacter = isControlCharacter;
                // Takes over the outgoing member's chase target. For a control character, the
                // SetChaseTarget call below rewrites the whole chain.
                character.chaseTargetCharacter = chaseTargetCharacter;
                character.navMeshCtrl.priority = 20 - characterIndex;
                character.navMeshCtrl.areaMask = FieldCharacter.GetNavMeshAreaMask(isControlCharacter, true);
                character.navMeshCtrl.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;

                // カメラターゲット.
                if (isControlCharacter)
                {
                    if (!disableSetCameraTarget)
                    {
                        if (setCameraTarget)
                        {
                            SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(character.transform, true);
                        }
                    }

                    // Passing the new control character makes the front of the list chase it, and
                    // every later member chase the one before it.
                    SetChaseTarget(character);
                }
            }

            callback.Call(character);
        }

        /// <summary>
        /// キャラクターを変更.
        /// </summary>
        /// <param name="characterIdList">キャラクターID.</param>
        /// <returns>コルーチンの参照.</returns>
        public System.Collections.IEnumerator Organization(List<string> characterIdList, bool setCameraTarget = true)
        {
            if (characterIdList == null || characterIdList.Count <= 0) { yield break; }
            
            // Positions and rotations are recorded per list slot before any member is removed, so
            // after the rebuild slot i is placed where slot i stood before.
            List<Vector3> positionList = new List<Vector3>();
            List<Vector3> rotationList = new List<Vector3>();
            for (int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];

                positionList.Add(character.transform.position);
                rotationList.Add(character.transform.eulerAngles);
            }

            // 不要なキャラの削除.
            for (int i = m_characterList.Count - 1; 0 <= i; --i)
            {
                // Walks backwards because Delete removes the entry from m_characterList during the
                // loop.
                FieldCharacter character = m_characterList[i];
                CharacterParameter parameter = character.GetParameter<CharacterParameter>();
                // Members without a CharacterParameter are kept whether or not their id is listed.
                if (parameter == null) { continue; }
                int index = characterIdList.FindIndex((characterId) => { return parameter.characterId == characterId; });
                if(0 <= index) { continue; }

                Delete(character);
            }

            FieldCharacter chaseTargetCharacter = null;

            // 必要な情報の作成.
            for (int i = 0; i < characterIdList.Count; ++i)
            {
                // The first entry always becomes the control character. A null or empty id is
                // skipped but still uses up its slot number.
                bool isControlCharacter = i == 0;
                string characterId = characterIdList[i];
                if (characterId.IsNullOrEmpty()) { continue; }

                FieldCharacter character = FindFromCharacterId(characterId);
                if (character == null)
                {
                    // 生成.
                    yield return StartCoroutine(Organization(characterId, i, ignoreSaveMachineryState: false, callback: (ret) => { character = ret; }));
                    // If creation fails, that id is dropped. The remaining entries keep their
                    // numbers, which leaves a gap in characterIndex.
                    if (character == null) { continue; }
                    // New members come from Create inactive, with characterIndex i and the control
                    // flag already set from i == 0. Here they are shown and faded in from alpha 0
                    // to 1 over 1.
                    character.gameObject.SetActive(true);
                    character.colorController.SetFade(0f, 1f, 1f);
                }
                else
                {
                    // 値を再設定.
                    character.isControlCharacter = isControlCharacter;
                    character.characterIndex = i;
                    character.navMeshCtrl.priority = 20 - i;
                    character.navMeshCtrl.areaMask = FieldCharacter.GetNavMeshAreaMask(isControlCharacter, true);
                    character.navMeshCtrl.obstacleAvoidanceType = ObstacleAvoidanceType.MedQualityObstacleAvoidance;
                }

                // カメラターゲット.
                if (isControlCharacter)
                {
                    // Remembers the slot-0 character for the camera step. It stays null if the
                    // first id is empty or fails to load.
                    chaseTargetCharacter = character;
                }
            }

            // ソート.
            m_characterList.Sort((a, b) =>
            {
                // Each create already sorted during Add, but kept members had their indices
                // changed after that, so this pass is still needed.
                return a.characterIndex.CompareTo(b.characterIndex);
            });

            // 位置をセットするのはソートが終わってから次のフレームで行う.
            yield return new WaitForEndOfFrame();

            for (int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                // Example: with two members before and three after, slots 0 and 1 take the old
                // positions and slot 2 is placed by SetPlayerPosition(1f).
                if (i < positionList.Count)
                {
                    // 位置補正あり.
                    character.SetPosition(positionList[i]);
                    character.transform.SetLocalEulerAngles(rotationList[i].x, rotationList[i].y, rotationList[i].z);
                }
                else
                {
                    // 位置補正なし.
                    character.SetPlayerPosition(1f);
                }
            }

            // ヒエラルキー上での並び順.
            for (int i = 0; i < m_characterList.Count; ++i)
            {
                // Makes the hierarchy order under this manager match the sorted list.
                m_characterList[i].transform.SetSiblingIndex(i);
            }

            for (int i = 0; i < m_characterList.Count; ++i)
            {
                // The control character chases itself, which marks the head of the chain. Every
                // other member chases the member one slot ahead.
                if (m_characterList[i].isControlCharacter)
                {
                    m_characterList[i].chaseTargetCharacter = m_characterList[i];

                    // カメラターゲット.
                    if (!disableSetCameraTarget)
                    {
                        if (setCameraTarget)
                        {
                            // The camera follows the character remembered as slot 0 in the id
                            // loop, not necessarily m_characterList[i].
                            SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(chaseTargetCharacter.transform, true);
                        }
                    }
                }
                else if (0 < i)
                {
                    // A non-control member at slot 0 gets no new target and keeps its previous
                    // one.
                    m_characterList[i].chaseTargetCharacter = m_characterList[i - 1];
                }
            }
        }

        /// <summary>
        /// キャラクターIDからキャラクターを検索.
        /// </summary>
        /// <param name="characterId">キャラクターID</param>
        /// <returns>見つけたキャラクター</returns>
        public FieldCharacter FindFromCharacterId(string characterId)
        {
            // Returns the first member whose CharacterParameter id matches exactly, or null if
            // none does.
            return m_characterList.Find((character) => { return character.GetParameter<CharacterParameter>().characterId == characterId; });
        }

        /// <summary>
        /// もっとも近いキャラクターを返す.
        /// </summary>
        /// <param name="src">基準</param>
        /// <returns>もっとも近いキャラクター</returns>
        public FieldCharacter FindNearest(Vector3 src)
        {
            // DistanceXZ measures on the ground plane and ignores height. The strict comparison
            // keeps the earlier member on a tie, and an empty party returns null.
            FieldCharacter ret = null;
            float minDist = float.MaxValue;
            for (int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                float dist = character.transform.position.DistanceXZ(src);
                if(dist < minDist)
                {
                    ret = character;
                    minDist = dist;
                }
            }
            return ret;
        }

        /// <summary>
        /// キャラクター切り離し.
        /// </summary>
        /// <param name="character">キャラクター</param>
        public void Remove(FieldCharacter character)
        {
            // Only the first matching entry is removed. A character that is not in the list is
            // left alone, but the chase chain below is still rebuilt.
            for (int i = 0; i < m_characterList.Count; ++i)
            {
                if (character == m_characterList[i])
                {
                    m_colorControllerList.Remove(character.colorController);
                    // The character is moved under GameManager's gameRoot rather than destroyed,
                    // so it stays in the scene unless the caller destroys it, as Delete does.
                    character.transform.SetParent(SingletonMonoBehaviour<GameManager>.instance.gameRoot.transform);
                    m_characterList.RemoveAt(i);
                    break;
                }
            }

            for (int i = 0; i < m_characterList.Count; ++i)
            {
                // Rebuilds the chain with the new front member as its own chase target. The same
                // targets are written once per remaining member, and an empty list writes nothing.
                SetChaseTarget(m_characterList[0]);
            }
        }

        /// <summary>
        /// キャラクター削除.
        /// </summary>
        /// <param name="character">キャラクター</param>
        public void Delete(FieldCharacter character)
        {
            if (character == null) { return; }

            // Listeners run first, while the GameObject and its components are still intact.
            for (int i = 0; i < m_onDeleteList.Count; ++i) { m_onDeleteList[i].Call(character.gameObject); }

            // DeleteWeapon returns the path of the weapon resource it held. An empty path means
            // there is nothing to unload.
            string weaponFilePath = character.DeleteWeapon();
            if (!weaponFilePath.IsNullOrEmpty())
            {
                SingletonMonoBehaviour<ResourcesManager>.instance.UnloadWeapon(weaponFilePath, ResourcesLoadCategory.Main);
            }
            
            // SE解放.
            PlayerParameter parameter = character.GetParameter<PlayerParameter>();
            // Releases the cue sheet that Create registered for this member through AddSeCueSheet.
            SingletonMonoBehaviour<SoundManager>.instance.RemoveCueSheet(parameter.masterData.m_cueSheetName);
            
            character.OnDelete();

            // Remove runs before Destroy, so the lists and the chase chain are updated while the
            // object is still alive.
            Remove(character);
            // Unity's Destroy takes effect at the end of the frame, so the object still exists for
            // the rest of this frame.
            GameObject.Destroy(character.gameObject);
        }

        /// <summary>
        /// 全てのキャラクター削除.
        /// </summary>
        public void DeleteAll()
        {
            // Walks backwards because each Delete shrinks the list.
            for (int i = m_characterList.Count - 1; 0 <= i; --i)
            {
                Delete(m_characterList[i]);
            }
            m_characterList.Clear();

            // Movement input stays off until the next FadeIn notification arrives through Notify.
            m_isEnableInputMove = false;
        }

        //====================================================================
        // ★ キャラクター共通操作.

        /// <summary>
        /// 移動を止める
        /// </summary>
        public void StopMove()
        {
            for (int i = 0; i < m_characterList.Count; ++i)
            {
                m_characterList[i].StopMove();
            }
        }

        /// <summary>
        /// 全体の平均レベルを返す.
        /// </summary>
        /// <returns>全体の平均レベル</returns>
        public int GetAverageLevel()
        {
            // Averages the party-in save entries, not the spawned characters.
            int sum = 0;
            int count = 0;
            List<PlayerParameter> playerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            for (int i = 0; i < playerList.Count; ++i)
            {
                PlayerParameter player = playerList[i];
                if (!player.isPartyIn) { continue; }

                sum += player.level;
                ++count;
            }

            // Integer division truncates: levels 10 and 11 average 21 / 2 = 10. An empty party
            // reports level 1.
            if(count <= 0) { return 1; }
            return (sum/count);
        }

        /// <summary>
        /// NavMeshAgentのオンオフ.
        /// </summary>
        /// <param name="enable">オンオフ値</param>
        public void SetNavMeshAgentEnable(bool enable)
        {
            for (int i = 0; i < m_characterList.Count; ++i)
            {
                m_characterList[i].navMeshCtrl.SetAgentEnable(enable);
            }
        }

        /// <summary>
        /// キャラクター配置(操作キャラ基準).
        /// </summary>
        /// <param name="pos">座標</param>
        public void SetPosition(Vector3 pos)
        {
            SetPosition(pos.x, pos.y, pos.z);
        }

        /// <summary>
        /// キャラクター配置(操作キャラ基準).
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <param name="z">Z座標</param>
        public void SetPosition(float x, float y, float z)
        {
            // Every member, including the followers, is placed on the same point.
            for (int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                character.SetPosition(x, y, z);
            }
        }

        /// <summary>
        /// シグナルエフェクトを出さない.
        /// </summary>
        /// <param name="disable">オンオフ</param>
        public void SetDisableSignalEffect(bool disable)
        {
            for(int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                character.isDisableSignalEffect = disable;
            }
        }

        /// <summary>
        /// シグナルエフェクトSEを再生しない.
        /// </summary>
        public void SetDisableSignalSe(bool disable)
        {
            for (int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                character.isDisableSignalSe = disable;
            }
        }

        /// <summary>
        /// 移動操作(xを操作キャラ基準).
        /// </summary>
        /// <param name="speed">移動速度</param>
        /// <param name="x">x座標</param>
        /// <param name="z">z座標</param>
        /// <param name="ignoreControlCharacter">操作キャラクターを除外するか</param>
        /// <param name="motion">モーション名</param>
        /// <param name="motionEnd">終了時モーション名</param>
        public void MoveToXZ(float speed, float x, float z, bool ignoreControlCharacter = false, string motion = null, string motionEnd = null)
        {
            // Null motion names fall back to the walk-loop and idle-loop states.
            if (motion == null) { motion = "f_walkLoop"; }
            if (motionEnd == null) { motionEnd = "f_idleLoop"; }

            for (int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                if (ignoreControlCharacter && character.isControlCharacter) { continue; }

                character.MoveToXZ(speed, x, z, motion, motionEnd);
            }
        }

        /// <summary>
        /// フェード.
        /// </summary>
        /// <param name="from">開始</param>
        /// <param name="to">終了</param>
        /// <param name="time">時間</param>
        /// <param name="ignoreControlCharacter">操作キャラクターを除外するか</param>
        public void SetFadeAlpha(float from, float to, float time, bool ignoreControlCharacter = false)
        {
            for (int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                // controlCharacter is rescanned for each member and compared by reference.
                if (ignoreControlCharacter && character == controlCharacter){ continue; }

                character.colorController.SetFade(from, to, time);
            }
        }

        /// <summary>
        /// フェード処理中か.
        /// </summary>
        /// <returns>フェード処理中か</returns>
        public bool IsFadeAlpha()
        {
            // True if any member's color controller is still animating. An empty party gives
            // false.
            return m_characterList.FindIndex((character) => { return character.colorController.isAnimation == true; }) >= 0;
        }

        // 影調整率設定.
        public void SetShadowRate(float from, float to, float time, bool ignoreControlCharacter = false)
        {
            for (int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                if (ignoreControlCharacter && character == controlCharacter){ continue; }

                character.SetShadowRate(from, to, time);
            }
        }

        /// <summary>
        /// 追従先を設定する.
        /// </summary>
        /// <param name="chaseTarget">先頭の追従先</param>
        public void SetChaseTarget(FieldCharacter chaseTarget)
        {
            for (int i = 0; i < m_characterList.Count; ++i)
            {
                // Example: the list [A, B, C] with target T gives A→T, B→A, C→B. Add and Remove
                // pass the front member itself, which gives A→A.
                if (i == 0)
                {
                    FieldCharacter character = m_characterList[i];
                    character.chaseTargetCharacter = chaseTarget;
                }
                else
                {
                    FieldCharacter character = m_characterList[i];
                    character.chaseTargetCharacter = m_characterList[i-1];
                }
            }
        }

        /// <summary>
        /// デバフ追加(Buffは非追加).
        /// </summary>
        /// <param name="debuffId">デバフID</param>
        public void AddDebuff(string debuffId)
        {
            List<MstDebuffData.Param> debuffDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetDebuffData(debuffId);
            if (debuffDataList == null) { return; }

            // フィールドに引き継がれないので除外.
            if (!debuffDataList[0].m_fieldTakeover) { return; }

            bool isNormalDamageEffect = false;
            List<PlayerParameter> playerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            for (int i = 0; i < playerList.Count; ++i)
            {
                PlayerParameter player = playerList[i];
                if (!player.isPartyIn){ continue; }
                // A new parameter object is built for each member, so the members get distinct
                // debuff instances.
                BuffDebuffParameter buffParameterDebuffParameter = new BuffDebuffParameter(debuffDataList);
                
                // リジストはステータスのみ.
                if (buffParameterDebuffParameter.IsDebuffType(ExcelDefine.Debuff.TimeHpDamage) && 100 <= player.slipResist) { continue; }

                // The effect is wanted only when a member goes from lacking this debuff id to
                // having it. Re-applying a debuff the member already has, or an add that leaves it
                // absent, does not set the flag.
                bool wasDebuff = player.IsDebuff(debuffDataList[0].m_id);
                player.AddBuffDebuff(buffParameterDebuffParameter);
                
                if (!wasDebuff && player.IsDebuff(debuffDataList[0].m_id))
                {
                    isNormalDamageEffect = true;
                }
            }
            
            // デバフ一律でノーマルダメージエフェクト再生.
            for (int j = 0; j < debuffDataList.Count; ++j)
            {
                // The flash and sound are issued once for each TimeHpDamage entry in the data
                // list, and only if some member newly gained the debuff. Debuffs without that type
                // never flash.
                ExcelDefine.Debuff debuffType = (ExcelDefine.Debuff)debuffDataList[j].m_debuffType;
                if (debuffType != ExcelDefine.Debuff.TimeHpDamage) { continue; }
                
                if (isNormalDamageEffect)
                {
                    SingletonMonoBehaviour<GameManager>.instance.screenColorController.SetFade(ScreenColorController.FilterIndex.Field, Common.SCREEN_COLOR_SLIP, 0.1f);
                    SingletonMonoBehaviour<SoundManager>.instance.PlaySe(542);
                }
            }
        }

        /// <summary>
        /// 回復.
        /// </summary>
        /// <param name="addHp">回復量（加算HP）</param>
        /// <param name="addMp">回復量（加算MP）</param>
        /// <param name="addEnergy">回復量（加算エネルギー）</param>
        /// <param name="isDebuffRecovery">デバフを回復するか</param>
        public void RecoveryValue(int addHp, int addMp, int addEnergy = 0, bool isDebuffRecovery =false)
        {
            List<PlayerParameter> playerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            for (int i = 0; i < playerList.Count; ++i)
            {
                PlayerParameter player = playerList[i];
                if (!player.isPartyIn) { continue; }

                player.nowHitPoint += addHp;    // 加算なのでsaveDataManagerで0キャップされる.
                player.nowMagicPoint += addMp;
                if (isDebuffRecovery)
                {
                    player.RemoveAllBuffDebuff();
                }
            }
            // Energy is a single GameManager value, so it is raised once after the loop rather
            // than per member.
            GameManager gm = SingletonMonoBehaviour<GameManager>.instance;
            gm.SetMachineryEnergy(gm.GetMachineryEnergy() + addEnergy);
        }

        /// <summary>
        /// 回復%指定.
        /// </summary>
        /// <param name="addHpRatio">回復量（規定のHPの影響パーセンテージ指定）</param>
        /// <param name="addMpRatio">回復量（規定のMPの影響パーセンテージ指定）</param>
        /// <param name="addEnergyRatio">回復量（規定のエネルギーの影響パーセンテージ指定）</param>
        /// <param name="isDebuffRecovery">デバフを回復するか</param>
        public void RecoveryRatio(float addHpRatio, float addMpRatio, float addEnergyRatio = 0.0f, bool isDebuffRecovery = false)
        {
            // clamp.
            addHpRatio = Mathf.Clamp(addHpRatio, 0.0f, 100.0f);
            addMpRatio = Mathf.Clamp(addMpRatio, 0.0f, 100.0f);
            addEnergyRatio = Mathf.Clamp(addEnergyRatio, 0.0f, 100.0f);

            // HP/MP回復.
            List<PlayerParameter> playerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            for (int i = 0; i < playerList.Count; ++i)
            {
                PlayerParameter player = playerList[i];
                if (!player.isPartyIn) { continue; }

                // HP.
                if (addHpRatio > 0.0f)
                {
                     // Below 100, the percentage of max HP is added and truncated to int: 25% of
                     // 300 adds 75, and 33.3% of 100 adds 33. At exactly 100, HP is set to max
                     // directly. A ratio of 0 leaves HP untouched.
                     int add = addHpRatio < 100.0f ? player.nowHitPoint + (int)(playerList[i].maxHitPoint * addHpRatio * 0.01f) : playerList[i].maxHitPoint;
                     player.nowHitPoint = add;
                }

                // MP.
                if (addMpRatio > 0.0f)
                {
                    // MP follows the same rule against maxMagicPoint.
                    int add = addMpRatio < 100.0f ? player.nowMagicPoint + (int)(playerList[i].maxMagicPoint * addMpRatio * 0.01f) : playerList[i].maxMagicPoint;
                    player.nowMagicPoint = add;
                }

                if (isDebuffRecovery)
                {
                    player.RemoveAllBuffDebuff();
                }
            }

            // エネルギー回復.
            if (addEnergyRatio > 0.0f)
            {
                int energyMax = SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergyMax();
                // The shared machinery energy follows the same rule against GetMachineryEnergyMax.
                int add = addEnergyRatio < 100.0f ? SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy() + (int)(energyMax * addEnergyRatio * 0.01f) : energyMax;
                SingletonMonoBehaviour<GameManager>.instance.SetMachineryEnergy(add);
            }
        }

        /// <summary>
        /// ダメージ.
        /// </summary>
        /// <param name="groundData">床データ</param>
        public void Damage(MstGroundData.Param groundData)
        {
            if (groundData == null) { return; }
            // A control character is required because its machinery state decides which damage
            // column applies to every member.
            if (controlCharacter == null) { return; }
            bool isEnergyDamaged = false;

            List<PlayerParameter> playerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            for (int i = 0; i < playerList.Count; ++i)
            {
                PlayerParameter player = playerList[i];
                if (!player.isPartyIn) { continue; }

                // [床 HP DAMAGE処理]
                {
                    int hpDamageRatio = controlCharacter.isMachinery ? groundData.m_machineryHpDamage : groundData.m_hpDamage; 
                    if (hpDamageRatio != 0)
                    {
                        // Example: max HP 250 and ratio 5 give ceil(12.5) = 13. At least 1 point
                        // is dealt, and HP stops at 1, so floor damage never lowers HP to zero.
                        int damage = Mathf.Max(1, Mathf.CeilToInt(player.maxHitPoint * (hpDamageRatio / 100f)));
                        player.nowHitPoint = Mathf.Max(1, player.nowHitPoint - damage);
                    }
                }

                // [床 MP DAMAGE処理]
                {
                    int mpDamageRatio = controlCharacter.isMachinery ? groundData.m_machineryMpDamage : groundData.m_mpDamage;
                    if (mpDamageRatio != 0)
                    {
                        // MP uses the same formula, but it may fall to 0.
                        int damage = Mathf.Max(1, Mathf.CeilToInt(player.maxMagicPoint * (mpDamageRatio / 100f)));
                        player.nowMagicPoint = Mathf.Max(0, player.nowMagicPoint - damage);
                    }
                }

                // [床 エネルギー DAMAGE処理]
                {
                    // Energy is shared, so it is reduced only once even though it sits inside the
                    // per-member loop.
                    int energyDamageRatio = groundData.m_energyDamage; 
                    if (energyDamageRatio != 0 && !isEnergyDamaged)
                    {
                        isEnergyDamaged = true;
                        int energy = SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergy();
                        int energyMax = SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergyMax();
                        // Example: max energy 80 and ratio 10 give 8, which is subtracted from the
                        // current energy with a floor of 0.
                        int damage = Mathf.Max(1, Mathf.CeilToInt(energyMax * (energyDamageRatio / 100f)));
                        energy = Mathf.Max(0, energy - damage);
                        SingletonMonoBehaviour<GameManager>.instance.SetMachineryEnergy(energy);
                    }
                }
            }

            // The flash and sound play on every call that gets past the guards, even if all ratios
            // are zero or nobody is in the party.
            SingletonMonoBehaviour<GameManager>.instance.screenColorController.SetFade(ScreenColorController.FilterIndex.Field, Common.SCREEN_COLOR_SLIP, 0.1f);
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(542);
        }

        /// <summary>
        /// MP消費.
        /// </summary>
        /// <param name="value">消費MP</param>
        public void ConsumeMagicPoint(int value)
        {
            List<PlayerParameter> playerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            for (int i = 0; i < playerList.Count; ++i)
            {
                PlayerParameter player = playerList[i];
                if (!player.isPartyIn) { continue; }
                // No lower bound is applied here. IsEnoughMagicPoint is the check that every
                // party-in member can pay the amount.
                player.nowMagicPoint -= value;
            }
        }

        /// <summary>
        /// 既に位置が存在するか.
        /// </summary>
        /// <param name="pos">確認する座標</param>
        /// <returns>既に位置が存在するか</returns>
        public bool IsExistsPosition(Vector3 pos)
        {
            for(int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                Vector3 characterPos = character.transform.position;
                // Uses full 3D distance against each member's own collider radius. A point inside
                // any member's radius counts as taken.
                if((characterPos-pos).magnitude < character.capsuleCollider.radius)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 消費MPが足りているか.
        /// </summary>
        /// <param name="value">消費MP</param>
        /// <returns>消費MPが足りているか</returns>
        public bool IsEnoughMagicPoint(int value)
        {
            // Starts true, so an empty party passes. A single party-in member with less than value
            // makes the result false.
            bool ret = true;
            List<PlayerParameter> playerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            for (int i = 0; i < playerList.Count; ++i)
            {
                PlayerParameter player = playerList[i];
                if (!player.isPartyIn) { continue; }

                if (player.nowMagicPoint >= value) { continue; }
                ret = false;
                break;
            }
            return ret;
        }

        /// <summary>
        /// Add gives this method to each color controller. It reports the time and ping-pong state
        /// of the first animating controller in m_colorControllerList, or 0 and false when none are
        /// animating.
        /// </summary>
        void GetColorControllerDefaultState(out float time, out bool pingPongSwitch)
        {
            CharacterColorController controller = m_colorControllerList.Find((item) => { return item.isAnimation == true; });
            if(controller != null)
            {
                time = controller.time;
                pingPongSwitch = controller.pingPoingSwitch;
            }
            else
            {
                time = 0f;
                pingPongSwitch = false;
            }
        }

        /// <summary>
        /// サイズ更新.
        /// </summary>
        public void UpdateScale()
        {
            for(int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                character.UpdateScale(null);
            }
        }

        /// <summary>
        /// キャラクター並び番号更新.
        /// </summary>
        public void UpdateCharacterIndex()
        {
            for (int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                // Renumbers members by their current list position. For example, if a removal
                // leaves indices 0 and 2, the survivors become 0 and 1.
                character.characterIndex = i;
            }
        }

        /// <summary>
        /// 武器装備補正Param再計算.
        /// </summary>
        public void UpdateWeaponCalcCorrectParameter()
        {
            // Walks every save entry, party-in or not. Entries without a weapon, or whose weapon
            // has no weapon parameter, skip the reassignments below.
            List<PlayerParameter> playerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            for (int i = 0; i < playerList.Count; ++i)
            {
                PlayerParameter player = playerList[i];

                // 武器.
                Item weaponItem = player.GetEquipmentItem(EquipmentIndex.Weapon);
                if (weaponItem == null) { continue; }
                ItemWeaponParameter itemWeaponParameter = weaponItem.GetParameter<ItemWeaponParameter>();
                if (itemWeaponParameter == null) { continue; }
                itemWeaponParameter.CalcCorrectParameter();

                // NowParam再計算.
                player.nowHitPoint   = player.nowHitPoint;
                player.nowMagicPoint = player.nowMagicPoint;
            }
        }

        /// <summary>
        /// ガード装備補正Param再計算.
        /// </summary>
        public void UpdateGuardCalcCorrectParameter()
        {
            List<PlayerParameter> playerList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            for (int i = 0; i < playerList.Count; ++i)
            {
                PlayerParameter player = playerList[i];

                // ガード.
                for (EquipmentIndex index = EquipmentIndex.GuardMin; index <= EquipmentIndex.GuardMax; ++index)
                {
                    // The range from GuardMin to GuardMax is inclusive. Empty slots and items
                    // without a guard parameter are skipped, but the current values below are
                    // still reassigned.
                    Item guardItem = player.GetEquipmentItem(index);
                    if (guardItem == null) { continue; }
                    ItemGuardParameter itemGuardParameter = guardItem.GetParameter<ItemGuardParameter>();
                    if (itemGuardParameter == null) { continue; }
                    itemGuardParameter.CalcCorrectParameter();
                }

                // NowParam再計算.
                player.nowHitPoint = player.nowHitPoint;
                player.nowMagicPoint = player.nowMagicPoint;
            }
        }

        public bool IsEnableInputMove()
        {
            return m_isEnableInputMove;
        }

        /// <summary>
        /// マシナリーの状態更新.
        /// </summary>
        /// <param name="playEffect">エフェクトを再生するか</param>
        public void UpdateMachineryState(bool playEffect = false)
        {
            for(int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                // Passes false for ignoring the saved state, whereas Create takes that choice from
                // its caller. Only members whose state differs are switched.
                bool isMachinery = SingletonMonoBehaviour<GameManager>.instance.GetMachineryState(character.GetParameter<PlayerParameter>(), false);
                if (character.isMachinery == isMachinery){ continue; }
                character.SetMachinery(isMachinery, playEffect, true);
            }
        }

        /// <summary>
        /// マシナリーブーストON.
        /// </summary>
        /// <param name="isBoost">ブーストするか</param>
        public void SetMachineryBoost(bool isBoost)
        {
            for(int i = 0; i < m_characterList.Count; ++i)
            {
                FieldCharacter character = m_characterList[i];
                character.isMachineryBoost = isBoost;
            }
        }

        public void SetCallback(System.Action<GameObject> onAdd, System.Action<GameObject> onDelete)
        {
            m_onAddList.SafeAdd(onAdd);
            m_onDeleteList.SafeAdd(onDelete);
        }

        public void DeleteCallback(System.Action<GameObject> onAdd, System.Action<GameObject> onDelete)
        {
            // Removes every entry equal to the given delegates, so one call also undoes duplicate
            // registrations of the same pair.
            m_onAddList.RemoveAll((item) => { return item == onAdd; });
            m_onDeleteList.RemoveAll((item) => { return item == onDelete; });
        }

        public void Notify(Notification notification)
        {
            switch(notification)
            {
                // Only FadeIn and MapJump change the input flag. Every notification, these two
                // included, is then forwarded to each member.
                case Notification.FadeIn:
                    m_isEnableInputMove = true;
                    break;

                case Notification.MapJump:
                    m_isEnableInputMove = false;
                    break;
            }

            for(int i = 0; i < m_characterList.Count; ++i)
            {
                m_characterList[i].Notify(notification);
            }
        }
        #endregion
    }
}
