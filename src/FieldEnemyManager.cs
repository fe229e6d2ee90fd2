/*
 * Spawns field enemies from master data and keeps them registered under this singleton, grouped by
 * group name. Create loads the character root, initializes it, places it, sets its level, then
 * loads its mesh and weapon before handing it to Add. Add fires the add callbacks, parents the
 * character under a group object (created on first use) or under the manager, and records it and
 * its color controller. Group lookups read the children of the group objects, not the character
 * list, so group membership depends on that parenting. Delete and DeleteAll undo Add, fire the
 * delete callbacks, and destroy the objects.
 */
namespace Garveto
{
	/// <summary>
	/// 敵を管理するマネージャー
	/// </summary>
	public class FieldEnemyManager : SingletonMonoBehaviour<FieldEnemyManager>
	{

		/// <summary>
		/// 生成設定
		/// </summary>
		public struct CreateParam
		{
			public MstEnemyPlacementData.Param placementData;
			public MstEnemySetData.Param enemySetData;
			/// <summary>
			/// Index of the enemy inside its set. Create also uses it to pick this enemy's entry
			/// from the placement's delimited m_enemyPos list.
			/// </summary>
			public int enemySetDataIndex;
			public int enemyIndex;

			/// <summary>
			/// Passed on to the character's initialize parameters; GetGroupPosition later reads it
			/// back through EnemyParameter.
			/// </summary>
			public UnityEngine.Vector3 groupPosition;
			/// <summary>
			/// World position applied first. Random placement may replace its X and Z but keeps its
			/// Y.
			/// </summary>
			public UnityEngine.Vector3 position;
			/// <summary>
			/// Applied as local Euler angles. Random placement replaces only the Y angle.
			/// </summary>
			public UnityEngine.Vector3 rotation;
			/// <summary>
			/// Zero or below means the enemy's master base level is used instead.
			/// </summary>
			public int level;
		}

		/// <summary>
		/// グループ化しているオブジェクト
		/// </summary>
		private System.Collections.Generic.Dictionary<string, UnityEngine.GameObject> m_groupDic = new System.Collections.Generic.Dictionary<string, UnityEngine.GameObject>();

		/// <summary>
		/// CharacterColorController参照リスト
		/// "AnimationColor"コンポーネントは独自のマネージャを持つため敵キャラのみ管理する
		/// </summary>
		private System.Collections.Generic.List<CharacterColorController> m_colorControllerList = new System.Collections.Generic.List<CharacterColorController>(8);

		/// <summary>
		/// 敵キャラのインスタンスリスト
		/// </summary>
		private System.Collections.Generic.List<FieldCharacter> m_characterList = new System.Collections.Generic.List<FieldCharacter>(8);

		/// <summary>
		/// 追加されたときのコールバックリスト
		/// </summary>
		private System.Collections.Generic.List<System.Action<UnityEngine.GameObject>> m_onAddList = new System.Collections.Generic.List<System.Action<UnityEngine.GameObject>>(4);

		/// <summary>
		/// 削除されたときのコールバックリスト
		/// </summary>
		private System.Collections.Generic.List<System.Action<UnityEngine.GameObject>> m_onDeleteList = new System.Collections.Generic.List<System.Action<UnityEngine.GameObject>>(4);

		/// <summary>
		/// 管理しているキャラクター一覧
		/// </summary>
		public System.Collections.Generic.List<FieldCharacter> characterList { get { return m_characterList; } }

		/// <summary>
		/// 管理しているキャラクター数
		/// </summary>
		public int characterCount { get { return m_characterList.Count; } }

		/// <summary>
		/// グループ情報
		/// </summary>
		public System.Collections.Generic.Dictionary<string, UnityEngine.GameObject> groupDic { get { return m_groupDic; } }

		/// <summary>
		/// 敵キャラ生成中のカウント
		/// </summary>
		public int creatingCount { get; private set; }

		/// <summary>
		/// 参照リストに加える
		/// </summary>
		public void Add(FieldCharacter character)
		{
			// Characters without an EnemyParameter are ignored completely: no callbacks, no
			// parenting, no registration.
			if (character == null)
				return;

			EnemyParameter parameter = character.GetParameter<EnemyParameter>();
			if (parameter == null)
				return;

			// Add callbacks run before the character is reparented or listed, so inside them it is
			// not yet in characterList.
			for (int i = 0; i < m_onAddList.Count; i++)
				m_onAddList[i].Call(character.gameObject);

			if (parameter.groupName.IsNullOrEmpty() == false)
			{
				UnityEngine.GameObject groupObject = null;
				// Each group name gets a single container object, made lazily under the manager
				// with its local transform reset. Because GetGroup collects that object's
				// children, reparenting away from it takes a character out of its group.
				if (m_groupDic.ContainsKey(parameter.groupName))
				{
					groupObject = m_groupDic[parameter.groupName];
				}
				else
				{
					groupObject = new UnityEngine.GameObject();
					groupObject.name = parameter.groupName;
					groupObject.transform.SetParent(this.transform, false);
					m_groupDic.Add(parameter.groupName, groupObject);
				}
				// Uses the default SetParent, so the character keeps its world position when moved
				// under the group container.
				character.transform.SetParent(groupObject.transform);
			}
			else
			{
				character.transform.SetParent(this.transform);
			}

			m_characterList.SafeAdd(character);
			// A newly added controller asks GetColorControllerDefaultState for its starting time
			// and ping-pong flag.
			character.colorController.SetDefaultStateDelegate(GetColorControllerDefaultState);
			m_colorControllerList.SafeAdd(character.colorController);
		}


		/// <summary>
		/// 生成する
		/// </summary>
		public System.Collections.IEnumerator Create(MstEnemyData.Param enemy, CreateParam createParam, bool isRandomPlacement = true, System.Action<FieldCharacter> callback = null)
		{
			if (enemy == null)
				yield break;

			// Raised for the whole coroutine, including the asset loads, so callers can tell that
			// spawns are still pending. On the failed-load path below it is lowered again.
			this.creatingCount++;

			FieldCharacter character = null;
			// Loads only the root prefab here. The visual mesh is loaded later, after the
			// character is placed and leveled.
			yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadCharacterRoot(enemy.m_graphicId,
				(string filePath, UnityEngine.GameObject prefab)=>
				{
					if(prefab != null)
					{
						UnityEngine.GameObject characterObject = Common.CreateGameObject(prefab, null);
						character = characterObject.GetComponent<FieldCharacter>();
					}
				}, ResourcesLoadCategory.Field));

			if (character == null)
			{
				this.creatingCount--;
				yield break;
			}

			FieldCharacter.InitializeEnemyParam initializeParam = new FieldCharacter.InitializeEnemyParam
			{
				placementData = createParam.placementData,
				enemySetData = createParam.enemySetData,
				enemySetDataIndex = createParam.enemySetDataIndex,
				enemyIndex = createParam.enemyIndex,
				groupPosition = createParam.groupPosition,
				navMeshAreaMask = FieldCharacter.GetNavMeshAreaMask(),
				navMeshPriority = 10,
				navMeshAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.LowQualityObstacleAvoidance
			};

			// The block below runs after initialization, because it reads the EnemyParameter and
			// the wandering controller.
			character.InitializeEnemy(enemy.m_id, ref initializeParam);
			{

				// A non-empty entry at enemyIndex marks a fixed spot, which skips random
				// placement. An empty entry, a missing entry or an empty list lets the random
				// branch run.
				string[] enemyPos = Common.DelimiterToArray(createParam.placementData.m_enemyPos);

				character.transform.SetPosition(createParam.position.x, createParam.position.y, createParam.position.z);
				character.transform.SetLocalEulerAngles(createParam.rotation.x, createParam.rotation.y, createParam.rotation.z);

				//敵配置位置が指定されていないならランダムで位置を定める
				if( enemyPos.IsNullOrEmpty() || enemyPos.Length <= createParam.enemyIndex || enemyPos[createParam.enemyIndex].IsNullOrEmpty() )
				{
					//配置設定による固定配置が設定されているなら固定配置
					if(isRandomPlacement && 
						createParam.placementData.m_fixedPlacement == false &&
						character.wanderingController != null)
					{
						// Random placement also needs isRandomPlacement, a placement without
						// m_fixedPlacement, and a wandering controller. It then overrides the X
						// and Z set just above and gives a random yaw.
						RandomPlacementPosition(character);
						character.transform.SetLocalEulerAngles(createParam.rotation.x, Common.RandomRange(0, 360), createParam.rotation.z);
					}
				}

				EnemyParameter parameter = character.GetParameter<EnemyParameter>();
				if (parameter == null)
					yield break;

				//レベルを設定する
				parameter.SetLevel(createParam.level <= 0 ? enemy.m_baseLevel : createParam.level, false);

				// Once the mesh arrives it becomes the model, the scale is refreshed, rotation is
				// unfrozen on the rigidbody, and the idle loop starts with a 0.1 blend.
				yield return StartCoroutine(SingletonMonoBehaviour<ResourcesManager>.instance.LoadCharacterMesh(enemy.m_graphicId, 
					(string filePath, UnityEngine.GameObject prefab)=>
				{
					if(prefab != null)
					{
						UnityEngine.GameObject modelObject = Common.CreateGameObject(prefab, null);
						character.SetModel(modelObject);

						character.UpdateScale();

						character.rigidbody.freezeRotation = false;

						character.PlayAnimation("f_idleLoop", false, 0.1f);
					}
				}, ResourcesLoadCategory.Field));
			}

			// The weapon is loaded with the Main category, unlike the Field category used for the
			// body. Scale is refreshed again afterward so the attached weapon is included.
			yield return StartCoroutine(SingletonMonoBehaviour<PlacementManager>.instance.SetWeaponModel(
				enemy.m_weaponGraphicId,
				character,
				(ExcelDefine.WeaponType)enemy.m_weaponType,
				ResourcesLoadCategory.Main));

			character.UpdateScale();

			//SEシート追加
			SingletonMonoBehaviour<SoundManager>.instance.AddSeCueSheet(enemy.m_cueSheetName);

			// Registration happens only after every load, so the callback and add listeners always
			// see a fully built character. The count is lowered last.
			this.Add(character);
			callback.Call(character);
			this.creatingCount--;
		}

		/// <summary>
		/// 指定したキャラクターが所属するグループの一覧
		/// </summary>
		public System.Collections.Generic.List<FieldCharacter> GetGroup(FieldCharacter character, bool includeInactive = false)
		{
			if (character == null)
				return null;

			EnemyParameter parameter = character.GetParameter<EnemyParameter>();
			if (parameter == null)
				return null;

			// A character with no group name returns null unless a group object exists under an
			// empty-string key.
			return GetGroup(parameter.groupName, includeInactive);
		}

		/// <summary>
		/// 指定したグループ名に所属するキャラクターの一覧
		/// </summary>
		public System.Collections.Generic.List<FieldCharacter> GetGroup(string groupName, bool includeInactive = false)
		{
			UnityEngine.GameObject groupObject = GetGroupObject(groupName);
			if (groupObject == null)
				return null;

			System.Collections.Generic.List<FieldCharacter> list = new System.Collections.Generic.List<FieldCharacter>();

			// Collects every FieldCharacter below the group object, so it can include objects that
			// were never registered through Add. Inactive children are included only when asked.
			list.AddRange(groupObject.GetComponentsInChildren<FieldCharacter>(includeInactive));

			return list;
		}

		/// <summary>
		/// 指定したキャラクターが所属するグループの座標を取得する
		/// </summary>
		public UnityEngine.Vector3 GetGroupPosition(FieldCharacter character)
		{
			// A zero vector is returned for a null character or one without EnemyParameter, so
			// callers cannot tell that case from a real origin group.
			UnityEngine.Vector3 lastGroupPosition = new UnityEngine.Vector3(0f, 0f, 0f);

			if (character == null)
				return lastGroupPosition;

			EnemyParameter parameter = character.GetParameter<EnemyParameter>();
			if (parameter == null)
				return lastGroupPosition;

			lastGroupPosition = parameter.groupPosition;

			return lastGroupPosition;
		}

		/// <summary>
		/// 指定したグループ名が所属しているオブジェクトを取得
		/// </summary>
		public UnityEngine.GameObject GetGroupObject(string groupName)
		{
			if (m_groupDic.ContainsKey(groupName) == false)
				return null;

			return m_groupDic[groupName];
		}

		/// <summary>
		/// 指定したキャラクターIDを検索
		/// </summary>
		public FieldCharacter FindFromCharacterId(string characterId)
		{
			return m_characterList.Find(character =>
				character.GetParameter<CharacterParameter>().characterId == characterId);

		}

		/// <summary>
		/// 指定したプレイスメントIDを検索
		/// </summary>
		public FieldCharacter FindFromPlacementId(string placementId, int index = 0, bool includeInactive = false)
		{
			// The placement ID is matched against group names. The first character found only
			// serves to reach its group, and the member whose characterIndex equals index is
			// returned, or null.
			FieldCharacter groupMember = m_characterList.Find(character =>
				character.GetParameter<EnemyParameter>().groupName == placementId);

			if (groupMember == null)
				return null;

			System.Collections.Generic.List<FieldCharacter> group = GetGroup(groupMember, includeInactive);

			if (group.IsNullOrEmpty())
				return null;

			return group.Find(character =>
				character.characterIndex == index);
		}

		/// <summary>
		/// 指定した鍵存在IDを持つキャラクターを検索
		/// </summary>
		public System.Collections.Generic.List<FieldCharacter> FindFromKeyPresentId(string presentId)
		{
			// A character matches only if it has at least one key present and every entry's ID
			// equals presentId. For example, with "A", a list [A, A] matches, while [A, B] or an
			// empty list does not.
			System.Collections.Generic.List<FieldCharacter> characterList = m_characterList.FindAll(chara =>
			{
				System.Collections.Generic.List<MstPresentData.Param> keyPresentList =  chara.GetKeyPresentList();
				if(keyPresentList.IsNullOrEmpty() == false )
				{
					for (int index = 0; index < keyPresentList.Count; index++)
					{
						if(keyPresentList[index].m_id != presentId)
						{
							return false;
						}
					}

					return true;
				}
				return false;
			});
			return characterList;
		}

		/// <summary>
		/// 参照リストから削除する
		/// </summary>
		public void Remove(FieldCharacter character)
		{
			// Only the first matching entry is removed. The character is moved under the game root
			// instead of being destroyed, which takes it out of its group's children.
			for (int i = 0; i < m_characterList.Count; i++)
			{
				if (character == m_characterList[i])
				{
					m_colorControllerList.Remove(character.colorController);
					character.transform.SetParent(SingletonMonoBehaviour<GameManager>.instance.gameRoot.transform);
					m_characterList.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// 敵キャラを削除する
		/// </summary>
		public void Delete(FieldCharacter character)
		{
			if (character == null)
				return;

			// Delete listeners run first, while the character is still listed and parented to its
			// group.
			for(int i=0; i < m_onDeleteList.Count; i++)
				m_onDeleteList[i].Call(character.gameObject);

			EnemyParameter parameter = character.GetParameter<EnemyParameter>();

			//SEシート削除
			SingletonMonoBehaviour<SoundManager>.instance.RemoveCueSheet(parameter.masterData.m_cueSheetName);

			character.OnDelete();

			this.Remove(character);

			// Runs after Remove has reparented the object. Unity destroys the object at the end of
			// the frame, not at once.
			UnityEngine.Object.Destroy(character.gameObject);
		}

		/// <summary>
		/// 全ての敵キャラを削除する
		/// </summary>
		public void DeleteAll()
		{
			// Walks backward because each Delete removes its own entry, so the indices still ahead
			// stay valid.
			for (int i = m_characterList.Count - 1; i >= 0; i--)
			{
				this.Delete(m_characterList[i]);
			}
			m_characterList.Clear();

			// Group objects are destroyed only after their members have been moved under the game
			// root, so the members are not destroyed with them.
			foreach(System.Collections.Generic.KeyValuePair<string, UnityEngine.GameObject> pair in m_groupDic)
			{
				UnityEngine.Object.Destroy(pair.Value);
			}
			m_groupDic.Clear();
		}

		/// <summary>
		/// 敵のColorControllerから、色のアニメーションをしているコンポーネントを検索
		/// </summary>
		void GetColorControllerDefaultState(out float time, out bool pingPongSwitch)
		{
			// Takes the first registered enemy controller that is animating and hands its time and
			// ping-pong flag to a new controller. With none animating it returns 0 and false.
			CharacterColorController ecc = m_colorControllerList.Find((controller)=>
			{
				const bool isAnimation = true;
				return controller.isAnimation == isAnimation;
			});

			if(ecc != null)
			{
				time = ecc.time;
				pingPongSwitch = ecc.pingPoingSwitch;
			}
			else
			{
				time = 0f;
				pingPongSwitch = false;
			}
		}

		/// <summary>
		/// スケール値を更新する
		/// </summary>
		public void UpdateScale()
		{
			// Calls UpdateScale on each registered character in list order.
			for(int i=0; i<m_characterList.Count; i++)
			{
				FieldCharacter character = m_characterList[i];

				character.UpdateScale();
			}
		}

		/// <summary>
		/// 配置設定による固定配置が設定されていないなら、ランダムで配置を設定
		/// </summary>
		private void RandomPlacementPosition(FieldCharacter character)
		{
			FieldWanderingController wandering = character.wanderingController;
			if (wandering == null)
				return;

			// The global minimum and maximum loitering distances bound how far from the range
			// center an enemy may be placed.
			float loiteringDistanceMin = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_loiteringDistanceMin;

			float loiteringDistanceMax = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_loiteringDistanceMax;

			Common.RangeCollision area = wandering.rangeCollision;
			switch(area.type)
			{
				case ExcelDefine.CollisionType.Sphere:
				{
					//範囲の大きさ
					float maxRange = (
							wandering.rangeCollision.size.x + 
							wandering.rangeCollision.size.y +
							wandering.rangeCollision.size.z
						) / 3f;

					maxRange = UnityEngine.Mathf.Min(maxRange, loiteringDistanceMax);
					maxRange -= loiteringDistanceMin;
				
					float placementPosX = Common.RandomRange(-maxRange, maxRange);
					placementPosX = placementPosX < 0 ? placementPosX - loiteringDistanceMin : placementPosX + loiteringDistanceMin;

					float placementPosZ = Common.RandomRange(-maxRange, maxRange);
					placementPosZ = placementPosZ < 0 ? placementPosZ - loiteringDistanceMin : placementPosZ + loiteringDistanceMin;

					UnityEngine.Vector3 offset = new UnityEngine.Vector3(placementPosX, 0, placementPosZ);

					UnityEngine.Vector3 posision = offset + wandering.rangeCollision.position;

					//指定距離以上離れていれば補正する
					if (posision.DistanceXZ(wandering.rangeCollision.position) > maxRange + loiteringDistanceMin)
					{
						UnityEngine.Vector3 direction = (posision - wandering.rangeCollision.position).normalized;
						posision = wandering.rangeCollision.position + direction * (maxRange + loiteringDistanceMin);
					}

					character.transform.SetPosition(
						posision.x,
						character.transform.position.y,
						posision.z);
					break;
				}
				case ExcelDefine.CollisionType.Box:
				{
					// Each box axis uses half its size, capped by the maximum, minus the minimum.
					// Example: size.x 10, min 1, max 8 gives 4, so the local X falls in ±[1,5].
					float maxRangeX = wandering.rangeCollision.size.x * 0.5f;
					maxRangeX = UnityEngine.Mathf.Min(maxRangeX, loiteringDistanceMax);
					maxRangeX -= loiteringDistanceMin;

					float placementPosX = Common.RandomRange(-maxRangeX, maxRangeX);
					placementPosX = placementPosX < 0 ? placementPosX - loiteringDistanceMin : placementPosX + loiteringDistanceMin;

					float maxRangeZ = wandering.rangeCollision.size.z * 0.5f;
					maxRangeZ = UnityEngine.Mathf.Min(maxRangeZ, loiteringDistanceMax);
					maxRangeZ -= loiteringDistanceMin;

					float placementPosZ = Common.RandomRange(-maxRangeZ, maxRangeZ);
					placementPosZ = placementPosZ < 0 ? placementPosZ - loiteringDistanceMin : placementPosZ + loiteringDistanceMin;

					UnityEngine.Vector3 offset = new UnityEngine.Vector3(placementPosX, 0, placementPosZ);
					// The local offset is turned by the range's Y rotation and then moved to the
					// range center, which gives a world position.
					offset = UnityEngine.Quaternion.Euler(0f, wandering.rangeCollision.rotY, 0f) * offset ;
					offset += wandering.rangeCollision.position;

					float tmpX = offset.x;
					// The clamp is applied on world X and Z using the unrotated half extents. A
					// rotated offset that leaves those bounds is cut to them.
					float clampMin = wandering.rangeCollision.position.x + (-1f) * (maxRangeX + loiteringDistanceMin);
					float clampMax = wandering.rangeCollision.position.x + ( 1f) * (maxRangeX + loiteringDistanceMin);
					offset.x = UnityEngine.Mathf.Clamp(tmpX, clampMin, clampMax);

					float tmpZ = offset.z;
					clampMin = wandering.rangeCollision.position.z + (-1f) * (maxRangeZ + loiteringDistanceMin);
					clampMax = wandering.rangeCollision.position.z + ( 1f) * (maxRangeZ + loiteringDistanceMin);
					offset.z = UnityEngine.Mathf.Clamp(tmpZ, clampMin, clampMax);

					character.transform.SetPosition(
						offset.x,
						character.transform.position.y,
						offset.z);
					break;
				}
			}
		}

		/// <summary>
		/// 生成と削除時のコールバックを設定する
		/// </summary>
		/// <param name="onAdd"></param>
		/// <param name="onDelete"></param>
		public void SetCallback(System.Action<UnityEngine.GameObject> onAdd, System.Action<UnityEngine.GameObject> onDelete)
		{
			// Both lists grow through SafeAdd. A delete callback registered here fires in Delete,
			// and an add callback fires in Add.
			m_onAddList.SafeAdd(onAdd);
			m_onDeleteList.SafeAdd(onDelete);
		}

		/// <summary>
		/// 生成と削除時のコールバックを削除する
		/// </summary>
		/// <param name="onAdd"></param>
		/// <param name="onDelete"></param>
		public void DeleteCallback(System.Action<UnityEngine.GameObject> onAdd, System.Action<UnityEngine.GameObject> onDelete)
		{
			// Removes every entry equal to the given delegates, so a callback registered more than
			// once is dropped entirely.
			m_onAddList.RemoveAll(item => item == onAdd);
			m_onDeleteList.RemoveAll(item => item == onDelete);
		}

		public void Notify(Notification notification)
		{
			// Forwards the notification to each registered character in list order.
			for(int i=0; i<m_characterList.Count; i++)
			{
				m_characterList[i].Notify(notification);
			}
		}
	}
}
