/*
 * Part of EventController. It defines WaitFlag, a bit set with one bit for each kind of wait an
 * event can have pending, and the fade colours. It also holds a coroutine that walks the party to
 * placement spots at a gimmick and turns them toward it, plus Run for animation gimmicks. The
 * coroutine first moves each character by navigation, finishes the last stretch with a direct
 * move, snaps everyone into place after five seconds, and then waits for every turn to end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Garveto
{
	/// <summary>
	/// フィールドのイベント処理担当.
	/// </summary>
	public partial class EventController : PauseMonoBehaviour
	{

		/// <summary>
		/// Each member uses a single bit from 0 to 30, so members can be combined with | and tested
		/// with &amp;.
		/// </summary>
		[Flags]
		public enum WaitFlag
		{
			SPIN_CHARACTER		= 1 << 0,	// キャラクターの回転
			MOVE_CHARACTER		= 1 << 1, 	// キャラクターの移動
			FADE_CHARACTER		= 1 << 2,	// キャラクターのフェード
			TALK_WINDOW			= 1 << 3,	// 会話窓
			FADE				= 1 << 4,	// フェード
			CAMERA_SHAKE		= 1 << 5,	// カメラシェイク
			CAMERA_MOVE			= 1 << 6,	// カメラ移動
			CAMERA_SPIN			= 1 << 7,	// カメラ回転
			SHOP_WINDOW	      	= 1 << 8,	// ショップ
			SELECT_WINDOW		= 1 << 9,	// 選択肢
			NECK_LOOKAT			= 1 << 10,	// 首カメラ
			RESOURCE_LOAD		= 1 << 11,	// リソースロード
			TEXT_INPUT_WINDOW	= 1 << 12,	// テキスト入力
			MOVE_EFFECT			= 1 << 13,	// エフェクトの移動
			FADE_EFFECT			= 1 << 14,	// エフェクトのフェード
			MOVE_NODE			= 1 << 15,	// ノードの移動
			SPIN_NODE			= 1 << 16,	// ノードの回転
			ANIMATION_END		= 1 << 17,	// アニメーション終了

			GENERATE_WINDOW		= 1 << 18,	// 錬金ウィンドウ処理の終了待ち.

			DEATH_ACTION_ENEMY	= 1 << 19,	// 死亡後挙動を持った敵の終了待ち

			SAVE_WINDOW			= 1 << 20,	//セーブウィンドウの処理終了の待ち

			GENERATE_REVERSE	= 1 << 21,	// 錬金ウィンドウ処理の終了待ち(逆再生？).

			RAIN				= 1 << 22,	// 雨

			CAMP_WINDOW			= 1 << 23,	// キャンプ

			END_MESSAGE			= 1 << 24,	// イベントの終了

			CAMERA_FAR			= 1 << 25,	// Farの変更

            FOG                 = 1 << 26,  // フォグの変更

			CONVERSATION		= 1 << 27,	// 会話ウィンドウ終了

			CLOSE_UI			= 1 << 28,	// UIクローズ

			CLOSE_STORE_PAGE	= 1 << 29,	// Storeページクローズ

			DUNGEON_SELECT_WINDOW = 1 << 30, // ダンジョン選択

			/// <summary>
			/// 0x7FFFFFFF sets bits 0 to 30, which covers every member above; bit 31 is unused.
			/// </summary>
			ALL					= 0x7FFFFFFF
		}

		/// <summary>
		/// フェード色.
		/// </summary>
		protected enum FadeColorType
		{
			Black,
			White,
			BlackHalf,
		}

		/// <summary>
		/// パーティをギミックの前まで移動させる.
		/// </summary>
		private IEnumerator MovePartyToGimmick(FieldGimmick gimmick)
		{
			// Agents are enabled, then one frame passes before any auto-move is started.
			SingletonMonoBehaviour<FieldPartyManager>.instance.SetNavMeshAgentEnable(true);
			yield return null;

			// goalPos and the spinning array are indexed by position in characterList, not by
			// characterIndex.
			Vector3[] goalPos = new Vector3[SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount];
			for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
			{
				FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];

				// 先頭と最後尾の配置位置を入れ替える.
				int placementIndex = character.characterIndex;
				// The first and last slots swap; 1 and 2 keep their slots. For example,
				// characterIndex 0 goes to slot 3.
				switch (placementIndex)
				{
					case 0:
						placementIndex = 3;
						break;
					case 3:
						placementIndex = 0;
						break;
				}

				Vector3 pos = PlacementManager.GetPlayerPlacementPosition(gimmick.transform, placementIndex, 0f, 0f, 1f);
				goalPos[i] = pos;

				float distance = Vector3.Distance(character.transform.position, pos);
				// Example: with m_autoMoveRunDistance 4, a character 3 units away walks and one 6
				// units away runs.
				bool isWalk = distance < SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_autoMoveRunDistance;
				float speed = isWalk ? character.walkSpeed : character.runSpeed;
				string motion = isWalk ? character.walkStateName : character.runStateName;

				character.PlayAnimation(motion, true, 0.1f, 1f, 0f, null, null, null);
				character.navMeshCtrl.StartAutoMove(ref pos, speed, true);
				// A stopping distance of 0 lets the agent go all the way to the goal rather than
				// stopping short.
				character.navMeshCtrl.SetStoppingDistance(0f);
			}

			float checkForceResetPosTimer = 0f;
			bool[] spinning = new bool[SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount];

			// 目的地への到着とギミック方向への回転待ち.
			yield return new WaitWhile(() =>
			{
				for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
				{
					FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];

					// Once an agent-driven character is within m_autoMoveWalkDistance, the agent
					// is turned off and MoveToXZ walks it the rest of the way. The continue delays
					// its turn to a later frame.
					if (!spinning[i] && character.navMeshCtrl.IsAgentEnable() && !character.transMoveCtrl.moving)
					{
						float distance = Vector3.Distance(character.transform.position, goalPos[i]);
						if (distance <= SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData().m_autoMoveWalkDistance)
						{
							character.navMeshCtrl.SetAgentEnable(false);
							character.MoveToXZ(character.walkSpeed, goalPos[i].x, goalPos[i].z, null, null);
							continue;
						}
					}

					if (!spinning[i] && !character.transMoveCtrl.moving && !character.navMeshCtrl.moving)
					{
						// The character turns once both movers are idle. The target yaw is the
						// gimmick's yaw minus 180; for example, a gimmick at 90 gives -90.
						character.SpinToAngle(540f, gimmick.transform.eulerAngles.y - 180f, null, null);
						spinning[i] = true;
					}
				}

				// 一定時間経過したら強制的に目的地へ配置.
				checkForceResetPosTimer += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
				// After 5 seconds of GameManager.deltaTime, every character is snapped to its goal
				// with the agent off. Characters that are not yet turning still turn on later
				// frames.
				if (checkForceResetPosTimer >= 5f)
				{
					for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
					{
						FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
						character.SetPosition(goalPos[i]);
						character.navMeshCtrl.SetAgentEnable(false);
						checkForceResetPosTimer = 0f;
					}
				}

				// The first wait ends only when every character has started turning.
				bool isWait = false;
				for (int i = 0; i < spinning.Length; i++)
				{
					if (!spinning[i])
					{
						isWait = true;
					}
				}
				return isWait;
			});

			// 回転終了待ち.
			yield return new WaitWhile(() =>
			{
				// The second wait ends when no character's transMoveCtrl reports spinning.
				bool isSpinning = false;
				for (int i = 0; i < SingletonMonoBehaviour<FieldPartyManager>.instance.characterCount; i++)
				{
					FieldCharacter character = SingletonMonoBehaviour<FieldPartyManager>.instance.characterList[i];
					if (character.transMoveCtrl.spinning)
					{
						isSpinning = true;
					}
				}
				return isSpinning;
			});
		}

		/// <summary>
		/// A null argument does nothing. The coroutine ends on its first step either way, so
		/// callers do not wait on the animation.
		/// </summary>
		public IEnumerator Run(FieldGimmickAnimation animationObj)
		{
			if ( animationObj != null ) {
				animationObj.SetOn(true);
				// The gimmick is switched on before the access event check runs for its
				// placementId.
				GimmickAccessEventCheck(animationObj.placementId);
			}

			yield break;
		}
	}
}
