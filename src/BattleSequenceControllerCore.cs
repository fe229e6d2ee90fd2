/*
 * Shared helpers for the sequence commands. They choose which characters a command acts on, play
 * and stop motions, effects, SE and voices with effect-skip handling, and turn 1-based collision
 * numbers into ids that spawn collision controllers. The motion and effect helpers keep
 * m_playingMotionCount and m_playingEffectCount balanced with a calledFinish guard. Looping
 * motions and effects count as finished at once, so sequence waits do not hang on them. Collision
 * id lookup prefers an override list, then the Setsuna list, then the skill's own list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garveto
{
// バトルシーケンス制御
public partial class BattleSequenceController : BaseMonoBehaviour
{
	//--------------------------------------------------------------------------------

	// 制御回数
	private int GetControlLoopCount()
	{
		// コントロールキャラを対象
		int loopCount = 1;
		// With no link members the count is 1, whatever the control type.
		if( !m_actionParam.m_linkMemberCharaList.IsNullOrEmpty() )
		{
			// リンクメンバー制御タイプがシンクロの場合はリンクメンバー数分だけ操作する
			if( m_linkMemberControlType == ExcelDefine.BattleSequenceLinkMemberControl.Synchro )
			{
				// Synchro covers the user plus every member, so 2 link members give 3 passes.
				loopCount = m_actionParam.m_linkMemberCharaList.Count + 1;
			}
			// 順番の場合は繰り返しは行わない（ユーザーキャラとｘ個目のリンクメンバーは別のシーケンスで動作させる）
			else if( m_linkMemberControlType == ExcelDefine.BattleSequenceLinkMemberControl.Order )
			{
				// Order runs one character per pass of the whole sequence, as replayed by
				// StartBattleSequenceCoroutine.
				loopCount = 1;
			}
		}

		return loopCount;
	}

	//--------------------------------------------------------------------------------

	// 制御するキャラ取得
	private BattleCharacter GetControlBattleChara( int loopCount )
	{
		// コントロールキャラを対象
		BattleCharacter controlChara = ( m_overrideUserChara != null ) ? m_overrideUserChara : m_actionParam.m_userChara;
		if( !m_actionParam.m_linkMemberCharaList.IsNullOrEmpty() )
		{
			// リンクメンバー制御タイプがシンクロの場合はリンクメンバー数分だけ操作する
			if( m_linkMemberControlType == ExcelDefine.BattleSequenceLinkMemberControl.Synchro )
			{
				// Synchro ignores m_overrideUserChara: pass 0 is the user and pass n is member
				// n-1.
				controlChara = loopCount == 0 ? m_actionParam.m_userChara : m_actionParam.m_linkMemberCharaList[ loopCount - 1 ];
			}
			// 順番の場合は対象のリンクメンバーを動かす
			else if( m_linkMemberControlType == ExcelDefine.BattleSequenceLinkMemberControl.Order )
			{
				// Order also ignores the override and follows m_linkMemberOrderIndex, where 0 is
				// the user and 2 is the second member.
				controlChara = m_linkMemberOrderIndex == 0 ? m_actionParam.m_userChara : m_actionParam.m_linkMemberCharaList[ m_linkMemberOrderIndex - 1 ];
			}
		}

		return controlChara;
	}

	//--------------------------------------------------------------------------------
	// モーション

	// モーションを再生
	private void PlayMotionCore( BattleCharacter battleChara , string motionId , bool crossFade , float motionSpeed , float maxTime , System.Action callbackFinishOrCancel = null )
	{
		// An empty id or a character with stopped motion reports completion at once without
		// touching the playing count.
		if( motionId.IsNullOrEmpty() || battleChara.isStopMotion )
		{
			callbackFinishOrCancel.Call();
			return;
		}

		List<MstMotionData.Param> data = SingletonMonoBehaviour<MasterDataManager>.instance.GetMotionData( motionId );
		if( data.IsNullOrEmpty() )
		{
			callbackFinishOrCancel.Call();
			return;
		}

		// スキップ中の場合はモーションを再生しない
		if( SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			// コリジョン生成
			for( int i = 0 ; i < data.Count ; i++ )
			{
				// In skip mode the motion is not shown, but any collision numbers on its motion
				// rows are created at once, so hits still happen.
				if( data[ i ].m_collisionNo > 0 )
				{
					CreateCollisionFromNo( data[ i ].m_collisionNo );
				}
			}

			// 強制的にコールバッグ返す
			callbackFinishOrCancel.Call();

			return;
		}

		// 再生モーション
		string playMotionName = data[ 0 ].m_motionName;

		// 再生速度
		if( motionSpeed.SafeEquals( 0.0f ) )
		{
			// A zero rate means normal speed. A negative rate fits the clip to maxTime: a 2.0
			// second clip with maxTime 0.5 plays at 4.0, and a maxTime of 0 falls back to 1.0.
			motionSpeed = 1.0f;
		}
		else if( motionSpeed < 0.0f )
		{
			float animLength = battleChara.animCtrl.GetAnimationClipLength( playMotionName );
			motionSpeed = ( maxTime > 0.0f && animLength > 0.0f ) ? animLength / maxTime : 1.0f;
		}

		// Makes the count drop and the callback run once, whether completion comes from PlayMotion
		// or from the loop shortcut below.
		bool calledFinish = false;

		// 再生開始
		m_playingMotionCount++;
		// The count is raised before PlayMotion, so a motion that completes during the call still
		// balances it.
		m_charaMotionCtrl.PlayMotion( battleChara.animCtrl , motionId , crossFade , motionSpeed , () =>
		{
			if( !calledFinish )
			{
				calledFinish = true;
				m_playingMotionCount--;
				callbackFinishOrCancel.Call();
			}
		} );

		// ループモーションならモーション再生は終了したものとする
		if( Common.IsLoopAnimationName( playMotionName ) && !calledFinish )
		{
			calledFinish = true;
			m_playingMotionCount--;
			callbackFinishOrCancel.Call();
		}
	}

	//--------------------------------------------------------------------------------
	// エフェクト

	// エフェクト再生（コールバック登録場所用）
	public void PlayEffectCallbackFromMotion( AnimationController fromAnimCtrl , string effectId )
	{
		// Uses the BattleCharacter above the animator that fired the event, falling back to the
		// action's user.
		BattleCharacter userChara = fromAnimCtrl.GetComponentInParent<BattleCharacter>();
		if( userChara == null )
		{
			userChara = m_actionParam.m_userChara;
		}

		// Animation-driven effects always use the first target and no hit character or collision
		// transform.
		PlayEffectCore( effectId , userChara , m_actionParam.m_targetCharaList[ 0 ] , null , null );
	}

	// エフェクト再生
	public RenderEffectUnit PlayEffectCore( string effectId , BattleCharacter userChara , BattleCharacter targetChara , BattleCharacter hitChara , Transform collisionTransform , System.Action callbackFinish = null )
	{
		// 再生させない場合
		if( effectId.IsNullOrEmpty() )
		{
			// Missing ids and unknown data still invoke the callback, so an EffectPlay wait does
			// not hang.
			callbackFinish.Call();
			return null;
		}

		// エフェクト情報取得
		MstEffectData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData( effectId );
		if( data == null )
		{
			callbackFinish.Call();
			return null;
		}

		// ----------------------------

		// 再生位置取得
		Vector3 position = Common.VECTOR3_ZERO;

		// 基点情報
		Transform positionTrans = null;

		// フラグ
		bool isDistortion2d = false;
		{
			// 生成位置
			switch( (ExcelDefine.EffectParent) data.m_startPosition )
			{
			// Each source names a node on a character; a missing target or hit character leaves no
			// anchor.
			case ExcelDefine.EffectParent.User:
				positionTrans = userChara.GetNodeTransform( data.m_startPositionNode );
				break;
			case ExcelDefine.EffectParent.Target:
				positionTrans = ( targetChara == null ) ? null : targetChara.GetNodeTransform( data.m_startPositionNode );
				break;
			case ExcelDefine.EffectParent.Collision:
				positionTrans = collisionTransform;
				break;
			case ExcelDefine.EffectParent.HitChara:
				positionTrans = ( hitChara == null ) ? null : hitChara.GetNodeTransform( data.m_startPositionNode );
				break;
			case ExcelDefine.EffectParent.CenterArea:
				position = SingletonMonoBehaviour<BattleManager>.instance.battleCenterPosition;
				break;
			case ExcelDefine.EffectParent.CenterScreen:
				position = SingletonMonoBehaviour<MainCameraManager>.instance.screenCenterWorldPosition;
				break;
			case ExcelDefine.EffectParent.Distortion2d:
				position = RenderManager.CameraManager.distortion2D.transform.position;
				isDistortion2d = true;
				break;
			case ExcelDefine.EffectParent.LinkMember1:
			case ExcelDefine.EffectParent.LinkMember2:
			case ExcelDefine.EffectParent.LinkMember3:
				// The slot comes from the enum offset, so LinkMember2 maps to list index 1. A
				// missing member leaves no anchor, and the position falls back to the origin.
				int memberNo = data.m_startPosition - (int) ExcelDefine.EffectParent.LinkMember1;
				if( !m_actionParam.m_linkMemberCharaList.IsNullOrEmpty() && memberNo < m_actionParam.m_linkMemberCharaList.Count )
				{
					positionTrans = m_actionParam.m_linkMemberCharaList[ memberNo ].GetNodeTransform( data.m_startPositionNode );
				}
				break;
			}
			if( positionTrans != null )
			{
				position = positionTrans.position;
			}
			// The offset is applied in the anchor's rotated space, or in world axes when there is
			// no anchor.
			position = Common.AddLocalPositionOffset( position , ( positionTrans == null ) ? Common.VECTOR3_ZERO : positionTrans.eulerAngles , data.m_posX , data.m_posY , data.m_posZ );
		}
		// The raw offset is kept separately for EffectManager.Trace, which reapplies it each
		// frame.
		Vector3 effectOffset = new Vector3( data.m_posX , data.m_posY , data.m_posZ );

		// ----------------------------

		// 再生角度取得
		Vector3 angle = Common.VECTOR3_ZERO;
		Transform angleTrans = null;
		{
			switch( (ExcelDefine.EffectParent) data.m_startAngle )
			{
			case ExcelDefine.EffectParent.User:
				angleTrans = userChara.GetNodeTransform( data.m_startAngleNode );
				break;
			case ExcelDefine.EffectParent.Target:
				angleTrans = ( targetChara == null ) ? null : targetChara.GetNodeTransform( data.m_startAngleNode );
				break;
			case ExcelDefine.EffectParent.Collision:
				angleTrans = collisionTransform;
				break;
			case ExcelDefine.EffectParent.HitChara:
				angleTrans = ( hitChara == null ) ? null : hitChara.GetNodeTransform( data.m_startAngleNode );
				break;
			case ExcelDefine.EffectParent.LinkMember1:
			case ExcelDefine.EffectParent.LinkMember2:
			case ExcelDefine.EffectParent.LinkMember3:
				int memberNo = data.m_startAngle - (int) ExcelDefine.EffectParent.LinkMember1;
				if( !m_actionParam.m_linkMemberCharaList.IsNullOrEmpty() && memberNo < m_actionParam.m_linkMemberCharaList.Count )
				{
					angleTrans = m_actionParam.m_linkMemberCharaList[ memberNo ].GetNodeTransform( data.m_startAngleNode );
				}
				break;
			}
			if( angleTrans != null )
			{
				angle = angleTrans.eulerAngles;
			}
			// The angle offset is added to the anchor's Euler angles, or to zero without an
			// anchor.
			angle += new Vector3( data.m_angleX , data.m_angleY , data.m_angleZ );
		}
		Vector3 effectAngle = new Vector3( data.m_angleX , data.m_angleY , data.m_angleZ );

		// ----------------------------

		// 再生スケール取得
		Vector3 scale = Common.VECTOR3_ONE;
		Transform scaleTrans = null;
		{
			switch( (ExcelDefine.EffectParent) data.m_startScale )
			{
			case ExcelDefine.EffectParent.User:
				scaleTrans = userChara.GetNodeTransform( data.m_startScaleNode );
				break;
			case ExcelDefine.EffectParent.Target:
				scaleTrans = ( targetChara == null ) ? null : targetChara.GetNodeTransform( data.m_startScaleNode );
				break;
			case ExcelDefine.EffectParent.Collision:
				scaleTrans = collisionTransform;
				break;
			case ExcelDefine.EffectParent.HitChara:
				scaleTrans = ( hitChara == null ) ? null : hitChara.GetNodeTransform( data.m_startScaleNode );
				break;
			case ExcelDefine.EffectParent.LinkMember1:
			case ExcelDefine.EffectParent.LinkMember2:
			case ExcelDefine.EffectParent.LinkMember3:
				int memberNo = data.m_startScale - (int) ExcelDefine.EffectParent.LinkMember1;
				if( !m_actionParam.m_linkMemberCharaList.IsNullOrEmpty() && memberNo < m_actionParam.m_linkMemberCharaList.Count )
				{
					scaleTrans = m_actionParam.m_linkMemberCharaList[ memberNo ].GetNodeTransform( data.m_startScaleNode );
				}
				break;
			}
			if( scaleTrans != null )
			{
				// Uses the anchor's local scale, then multiplies by m_scale, so a local scale of
				// (2,2,2) with m_scale 0.5 gives (1,1,1).
				scale = scaleTrans.localScale;
			}
		}

		// 再生スケール倍率を適応
		float effectScale = data.m_scale;
		scale *= effectScale;

		// ----------------------------

		// エフェクト再生
		RenderEffectUnit renderUnit = PlayEffectCore( data.m_effectName , position , angle , scale , isDistortion2d , callbackFinish );

		// ----------------------------

		// 追尾の適応
		if( renderUnit != null )
		{
			// Tracing passes an anchor only for the traced axes; the others get null.
			if( data.m_tracePosition || data.m_traceAngle || data.m_traceScale )
			{
				SingletonMonoBehaviour<EffectManager>.instance.Trace( renderUnit , !data.m_tracePosition ? null : positionTrans , !data.m_traceAngle ? null : angleTrans , !data.m_traceScale ? null : scaleTrans , effectOffset , effectAngle , new Vector3( effectScale , effectScale , effectScale ) );
			}

			// 透過ターゲットが設定されている場合
			FieldCharacter fieldChara = null;
			// Alpha tracing links the effect's transparency to the chosen character's field model,
			// when one is resolved.
			switch( (ExcelDefine.EffectParent) data.m_traceAlphaTarget )
			{
			case ExcelDefine.EffectParent.User:
				fieldChara = userChara.fieldChara;
				break;
			case ExcelDefine.EffectParent.Target:
				fieldChara = ( targetChara == null ) ? null : targetChara.fieldChara;
				break;
			case ExcelDefine.EffectParent.HitChara:
				fieldChara = ( hitChara == null ) ? null : hitChara.fieldChara;
				break;
			case ExcelDefine.EffectParent.LinkMember1:
			case ExcelDefine.EffectParent.LinkMember2:
			case ExcelDefine.EffectParent.LinkMember3:
				int memberNo = data.m_traceAlphaTarget - (int) ExcelDefine.EffectParent.LinkMember1;
				if( !m_actionParam.m_linkMemberCharaList.IsNullOrEmpty() && memberNo < m_actionParam.m_linkMemberCharaList.Count )
				{
					fieldChara = m_actionParam.m_linkMemberCharaList[ memberNo ].fieldChara;
				}
				break;
			}
			if( fieldChara != null )
			{
				SingletonMonoBehaviour<EffectManager>.instance.TraceCharaAlpha( renderUnit , fieldChara );
			}
		}

		return renderUnit;
	}

	// エフェクト再生
	private RenderEffectUnit PlayEffectCore( string effectName , Vector3 position , Vector3 angle , Vector3 scale , bool isDistortion2d = false , System.Action callbackFinish = null )
	{
		// スキップ中はエフェクトを再生しない
		if( SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			// In skip mode no effect is created, and the callback fires at once without changing
			// the count.
			callbackFinish.Call();
			return null;
		}

		// 親トランスフォーム
		Transform parentTrans = isDistortion2d ? RenderManager.CameraManager.distortion2D.transform : null;

		bool calledFinish = false;

		// 生成
		m_playingEffectCount++;
		// The count rises before Play, so a finish that fires inside Play is balanced by the
		// guard.
		RenderEffectUnit renderUnit = SingletonMonoBehaviour<EffectManager>.instance.Play( effectName , parentTrans , position , angle , scale , () =>
		{
			if( !calledFinish )
			{
				calledFinish = true;
				m_playingEffectCount--;
				callbackFinish.Call();
			}
		} );

		// 永続エフェクトなら再生終了したものとみなしコールバック返す
		if( renderUnit != null && renderUnit.isLoop && !calledFinish )
		{
			calledFinish = true;
			m_playingEffectCount--;
			callbackFinish.Call();
		}

		// 制御用をモーションのアニメーションイベントに渡すため返す
		return renderUnit;
	}

	// エフェクト停止（コールバック登録場所用）
	public void StopEffectCallbackFromMotion( string effectId )
	{
		StopEffectCore( effectId );
	}

	// エフェクト停止
	public void StopEffectCore( string effectId )
	{
		// 再生させない場合
		if( effectId.IsNullOrEmpty() )
		{
			return;
		}

		// エフェクト情報取得
		MstEffectData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData( effectId );
		if( data == null )
		{
			return;
		}

		// Stops by the resolved effect name, not by the id or a single instance.
		SingletonMonoBehaviour<EffectManager>.instance.Stop( data.m_effectName );
	}

	//--------------------------------------------------------------------------------
	// SE

	// SE再生
	public void PlaySeCore( string sePack , string seId )
	{
		// 再生させない場合
		if( seId.IsNullOrEmpty() )
		{
			return;
		}

		// スキップ中の場合はSEを再生しない
		if( SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			return;
		}

		// ループ再生指定のSEはループ再生
		if( BattleCommon.SE_LOOP_PLAY_IDS.Contains( seId ) )
		{
			// Ids in BattleCommon.SE_LOOP_PLAY_IDS play as loops and must be stopped by SeStop or
			// StopSeCore.
			SingletonMonoBehaviour<SoundManager>.instance.PlaySeLoop( sePack , seId );
		}
		else
		{
			SingletonMonoBehaviour<SoundManager>.instance.PlaySe( sePack , seId );
		}
	}

	//--------------------------------------------------------------------------------

	// SE停止
	public void StopSeCore( string sePack , string seId )
	{
		// 再生させない場合
		if( seId.IsNullOrEmpty() )
		{
			return;
		}

		// 特殊SEはフェードを指定する
		if( BattleCommon.SE_LOOP_PLAY_IDS.Contains( seId ) )
		{
			// Loop SE stop with a fade argument of 1000; other SE stop plainly. Stopping is not
			// skipped in effect-skip mode.
			SingletonMonoBehaviour<SoundManager>.instance.StopSeLoop( sePack , seId , 1000 );
		}
		else
		{
			SingletonMonoBehaviour<SoundManager>.instance.StopSe( sePack , seId );
		}
	}

	//--------------------------------------------------------------------------------
	// ボイス

	// ボイス再生（コールバック登録場所用）
	public void PlayVoiceCallbackFromMotion( AnimationController fromAnimCtrl , string voiceId )
	{
		// Resolves the speaker the same way as effects, from the animator's parent character.
		BattleCharacter userChara = fromAnimCtrl.GetComponentInParent<BattleCharacter>();
		if( userChara == null )
		{
			userChara = m_actionParam.m_userChara;
		}

		PlayVoiceCore( voiceId , userChara , m_actionParam.m_linkMemberCharaList );
	}

	//--------------------------------------------------------------------------------

	// ボイス停止（コールバック登録場所用）
	public void StopVoiceCallbackFromMotion( AnimationController fromAnimCtrl , string voiceId )
	{
		StopVoiceCore( voiceId );
	}

	//--------------------------------------------------------------------------------

	// ボイス再生
	public void PlayVoiceCore( string voiceId , BattleCharacter userChara , List<BattleCharacter> linkMemberCharaList )
	{
		// 再生させない場合
		if( voiceId.IsNullOrEmpty() || userChara == null )
		{
			// A null user or empty id plays nothing.
			return;
		}

		// スキップ中の場合はボイスを再生しない
		if( SingletonMonoBehaviour<BattleManager>.instance.isBattleEffectSkip )
		{
			return;
		}

		// Skip mode silences voices, but StopVoiceCore still works.
		SingletonMonoBehaviour<BattleManager>.instance.PlaySkillVoice( userChara.charaStatus.characterId , voiceId , linkMemberCharaList );
	}

	//--------------------------------------------------------------------------------

	// ボイス停止
	public void StopVoiceCore( string voiceId )
	{
		// 再生させない場合
		if( voiceId.IsNullOrEmpty() )
		{
			return;
		}

		SingletonMonoBehaviour<BattleManager>.instance.StopSkillVoice( voiceId );
	}

	//--------------------------------------------------------------------------------
	// コリジョン

	// コリジョンの生成
	public void CreateCollisionFromNo( int collisionNo )
	{
		// 強制的に１回だけ発動するお仕様は設定しない
		CreateCollisionFromNo( collisionNo, false );
	}

	/// <summary>
	/// An empty or unresolvable number creates nothing and reports nothing.
	/// </summary>
	public void CreateCollisionFromNo( int collisionNo , bool isForceOneCollisionCreate )
	{
		// コリジョンNoからIDを取得
		string collisionId = GetCollisionIdFromCollisionNo( collisionNo );
		// Numbers out of range in every list resolve to null and are ignored.
		if( collisionId.IsNullOrEmpty() )
		{
			return;
		}

		CreateCollisionCore( collisionId , isForceOneCollisionCreate );
	}

	//--------------------------------------------------------------------------------

	// コリジョンの生成（コア部分）
	private void CreateCollisionCore( string collisionId , bool isForceOneCollisionCreate )
	{
		// ターゲットの数だけコリジョンを生成（ロールアウトのように味方を攻撃しない場合は味方に当たり判定を作らない）
		for( int i = 0 ; i < m_actionParam.m_targetCharaList.Count ; i++ )
		{
			// 対象が敵の場合には味方には当たらないようにする
			BattleCharacter target = m_actionParam.m_targetCharaList[ i ];
			// The side filter applies only with 2 or more targets. A Rival collision skips the
			// user's allies, a Party collision skips rivals, and a Self collision skips everyone
			// but the user. A single target always gets a collision.
			if( m_actionParam.m_targetCharaList.Count >= 2 && ( ( BattleCommon.IsCollisionHitTarget( collisionId , ExcelDefine.BattleCollisionHitTarget.Rival ) && target.IsParty( m_actionParam.m_userChara )) || (BattleCommon.IsCollisionHitTarget( collisionId , ExcelDefine.BattleCollisionHitTarget.Party ) && target.IsRival( m_actionParam.m_userChara ) ) || ( BattleCommon.IsCollisionHitTarget( collisionId , ExcelDefine.BattleCollisionHitTarget.Self ) && target != m_actionParam.m_userChara ) ) )
			{
				continue;
			}

			// One controller per remaining target, parented to this object, so destroying this
			// GameObject also destroys collisions still alive under it.
			BattleCollisionController.Create( transform , this , m_actionParam.m_userChara , target , m_actionParam.m_targetCharaList , target.transformTarget , collisionId , m_actionParam.m_isReverseTarget , m_actionParam.m_powBonusRate , m_actionParam.m_setsunaData , m_actionParam.m_overrideCollisionDamageValue );

			// 強制的に１回だけ発動するお仕様
			if( isForceOneCollisionCreate )
			{
				// With the force-one flag, only the first target that passed the filter gets a
				// collision.
				break;
			}
		}
	}

	//--------------------------------------------------------------------------------

	// コリジョンIDからコリジョンナンバーを取得
	private int GetCollisionNoFromCollisionId( string collisionId )
	{
		// Searches only the skill's own list, so override and Setsuna collision ids give -1 and
		// match only collision events with parameter -1.
		if( m_actionParam.m_skillData.m_collisionId.IsNullOrEmpty() )
		{
			return -1;
		}

		for( int i = 0 ; i < m_actionParam.m_skillData.m_collisionId.Length ; i++ )
		{
			if( m_actionParam.m_skillData.m_collisionId[ i ] == collisionId )
			{
				// Slots are 1-based: index 0 is collision number 1.
				return ( i + 1 );
			}
		}

		return -1;
	}

	//--------------------------------------------------------------------------------

	// コリジョンナンバーからコリジョンIDを取得
	private string GetCollisionIdFromCollisionNo( int collisionNo )
	{
		string collisionId = null;

		// セツナによって実行コリジョンが変化する（コリジョンナンバーのみで指定を行っていた仕様から、指定のコリジョンと元々のコリジョンで分かれるように）
		// セツナ通常＜コリジョン上書き通常＜セツナコリジョンの優先順位の切り替えとしている

		int index = collisionNo - 1;
		// A non-empty override slot wins. Otherwise a Setsuna action with a Setsuna list uses that
		// list, even if the slot is empty, and the skill's list is used only outside those cases.
		// Number 0 or below gives index -1 and returns null.
		if( !m_actionParam.m_overrideCollisionId.IsNullOrEmpty() && index >= 0 && index < m_actionParam.m_overrideCollisionId.Length && !m_actionParam.m_overrideCollisionId[ index ].IsNullOrEmpty() )
		{
			// コリジョンが上書きされている場合は「スーパー昇華・カウンターセツナ」でも上書き
			collisionId = m_actionParam.m_overrideCollisionId[ index ];
		}
		else if( m_actionParam.isSetsuna && !m_actionParam.m_setsunaCollisionId.IsNullOrEmpty() )
		{
			// セツナアクションの場合はセツナコリジョンを使用
			if( index >= 0 && index < m_actionParam.m_setsunaCollisionId.Length )
			{
				collisionId = m_actionParam.m_setsunaCollisionId[ index ];
			}
		}
		else if( index >= 0 && index < m_actionParam.m_skillData.m_collisionId.Length )
		{
			// 通常
			collisionId = m_actionParam.m_skillData.m_collisionId[ index ];
		}

		return collisionId;
	}
}
}
