/*
 * Base for field gimmicks that react to the controlled character. Initialize builds the parameters
 * from a gimmick ID, scales the model and sets up a NavMesh obstacle from the master data's
 * collision shape. Until then, GetParameter returns null, IsRange reports false and
 * GetCenterPosition uses the base result. Physics trigger callbacks, whether direct or redirected
 * from another collider, pass through the character and pause filters before reaching the OnEnter,
 * OnExit and OnStay hooks. Notify turns game notifications into collider switching and forwards
 * them to the gimmick behaviour, which Update also ticks whenever one is set.
 */
using System;
using UnityEngine;
using static Garveto.ExcelDefine;

namespace Garveto {
//----------------------------------------------------------------------
/// <summary>
/// ギミック.
/// </summary>
//----------------------------------------------------------------------
public abstract class FieldGimmick : EventObject
{
	/// <summary>
	/// 接触タイプ.
	/// </summary>
	public enum ContactType
	{
		/// <summary>
		/// Range gimmicks are checked through IsRange, Collider gimmicks through the trigger
		/// callbacks below; this class starts every gimmick as Range.
		/// </summary>
		None = 0,		// 反応無し.
		Range = 1,		// 範囲で反応.
		Collider = 2	// コライダーで反応.
	}

	/// <summary>
	/// 接触タイプ.
	/// </summary>
	public ContactType contactType
	{
		get { return m_contactType; }
		protected set { m_contactType = value; }
	}

	// アクセスの優先順位初期値.
	protected const int ACCESS_PRIORITY_DEFAULT = 3;

	// 配置ID.
	[SerializeField] protected string m_placementId;

	// パラメーター.
	protected GimmickParameter m_gimmmickParameter = null;

	// アニメーション再生中か.
	public bool playingAnimation { get; private set; }

	// ギミックビヘイビア.
	protected FieldGimmickBehaviour m_gimmickBehaviour = null;

	public string placementId {
		get { return m_placementId; }
	}

	//アクセス失敗時のセリフ.
	protected string m_lostTextId;
	protected string[] m_lostFlag;

	// 角度.
	protected float m_accessAngle = 90.0f;
	/// <summary>
	/// Default contact type; subclasses change it through the protected contactType setter.
	/// </summary>
	protected FieldGimmick.ContactType m_contactType = ContactType.Range;					// 接触タイプ.

	// ナビメッシュコントローラー.
	protected NavMeshController m_navMeshCtrl = null;
	public NavMeshController navMeshCtrl {
		get {
			// Looked up once and cached. GetComponentInChildren also searches this object itself,
			// and a new controller is added to this object only when nothing is found.
			if(m_navMeshCtrl == null) {
				// 子につけたので子から取得する.
 				m_navMeshCtrl = this.gameObject.GetComponentInChildren<NavMeshController>();
				if(m_navMeshCtrl == null) {
					// ついてない場合はついていないので付ける.
					m_navMeshCtrl = this.gameObject.AddComponent<NavMeshController>();
				}
			}
			return m_navMeshCtrl;
		}
	}

	// 移動コントローラ.
	protected TransformMoveController m_transMoveCtrl = null;
	public TransformMoveController transMoveCtrl {
		get {
			// Same lazy lookup, add-on-miss and caching as navMeshCtrl.
			if(m_transMoveCtrl == null) {
				// 子につけたので子から取得する.
 				m_transMoveCtrl = this.gameObject.GetComponentInChildren<TransformMoveController>();
				if(m_transMoveCtrl == null) {
					// ついてない場合はついていないので付ける.
					m_transMoveCtrl = this.gameObject.AddComponent<TransformMoveController>();
				}
			}
			return m_transMoveCtrl;
		}
	}

	// キャラクターが反応許可時間の条件を満たしました.
	public virtual bool IsConditionsEnable()
	{
		return true;
	}

	// 反応キャラクターになれるかどうか.
	protected virtual bool IsCharacterEnable(Collider other)
	{
		// Only the controlled character counts; any other object, or one without a FieldCharacter,
		// is ignored.
		if(other == null || other.gameObject == null) {
			return false;
		}
		FieldCharacter fieldCharacter = other.gameObject.GetComponent<FieldCharacter>();
		if(fieldCharacter == null || !fieldCharacter.isControlCharacter) {
			return false;
		}
		return true;
	}

	// コライダー反応.
	protected virtual bool IsColliderEnable(Collider other)
	{
		// ポーズ状態なら反応しない.
		if(SingletonMonoBehaviour<PauseManager>.instance.isAnyPause) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// パラメータを取得する.
	/// </summary>
	/// <returns>The parameter.</returns>
	public GimmickParameter GetParameter()
	{
		return m_gimmmickParameter;
	}

	/// <summary>
	/// 範囲内にいるかどうかを判定する.
	/// </summary>
	public virtual bool IsRange(Transform src, float radius)
	{
		// Until Initialize has stored the parameter, no range check can pass.
		GimmickParameter param = GetParameter();
		if(param == null) {
			return false;
		}
		MstGimmickData.Param masterParam = param.masterData;
		// A zero or negative reaction range in the master data turns range access off entirely.
		if(masterParam == null || masterParam.m_reactionRange <= 0.0f) {
			return false;
		}

		// 接触できる距離かどうか.
		Vector3 toTarget = transform.position;
		// The reaction point is shifted along the gimmick's own forward axis. Example: offset 1,
		// reaction range 1.5 and caller radius 0.5 give a reach of 2.0, measured from a point one
		// unit in front of the gimmick.
		toTarget += transform.forward * masterParam.m_reactionOffsetZ;
		if((toTarget - src.position).magnitude > radius + masterParam.m_reactionRange) {
			return false;
		}

		// 角度によるアクセスの制限.
		if(Vector3.Angle(transform.position - src.position, src.transform.forward) > m_accessAngle) {
            // The angle is measured from the caller's facing to the gimmick's origin, not to the
            // shifted reaction point; anything more than m_accessAngle off the caller's facing, 90
            // degrees by default, is rejected.
            return false;
        }
		
		return true;
	}

	/// <summary>
	/// 自動起動かどうか.
	/// </summary>
	public virtual bool IsAutoStartup()
	{
		return false;
	}

	/// <summary>
	/// 自動起動のみかどうか.
	/// </summary>
	public virtual bool IsAutoStartupOnly()
	{
		return false;
	}

	/// <summary>
	/// 自動起動処理.
	/// </summary>
	public virtual void AutoStartup()
	{
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update()
	{
		// 親のUpdate処理.
		base.Update();

		// ギミックの挙動.
		if (m_gimmickBehaviour != null) {
			m_gimmickBehaviour.Run();
		}
	}

	/// <summary>
	/// 演出中か.
	/// </summary>
	/// <returns><c>true</c>, if Wait was ised, <c>false</c> otherwise.</returns>
	public virtual bool IsWait()
	{
		return playingAnimation;
	}

	//----------------------------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	//----------------------------------------------------------------------
	public virtual void Initialize(string gimmickId)
	{
		// パラメータの生成.
		GimmickParameter newParam = new GimmickParameter();
		// Reading masterData below depends on gimmickId having just been set on the new parameter.
		newParam.gimmickId = gimmickId;

		// マスターデータ取得.
		MstGimmickData.Param masterData = newParam.masterData;

		// 大きさ.
		if (masterData.m_modelScale > 0.0f) {
			// The master scale is a percentage applied on top of the current scale; for example,
			// 150 multiplies each axis by 1.5. Zero or less leaves the scale alone.
			float modelScale = masterData.m_modelScale * 0.01f;
			transform.localScale = new Vector3 (transform.localScale.x * modelScale, transform.localScale.y * modelScale, transform.localScale.z * modelScale);
		}

		// ナビメッシュ制御.
		switch ((ExcelDefine.CollisionType)masterData.m_collisionType) {
		// Sphere and capsule get the same obstacle: centred at half the collision height, with a
		// radius averaging the X and Z scales, so X 2 and Z 4 give radius 3. Box uses the three
		// scales as its size; any other collision type gets no obstacle setup here.
		case ExcelDefine.CollisionType.Sphere:
			navMeshCtrl.InitializeObstacle(new Vector3(0.0f, masterData.m_collisionScaleY * 0.5f, 0.0f), (masterData.m_collisionScaleX + masterData.m_collisionScaleZ) * 0.5f, masterData.m_collisionScaleY, true);
			break;
		case ExcelDefine.CollisionType.Capsule:
			navMeshCtrl.InitializeObstacle(new Vector3(0.0f, masterData.m_collisionScaleY * 0.5f, 0.0f), (masterData.m_collisionScaleX + masterData.m_collisionScaleZ) * 0.5f, masterData.m_collisionScaleY, true);
			break;
		case ExcelDefine.CollisionType.Box:
			navMeshCtrl.InitializeObstacle(new Vector3(0.0f, masterData.m_collisionScaleY * 0.5f, 0.0f), new Vector3(masterData.m_collisionScaleX, masterData.m_collisionScaleY, masterData.m_collisionScaleZ), true);
			break;
		}

		// Stored only after the obstacle setup, so GetParameter still returns null while that
		// setup runs.
		m_gimmmickParameter = newParam;

		// ギミックレイヤに設定.
		base.gameObject.layer = LayerMask.NameToLayer("Gimmick");
	}

	// Triggerの入った.
	protected virtual void OnTriggerEnter(Collider other)
	{
		// プレイヤー以外反応しない.
		if (IsCharacterEnable (other) == false) {
			return;
		}

		// Colliderの重なり反応が無効になるタイミング.
		if (IsColliderEnable (other) == false) {
			return;
		}
		// 当たっているコライダーを常に監視する為にtrue.
		isEnter = true;

		// Enter処理.
		OnEnter (other);
	}
	/// <summary>
	/// The second collider is not used; the call behaves exactly like a trigger on this object.
	/// </summary>
	public virtual void RedirectedOnTriggerEnter(Collider other, Collider myself) {
		// 処理を流用.
		OnTriggerEnter(other);
	}

	// Triggerから出た.
	protected virtual void OnTriggerExit(Collider other)
	{
		// プレイヤー以外反応しない.
		if (IsCharacterEnable (other) == false) {
			return;
		}
		// 当たっているコライダーを常に監視する為にfalse.
		isEnter = false;

		// Colliderの重なり反応が無効になるタイミング.
		if (IsColliderEnable (other) == false) {
			// Because isEnter was already cleared above, leaving the trigger during a pause still
			// clears it; only OnExit is skipped.
			return;
		}

		// Exit処理.
		OnExit (other);
	}
	public virtual void RedirectedOnTriggerExit(Collider other, Collider myself) {
		// 処理を流用.
		OnTriggerExit(other);
	}

	// Triggerで重なってる.
	protected virtual void OnTriggerStay(Collider other)
	{
		// プレイヤー以外反応しない.
		if (IsCharacterEnable (other) == false) {
			return;
		}

		// Colliderの重なり反応が無効になるタイミング.
		if (IsColliderEnable (other) == false) {
			return;
		}

		// Stay処理.
		OnStay (other);
	}
	public virtual void RedirectedOnTriggerStay(Collider other, Collider myself) {
		// 処理を流用.
		OnTriggerStay(other);
	}

	//--------------------------------------
	// protectedメソッド
	//--------------------------------------

	// Enter処理.
	protected virtual void OnEnter(Collider other)
	{
	}

	// Exit処理.
	protected virtual void OnExit(Collider other)
	{
	}

	// Stay処理.
	protected virtual void OnStay(Collider other)
	{
	}

	//--------------------------------------
	// publicメソッド
	//--------------------------------------
	public override Vector3 GetCenterPosition()
	{
		// Before Initialize, the base class decides the centre.
		if (m_gimmmickParameter == null) {
			return base.GetCenterPosition ();
		}
		
		MstGimmickData.Param masterData = m_gimmmickParameter.masterData;

		Vector3 position = transform.position;
		// Centre height is half the collision height, scaled by the same percentage as the model.
		// Example: height 2 and scale 150 put the centre 1.5 above the origin.
		float centerY = masterData.m_collisionScaleY * 0.5f;
		if (masterData.m_modelScale > 0.0f) {
			float modelScale = masterData.m_modelScale * 0.01f;
			centerY *= modelScale;
		}
		position.y += centerY;
		return position;
	}

	/// <summary>
	/// ギミックアニメーション再生.
	/// </summary>
	/// <param name="stateName">State name.</param>
	/// <param name="crossFade">クロスフェードさせるかどうか.</param>
	/// <param name="normalizedTime">アニメの何%の時点から再生するか. 0.0f〜1.0f</param>
	/// <param name="onPlayFinish">再生終了時の通知先.</param>
	public void PlayGimmickAnimation(string stateName, bool crossFade = true, float normalizedTime = 0.0f, Action onPlayFinish = null)
	{
		// IsWait reports true from here until one of the finish callbacks fires.
		playingAnimation = true;
		Action action = delegate {
			playingAnimation = false;
			onPlayFinish.Call();
		};
		// The same action fills both callback positions, so playingAnimation is cleared and
		// onPlayFinish is called whichever of the two fires.
		PlayAnimation (stateName, crossFade, 0.1f, 1.0f, normalizedTime, null, action, action);
	}

	/// <summary>
	/// ギミックオン.
	/// </summary>
	/// <param name="animation">演出するかどうか.</param>
	public virtual void SetOn(bool animation = true)
	{
	}

	/// <summary>
	/// ギミックオフ.
	/// </summary>
	/// <param name="animation">演出するかどうか.</param>
	public virtual void SetOff(bool animation = true)
	{
	}

	/// <summary>
	/// ギミック終了時の処理.
	/// </summary>
	public virtual void OnFinish()
	{
	}

	/// <summary>
	/// アクセス失敗時に表示するテキストのIDを取得.
	/// </summary>
	/// <returns>The lost text identifier.</returns>
	public override string GetLostTextId()
	{
		return m_lostTextId;
	}
	/// <summary>
	/// アクセス失敗時に見る必要のあるフラグを取得.
	/// </summary>
	/// <returns>The lost flag.</returns>
	public override string[] GetLostFlag()
	{
		return m_lostFlag;
	}

	/// <summary>
	/// アクセス優先順位を取得する.
	/// </summary>
	/// <returns>The access priority.</returns>
	public virtual int GetAccessPriority()
	{
		return ACCESS_PRIORITY_DEFAULT;
	}

	/// <summary>
	/// 通知..
	/// </summary>
	public override void Notify(Notification notification)
	{
		switch (notification) {
		// Only FieldStart turns the collider back on; EventEnd, MachineryMenuEnd and BattleEnd
		// leave it as the matching start notification left it, which is off.
		case Notification.FieldStart:
			// Rigidbodyの再度接触判定をしているので、念のため一度フラグを切っとく.
			SetColliderEnable(false);
			SetColliderEnable(true);
			break;
		case Notification.FieldEnd:
			SetColliderEnable(false);
			break;
		// Each start notification switches the collider off before its hook runs.
		case Notification.EventStart:
			SetColliderEnable(false);
			OnEventStart();
			break;
		case Notification.EventEnd:
			OnEventEnd();
			break;
		case Notification.MachineryMenuStart:
			SetColliderEnable(false);
			OnMachineryMenuStart();
			break;
		case Notification.MachineryMenuEnd:
			OnMachineryMenuEnd();
			break;
		case Notification.BattleStart:
			SetColliderEnable(false);
			OnBattleStart();
			break;
		case Notification.BattleEnd:
			OnBattleEnd();
			break;
		case Notification.MapJump:
			SetColliderEnable(false);
			OnMapJump();
			break;
		}
	}

	/// <summary>
	/// イベント開始時.
	/// </summary>
	protected virtual void OnEventStart()
	{
		// Each hook below forwards to the gimmick behaviour only when one is set; a subclass that
		// overrides a hook without calling base skips that forwarding.
		if (m_gimmickBehaviour != null) {
			m_gimmickBehaviour.OnEventStart();
		}
	}

	/// <summary>
	/// イベント終了時.
	/// </summary>
	protected virtual void OnEventEnd()
	{
		if (m_gimmickBehaviour != null) {
			m_gimmickBehaviour.OnEventEnd();
		}
	}

	/// <summary>
	/// 機工メニュー開始時.
	/// </summary>
	protected virtual void OnMachineryMenuStart()
	{
		if (m_gimmickBehaviour != null) {
			m_gimmickBehaviour.OnMachineryMenuStart();
		}
	}

	/// <summary>
	/// 機工メニュー終了時.
	/// </summary>
	protected virtual void OnMachineryMenuEnd()
	{
		if (m_gimmickBehaviour != null) {
			m_gimmickBehaviour.OnMachineryMenuEnd();
		}
	}

	/// <summary>
	/// バトル開始時.
	/// </summary>
	protected virtual void OnBattleStart()
	{
		if (m_gimmickBehaviour != null) {
			m_gimmickBehaviour.OnBattleStart();
		}
	}

	/// <summary>
	/// バトル終了時.
	/// </summary>
	protected virtual void OnBattleEnd()
	{
		if (m_gimmickBehaviour != null) {
			m_gimmickBehaviour.OnBattleEnd();
		}
	}

	/// <summary>
	/// マップジャンプ開始時.
	/// </summary>
	protected virtual void OnMapJump()
	{
		if (m_gimmickBehaviour != null) {
			m_gimmickBehaviour.OnMapJump();
		}
	}
}

// EOF
}
