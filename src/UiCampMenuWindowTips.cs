/*
 * Shows the camp menu's tips screen. On Open it hides other camp panels, builds a list of unlocked
 * tips from master data sorted by sort id, and passes it to the tips list window. A tip is
 * unlocked when its id is non-empty, the saved scenario progress is at least the tip's required
 * progress, and any event flag it names has a value above zero. Close shuts the list window, can
 * reopen the camp top menu at its selected entry, and hides this window when the close animation
 * ends or is cancelled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto {
	/// <summary>
	/// キャンプメニュー (Tips) を表示するUIクラス.
	/// </summary>
	public class UiCampMenuWindowTips : UiBaseWindow {
	/// <summary>
	/// Tipsリスト.
	/// </summary>
	[SerializeField]
	private UiCampMenuTipsListWindow m_uiCampMenuTipsListWindow		= null;

	/// <summary>
	/// Tipsを閉じるボタン.
	/// </summary>
	[SerializeField]
	private UiSelectableController	m_btnCloseTips					= null;

	/// <summary>
	/// マスターから取得したTipsの解説説明文.
	/// </summary>
	[SerializeField]
	private Text m_textCommentary									= null;

	/// <summary>
	/// キャンプメニューの上. 
	/// </summary>
	[SerializeField]
	private UiCampMenuWindow		m_uiCampMenuWindow				= null;

	/// <summary>
	/// 解放されているTipsのデータリスト.
	/// </summary>
	private List<TipsData>			m_tipsIdList					= new List<TipsData>();

	/// <summary>
	/// 開いてるフラグ.
	/// </summary>
	public override bool showing {
		get { return gameObject.activeSelf; }
	}

	/// <summary>
	/// アニメーションを再生しているかどうか.
	/// </summary>
	public bool playingAnimation {
		// Unlike the status window, animCtrl is null-checked here, so a missing controller reads
		// as not playing.
		get { return animCtrl != null && animCtrl.playing == true; }
	}

	//--------------------------------------------------------

	/// <summary>
	/// 解放されているTipsのデータリスト.参照用.
	/// </summary>
	public List<TipsData> tipsIdList {
		// Returns the live list, not a copy. Open clears and refills it, so any holder sees the
		// new contents.
		get{ return m_tipsIdList; }
	}

	/// <summary>
	/// Tipsの解説説明文.
	/// </summary>
	public Text commentary{
		get{ return m_textCommentary; }
	}

	//--------------------------------------------------------

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		m_btnCloseTips.DisableSelect();

		// The Cross key triggers the close button, the only input this window binds.
		AddInputToClickUi( KeyConfig.Cross, m_btnCloseTips );

		AddClickUiAction( m_btnCloseTips,					OnBtnCloseTipsClicked );

		m_btnCloseTips.seIdClicked					= se_sys.DECIDE;
		// 説明の初期化.
		m_textCommentary.text = string.Empty;
		SetActive( false );
	}

	/// <summary>
	/// 更新.
	/// </summary>
	protected override void Update() {
		// Every frame unless the parent plays a child animation: base.Update runs first, then the
		// tips help is shown.
		if ( m_uiCampMenuWindow.isPlayingChildAnimation ) {
			return;
		}
		base.Update();
		SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Open(UiButtonHelpWindow.Type.CampTips);
	}

	/// <summary>
	/// 開く.
	/// </summary>
	public void Open() {
		// A repeat Open while shown or animating is ignored, so the list is not rebuilt
		// mid-animation.
		if ( showing || animCtrl != null && animCtrl.playing) {
			return;
		}

		m_uiCampMenuWindow.CloseMenuName();
		m_uiCampMenuWindow.CloseCharacterInformation();
		SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Close();
		SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
		m_uiCampMenuWindow.CloseOtherInformation();
		SetActive( true );

		m_tipsIdList.Clear();


		// 読み込んだリストをコピー取る
		List<MstTipsData.Param> masterParam                       = new List<MstTipsData.Param>( SingletonMonoBehaviour<MasterDataManager>.instance.GetTipsDataDic().Values );
		// Every master tip is tested, and only unlocked ones are copied as id and sort id pairs.
		for ( int i = 0; i < masterParam.Count; i++ ) {
			MstTipsData.Param param                               = masterParam[ i ];
			if( !IsUnlockTips( param ) ){
				continue;
			}

			// 用意したリストに追加する
			TipsData tipsData                                     = new TipsData();

			tipsData.m_tipsId                                     = param.m_id;
			tipsData.m_sortId                                     = param.m_sortId;

			m_tipsIdList.Add( tipsData );
		}

		// sortIdの順に
		m_tipsIdList.Sort( SortTipsData );


		// The list window receives the list after sorting, in ascending sort id order.
		m_uiCampMenuTipsListWindow.Open( m_tipsIdList );
		PlayAnimationOpen();
	}
	/// <summary>
	/// 終了.
	/// </summary>
	public void Close( bool isOpenTop = true ) {
		if ( !showing || animCtrl != null && animCtrl.playing ) {
			return;
		}

		m_uiCampMenuTipsListWindow.Close();

		if ( isOpenTop ) {
			// Reopens the top menu at whatever entry it currently has selected.
			m_uiCampMenuWindow.uiCampMenuWindowTop.Open( m_uiCampMenuWindow.uiCampMenuWindowTop.selectedMenu );
		}
		PlayAnimationClose();
	}

	/// <summary>
	/// アニメーション再生開始.
	/// </summary>
	private void PlayAnimationOpen() {
		animCtrl.Play( "MenuStatus@open", false, 0.0f, 1.0f, 0.0f, null, OnFinishOrCancelOpen, OnFinishOrCancelOpen);
	}

	/// <summary>
	/// アニメーション再生終了または、キャンセル通知.
	/// </summary>
	private void OnFinishOrCancelOpen() {
	}

	/// <summary>
	/// アニメーション再生開始.
	/// </summary>
	private void PlayAnimationClose() {
		animCtrl.Play( "MenuStatus@close", false, 0.0f, 1.0f, 0.0f, null, OnFinishOrCancelClose, OnFinishOrCancelClose);
	}

	/// <summary>
	/// アニメーション再生終了または、キャンセル通知.
	/// </summary>
	private void OnFinishOrCancelClose() {
		SetActive( false );
		// Selection is cleared only after the window is hidden, whether the animation finished or
		// was cancelled.
		SetSelectUi( null, false );
	}

	#region Button Event

	/// <summary>
	/// Tips終了ボタンを押した時.
	/// </summary>
	/// <param name="clickedUi">Clicked user interface.</param>
	private void OnBtnCloseTipsClicked( UiSelectableController clickedUi ) {
		Close();
	}
	#endregion

	/// <summary>
	/// 解放されてるかどうか.
	/// </summary>
	/// <returns><c>true</c>, if unlock tips was ised, <c>false</c> otherwise.</returns>
	/// <param name="param">Parameter.</param>
	private bool IsUnlockTips( MstTipsData.Param param ){
		// IDチェック.
		if (  param.m_id.IsNullOrEmpty() ) {
			return false;
		}
		// シナリオ進行チェック.
		int scenarioProgress 	= SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress;
		// For example, progress 10 against a required 12 keeps the tip locked, while progress 12
		// passes.
		if( scenarioProgress < param.m_progress ){
			return false;
		}

		// 解放フラグチェック.
		if( !param.m_enableFlag.IsNullOrEmpty() ){
			// A tip with no flag name skips this check. A flag value of 0 or less keeps it locked;
			// 1 unlocks it.
			int enableFlag 			= SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(param.m_enableFlag);
			if( enableFlag <= 0 ){
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// リストをsortIdでソート.
	/// </summary>
	/// <returns>The comparison result.</returns>
	/// <param name="a">The first data.</param>
	/// <param name="b">The second data.</param>
	private int SortTipsData(TipsData a, TipsData b){
		// Sorts ascending by sort id. List.Sort is not stable, so tips with equal sort ids may
		// appear in any order.
		return a.m_sortId.CompareTo( b.m_sortId );
	}


	/// <summary>
	/// Tipsの情報を保存するデータクラス.
	/// </summary>
	public class TipsData {
		public string m_tipsId;
		public int m_sortId;
	}
}
}
