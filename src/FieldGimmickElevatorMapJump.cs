/*
 * Elevator gimmick handed to EventManager by Run, which opens and closes in step with an optional
 * FieldGimmickElevatorDoor that shares its placement id. Awake loads the placement data and the
 * exit child, and Start looks up the matching door. SetOn opens the door at once and the elevator
 * after MOTION_DELAY_TIME; SetOff closes the elevator first and the door after the same delay.
 * IsWait stays true until both animations finish, and IsConditionsEnable gates use by the
 * placement's time-zone setting.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Garveto {
	/// <summary>
	/// エレベータークラス.
	/// </summary>
	public class FieldGimmickElevatorMapJump : FieldGimmick {
		public enum ElevatorType {
			WithDoor = 0,	//!< 扉付き.
			OnBox,			//!< 箱の上.
		}
		public enum SeType {
			Defualt = 0,	//!< デフォルト.
			Elevator_01,	//!< エレベーター01.
			Elevator_02,	//!< エレベーター02.
		}
		
		private const string EXIT_OBJECT_NAME = "exit";			//!< 出口のオブジェクト名.
		private const float DEFAULT_MOVE_SPEED = 0.6f;			//!< デフォルトの移動速度.
		/// <summary>
		/// Seconds between the two halves of an open or close sequence, waited with
		/// WaitForSecondsWithPause.
		/// </summary>
		private const float MOTION_DELAY_TIME = 0.32f;			//!< モーションの再生遅延時間.
		
		[SerializeField]
		protected ElevatorType m_elevatorType = ElevatorType.WithDoor;				//!< エレベータータイプ.
		[SerializeField]
		protected SeType m_seType = SeType.Defualt;				//!< Seタイプ.
		[SerializeField]
		protected float m_moveSpeed = DEFAULT_MOVE_SPEED;		//!< 移動速度.

		protected MstElevatorMapJumpPlacementData.Param m_placementData;	//!< 配置データ.

		protected FieldGimmickElevatorDoor m_door = null;
		/// <summary>
		/// Holds SetOn's animation argument so that ElevatorDoorOpen can read it after the delay.
		/// </summary>
		protected bool m_animationFlag;
		
		public float moveSpeed
		{
			get { return m_moveSpeed; }
		}
		public MstElevatorMapJumpPlacementData.Param placementData
		{
			get { return m_placementData; }
		}
		public GameObject exitObject { get; private set; }	//!< 出口のオブジェクト.
		public ElevatorType elevatorType
		{
			get { return m_elevatorType; }
		}
		public SeType seType
		{
			get { return m_seType; }
		}
		
		/// <summary>
		/// 起動条件が満たされているかチェックする.
		/// </summary>
		/// <returns>起動条件が満たされているか.</returns>
		public override bool IsConditionsEnable() {
			// Missing placement data disables the elevator entirely.
			if (placementData == null) {
				return false;
			}
			
			// 時間帯.
			switch ((ExcelDefine.TimeZone)placementData.m_timeZone) {
			case ExcelDefine.TimeZone.Day:
				if (SingletonMonoBehaviour<GameManager>.instance.GetFTimeZone() == FTimeZone.Night) {
					return false;
				}
				break;
			case ExcelDefine.TimeZone.Night:
				if (SingletonMonoBehaviour<GameManager>.instance.GetFTimeZone() == FTimeZone.Noon) {
					return false;
				}
				break;
			}
			
			return true;
		}
		
		/// <summary>
		/// 取得アイテムのプレゼントリストを取得する.
		/// </summary>
		/// <returns>取得アイテムのプレゼントリスト.</returns>
		public List<MstPresentData.Param> GetKeyPresentList() {
			if (m_placementData == null || m_placementData.m_keyPresentId.IsNullOrEmpty()) {
				return null;
			}
			
			if (SingletonMonoBehaviour<SaveDataManager>.instance.IsElevatorMapJumpReleaseKey(m_placementId)) {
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
			exitObject = OtherExtension.FindInChildren(gameObject, EXIT_OBJECT_NAME);
			
			
			m_placementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetElevatorMapJumpPlacementData(m_placementId);
			if (m_placementData != null) {
				m_lostTextId = m_placementData.m_lostTextId;
				m_lostFlag = Common.DelimiterToArray(m_placementData.m_lostFlag);
			}
			
			// A still-locked elevator, one whose key has not been released, is marked with
			// EnableGeneShader(1f).
			if (GetKeyPresentList() != null) {
				EnableGeneShader(1f);
			}
			contactType = ContactType.Collider;							//コンタクトタイプを設定.
			SingletonMonoBehaviour<FieldGimmickManager>.instance.AddEmbed(this);
			
			// ギミック専用レイヤーを設定する.
			gameObject.layer = LayerMask.NameToLayer("Gimmick");
		}
		/// <summary>
		/// Runs after Awake, so doors loaded together with this elevator have already registered
		/// through AddEmbed. If several doors share the placement id, the last one in the list
		/// wins; if none does, m_door stays null.
		/// </summary>
		protected void Start() {
			
			m_door = null;
			List<FieldGimmick> list = SingletonMonoBehaviour<FieldGimmickManager>.instance.GetGimmickList<FieldGimmickElevatorDoor>();
			for(int i=0; i<list.Count; ++i)
			{
				if(list[i].placementId == placementId)
				{
					m_door = list[i] as FieldGimmickElevatorDoor;
				}
			}
			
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
			// Both branches start the delayed elevator animation. Only the door opening depends on
			// m_door, and the door is opened with its default animation argument whatever
			// animation is.
			isInvalid = true;
			
			m_animationFlag = animation;

			// 扉を開ける.
			if(m_door != null)
			{
				m_door.SetOn();
				SingletonMonoBehaviour<CoroutineManager>.instance.StartIE(ElevatorDoorOpen());	
			}
			else
			{
				//エレベーターのドアを開く
				SingletonMonoBehaviour<CoroutineManager>.instance.StartIE(ElevatorDoorOpen());	

			}
		}
		
		IEnumerator ElevatorDoorOpen()
		{
			yield return new WaitForSecondsWithPause(MOTION_DELAY_TIME);	
			
			PlayGimmickAnimation("gm_elev_common_open", m_animationFlag, !m_animationFlag != false ? 1f : 0f);

			// SE.
			if (m_animationFlag) {
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(513);
			}
		}
		
		/// <summary>
		/// OFFにする.
		/// </summary>
		/// <param name="animation">If set to <c>true</c> animation.</param>
		public override void SetOff(bool animation = true) {
			isInvalid = false;
			
			if(m_door != null)
			{
				// Order is the reverse of SetOn: the elevator closes now and ElevatorDoorClose
				// closes the door after the delay, while the sound plays immediately.
				PlayGimmickAnimation("gm_elev_common_close", animation, !animation != false ? 1f : 0f);
				SingletonMonoBehaviour<CoroutineManager>.instance.StartIE(ElevatorDoorClose());	
			}
			else
			{
				PlayGimmickAnimation("gm_elev_common_close", animation, !animation != false ? 1f : 0f);
			}
			
			// SE.
			if (animation) {
				SingletonMonoBehaviour<SoundManager>.instance.PlaySe(513);
			}
		}
		IEnumerator ElevatorDoorClose()
		{
			yield return new WaitForSecondsWithPause(MOTION_DELAY_TIME);	
			m_door.SetOff();
		}
		
		public override bool IsWait() {
			// True while this gimmick's animation is playing or, if a door is linked, while the
			// door's animation is playing.
			return playingAnimation || (m_door==null?false:m_door.playingAnimation);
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
