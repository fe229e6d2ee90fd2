/*
 * Builds the battle system's fixed lookup tables once, in a static constructor, and adds two
 * position comparers for ordering battle characters. Most tables are keyed by string IDs.
 * Character IDs map to normal, critical and random attack skills and to an original command,
 * weapon IDs map to replacement skills, and effect IDs map to pool preload counts. Enemy or group
 * IDs map to turn counts, experience, fade times or voice lists. Nothing here changes the tables
 * after construction, and the comparers read only each character's transform position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    public static partial class BattleCommon
    {
        /// <summary>
        /// C# runs this once, before the first use of any static member of BattleCommon, so every
        /// table below is filled before other code reads it.
        /// </summary>
        static BattleCommon()
        {
            // GetMask sets the bit of the named layer, giving a mask that limits physics queries
            // to the BattleCollision layer.
            LAYER_MASK_BATTLE_COLLISION = LayerMask.GetMask("BattleCollision");

            // Normal attack skill per character ID; CP_0009 has no skill of its own here and
            // resolves to SKL_P07_001, the same as CP_0007.
            ATTACK_SKILL_ID_DIC = new Dictionary<string, string>()
            {
                {"CP_0001", "SKL_P01_001"},
                {"CP_0002", "SKL_P02_001"},
                {"CP_0003", "SKL_P03_001"},
                {"CP_0004", "SKL_P04_001"},
                {"CP_0005", "SKL_P05_001"},
                {"CP_0006", "SKL_P06_001"},
                {"CP_0007", "SKL_P07_001"},
                {"CP_0008", "SKL_P08_001"},
                {"CP_0009", "SKL_P07_001"},
            };

            // Same nine keys as the normal table, each mapped to the character's _002 skill;
            // CP_0009 again reuses the P07 entry.
            ATTACK_SKILL_ID_DIC_CRITICAL = new Dictionary<string, string>()
            {
                {"CP_0001", "SKL_P01_002"},
                {"CP_0002", "SKL_P02_002"},
                {"CP_0003", "SKL_P03_002"},
                {"CP_0004", "SKL_P04_002"},
                {"CP_0005", "SKL_P05_002"},
                {"CP_0006", "SKL_P06_002"},
                {"CP_0007", "SKL_P07_002"},
                {"CP_0008", "SKL_P08_002"},
                {"CP_0009", "SKL_P07_002"},
            };

            // Keyed by weapon item ID rather than character ID, so a lookup here needs the
            // equipped weapon's ID.
            ATTACK_CHANGE_WEAPON_ID_DIC = new Dictionary<string, string>()
            {
                {"ITM_WPN_001_13", "SKL_P01_020"},
                {"ITM_WPN_006_13", "SKL_P06_070"},
            };

            // StatusParamの中からPassiveUpStatus用
            PASSIVE_UP_STATUS_ALREADY_APPLY_PARAM = new HashSet<string>()
            {
                ExcelDefine.StatusParam.MaxHp.ToString(),
                ExcelDefine.StatusParam.MaxMp.ToString(),
                ExcelDefine.StatusParam.PhysicalAtk.ToString(),
                ExcelDefine.StatusParam.MagicalAtk.ToString(),
                ExcelDefine.StatusParam.PhysicalDef.ToString(),
                ExcelDefine.StatusParam.MagicalDef.ToString(),
                ExcelDefine.StatusParam.AvoidRatio.ToString(),
                ExcelDefine.StatusParam.AtbpSpeed.ToString(),
                ExcelDefine.StatusParam.SpSpeed.ToString(),
                ExcelDefine.StatusParam.AddSpAction.ToString(),
                ExcelDefine.StatusParam.AddSpDamage.ToString(),
            };

            // Third variant with the _003 skill for the same nine character IDs, CP_0009 again
            // sharing SKL_P07_003.
            ATTACK_SKILL_ID_DIC_RANDOM = new Dictionary<string, string>()
            {
                {"CP_0001", "SKL_P01_003"},
                {"CP_0002", "SKL_P02_003"},
                {"CP_0003", "SKL_P03_003"},
                {"CP_0004", "SKL_P04_003"},
                {"CP_0005", "SKL_P05_003"},
                {"CP_0006", "SKL_P06_003"},
                {"CP_0007", "SKL_P07_003"},
                {"CP_0008", "SKL_P08_003"},
                {"CP_0009", "SKL_P07_003"},
            };

            // オリジナルコマンド
            ORIGINAL_COMMAND_DIC = new Dictionary<string, OriginalCommand>()
            {
                { "CP_0001", OriginalCommand.Original01 },
                { "CP_0002", OriginalCommand.Original02 },
                { "CP_0003", OriginalCommand.Original03 },
                { "CP_0004", OriginalCommand.Original04 },
                { "CP_0005", OriginalCommand.Original05 },
                { "CP_0006", OriginalCommand.Original06 },
                { "CP_0007", OriginalCommand.Original07 },
                { "CP_0008", OriginalCommand.Original08 },
                { "CP_0009", OriginalCommand.None },
            };

            // One skill ID in this array, SKL_P07_072.
            MONEY_INPUT_SKILL_IDS = new string[]
            {
                "SKL_P07_072",
            };

            // Turns filter names given as text into the ScreenColorController enum, so "Blend"
            // yields FilterType.Blend; any other string is simply an absent key.
            SEQUENCE_COLOR_FILTER_TYPE_DIC = new Dictionary<string, ScreenColorController.FilterType>()
            {
                {"Addition", ScreenColorController.FilterType.Addition },
                {"Blend", ScreenColorController.FilterType.Blend },
            };

            // Holds only the chicken NPC ID constant.
            RESIDENT_NPC_CHARA_IDS = new string[]
            {
                NPC_CHICKEN_ID
            };

            // リソースのプールで事前ロード数を管理したいアセット
            RESIDENT_EFFECT_ID_POOL_NUM_DIC = new Dictionary<string, int>()
            {
                {EFFECT_ID_SETSUNA_SYSTEM_AVAILABLE, 4 },
                {EFFECT_ID_SETSUNA_SYSTEM_SUCCESS, 4 },
                {EFFECT_ID_MEMBER_CHANGE, 4 },
                {EFFECT_ID_MACHINE_DAMAGE_LIGHT, 4 },
                {EFFECT_ID_ENEMY_DEAD_ANIMAL, 8 },
                {EFFECT_ID_ENEMY_DEAD_MACHINE, 8 },
                {EFFECT_ID_BOSS_DEAD_ANIMAL, 1 },
                {EFFECT_ID_BOSS_DEAD_MACHINE, 1 },
                {EFFECT_ID_RESURRECTION, 8 },
                {"EFF_COMMON_000", 0},
                {"EFF_COMMON_001", 0},
                {"EFF_COMMON_002", 0},
                {"EFF_COMMON_003", 0},
                {"EFF_COMMON_004", 0},
                {"EFF_COMMON_005", 0},
                {"EFF_COMMON_006", 0},
                {"EFF_COMMON_007", 0},
            };

            // Maps two event IDs to the forced tutorial values Tutorial1 and Tutorial2; any other
            // event ID is absent.
            FORCE_TUTORIAL_DIC = new Dictionary<string, BattleForceTutorial>()
            {
                { "EV_0102_01_001_A", BattleForceTutorial.Tutorial1 },
                { "EV_0102_01_002_A", BattleForceTutorial.Tutorial2 },
            };

            // Turn count per enemy ID; EB_MADO_01 gets 10.
            COUNT_DOWN_TURN_ENEMY_DIC = new Dictionary<string, int>()
            {
                {"EB_MADO_01", 10 },
            };

            // Only SE_1027 is listed.
            SE_LOOP_PLAY_IDS = new string[]
            {
                "SE_1027",
            };

            // Lists rather than sets, so Contains scans each entry, which is cheap at these sizes.
            VOICE_RESULT_UNPLAY_GROUP_ID = new List<string>()
            {
                "EVT_0105_01_001_A",
                "EVT_0105_01_001_B",
            };

            VOICE_LAST_01_ENEMY_GROUP_ID = new List<string>()
            {
                "EVT_0303_06_001_A",
                "EVT_0412_02_001_A",
            };

            VOICE_LAST_02_ENEMY_GROUP_ID = new List<string>()
            {
                "EVT_0412_02_001_B",
            };

            // Float per enemy ID; EB_LAST_02 gets 1f.
            ENEMY_B_DEATH_START_SHADOW_FADE_DIC = new Dictionary<string, float>()
            {
                { "EB_LAST_02", 1f },
            };

            // Experience per enemy ID: EB_LAST_02 gives 500000, fifty times the 10000 of
            // EB_LAST_01.
            COLOSSEUM_ENEMY_EXP_DIC = new Dictionary<string, int>
            {
                { "EB_LAST_01", 10000 },
                { "EB_LAST_02", 500000 },
            };
        }

        /// <summary>
        /// Comparison that sorts by z in descending order: a at z 5 and b at z 2 returns -1, so a
        /// comes first. Equal z returns 1, never 0.
        /// </summary>
        private static int SortPosZ(BattleCharacter a, BattleCharacter b)
        {
            return a.transform.position.z > b.transform.position.z ? -1 : 1;
        }

        /// <summary>
        /// Sorts by x in ascending order: a at x 1 and b at x 3 returns -1, putting a first; equal
        /// x also returns 1.
        /// </summary>
        private static int SortPosX(BattleCharacter a, BattleCharacter b)
        {
            return a.transform.position.x < b.transform.position.x ? -1 : 1;
        }
    }
}
