/*
 * Constants and lookup tables for battle, plus extension methods that classify master-data skills
 * and gather what their collisions reference. The extension methods resolve each non-empty entry
 * of a skill's m_collisionId through MasterDataManager.instance. They then either combine the
 * resulting value-param lists or count the effect names and hit SE packs those lists refer to. The
 * Is*Skill checks all build their answer from GetSkillCollisionValueParamList and test whether any
 * entry matches a per-collision predicate. Every call repeats the master-data lookups, because
 * nothing is cached. The dictionaries are static readonly, but their contents can still be changed
 * at runtime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Garveto.ExcelDefine;

namespace Garveto
{
    /// <summary>
    /// バトル共通定義
    /// </summary>
    public static partial class BattleCommon
    {
        /// <summary>当たり判定用レイヤーマスク</summary>
        public static readonly int LAYER_MASK_BATTLE_COLLISION = LayerMask.GetMask(new string[] { LayerName.BattleCollision });
        /// <summary>メモリ圧縮のタイミング</summary>
        public const int MEMORY_RELEASE_TURN_UNLOAD_UNUSED_ASSETS = 25;
        /// <summary>メモリ開放のタイミング</summary>
        public const int MEMORY_RELEASE_TURN_GC_COLLECT = 26;
        /// <summary>アニメーションしないCG作成時の透明化時間</summary>
        public const float NOT_MOVE_CHARA_FADE_TIME = 0.1f;
        /// <summary>入れ替わり時のデフォルト透明化時間</summary>
        public const float MEMBER_CHANGE_CHARA_FADE_TIME = 0.25f;
        /// <summary>デフォルトの当たり判定半径の大きさ</summary>
        public const float DEFAULT_BATTLE_RADIUS = 5f;
        /// <summary>デフォルトの位置判定範囲の大きさ</summary>
        public const float DEFAULT_BATTLE_CHARA_RANGE = 0.75f;
        /// <summary>デフォルトの当たり判定Boxの高さ</summary>
        public const float DEFAULT_BATTLE_COLLISION_HEIGHT = 10f;
        /// <summary>設定可能最大設置ポイント</summary>
        public const float SETSUNA_MAX_POINT = 300f;
        /// <summary>設置開始時の設置ポイント</summary>
        public const float SETSUNA_STOCK_POINT = 100f;
        /// <summary>被ダメージに対する設置ポイント減少割合</summary>
        public const float COUNTER_SETSUNA_HEAL_RATE = 0.25f;

        // 当たり判定関連

        /// <summary>デフォルト命中率（100%）</summary>
        public const int DEFAULT_HIT_RATIO = 100;
        /// <summary>デフォルト属性ダメージ値（等倍）</summary>
        public const float DEFAULT_ELEMENT_DAMAGE_RATE = 1.0f;

        /// <summary>
        /// 格闘レジェンドフェス用、ライブパーティ複数回攻撃に必要な特殊攻撃力上昇ビット数
        /// </summary>
        public const int LIVE_PARTY_USE_FUNNEL_NEED_NUM = 2;

        /// <summary>
        /// オリジナル0.5のコスト削減割合
        /// </summary>
        public const int ORIGINAL_05_COST_CUT_RATIO = 50;

        /// <summary>攻撃スキルへの付け替え表</summary>
        public static readonly Dictionary<string, string> ATTACK_SKILL_ID_DIC = new Dictionary<string, string>()
        {
            // 1撃目
            { ExcelDefine.SkillID.ATTACK_01, ExcelDefine.SkillID.ORIGINAL_ATTACK_01_1 },
            { ExcelDefine.SkillID.ATTACK_02, ExcelDefine.SkillID.ORIGINAL_ATTACK_02_1 },
            { ExcelDefine.SkillID.ATTACK_03, ExcelDefine.SkillID.ORIGINAL_ATTACK_03_1 },
            { ExcelDefine.SkillID.ATTACK_04, ExcelDefine.SkillID.ORIGINAL_ATTACK_04_1 },
            { ExcelDefine.SkillID.ATTACK_05, ExcelDefine.SkillID.ORIGINAL_ATTACK_05_1 },
            // 2撃目
            { ExcelDefine.SkillID.ATTACK_01_SKT, ExcelDefine.SkillID.ORIGINAL_ATTACK_01_2 },
            { ExcelDefine.SkillID.ATTACK_02_SKT, ExcelDefine.SkillID.ORIGINAL_ATTACK_02_2 },
            { ExcelDefine.SkillID.ATTACK_03_SKT, ExcelDefine.SkillID.ORIGINAL_ATTACK_03_2 },
            { ExcelDefine.SkillID.ATTACK_04_SKT, ExcelDefine.SkillID.ORIGINAL_ATTACK_04_2 },
            // スキル専用
            { ExcelDefine.SkillID.ATTACK_SKILL, ExcelDefine.SkillID.ORIGINAL_ATTACK_SKILL }
        };

        /// <summary>クリティカル攻撃スキルへの付け替え表</summary>
        public static readonly Dictionary<string, string> ATTACK_SKILL_ID_DIC_CRITICAL = new Dictionary<string, string>()
        {
            // 1撃目
            { ExcelDefine.SkillID.ATTACK_01, ExcelDefine.SkillID.ORIGINAL_ATTACK_01_1_CRITICAL  },
            { ExcelDefine.SkillID.ATTACK_02, ExcelDefine.SkillID.ORIGINAL_ATTACK_02_1_CRITICAL },
            { ExcelDefine.SkillID.ATTACK_03, ExcelDefine.SkillID.ORIGINAL_ATTACK_03_1_CRITICAL },
            { ExcelDefine.SkillID.ATTACK_04, ExcelDefine.SkillID.ORIGINAL_ATTACK_04_1_CRITICAL },
            { ExcelDefine.SkillID.ATTACK_05, ExcelDefine.SkillID.ORIGINAL_ATTACK_05_1_CRITICAL },
            // 2撃目
            { ExcelDefine.SkillID.ATTACK_01_SKT, ExcelDefine.SkillID.ORIGINAL_ATTACK_01_2_CRITICAL },
            { ExcelDefine.SkillID.ATTACK_02_SKT, ExcelDefine.SkillID.ORIGINAL_ATTACK_02_2_CRITICAL },
            { ExcelDefine.SkillID.ATTACK_03_SKT, ExcelDefine.SkillID.ORIGINAL_ATTACK_03_2_CRITICAL },
            { ExcelDefine.SkillID.ATTACK_04_SKT, ExcelDefine.SkillID.ORIGINAL_ATTACK_04_2_CRITICAL },
            // スキル専用
            { ExcelDefine.SkillID.ATTACK_SKILL, ExcelDefine.SkillID.ATTACK_SKILL },
        };

        /// <summary>武器切替発動攻撃スキルへの付け替え表</summary>
        public static readonly Dictionary<string, string> ATTACK_CHANGE_WEAPON_ID_DIC = new Dictionary<string, string>()
        {
            { ExcelDefine.SkillID.ATTACK_CHANGE_01_1, ExcelDefine.SkillID.ORIGINAL_CHANGE_ATTACK_01_1 },
            { ExcelDefine.SkillID.ATTACK_CHANGE_02_1, ExcelDefine.SkillID.ORIGINAL_CHANGE_ATTACK_02_1 },
            { ExcelDefine.SkillID.ATTACK_CHANGE_03_1, ExcelDefine.SkillID.ORIGINAL_CHANGE_ATTACK_03_1 },
            { ExcelDefine.SkillID.ATTACK_CHANGE_04_1, ExcelDefine.SkillID.ORIGINAL_CHANGE_ATTACK_04_1 },
            { ExcelDefine.SkillID.ATTACK_CHANGE_05_1, ExcelDefine.SkillID.ORIGINAL_CHANGE_ATTACK_05_1 },
            { ExcelDefine.SkillID.ATTACK_CHANGE_11_2, ExcelDefine.SkillID.ORIGINAL_CHANGE_ATTACK_11_2 },
            { ExcelDefine.SkillID.ATTACK_CHANGE_11_3, ExcelDefine.SkillID.ORIGINAL_CHANGE_ATTACK_11_3 },
        };

        /// <summary>「すでに与え済みの効果発動スキル」に設定されているスキルIDリスト</summary>
        public static readonly HashSet<string> PASSIVE_UP_STATUS_ALREADY_APPLY_PARAM = new HashSet<string>
        {
            SkillID.PASSIVE_UP_STATUS_ALREADY_APPLY_PARAM_1,
            SkillID.PASSIVE_UP_STATUS_ALREADY_APPLY_PARAM_2,
            SkillID.PASSIVE_UP_STATUS_ALREADY_APPLY_PARAM_4
        };

        /// <summary>ランダム攻撃スキルの変換表</summary>
        public static readonly Dictionary<string, string> ATTACK_SKILL_ID_DIC_RANDOM = new Dictionary<string, string>()
        {
            { ExcelDefine.SkillID.ORIGINAL_ATTACK_ALL_1, ExcelDefine.SkillID.ATTACK_01 },
            { ExcelDefine.SkillID.ORIGINAL_ATTACK_ALL_2, ExcelDefine.SkillID.ATTACK_02 },
            { ExcelDefine.SkillID.ORIGINAL_ATTACK_ALL_3, ExcelDefine.SkillID.ATTACK_03 },
            { ExcelDefine.SkillID.ORIGINAL_ATTACK_ALL_4, ExcelDefine.SkillID.ATTACK_04 },
            { ExcelDefine.SkillID.ORIGINAL_ATTACK_ALL_5, ExcelDefine.SkillID.ATTACK_05 },
        };

        /// <summary>オリジナルコマンドの一覧</summary>
        public static readonly Dictionary<string, OriginalCommand> ORIGINAL_COMMAND_DIC = new Dictionary<string, OriginalCommand>()
        {
            { OriginalCommand.type_1.ToString(), OriginalCommand.type_1 },
            { OriginalCommand.type_2.ToString(), OriginalCommand.type_2 },
            { OriginalCommand.type_3.ToString(), OriginalCommand.type_3 },
            { OriginalCommand.type_4.ToString(), OriginalCommand.type_4 },
            { OriginalCommand.type_5.ToString(), OriginalCommand.type_5 },
            { OriginalCommand.type_0_5.ToString(), OriginalCommand.type_0_5 }
        };
        /// <summary>オリジナルコマンドの所持金消費スキルID</summary>
        public static readonly string[] MONEY_INPUT_SKILL_IDS = new string[]
        {
            SkillID.ORIGINAL_ATTACK_SKILL_15,
            SkillID.ORIGINAL_ATTACK_SKILL_16,
            SkillID.ORIGINAL_ATTACK_SKILL_17,
            SkillID.ORIGINAL_ATTACK_SKILL_18,
            SkillID.ORIGINAL_ATTACK_SKILL_19,
            SkillID.ORIGINAL_ATTACK_SKILL_20,
            SkillID.ORIGINAL_ATTACK_SKILL_21,
            SkillID.ORIGINAL_ATTACK_SKILL_22,
            SkillID.ORIGINAL_ATTACK_SKILL_23,
            SkillID.ORIGINAL_ATTACK_SKILL_24,
            SkillID.ORIGINAL_ATTACK_SKILL_44,
        };

        /// <summary>オリジナルコマンドの追加スキルID</summary>
        public const string ORIGINAL_COMMAND_FINISH_SKILL_ID_HEAD = "Original"; //オリジナルスキルはOriginalの文字から始まりたい…

        /// <summary> 連結先パーティ対象(2人)のスキル名 </summary>
        public const string LINK_SKILL_MEMBER_TWO = "TWO";
        /// <summary> 連結先パーティ対象(3人)のスキル名 </summary>
        public const string LINK_SKILL_MEMBER_THREE = "THREE";
        /// <summary> 連結先パーティ対象(全員)のスキル名 </summary>
        public const string LINK_SKILL_MEMBER_ALL = "ALL";

        public const string SEQUENCE_PARAM_STRING_NONE = "-";

        public const string SEQUENCE_CONTROL_USER = "User";
        public const string SEQUENCE_CONTROL_MEMBER = "Member";
        /// <summary>
        /// Keys are the enum members' ToString names, so a string from sequence data picks its
        /// filter by exact, case-sensitive name match under the default comparer. Only these four
        /// filter types can be reached through this table; any other name is not found.
        /// </summary>
        public static readonly Dictionary<string, ScreenColorController.FilterType> SEQUENCE_COLOR_FILTER_TYPE_DIC = new Dictionary<string, ScreenColorController.FilterType>()
        {
            { ScreenColorController.FilterType.Mono.ToString(), ScreenColorController.FilterType.Mono },
            { ScreenColorController.FilterType.Sepia.ToString(), ScreenColorController.FilterType.Sepia },
            { ScreenColorController.FilterType.HigherContrast.ToString(), ScreenColorController.FilterType.HigherContrast },
            { ScreenColorController.FilterType.NavyOnly.ToString(), ScreenColorController.FilterType.NavyOnly },
        };

        /// <summary> 当たり判定フレーム同期できない場合の同期方法：前回の判定枠で同期 </summary>
        public const string BATTLE_COLLISION_MANAGE_PARAM_NONE = "none";
        /// <summary>当たり判定効果元で付与するエレメント指定 前回エレメントで付与する</summary>
        public const string BATTLE_COLLISION_ELEMENT_PREVIOUS = "Previous";
        /// <summary>当たり判定効果元で付与するエレメント指定 ランダムでエレメントを付与する。</summary>
        public const string BATTLE_COLLISION_ELEMENT_RANDOM = "Random";

        /// <summary>バフ・デバフ効果時間override専用の効果時間 -1</summary>
        public const string BUFF_DEBUFF_OVERRIDE_VALUE_TIME = "-1";
        /// <summary>同じバフ・デバフ効果重複判定専用のevent_efficacy_time -1</summary>
        public const string BUFF_DEBUFF_OVERLAP_JUDGE_REMOVE_TIME = "-1";
        /// <summary>当たり判定効果ForceChaseAttackTargetで物理攻撃を強制する値</summary>
        public const string BUFF_CHASE_ATTACK_FORCE_PHYSICAL_DAMAGE_VALUE = "-1";
        /// <summary>当たり判定効果ForceChaseAttackTargetで魔法攻撃を強制する値</summary>
        public const string BUFF_CHASE_ATTACK_FORCE_MAGICAL_DAMAGE_VALUE = "-2";

        /// <summary>バフが敵に使用者の攻撃に追加するコリジョンを作成するためのスキルID</summary>
        public const string SKILL_ID_BUFF_CREATE_COLLISION = "SKL_BUFF_CREATE_COL";
        /// <summary>先制攻撃を行う際の使用スキルID</summary>
        public const string SKILL_ID_PREEMPT_ATTACK = "SKL_PREEMPT_ATTACK";
        /// <summary>タグからバフ・デバフのタグ付けを行えないスキルの設置品ID</summary>
        public const string SETSUNA_ID_ITEM_NOT_CONSUME = "STN_COM_2000";

        /// <summary>特殊演出用NPCの一覧</summary>
        public static readonly string[] RESIDENT_NPC_CHARA_IDS = {
            NpcCharaID.NPC_JOULLER_MACHINE_L,
            NpcCharaID.NPC_JOULLER_MACHINE_R
        };
        public const string NPC_CHICKEN_ID = "CN_0008_0101";

        /// <summary>オート状態に関するEffectID</summary>
        public const string EFFECT_ID_SETSUNA_SYSTEM_AVAILABLE = "EFF_COM_000_01";
        public const string EFFECT_ID_SETSUNA_SYSTEM_SUCCESS = "EFF_COM_000_00";
        /// <summary>
        /// Pool sizes per resident effect, keyed by the two effect ID constants just above.
        /// Changing one of those IDs keeps this table consistent, while a new resident effect needs
        /// its own entry here. Both effects are given a pool of one instance.
        /// </summary>
        public static readonly Dictionary<string, int> RESIDENT_EFFECT_ID_POOL_NUM_DIC = new Dictionary<string, int>
        {
            { EFFECT_ID_SETSUNA_SYSTEM_AVAILABLE, 1 },
            { EFFECT_ID_SETSUNA_SYSTEM_SUCCESS, 1 },
        };
        /// <summary>キャラ入れ替えEffectID</summary>
        public const string EFFECT_ID_MEMBER_CHANGE = "EFF_COM_000_06";
        /// <summary>NPC無人機体ダメージEffectID</summary>
        public const string EFFECT_ID_MACHINE_DAMAGE_LIGHT = "EFF_COM_000_09";
        /// <summary>NPC(敵)獣系エネミー沈黙時エフェクト</summary>
        public const string EFFECT_ID_ENEMY_DEAD_ANIMAL = "EFF_COM_000_10";
        /// <summary>NPC(敵)メカ系エネミー沈黙時エフェクト</summary>
        public const string EFFECT_ID_ENEMY_DEAD_MACHINE = "EFF_COM_000_11";

        /// <summary>特殊敵獣系ボス沈黙時EffectID</summary>
        public const string EFFECT_ID_BOSS_DEAD_ANIMAL = "EFF_BSCOM_011_01";
        /// <summary>特殊敵メカ系ボス沈黙時EffectID</summary>
        public const string EFFECT_ID_BOSS_DEAD_MACHINE = "EFF_BSCOM_011_00";

        /// <summary>「連携」スキルキャンセルS</summary>
        public const string EFFECT_ID_RESURRECTION = "EFF_HIT_008_17";

        /// <summary>敵獣IDホーンカレント・コトン以外触れないように</summary>
        public const string HORN_ENEMY_ID = "EB_FROG_01";
        /// <summary>
        /// The horn enemy's node names come in active/inactive pairs for each element (fire, water,
        /// thunder). Keep each pair in step when renaming, because one element's node switches by
        /// these two names.
        /// </summary>
        public const string HORN_FIRE_ON_NODE = "body3_active";
        public const string HORN_FIRE_OFF_NODE = "body3_disactive";
        public const string HORN_WATER_ON_NODE = "body2_active";
        public const string HORN_WATER_OFF_NODE = "body2_disactive";
        public const string HORN_THUNDER_ON_NODE = "body1_active";
        public const string HORN_THUNDER_OFF_NODE = "body1_disactive";

        /// <summary> ダメージモーションを設定するアニメーションイベントをスキップする敵ID </summary>
        public const string DAMAGE_MOTION_NOT_PLAY_ENEMY_ID = "EB_URAS_01";

        /// <summary>モード切替SkillId 敵1</summary>
        public const string MODE_CHANGE_SKILL_ID_1 = "SKL_BS16_104_1";

        /// <summary>モード切替SkillId 敵2</summary>
        public const string MODE_CHANGE_SKILL_ID_2 = "SKL_BS16_110_1";

        /// <summary>モード切替対象のVEBS</summary>
        public const string MODE_CHANGE_ENEMY_ID = "EB_URA3_01";

        /// <summary>強制チュートリアル条件テーブル</summary>
        public static readonly Dictionary<string, BattleForceTutorial> FORCE_TUTORIAL_DIC = new Dictionary<string, BattleForceTutorial>()
        {
            { BattleForceTutorialType.animation_speed.ToString(), BattleForceTutorial.animation_speed },
            { BattleForceTutorialType.operation_help.ToString(), BattleForceTutorial.operation_help },
            { BattleForceTutorialType.setsuna_help.ToString(), BattleForceTutorial.setsuna_help },
            { BattleForceTutorialType.longpress_help.ToString(), BattleForceTutorial.longpress_help },
        };

        /// <summary> モード切替を行う時の残りHPパーセント1 </summary>
        public const int MODE_CHANGE_HP_RATIO_1 = 75;

        /// <summary> モード切替を行う時の残りHPパーセント2 </summary>
        public const int MODE_CHANGE_HP_RATIO_2 = 25;

        /// <summary> EBのカウントダウン行うターン数テーブル </summary>
        public static readonly Dictionary<string, int> COUNT_DOWN_TURN_ENEMY_DIC = new Dictionary<string, int>()
        {
            { EnemyBattleID.EB_WLK_01, 3 },
        };

        /// <summary>ループ再生してよいSE一覧</summary>
        public static readonly string[] SE_LOOP_PLAY_IDS = new string[] {
            SoundSePath.BATTLE_LOOP_01_SE_PATH,
            SoundSePath.BATTLE_LOOP_02_SE_PATH,
            SoundSePath.BATTLE_LOOP_03_SE_PATH,
            SoundSePath.BATTLE_LOOP_04_SE_PATH,
            SoundSePath.BATTLE_LOOP_05_SE_PATH,
        };

        /// <summary>被ダメ時ボイス再生の間隔</summary>
        public const float VOICE_DAMAGE_BETWEEN_NEED_TIME = 1f;

        /// <summary>CP0008ヘルメットありの時ボイス語尾</summary>
        public const string VOICE_CP0008_HELMET_ON_TAIL = "_a";

        /// <summary>CP0008ヘルメットなしの時ボイス語尾</summary>
        public const string VOICE_CP0008_HELMET_OFF_TAIL = "_b";

        /// <summary>ピンチボイスを鳴らすべき敵の残りHP割合</summary>
        public const int VOICE_ENEMY_DAMAGE_PINCH_RATIO = 30;

        /// <summary>形態変化ボイスを鳴らすべき敵の残りHP割合</summary>
        public const int VOICE_ENEMY_DAMAGE_CHANGE_TAUNT_RATIO = 20;

        /// <summary>敵の技間ボイスを鳴らすまでのスキル未使用時間</summary>
        public const float VOICE_TAUNT_NO_ACTION_NEED_SEC = 6f;

        /// <summary>戦闘後会話を行わないグループID</summary>
        public static readonly List<string> VOICE_RESULT_UNPLAY_GROUP_ID = new List<string>()
        {
            JobSystemVoice.CP0089_WIN_01
        };

        /// <summary>ボイスを強制停止させるコールド敵グループ1</summary>
        public static readonly List<string> VOICE_LAST_01_ENEMY_GROUP_ID = new List<string>()
        {
            JobEnemy.EB_COL_ALI4,
            JobEnemy.EB_COL_ALI5,
        };

        /// <summary>ボイスを強制停止させるコールド敵グループ2</summary>
        public static readonly List<string> VOICE_LAST_02_ENEMY_GROUP_ID = new List<string>()
        {
            JobEnemy.EB_COL_RIN2,
            JobEnemy.EB_COL_MIK2,
        };

        /// <summary>
        /// 敵沈黙時に敵の影が戦闘画面よりもアルファ値が低いタイミングで発生していたため
        /// エネミーBの沈黙開始時に影に対してoverrideFadeTimeを指定していたが、
        /// 任意の秒数前に設定出来るように、開始秒数も指定できるようにした。
        /// （影が見えていないことが保証できるタイミングを確認して設定）
        /// </summary>
        public static readonly Dictionary<string, float> ENEMY_B_DEATH_START_SHADOW_FADE_DIC = new Dictionary<string, float>()
        {
            { JobEnemy.EB_TBA01_B, 0.5f },        // レイドアタッカー・メングリア・バトロイド
            { JobEnemy.EB_TBM01_B, 0.5f },        // レイドアタッカー・メングリア・マシン
            { JobEnemy.EB_TBA03_B, 0.8f },        // レイドアタッカー・グラバムハンド・バトロイド
            { JobEnemy.EB_TBM03_B, 0.8f },        // レイドアタッカー・グラバムハンド・マシン
            { JobEnemy.EB_TBA05_B, 0.32f },       // レイドアタッカー・バグベアー・バトロイド
            { JobEnemy.EB_TBM05_B, 0.35f },       // レイドアタッカー・バグベアー・マシン
            { JobEnemy.EB_TBA06_B, 0.3f },        // レイドアタッカー・メカニコング・バトロイド
            { JobEnemy.EB_TBM06_B, 0.3f },        // レイドアタッカー・メカニコング・マシン
            { JobEnemy.EB_TBA07_B, 0.6f },        // レイドアタッカー・インパストリガー・バトロイド
            { JobEnemy.EB_TBM07_B, 0.6f },        // レイドアタッカー・インパストリガー・マシン
            { JobEnemy.EB_TBA08_B, 0.4f },        // レイドアタッカー・ハハロン・バトロイド
            { JobEnemy.EB_TBM08_B, 0.4f },        // レイドアタッカー・ハハロン・マシン
            { JobEnemy.EB_TBA09_B, 0.54f },       // レイドアタッカー・リトルガーディアン・バトロイド
            { JobEnemy.EB_TBA10_B, 0.64f },       // レイドアタッカー・デザートハマー・バトロイド
            { JobEnemy.EB_TBA11_B, 0.36f },       // レイドアタッカー・ザッカルラ・バトロイド
            { JobEnemy.EB_TBM11_B, 0.52f },       // レイドアタッカー・ザッカルラ・マシン
            { JobEnemy.EB_TBR03_B, 0.54f },       // レイドランナー・モギュア・バージョンⅡ
            { JobEnemy.EB_TBR04_B, 0.54f },       // レイドランナー・ビパル・ネルフェザード
            { JobEnemy.EB_TBR04_B_J4, 0.54f },    // レイドランナー・ビパル・ネルフェザード
            { JobEnemy.EB_TBR05_B, 0.56f },       // レイドランナー・ラエル・オブ・シルバニルⅤ
            { JobEnemy.EB_TBA12_B, 0.6f },        // レイドアタッカー・サージェイド・バトロイド
            { JobEnemy.EB_TBR06_B, 0.54f },       // レイドランナー・ビシリアス・マシン = ザ・ビクトリアス
            { JobEnemy.EB_TBA13_B, 0.64f },       // レイドアタッカー・スラハ・バトロイド
            { JobEnemy.EB_TBM13_B, 0.64f },       // レイドアタッカー・スラハ・マシン
            { JobEnemy.EB_TBR09_B, 0.64f },       // レイドランナー・リョウル・ザ・デザイア
            { JobEnemy.EB_TBA14_B, 0.7f },        // レイドアタッカー・ヒュージアルゴ・バトロイド
            { JobEnemy.EB_TBM14_B, 0.7f },        // レイドアタッカー・ヒュージアルゴ・マシン
            { JobEnemy.EB_TBD02_L_B, 0.3f },      // レイドディフェンダー・ファンギドラコ・ロード
            { JobEnemy.EB_TBR11_B, 0.5f },        // レイドランナー・リルルファング・バージョンⅡ
            { JobEnemy.EB_TBA15_B, 0.8f },        // レイドアタッカー・オデュッセイア・バトロイド
            { JobEnemy.EB_TBM15_B, 0.5f },        // レイドアタッカー・オデュッセイア・マシン
            { JobEnemy.EB_TBD03_L_B, 0.30f },     // レイドディフェンダー・フレイ・マスター
            { JobEnemy.EB_TBR12_B, 0.64f },       // レイドランナー・ロキア・ファング
            { JobEnemy.EB_FIESTA_A_B, 0.5f },     // イクリプスコロシアム・グレイシア戦用敵
            { JobEnemy.EB_SULEIS_A_B, 0.5f },     // イクリプスコロシアム・スライムスライサー戦用敵
            { JobEnemy.EB_ARONNAX_A_B, 0.5f },    // イクリプスコロシアム・エターナルロア戦用敵
            { JobEnemy.EB_TBA16_B, 0.5f },        // レイドアタッカー・ゴルドンファントム・バトロイド
            { JobEnemy.EB_TBR13_B, 0.5f },        // レイドアタッカー・メイヴ・リュヌ・ティール
            { JobEnemy.EB_TBM20_B, 0.5f },        // レイドアタッカー・ヤタ－ユヌギアル
            { JobEnemy.EB_TBA17_B, 0.5f },        // レイドアタッカー・フュリオスガーディー(バトロイド)
            { JobEnemy.EB_TBM17_B, 0.3f },        // レイドアタッカー・フュリオスガーディー(マシン)
            { JobEnemy.EB_FLORAN_A_B, 0.5f },     // クエストエネミー・フローラン（空中戦）大怯み後
            { JobEnemy.EB_EX_BAJI_KYL_B, 0.5f },  // レイドランナー・（期間限定）アウグスト・ペロワ
            { JobEnemy.EB_TBA18_B, 0.4f },        // レイドアタッカー・メキマンスター(バトロイド)
            { JobEnemy.EB_TBM18_B, 0.3f },        // レイドアタッカー・メキマンスター(マシン)
            { JobEnemy.EB_TBM19_B, 0.35f },       // レイドアタッカー・ルキウス
            { JobEnemy.EB_SEEKER_A_B, 0.5f },     // クエストエネミー・シーカー（空中戦）大怯み後
            { JobEnemy.EB_TBA21_B, 0.5f },        // レイドアタッカー・モグルライナー
            { JobEnemy.EB_TBR15_B, 0.5f },        // レイドランナー・コモド・ルサルカ
            { JobEnemy.EB_TBA23_B, 0.55f },       // レイドアタッカー・リトルガーディアン (フレアドレス)
            { JobEnemy.EB_SIENNA_PV, 0.3f },      // 時限イベント・シエンナ（戦闘画面PV用）
            { JobEnemy.EB_TBA22_B, 1f },          // レイドアタッカー・グランドマルス・バトロイド
            { JobEnemy.EB_TBM22_B, 1f },          // レイドアタッカー・グランドマルス・マシン
            { JobEnemy.EB_TBA24_B, 0.7f },        // レイドアタッカー・ドミナトール バトロイド
            { JobEnemy.EB_TBM24_B, 0.7f },        // レイドアタッカー・ドミナトール マシン
            { JobEnemy.EB_TBA25_B, 0.64f },       // レイドアタッカー　ベラスコルン バトロイド
            { JobEnemy.EB_TBR19_B, 0.64f },       // レイドランナー・マーキュリー・フロストアームズ
            { JobEnemy.EB_ARI_001_B, 0.6f },      // レイドランナー・ファフナー・ダーク
            { JobEnemy.EB_TBA26_B, 0.56f },       // レイドアタッカー・デラガルマ		バトロイド
            { JobEnemy.EB_TBR22_B, 0.52f },       // レイドランナー・グルガスフォーランスver2
            { JobEnemy.EB_TBD07_L_B, 0.52f },     // レイドランナー・レスリー・クローザーv2
            { JobEnemy.EB_TBA28_B, 0.64f },       // レイドアタッカー・エレファックス　バトロイド
            { JobEnemy.EB_TBM28_B, 0.52f },       // レイドアタッカー・エレファックス　マシン
            { JobEnemy.EB_TBA27_B, 0.42f },       // レイドアタッカー・フレイディクター　バトロイド
            { JobEnemy.EB_TBM27_B, 0.32f },       // レイドアタッカー・フレイディクター　マシン
            { JobEnemy.EB_TBA29_B, 0.38f },       // レイドアタッカー・バーナウルフ　バトロイド
        };

        /// <summary>エターナルカラミティの撃破時獲得枚数(素の敵獣の数値)</summary>
        public static readonly Dictionary<string, int> COLOSSEUM_ENEMY_EXP_DIC = new Dictionary<string, int>()
        {
            { JobEnemy.EB_FIESTA_A, 30 },
            { JobEnemy.EB_SUSTAINA_A, 30 },
            { JobEnemy.EB_SULEIS_A, 30 },
            { JobEnemy.EB_ARONNAX_A, 30 },
        };

        // スキルの使用用途を取得する拡張メソッド
        public static bool IsTargetSkill(this MstSkillData.Param self, SkillSelectTarget checkTarget)
        {
            // A null skill counts as not matching any target, so callers can pass an unresolved
            // master-data entry without a separate check.
            if (self == null)
            {
                return false;
            }
            // The stored m_selectTarget is an int, so the enum is cast to int for the comparison.
            // An int that is not a defined SkillSelectTarget simply never matches.
            return self.m_selectTarget == (int)checkTarget;
        }

        // 全体スキルかどうかを取得する拡張メソッド
        public static bool IsAnyAllTargetSkill(this MstSkillData.Param self, BattleCharacter userChara = null)
        {
            // self must not be null here. The int is cast to SkillSelectTarget without checking
            // that it is defined; an undefined value reaches the switch below and returns false.
            SkillSelectTarget selectTarget = (SkillSelectTarget)self.m_selectTarget;
            // Delegates to the SkillSelectTarget overload so both entry points share one rule set,
            // and passes the user character through for the funnel case.
            return IsAnyAllTargetSkill(selectTarget, userChara);
        }

        /// <summary>
        /// 全体を対象にしているスキルかどうか
        /// </summary>
        public static bool IsAnyAllTargetSkill(this SkillSelectTarget selectTarget, BattleCharacter userChara = null)
        {
            // This target is checked before the switch because its answer depends on the user, not
            // on the target type alone. With usableFunnelNum 2 and LIVE_PARTY_USE_FUNNEL_NEED_NUM
            // 2 it counts as all-target. With 1, or with no character passed, it counts as
            // single-target.
            if (selectTarget == SkillSelectTarget.LivePartyUseFunnel)
            {
                // ライブパーティ複数回の場合はライブパーティの特殊攻撃レベル判定が必要になるので、引数でキャラクターを渡す必要がある
                if (userChara != null && userChara.usableFunnelNum >= LIVE_PARTY_USE_FUNNEL_NEED_NUM)
                {
                    return true;
                }
                return false;
            }

            // Any target type not listed in this switch, including single-target types, falls
            // through to false.
            switch (selectTarget)
            {
                case SkillSelectTarget.LivePartyAll:    // 味方の生きている対象全員
                case SkillSelectTarget.DeadPartyAll:    // 味方の死んでいる対象全員
                case SkillSelectTarget.LiveDeadPartyAll:    // 味方の生き死に関わらないの対象全員
                case SkillSelectTarget.LiveRivalAll:    // 敵の生きている対象全員
                // Counts as all-target even though it also includes the user alongside all living
                // rivals.
                case SkillSelectTarget.SelfAndLiveRivelAll:    // 「敵の生きている対象全員」と「自分」
                case SkillSelectTarget.LiveAll: // 生きている対象
                case SkillSelectTarget.DeadAll: // 死んでいる対象
                case SkillSelectTarget.LiveDeadAll: // 生死問わない対象
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// バトル内で使用可能なスキルか
        /// </summary>
        public static bool IsUsableBattleSkill(this MstSkillData.Param self)
        {
            // The stored int is cast to SkillUsablePlace; only Battle and All pass. Any other
            // value, defined or not, makes the skill unusable in battle.
            SkillUsablePlace usablePlace = (SkillUsablePlace)self.m_usablePlace;
            if (usablePlace == SkillUsablePlace.Battle || //バトル画面のみ
                usablePlace == SkillUsablePlace.All) //すべて
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 参照している当たり判定の予測リストを取得する。
        /// </summary>
        public static List<MstBattleCollisionData.ValueParam> GetSkillCollisionValueParamList(this MstSkillData.Param self)
        {
            // Starts as null and stays null if no collision slot resolves to master data. Callers
            // therefore receive null rather than an empty list in that case.
            List<MstBattleCollisionData.ValueParam> result = null;
            // m_collisionId must be non-null. Slots are walked in order, so the returned list
            // holds each collision's value params in slot order.
            for (int i = 0; i < self.m_collisionId.Length; i++)
            {
                // Empty or null slots are allowed in the ID array and are skipped rather than
                // looked up.
                if (string.IsNullOrEmpty(self.m_collisionId[i]))
                {
                    continue;
                }
                // Each ID is resolved through the master data; an ID with no matching entry gives
                // null and contributes nothing.
                MstBattleCollisionData.Param collisionData = MasterDataManager.instance.GetBattleCollisionData(self.m_collisionId[i]);
                if (collisionData != null)
                {
                    // The return value is assigned back because result begins as null, so the
                    // helper's result is what carries the growing list forward.
                    result = result.SafeAddRange(collisionData.m_valueParamList);
                }
            }
            // The result may be null. The Is*Skill checks below treat null and empty alike through
            // IsNullOrEmpty.
            return result;
        }

        /// <summary>
        /// 当たり判定データから参照しているエフェクト名の一覧を取得する。
        /// エフェクト名が重複している場合は、到着数で加算する。
        /// </summary>
        public static Dictionary<string, int> GetSkillCollisionEffectNameAndCountDic(this MstSkillData.Param self, int skillUseMemberCount)
        {
            // A null skill returns null instead of an empty dictionary, the same as when no
            // collision yields an effect name. Callers must check for null.
            if (self == null)
            {
                return null;
            }
            // The dictionary is created only when the first effect name is found, with an initial
            // capacity of 32, so a skill that references no effects allocates nothing.
            Dictionary<string, int> dic = null;
            // Each slot can add a use effect once and a hit effect for each of its value params.
            // Counts for the same effect name are merged across all slots.
            for (int i = 0; i < self.m_collisionId.Length; i++)
            {
                if (string.IsNullOrEmpty(self.m_collisionId[i]))
                {
                    continue;
                }
                MstBattleCollisionData.Param collisionData = MasterDataManager.instance.GetBattleCollisionData(self.m_collisionId[i]);
                // Collision IDs missing from the master data are skipped without error.
                if (collisionData == null)
                {
                    continue;
                }
                //使用時演出
                if (!collisionData.m_baseParam.m_effectId.IsNullOrEmpty())
                {
                    // The use effect counts once per member using the skill, with no hit
                    // multiplier.
                    MstEffectData.Param paramData = MasterDataManager.instance.GetEffectData(collisionData.m_baseParam.m_effectId, true);
                    // Entries without an effect name are ignored, so only effects that actually
                    // name an asset are counted.
                    if (paramData != null && !paramData.m_effectName.IsNullOrEmpty())
                    {
                        if (dic == null) dic = new Dictionary<string, int>(32);
                        // The same effect name can come from several collisions or from both a use
                        // and a hit effect, so existing counts are increased instead of replaced.
                        if (dic.ContainsKey(paramData.m_effectName))
                        {
                            // Example: with skillUseMemberCount 3, two collisions sharing one
                            // use-effect name give 3 + 3 = 6 for that name.
                            dic[paramData.m_effectName] += skillUseMemberCount;
                        }
                        else
                        {
                            dic.Add(paramData.m_effectName, skillUseMemberCount);
                        }
                    }
                }

                //ヒット演出
                if (!collisionData.m_valueParamList.IsNullOrEmpty())
                {
                    // Each value param may name its own hit effect, so one collision can add
                    // several different effect names.
                    for (int j = 0; j < collisionData.m_valueParamList.Count; j++)
                    {
                        if (!collisionData.m_valueParamList[j].m_hitEffectId.IsNullOrEmpty())
                        {
                            // The hit effect is looked up the same way as the use effect, by its
                            // ID in the effect master data.
                            MstEffectData.Param paramData = MasterDataManager.instance.GetEffectData(collisionData.m_valueParamList[j].m_hitEffectId, true);
                            if (paramData != null && !paramData.m_effectName.IsNullOrEmpty())
                            {
                                //最大ヒット数が設定されていない場合は一回として処理を作成
                                int maxHitNum = collisionData.m_valueParamList[j].m_maxHitNum.ToInt();
                                // An unset or non-positive max hit count is treated as a single
                                // hit. Without this, the effect would be counted as zero and get
                                // no instances.
                                if (maxHitNum <= 0) maxHitNum = 1;
                                if (dic == null) dic = new Dictionary<string, int>(32);
                                if (dic.ContainsKey(paramData.m_effectName))
                                {
                                    // Hit effects scale by both hits and users. Example: maxHitNum
                                    // 4 and skillUseMemberCount 3 add 12. If the same name already
                                    // has 3 from a use effect, the total becomes 15.
                                    dic[paramData.m_effectName] += maxHitNum * skillUseMemberCount;
                                }
                                else
                                {
                                    // First sighting of this hit effect: the count starts at hits
                                    // times users. A max hit count of 0 is read as 1, which gives
                                    // 1 × 3 = 3.
                                    dic.Add(paramData.m_effectName, maxHitNum * skillUseMemberCount);
                                }
                            }
                        }
                    }
                }
            }
            // Maps each effect name to how many times it may be needed for one use of the skill,
            // summed over every collision.
            return dic;
        }

        /// <summary>
        /// 当たり判定のヒットSEパックリストを返す
        /// </summary>
        public static List<string> GetSkillCollisionSePackList(this MstSkillData.Param self)
        {
            // A null skill gives null, which callers must handle the same as a skill with no hit
            // SE packs.
            if (self == null)
            {
                return null;
            }
            // Built lazily and left null when nothing is found. Entries are appended once per
            // value param, and no duplicate check happens here, so a pack used by several value
            // params can appear more than once.
            List<string> hitSePack = null;
            for (int i = 0; i < self.m_collisionId.Length; i++)
            {
                if (string.IsNullOrEmpty(self.m_collisionId[i]))
                {
                    continue;
                }
                // A collision that is missing, or that has no value params, cannot hold a hit SE
                // pack and is skipped.
                MstBattleCollisionData.Param collisionData = MasterDataManager.instance.GetBattleCollisionData(self.m_collisionId[i]);
                if (collisionData == null || collisionData.m_valueParamList.IsNullOrEmpty())
                {
                    continue;
                }
                for (int j = 0; j < collisionData.m_valueParamList.Count; j++)
                {
                    // Only value params that name a pack are collected; empty entries are left
                    // out, so the list never contains empty names from this loop.
                    if (!collisionData.m_valueParamList[j].m_hitSePack.IsNullOrEmpty())
                    {
                        // The result is assigned back because hitSePack begins as null.
                        hitSePack = hitSePack.SafeAdd(collisionData.m_valueParamList[j].m_hitSePack);
                    }
                }
            }
            return hitSePack;
        }

        /// <summary>
        /// 参照している当たり判定にダメージタイプの当たり判定が含まれているのか判定する。
        /// </summary>
        public static bool IsDamageSkill(this MstSkillData.Param self)
        {
            // The full value-param list is rebuilt from the master data on every call. Calling
            // several Is*Skill checks in a row repeats the same lookups.
            List<MstBattleCollisionData.ValueParam> dataList = self.GetSkillCollisionValueParamList();
            // No resolvable collisions, or collisions without value params, mean the skill is not
            // a damage skill.
            if (dataList.IsNullOrEmpty())
            {
                return false;
            }
            // FindIndex returns -1 when nothing matches, so a result of zero or more means at
            // least one value param satisfies the damage predicate.
            return dataList.FindIndex(IsDamageTypeCollision) >= 0;
        }
        /// <summary>
        /// 参照している当たり判定に物理攻撃コリジョンタイプの当たり判定が含まれているか確認する
        /// </summary>
        public static bool IsPhysicalDamageSkill(this MstSkillData.Param self)
        {
            // Same pattern as IsDamageSkill, but each value param is tested with the
            // physical-damage predicate.
            List<MstBattleCollisionData.ValueParam> dataList = self.GetSkillCollisionValueParamList();
            if (dataList.IsNullOrEmpty())
            {
                return false;
            }
            // True as soon as any one value param matches, even if the skill's other collisions
            // are of a different kind.
            return dataList.FindIndex(IsPhysicalDamageCollision) >= 0;
        }

        /// <summary>
        /// 参照している当たり判定に魔法攻撃コリジョンタイプの当たり判定が含まれているか確認する
        /// </summary>
        public static bool IsMagicalDamageSkill(this MstSkillData.Param self)
        {
            // The magical-damage check follows the same steps, so one skill can be both physical
            // and magical if its collisions mix the two.
            List<MstBattleCollisionData.ValueParam> dataList = self.GetSkillCollisionValueParamList();
            if (dataList.IsNullOrEmpty())
            {
                return false;
            }
            // Any single value param passing the magical predicate is enough for true.
            return dataList.FindIndex(IsMagicalDamageCollision) >= 0;
        }

        /// <summary>
        /// 参照している当たり判定に特殊攻撃コリジョンタイプの当たり判定が含まれているか確認する
        /// </summary>
        public static bool IsSpecialDamageSkill(this MstSkillData.Param self)
        {
            // The special-damage check builds the same value-param list and tests it with its own
            // predicate.
            List<MstBattleCollisionData.ValueParam> dataList = self.GetSkillCollisionValueParamList();
            if (dataList.IsNullOrEmpty())
            {
                return false;
            }
            // A result of zero or more means some value param satisfied the special-damage
            // predicate.
            return dataList.FindIndex(IsSpecialDamageCollision) >= 0;
        }

        /// <summary>
        /// 参照している当たり判定に固定ダメージコリジョンタイプの当たり判定が含まれているか確認する
        /// </summary>
        public static bool IsFixDamageSkill(this MstSkillData.Param self)
        {
            // The fixed-damage check uses the same list and the same empty handling as the other
            // damage checks.
            List<MstBattleCollisionData.ValueParam> dataList = self.GetSkillCollisionValueParamList();
            if (dataList.IsNullOrEmpty())
            {
                return false;
            }
            // True when any value param satisfies the fixed-damage predicate.
            return dataList.FindIndex(IsFixDamageCollision) >= 0;
        }

        /// <summary>
        /// 参照している当たり判定に割合ダメージコリジョンタイプの当たり判定が含まれているか確認する
        /// </summary>
        public static bool IsRatioDamageSkill(this MstSkillData.Param self)
        {
            // The ratio-damage check also returns false for a skill without resolvable value
            // params.
            List<MstBattleCollisionData.ValueParam> dataList = self.GetSkillCollisionValueParamList();
            if (dataList.IsNullOrEmpty())
            {
                return false;
            }
            // True when any value param satisfies the ratio-damage predicate.
            return dataList.FindIndex(IsRatioDamageCollision) >= 0;
        }

        /// <summary>
        /// 参照している当たり判定に回復が含まれているのか判定する。
        /// </summary>
        public static bool IsHealSkill(this MstSkillData.Param self)
        {
            // The heal check uses the same value-param list; a skill can be both a damage and a
            // heal skill when its collisions mix types.
            List<MstBattleCollisionData.ValueParam> dataList = self.GetSkillCollisionValueParamList();
            if (dataList.IsNullOrEmpty())
            {
                return false;
            }
            // True when any value param satisfies the heal-type predicate.
            return dataList.FindIndex(IsHealTypeCollision) >= 0;
        }

        /// <summary>
        /// HP回復効果があるスキルかどうか
        /// </summary>
        public static bool IsHealHpSkill(this MstSkillData.Param self)
        {
            // The narrower HP-heal check starts from the same list.
            List<MstBattleCollisionData.ValueParam> dataList = self.GetSkillCollisionValueParamList();
            if (dataList.IsNullOrEmpty())
            {
                return false;
            }
            // Both predicates must hold on the same value param. A skill with one heal collision
            // and a separate HP-typed collision that is not a heal does not qualify.
            return dataList.FindIndex(x => IsHealTypeCollision(x) && IsHealTypeHp(x)) >= 0;
        }
    }
}
