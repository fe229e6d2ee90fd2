/*
 * Drives a test character from controller input. Each frame Update checks the buttons in a fixed
 * order and acts on the first one pressed: it toggles the battle pause, plays base or override
 * animations through an AnimationController, or moves the target through a
 * TransformMoveController. Start finds or adds both controllers before any Update branch uses
 * them. Movement branches switch to the run loop first, and where a finish callback exists they
 * return to the idle loop when the move ends.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

namespace Garveto
{
	public class AnimAndMoveTest : BaseMonoBehaviour
	{
		[SerializeField]
		Transform moveTarget;

		[SerializeField]
		Animator targetAnimator;

		[SerializeField]
		AnimationClip[] overrideAnimClips;

		AnimationController animCtrl;

		TransformMoveController transMoveCtrl;

		void Start()
		{
			// Reuses a controller already on the move target or its children, and adds one to the
			// target itself only when none is found.
			transMoveCtrl = moveTarget.gameObject.GetComponentInChildren<TransformMoveController>();
			if (transMoveCtrl == null)
			{
				transMoveCtrl = moveTarget.gameObject.AddComponent<TransformMoveController>();
			}

			// Same find-or-add rule for the animation controller on the animator's object.
			animCtrl = targetAnimator.gameObject.GetComponentInChildren<AnimationController>();
			if (animCtrl == null)
			{
				animCtrl = targetAnimator.gameObject.AddComponent<AnimationController>();
			}
		}

		void Update()
		{
			// Every branch but the last returns right after acting, and the last ends the method
			// anyway, so pressing several buttons in one frame triggers only the earliest one in
			// this chain.
			if (InputDeviceManager.instance.isInputStart)
			{
				// Pause
				if (PauseManager.instance.isAnyPause)
				{
					// 一時停止生しか
					PauseManager.instance.Resume(PauseFlag.Battle);
				}
				else
				{
					// 一時停止中ではない
					PauseManager.instance.Pause(PauseFlag.Battle);
				}

				return;
			}
			else if (InputDeviceManager.instance.isInputCircle)
			{
				// ランダムな基本アニメーション再生
				string stateName = AnimatorStateName.CharacterPlayer.names.GetRandom();
				animCtrl.Play(stateName);
				return;
			}
			else if (InputDeviceManager.instance.isInputSquare)
			{
				// ランダムなオーバーライド
				var animClip = overrideAnimClips.GetRandom();
				animCtrl.PlayOverride(animClip.name, animClip);
				return;
			}
			else if (InputDeviceManager.instance.isInputCross)
			{
				// オーバーライドクリア
				animCtrl.ClearOverrideState();
				return;
			}
			else if (InputDeviceManager.instance.isInputTriangle)
			{
				// ランダムなオーバーライドを連続再生
				StartCoroutine(ContinuousPlayCoroutine());
				return;
			}
			else if (InputDeviceManager.instance.isInputL1)
			{
				// (仮)特殊攻撃を再生
				string overrideClipName = "b_specialAttackLoop_01";
				// スタティックアニメーションに特殊攻撃があるか
				if (animCtrl.IsStaticClip(overrideClipName))
				{
					// スタティックを再生
					animCtrl.Play(overrideClipName);
				}
				else
				{
					// オーバーライを再生
					string loadFileName = ResourcesManager.instance.GetAnimationClipFileName(animCtrl.overrideCtrl.name, overrideClipName);
					AnimationClip overrideClip = null;
					if (ResourcesManager.instance.LoadSync(loadFileName, out overrideClip))
					{
						animCtrl.PlayOverride(overrideClipName, overrideClip);
					}
				}
				return;
			}
			else if (InputDeviceManager.instance.isInputL2)
			{
				// (仮)ベジエ曲線で移動&アニメーション変更
				StartCoroutine(MoveBezierCoroutine());
				return;
			}
			else if (InputDeviceManager.instance.isInputR2)
			{
				// (仮)円を描きながら移動
				// 走り状態に遷移
				if (animCtrl.GetPlayingAnimationStateName() != AnimatorStateName.CharacterPlayer._f_runLoop)
				{
					animCtrl.Play(AnimatorStateName.CharacterPlayer._f_runLoop);
				}
				transMoveCtrl.MoveCircle(Common.VECTOR3_ZERO, new Vector3(0, 45, 0));
				return;
			}
			else if (InputDeviceManager.instance.isInputDpadUp)
			{
				// (仮)ランダムな位置へ移動
				Vector2 randomPos = UnityEngine.Random.insideUnitCircle * 10;
				// 走り状態に遷移
				if (animCtrl.GetPlayingAnimationStateName() != AnimatorStateName.CharacterPlayer._f_runLoop)
				{
					animCtrl.Play(AnimatorStateName.CharacterPlayer._f_runLoop);
				}
				// The random point lies within a radius of 10 around the origin; its x and y go to
				// MoveToPos, and onFinish puts the character back in the idle loop when the move
				// ends.
				transMoveCtrl.MoveToPos(6, randomPos.x, randomPos.y, onFinish:() =>
				{
					animCtrl.Play(AnimatorStateName.CharacterPlayer._f_idleLoop);
				});
			}
		}

		IEnumerator ContinuousPlayCoroutine()
		{
			// Ten random override clips in a row; yielding each PlayOverrideCoroutine makes it
			// finish before the next clip is picked.
			for (int i = 0; i < 10; i++)
			{
				var animClip = overrideAnimClips.GetRandom();
				yield return animCtrl.PlayOverrideCoroutine(animClip.name, animClip);
			}
		}

		IEnumerator MoveBezierCoroutine()
		{
			// 走り状態に遷移
			if (animCtrl.GetPlayingAnimationStateName() != AnimatorStateName.CharacterPlayer._f_runLoop)
			{
				animCtrl.Play(AnimatorStateName.CharacterPlayer._f_runLoop);
			}
			// Each leg waits for its onFinish to clear the flag. The flag must be set back to
			// true before the next call, or the wait would pass at once.
			var wait = true;
			// First of six moves in sequence; later calls pass one or two extra vectors, with null
			// for an unused one, and after the sixth the character goes back to idle.
			transMoveCtrl.MoveToPos(6, 0, -5, onFinish:() => { wait = false; });
			yield return new WaitWhile(() => wait);
			wait = true;
			transMoveCtrl.MoveToPos(6, new Vector3(0, 0, 5), new Vector3(2.5f, 0, 0), null, onFinish:() => { wait = false; });
			yield return new WaitWhile(() => wait);
			wait = true;
			transMoveCtrl.MoveToPos(6, new Vector3(0, 0, -5), new Vector3(-2.5f, 0, 0), null, onFinish:() => { wait = false; });
			yield return new WaitWhile(() => wait);
			wait = true;
			transMoveCtrl.MoveToPos(6, 0, -10, onFinish:() => { wait = false; });
			yield return new WaitWhile(() => wait);
			wait = true;
			transMoveCtrl.MoveToPos(6, new Vector3(0, 0, 10), new Vector3(5, 0, -3), new Vector3(5, 0, 3), onFinish:() => { wait = false; });
			yield return new WaitWhile(() => wait);
			wait = true;
			transMoveCtrl.MoveToPos(6, new Vector3(0, 0, -10), new Vector3(-5, 0, 3), new Vector3(-5, 0, -3), onFinish:() => { wait = false; });
			yield return new WaitWhile(() => wait);

			animCtrl.Play(AnimatorStateName.CharacterPlayer._f_idleLoop);
		}
	}
}
