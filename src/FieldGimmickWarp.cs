/*
 * Runs a warp pad that is set up from warp placement data. Every frame, Update checks whether the
 * controlled character is in range and meets the machinery condition. It switches the on and off
 * animations only when m_accessEnable changes, so clips are not restarted each frame. The teleport
 * SE stays silent until Notify receives FadeIn, and Run passes the warp to the event manager.
 */
namespace Garveto
{
	/// <summary>
	/// ワープギミック
	/// </summary>
	public class FieldGimmickWarp : FieldGimmick
	{
		public const float	FADE_TIME		= 0.5f;
		/// <summary>
		/// Passed to the base class as the full 360-degree access angle.
		/// </summary>
		private const float ACCESS_ANGLE	= 360.0f;		// アクセス角度

		//--------------------------------------------------------

		protected MstWarpPlacementData.Param	m_placementData	= null;		// 配置データ
		public MstWarpPlacementData.Param	placementData	{ get { return m_placementData; } }

		private bool m_accessEnable			= false;	// アクセス可能フラグ
		/// <summary>
		/// Set only by a FadeIn notification. Until then, access changes animate without sound.
		/// </summary>
		protected bool m_isSeEnable			= false;

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="placementData"></param>
		public void Initialize(MstWarpPlacementData.Param placementData)
		{
			// Null placement data leaves the warp uninitialised, with no placement data.
			// IsAccessEnable then always returns false.
			if(placementData == null)
			{
				return;
			}

			Initialize(placementData.m_gimmickId);

			m_placementId			= placementData.m_id;
			m_placementData			= placementData;

			//----------------------------
			// アクセス可能範囲

			m_accessAngle			= ACCESS_ANGLE;

			//----------------------------
			// アニメーション

			m_accessEnable			= true;

			PlayGimmickAnimation( "gm_swtc_common_off", crossFade:true, normalizedTime:0.0f );
		}

		/// <summary>
		/// フレーム更新
		/// </summary>
		protected override void Update()
		{
			base.Update();

			FieldCharacter	controlCharacter			= SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			// Without a controlled character the access state is frozen at its last value.
			if(controlCharacter == null)
			{
				return;
			}

			//------------------------------------------------
			// 射程内

			if(IsRange( controlCharacter.transform, controlCharacter.capsuleCollider.radius ) == true)
			{
				// 使用可能になった
				if(IsAccessEnable() == true)
				{
					// Acts only on a false-to-true change, so the SE and on clip fire once per
					// approach rather than every frame.
					if(m_accessEnable == false)
					{
						if(m_isSeEnable == true)
						{
							SingletonMonoBehaviour<SoundManager>.instance.PlaySe( (int)BuildinCueSheet.CueId.SE_GMK_TELEPORT_01 );
						}

						PlayGimmickAnimation( "gm_swtc_common_on", crossFade:true, normalizedTime:0.0f );

						m_accessEnable	= true;
					}
				}
				// 使用できなくなった
				else
				{
					if(m_accessEnable == true)
					{
						m_accessEnable	= false;
						PlayGimmickAnimation( "gm_swtc_common_off", crossFade:true, normalizedTime:0.0f );
					}
				}
			}

			//------------------------------------------------
			// 射程外

			else
			{
				if(m_accessEnable == true)
				{
					m_accessEnable	= false;
					PlayGimmickAnimation( "gm_swtc_common_off", crossFade:true, normalizedTime:0.0f );
				}
			}
		}

		//--------------------------------------------------------
		// インタラクト

		/// <summary>
		/// 実行
		/// </summary>
		public override void Run()
		{
			SingletonMonoBehaviour<EventManager>.instance.Run(this);
		}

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

		/// <summary>
		/// アクセス可能か
		/// </summary>
		/// <returns></returns>
		private bool IsAccessEnable()
		{
			// Master data decides who may use the warp. None allows anyone. Otherwise, a machinery
			// character needs MachineryOnly and any other character needs CharacterOnly. For
			// example, a normal character on a MachineryOnly warp gets false.
			if(m_placementData == null)
			{
				return false;
			}

			//------------------------------------------------

			if(IsConditionsEnable() == false)
			{
				return false;
			}

			FieldCharacter	controlCharacter			= SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			if(controlCharacter != null)
			{
				if(m_placementData.m_machineryCondition == (int)ExcelDefine.MachineryCondition.None)
				{
					return	true;
				}
				if(controlCharacter.isMachinery == true)
				{
					return	m_placementData.m_machineryCondition == (int)ExcelDefine.MachineryCondition.MachineryOnly;
				}
				else
				{
					return	m_placementData.m_machineryCondition == (int)ExcelDefine.MachineryCondition.CharacterOnly;
				}
			}

			return	false;
		}

		public override bool IsConditionsEnable( )
		{
			
			// activeSelf looks at this object's own active flag, not its parents'.
			if(!gameObject.activeSelf)
			{
				return false;
			}

		
			return true;
		}


		public override void Notify(Notification notification)
		{
			base.Notify(notification);

			// 表示時
			if(notification != Notification.FadeIn)
			{
				return;
			}

			// 開始したらSEを鳴らす
			m_isSeEnable	= true;
		}
	}
}
