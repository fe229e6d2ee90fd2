/*
 * Spawns a player model under this object and moves it over the NavMesh by stick input while the
 * main camera follows. Start instantiates the model, adds a NavMeshAgent and a NavMeshController
 * with automatic movement stopped, reads the run speed from a master asset and calls CameraInit.
 * CameraInit applies per-scene camera settings and sets this object as the camera target. Update
 * then turns the stick direction into a camera-relative, frame-scaled step and passes it to the
 * controller.
 */
using UnityEngine;
using Garveto;
using UnityEngine.SceneManagement;


namespace Garveto
{
    public class WalkthroughCharacter : BaseMonoBehaviour
    {
        // 操作キャラクター
        [SerializeField]
        GameObject m_characterObject = null;

        // 移動
        private NavMeshController m_navCtrl;

        // カメラ
        private const float DEFAULT_TRACE_DISTANCE = 26.0f;               //！<追尾距離デフォルト値
        private const float DEFAULT_FIELD_OF_VIEW = 25.0f;                //！<画角デフォルト値
        private readonly Vector3 DEFAULT_TRACE_OFFSET = new Vector3( 0.0f, 1.0f, 0.0f );                        //！<追尾注視点のオフセット
        private readonly Vector3 DEFAULT_CAMERA_ANGLE = new Vector3( 45.0f, 0.0f, 0.0f );                        //！<カメラ角度デフォルト値

        // マスタ
        private readonly string objectPath = "ScriptableObject/";
        /// <summary>
        /// Units per second from the field master, set in Start; Update scales it by frame time.
        /// </summary>
        private float m_moveSpeed = 0.0f;


        void Start()
        {
            GameObject o = Instantiate( m_characterObject );
            o.transform.parent = this.gameObject.transform;

            // 移動
            this.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();

            // The NavMeshAgent is added just before this, so it is already on the object when the
            // controller is added and initialized.
            m_navCtrl = this.gameObject.AddComponent<NavMeshController>();
            m_navCtrl.InitializeAgent(
                    1.0f,
                    2.0f, 
                    FieldCharacter.GetNavMeshAreaMask( true, true ),
                    50,
                    UnityEngine.AI.ObstacleAvoidanceType.MedQualityObstacleAvoidance );

            m_navCtrl.SetAgentEnable( true );
            // Automatic movement is stopped; in this class position changes come from AddPosition
            // in Update.
            m_navCtrl.StopAutoMove();

            MstGlobalFieldData global_field_data =
                Resources.Load<MstGlobalFieldData>( objectPath + "MstGlobalFieldData" );
            // Only the first entry of the first sheet is read.
            m_moveSpeed = global_field_data.m_sheets[0].m_list[0].m_fieldRunSpeed;

            // カメラ
            CameraInit();
        }


        void Update()
        {
            Vector2 stickDir = GetStickInputDeviceOrVirtual();
            // A magnitude cannot be negative, so this returns only for exactly zero input, which
            // leaves the character still.
            if ( stickDir.magnitude <= 0.0f ) { return; }

            // 距離補正
            stickDir.Normalize();

            Vector3 direction = SingletonMonoBehaviour<MainCameraManager>.instance.BlendStickInput( stickDir );

            // キャラの移動
            bool isDash = SingletonMonoBehaviour<InputDeviceManager>.instance.isRepeatR2;
            // E.g. a speed of 4, dash held and a frame time of 0.02 give a step of 4 * 2 * 0.02 =
            // 0.16 units along the camera-relative direction.
            Vector3 moveVec = direction *
                              m_moveSpeed *
                              ( isDash ? 2 : 1 ) *
                              SingletonMonoBehaviour<GameManager>.instance.deltaTime;

            m_navCtrl.AddPosition( ref moveVec );
        }


        // カメラの追跡先設定.
        private void CameraInit()
        {
            MstFloorData map_data = Resources.Load<MstFloorData>( objectPath + "MstFloorData" );
            // Stays null if the asset is missing or no id matches, and then only the camera target
            // is set.
            MstFloorData.Param field_data = null;
            string field_name = SceneManager.GetActiveScene().name;

            // マップごとのカメラ制御
            if( map_data != null )
            {
                for( int i = 0; i < map_data.m_sheets[0].m_list.Count; i++ )
                {
                    // シーン名は後ろにLvが付くので、前方一致で判定
                    if( field_name.StartsWith( map_data.m_sheets[0].m_list[i].m_id ) )
                    {
                        // There is no break, so the last matching row wins; e.g. a scene named
                        // "Field01Lv2" matches the id "Field01". Per axis, a 0 offset or a 9999
                        // angle falls back to the DEFAULT constants, as does a distance or field
                        // of view of 0 or less.
                        field_data = map_data.m_sheets[0].m_list[i];
                    }
                }
            }

            // マスタ設定値があったら適用
            if( field_data != null ) 
            {
                // オフセット
                SingletonMonoBehaviour<MainCameraManager>.instance.traceOffset = new Vector3( 
                        field_data.m_cameraOffsetX == 0.0f ? DEFAULT_TRACE_OFFSET.x : field_data.m_cameraOffsetX,
                        field_data.m_cameraOffsetY == 0.0f ? DEFAULT_TRACE_OFFSET.y : field_data.m_cameraOffsetY,
                        field_data.m_cameraOffsetZ == 0.0f ? DEFAULT_TRACE_OFFSET.z : field_data.m_cameraOffsetZ );

                // カメラの移動座標.
                SingletonMonoBehaviour<MainCameraManager>.instance.cameraAngle = new Vector3( 
                        field_data.m_cameraAngleX == 9999.0f ? DEFAULT_CAMERA_ANGLE.x : field_data.m_cameraAngleX,
                        field_data.m_cameraAngleY == 9999.0f ? DEFAULT_CAMERA_ANGLE.y : field_data.m_cameraAngleY,
                        field_data.m_cameraAngleZ == 9999.0f ? DEFAULT_CAMERA_ANGLE.z : field_data.m_cameraAngleZ );

                //! <追尾距離
                SingletonMonoBehaviour<MainCameraManager>.instance.SetTraceDistance( field_data.m_cameraDistance <= 0.0f ? 
                        DEFAULT_TRACE_DISTANCE : field_data.m_cameraDistance, 0.0f );

                //! <画角
                SingletonMonoBehaviour<MainCameraManager>.instance.SetFieldOfView( field_data.m_fieldOfView <= 0.0f ?
                        DEFAULT_FIELD_OF_VIEW : field_data.m_fieldOfView );
            }

            // 追跡先設定
            SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget( this.gameObject.transform, true );
        }


        // スティック入力
        public Vector2 GetStickInputDeviceOrVirtual( bool leftStick = true, bool includeUiAlalogStick = true )
        {
            // leftStick picks the left or the right axes of the input manager; both components
            // always come from the same stick.
            float x = leftStick ? SingletonMonoBehaviour<InputDeviceManager>.instance.inputLeftHorizontal :
                SingletonMonoBehaviour<InputDeviceManager>.instance.inputRightHorizontal;

            float y = leftStick ? SingletonMonoBehaviour<InputDeviceManager>.instance.inputLeftVertical :
                SingletonMonoBehaviour<InputDeviceManager>.instance.inputRightVertical;

            return new Vector2( x, y );
        }
    }
}
