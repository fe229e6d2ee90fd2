using UnityEngine;
using static Garveto.ExcelDefine;

namespace Garveto {
/// <summary>
/// キャラのビヘイビア.
/// </summary>
public class FieldCharacterBehaviour : CharacterBehaviour
{
	//-----------------------------------------------
	// プロパティ.
	//-----------------------------------------------
	/// <summary>
	/// ウォンダリングコントローラ.
	/// </summary>
	public FieldWanderingController wanderingController {
		// Returns whichever controller is current; subclasses swap this between field and battle
		// controllers, so callers must not cache it.
		get { return m_wanderingController; }
	}

	/// <summary>
	/// 追いかける対象のキャラクター.
	/// </summary>
	public FieldCharacter chaseTargetCharacter {
		get;
		set;
	}

	//-----------------------------------------------------
	// メンバ変数.
	//-----------------------------------------------------
	/// <summary>
	/// 所持キャラクター.
	/// </summary>
	protected FieldCharacter m_ownerCharacter = null;

	/// <summary>
	/// 徘徊コントローラ.
	/// </summary>
	protected FieldWanderingController m_wanderingController = null;

	/// <summary>
	/// 追いかけの場合のオフセット.
	/// </summary>
	protected Vector3 m_chaseTargetOffset = Common.VECTOR3_ZERO;

	/// <summary>
	/// エフェクト演出を無効にするかどうか.
	/// </summary>
	protected bool m_isDisableSignalEffect = false;

	/// <summary>
	/// SE演出を無効にするかどうか.
	/// </summary>
	protected bool m_isDisableSignalSe = false;

	//-----------------------------------------------
	// 関数.
	//-----------------------------------------------

	//------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="ownerCharacter">Owner character.</param>
	//------------------------------------------
	public void Initialize(FieldCharacter ownerCharacter)
	{
		// A null owner is ignored and any owner set earlier stays, so StopMove and subclass code
		// keep working on the previous character.
		if (ownerCharacter == null) {
			return;
		}
		m_ownerCharacter = ownerCharacter;
	}

	//------------------------------------------
	/// <summary>
	/// アイドル状態かどうか.
	/// </summary>
	/// <returns>アイドル状態かどうかを返します. trueの場合、アイドル状態になります.</returns>
	//------------------------------------------
	public virtual bool IsIdle() { return false; }

	//------------------------------------------
	/// <summary>
	/// 走っている状態かどうか.
	/// </summary>
	/// <returns>走っている状態かどうかを返します. trueの場合、走っている状態になります.</returns>
	//------------------------------------------
	public virtual bool IsRunning() { return false; }
	//------------------------------------------
	/// <summary>
	/// 落下中かどうか.
	/// </summary>
	/// <returns>落下中かどうかを返します. trueの場合、落下中になります.</returns>
	//------------------------------------------
	public virtual bool IsFalling() { return false; }

	//------------------------------------------
	/// <summary>
	/// エフェクト演出を無効にするかどうか.
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	//------------------------------------------
	public void SetDisableSignalEffect(bool value)
	{
		// Only stores the flag; it is read back through the virtual IsDisableSignalEffect, which
		// subclasses may override to ignore it.
		m_isDisableSignalEffect = value;
	}

	//------------------------------------------
	/// <summary>
	/// エフェクト演出を無効になっているかどうか.
	/// </summary>
	/// <returns><c>true</c>, if disable signal effect was ised, <c>false</c> otherwise.</returns>
	//------------------------------------------
	public virtual bool IsDisableSignalEffect()
	{
		return m_isDisableSignalEffect;
	}

	//------------------------------------------
	/// <summary>
	/// SE演出を無効にするかどうか.
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	//------------------------------------------
	public void SetDisableSignalSe(bool value)
	{
		// Only stores the flag; subclasses may override IsDisableSignalSe and answer differently.
		m_isDisableSignalSe = value;
	}

	//------------------------------------------
	/// <summary>
	/// SE演出を無効になっているかどうか.
	/// </summary>
	/// <returns><c>true</c>, if disable signal se was ised, <c>false</c> otherwise.</returns>
	//------------------------------------------
	public virtual bool IsDisableSignalSe()
	{
		return m_isDisableSignalSe;
	}

	//------------------------------------------
	/// <summary>
	/// 機工アニメーション設定.
	/// </summary>
	/// <param name="isOn">If set to <c>true</c> is on.</param>
	/// <param name="isResetAnimation">機工演出後にアニメーションをリセットするように.</param>
	//------------------------------------------
	public virtual void SetMachinery(bool isOn, bool isResetAnimation)
	{
	}

	//------------------------------------------
	/// <summary>
	/// 標準ウォンダリングコントローラのみに設定.
	/// </summary>
	//------------------------------------------
	public virtual void SetDefaultWanderingController()
	{
	}

	//------------------------------------------
	/// <summary>
	/// バトル用ウォンダリングをコントローラのみに設定.
	/// </summary>
	//------------------------------------------
	public virtual void SetBattleWanderingController()
	{
	}

	//------------------------------------------
	/// <summary>
	/// 移動の停止.
	/// </summary>
	//------------------------------------------
	public virtual void StopMove()
	{
		// Without an owner there is nothing to stop; every cancel below goes through the owner's
		// controllers.
		if(m_ownerCharacter == null) {
			return;
		}
		// 移動キャンセル.
		m_ownerCharacter.transMoveCtrl.MoveCancel();
		// 回転キャンセル.
		m_ownerCharacter.transMoveCtrl.SpinCancel();
		// NavMesh移動キャンセル.
		m_ownerCharacter.navMeshCtrl.StopAutoMove();
	}

	//------------------------------------------
	/// <summary>
	/// アニメーションの再度再生.
	/// </summary>
	//------------------------------------------
	public virtual void ReplayAnimation()
	{
	}

	/// <summary>
	/// フェードイン開始時.
	/// </summary>
	public virtual void OnFadeIn()
	{
	}

	/// <summary>
	/// フィールド開始時.
	/// </summary>
	public virtual void OnFieldStart()
	{
	}

	/// <summary>
	/// キャンプ終了時.
	/// </summary>
	public virtual void OnCampEnd()
	{
	}

	/// <summary>
	/// イベント開始時.
	/// </summary>
	public virtual void OnEventStart()
	{
	}

	/// <summary>
	/// イベント終了時.
	/// </summary>
	public virtual void OnEventEnd()
	{
	}

	/// <summary>
	/// 機工メニュー開始時.
	/// </summary>
	public virtual void OnMachineryMenuStart()
	{
	}

	/// <summary>
	/// 機工メニュー終了時.
	/// </summary>
	public virtual void OnMachineryMenuEnd()
	{
	}

	/// <summary>
	/// バトル開始時.
	/// </summary>
	public virtual void OnBattleStart()
	{
	}

	/// <summary>
	/// バトル終了時.
	/// </summary>
	public virtual void OnBattleEnd()
	{
	}

	/// <summary>
	/// マップジャンプ開始時.
	/// </summary>
	public virtual void OnMapJump()
	{
	}
}

// EOF
}
