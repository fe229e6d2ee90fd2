/*
 * Gives each data asset a string constant whose value is the asset's file name without its folder
 * or .asset extension. The asset's relative path is kept only in a trailing comment on each
 * declaration. The constants are laid out in blocks by folder: the data root, Config,
 * Config/localize, Environment, Text/localize, Title and Unique, with a few root entries placed
 * between blocks. A single static array, names, then gathers the same constants into one sequence,
 * so code can walk every listed asset name by index or loop instead of naming each constant. The
 * array is filled once by its static field initializer, before the field is first read.
 */
using UnityEngine;

/// <summary>
/// ScriptableObjNameの値一覧
/// 注意:責務の影響上、Enumにしておりません。
/// </summary>
public static class ScriptableObjName
{
    /// <summary>
    /// Every constant here follows one pattern: the string value is spelled exactly like the
    /// identifier, and both equal the asset file name from the trailing path with the folder and
    /// the .asset extension removed. Tracing this line, ../Data/MstInitializeCharacterData.asset
    /// loses ../Data/ and .asset and leaves MstInitializeCharacterData. Because the value carries
    /// no folder, the trailing comment is the only place in this class that records where the asset
    /// lives.
    /// </summary>
    public const string MstInitializeCharacterData = "MstInitializeCharacterData";//../Data/MstInitializeCharacterData.asset
    /// <summary>
    /// This entry and the one above sit directly under ../Data rather than in Config. The
    /// difference in folder shows only in the trailing comments, since the string values of the two
    /// blocks have the same form and give no hint of location.
    /// </summary>
    public const string MstInitializeSystemData = "MstInitializeSystemData";//../Data/MstInitializeSystemData.asset
    /// <summary>
    /// From here to MstWarpPlacementData every trailing path points into ../Data/Config, and the
    /// names run in ordinal character order, with uppercase letters sorting before lowercase. For
    /// example, MstSePlacementData comes before MstSetsunaSystemData because P sorts before t. A
    /// new Config entry can be slotted in by that rule, both here and at the matching position in
    /// names, so the two lists stay aligned.
    /// </summary>
    public const string MstAreaData = "MstAreaData";//../Data/Config/MstAreaData.asset
    public const string MstArtifactData = "MstArtifactData";//../Data/Config/MstArtifactData.asset
    /// <summary>
    /// MstArtifactReleasePlacementData follows MstArtifactData because the two names agree up to
    /// MstArtifact, and then D sorts before R. Ordering is decided by the first character that
    /// differs, not by length.
    /// </summary>
    public const string MstArtifactReleasePlacementData = "MstArtifactReleasePlacementData";//../Data/Config/MstArtifactReleasePlacementData.asset
    /// <summary>
    /// Values are const strings, so C# fixes them at build time and copies them into each place
    /// that references them. An assembly compiled against an older value keeps that older text
    /// until it is rebuilt, which matters if this class is referenced from more than one assembly.
    /// </summary>
    public const string MstBattleCollisionData = "MstBattleCollisionData";//../Data/Config/MstBattleCollisionData.asset
    public const string MstBattlePassiveData = "MstBattlePassiveData";//../Data/Config/MstBattlePassiveData.asset
    public const string MstBattleSequenceData = "MstBattleSequenceData";//../Data/Config/MstBattleSequenceData.asset
    public const string MstBridgePlacementData = "MstBridgePlacementData";//../Data/Config/MstBridgePlacementData.asset
    public const string MstBronzeStatuePlacementData = "MstBronzeStatuePlacementData";//../Data/Config/MstBronzeStatuePlacementData.asset
    /// <summary>
    /// Each value is identical to its identifier, and C# forbids two members of one class from
    /// sharing a name, so no two constants here can hold the same string. Giving a new entry a
    /// value that differs from its identifier would lose that guarantee and allow silent
    /// duplicates.
    /// </summary>
    public const string MstBuffData = "MstBuffData";//../Data/Config/MstBuffData.asset
    /// <summary>
    /// The trailing comments are plain C# comments, so the language ignores them. An asset that is
    /// moved or renamed leaves its comment stale without any build error, and only the string value
    /// is visible to running code.
    /// </summary>
    public const string MstColosseumData = "MstColosseumData";//../Data/Config/MstColosseumData.asset
    public const string MstConversationTextData = "MstConversationTextData";//../Data/Config/MstConversationTextData.asset
    public const string MstDebuffData = "MstDebuffData";//../Data/Config/MstDebuffData.asset
    public const string MstDestructionPlacementData = "MstDestructionPlacementData";//../Data/Config/MstDestructionPlacementData.asset
    public const string MstDoorPlacementData = "MstDoorPlacementData";//../Data/Config/MstDoorPlacementData.asset
    /// <summary>
    /// MstEffectEnemyBossData sorts before MstEffectEnemyData because, after the shared
    /// MstEffectEnemy, B comes before D. The same placement of the boss entry ahead of the plain
    /// enemy entry recurs in the Motion block below.
    /// </summary>
    public const string MstEffectCommonData = "MstEffectCommonData";//../Data/Config/MstEffectCommonData.asset
    public const string MstEffectEnemyBossData = "MstEffectEnemyBossData";//../Data/Config/MstEffectEnemyBossData.asset
    public const string MstEffectEnemyData = "MstEffectEnemyData";//../Data/Config/MstEffectEnemyData.asset
    public const string MstEffectEventData = "MstEffectEventData";//../Data/Config/MstEffectEventData.asset
    /// <summary>
    /// Zero padding keeps the player numbers at two digits, so text order and numeric order agree
    /// here. MstEffectPlayer02Data follows MstEffectPlayer01Data, and an entry numbered 10 would
    /// still land after 08 because the character 1 follows 0.
    /// </summary>
    public const string MstEffectPlayer01Data = "MstEffectPlayer01Data";//../Data/Config/MstEffectPlayer01Data.asset
    public const string MstEffectPlayer02Data = "MstEffectPlayer02Data";//../Data/Config/MstEffectPlayer02Data.asset
    public const string MstEffectPlayer03Data = "MstEffectPlayer03Data";//../Data/Config/MstEffectPlayer03Data.asset
    public const string MstEffectPlayer04Data = "MstEffectPlayer04Data";//../Data/Config/MstEffectPlayer04Data.asset
    public const string MstEffectPlayer05Data = "MstEffectPlayer05Data";//../Data/Config/MstEffectPlayer05Data.asset
    public const string MstEffectPlayer06Data = "MstEffectPlayer06Data";//../Data/Config/MstEffectPlayer06Data.asset
    public const string MstEffectPlayer07Data = "MstEffectPlayer07Data";//../Data/Config/MstEffectPlayer07Data.asset
    public const string MstEffectPlayer08Data = "MstEffectPlayer08Data";//../Data/Config/MstEffectPlayer08Data.asset
    /// <summary>
    /// MstElevatorMapJumpPlacementData is one of four names ending in MapJumpPlacementData,
    /// together with MstExDungeonWarpMapJumpPlacementData, MstMapJumpPlacementData and
    /// MstWarpMapJumpPlacementData. They are scattered through the block because ordering goes by
    /// the first differing character, not by a shared ending, so searching for one of them by its
    /// neighbours will not find the others.
    /// </summary>
    public const string MstElevatorMapJumpPlacementData = "MstElevatorMapJumpPlacementData";//../Data/Config/MstElevatorMapJumpPlacementData.asset
    public const string MstElevatorPlacementData = "MstElevatorPlacementData";//../Data/Config/MstElevatorPlacementData.asset
    /// <summary>
    /// Six entries share the MstEnemy prefix here. MstEnemyAiData precedes MstEnemyData since A
    /// sorts before D, which shows that the order comes from the characters of the names and not
    /// from any grouping of related data.
    /// </summary>
    public const string MstEnemyAiData = "MstEnemyAiData";//../Data/Config/MstEnemyAiData.asset
    public const string MstEnemyData = "MstEnemyData";//../Data/Config/MstEnemyData.asset
    public const string MstEnemyEraserPlacementData = "MstEnemyEraserPlacementData";//../Data/Config/MstEnemyEraserPlacementData.asset
    public const string MstEnemyGrowthData = "MstEnemyGrowthData";//../Data/Config/MstEnemyGrowthData.asset
    public const string MstEnemyPlacementData = "MstEnemyPlacementData";//../Data/Config/MstEnemyPlacementData.asset
    public const string MstEnemySetData = "MstEnemySetData";//../Data/Config/MstEnemySetData.asset
    public const string MstEventCollisionPlacementData = "MstEventCollisionPlacementData";//../Data/Config/MstEventCollisionPlacementData.asset
    /// <summary>
    /// MstExDungeonData, MstExDungeonFloorData and MstExDungeonWarpMapJumpPlacementData follow
    /// MstEventCollisionPlacementData because x sorts after v, and within the three the word after
    /// ExDungeon decides the order: D, then F, then W.
    /// </summary>
    public const string MstExDungeonData = "MstExDungeonData";//../Data/Config/MstExDungeonData.asset
    public const string MstExDungeonFloorData = "MstExDungeonFloorData";//../Data/Config/MstExDungeonFloorData.asset
    public const string MstExDungeonWarpMapJumpPlacementData = "MstExDungeonWarpMapJumpPlacementData";//../Data/Config/MstExDungeonWarpMapJumpPlacementData.asset
    public const string MstFallPointPlacementData = "MstFallPointPlacementData";//../Data/Config/MstFallPointPlacementData.asset
    public const string MstFishingPlacementData = "MstFishingPlacementData";//../Data/Config/MstFishingPlacementData.asset
    public const string MstFloorData = "MstFloorData";//../Data/Config/MstFloorData.asset
    public const string MstFloorPlacementData = "MstFloorPlacementData";//../Data/Config/MstFloorPlacementData.asset
    public const string MstForceFieldPlacementData = "MstForceFieldPlacementData";//../Data/Config/MstForceFieldPlacementData.asset
    public const string MstGameFlowData = "MstGameFlowData";//../Data/Config/MstGameFlowData.asset
    public const string MstGimmickData = "MstGimmickData";//../Data/Config/MstGimmickData.asset
    /// <summary>
    /// The six MstGlobal entries are followed by MstGlossaryData because the b in Global sorts
    /// before the s in Glossary. A listing that groups names by their first few letters would
    /// therefore put Glossary among the Global entries even though its stem differs.
    /// </summary>
    public const string MstGlobalArtifactData = "MstGlobalArtifactData";//../Data/Config/MstGlobalArtifactData.asset
    public const string MstGlobalBattleData = "MstGlobalBattleData";//../Data/Config/MstGlobalBattleData.asset
    public const string MstGlobalConfigData = "MstGlobalConfigData";//../Data/Config/MstGlobalConfigData.asset
    public const string MstGlobalEventData = "MstGlobalEventData";//../Data/Config/MstGlobalEventData.asset
    public const string MstGlobalFieldData = "MstGlobalFieldData";//../Data/Config/MstGlobalFieldData.asset
    public const string MstGlobalItemData = "MstGlobalItemData";//../Data/Config/MstGlobalItemData.asset
    public const string MstGlossaryData = "MstGlossaryData";//../Data/Config/MstGlossaryData.asset
    public const string MstGroundData = "MstGroundData";//../Data/Config/MstGroundData.asset
    public const string MstItemBoxPlacementData = "MstItemBoxPlacementData";//../Data/Config/MstItemBoxPlacementData.asset
    /// <summary>
    /// The eight entries from MstItemBoxPlacementData through MstItemWeaponData share the MstItem
    /// prefix. Filtering names by that prefix returns the placement entry alongside the other
    /// seven, because the names alone do not separate the two kinds.
    /// </summary>
    public const string MstItemConsumptionData = "MstItemConsumptionData";//../Data/Config/MstItemConsumptionData.asset
    public const string MstItemGuardData = "MstItemGuardData";//../Data/Config/MstItemGuardData.asset
    public const string MstItemMaterialData = "MstItemMaterialData";//../Data/Config/MstItemMaterialData.asset
    public const string MstItemMemoryData = "MstItemMemoryData";//../Data/Config/MstItemMemoryData.asset
    public const string MstItemSpritniteData = "MstItemSpritniteData";//../Data/Config/MstItemSpritniteData.asset
    public const string MstItemValuableData = "MstItemValuableData";//../Data/Config/MstItemValuableData.asset
    public const string MstItemWeaponData = "MstItemWeaponData";//../Data/Config/MstItemWeaponData.asset
    public const string MstLostObjectPlacementData = "MstLostObjectPlacementData";//../Data/Config/MstLostObjectPlacementData.asset
    public const string MstLostPointPlacementData = "MstLostPointPlacementData";//../Data/Config/MstLostPointPlacementData.asset
    public const string MstMachineryData = "MstMachineryData";//../Data/Config/MstMachineryData.asset
    /// <summary>
    /// MstMachineryGrowthData follows MstMachineryData directly, and MstPlayerGrowthData follows
    /// MstPlayerData directly, but MstEnemyGrowthData is separated from MstEnemyData by
    /// MstEnemyEraserPlacementData. Base names and their GrowthData names are adjacent only when no
    /// other name sorts between them.
    /// </summary>
    public const string MstMachineryGrowthData = "MstMachineryGrowthData";//../Data/Config/MstMachineryGrowthData.asset
    public const string MstMapJumpPlacementData = "MstMapJumpPlacementData";//../Data/Config/MstMapJumpPlacementData.asset
    public const string MstMemoryExtractionData = "MstMemoryExtractionData";//../Data/Config/MstMemoryExtractionData.asset
    public const string MstMeshColorPlacementData = "MstMeshColorPlacementData";//../Data/Config/MstMeshColorPlacementData.asset
    /// <summary>
    /// The Motion family mirrors the Effect family entry for entry, with twelve names in each:
    /// Common, EnemyBoss, Enemy, Event and Player01 to Player08. Comparing the two blocks side by
    /// side is a quick way to confirm that neither has gained or lost a name without the other.
    /// </summary>
    public const string MstMotionCommonData = "MstMotionCommonData";//../Data/Config/MstMotionCommonData.asset
    public const string MstMotionEnemyBossData = "MstMotionEnemyBossData";//../Data/Config/MstMotionEnemyBossData.asset
    public const string MstMotionEnemyData = "MstMotionEnemyData";//../Data/Config/MstMotionEnemyData.asset
    public const string MstMotionEventData = "MstMotionEventData";//../Data/Config/MstMotionEventData.asset
    public const string MstMotionPlayer01Data = "MstMotionPlayer01Data";//../Data/Config/MstMotionPlayer01Data.asset
    public const string MstMotionPlayer02Data = "MstMotionPlayer02Data";//../Data/Config/MstMotionPlayer02Data.asset
    public const string MstMotionPlayer03Data = "MstMotionPlayer03Data";//../Data/Config/MstMotionPlayer03Data.asset
    public const string MstMotionPlayer04Data = "MstMotionPlayer04Data";//../Data/Config/MstMotionPlayer04Data.asset
    public const string MstMotionPlayer05Data = "MstMotionPlayer05Data";//../Data/Config/MstMotionPlayer05Data.asset
    public const string MstMotionPlayer06Data = "MstMotionPlayer06Data";//../Data/Config/MstMotionPlayer06Data.asset
    public const string MstMotionPlayer07Data = "MstMotionPlayer07Data";//../Data/Config/MstMotionPlayer07Data.asset
    public const string MstMotionPlayer08Data = "MstMotionPlayer08Data";//../Data/Config/MstMotionPlayer08Data.asset
    /// <summary>
    /// MstNpcData and MstNpcPlacementData follow a pattern seen elsewhere in Config, where a base
    /// data name and a PlacementData name share a stem, as with MstFloorData and
    /// MstFloorPlacementData. They are separate strings with separate constants, and neither is
    /// derived from the other.
    /// </summary>
    public const string MstNpcData = "MstNpcData";//../Data/Config/MstNpcData.asset
    public const string MstNpcPlacementData = "MstNpcPlacementData";//../Data/Config/MstNpcPlacementData.asset
    public const string MstObstaclePlacementData = "MstObstaclePlacementData";//../Data/Config/MstObstaclePlacementData.asset
    /// <summary>
    /// The numbered OriginalCommand entries use four digits with gaps, running 0101, 0201, 0301,
    /// 0302 and so on up to 0802. The set cannot be produced by counting upward: a loop that formed
    /// these strings from a counter would also produce strings such as MstOriginalCommand0102Data
    /// that have no constant here.
    /// </summary>
    public const string MstOriginalCommand0101Data = "MstOriginalCommand0101Data";//../Data/Config/MstOriginalCommand0101Data.asset
    public const string MstOriginalCommand0201Data = "MstOriginalCommand0201Data";//../Data/Config/MstOriginalCommand0201Data.asset
    public const string MstOriginalCommand0301Data = "MstOriginalCommand0301Data";//../Data/Config/MstOriginalCommand0301Data.asset
    public const string MstOriginalCommand0302Data = "MstOriginalCommand0302Data";//../Data/Config/MstOriginalCommand0302Data.asset
    public const string MstOriginalCommand0401Data = "MstOriginalCommand0401Data";//../Data/Config/MstOriginalCommand0401Data.asset
    public const string MstOriginalCommand0501Data = "MstOriginalCommand0501Data";//../Data/Config/MstOriginalCommand0501Data.asset
    public const string MstOriginalCommand0601Data = "MstOriginalCommand0601Data";//../Data/Config/MstOriginalCommand0601Data.asset
    public const string MstOriginalCommand0602Data = "MstOriginalCommand0602Data";//../Data/Config/MstOriginalCommand0602Data.asset
    public const string MstOriginalCommand0701Data = "MstOriginalCommand0701Data";//../Data/Config/MstOriginalCommand0701Data.asset
    public const string MstOriginalCommand0702Data = "MstOriginalCommand0702Data";//../Data/Config/MstOriginalCommand0702Data.asset
    public const string MstOriginalCommand0703Data = "MstOriginalCommand0703Data";//../Data/Config/MstOriginalCommand0703Data.asset
    public const string MstOriginalCommand0801Data = "MstOriginalCommand0801Data";//../Data/Config/MstOriginalCommand0801Data.asset
    public const string MstOriginalCommand0802Data = "MstOriginalCommand0802Data";//../Data/Config/MstOriginalCommand0802Data.asset
    /// <summary>
    /// MstOriginalCommandCommonData comes after MstOriginalCommand0802Data because digits sort
    /// before uppercase letters in ordinal order. The Common entry carries no number and so is not
    /// part of the numeric series above it.
    /// </summary>
    public const string MstOriginalCommandCommonData = "MstOriginalCommandCommonData";//../Data/Config/MstOriginalCommandCommonData.asset
    public const string MstPanelPlacementData = "MstPanelPlacementData";//../Data/Config/MstPanelPlacementData.asset
    /// <summary>
    /// MstPartyChatData here has its path in Config, while fourteen chapter-suffixed
    /// MstPartyChatData entries and a SubEvent entry have their paths in Config/localize further
    /// down. The base name is a distinct string from every suffixed name, so it does not stand for
    /// them.
    /// </summary>
    public const string MstPartyChatData = "MstPartyChatData";//../Data/Config/MstPartyChatData.asset
    public const string MstPatrolCollisionPlacementData = "MstPatrolCollisionPlacementData";//../Data/Config/MstPatrolCollisionPlacementData.asset
    public const string MstPatrolPlacementData = "MstPatrolPlacementData";//../Data/Config/MstPatrolPlacementData.asset
    public const string MstPatrolPointData = "MstPatrolPointData";//../Data/Config/MstPatrolPointData.asset
    public const string MstPierPlacementData = "MstPierPlacementData";//../Data/Config/MstPierPlacementData.asset
    public const string MstPlayerData = "MstPlayerData";//../Data/Config/MstPlayerData.asset
    public const string MstPlayerGrowthData = "MstPlayerGrowthData";//../Data/Config/MstPlayerGrowthData.asset
    public const string MstPresentData = "MstPresentData";//../Data/Config/MstPresentData.asset
    /// <summary>
    /// Names with an underscore, such as MstProgressTextData_GameOverText and
    /// MstProgressTextData_SaveTitle, keep that underscore in both the identifier and the value, so
    /// the rule that the value equals the identifier still holds. Under this scheme, only
    /// characters that are legal in a C# identifier can appear in a value.
    /// </summary>
    public const string MstProgressTextData_GameOverText = "MstProgressTextData_GameOverText";//../Data/Config/MstProgressTextData_GameOverText.asset
    public const string MstProgressTextData_SaveTitle = "MstProgressTextData_SaveTitle";//../Data/Config/MstProgressTextData_SaveTitle.asset
    /// <summary>
    /// MstRecordVoiceData and the two MstVoiceBattle entries all contain the word Voice but sit far
    /// apart, because ordering goes by the first word after Mst.
    /// </summary>
    public const string MstRecordVoiceData = "MstRecordVoiceData";//../Data/Config/MstRecordVoiceData.asset
    public const string MstRegionPlacementData = "MstRegionPlacementData";//../Data/Config/MstRegionPlacementData.asset
    public const string MstSavePointPlacementData = "MstSavePointPlacementData";//../Data/Config/MstSavePointPlacementData.asset
    public const string MstSePlacementData = "MstSePlacementData";//../Data/Config/MstSePlacementData.asset
    public const string MstSetsunaSystemData = "MstSetsunaSystemData";//../Data/Config/MstSetsunaSystemData.asset
    public const string MstShiningPointPlacementData = "MstShiningPointPlacementData";//../Data/Config/MstShiningPointPlacementData.asset
    public const string MstShopData = "MstShopData";//../Data/Config/MstShopData.asset
    public const string MstSkillData = "MstSkillData";//../Data/Config/MstSkillData.asset
    public const string MstSpecialEffectData = "MstSpecialEffectData";//../Data/Config/MstSpecialEffectData.asset
    /// <summary>
    /// MstSubEventFlowData, MstSublimationData and MstSummaryData show the ordinal rule inside a
    /// shared prefix. The uppercase E in SubEvent sorts before the lowercase l in Sublimation, and
    /// the b in Sub sorts before the m in Sum.
    /// </summary>
    public const string MstSubEventFlowData = "MstSubEventFlowData";//../Data/Config/MstSubEventFlowData.asset
    public const string MstSublimationData = "MstSublimationData";//../Data/Config/MstSublimationData.asset
    /// <summary>
    /// MstSummaryData, MstTipsData and MstTutorialData each have a similarly worded
    /// MstUniqueTextData entry in the Unique block. The Config and Unique names are different
    /// strings with paths in different folders, so one cannot be reached through the other's
    /// constant.
    /// </summary>
    public const string MstSummaryData = "MstSummaryData";//../Data/Config/MstSummaryData.asset
    public const string MstSymbolPlacementData = "MstSymbolPlacementData";//../Data/Config/MstSymbolPlacementData.asset
    public const string MstTipsData = "MstTipsData";//../Data/Config/MstTipsData.asset
    public const string MstTutorialData = "MstTutorialData";//../Data/Config/MstTutorialData.asset
    public const string MstVoiceBattleCharacterData = "MstVoiceBattleCharacterData";//../Data/Config/MstVoiceBattleCharacterData.asset
    public const string MstVoiceBattleSkillData = "MstVoiceBattleSkillData";//../Data/Config/MstVoiceBattleSkillData.asset
    public const string MstWarpMapJumpPlacementData = "MstWarpMapJumpPlacementData";//../Data/Config/MstWarpMapJumpPlacementData.asset
    /// <summary>
    /// MstWarpPlacementData is the last Config entry, and the next block switches to the localize
    /// subfolder. If the folder grouping is to stay intact, a new Config name belongs above this
    /// point rather than at the end of the class.
    /// </summary>
    public const string MstWarpPlacementData = "MstWarpPlacementData";//../Data/Config/MstWarpPlacementData.asset
    /// <summary>
    /// From here the trailing paths point into ../Data/Config/localize. The suffixes run
    /// Chapter_1_0 to Chapter_1_3, then Chapter_2_1 to Chapter_2_3, Chapter_3_1 to Chapter_3_3 and
    /// Chapter_4_1 to Chapter_4_4. Only the first chapter number has a _0 entry, and only the
    /// fourth has a _4 entry.
    /// </summary>
    public const string MstPartyChatData_Chapter_1_0 = "MstPartyChatData_Chapter_1_0";//../Data/Config/localize/MstPartyChatData_Chapter_1_0.asset
    public const string MstPartyChatData_Chapter_1_1 = "MstPartyChatData_Chapter_1_1";//../Data/Config/localize/MstPartyChatData_Chapter_1_1.asset
    public const string MstPartyChatData_Chapter_1_2 = "MstPartyChatData_Chapter_1_2";//../Data/Config/localize/MstPartyChatData_Chapter_1_2.asset
    public const string MstPartyChatData_Chapter_1_3 = "MstPartyChatData_Chapter_1_3";//../Data/Config/localize/MstPartyChatData_Chapter_1_3.asset
    public const string MstPartyChatData_Chapter_2_1 = "MstPartyChatData_Chapter_2_1";//../Data/Config/localize/MstPartyChatData_Chapter_2_1.asset
    public const string MstPartyChatData_Chapter_2_2 = "MstPartyChatData_Chapter_2_2";//../Data/Config/localize/MstPartyChatData_Chapter_2_2.asset
    public const string MstPartyChatData_Chapter_2_3 = "MstPartyChatData_Chapter_2_3";//../Data/Config/localize/MstPartyChatData_Chapter_2_3.asset
    public const string MstPartyChatData_Chapter_3_1 = "MstPartyChatData_Chapter_3_1";//../Data/Config/localize/MstPartyChatData_Chapter_3_1.asset
    public const string MstPartyChatData_Chapter_3_2 = "MstPartyChatData_Chapter_3_2";//../Data/Config/localize/MstPartyChatData_Chapter_3_2.asset
    public const string MstPartyChatData_Chapter_3_3 = "MstPartyChatData_Chapter_3_3";//../Data/Config/localize/MstPartyChatData_Chapter_3_3.asset
    public const string MstPartyChatData_Chapter_4_1 = "MstPartyChatData_Chapter_4_1";//../Data/Config/localize/MstPartyChatData_Chapter_4_1.asset
    public const string MstPartyChatData_Chapter_4_2 = "MstPartyChatData_Chapter_4_2";//../Data/Config/localize/MstPartyChatData_Chapter_4_2.asset
    public const string MstPartyChatData_Chapter_4_3 = "MstPartyChatData_Chapter_4_3";//../Data/Config/localize/MstPartyChatData_Chapter_4_3.asset
    public const string MstPartyChatData_Chapter_4_4 = "MstPartyChatData_Chapter_4_4";//../Data/Config/localize/MstPartyChatData_Chapter_4_4.asset
    /// <summary>
    /// MstPartyChatData_SubEvent closes the localize block. It has no chapter number and sorts
    /// after the Chapter entries because S follows C.
    /// </summary>
    public const string MstPartyChatData_SubEvent = "MstPartyChatData_SubEvent";//../Data/Config/localize/MstPartyChatData_SubEvent.asset
    /// <summary>
    /// EventTest breaks the Mst naming used so far, and its path sits directly under ../Data, like
    /// the two initialize entries at the top. The names array keeps it in the same relative place,
    /// between the party chat block and the Environment block.
    /// </summary>
    public const string EventTest = "EventTest";//../Data/EventTest.asset
    /// <summary>
    /// From here to mw_0002_01 every path points into ../Data/Environment. Apart from one test
    /// name, the names follow ma_ or mw_, four digits, an underscore and two more digits, in
    /// ascending order. The numbers are not contiguous: ma_0001_01 is followed by ma_0003_01, so
    /// building these names from counters would produce strings that have no constant here.
    /// </summary>
    public const string ma_0001_01 = "ma_0001_01";//../Data/Environment/ma_0001_01.asset
    public const string ma_0003_01 = "ma_0003_01";//../Data/Environment/ma_0003_01.asset
    public const string ma_0004_01 = "ma_0004_01";//../Data/Environment/ma_0004_01.asset
    public const string ma_0005_01 = "ma_0005_01";//../Data/Environment/ma_0005_01.asset
    public const string ma_0006_01 = "ma_0006_01";//../Data/Environment/ma_0006_01.asset
    public const string ma_0007_01 = "ma_0007_01";//../Data/Environment/ma_0007_01.asset
    public const string ma_0008_01 = "ma_0008_01";//../Data/Environment/ma_0008_01.asset
    /// <summary>
    /// ma_0008_14 follows ma_0008_01 with nothing in between, another case of the two-digit part
    /// not counting up by one. Each pair of numbers has to be copied exactly as the asset file is
    /// named.
    /// </summary>
    public const string ma_0008_14 = "ma_0008_14";//../Data/Environment/ma_0008_14.asset
    public const string ma_0009_01 = "ma_0009_01";//../Data/Environment/ma_0009_01.asset
    public const string ma_0010_01 = "ma_0010_01";//../Data/Environment/ma_0010_01.asset
    public const string ma_0011_01 = "ma_0011_01";//../Data/Environment/ma_0011_01.asset
    public const string ma_0011_02 = "ma_0011_02";//../Data/Environment/ma_0011_02.asset
    /// <summary>
    /// Within the 0011 group, the two-digit part runs 01 and 02, then 11 through 22 without a
    /// break. A new entry in this range has to go at its numeric place in both this list and names.
    /// </summary>
    public const string ma_0011_11 = "ma_0011_11";//../Data/Environment/ma_0011_11.asset
    public const string ma_0011_12 = "ma_0011_12";//../Data/Environment/ma_0011_12.asset
    public const string ma_0011_13 = "ma_0011_13";//../Data/Environment/ma_0011_13.asset
    public const string ma_0011_14 = "ma_0011_14";//../Data/Environment/ma_0011_14.asset
    public const string ma_0011_15 = "ma_0011_15";//../Data/Environment/ma_0011_15.asset
    public const string ma_0011_16 = "ma_0011_16";//../Data/Environment/ma_0011_16.asset
    public const string ma_0011_17 = "ma_0011_17";//../Data/Environment/ma_0011_17.asset
    public const string ma_0011_18 = "ma_0011_18";//../Data/Environment/ma_0011_18.asset
    public const string ma_0011_19 = "ma_0011_19";//../Data/Environment/ma_0011_19.asset
    public const string ma_0011_20 = "ma_0011_20";//../Data/Environment/ma_0011_20.asset
    public const string ma_0011_21 = "ma_0011_21";//../Data/Environment/ma_0011_21.asset
    public const string ma_0011_22 = "ma_0011_22";//../Data/Environment/ma_0011_22.asset
    public const string ma_0012_01 = "ma_0012_01";//../Data/Environment/ma_0012_01.asset
    public const string ma_0012_02 = "ma_0012_02";//../Data/Environment/ma_0012_02.asset
    public const string ma_0012_11 = "ma_0012_11";//../Data/Environment/ma_0012_11.asset
    public const string ma_0012_21 = "ma_0012_21";//../Data/Environment/ma_0012_21.asset
    public const string ma_0012_22 = "ma_0012_22";//../Data/Environment/ma_0012_22.asset
    public const string ma_0012_23 = "ma_0012_23";//../Data/Environment/ma_0012_23.asset
    public const string ma_0012_24 = "ma_0012_24";//../Data/Environment/ma_0012_24.asset
    public const string ma_0012_25 = "ma_0012_25";//../Data/Environment/ma_0012_25.asset
    public const string ma_0013_01 = "ma_0013_01";//../Data/Environment/ma_0013_01.asset
    public const string ma_0013_11 = "ma_0013_11";//../Data/Environment/ma_0013_11.asset
    public const string ma_0013_12 = "ma_0013_12";//../Data/Environment/ma_0013_12.asset
    public const string ma_0013_21 = "ma_0013_21";//../Data/Environment/ma_0013_21.asset
    public const string ma_0013_22 = "ma_0013_22";//../Data/Environment/ma_0013_22.asset
    /// <summary>
    /// ma_0013_24 follows ma_0013_22 with no _23, and the 0013 group has no _02 either, so the
    /// listed numbers within one group can skip at any position.
    /// </summary>
    public const string ma_0013_24 = "ma_0013_24";//../Data/Environment/ma_0013_24.asset
    public const string ma_0014_01 = "ma_0014_01";//../Data/Environment/ma_0014_01.asset
    public const string ma_0014_02 = "ma_0014_02";//../Data/Environment/ma_0014_02.asset
    public const string ma_0014_11 = "ma_0014_11";//../Data/Environment/ma_0014_11.asset
    /// <summary>
    /// ma_0101_01 begins the groups whose four-digit part starts with 01. In text order these
    /// follow the 00 groups because the third character of the digits, 1, comes after 0.
    /// </summary>
    public const string ma_0101_01 = "ma_0101_01";//../Data/Environment/ma_0101_01.asset
    public const string ma_0101_02 = "ma_0101_02";//../Data/Environment/ma_0101_02.asset
    public const string ma_0101_11 = "ma_0101_11";//../Data/Environment/ma_0101_11.asset
    public const string ma_0101_12 = "ma_0101_12";//../Data/Environment/ma_0101_12.asset
    public const string ma_0101_13 = "ma_0101_13";//../Data/Environment/ma_0101_13.asset
    public const string ma_0101_14 = "ma_0101_14";//../Data/Environment/ma_0101_14.asset
    public const string ma_0101_15 = "ma_0101_15";//../Data/Environment/ma_0101_15.asset
    public const string ma_0101_16 = "ma_0101_16";//../Data/Environment/ma_0101_16.asset
    public const string ma_0101_17 = "ma_0101_17";//../Data/Environment/ma_0101_17.asset
    public const string ma_0102_01 = "ma_0102_01";//../Data/Environment/ma_0102_01.asset
    /// <summary>
    /// ma_0102_01_Level adds a _Level suffix to an ordinary name. Under ordinal order it sits
    /// between ma_0102_01 and ma_0102_02, because the strings match up to ma_0102_0, after which 1
    /// sorts before 2. Tracing its path, ../Data/Environment/ma_0102_01_Level.asset without folder
    /// and extension gives exactly the value here.
    /// </summary>
    public const string ma_0102_01_Level = "ma_0102_01_Level";//../Data/Environment/ma_0102_01_Level.asset
    public const string ma_0102_02 = "ma_0102_02";//../Data/Environment/ma_0102_02.asset
    public const string ma_0103_01 = "ma_0103_01";//../Data/Environment/ma_0103_01.asset
    public const string ma_0104_01 = "ma_0104_01";//../Data/Environment/ma_0104_01.asset
    public const string ma_0105_01 = "ma_0105_01";//../Data/Environment/ma_0105_01.asset
    public const string ma_0105_11 = "ma_0105_11";//../Data/Environment/ma_0105_11.asset
    public const string ma_0105_12 = "ma_0105_12";//../Data/Environment/ma_0105_12.asset
    public const string ma_0105_13 = "ma_0105_13";//../Data/Environment/ma_0105_13.asset
    public const string ma_0106_01 = "ma_0106_01";//../Data/Environment/ma_0106_01.asset
    public const string ma_0106_02 = "ma_0106_02";//../Data/Environment/ma_0106_02.asset
    public const string ma_0106_03 = "ma_0106_03";//../Data/Environment/ma_0106_03.asset
    public const string ma_0106_04 = "ma_0106_04";//../Data/Environment/ma_0106_04.asset
    public const string ma_0107_01 = "ma_0107_01";//../Data/Environment/ma_0107_01.asset
    public const string ma_0107_02 = "ma_0107_02";//../Data/Environment/ma_0107_02.asset
    public const string ma_0107_03 = "ma_0107_03";//../Data/Environment/ma_0107_03.asset
    public const string ma_0108_01 = "ma_0108_01";//../Data/Environment/ma_0108_01.asset
    public const string ma_0108_02 = "ma_0108_02";//../Data/Environment/ma_0108_02.asset
    public const string ma_0108_03 = "ma_0108_03";//../Data/Environment/ma_0108_03.asset
    public const string ma_0108_04 = "ma_0108_04";//../Data/Environment/ma_0108_04.asset
    public const string ma_0108_05 = "ma_0108_05";//../Data/Environment/ma_0108_05.asset
    public const string ma_0109_01 = "ma_0109_01";//../Data/Environment/ma_0109_01.asset
    public const string ma_0109_11 = "ma_0109_11";//../Data/Environment/ma_0109_11.asset
    /// <summary>
    /// ma_0201_01 opens the groups starting with 02. As in the 01 range, each four-digit group
    /// lists its two-digit numbers in ascending order, and not every group has entries above _01.
    /// </summary>
    public const string ma_0201_01 = "ma_0201_01";//../Data/Environment/ma_0201_01.asset
    public const string ma_0201_11 = "ma_0201_11";//../Data/Environment/ma_0201_11.asset
    public const string ma_0201_12 = "ma_0201_12";//../Data/Environment/ma_0201_12.asset
    public const string ma_0201_13 = "ma_0201_13";//../Data/Environment/ma_0201_13.asset
    public const string ma_0201_14 = "ma_0201_14";//../Data/Environment/ma_0201_14.asset
    public const string ma_0201_15 = "ma_0201_15";//../Data/Environment/ma_0201_15.asset
    public const string ma_0202_01 = "ma_0202_01";//../Data/Environment/ma_0202_01.asset
    public const string ma_0202_02 = "ma_0202_02";//../Data/Environment/ma_0202_02.asset
    public const string ma_0202_03 = "ma_0202_03";//../Data/Environment/ma_0202_03.asset
    public const string ma_0202_04 = "ma_0202_04";//../Data/Environment/ma_0202_04.asset
    public const string ma_0202_05 = "ma_0202_05";//../Data/Environment/ma_0202_05.asset
    public const string ma_0203_01 = "ma_0203_01";//../Data/Environment/ma_0203_01.asset
    public const string ma_0203_02 = "ma_0203_02";//../Data/Environment/ma_0203_02.asset
    public const string ma_0204_01 = "ma_0204_01";//../Data/Environment/ma_0204_01.asset
    /// <summary>
    /// The listing jumps from ma_0204_01 to ma_0206_01, and no ma_0205 group appears among these
    /// constants.
    /// </summary>
    public const string ma_0206_01 = "ma_0206_01";//../Data/Environment/ma_0206_01.asset
    public const string ma_0206_02 = "ma_0206_02";//../Data/Environment/ma_0206_02.asset
    public const string ma_0206_03 = "ma_0206_03";//../Data/Environment/ma_0206_03.asset
    public const string ma_0206_04 = "ma_0206_04";//../Data/Environment/ma_0206_04.asset
    public const string ma_0207_01 = "ma_0207_01";//../Data/Environment/ma_0207_01.asset
    public const string ma_0207_02 = "ma_0207_02";//../Data/Environment/ma_0207_02.asset
    public const string ma_0207_11 = "ma_0207_11";//../Data/Environment/ma_0207_11.asset
    public const string ma_0207_12 = "ma_0207_12";//../Data/Environment/ma_0207_12.asset
    public const string ma_0207_13 = "ma_0207_13";//../Data/Environment/ma_0207_13.asset
    public const string ma_0207_14 = "ma_0207_14";//../Data/Environment/ma_0207_14.asset
    public const string ma_0207_15 = "ma_0207_15";//../Data/Environment/ma_0207_15.asset
    public const string ma_0208_01 = "ma_0208_01";//../Data/Environment/ma_0208_01.asset
    public const string ma_0208_02 = "ma_0208_02";//../Data/Environment/ma_0208_02.asset
    public const string ma_0209_01 = "ma_0209_01";//../Data/Environment/ma_0209_01.asset
    public const string ma_0210_01 = "ma_0210_01";//../Data/Environment/ma_0210_01.asset
    public const string ma_0210_11 = "ma_0210_11";//../Data/Environment/ma_0210_11.asset
    public const string ma_0210_12 = "ma_0210_12";//../Data/Environment/ma_0210_12.asset
    public const string ma_0210_13 = "ma_0210_13";//../Data/Environment/ma_0210_13.asset
    public const string ma_0210_14 = "ma_0210_14";//../Data/Environment/ma_0210_14.asset
    public const string ma_0210_15 = "ma_0210_15";//../Data/Environment/ma_0210_15.asset
    public const string ma_0210_16 = "ma_0210_16";//../Data/Environment/ma_0210_16.asset
    public const string ma_0211_01 = "ma_0211_01";//../Data/Environment/ma_0211_01.asset
    public const string ma_0212_01 = "ma_0212_01";//../Data/Environment/ma_0212_01.asset
    public const string ma_0212_11 = "ma_0212_11";//../Data/Environment/ma_0212_11.asset
    public const string ma_0212_12 = "ma_0212_12";//../Data/Environment/ma_0212_12.asset
    public const string ma_0212_13 = "ma_0212_13";//../Data/Environment/ma_0212_13.asset
    public const string ma_0212_14 = "ma_0212_14";//../Data/Environment/ma_0212_14.asset
    public const string ma_0212_21 = "ma_0212_21";//../Data/Environment/ma_0212_21.asset
    public const string ma_0212_22 = "ma_0212_22";//../Data/Environment/ma_0212_22.asset
    public const string ma_0212_23 = "ma_0212_23";//../Data/Environment/ma_0212_23.asset
    public const string ma_0212_24 = "ma_0212_24";//../Data/Environment/ma_0212_24.asset
    public const string ma_0212_25 = "ma_0212_25";//../Data/Environment/ma_0212_25.asset
    public const string ma_0213_01 = "ma_0213_01";//../Data/Environment/ma_0213_01.asset
    public const string ma_0213_11 = "ma_0213_11";//../Data/Environment/ma_0213_11.asset
    public const string ma_0213_12 = "ma_0213_12";//../Data/Environment/ma_0213_12.asset
    public const string ma_0213_13 = "ma_0213_13";//../Data/Environment/ma_0213_13.asset
    public const string ma_0213_14 = "ma_0213_14";//../Data/Environment/ma_0213_14.asset
    public const string ma_0301_01 = "ma_0301_01";//../Data/Environment/ma_0301_01.asset
    public const string ma_0301_02 = "ma_0301_02";//../Data/Environment/ma_0301_02.asset
    /// <summary>
    /// The 0301 group lists _01, _02, _04 and _05, skipping _03.
    /// </summary>
    public const string ma_0301_04 = "ma_0301_04";//../Data/Environment/ma_0301_04.asset
    public const string ma_0301_05 = "ma_0301_05";//../Data/Environment/ma_0301_05.asset
    public const string ma_0302_01 = "ma_0302_01";//../Data/Environment/ma_0302_01.asset
    public const string ma_0302_11 = "ma_0302_11";//../Data/Environment/ma_0302_11.asset
    public const string ma_0302_12 = "ma_0302_12";//../Data/Environment/ma_0302_12.asset
    public const string ma_0302_21 = "ma_0302_21";//../Data/Environment/ma_0302_21.asset
    public const string ma_0302_31 = "ma_0302_31";//../Data/Environment/ma_0302_31.asset
    public const string ma_0302_32 = "ma_0302_32";//../Data/Environment/ma_0302_32.asset
    public const string ma_0303_01 = "ma_0303_01";//../Data/Environment/ma_0303_01.asset
    public const string ma_0303_02 = "ma_0303_02";//../Data/Environment/ma_0303_02.asset
    public const string ma_0303_03 = "ma_0303_03";//../Data/Environment/ma_0303_03.asset
    public const string ma_0303_04 = "ma_0303_04";//../Data/Environment/ma_0303_04.asset
    public const string ma_0303_05 = "ma_0303_05";//../Data/Environment/ma_0303_05.asset
    public const string ma_0303_06 = "ma_0303_06";//../Data/Environment/ma_0303_06.asset
    public const string ma_0304_01 = "ma_0304_01";//../Data/Environment/ma_0304_01.asset
    public const string ma_0304_02 = "ma_0304_02";//../Data/Environment/ma_0304_02.asset
    public const string ma_0305_01 = "ma_0305_01";//../Data/Environment/ma_0305_01.asset
    public const string ma_0305_02 = "ma_0305_02";//../Data/Environment/ma_0305_02.asset
    public const string ma_0305_03 = "ma_0305_03";//../Data/Environment/ma_0305_03.asset
    /// <summary>
    /// ma_0401_01 opens the groups starting with 04, which run 0401 to 0406 and then jump to 0411
    /// and 0412.
    /// </summary>
    public const string ma_0401_01 = "ma_0401_01";//../Data/Environment/ma_0401_01.asset
    public const string ma_0402_01 = "ma_0402_01";//../Data/Environment/ma_0402_01.asset
    public const string ma_0402_11 = "ma_0402_11";//../Data/Environment/ma_0402_11.asset
    public const string ma_0402_12 = "ma_0402_12";//../Data/Environment/ma_0402_12.asset
    public const string ma_0402_13 = "ma_0402_13";//../Data/Environment/ma_0402_13.asset
    public const string ma_0402_14 = "ma_0402_14";//../Data/Environment/ma_0402_14.asset
    public const string ma_0402_15 = "ma_0402_15";//../Data/Environment/ma_0402_15.asset
    public const string ma_0403_01 = "ma_0403_01";//../Data/Environment/ma_0403_01.asset
    public const string ma_0404_01 = "ma_0404_01";//../Data/Environment/ma_0404_01.asset
    public const string ma_0404_02 = "ma_0404_02";//../Data/Environment/ma_0404_02.asset
    public const string ma_0405_01 = "ma_0405_01";//../Data/Environment/ma_0405_01.asset
    public const string ma_0406_01 = "ma_0406_01";//../Data/Environment/ma_0406_01.asset
    public const string ma_0406_02 = "ma_0406_02";//../Data/Environment/ma_0406_02.asset
    public const string ma_0406_03 = "ma_0406_03";//../Data/Environment/ma_0406_03.asset
    public const string ma_0406_04 = "ma_0406_04";//../Data/Environment/ma_0406_04.asset
    public const string ma_0411_01 = "ma_0411_01";//../Data/Environment/ma_0411_01.asset
    public const string ma_0411_02 = "ma_0411_02";//../Data/Environment/ma_0411_02.asset
    public const string ma_0411_03 = "ma_0411_03";//../Data/Environment/ma_0411_03.asset
    public const string ma_0411_04 = "ma_0411_04";//../Data/Environment/ma_0411_04.asset
    public const string ma_0411_05 = "ma_0411_05";//../Data/Environment/ma_0411_05.asset
    public const string ma_0412_01 = "ma_0412_01";//../Data/Environment/ma_0412_01.asset
    public const string ma_0412_02 = "ma_0412_02";//../Data/Environment/ma_0412_02.asset
    /// <summary>
    /// ma_0501_02 is the only 0501 entry, so unlike the groups around it, this group does not start
    /// at _01. Code that assumed each group had an _01 name would miss it.
    /// </summary>
    public const string ma_0501_02 = "ma_0501_02";//../Data/Environment/ma_0501_02.asset
    public const string ma_0502_01 = "ma_0502_01";//../Data/Environment/ma_0502_01.asset
    public const string ma_0502_11 = "ma_0502_11";//../Data/Environment/ma_0502_11.asset
    public const string ma_0503_01 = "ma_0503_01";//../Data/Environment/ma_0503_01.asset
    /// <summary>
    /// After ma_0503_01 the listing jumps to ma_0701_01, so no group starting with 06 appears. The
    /// 0702 group is also absent between ma_0701_01 and ma_0703_01.
    /// </summary>
    public const string ma_0701_01 = "ma_0701_01";//../Data/Environment/ma_0701_01.asset
    public const string ma_0703_01 = "ma_0703_01";//../Data/Environment/ma_0703_01.asset
    public const string ma_0704_01 = "ma_0704_01";//../Data/Environment/ma_0704_01.asset
    public const string ma_0704_02 = "ma_0704_02";//../Data/Environment/ma_0704_02.asset
    /// <summary>
    /// ma_test_Gimmick is the only Environment name without numbers. Because t follows every digit
    /// in ordinal order, it lands after ma_0704_02 and before the mw_ names, which come last
    /// because w sorts after a.
    /// </summary>
    public const string ma_test_Gimmick = "ma_test_Gimmick";//../Data/Environment/ma_test_Gimmick.asset
    /// <summary>
    /// mw_0001_01 starts the second prefix in this folder. The mw_ names reuse the same digit
    /// pattern, so ma_0001_01 and mw_0001_01 differ only in their second letter and are separate
    /// entries.
    /// </summary>
    public const string mw_0001_01 = "mw_0001_01";//../Data/Environment/mw_0001_01.asset
    /// <summary>
    /// mw_0001_01_Level and ma_0102_01_Level are the only two _Level names in the class, and each
    /// is placed straight after the unsuffixed name it extends.
    /// </summary>
    public const string mw_0001_01_Level = "mw_0001_01_Level";//../Data/Environment/mw_0001_01_Level.asset
    public const string mw_0001_02 = "mw_0001_02";//../Data/Environment/mw_0001_02.asset
    public const string mw_0002_01 = "mw_0002_01";//../Data/Environment/mw_0002_01.asset
    /// <summary>
    /// NeckControlTest, like EventTest, sits directly under ../Data and lacks the Mst prefix. The
    /// two are not listed together: each appears where the block boundary around it falls.
    /// </summary>
    public const string NeckControlTest = "NeckControlTest";//../Data/NeckControlTest.asset
    /// <summary>
    /// The Text/localize block reuses the fourteen chapter suffixes of the party chat block one for
    /// one, from Chapter_1_0 to Chapter_4_4, under the MstSystemTextData stem. The SubEvent suffix
    /// also appears in both blocks.
    /// </summary>
    public const string MstSystemTextData_Chapter_1_0 = "MstSystemTextData_Chapter_1_0";//../Data/Text/localize/MstSystemTextData_Chapter_1_0.asset
    public const string MstSystemTextData_Chapter_1_1 = "MstSystemTextData_Chapter_1_1";//../Data/Text/localize/MstSystemTextData_Chapter_1_1.asset
    public const string MstSystemTextData_Chapter_1_2 = "MstSystemTextData_Chapter_1_2";//../Data/Text/localize/MstSystemTextData_Chapter_1_2.asset
    public const string MstSystemTextData_Chapter_1_3 = "MstSystemTextData_Chapter_1_3";//../Data/Text/localize/MstSystemTextData_Chapter_1_3.asset
    public const string MstSystemTextData_Chapter_2_1 = "MstSystemTextData_Chapter_2_1";//../Data/Text/localize/MstSystemTextData_Chapter_2_1.asset
    public const string MstSystemTextData_Chapter_2_2 = "MstSystemTextData_Chapter_2_2";//../Data/Text/localize/MstSystemTextData_Chapter_2_2.asset
    public const string MstSystemTextData_Chapter_2_3 = "MstSystemTextData_Chapter_2_3";//../Data/Text/localize/MstSystemTextData_Chapter_2_3.asset
    public const string MstSystemTextData_Chapter_3_1 = "MstSystemTextData_Chapter_3_1";//../Data/Text/localize/MstSystemTextData_Chapter_3_1.asset
    public const string MstSystemTextData_Chapter_3_2 = "MstSystemTextData_Chapter_3_2";//../Data/Text/localize/MstSystemTextData_Chapter_3_2.asset
    public const string MstSystemTextData_Chapter_3_3 = "MstSystemTextData_Chapter_3_3";//../Data/Text/localize/MstSystemTextData_Chapter_3_3.asset
    public const string MstSystemTextData_Chapter_4_1 = "MstSystemTextData_Chapter_4_1";//../Data/Text/localize/MstSystemTextData_Chapter_4_1.asset
    public const string MstSystemTextData_Chapter_4_2 = "MstSystemTextData_Chapter_4_2";//../Data/Text/localize/MstSystemTextData_Chapter_4_2.asset
    public const string MstSystemTextData_Chapter_4_3 = "MstSystemTextData_Chapter_4_3";//../Data/Text/localize/MstSystemTextData_Chapter_4_3.asset
    public const string MstSystemTextData_Chapter_4_4 = "MstSystemTextData_Chapter_4_4";//../Data/Text/localize/MstSystemTextData_Chapter_4_4.asset
    /// <summary>
    /// Battle, Debug, Field and Menu come after the Chapter entries even though B sorts before C,
    /// so this block, unlike Config, is not in strict character order. A new name here cannot be
    /// placed by ordinal comparison alone.
    /// </summary>
    public const string MstSystemTextData_Battle = "MstSystemTextData_Battle";//../Data/Text/localize/MstSystemTextData_Battle.asset
    public const string MstSystemTextData_Debug = "MstSystemTextData_Debug";//../Data/Text/localize/MstSystemTextData_Debug.asset
    public const string MstSystemTextData_Field = "MstSystemTextData_Field";//../Data/Text/localize/MstSystemTextData_Field.asset
    public const string MstSystemTextData_Menu = "MstSystemTextData_Menu";//../Data/Text/localize/MstSystemTextData_Menu.asset
    public const string MstSystemTextData_SubEvent = "MstSystemTextData_SubEvent";//../Data/Text/localize/MstSystemTextData_SubEvent.asset
    /// <summary>
    /// Eight entries under ../Data/Title share the MstTitle stem and are ordered by the word after
    /// it, from Airship through Terrain.
    /// </summary>
    public const string MstTitleAirshipData = "MstTitleAirshipData";//../Data/Title/MstTitleAirshipData.asset
    /// <summary>
    /// MstTitleArtifactData and MstTitleCharacterData repeat words used in Config and Unique names,
    /// but the MstTitle stem keeps their values distinct from MstArtifactData and
    /// MstUniqueTextData_Character.
    /// </summary>
    public const string MstTitleArtifactData = "MstTitleArtifactData";//../Data/Title/MstTitleArtifactData.asset
    public const string MstTitleCharacterData = "MstTitleCharacterData";//../Data/Title/MstTitleCharacterData.asset
    public const string MstTitleMoonData = "MstTitleMoonData";//../Data/Title/MstTitleMoonData.asset
    public const string MstTitleProgressData = "MstTitleProgressData";//../Data/Title/MstTitleProgressData.asset
    public const string MstTitleShipData = "MstTitleShipData";//../Data/Title/MstTitleShipData.asset
    public const string MstTitleSkyData = "MstTitleSkyData";//../Data/Title/MstTitleSkyData.asset
    public const string MstTitleTerrainData = "MstTitleTerrainData";//../Data/Title/MstTitleTerrainData.asset
    /// <summary>
    /// The Unique block holds fourteen MstUniqueTextData names, each with one suffix after the
    /// underscore, followed by five MstVulgarWordsData names. All nineteen paths point into
    /// ../Data/Unique.
    /// </summary>
    public const string MstUniqueTextData_Artifact = "MstUniqueTextData_Artifact";//../Data/Unique/MstUniqueTextData_Artifact.asset
    public const string MstUniqueTextData_BuffDebuff = "MstUniqueTextData_BuffDebuff";//../Data/Unique/MstUniqueTextData_BuffDebuff.asset
    public const string MstUniqueTextData_Character = "MstUniqueTextData_Character";//../Data/Unique/MstUniqueTextData_Character.asset
    public const string MstUniqueTextData_EnemySkill = "MstUniqueTextData_EnemySkill";//../Data/Unique/MstUniqueTextData_EnemySkill.asset
    public const string MstUniqueTextData_Etc = "MstUniqueTextData_Etc";//../Data/Unique/MstUniqueTextData_Etc.asset
    public const string MstUniqueTextData_Floor = "MstUniqueTextData_Floor";//../Data/Unique/MstUniqueTextData_Floor.asset
    public const string MstUniqueTextData_Item = "MstUniqueTextData_Item";//../Data/Unique/MstUniqueTextData_Item.asset
    public const string MstUniqueTextData_Lost = "MstUniqueTextData_Lost";//../Data/Unique/MstUniqueTextData_Lost.asset
    public const string MstUniqueTextData_PlayerSkill = "MstUniqueTextData_PlayerSkill";//../Data/Unique/MstUniqueTextData_PlayerSkill.asset
    public const string MstUniqueTextData_Setsuna = "MstUniqueTextData_Setsuna";//../Data/Unique/MstUniqueTextData_Setsuna.asset
    public const string MstUniqueTextData_Shop = "MstUniqueTextData_Shop";//../Data/Unique/MstUniqueTextData_Shop.asset
    public const string MstUniqueTextData_Summary = "MstUniqueTextData_Summary";//../Data/Unique/MstUniqueTextData_Summary.asset
    public const string MstUniqueTextData_Tips = "MstUniqueTextData_Tips";//../Data/Unique/MstUniqueTextData_Tips.asset
    public const string MstUniqueTextData_Tutorial = "MstUniqueTextData_Tutorial";//../Data/Unique/MstUniqueTextData_Tutorial.asset
    /// <summary>
    /// The five suffixes EN, EU, FR, GE and JP are used as they stand, and nothing in this class
    /// selects among them or relates one to another.
    /// </summary>
    public const string MstVulgarWordsData_EN = "MstVulgarWordsData_EN";//../Data/Unique/MstVulgarWordsData_EN.asset
    public const string MstVulgarWordsData_EU = "MstVulgarWordsData_EU";//../Data/Unique/MstVulgarWordsData_EU.asset
    public const string MstVulgarWordsData_FR = "MstVulgarWordsData_FR";//../Data/Unique/MstVulgarWordsData_FR.asset
    public const string MstVulgarWordsData_GE = "MstVulgarWordsData_GE";//../Data/Unique/MstVulgarWordsData_GE.asset
    /// <summary>
    /// MstVulgarWordsData_JP is the last constant. A constant added anywhere above is not picked up
    /// by names automatically: it must also be written into the array initializer, at the matching
    /// position if the array is to keep mirroring the declaration order.
    /// </summary>
    public const string MstVulgarWordsData_JP = "MstVulgarWordsData_JP";//../Data/Unique/MstVulgarWordsData_JP.asset

    
    /// <summary>
    /// Holds the constants above in declaration order, so names[0] is MstInitializeCharacterData,
    /// names[1] is MstInitializeSystemData and names[2] is MstAreaData. Because the elements are
    /// the constants rather than repeated literals, changing a constant's value changes its element
    /// as well. The readonly modifier fixes only which array the field refers to. The initializer
    /// runs once, before the field is first read, and afterwards individual slots remain
    /// assignable, so a write to names[i] is seen by every other reader.
    /// </summary>
    public static readonly string[] names = new string[]
    {
        ScriptableObjName.MstInitializeCharacterData,
        ScriptableObjName.MstInitializeSystemData,
        ScriptableObjName.MstAreaData,
        ScriptableObjName.MstArtifactData,
        ScriptableObjName.MstArtifactReleasePlacementData,
        ScriptableObjName.MstBattleCollisionData,
        ScriptableObjName.MstBattlePassiveData,
        ScriptableObjName.MstBattleSequenceData,
        ScriptableObjName.MstBridgePlacementData,
        ScriptableObjName.MstBronzeStatuePlacementData,
        ScriptableObjName.MstBuffData,
        ScriptableObjName.MstColosseumData,
        ScriptableObjName.MstConversationTextData,
        ScriptableObjName.MstDebuffData,
        ScriptableObjName.MstDestructionPlacementData,
        ScriptableObjName.MstDoorPlacementData,
        ScriptableObjName.MstEffectCommonData,
        ScriptableObjName.MstEffectEnemyBossData,
        ScriptableObjName.MstEffectEnemyData,
        ScriptableObjName.MstEffectEventData,
        ScriptableObjName.MstEffectPlayer01Data,
        ScriptableObjName.MstEffectPlayer02Data,
        ScriptableObjName.MstEffectPlayer03Data,
        ScriptableObjName.MstEffectPlayer04Data,
        ScriptableObjName.MstEffectPlayer05Data,
        ScriptableObjName.MstEffectPlayer06Data,
        ScriptableObjName.MstEffectPlayer07Data,
        ScriptableObjName.MstEffectPlayer08Data,
        ScriptableObjName.MstElevatorMapJumpPlacementData,
        ScriptableObjName.MstElevatorPlacementData,
        ScriptableObjName.MstEnemyAiData,
        ScriptableObjName.MstEnemyData,
        ScriptableObjName.MstEnemyEraserPlacementData,
        ScriptableObjName.MstEnemyGrowthData,
        ScriptableObjName.MstEnemyPlacementData,
        ScriptableObjName.MstEnemySetData,
        ScriptableObjName.MstEventCollisionPlacementData,
        ScriptableObjName.MstExDungeonData,
        ScriptableObjName.MstExDungeonFloorData,
        ScriptableObjName.MstExDungeonWarpMapJumpPlacementData,
        ScriptableObjName.MstFallPointPlacementData,
        ScriptableObjName.MstFishingPlacementData,
        ScriptableObjName.MstFloorData,
        ScriptableObjName.MstFloorPlacementData,
        ScriptableObjName.MstForceFieldPlacementData,
        ScriptableObjName.MstGameFlowData,
        ScriptableObjName.MstGimmickData,
        ScriptableObjName.MstGlobalArtifactData,
        ScriptableObjName.MstGlobalBattleData,
        ScriptableObjName.MstGlobalConfigData,
        ScriptableObjName.MstGlobalEventData,
        ScriptableObjName.MstGlobalFieldData,
        ScriptableObjName.MstGlobalItemData,
        ScriptableObjName.MstGlossaryData,
        ScriptableObjName.MstGroundData,
        ScriptableObjName.MstItemBoxPlacementData,
        ScriptableObjName.MstItemConsumptionData,
        ScriptableObjName.MstItemGuardData,
        ScriptableObjName.MstItemMaterialData,
        ScriptableObjName.MstItemMemoryData,
        ScriptableObjName.MstItemSpritniteData,
        ScriptableObjName.MstItemValuableData,
        ScriptableObjName.MstItemWeaponData,
        ScriptableObjName.MstLostObjectPlacementData,
        ScriptableObjName.MstLostPointPlacementData,
        ScriptableObjName.MstMachineryData,
        ScriptableObjName.MstMachineryGrowthData,
        ScriptableObjName.MstMapJumpPlacementData,
        ScriptableObjName.MstMemoryExtractionData,
        ScriptableObjName.MstMeshColorPlacementData,
        ScriptableObjName.MstMotionCommonData,
        ScriptableObjName.MstMotionEnemyBossData,
        ScriptableObjName.MstMotionEnemyData,
        ScriptableObjName.MstMotionEventData,
        ScriptableObjName.MstMotionPlayer01Data,
        ScriptableObjName.MstMotionPlayer02Data,
        ScriptableObjName.MstMotionPlayer03Data,
        ScriptableObjName.MstMotionPlayer04Data,
        ScriptableObjName.MstMotionPlayer05Data,
        ScriptableObjName.MstMotionPlayer06Data,
        ScriptableObjName.MstMotionPlayer07Data,
        ScriptableObjName.MstMotionPlayer08Data,
        ScriptableObjName.MstNpcData,
        ScriptableObjName.MstNpcPlacementData,
        ScriptableObjName.MstObstaclePlacementData,
        ScriptableObjName.MstOriginalCommand0101Data,
        ScriptableObjName.MstOriginalCommand0201Data,
        ScriptableObjName.MstOriginalCommand0301Data,
        ScriptableObjName.MstOriginalCommand0302Data,
        ScriptableObjName.MstOriginalCommand0401Data,
        ScriptableObjName.MstOriginalCommand0501Data,
        ScriptableObjName.MstOriginalCommand0601Data,
        ScriptableObjName.MstOriginalCommand0602Data,
        ScriptableObjName.MstOriginalCommand0701Data,
        ScriptableObjName.MstOriginalCommand0702Data,
        ScriptableObjName.MstOriginalCommand0703Data,
        ScriptableObjName.MstOriginalCommand0801Data,
        ScriptableObjName.MstOriginalCommand0802Data,
        ScriptableObjName.MstOriginalCommandCommonData,
        ScriptableObjName.MstPanelPlacementData,
        ScriptableObjName.MstPartyChatData,
        ScriptableObjName.MstPatrolCollisionPlacementData,
        ScriptableObjName.MstPatrolPlacementData,
        ScriptableObjName.MstPatrolPointData,
        ScriptableObjName.MstPierPlacementData,
        ScriptableObjName.MstPlayerData,
        ScriptableObjName.MstPlayerGrowthData,
        ScriptableObjName.MstPresentData,
        ScriptableObjName.MstProgressTextData_GameOverText,
        ScriptableObjName.MstProgressTextData_SaveTitle,
        ScriptableObjName.MstRecordVoiceData,
        ScriptableObjName.MstRegionPlacementData,
        ScriptableObjName.MstSavePointPlacementData,
        ScriptableObjName.MstSePlacementData,
        ScriptableObjName.MstSetsunaSystemData,
        ScriptableObjName.MstShiningPointPlacementData,
        ScriptableObjName.MstShopData,
        ScriptableObjName.MstSkillData,
        ScriptableObjName.MstSpecialEffectData,
        ScriptableObjName.MstSubEventFlowData,
        ScriptableObjName.MstSublimationData,
        ScriptableObjName.MstSummaryData,
        ScriptableObjName.MstSymbolPlacementData,
        ScriptableObjName.MstTipsData,
        ScriptableObjName.MstTutorialData,
        ScriptableObjName.MstVoiceBattleCharacterData,
        ScriptableObjName.MstVoiceBattleSkillData,
        ScriptableObjName.MstWarpMapJumpPlacementData,
        ScriptableObjName.MstWarpPlacementData,
        ScriptableObjName.MstPartyChatData_Chapter_1_0,
        ScriptableObjName.MstPartyChatData_Chapter_1_1,
        ScriptableObjName.MstPartyChatData_Chapter_1_2,
        ScriptableObjName.MstPartyChatData_Chapter_1_3,
        ScriptableObjName.MstPartyChatData_Chapter_2_1,
        ScriptableObjName.MstPartyChatData_Chapter_2_2,
        ScriptableObjName.MstPartyChatData_Chapter_2_3,
        ScriptableObjName.MstPartyChatData_Chapter_3_1,
        ScriptableObjName.MstPartyChatData_Chapter_3_2,
        ScriptableObjName.MstPartyChatData_Chapter_3_3,
        ScriptableObjName.MstPartyChatData_Chapter_4_1,
        ScriptableObjName.MstPartyChatData_Chapter_4_2,
        ScriptableObjName.MstPartyChatData_Chapter_4_3,
        ScriptableObjName.MstPartyChatData_Chapter_4_4,
        ScriptableObjName.MstPartyChatData_SubEvent,
        ScriptableObjName.EventTest,
        ScriptableObjName.ma_0001_01,
        ScriptableObjName.ma_0003_01,
        ScriptableObjName.ma_0004_01,
        ScriptableObjName.ma_0005_01,
        ScriptableObjName.ma_0006_01,
        ScriptableObjName.ma_0007_01,
        ScriptableObjName.ma_0008_01,
        ScriptableObjName.ma_0008_14,
        ScriptableObjName.ma_0009_01,
        ScriptableObjName.ma_0010_01,
        ScriptableObjName.ma_0011_01,
        ScriptableObjName.ma_0011_02,
        ScriptableObjName.ma_0011_11,
        ScriptableObjName.ma_0011_12,
        ScriptableObjName.ma_0011_13,
        ScriptableObjName.ma_0011_14,
        ScriptableObjName.ma_0011_15,
        ScriptableObjName.ma_0011_16,
        ScriptableObjName.ma_0011_17,
        ScriptableObjName.ma_0011_18,
        ScriptableObjName.ma_0011_19,
        ScriptableObjName.ma_0011_20,
        ScriptableObjName.ma_0011_21,
        ScriptableObjName.ma_0011_22,
        ScriptableObjName.ma_0012_01,
        ScriptableObjName.ma_0012_02,
        ScriptableObjName.ma_0012_11,
        ScriptableObjName.ma_0012_21,
        ScriptableObjName.ma_0012_22,
        ScriptableObjName.ma_0012_23,
        ScriptableObjName.ma_0012_24,
        ScriptableObjName.ma_0012_25,
        ScriptableObjName.ma_0013_01,
        ScriptableObjName.ma_0013_11,
        ScriptableObjName.ma_0013_12,
        ScriptableObjName.ma_0013_21,
        ScriptableObjName.ma_0013_22,
        ScriptableObjName.ma_0013_24,
        ScriptableObjName.ma_0014_01,
        ScriptableObjName.ma_0014_02,
        ScriptableObjName.ma_0014_11,
        ScriptableObjName.ma_0101_01,
        ScriptableObjName.ma_0101_02,
        ScriptableObjName.ma_0101_11,
        ScriptableObjName.ma_0101_12,
        ScriptableObjName.ma_0101_13,
        ScriptableObjName.ma_0101_14,
        ScriptableObjName.ma_0101_15,
        ScriptableObjName.ma_0101_16,
        ScriptableObjName.ma_0101_17,
        ScriptableObjName.ma_0102_01,
        ScriptableObjName.ma_0102_01_Level,
        ScriptableObjName.ma_0102_02,
        ScriptableObjName.ma_0103_01,
        ScriptableObjName.ma_0104_01,
        ScriptableObjName.ma_0105_01,
        ScriptableObjName.ma_0105_11,
        ScriptableObjName.ma_0105_12,
        ScriptableObjName.ma_0105_13,
        ScriptableObjName.ma_0106_01,
        ScriptableObjName.ma_0106_02,
        ScriptableObjName.ma_0106_03,
        ScriptableObjName.ma_0106_04,
        ScriptableObjName.ma_0107_01,
        ScriptableObjName.ma_0107_02,
        ScriptableObjName.ma_0107_03,
        ScriptableObjName.ma_0108_01,
        ScriptableObjName.ma_0108_02,
        ScriptableObjName.ma_0108_03,
        ScriptableObjName.ma_0108_04,
        ScriptableObjName.ma_0108_05,
        ScriptableObjName.ma_0109_01,
        ScriptableObjName.ma_0109_11,
        ScriptableObjName.ma_0201_01,
        ScriptableObjName.ma_0201_11,
        ScriptableObjName.ma_0201_12,
        ScriptableObjName.ma_0201_13,
        ScriptableObjName.ma_0201_14,
        ScriptableObjName.ma_0201_15,
        ScriptableObjName.ma_0202_01,
        ScriptableObjName.ma_0202_02,
        ScriptableObjName.ma_0202_03,
        ScriptableObjName.ma_0202_04,
        ScriptableObjName.ma_0202_05,
        ScriptableObjName.ma_0203_01,
        ScriptableObjName.ma_0203_02,
        ScriptableObjName.ma_0204_01,
        ScriptableObjName.ma_0206_01,
        ScriptableObjName.ma_0206_02,
        ScriptableObjName.ma_0206_03,
        ScriptableObjName.ma_0206_04,
        ScriptableObjName.ma_0207_01,
        ScriptableObjName.ma_0207_02,
        ScriptableObjName.ma_0207_11,
        ScriptableObjName.ma_0207_12,
        ScriptableObjName.ma_0207_13,
        ScriptableObjName.ma_0207_14,
        ScriptableObjName.ma_0207_15,
        ScriptableObjName.ma_0208_01,
        ScriptableObjName.ma_0208_02,
        ScriptableObjName.ma_0209_01,
        ScriptableObjName.ma_0210_01,
        ScriptableObjName.ma_0210_11,
        ScriptableObjName.ma_0210_12,
        ScriptableObjName.ma_0210_13,
        ScriptableObjName.ma_0210_14,
        ScriptableObjName.ma_0210_15,
        ScriptableObjName.ma_0210_16,
        ScriptableObjName.ma_0211_01,
        ScriptableObjName.ma_0212_01,
        ScriptableObjName.ma_0212_11,
        ScriptableObjName.ma_0212_12,
        ScriptableObjName.ma_0212_13,
        ScriptableObjName.ma_0212_14,
        ScriptableObjName.ma_0212_21,
        ScriptableObjName.ma_0212_22,
        ScriptableObjName.ma_0212_23,
        ScriptableObjName.ma_0212_24,
        ScriptableObjName.ma_0212_25,
        ScriptableObjName.ma_0213_01,
        ScriptableObjName.ma_0213_11,
        ScriptableObjName.ma_0213_12,
        ScriptableObjName.ma_0213_13,
        ScriptableObjName.ma_0213_14,
        ScriptableObjName.ma_0301_01,
        ScriptableObjName.ma_0301_02,
        ScriptableObjName.ma_0301_04,
        ScriptableObjName.ma_0301_05,
        ScriptableObjName.ma_0302_01,
        ScriptableObjName.ma_0302_11,
        ScriptableObjName.ma_0302_12,
        ScriptableObjName.ma_0302_21,
        ScriptableObjName.ma_0302_31,
        ScriptableObjName.ma_0302_32,
        ScriptableObjName.ma_0303_01,
        ScriptableObjName.ma_0303_02,
        ScriptableObjName.ma_0303_03,
        ScriptableObjName.ma_0303_04,
        ScriptableObjName.ma_0303_05,
        ScriptableObjName.ma_0303_06,
        ScriptableObjName.ma_0304_01,
        ScriptableObjName.ma_0304_02,
        ScriptableObjName.ma_0305_01,
        ScriptableObjName.ma_0305_02,
        ScriptableObjName.ma_0305_03,
        ScriptableObjName.ma_0401_01,
        ScriptableObjName.ma_0402_01,
        ScriptableObjName.ma_0402_11,
        ScriptableObjName.ma_0402_12,
        ScriptableObjName.ma_0402_13,
        ScriptableObjName.ma_0402_14,
        ScriptableObjName.ma_0402_15,
        ScriptableObjName.ma_0403_01,
        ScriptableObjName.ma_0404_01,
        ScriptableObjName.ma_0404_02,
        ScriptableObjName.ma_0405_01,
        ScriptableObjName.ma_0406_01,
        ScriptableObjName.ma_0406_02,
        ScriptableObjName.ma_0406_03,
        ScriptableObjName.ma_0406_04,
        ScriptableObjName.ma_0411_01,
        ScriptableObjName.ma_0411_02,
        ScriptableObjName.ma_0411_03,
        ScriptableObjName.ma_0411_04,
        ScriptableObjName.ma_0411_05,
        ScriptableObjName.ma_0412_01,
        ScriptableObjName.ma_0412_02,
        ScriptableObjName.ma_0501_02,
        ScriptableObjName.ma_0502_01,
        ScriptableObjName.ma_0502_11,
        ScriptableObjName.ma_0503_01,
        ScriptableObjName.ma_0701_01,
        ScriptableObjName.ma_0703_01,
        ScriptableObjName.ma_0704_01,
        ScriptableObjName.ma_0704_02,
        ScriptableObjName.ma_test_Gimmick,
        ScriptableObjName.mw_0001_01,
        ScriptableObjName.mw_0001_01_Level,
        ScriptableObjName.mw_0001_02,
        ScriptableObjName.mw_0002_01,
        ScriptableObjName.NeckControlTest,
        ScriptableObjName.MstSystemTextData_Chapter_1_0,
        ScriptableObjName.MstSystemTextData_Chapter_1_1,
        ScriptableObjName.MstSystemTextData_Chapter_1_2,
        ScriptableObjName.MstSystemTextData_Chapter_1_3,
        ScriptableObjName.MstSystemTextData_Chapter_2_1,
        ScriptableObjName.MstSystemTextData_Chapter_2_2,
        ScriptableObjName.MstSystemTextData_Chapter_2_3,
        ScriptableObjName.MstSystemTextData_Chapter_3_1,
        ScriptableObjName.MstSystemTextData_Chapter_3_2,
        ScriptableObjName.MstSystemTextData_Chapter_3_3,
        ScriptableObjName.MstSystemTextData_Chapter_4_1,
        ScriptableObjName.MstSystemTextData_Chapter_4_2,
        ScriptableObjName.MstSystemTextData_Chapter_4_3,
        ScriptableObjName.MstSystemTextData_Chapter_4_4,
        ScriptableObjName.MstSystemTextData_Battle,
        ScriptableObjName.MstSystemTextData_Debug,
        ScriptableObjName.MstSystemTextData_Field,
        ScriptableObjName.MstSystemTextData_Menu,
        ScriptableObjName.MstSystemTextData_SubEvent,
        ScriptableObjName.MstTitleAirshipData,
        ScriptableObjName.MstTitleArtifactData,
        ScriptableObjName.MstTitleCharacterData,
        ScriptableObjName.MstTitleMoonData,
        ScriptableObjName.MstTitleProgressData,
        ScriptableObjName.MstTitleShipData,
        ScriptableObjName.MstTitleSkyData,
        ScriptableObjName.MstTitleTerrainData,
        ScriptableObjName.MstUniqueTextData_Artifact,
        ScriptableObjName.MstUniqueTextData_BuffDebuff,
        ScriptableObjName.MstUniqueTextData_Character,
        ScriptableObjName.MstUniqueTextData_EnemySkill,
        ScriptableObjName.MstUniqueTextData_Etc,
        ScriptableObjName.MstUniqueTextData_Floor,
        ScriptableObjName.MstUniqueTextData_Item,
        ScriptableObjName.MstUniqueTextData_Lost,
        ScriptableObjName.MstUniqueTextData_PlayerSkill,
        ScriptableObjName.MstUniqueTextData_Setsuna,
        ScriptableObjName.MstUniqueTextData_Shop,
        ScriptableObjName.MstUniqueTextData_Summary,
        ScriptableObjName.MstUniqueTextData_Tips,
        ScriptableObjName.MstUniqueTextData_Tutorial,
        ScriptableObjName.MstVulgarWordsData_EN,
        ScriptableObjName.MstVulgarWordsData_EU,
        ScriptableObjName.MstVulgarWordsData_FR,
        ScriptableObjName.MstVulgarWordsData_GE,
        ScriptableObjName.MstVulgarWordsData_JP,
    };

}
