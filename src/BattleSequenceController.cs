/*
 * Runs one battle action's scripted sequence as a throwaway component that destroys itself when
 * done. Create builds a GameObject with this controller and a CharacterMotionController wired back
 * to it. StartBattleSequence loads the sequence data and starts the main coroutine: Setsuna input,
 * the SequenceStart events, optional replays per link member, the Setsuna follow-ups, then
 * Uninitialize. Events are matched by trigger and run as parallel coroutines that step through
 * their command lists, and outside collision callbacks fire the matching collision events. A phase
 * ends when the lists and counters of playing events, collisions, motions, effects and the Setsuna
 * phase flags have all drained, or after 15 unpaused seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Garveto
{
// バトルシーケンス制御
public partial class BattleSequenceController : BaseMonoBehaviour
{
	//--------------------------------------------------------------------------------
	// 定数
	//--------------------------------------------------------------------------------

	// 強制的にシーケンスを終了するまでにかかる秒数
	const float SEQUENCE_FORCE_KILL_TIME = 15.0f;

	//--------------------------------------------------------------------------------
	// パラメータ
	//--------------------------------------------------------------------------------

	// 各コントローラー
	private BattleActionController m_battleActionCtrl;
	/// <summary>
	/// Added to this same GameObject in Initialize and destroyed in Destroy, so its lifetime
	/// matches the controller's.
	/// </summary>
	private CharacterMotionController m_charaMotionCtrl;

	// シーケンス再生時のパラメータ
	private BattleActionParameter m_actionParam;

	// シーケンスデータ
	private BattleSequenceParameter m_battleSeqData;

	// 再生中のシーケンスイベント
	private List<BattleSequenceEventParameter> m_playingBattleSeqEventDataList = new List<BattleSequenceEventParameter>(16);

	// 再生中のコリジョンの数
	private int m_playingCollisionCount;

	// 再生中のモーションの数
	private int m_playingMotionCount;

	// 再生中のエフェクトの数
	private int m_playingEffectCount;

	// 直前の移動で移動しなかったかどうか
	private bool m_isNotMove;

	// 発動したセツナが高速で処理する為のフラグ
	private bool m_startedSetsunaInput;
	/// <summary>
	/// True while the Setsuna input UI is open; OnSetsunaInputSuccess or OnSetsunaInputFailed
	/// clears it, and SetsunaInputStartCoroutine waits on it.
	/// </summary>
	private bool m_waitingSetsunaResult;
	/// <summary>
	/// Played/finished pairs for the fast and late Setsuna phases. PlaySequenceStartCoroutine
	/// treats a phase as pending when it is played but not finished, so each played flag must be
	/// set before its coroutine can set the finished flag.
	/// </summary>
	private bool m_playedSetsunaSequenceFast;
	/// <summary>
	/// Set by PlaySetsunaSequenceCoroutine(true) on every exit path, including its early return.
	/// </summary>
	private bool m_finishedSetsunaSequenceFast;
	/// <summary>
	/// Set just before the late phase is awaited directly in StartBattleSequenceCoroutine.
	/// </summary>
	private bool m_playedSetsunaSequenceLate;
	/// <summary>
	/// Set by PlaySetsunaSequenceCoroutine(false) on every exit path.
	/// </summary>
	private bool m_finishedSetsunaSequenceLate;

	// オーバーライド指定されたユーザーキャラ
	private BattleCharacter m_overrideUserChara;

	// リンクメンバー制御タイプ
	private ExcelDefine.BattleSequenceLinkMemberControl m_linkMemberControlType;

	// リンクメンバー制御時のシーケンス番号
	private int m_linkMemberOrderIndex;

	// このシーケンスで対象となる選択対象（指定されない時はスキルデータから算出）
	public ExcelDefine.SkillSelectTarget selectTarget { get; private set; }

	//--------------------------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------------------------

	// 再生中かどうか
	public bool playing { get; private set; }

	// スキルID
	public string skillId { get { return m_actionParam == null ? null : m_actionParam.m_skillId; } }

	// 自動行動かどうか
	public bool isAutoAction { get { return m_actionParam != null && m_actionParam.isAutoAction; } }

	// セツナアクションかどうか
	public bool isSetsunaAction { get { return m_actionParam != null && m_actionParam.isSetsuna; } }

	// カウンターセツナID（カウンターセツナは更にカウンターセツナを発動しない為。セツナ最大３つルールで実質１つだけの発動としている）
	public string counterSetsunaId { get { return m_actionParam == null ? null : m_actionParam.m_counterSetsunaId; } }

	// スーパー昇華かどうか
	public bool isSublimationAction { get { return m_actionParam != null && m_actionParam.m_isSublimation; } }

	// カウンターもしくは昇華スキルかどうか
	public bool isCounterSetsunaOrSublimation { get { return m_actionParam != null && m_actionParam.m_isCounterSetsunaOrSublimation; } }

	// 昇華発動時の追加パワー上昇率
	public float sublimationPowerManageRate { get { return m_actionParam == null ? 0.0f : m_actionParam.m_sublimationPowerManageRate; } }

	// 昇華によるダメージ表示の表示倍率
	public int sublimationDamageCollisionCount { get { return m_actionParam == null ? 0 : m_actionParam.m_sublimationDamageCollisionCount; } }

	// 選択タイプ
	public ExcelDefine.EatType eatType { get { return m_actionParam == null ? ExcelDefine.EatType.None : m_actionParam.m_eatType; } }

	// セツナの発動状態に影響を受けるアクションかどうか
	private bool isAvailableSetsunaSystemAction
	{
		// Returns false when there is no action parameter, or when the action is a Setsuna, chase
		// attack, counter skill, buff-created collision or preemptive attack. Every Setsuna step
		// in this class checks this first, so such actions skip input, Setsuna phases, counters,
		// support and chase checks.
		get
		{
			// セツナ使用、追撃、パッシブによるアクションは影響を受けない
			if ( m_actionParam == null || m_actionParam.isSetsuna || m_actionParam.isChaseAttack || m_actionParam.isCounterSkill || m_actionParam.isBuffCreateCollision || m_actionParam.isPreemptAttack )
			{
				// Also covers the null case, so the Setsuna helpers can read m_actionParam members
				// after this check without a null test.
				return false;
			}

			return true;
		}
	}

	//--------------------------------------------------------------------------------
	// 生成
	//--------------------------------------------------------------------------------

	// 生成
	public static BattleSequenceController Create( Transform parent , BattleActionController battleActionCtrl )
	{
		// The object is named after the type. The component is added before parenting, and
		// Initialize must run before StartBattleSequence because it sets the action controller and
		// the motion callbacks.
		BattleSequenceController ctrl = new GameObject( typeof( BattleSequenceController ).Name ).AddComponent<BattleSequenceController>();
		// Passing false keeps the new object's local transform values under the parent.
		ctrl.transform.SetParent( parent , false );
		ctrl.Initialize( battleActionCtrl );
		return ctrl;
	}

	// 破棄
	private void Destroy()
	{
		// Removes the motion component, this component, then the GameObject. After this, Unity's
		// overloaded null comparison makes references to this controller test as null, which is
		// how parent Setsuna coroutines detect that a child sequence has finished.
		Object.Destroy( m_charaMotionCtrl );
		Object.Destroy( this );
		Object.Destroy( gameObject );
	}

	//--------------------------------------------------------------------------------
	// 初期化
	//--------------------------------------------------------------------------------

	// 初期化
	private void Initialize( BattleActionController battleActionCtrl )
	{
		m_battleActionCtrl = battleActionCtrl;

		if( m_charaMotionCtrl == null )
		{
			// Only added once; a controller reused without Destroy keeps its existing motion
			// component.
			m_charaMotionCtrl = gameObject.AddComponent<CharacterMotionController>();
		}
		// Animation events in played motions come back through these delegates. They can play or
		// stop effects, SE and voices, and create collisions by 1-based number, all resolved
		// against the current m_actionParam.
		m_charaMotionCtrl.Initialize( PlayEffectCallbackFromMotion , StopEffectCallbackFromMotion , PlaySeCore , StopSeCore , PlayVoiceCallbackFromMotion , StopVoiceCallbackFromMotion , CreateCollisionFromNo );
	}

	// 終了
	private void Uninitialize()
	{
		// Stops any event, command or Setsuna coroutine still running, for example ones left
		// behind when the 15-second timeout broke the wait loop.
		StopAllCoroutines();

		// Tears down the motion controller's state before the component itself is destroyed below.
		m_charaMotionCtrl.Uninitialize();

		m_battleSeqData = null;

		m_playingBattleSeqEventDataList.Clear();

		m_overrideUserChara = null;

		m_linkMemberControlType = ExcelDefine.BattleSequenceLinkMemberControl.None;
		m_linkMemberOrderIndex = 0;

		m_battleActionCtrl = null;

		// Only a non-Setsuna action pays the Setsuna SP cost and clears the shared available list.
		// A nested Setsuna sequence finishing inside a parent therefore leaves the parent's list
		// intact. When StartBattleSequence fails before m_actionParam is set, this block is
		// skipped too.
		if( m_actionParam != null && !m_actionParam.isSetsuna )
		{
			// 発動判定を行ったのは通常の行動判定のみから
			// セツナの発動はセツナ発動中の為、コストを支払わない
			SingletonMonoBehaviour<BattleManager>.instance.PaySetsunaCostSp( m_actionParam.m_userChara.isEnemy );

			// バトルパラメータを強制クリアしている為、セツナ発動とか行わない
			SingletonMonoBehaviour<BattleManager>.instance.ClearAvailableSetsunaList();
		}

		m_actionParam = null;

		// Must be last; after it the component and its GameObject are gone and no member of this
		// instance should be touched.
		Destroy();
	}

	//--------------------------------------------------------------------------------
	// 更新
	//--------------------------------------------------------------------------------

	// バトルシーケンスの開始
	public void StartBattleSequence( BattleActionParameter actionParam , ExcelDefine.SkillSelectTarget overrideSelectTarget = ExcelDefine.SkillSelectTarget.None )
	{
		// すでに再生中の場合
		if( playing )
		{
			// A second start while playing is ignored; the new parameters are not stored.
			return;
		}

		// シーケンスデータを取得
		m_battleSeqData = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleSequenceData( actionParam.m_sequenceId );
		// With no sequence data the controller destroys itself at once. Because m_actionParam is
		// still null, no Setsuna cost is paid and playing stays false.
		if( m_battleSeqData == null )
		{
			Uninitialize();
			return;
		}

		// シーケンス再生時のパラメータを保存
		m_actionParam = actionParam;

		// シーケンスの対象
		selectTarget = overrideSelectTarget == ExcelDefine.SkillSelectTarget.None ? (ExcelDefine.SkillSelectTarget) SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData( m_actionParam.m_skillId ).m_selectTarget : overrideSelectTarget;

		// 再生中にする
		playing = true;

		// playing is set true before the coroutine starts, so a re-entrant StartBattleSequence
		// call during the first frame is rejected.
		StartCoroutine( StartBattleSequenceCoroutine() );
	}

	//--------------------------------------------------------------------------------
	// シーケンス開始時

	// バトルシーケンスの開始

	IEnumerator StartBattleSequenceCoroutine()
	{
		// カウンターセツナの発動チェック（開始時）
		CheckCounterSetsunaAtSkillStart();

		// プレイヤーの昇華セツナ発動可能リストを生成
		SetAvailableSublimationSetsunaListPlayerTurn();

		// プレイヤーのセツナ入力
		yield return SetsunaInputStartCoroutine();

		// Only eligible actions with skill data reach this check. For others, the fast phase
		// starts only on the first collision hit-all or miss callback.
		if( isAvailableSetsunaSystemAction && m_actionParam.m_skillData != null )
		{
			// When the skill's collision list is null, empty, or holds only empty strings, no hit
			// or miss callback can start the fast phase, so it is started here. It is marked as
			// played first so OnCollisionHitAll and OnCollisionHitMiss will not start it a second
			// time.
			if( m_actionParam.m_skillData.m_collisionId.IsNullOrEmpty() || System.Array.FindIndex( m_actionParam.m_skillData.m_collisionId , x => !x.IsNullOrEmpty() ) < 0 )
			{
				// コリジョンを何も持っていない場合は高速実行を行わない
				m_playedSetsunaSequenceFast = true;
				// Runs detached; the wait loop in PlaySequenceStartCoroutine holds until its
				// finished flag is set.
				StartCoroutine( PlaySetsunaSequenceCoroutine( true ) );
			}
		}

		// プレイ演出開始
		yield return PlaySequenceStartCoroutine();

		// リンクメンバー順で実行指定されていた場合
		while( m_linkMemberControlType == ExcelDefine.BattleSequenceLinkMemberControl.Order )
		{
			// The first pass ran with index 0, the user character. Each increment replays
			// SequenceStart for link member index-1; with 2 members it replays for index 1 and 2,
			// and index 3 exceeds the count and stops.
			m_linkMemberOrderIndex++;

			// Uses the link member list without a null check, so Order mode requires that list to
			// exist.
			if( m_linkMemberOrderIndex > m_actionParam.m_linkMemberCharaList.Count )
			{
				// An Order loop never resets m_linkMemberControlType. It ends only through this
				// break, and SetLinkMemberControl is ignored from index 1 on.
				break;
			}

			// メンバーにあわせて追加再生
			yield return PlaySequenceStartCoroutine();
		}

		// カウンターセツナの発動チェック（演出用）
		CheckCounterSetsunaAvailableEffect();

		// Marked before the call so the flag pair is consistent. This phase is awaited directly
		// rather than run detached.
		m_playedSetsunaSequenceLate = true;
		yield return PlaySetsunaSequenceCoroutine( false );

		// Runs after the late phase, then counter damage, support bonuses, chase checks and the
		// item check. Each step reads BattleManager's shared available Setsuna list in the state
		// left by the previous one.
		yield return PlaySetsunaReplaySkillCoroutine();

		// Counter damage applies here, after the main sequence and all Setsuna sequences, so it
		// uses the turn's accumulated player HP damage totals.
		CheckCounterSetsunaDamage();

		// セツナサポートが発動したかチェック
		CheckSetsunaSupport();

		// 追撃チェック
		CheckChaseAttack();

		// アイテム消費無効化チェック
		if( BattleCommon.GetItemNotConsumeEnable( SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList ) )
		{
			// Tells the action controller not to consume the item when any available Setsuna
			// grants that effect.
			m_battleActionCtrl.SetIgnoreItemConsume();
		}

		// 再生終了
		playing = false;

		// playing is cleared first. Uninitialize then pays costs, clears state and destroys this
		// object, ending this coroutine as well.
		Uninitialize();

		yield break;
	}

	//--------------------------------------------------------------------------------
	// シーケンス開始時

	// プレイ演出開始
	IEnumerator PlaySequenceStartCoroutine()
	{
		// イベント再生
		PlaySequenceEvent( ExcelDefine.BattleSequenceEvent.SequenceStart );

		// Only time that passes while nothing is paused is added, using GameManager's deltaTime.
		// The loop gives up once 15 such seconds accumulate, even if events or collisions are
		// still running.
		float forceKillTimeCount = 0.0f;

		// 待つ
		while
		(
			!m_playingBattleSeqEventDataList.IsNullOrEmpty() ||
			m_playingCollisionCount > 0 ||
			m_playingMotionCount > 0 ||
			m_playingEffectCount > 0 ||
			SingletonMonoBehaviour<BattleManager>.instance.isMemberChanging ||
			( m_playedSetsunaSequenceFast && !m_finishedSetsunaSequenceFast ) ||
			( m_playedSetsunaSequenceLate && !m_finishedSetsunaSequenceLate )
		)
		{
			// Yields before the first check, so events, collisions and motions started this frame
			// get at least one frame to register in the counters.
			yield return null;

			// ポーズの考慮
			if( !SingletonMonoBehaviour<PauseManager>.instance.isAnyPause )
			{
				forceKillTimeCount += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
			}

			// 強制的に終了させる
			if( forceKillTimeCount >= SEQUENCE_FORCE_KILL_TIME )
			{
				// Leaving early does not stop running events. They continue until Uninitialize
				// calls StopAllCoroutines.
				break;
			}
		}

		yield break;
	}

	// シーケンスイベント再生
	private void PlaySequenceEvent( ExcelDefine.BattleSequenceEvent playEvent , int eventParam = -1 )
	{
		// Guards calls from collision callbacks that may arrive after Uninitialize has nulled the
		// sequence data.
		if( m_battleSeqData == null )
		{
			return;
		}

		// Every entry whose event matches is started, so several entries with the same trigger run
		// in parallel.
		for( int i = 0 ; i < m_battleSeqData.m_eventList.Count ; i++ )
		{
			BattleSequenceEventParameter eventData = m_battleSeqData.m_eventList[i];

			// 同じイベントか
			if( eventData.m_event == playEvent )
			{
				// コリジョンの場合、同じパラメータかどうか
				switch( playEvent )
				{
				case ExcelDefine.BattleSequenceEvent.CollisionStart:
				case ExcelDefine.BattleSequenceEvent.CollisionEnd:
				case ExcelDefine.BattleSequenceEvent.CollisionHitAll:
				case ExcelDefine.BattleSequenceEvent.CollisionHitParty:
				case ExcelDefine.BattleSequenceEvent.CollisionHitRival:
				case ExcelDefine.BattleSequenceEvent.CollisionHitTarget:
				case ExcelDefine.BattleSequenceEvent.CollisionHitTargetFirst:
				case ExcelDefine.BattleSequenceEvent.CollisionHitMiss:
					// Collision events also need the 1-based collision number to match the entry's
					// parameter. An id that GetCollisionNoFromCollisionId cannot find arrives as
					// -1 and matches only entries with parameter -1. Other event kinds ignore
					// eventParam.
					if( eventData.m_eventParam != eventParam )
					{
						continue;
					}
					break;
				}

				// 再生
				m_playingBattleSeqEventDataList.Add( eventData );
				StartCoroutine( PlaySequenceEventCoroutine( eventData ) );
			}
		}
	}

	// シーケンスイベント再生
	IEnumerator PlaySequenceEventCoroutine( BattleSequenceEventParameter eventData )
	{
		// コマンドリストを回す
		for( int i = 0 ; i < eventData.m_commandList.Count ; i++ )
		{
			// Each command runs after any pause ends; the WaitWhile below blocks on PauseManager.
			BattleSequenceCommandParameter commandData = eventData.m_commandList[ i ];

			// ポーズ中
			yield return new WaitWhile( () => SingletonMonoBehaviour<PauseManager>.instance.isAnyPause );

			// Commands that return a coroutine are awaited in order. The rest take effect at once,
			// and unknown command values do nothing.
			switch( commandData.m_command )
			{
			case ExcelDefine.BattleSequenceCommand.CharaMove:				yield return CharaMoveCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.CharaSpin:				yield return CharaSpinCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.CharaMotionPlay:			yield return CharaMotionPlayCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.IdleMotionPlay:			yield return IdleMotionPlayCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.IdleMotionOverride:		IdleMotionOverride( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.IdleMotionOverrideClear:	IdleMotionOverrideClear(); break;
			case ExcelDefine.BattleSequenceCommand.WaitTime:				yield return WaitTimeCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.WaitAction:				yield return WaitActionCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.CreateCollision:			yield return CreateCollisionCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.EffectPlay:				yield return EffectPlayCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.EffectStop:				EffectStop( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.CameraShake:				yield return CameraShakeCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.ColorFilter:				yield return ColorFilterCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.ClearColorFilter:		yield return ClearColorFilterCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.ChangeTimeScale:			yield return ChangeTimeScaleCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.ChangeControlChara:		ChangeControlChara( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.SetLinkMemberControl:	SetLinkMemberControl( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.EscapeEnemy:				EscapeEnemy(); break;
			case ExcelDefine.BattleSequenceCommand.EscapePlayer:			EscapePlayer(); break;
			case ExcelDefine.BattleSequenceCommand.SummonEnemy:				yield return SummonEnemyCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.CostumeEnemy:			yield return CostumeEnemyCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.CostumeEnemyClear:		yield return CostumeEnemyClearCoroutine( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.CharaHide:				CharaHide(); break;
			case ExcelDefine.BattleSequenceCommand.CharaShow:				CharaShow(); break;
			case ExcelDefine.BattleSequenceCommand.ReserveChainSkill:		ReserveChainSkill( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.TimeRewind:				TimeRewind(); break;
			case ExcelDefine.BattleSequenceCommand.SePlay:					SePlay( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.SeStop:					SeStop( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.VoicePlay:				VoicePlay( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.VoiceStop:				VoiceStop( commandData.m_param ); break;
			case ExcelDefine.BattleSequenceCommand.FunnelHide:				FunnelHide(); break;
			}

			// Yields one frame after every command, including instant ones, so an event of 5
			// commands takes at least 5 frames.
			yield return null;
		}

		// List.Remove drops one matching copy, which balances the Add in PlaySequenceEvent for
		// this run.
		m_playingBattleSeqEventDataList.Remove( eventData );

		yield break;
	}

	//--------------------------------------------------------------------------------
	// コリジョン関連

	// コリジョンが開始された時か
	public void OnCollisionStart( string collisionId )
	{
		// The counter rises before the start events fire. OnCollisionEnd lowers it only after the
		// end events have been queued, so the wait loop cannot finish between a collision ending
		// and its end events being listed.
		m_playingCollisionCount++;

		// イベント再生
		PlaySequenceEvent( ExcelDefine.BattleSequenceEvent.CollisionStart , GetCollisionNoFromCollisionId( collisionId ) );
	}

	// コリジョンが終了された時
	public void OnCollisionEnd( string collisionId )
	{
		// イベント再生
		PlaySequenceEvent( ExcelDefine.BattleSequenceEvent.CollisionEnd , GetCollisionNoFromCollisionId( collisionId ) );

		// Must pair with one OnCollisionStart per collision, or the wait loop holds until the
		// timeout.
		m_playingCollisionCount--;
	}

	// コリジョンヒット時
	public void OnCollisionHitAll( string collisionId )
	{
		// The first hit-all or miss callback on this controller starts the fast Setsuna phase
		// once; later hits only fire their sequence events.
		if( !m_playedSetsunaSequenceFast )
		{
			m_playedSetsunaSequenceFast = true;
			StartCoroutine( PlaySetsunaSequenceCoroutine( true ) );
		}

		// イベント再生
		PlaySequenceEvent( ExcelDefine.BattleSequenceEvent.CollisionHitAll , GetCollisionNoFromCollisionId( collisionId ) );
	}

	// コリジョンヒット時
	public void OnCollisionHitParty( string collisionId )
	{
		// イベント再生
		PlaySequenceEvent( ExcelDefine.BattleSequenceEvent.CollisionHitParty , GetCollisionNoFromCollisionId( collisionId ) );
	}

	// コリジョンヒット時
	public void OnCollisionHitRival( string collisionId )
	{
		// イベント再生
		PlaySequenceEvent( ExcelDefine.BattleSequenceEvent.CollisionHitRival , GetCollisionNoFromCollisionId( collisionId ) );
	}

	// コリジョンヒット時
	public void OnCollisionHitTarget( string collisionId )
	{
		// イベント再生
		PlaySequenceEvent( ExcelDefine.BattleSequenceEvent.CollisionHitTarget , GetCollisionNoFromCollisionId( collisionId ) );
	}

	// コリジョンヒット時
	public void OnCollisionHitTargetFirst( string collisionId )
	{
		// イベント再生
		PlaySequenceEvent( ExcelDefine.BattleSequenceEvent.CollisionHitTargetFirst , GetCollisionNoFromCollisionId( collisionId ) );
	}

	// コリジョンミスト時
	public void OnCollisionHitMiss( string collisionId )
	{
		// A miss also starts the fast phase, so Setsuna sequences that play on hit still run when
		// the attack misses.
		if( !m_playedSetsunaSequenceFast )
		{
			m_playedSetsunaSequenceFast = true;
			StartCoroutine( PlaySetsunaSequenceCoroutine( true ) );
		}

		// イベント再生
		PlaySequenceEvent( ExcelDefine.BattleSequenceEvent.CollisionHitMiss , GetCollisionNoFromCollisionId( collisionId ) );
	}
}
}
