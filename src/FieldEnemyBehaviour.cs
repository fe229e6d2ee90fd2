/*
 * Drives an enemy's wandering on the field and in battle. The owner set by Initialize supplies
 * speed and frequency from its enemy master data. The SetWandering overloads build the field
 * controller, and SetWanderingBattle builds a separate battle controller; each is wired to
 * animation callbacks for walking, idling and a failed move. Run ticks whichever controller is
 * currently the main one and, only in the field state, counts down the encounter-disable timer.
 * The battle start and end hooks swap the main controller, change the NavMesh priority and pause
 * or resume wandering, so SetWanderingBattle must run before a battle, or the main controller
 * becomes null.
 */
using System;
using UnityEngine;
using static Garveto.ExcelDefine;
using System.Collections.Generic;

namespace Garveto {

/// <summary>
/// 敵キャラクタのビヘイビア.
/// </summary>
public class FieldEnemyBehaviour : FieldCharacterBehaviour
{
	//-----------------------------------------------------
	// メンバ変数.
	//-----------------------------------------------------

	// 標準ウォンダリングコントローラ.
	protected FieldWanderingController m_defaultWandringController = null;

	// バトル用ウォンダリングコントローラ.
	protected FieldWanderingController m_battleWanderingController = null;

	//-----------------------------------------------
	// 関数.
	//-----------------------------------------------

	//------------------------------------------
	// ウォンダリングの設定(フィールド用).
	//------------------------------------------
	public void SetWandering(ref Common.RangeCollision wanderingCollision)
	{
		// Does nothing until Initialize has given an owner; the same guard and parameter check
		// open every setup method here.
		if(m_ownerCharacter == null) {
			return;
		}
		// Without enemy parameters there is no master data, so no controller is built and the
		// current ones stay as they were.
		EnemyParameter param = m_ownerCharacter.GetParameter<EnemyParameter>();
		if(param == null) {
			return;
		}
		MstEnemyData.Param enemyData = param.masterData;

		// Field wandering inside the given range: walking plays the walk loop, while both idling
		// and a failed move fall back to the idle loop.
		FieldWanderingController newWanderingController = new FieldWanderingController();
		newWanderingController.Initialize(
			m_ownerCharacter,
			enemyData.m_moveSpeedFloor,
			(float)enemyData.m_moveFrequencyFloor,
			ref wanderingCollision,
			false,
			delegate
			{
				// 歩いている状態.
				m_ownerCharacter.PlayAnimation("f_walkLoop", true);
			},
			delegate
			{
				// アイドル状態.
				m_ownerCharacter.PlayAnimation("f_idleLoop", true);
			},
			delegate
			{
				// 移動できなかった.
				m_ownerCharacter.PlayAnimation("f_idleLoop", true);
			}
		);
		// Both the main and the default slot point to the new controller, so a field setup takes
		// effect at once and is also what SetDefaultWanderingController restores later.
		m_wanderingController = newWanderingController;
		m_defaultWandringController = newWanderingController;
	}

	//------------------------------------------
	// ウォンダリングの設定(フィールド用).
	//------------------------------------------
	public void SetWandering(List<Vector3> pointList, CharacterWanderingType wanderingType)
	{
		if(m_ownerCharacter == null) {
			return;
		}
		EnemyParameter param = m_ownerCharacter.GetParameter<EnemyParameter>();
		if(param == null) {
			return;
		}
		MstEnemyData.Param enemyData = param.masterData;

		// Same as the range overload, but the route follows pointList in the way given by
		// wanderingType, and no frequency is passed.
		FieldWanderingController newWanderingController = new FieldWanderingController();
		newWanderingController.Initialize(
			m_ownerCharacter,
			enemyData.m_moveSpeedFloor,
			pointList,
			wanderingType,
			delegate
			{
				// 歩いている状態.
				m_ownerCharacter.PlayAnimation("f_walkLoop", true);
			},
			delegate
			{
				// アイドル状態.
				m_ownerCharacter.PlayAnimation("f_idleLoop", true);
			},
			delegate
			{
				// 移動できなかった.
				m_ownerCharacter.PlayAnimation("f_idleLoop", true);
			}
		);
		m_wanderingController = newWanderingController;
		m_defaultWandringController = newWanderingController;
	}

	//------------------------------------------
	// ウォンダリングの設定(バトル用).
	//------------------------------------------
	public void SetWanderingBattle(ref Common.RangeCollision wanderingCollision, bool lookAtEnable = false)
	{
		if(m_ownerCharacter == null) {
			return;
		}
		EnemyParameter param = m_ownerCharacter.GetParameter<EnemyParameter>();
		if(param == null) {
			return;
		}
		MstEnemyData.Param enemyData = param.masterData;

		// プレイヤーに目線を向ける関数.
		Action lookAtCallback = delegate
		{
			// プレイヤーの方向を見る設定じゃない.
			if(!lookAtEnable) {
				// 待機状態にする.
				m_ownerCharacter.PlayAnimation("b_idleLoop", true);
				// With look-at off, a failed battle move simply returns to the battle idle loop.
				return;
			}
			// 一番近い味方プレイヤーを取得.
			FieldCharacter nearCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.FindNearest(m_ownerCharacter.transform.position);
			if(nearCharacter == null) {
				// 待機状態にする.
				m_ownerCharacter.PlayAnimation("b_idleLoop", true);
				return;
			}

			// プレイヤーに目線を向けて終了したら待機状態にしてほしい.
			Action onFinish = delegate
			{
				// 待機状態にする.
				m_ownerCharacter.PlayAnimation("b_idleLoop", true);
			};
			// プレイヤーを向く.
			m_ownerCharacter.transMoveCtrl.SpinToPos(270, nearCharacter.transform.position.x, nearCharacter.transform.position.z, true,
				false, true, onFinish, onFinish, Ease.Linear);
		};
		// ウォンダリングの初期化.
		FieldWanderingController newWanderingController = new FieldWanderingController();
		// Battle wandering uses the battle speed and frequency and runs instead of walking; on a
		// failed move it turns toward the nearest party member when lookAtEnable is set.
		newWanderingController.Initialize(m_ownerCharacter, enemyData.m_moveSpeedBattle, (float)enemyData.m_moveFrequencyBattle, ref wanderingCollision, false,
			// 歩き状態のアニメーション.
			delegate
			{
				// バトル用の走りアニメーションを再生.
				m_ownerCharacter.PlayAnimation("b_runLoop", true);
			},
			// 待機状態のアニメーション.
			delegate
			{
				// 待機状態のアニメーションを再生.
				m_ownerCharacter.PlayAnimation("b_idleLoop", true);
			},
			// 移動先に移動できなかった場合に行いたい動作.
			lookAtCallback
		);
		// Only the battle slot is filled; the current main controller keeps running until
		// SetBattleWanderingController swaps this one in.
		m_battleWanderingController = newWanderingController;
	}

	//------------------------------------------
    /// <summary>
	/// 標準ウォンダリングコントローラをメインに設定.
	/// </summary>
	//------------------------------------------
	public override void SetDefaultWanderingController()
	{
		// The enabled flag is copied from the battle controller, so a paused battle controller
		// yields a paused default one; with no battle controller the default is left disabled.
		m_wanderingController = m_defaultWandringController;

		// バトル用のウォンダリングコントローラの有効状態を引き継ぐ.
		bool isBattleEnable = (m_battleWanderingController != null && m_battleWanderingController.enabled);
		if(m_wanderingController != null) {
			m_wanderingController.enabled = isBattleEnable;
		}
	}

	//------------------------------------------
	/// <summary>
	/// バトル用ウォンダリングをコントローラをメインに設定.
	/// </summary>
	//------------------------------------------
	public override void SetBattleWanderingController()
	{
		// Mirror of SetDefaultWanderingController: the battle controller takes the default's
		// enabled flag, or is disabled when there is no default controller. If SetWanderingBattle
		// was never called, the main controller becomes null and Run skips wandering.
		m_wanderingController = m_battleWanderingController;

		// 標準のウォンダリングコントローラの有効状態を引き継ぐ.
		bool isDefaultEnable = (m_defaultWandringController != null && m_defaultWandringController.enabled);
		if(m_wanderingController != null) {
			m_wanderingController.enabled = isDefaultEnable;
		}
	}

	//------------------------------------------------------
	// 自動実行.
	//------------------------------------------------------
	public override void Run()
	{
		if(m_ownerCharacter == null) {
			return;
		}

		// ウォンダリング.
		if(wanderingController != null) {
			wanderingController.Run();
		}

		// ゲームステート:フィールド中.
		int activeState = GameStateManager.instance.GetActiveState();
		// The timer countdown runs only while the game is in the field state; in any other state
		// only wandering is ticked.
		if(activeState != MainSceneState.STATE_FIELD)
		{
			// フィールド中以外の処理.
		}
		else {
			// フィールド中処理(フィールド以外の処理に食われないように switch ではない).
			RunField();
		}
	}

	//---------------------------------------------------------
	// フィールド中処理.
	//---------------------------------------------------------
	private void RunField()
	{
		EnemyParameter param = m_ownerCharacter.GetParameter<EnemyParameter>();
		if(param != null) {
			// 敵視界時間が経過している場合は、表示を元に戻す.
			if(param.disableEncountTime > 0.0f) {
				// Example: 0.01 left with a frame time of 0.016 goes to -0.006, so the next check
				// clamps it to 0 and restores the enemy's colour and alpha once.
				param.disableEncountTime -= GameManager.instance.deltaTime;
				if(param.disableEncountTime <= 0.0f) {
					param.disableEncountTime = 0.0f;
					m_ownerCharacter.colorController.Stop();
					m_ownerCharacter.colorController.ResetAlpha();
				}
			}
		}
	}

	/// <summary>
	/// イベント開始時.
	/// </summary>
	public override void OnEventStart()
	{
		// Wandering pauses for the event, and the display is reset right away instead of waiting
		// for the timer in RunField.
		m_ownerCharacter.PauseWandering();
		
		// 戦闘フィールドに戻ってきたときに透明表示してる可能性があるので、ここで表示を戻しておく.
		m_ownerCharacter.colorController.Stop();
		m_ownerCharacter.colorController.ResetAlpha();

		// 敵視界系の状態を停止する.
		EnemyParameter param = m_ownerCharacter.GetParameter<EnemyParameter>();
		if(param == null) {
			return;
		}
		// Zeroing the timer stops RunField from counting down or resetting the display again after
		// the event.
		param.disableEncountTime = 0.0f;
	}

	/// <summary>
	/// イベント終了時.
	/// </summary>
	public override void OnEventEnd()
	{
		m_ownerCharacter.ResumeWandering();
	}

	/// <summary>
	/// 機工メニュー開始時.
	/// </summary>
	public override void OnMachineryMenuStart()
	{
		m_ownerCharacter.PauseWandering();
	}

	/// <summary>
	/// 機工メニュー終了時.
	/// </summary>
	public override void OnMachineryMenuEnd()
	{
		m_ownerCharacter.ResumeWandering();
	}

	/// <summary>
	/// バトル開始時.
	/// </summary>
	public override void OnBattleStart()
	{
		// バトル用ウォンダリングコントローラに設定.
		m_ownerCharacter.navMeshCtrl.priority = 50;
		// PauseWandering is called once before and once after the swap;
		// SetBattleWanderingController copies the default controller's enabled flag at that
		// moment, so the order of these three calls matters.
		m_ownerCharacter.PauseWandering();
		SetBattleWanderingController();
		m_ownerCharacter.PauseWandering();
	}

	/// <summary>
	/// バトル終了時.
	/// </summary>
	public override void OnBattleEnd()
	{
		// 基本ウォンダリングコントローラに戻しておく.
		m_ownerCharacter.navMeshCtrl.priority = 10;
		// Restoring the default controller copies the battle controller's enabled flag before
		// ResumeWandering runs.
		SetDefaultWanderingController();
		m_ownerCharacter.ResumeWandering();
	}
}

// EOF
}
