/*
 * Loads the game's master tables as ScriptableObject assets and answers typed lookups over their
 * rows. Tables are stored by name in m_tables. A few text tables are loaded synchronously through
 * LoadStaticTextData and LoadUniqueTextData, and the rest by the Initialize coroutine, which must
 * finish before most getters see data. Every getter goes through Rows, Index or Group, which read
 * a table's rows by reflection and keep the result in m_cache, but only once every table it names
 * is loaded. Text getters pick the language field through Localize, and a few getters read tables
 * whose names are chosen at run time by the Switch and SetActive methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// Holds every master table named in ScriptableObjName and answers lookups from them. The
	/// text tables are loaded at boot, the rest by Initialize.
	/// </summary>
	public class MasterDataManager : SingletonMonoBehaviour<MasterDataManager>
	{
		/// <summary>
		/// A scene BGM change taken from a game flow or sub-event flow row.
		/// </summary>
		public class ChangeBgmData
		{
			/// <summary>
			/// Compared with changeBgm by ordinal, case-sensitive equality, so "Stop" matches
			/// neither.
			/// </summary>
			private const string STOP_BGM = "stop";
			private const string RESET_BGM = "reset";

			/// <summary>
			/// Copied from the flow row by GetChangeBgm. m_subEventFlag holds the row's
			/// m_validFlag.
			/// </summary>
			public int m_endProgress;
			public int m_terminateProgress;
			public string m_subEventFlag;
			public string changeBgm;

			public bool isStopBgm { get { return changeBgm == STOP_BGM; } }

			public bool isResetBgm { get { return changeBgm == RESET_BGM; } }
		}

		/// <summary>
		/// Computed once, when the class is first used, from ScriptableObjName.names in its order.
		/// That order is the search order for GetStaticTextData, and names holding _Chapter_ are
		/// left out of it.
		/// </summary>
		private static readonly string[] STATIC_TEXT_TABLES = Array.FindAll(ScriptableObjName.names, name => name.StartsWith("MstSystemTextData_") && !name.Contains("_Chapter_"));
		/// <summary>
		/// Each family is searched as a whole by one getter, and its order decides which table wins
		/// when an id is in two of them.
		/// </summary>
		private static readonly string[] UNIQUE_TEXT_TABLES = Array.FindAll(ScriptableObjName.names, name => name.StartsWith("MstUniqueTextData_"));
		private static readonly string[] EFFECT_TABLES = Array.FindAll(ScriptableObjName.names, name => name.StartsWith("MstEffect"));
		private static readonly string[] MOTION_TABLES = Array.FindAll(ScriptableObjName.names, name => name.StartsWith("MstMotion"));

		/// <summary>
		/// Set only at the end of Initialize and never cleared. It is static, so it can be read
		/// without the instance.
		/// </summary>
		public static bool isInitialized { get; private set; }

		/// <summary>
		/// Only non-null assets are stored, so a name missing here means not loaded or failed.
		/// Cached relies on that to decide whether a result may be kept.
		/// </summary>
		private Dictionary<string, ScriptableObject> m_tables = new Dictionary<string, ScriptableObject>();
		/// <summary>
		/// Keys are a prefix (rows:, index: or group:) plus the comma-joined table names. The row
		/// type and key selector are not part of the key, so every Index or Group over the same
		/// names must use the same row type and the same key field.
		/// </summary>
		private Dictionary<string, object> m_cache = new Dictionary<string, object>();
		/// <summary>
		/// Table names picked at run time by SetActivePlacementCollision, SwitchScenarioTextData
		/// and SwitchPartyChatData. They are null until then, and Rows skips a null name, so those
		/// lookups return nothing.
		/// </summary>
		private string m_activePlacementCollision;
		private string m_scenarioTextTable;
		private string m_partyChatTable;

		#region Loading
		public void LoadStaticTextData()
		{
			// Synchronous, so system text is available before Initialize runs. Initialize later
			// skips these names as already loaded.
			Array.ForEach(STATIC_TEXT_TABLES, LoadSync<MstSystemTextData>);
		}

		public void LoadUniqueTextData()
		{
			Array.ForEach(UNIQUE_TEXT_TABLES, LoadSync<MstUniqueTextData>);
		}

		/// <summary>
		/// Loads every table not loaded yet, all at once through ResourcesManager's bundle loader.
		/// </summary>
		public IEnumerator Initialize()
		{
			// loading counts started loads. Every completion callback decrements the same captured
			// variable, and the coroutine waits until it is back at zero.
			int loading = 0;
			// LoadAsync needs its row type as a type argument, but the type is known only at run
			// time. It is therefore closed over that type by MakeGenericMethod and invoked by
			// reflection.
			MethodInfo load = typeof(MasterDataManager).GetMethod("LoadAsync", BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (string name in ScriptableObjName.names)
			{
				Type type = GetTableType(name);
				// Names with no table class, and names already loaded by the sync loaders, are
				// skipped without being counted.
				if (type == null || m_tables.ContainsKey(name))
				{
					continue;
				}
				loading++;
				StartCoroutine((IEnumerator)load.MakeGenericMethod(type).Invoke(this, new object[] { name, (Action)(() => loading--) }));
			}
			yield return new WaitWhile(() => loading > 0);
			// Reached only after every counted callback has run.
			isInitialized = true;
		}

		// Environment assets hold a map's placement collisions; one class serves each family of
		// suffixed names; EventTest and NeckControlTest have no table class and are skipped.
		private static Type GetTableType(string name)
		{
			// These prefix rules run before the underscore split, which would map ma_ and mw_
			// names to classes named ma and mw. They also let every MstEffect or MstMotion table
			// share one class whatever the rest of its name.
			if (name.StartsWith("ma_") || name.StartsWith("mw_")) { return typeof(MstPlacementCollisionData); }
			if (name.StartsWith("MstEffect")) { return typeof(MstEffectData); }
			if (name.StartsWith("MstMotion")) { return typeof(MstMotionData); }
			// Both flow tables are read as MstGameFlowData rows elsewhere in this class, so the
			// sub-event table loads as that class too.
			if (name == ScriptableObjName.MstSubEventFlowData) { return typeof(MstGameFlowData); }
			// Otherwise the class name is the part before the first underscore:
			// MstVulgarWordsData_JP gives Garveto.MstVulgarWordsData. Type.GetType returns null
			// for a name it cannot find, and Initialize skips such names.
			int suffix = name.IndexOf('_');
			return Type.GetType(typeof(MasterDataManager).Namespace + "." + (suffix < 0 ? name : name.Substring(0, suffix)));
		}

		private IEnumerator LoadAsync<T>(string name, Action onLoaded) where T : ScriptableObject
		{
			// Returns the loader's coroutine, which Initialize starts. The table is stored before
			// onLoaded runs, so when the count reaches zero every finished table is already in
			// m_tables.
			return ResourcesManager.instance.LoadAsyncCoroutine<T>(ResourcesManager.instance.GetScriptableObjectPath(name), (path, asset) =>
			{
				Store(name, asset);
				onLoaded();
			}, ResourcesLoadCategory.Static, true);
		}

		private void LoadSync<T>(string name) where T : ScriptableObject
		{
			string path = ResourcesManager.instance.GetScriptableObjectPath(name);
			// Opens the asset bundle straight from StreamingAssets under x86_64 using the
			// lowercased path, then loads the asset by the path as given. When the bundle cannot
			// be opened, nothing is stored.
			AssetBundle bundle = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/x86_64/" + path.ToLower());
			if (bundle != null)
			{
				Store(name, bundle.LoadAsset<T>(path));
			}
		}

		private void Store(string name, ScriptableObject table)
		{
			// Null assets are dropped, so a failed load leaves its name absent and lookups on it
			// return nothing.
			if (table != null)
			{
				m_tables[name] = table;
			}
		}
		#endregion

		#region Table access
		// The rows of the named tables, sheet after sheet; cached once every table is loaded.
		private List<T> Rows<T>(params string[] names)
		{
			// Example: Rows<X>("A", "B") uses cache key rows:A,B and returns A's rows before B's.
			return Cached("rows:" + string.Join(",", names), names, () =>
			{
				List<T> rows = new List<T>();
				foreach (string name in names)
				{
					ScriptableObject table;
					// Null and not-loaded names are skipped, so an unset run-time table gives an
					// empty list instead of an error.
					if (name == null || !m_tables.TryGetValue(name, out table)) { continue; }
					// Two layouts are read by reflection: a table with an m_sheets field holds
					// sheets that each have an m_list, and any other table has m_param itself. The
					// cast to List<T> throws if T is not the table's row type.
					FieldInfo sheets = table.GetType().GetField("m_sheets");
					if (sheets == null)
					{
						rows.AddRange((List<T>)table.GetType().GetField("m_param").GetValue(table));
						continue;
					}
					foreach (object sheet in (IEnumerable)sheets.GetValue(table))
					{
						rows.AddRange((List<T>)sheet.GetType().GetField("m_list").GetValue(sheet));
					}
				}
				return rows;
			});
		}

		// The first row for each id, in table order.
		private Dictionary<string, T> Index<T>(Func<T, string> key, params string[] names)
		{
			return Cached("index:" + string.Join(",", names), names, () =>
			{
				Dictionary<string, T> index = new Dictionary<string, T>();
				foreach (T row in Rows<T>(names))
				{
					string id = key(row);
					// Null ids are left out, and a later duplicate id never replaces the first.
					if (id != null && !index.ContainsKey(id)) { index.Add(id, row); }
				}
				return index;
			});
		}

		// All rows for each id, in table order.
		private Dictionary<string, List<T>> Group<T>(Func<T, string> key, params string[] names)
		{
			return Cached("group:" + string.Join(",", names), names, () =>
			{
				Dictionary<string, List<T>> group = new Dictionary<string, List<T>>();
				foreach (T row in Rows<T>(names))
				{
					// Rows with a null id are grouped together under string.Empty instead of being
					// dropped.
					string id = key(row) ?? string.Empty;
					if (!group.ContainsKey(id)) { group.Add(id, new List<T>()); }
					group[id].Add(row);
				}
				return group;
			});
		}

		private TResult Cached<TResult>(string cacheKey, string[] names, Func<TResult> create)
		{
			object cached;
			if (m_cache.TryGetValue(cacheKey, out cached)) { return (TResult)cached; }
			TResult result = create();
			// Kept only when every name is non-null and loaded. A lookup made before Initialize
			// finishes, or before a Switch method sets its table, is rebuilt on the next call
			// instead of staying empty. For example, GetScenarioTextData with no chapter set
			// passes a null name, so nothing is cached.
			if (Array.TrueForAll(names, name => name != null && m_tables.ContainsKey(name))) { m_cache[cacheKey] = result; }
			return result;
		}

		private T Find<T>(string id, Func<T, string> key, params string[] names) where T : class
		{
			T row;
			// A null id returns null before the index is even built.
			return (id != null && Index(key, names).TryGetValue(id, out row)) ? row : null;
		}

		private List<T> FindAll<T>(string id, Func<T, string> key, params string[] names)
		{
			List<T> rows;
			// Returns a copy, so callers may change the list without touching the cached group. An
			// unknown id gives a new empty list.
			return (id != null && Group(key, names).TryGetValue(id, out rows)) ? new List<T>(rows) : new List<T>();
		}

		private T First<T>(string name) where T : class
		{
			// The first row of the first sheet, or null when the table is missing or empty.
			return Rows<T>(name).FirstOrDefault();
		}

		private T Logged<T>(T row, string id, bool isErrorLog, string what)
		{
			// Warns only when the flag is set. The row is returned unchanged either way.
			if (row == null && isErrorLog)
			{
				Debug.LogWarning(what + " not found: " + id);
			}
			return row;
		}

		/// <summary>
		/// Both bounds are inclusive. Example: min 10 and max 0 gives false at progress 5 and true
		/// at 12 or any higher progress.
		/// </summary>
		private static bool IsInProgress(int minProgress, int maxProgress, int progress)
		{
			// A bound of 0 or less is absent, as in PlacementManager.IsEnable.
			return (minProgress <= 0 || progress >= minProgress) && (maxProgress <= 0 || progress <= maxProgress);
		}

		private static List<T> SortBy<T>(List<T> rows, Func<T, int> sortKey)
		{
			// OrderBy is stable, so rows with the same key stay in table order. The result is a
			// new list, never the cached one.
			return rows.OrderBy(sortKey).ToList();
		}
		#endregion

		#region Text
		private static Language GetLanguage(Language language)
		{
			// Invalid means use the language saved in SaveDataManager.
			return language == Language.Invalid ? SingletonMonoBehaviour<SaveDataManager>.instance.GetLanguage() : language;
		}

		// The text in the chosen language; English where that language has none.
		private static T Localize<T>(Language language, T ja, T en, T fr, T ge) where T : class
		{
			T text;
			switch (GetLanguage(language))
			{
			case Language.Japanese: text = ja; break;
			case Language.French: text = fr; break;
			case Language.German: text = ge; break;
			default: text = en; break;
			}
			// The empty check matters only for strings. For string arrays Equals compares
			// references, so only a null array falls back to English. Example: French chosen with
			// an empty m_valueFr returns m_valueEn.
			return (text == null || text.Equals(string.Empty)) ? en : text;
		}

		private static string Localize(MstSystemTextData.Param row, Language language = Language.Invalid)
		{
			// A null row gives an empty string rather than null.
			return row == null ? string.Empty : Localize(language, row.m_valueJa, row.m_valueEn, row.m_valueFr, row.m_valueGe);
		}

		public string GetStaticTextData(string key, bool isErrorLog = true)
		{
			// A key found in several static tables resolves to the first table in
			// STATIC_TEXT_TABLES. A missing key is warned about unless isErrorLog is false, and
			// returns an empty string.
			return Localize(Logged(Find<MstSystemTextData.Param>(key, row => row.m_key, STATIC_TEXT_TABLES), key, isErrorLog, "static text"));
		}

		public string GetScenarioTextData(string key)
		{
			// Reads only the table chosen by SwitchScenarioTextData. A missing key is not logged
			// and gives an empty string.
			return Localize(Find<MstSystemTextData.Param>(key, row => row.m_key, m_scenarioTextTable));
		}

		public void SwitchScenarioTextData(Chapter chapter)
		{
			// Only the name changes here. The table must already be in m_tables for lookups to
			// find rows.
			m_scenarioTextTable = "MstSystemTextData_" + chapter;
		}

		private MstUniqueTextData.Param GetUniqueText(string id)
		{
			// Searches every unique text table, and the first one holding the id wins.
			return Find<MstUniqueTextData.Param>(id, row => row.m_id, UNIQUE_TEXT_TABLES);
		}

		/// <summary>
		/// designationIndex 0 gives the name, n above 0 the n-th designation. The text is the same
		/// whichever font shows it.
		/// </summary>
		public string GetUniqueTextName(string id, Language language = Language.Invalid, int designationIndex = 0, bool isErrorLog = true, bool isUseLanguageFont = false)
		{
			MstUniqueTextData.Param row = Logged(GetUniqueText(id), id, isErrorLog, "unique text");
			if (row == null) { return string.Empty; }
			if (designationIndex <= 0) { return Localize(language, row.m_nameJa, row.m_nameEn, row.m_nameFr, row.m_nameGe); }
			string[] designation = Localize(language, row.m_designationJa, row.m_designationEn, row.m_designationFr, row.m_designationGe);
			// Example: with three designations, designationIndex 2 returns designation[1], and 4
			// returns an empty string, as does a null array.
			return (designation == null || designation.Length < designationIndex) ? string.Empty : designation[designationIndex - 1];
		}

		public string GetUniqueTextDescription(string id)
		{
			MstUniqueTextData.Param row = GetUniqueText(id);
			// Always in the saved language, with English filling empty fields.
			return row == null ? string.Empty : Localize(Language.Invalid, row.m_descriptionJa, row.m_descriptionEn, row.m_descriptionFr, row.m_descriptionGe);
		}

		public string GetUniqueTextRecord(string id)
		{
			MstUniqueTextData.Param row = GetUniqueText(id);
			return row == null ? string.Empty : Localize(Language.Invalid, row.m_recordJa, row.m_recordEn, row.m_recordFr, row.m_recordGe);
		}

		public string GetUniqueTextPhonetic(string id)
		{
			MstUniqueTextData.Param row = GetUniqueText(id);
			// Always the Japanese phonetic field, whatever the language.
			return row == null ? string.Empty : row.m_phoneticJa;
		}

		public string GetAreaName(int areaId, Language language = Language.Invalid)
		{
			MstAreaData.Param area = GetAreaData(areaId);
			// The area row is found by a linear scan on its numeric id. Its m_textId then goes
			// through GetUniqueTextName, which warns when the text is missing.
			return area == null ? string.Empty : GetUniqueTextName(area.m_textId, language);
		}

		/// <summary>
		/// The conversation of a character: EventManager picks among its rows by flags and progress.
		/// </summary>
		public MstConversationTextData.Param GetConversationTextData(string key)
		{
			// EventManager receives a copy of every row with this key, in table order.
			return SingletonMonoBehaviour<EventManager>.instance.GetConversationTextData(FindAll<MstConversationTextData.Param>(key, row => row.m_key, ScriptableObjName.MstConversationTextData));
		}

		public string GetConversationText(MstConversationTextData.Param param)
		{
			return param == null ? string.Empty : Localize(Language.Invalid, param.m_valueJa, param.m_valueEn, param.m_valueFr, param.m_valueGe);
		}

		public string GetConversationText(string textId)
		{
			// Looks rows up by m_textId rather than m_key, taking the first row for each text id.
			return GetConversationText(Find<MstConversationTextData.Param>(textId, row => row.m_textId, ScriptableObjName.MstConversationTextData));
		}

		/// <summary>
		/// The chats open at this progress, one list of lines for each chat id.
		/// </summary>
		public List<List<MstPartyChatData.Param>> GetPartyChatData(int progress)
		{
			// Each chat's range comes from its first row only; groups are never empty, so chat[0]
			// exists. The inner lists are the cached ones, not copies, and chats come in the order
			// their ids first appear.
			return Group<MstPartyChatData.Param>(row => row.m_id, ScriptableObjName.MstPartyChatData).Values.Where(chat => IsInProgress(chat[0].m_minProgress, chat[0].m_maxProgress, progress)).ToList();
		}

		/// <summary>
		/// The pages of each line of a chat, from the chapter's chat texts or the sub-event ones;
		/// null when the chat has no text.
		/// </summary>
		public List<List<string>> GetPartyChatText(string id)
		{
			// Lines from the chapter table come before sub-event lines with the same id. With no
			// chapter set, only sub-event lines are found.
			List<MstPartyChatData.Param> lines = FindAll<MstPartyChatData.Param>(id, row => row.m_id, m_partyChatTable, ScriptableObjName.MstPartyChatData_SubEvent);
			// Each line's localized text is split into pages by UiCommon.SplitMessage.
			return lines.Count == 0 ? null : lines.ConvertAll(line => UiCommon.SplitMessage(Localize(Language.Invalid, line.m_valueJa, line.m_valueEn, line.m_valueFr, line.m_valueGe)));
		}

		public void SwitchPartyChatData(Chapter chapter)
		{
			m_partyChatTable = "MstPartyChatData_" + chapter;
		}

		private string GetProgressText(string name, int progress, Language language)
		{
			// The first row in table order whose range holds the progress wins. The rows are
			// scanned on every call.
			MstProgressTextData.Param row = Rows<MstProgressTextData.Param>(name).Find(param => IsInProgress(param.m_minProgress, param.m_maxProgress, progress));
			return row == null ? string.Empty : Localize(language, row.m_valueJa, row.m_valueEn, row.m_valueFr, row.m_valueGe);
		}

		public string GetGameOverText(int progress)
		{
			return GetProgressText(ScriptableObjName.MstProgressTextData_GameOverText, progress, Language.Invalid);
		}

		public string GetSaveTitleText(int progress, Language language)
		{
			return GetProgressText(ScriptableObjName.MstProgressTextData_SaveTitle, progress, language);
		}

		/// <summary>
		/// Whether the text holds a word of the current language's list, in any letter case.
		/// </summary>
		public bool IsVulgarWord(string text, out string vulgarWord)
		{
			string suffix;
			switch (GetLanguage(Language.Invalid))
			{
			// Languages other than the four listed use the EU list.
			case Language.Japanese: suffix = "JP"; break;
			case Language.English: suffix = "EN"; break;
			case Language.French: suffix = "FR"; break;
			case Language.German: suffix = "GE"; break;
			default: suffix = "EU"; break;
			}
			ScriptableObject table;
			m_tables.TryGetValue("MstVulgarWordsData_" + suffix, out table);
			// A missing list table means no words, so any text passes.
			List<string> words = table == null ? new List<string>() : ((MstVulgarWordsData)table).m_wordList;
			// Ordinal and case-insensitive, so a listed abc matches xABCx. Empty words are skipped
			// because IndexOf would find them in any text. The first matching word in list order
			// is returned.
			vulgarWord = words.Find(word => !word.IsNullOrEmpty() && text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0);
			return vulgarWord != null;
		}
		#endregion

		#region Game flow
		public List<MstGameFlowData.Param> GetGameFlowData(int startProgress)
		{
			// Rows whose m_startProgress equals the argument exactly, in table order, as a new
			// list.
			return Rows<MstGameFlowData.Param>(ScriptableObjName.MstGameFlowData).FindAll(row => row.m_startProgress == startProgress);
		}

		public List<MstGameFlowData.Param> GetSubEventFlowData(ExcelDefine.EventTrigger trigger)
		{
			// The trigger's integer value is compared with m_startCriteria.
			return Rows<MstGameFlowData.Param>(ScriptableObjName.MstSubEventFlowData).FindAll(row => row.m_startCriteria == (int)trigger);
		}

		private List<ChangeBgmData> GetChangeBgm(string name, string sceneId)
		{
			// Both flows share this method because both tables are read as MstGameFlowData. Only
			// rows whose m_changeBgmFloor equals the scene id are turned into ChangeBgmData.
			return Rows<MstGameFlowData.Param>(name).FindAll(row => row.m_changeBgmFloor == sceneId).ConvertAll(row => new ChangeBgmData
			{
				m_endProgress = row.m_endProgress,
				m_terminateProgress = row.m_terminateProgress,
				m_subEventFlag = row.m_validFlag,
				changeBgm = row.m_changeBgm,
			});
		}

		public List<ChangeBgmData> GetGameFlowChangeBgm(string sceneId)
		{
			return GetChangeBgm(ScriptableObjName.MstGameFlowData, sceneId);
		}

		public List<ChangeBgmData> GetSubEventFlowChangeBgm(string sceneId)
		{
			return GetChangeBgm(ScriptableObjName.MstSubEventFlowData, sceneId);
		}
		#endregion

		#region Initial and global data
		/// <summary>
		/// These single-row getters return null when the table is missing or has no rows.
		/// </summary>
		public MstInitializeSystemData.Param GetInitializeSystemData() { return First<MstInitializeSystemData.Param>(ScriptableObjName.MstInitializeSystemData); }

		/// <summary>
		/// The list getters here return copies, so callers may sort or trim them without changing
		/// the cache.
		/// </summary>
		public List<MstInitializeCharacterData.Param> GetInitializeCharacterData() { return new List<MstInitializeCharacterData.Param>(Rows<MstInitializeCharacterData.Param>(ScriptableObjName.MstInitializeCharacterData)); }

		public MstGlobalArtifactData.Param GetGlobalArtifactData() { return First<MstGlobalArtifactData.Param>(ScriptableObjName.MstGlobalArtifactData); }

		public MstGlobalBattleData.Param GetGlobalBattleData() { return First<MstGlobalBattleData.Param>(ScriptableObjName.MstGlobalBattleData); }

		public MstGlobalConfigData.Param GetGlobalConfigData() { return First<MstGlobalConfigData.Param>(ScriptableObjName.MstGlobalConfigData); }

		public MstGlobalEventData.Param GetGlobalEventData() { return First<MstGlobalEventData.Param>(ScriptableObjName.MstGlobalEventData); }

		public MstGlobalFieldData.Param GetGlobalFieldData() { return First<MstGlobalFieldData.Param>(ScriptableObjName.MstGlobalFieldData); }

		public MstGlobalItemData.Param GetGlobalItemData() { return First<MstGlobalItemData.Param>(ScriptableObjName.MstGlobalItemData); }
		#endregion

		#region Title
		public List<MstTitleAirshipData.Param> GetTitleAirshipData() { return new List<MstTitleAirshipData.Param>(Rows<MstTitleAirshipData.Param>(ScriptableObjName.MstTitleAirshipData)); }

		public List<MstTitleArtifactData.Param> GetTitleArtifactData() { return new List<MstTitleArtifactData.Param>(Rows<MstTitleArtifactData.Param>(ScriptableObjName.MstTitleArtifactData)); }

		public List<MstTitleCharacterData.Param> GetTitleCharacterData() { return new List<MstTitleCharacterData.Param>(Rows<MstTitleCharacterData.Param>(ScriptableObjName.MstTitleCharacterData)); }

		public List<MstTitleMoonData.Param> GetTitleMoonData() { return new List<MstTitleMoonData.Param>(Rows<MstTitleMoonData.Param>(ScriptableObjName.MstTitleMoonData)); }

		public List<MstTitleProgressData.Param> GetTitleProgressData() { return new List<MstTitleProgressData.Param>(Rows<MstTitleProgressData.Param>(ScriptableObjName.MstTitleProgressData)); }

		public List<MstTitleShipData.Param> GetTitleShipData() { return new List<MstTitleShipData.Param>(Rows<MstTitleShipData.Param>(ScriptableObjName.MstTitleShipData)); }

		public List<MstTitleSkyData.Param> GetTitleSkyData() { return new List<MstTitleSkyData.Param>(Rows<MstTitleSkyData.Param>(ScriptableObjName.MstTitleSkyData)); }

		public List<MstTitleTerrainData.Param> GetTitleTerrainData() { return new List<MstTitleTerrainData.Param>(Rows<MstTitleTerrainData.Param>(ScriptableObjName.MstTitleTerrainData)); }
		#endregion

		#region Characters
		/// <summary>
		/// Single-row getters return the first row with the id, or null. List getters return a new
		/// list of every row with it, which is empty when there are none.
		/// </summary>
		public MstPlayerData.Param GetPlayerData(string id) { return Find<MstPlayerData.Param>(id, row => row.m_id, ScriptableObjName.MstPlayerData); }

		public List<MstPlayerGrowthData.Param> GetPlayerGrowthData(string characterId) { return FindAll<MstPlayerGrowthData.Param>(characterId, row => row.m_characterId, ScriptableObjName.MstPlayerGrowthData); }

		public MstMachineryData.Param GetMachineryData(string id) { return Find<MstMachineryData.Param>(id, row => row.m_id, ScriptableObjName.MstMachineryData); }

		public List<MstMachineryGrowthData.Param> GetMachineryGrowthData(string characterId) { return FindAll<MstMachineryGrowthData.Param>(characterId, row => row.m_characterId, ScriptableObjName.MstMachineryGrowthData); }

		public MstEnemyData.Param GetEnemyData(string id) { return Find<MstEnemyData.Param>(id, row => row.m_id, ScriptableObjName.MstEnemyData); }

		public List<MstEnemyGrowthData.Param> GetEnemyGrowthData(string characterId) { return FindAll<MstEnemyGrowthData.Param>(characterId, row => row.m_characterId, ScriptableObjName.MstEnemyGrowthData); }

		public List<MstEnemyAiData.Param> GetEnemyAiData(string characterId) { return FindAll<MstEnemyAiData.Param>(characterId, row => row.m_characterId, ScriptableObjName.MstEnemyAiData); }

		public List<MstEnemySetData.Param> GetEnemySetData(string id) { return FindAll<MstEnemySetData.Param>(id, row => row.m_id, ScriptableObjName.MstEnemySetData); }

		/// <summary>
		/// Returns the cached dictionary itself, shared by every later GetEnemySetData call on this
		/// table.
		/// </summary>
		public Dictionary<string, List<MstEnemySetData.Param>> GetEnemySetDataDic() { return Group<MstEnemySetData.Param>(row => row.m_id, ScriptableObjName.MstEnemySetData); }

		public MstNpcData.Param GetNpcData(string id) { return Find<MstNpcData.Param>(id, row => row.m_id, ScriptableObjName.MstNpcData); }

		public Dictionary<string, MstNpcData.Param> GetNpcDataDic() { return Index<MstNpcData.Param>(row => row.m_id, ScriptableObjName.MstNpcData); }

		public List<MstVoiceBattleCharacterData.Param> GetVoiceBattleCharacterData(string characterId) { return FindAll<MstVoiceBattleCharacterData.Param>(characterId, row => row.m_charaId, ScriptableObjName.MstVoiceBattleCharacterData); }

		public List<MstVoiceBattleSkillData.Param> GetVoiceBattleSkillData(string id) { return FindAll<MstVoiceBattleSkillData.Param>(id, row => row.m_id, ScriptableObjName.MstVoiceBattleSkillData); }

		public List<MstRecordVoiceData.Param> GetRecordVoiceDataList() { return new List<MstRecordVoiceData.Param>(Rows<MstRecordVoiceData.Param>(ScriptableObjName.MstRecordVoiceData)); }
		#endregion

		#region Items
		public MstItemConsumptionData.Param GetItemConsumptionData(string id) { return Find<MstItemConsumptionData.Param>(id, row => row.m_id, ScriptableObjName.MstItemConsumptionData); }

		public MstItemGuardData.Param GetItemGuardData(string id) { return Find<MstItemGuardData.Param>(id, row => row.m_id, ScriptableObjName.MstItemGuardData); }

		public MstItemMaterialData.Param GetItemMaterialData(string id) { return Find<MstItemMaterialData.Param>(id, row => row.m_id, ScriptableObjName.MstItemMaterialData); }

		public MstItemMemoryData.Param GetItemMemoryData(string id) { return Find<MstItemMemoryData.Param>(id, row => row.m_id, ScriptableObjName.MstItemMemoryData); }

		public Dictionary<string, MstItemMemoryData.Param> GetItemMemoryDataDic() { return Index<MstItemMemoryData.Param>(row => row.m_id, ScriptableObjName.MstItemMemoryData); }

		public MstItemSpritniteData.Param GetItemSpritniteData(string id) { return Find<MstItemSpritniteData.Param>(id, row => row.m_id, ScriptableObjName.MstItemSpritniteData); }

		public MstItemValuableData.Param GetItemValuableData(string id) { return Find<MstItemValuableData.Param>(id, row => row.m_id, ScriptableObjName.MstItemValuableData); }

		public MstItemWeaponData.Param GetItemWeaponData(string id) { return Find<MstItemWeaponData.Param>(id, row => row.m_id, ScriptableObjName.MstItemWeaponData); }

		public List<MstPresentData.Param> GetPresentData(string id) { return FindAll<MstPresentData.Param>(id, row => row.m_id, ScriptableObjName.MstPresentData); }

		public List<MstShopData.Param> GetShopData(string id) { return FindAll<MstShopData.Param>(id, row => row.m_id, ScriptableObjName.MstShopData); }

		public MstSpecialEffectData.Param GetSpecialEffectData(string id) { return Find<MstSpecialEffectData.Param>(id, row => row.m_id, ScriptableObjName.MstSpecialEffectData); }

		public Dictionary<string, MstSpecialEffectData.Param> GetSpecialEffectDataDic() { return Index<MstSpecialEffectData.Param>(row => row.m_id, ScriptableObjName.MstSpecialEffectData); }

		public MstTutorialData.Param GetTutorialData(string id) { return Find<MstTutorialData.Param>(id, row => row.m_id, ScriptableObjName.MstTutorialData); }

		public MstSublimationData.Param GetSublimationData(string id) { return Find<MstSublimationData.Param>(id, row => row.m_id, ScriptableObjName.MstSublimationData); }

		public MstMemoryExtractionData.Param GetMemoryExtractionData(string id) { return Find<MstMemoryExtractionData.Param>(id, row => row.m_id, ScriptableObjName.MstMemoryExtractionData); }
		#endregion

		#region Battle
		public MstSkillData.Param GetSkillData(string id) { return Find<MstSkillData.Param>(id, row => row.m_id, ScriptableObjName.MstSkillData); }

		/// <summary>
		/// Keyed by the nested m_baseParam.m_id.
		/// </summary>
		public MstBattleCollisionData.Param GetBattleCollisionData(string id) { return Find<MstBattleCollisionData.Param>(id, row => row.m_baseParam.m_id, ScriptableObjName.MstBattleCollisionData); }

		public List<MstBattlePassiveData.Param> GetBattlePassiveData(string id) { return FindAll<MstBattlePassiveData.Param>(id, row => row.m_id, ScriptableObjName.MstBattlePassiveData); }

		public List<MstBuffData.Param> GetBuffData(string id) { return FindAll<MstBuffData.Param>(id, row => row.m_id, ScriptableObjName.MstBuffData); }

		public List<MstDebuffData.Param> GetDebuffData(string id) { return FindAll<MstDebuffData.Param>(id, row => row.m_id, ScriptableObjName.MstDebuffData); }

		public List<MstSetsunaSystemData.Param> GetSetsunaSystemData(string id) { return FindAll<MstSetsunaSystemData.Param>(id, row => row.m_id, ScriptableObjName.MstSetsunaSystemData); }

		/// <summary>
		/// Searches every effect table in EFFECT_TABLES order.
		/// </summary>
		public MstEffectData.Param GetEffectData(string id, bool isErrorLog = true) { return Logged(Find<MstEffectData.Param>(id, row => row.m_id, EFFECT_TABLES), id, isErrorLog, "effect"); }

		public List<MstMotionData.Param> GetMotionData(string id, bool isErrorLog = true)
		{
			List<MstMotionData.Param> rows = FindAll<MstMotionData.Param>(id, row => row.m_id, MOTION_TABLES);
			// An empty result becomes null so that Logged can warn. Callers therefore get null,
			// not an empty list, for an unknown id.
			return Logged(rows.Count == 0 ? null : rows, id, isErrorLog, "motion");
		}

		/// <summary>
		/// A sequence's rows in order; a row whose event differs from the one before starts a new
		/// event, the others add a command to it. Null when the id has no rows.
		/// </summary>
		public BattleSequenceParameter GetBattleSequenceData(string id)
		{
			BattleSequenceParameter sequence = null;
			foreach (MstBattleSequenceData.Param row in FindAll<MstBattleSequenceData.Param>(id, param => param.m_id, ScriptableObjName.MstBattleSequenceData))
			{
				// The last event of the sequence. Reading it needs the BattleSequenceParameter
				// constructor to leave at least one event in m_eventList.
				BattleSequenceEventParameter last = sequence == null ? null : sequence.m_eventList[sequence.m_eventList.Count - 1];
				if (last == null)
				{
					// The first row builds the sequence.
					sequence = new BattleSequenceParameter(id, row);
				}
				else if ((int)last.m_event == row.m_event && last.m_eventParam == row.m_eventParam)
				{
					// Example: rows (event 1, param a), (1, a), (2, a) give two events, with the
					// second row adding a command to the first event. Both the event and the param
					// must match for rows to merge.
					last.m_commandList.Add(new BattleSequenceCommandParameter(row));
				}
				else
				{
					sequence.m_eventList.Add(new BattleSequenceEventParameter(row));
				}
			}
			return sequence;
		}
		#endregion

		#region Original commands
		/// <summary>
		/// The list getters sort a new list by m_sortPriority, keeping table order for ties.
		/// </summary>
		public List<MstOriginalCommand0101Data.Param> GetOriginalCommand0101DataList() { return SortBy(Rows<MstOriginalCommand0101Data.Param>(ScriptableObjName.MstOriginalCommand0101Data), row => row.m_sortPriority); }

		public MstOriginalCommand0101Data.Param GetOriginalCommand0101Data(string id) { return Find<MstOriginalCommand0101Data.Param>(id, row => row.m_id, ScriptableObjName.MstOriginalCommand0101Data); }

		public List<MstOriginalCommand0201Data.Param> GetOriginalCommand0201DataList() { return SortBy(Rows<MstOriginalCommand0201Data.Param>(ScriptableObjName.MstOriginalCommand0201Data), row => row.m_sortPriority); }

		public MstOriginalCommand0201Data.Param GetOriginalCommand0201Data(string id) { return Find<MstOriginalCommand0201Data.Param>(id, row => row.m_id, ScriptableObjName.MstOriginalCommand0201Data); }

		public List<MstOriginalCommand0301Data.Param> GetOriginalCommand0301DataList() { return SortBy(Rows<MstOriginalCommand0301Data.Param>(ScriptableObjName.MstOriginalCommand0301Data), row => row.m_sortPriority); }

		public MstOriginalCommand0302Data.Param GetOriginalCommand0302Data() { return First<MstOriginalCommand0302Data.Param>(ScriptableObjName.MstOriginalCommand0302Data); }

		public List<MstOriginalCommand0401Data.Param> GetOriginalCommand0401DataList() { return SortBy(Rows<MstOriginalCommand0401Data.Param>(ScriptableObjName.MstOriginalCommand0401Data), row => row.m_sortPriority); }

		public MstOriginalCommand0401Data.Param GetOriginalCommand0401Data(string id) { return Find<MstOriginalCommand0401Data.Param>(id, row => row.m_id, ScriptableObjName.MstOriginalCommand0401Data); }

		public List<MstOriginalCommand0501Data.Param> GetOriginalCommand0501DataList() { return SortBy(Rows<MstOriginalCommand0501Data.Param>(ScriptableObjName.MstOriginalCommand0501Data), row => row.m_sortPriority); }

		public List<MstOriginalCommand0601Data.Param> GetOriginalCommand0601DataList() { return SortBy(Rows<MstOriginalCommand0601Data.Param>(ScriptableObjName.MstOriginalCommand0601Data), row => row.m_sortPriority); }

		/// <summary>
		/// The first row whose category matches, or null.
		/// </summary>
		public MstOriginalCommand0602Data.Param GetOriginalCommand0602Data(ExcelDefine.EnemyCategory category) { return Rows<MstOriginalCommand0602Data.Param>(ScriptableObjName.MstOriginalCommand0602Data).Find(row => row.m_category == (int)category); }

		public List<MstOriginalCommand0701Data.Param> GetOriginalCommand0701DataList() { return SortBy(Rows<MstOriginalCommand0701Data.Param>(ScriptableObjName.MstOriginalCommand0701Data), row => row.m_sortPriority); }

		public List<MstOriginalCommand0702Data.Param> GetOriginalCommand0702Data(string lotTypeId) { return FindAll<MstOriginalCommand0702Data.Param>(lotTypeId, row => row.m_lotTypeId, ScriptableObjName.MstOriginalCommand0702Data); }

		public MstOriginalCommand0703Data.Param GetOriginalCommand0703Data() { return First<MstOriginalCommand0703Data.Param>(ScriptableObjName.MstOriginalCommand0703Data); }

		public List<MstOriginalCommand0801Data.Param> GetOriginalCommand0801DataList() { return SortBy(Rows<MstOriginalCommand0801Data.Param>(ScriptableObjName.MstOriginalCommand0801Data), row => row.m_sortPriority); }

		public MstOriginalCommand0802Data.Param GetOriginalCommand0802Data() { return First<MstOriginalCommand0802Data.Param>(ScriptableObjName.MstOriginalCommand0802Data); }

		public MstOriginalCommandCommonData.Param GetOriginalCommandCommonData(string id) { return Find<MstOriginalCommandCommonData.Param>(id, row => row.m_id, ScriptableObjName.MstOriginalCommandCommonData); }
		#endregion

		#region Areas, floors and records
		/// <summary>
		/// Area ids are ints, so these scan the rows instead of using an index.
		/// </summary>
		public MstAreaData.Param GetAreaData(int id) { return Rows<MstAreaData.Param>(ScriptableObjName.MstAreaData).Find(row => row.m_id == id); }

		public List<MstAreaData.Param> GetAreaDataList() { return new List<MstAreaData.Param>(Rows<MstAreaData.Param>(ScriptableObjName.MstAreaData)); }

		public List<MstFloorData.Param> GetFloorDataList(string id) { return FindAll<MstFloorData.Param>(id, row => row.m_id, ScriptableObjName.MstFloorData); }

		public Dictionary<string, List<MstFloorData.Param>> GetFloorDataDic() { return Group<MstFloorData.Param>(row => row.m_id, ScriptableObjName.MstFloorData); }

		public MstGroundData.Param GetGroundData(string id) { return Find<MstGroundData.Param>(id, row => row.m_id, ScriptableObjName.MstGroundData); }

		public MstExDungeonData.Param GetExDungeonData(int id) { return Rows<MstExDungeonData.Param>(ScriptableObjName.MstExDungeonData).Find(row => row.m_id == id); }

		public Dictionary<string, MstExDungeonFloorData.Param> GetExDungeonFloorDataDic() { return Index<MstExDungeonFloorData.Param>(row => row.m_id, ScriptableObjName.MstExDungeonFloorData); }

		public Dictionary<string, MstColosseumData.Param> GetColosseumDataDic() { return Index<MstColosseumData.Param>(row => row.m_id, ScriptableObjName.MstColosseumData); }

		public Dictionary<string, MstGlossaryData.Param> GetGlossaryDataDic() { return Index<MstGlossaryData.Param>(row => row.m_id, ScriptableObjName.MstGlossaryData); }

		public Dictionary<string, MstSummaryData.Param> GetSummaryDataDic() { return Index<MstSummaryData.Param>(row => row.m_id, ScriptableObjName.MstSummaryData); }

		public Dictionary<string, MstTipsData.Param> GetTipsDataDic() { return Index<MstTipsData.Param>(row => row.m_id, ScriptableObjName.MstTipsData); }

		public MstGimmickData.Param GetGimmickData(string id) { return Find<MstGimmickData.Param>(id, row => row.m_id, ScriptableObjName.MstGimmickData); }

		public MstArtifactData.Param GetArtifactData(string id) { return Find<MstArtifactData.Param>(id, row => row.m_id, ScriptableObjName.MstArtifactData); }

		public List<MstArtifactData.Param> GetArtifactDataAllList() { return new List<MstArtifactData.Param>(Rows<MstArtifactData.Param>(ScriptableObjName.MstArtifactData)); }

		/// <summary>
		/// Filters by type first, then sorts by m_sortId.
		/// </summary>
		public List<MstArtifactData.Param> GetArtifactDataList(ExcelDefine.ArtifactType type) { return SortBy(Rows<MstArtifactData.Param>(ScriptableObjName.MstArtifactData).FindAll(row => row.m_artifactType == (int)type), row => row.m_sortId); }

		/// <summary>
		/// A null or empty flag returns null at once, so rows with an empty m_needFlag are never
		/// returned.
		/// </summary>
		public MstArtifactData.Param GetArtifactDataFromNeedFlag(string flag) { return flag.IsNullOrEmpty() ? null : Rows<MstArtifactData.Param>(ScriptableObjName.MstArtifactData).Find(row => row.m_needFlag == flag); }
		#endregion

		#region Placements
		/// <summary>
		/// Makes the named map's placement collisions the ones GetPlacementCollisionData reads.
		/// </summary>
		public void SetActivePlacementCollision(string sceneName)
		{
			// The name is used as the table name, so it must match a loaded ma_ or mw_ table.
			m_activePlacementCollision = sceneName;
		}

		public MstPlacementCollisionData.Param GetPlacementCollisionData(string id, bool isErrorLog = true)
		{
			// Before a map is set the table name is null, so the result is null and a warning is
			// logged.
			return Logged(Find<MstPlacementCollisionData.Param>(id, row => row.m_id, m_activePlacementCollision), id, isErrorLog, "placement collision");
		}

		/// <summary>
		/// A lost point's position, read from its own floor's collisions whichever map is active.
		/// </summary>
		public MstPlacementCollisionData.Param GetLostPointPlacementCollisionData(string placementId)
		{
			MstLostPointPlacementData.Param lostPoint = GetLostPointPlacementDataFromId(placementId);
			// The lost point's m_floor is used as the table name, so that map's collision table
			// must be loaded.
			return lostPoint == null ? null : Find<MstPlacementCollisionData.Param>(lostPoint.m_placementPosId, row => row.m_id, lostPoint.m_floor);
		}

		/// <summary>
		/// The per-floor getters filter all rows on each call and return a new list, which is empty
		/// for an unknown floor.
		/// </summary>
		public List<MstEventCollisionPlacementData.Param> GetEventCollisionPlacementData(string floor) { return Rows<MstEventCollisionPlacementData.Param>(ScriptableObjName.MstEventCollisionPlacementData).FindAll(row => row.m_floor == floor); }

		public MstEventCollisionPlacementData.Param GetEventCollisionPlacementDataFromId(string id) { return Find<MstEventCollisionPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstEventCollisionPlacementData); }

		public List<MstFallPointPlacementData.Param> GetFallPointPlacementData(string floor) { return Rows<MstFallPointPlacementData.Param>(ScriptableObjName.MstFallPointPlacementData).FindAll(row => row.m_floor == floor); }

		public List<MstMapJumpPlacementData.Param> GetMapJumpPlacementData(string floor) { return Rows<MstMapJumpPlacementData.Param>(ScriptableObjName.MstMapJumpPlacementData).FindAll(row => row.m_floor == floor); }

		public List<MstItemBoxPlacementData.Param> GetItemBoxPlacementData(string floor) { return Rows<MstItemBoxPlacementData.Param>(ScriptableObjName.MstItemBoxPlacementData).FindAll(row => row.m_floor == floor); }

		public List<MstShiningPointPlacementData.Param> GetShiningPointPlacementData(string floor) { return Rows<MstShiningPointPlacementData.Param>(ScriptableObjName.MstShiningPointPlacementData).FindAll(row => row.m_floor == floor); }

		/// <summary>
		/// This overload matches by area id instead of floor name.
		/// </summary>
		public List<MstShiningPointPlacementData.Param> GetShiningPointPlacementData(int areaId) { return Rows<MstShiningPointPlacementData.Param>(ScriptableObjName.MstShiningPointPlacementData).FindAll(row => row.m_areaId == areaId); }

		public List<MstArtifactReleasePlacementData.Param> GetArtifactReleasePlacementData(string floor) { return Rows<MstArtifactReleasePlacementData.Param>(ScriptableObjName.MstArtifactReleasePlacementData).FindAll(row => row.m_floor == floor); }

		public List<MstSavePointPlacementData.Param> GetSavePointPlacementData(string floor) { return Rows<MstSavePointPlacementData.Param>(ScriptableObjName.MstSavePointPlacementData).FindAll(row => row.m_floor == floor); }

		public List<MstSymbolPlacementData.Param> GetSymbolPlacementData(string floor) { return Rows<MstSymbolPlacementData.Param>(ScriptableObjName.MstSymbolPlacementData).FindAll(row => row.m_floor == floor); }

		public List<MstDestructionPlacementData.Param> GetDestructionPlacementData(string floor) { return Rows<MstDestructionPlacementData.Param>(ScriptableObjName.MstDestructionPlacementData).FindAll(row => row.m_floor == floor); }

		public List<MstPatrolPlacementData.Param> GetPatrolPlacementData(string floor) { return Rows<MstPatrolPlacementData.Param>(ScriptableObjName.MstPatrolPlacementData).FindAll(row => row.m_floor == floor); }

		public List<MstPatrolCollisionPlacementData.Param> GetPatrolCollisionPlacementData(string floor) { return Rows<MstPatrolCollisionPlacementData.Param>(ScriptableObjName.MstPatrolCollisionPlacementData).FindAll(row => row.m_floor == floor); }

		public MstPatrolPointData.Param GetPatrolPointData(string id) { return Find<MstPatrolPointData.Param>(id, row => row.m_id, ScriptableObjName.MstPatrolPointData); }

		public List<MstBronzeStatuePlacementData.Param> GetBronzeStatuePlacementData(string floor) { return Rows<MstBronzeStatuePlacementData.Param>(ScriptableObjName.MstBronzeStatuePlacementData).FindAll(row => row.m_floor == floor); }

		public List<MstPanelPlacementData.Param> GetPanelPlacementData(string floor) { return Rows<MstPanelPlacementData.Param>(ScriptableObjName.MstPanelPlacementData).FindAll(row => row.m_floor == floor); }

		public List<MstFishingPlacementData.Param> GetFishingPlacementData(string floor) { return Rows<MstFishingPlacementData.Param>(ScriptableObjName.MstFishingPlacementData).FindAll(row => row.m_floor == floor); }

		public List<MstWarpPlacementData.Param> GetWarpPlacementData(string floor) { return Rows<MstWarpPlacementData.Param>(ScriptableObjName.MstWarpPlacementData).FindAll(row => row.m_floor == floor); }

		public MstWarpMapJumpPlacementData.Param GetWarpMapJumpPlacementData(string id) { return Find<MstWarpMapJumpPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstWarpMapJumpPlacementData); }

		public List<MstExDungeonWarpMapJumpPlacementData.Param> GetExDungeonWarpPlacementData(string floor) { return Rows<MstExDungeonWarpMapJumpPlacementData.Param>(ScriptableObjName.MstExDungeonWarpMapJumpPlacementData).FindAll(row => row.m_floor == floor); }

		public List<MstNpcPlacementData.Param> GetNpcPlacementData(string floor) { return Rows<MstNpcPlacementData.Param>(ScriptableObjName.MstNpcPlacementData).FindAll(row => row.m_floor == floor); }

		public MstNpcPlacementData.Param GetNpcPlacementDataFromId(string id) { return Find<MstNpcPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstNpcPlacementData); }

		public List<MstEnemyPlacementData.Param> GetEnemyPlacementData(string floor) { return Rows<MstEnemyPlacementData.Param>(ScriptableObjName.MstEnemyPlacementData).FindAll(row => row.m_floor == floor); }

		public MstEnemyPlacementData.Param GetEnemyPlacementDataFromId(string id) { return Find<MstEnemyPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstEnemyPlacementData); }

		public List<MstLostPointPlacementData.Param> GetLostPointPlacementData(string floor) { return Rows<MstLostPointPlacementData.Param>(ScriptableObjName.MstLostPointPlacementData).FindAll(row => row.m_floor == floor); }

		public MstLostPointPlacementData.Param GetLostPointPlacementDataFromId(string id) { return Find<MstLostPointPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstLostPointPlacementData); }

		public List<MstLostObjectPlacementData.Param> GetLostObjectPlacementData(string floor) { return Rows<MstLostObjectPlacementData.Param>(ScriptableObjName.MstLostObjectPlacementData).FindAll(row => row.m_floor == floor); }

		public MstLostObjectPlacementData.Param GetLostObjectPlacementDataFromId(string id) { return Find<MstLostObjectPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstLostObjectPlacementData); }

		public List<MstSePlacementData.Param> GetSePlacementData(string floor) { return Rows<MstSePlacementData.Param>(ScriptableObjName.MstSePlacementData).FindAll(row => row.m_floor == floor); }

		public MstBridgePlacementData.Param GetBridgePlacementData(string id) { return Find<MstBridgePlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstBridgePlacementData); }

		public MstDoorPlacementData.Param GetDoorPlacementData(string id) { return Find<MstDoorPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstDoorPlacementData); }

		public MstElevatorPlacementData.Param GetElevatorPlacementData(string id) { return Find<MstElevatorPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstElevatorPlacementData); }

		public MstElevatorMapJumpPlacementData.Param GetElevatorMapJumpPlacementData(string id) { return Find<MstElevatorMapJumpPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstElevatorMapJumpPlacementData); }

		public MstEnemyEraserPlacementData.Param GetEnemyEraserPlacementData(string id) { return Find<MstEnemyEraserPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstEnemyEraserPlacementData); }

		public MstFloorPlacementData.Param GetFloorPlacementData(string id) { return Find<MstFloorPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstFloorPlacementData); }

		public MstForceFieldPlacementData.Param GetForceFieldPlacementData(string id) { return Find<MstForceFieldPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstForceFieldPlacementData); }

		public MstMeshColorPlacementData.Param GetMeshColorPlacementData(string id) { return Find<MstMeshColorPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstMeshColorPlacementData); }

		public MstObstaclePlacementData.Param GetObstaclePlacementData(string id) { return Find<MstObstaclePlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstObstaclePlacementData); }

		public MstPierPlacementData.Param GetPierPlacementData(string id) { return Find<MstPierPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstPierPlacementData); }

		public MstRegionPlacementData.Param GetRegionPlacementData(string id) { return Find<MstRegionPlacementData.Param>(id, row => row.m_id, ScriptableObjName.MstRegionPlacementData); }
		#endregion

		#region Id lists
		public List<string> itemIdList
		{
			get
			{
				// Ids from each item table in first-appearance order, with the tables
				// concatenated. An id found in two tables appears twice, because Concat does not
				// merge.
				return Index<MstItemConsumptionData.Param>(row => row.m_id, ScriptableObjName.MstItemConsumptionData).Keys
					.Concat(Index<MstItemGuardData.Param>(row => row.m_id, ScriptableObjName.MstItemGuardData).Keys)
					.Concat(Index<MstItemMaterialData.Param>(row => row.m_id, ScriptableObjName.MstItemMaterialData).Keys)
					.Concat(Index<MstItemMemoryData.Param>(row => row.m_id, ScriptableObjName.MstItemMemoryData).Keys)
					.Concat(Index<MstItemSpritniteData.Param>(row => row.m_id, ScriptableObjName.MstItemSpritniteData).Keys)
					.Concat(Index<MstItemValuableData.Param>(row => row.m_id, ScriptableObjName.MstItemValuableData).Keys)
					.Concat(Index<MstItemWeaponData.Param>(row => row.m_id, ScriptableObjName.MstItemWeaponData).Keys)
					.ToList();
			}
		}

		/// <summary>
		/// These are Group keys, so a row with a null id shows up as string.Empty.
		/// </summary>
		public List<string> floorIdList { get { return Group<MstFloorData.Param>(row => row.m_id, ScriptableObjName.MstFloorData).Keys.ToList(); } }

		/// <summary>
		/// These are Index keys, so null ids are left out.
		/// </summary>
		public List<string> enemyIdList { get { return Index<MstEnemyData.Param>(row => row.m_id, ScriptableObjName.MstEnemyData).Keys.ToList(); } }

		public List<string> artifactIdList { get { return Index<MstArtifactData.Param>(row => row.m_id, ScriptableObjName.MstArtifactData).Keys.ToList(); } }

		public List<string> buffIdList { get { return Group<MstBuffData.Param>(row => row.m_id, ScriptableObjName.MstBuffData).Keys.ToList(); } }

		public List<string> debuffIdList { get { return Group<MstDebuffData.Param>(row => row.m_id, ScriptableObjName.MstDebuffData).Keys.ToList(); } }

		/// <summary>
		/// Counts the item box rows of every floor.
		/// </summary>
		public int itemBoxCount { get { return Rows<MstItemBoxPlacementData.Param>(ScriptableObjName.MstItemBoxPlacementData).Count; } }
		#endregion
	}
}
