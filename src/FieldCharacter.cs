/*
 * Runs one character on the field, whether party member, NPC or enemy. One of the Initialize
 * methods builds the matching parameter and behaviour, sizes the capsule collider and nav agent,
 * and sets up wandering. The kind is never stored on its own; it is read back by casting the
 * parameter through GetParameter, and that cast drives event ids, help icons and scale. Models
 * come in through SetModel and SetMachineryModel, and ShowModel keeps the visible model and the
 * animation controller in step with isMachinery. Each frame, Update runs the behaviour and colour
 * fade, and LateUpdate turns the neck, snaps to the floor and finds any lift underfoot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using static Garveto.ExcelDefine;

namespace Garveto
{
	/// <summary>
	/// フィールドのキャラクター(パーティ、NPC、敵).
	/// Owns its parameter and behaviour, its normal and machinery models, its weapon and its
	/// movement, colour and neck controllers.
	/// </summary>
	public class FieldCharacter : EventObject
	{
		/// <summary>
		/// Nav agent settings that Initialize hands on to navMeshCtrl.InitializeAgent; the NPC and
		/// enemy structs add their placement data.
		/// </summary>
		public struct InitializePlayerParam
		{
			public int navMeshAreaMask;
			public int navMeshPriority;
			public ObstacleAvoidanceType navMeshAvoidanceType;
		}

		public struct InitializeNpcParam
		{
			public MstNpcPlacementData.Param placementData;
			public int navMeshAreaMask;
			public int navMeshPriority;
			public ObstacleAvoidanceType navMeshAvoidanceType;
		}

		public struct InitializeEnemyParam
		{
			/// <summary>
			/// The placement row supplies the enemy's group name, lost text and flags, escape and
			/// camera switches, and its wandering and battle ranges.
			/// </summary>
			public MstEnemyPlacementData.Param placementData;
			public MstEnemySetData.Param enemySetData;
			public int enemySetDataIndex;
			public int enemyIndex;
			public Vector3 groupPosition;
			public int navMeshAreaMask;
			public int navMeshPriority;
			public ObstacleAvoidanceType navMeshAvoidanceType;
		}

		/// <summary>
		/// Holds a PlayerParameter, NpcParameter or EnemyParameter; the character's kind is known
		/// only by which of these GetParameter can cast it to.
		/// </summary>
		private CharacterParameter m_parameter;
		/// <summary>
		/// Null before any Initialize and after OnDelete, which is why every use checks it.
		/// </summary>
		private FieldCharacterBehaviour m_behaviour;
		private CharacterColorController m_colorController = new CharacterColorController();
		private RenderCharacter m_renderCharacter;
		/// <summary>
		/// Created only when the model has a Neck node, so it stays null for models without one.
		/// </summary>
		private NeckController m_neckController;
		private Transform m_lookAtTransform;
		private NavMeshController m_navMeshCtrl;
		private TransformMoveController m_transMoveCtrl;
		/// <summary>
		/// Normal and machinery models with their animation controllers; ShowModel picks which pair
		/// the base class answers with.
		/// </summary>
		private GameObject m_normalModel;
		private AnimationController m_normalAnimCtrl;
		private GameObject m_machineryModel;
		private AnimationController m_machineryAnimCtrl;
		private GameObject m_weaponObject;
		/// <summary>
		/// Returned by SetWeapon and DeleteWeapon so the caller learns which weapon left.
		/// </summary>
		private string m_weaponId;

		/// <summary>
		/// Radius of the sphere that GetElevatorUnderFoot casts from the character's pivot.
		/// </summary>
		private const float ELEVATOR_FOOT_RADIUS = 0.1f;

		/// <summary>乗っている昇降機.</summary>
		public FieldGimmick _elevator;

		/// <summary>
		/// Place in the party line, used by SetPlayerPosition.
		/// </summary>
		public int characterIndex { get; set; }
		public bool isControlCharacter { get; set; }
		/// <summary>
		/// Changed only by InitializePlayer and SetMachinery.
		/// </summary>
		public bool isMachinery { get; private set; }
		public bool isMachineryBoost { get; set; }
		/// <summary>
		/// Read in LateUpdate: snapping needs isFloorSnap on and isIgnoreGroundHeight off.
		/// </summary>
		public bool isFloorSnap { get; set; }
		public bool isIgnoreGroundHeight { get; set; }
		public bool useNavMesh { get; set; }

		public CharacterColorController colorController { get { return m_colorController; } }
		public NeckController neckController { get { return m_neckController; } }
		public AnimationController normalAnimCtrl { get { return m_normalAnimCtrl; } }
		public AnimationController machineryAnimCtrl { get { return m_machineryAnimCtrl; } }
		/// <summary>今表示していない方のモデルのアニメーションコントローラ.</summary>
		public AnimationController differAnimCtrl { get { return isMachinery ? m_normalAnimCtrl : m_machineryAnimCtrl; } }
		public bool isSetMachineryModel { get { return m_machineryModel != null; } }
		public FieldWanderingController wanderingController { get { return m_behaviour != null ? m_behaviour.wanderingController : null; } }
		public bool isIdle { get { return m_behaviour != null && m_behaviour.IsIdle(); } }
		public bool isRunning { get { return m_behaviour != null && m_behaviour.IsRunning(); } }
		public bool isFalling { get { return m_behaviour != null && m_behaviour.IsFalling(); } }
		/// <summary>
		/// Reading this adds either controller to the character if it has none yet.
		/// </summary>
		public bool isAutoMoving { get { return navMeshCtrl.moving || transMoveCtrl.moving; } }
		public CapsuleCollider capsuleCollider { get { return collider as CapsuleCollider; } }
		/// <summary>
		/// Masks are looked up by layer name on every read.
		/// </summary>
		public int layerMaskChara { get { return LayerMask.GetMask("Player", "Npc", "Enemy"); } }
		public int layerMaskAll { get { return LayerMask.GetMask("Default", "Gimmick", "Player", "Npc", "Enemy"); } }

		/// <summary>
		/// Idle, walk and unique idle always name player states; only runStateName switches to the
		/// machinery dash while boarded.
		/// </summary>
		public string idleStateName { get { return AnimatorStateName.CharacterPlayer._f_idleLoop; } }
		public string walkStateName { get { return AnimatorStateName.CharacterPlayer._f_walkLoop; } }
		public string runStateName { get { return isMachinery ? AnimatorStateName.CharacterMachinery._f_dashLoop : AnimatorStateName.CharacterPlayer._f_runLoop; } }
		public string uniqueIdleStateName { get { return AnimatorStateName.CharacterPlayer._f_uniqueIdle_01; } }

		/// <summary>
		/// Without a behaviour the getter gives null and the setter does nothing; the signal flags
		/// below follow the same rule.
		/// </summary>
		public FieldCharacter chaseTargetCharacter
		{
			get { return m_behaviour != null ? m_behaviour.chaseTargetCharacter : null; }
			set { if (m_behaviour != null) { m_behaviour.chaseTargetCharacter = value; } }
		}

		public bool isDisableSignalEffect
		{
			get { return m_behaviour != null && m_behaviour.IsDisableSignalEffect(); }
			set { if (m_behaviour != null) { m_behaviour.SetDisableSignalEffect(value); } }
		}

		public bool isDisableSignalSe
		{
			get { return m_behaviour != null && m_behaviour.IsDisableSignalSe(); }
			set { if (m_behaviour != null) { m_behaviour.SetDisableSignalSe(value); } }
		}

		/// <summary>
		/// Kept on the PlayerParameter, so NPCs and enemies read false and ignore writes.
		/// </summary>
		public bool isMachinerySave
		{
			get { PlayerParameter param = GetParameter<PlayerParameter>(); return param != null && param.isMachinerySave; }
			set { PlayerParameter param = GetParameter<PlayerParameter>(); if (param != null) { param.isMachinerySave = value; } }
		}

		/// <summary>
		/// Made on first use through GetOrAddComponent and cached in the field.
		/// </summary>
		public NavMeshController navMeshCtrl { get { return GetOrAddComponent(ref m_navMeshCtrl); } }
		public TransformMoveController transMoveCtrl { get { return GetOrAddComponent(ref m_transMoveCtrl); } }

		/// <summary>The component found on the character (or a child), added where there is none.</summary>
		private T GetOrAddComponent<T>(ref T component) where T : Component
		{
			// Looks on the object and its children before adding a new component to the object
			// itself; whatever is found is cached through ref.
			if (component == null)
			{
				component = gameObject.GetComponentInChildren<T>();
				if (component == null)
				{
					component = gameObject.AddComponent<T>();
				}
			}
			return component;
		}

		public Transform lookAtTransform
		{
			get { return m_lookAtTransform; }
			set
			{
				m_lookAtTransform = value;
				// The target is stored even with no neck. Null resets the neck target; anything
				// else aims the neck at it and turns the neck on.
				if (m_neckController == null)
				{
					return;
				}
				if (value == null)
				{
					m_neckController.ResetTarget();
					return;
				}
				m_neckController.SetNeckTarget(value, 0.5f);
				m_neckController.enableNeck = true;
			}
		}

		/// <summary>Field and world-map speeds of the global field data, the machinery ones while boarded, scaled by its boost speed while boosted.</summary>
		public float walkSpeed
		{
			get
			{
				MstGlobalFieldData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();
				return Speed(data.m_worldWalkSpeed, data.m_worldMachineryWalkSpeed, data.m_fieldWalkSpeed, data.m_fieldMachineryWalkSpeed);
			}
		}

		public float runSpeed
		{
			get
			{
				MstGlobalFieldData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();
				return Speed(data.m_worldRunSpeed, data.m_worldMachineryRunSpeed, data.m_fieldRunSpeed, data.m_fieldMachineryRunSpeed);
			}
		}

		private float Speed(float world, float worldMachinery, float field, float fieldMachinery)
		{
			// Boost takes precedence and multiplies the machinery speed even when isMachinery is
			// off. With fieldMachinery 6 and m_boostSpeed 1.5, the field speed is 9.
			if (isMachineryBoost)
			{
				return (SceneChangeManager.isWorldMap ? worldMachinery : fieldMachinery) * SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_boostSpeed;
			}
			if (SceneChangeManager.isWorldMap)
			{
				return isMachinery ? worldMachinery : world;
			}
			return isMachinery ? fieldMachinery : field;
		}

		public float fallSpeed
		{
			get
			{
				MstGlobalFieldData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();
				return isMachinery ? data.m_fallMachinerySpeed : data.m_fallSpeed;
			}
		}

		/// <summary>
		/// Walkable areas; the player-only area for party members, the fall area only for the
		/// character under control.
		/// </summary>
		public static int GetNavMeshAreaMask(bool isControlCharacter = false, bool isPlayer = false)
		{
			List<string> names = new List<string>(NavMeshAreaName.names);
			// Empty names are dropped because Common.GetNavMeshAreaMask would map them to the
			// first empty slot's bit. NotWalkable and Sea are always left out. For an NPC or
			// enemy, with both flags false, the player-only and fall areas are removed too.
			names.RemoveAll((name) => name.IsNullOrEmpty() || name == NavMeshAreaName.NotWalkable || name == NavMeshAreaName.Sea
				|| (name == NavMeshAreaName.WalkablePlayerOnly && !isPlayer) || (name == NavMeshAreaName.Fall && !isControlCharacter));
			return Common.GetNavMeshAreaMask(names.ToArray());
		}

		public T GetParameter<T>() where T : CharacterParameter
		{
			// An as cast: null when the parameter is of another kind or not set yet.
			return m_parameter as T;
		}

		//====================================================================
		// 初期化.

		public void InitializePlayer(string characterId, ref InitializePlayerParam initializeParam)
		{
			PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(characterId);
			// modelScaleF is a percentage, so 120 scales radius and height by 1.2; zero or less
			// leaves them unscaled.
			float scale = param.modelScaleF > 0f ? param.modelScaleF * 0.01f : 1f;
			Initialize(param, new FieldPlayerBehaviour(), "Player", param.collisionRange * scale, param.masterData.m_collisionHeight * scale,
				initializeParam.navMeshAreaMask, initializeParam.navMeshPriority, initializeParam.navMeshAvoidanceType);
			// Taken from the saved parameter once the collider, agent and behaviour are set up.
			isMachinery = param.isMachinery;
		}

		public void InitializeNpc(string npcId, ref InitializeNpcParam initializeParam)
		{
			MstNpcPlacementData.Param placement = initializeParam.placementData;
			// Each NPC gets a fresh parameter filled from its placement row; lostFlag is split
			// from a comma list.
			NpcParameter param = new NpcParameter();
			param.characterId = npcId;
			param.placementId = placement.m_id;
			param.lostProgress = placement.m_lostProgress;
			param.keyPresentId = placement.m_keyPresentId;
			param.lostTextId = placement.m_lostTextId;
			param.lostFlag = Common.DelimiterToArray(placement.m_lostFlag);
			param.accessType = (AccessType)placement.m_accessType;
			param.scriptFileName = placement.m_param1;
			param.scriptArgument = placement.m_argument1;
			param.disableEventStartFloorSnap = placement.m_disableEventStartFloorSnap;
			MstNpcData.Param master = param.masterData;
			FieldNpcBehaviour behaviour = new FieldNpcBehaviour();
			Initialize(param, behaviour, "Npc", master.m_collisionRange, master.m_collisionHeight,
				initializeParam.navMeshAreaMask, initializeParam.navMeshPriority, initializeParam.navMeshAvoidanceType);

			// The single method group behaviour.SetWandering converts to both delegate types, each
			// conversion picking the overload whose signature fits.
			SetWandering((CharacterWanderingType)master.m_wanderingType, placement.m_moveRangeFloorId, placement.m_wanderingParam, behaviour.SetWandering, behaviour.SetWandering);
		}

		public void InitializeEnemy(string enemyId, ref InitializeEnemyParam initializeParam)
		{
			MstEnemyPlacementData.Param placement = initializeParam.placementData;
			// Enemy parameters are built the same way, with the set-data indices and group
			// position supplied by the caller.
			EnemyParameter param = new EnemyParameter();
			param.characterId = enemyId;
			param.enemySetData = initializeParam.enemySetData;
			param.enemySetDataIndex = initializeParam.enemySetDataIndex;
			param.enemyIndex = initializeParam.enemyIndex;
			param.groupName = placement.m_id;
			param.groupPosition = initializeParam.groupPosition;
			param.keyPresentId = placement.m_keyPresentId;
			param.lostTextId = placement.m_lostTextId;
			param.lostFlag = Common.DelimiterToArray(placement.m_lostFlag);
			param.disableEscape = placement.m_disableEscape;
			param.disableCameraMove = placement.m_disableCameraMove;
			param.disableEncountMove = placement.m_disableEncountMove;
			// An empty m_moveRangeBattleId yields a default range and no missing-data report.
			param.battleRangeCollision = GetRangeCollision(placement.m_moveRangeBattleId);
			MstEnemyData.Param master = param.masterData;
			FieldEnemyBehaviour behaviour = new FieldEnemyBehaviour();
			Initialize(param, behaviour, "Enemy", master.m_collisionRange, master.m_collisionHeight,
				initializeParam.navMeshAreaMask, initializeParam.navMeshPriority, initializeParam.navMeshAvoidanceType);

			SetWandering((CharacterWanderingType)master.m_wanderingType, placement.m_moveRangeFloorId, placement.m_wanderingParam, behaviour.SetWandering, behaviour.SetWandering);
			Common.RangeCollision battleRange = param.battleRangeCollision;
			// Battle wandering is set after the ordinary wandering, from a local copy passed by
			// ref.
			behaviour.SetWanderingBattle(ref battleRange, master.m_battleWanderingLookAtEnable);
		}

		/// <summary>
		/// A named delegate because Action cannot carry a ref parameter.
		/// </summary>
		private delegate void WanderInRange(ref Common.RangeCollision range);

		/// <summary>Wandering as the master data's type asks: in the floor range, or along the listed points.</summary>
		private static void SetWandering(CharacterWanderingType type, string moveRangeFloorId, string wanderingParam, WanderInRange inRange, Action<List<Vector3>, CharacterWanderingType> alongPoints)
		{
			// Wandering types other than these three leave wandering unset.
			switch (type)
			{
				case CharacterWanderingType.Free:
					Common.RangeCollision range = GetRangeCollision(moveRangeFloorId);
					inRange(ref range);
					break;
				case CharacterWanderingType.FixedPoint:
				case CharacterWanderingType.FixedPointR:
					alongPoints(GetPointList(wanderingParam), type);
					break;
			}
		}

		private void Initialize(CharacterParameter param, FieldCharacterBehaviour behaviour, string layerName, float radius, float height,
			int areaMask, int priority, ObstacleAvoidanceType avoidanceType)
		{
			// Initialising again tears down the previous behaviour before the new one takes over.
			if (m_behaviour != null)
			{
				m_behaviour.Uninitialize();
			}
			m_parameter = param;
			m_behaviour = behaviour;
			m_behaviour.Initialize(this);
			gameObject.layer = LayerMask.NameToLayer(layerName);

			// An existing capsule is reused and resized. Putting the center at half height puts
			// its bottom at the pivot, so a height of 1.8 spans 0 to 1.8.
			CapsuleCollider capsule = capsuleCollider != null ? capsuleCollider : gameObject.AddComponent<CapsuleCollider>();
			capsule.radius = radius;
			capsule.height = height;
			capsule.center = new Vector3(0f, height * 0.5f, 0f);
			// A kinematic body is added when missing, so physics never pushes the character
			// itself.
			if (rigidbody == null)
			{
				gameObject.AddComponent<Rigidbody>().isKinematic = true;
			}
			// The agent gets the same radius and height as the capsule.
			navMeshCtrl.InitializeAgent(radius, height, areaMask, priority, avoidanceType);
		}

		private static Common.RangeCollision GetRangeCollision(string collisionId)
		{
			// An empty id is a placement without that range, so its absence is not reported.
			Common.RangeCollision range = new Common.RangeCollision();
			MstPlacementCollisionData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(collisionId, !collisionId.IsNullOrEmpty());
			if (data != null)
			{
				range.type = (CollisionType)data.m_type;
				range.position = new Vector3(data.m_posX, data.m_posY, data.m_posZ);
				range.size = new Vector3(data.m_scaleX, data.m_scaleY, data.m_scaleZ);
				range.rotY = data.m_rotY;
			}
			return range;
		}

		/// <summary>The positions of the placement collisions that the wandering parameter lists.</summary>
		private static List<Vector3> GetPointList(string wanderingParam)
		{
			// Ids without collision data are skipped, so the list can be shorter than the id list,
			// or empty.
			List<Vector3> pointList = new List<Vector3>();
			string[] ids = Common.DelimiterToArray(wanderingParam);
			for (int i = 0; ids != null && i < ids.Length; i++)
			{
				MstPlacementCollisionData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(ids[i]);
				if (data != null)
				{
					pointList.Add(new Vector3(data.m_posX, data.m_posY, data.m_posZ));
				}
			}
			return pointList;
		}

		//====================================================================
		// モデル.

		public override void SetModel(GameObject model)
		{
			// The animator is looked for before the model joins a character that may be inactive.
			m_normalAnimCtrl = GetAnimationController(model);
			// base.SetModel runs first, then m_animCtrl is overwritten with the controller found
			// above.
			base.SetModel(model);
			m_normalModel = model;
			m_animCtrl = m_normalAnimCtrl;

			// Reuses the RenderCharacter already on the object or adds one; its renderer list is
			// marked dirty so the new model's renderers are picked up.
			m_renderCharacter = GetComponent<RenderCharacter>();
			if (m_renderCharacter == null)
			{
				m_renderCharacter = gameObject.AddComponent<RenderCharacter>();
			}
			m_renderCharacter.SetDirtyRendererList();
			m_colorController.Initialize(m_renderCharacter);

			Transform neck = model.transform.FindInChildren("Neck");
			if (neck != null)
			{
				m_neckController = new NeckController();
				m_neckController.Initialize(neck, this);
			}
			// isMachinery may already be on, so ShowModel decides whether this model is the
			// visible one.
			ShowModel();
		}

		public void SetMachineryModel(GameObject model)
		{
			m_machineryAnimCtrl = GetAnimationController(model);
			// false keeps the model's own local position, rotation and scale under the character.
			model.transform.SetParent(transform, false);
			m_machineryModel = model;
			OnUpdateRenderer(model);
			if (m_renderCharacter != null)
			{
				m_renderCharacter.SetDirtyRendererList();
			}
			ShowModel();
		}

		public void DeleteMachineryModel()
		{
			if (m_machineryModel != null)
			{
				Destroy(m_machineryModel);
			}
			// With no machinery model, ShowModel falls back to the normal one even while
			// isMachinery stays on.
			m_machineryModel = null;
			m_machineryAnimCtrl = null;
			ShowModel();
		}

		/// <summary>
		/// Shows the machinery model while boarded (when there is one) and the normal model
		/// otherwise; the shown model is the one that animCtrl and prefabModel answer for.
		/// </summary>
		private void ShowModel()
		{
			// isMachinery without a machinery model still shows the normal model.
			bool machinery = isMachinery && m_machineryModel != null;
			m_prefabModel = machinery ? m_machineryModel : m_normalModel;
			m_animCtrl = machinery ? m_machineryAnimCtrl : m_normalAnimCtrl;
			SetVisible(m_normalModel, !machinery && isVisible);
			SetVisible(m_machineryModel, machinery && isVisible);
		}

		/// <summary>
		/// Sets the machinery state: the saved flag of the party member and the shown model.
		/// </summary>
		public void SetMachinery(bool isOn, bool playEffect, bool isResetAnimation)
		{
			isMachinery = isOn;
			PlayerParameter param = GetParameter<PlayerParameter>();
			if (param != null)
			{
				param.isMachinery = isOn;
			}
			// The model and animCtrl switch before the behaviour is told.
			ShowModel();
			if (m_behaviour != null)
			{
				m_behaviour.SetMachinery(isOn, isResetAnimation);
			}
		}

		/// <summary>
		/// 武器を付け替える. Returns the id of the weapon it replaces, so the caller can unload it.
		/// </summary>
		public string SetWeapon(string weaponId, GameObject weaponObject, WeaponType weaponType = WeaponType.None)
		{
			// The old weapon object is destroyed before the new one is attached.
			string oldWeaponId = DeleteWeapon();
			// Bow, handgun and spear hang from the left-hand node and everything else from the
			// right; without the node, the weapon sits on the root.
			string nodeName = (weaponType == WeaponType.Bow || weaponType == WeaponType.Handgun || weaponType == WeaponType.Spear) ? "PG_WEAPON_LEFT_01" : "PG_WEAPON_RIGHT_01";
			Transform node = transform.FindInChildren(nodeName);
			weaponObject.transform.SetParent(node != null ? node : transform, false);
			m_weaponObject = weaponObject;
			m_weaponId = weaponId;
			return oldWeaponId;
		}

		/// <summary>武器を外す. Returns the id of the weapon taken off.</summary>
		public string DeleteWeapon()
		{
			// Null when nothing was equipped; the fields are cleared either way.
			string weaponId = m_weaponId;
			if (m_weaponObject != null)
			{
				Destroy(m_weaponObject);
			}
			m_weaponObject = null;
			m_weaponId = null;
			return weaponId;
		}

		/// <summary>
		/// Scales the character by its master data (percent, field or world map); the machinery
		/// model by the machinery's.
		/// </summary>
		public void UpdateScale(MachineryParameter machineryParameter = null)
		{
			bool worldMap = SceneChangeManager.isWorldMap;
			// A character of no known kind keeps 100 percent, which ToScale turns into 1.
			Vector3 scale = Vector3.one * 100f;
			PlayerParameter player = GetParameter<PlayerParameter>();
			NpcParameter npc = GetParameter<NpcParameter>();
			EnemyParameter enemy = GetParameter<EnemyParameter>();
			if (player != null)
			{
				scale = Vector3.one * (worldMap ? player.masterData.m_modelScaleW : player.masterData.m_modelScaleF);
			}
			else if (npc != null)
			{
				MstNpcData.Param data = npc.masterData;
				scale = worldMap ? new Vector3(data.m_modelScaleXW, data.m_modelScaleYW, data.m_modelScaleZW) : new Vector3(data.m_modelScaleXF, data.m_modelScaleYF, data.m_modelScaleZF);
			}
			else if (enemy != null)
			{
				MstEnemyData.Param data = enemy.masterData;
				scale = worldMap ? new Vector3(data.m_modelScaleXW, data.m_modelScaleYW, data.m_modelScaleZW) : new Vector3(data.m_modelScaleXF, data.m_modelScaleYF, data.m_modelScaleZF);
			}
			transform.localScale = ToScale(scale);

			// The machinery model is rescaled only with a valid parameter and a model to scale.
			if (machineryParameter != null && m_machineryModel != null && !machineryParameter.isInvalid)
			{
				MstMachineryData.Param data = machineryParameter.masterData;
				m_machineryModel.transform.localScale = ToScale(Vector3.one * (worldMap ? data.m_modelScaleW : data.m_modelScaleF));
			}
		}

		private static Vector3 ToScale(Vector3 percent)
		{
			// Works per axis, so (120, 0, 80) gives (1.2, 1, 0.8); zero or negative percentages
			// mean 1.
			return new Vector3(percent.x > 0f ? percent.x * 0.01f : 1f, percent.y > 0f ? percent.y * 0.01f : 1f, percent.z > 0f ? percent.z * 0.01f : 1f);
		}

		public Transform GetNodeTransform(string nodeName)
		{
			Transform node = transform.FindInChildren(nodeName);
			// Falls back to the root transform when the node isn't found.
			return node != null ? node : transform;
		}

		public void SetShadowRate(float from, float to, float time)
		{
			if (m_renderCharacter != null)
			{
				m_renderCharacter.SetShadowRate(from, to, time);
			}
		}

		public void SetEnableReflection(bool enable, int layer)
		{
			if (m_renderCharacter != null)
			{
				m_renderCharacter.SetKeywordTraverse("ENABLE_REFLECTION", enable, layer);
			}
		}

		//====================================================================
		// 移動.

		public void SetPosition(Vector3 position)
		{
			SetPosition(position.x, position.y, position.z);
		}

		public void SetPosition(float x, float y, float z)
		{
			transform.position = new Vector3(x, y, z);
			// The nav agent is moved too, so it and the transform agree.
			navMeshCtrl.SetPosition(x, y, z);
		}

		/// <summary>
		/// パーティの並び位置に置く: behind the character under control by this character's index,
		/// the distances scaled by distanceRate.
		/// </summary>
		public void SetPlayerPosition(float distanceRate)
		{
			FieldCharacter control = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			// Does nothing without a controlled character, or for that character itself.
			if (control == null || control == this)
			{
				return;
			}
			MstGlobalFieldData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();
			// The extra back and side distances apply only while the controlled character is
			// boarded.
			float back = control.isMachinery ? data.m_partyBackDistanceOnMachinery : 0f;
			float side = control.isMachinery ? data.m_partySideDistanceOnMachinery : 0f;
			SetPosition(PlacementManager.GetPlayerPlacementPosition(control.transform, characterIndex, back, side, distanceRate));
		}

		/// <summary>
		/// A point of the navigation mesh near position from which a path reaches target; false
		/// (and position itself) when there is none.
		/// </summary>
		public bool GetNavMeshConnectPosition(FieldCharacter target, Vector3 position, out Vector3 connectPosition)
		{
			// connectPosition starts as position, so the false result still hands back a point.
			connectPosition = position;
			NavMeshHit hit;
			NavMeshPath path = new NavMeshPath();
			// Samples within 2 units on this character's areas, then requires a complete path from
			// the sampled point to the target.
			if (!NavMesh.SamplePosition(position, out hit, 2f, navMeshCtrl.areaMask)
				|| !NavMesh.CalculatePath(hit.position, target.transform.position, navMeshCtrl.areaMask, path)
				|| path.status != NavMeshPathStatus.PathComplete)
			{
				return false;
			}
			connectPosition = hit.position;
			return true;
		}

		public void MoveToXZ(float speed, float x, float z, string motion = null, string motionEnd = null)
		{
			// Keeps the current height.
			MoveToPos(speed, new Vector3(x, transform.position.y, z), motion, motionEnd);
		}

		/// <summary>Moves in a straight line, playing motion on the way and motionEnd on arrival.</summary>
		public void MoveToPos(float speed, Vector3 position, string motion = null, string motionEnd = null)
		{
			Action onEnd = () => PlayMotion(motionEnd);
			// The same onEnd goes in for both end callbacks, so motionEnd plays whichever one
			// fires. motion plays only when the move is still running after the call.
			transMoveCtrl.MoveToPos(speed, position, null, null, true, false, onEnd, onEnd);
			if (transMoveCtrl.moving)
			{
				PlayMotion(motion);
			}
		}

		public void SpinToAngle(float speed, float y, string motion = null, string motionEnd = null)
		{
			Action onEnd = () => PlayMotion(motionEnd);
			transMoveCtrl.SpinToAngle(speed, y, onEnd, onEnd);
			if (transMoveCtrl.spinning)
			{
				PlayMotion(motion);
			}
		}

		/// <summary>
		/// Null or empty names play nothing.
		/// </summary>
		private void PlayMotion(string stateName)
		{
			if (!stateName.IsNullOrEmpty())
			{
				PlayAnimation(stateName);
			}
		}

		public void StopMove()
		{
			if (m_behaviour != null)
			{
				m_behaviour.StopMove();
			}
		}

		public void ReplayAnimation()
		{
			if (m_behaviour != null)
			{
				m_behaviour.ReplayAnimation();
			}
		}

		/// <summary>
		/// These wandering calls do nothing for a character without a wandering controller.
		/// </summary>
		public void EnableWandering()
		{
			if (wanderingController != null)
			{
				wanderingController.enabled = true;
			}
		}

		public void DisableWandering()
		{
			if (wanderingController != null)
			{
				wanderingController.enabled = false;
			}
		}

		public void PauseWandering()
		{
			if (wanderingController != null)
			{
				wanderingController.Pause();
			}
		}

		public void ResumeWandering()
		{
			if (wanderingController != null)
			{
				wanderingController.Resume();
			}
		}

		//====================================================================
		// 敵.

		public void SetEnableEncount(bool enable)
		{
			// Only enemies carry the flag; for others the call does nothing.
			EnemyParameter param = GetParameter<EnemyParameter>();
			if (param != null)
			{
				param.disableEncount = !enable;
			}
		}

		public void EnemyBossDeadActing(Action onFinish, EnemyDeathType deathType = EnemyDeathType.None)
		{
			// Bosses fade over a fixed second and, with the default type, play no death motion.
			StartCoroutine(DeadActingCoroutine(onFinish, 1f, deathType));
		}

		public void EnemyCommonDeadActing(Action onFinish, float fadeTime = 0.25f, EnemyDeathType deathType = EnemyDeathType.CommonAnimal)
		{
			StartCoroutine(DeadActingCoroutine(onFinish, fadeTime, deathType));
		}

		/// <summary>Plays the death motion (unless the type has none), fades out and hides the enemy.</summary>
		private IEnumerator DeadActingCoroutine(Action onFinish, float fadeTime, EnemyDeathType deathType)
		{
			PauseWandering();
			// None and MotionIdle skip the death motion; either end callback releases the wait.
			if (deathType != EnemyDeathType.None && deathType != EnemyDeathType.MotionIdle)
			{
				bool playing = true;
				PlayAnimation("b_deathStart", true, 0.1f, 1f, 0f, null, () => playing = false, () => playing = false);
				yield return new WaitWhile(() => playing);
			}
			bool fading = true;
			// Fades from 1 to 0 over fadeTime; onFinish runs before the object is deactivated.
			m_colorController.SetFade(1f, 0f, fadeTime, () => fading = false);
			yield return new WaitWhile(() => fading);
			onFinish.Call();
			gameObject.SetActive(false);
		}

		//====================================================================
		// EventObject.

		public List<MstPresentData.Param> GetKeyPresentList()
		{
			NpcParameter npc = GetParameter<NpcParameter>();
			if (npc != null)
			{
				// NPCs answer from their own parameter and enemies look up keyPresentId; an enemy
				// without one, or a party member, gives null.
				return npc.GetKeyPresentList();
			}
			EnemyParameter enemy = GetParameter<EnemyParameter>();
			if (enemy == null || enemy.keyPresentId.IsNullOrEmpty())
			{
				return null;
			}
			return SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(enemy.keyPresentId);
		}

		/// <summary>The id that events find the character by: character, NPC placement or enemy group.</summary>
		public override string GetUniqueId()
		{
			NpcParameter npc = GetParameter<NpcParameter>();
			EnemyParameter enemy = GetParameter<EnemyParameter>();
			if (npc != null)
			{
				return npc.placementId;
			}
			if (enemy != null)
			{
				return enemy.groupName;
			}
			// A party member falls back to its character id; with no parameter the id is an empty
			// string.
			return m_parameter != null ? m_parameter.characterId : string.Empty;
		}

		public override string GetLostTextId()
		{
			NpcParameter npc = GetParameter<NpcParameter>();
			EnemyParameter enemy = GetParameter<EnemyParameter>();
			return npc != null ? npc.lostTextId : (enemy != null ? enemy.lostTextId : string.Empty);
		}

		public override string[] GetLostFlag()
		{
			NpcParameter npc = GetParameter<NpcParameter>();
			EnemyParameter enemy = GetParameter<EnemyParameter>();
			return npc != null ? npc.lostFlag : (enemy != null ? enemy.lostFlag : null);
		}

		public override UiButtonHelpWindow.Type GetButtonHelpType()
		{
			// NPCs get Talk, enemies Check and party members Invalid.
			if (GetParameter<NpcParameter>() != null)
			{
				return UiButtonHelpWindow.Type.Talk;
			}
			return GetParameter<EnemyParameter>() != null ? UiButtonHelpWindow.Type.Check : UiButtonHelpWindow.Type.Invalid;
		}

		public override string GetActionButtonTextId()
		{
			// Every kind but a party member gets the same action text id.
			return GetParameter<PlayerParameter>() == null ? "MNU0050" : string.Empty;
		}

		public override UiAccessIconWindow.Type GetAccessIconType()
		{
			return GetParameter<PlayerParameter>() == null ? UiAccessIconWindow.Type.Check : UiAccessIconWindow.Type.Invalid;
		}

		/// <summary>
		/// Accessed by the party: a lost character's revival, else the NPC's game flow, sub event,
		/// placement script or conversation, the first there is.
		/// </summary>
		public override void Run()
		{
			EventManager events = SingletonMonoBehaviour<EventManager>.instance;
			// While IsLostRelease is false, the character itself is handed to EventManager.Run.
			if (!IsLostRelease())
			{
				events.Run(this);
				return;
			}
			string id = GetUniqueId();
			MstGameFlowData.Param flow = events.GetGameFlowData(id, ExcelDefine.EventTrigger.NpcAccess);
			// Sub events are looked up only when no game flow matches; the running parameter is
			// set before Run starts it.
			MstGameFlowData.Param subEvent = flow == null ? events.GetSubEventFlowData(id, ExcelDefine.EventTrigger.NpcAccess) : null;
			NpcParameter npc = GetParameter<NpcParameter>();
			if (flow != null)
			{
				events.runningGameFlowParam = flow;
				events.Run(flow.m_id);
			}
			else if (subEvent != null)
			{
				events.runningSubEventParam = subEvent;
				events.Run(subEvent.m_id);
			}
			else if (npc != null && !npc.scriptFileName.IsNullOrEmpty())
			{
				events.Run(npc.scriptFileName);
			}
			else
			{
				// With nothing else found, the conversation text for the character's id is run.
				events.Run(SingletonMonoBehaviour<MasterDataManager>.instance.GetConversationTextData(id));
			}
		}

		public override void Notify(Notification notification)
		{
			// Without a behaviour nothing reacts, and notifications without a case are ignored.
			if (m_behaviour == null)
			{
				return;
			}
			switch (notification)
			{
				case Notification.FadeIn: m_behaviour.OnFadeIn(); break;
				case Notification.FieldStart: m_behaviour.OnFieldStart(); break;
				case Notification.CampEnd: m_behaviour.OnCampEnd(); break;
				case Notification.EventStart: m_behaviour.OnEventStart(); break;
				case Notification.EventEnd: m_behaviour.OnEventEnd(); break;
				case Notification.MachineryMenuStart: m_behaviour.OnMachineryMenuStart(); break;
				case Notification.MachineryMenuEnd: m_behaviour.OnMachineryMenuEnd(); break;
				case Notification.BattleStart: m_behaviour.OnBattleStart(); break;
				case Notification.BattleEnd: m_behaviour.OnBattleEnd(); break;
				case Notification.MapJump: m_behaviour.OnMapJump(); break;
			}
		}

		public override void OnDelete()
		{
			// Clearing the behaviour stops Update and the notification handlers from using it.
			base.OnDelete();
			if (m_behaviour != null)
			{
				m_behaviour.Uninitialize();
			}
			m_behaviour = null;
		}

		//====================================================================
		// 更新.

		protected override void Update()
		{
			base.Update();
			if (m_behaviour != null)
			{
				// The behaviour runs before the colour controller within each frame.
				m_behaviour.Run();
			}
			m_colorController.Run();
		}

		private void LateUpdate()
		{
			// LateUpdate follows Unity's animation update, so the neck turns on top of this
			// frame's pose.
			if (m_neckController != null)
			{
				m_neckController.Run();
			}
			// While snapping, the character stands on the navigation mesh below it.
			NavMeshHit hit;
			if (isFloorSnap && !isIgnoreGroundHeight && NavMesh.SamplePosition(transform.position, out hit, 2f, NavMesh.AllAreas))
			{
				transform.SetPositionY(hit.position.y);
			}
			// Refreshed every frame, so it turns null as soon as the feet leave a lift.
			_elevator = GetElevatorUnderFoot();
		}

		/// <summary>The lift whose box its feet touch, or null.</summary>
		private FieldGimmick GetElevatorUnderFoot()
		{
			// A distance of 0 reports what the sphere overlaps where it stands; hits land in
			// hitResults, and only the first count entries are current.
			int count = Physics.SphereCastNonAlloc(transform.position, ELEVATOR_FOOT_RADIUS, Vector3.down, hitResults, 0f, LayerMask.GetMask("Gimmick"));
			for (int i = 0; i < count; i++)
			{
				// GetComponentInParent lets a collider on a child of the gimmick count; the first
				// lift kind found is returned.
				FieldGimmick gimmick = hitResults[i].collider.GetComponentInParent<FieldGimmick>();
				if (gimmick is FieldGimmickElevatorMapJump || gimmick is FieldGimmickElevator)
				{
					return gimmick;
				}
			}
			return null;
		}
	}
}
