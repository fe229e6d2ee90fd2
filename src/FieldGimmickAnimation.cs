using System;
using System.Collections;
using UnityEngine;

namespace Garveto {

/// <summary>
/// アニメーション式のギミック.
/// </summary>
public class FieldGimmickAnimation : FieldGimmick
{
	/// <summary>
	/// 種類.
	/// </summary>
	public enum Type
	{
		Bell,		// 鐘.	(MST_Gimmick指定用)
	}

	/// <summary>
	/// 種類.
	/// </summary>
	public Type type
	{
		get { return m_type; }
	}

	//-----------------------------------------------------
	// 保存しているデータ.
	//-----------------------------------------------------
	[SerializeField] protected Type m_type = Type.Bell;		// 種類(MST_Gimmick指定用).

	//-------------------------------------------------------------------------
	/// <summary>
	/// アウェイク.
	/// </summary>
	//-------------------------------------------------------------------------
	protected override void Awake()
	{
		// Awake registers with the gimmick manager, so the manager must already exist when this
		// loads.
		base.Awake();

		// 子のモデルの親を自分にしておく.
		SetModel(this.gameObject);

		// コライダーで反応.
		contactType = FieldGimmick.ContactType.Collider;

		//-----------------------------------------
		// 組み込みギミック管理クラスメンバ要素に追加.
		//-----------------------------------------
		FieldGimmickManager manager = SingletonMonoBehaviour<FieldGimmickManager>.instance;
		manager.AddEmbed(this);

		// ギミックのレイヤーを取得して、ギミックレイヤに設定.
		this.gameObject.layer = LayerMask.NameToLayer("Gimmick");
	}
	//------------------------------------------
	/// <summary>
	/// 自動実行.
	/// </summary>
	//------------------------------------------
	public override void Run()
	{
		// イベントチェック.
		SingletonMonoBehaviour<EventManager>.instance.Run(this);
	}

	/// <summary>
	/// ギミックオン.
	/// </summary>
	/// <param name="animation">演出するかどうか.</param>
	public override void SetOn(bool animation = true)
	{
		// 演出しないならここで終了.
		if (!animation) {
			// Without an animation nothing changes, so the crossfade and start time below are
			// always true and 0.
			return;
		}

		// 演出のあるギミック.
		switch (m_type) {
		case Type.Bell:
			PlayGimmickAnimation("gm_unique_common_01_swing", animation, (animation) ? 0.0f : 1.0f);
			StartCoroutine (PlaySe ());
			break;
		}
	}

	//------------------------------------------
	/// <summary>
	/// ギミックを叩く音の再生.
	/// </summary>
	/// <returns>The se.</returns>
	//------------------------------------------
	private IEnumerator PlaySe() {
		switch (m_type) {
		case Type.Bell:
			SoundManager.instance.PlaySe (567);
			break;
		}
		yield break;
	}

	/// <summary>
	/// キャラクターが反応許可時間の条件を満たしました.
	/// </summary>
	public override bool IsConditionsEnable()
	{
		// アニメーション再生中は反応しない.
		if(IsWait()) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// 使用できるボタンのタイプを取得.
	/// </summary>
	/// <returns>The button help type.</returns>
	public override UiButtonHelpWindow.Type GetButtonHelpType()
	{
		return UiButtonHelpWindow.Type.Check;
	}

	//--------------------------------------------------------------------------
	// パブリックメソッド
	//--------------------------------------------------------------------------
	/// <summary>
	/// アクションボタンテキストID取得.
	/// </summary>
	/// <returns>The action button text identifier.</returns>
	public override string GetActionButtonTextId()
	{
		return "MNU0050";
	}

	/// <summary>
	/// UIアイコン種類取得.
	/// </summary>
	/// <returns>The access icon type.</returns>
	public override UiAccessIconWindow.Type GetAccessIconType()
	{
		return UiAccessIconWindow.Type.Check;
	}
}

// EOF
}
