/*
 * Maps game events to platform achievements. Fixed tables pair each achievement ID with its
 * trigger: a scenario progress threshold, a set of event flags, an enemy ID, an item ID, a debuff
 * or a count threshold. Each Open method scans its table for the incoming event and passes every
 * match to OpenAchievement, which forwards it to the AchievementInterface instance this component
 * creates. The class keeps no record of what is already unlocked, so repeated events send the same
 * ID again. Initialize and UnInitialize bracket that interface object's lifetime, and
 * isInitialized reads the interface's static state.
 */
using System;
using static Garveto.ExcelDefine;
using UnityEngine;

namespace Garveto { 
    /// <summary>
    /// アチーブメント管理クラス
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class AchievementManager : SingletonMonoBehaviour<AchievementManager> { 

        /// <summary>
        /// アチーブメント開放関連データ（シナリオ進行度で開放される物）
        /// </summary>
        private ScenarioProgressData[] m_scenarioProgressData = new ScenarioProgressData[] {
            new ScenarioProgressData(AchievementID.Ship,120109,false),              // 新たな旅路
            new ScenarioProgressData(AchievementID.Machinery,130060,false),         // 潜む影
            new ScenarioProgressData(AchievementID.Airship,330202,false),           // 自由なる翼
            new ScenarioProgressData(AchievementID.DayAndNight,130210,false),       // よつはねのかげで
            new ScenarioProgressData(AchievementID.Sea,210095,false),               // 水底の国
            new ScenarioProgressData(AchievementID.RoyalCapital,330130,false),      // 王都のしるし
            new ScenarioProgressData(AchievementID.WorldMap,430020,false),          // 次なる大地
            new ScenarioProgressData(AchievementID.Moon,430265,false),              // 麗しき星
        };


        /// <summary>
        /// アチーブメント開放関連データ（フラグで開放される物）
        /// </summary>
        private FlagData[] m_flagData = new FlagData[] {
            new FlagData(AchievementID.SpritnitePillar, new string[]{"FLAG_0511","FLAG_0512","FLAG_0513","FLAG_0514","FLAG_0515","FLAG_0516","FLAG_0517","FLAG_0518"}), // スプリナイト柱
        };

        /// <summary>
        /// アチーブメント開放関連データ（敵の撃破で解禁される物）
        /// </summary>
        private EnemyKillData[] m_enemyKillData = new EnemyKillData[] {
            new EnemyKillData(AchievementID.EnemyKill01,"EB_KURO_01"),  // まっくらけのかいぶつ
            new EnemyKillData(AchievementID.EnemyKill02,"EB_LAST_01"), // かたち
            new EnemyKillData(AchievementID.EnemyKill03,"EB_LAST_02"), // きょめい
        };

        /// <summary>
        /// アチーブメント開放関連データ（サブイベで解禁される物）
        /// </summary>
        private SubEventData[] m_subEventData = new SubEventData[] {
            new SubEventData(AchievementID.SubEvent01,new string[]{"FLAG_0611"}),   // エトワリア - ３つのこと
            new SubEventData(AchievementID.SubEvent02,new string[]{"FLAG_0612"}),  // ラスティアラ - とけない魔法
            new SubEventData(AchievementID.SubEvent03,new string[]{"FLAG_0613"}),  // ウィンダミア - すなば覇道
            new SubEventData(AchievementID.SubEvent04,new string[]{"FLAG_0614"}), // セレシウム - だれかの代償
            new SubEventData(AchievementID.SubEvent05,new string[]{"FLAG_0615"}),  // イーディル - 痛みの先
            new SubEventData(AchievementID.SubEvent06,new string[]{"FLAG_0616"}),  // ネフェニー - よくもだましたな！
            new SubEventData(AchievementID.SubEvent07,new string[]{"FLAG_0617"}),  // ディアナリア - だからこそ。
            new SubEventData(AchievementID.SubEvent08,new string[]{"FLAG_0618"}),  // 不知なる雛 - ↓続きは本編で…
        };

        /// <summary>
        /// Public static so other code can use the same food IDs. Static fields are initialized
        /// before instance fields, so m_foodData copies these references into its entries when the
        /// component is constructed; reassigning these fields later does not change which items
        /// unlock Food01 to Food03.
        /// </summary>
        public static string ITEM_ID_FOOD_01 = "ITM_CNS_0205"; // プラドリオ
        public static string ITEM_ID_FOOD_02 = "ITM_CNS_0223"; // ベラドリオ
        public static string ITEM_ID_FOOD_03 = "ITM_CNS_0239"; // テラドリオ

        /// <summary>
        /// アチーブメント開放関連データ（料理を食べたら解禁される物）
        /// </summary>
        private FoodData[] m_foodData = new FoodData[] {
            new FoodData(AchievementID.Food01,ITEM_ID_FOOD_01),     // プラドリオダイナーの料理人
            new FoodData(AchievementID.Food02,ITEM_ID_FOOD_02),     // 美食にはご用心
            new FoodData(AchievementID.Food03,ITEM_ID_FOOD_03),     // 秘伝のスパイス
        };

        /// <summary>
        /// アチーブメント開放関連データ（アイテムの使用で解禁される物）
        /// </summary>
        private ItemUseData[] m_itemUseData = new ItemUseData[] {
            new ItemUseData(AchievementID.ItemUse01,"ITM_CNS_0013"), // やわらかタフィー
        };

        /// <summary>
        /// Like the food IDs, this value is copied into m_debuffData at construction, so changing
        /// the field afterwards does not change which debuff OpenDebuff matches.
        /// </summary>
        public static Debuff DEBUFF_CHICKEN = Debuff.ChangeChicken; // にわとり化

        /// <summary>
        /// アチーブメント開放関連データ（デバフで開放される物）
        /// </summary>
        private DebuffData[] m_debuffData = new DebuffData[] {
            new DebuffData(AchievementID.DebuffChicken,DEBUFF_CHICKEN), // にわとり化
        };

        /// <summary>
        /// カウント数に始まりがあるアチーブメントの開始条件
        /// </summary>
        private CountData[] m_countData = new CountData[] {
            new CountData(AchievementID.BattleMoveDistance,1000),           // 無限の可能性
            new CountData(AchievementID.Money,1000000),                     // フォーチュンクッキー
            new CountData(AchievementID.MachineryKillCount,10),             // はじめての宿題！
            new CountData(AchievementID.SetsunaKillCount,10),               // ランブルブロー
            new CountData(AchievementID.MaxHitCount,30),                    // ファイナルスマッシュ
            new CountData(AchievementID.SimultaneousAttackCount,3),         // 全力戦闘
            new CountData(AchievementID.MaxDamage_01,500),                  // つの一撃
            new CountData(AchievementID.MaxDamage_02,1000),                 // 最大火力
            new CountData(AchievementID.WeakAttackCount,15),                // その一手、勝ちにいく
            new CountData(AchievementID.CriticalCount,100),                 // 私にだけ見せて
            new CountData(AchievementID.AvoidCount,10),                     // シンプルディヴェロプメント
            new CountData(AchievementID.SublimationCount,10),               // 思い出します
            new CountData(AchievementID.TotalSetsunaSystemCount,10),        // 想いの集積
            new CountData(AchievementID.SetsunaSystemCount,4),              // ぜんぶのせつなを
            new CountData(AchievementID.ScanKillCount,300),                // 過去を乗り越えて
            new CountData(AchievementID.ShiningPointCount,100),             // 旅、資源、馬車と共に
            new CountData(AchievementID.FishingCount,30),                   // つり好きのきまぐれ
            new CountData(AchievementID.SpritniteCreateCount,50),           // 虹色に輝く僕らの星
            new CountData(AchievementID.ArtifactCreateCount,10),            // え！欲しいもんあるん！？
            new CountData(AchievementID.FoodCount,100),                     // 戦うよ！途中で気絶したくないしね、
            new CountData(AchievementID.BuyMoney,500000),                   // とりあえず、全スキル振っといて、ゴン。
            new CountData(AchievementID.SellMoney,100000),                  // 海ゴミまでも素材に　生かす、街
        };

        /// <summary>
        /// 各Pf別基盤インターフェース
        /// </summary>
        private AchievementInterface m_achievementInterface = new AchievementInterface();

        /// <summary>
        /// アチーブメント保持タイプ
        /// </summary>
        public enum AchievementID {
            /// <summary>
            /// Invalid is -1 so that Ship starts the real IDs at 0. Every later member counts up by
            /// one, so inserting a member shifts the numeric value of all that follow it.
            /// </summary>
            Invalid = -1,                   // 無効な値

            /* 主に暗証コードが語られるシナリオに出現するアイテム */
            Ship = 0,                       // 新たな旅路         - 120109
            Machinery,                      // 潜む影             - 130060
            Airship,                        // 自由なる翼         - 330202
            DayAndNight,                    // よつはねのかげで   - 130210
            Sea,                            // 水底の国           - 210095
            RoyalCapital,                   // 王都のしるし       - 330130
            WorldMap,                       // 次なる大地         - 430020
            Moon,                           // 麗しき星           - 430265

            /* 拠点要素に依存するアチーブメント */
            SpritnitePillar,                // スプリナイト柱

            EnemyKill01,                    // まっくらけのかいぶつ
            EnemyKill02,                    // かたち
            EnemyKill03,                    // きょめい

            SubEvent01,                     // エトワリア - ３つのこと
            SubEvent02,                     // ラスティアラ - とけない魔法
            SubEvent03,                     // ウィンダミア - すなば覇道
            SubEvent04,                     // セレシウム - だれかの代償
            SubEvent05,                     // イーディル - 痛みの先
            SubEvent06,                     // ネフェニー - よくもだましたな！
            SubEvent07,                     // ディアナリア - だからこそ。
            SubEvent08,                     // 不知なる雛 - ↓続きは本編で…

            /* 料理を食べた時に特定の料理を食べたら開放されるアイテム */
            Food01,                         // プラドリオダイナーの料理人 - プラドリオ
            Food02,                         // 美食にはご用心             - ベラドリオ
            Food03,                         // 秘伝のスパイス             - テラドリオ

            ItemUse01,                      // やわらかタフィー - 一応今のところ、味方がやっているシーンが本編には現状出現していないが、イベントでプレイヤーが過去の自分の行動を回想してるので、やっていない自体はなさそう

            DebuffChicken,                  // にわとり化

            /* カウント型でデータが多くなりそうなため */
            BattleMoveDistance,             // 無限の可能性
            Money,                          // フォーチュンクッキー
            MachineryKillCount,             // はじめての宿題！
            SetsunaKillCount,               // ランブルブロー
            MaxHitCount,                    // ファイナルスマッシュ
            SimultaneousAttackCount,        // 全力戦闘
            MaxDamage_01,                   // つの一撃
            MaxDamage_02,                   // 最大火力
            WeakAttackCount,                // その一手、勝ちにいく
            CriticalCount,                  // 私にだけ見せて
            AvoidCount,                     // シンプルディヴェロプメント
            SublimationCount,               // 思い出します
            /// <summary>
            /// MaxSublimation and OriginalCommand have no CountType counterpart and no CountData
            /// entry. They are unlocked only through OpenMaxSublimation and OpenOriginalCommandUse.
            /// </summary>
            MaxSublimation,                 // 私のために生きて！
            TotalSetsunaSystemCount,        // 想いの集積
            SetsunaSystemCount,             // ぜんぶのせつなを
            OriginalCommand,                // 明日を、余さず
            ScanKillCount,                  // 過去を乗り越えて
            ShiningPointCount,              // 旅、資源、馬車と共に
            FishingCount,                   // つり好きのきまぐれ
            SpritniteCreateCount,           // 虹色に輝く僕らの星
            ArtifactCreateCount,            // え！欲しいもんあるん！？
            FoodCount,                      // 戦うよ！途中で気絶したくないしね、
            BuyMoney,                       // とりあえず、全スキル振っといて、ゴン。
            SellMoney,                      // 海ゴミまでも素材に　生かす、街

            /// <summary>
            /// Max is one past the last real ID, which makes it the number of achievement IDs
            /// counted from Ship.
            /// </summary>
            Max,
        }

        /// <summary>
        /// カウント型アチーブメントタイプ
        /// </summary>
        public enum CountType {
            /// <summary>
            /// OpenCount uses CountType values as direct indexes into m_countData, so this order
            /// must stay in step with that array: BattleMoveDistance is index 0 and SellMoney is
            /// index 21.
            /// </summary>
            BattleMoveDistance,             // 無限の可能性
            Money,                          // フォーチュンクッキー
            MachineryKillCount,             // はじめての宿題！
            SetsunaKillCount,               // ランブルブロー
            MaxHitCount,                    // ファイナルスマッシュ
            SimultaneousAttackCount,        // 全力戦闘
            MaxDamage_01,                   // つの一撃
            MaxDamage_02,                   // 最大火力
            WeakAttackCount,                // その一手、勝ちにいく
            CriticalCount,                  // 私にだけ見せて
            AvoidCount,                     // シンプルディヴェロプメント
            SublimationCount,               // 思い出します
            TotalSetsunaSystemCount,        // 想いの集積
            SetsunaSystemCount,             // ぜんぶのせつなを
            ScanKillCount,                  // 過去を乗り越えて
            ShiningPointCount,              // 旅、資源、馬車と共に
            FishingCount,                   // つり好きのきまぐれ
            SpritniteCreateCount,           // 虹色に輝く僕らの星
            ArtifactCreateCount,            // え！欲しいもんあるん！？
            FoodCount,                      // 戦うよ！途中で気絶したくないしね、
            BuyMoney,                       // とりあえず、全スキル振っといて、ゴン。
            SellMoney,                      // 海ゴミまでも素材に　生かす、街

            /// <summary>
            /// Max equals 22, the number of entries in m_countData. Passing it to OpenCount indexes
            /// past the end of the array and throws IndexOutOfRangeException.
            /// </summary>
            Max,
        }

        /// <summary>
        /// シナリオ進行度でアチーブメントを開放するための情報
        /// </summary>
        private struct ScenarioProgressData {

            public AchievementID achievementId;     // アチーブメントID
            public int scenarioProgress;            // シナリオ進行度
            public bool isEventStart;               // イベント開始タイプ 

            public ScenarioProgressData(AchievementID achievementId, int scenarioProgress, bool isEventStart) { 
            
                this.achievementId = achievementId;
                this.scenarioProgress = scenarioProgress;
                this.isEventStart = isEventStart;
            }
        }

        /// <summary>
        /// フラグでアチーブメントを開放するための情報
        /// </summary>
        private struct FlagData {

            public AchievementID achievementId;     // アチーブメントID
            public string[] flags;                  // フラグ

            public FlagData(AchievementID achievementId,string[] flags) { 
            
                this.achievementId = achievementId;
                this.flags = flags;
            }
        }

        /// <summary>
        /// 敵の撃破でアチーブメントを開放するための情報
        /// </summary>
        private struct EnemyKillData {

            public AchievementID achievementId;     // アチーブメントID
            public string enemyId;                  // 敵ID

            public EnemyKillData(AchievementID achievementId, string enemyId) {
            
                this.achievementId = achievementId;
                this.enemyId = enemyId;
            }
        }

        /// <summary>
        /// サブイベントクリアでアチーブメントを開放するための情報
        /// </summary>
        private struct SubEventData {

            public AchievementID achievementId;     // アチーブメントID
            public string[] flags;                  // フラグ

            public SubEventData(AchievementID achievementId, string[] flags) { 
            
                this.achievementId = achievementId;
                this.flags = flags;
            }
        }

        /// <summary>
        /// 料理を食べたらアチーブメントを開放するための情報
        /// </summary>
        private struct FoodData {

            public AchievementID achievementId;     // アチーブメントID
            public string itemId;                   // アイテムID

            public FoodData(AchievementID achievementId, string itemId) { 
            
                this.achievementId = achievementId;
                this.itemId = itemId;
            }
        }

        /// <summary>
        /// アイテムを食べたらアチーブメントを開放するための情報
        /// </summary>
        private struct ItemUseData {

            public AchievementID achievementId;     // アチーブメントID
            public string itemId;                   // アイテムID

            public ItemUseData(AchievementID achievementId, string itemId) {
            
                this.achievementId = achievementId;
                this.itemId = itemId;
            }
        }

        /// <summary>
        /// デバフ発症時にアチーブメントを開放するための情報
        /// </summary>
        private struct DebuffData {

            public AchievementID achievementId;     // アチーブメントID
            public Debuff debuff;                   // デバフ

            public DebuffData(AchievementID achievementId, Debuff debuff) {
            
                this.achievementId = achievementId;
                this.debuff = debuff;
            }
        }

        /// <summary>
        /// カウント型アチーブメントの開放情報
        /// </summary>
        private struct CountData {

            public AchievementID achievementId; // アチーブメントID
            /// <summary>
            /// The threshold is inclusive: OpenCount unlocks when the reported value is equal to or
            /// greater than this number.
            /// </summary>
            public int checkValue;              // 判定する数値(判定値以上）
            
            public CountData(AchievementID achievementId,int checkValue) {
            
                this.achievementId = achievementId;
                this.checkValue = checkValue;
            }
        }

        /// <summary>
        /// Steamが初期化済みかを取得するプロパティー
        /// </summary>
        public static bool isInitialized {

            get {
                // Reads static state on AchievementInterface, so it answers without needing an
                // AchievementManager instance.
                return AchievementInterface.isInitialized;
            }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize() {

            // Delegates to the interface instance created with this component. UnInitialize later
            // releases it through the same object.
            m_achievementInterface.Initialize();
        }

        /// <summary>
        /// 実績を解除する
        /// </summary>
        /// <param name="achieveId">実績を特定するためのID</param>
        public void OpenAchievement(AchievementID achieveId) {

            // Every unlock in this class ends here. How repeated or already unlocked IDs are
            // handled is decided by AchievementInterface, not by this class.
            m_achievementInterface.OpenAchievement(achieveId);
        }

        /// <summary>
        /// シナリオ進行度に応じて、実績を解禁する
        /// </summary>
        /// <param name="oldScenarioProgress">古いシナリオ進行度（マスタデータに保存されている数値を取得してほしい）</param>
        /// <param name="nowScenarioProgress">新しいシナリオ進行度（現在のセーブデータの数値を取得してほしい）</param>
        public void OpenScenarioProgress(int oldScenarioProgress, int nowScenarioProgress) {

            // An achievement fires only when this update crosses its threshold, meaning old is
            // below it and now is at or above it. Example: Machinery's threshold is 130060. Old
            // 130000 with now 130100 unlocks it. Old 130060 skips it because it was already
            // reached, and now 130059 skips it because it is not yet reached. A single jump can
            // cross several thresholds and unlock all of them in table order.
            for(int i=0;i<m_scenarioProgressData.Length;i++) {

                // 開始判定がイベント開始ではない物は、既存がシナリオ進行度に到達していたら判定をしない
                if (oldScenarioProgress >= m_scenarioProgressData[i].scenarioProgress) continue;
                if (nowScenarioProgress < m_scenarioProgressData[i].scenarioProgress) continue;

                OpenAchievement(m_scenarioProgressData[i].achievementId);
            }
        }

        /// <summary>
        /// フラグを監視し、特定の情報が揃ったら実績を解禁する
        /// </summary>
        /// <param name="lastFlag">最後に開放されたフラグ</param>
        public void OpenFlag(string lastFlag) {

            for(int i=0;i<m_flagData.Length;i++) {

                // lastFlag only selects which entries are worth checking. An entry whose list does
                // not contain it is skipped without reading save data, so an achievement is
                // re-checked only when one of its own flags was the last one set.
                int findIndex = Array.FindIndex(m_flagData[i].flags,flag => flag == lastFlag);
                if(findIndex < 0) continue;

                bool isOpen = true;

                for(int j=0;j<m_flagData[i].flags.Length;j++) { 
                
                    // Every flag in the list must have an event value above zero, and the first
                    // flag at zero or below stops the scan. For SpritnitePillar, all eight flags
                    // FLAG_0511 to FLAG_0518 must be set, whichever of them came last.
                    if(SaveDataManager.instance.GetEventValue(m_flagData[i].flags[j]) <= 0) { 
                    
                        isOpen = false;
                        break;
                    }
                }

                if(!isOpen) continue;

                OpenAchievement(m_flagData[i].achievementId);
            }
        }

        /// <summary>
        /// 敵の撃破を監視し、特定の情報が揃ったら実績を解禁する
        /// </summary>
        /// <param name="killEnemyId">倒した敵ID</param>
        public void OpenEnemyKill(string killEnemyId) {

            for(int i=0;i<m_enemyKillData.Length;i++) {

                // Ordinal, case-sensitive string match on the enemy ID. An ID with no match
                // unlocks nothing, and every matching entry is unlocked.
                if(m_enemyKillData[i].enemyId != killEnemyId) continue;

                OpenAchievement(m_enemyKillData[i].achievementId);
            }
        }

        /// <summary>
        /// サブイベを監視し、特定の情報が揃ったら実績を解禁する
        /// </summary>
        /// <param name="lastFlag">再生された最後のサブイベフラグ</param>
        public void OpenSubEvent(string lastFlag) {

            for(int i=0;i<m_subEventData.Length;i++) {

                // Uses the same select-then-verify steps as OpenFlag. Each sub-event entry lists a
                // single flag, so this reduces to two checks: lastFlag names that entry's flag,
                // and that flag's event value in save data is above zero.
                int findIndex = Array.FindIndex(m_subEventData[i].flags,flag => flag == lastFlag);
                if(findIndex < 0) continue;

                bool isOpen = true;

                for(int j=0;j<m_subEventData[i].flags.Length;j++) {

                    if(SaveDataManager.instance.GetEventValue(m_subEventData[i].flags[j]) <= 0) { 
                    
                        isOpen = false;
                        break;
                    }
                }

                if(!isOpen) continue;

                OpenAchievement(m_subEventData[i].achievementId);
            }
        }

        /// <summary>
        /// 食べ物を食べたら実績を解禁する
        /// </summary>
        /// <param name="itemId">食べた食べ物ID</param>
        /// <param name="openCallback">開放コールバック（表示用｜1回しかつかわれない）</param>
        public void OpenFood(string itemId,Action<string> openCallback) {

            for(int i=0;i<m_foodData.Length;i++) {

                // Only the three item IDs from the ITEM_ID_FOOD fields match. Any other food
                // leaves achievements untouched and does not invoke the callback.
                if(m_foodData[i].itemId != itemId) continue;

                OpenAchievement(m_foodData[i].achievementId);
                // The callback receives the eaten item ID once per matching entry, right after the
                // unlock request, so the caller can show which food triggered it.
                openCallback.Call(itemId);
            }
        }

        /// <summary>
        /// アイテムを使用したら実績を解禁する
        /// </summary>
        /// <param name="itemId">使用した料理ID</param>
        public void OpenItemUse(string itemId) {

            for(int i=0;i<m_itemUseData.Length;i++) {

                // Only ITM_CNS_0013 is listed, so other item IDs pass through without effect.
                if(m_itemUseData[i].itemId != itemId) continue;
                OpenAchievement(m_itemUseData[i].achievementId);
            }
        }

        /// <summary>
        /// スキルを最大に使用したら実績を解禁する
        /// </summary>
        public void OpenMaxSublimation() {

            // No condition is checked here. The caller decides when the maximum has been reached,
            // and this method only requests the unlock.
            OpenAchievement(AchievementID.MaxSublimation);
        }

        /// <summary>
        /// オリジナルコマンドの全コマンドを１回以上使用したら実績を解禁する
        /// </summary>
        public void OpenOriginalCommandUse() {

            // The check over all original commands lives in SaveDataManager. This method can be
            // called after every command use and requests the unlock only once that check returns
            // true.
            if(!SaveDataManager.instance.IsAllOriginalCommandUsed()) return;

            OpenAchievement(AchievementID.OriginalCommand);
        }

        /// <summary>
        /// デバフを発症したら実績を解禁する
        /// </summary>
        /// <param name="debuff">発症したデバフ</param>
        /// <param name="openCallback">アチーブメントオープンコールバック（UI表示用）</param>
        public void OpenDebuff(Debuff debuff,Action<Debuff> openCallback) {

            for(int i=0;i<m_debuffData.Length;i++) {

                // Enum comparison; the only debuff listed is Debuff.ChangeChicken, through
                // DEBUFF_CHICKEN.
                if(m_debuffData[i].debuff != debuff) continue;

                OpenAchievement(m_debuffData[i].achievementId);
                // Invoked with the same debuff once per matching entry, after the unlock request.
                openCallback.Call(debuff);
            }
        }

        /// <summary>
        /// カウント型で実績を解禁する
        /// </summary>
        /// <param name="type">カウントする内容の種類</param>
        /// <param name="value">カウントしている数値</param>
        public void OpenCount(CountType type,int value) {

            // Relies on each CountType ordinal equalling its position in m_countData. Example:
            // CountType.MaxDamage_01 is 6 and m_countData[6] has checkValue 500, so a value of 499
            // returns and a value of 500 unlocks MaxDamage_01.
            int checkValue = m_countData[(int)type].checkValue;
            // No count is kept between calls, so the caller must pass the running total or best
            // value itself. Any value at or above the threshold requests the unlock again on each
            // call.
            if (value < checkValue) return;

            OpenAchievement(m_countData[(int)type].achievementId);
        }

        /// <summary>
        /// Steamの実績画面を開く
        /// </summary>
        public void ShowAchievementList() {

            // Delegates to the platform interface to show its achievement list.
            m_achievementInterface.ShowAchievementList();
        }

        /// <summary>
        /// 終了処理
        /// </summary> 
        public void UnInitialize() { 
        
            // Counterpart of Initialize, acting on the same interface instance.
            m_achievementInterface.UnInitialize();
        }
    }
} // namespace Garveto
