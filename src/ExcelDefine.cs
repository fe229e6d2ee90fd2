//-------------------------------------------------------
// Excel記述のサポート用enum
// 自動生成されたクラスです
//-------------------------------------------------------
namespace Garveto {
    //-------------------------------------------------------
    // ExcelDefine 用内部コード
    //-------------------------------------------------------
    public partial class ExcelDefine {

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：アクセスの種類/小項目
        //-------------------------------------------------------
        public enum AccessType {
			/// <summary>
			/// Values are written out explicitly. Data that stores these as integers depends on
			/// each number staying fixed, so append new cases rather than renumber. Zero is None,
			/// which is what an unset int field reads as.
			/// </summary>
			None				=  0,	//　なし
			Enter				=  1,	//　Enter（全体のみ）(15件)
			Button				=  2,	//　Button（全体のみ）(5件)
			ButtonSelect1		=  3,	//　ButtonSelect1（全体のみ）(76件)
			ButtonSelect2		=  4,	//　ButtonSelect2（全体のみ）(11件)
			ButtonNoLocationName=  5,	//　押下のみ（ロケーション名を表示しない）(27件)
			EnterStop			=  6,	//　Enter（全体のみ）演出完了待ち(8件)
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：封天符の持つ効果種類
        //-------------------------------------------------------
        public enum ArtifactType {
			/// <summary>
			/// MstArtifactData.m_artifactType is a plain int, so it holds these numbers rather than
			/// the enum. Cast it before comparing with these cases; a number with no named case
			/// still loads without error.
			/// </summary>
			None				=  0,	//　指定なし
			LostPoint			=  1,	//　ロストポイント
			Monument			=  2,	//　モニュメント
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定の形状種別
        //-------------------------------------------------------
        public enum BattleCollisionForm {
			/// <summary>
			/// Same shapes as CollisionType but different numbers (Sphere is 1 here and 2 there,
			/// Box is 2 here and 4 there). Convert between the two by name, never by casting.
			/// </summary>
			None				=  0,	//　なし
			Sphere				=  1,	//　球
			Box					=  2,	//　矩形
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定の対象
        //-------------------------------------------------------
        public enum BattleCollisionHitTarget {
			/// <summary>
			/// A plain code, not a flag set: Anyone (5) is its own value and not Party | Rival. A
			/// test for Party will not match Anyone unless Anyone is checked too.
			/// </summary>
			None				=  0,	//　なし
			Party				=  1,	//　味方部隊
			Rival				=  2,	//　敵
			Self				=  3,	//　使用者
			Target				=  4,	//　対象者
			Anyone				=  5,	//　誰でも
			RivalWithoutTarget	=  6,	//　ターゲット以外の敵
			TargetParty			=  7,	//　対象の味方部隊
			TargetRival			=  8,	//　対象の相手部隊
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定時の移動方法
        //-------------------------------------------------------
        public enum BattleCollisionMove {
			None				=  0,	//　なし
			Linear				=  1,	//　線形(直線)移動
			Curve				=  2,	//　線形(曲線)移動
			Circle				=  3,	//　円形移動
			Wait				=  4,	//　待機移動
			Way					=  5,	//　誘導移動
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定時のパラメータ更新対象
        //-------------------------------------------------------
        public enum BattleCollisionParam {
			/// <summary>
			/// What keyColumn holds depends on the case: a StatusParam number for BaseParam, the
			/// additive part for ValueParam, and nothing for MoveParam.
			/// </summary>
			None				=  0,	//　なし
			BaseParam			=  1,	//　基本パラメータ（keyColumn：StatusParam）
			ValueParam			=  2,	//　小パラメータ（keyColumn：足し算部分）
			MoveParam			=  3,	//　移動待機のパラメータ（※keyColumn未使用）
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定の生成対象
        //-------------------------------------------------------
        public enum BattleCollisionParent {
			None				=  0,	//　なし
			User				=  1,	//　使用者
			Target				=  2,	//　対象者
			Center				=  3,	//　行動中心
			Random				=  4,	//　対象者ランダム
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定の値
        //-------------------------------------------------------
        public enum BattleCollisionValue {
			/// <summary>
			/// Numbered 0 to 27 with no gaps. Only BattleCollisionValueDamage and
			/// BattleCollisionValueHeal below are bit sets; this enum is a single code per row.
			/// </summary>
			None				=  0,	//　なし
			PhysicalDamage		=  1,	//　物理ダメージ
			MagicalDamage		=  2,	//　魔法ダメージ
			SpecialDamage		=  3,	//　特殊ダメージ
			RatioDamage			=  4,	//　割合ダメージ
			FixDamage			=  5,	//　固定ダメージ
			NormalHeal			=  6,	//　通常回復
			RatioHeal			=  7,	//　割合回復
			FixHeal				=  8,	//　固定回復
			Other				=  9,	//　その他
			AddBuff				= 10,	//　バフ付与
			AddDebuff			= 11,	//　デバフ付与
			RemoveBuff			= 12,	//　バフ解除
			RemoveDebuff		= 13,	//　デバフ解除
			Move				= 14,	//　移動
			Drain				= 15,	//　ドレイン
			/// <summary>
			/// This member shares its name with the ExcelDefine.CutDefence flag type and with
			/// SetsunaSystem.CutDefence (31). The three are unrelated numbers, so qualify the name
			/// and never compare across them.
			/// </summary>
			CutDefence			= 16,	//　防御無視
			PowerManage			= 17,	//　パワー管理
			Breakaway			= 18,	//　離脱状態にする
			ClearBreakaway		= 19,	//　離脱状態クリア
			ChangeSubMember		= 20,	//　控えメンバーを自動変更
			DeleteEnemy			= 21,	//　消滅
			UseSkill			= 22,	//　スキル発動
			AddSetsunaSystem    = 23,	//　刹那システム追加
			HitNumManage		= 24,	//　ヒット数管理
			HealManage			= 25,	//　回復管理
			CollectCoolTurn		= 26,	//　ターン経過したCT回収
			AddSpUpMoveDistance	= 27,	//　発動SP増加移動距離
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定の部分値ダメージ
        //-------------------------------------------------------
        [System.Flags]
        public enum BattleCollisionValueDamage {
			/// <summary>
			/// Bit set: combine with |. For example, Hp | Sp is 5 and Hp | Mp | Sp | Atbp is 15.
			/// None (0) means no part is hit, and HasFlag(None) is always true, so test None with
			/// == instead.
			/// </summary>
			None				=	0,
			Hp					=	1,	//　HPにダメージを与える
			Mp					=	2,	//　MPにダメージを与える
			Sp					=	4,	//　SPにダメージを与える
			Atbp				=	8,	//　ATBPにダメージを与える
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定の部分値回復
        //-------------------------------------------------------
        [System.Flags]
        public enum BattleCollisionValueHeal {
			/// <summary>
			/// Bit set whose first four bits match BattleCollisionValueDamage (Hp 1, Mp 2, Sp 4,
			/// Atbp 8). Ct (16) and En (32) exist only here, so a heal mask can exceed 15; all six
			/// bits together make 63.
			/// </summary>
			None				=	0,
			Hp					=	1,	//　HPを回復させる
			Mp					=	2,	//　MPを回復させる
			Sp					=	4,	//　SPを回復させる
			Atbp				=	8,	//　ATBPを回復させる
			Ct					=  16,	//　CTを回復させる
			En					=  32,	//　ENを回復させる
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定の部分値移動
        //-------------------------------------------------------
        public enum BattleCollisionValueMove {
			None				=  0,	//　なし
			Push				=  1,	//　指定方向にプッシュ
			Pull				=  2,	//　指定方向にプル
			Up					=  3,	//　上方に吹き飛ばす
			Down				=  4,	//　下方に吹き飛ばす
			Forward				=  5,	//　重心方向に移動
			CameraNear			=  6,	//　カメラ近辺の座標に移動
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定の部分値解除
        //-------------------------------------------------------
        public enum BattleCollisionValueRemove {
			None				=  0,	//　なし
			All					=  1,	//　全て
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：バトルカーソルに表示する内容
        //-------------------------------------------------------
        public enum BattleCursor {
			/// <summary>
			/// Not marked Flags, yet All (3) happens to equal Command | Action numerically. Treat
			/// it as its own code like the others.
			/// </summary>
			None				=  0,	//　なし
			Command				=  1,	//　コマンド
			Action				=  2,	//　行動
			All					=  3,	//　すべて
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：戦闘エンカウント種別
        //-------------------------------------------------------
        public enum BattleEncount {
			None				=  0,	//　なし
			Sound				=  1,	//　ノイズ音（ゲームで無音として扱われる）
			Threat				=  2,	//　脅威値を超える
			Pincer				=  3,	//　2人での挟み撃ち
			Preempt				=  4,	//　先発隊エンカウント
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：戦闘モード種別
        //-------------------------------------------------------
        public enum BattleMode {
			None				=  0,	//　なし
			Active				=  1,	//　アクティブモード
			SemiActive			=  2,	//　プチATBモード
			Wait				=  3,	//　ウェイトモード
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：シーケンスでの使用処理を決めるコマンド
        //-------------------------------------------------------
        public enum BattleSequenceCommand {
			/// <summary>
			/// Each row runs one command. Play/Stop, Override/OverrideClear and Hide/Show come in
			/// pairs with separate codes, so an effect started by one row stays active until a
			/// later row issues its partner.
			/// </summary>
			None				=  0,	//　なし
			CharaMove			=  1,	//　対象キャラを移動
			CharaSpin			=  2,	//　対象キャラの向きを変える
			CharaMotionPlay		=  3,	//　対象キャラにモーションを再生
			IdleMotionPlay		=  4,	//　対象キャラに待機モーションを再生（固定）
			IdleMotionOverride	=  5,	//　対象キャラに待機モーションを再生（オーバーライド）
			IdleMotionOverrideClear=  6,	//　対象キャラに待機モーションを再生（オーバーライド）を解除
			WaitTime			=  7,	//　時間待ち状態にする
			WaitAction			=  8,	//　アクション完了待ち状態にする
			CreateCollision		=  9,	//　衝突判定オブジェクトを作成する
			EffectPlay			= 10,	//　エフェクトを再生する
			EffectStop			= 11,	//　エフェクトを停止する
			CameraShake			= 12,	//　カメラを揺らす
			ColorFilter			= 13,	//　スクリーン補正を行う
			ClearColorFilter	= 14,	//　スクリーン補正をクリア
			ChangeTimeScale		= 15,	//　設定アクション時間の流れを変える
			ChangeControlChara	= 16,	//　操作中キャラを切り替える
			SetLinkMemberControl= 17,	//　連携メンバー操作状態
			EscapeEnemy			= 18,	//　敵の逃亡
			SummonEnemy			= 19,	//　仲間を呼ぶ
			CostumeEnemy		= 20,	//　敵のコスチューム変更
			CostumeEnemyClear	= 21,	//　敵のコスチューム変更解除
			CharaHide			= 22,	//　対象キャラを非表示
			CharaShow			= 23,	//　対象キャラを表示
			ReserveChainSkill	= 24,	//　連続スキル予約
			TimeRewind			= 25,	//　時間巻き戻し
			SePlay				= 26,	//　SEを再生する
			SeStop				= 27,	//　SEを停止する
			EscapePlayer		= 28,	//　プレイヤーの逃亡
			VoicePlay			= 29,	//　キャラクターのボイスを再生
			VoiceStop			= 30,	//　キャラクター用に再生中のボイスを全て停止
			FunnelHide			= 31,	//　キャラクターが追従しているファンネルを非表示にする
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：指定キャラクターを移動するコマンド種別
        //-------------------------------------------------------
        public enum BattleSequenceCommandMove {
			None				=  0,	//　なし
			Return				=  1,	//　元の位置に戻す
			SelfFront			=  2,	//　使用者の前面位置に(使用者の向きに合わせる)
			SelfBack			=  3,	//　使用者の後面位置に(使用者の向きに合わせる)
			Target				=  4,	//　対象者の位置に移動(使用者の向きに合わせる)
			TargetStraight		=  5,	//　対象者の位置に移動(まっすぐ)
			TargetFront			=  6,	//　対象者前面に移動
			TargetBack			=  7,	//　対象者後面に移動
			TargetNorth			=  8,	//　対象者より北に移動
			TargetSouth			=  9,	//　対象者より南に移動
			TargetWest			= 10,	//　対象者より西に移動
			TargetEast			= 11,	//　対象者より東に移動
			TargetNorthWest		= 12,	//　対象者より北西に移動
			TargetNorthEast		= 13,	//　対象者より北東に移動
			TargetSouthWest		= 14,	//　対象者より南西に移動
			TargetSouthEast		= 15,	//　対象者より南東に移動
			UserFront			= 16,	//　対象者より前面に移動（キャラクターの向きに影響なく）
			CenterNorth			= 17,	//　中心位置より北に移動
			CenterSouth			= 18,	//　中心位置より南に移動
			CenterWest			= 19,	//　中心位置より西に移動
			CenterEast			= 20,	//　中心位置より東に移動
			UserBack			= 21,	//　対象者より後面に移動（キャラクターの向きに影響なく）
			Member1Front		= 22,	// ターゲットにしているキャラクターの前面
			Member1Back			= 23,	// ターゲットにしているキャラクターの後面
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：指定キャラクターを回転するコマンド種別
        //-------------------------------------------------------
        public enum BattleSequenceCommandSpin {
			None				=  0,	//　なし
			Return				=  1,	//　元の向きに戻す
			Target				=  2,	//　対象者に向きを変える
			UserBack			=  3,	//　使用者の真後ろを向く
			Center				=  4,	//　中心に向きを変える
			UserSouth			=  5,	//　使用者からみた南を向く
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定に対してのシーケンス内での発生イベント種別
        //-------------------------------------------------------
        public enum BattleSequenceEvent {
			/// <summary>
			/// The trailing blank line inside the braces is harmless. The next new case continues
			/// at 10.
			/// </summary>
			None				=  0,	//　なし
			SequenceStart		=  1,	//　シーケンスの開始
			CollisionStart		=  2,	//　衝突判定開始
			CollisionEnd		=  3,	//　衝突判定終了
			CollisionHitAll		=  4,	//　衝突判定にすべて当たった
			CollisionHitParty	=  5,	//　衝突判定に味方が当たった
			CollisionHitRival	=  6,	//　衝突判定に敵が当たった
			CollisionHitTarget	=  7,	//　衝突判定に対象が当たった
			CollisionHitTargetFirst	=  8,	//　衝突判定に対象が当たった順で(複数タイミング)
			CollisionHitMiss	=  9,	//　衝突判定に空振りしたとき

        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：連携添え手の操作状態
        //-------------------------------------------------------
        public enum BattleSequenceLinkMemberControl {
			None				=  0,	//　なし
			Synchro				=  1,	//　同調
			Order				=  2,	//　連携発動順
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：シーケンスコマンドを待つ対象
        //-------------------------------------------------------
        public enum BattleSequenceWait {
			None				=  0,	//　なし
			Move				=  1,	//　移動待ち
			Spin				=  2,	//　方向転換待ち
			Motion				=  3,	//　モーション
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：戦闘での再生ボイスの種類
        //-------------------------------------------------------
        public enum BattleVoiceSituation {
			/// <summary>
			/// Situation codes are numbered independently of RecordVoiceType. For example, UseItem
			/// is 17 here while UseItem01 is 57 there, so map between them by name or a table,
			/// never by value.
			/// </summary>
			None				=  0,
			StartCommon			=  1,	//　戦闘開始_一般
			StartBoss			=  2,	//　戦闘開始_ボス
			StartLast01			=  3,	//　戦闘開始_ラスボス_1st
			StartLast02			=  4,	//　戦闘開始_ラスボス_2nd
			ResultCommon		=  5,	//　勝利_一般
			ResultBoss			=  6,	//　勝利_ボス
			ResultLast01		=  7,	//　勝利_ラスボス_1st
			ResultLast02		=  8,	//　勝利_ラスボス_2nd
			AtbpCharged			=  9,	//　AT_ゲージ溜め
			ReceiveDamageSmall	= 10,	//　被ダメージ_小
			ReceiveDamageMedium	= 11,	//　被ダメージ_中
			ReceiveDamageLarge	= 12,	//　被ダメージ_大
			ReceiveDebuff		= 13,	//　デバフ付与
			ReceiveDead			= 14,	//　死亡
			ReceiveHeal			= 15,	//　回復
			ReceiveSupport		= 16,	//　サポート
			UseItem				= 17,	//　アイテム使用
			LvUp				= 18,	//　LvUp
			MemberChange		= 19,	//　メンバーチェンジ
			MachineryOn			= 20,	//　機導術ON
			MachineryOff		= 21,	//　機導術OFF
			PartyKillEnemy		= 22,	//　味方_撃破
			PartyDead			= 23,	//　味方_戦闘不能
			EscapeSuccess		= 24,	//　逃走成功
			ArtifactStart		= 25,	//　封天符発動
			SublimationAdd		= 26,	//　昇華_数値追加
			ReceiveDamageNormal	= 27,	//　被ダメージ_小中大以外ダメージ処理
			ReceiveDamagePinch	= 28,	//　被ダメージ_ピンチ時
			TauntNoAction		= 29,	//　挑発されていて行動してない時
			TauntDamage			= 30,	//　挑発されてダメージを受けた時
			TauntPinch			= 31,	//　挑発されていてピンチの時
			FirstAction			= 32,	//　１ターン目行動時
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：銅像の種別
        //-------------------------------------------------------
        public enum BronzeStatueType {
			None				=  0,	//　設定なし
			Statue				=  1,	//　銅像
			Pedestal			=  2,	//　台
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：バフ種別
        //-------------------------------------------------------
        public enum Buff {
			/// <summary>
			/// Buff and Debuff are separate enums that both start at 1. A bare number means nothing
			/// without knowing which table it came from (for example, 4 is UpStatus here but
			/// RandomTarget in Debuff).
			/// </summary>
			None				=  0,	//　指定なし
			TimeHpHeal			=  1,	//　時限回復（HP）
			TimeMpHeal			=  2,	//　時限回復（MP）
			TimeCreateCollision	=  3,	//　時限衝突判定生成
			UpStatus			=  4,	//　ステータス強化
			EnchantElement		=  5,	//　属性付与
			Invisible			=  6,	//　不可視化
			Endure				=  7,	//　身代わり
			PerfectAvoid		=  8,	//　完全回避
			PerfectDefence		=  9,	//　完全防御
			Reflection			= 10,	//　被ダメージ跳ね返し
			DrainElement		= 11,	//　属性吸収
			Substitute			= 12,	//　肩代わり
			Shield				= 13,	//　被ダメージバーアーマー減少
			HitNumUp			= 14,	//　ヒット数増加
			Sync				= 15,	//　味方行動ダメージにて判定衝突するならダメージ共有
			PowerUp				= 16,	//　属性パワーの増加
			EnchantAttack		= 17,	//　パラメータ参照値を変換（※functionParam0：虫→魔法、鳥→物理　※keyColumn：StatusParam）
			Reaction			= 18,	//　リアクション
			LvUp				= 19,	//　LvUp
			DamageCut			= 20,	//　被ダメージカット
			Funnel				= 21,	//　ファンネル自動追尾
			FunnelLimitBreak	= 22,	//　ファンネル同時追尾限界突破
			EnchantDebuff		= 23,	//　状態異常付与
			CriticalPowUp		= 24,	//　クリティカル効果UP
			WeakPowUp			= 25,	//　弱点効果UP
			NoGuardStance		= 26,	//　ガードとれない
			FunnelAutoAdd		= 27,	//　ファンネル零式より優先してつける
			ChaseAttack			= 28,	//　追撃効果
			Reraise				= 29,	//　リレイズ
			Taunt				= 30,	//　挑発
			Counter				= 31,	//　反撃効果
			SelfBuffOnDamage	= 32,	//　被ダメージ時にバフ効果を自身へ付与
			DamageToHeal		= 33,	//　被ダメージをHP回復に変換
			DrainAttack			= 34,	//　ドレインアタックへ
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：バフ、デバフ状態時のテクスチャ
        //-------------------------------------------------------
        public enum BuffDebuffTexture {
			None				=  0,	//　指定なし
			Stone				=  1,	//　停止
			Freeze				=  2,	//　凍結（アイスストーン）
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：バフ、デバフの削除される時間
        //-------------------------------------------------------
        public enum BuffDebuffTime {
			/// <summary>
			/// Sec and Count take their duration from the row's value column, and Damage reads
			/// functionParam0. TurnStart and TurnEnd need no extra column.
			/// </summary>
			None				=  0,	//　時限指定なし
			TurnStart			=  1,	//　ターン開始時
			TurnEnd				=  2,	//　ターン終了時
			Sec					=  3,	//　秒経過（※value使用）
			Count				=  4,	//　行動回数経過（※value使用）
			Damage				=  5,	//　ダメージを受けた時（※functionParam0で制御）
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：バフデバフが反応する攻撃の種類
        //-------------------------------------------------------
        [System.Flags]
        public enum BuffDebuffTrigger {
			/// <summary>
			/// Bit set. All five attack kinds together are 1+2+4+8+16 = 31; a mask of 3 reacts to
			/// physical and magical only.
			/// </summary>
			None				=	0,	//　指定なし
			Physical			=	1,	//　物理攻撃に反応
			Magical				=	2,	//　魔法攻撃に反応
			Special				=	4,	//　特殊攻撃に反応
			Ratio				=	8,	//　割合攻撃に反応
			Fix					=  16,	//　固定攻撃に反応
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：名前ID
        //-------------------------------------------------------
        [System.Flags]
        public enum CharacterId {
			/// <summary>
			/// One bit per character, so a set of characters is an OR. For example, CP_0001 |
			/// CP_0003 is 5.
			/// </summary>
			None				=	0,	//　指定なし
			CP_0001				=	1	, //　アレン
			CP_0002				=	2	, //　リグレット
			CP_0003				=	4	, //　ガイ
			CP_0004				=	8	, //　トレイズ
			CP_0005				=	16	, //　マリー
			CP_0006				=	32	, //　ルトガー
			CP_0007				=	64	, //　ダリル
			CP_0008				=	128	, //　ミラ
			CP_0009				=	256	, //　アルシア
			/// <summary>
			/// ALL is its own bit (512), not the union of the nine character bits. That union would
			/// be 511. A test such as (mask &amp; CP_0004) != 0 is false for ALL alone, so ALL must
			/// be checked separately.
			/// </summary>
			ALL					=	512,	//　全員
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：徘徊モンスターの行動
        //-------------------------------------------------------
        public enum CharacterWanderingType {
			None				=  0,	//　なし
			Free				=  1,	//　自由
			FixedPoint			=  2,	//　微小数範囲の中を動き回る
			FixedPointR			=  3,	//　複数地点を動き回る
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定に使用する形状種類
        //-------------------------------------------------------
        public enum CollisionType {
			/// <summary>
			/// Capsule and Point have no counterpart in BattleCollisionForm, and Sphere and Box
			/// carry different numbers there.
			/// </summary>
			None				=  0,	//　なし
			Point				=  1,	//　地点
			Sphere				=  2,	//　球
			Capsule				=  3,	//　カプセル矩形
			Box					=  4,	//　矩形
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：♯Counter:カウンター発動条件
        //-------------------------------------------------------
        public enum CounterTrigger {
			/// <summary>
			/// All (1) is one trigger code among others, not a combination of Physical, Magical and
			/// Far.
			/// </summary>
			None				=  0,	//　なし
			All					=  1,	//　被害状態
			Physical			=  2,	//　被物理攻撃状態
			Magical				=  3,	//　被魔法攻撃状態
			Far					=  4,	//　被遠距離攻撃状態
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：キャラクターが無効化できるダメージの種類
        //-------------------------------------------------------
        [System.Flags]
        public enum CutDefence {
			/// <summary>
			/// Bit set. Physical | Magical is 3 and all three are 7. Unrelated to
			/// BattleCollisionValue.CutDefence (16).
			/// </summary>
			None				=	0,
			Physical			=	1,	// 物理ダメージを無効にできる
			Magical				=	2,	// 魔法ダメージを無効にできる
			Special				=	4,	// 特殊ダメージを無効にできる
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：デバフ種別
        //-------------------------------------------------------
        public enum Debuff {
			/// <summary>
			/// Numbered 1 to 15 independently of Buff. Keep the source table alongside the number
			/// when storing one.
			/// </summary>
			None				=  0,	//　指定なし
			TimeHpDamage		=  1,	//　時限被爆（HP）
			TimeMpDamage		=  2,	//　時限被爆（MP）
			DisableAction		=  3,	//　行動不可
			RandomTarget		=  4,	//　ターゲット強制ランダム
			SlowAtbp			=  5,	//　AT_ゲージ遅延
			SlowSp				=  6,	//　SP_ゲージ遅延
			DownStatus			=  7,	//　ステータス低下
			SealedSkill			=  8,	//　スキル封印
			EnchantWeak			=  9,	//　属性弱点付与
			CancelAction		= 10,	//　行動キャンセル
			ChaseTarget			= 11,	//　対象者追尾
			ChangeChicken		= 12,	//　チキン変換
			LvDown				= 13,	//　LvDown
			Anything			= 14,	//　なんかに変換
			Death				= 15,	//　即死
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：デバフでの行動不可のビットフラグ
        //-------------------------------------------------------
        [System.Flags]
        public enum DebuffDisableAction {
			/// <summary>
			/// Bit set up to PtChange (4096). All thirteen bits together make 8191, which still
			/// fits in an int.
			/// </summary>
			None				=	0,	//　指定なし
			NormalAttack		=	1,	//　通常攻撃
			/// <summary>
			/// AllSkill is a single bit (2), not the OR of the skill-kind bits that follow (4
			/// through 128). Blocking every skill by kind needs 4|8|16|32|64|128 = 252, or AllSkill
			/// tested on its own.
			/// </summary>
			AllSkill			=	2,	//　全て
			PhysicalSkill		=	4,	//　物理スキル全般
			MagicalSkill		=	8,	//　魔法スキル全般
			SpecialSkill		=  16,	//　特殊スキル全般
			HealSkill			=  32,	//　回復スキル全般
			BuffSkill			=  64,	//　バフスキル全般
			DebuffSkill			= 128,	//　デバフスキル全般
			Item				= 256,	//　アイテム
			OriginalCommand		= 512,	//　オリジナルコマンド
			FreeRun				=1024,	//　逃げる
			Machinery			=2048,	//　機導術
			PtChange			=4096,	//　パーティー変更
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：状態異常耐性
        //-------------------------------------------------------
        public enum DebuffResist {
			/// <summary>
			/// The order here matches StatusParam's resist block: resist param = 37 + this value.
			/// For example, Stone (5) gives 42, StoneResist.
			/// </summary>
			None				=  0,	//　指定なし
			Slip				=  1,	//　足滑疑惑
			Confu				=  2,	//　混乱
			TimeCtrl			=  3,	//　時間操作魔法
			Palsy				=  4,	//　麻痺
			Stone				=  5,	//　停止
			Fear				=  6,	//　恐怖
			Sealed				=  7,	//　封印
			Chicken				=  8,	//　チキン
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：ドレイン時の計算方法
        //-------------------------------------------------------
        public enum DrainWork {
			None				=  0,	//　なし
			Total				=  1,	//　ダメージ合計
			Max					=  2,	//　ダメージ最大値
			Average				=  3,	//　ダメージ平均
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：ドロップアイテムの対象
        //-------------------------------------------------------
        public enum DropType {
			None				=  0,	// なし
			NormalKill			=  1,	// 通常撃破
			SetsunaKill			=  2,	// 刹那撃破
			MachineKill			=  3,	// 機導術撃破
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：飴を舐める際の抽選タイプ
        //-------------------------------------------------------
        public enum EatType {
			None				=  0,	//　なし
			Eat1				=  1,	//　俺飴
			Eat2				=  2,	//　俺飴ー弥勒
			Eat3				=  3,	//　俺飴ー花
			Eat4				=  4,	//　俺飴ー雷
			Eat5				=  5,	//　俺飴ー天即星
			Eat6				=  6,	//　俺飴ー猛進3こ増え
			Eat7				=  7,	//　俺飴ースキル一個増え
			Eat8				=  8,	//　俺飴ーアイテム増え
			Eat9				=  9,	//　俺飴ー状態異常付与
			Eat10				= 10,	//　俺飴ー属性付与
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：エフェクトの生成対象
        //-------------------------------------------------------
        public enum EffectParent {
			None				=  0,	//　なし
			User				=  1,	//　使用者
			Target				=  2,	//　対象者
			CenterScreen		=  3,	//　画面中央
			CenterArea			=  4,	//　行動中心
			Collision			=  5,	//　衝突判定
			HitChara			=  6,	//　衝突キャラクターに被弾エフェクト
			Distortion2d		=  7,	//　画面中央に空間の歪みエフェクト
			LinkMember1			=  8,	//　ターゲットにしている連携添え手
			LinkMember2			=  9,	//　ターゲットにしている連携添え手２
			LinkMember3			= 10,	//　ターゲットにしている連携添え手３
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：属性
        //-------------------------------------------------------
        [System.Flags]
        public enum Element {
			/// <summary>
			/// Bit set. Normal (1) is a real bit separate from None (0), so an element mask of 0
			/// means no element, not Normal. Fire | Dark is 130.
			/// </summary>
			None				=	0,	//　無し
			Normal				=	1,	//　ノーマル
			Fire				=	2,	//　火
			Water				=	4,	//　水
			Wind				=	8,	//　風
			Earth				=  16,	//　土
			Thunder				=  32,	//　雷
			Holy				=  64,	//　光
			Dark				= 128,	//　闇
			Chrono				= 256,	//　ー（時空魔法）
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：敵カテゴリー
        //-------------------------------------------------------
        public enum EnemyCategory {
			/// <summary>
			/// PowTo values in StatusParam follow this order only through Demi. Monster is 6 here,
			/// but PowToMecha (52) comes before PowToMonster (53), and Mecha is last here. An
			/// offset cannot map one onto the other past Demi.
			/// </summary>
			None				=  0,	//　なし
			Beast				=  1,	//　獣
			Bird				=  2,	//　鳥
			Insect				=  3,	//　虫
			Human				=  4,	//　人間
			Demi				=  5,	//　半人
			Monster				=  6,	//　怪物
			Plant				=  7,	//　植物
			Material			=  8,	//　物質
			Relic				=  9,	//　遺物
			Mecha				= 10,	//　機械
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：敵の死亡演出モーションの種別
        //-------------------------------------------------------
        public enum EnemyDeathType {
			None				=  0,	//　基本死亡動作無し
			Motion				=  1,	//　（非推奨）デフォルト（MotionEmallyDamageDeath）の動作
			Common				=  2,	//　雑魚キャラ汎用
			CommonAnimal		=  3,	//　雑魚キャラ汎用（動物系ループモーションなし）
			CommonMecha			=  4,	//　雑魚キャラ汎用（機械系ループモーションなし）
			Boss				=  5,	//　ボス汎用
			BossAnimal			=  6,	//　ボス汎用（動物系ループモーションなし）
			BossMecha			=  7,	//　ボス汎用（機械系ループモーションなし）
			MotionIdle			=  8,	//　★通常待機モーションのみ★死なない★撃破演出核としてのみ使う
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：イベントダイアログ消去タイミング
        //-------------------------------------------------------
        public enum EventLimitType {
			None				=  0,	//　消去しない
			Time				=  1,	//　時間経過後に消去
			Count				=  2,	//　フィールドアクション回数経過後に消去
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：イベント用機導術搭乗条件
        //-------------------------------------------------------
        public enum EventStartMachinery {
			None				=  0,	//　機導術とは無関係に実行する
			Board				=  1,	//　指定の機導術に搭乗する
			Descend				=  2,	//　指定の機導術から降りる
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：イベント発生条件
        //-------------------------------------------------------
        public enum EventTrigger {
			None				=  0,	//　なし
			FloorIn				=  1,	//　侵入（Enterだと輪の中に入った時）
			AreaIn				=  2,	//　不可視判定：領域侵入
			NpcAccess			=  3,	//　NPCクリック
			GimmickAccess		=  4,	//　ギミック調べる
			EventEnd			=  5,	//　不可視判定：対象のイベントの終了
			BattleEnd			=  6,	//　不可視判定：対象のバトルの終了
			GimmickFailure		=  7,	//　両脇からの溶岩が挟む
			ShopTalk			=  8,	//　商人NPCクリック
			Sneaking			=  9,	//　不可視判定：こそこそ
			SneakingFailure		= 10,	//　不可視判定：見つかった
			Reverse				= 11,	//　ひっくり返す
			ReverseFailure		= 12,	//　ひっくり返す失敗
			AreaAccess			= 13,	//　目的地指定
			Artifact			= 14,	//　封天符
			AirShipAccess		= 15,	//　飛空挺のエントランス聞き込み
			ReverseCancel		= 16,	//　ひっくり返す解除
			ColosseumFloorIn	= 17,	//　戦闘（コロシアム）にはいる
			ColosseumBattleEnd	= 18,	//　戦闘（コロシアム）終了
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：EXダンジョンの侵入種別
        //-------------------------------------------------------
        public enum ExDungeonWarpType {
			None				=  0,	//　なし
			Normal				=  1,	//　ダンジョンの地上と地底を行き来可能
			LeaveOnly			=  2,	//　脱出のみ可能
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：顔パーツ
        //-------------------------------------------------------
        public enum Facial {
			None				=  0,	//　指定なし
			Open				=  1,	//　目が開く
			Close				=  2,	//　目が閉じる
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：Floor床ギミック：地脈ポイントの作用種別
        //-------------------------------------------------------
        public enum FloorPassiveArea {
			None				=  0,	// なし
			All					=  1,	// エリア全体
			Area				=  2,	// 範囲攻撃
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：性別
        //-------------------------------------------------------
        public enum Gender {
			None				=  0,	//　無し
			Man					=  1,	//　男
			Woman				=  2,	//　女
			Other				=  3,	//　その他
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：ギミックイベント種別
        //-------------------------------------------------------
        public enum GimmickEventType {
			None				=  0,	// 指定なし
			Script				=  1,	// スクリプトを再生する
			ScriptOnce			=  2,	// スクリプトを再生する（1回）
			Obstacle			=  3,	// 障害物として扱う
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：防御可能な部位
        //-------------------------------------------------------
        public enum GuardType {
			None				=  0,	//　なし
			Body				=  1,	//　体
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：HealCutで回復量をカットする種別
        //-------------------------------------------------------
        public enum HealManageType {
			None				=  0,	//　なし
			Command				=  1,	//　コマンド回復効果
			Setsuna				=  2,	//　刹那システム回復
			MoveDistance		=  3,	//　発動移動距離カット
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：HitNumManageで行動回数を管理する種別
        //-------------------------------------------------------
        public enum HitNumManageType {
			None				=  0,	//　なし
			FunnelNum			=  1,	//　フィールドにいるファンネル数
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：食材の種類
        //-------------------------------------------------------
        public enum IngredientType {
			None				=  0,	//　なし
			Fish				=  1,	//　魚
			Mushroom			=  2,	//　茸
			Vegetables			=  3,	//　野菜
			Meat				=  4,	//　肉
			Seasoning			=  5,	//　調味料
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：アイテムのレア度
        //-------------------------------------------------------
        public enum ItemRarity {
			/// <summary>
			/// There is no None case, so an unset rarity field reads as N (0).
			/// </summary>
			N					=  0,	// ノーマル
			R					=  1,	// レア
			S					=  2,	// スペシャルレア
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：連携添え手の判定
        //-------------------------------------------------------
        public enum LinkMemberType {
			None				=  0,	//　なし
			SameId				=  1,	//　同じIDであること
			SameLinkNo			=  2,	//　連携搭乗枠が同じであること
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：戦闘背景種別
        //-------------------------------------------------------
        public enum LocationType {
			None				=  0,	//　背景なし
			Cave				=  1,	//　洞窟
			Forest				=  2,	//　森
			Grassland			=  3,	//　草原
			Mine				=  4,	//　暗礁地帯（旧：鉱山）
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：落とし物エリア
        //-------------------------------------------------------
        public enum LostObjectArea {
			None				=  0,	//　指定エリアなし
			West				=  1,	//　西
			East				=  2,	//　東
			Atoms				=  3,	//　終焉の海
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：智慧の勾玉の発動内容
        //-------------------------------------------------------
        public enum LotType {
			None				=  0,	//　効果なし
			CoolTurnDown		=  1,	//　クール溜めターン-
			PowerUp				=  2,	//　威力+
			CriticalUp			=  3,	//　クリティカル確率+
			SpUp				=  4,	//　SP加速
			ItemConsume			=  5,	//　アイテム使用で消費しない
			MoneyUse			=  6,	//　所持金消費
			DamageUp			=  7,	//　ダメージ増減を乗算
			ElementAdd			=  8,	//　行動の属性を追加
			ChaseTargetPowerUp	=  9,	//　追跡効果の打撃の威力を上げる
			CostEnergyDown		= 10,	//　スキルのエネルギー消費減少
			UpStatusUp			= 11,	//　ステータス強化効果行動のステータスを更にあげる
			HpUseDown			= 12,	//　スキルHP使用消費量が減少
			HitNumUp			= 13,	//　ヒット数増加
			CountReset			= 14,	//　管理カウンタをリセットする
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：機導術使用条件
        //-------------------------------------------------------
        public enum MachineryCondition {
			None				=  0,	//　なし
			CharacterOnly		=  1,	//　キャラクターのみ
			MachineryOnly		=  2,	//　機導術込みこみ
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：機導術ID
        //-------------------------------------------------------
        [System.Flags]
        public enum MachineryId {
			/// <summary>
			/// Bit set like CharacterId, but the per-character machinery bits are in a different
			/// order from the CharacterId bits. A CharacterId mask cannot be cast to a MachineryId
			/// mask.
			/// </summary>
			None				=	0	, //　指定なし
			CM_0001				=	1	, //　機導術
			CM_0002				=	2	, //　機導術-アレン
			CM_0003				=	4	, //　機導術-ルトガー
			CM_0004				=	8	, //　機導術-リグレット
			CM_0005				=	16	, //　機導術-マリー
			CM_0006				=	32	, //　機導術-アルシア
			CM_0007				=	64	, //　機導術-ミラ
			CM_0008				=	128	, //　機導術-ダリル
			CM_0009				=	256	, //　機導術-ガイ
			/// <summary>
			/// ALL is bit 512, not the union 511 of the nine machinery bits. Test it separately
			/// from the individual bits.
			/// </summary>
			ALL					=	512,	//　全員
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：衝突判定に反射する機導術スキャンレベルの種別
        //-------------------------------------------------------
        public enum MachineryScanLevel {
			None				=  0,	//　なし
			Blue				=  1,	//　敵青ロックオン
			Yellow				=  2,	//　敵黄ロックオン
			Red					=  3,	//　敵赤ロックオン
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：エネルギー増減種別
        //-------------------------------------------------------
        public enum MachineryStrengthType {
			None				=  0,	//　なし
			Strength			=  1,	//　通常増減
			AddEnergy			=  2,	//　加算エネルギー量指定（他の増減効果の場合のみ有効）
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：レイヤー移動方法
        //-------------------------------------------------------
        public enum MapJumpExitType {
			None				=  0,	//　移動方法指定なし
			Ship				=  1,	//　乗り物「船」を強制的に降りる
			Airship				=  2,	//　乗り物「飛空艇」を強制的に降りる
			AirshipKeepPosition	=  3,	//　乗り物「飛空艇」に降りる（位置保持）
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：パネル種別
        //-------------------------------------------------------
        public enum PanelType {
			None				=  0,	//　なし
			Switch				=  1,	//　スイッチ本体
			Light				=  2,	//　光
			Floor				=  3,	//　床
			FloorStart			=  4,	//　スタートトラップ
			FloorGoal			=  5,	//　ゴールトラップ
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：パーティ状態
        //-------------------------------------------------------
        public enum PartyStateInfo {
			None				=  0,	//　なし
			/// <summary>
			/// These states use large, non-sequential numbers, and Lost (215) is smaller than the
			/// rest. Never use them as array indexes, loop bounds or ordered comparisons; compare
			/// only for equality.
			/// </summary>
			Normal				=  9675,	//　良好
			Fixed				=  9678,	//　固定
			Lost				=  215,	//　喪失
			Boarding			=  9633,	//　機導術搭乗中
			NoCorrection		=  9734,	//　補正なし
			Preservation		=  9679,	//　一時保存
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：パッシブスキルの適用先
        //-------------------------------------------------------
        public enum PassiveTarget {
			None				=  0,	//　なし
			PlayerOne			=  1,	//　味方単体
			EnemyOne			=  2,	//　敵単体
			PlayerAll			=  3,	//　味方全体
			EnemyAll			=  4,	//　敵全体
			All					=  5,	//　自分も含めて全体
			PlayerEnemyOne		=  6,	//　敵・味方簡易ランダム（機能予約）
			PartyAll			=  7,	//　パーティ全体
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：パッシブスキルの条件種別
        //-------------------------------------------------------
        public enum PassiveTerms {
			None						=  0	,	//　なし
			RangeHp						=  1	,	//　自身HPが範囲内
			RangeMp						=  2	,	//　自身MPが範囲内
			RangeSp						=  3	,	//　自身SPが範囲内
			MachineryOnOff				=  4	,	//　自身機導術状態
			IsDebuff					=  5	,	//　デバフかかってるかどうか
			NotMove						=  6	,	//　自由移動不可
			Avoid						=  7	,	//　攻撃を避けている
			Critical					=  8	,	//　クリティカル攻撃を受けている
			OriginalCommand				=  9	,	//　オリジナルコマンド受けた
			WeakElement					= 10	,	//　弱点属性を受けた
			ResistElement				= 11	,	//　属性軽減を受けた
			ExtraHeal					= 12	,	//　ちょっとだけ回復以上の回復を受けた
			NormalAttack				= 13	,	//　通常攻撃を受けた
			CounterSpritnite			= 14	,	//　♯Counter:スプライトナイト
			SetsunaSystem				= 15	,	//　刹那システム力発動
			Disillusion					= 16	,	//　♯幻想の幕
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：配置キャラクターのデフォルト状態
        //-------------------------------------------------------
        public enum PlacementDefaultState {
			None				=  0,	//　非表示
			Inactive			=  1,	//　動作停止
			Invalid				=  2,	//　無効
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：ピンチの判定方法指定
        //-------------------------------------------------------
        [System.Flags]
        public enum PowerManageBuffDebuff {
			None				=	0,
			Buff				=	1,	//　バフ（ダメージエフェクト）
			Debuff				=	2,	//　デバフ（スリップダメージエフェクト）
			Dead				=	4,	//　死亡判定
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：ピッチ管理する対象
        //-------------------------------------------------------
        public enum PowerManageTarget {
			None				=  0,	//　PowerManageTargetなし
			User				=  1,	//　自身
			PartyAll			=  2,	//　パーティ全体のうち、効果を持つものがいたとき
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：例の如くSkill動作
        //-------------------------------------------------------
        public enum PowerManageType {
			None				=  0,	//　なし
			/// <summary>
			/// The unit of keyColumn varies by case: 0 or 1 for switches, a percentage for
			/// remaining gauges, metres for distances and a count for the counters. Check the case
			/// before reading the column.
			/// </summary>
			MachineryOnOff		=  1,	//　機導術ON/OFF(keyColumn：0or1)
			RemainHp			=  2,	//　残りHP(keyColumn：％？)
			RemainMp			=  3,	//　残りMP(keyColumn：％？)
			RemainSp			=  4,	//　残りSP(keyColumn：％？)
			NearCenter			=  5,	//　発動地点との距離(keyColumn：％？)
			DirectDriver		=  6,	//　敵の方向を見ている(keyColumn：0or1)
			MoveDistance		=  7,	//　移動距離(keyColumn：m(メートル))
			PartyDistance		=  8,	//　味方との距離(keyColumn：m)
			TargetDistance		=  9,	//　対象者との距離(keyColumn：m)
			ActionCount			= 10,	//　ターン経過数(keyColumn：個数)
			SameSkillCount		= 11,	//　同じスキルを行動した回数カウント(keyColumn：個数)
			SupportCount		= 12,	//　⊿サポートスキル回数カウント(keyColumn：個数)
			CtCount				= 13,	//　⊿クールターンを貯めた回数カウント(keyColumn：個数)
			ActionTypeCount		= 14,	//　⊿行動の種類回数カウント(keyColumn：個数)
			MachineryActionCount= 15,	//　⊿機導術のスキルを行動した回数カウント(keyColumn：個数)
			OriginalCommandCount= 16,	//　⊿オリジナルコマンドを行動した回数カウント(keyColumn：個数)
			PlaySetsunaCount	= 17,	//　⊿使用行動で刹那を起こした回数カウント(keyColumn：個数)
			UnplaySetsunaCount	= 18,	//　被刹那を起こされた回数カウント(keyColumn：個数)
			CounterCount		= 19,	//　⊿反撃カウント(keyColumn：個数)
			UncounterCount		= 20,	//　⊿未反撃カウント(keyColumn：個数)
			ElementAttackCount	= 21,	//　⊿どの属性で攻撃したかカウント(keyColumn：個数)
			SameElement			= 22,	//　受けた属性と同じ属性で攻撃をした回数カウント(keyColumn：個数)
			OtherElement		= 23,	//　受けた属性と異なる属性で攻撃をした回数カウント(keyColumn：個数)
			WeekElement			= 24,	//　受けた属性が弱点属性だった回数カウント(keyColumn：個数)
			ElementNum			= 25,	//　獲得している属性の個数カウント(keyColumn：個数)
			PlayElementCount	= 26,	//　使用行動で属性を付与した個数カウント(keyColumn：個数)
			NotDebuff			= 27,	//　デバフが付与した個数カウント(keyColumn：個数)
			BuffDebuffDamage	= 28,	//　バフ、デバフのダメージが(keyColumn：個数)
			BuffDebuffCount		= 29,	//　⊿貰ったバフデバフ回数カウント(keyColumn：個数)
			FunnelNum			= 30,	//　展開してるファンネルの展開数
			/// <summary>
			/// Values above 100 are cut to 100, so 250 damage counts as 100.
			/// </summary>
			CounterPower		= 31,	//　⊿対象者に与えたダメージ量（最大100でそれ以上を切捨て）(keyColumn：個数)
			AfterDamage			= 32,	//　⊿結果受けた総ダメージ量（カットなし）(keyColumn：個数)
			AfterElementDamage	= 33,	//　⊿属性で結果受けた総ダメージ量（カットなし）(keyColumn：個数)
			ReceiveDamageCount	= 34,	//　⊿受けたダメージの回数（カットなし）(keyColumn：個数)
			AvoidCount			= 35,	//　⊿回避した回数カウント(keyColumn：個数)
			CriticalPower		= 36,	//　⊿クリティカル無効カットしたダメージ量（最大100でそれ以上を切捨て）
			CriticalCount		= 37,	//　受けたクリティカルの回数カウント(keyColumn：個数)
			HitCount			= 38,	//　⊿与えたダメージの回数（カットあり）(keyColumn：個数)
			TotalHitCount		= 39,	//　⊿与えたダメージの回数（カットなし）(keyColumn：個数)
			GiveDamage			= 40,	//　⊿結果与えた総ダメージ量（カットなし）(keyColumn：個数)
			GiveHeal			= 41,	//　⊿結果与えた総回復量（カットなし）(keyColumn：個数)
			FloorPassiveCount	= 42,	//　⊿地脈ダメージが発動した回数カウント(keyColumn：個数)
			SacrificeHp			= 43,	//　⊿HPを消費した合計量（カットなし）(keyColumn：個数)
			CostMoney			= 44,	//　⊿所持金を消費した合計量（カットなし）(keyColumn：個数)
			CostEn				= 45,	//　⊿エネルギーを消費した合計量（カットなし）(keyColumn：個数)
			LinkMemberNum		= 46,	//　⊿連携登場可能枠にセットされていた回数(keyColumn：個数)
			ElementPower		= 47,	//　⊿属性力（無属性以外の属性力合計）
			AddPower			= 48,	//　⊿ドレイン効果で加算した量（ケージ値）
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：値がプラスの時、マイナスの時
        //-------------------------------------------------------
        public enum PowerManageWay {
			None				=  0,	//　指定なし
			Positive			=  1,	//　プラスの値のとき
			Negative			=  2,	//　マイナスの値のとき
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：リアクション発生条件
        //-------------------------------------------------------
        public enum ReactionTrigger {
			None				=  0,	//　なし
			PartyActionElement	=  1,	//　味方の行動が指定属性
			PartyActionCritical	=  2,	//　味方の行動がクリティカル
			PartyActionSetsuna	=  3,	//　味方の行動が刹那コンボ
			PartyActionHitCountUpper=  4,	//　味方の行動がヒット数が指定値以上
			PartyActionEnRatioLower=  5,	//　味方の行動でEN増減が指定値以下
			PartyDamageHpRatioUpper=  6,	//　味方がHPの指定値以上のダメージを受けた
			PartyDamageHpRatioLower=  7,	//　味方がHPの指定値以下のダメージを受けた
			RivalAttackMiss		=  8,	//　敵の攻撃が外れた
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：記録された音声の種類
        //-------------------------------------------------------
        public enum RecordVoiceType {
			/// <summary>
			/// Per-character recorded lines. Numbers run contiguously from 1 to 81 with Max after
			/// them, so the value can index an array of length Max.
			/// </summary>
			None				=  0,
			BattleStart01		=  1	, //　戦闘開始_1
			BattleStart02		=  2	, //　戦闘開始_2
			BattleStart03		=  3	, //　戦闘開始_3
			BattleStart04		=  4	, //　戦闘開始_4
			BattleStart05		=  5	, //　戦闘開始_5
			AtbpCharged01		=  6	, //　AT_ゲージ溜め_1
			AtbpCharged02		=  7	, //　AT_ゲージ溜め_2
			ReceiveDamage01		=  8	, //　被ダメージ_1
			ReceiveDamage02		=  9	, //　被ダメージ_2
			ReceiveDamage03		= 10	, //　被ダメージ_3
			ReceiveDamage04		= 11	, //　被ダメージ_4
			ReceiveDamage05		= 12	, //　被ダメージ_5
			ReceiveDamage06		= 13	, //　被ダメージ_6
			ReceiveDamage07		= 14	, //　被ダメージ_7
			ReceiveDamage08		= 15	, //　被ダメージ_8
			ReceiveDamage09		= 16	, //　被ダメージ_9
			ReceiveDamage10		= 17	, //　被ダメージ_10
			ReceiveHeal01		= 18	, //　治療_1
			ReceiveHeal02		= 19	, //　治療_2
			ReceiveSupport01	= 20	, //　支援_1
			ReceiveSupport02	= 21	, //　支援_2
			Attack01			= 22	, //　通常攻撃_1
			Attack02			= 23	, //　通常攻撃_2
			Attack03			= 24	, //　通常攻撃_3
			Attack04			= 25	, //　通常攻撃_4
			Attack05			= 26	, //　通常攻撃_5
			Skill01				= 27	, //　スキル_1
			Skill02				= 28	, //　スキル_2
			Skill03				= 29	, //　スキル_3
			Skill04				= 30	, //　スキル_4
			Skill05				= 31	, //　スキル_5
			Skill06				= 32	, //　スキル_6
			Skill07				= 33	, //　スキル_7
			Skill08				= 34	, //　スキル_8
			Skill09				= 35	, //　スキル_9
			Skill10				= 36	, //　スキル_10
			Skill11				= 37	, //　スキル_11
			Skill12				= 38	, //　スキル_12
			Skill13				= 39	, //　スキル_13
			Skill14				= 40	, //　スキル_14
			Skill15				= 41	, //　スキル_15
			Skill16				= 42	, //　スキル_16
			Skill17				= 43	, //　スキル_17
			Skill18				= 44	, //　スキル_18
			Skill19				= 45	, //　スキル_19
			Skill20				= 46	, //　スキル_20
			Link01				= 47	, //　連携スキル_1
			Link02				= 48	, //　連携スキル_2
			Link03				= 49	, //　連携スキル_3
			Link04				= 50	, //　連携スキル_4
			Counter01			= 51	, //　反撃_1
			Counter02			= 52	, //　反撃_2
			Counter03			= 53	, //　反撃_3
			Counter04			= 54	, //　反撃_4
			Counter05			= 55	, //　反撃_5
			Counter06			= 56	, //　反撃_6
			UseItem01			= 57	, //　アイテム使用_1
			UseItem02			= 58	, //　アイテム使用_2
			MemberChange01		= 59	, //　メンバーチェンジ_1
			MemberChange02		= 60	, //　メンバーチェンジ_2
			ArtifactStart01		= 61	, //　封天符発動_1
			ArtifactStart02		= 62	, //　封天符発動_2
			MachineryOn01		= 63	, //　機導術ON_1
			MachineryOn02		= 64	, //　機導術ON_2
			MachineryOff01		= 65	, //　機導術OFF_1
			MachineryOff02		= 66	, //　機導術OFF_2
			PartyKillEnemy01	= 67	, //　味方_撃破_1
			PartyKillEnemy02	= 68	, //　味方_撃破_2
			PartyDead01			= 69	, //　味方_戦闘不能_1
			PartyDead02			= 70	, //　味方_戦闘不能_2
			EscapeSuccess01		= 71	, //　逃走成功_1
			EscapeSuccess02		= 72	, //　逃走成功_2
			LvUp01				= 73	, //　レベルアップ_1
			LvUp02				= 74	, //　レベルアップ_2
			SublimationAdd01	= 75	, //　昇華_数値追加_1
			SublimationAdd02	= 76	, //　昇華_数値追加_2
			Result01			= 77	, //　勝利_1
			Result02			= 78	, //　勝利_2
			Result03			= 79	, //　勝利_3
			Result04			= 80	, //　勝利_4
			Result05			= 81	, //　勝利_5
			/// <summary>
			/// Max is one past Result05, so Max (82) equals the number of values from None through
			/// Result05. A new voice must be inserted before it and Max raised by one, or arrays
			/// sized by Max will be too short.
			/// </summary>
			Max					= 82,
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：ビルドしたシーン種別
        //-------------------------------------------------------
        public enum SceneType {
			None				=  0,	//　なし
			AnyTime				=  1,	//　どこでも可能なシーン
			WorldMap			=  2,	//　ワールドマップでのイベント
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：対象のスキルの実行者が持つ刹那システムの種続毛
        //-------------------------------------------------------
        [System.Flags]
        public enum SetsunaActionTerms {
			/// <summary>
			/// Bit set reaching EnemySupport (16384); all fifteen bits together make 32767. A mask
			/// of UseSkill | ReceiveDamage is 17.
			/// </summary>
			None				=	0,
			UseSkill			=	1,	//　スキルを使ったとき
			UseAttackSkill		=	2,	//　攻撃スキルを使ったとき
			UseOtherSkill		=	4,	//　回復・支援・デバフ・機導術スキルを使ったとき
			UseItem				=	8,	//　アイテムを使用したとき
			ReceiveDamage		=  16,	//　被ダメージ
			ReceivePhysicalDamage=  32,	//　物理ダメージを受けたとき
			ReceiveMagicalDamage=  64,	//　魔法ダメージを受けたとき
			ReceiveOtherDamage	= 128,	//　固定、割合、特殊ダメージを受けたとき
			ReceiveElementDamage= 256,	//　属性ダメージを受けたとき
			ReceiveResistElement= 512,	//　対象が属性攻撃に抵抗したとき
			ReceiveDebuff		=1024,	//　デバフを受けたとき
			ReceiveDeadSelf		=2048,	//　対象を受けたとき
			ReceiveDeadAnyone	=4096,	//　誰かが死亡したとき
			EnemyHeal			=8192,	//　敵キャラが回復スキルを使ったとき
			EnemySupport		=16384,	//　敵キャラが支援スキル（デバフを除く）を使ったとき
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：対象のパーティが持つ刹那システムの種類
        //-------------------------------------------------------
        [System.Flags]
        public enum SetsunaPartyTerms {
			/// <summary>
			/// Bit set. The HP conditions overlap: HP at or below 10% is also at or below half, so
			/// a party meeting FewHp also meets HalfHp.
			/// </summary>
			None				=	0,
			Machinery			=	1,	//　機導術を発動中
			HalfHp				=	2,	//　HPが半分以下
			FewHp				=	4,	//　HPが10％以下
			FewMp				=	8,	//　MPが10％以下
			NoLimitBit			=  16,	//　リミットビットが貯まっていない
			LimitBit			=  32,	//　リミットビットが貯まった
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：
        //-------------------------------------------------------
        public enum SetsunaSpTerms {
			None				=  0,	//　なし
			/// <summary>
			/// The value equals the number of stocked SP, so StockSp2 is 2. It is a single count,
			/// not a bit set.
			/// </summary>
			StockSp1			=  1,	//　SPが1個貯まった
			StockSp2			=  2,	//　SPが2個貯まった
			StockSp3			=  3,	//　SPが3個貯まった
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：刹那システムの種類
        //-------------------------------------------------------
        public enum SetsunaSystem {
			/// <summary>
			/// Entries marked 未実装 exist as codes only. Data may still carry them, so code reading
			/// this enum must tolerate them.
			/// </summary>
			None				=  0,	//　なし
			PlaySequence		=  1,	//　シーケンス指定のシーケンス発動
			PowerManage			=  2,	//　着目値の値に応じてダメージ計算
			SkillPowerUp		=  3,	//　ターゲットに設定するスキルのパワー値に値を加算
			AddElement			=  4,	//　得属性追加（未実装）
			AddDebuff			=  5,	//　付与した場合に付与するデバフを変更（未実装）
			AtbpUp				=  6,	//　ATBPゲージ溜めが速くなる
			CoolTurnDown		=  7,	//　クールターンが増える
			SpUp				=  8,	//　刹那ゲージが溜まるまでの時間が短くなる
			CriticalRatioUp		=  9,	//　クリティカル発生率が上がる
			RangeUp				= 10,	//　攻撃範囲が広くなる
			ReplaySkill			= 11,	//　連続行動を行う（最後の一回だけカウント消費）
			DamageCut			= 12,	//　被ダメージカット
			DamageLimit			= 13,	//　被ダメージ上限
			AvoidRatioUp		= 14,	//　回避発生率が上がる
			CriticalRatioDown	= 15,	//　クリティカル率が下がる
			Survive				= 16,	//　被ダメージが生存できるダメージだった場合はHP１になる
			DamageReflection	= 17,	//　被ダメージカット（数値管理用の手抜き）
			DamageSplit			= 18,	//　ダメージを分割して与える
			DamageCollect		= 19,	//　溜めていた被ダメージを与える
			ElementResistUp		= 20,	//　属性防御率アップ
			ElementDrain		= 21,	//　属性吸収
			PhysicalCounter		= 22,	//　物理反撃
			MagicalCounter		= 23,	//　魔法反撃
			IgnoreDebuff		= 24,	//　デバフ無効
			IgnoreAttack		= 25,	//　攻撃無効
			HealCut				= 26,	//　回復カット（文言は回復半減だけど個数は自由に設定可能に）
			IgnoreBuff			= 27,	//　バフ無効
			IgnoreSupport		= 28,	//　デバフ・バフ無効
			FinalAttack			= 29,	//　強打
			BuffRemoveTurnUp	= 30,	//　バフ・デバフ解除発動ターン変化
			CutDefence			= 31,	//　ダメージ防御を無効化（未実装）
			ItemNotConsume      = 32,	//　アイテムを使用しても消費しない
			IncreaseSetsunaPower = 33,
			ReplaceAvoidChainAction = 34,
			Cancel				= 35,
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：着目値の対象
        //-------------------------------------------------------
        public enum SetsunaTarget {
			None				=  0,	//　なし
			User				=  1,	//　使用者
			Target				=  2,	//　対象者
			PartyAll			=  3,	//　味方パーティ全体
			RivalAll			=  4,	//　敵パーティ全体
			All					=  5,	//　両パーティ全体
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：移動先の設定
        //-------------------------------------------------------
        [System.Flags]
        public enum SetsunaTargetTerms {
			/// <summary>
			/// Bit set: Self | HitMulti is 5. None (0) means no condition bit is set.
			/// </summary>
			None				=	0,	//　なし
			Self				=	1,	//　対象者が自分
			HitSingle			=	2,	//　ダメージが単体
			HitMulti			=	4,	//　ダメージが複数
			HitParty			=	8,	//　敵対キャラクター側が死亡した時
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：制限アイテムの使用者条件
        //-------------------------------------------------------
        public enum SkillSelectTarget {
			/// <summary>
			/// One target rule per row, not combinable. The Self… and …AndLiveRivalOne cases are
			/// separate codes, not ORs of Self with other cases.
			/// </summary>
			None				=  0,	//　なし
			LivePartyOne		=  1,	//　生存キャラ単体
			LivePartyAll		=  2,	//　生存パーティ全体
			DeadPartyOne		=  3,	//　戦闘不能キャラ単体
			DeadPartyAll		=  4,	//　戦闘不能パーティ全体
			LiveDeadPartyOne	=  5,	//　味方キャラ単体
			LiveDeadPartyAll	=  6,	//　全味方キャラ
			LiveRivalOne		=  7,	//　敵単体
			LiveRivalAll		=  8,	//　敵全体
			Self				=  9,	//　自分
			SelfAndLiveRivalOne	= 10,	//　自分と敵単体
			SelfAndLiveRivelAll	= 11,	//　自分と敵全体
			LiveAll				= 12,	//　生存している全員
			DeadAll				= 13,	//　戦闘不能している全員
			LiveDeadAll			= 14,	//　味方と敵全体
			RangeOnly			= 15,	//　射程距離が設定したとある代物
			ItemToAll			= 16,	//　ほわわの粉
			BreakawayRivalOne	= 17,	//　離脱状態敵単体
			LivePartyOneNotSelf	= 18,	//　自分以外キャラ単体
			LivePartyUseFunnel	= 19,	//　生存キャラ（ファンネルの付与されているキャラのみ）
			LivePartyAllAndLiveRivalOne=20,	//　生存パーティと敵単体
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：アイテム・スキル使用可能場所指定
        //-------------------------------------------------------
        public enum SkillUsablePlace {
			/// <summary>
			/// Not a flag set: All (4) is a separate code, not Field | Battle | Save. A check for
			/// Field or Battle must also accept All, or items marked All will be refused.
			/// </summary>
			None				=  0,	//　指定なし
			Field				=  1,	//　フィールド
			Battle				=  2,	//　戦闘中
			Save				=  3,	//　セーブ画面
			All					=  4,	//　特にコードなし
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：特殊効果種別
        //-------------------------------------------------------
        public enum SpecialEffectType {
			None				=  0,	//　なし
			Weapon				=  1,	//　武器
			Guard				=  2,	//　ガード
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：スプライトナイトカテゴリー
        //-------------------------------------------------------
        public enum SpritniteCategory {
			None				=  0,	//　なし
			Command				=  1,	//　コマンド（攻撃動作を持つ）
			Counter				=  2,	//　反応（被攻撃に反応して攻撃）
			Setsuna				=  3,	//　反応（被攻撃以外に反応して動作）
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：ステータス計算方法
        //-------------------------------------------------------
        public enum StatusCalc {
			None				=  0,	//　指定なし
			Add					=  1,	//　加算
			Mult				=  2,	//　乗算
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：基本パラメータ
        //-------------------------------------------------------
        public enum StatusParam {
			/// <summary>
			/// Numbered 1 to 65 with no gaps. Other tables refer to these numbers through
			/// keyColumn, so keep every value fixed.
			/// </summary>
			None				=  0,	//　なし
			MaxHp				=  1,	//　最大HP
			MaxMp				=  2,	//　最大MP
			PhysicalAtk			=  3,	//　物理力（ATK）
			MagicalAtk			=  4,	//　魔法力（MAT）
			PhysicalDef			=  5,	//　防御力（物理）
			MagicalDef			=  6,	//　防御力（魔法）
			HealPow				=  7,	//　治療力
			ReceiveHeal			=  8,	//　受ける回復量
			HitRatio			=  9,	//　命中値
			AvoidRatio			= 10,	//　回避値
			CriticalRatio		= 11,	//　クリティカル率
			BuffDebuffRatio		= 12,	//　状態異常付与値
			SkillPower			= 13,	//　増幅値（直接入力部分）
			AtbpSpeed			= 14,	//　ATBPゲージ増加速度
			SpSpeed				= 15,	//　SP自動加動作ゲージ速度
			AddSpAction			= 16,	//　刹那行動時の増加する値
			AddSpDamage			= 17,	//　ダメージを受けたときに自動で増加するゲージ値カウンタ
			CostMp				= 18,	//　MPスキル消費量
			CostEn				= 19,	//　ENスキル消費量
			CollisionRange		= 20,	//　衝突判定の範囲
			BuffDebuffRemoveTime= 21,	//　バフデバフカウントダウン速度
			StatusUp			= 22,	//　ステータス増加効果行動
			StatusDown			= 23,	//　ステータス減少効果行動
			PowManage			= 24,	//　刹那システムで影響するパラメータ値
			SublimationPowManage= 25,	//　昇華値で影響するパラメータ値
			PhysicalResist		= 26,	//　物理ダメージ
			MagicalResist		= 27,	//　魔法ダメージ
			RatioResist			= 28,	//　割合ダメージ
			/// <summary>
			/// Resist params follow Element's bit order. FireResist = 28 + log2(element bit); for
			/// example, Dark (128, log2 7) gives 35 = DarkResist and Chrono (256) gives 36.
			/// </summary>
			FireResist			= 29,	//　属性攻撃：火
			WaterResist			= 30,	//　属性攻撃：水
			WindResist			= 31,	//　属性攻撃：風
			EarthResist			= 32,	//　属性攻撃：土
			ThunderResist		= 33,	//　属性攻撃：雷
			HolyResist			= 34,	//　属性攻撃：光
			DarkResist			= 35,	//　属性攻撃：闇
			ChronoResist		= 36,	//　属性攻撃：時空
			/// <summary>
			/// This is a separate row from the eight element resists above, not their sum.
			/// </summary>
			AllElementResist	= 37,	//　属性攻撃：Normal以外
			/// <summary>
			/// SlipResist through ChickenResist equal 37 + the DebuffResist value, so Fear (6)
			/// gives 43.
			/// </summary>
			SlipResist			= 38,	//　デバフ身体異常：スリップダメージ
			ConfuResist			= 39,	//　デバフ身体異常：混乱
			TimeCtrlResist		= 40,	//　デバフ身体異常：時間操作魔法
			PalsyResist			= 41,	//　デバフ身体異常：麻痺（対象ゲージ減少・行動不能）
			StoneResist			= 42,	//　デバフ身体異常：停止
			FearResist			= 43,	//　デバフ身体異常：恐怖（デバフ強化状態となる）
			SealedResist		= 44,	//　デバフ身体異常：封印
			ChickenResist		= 45,	//　デバフ身体異常：チキン
			AllDebuffResist		= 46,	//　デバフ身体異常：デバフ彼氏でデバフかかったら処理
			/// <summary>
			/// PowTo order breaks from EnemyCategory after PowToDemi (51). Map by name, not by
			/// adding 46.
			/// </summary>
			PowToBeast			= 47,	//　特攻：獣に対して
			PowToBird			= 48,	//　特攻：鳥に対して
			PowToInsect			= 49,	//　特攻：虫に対して
			PowToHuman			= 50,	//　特攻：人に対して
			PowToDemi			= 51,	//　特攻：半人に対して
			PowToMecha			= 52,	//　特攻：機械に対して
			PowToMonster		= 53,	//　特攻：怪物に対して
			PowToPlant			= 54,	//　特攻：植物に対して
			PowToMaterial		= 55,	//　特攻：物質に対して
			PowToRelic			= 56,	//　特攻：遺物に対して
			SublimationRatio	= 57,	//　相手に与える昇華値増減率
			GetExp				= 58,	//　所持経験値率増減率
			GetMoney			= 59,	//　所持金増減率
			ItemDropRatio		= 60,	//　獲得アイテム率増減（複数獲得の効果は使わない予定）
			BuffRemoveTime		= 61,	//　バフ効果発動時間に影響
			DebuffRemoveTime	= 62,	//　デバフ効果発動時間に影響
			SetsunaSystemPower	= 63,	//　未実装
			ItemPower			= 64,	//　アイテム使用時の威力
			NormalAttackPower	= 65,	//　通常攻撃の威力
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：昇華属性
        //-------------------------------------------------------
        public enum Sublimation {
			None				=  0,	//　なし
			SetsunaApply		=  1	, //　「連携スキル」「機導術」「スキル」効能に概要
			SetsunaChance		=  2	, //　「連携スキル」「機導術」「スキル」発動確率に影響
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：文字送り速度
        //-------------------------------------------------------
        public enum TextSpeed {
			None				=  0,	//　未使用
			/// <summary>
			/// Speeds are in characters per second. At Slow a 10-character line takes 5 seconds, at
			/// Normal about 3.3 and at Fast about 1.7.
			/// </summary>
			Slow				=  1,	//　ゆっくり（２文字／秒）
			Normal				=  2,	//　ふつう（３文字／秒）
			Fast				=  3,	//　はやい（６文字／秒）
			Moment				=  4,	//　クリック内一括（未使用）
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：昼夜
        //-------------------------------------------------------
        public enum TimeZone {
			/// <summary>
			/// Nested as ExcelDefine.TimeZone, so it does not collide with System.TimeZone when the
			/// System namespace is imported. Keep it qualified.
			/// </summary>
			None				=  0,	//　昼夜会わせ(折皿)
			Day					=  1,	//　昼
			Night				=  2,	//　夜
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：称号獲得条件
        //-------------------------------------------------------
        public enum TitleCharacterCondition {
			None				=  0,	//　なし(常時取得)
			LevelMax			=  1,	//　レベルが最高になる
			Food				=  2,	//　食事の回数が指定値以上
			TotalMoney			=  3,	//　所持金総合計額が指定値以上
			ShopBuyMoney		=  4,	//　買い物で使った総合計額が指定値以上
			FishingCount		=  5,	//　魚釣りの成功回数が指定値以上
			ShiningPointCount	=  6,	//　シャイニングポイントの獲得回数達成
			ChangeChicken		=  7,	//　「落とし物拾い」で「チキン」に変換達成
			ArtifactMin			=  8,	//　獲得した封天符の数が指定値以上
			/// <summary>
			/// Artifact01 to Artifact20 are contiguous, so ArtifactN = 8 + N; Artifact05 is 13 and
			/// Artifact20 is 28.
			/// </summary>
			Artifact01			=  9,	//　封天符の獲得達成「滅びの護符」
			Artifact02			= 10,	//　封天符の獲得達成「霜柱のイコン」
			Artifact03			= 11,	//　封天符の獲得達成「背理の宝冠」
			Artifact04			= 12,	//　封天符の獲得達成「漆黒のカミソリ」
			Artifact05			= 13,	//　封天符の獲得達成「桃色休暇」
			Artifact06			= 14,	//　封天符の獲得達成「一閃」
			Artifact07			= 15,	//　封天符の獲得達成「竜滅の公理」
			Artifact08			= 16,	//　封天符の獲得達成「H.L.S」
			Artifact09			= 17,	//　封天符の獲得達成「投げキッス」
			Artifact10			= 18,	//　封天符の獲得達成「逆鱗の一撃」
			Artifact11			= 19,	//　封天符の獲得達成「幻想の戴冠」
			Artifact12			= 20,	//　封天符の獲得達成「光」
			Artifact13			= 21,	//　封天符の獲得達成「闇」
			Artifact14			= 22,	//　封天符の獲得達成「時を縫う焔のギフト」
			Artifact15			= 23,	//　封天符の獲得達成「歪」
			Artifact16			= 24,	//　封天符の獲得達成「永き夜更け泥むように」
			Artifact17			= 25,	//　封天符の獲得達成「嵐の手綱」
			Artifact18			= 26,	//　封天符の獲得達成「氷塊」
			Artifact19			= 27,	//　封天符の獲得達成「プレデターダーティボム」
			Artifact20			= 28,	//　封天符の獲得達成「猫弾メタルヘッドウォンツインガトリング遠距離砲」
			/// <summary>
			/// ArtifactMax (29) directly follows Artifact20. It is a condition of its own, so it
			/// does not count artifacts in the way ArtifactMin does.
			/// </summary>
			ArtifactMax			= 29,	//　封天符の獲得達成「マリー」の足型
        }

        //-------------------------------------------------------
        // ExcelDefine 用内部コード：武器種別（アイコンと射程距離設定にも影響）
        //-------------------------------------------------------
        public enum WeaponType {
			/// <summary>
			/// Besides the icon, this value also affects the range setting, so changing a weapon's
			/// type changes its reach as well.
			/// </summary>
			None				=  0,	//　なし
			Fist				=  1,	//　拳
			Bow					=  2,	//　弓
			Funnel				=  3,	//　ファンネル
			Handgun				=  4,	//　拳銃
			Crossbow			=  5,	//　弩
			Spear				=  6,	//　槍
        }
    }

}
