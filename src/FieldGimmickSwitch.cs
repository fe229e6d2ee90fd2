/*
 * Drives a switch gimmick whose kind (door, bridge, floor, elevator, force field or enemy eraser)
 * comes from a prefix found in its placement id. Awake works out that kind and its saved state
 * through IsOn, replays the matching on or off pose without animation, then copies the key id and
 * focus flag from the kind's master placement row. Run passes the switch to the event manager, and
 * OnFinish writes the outcome back to save data for that kind. SetOn and SetOff share
 * m_isAnimStateOn, so the clip SetOn plays depends on which of the two ran last.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// スイッチ
	/// </summary>
	public class FieldGimmickSwitch : FieldGimmick
	{
		/// <summary>
		/// Stays Invalid unless IsOn matches a prefix. Every switch in the file then falls through
		/// without a case, so an unrecognised id gives a switch with no save effect.
		/// </summary>
		public enum Category
		{
			Invalid = 0,

			Door,		// ドア
			Bridge,		// 橋
			Floor,		// 床
			Elevator,	// エレベーター
			ForceField,	// フォースフィールド
			EnemyEraser,	// 敵消去装置
		}

		// スイッチSE種別
		public enum SwitchSeType
		{
			None = 0,
			Switch_01,		// スイッチ1
			Switch_02,		// スイッチ2
			Switch_03,		// スイッチ3
		}

		// ワークSE種別
		public enum WorkSeType
		{
			None = 0,
			Work,// 作動物
		}

		/// <summary>
		/// IsOn looks for these with Contains, not as a leading match, so a prefix anywhere in the
		/// id counts.
		/// </summary>
		public const string PLACEMENTID_CATEGORY_DOOR			= "DOR_";		// ドア
		public const string PLACEMENTID_CATEGORY_BRIDGE			= "BRG_";		// 橋
		public const string PLACEMENTID_CATEGORY_FLOOR			= "FLR_";		// 床
		public const string PLACEMENTID_CATEGORY_ELEVATOR		= "ELV_";		// エレベーター
		public const string PLACEMENTID_CATEGORY_FORCE_FIELD	= "FFD_";		// フォースフィールド
		public const string PLACEMENTID_CATEGORY_ENEMY_ERASER	= "EER_";		// 敵消去装置

		//--------------------------------------------------------
		// パラメータ

		Category						m_category			= Category.Invalid;	// 種別
		/// <summary>
		/// m_category is assigned only inside IsOn.
		/// </summary>
		public Category					category			{ get { return m_category; } }

		//--------------------------------------------------------
		// 鍵(ディンプルキー)所持なら開くギミック

		public string						keyPresentId		{ get; private set; }	// プレゼントマスタのId(ディンプルキー)
		/// <summary>
		/// Elevator and enemy eraser switches always leave this false. A force field takes it from
		/// its row. A switch with no matching row keeps the default of false.
		/// </summary>
		public bool							isDisableFocus		{ get; private set; }	// カーソルロックしない場合はtrue
		System.Collections.Generic.List<MstPresentData.Param>	m_keyPresentList	= null;
		/// <summary>
		/// Returns null when no key id is set. Otherwise it returns the master present list for
		/// that id, without checking whether the key was already used.
		/// </summary>
		public System.Collections.Generic.List<MstPresentData.Param>	GetKeyPresentList()
		{
			if(OtherExtension.IsNullOrEmpty(keyPresentId) )		// nullまたはEmptyならnull
			{
				return null;
			}

			return SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(keyPresentId);
		}

		private bool						m_isAnimStateOn		= false;
		[SerializeField] private SwitchSeType			m_seType			= SwitchSeType.None;
		[SerializeField] private WorkSeType				m_workSeType		= WorkSeType.None;

		/// <summary>
		/// 初期化処理
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			
			// The switch object itself is registered as the model that the gimmick animations play
			// on.
			SetModel(this.gameObject);

			//--------------------------------------------------------

			if(!OtherExtension.IsNullOrEmpty(m_placementId))
			{
				// This call must come before the category switch below, because it is where
				// m_category gets set. If the placement id is empty it never runs, the category
				// stays Invalid, and no master data is read.
				if(IsOn())
				{
					// With animation false, the clip jumps to normalized time 1.0 and no SE plays.
					// A switch saved as on therefore appears already flipped when the scene loads.
					SetOn(false);
				}
				else
				{
					SetOff(false);
				}
			}

			Category tmp_category	= m_category;

			switch(tmp_category)
			{
				case Category.Door:
					{
						MstDoorPlacementData.Param dat = SingletonMonoBehaviour<MasterDataManager>.instance.GetDoorPlacementData(m_placementId);

						if(dat != null)
						{
							keyPresentId	= dat.m_keyPresentId;
							isDisableFocus	= dat.m_disableFocus;
						}
					}
					break;

				case Category.Bridge:
					{
						MstBridgePlacementData.Param	dat	= SingletonMonoBehaviour<MasterDataManager>.instance.GetBridgePlacementData(m_placementId);

						if(dat != null)
						{
							keyPresentId	= dat.m_keyPresentId;
							isDisableFocus	= dat.m_disableFocus;
						}
					}
					break;

				case Category.Floor:
					{
						MstFloorPlacementData.Param	dat	= SingletonMonoBehaviour<MasterDataManager>.instance.GetFloorPlacementData(m_placementId);

						if(dat != null)
						{
							keyPresentId	= dat.m_keyPresentId;
							isDisableFocus	= dat.m_disableFocus;
						}
					}
					break;

				case Category.Elevator:
					{
						MstElevatorPlacementData.Param	dat	= SingletonMonoBehaviour<MasterDataManager>.instance.GetElevatorPlacementData(m_placementId);

						if(dat != null)
						{
							keyPresentId	= dat.m_keyPresentId;
							// Elevator rows only supply the key id. Focus locking is always on for
							// elevators.
							isDisableFocus	= false;
						}
					}
					break;

				// Force field switches never get a key id, so GetKeyPresentList returns null for
				// them.
				case Category.ForceField:
					{
						MstForceFieldPlacementData.Param	dat	= SingletonMonoBehaviour<MasterDataManager>.instance.GetForceFieldPlacementData(m_placementId);

						if(dat != null)
						{
							isDisableFocus= dat.m_disableFocus;
						}
					}
					break;

				case Category.EnemyEraser:
					{
						isDisableFocus	= false;
					}
					break;
			}

			//--------------------------------------------------------

			contactType	= ContactType.Collider;

			// Registration happens after the contact type is set to Collider. Awake finishes by
			// moving the object to the Gimmick layer.
			SingletonMonoBehaviour<FieldGimmickManager>.instance.AddEmbed( this );

			this.gameObject.layer	= LayerMask.NameToLayer( "Gimmick" );
		}

		/// <summary>
		/// 実行
		/// </summary>
		public override void Run()
		{
			SingletonMonoBehaviour<EventManager>.instance.Run(this);
		}

		/// <summary>
		/// オンにする
		/// </summary>
		/// <param name="animation"></param>
		public override void SetOn(bool animation = true)
		{
			// invalid状態にする
			isInvalid = true;

			// Flips between the on and off clips on each call. For example, Awake's SetOn(false)
			// leaves m_isAnimStateOn true, so the next SetOn plays the off clip and sets it back
			// to false.
			if(m_isAnimStateOn == false)
			{
				PlayGimmickAnimation("gm_swtc_common_on", animation, animation == true ? 0.0f : 1.0f);
			}
			else
			{
				PlayGimmickAnimation("gm_swtc_common_off", animation, animation == true ? 0.0f : 1.0f);
			}

			m_isAnimStateOn	= !m_isAnimStateOn;

			//------------------------------------------------------------
			// 状態依存の処理

			Category	tmp_category	= m_category;

			switch(tmp_category)
			{
				case Category.Floor:
					{
						MstFloorPlacementData.Param	dat	= SingletonMonoBehaviour<MasterDataManager>.instance.GetFloorPlacementData(m_placementId);

						if(dat != null)
						{
							// Once a floor switch is on, its ground id is added to the manager's
							// ignore-area mask.
							SingletonMonoBehaviour<FieldGimmickManager>.instance.AddIgnoreAreaMask(dat.m_groundId);
						}
					}
					break;

				case Category.ForceField:
					{
						isInvalid	= false;
					}
					break;
			}

			//------------------------------------------------------------

			if(animation == true)
			{
				SwitchSeType	tmp_seType	= m_seType;

				switch(tmp_seType)
				{
					case SwitchSeType.Switch_01:
						{
							SingletonMonoBehaviour<SoundManager>.instance.PlaySe( (int)BuildinCueSheet.CueId.SE_GMK_SWITCH_01 );
						}
						break;

					case SwitchSeType.Switch_02:
						{
							SingletonMonoBehaviour<SoundManager>.instance.PlaySe( (int)BuildinCueSheet.CueId.SE_GMK_SWITCH_02 );
						}
						break;

					case SwitchSeType.Switch_03:
						{
							SingletonMonoBehaviour<SoundManager>.instance.PlaySe( (int)BuildinCueSheet.CueId.SE_GMK_SWITCH_03 );
						}
						break;
				}
			}
		}

		/// <summary>
		/// オフにする
		/// </summary>
		/// <param name="animation"></param>
		public override void SetOff(bool animation = true)
		{
			// Resets the toggle, so the next SetOn always plays the on clip first.
			PlayGimmickAnimation("gm_swtc_common_off", animation, animation == true ? 0.0f : 1.0f);

			m_isAnimStateOn	= false;
		}

		/// <summary>
		/// 終了時に呼ばれる
		/// </summary>
		public override void OnFinish()
		{
			// The elevator and force field cases XOR the saved value with this true, which flips
			// it. For example, false ^ true = true and true ^ true = false. The other categories
			// only ever set their saved value to true.
			bool	isOnNext	= true;	// 状態反転の場合のみ使用する

			Category	tmp_category	= m_category;

			switch(tmp_category)
			{
				case Category.Door:
					{
						MstDoorPlacementData.Param	doorParam	= SingletonMonoBehaviour<MasterDataManager>.instance.GetDoorPlacementData(placementId);

						// 配置データがあって、イベントフラグがある場合、そっちを見る
						if(doorParam != null && OtherExtension.IsNullOrEmpty(doorParam.m_startupFlag) == false)
						{
							SingletonMonoBehaviour<SaveDataManager>.instance.SetEventValue(doorParam.m_startupFlag, 1);
						}
						// 配置データがなかったり、イベントフラグがない場合、スイッチとしてセーブデータを更新する
						else
						{
							SingletonMonoBehaviour<SaveDataManager>.instance.SetDoorOpen(placementId, true);
						}
					}
					break;

				case Category.Bridge:
					SingletonMonoBehaviour<SaveDataManager>.instance.SetBridgeOpen(placementId, true);
					break;

				case Category.Floor:
					SingletonMonoBehaviour<SaveDataManager>.instance.SetFloorOn(placementId, true);
					break;

				case Category.Elevator:
					{
						bool	elevatorIsOn	= SingletonMonoBehaviour<SaveDataManager>.instance.IsElevatorOn(placementId);

						SingletonMonoBehaviour<SaveDataManager>.instance.SetElevatorOn(placementId, (elevatorIsOn ^ isOnNext));
					}
					break;

				case Category.ForceField:
					{
						bool	forceFieldIsReverse	= SingletonMonoBehaviour<SaveDataManager>.instance.IsForceFieldReverse(placementId);

						SingletonMonoBehaviour<SaveDataManager>.instance.SetForceFieldReverse(placementId, (forceFieldIsReverse ^ isOnNext));
					}
					break;

				case Category.EnemyEraser:
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetEnemyEraserOn(placementId, true);
					}
					break;
			}
		}

		/// <summary>
		/// マップジャンプ時
		/// </summary>
		protected override void OnMapJump()
		{
			base.OnMapJump();

			Category	tmp_category	= m_category;

			switch(tmp_category)
			{
				// Only the enemy eraser reacts to a map jump. Its saved on state is cleared, and
				// the other kinds keep theirs.
				case Category.EnemyEraser:
					{
						SingletonMonoBehaviour<SaveDataManager>.instance.SetEnemyEraserOn(placementId, false);
					}
					break;
			}
		}

		//--------------------------------------------------------
		// インタラクト

		/// <summary>
		/// ボタンヘルプ(補助画面で表示されるやつ)のアイコンタイプ
		/// </summary>
		public override UiButtonHelpWindow.Type GetButtonHelpType()
		{
			return UiButtonHelpWindow.Type.Check;
		}

		/// <summary>
		/// アクションボタン表示用テキストId
		/// </summary>
		public override string GetActionButtonTextId()
		{
			return	"MNU0050";	// 調べる
		}

		/// <summary>
		/// アクセスアイコン(カーソルが乗っているもの、中央近くのもの)
		/// </summary>
		public override UiAccessIconWindow.Type GetAccessIconType()
		{
			return UiAccessIconWindow.Type.Check;
		}

		// 作動物
		public System.Collections.IEnumerator PlayWorkSe()
		{
			// Coroutine. None ends at once. Work plays the work SE and then waits 0.5 seconds
			// before the coroutine finishes.
			WorkSeType	tmp_workSeType	= m_workSeType;
			switch( tmp_workSeType )
			{
				case WorkSeType.Work:
				{
					SingletonMonoBehaviour<SoundManager>.instance.PlaySe( (int)BuildinCueSheet.CueId.SE_GMK_WORK_01 );
					yield return new WaitForSecondsWithPause(0.5f);
				}
				break;
			}
		}

		//--------------------------------------------------------
		bool IsOn()
		{
			// Prefixes are tested in a fixed order and the first match wins. For example, "DOR_01"
			// becomes Door and returns IsDoorOpen. An id matching no prefix returns false and
			// leaves m_category unchanged.
			bool	isOn	= false;

			// ドア
			if(m_placementId.Contains( PLACEMENTID_CATEGORY_DOOR) == true)
			{
				isOn		= SingletonMonoBehaviour<SaveDataManager>.instance.IsDoorOpen( m_placementId );
				m_category	= Category.Door;
			}
			// 橋
			else if(m_placementId.Contains( PLACEMENTID_CATEGORY_BRIDGE) == true)
			{
				isOn		= SingletonMonoBehaviour<SaveDataManager>.instance.IsBridgeOpen( m_placementId );
				m_category	= Category.Bridge;
			}
			// 床
			else if(m_placementId.Contains( PLACEMENTID_CATEGORY_FLOOR) == true)
			{
				isOn		= SingletonMonoBehaviour<SaveDataManager>.instance.IsFloorOn( m_placementId );
				m_category	= Category.Floor;
			}
			// エレベーター
			else if(m_placementId.Contains( PLACEMENTID_CATEGORY_ELEVATOR) == true)
			{
				isOn		= SingletonMonoBehaviour<SaveDataManager>.instance.IsElevatorOn( m_placementId );
				m_category	= Category.Elevator;
			}
			// フォースフィールド
			else if(m_placementId.Contains( PLACEMENTID_CATEGORY_FORCE_FIELD) == true)
			{
				// For force fields, the reverse flag stands in for the on state.
				isOn		= SingletonMonoBehaviour<SaveDataManager>.instance.IsForceFieldReverse( m_placementId );
				m_category	= Category.ForceField;
			}
			// 敵消去装置
			else if(m_placementId.Contains( PLACEMENTID_CATEGORY_ENEMY_ERASER) == true)
			{
				isOn		= SingletonMonoBehaviour<SaveDataManager>.instance.IsEnemyEraserOn( m_placementId );
				m_category	= Category.EnemyEraser;
			}

			return	isOn;
		}
	}
}
