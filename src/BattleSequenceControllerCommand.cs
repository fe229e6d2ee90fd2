/*
 * Implements the sequence commands dispatched by PlaySequenceEventCoroutine, each reading
 * positional fields m_param1 to m_param11 of one master data row. m_param4 is the common wait
 * field: negative waits until the started work reports completion, positive waits that many
 * seconds with pause support, and zero moves on at once. Most timed waits are skipped while
 * BattleManager's effect skip is on. Commands acting on characters loop GetControlLoopCount times
 * and pick each character through GetControlBattleChara. Some commands start detached coroutines
 * that keep running after the command returns.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garveto
{
// バトルシーケンス制御
public partial class BattleSequenceController : BaseMonoBehaviour
{
	//--------------------------------------------------------------------------------

	// キャラの移動
	IEnumerator CharaMoveCoroutine( MstBattleSequenceData.Param param )
	{
		// モーション
		string motionId = param.m_param1;

		// オブジェクトのノード
		string nodeName = param.m_param2;

		// 移動のタイプ
		ExcelDefine.BattleSequenceCommandMove moveType = (ExcelDefine.BattleSequenceCommandMove) System.Enum.Parse( typeof( ExcelDefine.BattleSequenceCommandMove ) , param.m_param3 );

		// 待機時間
		float waitTime = param.m_param4;

		// 移動倍率
		float moveSpeedRate = param.m_param5;

		// モーション倍率
		float motionSpeedRate = param.m_param6;

		// 指定のオブジェクトからの距離１
		float distance1 = param.m_param7;

		// 指定のオブジェクトからの距離２
		float distance2 = param.m_param8;

		// 移動時に自動回転するかどうか
		bool autoSpinToMovePos = param.m_param9;

		// 行動範囲の移動を考慮しない
		bool ignoreBattleRange = param.m_param10;

		// 移動可能かのチェックを無視する
		bool ignoreCanMoveCheck = param.m_param11;

		// ループ数
		int loopCount = GetControlLoopCount();

		// 待つカウント
		int waitCount = 0;

		// ユーザーのコリジョン
		float userCharaRange = ( m_actionParam.m_userChara.charaStatus.collisionRange > 0.75f ) ? m_actionParam.m_userChara.charaStatus.collisionRange : 0.75f;

		// Collision radii used for positioning are floored at 0.75. A range of 0.5 is treated as
		// 0.75, and 1.2 stays 1.2.
		for( int j = 0 ; j < loopCount ; j++ )
		{
			// In Synchro mode j walks the user and every link member. Otherwise each pass gets the
			// same single controlled character.
			BattleCharacter battleChara = GetControlBattleChara( j );

			// 自身のコリジョン
			float charaRange = ( battleChara.charaStatus.collisionRange > 0.75f ) ? battleChara.charaStatus.collisionRange : 0.75f;

			// 開始現在のキャラの位置
			Vector3 charaPosition = battleChara.transform.position;

			// 開始時のキャラの位置
			Vector3 startCharaPosition = battleChara.transform.position;

			// Uses the position recorded at action start when the action parameter has one for
			// this character; otherwise it uses the current position.
			if( m_actionParam.m_startCharaPositionDic.ContainsKey( battleChara ) )
			{
				startCharaPosition = m_actionParam.m_startCharaPositionDic[ battleChara ];
			}

			// ターゲットのトランスフォーム
			Transform targetTrans = m_actionParam.m_targetCharaList[ 0 ].transformTarget;

			// ターゲットのコリジョン
			float targetCharaRange = ( m_actionParam.m_targetCharaList[ 0 ].charaStatus.collisionRange > 0.75f ) ? m_actionParam.m_targetCharaList[ 0 ].charaStatus.collisionRange : 0.75f;

			// 移動位置
			Vector3 moveToPos = BattleCommon.GetMoveToPositionAtSequence( charaPosition , battleChara.transform.forward , startCharaPosition , charaRange , m_actionParam.m_userChara.transform , userCharaRange , targetTrans , targetCharaRange , m_actionParam.m_linkMemberCharaList , moveType , distance1 , distance2 );

			// 行動範囲外への移動
			if( !ignoreBattleRange )
			{
				// Without the ignore flag, the destination is pulled back inside the battle range
				// before the distance check.
				BattleCommon.ClampBattleRange( ref moveToPos );
			}

			// 移動しない
			if( !ignoreCanMoveCheck && charaPosition.Distance( moveToPos ) < 1.0f )
			{
				// A destination under 1.0 away counts as no move. m_isNotMove is shared and read
				// later by CharaMotionPlay's ignoreNotMove, and with several characters the last
				// one checked decides it.
				m_isNotMove = true;
			}
			// 移動する
			else
			{
				// In this branch a character that has not moved yet sets m_isNotMove false, so a
				// zero moveSpeedRate still goes through MoveToPosition.
				m_isNotMove = false;

				// 移動速度
				float moveSpeed = ( moveSpeedRate > 0.0f ) ? 6.0f * moveSpeedRate : 0.0f;
				// Speed is 6 × rate, so a rate of 1.5 gives 9 and a rate of 0 or less gives 0. A
				// motion plays only when speed is positive and the id is neither empty nor "-".
				// The computed travel time is passed as maxTime, so a negative motion rate
				// stretches the clip to fit the move.
				if( moveSpeed > 0.0f && !motionId.IsNullOrEmpty() && motionId != "-" )
				{
					// 移動時間を算出
					float time = Common.GetLinearMoveTime( ref charaPosition , ref moveToPos , moveSpeed );

					// モーション再生
					PlayMotionCore( battleChara , motionId , true , motionSpeedRate , time );
				}

				// Both empty and "-" mean no node. Reassigning nodeName here affects later passes
				// only by giving the same null.
				if( nodeName.IsNullOrEmpty() || nodeName == "-" )
				{
					nodeName = null;
				}
				// Counts moves still in flight. The MoveToPosition callback lowers it, and the
				// negative-wait case below blocks until it reaches 0.
				waitCount++;
				battleChara.MoveToPosition( moveSpeed , moveToPos , autoSpinToMovePos , nodeName , () =>
				{
					waitCount--;
				} );
			}
		}

		// 全て待つ
		if( waitTime < 0.0f )
		{
			// When no character moved, waitCount is 0 and this returns at once.
			yield return new WaitWhile( () => waitCount > 0 );
		}
		// 指定だけ待つ
		else if( waitTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			// A positive wait is skipped in effect-skip mode, but a negative wait still waits for
			// the moves.
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// キャラの回転
	IEnumerator CharaSpinCoroutine( MstBattleSequenceData.Param param )
	{
		// モーション
		string motionId = param.m_param1;

		// オブジェクトのノード
		string nodeName = param.m_param2;

		// 移動のタイプ
		ExcelDefine.BattleSequenceCommandSpin spinType = (ExcelDefine.BattleSequenceCommandSpin) System.Enum.Parse( typeof( ExcelDefine.BattleSequenceCommandSpin ) , param.m_param3 );

		// 待機時間
		float waitTime = param.m_param4;

		// 移動倍率
		float spinSpeedRate = param.m_param5;

		// モーション倍率
		float motionSpeedRate = param.m_param6;

		// ループ数
		int loopCount = GetControlLoopCount();

		// 待つカウント
		int waitCount = 0;

		for( int j = 0 ; j < loopCount ; j++ )
		{
			BattleCharacter battleChara = GetControlBattleChara( j );

			// 開始位置
			Vector3 startPosition = battleChara.transform.position;

			// 開始角度
			Vector3 startAngle = battleChara.transform.eulerAngles;

			// Uses the angle recorded at action start when one exists, so spin targets are
			// computed from the pre-action facing.
			if( m_actionParam.m_startCharaAngleDic.ContainsKey( battleChara ) )
			{
				startAngle = m_actionParam.m_startCharaAngleDic[ battleChara ];
			}

			// ユーザーのトランスフォーム
			Transform myTrans = m_actionParam.m_userChara.transform;

			// ターゲットのトランスフォーム
			Transform targetTrans = m_actionParam.m_targetCharaList[ 0 ].transformTarget;

			// 回転位置
			Vector3 spinToPos = BattleCommon.GetSpinToPositionAtSequence( startPosition , startAngle , myTrans , targetTrans , spinType );

			// 移動速度
			float spinSpeed = ( spinSpeedRate > 0.0f ) ? 540.0f * spinSpeedRate : 0.0f;

			// スキップ中の場合は即時回転させる
			if( SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
			{
				// In skip mode the speed is forced to 0. This also bypasses the motion below, and
				// SpinToPosition is called with speed 0.
				spinSpeed = 0.0f;
			}

			// Spin speed is 540 × rate, so a rate of 0.5 gives 270. The motion plays only with a
			// positive speed and a real motion id.
			if( spinSpeed > 0.0f && !motionId.IsNullOrEmpty() && motionId != "-" )
			{
				Vector3 currentAngle = battleChara.transform.eulerAngles;
				Vector3 direction = startPosition.GetDirectionXZ( spinToPos );
				if( !direction.x.SafeEquals( 0.0f ) || !direction.y.SafeEquals( 0.0f ) || direction.z.SafeEquals( 0.0f ) )
				{
					// 回転時間を算出
					Quaternion qua = Quaternion.LookRotation( direction );
					Vector3 targetAngle = qua.eulerAngles;
					// The motion time comes from the Euler angle difference at spinSpeed, and is
					// then used as maxTime to fit a negative motion rate to the turn.
					float time = Common.GetLinearMoveTime( ref currentAngle , ref targetAngle , spinSpeed );

					// モーション再生
					PlayMotionCore( battleChara , motionId , true , motionSpeedRate , time );
				}
			}

			if( nodeName.IsNullOrEmpty() || nodeName == "-" )
			{
				nodeName = null;
			}
			// Every controlled character is counted, even at speed 0, so a negative wait still
			// depends on each SpinToPosition callback.
			waitCount++;
			battleChara.SpinToPosition( spinSpeed , spinToPos , nodeName , () =>
			{
				waitCount--;
			} );
		}

		// 全て待つ
		if( waitTime < 0.0f )
		{
			yield return new WaitWhile( () => waitCount > 0 );
		}
		// 指定だけ待つ
		else if( waitTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// キャラのモーションを再生
	IEnumerator CharaMotionPlayCoroutine( MstBattleSequenceData.Param param )
	{
		// モーションID
		string motionId = param.m_param1;

		// 待機時間
		float waitTime = param.m_param4;

		// モーション再生時の倍率
		float motionPlaySpeedRate = param.m_param5;

		// モーション再生終了後にアイドル再生を行う
		bool autoIdlePlay = param.m_param9;

		// クロスフェードを行わない
		bool ignoreCrossFade = param.m_param10;

		// 移動していない場合は無視する
		bool ignoreNotMove = param.m_param11;

		// ループ数
		int loopCount = GetControlLoopCount();

		// 待つカウント
		int waitCount = 0;
		// Motions start on every controlled character without waiting between them, unless
		// ignoreNotMove applies.
		for( int j = 0 ; j < loopCount ; j++ )
		{
			BattleCharacter battleChara = GetControlBattleChara( j );

			// 移動していない場合は無視する
			if( ignoreNotMove && m_isNotMove )
			{
				// When the last CharaMove found no movement, the motion is skipped, but the
				// positive wait still runs for each skipped character. Two skipped characters with
				// waitTime 0.5 wait 1.0 in total.
				if( waitTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
				{
					yield return new WaitForSecondsWithPause( waitTime );
				}

				continue;
			}

			// maxTime is 0 here, so a negative speed rate falls back to speed 1.0 in
			// PlayMotionCore. Cross-fade is used unless param10 is set.
			waitCount++;
			PlayMotionCore( battleChara , motionId , !ignoreCrossFade , motionPlaySpeedRate , 0.0f , () =>
			{
				waitCount--;

				// アイドルモーション再生
				if( autoIdlePlay )
				{
					// The finish callback can also be raised by a cancel, a skipped motion or a
					// loop clip, so idle may start right after the motion call.
					battleChara.PlayBattleIdleLoopAnimation();
				}
			} );
		}

		// 全て待つ
		if( waitTime < 0.0f )
		{
			yield return new WaitWhile( () => waitCount > 0 );
		}
		// 指定だけ待つ
		else if( waitTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// キャラのアイドルモーションを再生
	IEnumerator IdleMotionPlayCoroutine( MstBattleSequenceData.Param param )
	{
		// 待機時間
		float waitTime = param.m_param4;

		// ループ数
		int loopCount = GetControlLoopCount();

		// Starts the idle loop on every controlled character at once. There is no completion wait,
		// only the optional fixed wait.
		for( int j = 0 ; j < loopCount ; j++ )
		{
			BattleCharacter battleChara = GetControlBattleChara( j );

			// アイドルモーション再生
			battleChara.PlayBattleIdleLoopAnimation();
		}

		// 指定だけ待つ
		if( waitTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// アイドルモーションのオーバーライド
	private void IdleMotionOverride( MstBattleSequenceData.Param param )
	{
		// モーションID
		string motionId = param.m_param1;

		// 再生速度
		int animationSpeed = (int) param.m_param4;

		// Only the first motion row's name is used. An unknown id leaves the current overrides as
		// they are.
		List<MstMotionData.Param> motionList = SingletonMonoBehaviour<MasterDataManager>.instance.GetMotionData( motionId );
		if( motionList.IsNullOrEmpty() )
		{
			return;
		}

		// ループ数
		int loopCount = GetControlLoopCount();

		for( int j = 0 ; j < loopCount ; j++ )
		{
			// The speed comes from m_param4 cast to int, so 1.9 becomes 1.
			BattleCharacter battleChara = GetControlBattleChara( j );

			// ループ再生モーションのオーバーライド
			battleChara.SetOverrideBattleIdleAnimation( motionList[ 0 ].m_motionName , animationSpeed );
		}
	}

	//--------------------------------------------------------------------------------

	// アイドルモーションのオーバーライドクリア
	private void IdleMotionOverrideClear()
	{
		// ループ数
		int loopCount = GetControlLoopCount();

		for( int j = 0 ; j < loopCount ; j++ )
		{
			BattleCharacter battleChara = GetControlBattleChara( j );

			// ループ再生のモーションクリア
			battleChara.ClearOverrideBattleIdleAnimation();
		}
	}

	//--------------------------------------------------------------------------------

	// 待機
	IEnumerator WaitTimeCoroutine( MstBattleSequenceData.Param param )
	{
		// 指定だけ待つ
		if( SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			// In skip mode the whole wait, including a positive one, is dropped.
			yield break;
		}

		float waitTime = param.m_param4;
		if( waitTime > 0.0f )
		{
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// 指定の動作を待つ
	IEnumerator WaitActionCoroutine( MstBattleSequenceData.Param param )
	{
		// 指定だけ待つ
		if( SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			// In skip mode none of the listed actions are waited for.
			yield break;
		}

		// 待機タイプ
		ExcelDefine.BattleSequenceWait waitAction = param.m_param1.ToEnum<ExcelDefine.BattleSequenceWait>();

		// 待機時間
		float waitTime = param.m_param4;

		// ループ数
		int loopCount = GetControlLoopCount();

		for( int j = 0 ; j < loopCount ; j++ )
		{
			BattleCharacter battleChara = GetControlBattleChara( j );

			// 指定の動作を終えるまで待つ
			switch( waitAction )
			{
			case ExcelDefine.BattleSequenceWait.Move:
				// Each character is awaited in turn, so the total is the longest remaining action,
				// not a sum of full durations.
				if( battleChara.transMoveCtrl.moving )
				{
					yield return new WaitWhile(  () => battleChara.transMoveCtrl.moving );
				}
				break;
			case ExcelDefine.BattleSequenceWait.Spin:
				if( battleChara.transMoveCtrl.spinning )
				{
					yield return new WaitWhile( () => battleChara.transMoveCtrl.spinning );
				}
				break;
			case ExcelDefine.BattleSequenceWait.Motion:
				// Looping clips are not awaited, since they would never finish.
				if( battleChara.animCtrl.playing )
				{
					string clipName = battleChara.animCtrl.GetPlayingAnimationClipName();
					bool isLoop = Common.IsLoopAnimationName( clipName );
					if( !isLoop )
					{
						// The state hash is captured so the wait ends when the animator moves to
						// another state or the current one reaches normalizedTime 1.0, whichever
						// comes first.
						int fullPathHash = battleChara.animCtrl.stateInfo.fullPathHash;
						yield return new WaitWhile( () =>
						{
							AnimatorStateInfo animStateInfo = battleChara.animCtrl.stateInfo;
							return animStateInfo.fullPathHash == fullPathHash && animStateInfo.normalizedTime < 1.0f;
						} );
					}
				}
				break;
			}
		}

		// Runs after all characters' actions are done and only when skip is off, since skip
		// returned earlier.
		if( waitTime > 0.0f )
		{
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// コリジョン生成
	IEnumerator CreateCollisionCoroutine( MstBattleSequenceData.Param param )
	{
		// 待機時間
		float waitTime = param.m_param4;

		// コリジョンナンバー
		int collisionNo = (int) param.m_param5;

		// 何発の生成を行うか（ランダム１～２の場合は１か２発で発動させたい場合に使用）
		int randomCreateNumMin = (int) param.m_param6;

		// 何発の生成を行うか（ランダム１～２の場合は１か２発で発動させたい場合に使用）
		int randomCreateNumMax = (int) param.m_param7;

		// 連続で発動する時は時間差にするか
		float randomCreateIntervalTime = param.m_param8;

		// コリジョンナンバーをランダムで指定する
		bool isRandomCollisionNo = param.m_param9;

		// ランダムプレイ時に必ず１回はコリジョンを発動する
		bool isForceOneCollisionCreate = param.m_param10;

		// 発動数
		int createNum = 1;
		// Without a valid range the count stays 1. With min 1 and max 2, Common.RandomRange
		// decides between those bounds. A range such as min 2 and max 1 is rejected and gives 1.
		if( randomCreateNumMax > 0 && randomCreateNumMin >= 0 && randomCreateNumMax >= randomCreateNumMin )
		{
			createNum = Common.RandomRange( randomCreateNumMin , randomCreateNumMax );
		}

		// コリジョンナンバーをランダムで指定する
		if( isRandomCollisionNo )
		{
			// 設定されているコリジョン番号の最大数
			int maxCollisionNo = 1;
			// Finds the highest 1-based slot with a non-empty id in the skill's list. For
			// ["A","","C",""] it gives 3; slot 2 stays a candidate, and CreateCollisionFromNo
			// ignores numbers that resolve to an empty id.
			for( int i = 0 ; i < m_actionParam.m_skillData.m_collisionId.Length ; i++ )
			{
				if( !m_actionParam.m_skillData.m_collisionId[ i ].IsNullOrEmpty() )
				{
					maxCollisionNo = i + 1;
				}
			}

			// 最大数の間でランダムでコリジョンを発動する
			if( waitTime < 0.0f )
			{
				// A negative wait runs every creation, including the intervals, before the next
				// command.
				yield return WaitForCreateCollisionRandomCoroutine( maxCollisionNo , createNum , randomCreateIntervalTime , isForceOneCollisionCreate );
			}
			else
			{
				// 連続発動中
				StartCoroutine( WaitForCreateCollisionRandomCoroutine( maxCollisionNo , createNum , randomCreateIntervalTime , isForceOneCollisionCreate ) );

				// コリジョンの発動指定分だけ待つ
				if( waitTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
				{
					// A positive wait is measured from the first creation while the rest keep
					// firing in the background.
					yield return new WaitForSecondsWithPause( waitTime );
				}
			}
		}
		else
		{
			// 指定の発動数生成させる
			if( waitTime < 0.0f )
			{
				// Same split as the random branch, but always with the fixed collision number from
				// m_param5.
				yield return WaitForCreateCollisionCoroutine( collisionNo , createNum , randomCreateIntervalTime , isForceOneCollisionCreate );
			}
			else
			{
				// 連続発動中
				StartCoroutine( WaitForCreateCollisionCoroutine( collisionNo , createNum , randomCreateIntervalTime , isForceOneCollisionCreate ) );

				// コリジョンの発動指定分だけ待つ
				if( waitTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
				{
					yield return new WaitForSecondsWithPause( waitTime );
				}
			}
		}

		yield break;
	}

	// コリジョンの発動指定分だけ待つ
	IEnumerator WaitForCreateCollisionCoroutine( int collisionNo , int createNum , float intervalTime , bool isForceOneCollisionCreate )
	{
		// The interval also runs after the last creation, so 3 creations at 0.5 take 1.5 seconds
		// when awaited.
		for( int i = 0 ; i < createNum ; i++ )
		{
			CreateCollisionFromNo( collisionNo , isForceOneCollisionCreate );

			// 時間差発動
			if( intervalTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
			{
				// In skip mode every creation fires in the same frame.
				yield return new WaitForSecondsWithPause( intervalTime );
			}
		}

		yield break;
	}

	// ランダムでコリジョンの発動指定分だけ待つ
	IEnumerator WaitForCreateCollisionRandomCoroutine( int maxCollisionNo , int createNum , float intervalTime , bool isForceOneCollisionCreate )
	{
		// Numbers are drawn without repeats until the pool is empty, then the pool is refilled.
		// With a maximum of 3 and 5 creations, the first three are a shuffle of 1 to 3 and the
		// last two are two distinct numbers.
		List<int> colNoList = new List<int>(16);
		for( int i = 0 ; i < createNum ; i++ )
		{
			if( colNoList.Count <= 0 )
			{
				for( int j = 1 ; j <= maxCollisionNo ; j++ )
				{
					// セットされているコリジョン番号リスト
					colNoList.Add( j );
				}
			}

			// セットされているコリジョン番号リストからランダムの番号を取得
			int collisionNo = colNoList.GetRandom();

			// The number is created before removal; the pool is refilled only when empty at the
			// start of an iteration.
			CreateCollisionFromNo( collisionNo , isForceOneCollisionCreate );

			// 発動したリストから削除
			colNoList.Remove( collisionNo );

			// 時間差発動
			if( intervalTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
			{
				yield return new WaitForSecondsWithPause( intervalTime );
			}
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// エフェクト再生
	IEnumerator EffectPlayCoroutine( MstBattleSequenceData.Param param )
	{
		// エフェクト名
		string effectId = param.m_param1;

		// 待機時間
		float waitTime = param.m_param4;

		// A local that hides the controller's playing property; only the finish callback below
		// clears it.
		bool playing = true;

		// Uses the first target as the effect's target, so the target list must not be empty.
		PlayEffectCore( effectId , m_actionParam.m_userChara , m_actionParam.m_targetCharaList[ 0 ] , null , null , () =>
		{
			playing = false;
		} );

		// 永続エフェクトでなければ再生が終わるまで待つ
		if( waitTime < 0.0f )
		{
			// Looping effects call the callback right away in PlayEffectCore, and skipped or
			// unknown effects call it too, so this never waits on an effect that is not running.
			yield return new WaitWhile( () => playing );
		}
		// 指定だけ待つ
		else if( waitTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// エフェクト停止
	private void EffectStop( MstBattleSequenceData.Param param )
	{
		// エフェクト名
		string effectId = param.m_param1;

		// Stopped by the effect name resolved from master data, not by a specific instance.
		StopEffectCore( effectId );
	}

	//--------------------------------------------------------------------------------

	// カメラ振動
	IEnumerator CameraShakeCoroutine( MstBattleSequenceData.Param param )
	{
		// スキップ中の場合は実行しない
		if( SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			// In skip mode no shake is added and no wait happens.
			yield break;
		}

		// 待機時間
		float waitTime = param.m_param4;

		// 振動開始
		float shakeIntensityStart = param.m_param5;

		// 振動終了
		float shakeIntensityEnd = param.m_param6;

		// 振動時間
		float shakeTime = param.m_param7;

		// m_param5 and m_param6 give the start and end intensity, and m_param7 the duration.
		SingletonMonoBehaviour<MainCameraManager>.instance.AddShake( shakeIntensityStart , shakeIntensityEnd , shakeTime );

		// 振動が終わるまで待機
		if( waitTime < 0.0f )
		{
			// Waits while the main camera reports any shake, which may include shakes not added by
			// this command.
			yield return new WaitWhile( () =>
			{
				return SingletonMonoBehaviour<MainCameraManager>.instance.isShake;
			} );
		}
		// 指定だけ待つ
		else if( waitTime > 0.0f )
		{
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// カラーフィルター
	IEnumerator ColorFilterCoroutine( MstBattleSequenceData.Param param )
	{
		// スキップ中の場合は実行しない
		if( SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			yield break;
		}

		// フィルター強度の開始色
		Color fromColor = param.m_param1.ToColor32();

		// フィルター強度の終了色
		Color toColor = param.m_param2.ToColor32();

		// タイプ
		string filterTypeStr = param.m_param3;
		// An empty or unknown type string falls back to the Addition filter.
		ScreenColorController.FilterType filterType = filterTypeStr.IsNullOrEmpty() || !BattleCommon.SEQUENCE_COLOR_FILTER_TYPE_DIC.ContainsKey( filterTypeStr ) ? ScreenColorController.FilterType.Addition : BattleCommon.SEQUENCE_COLOR_FILTER_TYPE_DIC[ filterTypeStr ];

		// 待機時間
		float waitTime = param.m_param4;

		// 徐々にフィルター強度をあげるまでの時間
		float fadeTime = param.m_param5;

		bool fading = true;

		// The fade runs on the battle filter slot. Its completion callback clears fading for the
		// negative-wait case.
		SingletonMonoBehaviour<GameManager>.instance.screenColorController.SetFade( ScreenColorController.FilterIndex.Battle , fromColor , toColor , fadeTime , ()=>
		{
			fading = false;
		} , filterType );

		// フェードが終わるまで待機
		if( waitTime < 0.0f )
		{
			yield return new WaitWhile( () =>
			{
				return fading;
			} );
		}
		// 指定だけ待つ
		else if( waitTime > 0.0f )
		{
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// カラーフィルター削除
	IEnumerator ClearColorFilterCoroutine( MstBattleSequenceData.Param param )
	{
		// スキップ中の場合は実行しない
		if( SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			yield break;
		}

		// 待機時間
		float waitTime = param.m_param4;

		// Only the battle filter slot is cleared.
		SingletonMonoBehaviour<GameManager>.instance.screenColorController.ClearFade( ScreenColorController.FilterIndex.Battle );

		// 指定だけ待つ
		if( waitTime > 0.0f )
		{
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// 時間倍率変更
	IEnumerator ChangeTimeScaleCoroutine( MstBattleSequenceData.Param param )
	{
		// スキップ中の場合は実行しない
		if( SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			yield break;
		}

		// 待機時間
		float waitTime = param.m_param4;

		// 変更する時間倍率
		float changeTimeScale = param.m_param5;

		// 時間倍率を戻すまでの時間
		float changeTime = param.m_param6;

		// Sets the global time scale. The restore below always goes back to 1.0, not to any
		// earlier value.
		SingletonMonoBehaviour<GameManager>.instance.timeScale = changeTimeScale;

		// 時間倍率を戻すまで待つ
		if( waitTime < 0.0f )
		{
			// WaitForSecondsRealtime makes the restore delay ignore the changed scale; a scale of
			// 0.2 for 1.0 second lasts one real second.
			yield return WaitForChangeTimeScaleEndCoroutine( changeTime );
		}
		// 次へ移動
		else
		{
			// The restore runs detached. A later ChangeTimeScale can be reset early by this one's
			// restore.
			StartCoroutine( WaitForChangeTimeScaleEndCoroutine( changeTime ) );
		}

		// 指定だけ待つ
		if( waitTime > 0.0f )
		{
			// When waitTime is negative, the restore has already been awaited and this extra wait
			// is skipped.
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	// 時間倍率を戻すまで待つ
	IEnumerator WaitForChangeTimeScaleEndCoroutine( float changeTime )
	{
		// 指定時間まで待つ
		yield return new WaitForSecondsRealtime( changeTime );

		// Restoring to 1.0 happens even if the sequence has moved on, as long as this controller
		// is alive; StopAllCoroutines in Uninitialize cancels it.
		SingletonMonoBehaviour<GameManager>.instance.timeScale = 1.0f;

		yield break;
	}

	//--------------------------------------------------------------------------------

	// 制御キャラを変更
	private void ChangeControlChara( MstBattleSequenceData.Param param )
	{
		// 制御キャラ
		string controlChara = param.m_param1;

		// ユーザーキャラを対象にする場合
		if( controlChara.Contains( "User" ) )
		{
			// A string containing "User" is checked first and clears the override, so the action's
			// user is controlled again.
			m_overrideUserChara = null;
		}
		// リンクメンバーを対象にする場合
		else if( controlChara.Contains( "Member" ) )
		{
			// メンバー番号
			int memberNo = controlChara.Replace( "Member" , string.Empty ).ToInt();

			// リンクメンバーの指定
			if( memberNo > 0 && !m_actionParam.m_linkMemberCharaList.IsNullOrEmpty() && m_actionParam.m_linkMemberCharaList.Count >= memberNo )
			{
				// "Member2" becomes 2 and selects list entry 1. Zero or too large a number leaves
				// the current override. The override applies only outside Synchro and Order modes.
				m_overrideUserChara = m_actionParam.m_linkMemberCharaList[ memberNo - 1 ];
			}
		}
	}

	//--------------------------------------------------------------------------------

	// リンクメンバー制御タイプ変更
	private void SetLinkMemberControl( MstBattleSequenceData.Param param )
	{
		// Once Order replays have started (index above 0), the mode set in the first pass cannot
		// be changed.
		if( m_linkMemberOrderIndex > 0 )
		{
			return;
		}

		// リンクメンバー制御タイプ
		ExcelDefine.BattleSequenceLinkMemberControl controlType = param.m_param1.ToEnum<ExcelDefine.BattleSequenceLinkMemberControl>();

		// Read by GetControlLoopCount and GetControlBattleChara, and by the Order loop in
		// StartBattleSequenceCoroutine.
		m_linkMemberControlType = controlType;
	}

	//--------------------------------------------------------------------------------

	// 敵キャラを逃がす
	private void EscapeEnemy()
	{
		// ループ数
		int loopCount = GetControlLoopCount();

		for( int j = 0 ; j < loopCount ; j++ )
		{
			BattleCharacter battleChara = GetControlBattleChara( j );

			// Acts on the controlled characters only, whatever side they are on.
			battleChara.DeleteEnemy();
		}
	}

	//--------------------------------------------------------------------------------

	// 敵キャラを逃がす
	private void EscapePlayer()
	{
		// Does nothing when BattleManager forbids escape.
		if( SingletonMonoBehaviour<BattleManager>.instance.disableEscape )
		{
			return;
		}

		for( int i = 0 ; i < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count ; i++ )
		{
			BattleCharacter chara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[ i ];
			// Calls DeleteEnemy on every living enemy, regardless of the controlled character.
			if( chara.isEnemy && chara.isLive )
			{
				chara.DeleteEnemy();
			}
		}
	}

	//--------------------------------------------------------------------------------

	// 敵キャラ召喚
	IEnumerator SummonEnemyCoroutine( MstBattleSequenceData.Param param )
	{
		// 特殊行動敵ID
		string enemyId = param.m_param1;

		// エフェクトID
		string effectId = param.m_param2;

		// 召喚時間
		float waitTime = param.m_param4;
 
		// レベル
		int level = (int) param.m_param5;

		// 召喚数
		int summonNumMin = (int)param.m_param6;
		// With min 1 and max 3, Common.RandomRange picks the count; the cap below can cut it
		// short.
		int summonNumMax = (int)param.m_param7;

		// 召喚者キャラ
		BattleCharacter summonerChara = m_actionParam.m_userChara;

		// 召喚数
		int summonNum = Common.RandomRange( summonNumMin , summonNumMax );
		// Each summon is awaited before the next, so later iterations see earlier summons in the
		// character list.
		for( int i = 0 ; i < summonNum ; i++ )
		{
			// 敵が上限数いたら終了
			if( SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count( x => x.isEnemy && x.isLive ) >= 8 )
			{
				// Stops at 8 living enemies, counted before each summon.
				break;
			}

			// 特殊敵のデータを取得
			MstEnemyData.Param enemyData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData( enemyId );
			if( enemyData == null )
			{
				// Missing enemy data ends the whole command, including the trailing wait.
				yield break;
			}

			// 召喚位置
			Vector3 adventPosition = BattleCommon.GetRandomPositionAtBattleRange();
			// Up to 10 passes, each resolving one overlap. The point is pushed along the
			// summoner-to-blocker direction by the overlap plus 0.01; radii 1.0 and 0.8 at
			// distance 1.5 push it 0.31. An overlap may remain after 10 passes.
			for( int j = 0 ; j < 10 ; j++ )
			{
				// 被りチェック（衝突してしまっている場合、ユーザーと出現場所を伝達して隙間をつくる）
				bool isOverlapped = false;
				for( int k = 0 ; k < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count ; k++ )
				{
					BattleCharacter battleChara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[ k ];
					if( battleChara == summonerChara )
					{
						// The summoner is excluded from overlap checks, so a summon may appear
						// inside the summoner's radius.
						continue;
					}

					// 敵味方関係なく、衝突しているIDかどうか
					float collisionDistance = enemyData.m_collisionRange + battleChara.charaStatus.collisionRange;
					float nowDistance = adventPosition.DistanceXZ( battleChara.transform.position );
					if( collisionDistance >= nowDistance )
					{
						isOverlapped = true;
						float overlapDistance = ( collisionDistance - nowDistance ) + 0.01f;
						adventPosition = adventPosition + summonerChara.transform.GetDirectionXZ( battleChara.transform , false ) * overlapDistance;
						break;
					}
				}

				// 被ってない場合は終了
				if( !isOverlapped )
				{
					// The adjusted point is then clamped to the battle range, which can move it
					// back into an overlap.
					break;
				}
			}

			// 行動範囲
			BattleCommon.ClampBattleRange( ref adventPosition );

			// 出現させる位置を決める
			int nearIndex = -1;
			// Finds the nearest living, non-breakaway player on the XZ plane; with none, the
			// summon faces the battle center.
			float nearDistance = float.MaxValue;
			for( int j = 0 ; j < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count ; j++ )
			{
				BattleCharacter target = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[ j ];
				if( !target.isPlayer || !target.isLiveAndNotBreakaway )
				{
					continue;
				}
				float d = adventPosition.DistanceXZ( target.transform.position );
				if( d < nearDistance )
				{
					nearIndex = j;
					nearDistance = d;
				}
			}

			// 視線が合うように回転をかける
			Vector3 lookPosition = nearIndex >= 0 ? SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[ nearIndex ].transform.position : SingletonMonoBehaviour<BattleManager>.instance.battleCenterPosition;
			Vector3 adventAngle = summonerChara.transform.eulerAngles;

			Vector3 direction = adventPosition.GetDirection( lookPosition );
			// If the summon point equals the look point, it keeps the summoner's facing.
			if( direction != Common.VECTOR3_ZERO )
			{
				adventAngle = Quaternion.LookRotation( direction ).eulerAngles;
			}

			// 召喚エフェクト再生
			if( !effectId.IsNullOrEmpty() )
			{
				// The effect is spawned at the computed point and facing, and is skipped when the
				// id or its data is missing.
				MstEffectData.Param effData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData( effectId );
				if( effData != null )
				{
					PlayEffectCore( effData.m_effectName , adventPosition , adventAngle , Common.VECTOR3_ONE );
				}
			}

			// BattleManager performs the actual spawn at the same position and angle.
			yield return SingletonMonoBehaviour<BattleManager>.instance.SummonEnemyCoroutine( enemyData , adventPosition , adventAngle , level );
		}

		// 指定だけ待つ
		if( waitTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// 敵キャラコスチューム変化
	IEnumerator CostumeEnemyCoroutine( MstBattleSequenceData.Param param )
	{
		// コスチュームする敵ID
		string enemyId = param.m_param1;

		// エフェクトID
		string effectId = param.m_param2;

		// コスチューム後に反映する
		string reflectCharaId = param.m_param3;

		// 待機時間
		float waitTime = param.m_param4;
 
		// レベル
		int level = (int) param.m_param5;

		// 召喚後、指定のターン後に元に戻る
		int clearTurn = (int) param.m_param6;

		// 召喚後、指定のダメージを受けると元に戻る
		int clearDamageCount = (int) param.m_param7;

		// 戦闘前に戻る
		bool isReturn = param.m_param9;

		// コスチューム対象者キャラ
		BattleCharacter costumeChara = m_actionParam.m_userChara;

		// コスチュームエフェクト再生
		if( !effectId.IsNullOrEmpty() )
		{
			// The effect plays at the user's current position and facing, before the costume
			// change.
			MstEffectData.Param effData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData( effectId );
			if( effData != null )
			{
				PlayEffectCore( effData.m_effectName , costumeChara.transform.position , costumeChara.transform.eulerAngles , Common.VECTOR3_ONE );
			}
		}

		// The costume change is applied to the action's user, with the turn and damage counts
		// after which it is undone.
		yield return SingletonMonoBehaviour<BattleManager>.instance.CostumeEnemyCoroutine( costumeChara , enemyId , level , clearTurn , clearDamageCount , isReturn , reflectCharaId );

		// 指定だけ待つ
		if( waitTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	// 敵キャラコスチューム解除
	IEnumerator CostumeEnemyClearCoroutine( MstBattleSequenceData.Param param )
	{
		// エフェクトID
		string effectId = param.m_param2;

		// 待機時間
		float waitTime = param.m_param4;
 
		// コスチューム対象者キャラ
		BattleCharacter costumeChara = m_actionParam.m_userChara;

		// コスチュームエフェクト再生
		if( !effectId.IsNullOrEmpty() )
		{
			MstEffectData.Param effData = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData( effectId );
			if( effData != null )
			{
				PlayEffectCore( effData.m_effectName , costumeChara.transform.position , costumeChara.transform.eulerAngles , Common.VECTOR3_ONE );
			}
		}

		// Runs at once, with no coroutine to await, unlike the costume change.
		SingletonMonoBehaviour<BattleManager>.instance.CostumeEnemyClear( costumeChara );

		// 指定だけ待つ
		if( waitTime > 0.0f && !SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			yield return new WaitForSecondsWithPause( waitTime );
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// キャラを非表示処理する
	private void CharaHide()
	{
		// ループ数
		int loopCount = GetControlLoopCount();

		for( int j = 0 ; j < loopCount ; j++ )
		{
			BattleCharacter battleChara = GetControlBattleChara( j );

			// Only toggles field visibility; the character stays in every list and counter.
			battleChara.fieldChara.isVisible = false;
		}
	}

	// キャラを表示処理する
	private void CharaShow()
	{
		// ループ数
		int loopCount = GetControlLoopCount();

		for( int j = 0 ; j < loopCount ; j++ )
		{
			BattleCharacter battleChara = GetControlBattleChara( j );

			battleChara.fieldChara.isVisible = true;
		}
	}

	//--------------------------------------------------------------------------------

	// 追撃予約
	private void ReserveChainSkill( MstBattleSequenceData.Param param )
	{
		// スキルID
		string[] skillIds = Common.DelimiterToArray( param.m_param1 );

		// An empty or missing delimited list queues nothing.
		if( skillIds.IsNullOrEmpty() )
		{
			return;
		}

		// 追撃数
		int num = ( int ) param.m_param4;
		// m_param4 truncated to an int sets the count, and each entry draws randomly so ids can
		// repeat. Every queued action reuses this action's user and target list, with the sequence
		// id looked up from the skill id.
		for( int i = 0; i < num; i++ )
		{
			// スキルIDリストからランダムでスキルIDを取得
			string id = skillIds.GetRandom();

			// データをセット
			BattleActionParameter chainParam = new BattleActionParameter( m_actionParam.m_userChara , m_actionParam.m_targetCharaList , BattleActionType.Skill , null , id , SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName( id ) , BattleCommon.GetSkillSequenceId( id , false ) );

			// 追撃をセット
			m_battleActionCtrl.SetChainAction( chainParam );
		}
	}

	//--------------------------------------------------------------------------------

	// タイムリワインド
	private void TimeRewind()
	{
		// Delegates to BattleManager with the action's user.
		SingletonMonoBehaviour<BattleManager>.instance.TimeRewind( m_actionParam.m_userChara );
	}

	//--------------------------------------------------------------------------------

	// SE再生
	private void SePlay( MstBattleSequenceData.Param param )
	{
		// SEセット
		string sePack = param.m_param1;
		string seId = param.m_param2;

		// Goes through PlaySeCore, so skip mode and loop-listed ids are handled there.
		PlaySeCore( sePack, seId );
	}

	//--------------------------------------------------------------------------------

	// SE停止
	private void SeStop( MstBattleSequenceData.Param param )
	{
		// SEセット
		string sePack = param.m_param1;
		string seId = param.m_param2;

		StopSeCore( sePack , seId );
	}

	//--------------------------------------------------------------------------------

	// ボイス再生
	private void VoicePlay( MstBattleSequenceData.Param param )
	{
		string voiceId = param.m_param1;
		// Passes the link members so BattleManager can pick voices that involve them.
		PlayVoiceCore( voiceId , m_actionParam.m_userChara , m_actionParam.m_linkMemberCharaList );
	}

	//--------------------------------------------------------------------------------

	// ボイス停止
	private void VoiceStop( MstBattleSequenceData.Param param )
	{
		string voiceId = param.m_param1;
		StopVoiceCore( voiceId );
	}

	//--------------------------------------------------------------------------------

	// ファンネル隠す
	private void FunnelHide()
	{
		// ループ数
		int loopCount = GetControlLoopCount();

		for( int j = 0 ; j < loopCount ; j++ )
		{
			BattleCharacter battleChara = GetControlBattleChara( j );

			// Only characters with exactly this character id have their funnel effect cleared;
			// others are left untouched.
			if( battleChara.charaStatus.characterId == "CP_0002" )
			{
				battleChara.ClearFunnelEffect();
			}
		}
	}
}
}
