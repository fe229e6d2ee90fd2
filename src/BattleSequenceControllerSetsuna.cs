/*
 * Handles Setsuna around a sequence: the player input window, the fast and late phases that start
 * Setsuna sequences as child controllers, the replay skill, support bonuses, enemy-turn counter
 * triggers, their display and damage, and chase attack checks. The shared state is
 * BattleManager.availableSetsunaList, filled by BattleManager's Set calls and read or pruned here.
 * Each child is a new BattleSequenceController under the same parent with a cloned action
 * parameter. Its parent waits until Unity's null comparison shows the child destroyed, which
 * happens in the child's Uninitialize.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
// バトルシーケンス制御
public partial class BattleSequenceController : BaseMonoBehaviour
{
	//--------------------------------------------------------------------------------

	// プレイヤーの昇華セツナ発動可能リストを生成
	private void SetAvailableSublimationSetsunaListPlayerTurn()
	{
		// Only eligible actions by player characters build the sublimation list.
		if( !isAvailableSetsunaSystemAction || !m_actionParam.m_userChara.isPlayer )
		{
			return;
		}

		// プレイヤーの昇華セツナ発動可能リストを生成
		SingletonMonoBehaviour<BattleManager>.instance.SetAvailableSublimationSetsunaListPlayerTurn();
	}

	//--------------------------------------------------------------------------------

	// プレイヤーのセツナ入力
	private IEnumerator SetsunaInputStartCoroutine()
	{
		// 入力可能なアクションでない場合は実行しない
		if( !isAvailableSetsunaSystemAction || !m_actionParam.m_userChara.isPlayer || m_startedSetsunaInput )
		{
			// Runs at most once per controller, and only for eligible player actions.
			yield break;
		}

		m_startedSetsunaInput = true;

		// プレイヤーのセツナ発動可能リストを生成
		SingletonMonoBehaviour<BattleManager>.instance.SetAvailableSetsunaListPlayerTurn();

		// 発動可能セツナがないか、昇華のみの場合は実行しない
		if( SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.IsNullOrEmpty() || SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.FindIndex( x => !x.isSublimation ) < 0 )
		{
			// With nothing available, or only sublimation entries, no input is asked for and the
			// sequence continues.
			yield break;
		}

		// セツナ入力開始
		m_waitingSetsunaResult = true;
		// The UI calls one of the two handlers below, and both clear m_waitingSetsunaResult.
		SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.StartSetsunaInput( m_actionParam.m_userChara , OnSetsunaInputSuccess , OnSetsunaInputFailed );

		// 入力操作が終わるまで待つ
		yield return new WaitWhile( () => m_waitingSetsunaResult );

		yield break;
	}

	// プレイヤーのセツナ入力成功
	private void OnSetsunaInputSuccess()
	{
		// An empty list returns before the flags and counters below are updated.
		if( SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.IsNullOrEmpty() )
		{
			return;
		}

		// テキスト表示用タイトル
		List<string> displayNameList = null;

		for( int i = 0 ; i < SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.Count ; i++ )
		{
			BattleAvailableSetsuna availableSetsuna = SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList[ i ];
			switch( (ExcelDefine.SetsunaSystem)availableSetsuna.m_mainSetsunaData.m_valueType )
			{
			// スキル再発動
			case ExcelDefine.SetsunaSystem.ReplaySkill:
				break;
			// シーケンス発動
			case ExcelDefine.SetsunaSystem.PlaySequence:
				break;
			// ATB上昇
			case ExcelDefine.SetsunaSystem.AtbpUp:
				break;
			// ターンクールダウン低下
			case ExcelDefine.SetsunaSystem.CoolTurnDown:
				break;
			// SP上昇
			case ExcelDefine.SetsunaSystem.SpUp:
				break;
			// 射程拡大
			case ExcelDefine.SetsunaSystem.RangeUp:
				break;
			// パワー貯蓄
			case ExcelDefine.SetsunaSystem.PowerManage:
				break;
			// スキルパワー増加
			case ExcelDefine.SetsunaSystem.SkillPowerUp:
				break;
			// 属性付加
			case ExcelDefine.SetsunaSystem.AddElement:
				break;
			// デバフ付加
			case ExcelDefine.SetsunaSystem.AddDebuff:
				break;
			// クリティカル発生率増加
			case ExcelDefine.SetsunaSystem.CriticalRatioUp:
				break;
			}

			// テキストは発動するセツナ表示
			if
			(
				!availableSetsuna.isSublimation && !availableSetsuna.m_mainSetsunaData.m_recordId.IsNullOrEmpty()
			)
			{
				// 翻訳
				string setsunaRecordTitle = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName( availableSetsuna.m_mainSetsunaData.m_recordId );
				// Titles come from the record ids of non-sublimation entries. Duplicates are shown
				// once, and an untranslated or empty title is not shown.
				if( !setsunaRecordTitle.IsNullOrEmpty() )
				{
					// 重複チェック
					if( displayNameList.IsNullOrEmpty() || !displayNameList.Contains( setsunaRecordTitle ) )
					{
						SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowSpecialText( setsunaRecordTitle );

						displayNameList = displayNameList.SafeAdd( setsunaRecordTitle );
					}
				}
			}
		}

		// セツナ発動エフェクト表示
		m_actionParam.m_userChara.PlayEffectData( "EFF_COM_000_00" );

		// セツナシステムを発動したことを通知
		SingletonMonoBehaviour<BattleManager>.instance.globalPoint.isTurnPlayerPlayedSetsuna = true;
		// Marks both the battle-wide and per-character turn flags that a Setsuna fired this turn.
		m_actionParam.m_userChara.battlePoint.isTurnSetsunaSystem = true;

		// セツナ発動回数を通知
		SingletonMonoBehaviour<BattleManager>.instance.globalPoint.setsunaSuccessNum++;

		// 発動回数をセーブデータに加算
		SingletonMonoBehaviour<GameManager>.instance.AddSetsunaSystemCount();

		// Clearing the flag last lets SetsunaInputStartCoroutine resume only after all bookkeeping
		// above is done.
		m_waitingSetsunaResult = false;
	}

	// プレイヤーのセツナ入力失敗
	private void OnSetsunaInputFailed()
	{
		// 昇華セツナのみを残し発動予定だったセツナリストをクリア
		SingletonMonoBehaviour<BattleManager>.instance.ClearAvailableSetsunaListIgnoreSublimation();

		// Sublimation entries stay, so sublimation sequences can still play in the later phases.
		m_waitingSetsunaResult = false;
	}

	//--------------------------------------------------------------------------------

	// 発動したセツナシーケンス再生（isFastPlay == true は早く発動（主にスキルの高速系）。isFastPlay == false は遅く発動（主にスキル以外の行動の）。）
	private IEnumerator PlaySetsunaSequenceCoroutine( bool isFastPlay )
	{
		// The phase's finished flag is set even on this early exit, since
		// PlaySequenceStartCoroutine waits on it.
		if( !isAvailableSetsunaSystemAction || SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.IsNullOrEmpty() )
		{
			if( isFastPlay )
			{
				m_finishedSetsunaSequenceFast = true;
			}
			else
			{
				m_finishedSetsunaSequenceLate = true;
			}

			yield break;
		}

		// ----------------------------------------
		// 全昇華セツナのダメージ表示の数を取得＆チェック
		int sublimationDamageCollisionCount = 0;
		// Counts entries whose PlaySequence data has at least one damage collision among params 2
		// to 6. Player-turn sublimation uses the main data and enemy-turn sublimation uses the
		// sublimation data, and each entry counts once. Three such entries with two damaging ones
		// give 2.
		for( int i = 0 ; i < SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.Count ; i++ )
		{
			BattleAvailableSetsuna availableSetsuna = SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList[ i ];
			// Entries whose user has 0 HP are skipped unless their trigger is ReceiveDeadSelf. The
			// play loop below uses the same rule.
			if( availableSetsuna.m_userChara.charaStatus.nowHitPoint <= 0 && availableSetsuna.m_mainSetsunaData.m_actionTerms != (int) ExcelDefine.SetsunaActionTerms.ReceiveDeadSelf )
			{
				continue;
			}

			MstSetsunaSystemData.Param validSetsunaData = null;
			if( availableSetsuna.isSublimationPlayerTurn && availableSetsuna.m_mainSetsunaData.m_valueType == (int)ExcelDefine.SetsunaSystem.PlaySequence )
			{
				validSetsunaData = availableSetsuna.m_mainSetsunaData;
			}
			else if( availableSetsuna.isSublimationEnemyTurn && availableSetsuna.m_sublimationSetsunaData.m_valueType == (int)ExcelDefine.SetsunaSystem.PlaySequence )
			{
				validSetsunaData = availableSetsuna.m_sublimationSetsunaData;
			}

			if( validSetsunaData != null )
			{
				for( int j = 0 ; j < 5 ; j++ )
				{
					string collisionId = validSetsunaData.m_param[ j + 2 ];

					if( !collisionId.IsNullOrEmpty() )
					{
						MstBattleCollisionData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleCollisionData( collisionId );
						if( data != null && !data.m_valueParamList.IsNullOrEmpty() )
						{
							if( data.m_valueParamList.FindIndex( BattleCommon.IsDamageTypeCollision ) >= 0 )
							{
								sublimationDamageCollisionCount++;
								break;
							}
						}
					}
				}
			}
		}

		// ----------------------------------------

		int playingNum = 0;

		for( int i = 0 ; i < SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.Count ; i++ )
		{
			BattleAvailableSetsuna availableSetsuna = SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList[ i ];
			if( availableSetsuna.m_userChara.charaStatus.nowHitPoint <= 0 && availableSetsuna.m_mainSetsunaData.m_actionTerms != (int) ExcelDefine.SetsunaActionTerms.ReceiveDeadSelf )
			{
				continue;
			}

			bool played = false;

			string counterSetsunaId = null;
			// A counter id is passed only when the acting character is an enemy, marking the child
			// as a counter.
			if( m_actionParam.m_userChara.isEnemy && availableSetsuna.m_mainSetsunaData != null )
			{
				counterSetsunaId = availableSetsuna.m_mainSetsunaData.m_id;
			}
			// Main data plays when it is a PlaySequence, this entry is not an enemy-turn
			// sublimation, and its fast/late class matches this phase.
			if( !availableSetsuna.isSublimationEnemyTurn && availableSetsuna.m_mainSetsunaData.m_valueType == (int) ExcelDefine.SetsunaSystem.PlaySequence && isFastPlay == BattleCommon.IsSetsunaCollisionFastPlay( availableSetsuna.m_mainSetsunaData ) )
			{
				playingNum++;
				StartCoroutine( PlaySetsunaSequenceCoreCoroutine( availableSetsuna.m_userChara , availableSetsuna.m_mainSetsunaData , counterSetsunaId , availableSetsuna.isSublimation , false , availableSetsuna.sublimationSetsunaApplyParamSumRate , sublimationDamageCollisionCount , () =>
				{
					playingNum--;
				} ) );

				played = true;
			}

			// Sub Setsuna data plays as a counter-or-sublimation child with rate 1.0 and no damage
			// count.
			if( availableSetsuna.isSubSetsuna && availableSetsuna.m_subSetsunaData.m_valueType == (int) ExcelDefine.SetsunaSystem.PlaySequence && isFastPlay == BattleCommon.IsSetsunaCollisionFastPlay( availableSetsuna.m_subSetsunaData ) )
			{
				playingNum++;
				StartCoroutine( PlaySetsunaSequenceCoreCoroutine( availableSetsuna.m_userChara , availableSetsuna.m_subSetsunaData , counterSetsunaId , false , true , 1.0f , 0 , () =>
				{
					playingNum--;
				} ) );
				
				played = true;
			}

			// Enemy-turn sublimation plays its sublimation data with the sublimation rate and the
			// count from above.
			if( availableSetsuna.isSublimationEnemyTurn && availableSetsuna.m_sublimationSetsunaData.m_valueType == (int) ExcelDefine.SetsunaSystem.PlaySequence && isFastPlay == BattleCommon.IsSetsunaCollisionFastPlay( availableSetsuna.m_sublimationSetsunaData ) )
			{
				playingNum++;
				StartCoroutine( PlaySetsunaSequenceCoreCoroutine( availableSetsuna.m_userChara , availableSetsuna.m_sublimationSetsunaData , counterSetsunaId , availableSetsuna.isSublimation , true , availableSetsuna.sublimationSetsunaApplyParamSumRate , sublimationDamageCollisionCount , () =>
				{
					playingNum--;
				} ) );
				
				played = true;
			}

			// 次のセツナは少しずらして発動させる
			if( played && i < SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.Count - 1 )
			{
				yield return new WaitForSecondsWithPause( 0.2f );
			}
		}

		// 待つ
		if( playingNum > 0 )
		{
			// Each child lowers playingNum when it finishes, or at once when it has no targets.
			yield return new WaitWhile( () => playingNum > 0 );
		}

		if( isFastPlay )
		{
			m_finishedSetsunaSequenceFast = true;
		}
		else
		{
			m_finishedSetsunaSequenceLate = true;
		}

		yield break;
	}

	// 発動したセツナシーケンス再生（コアの部分）
	private IEnumerator PlaySetsunaSequenceCoreCoroutine( BattleCharacter userChara , MstSetsunaSystemData.Param setsunaData , string counterSetsunaId , bool isSublimation , bool isCounterSetsunaOrSublimation , float sublimationPowRate , int sublimationDamageCollisionCount , System.Action callbackFinish )
	{
		// セツナ用実行パラメータをセットアップ
		BattleActionParameter setsunaActionParam = m_actionParam.Clone();
		// The clone keeps this action's targets and data. For an item with a skill id attached,
		// the skill id is replaced so skill lookups in the child work.
		if( setsunaActionParam.m_actionType == BattleActionType.Item && !setsunaActionParam.m_itemUseSkillId.IsNullOrEmpty() )
		{
			// アイテムスキルの場合はスキルIDを入れ替え
			setsunaActionParam.m_skillId = setsunaActionParam.m_itemUseSkillId;
		}
		setsunaActionParam.m_userChara = userChara;
		setsunaActionParam.m_setsunaData = setsunaData;

		// カウンターセツナ用なのでセツナで発動は行わない
		setsunaActionParam.m_counterSetsunaId = counterSetsunaId;

		// スーパー昇華
		setsunaActionParam.m_isSublimation = isSublimation;

		// スーパー昇華所有者ターンか
		setsunaActionParam.m_isCounterSetsunaOrSublimation = isCounterSetsunaOrSublimation;

		// スーパー昇華の適応割合を代入
		setsunaActionParam.m_sublimationPowerManageRate = sublimationPowRate;

		// スーパー昇華ダメージ数
		setsunaActionParam.m_sublimationDamageCollisionCount = sublimationDamageCollisionCount;

		// カウンター系では昇華能力を削除
		if( !setsunaActionParam.m_sublimationList.IsNullOrEmpty() )
		{
			// Sublimation abilities are removed from the clone.
			setsunaActionParam.m_sublimationList.Clear();
		}

		// ----------------------

		// シーケンスIDを設定
		bool isHealTypeCollision = false;
		// Setsuna params are positional: [0] sequence id, [1] select target, [2] to [6] five
		// collision ids that the child uses through GetCollisionIdFromCollisionNo.
		setsunaActionParam.m_sequenceId = setsunaData.m_param[ 0 ];

		// ----------------------

		// 選択タイプ
		ExcelDefine.SkillSelectTarget setsunaSelectTarget = setsunaData.m_param[ 1 ].ToEnum<ExcelDefine.SkillSelectTarget>();

		// コリジョン
		setsunaActionParam.m_setsunaCollisionId = new string[ 5 ];
		for( int i = 0 ; i < 5 ; i++ )
		{
			setsunaActionParam.m_setsunaCollisionId[ i ] = setsunaData.m_param[ i + 2 ];

			if( !setsunaActionParam.m_setsunaCollisionId[ i ].IsNullOrEmpty() )
			{
				MstBattleCollisionData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleCollisionData( setsunaActionParam.m_setsunaCollisionId[ i ] );
				if( data != null && !data.m_valueParamList.IsNullOrEmpty() )
				{
					// 回復コリジョンには昇華ボーナスを与える
					if( data.m_valueParamList.FindIndex( BattleCommon.IsHealTypeCollision ) >= 0 )
					{
						// 増加パワーを適応
						setsunaActionParam.m_powBonusRate = sublimationPowRate;

						// 回復コリジョンチェック
						isHealTypeCollision = true;
					}
				}
			}
		}

		// 設定されていない、かつ（通常ターン中、もしくは選択種類が指定の物ではなかった場合）は回復用の選択タイプにすでに自動で切り替え
		if( setsunaActionParam.m_targetCharaList.IsNullOrEmpty() || ( m_actionParam.m_userChara != setsunaActionParam.m_userChara || !BattleCommon.IsTargetSkill( m_actionParam.m_skillData , setsunaSelectTarget ) ) )
		{
			List<BattleCharacter> targetCharaList = BattleCommon.GetDefaultTargetCharaListAtNear( setsunaActionParam.m_userChara , setsunaSelectTarget );
			// Targets are picked again when the clone has none, when a different character fires
			// the Setsuna, or when the original skill does not target the Setsuna's select type.
			// The new targets are the nearest defaults for that type, and if none are found the
			// old list is kept.
			if( !targetCharaList.IsNullOrEmpty() )
			{
				if( !setsunaActionParam.m_targetCharaList.IsNullOrEmpty() )
				{
					// The clone's old list is cleared before being replaced.
					setsunaActionParam.m_targetCharaList.Clear();
				}
				setsunaActionParam.m_targetCharaList = targetCharaList;
			}
		}

		// 回復コリジョンがある場合はHPが0のキャラを除外
		if( isHealTypeCollision && !setsunaActionParam.m_targetCharaList.IsNullOrEmpty() )
		{
			setsunaActionParam.m_targetCharaList.RemoveAll( x => x.isLive && !( x.charaStatus.nowHitPoint > 0 ) );
		}

		// ----------------------

		if( !setsunaActionParam.m_targetCharaList.IsNullOrEmpty() )
		{
			// コントロール生成
			BattleSequenceController setsunaSequenceCtrl = BattleSequenceController.Create( transform.parent , m_battleActionCtrl );

			// セツナシーケンスを開始
			setsunaSequenceCtrl.StartBattleSequence( setsunaActionParam , setsunaSelectTarget );

			// 完了したフラグが立つまで再生中
			yield return new WaitWhile( () => setsunaSequenceCtrl != null );

			// コールバック
			callbackFinish.Call();
		}
		else
		{
			// 対象がいない場合はコールバックを即時返す
			callbackFinish.Call();
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// リプレイセツナの再生
	private IEnumerator PlaySetsunaReplaySkillCoroutine()
	{
		if( !isAvailableSetsunaSystemAction || SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.IsNullOrEmpty() )
		{
			yield break;
		}

		// プレイヤー側に発動時に対象となるセツナのみ再発動になる
		if( m_actionParam.m_userChara.isPlayer )
		{
			// リプレイスキルとして設定されているセツナの設定をリストから探し、発動させる
			MstSetsunaSystemData.Param setsunaData = BattleCommon.GetReplaySkillSetsunaData( SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList );
			// A replay Setsuna is found only for player actions. The child reuses this action's
			// sequence and targets with the Setsuna data set, starts with no select target
			// override so it derives one from skill data, and is awaited until it destroys itself.
			if( setsunaData != null )
			{
				// クローンを作る
				BattleActionParameter setsunaActionParam = m_actionParam.Clone();

				// スキル再発動効果のセツナのみ更に上書き
				setsunaActionParam.m_setsunaData = setsunaData;

				// 昇華能力はない
				if( !setsunaActionParam.m_sublimationList.IsNullOrEmpty() )
				{
					// As in PlaySetsunaSequenceCoreCoroutine, the replay child carries no
					// sublimation abilities.
					setsunaActionParam.m_sublimationList.Clear();
				}

				// コントロール生成
				BattleSequenceController setsunaSequenceCtrl = BattleSequenceController.Create( transform.parent , m_battleActionCtrl );

				// シーケンスを開始
				setsunaSequenceCtrl.StartBattleSequence( setsunaActionParam , ExcelDefine.SkillSelectTarget.None );

				// 完了したフラグが立つまで再生中
				yield return new WaitWhile( () => setsunaSequenceCtrl != null );
			}
		}

		yield break;
	}

	//--------------------------------------------------------------------------------

	// セツナサポートが発動したかチェック
	private void CheckSetsunaSupport()
	{
		// Support bonuses apply only after an eligible action with available Setsuna.
		if( !isAvailableSetsunaSystemAction || SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.IsNullOrEmpty() )
		{
			return;
		}

		// 対象のキャラを回す
		for( int i = 0 ; i < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count ; i++ )
		{
			BattleCharacter target = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[ i ];

			// プレイヤー側が対象
			if( !target.isPlayer )
			{
				continue;
			}

			// サポートを回す
			int addActiveTurnValue = BattleCommon.GetCommonSupportValue( SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList , target , ExcelDefine.SetsunaSystem.AtbpUp );
			// For each player character, each bonus kind is summed over the available list and
			// applied only when positive.
			if( addActiveTurnValue > 0 )
			{
				m_battleActionCtrl.AddSetsunaAtbpUp( target , addActiveTurnValue );
			}

			// サポートを回す
			int downCoolTurnValue = BattleCommon.GetCommonSupportValue( SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList , target , ExcelDefine.SetsunaSystem.CoolTurnDown );
			if( downCoolTurnValue > 0 )
			{
				m_battleActionCtrl.AddSetsunaCtDown( target , downCoolTurnValue );
			}

			// サポートを回す
			float addSpUpPow = BattleCommon.GetCommonSupportValue( SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList , target , ExcelDefine.SetsunaSystem.SpUp );
			if( addSpUpPow > 0 )
			{
				m_battleActionCtrl.AddSetsunaSpUp( target , addSpUpPow );
			}

			// サポートを回す
			int buffRemoveTurnUpValue = BattleCommon.GetCommonSupportValue( SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList , target , ExcelDefine.SetsunaSystem.BuffRemoveTurnUp );
			if( buffRemoveTurnUpValue > 0 )
			{
				m_battleActionCtrl.AddSetsunaBuffRemoveTurnUp( target , buffRemoveTurnUpValue );
			}
		}
	}

	//--------------------------------------------------------------------------------

	// カウンターセツナの発動チェック
	private void CheckCounterSetsunaAtSkillStart()
	{
		// Counter triggers are registered only when an enemy uses an eligible action.
		if( !isAvailableSetsunaSystemAction || !m_actionParam.m_userChara.isEnemy )
		{
			return;
		}

		// The party counts as targeted if any main or sub target is a player.
		bool isTargetParty = false;
		if( !m_actionParam.m_targetCharaList.IsNullOrEmpty() )
		{
			if( m_actionParam.m_targetCharaList.FindIndex( x => x.isPlayer ) >= 0 )
			{
				isTargetParty = true;
			}
		}
		if( !m_actionParam.m_targetAsSubCharaList.IsNullOrEmpty() )
		{
			if( m_actionParam.m_targetAsSubCharaList.FindIndex( x => x.isPlayer ) >= 0 )
			{
				isTargetParty = true;
			}
		}

		// ----------------------------------------
		// ダメージ

		if( BattleCommon.IsDamageSkill( m_actionParam.m_skillData ) )
		{
			// Damage triggers stack. A physical damage skill on the party registers ReceiveDamage
			// and ReceivePhysicalDamage, and special, fixed or ratio damage also registers
			// ReceiveOtherDamage.
			if( isTargetParty )
			{
				// ダメージを受けた
				SingletonMonoBehaviour<BattleManager>.instance.SetAvailableSetsunaListEnemyTurn( ExcelDefine.SetsunaActionTerms.ReceiveDamage );

				// 物理ダメージを受けた
				if( BattleCommon.IsPhysicalDamageSkill( m_actionParam.m_skillData ) )
				{
					SingletonMonoBehaviour<BattleManager>.instance.SetAvailableSetsunaListEnemyTurn( ExcelDefine.SetsunaActionTerms.ReceivePhysicalDamage );
				}

				// 魔法ダメージを受けた
				if( BattleCommon.IsMagicalDamageSkill( m_actionParam.m_skillData ) )
				{
					SingletonMonoBehaviour<BattleManager>.instance.SetAvailableSetsunaListEnemyTurn( ExcelDefine.SetsunaActionTerms.ReceiveMagicalDamage );
				}

				// 特殊以外のダメージを受けた
				if( BattleCommon.IsSpecialDamageSkill( m_actionParam.m_skillData ) || BattleCommon.IsFixDamageSkill( m_actionParam.m_skillData ) || BattleCommon.IsRatioDamageSkill( m_actionParam.m_skillData ) )
				{
					SingletonMonoBehaviour<BattleManager>.instance.SetAvailableSetsunaListEnemyTurn( ExcelDefine.SetsunaActionTerms.ReceiveOtherDamage );
				}
			}
		}

		// ----------------------------------------
		// デバフ

		// デバフを使用した
		if( BattleCommon.IsAddDebuffSkill( m_actionParam.m_skillData ) )
		{
			if( isTargetParty )
			{
				SingletonMonoBehaviour<BattleManager>.instance.SetAvailableSetsunaListEnemyTurn( ExcelDefine.SetsunaActionTerms.ReceiveDebuff );
			}
		}

		// ----------------------------------------

		// 敵がヒールを使用した
		if( BattleCommon.IsHealSkill( m_actionParam.m_skillData ) )
		{
			// Heal and buff triggers register whoever is targeted.
			SingletonMonoBehaviour<BattleManager>.instance.SetAvailableSetsunaListEnemyTurn( ExcelDefine.SetsunaActionTerms.EnemyHeal );
		}

		// 敵がサポートを使用した
		if( BattleCommon.IsAddBuffSkill( m_actionParam.m_skillData ) )
		{
			SingletonMonoBehaviour<BattleManager>.instance.SetAvailableSetsunaListEnemyTurn( ExcelDefine.SetsunaActionTerms.EnemySupport );
		}
	}

	//--------------------------------------------------------------------------------

	//カウンターセツナの発動チェック(演出用）
	private void CheckCounterSetsunaAvailableEffect()
	{
		// Runs only for eligible enemy actions with something available. It prunes the shared list
		// in place before the damage and sequence phases read it.
		if( !isAvailableSetsunaSystemAction || SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.IsNullOrEmpty() || !m_actionParam.m_userChara.isEnemy )
		{
			return;
		}

		List<BattleCharacter> charaList = null;
		List<string> displayNameList = null;
		List<BattleAvailableSetsuna> availableSetsunaList = SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList;
		// Walks backwards so RemoveAt does not shift entries not yet visited.
		for( int i = availableSetsunaList.Count - 1 ; i >= 0 ; i-- )
		{
			BattleAvailableSetsuna availableSetsuna = availableSetsunaList[ i ];
			// Sublimation entries are neither pruned nor announced here.
			if( availableSetsuna.isSublimation )
			{
				continue;
			}

			// Entries whose user has 0 HP are dropped, except ReceiveDeadSelf and EnemyHeal
			// triggers.
			if( availableSetsuna.m_mainSetsunaData.m_actionTerms != (int) ExcelDefine.SetsunaActionTerms.ReceiveDeadSelf && availableSetsuna.m_mainSetsunaData.m_actionTerms != (int) ExcelDefine.SetsunaActionTerms.EnemyHeal && availableSetsuna.m_userChara.charaStatus.nowHitPoint <= 0 )
			{
				availableSetsunaList.RemoveAt( i );
				continue;
			}

			// HP減少しなかったらヒールは発動させない
			if( availableSetsuna.m_mainSetsunaData.m_valueType == (int) ExcelDefine.SetsunaSystem.PlaySequence )
			{
				bool available = false;
				// A PlaySequence entry stays if any of params 2 to 6 holds a non-heal collision,
				// or a heal collision while the turn's player HP-damage list is null, empty, or
				// has someone still alive. Entries with no resolvable collision are removed.
				for( int j = 2 ; j < 7 ; j++ )
				{
					if( !availableSetsuna.m_mainSetsunaData.m_param[ j ].IsNullOrEmpty() )
					{
						MstBattleCollisionData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetBattleCollisionData( availableSetsuna.m_mainSetsunaData.m_param[ j ] );
						if( data != null && !data.m_valueParamList.IsNullOrEmpty() )
						{
							if( BattleCommon.IsHealTypeCollision( data.m_valueParamList[ 0 ] ) )
							{
								// ダメージを与えたキャラ
								List<BattleCharacter> hpDamageList = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaHpDamageListPlayer;
								if( hpDamageList.IsNullOrEmpty() || hpDamageList.FindIndex( x => x.charaStatus.nowHitPoint > 0 ) >= 0 )
								{
									available = true;
								}
							}
							else
							{
								available = true;
							}
						}
					}
				}

				if( !available )
				{
					availableSetsunaList.RemoveAt( i );
					continue;
				}
			}

			// 翻訳
			string setsunaRecordTitle = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName( availableSetsuna.m_mainSetsunaData.m_recordId );
			if( !setsunaRecordTitle.IsNullOrEmpty() )
			{
				// 重複チェック
				if( displayNameList.IsNullOrEmpty() || !displayNameList.Contains( setsunaRecordTitle ) )
				{
					SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowSpecialText( setsunaRecordTitle );

					displayNameList = displayNameList.SafeAdd( setsunaRecordTitle );
				}
			}

			// クロスセツナは２つ分使用
			if( availableSetsuna.isSubSetsuna )
			{
				setsunaRecordTitle = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName( availableSetsuna.m_subSetsunaData.m_recordId );
				if( !setsunaRecordTitle.IsNullOrEmpty() )
				{
					// 重複チェック
					if( displayNameList.IsNullOrEmpty() || !displayNameList.Contains( setsunaRecordTitle ) )
					{
						SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow.ShowSpecialText( setsunaRecordTitle );

						displayNameList = displayNameList.SafeAdd( setsunaRecordTitle );
					}
				}
			}

			// Every announced entry adds its user here for the effect and voice below.
			charaList = charaList.SafeAdd( availableSetsuna.m_userChara );
		}

		// 発動したセツナキャラを回す
		if( !charaList.IsNullOrEmpty() )
		{
			// セツナ発動エフェクト表示
			Dictionary<BattleCharacter , List<string>> senseBattleVoiceDic = new Dictionary<BattleCharacter , List<string>>();
			for( int i = 0 ; i < charaList.Count ; i++ )
			{
				// セツナ発動エフェクト表示
				BattleCharacter chara = charaList[ i ];
				// Each listed character plays the Setsuna activation effect.
				chara.PlayEffectData( "EFF_COM_000_00" );

				// カウンターボイスの数を調べる
				if( !availableSetsunaList.IsNullOrEmpty() )
				{
					// Collects the counter voice ids of each character's entries.
					for( int j = 0 ; j < availableSetsunaList.Count ; j++ )
					{
						if( availableSetsunaList[ j ].m_userChara == chara && availableSetsunaList[ j ].m_mainSetsunaData != null && !availableSetsunaList[ j ].m_mainSetsunaData.m_counterVoiceId.IsNullOrEmpty() )
						{
							if( !senseBattleVoiceDic.ContainsKey( chara ) )
							{
								senseBattleVoiceDic.Add( chara , new List<string>() );
							}
							senseBattleVoiceDic[ chara ] = senseBattleVoiceDic[ chara ].SafeAdd( availableSetsunaList[ j ].m_mainSetsunaData.m_counterVoiceId );
						}
					}
				}
			}

			// 一番多いボイスを使用
			int highVoiceCount = 0;
			// Finds the largest number of voice ids held by one character.
			foreach( KeyValuePair<BattleCharacter , List<string>> data in senseBattleVoiceDic )
			{
				if( data.Value.Count > highVoiceCount )
				{
					highVoiceCount = data.Value.Count;
				}
			}

			// 指定数以上あったらボイス再生
			if( highVoiceCount > 0 )
			{
				// ピックアップ
				List<BattleCharacter> readyList = null;
				// Keeps the characters tied at that count. If A and B have 2 and C has 1, A and B
				// remain.
				foreach( KeyValuePair<BattleCharacter , List<string>> data in senseBattleVoiceDic )
				{
					if( data.Value.Count == highVoiceCount )
					{
						readyList = readyList.SafeAdd( data.Key );
					}
				}

				// ランダム再生
				if( !readyList.IsNullOrEmpty() )
				{
					// ボイスの止まっているキャラは選択対象から削除する
					readyList.RemoveAll( x => x.disableVoice );

					if( !readyList.IsNullOrEmpty() )
					{
						// Characters with voice disabled are removed first. One of the rest is
						// chosen at random, and one of its voice ids is played.
						BattleCharacter readyChara = readyList.GetRandom();
						SingletonMonoBehaviour<BattleManager>.instance.PlaySkillVoice( readyChara.charaStatus.characterId , senseBattleVoiceDic[ readyChara ].GetRandom() );
					}
				}
			}
		}
	}

	//--------------------------------------------------------------------------------

	// カウンターセツナダメージチェック
	private void CheckCounterSetsunaDamage()
	{
		// Counter damage applies only after eligible enemy actions.
		if( !isAvailableSetsunaSystemAction || SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.IsNullOrEmpty() || !m_actionParam.m_userChara.isEnemy )
		{
			return;
		}

		// 発動したカウンターを回す
		for( int i = 0 ; i < SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList.Count ; i++ )
		{
			BattleAvailableSetsuna availableSetsuna = SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList[ i ];

			// Dead users and sublimation entries deal no counter damage.
			if( availableSetsuna.m_userChara.charaStatus.nowHitPoint <= 0 )
			{
				continue;
			}

			// 昇華セツナはカウンター処理を行わない
			if( availableSetsuna.isSublimation )
			{
				continue;
			}

			// カウンターダメージ（物理）
			ExcelDefine.SetsunaSystem setsunaSystem = (ExcelDefine.SetsunaSystem) availableSetsuna.m_mainSetsunaData.m_valueType;
			if( setsunaSystem == ExcelDefine.SetsunaSystem.PhysicalCounter )
			{
				// Param 0 is the power, applied from the Setsuna user to the acting enemy as
				// simple damage. The damage flag is then cleared so the user is not treated as
				// just damaged.
				int paramPower = availableSetsuna.m_mainSetsunaData.m_param[ 0 ].ToInt();
				BattleCommon.ApplySimpleDamage( availableSetsuna.m_userChara , m_actionParam.m_userChara , availableSetsuna.m_mainSetsunaData.m_id , ExcelDefine.BattleCollisionValue.PhysicalDamage , paramPower , availableSetsuna.m_mainSetsunaData );

				// セツナダメージは被ダメージ時の処理を行わないようにする
				availableSetsuna.m_userChara.battlePoint.isAfterDamage = false;
			}

			// カウンターダメージ（魔法）
			if( setsunaSystem == ExcelDefine.SetsunaSystem.MagicalCounter )
			{
				int paramPower = availableSetsuna.m_mainSetsunaData.m_param[ 0 ].ToInt();
				BattleCommon.ApplySimpleDamage( availableSetsuna.m_userChara , m_actionParam.m_userChara , availableSetsuna.m_mainSetsunaData.m_id , ExcelDefine.BattleCollisionValue.MagicalDamage , paramPower , availableSetsuna.m_mainSetsunaData );

				// セツナダメージは被ダメージ時の処理を行わないようにする
				availableSetsuna.m_userChara.battlePoint.isAfterDamage = false;
			}

			// カウンターダメージ（ダメージ反射）
			if( setsunaSystem == ExcelDefine.SetsunaSystem.DamageReflection )
			{
				// ファンネルの必要数判定
				bool enableFunnelSetsuna = true;
				// Param 1 is the funnel count needed. With enough funnels, the turn-end clear
				// count is raised to at least that number; with too few, the reflection is
				// skipped.
				int needFunnelNumRate = availableSetsuna.m_mainSetsunaData.m_param[ 1 ].ToInt();

				if( needFunnelNumRate > 0 )
				{
					int funnelRemainNum = availableSetsuna.m_userChara.usableFunnelNum;
					if( funnelRemainNum >= needFunnelNumRate )
					{
						if( availableSetsuna.m_userChara.battlePoint.funnelClearNumAtTurnEnd < needFunnelNumRate )
						{
							availableSetsuna.m_userChara.battlePoint.funnelClearNumAtTurnEnd = needFunnelNumRate;
						}
					}
					else
					{
						enableFunnelSetsuna = false;
					}
				}

				// ターンダメージを発動判定
				if( enableFunnelSetsuna )
				{
					// ダメージを与えるキャラ
					ExcelDefine.SetsunaTarget hpDamagePeopleTargetType = availableSetsuna.m_mainSetsunaData.m_param[ 2 ].ToEnum<ExcelDefine.SetsunaTarget>();

					// ダメージ倍率
					int paramPower = availableSetsuna.m_mainSetsunaData.m_param[ 0 ].ToInt();

					// ダメージ倍率％
					if( paramPower > 0 )
					{
						// ダメージの送り先
						if( hpDamagePeopleTargetType == ExcelDefine.SetsunaTarget.Target || hpDamagePeopleTargetType == ExcelDefine.SetsunaTarget.RivalAll )
						{
							int totalHpDamage = SingletonMonoBehaviour<BattleManager>.instance.globalPoint.turnCharaHpDamageTotalPlayer;
							if( totalHpDamage > 0 )
							{
								// Reflected damage is ceil(turn player HP damage × param0 / 100),
								// so 250 at 30 gives 75. A positive power-manage rate scales it
								// again: 75 × 1.2 gives 90.
								int damageValue = Mathf.CeilToInt( totalHpDamage * ( paramPower / 100.0f ) );

								// パッシブパワー管理倍率を算出
								List<MstBattleCollisionData.ValueParam> passiveSetsunaPowerManageList = SingletonMonoBehaviour<BattleManager>.instance.GetPassivePowerManageParamList( availableSetsuna.m_userChara );
								float powerManageAddCounterRate = BattleCommon.GetPowerManageAddValueCounterPower( availableSetsuna.m_userChara , passiveSetsunaPowerManageList , true , false );
								if( powerManageAddCounterRate > 0.0f )
								{
									damageValue = Mathf.CeilToInt( damageValue * powerManageAddCounterRate );
								}

								// Target sends the damage to the acting enemy; RivalAll sends it
								// to every living, non-breakaway enemy.
								if( hpDamagePeopleTargetType == ExcelDefine.SetsunaTarget.Target )
								{
									// ユーザーキャラ
									m_actionParam.m_userChara.DamageHitPoint( damageValue );
								}
								else
								{
									// 敵全体
									for( int j = 0 ; j < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count ; j++ )
									{
										BattleCharacter battleChara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[ j ];
										if( battleChara.isEnemy && battleChara.isLiveAndNotBreakaway )
										{
											battleChara.DamageHitPoint( damageValue );
										}
									}
								}
							}
						}
					}
				}
			}
		}

		// ----------------------------------------------------------

		// トライブレイブ
		// （防御力無視のダメージを最大HPダメージぶん。必ずクリティカル扱いとなります）
		if( BattleCommon.GetFinalAttackEnable( SingletonMonoBehaviour<BattleManager>.instance.availableSetsunaList ) )
		{
			// The total is the sum of max HP over the player list, so 1000, 800 and 1200 deal 3000
			// to each living, non-breakaway enemy.
			List<BattleCharacter> partyList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaListPlayer;
			List<BattleCharacter> rivalList = SingletonMonoBehaviour<BattleManager>.instance.battleCharaListEnemy;

			int damageTotal = 0;
			for( int i = 0 ; i < partyList.Count ; i++ )
			{
				damageTotal += partyList[ i ].charaStatus.maxHitPoint;
			}

			// ダメージ
			for(int i = 0 ; i < rivalList.Count ; i++ )
			{
				if( rivalList[ i ].isLiveAndNotBreakaway )
				{
					rivalList[ i ].DamageHitPoint( damageTotal );
				}
			}
		}
	}

	//--------------------------------------------------------------------------------
	// 以下追撃
	//--------------------------------------------------------------------------------

	// 追撃チェック
	private void CheckChaseAttack()
	{
		// No chase check without skill data or when a chain action is already queued.
		if( !isAvailableSetsunaSystemAction || m_actionParam.m_skillData == null || m_actionParam.haveChainAction )
		{
			return;
		}

		// スキルに対応する追撃種類を取得
		List<ExcelDefine.BuffDebuffTrigger> trigger = null;
		// One trigger per damage kind the skill has, in a fixed order: physical, magical, special,
		// ratio, fixed.
		if( BattleCommon.IsPhysicalDamageSkill( m_actionParam.m_skillData ) )
		{
			trigger = trigger.SafeAdd( ExcelDefine.BuffDebuffTrigger.Physical );
		}
		if( BattleCommon.IsMagicalDamageSkill( m_actionParam.m_skillData ) )
		{
			trigger = trigger.SafeAdd( ExcelDefine.BuffDebuffTrigger.Magical );
		}
		if( BattleCommon.IsSpecialDamageSkill( m_actionParam.m_skillData ) )
		{
			trigger = trigger.SafeAdd( ExcelDefine.BuffDebuffTrigger.Special );
		}
		if( BattleCommon.IsRatioDamageSkill( m_actionParam.m_skillData ) )
		{
			trigger = trigger.SafeAdd( ExcelDefine.BuffDebuffTrigger.Ratio );
		}
		if( BattleCommon.IsFixDamageSkill( m_actionParam.m_skillData ) )
		{
			trigger = trigger.SafeAdd( ExcelDefine.BuffDebuffTrigger.Fix );
		}
		if( trigger.IsNullOrEmpty() )
		{
			return;
		}

		// キャラを回す
		for( int i = 0 ; i < SingletonMonoBehaviour<BattleManager>.instance.battleCharaList.Count ; i++ )
		{
			// Candidates are living, non-breakaway allies of the user, other than the user, that
			// hold the ChaseAttack buff.
			BattleCharacter battleChara = SingletonMonoBehaviour<BattleManager>.instance.battleCharaList[ i ];

			// 味方の追撃持ちをチェック
			if( battleChara == m_actionParam.m_userChara || !battleChara.IsParty( m_actionParam.m_userChara ) || !battleChara.isLiveAndNotBreakaway || !battleChara.IsBuffType( ExcelDefine.Buff.ChaseAttack ) )
			{
				continue;
			}

			// 追撃を持っている場合はスキルに合わせて発動させるか決める
			for( int j = 0 ; j < trigger.Count ; j++ )
			{
				// そのスキルの追撃を使用可能か
				string chaseSkillId;
				int chasePer;
				BuffDebuffParameter buffChase = battleChara.charaStatus.GetBuffParamChaseAttack( trigger[ j ] , out chaseSkillId , out chasePer );
				// Only the first trigger with a chase buff is rolled for each ally; a failed roll
				// does not fall through to later triggers.
				if( buffChase != null )
				{
					// 確率判定
					int randValue = Common.RandomRange( 1 , 100 );
					// Rolls 1 to 100; a chance of 30 succeeds on rolls up to 30.
					if( chasePer >= randValue )
					{
						// スキルIDが設定されていない場合は、通常攻撃
						ExcelDefine.BattleCollisionValue calcDamageType = ExcelDefine.BattleCollisionValue.None;
						// "-1" and "-2" mean the ally's random attack skill, with the damage type
						// forced to physical or magical.
						if( chaseSkillId == "-1" || chaseSkillId == "-2" )
						{
							// バフデータからスキル上書きされた物理攻撃or魔法攻撃を使うようにする
							if( chaseSkillId == "-1" )
							{
								calcDamageType = ExcelDefine.BattleCollisionValue.PhysicalDamage;
							}
							else if( chaseSkillId == "-2" )
							{
								calcDamageType = ExcelDefine.BattleCollisionValue.MagicalDamage;
							}

							// それが物理か魔法かになる
							chaseSkillId = battleChara.charaStatus.attackSkillIdRandom;
						}

						// 使用者が使用可能かどうか
						MstSkillData.Param chaseSkillData = SingletonMonoBehaviour<MasterDataManager>.instance.GetSkillData( chaseSkillId );
						if( chaseSkillData != null )
						{
							// 発動対象のターゲットを取得
							List<BattleCharacter> targetCharaList = BattleCommon.GetDefaultTargetCharaListAtNear( battleChara , ( ExcelDefine.SkillSelectTarget ) chaseSkillData.m_selectTarget );
							// The chase is set only when the skill exists and has default targets
							// near the ally.
							if( !targetCharaList.IsNullOrEmpty() )
							{
								battleChara.SetChaseAttack( buffChase.m_id , chaseSkillId , targetCharaList , calcDamageType );
							}
						}
					}

					// １つのトリガーの追撃を判定したら、他のトリガーの追撃は判定しない
					break;
				}
			}
		}
	}
}
}
