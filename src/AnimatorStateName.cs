/// <summary>
/// Holds a fixed catalogue of state-name strings, keyed first by an object key such as "ce_0001",
/// "gm_door_common_01" or "TalkWindow" and then by state name, together with nested static classes
/// that expose the same strings as compile-time constants. The table m_stateNameDic answers whether
/// a given key lists a given state. Each nested class offers constants plus a names array in a
/// fixed order. The four Character classes each gather the states of a whole family of keys by
/// prefix, while every other nested class mirrors exactly one key of the table. Nothing here is
/// computed beyond building these collections once during static initialization.
/// </summary>
public static class AnimatorStateName {
/// <summary>
/// Two-level table: the outer key names an object, the inner key is one of its state names, and
/// every value is true, so only whether a key is present carries meaning, tested with ContainsKey
/// or TryGetValue; indexing an absent key throws KeyNotFoundException. The collection initializers
/// call Add, so a repeated key at either level throws ArgumentException while AnimatorStateName is
/// first initialized, which shows up as TypeInitializationException on first use. The field is
/// public and not readonly, so any code can replace it or edit its entries, and every caller sees
/// those edits.
/// </summary>
public static System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, bool>> m_stateNameDic = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, bool>>{
{"ce_0001",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0002",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0003",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0004",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0005",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0006",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0007",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0008",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0009",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0010",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0011",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0012",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0013",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0014",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0015",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0016",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0017",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0018",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0019",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0020",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_0021",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1001",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1001_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1002_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1003_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1004",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1004_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1005",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1005_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1006",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1006_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1007_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1008",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1008_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1009_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1010_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1010_03_mesh",new System.Collections.Generic.Dictionary<string, bool>{
{"s_death",true}}},
{"ce_1011_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1012_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1013_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1014_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1015_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1016_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true},
{"b_idleLoop_2",true},
{"b_idleLoop_3",true}}},
{"ce_1017_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1018_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1019_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_1020_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_common",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"ce_template",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"cm_0001",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"w_walkLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_dashLoop",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cm_0002",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"w_walkLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_dashLoop",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cm_0003",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"w_walkLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_dashLoop",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cm_0004",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"w_walkLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_dashLoop",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true},
{"b_walkLoop",true}}},
{"cm_0004_boss",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"w_walkLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_dashLoop",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true},
{"b_walkLoop",true}}},
{"cm_0005",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"w_walkLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_dashLoop",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cm_0006",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"w_walkLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_dashLoop",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cm_0007",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"w_walkLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_dashLoop",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cm_0008",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"w_walkLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_dashLoop",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cm_common",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"w_walkLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_uniqueIdle_01",true},
{"f_uniqueIdle_02",true},
{"f_uniqueIdle_03",true},
{"f_dashLoop",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cm_template",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"w_walkLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_dashLoop",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cn_0001",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"cn_0002",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"cn_0003",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"cn_0004",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"cn_0005",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true},
{"f_squatStart",true},
{"f_squatLoop",true},
{"f_runLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"cn_0006",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"cn_0007",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"cn_0008",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"cn_0009",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"cn_0010",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"cn_0011",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true},
{"f_squatStart",true},
{"f_squatLoop",true},
{"f_runLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"cn_0011_shogun",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true},
{"f_squatStart",true},
{"f_squatLoop",true},
{"f_runLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"cn_0012",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"cn_0013_0102",new System.Collections.Generic.Dictionary<string, bool>{
{"cn_0013_0102_open",true},
{"default",true}}},
{"cn_common",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"cn_common_battler",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true},
{"f_squatStart",true},
{"f_squatLoop",true},
{"f_runLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"cn_template_battler",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true},
{"f_squatStart",true},
{"f_squatLoop",true},
{"f_runLoop",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_deathEnd",true},
{"b_deathLoop",true},
{"b_deathStart",true},
{"b_enter",true}}},
{"cn_template_default",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_01",true},
{"override_02",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"cp_0001",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_uniqueIdle_01",true},
{"f_climbDownStart",true},
{"f_climbDownEnd",true},
{"f_climbUpStart",true},
{"f_climbUpEnd",true},
{"f_climbStopLoop",true},
{"f_climbUp",true},
{"f_climbDown",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cp_0002",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_uniqueIdle_01",true},
{"f_climbDownStart",true},
{"f_climbDownEnd",true},
{"f_climbUpStart",true},
{"f_climbUpEnd",true},
{"f_climbStopLoop",true},
{"f_climbUp",true},
{"f_climbDown",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cp_0003",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_uniqueIdle_01",true},
{"f_climbDownStart",true},
{"f_climbDownEnd",true},
{"f_climbUpStart",true},
{"f_climbUpEnd",true},
{"f_climbStopLoop",true},
{"f_climbUp",true},
{"f_climbDown",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true}}},
{"cp_0004",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_uniqueIdle_01",true},
{"f_climbDownStart",true},
{"f_climbDownEnd",true},
{"f_climbUpStart",true},
{"f_climbUpEnd",true},
{"f_climbStopLoop",true},
{"f_climbUp",true},
{"f_climbDown",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cp_0005",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_uniqueIdle_01",true},
{"f_climbDownStart",true},
{"f_climbDownEnd",true},
{"f_climbUpStart",true},
{"f_climbUpEnd",true},
{"f_climbStopLoop",true},
{"f_climbUp",true},
{"f_climbDown",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cp_0006",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_uniqueIdle_01",true},
{"f_climbDownStart",true},
{"f_climbDownEnd",true},
{"f_climbUpStart",true},
{"f_climbUpEnd",true},
{"f_climbStopLoop",true},
{"f_climbUp",true},
{"f_climbDown",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true}}},
{"cp_0007",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_uniqueIdle_01",true},
{"f_climbDownStart",true},
{"f_climbDownEnd",true},
{"f_climbUpStart",true},
{"f_climbUpEnd",true},
{"f_climbStopLoop",true},
{"f_climbUp",true},
{"f_climbDown",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cp_0008",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_uniqueIdle_01",true},
{"f_climbDownStart",true},
{"f_climbDownEnd",true},
{"f_climbUpStart",true},
{"f_climbUpEnd",true},
{"f_climbStopLoop",true},
{"f_climbUp",true},
{"f_climbDown",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cp_0009",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_uniqueIdle_01",true},
{"f_climbDownStart",true},
{"f_climbDownEnd",true},
{"f_climbUpStart",true},
{"f_climbUpEnd",true},
{"f_climbStopLoop",true},
{"f_climbUp",true},
{"f_climbDown",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true}}},
{"cp_common",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_uniqueIdle_01",true},
{"f_uniqueIdle_02",true},
{"f_uniqueIdle_03",true},
{"f_climbDownStart",true},
{"f_climbDownEnd",true},
{"f_climbUpStart",true},
{"f_climbUpEnd",true},
{"f_climbStopLoop",true},
{"f_climbUp",true},
{"f_climbDown",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_walkLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"cp_template",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"override_02",true},
{"override_01",true},
{"f_runLoop",true},
{"f_walkLoop",true},
{"f_idleLoop",true},
{"f_fallLoop",true},
{"f_fallEnd",true},
{"f_uniqueIdle_01",true},
{"f_climbDownStart",true},
{"f_climbDownEnd",true},
{"f_climbUpStart",true},
{"f_climbUpEnd",true},
{"f_climbStopLoop",true},
{"f_climbUp",true},
{"f_climbDown",true},
{"b_idleStart",true},
{"b_idleLoop",true},
{"b_damage",true},
{"b_deathStart",true},
{"b_deathLoop",true},
{"b_winEnd",true},
{"b_deathEnd",true},
{"b_runLoop",true},
{"b_magicAction_01",true},
{"b_magicStart_01",true},
{"b_magicSpellLoop_01",true},
{"b_magicActionLoop_01",true},
{"b_magicEnd_01",true}}},
{"gm_atom_common_01",new System.Collections.Generic.Dictionary<string, bool>{
{"gm_atom_common_crash",true},
{"Default",true}}},
{"gm_brge_common_01",new System.Collections.Generic.Dictionary<string, bool>{
{"gm_brge_common_on",true},
{"gm_brge_common_off",true},
{"default",true}}},
{"gm_brge_common_02",new System.Collections.Generic.Dictionary<string, bool>{
{"gm_brge_common_on",true},
{"gm_brge_common_off",true},
{"default",true}}},
{"gm_brge_common_03",new System.Collections.Generic.Dictionary<string, bool>{
{"gm_brge_common_on",true},
{"gm_brge_common_off",true},
{"default",true}}},
{"gm_door_common_01",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"gm_door_common_open",true},
{"gm_door_common_close",true}}},
{"gm_door_common_02",new System.Collections.Generic.Dictionary<string, bool>{
{"gm_door_common_open",true},
{"gm_door_common_close",true},
{"default",true}}},
{"gm_door_common_03",new System.Collections.Generic.Dictionary<string, bool>{
{"gm_door_common_open",true},
{"gm_door_common_close",true},
{"default",true}}},
{"gm_door_common_06",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"gm_door_common_close",true},
{"gm_door_common_open",true}}},
{"gm_door_common_07",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"gm_door_common_open",true},
{"gm_door_common_close",true}}},
{"gm_door_common_08",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"gm_door_common_open",true},
{"gm_door_common_close",true}}},
{"gm_door_common_09",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"gm_door_common_open",true},
{"gm_door_common_close",true}}},
{"gm_door_common_10",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"gm_door_common_open",true},
{"gm_door_common_close",true}}},
{"gm_door_common_11",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"gm_door_common_open",true},
{"gm_door_common_close",true}}},
{"gm_door_common_12",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"gm_door_common_open",true},
{"gm_door_common_close",true}}},
{"gm_door_common_13",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"gm_door_common_open",true},
{"gm_door_common_close",true}}},
{"gm_elev_common_01",new System.Collections.Generic.Dictionary<string, bool>{
{"gm_elev_common_close",true},
{"gm_elev_common_open",true},
{"default",true}}},
{"gm_itbx_common_01",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"gm_itbx_common_close",true},
{"gm_itbx_common_open",true}}},
{"gm_itbx_common_02",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"gm_itbx_common_close",true},
{"gm_itbx_common_open",true}}},
{"gm_ptrl_common_01",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"f_deathStart",true},
{"f_deathLoop",true},
{"f_idleLoop",true},
{"f_walkLoop",true}}},
{"gm_rock_common_01",new System.Collections.Generic.Dictionary<string, bool>{
{"gm_rock_common_crash",true},
{"Default",true}}},
{"gm_rock_common_02",new System.Collections.Generic.Dictionary<string, bool>{
{"Default",true}}},
{"gm_ship_01",new System.Collections.Generic.Dictionary<string, bool>{
{"f_landing",true},
{"f_floating",true},
{"default",true},
{"f_landLoop",true},
{"f_floatLoop",true}}},
{"gm_ship_02",new System.Collections.Generic.Dictionary<string, bool>{
{"f_idleLoop",true}}},
{"gm_ship_04",new System.Collections.Generic.Dictionary<string, bool>{
{"f_landing",true},
{"f_floating",true},
{"default",true},
{"f_landLoop",true},
{"f_floatLoop",true}}},
{"gm_swtc_common_01",new System.Collections.Generic.Dictionary<string, bool>{
{"gm_swtc_common_on",true},
{"gm_swtc_common_off",true},
{"default",true}}},
{"gm_swtc_common_02",new System.Collections.Generic.Dictionary<string, bool>{
{"gm_swtc_common_on",true},
{"gm_swtc_common_off",true},
{"default",true}}},
{"gm_swtc_common_09",new System.Collections.Generic.Dictionary<string, bool>{
{"gm_swtc_common_on",true},
{"gm_swtc_common_off",true},
{"default",true}}},
{"gm_swtc_common_10",new System.Collections.Generic.Dictionary<string, bool>{
{"gm_swtc_common_on",true},
{"gm_swtc_common_off",true},
{"default",true}}},
{"gm_unique_common_01",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"gm_unique_common_01_swing",true}}},
{"tt_flyy_001",new System.Collections.Generic.Dictionary<string, bool>{
{"tt_flyy_001",true}}},
{"tt_flyy_003",new System.Collections.Generic.Dictionary<string, bool>{
{"tt_flyy_003",true}}},
{"tt_frnt_001",new System.Collections.Generic.Dictionary<string, bool>{
{"tt_frnt_001",true}}},
{"wp_0002",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"on",true},
{"off",true}}},
{"wp_0005",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"on",true},
{"off",true}}},
{"wp_0009",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"open",true},
{"on",true},
{"close",true},
{"off",true}}},
{"wp_common",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true}}},
{"Arrow",new System.Collections.Generic.Dictionary<string, bool>{
{"Arrow_Strengthening@action",true},
{"Arrow_Strengthening@up_down",true}}},
{"Arrow_Select",new System.Collections.Generic.Dictionary<string, bool>{
{"Arrow_Select_Btl@action",true}}},
{"Band",new System.Collections.Generic.Dictionary<string, bool>{
{"Background@open",true},
{"Background@close",true},
{"Background@default",true}}},
{"Battle_Atb_Full",new System.Collections.Generic.Dictionary<string, bool>{
{"Battle_Atb@Flash",true}}},
{"btl_setsuna_icon",new System.Collections.Generic.Dictionary<string, bool>{
{"UI_btl_setsuna_icon_flash",true},
{"UI_btl_setsuna_icon@default",true}}},
{"btl_sts_sp_base",new System.Collections.Generic.Dictionary<string, bool>{
{"StatusView@max",true}}},
{"Button Submit",new System.Collections.Generic.Dictionary<string, bool>{
{"UiBattleSublimationWindow@cursor",true}}},
{"Button SystemWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"Button_System@open",true},
{"Button_System@close",true},
{"Button_System@default",true}}},
{"ButtonArrow",new System.Collections.Generic.Dictionary<string, bool>{
{"ButtonArrow@arrow_L",true},
{"ButtonArrow@arrow_R",true},
{"ButtonArrow@default",true}}},
{"CommandWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"CommandWindow@Flash",true}}},
{"Continue_Text",new System.Collections.Generic.Dictionary<string, bool>{
{"Continue_Text@close",true},
{"Continue_Text@default",true}}},
{"Critical",new System.Collections.Generic.Dictionary<string, bool>{
{"Critical@open",true},
{"Critical@close",true},
{"Critical@default",true}}},
{"cursor",new System.Collections.Generic.Dictionary<string, bool>{
{"UiSaveLoadWindow@CursorFlash",true}}},
{"cursor 1",new System.Collections.Generic.Dictionary<string, bool>{
{"cursor@CursorFlash",true}}},
{"Cursor 2",new System.Collections.Generic.Dictionary<string, bool>{
{"UiShopMenuWindow@flash",true}}},
{"Decide_Flash",new System.Collections.Generic.Dictionary<string, bool>{
{"Button_Decide@Flash",true},
{"Button_Decide@default",true}}},
{"DropIcon",new System.Collections.Generic.Dictionary<string, bool>{
{"UiDropIconWindows@updown",true}}},
{"Effect_Arrow_Resist",new System.Collections.Generic.Dictionary<string, bool>{
{"Effect_Arrow_Resist@effect",true}}},
{"Effect_Arrow_Weak",new System.Collections.Generic.Dictionary<string, bool>{
{"Effect_Arrow_Weak@effect",true}}},
{"ExtractionEffect",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"flash",true},
{"ExtractionEffect@move",true},
{"Slider@open",true}}},
{"Flash",new System.Collections.Generic.Dictionary<string, bool>{
{"Flash_Background@flash",true},
{"Flash_Background@default",true}}},
{"Food",new System.Collections.Generic.Dictionary<string, bool>{
{"Food_Window@open",true},
{"Food_Window@close",true},
{"Food_Window@default",true}}},
{"Full_Atb_Effect",new System.Collections.Generic.Dictionary<string, bool>{
{"Full_Atb@Flash",true}}},
{"gauge_max_eff_1",new System.Collections.Generic.Dictionary<string, bool>{
{"StatusView@sestsuna_eff",true}}},
{"GenerateSystemArtifact",new System.Collections.Generic.Dictionary<string, bool>{
{"GenerateSystemArtifact@open",true},
{"GenerateSystemArtifact@close",true},
{"GenerateSystemArtifact@default",true}}},
{"Image Changing",new System.Collections.Generic.Dictionary<string, bool>{
{"Image_Changing@Flash",true}}},
{"Image Cursor",new System.Collections.Generic.Dictionary<string, bool>{
{"Arrow_Cursor@action",true}}},
{"Image Selecting",new System.Collections.Generic.Dictionary<string, bool>{
{"MemberChangeWindow@CasorFlash",true}}},
{"Image Selecting 2",new System.Collections.Generic.Dictionary<string, bool>{
{"Image_Selecting@cursor",true}}},
{"Image Selecting Group",new System.Collections.Generic.Dictionary<string, bool>{
{"Image_Selecting_Group@CursorFlash",true}}},
{"Image SelectPlayerIcon",new System.Collections.Generic.Dictionary<string, bool>{
{"Select_Arrow_Cursor@action",true}}},
{"Item_sel_01",new System.Collections.Generic.Dictionary<string, bool>{
{"Item_sel_01@CursorFlash",true}}},
{"Kill_Name",new System.Collections.Generic.Dictionary<string, bool>{
{"Kill_Name@Slide",true}}},
{"LevelUp_Effect",new System.Collections.Generic.Dictionary<string, bool>{
{"LevelUp_Effect@flash",true},
{"LevelUp_Effect@default",true},
{"LevelUp_Effect@LvDefault",true}}},
{"LevelUpText",new System.Collections.Generic.Dictionary<string, bool>{
{"Ui_btl_LevelUp@LevelUp",true}}},
{"LoadGame_Text",new System.Collections.Generic.Dictionary<string, bool>{
{"LoadGame_Text@close",true},
{"LoadGame_Text@default",true}}},
{"Memory_Window",new System.Collections.Generic.Dictionary<string, bool>{
{"Memory_Window@open",true},
{"Memory_Window@close",true},
{"Memory_Window@default",true}}},
{"MenuConfig",new System.Collections.Generic.Dictionary<string, bool>{
{"MenuConfig@open",true},
{"MenuConfig@close",true},
{"MenuConfig@default",true}}},
{"MenuEquipment",new System.Collections.Generic.Dictionary<string, bool>{
{"MenuEquipment@open",true},
{"MenuEquipment@close",true},
{"MenuEquipment@default",true}}},
{"MenuItem",new System.Collections.Generic.Dictionary<string, bool>{
{"UiCampWindow@open",true},
{"UiCampWindow@close",true},
{"UiCampWindow@default",true},
{"UiCampMenuItem@close",true},
{"UiCampMenuItem@open",true},
{"UiCampMenuItem@default",true},
{"UiMenuItem@close",true},
{"UiMenuItem@open",true},
{"UiMenuItem@default",true},
{"MenuItem@close",true},
{"MenuItem@default",true},
{"MenuItem@open",true}}},
{"MenuMemory",new System.Collections.Generic.Dictionary<string, bool>{
{"MenuMemory@open",true},
{"MenuMemory@close",true},
{"MenuMemory@default",true}}},
{"MenuParty",new System.Collections.Generic.Dictionary<string, bool>{
{"MenuParty@open",true},
{"MenuParty@close",true},
{"MenuParty@default",true}}},
{"MenuStatus",new System.Collections.Generic.Dictionary<string, bool>{
{"MenuStatus@open",true},
{"MenuStatus@close",true},
{"MenuStatus@default",true}}},
{"MenuTop",new System.Collections.Generic.Dictionary<string, bool>{
{"MenuTop@open",true},
{"MenuTop@default",true},
{"MenuTop@close",true}}},
{"NewGame_Text",new System.Collections.Generic.Dictionary<string, bool>{
{"NewGame_Text@close",true},
{"NewGame_Text@default",true}}},
{"NextIcon",new System.Collections.Generic.Dictionary<string, bool>{
{"TalkWindow@PageNext",true}}},
{"NextIcon 1",new System.Collections.Generic.Dictionary<string, bool>{
{"UiSystemWindow@PageNext",true}}},
{"NextIcon 2",new System.Collections.Generic.Dictionary<string, bool>{
{"UiTutorialWindow@PageNext",true}}},
{"OtherInformation",new System.Collections.Generic.Dictionary<string, bool>{
{"OtherInformation@open",true},
{"OtherInformation@close",true},
{"OtherInformation@default",true}}},
{"Pattern",new System.Collections.Generic.Dictionary<string, bool>{
{"Pattern@open",true},
{"Pattern@close",true},
{"Pattern@default",true}}},
{"ReelFlash",new System.Collections.Generic.Dictionary<string, bool>{
{"ReelFlash@action",true},
{"ReelFlash@default",true}}},
{"SaveLoadWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"SaveLoad_Window@open",true},
{"SaveLoad_Window@close",true},
{"SaveLoad_Window@default",true},
{"SaveLoad_Window@fadeopen",true},
{"SaveLoad_Window@fadeclose",true}}},
{"selecting",new System.Collections.Generic.Dictionary<string, bool>{
{"selecting@CursorFlash",true}}},
{"SelectWindow_ButtonNext",new System.Collections.Generic.Dictionary<string, bool>{
{"SelectWindow@arrow_R",true}}},
{"SelectWindow_ButtonPrev",new System.Collections.Generic.Dictionary<string, bool>{
{"SelectWindow@arrow_L",true}}},
{"SelectWindow_Cursor",new System.Collections.Generic.Dictionary<string, bool>{
{"SelectWindow@flash",true}}},
{"setsuna_flash",new System.Collections.Generic.Dictionary<string, bool>{
{"StatusView@sestsuna_flash",true}}},
{"SkillNameWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"ui_btl_crash@crash",true},
{"ui_btl_crash@default",true}}},
{"Slider",new System.Collections.Generic.Dictionary<string, bool>{
{"Slider@open",true},
{"Slider@default",true},
{"Slider@close",true}}},
{"SpecialEffect1",new System.Collections.Generic.Dictionary<string, bool>{
{"SpecialEffect@open",true},
{"SpecialEffect@close",true},
{"SpecialEffect@default",true}}},
{"Status",new System.Collections.Generic.Dictionary<string, bool>{
{"Status@open",true},
{"Status@close",true},
{"Status@default",true}}},
{"StatusWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"StatusView@Flash",true}}},
{"Store_Text",new System.Collections.Generic.Dictionary<string, bool>{
{"Store_Text@open",true},
{"Store_Text@default",true},
{"Store_Text@close",true}}},
{"TalkWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"TalkWindow@open",true},
{"TalkWindow@default",true},
{"TalkWindow@close",true}}},
{"TextNo",new System.Collections.Generic.Dictionary<string, bool>{
{"Ui_btl_damage@popup",true},
{"Ui_btl_damage@default",true}}},
{"Title",new System.Collections.Generic.Dictionary<string, bool>{
{"Title@open",true},
{"Title@close",true},
{"Title@default",true}}},
{"UiAnnounceWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"open",true},
{"default",true},
{"close",true}}},
{"UiColosseumWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"open",true},
{"close",true}}},
{"UiCountDownWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"emphasize",true}}},
{"UiDebugMenuWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"open",true},
{"close",true},
{"UiCampStatus@open",true},
{"UiCampStatus@close",true},
{"UiCampStatus@default",true}}},
{"UiDungeonMenuWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"open",true},
{"close",true}}},
{"UiEncountWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"UiEncountWindow@open",true},
{"UiEncountWindow@close",true},
{"UiEncountWindow@default",true}}},
{"UiGameOverWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"UiGameOverWindow@default",true},
{"UiGameOverWindow@open",true},
{"UiGameOverWindow@casor",true},
{"UiGameOverWindow@title",true},
{"UiGameOverWindow@retry",true}}},
{"UiGenerateSystemWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"UiGenerateSystemWindow@open",true},
{"UiGenerateSystemWindow@close",true},
{"UiGenerateSystemWindow@default",true}}},
{"UiKeyConfigWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"UiKeyConfigWindows@flash",true}}},
{"UiLoadingWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"UiLoadingWindow@idle",true}}},
{"UiNarrationWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"open",true},
{"close",true},
{"fadeInText",true},
{"fadeOutText",true}}},
{"UiRecordWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"UiRecordWindow@open",true},
{"UiRecordWindow@close",true},
{"UiRecordWindow@default",true}}},
{"UiSaveProgressWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"open",true},
{"close",true}}},
{"UiScanningWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"open",true}}},
{"UiShopWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"open",true},
{"close",true}}},
{"UiShowImageWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"default",true},
{"open",true},
{"close",true}}},
{"UiTitleWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"UiTitleWindow@default",true},
{"UiTitleWindow@open",true}}},
{"UiTutorialWindow",new System.Collections.Generic.Dictionary<string, bool>{
{"UiTutorialWindow@open",true},
{"UiTutorialWindow@close",true},
{"UiTutorialWindow@default",true}}},
{"Window_all",new System.Collections.Generic.Dictionary<string, bool>{
{"Window_all@open",true},
{"Window_all@close",true},
{"Window_all@default",true},
{"Window_all@Stop",true}}}
};
/// <summary>
/// Constants for the "cp_" keys: these 32 strings are exactly the union of the inner keys of every
/// cp_ entry in m_stateNameDic, and cp_common is the one entry holding all 32. Entries cp_0003,
/// cp_0006 and cp_0009 lack the five b_magic states, and cp_0001, cp_0002, cp_0004, cp_0005,
/// cp_0007, cp_0008 and cp_template lack f_uniqueIdle_02, f_uniqueIdle_03 and b_walkLoop. A
/// constant existing here therefore does not mean that every cp_ object has that state.
/// </summary>
public static class CharacterPlayer {
/// <summary>
/// "default" is a C# keyword, so the leading underscore used on every constant in this file keeps
/// each name a legal identifier. The value is the lowercase "default" that every cp_ entry lists.
/// </summary>
public const string _default = "default";
public const string _override_02 = "override_02";
public const string _override_01 = "override_01";
public const string _f_runLoop = "f_runLoop";
public const string _f_walkLoop = "f_walkLoop";
public const string _f_idleLoop = "f_idleLoop";
public const string _f_fallLoop = "f_fallLoop";
public const string _f_fallEnd = "f_fallEnd";
/// <summary>
/// Present in every cp_ entry, whereas f_uniqueIdle_02 and f_uniqueIdle_03 occur only in cp_common.
/// </summary>
public const string _f_uniqueIdle_01 = "f_uniqueIdle_01";
/// <summary>
/// The seven f_climb constants from here through _f_climbDown appear in every cp_ entry, including
/// the three entries that have no magic states.
/// </summary>
public const string _f_climbDownStart = "f_climbDownStart";
public const string _f_climbDownEnd = "f_climbDownEnd";
public const string _f_climbUpStart = "f_climbUpStart";
public const string _f_climbUpEnd = "f_climbUpEnd";
public const string _f_climbStopLoop = "f_climbStopLoop";
public const string _f_climbUp = "f_climbUp";
public const string _f_climbDown = "f_climbDown";
public const string _b_idleStart = "b_idleStart";
public const string _b_idleLoop = "b_idleLoop";
public const string _b_damage = "b_damage";
public const string _b_deathStart = "b_deathStart";
public const string _b_deathLoop = "b_deathLoop";
public const string _b_winEnd = "b_winEnd";
public const string _b_deathEnd = "b_deathEnd";
public const string _b_runLoop = "b_runLoop";
/// <summary>
/// The five b_magic constants from here to _b_magicEnd_01 are absent from cp_0003, cp_0006 and
/// cp_0009. Asking those entries for one of them finds no such state.
/// </summary>
public const string _b_magicAction_01 = "b_magicAction_01";
public const string _b_magicStart_01 = "b_magicStart_01";
public const string _b_magicSpellLoop_01 = "b_magicSpellLoop_01";
public const string _b_magicActionLoop_01 = "b_magicActionLoop_01";
public const string _b_magicEnd_01 = "b_magicEnd_01";
/// <summary>
/// This constant and the next two come only from cp_common. They sit after the magic block rather
/// than beside _f_uniqueIdle_01 because the order follows first appearance when the cp_ entries are
/// scanned in table order.
/// </summary>
public const string _f_uniqueIdle_02 = "f_uniqueIdle_02";
public const string _f_uniqueIdle_03 = "f_uniqueIdle_03";
public const string _b_walkLoop = "b_walkLoop";
/// <summary>
/// Lists all 32 constants in declaration order. readonly fixes only the array reference: elements
/// can still be assigned, and every reader shares this one array, so a write through it is seen
/// everywhere. The array is created no later than its first use, separately from m_stateNameDic.
/// Because const fields are inlined at compile time, reading a constant never triggers that
/// initialization.
/// </summary>
public static readonly string[] names = new string[]{
_default,
_override_02,
_override_01,
_f_runLoop,
_f_walkLoop,
_f_idleLoop,
_f_fallLoop,
_f_fallEnd,
_f_uniqueIdle_01,
_f_climbDownStart,
_f_climbDownEnd,
_f_climbUpStart,
_f_climbUpEnd,
_f_climbStopLoop,
_f_climbUp,
_f_climbDown,
_b_idleStart,
_b_idleLoop,
_b_damage,
_b_deathStart,
_b_deathLoop,
_b_winEnd,
_b_deathEnd,
_b_runLoop,
_b_magicAction_01,
_b_magicStart_01,
_b_magicSpellLoop_01,
_b_magicActionLoop_01,
_b_magicEnd_01,
_f_uniqueIdle_02,
_f_uniqueIdle_03,
_b_walkLoop
};
};
/// <summary>
/// Constants for the cn_ keys, the 17-string union of their inner keys. The cn_ entries come in
/// three shapes. Five states (default, both overrides, f_idleLoop, f_walkLoop) appear in cn_0001 to
/// cn_0004, cn_0006 to cn_0010, cn_0012, cn_common and cn_template_default. Sixteen states appear
/// in cn_0005, cn_0011, cn_0011_shogun, cn_common_battler and cn_template_battler. Two states
/// appear in cn_0013_0102.
/// </summary>
public static class CharacterNpc {
public const string _default = "default";
/// <summary>
/// The cn_ entries list override_01 before override_02, the reverse of the ce_, cm_ and cp_ groups,
/// and the constant order here follows the cn_ entries.
/// </summary>
public const string _override_01 = "override_01";
public const string _override_02 = "override_02";
public const string _f_idleLoop = "f_idleLoop";
public const string _f_walkLoop = "f_walkLoop";
/// <summary>
/// This constant and the ten after it, through _b_enter, occur only in the sixteen-state cn_
/// entries; the five-state entries have none of them.
/// </summary>
public const string _f_squatStart = "f_squatStart";
public const string _f_squatLoop = "f_squatLoop";
public const string _f_runLoop = "f_runLoop";
public const string _b_idleLoop = "b_idleLoop";
public const string _b_damage = "b_damage";
public const string _b_runLoop = "b_runLoop";
public const string _b_walkLoop = "b_walkLoop";
public const string _b_deathEnd = "b_deathEnd";
public const string _b_deathLoop = "b_deathLoop";
public const string _b_deathStart = "b_deathStart";
public const string _b_enter = "b_enter";
/// <summary>
/// Occurs only in cn_0013_0102, whose entry holds just this state and default, with neither
/// override. Unlike the other Npc states, its value begins with its own table key.
/// </summary>
public const string _cn_0013_0102_open = "cn_0013_0102_open";
/// <summary>
/// Holds the 17 constants in first-appearance order: the five shared states, the eleven added by
/// cn_0005, then the one from cn_0013_0102. A loop over it visits states that most cn_ objects
/// lack, so only the object's own entry in m_stateNameDic tells whether it has a given state.
/// </summary>
public static readonly string[] names = new string[]{
_default,
_override_01,
_override_02,
_f_idleLoop,
_f_walkLoop,
_f_squatStart,
_f_squatLoop,
_f_runLoop,
_b_idleLoop,
_b_damage,
_b_runLoop,
_b_walkLoop,
_b_deathEnd,
_b_deathLoop,
_b_deathStart,
_b_enter,
_cn_0013_0102_open
};
};
/// <summary>
/// Constants for the ce_ keys, the 17-string union of their inner keys. Every ce_ entry except two,
/// ce_common and ce_template included, has the same fourteen states. ce_1016_boss adds b_idleLoop_2
/// and b_idleLoop_3. ce_1010_03_mesh holds s_death as its only state, without even default.
/// </summary>
public static class CharacterEnemy {
public const string _default = "default";
public const string _override_02 = "override_02";
public const string _override_01 = "override_01";
public const string _f_runLoop = "f_runLoop";
public const string _f_walkLoop = "f_walkLoop";
public const string _f_idleLoop = "f_idleLoop";
public const string _b_idleLoop = "b_idleLoop";
public const string _b_damage = "b_damage";
public const string _b_runLoop = "b_runLoop";
public const string _b_walkLoop = "b_walkLoop";
public const string _b_deathEnd = "b_deathEnd";
public const string _b_deathLoop = "b_deathLoop";
public const string _b_deathStart = "b_deathStart";
public const string _b_enter = "b_enter";
/// <summary>
/// Only ce_1010_03_mesh has this state, and that entry has nothing else, so asking that key for
/// default or any b_ state finds nothing.
/// </summary>
public const string _s_death = "s_death";
/// <summary>
/// This constant and _b_idleLoop_3 occur only in ce_1016_boss, which otherwise has the standard
/// fourteen ce_ states.
/// </summary>
public const string _b_idleLoop_2 = "b_idleLoop_2";
public const string _b_idleLoop_3 = "b_idleLoop_3";
/// <summary>
/// The 17 constants in first-appearance order: the fourteen shared states, then s_death from
/// ce_1010_03_mesh, then the two extra idle loops from ce_1016_boss, which comes later in the
/// table.
/// </summary>
public static readonly string[] names = new string[]{
_default,
_override_02,
_override_01,
_f_runLoop,
_f_walkLoop,
_f_idleLoop,
_b_idleLoop,
_b_damage,
_b_runLoop,
_b_walkLoop,
_b_deathEnd,
_b_deathLoop,
_b_deathStart,
_b_enter,
_s_death,
_b_idleLoop_2,
_b_idleLoop_3
};
};
/// <summary>
/// Constants for the cm_ keys, the 27-string union of their inner keys. cm_0001 to cm_0003, cm_0005
/// to cm_0008 and cm_template have 23 states. cm_0004 and cm_0004_boss add b_walkLoop for 24.
/// cm_common alone has all 27, adding the three f_uniqueIdle states. No cm_ entry has climb states.
/// </summary>
public static class CharacterMachinery {
public const string _default = "default";
public const string _override_02 = "override_02";
public const string _override_01 = "override_01";
public const string _f_runLoop = "f_runLoop";
public const string _f_walkLoop = "f_walkLoop";
public const string _f_idleLoop = "f_idleLoop";
/// <summary>
/// The only w_-prefixed state in the table; it appears in every cm_ entry and in no other group.
/// </summary>
public const string _w_walkLoop = "w_walkLoop";
public const string _f_fallLoop = "f_fallLoop";
public const string _f_fallEnd = "f_fallEnd";
/// <summary>
/// Present in every cm_ entry and in no other entry of the table.
/// </summary>
public const string _f_dashLoop = "f_dashLoop";
public const string _b_idleStart = "b_idleStart";
public const string _b_idleLoop = "b_idleLoop";
public const string _b_damage = "b_damage";
public const string _b_deathStart = "b_deathStart";
public const string _b_deathLoop = "b_deathLoop";
public const string _b_winEnd = "b_winEnd";
public const string _b_deathEnd = "b_deathEnd";
public const string _b_runLoop = "b_runLoop";
public const string _b_magicAction_01 = "b_magicAction_01";
public const string _b_magicStart_01 = "b_magicStart_01";
public const string _b_magicSpellLoop_01 = "b_magicSpellLoop_01";
public const string _b_magicActionLoop_01 = "b_magicActionLoop_01";
public const string _b_magicEnd_01 = "b_magicEnd_01";
/// <summary>
/// First appears in cm_0004, so it follows the magic block. cm_0004, cm_0004_boss and cm_common
/// have it, and the other cm_ entries do not.
/// </summary>
public const string _b_walkLoop = "b_walkLoop";
/// <summary>
/// This constant and the next two come only from cm_common, which follows all numbered cm_ entries
/// in the table, so they come last. The cp_ group differs here: every cp_ entry has
/// f_uniqueIdle_01.
/// </summary>
public const string _f_uniqueIdle_01 = "f_uniqueIdle_01";
public const string _f_uniqueIdle_02 = "f_uniqueIdle_02";
public const string _f_uniqueIdle_03 = "f_uniqueIdle_03";
/// <summary>
/// Holds 27 constants in first-appearance order. Values shared with CharacterPlayer, such as
/// "b_damage" or "f_fallEnd", are equal strings, so a name taken from either class matches the same
/// inner key.
/// </summary>
public static readonly string[] names = new string[]{
_default,
_override_02,
_override_01,
_f_runLoop,
_f_walkLoop,
_f_idleLoop,
_w_walkLoop,
_f_fallLoop,
_f_fallEnd,
_f_dashLoop,
_b_idleStart,
_b_idleLoop,
_b_damage,
_b_deathStart,
_b_deathLoop,
_b_winEnd,
_b_deathEnd,
_b_runLoop,
_b_magicAction_01,
_b_magicStart_01,
_b_magicSpellLoop_01,
_b_magicActionLoop_01,
_b_magicEnd_01,
_b_walkLoop,
_f_uniqueIdle_01,
_f_uniqueIdle_02,
_f_uniqueIdle_03
};
};
/// <summary>
/// Mirrors the gm_atom_common_01 entry, whose base state is spelled "Default" with a capital D. The
/// dictionary uses the default ordinal, case-sensitive string comparer, so a lookup of the
/// lowercase "default" used by most entries fails for this key.
/// </summary>
public static class gm_atom_common_01 {
public const string _gm_atom_common_crash = "gm_atom_common_crash";
/// <summary>
/// Capitalised to match the entry exactly; gm_rock_common_01 and gm_rock_common_02 use the same
/// spelling.
/// </summary>
public const string _Default = "Default";
public static readonly string[] names = new string[]{
_gm_atom_common_crash,
_Default
};
};
/// <summary>
/// Mirrors the gm_brge_common_01 entry. Its on and off values carry the full family prefix, so they
/// differ from the bare "on" and "off" of the wp_ classes and would not match those entries.
/// </summary>
public static class gm_brge_common_01 {
public const string _gm_brge_common_on = "gm_brge_common_on";
public const string _gm_brge_common_off = "gm_brge_common_off";
public const string _default = "default";
public static readonly string[] names = new string[]{
_gm_brge_common_on,
_gm_brge_common_off,
_default
};
};
/// <summary>
/// Same three values in the same order as gm_brge_common_01. Only the table key differs, so the
/// outer key passed to m_stateNameDic chooses the entry, not these values.
/// </summary>
public static class gm_brge_common_02 {
public const string _gm_brge_common_on = "gm_brge_common_on";
public const string _gm_brge_common_off = "gm_brge_common_off";
public const string _default = "default";
public static readonly string[] names = new string[]{
_gm_brge_common_on,
_gm_brge_common_off,
_default
};
};
/// <summary>
/// A third copy of the same states. Because the values are equal across the three brge classes,
/// comparing a state with gm_brge_common_01._default or gm_brge_common_03._default gives the same
/// result.
/// </summary>
public static class gm_brge_common_03 {
public const string _gm_brge_common_on = "gm_brge_common_on";
public const string _gm_brge_common_off = "gm_brge_common_off";
public const string _default = "default";
public static readonly string[] names = new string[]{
_gm_brge_common_on,
_gm_brge_common_off,
_default
};
};
/// <summary>
/// Mirrors its entry in the order default, open, close.
/// </summary>
public static class gm_door_common_01 {
public const string _default = "default";
public const string _gm_door_common_open = "gm_door_common_open";
public const string _gm_door_common_close = "gm_door_common_close";
public static readonly string[] names = new string[]{
_default,
_gm_door_common_open,
_gm_door_common_close
};
};
/// <summary>
/// Lists open and close before default, as its entry does. Classes 02 and 03 share this order,
/// while 01 and 07 onward put default first.
/// </summary>
public static class gm_door_common_02 {
public const string _gm_door_common_open = "gm_door_common_open";
public const string _gm_door_common_close = "gm_door_common_close";
public const string _default = "default";
public static readonly string[] names = new string[]{
_gm_door_common_open,
_gm_door_common_close,
_default
};
};
/// <summary>
/// Same strings and order as gm_door_common_02.
/// </summary>
public static class gm_door_common_03 {
public const string _gm_door_common_open = "gm_door_common_open";
public const string _gm_door_common_close = "gm_door_common_close";
public const string _default = "default";
public static readonly string[] names = new string[]{
_gm_door_common_open,
_gm_door_common_close,
_default
};
};
/// <summary>
/// The only door class with close ahead of open, mirroring its entry. Positions in names therefore
/// differ between door classes: names[1] is the close state here but the open state in
/// gm_door_common_01.
/// </summary>
public static class gm_door_common_06 {
public const string _default = "default";
public const string _gm_door_common_close = "gm_door_common_close";
public const string _gm_door_common_open = "gm_door_common_open";
public static readonly string[] names = new string[]{
_default,
_gm_door_common_close,
_gm_door_common_open
};
};
/// <summary>
/// Same order as gm_door_common_01, default, open, close; gm_door_common_08 through
/// gm_door_common_13 repeat it.
/// </summary>
public static class gm_door_common_07 {
public const string _default = "default";
public const string _gm_door_common_open = "gm_door_common_open";
public const string _gm_door_common_close = "gm_door_common_close";
public static readonly string[] names = new string[]{
_default,
_gm_door_common_open,
_gm_door_common_close
};
};
public static class gm_door_common_08 {
public const string _default = "default";
public const string _gm_door_common_open = "gm_door_common_open";
public const string _gm_door_common_close = "gm_door_common_close";
public static readonly string[] names = new string[]{
_default,
_gm_door_common_open,
_gm_door_common_close
};
};
public static class gm_door_common_09 {
public const string _default = "default";
public const string _gm_door_common_open = "gm_door_common_open";
public const string _gm_door_common_close = "gm_door_common_close";
public static readonly string[] names = new string[]{
_default,
_gm_door_common_open,
_gm_door_common_close
};
};
public static class gm_door_common_10 {
public const string _default = "default";
public const string _gm_door_common_open = "gm_door_common_open";
public const string _gm_door_common_close = "gm_door_common_close";
public static readonly string[] names = new string[]{
_default,
_gm_door_common_open,
_gm_door_common_close
};
};
public static class gm_door_common_11 {
public const string _default = "default";
public const string _gm_door_common_open = "gm_door_common_open";
public const string _gm_door_common_close = "gm_door_common_close";
public static readonly string[] names = new string[]{
_default,
_gm_door_common_open,
_gm_door_common_close
};
};
public static class gm_door_common_12 {
public const string _default = "default";
public const string _gm_door_common_open = "gm_door_common_open";
public const string _gm_door_common_close = "gm_door_common_close";
public static readonly string[] names = new string[]{
_default,
_gm_door_common_open,
_gm_door_common_close
};
};
public static class gm_door_common_13 {
public const string _default = "default";
public const string _gm_door_common_open = "gm_door_common_open";
public const string _gm_door_common_close = "gm_door_common_close";
public static readonly string[] names = new string[]{
_default,
_gm_door_common_open,
_gm_door_common_close
};
};
/// <summary>
/// Mirrors its entry with close first, then open, then default.
/// </summary>
public static class gm_elev_common_01 {
public const string _gm_elev_common_close = "gm_elev_common_close";
public const string _gm_elev_common_open = "gm_elev_common_open";
public const string _default = "default";
public static readonly string[] names = new string[]{
_gm_elev_common_close,
_gm_elev_common_open,
_default
};
};
/// <summary>
/// Order default, close, open, as in its entry; gm_itbx_common_02 repeats it.
/// </summary>
public static class gm_itbx_common_01 {
public const string _default = "default";
public const string _gm_itbx_common_close = "gm_itbx_common_close";
public const string _gm_itbx_common_open = "gm_itbx_common_open";
public static readonly string[] names = new string[]{
_default,
_gm_itbx_common_close,
_gm_itbx_common_open
};
};
public static class gm_itbx_common_02 {
public const string _default = "default";
public const string _gm_itbx_common_close = "gm_itbx_common_close";
public const string _gm_itbx_common_open = "gm_itbx_common_open";
public static readonly string[] names = new string[]{
_default,
_gm_itbx_common_close,
_gm_itbx_common_open
};
};
/// <summary>
/// The one gm_ entry with f_-prefixed states. Its f_deathStart and f_deathLoop exist nowhere else
/// in the table, while f_idleLoop and f_walkLoop are the same strings as in the Character classes.
/// </summary>
public static class gm_ptrl_common_01 {
public const string _default = "default";
public const string _f_deathStart = "f_deathStart";
public const string _f_deathLoop = "f_deathLoop";
public const string _f_idleLoop = "f_idleLoop";
public const string _f_walkLoop = "f_walkLoop";
public static readonly string[] names = new string[]{
_default,
_f_deathStart,
_f_deathLoop,
_f_idleLoop,
_f_walkLoop
};
};
/// <summary>
/// Same shape as gm_atom_common_01: a crash state followed by the capitalised Default.
/// </summary>
public static class gm_rock_common_01 {
public const string _gm_rock_common_crash = "gm_rock_common_crash";
public const string _Default = "Default";
public static readonly string[] names = new string[]{
_gm_rock_common_crash,
_Default
};
};
/// <summary>
/// Its entry has only Default and no crash state, so names holds a single element.
/// </summary>
public static class gm_rock_common_02 {
public const string _Default = "Default";
public static readonly string[] names = new string[]{
_Default
};
};
/// <summary>
/// Mirrors gm_ship_01 in the order f_landing, f_floating, default, f_landLoop, f_floatLoop;
/// gm_ship_04 has the same five.
/// </summary>
public static class gm_ship_01 {
public const string _f_landing = "f_landing";
public const string _f_floating = "f_floating";
public const string _default = "default";
public const string _f_landLoop = "f_landLoop";
public const string _f_floatLoop = "f_floatLoop";
public static readonly string[] names = new string[]{
_f_landing,
_f_floating,
_default,
_f_landLoop,
_f_floatLoop
};
};
/// <summary>
/// Its entry holds f_idleLoop only, with no default state, unlike gm_ship_01 and gm_ship_04.
/// </summary>
public static class gm_ship_02 {
public const string _f_idleLoop = "f_idleLoop";
public static readonly string[] names = new string[]{
_f_idleLoop
};
};
/// <summary>
/// Same strings and order as gm_ship_01.
/// </summary>
public static class gm_ship_04 {
public const string _f_landing = "f_landing";
public const string _f_floating = "f_floating";
public const string _default = "default";
public const string _f_landLoop = "f_landLoop";
public const string _f_floatLoop = "f_floatLoop";
public static readonly string[] names = new string[]{
_f_landing,
_f_floating,
_default,
_f_landLoop,
_f_floatLoop
};
};
/// <summary>
/// The same on, off, default pattern as the gm_brge classes, but with its own prefix, so
/// gm_swtc_common_on and gm_brge_common_on are distinct states.
/// </summary>
public static class gm_swtc_common_01 {
public const string _gm_swtc_common_on = "gm_swtc_common_on";
public const string _gm_swtc_common_off = "gm_swtc_common_off";
public const string _default = "default";
public static readonly string[] names = new string[]{
_gm_swtc_common_on,
_gm_swtc_common_off,
_default
};
};
/// <summary>
/// Same three values as gm_swtc_common_01; gm_swtc_common_09 and gm_swtc_common_10 repeat them.
/// </summary>
public static class gm_swtc_common_02 {
public const string _gm_swtc_common_on = "gm_swtc_common_on";
public const string _gm_swtc_common_off = "gm_swtc_common_off";
public const string _default = "default";
public static readonly string[] names = new string[]{
_gm_swtc_common_on,
_gm_swtc_common_off,
_default
};
};
public static class gm_swtc_common_09 {
public const string _gm_swtc_common_on = "gm_swtc_common_on";
public const string _gm_swtc_common_off = "gm_swtc_common_off";
public const string _default = "default";
public static readonly string[] names = new string[]{
_gm_swtc_common_on,
_gm_swtc_common_off,
_default
};
};
public static class gm_swtc_common_10 {
public const string _gm_swtc_common_on = "gm_swtc_common_on";
public const string _gm_swtc_common_off = "gm_swtc_common_off";
public const string _default = "default";
public static readonly string[] names = new string[]{
_gm_swtc_common_on,
_gm_swtc_common_off,
_default
};
};
/// <summary>
/// Its non-default state embeds the full key, giving gm_unique_common_01_swing.
/// </summary>
public static class gm_unique_common_01 {
public const string _default = "default";
public const string _gm_unique_common_01_swing = "gm_unique_common_01_swing";
public static readonly string[] names = new string[]{
_default,
_gm_unique_common_01_swing
};
};
/// <summary>
/// Its entry's single state is the same string as its key, so tt_flyy_001._tt_flyy_001 can serve
/// both as the outer and the inner key of m_stateNameDic.
/// </summary>
public static class tt_flyy_001 {
public const string _tt_flyy_001 = "tt_flyy_001";
public static readonly string[] names = new string[]{
_tt_flyy_001
};
};
/// <summary>
/// Same pattern: one state named after its own key.
/// </summary>
public static class tt_flyy_003 {
public const string _tt_flyy_003 = "tt_flyy_003";
public static readonly string[] names = new string[]{
_tt_flyy_003
};
};
/// <summary>
/// Also a single state equal to its key, "tt_frnt_001".
/// </summary>
public static class tt_frnt_001 {
public const string _tt_frnt_001 = "tt_frnt_001";
public static readonly string[] names = new string[]{
_tt_frnt_001
};
};
/// <summary>
/// Uses the bare state names default, on and off with no prefix; wp_0005 has the same three.
/// </summary>
public static class wp_0002 {
public const string _default = "default";
public const string _on = "on";
public const string _off = "off";
public static readonly string[] names = new string[]{
_default,
_on,
_off
};
};
public static class wp_0005 {
public const string _default = "default";
public const string _on = "on";
public const string _off = "off";
public static readonly string[] names = new string[]{
_default,
_on,
_off
};
};
/// <summary>
/// Five bare states in the order default, open, on, close, off, as in its entry, so open and close
/// are not adjacent in names.
/// </summary>
public static class wp_0009 {
public const string _default = "default";
public const string _open = "open";
public const string _on = "on";
public const string _close = "close";
public const string _off = "off";
public static readonly string[] names = new string[]{
_default,
_open,
_on,
_close,
_off
};
};
/// <summary>
/// Its entry holds only default.
/// </summary>
public static class wp_common {
public const string _default = "default";
public static readonly string[] names = new string[]{
_default
};
};
/// <summary>
/// Mirrors the key "Arrow". From here on most values use a Prefix@suffix form. An identifier cannot
/// contain @, so each constant name drops it: "Arrow_Strengthening@action" becomes
/// _Arrow_Strengtheningaction. The prefix before @ need not match the key.
/// </summary>
public static class Arrow {
public const string _Arrow_Strengtheningaction = "Arrow_Strengthening@action";
public const string _Arrow_Strengtheningup_down = "Arrow_Strengthening@up_down";
public static readonly string[] names = new string[]{
_Arrow_Strengtheningaction,
_Arrow_Strengtheningup_down
};
};
/// <summary>
/// Its one state is Arrow_Select_Btl@action, whose prefix has a Btl part that the key lacks.
/// </summary>
public static class Arrow_Select {
public const string _Arrow_Select_Btlaction = "Arrow_Select_Btl@action";
public static readonly string[] names = new string[]{
_Arrow_Select_Btlaction
};
};
/// <summary>
/// The key is "Band", but the states use the prefix Background@. A lookup takes "Band" as the outer
/// key and a Background@ string as the inner key.
/// </summary>
public static class Band {
public const string _Backgroundopen = "Background@open";
public const string _Backgroundclose = "Background@close";
public const string _Backgrounddefault = "Background@default";
public static readonly string[] names = new string[]{
_Backgroundopen,
_Backgroundclose,
_Backgrounddefault
};
};
/// <summary>
/// Key Battle_Atb_Full with the single state Battle_Atb@Flash. The similar Full_Atb@Flash belongs
/// to Full_Atb_Effect, so the two strings are not interchangeable.
/// </summary>
public static class Battle_Atb_Full {
public const string _Battle_AtbFlash = "Battle_Atb@Flash";
public static readonly string[] names = new string[]{
_Battle_AtbFlash
};
};
public static class btl_setsuna_icon {
public const string _UI_btl_setsuna_icon_flash = "UI_btl_setsuna_icon_flash";
public const string _UI_btl_setsuna_icondefault = "UI_btl_setsuna_icon@default";
public static readonly string[] names = new string[]{
_UI_btl_setsuna_icon_flash,
_UI_btl_setsuna_icondefault
};
};
/// <summary>
/// One state, StatusView@max. StatusView@ strings also appear under gauge_max_eff_1, setsuna_flash
/// and StatusWindow, each under its own key and with a different suffix.
/// </summary>
public static class btl_sts_sp_base {
public const string _StatusViewmax = "StatusView@max";
public static readonly string[] names = new string[]{
_StatusViewmax
};
};
/// <summary>
/// The table key is "Button Submit" with a space. An identifier cannot hold a space, so the class
/// name and the key differ, and the outer lookup needs the literal string.
/// </summary>
public static class ButtonSubmit {
public const string _UiBattleSublimationWindowcursor = "UiBattleSublimationWindow@cursor";
public static readonly string[] names = new string[]{
_UiBattleSublimationWindowcursor
};
};
/// <summary>
/// Key "Button SystemWindow", space included; its states use the Button_System@ prefix.
/// </summary>
public static class ButtonSystemWindow {
public const string _Button_Systemopen = "Button_System@open";
public const string _Button_Systemclose = "Button_System@close";
public const string _Button_Systemdefault = "Button_System@default";
public static readonly string[] names = new string[]{
_Button_Systemopen,
_Button_Systemclose,
_Button_Systemdefault
};
};
/// <summary>
/// Three states; arrow_L and arrow_R keep their uppercase letters in both value and constant name.
/// </summary>
public static class ButtonArrow {
public const string _ButtonArrowarrow_L = "ButtonArrow@arrow_L";
public const string _ButtonArrowarrow_R = "ButtonArrow@arrow_R";
public const string _ButtonArrowdefault = "ButtonArrow@default";
public static readonly string[] names = new string[]{
_ButtonArrowarrow_L,
_ButtonArrowarrow_R,
_ButtonArrowdefault
};
};
/// <summary>
/// One state, CommandWindow@Flash with a capital F; under the case-sensitive comparer
/// "CommandWindow@flash" would not match.
/// </summary>
public static class CommandWindow {
public const string _CommandWindowFlash = "CommandWindow@Flash";
public static readonly string[] names = new string[]{
_CommandWindowFlash
};
};
/// <summary>
/// Only close and default, with no open state; LoadGame_Text and NewGame_Text have the same
/// two-state shape.
/// </summary>
public static class Continue_Text {
public const string _Continue_Textclose = "Continue_Text@close";
public const string _Continue_Textdefault = "Continue_Text@default";
public static readonly string[] names = new string[]{
_Continue_Textclose,
_Continue_Textdefault
};
};
/// <summary>
/// States open, close, default in that order, matching its entry.
/// </summary>
public static class Critical {
public const string _Criticalopen = "Critical@open";
public const string _Criticalclose = "Critical@close";
public const string _Criticaldefault = "Critical@default";
public static readonly string[] names = new string[]{
_Criticalopen,
_Criticalclose,
_Criticaldefault
};
};
/// <summary>
/// The key is the lowercase "cursor", distinct from "cursor 1" and "Cursor 2" under the
/// case-sensitive comparer; its state is UiSaveLoadWindow@CursorFlash.
/// </summary>
public static class cursor {
public const string _UiSaveLoadWindowCursorFlash = "UiSaveLoadWindow@CursorFlash";
public static readonly string[] names = new string[]{
_UiSaveLoadWindowCursorFlash
};
};
/// <summary>
/// Key "cursor 1" with a space; its state is cursor@CursorFlash.
/// </summary>
public static class cursor1 {
public const string _cursorCursorFlash = "cursor@CursorFlash";
public static readonly string[] names = new string[]{
_cursorCursorFlash
};
};
/// <summary>
/// Key "Cursor 2" with a capital C and a space. Its state UiShopMenuWindow@flash uses lowercase
/// flash, unlike the CursorFlash states of the two cursor keys.
/// </summary>
public static class Cursor2 {
public const string _UiShopMenuWindowflash = "UiShopMenuWindow@flash";
public static readonly string[] names = new string[]{
_UiShopMenuWindowflash
};
};
/// <summary>
/// Key Decide_Flash with states prefixed Button_Decide@; Flash is capitalised in the first state.
/// </summary>
public static class Decide_Flash {
public const string _Button_DecideFlash = "Button_Decide@Flash";
public const string _Button_Decidedefault = "Button_Decide@default";
public static readonly string[] names = new string[]{
_Button_DecideFlash,
_Button_Decidedefault
};
};
/// <summary>
/// State UiDropIconWindows@updown, with Windows in the plural.
/// </summary>
public static class DropIcon {
public const string _UiDropIconWindowsupdown = "UiDropIconWindows@updown";
public static readonly string[] names = new string[]{
_UiDropIconWindowsupdown
};
};
public static class Effect_Arrow_Resist {
public const string _Effect_Arrow_Resisteffect = "Effect_Arrow_Resist@effect";
public static readonly string[] names = new string[]{
_Effect_Arrow_Resisteffect
};
};
public static class Effect_Arrow_Weak {
public const string _Effect_Arrow_Weakeffect = "Effect_Arrow_Weak@effect";
public static readonly string[] names = new string[]{
_Effect_Arrow_Weakeffect
};
};
/// <summary>
/// Mixes two bare states, default and flash, with two @ states. One of those, Slider@open, is the
/// same string as Slider._Slideropen, so a state's text alone does not say which key it came from.
/// </summary>
public static class ExtractionEffect {
public const string _default = "default";
public const string _flash = "flash";
public const string _ExtractionEffectmove = "ExtractionEffect@move";
public const string _Slideropen = "Slider@open";
public static readonly string[] names = new string[]{
_default,
_flash,
_ExtractionEffectmove,
_Slideropen
};
};
/// <summary>
/// Key Flash with states under Flash_Background@. Code outside the class reaches it as
/// AnimatorStateName.Flash.
/// </summary>
public static class Flash {
public const string _Flash_Backgroundflash = "Flash_Background@flash";
public const string _Flash_Backgrounddefault = "Flash_Background@default";
public static readonly string[] names = new string[]{
_Flash_Backgroundflash,
_Flash_Backgrounddefault
};
};
/// <summary>
/// States use the prefix Food_Window@ rather than the key Food.
/// </summary>
public static class Food {
public const string _Food_Windowopen = "Food_Window@open";
public const string _Food_Windowclose = "Food_Window@close";
public const string _Food_Windowdefault = "Food_Window@default";
public static readonly string[] names = new string[]{
_Food_Windowopen,
_Food_Windowclose,
_Food_Windowdefault
};
};
/// <summary>
/// One state, Full_Atb@Flash.
/// </summary>
public static class Full_Atb_Effect {
public const string _Full_AtbFlash = "Full_Atb@Flash";
public static readonly string[] names = new string[]{
_Full_AtbFlash
};
};
/// <summary>
/// State StatusView@sestsuna_eff. Lookups need this exact spelling.
/// </summary>
public static class gauge_max_eff_1 {
public const string _StatusViewsestsuna_eff = "StatusView@sestsuna_eff";
public static readonly string[] names = new string[]{
_StatusViewsestsuna_eff
};
};
/// <summary>
/// States open, close and default, prefixed by its own key. UiGenerateSystemWindow has a separate
/// set with the UiGenerateSystemWindow@ prefix.
/// </summary>
public static class GenerateSystemArtifact {
public const string _GenerateSystemArtifactopen = "GenerateSystemArtifact@open";
public const string _GenerateSystemArtifactclose = "GenerateSystemArtifact@close";
public const string _GenerateSystemArtifactdefault = "GenerateSystemArtifact@default";
public static readonly string[] names = new string[]{
_GenerateSystemArtifactopen,
_GenerateSystemArtifactclose,
_GenerateSystemArtifactdefault
};
};
/// <summary>
/// Key "Image Changing" with a space; state Image_Changing@Flash.
/// </summary>
public static class ImageChanging {
public const string _Image_ChangingFlash = "Image_Changing@Flash";
public static readonly string[] names = new string[]{
_Image_ChangingFlash
};
};
/// <summary>
/// Key "Image Cursor"; its state Arrow_Cursor@action shares no prefix with the key.
/// </summary>
public static class ImageCursor {
public const string _Arrow_Cursoraction = "Arrow_Cursor@action";
public static readonly string[] names = new string[]{
_Arrow_Cursoraction
};
};
/// <summary>
/// Key "Image Selecting"; state MemberChangeWindow@CasorFlash, spelled exactly so.
/// </summary>
public static class ImageSelecting {
public const string _MemberChangeWindowCasorFlash = "MemberChangeWindow@CasorFlash";
public static readonly string[] names = new string[]{
_MemberChangeWindowCasorFlash
};
};
/// <summary>
/// Key "Image Selecting 2" with two spaces; state Image_Selecting@cursor.
/// </summary>
public static class ImageSelecting2 {
public const string _Image_Selectingcursor = "Image_Selecting@cursor";
public static readonly string[] names = new string[]{
_Image_Selectingcursor
};
};
/// <summary>
/// Key "Image Selecting Group"; state Image_Selecting_Group@CursorFlash.
/// </summary>
public static class ImageSelectingGroup {
public const string _Image_Selecting_GroupCursorFlash = "Image_Selecting_Group@CursorFlash";
public static readonly string[] names = new string[]{
_Image_Selecting_GroupCursorFlash
};
};
/// <summary>
/// Key "Image SelectPlayerIcon"; state Select_Arrow_Cursor@action.
/// </summary>
public static class ImageSelectPlayerIcon {
public const string _Select_Arrow_Cursoraction = "Select_Arrow_Cursor@action";
public static readonly string[] names = new string[]{
_Select_Arrow_Cursoraction
};
};
/// <summary>
/// A single CursorFlash state prefixed by its own key.
/// </summary>
public static class Item_sel_01 {
public const string _Item_sel_01CursorFlash = "Item_sel_01@CursorFlash";
public static readonly string[] names = new string[]{
_Item_sel_01CursorFlash
};
};
/// <summary>
/// One state, Kill_Name@Slide, with a capital S.
/// </summary>
public static class Kill_Name {
public const string _Kill_NameSlide = "Kill_Name@Slide";
public static readonly string[] names = new string[]{
_Kill_NameSlide
};
};
/// <summary>
/// Three states, where LvDefault is a separate string from default.
/// </summary>
public static class LevelUp_Effect {
public const string _LevelUp_Effectflash = "LevelUp_Effect@flash";
public const string _LevelUp_Effectdefault = "LevelUp_Effect@default";
public const string _LevelUp_EffectLvDefault = "LevelUp_Effect@LvDefault";
public static readonly string[] names = new string[]{
_LevelUp_Effectflash,
_LevelUp_Effectdefault,
_LevelUp_EffectLvDefault
};
};
/// <summary>
/// Key LevelUpText; its state Ui_btl_LevelUp@LevelUp uses a different prefix.
/// </summary>
public static class LevelUpText {
public const string _Ui_btl_LevelUpLevelUp = "Ui_btl_LevelUp@LevelUp";
public static readonly string[] names = new string[]{
_Ui_btl_LevelUpLevelUp
};
};
/// <summary>
/// Close and default only.
/// </summary>
public static class LoadGame_Text {
public const string _LoadGame_Textclose = "LoadGame_Text@close";
public const string _LoadGame_Textdefault = "LoadGame_Text@default";
public static readonly string[] names = new string[]{
_LoadGame_Textclose,
_LoadGame_Textdefault
};
};
/// <summary>
/// Open, close, default under Memory_Window@. This is a separate entry from MenuMemory.
/// </summary>
public static class Memory_Window {
public const string _Memory_Windowopen = "Memory_Window@open";
public const string _Memory_Windowclose = "Memory_Window@close";
public const string _Memory_Windowdefault = "Memory_Window@default";
public static readonly string[] names = new string[]{
_Memory_Windowopen,
_Memory_Windowclose,
_Memory_Windowdefault
};
};
/// <summary>
/// Open, close, default prefixed by the key; MenuEquipment, MenuMemory, MenuParty and MenuStatus
/// follow the same order.
/// </summary>
public static class MenuConfig {
public const string _MenuConfigopen = "MenuConfig@open";
public const string _MenuConfigclose = "MenuConfig@close";
public const string _MenuConfigdefault = "MenuConfig@default";
public static readonly string[] names = new string[]{
_MenuConfigopen,
_MenuConfigclose,
_MenuConfigdefault
};
};
public static class MenuEquipment {
public const string _MenuEquipmentopen = "MenuEquipment@open";
public const string _MenuEquipmentclose = "MenuEquipment@close";
public const string _MenuEquipmentdefault = "MenuEquipment@default";
public static readonly string[] names = new string[]{
_MenuEquipmentopen,
_MenuEquipmentclose,
_MenuEquipmentdefault
};
};
/// <summary>
/// The largest UI entry: twelve states from four prefixes (UiCampWindow, UiCampMenuItem,
/// UiMenuItem, MenuItem), each with open, close and default, but not in one order. UiCampWindow
/// lists open first, the other three list close first, and MenuItem puts default before open.
/// </summary>
public static class MenuItem {
public const string _UiCampWindowopen = "UiCampWindow@open";
public const string _UiCampWindowclose = "UiCampWindow@close";
public const string _UiCampWindowdefault = "UiCampWindow@default";
public const string _UiCampMenuItemclose = "UiCampMenuItem@close";
public const string _UiCampMenuItemopen = "UiCampMenuItem@open";
public const string _UiCampMenuItemdefault = "UiCampMenuItem@default";
public const string _UiMenuItemclose = "UiMenuItem@close";
public const string _UiMenuItemopen = "UiMenuItem@open";
public const string _UiMenuItemdefault = "UiMenuItem@default";
public const string _MenuItemclose = "MenuItem@close";
public const string _MenuItemdefault = "MenuItem@default";
public const string _MenuItemopen = "MenuItem@open";
/// <summary>
/// Twelve entries. Because the open, close and default order changes between prefixes, finding one
/// prefix's states means matching the text before @ rather than relying on positions.
/// </summary>
public static readonly string[] names = new string[]{
_UiCampWindowopen,
_UiCampWindowclose,
_UiCampWindowdefault,
_UiCampMenuItemclose,
_UiCampMenuItemopen,
_UiCampMenuItemdefault,
_UiMenuItemclose,
_UiMenuItemopen,
_UiMenuItemdefault,
_MenuItemclose,
_MenuItemdefault,
_MenuItemopen
};
};
public static class MenuMemory {
public const string _MenuMemoryopen = "MenuMemory@open";
public const string _MenuMemoryclose = "MenuMemory@close";
public const string _MenuMemorydefault = "MenuMemory@default";
public static readonly string[] names = new string[]{
_MenuMemoryopen,
_MenuMemoryclose,
_MenuMemorydefault
};
};
public static class MenuParty {
public const string _MenuPartyopen = "MenuParty@open";
public const string _MenuPartyclose = "MenuParty@close";
public const string _MenuPartydefault = "MenuParty@default";
public static readonly string[] names = new string[]{
_MenuPartyopen,
_MenuPartyclose,
_MenuPartydefault
};
};
public static class MenuStatus {
public const string _MenuStatusopen = "MenuStatus@open";
public const string _MenuStatusclose = "MenuStatus@close";
public const string _MenuStatusdefault = "MenuStatus@default";
public static readonly string[] names = new string[]{
_MenuStatusopen,
_MenuStatusclose,
_MenuStatusdefault
};
};
/// <summary>
/// Order open, default, close, which differs from the other Menu classes.
/// </summary>
public static class MenuTop {
public const string _MenuTopopen = "MenuTop@open";
public const string _MenuTopdefault = "MenuTop@default";
public const string _MenuTopclose = "MenuTop@close";
public static readonly string[] names = new string[]{
_MenuTopopen,
_MenuTopdefault,
_MenuTopclose
};
};
/// <summary>
/// Close and default only, as for Continue_Text.
/// </summary>
public static class NewGame_Text {
public const string _NewGame_Textclose = "NewGame_Text@close";
public const string _NewGame_Textdefault = "NewGame_Text@default";
public static readonly string[] names = new string[]{
_NewGame_Textclose,
_NewGame_Textdefault
};
};
/// <summary>
/// The key is NextIcon, but its state is TalkWindow@PageNext. That state is not in the TalkWindow
/// entry, so looking it up under "TalkWindow" fails.
/// </summary>
public static class NextIcon {
public const string _TalkWindowPageNext = "TalkWindow@PageNext";
public static readonly string[] names = new string[]{
_TalkWindowPageNext
};
};
/// <summary>
/// Key "NextIcon 1"; state UiSystemWindow@PageNext.
/// </summary>
public static class NextIcon1 {
public const string _UiSystemWindowPageNext = "UiSystemWindow@PageNext";
public static readonly string[] names = new string[]{
_UiSystemWindowPageNext
};
};
/// <summary>
/// Key "NextIcon 2"; its state UiTutorialWindow@PageNext sits apart from the UiTutorialWindow
/// entry.
/// </summary>
public static class NextIcon2 {
public const string _UiTutorialWindowPageNext = "UiTutorialWindow@PageNext";
public static readonly string[] names = new string[]{
_UiTutorialWindowPageNext
};
};
/// <summary>
/// Open, close, default prefixed by the key; Pattern has the same shape.
/// </summary>
public static class OtherInformation {
public const string _OtherInformationopen = "OtherInformation@open";
public const string _OtherInformationclose = "OtherInformation@close";
public const string _OtherInformationdefault = "OtherInformation@default";
public static readonly string[] names = new string[]{
_OtherInformationopen,
_OtherInformationclose,
_OtherInformationdefault
};
};
public static class Pattern {
public const string _Patternopen = "Pattern@open";
public const string _Patternclose = "Pattern@close";
public const string _Patterndefault = "Pattern@default";
public static readonly string[] names = new string[]{
_Patternopen,
_Patternclose,
_Patterndefault
};
};
/// <summary>
/// States action and default.
/// </summary>
public static class ReelFlash {
public const string _ReelFlashaction = "ReelFlash@action";
public const string _ReelFlashdefault = "ReelFlash@default";
public static readonly string[] names = new string[]{
_ReelFlashaction,
_ReelFlashdefault
};
};
/// <summary>
/// The key SaveLoadWindow has no underscore, while its states use SaveLoad_Window@. Its five states
/// add fadeopen and fadeclose to the open, close, default trio.
/// </summary>
public static class SaveLoadWindow {
public const string _SaveLoad_Windowopen = "SaveLoad_Window@open";
public const string _SaveLoad_Windowclose = "SaveLoad_Window@close";
public const string _SaveLoad_Windowdefault = "SaveLoad_Window@default";
public const string _SaveLoad_Windowfadeopen = "SaveLoad_Window@fadeopen";
public const string _SaveLoad_Windowfadeclose = "SaveLoad_Window@fadeclose";
public static readonly string[] names = new string[]{
_SaveLoad_Windowopen,
_SaveLoad_Windowclose,
_SaveLoad_Windowdefault,
_SaveLoad_Windowfadeopen,
_SaveLoad_Windowfadeclose
};
};
/// <summary>
/// Lowercase key "selecting"; state selecting@CursorFlash.
/// </summary>
public static class selecting {
public const string _selectingCursorFlash = "selecting@CursorFlash";
public static readonly string[] names = new string[]{
_selectingCursorFlash
};
};
/// <summary>
/// State SelectWindow@arrow_R. The SelectWindow@ prefix is shared with SelectWindow_ButtonPrev and
/// SelectWindow_Cursor under separate keys.
/// </summary>
public static class SelectWindow_ButtonNext {
public const string _SelectWindowarrow_R = "SelectWindow@arrow_R";
public static readonly string[] names = new string[]{
_SelectWindowarrow_R
};
};
/// <summary>
/// State SelectWindow@arrow_L.
/// </summary>
public static class SelectWindow_ButtonPrev {
public const string _SelectWindowarrow_L = "SelectWindow@arrow_L";
public static readonly string[] names = new string[]{
_SelectWindowarrow_L
};
};
/// <summary>
/// State SelectWindow@flash.
/// </summary>
public static class SelectWindow_Cursor {
public const string _SelectWindowflash = "SelectWindow@flash";
public static readonly string[] names = new string[]{
_SelectWindowflash
};
};
/// <summary>
/// State StatusView@sestsuna_flash, spelled exactly so.
/// </summary>
public static class setsuna_flash {
public const string _StatusViewsestsuna_flash = "StatusView@sestsuna_flash";
public static readonly string[] names = new string[]{
_StatusViewsestsuna_flash
};
};
/// <summary>
/// States ui_btl_crash@crash and ui_btl_crash@default, with a lowercase prefix unrelated to the
/// key.
/// </summary>
public static class SkillNameWindow {
public const string _ui_btl_crashcrash = "ui_btl_crash@crash";
public const string _ui_btl_crashdefault = "ui_btl_crash@default";
public static readonly string[] names = new string[]{
_ui_btl_crashcrash,
_ui_btl_crashdefault
};
};
/// <summary>
/// States open, default, close. Slider@open also appears under ExtractionEffect.
/// </summary>
public static class Slider {
public const string _Slideropen = "Slider@open";
public const string _Sliderdefault = "Slider@default";
public const string _Sliderclose = "Slider@close";
public static readonly string[] names = new string[]{
_Slideropen,
_Sliderdefault,
_Sliderclose
};
};
/// <summary>
/// The key ends in 1, but the state prefix SpecialEffect@ does not.
/// </summary>
public static class SpecialEffect1 {
public const string _SpecialEffectopen = "SpecialEffect@open";
public const string _SpecialEffectclose = "SpecialEffect@close";
public const string _SpecialEffectdefault = "SpecialEffect@default";
public static readonly string[] names = new string[]{
_SpecialEffectopen,
_SpecialEffectclose,
_SpecialEffectdefault
};
};
/// <summary>
/// States Status@open, close and default, distinct from the StatusView@ strings.
/// </summary>
public static class Status {
public const string _Statusopen = "Status@open";
public const string _Statusclose = "Status@close";
public const string _Statusdefault = "Status@default";
public static readonly string[] names = new string[]{
_Statusopen,
_Statusclose,
_Statusdefault
};
};
/// <summary>
/// State StatusView@Flash with a capital F.
/// </summary>
public static class StatusWindow {
public const string _StatusViewFlash = "StatusView@Flash";
public static readonly string[] names = new string[]{
_StatusViewFlash
};
};
/// <summary>
/// Order open, default, close.
/// </summary>
public static class Store_Text {
public const string _Store_Textopen = "Store_Text@open";
public const string _Store_Textdefault = "Store_Text@default";
public const string _Store_Textclose = "Store_Text@close";
public static readonly string[] names = new string[]{
_Store_Textopen,
_Store_Textdefault,
_Store_Textclose
};
};
/// <summary>
/// Order open, default, close. Its PageNext state is listed under NextIcon instead.
/// </summary>
public static class TalkWindow {
public const string _TalkWindowopen = "TalkWindow@open";
public const string _TalkWindowdefault = "TalkWindow@default";
public const string _TalkWindowclose = "TalkWindow@close";
public static readonly string[] names = new string[]{
_TalkWindowopen,
_TalkWindowdefault,
_TalkWindowclose
};
};
/// <summary>
/// States Ui_btl_damage@popup and Ui_btl_damage@default.
/// </summary>
public static class TextNo {
public const string _Ui_btl_damagepopup = "Ui_btl_damage@popup";
public const string _Ui_btl_damagedefault = "Ui_btl_damage@default";
public static readonly string[] names = new string[]{
_Ui_btl_damagepopup,
_Ui_btl_damagedefault
};
};
/// <summary>
/// Open, close, default under Title@, separate from the UiTitleWindow entry.
/// </summary>
public static class Title {
public const string _Titleopen = "Title@open";
public const string _Titleclose = "Title@close";
public const string _Titledefault = "Title@default";
public static readonly string[] names = new string[]{
_Titleopen,
_Titleclose,
_Titledefault
};
};
/// <summary>
/// Bare states open, default, close. These strings are equal to those of other bare-name entries,
/// so only the outer key tells them apart.
/// </summary>
public static class UiAnnounceWindow {
public const string _open = "open";
public const string _default = "default";
public const string _close = "close";
public static readonly string[] names = new string[]{
_open,
_default,
_close
};
};
/// <summary>
/// Bare default, open, close.
/// </summary>
public static class UiColosseumWindow {
public const string _default = "default";
public const string _open = "open";
public const string _close = "close";
public static readonly string[] names = new string[]{
_default,
_open,
_close
};
};
/// <summary>
/// States default and emphasize only.
/// </summary>
public static class UiCountDownWindow {
public const string _default = "default";
public const string _emphasize = "emphasize";
public static readonly string[] names = new string[]{
_default,
_emphasize
};
};
/// <summary>
/// Three bare states plus three under UiCampStatus@, six in all.
/// </summary>
public static class UiDebugMenuWindow {
public const string _default = "default";
public const string _open = "open";
public const string _close = "close";
public const string _UiCampStatusopen = "UiCampStatus@open";
public const string _UiCampStatusclose = "UiCampStatus@close";
public const string _UiCampStatusdefault = "UiCampStatus@default";
public static readonly string[] names = new string[]{
_default,
_open,
_close,
_UiCampStatusopen,
_UiCampStatusclose,
_UiCampStatusdefault
};
};
public static class UiDungeonMenuWindow {
public const string _default = "default";
public const string _open = "open";
public const string _close = "close";
public static readonly string[] names = new string[]{
_default,
_open,
_close
};
};
/// <summary>
/// Open, close, default under its own key as prefix.
/// </summary>
public static class UiEncountWindow {
public const string _UiEncountWindowopen = "UiEncountWindow@open";
public const string _UiEncountWindowclose = "UiEncountWindow@close";
public const string _UiEncountWindowdefault = "UiEncountWindow@default";
public static readonly string[] names = new string[]{
_UiEncountWindowopen,
_UiEncountWindowclose,
_UiEncountWindowdefault
};
};
/// <summary>
/// Five states; the third is spelled casor, and lookups need that exact spelling.
/// </summary>
public static class UiGameOverWindow {
public const string _UiGameOverWindowdefault = "UiGameOverWindow@default";
public const string _UiGameOverWindowopen = "UiGameOverWindow@open";
public const string _UiGameOverWindowcasor = "UiGameOverWindow@casor";
public const string _UiGameOverWindowtitle = "UiGameOverWindow@title";
public const string _UiGameOverWindowretry = "UiGameOverWindow@retry";
public static readonly string[] names = new string[]{
_UiGameOverWindowdefault,
_UiGameOverWindowopen,
_UiGameOverWindowcasor,
_UiGameOverWindowtitle,
_UiGameOverWindowretry
};
};
public static class UiGenerateSystemWindow {
public const string _UiGenerateSystemWindowopen = "UiGenerateSystemWindow@open";
public const string _UiGenerateSystemWindowclose = "UiGenerateSystemWindow@close";
public const string _UiGenerateSystemWindowdefault = "UiGenerateSystemWindow@default";
public static readonly string[] names = new string[]{
_UiGenerateSystemWindowopen,
_UiGenerateSystemWindowclose,
_UiGenerateSystemWindowdefault
};
};
/// <summary>
/// State prefix UiKeyConfigWindows, with an s that the key lacks.
/// </summary>
public static class UiKeyConfigWindow {
public const string _UiKeyConfigWindowsflash = "UiKeyConfigWindows@flash";
public static readonly string[] names = new string[]{
_UiKeyConfigWindowsflash
};
};
/// <summary>
/// A bare default plus UiLoadingWindow@idle.
/// </summary>
public static class UiLoadingWindow {
public const string _default = "default";
public const string _UiLoadingWindowidle = "UiLoadingWindow@idle";
public static readonly string[] names = new string[]{
_default,
_UiLoadingWindowidle
};
};
/// <summary>
/// Five bare states, with fadeInText and fadeOutText in camel case.
/// </summary>
public static class UiNarrationWindow {
public const string _default = "default";
public const string _open = "open";
public const string _close = "close";
public const string _fadeInText = "fadeInText";
public const string _fadeOutText = "fadeOutText";
public static readonly string[] names = new string[]{
_default,
_open,
_close,
_fadeInText,
_fadeOutText
};
};
public static class UiRecordWindow {
public const string _UiRecordWindowopen = "UiRecordWindow@open";
public const string _UiRecordWindowclose = "UiRecordWindow@close";
public const string _UiRecordWindowdefault = "UiRecordWindow@default";
public static readonly string[] names = new string[]{
_UiRecordWindowopen,
_UiRecordWindowclose,
_UiRecordWindowdefault
};
};
public static class UiSaveProgressWindow {
public const string _default = "default";
public const string _open = "open";
public const string _close = "close";
public static readonly string[] names = new string[]{
_default,
_open,
_close
};
};
/// <summary>
/// Default and open only, with no close state.
/// </summary>
public static class UiScanningWindow {
public const string _default = "default";
public const string _open = "open";
public static readonly string[] names = new string[]{
_default,
_open
};
};
/// <summary>
/// Bare default, open, close; the shop cursor state is kept under "Cursor 2" instead.
/// </summary>
public static class UiShopWindow {
public const string _default = "default";
public const string _open = "open";
public const string _close = "close";
public static readonly string[] names = new string[]{
_default,
_open,
_close
};
};
public static class UiShowImageWindow {
public const string _default = "default";
public const string _open = "open";
public const string _close = "close";
public static readonly string[] names = new string[]{
_default,
_open,
_close
};
};
/// <summary>
/// Default then open, with no close state.
/// </summary>
public static class UiTitleWindow {
public const string _UiTitleWindowdefault = "UiTitleWindow@default";
public const string _UiTitleWindowopen = "UiTitleWindow@open";
public static readonly string[] names = new string[]{
_UiTitleWindowdefault,
_UiTitleWindowopen
};
};
public static class UiTutorialWindow {
public const string _UiTutorialWindowopen = "UiTutorialWindow@open";
public const string _UiTutorialWindowclose = "UiTutorialWindow@close";
public const string _UiTutorialWindowdefault = "UiTutorialWindow@default";
public static readonly string[] names = new string[]{
_UiTutorialWindowopen,
_UiTutorialWindowclose,
_UiTutorialWindowdefault
};
};
/// <summary>
/// Four states; Stop is capitalised, unlike open, close and default.
/// </summary>
public static class Window_all {
public const string _Window_allopen = "Window_all@open";
public const string _Window_allclose = "Window_all@close";
public const string _Window_alldefault = "Window_all@default";
public const string _Window_allStop = "Window_all@Stop";
public static readonly string[] names = new string[]{
_Window_allopen,
_Window_allclose,
_Window_alldefault,
_Window_allStop
};
};
}
