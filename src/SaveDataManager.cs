/*
 * Holds the whole player save state in one singleton component and turns it to and from one
 * encrypted byte image. The state covers scalars, statistics, item lists, event slots, per-gimmick
 * structs, master-keyed dictionaries and config. Initialize rebuilds a fresh state from master
 * data, and the array accessors need it to have run; Load calls it first and then overwrites every
 * field. CreateSaveData first pulls live scene state (floor, vessels, NPC and enemy placement,
 * party) into fields. It then writes every field in a fixed order through SaveData, which appends
 * an MD5 hash and encrypts; Load and LoadHeader read that same order back through LoadData.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Garveto
{
    /// <summary>
    /// One component per GameObject; the rest of the game, and several methods below, reach it
    /// through SingletonMonoBehaviour&lt;SaveDataManager&gt;.instance.
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class SaveDataManager : SingletonMonoBehaviour<SaveDataManager>
    {
        // ================================================================ //
        //  定数
        // ================================================================ //

        // MARK: - 定数

        /// <summary>
        /// SaveDataVersion
        /// </summary>
        private enum SaveDataVersion : uint
        {
            /// <summary>
            /// Only Version_Now is accepted. Load rejects any other stored value and LoadHeader
            /// marks it invalid, so the other members only name values and drive no conversion.
            /// </summary>
            Version_20171421 = 20170421,
            Version_20170508 = 20170508,
            Version_20170531 = 20170531,
            Version_20170620 = 20170620,
            Version_20170703 = 20170703,
            Version_20170711 = 20170711,
            Version_20170712 = 20170712,
            Version_20170721 = 20170721, // 2017. 7.21

            /// <summary>
            /// Serialized as the first four bytes of every game save. Change it together with any
            /// change to the field order in CreateSaveData and Load; otherwise old images would
            /// pass the version check and be read against the new layout.
            /// </summary>
            Version_Now = Version_20170721
        }

        /// <summary>
        /// SystemConfigSaveDataVersion
        /// </summary>
        private enum SystemConfigSaveDataVersion : uint
        {
            /// <summary>
            /// Version tag for the separate display-settings image built by
            /// CreateSystemConfigSaveData; LoadSystemConfigSaveData accepts only Version_Now.
            /// </summary>
            Version_20171002 = 20171002, // 2017.10. 2

            Version_Now = Version_20171002
        }

        /// <summary>
        /// サブイベント用ビットフラグ
        /// </summary>
        [System.Flags]
        private enum SubEventFlag : int
        {
            /// <summary>
            /// Bit 0 of a sub-event slot in the event array. The progress counter lives in bits 16
            /// and up, so the flag bits and the progress never overlap.
            /// </summary>
            Running = 1,
            /// <summary>
            /// Bit 1 of the same slot. Example: a slot value of 3 reads as both running and clear,
            /// and 2 reads as clear only.
            /// </summary>
            Clear = 2,
        }

        /// <summary>
        /// オリジナルコマンド最大
        /// </summary>
        private const int ORIGINAL_COMMAND_MAX = 100;

        /// <summary>
        /// 敵最大
        /// </summary>
        private const int ENEMY_MAX = 250;

        /// <summary>
        /// ショップ最大
        /// </summary>
        private const int SHOP_MAX = 40;

        /// <summary>
        /// ショップアイテム最大
        /// </summary>
        private const int SHOP_ITEM_MAX = 630;

        /// <summary>
        /// アイテム情報最大
        /// </summary>
        private const int ITEM_INFORMATION_MAX = 1520;

        /// <summary>
        /// エリア情報最大
        /// </summary>
        private const int AREA_INFORMATION_MAX = 8;

        /// <summary>
        /// 床情報最大
        /// </summary>
        private const int FLOOR_INFORMATION_MAX = 200;

        /// <summary>
        /// アーティファクト最大
        /// </summary>
        private const int ARTIFACT_MAX = 200;

        /// <summary>
        /// レコード情報最大
        /// </summary>
        private const int RECORD_INFORMATION_MAX = 2000;

        /// <summary>
        /// ゲームTips情報最大
        /// </summary>
        private const int TIPS_INFORMATION_MAX = 100;

        /// <summary>
        /// レコード音声最大
        /// </summary>
        private const int RECORD_VOICE_MAX = 9;

        /// <summary>
        /// メモリー抽出最大
        /// </summary>
        private const int MEMORY_EXTRACTION_MAX = 80;

        /// <summary>
        /// アイテムボックス最大
        /// </summary>
        private const int ITEM_BOX_MAX = 150;

        /// <summary>
        /// 輝点情報最大
        /// </summary>
        private const int SHINING_POINT_MAX = 400;

        /// <summary>
        /// アーティファクトリリース最大
        /// </summary>
        private const int ARTIFACT_RELEASE_MAX = 64;

        /// <summary>
        /// セーブポイント最大
        /// </summary>
        private const int SAVE_POINT_MAX = 128;

        /// <summary>
        /// 扉最大
        /// </summary>
        private const int DOOR_MAX = 64;

        /// <summary>
        /// ブリッジ最大
        /// </summary>
        private const int BRIDGE_MAX = 32;

        /// <summary>
        /// エレベータ遷移最大
        /// </summary>
        private const int ELEVATOR_MAPJUMP_MAX = 32;

        /// <summary>
        /// ワープ遷移最大
        /// </summary>
        private const int WARP_MAPJUMP_MAX = 32;

        /// <summary>
        /// エレベータ最大
        /// </summary>
        private const int ELEVATOR_MAX = 32;

        /// <summary>
        /// 床最大
        /// </summary>
        private const int FLOOR_MAX = 16;

        /// <summary>
        /// 徘徊モブ最大
        /// </summary>
        private const int PATROL_MAX = 32;

        /// <summary>
        /// 障害物最大
        /// </summary>
        private const int OBSTACLE_MAX = 32;

        /// <summary>
        /// 青銅像最大
        /// </summary>
        private const int BRONZE_STATUE_MAX = 16;

        /// <summary>
        /// パネル最大
        /// </summary>
        private const int PANEL_MAX = 64;

        /// <summary>
        /// 釣りスポット最大
        /// </summary>
        private const int FISHING_MAX = 32;

        /// <summary>
        /// 落とし物最大
        /// </summary>
        private const int LOST_OBJECT_MAX = 90;

        /// <summary>
        /// 力場最大
        /// </summary>
        private const int FORCE_FIELD_MAX = 16;

        /// <summary>
        /// 敵消去最大
        /// </summary>
        private const int ENEMY_ERASER_MAX = 8;

        /// <summary>
        /// 破壊オブジェクト最大
        /// </summary>
        private const int DESTRUCTION_MAX = 128;

        /// <summary>
        /// ロストポイント最大
        /// </summary>
        private const int LOST_POINT_MAX = 40;

        /// <summary>
        /// NPCユニット最大
        /// </summary>
        private const int NPC_UNIT_MAX = 48;

        /// <summary>
        /// 敵配置リスト最大
        /// </summary>
        private const int ENEMY_PLACEMENT_LIST_MAX = 20;

        /// <summary>
        /// 敵ユニット最大
        /// </summary>
        private const int ENEMY_UNIT_MAX = 8;

        /// <summary>
        /// 霊核のサブリメーション保存数
        /// </summary>
        private const int SUBLIMATION_SAVE_MAX = 10;

        /// <summary>
        /// ★イベントフラグ：メインAスタート
        /// </summary>
        private const int EVENT_MAIN_MIN = 0;

        /// <summary>
        /// ★イベントフラグ：メインAエンド
        /// </summary>
        private const int EVENT_MAIN_MAX = 599;

        /// <summary>
        /// ★イベントフラグ：サブスタート
        /// </summary>
        private const int EVENT_SUB_MIN = 600;

        /// <summary>
        /// ★イベントフラグ：サブエンド
        /// </summary>
        private const int EVENT_SUB_MAX = 999;

        /// <summary>
        /// ★イベントフラグ：Genスタート
        /// </summary>
        private const int EVENT_GEN_MIN = 1000;

        /// <summary>
        /// ★イベントフラグ：Genエンド
        /// </summary>
        private const int EVENT_GEN_MAX = 1499;

        /// <summary>
        /// ★イベントフラグ：Foodスタート
        /// </summary>
        private const int EVENT_FOOD_MIN = 1500;

        /// <summary>
        /// ★イベントフラグ：Foodエンド
        /// </summary>
        private const int EVENT_FOOD_MAX = 1599;

        /// <summary>
        /// ★イベントフラグ：Countスタート
        /// </summary>
        private const int EVENT_CNT_MIN = 1600;

        /// <summary>
        /// ★イベントフラグ：Countエンド
        /// </summary>
        private const int EVENT_CNT_MAX = 1749;

        /// <summary>
        /// ★イベントフラグ：Artifactスタート
        /// </summary>
        private const int EVENT_ARTIFACT_MIN = 1750;

        /// <summary>
        /// ★イベントフラグ：Artifactエンド
        /// </summary>
        private const int EVENT_ARTIFACT_MAX = 1899;

        /// <summary>
        /// ★イベントフラグ：Tutorialスタート
        /// </summary>
        private const int EVENT_TUTORIAL_MIN = 1900;

        /// <summary>
        /// ★イベントフラグ：Tutorialエンド
        /// </summary>
        private const int EVENT_TUTORIAL_MAX = 1949;

        /// <summary>
        /// ★イベントフラグ：Patchスタート
        /// </summary>
        private const int EVENT_PATCH_MIN = 1950;

        /// <summary>
        /// ★イベントフラグ：Patchエンド
        /// </summary>
        private const int EVENT_PATCH_MAX = 1999;

        /// <summary>
        /// ★イベントフラグ：Freeスタート
        /// </summary>
        private const int EVENT_FREE_MIN = 2000;

        /// <summary>
        /// ★イベントフラグ：Freeエンド
        /// </summary>
        private const int EVENT_FREE_MAX = 2047;

        /// <summary>
        /// ★イベントフラグ：Chatスタート
        /// </summary>
        private const int EVENT_CHAT_MIN = 2048;

        /// <summary>
        /// ★イベントフラグ：Chatエンド
        /// </summary>
        private const int EVENT_CHAT_MAX = 4095;

        /// <summary>
        /// ★イベントフラグ：最大
        /// </summary>
        private const int EVENT_MAX = 4096;

        /// <summary>
        /// データサイズ
        /// </summary>
        private const int NAME_LENGTH               = 32; // プレイヤー名バイト数
        /// <summary>
        /// String widths in bytes inside the save image. SaveData.Add(string, size) truncates or
        /// zero-pads the UTF-8 bytes to exactly this size and LoadData.Get reads the same count
        /// back. Changing one width shifts every later field, and existing images then read
        /// wrongly. ID_LENGTH is the width of floor-passive keys, which are lost-point placement
        /// IDs.
        /// </summary>
        private const int ID_LENGTH                 = 16;
        private const int CHARACTER_ID_LENGTH       = 8;
        /// <summary>
        /// Also used by LoadHeader for the header's floor ID, so the header prefix and Load line up
        /// only while both use this width.
        /// </summary>
        private const int FLOOR_ID_LENGTH           = 16;
        private const int ENEMY_ID_LENGTH           = 10;
        private const int ARTIFACT_ID_LENGTH        = 12;
        private const int ITEM_ID_LENGTH            = 14;
        /// <summary>
        /// CreateSaveData writes sublimation IDs with this width and Load reads them with
        /// CHARACTER_ID_LENGTH. Both are 8, and the two must stay equal for the spritnite records
        /// to line up.
        /// </summary>
        private const int SUBLIMATION_ID_LENGTH     = 8;
        /// <summary>
        /// Width of each of the three special-effect IDs written per weapon record and per guard
        /// record.
        /// </summary>
        private const int SPECIAL_EFFECT_ID_LENGTH  = 8;
        /// <summary>
        /// The NPC placement block, always 48 records long, uses this width for the placement ID
        /// and the next one for the animation clip name.
        /// </summary>
        private const int NPC_PLACEMENT_ID_LENGTH   = 32;
        private const int NPC_ANIMATION_CLIP_NAME   = 16;
        /// <summary>
        /// Width of an enemy group's placement ID. SavePlacement takes that ID from the group
        /// GameObject's name, so longer names are cut to 18 bytes.
        /// </summary>
        private const int ENEMY_PLACEMENT_ID_LENGTH = 18;
        /// <summary>
        /// Width of each shop ID inside a shop item's flag table.
        /// </summary>
        private const int SHOP_ID_LENGTH            = 4;
        /// <summary>
        /// Width of a tips ID in the tips block; longer IDs are cut to this many bytes when
        /// written.
        /// </summary>
        private const int TIPS_ID_LENGTH            = 12;

        /// <summary>
        /// Length of the trailing buffer, which is written last before the hash. LoadHeader's
        /// offset of 16530 equals this 16375 plus the 16-byte hash plus the byte length of the
        /// config block. Changing this size or the config fields therefore moves the place where
        /// LoadHeader looks for the config.
        /// </summary>
        private const int TEMPORARY_BUFFER          = 16375;

        #region 非永続データ

        /// <summary>
        /// テンポラリバッファ
        /// </summary>
        private byte[] m_temporarySaveData;

        #endregion

        #region 汎用データ

        /// <summary>
        /// Written first by CreateSaveData. Nothing in this class reassigns it, so every image
        /// carries Version_Now.
        /// </summary>
        private uint m_version = (uint)SaveDataVersion.Version_Now; // セーブデータバージョン
        /// <summary>
        /// Play time in seconds, capped by the playTime setter. Item getTime, shining-point and
        /// fishing timers and lost-point times are all stamped from it.
        /// </summary>
        private long m_playTime = 0L;
        /// <summary>
        /// Set through gameTime, which wraps it into 0..240.
        /// </summary>
        private float m_gameTime;
        /// <summary>
        /// Initialize sets this to 100000 for a new game, and Load remaps one fixed value after
        /// reading.
        /// </summary>
        private int m_scenarioProgress = 0;
        /// <summary>
        /// Clamped to 0..99999999 by the money setter; money IDs passed to SubItem end up here.
        /// </summary>
        private int m_money = 0; // 所持金

        // MARK: - シーン
        private string m_floorId; // フロアID
        /// <summary>
        /// Changed only by SaveFloor, through the private setter, and by Load; Initialize resets it
        /// to 0.
        /// </summary>
        private int m_areaId = 0; // エリアID

        // MARK: - ゲーム
        private bool m_isClear = false; // クリアフラグ

        // MARK: - メインシーン
        private int m_mainSceneState; // MainSceneState
        /// <summary>
        /// Both scene-state values are plain ints, written and read without any validation.
        /// </summary>
        private int m_minimapState; // MinimapState
        private int m_cameraLockAreaIndex = 0; // カメラがロックされているエリア（0なら未ロック）
        /// <summary>
        /// Index into m_floorPassiveArray. The setter clamps it to 0..2, while Load writes the
        /// field straight from the file.
        /// </summary>
        private int m_floorPassiveIndex = 0;

        // MARK: - アイテムメニュー
        private ItemSort m_itemSort; // アイテムソート

        // MARK: - 機械装甲
        private MachineryState m_machineryState = MachineryState.Boarding; // 搭乗中
        /// <summary>
        /// Base maximum energy before bonuses; the machineryEnergyMax getter adds item and
        /// difficulty bonuses to this stored value.
        /// </summary>
        private int m_machineryEnergy = 0;
        private int m_machineryEnergyMax = 0;
        /// <summary>
        /// Kept non-negative by its setter; Initialize zeroes it and enables boost.
        /// </summary>
        private float m_machineryBoostTime = 0f;
        private bool m_machineryBoostEnable;
        /// <summary>
        /// Unlike boost time, the scan-time setter does not clamp.
        /// </summary>
        private float m_machineryScanTime = 0f;
        private bool m_machineryScanEnable;

        // MARK: - プレイヤー
        private Vector3 m_playerPosition = Common.VECTOR3_ZERO; // フィールドでのプレイヤーポジション
        /// <summary>
        /// Y rotation in degrees. Initialize sets 180, and SaveFloor copies the controlled
        /// character's Euler Y or an event override.
        /// </summary>
        private float m_playerRotY; // フィールドでのプレイヤーの向き


        // MARK: - パーティー情報
        public string[] m_playerName = new string[9];
        /// <summary>
        /// Party levels; SaveParty writes -1 for a character outside the party.
        /// </summary>
        public int[] m_playerLevel = new int[9];
        /// <summary>
        /// Holds -1 for characters outside the party. For the character with ID CP_0008, SaveParty
        /// stores event slot 2006's value here; SaveParty does not write this slot for other party
        /// members.
        /// </summary>
        public int[] m_playerParameter = new int[9];

        // MARK: - 統計情報
        private int m_totalExperience = 0; // 総獲得経験値
        /// <summary>
        /// Statistics counters. Their setters clamp, mostly to 0..999999, but Initialize and Load
        /// write the fields directly.
        /// </summary>
        private int m_totalMoney = 0; // 総獲得マルニ
        private int m_battleCount = 0; // 敵と戦った回数
        private int m_humanBattleActionCount = 0; // 人間の攻撃回数
        private int m_machineryBattleActionCount = 0; // 機械装甲の攻撃回数
        private int m_machineryKillCount = 0; // 機械装甲で倒した数
        private int m_setsunaKillCount = 0; // 刹那（キャシー）に倒された数
        private int m_maxHitCount = 0; // 最大ヒット数
        private int m_maxSimultaneousAttackCount = 0; // 最大同時攻撃数
        private int m_maxDamage = 0; // 最大与ダメージ
        private int m_weakAttackCount = 0; // 属性効果で倒した数
        private int m_criticalCount = 0; // しのぎで倒した数
        private int m_avoidCount = 0; // 被弾回避に成功した回数
        private int m_spritniteCreateCount = 0; // 霊核を作成した回数
        private int m_sublimationCount = 0; // マナサブリメーションをかけた回数
        private int m_setsunaSystemCount = 0; // 刹那システムを起動した回数
        private int m_counterCount = 0; // カウンターを成功させた数
        private int m_fishingCount = 0; // 釣りに行った回数
        private int m_shiningPointCount = 0; // 輝点にアクセスした回数
        private int m_artifactCreateCount = 0; // アーティファクトを作成した回数
        private int m_machineryMenuCount = 0; // 機械メニューを使用した回数
        private int m_foodCount = 0; // 食事をとった回数
        private int m_scanKillCount = 0; // 索敵で倒した数
        private int m_shopBuyMoney = 0; // ショップで購入した所持金
        private int m_shopSellMoney = 0; // ショップで売却した所持金
        private float m_fieldMoveDistance = 0f; // フィールドでの移動距離
        private float m_battleMoveDistance = 0f; // 戦闘中の移動距離
        /// <summary>
        /// These five accumulators, down to m_groundDamageTime, have no clamping setters.
        /// ActiveSceneChanged zeroes them on every active scene change.
        /// </summary>
        private float m_recoveryHpMoveDistance = 0f; // HP持続回復での移動距離
        private float m_recoveryMpMoveDistance = 0f; // MP持続回復での移動距離
        private float m_debuffSlipMoveDistance = 0f; // デバフロストでの移動距離
        private float m_groundDamageDistance = 0f; // 消滅の地盤での継続ダメージでの移動距離
        private float m_groundDamageTime = 0f; // 消滅の地盤での継続ダメージでの経過時間

        #endregion

        #region NEWゲーム期間

        // ◆フラグ系
        private Event[] m_eventArray;               // イベント用フラグ

        // MARK: - オブジェクト系
        private ItemBox[] m_itemBoxArray;           // アイテムボックス
        /// <summary>
        /// Each gimmick array below is allocated at its _MAX length by Initialize and is null
        /// before that. Slots are addressed by the number after the last underscore of a placement
        /// ID, via GetSaveDataIndex. Example: an ID ending in "_0012" uses slot 12.
        /// </summary>
        private ShiningPoint[] m_shiningPointArray; // 輝点
        private ArtifactRelease[] m_artifactReleaseArray; // リリースアーティファクト
        private SavePoint[] m_savePointArray;       // セーブポイント
        private Door[] m_doorArray;                 // ドア
        private Bridge[] m_bridgeArray;             // ブリッジ
        private ElevatorMapJump[] m_elevatorMapJumpArray; // エレベータ遷移ギミック
        private WarpMapJump[] m_warpMapJumpArray;   // ワープギミック
        private Elevator[] m_elevatorArray;         // エレベータ
        private Floor[] m_floorArray;               // 舞台装置の床
        private Patrol[] m_patrolArray;             // 徘徊モブ
        private Obstacle[] m_obstacleArray;         // 障害物
        private BronzeStatue[] m_bronzeStatueArray; // 青銅像
        private Panel[] m_panelArray;               // パネル
        private Fishing[] m_fishingArray;           // 釣りスポット
        private LostObject[] m_lostObjectArray;     // 落とし物
        private ForceField[] m_forceFieldArray;     // 力場
        private EnemyEraser[] m_enemyEraserArray;  // 敵消去ギミック
        private Destruction[] m_destructionArray;   // 破壊オブジェクト
        private LostPoint[] m_lostPointArray;       // ロストポイント
        private MemoryExtraction[] m_memoryExtractionArray; // メモリー抽出フラグ
        /// <summary>
        /// Three selectable passive lists. floorPassiveIndex picks the active one, and each list
        /// maps lost-point placement IDs to an enabled flag.
        /// </summary>
        private FloorPassive[] m_floorPassiveArray; // アーティファクトパッシブ有効無効リスト

        // MARK: - 陸空
        private Ship m_ship; // 船
        /// <summary>
        /// Ship and airship keep a position and heading. Initialize gives them fixed start values,
        /// and SaveShip and SaveAirship refresh them from the scene.
        /// </summary>
        private Airship m_airship; // 飛空艇

        // MARK: - その他
        private Food m_food; // 食事系効果
        /// <summary>
        /// Snapshot of NPC and enemy positions taken by SavePlacement. It is written near the end
        /// of the image and rebuilt by Load.
        /// </summary>
        private Placement m_placement;

        #endregion

        #region マスターデータ

        /// <summary>
        /// プレイヤーパラメーターリスト。キャラクターのパラメーター一覧です。
        /// </summary>
        private List<PlayerParameter> m_playerParameterList = new List<PlayerParameter>(9);

        /// <summary>
        /// 機械パラメータリスト。キャラクターの機械装甲パラメーター一覧です。
        /// </summary>
        private List<MachineryParameter> m_machineryParameterList = new List<MachineryParameter>(9);

        #endregion

        #region ◆永続系

        // MARK: - 永続データ
        private SaveDataInterface m_saveDataInterface = new SaveDataInterface();

        /// <summary>
        /// アイテムリスト
        /// </summary>
        private List<Item>[] m_itemList = new List<Item>[8];

        /// <summary>
        /// アイテムテーブル
        /// 高速検索用
        /// </summary>
        private Dictionary<string, Item>[] m_itemTableDic = new Dictionary<string, Item>[8];

        /// <summary>
        /// エリア情報
        /// </summary>
        private Dictionary<int, AreaInformation> m_areaInfoDic = new Dictionary<int, AreaInformation>(AREA_INFORMATION_MAX);

        /// <summary>
        /// フロア情報
        /// </summary>
        private Dictionary<string, FloorInformation> m_floorInfoDic = new Dictionary<string, FloorInformation>(FLOOR_INFORMATION_MAX);

        /// <summary>
        /// 敵情報
        /// </summary>
        private Dictionary<string, Enemy> m_enemyDic = new Dictionary<string, Enemy>(ENEMY_MAX);

        /// <summary>
        /// アーティファクト情報
        /// key : アーティファクトID
        /// </summary>
        private Dictionary<string, Artifact> m_artifactDic = new Dictionary<string, Artifact>(ARTIFACT_MAX);

        /// <summary>
        /// ショップアイテム情報
        /// key : アイテムID
        /// </summary>
        private Dictionary<string, ShopItem> m_shopItemDic = new Dictionary<string, ShopItem>(SHOP_ITEM_MAX);

        /// <summary>
        /// オリジナルコマンド情報
        /// </summary>
        private Dictionary<string, OriginalCommand> m_originalCommandDic = new Dictionary<string, OriginalCommand>(ORIGINAL_COMMAND_MAX);

        /// <summary>
        /// アイテム情報
        /// key : アイテムID
        /// </summary>
        private Dictionary<string, ItemInformation> m_itemInfoDic = new Dictionary<string, ItemInformation>(ITEM_INFORMATION_MAX);

        /// <summary>
        /// レコード情報
        /// </summary>
        private Dictionary<string, RecordInformation> m_recordInfoDic = new Dictionary<string, RecordInformation>(RECORD_INFORMATION_MAX);

        /// <summary>
        /// ゲームTips情報
        /// </summary>
        private Dictionary<string, TipsInformation> m_tipsInfoDic = new Dictionary<string, TipsInformation>(TIPS_INFORMATION_MAX);

        /// <summary>
        /// レコード音声情報
        /// </summary>
        private Dictionary<string, RecordVoice> m_recordVoiceDic = new Dictionary<string, RecordVoice>(RECORD_VOICE_MAX);

        /// <summary>
        /// 設定データ
        /// </summary>
        private Config m_config = new Config();

        /// <summary>
        /// システム設定
        /// </summary>
        private SystemConfig m_systemConfig = new SystemConfig();

        /// <summary>
        /// テンポラリバッファ
        /// SaveDataクラスのCreateにより無駄にMalloc/Freeが走るため定数で1Dataクラス分のバッファを用意して再利用する
        /// </summary>
        private byte[] m_temporaryBuffer = new byte[TEMPORARY_BUFFER];

        #endregion

        // ================================================================ //
        //  プロパティ
        // ================================================================ //

        // MARK: - プロパティ

        public SaveDataInterface saveDataInterface
        {
            // The interface object lives as long as the component; Awake initializes it and Update
            // calls Run on it every frame.
            get { return m_saveDataInterface; }
        }

        /// <summary>
        /// データロード完了
        /// </summary>
        public bool isLoaded
        {
            // Set true by LoadTemporary; this class never sets it back to false.
            get; set;
        }

        /// <summary>
        /// Subscribed in Awake to Unity's active-scene change. It zeroes the five per-scene
        /// accumulators so they count only within the current scene, while every other statistic
        /// keeps accumulating. Both scene arguments go unused.
        /// </summary>
        private void ActiveSceneChanged(Scene oldScene, Scene newScene)
        {
            m_recoveryHpMoveDistance = 0f;
            m_recoveryMpMoveDistance = 0f;
            m_debuffSlipMoveDistance = 0f;
            m_groundDamageDistance = 0f;
            m_groundDamageTime = 0f;
        }

        // ================================================================ //
        //  基本
        // ================================================================ //

        // MARK: - 基本

        protected override void Awake()
        {
            base.Awake();
            // The handler is registered once here and is not removed anywhere in this class.
            SceneManager.activeSceneChanged += ActiveSceneChanged;
            // Only the save interface is set up here; the game state waits for Initialize, which
            // needs master data.
            m_saveDataInterface.Initialize();
        }

        /// <summary>
        /// 初期化
        /// プレイヤーデータが呼ばれた前提の処理なのでマスターデータロード中に呼ばれると実効完了しない
        /// </summary>
        public void Initialize()
        {
            // All four master ID lists must be present and non-empty. If any is missing,
            // Initialize returns before touching a field, so a call during master-data loading
            // leaves the old state in place. Load calls Initialize first and therefore needs
            // master data too.
            List<string> itemIdList = SingletonMonoBehaviour<MasterDataManager>.instance.itemIdList;
            List<string> floorIdList = SingletonMonoBehaviour<MasterDataManager>.instance.floorIdList;
            List<string> enemyIdList = SingletonMonoBehaviour<MasterDataManager>.instance.enemyIdList;
            List<string> artifactIdList = SingletonMonoBehaviour<MasterDataManager>.instance.artifactIdList;
            if (OtherExtension.IsNullOrEmpty(itemIdList) || OtherExtension.IsNullOrEmpty(floorIdList) || OtherExtension.IsNullOrEmpty(enemyIdList) || OtherExtension.IsNullOrEmpty(artifactIdList))
            {
                return; // マスターデータがないと初期化できない・・・
            }

            // The system, character and global-field master rows are also required; a null one
            // aborts, again with no field changed.
            MstInitializeSystemData.Param systemParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetInitializeSystemData();
            var characterParamList = SingletonMonoBehaviour<MasterDataManager>.instance.GetInitializeCharacterData();
            MstGlobalFieldData.Param globalParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();
            if (systemParam == null || characterParamList == null || globalParam == null)
            {
                return;
            }

            // ★基本データ
            playTime = 0L;
            // Where a property exists its setter is used, so money is clamped and gameTime is
            // wrapped.
            gameTime = 0f;
            // New-game scenario progress comes from this literal rather than from master data.
            scenarioProgress = 100000;
            money = systemParam.m_money;
            floorId = string.Empty;
            areaId = 0;
            // Names and levels get fresh nine-slot arrays, while m_playerParameter keeps its
            // current array.
            m_playerName = new string[9];
            m_playerLevel = new int[9];

            isClear = false;
            // A new game starts at the origin facing 180 degrees about Y, until SaveFloor records
            // a real position.
            m_playerPosition = Common.VECTOR3_ZERO;
            m_playerRotY = 180f;

            // ◆統計情報
            m_totalExperience = 0;
            m_totalMoney = 0;
            m_battleCount = 0;
            m_humanBattleActionCount = 0;
            m_machineryBattleActionCount = 0;
            m_machineryKillCount = 0;
            m_setsunaKillCount = 0;
            m_maxHitCount = 0;
            m_maxSimultaneousAttackCount = 0;
            m_maxDamage = 0;
            m_weakAttackCount = 0;
            m_criticalCount = 0;
            m_avoidCount = 0;
            m_spritniteCreateCount = 0;
            m_sublimationCount = 0;
            m_setsunaSystemCount = 0;
            m_counterCount = 0;
            m_fishingCount = 0;
            m_shiningPointCount = 0;
            m_artifactCreateCount = 0;
            m_machineryMenuCount = 0;
            m_foodCount = 0;
            m_scanKillCount = 0;
            m_shopBuyMoney = 0;
            m_shopSellMoney = 0;
            m_fieldMoveDistance = 0f;
            m_battleMoveDistance = 0f;
            // These five effect accumulators are also cleared on every scene change by
            // ActiveSceneChanged.
            m_recoveryHpMoveDistance = 0f;
            m_recoveryMpMoveDistance = 0f;
            m_debuffSlipMoveDistance = 0f;
            m_groundDamageDistance = 0f;
            m_groundDamageTime = 0f;

            m_machineryState = MachineryState.Boarding;
            // Current energy and base maximum energy both start at the master initial energy. The
            // getter's item and difficulty bonuses are added when read and are never stored.
            m_machineryEnergy = globalParam.m_initEnergy;
            m_machineryEnergyMax = globalParam.m_initEnergy;
            m_machineryBoostTime = 0f;
            // Boost and scan both begin enabled, with zero elapsed time.
            m_machineryBoostEnable = true;
            m_machineryScanTime = 0f;
            m_machineryScanEnable = true;

            // ◆設定データ
            InitializeConfig();

            // ◆アイテム情報
            InitializeItem(itemIdList);

            // ◆オリジナルコマンド情報
            InitializeOriginalCommand();

            // ★パラメータ初期化
            InitializeParameter(characterParamList);

            // ★初期アイテム
            for (int i = 0; i < systemParam.m_itemId.Length; ++i)
            {
                // The master starting items are read from two parallel arrays, m_itemId and
                // m_itemNum, by index, and empty IDs are skipped. This loop must come after
                // InitializeItem, because AddItem looks items up in the lists that call builds. It
                // also comes after InitializeParameter, which adds the starting equipment.
                if (OtherExtension.IsNullOrEmpty(systemParam.m_itemId[i]))
                {
                    continue;
                }
                // limit true skips the possession-maximum check, so the full master count is added
                // even when it exceeds the item's maximum.
                AddItem(systemParam.m_itemId[i], systemParam.m_itemNum[i], true);
            }

            // ◆エリア情報
            m_areaInfoDic.Clear();
            // Area IDs run from 1 to 8, so keys start at 1; SetAreaIn and Load ignore any other
            // ID.
            for (int areaId = 1; areaId <= AREA_INFORMATION_MAX; ++areaId)
            {
                AreaInformation info = new AreaInformation();
                m_areaInfoDic.Add(areaId, info);
            }

            // ◆床情報
            m_floorInfoDic.Clear();
            // Only the first FLOOR_INFORMATION_MAX floor IDs get an entry. Example: 230 master
            // floor IDs give 200 entries, and SetFloorIn silently ignores the other 30. The cap
            // also keeps the dictionary within the 200 records CreateSaveData writes.
            int floorMax = floorIdList.Count;
            if (floorMax >= FLOOR_INFORMATION_MAX)
            {
                floorMax = FLOOR_INFORMATION_MAX;
            }
            for (int i = 0; i < floorMax; ++i)
            {
                FloorInformation info = new FloorInformation();
                m_floorInfoDic.Add(floorIdList[i], info);
            }

            // ◆敵情報
            m_enemyDic.Clear();
            // Enemies use the same cap scheme: at most 250 entries, the count CreateSaveData
            // writes as this block's header.
            int enemyMax = enemyIdList.Count;
            if (enemyMax >= ENEMY_MAX)
            {
                enemyMax = ENEMY_MAX;
            }
            for (int i = 0; i < enemyMax; ++i)
            {
                Enemy info = new Enemy();
                m_enemyDic.Add(enemyIdList[i], info);
            }

            // ◆アーティファクト情報
            m_artifactDic.Clear();
            // Artifacts are capped at 200 the same way; IDs past the cap have no placement count
            // and no flags.
            int artifactMax = artifactIdList.Count;
            if (artifactMax >= ARTIFACT_MAX)
            {
                artifactMax = ARTIFACT_MAX;
            }
            for (int i = 0; i < artifactMax; ++i)
            {
                Artifact info = new Artifact();
                m_artifactDic.Add(artifactIdList[i], info);
            }

            // ◆レコード情報
            m_recordInfoDic.Clear();

            // ◆ゲームTips情報
            m_tipsInfoDic.Clear();

            // ◆レコード音声情報
            m_recordVoiceDic.Clear();
            // One RecordVoice per player character ID. CreateSaveData writes RECORD_VOICE_MAX (9)
            // as this block's count but then writes one record per entry, so the character array
            // must hold exactly nine IDs for Load to stay in step.
            for (int i = 0; i < Common.m_playerCharacterIdArray.Length; ++i)
            {
                RecordVoice info = new RecordVoice();
                m_recordVoiceDic.Add(Common.m_playerCharacterIdArray[i], info);
            }

            // ◆イベントフラグ
            m_eventArray = new Event[EVENT_MAX];

            // ◆アイテムボックス
            m_itemBoxArray = new ItemBox[ITEM_BOX_MAX];

            // ◆輝点情報
            m_shiningPointArray = new ShiningPoint[SHINING_POINT_MAX];

            // ◆アーティファクトリリース情報
            m_artifactReleaseArray = new ArtifactRelease[ARTIFACT_RELEASE_MAX];

            // ◆セーブポイント
            m_savePointArray = new SavePoint[SAVE_POINT_MAX];

            // ◆扉制御情報
            m_doorArray = new Door[DOOR_MAX];

            // ◆ブリッジ制御情報
            m_bridgeArray = new Bridge[BRIDGE_MAX];

            // ◆エレベータ遷移情報
            m_elevatorMapJumpArray = new ElevatorMapJump[ELEVATOR_MAPJUMP_MAX];

            // ◆ワープ遷移情報
            m_warpMapJumpArray = new WarpMapJump[WARP_MAPJUMP_MAX];

            // ◆エレベータ制御情報
            m_elevatorArray = new Elevator[ELEVATOR_MAX];

            // ◆床制御情報
            m_floorArray = new Floor[FLOOR_MAX];

            // ◆徘徊モブ制御情報
            m_patrolArray = new Patrol[PATROL_MAX];

            // ◆障害物制御情報
            m_obstacleArray = new Obstacle[OBSTACLE_MAX];

            // ◆青銅像制御情報
            m_bronzeStatueArray = new BronzeStatue[BRONZE_STATUE_MAX];

            // ◆パネル制御情報
            m_panelArray = new Panel[PANEL_MAX];

            // ◆釣りスポット制御情報
            m_fishingArray = new Fishing[FISHING_MAX];

            // ◆落とし物制御情報
            m_lostObjectArray = new LostObject[LOST_OBJECT_MAX];

            // ◆力場制御情報
            m_forceFieldArray = new ForceField[FORCE_FIELD_MAX];

            // ◆敵消去制御情報
            m_enemyEraserArray = new EnemyEraser[ENEMY_ERASER_MAX];

            // ◆破壊オブジェクト
            m_destructionArray = new Destruction[DESTRUCTION_MAX];

            // ◆ロストポイント情報
            m_lostPointArray = new LostPoint[LOST_POINT_MAX];
            // Lost points are class objects, so each slot gets its own instance, with m_index
            // starting at -1.
            for (int i = 0; i < m_lostPointArray.Length; ++i)
            {
                LostPoint lostPoint = new LostPoint();
                lostPoint.m_index = -1; // 未配置
                m_lostPointArray[i] = lostPoint;
            }

            // ◆抽出ポイント
            m_memoryExtractionArray = new MemoryExtraction[MEMORY_EXTRACTION_MAX];

            // ◆マップ系アーティファクトリスト
            m_floorPassiveArray = new FloorPassive[3];
            // Three empty passive lists, matching the 0..2 clamp of floorPassiveIndex.
            for (int i = 0; i < m_floorPassiveArray.Length; ++i)
            {
                m_floorPassiveArray[i] = new FloorPassive();
            }

            // ◆船
            m_ship = new Ship();
            // Fixed starting placement of the ship in world coordinates, with its heading in
            // degrees about Y.
            m_ship.m_position = new Vector3(-106.4f, -0.9982376f, 81.44f);
            m_ship.m_rotY = -90f;

            // ◆飛空艇
            m_airship = new Airship();
            // Fixed starting placement of the airship. Its name stays null until set, and
            // SaveData.Add writes a null name as an all-zero field.
            m_airship.m_position = new Vector3(-71.5f, 0.03332348f, -54.0f);
            m_airship.m_rotY = 180f;

            // ◆食事系効果
            m_food = new Food();

            // ◆プレイ位置情報
            m_placement = new Placement();
        }

        /// <summary>
        /// [Intenal Use]
        /// </summary>
        void Update()
        {
            // Drives the save interface once per frame through Run.
            m_saveDataInterface.Run();
        }

        public Vector3 shipPosition
        {
            // The ship and airship accessors dereference objects created in Initialize, so
            // Initialize or Load must have run first.
            get { return m_ship.m_position; }
            set { m_ship.m_position = value; }
        }

        public float shipRotY
        {
            get { return m_ship.m_rotY; }
            set { m_ship.m_rotY = value; }
        }

        public string airshipName
        {
            get { return m_airship.m_name; }
            set { m_airship.m_name = value; }
        }

        public Vector3 airshipPosition
        {
            get { return m_airship.m_position; }
            set { m_airship.m_position = value; }
        }

        public float airshipRotY
        {
            get { return m_airship.m_rotY; }
            set { m_airship.m_rotY = value; }
        }

        public void SetFoodItemId(string itemId, int effectCount = 1)
        {
            // Records the active food effect; the number of uses defaults to one.
            m_food.itemId = itemId;
            m_food.effectCount = effectCount;
        }

        public string GetFoodItemId()
        {
            return m_food.itemId;
        }

        /// <summary>
        /// Spends one use of the food effect. At zero nothing happens, a count still above zero
        /// after the decrement keeps the item, and reaching zero clears the item ID. Example: count
        /// 2 becomes 1 with the item kept; count 1 becomes 0 and the item ID is emptied.
        /// </summary>
        public void SubFoodEffectCount()
        {
            if (m_food.effectCount <= 0)
            {
                return;
            }

            --m_food.effectCount;
            if (m_food.effectCount > 0)
            {
                return;
            }

            m_food.itemId = string.Empty;
        }

        public SaveDataManager.Placement GetPlacement()
        {
            // Returns the live placement object, so callers see and change the same lists that
            // SavePlacement and Load fill.
            return m_placement;
        }

        /// <summary>
        /// 設定を取得する
        /// </summary>
        public Config GetConfig()
        {
            // Returns the live config object; changes made through it reach sound, input and UI
            // only when Put runs.
            return m_config;
        }

        /// <summary>
        /// 設定を変更する
        /// ※システム設定
        /// ・バトルモード
        /// ・オート描画切り替え
        /// ・テキストスピード
        /// ・言語
        /// ・振動モード
        /// ・BGM音量
        /// ・SE音量
        /// ・ボイス音量
        /// ・キーコンフィグ
        /// </summary>
        public void SetConfig(Config newConfig)
        {
            // Replaces the whole config object and applies it at once. Put pushes the volumes,
            // vibration, a UI refresh and the keyboard bindings.
            m_config = newConfig;
            m_config.Put();
        }

        /// <summary>
        /// バトルモードを取得する
        /// </summary>
        public ExcelDefine.BattleMode GetBattleMode()
        {
            return m_config.m_battleMode;
        }

        /// <summary>
        /// バトルモードを変更する
        /// </summary>
        public void SetBattleMode(ExcelDefine.BattleMode battleMode)
        {
            // Only stores the value. Unlike the volume and vibration setters, nothing is pushed to
            // another system; CreateSaveData writes it with the rest of the config.
            m_config.m_battleMode = battleMode;
        }

        /// <summary>
        /// カーソル位置を取得する
        /// </summary>
        public ExcelDefine.BattleCursor GetBattleCursor()
        {
            return m_config.m_battleCursor;
        }

        /// <summary>
        /// カーソル位置を変更する
        /// </summary>
        public void SetBattleCursor(ExcelDefine.BattleCursor battleCursor)
        {
            m_config.m_battleCursor = battleCursor;
        }

        /// <summary>
        /// オート描画フラグを取得する
        /// </summary>
        public bool IsBattleMove()
        {
            return m_config.m_battleMove;
        }

        /// <summary>
        /// オート描画フラグを変更する
        /// </summary>
        public void SetBattleMove(bool battleMove)
        {
            m_config.m_battleMove = battleMove;
        }

        /// <summary>
        /// バトルスキップフラグを取得する
        /// </summary>
        public bool IsBattleSkip()
        {
            return m_config.m_battleSkip;
        }

        /// <summary>
        /// バトルスキップフラグを変更する
        /// </summary>
        public void SetBattleSkip(bool battleSkip)
        {
            m_config.m_battleSkip = battleSkip;
        }

        /// <summary>
        /// テキストスピードを取得する
        /// </summary>
        public ExcelDefine.TextSpeed GetTextSpeed()
        {
            return m_config.m_textSpeed;
        }

        /// <summary>
        /// テキストスピードを変更する
        /// </summary>
        public void SetTextSpeed(ExcelDefine.TextSpeed textSpeed)
        {
            m_config.m_textSpeed = textSpeed;
        }

        /// <summary>
        /// 言語を取得する
        /// </summary>
        public Language GetLanguage()
        {
            return m_config.m_language;
        }

        /// <summary>
        /// 言語を変更する
        /// </summary>
        public void SetLanguage(Language language)
        {
            m_config.m_language = language;
        }

        /// <summary>
        /// 振動モードを取得する
        /// </summary>
        public bool IsVibration()
        {
            return m_config.m_enableVibration;
        }

        /// <summary>
        /// 振動モードを変更する
        /// </summary>
        public void SetVibration(bool vibration)
        {
            m_config.m_enableVibration = vibration;
            // Pushes the flag to the input manager at once, the same call Config.Put makes.
            SingletonMonoBehaviour<InputDeviceManager>.instance.SetVibrationEnable(m_config.m_enableVibration);
        }

        /// <summary>
        /// BGM音量を取得する
        /// </summary>
        public float GetBgmVolume()
        {
            return m_config.m_bgmVolume;
        }

        /// <summary>
        /// BGM音量を変更する
        /// </summary>
        public void SetBgmVolume(float volume)
        {
            m_config.m_bgmVolume = volume;
            // Pushes the new BGM volume at once with 0 as the second argument, as Config.Put does.
            SingletonMonoBehaviour<SoundManager>.instance.SetVolumeBgm(m_config.m_bgmVolume, 0f);
        }

        /// <summary>
        /// SE音量を取得する
        /// </summary>
        public float GetSeVolume()
        {
            return m_config.m_seVolume;
        }

        /// <summary>
        /// SE音量を変更する
        /// </summary>
        public void SetSeVolume(float volume)
        {
            m_config.m_seVolume = volume;
            // The SE and voice setters also push their volume at once.
            SingletonMonoBehaviour<SoundManager>.instance.SetVolumeSe(m_config.m_seVolume);
        }

        /// <summary>
        /// ボイス音量を取得する
        /// </summary>
        public float GetVoiceVolume()
        {
            return m_config.m_voiceVolume;
        }

        /// <summary>
        /// ボイス音量を変更する
        /// </summary>
        public void SetVoiceVolume(float volume)
        {
            m_config.m_voiceVolume = volume;
            SingletonMonoBehaviour<SoundManager>.instance.SetVolumeVoice(m_config.m_voiceVolume);
        }

        /// <summary>
        /// キーコンフィグを変更する
        /// </summary>
        public void SetKeyConfig(KeyConfig keyConfig, InputDeviceManager.KeyMap newKeyMap)
        {
            // Writes one pad-mapping slot only; the keyboard bindings derived from these slots are
            // rebuilt only when Config.Put runs.
            m_config.m_keyMap[(int)keyConfig] = newKeyMap;
        }

        /// <summary>
        /// システム設定を取得する
        /// </summary>
        public SystemConfig GetSystemConfig()
        {
            return m_systemConfig;
        }

        /// <summary>
        /// システム設定を設定する
        /// </summary>
        public void SetSystemConfig(SystemConfig newConfig)
        {
            m_systemConfig = newConfig;
            // Replaces the display settings and applies them at once. Writing them to storage is a
            // separate call, SaveSystemConfigSaveData.
            m_systemConfig.Put();
        }

        /// <summary>
        /// ゲーム時間[秒]
        /// </summary>
        public long playTime
        {
            get { return m_playTime; }
            // Values above 3599999 are stored as 3599999. Example: assigning 3600005 leaves
            // 3599999. Negative values are not clamped.
            set { m_playTime = (value > 3599999L) ? (3599999L) : (value); }
        }

        /// <summary>
        /// ゲーム内の時間[分]
        /// </summary>
        public float gameTime
        {
            get { return m_gameTime; }
            set
            {
                // Wraps the value into 0..240 by adding or subtracting whole turns of 240.
                // Example: -30 becomes 210 and 500 becomes 20. Exactly 240 stays 240, because only
                // values strictly above 240 are reduced.
                m_gameTime = value;

                while (m_gameTime < 0f)
                {
                    // Each pass adds one full turn, so a large negative value takes several
                    // passes.
                    m_gameTime = 240f + m_gameTime;
                }

                while (m_gameTime > 240f)
                {
                    m_gameTime -= 240f;
                }
            }
        }

        public int scenarioProgress
        {
            get { return m_scenarioProgress; }
            set { m_scenarioProgress = value; }
        }

        /// <summary>
        /// 所持金
        /// </summary>
        public int money
        {
            get { return m_money; }
            // Clamped to 0..99999999, so a subtraction that would go negative leaves 0.
            set { m_money = Mathf.Clamp(value, 0, 99999999); }
        }

        /// <summary>
        /// クリアフラグ
        /// </summary>
        public bool isClear
        {
            get { return m_isClear; }
            set { m_isClear = value; }
        }

        /// <summary>
        /// フロアID。ロード時はここを見て全マップロードする
        /// </summary>
        public string floorId
        {
            get { return m_floorId; }
            set { m_floorId = value; }
        }

        /// <summary>
        /// エリアID
        /// </summary>
        public int areaId
        {
            get { return m_areaId; }
            // The private setter means only SaveFloor and Load change the area.
            private set { m_areaId = value; }
        }

        /// <summary>
        /// フィールドでのプレイヤーポジション
        /// フィールド上の待機キャラのポジション
        /// </summary>
        public Vector3 playerPosition
        {
            get { return m_playerPosition; }
            set { m_playerPosition = value; }
        }

        /// <summary>
        /// フィールドでのプレイヤーの向き
        /// </summary>
        public float playerRotY
        {
            get { return m_playerRotY; }
            set { m_playerRotY = value; }
        }

        /// <summary>
        /// メインシーン状態
        /// </summary>
        public int mainSceneState
        {
            get { return m_mainSceneState; }
            set { m_mainSceneState = value; }
        }

        /// <summary>
        /// ミニマップ状態
        /// </summary>
        public int minimapState
        {
            get { return m_minimapState; }
            set { m_minimapState = value; }
        }

        /// <summary>
        /// メインカメラ
        /// 侵入禁止エリアのロック値
        /// </summary>
        public int cameraLockAreaIndex
        {
            get { return m_cameraLockAreaIndex; }
            set { m_cameraLockAreaIndex = value; }
        }

        /// <summary>
        /// フロアパッシブインデックス
        /// </summary>
        public int floorPassiveIndex
        {
            get { return m_floorPassiveIndex; }
            // Clamped to the three floor-passive slots. Example: 5 becomes 2, and -1 becomes 0.
            set { m_floorPassiveIndex = Mathf.Clamp(value, 0, 2); }
        }

        /// <summary>
        /// 現在アクティブになっているフロアパッシブ
        /// </summary>
        public FloorPassive activeFloorPassive
        {
            // Looks up the currently selected passive list; the result is null when the stored
            // index lies outside the array.
            get { return GetFloorPassive(m_floorPassiveIndex); }
        }

        /// <summary>
        /// [Internal Use]
        /// フロアパッシブを取得する
        /// </summary>
        public FloorPassive GetFloorPassive(int index)
        {
            // Out-of-range indices return null instead of throwing; m_floorPassiveArray must
            // already exist.
            if(index < 0 || index >= m_floorPassiveArray.Length)
            {
                return null;
            }

            return m_floorPassiveArray[index];
        }

        /// <summary>
        /// アイテムソート
        /// </summary>
        public ItemSort itemSort
        {
            get { return m_itemSort; }
            set { m_itemSort = value; }
        }

        /// <summary>
        /// 機械状態
        /// </summary>
        public MachineryState machineryState
        {
            get { return m_machineryState; }
        }

        /// <summary>
        /// Sets any state directly, bypassing the fixed cycle of IncrementMachineryState.
        /// </summary>
        public void SetMachineryState(MachineryState machineryState)
        {
            m_machineryState = machineryState;
        }

        public void IncrementMachineryState()
        {
            // Cycles Default → Deplaning → Boarding → Default; any other state is left unchanged.
            switch(m_machineryState)
            {
                case MachineryState.Default:
                    m_machineryState = MachineryState.Deplaning;
                    break;

                case MachineryState.Deplaning:
                    m_machineryState = MachineryState.Boarding;
                    break;

                case MachineryState.Boarding:
                    m_machineryState = MachineryState.Default;
                    break;
            }
        }

        /// <summary>
        /// 機械エネルギー
        /// </summary>
        public int machineryEnergy
        {
            get { return m_machineryEnergy; }
            // Clamped against the machineryEnergyMax getter, so item and difficulty bonuses raise
            // the ceiling. Example: a base of 300 plus the Easy bonus of 100 allows up to 400.
            set { m_machineryEnergy = Mathf.Clamp(value, 0, machineryEnergyMax); }
        }

        /// <summary>
        /// 機械エネルギー最大値
        /// </summary>
        public int machineryEnergyMax
        {
            get
            {
                // Effective maximum = stored base + 50 for each valuable-list entry whose ID
                // equals either of two fixed IDs + 100 on Easy. Example: base 300, both items
                // held, Easy → 300 + 50 + 50 + 100 = 500. Hard and every other difficulty add
                // nothing.
                int value = m_machineryEnergyMax;
                List<Item> valuableItemList = GetItemList(ItemCategory.Valuable);
                if (!OtherExtension.IsNullOrEmpty(valuableItemList))
                {
                    for (int i = 0; i < valuableItemList.Count; ++i)
                    {
                        if (valuableItemList[i].itemId != "ITM_VAL_0019" && valuableItemList[i].itemId != "ITM_VAL_0020")
                        {
                            continue;
                        }
                        value += 50;
                    }
                }
                switch (m_config.m_difficulty)
                {
                    case Difficulty.Easy:
                        value += 100; // かんたん : 機械エネルギーMAX 100上昇
                        break;

                    case Difficulty.Hard:  // むずかしい : 機械エネルギーMAX 0上昇
                        break;
                }
                return value;
            }
            set
            {
                // Only the base is clamped to 0..9999 and stored; the getter still adds the
                // bonuses on top.
                m_machineryEnergyMax = Mathf.Clamp(value, 0, 9999);
                // Reassigning the current energy through its setter clamps it to the new effective
                // maximum.
                machineryEnergy = machineryEnergy; // 丸め込んでいる
            }
        }

        /// <summary>
        /// 機械ブースト時間[秒]
        /// </summary>
        public float machineryBoostTime
        {
            get { return m_machineryBoostTime; }
            set
            {
                // Negative times are stored as 0.
                m_machineryBoostTime = Mathf.Max(value, 0f);
            }
        }

        /// <summary>
        /// 機械ブースト有効
        /// </summary>
        public bool machineryBoostEnable
        {
            get { return m_machineryBoostEnable; }
            set { m_machineryBoostEnable = value; }
        }

        /// <summary>
        /// 機械索敵時間[秒]
        /// </summary>
        public float machineryScanTime
        {
            get { return m_machineryScanTime; }
            set { m_machineryScanTime = value; }
        }

        /// <summary>
        /// 機械索敵有効
        /// </summary>
        public bool machineryScanEnable
        {
            get { return m_machineryScanEnable; }
            set { m_machineryScanEnable = value; }
        }

        /// <summary>
        /// 総獲得経験値
        /// </summary>
        public int totalExperience
        {
            get { return m_totalExperience; }
            // Total experience and total money are capped at 99999999; most other counters are
            // capped at 999999.
            set { m_totalExperience = Mathf.Clamp(value, 0, 99999999); }
        }

        /// <summary>
        /// 総獲得マルニ
        /// </summary>
        public int totalMoney
        {
            get { return m_totalMoney; }
            set { m_totalMoney = Mathf.Clamp(value, 0, 99999999); }
        }

        /// <summary>
        /// 敵と戦った回数
        /// </summary>
        public int battleCount
        {
            get { return m_battleCount; }
            // Counters are clamped on write, so assigning a negative value stores 0.
            set { m_battleCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 人間の攻撃回数
        /// </summary>
        public int humanBattleActionCount
        {
            get { return m_humanBattleActionCount; }
            set { m_humanBattleActionCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 機械装甲の攻撃回数
        /// </summary>
        public int machineryBattleActionCount
        {
            get { return m_machineryBattleActionCount; }
            set { m_machineryBattleActionCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 機械装甲で倒した数
        /// </summary>
        public int machineryKillCount
        {
            get { return m_machineryKillCount; }
            set { m_machineryKillCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 刹那（キャシー）に倒された数
        /// </summary>
        public int setsunaKillCount
        {
            get { return m_setsunaKillCount; }
            set { m_setsunaKillCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 1Attackでの最大ヒット回数
        /// </summary>
        public int maxHitCount
        {
            get { return m_maxHitCount; }
            // Keeps a high-water mark. The new value is clamped to 0..999 and replaces the stored
            // one only if it is larger. Example: with 120 stored, assigning 80 keeps 120, and
            // assigning 1500 stores 999.
            set { m_maxHitCount = Mathf.Max(Mathf.Clamp(value, 0, 999), m_maxHitCount); }
        }

        /// <summary>
        /// 最大同時攻撃数
        /// </summary>
        public int maxSimultaneousAttackCount
        {
            get { return m_maxSimultaneousAttackCount; }
            // Same high-water rule with a 999999 cap, so these maxima can only grow through the
            // setter.
            set { m_maxSimultaneousAttackCount = Mathf.Max(Mathf.Clamp(value, 0, 999999), m_maxSimultaneousAttackCount); }
        }

        /// <summary>
        /// 最大１回の与ダメージ
        /// </summary>
        public int maxDamage
        {
            get { return m_maxDamage; }
            // Only a larger damage value replaces the record; resetting it takes a direct field
            // write, as Initialize does.
            set { m_maxDamage = Mathf.Max(Mathf.Clamp(value, 0, 999999), m_maxDamage); }
        }

        /// <summary>
        /// 属性効果で倒した数
        /// </summary>
        public int weakAttackCount
        {
            get { return m_weakAttackCount; }
            set { m_weakAttackCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// しのぎで倒した数
        /// </summary>
        public int criticalCount
        {
            get { return m_criticalCount; }
            set { m_criticalCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 被弾回避に成功した回数
        /// </summary>
        public int avoidCount
        {
            get { return m_avoidCount; }
            set { m_avoidCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 霊核を作成した回数
        /// </summary>
        public int spritniteCreateCount
        {
            get { return m_spritniteCreateCount; }
            set { m_spritniteCreateCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// マナサブリメーションをかけた回数
        /// </summary>
        public int sublimationCount
        {
            get { return m_sublimationCount; }
            set { m_sublimationCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 刹那システムを起動した回数
        /// </summary>
        public int setsunaSystemCount
        {
            get { return m_setsunaSystemCount; }
            set { m_setsunaSystemCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// カウンターを成功させた回数
        /// </summary>
        public int counterCount
        {
            get { return m_counterCount; }
            set { m_counterCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 釣りに行った回数
        /// </summary>
        public int fishingCount
        {
            get { return m_fishingCount; }
            set { m_fishingCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 輝点にアクセスした回数
        /// </summary>
        public int shiningPointCount
        {
            get { return m_shiningPointCount; }
            set { m_shiningPointCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// アーティファクトを作成した回数
        /// </summary>
        public int artifactCreateCount
        {
            get { return m_artifactCreateCount; }
            set { m_artifactCreateCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 機械メニューを使用した回数
        /// </summary>
        public int machineryMenuCount
        {
            get { return m_machineryMenuCount; }
            set { m_machineryMenuCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 食事をとった回数
        /// </summary>
        public int foodCount
        {
            get { return m_foodCount; }
            set { m_foodCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// 索敵で倒した数
        /// </summary>
        public int scanKillCount
        {
            get { return m_scanKillCount; }
            set { m_scanKillCount = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// ショップで購入した所持金
        /// </summary>
        public int shopBuyMoney
        {
            get { return m_shopBuyMoney; }
            set { m_shopBuyMoney = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// ショップで売却した所持金
        /// </summary>
        public int shopSellMoney
        {
            get { return m_shopSellMoney; }
            set { m_shopSellMoney = Mathf.Clamp(value, 0, 999999); }
        }

        /// <summary>
        /// フィールドでの移動距離
        /// </summary>
        public float fieldMoveDistance
        {
            get { return m_fieldMoveDistance; }
            // Field distance has a larger cap (100000000) than battle distance (999999).
            set { m_fieldMoveDistance = Mathf.Clamp(value, 0f, 100000000f); }
        }

        /// <summary>
        /// 戦闘中の移動距離
        /// </summary>
        public float battleMoveDistance
        {
            get { return m_battleMoveDistance; }
            set { m_battleMoveDistance = Mathf.Clamp(value, 0f, 999999f); }
        }

        /// <summary>
        /// HP持続回復での移動距離
        /// </summary>
        public float recoveryHpMoveDistance
        {
            get { return m_recoveryHpMoveDistance; }
            // The recovery, debuff and ground-damage values have plain setters with no clamping.
            set { m_recoveryHpMoveDistance = value; }
        }

        /// <summary>
        /// MP持続回復での移動距離
        /// </summary>
        public float recoveryMpMoveDistance
        {
            get { return m_recoveryMpMoveDistance; }
            set { m_recoveryMpMoveDistance = value; }
        }

        /// <summary>
        /// デバフロストでの移動距離
        /// </summary>
        public float debuffSlipMoveDistance
        {
            get { return m_debuffSlipMoveDistance; }
            set { m_debuffSlipMoveDistance = value; }
        }

        /// <summary>
        /// 消滅の地盤での継続ダメージでの移動距離
        /// </summary>
        public float groundDamageDistance
        {
            get { return m_groundDamageDistance; }
            set { m_groundDamageDistance = value; }
        }

        /// <summary>
        /// 消滅の地盤での継続ダメージでの経過時間
        /// </summary>
        public float groundDamageTime
        {
            get { return m_groundDamageTime; }
            set { m_groundDamageTime = value; }
        }

        /// <summary>
        /// プレイヤーパラメーターリストを取得する
        /// </summary>
        public List<PlayerParameter> playerParameterList
        {
            get { return m_playerParameterList; }
        }

        /// <summary>
        /// 機械パラメータリストを取得する
        /// </summary>
        public List<MachineryParameter> machineryParameterList
        {
            get { return m_machineryParameterList; }
        }

        /// <summary>
        /// プレイヤーパラメーターを取得する
        /// </summary>
        public PlayerParameter GetPlayerParameter(string characterId)
        {
            // Linear search by character ID; returns null when no parameter matches.
            return m_playerParameterList.Find(parameter => parameter.characterId == characterId);
        }

        /// <summary>
        /// 機械パラメーターを取得する
        /// </summary>
        public MachineryParameter GetMachineryParameter(string machineryId)
        {
            // Machinery parameters hold the machinery ID in characterId, set by
            // InitializeParameter or Load, so the search key is that ID.
            return m_machineryParameterList.Find(parameter => parameter.characterId == machineryId);
        }

        /// <summary>
        /// 空いているアイテムリストのインデックスを取得する
        /// </summary>
        public int GetItemFreeIndex(ItemCategory category)
        {
            // The invalid and money categories have no item list, so the result is -1.
            if (category == ItemCategory.Invalid || category == ItemCategory.Money)
            {
                return -1; // 該当リストはない
            }
            List<Item> list = GetItemList(category);

            // Unique categories have every slot preallocated. A free slot is the first one whose
            // item ID is empty, and -1 means all slots are in use.
            if (ItemCommon.IsUnique(category))
            {
                // 一意リストは頭から空きを探す
                return list.FindIndex(item => OtherExtension.IsNullOrEmpty(item.itemId));
            }
            else
            {
                // Common lists grow by appending, so a list already at its Capacity reports no
                // room. Example: Count 99 with Capacity 99 gives -1.
                if (list.Count >= list.Capacity)
                {
                    return -1; // これ以上は増やせない
                }
                return list.Count; // リストに積んでいく感じ
            }
        }

        /// <summary>
        /// アイテムを追加する
        /// </summary>
        public Garveto.Item AddItem(string itemId, int addNumber = 1, bool limit = true, bool isNew = true)
        {
            // Null or empty IDs add nothing and return null.
            if (OtherExtension.IsNullOrEmpty(itemId))
            {
                return null;
            }
            ItemCategory category = ItemCommon.GetCategory(itemId);
            // Money IDs change the wallet through GameManager and return null. With limit true the
            // amount is always passed on; with limit false it is passed on only if the new total
            // stays within 99999999.
            if (category == ItemCategory.Money)
            {
                if (limit || (SingletonMonoBehaviour<SaveDataManager>.instance.money + addNumber <= 99999999))
                {
                    SingletonMonoBehaviour<GameManager>.instance.AddMoney(addNumber);
                }
                return null; // noop
            }
            List<Item> list = GetItemList(category);

            Item addItem = null;
            // Each unique item takes one preallocated slot and holds at most one unit.
            if (ItemCommon.IsUnique(category))
            {
                // 追加数は１固定
                if (addNumber > 1)
                {
                    // Counts above one are reduced to one; zero or negative counts are left as
                    // they are.
                    addNumber = 1; // 所持数オーバー
                }

                // With no free slot the item is dropped and null is returned.
                int freeIndex = GetItemFreeIndex(category);
                if (freeIndex < 0)
                {
                    return null;
                }

                // The slot object is reused in place: Initialize gives it the new ID, and getTime
                // is stamped from playTime.
                addItem = list[freeIndex];
                addItem.Initialize(itemId);
                addItem.possessionNumber = addNumber;
                addItem.getTime = playTime;
            }
            else
            {   // 共通
                // After InitializeItem or Load, every master ID already has a common Item, so this
                // step only looks it up; an unknown ID returns null and adds nothing.
                addItem = GetItem(itemId);
                if (addItem != null)
                {
                    // With limit false the add is refused when it would pass possessionMax; with
                    // limit true it always applies. Example: holding 95 of a maximum of 99, adding
                    // 10 with limit false adds nothing.
                    if (limit || (addItem.possessionNumber + addNumber <= addItem.possessionMax))
                    {
                        addItem.possessionNumber += addNumber;

                        // An item not currently flagged new gets a fresh getTime and moves to the
                        // end of its list, so the list order follows acquisition time.
                        if (!addItem.isNew)
                        {
                            // 取得時間を更新してリストの最後に入れる
                            addItem.getTime = playTime;
                            List<Item> indexList = m_itemList[(int)addItem.category];
                            indexList.Remove(addItem);
                            indexList.Add(addItem);
                        }
                    }
                }
            }
            if (addItem != null)
            {
                // The new flag lives in m_itemInfoDic, keyed by item ID, not on the Item. It is
                // set whenever an item was found, even if a limit check refused the count change.
                if (isNew)
                {
                    SetItemNew(addItem.itemId);
                }
            }

            // Returns the held Item instance, or null, so callers can change it directly.
            return addItem; // 手持ちにあるItemを取得できる
        }

        /// <summary>
        /// アイテムを削除する
        /// リストから削除されることはないので既にあるデータをクリアする
        /// </summary>
        public void SubItem(string itemId, int subNumber = 1)
        {
            // At least one unit is always removed; a count of zero or less becomes 1.
            subNumber = Mathf.Max(1, subNumber);
            

            Item item = GetItem(itemId);
            
            if (item != null)
            {
                // Common items are reduced in place and stay in their list even at zero, because
                // every master ID keeps an entry.
                item.possessionNumber -= subNumber;
            }
            else
            {
                // GetItem returns null for both money and unique IDs, and only money is handled
                // here, through the clamping money setter. Unique items are removed with
                // SubItem(Item).
                ItemCategory category = ItemCommon.GetCategory(itemId);
                if (category == ItemCategory.Money)
                {
                    money -= subNumber;
                    return;
                }
            }
        }

        /// <summary>
        /// アイテムを削除する
        /// リストから削除されることはないので既にあるデータをクリアする
        /// </summary>
        public void SubItem(Item subItem)
        {
            // Only unique items are removed this way; null or common items are ignored.
            if (subItem == null || !subItem.isUnique)
            {
                return; // 一意アイテムのみ対象
            }

            // 空にしたら後ろにいれてスペースを埋める
            List<Item> list = m_itemList[(int)subItem.category];
            // The emptied slot moves to the end of its category list so that occupied slots stay
            // in front, and Clear then empties it. The list length does not change, and the object
            // stays in m_itemTableDic under its old key.
            list.Remove(subItem);
            list.Add(subItem);
            subItem.Clear();
        }

        /// <summary>
        /// カテゴリごとのアイテムリストを取得する
        /// </summary>
        public List<Item> GetItemList(ItemCategory category)
        {
            // Returns the live list for the category; callers that change it change the save
            // state.
            if (category == ItemCategory.Invalid)
            {
                return null;
            }
            return m_itemList[(int)category];
        }

        /// <summary>
        /// IDからアイテムを取得する
        /// </summary>
        public Item GetItem(string itemId)
        {
            if (OtherExtension.IsNullOrEmpty(itemId))
            {
                return null;
            }

            // Only common-category IDs are found here, through the per-category table keyed by
            // item ID; money and unique IDs return null.
            ItemCategory category = ItemCommon.GetCategory(itemId);
            if (category == ItemCategory.Money)
            {
                return null; // noop
            }
            if (ItemCommon.IsUnique(category))
            {
                return null; // 一意IDを検索したがこのメソッドではアイテムを探せない
            }
            List<Item> list = GetItemList(category);
            if (list == null)
            {
                return null;
            }
            // IDs that had no table entry at Initialize or load time return null.
            if (!m_itemTableDic[(int)category].ContainsKey(itemId))
            {
                return null;
            }
            return m_itemTableDic[(int)category][itemId];
        }

        /// <summary>
        /// 一意IDからアイテムを取得する
        /// </summary>
        public Item GetItem(ItemCategory category, int uniqueId)
        {
            // 共通
            if (!ItemCommon.IsUnique(category))
            {
                return null; // コモンIDを検索したがこのメソッドではアイテムを探せない
            }
            // Unique items are keyed by their uniqueId written as a decimal string. Example:
            // uniqueId 7 is looked up as "7". Slots created by InitializeItem run from 1 to the
            // list's Capacity.
            string key = uniqueId.ToString();
            if (!m_itemTableDic[(int)category].ContainsKey(key))
            {
                return null;
            }
            return m_itemTableDic[(int)category][key];
        }

        /// <summary>
        /// アイテム情報を取得する
        /// </summary>
        public ItemInformation GetItemInformation(string itemId)
        {
            if (OtherExtension.IsNullOrEmpty(itemId))
            {
                return null;
            }

            // Item information exists for every master item ID added by InitializeItem; unknown
            // IDs return null.
            if (!m_itemInfoDic.ContainsKey(itemId))
            {
                return null;
            }

            return m_itemInfoDic[itemId];
        }

        /// <summary>
        /// 【内部処理用】
        /// 釣った魚のサイズを設定する
        /// </summary>
        public void SetFishSize(string itemId, int size)
        {
            if (OtherExtension.IsNullOrEmpty(itemId))
            {
                return;
            }

            if (!m_itemInfoDic.ContainsKey(itemId))
            {
                return;
            }

            // Keeps the largest size ever caught. Example: with 42 stored, a catch of 38 keeps 42
            // and a catch of 51 stores 51.
            m_itemInfoDic[itemId].m_sizeMax = Mathf.Max(size, m_itemInfoDic[itemId].m_sizeMax);
        }

        /// <summary>
        /// 魚のサイズを取得する
        /// </summary>
        public int GetFishSizeMax(string itemId)
        {
            if (OtherExtension.IsNullOrEmpty(itemId))
            {
                return 0;
            }

            if (!m_itemInfoDic.ContainsKey(itemId))
            {
                return 0;
            }

            // Returns 0 for unknown items and for items never caught.
            return m_itemInfoDic[itemId].m_sizeMax;
        }

        /// <summary>
        /// 使用済みフラグを取得する
        /// ※特殊効果霊核用
        /// </summary>
        public bool IsItemUsed(string itemId)
        {
            if (OtherExtension.IsNullOrEmpty(itemId))
            {
                return false;
            }

            if (!m_itemInfoDic.ContainsKey(itemId))
            {
                return false;
            }

            return m_itemInfoDic[itemId].m_isUsed;
        }

        /// <summary>
        /// 使用済みフラグを立てる
        /// ※特殊効果霊核用
        /// </summary>
        public void SetItemUsed(string itemId)
        {
            if (OtherExtension.IsNullOrEmpty(itemId))
            {
                return;
            }

            if (!m_itemInfoDic.ContainsKey(itemId))
            {
                return;
            }

            // One-way flag; nothing in this class clears it once set.
            m_itemInfoDic[itemId].m_isUsed = true;
        }

        /// <summary>
        /// 新規フラグを取得する
        /// </summary>
        public bool IsItemNew(string itemId)
        {
            if (OtherExtension.IsNullOrEmpty(itemId))
            {
                return false;
            }

            if (!m_itemInfoDic.ContainsKey(itemId))
            {
                return false;
            }

            return m_itemInfoDic[itemId].m_isNew;
        }

        /// <summary>
        /// 新規フラグを立てる
        /// </summary>
        public void SetItemNew(string itemId)
        {
            if (OtherExtension.IsNullOrEmpty(itemId))
            {
                return;
            }

            if (!m_itemInfoDic.ContainsKey(itemId))
            {
                return;
            }

            // Also one-way: no method in this class clears the new flag, and AddItem sets it by
            // default.
            m_itemInfoDic[itemId].m_isNew = true;
        }

        /// <summary>
        /// レコードの閲覧フラグを取得する
        /// </summary>
        public bool IsRecordBrowsed(string id)
        {
            if (OtherExtension.IsNullOrEmpty(id))
            {
                return false;
            }

            if (!m_recordInfoDic.ContainsKey(id))
            {
                return false;
            }

            // Records that were never browsed have no entry and read false.
            return m_recordInfoDic[id].m_isBrowsed;
        }

        /// <summary>
        /// レコードの閲覧フラグを設定する
        /// </summary>
        public void SetRecordBrowsed(string id)
        {
            if (OtherExtension.IsNullOrEmpty(id))
            {
                return;
            }

            // Entries are created on first browse, up to RECORD_INFORMATION_MAX. Once 2000
            // distinct IDs exist, new IDs are ignored, which keeps the dictionary within the 2000
            // records CreateSaveData writes.
            if (!m_recordInfoDic.ContainsKey(id))
            {
                // 上限オーバーは追加しない
                if (m_recordInfoDic.Count >= RECORD_INFORMATION_MAX)
                {
                    return;
                }
                RecordInformation info = new RecordInformation();
                m_recordInfoDic.Add(id, info);
            }
            m_recordInfoDic[id].m_isBrowsed = true;
        }

        /// <summary>
        /// ゲームTipsの閲覧フラグを取得する
        /// </summary>
        public bool IsTipsBrowsed(string id)
        {
            if (OtherExtension.IsNullOrEmpty(id))
            {
                return false;
            }

            if (!m_tipsInfoDic.ContainsKey(id))
            {
                return false;
            }

            return m_tipsInfoDic[id].m_isBrowsed;
        }

        /// <summary>
        /// ゲームTipsの閲覧フラグを設定する
        /// </summary>
        public void SetTipsBrowsed(string id)
        {
            if (OtherExtension.IsNullOrEmpty(id))
            {
                return;
            }

            // Same create-on-first-browse scheme, capped at TIPS_INFORMATION_MAX (100) entries.
            if (!m_tipsInfoDic.ContainsKey(id))
            {
                // 上限オーバーは追加しない
                if (m_tipsInfoDic.Count >= TIPS_INFORMATION_MAX)
                {
                    return;
                }
                TipsInformation info = new TipsInformation();
                m_tipsInfoDic.Add(id, info);
            }
            m_tipsInfoDic[id].m_isBrowsed = true;
        }

        /// <summary>
        /// レコード音声の再生済みフラグを取得する
        /// </summary>
        public bool IsRecordVoicePlayed(string characterId, ExcelDefine.RecordVoiceType recordVoiceType)
        {
            // Unknown characters read false. Voice types are 1-based, so type 1 maps to slot 0,
            // and types outside 1..81 read false.
            if (!m_recordVoiceDic.ContainsKey(characterId))
            {
                return false;
            }

            // キーは存在する
            RecordVoice info = m_recordVoiceDic[characterId];

            // Converts the 1-based voice type to an array slot.
            int index = (int)recordVoiceType - 1;
            if (index < 0 || index >= info.m_isPlayed.Length)
            {
                return false; // オーバー
            }
            return info.m_isPlayed[index];
        }

        /// <summary>
        /// レコード音声の再生済みフラグを設定する
        /// </summary>
        public void SetRecordVoicePlayed(string characterId, string cueId)
        {
            if (OtherExtension.IsNullOrEmpty(characterId) || OtherExtension.IsNullOrEmpty(cueId))
            {
                return;
            }

            // The character's position in the player character array picks which of the nine
            // per-character voice-name columns of each master row is compared. Characters not in
            // the array are ignored.
            int findIndex = System.Array.FindIndex(Common.m_playerCharacterIdArray, playerCharacterId => playerCharacterId == characterId);
            if (findIndex < 0)
            {
                return;
            }

            // キーが存在するか
            if (!m_recordVoiceDic.ContainsKey(characterId))
            {
                return;
            }

            // キーは存在する
            RecordVoice info = m_recordVoiceDic[characterId];

            // この人のcueが何番なのか探す
            List<MstRecordVoiceData.Param> recordVoiceDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetRecordVoiceDataList();
            // Scans every master voice row. A row whose 1-based type is out of range, or already
            // marked played, is skipped. Otherwise, if this character's column equals cueId, that
            // type is marked played, so several rows with the same cue name would all be marked.
            for (int j = 0; j < recordVoiceDataList.Count; ++j)
            {
                MstRecordVoiceData.Param recordVoiceData = recordVoiceDataList[j];
                // Master numbering is 1-based; type 1 is slot 0.
                int index = recordVoiceData.m_recordVoiceType - 1; // レコード音声の再生番号Numberは1origin
                if (index < 0 || index >= info.m_isPlayed.Length)
                {
                    continue; // オーバー
                }

                // 再生済みなら探さなくていい
                if (info.m_isPlayed[index])
                {
                    continue;
                }

                // キャラのレコード音声を再生済みにする(フラグだけたてる)
                string text = string.Empty;
                // findIndex 0 to 8 picks the column; any other index leaves text empty, and an
                // empty text never equals a non-empty cueId.
                switch (findIndex)
                {
                    case 0: text = recordVoiceData.m_cp_0001_VoiceName; break;
                    case 1: text = recordVoiceData.m_cp_0002_VoiceName; break;
                    case 2: text = recordVoiceData.m_cp_0003_VoiceName; break;
                    case 3: text = recordVoiceData.m_cp_0004_VoiceName; break;
                    case 4: text = recordVoiceData.m_cp_0005_VoiceName; break;
                    case 5: text = recordVoiceData.m_cp_0006_VoiceName; break;
                    case 6: text = recordVoiceData.m_cp_0007_VoiceName; break;
                    case 7: text = recordVoiceData.m_cp_0008_VoiceName; break;
                    case 8: text = recordVoiceData.m_cp_0009_VoiceName; break;
                }
                if (text != cueId)
                {
                    continue;
                }
                info.m_isPlayed[index] = true;
            }
        }

        /// <summary>
        /// レコード音声の閲覧フラグを取得する
        /// </summary>
        public bool IsRecordVoiceBrowsed(string characterId, ExcelDefine.RecordVoiceType recordVoiceType)
        {
            if (!m_recordVoiceDic.ContainsKey(characterId))
            {
                return false;
            }

            // キーは存在する
            RecordVoice info = m_recordVoiceDic[characterId];

            int index = (int)recordVoiceType - 1;
            if (index < 0 || index >= info.m_isPlayed.Length)
            {
                return false; // オーバー
            }
            // The bound check uses m_isPlayed.Length; both arrays have 81 slots, so the check also
            // bounds m_isBrowsed.
            return info.m_isBrowsed[index];
        }

        /// <summary>
        /// レコード音声の閲覧フラグを設定する
        /// </summary>
        public void SetRecordVoiceBrowsed(string characterId, ExcelDefine.RecordVoiceType recordVoiceType)
        {
            if (!m_recordVoiceDic.ContainsKey(characterId))
            {
                return;
            }

            // キーは存在する
            RecordVoice info = m_recordVoiceDic[characterId];

            // Same 1-based mapping as the played flag; out-of-range types change nothing.
            int index = (int)recordVoiceType - 1;
            if (index < 0 || index >= info.m_isPlayed.Length)
            {
                return; // オーバー
            }
            info.m_isBrowsed[index] = true;
        }

        /// <summary>
        /// 検索用IDを取得する
        /// 末尾の数値をint型で返す
        /// </summary>
        private int GetSaveDataIndex(string id)
        {
            // Takes the number after the last underscore. Example: "FLAG_0601" gives 601. No
            // underscore, an empty tail or a non-numeric tail gives -1.
            if (OtherExtension.IsNullOrEmpty(id))
            {
                return -1;
            }

            int dot = id.LastIndexOf('_');
            if (dot < 0)
            {
                return -1;
            }

            int index = -1;
            // int.TryParse accepts a leading sign, so a tail such as "-5" gives -5; callers reject
            // it with their own index < 0 checks.
            if (!int.TryParse(id.Substring(dot + 1, id.Length - dot - 1), out index))
            {
                return -1;
            }
            return index;
        }

        /// <summary>
        /// SaveDataID検索用のEventValueを数値から列挙にする
        /// </summary>
        public EventValue GetSaveDataEventValue(string id)
        {
            // Casts the parsed number straight to EventValue, so an unparsable ID becomes
            // (EventValue)(-1).
            return (EventValue)GetSaveDataIndex(id);
        }

        /// <summary>
        /// イベント用のバッファインデックスを取得する
        /// </summary>
        private int GetEventIndex(string id)
        {
            // Accepts slots 0..4095, the whole event array; category checks such as IsSubEventFlag
            // narrow the range further.
            if (m_eventArray == null || OtherExtension.IsNullOrEmpty(id))
            {
                return -1;
            }

            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_eventArray.Length)
            {
                return -1;
            }
            return index;
        }

        /// <summary>
        /// ロストポイント用のインデックスを取得する
        /// </summary>
        private int GetLostPointIndex(string id)
        {
            // Maps a placement ID to one of the 40 lost-point slots; returns -1 before Initialize
            // or when the number is out of range.
            if (m_lostPointArray == null)
            {
                return -1;
            }

            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_lostPointArray.Length)
            {
                return -1;
            }
            return index;
        }

        /// <summary>
        /// エリアに入った
        /// </summary>
        public void SetAreaIn(int areaId)
        {
            // Only areas 1..8, created by Initialize, can be marked, and the flag is never cleared
            // here.
            if (!m_areaInfoDic.ContainsKey(areaId))
            {
                return;
            }

            m_areaInfoDic[areaId].m_isIn = true;
        }

        /// <summary>
        /// エリアに入ったフラグを取得する
        /// </summary>
        public bool IsAreaIn(int areaId)
        {
            if (!m_areaInfoDic.ContainsKey(areaId))
            {
                return false;
            }

            return m_areaInfoDic[areaId].m_isIn;
        }

        /// <summary>
        /// 床に入った
        /// </summary>
        public void SetFloorIn(string floorId)
        {
            // Floors missing from m_floorInfoDic, including IDs past the 200 cap, are ignored.
            if (OtherExtension.IsNullOrEmpty(floorId))
            {
                return;
            }

            if (!m_floorInfoDic.ContainsKey(floorId))
            {
                return;
            }

            m_floorInfoDic[floorId].m_isIn = true;
        }

        /// <summary>
        /// 床に入ったフラグを取得する
        /// </summary>
        public bool IsFloorIn(string floorId)
        {
            if (OtherExtension.IsNullOrEmpty(floorId))
            {
                return false;
            }

            if (!m_floorInfoDic.ContainsKey(floorId))
            {
                return false;
            }

            return m_floorInfoDic[floorId].m_isIn;
        }

        /// <summary>
        /// 敵と戦闘した
        /// </summary>
        public void SetEnemyBattled(string characterId)
        {
            // Enemy flags exist only for the first 250 master enemies; other IDs are ignored.
            if (OtherExtension.IsNullOrEmpty(characterId))
            {
                return;
            }

            if (!m_enemyDic.ContainsKey(characterId))
            {
                return;
            }

            m_enemyDic[characterId].m_isBattled = true;
        }

        /// <summary>
        /// 敵と戦闘した
        /// </summary>
        public bool IsEnemyBattled(string characterId)
        {
            if (OtherExtension.IsNullOrEmpty(characterId))
            {
                return false;
            }

            if (!m_enemyDic.ContainsKey(characterId))
            {
                return false;
            }

            return m_enemyDic[characterId].m_isBattled;
        }

        /// <summary>
        /// 機械で敵を倒した
        /// </summary>
        public void SetEnemyMachineryKill(string characterId)
        {
            if (OtherExtension.IsNullOrEmpty(characterId))
            {
                return;
            }

            if (!m_enemyDic.ContainsKey(characterId))
            {
                return;
            }

            m_enemyDic[characterId].m_isMachineryKill = true;
        }

        /// <summary>
        /// 敵を機械で倒した
        /// </summary>
        public bool IsEnemyMachineryKill(string characterId)
        {
            if (OtherExtension.IsNullOrEmpty(characterId))
            {
                return false;
            }

            if (!m_enemyDic.ContainsKey(characterId))
            {
                return false;
            }

            return m_enemyDic[characterId].m_isMachineryKill;
        }

        /// <summary>
        /// 刹那（キャシー）に敵を倒された
        /// </summary>
        public void SetEnemySetsunaKill(string characterId)
        {
            if (OtherExtension.IsNullOrEmpty(characterId))
            {
                return;
            }

            if (!m_enemyDic.ContainsKey(characterId))
            {
                return;
            }

            m_enemyDic[characterId].m_isSetsunaKill = true;
        }

        /// <summary>
        /// 敵を刹那（キャシー）に倒された
        /// </summary>
        public bool IsEnemySetsunaKill(string characterId)
        {
            if (OtherExtension.IsNullOrEmpty(characterId))
            {
                return false;
            }

            if (!m_enemyDic.ContainsKey(characterId))
            {
                return false;
            }

            return m_enemyDic[characterId].m_isSetsunaKill;
        }

        /// <summary>
        /// 【内部処理用】
        /// 敵を倒したことにより手に入るアイテムを格納する
        /// </summary>
        public void OrEnemyDropItem(string characterId, uint index)
        {
            if (!m_enemyDic.ContainsKey(characterId))
            {
                return;
            }

            // ORs the argument into the drop record as a bit mask, not as a bit position. Example:
            // stored 0b01 with argument 0b100 gives 0b101.
            m_enemyDic[characterId].m_isDropItem |= index;
        }

        /// <summary>
        /// 敵のドロップ済みフラグを取得する
        /// </summary>
        public uint GetEnemyDropItem(string characterId)
        {
            if (!m_enemyDic.ContainsKey(characterId))
            {
                return 0;
            }

            // Returns 0 for unknown enemies, which reads as no drops obtained.
            return m_enemyDic[characterId].m_isDropItem;
        }

        /// <summary>
        /// 【内部処理用】
        /// 敵を倒したことにより手に入るアイテムの閲覧フラグを格納する
        /// </summary>
        public void OrEnemyDropItemBrowsed(string characterId, uint index)
        {
            if (!m_enemyDic.ContainsKey(characterId))
            {
                return;
            }

            m_enemyDic[characterId].m_isDropItemBrowsed |= index;
        }

        /// <summary>
        /// 敵のドロップ閲覧済みフラグを取得する
        /// </summary>
        public uint GetEnemyDropItemBrowsed(string characterId)
        {
            if (!m_enemyDic.ContainsKey(characterId))
            {
                return 0;
            }

            return m_enemyDic[characterId].m_isDropItemBrowsed;
        }

        /// <summary>
        /// 【内部処理用】
        /// 敵を捕食フラグをセットする
        /// </summary>
        public void SetEnemyEat(string characterId, int index)
        {
            if (!m_enemyDic.ContainsKey(characterId))
            {
                return;
            }

            // Only bit positions 0..31 are valid; others are ignored. Example: index 3 sets 1U <<
            // 3 = 8.
            if (index < 0 || index > 31)
            {
                return;
            }

            m_enemyDic[characterId].m_isAte |= (1U << index);
        }

        /// <summary>
        /// 敵を捕食フラグを取得する
        /// </summary>
        public bool IsEnemyEat(string characterId, int index)
        {
            if (!m_enemyDic.ContainsKey(characterId))
            {
                return false;
            }

            if (index < 0 || index > 31)
            {
                return false;
            }

            // True when the bit at index is set.
            return ((m_enemyDic[characterId].m_isAte & (1U << index)) > 0) ? true : false;
        }

        /// <summary>
        /// イベント用に値をセットする
        /// </summary>
        public void SetEventValue(string id, int value)
        {
            // An unparsable or out-of-range ID becomes -1, which the int overload ignores.
            int index = GetEventIndex(id);
            SetEventValue(index, value);
        }

        /// <summary>
        /// イベント用に値をセットする
        /// </summary>
        public void SetEventValue(int index, int value)
        {
            // Writes any value into any slot, bypassing the category encodings used by the
            // sub-event and artifact methods.
            if (index < 0 || m_eventArray.Length <= index)
            {
                return; // オーバー    
            }
            m_eventArray[index].value = value;
        }

        /// <summary>
        /// イベント用の値を取得する
        /// 値：VALUEとして使用
        /// </summary>
        public int GetEventValue(string id)
        {
            // Returns -1 for an invalid ID; a slot that stores -1 reads the same.
            int index = GetEventIndex(id);
            if (index < 0)
            {
                return -1;
            }

            return m_eventArray[index].value;
        }

        /// <summary>
        /// イベント用の値を取得する
        /// 値：VALUEとして使用
        /// </summary>
        public int GetEventValue(int index)
        {
            if (index < 0 || index >= m_eventArray.Length)
            {
                return -1; // オーバー
            }

            return m_eventArray[index].value;
        }

        /// <summary>
        /// サブイベント用に進行度の値をセットする
        /// ビットフィールド
        /// </summary>
        public void SetSubEventProgress(string id, int progress)
        {
            // Only IDs in the sub-event range 600..999 are accepted.
            int index = GetEventIndex(id);
            if (!IsSubEventFlag(index))
            {
                return;
            }
            int value = m_eventArray[index].value;
            // Replaces the upper 16 bits with progress and keeps the lower 16 bits, where the
            // Running and Clear flags sit. Example: value 2 (clear) with progress 3 gives (3 <<
            // 16) | 2 = 196610.
            value = ((progress << 16) | (value & 65535));
            m_eventArray[index].value = value;
        }

        /// <summary>
        /// サブイベント用の進行度の値を取得する
        /// ビットフィールド
        /// </summary>
        public int GetSubEventProgress(string id)
        {
            int index = GetEventIndex(id);
            if (!IsSubEventFlag(index))
            {
                return -1;
            }
            int value = m_eventArray[index].value;
            // Arithmetic shift: the flag bits drop out, and a progress of 32768 or more, which was
            // stored into the sign bit, reads back negative.
            return (value >> 16); // 上位2バイトを引き出す（0-65535）
        }

        /// <summary>
        /// サブイベント用の実行フラグをセットする
        /// ビットフィールド
        /// </summary>
        public void SetSubEventRunning(string id, bool flag)
        {
            int index = GetEventIndex(id);
            if (!IsSubEventFlag(index))
            {
                return;
            }
            int value = m_eventArray[index].value;
            // Sets or clears only bit 0, leaving the progress and the clear bit intact.
            value = flag ? (value | (int)SubEventFlag.Running) : (value & (~(int)SubEventFlag.Running));
            m_eventArray[index].value = value;
        }

        /// <summary>
        /// サブイベント用の実行フラグを取得する
        /// ビットフィールド
        /// </summary>
        public bool IsSubEventRunning(string id)
        {
            int index = GetEventIndex(id);
            if (!IsSubEventFlag(index))
            {
                return false;
            }
            int value = m_eventArray[index].value;
            // IDs outside the sub-event range read false.
            return ((value & (int)SubEventFlag.Running) == 0) ? false : true;
        }

        /// <summary>
        /// サブイベント用のクリアー済みフラグをセットする
        /// ビットフィールド
        /// </summary>
        public void SetSubEventClear(string id, bool flag)
        {
            int index = GetEventIndex(id);
            if (!IsSubEventFlag(index))
            {
                return;
            }
            int value = m_eventArray[index].value;
            // Sets or clears only bit 1.
            value = flag ? (value | (int)SubEventFlag.Clear) : (value & (~(int)SubEventFlag.Clear));
            m_eventArray[index].value = value;
        }

        /// <summary>
        /// サブイベント用のクリアー済みフラグを取得する
        /// ビットフィールド
        /// </summary>
        public bool IsSubEventClear(string id)
        {
            int index = GetEventIndex(id);
            if (!IsSubEventFlag(index))
            {
                return false;
            }
            int value = m_eventArray[index].value;
            return ((value & (int)SubEventFlag.Clear) == 0) ? false : true;
        }

        /// <summary>
        /// Genイベント用の値をセットする
        /// </summary>
        public void SetGenValue(string id)
        {
            int index = GetEventIndex(id);
            if (!IsGenFlag(index))
            {
                return;
            }

            // Gen slots (1000..1499) work one way: they are set to 1, and only the generic
            // SetEventValue can write another value.
            m_eventArray[index].value = 1;
        }

        /// <summary>
        /// Genイベント用の値を取得する
        /// 0 or 1
        /// </summary>
        public int GetGenValue(string id)
        {
            int index = GetEventIndex(id);
            if (!IsGenFlag(index))
            {
                return -1;
            }

            // Returns the slot as stored, normally 0 or 1, and -1 for IDs outside the Gen range.
            return m_eventArray[index].value;
        }

        /// <summary>
        /// Foodイベント用の値をセットする
        /// </summary>
        public void SetFoodValue(string id)
        {
            int index = GetEventIndex(id);
            if (!IsFoodFlag(index))
            {
                return;
            }

            // Food slots (1500..1599) use the same one-way 1 marker.
            m_eventArray[index].value = 1;
        }

        /// <summary>
        /// Foodイベント用の値を取得する
        /// 0 or 1
        /// </summary>
        public int GetFoodValue(string id)
        {
            int index = GetEventIndex(id);
            if (!IsFoodFlag(index))
            {
                return -1;
            }

            return m_eventArray[index].value;
        }

        /// <summary>
        /// Cntイベント用の値をセットする
        /// </summary>
        public void SetCount(string id, int value)
        {
            int index = GetEventIndex(id);
            if (!IsCount(index))
            {
                return;
            }

            // Count slots (1600..1749) store any int as given.
            m_eventArray[index].value = value;
        }

        /// <summary>
        /// Cntイベント用の値を取得する
        /// 数値
        /// </summary>
        public int GetCount(string id)
        {
            int index = GetEventIndex(id);
            if (!IsCount(index))
            {
                return -1;
            }

            return m_eventArray[index].value;
        }

        /// <summary>
        /// Artifactイベント用の値をセットする
        /// 値が正なら配置数を増やし、それ以外なら減らす
        /// </summary>
        public void SetArtifactValue(string id, int value)
        {
            // Artifact slots (1750..1899) pack a placement count into the upper 16 bits and an
            // artifact index into the lower 16 bits.
            int index = GetEventIndex(id);
            if (!IsArtifact(index))
            {
                return;
            }

            int stock = m_eventArray[index].value;
            // Extracts the count; the & 65535 also discards any sign extension.
            int count = stock >> 16 & 65535; // 上位2バイトで配置数（0-65535）
            // Any positive value counts as one more placement, and zero or a negative value counts
            // as one removal.
            if (value > 0)
            {
                ++count;
            }
            else
            {
                --count;
            }

            int result = 0;
            // When the count falls to zero or below, the whole slot becomes 0, which clears the
            // stored index too.
            if (count > 0)
            {
                int artifactIndex = stock & 65535; // 下位2バイトでアーティファクトIndex（0-65535）
                // An existing index is kept; only an empty slot takes the new value as its index.
                // Example: empty slot with value 5 → count 1, index 5 → 65541; then value 7 →
                // count 2, index stays 5 → 131077; then value -1 twice → 65541, then 0.
                if (artifactIndex <= 0)
                {
                    artifactIndex = value; // 保持していなかったら今セットした値をセットしておく
                }
                // After the first add, only the sign of later values matters; the first positive
                // value becomes the stored index.
                result = (count << 16) | artifactIndex;
            }
            m_eventArray[index].value = result;
        }

        /// <summary>
        /// Artifactイベント用の値を取得する
        /// アーティファクトIndex値は1-99なので0はNULLとして扱う
        /// </summary>
        public int GetArtifactValue(string id)
        {
            int index = GetEventIndex(id);
            if (!IsArtifact(index))
            {
                return -1;
            }

            // Reads only the lower 16 bits, so the placement count does not show; 0 means no
            // artifact.
            return GetArtifactValue(index);
        }

        /// <summary>
        /// Artifactイベント用の値を取得する
        /// アーティファクトIndex値は1-99なので0はNULLとして扱う
        /// </summary>
        public int GetArtifactValue(int index)
        {
            if (!IsArtifact(index))
            {
                return -1;
            }

            // Masks off the placement count and returns the stored artifact index.
            return m_eventArray[index].value & 65535; // 下位2バイトでアーティファクトIndex（0-65535）
        }

        /// <summary>
        /// チュートリアル用の値をセットする
        /// </summary>
        public void SetTutorialValue(int index, int value)
        {
            // Tutorial slots (1900..1949) are addressed by raw index and store any value.
            if (!IsTutorial(index))
            {
                return;
            }

            m_eventArray[index].value = value;
        }

        /// <summary>
        /// チュートリアル用の値を取得する
        /// BitField
        /// 0 : 未実施
        /// 1 : 1回実施済み
        /// </summary>
        public int GetTutorialValue(int index)
        {
            if (!IsTutorial(index))
            {
                return -1;
            }

            return m_eventArray[index].value;
        }

        /// <summary>
        /// メインイベントかチェックする
        /// </summary>
        public bool IsMainEventFlag(int index)
        {
            // Plain range checks on slot numbers, while the string overloads parse the ID suffix
            // first. The ranges cover 0..4095 with no gaps: main 0-599, sub 600-999, Gen
            // 1000-1499, Food 1500-1599, Count 1600-1749, Artifact 1750-1899, Tutorial 1900-1949,
            // Patch 1950-1999, Free 2000-2047, Chat 2048-4095.
            if (index < EVENT_MAIN_MIN || index > EVENT_MAIN_MAX)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// メインイベントかチェックする
        /// </summary>
        public bool IsMainEventFlag(string id)
        {
            // Unparsable IDs give -1 and therefore false.
            int index = GetEventIndex(id);
            if (index < 0)
            {
                return false;
            }

            return IsMainEventFlag(index);
        }

        /// <summary>
        /// サブイベントかチェックする
        /// </summary>
        public bool IsSubEventFlag(int index)
        {
            if (index < EVENT_SUB_MIN || index > EVENT_SUB_MAX)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// サブイベントかチェックする
        /// </summary>
        public bool IsSubEventFlag(string id)
        {
            int index = GetEventIndex(id);
            if (index < 0)
            {
                return false;
            }

            return IsSubEventFlag(index);
        }

        /// <summary>
        /// Genイベントかチェックする
        /// </summary>
        public bool IsGenFlag(int index)
        {
            if (index < EVENT_GEN_MIN || index > EVENT_GEN_MAX)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Genイベントかチェックする
        /// </summary>
        public bool IsGenFlag(string id)
        {
            int index = GetEventIndex(id);
            if (index < 0)
            {
                return false;
            }

            return IsGenFlag(index);
        }

        /// <summary>
        /// Foodイベントかチェックする
        /// </summary>
        public bool IsFoodFlag(int index)
        {
            if (index < EVENT_FOOD_MIN || index > EVENT_FOOD_MAX)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Foodイベントかチェックする
        /// </summary>
        public bool IsFoodFlag(string id)
        {
            int index = GetEventIndex(id);
            if (index < 0)
            {
                return false;
            }

            return IsFoodFlag(index);
        }

        /// <summary>
        /// Cntイベントかチェックする
        /// </summary>
        public bool IsCount(int index)
        {
            if (index < EVENT_CNT_MIN || index > EVENT_CNT_MAX)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cntイベントかチェックする
        /// </summary>
        public bool IsCount(string id)
        {
            int index = GetEventIndex(id);
            if (index < 0)
            {
                return false;
            }

            return IsCount(index);
        }

        /// <summary>
        /// Chatイベントかチェックする
        /// </summary>
        public bool IsChat(int index)
        {
            if (index < EVENT_CHAT_MIN || index > EVENT_CHAT_MAX)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Chatイベントかチェックする
        /// </summary>
        public bool IsChat(string id)
        {
            int index = GetEventIndex(id);
            if (index < 0)
            {
                return false;
            }

            return IsChat(index);
        }

        /// <summary>
        /// Artifactイベントかチェックする
        /// </summary>
        public bool IsArtifact(int index)
        {
            if (index < EVENT_ARTIFACT_MIN || index > EVENT_ARTIFACT_MAX)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Artifactイベントかチェックする
        /// </summary>
        public bool IsArtifact(string id)
        {
            int index = GetEventIndex(id);
            if (index < 0)
            {
                return false;
            }

            return IsArtifact(index);
        }

        /// <summary>
        /// Tutorialイベントかチェックする
        /// </summary>
        public bool IsTutorial(int index)
        {
            if (index < EVENT_TUTORIAL_MIN || index > EVENT_TUTORIAL_MAX)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tutorialイベントかチェックする
        /// </summary>
        public bool IsTutorial(string id)
        {
            int index = GetEventIndex(id);
            if (index < 0)
            {
                return false;
            }

            return IsTutorial(index);
        }

        /// <summary>
        /// Patchイベントかチェックする
        /// </summary>
        public bool IsPatch(int index)
        {
            if (index < EVENT_PATCH_MIN || index > EVENT_PATCH_MAX)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Patchイベントかチェックする
        /// </summary>
        public bool IsPatch(string id)
        {
            int index = GetEventIndex(id);
            if (index < 0)
            {
                return false;
            }

            return IsPatch(index);
        }

        /// <summary>
        /// Freeイベントかチェックする
        /// </summary>
        public bool IsFree(int index)
        {
            // Free range 2000..2047; SaveParty reads slot 2006 from it.
            if (index < EVENT_FREE_MIN || EVENT_FREE_MAX < index)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Freeイベントかチェックする
        /// </summary>
        public bool IsFree(string id)
        {
            int index = GetEventIndex(id);
            if (index < 0)
            {
                return false;
            }

            return IsFree(index);
        }

        /// <summary>
        /// アイテムボックスを開けた
        /// 鍵を開けた
        /// </summary>
        public void SetItemBoxOpen(string id, bool value)
        {
            // Placement IDs outside slots 0..149 are ignored.
            if (m_itemBoxArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_itemBoxArray.Length)
            {
                return;
            }
            m_itemBoxArray[index].isOpen = value;
        }

        /// <summary>
        /// アイテムボックスを開けたかチェックする
        /// 鍵を開けたかチェックする
        /// </summary>
        public bool IsItemBoxOpen(string id)
        {
            if (m_itemBoxArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_itemBoxArray.Length)
            {
                return false;
            }
            return m_itemBoxArray[index].isOpen;
        }

        /// <summary>
        /// アイテムボックスを手に入れた
        /// 鍵を手に入れた
        /// </summary>
        public void SetItemBoxReleaseKey(string id, bool value)
        {
            if (m_itemBoxArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_itemBoxArray.Length)
            {
                return;
            }
            m_itemBoxArray[index].isReleaseKey = value;
        }

        /// <summary>
        /// アイテムボックスを手に入れたかチェックする
        /// 鍵を手に入れたかチェックする
        /// </summary>
        public bool IsItemBoxReleaseKey(string id)
        {
            if (m_itemBoxArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_itemBoxArray.Length)
            {
                return false;
            }
            return m_itemBoxArray[index].isReleaseKey;
        }

        /// <summary>
        /// アイテムボックスの開封数を取得する
        /// 開封した数だけ取得できる
        /// </summary>
        public int GetItemBoxCollectionCount()
        {
            if (m_itemBoxArray == null)
            {
                return 0;
            }
            int value = 0;
            // Counts opened boxes across all 150 slots, whether or not any placement uses the
            // slot.
            for (int i = 0; i < m_itemBoxArray.Length; ++i)
            {
                if (!m_itemBoxArray[i].isOpen)
                {
                    continue;
                }
                ++value;
            }
            return value;
        }

        /// <summary>
        /// 輝点にアクセスした
        /// </summary>
        public void SetShiningPointOpen(string id, long popTime)
        {
            if (m_shiningPointArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_shiningPointArray.Length)
            {
                return;
            }
            // Acts only while a present is pending. A setPresentId of 0 or less leaves the point
            // unchanged, so a second access before a new present has been set does nothing.
            if (m_shiningPointArray[index].setPresentId <= 0)
            {
                return;
            }
            // The next pop time is absolute play time: playTime plus the delay in seconds.
            // Example: playTime 1000 with popTime 300 gives 1300.
            m_shiningPointArray[index].nextTime = playTime + popTime;
            // The collected present's bit is ORed into the history mask, and the pending present
            // and memory item are cleared.
            m_shiningPointArray[index].getPresentId |= m_shiningPointArray[index].setPresentId;
            m_shiningPointArray[index].setPresentId = 0;
            m_shiningPointArray[index].getMemoryItemId = string.Empty;
            m_shiningPointArray[index].getMemoryItemNum = 0;
        }

        /// <summary>
        /// 輝点で回収したプレゼントIDをセットする
        /// </summary>
        public void SetShiningPointPresentId(string id, int presentIndex, int areaId)
        {
            if (m_shiningPointArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_shiningPointArray.Length)
            {
                return;
            }
            // Overwrites the pending present with a one-bit mask. Example: presentIndex 2 gives 4.
            // Index 31 sets the sign bit, and SetShiningPointOpen treats that negative value as no
            // present pending.
            m_shiningPointArray[index].setPresentId = 1 << presentIndex; // 前回取得したIDを上書き
            // A memory item is stored only when the area has one; otherwise the earlier memory
            // item stays.
            MstPresentData.Param memoryPresent = ItemCommon.GetShiningPointMemoryPresentData(areaId);
            if (memoryPresent != null)
            {
                m_shiningPointArray[index].getMemoryItemId = memoryPresent.m_itemId;
                m_shiningPointArray[index].getMemoryItemNum = memoryPresent.m_itemNum;
            }
        }

        /// <summary>
        /// 輝点で回収したプレゼントIDを取得する
        /// </summary>
        public int GetShiningPointPresentId(string id)
        {
            if (m_shiningPointArray == null)
            {
                return -1;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_shiningPointArray.Length)
            {
                return -1;
            }

            // Returns the pending mask, which is 0 once collected.
            return m_shiningPointArray[index].setPresentId;
        }

        /// <summary>
        /// 輝点で回収したメモリーアイテムを取得する
        /// </summary>
        public MstPresentData.Param GetShiningPointMemory(string id)
        {
            if (m_shiningPointArray == null)
            {
                return null;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_shiningPointArray.Length)
            {
                return null;
            }
            // A missing ID or a count of zero means no memory item; otherwise a new Param object
            // is built from the stored values on each call.
            if (OtherExtension.IsNullOrEmpty(m_shiningPointArray[index].getMemoryItemId) || m_shiningPointArray[index].getMemoryItemNum <= 0)
            {
                return null;
            }
            MstPresentData.Param memoryPresent = new MstPresentData.Param();
            memoryPresent.m_itemId = m_shiningPointArray[index].getMemoryItemId;
            memoryPresent.m_itemNum = m_shiningPointArray[index].getMemoryItemNum;
            return memoryPresent;
        }

        /// <summary>
        /// 輝点ポップするか
        /// </summary>
        public bool IsShiningPointPop(string id)
        {
            if (m_shiningPointArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_shiningPointArray.Length)
            {
                return false;
            }

            // A point with no timer pops; otherwise it pops once play time reaches nextTime.
            // Example: nextTime 1300 pops at playTime 1300 but not at 1299.
            if (m_shiningPointArray[index].nextTime <= 0L)
            {
                return true;
            }

            if (m_shiningPointArray[index].nextTime > playTime)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 輝点ポップする時間を取得する
        /// </summary>
        public long GetShiningPointNextTime(string id)
        {
            if (m_shiningPointArray == null)
            {
                return 0L;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_shiningPointArray.Length)
            {
                return 0L;
            }
            // Absolute play time in seconds; 0 when never set or for invalid IDs.
            return m_shiningPointArray[index].nextTime;
        }

        /// <summary>
        /// アーティファクトリリースを開けた
        /// </summary>
        public void SetArtifactReleaseOpen(string id)
        {
            if (m_artifactReleaseArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_artifactReleaseArray.Length)
            {
                return;
            }
            // One-way: this setter only ever writes true.
            m_artifactReleaseArray[index].isOpen = true;
        }

        /// <summary>
        /// アーティファクトリリースを開けたかチェックする
        /// </summary>
        public bool IsArtifactReleaseOpen(string id)
        {
            if (m_artifactReleaseArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_artifactReleaseArray.Length)
            {
                return false;
            }
            return m_artifactReleaseArray[index].isOpen;
        }

        /// <summary>
        /// セーブポイント解除キーを手に入れた
        /// </summary>
        public void SetSavePointReleaseKey(string id, bool value)
        {
            if (m_savePointArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_savePointArray.Length)
            {
                return;
            }
            // Key and lock setters store the given value, so they can also set a flag back to
            // false.
            m_savePointArray[index].isReleaseKey = value;
        }

        /// <summary>
        /// セーブポイント解除キーを手に入れたかチェックする
        /// </summary>
        public bool IsSavePointReleaseKey(string id)
        {
            if (m_savePointArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_savePointArray.Length)
            {
                return false;
            }
            return m_savePointArray[index].isReleaseKey;
        }

        /// <summary>
        /// 扉を開けた
        /// 鍵を開けた
        /// </summary>
        public void SetDoorOpen(string id, bool value)
        {
            if (m_doorArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_doorArray.Length)
            {
                return;
            }
            m_doorArray[index].isOpen = value;
        }

        /// <summary>
        /// 扉を開けたかチェックする
        /// 鍵を開けたかチェックする
        /// </summary>
        public bool IsDoorOpen(string id)
        {
            if (m_doorArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_doorArray.Length)
            {
                return false;
            }
            return m_doorArray[index].isOpen;
        }

        /// <summary>
        /// ブリッジを開けた
        /// 鍵を開けた
        /// </summary>
        public void SetBridgeOpen(string id, bool value)
        {
            if (m_bridgeArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_bridgeArray.Length)
            {
                return;
            }
            m_bridgeArray[index].isOpen = value;
        }

        /// <summary>
        /// ブリッジを開けたかチェックする
        /// 鍵を開けたかチェックする
        /// </summary>
        public bool IsBridgeOpen(string id)
        {
            if (m_bridgeArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_bridgeArray.Length)
            {
                return false;
            }
            return m_bridgeArray[index].isOpen;
        }

        /// <summary>
        /// エレベータ遷移ギミックを手に入れた
        /// アクセスキーを手に入れた
        /// </summary>
        public void SetElevatorMapJumpReleaseKey(string id, bool value)
        {
            if (m_elevatorMapJumpArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_elevatorMapJumpArray.Length)
            {
                return;
            }
            m_elevatorMapJumpArray[index].isReleaseKey = value;
        }

        /// <summary>
        /// エレベータ遷移ギミックを手に入れたかチェックする
        /// アクセスキーを手に入れたかチェックする
        /// </summary>
        public bool IsElevatorMapJumpReleaseKey(string id)
        {
            if (m_elevatorMapJumpArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_elevatorMapJumpArray.Length)
            {
                return false;
            }
            return m_elevatorMapJumpArray[index].isReleaseKey;
        }

        /// <summary>
        /// ワープ遷移ギミックを手に入れた
        /// </summary>
        public void SetWarpMapJumpReleaseKey(string id, bool value)
        {
            if (m_warpMapJumpArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_warpMapJumpArray.Length)
            {
                return;
            }
            m_warpMapJumpArray[index].isReleaseKey = value;
        }

        /// <summary>
        /// ワープ遷移ギミックを手に入れたかチェックする
        /// </summary>
        public bool IsWarpMapJumpReleaseKey(string id)
        {
            if (m_warpMapJumpArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_warpMapJumpArray.Length)
            {
                return false;
            }
            return m_warpMapJumpArray[index].isReleaseKey;
        }

        /// <summary>
        /// エレベータを手に入れた
        /// エレベータのキーを手に入れた
        /// </summary>
        public void SetElevatorReleaseKey(string id, bool value)
        {
            if (m_elevatorArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_elevatorArray.Length)
            {
                return;
            }
            m_elevatorArray[index].isReleaseKey = value;
        }

        /// <summary>
        /// エレベータを手に入れたかチェックする
        /// エレベータのキーを手に入れたかチェックする
        /// </summary>
        public bool IsElevatorReleaseKey(string id)
        {
            if (m_elevatorArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_elevatorArray.Length)
            {
                return false;
            }
            return m_elevatorArray[index].isReleaseKey;
        }

        /// <summary>
        /// エレベータを選択状態にする
        /// </summary>
        public void SetElevatorOn(string id, bool value)
        {
            if (m_elevatorArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_elevatorArray.Length)
            {
                return;
            }
            // isOn and isReleaseKey are separate flags of the same elevator slot, saved together.
            m_elevatorArray[index].isOn = value;
        }

        /// <summary>
        /// エレベータが選択状態かチェックする
        /// </summary>
        public bool IsElevatorOn(string id)
        {
            if (m_elevatorArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_elevatorArray.Length)
            {
                return false;
            }
            return m_elevatorArray[index].isOn;
        }

        /// <summary>
        /// 床を有効にした
        /// </summary>
        public void SetFloorOn(string id, bool value)
        {
            if (m_floorArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_floorArray.Length)
            {
                return;
            }
            m_floorArray[index].isOn = value;
        }

        /// <summary>
        /// 床を有効にしたかチェックする
        /// </summary>
        public bool IsFloorOn(string id)
        {
            if (m_floorArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_floorArray.Length)
            {
                return false;
            }
            return m_floorArray[index].isOn;
        }

        /// <summary>
        /// 徘徊モブを失神させた
        /// </summary>
        public void SetPatrolFaint(string id, bool value)
        {
            if (m_patrolArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_patrolArray.Length)
            {
                return;
            }
            m_patrolArray[index].isFaint = value;
        }

        /// <summary>
        /// 徘徊モブを失神させたかチェックする
        /// </summary>
        public bool IsPatrolFaint(string id)
        {
            if (m_patrolArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_patrolArray.Length)
            {
                return false;
            }
            return m_patrolArray[index].isFaint;
        }


        /// <summary>
        /// 障害物をどける方法を手に入れた
        /// 鍵を手に入れた
        /// </summary>
        public void SetObstacleReleaseKey(string id, bool value)
        {
            if (m_obstacleArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_obstacleArray.Length)
            {
                return;
            }
            m_obstacleArray[index].isReleaseKey = value;
        }

        /// <summary>
        /// 障害物をどける方法を手に入れたかチェックする
        /// 鍵を手に入れた
        /// </summary>
        public bool IsObstacleReleaseKey(string id)
        {
            if (m_obstacleArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_obstacleArray.Length)
            {
                return false;
            }
            return m_obstacleArray[index].isReleaseKey;
        }

        /// <summary>
        /// 障害物を撤去した
        /// </summary>
        public void SetObstacleDestruction(string id, bool value)
        {
            if (m_obstacleArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_obstacleArray.Length)
            {
                return;
            }
            m_obstacleArray[index].isDestruction = value;
        }

        /// <summary>
        /// 障害物を撤去したかチェックする
        /// </summary>
        public bool IsObstacleDestruction(string id)
        {
            if (m_obstacleArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_obstacleArray.Length)
            {
                return false;
            }
            return m_obstacleArray[index].isDestruction;
        }

        /// <summary>
        /// 青銅像を鑑賞したか
        /// </summary>
        public void SetBronzeStatueEnd(string id, bool value)
        {
            if (m_bronzeStatueArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_bronzeStatueArray.Length)
            {
                return;
            }
            m_bronzeStatueArray[index].isEnd = value;
        }

        /// <summary>
        /// 青銅像を鑑賞したかチェックする
        /// </summary>
        public bool IsBronzeStatueEnd(string id)
        {
            if (m_bronzeStatueArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_bronzeStatueArray.Length)
            {
                return false;
            }
            return m_bronzeStatueArray[index].isEnd;
        }

        /// <summary>
        /// パネルを光らせた
        /// </summary>
        public void SetPanelOn(string id, bool value)
        {
            if (m_panelArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_panelArray.Length)
            {
                return;
            }
            m_panelArray[index].isOn = value;
        }

        /// <summary>
        /// パネルを光らせたかチェックする
        /// </summary>
        public bool IsPanelOn(string id)
        {
            if (m_panelArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_panelArray.Length)
            {
                return false;
            }
            return m_panelArray[index].isOn;
        }

        /// <summary>
        /// 釣りスポットを釣りしたタイマーをセットする
        /// </summary>
        public void SetFishingNextTime(string id, int nextSecond)
        {
            if (m_fishingArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_fishingArray.Length)
            {
                return;
            }
            // As with shining points, the timer is absolute play time: nextSecond is added to the
            // current playTime.
            m_fishingArray[index].nextTime = playTime + nextSecond;
        }

        /// <summary>
        /// 釣りポイントに行けるか
        /// </summary>
        public bool IsFishingEnable(string id)
        {
            if (m_fishingArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_fishingArray.Length)
            {
                return false;
            }

            // No timer means fishing is allowed; otherwise it is allowed once playTime reaches
            // nextTime.
            if (m_fishingArray[index].nextTime <= 0L)
            {
                return true;
            }

            if (m_fishingArray[index].nextTime > playTime)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 落とし物を手に入れた
        /// 落とし物のキーを手に入れた
        /// </summary>
        public void SetLostObjectReleaseKey(string id, bool value)
        {
            if (m_lostObjectArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_lostObjectArray.Length)
            {
                return;
            }
            m_lostObjectArray[index].isReleaseKey = value;
        }

        /// <summary>
        /// 落とし物を手に入れたかチェックする
        /// 落とし物のキーを手に入れたかチェックする
        /// </summary>
        public bool IsLostObjectReleaseKey(string id)
        {
            if (m_lostObjectArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_lostObjectArray.Length)
            {
                return false;
            }
            return m_lostObjectArray[index].isReleaseKey;
        }

        /// <summary>
        /// 力場を反転した
        /// </summary>
        public void SetForceFieldReverse(string id, bool value)
        {
            if (m_forceFieldArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_forceFieldArray.Length)
            {
                return;
            }
            m_forceFieldArray[index].isReverse = value;
        }

        /// <summary>
        /// 力場を反転したかチェックする
        /// </summary>
        public bool IsForceFieldReverse(string id)
        {
            if (m_forceFieldArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_forceFieldArray.Length)
            {
                return false;
            }
            return m_forceFieldArray[index].isReverse;
        }

        /// <summary>
        /// 敵消去ギミック制御情報を設定する
        /// </summary>
        public void SetEnemyEraserOn(string id, bool value)
        {
            if (m_enemyEraserArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_enemyEraserArray.Length)
            {
                return;
            }
            m_enemyEraserArray[index].isOn = value;
        }

        /// <summary>
        /// 敵消去ギミックが有効かチェックする
        /// </summary>
        public bool IsEnemyEraserOn(string id)
        {
            if (m_enemyEraserArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_enemyEraserArray.Length)
            {
                return false;
            }
            return m_enemyEraserArray[index].isOn;
        }

        /// <summary>
        /// 破壊オブジェクトを手に入れた
        /// </summary>
        public void SetDestructionReleaseKey(string id, bool value)
        {
            if (m_destructionArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_destructionArray.Length)
            {
                return;
            }
            m_destructionArray[index].isReleaseKey = value;
        }

        /// <summary>
        /// 破壊オブジェクトを手に入れたかチェックする
        /// </summary>
        public bool IsDestructionReleaseKey(string id)
        {
            if (m_destructionArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_destructionArray.Length)
            {
                return false;
            }
            return m_destructionArray[index].isReleaseKey;
        }

        /// <summary>
        /// ロストポイントにアクセスしたフラグを設定する
        /// </summary>
        public void SetLostPointAccess(string id)
        {
            // Lost points are found by ID suffix as well; invalid IDs do nothing.
            int index = GetLostPointIndex(id);
            if (index < 0)
            {
                return;
            }

            m_lostPointArray[index].m_placementId = id;
            // The first access time is kept and later accesses do not refresh it. Because 0 counts
            // as unset, an access at playTime 0 is recorded again on the next access.
            m_lostPointArray[index].m_accessTime  = (m_lostPointArray[index].m_accessTime <= 0L) ? playTime : m_lostPointArray[index].m_accessTime; // 一度設定したアクセス時間は更新しない
        }

        /// <summary>
        /// ロストポイントにアクセスしたかチェックする
        /// </summary>
        public bool IsLostPointAccess(string id)
        {
            int index = GetLostPointIndex(id);
            if (index < 0)
            {
                return false;
            }

            // Accessed means a positive access time.
            return (m_lostPointArray[index].m_accessTime <= 0L) ? false : true;
        }

        /// <summary>
        /// アーティファクト情報を保存する
        /// 削除の場合はString.Emptyを渡す。
        /// </summary>
        public void SetLostPointArtifactId(string id, string artifactId)
        {
            // Swaps the artifact placed at a lost point and keeps counts and passive lists in
            // step. The previous artifact's count drops by one (not below 0) and this placement is
            // removed from all three passives. If the new ID is non-empty, it is added as enabled
            // to all three and its count rises by one. Example: a slot holding A (count 1) set to
            // B → A 0, B +1.
            int index = GetLostPointIndex(id);
            if (index < 0)
            {
                return;
            }

            // Marks the new ID as placed at some point; an empty or unknown ID is ignored here.
            SetPlacedArtifactId(artifactId); // アーティファクトIDの配置したフラグ
            string prevArtifactId = m_lostPointArray[index].m_artifactId;
            if (!OtherExtension.IsNullOrEmpty(prevArtifactId))
            {
                SetPlacedArtifactCount(prevArtifactId, GetPlacedArtifactCount(prevArtifactId) - 1);
            }

            // 紐づいているアーティファクト情報を全削除（パッシブ効果の削除）
            for (int i = 0; i < m_floorPassiveArray.Length; ++i)
            {
                // Removing first drops any disabled state the placement had in a passive, so the
                // new placement starts enabled everywhere.
                FloorPassive floorPassive = m_floorPassiveArray[i];
                if (!floorPassive.m_enableDic.ContainsKey(id))
                {
                    continue;
                }
                floorPassive.m_enableDic.Remove(id);
            }

            // 配置できる場合は配置しているテーブルに追加する
            if (!OtherExtension.IsNullOrEmpty(artifactId))
            {
                // The placement is enabled in every passive list, not only in the active one.
                for (int i = 0; i < m_floorPassiveArray.Length; ++i)
                {
                    FloorPassive floorPassive = m_floorPassiveArray[i];
                    if (!floorPassive.m_enableDic.ContainsKey(id))
                    {
                        floorPassive.m_enableDic.Add(id, true);
                    }
                    else
                    {
                        floorPassive.m_enableDic[id] = true;
                    }
                }
                SetPlacedArtifactCount(artifactId, GetPlacedArtifactCount(artifactId) + 1);
            }

            // The placement ID is stored even when the artifact is cleared, so the slot still
            // appears in GetLostPointList.
            m_lostPointArray[index].m_placementId = id;
            m_lostPointArray[index].m_artifactId = artifactId;
            m_lostPointArray[index].m_createdTime = playTime;
        }
        
        /// <summary>
        /// アーティファクト情報を取得する
        /// </summary>
        public string GetLostPointArtifactId(string id)
        {
            int index = GetLostPointIndex(id);
            if (index < 0)
            {
                return string.Empty;
            }

            // Null or empty for slots with nothing placed.
            return m_lostPointArray[index].m_artifactId;
        }

        /// <summary>
        /// アーティファクト名を保存する
        /// </summary>
        public void SetArtifactName(string id, string artifactName)
        {
            int index = GetLostPointIndex(id);
            if (index < 0)
            {
                return;
            }

            // The name is stored on the lost-point slot, keyed by placement ID, not on the
            // artifact record.
            m_lostPointArray[index].m_name = artifactName;
        }

        /// <summary>
        /// アーティファクト名を取得する
        /// </summary>
        public string GetArtifactName(string id)
        {
            int index = GetLostPointIndex(id);
            if (index < 0)
            {
                return string.Empty;
            }

            return m_lostPointArray[index].m_name;
        }

        /// <summary>
        /// ロストポイント情報を取得する
        /// </summary>
        /// <returns>配置IDが設定されているロストポイント</returns>
        public List<LostPoint> GetLostPointList(bool includeInactive = true)
        {
            // Returns only slots that have a placement ID. With includeInactive false, it also
            // drops placements that are missing from the active passive or disabled in it.
            List<LostPoint> lostPointList = new List<LostPoint>();
            if(OtherExtension.IsNullOrEmpty(m_lostPointArray))
            {
                return lostPointList;
            }

            for (int i = 0; i < m_lostPointArray.Length; ++i)
            {
                string placementId = m_lostPointArray[i].m_placementId;
                if (OtherExtension.IsNullOrEmpty(placementId))
                {
                    continue;
                }

                // activeFloorPassive is read on each pass and must not be null here.
                if(!includeInactive && (!activeFloorPassive.m_enableDic.ContainsKey(placementId) || !activeFloorPassive.m_enableDic[placementId]))
                {
                    continue; // 現在のフロアパッシブで無効なものは除外
                }

                lostPointList.Add(m_lostPointArray[i]);
            }
            return lostPointList;
        }

        /// <summary>
        /// アーティファクト情報を閲覧した
        /// </summary>
        public void SetArtifactBrowsed(string artifactId)
        {
            // Unknown artifact IDs are ignored, including those past the 200 cap.
            if (!m_artifactDic.ContainsKey(artifactId))
            {
                return;
            }

            m_artifactDic[artifactId].m_isBrowsed = true;
        }

        /// <summary>
        /// アーティファクト情報を閲覧したフラグを取得する
        /// </summary>
        public bool IsArtifactBrowsed(string artifactId)
        {
            if (!m_artifactDic.ContainsKey(artifactId))
            {
                return false;
            }

            return m_artifactDic[artifactId].m_isBrowsed;
        }

        /// <summary>
        /// アーティファクト情報を配置した
        /// </summary>
        private void SetPlacedArtifactId(string artifactId)
        {
            if (!m_artifactDic.ContainsKey(artifactId))
            {
                return;
            }

            // One-way: the placed flag stays true when the artifact is later removed.
            m_artifactDic[artifactId].m_isPlaced = true;
        }

        /// <summary>
        /// アーティファクト情報を配置したか取得する
        /// </summary>
        public bool IsPlacedArtifactId(string artifactId)
        {
            if (!m_artifactDic.ContainsKey(artifactId))
            {
                return false;
            }

            return m_artifactDic[artifactId].m_isPlaced;
        }

        /// <summary>
        /// アーティファクトの配置数カウンターをセットする
        /// </summary>
        public void SetPlacedArtifactCount(string artifactId, int value)
        {
            if (OtherExtension.IsNullOrEmpty(artifactId))
            {
                return;
            }

            if (!m_artifactDic.ContainsKey(artifactId))
            {
                return;
            }
            // Never stores less than 0, so a decrement from 0 stays at 0.
            m_artifactDic[artifactId].m_placedCount = Mathf.Max(0, value);
        }

        /// <summary>
        /// アーティファクト配置カウンターを取得する
        /// </summary>
        public int GetPlacedArtifactCount(string artifactId)
        {
            if (OtherExtension.IsNullOrEmpty(artifactId))
            {
                return 0;
            }

            if (!m_artifactDic.ContainsKey(artifactId))
            {
                return 0;
            }

            return m_artifactDic[artifactId].m_placedCount;
        }

        /// <summary>
        /// アーティファクトのIDリストを取得する
        /// ※同じものが複数個ありうる
        /// </summary>
        public List<string> GetArtifactIdList()
        {
            // One entry per occupied slot, in slot order, so an artifact placed at two lost points
            // appears twice.
            List<string> list = new List<string>();
            // 配置済みのアーティファクトIDスロット
            for (int i = 0; i < m_lostPointArray.Length; ++i)
            {
                if (OtherExtension.IsNullOrEmpty(m_lostPointArray[i].m_artifactId))
                {
                    continue;
                }
                list.Add(m_lostPointArray[i].m_artifactId);
            }
            return list;
        }

        /// <summary>
        /// 有効となっているアーティファクトのロストポイントリストを取得する
        /// </summary>
        public List<LostPoint> GetEnableArtifactList()
        {
            // Unlike GetLostPointList with includeInactive false, this keeps a placement that is
            // absent from the active passive and drops only one explicitly disabled. Slots with no
            // artifact are dropped too.
            FloorPassive floorPassive = activeFloorPassive;
            List<LostPoint> list = new List<LostPoint>();
            for (int i = 0; i < m_lostPointArray.Length; ++i)
            {
                if (OtherExtension.IsNullOrEmpty(m_lostPointArray[i].m_placementId))
                {
                    continue;
                }
                if (OtherExtension.IsNullOrEmpty(m_lostPointArray[i].m_artifactId))
                {
                    continue;
                }
                if (floorPassive.m_enableDic.ContainsKey(m_lostPointArray[i].m_placementId) && !floorPassive.m_enableDic[m_lostPointArray[i].m_placementId])
                {
                    continue;
                }
                list.Add(m_lostPointArray[i]);
            }
            return list;
        }

        /// <summary>
        /// ショップアイテム情報を取得する
        /// </summary>
        public ShopItem GetShopItem(string itemId)
        {
            if (OtherExtension.IsNullOrEmpty(itemId))
            {
                return null;
            }

            // なければ作る。
            if (!m_shopItemDic.ContainsKey(itemId))
            {
                // Shop entries are created on first request, up to 630. Past that, null is
                // returned for new IDs, which keeps the dictionary within the 630 records
                // CreateSaveData writes.
                if (m_shopItemDic.Count >= SHOP_ITEM_MAX)
                {
                    return null;
                }
                ShopItem newShopItem = new ShopItem();
                m_shopItemDic.Add(itemId, newShopItem);
            }
            return m_shopItemDic[itemId];
        }

        /// <summary>
        /// オリジナルコマンドの名前を設定する
        /// </summary>
        public void SetOriginalCommandName(string id, string originalCommandName)
        {
            if (OtherExtension.IsNullOrEmpty(id))
            {
                return;
            }
            // Only IDs from the master original-command tables exist; other IDs are ignored.
            if (!m_originalCommandDic.ContainsKey(id))
            {
                return;
            }
            m_originalCommandDic[id].m_name = originalCommandName;
        }

        /// <summary>
        /// オリジナルコマンドの名前を取得する
        /// </summary>
        public string GetOriginalCommandName(string id)
        {
            if (OtherExtension.IsNullOrEmpty(id))
            {
                return string.Empty;
            }
            if (!m_originalCommandDic.ContainsKey(id))
            {
                return string.Empty;
            }
            return m_originalCommandDic[id].m_name;
        }

        /// <summary>
        /// オリジナルコマンド使用済みを設定する
        /// </summary>
        public void SetOriginalCommandUsed(string id)
        {
            if (OtherExtension.IsNullOrEmpty(id))
            {
                return;
            }
            if (!m_originalCommandDic.ContainsKey(id))
            {
                return;
            }
            m_originalCommandDic[id].m_isUsed = true;
        }

        /// <summary>
        /// オリジナルコマンド使用済みかチェックする
        /// </summary>
        public bool IsOriginalCommandUsed(string id)
        {
            if (OtherExtension.IsNullOrEmpty(id))
            {
                return false;
            }
            if (!m_originalCommandDic.ContainsKey(id))
            {
                return false;
            }
            return m_originalCommandDic[id].m_isUsed;
        }

        /// <summary>
        /// すべてのオリジナルコマンドが使用済みかチェックする
        /// </summary>
        public bool IsAllOriginalCommandUsed()
        {
            // An empty dictionary reports true.
            foreach (var kvp in m_originalCommandDic)
            {
                if (!kvp.Value.m_isUsed)
                {
                    return false; // １つでも使ってないものがあったらダメー
                }
            }
            return true;
        }

        /// <summary>
        /// 敵をメモリー抽出済みにする
        /// </summary>
        public void SetMemoryExtraction(string id)
        {
            // Memory-extraction slots are addressed by ID suffix, 0..79.
            if (m_memoryExtractionArray == null)
            {
                return;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_memoryExtractionArray.Length)
            {
                return;
            }
            m_memoryExtractionArray[index].isExtraction = true;
        }

        /// <summary>
        /// 敵がメモリー抽出済みか取得する
        /// </summary>
        public bool IsMemoryExtraction(string id)
        {
            if (m_memoryExtractionArray == null)
            {
                return false;
            }
            int index = GetSaveDataIndex(id);
            if (index < 0 || index >= m_memoryExtractionArray.Length)
            {
                return false;
            }
            return m_memoryExtractionArray[index].isExtraction;
        }

        /// <summary>
        /// 一時セーブ
        /// </summary>
        public void SaveTemporary()
        {
            // Builds a full encrypted image in memory, with the same side effects as
            // CreateSaveData: live scene state is pulled into fields, and pending event overrides
            // are consumed.
            SaveData saveData = CreateSaveData();
            m_temporarySaveData = saveData.m_binary;
        }

        /// <summary>
        /// 一時ロード
        /// </summary>
        public void LoadTemporary()
        {
            // Nothing happens when no temporary image exists.
            if (m_temporarySaveData == null)
            {
                return;
            }
            // The stored bytes are encrypted, so they are decrypted the same way as a file image.
            // If the version or hash check fails, Load returns false without resetting state, and
            // the buffer is still dropped and isLoaded still set.
            Load(ref m_temporarySaveData, true);
            // A temporary image can be loaded only once.
            m_temporarySaveData = null;
            isLoaded = true;
        }

        // ================================================================ //
        //  セーブ/ロード
        // ================================================================ //

        // MARK: - セーブ/ロード

        /// <summary>
        /// 現在のフロア・エリア・プレイヤー位置を保存する
        /// </summary>
        private void SaveFloor()
        {
            // For each saved location value, takes the one-shot override on EventManager if
            // present, else the live scene value, and clears each override it uses.
            EventManager eventManager = SingletonMonoBehaviour<EventManager>.instance;
            if (!OtherExtension.IsNullOrEmpty(eventManager.saveFloorName))
            {
                // The override name is used once; the next save falls back to the current scene
                // name.
                floorId = eventManager.saveFloorName;
                eventManager.saveFloorName = null;
            }
            else
            {
                floorId = SceneChangeManager.currentSceneName;
            }

            // Uses the area override if set, otherwise the area that GameManager reports.
            if (eventManager.saveAreaId.HasValue)
            {
                areaId = eventManager.saveAreaId.Value;
                eventManager.saveAreaId = null;
            }
            else
            {
                areaId = SingletonMonoBehaviour<GameManager>.instance.GetAreaId();
            }

            // With neither a controlled character nor an override, the earlier position and
            // rotation stay as they were.
            FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
            if (eventManager.savePosition.HasValue)
            {
                SingletonMonoBehaviour<SaveDataManager>.instance.playerPosition = eventManager.savePosition.Value;
                eventManager.savePosition = null;
            }
            else if (controlCharacter != null)
            {
                SingletonMonoBehaviour<SaveDataManager>.instance.playerPosition = controlCharacter.transform.position;
            }

            if (eventManager.saveRotY.HasValue)
            {
                SingletonMonoBehaviour<SaveDataManager>.instance.playerRotY = eventManager.saveRotY.Value;
                eventManager.saveRotY = null;
            }
            else if (controlCharacter != null)
            {
                SingletonMonoBehaviour<SaveDataManager>.instance.playerRotY = controlCharacter.transform.rotation.eulerAngles.y;
            }

            // The camera lock area is always copied from the main camera; there is no override for
            // it.
            SingletonMonoBehaviour<SaveDataManager>.instance.cameraLockAreaIndex = SingletonMonoBehaviour<MainCameraManager>.instance.cameraLockAreaIndex;
        }

        /// <summary>
        /// 飛空艇の位置を保存する
        /// </summary>
        public void SaveAirship()
        {
            // If no airship exists in the scene, the earlier stored position stays.
            FieldGimmickAirship airship = SingletonMonoBehaviour<FieldGimmickManager>.instance.airShip;
            if (airship != null)
            {
                SingletonMonoBehaviour<SaveDataManager>.instance.airshipPosition = airship.transform.position;
                SingletonMonoBehaviour<SaveDataManager>.instance.airshipRotY = airship.transform.rotation.eulerAngles.y;
            }
        }

        /// <summary>
        /// 船の位置を保存する
        /// </summary>
        public void SaveShip()
        {
            // Same for the ship: without one in the scene, the stored values stay.
            FieldGimmickShip ship = SingletonMonoBehaviour<FieldGimmickManager>.instance.ship;
            if (ship != null)
            {
                SingletonMonoBehaviour<SaveDataManager>.instance.shipPosition = ship.transform.position;
                SingletonMonoBehaviour<SaveDataManager>.instance.shipRotY = ship.transform.rotation.eulerAngles.y;
            }
        }

        /// <summary>
        /// NPC・敵の配置情報を保存する
        /// </summary>
        public void SavePlacement()
        {
            // When EventManager says not to save placement, both lists are emptied and the flag is
            // set back to true, so the skip applies to one save only.
            if (!SingletonMonoBehaviour<EventManager>.instance.isSavePlacementInfo)
            {
                m_placement.m_npcPlacement.m_unitList.Clear();
                m_placement.m_enemyPlacementList.Clear();
                SingletonMonoBehaviour<EventManager>.instance.isSavePlacementInfo = true;
                return;
            }

            // NPC
            m_placement.m_npcPlacement.m_unitList.Clear();
            // Only these looping clip names are recorded. Any other playing clip leaves the unit's
            // clip name null, which is written as an empty field.
            string[] saveAnimationClipNames = new string[] { "b_deathLoop", "f_idleLoop", "f_deathLoop", "s_downLoop", "s_faintLoop", "s_squatLoop" };
            List<FieldCharacter> npcList = SingletonMonoBehaviour<FieldNpcManager>.instance.characterList;
            for (int i = 0; i < npcList.Count; ++i)
            {
                FieldCharacter character = npcList[i];
                NpcParameter parameter = character.GetParameter<NpcParameter>();
                if (parameter == null)
                {
                    continue;
                }
                // The list was created with capacity NPC_UNIT_MAX (48) and this check stops it
                // from growing, so NPCs past 48 are not saved.
                if (m_placement.m_npcPlacement.m_unitList.Capacity <= m_placement.m_npcPlacement.m_unitList.Count)
                {
                    break;
                }

                NpcPlacement.Unit unit = new NpcPlacement.Unit();
                unit.m_placementId = parameter.placementId;
                unit.m_position = character.transform.position;
                unit.m_rotY = character.transform.eulerAngles.y;
                AnimationController animCtrl = character.animCtrl;
                if (animCtrl != null)
                {
                    string animationClipName = animCtrl.GetPlayingAnimationClipName();
                    // Requires an exact match against the allowed clip names.
                    int findIndex = System.Array.FindIndex(saveAnimationClipNames, saveName => saveName == animationClipName);
                    if (findIndex >= 0)
                    {
                        unit.m_animationClipName = animationClipName;
                    }
                }
                // The active state is activeInHierarchy, so an NPC hidden by an inactive parent is
                // saved as inactive.
                unit.m_isActive = character.gameObject.activeInHierarchy;
                m_placement.m_npcPlacement.m_unitList.Add(unit);
            }

            // 敵
            m_placement.m_enemyPlacementList.Clear();
            // Groups are taken in dictionary enumeration order, and at most 20 are saved.
            Dictionary<string, GameObject> groupDic = SingletonMonoBehaviour<FieldEnemyManager>.instance.groupDic;
            foreach (KeyValuePair<string, GameObject> kvp in groupDic)
            {
                if (m_placement.m_enemyPlacementList.Count >= ENEMY_PLACEMENT_LIST_MAX)
                {
                    break;
                }

                GameObject group = kvp.Value;
                List<FieldCharacter> enemyList = SingletonMonoBehaviour<FieldEnemyManager>.instance.GetGroup(group.name, false);
                EnemyPlacement enemyPlacement = new EnemyPlacement();
                enemyPlacement.m_placementId = group.name;
                enemyPlacement.m_enemySetDataIndex = -1;
                // The group record keeps the group's own activeSelf, whichever of its enemies are
                // saved.
                enemyPlacement.m_groupActive = group.activeSelf;
                for (int i = 0; i < enemyList.Count; ++i)
                {
                    FieldCharacter enemy = enemyList[i];
                    // Inactive enemies and enemies at 0 HP or below are not saved, and at most 8
                    // are saved per group.
                    if (!enemy.gameObject.activeSelf)
                    {
                        continue;
                    }
                    if (enemyPlacement.m_unitList.Count >= ENEMY_UNIT_MAX)
                    {
                        break;
                    }
                    EnemyParameter parameter = enemy.GetParameter<EnemyParameter>();
                    if (parameter.nowHitPoint <= 0)
                    {
                        continue;
                    }
                    EnemyPlacement.Unit unit = new EnemyPlacement.Unit();
                    unit.m_enemyIndex = parameter.enemyIndex;
                    unit.m_level = parameter.level;
                    unit.m_enemyId = parameter.characterId;
                    unit.m_position = enemy.transform.position;
                    unit.m_rotY = enemy.transform.eulerAngles.y;
                    // The first saved unit's enemy-set data index becomes the group's index.
                    if (enemyPlacement.m_enemySetDataIndex < 0)
                    {
                        enemyPlacement.m_enemySetDataIndex = parameter.enemySetDataIndex;
                    }
                    enemyPlacement.m_unitList.Add(unit);
                }
                // A group with no saved unit keeps -1 and is dropped, so wiped-out groups are not
                // restored.
                if (enemyPlacement.m_enemySetDataIndex < 0)
                {
                    continue;
                }
                m_placement.m_enemyPlacementList.Add(enemyPlacement);
            }
        }

        /// <summary>
        /// パーティー情報を保存する
        /// </summary>
        public void SaveParty()
        {
            // Copies each parameter's summary into the nine-slot header arrays by list index.
            // Characters outside the party get an empty name and -1 for level and parameter.
            for (int i = 0; i < m_playerParameterList.Count; ++i)
            {
                PlayerParameter parameter = m_playerParameterList[i];
                if (parameter.isPartyIn)
                {
                    m_playerName[i] = parameter.name;
                    m_playerLevel[i] = parameter.level;
                    // For this character ID, the parameter slot holds the value of event slot
                    // 2006.
                    if (parameter.characterId == "CP_0008")
                    {
                        m_playerParameter[i] = SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2006);
                    }
                }
                else
                {
                    m_playerName[i] = string.Empty;
                    m_playerLevel[i] = -1;
                    m_playerParameter[i] = -1;
                }
            }
        }

        /// <summary>
        /// セーブデータを作成する
        /// </summary>
        public SaveData CreateSaveData()
        {
            // These five calls run before serializing so the image holds current scene state; they
            // also consume EventManager's one-shot overrides.
            SaveFloor();
            SaveAirship();
            SaveShip();
            SavePlacement();
            SaveParty();

            // Every block after this is written in a fixed order that Load reads back one for one.
            // Most blocks write a count and then pad to a fixed maximum, so the image length stays
            // constant.
            SaveData saveData = new SaveData();
            saveData.Initialize();

            // ★汎用データ
            saveData.Add(m_version);
            // From the version through m_isClear this is the header prefix that LoadHeader reads,
            // so the order and widths must match there as well.
            saveData.Add(m_playTime);
            saveData.Add(m_gameTime);
            saveData.Add(m_scenarioProgress);
            saveData.Add(m_money);

            // MARK: - シーン
            saveData.Add(m_floorId, FLOOR_ID_LENGTH);
            saveData.Add(m_areaId);
            // Nine names, then nine levels, then nine parameters, matching SaveDataHeader's
            // arrays.
            for (int i = 0; i < m_playerName.Length; ++i)
            {
                saveData.Add(m_playerName[i], NAME_LENGTH);
            }
            for (int i = 0; i < m_playerLevel.Length; ++i)
            {
                saveData.Add(m_playerLevel[i]);
            }
            for (int i = 0; i < m_playerParameter.Length; ++i)
            {
                saveData.Add(m_playerParameter[i]);
            }

            // MARK: - ゲーム
            saveData.Add(m_isClear);

            // MARK: - メインシーン
            saveData.Add(m_mainSceneState);
            saveData.Add(m_minimapState);
            saveData.Add(m_cameraLockAreaIndex);
            saveData.Add(m_floorPassiveIndex);
            saveData.Add((int)m_itemSort);

            // MARK: - 機械装甲
            saveData.Add((int)m_machineryState);
            saveData.Add(m_machineryEnergy);
            saveData.Add(m_machineryEnergyMax);
            saveData.Add(m_machineryBoostTime);
            saveData.Add(m_machineryBoostEnable);
            saveData.Add(m_machineryScanTime);
            saveData.Add(m_machineryScanEnable);

            // MARK: - プレイヤー
            saveData.Add(m_playerPosition);
            saveData.Add(m_playerRotY);

            // ◆統計情報
            saveData.Add(m_totalExperience);
            saveData.Add(m_totalMoney);
            saveData.Add(m_battleCount);
            saveData.Add(m_humanBattleActionCount);
            saveData.Add(m_machineryBattleActionCount);
            saveData.Add(m_machineryKillCount);
            saveData.Add(m_setsunaKillCount);
            saveData.Add(m_maxHitCount);
            saveData.Add(m_maxSimultaneousAttackCount);
            saveData.Add(m_maxDamage);
            saveData.Add(m_weakAttackCount);
            saveData.Add(m_criticalCount);
            saveData.Add(m_avoidCount);
            saveData.Add(m_spritniteCreateCount);
            saveData.Add(m_sublimationCount);
            saveData.Add(m_setsunaSystemCount);
            saveData.Add(m_counterCount);
            saveData.Add(m_fishingCount);
            saveData.Add(m_shiningPointCount);
            saveData.Add(m_artifactCreateCount);
            saveData.Add(m_machineryMenuCount);
            saveData.Add(m_foodCount);
            saveData.Add(m_scanKillCount);
            saveData.Add(m_shopBuyMoney);
            saveData.Add(m_shopSellMoney);
            saveData.Add(m_fieldMoveDistance);
            saveData.Add(m_battleMoveDistance);
            saveData.Add(m_recoveryHpMoveDistance);
            saveData.Add(m_recoveryMpMoveDistance);
            saveData.Add(m_debuffSlipMoveDistance);
            saveData.Add(m_groundDamageDistance);
            saveData.Add(m_groundDamageTime);

            // ★アイテムリスト
            for (int i = 0; i < m_itemList.Length; ++i)
            {
                // Each category writes its list's Capacity and then that many records, using blank
                // Items for slots past Count. Load reads this count back, so a list that grew past
                // its initial capacity writes more records.
                saveData.Add(m_itemList[i].Capacity);
                for (int j = 0; j < m_itemList[i].Capacity; ++j)
                {
                    Item item = null;
                    // Blank padding records carry an empty ID. Load skips them for common
                    // categories and turns them into empty slots for unique ones.
                    if (m_itemList[i].Count > j)
                    {
                        item = m_itemList[i][j];
                    }
                    else
                    {
                        item = new Item();
                    }
                    saveData.Add(item.itemId, ITEM_ID_LENGTH);
                    saveData.Add(item.uniqueId);
                    saveData.Add(item.possessionNumber);
                    saveData.Add(item.sortIndex);
                    saveData.Add(item.isBrowsed);
                    saveData.Add(item.getTime);

                    // Three categories carry extra fields per record. These fields are written
                    // with default values even for blank items, so every record in a category has
                    // the same size.
                    switch ((ItemCategory)i)
                    {
                        case ItemCategory.Spritnite:
                            ItemSpritniteParameter spritniteParameter = item.GetParameter<ItemSpritniteParameter>();
                            if (spritniteParameter != null)
                            {
                                saveData.Add(spritniteParameter.name, NAME_LENGTH);
                                // Always exactly 10 sublimation IDs, padded with empty strings
                                // past the end of the item's list.
                                saveData.Add(SUBLIMATION_SAVE_MAX);
                                for (int k = 0; k < SUBLIMATION_SAVE_MAX; ++k)
                                {
                                    string sublimationId = string.Empty;
                                    if (spritniteParameter.sublimationList.Count > k)
                                    {
                                        sublimationId = spritniteParameter.sublimationList[k];
                                    }
                                    saveData.Add(sublimationId, SUBLIMATION_ID_LENGTH);
                                }
                            }
                            else
                            {
                                saveData.Add(string.Empty, NAME_LENGTH);
                                saveData.Add(SUBLIMATION_SAVE_MAX);
                                for (int k = 0; k < SUBLIMATION_SAVE_MAX; ++k)
                                {
                                    saveData.Add(string.Empty, SUBLIMATION_ID_LENGTH);
                                }
                            }
                            break;

                        case ItemCategory.Weapon:
                            ItemWeaponParameter weaponParameter = item.GetParameter<ItemWeaponParameter>();
                            if (weaponParameter != null)
                            {
                                saveData.Add(weaponParameter.physicalAttack);
                                saveData.Add(weaponParameter.magicalAttack);
                                saveData.Add(weaponParameter.strengtheningCount);
                                for (int k = 0; k < 3; ++k)
                                {
                                    // Three special-effect IDs per weapon; guards below do the
                                    // same.
                                    saveData.Add(weaponParameter.GetSpecialEffectId(k), SPECIAL_EFFECT_ID_LENGTH);
                                }
                            }
                            else
                            {
                                saveData.Add(0);
                                saveData.Add(0);
                                saveData.Add(0);
                                for (int k = 0; k < 3; ++k)
                                {
                                    saveData.Add(string.Empty, SPECIAL_EFFECT_ID_LENGTH);
                                }
                            }
                            break;

                        case ItemCategory.Guard:
                            ItemGuardParameter guardParameter = item.GetParameter<ItemGuardParameter>();
                            if (guardParameter != null)
                            {
                                saveData.Add(guardParameter.physicalDefence);
                                saveData.Add(guardParameter.magicalDefence);
                                saveData.Add(guardParameter.strengtheningCount);
                                for (int k = 0; k < 3; ++k)
                                {
                                    saveData.Add(guardParameter.GetSpecialEffectId(k), SPECIAL_EFFECT_ID_LENGTH);
                                }
                            }
                            else
                            {
                                saveData.Add(0);
                                saveData.Add(0);
                                saveData.Add(0);
                                for (int k = 0; k < 3; ++k)
                                {
                                    saveData.Add(string.Empty, SPECIAL_EFFECT_ID_LENGTH);
                                }
                            }
                            break;
                    }
                }
            }

            // MARK: - パラメーター
            // キャラクター
            for (int i = 0; i < m_playerParameterList.Count; ++i)
            {
                PlayerParameter parameter = m_playerParameterList[i];
                // One record per player parameter in list order. Load applies them by position to
                // the list it built in Initialize, not by character ID.
                saveData.Add(parameter.characterId, CHARACTER_ID_LENGTH);
                saveData.Add(parameter.characterIndex);
                saveData.Add(parameter.trueName, NAME_LENGTH);
                saveData.Add(parameter.isPartyIn);
                saveData.Add(parameter.isFixedPartyMember);
                saveData.Add(parameter.isHaveMachinery);
                saveData.Add(parameter.isMachinery);
                saveData.Add(parameter.isMachinerySave);
                saveData.Add(parameter.level);
                saveData.Add(parameter.nowHitPoint);
                saveData.Add(parameter.nowMagicPoint);
                saveData.Add(parameter.experiencePoint);
                saveData.Add(parameter.experiencePointNext);
                saveData.Add(parameter.foodCorrectHp);
                saveData.Add(parameter.foodCorrectMp);
                // A variable-length list: the count comes first, then each ID with a fixed 16-byte
                // width.
                saveData.Add(parameter.buffDebuffParamList.Count);
                for (int j = 0; j < parameter.buffDebuffParamList.Count; ++j)
                {
                    saveData.Add(parameter.buffDebuffParamList[j].m_id, 16);
                }
                // One value per equipment slot from Weapon up to Max, read back as an int by
                // LoadPlayerParameter.
                for (EquipmentIndex j = EquipmentIndex.Weapon; j < EquipmentIndex.Max; ++j)
                {
                    saveData.Add(parameter.GetEquipmentItemId(j));
                }
                // Eight spritnite slots, each with a Base and a Setsuna item number.
                for (int j = 0; j < 8; ++j)
                {
                    saveData.Add(parameter.GetSpritniteItemId(j, SpritniteIndex.Base));
                    saveData.Add(parameter.GetSpritniteItemId(j, SpritniteIndex.Setsuna));
                }
            }

            // 機械装甲
            for (int i = 0; i < m_machineryParameterList.Count; ++i)
            {
                MachineryParameter parameter = m_machineryParameterList[i];
                saveData.Add(parameter.characterId, CHARACTER_ID_LENGTH);
                saveData.Add(parameter.characterIndex);
                saveData.Add(parameter.trueName, NAME_LENGTH);
                saveData.Add(parameter.level);
                saveData.Add(parameter.nowHitPoint);
            }

            // ★エリア情報
            saveData.Add(AREA_INFORMATION_MAX);
            foreach (KeyValuePair<int, AreaInformation> kvp in m_areaInfoDic)
            {
                saveData.Add(kvp.Key);
                saveData.Add(kvp.Value.m_isIn);
            }
            // Padding records use area ID 0, which Load skips as out of range.
            for (int i = m_areaInfoDic.Count; i < AREA_INFORMATION_MAX; ++i)
            {
                saveData.Add(0);
                saveData.Add(false);
            }

            // ★床情報
            saveData.Add(FLOOR_INFORMATION_MAX);
            // Floor records in dictionary order, padded to 200 with empty IDs that SetFloorIn
            // ignores.
            foreach (KeyValuePair<string, FloorInformation> kvp in m_floorInfoDic)
            {
                saveData.Add(kvp.Key, FLOOR_ID_LENGTH);
                saveData.Add(kvp.Value.m_isIn);
            }
            for (int i = m_floorInfoDic.Count; i < FLOOR_INFORMATION_MAX; ++i)
            {
                saveData.Add(string.Empty, FLOOR_ID_LENGTH);
                saveData.Add(false);
            }

            // ★敵情報
            saveData.Add(ENEMY_MAX);
            foreach (KeyValuePair<string, Enemy> kvp in m_enemyDic)
            {
                saveData.Add(kvp.Key, ENEMY_ID_LENGTH);
                saveData.Add(kvp.Value.m_isBattled);
                saveData.Add(kvp.Value.m_isMachineryKill);
                saveData.Add(kvp.Value.m_isSetsunaKill);
                saveData.Add(kvp.Value.m_isDropItem);
                saveData.Add(kvp.Value.m_isDropItemBrowsed);
                saveData.Add(kvp.Value.m_isAte);
            }
            // Padding enemy records have empty IDs and all flags cleared.
            for (int i = m_enemyDic.Count; i < ENEMY_MAX; ++i)
            {
                saveData.Add(string.Empty, ENEMY_ID_LENGTH);
                saveData.Add(false);
                saveData.Add(false);
                saveData.Add(false);
                saveData.Add(0u);
                saveData.Add(0u);
                saveData.Add(0u);
            }

            // ★アーティファクト情報
            saveData.Add(ARTIFACT_MAX);
            foreach (KeyValuePair<string, Artifact> kvp in m_artifactDic)
            {
                saveData.Add(kvp.Key, ARTIFACT_ID_LENGTH);
                saveData.Add(kvp.Value.m_placedCount);
                saveData.Add(kvp.Value.m_isBrowsed);
                saveData.Add(kvp.Value.m_isPlaced);
            }
            for (int i = m_artifactDic.Count; i < ARTIFACT_MAX; ++i)
            {
                saveData.Add(string.Empty, ARTIFACT_ID_LENGTH);
                saveData.Add(0);
                saveData.Add(false);
                saveData.Add(false);
            }

            // ★ショップ情報
            saveData.Add(SHOP_ITEM_MAX);
            // Each shop item record holds its ID and a fixed table of 40 shop-flag records, padded
            // with empty shop IDs.
            foreach (KeyValuePair<string, ShopItem> kvp in m_shopItemDic)
            {
                saveData.Add(kvp.Key, ITEM_ID_LENGTH);
                ShopItem shopItem = kvp.Value;
                saveData.Add(SHOP_MAX);
                foreach (KeyValuePair<string, ShopItem.Flags> flags in shopItem.m_flagsDic)
                {
                    saveData.Add(flags.Key, SHOP_ID_LENGTH);
                    saveData.Add(flags.Value.m_isLineup);
                    saveData.Add(flags.Value.m_isLimited);
                }
                for (int i = shopItem.m_flagsDic.Count; i < SHOP_MAX; ++i)
                {
                    saveData.Add(string.Empty, SHOP_ID_LENGTH);
                    saveData.Add(false);
                    saveData.Add(false);
                }
            }
            // Padding up to 630 shop items; each still carries 40 empty flag records, so the block
            // size stays fixed.
            for (int i = m_shopItemDic.Count; i < SHOP_ITEM_MAX; ++i)
            {
                saveData.Add(string.Empty, ITEM_ID_LENGTH);
                saveData.Add(SHOP_MAX);
                for (int j = 0; j < SHOP_MAX; ++j)
                {
                    saveData.Add(string.Empty, SHOP_ID_LENGTH);
                    saveData.Add(false);
                    saveData.Add(false);
                }
            }

            // MARK: - オリジナルコマンド
            saveData.Add(ORIGINAL_COMMAND_MAX);
            // Original-command IDs and names use the widths 16 and 32, written as literals here
            // and in Load.
            foreach (KeyValuePair<string, OriginalCommand> kvp in m_originalCommandDic)
            {
                saveData.Add(kvp.Key, 16);
                saveData.Add(kvp.Value.m_name, 32);
                saveData.Add(kvp.Value.m_isUsed);
            }
            for (int i = m_originalCommandDic.Count; i < ORIGINAL_COMMAND_MAX; ++i)
            {
                saveData.Add(string.Empty, 16);
                saveData.Add(string.Empty, 32);
                saveData.Add(false);
            }

            // ★アイテム情報
            saveData.Add(ITEM_INFORMATION_MAX);
            // Item information: largest fish size, used flag and new flag per master item ID,
            // padded to 1520.
            foreach (KeyValuePair<string, ItemInformation> kvp in m_itemInfoDic)
            {
                saveData.Add(kvp.Key, ITEM_ID_LENGTH);
                ItemInformation info = kvp.Value;
                saveData.Add(info.m_sizeMax);
                saveData.Add(info.m_isUsed);
                saveData.Add(info.m_isNew);
            }
            for (int i = m_itemInfoDic.Count; i < ITEM_INFORMATION_MAX; ++i)
            {
                saveData.Add(string.Empty, ITEM_ID_LENGTH);
                saveData.Add(0);
                saveData.Add(false);
                saveData.Add(false);
            }

            // ★レコード情報
            saveData.Add(RECORD_INFORMATION_MAX);
            foreach (KeyValuePair<string, RecordInformation> kvp in m_recordInfoDic)
            {
                saveData.Add(kvp.Key, 16);
                saveData.Add(kvp.Value.m_isBrowsed);
            }
            for (int i = m_recordInfoDic.Count; i < RECORD_INFORMATION_MAX; ++i)
            {
                saveData.Add(string.Empty, 16);
                saveData.Add(false);
            }

            // ★ゲームTips情報
            saveData.Add(TIPS_INFORMATION_MAX);
            foreach (KeyValuePair<string, TipsInformation> kvp in m_tipsInfoDic)
            {
                saveData.Add(kvp.Key, TIPS_ID_LENGTH);
                saveData.Add(kvp.Value.m_isBrowsed);
            }
            for (int i = m_tipsInfoDic.Count; i < TIPS_INFORMATION_MAX; ++i)
            {
                saveData.Add(string.Empty, TIPS_ID_LENGTH);
                saveData.Add(false);
            }

            // ★レコード音声情報
            saveData.Add(RECORD_VOICE_MAX);
            // Each character record writes the length of both flag arrays (81) before the flags,
            // and Load loops by those lengths.
            foreach (KeyValuePair<string, RecordVoice> kvp in m_recordVoiceDic)
            {
                saveData.Add(kvp.Key, CHARACTER_ID_LENGTH);
                saveData.Add(kvp.Value.m_isPlayed.Length);
                for (int i = 0; i < kvp.Value.m_isPlayed.Length; ++i)
                {
                    saveData.Add(kvp.Value.m_isPlayed[i]);
                }
                saveData.Add(kvp.Value.m_isBrowsed.Length);
                for (int i = 0; i < kvp.Value.m_isBrowsed.Length; ++i)
                {
                    saveData.Add(kvp.Value.m_isBrowsed[i]);
                }
            }

            // ◆イベントフラグ
            for (int i = 0; i < m_eventArray.Length; ++i)
            {
                // All 4096 event slots, with no count header; Load reads the same fixed number.
                saveData.Add(m_eventArray[i].value);
            }

            // ◆アイテムボックス
            for (int i = 0; i < m_itemBoxArray.Length; ++i)
            {
                // From here, the fixed-length gimmick arrays are written without counts; both
                // sides take their lengths from the _MAX constants.
                saveData.Add(m_itemBoxArray[i].isReleaseKey);
                saveData.Add(m_itemBoxArray[i].isOpen);
            }

            // ◆輝点情報
            for (int i = 0; i < m_shiningPointArray.Length; ++i)
            {
                saveData.Add(m_shiningPointArray[i].setPresentId);
                saveData.Add(m_shiningPointArray[i].getPresentId);
                saveData.Add(m_shiningPointArray[i].getMemoryItemId, ITEM_ID_LENGTH);
                saveData.Add(m_shiningPointArray[i].getMemoryItemNum);
                saveData.Add(m_shiningPointArray[i].nextTime);
            }

            // ◆アーティファクトリリース情報
            for (int i = 0; i < m_artifactReleaseArray.Length; ++i)
            {
                saveData.Add(m_artifactReleaseArray[i].isOpen);
            }

            // ◆セーブポイント解除キー
            for (int i = 0; i < m_savePointArray.Length; ++i)
            {
                saveData.Add(m_savePointArray[i].isReleaseKey);
            }

            // ◆扉制御情報
            for (int i = 0; i < m_doorArray.Length; ++i)
            {
                saveData.Add(m_doorArray[i].isOpen);
            }

            // ◆ブリッジ制御情報
            for (int i = 0; i < m_bridgeArray.Length; ++i)
            {
                saveData.Add(m_bridgeArray[i].isOpen);
            }

            // ◆エレベータ遷移情報
            for (int i = 0; i < m_elevatorMapJumpArray.Length; ++i)
            {
                saveData.Add(m_elevatorMapJumpArray[i].isReleaseKey);
            }

            // ◆ワープ遷移情報
            for (int i = 0; i < m_warpMapJumpArray.Length; ++i)
            {
                saveData.Add(m_warpMapJumpArray[i].isReleaseKey);
            }

            // ◆エレベータ制御情報
            for (int i = 0; i < m_elevatorArray.Length; ++i)
            {
                saveData.Add(m_elevatorArray[i].isOn);
                saveData.Add(m_elevatorArray[i].isReleaseKey);
            }

            // ◆床制御情報
            for (int i = 0; i < m_floorArray.Length; ++i)
            {
                saveData.Add(m_floorArray[i].isOn);
            }

            // ◆徘徊モブ制御情報
            for (int i = 0; i < m_patrolArray.Length; ++i)
            {
                saveData.Add(m_patrolArray[i].isFaint);
            }

            // ◆障害物制御情報
            for (int i = 0; i < m_obstacleArray.Length; ++i)
            {
                saveData.Add(m_obstacleArray[i].isReleaseKey);
                saveData.Add(m_obstacleArray[i].isDestruction);
            }

            // ◆青銅像制御情報
            for (int i = 0; i < m_bronzeStatueArray.Length; ++i)
            {
                saveData.Add(m_bronzeStatueArray[i].isEnd);
            }

            // ◆パネル制御情報
            for (int i = 0; i < m_panelArray.Length; ++i)
            {
                saveData.Add(m_panelArray[i].isOn);
            }

            // ◆釣りスポット制御情報
            for (int i = 0; i < m_fishingArray.Length; ++i)
            {
                saveData.Add(m_fishingArray[i].nextTime);
            }

            // ◆落とし物制御情報
            for (int i = 0; i < m_lostObjectArray.Length; ++i)
            {
                saveData.Add(m_lostObjectArray[i].isReleaseKey);
            }

            // ◆力場制御情報
            for (int i = 0; i < m_forceFieldArray.Length; ++i)
            {
                saveData.Add(m_forceFieldArray[i].isReverse);
            }

            // ◆敵消去制御情報
            for (int i = 0; i < m_enemyEraserArray.Length; ++i)
            {
                saveData.Add(m_enemyEraserArray[i].isOn);
            }

            // ◆破壊オブジェクト
            for (int i = 0; i < m_destructionArray.Length; ++i)
            {
                saveData.Add(m_destructionArray[i].isReleaseKey);
            }

            // ◆ロストポイント情報
            for (int i = 0; i < m_lostPointArray.Length; ++i)
            {
                // The lost-point widths 16, 12 and 32 are literals that match Load; 12 equals
                // ARTIFACT_ID_LENGTH.
                saveData.Add(m_lostPointArray[i].m_placementId, 16);
                saveData.Add(m_lostPointArray[i].m_artifactId, 12);
                saveData.Add(m_lostPointArray[i].m_name, 32);
                saveData.Add(m_lostPointArray[i].m_accessTime);
                saveData.Add(m_lostPointArray[i].m_createdTime);
                saveData.Add(m_lostPointArray[i].m_index);
            }

            // ◆抽出ポイント情報
            for (int i = 0; i < m_memoryExtractionArray.Length; ++i)
            {
                saveData.Add(m_memoryExtractionArray[i].isExtraction);
            }

            // ◆アーティファクトパッシブ情報
            for (int i = 0; i < m_floorPassiveArray.Length; ++i)
            {
                FloorPassive floorPassive = m_floorPassiveArray[i];
                // Each passive list writes its name and the constant 40 as its count, then its
                // entries padded to 40.
                saveData.Add(floorPassive.m_listName, NAME_LENGTH);
                saveData.Add(LOST_POINT_MAX);
                foreach (KeyValuePair<string, bool> kvp in floorPassive.m_enableDic)
                {
                    saveData.Add(kvp.Key, ID_LENGTH);
                    saveData.Add(kvp.Value);
                }
                for (int j = floorPassive.m_enableDic.Count; j < LOST_POINT_MAX; ++j)
                {
                    saveData.Add(string.Empty, ID_LENGTH);
                    saveData.Add(false);
                }
            }

            // ◆船
            saveData.Add(m_ship.m_position);
            saveData.Add(m_ship.m_rotY);

            // ◆飛空艇
            saveData.Add(m_airship.m_name, NAME_LENGTH);
            saveData.Add(m_airship.m_position);
            saveData.Add(m_airship.m_rotY);

            // ◆食事アイテム
            saveData.Add(m_food.itemId, ITEM_ID_LENGTH);
            saveData.Add(m_food.effectCount);

            // ◆プレイ位置情報
            // NPC
            List<NpcPlacement.Unit> npcUnitList = m_placement.m_npcPlacement.m_unitList;
            // The NPC block count is always 48; padding records have empty IDs, which Load skips.
            saveData.Add(NPC_UNIT_MAX);
            for (int i = 0; i < npcUnitList.Count; ++i)
            {
                saveData.Add(npcUnitList[i].m_placementId, NPC_PLACEMENT_ID_LENGTH);
                saveData.Add(npcUnitList[i].m_position);
                saveData.Add(npcUnitList[i].m_rotY);
                saveData.Add(npcUnitList[i].m_animationClipName, NPC_ANIMATION_CLIP_NAME);
                saveData.Add(npcUnitList[i].m_isActive);
            }
            for (int i = npcUnitList.Count; i < NPC_UNIT_MAX; ++i)
            {
                saveData.Add(string.Empty, NPC_PLACEMENT_ID_LENGTH);
                saveData.Add(Common.VECTOR3_ZERO);
                saveData.Add(0f);
                saveData.Add(string.Empty, NPC_ANIMATION_CLIP_NAME);
                saveData.Add(false);
            }

            // 敵
            List<EnemyPlacement> enemyPlacementList = m_placement.m_enemyPlacementList;
            // Enemy block: 20 groups, each with exactly 8 unit records. Unit padding has an empty
            // enemy ID, which Load skips.
            saveData.Add(ENEMY_PLACEMENT_LIST_MAX);
            for (int i = 0; i < enemyPlacementList.Count; ++i)
            {
                saveData.Add(enemyPlacementList[i].m_placementId, ENEMY_PLACEMENT_ID_LENGTH);
                saveData.Add(enemyPlacementList[i].m_enemySetDataIndex);
                saveData.Add(enemyPlacementList[i].m_groupActive);
                saveData.Add(ENEMY_UNIT_MAX);
                // Real units first, then zeroed records up to ENEMY_UNIT_MAX.
                for (int j = 0; j < enemyPlacementList[i].m_unitList.Count; ++j)
                {
                    EnemyPlacement.Unit unit = enemyPlacementList[i].m_unitList[j];
                    saveData.Add(unit.m_enemyIndex);
                    saveData.Add(unit.m_level);
                    saveData.Add(unit.m_enemyId, ENEMY_ID_LENGTH);
                    saveData.Add(unit.m_position);
                    saveData.Add(unit.m_rotY);
                }
                for (int j = enemyPlacementList[i].m_unitList.Count; j < ENEMY_UNIT_MAX; ++j)
                {
                    saveData.Add(0);
                    saveData.Add(0);
                    saveData.Add(string.Empty, ENEMY_ID_LENGTH);
                    saveData.Add(Common.VECTOR3_ZERO);
                    saveData.Add(0f);
                }
            }
            for (int i = enemyPlacementList.Count; i < ENEMY_PLACEMENT_LIST_MAX; ++i)
            {
                saveData.Add(string.Empty, ENEMY_PLACEMENT_ID_LENGTH);
                saveData.Add(0);
                saveData.Add(false);
                saveData.Add(ENEMY_UNIT_MAX);
                for (int j = 0; j < ENEMY_UNIT_MAX; ++j)
                {
                    saveData.Add(0);
                    saveData.Add(0);
                    saveData.Add(string.Empty, ENEMY_ID_LENGTH);
                    saveData.Add(Common.VECTOR3_ZERO);
                    saveData.Add(0f);
                }
            }

            // MARK: - 設定
            saveData.Add((int)m_config.m_battleMode);
            // Config block, from battle mode to fast-forward speed. It must stay directly before
            // the trailing buffer and match LoadConfig field for field, because LoadHeader finds
            // it by counting back from the end.
            saveData.Add((int)m_config.m_battleCursor);
            saveData.Add(m_config.m_battleMove);
            saveData.Add((int)m_config.m_textSpeed);
            saveData.Add((int)m_config.m_language);
            saveData.Add(m_config.m_enableVibration);
            saveData.Add(m_config.m_bgmVolume);
            saveData.Add(m_config.m_seVolume);
            saveData.Add(m_config.m_voiceVolume);
            for (int i = 0; i < m_config.m_keyMap.Length; ++i)
            {
                saveData.Add((int)m_config.m_keyMap[i]);
            }
            saveData.Add((int)m_config.m_difficulty);
            saveData.Add(m_config.m_battleSkip);
            saveData.Add(m_config.m_eventFastforwardSpeed);

            // Appends the trailing buffer by reference; its content is copied in when Create runs.
            saveData.Add(ref m_temporaryBuffer);

            // Create joins the chunks, appends the MD5 hash and encrypts; m_binary then holds the
            // result.
            saveData.Create();

            return saveData;
        }

        /// <summary>
        /// セーブデータ作成用
        /// </summary>
        public class SaveData
        {
            /// <summary>
            /// Size of the MD5 digest appended to every image.
            /// </summary>
            public const int MD5_HASH_SIZE = 16;

            /// <summary>
            /// Each Add makes one chunk. Chunks are joined only in Create, so the final buffer is
            /// allocated once at its exact size.
            /// </summary>
            private struct Chunk
            {
                public byte[] bytes;
            }
            private List<Chunk> m_chunkList;
            /// <summary>
            /// Encrypted image after Create; null before it.
            /// </summary>
            public byte[] m_binary;
            /// <summary>
            /// Sum of chunk lengths while adding; after Create, the encrypted length.
            /// </summary>
            public int m_totalSize;


            public SaveData()
            {

            }

            /// <summary>
            /// Must be called before any Add. It creates the chunk list, with room for 8192 chunks,
            /// and resets the size.
            /// </summary>
            public void Initialize()
            {
                m_chunkList = new List<Chunk>(8192);
                m_binary = null;
                m_totalSize = 0;
            }

            /// <summary>
            /// Stores the array reference, not a copy, so changes made to the array before Create
            /// end up in the image.
            /// </summary>
            public void Add(ref byte[] bytes)
            {
                Chunk chunk;
                chunk.bytes = bytes;
                m_totalSize += bytes.Length;
                m_chunkList.Add(chunk);
            }

            public void Add(bool value)
            {
                // BitConverter sizes: 1 byte for bool, 2 for short and ushort, 4 for int, uint and
                // float, 8 for long, ulong and double, all in the machine's byte order. LoadData
                // reads the same sizes.
                byte[] bytes = System.BitConverter.GetBytes(value);
                Add(ref bytes);
            }

            public void Add(short value)
            {
                byte[] bytes = System.BitConverter.GetBytes(value);
                Add(ref bytes);
            }

            public void Add(ushort value)
            {
                byte[] bytes = System.BitConverter.GetBytes(value);
                Add(ref bytes);
            }

            public void Add(int value)
            {
                byte[] bytes = System.BitConverter.GetBytes(value);
                Add(ref bytes);
            }

            public void Add(uint value)
            {
                byte[] bytes = System.BitConverter.GetBytes(value);
                Add(ref bytes);
            }

            public void Add(long value)
            {
                byte[] bytes = System.BitConverter.GetBytes(value);
                Add(ref bytes);
            }

            public void Add(ulong value)
            {
                byte[] bytes = System.BitConverter.GetBytes(value);
                Add(ref bytes);
            }

            public void Add(float value)
            {
                byte[] bytes = System.BitConverter.GetBytes(value);
                Add(ref bytes);
            }

            public void Add(double value)
            {
                byte[] bytes = System.BitConverter.GetBytes(value);
                Add(ref bytes);
            }

            /// <summary>
            /// Fixed-width UTF-8 field. Null or empty text writes size zero bytes, shorter text is
            /// zero-padded and longer text is cut at size bytes. Example: "AB" with size 4 gives 41
            /// 42 00 00.
            /// </summary>
            public void Add(string value, int size)
            {
                if (OtherExtension.IsNullOrEmpty(value))
                {
                    value = string.Empty;
                }
                byte[] tmp = Encoding.UTF8.GetBytes(value);
                byte[] bytes = new byte[size];
                int copyLength = tmp.Length;
                if (tmp.Length > bytes.Length)
                {
                    copyLength = bytes.Length;
                }

                System.Array.Copy(tmp, 0, bytes, 0, copyLength);
                Add(ref bytes);
            }

            /// <summary>
            /// Stored as three floats, x then y then z, 12 bytes in all.
            /// </summary>
            public void Add(Vector3 value)
            {
                Add(value.x);
                Add(value.y);
                Add(value.z);
            }

            /// <summary>
            /// Builds the final image: all chunks in order, then 16 hash bytes, then encryption.
            /// The hash is taken over the whole buffer while its last 16 bytes are still zero, the
            /// state Load recreates before checking.
            /// </summary>
            public void Create()
            {
                m_totalSize += MD5_HASH_SIZE;
                m_binary = new byte[m_totalSize];
                int position = 0;
                for (int i = 0; i < m_chunkList.Count; ++i)
                {
                    // Chunks are copied back to back, with no separators.
                    System.Array.Copy(m_chunkList[i].bytes, 0, m_binary, position, m_chunkList[i].bytes.Length);
                    position += m_chunkList[i].bytes.Length;
                }

                // 末尾に検査用のハッシュ値を入れる
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] hash = md5.ComputeHash(m_binary);
                // The hash overwrites the zeroed tail.
                System.Array.Copy(hash, 0, m_binary, position, MD5_HASH_SIZE);

                // 暗号化
                RijndaelManaged rijndael = new RijndaelManaged();
                // Fixed key and IV built from string literals; LoadData.Initialize builds the same
                // bytes, so both places must change together.
                byte[] key = System.Text.Encoding.UTF8.GetBytes("PLACEHOLDER_KEY!");
                byte[] iv = System.Text.Encoding.UTF8.GetBytes("PLACEHOLDER_IV!!");
                var encryptor = rijndael.CreateEncryptor(key, iv);
                // RijndaelManaged with its defaults: 128-bit blocks, CBC mode and PKCS7 padding,
                // so the output grows to the next multiple of 16. Example: 1000 plain bytes become
                // 1008.
                m_binary = encryptor.TransformFinalBlock(m_binary, 0, m_binary.Length);
                m_totalSize = m_binary.Length;
            }
        }

        /// <summary>
        /// データロード用
        /// </summary>
        sealed class LoadData
        {
            /// <summary>
            /// The decrypted image and a read cursor into it; the Get methods advance the cursor
            /// only on success.
            /// </summary>
            public byte[] m_loadData;
            public int m_loadPosition;

            /// <summary>
            /// Decrypts with the same fixed key and IV as SaveData.Create unless isDecode is false,
            /// in which case the bytes are used as given. The decryptor removes the PKCS7 padding,
            /// so the length equals the plain image length.
            /// </summary>
            public void Initialize(ref byte[] bytes, bool isDecode = true)
            {
                if (isDecode)
                {
                    RijndaelManaged rijndael = new RijndaelManaged();
                    byte[] key = System.Text.Encoding.UTF8.GetBytes("PLACEHOLDER_KEY!");
                    byte[] iv = System.Text.Encoding.UTF8.GetBytes("PLACEHOLDER_IV!!");
                    var decryptor = rijndael.CreateDecryptor(key, iv);
                    m_loadData = decryptor.TransformFinalBlock(bytes, 0, bytes.Length);
                }
                else
                {
                    m_loadData = bytes;
                }
                // Reading always starts at the front; LoadHeader moves the cursor by hand
                // afterwards.
                m_loadPosition = 0;
            }

            /// <summary>
            /// Fills the whole given array. A null array, or too few remaining bytes, leaves both
            /// the array and the cursor unchanged.
            /// </summary>
            public void Get(ref byte[] outData)
            {
                if (outData == null)
                {
                    return;
                }

                int size = outData.Length;
                if ((m_loadPosition + size) > m_loadData.Length)
                {
                    return;
                }
                System.Array.Copy(m_loadData, m_loadPosition, outData, 0, size);
                m_loadPosition += size;
            }

            /// <summary>
            /// When data runs out, every scalar Get writes 0 or false and leaves the cursor in
            /// place, so a short image yields default values instead of throwing.
            /// </summary>
            public void Get(ref bool outData)
            {
                if ((m_loadPosition + 1) > m_loadData.Length)
                {
                    outData = false;
                    return;
                }
                outData = System.BitConverter.ToBoolean(m_loadData, m_loadPosition);
                m_loadPosition += 1;
            }

            public void Get(ref short outData)
            {
                if ((m_loadPosition + 2) > m_loadData.Length)
                {
                    outData = 0;
                    return;
                }
                outData = System.BitConverter.ToInt16(m_loadData, m_loadPosition);
                m_loadPosition += 2;
            }

            public void Get(ref ushort outData)
            {
                if ((m_loadPosition + 2) > m_loadData.Length)
                {
                    outData = 0;
                    return;
                }
                outData = System.BitConverter.ToUInt16(m_loadData, m_loadPosition);
                m_loadPosition += 2;
            }

            public void Get(ref int outData)
            {
                if ((m_loadPosition + 4) > m_loadData.Length)
                {
                    outData = 0;
                    return;
                }
                outData = System.BitConverter.ToInt32(m_loadData, m_loadPosition);
                m_loadPosition += 4;
            }

            public void Get(ref uint outData)
            {
                if ((m_loadPosition + 4) > m_loadData.Length)
                {
                    outData = 0;
                    return;
                }
                outData = System.BitConverter.ToUInt32(m_loadData, m_loadPosition);
                m_loadPosition += 4;
            }

            public void Get(ref long outData)
            {
                if ((m_loadPosition + 8) > m_loadData.Length)
                {
                    outData = 0;
                    return;
                }
                outData = System.BitConverter.ToInt64(m_loadData, m_loadPosition);
                m_loadPosition += 8;
            }

            public void Get(ref ulong outData)
            {
                if ((m_loadPosition + 8) > m_loadData.Length)
                {
                    outData = 0;
                    return;
                }
                outData = System.BitConverter.ToUInt64(m_loadData, m_loadPosition);
                m_loadPosition += 8;
            }

            public void Get(ref float outData)
            {
                if ((m_loadPosition + 4) > m_loadData.Length)
                {
                    outData = 0;
                    return;
                }
                outData = System.BitConverter.ToSingle(m_loadData, m_loadPosition);
                m_loadPosition += 4;
            }

            public void Get(ref double outData)
            {
                if ((m_loadPosition + 8) > m_loadData.Length)
                {
                    outData = 0;
                    return;
                }
                outData = System.BitConverter.ToDouble(m_loadData, m_loadPosition);
                m_loadPosition += 8;
            }

            /// <summary>
            /// Reads a fixed-width field and strips padding. All-zero bytes give an empty string,
            /// and NUL, LF and CR characters are removed from the decoded text. Example: 41 42 00
            /// 00 gives "AB". Running out of data gives an empty string and leaves the cursor
            /// unchanged.
            /// </summary>
            public void Get(ref string outData, int size)
            {
                if ((m_loadPosition + size) > m_loadData.Length)
                {
                    outData = string.Empty;
                    return;
                }
                byte[] bytes = new byte[size];
                System.Array.Copy(m_loadData, m_loadPosition, bytes, 0, size);
                outData = System.Text.Encoding.UTF8.GetString(bytes);
                // The loop yields an empty string only when every byte is zero; it stops at the
                // first non-zero byte.
                for (int i = 0; i < size; ++i)
                {
                    if (bytes[i] != 0)
                    {
                        break;
                    }
                    if (i == size - 1)
                    {
                        outData = string.Empty;
                    }
                }
                outData = outData.Replace("\0", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty);
                m_loadPosition += size;
            }

            /// <summary>
            /// Reads x, y and z as three floats, in the order SaveData.Add wrote them.
            /// </summary>
            public void Get(ref Vector3 outData)
            {
                Get(ref outData.x);
                Get(ref outData.y);
                Get(ref outData.z);
            }
        }

        /// <summary>
        /// 【Internal Use Only】
        /// ヘッダ情報保持クラス
        /// </summary>
        public class SaveDataHeader
        {
            /// <summary>
            /// These fields mirror the start of the image; m_isInvalid is set when the version
            /// differs from Version_Now.
            /// </summary>
            public uint m_version;
            public long m_playTime;
            public float m_gameTime;
            /// <summary>
            /// Scenario progress is kept as text here, converted from the int stored in the image.
            /// </summary>
            public string m_scenarioProgress;
            public int m_money;
            public string m_floorId;
            public int m_areaId;
            public string[] m_playerName = new string[9];
            public int[] m_playerLevel = new int[9];
            public int[] m_playerParameter = new int[9];
            public bool m_isClear;
            public bool m_isInvalid;
        }

        /// <summary>
        /// ヘッダ情報を作成する
        /// 末尾のコンフィグや稼働に必要なデータに依存しない先頭部分だけ読みだす
        /// SaveDataHeader.m_versionが現在のバージョンでなかったら無効にする
        /// </summary>
        public SaveDataHeader LoadHeader(ref byte[] bytes)
        {
            // Convenience overload that discards the language read from the config block.
            Language unused;
            return LoadHeader(ref bytes, out unused);
        }

        /// <summary>
        /// ヘッダ情報を作成する
        /// 先頭と末尾のコンフィグを読む
        /// </summary>
        public SaveDataHeader LoadHeader(ref byte[] bytes, out Language language)
        {
            // The language falls back to Japanese. A null array returns an empty header, with
            // m_isInvalid still false.
            language = Language.Japanese;
            SaveDataHeader saveDataHeader = new SaveDataHeader();
            if (bytes == null)
            {
                return saveDataHeader;
            }

            LoadData loadData = new LoadData();
            loadData.Initialize(ref bytes);
            // Reads the header prefix in the order CreateSaveData wrote it; no hash check is made
            // here.
            loadData.Get(ref saveDataHeader.m_version);
            loadData.Get(ref saveDataHeader.m_playTime);
            loadData.Get(ref saveDataHeader.m_gameTime);
            int scenarioProgress = 0;
            loadData.Get(ref scenarioProgress);
            saveDataHeader.m_scenarioProgress = scenarioProgress.ToString();
            loadData.Get(ref saveDataHeader.m_money);
            loadData.Get(ref saveDataHeader.m_floorId, FLOOR_ID_LENGTH);
            loadData.Get(ref saveDataHeader.m_areaId);
            for (int i = 0; i < saveDataHeader.m_playerName.Length; ++i)
            {
                loadData.Get(ref saveDataHeader.m_playerName[i], NAME_LENGTH);
            }
            for (int i = 0; i < saveDataHeader.m_playerLevel.Length; ++i)
            {
                loadData.Get(ref saveDataHeader.m_playerLevel[i]);
            }
            for (int i = 0; i < saveDataHeader.m_playerParameter.Length; ++i)
            {
                loadData.Get(ref saveDataHeader.m_playerParameter[i]);
            }
            loadData.Get(ref saveDataHeader.m_isClear);

            // 現在のセーブデータバージョン以外だったら無効にする
            if (saveDataHeader.m_version != (uint)SaveDataVersion.Version_Now)
            {
                // A version mismatch marks the header invalid, but the config block is still read
                // below.
                saveDataHeader.m_isInvalid = true;
            }

            // 末尾のコンフィグを読む
            Config config = new Config();
            // The config starts this many bytes before the end of the decrypted image: 16375 bytes
            // of trailing buffer, 16 of hash, and the config block itself. Config.OFFSET holds the
            // same value.
            int LOAD_POSITION_OFFSET = (16530);
            loadData.m_loadPosition = loadData.m_loadData.Length - LOAD_POSITION_OFFSET;
            LoadConfig(ref loadData, ref config);
            // The language comes from the config block even when the header is invalid.
            language = config.m_language;

            return saveDataHeader;
        }

        /// <summary>
        /// Reads the config block in the order CreateSaveData wrote it. Enum values are cast from
        /// ints without range checks. The key-map length comes from the Config object and must
        /// match the saved count.
        /// </summary>
        private void LoadConfig(ref LoadData loadData, ref Config config)
        {
            int battleMode = 0;
            loadData.Get(ref battleMode);
            config.m_battleMode = (ExcelDefine.BattleMode)battleMode;
            int battleCursor = 0;
            loadData.Get(ref battleCursor);
            config.m_battleCursor = (ExcelDefine.BattleCursor)battleCursor;
            loadData.Get(ref config.m_battleMove);
            int textSpeed = 0;
            loadData.Get(ref textSpeed);
            config.m_textSpeed = (ExcelDefine.TextSpeed)textSpeed;
            int language = 0;
            loadData.Get(ref language);
            config.m_language = (Language)language;
            loadData.Get(ref config.m_enableVibration);
            loadData.Get(ref config.m_bgmVolume);
            loadData.Get(ref config.m_seVolume);
            loadData.Get(ref config.m_voiceVolume);
            for (int i = 0; i < config.m_keyMap.Length; ++i)
            {
                int temp = 0;
                loadData.Get(ref temp);
                config.m_keyMap[i] = (InputDeviceManager.KeyMap)temp;
            }
            int difficulty = 0;
            loadData.Get(ref difficulty);
            config.m_difficulty = (Difficulty)difficulty;
            loadData.Get(ref config.m_battleSkip);
            // Fast-forward speed is raised to at least 2. Example: a stored 1.5 loads as 2.
            loadData.Get(ref config.m_eventFastforwardSpeed);

            // 速度が下限値以下にならないように丸め込んでおく
            config.m_eventFastforwardSpeed = Mathf.Max(config.m_eventFastforwardSpeed, 2f);
        }

        /// <summary>
        /// Rebuilds one character from its saved record. All scalars are read first, then the level
        /// is set before experience. Current HP and MP are assigned last, after the level and
        /// equipment calls, so the saved values replace whatever those calls left.
        /// </summary>
        private void LoadPlayerParameter(ref LoadData loadData, ref PlayerParameter parameter)
        {
            string characterId = string.Empty; loadData.Get(ref characterId, CHARACTER_ID_LENGTH);
            int characterIndex = 0; loadData.Get(ref characterIndex);
            string trueName = string.Empty; loadData.Get(ref trueName, NAME_LENGTH);
            bool isPartyIn = false; loadData.Get(ref isPartyIn);
            bool isFixedPartyMember = false; loadData.Get(ref isFixedPartyMember);
            bool isHaveMachinery = false; loadData.Get(ref isHaveMachinery); // 機械装甲を所持しているフラグ
            bool isMachinery = false; loadData.Get(ref isMachinery); // 機械装甲を操作しているフラグ
            bool isMachinerySave = false; loadData.Get(ref isMachinerySave);
            int level = 0; loadData.Get(ref level);
            int nowHitPoint = 0; loadData.Get(ref nowHitPoint);
            int nowMagicPoint = 0; loadData.Get(ref nowMagicPoint);
            int experiencePoint = 0; loadData.Get(ref experiencePoint);
            int experiencePointNext = 0; loadData.Get(ref experiencePointNext);
            int foodCorrectHp = 0; loadData.Get(ref foodCorrectHp);
            int foodCorrectMp = 0; loadData.Get(ref foodCorrectMp);
            // SetLevel runs before experience is assigned, so the saved experience values replace
            // whatever SetLevel set.
            parameter.SetLevel(level);
            parameter.experiencePoint = experiencePoint;
            parameter.experiencePointNext = experiencePointNext;
            parameter.characterId = characterId;
            parameter.characterIndex = characterIndex;
            parameter.name = trueName;
            parameter.isPartyIn = isPartyIn;
            parameter.isFixedPartyMember = isFixedPartyMember;
            parameter.isHaveMachinery = isHaveMachinery;
            parameter.isMachinery = isMachinery;
            parameter.isMachinerySave = isMachinerySave;
            parameter.foodCorrectHp = foodCorrectHp;
            parameter.foodCorrectMp = foodCorrectMp;
            // Buff and debuff IDs are turned back into parameters through master data; IDs no
            // longer found are dropped.
            int buffDebuffNum = 0;
            loadData.Get(ref buffDebuffNum);
            for (int j = 0; j < buffDebuffNum; ++j)
            {
                string buffDebuff = string.Empty;
                loadData.Get(ref buffDebuff, 16);

                // 変更値を再度作成して追加
                var param = SingletonMonoBehaviour<MasterDataManager>.instance.GetDebuffData(buffDebuff);
                if (param != null)
                {
                    var buffDebuffParameter = new BuffDebuffParameter(param);
                    parameter.AddBuffDebuff(buffDebuffParameter);
                }
            }
            // Each equipment slot reads one item number. Weapon looks in the weapon list, GuardMin
            // in the guard list, and other slots pass Invalid as the category.
            for (EquipmentIndex j = EquipmentIndex.Weapon; j < EquipmentIndex.Max; ++j)
            {
                int itemNumber = 0;
                loadData.Get(ref itemNumber);
                ItemCategory category = ItemCategory.Invalid;
                switch (j)
                {
                    case EquipmentIndex.Weapon: category = ItemCategory.Weapon; break;
                    case EquipmentIndex.GuardMin: category = ItemCategory.Guard; break;
                }
                // Equipment is resolved through ItemManager by category and number; when nothing
                // is found the slot is emptied with RemoveEquipmentItem(j, true).
                Item eqipItem = SingletonMonoBehaviour<ItemManager>.instance.GetItem(category, itemNumber);
                if (eqipItem == null)
                {
                    parameter.RemoveEquipmentItem(j, true);
                }
                else
                {
                    parameter.SetEquipmentItem(eqipItem);
                }
            }

            // 霊核を外す
            for (int j = 0; j < 8; ++j)
            {
                // All eight base spritnite slots are emptied first, so only the saved ones end up
                // equipped.
                parameter.RemoveSpritniteItem(j, SpritniteIndex.Base);
            }

            // Each of the eight slots reads a Base number, then a Setsuna number; a number that
            // matches no item leaves that slot untouched by this loop.
            for (int j = 0; j < 8; ++j)
            {
                int itemNumber = 0;
                loadData.Get(ref itemNumber);
                Item spritniteItem = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Spritnite, itemNumber);

                if (spritniteItem != null)
                {
                    parameter.SetSpritniteItem(j, SpritniteIndex.Base, spritniteItem);
                }
                loadData.Get(ref itemNumber);
                spritniteItem = SingletonMonoBehaviour<ItemManager>.instance.GetItem(ItemCategory.Spritnite, itemNumber);
                if (spritniteItem != null)
                {
                    parameter.SetSpritniteItem(j, SpritniteIndex.Setsuna, spritniteItem);
                }
            }
            parameter.nowHitPoint = nowHitPoint;
            parameter.nowMagicPoint = nowMagicPoint;
        }

        /// <summary>
        /// 【Internal Use Only】
        /// セーブデータをロードする
        /// </summary>
        public bool Load(ref byte[] bytes, bool isDecode = true)
        {
            // Loads a full image. It returns false, before any state changes, on null input, a
            // version other than Version_Now, or a hash mismatch. On success, Initialize resets
            // everything, every block is read in CreateSaveData's order, and a few fixed
            // corrections follow.
            if (bytes == null)
            {
                return false;
            }

            LoadData loadData = new LoadData();
            // isDecode false uses the bytes as given; LoadTemporary and file loads pass true.
            loadData.Initialize(ref bytes, isDecode);

            // 壊れチェック
            uint version = 0;
            // The version is the first four bytes after decryption and is checked before the hash.
            loadData.Get(ref version);
            if (version != (uint)SaveDataVersion.Version_Now)
            {
                // このバージョンのセーブを読込とかは考えていない・・・
                return false;
            }
            // The stored hash is the last 16 bytes. Those bytes are zeroed in place before
            // hashing, matching how Create hashed the buffer with a zero tail.
            byte[] md5Get = new byte[16];
            System.Array.Copy(loadData.m_loadData, loadData.m_loadData.Length - 16, md5Get, 0, 16);
            byte[] md5 = new byte[16];

            // ここに入れた値もハッシュ計算に使ってしまう・・・0なので問題なし...
            System.Array.Copy(md5, 0, loadData.m_loadData, loadData.m_loadData.Length - 16, 16);
            MD5CryptoServiceProvider md5CryptoServiceProvider = new MD5CryptoServiceProvider();
            System.Array.Copy(md5CryptoServiceProvider.ComputeHash(loadData.m_loadData), 0, md5, 0, 16);
            // Any differing byte rejects the image.
            for (int i = 0; i < md5.Length; ++i)
            {
                if (md5Get[i] != md5[i])
                {
                    // ハッシュチェック不一致
                    return false;
                }
            }

            // 中身を入れる
            Initialize();

            // ★汎用データ
            loadData.Get(ref m_playTime);
            // After Initialize, these reads fill the fields directly, bypassing the property
            // setters, so loaded values are not clamped or wrapped. The version was already
            // consumed above.
            loadData.Get(ref m_gameTime);
            loadData.Get(ref m_scenarioProgress);
            loadData.Get(ref m_money);

            // MARK: - シーン
            loadData.Get(ref m_floorId, FLOOR_ID_LENGTH);
            loadData.Get(ref m_areaId);
            for (int i = 0; i < m_playerName.Length; ++i)
            {
                loadData.Get(ref m_playerName[i], NAME_LENGTH);
            }
            for (int i = 0; i < m_playerLevel.Length; ++i)
            {
                loadData.Get(ref m_playerLevel[i]);
            }
            for (int i = 0; i < m_playerParameter.Length; ++i)
            {
                loadData.Get(ref m_playerParameter[i]);
            }

            // MARK: - ゲーム
            loadData.Get(ref m_isClear);

            // MARK: - メインシーン
            loadData.Get(ref m_mainSceneState);
            loadData.Get(ref m_minimapState);
            loadData.Get(ref m_cameraLockAreaIndex);
            // The floor-passive index is stored without the setter's 0..2 clamp.
            loadData.Get(ref m_floorPassiveIndex);
            int itemSort = 0;
            loadData.Get(ref itemSort);
            // Enums are saved as ints and cast back without validation.
            m_itemSort = (ItemSort)itemSort;

            // MARK: - 機械装甲
            int machineryState = 0;
            loadData.Get(ref machineryState);
            m_machineryState = (MachineryState)machineryState;
            loadData.Get(ref m_machineryEnergy);
            loadData.Get(ref m_machineryEnergyMax);
            loadData.Get(ref m_machineryBoostTime);
            loadData.Get(ref m_machineryBoostEnable);
            loadData.Get(ref m_machineryScanTime);
            loadData.Get(ref m_machineryScanEnable);

            // MARK: - プレイヤー
            loadData.Get(ref m_playerPosition);
            loadData.Get(ref m_playerRotY);

            // ◆統計情報
            loadData.Get(ref m_totalExperience);
            loadData.Get(ref m_totalMoney);
            loadData.Get(ref m_battleCount);
            loadData.Get(ref m_humanBattleActionCount);
            loadData.Get(ref m_machineryBattleActionCount);
            loadData.Get(ref m_machineryKillCount);
            loadData.Get(ref m_setsunaKillCount);
            loadData.Get(ref m_maxHitCount);
            loadData.Get(ref m_maxSimultaneousAttackCount);
            loadData.Get(ref m_maxDamage);
            loadData.Get(ref m_weakAttackCount);
            loadData.Get(ref m_criticalCount);
            loadData.Get(ref m_avoidCount);
            loadData.Get(ref m_spritniteCreateCount);
            loadData.Get(ref m_sublimationCount);
            loadData.Get(ref m_setsunaSystemCount);
            loadData.Get(ref m_counterCount);
            loadData.Get(ref m_fishingCount);
            loadData.Get(ref m_shiningPointCount);
            loadData.Get(ref m_artifactCreateCount);
            loadData.Get(ref m_machineryMenuCount);
            loadData.Get(ref m_foodCount);
            loadData.Get(ref m_scanKillCount);
            loadData.Get(ref m_shopBuyMoney);
            loadData.Get(ref m_shopSellMoney);
            loadData.Get(ref m_fieldMoveDistance);
            loadData.Get(ref m_battleMoveDistance);
            loadData.Get(ref m_recoveryHpMoveDistance);
            loadData.Get(ref m_recoveryMpMoveDistance);
            loadData.Get(ref m_debuffSlipMoveDistance);
            loadData.Get(ref m_groundDamageDistance);
            loadData.Get(ref m_groundDamageTime);

            // ★アイテムリスト
            for (int i = 0; i < m_itemList.Length; ++i)
            {
                // Each category list and lookup table is emptied and refilled from the file,
                // replacing what Initialize built.
                m_itemList[i].Clear();
                m_itemTableDic[i].Clear();
                int itemCount = 0;
                // The record count written by CreateSaveData, which is the list's capacity at save
                // time.
                loadData.Get(ref itemCount);
                for (int j = 0; j < itemCount; ++j)
                {
                    string itemId = string.Empty;
                    loadData.Get(ref itemId, ITEM_ID_LENGTH);
                    int uniqueId = 0;
                    loadData.Get(ref uniqueId);
                    int possessionNumber = 0;
                    loadData.Get(ref possessionNumber);
                    int sortIndex = -1;
                    loadData.Get(ref sortIndex);
                    bool isBrowsed = false;
                    loadData.Get(ref isBrowsed);
                    long getTime = 0L;
                    loadData.Get(ref getTime);

                    // 一意の場合は空アイテムも作る
                    Item item = null;
                    // Unique categories keep every record, empty or not, so the slot layout is
                    // restored.
                    if (ItemCommon.IsUnique((ItemCategory)i))
                    {
                        item = new Item();
                        if (!OtherExtension.IsNullOrEmpty(itemId))
                        {
                            item.Initialize(itemId);
                        }
                        item.uniqueId = uniqueId;
                        // Unique items always hold one unit; the stored count is not used.
                        item.possessionNumber = 1;
                        item.sortIndex = sortIndex;
                        item.isBrowsed = isBrowsed;
                        item.getTime = getTime;
                        m_itemList[i].Add(item);
                        // Keyed by uniqueId as text; uniqueIds must be distinct, since
                        // Dictionary.Add throws on a repeated key.
                        m_itemTableDic[i].Add(item.uniqueId.ToString(), item);
                    }
                    else if (!OtherExtension.IsNullOrEmpty(itemId))
                    {
                        // Common items are rebuilt only for non-empty IDs, and their saved
                        // sortIndex and browsed flag are not applied.
                        item = new Item();
                        item.Initialize(itemId);
                        item.possessionNumber = possessionNumber;
                        item.getTime = getTime;
                        m_itemList[i].Add(item);
                        m_itemTableDic[i].Add(itemId, item);
                    }

                    // The extra fields are always read, to keep the cursor aligned, but applied
                    // only when the item exists and has the matching parameter.
                    switch ((ItemCategory)i)
                    {
                        case ItemCategory.Spritnite:
                            if (item != null && item.GetParameter<ItemSpritniteParameter>() != null)
                            {
                                ItemSpritniteParameter parameter = item.GetParameter<ItemSpritniteParameter>();
                                string name = string.Empty;
                                loadData.Get(ref name, NAME_LENGTH);
                                parameter.name = name;
                                int spsize = 0;
                                loadData.Get(ref spsize);
                                for (int k = 0; k < spsize; ++k)
                                {
                                    string sublimationId = string.Empty;
                                    // AddSublimationIdDirect is called for every stored ID,
                                    // including the empty padding ones.
                                    loadData.Get(ref sublimationId, CHARACTER_ID_LENGTH);
                                    parameter.AddSublimationIdDirect(sublimationId);
                                }
                            }
                            else
                            {
                                // Without a parameter, the same fields are read into throwaway
                                // locals.
                                string tempName = string.Empty;
                                loadData.Get(ref tempName, NAME_LENGTH);
                                int tempsize = 0;
                                loadData.Get(ref tempsize);
                                for (int k = 0; k < tempsize; ++k)
                                {
                                    string sublimationId = string.Empty;
                                    loadData.Get(ref sublimationId, CHARACTER_ID_LENGTH);
                                }
                            }
                            break;

                        case ItemCategory.Weapon:
                            if (item != null && item.GetParameter<ItemWeaponParameter>() != null)
                            {
                                ItemWeaponParameter parameter = item.GetParameter<ItemWeaponParameter>();
                                int physicalAttack = 0;
                                loadData.Get(ref physicalAttack);
                                parameter.physicalAttack = physicalAttack;
                                int magicalAttack = 0;
                                loadData.Get(ref magicalAttack);
                                parameter.magicalAttack = magicalAttack;
                                int strengtheningCount = 0;
                                loadData.Get(ref strengtheningCount);
                                parameter.strengtheningCount = strengtheningCount;
                                for (int k = 0; k < 3; ++k)
                                {
                                    string specialEffectId = string.Empty;
                                    loadData.Get(ref specialEffectId, SPECIAL_EFFECT_ID_LENGTH);
                                    parameter.SetSpecialEffectId(k, specialEffectId);
                                }
                            }
                            else
                            {
                                int tempPhysicalAttack = 0;
                                loadData.Get(ref tempPhysicalAttack);
                                int tempMagicalAttack = 0;
                                loadData.Get(ref tempMagicalAttack);
                                int tempStrengtheningCount = 0;
                                loadData.Get(ref tempStrengtheningCount);
                                for (int k = 0; k < 3; ++k)
                                {
                                    string specialEffectId = string.Empty;
                                    loadData.Get(ref specialEffectId, SPECIAL_EFFECT_ID_LENGTH);
                                }
                            }
                            break;

                        case ItemCategory.Guard:
                            if (item != null && item.GetParameter<ItemGuardParameter>() != null)
                            {
                                ItemGuardParameter parameter = item.GetParameter<ItemGuardParameter>();
                                int physicalDefence = 0;
                                loadData.Get(ref physicalDefence);
                                parameter.physicalDefence = physicalDefence;
                                int magicalDefence = 0;
                                loadData.Get(ref magicalDefence);
                                parameter.magicalDefence = magicalDefence;
                                int strengtheningCount = 0;
                                loadData.Get(ref strengtheningCount);
                                parameter.strengtheningCount = strengtheningCount;
                                for (int k = 0; k < 3; ++k) {
                                    string specialEffectId = string.Empty;
                                    loadData.Get(ref specialEffectId, SPECIAL_EFFECT_ID_LENGTH);
                                    parameter.SetSpecialEffectId(k, specialEffectId);
                                }
                            }
                            else
                            {
                                int tempPhysicalDefence = 0;
                                loadData.Get(ref tempPhysicalDefence);
                                int tempMagicalDefence = 0;
                                loadData.Get(ref tempMagicalDefence);
                                int tempStrengtheningCount = 0;
                                loadData.Get(ref tempStrengtheningCount);
                                for (int k = 0; k < 3; ++k)
                                {
                                    string specialEffectId = string.Empty;
                                    loadData.Get(ref specialEffectId, SPECIAL_EFFECT_ID_LENGTH);
                                }
                            }
                            break;
                    }
                }
            }

            // ★アイテムリスト初期化
            // ロード対象に存在しない場合があるので足りない部分を補う
            List<string> itemIdList = SingletonMonoBehaviour<MasterDataManager>.instance.itemIdList;
            // Master item IDs missing from the file, for example IDs added after the save was
            // made, get fresh common entries so GetItem finds every master ID.
            if (!OtherExtension.IsNullOrEmpty(itemIdList))
            {
                for (int i = 0; i < itemIdList.Count; ++i)
                {
                    ItemCategory category = ItemCommon.GetCategory(itemIdList[i]);
                    if (ItemCommon.IsUnique(category))
                    {
                        // 一意
                        continue;
                    }
                    // Already loaded, so it is skipped.
                    if (m_itemTableDic[(int)category].ContainsKey(itemIdList[i]))
                    {
                        // ロードされているので問題ない
                        continue;
                    }
                    // ロードされてない
                    Item item = new Item();
                    item.Initialize(itemIdList[i]);
                    m_itemList[(int)category].Add(item);
                    m_itemTableDic[(int)category].Add(itemIdList[i], item);
                }
            }

            // MARK: - パラメーター
            // キャラクター
            for (int i = 0; i < m_playerParameterList.Count; ++i)
            {
                // Equipment from GuardMin upward is removed from every character before any record
                // is read.
                PlayerParameter parameter = m_playerParameterList[i];
                for (EquipmentIndex j = EquipmentIndex.GuardMin; j < EquipmentIndex.Max; ++j) // Weaponは武器リストと装備しているアイテムの番号が合わない可能性があるのでGuardからやる
                {
                    parameter.RemoveEquipmentItem(j, false);
                }
            }
            // Records are applied to the parameter list by position, so Initialize must build it
            // in the same character order as at save time.
            for (int i = 0; i < m_playerParameterList.Count; ++i)
            {
                PlayerParameter parameter = m_playerParameterList[i];
                LoadPlayerParameter(ref loadData, ref parameter);
            }

            // 機械装甲
            for (int i = 0; i < m_machineryParameterList.Count; ++i)
            {
                // Machinery records also map by position; the ID stored in the file replaces the
                // one Initialize set.
                MachineryParameter parameter = m_machineryParameterList[i];
                string characterId = string.Empty; loadData.Get(ref characterId, CHARACTER_ID_LENGTH);
                int characterIndex = 0; loadData.Get(ref characterIndex);
                string name = string.Empty; loadData.Get(ref name, NAME_LENGTH);
                int level = 0; loadData.Get(ref level);
                int nowHitPoint = 0; loadData.Get(ref nowHitPoint);
                // SetLevel is called with true here, while InitializeParameter passes false.
                parameter.SetLevel(level, true);
                parameter.characterId = characterId; // 入っているデータにあわせる
                parameter.characterIndex = characterIndex;
                parameter.name = name;
                parameter.nowHitPoint = nowHitPoint;
            }

            // ★エリア情報
            int areaIndo = 0;
            // Entries are read even when ignored, so the cursor stays aligned; only true flags are
            // applied on top of Initialize's all-false state.
            loadData.Get(ref areaIndo);
            for (int i = 0; i < areaIndo; ++i)
            {
                int areaId = 0;
                loadData.Get(ref areaId);
                bool isIn = false;
                loadData.Get(ref isIn);
                // Area IDs outside 1..8, including the 0 of padding records, are skipped.
                if (areaId < 1 || areaId > AREA_INFORMATION_MAX)
                {
                    continue;
                }
                if (isIn)
                {
                    SetAreaIn(areaId);
                }
            }

            // ★床情報
            int floorInfo = 0;
            loadData.Get(ref floorInfo);
            // Floors absent from the rebuilt dictionary are ignored by SetFloorIn.
            for (int i = 0; i < floorInfo; ++i)
            {
                string floorId = string.Empty;
                loadData.Get(ref floorId, FLOOR_ID_LENGTH);
                bool isIn = false;
                loadData.Get(ref isIn);
                if (isIn)
                {
                    SetFloorIn(floorId);
                }
            }

            // ★敵情報
            int enemyInfo = 0;
            loadData.Get(ref enemyInfo);
            for (int i = 0; i < enemyInfo; ++i)
            {
                string enemyId = string.Empty;
                loadData.Get(ref enemyId, ENEMY_ID_LENGTH);
                bool isBattled = false;
                loadData.Get(ref isBattled);
                if (isBattled)
                {
                    SetEnemyBattled(enemyId);
                }
                bool isMachineryKill = false;
                loadData.Get(ref isMachineryKill);
                if (isMachineryKill)
                {
                    SetEnemyMachineryKill(enemyId);
                }
                bool isSetsunaKill = false;
                loadData.Get(ref isSetsunaKill);
                if (isSetsunaKill)
                {
                    SetEnemySetsunaKill(enemyId);
                }

                uint isDropItem = 0;
                loadData.Get(ref isDropItem);
                // The bit masks are assigned outright, but only for IDs present after Initialize.
                if (!OtherExtension.IsNullOrEmpty(enemyId) && m_enemyDic.ContainsKey(enemyId))
                {
                    m_enemyDic[enemyId].m_isDropItem = isDropItem;
                }

                uint isDropItemBrowsed = 0;
                loadData.Get(ref isDropItemBrowsed);
                if (!OtherExtension.IsNullOrEmpty(enemyId) && m_enemyDic.ContainsKey(enemyId))
                {
                    m_enemyDic[enemyId].m_isDropItemBrowsed = isDropItemBrowsed;
                }

                uint isAte = 0;
                loadData.Get(ref isAte);
                if (!OtherExtension.IsNullOrEmpty(enemyId) && m_enemyDic.ContainsKey(enemyId))
                {
                    m_enemyDic[enemyId].m_isAte = isAte;
                }
            }

            // ★アーティファクト情報
            int artifactInfo = 0;
            loadData.Get(ref artifactInfo);
            // The placement count is applied for every known artifact, then the browsed and placed
            // flags when they are true.
            for(int i = 0; i < artifactInfo; ++i)
            {
                string artifactId = string.Empty;
                loadData.Get(ref artifactId, ARTIFACT_ID_LENGTH);
                int placedCount = 0;
                loadData.Get(ref placedCount);
                SetPlacedArtifactCount(artifactId, placedCount); // 配置場所があるかないかにかかわらず配置数はセットしておく
                bool isBrowsed = false;
                loadData.Get(ref isBrowsed);
                if (isBrowsed)
                {
                    SetArtifactBrowsed(artifactId);
                }
                bool isPlaced = false;
                loadData.Get(ref isPlaced);
                if(isPlaced)
                {
                    SetPlacedArtifactId(artifactId);
                }
            }

            // ★ショップ情報
            int shopInfo = 0;
            // Shop items are recreated through GetShopItem, which keeps the 630 cap.
            loadData.Get(ref shopInfo);
            for (int i = 0; i < shopInfo; ++i)
            {
                string itemId = string.Empty;
                loadData.Get(ref itemId, ITEM_ID_LENGTH);
                // For a non-empty item, per-shop flags are read and applied for non-empty shop IDs
                // only.
                if (!OtherExtension.IsNullOrEmpty(itemId))
                {
                    ShopItem shopItem = GetShopItem(itemId);
                    int shopGoodsNum = 0;
                    loadData.Get(ref shopGoodsNum);
                    for (int j = 0; j < shopGoodsNum; ++j)
                    {
                        string shopId = string.Empty;
                        loadData.Get(ref shopId, SHOP_ID_LENGTH);
                        bool isLineup = false;
                        loadData.Get(ref isLineup);
                        bool isLimited = false;
                        loadData.Get(ref isLimited);
                        if (OtherExtension.IsNullOrEmpty(shopId))
                        {
                            continue;
                        }
                        if (isLineup)
                        {
                            shopItem.SetLineup(shopId);
                        }
                        if (isLimited)
                        {
                            shopItem.SetLimited(shopId);
                        }
                    }
                }
                else
                {
                    // 空いていても読み飛ばす
                    int shopGoodsNum = 0;
                    // An empty item ID still carries a full flag table, which is read and
                    // discarded.
                    loadData.Get(ref shopGoodsNum);
                    for (int j = 0; j < shopGoodsNum; ++j)
                    {
                        string shopId = string.Empty;
                        loadData.Get(ref shopId, SHOP_ID_LENGTH);
                        bool isLineup = false;
                        loadData.Get(ref isLineup);
                        bool isLimited = false;
                        loadData.Get(ref isLimited);
                    }
                }
            }

            // MARK: - オリジナルコマンド
            int originalCommandInfo = 0;
            loadData.Get(ref originalCommandInfo);
            // Names and used flags are applied only for IDs present in master data.
            for (int i = 0; i < originalCommandInfo; ++i)
            {
                string id = string.Empty;
                loadData.Get(ref id, 16);
                string originalCommandName = string.Empty;
                loadData.Get(ref originalCommandName, 32);
                SetOriginalCommandName(id, originalCommandName);
                bool isUsed = false;
                loadData.Get(ref isUsed);
                if (isUsed)
                {
                    SetOriginalCommandUsed(id);
                }
            }

            // ★アイテム情報
            int itemInfoSize = 0;
            loadData.Get(ref itemInfoSize);
            // Item information goes through the setters, so unknown IDs are ignored and fish size
            // takes the larger of 0 and the stored size.
            for (int i = 0; i < itemInfoSize; ++i)
            {
                string itemId = string.Empty;
                loadData.Get(ref itemId, ITEM_ID_LENGTH);
                int size = 0;
                loadData.Get(ref size);
                SetFishSize(itemId, size);
                bool isUsed = false;
                loadData.Get(ref isUsed);
                if (isUsed)
                {
                    SetItemUsed(itemId);
                }
                bool isNew = false;
                loadData.Get(ref isNew);
                if (isNew)
                {
                    SetItemNew(itemId);
                }
            }

            // ★レコード情報
            int recordInfoNum = 0;
            loadData.Get(ref recordInfoNum);
            // Only browsed records are recreated; SetRecordBrowsed creates the entry.
            for (int i = 0; i < recordInfoNum; ++i)
            {
                string id = string.Empty;
                loadData.Get(ref id, 16);
                bool isBrowsed = false;
                loadData.Get(ref isBrowsed);
                if (isBrowsed)
                {
                    SetRecordBrowsed(id);
                }
            }

            // ★ゲームTips情報
            int tipsInfoNum = 0;
            loadData.Get(ref tipsInfoNum);
            for (int i = 0; i < tipsInfoNum; ++i)
            {
                string id = string.Empty;
                loadData.Get(ref id, TIPS_ID_LENGTH);
                bool isBrowsed = false;
                loadData.Get(ref isBrowsed);
                if (isBrowsed)
                {
                    SetTipsBrowsed(id);
                }
            }

            // ★レコード音声情報
            int recordVoiceNum = 0;
            loadData.Get(ref recordVoiceNum);
            // Each record's character ID indexes m_recordVoiceDic directly, and each stored length
            // drives its loop into the 81-slot arrays.
            for (int i = 0; i < recordVoiceNum; ++i)
            {
                string characterId = string.Empty;
                loadData.Get(ref characterId, CHARACTER_ID_LENGTH);
                int isPlayedLength = 0;
                loadData.Get(ref isPlayedLength);
                for (int j = 0; j < isPlayedLength; ++j)
                {
                    bool isPlayed = false;
                    loadData.Get(ref isPlayed);
                    m_recordVoiceDic[characterId].m_isPlayed[j] = isPlayed;
                }

                int isBrowsedLength = 0;
                loadData.Get(ref isBrowsedLength);
                for (int j = 0; j < isBrowsedLength; ++j)
                {
                    bool isBrowsed = false;
                    loadData.Get(ref isBrowsed);
                    m_recordVoiceDic[characterId].m_isBrowsed[j] = isBrowsed;
                }
            }

            // ◆イベントフラグ
            for (int i = 0; i < m_eventArray.Length; ++i)
            {
                // From here, fixed-length blocks are read straight into the arrays Initialize
                // allocated, in the save order.
                loadData.Get(ref m_eventArray[i].value);
            }

            // ◆アイテムボックス
            for (int i = 0; i < m_itemBoxArray.Length; ++i)
            {
                loadData.Get(ref m_itemBoxArray[i].isReleaseKey);
                loadData.Get(ref m_itemBoxArray[i].isOpen);
            }

            // ◆輝点情報
            for (int i = 0; i < m_shiningPointArray.Length; ++i)
            {
                loadData.Get(ref m_shiningPointArray[i].setPresentId);
                loadData.Get(ref m_shiningPointArray[i].getPresentId);
                loadData.Get(ref m_shiningPointArray[i].getMemoryItemId, ITEM_ID_LENGTH);
                loadData.Get(ref m_shiningPointArray[i].getMemoryItemNum);
                loadData.Get(ref m_shiningPointArray[i].nextTime);
            }

            // ◆アーティファクトリリース情報
            for (int i = 0; i < m_artifactReleaseArray.Length; ++i)
            {
                loadData.Get(ref m_artifactReleaseArray[i].isOpen);
            }

            // ◆セーブポイント解除キー
            for (int i = 0; i < m_savePointArray.Length; ++i)
            {
                loadData.Get(ref m_savePointArray[i].isReleaseKey);
            }

            // ◆扉制御情報
            for (int i = 0; i < m_doorArray.Length; ++i)
            {
                loadData.Get(ref m_doorArray[i].isOpen);
            }

            // ◆ブリッジ制御情報
            for (int i = 0; i < m_bridgeArray.Length; ++i)
            {
                loadData.Get(ref m_bridgeArray[i].isOpen);
            }

            // ◆エレベータ遷移情報
            for (int i = 0; i < m_elevatorMapJumpArray.Length; ++i)
            {
                loadData.Get(ref m_elevatorMapJumpArray[i].isReleaseKey);
            }

            // ◆ワープ遷移情報
            for (int i = 0; i < m_warpMapJumpArray.Length; ++i)
            {
                loadData.Get(ref m_warpMapJumpArray[i].isReleaseKey);
            }

            // ◆エレベータ制御情報
            for (int i = 0; i < m_elevatorArray.Length; ++i)
            {
                loadData.Get(ref m_elevatorArray[i].isOn);
                loadData.Get(ref m_elevatorArray[i].isReleaseKey);
            }

            // ◆床制御情報
            for (int i = 0; i < m_floorArray.Length; ++i)
            {
                loadData.Get(ref m_floorArray[i].isOn);
            }

            // ◆徘徊モブ制御情報
            for (int i = 0; i < m_patrolArray.Length; ++i)
            {
                loadData.Get(ref m_patrolArray[i].isFaint);
            }

            // ◆障害物制御情報
            for (int i = 0; i < m_obstacleArray.Length; ++i)
            {
                loadData.Get(ref m_obstacleArray[i].isReleaseKey);
                loadData.Get(ref m_obstacleArray[i].isDestruction);
            }

            // ◆青銅像制御情報
            for (int i = 0; i < m_bronzeStatueArray.Length; ++i)
            {
                loadData.Get(ref m_bronzeStatueArray[i].isEnd);
            }

            // ◆パネル制御情報
            for (int i = 0; i < m_panelArray.Length; ++i)
            {
                loadData.Get(ref m_panelArray[i].isOn);
            }

            // ◆釣りスポット制御情報
            for (int i = 0; i < m_fishingArray.Length; ++i)
            {
                loadData.Get(ref m_fishingArray[i].nextTime);
            }

            // ◆落とし物制御情報
            for (int i = 0; i < m_lostObjectArray.Length; ++i)
            {
                loadData.Get(ref m_lostObjectArray[i].isReleaseKey);
            }

            // ◆力場制御情報
            for (int i = 0; i < m_forceFieldArray.Length; ++i)
            {
                loadData.Get(ref m_forceFieldArray[i].isReverse);
            }

            // ◆敵消去制御情報
            for (int i = 0; i < m_enemyEraserArray.Length; ++i)
            {
                loadData.Get(ref m_enemyEraserArray[i].isOn);
            }

            // ◆破壊オブジェクト
            for (int i = 0; i < m_destructionArray.Length; ++i)
            {
                loadData.Get(ref m_destructionArray[i].isReleaseKey);
            }

            // ◆ロストポイント情報
            for (int i = 0; i < m_lostPointArray.Length; ++i)
            {
                // The literal widths match CreateSaveData's.
                loadData.Get(ref m_lostPointArray[i].m_placementId, 16);
                loadData.Get(ref m_lostPointArray[i].m_artifactId, 12);
                loadData.Get(ref m_lostPointArray[i].m_name, 32);
                loadData.Get(ref m_lostPointArray[i].m_accessTime);
                loadData.Get(ref m_lostPointArray[i].m_createdTime);
                loadData.Get(ref m_lostPointArray[i].m_index);
            }

            // ◆抽出ポイント情報
            for (int i = 0; i < m_memoryExtractionArray.Length; ++i)
            {
                loadData.Get(ref m_memoryExtractionArray[i].isExtraction);
            }

            // ◆アーティファクトパッシブ情報
            for (int i = 0; i < m_floorPassiveArray.Length; ++i)
            {
                // Passive entries are added to the fresh dictionaries Initialize created; empty
                // padding IDs are skipped.
                FloorPassive floorPassive = m_floorPassiveArray[i];
                loadData.Get(ref floorPassive.m_listName, NAME_LENGTH);
                int size = 0;
                loadData.Get(ref size);
                // ◆フロアアクティブアーティファクト情報
                for (int j = 0; j < size; ++j)
                {
                    string enableId = string.Empty;
                    loadData.Get(ref enableId, ID_LENGTH);
                    bool isEnable = false;
                    loadData.Get(ref isEnable);
                    if (OtherExtension.IsNullOrEmpty(enableId))
                    {
                        continue;
                    }
                    floorPassive.m_enableDic.Add(enableId, isEnable);
                }
            }

            // ◆船
            loadData.Get(ref m_ship.m_position);
            // Ship and airship values replace Initialize's start positions.
            loadData.Get(ref m_ship.m_rotY);

            // ◆飛空艇
            loadData.Get(ref m_airship.m_name, NAME_LENGTH);
            loadData.Get(ref m_airship.m_position);
            loadData.Get(ref m_airship.m_rotY);
            
            // ◆食事アイテム
            loadData.Get(ref m_food.itemId, ITEM_ID_LENGTH);
            loadData.Get(ref m_food.effectCount);

            // ◆プレイ位置情報
            // NPC
            int npcUnitNum = 0;
            // NPC units are appended to the placement Initialize created empty; padding records
            // with empty IDs are skipped.
            loadData.Get(ref npcUnitNum);
            for (int i = 0; i < npcUnitNum; ++i)
            {
                SaveDataManager.NpcPlacement.Unit unit = new SaveDataManager.NpcPlacement.Unit();
                loadData.Get(ref unit.m_placementId, NPC_PLACEMENT_ID_LENGTH);
                loadData.Get(ref unit.m_position);
                loadData.Get(ref unit.m_rotY);
                loadData.Get(ref unit.m_animationClipName, NPC_ANIMATION_CLIP_NAME);
                loadData.Get(ref unit.m_isActive);

                // IDが空なら追加しない
                if (OtherExtension.IsNullOrEmpty(unit.m_placementId))
                {
                    continue;
                }
                m_placement.m_npcPlacement.m_unitList.Add(unit);
            }

            // 敵
            int enemySetNum = 0;
            // Enemy groups are appended as read; within each group, units with an empty enemy ID
            // are skipped.
            loadData.Get(ref enemySetNum);
            for (int i = 0; i < enemySetNum; ++i)
            {
                SaveDataManager.EnemyPlacement enemyPlacement = new SaveDataManager.EnemyPlacement();
                loadData.Get(ref enemyPlacement.m_placementId, ENEMY_PLACEMENT_ID_LENGTH);
                loadData.Get(ref enemyPlacement.m_enemySetDataIndex);
                loadData.Get(ref enemyPlacement.m_groupActive);
                int unitNum = 0;
                loadData.Get(ref unitNum);
                for (int j = 0; j < unitNum; ++j)
                {
                    SaveDataManager.EnemyPlacement.Unit unit = new SaveDataManager.EnemyPlacement.Unit();
                    loadData.Get(ref unit.m_enemyIndex);
                    loadData.Get(ref unit.m_level);
                    loadData.Get(ref unit.m_enemyId, ENEMY_ID_LENGTH);
                    loadData.Get(ref unit.m_position);
                    loadData.Get(ref unit.m_rotY);
                    if (OtherExtension.IsNullOrEmpty(unit.m_enemyId))
                    {
                        continue;
                    }
                    enemyPlacement.m_unitList.Add(unit);
                }
                m_placement.m_enemyPlacementList.Add(enemyPlacement);
            }

            // MARK: - 設定
            LoadConfig(ref loadData, ref m_config);
            // The loaded config replaces the current one and is applied to sound, input and UI
            // right away.
            m_config.Put(); // システム反映

            // Fills the trailing buffer with the stored bytes.
            loadData.Get(ref m_temporaryBuffer);

            // 対象イベントが進んでいるのに対象アイテムがない場合は補う
            if (GetEventValue(450) > 0)
            {
                // When event slot 450 holds a positive value and the valuable list lacks a fixed
                // item ID, one such item is added.
                List<Item> valuableWalletList = GetItemList(ItemCategory.Valuable);
                if (!OtherExtension.IsNullOrEmpty(valuableWalletList))
                {
                    int findIndex = valuableWalletList.FindIndex(item => item.itemId == "ITM_VAL_0022");
                    if (findIndex < 0)
                    {
                        AddItem("ITM_VAL_0022", 1, true);
                    }
                }
            }

            // シナリオ進捗の補正
            if (scenarioProgress == 310170)
            {
                // One fixed scenario-progress value is remapped to another after reading.
                scenarioProgress = 310180;
            }

            // サブイベントが実行中でなければサブイベント用のフラグをオフにする
            if (GetEventValue(3800) == 1)
            {
                // Event slot 3800 is cleared when it is 1 and any one of these eight sub-events is
                // not running; it stays 1 only if all eight are running.
                if (!IsSubEventRunning("FLAG_0601") ||
                    !IsSubEventRunning("FLAG_0602") ||
                    !IsSubEventRunning("FLAG_0603") ||
                    !IsSubEventRunning("FLAG_0604") ||
                    !IsSubEventRunning("FLAG_0605") ||
                    !IsSubEventRunning("FLAG_0606") ||
                    !IsSubEventRunning("FLAG_0607") ||
                    !IsSubEventRunning("FLAG_0608"))
                {
                    SetEventValue(3800, 0); // サブイベント用のフラグオフ
                }
            }
            // Event slot 3810 is cleared when it is 1 and the first sub-event is already clear.
            if (GetEventValue(3810) == 1)
            {
                // サブイベントがクリア済みならオフにする
                if (IsSubEventClear("FLAG_0601"))
                {
                    SetEventValue(3810, 0); // サブイベント用のフラグオフ
                }
            }

            // isLoaded is not set here; LoadTemporary sets it after its own call.
            return true;
        }
        // ================================================================ //
        //  初期化
        // ================================================================ //

        // MARK: - 初期化

        /// <summary>
        /// アイテム情報を初期化する
        /// </summary>
        private void InitializeItem(List<string> itemIdList)
        {
            // Capacities per category, indexed by (int)ItemCategory. Unique categories preallocate
            // exactly this many slots, and common lists start at this capacity. These numbers
            // therefore set how many unique items fit and how many records CreateSaveData writes.
            int[] maxArray = {
                256,
                256,
                256,
                256,
                99,
                99,
                99,
                256
            };
            // All eight lists and tables are replaced with new ones, dropping every held item.
            for (int i = 0; i < 8; ++i)
            {
                m_itemList[i] = new List<Item>(maxArray[i]);
                m_itemTableDic[i] = new Dictionary<string, Item>(maxArray[i]);
            }

            // Item information and shop data are cleared; the information is rebuilt below and
            // shop entries are recreated on demand.
            m_itemInfoDic.Clear();
            m_shopItemDic.Clear();

            for (int i = 0; i < itemIdList.Count; ++i)
            {
                ItemCategory category = ItemCommon.GetCategory(itemIdList[i]);
                // Every common master item gets one Item at zero count, keyed by item ID, so
                // GetItem always finds it.
                if (!ItemCommon.IsUnique(category))
                {
                    Item shopItem = new Item();
                    shopItem.Initialize(itemIdList[i]);
                    m_itemList[(int)category].Add(shopItem);
                    m_itemTableDic[(int)category].Add(shopItem.itemId, shopItem);
                }

                // Item information is created for every master item, unique or common. Master IDs
                // must be distinct, since the common table Add above throws on a repeat.
                if (!m_itemInfoDic.ContainsKey(itemIdList[i]))
                {
                    ItemInformation itemInformation = new ItemInformation();
                    m_itemInfoDic.Add(itemIdList[i], itemInformation);
                }
            }

            // Unique categories are then filled to capacity with empty slots.
            for (int i = 0; i < m_itemList.Length; ++i)
            {
                if (!ItemCommon.IsUnique((ItemCategory)i))
                {
                    continue;
                }

                for (int j = 0; j < m_itemList[i].Capacity; ++j)
                {
                    Item item = new Item();
                    // Unique IDs start at 1, equal to the slot position plus one. Example:
                    // capacity 99 gives IDs 1 to 99.
                    item.uniqueId = j + 1; // 一意IDは1から
                    m_itemList[i].Add(item);
                    m_itemTableDic[i].Add(item.uniqueId.ToString(), item);
                }
            }
        }

        /// <summary>
        /// パラメータを初期化する
        /// </summary>
        private void InitializeParameter(List<MstInitializeCharacterData.Param> initializeCharacterDataList)
        {
            // Builds one PlayerParameter per player character in array order, equipping the master
            // starting gear. It then builds one MachineryParameter per character and links each
            // pair.
            m_playerParameterList.Clear();
            for (int i = 0; i < Common.m_playerCharacterIdArray.Length; ++i) {
                // Each character ID needs a master row; the result is used without a null check.
                MstInitializeCharacterData.Param characterParam =
                    initializeCharacterDataList.Find(data => data.m_characterId == Common.m_playerCharacterIdArray[i]);
                
                PlayerParameter parameter = new PlayerParameter();
                parameter.characterId = Common.m_playerCharacterIdArray[i];
                parameter.SetLevel(characterParam.m_level);
                parameter.characterIndex = i;
                // Every character except the last in the array starts in the party.
                parameter.isPartyIn = i != Common.m_playerCharacterIdArray.Length - 1; // 最後のひとりだけパーティーインしてない
                parameter.isHaveMachinery = true; // 機械装甲は所持している
                OtherExtension.SafeAdd(m_playerParameterList, parameter, 64);

                // 武器/防具
                if (!OtherExtension.IsNullOrEmpty(characterParam.m_weaponId))
                {
                    // Starting gear is added with limit true and isNew false, so it does not show
                    // as new.
                    Item item = AddItem(characterParam.m_weaponId, 1, true, false);
                    parameter.SetEquipmentItem(item);
                }
                if (!OtherExtension.IsNullOrEmpty(characterParam.m_guardBodyId))
                {
                    Item item = AddItem(characterParam.m_guardBodyId, 1, true, false);
                    parameter.SetEquipmentItem(item);
                }

                // 霊核
                for (int j = 0; j < characterParam.m_spritniteId.Length; ++j) {   
                    if (OtherExtension.IsNullOrEmpty(characterParam.m_spritniteId[j]))
                    {
                        continue;
                    }
                    // Spritnites go into base slots by their position in the master array.
                    Item item = AddItem(characterParam.m_spritniteId[j], 1, true, false);
                    parameter.SetSpritniteItem(j, SpritniteIndex.Base, item);
                }
            }

            m_machineryParameterList.Clear();
            for (int i = 0; i < Common.m_playerCharacterIdArray.Length; ++i)
            {
                MachineryParameter parameter = new MachineryParameter();
                // The machinery ID comes from the character's master data, and the machinery level
                // matches the character's.
                parameter.characterId = m_playerParameterList[i].masterData.m_machineryId;
                parameter.SetLevel(m_playerParameterList[i].level, false);
                OtherExtension.SafeAdd(m_machineryParameterList, parameter, 64);
            }

            // 双方向リンク
            for (int i = 0; i < Common.m_playerCharacterIdArray.Length; ++i)
            {
                // Each character points to the machinery parameter at the same index.
                m_playerParameterList[i].machineryParameter = m_machineryParameterList[i];
            }
        }

        /// <summary>
        /// オリジナルコマンドを初期化する
        /// </summary>
        private void InitializeOriginalCommand()
        {
            // Merges the eight master command tables into one dictionary, with a fresh unused
            // entry per ID. IDs must be distinct across all eight tables, since Dictionary.Add
            // throws on a repeat.
            m_originalCommandDic.Clear();

            List<MstOriginalCommand0101Data.Param> typeList0101 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0101DataList();
            for (int i = 0; i < typeList0101.Count; ++i)
            {
                OriginalCommand originalCommand = new OriginalCommand();
                m_originalCommandDic.Add(typeList0101[i].m_id, originalCommand);
            }
            List<MstOriginalCommand0201Data.Param> typeList0201 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0201DataList();
            for (int i = 0; i < typeList0201.Count; ++i)
            {
                OriginalCommand originalCommand = new OriginalCommand();
                m_originalCommandDic.Add(typeList0201[i].m_id, originalCommand);
            }
            List<MstOriginalCommand0301Data.Param> typeList0301 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0301DataList();
            for (int i = 0; i < typeList0301.Count; ++i)
            {
                OriginalCommand originalCommand = new OriginalCommand();
                m_originalCommandDic.Add(typeList0301[i].m_id, originalCommand);
            }
            List<MstOriginalCommand0401Data.Param> typeList0401 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0401DataList();
            for (int i = 0; i < typeList0401.Count; ++i)
            {
                OriginalCommand originalCommand = new OriginalCommand();
                m_originalCommandDic.Add(typeList0401[i].m_id, originalCommand);
            }
            List<MstOriginalCommand0501Data.Param> typeList0501 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0501DataList();
            for (int i = 0; i < typeList0501.Count; ++i)
            {
                OriginalCommand originalCommand = new OriginalCommand();
                m_originalCommandDic.Add(typeList0501[i].m_id, originalCommand);
            }
            List<MstOriginalCommand0601Data.Param> typeList0601 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0601DataList();
            for (int i = 0; i < typeList0601.Count; ++i)
            {
                OriginalCommand originalCommand = new OriginalCommand();
                m_originalCommandDic.Add(typeList0601[i].m_id, originalCommand);
            }
            List<MstOriginalCommand0701Data.Param> typeList0701 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0701DataList();
            for (int i = 0; i < typeList0701.Count; ++i)
            {
                OriginalCommand originalCommand = new OriginalCommand();
                m_originalCommandDic.Add(typeList0701[i].m_id, originalCommand);
            }
            List<MstOriginalCommand0801Data.Param> typeList0801 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0801DataList();
            for (int i = 0; i < typeList0801.Count; ++i)
            {
                OriginalCommand originalCommand = new OriginalCommand();
                m_originalCommandDic.Add(typeList0801[i].m_id, originalCommand);
            }
        }

        /// <summary>
        /// [Internal Use]
        /// 初期化関連のみを呼び出したい時に呼ぶ
        /// </summary>
        public void InitializeConfig()
        {
            // Builds a default config: identity key map, defaults from master config data,
            // language from SteamManager, then the language-dependent key assignment. It then
            // applies the result.
            m_config = new Config();
            m_config.Initialize(); // keyMap初期化
            MstGlobalConfigData.Param globalConfigParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalConfigData();
            m_config.m_battleMode = (ExcelDefine.BattleMode)globalConfigParam.m_defaultBattleMode;
            m_config.m_battleCursor = (ExcelDefine.BattleCursor)globalConfigParam.m_defaultBattleCursor;
            m_config.m_battleMove = globalConfigParam.m_defaultBattleMove;
            m_config.m_textSpeed = (ExcelDefine.TextSpeed)globalConfigParam.m_defaultTextSpeed;
            m_config.m_enableVibration = globalConfigParam.m_defaultVibration;
            m_config.m_bgmVolume = globalConfigParam.m_defaultBgmVolume;
            m_config.m_seVolume = globalConfigParam.m_defaultSeVolume;
            m_config.m_voiceVolume = globalConfigParam.m_defaultVoiceVolume;
            // Difficulty, battle skip and fast-forward speed keep the Config field defaults.
            m_config.m_language = GetDefaultLanguage();
            // Must run after m_config is assigned, because SetKeyConfig writes into it.
            SetDefaultKeyConfig(m_config.m_language);
            // Put pushes the new settings to sound, input and UI and rebuilds the keyboard
            // bindings.
            m_config.Put(); // システム反映
        }

        public Language GetDefaultLanguage()
        {
            Language language = Language.Japanese;
            // The Japanese starting value is always replaced by SteamManager's result.
            language = SingletonMonoBehaviour<SteamManager>.instance.GetCurrentGameLanguage();
            return language;
        }

        public void SetDefaultKeyConfig(Language language)
        {
            // キーボードの初期化をする
            SingletonMonoBehaviour<InputDeviceManager>.instance.ResetKeyboardSettings();
            // 決定ボタン切り替え
            if (IsEnterButtonAssignmentCross(language))
            {
                // For every language except Japanese, the Circle and Cross pad slots are swapped
                // in the key map, and the keyboard keys bound to them are swapped too.
                SetKeyConfig(KeyConfig.Circle, InputDeviceManager.KeyMap.Cross);
                SetKeyConfig(KeyConfig.Cross, InputDeviceManager.KeyMap.Circle);
                // キーボード設定入れ替え
                KeyCode tempKey = SingletonMonoBehaviour<InputDeviceManager>.instance.GetKeyboardSetting(InputDeviceManager.KeyMap.Circle);
                // Both keys are read before either is written, so neither binding is lost in the
                // swap.
                KeyCode tempKey2 = SingletonMonoBehaviour<InputDeviceManager>.instance.GetKeyboardSetting(InputDeviceManager.KeyMap.Cross);
                SingletonMonoBehaviour<InputDeviceManager>.instance.SetKeyboardSetting(InputDeviceManager.KeyMap.Circle, tempKey2);
                SingletonMonoBehaviour<InputDeviceManager>.instance.SetKeyboardSetting(InputDeviceManager.KeyMap.Cross, tempKey);
            }
        }

        public bool IsEnterButtonAssignmentCross(Language language)
        {
            // Japanese keeps the default assignment; every other language returns true.
            bool result = false;
            switch (language)
            {
                case Language.Japanese:
                    break;

                default:
                    result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// エリア情報
        /// </summary>
        class AreaInformation
        {
            /// <summary>
            /// Area and floor records only track whether they were entered.
            /// </summary>
            public bool m_isIn;
        }

        /// <summary>
        /// フロア情報
        /// </summary>
        class FloorInformation
        {
            public bool m_isIn;
        }

        /// <summary>
        /// 敵情報
        /// </summary>
        class Enemy
        {
            public bool m_isBattled;
            public bool m_isMachineryKill;
            public bool m_isSetsunaKill;
            /// <summary>
            /// Bit masks over drop slots and over browsed drop slots.
            /// </summary>
            public uint m_isDropItem;
            public uint m_isDropItemBrowsed;
            /// <summary>
            /// Bit mask of eaten indices 0..31, written by SetEnemyEat.
            /// </summary>
            public uint m_isAte;
        }

        /// <summary>
        /// 船構造体
        /// </summary>
        class Ship
        {
            public Vector3 m_position;
            public float m_rotY;
        }

        /// <summary>
        /// 飛空艇構造体
        /// </summary>
        class Airship
        {
            /// <summary>
            /// The name is saved with NAME_LENGTH bytes and stays null until set.
            /// </summary>
            public string m_name;
            public Vector3 m_position;
            public float m_rotY;
        }

        /// <summary>
        /// ロストポイント情報
        /// </summary>
        public class LostPoint
        {
            public string m_placementId;
            public string m_artifactId;
            public string m_name;
            /// <summary>
            /// Time of first access only; 0 when never accessed.
            /// </summary>
            public long m_accessTime;
            /// <summary>
            /// Play time when the artifact was last set or cleared.
            /// </summary>
            public long m_createdTime;
            /// <summary>
            /// -1 from Initialize; saved and loaded, but not changed by any method here.
            /// </summary>
            public int m_index;
        }

        /// <summary>
        /// アーティファクト情報
        /// </summary>
        public class Artifact
        {
            /// <summary>
            /// 配置したフラグ
            /// </summary>
            public bool m_isPlaced;

            /// <summary>
            /// 配置カウンター
            /// </summary>
            public int m_placedCount;

            /// <summary>
            /// 閲覧フラグ
            /// </summary>
            public bool m_isBrowsed;
        }

        /// <summary>
        /// フロアパッシブ情報
        /// </summary>
        public class FloorPassive
        {
            /// <summary>
            /// The list name is saved with NAME_LENGTH bytes.
            /// </summary>
            public string m_listName; // リスト名
            /// <summary>
            /// Maps a placement ID to its enabled flag; it must stay within 40 entries, the count
            /// CreateSaveData writes.
            /// </summary>
            public Dictionary<string, bool> m_enableDic = new Dictionary<string, bool>(LOST_POINT_MAX); // アーティファクト配置ID, 有効無効
        }

        /// <summary>
        /// 食事効果
        /// </summary>
        class Food
        {
            public string itemId;
            /// <summary>
            /// Remaining uses, decremented by SubFoodEffectCount.
            /// </summary>
            public int effectCount; // 効果回数
        }

        /// <summary>
        /// 配置情報構造体
        /// </summary>
        public class Placement
        {
            // マッププレイ位置
            public SaveDataManager.NpcPlacement m_npcPlacement = new SaveDataManager.NpcPlacement();
            /// <summary>
            /// Created with capacity 20, the number SavePlacement stops at.
            /// </summary>
            public List<SaveDataManager.EnemyPlacement> m_enemyPlacementList = new List<SaveDataManager.EnemyPlacement>(ENEMY_PLACEMENT_LIST_MAX);
        }

        /// <summary>
        /// NPC情報構造体
        /// </summary>
        public class NpcPlacement
        {
            /// <summary>
            /// ユニットリスト
            /// </summary>
            public List<Unit> m_unitList = new List<Unit>(NPC_UNIT_MAX);

            /// <summary>
            /// ユニット構造体
            /// </summary>
            public class Unit
            {
                /// <summary>
                /// 配置ID
                /// </summary>
                public string m_placementId;

                /// <summary>
                /// 座標
                /// </summary>
                public Vector3 m_position;

                /// <summary>
                /// 方向
                /// </summary>
                public float m_rotY;

                /// <summary>
                /// Animatorで再生しているAnimationClip名
                /// </summary>
                public string m_animationClipName;

                /// <summary>
                /// 活性状態フラグ
                /// </summary>
                public bool m_isActive;
            }
        }

        /// <summary>
        /// 敵配置構造体
        /// </summary>
        public class EnemyPlacement
        {
            /// <summary>
            /// 配置ID
            /// </summary>
            public string m_placementId;

            /// <summary>
            /// 敵配置データ番号
            /// </summary>
            public int m_enemySetDataIndex;

            /// <summary>
            /// グループ活性状態フラグ
            /// </summary>
            public bool m_groupActive;

            /// <summary>
            /// ユニットリスト
            /// </summary>
            public List<Unit> m_unitList = new List<Unit>(ENEMY_UNIT_MAX);
            /// <summary>
            /// One saved enemy within a group.
            /// </summary>
            public class Unit
            {
                /// <summary>
                /// 配置データ番号
                /// </summary>
                public int m_enemyIndex;

                /// <summary>
                /// レベル
                /// </summary>
                public int m_level;

                /// <summary>
                /// 敵ID
                /// </summary>
                public string m_enemyId;

                /// <summary>
                /// 座標
                /// </summary>
                public Vector3 m_position;

                /// <summary>
                /// 方向
                /// </summary>
                public float m_rotY;
            }
        }

        /// <summary>
        /// オリジナルコマンド情報
        /// </summary>
        public class OriginalCommand
        {
            /// <summary>
            /// The name is set by SetOriginalCommandName; the used flag is one-way.
            /// </summary>
            public string m_name;
            public bool m_isUsed;
        }

        /// <summary>
        /// ショップアイテム情報
        /// </summary>
        public class ShopItem
        {
            /// <summary>
            /// Flags per shop ID, created on first set and capped at 40 shops.
            /// </summary>
            public Dictionary<string, Flags> m_flagsDic = new Dictionary<string, Flags>(SHOP_MAX);

            public class Flags
            {
                public bool m_isLineup;
                public bool m_isLimited;
            }

            public ShopItem()
            {

            }

            /// <summary>
            /// 新規入荷フラグを取得する
            /// </summary>
            public bool IsLineup(string shopId)
            {
                // Unknown shops read false.
                if (!m_flagsDic.ContainsKey(shopId))
                {
                    return false;
                }

                return m_flagsDic[shopId].m_isLineup;
            }

            /// <summary>
            /// 新規入荷フラグを設定する
            /// </summary>
            public void SetLineup(string shopId)
            {
                if (!m_flagsDic.ContainsKey(shopId))
                {
                    // Past 40 shop IDs, new IDs are ignored.
                    if (m_flagsDic.Count >= SHOP_MAX)
                    {
                        return; // オーバー
                    }
                    Flags newFlags = new Flags();
                    m_flagsDic.Add(shopId, newFlags);
                }
                m_flagsDic[shopId].m_isLineup = true;
            }
            
            /// <summary>
            /// 限定フラグを取得する
            /// </summary>
            public bool IsLimited(string shopId)
            {
                if (!m_flagsDic.ContainsKey(shopId))
                {
                    return false;
                }

                return m_flagsDic[shopId].m_isLimited;
            }

            /// <summary>
            /// 限定フラグを設定する
            /// </summary>
            public void SetLimited(string shopId)
            {
                if (!m_flagsDic.ContainsKey(shopId))
                {
                    if (m_flagsDic.Count >= SHOP_MAX)
                    {
                        return; // オーバー
                    }
                    Flags newFlags = new Flags();
                    m_flagsDic.Add(shopId, newFlags);
                }
                m_flagsDic[shopId].m_isLimited = true;
            }
        }

        /// <summary>
        /// アイテム情報
        /// </summary>
        public class ItemInformation
        {
            /// <summary>
            /// Largest fish size, used flag and new flag for one master item.
            /// </summary>
            public int m_sizeMax;
            public bool m_isUsed;
            public bool m_isNew;
        }

        /// <summary>
        /// レコード情報
        /// </summary>
        class RecordInformation
        {
            public bool m_isBrowsed;
        }

        /// <summary>
        /// Browsed flag for one tip.
        /// </summary>
        class TipsInformation
        {
            public bool m_isBrowsed;
        }

        /// <summary>
        /// レコード音声情報
        /// </summary>
        class RecordVoice
        {
            /// <summary>
            /// 81 slots per character, one per 1-based voice type.
            /// </summary>
            public bool[] m_isPlayed = new bool[81];
            public bool[] m_isBrowsed = new bool[81];
        }

        /// <summary>
        /// Config
        /// </summary>
        public class Config
        {
            // Save寸法
            public const int SIZE = 130;
            /// <summary>
            /// Same value as the literal offset LoadHeader uses to find the config block from the
            /// end.
            /// </summary>
            public const int OFFSET = 16530;
            public ExcelDefine.BattleMode m_battleMode = ExcelDefine.BattleMode.SemiActive;
            public ExcelDefine.BattleCursor m_battleCursor;
            public bool m_battleMove = true;
            public ExcelDefine.TextSpeed m_textSpeed = ExcelDefine.TextSpeed.Normal;
            public Language m_language;
            public bool m_enableVibration = true;
            public float m_bgmVolume = 1.0f;
            public float m_seVolume = 1.0f;
            public float m_voiceVolume = 1.0f;
            /// <summary>
            /// One entry per KeyConfig up to Max, saved as ints in this order.
            /// </summary>
            public InputDeviceManager.KeyMap[] m_keyMap = new InputDeviceManager.KeyMap[(int)KeyConfig.Max];
            public Difficulty m_difficulty;
            public bool m_battleSkip;
            /// <summary>
            /// Defaults to 2, and LoadConfig never lets a loaded value fall below 2.
            /// </summary>
            public float m_eventFastforwardSpeed = 2f;

            /// <summary>
            /// Sets each listed KeyConfig slot to the KeyMap of the same name; unlisted slots keep
            /// the enum's zero value.
            /// </summary>
            public void Initialize()
            {
                // キーコンフィグ初期化
                m_keyMap[(int)KeyConfig.Circle] = InputDeviceManager.KeyMap.Circle;
                m_keyMap[(int)KeyConfig.Cross] = InputDeviceManager.KeyMap.Cross;
                m_keyMap[(int)KeyConfig.Square] = InputDeviceManager.KeyMap.Square;
                m_keyMap[(int)KeyConfig.Triangle] = InputDeviceManager.KeyMap.Triangle;
                m_keyMap[(int)KeyConfig.L1] = InputDeviceManager.KeyMap.L1;
                m_keyMap[(int)KeyConfig.R1] = InputDeviceManager.KeyMap.R1;
                m_keyMap[(int)KeyConfig.L2] = InputDeviceManager.KeyMap.L2;
                m_keyMap[(int)KeyConfig.R2] = InputDeviceManager.KeyMap.R2;
                m_keyMap[(int)KeyConfig.Start] = InputDeviceManager.KeyMap.Start;
                m_keyMap[(int)KeyConfig.KeyW] = InputDeviceManager.KeyMap.KeyW;
                m_keyMap[(int)KeyConfig.KeyD] = InputDeviceManager.KeyMap.KeyD;
                m_keyMap[(int)KeyConfig.KeyA] = InputDeviceManager.KeyMap.KeyA;
                m_keyMap[(int)KeyConfig.KeyS] = InputDeviceManager.KeyMap.KeyS;
                m_keyMap[(int)KeyConfig.KeySpace] = InputDeviceManager.KeyMap.KeySpace;
                m_keyMap[(int)KeyConfig.KeyK] = InputDeviceManager.KeyMap.KeyK;
                m_keyMap[(int)KeyConfig.KeyJ] = InputDeviceManager.KeyMap.KeyJ;
                m_keyMap[(int)KeyConfig.KeyH] = InputDeviceManager.KeyMap.KeyH;
                m_keyMap[(int)KeyConfig.KeyI] = InputDeviceManager.KeyMap.KeyI;
                m_keyMap[(int)KeyConfig.KeyU] = InputDeviceManager.KeyMap.KeyU;
                m_keyMap[(int)KeyConfig.KeyO] = InputDeviceManager.KeyMap.KeyO;
                m_keyMap[(int)KeyConfig.KeyY] = InputDeviceManager.KeyMap.KeyY;
                m_keyMap[(int)KeyConfig.Key1] = InputDeviceManager.KeyMap.Key1;
                m_keyMap[(int)KeyConfig.KeyM] = InputDeviceManager.KeyMap.KeyM;
                m_keyMap[(int)KeyConfig.KeyN] = InputDeviceManager.KeyMap.KeyN;
                m_keyMap[(int)KeyConfig.KeyP] = InputDeviceManager.KeyMap.KeyP;
            }

            /// <summary>
            /// Applies this config to the running game: volumes, vibration, a UI refresh and the
            /// keyboard bindings.
            /// </summary>
            public void Put()
            {
                // 音量
                SingletonMonoBehaviour<SoundManager>.instance.SetVolumeBgm(m_bgmVolume, 0f);
                SingletonMonoBehaviour<SoundManager>.instance.SetVolumeSe(m_seVolume);
                SingletonMonoBehaviour<SoundManager>.instance.SetVolumeVoice(m_voiceVolume);

                // 振動
                SingletonMonoBehaviour<InputDeviceManager>.instance.SetVibrationEnable(m_enableVibration);

                // 言語
                UiManager.UpdateAllUiPlatformSetting();

                // キーコンフィグ
                // キーボード
                for (int i = (int)KeyConfig.KeyW; i <= (int)KeyConfig.KeyP; ++i)
                {
                    // For each keyboard slot from KeyW to KeyP, by enum value, the assigned KeyMap
                    // picks a Unity KeyCode and the slot itself picks a pad action, and the key is
                    // then bound to that action. Example: with the Circle slot mapped to Cross,
                    // KeySpace's Space key is bound to Cross.
                    KeyCode tempKey = KeyCode.A;
                    switch (m_keyMap[i])
                    {
                        case InputDeviceManager.KeyMap.KeyA:
                            tempKey = KeyCode.A;
                            break;

                        case InputDeviceManager.KeyMap.KeyB:
                            tempKey = KeyCode.B;
                            break;

                        case InputDeviceManager.KeyMap.KeyC:
                            tempKey = KeyCode.C;
                            break;

                        case InputDeviceManager.KeyMap.KeyD:
                            tempKey = KeyCode.D;
                            break;

                        case InputDeviceManager.KeyMap.KeyE:
                            tempKey = KeyCode.E;
                            break;

                        case InputDeviceManager.KeyMap.KeyF:
                            tempKey = KeyCode.F;
                            break;

                        case InputDeviceManager.KeyMap.KeyG:
                            tempKey = KeyCode.G;
                            break;

                        case InputDeviceManager.KeyMap.KeyH:
                            tempKey = KeyCode.H;
                            break;

                        case InputDeviceManager.KeyMap.KeyI:
                            tempKey = KeyCode.I;
                            break;

                        case InputDeviceManager.KeyMap.KeyJ:
                            tempKey = KeyCode.J;
                            break;

                        case InputDeviceManager.KeyMap.KeyK:
                            tempKey = KeyCode.K;
                            break;

                        case InputDeviceManager.KeyMap.KeyL:
                            tempKey = KeyCode.L;
                            break;

                        case InputDeviceManager.KeyMap.KeyM:
                            tempKey = KeyCode.M;
                            break;

                        case InputDeviceManager.KeyMap.KeyN:
                            tempKey = KeyCode.N;
                            break;

                        case InputDeviceManager.KeyMap.KeyO:
                            tempKey = KeyCode.O;
                            break;

                        case InputDeviceManager.KeyMap.KeyP:
                            tempKey = KeyCode.P;
                            break;

                        case InputDeviceManager.KeyMap.KeyQ:
                            tempKey = KeyCode.Q;
                            break;

                        case InputDeviceManager.KeyMap.KeyR:
                            tempKey = KeyCode.R;
                            break;

                        case InputDeviceManager.KeyMap.KeyS:
                            tempKey = KeyCode.S;
                            break;

                        case InputDeviceManager.KeyMap.KeyT:
                            tempKey = KeyCode.T;
                            break;

                        case InputDeviceManager.KeyMap.KeyU:
                            tempKey = KeyCode.U;
                            break;

                        case InputDeviceManager.KeyMap.KeyV:
                            tempKey = KeyCode.V;
                            break;

                        case InputDeviceManager.KeyMap.KeyW:
                            tempKey = KeyCode.W;
                            break;

                        case InputDeviceManager.KeyMap.KeyX:
                            tempKey = KeyCode.X;
                            break;

                        case InputDeviceManager.KeyMap.KeyY:
                            tempKey = KeyCode.Y;
                            break;

                        case InputDeviceManager.KeyMap.KeyZ:
                            tempKey = KeyCode.Z;
                            break;

                        case InputDeviceManager.KeyMap.Key0:
                            tempKey = KeyCode.Alpha0;
                            break;

                        case InputDeviceManager.KeyMap.Key1:
                            tempKey = KeyCode.Alpha1;
                            break;

                        case InputDeviceManager.KeyMap.Key2:
                            tempKey = KeyCode.Alpha2;
                            break;

                        case InputDeviceManager.KeyMap.Key3:
                            tempKey = KeyCode.Alpha3;
                            break;

                        case InputDeviceManager.KeyMap.Key4:
                            tempKey = KeyCode.Alpha4;
                            break;

                        case InputDeviceManager.KeyMap.Key5:
                            tempKey = KeyCode.Alpha5;
                            break;

                        case InputDeviceManager.KeyMap.Key6:
                            tempKey = KeyCode.Alpha6;
                            break;

                        case InputDeviceManager.KeyMap.Key7:
                            tempKey = KeyCode.Alpha7;
                            break;

                        case InputDeviceManager.KeyMap.Key8:
                            tempKey = KeyCode.Alpha8;
                            break;

                        case InputDeviceManager.KeyMap.Key9:
                            tempKey = KeyCode.Alpha9;
                            break;

                        case InputDeviceManager.KeyMap.KeySpace:
                            tempKey = KeyCode.Space;
                            break;

                        case InputDeviceManager.KeyMap.KeyEnter:
                            tempKey = KeyCode.Return;
                            break;

                        // Slots assigned to anything other than a letter, digit, space or enter
                        // are skipped.
                        default:
                            continue;
                    }

                    // パッド
                    InputDeviceManager.KeyMap tempMap = InputDeviceManager.KeyMap.Invalid;
                    // Movement keys bind to fixed d-pad directions and some keys to fixed triggers
                    // or stick directions; action keys follow the current pad mapping of their
                    // button.
                    switch ((KeyConfig)i)
                    {
                        case KeyConfig.KeyW:
                            tempMap = InputDeviceManager.KeyMap.DpadUp;
                            break;

                        case KeyConfig.KeyS:
                            tempMap = InputDeviceManager.KeyMap.DpadDown;
                            break;

                        case KeyConfig.KeyD:
                            tempMap = InputDeviceManager.KeyMap.DpadRight;
                            break;

                        case KeyConfig.KeyA:
                            tempMap = InputDeviceManager.KeyMap.DpadLeft;
                            break;

                        case KeyConfig.KeySpace:
                            tempMap = m_keyMap[(int)KeyConfig.Circle];
                            break;

                        case KeyConfig.KeyK:
                            tempMap = m_keyMap[(int)KeyConfig.Cross];
                            break;

                        case KeyConfig.KeyJ:
                            tempMap = m_keyMap[(int)KeyConfig.Triangle];
                            break;

                        case KeyConfig.KeyH:
                            tempMap = m_keyMap[(int)KeyConfig.Square];
                            break;

                        case KeyConfig.KeyI:
                            tempMap = m_keyMap[(int)KeyConfig.R1];
                            break;

                        case KeyConfig.KeyU:
                            tempMap = m_keyMap[(int)KeyConfig.L1];
                            break;

                        case KeyConfig.KeyO:
                            tempMap = InputDeviceManager.KeyMap.R2;
                            break;

                        case KeyConfig.KeyY:
                            tempMap = InputDeviceManager.KeyMap.L2;
                            break;

                        case KeyConfig.Key1:
                            tempMap = m_keyMap[(int)KeyConfig.Start];
                            break;

                        case KeyConfig.KeyM:
                            tempMap = InputDeviceManager.KeyMap.RightStickRight;
                            break;

                        case KeyConfig.KeyN:
                            tempMap = InputDeviceManager.KeyMap.RightStickLeft;
                            break;

                        // Keyboard slots not listed here, such as KeyP, bind nothing.
                        default:
                            continue;
                    }

                    // 紐づけ
                    SingletonMonoBehaviour<InputDeviceManager>.instance.SetKeyboardSetting(tempMap, tempKey);
                }
            }
        }

        /// <summary>
        /// システム設定
        /// </summary>
        public class SystemConfig
        {
            /// <summary>
            /// Written first in the system config image.
            /// </summary>
            public uint m_version = (uint)SystemConfigSaveDataVersion.Version_Now;

            public DisplaySize m_displaySize;
            public bool m_isFullScreen;
            public bool m_isKeyboardGuide;
            /// <summary>
            /// Thirty bools written after the real fields and not read back.
            /// </summary>
            public bool[] m_padding = new bool[30];

            public void Put()
            {
                // Unknown sizes fall back to 1280×720.
                int width = 1280;
                int height = 720;
                switch(m_displaySize)
                {
                    case DisplaySize.Resolution_720p:
                        width = 1280;
                        height = 720;
                        break;

                    case DisplaySize.Resolution_1080p:
                        width = 1920;
                        height = 1080;
                        break;

                    case DisplaySize.Resolution_1440p:
                        width = 2560;
                        height = 1440;
                        break;

                    case DisplaySize.Resolution_2160p:
                        width = 3840;
                        height = 2160;
                        break;
                }

                // Rebuilds the render buffer, passing 2 when windowed and 1 when full screen.
                RenderManager.BufferManager.RebuildMainBuffer(width, height, !m_isFullScreen ? 2 : 1, false, false);
            }
        }

        /// <summary>
        /// システム設定セーブデータを作成する
        /// </summary>
        private SaveData CreateSystemConfigSaveData()
        {
            // Uses the same SaveData pipeline, so this image also ends in an MD5 hash and is
            // encrypted with the same key.
            SaveData saveData = new SaveData();
            saveData.Initialize();

            saveData.Add(m_systemConfig.m_version);

            saveData.Add((int)m_systemConfig.m_displaySize);
            saveData.Add(m_systemConfig.m_isFullScreen);
            saveData.Add(m_systemConfig.m_isKeyboardGuide);

            for (int i = 0; i < m_systemConfig.m_padding.Length; ++i)
            {
                saveData.Add(m_systemConfig.m_padding[i]);
            }

            saveData.Create();

            return saveData;
        }

        /// <summary>
        /// システム設定セーブを行う
        /// </summary>
        /// <returns>セーブに成功したらtrue</returns>
        public bool SaveSystemConfigSaveData()
        {
            // Builds the image and hands it to the save interface; returns false when no image was
            // produced.
            SaveData saveData = CreateSystemConfigSaveData();

            if(saveData == null || OtherExtension.IsNullOrEmpty(saveData.m_binary))
            {
                return false;
            }

            return saveDataInterface.SystemConfigSave(ref saveData.m_binary);
        }

        /// <summary>
        /// システム設定のセーブデータをロードする
        /// </summary>
        private bool LoadSystemConfigSaveData(ref byte[] bytes)
        {
            // Decrypts and checks the version and hash the same way Load does, then reads only the
            // three real fields.
            LoadData loadData = new LoadData();
            loadData.Initialize(ref bytes);

            // 壊れチェック
            uint version = 0;
            loadData.Get(ref version);
            if (version != (uint)SystemConfigSaveDataVersion.Version_Now)
            {
                // このバージョンのセーブを読込とかは考えていない・・・
                return false;
            }

            byte[] md5Get = new byte[16];
            System.Array.Copy(loadData.m_loadData, loadData.m_loadData.Length - 16, md5Get, 0, 16);

            byte[] md5 = new byte[16];
            System.Array.Copy(md5, 0, loadData.m_loadData, loadData.m_loadData.Length - 16, 16); // ここに入れた値もハッシュ計算に使ってしまう・・・0なので問題なし...
            var md5CryptoServiceProvider = new MD5CryptoServiceProvider();
            System.Array.Copy(md5CryptoServiceProvider.ComputeHash(loadData.m_loadData), 0, md5, 0, 16);
            for (int i = 0; i < md5.Length; ++i)
            {
                if(md5Get[i] != md5[i])
                {
                    // ハッシュチェック不一致
                    return false;
                }
            }

            // A fresh object replaces the old one. Put is not called here, so the display changes
            // only at a later Put, for example through SetSystemConfig.
            m_systemConfig = new SystemConfig();

            int displaySize = 0;
            loadData.Get(ref displaySize);
            m_systemConfig.m_displaySize = (DisplaySize)displaySize;
            loadData.Get(ref m_systemConfig.m_isFullScreen);
            loadData.Get(ref m_systemConfig.m_isKeyboardGuide);

            return true;
        }

        /// <summary>
        /// システム設定セーブファイルをロードする
        /// </summary>
        public bool LoadSystemConfigSaveData()
        {
            // Missing or empty stored data returns false and keeps the current settings.
            byte[] bytes = saveDataInterface.SystemConfigLoad();
            if(OtherExtension.IsNullOrEmpty(bytes))
            {
                return false;
            }

            return LoadSystemConfigSaveData(ref bytes);
        }

        // ================================================================ //
        //  セーブ用構造体
        // ================================================================ //

        // MARK: - セーブ用構造体

        private struct Event
        {
            /// <summary>
            /// Event slots are structs in an array, so each starts at 0 and is written in place
            /// through its index.
            /// </summary>
            public int value;
        }

        private struct ItemBox
        {
            public bool isReleaseKey;
            public bool isOpen;
        }

        private struct ShiningPoint
        {
            /// <summary>
            /// The pending present mask and the history mask of collected presents.
            /// </summary>
            public int setPresentId;
            public int getPresentId;
            public string getMemoryItemId;
            public int getMemoryItemNum;
            /// <summary>
            /// Absolute play time of the next pop; 0 means none.
            /// </summary>
            public long nextTime;
        }

        private struct ArtifactRelease
        {
            public bool isOpen;
        }

        private struct SavePoint
        {
            public bool isReleaseKey;
        }

        private struct Door
        {
            public bool isOpen;
        }

        private struct Bridge
        {
            public bool isOpen;
        }

        private struct ElevatorMapJump
        {
            public bool isReleaseKey;
        }

        private struct WarpMapJump
        {
            public bool isReleaseKey;
        }

        private struct Elevator
        {
            public bool isOn;
            public bool isReleaseKey;
        }

        private struct Floor
        {
            public bool isOn;
        }

        private struct Patrol
        {
            public bool isFaint;
        }

        private struct Obstacle
        {
            public bool isDestruction;
            public bool isReleaseKey;
        }

        private struct BronzeStatue
        {
            public bool isEnd;
        }

        private struct Panel
        {
            public bool isOn;
        }

        private struct Fishing
        {
            /// <summary>
            /// Absolute play time when fishing opens again; 0 means open.
            /// </summary>
            public long nextTime;
        }

        private struct LostObject
        {
            public bool isReleaseKey;
        }

        private struct ForceField
        {
            public bool isReverse;
        }

        private struct EnemyEraser
        {
            public bool isOn;
        }

        private struct Destruction
        {
            public bool isReleaseKey;
        }

        private struct MemoryExtraction
        {
            public bool isExtraction;
        }

    }
}
