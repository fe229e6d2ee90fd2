/*
 * Shows pooled battle popups in three kinds: numeric or string texts, kill-name popups and
 * level-up popups, each placed at a target transform's screen position. PreInitialize sets off a
 * chained setup: the text pool is created, a coroutine takes all 160 text controllers out of it
 * across several frames, then the kill-name pool and finally the level-up pool are filled, and
 * only then does initialized turn true. ShowPopupText takes a free text controller, works out a
 * per-target stagger delay and a screen position that avoids that target's other popups, and
 * records the controller as showing. UpdateBattleLoop then drives every visible popup, drops text
 * controllers that have finished and counts down the per-target delays.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// バトルUI ポップアップテキスト
	/// </summary>
	public class UiBattlePopupTextWindow : UiBattleBaseWindow
	{
		/// <summary>
		/// The three template objects are the keys passed to ObjectPoolManager for both pool
		/// creation and GetFromPool, and Initialize deactivates them so that only the pooled copies
		/// appear.
		/// </summary>
		[Header("UiBattlePopupTextWindow")]
		[SerializeField] private GameObject m_orgGoPopupTxt = null;		//!< 元ネタオブジェポップアップテキスト
		[SerializeField] private GameObject m_orgGoPopupKillName = null;//!< 元ネタオブジェポップアップ敵名
		[SerializeField] private GameObject m_orgGoPopupLvUp = null;    //!< 元ネタオブジェポップアップLvUp

		private RectTransform m_rectTransformCache = null;				//!< レクトトランスフォームキャッシュ
		private UiRootController m_uiRootCtrlCache = null;				//!< UIルートコントローラーキャッシュ
		/// <summary>
		/// Holds every text controller taken from the pool, free or busy; GetUsablePopupTextCtrl
		/// adds more when all of them are showing.
		/// </summary>
		private	List<UiBattlePopupTextController> m_popupTxtCtrlList	// ポップアップテキストコントローラーリスト
			= new List<UiBattlePopupTextController>( CREATE_POOL_COUNT_TXT );
		private List<UiBattlePopupKillNameController> m_popupKillNameCtrlList	// ポップアップ敵名コントローラーリスト
			= new List<UiBattlePopupKillNameController>( CREATE_POOL_COUNT_KILL_NAME );
		private List<UiBattlePopupLvUpController> m_popupLvUpCtrlList // ポップアップLvUpコントローラーリスト
			= new List<UiBattlePopupLvUpController>( CREATE_POOL_COUNT_LV_UP );

		/// <summary>
		/// Start point of the round-robin search for a free text controller, so the search resumes
		/// after the last one handed out instead of rescanning from index 0.
		/// </summary>
		private int m_popupTxtSearchIndex = 0;							//!< ポップアップテキスト検索番号

		/// <summary>
		/// Subset of m_popupTxtCtrlList added by ShowPopupText; only these are updated each frame,
		/// and overlap checks for text popups look only here.
		/// </summary>
		private List<UiBattlePopupTextController> m_showingPopupTxtCtrlList	// 表示中のポップアップテキストコントローラーリスト
			= new List<UiBattlePopupTextController>( CREATE_POOL_COUNT_TXT );

		/// <summary>
		/// One entry per target transform whose remaining time is how long the next popup on that
		/// target must wait; it grows by m_delayTime per popup and counts down each frame.
		/// </summary>
		private class DelayParam	//!< ダブルポップアップ禁止用総当たり用クラス
		{
			public Transform m_transTarget;			//!< 表示ターゲットトランス
			public float m_remainDelayTime;			//!< 残り遅延時間
			public DelayParam( Transform transTarget, float remainDelayTime )
			{
				m_transTarget = transTarget;
				m_remainDelayTime = remainDelayTime;
			}
		}
		private List<DelayParam> m_popupTxtDelayList						// ポップアップ遅延リスト テキスト
			= new List<DelayParam>( CREATE_POOL_COUNT_TXT / 10 );

		private float m_showTime = 0.0f;								//!< 表示時間
		/// <summary>
		/// Read from global battle data in Initialize; a value of 0 or less turns the whole stagger
		/// mechanism off.
		/// </summary>
		private float m_delayTime = 0.0f;								//!< ポップアップ禁止時間

		private bool m_createdPopupTxt = false;							//!< ポップアップテキスト作成フラグ

		private const int CREATE_POOL_COUNT_TXT = 160;					//!< 事前作成プール数 ポップテキスト
		private const int CREATE_POOL_COUNT_KILL_NAME = 16;				//!< 事前作成プール数 ポップ敵名
		private const int CREATE_POOL_COUNT_LV_UP = 8;					//!< 事前作成プール数 ポップLvUp
		/// <summary>
		/// Used both as the pool manager's per-frame creation limit and as the yield interval in
		/// InitializePopupTxtCoroutine.
		/// </summary>
		private const int CREATE_LIMIT_AT_FRAME = 10;					//!< １フレームで作成できる制限数
		/// <summary>
		/// Radius in anchored UI units under which two popups on the same target count as
		/// overlapping; it is also the ring spacing for the alternative positions.
		/// </summary>
		private const float OVERLAY_DISTANCE = 75.0f;					//!< 重ねる距離

		//! 表示中か
		public override bool showing { get {
			// Text popups are checked only through the showing list, while kill-name and level-up
			// controllers are checked across their whole pools because they have no separate
			// showing list.
			for ( int i = 0; i < m_showingPopupTxtCtrlList.Count; ++i ) {
				if ( m_showingPopupTxtCtrlList[i].showing ) { return true; }
			}
			for ( int i = 0; i < m_popupKillNameCtrlList.Count; ++i ) {
				if ( m_popupKillNameCtrlList[i].showing ) { return true; }
			}
			for ( int i = 0; i < m_popupLvUpCtrlList.Count; ++i ) {
				if ( m_popupLvUpCtrlList[i].showing ) { return true; }
			}
			return false; } }
		public bool initialized { get { return m_createdPopupTxt; } }	//!< 初期化したか
		private bool useDelay { get { return (0.0f < m_delayTime); } }	//!< 遅延が有効か

		//! メソッドUiBase.PreInitialize
		public override void PreInitialize()
		{
			m_rectTransformCache = rectTransform;
			m_uiRootCtrlCache = uiRootCtrl;

			// ポップアップテキスト作成
			SingletonMonoBehaviour<ObjectPoolManager>.instance.CreatePool(
				m_orgGoPopupTxt, CREATE_POOL_COUNT_TXT
				, CREATE_LIMIT_AT_FRAME, () => {
				// Setup continues asynchronously through this coroutine, so callers must wait for
				// initialized before relying on the text pool.
				SingletonMonoBehaviour<CoroutineManager>.instance.StartIE(
					InitializePopupTxtCoroutine() );
			} );
		}

		//! ポップアップテキスト初期化コルーチン
		private IEnumerator InitializePopupTxtCoroutine()
		{
			for ( int i = 0; i < CREATE_POOL_COUNT_TXT; ++i ) {
				Transform trans = SingletonMonoBehaviour<ObjectPoolManager>.instance.GetFromPool( m_orgGoPopupTxt );
				trans.SetParent( m_rectTransformCache, false );
				m_popupTxtCtrlList.Add( trans.GetComponent<UiBattlePopupTextController>() );
				// Yields when i is 0, 10, 20 … 150, which spreads the 160 reparent-and-add steps
				// over 16 frames.
				if ( ( i % CREATE_LIMIT_AT_FRAME ) == 0 ) { yield return null; }
			}
			// Closing happens only after every controller has been reparented under this window,
			// so each one starts hidden.
			for ( int i = 0; i < m_popupTxtCtrlList.Count; ++i ) { m_popupTxtCtrlList[i].Close(); }

			// ポップアップ敵名作成
			SingletonMonoBehaviour<ObjectPoolManager>.instance.CreatePool(
				m_orgGoPopupKillName, CREATE_POOL_COUNT_KILL_NAME
				, CREATE_LIMIT_AT_FRAME, () => {
				// The nested callbacks force the order kill-name pool, then level-up pool, with
				// each step starting only after the previous pool exists.
				InitializePopupKillName();

				// ポップアップLvUp作成
				SingletonMonoBehaviour<ObjectPoolManager>.instance.CreatePool(
					m_orgGoPopupLvUp, CREATE_POOL_COUNT_LV_UP
					, CREATE_LIMIT_AT_FRAME, () => {
					InitializePopupLvUp();
				} );
			} );
		}

		//! ポップアップ敵名初期化
		private void InitializePopupKillName()
		{
			for ( int i = 0; i < CREATE_POOL_COUNT_KILL_NAME; ++i ) {
				Transform trans = SingletonMonoBehaviour<ObjectPoolManager>.instance.GetFromPool( m_orgGoPopupKillName );
				trans.SetParent( m_rectTransformCache, false );
				m_popupKillNameCtrlList.Add( trans.GetComponent<UiBattlePopupKillNameController>() );
			}
			for ( int i = 0; i < m_popupKillNameCtrlList.Count; ++i ) { m_popupKillNameCtrlList[i].Close(); }
		}

		//! ポップアップLvUp初期化
		private void InitializePopupLvUp()
		{
			for ( int i = 0; i < CREATE_POOL_COUNT_LV_UP; ++i ) {
				Transform trans = SingletonMonoBehaviour<ObjectPoolManager>.instance.GetFromPool( m_orgGoPopupLvUp );
				trans.SetParent( m_rectTransformCache, false );
				m_popupLvUpCtrlList.Add( trans.GetComponent<UiBattlePopupLvUpController>() );
			}
			for ( int i = 0; i < m_popupLvUpCtrlList.Count; ++i ) { m_popupLvUpCtrlList[i].Close(); }

			// Set only here at the end of the chain, so initialized means that all three
			// controller lists are filled.
			m_createdPopupTxt = true;
		}

		//! メソッドUiBase.Initialize
		public override void Initialize()
		{
			// SNComponentクラスを使用していないので、遅延初期化のためここで実行
			Awake();

			// 元ネタオブジェッ非表示
			m_orgGoPopupTxt.SetActive( false );
			m_orgGoPopupLvUp.SetActive( false );
			m_orgGoPopupKillName.SetActive( false );

			// Both times come from the BattleManager's global battle data and are passed unchanged
			// to every text controller's Show.
			m_showTime = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_popupTextShowTime;
			m_delayTime = SingletonMonoBehaviour<BattleManager>.instance.globalBattleData.m_popupTextDelayTime;

			SetActive( true );
		}

		//! メソッドUiBase.Uninitialize
		public override void Uninitialize()
		{
		}

		//! メソッドUiBase.Open
		public override void Open()
		{
			// Opening while something is visible does nothing; otherwise it just activates the
			// window.
			if ( showing ) { return; }
			SetActive( true );
		}

		//! メソッドUiBase.Close
		public override void Close()
		{
			if ( !showing ) { return; }
		}

		//! 表示物コントロール
		public override void UpdateBattleLoop()
		{
			// When nothing is visible the whole update is skipped, including the delay countdown
			// below, so the remaining delay times stay frozen until a popup shows again.
			if ( !showing ) { return; }

			// Iterates backwards so that RemoveAt does not shift controllers that have not been
			// visited yet.
			for ( int i = m_showingPopupTxtCtrlList.Count - 1; i >= 0; --i ) {
				m_showingPopupTxtCtrlList[i].UpdatePopupText();
				if ( !m_showingPopupTxtCtrlList[i].showing ) { m_showingPopupTxtCtrlList.RemoveAt( i ); }
			}

			for ( int i = 0; i < m_popupKillNameCtrlList.Count; ++i ) {
				m_popupKillNameCtrlList[i].UpdatePopupText();
			}

			for ( int i = 0; i < m_popupLvUpCtrlList.Count; ++i ) {
				m_popupLvUpCtrlList[i].UpdatePopupText();
			}

			if ( useDelay ) {
				// Subtracts GameManager.deltaTime; for example, a remaining time of 0.01 with a
				// deltaTime of 0.016 goes negative, is clamped to 0 and the entry is removed, so
				// the next popup on that target starts without delay.
				for ( int i = m_popupTxtDelayList.Count - 1; i >= 0; --i ) {
					if ( 0.0f < m_popupTxtDelayList[i].m_remainDelayTime ) {
						m_popupTxtDelayList[i].m_remainDelayTime -= SingletonMonoBehaviour<GameManager>.instance.deltaTime;
						if ( m_popupTxtDelayList[i].m_remainDelayTime < 0.0f ) {
							m_popupTxtDelayList[i].m_remainDelayTime = 0.0f;
							m_popupTxtDelayList.RemoveAt( i );
						}
					}
				}
			}
		}

		//! ポップアップ表示
		public void ShowPopupText( Transform transTarget, int intValue, UiBattlePopupTextType textType )
		{
			UiBattlePopupTextController useCtrl = GetUsablePopupTextCtrl();
			if ( useCtrl == null ) { return; }

			// The delay is fetched before the position, and the controller is added to the showing
			// list only after Show, so the overlap search compares against earlier popups only.
			float delayTime = GetPopupTextDelayTime( transTarget );

			int instanceId = transTarget.GetInstanceID();
			Vector2 popupAnchoredPos = GetTextPopupPosition( transTarget, instanceId );

			useCtrl.Show( intValue, textType, popupAnchoredPos, instanceId, m_showTime, delayTime );

			m_showingPopupTxtCtrlList.Add( useCtrl );
		}

		//! ポップアップ表示
		public void ShowPopupText( Transform transTarget, string strValue, UiBattlePopupTextType textType )
		{
			UiBattlePopupTextController useCtrl = GetUsablePopupTextCtrl();
			if ( useCtrl == null ) { return; }

			float delayTime = GetPopupTextDelayTime( transTarget );

			int instanceId = transTarget.GetInstanceID();
			Vector2 popupAnchoredPos = GetTextPopupPosition( transTarget, instanceId );

			useCtrl.Show( strValue, textType, popupAnchoredPos, instanceId, m_showTime, delayTime );

			m_showingPopupTxtCtrlList.Add( useCtrl );
		}

		//! 汎用ポップアップ使用可能取得
		private UiBattlePopupTextController GetUsablePopupTextCtrl()
		{
			UiBattlePopupTextController ret = null;

			// Wraps the start index to 0, then scans from it to the end and, if nothing is free,
			// from 0 up to it, covering every controller once.
			if ( m_popupTxtSearchIndex >= m_popupTxtCtrlList.Count ) { m_popupTxtSearchIndex = 0; }
			for ( int i = m_popupTxtSearchIndex; i < m_popupTxtCtrlList.Count; ++i ) {
				if ( !m_popupTxtCtrlList[i].showing ) {
					ret = m_popupTxtCtrlList[i];
					m_popupTxtSearchIndex = (i + 1);
					break;
				}
			}
			if ( ret == null ) {
				for ( int i = 0; i < m_popupTxtSearchIndex; ++i ) {
					if ( !m_popupTxtCtrlList[i].showing ) {
						ret = m_popupTxtCtrlList[i];
						m_popupTxtSearchIndex = (i + 1);
						break;
					}
				}
			}
			// When every controller is busy the pool is extended by one object, so this method
			// does not run out of controllers.
			if ( ret == null ) {
				Transform trans = SingletonMonoBehaviour<ObjectPoolManager>.instance.GetFromPool( m_orgGoPopupTxt );
				trans.SetParent( m_rectTransformCache, false );
				ret = trans.GetComponent<UiBattlePopupTextController>();
				m_popupTxtCtrlList.Add( ret );
			}

			return ret;
		}

		//! ポップアップ遅延取得
		private float GetPopupTextDelayTime( Transform transTarget )
		{
			float delayTime = 0.0f;
			if ( useDelay ) {
				// With m_delayTime 0.2, three hits on one target in a single frame get delays 0,
				// 0.2 and 0.4, and the entry is left at 0.6.
				int id = m_popupTxtDelayList.FindIndex( x => (x.m_transTarget == transTarget) );
				if ( 0 <= id ) {
					delayTime = m_popupTxtDelayList[id].m_remainDelayTime;
					m_popupTxtDelayList[id].m_remainDelayTime += m_delayTime;
				} else {
					m_popupTxtDelayList.Add( new DelayParam( transTarget, m_delayTime ) );
				}
			}
			return delayTime;
		}

		//! テキストポップアップ位置取得
		private Vector2 GetTextPopupPosition( Transform transTarget, int transTargetInstanceId )
		{
			// A null or destroyed target gives the zero vector.
			if ( transTarget == null ) { return Common.VECTOR2_ZERO; }

			Vector2 popupAnchoredPos = UiCommon.GetUiPosFromWorldPos( transTarget.position, m_rectTransformCache, m_uiRootCtrlCache.uiRootType );

			// Only popups belonging to the same target instance block a spot; each clash moves the
			// candidate 75 × distLv units from the base, starting straight below (rot 0 gives
			// -180°) and then stepping 15° clockwise, which gives 24 spots per ring before the
			// radius grows to 150, 225 and so on.
			Vector2 posToCheck = popupAnchoredPos;
			int distLv = 1;
			float rot = 0.0f;
			while( true ) {
				bool overlay = false;
				for ( int i = 0; i < m_showingPopupTxtCtrlList.Count; ++i ) {
					UiBattlePopupTextController ctrl = m_showingPopupTxtCtrlList[i];
					if ( (ctrl.transTargetInstanceId == transTargetInstanceId)
						&& (Vector2.Distance( ctrl.anchoredPosition, posToCheck ) < OVERLAY_DISTANCE) ) {
						overlay = true;
						break;
					}
				}
				if ( overlay ) {
					posToCheck = popupAnchoredPos
						+ (Vector2)(Quaternion.Euler( 0, 0, -(rot + 180.0f) ) * Vector3.up * ((int)OVERLAY_DISTANCE * distLv));
					rot += 15.0f;
					if ( 360.0f <= rot ) {
						++distLv;
						rot = 0.0f;
					}
				} else { break; }
			}

			return posToCheck;
		}

		//! ポップアップ敵名表示
		public void ShowPopupKillName( Transform transTarget, ExcelDefine.DropType dropType )
		{
			// Takes the first free kill-name controller scanning from index 0, or takes one more
			// from the pool if all are busy.
			UiBattlePopupKillNameController useCtrl = null;
			for ( int i = 0; i < m_popupKillNameCtrlList.Count; ++i ) {
				if ( !m_popupKillNameCtrlList[i].showing ) {
					useCtrl = m_popupKillNameCtrlList[i];
					break;
				}
			}
			if ( useCtrl == null ) {
				Transform trans = SingletonMonoBehaviour<ObjectPoolManager>.instance.GetFromPool( m_orgGoPopupKillName );
				trans.SetParent( m_rectTransformCache, false );
				useCtrl = trans.GetComponent<UiBattlePopupKillNameController>();
				m_popupKillNameCtrlList.Add( useCtrl );
			}

			// Kill-name popups always start with no delay.
			ShowKillNamePopupCore( useCtrl, transTarget, dropType, 0.0f );
		}

		//! ポップアップ敵名表示実処理
		private void ShowKillNamePopupCore( UiBattlePopupKillNameController usePopupKillNameCtrl
			, Transform transTarget, ExcelDefine.DropType dropType, float delayTime )
		{
			// None and NormalKill drops show nothing, even though a controller has already been
			// chosen or created for them.
			if ( transTarget == null || dropType == ExcelDefine.DropType.None
				|| dropType == ExcelDefine.DropType.NormalKill ) { return; }

			int instanceId = transTarget.GetInstanceID();

			Vector2 popupAnchoredPos = UiCommon.GetUiPosFromWorldPos( transTarget.position, m_rectTransformCache, m_uiRootCtrlCache.uiRootType );

			Vector2 posToCheck = popupAnchoredPos;
			int distLv = 1;
			float rot = 0.0f;
			while( true ) {
				bool overlay = false;
				for ( int i = 0; i < m_popupKillNameCtrlList.Count; ++i ) {
					// The showing check is needed here because this list is the whole pool, not
					// only the visible controllers.
					if ( m_popupKillNameCtrlList[i].showing
						&& (m_popupKillNameCtrlList[i].transTargetInstanceId == instanceId)
						&& (Vector2.Distance( m_popupKillNameCtrlList[i].rectTransform.anchoredPosition, posToCheck ) < OVERLAY_DISTANCE) ) {
						overlay = true;
						break;
					}
				}
				if ( overlay ) {
					posToCheck = popupAnchoredPos
						+ (Vector2)(Quaternion.Euler( 0, 0, -(rot + 180.0f) ) * Vector3.up * ((int)OVERLAY_DISTANCE * distLv));
					rot += 15.0f;
					if ( 360.0f <= rot ) {
						++distLv;
						rot = 0.0f;
					}
				} else { break; }
			}

			usePopupKillNameCtrl.Show( instanceId, posToCheck, dropType, delayTime );
		}

		//! ポップアップLvUp表示
		public void ShowPopupLvUp( Transform transTarget )
		{
			UiBattlePopupLvUpController useCtrl = null;
			for ( int i = 0; i < m_popupLvUpCtrlList.Count; ++i ) {
				if ( !m_popupLvUpCtrlList[i].showing ) {
					useCtrl = m_popupLvUpCtrlList[i];
					break;
				}
			}
			if ( useCtrl == null ) {
				Transform trans = SingletonMonoBehaviour<ObjectPoolManager>.instance.GetFromPool( m_orgGoPopupLvUp );
				trans.SetParent( m_rectTransformCache, false );
				useCtrl = trans.GetComponent<UiBattlePopupLvUpController>();
				m_popupLvUpCtrlList = m_popupLvUpCtrlList.SafeAdd( useCtrl, 64 );
			}

			// Level-up popups go straight to the target's screen position, with no overlap search
			// and no delay.
			useCtrl.Show( UiCommon.GetUiPosFromWorldPos( transTarget.position, m_rectTransformCache, m_uiRootCtrlCache.uiRootType ) );
		}
	}   // UiBattlePopupTextWindow
}   // Garveto
