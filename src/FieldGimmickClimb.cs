using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// 壁登りギミックの制御
	/// </summary>
	public class FieldGimmickClimb : FieldGimmick
	{
		/// <summary>
		/// SEのタイプ
		/// </summary>
		public enum SeType : int
		{
			None,
			Climb_01,
			Climb_02
		}

		public const string TOP_OBJECT_NAME		= "top";			// 上端オブジェクト名
		public const string BOTTOM_OBJECT_NAME	= "bottom";			// 下端オブジェクト名

		// 固有
		[SerializeField]
		private SeType		m_seType = SeType.None;					//!< SE種別

		/// <summary>
		/// 入室した端オブジェクト
		/// </summary>
		/// <remarks>
		/// <see cref="topObject"/> or <see cref="bottomObject"/>
		/// </remarks>
		public GameObject enterObject { get; private set; }

		/// <summary>
		/// 上端オブジェクト
		/// </summary>
		public GameObject topObject { get; private set; }

		/// <summary>
		/// 下端オブジェクト
		/// </summary>
		public GameObject bottomObject { get; private set; }

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			SetModel( gameObject );
			// Collider contact lets the top and bottom child triggers decide which end the player
			// is at.
			contactType = ContactType.Collider;

			// 端オブジェクト取得
			topObject = gameObject.FindInChildren( TOP_OBJECT_NAME );
			bottomObject = gameObject.FindInChildren( BOTTOM_OBJECT_NAME );

			// フィールドギミック管理に追加
			FieldGimmickManager.instance.AddEmbed( this );

			gameObject.layer = LayerMask.NameToLayer( "Gimmick" );
		}

		/// <summary>
		/// 中継: トリガー進入時の中継
		/// </summary>
		/// <param name="other">進入してきたコライダー</param>
		/// <param name="myself">自分のコライダー</param>
		public override void RedirectedOnTriggerEnter( Collider other, Collider myself )
		{
			// 以前の入室状況取得
			var oldEnter = isEnter;

			// The base call may change isEnter, so the earlier value is read first to spot a fresh
			// entry.
			base.RedirectedOnTriggerEnter( other, myself );

			// 新規に入室:入室した端オブジェクト設定
			if( isEnter && isEnter != oldEnter )
			{
				// Only the first end entered is recorded; later overlaps with the other end leave
				// it unchanged.
				enterObject = myself.gameObject;
			}
		}

		/// <summary>
		/// 進入検出 コライダー有効設定
		/// </summary>
		public override void SetColliderEnable( bool enable )
		{
			// コライダー有効設定: 端の判定を無効にするため
			Collider[] collider = GetComponentsInChildren<Collider>();
			if( collider.IsNullOrEmpty() == false )
			{
				for( int i = 0; i < collider.Length; i++ )
				{
					// isTrigger follows enabled, so disabled end colliders do not linger as solid
					// colliders.
					collider[ i ].enabled = enable;
					collider[ i ].isTrigger = enable;
				}
			}

			// 無効化は入室も無効化
			if( enable == false )
			{
				isEnter = false;
			}
		}

		/// <summary>
		/// 退出トリガー
		/// </summary>
		protected override void OnExit( Collider other )
		{
			// 基底呼び出し
			base.OnExit( other );
		}

		/// <summary>
		/// 起動
		/// </summary>
		public override void Run()
		{
			// 移動処理にまかせる
			GameStateManager.instance.Add( new MainSceneStateClimb( this ) );
		}

		/// <summary>
		/// 起動ボタンヘルプのタイプ取得
		/// </summary>
		public override UiButtonHelpWindow.Type GetButtonHelpType()
		{
			return UiButtonHelpWindow.Type.Check;
		}

		/// <summary>
		/// 起動ボタンテキストID取得
		/// </summary>
		public override string GetActionButtonTextId()
		{
			return "MNU0050";
		}

		/// <summary>
		/// アクセスアイコン表示用タイプ取得.
		/// </summary>
		public override UiAccessIconWindow.Type GetAccessIconType()
		{
			return UiAccessIconWindow.Type.Check;
		}

		/// <summary>
		/// 音声の再生
		/// </summary>
		public void PlaySE()
		{
			// SeType.None and any unlisted value play nothing.
			switch( m_seType )
			{
			case SeType.Climb_01:
				SoundManager.instance.PlaySe( 541 );
				break;
			case SeType.Climb_02:
				SoundManager.instance.PlaySe( 554 );
				break;
			}
		}
	}
}
