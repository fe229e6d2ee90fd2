/*
 * Runs the one main camera as a follow camera. Each LateUpdate moves a look-at point toward a
 * traced transform and places the camera behind that point at the configured Euler angle, offset
 * and distance. It then clamps the result into lock bounds from RenderManager, adds shake and
 * reports camera cuts to the render side. Motion goes through a TransformMoveController on the
 * camera object, either by speed or over a fixed time, and m_isMoveOnTime decides which of the two
 * the per-frame trace uses. Most members read the camera, its transform or its move controller,
 * which Initialize sets up. Presets for default, world map, title and airship scenes and per-floor
 * data from GameManager replace the offset, angle, distance, field of view and clip planes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Garveto
{
	/// <summary>
	/// The attribute allows one manager per GameObject. The camera this manager adopts or creates
	/// is reparented under this object, beside the unlock helper made in Awake.
	/// </summary>
	[DisallowMultipleComponent]
	public sealed class MainCameraManager : SingletonMonoBehaviour<MainCameraManager>
	{
		/// <summary>
		/// Added to the look-at point before stepping back along the view direction, so the camera
		/// aims one unit above the point it follows.
		/// </summary>
		public static readonly Vector3 DEFAULT_TRACE_OFFSET = new Vector3(0f, 1f, 0f);

		/// <summary>
		/// SetTitleParameter assigns this straight to the camera's world position, so it is an
		/// absolute position rather than an offset from a look-at point.
		/// </summary>
		private static readonly Vector3 TITLE_TRACE_OFFSET = new Vector3(0f, 1.5f, -55.175f);

		private static readonly Vector3 WORLD_TRACE_OFFSET = new Vector3(0f, 1f, 0f);

		/// <summary>
		/// A negative y puts the aim point four units below the look-at point while the airship
		/// offset is in use.
		/// </summary>
		private static readonly Vector3 AIRSHIP_TRACE_OFFSET = new Vector3(0f, -4f, 0f);

		/// <summary>
		/// Euler angles in degrees. A positive x pitches the view downward, so 45 looks down at the
		/// target from above and behind.
		/// </summary>
		private static readonly Vector3 DEFAULT_CAMERA_ANGLE = new Vector3(45f, 0f, 0f);

		/// <summary>
		/// A negative pitch tilts the title view slightly upward.
		/// </summary>
		private static readonly Vector3 TITLE_CAMERA_ANGLE = new Vector3(-8.5f, 0f, 0f);

		private static readonly Vector3 WORLD_CAMERA_ANGLE = new Vector3(32f, 0f, 0f);

		private static readonly Vector3 AIRSHIP_CAMERA_ANGLE = new Vector3(18f, 0f, 0f);

		/// <summary>
		/// Scaling by this zeroes the y component, which flattens a direction onto the horizontal
		/// plane.
		/// </summary>
		private static readonly Vector3 PLUS_VECTOR = new Vector3(1f, 0f, 1f);

		/// <summary>
		/// Field of view values are in degrees. The default and world-map values are equal, so both
		/// branches that choose between them give 25.
		/// </summary>
		private const float DEFAULT_FIELD_OF_VIEW = 25f;

		private const float TITLE_FIELD_OF_VIEW = 21f;

		private const float WORLD_FIELD_OF_VIEW = 25f;

		/// <summary>
		/// Near and far clip plane presets. The world-map branch of ResetFloorParameter falls back
		/// to the same far plane of 100.
		/// </summary>
		private const float DEFAULT_NEAR_CLIP_PLANE = 0.1f;

		private const float DEFAULT_FAR_CLIP_PLANE = 100f;

		private const float TITLE_NEAR_CLIP_PLANE = 0.1f;

		private const float TITLE_FAR_CLIP_PLANE = 1000f;

		private const float AIRSHIP_NEAR_CLIP_PLANE = 0.1f;

		private const float AIRSHIP_FAR_CLIP_PLANE = 200f;

		private const int DEFAULT_CAMERA_DEPTH = 0;

		/// <summary>
		/// Distance from the aim point back to the camera along the reversed view direction, for
		/// each scene type.
		/// </summary>
		private const float DEFAULT_TRACE_DISTANCE = 26f;

		private const float WORLD_TRACE_DISTANCE = 60f;

		private const float AIRSHIP_TRACE_DISTANCE = 80f;

		/// <summary>
		/// Horizontal dead zone: the target may wander this far from the look-at point before the
		/// look-at point starts to follow.
		/// </summary>
		private const float DEFAULT_KEEP_RADIUS_VAL = 0.5f;

		private const float WORLD_KEEP_RADIUS_VAL = 0.5f;

		/// <summary>
		/// Length in seconds of the distance blend that ResetParameter and ResetAirshipParameter
		/// arm.
		/// </summary>
		private const float TRACE_DISTANCE_TIME = 1f;

		/// <summary>
		/// Speed handed to MoveToPos on each trace frame. The lock clamp sets the live value to 0.
		/// </summary>
		private const float DEFAULT_CAMERA_MOVE_SPEED = 10f;

		private const float AIRSHIP_CAMERA_MOVE_SPEED = 25f;

		private const float CUT_DISTANCE = 10f;

		/// <summary>
		/// Serialized so it shows in the inspector. Initialize and the preset methods overwrite it.
		/// </summary>
		[SerializeField]
		private Vector3 m_traceOffset;

		[SerializeField]
		private Vector3 m_cameraAngle;

		/// <summary>
		/// Live distance. While a trace target exists, UpdateTraceTarget lerps it between
		/// m_traceDistanceStart and m_traceDistanceEnd.
		/// </summary>
		[SerializeField]
		private float m_traceDistance;

		/// <summary>
		/// Value that ResetClipPlane restores. SetNearClipPlane and SetFarClipPlane also write
		/// these fields, so every explicit set becomes the new default.
		/// </summary>
		[SerializeField]
		private float m_defaultNearClipPlane;

		[SerializeField]
		private float m_defaultFarClipPlane;

		private Camera m_mainCamera;

		private Transform m_transMainCamera;

		/// <summary>
		/// Added by Initialize. Every position move and spin of the camera is requested through
		/// this controller.
		/// </summary>
		private TransformMoveController m_transMoveCtrlCamera;

		/// <summary>
		/// A null value means nothing is followed and LateUpdate skips the trace step.
		/// </summary>
		private Transform m_transTraceTarget;

		/// <summary>
		/// Child of this object that copies the camera's local pose each LateUpdate before the lock
		/// clamp, so it keeps the pose without this frame's clamp.
		/// </summary>
		private GameObject m_unlockTransformObject;

		/// <summary>
		/// Set while a timed SetTarget move runs. UpdateTraceTarget uses it to reissue the move
		/// when the goal drifts.
		/// </summary>
		private bool m_isTargetTraceFromTime;

		/// <summary>
		/// The point the camera position is derived from in CalcCameraPosition. It is kept when the
		/// target is cleared.
		/// </summary>
		private Vector3 m_lookAtPosition;

		/// <summary>
		/// Camera position from the previous LateUpdate, used to detect cuts.
		/// </summary>
		private Vector3 m_oldPosition;

		/// <summary>
		/// Defaults to true. When set, LateUpdate clamps the camera into the lock bounds unless
		/// cameraLockInvalid is also set.
		/// </summary>
		private bool m_cameraLock = true;

		/// <summary>
		/// Turns off the clamp in CalcCameraLockedPosition while leaving cameraLock set. LateUpdate
		/// still records the locked positions.
		/// </summary>
		private bool m_cameraLockInvalid;

		/// <summary>
		/// Index into the lock bounds of the area the camera was last placed in. A value of -1
		/// means no area yet, and ActiveSceneChanged restores that value.
		/// </summary>
		private int m_cameraLockAreaIndex = -1;

		/// <summary>
		/// Area that was left on the last area change. It is the starting side of the bound blend.
		/// </summary>
		private int m_cameraLockAreaIndexOld = -1;

		private Vector3 m_lockedMainCameraPosition;

		private Vector3 m_lockedLookAtPosition;

		/// <summary>
		/// Seconds left in the bound blend after an area change. It counts down by GameManager
		/// delta time and starts at m_cameraLockTransitionTimeLength.
		/// </summary>
		private float m_cameraLockTransitionTime;

		private float m_cameraLockTransitionTimeLength;

		private bool m_initialized;

		/// <summary>
		/// Auto-shake phase in radians, kept within -π to π. The period in seconds and the vertical
		/// amplitude follow it.
		/// </summary>
		private float m_autoShakeRadian;

		private float m_autoShakeTime;

		private float m_autoShakeAmplitude;

		/// <summary>
		/// True while a timed move owns the camera. UpdateTraceTarget then stops issuing
		/// speed-based follow moves.
		/// </summary>
		private bool m_isMoveOnTime;

		/// <summary>
		/// Goal last handed to a timed move by MoveCameraPositionFromTime(float, Ease). It is
		/// compared with the freshly computed goal to detect drift.
		/// </summary>
		private Vector3 m_goalMovePosition;

		private bool m_isKeepRadius;

		private float m_cameraMoveSpeed = DEFAULT_CAMERA_MOVE_SPEED;

		/// <summary>
		/// Distance blend state. Time counts down from TimeMax to 0, and a TimeMax of 0 means no
		/// blend is running.
		/// </summary>
		private float m_traceDistanceStart;

		private float m_traceDistanceEnd;

		private float m_traceDistanceTime;

		private float m_traceDistanceTimeMax;

		/// <summary>
		/// Initialize adds one controller. The shake offsets of every entry are summed, but
		/// AddShake and StopShake touch only the first entry.
		/// </summary>
		private List<CameraShakeController> m_shakeControllerList = new List<CameraShakeController>(1);

		public Camera camera
		{
			get
			{
				return m_mainCamera;
			}
		}

		public Transform transCamera
		{
			get
			{
				return m_transMainCamera;
			}
		}

		public Transform transTraceTarget
		{
			get
			{
				return m_transTraceTarget;
			}
		}

		/// <summary>
		/// The helper object is created in Awake, so this is null only if that creation failed or
		/// the object was destroyed.
		/// </summary>
		public Transform transCameraUnlock
		{
			get
			{
				if (m_unlockTransformObject == null)
				{
					return null;
				}
				return m_unlockTransformObject.transform;
			}
		}

		private bool isTraceTarget
		{
			get
			{
				return m_transTraceTarget != null;
			}
		}

		public Vector3 traceOffset
		{
			get
			{
				return m_traceOffset;
			}
			set
			{
				m_traceOffset = value;
			}
		}

		public Vector3 cameraAngle
		{
			get
			{
				return m_cameraAngle;
			}
			set
			{
				m_cameraAngle = value;
			}
		}

		public float traceDistance
		{
			get
			{
				return m_traceDistance;
			}
			private set
			{
				m_traceDistance = value;
			}
		}

		public bool isKeepRadius
		{
			get
			{
				return m_isKeepRadius;
			}
			set
			{
				m_isKeepRadius = value;
			}
		}

		/// <summary>
		/// Dead-zone radius used by UpdateTraceTarget when isKeepRadius is set.
		/// </summary>
		public float keepRadiusVal { get; private set; }

		/// <summary>
		/// True from MoveToSetLookAtPosition or its timed variant until
		/// FinishMoveToSetLookAtPosition runs as the move callback.
		/// </summary>
		public bool movingToSetLookAtPosition { get; private set; }

		/// <summary>
		/// Projects the screen centre at depth traceDistance, which is the aim point when no clamp
		/// or shake moves the camera. At 1920x1080 the input is (960, 540, 26) with the default
		/// distance.
		/// </summary>
		public Vector3 screenCenterWorldPosition
		{
			get
			{
				Vector3 position = new Vector3(Screen.width / 2f, Screen.height / 2f, traceDistance);
				return camera.ScreenToWorldPoint(position);
			}
		}

		/// <summary>
		/// True if any shake controller is currently shaking.
		/// </summary>
		public bool isShake
		{
			get
			{
				for (int i = 0; i < m_shakeControllerList.Count; i++)
				{
					if (m_shakeControllerList[i].isShake)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool isShakeKeep
		{
			get
			{
				for (int i = 0; i < m_shakeControllerList.Count; i++)
				{
					if (m_shakeControllerList[i].isShakeKeep)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool moving
		{
			get
			{
				return m_transMoveCtrlCamera.moving;
			}
		}

		public bool spinning
		{
			get
			{
				return m_transMoveCtrlCamera.spinning;
			}
		}

		/// <summary>
		/// Counts camera jumps detected in LateUpdate and wraps to 0 before int.MaxValue.
		/// </summary>
		public int cutNumber { get; private set; }

		public bool cameraLock
		{
			get
			{
				return m_cameraLock;
			}
			set
			{
				m_cameraLock = value;
			}
		}

		public bool cameraLockInvalid
		{
			get
			{
				return m_cameraLockInvalid;
			}
			set
			{
				m_cameraLockInvalid = value;
			}
		}

		/// <summary>
		/// Writing this does not update m_cameraLockAreaIndexOld, so it does not start a bound
		/// blend.
		/// </summary>
		public int cameraLockAreaIndex
		{
			get
			{
				return m_cameraLockAreaIndex;
			}
			set
			{
				m_cameraLockAreaIndex = value;
			}
		}

		/// <summary>
		/// When cameraLock is set, LateUpdate rewrites this each frame with the clamped camera
		/// position.
		/// </summary>
		public Vector3 lockedMainCameraPosition
		{
			get
			{
				return m_lockedMainCameraPosition;
			}
			set
			{
				m_lockedMainCameraPosition = value;
			}
		}

		public Vector3 lockedLookAtPosition
		{
			get
			{
				return m_lockedLookAtPosition;
			}
			set
			{
				m_lockedLookAtPosition = value;
			}
		}

		public void EnableTransformMoveController()
		{
			m_transMoveCtrlCamera.enabled = true;
		}

		/// <summary>
		/// Clears both area indices so the next scene starts with no area chosen. Without this, the
		/// next scene's bounds would be clamped or blended using indices from the previous scene.
		/// </summary>
		private void ActiveSceneChanged(Scene oldScene, Scene newScene)
		{
			m_cameraLockAreaIndex = -1;
			m_cameraLockAreaIndexOld = -1;
		}

		/// <summary>
		/// The unlock helper is created here rather than in Initialize, so transCameraUnlock is
		/// available as soon as the component wakes.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			SceneManager.activeSceneChanged += ActiveSceneChanged;
			m_unlockTransformObject = new GameObject("MainCameraUnlockTransform");
			if (m_unlockTransformObject != null)
			{
				m_unlockTransformObject.transform.parent = base.transform;
			}
		}

		/// <summary>
		/// The order matters: trace first, then mirror the unclamped pose, then clamp, then shake,
		/// and then detect a cut on the final position before reporting it to rendering.
		/// </summary>
		private void LateUpdate()
		{
			if (isTraceTarget)
			{
				UpdateTraceTarget();
			}
			// This copy is made before the clamp below, so the helper holds the pose the trace
			// produced.
			if (m_unlockTransformObject != null)
			{
				m_unlockTransformObject.transform.localPosition = m_transMainCamera.localPosition;
				m_unlockTransformObject.transform.localRotation = m_transMainCamera.localRotation;
				m_unlockTransformObject.transform.localScale = m_transMainCamera.localScale;
			}
			// The clamp may also change the area index and zero m_cameraMoveSpeed inside
			// GetCameraLockedPosition.
			if (m_cameraLock && m_transMainCamera != null)
			{
				Vector3 position = m_transMainCamera.position;
				m_transMainCamera.position = CalcCameraLockedPosition(ref position);
				m_lockedMainCameraPosition = m_transMainCamera.position;
				m_lockedLookAtPosition = m_lookAtPosition;
			}
			// The phase advances 2π per auto-shake period. With a period of 2 s and a delta of
			// 0.016 s it gains about 0.0503 rad per frame. Subtracting 2π once past π keeps the
			// phase in range.
			if (m_autoShakeTime > 0f)
			{
				m_autoShakeRadian += Mathf.PI * 2f / m_autoShakeTime * SingletonMonoBehaviour<GameManager>.instance.deltaTime;
				if (m_autoShakeRadian > Mathf.PI)
				{
					m_autoShakeRadian -= Mathf.PI * 2f;
				}
			}
			// Requests a move at speed 0 to the position recomputed with the current shake
			// offsets, the same request OnShake makes.
			if (isShake || isShakeKeep)
			{
				m_transMoveCtrlCamera.MoveToPos(0f, CalcCameraPosition());
			}
			if (m_transMainCamera != null)
			{
				// A jump of more than CUT_DISTANCE (10 units) in one frame counts as a camera cut.
				// The modulo keeps the counter below int.MaxValue, so it
				// wraps to 0 instead of overflowing.
				if (OtherExtension.Distance(m_oldPosition, m_transMainCamera.position) > CUT_DISTANCE)
				{
					cutNumber = (cutNumber + 1) % int.MaxValue;
				}
				m_oldPosition = m_transMainCamera.position;
			}
			// Passes the cut counter and shake state to RenderCameraUtility each frame.
			RenderCameraUpdateInfo info = default(RenderCameraUpdateInfo);
			info.m_cutNumber = cutNumber;
			info.m_isShake = isShake;
			RenderCameraUtility.UpdateCamera(ref info);
		}

		/// <summary>
		/// Safe to call more than once: only the first call sets up the camera. It adopts
		/// Camera.main or creates a new camera and forces its name, tag and render settings.
		/// </summary>
		public void Initialize()
		{
			if (m_initialized)
			{
				return;
			}
			m_mainCamera = Camera.main;
			if (m_mainCamera == null)
			{
				m_mainCamera = new GameObject("MainCamera").AddComponent<Camera>();
			}
			m_mainCamera.transform.SetParent(base.transform);
			m_mainCamera.name = "MainCamera";
			m_mainCamera.tag = "MainCamera";
			m_mainCamera.clearFlags = CameraClearFlags.Color;
			m_mainCamera.backgroundColor = Color.black;
			// Sets which layers this camera renders.
			m_mainCamera.cullingMask = LayerMask.GetMask("Default", "TransparentFX", "Ignore Raycast", "Water", "BackGround", "Player", "Enemy", "Npc", "Gimmick", "SelectCollision", "BattleCollision", "GeneGround", "RenderDistortion");
			m_mainCamera.orthographic = false;
			m_mainCamera.fieldOfView = DEFAULT_FIELD_OF_VIEW;
			m_mainCamera.nearClipPlane = DEFAULT_NEAR_CLIP_PLANE;
			m_mainCamera.farClipPlane = DEFAULT_FAR_CLIP_PLANE;
			m_mainCamera.rect = new Rect(new Vector2(0f, 0f), new Vector2(1f, 1f));
			m_mainCamera.depth = DEFAULT_CAMERA_DEPTH;
			m_mainCamera.renderingPath = RenderingPath.UsePlayerSettings;
			m_mainCamera.targetTexture = null;
			m_mainCamera.useOcclusionCulling = false;
			m_mainCamera.hdr = false;
			m_defaultNearClipPlane = DEFAULT_NEAR_CLIP_PLANE;
			m_defaultFarClipPlane = DEFAULT_FAR_CLIP_PLANE;
			m_transMainCamera = m_mainCamera.transform;
			m_transMainCamera.SetParent(base.transform);
			m_transMainCamera.ResetPosition();
			m_transMainCamera.ResetRotation();
			m_transMainCamera.ResetLocalScale();
			m_transMoveCtrlCamera = m_mainCamera.gameObject.AddComponent<TransformMoveController>();
			// Pointer raycasts from this camera hit only colliders on the SelectCollision layer.
			PhysicsRaycaster physicsRaycaster = m_mainCamera.gameObject.AddComponent<PhysicsRaycaster>();
			physicsRaycaster.eventMask = LayerMask.GetMask("SelectCollision");
			m_traceOffset = DEFAULT_TRACE_OFFSET;
			m_cameraAngle = DEFAULT_CAMERA_ANGLE;
			traceDistance = DEFAULT_TRACE_DISTANCE;
			m_isKeepRadius = true;
			keepRadiusVal = DEFAULT_KEEP_RADIUS_VAL;
			// m_lookAtPosition is still zero here. With a 45° pitch the back direction is (0,
			// 0.707, -0.707), so the camera starts at about (0, 1 + 18.38, -18.38).
			m_transMainCamera.position = CalcCameraPosition();
			// The shake controller sits on this manager's object, not on the camera.
			m_shakeControllerList.Add(base.gameObject.AddComponent<CameraShakeController>());
			m_initialized = true;
		}

		/// <summary>
		/// The normalized angles are written back to m_cameraAngle, so calling this also changes
		/// the stored angle's representation. The result is look-at plus offset plus the reversed
		/// view direction times distance, plus shake.
		/// </summary>
		private Vector3 CalcCameraPosition()
		{
			m_cameraAngle.x = Common.Get180Angle(cameraAngle.x);
			m_cameraAngle.y = Common.Get180Angle(cameraAngle.y);
			m_cameraAngle.z = Common.Get180Angle(cameraAngle.z);
			Vector3 shakeOffset = Common.VECTOR3_ZERO;
			int i;
			for (i = 0; i < m_shakeControllerList.Count; i++)
			{
				shakeOffset += m_shakeControllerList[i].shakePosition;
			}
			if (m_autoShakeTime > 0f)
			{
				// The cosine term adds a vertical bob of up to the auto-shake amplitude.
				shakeOffset.y += Mathf.Cos(m_autoShakeRadian) * m_autoShakeAmplitude;
			}
			Quaternion rotation = Quaternion.Euler(cameraAngle);
			Vector3 backDirection = (rotation * -Vector3.forward).normalized;
			return m_lookAtPosition + traceOffset + backDirection * traceDistance + shakeOffset;
		}

		/// <summary>
		/// Maps stick input to a world direction relative to the camera. Forward is flattened to
		/// the XZ plane, so at a 45° pitch with no yaw, input (0, 1) gives (0, 0, 1). If the camera
		/// looks straight down, flattened forward is the zero vector and y input adds nothing.
		/// </summary>
		public Vector3 BlendStickInput(Vector2 inputVal)
		{
			Vector3 flatForward = Vector3.Scale(m_transMainCamera.forward, PLUS_VECTOR).normalized;
			return flatForward * inputVal.y + m_transMainCamera.right * inputVal.x;
		}

		/// <summary>
		/// A null target is ignored and the previous target is kept. Clearing m_isMoveOnTime hands
		/// control back to speed-based following.
		/// </summary>
		public void SetTarget(Transform transTraceTarget, bool positionReset = false)
		{
			if (transTraceTarget == null)
			{
				return;
			}
			m_transTraceTarget = transTraceTarget;
			m_isMoveOnTime = false;
			// A reset snaps the look-at point and camera onto the target and cancels any move in
			// progress. Otherwise one trace step runs at once.
			if (positionReset)
			{
				m_lookAtPosition = m_transTraceTarget.position;
				m_transMainCamera.position = CalcCameraPosition();
				m_transMoveCtrlCamera.MoveCancel();
			}
			else
			{
				UpdateTraceTarget();
			}
		}

		/// <summary>
		/// Timed form: the camera travels to its follow position over the given time instead of at
		/// a speed.
		/// </summary>
		public void SetTarget(Transform transTraceTarget, float time, bool positionReset = false, Ease easeType = Ease.Linear)
		{
			if (transTraceTarget == null)
			{
				return;
			}
			// Finishes any running distance blend at its end value before the timed move computes
			// its goal.
			SetTraceDistance(m_traceDistanceEnd, 0f);
			m_transTraceTarget = transTraceTarget;
			m_isTargetTraceFromTime = true;
			if (positionReset)
			{
				m_lookAtPosition = m_transTraceTarget.position;
				m_transMainCamera.position = CalcCameraPosition();
				m_transMoveCtrlCamera.MoveCancel();
			}
			else
			{
				// The look-at point jumps straight to the target, without the keep-radius dead
				// zone. The callback restores the earlier timed-move flag and ends the
				// trace-from-time mode. UpdateTraceTarget reissues the move with the remaining
				// time when the goal differs from m_goalMovePosition.
				bool tmpIsMoveOnTime = m_isMoveOnTime;
				m_lookAtPosition = m_transTraceTarget.position;
				m_isMoveOnTime = true;
				Action action = delegate
				{
					m_isMoveOnTime = tmpIsMoveOnTime;
					m_isTargetTraceFromTime = false;
				};
				m_transMoveCtrlCamera.MoveToPosFromTime(time, CalcCameraPosition(), null, null, false, false, action, null, easeType);
			}
		}

		/// <summary>
		/// Returns where the camera would sit for this target: shake is included, auto shake is
		/// not, and the result is clamped to the lock. It assigns m_lookAtPosition and runs the
		/// lock clamp, which can update the area index and zero the move speed just as a real frame
		/// would.
		/// </summary>
		public Vector3 SimulateSetTarget(Transform transTraceTarget)
		{
			m_lookAtPosition = transTraceTarget.position;
			Vector3 cameraAngle = m_cameraAngle;
			cameraAngle.x = Common.Get180Angle(cameraAngle.x);
			cameraAngle.y = Common.Get180Angle(cameraAngle.y);
			cameraAngle.z = Common.Get180Angle(cameraAngle.z);
			Vector3 shakeOffset = Common.VECTOR3_ZERO;
			int i;
			for (i = 0; i < m_shakeControllerList.Count; i++)
			{
				shakeOffset += m_shakeControllerList[i].shakePosition;
			}
			Quaternion rotation = Quaternion.Euler(cameraAngle);
			Vector3 backDirection = (rotation * -Vector3.forward).normalized;
			Vector3 result = m_lookAtPosition + traceOffset + backDirection * traceDistance + shakeOffset;
			return result = CalcCameraLockedPosition(ref result);
		}

		/// <summary>
		/// Stops following. The look-at point stays where it was.
		/// </summary>
		public void ClearTarget()
		{
			m_transTraceTarget = null;
		}

		/// <summary>
		/// Keep-radius example: with radius 0.5, look-at (0,0,0) and target (2,3,0), the flattened
		/// gap is 2. The look-at point moves 1.5 along x to (1.5,3,0), leaving the target exactly
		/// 0.5 away. The height is always copied from the target.
		/// </summary>
		private void UpdateTraceTarget()
		{
			if (isKeepRadius)
			{
				Vector3 lookAtPosition = m_lookAtPosition;
				Vector3 targetPosition = m_transTraceTarget.position;
				Vector3 toTarget = targetPosition - lookAtPosition;
				toTarget.y = 0f;
				float magnitude = toTarget.magnitude;
				if (magnitude <= keepRadiusVal)
				{
					Vector3 newLookAtPosition = m_lookAtPosition;
					newLookAtPosition.y = m_transTraceTarget.position.y;
					m_lookAtPosition = newLookAtPosition;
				}
				else
				{
					Vector3 newLookAtPosition = lookAtPosition + toTarget.normalized * (magnitude - keepRadiusVal);
					newLookAtPosition.y = targetPosition.y;
					m_lookAtPosition = newLookAtPosition;
				}
			}
			else
			{
				m_lookAtPosition = m_transTraceTarget.position;
			}
			// The distance blend advances only here, so it runs only while a trace target exists.
			// Example: from 26 to 60 over 1 s, with 0.75 s left the progress is 0.25 and the
			// distance is 34.5.
			if (m_traceDistanceTime > 0f && m_traceDistanceTimeMax > 0f)
			{
				m_traceDistanceTime -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
				m_traceDistanceTime = Mathf.Max(m_traceDistanceTime, 0f);
				m_traceDistance = Mathf.Lerp(m_traceDistanceStart, m_traceDistanceEnd, 1f - m_traceDistanceTime / m_traceDistanceTimeMax);
			}
			// A timed move owns the camera: it is only retargeted when it follows a target, and it
			// ends when the controller reports no time left. Otherwise a speed-based move to the
			// new follow position is requested each frame.
			if (m_isMoveOnTime)
			{
				float remainingMoveTime = m_transMoveCtrlCamera.remainingMoveTime;
				if (m_isTargetTraceFromTime)
				{
					Vector3 goalPosition = CalcCameraPosition();
					if (!m_goalMovePosition.Equals(goalPosition))
					{
						Ease moveEaseType = m_transMoveCtrlCamera.moveEaseType;
						MoveCameraPositionFromTime(remainingMoveTime, moveEaseType);
					}
				}
				if (remainingMoveTime <= 0f)
				{
					m_isTargetTraceFromTime = false;
					m_isMoveOnTime = false;
				}
			}
			else
			{
				m_transMoveCtrlCamera.MoveToPos(m_cameraMoveSpeed, CalcCameraPosition(), null, null, false);
			}
			// The angle is applied directly except during a spin, so a running SpinToAngleFromTime
			// is not overwritten.
			if (!spinning)
			{
				m_transMainCamera.eulerAngles = cameraAngle;
			}
		}

		/// <summary>
		/// Clamps only when the lock is on and not invalidated. The result is written through the
		/// ref and also returned.
		/// </summary>
		private Vector3 CalcCameraLockedPosition(ref Vector3 position)
		{
			if (cameraLock && !cameraLockInvalid)
			{
				position = GetCameraLockedPosition(ref position);
			}
			return position;
		}

		/// <summary>
		/// With one bound, positions are clamped only when outside, and area 0 is selected. With
		/// several bounds, the first containing area wins, so the order matters where areas
		/// overlap. A position outside all areas is clamped to the last area used, and is left
		/// alone if no area has been chosen yet. A null parameter, null bounds or an empty array
		/// leave the position unchanged.
		/// </summary>
		public Vector3 GetCameraLockedPosition(ref Vector3 position)
		{
			RenderCameraLockParameter cameraLockParameter = RenderManager.cameraLockParameter;
			if (cameraLockParameter != null)
			{
				RenderCameraLockBounds[] bounds = cameraLockParameter.bounds;
				if (bounds != null)
				{
					int boundsCount = bounds.Length;
					if (boundsCount == 1)
					{
						if (!bounds[0].Contains(position))
						{
							m_cameraLockAreaIndex = 0;
							// Each clamping path zeroes m_cameraMoveSpeed. It stays 0 until
							// SetCameraMoveSpeed, ResetCameraMoveSpeed or a preset sets it again.
							m_cameraMoveSpeed = 0f;
							RenderCameraLockBounds areaBounds = bounds[m_cameraLockAreaIndex];
							position.x = Mathf.Clamp(position.x, areaBounds.minPosition.x, areaBounds.maxPosition.x);
							position.y = Mathf.Clamp(position.y, areaBounds.minPosition.y, areaBounds.maxPosition.y);
							position.z = Mathf.Clamp(position.z, areaBounds.minPosition.z, areaBounds.maxPosition.z);
						}
					}
					else if (boundsCount > 1)
					{
						int containingAreaIndex = -1;
						for (int i = 0; i < boundsCount; i++)
						{
							if (bounds[i].Contains(position))
							{
								containingAreaIndex = i;
								break;
							}
						}
						bool isAreaChanged = false;
						bool isClamped = false;
						if (containingAreaIndex >= 0)
						{
							if (m_cameraLockAreaIndex != containingAreaIndex)
							{
								m_cameraLockAreaIndexOld = m_cameraLockAreaIndex;
								m_cameraLockAreaIndex = containingAreaIndex;
								isAreaChanged = true;
							}
							isClamped = true;
						}
						else if (0 <= m_cameraLockAreaIndex && m_cameraLockAreaIndex < boundsCount)
						{
							isClamped = true;
						}
						if (isClamped)
						{
							m_cameraMoveSpeed = 0f;
							// A blend starts only if an area was active before, so the first area
							// entered clamps at once.
							if (isAreaChanged && m_cameraLockAreaIndexOld >= 0)
							{
								m_cameraLockTransitionTime = m_cameraLockTransitionTimeLength;
							}
							if (m_cameraLockTransitionTime > 0f)
							{
								RenderCameraLockBounds oldAreaBounds = bounds[m_cameraLockAreaIndexOld];
								RenderCameraLockBounds newAreaBounds = bounds[m_cameraLockAreaIndex];
								m_cameraLockTransitionTime -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
								// Example: with a blend length of 1 s and 0.25 s left, the rate is
								// 0.75 and the bounds sit three quarters of the way toward the new
								// area.
								float blendRate = 1f - m_cameraLockTransitionTime / m_cameraLockTransitionTimeLength;
								blendRate = Mathf.Clamp(blendRate, 0f, 1f);
								Vector3 minPosition = Vector3.Lerp(oldAreaBounds.minPosition, newAreaBounds.minPosition, blendRate);
								Vector3 maxPosition = Vector3.Lerp(oldAreaBounds.maxPosition, newAreaBounds.maxPosition, blendRate);
								position.x = Mathf.Clamp(position.x, minPosition.x, maxPosition.x);
								position.y = Mathf.Clamp(position.y, minPosition.y, maxPosition.y);
								position.z = Mathf.Clamp(position.z, minPosition.z, maxPosition.z);
							}
							else
							{
								RenderCameraLockBounds areaBounds = bounds[m_cameraLockAreaIndex];
								position.x = Mathf.Clamp(position.x, areaBounds.minPosition.x, areaBounds.maxPosition.x);
								position.y = Mathf.Clamp(position.y, areaBounds.minPosition.y, areaBounds.maxPosition.y);
								position.z = Mathf.Clamp(position.z, areaBounds.minPosition.z, areaBounds.maxPosition.z);
							}
						}
					}
				}
			}
			return position;
		}

		/// <summary>
		/// Negative input is treated as its magnitude.
		/// </summary>
		public void SetCameraMoveSpeed(float speed)
		{
			m_cameraMoveSpeed = Mathf.Abs(speed);
		}

		public void ResetCameraMoveSpeed()
		{
			m_cameraMoveSpeed = DEFAULT_CAMERA_MOVE_SPEED;
		}

		/// <summary>
		/// Clears the target so the trace does not overwrite this fixed destination.
		/// </summary>
		public void MoveCameraPosition(Vector3 position, float moveSpeed = 10f, Ease easeType = Ease.Linear)
		{
			m_isMoveOnTime = false;
			ClearTarget();
			m_transMoveCtrlCamera.MoveToPos(moveSpeed, position, null, null, false, false, null, null, easeType);
		}

		/// <summary>
		/// Moves to the current follow position without clearing the target.
		/// </summary>
		public void MoveCameraPosition(float moveSpeed = 10f, Ease easeType = Ease.Linear)
		{
			m_isMoveOnTime = false;
			m_transMoveCtrlCamera.MoveToPos(moveSpeed, CalcCameraPosition(), null, null, false, false, null, null, easeType);
		}

		/// <summary>
		/// Timed move to a fixed point. The callback restores the timed-move flag that was in
		/// effect before this call.
		/// </summary>
		public void MoveCameraPositionFromTime(Vector3 position, float time, Ease easeType = Ease.Linear)
		{
			ClearTarget();
			bool tmpIsMoveOnTime = m_isMoveOnTime;
			m_isMoveOnTime = true;
			Action action = delegate
			{
				m_isMoveOnTime = tmpIsMoveOnTime;
			};
			m_transMoveCtrlCamera.MoveToPosFromTime(time, position, null, null, false, false, action, null, easeType);
		}

		/// <summary>
		/// Records the goal so UpdateTraceTarget can detect drift while a timed target move runs.
		/// </summary>
		public void MoveCameraPositionFromTime(float time, Ease easeType = Ease.Linear)
		{
			m_goalMovePosition = CalcCameraPosition();
			bool tmpIsMoveOnTime = m_isMoveOnTime;
			m_isMoveOnTime = true;
			Action action = delegate
			{
				m_isMoveOnTime = tmpIsMoveOnTime;
			};
			m_transMoveCtrlCamera.MoveToPosFromTime(time, m_goalMovePosition, null, null, false, false, action, null, easeType);
		}

		/// <summary>
		/// The spin duration comes from the angular gap and moveSpeed through Common.GetMoveTime.
		/// The follow speed is then set so the position change toward the new angle's position
		/// takes the same time. The new angle is assigned before the distance is measured. Both
		/// callbacks restore the previous follow speed.
		/// </summary>
		public void SpinCameraAngle(float angleX, float angleY, float angleZ, float moveSpeed = 10f, Ease easeType = Ease.Linear)
		{
			m_isMoveOnTime = false;
			float speed = m_cameraMoveSpeed;
			Action action = delegate
			{
				m_cameraMoveSpeed = speed;
			};
			Vector3 cameraAngle = new Vector3(angleX, angleY, angleZ);
			float angle = Mathf.Abs(Quaternion.Angle(transCamera.rotation, Quaternion.Euler(cameraAngle)));
			this.cameraAngle = cameraAngle;
			float moveTime = Common.GetMoveTime(angle, moveSpeed);
			m_cameraMoveSpeed = Common.GetMoveSpeed(Vector3.Distance(transCamera.position, CalcCameraPosition()), moveTime);
			m_transMoveCtrlCamera.SpinToAngleFromTime(moveTime, this.cameraAngle.x, this.cameraAngle.y, this.cameraAngle.z, action, action, easeType);
		}

		/// <summary>
		/// Same as SpinCameraAngle, but for a given duration. The callbacks are empty, so the
		/// follow speed it sets is left in place afterward. The start position is read before the
		/// angle changes.
		/// </summary>
		public void SpinCameraAngleFromTime(float angleX, float angleY, float angleZ, float time, Ease easeType = Ease.Linear)
		{
			Action action = delegate
			{
			};
			Vector3 cameraPosition = m_transMainCamera.position;
			cameraAngle = new Vector3(angleX, angleY, angleZ);
			m_cameraMoveSpeed = Common.GetMoveSpeed(Vector3.Distance(CalcCameraPosition(), cameraPosition), time);
			m_transMoveCtrlCamera.SpinToAngleFromTime(time, cameraAngle.x, cameraAngle.y, cameraAngle.z, action, action, easeType);
		}

		/// <summary>
		/// The finish handler is passed as both callback arguments, so the flag is cleared either
		/// way.
		/// </summary>
		public void MoveToSetLookAtPosition(Vector3 lookAtPosition, float moveSpeed = 10f, Ease easeType = Ease.Linear)
		{
			m_isMoveOnTime = false;
			ClearTarget();
			m_lookAtPosition = lookAtPosition;
			movingToSetLookAtPosition = true;
			m_transMoveCtrlCamera.MoveToPos(moveSpeed, CalcCameraPosition(), null, null, false, false, FinishMoveToSetLookAtPosition, FinishMoveToSetLookAtPosition, easeType);
		}

		private void FinishMoveToSetLookAtPosition()
		{
			movingToSetLookAtPosition = false;
		}

		/// <summary>
		/// Timed form with optional via points. Unlike the speed form, it leaves m_isMoveOnTime as
		/// it is.
		/// </summary>
		public void MoveToSetLookAtPositionFromTime(Vector3 lookAtPosition, float time, Vector3? middlePos1 = null, Vector3? middlePos2 = null, Ease easeType = Ease.Linear)
		{
			ClearTarget();
			m_lookAtPosition = lookAtPosition;
			movingToSetLookAtPosition = true;
			m_transMoveCtrlCamera.MoveToPosFromTime(time, CalcCameraPosition(), middlePos1, middlePos2, false, false, FinishMoveToSetLookAtPosition, FinishMoveToSetLookAtPosition, easeType);
		}

		/// <summary>
		/// Without a target, the look-at point is derived back from the current camera pose so the
		/// shake centres on where the camera is now. Only the first shake controller plays.
		/// </summary>
		public void AddShake(float shakeIntensityStart, float shakeIntensityEnd, float shakeTime, bool useUnscaledDeltaTime = false)
		{
			if (m_transTraceTarget == null)
			{
				m_lookAtPosition = transCamera.position - traceOffset + transCamera.forward.normalized * traceDistance;
			}
			m_shakeControllerList[0].Play(shakeIntensityStart, shakeIntensityEnd, shakeTime, useUnscaledDeltaTime, OnShake);
		}

		private void OnShake()
		{
			m_transMoveCtrlCamera.MoveToPos(0f, CalcCameraPosition());
		}

		public void StopShake()
		{
			m_shakeControllerList[0].Stop();
		}

		/// <summary>
		/// Time is the bob period in seconds. A value of 0 or less stops both the phase advance and
		/// the offset, since both check for a positive time.
		/// </summary>
		public void SetAutoShake(float time, float amplitude)
		{
			m_autoShakeRadian = 0f;
			m_autoShakeTime = time;
			m_autoShakeAmplitude = amplitude;
		}

		public void StopAutoShake()
		{
			m_autoShakeRadian = 0f;
			m_autoShakeTime = 0f;
			m_autoShakeAmplitude = 0f;
		}

		public void SetBackgroundColor(Color color)
		{
			if (!(m_mainCamera == null))
			{
				m_mainCamera.backgroundColor = color;
			}
		}

		public void ResetBackgroundColor()
		{
			if (!(m_mainCamera == null))
			{
				m_mainCamera.backgroundColor = Color.black;
			}
		}

		public void SetClipPlane(float near, float far)
		{
			SetNearClipPlane(near);
			SetFarClipPlane(far);
		}

		/// <summary>
		/// Also records the value as the default, so ResetClipPlane returns to the last value set
		/// this way.
		/// </summary>
		public void SetNearClipPlane(float near)
		{
			if (!(m_mainCamera == null))
			{
				m_mainCamera.nearClipPlane = near;
				m_defaultNearClipPlane = near;
			}
		}

		public void SetFarClipPlane(float far)
		{
			if (!(m_mainCamera == null))
			{
				m_mainCamera.farClipPlane = far;
				m_defaultFarClipPlane = far;
			}
		}

		/// <summary>
		/// Reapplies the defaults stored by the last preset or explicit set.
		/// </summary>
		public void ResetClipPlane()
		{
			SetNearClipPlane(m_defaultNearClipPlane);
			SetFarClipPlane(m_defaultFarClipPlane);
		}

		/// <summary>
		/// Linear ramp. Example: from 100 to 300 over 2 s adds 100 per second of GameManager delta
		/// time. The final exact assignment removes any overshoot from the last step. Each step
		/// also rewrites the stored default far plane.
		/// </summary>
		public IEnumerator SetFarClipPlaneCoroutine(float time, float far, Action finish = null)
		{
			if (time <= 0f)
			{
				SetFarClipPlane(far);
				finish.Call();
				yield break;
			}
			float farClipPlane = m_mainCamera.farClipPlane;
			float addFar = (far - farClipPlane) / time;
			float timeCount = 0f;
			while (timeCount < time)
			{
				float deltaTime = SingletonMonoBehaviour<GameManager>.instance.deltaTime;
				farClipPlane += addFar * deltaTime;
				SetFarClipPlane(farClipPlane);
				timeCount += deltaTime;
				yield return null;
			}
			SetFarClipPlane(far);
			finish.Call();
		}

		/// <summary>
		/// A time of 0 or less snaps the distance and clears the blend. Otherwise the blend runs
		/// from the current distance toward the new one in UpdateTraceTarget.
		/// </summary>
		public void SetTraceDistance(float distance, float time = 0f)
		{
			if (time <= 0f)
			{
				m_traceDistance = distance;
				m_traceDistanceStart = distance;
				m_traceDistanceEnd = distance;
				m_traceDistanceTime = 0f;
				m_traceDistanceTimeMax = 0f;
			}
			else
			{
				m_traceDistanceStart = m_traceDistance;
				m_traceDistanceEnd = distance;
				m_traceDistanceTime = time;
				m_traceDistanceTimeMax = time;
			}
		}

		public void SetFieldOfView(float fieldOfView)
		{
			if (!(m_mainCamera == null))
			{
				m_mainCamera.fieldOfView = fieldOfView;
			}
		}

		public void ResetFieldOfView()
		{
			SetFieldOfView((!SceneChangeManager.isWorldMap) ? DEFAULT_FIELD_OF_VIEW : WORLD_FIELD_OF_VIEW);
		}

		/// <summary>
		/// Start and end are the same distance, so the 1-second blend armed here keeps the distance
		/// constant.
		/// </summary>
		public void ResetParameter()
		{
			m_defaultNearClipPlane = DEFAULT_NEAR_CLIP_PLANE;
			GetDefaultFarClipPlane(out m_defaultFarClipPlane);
			if (SceneChangeManager.isWorldMap)
			{
				SetFieldOfView(WORLD_FIELD_OF_VIEW);
				m_traceOffset = WORLD_TRACE_OFFSET;
				m_cameraAngle = WORLD_CAMERA_ANGLE;
			}
			else
			{
				SetFieldOfView(DEFAULT_FIELD_OF_VIEW);
				m_traceOffset = DEFAULT_TRACE_OFFSET;
				m_cameraAngle = DEFAULT_CAMERA_ANGLE;
			}
			GetDefaultTraceDistance(out m_traceDistance);
			m_traceDistanceStart = m_traceDistance;
			m_traceDistanceEnd = m_traceDistance;
			m_cameraMoveSpeed = DEFAULT_CAMERA_MOVE_SPEED;
			m_traceDistanceTime = TRACE_DISTANCE_TIME;
			m_traceDistanceTimeMax = TRACE_DISTANCE_TIME;
			m_mainCamera.nearClipPlane = m_defaultNearClipPlane;
			m_mainCamera.farClipPlane = m_defaultFarClipPlane;
			m_isMoveOnTime = false;
		}

		/// <summary>
		/// Places the camera directly at a fixed pose instead of deriving it from a look-at point.
		/// </summary>
		public void SetTitleParameter()
		{
			m_defaultNearClipPlane = TITLE_NEAR_CLIP_PLANE;
			m_defaultFarClipPlane = TITLE_FAR_CLIP_PLANE;
			SetFieldOfView(TITLE_FIELD_OF_VIEW);
			m_mainCamera.nearClipPlane = m_defaultNearClipPlane;
			m_mainCamera.farClipPlane = m_defaultFarClipPlane;
			m_mainCamera.transform.position = TITLE_TRACE_OFFSET;
			m_mainCamera.transform.eulerAngles = TITLE_CAMERA_ANGLE;
		}

		public void SetAirshipParameter()
		{
			m_defaultNearClipPlane = AIRSHIP_NEAR_CLIP_PLANE;
			m_defaultFarClipPlane = AIRSHIP_FAR_CLIP_PLANE;
			m_traceOffset = WORLD_TRACE_OFFSET;
			m_cameraAngle = WORLD_CAMERA_ANGLE;
			m_cameraMoveSpeed = AIRSHIP_CAMERA_MOVE_SPEED;
			// Called without a time, so the distance snaps to 80 at once.
			SetTraceDistance(AIRSHIP_TRACE_DISTANCE);
			m_mainCamera.nearClipPlane = m_defaultNearClipPlane;
			m_mainCamera.farClipPlane = m_defaultFarClipPlane;
		}

		public void SetAirshipSpinCameraAngle(float time, Ease easeType)
		{
			SpinCameraAngleFromTime(AIRSHIP_CAMERA_ANGLE.x, AIRSHIP_CAMERA_ANGLE.y, AIRSHIP_CAMERA_ANGLE.z, time, easeType);
		}

		/// <summary>
		/// Sets only the y of the offset, computed by Easing.Get with OutCubic between the world y
		/// of 1 and the airship y of -4 from rate and time. The x and z values are kept.
		/// </summary>
		public void SetAirshipMoveTraceOffset(float rate, float time, Ease easeType)
		{
			Vector3 traceOffset = this.traceOffset;
			traceOffset.y = Easing.Get(Ease.OutCubic, rate, time, WORLD_TRACE_OFFSET.y, AIRSHIP_TRACE_OFFSET.y, 1f);
			this.traceOffset = traceOffset;
		}

		public void SetLandingAirshipParameter()
		{
			m_defaultNearClipPlane = AIRSHIP_NEAR_CLIP_PLANE;
			m_defaultFarClipPlane = AIRSHIP_FAR_CLIP_PLANE;
			m_traceOffset = AIRSHIP_TRACE_OFFSET;
			m_cameraAngle = AIRSHIP_CAMERA_ANGLE;
			m_cameraMoveSpeed = AIRSHIP_CAMERA_MOVE_SPEED;
			// Snaps the distance to the floor or scene default.
			GetDefaultTraceDistance(out m_traceDistance);
			SetTraceDistance(m_traceDistance);
			m_mainCamera.nearClipPlane = m_defaultNearClipPlane;
			m_mainCamera.farClipPlane = m_defaultFarClipPlane;
		}

		public void SetLandingAirshipSpinCameraAngle(float time, Ease easeType)
		{
			SpinCameraAngleFromTime(WORLD_CAMERA_ANGLE.x, WORLD_CAMERA_ANGLE.y, WORLD_CAMERA_ANGLE.z, time, easeType);
		}

		public void SetLandingAirshipMoveTraceOffset(float rate, float time, Ease easeType)
		{
			Vector3 traceOffset = this.traceOffset;
			traceOffset.y = Easing.Get(Ease.OutCubic, rate, time, AIRSHIP_TRACE_OFFSET.y, WORLD_TRACE_OFFSET.y, 1f);
			this.traceOffset = traceOffset;
		}

		/// <summary>
		/// Restores the world presets and blends the distance from its current value, such as 80,
		/// to the default over 1 s.
		/// </summary>
		public void ResetAirshipParameter()
		{
			m_defaultNearClipPlane = DEFAULT_NEAR_CLIP_PLANE;
			GetDefaultFarClipPlane(out m_defaultFarClipPlane);
			m_traceOffset = WORLD_TRACE_OFFSET;
			m_cameraAngle = WORLD_CAMERA_ANGLE;
			m_cameraMoveSpeed = DEFAULT_CAMERA_MOVE_SPEED;
			m_traceDistanceStart = m_traceDistance;
			GetDefaultTraceDistance(out m_traceDistanceEnd);
			m_traceDistanceTime = TRACE_DISTANCE_TIME;
			m_traceDistanceTimeMax = TRACE_DISTANCE_TIME;
			m_mainCamera.nearClipPlane = m_defaultNearClipPlane;
			m_mainCamera.farClipPlane = m_defaultFarClipPlane;
		}

		/// <summary>
		/// A positive floor distance replaces the scene default.
		/// </summary>
		public void GetDefaultTraceDistance(out float ret)
		{
			if (SceneChangeManager.isWorldMap)
			{
				ret = WORLD_TRACE_DISTANCE;
			}
			else
			{
				ret = DEFAULT_TRACE_DISTANCE;
			}
			MstFloorData.Param activeFloorData = SingletonMonoBehaviour<GameManager>.instance.activeFloorData;
			if (activeFloorData != null)
			{
				ret = ((!(activeFloorData.m_cameraDistance > 0f)) ? ret : activeFloorData.m_cameraDistance);
			}
		}

		/// <summary>
		/// A floor value of 9999 in a component keeps the default for that component only.
		/// </summary>
		public void GetDefaultCameraAngle(out Vector3 ret)
		{
			ret = DEFAULT_CAMERA_ANGLE;
			MstFloorData.Param activeFloorData = SingletonMonoBehaviour<GameManager>.instance.activeFloorData;
			if (activeFloorData != null)
			{
				ret.x = ((activeFloorData.m_cameraAngleX == 9999f) ? DEFAULT_CAMERA_ANGLE.x : activeFloorData.m_cameraAngleX);
				ret.y = ((activeFloorData.m_cameraAngleY == 9999f) ? DEFAULT_CAMERA_ANGLE.y : activeFloorData.m_cameraAngleY);
				ret.z = ((activeFloorData.m_cameraAngleZ == 9999f) ? DEFAULT_CAMERA_ANGLE.z : activeFloorData.m_cameraAngleZ);
			}
		}

		public void GetDefaultFarClipPlane(out float ret)
		{
			ret = DEFAULT_FAR_CLIP_PLANE;
			MstFloorData.Param activeFloorData = SingletonMonoBehaviour<GameManager>.instance.activeFloorData;
			if (activeFloorData != null)
			{
				ret = ((!(activeFloorData.m_farClipPlane > 0f)) ? ret : activeFloorData.m_farClipPlane);
			}
		}

		public void ResetFloorParameter()
		{
			if (m_mainCamera == null)
			{
				return;
			}
			// Floor data overrides the scene defaults field by field. Offsets use 0 to mean the
			// default, angles use 9999, and distance, field of view and far plane use values that
			// are not positive. The world map falls back to the same far plane of 100.
			Vector3 defaultTraceOffset = DEFAULT_TRACE_OFFSET;
			Vector3 defaultCameraAngle = DEFAULT_CAMERA_ANGLE;
			float defaultTraceDistance = DEFAULT_TRACE_DISTANCE;
			float defaultFieldOfView = DEFAULT_FIELD_OF_VIEW;
			float defaultFarClipPlane = DEFAULT_FAR_CLIP_PLANE;
			float keepRadiusVal = DEFAULT_KEEP_RADIUS_VAL;
			if (SceneChangeManager.isWorldMap)
			{
				defaultTraceOffset = WORLD_TRACE_OFFSET;
				defaultCameraAngle = WORLD_CAMERA_ANGLE;
				defaultTraceDistance = WORLD_TRACE_DISTANCE;
				defaultFieldOfView = WORLD_FIELD_OF_VIEW;
				defaultFarClipPlane = DEFAULT_FAR_CLIP_PLANE;
				keepRadiusVal = WORLD_KEEP_RADIUS_VAL;
			}
			MstFloorData.Param activeFloorData = SingletonMonoBehaviour<GameManager>.instance.activeFloorData;
			if (activeFloorData != null)
			{
				m_traceOffset.x = ((activeFloorData.m_cameraOffsetX == 0f) ? defaultTraceOffset.x : activeFloorData.m_cameraOffsetX);
				m_traceOffset.y = ((activeFloorData.m_cameraOffsetY == 0f) ? defaultTraceOffset.y : activeFloorData.m_cameraOffsetY);
				m_traceOffset.z = ((activeFloorData.m_cameraOffsetZ == 0f) ? defaultTraceOffset.z : activeFloorData.m_cameraOffsetZ);
				m_cameraAngle.x = ((activeFloorData.m_cameraAngleX == 9999f) ? defaultCameraAngle.x : activeFloorData.m_cameraAngleX);
				m_cameraAngle.y = ((activeFloorData.m_cameraAngleY == 9999f) ? defaultCameraAngle.y : activeFloorData.m_cameraAngleY);
				m_cameraAngle.z = ((activeFloorData.m_cameraAngleZ == 9999f) ? defaultCameraAngle.z : activeFloorData.m_cameraAngleZ);
				SetTraceDistance((!(activeFloorData.m_cameraDistance > 0f)) ? defaultTraceDistance : activeFloorData.m_cameraDistance);
				SetFieldOfView((!(activeFloorData.m_fieldOfView > 0f)) ? defaultFieldOfView : activeFloorData.m_fieldOfView);
				SetFarClipPlane((!(activeFloorData.m_farClipPlane > 0f)) ? defaultFarClipPlane : activeFloorData.m_farClipPlane);
				// With floor data, the distance goes through SetTraceDistance, which snaps it and
				// clears any blend. The fallback branch writes only the distance itself, leaving
				// the blend fields as they are.
				this.keepRadiusVal = keepRadiusVal;
			}
			else
			{
				SetFieldOfView(defaultFieldOfView);
				m_traceOffset = defaultTraceOffset;
				m_cameraAngle = defaultCameraAngle;
				traceDistance = defaultTraceDistance;
				this.keepRadiusVal = keepRadiusVal;
			}
		}
	}
}
