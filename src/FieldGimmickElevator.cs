/*
 * Moves an elevator platform between two positions taken from its "default" and "on" child
 * objects, and keeps a traffic obstacle object at whichever of those spots the platform has left.
 * Awake reads both positions, the placement data and the saved on state, then places the platform
 * and the obstacle to match. SetOn plays a sound and starts the Move coroutine, unless a key item
 * is still required. IsWait reports true while the move controller is moving, and the exit flags
 * are exposed as arrays ordered front, left, back, right.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Garveto {
	/// <summary>
	/// エレベータークラス.
	/// </summary>
	public class FieldGimmickElevator : FieldGimmick {
		public float moveSpeed
		{
			get { return m_moveSpeed; }
		}

		
		/// <summary>
		/// SEの種類.
		/// </summary>
		public enum SeType {
			None = 0,		//!< なし.
			Elevator_01,	//!< エレベーター01.
			Elevator_02,	//!< エレベーター02.
		}

		/// <summary>
		/// Starting value of m_moveSpeed, which the inspector can override and which Move passes to
		/// MoveToPos.
		/// </summary>
		private const float DEFAULT_MOVE_SPEED = 2.0f;			//!< デフォルトの移動速度.
		private const int EXIT_NUMBER = 4;						//!< 出口の数.
		private const string DEFAULT_OBJECT_NAME = "default";	//!< デフォルト状態の位置情報を取得するためのオブジェクト名.
		private const string ON_OBJECT_NAME = "on";				//!< ON状態の位置情報を取得するためのオブジェクト名.
		private const string TRAFFIC_OBSTACLE_NAME = "trafficDisable";	//!< 通行障害を管理するオブジェクト名.

		protected MstElevatorPlacementData.Param m_placementData;		//!< 配置データ.
		
		[SerializeField]
		protected SeType m_seType = SeType.None;						//!< SEの種類.

		[SerializeField]
		protected float m_moveSpeed = DEFAULT_MOVE_SPEED;		//!< 移動速度.

		
		[SerializeField]
		private bool m_defaultExitFront = false;		//!< デフォルト状態の出口(前).
		[SerializeField]
		private bool m_defaultExitBack = false;			//!< デフォルト状態の出口(後).
		[SerializeField]
		private bool m_defaultExitLeft = false;			//!< デフォルト状態の出口(左).
		[SerializeField]
		private bool m_defaultExitRight = false;		//!< デフォルト状態の出口(右).
		[SerializeField]
		private bool m_onExitFront = false;				//!< ON状態の出口(前).
		[SerializeField]
		private bool m_onExitBack = false;				//!< ON状態の出口(後).
		[SerializeField]
		private bool m_onExitLeft = false;				//!< ON状態の出口(左).
		[SerializeField]
		private bool m_onExitRight = false;				//!< ON状態の出口(右).
		
		/// <summary>
		/// Index order is front, left, back, right; both exit-status getters fill their arrays in
		/// this same order, so index i of an exit array matches exitObject[i].
		/// </summary>
		private readonly string[] EXIT_OBJECT_NAME = new string[EXIT_NUMBER] {	//!< 出口のオブジェクト名.
			"exit_front",
			"exit_left",
			"exit_back",
			"exit_right",
		};

		/// <summary>
		/// Refreshes and returns the same cached array on every call, so anything written into it
		/// is overwritten on the next call, and inspector changes show up only after calling the
		/// getter again.
		/// </summary>
		public bool[] defaultExitEnable		//!< デフォルト状態の出口ステータス.
		{
			get {
				m_defaultExitEnable[0] = m_defaultExitFront;
				m_defaultExitEnable[3] = m_defaultExitRight;
				m_defaultExitEnable[2] = m_defaultExitBack;
				m_defaultExitEnable[1] = m_defaultExitLeft;
				return m_defaultExitEnable;
			}
		}
		private bool[] m_defaultExitEnable = new bool[EXIT_NUMBER];
		public bool[] onExitEnable		//!< ON状態の出口ステータス.
		{
			get {
				m_onExitEnable[0] = m_onExitFront;
				m_onExitEnable[3] = m_onExitRight;
				m_onExitEnable[2] = m_onExitBack;
				m_onExitEnable[1] = m_onExitLeft;
				return m_onExitEnable;
			}
		}
		private bool[] m_onExitEnable = new bool[EXIT_NUMBER];
		public GameObject[] exitObject { get; private set; }	//!< 出口のオブジェクト.
		public GameObject trafficObstacleObject { get; private set; }	//!< 通行障害を管理するオブジェクト.
		/// <summary>
		/// Stays Vector3.zero when no child named default exists, since Awake assigns it only when
		/// that child is found.
		/// </summary>
		public Vector3 defaultPosition { get; private set; }							//!< デフォルト状態の位置.
		public Vector3 onPosition { get; private set; }								//!< ON状態の位置.

		/// <summary>
		/// 取得アイテムのプレゼントリストを取得する.
		/// </summary>
		/// <returns>取得アイテムのプレゼントリスト.</returns>
		public List<MstPresentData.Param> GetKeyPresentList() {
			// Null means either no key is configured or the key has already been released in save
			// data; a non-null list means the elevator is still locked.
			if (m_placementData == null || m_placementData.m_keyPresentId.IsNullOrEmpty()) {
				return null;
			}
			
			if (SingletonMonoBehaviour<SaveDataManager>.instance.IsElevatorReleaseKey(m_placementId)) {
				return null;
			}
			return SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(m_placementData.m_keyPresentId);
		}

		/// <summary>
		/// 初期化処理.
		/// </summary>
		protected override void Awake() {
			base.Awake();
			SetModel(gameObject);

			// 出口のオブジェクトを取得.
			exitObject = new GameObject[EXIT_NUMBER];
			// A missing exit child leaves a null entry at that index.
			for (int i = 0; i < EXIT_NUMBER; i++) {
				exitObject[i] = OtherExtension.FindInChildren(gameObject, EXIT_OBJECT_NAME[i]);
			}


			trafficObstacleObject = OtherExtension.FindInChildren(gameObject, TRAFFIC_OBSTACLE_NAME);	//通行障害を管理するオブジェクトを取得する.

			// デフォルト状態の位置を取得.
			{
				GameObject defaultObject = OtherExtension.FindInChildren(gameObject, DEFAULT_OBJECT_NAME);
				if (defaultObject != null) {
					defaultPosition = defaultObject.transform.position;
				}
			}
			// ON状態の位置を取得.
			{
				GameObject onObject = OtherExtension.FindInChildren(gameObject, ON_OBJECT_NAME);
				if (onObject != null) {
					onPosition = onObject.transform.position;
				}
			}

			// Without a placement id, no placement data is loaded, and the platform and obstacle
			// keep their scene positions.
			if (!placementId.IsNullOrEmpty()) {
				// 配置データを取得.
				m_placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetElevatorPlacementData(placementId);
				if (m_placementData != null) {
					m_lostTextId = m_placementData.m_lostTextId;
					m_lostFlag = Common.DelimiterToArray(m_placementData.m_lostFlag);
				}

				// When saved as on, the platform moves to onPosition and the obstacle to
				// defaultPosition; otherwise the platform stays where the scene placed it and the
				// obstacle goes to onPosition, so the obstacle sits at the end the platform is not
				// at.
				if (SingletonMonoBehaviour<SaveDataManager>.instance.IsElevatorOn(placementId)) {
					// デフォルトで表示されているので、on位置で配置されていた場合は動かしてあげる.
					gameObject.transform.position = onPosition;
					//到達している場所のCollideを戻す.
					trafficObstacleObject.transform.position = defaultPosition;
				}
				else {
					//Collideの障害を配置する.
					trafficObstacleObject.transform.position = onPosition;
				}
				
				// A still-locked elevator is marked with EnableGeneShader(1f).
				if (GetKeyPresentList() != null) {
					EnableGeneShader(1f);
				}
			}
			contactType = ContactType.Collider;							//コンタクトタイプを設定.
			SingletonMonoBehaviour<FieldGimmickManager>.instance.AddEmbed(this);

			// ギミック専用レイヤーを設定する.
			gameObject.layer = LayerMask.NameToLayer("Gimmick");
		}

		/// <summary>
		/// 実行.
		/// </summary>
		public override void Run() {
			SingletonMonoBehaviour<EventManager>.instance.Run(this);
		}

		/// <summary>
		/// ONにする.
		/// </summary>
		/// <param name="animation">If set to <c>true</c> animation.</param>
		public override void SetOn(bool animation = true) {
			// While a key is still needed, the call returns before any base on state, sound or
			// movement happens.
			if (GetKeyPresentList() != null) {
				return;
			}
			
			base.SetOn(animation);
			if (animation) {
				PlaySe();
			}

			// The coroutine runs on the CoroutineManager, not on this component.
			SingletonMonoBehaviour<CoroutineManager>.instance.StartIE(Move());
		}

		/// <summary>
		/// True while transMoveCtrl is still moving the platform.
		/// </summary>
		public override bool IsWait() {
			bool isWait = true;
			return transMoveCtrl.moving == isWait;
		}
		/// <summary>
		/// 移動する.
		/// </summary>
		/// <returns>The move.</returns>
		IEnumerator Move() {
			// The saved state picks the direction: if on, the target is defaultPosition, otherwise
			// onPosition. For example, saved on with default (0,0,0) and on (0,5,0) sends the
			// platform to (0,0,0), and afterwards the obstacle goes to (0,5,0).
			bool isOn = SingletonMonoBehaviour<SaveDataManager>.instance.IsElevatorOn(placementId);
			{
				//defaultとonの位置を切り替える.
				{
					Vector3 dst = new Vector3 {
						x = isOn ? defaultPosition.x : onPosition.x,
						y = isOn ? defaultPosition.y : onPosition.y,
						z = isOn ? defaultPosition.z : onPosition.z,
					};
					transMoveCtrl.MoveToPos(moveSpeed, dst, null, null, false, false, null, null, Ease.InOutCubic);
					// Suspends until the move controller stops, so the obstacle is repositioned
					// only after the platform arrives.
					yield return new WaitWhile(() => {
						bool isWaiting = true;
						return transMoveCtrl.moving == isWaiting;
					});
				}
			}

			//到達している場所のCollideを戻す.
			trafficObstacleObject.transform.position = isOn ? onPosition : defaultPosition;
		}

		/// <summary>
		/// SEを再生.
		/// </summary>
		public void PlaySe() {
			// SeType.None, and any value not listed, plays nothing.
			switch (m_seType) {
				case SeType.Elevator_01:
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(515);
					break;
				case SeType.Elevator_02:
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe(531);
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// ボタンヘルプの種別を取得する.
		/// </summary>
		/// <returns>ボタンヘルプの種別.</returns>
		public override UiButtonHelpWindow.Type GetButtonHelpType() {
			return UiButtonHelpWindow.Type.Check;
		}
		/// <summary>
		/// ボタンヘルプのテキストを取得する.
		/// </summary>
		/// <returns>ボタンヘルプのテキストID.</returns>
		public override string GetActionButtonTextId() {
			return "MNU0050";
		}
		
		/// <summary>
		/// アクセスアイコンの種別を取得する.
		/// </summary>
		/// <returns>アクセスアイコンの種別.</returns>
		public override UiAccessIconWindow.Type GetAccessIconType() {
			return UiAccessIconWindow.Type.Check;
		}
	}
}
