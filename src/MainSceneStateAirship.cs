/*
 * Runs the airship ride as a per-frame state machine driven by Run. The party walks to the airship
 * and fades out, the ship rises, and the player steers it with wrap-around at the map edges. The
 * ride then either lands and lets the party off, or, after a yes/no prompt, flies a scripted path
 * and changes scene. m_state is the only step counter: most cases do one piece of work and add one
 * to it, while timed cases add GameManager.deltaTime to m_time and reset it before moving on.
 * IsEnableLanding fills m_groundY and m_playerGroundPos while steering, the landing steps read
 * them, and PlayeresLeavesShip rewrites m_playerGroundPos with the final spot.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Garveto
{
    public class MainSceneStateAirship: MainSceneState
    {
        /// <summary>
        /// Gives names to two values of m_state. Skip and Move are both 6, so a ride built with
        /// skip true enters the same steering case that a normal take-off reaches after case 5.
        /// </summary>
        enum State
        {
            Skip = 6,
            Move = 6,
        }

        /// <summary>
        /// Records which of the two flight sounds InputMove last started, so each swap stops the
        /// other ID once instead of restarting a sound every frame. None matches neither check in
        /// InputMove, so the first call that gets past its deltaTime check always starts one.
        /// </summary>
        enum MoveSeState
        {
            None = 0,
            HoveringSe = 1,
            MoveSe = 2,
        }


        /// <summary>
        /// Durations in seconds, compared against m_time, which grows by GameManager.deltaTime each
        /// frame. BOARDING_TIME (2.0) outlasts BOARDING_FADE_TIME (1.0), so the boarding fade has
        /// run its full time before take-off starts.
        /// </summary>
        private const float TAKEOFF_RISE_TIME = 1.50f;
        private const float LANDING_DESCENT_TIME = 1.50f;
        private const float BOARDING_TIME = 2.0f;
        private const float WAITCAMERAMOVE_TIME = 0.5f;
        private const float BOARDING_FADE_TIME = 1.0f;
        private const float DEPLANING_FADE_TIME = 0.5f;
        private const float SPINANGLE_TIME = 1.5f;
        
        /// <summary>
        /// Spin speed passed to SpinToPos when turning the ship before the moon trip; InputMove
        /// uses 540 for normal steering.
        /// </summary>
        private const float DIR_NORTH_SPIN_SPEED = 250.0f;
        
        /// <summary>
        /// The moon trip waits this long after the scripted move starts before fading. The two
        /// DISTANCE values are the X and Z offsets of the end point given to MoveToPos in case 105;
        /// its Y stays at the ship's current height.
        /// </summary>
        private const float WAIT_MOVE_TO_MOON_TIME = 1.5f;
        private const float MOVE_SPEED_TO_MOON = 50.0f;
        private const float DISTANCE_SHIP_TO_MOON_X = 20.0f;
        private const float DISTANCE_SHIP_TO_MOON_Z = 100.0f;
        
        /// <summary>
        /// Step counter for Run. Steps 0–9 cover boarding, take-off, steering and landing, and
        /// 100–108 cover the moon trip. Being an int, it can be set to those numbers directly and
        /// advanced with ++.
        /// </summary>
        private int m_state = 0;
        /// <summary>
        /// Seconds spent in the current timed step. Every timed case sets it back to 0 before
        /// advancing, so the next timed step starts from zero.
        /// </summary>
        private float m_time = 0f;
        /// <summary>
        /// Ship height captured in case 4 and used as the start value of the rise curve in case 5.
        /// </summary>
        private float m_takeOffY = 0f;
        /// <summary>
        /// Ship height at the moment landing is chosen; it is the start value of the descent curve
        /// in case 7.
        /// </summary>
        private float m_landingY = 0f;
        /// <summary>
        /// Ground height found by IsEnableLanding. It is the end value of the descent curve and the
        /// airship's groundHeight until step 9 sets that back to 0.
        /// </summary>
        private float m_groundY = 0f;
        /// <summary>
        /// Landing spot for the party. IsEnableLanding sets it while steering and
        /// PlacingPlayeresOnGround reads it; PlayeresLeavesShip then overwrites it with the spot it
        /// finds.
        /// </summary>
        private Vector3 m_playerGroundPos = new Vector3();
        /// <summary>
        /// Holds MainCameraManager.isKeepRadius while take-off or landing forces it to false. It is
        /// written back when the rise ends and again in step 8 after landing.
        /// </summary>
        private bool m_saveCameraKeepFlag;
        /// <summary>
        /// Ship position and yaw saved in case 102, before the scripted moon flight moves the ship.
        /// m_isKeepAirshipPosition is set only there; when it is true, Uninitialize puts the ship
        /// back before calling SaveAirship.
        /// </summary>
        private Vector3 m_keepAirshipPosition = new Vector3();
        private float m_keepAirshipRotY = 0f;
        private bool m_isKeepAirshipPosition = false;

        // 出力範囲左上と右下(MapWorld)
        Vector3 m_rangeLT = Common.VECTOR3_ZERO;
        /// <summary>
        /// Both corners start as zero. InputMove wraps only when neither corner equals the zero
        /// vector, so wrapping is off until Initialize copies in the world map bounds.
        /// </summary>
        Vector3 m_rangeRB = Common.VECTOR3_ZERO;
        
        /// <summary>
        /// Starts as None, so the first steering frame with a positive deltaTime starts a sound
        /// whether the stick is held or not.
        /// </summary>
        MoveSeState m_moveSeState = MoveSeState.None;

        /// <summary>
        /// With skip true, the constructor puts the party straight on board and sets m_state to the
        /// steering step, so boarding, take-off and the rise never run. It disables the nav agent,
        /// sets party and NPCs to alpha 0 with a zero duration, points the camera at the ship, and
        /// starts the float animation and airship BGM. With skip false nothing happens here, and
        /// Run starts from step 0.
        /// </summary>
        public MainSceneStateAirship(bool skip = false)
        {
            if (skip)
            {
                SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(false);
                //プレイヤー操作を消す
                SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(1.0f, 0.0f, 0.0f);
                SingletonMonoBehaviour<FieldNpcManager>.instance.SetFadeAlpha(1.0f, 0.0f, 0.0f);
                var airship = SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip;
                
                // カメラ移動
                SingletonMonoBehaviour<MainCameraManager>.instance.SetAirshipParameter();
                SingletonMonoBehaviour<MainCameraManager>.instance.SetAirshipMoveTraceOffset(1.0f,0.0f,Ease.OutCubic);
                SingletonMonoBehaviour<MainCameraManager>.instance.SetAirshipSpinCameraAngle(0.0f, Ease.OutCubic);
                SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(airship.transform, true);
                
                //やっぱり最初はある程度浮かせておかないと変だな
                airship.FloatLoopAnimStart();
                airship.isEnableHeightRate = true; //飛行船の高度での移動の影響率を有効に
                // A null or empty BGM ID leaves whatever BGM is playing untouched.
                var bgmId = SingletonMonoBehaviour<GameManager>.instance.GetDefaultAirshipBgmId();
                if(!OtherExtension.IsNullOrEmpty(bgmId))
                {
                     SingletonMonoBehaviour<SoundManager>.instance.PlayBgm(bgmId);
                }
                // Setting the ride flag here matches what case 5 does at the end of the rise, so
                // the skip path leaves the same flag state as a normal take-off.
                SingletonMonoBehaviour<FieldGimmickManager>.instance.isAirshipRide = true;
                m_state = (int)State.Skip;
            }
        }
      
        /// <summary>
        /// Chooses the wrap bounds for whichever world map is loaded and turns on the field stick
        /// and virtual pad. It records this state's ID in save data through GetState and sends
        /// AirshipStart; Uninitialize later writes -1 there and sends AirshipEnd.
        /// </summary>
        public override void Initialize()
        {
            if (SceneChangeManager.isWorldMap2)
            {
                m_rangeLT = Common.MAPW2_LT_POSITION;
                m_rangeRB = Common.MAPW2_RB_POSITION;
            }
            else
            {
                m_rangeLT = Common.MAPW_LT_POSITION;
                m_rangeRB = Common.MAPW_RB_POSITION;
            }

            SingletonMonoBehaviour<UiManager>.instance.uiAnalogStick.SetActive(true);
            SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.Open(UiVirtualPad.Type.Field);
            SingletonMonoBehaviour<SaveDataManager>.instance.mainSceneState = GetState();
            
            SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.AirshipStart);
        }

        /// <summary>
        /// Advances the ride by one frame. It returns true on the paths that end the ride: no
        /// airship, an access event started in step 0, cleanup finished in step 9, or the scene
        /// change in step 108. Otherwise it returns false. Pause, game over and the menus reached
        /// from steering return before game time is forwarded.
        /// </summary>
        public override bool Run()
        {
            var airship = SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip;
            if (airship == null)
            {
                // 異常系に対する対処
                return true;
            }

            // A pause returns before any step runs, so m_time does not grow while paused and the
            // world map clock is not forwarded.
            if (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause) return false;
            
            // Game over pushes the game over state and returns false, leaving m_state unchanged.
            if(SingletonMonoBehaviour<GameManager>.instance.IsGameOver())
            {
                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateGameOver(true, true));
                return false;
            }
            
            // This is checked before the switch, so the minimap can be cycled during boarding,
            // landing and the moon trip too. The new parent index is stored in save data.
            if (SingletonMonoBehaviour<GameManager>.instance.isInputMinimapChange)
            {
                SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow.ChangeParent();
                SingletonMonoBehaviour<SaveDataManager>.instance.minimapState = SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow.indexParent;
            }
            
            switch (m_state)
            {
                // Step 0 lets scripted content take over boarding. The airship's gimmickId with
                // the AirShipAccess trigger is looked up first as a main game flow, then as a sub
                // event; the first one found is run and Run returns true. If an event is already
                // running, or neither lookup finds data, boarding goes on to step 1.
                case 0:
                    if (!SingletonMonoBehaviour<EventManager>.instance.isRunning)
                    {
                        var gimmickId = SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip.GetParameter().gimmickId;
                        var eventFlowParam = SingletonMonoBehaviour<EventManager>.instance.GetGameFlowData(gimmickId, ExcelDefine.EventTrigger.AirShipAccess);
                        if (eventFlowParam != null)
                        {
                            SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam = eventFlowParam;
                            SingletonMonoBehaviour<EventManager>.instance.Run(eventFlowParam.m_id);
                            return true;
                        }
                        else
                        {
                            eventFlowParam = SingletonMonoBehaviour<EventManager>.instance.GetSubEventFlowData(gimmickId, ExcelDefine.EventTrigger.AirShipAccess);
                            if (eventFlowParam != null)
                            {
                                SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam = eventFlowParam;
                                SingletonMonoBehaviour<EventManager>.instance.Run(eventFlowParam.m_id);
                                return true;
                            }
                        }
                    }
                    m_state++;
                    break;
                case 1:                    
                    // The party's nav agent stays off for the whole ride; only step 9 turns it
                    // back on through FieldPartyManager.
                    SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(false);
                    m_state++;
                    break;
                    //飛行船の位置に向かう
                    case 2:
                        // The party moves to the ship's XZ at the global field walk speed. The
                        // fade to alpha 0 starts in the same frame, so the party disappears while
                        // moving.
                        SingletonMonoBehaviour<FieldPartyManager>.instance.MoveToXZ(SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_fieldWalkSpeed, airship.transform.position.x, airship.transform.position.z,false);

                        //プレイヤー操作を消す
                        SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(1.0f, 0.0f, BOARDING_FADE_TIME);
                        SingletonMonoBehaviour<FieldNpcManager>.instance.SetFadeAlpha(1.0f, 0.0f, BOARDING_FADE_TIME);
                        m_state++;
                        break;
                    //飛行船まで待つ
                    case 3:
                        // Step 3 only waits. At 60 frames a second, with deltaTime about 0.0167,
                        // BOARDING_TIME 2.0 takes about 120 frames, and the step 2 fade ends after
                        // 1.0 of those seconds.
                        m_time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                        if (m_time < BOARDING_TIME) break;
                        m_time = 0f;
                        m_state++;
                        break;
                    //離陸
                    case 4:
                        // The rise's start height is taken here, one Run call before step 5 starts
                        // moving the ship. isKeepRadius is saved and cleared until the rise ends.
                        m_takeOffY = airship.transform.position.y;
                        
                        // カメラ移動
                        SingletonMonoBehaviour<MainCameraManager>.instance.SetAirshipParameter();
                        SingletonMonoBehaviour<MainCameraManager>.instance.SetAirshipSpinCameraAngle(SPINANGLE_TIME, Ease.OutCubic);
                        SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(airship.transform, SPINANGLE_TIME, false, Ease.OutCubic);
                        m_saveCameraKeepFlag = SingletonMonoBehaviour<MainCameraManager>.instance.isKeepRadius;
                        SingletonMonoBehaviour<MainCameraManager>.instance.isKeepRadius = false;
                        airship.TakeOffAnimStart();
                        // Sound 573 starts here and stops at the end of the rise; landing starts
                        // it again and step 9 stops it.
                        SingletonMonoBehaviour<SoundManager>.instance.PlaySe(573);
                        airship.isEnableHeightRate = true; //飛行船の高度での移動の影響率を有効に
                        var bgmId = SingletonMonoBehaviour<GameManager>.instance.GetDefaultAirshipBgmId();
                        if(!OtherExtension.IsNullOrEmpty(bgmId))
                        {
                            SingletonMonoBehaviour<SoundManager>.instance.PlayBgm(bgmId);
                        }
                        m_state++;
                        break;
                    //飛行中
                    case 5:
                        m_time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                        // Easing.Get receives the elapsed time, the 1.5 second duration,
                        // m_takeOffY and 14.0f, in the same slot where step 7 passes m_groundY.
                        // The camera trace offset uses the same time, duration and ease as the
                        // ship.
                        float take_off_now_height = Easing.Get(Ease.OutCubic, m_time, TAKEOFF_RISE_TIME, m_takeOffY, 14.0f, 1.0f);
                        airship.transform.position = new Vector3(airship.transform.position.x, take_off_now_height, airship.transform.position.z);
                        // たれカメラのアップに合わせて追従する高さを下げる補正を加える
                        SingletonMonoBehaviour<MainCameraManager>.instance.SetAirshipMoveTraceOffset(m_time,TAKEOFF_RISE_TIME,Ease.OutCubic);
                        // Once the rise time has passed, the step restores the saved camera flag,
                        // stops 573 and sets isAirshipRide. It then moves to 6, the steering step,
                        // which begins on the next Run call.
                        if (m_time >= TAKEOFF_RISE_TIME)
                        {
                            m_time = 0f;

                            airship.SetColliderEnable(true);
                            SingletonMonoBehaviour<MainCameraManager>.instance.isKeepRadius = m_saveCameraKeepFlag;
                            SingletonMonoBehaviour<SoundManager>.instance.StopSe(573);
                            SingletonMonoBehaviour<UiManager>.instance.uiAnnounceWindow.Open(false);
                            SingletonMonoBehaviour<FieldGimmickManager>.instance.isAirshipRide = true;
                            m_state++;
                        }
                        break;
                    // Steering step, run every frame while flying. Menu inputs first push another
                    // state and return false. Then the ship moves, the nearby gimmick and access
                    // event are found, and the help, icon, action button and location name UI are
                    // refreshed. Last, action or moon input chooses an event, landing or the moon
                    // prompt.
                    case (int)State.Move:

                        // クイックセーブ
                        if (SingletonMonoBehaviour<GameManager>.instance.isInputQuickSave)
                        {
                            SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateQuickSave());
                            return false;
                        }

                        // 休息
                        if (SingletonMonoBehaviour<GameManager>.instance.isInputCamp && SingletonMonoBehaviour<GameManager>.instance.IsEnableCamp())
                        {
                            // Camp is offered only when IsEnableCamp also allows it; the pushed
                            // state gets a menu disable flag built from MenuDisableFlag.Party.
                            SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateCamp(MainSceneStateCamp.MenuDisableFlag.Party | MainSceneStateCamp.MenuDisableFlag.Party));
                            return false;
                        }

                        // 編成
                        if (SingletonMonoBehaviour<GameManager>.instance.isInputPartyChat)
                        {
                            // Party chat runs only when GetPartyChatData returns data.
                            // contactObject is cleared and the event state is pushed before the
                            // flow is run.
                            var eventFlow = SingletonMonoBehaviour<EventManager>.instance.GetPartyChatData();
                            if (eventFlow != null)
                            {
                                SingletonMonoBehaviour<EventManager>.instance.contactObject = null;
                                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEvent(true));
                                SingletonMonoBehaviour<EventManager>.instance.Run(eventFlow);
                                return false;
                            }
                        }

                        // 移動
                        InputMove();

                        //×印
                        FieldGimmick contactGimic = null;

                        // Takes the first enabled shining-point gimmick whose collider reports
                        // isEnter. The inner switch ignores other contact types, and the loop
                        // stops as soon as one is found.
                        var gimmickList = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetGimmickList<FieldGimmickShiningPoint>();
                        for (int i = 0; i < gimmickList.Count; i++)
                        {
                            FieldGimmick gimmick = gimmickList[i];
                            if (gimmick.isInvalid || !gimmick.IsConditionsEnable()) continue;

                            switch (gimmick.contactType)
                            {
                                case FieldGimmick.ContactType.Collider:
                                    if (gimmick.isEnter) contactGimic = gimmick;
                                    break;
                            }
                            if (contactGimic != null) break;
                        }

                        // イベント(Access)データアクセス
                        EventCollider eventCollider = null;
                        // Visits every active EventColliderAccess the ship is inside without
                        // stopping early, so if several match, the last one in the list is used.
                        var eventColliderList = SingletonMonoBehaviour<EventManager>.instance.eventColliderList;
                        for (int i = 0; i < eventColliderList.Count; i++)
                        {
                            var eventAccessCollider = eventColliderList[i] as EventColliderAccess;
                            if (eventAccessCollider == null || !eventAccessCollider.gameObject.activeSelf || !eventAccessCollider.isEnter) continue;
                            eventCollider = eventAccessCollider;
                        }

                        // 着陸できるかどうか
                        var isEnableLanding = IsEnableLanding();
                        // IsEnableLanding runs every steering frame, so the landing height and
                        // player spot it stores come from the frame in which landing is pressed.
                        var isEnabelMoon = SingletonMonoBehaviour<GameManager>.instance.IsEnableAirshipMoon();
                        
                        // The help window and action text follow a fixed priority: access event
                        // first, then landing, then moon. When landing and moon are both possible,
                        // the combined GoToMoonLanding help is shown. The help type starts as
                        // AirshipMoving, so the Close branch below is reached only when an event
                        // collider reports Invalid.
                        UiButtonHelpWindow.Type buttonHelpType = UiButtonHelpWindow.Type.AirshipMoving;
                        var uiAccessIconWindowType = UiAccessIconWindow.Type.Invalid;
                        string actionText = string.Empty;
                        var locationNameText = string.Empty;

                        // イベント
                        if (eventCollider != null)
                        {
                            buttonHelpType = eventCollider.GetButtonHelpType();
                            actionText = eventCollider.GetActionButtonTextId();
                            locationNameText = eventCollider.GetLocationName();
                        }
                        else if (isEnableLanding)
                        {
                            buttonHelpType = isEnabelMoon ? UiButtonHelpWindow.Type.GoToMoonLanding : UiButtonHelpWindow.Type.Landing;
                            actionText = "MNU0055";
                        }
                        else if (isEnabelMoon)
                        {
                            buttonHelpType = UiButtonHelpWindow.Type.GoToMoon;
                            actionText = "MNU0084";
                        }

                        // UI
                        if (buttonHelpType != UiButtonHelpWindow.Type.Invalid)
                        {
                            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(buttonHelpType);
                        }
                        else
                        {
                            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
                        }

                        // The access icon is anchored to the ship transform, and the event
                        // collider takes priority over the shining-point gimmick.
                        if (eventCollider != null)
                        {
                            uiAccessIconWindowType = eventCollider.GetAccessIconType();
                        }
                        else if (contactGimic != null)
                        {
                            uiAccessIconWindowType = contactGimic.GetAccessIconType();
                        }
                        if (uiAccessIconWindowType != UiAccessIconWindow.Type.Invalid)
                        {
                            SingletonMonoBehaviour<UiManager>.instance.uiAccessIconWindow.Open(uiAccessIconWindowType, airship.transform, "PG_STATUS_01");
                        }
                        else
                        {
                            SingletonMonoBehaviour<UiManager>.instance.uiAccessIconWindow.Close();
                        }

                        // The action button shows only when one of the three branches above set a
                        // text ID; an event collider with an empty text ID hides it.
                        if (!OtherExtension.IsNullOrEmpty(actionText))
                        {
                            SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveActionButton(true);
                            SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActionTextId(actionText);
                        }
                        else
                        {
                            SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveActionButton(false);
                        }

                        if (!OtherExtension.IsNullOrEmpty(locationNameText))
                        {
                            SingletonMonoBehaviour<UiManager>.instance.uiLocationNameWindow.Open(locationNameText, true);
                        }
                        else
                        {
                            SingletonMonoBehaviour<UiManager>.instance.uiLocationNameWindow.Close();
                        }

                        // 入力
                        if (SingletonMonoBehaviour<GameManager>.instance.isInputAction)
                        {
                            // Action with an access event in range hands the collider to
                            // EventManager and pushes the event state. With no event but a landing
                            // spot, it starts the landing. With neither, action does nothing this
                            // frame.
                            if (eventCollider != null)
                            {
                                SingletonMonoBehaviour<EventManager>.instance.contactCollider = eventCollider;
                                SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateEvent(true));
                                return false;
                            }
                            else if (isEnableLanding)
                            {
                                // Starting the landing stops whichever flight sound m_moveSeState
                                // says is playing and plays 573. PlacingPlayeresOnGround runs
                                // before the descent, using the spot IsEnableLanding stored this
                                // frame. isInvalid stays true until step 9.
                                SingletonMonoBehaviour<MainCameraManager>.instance.SetLandingAirshipParameter();
                                SingletonMonoBehaviour<MainCameraManager>.instance.SetLandingAirshipSpinCameraAngle(SPINANGLE_TIME, Ease.OutCubic);
                                m_saveCameraKeepFlag = SingletonMonoBehaviour<MainCameraManager>.instance.isKeepRadius;
                                SingletonMonoBehaviour<MainCameraManager>.instance.isKeepRadius = false;
                                if (m_moveSeState == MoveSeState.HoveringSe)
                                {
                                    SingletonMonoBehaviour<SoundManager>.instance.StopSe(574);
                                }
                                else if (m_moveSeState == MoveSeState.MoveSe)
                                {
                                    SingletonMonoBehaviour<SoundManager>.instance.StopSe(575);
                                }
                                
                                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(573);
                                airship.LandingAnimStart();
                                m_landingY = airship.transform.position.y;
                                PlacingPlayeresOnGround(airship.transform);
                                airship.groundHeight = m_groundY;
                                airship.isInvalid = true;
                                m_state++;
                            }
                        }
                        else if (SingletonMonoBehaviour<GameManager>.instance.isInputMoon)
                        {
                            //月に行く
                            if (isEnabelMoon && eventCollider == null)
                            {
                                // Moon input is ignored while an access event is in range, even if
                                // the moon trip is available. Step 100 opens the confirmation.
                                m_state = 100;
                            }
                        }
                        break;
                    //着陸中
                    case 7:
                        // Descends from m_landingY to m_groundY over LANDING_DESCENT_TIME,
                        // mirroring the rise. When the time is up, the party is taken off the ship
                        // and faded in over DEPLANING_FADE_TIME, and isAirshipRide is cleared.
                        m_time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                        float now_Height = Easing.Get(Ease.OutCubic, m_time, LANDING_DESCENT_TIME, m_landingY, m_groundY, 1.0f);
                        airship.transform.position = new Vector3(airship.transform.position.x, now_Height, airship.transform.position.z);
                        // たれカメラのアップに合わせて追従する高さを下げる補正を加える
                        SingletonMonoBehaviour<MainCameraManager>.instance.SetLandingAirshipMoveTraceOffset(m_time, LANDING_DESCENT_TIME, Ease.OutCubic);
                        if (m_time >= LANDING_DESCENT_TIME)
                        {
                            PlayeresLeavesShip();
                            SingletonMonoBehaviour<FieldPartyManager>.instance.SetFadeAlpha(0.0f, 1.0f, DEPLANING_FADE_TIME);
                            SingletonMonoBehaviour<FieldNpcManager>.instance.SetFadeAlpha(0.0f, 1.0f, DEPLANING_FADE_TIME);
                            m_time = 0f;
                            SingletonMonoBehaviour<FieldGimmickManager>.instance.isAirshipRide = false;
                            m_state++;
                        }
                        break;

                    //着陸中2
                    case 8:
                        // Waits for both the fade-in time and the controlled character's move to
                        // stop. That move is the MoveToXZ started in PlayeresLeavesShip, so this
                        // step can outlast DEPLANING_FADE_TIME.
                        m_time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                        if (m_time < DEPLANING_FADE_TIME) break;
                        if (SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter.transMoveCtrl.moving) break;

                        SingletonMonoBehaviour<UiManager>.instance.uiAnnounceWindow.Open(true);
                        SingletonMonoBehaviour<MainCameraManager>.instance.isKeepRadius = m_saveCameraKeepFlag;
                        m_time = 0f;
                        m_state++;
                        break;

                    case 9:
                        // Final cleanup resets the ship's ground height, height-rate flag and
                        // isInvalid, stops 573 and resets the camera. It then turns the party's
                        // nav agents back on and ends the ride by returning true.
                        airship.groundHeight = 0.0f;
                        airship.isEnableHeightRate = false;
                        airship.isInvalid = false; //当たり判定を有効にする
                        SingletonMonoBehaviour<SoundManager>.instance.StopSe(573);
                        SingletonMonoBehaviour<MainCameraManager>.instance.ResetAirshipParameter();

                        //FieldPartyの動きを戻す
                        SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(true);
                        return true;

                    // Moon trip steps 100 to 108: confirm, turn, fly the scripted path while
                    // fading to white, then change scene. Step 100 opens the yes/no window with
                    // static text FLD0301, and step 101 polls it until it closes.
                    case 100:
                        UiCommon.ShowYesNoSelectWindow(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD0301"));
                        m_state++;
                        break;
                    
                    case 101:
                        if (UiCommon.IsYesNoSelectWindowShowing()) break;
                        
                        // Any answer that is not No counts as going ahead. No returns to steering
                        // without touching the ship or camera.
                        if (UiCommon.IsSelectNo())
                        {
                            // 移動処理に戻る
                            m_state = (int)State.Move;
                        }
                        else
                        {
                            m_state++;
                        }
                        
                        break;

                    //目標地点までの方向へ回頭させる
                    case 102:
                        
                        // The camera target is cleared so the camera does not follow the ship as
                        // it turns and flies off. The position and yaw are kept so Uninitialize
                        // can restore them.
                        SingletonMonoBehaviour<MainCameraManager>.instance.ClearTarget();
                        
                        m_keepAirshipPosition = airship.transform.position;
                        m_keepAirshipRotY = airship.transform.eulerAngles.y;
                        m_isKeepAirshipPosition = true;

                        airship.movingToMoon = true;
                        var moveVec = new Vector3(0, 0, 1);
                        // The ship turns toward a point one unit along +Z from itself at
                        // DIR_NORTH_SPIN_SPEED. isInvalid stays set for the rest of the trip, and
                        // minimap markers stop updating when the minimap window exists.
                        airship.transMoveCtrl.SpinToPos(DIR_NORTH_SPIN_SPEED, (airship.transform.position + moveVec).x, (airship.transform.position + moveVec).z, true,false);
                        airship.isInvalid = true;

                        if (SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow != null)
                        {
                            SingletonMonoBehaviour<UiManager>.instance.uiMinimapWindow.disableUpdateMarkerPosition = true;
                        }
                        
                        m_state++;
                        break;
                    
                    case 103:
                        // Step 103 waits for the turn to end. Step 104 then switches from 574 to
                        // 575 only when the hover sound was playing, and leaves m_moveSeState as
                        // it was.
                        if (airship.transMoveCtrl.spinning) break;
                        m_time = 0f;
                        m_state++;
                        break;

                    case 104:
                        m_time = 0f;
                        m_state++;
                        
                        if (m_moveSeState == MoveSeState.HoveringSe)
                        {
                            SingletonMonoBehaviour<SoundManager>.instance.StopSe(574);
                            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(575);
                        }
                        break;

                    //指定のY軸方向へ移動させる　回頭終了でここに来る
                    case 105:
                        
                        // The path is fixed relative to where the turn ends. With the ship at (x,
                        // y, z), the control points are (x+2.5, y, z+40) and (x+10, y, z+60) and
                        // the end is (x+20, y, z+100), all at the same height. The move runs at
                        // MOVE_SPEED_TO_MOON with InCubic easing.
                        var nextMoonPos = new Vector3(airship.transform.position.x + DISTANCE_SHIP_TO_MOON_X, airship.transform.position.y, airship.transform.position.z + DISTANCE_SHIP_TO_MOON_Z);
                        var controllPos1 = new Vector3(airship.transform.position.x + 2.5f, airship.transform.position.y, airship.transform.position.z + 40.0f);
                        var controllPos2 = new Vector3(airship.transform.position.x + 10.0f, airship.transform.position.y, airship.transform.position.z + 60.0f);
                        airship.transMoveCtrl.MoveToPos(MOVE_SPEED_TO_MOON, nextMoonPos, controllPos1, controllPos2, true, false, null, null, Ease.InCubic);
                        m_state++;
                        break;

                    //フェードする前の余韻
                    case 106:
                        // After 1.5 seconds of flight a white fade from 0 to 1 starts.
                        // Mathf.Max(0, 0.5f) always yields 0.5, so the fade lasts half a second.
                        m_time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                        if(m_time < WAIT_MOVE_TO_MOON_TIME) break;

                        float fade_time = Mathf.Max(0, 0.5f);
                        SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskBack.StartFade(0.0f, 1.0f, fade_time, Color.white, Color.white);
                        m_state++;
                        break;
                        
                    case 107:
                        // Step 107 waits until both the flight and the white fade have finished,
                        // whichever ends later.
                        if (airship.transMoveCtrl.moving) break;
                        if (SingletonMonoBehaviour<UiManager>.instance.uiFadeMaskBack.fading) break;
                        m_state++;
                        break;

                    //シーン移動
                    case 108:
                        // The destination depends on event value 2005 in save data: above zero
                        // picks the first map ID, anything else the second, both with jump point
                        // MJP_TO_01. The ship is still at the end of its path here; Uninitialize
                        // moves it back to the position kept in step 102.
                        airship.movingToMoon = false;
                        SingletonMonoBehaviour<SoundManager>.instance.StopSe(575);
                        
                        // 月マップに移動可能か
                        if(SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2005) > 0)
                        {
                            SingletonMonoBehaviour<GameManager>.instance.ChangeScene("ma_0502_11", "MJP_TO_01", ExcelDefine.MapJumpExitType.None);
                        }
                        else
                        {
                            SingletonMonoBehaviour<GameManager>.instance.ChangeScene("ma_0411_01", "MJP_TO_01", ExcelDefine.MapJumpExitType.None);
                        }
                        return true;
            }

            // Only steps that break out of the switch reach this, so a step that returns early
            // leaves the world map clock unchanged for that frame.
            if (SceneChangeManager.isWorldMap)
                SingletonMonoBehaviour<GameManager>.instance.ForwardGameTime();
            return false;
        }
        
        /// <summary>
        /// Steers the ship from stick or virtual pad input and switches between sounds 574 and 575
        /// as input stops and starts. It also wraps the position at the map bounds and keeps the
        /// camera on the ship. When deltaTime is zero or negative nothing happens, not even a sound
        /// swap.
        /// </summary>
        void InputMove()
        {
            if (SingletonMonoBehaviour<GameManager>.instance.deltaTime <= 0)
                return;

            Vector2 inputDir = SingletonMonoBehaviour<UiManager>.instance.GetStickInputDeviceOrVirtual(true,true);
            if (inputDir.magnitude <= 0f)
            {
                if (m_moveSeState != MoveSeState.HoveringSe)
                {
                    SingletonMonoBehaviour<SoundManager>.instance.StopSe(575);
                    SingletonMonoBehaviour<SoundManager>.instance.PlaySe(574);
                    m_moveSeState = MoveSeState.HoveringSe;
                }
                return;
            }
            
            if (m_moveSeState != MoveSeState.MoveSe)
            {
                SingletonMonoBehaviour<SoundManager>.instance.StopSe(574);
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(575);
                m_moveSeState = MoveSeState.MoveSe;
            }

            // Normalizing makes a partial or diagonal push move at full speed; only the input's
            // direction is kept.
            inputDir.Normalize();

            //カメラを加味して入力値を変換
            Vector3 imputPos = SingletonMonoBehaviour<MainCameraManager>.instance.BlendStickInput(inputDir);
            FieldGimmickAirship airship = SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip;
            // The ship turns toward one blended input step ahead of itself at speed 540, while the
            // translation below moves it directly.
            airship.transMoveCtrl.SpinToPos(540, (airship.transform.position + imputPos).x, (airship.transform.position + imputPos).z, true, false);

            //移動
            var velocity = imputPos * 25.0f * SingletonMonoBehaviour<GameManager>.instance.deltaTime; //秒移動量を算出
            // With deltaTime 0.02, a unit-length blended vector moves the ship 25 × 0.02 = 0.5
            // units this frame; the wrap below then works on the moved position.
            airship.transform.position += velocity;

            //移動範囲外なら移動値を入れ替える
            if (m_rangeLT != Common.VECTOR3_ZERO && m_rangeRB != Common.VECTOR3_ZERO)
            {
                // Leaving one edge re-enters at the opposite edge by adding or subtracting |LT| +
                // |RB| per axis, which equals the span when the corners lie on opposite sides of
                // zero. For example, with LT.x -500 and RB.x 500 the span is 1000, and x -503
                // becomes 497. On Z, LT holds the larger value, so going above LT.z subtracts the
                // span.
                var pos = airship.transform.position;
                if (pos.x < m_rangeLT.x) pos.x += Mathf.Abs(m_rangeLT.x) + Mathf.Abs(m_rangeRB.x);
                if (pos.z > m_rangeLT.z) pos.z -= Mathf.Abs(m_rangeLT.z) + Mathf.Abs(m_rangeRB.z);
                if (pos.x > m_rangeRB.x) pos.x -= Mathf.Abs(m_rangeLT.x) + Mathf.Abs(m_rangeRB.x);
                if (pos.z < m_rangeRB.z) pos.z += Mathf.Abs(m_rangeLT.z) + Mathf.Abs(m_rangeRB.z);
                airship.transform.position = pos;
            }

            // The camera target is set after the wrap, so it receives the final position.
            SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(airship.transform, true);
        }
 
        // 飛行船に降りられるかどうか
        bool IsEnableLanding()
        {
            // Asks the airship for a landing spot using its sphere radius plus the controller's
            // capsule radius, and the nav obstacle center (zero when there is no NavMeshObstacle).
            // Only a successful check overwrites m_groundY and m_playerGroundPos; a failed one
            // leaves the last values and returns false.
            var airship = SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip;
            var player = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
            var airshipRideRadius = airship.GetComponent<SphereCollider>().radius;
            Vector3 landingPos = new Vector3();
            Vector3 playerGroundPos = new Vector3();
            
            var navMeshObs = airship.GetComponent<NavMeshObstacle>();
            var navMeshObsCenter = navMeshObs != null ? navMeshObs.center : Vector3.zero;
            var readyLanding = airship.IsEnableLanding(airship.transform.position, airshipRideRadius + player.capsuleCollider.radius, airshipRideRadius, navMeshObsCenter, out landingPos, out playerGroundPos);
            if (readyLanding)
            {
                m_groundY = landingPos.y;
                m_playerGroundPos = playerGroundPos;
            }
            return readyLanding;
        }

        // プレイヤーたちを地面に配置する
        void PlacingPlayeresOnGround(Transform airshipTrans)
        {
            // 飛行船のトランスフォームのY値を一時的に退避
            var airshipGroundHeight = airshipTrans.position.y;

            // プレイヤーを地面に配置
            airshipTrans.SetPositionY(m_playerGroundPos.y);
            // The ship's Y is moved to m_playerGroundPos.y only for this placement. The controller
            // takes the ship's position and rotation, and PlacementManager places each companion
            // relative to the ship transform. The Y is restored at the end, so the ship starts its
            // descent from its own height. The camera switches to the controller over 0.5 seconds.
            var carryCharacterList = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList;
            var contoroller = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
            contoroller.SetPosition(airshipTrans.position);
            contoroller.transform.rotation = airshipTrans.rotation;
            for (var i = 0; i<carryCharacterList.Count; ++i)
            {
                var chara = carryCharacterList[i];
                if (chara == contoroller)
                {
                    //カメラもここで動かす
                    SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(chara.transform, 0.5f, false, Ease.OutCubic);
                    continue;
                }
                //移動先から算出 確実なデータであると信じたい
                chara.SetPosition(PlacementManager.GetPlayerPlacementPosition(airshipTrans, chara.characterIndex)); //降りる位置はズレを直す
                chara.transform.rotation = airshipTrans.rotation;
            }

            // 飛行船のトランスフォームのY値を前退避した値で戻す
            airshipTrans.SetPositionY(airshipGroundHeight);
        }

        // プレイヤーたちを船から降ろす
        void PlayeresLeavesShip()
        {
            // Finds where the controller leaves the ship, using NavMesh raycasts rather than
            // paths, and places companions around that spot. The probe radius is the ship sphere
            // radius plus 2.5 times the controller's capsule radius.
            var airship = SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip;
            var player = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
            var airshipRideRadius = airship.GetComponent<SphereCollider>().radius;
            var landingRadius = airshipRideRadius + player.GetComponent<CapsuleCollider>().radius*2.5f;
            
            Vector3 spwnPos = player.transform.position;

            float rotY = 0;
            
            // The scan climbs in 2-unit steps. With LANDING_CHECK_Y_MAX 40 and MIN 0, checkRange
            // is 20 + 1 = 21, the start height is 40 − 42 = −2, and the loop tests −2, 0, 2 … 38.
            int checkRange = (int)((FieldGimmickAirship.LANDING_CHECK_Y_MAX - FieldGimmickAirship.LANDING_CHECK_Y_MIN)/2.0f)+1;
            int mask = Common.GetNavMeshAreaMask(Walkable.walkableName);
            // Fallback if no probe succeeds: the controller's full current position, including Y.
            // Only X and Z are replaced when a probe succeeds.
            m_playerGroundPos = spwnPos; //最終手段はとりあえず着陸した場所

            //飛んでいる飛行船の下から出ると不動オブジェクトに吸われる、そのためはるか上から開始する
            spwnPos.y = FieldGimmickAirship.LANDING_CHECK_Y_MAX - checkRange * 2.0f; //最大計算からNavMesh2つぶん引いている余裕を持たせる
            
            // At each height, the point 2 units straight below the center must hit the walkable
            // area, or that height is skipped. Five points at landingRadius are then probed in
            // order: ship forward, world right, back, left and forward. The first whose area cost
            // is at most Walkable.walkableCost becomes the spot, facing the ship yaw, 90, 180, −90
            // or 0 respectively.
            NavMeshHit hit = new NavMeshHit();

            //この降りる処理の時点ではまだ階段のナビメッシュがないので別方法にする
            for (var t = 0; t<checkRange; ++t, spwnPos.y += 2.0f)
            {
                //着陸位置から上下左右四方向へ半径分離れる
                //中心にナビメッシュがない可能性があるので事前に確認する
                var pos1 = spwnPos;
                var end1 = new Vector3(pos1.x, pos1.y - 2.0f, pos1.z);
                NavMesh.Raycast(pos1, end1, out hit, ~0);
                if (hit.mask != mask) continue;

                //降り位置が壁に埋まる場合はnavMeshCtrlでとって対処する
                var rayPos1 = spwnPos + (airship.transform.forward * landingRadius);
                var rayEnd1 = new Vector3(rayPos1.x, rayPos1.y - 2.0f, rayPos1.z);
                // navMeshCtrl.RayCast receives only the lower end point. A hit whose mask is zero
                // is skipped for that direction.
                player.navMeshCtrl.RayCast(rayEnd1, out hit);

                //Rayが当たっていない可能性あり
                if (hit.mask != 0)
                {
                    // The hit mask is turned into an area name and then an area index so its cost
                    // can be compared with the walkable cost; costlier areas are rejected.
                    var name = Common.GetNavMeshAreaName(hit.mask);
                    var areaIndex = NavMesh.GetAreaFromName(name);
                    var areaCost = NavMesh.GetAreaCost(areaIndex);
                    if (areaCost <= Walkable.walkableCost)
                    {
                        m_playerGroundPos.x = hit.position.x; //着陸位置
                        m_playerGroundPos.z = hit.position.z; //着陸位置
                        rotY = airship.transform.rotation.eulerAngles.y;
                        break;
                    }
                }
                
                var rayPos2 = spwnPos + (Vector3.right * landingRadius);
                var rayEnd2 = new Vector3(rayPos2.x, rayPos2.y - 2.0f, rayPos2.z);
                player.navMeshCtrl.RayCast(rayEnd2, out hit);

                //Rayが当たっていない可能性あり
                if (hit.mask != 0)
                {
                    var name = Common.GetNavMeshAreaName(hit.mask);
                    var areaIndex = NavMesh.GetAreaFromName(name);
                    var areaCost = NavMesh.GetAreaCost(areaIndex);
                    if (areaCost <= Walkable.walkableCost)
                    {
                        //今埋まっている場所と近すぎなければ他の場所に降りる
                        if (Vector2.Distance(new Vector2(hit.position.x, hit.position.z), new Vector2(spwnPos.x, spwnPos.z)) >= landingRadius)
                        {
                            m_playerGroundPos.x = hit.position.x; //着陸位置
                            m_playerGroundPos.z = hit.position.z; //着陸位置
                            rotY = 90;
                            break;
                        }
                    }

                }
                
                var rayPos3 = spwnPos + (Vector3.back * landingRadius);
                var rayEnd3 = new Vector3(rayPos3.x, rayPos3.y - 2.0f, rayPos3.z);
                player.navMeshCtrl.RayCast(rayEnd3, out hit);

                //Rayが当たっていない可能性あり
                if (hit.mask != 0)
                {
                    var name = Common.GetNavMeshAreaName(hit.mask);
                    var areaIndex = NavMesh.GetAreaFromName(name);
                    var areaCost = NavMesh.GetAreaCost(areaIndex);
                    if (areaCost <= Walkable.walkableCost)
                    {
                        m_playerGroundPos.x = hit.position.x; //着陸位置
                        m_playerGroundPos.z = hit.position.z; //着陸位置
                        rotY = 180.0f;
                        break;
                    }
                }
                
                var rayPos4 = spwnPos + (Vector3.left * landingRadius);
                var rayEnd4 = new Vector3(rayPos4.x, rayPos4.y - 2.0f, rayPos4.z);
                player.navMeshCtrl.RayCast(rayEnd4, out hit);

                //Rayが当たっていない可能性あり
                if (hit.mask != 0)
                {
                    var name = Common.GetNavMeshAreaName(hit.mask);
                    var areaIndex = NavMesh.GetAreaFromName(name);
                    var areaCost = NavMesh.GetAreaCost(areaIndex);
                    if (areaCost <= Walkable.walkableCost)
                    {
                        m_playerGroundPos.x = hit.position.x; //着陸位置
                        m_playerGroundPos.z = hit.position.z; //着陸位置
                        rotY = -90.0f;
                        break;
                    }
                }
                
                var rayPos5 = spwnPos + (Vector3.forward * landingRadius);
                var rayEnd5 = new Vector3(rayPos5.x, rayPos5.y - 2.0f, rayPos5.z);
                player.navMeshCtrl.RayCast(rayEnd5, out hit);

                //Rayが当たっていない可能性あり
                if (hit.mask != 0)
                {
                    var name = Common.GetNavMeshAreaName(hit.mask);
                    var areaIndex = NavMesh.GetAreaFromName(name);
                    var areaCost = NavMesh.GetAreaCost(areaIndex);
                    if (areaCost <= Walkable.walkableCost)
                    {
                        m_playerGroundPos.x = hit.position.x; //着陸位置
                        m_playerGroundPos.z = hit.position.z; //着陸位置
                        rotY = 0f;
                        break;
                    }
                }
            }
           
            // コントローラキャラクタ補正
            player.MoveToXZ(SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_fieldWalkSpeed, m_playerGroundPos.x, m_playerGroundPos.z);
            Vector3 playerPos = player.transform.position;
            player.transform.SetPosition(m_playerGroundPos.x, playerPos.y, m_playerGroundPos.z);
            player.transform.SetLocalEulerAngles(0, rotY, 0);
            
            //同行者補正
            float dir = 0;
            float dst = 0;
            // Companion offsets stay 0 unless a floor is active and its machinery condition is not
            // CharacterOnly; in that case the machinery back and side distances come from the
            // global field data.
            if (SingletonMonoBehaviour<GameManager>.instance.activeFloorData != null)
            {
                if (SingletonMonoBehaviour<GameManager>.instance.activeFloorData.m_machineryCondition != (int)ExcelDefine.MachineryCondition.CharacterOnly)
                {
                    //マシナリー補正をかける
                    dir = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_partyBackDistanceOnMachinery;
                    dst = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_partySideDistanceOnMachinery;
                }
            }

            //同行者が地面にいない場合別の場所に配置する
            for (var i = 0; i<SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; ++i)
            {
                var chara = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
                
                //２人目以降で確認
                if(chara == player) continue;

                var notOnTheGround = false;
                landingRadius = chara.GetComponent<CapsuleCollider>().radius*1.25f;
                var spwnCharaPos = PlacementManager.GetPlayerPlacementPosition(player.transform, chara.characterIndex, dir, dst);

                // The agent is turned on before the scan. A companion with a hit has it turned off
                // and is moved to the hit's XZ; one without a hit keeps its agent on and stays
                // where it is. notOnTheGround is true when a hit was found.
                chara.navMeshCtrl.SetAgentEnable(true);
                spwnPos = spwnCharaPos;
                spwnPos.y = FieldGimmickAirship.LANDING_CHECK_Y_MAX;
                checkRange = (int)((FieldGimmickAirship.LANDING_CHECK_Y_MAX - FieldGimmickAirship.LANDING_CHECK_Y_MIN)/2.0f)+1;
                mask = Common.GetNavMeshAreaMask(Walkable.walkableName);

                //この降りる処理の時点ではまだ階段のナビメッシュがないので別方法にする
                for (var t = 0; t<checkRange; ++t, spwnPos.y -= 2.0f)
                {
                    //中心にナビメッシュがない可能性があるので事前に確認する
                    var rayPos1 = spwnPos + (player.transform.forward * landingRadius);
                    var rayEnd1 = new Vector3(rayPos1.x, rayPos1.y - 2.0f, rayPos1.z);
                    NavMesh.Raycast(rayPos1, rayEnd1, out hit, ~0);
                    if (hit.mask != mask) continue;
                    
                    spwnCharaPos = hit.position;
                    notOnTheGround = true;
                    break;
                }

                if (!notOnTheGround) continue;
                
                //ワープで動かす
                chara.navMeshCtrl.SetAgentEnable(false);
                chara.MoveToXZ(SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_fieldWalkSpeed, spwnCharaPos.x, spwnCharaPos.z);
            }
            // Puts the controller back at the position read before the temporary placement; the
            // yaw set above is kept.
            player.transform.SetPosition(playerPos.x, playerPos.y, playerPos.z); //更新
        }

        public override void OnActivate(int prevState)
        {
            // Repeats the AirshipStart notice sent by Initialize when this state is activated
            // again; prevState is not used.
            SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.AirshipStart);
        }

        /// <summary>
        /// Stops all three flight sounds, whatever step the ride stopped in, and restores the ship
        /// to the position kept in step 102 if the moon trip got that far. It then saves the
        /// airship, closes the steering UI, writes -1 as the saved state ID, sends AirshipEnd and
        /// returns null.
        /// </summary>
        public override BaseState Uninitialize()
        {
            SingletonMonoBehaviour<SoundManager>.instance.StopSe(573);
            SingletonMonoBehaviour<SoundManager>.instance.StopSe(574);
            SingletonMonoBehaviour<SoundManager>.instance.StopSe(575);
            
            var airship = SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip;
            if (airship != null && m_isKeepAirshipPosition)
            {
                airship.transform.SetPosition(m_keepAirshipPosition.x, m_keepAirshipPosition.y, m_keepAirshipPosition.z);
                airship.transform.SetEulerAnglesY(m_keepAirshipRotY);
            }
            
            SingletonMonoBehaviour<SaveDataManager>.instance.SaveAirship();
            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
            SingletonMonoBehaviour<UiManager>.instance.uiVirtualPad.SetActiveActionButton(false);
            SingletonMonoBehaviour<UiManager>.instance.uiLocationNameWindow.Close();
            SingletonMonoBehaviour<SaveDataManager>.instance.mainSceneState = -1;
            SingletonMonoBehaviour<GameManager>.instance.Notify(Notification.AirshipEnd);
            return null;
        }
        /// <summary>
        /// Initialize also writes this ID into save data.
        /// </summary>
        public override int GetState(){ return STATE_AIRSHIP; }
    }
}
