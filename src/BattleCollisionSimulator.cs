/*
 * Draws a skill's collision area as flat meshes on the battle floor and reports which characters
 * those meshes currently overlap. ShowCollisionRange loads and caches the materials, then looks up
 * the skill. It either covers the whole battle circle with one mesh, or builds meshes for each
 * collision from the simulator's shadow model and the target transform; these can be trails with
 * half-circle caps, circles or rectangles. Each built mesh is stored in m_meshParamList with its
 * collision's hit-target kinds, and the two query properties read the stored meshes' hitting
 * colliders. While per-collision meshes are shown, FixedUpdate rebuilds them whenever either
 * transform moves, and HideCollisionRange destroys them and clears the stored state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Garveto
{
	public class BattleCollisionSimulator : BaseMonoBehaviour
	{
		/// <summary>
		/// Pairs one built mesh controller with the hit-target kinds taken from its collision's
		/// value params, so the query properties can decide which overlapped characters count for
		/// that mesh. Meshes built for the whole battle range carry an empty list.
		/// </summary>
		class BattleSimulatorMeshParam
		{
			public List<ExcelDefine.BattleCollisionHitTarget> m_subHitTargetList;
			public DynamicMeshController m_meshCtrl;

			public BattleSimulatorMeshParam(DynamicMeshController meshCtrl)
			{
				m_subHitTargetList = new List<ExcelDefine.BattleCollisionHitTarget>();
				m_meshCtrl = meshCtrl;
			}

			/// <summary>
			/// Converts a raw hit-target value from collision data to the enum and, when the range
			/// is shown with reversed targeting, swaps it through BattleCommon before storing it;
			/// each call adds one entry, in call order.
			/// </summary>
			public void AddSubHitTargetType(int subHitTargetVal, bool isReverseTarget)
			{
				var hitTargetType = (ExcelDefine.BattleCollisionHitTarget)subHitTargetVal;
				if(isReverseTarget)
				{
					hitTargetType = BattleCommon.ReverseCollisionHitTargetType(hitTargetType);
				}
				this.m_subHitTargetList = this.m_subHitTargetList.SafeAdd(hitTargetType);
			}
		}

		/// <summary>
		/// Euler rotation applied to each circle before its Y turn; it lays the disc, which is
		/// built in the XY plane, flat onto the XZ ground plane.
		/// </summary>
		static readonly Vector3 CIRCLE_MESH_ANGLE = new Vector3(270, 180, 0);
		/// <summary>
		/// Rim points for a full circle: 50 points give 7.2 degrees per step. The trail builder
		/// also shares this count among its curve and circle moves.
		/// </summary>
		const int CIRCLE_POINT_NUM = 50;
		/// <summary>
		/// Half-circle caps use 25 steps over 180 degrees, also 7.2 degrees each.
		/// </summary>
		const int HALF_CIRCLE_POINT_NUM = CIRCLE_POINT_NUM / 2;
		const int TRAIL_POINT_NUM = 50;
		/// <summary>
		/// Downward axis; crossing a path direction with it gives a horizontal sideways vector for
		/// the trail edges.
		/// </summary>
		static readonly Vector3 TRAIL_BLEND_VECTOR = new Vector3(0, -1, 0);
		/// <summary>
		/// Meshes and colliders are placed this far above the battle centre height.
		/// </summary>
		const float MESH_POS_OFFSET_Y = 0.1f;

		enum MaterialType
		{
			Circle,
			Square,
			Trail,
		}

		/// <summary>
		/// Set by ShowCollisionRange and cleared by HideCollisionRange; while it is null,
		/// FixedUpdate rebuilds nothing.
		/// </summary>
		BattleCharacterSimulator m_battleCharaSimulator = null;

		/// <summary>
		/// Each material is fetched from ResourcesManager when first needed and kept across Show
		/// and Hide calls. Attack versions are the default, support versions mark party-side or
		/// healing collisions, and m_matInvisible replaces them all in invisible mode.
		/// </summary>
		Material m_matAttackCircle;
		Material m_matAttackSquare;
		Material m_matAttackTrail;
		Material m_matSupportCircle;
		Material m_matSupportSquare;
		Material m_matSupportTrail;
		Material m_matInvisible;
		
		/// <summary>
		/// Every mesh currently shown, with its hit-target kinds; ClearMesh destroys the
		/// controllers and empties the list.
		/// </summary>
		List<BattleSimulatorMeshParam> m_meshParamList = new List<BattleSimulatorMeshParam>(16);

		BattleCharacter m_userChara;
		BattleCharacter m_targetChara;
		Transform m_targetTransform;
		MstSkillData.Param m_skillData;
		bool		m_isReverseTarget;
		/// <summary>
		/// True only while per-collision meshes are shown. The whole-range mode and a missing skill
		/// leave it false, so both query properties return their empty result and FixedUpdate skips
		/// rebuilds.
		/// </summary>
		bool		m_showingParsonalRangeMesh = false;
		/// <summary>
		/// Passed to the character simulator lookup, to each mesh controller and to the
		/// BattleCommon position calls, and it forces the invisible material on every mesh.
		/// </summary>
		bool		m_isInvisible;

		/// <summary>
		/// Collects the characters that the shown meshes overlap and that count as extra targets.
		/// For each collider reported by a mesh controller, it finds the owning BattleCharacter and
		/// drops the user, any character failing isLiveAndNotBreakaway, and the main target unless
		/// the skill selects RangeOnly. Every hit-target kind of that mesh is then tested, so one
		/// character can reach SafeAdd more than once. Returns null when per-collision meshes are
		/// not shown or nothing qualifies.
		/// </summary>
		public List<BattleCharacter> targetAsSubCharaList
		{
			get
			{
				if(!this.m_showingParsonalRangeMesh)
				{
					return null;
				}

				List<BattleCharacter> resCharaList = null;

				for(int i = 0; i < this.m_meshParamList.Count; i++)
				{
					var meshParam = this.m_meshParamList[i];

					for(int j=0; j<meshParam.m_meshCtrl.hittingColliderList.Count; j++)
					{
						var colider = meshParam.m_meshCtrl.hittingColliderList[j];
						// The character is searched for up the collider's parent chain; a null
						// collider entry yields no character.
						var uiTarget = (colider != null) ? colider.GetComponentInParent<BattleCharacter>(): null;

						if(uiTarget == null || uiTarget == this.m_userChara || !uiTarget.isLiveAndNotBreakaway || ( !BattleCommon.IsTargetSkill(this.m_skillData, ExcelDefine.SkillSelectTarget.RangeOnly) && uiTarget == this.m_targetChara ))
						{
							continue;
						}

						for(int k = 0;k<meshParam.m_subHitTargetList.Count;k++)
						{
							switch(meshParam.m_subHitTargetList[k])
							{
								case ExcelDefine.BattleCollisionHitTarget.Party:
									if(this.m_userChara.IsParty(uiTarget))
									{
										resCharaList = resCharaList.SafeAdd(uiTarget);
									}
									break;

								case ExcelDefine.BattleCollisionHitTarget.Rival:
									if(this.m_userChara.IsRival(uiTarget))
									{
										resCharaList = resCharaList.SafeAdd(uiTarget);
									}
									break;

								// Self and the three Target kinds add nothing to this list.
								case ExcelDefine.BattleCollisionHitTarget.Self:
									break;

								case ExcelDefine.BattleCollisionHitTarget.Target:
								case ExcelDefine.BattleCollisionHitTarget.TargetParty:
								case ExcelDefine.BattleCollisionHitTarget.TargetRival:
									break;

								case ExcelDefine.BattleCollisionHitTarget.Anyone:
									resCharaList = resCharaList.SafeAdd(uiTarget);
									break;

								// Unlike Rival, this kind excludes the main target even for
								// RangeOnly skills, where the filter above lets the main target
								// through.
								case ExcelDefine.BattleCollisionHitTarget.RivalWithoutTarget:
									if(this.m_userChara.IsRival(uiTarget) && this.m_targetChara != uiTarget )
									{
										resCharaList = resCharaList.SafeAdd(uiTarget);
									}
									break;
							}
						}
					}
				}

				return resCharaList;
			}
		}
		
		/// <summary>
		/// True when a shown mesh overlaps a collider whose parents include a
		/// BattleCharacterSimulator and that mesh has a Party or Anyone hit-target kind. The loop
		/// returns on the first such match, and the property is false when per-collision meshes are
		/// not shown.
		/// </summary>
		public bool isSelectAsSubShadowModel
		{
			get
			{
				if(!this.m_showingParsonalRangeMesh)
				{
					return false;
				}

				for(int i = 0; i < this.m_meshParamList.Count; i++)
				{
					var meshParam = this.m_meshParamList[i];

					for(int j=0; j<meshParam.m_meshCtrl.hittingColliderList.Count; j++)
					{
						var colider = meshParam.m_meshCtrl.hittingColliderList[j];

						if(colider != null && colider.GetComponentInParent<BattleCharacterSimulator>() != null)
						{
							for(int k = 0;k<meshParam.m_subHitTargetList.Count;k++)
							{
								switch(meshParam.m_subHitTargetList[k])
								{
									case ExcelDefine.BattleCollisionHitTarget.Party:
									case ExcelDefine.BattleCollisionHitTarget.Anyone:
										return true;
								}
							}
						}
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Rebuilds the per-collision meshes from scratch whenever the shadow model or the target
		/// transform has moved. Nothing happens while paused, during a member change, or when there
		/// is no simulator or shadow model to track.
		/// </summary>
		void FixedUpdate()
		{
			if(this.m_battleCharaSimulator == null)
			{
				return;
			}
			
			if(!this.m_showingParsonalRangeMesh)
			{
				return;
			}

			if(PauseManager.instance.isAnyPause || BattleManager.instance.isMemberChanging)
			{
				return;
			}

			if(this.m_battleCharaSimulator.shadowModelTransform == null)
			{
				return;
			}

			// hasChanged is Unity's flag set by any transform change; it is reset after the
			// rebuild, so the next step rebuilds only after a new move.
			if(this.m_battleCharaSimulator.shadowModelTransform.hasChanged || this.m_targetTransform.hasChanged)
			{
				// The old controllers are destroyed first because ShowParsonalRangeMesh only
				// appends to m_meshParamList.
				ClearMesh();
				ShowParsonalRangeMesh(this.m_battleCharaSimulator.shadowModelTransform, this.m_targetTransform, this.m_skillData);

				this.m_battleCharaSimulator.shadowModelTransform.hasChanged = false;
				
				this.m_targetTransform.hasChanged = false;
			}
		}

		/// <summary>
		/// Initialize this instance.
		/// </summary>
		public void Initialize()
		{
		}
		
		/// <summary>
		/// Uninitialize this instance.
		/// </summary>
		public void Uninitialize()
		{
			HideCollisionRange();
		}

		/// <summary>
		/// Shows the collision range.
		/// </summary>
		/// <param name="userChara">User chara.</param>
		/// <param name="targetChara">Target chara, if isReverseTarget is true targetChara will be skill effected, else selector in battle.</param>
		/// <param name="targetTransform">Target transform.</param>
		/// <param name="skillId">Skill identifier.</param>
		/// <param name="selectToAll">If set to <c>true</c> select to all.</param>
		/// <param name="isReverseTarget">If set to <c>true</c> is reverse target.</param>
		/// <param name="isInvisible">If set to <c>true</c> is invisible.</param>
		public void ShowCollisionRange(BattleCharacter userChara, BattleCharacter targetChara, Transform targetTransform, string skillId, bool selectToAll, bool isReverseTarget, bool isInvisible)
		{
			// The mode flags are stored before anything else because the simulator lookup, the
			// mesh controllers and the material choice all read m_isInvisible.
			this.m_isReverseTarget = isReverseTarget;
			this.m_isInvisible = isInvisible;

			// The returned simulator supplies the shadow model whose transform anchors the
			// per-collision meshes; without that transform the method returns before storing the
			// characters or the skill.
			this.m_battleCharaSimulator = BattleManager.instance.GetBattleCharaSimulator(this.m_isInvisible);

			if(this.m_battleCharaSimulator.shadowModelTransform == null)
			{
				return;
			}

			// Each material is loaded only while its field is still null, so repeat calls reuse
			// the cached asset.
			if(m_matAttackCircle == null)
			{
				ResourcesManager.instance.GetAsset(ResourcesManager.MATERIAL_FILENAME_ATTACK_CIRCLE, out m_matAttackCircle);
			}
			if(m_matAttackSquare == null)
			{
				ResourcesManager.instance.GetAsset(ResourcesManager.MATERIAL_FILENAME_ATTACK_SQUARE, out m_matAttackSquare);
			}
			if(m_matAttackTrail == null)
			{
				ResourcesManager.instance.GetAsset(ResourcesManager.MATERIAL_FILENAME_ATTACK_TRAIL, out m_matAttackTrail);
			}
			if(m_matSupportCircle == null)
			{
				ResourcesManager.instance.GetAsset(ResourcesManager.MATERIAL_FILENAME_SUPPORT_CIRCLE, out m_matSupportCircle);
			}
			if(m_matSupportSquare == null)
			{
				ResourcesManager.instance.GetAsset(ResourcesManager.MATERIAL_FILENAME_SUPPORT_SQUARE, out m_matSupportSquare);
			}
			if(m_matSupportTrail == null)
			{
				ResourcesManager.instance.GetAsset(ResourcesManager.MATERIAL_FILENAME_SUPPORT_TRAIL, out m_matSupportTrail);
			}
			if(m_matInvisible == null)
			{
				ResourcesManager.instance.GetAsset(ResourcesManager.MATERIAL_FILENAME_INVISIBLE, out m_matInvisible);
			}

			this.m_userChara = userChara;
			this.m_targetChara = targetChara;
			this.m_targetTransform = targetTransform;
			// A missing skill shows nothing and turns off tracking of per-collision meshes.
			this.m_skillData = MasterDataManager.instance.GetSkillData(skillId);

			if (this.m_skillData == null)
			{
				this.m_showingParsonalRangeMesh = false;
				return;
			}

			// A skill that already hits all targets, or a forced select-to-all, gets one
			// battle-wide circle that movement never rebuilds. Otherwise the meshes follow the
			// shadow model and the target. Meshes are added to the existing list without clearing
			// it here.
			if (BattleCommon.IsAnyAllTargetSkill(this.m_skillData, this.m_userChara) || selectToAll)
			{
				this.m_showingParsonalRangeMesh = false;
				ShowAllRangeMesh(this.m_skillData, selectToAll);
			}
			else
			{
				this.m_showingParsonalRangeMesh = true;
				ShowParsonalRangeMesh(this.m_battleCharaSimulator.shadowModelTransform, this.m_targetTransform, this.m_skillData);
			}
		}

		/// <summary>
		/// Hides the collision range.
		/// </summary>
		public void HideCollisionRange()
		{
			// Clearing the simulator and the flag stops FixedUpdate and makes both query
			// properties return empty results; the cached materials are kept.
			this.m_battleCharaSimulator = null;
			this.m_showingParsonalRangeMesh = false;
			this.m_userChara = null;
			this.m_targetChara = null;
			this.m_targetTransform = null;
			this.m_skillData = null;
			
			ClearMesh();
		}

		/// <summary>
		/// Creates the mesh controller.
		/// </summary>
		/// <returns>The mesh controller.</returns>
		DynamicMeshController CreateMeshController()
		{
			// Each mesh gets its own GameObject named after this component's runtime type. The
			// controller is initialised with this component's transform, a fixed label and the
			// invisible flag.
			var newObj = (new GameObject(this.GetType().Name));
			var ctrl = newObj.AddComponent<DynamicMeshController>();
			ctrl.Initialize(this.transform, "BattleCollision", this.m_isInvisible);
			return ctrl;
		}

		/// <summary>
		/// Clears the mesh.
		/// </summary>
		void ClearMesh()
		{
			// Destroys every controller and drops the references, so the next Show call starts
			// from an empty list.
			for(int i = 0; i < this.m_meshParamList.Count; i++)
			{
				this.m_meshParamList[i].m_meshCtrl.Destroy();
				this.m_meshParamList[i].m_meshCtrl = null;
			}
			this.m_meshParamList.Clear();
		}

		/// <summary>
		/// Shows the all range mesh.
		/// </summary>
		/// <param name="skillData">Skill data.</param>
		/// <param name="selectToAll">If set to <c>true</c> select to all.</param>
		void ShowAllRangeMesh(MstSkillData.Param skillData, bool selectToAll)
		{
			// Covers the whole battle area: centre from BattleManager, radius battleRadius, scale
			// 1 and no rotation.
			var centerPos = BattleManager.instance.battleCenterPosition;
			centerPos.y = MESH_POS_OFFSET_Y;
			var meshCtrl = GenerateCircleMesh(centerPos, BattleManager.instance.battleRadius, 1, 0);
			// The material comes from the skill's select target, converted to its all-target form
			// when selectToAll is set.
			var selTgt = (ExcelDefine.SkillSelectTarget)skillData.m_selectTarget;
			if(selectToAll)
			{
				 selTgt = BattleCommon.ToAllSkillSelectTargetType(selTgt);
			}
			SetMeshMaterial(meshCtrl,selTgt);
			// No hit-target kinds are added, since the query properties only run for per-collision
			// meshes.
			this.m_meshParamList.Add(new BattleSimulatorMeshParam(meshCtrl));
		}

		/// <summary>
		/// Shows the parsonal range mesh.
		/// </summary>
		/// <param name="userTransform">User transform.</param>
		/// <param name="targetTransform">Target transform.</param>
		/// <param name="skillData">Skill data.</param>
		void ShowParsonalRangeMesh(Transform userTransform, Transform targetTransform, MstSkillData.Param skillData)
		{
			// Gathers the skill's non-empty collision ids in order; with none, nothing is drawn.
			List<string> collisionIdList = null;
			for(int i=0; i<skillData.m_collisionId.Length; i++)
			{
				if(!skillData.m_collisionId[i].IsNullOrEmpty())
				{
					collisionIdList = collisionIdList.SafeAdd(skillData.m_collisionId[i]);
				}
			}

			if(collisionIdList.IsNullOrEmpty())
			{
				return;
			}

			for(int i = 0; i < collisionIdList.Count; i++)
			{
				MstBattleCollisionData.Param data = MasterDataManager.instance.GetBattleCollisionData(collisionIdList[i]);
				
				if(data == null)
				{
					continue;
				}
				
				// BattleCommon computes the start position and angle from the collision's base
				// parameters and both transforms.
				var startPos = BattleCommon.GetCollisionStartPosition(data.m_baseParam, userTransform, targetTransform, true, this.m_isInvisible);
				var startAng = BattleCommon.GetCollisionStartAngle(data.m_baseParam, userTransform, targetTransform, true, this.m_isInvisible);

				// A collision with trail-type moves becomes three meshes. Otherwise ShowTrailMesh
				// returns null, and the collision's base form is drawn at the start point with the
				// start scale.
				var trail = ShowTrailMesh(data, userTransform, targetTransform, startPos, startAng);
				
				if(trail == null)
				{
					var filledMesh = ShowFormMesh(data, startPos, startAng, data.m_baseParam.m_startScale);
					// Box forms use the square material, every other form the circle material.
					SetMeshMaterial(filledMesh, data, (data.m_baseParam.m_form == (int)ExcelDefine.BattleCollisionForm.Box)
							? MaterialType.Square
							: MaterialType.Circle
						);
					var prm = new BattleSimulatorMeshParam(filledMesh);
					for(int k=0; k<data.m_valueParamList.Count; k++)
					{
						// Every value param adds one hit-target kind, reversed when the range was
						// shown with isReverseTarget.
						prm.AddSubHitTargetType(data.m_valueParamList[k].m_hitTarget, this.m_isReverseTarget);
					}
					this.m_meshParamList.Add(prm);
				}
				else
				{
					// ShowTrailMesh returns the start cap, body and end cap in that order, so
					// index 1 is the trail body and the two caps get circle materials.
					for(int k=0; k<trail.Count; k++)
					{
						var meshCtrl = trail[k];
						SetMeshMaterial(meshCtrl, data, (k == 1) ? MaterialType.Trail : MaterialType.Circle );
						var prm = new BattleSimulatorMeshParam(meshCtrl);
						for(int l=0; l<data.m_valueParamList.Count; l++)
						{
							prm.AddSubHitTargetType(data.m_valueParamList[l].m_hitTarget, this.m_isReverseTarget);
						}
						this.m_meshParamList.Add(prm);
					}
				}
			}

		}

		/// <summary>
		/// Shows the form mesh.
		/// </summary>
		/// <returns>The form mesh.</returns>
		/// <param name="colData">Col data.</param>
		DynamicMeshController ShowFormMesh(MstBattleCollisionData.Param colData, Vector3 position, Vector3 angle, float scale)
		{
			// Builds the filled shape for a collision without trail moves: a circle of radius
			// GetFormParam1 for Sphere, or a rectangle of GetFormParam1 by GetFormParam2 for Box.
			// Both sizes come from the user's charaStatus, and the shape is scaled and turned by
			// angle.y. Other forms return null.
			DynamicMeshController filledMesh = null;
			switch((ExcelDefine.BattleCollisionForm)colData.m_baseParam.m_form)
			{
				case ExcelDefine.BattleCollisionForm.Sphere:
					filledMesh = GenerateCircleMesh(
						position,
						BattleCommon.GetFormParam1(colData.m_baseParam, this.m_userChara.charaStatus, null, false), 
						scale,
						angle.y
					);
					break;
				case ExcelDefine.BattleCollisionForm.Box:
					filledMesh = GenerateSquareMesh(
						position, 
						angle.y,
						BattleCommon.GetFormParam1(colData.m_baseParam, this.m_userChara.charaStatus, null, false), 
						BattleCommon.GetFormParam2(colData.m_baseParam, this.m_userChara.charaStatus, null, false), 
						scale
					);
					break;
			}
			return filledMesh;
		}
		
		/// <summary>
		/// Shows the mesh.
		/// </summary>
		/// <returns>The mesh.</returns>
		/// <param name="colData">Col data.</param>
		/// <param name="userTransform">User transform.</param>
		/// <param name="targetTransform">Target transform.</param>
		/// <param name="startPos">Start position.</param>
		/// <param name="startAng">Start angle.</param>
		List<DynamicMeshController> ShowTrailMesh(MstBattleCollisionData.Param colData, Transform userTransform, Transform targetTransform, Vector3 startPos, Vector3 startAng)
		{
			//Trail
			var trailPrmList = colData.m_moveParamList.FindAll(x=>((ExcelDefine.BattleCollisionMove) x.m_moveType) == ExcelDefine.BattleCollisionMove.Linear
				 || ((ExcelDefine.BattleCollisionMove) x.m_moveType) == ExcelDefine.BattleCollisionMove.Way
				 || ((ExcelDefine.BattleCollisionMove) x.m_moveType) == ExcelDefine.BattleCollisionMove.Curve
				 || ((ExcelDefine.BattleCollisionMove) x.m_moveType) == ExcelDefine.BattleCollisionMove.Circle);

			// Only Linear, Way, Curve and Circle moves shape the trail; other move types are left
			// out. predictPos holds each move's end point, starting from startPos.
			var predictPos = new Vector3(startPos.x, startPos.y, startPos.z);

			// colScale holds the scale reached so far: it starts at the base start scale and
			// becomes each move's m_changeScale in turn. orgScale keeps the value from before that
			// move, so scales are interpolated across each segment.
			var colScale = colData.m_baseParam.m_startScale;
			
			if(trailPrmList.IsNullOrEmpty())
			{
				return null;
			}
			// pointList and colScaleList are filled in step, one scale per point, and both go to
			// the mesh builder.
			List<Vector3> pointList = new List<Vector3>(256);
			List<float> colScaleList = new List<float>(256);
			for(int j=0; j<trailPrmList.Count; j++)
			{
				var moveParam = trailPrmList[j];
				var orgScale = colScale;
				colScale = moveParam.m_changeScale;

				var moveType = (ExcelDefine.BattleCollisionMove)moveParam.m_moveType;
				
				if(moveType == ExcelDefine.BattleCollisionMove.Linear)
				{
					// Each move continues from the last point added, or from startPos for the
					// first move; only the first move also records the start point and its scale.
					var from = (pointList.IsNullOrEmpty())
						? startPos 
						: pointList[pointList.Count - 1];
					predictPos = BattleCommon.GetCollisionLinerMoveToPosition(moveParam, userTransform, targetTransform, from, null, true, this.m_isInvisible);
					if(pointList.IsNullOrEmpty())
					{
						pointList.Add(from);
						colScaleList.Add(orgScale);
					}
					// A straight segment adds its midpoint and its end. For example, from (0,0,0)
					// to (4,0,2) it adds (2,0,1) and (4,0,2), and the midpoint's scale is halfway
					// between orgScale and the new scale.
					pointList.Add(Vector3.Lerp(from, predictPos, 0.5f));
					pointList.Add(predictPos);
					// The start scale is added with the start point, and the midpoint and end
					// scales follow, keeping colScaleList aligned with pointList.
					colScaleList.Add(Mathf.Lerp(orgScale, colScale, 0.5f));
					colScaleList.Add(colScale);
				}
				else if(moveType == ExcelDefine.BattleCollisionMove.Way)
				{
					var from = (pointList.IsNullOrEmpty())
						? startPos 
						: pointList[pointList.Count - 1];
					// Way moves add points exactly like Linear ones; only the end point comes from
					// a different BattleCommon call.
					predictPos = BattleCommon.GetCollisionWayMoveToPosition(moveParam, userTransform, this.m_targetTransform, from, true, this.m_isInvisible);
					if(pointList.IsNullOrEmpty())
					{
						pointList.Add(from);
						colScaleList.Add(orgScale);
					}
					pointList.Add(Vector3.Lerp(from, predictPos, 0.5f));
					pointList.Add(predictPos);
					colScaleList.Add(Mathf.Lerp(orgScale, colScale, 0.5f));
					colScaleList.Add(colScale);
				}
				else if(moveType == ExcelDefine.BattleCollisionMove.Curve)
				{
					var from = (pointList.IsNullOrEmpty())
						? startPos 
						: pointList[pointList.Count - 1];
					// The curve's end is computed from the move and both transforms, not from the
					// previous point; BattleCommon then supplies the control point used with from
					// and the end.
					predictPos = BattleCommon.GetCollisionCurveMoveToPosition(moveParam, userTransform, targetTransform, null, true, this.m_isInvisible);
					var centerPos = BattleCommon.GetCollisionCurveMoveCenterPosition(moveParam, from, predictPos);
					if(pointList.IsNullOrEmpty())
					{
						pointList.Add(from);
						colScaleList.Add(orgScale);
					}

					// Curve and circle moves share the 50-point budget by integer division. With
					// two trail moves each gets 25, so a curve adds 24 Bezier points at t = 1/25
					// through 24/25, then its end point.
					int pntNum = CIRCLE_POINT_NUM/trailPrmList.Count;
					for(int i=1; i<pntNum; i++)
					{
						pointList.Add(Bezier.GetCurvePoint(from, centerPos, predictPos, (float)i/(float)pntNum));
					}
					pointList.Add(predictPos);
					for(int i=1; i<pntNum; i++)
					{
						// The inner points' scales follow the same fractions, and the end point
						// gets the move's full change scale.
						colScaleList.Add(Mathf.Lerp(orgScale, colScale, (float)i/(float)pntNum));
					}
					colScaleList.Add(colScale);
				}
				else if(moveType == ExcelDefine.BattleCollisionMove.Circle)
				{
					// The circle starts at the current heading: startAng for the first move,
					// otherwise the direction between the last two points.
					var nowAng = (pointList.IsNullOrEmpty())
						? startAng 
						: Quaternion.LookRotation(OtherExtension.GetDirection(pointList[pointList.Count-2], pointList[pointList.Count-1])).eulerAngles;
					// The circle is centred on the last point (or startPos) with radius
					// m_moveParam3, and the centre itself is not added as a point.
					var centerPos = (pointList.IsNullOrEmpty())
						? startPos 
						: pointList[pointList.Count - 1];
					
					float radius = moveParam.m_moveParam3;
					int pntNum = CIRCLE_POINT_NUM/trailPrmList.Count;
					var angY = nowAng.y;
					for(int i = 0;i<pntNum; i++)
					{
						// The angle advances before each point is placed, so the last point lands
						// a full turn later, back at the starting heading; with 50 points each
						// step is 7.2 degrees.
						angY += 360f/(float)pntNum;
						pointList.Add(BattleCommon.GetCollisionCircleMovePosition(centerPos, radius, angY));
					}
					for(int i=0; i<pntNum; i++)
					{
						// Scale fractions run from 0 to (pntNum-1)/pntNum, so the circle's last
						// point stays just short of the move's change scale.
						colScaleList.Add(Mathf.Lerp(orgScale, colScale, (float)i/(float)pntNum));
					}
				}
			}
			// At least two points are needed to get directions for the caps and the trail edges.
			// With fewer, this returns null and the caller draws the base form instead.
			if(pointList.IsNullOrEmpty() || pointList.Count < 2)
			{
				return null;
			}

			// The start cap's direction takes the first two points in the opposite argument order
			// to lastAng's last two points.
			startAng = Quaternion.LookRotation(OtherExtension.GetDirection(pointList[1], pointList[0])).eulerAngles;
			var lastAng = Quaternion.LookRotation(OtherExtension.GetDirection(pointList[pointList.Count-2], pointList[pointList.Count-1])).eulerAngles;

			// The trail width comes from the collision form, and the result is three controllers:
			// start cap, body and end cap.
			float trailWidthHalfSize = GetTrailHalfWidthSize(colData);
			var meshList = GenerateTrailMesh(startAng.y, lastAng.y, pointList, colScaleList, trailWidthHalfSize);
			return meshList;
		}

		/// <summary>
		/// Gets the size of the trail half width.
		/// </summary>
		/// <returns>The trail half width size.</returns>
		/// <param name="colData">Col data.</param>
		float GetTrailHalfWidthSize(MstBattleCollisionData.Param colData)
		{
			// Half the trail width: a sphere's first form param as is, or a box's larger param
			// halved, so params 4 and 2 give 2. Any other form gives 0.
			float lastWidth = 0f;
			switch((ExcelDefine.BattleCollisionForm)colData.m_baseParam.m_form)
			{
				case ExcelDefine.BattleCollisionForm.Sphere:
					lastWidth = BattleCommon.GetFormParam1(colData.m_baseParam, this.m_userChara.charaStatus, null, false);
					break;
				case ExcelDefine.BattleCollisionForm.Box:
					var p1 = BattleCommon.GetFormParam1(colData.m_baseParam, this.m_userChara.charaStatus, null, false);
					var p2 = BattleCommon.GetFormParam2(colData.m_baseParam, this.m_userChara.charaStatus, null, false);
					lastWidth = (p1 > p2) ? p1 : p2;
					lastWidth /=  2;
					break;
			}
			return lastWidth;
		}
		
		/// <summary>
		/// Generates the circle mesh.
		/// </summary>
		/// <returns>The circle mesh.</returns>
		/// <param name="centerPosition">Center position.</param>
		/// <param name="radius">Radius.</param>
		DynamicMeshController GenerateCircleMesh(Vector3 centerPosition, float radius, float scale, float angleY)
		{
			// Builds the circle's vertices, then a controller with a sphere collider at the
			// centre, at the floor offset height. The collider uses the radius before scale is
			// applied, while the drawn disc uses radius times scale.
			Vector3[] vertices;
			int[] triangles;
			Vector2[] uv;
			CreateCircleMeshParam(out vertices, out triangles, out uv, centerPosition, radius, scale, angleY);
			
			var meshCtrl = CreateMeshController();
			centerPosition.y = BattleManager.instance.battleCenterPosition.y + MESH_POS_OFFSET_Y;
			meshCtrl.SetSphereCollider(centerPosition, radius);
			meshCtrl.SetMeshParam(vertices, triangles, uv);
			return meshCtrl;
		}
		
		/// <summary>
		/// Creates the circle mesh parameter.
		/// </summary>
		/// <param name="vertices">Vertices.</param>
		/// <param name="triangles">Triangles.</param>
		/// <param name="uv">Uv.</param>
		/// <param name="centerPosition">Center position.</param>
		/// <param name="radius">Radius.</param>
		/// <param name="angleY">Angle y.</param>
		/// <param name="isHalfCircle">If set to <c>true</c> is half circle.</param>
		/// <param name="isReverseUv">If set to <c>true</c> is reverse uv.</param>
		void CreateCircleMeshParam(out Vector3[] vertices, out int[] triangles, out Vector2[] uv, Vector3 centerPosition, float radius, float scale, float angleY, bool isHalfCircle=false, bool isReverseUv=false, int triInitVal=0)
		{
			// Builds a triangle fan around a centre vertex. A full circle has 50 rim steps, 51
			// vertices and 50 triangles. A half circle has 25 steps of 7.2 degrees, 27 vertices
			// (centre plus 26 rim points, one at each end of the arc) and 26 triangles. triInitVal
			// offsets every index.
			var pntNum = isHalfCircle ? HALF_CIRCLE_POINT_NUM : CIRCLE_POINT_NUM;
			vertices = new Vector3[pntNum+ (isHalfCircle ? 2:1)];
			triangles = new int[(pntNum + (isHalfCircle ? 1:0)) * 3];
			uv = new Vector2[vertices.Length];

			float angleDeg = (isHalfCircle ? 180f : 360f) / pntNum;
			Quaternion rot = Quaternion.Euler(0f, 0f, angleDeg);
			// Vertex 0 is the fan centre at the origin; the centre position is added only after
			// rotation.
			vertices[0] = Common.VECTOR3_ZERO;
			uv[0] = Common.VECTOR2_HALF;
			radius*=scale;
			int counter = 0;
			for(int i = 1; i < vertices.Length; i++)
			{
				// Each rim vertex i makes triangle (centre, i, i+1); in the last pass i+1 is one
				// past the array, and the line after the loop overwrites that index.
				triangles[counter] = triInitVal;
				++counter;
				triangles[counter] = triInitVal + i;
				++counter;
				triangles[counter] = triInitVal + i+1;
				++counter;
				if(i == 1)
				{
					vertices[i] = new Vector3(radius, 0, 0);
				}
				else
				{
					// Each rim point is the previous one turned about Z by angleDeg, so the points
					// lie in the XY plane, starting at (radius, 0, 0).
					vertices[i] = rot * vertices[i-1];
				}
				
				// Maps the scaled rim onto the texture so that x = radius gives u = 1 and x =
				// -radius gives u = 0. isReverseUv negates the divisor, which mirrors the texture;
				// a trail's start cap uses this.
				float u = 0.5f + vertices[i].x / (2.0f * ((isReverseUv) ? -radius : radius) );
				float v = 0.5f + vertices[i].y / (2.0f * ((isReverseUv) ? -radius : radius) );
				uv[i] = new Vector2(u, v);
			}
			// For a full circle, the last triangle's third index wraps to the first rim vertex and
			// closes the ring. For a half circle, it points back to the centre, leaving that
			// triangle with no area.
			triangles[triangles.Length - 1] = (isHalfCircle) ? triInitVal : (triInitVal+1);
			
			// The height is replaced by the battle centre height plus the offset, whatever y came
			// in; the fan is then rotated flat, turned by angleY and moved into place.
			centerPosition.y = BattleManager.instance.battleCenterPosition.y + MESH_POS_OFFSET_Y;
			Quaternion meshAngle = Quaternion.Euler(CIRCLE_MESH_ANGLE + new Vector3(0, angleY, 0));
			for(int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = meshAngle * vertices[i];
				vertices[i] += centerPosition;
			}
		}
		
		/// <summary>
		/// Generates the square mesh.
		/// </summary>
		/// <returns>The square mesh.</returns>
		/// <param name="centerPosition">Center position.</param>
		DynamicMeshController GenerateSquareMesh(Vector3 centerPosition, float angleY, float sizeX, float sizeZ, float scale)
		{
			Vector3[] vertices;
			int[] triangles;
			Vector2[] uv;
			CreateSquareMeshParam(out vertices, out triangles, out uv, centerPosition, angleY, sizeX, sizeZ, scale);
			
			var meshCtrl = CreateMeshController();
			// Rectangles get a mesh collider rather than a sphere collider.
			meshCtrl.SetMeshCollider();
			meshCtrl.SetMeshParam(vertices, triangles, uv);
			return meshCtrl;
		}
		
		/// <summary>
		/// Creates the square mesh parameter.
		/// </summary>
		/// <param name="vertices">Vertices.</param>
		/// <param name="triangles">Triangles.</param>
		/// <param name="uv">Uv.</param>
		/// <param name="centerPosition">Center position.</param>
		/// <param name="angleY">Angle y.</param>
		/// <param name="sizeX">Size x.</param>
		/// <param name="sizeZ">Size z.</param>
		void CreateSquareMeshParam(out Vector3[] vertices, out int[] triangles, out Vector2[] uv, Vector3 centerPosition, float angleY, float sizeX, float sizeZ, float scale, int triInitVal=0)
		{
			// Four corners around the origin, sizeX along X and sizeZ along Z after scaling; for
			// example, sizeX 4 with scale 0.5 puts the corners at x = ±1.
			vertices = new Vector3[4];
			triangles = new int[6];
			uv = new Vector2[4];
			
			sizeX *= scale;
			sizeZ *= scale;
			vertices[0] = new Vector3(-sizeX/2, 0, -sizeZ/2); 
			vertices[1] = new Vector3(-sizeX/2, 0, +sizeZ/2);
			vertices[2] = new Vector3(+sizeX/2, 0, +sizeZ/2);
			vertices[3] = new Vector3(+sizeX/2, 0, -sizeZ/2);
			
			// The two triangles (0,1,2) and (3,0,2) share the diagonal from corner 0 to corner 2.
			triangles[0] = triInitVal + 0; triangles[1] = triInitVal + 1; triangles[2] = triInitVal + 2;
			triangles[3] = triInitVal + 3; triangles[4] = triInitVal + 0; triangles[5] = triInitVal + 2;
			
			uv[0] = new Vector2(0, 0);
			uv[1] = new Vector2(0, 1);
			uv[2] = new Vector2(1, 1);
			uv[3] = new Vector2(1, 0);
			
			// The corners are turned by angleY about Y and moved to the centre, with the height
			// again forced to the battle floor offset.
			centerPosition.y = BattleManager.instance.battleCenterPosition.y + MESH_POS_OFFSET_Y;
			Quaternion meshAngle = Quaternion.Euler(new Vector3(0, angleY, 0));
			for(int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = meshAngle * vertices[i];
				vertices[i] += centerPosition;
			}
		}

		/// <summary>
		/// Generates the trail mesh.
		/// </summary>
		/// <returns>The trail mesh.</returns>
		List<DynamicMeshController> GenerateTrailMesh(float startAngleY, float endAngleY, List<Vector3> pointList, List<float> scaleList, float halfWidthSize)
		{
			//startCircle
			Vector3[] vertices;
			// Start cap: a half circle at the first point, with radius halfWidthSize times the
			// first scale and mirrored UVs; its sphere collider uses the unscaled half width.
			int[] triangles;
			Vector2[] uv;
			CreateCircleMeshParam(out vertices, out triangles, out uv, pointList[0], halfWidthSize, scaleList[0], startAngleY, true, true);

			var meshStart = CreateMeshController();
			var colliderPos = pointList[0];
			colliderPos.y = BattleManager.instance.battleCenterPosition.y + MESH_POS_OFFSET_Y;
			meshStart.SetSphereCollider(colliderPos, halfWidthSize);
			meshStart.SetMeshParam(vertices, triangles, uv);

			//trail
			Vector3[] verticesTrail;
			int[] trianglesTrail;
			Vector2[] uvTrail;

			// Body: one strip along the whole point list, with a mesh collider.
			CreateTrailMeshParam(out verticesTrail, out trianglesTrail, out uvTrail, pointList, scaleList, halfWidthSize);

			var meshTrail = CreateMeshController();
			meshTrail.SetMeshCollider();
			meshTrail.SetMeshParam(verticesTrail, trianglesTrail, uvTrail);

			//endCircle
			Vector3[] verticesEnd;
			int[] trianglesEnd;
			Vector2[] uvEnd;
			// End cap: a half circle at the last point, with the last scale, the end heading and
			// normal UVs.
			CreateCircleMeshParam(out verticesEnd, out trianglesEnd, out uvEnd, pointList[pointList.Count-1], halfWidthSize, scaleList[scaleList.Count-1], endAngleY, true);

			var meshEnd = CreateMeshController();
			colliderPos = pointList[pointList.Count-1];
			colliderPos.y = BattleManager.instance.battleCenterPosition.y + MESH_POS_OFFSET_Y;
			meshEnd.SetSphereCollider(colliderPos, halfWidthSize);
			meshEnd.SetMeshParam(verticesEnd, trianglesEnd, uvEnd);


			// ShowParsonalRangeMesh relies on this start, body, end order and gives index 1 the
			// trail material.
			var resList = new List<DynamicMeshController>(3);
			resList.Add(meshStart);
			resList.Add(meshTrail);
			resList.Add(meshEnd);

			return resList;
		}
		
		/// <summary>
		/// Creates the trail mesh parameter.
		/// </summary>
		/// <param name="vertices">Vertices.</param>
		/// <param name="triangles">Triangles.</param>
		/// <param name="uv">Uv.</param>
		void CreateTrailMeshParam(out Vector3[] vertices, out int[] triangles, out Vector2[] uv, List<Vector3> pointList, List<float> scaleList, float halfWidthSize, int triInitVal=0)
		{
			
			// Builds a ribbon with two vertices per point, one on each side of the path at
			// halfWidthSize times that point's scale. For N points the arrays hold 2N vertices and
			// room for 2N triangles, although the strip uses 2(N-1); the spare triangle slots are
			// filled at the end.
			int pointListNum = pointList.Count;
			vertices = new Vector3[2 * pointListNum];
			triangles = new int[2 * pointListNum * 3];
			uv = new Vector2[2 * pointListNum];
			//create plorigon
			int counter = 0;
			for(int i=0; i<pointList.Count; i++)
			{
				// The floor height is written back into the caller's point list.
				var p = pointList[i];
				p.y = BattleManager.instance.battleCenterPosition.y + MESH_POS_OFFSET_Y;
				pointList[i] = p;
				var blend = Vector3.zero;
				// The side vector is the cross product of the direction to the next point with the
				// downward axis, which gives a horizontal perpendicular; the last point reuses the
				// direction from its predecessor. If two neighbouring points coincide, the
				// normalised direction is zero and that point gets no width.
				if(i < pointList.Count-1)
				{
					var vec = pointList[i+1] - pointList[i];
					var blendVec = Vector3.Cross(vec.normalized, TRAIL_BLEND_VECTOR);
					blend = blendVec.normalized;
				}
				else
				{
					var vec = pointList[i] - pointList[i-1];
					var blendVec = Vector3.Cross(vec.normalized, TRAIL_BLEND_VECTOR);
					blend = blendVec.normalized;
				}
				var wid = halfWidthSize * scaleList[i];
				vertices[counter] = pointList[i] + (blend * wid);
				// u is 0 on one side and 1 on the other; v is counter/N/2, so with N = 3 the six
				// vertices get v = 0, 1/6, 2/6, 3/6, 4/6 and 5/6.
				uv[counter] = new Vector2(0, ((float)counter / (float)pointListNum) / 2.0f);
				counter++;
				vertices[counter] = pointList[i] - (blend * wid);
				uv[counter] = new Vector2(1, ((float)counter / (float)pointListNum) / 2.0f);
				counter++;
			}

			var lastPoint = (Vector2)vertices[counter-1];

			for(int i=counter; i<vertices.Length; i++)
			{
				vertices[i] = lastPoint;
			}
	
			int trianglesCounter = 0;
			// Each pair of neighbouring points forms a quad of two triangles, and odd triangles
			// list their indices in reverse so both keep the same winding. With three points this
			// gives (0,1,2), (3,2,1), (2,3,4) and (5,4,3).
			for(int i = 0; i < 2 * (pointListNum-1); i++)
			{
				if(i%2 == 0)
				{
					triangles[trianglesCounter] = triInitVal + i;
					trianglesCounter++;
					triangles[trianglesCounter] = triInitVal + i+1;
					trianglesCounter++;
					triangles[trianglesCounter] = triInitVal + i+2;
				}
				else
				{
					triangles[trianglesCounter] = triInitVal + i+2;
					trianglesCounter++;
					triangles[trianglesCounter] = triInitVal + i+1;
					trianglesCounter++;
					triangles[trianglesCounter] = triInitVal + i;
				}
				trianglesCounter++;
			}

			// The remaining slots repeat the last index written, so the spare triangles collapse
			// to zero area.
			var lastTriangle = triangles[trianglesCounter-1];
			for(int i=trianglesCounter; i<triangles.Length; i++)
			{
				triangles[i] = lastTriangle;
			}
		}

		/// <summary>
		/// Sets the mesh material.
		/// </summary>
		/// <param name="meshCtrl">Mesh ctrl.</param>
		/// <param name="selectTarget">Select target.</param>
		void SetMeshMaterial(DynamicMeshController meshCtrl, ExcelDefine.SkillSelectTarget selectTarget)
		{
			// Colours the battle-wide circle: invisible mode wins, the four party-wide select
			// targets get the support circle, and every other target gets the attack circle.
			if(meshCtrl == null)
			{
				return;
			}

			if(this.m_isInvisible)
			{
				meshCtrl.SetMaterial(this.m_matInvisible);
			}
			else
			{
				switch(selectTarget)
				{
					case ExcelDefine.SkillSelectTarget.LivePartyAll:
					case ExcelDefine.SkillSelectTarget.DeadPartyAll:
					case ExcelDefine.SkillSelectTarget.LiveDeadPartyAll:
					case ExcelDefine.SkillSelectTarget.LivePartyUseFunnel:
						meshCtrl.SetMaterial(this.m_matSupportCircle);
						break;
						
					default:
						meshCtrl.SetMaterial(this.m_matAttackCircle);
						break;
				}
			}
		}

		/// <summary>
		/// Sets the mesh material.
		/// </summary>
		/// <param name="meshCtrl">Mesh ctrl.</param>
		/// <param name="colData">Col data.</param>
		/// <param name="matType">Mat type.</param>
		void SetMeshMaterial(DynamicMeshController meshCtrl, MstBattleCollisionData.Param colData, MaterialType matType)
		{
			// Picks attack or support colouring for one collision mesh, while matType only chooses
			// the circle, square or trail variant. Invisible mode always uses the invisible
			// material.
			if(meshCtrl == null)
			{
				return;
			}

			if(this.m_isInvisible)
			{
				meshCtrl.SetMaterial(this.m_matInvisible);
			}
			else
			{
				// Value params that BattleCommon marks as other are ignored. The first remaining
				// heal, add-buff or remove-debuff param makes the whole mesh support-coloured; if
				// there is none, the attack material is used.
				for(int i = 0 ; i < colData.m_valueParamList.Count ; ++i)
				{
					MstBattleCollisionData.ValueParam valueParam = colData.m_valueParamList[i];
					if(BattleCommon.IsOtherCollision(valueParam))
						continue;

					if(BattleCommon.IsHealTypeCollision(valueParam) || BattleCommon.IsAddBuffParam(valueParam) || BattleCommon.IsRemoveDebuffParam(valueParam))
					{
						switch(matType)
						{
							case MaterialType.Circle: meshCtrl.SetMaterial(this.m_matSupportCircle); break;
							case MaterialType.Square: meshCtrl.SetMaterial(this.m_matSupportSquare); break;
							case MaterialType.Trail: meshCtrl.SetMaterial(this.m_matSupportTrail); break;
						}
						return;
					}
				}
				switch(matType)
				{
					case MaterialType.Circle: meshCtrl.SetMaterial(this.m_matAttackCircle); break;
					case MaterialType.Square: meshCtrl.SetMaterial(this.m_matAttackSquare); break;
					case MaterialType.Trail: meshCtrl.SetMaterial(this.m_matAttackTrail); break;
				}
			}
		}
	}
}
