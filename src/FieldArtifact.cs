/*
 * Drives a field object that reacts when the controlled character touches or comes near it, using
 * an artifact master record and a placement record. Initialize must run first: it builds the
 * artifact parameter, scales the model and stores the placement, and most queries read that
 * parameter. Unity trigger callbacks and their Redirected counterparts pass a character check and
 * a pause/field-state check before reaching the empty OnEnter, OnExit and OnStay hooks that
 * subclasses override. IsRange gives a proximity test, and the UI overrides choose help type,
 * button text and location name by artifact type.
 */
using UnityEngine;

namespace Garveto
{
	public class FieldArtifact : EventObject
	{
		public enum ContactType
		{
			None,
			Range,
			Collider
		}

		public enum RunType
		{
			Default,
			Unique,
			Rename
		}

		public static string EFFECT_ID_LOST_RELEASE = "eff_eve_420120_0_1";

		private ContactType m_contactType = ContactType.Range;

		public ContactType contactType{
			get{ return m_contactType; }
			protected set{ m_contactType = value; }
		}

		public RunType runType{ get; set; }

		public MstLostPointPlacementData.Param placementData{ get; private set; }

		ArtifactParameter m_artifactParameter;

		private const float ACCESS_ANGLE = 360f;
		private const float ACCESS_HEIGHT = 0.5f;

		/// <summary>
		/// Returns false before Initialize; otherwise true for every artifact type except
		/// LostPoint. isEnableRename applies the same rule.
		/// </summary>
		public bool isEnableUnique{
			get{
				if( m_artifactParameter == null ){
					return false;
				}

				bool enable = false;

				ExcelDefine.ArtifactType artifactType = (ExcelDefine.ArtifactType)m_artifactParameter.masterData.m_artifactType;

				switch( artifactType ){
				case ExcelDefine.ArtifactType.LostPoint:
					break;
				default:
					enable = true;
					break;
				}

				return enable;
			}
		}

		public bool isEnableRename{
			get{
				if( m_artifactParameter == null ){
					return false;
				}

				bool enable = false;

				ExcelDefine.ArtifactType artifactType = (ExcelDefine.ArtifactType)m_artifactParameter.masterData.m_artifactType;

				switch( artifactType ){
				case ExcelDefine.ArtifactType.LostPoint:
					break;
				default:
					enable = true;
					break;
				}

				return enable;
			}
		}

		/// <summary>
		/// Accepts only colliders whose game object carries a FieldCharacter that is the controlled
		/// character; a null collider or any other object is ignored.
		/// </summary>
		protected virtual bool IsCharacterEnable(Collider other)
		{
			if (other == null || other.gameObject == null)
			{
				return false;
			}

			// 操作キャラじゃなかったら回避
			FieldCharacter hit = other.gameObject.GetComponent<FieldCharacter>();
			if (hit == null || !hit.isControlCharacter) return false;

			return true;
		}

		/// <summary>
		/// Blocks trigger handling while any pause is active or when the main scene state is
		/// anything other than the field.
		/// </summary>
		protected virtual bool IsColliderEnable(Collider other)
		{
			if (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
			{
				return false;
			}

			if (SingletonMonoBehaviour<GameStateManager>.instance.GetActiveState() != MainSceneState.STATE_FIELD)
			{
				return false;
			}

			return true;
		}

		public ArtifactParameter GetParameter()
		{
			return m_artifactParameter;
		}

		/// <summary>
		/// Returns false before Initialize has set the parameter.
		/// </summary>
		public virtual bool IsRange(Transform src, float radius)
		{
			ArtifactParameter param = GetParameter();
			if (param == null)
			{
				return false;
			}

			// 自分のY位置を基準に
			// 高さ判定
			Vector3 pos = this.transform.position;
			// Height gate against this object's own Y: a source 0.4 away vertically passes, while
			// one 0.5 or more away fails.
			if (Mathf.Abs(pos.y - src.position.y) >= ACCESS_HEIGHT)
			{
				return false;
			}

			// Distance is measured from a point pushed m_reactionOffsetZ along this object's
			// forward axis, not from its pivot.
			pos += (this.transform.forward * param.masterData.m_reactionOffsetZ );

			// 距離判定
			if( ( pos - src.position ).magnitude > ( radius + param.masterData.m_reactionRange ) )
			{
				return false;
			}

			// 角度判定
			if( Vector3.Angle( this.transform.position - src.position, src.transform.forward ) > ACCESS_ANGLE )
			{
				return false;
			}

			return true;
		}

		public virtual void Initialize(string artifactId,MstLostPointPlacementData.Param placementData)
		{
			ArtifactParameter param = new ArtifactParameter();
			param.artifactId = artifactId;
			// The scale factor is a percentage applied on top of the current local scale, so 150
			// gives 1.5x; zero or negative leaves the scale untouched, and calling Initialize
			// again compounds it.
			MstArtifactData.Param mst = param.masterData;
			if( mst.m_modelScale > 0f ){
				float scale = mst.m_modelScale * 0.01f;

				this.transform.localScale = 
					new UnityEngine.Vector3
					(
						this.transform.localScale.x * scale, 
						this.transform.localScale.y * scale, 
						this.transform.localScale.z * scale
					);
			}

			this.placementData = placementData;

			m_artifactParameter = param;
		}

		public override void Run()
		{
			SingletonMonoBehaviour<EventManager>.instance.Run(this);
		}

		protected virtual void OnTriggerEnter(Collider other)
		{
			if (!IsCharacterEnable( other )) return;

			if (!IsColliderEnable(other)) return;

			// isEnter is set only after both checks pass.
			isEnter = true;

			OnEnter(other);
		}

		public virtual void RedirectedOnTriggerEnter(Collider other, Collider myself)
		{
			// Feeds a relayed trigger event through the same checks as the direct callback.
			OnTriggerEnter(other);
		}

		protected virtual void OnTriggerExit( Collider other )
		{
			if (!IsCharacterEnable( other )) return;

			// Cleared before the pause/state check, so leaving during a pause still resets the
			// flag even though OnExit is skipped.
			isEnter = false;

			if (!IsColliderEnable(other)) return;

			OnExit(other);
		}

		public virtual void RedirectedOnTriggerExit(Collider other, Collider myself)
		{
			OnTriggerExit(other);
		}

		protected virtual void OnTriggerStay(Collider other)
		{
			if (!IsCharacterEnable( other )) return;

			if (!IsColliderEnable(other)) return;

			OnStay(other);
		}

		public virtual void RedirectedOnTriggerStay(Collider other, Collider myself)
		{
			OnTriggerStay(other);
		}

		protected virtual void OnEnter(Collider other)
		{
		}

		protected virtual void OnExit(Collider other)
		{
		}

		protected virtual void OnStay(Collider other)
		{
		}

		// 配置確定時に呼ばれる
		public virtual void OnPlacement()
		{
		}

		public virtual void OnAccess()
		{
		}

		public override Vector3 GetCenterPosition()
		{
			// Without a parameter this falls back to the base center.
			if( m_artifactParameter == null ){
				return base.GetCenterPosition();
			}

			MstArtifactData.Param mst = m_artifactParameter.masterData;

			Vector3 pos = this.transform.position;
			// Raises the point by half the reaction range times the model scale: range 2 at scale
			// 200 lifts y by 2.
			float radius = mst.m_reactionRange * 0.5f;

			if( mst.m_modelScale > 0f ){
				float scale = mst.m_modelScale * 0.01f;

				radius *= scale;
			}

			pos.y += radius;

			return pos;
		}

		// UI用
		public override UiButtonHelpWindow.Type GetButtonHelpType()
		{
			UiButtonHelpWindow.Type type = UiButtonHelpWindow.Type.Invalid;

			// Reads the parameter without a null check, so Initialize must have run; types other
			// than LostPoint and Monument give Invalid.
			switch ((ExcelDefine.ArtifactType)m_artifactParameter.masterData.m_artifactType) {
			case ExcelDefine.ArtifactType.LostPoint:
				type = UiButtonHelpWindow.Type.Check;
				break;
			case ExcelDefine.ArtifactType.Monument:
				type = UiButtonHelpWindow.Type.Monument;
				break;
			}

			return type;
		}

		// UI用
		public override string GetActionButtonTextId()
		{
			string textId = string.Empty;

			// Unlisted types return an empty text id.
			switch ((ExcelDefine.ArtifactType)m_artifactParameter.masterData.m_artifactType) {
			case ExcelDefine.ArtifactType.LostPoint:
				textId = "MNU0050";
				break;
			case ExcelDefine.ArtifactType.Monument:
				textId = "MNU0069";
				break;
			}

			return textId;
		}

		// UI用
		public override UiAccessIconWindow.Type GetAccessIconType()
		{
			return UiAccessIconWindow.Type.Check;
		}

		public override string GetLocationName()
		{
			string name = string.Empty;

			// Only monuments have a name, looked up in save data by the placement id; LostPoint
			// and other types return an empty string.
			switch ((ExcelDefine.ArtifactType)m_artifactParameter.masterData.m_artifactType) {
			case ExcelDefine.ArtifactType.LostPoint:
				break;
			case ExcelDefine.ArtifactType.Monument:
				name = SingletonMonoBehaviour<SaveDataManager>.instance.GetArtifactName( placementData.m_id );
				break;
			}

			return name;
		}
	}
}
