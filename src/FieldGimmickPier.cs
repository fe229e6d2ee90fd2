/*
 * Sets up a pier gimmick placed in the scene rather than created from placement data. Awake
 * registers it with FieldGimmickManager, looks up its "character" and "ship" child objects, and
 * sets collider contact on the Gimmick layer. IsCharacterEnable decides which colliders count as
 * contact, including ships while isCheckShip is set. isEnable gates the pier by progress and flags
 * from master data. Run adds a MainSceneStateShip built from this pier to the GameStateManager.
 */
using UnityEngine;

namespace Garveto
{
	public class FieldGimmickPier : FieldGimmick
	{
		//=========================================================================
		// 定数
		//=========================================================================

		public const string CHARACTER_OBJECT_NAME = "character";		// 主人公立ちオブジェクト探す名前.
		public const string SHIP_OBJECT_NAME = "ship";					// 船オブジェクトを探す名前.

		//=========================================================================
		// 変数(const readonly)
		//=========================================================================

		//=========================================================================
		// 変数(static)
		//=========================================================================

		//=========================================================================
		// 変数
		//=========================================================================

		private bool m_isCheckShip = false;

		//=========================================================================
		// プロパティ(public)
		//=========================================================================

		// プレハブ主人公オブジェクト
		public GameObject characterObject { get; private set; }

		// プレハブ船オブジェクト
		public GameObject shipObject { get; private set; }

		// 乗り降りする対象であるか
		public bool isEnable
		{
			// A pier with no placement ID, or with no matching pier record, is always usable.
			// Otherwise PlacementManager checks the record's progress range and its enable and
			// disable flags, with TimeZone.None passed as the time zone.
			get
			{
				if ( OtherExtension.IsNullOrEmpty( placementId ) )
				{
					return true;
				}

				MstPierPlacementData.Param mstPierPlacementData = SingletonMonoBehaviour<MasterDataManager>.instance.GetPierPlacementData( placementId );
				if ( mstPierPlacementData == null )
				{
					return true;
				}

				return SingletonMonoBehaviour<PlacementManager>.instance.IsEnable(
					  ExcelDefine.TimeZone.None
					, mstPierPlacementData.m_minProgress
					, mstPierPlacementData.m_maxProgress
					, mstPierPlacementData.m_enableFlag
					, mstPierPlacementData.m_disableFlag
				);
			}
		}

		// 船での乗り降り判定(isEnableをこちらにも登録しておく)
		public bool isCheckShip
		{
			// Set by other code; while true, a collider carrying FieldGimmickShip also counts as
			// contact in IsCharacterEnable.
			get { return m_isCheckShip; }
			set { m_isCheckShip = value; }
		}

		//=========================================================================
		// プロパティ(override)
		//=========================================================================

		//=========================================================================
		// public関数
		//=========================================================================

		//=========================================================================
		// override関数
		//=========================================================================

		//---------------------------------------------------------
		// 初期化
		//---------------------------------------------------------
		protected override void Awake()
		{
			// All setup happens here, and the pier is registered through AddEmbed instead of
			// through an Initialize call with placement data.
			base.Awake();

			// プレハブを配置する.
			SetModel( gameObject );

			// 接触タイプを記録.
			contactType = ContactType.Collider;

			// 子から主人公立ちプレハブを探す.
			characterObject = gameObject.FindInChildren( CHARACTER_OBJECT_NAME );

			// 子から船オブジェクトを探す.
			shipObject = gameObject.FindInChildren( SHIP_OBJECT_NAME );

			// リストに登録.
			SingletonMonoBehaviour<FieldGimmickManager>.instance.AddEmbed( this );

			// レイヤーを変更.
			gameObject.layer = LayerMask.NameToLayer( "Gimmick" );
		}

		//---------------------------------------------------------
		// キャラクターと接触しているか
		//---------------------------------------------------------
		protected override bool IsCharacterEnable( Collider other )
		{
			// A null collider, or one without a game object, never counts as contact.
			if ( other == null ||
				other.gameObject == null )
			{
				return false;
			}

			FieldCharacter fieldCharacter = other.gameObject.GetComponent<FieldCharacter>();
			// The controlled character always counts. Any other object counts only while
			// isCheckShip is set and it carries FieldGimmickShip.
			if ( fieldCharacter == null || !fieldCharacter.isControlCharacter )
			{
				if ( isCheckShip )
				{
					FieldGimmickShip fieldGimmickShip = other.gameObject.GetComponent<FieldGimmickShip>();
					if ( fieldGimmickShip == null )
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		//---------------------------------------------------------
		// 実行
		//---------------------------------------------------------
		public override void Run()
		{
			// 船状態へ
			SingletonMonoBehaviour<GameStateManager>.instance.Add( new MainSceneStateShip( this ) );
		}

		//---------------------------------------------------------
		// ボタン状態取得
		//---------------------------------------------------------
		public override UiButtonHelpWindow.Type GetButtonHelpType()
		{
			return UiButtonHelpWindow.Type.Check;
		}

		//---------------------------------------------------------
		// アクションボタンテキスト取得
		//---------------------------------------------------------
		public override string GetActionButtonTextId()
		{
			return "MNU0050";	// 調べる
		}

		//---------------------------------------------------------
		// アクセスアイコン状態取得
		//---------------------------------------------------------
		public override UiAccessIconWindow.Type GetAccessIconType()
		{
			return UiAccessIconWindow.Type.Check;
		}

		//=========================================================================
		// private関数
		//=========================================================================
	}
}
