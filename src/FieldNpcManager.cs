/*
 * Keeps the registry of NPC characters placed in the field, spawns them from placement master
 * data, and tears them down again. The Create coroutines look up the NPC and floor collision
 * records, load the root prefab, initialize and position the character, snap it to the NavMesh,
 * then load its mesh and weapon and register sound cue sheets before handing it to Add. Add runs
 * the registered add callbacks, parents the character under this manager and keeps the list sorted
 * by characterIndex. creatingCount stays raised while a spawn is in flight so other code can poll
 * it. Delete runs the delete callbacks, unloads weapon and cue sheet, then unregisters and
 * destroys the object; the remaining methods broadcast fade, scale and notifications over the
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static Garveto.ExcelDefine;

namespace Garveto
{
	//=============================================================================
	/// <summary>
	/// フィールドで使用するNPCの管理クラス.
	/// </summary>
	public class FieldNpcManager : SingletonMonoBehaviour<FieldNpcManager>
	{
		public const float LOST_RADIUS = 1.25f;
		/// <summary>
		/// Re-sorted ascending by characterIndex on every Add, so the Find methods return the
		/// earliest match in that order.
		/// </summary>
		List<FieldCharacter> m_characterList = new List<FieldCharacter>();
		// NPCの生成中カウント
		public int creatingCount { get; private set; }
		/// <summary>
		/// Filled by SetCallback; each entry receives the character's GameObject.
		/// </summary>
		List<Action<GameObject>> m_onAddList = new List<Action<GameObject>>(4);
		List<Action<GameObject>> m_onDeleteList = new List<Action<GameObject>>(4);

		/// <summary>
		/// Returns the live list itself, so changes made by a caller act on the manager's registry
		/// directly.
		/// </summary>
		public List<FieldCharacter> characterList { get { return m_characterList; } }
		public int characterCount { get { return m_characterList.Count; } }

		/// <summary>
		/// 配置を追加.
		/// </summary>
		public void Add( FieldCharacter character )
		{
			if( character == null ) { return; }

			for( int i = 0; i < m_onAddList.Count; ++i )
			{
				// Add callbacks run before reparenting and registration, so the object is not yet
				// in characterList when they fire.
				m_onAddList[ i ].Call( character.gameObject );
			}

			character.transform.SetParent( transform );
			m_characterList.SafeAdd( character );
			// Example: with indices 1 and 3 registered, adding 2 yields 1, 2, 3. List.Sort is not
			// stable, so characters with equal indices may swap places.
			m_characterList.Sort( ( a, b ) =>
			{
				return a.characterIndex.CompareTo( b.characterIndex );
			} );
		}

		/// <summary>
		/// NPC配置データから生成.
		/// </summary>
		public IEnumerator Create( MstNpcPlacementData.Param param, int characterIndex, bool placementFixedAngle = false, System.Action<FieldCharacter> callback = null )
		{
			// 配置情報が存在しなければ、生成しない
			if( param == null ) { yield break; }

			// The collision record for the floor id supplies the spawn position and base Y
			// rotation.
			MstPlacementCollisionData.Param collision = MasterDataManager.instance.GetPlacementCollisionData( param.m_moveRangeFloorId );

			// 足場情報の配置情報が無い場合、生成しない
			if( collision == null ) { yield break; }

			// Yielding the nested coroutine makes the caller's wait cover the whole creation.
			yield return StartCoroutine( Create( param, collision, characterIndex, placementFixedAngle, callback ) );
		}

		public IEnumerator Create( MstNpcPlacementData.Param param, MstPlacementCollisionData.Param collision, int characterIndex, bool placementFixedAngle = false, System.Action<FieldCharacter> callback = null )
		{
			if( param == null || collision == null ) { yield break; }

			MstNpcData.Param npcMasterData = MasterDataManager.instance.GetNpcData( param.m_npcId );
			if( npcMasterData == null ) { yield break; }

			// Raised only after the master data checks pass, so the early exits above leave it
			// untouched; each exit below must lower it again, as both the failed-load path and the
			// end of the method do.
			creatingCount++;

			FieldCharacter character = null;

			// The callback assigns character only when the prefab loads, so a missing prefab or
			// one without FieldCharacter leaves it null.
			yield return StartCoroutine( ResourcesManager.instance.LoadCharacterRoot( npcMasterData.m_graphicId, ( filePath, prefab ) =>
			{
				if( prefab != null )
				{
					var go = Common.CreateGameObject( prefab );
					character = go.GetComponent<FieldCharacter>();
				}
			}, ResourcesLoadCategory.Field ) );

			if( character == null )
			{
				creatingCount--;
				yield break;
			}

			FieldCharacter.InitializeNpcParam initializeParam = default( FieldCharacter.InitializeNpcParam );
			initializeParam.placementData = param;
			initializeParam.navMeshAreaMask = FieldCharacter.GetNavMeshAreaMask( false );
			initializeParam.navMeshPriority = 40;
			initializeParam.navMeshAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.LowQualityObstacleAvoidance;

			character.InitializeNpc( npcMasterData.m_id, ref initializeParam );

			character.characterIndex = characterIndex;

			// キャラクターの座標を足場の配置情報にする
			character.transform.SetPosition( collision.m_posX, collision.m_posY, collision.m_posZ );

			// キャラクターの角度セット
			float y = collision.m_rotY;

			// 巡回するキャラクターは角度をランダムにする
			if( !placementFixedAngle && character.wanderingController != null && !param.m_placementFixedAngle )
			{
				// A random facing is used only when neither the caller nor the placement data
				// fixes the angle and the character has a wanderingController.
				y = Common.RandomRange( 0, 360 );
			}

			character.transform.SetLocalEulerAngles( 0, y, 0 );

			// 位置調整
			if( !param.m_disableEventStartFloorSnap )
			{
				UnityEngine.AI.NavMeshHit hit;
				// Searches within twice the agent height, e.g. a height of 1.8 gives a radius of
				// 3.6; on a hit only Y changes, and X and Z keep the collision position.
				if( UnityEngine.AI.NavMesh.SamplePosition( character.transform.position, out hit, character.navMeshCtrl.navMeshAgentHeight * 2, UnityEngine.AI.NavMesh.AllAreas ) )
				{
					character.transform.SetPositionY( hit.position.y );
				}
			}

			// If the mesh prefab fails to load, the character still continues and is registered,
			// just without a model or idle animation.
			yield return StartCoroutine( ResourcesManager.instance.LoadCharacterMesh( npcMasterData.m_graphicId, ( filePath, prefab ) =>
			{
				if( prefab != null )
				{
					var model = Common.CreateGameObject( prefab );
					character.SetModel( model );
					character.UpdateScale();
					// リギッドボディの回転を有効にする
					character.rigidbody.freezeRotation = false;

					// The idle loop plays only when that animation state exists, with 0.1 passed
					// as the blend argument.
					if( character.HasAnimationState( "f_idleLoop" ) )
					{
						character.PlayAnimation( "f_idleLoop", false, 0.1f );
					}
				}
			}, ResourcesLoadCategory.Field ) );

			//キャラクターの装備をしているアイテムに換装
			var character_master = SaveDataManager.instance.GetPlayerParameter( npcMasterData.m_id );
			// Save data is looked up by the NPC master id; when found, its weapon is attached
			// under the Main category, the same category Delete unloads from.
			if( character_master != null )
			{
				Item item = character_master.GetEquipmentItem( EquipmentIndex.Weapon );
				yield return StartCoroutine( PlacementManager.instance.SetWeaponModel( item , character , (WeaponType)(character_master.masterData.m_weaponType) , ResourcesLoadCategory.Main ) );
			}

			if( character_master != null )
			{
				SoundManager.instance.AddSeCueSheet( character_master.masterData.m_cueSheetName );
			}
			
			// Runs before Add, so GameManager sees the character before any add callback or list
			// registration.
			GameManager.instance.OnCreateNpc( character );

			Add( character );
			SoundManager.instance.AddSeCueSheet( npcMasterData.m_cueSheetName );

			// The callback receives the character only after it has been added to the list.
			callback.Call( character );

			creatingCount--;
		}

		/// <summary>
		/// キャラクターIDで検索
		/// キャラ検索
		/// </summary>
		public FieldCharacter FindFromCharacterId( string characterId )
		{
			// Returns the first match in index order, or null when none matches.
			return m_characterList.Find( ( FieldCharacter character ) =>
			{
				return character.GetParameter<CharacterParameter>().characterId == characterId;
			} );
		}

		/// <summary>
		/// 配置IDで検索した配置コンポーネントを返す.
		/// </summary>
		public FieldCharacter FindFromPlacementId( string placementId )
		{
			return m_characterList.Find( ( FieldCharacter character ) =>
			{
				return character.GetParameter<NpcParameter>().placementId == placementId;
			} );
		}

		/// <summary>
		/// キーアイテムIDで検索した配置コンポーネントを返す
		/// </summary>
		public List<FieldCharacter> FindFromKeyPresentId( string presentId )
		{
			List<FieldCharacter> chara_list = m_characterList.FindAll( ( FieldCharacter chara ) =>
			{
				// Characters with a null or empty key present list never match.
				var present_list = chara.GetKeyPresentList();

				if( !present_list.IsNullOrEmpty() )
				{
					for( int i = 0; i < present_list.Count; i++ )
					{
						if( present_list[ i ].m_id == presentId )
						{
							return true;
						}
					}

					return false;
				}
				else
				{
					return false;
				}
			} );

			return chara_list;
		}

		/// <summary>
		/// 管理リストから登録を解除する.
		/// </summary>
		public void Remove( FieldCharacter character )
		{
			// Matches by reference; a character not in the list is left where it is.
			for( int i = 0; i < m_characterList.Count; i++ )
			{
				if( character == m_characterList[ i ] )
				{
					character.transform.SetParent( GameManager.instance.gameRoot.transform );
					m_characterList.RemoveAt( i );
					break;
				}
			}
		}

		/// <summary>
		/// 削除する.
		/// </summary>
		public void Delete( FieldCharacter character )
		{
			if( character == null ) { return; }

			for( int i = 0; i < m_onDeleteList.Count; ++i )
			{
				m_onDeleteList[ i ].Call( character.gameObject );
			}

			// DeleteWeapon returns the weapon id, which is unloaded under the Main category used
			// when it was attached.
			string weaponId = character.DeleteWeapon();
			if( !weaponId.IsNullOrEmpty() )
			{
				ResourcesManager.instance.UnloadWeapon( weaponId, ResourcesLoadCategory.Main );
			}

			NpcParameter parameter = character.GetParameter<NpcParameter>();
			// A character that has a player parameter in save data has that cue sheet removed;
			// otherwise the NPC master's cue sheet is removed.
			PlayerParameter playerParameter = SaveDataManager.instance.GetPlayerParameter( parameter.characterId );
			if( playerParameter != null )
			{
				SoundManager.instance.RemoveCueSheet( playerParameter.masterData.m_cueSheetName );
			}
			else
			{
				//PC以外
				SoundManager.instance.RemoveCueSheet( parameter.masterData.m_cueSheetName );
			}

			// OnDelete runs while the character is still registered; Remove then reparents it
			// before Unity's Destroy, which takes effect at the end of the frame.
			character.OnDelete();
			Remove( character );
			Destroy( character.gameObject );
		}

		/// <summary>
		/// すべて削除する.
		/// </summary>
		public void DeleteAll()
		{
			// Walks backward because each Delete removes its entry through Remove; a forward loop
			// would skip the element after each removal.
			for( int i = m_characterList.Count - 1; i >= 0; i-- )
			{
				Delete( m_characterList[ i ] );
			}
			m_characterList.Clear();
		}

		/// <summary>
		/// 全キャラクターにフェードを掛ける.
		/// </summary>
		public void SetFadeAlpha( float from, float to, float time )
		{
			for( int i = 0; i < m_characterList.Count; i++ )
			{
				FieldCharacter character = m_characterList[ i ];
				character.colorController.SetFade( from, to, time );
			}
		}

		/// <summary>
		/// キャラクターのスケール変更.
		/// </summary>
		public void UpdateScale()
		{
			for( int i = 0; i < m_characterList.Count; i++ )
			{
				FieldCharacter character = m_characterList[ i ];
				character.UpdateScale();
			}
		}

		/// <summary>
		/// 生成/削除時の追加コールバック設定.
		/// </summary>
		public void SetCallback( System.Action<GameObject> onAdd, System.Action<GameObject> onDelete )
		{
			// Add and delete callbacks are stored in separate lists, so each can be removed
			// independently by DeleteCallback.
			m_onAddList.SafeAdd( onAdd );
			m_onDeleteList.SafeAdd( onDelete );
		}

		/// <summary>
		/// 生成時/削除時の追加コールバック削除.
		/// </summary>
		public void DeleteCallback( System.Action<GameObject> onAdd, System.Action<GameObject> onDelete )
		{
			// Removes every entry equal to the given delegate, including duplicates registered
			// more than once.
			m_onAddList.RemoveAll( item => item == onAdd );
			m_onDeleteList.RemoveAll( item => item == onDelete );
		}

		/// <summary>
		/// 通知.
		/// </summary>
		public void Notify( Notification notification )
		{
			// Notifications reach characters in ascending characterIndex order.
			for( int i = 0; i < m_characterList.Count; i++ )
			{
				m_characterList[ i ].Notify( notification );
			}
		}
	}
}
