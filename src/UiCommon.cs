/*
 * Shared UI support for the game: tables of text keys, tag strings, sprite names and colors, plus
 * static helpers that turn ids into display text or sprites, read touch and mouse input, map world
 * points onto a canvas and build menu models. Text comes from handing a key to MasterDataManager
 * and filling template tags with string.Replace. Almost every method reaches the SaveDataManager,
 * MasterDataManager, UiManager, GameManager or ResourcesManager singletons, so those must exist
 * first. The IEnumerator methods are coroutines that drive the one saveDataInterface through
 * StartProcess, a request, polling until not Busy, ResetState and EndProcess, then show a system
 * window and wait for it to close.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Garveto
{
    /// <summary>
    /// UI共通クラス.
    /// </summary>
    public static class UiCommon
    {
        //============================================
        public const string STR_SPACE = " ";
        public const string STR_COMMA = ",";
        /// <summary>
        /// Used as the joiner whenever these helpers build multi-line text (present lists, memory
        /// drop rows, artifact area lines), and doubled it forms the default paragraph break in
        /// SplitMessage.
        /// </summary>
        public const string STR_LINE_BREAK = "\n";
        //============================================
        public static float INPUT_REPEAT_START_DELAY_TIME = 0.4f;
        /// <summary>
        /// Unlike the const on the next line, this field and the one above are mutable statics, so
        /// any code may retune the repeat timing at runtime and every later reader sees the changed
        /// value.
        /// </summary>
        public static float INPUT_REPEAT_BETWEEN_TIME = 0.1f;
        /// <summary>
        /// A const, so its value is copied into each compiled call site; a change reaches only code
        /// that is recompiled with it.
        /// </summary>
        public const float SETSUNA_SYSTEM_BLOCK_INPUT_TIME = 0.3f; //! 刹那の入力ブロック時間
        //============================================
        public const string TEXT_KEY_YES = "MNU0036";   //! はい
        /// <summary>
        /// ShowYesNoSelectWindow adds the text for TEXT_KEY_YES first and this one second, which is
        /// why IsSelectYes checks index 0 and IsSelectNo index 1; swapping the two keys there flips
        /// both answers.
        /// </summary>
        public const string TEXT_KEY_NO = "MNU0037";    //! いいえ
        /// <summary>
        /// From here on each TEXT_KEY_ value is an id handed to
        /// MasterDataManager.GetStaticTextData; the trailing note shows the text the master data is
        /// expected to hold, not anything the code checks.
        /// </summary>
        public const string TEXT_KEY_BATTLE_ATTACK = "BTL0001";           //! 攻撃
        public const string TEXT_KEY_ENCOUNT_SOUND = "BTL0012";           //! エンカウント_奇襲
        public const string TEXT_KEY_ENCOUNT_THREAT = "BTL0013";          //! エンカウント_強襲
        public const string TEXT_KEY_ENCOUNT_PINCER = "BTL0014";          //! エンカウント_共闘
        public const string TEXT_KEY_ENCOUNT_PREEMPT = "BTL0015";         //! エンカウント_先制
        public const string TEXT_KEY_BATTLE_ESCAPE = "BTL0004";           //! 逃走
        public const string TEXT_KEY_BATTLE_ESCAPE_DISABLE = "BTL0040";   //! 逃走不可
        public const string TEXT_KEY_BATTLE_MISS = "BTL0010";             //! ミス
        public const string TEXT_KEY_BATTLE_SUBLIMATION_APPLY = "BTL0020";//! スキルチェンジ
        public const string TEXT_KEY_BATTLE_INVALID = "BTL0025";          //! 不可
        public const string TEXT_KEY_BATTLE_UNKNOWN = "BTL0030";          //! 不明
        public const string TEXT_KEY_BATTLE_SEALED = "BTL0039";           //! 封印中
        public const string TEXT_KEY_BATTLE_REMAIN_TURN = "BTL0506";      //! 残りターン数
        public const string TEXT_KEY_BATTLE_REMAIN_USE = "BTL0507";       //! 回限定
        public const string TEXT_KEY_BATTLE_REMAIN_SEC = "BTL0508";       //! 秒
        public const string TEXT_KEY_BATTLE_INFINITY_CONTINUE = "BTL0509";//! 戦闘中ずっと
        public const string TEXT_KEY_BATTLE_QUESTION_MARK = "BTL0511";    //! ？？？
        public const string TEXT_KEY_BATTLE_REMAIN_CT = "BTL0116";        //! CT残り
        public const string TEXT_KEY_BATTLE_DO_NOTHING_TURN = "BTL0117";  //! 待機ターン
        public const string TEXT_KEY_BATTLE_PREEMPT_ATTACK = "BTL0118";   //! 先制攻撃
        public const string TEXT_KEY_BATTLE_CT_ALL_CLEAR = "BTL0123";     //! 全員のCTを初期化する
        public const string TEXT_KEY_BATTLE_SKILL = "BTL0002";            //! スキル
        public const string TEXT_KEY_BATTLE_ITEM = "BTL0003";             //! アイテム
        /// <summary>
        /// Holds the same id as TEXT_KEY_HELP_MEMBER_CHANGE, so both labels always show identical
        /// text; changing one id alone splits them.
        /// </summary>
        public const string TEXT_KEY_BATTLE_MEMBER_CHANGE = "MNU0101";    //! 交代
        public const string TEXT_KEY_BATTLE_MP = "BTL0006";               //! MP
        public const string TEXT_KEY_BATTLE_SP = "BTL0007";               //! SP
        public const string TEXT_KEY_BATTLE_EN = "BTL0113";               //! EN
        public const string TEXT_KEY_BATTLE_CT = "BTL0114";               //! CT
        public const string TEXT_KEY_BATTLE_ATB = "BTL0121";              //! ATB
        public const string TEXT_KEY_BATTLE_MINUS = "BTL0122";            //! -
        public const string TEXT_KEY_BATTLE_PERCENT = "BTL0124";          //! ％
        public const string TEXT_KEY_BATTLE_MP_NOT_ENOUGH = "BTL0300";    //! MPが足りないので使用出来ない！
        public const string TEXT_KEY_BATTLE_EN_NOT_ENOUGH = "BTL0301";    //! ENが足りないので使用出来ない！
        public const string TEXT_KEY_BATTLE_CT_WAIT = "BTL0302";          //! CT中で使用出来ない！
        public const string TEXT_KEY_BATTLE_SKILL_NOT_HAVE = "BTL0303";   //! スキルを持っていない！
        public const string TEXT_KEY_BATTLE_SKILL_UNUSABLE = "BTL0304";   //! スキルが使用出来ない！
        public const string TEXT_KEY_BATTLE_ITEM_NOT_HAVE = "BTL0305";    //! アイテムを持っていない！
        public const string TEXT_KEY_BATTLE_ITEM_UNUSABLE = "BTL0306";    //! アイテムを使用出来ない！
        public const string TEXT_KEY_BATTLE_ITEM_NOT_ENOUGH = "BTL0307";  //! アイテムが足りない！
        public const string TEXT_KEY_BATTLE_ORIGINALCOMMAND_NOT_HAVE = "BTL0308";  //! オリジナルコマンドを持っていない！
        public const string TEXT_KEY_BATTLE_ORIGINALCOMMAND_UNUSABLE = "BTL0309";  //! オリジナルコマンドが使えない！
        public const string TEXT_KEY_BATTLE_ATTACK_UNUSABLE = "BTL0310";  //! 攻撃ボタンが使えない！
        public const string TEXT_KEY_BATTLE_LINK_MEMBER_NOT_ENOUGH = "BTL0311";  //! 対象に選択できない人数が含まれます
        public const string TEXT_KEY_BATTLE_TARGET_NOT_ENOUGH = "BTL0312";  //! 選択しているキャラ数と行動人数が合いません
        public const string TEXT_KEY_BATTLE_MACHINERY_CHANGE_DISABLE = "BTL0313";   //! 機体状態から交代は出来ません
        public const string TEXT_KEY_BATTLE_MEMBER_CHANGE_DISABLE = "BTL0314";   //! 戦闘不能から交代は出来ません
        public const string TEXT_KEY_BATTLE_SELECTING_SKILL_DISABLE = "BTL0315";   //! まだ選択できないスキルです
        public const string TEXT_KEY_BATTLE_SELECTING_ITEM_DISABLE = "BTL0316";   //! まだ選択できないアイテムです
        public const string TEXT_KEY_SPRITNITE_SLOT_UP = "BTL1109";   //! スプリタイト
        //============================================
        // オリジナルコマンド文字
        public static readonly Dictionary<OriginalCommand, string> TEXT_KEY_ORIGINAL_COMMAND_DIC = new Dictionary<OriginalCommand, string>
        {
            {OriginalCommand.Original01, "BTL0031"},     //! オリジナルコマンド01
            {OriginalCommand.Original02, "BTL0032"},     //! オリジナルコマンド02
            {OriginalCommand.Original03, "BTL0033"},     //! オリジナルコマンド03
            {OriginalCommand.Original04, "BTL0034"},     //! オリジナルコマンド04
            {OriginalCommand.Original05, "BTL0035"},     //! オリジナルコマンド05
            {OriginalCommand.Original06, "BTL0036"},     //! オリジナルコマンド06
            {OriginalCommand.Original07, "BTL0037"},     //! オリジナルコマンド07
            {OriginalCommand.Original08, "BTL0038"},     //! オリジナルコマンド08
        };
        //============================================
        // 属性文字
        public static readonly Dictionary<ExcelDefine.Element, string> TEXT_KEY_ELEMENT_DIC = new Dictionary<ExcelDefine.Element, string>
        {
            {ExcelDefine.Element.Normal,    "BTL0100"},     //! 無属性
            {ExcelDefine.Element.Fire,      "BTL0101"},     //! 火
            {ExcelDefine.Element.Water,     "BTL0102"},     //! 水
            {ExcelDefine.Element.Wind,      "BTL0103"},     //! 風
            {ExcelDefine.Element.Earth,     "BTL0104"},     //! 土
            {ExcelDefine.Element.Thunder,   "BTL0105"},     //! 雷
            {ExcelDefine.Element.Holy,      "BTL0106"},     //! 光
            {ExcelDefine.Element.Dark,      "BTL0107"},     //! 闇
            {ExcelDefine.Element.Chrono,    "BTL0108"},     //! 時間
        };
        //============================================
        public static readonly Dictionary<ExcelDefine.DropType, string> TEXT_KEY_DROPTYPE_DIC = new Dictionary<ExcelDefine.DropType, string>
        {
            {ExcelDefine.DropType.NormalKill,   "BTL1101"},
            {ExcelDefine.DropType.SetsunaKill,  "BTL1102"},
            {ExcelDefine.DropType.MachineKill,  "BTL1103"},
        };
        //============================================
        //攻撃の特殊効果
        public static readonly Dictionary<ExcelDefine.HitNumManageType, string> TEXT_KEY_HIT_NUM_MANAGE = new Dictionary<ExcelDefine.HitNumManageType, string>
        {
            {ExcelDefine.HitNumManageType.FunnelNum, "BTL0200"},
        };
        //============================================
        //威力増減要因効果
        public static readonly Dictionary<ExcelDefine.PowerManageType, string> TEXT_KEY_POWER_MANAGE = new Dictionary<ExcelDefine.PowerManageType, string>
        {
            {ExcelDefine.PowerManageType.ActionCount, "BTL0201"},
            {ExcelDefine.PowerManageType.SameSkillCount, "BTL0202"},
            {ExcelDefine.PowerManageType.SupportCount, "BTL0203"},
            {ExcelDefine.PowerManageType.CtCount, "BTL0204"},
            {ExcelDefine.PowerManageType.ActionTypeCount, "BTL0205"},
            {ExcelDefine.PowerManageType.MachineryActionCount, "BTL0206"},
            {ExcelDefine.PowerManageType.OriginalCommandCount, "BTL0207"},
            {ExcelDefine.PowerManageType.PlaySetsunaCount, "BTL0208"},
            {ExcelDefine.PowerManageType.UnplaySetsunaCount, "BTL0209"},
            {ExcelDefine.PowerManageType.CounterCount, "BTL0210"},
            {ExcelDefine.PowerManageType.UncounterCount, "BTL0211"},
            {ExcelDefine.PowerManageType.ElementAttackCount, "BTL0212"},
            {ExcelDefine.PowerManageType.PlayElementCount, "BTL0213"},
            {ExcelDefine.PowerManageType.BuffDebuffCount, "BTL0214"},
            {ExcelDefine.PowerManageType.FunnelNum, "BTL0215"},
            {ExcelDefine.PowerManageType.ReceiveDamageCount, "BTL0216"},
            {ExcelDefine.PowerManageType.AvoidCount, "BTL0217"},
            {ExcelDefine.PowerManageType.CriticalCount, "BTL0218"},
            {ExcelDefine.PowerManageType.HitCount, "BTL0219"},
            {ExcelDefine.PowerManageType.TotalHitCount, "BTL0220"},
            {ExcelDefine.PowerManageType.GiveDamage, "BTL0221"},
            {ExcelDefine.PowerManageType.GiveHeal, "BTL0222"},
            {ExcelDefine.PowerManageType.FloorPassiveCount, "BTL0223"},
        };
        /// <summary>
        /// Kept apart from TEXT_KEY_POWER_MANAGE, so no PowerManageType lookup in that dictionary
        /// can yield it; code that needs this text must name the constant directly.
        /// </summary>
        public const string TEXT_KEY_SETSUNA_POWER_MANAGE = "BTL0224";
        //============================================
        //スロットリールの効果
        public static readonly Dictionary<ExcelDefine.LotType, string> TEXT_KEY_SLOT_REEL_DESCRIPTION = new Dictionary<ExcelDefine.LotType, string>
        {
            {ExcelDefine.LotType.CoolTurnDown, "BTL0400"},
            {ExcelDefine.LotType.PowerUp, "BTL0401"},
            {ExcelDefine.LotType.CriticalUp, "BTL0402"},
            {ExcelDefine.LotType.SpUp, "BTL0403"},
            {ExcelDefine.LotType.ItemConsume, "BTL0404"},
            {ExcelDefine.LotType.MoneyUse, "BTL0405"},
            {ExcelDefine.LotType.DamageUp, "BTL0406"},
            {ExcelDefine.LotType.ElementAdd, "BTL0407"},
            {ExcelDefine.LotType.ChaseTargetPowerUp, "BTL0408"},
            {ExcelDefine.LotType.CostEnergyDown, "BTL0409"},
            {ExcelDefine.LotType.UpStatusUp, "BTL0410"},
            {ExcelDefine.LotType.HpUseDown, "BTL0411"},
            {ExcelDefine.LotType.HitNumUp, "BTL0412"},
            {ExcelDefine.LotType.CountReset, "BTL0413"},
        };
        //============================================
        public const string TEXT_KEY_CAMP_TOP = "MNU0003";   //! キャンプメニュートップ
        /// <summary>
        /// Camp menu labels; GetMenuIconSprite and GetMenuTitleIconSprite give the matching icons,
        /// but those are keyed by UiCampMenuWindowTop.MenuButton, not by these ids.
        /// </summary>
        public const string TEXT_KEY_CAMP_STATUS = "MNU0054";   //! ステータス
        public const string TEXT_KEY_CAMP_ITEM = "MNU0005";   //! 持ち物
        public const string TEXT_KEY_CAMP_SKILL = "MNU0189";   //! スキル
        public const string TEXT_KEY_CAMP_EQUIPMENT = "MNU0007";   //! 装備
        public const string TEXT_KEY_CAMP_PARTY = "MNU0014";   //! パーティ
        public const string TEXT_KEY_CAMP_MEMORY = "MNU0075";   //! メモリ
        public const string TEXT_KEY_CAMP_CONFIG = "MNU0031";   //! オプション
        public const string TEXT_KEY_CAMP_TIPS = "MNU0235";   //! ヒント
        public const string TEXT_KEY_CAMP_SPRITNITE_SUBLIMATION_LIST = "MNU0263";   //! スキルチェンジ一覧
        public const string TEXT_KEY_CAMP_SPRITNITE_SUBLIMATION_DESCRIPTION = "MNU0264";   //! スプリタイトを使用してスキルチェンジできます
        public const string TEXT_KEY_CAMP_NOTHING_SPRITNITE_BASE = "MNU0611";
        public const string TEXT_KEY_CAMP_NOTHING_SPRITNITE_SETSUNA = "MNU0612";
        public const string TEXT_KEY_CAMP_NOTHING_GUARD = "MNU0613";
        /// <summary>
        /// GetDefaultFloorPassiveListName reads this text and appends the list number counted from
        /// one, so this entry supplies only the prefix of every unnamed list.
        /// </summary>
        public const string TEXT_KEY_CAMP_FLOOR_PASSIVE_LIST_NAME = "MNU0077";   //! 効果リスト
        // ショップ名
        public const string TEXT_KEY_SHOP_NAME_ITEM = "MNU0085";   //! 雑貨店
        /// <summary>
        /// Shop name keys; the SHOP_ID_*_HEAD prefixes further down are a separate set of id
        /// prefixes and no code here ties them to these keys.
        /// </summary>
        public const string TEXT_KEY_SHOP_NAME_EQUIPMENT = "MNU0086";   //! 武具店
        public const string TEXT_KEY_SHOP_NAME_GENERAL = "MNU0087";   //! マート
        public const string TEXT_KEY_SHOP_NAME_MAGIC = "MNU0088";   //! 魔導店
        public const string TEXT_KEY_SHOP_NAME_FOOD = "MNU0089";   //! 食材屋
        public const string TEXT_KEY_SHOP_NAME_INN = "MNU0091";   //! 宿屋
        //
        public const string TEXT_KEY_SHOP_BUY = "MNU0012";   //! 購入
        public const string TEXT_KEY_SHOP_STRENGTHENING_EQUIPMENT = "MNU0056";   //! 装備強化
        public const string TEXT_KEY_SHOP_INHERIT_STRENGTHENING = "MNU0083";   //! フレーム継承
        public const string TEXT_KEY_SHOP_TRADE = "MNU0030";   //! 交易
        public const string TEXT_KEY_SHOP_SELL = "MNU0024";   //! 売却
        public const string TEXT_KEY_SHOP_TALK = "MNU0061";   //! おはなし
        public const string TEXT_KEY_SHOP_STRENGTHENING = "MNU0080";   //! 強化
        public const string TEXT_KEY_SHOP_INHERIT = "MNU0029";   //! 継承
        public const string TEXT_KEY_SHOP_UNSET = "MNU0081";   //! 外す
        public const string TEXT_KEY_SHOP_MATERIAL_TRADE = "MNU0025";   //! 素材交易
        public const string TEXT_KEY_SHOP_MATERIAL_STRENGTHENING = "MNU0026";   //! 素材強化
        /// <summary>
        /// These two rest keys take the FLD prefix of field text rather than the MNU prefix of the
        /// shop labels around them, so they live in a different range of the master text.
        /// </summary>
        public const string TEXT_KEY_SHOP_REST = "FLD0501";
        public const string TEXT_KEY_SHOP_REST_NIGHT = "FLD0502";
        //============================================
        public const string TEXT_KEY_SAVE = "MNU0019";   //! セーブ
        /// <summary>
        /// Save and load keys; SaveFlow, LoadFlow, TransferringLoadFlow and DeleteFlow below choose
        /// among them by outcome.
        /// </summary>
        public const string TEXT_KEY_LOAD = "MNU0020";   //! ロード
        public const string TEXT_KEY_NEW_SAVE_DATA = "MNU0900";
        public const string TEXT_KEY_SAVE_CONFIRM_OVERWRITE = "MNU0901";   //! このデータにセーブしてもよろしいですか？
        /// <summary>
        /// SaveFlow shows this on success for any slot index other than 0; slot 0 uses
        /// TEXT_KEY_QUICK_SAVE_SUCCESS instead.
        /// </summary>
        public const string TEXT_KEY_SAVE_SUCCESS = "MNU0902";   //! セーブに成功しました！
        public const string TEXT_KEY_SAVE_ERROR = "MNU0903";   //! セーブに失敗しました。
        /// <summary>
        /// Shown by LoadFlow and TransferringLoadFlow before they change scene, and both wait for
        /// this window to close before the scene change is requested.
        /// </summary>
        public const string TEXT_KEY_LOAD_SUCCESS = "MNU0904";   //! ロードに成功しました！
        /// <summary>
        /// LoadFlow shows this for any failed read whose message is not LoadErrorCorrupted;
        /// corrupted reads get TEXT_KEY_BROKEN_SAVEDATA instead.
        /// </summary>
        public const string TEXT_KEY_LOAD_ERROR = "MNU0905";   //! ロードに失敗しました。
        /// <summary>
        /// Shared by three failure paths: SaveFlow when the save reports SaveErrorCorrupted,
        /// LoadFlow when the read is reported corrupted, and LoadFlow when SaveDataManager.Load
        /// rejects bytes that were read successfully.
        /// </summary>
        public const string TEXT_KEY_BROKEN_SAVEDATA = "MNU0906";   //! データが壊れていたのでこのデータは使用できません。
        public const string TEXT_KEY_DELETE_SUCCESS = "MNU0907";   //! セーブデータを削除しました。
        /// <summary>
        /// Shown by DeleteFlow on failure and by SaveFlow when the quick-slot delete it offers
        /// after corruption does not succeed.
        /// </summary>
        public const string TEXT_KEY_DELETE_ERROR = "MNU0908";   //! データの削除に失敗しました。
        public const string TEXT_KEY_DELETE_CONFIRM = "MNU0909";   //! このデータを削除してもよろしいですか？
        public const string TEXT_KEY_SAVE_PROGRESS = "MNU0910";   //! セーブ実行中...
        public const string TEXT_KEY_LOAD_PROGRESS = "MNU0911";   //! ロード実行中...
        public const string TEXT_KEY_DELETE_PROGRESS = "MNU0912";   //! データ削除中...
        /// <summary>
        /// SaveFlow picks this instead of TEXT_KEY_SAVE_SUCCESS whenever the index is 0, which is
        /// what QuickSaveFlow passes.
        /// </summary>
        public const string TEXT_KEY_QUICK_SAVE_SUCCESS = "MNU0701";   //! クイックセーブに成功しました。
        public const string TEXT_KEY_SAVE_QUESTION = "MNU0703";   //! 今どこまで遊んでいるのかセーブする？
        public const string TEXT_KEY_END_SAVE_QUESTION = "MNU0704";   //!終了する前にセーブする？
        /// <summary>
        /// SaveFlow asks this as a yes/no question only after a quick save reported corruption; Yes
        /// deletes the quick slot and, if that works, runs the whole save again.
        /// </summary>
        public const string TEXT_KEY_CONFIRM_DELETE_QUICK_SAVE_DATA = "MNU0913";   //! データの破損が確認されました。修復を試みます。
        //============================================
        public const string TEXT_KEY_GENERATE_LOST_POINT = "FLD2001";     //! 遺失物:
        public const string TEXT_KEY_GENERATE_BUILD_SPOT = "FLD2002";      //! 有人遺跡:
        public const string TEXT_KEY_GENERATE_DIG_POINT = "FLD2003"; //! 発掘ポイント:
        public const string TEXT_KEY_GENERATE_MONUMENT = "FLD2004"; //! モニュメント:
        /// <summary>
        /// The #n and $n markers in this and nearby notes are filled by callers, not by any method
        /// here; only the TAG_ placeholders declared below are replaced in this class.
        /// </summary>
        public const string TEXT_KEY_GENERATE_CONFIRM_ARTIFACT = "FLD2007";//! メモリ:#1を作り出す。$n必要なパーツが#2ある。
        public const string TEXT_KEY_GENERATE_RESULT_ARTIFACT = "FLD2008";  //! #1[#2#3][n]：#4
        public const string TEXT_KEY_GENERATE_CONFIRM_GIMMICK = "FLD1801";//! #1[n]#2 #3#4件?
        public const string TEXT_KEY_GENERATE_RESULT_GIMMICK = "FLD0212";//! #1の#2を得た!
        public const string TEXT_KEY_GENERATE_DISABLE = "FLD2011";  //! そこには何もないようだ
        /// <summary>
        /// GetArtifactDescriptionText appends this on a new line when the artifact's
        /// m_floorPassiveArea is FloorPassiveArea.All; the next key is used for
        /// FloorPassiveArea.Area, and other values add neither.
        /// </summary>
        public const string TEXT_KEY_ARTIFACT_WORLD_TYPE = "FLD2012";       //! 冒険に導く光
        public const string TEXT_KEY_ARTIFACT_LOCAL_TYPE = "FLD2013";    //! 一定の範囲のみ導く光
        //============================================
        public const string TEXT_KEY_MACHINERY_DASH = "FLD0202";            // 機体分離
        public const string TEXT_KEY_MACHINERY_SCAN = "FLD0203";            // 機体スキャン
        /// <summary>
        /// GetPartyInText replaces TAG_PARTY_IN in this text with the character's saved name; the
        /// master text must contain that tag for the name to appear.
        /// </summary>
        public const string TEXT_KEY_PARTY_IN = "FLD0101";     //! PCが加入した！
        /// <summary>
        /// GetPartyOutText does the same with TAG_PARTY_OUT; if the name lookup returns null,
        /// string.Replace removes the tag and leaves the rest of the sentence.
        /// </summary>
        public const string TEXT_KEY_PARTY_OUT = "FLD0102";     //! PCが去った…！
        //============================================
        //背包分类
        public const string TEXT_KEY_CATEGORY_CONSUMPTION = "MNU0600";
        /// <summary>
        /// Item bag category labels; the spritnite sub-categories sit in the MNU027x range while
        /// the other entries keep the MNU06xx run.
        /// </summary>
        public const string TEXT_KEY_CATEGORY_MEMORY = "MNU0601";
        public const string TEXT_KEY_CATEGORY_MATERIAL = "MNU0602";
        public const string TEXT_KEY_CATEGORY_INGREDIENT = "MNU0603";
        public const string TEXT_KEY_CATEGORY_VALUABLE = "MNU0604";
        public const string TEXT_KEY_CATEGORY_WEAPON = "MNU0605";
        public const string TEXT_KEY_CATEGORY_GUARD = "MNU0606";
        public const string TEXT_KEY_CATEGORY_SPRITNITE = "MNU0607";
        public const string TEXT_KEY_CATEGORY_SPRITNITE_COMMAND = "MNU0276";
        public const string TEXT_KEY_CATEGORY_SPRITNITE_COUNTER = "MNU0277";
        public const string TEXT_KEY_CATEGORY_SPRITNITE_SETSUNA = "MNU0278";
        public const string TEXT_KEY_CATEGORY_MACHINERY = "MNU0608";
        public const string TEXT_KEY_CATEGORY_WEAPON_GUARD = "MNU0609";
        public const string TEXT_KEY_CATEGORY_FOOD = "MNU0610";

        /// <summary>
        /// Option screen categories, in a separate MNU013x range from the bag categories above.
        /// </summary>
        public const string TEXT_KEY_CATEGORY_PLAYING_ENVIRONMENT = "MNU0130";
        public const string TEXT_KEY_CATEGORY_SOUND = "MNU0132";
        public const string TEXT_KEY_CATEGORY_CONTROLLER = "MNU0133";
        public const string TEXT_KEY_CATEGORY_LANGUAGE = "MNU0131";
        //============================================
        public const string TEXT_KEY_HELP_NEXT = "MNU0006";                     //! 次へ
        public const string TEXT_KEY_HELP_FAST_FORWARD = "MNU0038";             //! 早送り
        public const string TEXT_KEY_HELP_LOG = "MNU0073";                      //! ログ
        public const string TEXT_KEY_HELP_MEMORY_EXTRACTION = "MNU0232";        //! メモリ抽出
        public const string TEXT_KEY_HELP_CLOSE = "MNU0013";                    //! 閉じる
        public const string TEXT_KEY_HELP_SKIP = "MNU0040";                     //! スキップ
        public const string TEXT_KEY_HELP_REMOVE = "MNU0016";                   //! 外す
        public const string TEXT_KEY_HELP_SWAP = "MNU0170";                     //! 入れ替え
        public const string TEXT_KEY_HELP_SORT = "MNU0062";                     //! 整理
        public const string TEXT_KEY_HELP_SORT_FINISH = "MNU0171";              //! 整理終了
        public const string TEXT_KEY_HELP_CHANGE_FLOOR_PASSIVE_LIST_NAME = "MNU0076";  //! 名称変更
        public const string TEXT_KEY_HELP_SWITCH = "MNU0046";                   //! 切り替え
        public const string TEXT_KEY_HELP_DECIDE = "MNU0041";                   //! 決定
        public const string TEXT_KEY_HELP_CANCEL = "MNU0042";                   //! やめる
        public const string TEXT_KEY_HELP_BACK = "MNU0004";                     //! 戻る
        public const string TEXT_KEY_HELP_CHECK = "MNU0050";                    //! 調べる
        public const string TEXT_KEY_HELP_ENTER = "MNU0051";                    //! 入る
        public const string TEXT_KEY_HELP_TALK = "MNU0052";                     //! 話す
        public const string TEXT_KEY_HELP_RIDE = "MNU0053";                     //! 乗る
        public const string TEXT_KEY_HELP_LANDING = "MNU0055";                  //! 着陸
        public const string TEXT_KEY_HELP_DELETE = "MNU0021";                   //! 削除
        public const string TEXT_KEY_HELP_CONFIRM = "MNU0069";                  //! 確認
        public const string TEXT_KEY_HELP_GOTO_MOON = "MNU0084";                //! 月の間
        /// <summary>
        /// Same id as TEXT_KEY_BATTLE_MEMBER_CHANGE; both names resolve to one text entry.
        /// </summary>
        public const string TEXT_KEY_HELP_MEMBER_CHANGE = "MNU0101";            //! 交代
        public const string TEXT_KEY_HELP_MACHINERY_CHANGE = "MNU0102";         //! 機体メインコントロール
        public const string TEXT_KEY_HELP_MAPSIZE = "MNU0092";                  //! 地図を拡大
        public const string TEXT_KEY_HELP_BOARDING = "MNU0093";                 //! 機体に搭乗
        public const string TEXT_KEY_HELP_GETOFF_MACHINE = "MNU0094";           //! 機体から降りる
        /// <summary>
        /// The _ALL variants use their own ids, so the all-member boarding and get-off prompts can
        /// read differently from the single ones just above despite the identical notes.
        /// </summary>
        public const string TEXT_KEY_HELP_BOARDING_ALL = "MNU0291";             //! 機体に搭乗
        public const string TEXT_KEY_HELP_GETOFF_MACHINE_ALL = "MNU0292";       //! 機体から降りる
        public const string TEXT_KEY_HELP_REPLACE = "MNU0095";                  //! 入れ替え
        public const string TEXT_KEY_HELP_PAUSE_FINISH = "MNU0096";             //! 中断終了
        public const string TEXT_KEY_HELP_GO = "MNU0097";
        public const string TEXT_KEY_HELP_PAGE_SWITCH = "MNU0098";              //! ページ切り替え
        public const string TEXT_KEY_HELP_CATEGORY_SWITCH = "MNU0099";          //! カテゴリ切り替え
        public const string TEXT_KEY_HELP_SETSUNA_SYSTEM = "MNU0100";
        public const string TEXT_KEY_HELP_MATERIAL_INFO = "MNU0103";            //! ヒントを見る
        public const string TEXT_KEY_HELP_MATERIAL_INFO_FINISH = "MNU0104";     //! ヒントを閉じる
        public const string TEXT_KEY_HELP_VIEWER_MODE = "MNU0106";              //! ビューアーモード
        public const string TEXT_KEY_HELP_VIEWER_MODE_FINISH = "MNU0107";       //! ビューアーモード終了
        public const string TEXT_KEY_HELP_VOICE_PLAY = "MNU0239";               //! ボイスを聞く
        public const string TEXT_KEY_HELP_ORIGINAL_COMMAND = "MNU0240";         //! オリジナルコマンドを見る
        public const string TEXT_KEY_HELP_ORIGINAL_COMMAND_FINISH = "MNU0241";  //! オリジナルコマンドを閉じる
        public const string TEXT_KEY_HELP_CAMERA_ROTATION = "MNU0108";          //! カメラ回転
        public const string TEXT_KEY_HELP_INITIAL_SETTINGS = "MNU0109";         //! 初期設定
        public const string TEXT_KEY_HELP_PAUSE = "MNU0044";                    //! 中断
        public const string TEXT_KEY_HELP_FINISH = "MNU0110";                   //! 終了
        public const string TEXT_KEY_HELP_STOP_SLOT = "MNU0127";                //! ストップ
        public const string TEXT_KEY_HELP_DIG = "MNU0129";                       //! 掘る
        public const string TEXT_KEY_HELP_EFFECT_INFO = "MNU0165";               //! 効果詳細
        public const string TEXT_KEY_HELP_EFFECT_INFO_FINISH = "MNU0166";        //! 効果詳細終了
        public const string TEXT_KEY_HELP_GOTO_STRENGTHENING = "MNU0167";        //! 装備強化
        public const string TEXT_KEY_HELP_GOTO_INHERIT = "MNU0168";              //! フレーム継承
        public const string TEXT_KEY_HELP_ORGANIZATION_SETTINGS = "MNU0293";     // 編成設定
        public const string TEXT_KEY_HELP_SWITCH_MACHINERY_SETTINGS = "MNU0176"; //! 機体の編成設定
        public const string TEXT_KEY_HELP_ESCAPE_MODE = "MNU0177";               //! 退避モード
        public const string TEXT_KEY_HELP_CANCEL_ESCAPE_MODE = "MNU0178";        //! 退避モード解除
        public const string TEXT_KEY_HELP_CAHRACTER_SELECT = "MNU0179";         //! キャラクター選択
        public const string TEXT_KEY_HELP_USE_MEMORY = "MNU0180";               //! 機体スキル使用
        public const string TEXT_KEY_HELP_CHARACTER_MOVE = "MNU0181";           //! キャラクター移動
        public const string TEXT_KEY_HELP_CHARACTER_CHANGE_DIR = "MNU0182";     //! キャラクター向き変更
        public const string TEXT_KEY_HELP_INFO_SWITCHING = "MNU0183";           //! 情報切り替え
        public const string TEXT_KEY_HELP_REPEAT_INPUT = "MNU0290";             //! 長押しで高速入力
        public const string TEXT_KEY_HELP_REPEAT_INPUT_ESCAPE = "MNU0184";      //! 長押しで高速退避
        public const string TEXT_KEY_HELP_R1_RELEASE = "MNU0185";               //! R1非推奨
        public const string TEXT_KEY_HELP_QUICK_SAVE = "MNU0048";               //! クイックセーブ
        public const string TEXT_KEY_HELP_PLUS_ICON = "MNU0186";                //! 方向入力 + ボタン操作
        public const string TEXT_KEY_HELP_CHARACTER_SWITCH = "MNU0215";         //! キャラクター選択
        public const string TEXT_KEY_HELP_DEFAULT_CONFIG = "MNU0420";           //! 初期設定
        /// <summary>
        /// GetOpenKeyConfigTextKey returns this id for every platform except RuntimePlatform.PS4,
        /// which gets the _PS4 key on the next line.
        /// </summary>
        public const string TEXT_KEY_HELP_OPEN_KEY_CONFIG = "MNU0450";          //! キーコンフィグを開く
        public const string TEXT_KEY_HELP_OPEN_KEY_CONFIG_PS4 = "MNU0421";      //! キーコンフィグを開く
        public const string TEXT_KEY_HELP_CHANGE_NAME = "MNU0227";              //! 名前変更
        public const string TEXT_KEY_HELP_CHANGE_NAME_FINISH = "MNU0228";       //! 名前変更終了
        public const string TEXT_KEY_HELP_SWITCH_CHARACTER = "MNU0229";         //! キャラクター切り替え
        public const string TEXT_KEY_HELP_CALL_AIRSHIP = "MNU0233";             //! 飛行船を呼ぶ
        public const string TEXT_KEY_HELP_OPEN_FOOD_INFO = "MNU0234";           //! 食事情報
        public const string TEXT_KEY_HELP_FINISH_FOOD_INFO = "MNU0236";         //! 食事情報終了
        /// <summary>
        /// Shares its id with TEXT_KEY_CAMP_TIPS, so the help label and the camp menu label always
        /// show the same text.
        /// </summary>
        public const string TEXT_KEY_HELP_OPEN_TIPS = "MNU0235";                //! TIPS
        public const string TEXT_KEY_HELP_FINISH_TIPS = "MNU0237";              //! TIPS終了
        public const string TEXT_KEY_HELP_MACHINERY_SKILL_MENU = "MNU0070";     //! 機体スキルメニュー
        public const string TEXT_KEY_HELP_QUIT = "MNU0243";                     //! 終える
        public const string TEXT_KEY_HELP_EFFECT_ENABLE = "MNU0244";            //! 効果を付ける
        public const string TEXT_KEY_HELP_EFFECT_DISABLE = "MNU0245";           //! 効果を外す
        public const string TEXT_KEY_HELP_EFFECT_SETTING_END = "MNU0270";       //! 効果を付けて終了
        public const string TEXT_KEY_HELP_ORIGINAL_COMMAND_DESCRIPTION = "MNU0246"; //! オリジナルコマンドを使用すると、行動順が大きく変わります。
        public const string TEXT_KEY_HELP_PAGE_SCROLL = "MNU0066";              //! ページめくり
        public const string TEXT_KEY_HELP_MENU = "MNU0273";                     //! メニュー
        public const string TEXT_KEY_HELP_PARTY_TALK = "MNU0274";               //! パーティーの会話を聞く
        public const string TEXT_KEY_HELP_CHANGE_LIST = "MNU0275";              //! リスト変更
        public const string TEXT_KEY_HELP_SPECIAL_EFFECT_INFORMATION = "MNU0449";   //! 特殊効果情報
        //============================================
        public const string TEXT_KEY_VULGAR_WORD = "MNU0500";    //! 不適切な単語が入力されています。 $n 使用を避けてください。
        public const string TEXT_KEY_INPUT_TEXT_TYPE_CHARACTER = "MNU0506";   //! キャラクターの名前
        public const string TEXT_KEY_INPUT_TEXT_TYPE_PASSIVE_LIST = "MNU0507";//! 効果リストの名前
        public const string TEXT_KEY_INPUT_TEXT_TYPE_ARTIFACT = "MNU0508";    //! メモリの名前
        public const string TEXT_KEY_INPUT_TEXT_TYPE_SKILL = "MNU0509";   //! スキルの名前
        public const string TEXT_KEY_INPUT_TEXT_TYPE_MACHINERY = "MNU0510";   //! 機体の名前
        public const string TEXT_KEY_INPUT_TEXT_TYPE_AIRSHIP = "MNU0511";   //! 飛行船の名前
        /// <summary>
        /// $w in these input notes marks where the kind of entered text goes; nothing in this class
        /// fills it.
        /// </summary>
        public const string TEXT_KEY_INPUT_TEXT_START = "MNU0501";             //! $wを入力してください。
        public const string TEXT_KEY_INPUT_TEXT_DISCRIPTION = "MNU0502";       //! 入力中の文字は消え、決定すると確定します。入力後でも「$w」は半角英数字6文字までで変更することが出来ます。
        public const string TEXT_KEY_INPUT_TEXT_CONFIRM = "MNU0503";           //! 入力を決定しますか？
        public const string TEXT_KEY_INPUT_TEXT_TITLE = "MNU0504";             //! 文字入力
        public const string TEXT_KEY_INPUT_TEXT_INVALID_CHAR = "MNU0505";      //! 記号類が入力されています。$n使用を避けるようにします。
        public const string TEXT_KEY_INPUT_TEXT_INVALID_WORD = "MNU0916";      //! 不適切な単語が入力されています。$n使用を避けてください。
        public const string TEXT_KEY_INPUT_TEXT_INVALID_NAME = "MNU0917";      //! 使えない単語：$w
        //============================================
        public const string TEXT_KEY_EQUIPMENT_ITEM_PHISICAL_ATTACK = "MNU0057";   //! 物理攻撃力
        /// <summary>
        /// Equipment stat labels in two id runs: MNU0057-0060 for the four attack and defence
        /// values and MNU019x for the skill cost and wait reductions.
        /// </summary>
        public const string TEXT_KEY_EQUIPMENT_ITEM_PHISICAL_DEFENCE = "MNU0058";  //! 物理防御力
        public const string TEXT_KEY_EQUIPMENT_ITEM_MAGICAL_ATTACK = "MNU0059";    //! 魔法攻撃力
        public const string TEXT_KEY_EQUIPMENT_ITEM_MAGICAL_DEFENCE = "MNU0060";   //! 魔法防御力
        public const string TEXT_KEY_EQUIPMENT_ITEM_COST_MP = "MNU0190";           //! スキル使用MP減少
        public const string TEXT_KEY_EQUIPMENT_ITEM_COOL_TURN = "MNU0191";         //! スキル待機ターン減少
        //============================================
        public const string TEXT_KEY_GET_PRESENT_LIST = "FLD0001";     //! #3を手に入れた！
        /// <summary>
        /// GetItemObtainFailedText fills TAG_PRESENT_LIST in this text with the lines built by
        /// GetPresentListText.
        /// </summary>
        public const string TEXT_KEY_GET_PRESENT_LIST_NG = "FLD0002";  //! PC1は#3を手に入れたが、持てなかった…
        /// <summary>
        /// GetPresentListText fills TAG_PRESENT_NAME and TAG_PRESENT_NUM in this text once per
        /// present entry that is not money.
        /// </summary>
        public const string TEXT_KEY_GET_ITEM_NAME_AND_NUM = "FLD0003";//! #1を#2個
        /// <summary>
        /// Used for present entries whose item id is the literal MONEY; only TAG_PRESENT_NUM is
        /// replaced, with the amount.
        /// </summary>
        public const string TEXT_KEY_GET_MONEY = "FLD0004";            //! #3を見つけた！
        //============================================
        public const string TEXT_KEY_MINIMAP_SHIP = "FLD0705";           //! お船さん
        public const string TEXT_KEY_MINIMAP_SHIP_AIRSHIP = "FLD0702";   //! お船さん
        //============================================
        public const string TEXT_KEY_ITEM_SELECT_HAND = "MNU0027"; //! 手に取る
        public const string TEXT_KEY_ITEM_SELECT_PUT = "MNU0286"; //! 捨てる
        //============================================
        public const string TEXT_KEY_COUNT = "FLD1601";           //! %d回
        //============================================
        public const string TEXT_KEY_FORMAT_DATE_TIME = "MNU2000"; //! 日付と時刻の表示フォーマット
        public const string TEXT_KEY_FORMAT_DATE = "MNU2001"; //! 日付の表示フォーマット
        public const string TEXT_KEY_FORMAT_TIME = "MNU2002"; //! 時刻の表示フォーマット
        //============================================
        public const string TEXT_KEY_QUESTION = "MNU0043"; //! ？？？
        /// <summary>
        /// CreateMemoryItemDescriptionText appends this between enemy names; TEXT_KEY_BLANK_SPACE
        /// on the next line starts each of its rows and also the no-data line.
        /// </summary>
        public const string TEXT_KEY_READ_POINT = "MNU0281"; //! 読み点
        public const string TEXT_KEY_BLANK_SPACE = "MNU0283";
        public const string TEXT_KEY_HYPHEN = "MNU0287"; //! ハイフン
        /// <summary>
        /// Totals for weapons, guards and spritnite, three of the four categories for which
        /// GetUniqueItemPossessionMaxText reads a master maximum.
        /// </summary>
        public const string TEXT_KEY_TOTAL_WEAPON = "MNU0295"; //! 所持武器数
        public const string TEXT_KEY_TOTAL_GUARD = "MNU0296"; //! 所持防具数
        public const string TEXT_KEY_TOTAL_SPRITNITE = "MNU0297"; //! 所持スプリタイト数
        //============================================
        public const string TEXT_KEY_BUTTON_DEFAULT_CIRCLE = "MNU1301";               //! ○
        /// <summary>
        /// GetButtonText uses this default set for any platform other than RuntimePlatform.WiiU and
        /// RuntimePlatform.PS4, and only the default branch ever reaches the keyboard-key entries.
        /// </summary>
        public const string TEXT_KEY_BUTTON_DEFAULT_CROSS = "MNU1302";                //! ×
        public const string TEXT_KEY_BUTTON_DEFAULT_SQUARE = "MNU1303";               //! □
        public const string TEXT_KEY_BUTTON_DEFAULT_TRIANGLE = "MNU1304";             //! △
        public const string TEXT_KEY_BUTTON_DEFAULT_R1 = "MNU1305";                   //! R
        public const string TEXT_KEY_BUTTON_DEFAULT_R2 = "MNU1306";                   //! RT
        public const string TEXT_KEY_BUTTON_DEFAULT_L1 = "MNU1307";                   //! L
        public const string TEXT_KEY_BUTTON_DEFAULT_L2 = "MNU1308";                   //! LT
        public const string TEXT_KEY_BUTTON_DEFAULT_START = "MNU1309";                //! +
        public const string TEXT_KEY_BUTTON_DEFAULT_RIGHT_STICK = "MNU1375";          //! 右スティック
        public const string TEXT_KEY_BUTTON_DEFAULT_LEFT_STICK = "MNU1310";           //! 左スティック
        /// <summary>
        /// R3 keys are read only by GetButtonTextR3, which chooses the platform itself;
        /// GetButtonText has no R3 case.
        /// </summary>
        public const string TEXT_KEY_BUTTON_DEFAULT_R3 = "MNU1332";                   //! 右スティック
        //============================================
        public const string TEXT_KEY_BUTTON_PS4_CIRCLE = "MNU1311";                   //! ○
        /// <summary>
        /// Chosen by GetButtonText and GetButtonTextR3 when the platform is RuntimePlatform.PS4.
        /// </summary>
        public const string TEXT_KEY_BUTTON_PS4_CROSS = "MNU1312";                    //! ×
        public const string TEXT_KEY_BUTTON_PS4_SQUARE = "MNU1313";                   //! □
        public const string TEXT_KEY_BUTTON_PS4_TRIANGLE = "MNU1314";                 //! △
        public const string TEXT_KEY_BUTTON_PS4_R1 = "MNU1315";                       //! R1
        public const string TEXT_KEY_BUTTON_PS4_R2 = "MNU1316";                       //! R2
        public const string TEXT_KEY_BUTTON_PS4_L1 = "MNU1317";                       //! L1
        public const string TEXT_KEY_BUTTON_PS4_L2 = "MNU1318";                       //! L2
        public const string TEXT_KEY_BUTTON_PS4_START = "MNU1319";                    //! OPTIONS
        public const string TEXT_KEY_BUTTON_PS4_RIGHT_STICK = "MNU1376";              //! 右スティック
        public const string TEXT_KEY_BUTTON_PS4_LEFT_STICK = "MNU1320";               //! 左スティック
        public const string TEXT_KEY_BUTTON_PS4_R3 = "MNU1334";                       //! 右スティック押し込み
        //============================================
        public const string TEXT_KEY_BUTTON_NX_CIRCLE = "MNU1321";                    //! ○
        /// <summary>
        /// These NX keys are chosen by GetButtonText and GetButtonTextR3 when the platform is
        /// RuntimePlatform.WiiU.
        /// </summary>
        public const string TEXT_KEY_BUTTON_NX_CROSS = "MNU1322";                     //! ×
        public const string TEXT_KEY_BUTTON_NX_SQUARE = "MNU1323";                    //! □
        public const string TEXT_KEY_BUTTON_NX_TRIANGLE = "MNU1324";                  //! △
        public const string TEXT_KEY_BUTTON_NX_R1 = "MNU1325";                        //! R
        public const string TEXT_KEY_BUTTON_NX_R2 = "MNU1326";                        //! ZR
        public const string TEXT_KEY_BUTTON_NX_L1 = "MNU1327";                        //! L
        public const string TEXT_KEY_BUTTON_NX_L2 = "MNU1328";                        //! ZL
        public const string TEXT_KEY_BUTTON_NX_START = "MNU1329";                     //! +
        public const string TEXT_KEY_BUTTON_NX_RIGHT_STICK = "MNU1377";               //! 右スティック
        public const string TEXT_KEY_BUTTON_NX_LEFT_STICK = "MNU1330";                //! 左スティック
        public const string TEXT_KEY_BUTTON_NX_R3 = "MNU1336";                        //! 右スティック押し込み
        //============================================
        public const string TEXT_KEY_KEYBOARD_A = "MNU1337";
        /// <summary>
        /// Keyboard key labels; GetButtonText fills only its default id for keyboard bindings, so
        /// these appear only when the platform falls through to the default branch.
        /// </summary>
        public const string TEXT_KEY_KEYBOARD_B = "MNU1338";
        public const string TEXT_KEY_KEYBOARD_C = "MNU1339";
        public const string TEXT_KEY_KEYBOARD_D = "MNU1340";
        public const string TEXT_KEY_KEYBOARD_E = "MNU1341";
        public const string TEXT_KEY_KEYBOARD_F = "MNU1342";
        public const string TEXT_KEY_KEYBOARD_G = "MNU1343";
        public const string TEXT_KEY_KEYBOARD_H = "MNU1344";
        public const string TEXT_KEY_KEYBOARD_I = "MNU1345";
        public const string TEXT_KEY_KEYBOARD_J = "MNU1346";
        public const string TEXT_KEY_KEYBOARD_K = "MNU1347";
        public const string TEXT_KEY_KEYBOARD_L = "MNU1348";
        public const string TEXT_KEY_KEYBOARD_M = "MNU1349";
        public const string TEXT_KEY_KEYBOARD_N = "MNU1350";
        public const string TEXT_KEY_KEYBOARD_O = "MNU1351";
        public const string TEXT_KEY_KEYBOARD_P = "MNU1352";
        public const string TEXT_KEY_KEYBOARD_Q = "MNU1353";
        public const string TEXT_KEY_KEYBOARD_R = "MNU1354";
        public const string TEXT_KEY_KEYBOARD_S = "MNU1355";
        public const string TEXT_KEY_KEYBOARD_T = "MNU1356";
        public const string TEXT_KEY_KEYBOARD_U = "MNU1357";
        public const string TEXT_KEY_KEYBOARD_V = "MNU1358";
        public const string TEXT_KEY_KEYBOARD_W = "MNU1359";
        public const string TEXT_KEY_KEYBOARD_X = "MNU1360";
        public const string TEXT_KEY_KEYBOARD_Y = "MNU1361";
        public const string TEXT_KEY_KEYBOARD_Z = "MNU1362";
        public const string TEXT_KEY_KEYBOARD_SPACE = "MNU1363";
        public const string TEXT_KEY_KEYBOARD_0 = "MNU1364";
        public const string TEXT_KEY_KEYBOARD_1 = "MNU1365";
        public const string TEXT_KEY_KEYBOARD_2 = "MNU1366";
        public const string TEXT_KEY_KEYBOARD_3 = "MNU1367";
        public const string TEXT_KEY_KEYBOARD_4 = "MNU1368";
        public const string TEXT_KEY_KEYBOARD_5 = "MNU1369";
        public const string TEXT_KEY_KEYBOARD_6 = "MNU1370";
        public const string TEXT_KEY_KEYBOARD_7 = "MNU1371";
        public const string TEXT_KEY_KEYBOARD_8 = "MNU1372";
        public const string TEXT_KEY_KEYBOARD_9 = "MNU1373";
        /// <summary>
        /// GetButtonTextR3 returns this text whenever the keyboard guide option is on, regardless
        /// of platform.
        /// </summary>
        public const string TEXT_KEY_KEYBOARD_CONTROL = "MNU1374"; //! コントロール
        //============================================
        public const string TEXT_KEY_ITEM_MEMORY_DROPENEMY = "MNU0279"; //! ドロップする敵
        /// <summary>
        /// Label lines for memory item descriptions; CreateMemoryItemDescriptionText writes the
        /// drop-enemy header first, then either rows of names or the no-data line.
        /// </summary>
        public const string TEXT_KEY_ITEM_MEMORY_PLACEMENT = "MNU0280"; //! 見られる場所
        public const string TEXT_KEY_ITEM_MEMORY_NO_DATA = "MNU0282"; //! まだ発見していない
        //============================================
        public const string TEXT_KEY_RECORD = "MNU1001";                    //! 記録
        /// <summary>
        /// Record screen labels; several entries share a note but not an id, such as MNU1002 and
        /// MNU1011 or MNU1003 and MNU1013, so each can be reworded separately.
        /// </summary>
        public const string TEXT_KEY_RECORD_CHARACTER = "MNU1002";          //! キャラクター
        public const string TEXT_KEY_RECORD_MACHINERY = "MNU1003";          //! 機体
        public const string TEXT_KEY_RECORD_ENEMY = "MNU1004";              //! 敵
        public const string TEXT_KEY_RECORD_EQUIPMENT = "MNU1005";          //! 装備品
        public const string TEXT_KEY_RECORD_SPRITNITE = "MNU1006";          //! スプリタイト
        public const string TEXT_KEY_RECORD_MEMORY = "MNU1007";             //! メモリ
        public const string TEXT_KEY_RECORD_ITEM = "MNU1008";               //! アイテム
        public const string TEXT_KEY_RECORD_LOCATION = "MNU1009";           //! 場所
        public const string TEXT_KEY_RECORD_STORY = "MNU1010";              //! ストーリー
        public const string TEXT_KEY_RECORD_CHARACTER_MAIN = "MNU1011";     //! キャラクター
        public const string TEXT_KEY_RECORD_CHARACTER_SUB = "MNU1012";      //! 同行者
        public const string TEXT_KEY_RECORD_MACHINERY_ITEM = "MNU1013";     //! 機体
        public const string TEXT_KEY_RECORD_ITEM_WEAPON = "MNU1014";        //! 武器
        public const string TEXT_KEY_RECORD_ITEM_GUARD = "MNU1016";         //! 防具
        public const string TEXT_KEY_RECORD_PLAYER_WEAPON = "MNU1043";      //! 武器
        public const string TEXT_KEY_RECORD_SPRITNITE_SKILL = "MNU1018";    //! スキル
        public const string TEXT_KEY_RECORD_SPRITNITE_COUNTER = "MNU1019";  //! カウンター
        public const string TEXT_KEY_RECORD_SPRITNITE_SETSUNA = "MNU1020";
        public const string TEXT_KEY_RECORD_PLAYER_SPRITNITE = "MNU1080";   //! スプリタイト
        public const string TEXT_KEY_RECORD_MEMORY_ARTIFACT = "MNU1086";    //! メモリ
        public const string TEXT_KEY_RECORD_ITEM_MATERIAL = "MNU1026";      //! 素材
        public const string TEXT_KEY_RECORD_ITEM_INGREDIENT = "MNU1041";    //! 食材
        public const string TEXT_KEY_RECORD_ITEM_FOOD = "MNU1042";          //! 料理
        public const string TEXT_KEY_RECORD_ITEM_VALUABLE = "MNU1027";      //! 貴重品
        public const string TEXT_KEY_RECORD_STORY_OUTLINE = "MNU1028";      //! 概要
        public const string TEXT_KEY_RECORD_STORY_TERM = "MNU1029";         //! 用語
        public const string TEXT_KEY_RECORD_ENEMY_DEMI = "MNU1030";
        public const string TEXT_KEY_RECORD_ENEMY_RELIC = "MNU1031";        //! 遺物
        public const string TEXT_KEY_RECORD_ENEMY_INSECT = "MNU1032";       //! 虫
        public const string TEXT_KEY_RECORD_ENEMY_MONSTER = "MNU1033";      //! 強獣
        public const string TEXT_KEY_RECORD_ENEMY_BEAST = "MNU1035";        //! 獣
        public const string TEXT_KEY_RECORD_ENEMY_PLANT = "MNU1036";        //! 植物
        public const string TEXT_KEY_RECORD_ENEMY_BIRD = "MNU1037";         //! 鳥
        public const string TEXT_KEY_RECORD_ENEMY_HUMAN = "MNU1038";        //! 人型
        public const string TEXT_KEY_RECORD_ENEMY_MATERIAL = "MNU1039";     //! 素材
        public const string TEXT_KEY_RECORD_ENEMY_MECHA = "MNU1040";        //! 機械
        /// <summary>
        /// Statistics labels for the record screen in the MNU1052-MNU1078 run, with MNU1093 for
        /// counters placed among them out of numeric order.
        /// </summary>
        public const string TEXT_KEY_RECORD_PLAY_TIME = "MNU1052";              //! プレイ時間
        public const string TEXT_KEY_RECORD_MOVEMENT_DISTANCE = "MNU1053";      //! 移動距離
        public const string TEXT_KEY_RECORD_BATTLE_MOVEMENT_DISTANCE = "MNU1054";//! 戦闘中移動距離
        public const string TEXT_KEY_RECORD_TOTAL_EXPERIENCE = "MNU1055";       //! 獲得経験値 合計
        public const string TEXT_KEY_RECORD_TOTAL_MONEY = "MNU1056";            //! 獲得金額 合計
        public const string TEXT_KEY_RECORD_BATTLE_COUNT = "MNU1057";           //! 戦闘回数
        public const string TEXT_KEY_RECORD_BATTLE_CHARACTER_ACTION_COUNT = "MNU1058";
        public const string TEXT_KEY_RECORD_BATTLE_MACHINERY_ACTION_COUNT = "MNU1059";
        public const string TEXT_KEY_RECORD_MACHINERY_KILL = "MNU1060";
        public const string TEXT_KEY_RECORD_SETSUNA_KILL = "MNU1061";
        public const string TEXT_KEY_RECORD_MAX_HIT_COUNT = "MNU1062";          //! 最大連続ヒット数
        public const string TEXT_KEY_RECORD_MAX_SIMULTANEOUS_ATTACK = "MNU1063";//! 最大同時攻撃数
        public const string TEXT_KEY_RECORD_MAX_DAMAGE = "MNU1064";             //! 最大与ダメージ
        public const string TEXT_KEY_RECORD_WEAK_ATTACK_COUNT = "MNU1065";      //! 弱点属性による攻撃数
        public const string TEXT_KEY_RECORD_CRITICAL_COUNT = "MNU1066";         //! クリティカルヒット数
        public const string TEXT_KEY_RECORD_AVOID_COUNT = "MNU1067";            //! 攻撃回避数
        public const string TEXT_KEY_RECORD_SUBLIMATION_COUNT = "MNU1068";      //! スキルチェンジ使用回数
        public const string TEXT_KEY_RECORD_SETSUNA_SYSTEM_COUNT = "MNU1069";
        public const string TEXT_KEY_RECORD_COUNTER_COUNT = "MNU1093";          //! カウンター発動回数
        public const string TEXT_KEY_RECORD_ITEM_BOX_COLLECTION_COUNT = "MNU1070"; //! アイテム欄獲得回数
        public const string TEXT_KEY_RECORD_SHINING_POINT_COUNT = "MNU1071";    //! 調べられる場所確認回数
        public const string TEXT_KEY_RECORD_FISHING_COUNT = "MNU1072";          //! 釣り回数
        public const string TEXT_KEY_RECORD_SPRITNITE_CREATE_COUNT = "MNU1073"; //! スプリタイト作成回数
        public const string TEXT_KEY_RECORD_ARTIFACT_CREATE_COUNT = "MNU1074";  //! メモリ作成回数
        public const string TEXT_KEY_RECORD_MACHINERY_FIELD_SKILL_COUNT = "MNU1075";    //! 機体フィールドスキル使用回数
        public const string TEXT_KEY_RECORD_FOOD_COUNT = "MNU1076";             //! 料理回数
        public const string TEXT_KEY_RECORD_SHOP_BUY_MONEY = "MNU1077";         //! ショップ購入
        public const string TEXT_KEY_RECORD_SHOP_SELL_MONEY = "MNU1078";        //! ショップ売却
        /// <summary>
        /// Ingredient type labels MNU1088-MNU1092, in the same Fish, Mushroom, Vegetables, Meat,
        /// Seasoning order that GetItemIconSprite uses for ingredient icons.
        /// </summary>
        public const string TEXT_KEY_RECORD_ITEMINGREDIENTTYPE_FISH = "MNU1088";        //! 魚介類
        public const string TEXT_KEY_RECORD_ITEMINGREDIENTTYPE_MUSHROOM = "MNU1089";        //! きのこ
        public const string TEXT_KEY_RECORD_ITEMINGREDIENTTYPE_VEGETABLES = "MNU1090";        //! 野菜
        public const string TEXT_KEY_RECORD_ITEMINGREDIENTTYPE_MEAT = "MNU1091";        //! 肉
        public const string TEXT_KEY_RECORD_ITEMINGREDIENTTYPE_SEASONING = "MNU1092";        //! 調味料
        //============================================
        public const string TEXT_KEY_RECORD_UNIT_COUNT = "MNU1044";         //! （回）
        /// <summary>
        /// Unit suffix keys for record values; nothing in this class joins them to numbers.
        /// </summary>
        public const string TEXT_KEY_RECORD_UNIT_HOUR = "MNU1045";          //! （H）
        public const string TEXT_KEY_RECORD_UNIT_PERCENT = "MNU1046";       //! （％）
        public const string TEXT_KEY_RECORD_UNIT_HIT = "MNU1047";           //! （HIT）
        public const string TEXT_KEY_RECORD_UNIT_BODIES = "MNU1048";        //! （体）
        public const string TEXT_KEY_RECORD_UNIT_MONEY = "MNU1049";         //! （F）
        public const string TEXT_KEY_RECORD_UNIT_KIRO_LENGTH = "MNU1050";   //! （KM）
        public const string TEXT_KEY_RECORD_UNIT_LENGTH = "MNU1051";        //! （ｍ）
        //============================================
        public static readonly string[] m_voiceNameTextIdArray = new string[] {
            "MNU1094",
            "MNU1095",
            "MNU1096",
            "MNU1097",
            "MNU1098",
            "MNU1099",
            "MNU1100",
            "MNU1101",
            "MNU1102",
            "MNU1103",
            "MNU1104",
            "MNU1105",
            "MNU1106",
            "MNU1107",
            "MNU1108",
            "MNU1109",
            "MNU1110",
            "MNU1111",
            "MNU1112",
            "MNU1113",
            "MNU1114",
            "MNU1115",
            "MNU1116",
            "MNU1117",
            "MNU1118",
            "MNU1119",
            "MNU1120",
            "MNU1121",
            "MNU1122",
            "MNU1123",
            "MNU1124",
            "MNU1125",
            "MNU1126",
            "MNU1127",
            "MNU1128",
            "MNU1129",
            "MNU1130",
            "MNU1131",
            "MNU1132",
            "MNU1133",
            "MNU1134",
            "MNU1135",
            "MNU1136",
            "MNU1137",
            "MNU1138",
            "MNU1139",
            "MNU1140",
            "MNU1141",
            "MNU1142",
            "MNU1143",
            "MNU1144",
            "MNU1145",
            "MNU1146",
            "MNU1147",
            "MNU1148",
            "MNU1149",
            "MNU1150",
            "MNU1151",
            "MNU1152",
            "MNU1153",
            "MNU1154",
            "MNU1155",
            "MNU1156",
            "MNU1157",
            "MNU1158",
            "MNU1159",
            "MNU1160",
            "MNU1161",
            "MNU1162",
            "MNU1163",
            "MNU1164",
            "MNU1165",
            "MNU1166",
            "MNU1167",
            "MNU1168",
            "MNU1169",
            "MNU1170",
            "MNU1171",
            "MNU1172",
            "MNU1173",
            "MNU1174",
        };
        //============================================
        public const string TEXT_KEY_STORE_PC = "TRI_0002";
        /// <summary>
        /// GetStoreText falls back to this key for every platform it does not list, editors
        /// included.
        /// </summary>
        public const string TEXT_KEY_STORE_PS4 = "TRI_0003";        //! PS4
        public const string TEXT_KEY_STORE_NX = "TRI_0004";         //! NX
        public const string TEXT_KEY_STORE_IOS = "TRI_0005";        //! iOS
        public const string TEXT_KEY_STORE_ANDROID = "TRI_0006";    //! Android
        //============================================
        public const string UNIQUE_ID_AIRSHIP_NAME = "CP_0101";    //! 飛行船uniqueId
        //============================================
        public const string UNIQUE_ID_TUTORIAL_ORIGINAL_COMMAND_0001 = "TUT_0001";
        public const string UNIQUE_ID_TUTORIAL_ORIGINAL_COMMAND_0002 = "TUT_0002";
        public const string UNIQUE_ID_TUTORIAL_ORIGINAL_COMMAND_0003 = "TUT_0003";
        public const string UNIQUE_ID_TUTORIAL_ORIGINAL_COMMAND_0004 = "TUT_0004";
        public const string UNIQUE_ID_TUTORIAL_ORIGINAL_COMMAND_0005 = "TUT_0005";
        public const string UNIQUE_ID_TUTORIAL_ORIGINAL_COMMAND_0006 = "TUT_0006";
        public const string UNIQUE_ID_TUTORIAL_ORIGINAL_COMMAND_0007 = "TUT_0007";
        public const string UNIQUE_ID_TUTORIAL_ORIGINAL_COMMAND_0008 = "TUT_0008";
        //============================================
        public static readonly string FONT_ITEM = Common.GetStringFromUtf16Code(0xFFFF);
        /// <summary>
        /// Like FONT_ITEM, built once at type initialization by Common.GetStringFromUtf16Code,
        /// which is why these are static readonly and not const.
        /// </summary>
        public static readonly string FONT_WEAPON = Common.GetStringFromUtf16Code(0xFFFE);
        public static readonly string FONT_MAGIC = Common.GetStringFromUtf16Code(0xFFFD);
        //============================================
        private const string TAG_HEAD = "<";
        /// <summary>
        /// The opening piece is private while this closing piece is public; the *_HEAD constants
        /// below already carry their own opening bracket.
        /// </summary>
        public const string TAG_TAIL = ">";
        public const string TAG_DESIGNATION = ":";

        /// <summary>
        /// These heads include the opening bracket and equals sign; GetColorTextTag compares whole
        /// strings, so it must be given exactly one of these heads, not a full tag with its value.
        /// </summary>
        public const string TAG_PLAYER_HEAD = "<CP=";
        public const string TAG_MACHINERY_HEAD = "<CM=";
        public const string TAG_ARTIFACT_HEAD = "<ART=";
        public const string TAG_CHARACTER_HEAD = "<CHR=";
        public const string TAG_ITEM_HEAD = "<ITEM=";
        public const string TAG_FLOOR_HEAD = "<FLR=";
        public const string TAG_ORIGINAL_COMMAND_HEAD = "<OCMD=";
        public const string TAG_ETC_HEAD = "<ETC=";
        /// <summary>
        /// Tags from here on are complete placeholders replaced by string.Replace;
        /// TAG_PARTY_IN/OUT, TAG_PRESENT_LIST/NAME/NUM and TAG_FISH_SIZE are the ones this class
        /// fills.
        /// </summary>
        public const string TAG_AIRSHIP = "<AIRSHIP>";
        public const string TAG_PRESENT_LIST = "<PRESENT_LIST>";
        public const string TAG_PRESENT_NAME = "<PRESENT_NAME>";
        public const string TAG_PRESENT_NUM = "<PRESENT_NUM>";
        public const string TAG_FISH_SIZE = "<FISH_SIZE>";
        public const string TAG_PARTY_IN = "<PARTY_IN>";
        public const string TAG_PARTY_OUT = "<PARTY_OUT>";
        public const string TAG_SAVEDATA = "<SAVEDATA>";
        public const string TAG_ARTIFACT_NAME = "<ARTIFACT_NAME>";
        public const string TAG_GIMMICK_NAME = "<GIMMICK_NAME>";
        public const string TAG_COUNT = "<COUNT>";
        public const string TAG_DEBUFF = "<DEBUFF>";
        public const string TAG_INN_PRICE = "<INN_PRICE>";
        public const string TAG_INPUT_TEXT_TYPE = "<INPUT_TEXT_TYPE>";
        public const string TAG_INPUT_TEXT_BASE = "<INPUT_TEXT_BASE>";
        public const string TAG_INPUT_TEXT_LENGTH = "<INPUT_TEXT_LENGTH>";
        public const string TAG_INPUT_TEXT_RESULT = "<INPUT_TEXT_RESULT>";
        public const string TAG_RECORD_CHARACTER_NAME = "<CHARACTER_NAME>";
        public const string TAG_DUNGEON = "<DUNGEON>";
        public const string TAG_COLOSSEUM_ENEMY = "<ENEMY>";
        //============================================
        public const string TAG_BUTTON_HEAD = "<BTN=";
        /// <summary>
        /// Button names that go after TAG_BUTTON_HEAD; nothing in this class parses such tags.
        /// </summary>
        public const string TAG_BUTTON_CIRCLE = "CIRCLE";
        public const string TAG_BUTTON_CROSS = "CROSS";
        public const string TAG_BUTTON_SQUARE = "SQUARE";
        public const string TAG_BUTTON_TRIANGLE = "TRIANGLE";
        public const string TAG_BUTTON_R1 = "R1";
        public const string TAG_BUTTON_R2 = "R2";
        public const string TAG_BUTTON_R3 = "R3";
        public const string TAG_BUTTON_L1 = "L1";
        public const string TAG_BUTTON_L2 = "L2";
        public const string TAG_BUTTON_OPTIONS = "OPTIONS";
        public const string TAG_BUTTON_RIGHT_STICK = "RIGHT_STICK";
        public const string TAG_BUTTON_LEFT_STICK = "LEFT_STICK";
        //============================================
        // 色
        private const string TEXT_COLOR_GRAY        = "#808080ff";
        private const string TEXT_COLOR_CHARACTER   = "#ff4040ff";
        private const string TEXT_COLOR_ITEM        = "#ff8080ff";
        private const string TEXT_COLOR_FLOOR       = "#ff8000ff";
        private const string TEXT_COLOR_EXTRACTION  = "#a0ffffff";

        /// <summary>
        /// Pieces for building a color tag around any color value: head, value, tail, closed by
        /// TAG_COLOR_TEXT_END.
        /// </summary>
        public const string TAG_COLOR_TEXT_START_HEAD   = "<color=";
        public const string TAG_COLOR_TEXT_START_TAIL   = ">";
        /// <summary>
        /// Closes any of the color tags; CreateMemoryItemDescriptionText wraps each unknown enemy
        /// entry, including its trailing separator, between TAG_COLOR_TEXT_GRAY and this.
        /// </summary>
        public const string TAG_COLOR_TEXT_END          = "</color>";
        /// <summary>
        /// Evaluated at compile time because both parts are const; editing a private TEXT_COLOR_
        /// value changes the matching tag with it.
        /// </summary>
        public const string TAG_COLOR_TEXT_GRAY         = "<color=" + TEXT_COLOR_GRAY + ">";
        public const string TAG_COLOR_TEXT_CHARACTER    = "<color=" + TEXT_COLOR_CHARACTER + ">";
        public const string TAG_COLOR_TEXT_ITEM         = "<color=" + TEXT_COLOR_ITEM + ">";
        public const string TAG_COLOR_TEXT_FLOOR        = "<color=" + TEXT_COLOR_FLOOR + ">";
        public const string TAG_COLOR_TEXT_EXTRACTION   = "<color=" + TEXT_COLOR_EXTRACTION + ">";

        /// <summary>
        /// Memory-extraction markers shaped like the color tag pieces, with their own head, tail
        /// and end; nothing in this class builds or parses them.
        /// </summary>
        public const string TAG_MEMORY_EXTRACTION_START_HEAD = "<MEM=";
        public const string TAG_MEMORY_EXTRACTION_START_TAIL = ">";
        public const string TAG_MEMORY_EXTRACTION_END        = "</MEM>";
        //============================================
        public static readonly string SHOP_ID_ITEM_HEAD = "I_";
        /// <summary>
        /// Shop id prefixes are static readonly rather than const, so unlike the TAG_ constants
        /// they cannot be used as switch case labels.
        /// </summary>
        public static readonly string SHOP_ID_EQUIPMENT_HEAD = "E_";
        public static readonly string SHOP_ID_GENERAL_HEAD = "G_";
        public static readonly string SHOP_ID_MAGIC_HEAD = "M_";
        public static readonly string SHOP_ID_FOOD_HEAD = "F_";
        public static readonly string SHOP_ID_INN = "N_";
        //============================================
        public static readonly int CHARACTER_NAME_LENGTH_MAX = 10;
        //============================================
        public static readonly int AIRSHIP_NAME_LENGTH_MAX = 10;
        //============================================
        public static readonly int FLOOR_PASSIVE_LIST_NAME_LENGTH_MAX = 10;
        //============================================
        public static readonly int ARTIFACT_NAME_LENGTH_MAX = 10;
        //============================================
        public static readonly string TEXTURE_STICK_LEFT = "ui_inp_ls";
        /// <summary>
        /// Texture names for input glyphs; GetKeyConfigSprite loads most of them through
        /// UiManager.GetSprite with ResourcesLoadCategory.Dynamic.
        /// </summary>
        public static readonly string TEXTURE_STICK_RIGHT = "ui_inp_rs";
        /// <summary>
        /// NEXT and SKIP are generic names that ConvertButtonIconTextureName swaps for a platform
        /// glyph through buttonIconNames.
        /// </summary>
        public static readonly string TEXTURE_BUTTON_NEXT = "button_icon_next";
        public static readonly string TEXTURE_BUTTON_SKIP = "button_icon_skip";
        public static readonly string TEXTURE_BUTTON_CIRCLE = "ui_inp_circle";
        public static readonly string TEXTURE_BUTTON_CROSS = "ui_inp_cross";
        public static readonly string TEXTURE_BUTTON_SQUARE = "ui_inp_square";
        public static readonly string TEXTURE_BUTTON_TRIANGLE = "ui_inp_triangle";
        public static readonly string TEXTURE_BUTTON_L1 = "ui_inp_l1";
        public static readonly string TEXTURE_BUTTON_R1 = "ui_inp_r1";
        public static readonly string TEXTURE_BUTTON_L2 = "ui_inp_l2";
        public static readonly string TEXTURE_BUTTON_R2 = "ui_inp_r2";
        public static readonly string TEXTURE_BUTTON_START = "ui_inp_start";
        public static readonly string TEXTURE_TAP = "ui_inp_tap";
        public static readonly string TEXTURE_HOLD = "ui_inp_hold";
        public static readonly string TEXTURE_KEYBOARD_A = "ui_inp_A";
        public static readonly string TEXTURE_KEYBOARD_B = "ui_inp_B";
        public static readonly string TEXTURE_KEYBOARD_C = "ui_inp_C";
        public static readonly string TEXTURE_KEYBOARD_D = "ui_inp_D";
        public static readonly string TEXTURE_KEYBOARD_E = "ui_inp_E";
        public static readonly string TEXTURE_KEYBOARD_F = "ui_inp_F";
        public static readonly string TEXTURE_KEYBOARD_G = "ui_inp_G";
        public static readonly string TEXTURE_KEYBOARD_H = "ui_inp_H";
        public static readonly string TEXTURE_KEYBOARD_I = "ui_inp_I";
        public static readonly string TEXTURE_KEYBOARD_J = "ui_inp_J";
        public static readonly string TEXTURE_KEYBOARD_K = "ui_inp_K";
        public static readonly string TEXTURE_KEYBOARD_L = "ui_inp_L";
        public static readonly string TEXTURE_KEYBOARD_M = "ui_inp_M";
        public static readonly string TEXTURE_KEYBOARD_N = "ui_inp_N";
        public static readonly string TEXTURE_KEYBOARD_O = "ui_inp_O";
        public static readonly string TEXTURE_KEYBOARD_P = "ui_inp_P";
        public static readonly string TEXTURE_KEYBOARD_Q = "ui_inp_Q";
        public static readonly string TEXTURE_KEYBOARD_R = "ui_inp_R";
        public static readonly string TEXTURE_KEYBOARD_S = "ui_inp_S";
        public static readonly string TEXTURE_KEYBOARD_T = "ui_inp_T";
        public static readonly string TEXTURE_KEYBOARD_U = "ui_inp_U";
        public static readonly string TEXTURE_KEYBOARD_V = "ui_inp_V";
        public static readonly string TEXTURE_KEYBOARD_W = "ui_inp_W";
        public static readonly string TEXTURE_KEYBOARD_X = "ui_inp_X";
        public static readonly string TEXTURE_KEYBOARD_Y = "ui_inp_Y";
        public static readonly string TEXTURE_KEYBOARD_Z = "ui_inp_Z";
        public static readonly string TEXTURE_KEYBOARD_SPACE = "ui_inp_space";
        public static readonly string TEXTURE_KEYBOARD_0 = "ui_inp_0";
        public static readonly string TEXTURE_KEYBOARD_1 = "ui_inp_1";
        public static readonly string TEXTURE_KEYBOARD_2 = "ui_inp_2";
        public static readonly string TEXTURE_KEYBOARD_3 = "ui_inp_3";
        public static readonly string TEXTURE_KEYBOARD_4 = "ui_inp_4";
        public static readonly string TEXTURE_KEYBOARD_5 = "ui_inp_5";
        public static readonly string TEXTURE_KEYBOARD_6 = "ui_inp_6";
        public static readonly string TEXTURE_KEYBOARD_7 = "ui_inp_7";
        public static readonly string TEXTURE_KEYBOARD_8 = "ui_inp_8";
        public static readonly string TEXTURE_KEYBOARD_9 = "ui_inp_9";
        /// <summary>
        /// Arrow key textures are not mapped by GetKeyConfigSprite, which handles letters, digits,
        /// space and pad buttons only.
        /// </summary>
        public static readonly string TEXTURE_KEYBOARD_UP = "ui_inp_K_up";
        public static readonly string TEXTURE_KEYBOARD_RIGHT = "ui_inp_K_right";
        public static readonly string TEXTURE_KEYBOARD_LEFT = "ui_inp_K_left";
        public static readonly string TEXTURE_KEYBOARD_DOWN = "ui_inp_K_down";
        //============================================
        public static readonly TextureName[] buttonIconNames = new TextureName[]
        {
            new TextureName(TEXTURE_BUTTON_NEXT, TEXTURE_BUTTON_CROSS, TEXTURE_TAP),
            new TextureName(TEXTURE_BUTTON_SKIP, TEXTURE_BUTTON_START, TEXTURE_HOLD),
        };
        //============================================
        public struct TextureName
        {
            /// <summary>
            /// Substring that ConvertButtonIconTextureName looks for inside a requested texture
            /// name.
            /// </summary>
            public string name;
            /// <summary>
            /// Returned for every platform except Android and iPhone, including when GameManager is
            /// not available.
            /// </summary>
            public string nameDefault;
            /// <summary>
            /// Returned when the platform is RuntimePlatform.Android or
            /// RuntimePlatform.IPhonePlayer.
            /// </summary>
            public string nameMobile;
            /// <summary>
            /// A default TextureName has all three strings null, so entries added to
            /// buttonIconNames should come through this constructor.
            /// </summary>
            public TextureName(string _name, string _nameDefault, string _nameMobile)
            {
                name = _name;
                nameDefault = _nameDefault;
                nameMobile = _nameMobile;
            }
        }
        //============================================
        //============================================
        public enum InputType
        {
            /// <summary>
            /// -1 lies outside the 0-based run below, so it never collides with a real input.
            /// </summary>
            InputInvalid = -1,
            /// <summary>
            /// Set to 0 so the rest count up in blocks of four directions: LStick press 0-3, LStick
            /// repeat 4-7, RStick 8-15, DPad 16-23, then L1, L2, R1, R2 press 24-27 and repeat
            /// 28-31; inserting a member shifts every later value.
            /// </summary>
            InputUpLStick = 0,
            InputDownLStick,
            InputLeftLStick,
            InputRightLStick,
            RepeatUpLStick,
            RepeatDownLStick,
            RepeatLeftLStick,
            RepeatRightLStick,
            InputUpRStick,
            InputDownRStick,
            InputLeftRStick,
            InputRightRStick,
            RepeatUpRStick,
            RepeatDownRStick,
            RepeatLeftRStick,
            RepeatRightRStick,
            InputUpDPad,
            InputDownDPad,
            InputLeftDPad,
            InputRightDPad,
            RepeatUpDPad,
            RepeatDownDPad,
            RepeatLeftDPad,
            RepeatRightDPad,
            /// <summary>
            /// Shoulder entries run L1, L2, R1, R2, a different order from the Up, Down, Left,
            /// Right blocks of the sticks and pad.
            /// </summary>
            InputL1,
            InputL2,
            InputR1,
            InputR2,
            RepeatL1,
            RepeatL2,
            RepeatR1,
            RepeatR2
        }
        //============================================
        public enum UiFieldIconType
        {
            /// <summary>
            /// GetIconSprite maps each value to one FIELD_ICON_SPRITE_ name.
            /// </summary>
            Access,
            Scan_Red,
            Scan_Yellow,
            Scan_Blue,
        }
        //============================================
        private static readonly string FIELD_ICON_SPRITE_ACCESS = "ui_fld_000";
        /// <summary>
        /// The field icon names skip ui_fld_001; only the four listed values are mapped.
        /// </summary>
        private static readonly string FIELD_ICON_SPRITE_SCAN_RED = "ui_fld_002";
        private static readonly string FIELD_ICON_SPRITE_SCAN_YELLOW = "ui_fld_003";
        private static readonly string FIELD_ICON_SPRITE_SCAN_BLUE = "ui_fld_004";
        //============================================
        private static readonly string SPRITE_FACE_IMAGE_0001 = "btl_sts_face_CP0001";
        private static readonly string SPRITE_FACE_IMAGE_0002 = "btl_sts_face_CP0002";
        private static readonly string SPRITE_FACE_IMAGE_0003 = "btl_sts_face_CP0003";
        private static readonly string SPRITE_FACE_IMAGE_0004 = "btl_sts_face_CP0004";
        private static readonly string SPRITE_FACE_IMAGE_0005 = "btl_sts_face_CP0005";
        private static readonly string SPRITE_FACE_IMAGE_0006 = "btl_sts_face_CP0006";
        private static readonly string SPRITE_FACE_IMAGE_0007 = "btl_sts_face_CP0007";
        /// <summary>
        /// CP_0008 has two face images; GetFaceImageSprite picks _2 once EventValue.GAME_CLEAR is
        /// above 0 and _1 before that.
        /// </summary>
        private static readonly string SPRITE_FACE_IMAGE_0008_1 = "btl_sts_face_CP0008_1";
        private static readonly string SPRITE_FACE_IMAGE_0008_2 = "btl_sts_face_CP0008_2";
        private static readonly string SPRITE_FACE_IMAGE_0009 = "btl_sts_face_CP0009";
        //============================================
        private static readonly string SPRITE_FACE_ICON_0001 = "ui_cmn_000";
        private static readonly string SPRITE_FACE_ICON_0002 = "ui_cmn_001";
        private static readonly string SPRITE_FACE_ICON_0003 = "ui_cmn_002";
        private static readonly string SPRITE_FACE_ICON_0004 = "ui_cmn_003";
        private static readonly string SPRITE_FACE_ICON_0005 = "ui_cmn_004";
        private static readonly string SPRITE_FACE_ICON_0006 = "ui_cmn_005";
        private static readonly string SPRITE_FACE_ICON_0007 = "ui_cmn_006";
        /// <summary>
        /// GetFaceIconSprite chooses _1 once EventValue.GAME_CLEAR is above 0 and _2 before that.
        /// </summary>
        private static readonly string SPRITE_FACE_ICON_0008_1 = "ui_cmn_007";
        private static readonly string SPRITE_FACE_ICON_0008_2 = "ui_cmn_008";
        private static readonly string SPRITE_FACE_ICON_0009 = "ui_cmn_009";
        //============================================
        private static readonly string SPRITE_MACHINERY_FACE_IMAGE_0001 = "btl_sts_machinery_face_CP0001";
        private static readonly string SPRITE_MACHINERY_FACE_IMAGE_0002 = "btl_sts_machinery_face_CP0002";
        private static readonly string SPRITE_MACHINERY_FACE_IMAGE_0003 = "btl_sts_machinery_face_CP0003";
        private static readonly string SPRITE_MACHINERY_FACE_IMAGE_0004 = "btl_sts_machinery_face_CP0004";
        private static readonly string SPRITE_MACHINERY_FACE_IMAGE_0005 = "btl_sts_machinery_face_CP0005";
        private static readonly string SPRITE_MACHINERY_FACE_IMAGE_0006 = "btl_sts_machinery_face_CP0006";
        private static readonly string SPRITE_MACHINERY_FACE_IMAGE_0007 = "btl_sts_machinery_face_CP0007";
        /// <summary>
        /// Machinery faces have one image for CP_0008 regardless of game-clear state.
        /// </summary>
        private static readonly string SPRITE_MACHINERY_FACE_IMAGE_0008 = "btl_sts_machinery_face_CP0008";
        private static readonly string SPRITE_MACHINERY_FACE_IMAGE_0009 = "btl_sts_machinery_face_CP0009";
        //============================================
        public static readonly string SPRITE_ORIGINAL_COMMAND_0001_01 = "ui_skl_000";
        /// <summary>
        /// Three sprites per original command, laid out consecutively: command n, variant v uses
        /// ui_skl_ index (n-1)*3+(v-1), so command 3 variant 2 is ui_skl_007 and command 8 variant
        /// 3 is ui_skl_023.
        /// </summary>
        public static readonly string SPRITE_ORIGINAL_COMMAND_0001_02 = "ui_skl_001";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0001_03 = "ui_skl_002";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0002_01 = "ui_skl_003";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0002_02 = "ui_skl_004";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0002_03 = "ui_skl_005";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0003_01 = "ui_skl_006";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0003_02 = "ui_skl_007";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0003_03 = "ui_skl_008";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0004_01 = "ui_skl_009";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0004_02 = "ui_skl_010";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0004_03 = "ui_skl_011";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0005_01 = "ui_skl_012";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0005_02 = "ui_skl_013";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0005_03 = "ui_skl_014";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0006_01 = "ui_skl_015";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0006_02 = "ui_skl_016";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0006_03 = "ui_skl_017";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0007_01 = "ui_skl_018";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0007_02 = "ui_skl_019";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0007_03 = "ui_skl_020";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0008_01 = "ui_skl_021";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0008_02 = "ui_skl_022";
        public static readonly string SPRITE_ORIGINAL_COMMAND_0008_03 = "ui_skl_023";
        //============================================
        private static readonly string SPRITE_ITEM_ICON_SPRITNITE = "ui_icn_005";
        /// <summary>
        /// Initialized from a const declared further down; this works because consts are
        /// compile-time values, whereas a static readonly source declared later would still be null
        /// when this initializer runs.
        /// </summary>
        private static readonly string SPRITE_ITEM_ICON_MEMORY = SPRITE_RECORD_ICON_MEMORY;
        private static readonly string SPRITE_ITEM_ICON_WEAPON = "ui_icn_000";
        private static readonly string SPRITE_ITEM_ICON_GUARD = "ui_icn_002";
        private static readonly string SPRITE_ITEM_ICON_CONSUMPTION = "ui_icn_015";
        private static readonly string SPRITE_ITEM_ICON_FOOD = "ui_icn_010";
        private static readonly string SPRITE_ITEM_ICON_STRENGTHENING = "ui_icn_017";
        private static readonly string SPRITE_ITEM_ICON_INGREDIENT = "ui_icn_013";
        private static readonly string SPRITE_ITEM_ICON_VALUABLE = "ui_icn_019";
        /// <summary>
        /// Money uses a ui_icon_item_ name rather than the ui_icn_ set; GetItemIconSprite returns
        /// it for ItemCategory.Money, which GetItemCategoryIconSprite does not map.
        /// </summary>
        private static readonly string SPRITE_ITEM_ICON_MONEY = "ui_icon_item_08";
        //============================================
        private static readonly string SPRITE_WEAPON_ICON_SWORD = "ui_icn_000";
        /// <summary>
        /// Weapon icons by wielder; GetWeaponItemIconSprite keys them on the character id, not on
        /// weapon data.
        /// </summary>
        private static readonly string SPRITE_WEAPON_ICON_FUNNEL = "ui_icn_030";
        private static readonly string SPRITE_WEAPON_ICON_FIST = "ui_icn_031";
        private static readonly string SPRITE_WEAPON_ICON_SPEAR = "ui_icn_032";
        private static readonly string SPRITE_WEAPON_ICON_BOW = "ui_icn_033";
        private static readonly string SPRITE_WEAPON_ICON_HUMMER = "ui_icn_034";
        private static readonly string SPRITE_WEAPON_ICON_GUN = "ui_icn_035";
        /// <summary>
        /// CROSSBOW and SABER are listed out of numeric order; GetWeaponItemIconSprite gives
        /// CP_0008 the saber and CP_0009 the crossbow.
        /// </summary>
        private static readonly string SPRITE_WEAPON_ICON_CROSSBOW = "ui_icn_037";
        private static readonly string SPRITE_WEAPON_ICON_SABER = "ui_icn_036";
        //============================================
        private static readonly string SPRITE_GUARD_ICON_BODY = "ui_icn_002";
        //============================================
        private static readonly string SPRITE_SPRITNITE_COMMAND = "ui_icn_006";
        private static readonly string SPRITE_SPRITNITE_COUNTER = "ui_icn_007";
        private static readonly string SPRITE_SPRITNITE_SETSUNA = "ui_icn_008";
        //============================================
        private static readonly string SPRITE_INGREDIENT_FISH = "ui_icn_011";
        private static readonly string SPRITE_INGREDIENT_MUSHROOM = "ui_icn_012";
        /// <summary>
        /// Same name as SPRITE_ITEM_ICON_INGREDIENT, so vegetable ingredients show the generic
        /// ingredient icon.
        /// </summary>
        private static readonly string SPRITE_INGREDIENT_VEGETABLES = "ui_icn_013";
        private static readonly string SPRITE_INGREDIENT_MEAT = "ui_icn_014";
        private static readonly string SPRITE_INGREDIENT_SEASONING = "ui_icn_028";
        //============================================
        private static readonly string SPRITE_SKILL_ICON = "ui_icn_038";
        /// <summary>
        /// Another alias of a later const, safe for the same compile-time reason as
        /// SPRITE_ITEM_ICON_MEMORY; skills found in any original command table get this icon.
        /// </summary>
        private static readonly string SPRITE_SKILL_MACHINERY = SPRITE_RECORD_ICON_MACHINERY;
        //============================================
        private static readonly string SPRITE_DEBUFF_SLIP = "ui_btl_062";
        private static readonly string SPRITE_DEBUFF_PALSY = "ui_btl_061";
        private static readonly string SPRITE_DEBUFF_SEALED = "ui_btl_063";
        //============================================
        private const string DEBUFF_POISON      = "DEBUFF_001";
        /// <summary>
        /// Debuff ids mapped by GetBuffDebuffIconSprite; POISON and BURN share the slip icon, and
        /// every other id gets no mapped name.
        /// </summary>
        private const string DEBUFF_BURN        = "DEBUFF_026";
        private const string DEBUFF_PALSY       = "DEBUFF_005";
        private const string DEBUFF_SEALED      = "DEBUFF_008";
        //============================================
        private static readonly string SPRITE_MENU_ICON_STATUS = "ui_cmp_024";
        private static readonly string SPRITE_MENU_ICON_ITEM = "ui_cmp_025";
        private static readonly string SPRITE_MENU_ICON_SKILL = "ui_cmp_026";
        private static readonly string SPRITE_MENU_ICON_EQUIPMENT = "ui_cmp_027";
        private static readonly string SPRITE_MENU_ICON_PARTY = "ui_cmp_028";
        private static readonly string SPRITE_MENU_ICON_MEMORY = "ui_cmp_029";
        private static readonly string SPRITE_MENU_ICON_RECORD = "ui_cmp_030";
        private static readonly string SPRITE_MENU_ICON_CONFIG = "ui_cmp_031";
        private static readonly string SPRITE_MENU_ICON_SAVE = "ui_cmp_032";
        /// <summary>
        /// Public const unlike the other menu icons, so callers can name this icon directly;
        /// GetMenuIconSprite never returns it.
        /// </summary>
        public const string SPRITE_MENU_ICON_QUESTION = "ui_cmp_063";
        private static readonly string SPRITE_MENU_TITLE_ICON_STATUS = "ui_cmp_074";
        private static readonly string SPRITE_MENU_TITLE_ICON_ITEM = "ui_cmp_075";
        private static readonly string SPRITE_MENU_TITLE_ICON_SKILL = "ui_cmp_076";
        private static readonly string SPRITE_MENU_TITLE_ICON_EQUIPMENT = "ui_cmp_077";
        private static readonly string SPRITE_MENU_TITLE_ICON_PARTY = "ui_cmp_078";
        private static readonly string SPRITE_MENU_TITLE_ICON_MEMORY = "ui_cmp_079";
        private static readonly string SPRITE_MENU_TITLE_ICON_RECORD = "ui_cmp_080";
        private static readonly string SPRITE_MENU_TITLE_ICON_CONFIG = "ui_cmp_081";
        private static readonly string SPRITE_MENU_TITLE_ICON_SAVE = "ui_cmp_082";
        /// <summary>
        /// Record icons are public consts; SPRITE_ITEM_ICON_MEMORY and SPRITE_SKILL_MACHINERY alias
        /// two of them.
        /// </summary>
        public const string SPRITE_RECORD_ICON = "ui_cmp_059";
        public const string SPRITE_RECORD_ICON_CHARACTER = "ui_cmp_060";
        public const string SPRITE_RECORD_ICON_MACHINERY = "ui_icn_009";
        public const string SPRITE_RECORD_ICON_ENEMY = "ui_icon_item_17";
        public const string SPRITE_RECORD_ICON_ITEM = "ui_icon_item_01";
        public const string SPRITE_RECORD_ICON_SPRITNITE = "ui_icon_item_03";
        public const string SPRITE_RECORD_ICON_LOCATION = "ui_icon_item_15";
        public const string SPRITE_RECORD_ICON_MEMORY = "ui_icn_016";
        public const string SPRITE_RECORD_ICON_STORY = "ui_icon_item_13";
        //============================================
        public static readonly string EFFECT_CAMP_DECIDE = "eff_ui_000_00";
        /// <summary>
        /// Same effect name as EFFECT_CAMP_DECIDE, so deciding and healing in camp play one effect.
        /// </summary>
        public static readonly string EFFECT_CAMP_HEAL = "eff_ui_000_00";
        //============================================
        private static readonly Color COLOR_BLACK = Color.black;
        private static readonly Color COLOR_WHITE = Color.white;
        private static readonly Color COLOR_GRAY = Color.gray;
        private static readonly Color COLOR_BLUE = Color.blue;
        private static readonly Color COLOR_CYAN = Color.cyan;
        private static readonly Color COLOR_RED = Color.red;
        /// <summary>
        /// Static readonly fields initialize in textual order, so COLOR_WHITE above must stay
        /// declared before this alias or it would read a default Color with every channel 0.
        /// </summary>
        public static readonly Color COLOR_DEFAULT = COLOR_WHITE;
        /// <summary>
        /// Disabled text uses Color.gray; ColorType.Gray sets the same value.
        /// </summary>
        public static readonly Color COLOR_DISABLE = COLOR_GRAY;
        /// <summary>
        /// Same value as COLOR_CYAN, so ColorType.SelectTab and ColorType.Cyan look identical.
        /// </summary>
        private static readonly Color COLOR_SELECT_TAB = Color.cyan;
        //============================================
        public const string NEW_LINE = "\n";
        //============================================
        public enum ColorType
        {
            /// <summary>
            /// SetColor handles every member listed here; a value cast from an int outside them
            /// leaves the color unchanged.
            /// </summary>
            Black,
            White,
            Gray,
            Blue,
            Cyan,
            Red,
            SelectTab,
        }
        //============================================
        /// <summary>
        /// タッチスクリーンの判定.
        /// </summary>
        public static bool IsTouchScreen(TouchPhase phase)
        {
            // タッチ操作が存在するか
            if (Input.touchSupported)
            {
                // タッチスクリーンをタッチした判定する.
                foreach (Touch touch in Input.touches)
                {
                    // タッチステータスが規定値と同じならタッチしたと判定.
                    if (touch.phase == phase)
                    {
                        // Any one touch in the requested phase is enough; the loop returns on the
                        // first match without looking at the rest.
                        return true;
                    }
                }
            }
            else
            {
                // マウスの入力
                switch (phase)
                {
                // Without touch support the mouse stands in: Began means any of the left, right or
                // middle buttons went down this frame.
                case TouchPhase.Began:
                    if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
                    {
                        return true;
                    }
                    break;
                // Moved and Stationary both mean a button is held, because the mouse path does not
                // check whether the pointer moved.
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    if(Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
                    {
                        return true;
                    }
                    break;
                // Ended means a button was released this frame; Canceled has no mouse equivalent
                // and always falls through to false.
                case TouchPhase.Ended:
                    if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2))
                    {
                        return true;
                    }
                    break;
                case TouchPhase.Canceled:
                    break;
                }
            }
            // No touch in the phase, or no matching mouse button state, ends here as false.
            return false;
        }
        //============================================
        /// <summary>
        /// タッチされている箇所にUiがあるかどうか
        /// </summary>
        /// <returns>あるならtrue</returns>
        public static bool IsTouchAnyUiObject()
        {
            // With touch support each touch index is tried as a pointer id, so the result is true
            // if any current touch lies over a UI_Back or UI_Front object.
            if (Input.touchSupported)
            {
                Touch[] touches = Input.touches;
                for (int i = 0; i < touches.Length; ++i)
                {
                    if(IsPointerOverUiObject(i))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // The mouse path uses the default pointer id -1, which Unity's pointer input
                // modules use for the left mouse button.
                return IsPointerOverUiObject();
            }
            return false;
        }
        //============================================
        public static bool IsPointerOverUiObject(int pointerId = -1)
        {
            // The as cast gives null when the current module is some other type, and the method
            // then reports false instead of throwing.
            UiCustomStandaloneInputModule uiInputModule = EventSystem.current.currentInputModule as UiCustomStandaloneInputModule;
            if (uiInputModule != null)
            {
                // With no pointer data recorded for the id, the method reports false.
                PointerEventData data = uiInputModule.GetPointerData(pointerId);
                if(data != null)
                {
                    // pointerCurrentRaycast holds the module's last raycast for this pointer, so
                    // the answer reflects the most recent event processing rather than a fresh
                    // raycast.
                    RaycastResult rcResult = data.pointerCurrentRaycast;
                    if (rcResult.gameObject != null)
                    {
                        // Only the two UI layers count; a hit on any other layer does not make
                        // this true.
                        if (rcResult.gameObject.CompareLayer("UI_Back") || rcResult.gameObject.CompareLayer("UI_Front"))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        //============================================
        public static bool GetTouchScreenPosition(ref Vector2 screenPosition, int pointerId = 0)
        {
            if (Input.touchSupported)
            {
                // pointerId is an index into Input.touches, not a Touch.fingerId; when it is out
                // of range the method returns false and screenPosition keeps whatever the caller
                // passed in.
                if(Input.touchCount > 0 && pointerId < Input.touchCount)
                {
                    screenPosition = Input.touches[pointerId].position;
                    return true;
                }
                return false;
            }
            else
            {
                // The mouse path always succeeds, even when no button is down, so callers cannot
                // use the return value to detect a press.
                screenPosition = Input.mousePosition;
                return true;
            }
        }
        //============================================
        public static Vector2 GetUiPosFromWorldPos(Vector3 worldPos, RectTransform parentRect, UiRootType uiRootType = UiRootType.Back, float offsetY = 0.0f)
        {
            // The world point becomes a screen pixel through the main camera first; the UI root's
            // own camera is used afterwards for the canvas step.
            var screenPos = SingletonMonoBehaviour<MainCameraManager>.instance.camera.WorldToScreenPoint(worldPos);
            UiRootController root = SingletonMonoBehaviour<UiManager>.instance.GetUiRoot(uiRootType);
            if (root == null)
            {
                // With no UI root of the requested type the result is the zero vector, which
                // callers cannot tell apart from a real position at the origin.
                return Common.VECTOR2_ZERO;
            }
            // offsetY is given in canvas units and scaled to screen pixels; with offsetY 20 and
            // scaleFactor 1.5 the screen point moves up 30 pixels.
            screenPos.y += offsetY * root.rootCanvasScaler.scaleFactor;
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, screenPos, root.uiCamera, out localPoint);
            // Shifts by half the difference between the root canvas size and the reference
            // resolution. Example: a canvas of 1920 x 1200 against a reference of 1920 x 1080 adds
            // 0 to x and 60 to y.
            localPoint.x += (root.rectTransRootCanvas.sizeDelta.x - root.rootCanvasScaler.referenceResolution.x) / 2;
            localPoint.y += (root.rectTransRootCanvas.sizeDelta.y - root.rootCanvasScaler.referenceResolution.y) / 2;
            return localPoint;
        }
        //===========================================
        public static void ShowYesNoSelectWindow(string question, int defaultIndex = 0, bool isEnableCancel = true, int seId = 0, bool isEnableBackground = false)
        {
            // The order of these two Adds fixes the indices that IsSelectYes (0) and IsSelectNo
            // (1) test.
            List<string> itemList = new List<string>();
            itemList.Add(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_YES));
            itemList.Add(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_NO));
            // The window is the single uiSystemSelectWindow on UiManager, the same one the query
            // methods below read; the other arguments pass straight through to Open.
            SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.Open(question, itemList, defaultIndex, isEnableCancel, seId, isEnableBackground);
        }
        //===========================================
        public static bool IsYesNoSelectWindowShowing()
        {
            // Poll this, as SaveFlow does with WaitWhile, before reading the selection; the index
            // checks below read whatever value the window holds at the moment they are called.
            return SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.showing;
        }
        //============================================
        public static bool IsSelectYes()
        {
            return SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.selectIndex == 0 ? true : false;
        }
        //============================================
        public static bool IsSelectNo()
        {
            return SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.selectIndex == 1 ? true : false;
        }
        //============================================
        public static bool IsSelectCancel()
        {
            // Cancel is reported through its own flag, not an index, so a caller that must tell
            // cancel from No has to check this as well.
            return SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.isCancelInput;
        }
        //============================================
        public static string GetPlayerNameText(string characterId)
        {
            // Returns null when the save holds no parameters for the id; GetPartyInText and
            // GetPartyOutText pass that null to string.Replace, which then removes the tag.
            PlayerParameter characterParam = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(characterId);
            if (characterParam == null)
            {
                return null;
            }
            return characterParam.name;
        }
        //============================================
        public static string GetMachineryNameText(string characterId)
        {
            PlayerParameter machineryParam = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(characterId);
            if (machineryParam == null)
            {
                return null;
            }
            MachineryParameter parameter = machineryParam.machineryParameter;
            // The character may exist without machinery parameters; a missing level at either step
            // gives null.
            if (parameter == null)
            {
                return null;
            }
            return parameter.name;
        }
        //============================================
        public static string GetMachineryNameTextFromMachineryId(string machineryId)
        {
            // Walks the fixed player id list in Common.m_playerCharacterIdArray and returns the
            // first player whose machinery parameters carry machineryId as their characterId.
            for (int i = 0; i < Common.m_playerCharacterIdArray.Length; ++i)
            {
                PlayerParameter characterParam = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(Common.m_playerCharacterIdArray[i]);
                if (characterParam == null)
                {
                    continue;
                }
                if (characterParam.machineryParameter.characterId != machineryId)
                {
                    continue;
                }
                return characterParam.machineryParameter.name;
            }
            // No match gives string.Empty, whereas GetMachineryNameText gives null; callers
            // comparing results must handle both.
            return string.Empty;
        }
        //============================================
        public static string GetAirshipNameText()
        {
            string name = SingletonMonoBehaviour<SaveDataManager>.instance.airshipName;
            // A saved name that is null or empty counts as unset and falls back to the master name
            // for UNIQUE_ID_AIRSHIP_NAME.
            if (!name.IsNullOrEmpty())
            {
                return name;
            }
            return SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(UNIQUE_ID_AIRSHIP_NAME);
        }
        //============================================
        public static string GetItemNameText(string itemId, bool checkNew = false)
        {
            // With checkNew false the master name is returned whether or not ItemManager knows the
            // item.
            if (checkNew)
            {
                Item item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(itemId);
                if (item == null)
                {
                    // An item the ItemManager does not know yields an empty string, not the
                    // question text.
                    return string.Empty;
                }

                // The question text is returned when isNew is false, so on this path only items
                // whose isNew flag is set reveal their name.
                if (!item.isNew)
                {
                    // ？？？
                    return SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_QUESTION);
                }
            }

            return SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(itemId);
        }
        //============================================
        public static string GetItemDescriptionText(string itemId, bool checkNew = false)
        {
            if (checkNew)
            {
                Item item = SingletonMonoBehaviour<ItemManager>.instance.GetItem(itemId);
                if (item == null)
                {
                    return string.Empty;
                }

                if (!item.isNew)
                {
                    // ？？？
                    return SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_QUESTION);
                }
            }
            // Memory items get a generated drop list instead of their master description;
            // CreateMemoryItemDescriptionText is called with checkNew left false because the check
            // above has already run.
            if (ItemCommon.GetCategory(itemId) == ItemCategory.Memory)
            {
                return CreateMemoryItemDescriptionText(itemId);
            }

            return SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(itemId);
        }
        //============================================
        public static string CreateMemoryItemDescriptionText(string itemId, bool checkNew = false)
        {
            if (ItemCommon.GetCategory(itemId) != ItemCategory.Memory)
            {
                // The two methods hand off to each other only for the category the other handles,
                // so a call never bounces back and forth.
                return GetItemDescriptionText(itemId, checkNew);
            }

            string message = string.Empty;

            // データ取得
            MstItemMemoryData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetItemMemoryData(itemId);
            // Missing memory data gives an empty string, without even the header line.
            if (param == null)
            {
                return message;
            }

            // The header comes first, followed by either the no-data line or two rows of names,
            // each row starting on a new line.
            message += SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_ITEM_MEMORY_DROPENEMY);

            string[] enemyIdArray = Common.DelimiterToArray(param.m_enemyId);
            // With no enemy ids the result is header, line break, blank space, the no-data text
            // and a trailing line break.
            if (enemyIdArray == null || enemyIdArray.Length <= 0)
            {
                message += STR_LINE_BREAK + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_BLANK_SPACE);
                message += SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_ITEM_MEMORY_NO_DATA) + STR_LINE_BREAK;
                return message;
            }

            // 表示用配列作成
            int lineNum = 2;
            // Layout is two rows of two names, so lineNum times eachMaxNum gives a limit of four
            // shown enemies.
            int eachMaxNum = 2;
            int enemyMaxNum = lineNum * eachMaxNum;
            List<string> rowsNameArray = new List<string>();
            for (int i = 0; i < enemyIdArray.Length; ++i)
            {
                string enemyId = enemyIdArray[i];
                string name = string.Empty;
                // A drop counts as known only if IsDropedItem finds its bit set in the saved drop
                // record; unknown entries show the gray question text instead of a name.
                if (IsDropedItem(enemyId, itemId))
                {
                    name = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(enemyId);
                    // A separator follows an entry only when another entry exists and its index is
                    // still under four, so the fourth shown name never gets a trailing separator.
                    if (i + 1 < enemyIdArray.Length && i + 1 < enemyMaxNum)
                    {
                        name += SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_READ_POINT);
                    }
                    rowsNameArray.Add(name);
                }
                else
                {
                    // The separator for an unknown entry is added before the closing tag, so it is
                    // gray too.
                    name += TAG_COLOR_TEXT_GRAY;
                    name += SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_QUESTION);
                    if (i + 1 < enemyIdArray.Length && i + 1 < enemyMaxNum)
                    {
                        name += SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_READ_POINT);
                    }
                    name += TAG_COLOR_TEXT_END;
                    rowsNameArray.Add(name);
                }
            }

            // 文字列結合
            string[] displayRowArray = new string[lineNum];
            for (int i = 0; i < displayRowArray.Length; ++i)
            {
                // Every row starts with the blank-space text, so rows line up the same even when
                // they end up empty.
                displayRowArray[i] = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_BLANK_SPACE);
            }

            // j advances after every second entry (i % 2 == 1) and the loop stops once j reaches
            // 2. Example with five ids: row 0 gets entries 0 and 1, row 1 gets entries 2 and 3,
            // and entry 4 is dropped.
            for (int i = 0, j = 0; i < rowsNameArray.Count && j < lineNum; i++)
            {
                displayRowArray[j] += rowsNameArray[i];
                if (i % eachMaxNum == eachMaxNum - 1)
                {
                    j++;
                }
            }

            // Both rows are always written, so two line breaks follow the header even when only
            // one or two enemies exist.
            for (int i = 0; i < displayRowArray.Length; ++i)
            {
                message += STR_LINE_BREAK + displayRowArray[i];
            }

            return message;
        }
        //============================================
        private static bool IsDropedItem(string enemyId, string itemId)
        {
            // An enemy missing from master data counts as not dropped.
            MstEnemyData.Param enemyParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyData(enemyId);
            if (enemyParam == null)
            {
                return false;
            }

            // The enemy's present table lists its possible drops; the saved bit mask read next
            // records which of those entries the player has obtained.
            List<MstPresentData.Param> presentList = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(enemyParam.m_presentId);
            if (presentList == null)
            {
                return false;
            }

            // プラチナドロップ取得状況
            uint platinumDropStatus = SingletonMonoBehaviour<SaveDataManager>.instance.GetEnemyDropItem(enemyId);

            for (int i = 0; i < presentList.Count; ++i)
            {
                // Several present entries may name the same item; any one with its bit set makes
                // the result true.
                if (presentList[i].m_itemId != itemId)
                {
                    continue;
                }

                //n番目を取ったか判断
                int platinumbDrowNum = presentList[i].m_recordId - 1;
                // m_recordId is 1-based; ids outside 1-32 have no bit in a 32-bit uint and are
                // skipped rather than shifted out of range.
                if (platinumbDrowNum < 0 || platinumbDrowNum > 31)
                {
                    continue;
                }

                // Example: m_recordId 3 tests bit 2 (mask 4); a saved status of 5 (binary 101) has
                // that bit, so the drop counts as obtained.
                if ((platinumDropStatus & ((uint)1 << platinumbDrowNum)) != 0)
                {
                    return true;
                }
            }
            return false;
        }
        //============================================
        public static string GetArtifactNameText(string artifactId, bool checkPlaced = false)
        {
            // checkPlaced false always gives the master name; true hides it behind the question
            // text until SaveDataManager reports the artifact as placed.
            if (checkPlaced)
            {
                bool isPlaced = SingletonMonoBehaviour<SaveDataManager>.instance.IsPlacedArtifactId(artifactId);
                if (!isPlaced)
                {
                    return SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_QUESTION);
                }
            }

            return SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(artifactId);
        }
        //============================================
        public static string GetArtifactDescriptionText(string artifactId, bool checkPlaced = false)
        {
            if (checkPlaced)
            {
                bool isPlaced = SingletonMonoBehaviour<SaveDataManager>.instance.IsPlacedArtifactId(artifactId);
                if (!isPlaced)
                {
                    return SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_QUESTION);
                }
            }

            // The area line is appended after the master description; missing artifact data leaves
            // just the description.
            string message = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(artifactId);
            MstArtifactData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData(artifactId);
            if (param != null)
            {
                // m_floorPassiveArea is stored as a number and cast; values other than All and
                // Area add no line.
                switch ((ExcelDefine.FloorPassiveArea)param.m_floorPassiveArea)
                {
                case ExcelDefine.FloorPassiveArea.All:
                    message += STR_LINE_BREAK + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_ARTIFACT_WORLD_TYPE);
                    break;
                case ExcelDefine.FloorPassiveArea.Area:
                    message += STR_LINE_BREAK + SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_ARTIFACT_LOCAL_TYPE);
                    break;
                }
            }

            return message;
        }
        //============================================
        public static List<string> GetPartyInText(List<string> characterIds)
        {
            // One message per id, in input order; an empty list gives an empty result.
            List<string> message = new List<string>();
            for (int i = 0; i < characterIds.Count; ++i)
            {
                message.Add(GetPartyInText(characterIds[i]));
            }
            return message;
        }
        //============================================
        public static string GetPartyInText(string characterId)
        {
            string message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_PARTY_IN);
            // The name replaces every occurrence of TAG_PARTY_IN in the text.
            message = message.Replace(TAG_PARTY_IN, GetPlayerNameText(characterId));
            return message;
        }
        //============================================
        public static List<string> GetPartyOutText(List<string> characterIds)
        {
            List<string> message = new List<string>();
            for (int i = 0; i < characterIds.Count; ++i)
            {
                message.Add(GetPartyOutText(characterIds[i]));
            }
            return message;
        }
        //============================================
        public static string GetPartyOutText(string characterId)
        {
            string message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_PARTY_OUT);
            message = message.Replace(TAG_PARTY_OUT, GetPlayerNameText(characterId));
            return message;
        }
        //============================================
        public static string GetItemObtainText(string presentId)
        {
            // Looks up the present table by id and delegates, so both overloads produce the same
            // wording.
            List<MstPresentData.Param> presentList = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(presentId);
            return GetItemObtainText(presentList);
        }
        //============================================
        public static string GetItemObtainText(List<MstPresentData.Param> presentList)
        {
            // The whole present list replaces the single TAG_PRESENT_LIST tag, so a multi-entry
            // list becomes several lines inside one message.
            string message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_GET_PRESENT_LIST);
            message = message.Replace(TAG_PRESENT_LIST, GetPresentListText(presentList));
            return message;
        }
        //============================================
        public static string GetFishingText(string presentId)
        {
            // Reads its template by the literal id FLD1703 rather than a constant; only
            // TAG_PRESENT_NAME is replaced, with the name looked up from presentId.
            string message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1703");
            string name = string.Empty;

            name = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(presentId);
            message = message.Replace(TAG_PRESENT_NAME, name);
            return message;
        }
        //============================================
        public static string GetFishingText(string presentId, int size)
        {
            // Same as the overload above but with the FLD1704 template, which also takes the size.
            string message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1704");
            string name = string.Empty;

            name = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(presentId);
            message = message.Replace(TAG_PRESENT_NAME, name);
            // size is written with int.ToString, so 35 appears as 35 with no unit; any unit must
            // be part of the template.
            message = message.Replace(TAG_FISH_SIZE, size.ToString());
            return message;
        }
        //============================================
        public static string GetItemObtainFailedText(string presentId)
        {
            List<MstPresentData.Param> presentList = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(presentId);
            return GetItemObtainFailedText(presentList);
        }
        //============================================
        public static string GetItemObtainFailedText(List<MstPresentData.Param> presentList)
        {
            // Same assembly as GetItemObtainText, but with the template for an item that could not
            // be kept.
            string message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_GET_PRESENT_LIST_NG);
            message = message.Replace(TAG_PRESENT_LIST, GetPresentListText(presentList));
            return message;
        }
        //============================================
        private static string GetPresentListText(List<MstPresentData.Param> presentList)
        {
            string message = string.Empty;
            for (int i = 0; i < presentList.Count; ++i)
            {
                // The literal id MONEY marks a money entry: it uses TEXT_KEY_GET_MONEY and fills
                // only the amount, with no name lookup.
                if (presentList[i].m_itemId == "MONEY")
                {
                    string textMoney = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_GET_MONEY);
                    textMoney = textMoney.Replace(TAG_PRESENT_NUM, presentList[i].m_itemNum.ToString());
                    message += textMoney;
                }
                else
                {
                    string textItem = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_GET_ITEM_NAME_AND_NUM);
                    // Other entries get their name from master data by item id and the count from
                    // m_itemNum.
                    textItem = textItem.Replace(TAG_PRESENT_NAME, SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(presentList[i].m_itemId));
                    textItem = textItem.Replace(TAG_PRESENT_NUM, presentList[i].m_itemNum.ToString());
                    message += textItem;
                }
                // Entries are joined by line breaks with none after the last. Example: an item
                // entry with m_itemNum 2 followed by a MONEY entry of 100 gives two lines, the
                // item line then the money line.
                if (i < presentList.Count - 1)
                {
                    message += STR_LINE_BREAK;
                }
            }
            return message;
        }
        //============================================
        public static string GetVoiceNameText(ExcelDefine.RecordVoiceType recordVoiceType)
        {
            // Enum values start at 1 for the first array entry; 0 or negative values give an empty
            // string.
            if ((int)recordVoiceType <= 0)
            {
                return string.Empty;
            }
            // The array holds 81 ids, so valid values run from 1 to 81; value 1 reads index 0 and
            // value 81 index 80, and a larger value throws IndexOutOfRangeException.
            string textId = m_voiceNameTextIdArray[(int)recordVoiceType - 1];
            return SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(textId);
        }
        //============================================
        public static string GetUniqueItemPossessionNumText(ItemCategory itemCategory)
        {
            // Only categories that ItemCommon.IsUnique accepts are counted; for any other category
            // the text is empty.
            if (!ItemCommon.IsUnique(itemCategory))
            {
                return string.Empty;
            }

            int possessionNum = 0;
            List<Item> itemList = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(itemCategory);
            for (int i = 0; i < itemList.Count; ++i)
            {
                Item item = itemList[i];
                // Each item's category is checked again, so only exact matches of the requested
                // category are counted.
                if (item.category != itemCategory)
                {
                    continue;
                }
                // Items held by a character are skipped when that character exists and is out of
                // the party; unheld items and items whose holder has no parameters are counted.
                if (!item.characterId.IsNullOrEmpty())
                {
                    PlayerParameter player = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(item.characterId);
                    if (player != null && !player.isPartyIn)
                    {
                        continue;
                    }
                }
                ++possessionNum;
            }
            // Returned as a plain decimal string, so a count of 12 gives 12.
            return possessionNum.ToString();
        }
        //============================================
        public static string GetUniqueItemPossessionMaxText(ItemCategory itemCategory)
        {
            if (!ItemCommon.IsUnique(itemCategory))
            {
                return string.Empty;
            }

            int possessionMax = 0;
            MstGlobalItemData.Param itemParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalItemData();
            // Only Weapon, Guard, Spritnite and Valuable have a master maximum; any other unique
            // category starts from 0.
            switch (itemCategory)
            {
            case ItemCategory.Weapon:
                possessionMax = itemParam.m_weaponPossessionMax;
                break;
            case ItemCategory.Guard:
                possessionMax = itemParam.m_guardPossessionMax;
                break;
            case ItemCategory.Spritnite:
                possessionMax = itemParam.m_spritnitePossessionMax;
                break;
            case ItemCategory.Valuable:
                possessionMax = itemParam.m_valuablePossessionMax;
                break;
            }
            // The maximum shrinks by one for each item held by an out-of-party character, the same
            // filter GetUniqueItemPossessionNumText uses, so those items drop out of both numbers.
            // Example: a weapon maximum of 300 with 4 weapons held by absent members gives 296.
            List<Item> itemList = SingletonMonoBehaviour<ItemManager>.instance.GetItemList(itemCategory);
            for (int i = 0; i < itemList.Count; ++i)
            {
                Item item = itemList[i];
                if (item.category != itemCategory)
                {
                    continue;
                }
                if (!item.characterId.IsNullOrEmpty())
                {
                    PlayerParameter player = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(item.characterId);
                    if (player != null && !player.isPartyIn)
                    {
                        --possessionMax;
                    }
                }
            }
            return possessionMax.ToString();
        }
        //============================================
        public static string GetColorTextTag(string tag)
        {
            string message = string.Empty;
            // Matches exact head strings only; TAG_PLAYER_HEAD and TAG_CHARACTER_HEAD share the
            // character color, and any other input gives an empty string.
            switch (tag)
            {
            case TAG_PLAYER_HEAD:
            case TAG_CHARACTER_HEAD:
                message = TAG_COLOR_TEXT_CHARACTER;
                break;
            case TAG_ITEM_HEAD:
                message = TAG_COLOR_TEXT_ITEM;
                break;
            case TAG_FLOOR_HEAD:
                message = TAG_COLOR_TEXT_FLOOR;
                break;
            }
            return message;
        }
        //============================================
        public static void SetColor(this Text text, ColorType type)
        {
            // Extension method on Text; the color is replaced outright, alpha included, and every
            // preset here is fully opaque.
            switch (type)
            {
            case ColorType.Black:
                text.color = COLOR_BLACK;
                break;
            case ColorType.White:
                text.color = COLOR_WHITE;
                break;
            case ColorType.Gray:
                text.color = COLOR_GRAY;
                break;
            case ColorType.Blue:
                text.color = COLOR_BLUE;
                break;
            case ColorType.Cyan:
                text.color = COLOR_CYAN;
                break;
            case ColorType.Red:
                text.color = COLOR_RED;
                break;
            case ColorType.SelectTab:
                text.color = COLOR_SELECT_TAB;
                break;
            }
        }
        //============================================
        public static void SetColor(Image image, ColorType type, float alpha)
        {
            // This overload is not an extension; it applies the preset through the two-argument
            // extension, then rebuilds the color keeping red, green and blue and replacing alpha.
            // Example: ColorType.Red with alpha 0.5 gives (1, 0, 0, 0.5).
            SetColor(image, type);
            image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
        }
        //============================================
        public static void SetColor(this Image image, ColorType type)
        {
            // Same mapping as the Text version; the two switches must list the same ColorType
            // cases to keep text and images in step.
            switch (type)
            {
            case ColorType.Black:
                image.color = COLOR_BLACK;
                break;
            case ColorType.White:
                image.color = COLOR_WHITE;
                break;
            case ColorType.Gray:
                image.color = COLOR_GRAY;
                break;
            case ColorType.Blue:
                image.color = COLOR_BLUE;
                break;
            case ColorType.Cyan:
                image.color = COLOR_CYAN;
                break;
            case ColorType.Red:
                image.color = COLOR_RED;
                break;
            case ColorType.SelectTab:
                image.color = COLOR_SELECT_TAB;
                break;
            }
        }
        //============================================
        public static string GetButtonText(KeyConfig keyConfig, RuntimePlatform platform)
        {
            // With the keyboard guide option on, pad buttons are first swapped for keyboard
            // counterparts, such as Circle to KeySpace and Start to Key1; KeyConfig values not
            // listed pass through unchanged.
            if(SingletonMonoBehaviour<SaveDataManager>.instance.GetSystemConfig().m_isKeyboardGuide)
            {
                switch(keyConfig)
                {
                case KeyConfig.Circle:
                    keyConfig = KeyConfig.KeySpace;
                    break;
                case KeyConfig.Cross:
                    keyConfig = KeyConfig.KeyK;
                    break;
                case KeyConfig.Square:
                    keyConfig = KeyConfig.KeyH;
                    break;
                case KeyConfig.Triangle:
                    keyConfig = KeyConfig.KeyJ;
                    break;
                case KeyConfig.L1:
                    keyConfig = KeyConfig.KeyU;
                    break;
                case KeyConfig.R1:
                    keyConfig = KeyConfig.KeyI;
                    break;
                case KeyConfig.L2:
                    keyConfig = KeyConfig.KeyY;
                    break;
                case KeyConfig.R2:
                    keyConfig = KeyConfig.KeyO;
                    break;
                case KeyConfig.Start:
                    keyConfig = KeyConfig.Key1;
                    break;
                }
            }

            string message = string.Empty;
            // Invalid stays when the KeyConfig has no case below, and then all three text ids stay
            // empty.
            InputDeviceManager.KeyMap key = InputDeviceManager.KeyMap.Invalid;
            // Each KeyConfig is resolved through GameManager's current binding, so the guide text
            // follows the player's key assignment rather than the KeyConfig name.
            switch (keyConfig)
            {
            case KeyConfig.Circle:
                key = SingletonMonoBehaviour<GameManager>.instance.GetCircle(); break;
            case KeyConfig.Cross:
                key = SingletonMonoBehaviour<GameManager>.instance.GetCross(); break;
            case KeyConfig.Square:
                key = SingletonMonoBehaviour<GameManager>.instance.GetSquare(); break;
            case KeyConfig.Triangle:
                key = SingletonMonoBehaviour<GameManager>.instance.GetTriangle(); break;
            case KeyConfig.R1:
                key = SingletonMonoBehaviour<GameManager>.instance.GetR1(); break;
            case KeyConfig.R2:
                key = SingletonMonoBehaviour<GameManager>.instance.GetR2(); break;
            case KeyConfig.L1:
                key = SingletonMonoBehaviour<GameManager>.instance.GetL1(); break;
            case KeyConfig.L2:
                key = SingletonMonoBehaviour<GameManager>.instance.GetL2(); break;
            case KeyConfig.Start:
                key = SingletonMonoBehaviour<GameManager>.instance.GetStart(); break;
            case KeyConfig.KeyW:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyW(); break;
            case KeyConfig.KeyD:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyD(); break;
            case KeyConfig.KeyA:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyA(); break;
            case KeyConfig.KeyS:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyS(); break;
            case KeyConfig.KeySpace:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeySpace(); break;
            case KeyConfig.KeyK:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyK(); break;
            case KeyConfig.KeyJ:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyJ(); break;
            case KeyConfig.KeyH:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyH(); break;
            case KeyConfig.KeyI:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyI(); break;
            case KeyConfig.KeyU:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyU(); break;
            case KeyConfig.KeyO:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyO(); break;
            case KeyConfig.KeyY:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyY(); break;
            case KeyConfig.Key1:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKey1(); break;
            case KeyConfig.KeyM:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyM(); break;
            case KeyConfig.KeyN:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyN(); break;
            case KeyConfig.KeyP:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyP(); break;
            }

            // Pad buttons fill all three platform ids; keyboard keys fill only defaultText, so on
            // RuntimePlatform.WiiU or RuntimePlatform.PS4 a keyboard binding passes an empty id to
            // the text lookup.
            string nxText = string.Empty;
            string ps4Text = string.Empty;
            string defaultText = string.Empty;
            switch (key)
            {
            case InputDeviceManager.KeyMap.Circle:
                nxText = TEXT_KEY_BUTTON_NX_CIRCLE;
                ps4Text = TEXT_KEY_BUTTON_PS4_CIRCLE;
                defaultText = TEXT_KEY_BUTTON_DEFAULT_CIRCLE;
                break;
            case InputDeviceManager.KeyMap.Cross:
                nxText = TEXT_KEY_BUTTON_NX_CROSS;
                ps4Text = TEXT_KEY_BUTTON_PS4_CROSS;
                defaultText = TEXT_KEY_BUTTON_DEFAULT_CROSS;
                break;
            case InputDeviceManager.KeyMap.Square:
                nxText = TEXT_KEY_BUTTON_NX_SQUARE;
                ps4Text = TEXT_KEY_BUTTON_PS4_SQUARE;
                defaultText = TEXT_KEY_BUTTON_DEFAULT_SQUARE;
                break;
            case InputDeviceManager.KeyMap.Triangle:
                nxText = TEXT_KEY_BUTTON_NX_TRIANGLE;
                ps4Text = TEXT_KEY_BUTTON_PS4_TRIANGLE;
                defaultText = TEXT_KEY_BUTTON_DEFAULT_TRIANGLE;
                break;
            case InputDeviceManager.KeyMap.R1:
                nxText = TEXT_KEY_BUTTON_NX_R1;
                ps4Text = TEXT_KEY_BUTTON_PS4_R1;
                defaultText = TEXT_KEY_BUTTON_DEFAULT_R1;
                break;
            case InputDeviceManager.KeyMap.R2:
                nxText = TEXT_KEY_BUTTON_NX_R2;
                ps4Text = TEXT_KEY_BUTTON_PS4_R2;
                defaultText = TEXT_KEY_BUTTON_DEFAULT_R2;
                break;
            case InputDeviceManager.KeyMap.L1:
                nxText = TEXT_KEY_BUTTON_NX_L1;
                ps4Text = TEXT_KEY_BUTTON_PS4_L1;
                defaultText = TEXT_KEY_BUTTON_DEFAULT_L1;
                break;
            case InputDeviceManager.KeyMap.L2:
                nxText = TEXT_KEY_BUTTON_NX_L2;
                ps4Text = TEXT_KEY_BUTTON_PS4_L2;
                defaultText = TEXT_KEY_BUTTON_DEFAULT_L2;
                break;
            case InputDeviceManager.KeyMap.Start:
                nxText = TEXT_KEY_BUTTON_NX_START;
                ps4Text = TEXT_KEY_BUTTON_PS4_START;
                defaultText = TEXT_KEY_BUTTON_DEFAULT_START;
                break;
            case InputDeviceManager.KeyMap.KeyA:
                defaultText = TEXT_KEY_KEYBOARD_A;
                break;
            case InputDeviceManager.KeyMap.KeyB:
                defaultText = TEXT_KEY_KEYBOARD_B;
                break;
            case InputDeviceManager.KeyMap.KeyC:
                defaultText = TEXT_KEY_KEYBOARD_C;
                break;
            case InputDeviceManager.KeyMap.KeyD:
                defaultText = TEXT_KEY_KEYBOARD_D;
                break;
            case InputDeviceManager.KeyMap.KeyE:
                defaultText = TEXT_KEY_KEYBOARD_E;
                break;
            case InputDeviceManager.KeyMap.KeyF:
                defaultText = TEXT_KEY_KEYBOARD_F;
                break;
            case InputDeviceManager.KeyMap.KeyG:
                defaultText = TEXT_KEY_KEYBOARD_G;
                break;
            case InputDeviceManager.KeyMap.KeyH:
                defaultText = TEXT_KEY_KEYBOARD_H;
                break;
            case InputDeviceManager.KeyMap.KeyI:
                defaultText = TEXT_KEY_KEYBOARD_I;
                break;
            case InputDeviceManager.KeyMap.KeyJ:
                defaultText = TEXT_KEY_KEYBOARD_J;
                break;
            case InputDeviceManager.KeyMap.KeyK:
                defaultText = TEXT_KEY_KEYBOARD_K;
                break;
            case InputDeviceManager.KeyMap.KeyL:
                defaultText = TEXT_KEY_KEYBOARD_L;
                break;
            case InputDeviceManager.KeyMap.KeyM:
                defaultText = TEXT_KEY_KEYBOARD_M;
                break;
            case InputDeviceManager.KeyMap.KeyN:
                defaultText = TEXT_KEY_KEYBOARD_N;
                break;
            case InputDeviceManager.KeyMap.KeyO:
                defaultText = TEXT_KEY_KEYBOARD_O;
                break;
            case InputDeviceManager.KeyMap.KeyP:
                defaultText = TEXT_KEY_KEYBOARD_P;
                break;
            case InputDeviceManager.KeyMap.KeyQ:
                defaultText = TEXT_KEY_KEYBOARD_Q;
                break;
            case InputDeviceManager.KeyMap.KeyR:
                defaultText = TEXT_KEY_KEYBOARD_R;
                break;
            case InputDeviceManager.KeyMap.KeyS:
                defaultText = TEXT_KEY_KEYBOARD_S;
                break;
            case InputDeviceManager.KeyMap.KeyT:
                defaultText = TEXT_KEY_KEYBOARD_T;
                break;
            case InputDeviceManager.KeyMap.KeyU:
                defaultText = TEXT_KEY_KEYBOARD_U;
                break;
            case InputDeviceManager.KeyMap.KeyV:
                defaultText = TEXT_KEY_KEYBOARD_V;
                break;
            case InputDeviceManager.KeyMap.KeyW:
                defaultText = TEXT_KEY_KEYBOARD_W;
                break;
            case InputDeviceManager.KeyMap.KeyX:
                defaultText = TEXT_KEY_KEYBOARD_X;
                break;
            case InputDeviceManager.KeyMap.KeyY:
                defaultText = TEXT_KEY_KEYBOARD_Y;
                break;
            case InputDeviceManager.KeyMap.KeyZ:
                defaultText = TEXT_KEY_KEYBOARD_Z;
                break;
            case InputDeviceManager.KeyMap.KeySpace:
                defaultText = TEXT_KEY_KEYBOARD_SPACE;
                break;
            case InputDeviceManager.KeyMap.Key0:
                defaultText = TEXT_KEY_KEYBOARD_0;
                break;
            case InputDeviceManager.KeyMap.Key1:
                defaultText = TEXT_KEY_KEYBOARD_1;
                break;
            case InputDeviceManager.KeyMap.Key2:
                defaultText = TEXT_KEY_KEYBOARD_2;
                break;
            case InputDeviceManager.KeyMap.Key3:
                defaultText = TEXT_KEY_KEYBOARD_3;
                break;
            case InputDeviceManager.KeyMap.Key4:
                defaultText = TEXT_KEY_KEYBOARD_4;
                break;
            case InputDeviceManager.KeyMap.Key5:
                defaultText = TEXT_KEY_KEYBOARD_5;
                break;
            case InputDeviceManager.KeyMap.Key6:
                defaultText = TEXT_KEY_KEYBOARD_6;
                break;
            case InputDeviceManager.KeyMap.Key7:
                defaultText = TEXT_KEY_KEYBOARD_7;
                break;
            case InputDeviceManager.KeyMap.Key8:
                defaultText = TEXT_KEY_KEYBOARD_8;
                break;
            case InputDeviceManager.KeyMap.Key9:
                defaultText = TEXT_KEY_KEYBOARD_9;
                break;
            }

            // The platform comes from the parameter, not from GameManager, so callers can ask for
            // another platform's wording; RuntimePlatform.WiiU takes the NX ids,
            // RuntimePlatform.PS4 the PS4 ids, and every other value the default ids.
            switch (platform)
            {
            case RuntimePlatform.WiiU:
                message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(nxText);
                break;
            case RuntimePlatform.PS4:
                message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(ps4Text);
                break;
            default:
                message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(defaultText);
                break;
            }

            // Example: with the guide on and platform WindowsPlayer, Cross becomes KeyK; if
            // GetKeyK returns KeyMap.KeyK, the result is the text for TEXT_KEY_KEYBOARD_K.
            return message;
        }
        //============================================
        public static string GetButtonTextR3()
        {
            // The keyboard guide check comes first and returns the control-key text, so no
            // platform text is read in that mode.
            if (SingletonMonoBehaviour<SaveDataManager>.instance.GetSystemConfig().m_isKeyboardGuide)
            {
                return SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_KEYBOARD_CONTROL);
            }

            string message;
            // Unlike GetButtonText, the platform here is GameManager's runtimePlatform, so a
            // caller cannot request another platform's R3 label.
            switch(SingletonMonoBehaviour<GameManager>.instance.runtimePlatform)
            {
            case RuntimePlatform.WiiU:
                message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_BUTTON_NX_R3); break;
            case RuntimePlatform.PS4:
                message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_BUTTON_PS4_R3); break;
            default:
                message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_BUTTON_DEFAULT_R3); break;
            }
            return message;
        }
        //============================================
        public static string GetStoreText(RuntimePlatform platform)
        {
            string message = string.Empty;
            // RuntimePlatform.WiiU, PS4, IPhonePlayer and Android each have their own key; every
            // other platform uses TEXT_KEY_STORE_PC.
            switch(platform)
            {
            case RuntimePlatform.WiiU:
                message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_STORE_NX);
                break;
            case RuntimePlatform.PS4:
                message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_STORE_PS4);
                break;
            case RuntimePlatform.IPhonePlayer:
                message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_STORE_IOS);
                break;
            case RuntimePlatform.Android:
                message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_STORE_ANDROID);
                break;
            default:
                message = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_STORE_PC);
                break;
            }
            return message;
        }
        //============================================
        public static string GetOpenKeyConfigTextKey(RuntimePlatform platform)
        {
            // Returns a text key, not text; the caller still has to look it up, for example with
            // GetStaticTextData.
            string message = string.Empty;
            switch(platform)
            {
            case RuntimePlatform.PS4:
                message = TEXT_KEY_HELP_OPEN_KEY_CONFIG_PS4;
                break;
            default:
                message = TEXT_KEY_HELP_OPEN_KEY_CONFIG;
                break;
            }
            return message;
        }
        //============================================
        public static List<string> SplitMessage(string message, string[] separator = null)
        {
            List<string> retMessageList = new List<string>();
            // Null or empty input gives a list holding one empty string, so callers always get at
            // least one page.
            if (message.IsNullOrEmpty())
            {
                retMessageList.Add(string.Empty);
                return retMessageList;
            }

            if(separator == null)
            {
                // Default separators are two line feeds or two CRLF pairs, so single line breaks
                // stay inside a page.
                separator = new string[] { STR_LINE_BREAK + STR_LINE_BREAK, "\r\n\r\n" };
            }
            // StringSplitOptions.None keeps empty pieces and leftovers: a\n\n\n\nb splits into a,
            // an empty string and b, while a\n\n\nb gives a and \nb.
            retMessageList.AddRange(message.Split(separator, System.StringSplitOptions.None));
            return retMessageList;
        }
        //============================================
        //============================================
        public static Sprite GetIconSprite(UiFieldIconType type)
        {
            string spriteName = string.Empty;

            switch (type)
            {
            case UiFieldIconType.Access:
                spriteName = FIELD_ICON_SPRITE_ACCESS;
                break;
            case UiFieldIconType.Scan_Red:
                spriteName = FIELD_ICON_SPRITE_SCAN_RED;
                break;
            case UiFieldIconType.Scan_Yellow:
                spriteName = FIELD_ICON_SPRITE_SCAN_YELLOW;
                break;
            case UiFieldIconType.Scan_Blue:
                spriteName = FIELD_ICON_SPRITE_SCAN_BLUE;
                break;
            }
            // An unlisted value reaches GetResidentSprite with an empty name; every icon helper
            // here ends in the resident sprite set on UiManager.
            return SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(spriteName);
        }
        //============================================
        public static Sprite GetFaceImageSprite(string characterID)
        {
            string spriteName = string.Empty;

            // Character ids CP_0001 to CP_0009 each map to a face; any other id leaves the sprite
            // name empty.
            switch (characterID)
            {
            case "CP_0001":
                spriteName = SPRITE_FACE_IMAGE_0001;
                break;
            case "CP_0002":
                spriteName = SPRITE_FACE_IMAGE_0002;
                break;
            case "CP_0003":
                spriteName = SPRITE_FACE_IMAGE_0003;
                break;
            case "CP_0004":
                spriteName = SPRITE_FACE_IMAGE_0004;
                break;
            case "CP_0005":
                spriteName = SPRITE_FACE_IMAGE_0005;
                break;
            case "CP_0006":
                spriteName = SPRITE_FACE_IMAGE_0006;
                break;
            case "CP_0007":
                spriteName = SPRITE_FACE_IMAGE_0007;
                break;
            case "CP_0008":
                // CP_0008's face depends on save progress: after EventValue.GAME_CLEAR becomes
                // positive the _2 image is used, before that the _1 image.
                if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue((int)EventValue.GAME_CLEAR) > 0)
                {
                    spriteName = SPRITE_FACE_IMAGE_0008_2;
                }
                else
                {
                    spriteName = SPRITE_FACE_IMAGE_0008_1;
                }
                break;
            case "CP_0009":
                spriteName = SPRITE_FACE_IMAGE_0009;
                break;
            }
            return SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(spriteName);
        }
        //============================================
        public static Sprite GetMachineryFaceImageSprite(string characterID)
        {
            string spriteName = string.Empty;
            // Same id set as GetFaceImageSprite but without a game-clear variant for CP_0008.
            switch (characterID)
            {
            case "CP_0001":
                spriteName = SPRITE_MACHINERY_FACE_IMAGE_0001;
                break;
            case "CP_0002":
                spriteName = SPRITE_MACHINERY_FACE_IMAGE_0002;
                break;
            case "CP_0003":
                spriteName = SPRITE_MACHINERY_FACE_IMAGE_0003;
                break;
            case "CP_0004":
                spriteName = SPRITE_MACHINERY_FACE_IMAGE_0004;
                break;
            case "CP_0005":
                spriteName = SPRITE_MACHINERY_FACE_IMAGE_0005;
                break;
            case "CP_0006":
                spriteName = SPRITE_MACHINERY_FACE_IMAGE_0006;
                break;
            case "CP_0007":
                spriteName = SPRITE_MACHINERY_FACE_IMAGE_0007;
                break;
            case "CP_0008":
                spriteName = SPRITE_MACHINERY_FACE_IMAGE_0008;
                break;
            case "CP_0009":
                spriteName = SPRITE_MACHINERY_FACE_IMAGE_0009;
                break;
            }
            return SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(spriteName);
        }
        //============================================
        public static Sprite GetFaceIconSprite(string characterID)
        {
            string spriteName = string.Empty;
            switch (characterID)
            {
            case "CP_0001":
                spriteName = SPRITE_FACE_ICON_0001;
                break;
            case "CP_0002":
                spriteName = SPRITE_FACE_ICON_0002;
                break;
            case "CP_0003":
                spriteName = SPRITE_FACE_ICON_0003;
                break;
            case "CP_0004":
                spriteName = SPRITE_FACE_ICON_0004;
                break;
            case "CP_0005":
                spriteName = SPRITE_FACE_ICON_0005;
                break;
            case "CP_0006":
                spriteName = SPRITE_FACE_ICON_0006;
                break;
            case "CP_0007":
                spriteName = SPRITE_FACE_ICON_0007;
                break;
            case "CP_0008":
                // For CP_0008 the icon is _1 when EventValue.GAME_CLEAR is positive and _2
                // otherwise.
                if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue((int)EventValue.GAME_CLEAR) > 0)
                {
                    spriteName = SPRITE_FACE_ICON_0008_1;
                }
                else
                {
                    spriteName = SPRITE_FACE_ICON_0008_2;
                }
                break;
            case "CP_0009":
                spriteName = SPRITE_FACE_ICON_0009;
                break;
            }
            return SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(spriteName);
        }
        //============================================
        public static Sprite GetItemIconSprite(string itemID)
        {
            string spriteName = string.Empty;
            // The category is derived from the id alone through ItemCommon.GetCategory, then some
            // categories consult master data for a finer icon.
            ItemCategory category = ItemCommon.GetCategory(itemID);

            switch (category)
            {
            case ItemCategory.Spritnite:
                {
                    // Spritnite with master data delegates to GetSpritniteItemIconSprite by its
                    // spritnite category and returns directly; without data the generic spritnite
                    // icon is used.
                    MstItemSpritniteData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetItemSpritniteData(itemID);
                    if (param == null)
                    {
                        spriteName = SPRITE_ITEM_ICON_SPRITNITE;
                    }
                    else
                    {
                        return GetSpritniteItemIconSprite((ExcelDefine.SpritniteCategory)param.m_spritniteCategory);
                    }
                }
                break;
            case ItemCategory.Memory:
                spriteName = SPRITE_ITEM_ICON_MEMORY;
                break;
            case ItemCategory.Weapon:
                {
                    // Weapons with master data show the icon of the character named in
                    // m_characterId; without data the generic weapon icon is used, which is the
                    // same name as SPRITE_WEAPON_ICON_SWORD.
                    MstItemWeaponData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetItemWeaponData(itemID);
                    if (param == null)
                    {
                        spriteName = SPRITE_ITEM_ICON_WEAPON;
                    }
                    else
                    {
                        return GetWeaponItemIconSprite(param.m_characterId);
                    }
                }
                break;
            case ItemCategory.Guard:
                spriteName = SPRITE_GUARD_ICON_BODY;
                break;
            case ItemCategory.Consumption:
                {
                    // A fresh ItemConsumptionParameter is initialized from the id just to read
                    // isFoodItem; food gets the food icon, other consumables the general one.
                    ItemConsumptionParameter param = new ItemConsumptionParameter();
                    param.Initialize(itemID);
                    if (param != null && param.isFoodItem)
                    {
                        spriteName = SPRITE_ITEM_ICON_FOOD;
                    }
                    else
                    {
                        spriteName = SPRITE_ITEM_ICON_CONSUMPTION;
                    }
                }
                break;
            case ItemCategory.Material:
                spriteName = SPRITE_ITEM_ICON_STRENGTHENING;
                break;
            case ItemCategory.Ingredient:
                {
                    // Ingredients start from the generic ingredient icon and switch to a type icon
                    // by m_ingredientType; an unlisted type keeps the generic one.
                    spriteName = SPRITE_ITEM_ICON_INGREDIENT;
                    MstItemMaterialData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetItemMaterialData(itemID);
                    switch ((ExcelDefine.IngredientType)param.m_ingredientType)
                    {
                    case ExcelDefine.IngredientType.Fish:
                        spriteName = SPRITE_INGREDIENT_FISH;
                        break;
                    case ExcelDefine.IngredientType.Mushroom:
                        spriteName = SPRITE_INGREDIENT_MUSHROOM;
                        break;
                    case ExcelDefine.IngredientType.Vegetables:
                        spriteName = SPRITE_INGREDIENT_VEGETABLES;
                        break;
                    case ExcelDefine.IngredientType.Meat:
                        spriteName = SPRITE_INGREDIENT_MEAT;
                        break;
                    case ExcelDefine.IngredientType.Seasoning:
                        spriteName = SPRITE_INGREDIENT_SEASONING;
                        break;
                    }
                }
                break;
            case ItemCategory.Valuable:
                spriteName = SPRITE_ITEM_ICON_VALUABLE;
                break;
            // Money has its own icon here, though GetItemCategoryIconSprite has no Money case.
            case ItemCategory.Money:
                spriteName = SPRITE_ITEM_ICON_MONEY;
                break;
            }
            return SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(spriteName);
        }
        //============================================
        public static Sprite GetItemCategoryIconSprite(ItemCategory category)
        {
            string spriteName = string.Empty;
            switch (category)
            {
            // Category icons ignore master data, so every spritnite or weapon shows one generic
            // icon regardless of kind or owner.
            case ItemCategory.Spritnite:
                spriteName = SPRITE_ITEM_ICON_SPRITNITE;
                break;
            case ItemCategory.Memory:
                spriteName = SPRITE_ITEM_ICON_MEMORY;
                break;
            case ItemCategory.Weapon:
                spriteName = SPRITE_ITEM_ICON_WEAPON;
                break;
            case ItemCategory.Guard:
                // SPRITE_ITEM_ICON_GUARD holds the same name as SPRITE_GUARD_ICON_BODY, so guard
                // icons match those from GetItemIconSprite.
                spriteName = SPRITE_ITEM_ICON_GUARD;
                break;
            case ItemCategory.Consumption:
                spriteName = SPRITE_ITEM_ICON_CONSUMPTION;
                break;
            case ItemCategory.Material:
                spriteName = SPRITE_ITEM_ICON_STRENGTHENING;
                break;
            case ItemCategory.Ingredient:
                spriteName = SPRITE_ITEM_ICON_INGREDIENT;
                break;
            case ItemCategory.Valuable:
                spriteName = SPRITE_ITEM_ICON_VALUABLE;
                break;
            }
            return SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(spriteName);
        }
        //============================================
        public static Sprite GetEquipmentItemIconSprite(EquipmentIndex equipmentIndex, string characterId)
        {
            // Only the Weapon slot varies by character; every other EquipmentIndex gets the body
            // guard icon.
            switch (equipmentIndex)
            {
            case EquipmentIndex.Weapon:
                return GetWeaponItemIconSprite(characterId);
            default:
                return SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(SPRITE_GUARD_ICON_BODY);
            }
        }
        //============================================
        public static Sprite GetWeaponItemIconSprite(string characterId)
        {
            string spriteName = string.Empty;
            // Keyed on the wielder, so every weapon of one character shares an icon; ids outside
            // CP_0001 to CP_0009 give an empty name.
            switch (characterId)
            {
            case "CP_0001":
                spriteName = SPRITE_WEAPON_ICON_SWORD;
                break;
            case "CP_0002":
                spriteName = SPRITE_WEAPON_ICON_FUNNEL;
                break;
            case "CP_0003":
                spriteName = SPRITE_WEAPON_ICON_FIST;
                break;
            case "CP_0004":
                spriteName = SPRITE_WEAPON_ICON_SPEAR;
                break;
            case "CP_0005":
                spriteName = SPRITE_WEAPON_ICON_BOW;
                break;
            case "CP_0006":
                spriteName = SPRITE_WEAPON_ICON_HUMMER;
                break;
            case "CP_0007":
                spriteName = SPRITE_WEAPON_ICON_GUN;
                break;
            case "CP_0008":
                spriteName = SPRITE_WEAPON_ICON_SABER;
                break;
            case "CP_0009":
                spriteName = SPRITE_WEAPON_ICON_CROSSBOW;
                break;
            }
            return SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(spriteName);
        }
        //============================================
        public static Sprite GetSpritniteItemIconSprite(ExcelDefine.SpritniteCategory spritniteCategory)
        {
            string spriteName = string.Empty;
            switch (spritniteCategory)
            {
            case ExcelDefine.SpritniteCategory.Command:
                spriteName = SPRITE_SPRITNITE_COMMAND;
                break;
            case ExcelDefine.SpritniteCategory.Counter:
                spriteName = SPRITE_SPRITNITE_COUNTER;
                break;
            case ExcelDefine.SpritniteCategory.Setsuna:
                spriteName = SPRITE_SPRITNITE_SETSUNA;
                break;
            }
            return SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(spriteName);
        }
        //============================================
        public static Sprite GetSkillIconSprite(string skillID)
        {
            string spriteName = string.Empty;

            // Every skill starts with the common skill icon; skills listed in an original command
            // table switch to the machinery record icon.
            spriteName = SPRITE_SKILL_ICON;
            if (IsSkillMachinery(skillID))
            {
                spriteName = SPRITE_SKILL_MACHINERY;
            }
            return SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(spriteName);
        }
        /// <summary>
        /// Searches the eight original command tables in order 0101 to 0801 and stops at the first
        /// hit; an id that matches nowhere reads every row of all eight lists on each call.
        /// </summary>
        private static bool IsSkillMachinery(string skillID)
        {
            List<MstOriginalCommand0101Data.Param> originalCommand0101 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0101DataList();
            if ((originalCommand0101.FindIndex(x => (x.m_id == skillID))) >= 0)
            {
                return true;
            }
            List<MstOriginalCommand0201Data.Param> originalCommand0201 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0201DataList();
            if ((originalCommand0201.FindIndex(x => (x.m_id == skillID))) >= 0)
            {
                return true;
            }
            List<MstOriginalCommand0301Data.Param> originalCommand0301 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0301DataList();
            if ((originalCommand0301.FindIndex(x => (x.m_id == skillID))) >= 0)
            {
                return true;
            }
            List<MstOriginalCommand0401Data.Param> originalCommand0401 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0401DataList();
            // Table 0401 also matches a row whose m_enchantAttackId equals the id, not only its
            // m_id.
            if ((originalCommand0401.FindIndex(x => (x.m_id == skillID || x.m_enchantAttackId == skillID))) >= 0)
            {
                return true;
            }
            List<MstOriginalCommand0501Data.Param> originalCommand0501 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0501DataList();
            if ((originalCommand0501.FindIndex(x => (x.m_id == skillID))) >= 0)
            {
                return true;
            }
            List<MstOriginalCommand0601Data.Param> originalCommand0601 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0601DataList();
            if ((originalCommand0601.FindIndex(x => (x.m_id == skillID))) >= 0)
            {
                return true;
            }
            List<MstOriginalCommand0701Data.Param> originalCommand0701 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0701DataList();
            if ((originalCommand0701.FindIndex(x => (x.m_id == skillID))) >= 0)
            {
                return true;
            }
            List<MstOriginalCommand0801Data.Param> originalCommand0801 = SingletonMonoBehaviour<MasterDataManager>.instance.GetOriginalCommand0801DataList();
            if ((originalCommand0801.FindIndex(x => (x.m_id == skillID))) >= 0)
            {
                return true;
            }
            return false;
        }
        //============================================
        public static Sprite GetBuffDebuffIconSprite(string id)
        {
            string spriteName = string.Empty;
            switch (id)
            {
            case DEBUFF_POISON:
            case DEBUFF_BURN:
                spriteName = SPRITE_DEBUFF_SLIP;
                break;
            case DEBUFF_PALSY:
                spriteName = SPRITE_DEBUFF_PALSY;
                break;
            case DEBUFF_SEALED:
                spriteName = SPRITE_DEBUFF_SEALED;
                break;
            }
            return SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(spriteName);
        }
        //============================================
        public static Sprite GetMenuIconSprite(UiCampMenuWindowTop.MenuButton menu)
        {
            string spriteName = string.Empty;
            switch (menu)
            {
            case UiCampMenuWindowTop.MenuButton.Status:
                spriteName = SPRITE_MENU_ICON_STATUS;
                break;
            case UiCampMenuWindowTop.MenuButton.Item:
                spriteName = SPRITE_MENU_ICON_ITEM;
                break;
            case UiCampMenuWindowTop.MenuButton.Skill:
                spriteName = SPRITE_MENU_ICON_SKILL;
                break;
            case UiCampMenuWindowTop.MenuButton.Equipment:
                spriteName = SPRITE_MENU_ICON_EQUIPMENT;
                break;
            case UiCampMenuWindowTop.MenuButton.Party:
                spriteName = SPRITE_MENU_ICON_PARTY;
                break;
            case UiCampMenuWindowTop.MenuButton.Memory:
                spriteName = SPRITE_MENU_ICON_MEMORY;
                break;
            case UiCampMenuWindowTop.MenuButton.Record:
                spriteName = SPRITE_MENU_ICON_RECORD;
                break;
            case UiCampMenuWindowTop.MenuButton.Config:
                spriteName = SPRITE_MENU_ICON_CONFIG;
                break;
            case UiCampMenuWindowTop.MenuButton.Save:
                spriteName = SPRITE_MENU_ICON_SAVE;
                break;
            }
            // Menu buttons without an icon get null before any sprite lookup, so the
            // missing-sprite assert below fires only for mapped buttons.
            if (spriteName.IsNullOrEmpty())
            {
                return null;
            }
            Sprite sprite = SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(spriteName);
            // Debug.Assert only reports; the method still returns the null sprite, and in builds
            // without UNITY_ASSERTIONS the assert is stripped.
            if (sprite == null)
            {
                Debug.Assert(false, "Sprite not found.");
            }
            return sprite;
        }
        //============================================
        public static Sprite GetMenuTitleIconSprite(UiCampMenuWindowTop.MenuButton menu)
        {
            string spriteName = string.Empty;
            switch (menu)
            {
            case UiCampMenuWindowTop.MenuButton.Status:
                spriteName = SPRITE_MENU_TITLE_ICON_STATUS;
                break;
            case UiCampMenuWindowTop.MenuButton.Item:
                spriteName = SPRITE_MENU_TITLE_ICON_ITEM;
                break;
            case UiCampMenuWindowTop.MenuButton.Skill:
                spriteName = SPRITE_MENU_TITLE_ICON_SKILL;
                break;
            case UiCampMenuWindowTop.MenuButton.Equipment:
                spriteName = SPRITE_MENU_TITLE_ICON_EQUIPMENT;
                break;
            case UiCampMenuWindowTop.MenuButton.Party:
                spriteName = SPRITE_MENU_TITLE_ICON_PARTY;
                break;
            case UiCampMenuWindowTop.MenuButton.Memory:
                spriteName = SPRITE_MENU_TITLE_ICON_MEMORY;
                break;
            case UiCampMenuWindowTop.MenuButton.Record:
                spriteName = SPRITE_MENU_TITLE_ICON_RECORD;
                break;
            case UiCampMenuWindowTop.MenuButton.Config:
                spriteName = SPRITE_MENU_TITLE_ICON_CONFIG;
                break;
            case UiCampMenuWindowTop.MenuButton.Save:
                spriteName = SPRITE_MENU_TITLE_ICON_SAVE;
                break;
            }
            // Same rules as GetMenuIconSprite, with the title icon set.
            if (spriteName.IsNullOrEmpty())
            {
                return null;
            }
            Sprite sprite = SingletonMonoBehaviour<UiManager>.instance.uiResident.GetResidentSprite(spriteName);
            if (sprite == null)
            {
                Debug.Assert(false, "Sprite not found.");
            }
            return sprite;
        }
        //============================================
        /// <summary>
        /// 料理画像の取得.
        /// </summary>
        /// <param name="itemId">料理ID.</param>
        /// <param name="rawImage">料理画像を表示するコンポーネント.</param>
        /// <param name="loadCategory">ローダーの種別.</param>
        /// <param name="action">終了後に行う処理.</param>
        /// <returns>IEnumerator.</returns>
        public static IEnumerator GetFoodSprite(string itemId, RawImage rawImage, ResourcesLoadCategory loadCategory, Action action = null)
        {
            // 食べ物テーブルのデータ取得
            MstItemConsumptionData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetItemConsumptionData(itemId);
            // Missing consumption data ends the coroutine without calling action, so callers must
            // not wait on action for unknown ids.
            if (param == null)
            {
                // データが存在しないので何もせずにreturn
                yield break;
            }

            // アイコンの取得
            yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadFoodTexture(param.m_graphicId, (filePath, texture) =>
            {
                // A failed load leaves rawImage showing its previous texture; the coroutine still
                // continues to its end.
                if (texture != null)
                {
                    // 取得結果の設定
                    rawImage.texture = texture;
                }
            }, loadCategory);

            // action runs after the load has finished, whether or not a texture was set.
            action.Call();
        }
        //============================================
        /// <summary>
        /// フロア画像の取得.
        /// </summary>
        /// <param name="graphicId">ダンジョン用画像ID.</param>
        /// <param name="rawImage">フロア画像を表示するコンポーネント.</param>
        /// <param name="loadCategory">ローダーの種別.</param>
        /// <param name="action">終了後に行う処理.</param>
        /// <returns>IEnumerator.</returns>
        public static IEnumerator GetFloorSprite(string graphicId, RawImage rawImage, ResourcesLoadCategory loadCategory, Action action = null)
        {
            // アイコンの取得
            yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadFloorTexture(graphicId, (filePath, texture) =>
            {
                // No master lookup here: graphicId goes straight to LoadFloorTexture, and a null
                // texture leaves rawImage unchanged.
                if (texture != null)
                {
                    // 取得結果の設定
                    rawImage.texture = texture;
                }
            }, loadCategory);

            // Unlike GetFoodSprite there is no early exit, so action is always reached once the
            // load finishes.
            action.Call();
        }
        //============================================
        public static string ConvertButtonIconTextureName(string name)
        {
            // Entries are tested in order and the first whose name occurs anywhere in the argument
            // wins, so any name containing button_icon_next maps through the first entry.
            for (int i = 0; i < buttonIconNames.Length; ++i)
            {
                if (name.Contains(buttonIconNames[i].name))
                {
                    // WindowsEditor is only the fallback for when GameManager is not available,
                    // and it lands in the default branch.
                    RuntimePlatform platform = RuntimePlatform.WindowsEditor;
                    if(SingletonMonoBehaviour<GameManager>.instance != null)
                    {
                        platform = SingletonMonoBehaviour<GameManager>.instance.runtimePlatform;
                    }
                    switch (platform)
                    {
                    // Example: button_icon_next gives ui_inp_tap on Android or iPhone and
                    // ui_inp_cross elsewhere; button_icon_skip gives ui_inp_hold or ui_inp_start.
                    case RuntimePlatform.Android:
                    case RuntimePlatform.IPhonePlayer:
                        return buttonIconNames[i].nameMobile;
                    default:
                        return buttonIconNames[i].nameDefault;
                    }
                }
            }
            // Names matching no entry come back unchanged.
            return name;
        }
        //============================================
        public static IEnumerator QuickSaveFlow()
        {
            // Slot 0 is the quick slot in all of these flows; every other index is an ordinary
            // slot.
            yield return SaveFlow(0);
        }//============================================
        /// <summary>
        /// Saves to slot index and reports the outcome in a system window; after a corrupted quick
        /// save it offers to delete the quick slot and then saves again.
        /// </summary>
        public static IEnumerator SaveFlow(int index)
        {
            bool isQuickSave = (index == 0);
            string successTextId = (!isQuickSave) ? TEXT_KEY_SAVE_SUCCESS : TEXT_KEY_QUICK_SAVE_SUCCESS;
            // StartProcess opens an interface session that EndProcess closes after polling; the
            // quick-delete retry below opens its own session.
            SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.StartProcess();
            {
                // The save bytes are built from the current game state at this moment and handed
                // to the interface by ref.
                SaveDataManager.SaveData data = SingletonMonoBehaviour<SaveDataManager>.instance.CreateSaveData();
                if (isQuickSave)
                {
                    SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.QuickSave(ref data.m_binary);
                }
                else
                {
                    SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.Save(index, ref data.m_binary);
                }
                // One frame passes before polling, giving the interface a frame to start before
                // its state is read.
                yield return null;
            }
            // Polls once per frame until the state leaves Busy; ResetState runs before leaving the
            // loop and processResult is read after it, so ResetState must keep the result
            // available.
            while (true)
            {
                if (SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processState != SaveDataInterface.ProcessState.Busy)
                {
                    SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.ResetState();
                    break;
                }
                yield return null;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.EndProcess();
            //============================================
            {
                var result = SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processResult;
                // Success shows the quick or normal success text chosen at the start and waits for
                // the window to close.
                if (result == SaveDataInterface.ProcessResult.Success)
                {
                    SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(successTextId));
                    yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing);
                }
                else if (SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processMessage == SaveDataInterface.ProcessMessage.SaveErrorCorrupted)
                {
                    SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_BROKEN_SAVEDATA));
                    yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing);
                    // Only the quick slot gets the delete offer; an ordinary slot stops after the
                    // corruption message.
                    if (isQuickSave)
                    {
                        string deleteConfirmMsg = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_CONFIRM_DELETE_QUICK_SAVE_DATA);
                        ShowYesNoSelectWindow(deleteConfirmMsg);
                        yield return new WaitWhile(() => IsYesNoSelectWindowShowing());
                        // Any answer other than Yes leaves the corrupted quick slot in place and
                        // ends the flow.
                        if (IsSelectYes())
                        {
                            SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.StartProcess();
                            SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.QuickDelete();
                            while (true)
                            {
                                if (SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processState != SaveDataInterface.ProcessState.Busy)
                                {
                                    SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.ResetState();
                                    break;
                                }
                                yield return null;
                            }
                            SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.EndProcess();
                            if (SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processResult == SaveDataInterface.ProcessResult.Success)
                            {
                                // A successful delete starts SaveFlow again from the top as a
                                // nested coroutine, so it may again report corruption and ask
                                // again.
                                yield return SaveFlow(index);
                            }
                            else
                            {
                                SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_DELETE_ERROR));
                                yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing);
                            }
                        }
                    }
                }
                else
                {
                    // Any other failure shows the generic save error; no retry is offered.
                    SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_SAVE_ERROR));
                    yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing);
                }
            }
        }
        //============================================
        public static IEnumerator QuickLoadFlow(Action onSuccess = null, Action onError = null)
        {
            yield return LoadFlow(0, onSuccess, onError);
        }
        //============================================
        public static IEnumerator LoadFlow(int index, Action onSuccess = null, Action onError = null)
        {
            bool isQuickSave = (index == 0);
            // Reads slot index, loads the bytes into SaveDataManager and changes scene to the
            // saved floor; onError runs after a failure message is closed, onSuccess after the
            // scene change is requested.
            SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.StartProcess();
            if (isQuickSave)
            {
                SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.QuickLoad();
            }
            else
            {
                SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.Load(index);
            }
            // Same polling as SaveFlow: one check per frame until the interface leaves Busy.
            while (true)
            {
                if (SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processState != SaveDataInterface.ProcessState.Busy)
                {
                    SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.ResetState();
                    break;
                }
                yield return null;
            }
            if (SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processResult != SaveDataInterface.ProcessResult.Success)
            {
                // Corrupted reads get the broken-data text and all other failures the generic load
                // error.
                string textId = (SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processMessage != SaveDataInterface.ProcessMessage.LoadErrorCorrupted) ? TEXT_KEY_LOAD_ERROR : TEXT_KEY_BROKEN_SAVEDATA;
                SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(textId));
                yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing);
                onError.Call();
                yield break;
            }
            //============================================
            {
                byte[] loadedData;
                // A read can succeed while SaveDataManager.Load still rejects the bytes; that case
                // also shows the broken-data text.
                SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.GetLoadedData(out loadedData);
                if (!SingletonMonoBehaviour<SaveDataManager>.instance.Load(ref loadedData, true))
                {
                    SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_BROKEN_SAVEDATA));
                    yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing);
                    onError.Call();
                    yield break;
                }
            }
            //============================================
            SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.EndProcess();
            //============================================
            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_LOAD_SUCCESS));
            yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing);
            // The scene change targets the floorId restored by Load, with an empty second argument
            // and MapJumpExitType.None.
            SingletonMonoBehaviour<GameManager>.instance.ChangeScene(SingletonMonoBehaviour<SaveDataManager>.instance.floorId, string.Empty, ExcelDefine.MapJumpExitType.None);
            // isLoaded is set after ChangeScene is called, so anything ChangeScene does
            // synchronously still sees the previous value.
            SingletonMonoBehaviour<SaveDataManager>.instance.isLoaded = true;
            onSuccess.Call();
        }
        //============================================
        public static IEnumerator TransferringLoadFlow(Action onSuccess = null, Action onError = null)
        {
            // The transferred bytes come back synchronously, so there is no process session or
            // polling here.
            byte[] loadedData = SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.LoadTransferringData();
            if (loadedData.IsNullOrEmpty())
            {
                // Missing data and rejected data both call onError without showing any message,
                // unlike LoadFlow.
                onError.Call();
                yield break;
            }
            if (!SingletonMonoBehaviour<SaveDataManager>.instance.Load(ref loadedData, true))
            {
                onError.Call();
                yield break;
            }
            // From here the tail matches LoadFlow: success text, wait, scene change to the saved
            // floor, isLoaded, then onSuccess.
            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_LOAD_SUCCESS));
            yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing);
            SingletonMonoBehaviour<GameManager>.instance.ChangeScene(SingletonMonoBehaviour<SaveDataManager>.instance.floorId, string.Empty, ExcelDefine.MapJumpExitType.None);
            SingletonMonoBehaviour<SaveDataManager>.instance.isLoaded = true;
            onSuccess.Call();
        }
        //============================================
        public static IEnumerator QuickDeleteFlow()
        {
            yield return DeleteFlow(0);
        }
        //============================================
        public static IEnumerator DeleteFlow(int index)
        {
            // Deletes slot index with the same session and polling pattern as the other flows; it
            // takes no callbacks, so the outcome is shown only through the system window.
            bool isQuickSave = (index == 0);
            SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.StartProcess();
            if (isQuickSave)
            {
                SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.QuickDelete();
            }
            else
            {
                SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.Delete(index);
            }
            while (true)
            {
                if (SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processState != SaveDataInterface.ProcessState.Busy)
                {
                    SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.ResetState();
                    break;
                }
                yield return null;
            }
            SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.EndProcess();
            // Success and failure each show their own text and wait for the window to close before
            // the coroutine ends.
            if (SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processResult == SaveDataInterface.ProcessResult.Success)
            {
                SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_DELETE_SUCCESS));
                yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing);
            }
            else
            {
                SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_DELETE_ERROR));
                yield return new WaitWhile(() => SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.showing);
            }
        }
        //============================================
        public static IEnumerator CreateCharacterModel(string fileName, Transform parent, string animationName, Action<UiMenuCharacter> onFinish, GameObject goWeaponParent, string weaponName = "", ExcelDefine.WeaponType weaponType = ExcelDefine.WeaponType.None)
        {
            // Stays null when the mesh fails to load, in which case onFinish receives null right
            // after the load.
            UiMenuCharacter menuCharacter = null;
            yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadCharacterMesh(fileName, (filePath, prefab) =>
            {
                if (prefab != null)
                {
                    // A new empty root is made under parent with worldPositionStays false, so it
                    // keeps a zero local position relative to parent.
                    GameObject rootObj = new GameObject();
                    rootObj.transform.SetParent(parent, false);
                    rootObj.name = fileName;
                    // MenuCharacter作成
                    menuCharacter = rootObj.AddComponent<UiMenuCharacter>();

                    // モデル作成
                    GameObject model = Common.CreateGameObject(prefab);
                    model.name = fileName;
                    // The model is handed to UiMenuCharacter and its animation started before
                    // layers and shader values are changed.
                    menuCharacter.SetModel(model);
                    menuCharacter.PlayAnimation(animationName);
                    // Moving the model and all its children to UI_Back puts it on one of the two
                    // layers IsPointerOverUiObject counts as UI.
                    OtherExtension.ChangeLayerIncludeChildren(model, "UI_Back");

                    // シェーダパラメータ初期化
                    Renderer[] childrenRenderers = model.GetComponentsInChildren<Renderer>(true);
                    // Renderers are collected including inactive ones, so the zeroed
                    // environment-map and shadow-receive rates also apply to parts shown later.
                    RenderUtility.ApplyShaderParameterTraverse(childrenRenderers, RenderShaderPropertyID.ShaderPropertyID._EnviromentMapRate, 0f);
                    RenderUtility.ApplyShaderParameterTraverse(childrenRenderers, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR, 0f);
                    RenderUtility.ApplyShaderParameterTraverse(childrenRenderers, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG, 0f);
                    RenderUtility.ApplyShaderParameterTraverse(childrenRenderers, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateB, 0f);

                    // エフェクト削除(GTGで前作のエフェクトが誤って入っている場合が多い)
                    Transform transParticle = model.transform.FindChild("Particle");
                    // Transform lookup by a plain name searches direct children only, so particle
                    // objects deeper in the hierarchy stay active.
                    if (transParticle != null)
                    {
                        transParticle.gameObject.SetActive(false);
                    }

                    // エフェクト削除(ボス剥ぎ取り時のバリアエフェクトの指がアニメーションで動いてくれないので非表示)
                    if (fileName.StartsWith("ce_1019_01"))
                    {
                        // GetComponentsInChildren without true skips inactive objects, so only
                        // active RenderEffectUnit parts of models whose file name starts with
                        // ce_1019_01 are hidden.
                        RenderEffectUnit[] renderEffectUnits = model.GetComponentsInChildren<RenderEffectUnit>();
                        if (renderEffectUnits != null)
                        {
                            for (int i = 0; i < renderEffectUnits.Length; ++i)
                            {
                                renderEffectUnits[i].gameObject.SetActive(false);
                            }
                        }
                    }

                    // 描画順調整(ボス剥ぎ取りの顔1がモデルに埋まっているので常に最初に描画)
                    if (fileName.StartsWith("cn_0005_0105") ||
                        fileName.StartsWith("ce_1013_01") ||
                        fileName.StartsWith("ce_1013_02") ||
                        fileName.StartsWith("ce_1013_03"))
                    {
                        if (!childrenRenderers.IsNullOrEmpty())
                        {
                            for (int i = 0; i < childrenRenderers.Length; ++i)
                            {
                                if (childrenRenderers[i].name.Equals("body1"))
                                {
                                    // Renderer.material creates a per-renderer copy, so the offset
                                    // of 9 changes only this model's body1 material, not the
                                    // shared asset.
                                    RenderUtility.SetMaterialFloat(childrenRenderers[i].material, RenderShaderPropertyID.ShaderPropertyID._RenderQueueOffset, 9f);
                                }
                            }
                        }
                    }
                }
            }, ResourcesLoadCategory.Menu);

            // Runs after the load coroutine returns, so menuCharacter has been set by the callback
            // if the prefab loaded.
            if (menuCharacter != null)
            {
                // goWeaponParent is touched only when weaponName is set, so it may be null for
                // models without a weapon.
                if (!weaponName.IsNullOrEmpty())
                {
                    yield return CreateWeaponModel(weaponName, goWeaponParent.transform);
                    if (goWeaponParent.transform.childCount > 0)
                    {
                        // The first child of goWeaponParent is taken as the weapon, so the parent
                        // should have no other children before this call.
                        GameObject goWeapon = goWeaponParent.transform.GetChild(0).gameObject;
                        menuCharacter.SetWeapon(goWeapon, weaponType);
                        Renderer[] weaponRenderers = goWeapon.GetComponentsInChildren<Renderer>(true);
                        RenderUtility.ApplyShaderParameterTraverse(weaponRenderers, RenderShaderPropertyID.ShaderPropertyID._EnviromentMapRate, 0f);
                        RenderUtility.ApplyShaderParameterTraverse(weaponRenderers, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR, 0f);
                        RenderUtility.ApplyShaderParameterTraverse(weaponRenderers, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG, 0f);
                        RenderUtility.ApplyShaderParameterTraverse(weaponRenderers, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateB, 0f);
                    }
                }
                // キャラのモデル処理完了まで待機
                yield return new WaitWhile(() => menuCharacter.IsPlayingAnimation(animationName) == false);
            }
            // onFinish is called once, either right away with null or after the animation reports
            // playing.
            onFinish.Call(menuCharacter);
        }
        //============================================
        public static IEnumerator CreateWeaponModel(string fileName, Transform parent)
        {
            // Nothing is returned; the weapon appears as a child of parent, which is how
            // CreateCharacterModel finds it.
            yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadWeapon(fileName, (filePath, prefab) =>
            {
                if (prefab != null)
                {
                    // 武器モデル作成
                    GameObject model = Common.CreateGameObject(prefab);
                    // Parented with worldPositionStays false before the layer change, so the model
                    // takes parent's space directly.
                    model.transform.SetParent(parent, false);
                    OtherExtension.ChangeLayerIncludeChildren(model, "UI_Back");
                    // The name must be set before the wp_0004 check below, which builds the child
                    // name from model.name.
                    model.name = fileName;

                    // シェーダパラメータ初期化
                    Renderer[] childrenRenderers = model.GetComponentsInChildren<Renderer>(true);
                    RenderUtility.ApplyShaderParameterTraverse(childrenRenderers, RenderShaderPropertyID.ShaderPropertyID._EnviromentMapRate, 0f);
                    RenderUtility.ApplyShaderParameterTraverse(childrenRenderers, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR, 0f);
                    RenderUtility.ApplyShaderParameterTraverse(childrenRenderers, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG, 0f);
                    RenderUtility.ApplyShaderParameterTraverse(childrenRenderers, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateB, 0f);

                    // 鎌右側調整
                    if (fileName.Contains("wp_0004"))
                    {
                        // Only files whose name contains wp_0004 hide the first child's
                        // <name>_left02 part.
                        Transform transform = model.transform.GetChild(0);
                        if (transform != null)
                        {
                            Transform leftTransform = transform.FindChild(model.name + "_left02");
                            if (leftTransform != null)
                            {
                                leftTransform.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }, ResourcesLoadCategory.Menu);
        }
        //============================================
        public static IEnumerator CreateArtifactModel(string fileName, Transform parent)
        {
            // Same creation steps as CreateWeaponModel, using the extension form of
            // ChangeLayerIncludeChildren.
            yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadArtifact(fileName, (filePath, prefab) =>
            {
                if (prefab != null)
                {
                    // アーティファクトモデル作成
                    GameObject model = Common.CreateGameObject(prefab);
                    model.transform.SetParent(parent, false);
                    model.ChangeLayerIncludeChildren("UI_Back");
                    model.name = fileName;

                    // シェーダパラメータ初期化
                    Renderer[] childrenRenderers = model.GetComponentsInChildren<Renderer>(true);
                    RenderUtility.ApplyShaderParameterTraverse(childrenRenderers, RenderShaderPropertyID.ShaderPropertyID._EnviromentMapRate, 0f);
                    RenderUtility.ApplyShaderParameterTraverse(childrenRenderers, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateR, 0f);
                    RenderUtility.ApplyShaderParameterTraverse(childrenRenderers, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateG, 0f);
                    RenderUtility.ApplyShaderParameterTraverse(childrenRenderers, RenderShaderPropertyID.ShaderPropertyID._ShadowRecieveColorRateB, 0f);

                    // 台座のシャドウを非表示にする。
                    if (model.transform.childCount > 0)
                    {
                        // Looks for mesh under the first child, then V_shadow1 under it; a missing
                        // link at either step leaves the model unchanged.
                        Transform transform = model.transform.GetChild(0).FindChild("mesh");
                        if (transform != null)
                        {
                            Transform trans = transform.FindChild("V_shadow1");
                            if (trans != null)
                            {
                                trans.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }, ResourcesLoadCategory.Menu);
        }
        //============================================
        public static string GetFloorPassiveListName(int index)
        {
            string listName = string.Empty;
            SaveDataManager.FloorPassive floorPassive = SingletonMonoBehaviour<SaveDataManager>.instance.GetFloorPassive(index);
            // A saved name that is null or empty falls back to the default numbered name.
            if (!floorPassive.m_listName.IsNullOrEmpty())
            {
                listName = floorPassive.m_listName;
            }
            else
            {
                listName = GetDefaultFloorPassiveListName(index);
            }
            return listName;
        }
        //============================================
        public static string GetFloorPassiveListName()
        {
            // Uses the currently selected list index stored in SaveDataManager.
            return GetFloorPassiveListName(SingletonMonoBehaviour<SaveDataManager>.instance.floorPassiveIndex);
        }
        //============================================
        public static string GetDefaultFloorPassiveListName(int index)
        {
            // The number shown is index plus one: index 0 gives the list text followed by 1, index
            // 2 by 3.
            return SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(TEXT_KEY_CAMP_FLOOR_PASSIVE_LIST_NAME) + (index + 1).ToString();
        }
        //============================================
        public static string GetDefaultFloorPassiveListName()
        {
            return GetDefaultFloorPassiveListName(SingletonMonoBehaviour<SaveDataManager>.instance.floorPassiveIndex);
        }
        //============================================
        public static Sprite GetKeyConfigSprite(KeyConfig keyConfig)
        {
            // Same keyboard-guide remap as GetButtonText; the two tables must list the same pairs
            // for the guide text and icon to agree.
            if(SingletonMonoBehaviour<SaveDataManager>.instance.GetSystemConfig().m_isKeyboardGuide)
            {
                switch(keyConfig)
                {
                case KeyConfig.Circle:
                    keyConfig = KeyConfig.KeySpace;
                    break;
                case KeyConfig.Cross:
                    keyConfig = KeyConfig.KeyK;
                    break;
                case KeyConfig.Square:
                    keyConfig = KeyConfig.KeyH;
                    break;
                case KeyConfig.Triangle:
                    keyConfig = KeyConfig.KeyJ;
                    break;
                case KeyConfig.L1:
                    keyConfig = KeyConfig.KeyU;
                    break;
                case KeyConfig.R1:
                    keyConfig = KeyConfig.KeyI;
                    break;
                case KeyConfig.L2:
                    keyConfig = KeyConfig.KeyY;
                    break;
                case KeyConfig.R2:
                    keyConfig = KeyConfig.KeyO;
                    break;
                case KeyConfig.Start:
                    keyConfig = KeyConfig.Key1;
                    break;
                }
            }

            InputDeviceManager.KeyMap key = InputDeviceManager.KeyMap.Invalid;
            // Same binding lookup as GetButtonText, so the icon follows the player's key
            // assignment.
            switch (keyConfig)
            {
            case KeyConfig.Circle:
                key = SingletonMonoBehaviour<GameManager>.instance.GetCircle(); break;
            case KeyConfig.Cross:
                key = SingletonMonoBehaviour<GameManager>.instance.GetCross(); break;
            case KeyConfig.Square:
                key = SingletonMonoBehaviour<GameManager>.instance.GetSquare(); break;
            case KeyConfig.Triangle:
                key = SingletonMonoBehaviour<GameManager>.instance.GetTriangle(); break;
            case KeyConfig.L1:
                key = SingletonMonoBehaviour<GameManager>.instance.GetL1(); break;
            case KeyConfig.R1:
                key = SingletonMonoBehaviour<GameManager>.instance.GetR1(); break;
            case KeyConfig.L2:
                key = SingletonMonoBehaviour<GameManager>.instance.GetL2(); break;
            case KeyConfig.R2:
                key = SingletonMonoBehaviour<GameManager>.instance.GetR2(); break;
            case KeyConfig.Start:
                key = SingletonMonoBehaviour<GameManager>.instance.GetStart(); break;
            case KeyConfig.KeyW:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyW(); break;
            case KeyConfig.KeyD:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyD(); break;
            case KeyConfig.KeyA:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyA(); break;
            case KeyConfig.KeyS:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyS(); break;
            case KeyConfig.KeySpace:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeySpace(); break;
            case KeyConfig.KeyK:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyK(); break;
            case KeyConfig.KeyJ:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyJ(); break;
            case KeyConfig.KeyH:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyH(); break;
            case KeyConfig.KeyI:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyI(); break;
            case KeyConfig.KeyU:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyU(); break;
            case KeyConfig.KeyO:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyO(); break;
            case KeyConfig.KeyY:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyY(); break;
            case KeyConfig.Key1:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKey1(); break;
            case KeyConfig.KeyM:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyM(); break;
            case KeyConfig.KeyN:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyN(); break;
            case KeyConfig.KeyP:
                key = SingletonMonoBehaviour<GameManager>.instance.GetKeyP(); break;
            }

            // Stays null for KeyMap values without a case, including Invalid.
            Sprite sprite = null;

            // Icons do not vary by platform: each pad binding loads one button texture with
            // ResourcesLoadCategory.Dynamic, whatever the platform.
            switch (key)
            {
            case InputDeviceManager.KeyMap.Circle:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_BUTTON_CIRCLE, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Cross:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_BUTTON_CROSS, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Square:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_BUTTON_SQUARE, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Triangle:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_BUTTON_TRIANGLE, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.L1:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_BUTTON_L1, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.R1:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_BUTTON_R1, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.L2:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_BUTTON_L2, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.R2:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_BUTTON_R2, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Start:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_BUTTON_START, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyA:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_A, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyB:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_B, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyC:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_C, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyD:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_D, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyE:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_E, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyF:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_F, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyG:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_G, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyH:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_H, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyI:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_I, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyJ:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_J, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyK:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_K, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyL:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_L, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyM:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_M, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyN:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_N, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyO:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_O, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyP:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_P, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyQ:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_Q, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyR:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_R, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyS:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_S, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyT:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_T, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyU:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_U, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyV:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_V, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyW:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_W, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyX:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_X, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyY:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_Y, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeyZ:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_Z, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.KeySpace:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_SPACE, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Key0:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_0, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Key1:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_1, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Key2:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_2, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Key3:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_3, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Key4:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_4, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Key5:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_5, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Key6:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_6, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Key7:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_7, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Key8:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_8, ResourcesLoadCategory.Dynamic);
                break;
            case InputDeviceManager.KeyMap.Key9:
                sprite = SingletonMonoBehaviour<UiManager>.instance.GetSprite(TEXTURE_KEYBOARD_9, ResourcesLoadCategory.Dynamic);
                break;
            }
            return sprite;
        }
    }
}
