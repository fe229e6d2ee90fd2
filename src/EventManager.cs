/*
 * Runs scripted field events and holds the state they share while they run. Each Run overload adds
 * a new EventController component to this object, registers it and starts its coroutine. Update
 * destroys controllers once they stop, so isRunning stays true while any remain. Master-data flow
 * rows, both main game flow and sub events, are matched against save data through shared checks on
 * start criteria, flags, invalid flags and counters. When an event finishes, Uninitialize applies
 * the running row's results (time or count limits, party joins and leaves, items, flags,
 * experience, counters and progress), calls the registered end callbacks, and then Clear resets
 * the per-event state. Party join and leave lists are built lazily from the running row and cached
 * until Clear. Machinery state is snapshotted before a flow event so it can be restored later.
 */
using UnityEngine;
using UnityEngine.AI;

using System.Collections.Generic;
using System.Linq;

namespace Garveto
{
	/// <summary>
	/// EventManager.
	/// </summary>
	[DisallowMultipleComponent]
	public sealed class EventManager : SingletonMonoBehaviour<EventManager>
	{
		#region 定数
		#endregion

		#region クラス
		/// <summary>
		/// LimitParameter.
		/// </summary>
		public abstract class LimitParameter
		{
			/// <summary>
			/// Shared state of a time or count limit built from a flow row. m_clearCriteria holds a
			/// scenario file name: passing that name to Run(string) sets m_isClear. Once m_isClear
			/// is set, the limit stops counting. At the next event end, LimitEventEnd pays
			/// m_earlyPresentId and m_earlyGetExp if the amount used is within m_earlyClearValue.
			/// </summary>
			public bool m_isRestart;
			public string m_clearCriteria;
			public int m_earlyClearValue;
			public string m_earlyPresentId;
			public int m_earlyGetExp;
			public bool m_isClear;
		}

		/// <summary>
		/// TimeLimitParameter.
		/// </summary>
		public class TimeLimitParameter : LimitParameter
		{
			/// <summary>
			/// Starting limit copied from m_setLimit. The remaining time is kept in the manager's
			/// own m_timeLimit field, and the difference is the time used: a start of 120 with 30
			/// left means 90 used.
			/// </summary>
			public int m_timeLimit;
			public string m_clearCriteriaText;
		}

		/// <summary>
		/// CountLimitParameter.
		/// </summary>
		public class CountLimitParameter : LimitParameter
		{
			/// <summary>
			/// Starting count copied from m_setLimit. The remaining count is the manager's
			/// m_countLimit, so 10 here with 7 remaining means 3 uses consumed for the early-clear
			/// check.
			/// </summary>
			public int m_countLimit;
		}

		/// <summary>
		/// CounterParameter.
		/// </summary>
		private class CounterParameter
		{
			/// <summary>
			/// Counter name and increment copied by GetFlowAddCount from the first matching flow
			/// row. The public AddCounter overload consumes them and adds m_addCounter to the saved
			/// count.
			/// </summary>
			public string m_referenceCounter;
			public int m_addCounter;
		}

		/// <summary>
		/// EventWindowType.
		/// </summary>
		public enum EventWindowType
		{
			TalkWindow = 0,
			Narration,
		}

		/// <summary>
		/// TalkTextData.
		/// </summary>
		public class TalkTextData
		{
			/// <summary>
			/// One queued line of dialogue held in TalkTextList. Clear empties that list at the end
			/// of every event, so queued lines do not carry into the next event through the list.
			/// </summary>
			public EventWindowType m_type;
			public string m_talkerName;
			public string m_text;
			/// <summary>
			/// Nullable so a line can carry no world position. m_talkMatrixId below starts as a
			/// fresh instance for every line rather than null.
			/// </summary>
			public Vector3? m_talkerPos;
			public float m_talkerHeight;
			public bool m_isUseAchor;
			public Vector2 m_anchor;
			public UiNarrationWindow.Anchor m_narrationAnchor;
			public UiNarrationWindow.Background m_backgroundColor;
			public string m_backTextureName;
			public TalkMatrixId m_talkMatrixId = new TalkMatrixId();
			public bool m_useTalkMatrix;
			public string m_voicePack;
			public string m_voiceId;
		}

		/// <summary>
		/// InnInfo.
		/// </summary>
		public class InnInfo
		{
			/// <summary>
			/// While an InnInfo is assigned to innInfo, IsEventRun(string, trigger) reports true
			/// for any id and trigger. Clear does not reset innInfo.
			/// </summary>
			public string m_scriptName;
			public string m_characterId;
			public Vector3 m_playerPosition;
			public float m_playerAngleY;
			public float m_npcDefaultAngleY;

			/// <summary>
			/// Argument order differs from the field order: character id first, then script name,
			/// player position, player Y angle and NPC default Y angle.
			/// </summary>
			public InnInfo(string characterId, string scriptName, Vector3 pos, float angleY, float defaultNpcAngleY)
			{
				m_characterId			= characterId;
				m_scriptName			= scriptName;
				m_playerPosition		= pos;
				m_playerAngleY			= angleY;
				m_npcDefaultAngleY		= defaultNpcAngleY;
			}
		}

		/// <summary>
		/// BeforeMachineryState.
		/// </summary>
		public class BeforeMachineryState
		{
			/// <summary>
			/// Per-character entry in m_beforeMachineryList, keyed by id.
			/// SaveBeforeMachineryState(string, bool, bool) overwrites an existing entry instead of
			/// adding a second one. SetBeforeMachineryState replays all entries and then empties
			/// the list.
			/// </summary>
			public string id;
			public bool m_isMachinery;
			public bool m_isMachinerySave;
		}

		/// <summary>
		/// PartyCharacterInfo.
		/// </summary>
		public class PartyCharacterInfo
		{
			/// <summary>
			/// Value stored per character id in m_partyCharacterIndexDic by
			/// SavePartyCharacterIndex, and written back to save data by
			/// SetSavePartyCharacterIndex. The machinery flags come from the before-machinery
			/// snapshot, or are false when the snapshot has no entry for that id.
			/// </summary>
			public int m_index;
			public bool m_isMachinery;
			public bool m_isMachinerySave;
		}
		#endregion

		#region メンバ変数
		/// <summary>
		/// EventController管理.
		/// </summary>
		private List<EventController>					m_eventControllerList = new List<EventController>(4);				// イベント処理監視リスト

		/// <summary>
		/// EventCollider管理.
		/// </summary>
		private List<EventCollider>						m_eventColliderList = new List<EventCollider>(8);					// イベント処理用コライダーリスト

		/// <summary>
		/// 各種設定用変数.
		/// </summary>
		private List<System.Action>						m_eventEndCallbackList = new List<System.Action>();					// イベント終了コールバックアクションリスト

		/// <summary>
		/// パーティ加入関連.
		/// </summary>
		private Dictionary<string, ExcelDefine.PartyStateInfo>	m_partyInOutStateDic;
		/// <summary>
		/// These three lists and m_partyInOutStateDic start null. The partyInList, partyOutList and
		/// partyFixedList getters fill them on first use. Clear sets them back to null, so the next
		/// event recomputes them from its own running row.
		/// </summary>
		private List<string>							m_partyInList;																// パーティ加入リスト
		private List<string>							m_partyOutList;																// パーティ脱退リスト
		private List<string>							m_partyFixedList;															// 固定加入メンバーIDリスト

		/// <summary>
		/// 時間制限.
		/// </summary>
		private float									m_timeLimit;																// 制限時間

		/// <summary>
		/// 回数制限.
		/// </summary>
		private int										m_countLimit;																// 制限カウント

		/// <summary>
		/// 会話テキスト管理.
		/// </summary>
		private List<TalkTextData>						m_talkTextList;																// 会話テキストデータ

		/// <summary>
		/// 宿屋情報.
		/// </summary>
		private InnInfo						 			m_innInfo;																			// 宿屋情報

		/// <summary>
		/// 待ちステ変更用変数.
		/// </summary>
		private MachineryState							m_beforeMachineryState;														// 変更前パーティ搭乗状況
		/// <summary>
		/// Copy of m_beforeMachineryState taken by SavePartyCharacterIndex.
		/// SetSavePartyCharacterIndex pushes it back to GameManager and then resets it to
		/// MachineryState.Default.
		/// </summary>
		private MachineryState							m_partyCharacterMachineryState;												// パーティキャラ保存用搭乗状況
		/// <summary>
		/// Entries are added only through SaveBeforeMachineryState(string, bool, bool) and removed
		/// all at once by SetBeforeMachineryState. SavePartyCharacterIndex reads it without
		/// changing it.
		/// </summary>
		private List<BeforeMachineryState>				m_beforeMachineryList = new List<BeforeMachineryState>();					// 保存用搭乗情報
		/// <summary>
		/// Created with the instance and never reassigned in this class. Entries therefore persist
		/// across events until SetSavePartyCharacterIndex restores and clears them.
		/// </summary>
		private Dictionary<string, PartyCharacterInfo>	m_partyCharacterIndexDic = new Dictionary<string, PartyCharacterInfo>();	// パーティキャラ保存用辞書

		/// <summary>
		/// EventObject管理.
		/// </summary>
		private EventObject 							m_contactObject;															// イベントターゲットオブジェクト
		private EventCollider							m_contactCollider;															// イベントターゲットコライダー

		/// <summary>
		/// 報酬管理用.
		/// </summary>
		private List<string>							m_extractionPresentIdList = new List<string>();								// 抽選済み報酬抽選用ID

		/// <summary>
		/// 保存したパーティの配置.
		/// </summary>
		private List<List<MstPartyChatData.Param>>		m_partyChatDataList = new List<List<MstPartyChatData.Param>>();

		/// <summary>
		/// 保存情報変更用.
		/// </summary>
		private bool 									m_isSavePlacementInfo = true;														// セーブデータ保存するかどうか.
		#endregion

		#region プロパティ
		/// <summary>
		/// 会話者名.
		/// </summary>
		public string talkerName { get; set; }

		/// <summary>
		/// 会話者のトランスフォーム.
		/// </summary>
		public FieldCharacter talkerTransform { get; set; }												// 会話者のトランスフォーム

		/// <summary>
		/// 会話者のアンカー位置.
		/// </summary>
		public Vector2? talkAnchor { get; set; }														// 会話者のアンカー位置(localPositionから算出する)

		/// <summary>
		/// 会話者のノード.
		/// </summary>
		public string talkCharacterNode { get; set; }													// 会話者のノード
		/// <summary>
		/// Get-only, so callers change this one instance rather than replacing it. Clear resets
		/// neither it nor useTalkMatrix.
		/// </summary>
		public TalkMatrixId talkMatrixId { get; } = new TalkMatrixId();
		public bool useTalkMatrix { get; set; }

		/// <summary>
		/// 設置したコライダーのリスト.
		/// </summary>
		public List<EventCollider> eventColliderList
		{
			// Returns the internal list itself, not a copy. A caller that adds or removes entries
			// changes what Notify, GetEventColliderList and DeleteEventColliderAll iterate.
			get { return m_eventColliderList; }
		}

		/// <summary>
		/// こちらのイベント対象とコンタクトしたオブジェクト.
		/// </summary>
		public EventObject contactObject
		{
			get { return m_contactObject; }
			// Setting a contact object nulls the collider field, so at most one contact target is
			// held at a time.
			set { m_contactCollider = null; m_contactObject = value; }
		}

		/// <summary>
		/// EventControllerから設定するデータ.
		/// </summary>
		public EventCollider contactCollider
		{
			get { return m_contactCollider; }
			// The reverse of contactObject: assigning a collider drops any contact object.
			set { m_contactObject = null; m_contactCollider = value; }
		}

		/// <summary>
		/// イベントID.
		/// </summary>
		public string eventId { get; set; }

		/// <summary>
		/// 起動中かどうか.
		/// </summary>
		public bool isRunning
		{
			// True from the moment Run registers a controller. Update removes finished controllers
			// only once per frame, so this can stay true until the next Update after the last
			// controller stops.
			get { return m_eventControllerList.Count > 0; }
		}

		/// <summary>
		/// 各種無効フラグ.
		/// </summary>
		public bool disablePartyInOut { get; set; }														// パーティインアウトを無効にする
		/// <summary>
		/// Not reset by Clear. GameFlowEnd sets it back to false right after applying party
		/// changes; SubEventEnd leaves it as it is.
		/// </summary>
		public bool disablePartyInOutNotify { get; set; }												// パーティインアウトの通知を無効にする
		/// <summary>
		/// Not reset by Clear. Both GameFlowEnd and SubEventEnd set it back to false after party
		/// changes and before items are granted.
		/// </summary>
		public bool disableGetItemNotify { get; set; }													// アイテム獲得の通知を無効にする
		/// <summary>
		/// Uninitialize reads this to skip GameFlowEnd and SubEventEnd, and Clear resets it
		/// afterwards, so one setting skips one event end.
		/// </summary>
		public bool disableFlowEndProcess { get; set; }													// イベント終了処理を無効にする
		/// <summary>
		/// Checked by SetItem. Because the early-clear rewards of time and count limits also go
		/// through SetItem, this suppresses them too.
		/// </summary>
		public bool disableSetItem { get; set; }														// アイテム獲得処理を無効にする
		/// <summary>
		/// Checked by both AddCounter overloads; Clear resets it.
		/// </summary>
		public bool disableAddCounter { get; set; }
		public bool disableEventEndResetCamera { get; set; }											// イベント終了時にカメラをリセットしないように.
		public bool disableEventSkip { get; set; }														// イベントスキップを無効にする.
		public bool disableButtonHelp { get; set; }														// ボタンヘルプの無効フラグ.
		/// <summary>
		/// Not reset by Clear, so it stays in effect across events until something sets it back.
		/// </summary>
		public bool disableEnergyWindow { get; set; }													// HPUiを無効にする.

		/// <summary>
		/// 現在実行したゲームフロー.
		/// </summary>
		public MstGameFlowData.Param runningGameFlowParam{ get; set; }

		/// <summary>
		/// 現在実行したサブイベント.
		/// </summary>
		public MstGameFlowData.Param runningSubEventParam { get; set; }

		/// <summary>
		/// パーティ加入.
		/// </summary>
		public List<string> partyInList
		{
			// The state dictionary is built first because GetPartyInList indexes
			// m_partyInOutStateDic directly. With no running flow row both helpers return null, so
			// this getter returns null and tries again on the next call.
			get
			{
				if( m_partyInOutStateDic == null )
				{
					m_partyInOutStateDic = GetPartyInOutStateDic();
				}
				if( m_partyInList == null )
				{
					m_partyInList = GetPartyInList();
				}

				return m_partyInList;
			}
		}

		/// <summary>
		/// パーティ脱退.
		/// </summary>
		public List<string> partyOutList
		{
			get
			{
				// Same lazy pattern as partyInList. The dictionary must exist before
				// GetPartyOutList, which reads it without a null check.
				if( m_partyInOutStateDic == null )
				{
					m_partyInOutStateDic = GetPartyInOutStateDic();
				}
				if( m_partyOutList == null )
				{
					m_partyOutList = GetPartyOutList();
				}

				return m_partyOutList;
			}
		}

		/// <summary>
		/// 固定参加メンバーID.
		/// </summary>
		public List<string> partyFixedList
		{
			get
			{
				// Same lazy pattern. GetPartyFixedList indexes the dictionary directly, so the
				// dictionary is built before it runs.
				if( m_partyInOutStateDic == null )
				{
					m_partyInOutStateDic = GetPartyInOutStateDic();
				}
				if( m_partyFixedList == null )
				{
					m_partyFixedList = GetPartyFixedList();
				}

				return m_partyFixedList;
			}
		}

		/// <summary>
		/// アイテム付与ID.
		/// </summary>
		public string presentId
		{
			get
			{
				// The main flow row's m_addPresentId takes priority. The sub-event row is used
				// only when no main row is set, and the result is null when neither is set.
				if( SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam != null )
				{
					return SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam.m_addPresentId;
				}
				else if( SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam != null )
				{
					return SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam.m_addPresentId;
				}

				return null;
			}
		}

		/// <summary>
		/// 抽選済み報酬抽選用ID.
		/// </summary>
		public List<string> extractionPresentIdList
		{
			// Live list, not a copy; Clear empties it at every event end.
			get { return m_extractionPresentIdList; }
		}

		/// <summary>
		/// 時間制限イベントパラメータ.
		/// </summary>
		public TimeLimitParameter timeLimitParam{ get; private set; }

		/// <summary>
		/// 回数制限イベントパラメータ.
		/// </summary>
		public CountLimitParameter countLimitParam{ get; private set; }

		/// <summary>
		/// チャプタ.
		/// </summary>
		public Chapter chapterState { get; set; }

		/// <summary>
		/// ショップ選択後の会話かどうか.
		/// </summary>
		public bool isShopSelectedTalk { get; set; }

		/// <summary>
		/// 再度SE-Shop Windowを表示できるかどうか.
		/// </summary>
		public bool isReShowShopWindow { get; set; }

		/// <summary>
		/// ショップのNPCのEventObject.
		/// </summary>
		public EventObject shopNpcObject { get; set; }

		/// <summary>
		/// 宿屋情報.
		/// </summary>
		public InnInfo innInfo { get { return m_innInfo; } set { m_innInfo = value; } }

		/// <summary>
		/// 保存位置.
		/// </summary>
		public Vector3? savePosition { get; set; }			// 戻り位置.

		/// <summary>
		/// 保存角度.
		/// </summary>
		public float? saveRotY { get; set; }				// 戻り角度.

		/// <summary>
		/// カメラ制限領域保存用.
		/// </summary>
		public string saveFloorName { get; set; }			// カメラ制限領域.

		///	<summary>
		///	バトル保存ド場所.
		///	</summary>
		public int? saveAreaId { get; set; }				// セーブエリアID.

		///	<summary>
		///	保存情報保存.
		///	</summary>
		public bool isSavePlacementInfo
		{
			// Defaults to true, and Clear sets it back to true after every event.
			get { return m_isSavePlacementInfo; }
			set { m_isSavePlacementInfo = value; }
		}

		/// <summary>
		/// SE音量
		/// </summary>
		public float? seVolume { get; set; }

		/// <summary>
		/// ギミック実行中.
		/// </summary>
		public bool isRunningGimmick { get; set; }

		/// <summary>
		/// ジェネレータ実行中.
		/// </summary>
		public bool isRunningGenerate { get; set; }

		/// <summary>
		/// 早送り中か.
		/// </summary>
		public bool isFastForward { get; set; }

		/// <summary>
		/// 変更前の機械状態.
		/// </summary>
		public MachineryState beforeMachineryState { get { return m_beforeMachineryState; } set { m_beforeMachineryState = value; } }

		/// <summary>
		/// ロストオブジェクトの設置物ID
		/// </summary>
		public string saveLostObjectId { get; set; }

		/// <summary>
		/// ロストオブジェクトの解放状態.
		/// </summary>
		public bool saveLostObjectRelease { get; set; }

		/// <summary>
		/// ファンネル導入のタイミング
		/// </summary>
		public float deleteTimeEnglish { get; set; }
		public float deleteTimeFrench { get; set; }
		public float deleteTimeGerman { get; set; }
		public float deleteTimeItalian { get; set; }

		/// <summary>
		/// 前回のエントラント協会地下派遣で入ったダンジョンの場所.
		/// </summary>
		public int exDungeonSelectIndex { get; set; }
		#endregion

		#region 会話管理
		/// <summary>
		/// 会話テキストデータ.
		/// </summary>
		public List<TalkTextData> TalkTextList
		{
			// Creates the list on first use, so this getter never returns null. The setter accepts
			// null, in which case the next get creates a new empty list.
			get
			{
				if(m_talkTextList == null)
				{
					m_talkTextList = new List<TalkTextData>();
				}

				return m_talkTextList;
			}
			set
			{
				m_talkTextList = value;
			}
		}
		#endregion

		#region 初期化
		/// <summary>
		/// 生成.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
		}
		#endregion

		#region 更新
		/// <summary>
		/// 毎フレームの処理.
		/// </summary>
		private void Update()
		{
			// Walks backwards so RemoveAt does not shift entries still to be visited. With three
			// controllers where index 1 has finished, index 2 is checked first, then index 1 is
			// destroyed and removed, leaving two entries. Unity performs Destroy at the end of the
			// frame.
			for(int i = m_eventControllerList.Count - 1; i >= 0; i--)
			{
				if (! m_eventControllerList[i].isRunning)
				{
					UnityEngine.Object.Destroy(m_eventControllerList[i]);
					m_eventControllerList.RemoveAt(i);
				}
			}
		}
		#endregion

		#region EventColliderの制御
		/// <summary>
		/// 指定したEventColliderのリストを返す.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public List<EventCollider> GetEventColliderList<T>() where T : EventCollider
		{
			// Filters by runtime type with the as operator, so colliders of subclasses of T are
			// included. The result is a new list and is empty, never null, when nothing matches.
			List<EventCollider> eventColliderList = new List<EventCollider>();

			for(int i = 0 ; i < m_eventColliderList.Count ; i++ )
			{
				EventCollider eventCollider = m_eventColliderList[i];
				if(eventCollider as T == null)
				{
					continue;
				}

				eventColliderList.Add(eventCollider);
			}

			return eventColliderList;
		}

		/// <summary>
		/// イベント用コライダー生成.
		/// </summary>
		/// <typeparam name="T">EventColliderを継承したクラス名.</typeparam>
		/// <param name="objectName">コライダーを付与するゲームオブジェクト名.</param>
		/// <param name="collisionType">コライダーの形状.</param>
		/// <param name="size">コライダーのサイズ.</param>
		public T AddEventCollider<T>(string objectName, Vector3 size, ExcelDefine.CollisionType collisionType, bool isObstacle = false) where T : EventCollider
		{
			// The collider object is a child of this manager on the EventCollision layer. It is
			// registered before its shape is added, so Notify and DeleteEventColliderAll already
			// see it. SetParent with false keeps local position zero, placing it at the manager's
			// position.
			GameObject colliderObject = new GameObject(objectName);
			colliderObject.layer = LayerMask.NameToLayer("EventCollision");

			Transform trans = colliderObject.transform;
			trans.SetParent(this.transform, false);

			T eventCollider = colliderObject.AddComponent<T>();
			m_eventColliderList.SafeAdd(eventCollider);

			// A collisionType other than Sphere, Capsule or Box gets no physics collider at all,
			// only the EventCollider component.
			switch(collisionType)
			{
			case ExcelDefine.CollisionType.Sphere:
				{
					SphereCollider sphereCollider = colliderObject.AddComponent<SphereCollider>();
					// The sphere radius is the mean of the three size components: size (2, 3, 4)
					// gives radius 3.
					sphereCollider.radius = (size.x + size.y + size.z) / 3;
					sphereCollider.isTrigger = true;

					if (isObstacle)
					{
						// As an obstacle, a carving capsule NavMeshObstacle is added with radius
						// half of x plus z and height y. Size (2, 3, 4) gives radius 3 and height
						// 3.
						NavMeshObstacle obstacle = colliderObject.AddComponent<NavMeshObstacle>();
						obstacle.shape = NavMeshObstacleShape.Capsule;
						obstacle.radius = (size.x + size.z) * 0.5f;
						obstacle.height = size.y;
						obstacle.carving = true;

						// The trigger sphere collapses to zero radius, and the obstacle takes over
						// the footprint.
						sphereCollider.radius = 0;
					}
				}
				break;
			case ExcelDefine.CollisionType.Capsule:
				{
					CapsuleCollider capsuleCollider = colliderObject.AddComponent<CapsuleCollider>();
					// The capsule trigger uses x and z for its radius and y for its height: size
					// (2, 3, 4) gives radius 3 and height 3.
					capsuleCollider.radius = (size.x + size.z) * 0.5f;
					capsuleCollider.height = size.y;
					capsuleCollider.isTrigger = true;

					if (isObstacle)
					{
						NavMeshObstacle obstacle = colliderObject.AddComponent<NavMeshObstacle>();
						obstacle.shape = NavMeshObstacleShape.Capsule;
						obstacle.radius = (size.x + size.z) * 0.5f;
						obstacle.height = size.y;
						obstacle.carving = true;

						// As with the sphere, the trigger capsule collapses to zero radius once a
						// carving obstacle of the same dimensions exists.
						capsuleCollider.radius = 0;
					}
				}
				break;
			case ExcelDefine.CollisionType.Box:
				{
					BoxCollider boxCollider = colliderObject.AddComponent<BoxCollider>();
					// The box trigger takes the size vector unchanged.
					boxCollider.size = size;
					boxCollider.isTrigger = true;

					if (isObstacle)
					{
						NavMeshObstacle obstacle = colliderObject.AddComponent<NavMeshObstacle>();
						obstacle.shape = NavMeshObstacleShape.Box;
						obstacle.size = size;
						obstacle.carving = true;

						// The trigger box shrinks to zero while the carving obstacle box keeps the
						// full size.
						boxCollider.size = Common.VECTOR3_ZERO;
					}
				}
				break;
			}

			return eventCollider;
		}
		#endregion

		#region イベントの制御
		/// <summary>
		/// JSONのイベントデータをシナリオのファイル名で再生.
		/// </summary>
		/// <param name="fileName"></param>
		public void Run(string fileName)
		{
			// A null or empty file name does nothing: no machinery change, no controller and no
			// limit clearing.
			if (fileName.IsNullOrEmpty()) return;

			// Machinery handling happens only when runningGameFlowParam or runningSubEventParam
			// was set before this call. Plain file playback skips it.
			if (this.runningGameFlowParam != null || this.runningSubEventParam != null)
			{
				// The snapshot comes before any change so SetBeforeMachineryState can restore it
				// later. Reading partyOutList inside it also builds the cached party lists from
				// the running row.
				SaveBeforeMachineryState();

				ExcelDefine.EventStartMachinery eventStartMachinery = GetEventStartMachinery();
				if (eventStartMachinery != ExcelDefine.EventStartMachinery.None)
				{
					// Board maps to isMachinery true. Any other value except None maps to false,
					// and SetMachinery then updates GameManager and refreshes the field party.
					MachineryState eventStartIsMachinery = (eventStartMachinery == ExcelDefine.EventStartMachinery.Board) ? MachineryState.Boarding : MachineryState.Deplaning;
					bool isMachinery = (eventStartIsMachinery == MachineryState.Boarding) ? true : false;
					SetMachinery(isMachinery);
				}

				// Runs after the party-wide change, so the row's per-character m_cmInfo values are
				// applied last.
				SetMachineryState();
			}

			// Every field party character with an animation controller is returned to its idle
			// state before the event starts.
			for (int index = 0; index < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; ++index)
			{
				FieldCharacter p = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[index];
				if (p != null && p.differAnimCtrl != null)
				{
					p.differAnimCtrl.Play(p.idleStateName);
				}
			}

			// Each run gets its own controller component. It is registered before StartCoroutine,
			// which runs the coroutine up to its first yield at once, so isRunning is already true
			// during that first step.
			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(fileName));

			// Playing the file named as a limit's clear criterion marks that limit cleared. From
			// then on IsTimeLimit and IsCountLimit return false and the early-clear checks apply.
			// SetTimeLimitParameter and SetCountLimitParameter only create limits with a non-empty
			// criterion.
			if (timeLimitParam != null
			&& timeLimitParam.m_clearCriteria.Equals(fileName))
			{
				timeLimitParam.m_isClear = true;
			}
			if (countLimitParam != null
			&& countLimitParam.m_clearCriteria.Equals(fileName))
			{
				countLimitParam.m_isClear = true;
			}
		}

		/// <summary>
		/// 会話パラメータをシナリオのファイル名で再生.
		/// </summary>
		/// <param name="fileName"></param>
		public void Run(MstConversationTextData.Param conversationTextData)
		{
			// This and the following Run overloads do the same work: null-check the argument, add
			// and register a controller, and start the matching EventController.Run coroutine.
			// None of them touches machinery or limits.
			if (conversationTextData == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(conversationTextData));
		}

		/// <summary>
		/// アイテムボックス実行.
		/// </summary>
		/// <param name="itemBox"></param>
		public void Run(FieldGimmickItemBox itemBox)
		{
			if (itemBox == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(itemBox));
		}

		/// <summary>
		/// シャイニングポイント実行.
		/// </summary>
		/// <param name="itemBox"></param>
		public void Run(FieldGimmickShiningPoint shiningPoint)
		{
			if (shiningPoint == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(shiningPoint));
		}

		/// <summary>
		/// 遺物解放ギミック.
		/// </summary>
		/// <param name="artifactRelease"></param>
		public void Run(FieldGimmickArtifactRelease artifactRelease)
		{
			if (artifactRelease == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(artifactRelease));
		}

		/// <summary>
		/// セーブポイント実行.
		/// </summary>
		/// <param name="savePoint"></param>
		public void Run(FieldGimmickSavePoint savePoint)
		{
			if (savePoint == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(savePoint));
		}

		/// <summary>
		/// 仕掛け実行.
		/// </summary>
		/// <param name="gimmickSwitch"></param>
		public void Run(FieldGimmickSwitch gimmickSwitch)
		{
			if (gimmickSwitch == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(gimmickSwitch));
		}

		/// <summary>
		/// マップジャンプギミック実行.
		/// </summary>
		/// <param name="elevator"></param>
		public void Run(FieldGimmickElevatorMapJump elevator)
		{
			if (elevator == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(elevator));
		}

		/// <summary>
		/// マップジャンプギミック実行.
		/// </summary>
		/// <param name="warp"></param>
		public void Run(FieldGimmickWarpMapJump warp)
		{
			if (warp == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(warp));
		}

		/// <summary>
		/// マップジャンプギミック実行.
		/// </summary>
		/// <param name="warp"></param>
		public void Run(FieldGimmickWarp warp)
		{
			if (warp == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(warp));
		}

		/// <summary>
		/// マップジャンプギミック実行.
		/// </summary>
		/// <param name="warp"></param>
		public void Run(FieldGimmickExDungeonWarpMapJump warp)
		{
			if (warp == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(warp));
		}

		/// <summary>
		/// エレベータ実行.
		/// </summary>
		/// <param name="elevator"></param>
		public void Run(FieldGimmickElevator elevator)
		{
			if (elevator == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(elevator));
		}

		/// <summary>
		/// 落下ギミック実行.
		/// </summary>
		/// <param name="fall"></param>
		public void Run(FieldGimmickFall fall)
		{
			if (fall == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(fall));
		}

		/// <summary>
		/// 破壊ギミック実行.
		/// </summary>
		/// <param name="destruction"></param>
		public void Run(FieldGimmickDestruction destruction)
		{
			if (destruction == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(destruction));
		}

		/// <summary>
		/// 障害物ギミック.
		/// </summary>
		/// <param name="obstacle"></param>
		public void Run(FieldGimmickObstacle obstacle)
		{
			if (obstacle == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(obstacle));
		}

		/// <summary>
		/// パトロールギミック.
		/// </summary>
		/// <param name="patrol">パトロールギミックデータ.</param>
		/// <param name="restart">再開かどうか.</param>
		public void Run(FieldGimmickPatrol patrol, bool restart = false)
		{
			// restart is passed straight to the controller coroutine and defaults to false.
			if (patrol == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(patrol, restart));
		}

		/// <summary>
		/// ブロンズ像実行.
		/// </summary>
		/// <param name="bronzeStatue"></param>
		public void Run(FieldGimmickBronzeStatue bronzeStatue)
		{
			if (bronzeStatue == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(bronzeStatue));
		}

		/// <summary>
		/// ギミックパネル実行.
		/// </summary>
		/// <param name="bronzeStatue"></param>
		public void Run(FieldGimmickPanel panel)
		{
			if (panel == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(panel));
		}

		/// <summary>
		/// 釣りギミック.
		/// </summary>
		/// <param name="fishing"></param>
		public void Run(FieldGimmickFishing fishing)
		{
			if (fishing == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(fishing));
		}

		/// <summary>
		/// ロストオブジェクト実行.
		/// </summary>
		/// <param name="lostObject"></param>
		public void Run(FieldGimmickLostObject lostObject)
		{
			if (lostObject == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(lostObject));
		}

		/// <summary>
		/// アニメーション実行.
		/// </summary>
		/// <param name="animationObj"></param>
		public void Run(FieldGimmickAnimation animationObj)
		{
			if (animationObj == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(animationObj));
		}

		/// <summary>
		/// 遺物実行.
		/// </summary>
		/// <param name="bronzeStatue"></param>
		public void Run(FieldArtifact artifact)
		{
			if (artifact == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(artifact));
		}

		/// <summary>
		/// パーティチャットをMstPartyChatDataから再生.
		/// </summary>
		/// <param name="talkData"></param>
		public void Run(List<MstPartyChatData.Param> param)
		{
			// A null list is ignored. An empty list is still handed to a new controller.
			if( param == null ) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(param));
		}

		/// <summary>
		/// マップジャンプ選択コライダーのイベント実行.
		/// </summary>
		/// <param name="mapJumpSelect"></param>
		public void Run(EventColliderAccessMapJumpSelect mapJumpSelect)
		{
			if( mapJumpSelect == null ) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(mapJumpSelect));
		}

		/// <summary>
		/// 配置キャラのセリフ.
		/// </summary>
		/// <param name="character"></param>
		public void Run(FieldCharacter character)
		{
			if (character == null) return;

			EventController eventController = gameObject.AddComponent<EventController>();
			m_eventControllerList.SafeAdd(eventController);
			StartCoroutine(eventController.Run(character));
		}

		/// <summary>
		/// ショップから会話を選択した際のイベント処理.
		/// </summary>
		public void ShopTalk()
		{
			// Only acts after a shop talk was selected and while a contact object is set;
			// otherwise it starts nothing.
			if(!this.isShopSelectedTalk || this.contactObject == null)
				return;

			// The contact's unique id is the key for three lookups tried in order: a pending
			// food-request sub event, a main flow row triggered by ShopTalk, then a plain
			// conversation text. The first hit runs and the rest are skipped. If none matches,
			// nothing runs.
			string id = this.contactObject.GetUniqueId();

			// 次の会話データ取得.
			MstGameFlowData.Param param = SingletonMonoBehaviour<EventManager>.instance.GetRequestFoodEvent();
			if(param != null)
			{
				// The running row is set before Run, so Run's machinery handling and the later
				// SubEventEnd see this sub event.
				SingletonMonoBehaviour<EventManager>.instance.runningSubEventParam = param;
				SingletonMonoBehaviour<EventManager>.instance.Run(param.m_id);
				return;
			}

			// マスターデータにあるか.
			param = SingletonMonoBehaviour<EventManager>.instance.GetGameFlowData(id, ExcelDefine.EventTrigger.ShopTalk);
			if(param != null)
			{
				// Same ordering for a main flow row: GameFlowEnd at event end needs
				// runningGameFlowParam to be set.
				SingletonMonoBehaviour<EventManager>.instance.runningGameFlowParam = param;
				SingletonMonoBehaviour<EventManager>.instance.Run(param.m_id);
				return;
			}

			// 会話フラグ.
			MstConversationTextData.Param conversationTextData = SingletonMonoBehaviour<MasterDataManager>.instance.GetConversationTextData(id);
			if(conversationTextData != null)
			{
				// The conversation overload sets no running flow row of its own.
				this.Run(conversationTextData);
				return;
			}
		}

		/// <summary>
		/// ショップから会話を選択したかをチェックしSEウィンドウを開くかチェック.
		/// </summary>
		/// <returns></returns>
		public bool IsReShopWindow()
		{
			// Returns true only when both shop flags are set. In that case it restores the shop
			// NPC as contactObject, which also nulls contactCollider. In every case it consumes
			// isReShowShopWindow and drops the running sub-event row, so an immediate second call
			// returns false.
			bool isShow = false;

			if(this.isShopSelectedTalk && this.isReShowShopWindow)
			{
				this.contactObject = this.shopNpcObject;
				isShow = true;
			}

			this.isReShowShopWindow	= false;
			this.runningSubEventParam = null;

			return isShow;
		}

		/// <summary>
		/// 現在のコンタクトを取っているNPCから食事依頼があるかどうか.
		/// </summary>
		/// <returns></returns>
		public bool IsRequestFood()
		{
			// Uses shopNpcObject, not contactObject. A sub-event ShopTalk row is preferred, with a
			// main flow row as fallback. The result is true only when that row's valid-flag list
			// holds a sub-event flag whose sub event is not yet cleared.
			if(this.shopNpcObject == null)
				return false;

			// 次の会話データがあるかチェック.
			string id = this.shopNpcObject.GetUniqueId();
			MstGameFlowData.Param param = GetSubEventFlowData(id, ExcelDefine.EventTrigger.ShopTalk);
			param = (param != null) ? param : GetGameFlowData(id, ExcelDefine.EventTrigger.ShopTalk);
			if(param == null)
				return false;

			// フラグがあってもクリアしていたらスルー.
			string flagStr = GetSubEventFlag(param.m_validFlag);
			// A row whose m_validFlag contains no recognised sub-event flag yields null here and
			// counts as no request.
			if(flagStr.IsNullOrEmpty())
				return false;

			if(SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear(flagStr))
				return false;

			return true;
		}

		/// <summary>
		/// NPCとのコンタクト後のフラグ解放などを実施.
		/// </summary>
		public void Uninitialize()
		{
			// Order matters. The running rows' results are applied first. End callbacks then run
			// while eventId, the contact and the party caches are still populated, and only then
			// does Clear wipe them. Clear does not reset runningGameFlowParam or
			// runningSubEventParam; ClearRunnningGameFlow does.
			if(this.disableFlowEndProcess == false)
			{
				// GameFlowEnd runs before SubEventEnd, and each returns at once when its own row
				// is null.
				this.GameFlowEnd();
				this.SubEventEnd();
			}

			for(int i = 0; i < m_eventEndCallbackList.Count; i++)
			{
				// Callbacks run in list order, so one inserted at the front by SetEventEndCallback
				// runs before older ones.
				m_eventEndCallbackList[i].Call();
			}

			this.Clear();
		}

		/// <summary>
		/// EventControllerなどを含めたクリア処理.
		/// </summary>
		private void Clear()
		{
			disableFlowEndProcess	= false;		// 次回起動時に方向及び会話処理がスルーされる為元に戻しておく.
			disablePartyInOut		= false;
			disableSetItem			= false;
			disableButtonHelp		= false;
			disableAddCounter		= false;
			disableEventEndResetCamera	= false;
			disableEventSkip		= false;
			isFastForward			= false;
			talkerName				= string.Empty;
			talkerTransform			= null;
			contactObject			= null;
			contactCollider			= null;
			eventId					= null;

			// ショップのあとのフリートークの処理が複雑なので、ちょっとややこしいがこっちでクリア.
			if(this.isShopSelectedTalk == false
			&& this.isReShowShopWindow == false)
			{
				// shopNpcObject survives the clear while either shop flag is set, so
				// IsReShopWindow can restore it as the contact after the talk ends.
				this.shopNpcObject	= null;
			}

			// The lists are emptied before being nulled, so a caller still holding a list from
			// partyInList, partyOutList or partyFixedList sees it empty. The next getter call
			// builds fresh lists from the row running at that time.
			if( !m_partyOutList.IsNullOrEmpty() )m_partyOutList.Clear();
			if( !m_partyInList.IsNullOrEmpty() )m_partyInList.Clear();
			if( !m_partyFixedList.IsNullOrEmpty() )m_partyFixedList.Clear();

			if( m_partyInOutStateDic != null )m_partyInOutStateDic.Clear();

			m_partyOutList			= null;
			m_partyInList			= null;
			m_partyFixedList		= null;
			m_partyInOutStateDic	= null;


			// Drawn reward ids are kept for one event only.
			m_extractionPresentIdList.Clear();

			//party backup.
			savePosition			= null;		// リストア位置.
			saveRotY				= null;

			saveFloorName			= null;
			saveAreaId				= null;

			isSavePlacementInfo		= true;		// 保存情報保存.

			// Controllers are stopped and destroyed here rather than left for Update.
			this.ClearEventController();

			// 会話テキスト.
			TalkTextList.Clear();
			// 終了コールバック.
			m_eventEndCallbackList.Clear();
		}

		/// <summary>
		/// EventController関連のクリア処理.
		/// </summary>
		private void ClearEventController()
		{
			// Running controllers get their own Clear first. Then every controller, running or
			// not, is destroyed and the list emptied. StopAllCoroutines stops every coroutine
			// started on this manager, including the ones each Run overload started.
			for(int i = 0 ; i < m_eventControllerList.Count ; i++ )
			{
				if(m_eventControllerList[i].isRunning)
				{
					m_eventControllerList[i].Clear();
				}
			}

			for(int i = 0 ; i < m_eventControllerList.Count ; i++ )
			{
				UnityEngine.Object.Destroy(m_eventControllerList[i]);
			}

			m_eventControllerList.Clear();
			
			StopAllCoroutines();
		}

		/// <summary>
		/// 実行したフロー.
		/// </summary>
		public void ClearRunnningGameFlow()
		{
			// Kept separate from Clear, so the running rows survive Uninitialize until this is
			// called.
			runningGameFlowParam = null;
			runningSubEventParam = null;
		}

		/// <summary>
		/// 制限設定クリア.
		/// </summary>
		public void ClearLimitParam()
		{
			// The countdown window is closed only when a limit exists. Both limit objects are
			// dropped either way, while m_timeLimit and m_countLimit keep their last values.
			if(timeLimitParam != null || countLimitParam != null)
				SingletonMonoBehaviour<UiManager>.instance.uiCountDownWindow.Close();

			timeLimitParam = null;
			countLimitParam = null;
		}

		/// <summary>
		/// EventColColliderの削除を行います.
		/// </summary>
		public void DeleteEventColliderAll()
		{
			// Destroys each collider's whole GameObject, not just the component, then empties the
			// registry.
			for(int i = 0; i < m_eventColliderList.Count; ++i)
			{
				UnityEngine.Object.Destroy(m_eventColliderList[i].gameObject);
			}

			m_eventColliderList.Clear();
		}

		/// <summary>
		/// セーブポイントのアクティブ.
		/// </summary>
		/// <param name="flag"></param>
		/// <param name="active"></param>
		private void SetActiveSavePoint(string flag, bool active)
		{
			// A null or empty flag is ignored.
			if (flag.IsNullOrEmpty()) return;

			// 「FLAG_1003」のような文字列になっているので_で分解して配列を取得する.
			string[] flagStrArray = flag.Split('_');

			// Only a flag made of exactly two parts joined by one underscore is considered; any
			// other shape returns here. int.Parse throws if the second part is not a number.
			if (flagStrArray.Length != 2) return;

			int flagValue = int.Parse(flagStrArray[1]);
			// フラグ2007の時のみセーブポイントを切り替える.
			if (flagValue == (int)EventValue.SAVEPOINT_OFF)
			{
				// When the number equals EventValue.SAVEPOINT_OFF, every save point gimmick is
				// shown or hidden together. SetFlag hides them for such a Free flag in the valid
				// list and shows them for one in the invalid list.
				List<FieldGimmick> savePointList = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetGimmickList<FieldGimmickSavePoint>();
				for (int i = 0; i < savePointList.Count; ++i)
				{
					savePointList[i].gameObject.SetActive(active);
				}
			}
		}
		#endregion

		#region 外部用
		/// <summary>
		/// チャプターの取得.
		/// </summary>
		/// <returns></returns>
		public Chapter GetCurrentChapter()
		{
			// Thresholds are tested from the highest down, so the first bound not above
			// scenarioProgress decides. 425000 gives Chapter_4_2, 150000 falls to Chapter_1_3, and
			// anything below 100000 gives Chapter.None.
			int scenarioProgress = SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress;
			if(scenarioProgress >= 440000)
			{
				return Chapter.Chapter_4_4;
			}
			else if(scenarioProgress >= 430000)
			{
				return Chapter.Chapter_4_3;
			}
			else if(scenarioProgress >= 420000)
			{
				return Chapter.Chapter_4_2;
			}
			else if(scenarioProgress >= 410000)
			{
				return Chapter.Chapter_4_1;
			}
			else if(scenarioProgress >= 330000)
			{
				return Chapter.Chapter_3_3;
			}
			else if(scenarioProgress >= 320000)
			{
				return Chapter.Chapter_3_2;
			}
			else if(scenarioProgress >= 310000)
			{
				return Chapter.Chapter_3_1;
			}
			else if(scenarioProgress >= 230000)
			{
				return Chapter.Chapter_2_3;
			}
			else if(scenarioProgress >= 220000)
			{
				return Chapter.Chapter_2_2;
			}
			else if(scenarioProgress >= 210000)
			{
				return Chapter.Chapter_2_1;
			}
			else if(scenarioProgress >= 130000)
			{
				return Chapter.Chapter_1_3;
			}
			else if (scenarioProgress >= 120000)
			{
				return Chapter.Chapter_1_2;
			}
			else if (scenarioProgress >= 110000)
			{
				return Chapter.Chapter_1_1;
			}
			else if (scenarioProgress >= 100000)
			{
				return Chapter.Chapter_1_0;
			}
			else
			{
				return Chapter.None;
			}
		}

		/// <summary>
		/// イベント終了コールバック.
		/// </summary>
		/// <param name="action"></param>
		public void SetEventEndCallback(System.Action action, bool isTopInsert = true)
		{
			// 終了コールバックは一つの優先で！将来的に不要になるはずなのでここだけ対応.
			if(isTopInsert)
			{
				// With isTopInsert, an action already in the list is neither added again nor
				// moved, and a new one goes to the front so the newest runs first. With
				// isTopInsert false it is appended through SafeAdd instead.
				if(!m_eventEndCallbackList.Contains(action))
				{
					m_eventEndCallbackList.Insert(0, action);
				}
			}
			else
			{
				m_eventEndCallbackList.SafeAdd(action);
			}
		}

		/// <summary>
		/// ゲームフロー情報のクローン.
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public MstGameFlowData.Param CloneGameFlowDataParam(MstGameFlowData.Param param)
		{
			// Field-by-field copy of the listed members. Fields not listed keep the defaults of a
			// new Param. Array members such as m_cpInfo are assigned by reference, so their
			// elements stay shared with the source row. A null param throws.
			MstGameFlowData.Param dataClone = new MstGameFlowData.Param();
			dataClone.m_id					= param.m_id;
			dataClone.m_startProgress		= param.m_startProgress;
			dataClone.m_battleId			= param.m_battleId;
			dataClone.m_startCriteria		= param.m_startCriteria;
			dataClone.m_criteriaArgument	= param.m_criteriaArgument;
			dataClone.m_startFlag			= param.m_startFlag;
			dataClone.m_startInvalidFlag	= param.m_startInvalidFlag;
			dataClone.m_startMachinery		= param.m_startMachinery;
			dataClone.m_referenceCounter	= param.m_referenceCounter;
			dataClone.m_startCounter		= param.m_startCounter;
			dataClone.m_battleEncount		= param.m_battleEncount;
			dataClone.m_startAddCameraDistance = param.m_startAddCameraDistance;
			dataClone.m_lostObject			= param.m_lostObject;
			dataClone.m_keyLostPresentId	= param.m_keyLostPresentId;
			dataClone.m_keyfoodItemId		= param.m_keyfoodItemId;
			dataClone.m_endProgress			= param.m_endProgress;
			dataClone.m_validFlag			= param.m_validFlag;
			dataClone.m_invalidFlag			= param.m_invalidFlag;
			dataClone.m_addPresentId		= param.m_addPresentId;
			dataClone.m_subPresentId		= param.m_subPresentId;
			dataClone.m_changeBgmFloor		= param.m_changeBgmFloor;
			dataClone.m_changeBgm			= param.m_changeBgm;
			dataClone.m_terminateProgress	= param.m_terminateProgress;
			dataClone.m_getExp				= param.m_getExp;
			dataClone.m_timeLimitType		= param.m_timeLimitType;
			dataClone.m_setLimit			= param.m_setLimit;
			dataClone.m_addLimit			= param.m_addLimit;
			dataClone.m_goalCriteria		= param.m_goalCriteria;
			dataClone.m_goalTextId			= param.m_goalTextId;
			dataClone.m_isRestart			= param.m_isRestart;
			dataClone.m_earlyClearTime		= param.m_earlyClearTime;
			dataClone.m_earlyAddPresentId	= param.m_earlyAddPresentId;
			dataClone.m_earlyGetExp			= param.m_earlyGetExp;
			dataClone.m_addCounter			= param.m_addCounter;
			dataClone.m_machineryStrengthType = param.m_machineryStrengthType;
			dataClone.m_strengthArgument	= param.m_strengthArgument;
			dataClone.m_cpInfo				= param.m_cpInfo;
			dataClone.m_cmInfo				= param.m_cmInfo;

			return dataClone;
		}
		#endregion

		#region 情報取得
		/// <summary>
		/// ゲームフロー情報を取得.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="trigger"></param>
		/// <returns></returns>
		public MstGameFlowData.Param GetGameFlowData(string id, ExcelDefine.EventTrigger trigger)
		{
			// Rows come from master data for the current scenarioProgress. The first row in list
			// order that passes all four checks is returned: trigger and argument match, required
			// flags set, no blocking flag active, counter reached. Row order therefore decides
			// between several candidates. The result is null when nothing passes or no rows exist.
			int currentProgress = SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress;
			List<MstGameFlowData.Param> flowData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGameFlowData(currentProgress);
			if (flowData.IsNullOrEmpty()) return null;

			for (int i = 0; i < flowData.Count; i++)
			{
				if (!IsStartCriteria(flowData[i], id, trigger)) continue;
				if (!IsStartFlag(flowData[i].m_startFlag)) continue;
				if (IsStartInvalidFlag(flowData[i].m_startInvalidFlag)) continue;
				if (!IsStartCounter(flowData[i].m_referenceCounter, flowData[i].m_startCounter)) continue;

				return flowData[i];
			}
			return null;
		}

		/// <summary>
		/// パーティ状況を取得.
		/// </summary>
		/// <returns></returns>
		private Dictionary<string, ExcelDefine.PartyStateInfo> GetPartyInOutStateDic()
		{
			// Returns null when no flow row is running.
			if(runningGameFlowParam == null && runningSubEventParam == null)
			{
				return null;
			}

			string[] playerCharacterIdArray			= Common.m_playerCharacterIdArray;
			Dictionary<string, ExcelDefine.PartyStateInfo> partyInOutStateDic = new Dictionary<string, ExcelDefine.PartyStateInfo>();

			// The main row is preferred. Entry i of m_cpInfo gives the state of the player
			// character at index i of Common.m_playerCharacterIdArray. If an id repeats in that
			// array, its first entry wins, and m_cpInfo must not be longer than the id array.
			int[] cpInfo	= (runningGameFlowParam == null) ? runningSubEventParam.m_cpInfo : runningGameFlowParam.m_cpInfo;
			for(int i = 0; i < cpInfo.Length; i++)
			{
				if(partyInOutStateDic.ContainsKey(playerCharacterIdArray[i]) == false)
				{
					ExcelDefine.PartyStateInfo state	= (ExcelDefine.PartyStateInfo)cpInfo[i];
					partyInOutStateDic.Add(playerCharacterIdArray[i], state);
				}
			}

			return partyInOutStateDic;
		}

		/// <summary>
		/// パーティ加入の一覧を取得.
		/// </summary>
		/// <returns></returns>
		private List<string> GetPartyInList()
		{
			// A character joins only when its id has a state, the state is neither Lost nor
			// Preservation, and the character is not already in the party. A Normal state on a
			// member outside the party adds it; the same state on a current member is skipped.
			if(runningGameFlowParam == null && runningSubEventParam == null)
			{
				return null;
			}

			List<PlayerParameter> partyList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;

			List<string> partyInList = new List<string>();
			for(int i = 0; i < partyList.Count; i++)
			{
				string id = partyList[i].characterId;
				if(m_partyInOutStateDic.ContainsKey(id) == false)
				{
					continue;
				}
				if(m_partyInOutStateDic[id] == ExcelDefine.PartyStateInfo.Lost)
				{
					continue;
				}
				//保留はパーティインにしない.
				if(m_partyInOutStateDic[id] == ExcelDefine.PartyStateInfo.Preservation)
				{
					continue;
				}
				if(partyList[i].isPartyIn)
				{
					continue;
				}

				partyInList.SafeAdd(id);
			}

			return partyInList;
		}

		/// <summary>
		/// パーティ脱退の一覧を取得.
		/// </summary>
		/// <returns></returns>
		private List<string> GetPartyOutList()
		{
			// Mirror of the join rule: a character is listed only when it is currently in the
			// party and its state is Lost. Characters with no state in the dictionary are left
			// alone.
			if(runningGameFlowParam == null && runningSubEventParam == null)
			{
				return null;
			}

			List<PlayerParameter> partyList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;

			List<string> partyOutList = new List<string>();
			for(int i = 0; i < partyList.Count; i++)
			{
				string id = partyList[i].characterId;
				if(m_partyInOutStateDic.ContainsKey(id) == false)
				{
					continue;
				}
				if(! partyList[i].isPartyIn)
				{
					continue;
				}
				if(m_partyInOutStateDic[id] != ExcelDefine.PartyStateInfo.Lost)
				{
					continue;
				}
				//保留はパーティアウトにしない.
				if(m_partyInOutStateDic[id] == ExcelDefine.PartyStateInfo.Preservation)
				{
					continue;
				}
				partyOutList.SafeAdd(id);
			}

			return partyOutList;
		}

		/// <summary>
		/// 固定メンバー(固定参加または司令官)の一覧を取得.
		/// </summary>
		/// <returns></returns>
		public List<string> GetPartyFixedList()
		{
			// Fixed members are those the row marks Fixed, plus those marked Preservation that
			// were already fixed party members. Preservation keeps an existing fixed status but
			// grants none.
			List<PlayerParameter> partyParamList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;

			List<string> partyFixedList = new List<string>();
			for(int i = 0; i < partyParamList.Count; i++)
			{
				PlayerParameter partyParam = partyParamList[i];
				string id = partyParam.characterId;
				if(! m_partyInOutStateDic.ContainsKey(id))
				{
					continue;
				}
				ExcelDefine.PartyStateInfo partyStateInfo = m_partyInOutStateDic[id];
				if(partyStateInfo == ExcelDefine.PartyStateInfo.Preservation)
				{
					if(! partyParamList[i].isFixedPartyMember)
					{
						continue;
					}
					partyFixedList.SafeAdd(id);
				}
				else if(partyStateInfo == ExcelDefine.PartyStateInfo.Fixed)
				{
					partyFixedList.SafeAdd(id);
				}
			}

			return partyFixedList;
		}

		/// <summary>
		/// ゲームフローからシーンが遷移した際のBGMが変更後のBGMがあるかどうか.
		/// </summary>
		/// <param name="sceneId">シーン名=ファイル名.</param>
		/// <returns>変更後のBGM.</returns>
		public MasterDataManager.ChangeBgmData GetGameFlowChangeSceneBgm(string sceneId)
		{
			// Main flow entries for the scene and for its placement scene are pooled and searched
			// first. An entry applies while scenarioProgress lies in [m_endProgress,
			// m_terminateProgress): with 120000 and 130000, progress 120000 matches and 130000
			// does not. Sub-event entries are searched only when no main entry applies. The result
			// is null when nothing matches.
			string placementSceneName = GameManager.GetPlacementSceneName(sceneId);
			List<MasterDataManager.ChangeBgmData> changeBgmData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGameFlowChangeBgm(sceneId);
			List<MasterDataManager.ChangeBgmData> placementBgmData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGameFlowChangeBgm(placementSceneName);
			List<MasterDataManager.ChangeBgmData> allBgmData = new List<MasterDataManager.ChangeBgmData>();

			if (changeBgmData.IsNullOrEmpty() == false)
			{
				allBgmData.AddRange(changeBgmData);
			}

			if (placementBgmData.IsNullOrEmpty() == false)
			{
				allBgmData.AddRange(placementBgmData);
			}

			if (allBgmData.IsNullOrEmpty() == false)
			{
				// Find returns the first match, and scene entries were added before
				// placement-scene entries, so scene entries win when ranges overlap.
				MasterDataManager.ChangeBgmData data = allBgmData.Find((param) =>
				{
					int currentProgress = SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress;
					if (currentProgress >= param.m_endProgress && currentProgress < param.m_terminateProgress)
					{
						return true;
					}
					return false;
				});

				if (data != null)
				{
					return data;
				}
			}

			// In the sub-event pass the progress compared is that sub event's own saved progress.
			// The entry's flag list must contain a recognised sub-event flag.
			changeBgmData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSubEventFlowChangeBgm(sceneId);
			placementBgmData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSubEventFlowChangeBgm(placementSceneName);

			allBgmData.Clear();
			if (changeBgmData.IsNullOrEmpty() == false)
			{
				allBgmData.AddRange(changeBgmData);
			}

			if (placementBgmData.IsNullOrEmpty() == false)
			{
				allBgmData.AddRange(placementBgmData);
			}

			if (allBgmData.IsNullOrEmpty() == false)
			{
				MasterDataManager.ChangeBgmData data = allBgmData.Find((param) =>
				{
					string flagStr = GetSubEventFlag(param.m_subEventFlag);
					if (flagStr.IsNullOrEmpty()) return false;

					int currentProgress = SingletonMonoBehaviour<SaveDataManager>.instance.GetSubEventProgress(param.m_subEventFlag);
					if (currentProgress >= param.m_endProgress && currentProgress < param.m_terminateProgress)
					{
						return true;
					}
					return false;
				});

				if (data != null)
				{
					return data;
				}
			}

			return null;
		}

		/// <summary>
		/// 開始条件にあっているか判定.
		/// </summary>
		/// <param name="param"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		private bool IsStartCriteria(MstGameFlowData.Param param, string id, ExcelDefine.EventTrigger trigger)
		{
			// Requires the trigger to match exactly and the row's m_criteriaArgument to equal id.
			ExcelDefine.EventTrigger startCriteria = (ExcelDefine.EventTrigger)param.m_startCriteria;

			if (startCriteria == trigger && param.m_criteriaArgument.Equals(id) == true)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// パーティアウトのキャラクターがField上のパーティに残っていることがあるかどうかの判定.
		/// </summary>
		/// <returns></returns>
		public bool IsPartyOutInFieldPartyCountZero()
		{
			// Counts the leaving characters still in the field party and returns true only when
			// removing them would leave nobody. With 3 field characters all leaving the result is
			// true; with 1 staying it is false. An empty or null leave list gives false.
			if(this.partyOutList.IsNullOrEmpty())
			{
				return false;
			}

			int cnt = 0;
			for(int i = 0; i < partyOutList.Count; i++)
			{
				FieldCharacter fieldCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.FindFromCharacterId(partyOutList[i]);
				if(fieldCharacter != null)
				{
					cnt++;
				}
			}

			if((SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount - cnt) > 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// ゲームフローイベント中か判定.
		/// </summary>
		/// <returns></returns>
		public bool IsGameFlowEventRunning()
		{
			// Needs both a live controller and a main flow row. A row left over after the
			// controllers finish gives false.
			if(this.isRunning && runningGameFlowParam != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// イベント実行前の機械状態を保存.
		/// </summary>
		private void SaveBeforeMachineryState()
		{
			// Snapshots only party members that own machinery and are not in partyOutList, then
			// records the global machineryState. Run calls this only while a row is running, so
			// partyOutList is non-null here.
			List<PlayerParameter> playerParameterList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList.FindAll((param) => {
				if (param.isPartyIn && param.isHaveMachinery && this.partyOutList.IndexOf(param.characterId) < 0)
					return true;

				return false;
			});
			for (int i = 0; i < playerParameterList.Count; ++i)
			{
				PlayerParameter playerParam = playerParameterList[i];
				SaveBeforeMachineryState(playerParam.characterId, playerParam.isMachinery, playerParam.isMachinerySave);
			}
			// The global value is overwritten on every call, while per-character entries
			// accumulate until SetBeforeMachineryState empties them.
			m_beforeMachineryState = SingletonMonoBehaviour<SaveDataManager>.instance.machineryState;
		}

		/// <summary>
		/// 指定キャラクターの機械状態を保存.
		/// </summary>
		public void SaveBeforeMachineryState(string id, bool isMachinery, bool isMachinerySave)
		{	
			// Upserts by id: an existing entry is overwritten, otherwise a new one is appended.
			// Each id therefore appears at most once.
			BeforeMachineryState findBeforeMachinery = m_beforeMachineryList.Find((param) =>
			{
				return param.id.Equals(id) == true;
			});

			if (findBeforeMachinery != null)
			{
				findBeforeMachinery.m_isMachinery = isMachinery;
				findBeforeMachinery.m_isMachinerySave = isMachinerySave;
			}
			else
			{
				findBeforeMachinery = new BeforeMachineryState();
				findBeforeMachinery.id = id;
				findBeforeMachinery.m_isMachinery = isMachinery;
				findBeforeMachinery.m_isMachinerySave = isMachinerySave;

				m_beforeMachineryList.SafeAdd(findBeforeMachinery);
			}
		}

		/// <summary>
		/// 変更前の機械状態を戻す.
		/// </summary>
		/// <returns>変更したら値をtrueしなかったらfalseを返す.</returns>
		public bool SetBeforeMachineryState()
		{
			// Returns false without touching the global state when there is no snapshot. Otherwise
			// it restores the saved global state and replays each entry. A field character whose
			// flags differ gets SetMachinery, and that is what makes the result true. Characters
			// off the field have their saved parameters written directly, which does not count as
			// an update. Ids missing from save data are skipped, and the list is emptied at the
			// end.
			if (m_beforeMachineryList.IsNullOrEmpty()) return false;
			bool isUpdateMachinery = false;

			SingletonMonoBehaviour<GameManager>.instance.SetMachineryState(m_beforeMachineryState);

			for (int i = 0; i < m_beforeMachineryList.Count; i++)
			{
				PlayerParameter character = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList.Find((param) =>
				{
					return param.characterId.Equals(m_beforeMachineryList[i].id) == true;
				});

				if (character != null)
				{
					FieldCharacter findCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.FindFromCharacterId(character.characterId);

					if (findCharacter != null)
					{
						if (findCharacter.isMachinery == m_beforeMachineryList[i].m_isMachinery
						 && findCharacter.isMachinerySave == m_beforeMachineryList[i].m_isMachinerySave)
						{
							continue;
						}

						findCharacter.SetMachinery(m_beforeMachineryList[i].m_isMachinery, true, true);
						findCharacter.isMachinerySave = m_beforeMachineryList[i].m_isMachinerySave;

						isUpdateMachinery = true;
					}
					else
					{
						character.isMachinery = m_beforeMachineryList[i].m_isMachinery;
						character.isMachinerySave = m_beforeMachineryList[i].m_isMachinerySave;
					}
				}
			}

			m_beforeMachineryList.Clear();

			return isUpdateMachinery;
		}

		/// <summary>
		/// 機械状態設定.
		/// </summary>
		/// <param name="isMachinery"></param>
		public void SetMachinery(bool isMachinery)
		{
			// true maps to Boarding and false to Deplaning. The field party then refreshes
			// immediately.
			MachineryState machinery = (isMachinery) ? MachineryState.Boarding : MachineryState.Deplaning;
			SingletonMonoBehaviour<GameManager>.instance.SetMachineryState(machinery);

			SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateMachineryState(true);
		}

		/// <summary>
		/// 現在の配置容姿を保存.
		/// </summary>
		public void SavePartyCharacterIndex()
		{
			// Records each saved character's characterIndex together with machinery flags from the
			// before-machinery snapshot. Existing entries are updated in place, and the loop works
			// on a copy of the player list. The global state saved alongside is whatever the last
			// snapshot recorded in m_beforeMachineryState.
			if(m_partyCharacterIndexDic == null)
				return;

			List<PlayerParameter> playerParameterList = new List<PlayerParameter>(SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList);

			for(int i = 0; i < playerParameterList.Count; ++i)
			{
				string id	= playerParameterList[i].characterId;
				int index	= playerParameterList[i].characterIndex;
				bool isSaveMachinery	= false;
				bool isSaveMachinerySave = false;

				if (m_beforeMachineryList.IsNullOrEmpty() == false)
				{
					BeforeMachineryState findBeforeMachinery = m_beforeMachineryList.Find((characterId) =>
					{
						return characterId.id.Equals(id);
					});

					if(findBeforeMachinery != null)
					{
						isSaveMachinery		= findBeforeMachinery.m_isMachinery;
						isSaveMachinerySave = findBeforeMachinery.m_isMachinerySave;
					}
				}

				if (m_partyCharacterIndexDic.ContainsKey(id))
				{
					m_partyCharacterIndexDic[id].m_index	= index;
					m_partyCharacterIndexDic[id].m_isMachinery	= isSaveMachinery;
					m_partyCharacterIndexDic[id].m_isMachinerySave	= isSaveMachinerySave;
				}
				else
				{
					PartyCharacterInfo info	= new PartyCharacterInfo();
					info.m_index			= index;
					info.m_isMachinery		= isSaveMachinery;
					info.m_isMachinerySave	= isSaveMachinerySave;

					m_partyCharacterIndexDic.Add(id, info);
				}
			}

			m_partyCharacterMachineryState = m_beforeMachineryState;
		}

		/// <summary>
		/// 保存した容姿のセット.
		/// </summary>
		public void SetSavePartyCharacterIndex()
		{
			// Nothing happens, including no machinery change, when no entries are stored. Saved
			// ids missing from save data are skipped but still cleared from the dictionary.
			// Afterwards the saved global machinery state goes to GameManager and the stored copy
			// reverts to Default.
			if(m_partyCharacterIndexDic == null || m_partyCharacterIndexDic.Count <= 0)
				return;

			List<string> keys = new List<string>(m_partyCharacterIndexDic.Keys);

			for (int i = 0; i < keys.Count; ++i)
			{
				PlayerParameter playerParameter = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList.Find((p)=>
				{
					return p.characterId.Equals(keys[i]) == true;
				});

				if (playerParameter != null)
				{
					playerParameter.characterIndex	= m_partyCharacterIndexDic[keys[i]].m_index;
					playerParameter.isMachinery		= m_partyCharacterIndexDic[keys[i]].m_isMachinery;
					playerParameter.isMachinerySave	= m_partyCharacterIndexDic[keys[i]].m_isMachinerySave;
				}
			}

			m_partyCharacterIndexDic.Clear();

			SingletonMonoBehaviour<GameManager>.instance.SetMachineryState(m_partyCharacterMachineryState);

			m_partyCharacterMachineryState = MachineryState.Default;
		}


		/// <summary>
		/// イベントフローによるパーティイン・アウト処理.
		/// </summary>
		public void GameFlowPartyInOut()
		{
			// Three phases run in order: leaves, joins, then the fixed-member flags and the index
			// refresh. Leaves come first, so a departing controlled character can hand control to
			// a staying member before it is deleted.
			if(disablePartyInOut)
			{
				return;
			}

			//--------------------
			// パーティ脱退処理.
			//--------------------
			List<PlayerParameter> partyList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
			for(int i = 0; i < partyOutList.Count; i++)
			{
				PlayerParameter param = partyList.Find((playerParam)=>{
					return playerParam.characterId.Equals(partyOutList[i]) == true;
				});

				if (param == null)
				{
					continue;
				}
				// The save-data party flag is cleared even when the character is not present on
				// the field.
				param.isPartyIn = false;

				// フィールドパーティにいる対象をパーティから抜ける.
				FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.FindFromCharacterId(partyOutList[i]);
				// Looks in the field party first and falls back to an NPC with the same placement
				// id. Whichever is found is passed to the party manager's Delete.
				character = (character != null) ? character : SingletonMonoBehaviour<FieldNpcManager>.instance.FindFromPlacementId(partyOutList[i]);
				if (character != null)
				{
					// 操作キャラクターの入れ替え処理.
					FieldCharacter nextCharacter = null;

					// When the controlled character leaves, control goes to the first field party
					// member that is neither controlled nor leaving. If there is none, nobody
					// takes control. The camera follows the new character unless
					// disableEventEndResetCamera is set.
					if(character.isControlCharacter)
					{
						nextCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList.Find((chara)=>{
							if(chara.isControlCharacter == false
							&& partyOutList.IndexOf(chara.GetUniqueId()) < 0)
							{
								return true;
							}
							return false;
						});

						// キャラクターがパーティに空いている状態.
						if (nextCharacter != null)
						{
							nextCharacter.isControlCharacter = true;
							nextCharacter.navMeshCtrl.areaMask = FieldCharacter.GetNavMeshAreaMask(true, true);
							SingletonMonoBehaviour<FieldPartyManager>.instance.SetChaseTarget(nextCharacter);

							if(!this.disableEventEndResetCamera)
							{
								SingletonMonoBehaviour<MainCameraManager>.instance.SetTarget(nextCharacter.transform);
							}
						}
					}

					// 対象のキャラが脱退したキャラを追従しているときのために削除する前に入れる.
					SingletonMonoBehaviour<FieldPartyManager>.instance.Delete(character);
				}
			}

			//--------------------
			// パーティ加入処理.
			//--------------------
			List<MstInitializeCharacterData.Param> paramList = null;
			// The first join pass only sets levels: each joiner not yet in the party gets the
			// party average level plus its master m_levelReturn, unless its state is NoCorrection.
			// An average of 20 and m_levelReturn of -2 gives 18. isPartyIn changes only in the
			// second pass, so membership is the same for every joiner here.
			for (int i = 0; i < this.partyInList.Count; i++)
			{
				PlayerParameter param = partyList.Find((playerParam) =>
				{
					return playerParam.characterId.Equals(partyInList[i]) == true;
				});

				if (param.isPartyIn) continue;

				// Initial character master data is loaded once, for the first joiner that needs
				// it.
				if (paramList.IsNullOrEmpty())
				{
					paramList = SingletonMonoBehaviour<MasterDataManager>.instance.GetInitializeCharacterData();
				}

				MstInitializeCharacterData.Param characterParam = paramList.Find((chara) =>
				{
					return chara.m_characterId.Equals(param.characterId) == true;
				});

				if (characterParam != null
					&& m_partyInOutStateDic[param.characterId] != ExcelDefine.PartyStateInfo.NoCorrection)
				{
					int average = Common.GetPartyMemberAverageLevel();
					average += characterParam.m_levelReturn;

					param.SetLevel(average);
				}
			}

			for (int i = 0; i < this.partyInList.Count; i++)
			{
				PlayerParameter param = partyList.Find((playerParam) =>
				{
					return playerParam.characterId.Equals(partyInList[i]) == true;
				});

				if (param.isPartyIn) continue;

				// Marks the member joined and registers its equipment. It then removes the base
				// spritnite from every slot from the release count up to SPRITNITE_EQUIPMENT_MAX:
				// a release count of 2 with a maximum of 4 clears slots 2 and 3.
				param.isPartyIn = true;
				param.RegistEquipmentItem();

				int releaseNum = param.GetSpriniteReleaseNumber();
				for (int p = releaseNum; p < ItemCommon.SPRITNITE_EQUIPMENT_MAX;++p)
				{
					param.RemoveSpritniteItem(p, SpritniteIndex.Base);
				}

				FieldCharacter fieldChara = SingletonMonoBehaviour<FieldNpcManager>.instance.FindFromCharacterId(partyInList[i]);

				// A matching active NPC becomes a party member when fewer than four characters are
				// on the field. Otherwise its obstacle is turned off, it fades via SetFade, and it
				// is deleted in the fade's completion callback.
				if (fieldChara != null && fieldChara.gameObject.activeSelf)
				{
					if(SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount < 4)
					{
						SingletonMonoBehaviour<FieldNpcManager>.instance.Remove(fieldChara);
						FieldCharacter.InitializePlayerParam initParam = new FieldCharacter.InitializePlayerParam();
						initParam.navMeshAreaMask		= FieldCharacter.GetNavMeshAreaMask(false, true);
						// Priority falls with the loop index: the first joiner in partyInList gets
						// 20, the second 19.
						initParam.navMeshPriority		= 20 - i;
						initParam.navMeshAvoidanceType	= ObstacleAvoidanceType.MedQualityObstacleAvoidance;

						fieldChara.InitializePlayer(partyInList[i], ref initParam);

						SingletonMonoBehaviour<ResourcesManager>.instance.SetCharacterMeshCategory(param.masterData.m_graphicId, ResourcesLoadCategory.Main);
						SingletonMonoBehaviour<ResourcesManager>.instance.SetCharacterRootCategory(param.masterData.m_graphicId, ResourcesLoadCategory.Main);

						// The new member's index is the field party count before Add, which puts
						// it at the end, and it follows the controlled character.
						fieldChara.characterIndex = SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount;
						fieldChara.chaseTargetCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;

						SingletonMonoBehaviour<FieldPartyManager>.instance.Add(fieldChara);

						SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateMachineryState(false);
					}
					else
					{
						//ちょっとしたギミックに使われることもあるので、一定時間後に削除するように変更.
						fieldChara.navMeshCtrl.SetObstacleEnable(false);
						fieldChara.colorController.SetFade(1.0f, 0, 0.5f, ()=>{ SingletonMonoBehaviour<FieldNpcManager>.instance.Delete(fieldChara); });
					}
				}
			}

			//固定済み状態を更新しておく.
			for(int i = 0; i < partyList.Count; ++i)
			{
				// Rewrites isFixedPartyMember for every saved character: true exactly when its id
				// is in partyFixedList. A character fixed earlier but absent from this row's list
				// loses the flag.
				string id = partyFixedList.Find((charaId) => { return charaId.Equals(partyList[i].characterId); });
				if(id.IsNullOrEmpty())
				{
					partyList[i].isFixedPartyMember = false;
				}
				else
				{
					partyList[i].isFixedPartyMember = true;
				}
			}

			//配置入れ替えしなくても、順番はUpdateさせてしまう[FieldPartyManager内にあるfixedCharacterIndexは加入脱退で変容するため]
			UpdatePlayerCharacterIndex();

			// paramList stays null when no joiner needed a level adjustment.
			if (!paramList.IsNullOrEmpty())
			{
				paramList.Clear();
				paramList = null;
			}
		}

		/// <summary>
		/// プレイヤーキャラの並びを更新.
		/// </summary>
		private void UpdatePlayerCharacterIndex()
		{
			//表示配置update.
			//削除を含んだupdateを.
			SingletonMonoBehaviour<FieldPartyManager>.instance.UpdateCharacterIndex();

			// Party members that are not on the field get indices from 4 upward.
			List<PlayerParameter> playerParameterList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;

			//field上にはいないがパーティインしているキャラを拾中指数インデックス順でソート.
			List<PlayerParameter> notFieldPartyCharacters = playerParameterList.FindAll((param) => {
				if (param.isPartyIn && SingletonMonoBehaviour<FieldPartyManager>.instance.FindFromCharacterId(param.characterId) == null)
					return true;
				return false;
			});

			// Sorted ascending by old characterIndex and then renumbered consecutively from 4,
			// keeping their relative order: old indices 9, 5 and 7 become 6, 4 and 5.
			notFieldPartyCharacters.Sort((a, b) =>
			{
				//少ない順.
				return a.characterIndex - b.characterIndex;
			});

			//パーティインしているがフィールド上にいないキャラの配置の更新.
			int characterIndex = 4;
			for(int i = 0; i < notFieldPartyCharacters.Count; ++i)
			{
				var p = notFieldPartyCharacters[i];
				p.characterIndex = characterIndex;
				characterIndex++;
			}
		}

		/// <summary>
		/// 実行中のイベントで機械状態を書き換えられている場合に設定し直す処理.
		/// </summary>
		private void SetMachineryState()
		{
			// The main row is preferred. Unlike m_cpInfo, m_cmInfo is read by position in the
			// save-data player list, so it needs at least one entry per saved character. Normal
			// and Fixed grant machinery, None and Lost remove it, Preservation leaves it, and
			// Boarding grants it and also boards the character. Other states are ignored.
			if (this.runningGameFlowParam == null
			 && this.runningSubEventParam == null)
			{
				return;
			}

			MstGameFlowData.Param eventParam = (this.runningGameFlowParam == null) ? this.runningSubEventParam : this.runningGameFlowParam;

			List<PlayerParameter> partyParamList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;

			for(int i = 0; i < partyParamList.Count; i++)
			{
				ExcelDefine.PartyStateInfo cmInfo = (ExcelDefine.PartyStateInfo)eventParam.m_cmInfo[i];
				switch(cmInfo)
				{
				case ExcelDefine.PartyStateInfo.Normal:
				case ExcelDefine.PartyStateInfo.Fixed:
					partyParamList[i].isHaveMachinery	= true;
					break;

				case ExcelDefine.PartyStateInfo.Preservation:
					break;

				case ExcelDefine.PartyStateInfo.None:
				case ExcelDefine.PartyStateInfo.Lost:
					partyParamList[i].isHaveMachinery	= false;
					break;

				case ExcelDefine.PartyStateInfo.Boarding:	// 司令官搭乗はパーティキャラの搭乗が更新されてしまうので、ここにも置いておく.
					partyParamList[i].isHaveMachinery	= true;
					// A boarding character on the field is boarded through
					// FieldCharacter.SetMachinery; off the field only its saved flags are set.
					FieldCharacter fieldCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.FindFromCharacterId(partyParamList[i].characterId);
					if(fieldCharacter != null)
					{
						fieldCharacter.SetMachinery(true, false, true);
					}
					else
					{
						partyParamList[i].isMachinery	= true;
						partyParamList[i].isMachinerySave	= true;
					}
					break;
				}
			}
		}

		/// <summary>
		/// ゲームフローのイベントが終了した際の処理.
		/// </summary>
		public void GameFlowEnd()
		{
			// The order is fixed. First the previous limit is settled, then this row's limit is
			// installed and its extra allowance added. Party changes come next, then items, flags,
			// experience (so new joiners receive it), machinery strength and counters. Scenario
			// progress advances last.
			if (this.runningGameFlowParam == null)
			{
				return;
			}

			ExcelDefine.EventLimitType limitType = (ExcelDefine.EventLimitType)runningGameFlowParam.m_timeLimitType;

			// 経過時間・回数制限のイベント用にパラメータを設定.
			LimitEventEnd();
			// LimitEventEnd runs first, so a limit cleared during this event is settled and
			// dropped before a new limit from the same row replaces it.
			SetLimitParameter(limitType, runningGameFlowParam);
			// The addition applies to the limit just installed. A row that sets 60 and adds 30
			// starts the countdown at 90, while timeLimitParam.m_timeLimit stays 60.
			AddLimit(limitType, runningGameFlowParam.m_addLimit);

			GameFlowPartyInOut();
			disablePartyInOutNotify = false;

			disableGetItemNotify	= false;

			SetItem(runningGameFlowParam.m_addPresentId, runningGameFlowParam.m_subPresentId);
			SetFlag(runningGameFlowParam.m_validFlag, runningGameFlowParam.m_invalidFlag);
			GetExp(runningGameFlowParam.m_getExp);
			MachineryStrength(runningGameFlowParam.m_machineryStrengthType, runningGameFlowParam.m_strengthArgument);
			AddCounter(runningGameFlowParam.m_referenceCounter, runningGameFlowParam.m_addCounter);
			// Resets the party chat history after every main flow end.
			m_partyChatDataList.Clear();

			// An m_endProgress of -1 leaves scenario progress alone. Otherwise achievements are
			// opened from the old progress to the new one before the new value is stored.
			if (runningGameFlowParam.m_endProgress != -1)
			{
				SingletonMonoBehaviour<AchievementManager>.instance.OpenScenarioProgress(SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress, runningGameFlowParam.m_endProgress);
				SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress = runningGameFlowParam.m_endProgress;
			}

			// チャプター取得.
			Chapter nowChapter = GetCurrentChapter();
			// Text and chat data are switched only when the chapter for the new progress differs
			// from chapterState, which this method does not update.
			if(nowChapter != chapterState)
			{
				SingletonMonoBehaviour<MasterDataManager>.instance.SwitchScenarioTextData(nowChapter);
				SingletonMonoBehaviour<MasterDataManager>.instance.SwitchPartyChatData(nowChapter);
			}
		}
		#endregion

		#region サブフロー処理
		/// <summary>
		/// サブイベントフローデータを取得.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="trigger"></param>
		/// <returns></returns>
		public MstGameFlowData.Param GetSubEventFlowData(string id, ExcelDefine.EventTrigger trigger)
		{
			// Rows are pre-selected by trigger, then the first row in list order that passes these
			// checks is returned. Its first recognised sub-event flag must be uncleared with saved
			// progress exactly equal to m_startProgress. Its start flags must be set, no invalid
			// flag active, its argument equal to id, and its counter reached.
			List<MstGameFlowData.Param> flowData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSubEventFlowData(trigger);
			if (flowData.IsNullOrEmpty()) return null;

			MstGameFlowData.Param findData = flowData.Find((param) =>
			{
				string flagStr = GetSubEventFlag(param.m_validFlag);
				if (flagStr.IsNullOrEmpty()) return false;

				if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear(flagStr) == false
					&& SingletonMonoBehaviour<SaveDataManager>.instance.GetSubEventProgress(flagStr) == param.m_startProgress
					&& IsStartFlag(param.m_startFlag)
					&& IsStartInvalidFlag(param.m_startInvalidFlag) == false
					&& param.m_criteriaArgument.Equals(id) == true
					&& IsStartCounter(param.m_referenceCounter, param.m_startCounter)
					)
				{
					return true;
				}
				return false;
			});
			return findData;
		}

		/// <summary>
		/// 食事依頼イベントデータを取得
		/// </summary>
		/// <returns></returns>
		private MstGameFlowData.Param GetRequestFoodEvent()
		{
			// A lighter test than GetSubEventFlowData. Only the contact's id and the sub event's
			// progress equalling m_startProgress matter; start flags, invalid flags, counters and
			// the cleared state are not checked.
			if(this.isShopSelectedTalk == false
			|| this.contactObject == null)
			{
				return null;
			}

			List<MstGameFlowData.Param> flowData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSubEventFlowData(ExcelDefine.EventTrigger.ShopTalk);
			if(flowData.IsNullOrEmpty())
			{
				return null;
			}

			MstGameFlowData.Param findData = flowData.Find((param)=>{

				string flagStr = GetSubEventFlag(param.m_validFlag);
				if(flagStr.IsNullOrEmpty())
				{
					return false;
				}

				
				if(param.m_criteriaArgument.Equals(this.contactObject.GetUniqueId())
				&& SingletonMonoBehaviour<SaveDataManager>.instance.GetSubEventProgress(flagStr) == param.m_startProgress)
				{
					return true;
				}

				return false;
			});

			return findData;
		}

		/// <summary>
		/// サブイベントのフラグ.
		/// </summary>
		/// <param name="flag"></param>
		/// <returns></returns>
		private string GetSubEventFlag(string flagStr)
		{
			// Splits the list with Common.DelimiterToArray and returns the first entry the save
			// data recognises as a sub-event flag. A list holding a main flag and then a sub-event
			// flag yields the sub-event flag. The result is null for empty input or when no entry
			// qualifies.
			if(flagStr.IsNullOrEmpty())
			{
				return null;
			}

			// フラグ群を正規表現で取得.
			string[] flags = Common.DelimiterToArray(flagStr);
			string validFlagStr = null;

			if(flags.IsNullOrEmpty() == false)
			{
				for(int i = 0; i < flags.Length; i++)
				{
					if(SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventFlag(flags[i]))
					{
						validFlagStr = flags[i];
						break;
					}
				}
			}

			return validFlagStr;
		}

		/// <summary>
		/// サブイベントフローの起動チェック.
		/// </summary>
		/// <returns></returns>
		public bool IsSubEventFlowEventRunning()
		{
			if(this.isRunning && runningSubEventParam != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// サブイベントフローが種類クリアするかどうかの判定.
		/// </summary>
		/// <returns></returns>
		public bool IsFinishedSubEventClear()
		{
			// True only while a sub event is running and its row has m_endProgress -1, the value
			// SubEventEnd treats as completing the sub event.
			if(!IsSubEventFlowEventRunning())
			{
				return false;
			}

			return (runningSubEventParam.m_endProgress == -1);
		}

		/// <summary>
		/// サブイベントがクリアしているかどうか.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="trigger"></param>
		/// <returns></returns>
		public bool IsSubEventClear(string id, ExcelDefine.EventTrigger trigger)
		{
			// Repeats the first-recognised-flag search inline. It returns true if any row for the
			// trigger has argument id and a flag the save data marks cleared. The trigger selects
			// which rows are searched.
			List<MstGameFlowData.Param> flowData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSubEventFlowData(trigger);
			if (flowData.IsNullOrEmpty()) return false;

			MstGameFlowData.Param findData = flowData.Find((param) =>
			{
				if (param.m_validFlag.IsNullOrEmpty()) return false;

				// フラグ群を正規表現で取得.
				string[] flags = Common.DelimiterToArray(param.m_validFlag);
				string validFlagStr = null;

				if(flags.IsNullOrEmpty() == false)
				{
					for(int i = 0; i < flags.Length; i++)
					{
						if(SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventFlag(flags[i]))
						{
							validFlagStr = flags[i];
							break;
						}
					}
				}

				// バリッドフラグが設定されていたのでサブイベントの世界.
				if (param.m_criteriaArgument.Equals(id) == true
					&& SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear(validFlagStr) == true)
				{
					return true;
				}
				return false;
			});

			if (findData == null)
				return false;

			return true;
		}

		/// <summary>
		/// サブフローデータにイベントの終了進行度に合致する次の食事依頼を実行.
		/// </summary>
		/// <returns></returns>
		public bool IsNextRequestFood(MstGameFlowData.Param param)
		{
			// Same lookup as NextRequestFood, but leaves runningSubEventParam unchanged.
			MstGameFlowData.Param findData = GetNextRequestFood(param);
			return (findData != null) ? true : false;
		}

		/// <summary>
		/// サブフローデータにイベントの終了進行度に合致する次の食事依頼を実行.
		/// </summary>
		/// <returns></returns>
		private MstGameFlowData.Param GetNextRequestFood(MstGameFlowData.Param param)
		{
			// Finds the EventEnd-triggered sub-event row that continues param. There is no
			// follow-up when there is no shop NPC or param ends with -1.
			if(this.shopNpcObject == null)
			{
				return null;
			}

			if(param.m_endProgress == -1)
			{
				return null;
			}

			List<MstGameFlowData.Param> flowData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSubEventFlowData(ExcelDefine.EventTrigger.EventEnd);
			if(flowData.IsNullOrEmpty())
			{
				return null;
			}

			string currentSubEventFlag = GetSubEventFlag(param.m_validFlag);
			string[] omitFlag = Common.DelimiterToArray(param.m_validFlag);
			string[] omitInvalidFlag = Common.DelimiterToArray(param.m_invalidFlag);
			MstGameFlowData.Param findData = flowData.Find((p)=>{

				// 次の会話データがあるかチェック.
				string nextSubEventFlag = GetSubEventFlag(p.m_validFlag);
				// The candidate must resolve to the same active sub-event flag as param.
				if(currentSubEventFlag.Equals(nextSubEventFlag) == false)
				{
					return false;
				}
				
			
				// The candidate must start where param ends and name param's id: param ending at 3
				// matches a row with m_startProgress 3. The start and invalid flag checks skip any
				// flag that also appears in param's valid or invalid list respectively.
				if( param.m_endProgress == p.m_startProgress
				 && param.m_id.Equals(p.m_criteriaArgument)
				 && this.IsStartFlag(p.m_startFlag, omitFlag)
				 && IsStartInvalidFlag(p.m_startInvalidFlag, omitInvalidFlag) == false
				 && IsStartCounter(p.m_referenceCounter, p.m_startCounter)
				 )
				{
					return true;
				}

				return false;
			});

			return findData;
		}

		/// <summary>
		/// 次の会話に切り替える.
		/// </summary>
		/// <param name="param"></param>
		public BaseState NextRequestFood(MstGameFlowData.Param param)
		{
			// Replaces runningSubEventParam with the follow-up row, so a failed lookup also clears
			// the running sub event. On success eventId takes the new row's id and a
			// MainSceneStateEvent created with isCloseMinimap false is returned; otherwise the
			// result is null.
			BaseState state = null;

			runningSubEventParam = this.GetNextRequestFood(param);
			if(runningSubEventParam != null)
			{
				this.eventId = runningSubEventParam.m_id;
				state = new MainSceneStateEvent(isCloseMinimap:false);
			}

			return state;
		}


		/// <summary>
		/// サブイベントの終了状況等.
		/// </summary>
		public void SubEventEnd()
		{
			// Mirrors GameFlowEnd's limit, party, item, flag, experience, strength and counter
			// steps. It leaves disablePartyInOutNotify alone and advances the sub event's own
			// progress instead of scenarioProgress.
			if(runningSubEventParam == null)
			{
				return;
			}

			ExcelDefine.EventLimitType limitType = (ExcelDefine.EventLimitType)runningSubEventParam.m_timeLimitType;

			// 経過時間・回数制限のイベント用にパラメータを設定.
			LimitEventEnd();
			SetLimitParameter(limitType, runningSubEventParam);
			AddLimit(limitType, runningSubEventParam.m_addLimit);

			GameFlowPartyInOut();
			disableGetItemNotify	= false;

			SetItem(runningSubEventParam.m_addPresentId, runningSubEventParam.m_subPresentId);
			SetFlag(runningSubEventParam.m_validFlag, runningSubEventParam.m_invalidFlag);
			GetExp(runningSubEventParam.m_getExp);
			MachineryStrength(runningSubEventParam.m_machineryStrengthType, runningSubEventParam.m_strengthArgument);
			AddCounter(runningSubEventParam.m_referenceCounter, runningSubEventParam.m_addCounter);
			m_partyChatDataList.Clear();

			// 掛け捨てのフラグを作る.
			string[] flags = Common.DelimiterToArray(runningSubEventParam.m_validFlag);
			// Progress is stored under the first recognised sub-event flag in the valid list. An
			// m_endProgress of 2 stores 2 and the sub event stays open. An m_endProgress of -1 is
			// stored, then the sub event stops running, is marked clear, and achievements open for
			// every flag in the list. This runs after SetFlag has just marked valid sub-event
			// flags running, so the -1 case overrides that.
			string invalidFlagStr	= null;
			if(flags != null)
			{
				for(int i = 0; i < flags.Length; i++)
				{
					if(SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventFlag(flags[i]))
					{
						invalidFlagStr = flags[i];
						break;
					}
				}
			}

			
			if(!invalidFlagStr.IsNullOrEmpty())
			{
				int endProgress = runningSubEventParam.m_endProgress;
				SingletonMonoBehaviour<SaveDataManager>.instance.SetSubEventProgress(invalidFlagStr, endProgress);

				if(endProgress == -1)
				{
					// フラグを折って再度触れないようにしておく.
					SingletonMonoBehaviour<SaveDataManager>.instance.SetSubEventRunning(invalidFlagStr, false);
					SingletonMonoBehaviour<SaveDataManager>.instance.SetSubEventClear(invalidFlagStr, true);

					// 達成度のオープン.
					if(flags != null)
					{
						for(int i = 0; i < flags.Length; i++)
						{
							SingletonMonoBehaviour<AchievementManager>.instance.OpenSubEvent(flags[i]);
						}
					}
				}
			}
		}

		/// <summary>
		/// 起動フラグチェック.
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		private bool IsStartFlag(string startFlag, string[] omitFlag = null)
		{
			// Every listed flag must hold. Main, gen, food and free flags need a saved value of at
			// least 1, and sub-event flags must be running. The first matching kind decides the
			// test. Flags of other kinds, empty entries and omitted flags are skipped, and an
			// empty list passes. One main flag at 0 fails the whole check.
			if(startFlag.IsNullOrEmpty()) return true;

			string[] flags = Common.DelimiterToArray(startFlag);

			for (int i = 0; i < flags.Length; i++)
			{
				if(flags[i].IsNullOrEmpty()) continue;

				if(!omitFlag.IsNullOrEmpty() && System.Array.IndexOf(omitFlag, flags[i]) >= 0)
				{
					continue;
				}

				int saveValue = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(flags[i]);

				if (SingletonMonoBehaviour<SaveDataManager>.instance.IsMainEventFlag(flags[i]))
				{
					if(saveValue < 1)
						return false;
				}
				else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsGenFlag(flags[i]))
				{
					if (saveValue < 1)
						return false;
				}
				else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsFoodFlag(flags[i]))
				{
					if (saveValue < 1)
						return false;
				}
				else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsFree(flags[i]))
				{
					if (saveValue < 1)
						return false;
				}
				else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventFlag(flags[i]))
				{
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventRunning(flags[i]) == false)
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 無効フラグチェック.
		/// </summary>
		/// <param name="startInvalidFlag"></param>
		/// <returns></returns>
		private bool IsStartInvalidFlag(string startInvalidFlag, string[] omitFlag = null)
		{
			// True as soon as one flag blocks: a main or patch flag with a saved value of at least
			// 1, or any other flag the save data reports as a running sub event. Empty lists,
			// empty entries and omitted flags never block.
			if(startInvalidFlag.IsNullOrEmpty()) return false;

			string[] flags = Common.DelimiterToArray(startInvalidFlag);

			for (int i = 0; i < flags.Length; i++)
			{
				if(flags[i].IsNullOrEmpty()) continue;

				if(!omitFlag.IsNullOrEmpty() && System.Array.IndexOf(omitFlag, flags[i]) >= 0)
				{
					continue;
				}

				int saveValue = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(flags[i]);

				if (SingletonMonoBehaviour<SaveDataManager>.instance.IsMainEventFlag(flags[i]))
				{
					if(saveValue >= 1)
						return true;
				}
				else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsPatch(flags[i]))
				{
					if (saveValue >= 1)
						return true;
				}
				else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventRunning(flags[i]))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// カウンター開始判定.
		/// </summary>
		/// <param name="referenceCounter"></param>
		/// <param name="startCounter"></param>
		/// <returns></returns>
		private bool IsStartCounter(string referenceCounter, int startCounter)
		{
			// No counter name passes, and a name the save data does not know fails. Otherwise the
			// saved count must reach startCounter: a count of 3 passes a threshold of 3 and fails
			// one of 4.
			if(referenceCounter.IsNullOrEmpty()) return true;

			if(SingletonMonoBehaviour<SaveDataManager>.instance.IsCount(referenceCounter) == false)
			{
				return false;
			}

			int count = SingletonMonoBehaviour<SaveDataManager>.instance.GetCount(referenceCounter);
			if(count >= startCounter)
			{
				return true;
			}

			return false;
		}
		#endregion

		#region イベント待機処理
		/// <summary>
		/// 制限時間判定処理.
		/// </summary>
		public bool IsTimeLimit()
		{
			// With no limit, or once it is cleared, it returns false and consumes nothing.
			// Otherwise each call subtracts one GameManager.deltaTime, so two calls in one frame
			// count that frame twice. The value is clamped at 0: 0.5 remaining with a delta of 0.7
			// becomes 0 and reports expiry. The countdown UI is updated on every counting call.
			if (timeLimitParam == null || timeLimitParam.m_isClear)
			{
				return false;
			}

			m_timeLimit -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			m_timeLimit = (m_timeLimit > 0.0f) ? m_timeLimit : 0;
			SingletonMonoBehaviour<UiManager>.instance.UiCountDownSetTime(m_timeLimit);
			return (m_timeLimit <= 0.0f) ? true : false;
		}

		/// <summary>
		/// 制限カウント判定処理.
		/// </summary>
		public bool IsCountLimit()
		{
			// Only reports expiry. Counts are spent by SubCountLimit alone.
			if (countLimitParam == null || countLimitParam.m_isClear)
			{
				return false;
			}

			return (m_countLimit <= 0) ? true : false;
		}

		/// <summary>
		/// 時間制限のクリア早期終了条件を満たしているか.
		/// </summary>
		/// <returns></returns>
		public bool IsEarlyTimeLimitClear()
		{
			// Applies only after the clear file ran. Time used is the starting limit minus the
			// remaining time: a limit of 120 with 80 remaining is 40 used, which counts as early
			// when m_earlyClearValue is 40 or more. Time added by AddTimeLimit raises the
			// remaining time but not the start, so it lowers the computed usage.
			if (timeLimitParam == null || !timeLimitParam.m_isClear)
			{
				return false;
			}

			if ((timeLimitParam.m_timeLimit - m_timeLimit) <= timeLimitParam.m_earlyClearValue)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 回数制限のクリア早期終了条件を満たしているか.
		/// </summary>
		/// <returns></returns>
		public bool IsEarlyCountLimitClear()
		{
			// The same rule with counts: a start of 10 with 6 remaining is 4 used, which counts as
			// early when m_earlyClearValue is at least 4.
			if (countLimitParam == null || !countLimitParam.m_isClear)
			{
				return false;
			}

			if ((countLimitParam.m_countLimit - m_countLimit) <= countLimitParam.m_earlyClearValue)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 回数制限の消化処理.
		/// </summary>
		public void SubCountLimit(int subCount = 1)
		{
			// Ignored when there is no limit or it is cleared. The result is clamped at zero (2
			// remaining minus 3 gives 0), but the UI is told the full subCount.
			if (countLimitParam == null || countLimitParam.m_isClear)
			{
				return;
			}

			m_countLimit = ((m_countLimit - subCount) >= 0) ? m_countLimit - subCount : 0;
			SingletonMonoBehaviour<UiManager>.instance.UiCountDownSubCount(subCount);
		}
		#endregion

		#region パーティ加入判定
		/// <summary>
		/// 指定したキャラがイベントで保留状態でないかの判定.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public bool IsPartyExist(string id)
		{
			// Builds the state dictionary on demand. The result is true for any state except None
			// and Lost, so Preservation counts as present. It is false when the id has no entry or
			// no flow row is running.
			bool isExist = false;
			
			if(m_partyInOutStateDic == null)
			{
				m_partyInOutStateDic = GetPartyInOutStateDic();
			}

			if(m_partyInOutStateDic != null && m_partyInOutStateDic.ContainsKey(id))
			{
				switch(m_partyInOutStateDic[id])
				{
				case ExcelDefine.PartyStateInfo.None:
				case ExcelDefine.PartyStateInfo.Lost:
					break;

				default:
					isExist = true;
					break;
				}
			}

			return isExist;
		}

		/// <summary>
		/// イベント終了時に固定参加メンバーになるかどうかの判定.
		/// </summary>
		/// <returns></returns>
		public bool IsEventEndFixedParty()
		{
			// True when some saved character marked Fixed by the row is not yet a fixed party
			// member, meaning the event end would newly fix someone. A dictionary built here stays
			// cached until Clear.
			bool isFixedParty = false;
			
			m_partyInOutStateDic = (m_partyInOutStateDic != null) ? m_partyInOutStateDic : GetPartyInOutStateDic();
			if(m_partyInOutStateDic == null)
			{
				return false;
			}

			List<PlayerParameter> partyParamList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
			for(int i = 0; i < partyParamList.Count; i++)
			{
				PlayerParameter partyParam = partyParamList[i];
				if(m_partyInOutStateDic.ContainsKey(partyParam.characterId))
				{
					ExcelDefine.PartyStateInfo partyStateInfo = m_partyInOutStateDic[partyParam.characterId];
					if( !partyParam.isFixedPartyMember && partyStateInfo == ExcelDefine.PartyStateInfo.Fixed)
					{
						isFixedParty = true;
						break;
					}
				}
			}

			return isFixedParty;
		}
		#endregion

		#region EventEnter
		/// <summary>
		/// イベントが走るか判定する.
		/// </summary>
		/// <returns></returns>
		public bool IsEventRun(MstGameFlowData.Param param, bool isMainEvent = true)
		{
			// Evaluates the given row directly, without looking it up by progress. Main rows use
			// the criteria, flag and counter checks. Sub-event rows also need their first
			// recognised sub-event flag to be uncleared and at m_startProgress.
			if (isMainEvent)
			{
				if (IsStartCriteria(param, param.m_criteriaArgument, (ExcelDefine.EventTrigger)param.m_startCriteria)
					&& IsStartFlag(param.m_startFlag)
					&& !IsStartInvalidFlag(param.m_startInvalidFlag)
					&& IsStartCounter(param.m_referenceCounter, param.m_startCounter))
				{
					return true;
				}
			}
			else
			{
				string flagStr = GetSubEventFlag(param.m_validFlag);
				if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear(flagStr) == false
					&& SingletonMonoBehaviour<SaveDataManager>.instance.GetSubEventProgress(flagStr) == param.m_startProgress
					&& IsStartFlag(param.m_startFlag)
					&& IsStartInvalidFlag(param.m_startInvalidFlag) == false
					&& IsStartCriteria(param, param.m_criteriaArgument, (ExcelDefine.EventTrigger)param.m_startCriteria)
					&& IsStartCounter(param.m_referenceCounter, param.m_startCounter)
					)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// イベントが走るか判定する.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="trigger"></param>
		/// <returns></returns>
		public bool IsEventRun(string id, ExcelDefine.EventTrigger trigger)
		{
			// Checks in order: a main row for id, then a sub-event row for id, then, for FloorIn
			// only, a main row for the placement scene name. Failing all of these, an assigned
			// innInfo still counts as an event. Sub-event rows are never looked up by placement
			// scene name.
			MstGameFlowData.Param flowParam = GetGameFlowData(id, trigger);
			if (flowParam != null)
			{
				return true;
			}

			flowParam = GetSubEventFlowData(id, trigger);
			if (flowParam != null)
			{
				return true;
			}

			if (trigger == ExcelDefine.EventTrigger.FloorIn)
			{
				flowParam = GetGameFlowData(GameManager.GetPlacementSceneName(id), trigger);
				if (flowParam != null)
				{
					return true;
				}
			}

			if (innInfo != null)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// イベント連戦チェック.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="trigger"></param>
		/// <returns></returns>
		public bool IsNextEventBattle()
		{
			// Looks for an EventEnd row chained to the running one that carries a battle id. For a
			// main row, candidates come from the progress the running row ends at, not the current
			// scenarioProgress, and must name its id. For a sub event, candidates must start at
			// its end progress. The main row wins when both are set.
			if (runningGameFlowParam == null
			 && runningSubEventParam == null)
			{
				return false;
			}

			bool isBattle = false;
			if(runningGameFlowParam != null)
			{
				int currentProgress = runningGameFlowParam.m_endProgress;
				List<MstGameFlowData.Param> flowData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGameFlowData(currentProgress);
				if (flowData.IsNullOrEmpty()) return false;

				for (int i = 0; i < flowData.Count; i++)
				{
					if (!IsStartCriteria(flowData[i], runningGameFlowParam.m_id, ExcelDefine.EventTrigger.EventEnd)) continue;
					if (!IsStartFlag(flowData[i].m_startFlag)) continue;
					if (IsStartInvalidFlag(flowData[i].m_startInvalidFlag)) continue;
					if (!IsStartCounter(flowData[i].m_referenceCounter, flowData[i].m_startCounter)) continue;
					if (flowData[i].m_battleId.IsNullOrEmpty()) continue;

					isBattle = true;
					break;
				}
			}
			else if(runningSubEventParam != null)
			{
				List<MstGameFlowData.Param> flowData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSubEventFlowData(ExcelDefine.EventTrigger.EventEnd);
				if (flowData.IsNullOrEmpty()) return false;

				for (int i = 0; i < flowData.Count; i++)
				{
					string flagStr = GetSubEventFlag(flowData[i].m_validFlag);
					if (flagStr.IsNullOrEmpty()) return false;
					if(SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear(flagStr) == false
					&& runningSubEventParam.m_endProgress == flowData[i].m_startProgress
					&& IsStartFlag(flowData[i].m_startFlag)
					&& IsStartInvalidFlag(flowData[i].m_startInvalidFlag) == false
					&& flowData[i].m_criteriaArgument.Equals(runningSubEventParam.m_id)
					&& IsStartCounter(flowData[i].m_referenceCounter, flowData[i].m_startCounter)
					&& flowData[i].m_battleId.IsNullOrEmpty() == false
					)
					{
						isBattle = true;
						break;
					}
				}
			}

			return isBattle;
		}

		/// <summary>
		/// 加算データを取得.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="trigger"></param>
		/// <returns></returns>
		private CounterParameter GetFlowAddCount(string id, ExcelDefine.EventTrigger trigger = ExcelDefine.EventTrigger.SneakingFailure)
		{
			// Takes the first main row at the current progress that matches id and trigger and
			// names a counter. Flags and counter thresholds are not checked here.
			int currentProgress = SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress;
			List<MstGameFlowData.Param> flowData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGameFlowData(currentProgress);
			if (flowData.IsNullOrEmpty()) return null;

			MstGameFlowData.Param findData = null;
			for (int i = 0; i < flowData.Count; i++)
			{
				if (IsStartCriteria(flowData[i], id, trigger)
					&& !flowData[i].m_referenceCounter.IsNullOrEmpty())
				{
					findData = flowData[i];
					break;
				}
			}

			if (findData == null) return null;

			CounterParameter param	= new CounterParameter();
			param.m_referenceCounter = findData.m_referenceCounter;
			param.m_addCounter = findData.m_addCounter;
			return param;
		}

		/// <summary>
		/// イベント開始時の機械状態を取得.
		/// </summary>
		/// <returns></returns>
		public ExcelDefine.EventStartMachinery GetEventStartMachinery()
		{
			// The main row is preferred; the result is None when no row is running.
			MstGameFlowData.Param eventParam = (this.runningGameFlowParam == null) ? this.runningSubEventParam : this.runningGameFlowParam;
			if (eventParam != null)
			{
				ExcelDefine.EventStartMachinery eventStartMachinery = (ExcelDefine.EventStartMachinery)eventParam.m_startMachinery;
				return eventStartMachinery;
			}
			return ExcelDefine.EventStartMachinery.None;
		}

		/// <summary>
		/// アイテムのセット.
		/// </summary>
		/// <param name="addItem"></param>
		/// <param name="subItem"></param>
		public void SetItem(string addItem, string subItem)
		{
			// addItem and subItem are present ids resolved through master present data. Additions
			// go to ItemManager as one list, while removals are collected first and then taken one
			// at a time.
			if(disableSetItem)
			{
				return;
			}

			if (!addItem.IsNullOrEmpty())
			{
				List<MstPresentData.Param> presents = new List<MstPresentData.Param>(SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(addItem));

				SingletonMonoBehaviour<ItemManager>.instance.AddItem(presents);
			}

			if (!subItem.IsNullOrEmpty())
			{
				List<MstPresentData.Param> presents = new List<MstPresentData.Param>(SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(subItem));

				List<Item> itemList = new List<Item>();
				for (int i = 0; i < presents.Count; i++)
				{
					// An item found by GetItem is queued m_itemNum times. Otherwise every matching
					// Valuable instance is queued, regardless of m_itemNum, and failing that every
					// matching Weapon instance.
					string subItemId = presents[i].m_itemId;
					int itemNum = presents[i].m_itemNum;
					Item item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(subItemId);
					if (item == null)
					{
						// アイテムが非ユニークタイプで全てを使用していることもあるのでそこだけ調査.
						List<Item> findItemList = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Valuable);
						if (!findItemList.IsNullOrEmpty())
						{
							findItemList = findItemList.FindAll((param) => param.itemId == subItemId);
							if (!findItemList.IsNullOrEmpty())
							{
								itemList.AddRange(findItemList.FindAll((param) => { return param.itemId == subItemId; }));
								continue;
							}
						}

						findItemList = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(ItemCategory.Weapon);
						if (!findItemList.IsNullOrEmpty())
						{
							item = findItemList.Find((param) => param.itemId == subItemId);
							if (item != null)
							{
								itemList.AddRange(findItemList.FindAll((param) => { return param.itemId == subItemId; }));
							}
						}
					}
					else
					{
						for(int j = 0; j < itemNum; j++)
						{
							itemList.Add(item);
						}
					}
				}

				for (int i = 0; i < itemList.Count; i++)
				{
					// Unique categories are removed by instance, others by id one unit at a time,
					// so an entry queued three times removes three units.
					ItemCategory category = ItemCommon.GetCategory(itemList[i].itemId);
					if (ItemCommon.IsUnique(category) == true)
					{
						SingletonMonoBehaviour<ItemManager>.instance.SubItem(itemList[i]);
					}
					else
					{
						SingletonMonoBehaviour<ItemManager>.instance.SubItem(itemList[i].itemId, 1);
					}
				}
				itemList.Clear();
				itemList = null;
			}
		}

		/// <summary>
		/// フラグ有効.
		/// </summary>
		/// <param name="validFlag"></param>
		/// <param name="invalidFlag"></param>
		public void SetFlag(string validFlag, string invalidFlag)
		{
			// Valid flags are applied before invalid ones, so a flag listed in both ends up
			// cleared.
			if (!validFlag.IsNullOrEmpty())
			{
				string[] validFlags = Common.DelimiterToArray(validFlag);
				for (int i = 0; i < validFlags.Length; i++)
				{
					// The first matching flag kind decides the storage. Free flag 2007 also hides save
					// points, and an achievement opens for every valid flag, whatever its kind.
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsMainEventFlag(validFlags[i]))
					{
						// Main, free, chat and patch flags store 1. Gen and food flags use
						// SetGenValue and SetFoodValue instead of a fixed value.
						SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(validFlags[i], 1);
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventFlag(validFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetSubEventRunning(validFlags[i], true);
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsGenFlag(validFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetGenValue(validFlags[i]);
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsFoodFlag(validFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetFoodValue(validFlags[i]);
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsFree(validFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(validFlags[i], 1);
						SetActiveSavePoint(validFlags[i], false);
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsChat(validFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(validFlags[i], 1);
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsPatch(validFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(validFlags[i], 1);
					}
					SingletonMonoBehaviour<AchievementManager>.instance.OpenFlag(validFlags[i]);
				}
			}

			if (!invalidFlag.IsNullOrEmpty())
			{
				string[] invalidFlags = Common.DelimiterToArray(invalidFlag);
				for (int i = 0; i < invalidFlags.Length; i++)
				{
					// Invalid flags write 0. Sub-event flags only stop running, and Free flag 2007
					// shows save points again.
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsMainEventFlag(invalidFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(invalidFlags[i], 0);
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventFlag(invalidFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetSubEventRunning(invalidFlags[i], false);
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsGenFlag(invalidFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(invalidFlags[i], 0);
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsFoodFlag(invalidFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(invalidFlags[i], 0);
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsFree(invalidFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(invalidFlags[i], 0);
						SetActiveSavePoint(invalidFlags[i], true);
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsChat(invalidFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(invalidFlags[i], 0);
					}
					else if (SingletonMonoBehaviour<SaveDataManager>.instance.IsPatch(invalidFlags[i]))
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(invalidFlags[i], 0);
					}
				}
			}
		}

		/// <summary>
		/// 経験値取得処理.
		/// </summary>
		/// <param name="exp"></param>
		public void GetExp(int exp)
		{
			// Zero or negative amounts are ignored. Otherwise every character currently in the
			// party gets the full amount, not a share.
			if (exp <= 0)
			{
				return;
			}

			List<PlayerParameter> playerParameterList = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
			for (int i = 0; i < playerParameterList.Count; i++)
			{
				PlayerParameter playerParam = playerParameterList[i];

				if (playerParam.isPartyIn)
				{
					playerParam.AddExperiencePoint(exp);
				}
			}
		}

		/// <summary>
		/// 制限設定のパラメータをセット.
		/// </summary>
		/// <param name="limittype"></param>
		/// <param name="param"></param>
		private void SetLimitParameter(ExcelDefine.EventLimitType limittype, MstGameFlowData.Param param)
		{
			// Limit types other than Time and Count leave any existing limit untouched.
			switch (limittype)
			{
				case ExcelDefine.EventLimitType.Time:
					SetTimeLimitParameter(param);
					break;
				case ExcelDefine.EventLimitType.Count:
					SetCountLimitParameter(param);
					break;
			}
		}

		/// <summary>
		/// 時間制限イベントパラメータ設定.
		/// </summary>
		/// <param name="param"></param>
		private void SetTimeLimitParameter(MstGameFlowData.Param param)
		{
			// A zero limit or an empty goal installs nothing and leaves any previous limit object
			// in place. Otherwise a new parameter replaces the old one and the remaining time
			// restarts at m_setLimit. The countdown window is started on CoroutineManager, so
			// StopAllCoroutines in ClearEventController does not stop it.
			if (param.m_setLimit == 0 || param.m_goalCriteria.IsNullOrEmpty()) return;

			timeLimitParam = new TimeLimitParameter();
			timeLimitParam.m_timeLimit = param.m_setLimit;
			timeLimitParam.m_clearCriteria = param.m_goalCriteria;
			timeLimitParam.m_clearCriteriaText = param.m_goalTextId;
			timeLimitParam.m_isRestart = param.m_isRestart;
			timeLimitParam.m_earlyClearValue = param.m_earlyClearTime;
			timeLimitParam.m_earlyPresentId = param.m_earlyAddPresentId;
			timeLimitParam.m_earlyGetExp = param.m_earlyGetExp;
			timeLimitParam.m_isClear = false;

			m_timeLimit = param.m_setLimit;

			SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateCountDownWindow());
		}

		/// <summary>
		/// 回数制限イベントパラメータ設定.
		/// </summary>
		/// <param name="param"></param>
		private void SetCountLimitParameter(MstGameFlowData.Param param)
		{
			// The same rules as the time limit. The window receives the starting count.
			if (param.m_setLimit == 0 || param.m_goalCriteria.IsNullOrEmpty()) return;

			countLimitParam = new CountLimitParameter();
			countLimitParam.m_countLimit = param.m_setLimit;
			countLimitParam.m_clearCriteria = param.m_goalCriteria;
			countLimitParam.m_isRestart = param.m_isRestart;
			countLimitParam.m_earlyClearValue = param.m_earlyClearTime;
			countLimitParam.m_earlyPresentId = param.m_earlyAddPresentId;
			countLimitParam.m_earlyGetExp = param.m_earlyGetExp;
			countLimitParam.m_isClear = false;

			m_countLimit = param.m_setLimit;

			SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateCountDownWindow(m_countLimit));
		}

		/// <summary>
		/// 加算制限について制御.
		/// </summary>
		/// <param name="limitEvent"></param>
		/// <param name="addLimit"></param>
		private void AddLimit(ExcelDefine.EventLimitType limitEvent, int addLimit)
		{
			// As with SetLimitParameter, other limit types add nothing.
			switch (limitEvent)
			{
				case ExcelDefine.EventLimitType.Time:
					AddTimeLimit(addLimit);
					break;
				case ExcelDefine.EventLimitType.Count:
					AddCountLimit(addLimit);
					break;
			}
		}

		/// <summary>
		/// 時間制限の加算処理.
		/// </summary>
		/// <param name="addTimeLimit"></param>
		private void AddTimeLimit(int addTimeLimit)
		{
			// Without an active limit the addition is dropped. With one, the remaining time grows
			// while the stored starting limit does not.
			if (timeLimitParam == null) return;

			m_timeLimit += addTimeLimit;
		}

		/// <summary>
		/// 回数制限の加算処理.
		/// </summary>
		/// <param name="addCountLimit"></param>
		private void AddCountLimit(int addCountLimit)
		{
			// Same as AddTimeLimit, for counts.
			if (countLimitParam == null) return;

			m_countLimit += addCountLimit;
		}

		/// <summary>
		/// カウンターを加算.
		/// </summary>
		/// <param name="addCounter"></param>
		/// <param name="referenceCounter"></param>
		public void AddCounter(string id, ExcelDefine.EventTrigger trigger=ExcelDefine.EventTrigger.SneakingFailure)
		{
			// Nothing happens when counters are disabled or no row matches. Otherwise the
			// increment from the first matching flow row is added to the saved counter: a saved 2
			// with m_addCounter 1 stores 3.
			if(disableAddCounter)
			{
				return;
			}

			CounterParameter param = GetFlowAddCount(id, trigger);
			if (param == null)
			{
				return;
			}
			string referenceCounter = param.m_referenceCounter;
			int counter = SingletonMonoBehaviour<SaveDataManager>.instance.GetCount(referenceCounter);
			SingletonMonoBehaviour<SaveDataManager>.instance.SetCount(referenceCounter, counter + param.m_addCounter);
		}

		/// <summary>
		/// カウンターを加算.
		/// </summary>
		/// <param name="referenceCounter"></param>
		/// <param name="addCouter"></param>
		private void AddCounter(string referenceCounter, int addCouter)
		{
			// Used at event end with the running row's own counter name and increment. A negative
			// increment lowers the count.
			if(disableAddCounter || referenceCounter.IsNullOrEmpty()) return;

			int counter = SingletonMonoBehaviour<SaveDataManager>.instance.GetCount(referenceCounter);
			SingletonMonoBehaviour<SaveDataManager>.instance.SetCount(referenceCounter, counter + addCouter);
		}

		/// <summary>
		/// 引数に世界の天秤の強化を紐づける.
		/// </summary>
		/// <param name="machineryStrengthType"></param>
		/// <param name="strengthArgument"></param>
		public void MachineryStrength(int machineryStrengthType, string strengthArgument)
		{
			// Only AddEnergy acts. A numeric argument sets the maximum to the current maximum plus
			// the argument, after the Easy adjustment: 600 on Easy with an argument of 50 sets
			// 550. A non-numeric argument is ignored through TryParse.
			ExcelDefine.MachineryStrengthType machineryStrength	= (ExcelDefine.MachineryStrengthType)machineryStrengthType;
			switch(machineryStrength)
			{
			case ExcelDefine.MachineryStrengthType.AddEnergy:
				{
					int energy	= 0;
					if(int.TryParse(strengthArgument, out energy))
					{
						// 既に加算前になっている数値が返ってくるので、難易度別に予め差し引く.
						int max = SingletonMonoBehaviour<GameManager>.instance.GetMachineryEnergyMax();
						switch(SingletonMonoBehaviour<SaveDataManager>.instance.GetConfig().m_difficulty)
						{
						case Difficulty.Easy:
							max -= 100;
							break;
						}

						SingletonMonoBehaviour<GameManager>.instance.SetMachineryEnergyMax(max + energy);
					}
				}
				break;

			case ExcelDefine.MachineryStrengthType.None:
				break;

			case ExcelDefine.MachineryStrengthType.Strength:
				break;
			}
		}

		/// <summary>
		/// フィールド上のイベント用.
		/// 制限時間についての制御.
		/// </summary>
		private void LimitEventEnd()
		{
			// Only limits already cleared are settled here. An uncleared limit carries over unless
			// the ending row installs a new one.
			if (timeLimitParam != null && timeLimitParam.m_isClear)
			{
				TimeLimitEventEnd();
			}

			if (countLimitParam != null && countLimitParam.m_isClear)
			{
				CountLimitEventEnd();
			}
		}

		/// <summary>
		/// 制限時間イベント終了処理.
		/// </summary>
		private void TimeLimitEventEnd()
		{
			if (timeLimitParam == null || !timeLimitParam.m_isClear)
			{
				return;
			}

			// Early rewards go through SetItem, so disableSetItem blocks them, while the early
			// experience is granted regardless.
			if (IsEarlyTimeLimitClear())
			{
				this.SetItem(timeLimitParam.m_earlyPresentId, null);
				GetExp(timeLimitParam.m_earlyGetExp);
			}

			TimeLimitEventClear();
		}

		/// <summary>
		/// 回数制限イベント終了処理.
		/// </summary>
		private void CountLimitEventEnd()
		{
			if (countLimitParam == null || !countLimitParam.m_isClear)
			{
				return;
			}

			if (IsEarlyCountLimitClear())
			{
				this.SetItem(countLimitParam.m_earlyPresentId, null);
				GetExp(countLimitParam.m_earlyGetExp);
			}

			CountLimitEventClear();
		}

		/// <summary>
		/// 時間制限イベントのクリア.
		/// </summary>
		public void TimeLimitEventClear()
		{
			// The limit object is dropped only after an existing countdown window is closed. With
			// no window, timeLimitParam is left as it is.
			if(SingletonMonoBehaviour<UiManager>.instance.uiCountDownWindow == null)
			{
				return;
			}
			SingletonMonoBehaviour<UiManager>.instance.uiCountDownWindow.Close();

			timeLimitParam = null;
		}

		/// <summary>
		/// 回数制限イベントのクリア.
		/// </summary>
		public void CountLimitEventClear()
		{
			// Same rule for the count limit: without a countdown window, countLimitParam stays
			// set.
			if(SingletonMonoBehaviour<UiManager>.instance.uiCountDownWindow == null)
			{
				return;
			}
			SingletonMonoBehaviour<UiManager>.instance.uiCountDownWindow.Close();

			countLimitParam = null;
		}

		/// <summary>
		/// 会話情報取得.
		/// </summary>
		/// <returns></returns>
		public List<MstPartyChatData.Param> GetPartyChatData()
		{
			// Picks one party chat group for the current progress and scene. It cycles through
			// eligible groups so each plays once before any repeats. Each group is judged by its
			// first entry: required flags, blocking flags, time of day and floor.
			int currentProgress = SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress;
			string placementSceneName = GameManager.GetPlacementSceneName(SceneChangeManager.currentSceneName);
			List<List<MstPartyChatData.Param>> chatParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetPartyChatData(currentProgress);
			List<List<MstPartyChatData.Param>> offParam = new List<List<MstPartyChatData.Param>>();

			//--------
			// フラグチェック.
			//--------
			for (int i = 0; i < chatParam.Count; i++)
			{
				bool isOff = false;

				// 起動時に立っていなければいけないフラグをチェック.
				if (!chatParam[i][0].m_startFlag.IsNullOrEmpty())
				{
					// Every start flag must hold. A sub-event flag must be running or cleared, and
					// any other flag needs a saved value above 0.
					string[] flags = Common.DelimiterToArray(chatParam[i][0].m_startFlag);
					for (int j = 0; j < flags.Length; j++)
					{
						if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventFlag(flags[j]))
						{
							if (!SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventRunning(flags[j]) && !SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear(flags[j]))
							{
								isOff = true;
								break;
							}
						}
						else
						{
							int value = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(flags[j]);
							if (value <= 0)
							{
								isOff = true;
								break;
							}
						}
					}

					if (isOff)
					{
						offParam.SafeAdd(chatParam[i]);
						continue;
					}
				}

				// 起動時に折れていなければいけないフラグをチェック.
				if (!chatParam[i][0].m_startInvalidFlag.IsNullOrEmpty())
				{
					// Blocking flags drop the group only when all of them are set. A single unset
					// flag keeps it: values 1 and 0 leave the group eligible.
					string[] flags = Common.DelimiterToArray(chatParam[i][0].m_startInvalidFlag);
					isOff = true;
					for (int j = 0; j < flags.Length; j++)
					{
						int value = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(flags[j]);
						if (value >= 1)
						{
							continue;
						}

						isOff = false;
						break;
					}

					if (isOff)
					{
						offParam.SafeAdd(chatParam[i]);
						continue;
					}
				}

				// 発生する時間帯をチェック.
				FTimeZone currentTimeZone = SingletonMonoBehaviour<GameManager>.instance.GetFTimeZone();
				// Day entries need the noon time zone and Night entries the night one; other
				// values impose no time limit.
				switch ((ExcelDefine.TimeZone)chatParam[i][0].m_timeZone)
				{
					case ExcelDefine.TimeZone.Day:
						if (currentTimeZone != FTimeZone.Noon)
						{
							offParam.SafeAdd(chatParam[i]);
							continue;
						}
						break;
					case ExcelDefine.TimeZone.Night:
						if (currentTimeZone != FTimeZone.Night)
						{
							offParam.SafeAdd(chatParam[i]);
							continue;
						}
						break;
				}

				// The group passes when any entry of its floor list equals the placement scene
				// name or the current scene name. An empty list allows every floor.
				if (!chatParam[i][0].m_floor.IsNullOrEmpty())
				{
					// 発生する階層をチェック.
					string[] floor = Common.DelimiterToArray(chatParam[i][0].m_floor);
					isOff = true;
					for (int j = 0; j < floor.Length; j++)
					{

						if( floor[j].Equals(placementSceneName) || floor[j].Equals(SceneChangeManager.currentSceneName) )
						{
							isOff = false;
							break;
						}
					}

					if (isOff)
					{
						offParam.SafeAdd(chatParam[i]);
					}
				}
			}

			// 会話が無効なリストに登録してあった場合処理を止める.
			for (int i = 0; i < chatParam.Count; i++)
			{
				// Each id pattern here is paired with one sub-event flag, and a group whose id
				// contains the pattern is dropped once that sub event is cleared.
				if (chatParam[i][0].m_id.Contains("PCE_901000_0_99"))
				{
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear("FLAG_0601") == true)
					{
						offParam.SafeAdd(chatParam[i]);
					}
				}
				else if (chatParam[i][0].m_id.Contains("PCE_902000_0_99"))
				{
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear("FLAG_0602") == true)
					{
						offParam.SafeAdd(chatParam[i]);
					}
				}
				else if (chatParam[i][0].m_id.Contains("PCE_903000_0_99"))
				{
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear("FLAG_0603") == true)
					{
						offParam.SafeAdd(chatParam[i]);
					}
				}
				else if (chatParam[i][0].m_id.Contains("PCE_904000_0_99"))
				{
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear("FLAG_0604") == true)
					{
						offParam.SafeAdd(chatParam[i]);
					}
				}
				else if (chatParam[i][0].m_id.Contains("PCE_905000_0_99"))
				{
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear("FLAG_0605") == true)
					{
						offParam.SafeAdd(chatParam[i]);
					}
				}
				else if (chatParam[i][0].m_id.Contains("PCE_906000_0_99"))
				{
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear("FLAG_0606") == true)
					{
						offParam.SafeAdd(chatParam[i]);
					}
				}
				else if (chatParam[i][0].m_id.Contains("PCE_907000_0_99"))
				{
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear("FLAG_0607") == true)
					{
						offParam.SafeAdd(chatParam[i]);
					}
				}
				else if (chatParam[i][0].m_id.Contains("PCE_908000_0_99"))
				{
					if (SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventClear("FLAG_0608") == true)
					{
						offParam.SafeAdd(chatParam[i]);
					}
				}
			}

			for (int i = 0; i < offParam.Count; i++)
			{
				// A group can be in offParam twice; the second Remove finds nothing.
				chatParam.Remove(offParam[i]);
			}

			// 全てのパーティ配置方法再生済みなら配置方法をクリア.
			bool lineupAllClear = true;
			// m_partyChatDataList remembers groups already returned, and once it covers every
			// eligible group the history resets. With eligible groups A and B, successive calls
			// return A, B, then A again. With no eligible group, the history is cleared and null
			// is returned.
			for (int i = 0; i < chatParam.Count; i++)
			{
				if (!m_partyChatDataList.Contains(chatParam[i])) { lineupAllClear = false; break; }
			}
			if (lineupAllClear)
			{
				m_partyChatDataList.Clear();
			}

			// 未だ再生したことのない配置があったらそれを返却.
			List<MstPartyChatData.Param> param = null;
			for (int i = 0; i < chatParam.Count; i++)
			{
				if (!m_partyChatDataList.Contains(chatParam[i]))
				{
					m_partyChatDataList.SafeAdd(chatParam[i]);
					param = chatParam[i];
					break;
				}
			}

			return param;
		}

		/// <summary>
		/// 指定した会話パラメータの取得.
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public MstConversationTextData.Param GetConversationTextData(List<MstConversationTextData.Param> parameter)
		{
			// Returns one entry by fixed priority. Among entries whose time zone fits and whose
			// event flag passes IsStartFlag, sub-event flags are tried first, then gen, food and
			// main flags. If none qualifies, entries with no flag whose progress is reached are
			// used. Within the chosen group the largest m_progress plus m_timeZone wins.
			if(parameter.IsNullOrEmpty())
				return null;

			// 各種フラグの状態を取得.
			List<MstConversationTextData.Param> finds = parameter.FindAll((param) =>
			{
                // 時間帯の確認を行います.
                switch ((ExcelDefine.TimeZone)param.m_timeZone)
                {
                    case ExcelDefine.TimeZone.Day:
                        if (SingletonMonoBehaviour<GameManager>.instance.GetFTimeZone() != FTimeZone.Noon)
                            return false;
                        break;
                    case ExcelDefine.TimeZone.Night:
                        if (SingletonMonoBehaviour<GameManager>.instance.GetFTimeZone() != FTimeZone.Night)
                            return false;
                        break;
                }

                // StartFlagが設定されている場合、フラグが起動中であることを確かめなくてはならない.
                if( param.m_eventFlag.IsNullOrEmpty() == false && IsStartFlag(param.m_eventFlag))
                {
                    return true;
                }

                return false;
            });

			// 優先順位付ける.
			int currentProgress = 0;
			if(this.IsSubEventFlowEventRunning())
			{
				currentProgress = this.runningSubEventParam.m_startProgress;
			}
			else
			{
				currentProgress = SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress;
			}

			if(finds.IsNullOrEmpty() == false)
			{
				// SIフラグ.
				List<MstConversationTextData.Param> data = finds.FindAll((param) => {

					// For sub-event flags the saved value is shifted right by 16 bits before the
					// comparison with m_progress: 0x30005 gives 3.
					int value = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(param.m_eventFlag) >> 16;
					if(value >= param.m_progress
					&& SingletonMonoBehaviour<SaveDataManager>.instance.IsSubEventFlag(param.m_eventFlag))
					{
						return true;
					}
					return false;
				});
				
				if (data.IsNullOrEmpty())
				{
					// ジェネイベント条件会話.
					// ジェネ会話は到達しているミッションに干渉できるようにする.
					// この処理ではミッションが終了していても無条件でジェネ会話をするシーンが再生されてしまう.
					data	= finds.FindAll((param)=>{
									if(currentProgress >= param.m_progress
									&& SingletonMonoBehaviour<SaveDataManager>.instance.IsGenFlag(param.m_eventFlag))
									{
										return true;
									}
									return false;
								});
				}
				
				if (data.IsNullOrEmpty())
				{
					// 食事イベント条件会話.
					data = finds.FindAll((param) => {

						if (currentProgress >= param.m_progress
							&& SingletonMonoBehaviour<SaveDataManager>.instance.IsFoodFlag(param.m_eventFlag))
						{
							return true;
						}
						return false;
					});
				}

				if (data.IsNullOrEmpty())
				{
					// メインイベント条件会話.
					data = finds.FindAll((param) => {

						if (currentProgress >= param.m_progress
							&& SingletonMonoBehaviour<SaveDataManager>.instance.IsMainEventFlag(param.m_eventFlag))
						{
							return true;
						}
						return false;
					});
				}

				if(data.IsNullOrEmpty() == false)
				{
					// FindMax ranks by m_progress plus m_timeZone, so with equal progress the
					// higher time-zone value wins.
					return data.FindMax((param) => { return param.m_progress + param.m_timeZone; });
				}
			}

			//常時会話条件.
			finds = parameter.FindAll((param)=>{
				// 時間帯の確認を行います.
				switch ((ExcelDefine.TimeZone)param.m_timeZone)
				{
					case ExcelDefine.TimeZone.Day:
						if (SingletonMonoBehaviour<GameManager>.instance.GetFTimeZone() != FTimeZone.Noon)
							return false;
						break;
					case ExcelDefine.TimeZone.Night:
						if (SingletonMonoBehaviour<GameManager>.instance.GetFTimeZone() != FTimeZone.Night)
							return false;
						break;
				}

				// フラグ未設定で進行度を満たしているもの.
				if(currentProgress >= param.m_progress && param.m_eventFlag.IsNullOrEmpty())
				{
					return true;
				}

				return false;
			} );

			if(!finds.IsNullOrEmpty())
			{
				return finds.FindMax((param)=>{ return param.m_progress + param.m_timeZone; });
			}

			return null;
		}

		/// <summary>
		/// 指定した文字を基準の文字毎に分解.
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public List<string> SplitMessage(string message, string[] separator = null)
		{
			// A direct pass-through to UiCommon.SplitMessage.
			return UiCommon.SplitMessage(message, separator);
		}
		#endregion

		#region インターフェース
		/// <summary>
		/// Notification.
		/// </summary>
		/// <param name="notification"></param>
		public void Notify(Notification notification)
		{
			// Forwards the notification to every registered event collider in registration order.
			// Nothing happens when none are registered.
			if (m_eventColliderList.IsNullOrEmpty())
			{
				return;
			}

			for (int i = 0; i < m_eventColliderList.Count; i++)
			{
				m_eventColliderList[i].Notify(notification);
			}
		}
		#endregion
	}
}
