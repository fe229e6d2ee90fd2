/*
 * Acts as the central hub for game state and feature gates. DisallowMultipleComponent keeps one
 * GameManager per GameObject, and other code reaches it through SingletonMonoBehaviour. It tracks
 * frame time, play seconds and an in-game clock split into time zones. It picks the floor master
 * row that applies to the loaded scene, and it answers whether camp, shop, machinery, airship,
 * minimap and saving features are available by reading SaveDataManager event values and
 * GenerateSystemManager artifact flags. Most members are thin wrappers over SaveDataManager, so
 * persistent state lives there; the local fields hold the current area, a pending scene change and
 * artifact results cached per frame. Input queries turn a logical KeyConfig into the saved KeyMap
 * entry and then into InputDeviceManager button or keyboard state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Garveto {
    [DisallowMultipleComponent]
    public sealed class GameManager : SingletonMonoBehaviour<GameManager> {
        /// <summary>
        /// Readiness depends only on AchievementManager and UiManager. Both must report
        /// initialized; GameManager's own fields are not checked, so this can be true before this
        /// component's Awake has run.
        /// </summary>
        public static bool isInitialized {
            get {
                if (!AchievementManager.isInitialized ||
                    !UiManager.isInitialized ) {
                    return false;
                }
                return true;
            }
        }

            /// <summary>
            /// Adds the pending creation counts of four PlacementManager categories (placements,
            /// NPCs, enemy groups, enemies) and GenerateSystemManager. For example, 2 placements
            /// and 1 enemy still being created give 3. Zero means none of these sources has work
            /// pending.
            /// </summary>
            public int creatingCount {
            get {
                int count = 0;
                count += SingletonMonoBehaviour<PlacementManager>.instance.creatingCount;
                count += SingletonMonoBehaviour<PlacementManager>.instance.npcCreatingCount;
                count += SingletonMonoBehaviour<PlacementManager>.instance.enemyGroupCreatingCount;
                count += SingletonMonoBehaviour<PlacementManager>.instance.enemyCreatingCount;
                count += SingletonMonoBehaviour<GenerateSystemManager>.instance.creatingCount;
                return count;
            }
        }
        /// <summary>
        /// Copied from Time.deltaTime at the start of Update, so it is scaled by timeScale. Code
        /// that runs earlier in the same frame sees the previous frame's value.
        /// </summary>
        public float deltaTime {
            get;
            private set;
        }
        /// <summary>
        /// Copied from Time.unscaledDeltaTime in Update, so it keeps advancing while timeScale is
        /// zero.
        /// </summary>
        public float unscaledDeltaTime {
            get;
            private set;
        }
        /// <summary>
        /// The setter writes through to Unity's global Time.timeScale, which changes scaled time
        /// for every component. The getter returns only the cached copy, so if other code assigns
        /// Time.timeScale directly, the two values can differ.
        /// </summary>
        public float timeScale {
            get { return m_timeScale; }
            set { m_timeScale = value; Time.timeScale = m_timeScale; }
        }
        /// <summary>
        /// Plain storage with a public setter; nothing in this class assigns it.
        /// </summary>
        public UnityEngine.GameObject gameRoot {
            get;
            set;
        }
        /// <summary>
        /// Awake fills this from Application.platform. The public setter lets other code override
        /// the platform that it reports.
        /// </summary>
        public RuntimePlatform runtimePlatform {
            get { return m_runtimePlatform; }
            set { m_runtimePlatform = value; }
        }
        /// <summary>
        /// Only the first ChangeScene overload sets a real value; the overload that takes a
        /// SceneChangeManager.Scene resets it to None.
        /// </summary>
        public ExcelDefine.MapJumpExitType mapJumpExitType {
            get { return m_mapJumpExitType; }
        }
        /// <summary>
        /// Stored in SaveDataManager, so it is saved with the rest of the save data. Update adds
        /// whole seconds to it.
        /// </summary>
        public long playTime {
            get { return SingletonMonoBehaviour<SaveDataManager>.instance.playTime; }
            set { SingletonMonoBehaviour<SaveDataManager>.instance.playTime = value; }
        }
        /// <summary>
        /// Awake creates this component on the same GameObject, so it is non-null after Awake.
        /// </summary>
        public ScreenColorController screenColorController {
            get { return m_screenColorController; }
        }
        /// <summary>
        /// Null until SetActiveFloorData finds a matching row, and reset to null at the start of
        /// every SetActiveFloorData call. Many gates below treat null as "no floor-specific
        /// restriction".
        /// </summary>
        public MstFloorData.Param activeFloorData {
            get { return m_activeFloorData; }
        }
        /// <summary>
        /// Looked up from the selected floor row's ground id inside SetActiveFloorData; null when
        /// no floor row matched.
        /// </summary>
        public MstGroundData.Param activeGroundData {
            get { return m_activeGroundData; }
        }
        /// <summary>
        /// True when the mapped Circle button is pressed this frame or the on-screen virtual pad's
        /// action button was clicked.
        /// </summary>
        public bool isInputAction {
            get {
                return (IsInputButton(KeyConfig.Circle) || SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.isBtnActionClicked) ? true : false;
            }
        }
        /// <summary>
        /// Reads the held (repeat) state of the mapped Start button, so it stays true while Start
        /// is held. isInputPause reads only the press.
        /// </summary>
        public bool isInputEventForward {
            get {
                return IsRepeatButton(KeyConfig.Start);
            }
        }
        /// <summary>
        /// isInputQuickSave reads the same mapped Start press, so both are true on the same frame
        /// and the caller's context decides which one applies.
        /// </summary>
        public bool isInputPause {
            get {
                return IsInputButton(KeyConfig.Start);
            }
        }
        /// <summary>
        /// Either the mapped Triangle press or the virtual pad's camp button opens camp.
        /// </summary>
        public bool isInputCamp {
            get {
                return (IsInputButton(KeyConfig.Triangle) || SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.isBtnOpenCampClicked) ? true : false;
            }
        }
        /// <summary>
        /// Either the mapped R1 press or the virtual pad's party chat button triggers this.
        /// </summary>
        public bool isInputPartyChat {
            get {
                return (IsInputButton(KeyConfig.R1) || SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.isBtnPartyChatClicked) ? true : false;
            }
        }
        /// <summary>
        /// Has no virtual pad alternative; only the mapped L1 press counts.
        /// </summary>
        public bool isInputMachineryStateChange {
            get {
                return IsInputButton(KeyConfig.L1);
            }
        }
        /// <summary>
        /// Several other properties below also read the mapped Square press (moon, artifact rename,
        /// airship call). Which action fires depends on the screen that polls it.
        /// </summary>
        public bool isInputMachineryMenu {
            get {
                return (IsInputButton(KeyConfig.Square) || SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.isBtnMachinerySkillClicked) ? true : false;
            }
        }
        /// <summary>
        /// Returns false whenever IsEnableMinimap fails, even if R2 is pressed, so the button does
        /// nothing outside the first world map or without the minimap artifact flag.
        /// </summary>
        public bool isInputMinimapChange {
            get {
                if (IsEnableMinimap() == false) {
                    return false;
                }
                return IsInputButton(KeyConfig.R2);
            }
        }
        /// <summary>
        /// Reads the same mapped Start press as isInputPause.
        /// </summary>
        public bool isInputQuickSave {
            get {
                return IsInputButton(KeyConfig.Start);
            }
        }
        /// <summary>
        /// Boost has no physical button mapping here; only the machinery skill window's boost
        /// button counts.
        /// </summary>
        public bool isInputBoost {
            get {
                return SingletonMonoBehaviour<UiManager>.instance.uiMachinerySkillWindow.isBtnBoostClicked;
            }
        }
        /// <summary>
        /// As with boost, only the machinery skill window's scan button counts.
        /// </summary>
        public bool isInputScan {
            get {
                return SingletonMonoBehaviour<UiManager>.instance.uiMachinerySkillWindow.isBtnScanClicked;
            }
        }
        /// <summary>
        /// Reads the mapped Square press and shares it with the artifact rename, airship call and
        /// machinery menu inputs.
        /// </summary>
        public bool isInputMoon {
            get {
                return IsInputButton(KeyConfig.Square);
            }
        }
        /// <summary>
        /// Reads the mapped R1 press, which isInputPartyChat also reads.
        /// </summary>
        public bool isInputArtifactUnique {
            get {
                return IsInputButton(KeyConfig.R1);
            }
        }
        /// <summary>
        /// Reads the mapped Square press again; the screen that polls it decides whether it means
        /// rename.
        /// </summary>
        public bool isInputArtifactRename {
            get {
                return IsInputButton(KeyConfig.Square);
            }
        }
        /// <summary>
        /// Square on the world map; IsEnableAirshipCall decides whether the call is allowed.
        /// </summary>
        public bool isInputAirshipCall {
            get {
                return IsInputButton(KeyConfig.Square);
            }
        }
        /// <summary>
        /// Reads raw InputDeviceManager states and ignores the key map. Either L2 or R2 must be
        /// held. One stick button must be held and the other pressed this frame. For example,
        /// holding R2 and L3 and then pressing R3 returns true, and so does holding L2 and R3 and
        /// then pressing L3.
        /// </summary>
        public bool isInputSoftwareReset {
            get {
                if (SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatL2 ||
                    SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatR2) {
                    // The two branches mirror each other so that the user may hold either stick
                    // button first.
                    if (SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatL3 &&
                        SingletonMonoBehaviour<InputDeviceManager>.instance.isInputR3) {
                        return true;
                    } else if (SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatR3 &&
                               SingletonMonoBehaviour<InputDeviceManager>.instance.isInputL3) {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// This is a lazily cached artifact flag. The GenerateSystemManager query runs only when
        /// the stale flag is set, and Update sets it every frame through UpdateArtifactEnable, so
        /// the query runs at most once per frame per property. Before the first Update the stale
        /// flag is false, so this returns the default false without querying.
        /// </summary>
        public bool weaponSpecialEffectEnable {
            get {
                if (updateWeaponSpecialEffectEnable) {
                    // Clearing the stale flag right after the query makes later reads in the same
                    // frame return the cached result.
                    m_weaponSpecialEffectEnable = SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.ARTIFACT_CAMP_MIN);
                    updateWeaponSpecialEffectEnable = false;
                }
                return m_weaponSpecialEffectEnable;
            }
        }
        /// <summary>
        /// Staleness marker for the cached weapon special effect flag; true means the next read
        /// re-queries.
        /// </summary>
        bool updateWeaponSpecialEffectEnable {
            get;
            set;
        }
        /// <summary>
        /// Uses the same lazy cache pattern as weaponSpecialEffectEnable, here for the camp guard
        /// special effect artifact flag.
        /// </summary>
        public bool guardSpecialEffectEnable {
            get {
                if (updateGuardSpecialEffectEnable) {
                    m_guardSpecialEffectEnable = SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.CAMP_GUARD_SPECIAL_EFFECT_ENABLE);
                    updateGuardSpecialEffectEnable = false;
                }
                return m_guardSpecialEffectEnable;
            }
        }
        bool updateGuardSpecialEffectEnable {
            get;
            set;
        }
        /// <summary>
        /// Uses the same lazy cache pattern for the field move speed up artifact flag. A flag
        /// changed mid-frame shows up on the next frame unless UpdateArtifactEnable is called
        /// first.
        /// </summary>
        public bool moveSpeedUpEnable {
            get {
                if (updateMoveSpeedUpEnable) {
                    m_moveSpeedUpEnable = SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_MOVE_SPEED_UP);
                    updateMoveSpeedUpEnable = false;
                }
                return m_moveSpeedUpEnable;
            }
        }
        bool updateMoveSpeedUpEnable {
            get;
            set;
        }
        /// <summary>
        /// Backing store for runtimePlatform.
        /// </summary>
        RuntimePlatform m_runtimePlatform;
        /// <summary>
        /// Holds the fraction of a second not yet added to playTime; Update carries the remainder
        /// from frame to frame.
        /// </summary>
        float m_playTimeCount;
        /// <summary>
        /// Cached copy of the last value assigned through timeScale.
        /// </summary>
        float m_timeScale;
        /// <summary>
        /// Buffers recorded field distance below the flush threshold in AddFieldMoveDistance so
        /// that tiny per-frame amounts are summed before reaching SaveDataManager.
        /// </summary>
        float m_fieldMoveDistance;
        /// <summary>
        /// The area last set by SetAreaId. Zero after ClearAreaId or before any area is set. On the
        /// world map it is the area used for floor passives and artifact counts.
        /// </summary>
        int m_areaId;
        /// <summary>
        /// A flag that other code can set and query; nothing in this class acts on it.
        /// </summary>
        bool m_disableSignalSe;
        /// <summary>
        /// Pending scene change target. Non-empty means ChangeScene has recorded a request that
        /// IsChangeScene has not consumed yet.
        /// </summary>
        string m_changeSceneName;
        /// <summary>
        /// One-shot map jump destination key, cleared once GetMapJumpDestinationData has used it.
        /// </summary>
        string m_destinationId;
        /// <summary>
        /// Exit type that goes with the pending or last map jump; exposed through mapJumpExitType.
        /// </summary>
        ExcelDefine.MapJumpExitType m_mapJumpExitType;
        /// <summary>
        /// The SceneChangeManager scene passed along with the pending scene name when IsChangeScene
        /// runs.
        /// </summary>
        SceneChangeManager.Scene m_nextScene;
        /// <summary>
        /// Created in Awake and never replaced.
        /// </summary>
        ScreenColorController m_screenColorController;
        /// <summary>
        /// Assigned as the last step of a successful SetActiveFloorData, so it stays null while
        /// that method configures the camera and fog.
        /// </summary>
        MstFloorData.Param m_activeFloorData;
        MstGroundData.Param m_activeGroundData;
        /// <summary>
        /// Cached result for weaponSpecialEffectEnable, valid until the next UpdateArtifactEnable.
        /// </summary>
        bool m_weaponSpecialEffectEnable;
        bool m_guardSpecialEffectEnable;
        bool m_moveSpeedUpEnable;

        /// <summary>
        /// Sets up local state before the singleton base runs.
        /// </summary>
        protected override void Awake() {
            // Records the actual platform so that later code can read or override it through
            // runtimePlatform.
            runtimePlatform = Application.platform;
            // Going through the property also forces Unity's Time.timeScale to 1, so a value left
            // from a previous session or scene does not carry over.
            timeScale = 1.0f;
            // The controller is attached to this GameObject, so it lives and is destroyed with the
            // manager.
            m_screenColorController = gameObject.AddComponent<ScreenColorController>();
            // base.Awake runs after the fields above are set up.
            base.Awake();
        }

        /// <summary>
        /// Runs every frame and updates the frame times, play time, render time zone and artifact
        /// cache staleness, in that order.
        /// </summary>
        void Update() {
            // deltaTime must be captured before it is used for the play time below and by
            // ForwardGameTime and SubMachineryScanTime later in the frame.
            deltaTime = Time.deltaTime;
            unscaledDeltaTime = Time.unscaledDeltaTime;
            // Play time follows scaled time, so it stops while timeScale is zero.
            m_playTimeCount += deltaTime;
            // At most one whole second is credited per frame, and only when the accumulator is
            // strictly above 1.0. For example, 0.6 + 0.6 = 1.2 adds 1 and leaves 0.2. A 2.5 s
            // frame adds 1 and carries 1.5 to the next frame.
            long add = (m_playTimeCount > 1.0f) ? 1 : 0;
            // Subtracts exactly the credited second, so the fractional remainder is kept rather
            // than dropped.
            m_playTimeCount = (add <= 0) ? m_playTimeCount : (m_playTimeCount - 1.0f);
            // Adds 0 or 1 to the long counter in SaveDataManager.
            playTime += add;
            // Pushes the current time zone to RenderManager every frame, so rendering follows
            // changes to gameTime without waiting for an explicit SetWTimeZone.
            RenderManager.UpdateTimeZone(instance.GetWTimeZone(), -1.0f);
            // Marks the three cached artifact flags stale so that their next read this frame or
            // later re-queries GenerateSystemManager.
            UpdateArtifactEnable();
        }

        /// <summary>
        /// Runs after every Update, so the listener uses the camera position after this frame's
        /// movement.
        /// </summary>
        void LateUpdate() {
            Camera camera = Camera.main;
            // Camera.main is null when no camera is tagged MainCamera; the listener then keeps its
            // previous position.
            if (camera != null) {
                SingletonMonoBehaviour<SoundManager>.instance.SetListenerPosition(camera.transform.position);
            }
        }

        /// <summary>
        /// Only records the request; the scene changes when IsChangeScene is polled. The name goes
        /// through GetSceneName, so a bare "ma_" name gets a day, night or any-time suffix from the
        /// current clock. The target scene is always Main here.
        /// </summary>
        public void ChangeScene(string changeSceneName, string destinationId, ExcelDefine.MapJumpExitType mapJumpExitType = ExcelDefine.MapJumpExitType.None) {
            // The suffix is chosen now, so the time zone at request time decides which variant
            // loads even if the clock moves before IsChangeScene runs.
            m_changeSceneName = GetSceneName(changeSceneName);
            m_destinationId = destinationId;
            m_mapJumpExitType = mapJumpExitType;
            m_nextScene = SceneChangeManager.Scene.Main;
        }

        /// <summary>
        /// Use this overload for a change that is not a map jump; it clears the destination and
        /// exit type.
        /// </summary>
        public void ChangeScene(string changeSceneName, SceneChangeManager.Scene scene) {
            m_changeSceneName = GetSceneName(changeSceneName);
            // Because the destination is empty, GetMapJumpDestinationData returns null after this
            // kind of change.
            m_destinationId = string.Empty;
            m_mapJumpExitType = ExcelDefine.MapJumpExitType.None;
            m_nextScene = scene;
        }

        /// <summary>
        /// Consumes the pending request: returns false when nothing is pending. Otherwise it pushes
        /// a map jump state, starts a black fade scene change, and clears the name so the next call
        /// returns false until ChangeScene is called again.
        /// </summary>
        public bool IsChangeScene() {
            if (m_changeSceneName.IsNullOrEmpty()) {
                return false;
            }
            // The MainSceneStateMapJump state is added before the scene change is requested.
            SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateMapJump());

            // Passes the stored scene name and scene type with a black fade; the final true
            // argument is handed to SceneChangeManager unchanged.
            SingletonMonoBehaviour<SceneChangeManager>.instance.ChangeScene(
                m_changeSceneName,
                m_nextScene,
                SceneChangeManager.FadeType.Black,
                true
            );
            // Clearing the name is what stops this polled method from starting the same change
            // again on every call.
            m_changeSceneName = string.Empty;
            return true;
        }

        /// <summary>
        /// Reads the destination once: the first call after a map jump returns the placement
        /// collision row, or whatever GetPlacementCollisionData gives for that key, and later calls
        /// return null.
        /// </summary>
        public MstPlacementCollisionData.Param GetMapJumpDestinationData() {
            if (m_destinationId.IsNullOrEmpty() ) {
                return null;
            }
            MstPlacementCollisionData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(m_destinationId, true);
            // Cleared after the lookup, whether or not a row was found.
            m_destinationId = string.Empty;
            return param;
        }

        /// <summary>
        /// Advances the saved in-game clock by this frame's scaled deltaTime. It does nothing while
        /// event value 2000 is positive. It does not wrap gameTime; GetWTimeZone falls back to Noon
        /// once gameTime passes the sum of all zone durations.
        /// </summary>
        public void ForwardGameTime() {
            // Checked first so that the clock stays frozen while the event value is set.
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2000) > 0) {
                return;
            }
            // Reads, adds and writes back through SaveDataManager, so the saved value is always
            // the current clock.
            float gameTime = SingletonMonoBehaviour<SaveDataManager>.instance.gameTime;
            gameTime += deltaTime;
            SingletonMonoBehaviour<SaveDataManager>.instance.gameTime = gameTime;
        }

        /// <summary>
        /// Divides gameTime by 240 and clamps the result to 0..1. For example, gameTime 60 gives
        /// 0.25 and 300 gives 1.
        /// </summary>
        public float GetGameTimeNormal() {
            return Mathf.Clamp(SingletonMonoBehaviour<SaveDataManager>.instance.gameTime / 240.0f, 0.0f, 1.0f);
        }

        /// <summary>
        /// Moves the clock to the first second of the given zone, which is the sum of the durations
        /// of all earlier zones. With hypothetical durations 100, 20, 20, zone index 2 sets
        /// gameTime to 120. A zone whose index is not below the array length changes nothing.
        /// </summary>
        public void SetWTimeZone(WTimeZone timeZone) {
            float timeTotal = 0.0f;
            // Relies on WTimeZone values matching indices into Common.GAMETIME_SECOND.
            for (int loop = 0 ; loop < Common.GAMETIME_SECOND.Length ; loop++) {
                if (timeZone == (WTimeZone)loop) {
                    SingletonMonoBehaviour<SaveDataManager>.instance.gameTime = timeTotal;
                    RenderManager.UpdateTimeZone(timeZone);
                    break;
                }
                // The running total is added after the comparison, so it holds the start of the
                // current index when the match happens.
                timeTotal += Common.GAMETIME_SECOND[loop];
            }
        }

        /// <summary>
        /// Finds the zone whose cumulative end first exceeds gameTime. With hypothetical durations
        /// 100 and 20, gameTime 110 passes 100 but is below 120, so it returns index 1. If gameTime
        /// is at or beyond the sum of all durations, the initial Noon is returned.
        /// </summary>
        public WTimeZone GetWTimeZone() {
            // The scene named "mw_0002_01" reports Night no matter what the clock says. This also
            // makes GetFTimeZone, shop lineups and scene suffixes treat that scene as night.
            if (SceneChangeManager.currentSceneName == "mw_0002_01") {
                return WTimeZone.Night;
            }
            WTimeZone timeZone = WTimeZone.Noon;
            float gameTime = SingletonMonoBehaviour<SaveDataManager>.instance.gameTime;
            float timeTotal = 0.0f;
            // The end of each zone is added before the comparison, so gameTime equal to a zone's
            // end belongs to the next zone.
            for (int loop = 0 ; loop < Common.GAMETIME_SECOND.Length ; loop++) {
                timeTotal += Common.GAMETIME_SECOND[loop];
                if (gameTime < timeTotal) {
                    timeZone = (WTimeZone)loop;
                    break;
                }
            }
            // Noon is returned for the fallback case as well as for a real match on index 0, if
            // Noon is that index.
            return timeZone;
        }

        /// <summary>
        /// Converts gameTime into a clock time by linear interpolation inside the current zone.
        /// Each zone maps to fixed hours (Noon 8:00 to 16:00, Night 20:00 to 4:00, and so on), and
        /// the fraction of the zone's seconds already elapsed is applied to that span of hours.
        /// </summary>
        public TimeSpan GetWTimeSpan() {
            TimeSpan startTime = new TimeSpan(0, 0, 0);
            TimeSpan endTime = new TimeSpan(0, 0, 0);
            WTimeZone timeZone = GetWTimeZone();
            // Any zone not listed keeps the zero start and end.
            switch (timeZone) {
                case WTimeZone.Noon              : startTime = new TimeSpan( 8, 0, 0); endTime = new TimeSpan(16, 0, 0); break;
                case WTimeZone.Evening_Noon      : startTime = new TimeSpan(16, 0, 0); endTime = new TimeSpan(18, 0, 0); break;
                case WTimeZone.Evening_Night     : startTime = new TimeSpan(18, 0, 0); endTime = new TimeSpan(20, 0, 0); break;
                // Night crosses midnight, so its end (4:00) is below its start and is pushed to
                // the next day by the check below.
                case WTimeZone.Night             : startTime = new TimeSpan(20, 0, 0); endTime = new TimeSpan( 4, 0, 0); break;
                case WTimeZone.Early_Morning_Night:  startTime = new TimeSpan( 4, 0, 0); endTime = new TimeSpan( 6, 0, 0); break;
                case WTimeZone.Early_Morning_Noon:   startTime = new TimeSpan( 6, 0, 0); endTime = new TimeSpan( 8, 0, 0); break;
            }
            // Adding a day turns Night's span into 20:00 to 28:00, an eight-hour span, so the
            // interpolation moves forward across midnight.
            if (endTime < startTime) {
                endTime += TimeSpan.FromDays(1);
            }
            float timeStart = 0.0f;
            float timeEnd = 0.0f;
            // Gets the second-based start and end of the same zone that the hour mapping used.
            GetWSecondSpan(timeZone, ref timeStart, ref timeEnd);

            float gameTime = SingletonMonoBehaviour<SaveDataManager>.instance.gameTime;
            // Fraction of the zone elapsed. For example, with hypothetical zone bounds 100 to 120
            // and gameTime 110, the ratio is 0.5.
            float ratio = (gameTime - timeStart) / (timeEnd - timeStart);
            // Interpolates in ticks. Halfway through Night gives 20:00 + 4 h = 24:00.
            TimeSpan time = startTime + new TimeSpan((long)((endTime - startTime).Ticks * (double)ratio));
            // Drops whole days so that the result stays a time of day. The 24:00 of the example
            // becomes 00:00, and 26:00 becomes 02:00.
            if (time.Days > 0) {
                time -= TimeSpan.FromDays(time.Days);
            }
            return time;
        }

        /// <summary>
        /// Writes the zone's start and end in game seconds through the ref parameters. With
        /// hypothetical durations 100, 20, 20, zone index 1 gives start 100 and end 120. If the
        /// zone index is not in the array, both come back as the sum of all durations.
        /// </summary>
        public void GetWSecondSpan(WTimeZone timeZone, ref float start, ref float end) {
            start = 0.0f;
            end = 0.0f;
            // Both outputs are reset first, so the values the caller passes in do not matter.
            for (int loop = 0; loop < Common.GAMETIME_SECOND.Length; loop++) {
                end += Common.GAMETIME_SECOND[loop];
                if (timeZone == (WTimeZone)loop) {
                    break;
                }
                // start lags one step behind end because it is added only after the match test; on
                // a match it still holds the sum of the earlier zones.
                start += Common.GAMETIME_SECOND[loop];
            }
        }

        /// <summary>
        /// Maps the two-state time to the start of the matching detailed zone, so Night jumps to
        /// the first second of WTimeZone.Night.
        /// </summary>
        public void SetFTimeZone(FTimeZone timeZone) {
            switch (timeZone) {
                case FTimeZone.Noon : SetWTimeZone(WTimeZone.Noon); break;
                case FTimeZone.Night: SetWTimeZone(WTimeZone.Night); break;
            }
        }

        /// <summary>
        /// Folds the six detailed zones into day or night: the Noon, Evening_Noon and
        /// Early_Morning_Noon zones count as Noon, and the other three count as Night.
        /// </summary>
        public FTimeZone GetFTimeZone() {
            FTimeZone timeZone = FTimeZone.Noon;
            WTimeZone wTimeZone = GetWTimeZone();
            // A zone not listed keeps the initial Noon.
            switch (wTimeZone) {
                case WTimeZone.Noon:
                case WTimeZone.Evening_Noon:
                case WTimeZone.Early_Morning_Noon:
                    timeZone = FTimeZone.Noon;
                    break;
                case WTimeZone.Evening_Night:
                case WTimeZone.Night:
                case WTimeZone.Early_Morning_Night:
                    timeZone = FTimeZone.Night;
                    break;
            }
            return timeZone;
        }

        /// <summary>
        /// Strips the time-variant markers "_D", "_N" and "_A" from names that contain "ma_", so
        /// every day, night and any-time variant shares one placement name. For example,
        /// "ma_0403_01_N" becomes "ma_0403_01". String.Replace removes every occurrence anywhere in
        /// the name, not only a trailing suffix.
        /// </summary>
        public static string GetPlacementSceneName(string sceneName) {
            // Names without "ma_" are returned unchanged.
            if (sceneName.Contains("ma_") == false) {
                return sceneName;
            }
            // Static, so placement names can be derived without a GameManager instance.
            sceneName = sceneName.Replace("_D", string.Empty);
            sceneName = sceneName.Replace("_N", string.Empty);
            sceneName = sceneName.Replace("_A", string.Empty);
            return sceneName;
        }

        /// <summary>
        /// Adds the time-variant suffix to a bare "ma_" scene name, the reverse of
        /// GetPlacementSceneName. Null or empty names, names without "ma_", and names that already
        /// contain a marker come back unchanged.
        /// </summary>
        public string GetSceneName(string sceneName) {
            // Null and empty names are returned as given rather than treated as errors.
            if (sceneName.IsNullOrEmpty()) {
                return sceneName;
            }
            if (sceneName.Contains("ma_") == false) {
                return sceneName;
            }
            // The check looks for a marker anywhere in the name, so a name that already holds
            // "_D", "_N" or "_A" is left as it is.
            if (sceneName.Contains("_D") ||
                sceneName.Contains("_N") ||
                sceneName.Contains("_A")) {
                return sceneName;
            }
            // Defaults to None, so a scene without floor rows gets the day or night suffix.
            ExcelDefine.SceneType sceneType = ExcelDefine.SceneType.None;
            // Only the first floor row's scene type is used, even when the scene has several rows
            // for different progress ranges.
            List<MstFloorData.Param> dataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetFloorDataList(sceneName);
            if (dataList.IsNullOrEmpty() == false) {
                sceneType = (ExcelDefine.SceneType)dataList[0].m_sceneType;
            }
            // None picks "_D" or "_N" from the current time zone (for example, "ma_0101_01" at
            // night becomes "ma_0101_01_N"). AnyTime always appends "_A". WorldMap leaves the name
            // unchanged.
            switch (sceneType) {
                case ExcelDefine.SceneType.None:
                    switch (GetFTimeZone()) {
                        case FTimeZone.Noon : sceneName += "_D"; break;
                        case FTimeZone.Night: sceneName += "_N"; break;
                    }
                    break;
                case ExcelDefine.SceneType.AnyTime: sceneName += "_A"; break;
                case ExcelDefine.SceneType.WorldMap: break;
            }
            return sceneName;
        }

        /// <summary>
        /// Camp needs a controlled party character that is not falling; with no controlled
        /// character, camp is unavailable.
        /// </summary>
        public bool IsEnableCamp() {
            FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
            if (character == null || character.isFalling) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Party options in camp are blocked while event value 2009 is positive.
        /// </summary>
        public bool IsEnableCampParty() {
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2009) > 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The camp memory feature counts as released only once event value 2012 is positive.
        /// </summary>
        public bool IsReleaseCampMemory() {
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2012) <= 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Camp memory requires event value 2011 to be zero or less and GenerateSystemManager to
        /// allow floor passives for the current context (ex dungeon, colosseum, moon area).
        /// GetFloorPassiveIdList returns an empty list whenever this fails.
        /// </summary>
        public bool IsEnableCampMemory() {
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2011) > 0) {
                return false;
            }
            // The moon check passed here comes from the scene name and scenario progress; see
            // IsMoonAreaId.
            if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableFloorPassive(
                    ExDungeonDataManager.IsExDungeon(), 
                    ColosseumDataManager.IsColosseum(), 
                    IsMoonAreaId()) == false) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unconditionally true in this class.
        /// </summary>
        public bool IsEnableCampRecord() {
            return true;
        }

        public bool IsEnableCampConfig() {
            return true;
        }

        /// <summary>
        /// Strengthening in shops becomes available once event value 2020 is positive.
        /// </summary>
        public bool IsEnableShopStrengthening() {
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2020) <= 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Special effect shopping becomes available once event value 1950 is positive.
        /// </summary>
        public bool IsEnableShopSpecialEffect() {
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(1950) <= 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Filters a shop's master rows into the items shown right now. It returns null when the
        /// shop has no data and otherwise a list that may be empty. A row is kept only if it
        /// passes, in order: item category, time-of-day restriction, scenario progress, every
        /// enable flag, no disable flag, and the limited-stock check.
        /// </summary>
        public List<MstShopData.Param> GetShopLineup(string shopId, ItemCategory itemCategory) {
            List<MstShopData.Param> lineup = new List<MstShopData.Param>();
            List<MstShopData.Param> list = SingletonMonoBehaviour<MasterDataManager>.instance.GetShopData(shopId);
            // Null from the master data is passed on as null, unlike the empty list returned when
            // nothing passes the filters.
            if (list == null) {
                return null;
            }
            for (int loop = 0 ; loop < list.Count ; loop++) {
                // Rows whose item category differs from the requested one are skipped before any
                // flag checks.
                if (ItemCommon.GetCategory(list[loop].m_itemId) != itemCategory) {
                    continue;
                }
                // Only Day and Night restrictions are checked; other time zone values in the row
                // accept any time of day.
                switch ((ExcelDefine.TimeZone)list[loop].m_timeZone) {
                    case ExcelDefine.TimeZone.Day  : if (GetFTimeZone() != FTimeZone.Noon ) { continue; } break;
                    case ExcelDefine.TimeZone.Night: if (GetFTimeZone() != FTimeZone.Night) { continue; } break;
                }

                // A row unlocks once the save's scenarioProgress reaches m_progress. For example,
                // m_progress 5000 with progress 4999 hides the item.
                if (list[loop].m_progress > SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress) {
                    continue;
                }

                // Every listed enable flag must pass. A sub-event flag passes only when cleared,
                // an artifact flag only when its artifact flag is enabled, and any other flag only
                // when its event value is positive. The loop stops at the first flag that fails.
                if (list[loop].m_enableFlag.IsNullOrEmpty() == false) {
                    bool isEnable = true;
                    // The flag string is split by Common.DelimiterToArray, so several flags can be
                    // given in one field.
                    string[] flagList = Common.DelimiterToArray(list[loop].m_enableFlag);
                    for (int index = 0 ; index < flagList.Length ; index++) {
                        if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventFlag(flagList[index])) {
                            isEnable = (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear(flagList[index]) == true) ? true : false;
                        } else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsArtifact(flagList[index])) {
                            isEnable = (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(flagList[index]) == true) ? true : false;
                        } else if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(flagList[index]) <= 0) {
                            isEnable = false;
                        }
                        if (!isEnable) {
                            break;
                        }
                    }
                    if (isEnable == false) {
                        continue;
                    }
                }
                // Any one listed disable flag hides the row: a sub-event that is cleared or still
                // running, an enabled artifact flag, or a positive event value.
                if (list[loop].m_disableFlag.IsNullOrEmpty() == false) {
                    bool isEnable = true;
                    string[] flagList = Common.DelimiterToArray(list[loop].m_disableFlag);
                    for (int index = 0 ; index < flagList.Length ; index++) {
                        if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventFlag(flagList[index])) {
                            if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear(flagList[index])) {
                                isEnable = false;
                            } else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventRunning(flagList[index])) {
                                isEnable = false;
                            }
                        } else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsArtifact(flagList[index])) {
                            // An artifact flag can set isEnable back to true, but only when no
                            // earlier flag has failed, because the loop breaks on the first false.
                            isEnable = !SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(flagList[index]) ? true : false;
                        } else if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(flagList[index]) > 0) {
                            isEnable = false;
                        }
                        if (!isEnable) {
                            break;
                        }
                    }
                    if (isEnable == false) {
                        continue;
                    }
                }
                // A limited item is hidden only when a ShopItem record exists for it and reports a
                // limit for this shop id; with no record, the item stays listed.
                if (list[loop].m_isLimited) {
                    SaveDataManager.ShopItem shopItem = SingletonMonoBehaviour<SaveDataManager>.instance.GetShopItem(list[loop].m_itemId);
                    if (shopItem != null) {
                        if (shopItem.IsLimited(shopId)) {
                            continue;
                        }
                    }
                }
                // The master row object itself is added, so the caller receives the same row
                // instances as MasterDataManager.
                lineup.Add(list[loop]);
            }
            return lineup;
        }

        /// <summary>
        /// Resting at night from the shop menu requires event value 2013 to be positive.
        /// </summary>
        public bool IsEnableShopMenuRestNight() {
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2013) <= 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both limits are checked without short-circuiting; either the time limit or the count
        /// limit being reached means game over.
        /// </summary>
        public bool IsGameOver() {
            bool isGameOver = false;
            if (SingletonMonoBehaviour<EventManager>.instance.IsTimeLimit()) {
                isGameOver = true;
            }
            // Checked even when the time limit has already matched, so IsCountLimit is always
            // called.
            if (SingletonMonoBehaviour<EventManager>.instance.IsCountLimit()) {
                isGameOver = true;
            }
            return isGameOver;
        }

        /// <summary>
        /// A limit event is active when EventManager holds a time limit or a count limit parameter.
        /// IsEnableQuickSave blocks quick saving in that case.
        /// </summary>
        public bool IsLimitEvent() {
            if (SingletonMonoBehaviour<EventManager>.instance.timeLimitParam == null &&
                SingletonMonoBehaviour<EventManager>.instance.countLimitParam == null) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Picks the area that floor passives are judged from, then lists the passive ids of
        /// enabled artifacts that reach it. It returns an empty list when camp memory is disabled,
        /// or when off the first world map with no active floor.
        /// </summary>
        public List<string> GetFloorPassiveIdList() {
            if (IsEnableCampMemory() == false) {
                return new List<string>();
            }
            // On the first world map (not world map 2) the area comes from SetAreaId rather than
            // from floor data.
            if (SceneChangeManager.isWorldMap && SceneChangeManager.isWorldMap2 == false) {
                return GetFloorPassiveIdList(m_areaId);
            }
            // World map 2 and ordinary scenes depend on floor data; without a matched floor row,
            // no passive is active.
            if (activeFloorData == null) {
                return new List<string>();
            }
            int areaId = activeFloorData.m_areaId;
            // Ex dungeons and the colosseum are treated as area 9 regardless of the floor row's
            // own area.
            if (ExDungeonDataManager.IsExDungeon() || ColosseumDataManager.IsColosseum()) {
                areaId = 9;
            }
            return GetFloorPassiveIdList(areaId);
        }
        /// <summary>
        /// Walks the save's enabled artifact list and keeps the floor passive id of each artifact
        /// that has one and whose lost point placement exists. GenerateSystemManager must allow the
        /// passive from the current area to the placement's area under the artifact's passive area
        /// rule. Several lost points whose artifacts share a passive id add that id more than once.
        /// </summary>
        List<string> GetFloorPassiveIdList(int areaId) {
            List<string> floorPassiveIdList = new List<string>();
            // The enabled artifact list comes from SaveDataManager and is not changed here.
            List<SaveDataManager.LostPoint> lostPointList = SingletonMonoBehaviour<SaveDataManager>.instance.GetEnableArtifactList();
            // An artifact whose master row is missing or has no passive id is skipped, as is a
            // lost point whose placement row is missing.
            for (int loop = 0; loop < lostPointList.Count; loop++) {
                MstArtifactData.Param artifactParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData(lostPointList[loop].m_artifactId);
                if (artifactParam == null || artifactParam.m_floorPassiveId.IsNullOrEmpty()) {
                    continue;
                }
                MstLostPointPlacementData.Param placementParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetLostPointPlacementDataFromId(lostPointList[loop].m_placementId);
                if (placementParam == null) {
                    continue;
                }
                // The current area, the area where the artifact sits, and the artifact's passive
                // range decide whether the passive reaches the player.
                if (!SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableFloorPassive(
                    areaId,
                    placementParam.m_areaId,
                    (ExcelDefine.FloorPassiveArea)artifactParam.m_floorPassiveArea)) {
                    continue;
                }
                // The id is added once for each qualifying lost point, not once per distinct id.
                floorPassiveIdList.Add(artifactParam.m_floorPassiveId);
            }
            return floorPassiveIdList;
        }
        
        /// <summary>
        /// Uses the same area selection and gates as GetFloorPassiveIdList but returns each
        /// artifact's m_floorPassiveIdForOriginal03 instead.
        /// </summary>
        public List<string> GetFloorPassiveIdListForOriginal03() {
            if (IsEnableCampMemory() == false) {
                return new List<string>();
            }
            if (SceneChangeManager.isWorldMap && SceneChangeManager.isWorldMap2 == false) {
                return GetFloorPassiveIdListForOriginal03(m_areaId);
            }
            if (activeFloorData == null) {
                return new List<string>();
            }
            int areaId = activeFloorData.m_areaId;
            if (ExDungeonDataManager.IsExDungeon() || ColosseumDataManager.IsColosseum()) {
                areaId = 9;
            }
            return GetFloorPassiveIdListForOriginal03(areaId);
        }
        /// <summary>
        /// Same filtering as the private GetFloorPassiveIdList, except that an artifact is skipped
        /// when its m_floorPassiveIdForOriginal03 is empty, and that field is what gets collected.
        /// </summary>
        List<string> GetFloorPassiveIdListForOriginal03(int areaId) {
            List<string> floorPassiveIdList = new List<string>();
            List<SaveDataManager.LostPoint> lostPointList = SingletonMonoBehaviour<SaveDataManager>.instance.GetEnableArtifactList();
            for (int loop = 0; loop < lostPointList.Count; loop++) {
                MstArtifactData.Param artifactParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData(lostPointList[loop].m_artifactId);
                if (artifactParam == null || artifactParam.m_floorPassiveIdForOriginal03.IsNullOrEmpty()) {
                    continue;
                }
                MstLostPointPlacementData.Param placementParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetLostPointPlacementDataFromId(lostPointList[loop].m_placementId);
                if (placementParam == null) {
                    continue;
                }
                if (!SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableFloorPassive(
                    areaId,
                    placementParam.m_areaId,
                    (ExcelDefine.FloorPassiveArea)artifactParam.m_floorPassiveArea)) {
                    continue;
                }
                floorPassiveIdList.Add(artifactParam.m_floorPassiveIdForOriginal03);
            }
            return floorPassiveIdList;
        }

        /// <summary>
        /// Starts at 1 and adds one for each of event values 504 and 519 that is positive, so the
        /// result is 1, 2 or 3.
        /// </summary>
        public int GetFloorPassiveListNumber() {
            int num = 1;
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(504) > 0){
                num++;
            }
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(519) > 0) {
                num++;
            }
            return num;
        }

        /// <summary>
        /// Counts the enabled lost points that hold this artifact and whose placement reaches the
        /// current area under the artifact's passive area rule. It returns 0 for an empty id, an
        /// unknown artifact, or an empty enabled list.
        /// </summary>
        public int GetArtifactBuildNum(string artifactId) {
            int count = 0;
            if (artifactId.IsNullOrEmpty()) {
                return 0;
            }
            MstArtifactData.Param artifactParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData(artifactId);
            if (artifactParam == null) {
                return 0;
            }
            List<SaveDataManager.LostPoint> lostPointList = SingletonMonoBehaviour<SaveDataManager>.instance.GetEnableArtifactList();
            if (lostPointList.IsNullOrEmpty()) {
                return 0;
            }
            // Unlike GetFloorPassiveIdList, any world map (including world map 2) uses m_areaId
            // here, and an ordinary scene without floor data also falls back to m_areaId. This
            // selection matches GetAreaId.
            int areaId = m_areaId;
            if (SceneChangeManager.isWorldMap == false) {
                if (activeFloorData != null) {
                    if (ExDungeonDataManager.IsExDungeon() || ColosseumDataManager.IsColosseum()) {
                        areaId = 9;
                    } else {
                        areaId = activeFloorData.m_areaId;
                    }
                }
            }
            // Lost points holding other artifacts are skipped by id comparison before any
            // placement lookup.
            for (int loop = 0; loop < lostPointList.Count; loop++) {
                if (lostPointList[loop].m_artifactId != artifactId) {
                    continue;
                }
                MstLostPointPlacementData.Param placementParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetLostPointPlacementDataFromId(lostPointList[loop].m_placementId);
                if (placementParam == null) {
                    continue;
                }
                if (!SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableFloorPassive(
                    areaId,
                    placementParam.m_areaId,
                    (ExcelDefine.FloorPassiveArea)artifactParam.m_floorPassiveArea)) {
                    continue;
                }
                count++;
            }
            return count;
        }

        /// <summary>
        /// Saving is allowed anywhere on a world map, and elsewhere only while standing in a save
        /// point.
        /// </summary>
        public bool IsEnableSave() {
            if (SceneChangeManager.isWorldMap) {
                return true;
            }
            if (SingletonMonoBehaviour<FieldGimmickManager>.instance.isSavePointEnter) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Quick save is refused during limit events, while a gimmick panel is being hit, and while
        /// event value 2015 is positive.
        /// </summary>
        public bool IsEnableQuickSave() {
            if (IsLimitEvent() ) {
                return false;
            }
            if (SingletonMonoBehaviour<FieldGimmickManager>.instance.isPanelHit) {
                return false;
            }
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2015) > 0) {
                return false;
            }
            return true;
        }

        public void IncrementMachineryState() {
            SingletonMonoBehaviour<SaveDataManager>.instance.IncrementMachineryState();
        }

        public void SetMachineryState(MachineryState machineryState) {
            SingletonMonoBehaviour<SaveDataManager>.instance.SetMachineryState(machineryState);
        }

        /// <summary>
        /// Decides whether a character counts as in machinery from the saved machineryState.
        /// Default uses the saved per-character choice (isMachinerySave), or the live isMachinery
        /// when ignoreSaveMachineryState is true. Deplaning forces false. Boarding is true for any
        /// character that owns machinery. A null parameter or an unlisted state gives false.
        /// </summary>
        public bool GetMachineryState(PlayerParameter parameter, bool ignoreSaveMachineryState = false) {
            if (parameter == null) {
                return false;
            }
            bool isMachinery = false;
            switch (SingletonMonoBehaviour<SaveDataManager>.instance.machineryState) {
                // The ignore flag swaps which per-character value is read; it does not bypass the
                // Deplaning or Boarding states.
                case MachineryState.Default  : isMachinery = !ignoreSaveMachineryState ? parameter.isMachinerySave : parameter.isMachinery;break;
                case MachineryState.Deplaning: isMachinery = false; break;
                case MachineryState.Boarding : isMachinery = parameter.isHaveMachinery; break;
            }
            return isMachinery;
        }

        /// <summary>
        /// True when at least one party member owns machinery; members outside the party are
        /// ignored. An empty player list gives false.
        /// </summary>
        public bool IsEnableMachinery() {
            bool isEnable = false;
            List<PlayerParameter> list = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            for (int loop = 0 ; loop < list.Count ; loop++) {
                PlayerParameter parameter = list[loop];
                if (parameter.isPartyIn == false) {
                    continue;
                }
                if (parameter.isHaveMachinery == false) {
                    continue;
                }
                isEnable = true;
            }
            return isEnable;
        }

        /// <summary>
        /// Switching into or out of machinery needs a party member with machinery, event value 2008
        /// not positive, no machinery condition from a field gimmick, and no machinery condition on
        /// the active floor.
        /// </summary>
        public bool IsEnableMachinerySwitch() {
            if (IsEnableMachinery() == false) {
                return false;
            }
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2008) > 0) {
                return false;
            }
            // A gimmick-imposed condition of any kind, not only CharacterOnly, blocks switching.
            ExcelDefine.MachineryCondition condition = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetMachineryCondition();
            if (condition != ExcelDefine.MachineryCondition.None) {
                return false;
            }
            // In the colosseum the floor's machinery condition is ignored; elsewhere any non-zero
            // value blocks switching. With no active floor, switching is allowed.
            if (ColosseumDataManager.IsColosseum()) {
            } else if (m_activeFloorData != null) {
                if (m_activeFloorData.m_machineryCondition != 0) {
                    return false;
                }
            }
            // Reaching here means every check passed.
            return true;
        }

        public bool IsEnableMachineryBoost() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.machineryBoostEnable;
        }

        public void SetEnableMachineryBoost(bool enable) {
            SingletonMonoBehaviour<SaveDataManager>.instance.machineryBoostEnable = enable;
        }

        /// <summary>
        /// Scanning can start only when no scan is running (including an unlimited scan), at least
        /// one field enemy exists, and the saved scan flag is on.
        /// </summary>
        public bool IsEnableMachineryScan() {
            if (IsMachineryScan()) {
                return false;
            }
            if (SingletonMonoBehaviour<FieldEnemyManager>.instance.characterCount <= 0) {
                return false;
            }
            return SingletonMonoBehaviour<SaveDataManager>.instance.machineryScanEnable;
        }

        public void SetEnableMachineryScan(bool enable) {
            SingletonMonoBehaviour<SaveDataManager>.instance.machineryScanEnable = enable;
        }

        /// <summary>
        /// The machinery menu needs a party member with machinery. It is blocked by a CharacterOnly
        /// gimmick condition or by a floor machinery condition equal to 1.
        /// </summary>
        public bool IsEnableMachineryMenu() {
            if (IsEnableMachinery() == false) {
                return false;
            }
            ExcelDefine.MachineryCondition condition = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetMachineryCondition();
            if (condition == ExcelDefine.MachineryCondition.CharacterOnly) {
                return false;
            }
            if (m_activeFloorData != null) {
                // Only the value 1 blocks the menu, while IsEnableMachinerySwitch blocks on any
                // non-zero floor value.
                if (m_activeFloorData.m_machineryCondition == 1) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Boost in the menu also needs event value 2014 to be positive.
        /// </summary>
        public bool IsEnableMachineryMenuBoost() {
            if (IsEnableMachineryMenu() == false) {
                return false;
            }
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2014) <= 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scan in the menu also needs the field scan artifact flag.
        /// </summary>
        public bool IsEnableMachineryMenuScan() {
            if (IsEnableMachineryMenu() == false) {
                return false;
            }
            if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_SCAN_ENABLE) == false) {
                return false;
            }
            return true;
        }

        public void SetMachineryEnergy(int energy) {
            SingletonMonoBehaviour<SaveDataManager>.instance.machineryEnergy = energy;
        }

        public int GetMachineryEnergy() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.machineryEnergy;
        }

        /// <summary>
        /// Refills energy to the saved maximum by copying machineryEnergyMax into machineryEnergy.
        /// </summary>
        public void RecoveryMachineryEnergy() {
            SetMachineryEnergy(GetMachineryEnergyMax());
        }

        public int GetMachineryEnergyMax() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.machineryEnergyMax;
        }

        public void SetMachineryEnergyMax(int energy) {
            SingletonMonoBehaviour<SaveDataManager>.instance.machineryEnergyMax = energy;
        }

        public float GetMachineryBoostTime() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.machineryBoostTime;
        }

        public void SetMachineryBoostTime(float time) {
            SingletonMonoBehaviour<SaveDataManager>.instance.machineryBoostTime = time;
        }

        /// <summary>
        /// Colours each field enemy for the scan display by comparing its level with the party's
        /// average level. Red means the enemy is at least scanRedLevel above the average. Blue
        /// means it is at least scanBlueLevel below and not marked m_noScanAnnihilate. Anything
        /// else is Yellow. It then starts building the result icons.
        /// </summary>
        public void SetMachineryScanResult() {
            int average = SingletonMonoBehaviour<FieldPartyManager>.instance.GetAverageLevel();
            MstGlobalFieldData.Param globalField = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();
            List<FieldCharacter> list = SingletonMonoBehaviour<FieldEnemyManager>.instance.characterList;
            for (int loop = 0 ; loop < list.Count ; loop++) {
                EnemyParameter parameter = list[loop].GetParameter<EnemyParameter>();
                if (parameter == null) {
                    continue;
                }
                // Yellow is the default, so equal levels or gaps smaller than the thresholds stay
                // Yellow.
                ExcelDefine.MachineryScanLevel level = ExcelDefine.MachineryScanLevel.Yellow;
                // For example, with average 20 and scanRedLevel 5, an enemy at level 26 is 6 above
                // and turns Red, while level 22 stays Yellow.
                if (average < parameter.level) {
                    if (parameter.level - average >= globalField.m_scanRedLevel) {
                        level = ExcelDefine.MachineryScanLevel.Red;
                    }
                } else if (average > parameter.level) {
                    if (average - parameter.level >= globalField.m_scanBlueLevel && !parameter.enemySetData.m_noScanAnnihilate) {
                        level = ExcelDefine.MachineryScanLevel.Blue;
                    }
                }
                parameter.machineryScanLevel = level;
            }
            // The icon window coroutine runs on this component, so Unity stops it if this
            // GameManager is disabled or destroyed.
            StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateScanResultIconWindow(list));
        }

        /// <summary>
        /// Sets every enemy's scan level back to None and removes the icon window;
        /// SubMachineryScanTime calls it when a timed scan runs out.
        /// </summary>
        public void ResetMachineryScanResult() {
            List<FieldCharacter> list = SingletonMonoBehaviour<FieldEnemyManager>.instance.characterList;
            for (int loop = 0 ; loop < list.Count ; loop++) {
                EnemyParameter parameter = list[loop].GetParameter<EnemyParameter>();
                if (parameter == null) {
                    continue;
                }
                parameter.machineryScanLevel = ExcelDefine.MachineryScanLevel.None;
            }
            SingletonMonoBehaviour<UiManager>.instance.DeleteScanResultIconWindow();
        }

        /// <summary>
        /// Boost counts as active while the saved boost time is positive; Notify clears it on
        /// EventStart.
        /// </summary>
        public bool IsMachineryBoost() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.machineryBoostTime > 0.0f ? true : false;
        }

        public float GetMachineryScanTime() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.machineryScanTime;
        }

        public void SetMachineryScanTime(float time) {
            SingletonMonoBehaviour<SaveDataManager>.instance.machineryScanTime = time;
        }

        /// <summary>
        /// Counts a timed scan down by scaled deltaTime and clears the scan display on the frame it
        /// reaches zero. It does nothing when no scan is running or the scan is unlimited.
        /// </summary>
        public void SubMachineryScanTime() {
            if (IsMachineryScan() == false) {
                return;
            }
            if (IsMachineryScanLimitless()) {
                return;
            }
            // Clamped at 0 so the timer never goes negative and cannot accidentally land on the -1
            // value that means unlimited.
            SingletonMonoBehaviour<SaveDataManager>.instance.machineryScanTime = Mathf.Max(0.0f, SingletonMonoBehaviour<SaveDataManager>.instance.machineryScanTime - deltaTime);
            // The early return at the top means this reset runs only on the frame of the
            // transition. For example, 0.01 s left and a 0.016 s frame give 0 and trigger the
            // reset once.
            if (IsMachineryScan() == false) {
                ResetMachineryScanResult();
            }
        }

        /// <summary>
        /// A scan runs while the time is positive or exactly -1; zero and other negative values
        /// mean no scan.
        /// </summary>
        public bool IsMachineryScan() {
            if (IsMachineryScanLimitless()) {
                return true;
            }
            return (SingletonMonoBehaviour<SaveDataManager>.instance.machineryScanTime > 0.0f) ? true : false;
        }

        /// <summary>
        /// The exact value -1 marks a scan without a time limit, which SubMachineryScanTime never
        /// counts down.
        /// </summary>
        public bool IsMachineryScanLimitless() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.machineryScanTime == -1.0f ? true : false;
        }

        /// <summary>
        /// Ignores repeated calls with the current area, so the announce window opens and the save
        /// records entry only when the area actually changes.
        /// </summary>
        public void SetAreaId(int areaId) {
            if (m_areaId == areaId) {
                return;
            }
            m_areaId = areaId;
            SingletonMonoBehaviour<UiManager>.instance.uiAnnounceWindow.Open(true);
            SingletonMonoBehaviour<SaveDataManager>.instance.SetAreaIn(areaId);
        }

        /// <summary>
        /// Returns the area used for area-based logic. On any world map, or with no active floor,
        /// it is the value from SetAreaId. In an ex dungeon or the colosseum it is 9. Otherwise it
        /// is the active floor's area.
        /// </summary>
        public int GetAreaId() {
            int areaId = m_areaId;
            if (SceneChangeManager.isWorldMap == false) {
                if (activeFloorData != null) {
                    if (ExDungeonDataManager.IsExDungeon() || ColosseumDataManager.IsColosseum()) {
                        areaId = 9;
                    } else {
                        areaId = activeFloorData.m_areaId;
                    }
                }
            }
            return areaId;
        }

        /// <summary>
        /// True in two moon cases: scene "ma_0403_01" once scenario progress reaches 430265, or
        /// scene "ma_0404_01" while event value 2047 is positive.
        /// </summary>
        public bool IsMoonAreaId() {
            // Uses the placement name so that the day, night and any-time variants of the same
            // scene all match.
            string sceneName = GetPlacementSceneName(SceneChangeManager.currentSceneName);
            if (sceneName == "ma_0403_01" && SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress >= 430265) {
                return true;
            }
            if (sceneName == "ma_0404_01" && SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2047) > 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resetting to 0 means the next SetAreaId with any non-zero area counts as a change and
        /// opens the announce window again.
        /// </summary>
        public void ClearAreaId() {
            m_areaId = 0;
        }

        //シーンのMSTがあるかチェック
        public void SetActiveFloorData(string sceneName) {
            // Both cached rows are cleared first, so if no row matches, activeFloorData and
            // activeGroundData stay null and nothing else is changed. When a row matches, this
            // applies its machinery condition, camera overrides, ground data, camera shake and
            // fog, and then stores the row.
            m_activeFloorData = null;
            m_activeGroundData = null;
            List<MstFloorData.Param> list = SingletonMonoBehaviour<MasterDataManager>.instance.GetFloorDataList(sceneName);
            if (list == null || list.Count <= 0) {
                return;
            }
            // Rows are tried in master order and the first row whose progress window and enable
            // flag both pass wins, so row order in the data decides ties.
            int progress = SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress;
            MstFloorData.Param param = null;
            for (int loop = 0; loop < list.Count; loop++) {
                MstFloorData.Param m = list[loop];
                int min = m.m_minProgress;
                int max = m.m_maxProgress;
                // Progress window rules: with both min and max positive, progress must lie in
                // [min, max] inclusive; with only min positive, progress must be at least min;
                // with neither positive, any progress passes. For example, min 100 and max 0 with
                // progress 50 skips the row.
                if (min > 0) {
                    if (max > 0) {
                        if (progress < min || progress > max) {
                            continue;
                        }
                    } else {
                        if (progress < min) {
                            continue;
                        }
                    }
                }
                // Handles a max-only window: with min 0 and max 300, progress 301 skips the row
                // and any progress up to 300 passes.
                if (max > 0 && min <= 0) {
                    if (progress > max) {
                        continue;
                    }
                }
                // A row with an enable flag also needs that event value to be at least 1.
                if (!m.m_enableFlag.IsNullOrEmpty()) {
                    int value = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(m.m_enableFlag);
                    if (value < 1) {
                        continue;
                    }
                }
                param = m;
                break;
            }
            if (param == null) {
                return;
            }
            // In the colosseum the floor's machinery condition does not force the machinery state;
            // elsewhere CharacterOnly forces Deplaning and MachineryOnly forces Boarding, and
            // other values leave the state alone.
            if (ColosseumDataManager.IsColosseum()) {
            } else {
                switch ((ExcelDefine.MachineryCondition)param.m_machineryCondition) {
                    case ExcelDefine.MachineryCondition.CharacterOnly: SetMachineryState(MachineryState.Deplaning); break;
                    case ExcelDefine.MachineryCondition.MachineryOnly: SetMachineryState(MachineryState.Boarding); break;
                }
            }
            // The camera is reset first, so overrides from a previous floor do not leak into this
            // one; fields left at their "keep" value fall back to the reset defaults.
            SingletonMonoBehaviour<MainCameraManager>.instance.ResetParameter();
            Vector3 offset = SingletonMonoBehaviour<MainCameraManager>.instance.traceOffset;
            // A zero offset component keeps the camera's default for that axis, so a row can
            // override only the axes it needs.
            offset.x = (param.m_cameraOffsetX == 0.0f) ? offset.x : param.m_cameraOffsetX;
            offset.y = (param.m_cameraOffsetY == 0.0f) ? offset.y : param.m_cameraOffsetY;
            offset.z = (param.m_cameraOffsetZ == 0.0f) ? offset.z : param.m_cameraOffsetZ;
            SingletonMonoBehaviour<MainCameraManager>.instance.traceOffset = offset;
            Vector3 angle = SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle;
            // 9999 is the "keep current angle" value for each axis; any other value, including 0,
            // replaces it.
            angle.x = (param.m_cameraAngleX == 9999.0f) ? angle.x : param.m_cameraAngleX;
            angle.y = (param.m_cameraAngleY == 9999.0f) ? angle.y : param.m_cameraAngleY;
            angle.z = (param.m_cameraAngleZ == 9999.0f) ? angle.z : param.m_cameraAngleZ;
            SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle = angle;
            // Distance, field of view and far clip plane are applied only when positive; zero or
            // negative keeps the reset values.
            if (param.m_cameraDistance > 0.0f) {
                SingletonMonoBehaviour<MainCameraManager>.instance.SetTraceDistance(param.m_cameraDistance);
            }
            if (param.m_fieldOfView > 0.0f) {
                SingletonMonoBehaviour<MainCameraManager>.instance.SetFieldOfView(param.m_fieldOfView);
            }
            if (param.m_farClipPlane > 0.0f) {
                SingletonMonoBehaviour<MainCameraManager>.instance.SetFarClipPlane(param.m_farClipPlane);
            }
            // Ground data is set before m_activeFloorData, so code reached from these calls still
            // sees a null activeFloorData.
            m_activeGroundData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGroundData(param.m_groundId);
            if (param.m_autoShakeTime > 0.0f && param.m_autoShakeAmplitude > 0.0f) {
                SingletonMonoBehaviour<MainCameraManager>.instance.SetAutoShake(param.m_autoShakeTime, param.m_autoShakeAmplitude);
            }
            if (!param.m_fogParameterName.IsNullOrEmpty()) {
                // The fog blend runs as a coroutine on this component and finishes over later
                // frames, after this method has returned.
                StartCoroutine(RenderUtility.BlendFogSubParameterCoroutine(0, param.m_fogParameterName, 1f));
            }
            // Assigned last, which publishes the row only after all of its settings have been
            // applied.
            m_activeFloorData = param;
        }

        /// <summary>
        /// The ship is usable only on the first world map (not world map 2) and only once event
        /// value 2001 is positive.
        /// </summary>
        public bool IsEnableShip() {
            if (SceneChangeManager.isWorldMap == false) {
                return false;
            }
            if (SceneChangeManager.isWorldMap2) {
                return false;
            }
            // Defaults to false, so a world map without the event value gives no ship.
            bool isEnable = false;
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2001) > 0) {
                isEnable = true;
            }
            return isEnable;
        }

        public bool IsEnableAirshipCall() {
            // 飛空艇のワールドマップのみ使用可能
            if (SceneChangeManager.isWorldMap == false) {
                return false;
            }
            // A world map without a spawned airship gimmick cannot call it, even when the artifact
            // flag is on.
            if (SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip == null) {
                return false;
            }
            if (SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_AIRSHIP_CALL_ENABLE) == false) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Moon travel by airship needs the first world map and a positive event value 2004.
        /// </summary>
        public bool IsEnableAirshipMoon() {
            if (SceneChangeManager.isWorldMap == false) {
                return false;
            }
            if (SceneChangeManager.isWorldMap2) {
                return false;
            }
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2004) <= 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Event value 2003 takes priority over 2002, so once 2003 is set the "ASP_0002" gimmick is
        /// used. With neither set, the id is empty.
        /// </summary>
        public string GetAirshipGimmickId() {
            string gimmickId = string.Empty;
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2003) > 0) {
                gimmickId = "ASP_0002";
            } else if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2002) > 0) {
                gimmickId = "ASP_0001";
            }
            return gimmickId;
        }

        /// <summary>
        /// Stores the name as given; GetAirshipName treats null or empty as "use the default".
        /// </summary>
        public void SetAirshipName(string airshipName) {
            SingletonMonoBehaviour<SaveDataManager>.instance.airshipName = airshipName;
        }

        /// <summary>
        /// Falls back to the unique text name for "CP_0101" when no custom name has been saved.
        /// </summary>
        public string GetAirshipName() {
            if (SingletonMonoBehaviour<SaveDataManager>.instance.airshipName.IsNullOrEmpty()) {
                return SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName("CP_0101");
            }
            return SingletonMonoBehaviour<SaveDataManager>.instance.airshipName;
        }

        /// <summary>
        /// Eats a food item: it checks that the id names a consumption item, saves it with its
        /// effect count, reports it to achievements, and applies one shared food buff built from
        /// all of the item's buff rows to every saved player parameter. Invalid items change
        /// nothing. An item with no buff rows is still saved and reported but applies no buff.
        /// </summary>
        public void SetFoodItemId(string itemId, bool isArtifactCorrect = false, int effectCount = 1) {
            if (itemId.IsNullOrEmpty()) {
                return;
            }
            Item item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(itemId);
            if (item == null) {
                return;
            }
            ItemConsumptionParameter parameter = item.GetParameter<ItemConsumptionParameter>();
            if (parameter == null) {
                return;
            }
            // The save records the food before any buff is applied, so GetFoodItemId reflects it
            // even when no buff rows exist.
            SingletonMonoBehaviour<SaveDataManager>.instance.SetFoodItemId(itemId, effectCount);
            // The achievement callback sets event values 2016, 2017 or 2018 when the reported id
            // matches one of the three food ids known to AchievementManager; other ids set
            // nothing.
            SingletonMonoBehaviour<AchievementManager>.instance.OpenFood(itemId, (foodItemId) => {
                if (foodItemId == AchievementManager.ITEM_ID_FOOD_01) {
                    SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(2016, 1);
                } else if (foodItemId == AchievementManager.ITEM_ID_FOOD_02) {
                    SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(2017, 1);
                } else if (foodItemId == AchievementManager.ITEM_ID_FOOD_03) {
                    SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(2018, 1);
                }
            });

            MstItemConsumptionData.Param param = parameter.masterData;
            // Capacity 4 is only an initial size; AddRange grows the list when the buff ids expand
            // to more rows.
            List<MstBuffData.Param> paramList = new List<MstBuffData.Param>(4);
            for (int loop = 0 ; loop < param.m_buffId.Length ; loop++) {
                if (param.m_buffId[loop].IsNullOrEmpty()) {
                    continue;
                }
                List<MstBuffData.Param> list = SingletonMonoBehaviour<MasterDataManager>.instance.GetBuffData(param.m_buffId[loop]);
                if (list == null) {
                    continue;
                }
                paramList.AddRange(list);
            }
            if (paramList.IsNullOrEmpty()) {
                return;
            }
            // A single BuffDebuffParameter holding every row is shared by all players rather than
            // built per player.
            BuffDebuffParameter buffParameter = new BuffDebuffParameter(paramList);
            List<PlayerParameter> playerParameterList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            // Applied to every entry in playerParameterList, including characters outside the
            // party.
            for (int loop = 0 ; loop < playerParameterList.Count ; loop++) {
                playerParameterList[loop].SetFoodBuff(buffParameter, isArtifactCorrect);
            }
        }

        public string GetFoodItemId() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetFoodItemId();
        }

        /// <summary>
        /// Decrements the saved food effect count; if afterwards SaveDataManager reports no food
        /// id, every player's food buff is cleared. While an id remains, the buffs stay.
        /// </summary>
        public void SubFoodEffectCount() {
            SingletonMonoBehaviour<SaveDataManager>.instance.SubFoodEffectCount();
            string itemId = GetFoodItemId();
            if (itemId.IsNullOrEmpty() == false) {
                return;
            }
            List<PlayerParameter> playerParameterList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            for (int loop = 0 ; loop < playerParameterList.Count ; loop++) {
                playerParameterList[loop].ClearFoodBuff();
            }
        }

        public string GetDefaultTitleBgmId() {
            return "BGM_045"; //タイトル画面
        }

        /// <summary>
        /// Starts from the field or world map default, then uses the active floor's day or night
        /// BGM for the current time zone when that field is set; an empty floor entry keeps the
        /// default.
        /// </summary>
        public string GetDefaultFieldBgmId() {
            string bgmId = (SceneChangeManager.isWorldMap == false) ? "BGM_022" : "BGM_012";
            if (activeFloorData != null) {
                switch (GetFTimeZone()) {
                    // Because GetFTimeZone is read here, crossing between day and night can change
                    // the chosen track for the same floor.
                    case FTimeZone.Noon : if (activeFloorData.m_dayBgmId.IsNullOrEmpty()) { break; } bgmId = activeFloorData.m_dayBgmId; break;
                    case FTimeZone.Night: if (activeFloorData.m_nightBgmId.IsNullOrEmpty()) { break; } bgmId = activeFloorData.m_nightBgmId; break;
                }
            }
            return bgmId;
        }

        public string GetDefaultShipBgmId() {
            return "BGM_015";
        }

        public string GetDefaultAirshipBgmId() {
            return "BGM_016"; //飛空艇フィールド
        }

        /// <summary>
        /// Returns empty when no floor row is active; a row with an empty environment id also
        /// yields empty.
        /// </summary>
        public string GetDefaultFieldEnvironmentBgmId() {
            return (activeFloorData == null) ? string.Empty : activeFloorData.m_environmentBgmId;
        }

        /// <summary>
        /// The rare flag alone picks between the two battle tracks.
        /// </summary>
        public string GetDefaultBattleBgmId(bool rare) {
            string bgmId = (!rare) ? "BGM_010" : "BGM_047"; //通常 - レア
            return bgmId;
        }

        /// <summary>
        /// Environment BGM stops automatically unless event value 2010 is positive.
        /// </summary>
        public bool IsAutoStopEnvironmentBgm() {
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2010) > 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the flag for other code to read through IsDisableSignalSe.
        /// </summary>
        public void SetDisableSignalSe(bool value) {
            m_disableSignalSe = value;
        }

        public bool IsDisableSignalSe() {
            return m_disableSignalSe;
        }

        /// <summary>
        /// The saved config's m_keyMap holds 25 entries. Indices 0 to 8 are the pad-style buttons
        /// Circle to Start and 9 to 24 are the keyboard slots in the order of the getters below.
        /// Each entry is the physical KeyMap that a logical button is bound to, so remapping
        /// changes these values rather than the callers.
        /// </summary>
        public InputDeviceManager.KeyMap GetCircle() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[0];
        }

        public InputDeviceManager.KeyMap GetCross() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[1];
        }

        public InputDeviceManager.KeyMap GetSquare() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[2];
        }

        public InputDeviceManager.KeyMap GetTriangle() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[3];
        }

        public InputDeviceManager.KeyMap GetL1() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[4];
        }

        public InputDeviceManager.KeyMap GetR1() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[5];
        }

        public InputDeviceManager.KeyMap GetL2() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[6];
        }

        public InputDeviceManager.KeyMap GetR2() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[7];
        }

        public InputDeviceManager.KeyMap GetStart() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[8];
        }

        /// <summary>
        /// Keyboard slots start at index 9. The index each getter reads must stay in step with the
        /// order of the saved key map.
        /// </summary>
        public InputDeviceManager.KeyMap GetKeyW() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[9];
        }

        public InputDeviceManager.KeyMap GetKeyD() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[10];
        }

        public InputDeviceManager.KeyMap GetKeyA() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[11];
        }

        public InputDeviceManager.KeyMap GetKeyS() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[12];
        }

        public InputDeviceManager.KeyMap GetKeySpace() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[13];
        }

        public InputDeviceManager.KeyMap GetKeyK() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[14];
        }

        public InputDeviceManager.KeyMap GetKeyJ() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[15];
        }

        public InputDeviceManager.KeyMap GetKeyH() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[16];
        }

        public InputDeviceManager.KeyMap GetKeyI() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[17];
        }

        public InputDeviceManager.KeyMap GetKeyU() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[18];
        }

        public InputDeviceManager.KeyMap GetKeyO() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[19];
        }

        public InputDeviceManager.KeyMap GetKeyY() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[20];
        }

        public InputDeviceManager.KeyMap GetKey1() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[21];
        }

        public InputDeviceManager.KeyMap GetKeyM() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[22];
        }

        public InputDeviceManager.KeyMap GetKeyN() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[23];
        }

        public InputDeviceManager.KeyMap GetKeyP() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_keyMap[24];
        }

        /// <summary>
        /// Two-step lookup: the logical KeyConfig selects a saved KeyMap binding, and that binding
        /// selects an InputDeviceManager state. Pad bindings read this frame's press flags, and
        /// keyboard bindings read IsDownKeyCode. For example, if Circle is bound to KeyMap.KeyE,
        /// IsInputButton(Circle) is true on the frame E goes down.
        /// </summary>
        public bool IsInputButton(KeyConfig keyConfig) {
            InputDeviceManager.KeyMap keyMap = InputDeviceManager.KeyMap.Invalid;
            switch (keyConfig) {
                case KeyConfig.Circle  : keyMap = instance.GetCircle() ; break;
                case KeyConfig.Cross   : keyMap = instance.GetCross()  ; break;
                case KeyConfig.Square  : keyMap = instance.GetSquare() ; break;
                case KeyConfig.Triangle: keyMap = instance.GetTriangle(); break;
                case KeyConfig.L1      : keyMap = instance.GetL1()     ; break;
                case KeyConfig.R1      : keyMap = instance.GetR1()     ; break;
                case KeyConfig.L2      : keyMap = instance.GetL2()     ; break;
                case KeyConfig.R2      : keyMap = instance.GetR2()     ; break;
                case KeyConfig.Start   : keyMap = instance.GetStart()  ; break;
                case KeyConfig.KeyW    : keyMap = instance.GetKeyW();    break;
                case KeyConfig.KeyD    : keyMap = instance.GetKeyD();    break;
                case KeyConfig.KeyA    : keyMap = instance.GetKeyA();    break;
                case KeyConfig.KeyS    : keyMap = instance.GetKeyS();    break;
                case KeyConfig.KeySpace: keyMap = instance.GetKeySpace();break;
                case KeyConfig.KeyK    : keyMap = instance.GetKeyK();    break;
                case KeyConfig.KeyJ    : keyMap = instance.GetKeyJ();    break;
                case KeyConfig.KeyH    : keyMap = instance.GetKeyH();    break;
                case KeyConfig.KeyI    : keyMap = instance.GetKeyI();    break;
                case KeyConfig.KeyU    : keyMap = instance.GetKeyU();    break;
                case KeyConfig.KeyO    : keyMap = instance.GetKeyO();    break;
                case KeyConfig.KeyY    : keyMap = instance.GetKeyY();    break;
                case KeyConfig.Key1    : keyMap = instance.GetKey1();    break;
                case KeyConfig.KeyM    : keyMap = instance.GetKeyM();    break;
                case KeyConfig.KeyN    : keyMap = instance.GetKeyN();    break;
                case KeyConfig.KeyP    : keyMap = instance.GetKeyP();    break;
            }
            // A KeyConfig not listed above leaves Invalid, and any KeyMap not listed below,
            // Invalid included, gives false.
            bool isHit = false;
            switch (keyMap) {
                case InputDeviceManager.KeyMap.Start   : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isInputStart   ; break;
                case InputDeviceManager.KeyMap.Circle  : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isInputCircle  ; break;
                case InputDeviceManager.KeyMap.Cross   : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isInputCross   ; break;
                case InputDeviceManager.KeyMap.Square  : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isInputSquare  ; break;
                case InputDeviceManager.KeyMap.Triangle: isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isInputTriangle; break;
                case InputDeviceManager.KeyMap.L1      : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isInputL1      ; break;
                case InputDeviceManager.KeyMap.R1      : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isInputR1      ; break;
                case InputDeviceManager.KeyMap.L2      : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isInputL2      ; break;
                case InputDeviceManager.KeyMap.R2      : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isInputR2      ; break;
                // Keyboard bindings go through InputDeviceManager rather than Unity's Input
                // directly, so any gating that InputDeviceManager applies also applies here.
                case InputDeviceManager.KeyMap.KeyA    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.A); break;
                case InputDeviceManager.KeyMap.KeyB    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.B); break;
                case InputDeviceManager.KeyMap.KeyC    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.C); break;
                case InputDeviceManager.KeyMap.KeyD    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.D); break;
                case InputDeviceManager.KeyMap.KeyE    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.E); break;
                case InputDeviceManager.KeyMap.KeyF    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.F); break;
                case InputDeviceManager.KeyMap.KeyG    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.G); break;
                case InputDeviceManager.KeyMap.KeyH    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.H); break;
                case InputDeviceManager.KeyMap.KeyI    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.I); break;
                case InputDeviceManager.KeyMap.KeyJ    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.J); break;
                case InputDeviceManager.KeyMap.KeyK    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.K); break;
                case InputDeviceManager.KeyMap.KeyL    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.L); break;
                case InputDeviceManager.KeyMap.KeyM    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.M); break;
                case InputDeviceManager.KeyMap.KeyN    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.N); break;
                case InputDeviceManager.KeyMap.KeyO    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.O); break;
                case InputDeviceManager.KeyMap.KeyP    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.P); break;
                case InputDeviceManager.KeyMap.KeyQ    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Q); break;
                case InputDeviceManager.KeyMap.KeyR    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.R); break;
                case InputDeviceManager.KeyMap.KeyS    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.S); break;
                case InputDeviceManager.KeyMap.KeyT    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.T); break;
                case InputDeviceManager.KeyMap.KeyU    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.U); break;
                case InputDeviceManager.KeyMap.KeyV    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.V); break;
                case InputDeviceManager.KeyMap.KeyW    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.W); break;
                case InputDeviceManager.KeyMap.KeyX    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.X); break;
                case InputDeviceManager.KeyMap.KeyY    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Y); break;
                case InputDeviceManager.KeyMap.KeyZ    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Z); break;
                case InputDeviceManager.KeyMap.Key0    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Alpha0); break;
                case InputDeviceManager.KeyMap.Key1    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Alpha1); break;
                case InputDeviceManager.KeyMap.Key2    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Alpha2); break;
                case InputDeviceManager.KeyMap.Key3    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Alpha3); break;
                case InputDeviceManager.KeyMap.Key4    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Alpha4); break;
                case InputDeviceManager.KeyMap.Key5    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Alpha5); break;
                case InputDeviceManager.KeyMap.Key6    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Alpha6); break;
                case InputDeviceManager.KeyMap.Key7    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Alpha7); break;
                case InputDeviceManager.KeyMap.Key8    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Alpha8); break;
                case InputDeviceManager.KeyMap.Key9    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Alpha9); break;
                case InputDeviceManager.KeyMap.KeySpace: isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.Space); break;
                // KeyEnter is read as KeyCode.KeypadEnter, the numeric keypad's Enter.
                case InputDeviceManager.KeyMap.KeyEnter: isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsDownKeyCode(KeyCode.KeypadEnter); break;
            }
            return isHit;
        }

        /// <summary>
        /// Uses the same binding lookup as IsInputButton but reads held state: isRepeat flags for
        /// pad bindings and IsKeyCode for keyboard bindings, so it stays true for as long as
        /// InputDeviceManager reports the input as held.
        /// </summary>
        public bool IsRepeatButton(KeyConfig keyConfig) {
            InputDeviceManager.KeyMap keyMap = InputDeviceManager.KeyMap.Invalid;
            switch (keyConfig) {
                case KeyConfig.Circle  : keyMap = instance.GetCircle() ; break;
                case KeyConfig.Cross   : keyMap = instance.GetCross()  ; break;
                case KeyConfig.Square  : keyMap = instance.GetSquare() ; break;
                case KeyConfig.Triangle: keyMap = instance.GetTriangle(); break;
                case KeyConfig.L1      : keyMap = instance.GetL1()     ; break;
                case KeyConfig.R1      : keyMap = instance.GetR1()     ; break;
                case KeyConfig.L2      : keyMap = instance.GetL2()     ; break;
                case KeyConfig.R2      : keyMap = instance.GetR2()     ; break;
                case KeyConfig.Start   : keyMap = instance.GetStart()  ; break;
                case KeyConfig.KeyW    : keyMap = instance.GetKeyW();    break;
                case KeyConfig.KeyD    : keyMap = instance.GetKeyD();    break;
                case KeyConfig.KeyA    : keyMap = instance.GetKeyA();    break;
                case KeyConfig.KeyS    : keyMap = instance.GetKeyS();    break;
                case KeyConfig.KeySpace: keyMap = instance.GetKeySpace();break;
                case KeyConfig.KeyK    : keyMap = instance.GetKeyK();    break;
                case KeyConfig.KeyJ    : keyMap = instance.GetKeyJ();    break;
                case KeyConfig.KeyH    : keyMap = instance.GetKeyH();    break;
                case KeyConfig.KeyI    : keyMap = instance.GetKeyI();    break;
                case KeyConfig.KeyU    : keyMap = instance.GetKeyU();    break;
                case KeyConfig.KeyO    : keyMap = instance.GetKeyO();    break;
                case KeyConfig.KeyY    : keyMap = instance.GetKeyY();    break;
                case KeyConfig.Key1    : keyMap = instance.GetKey1();    break;
                case KeyConfig.KeyM    : keyMap = instance.GetKeyM();    break;
                case KeyConfig.KeyN    : keyMap = instance.GetKeyN();    break;
                case KeyConfig.KeyP    : keyMap = instance.GetKeyP();    break;
            }
            bool isHit = false;
            // Unknown or Invalid bindings give false, as in IsInputButton.
            switch (keyMap) {
                case InputDeviceManager.KeyMap.Start   : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatStart;    break;
                case InputDeviceManager.KeyMap.Circle  : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatCircle;   break;
                case InputDeviceManager.KeyMap.Cross   : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatCross;    break;
                case InputDeviceManager.KeyMap.Square  : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatSquare;   break;
                case InputDeviceManager.KeyMap.Triangle: isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatTriangle; break;
                case InputDeviceManager.KeyMap.L1      : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatL1;       break;
                case InputDeviceManager.KeyMap.R1      : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatR1;       break;
                case InputDeviceManager.KeyMap.L2      : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatL2;       break;
                case InputDeviceManager.KeyMap.R2      : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatR2;       break;
                case InputDeviceManager.KeyMap.KeyA    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.A); break;
                case InputDeviceManager.KeyMap.KeyB    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.B); break;
                case InputDeviceManager.KeyMap.KeyC    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.C); break;
                case InputDeviceManager.KeyMap.KeyD    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.D); break;
                case InputDeviceManager.KeyMap.KeyE    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.E); break;
                case InputDeviceManager.KeyMap.KeyF    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.F); break;
                case InputDeviceManager.KeyMap.KeyG    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.G); break;
                case InputDeviceManager.KeyMap.KeyH    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.H); break;
                case InputDeviceManager.KeyMap.KeyI    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.I); break;
                case InputDeviceManager.KeyMap.KeyJ    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.J); break;
                case InputDeviceManager.KeyMap.KeyK    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.K); break;
                case InputDeviceManager.KeyMap.KeyL    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.L); break;
                case InputDeviceManager.KeyMap.KeyM    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.M); break;
                case InputDeviceManager.KeyMap.KeyN    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.N); break;
                case InputDeviceManager.KeyMap.KeyO    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.O); break;
                case InputDeviceManager.KeyMap.KeyP    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.P); break;
                case InputDeviceManager.KeyMap.KeyQ    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Q); break;
                case InputDeviceManager.KeyMap.KeyR    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.R); break;
                case InputDeviceManager.KeyMap.KeyS    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.S); break;
                case InputDeviceManager.KeyMap.KeyT    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.T); break;
                case InputDeviceManager.KeyMap.KeyU    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.U); break;
                case InputDeviceManager.KeyMap.KeyV    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.V); break;
                case InputDeviceManager.KeyMap.KeyW    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.W); break;
                case InputDeviceManager.KeyMap.KeyX    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.X); break;
                case InputDeviceManager.KeyMap.KeyY    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Y); break;
                case InputDeviceManager.KeyMap.KeyZ    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Z); break;
                case InputDeviceManager.KeyMap.Key0    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Alpha0); break;
                case InputDeviceManager.KeyMap.Key1    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Alpha1); break;
                case InputDeviceManager.KeyMap.Key2    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Alpha2); break;
                case InputDeviceManager.KeyMap.Key3    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Alpha3); break;
                case InputDeviceManager.KeyMap.Key4    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Alpha4); break;
                case InputDeviceManager.KeyMap.Key5    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Alpha5); break;
                case InputDeviceManager.KeyMap.Key6    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Alpha6); break;
                case InputDeviceManager.KeyMap.Key7    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Alpha7); break;
                case InputDeviceManager.KeyMap.Key8    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Alpha8); break;
                case InputDeviceManager.KeyMap.Key9    : isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Alpha9); break;
                case InputDeviceManager.KeyMap.KeySpace: isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.Space); break;
                case InputDeviceManager.KeyMap.KeyEnter: isHit = SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.KeypadEnter); break;
            }
            return isHit;
        }

        /// <summary>
        /// Fixed character id whose party membership gates lost release.
        /// </summary>
        public string GetEnableLostReleaseCharacterId() {
            return "CP_0001";
        }

        /// <summary>
        /// Lost release is available while character "CP_0001" is in the party.
        /// </summary>
        public bool IsEnableLostRelease() {
            bool isIn = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(GetEnableLostReleaseCharacterId()).isPartyIn;
            return isIn;
        }

        /// <summary>
        /// The minimap exists only on the first world map. There it also depends on the minimap
        /// artifact flag, checked with the extra argument 1.
        /// </summary>
        public bool IsEnableMinimap() {
            if (SceneChangeManager.isWorldMap == false) {
                return false;
            }
            if (SceneChangeManager.isWorldMap2) {
                return false;
            }
            return SingletonMonoBehaviour<GenerateSystemManager>.instance.IsEnableArtifactFlag(EventValue.FIELD_MINIMAP_ENABLE, 1);
        }

        /// <summary>
        /// Statistics are recorded only once scenario progress reaches 110000; every Set and Add
        /// record method below returns early before that point.
        /// </summary>
        bool IsEnableRecord() {
            if (SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress < 110000) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Floor entry is saved only when records are enabled.
        /// </summary>
        public void SetFloorIn(string sceneName) {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.SetFloorIn(sceneName);
        }

        public float GetFieldMoveDistance() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.fieldMoveDistance;
        }
        
        /// <summary>
        /// The recovery and debuff slip distances grow by the raw distance on every call, even
        /// before records are enabled. Only the recorded field distance is scaled and gated.
        /// </summary>
        public void AddFieldMoveDistance(float distance) {
            // These three accumulators come before the record check so that HP and MP recovery and
            // the debuff slip keep working early in the game.
            SingletonMonoBehaviour<SaveDataManager>.instance.recoveryHpMoveDistance += distance;
            SingletonMonoBehaviour<SaveDataManager>.instance.recoveryMpMoveDistance += distance;
            SingletonMonoBehaviour<SaveDataManager>.instance.debuffSlipMoveDistance += distance;
            if (IsEnableRecord() == false) {
                return;
            }
            // World map distances are multiplied by 50000 before the common 0.001 factor, so one
            // world map unit records 50 times as much as a field unit does.
            if (SceneChangeManager.isWorldMap) {
                distance *= 50000.0f;
            }
            // For example, on the field a distance of 4 adds 0.004. On the world map 0.0002
            // becomes 10 and then 0.01.
            distance *= 0.001f;
            m_fieldMoveDistance += distance;
            // Buffered amounts below 0.01 stay local. Three field steps of 0.004 reach 0.012 and
            // flush together, while the world map example above flushes at once.
            if (m_fieldMoveDistance >= 0.01f) {
                SingletonMonoBehaviour<SaveDataManager>.instance.fieldMoveDistance += m_fieldMoveDistance;
                m_fieldMoveDistance = 0.0f;
            }
        }

        public float GetBattleMoveDistance() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.battleMoveDistance;
        }
        
        /// <summary>
        /// Non-positive distances are ignored, so the total only grows.
        /// </summary>
        public void AddBattleMoveDistance(float distance) {
            if (IsEnableRecord() == false || distance <= 0f) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.battleMoveDistance += distance;
            // The float total is truncated to int for the achievement check, so 99.9 counts as 99.
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.BattleMoveDistance,
                (int)SingletonMonoBehaviour<SaveDataManager>.instance.battleMoveDistance
            );
        }

        public int GetTotalExperience() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.totalExperience;
        }
        
        /// <summary>
        /// Gated like the other records, and non-positive amounts are ignored.
        /// </summary>
        public void AddTotalExperience(int experience) {
            if (IsEnableRecord() == false || experience <= 0) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.totalExperience += experience;
        }

        /// <summary>
        /// The wallet changes by any amount, including negative ones and including before records
        /// are enabled. The total earned grows only by positive amounts once records are enabled.
        /// </summary>
        public void AddMoney(int money) {
            AddTotalMoney(money);
            SingletonMonoBehaviour<SaveDataManager>.instance.money += money;
        }

        public int GetTotalMoney() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.totalMoney;
        }
        
        /// <summary>
        /// Spending, passed as a negative amount, never lowers the lifetime total, and the Money
        /// achievement is checked against the new total.
        /// </summary>
        public void AddTotalMoney(int money) {
            if (IsEnableRecord() == false || money <= 0) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.totalMoney += money;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.Money,
                SingletonMonoBehaviour<SaveDataManager>.instance.totalMoney
            );
        }

        public int GetBattleCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.battleCount;
        }
        
        /// <summary>
        /// Each recorded battle also decrements event value 2019 when it is positive, stopping at
        /// 0.
        /// </summary>
        public void AddBattleCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            // The decrement sits after the record gate, so battles before progress 110000 leave
            // event value 2019 unchanged.
            int count = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2019);
            if (count > 0) {
                count--;
                SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(2019, count);
            }
            // Incremented whether or not event value 2019 was positive.
            SingletonMonoBehaviour<SaveDataManager>.instance.battleCount += 1;
        }

        public int GetHumanBattleActionCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.humanBattleActionCount;
        }
        
        /// <summary>
        /// Counts human-form battle actions once records are enabled; no achievement is checked for
        /// this count.
        /// </summary>
        public void AddHumanBattleActionCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.humanBattleActionCount += 1;
        }

        public int GetMachineryBattleActionCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.machineryBattleActionCount;
        }
        
        /// <summary>
        /// Counts machinery battle actions once records are enabled; like the human count, it has
        /// no achievement check.
        /// </summary>
        public void AddMachineryBattleActionCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.machineryBattleActionCount += 1;
        }

        public int GetMachineryKillCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.machineryKillCount;
        }
        
        /// <summary>
        /// Increments the kill count and checks the MachineryKillCount achievement against the new
        /// total.
        /// </summary>
        public void AddMachineryKillCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.machineryKillCount += 1;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.MachineryKillCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.machineryKillCount
            );
        }

        public int GetSetsunaKillCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.setsunaKillCount;
        }
        
        /// <summary>
        /// Increments the Setsuna kill count and checks its achievement against the new total.
        /// </summary>
        public void AddSetsunaKillCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.setsunaKillCount += 1;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.SetsunaKillCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.setsunaKillCount
            );
        }

        public int GetMaxHitCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.maxHitCount;
        }

        /// <summary>
        /// Overwrites the stored value without comparing it with the previous maximum, so the
        /// caller must pass only a new record.
        /// </summary>
        public void SetMaxHitCount(int count) {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.maxHitCount = count;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.MaxHitCount,
                count
            );
        }

        public int GetSimultaneousAttackCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.maxSimultaneousAttackCount;
        }

        /// <summary>
        /// Like SetMaxHitCount, this stores the count as given and leaves any comparison with the
        /// old maximum to the caller.
        /// </summary>
        public void SetSimultaneousAttackCount(int count) {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.maxSimultaneousAttackCount = count;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.SimultaneousAttackCount,
                count
            );
        }

        public int GetMaxDamage() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.maxDamage;
        }

        /// <summary>
        /// Stores the damage as given, with no comparison, and checks it against two separate
        /// damage achievements.
        /// </summary>
        public void SetMaxDamage(int damage) {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.maxDamage = damage;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.MaxDamage_01,
                damage
            );
            // Both achievement types receive the same damage value; each applies its own
            // threshold.
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.MaxDamage_02,
                damage
            );
        }

        public int GetWeakAttackCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.weakAttackCount;
        }
        
        /// <summary>
        /// Defaults to one hit; zero or negative counts are ignored.
        /// </summary>
        public void AddWeakAttackCount(int count = 1) {
            if (IsEnableRecord() == false || count <= 0) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.weakAttackCount += count;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.WeakAttackCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.weakAttackCount
            );
        }

        public int GetCriticalCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.criticalCount;
        }
        
        /// <summary>
        /// Each call adds exactly one critical hit and checks the achievement against the new
        /// total.
        /// </summary>
        public void AddCriticalCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.criticalCount += 1;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.CriticalCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.criticalCount
            );
        }

        public int GetAvoidCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.avoidCount;
        }
        
        /// <summary>
        /// Each call adds one dodge and checks the AvoidCount achievement against the new total.
        /// </summary>
        public void AddAvoidCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.avoidCount += 1;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.AvoidCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.avoidCount
            );
        }
        
        public int GetSpritniteCreateCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.spritniteCreateCount;
        }
        
        /// <summary>
        /// Adds a batch of created items; non-positive counts are ignored before anything is saved.
        /// </summary>
        public void AddSpritniteCreateCount(int count) {
            if (IsEnableRecord() == false || count <= 0) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.spritniteCreateCount += count;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.SpritniteCreateCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.spritniteCreateCount
            );
        }

        public int GetSublimationCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.sublimationCount;
        }
        
        /// <summary>
        /// Each call adds one sublimation and checks the achievement against the new total.
        /// </summary>
        public void AddSublimationCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.sublimationCount += 1;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.SublimationCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.sublimationCount
            );
        }

        public int GetSetsunaSystemCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.setsunaSystemCount;
        }
        
        /// <summary>
        /// Feeds the TotalSetsunaSystemCount achievement with the running total after each
        /// increment.
        /// </summary>
        public void AddSetsunaSystemCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.setsunaSystemCount += 1;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.TotalSetsunaSystemCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.setsunaSystemCount
            );
        }

        public int GetCounterCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.counterCount;
        }
        
        /// <summary>
        /// Counts counterattacks once records are enabled; no achievement check follows.
        /// </summary>
        public void AddCounterCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.counterCount += 1;
        }

        public int GetFishingCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.fishingCount;
        }
        
        /// <summary>
        /// Each call adds one fishing attempt and checks the FishingCount achievement against the
        /// new total.
        /// </summary>
        public void AddFishingCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.fishingCount += 1;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.FishingCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.fishingCount
            );
        }

        public int GetShiningPointCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.shiningPointCount;
        }

        /// <summary>
        /// Each call adds one shining point and checks the achievement against the new total.
        /// </summary>
        public void AddShiningPointCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.shiningPointCount += 1;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.ShiningPointCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.shiningPointCount
            );
        }

        public int GetArtifactCreateCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.artifactCreateCount;
        }
        
        /// <summary>
        /// Each call adds one artifact creation and checks the achievement against the new total.
        /// </summary>
        public void AddArtifactCreateCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.artifactCreateCount += 1;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.ArtifactCreateCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.artifactCreateCount
            );
        }

        public int GetMachineryMenuCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.machineryMenuCount;
        }
        
        /// <summary>
        /// Counts machinery menu uses once records are enabled; no achievement check follows.
        /// </summary>
        public void AddMachineryMenuCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.machineryMenuCount += 1;
        }

        public int GetFoodCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.foodCount;
        }
        
        /// <summary>
        /// Each call adds one meal and checks the FoodCount achievement against the new total.
        /// </summary>
        public void AddFoodCount() {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.foodCount += 1;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.FoodCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.foodCount
            );
        }

        public int GetScanKillCount() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.scanKillCount;
        }

        /// <summary>
        /// Adds kills made during a scan; non-positive counts are ignored.
        /// </summary>
        public void AddScanKillCount(int count) {
            if (IsEnableRecord() == false || count <= 0) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.scanKillCount += count;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.ScanKillCount,
                SingletonMonoBehaviour<SaveDataManager>.instance.scanKillCount
            );
        }
        
        public int GetShopBuyMoney() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.shopBuyMoney;
        }
        
        /// <summary>
        /// Adds a positive purchase amount to the lifetime spending total and checks the BuyMoney
        /// achievement; this does not change the wallet.
        /// </summary>
        public void AddShopBuyMoney(int money) {
            if (IsEnableRecord() == false || money <= 0) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.shopBuyMoney += money;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.BuyMoney,
                SingletonMonoBehaviour<SaveDataManager>.instance.shopBuyMoney
            );
        }

        public int GetShopSellMoney() {
            return SingletonMonoBehaviour<SaveDataManager>.instance.shopSellMoney;
        }
        
        /// <summary>
        /// Adds a positive sale amount to the lifetime sales total and checks the SellMoney
        /// achievement; AddMoney handles the wallet separately.
        /// </summary>
        public void AddShopSellMoney(int money) {
            if (IsEnableRecord() == false || money <= 0) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.shopSellMoney += money;
            SingletonMonoBehaviour<AchievementManager>.instance.OpenCount(
                AchievementManager.CountType.SellMoney,
                SingletonMonoBehaviour<SaveDataManager>.instance.shopSellMoney
            );
        }

        public bool IsOriginalCommandUsed(string id) {
            return SingletonMonoBehaviour<SaveDataManager>.instance.IsOriginalCommandUsed(id);
        }

        /// <summary>
        /// Marking a command as used is skipped before records are enabled, and after marking it
        /// the original command achievement is rechecked.
        /// </summary>
        public void SetOriginalCommandUsed(string id) {
            if (IsEnableRecord() == false) {
                return;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.SetOriginalCommandUsed(id);
            SingletonMonoBehaviour<AchievementManager>.instance.OpenOriginalCommandUse();
        }

        /// <summary>
        /// The fraction of item boxes collected, from 0 to 1. It returns 0 when the master data
        /// holds no boxes, which avoids division by zero. For example, 30 of 120 gives 0.25.
        /// </summary>
        public float GetItemBoxCollectionRate() {
            if (SingletonMonoBehaviour<MasterDataManager>.instance.itemBoxCount <= 0) {
                return 0.0f;
            }
            return (float)SingletonMonoBehaviour<SaveDataManager>.instance.GetItemBoxCollectionCount() / (float)SingletonMonoBehaviour<MasterDataManager>.instance.itemBoxCount;
        }

        /// <summary>
        /// The EventValue enum is cast to its integer key for SaveDataManager's tutorial store.
        /// </summary>
        public int GetTutorialValue(EventValue eventValue) {
            return SingletonMonoBehaviour<SaveDataManager>.instance.GetTutorialValue((int)eventValue);
        }

        public void SetTutorialValue(EventValue eventValue, int value) {
            SingletonMonoBehaviour<SaveDataManager>.instance.SetTutorialValue((int)eventValue, value);
        }

        /// <summary>
        /// Marks all three cached artifact flags stale. Update calls it every frame, and other code
        /// can call it after changing artifacts so that reads later in the same frame see the
        /// change.
        /// </summary>
        public void UpdateArtifactEnable() {
            updateWeaponSpecialEffectEnable = true;
            updateGuardSpecialEffectEnable = true;
            updateMoveSpeedUpEnable = true;
        }

        /// <summary>
        /// Scales enemy hit points by difficulty: Easy ×0.8, Hard ×1.2, and other difficulties
        /// unchanged. The result is rounded up, so 101 on Easy becomes 80.8 and then 81.
        /// </summary>
        public int GettDifficultyEnemyHitPoint(int value) {
            float ratio = 1.0f;
            Difficulty difficulty = SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_difficulty;
            switch (difficulty) {
                case Difficulty.Easy: ratio = 0.80f; break;
                case Difficulty.Hard: ratio = 1.20f; break;
            }
            int result = Mathf.CeilToInt(value * ratio);
            return result;
        }

        /// <summary>
        /// Scales other enemy stats with the same Easy 0.8 and Hard 1.2 factors and rounds up; for
        /// example, 51 on Easy gives 40.8 and then 41.
        /// </summary>
        public int GetDifficultyEnemyStatus(int value) {
            float ratio = 1.0f;
            Difficulty difficulty = SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_difficulty;
            switch (difficulty) {
                case Difficulty.Easy: ratio = 0.80f; break;
                case Difficulty.Hard: ratio = 1.2f; break;
            }
            int result = Mathf.CeilToInt(value * ratio);
            return result;
        }

        /// <summary>
        /// Difficulty shifts the enemy ATB speed additively rather than multiplying it: Easy adds
        /// 1.0 and Hard subtracts 0.5, so 3.0 becomes 4.0 or 2.5. The result is not clamped.
        /// </summary>
        public float GetDifficultyEnemyAtbSpeed(float value) {
            float add = 0.0f;
            switch (SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_difficulty) {
                case Difficulty.Easy: add = +1.0f; break;
                case Difficulty.Hard: add = -0.50f; break;
            }
            return value + add;
        }

        /// <summary>
        /// Experience rises on both non-normal settings: Easy ×1.2, Hard ×2.0, rounded up, so 50
        /// gives 60 or 100.
        /// </summary>
        public int GetDifficultyExperience(int value) {
            float ratio = 1.0f;
            Difficulty difficulty = SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_difficulty;
            switch (difficulty) {
                case Difficulty.Easy: ratio = 1.2f; break;
                case Difficulty.Hard: ratio = 2.0f; break;
            }
            int result = Mathf.CeilToInt(value * ratio);
            return result;
        }

        /// <summary>
        /// Money uses Easy ×1.2 and Hard ×5.0, rounded up, so 30 gives 36 or 150.
        /// </summary>
        public int GetDifficultyMoney(int value) {
            float ratio = 1.0f;
            Difficulty difficulty = SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_difficulty;
            switch (difficulty) {
                case Difficulty.Easy: ratio = 1.2f; break;
                case Difficulty.Hard: ratio = 5.0f; break;
            }
            int result = Mathf.CeilToInt(value * ratio);
            return result;
        }

        /// <summary>
        /// Drop rates are scaled but neither rounded nor clamped, so 0.6 on Hard becomes 1.2.
        /// </summary>
        public float GetDifficultyItemDropRate(float value) {
            float ratio = 1.0f;
            Difficulty difficulty = SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_difficulty;
            switch (difficulty) {
                case Difficulty.Easy: ratio = 1.2f; break;
                case Difficulty.Hard: ratio = 2.0f; break;
            }
            float result = value * ratio;
            return result;
        }

        /// <summary>
        /// Broadcasts a notification to the field, event and UI managers. On EventStart the boost
        /// time is zeroed first, so the managers never see boost as active while handling that
        /// notification.
        /// </summary>
        public void Notify(Notification notification) {
            switch (notification) {
                case Notification.EventStart: SetMachineryBoostTime(0.0f); break;
            }
            // Managers are notified in a fixed order: party, enemy, NPC, gimmick, event, then UI.
            // Any manager that depends on another's reaction relies on this order.
            SingletonMonoBehaviour<FieldPartyManager>.instance.Notify(notification);
            SingletonMonoBehaviour<FieldEnemyManager>.instance.Notify(notification);
            SingletonMonoBehaviour<FieldNpcManager>.instance.Notify(notification);
            SingletonMonoBehaviour<FieldGimmickManager>.instance.Notify(notification);
            SingletonMonoBehaviour<EventManager>.instance.Notify(notification);
            SingletonMonoBehaviour<UiManager>.instance.Notify(notification);
        }

        /// <summary>
        /// Party members and NPCs share the same creation handling.
        /// </summary>
        public void OnCreateParty(FieldCharacter character) {
            OnCreateCharacter(character);
        }

        public void OnCreateNpc(FieldCharacter character) {
            OnCreateCharacter(character);
        }

        /// <summary>
        /// Characters without a CharacterParameter are ignored, because the handling below works
        /// from the character id.
        /// </summary>
        void OnCreateCharacter(FieldCharacter character) {
            CharacterParameter parameter = character.GetParameter<CharacterParameter>();
            if (parameter == null) {
                return;
            }
            OnCreateCharacter(parameter.characterId, character.gameObject);
        }

        /// <summary>
        /// Applies appearance changes on creation. For "CP_0008" and the three "EC_GARU" ids, while
        /// event value 2006 is positive, the child "headOBJ" is shown and "helmetOBJ" is hidden.
        /// Missing children are skipped. Other ids, or a non-positive event value, leave the object
        /// unchanged.
        /// </summary>
        public void OnCreateCharacter(string characterId, GameObject character) {
            switch (characterId) {
                case "CP_0008":
                case "EC_GARU_01":
                case "EC_GARU_02":
                case "EC_GARU_03":
                    // The event value is read when each character is created, so characters
                    // already created keep their look until they are created again.
                    if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2006) > 0) {
                        GameObject headOBJ = character.FindInChildren("headOBJ");
                        if (headOBJ != null) {
                            headOBJ.SetActive(true);
                        }
                        GameObject helmetOBJ = character.FindInChildren("helmetOBJ");
                        if (helmetOBJ != null) {
                            helmetOBJ.SetActive(false);
                        }
                    }
                    break;
            }
        }
    }
}
