/*
 * Controls an NPC character's wandering and its reactions to game states. Either SetWandering
 * overload builds a FieldWanderingController from the NPC's master move speed, with walk and idle
 * loop callbacks. Run then drives that controller. Events, the machinery menu and battles pause
 * wandering when they start and resume it when they end. Events also change the nav mesh and floor
 * snap settings.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// Npc行動
	/// </summary>
	public class FieldNpcBehaviour : FieldCharacterBehaviour
	{
		//--------------------------------------------------------

		/// <summary>
		/// うろつき有効化
		/// </summary>
		public void SetWandering(ref Common.RangeCollision wanderingCollision)
		{
			// Returns early without a character or NpcParameter, and any previously set controller
			// stays in place.
			if(m_ownerCharacter == null)
			{
				return;
			}

			NpcParameter		npcParameter			= m_ownerCharacter.GetParameter<NpcParameter>();
			if(npcParameter == null)
			{
				return;
			}
			MstNpcData.Param	npcMasterData			= npcParameter.masterData;

			FieldWanderingController		wanderingController		= new FieldWanderingController();
			// Range-based wandering: moves within the given collision area at the floor move
			// frequency. The first callback plays the walk loop and the other two play the idle
			// loop, each with a 0.1 blend.
			wanderingController.Initialize(m_ownerCharacter, npcMasterData.m_moveSpeedFloor, npcMasterData.m_moveFrequencyFloor,
				ref wanderingCollision, true,
				() => m_ownerCharacter.PlayAnimation("f_walkLoop", true, 0.1f),
				() => m_ownerCharacter.PlayAnimation("f_idleLoop", true, 0.1f),
				() => m_ownerCharacter.PlayAnimation("f_idleLoop", true, 0.1f));
			m_wanderingController					= wanderingController;
		}

		// 指定座標リストを移動する
		public void SetWandering( System.Collections.Generic.List<Vector3> pointList , ExcelDefine.CharacterWanderingType wanderingType )
		{
			if(m_ownerCharacter == null)
			{
				return;
			}
			
			NpcParameter		npcParameter			= m_ownerCharacter.GetParameter<NpcParameter>();
			if(npcParameter == null)
			{
				return;
			}
			MstNpcData.Param	npcMasterData			= npcParameter.masterData;

			FieldWanderingController		wanderingController		= new FieldWanderingController();
			// Point-list wandering: follows the given points in the order set by wanderingType. It
			// takes no move frequency.
			wanderingController.Initialize(m_ownerCharacter, npcMasterData.m_moveSpeedFloor, pointList , wanderingType ,
				() => m_ownerCharacter.PlayAnimation("f_walkLoop", true, 0.1f),
				() => m_ownerCharacter.PlayAnimation("f_idleLoop", true, 0.1f),
				() => m_ownerCharacter.PlayAnimation("f_idleLoop", true, 0.1f));
			m_wanderingController					= wanderingController;
		}
		//--------------------------------------------------------
		// リアルタイム更新

		/// <summary>
		/// 実行
		/// </summary>
		public override void Run()
		{
			if(m_ownerCharacter == null)
			{
				return;
			}

			// Does nothing until a SetWandering call has created a controller.
			if(wanderingController != null)
			{
				wanderingController.Run();
			}
		}

		/// <summary>
		/// イベント開始時
		/// </summary>
		public override void OnEventStart()
		{
			// OnEventStart assumes an owner character, unlike Run it has no null check.
			m_ownerCharacter.PauseWandering();

			// イベント中はNavMesh邪魔にならないように無効化する
			m_ownerCharacter.navMeshCtrl.SetDisable();

			NpcParameter		npcParameter			= m_ownerCharacter.GetParameter<NpcParameter>();
			// Floor snap turns on unless the NPC's parameters turn it off for event start.
			// OnEventEnd always sets it back to false.
			if(npcParameter != null && npcParameter.disableEventStartFloorSnap == false)
			{
				m_ownerCharacter.isFloorSnap = true;
			}
		}

		/// <summary>
		/// イベント終了時
		/// </summary>
		public override void OnEventEnd()
		{
			m_ownerCharacter.ResumeWandering();

			m_ownerCharacter.isFloorSnap = false;
			// The end of an event turns the nav mesh obstacle back on, rather than undoing the
			// SetDisable call made at event start.
			m_ownerCharacter.navMeshCtrl.SetObstacleEnable(true);
		}

		/// <summary>
		/// メカメニュー開始時処理
		/// </summary>
		public override void OnMachineryMenuStart()
		{
			m_ownerCharacter.PauseWandering();
		}

		/// <summary>
		/// メカメニュー終了時処理
		/// </summary>
		public override void OnMachineryMenuEnd()
		{
			m_ownerCharacter.ResumeWandering();
		}

		/// <summary>
		/// バトル開始時処理
		/// </summary>
		public override void OnBattleStart()
		{
			m_ownerCharacter.PauseWandering();
		}

		/// <summary>
		/// バトル終了時処理
		/// </summary>
		public override void OnBattleEnd()
		{
			m_ownerCharacter.ResumeWandering();
		}
	}
}
