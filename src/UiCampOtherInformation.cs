/*
 * Panel grouping the camp location name and the money display, shown and hidden with animations.
 * Open and Close are ignored while already in the requested state or while a clip plays. Open
 * activates this object, opens both children, which refreshes the money from save data each time,
 * and starts the open clip; the children and this object are hidden only after the close clip
 * finishes or is cancelled.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Garveto
{
public class UiCampOtherInformation : UiBaseWindow
{
	//////////////////////////
	//// シリアライズ変数 ////
	//////////////////////////

	[SerializeField]
	private UiCampLocationName	m_uiCampLocationName = null;		// 場所名表示

	[SerializeField]
	private UiCampMoney	m_uiCampMoney = null;						// 持ち金表示





	///////////////////////
	//// プロパティ群 ////
	///////////////////////

	public override bool showing
	{
		get { return gameObject.activeSelf; }
	}

	public bool playingAnimation
	{
		get { return animCtrl.playing == true; }
	}



	/////////////////////
	//// イベント系 ////
	/////////////////////

	// \brief アウェイク時に一度だけ実行
	protected override void Awake()
	{
		base.Awake();
		
		SetActive(false);
	}


	// \brief Update
	protected override void Update()
	{
		// 上下移動
		base.Update();
	}



	////////////////
	//// 関数群 ////
	////////////////

	// 表示状態の切り替え
	public override void SetActive(bool active)
	{
		base.SetActive(active);
	}



	// 外部クラスから開くする時に呼び出す
	public void Open()
	{
		if(showing || (animCtrl && animCtrl.playing)){ return; }


		// 開くウィンドウが表示状態でなければ、表示させる
		SetActive(true);

		// ブロック内属性表示の再開
		m_uiCampLocationName.Open();

		// 持ち金の表示
		m_uiCampMoney.Open();


		// カーソル位置等はそのままに
		PlayAnimationOpen();
	}



	// 外部クラスから非表示にする時に呼び出す
	public void Close()
	{
		// Children stay visible during the close clip and are hidden together in
		// OnFinishOrCancelClose.
		if(!showing || (animCtrl && animCtrl.playing)){ return; }
		PlayAnimationClose();
	}


	// 開くアニメーション
	private void PlayAnimationOpen()
	{
		animCtrl.Play(
			"OtherInformation@open",
			false, 
			0.0f,
			1.0f,
			0.0f,
			null,
			OnFinishOrCancelOpen,
			OnFinishOrCancelOpen
		);
	}

	// 開くアニメ終了時
	private void OnFinishOrCancelOpen()
	{
		// 特別何かすることはないので、そのまま
	}


	// 閉じるアニメーション再生
	private void PlayAnimationClose()
	{
		animCtrl.Play(
			"OtherInformation@close",
			false, 
			0.0f,
			1.0f,
			0.0f,
			null,
			OnFinishOrCancelClose,
			OnFinishOrCancelClose
		);
	}

	// 閉じるアニメ終了時
	private void OnFinishOrCancelClose()
	{
		// 場所文字の表示取り下げ
		m_uiCampLocationName.Close();

		// 持ち金の表示取り下げ
		m_uiCampMoney.Close();

		SetActive(false);
	}


}
}
