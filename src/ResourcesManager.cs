using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// The path constants below are Resources-relative prefixes that the Get...Path helpers join to
    /// names, while the material and render-texture names already carry their folder and serve
    /// directly as cache keys. The resident arrays are read only by LoadResident.
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class ResourcesManager : SingletonMonoBehaviour<ResourcesManager>
    {
        #region Constantvalue
        // 非同期読み込み上限数
        private const int ASYNC_LOAD_LIMIT = 16;
        // スクリプトファイル拡張子
        private const string SCRIPTFILE_EXTENSION = ".lua.out";
        // タイトルのファイルパス
        private static string TITLE_PATH = "Title/";
        // キャラクターのファイルパス
        private static string CHARACTER_PATH = "Character/";
        // 武器のファイルパス
        private static string WEAPON_PATH = "Weapon/";
        // ギミックのファイルパス
        private static string GIMMICK_PATH = "Gimmick/";
        // エフェクトのファイルパス
        private static string EFFECT_PATH = "Effect/Prefab/";
        // マテリアルのファイルパス
        private static string MATERIAL_PATH = "Material/";
        // テクスチャのファイルパス(食材)
        private static string FOOD_TEXTURE_PATH = "UI/Textures/Food/";
        // テクスチャのファイルパス(床)
        private static string FLOOR_TEXTURE_PATH = "UI/Textures/Floor/";
        // ScriptableObjectのファイルパス
        private static string SCRIPTABLE_OBJ_PATH = "ScriptableObject/";
        // レンダーテクスチャのファイルパス
        private static string RENDER_PATH = "Render/";
        // 常駐キャラクター
        private static readonly string[] RESIDENT_CHARACTER_LIST = new string[]
        {
            "cp_0001_01",
            "cm_0001_01",
            "cp_0002_01",
            "cm_0002_01",
            "cp_0003_01",
            "cm_0003_01",
            "cp_0004_01",
            "cm_0004_01",
            "cp_0005_01",
            "cm_0005_01",
            "cp_0006_01",
            "cm_0006_01",
            "cp_0008_01",
            "cm_0008_01"
        };
        // 常駐ギミック
        private static readonly string[] RESIDENT_GIMMICK_LIST = new string[]
        {
            "gm_shpt_01",
            "gm_shpt_02",
            "gm_shpt_03",
            "gm_shpt_04",
            "gm_itbx_01"
        };
        // 常駐成果物
        private static readonly string[] RESIDENT_ARTIFACT_LIST = new string[]
        {
            "gm_lost_01"
        };
        // 常駐エフェクト
        private static readonly string[] RESIDENT_EFFECT_LIST = new string[]
        {
            "eff_eve_100_00",
            "eff_eve_100_01",
            "eff_eve_100_02",
            "eff_eve_100_03",
            "eff_eve_100_04",
            "eff_eve_100_05",
            "eff_eve_100_06",
            "eff_eve_100_07",
            "eff_eve_100_08",
            "eff_lvl_001_00",
            "eff_lvl_001_00_01",
            "eff_lvl_001_01",
            "eff_lvl_001_02",
            "eff_lvl_001_03",
            "eff_lvl_001_05",
            "eff_lvl_001_06",
            UiCommon.EFFECT_CAMP_DECIDE
        };
        // 常駐エフェクト(プール数4で登録)
        private static readonly string[] RESIDENT_EFFECT_IDS = new string[]
        {
            "EFF_COM_000_07",
            "EFF_COM_000_08",
        };

        // 常駐マテリアル:攻撃サークル
        public static string MATERIAL_FILENAME_ATTACK_CIRCLE = MATERIAL_PATH + "BattleCollisionSimulatorAttackCircle";
        // 常駐マテリアル:攻撃スクエア
        public static string MATERIAL_FILENAME_ATTACK_SQUARE = MATERIAL_PATH + "BattleCollisionSimulatorAttackSquare";
        // 常駐マテリアル:攻撃トレイル
        public static string MATERIAL_FILENAME_ATTACK_TRAIL = MATERIAL_PATH + "BattleCollisionSimulatorAttackTrail";
        // 常駐マテリアル:支援サークル
        public static string MATERIAL_FILENAME_SUPPORT_CIRCLE = MATERIAL_PATH + "BattleCollisionSimulatorSupportCircle";
        // 常駐マテリアル:支援スクエア
        public static string MATERIAL_FILENAME_SUPPORT_SQUARE = MATERIAL_PATH + "BattleCollisionSimulatorSupportSquare";
        // 常駐マテリアル:支援トレイル
        public static string MATERIAL_FILENAME_SUPPORT_TRAIL = MATERIAL_PATH + "BattleCollisionSimulatorSupportTrail";
        // 常駐マテリアル:攻撃支援(不可視)
        public static string MATERIAL_FILENAME_INVISIBLE = MATERIAL_PATH + "BattleCollisionSimulatorInvisible";
        // 常駐マテリアル:システム(頂点カラー)
        public static string MATERIAL_FILENAME_SYSTEM_VERTEXCOLOR = MATERIAL_PATH + "SystemVertexColor";

        // 常駐レンダーテクスチャ:ニュートラルLUT(16)
        public static string RENDER_NEUTRAL_LUT_16 = RENDER_PATH + "NeutralLUT16";
        // 常駐レンダーテクスチャ:ニュートラルLUT(32)
        public static string RENDER_NEUTRAL_LUT_32 = RENDER_PATH + "NeutralLUT32";
        // 常駐レンダーテクスチャ:コンディションLUT(氷結)
        public static string RENDER_CONDITION_ICE = RENDER_PATH + "ConditionIce";
        // 常駐レンダーテクスチャ:コンディションLUT(石化)
        public static string RENDER_CONDITION_STONE = RENDER_PATH + "ConditionStone";
        // レンダーテクスチャ:生成色(基本)
        public static string RENDER_GENE_COLOR_BASE = RENDER_PATH + "GeneColor";
        // レンダーテクスチャ:生成色(アニメ1)
        public static string RENDER_GENE_COLOR_ANIM1 = RENDER_PATH + "GeneColorAnim1";
        // レンダーテクスチャ:生成色(アニメ2)
        public static string RENDER_GENE_COLOR_ANIM2 = RENDER_PATH + "GeneColorAnim2";
        // レンダーテクスチャ:生成色(アニメ3)
        public static string RENDER_GENE_COLOR_ANIM3 = RENDER_PATH + "GeneColorAnim3";
        // レンダーテクスチャ:生成色(アニメ4)
        public static string RENDER_GENE_COLOR_ANIM4 = RENDER_PATH + "GeneColorAnim4";
        // レンダーテクスチャ:UIライトプローブ
        public static string RENDER_UI_LIGHTPROBE = RENDER_PATH + "LightProbes";

        // パラメーターが含まれたファイル名
        public static string PARAMETER_FILENAME = "parameter";
        // シェーダーが含まれたファイル名
        public static string SHADER_FILENAME = "shader";
        #endregion

        /// <summary>
        /// One cache entry: the category bits that still hold it, the type it was requested as, and
        /// the loaded object, bundle, or both. Entries placed in m_loadingList use the two-argument
        /// constructor and carry no object; bundle-only entries in m_loadedList, from scene bundles
        /// and loadAllAssets loads, keep a null object.
        /// </summary>
        private class ResourcesData
        {
            public ResourcesData(ResourcesLoadCategory category, Type resType)
            {
                this.m_category = category;
                this.m_resType = resType;
            }

            public ResourcesData(ResourcesLoadCategory category, Type resType, UnityEngine.Object resObject, AssetBundle assetBundle = null)
            {
                this.m_category = category;
                this.m_resType = resType;
                this.m_resObject = resObject;
                this.m_assetBundle = assetBundle;
            }

            public bool IsCategory(ResourcesLoadCategory category)
            {
                // True only when every bit of category is set: with m_category = Static|Dynamic,
                // IsCategory(Static) is true. A zero argument gives true for any entry.
                return (m_category & category) == category;
            }

            public bool HaveCategory(ResourcesLoadCategory category)
            {
                // True when any bit is shared, so an entry holding Static|Dynamic reports true for
                // Static alone; a zero argument gives false. Unload and the mask-wide
                // UnloadCategory rely on this any-bit test.
                return (m_category & category) != 0;
            }

            /// <summary>
            /// Bit set of categories currently holding the entry; loads OR bits in and
            /// UnloadCategory masks them out, and the entry is released only once it reaches zero.
            /// </summary>
            public ResourcesLoadCategory m_category;
            /// <summary>
            /// The T the entry was requested with; GetAsset compares it by exact type, not by
            /// assignability.
            /// </summary>
            public Type m_resType;
            /// <summary>
            /// Null for bundle-only entries, and set to null by Unload before the entry is removed.
            /// </summary>
            public UnityEngine.Object m_resObject;
            /// <summary>
            /// Set only for entries loaded from a bundle file; Unload passes the caller's flag to
            /// its Unload.
            /// </summary>
            public AssetBundle m_assetBundle;
        }

        /// <summary>
        /// Scene names per scene-bundle path, recorded the first time that bundle loads and read by
        /// GetAllSceneNames; no shown member removes them when the bundle is unloaded.
        /// </summary>
        private Dictionary<string, string[]> m_allSceneNames = new Dictionary<string, string[]>();

        /// <summary>
        /// 常駐リソースがロードされたか
        /// </summary>
        public bool isResidentLoaded
        {
            // Set false at the start of LoadResident and true only after its last effect batch has
            // finished, so callers can poll it.
            get; private set;
        }

        /// <summary>
        /// アセットバンドルか
        /// </summary>
        public bool isAssetBundle
        {
            // Readable only inside this class; Awake defaults it to true, and switching it changes
            // every key the wrappers build afterwards.
            private get; set;
        }

        /// <summary>
        /// ダウンロードフォルダ
        /// </summary>
        public string downloadPath
        {
            get; private set;
        }

        /// <summary>
        /// 同時実行されているロード処理数
        /// </summary>
        public int loadingCount {
            get {
                // Counts requests registered in m_loadingList and not yet finished, the same
                // figure LoadAsyncCoroutine compares against its limit of sixteen.
                return m_loadingList.Count;
            }
        }

        /// <summary>
        /// ロード中のファイルパス
        /// </summary>
        private Dictionary<string, ResourcesData> m_loadingList = new Dictionary<string, ResourcesData>(ASYNC_LOAD_LIMIT);

        /// <summary>
        /// ロード済みのファイルパス
        /// </summary>
        private Dictionary<string, ResourcesData> m_loadedList = new Dictionary<string, ResourcesData>(512);

        /// <summary>
        /// スクリプトが格納されているパス
        /// </summary>
        private string m_scriptsPath;

        /// <summary>
        /// プリロードした背景
        /// </summary>
        private string m_preloadBackground;

        /// <summary>
        /// 常駐化させる背景データ
        /// </summary>
        private string m_keepBackground;

        /// <summary>
        /// Mapの背景大枠読み込み中か
        /// </summary>
        public bool isLoadingBackground
        {
            // True from the start of LoadBackground until it finishes, including its bundle load;
            // PreloadBackground drops new requests while it is set.
            get; private set;
        }

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();

            // Bundle mode is the default; anything switching it off has to do so before loading,
            // since keys built under one mode are not found under the other.
            this.isAssetBundle = true;

            //パスだけここで決定しておく
            m_scriptsPath = Application.streamingAssetsPath + "/Event/x86_64/";
            // IntPtr.Size is 4 in a 32-bit process, which selects the x86 script folder instead of
            // x86_64. Only script paths depend on this; bundle paths in LoadAsyncCoroutine always
            // use x86_64.
            if (IntPtr.Size == 4)
            {
                m_scriptsPath = Application.streamingAssetsPath + "/Event/x86/";
            }

            // ダウンロードフォルダを作成
            CreateDownloadDirectory();
        }
        #endregion

        /// <summary>
        /// ロード済みか
        /// </summary>
        public bool IsLoaded(string fileName)
        {
            // Only finished loads count; a path still in m_loadingList reports false, and the key
            // must be exactly the one the load used, such as a suffixed character key.
            bool isLoaded = false;

            if (m_loadedList.ContainsKey(fileName) == true)
            {
                isLoaded = true;
            }

            return isLoaded;
        }

        /// <summary>
        /// アセット取得
        /// </summary>
        public bool GetAsset<T>(string fileName, out T asset) where T : UnityEngine.Object
        {
            ResourcesData data = null;
            // Delegates to the private overload; it also returns true when the cached entry holds
            // no object, as for bundle-only entries, and asset then comes back null.
            if(this.GetAsset<T>(fileName, out asset, out data) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// アセットバンドル取得
        /// </summary>
        public AssetBundle GetAsset(string fileName)
        {
            // Returns the bundle of a cached entry, or null for unknown paths and for entries
            // loaded through Resources, which never store one. LoadResidentShader and
            // LoadStaticParameter use it to reach bundles cached with loadAllAssets.
            ResourcesData data = this.GetResourcesData(fileName);
            if(data == null)
            {
                return null;
            }
            return data.m_assetBundle;
        }

        // データ取得
        private bool GetAsset<T>(string fileName, out T asset, out ResourcesData resourcesData) where T : UnityEngine.Object
        {
            asset = null;
            resourcesData = this.GetResourcesData(fileName);
            if(resourcesData == null)
            {
                return false;
            }
            // Exact type match: an entry loaded as Texture is not returned for a Texture2D request
            // even if the object is one, which is why LoadSync and LoadAsyncCoroutine fall back to
            // an is-T test.
            if(resourcesData.m_resType != typeof(T))
            {
                return false;
            }
            // The as-cast yields null when the stored object is null, so a true return does not
            // promise a non-null asset.
            asset = resourcesData.m_resObject as T;
            return true;
        }

        private ResourcesData GetResourcesData(string filePath)
        {
            // Empty paths return null before any dictionary lookup.
            if (filePath.IsNullOrEmpty())
            {
                return null;
            }
            // A missing key yields null rather than an exception, which every caller here treats
            // as "not cached".
            if (m_loadedList.ContainsKey(filePath) == false)
            {
                return null;
            }
            return m_loadedList[filePath];
        }

        /// <summary>
        /// スクリプトファイルパス取得
        /// </summary>
        public string GetScriptFilePath(string fileName)
        {
            // Joins the script folder chosen in Awake, the name and the .lua.out extension; for
            // name "a" in a 64-bit process the result is the StreamingAssets path plus
            // "/Event/x86_64/a.lua.out". LoadScript builds the same path inline.
            StringBuilder sb = new StringBuilder();
            sb.Append(m_scriptsPath);
            sb.Append(fileName);
            sb.Append(SCRIPTFILE_EXTENSION);
            return sb.ToString();
        }

        /// <summary>
        /// ScriptableObjectのファイルパス取得
        /// </summary>
        public string GetScriptableObjectPath(string fileName)
        {
            // Prefixes ScriptableObject/ with no check on the name; LoadParameter,
            // LoadStaticParameter and UnloadParameter all key through it, so their keys agree.
            StringBuilder sb = new StringBuilder();
            sb.Append(SCRIPTABLE_OBJ_PATH);
            sb.Append(fileName);
            return sb.ToString();
        }

        /// <summary>
        /// エフェクトのファイルパス取得
        /// </summary>
        public string GetEffectPath(string fileName)
        {
            // Prefixes Effect/Prefab/ without checking the name; LoadEffect and UnloadEffect use
            // it in Resources mode only.
            StringBuilder sb = new StringBuilder();
            sb.Append(EFFECT_PATH);
            sb.Append(fileName);
            return sb.ToString();
        }

        /// <summary>
        /// タイトルのファイルパス取得
        /// </summary>
        public string GetTitlePath(string objectName)
        {
            // The tt_ test matches anywhere in the name, not only at its start.
            if(objectName.Contains("tt_") == false)
            {
                return null;
            }

            // Only the first two underscore-separated parts form the folder: "tt_0001_01" splits
            // into three parts and becomes "Title/tt_0001/tt_0001_01", while a two-part name such
            // as "tt_0001" returns null.
            string[] objectNameArray = objectName.Split('_');
            if (objectNameArray.Length <= 2)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(TITLE_PATH);
            sb.Append(objectNameArray[0]);
            sb.Append('_');
            sb.Append(objectNameArray[1]);
            sb.Append('/');
            sb.Append(objectName);
            return sb.ToString();
        }

        /// <summary>
        /// キャラクターのファイルパス取得
        /// </summary>
        public string GetCharacterPath(string characterName)
        {
            // Accepts a name containing any of the four prefixes anywhere; others return null, and
            // callers that append a suffix to that null get the bare suffix, such as "_root", as
            // their key.
            if (characterName.Contains("cp_") == false &&
                characterName.Contains("ce_") == false &&
                characterName.Contains("cn_") == false &&
                characterName.Contains("cm_") == false )
            {
                return null;
            }

            // Example: "cp_0001_01" gives "Character/cp_0001/cp_0001_01"; names with fewer than
            // three parts return null.
            string[] charaNameArray = characterName.Split('_');
            if (charaNameArray.Length <= 2)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(CHARACTER_PATH);
            sb.Append(charaNameArray[0]);
            sb.Append('_');
            sb.Append(charaNameArray[1]);
            sb.Append('/');
            sb.Append(characterName);
            return sb.ToString();
        }

        /// <summary>
        /// ギミックのファイルパス取得
        /// </summary>
        public string GetGimmickPath(string gimmickName)
        {
            // Same two-part folder layout under Gimmick/: "gm_shpt_01" becomes
            // "Gimmick/gm_shpt/gm_shpt_01", and a two-part name returns null.
            if (gimmickName.Contains("gm_") == false)
            {
                return null;
            }

            string[] gimmickNameArray = gimmickName.Split('_');
            if (gimmickNameArray.Length <= 2)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(GIMMICK_PATH);
            sb.Append(gimmickNameArray[0]);
            sb.Append('_');
            sb.Append(gimmickNameArray[1]);
            sb.Append('/');
            sb.Append(gimmickName);
            return sb.ToString();
        }

        /// <summary>
        /// 成果物のファイルパス取得
        /// </summary>
        public string GetArtifactPath(string artifactName)
        {
            // Builds exactly the path GetGimmickPath builds, with the same gm_ check and Gimmick/
            // folder, so an artifact and a gimmick of the same name share one cache key.
            if (artifactName.Contains("gm_") == false)
            {
                return null;
            }

            string[] artifactNameArray = artifactName.Split('_');
            if (artifactNameArray.Length <= 2)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(GIMMICK_PATH);
            sb.Append(artifactNameArray[0]);
            sb.Append('_');
            sb.Append(artifactNameArray[1]);
            sb.Append('/');
            sb.Append(artifactName);
            return sb.ToString();
        }

        /// <summary>
        /// ファイル名からのキャラクター名(cp_0000)取得
        /// </summary>
        public string GetCharacterName(string objectName)
        {
            // Unlike the path helpers, two parts are enough here: both "cp_0001" and "cp_0001_01"
            // give "cp_0001", and one-part or empty names give an empty string rather than null.
            if (objectName.IsNullOrEmpty() == true)
            {
                return string.Empty;
            }
            string[] objectNameArray = objectName.Split('_');
            if (objectNameArray.Length < 2)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(objectNameArray[0]).Append("_").Append(objectNameArray[1]);
            return sb.ToString();
        }

        /// <summary>
        /// アニメーションのパス取得
        /// </summary>
        public string GetAnimationClipPath(string characterName, string clipName)
        {
            // Same prefix test as GetCharacterPath, in a different order; failing names return
            // null.
            if (characterName.Contains("cp_") == false &&
                characterName.Contains("cn_") == false &&
                characterName.Contains("ce_") == false &&
                characterName.Contains("cm_") == false)
            {
                return null;
            }

            // 接尾辞を取り除く
            if (characterName.EndsWith("_boss"))
            {
                // Replace removes every occurrence, not only the trailing one, and the _boss check
                // runs first, so "x_shogun_boss" first becomes "x_shogun" and then "x".
                characterName = characterName.Replace("_boss", string.Empty);
            }
            if (characterName.EndsWith("_shogun"))
            {
                characterName = characterName.Replace("_shogun", string.Empty);
            }

            StringBuilder sb = new StringBuilder();

            // アセットバンドルの場合はファイル名のみ
            if (this.isAssetBundle == true)
            {
                // Bundle mode returns only the clip file name: "cp_0001" with clip "idle" gives
                // "cp_0001_01@idle", which LoadAsyncCoroutine then uses, lower-cased, as the
                // bundle file and, as given, as the asset name.
                sb.Append(GetAnimationClipFileName(characterName, clipName));
                return sb.ToString();
            }

            // キャラクター名に"common"が含まれる場合
            if (characterName.IndexOf("common") >= 0)
            {
                // Names containing common skip the _01 or _0101 infix: "cp_common" with "run"
                // gives "Character/cp_common/Fbx/cp_common@run".
                sb.Append(CHARACTER_PATH);
                sb.Append(characterName);
                sb.Append("/Fbx/");
                sb.Append(characterName);
                sb.Append('@');
                sb.Append(clipName);
            }
            else
            {
                // Other names use the infixed file name: "cp_0001" with "idle" gives
                // "Character/cp_0001/Fbx/cp_0001_01@idle".
                sb.Append(CHARACTER_PATH);
                sb.Append(characterName);
                sb.Append("/Fbx/");
                sb.Append(GetAnimationClipFileName(characterName, clipName));
            }
            return sb.ToString();
        }

        /// <summary>
        /// アニメーションのファイル名取得
        /// </summary>
        public string GetAnimationClipFileName(string characterName, string clipName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(characterName);
            // cn_ names take _0101@ and all others _01@, so "cn_0002" with "walk" gives
            // "cn_0002_0101@walk". The character name is used whole, so "cp_0001_01" would give
            // "cp_0001_01_01@walk".
            if (characterName.Contains("cn_") == true)
            {
                sb.Append("_0101@");
            }
            else
            {
                sb.Append("_01@");
            }
            sb.Append(clipName);
            return sb.ToString();
        }

        /// <summary>
        /// 武器のファイルパス取得
        /// </summary>
        public string GetWeaponPath(string weaponName)
        {
            // Same two-part layout under Weapon/: "wp_0001_01" gives "Weapon/wp_0001/wp_0001_01";
            // names without wp_ or with fewer than three parts return null.
            if (weaponName.Contains("wp_") == false)
            {
                return null;
            }

            string[] weaponNameArray = weaponName.Split('_');
            if (weaponNameArray.Length <= 2)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(WEAPON_PATH);
            sb.Append(weaponNameArray[0]);
            sb.Append('_');
            sb.Append(weaponNameArray[1]);
            sb.Append('/');
            sb.Append(weaponName);
            return sb.ToString();
        }

        /// <summary>
        /// 食材テクスチャのファイルパス取得
        /// </summary>
        public string GetFoodTexturePath(string fileName)
        {
            // No folder split here: after the ui_food_ check the name is appended straight to the
            // food texture folder, and UnloadFoodTexture builds the same key.
            if (fileName.Contains("ui_food_") == false)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(FOOD_TEXTURE_PATH);
            sb.Append(fileName);
            return sb.ToString();
        }

        /// <summary>
        /// 床テクスチャのファイルパス取得
        /// </summary>
        public string GetFloorTexturePath(string fileName)
        {
            // Same as the food texture path, with the ui_floor_ check and the floor folder.
            if (fileName.Contains("ui_floor_") == false)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(FLOOR_TEXTURE_PATH);
            sb.Append(fileName);
            return sb.ToString();
        }

        #region Category
        private void SetCategory(string filePath, ResourcesLoadCategory category)
        {
            // Only an entry already in m_loadedList gains bits; a path not loaded yet, including
            // one still in flight, is ignored, so the category is not remembered for a later load.
            ResourcesData data = GetResourcesData(filePath);
            if(data == null)
            {
                 return;
            }
            data.m_category |= category;
        }
        #endregion

        /// <summary>
        /// アセットを同期で読み込み取得
        /// </summary>
        public bool LoadSync<T>(string filePath, out T asset, ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic) where T : UnityEngine.Object
        {
            ResourcesData data = null;
            if(this.GetAsset<T>(filePath, out asset, out data) == true)
            {
                // Exact-type hit: the new bit is ORed in so that this caller's own UnloadCategory
                // later has a bit to clear.
                data.m_category |= category;
                return true;
            }

            // An entry already cached under another type is reused when its object is a T, so the
            // Add below is not reached for that path.
            data = this.GetResourcesData(filePath);
            if (data != null && data.m_resObject is T)
            {
                data.m_category |= category;
                asset = data.m_resObject as T;
                return true;
            }

            // Resources.Load returns null when no asset of type T exists at the path; nothing is
            // cached then, so a later call tries again.
            T entity = Resources.Load<T>(filePath);

            if (entity == null)
            {
                asset = null;
                return false;
            }

            // The entry records typeof(T) even when the object is a subclass, so a later request
            // with a narrower T reaches it only through the is-T fallback above.
            data = new ResourcesData(category, typeof(T), entity);
            m_loadedList.Add(filePath, data);

            asset = entity;
            return true;
        }

        /// <summary>
        /// フォルダ内全て読み込み
        /// </summary>
        public bool LoadSyncFolder(string folderPath, out UnityEngine.Object[] objs, ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            // Resources.LoadAll loads every asset in the folder at once, whether or not some are
            // already cached.
            objs = Resources.LoadAll(folderPath);

            if (objs == null || objs.Length <= 0)
            {
                return false;
            }

            for (int i = 0; i < objs.Length; i++)
            {
                UnityEngine.Object asset = objs[i];
                // Keys join folderPath and the asset name with no separator, so folderPath needs
                // its trailing slash: "ScriptableObject/" and "foo" give "ScriptableObject/foo".
                // Assets already cached under that key are skipped and keep their old category.
                string filePath = folderPath + asset.name;
                if (m_loadedList.ContainsKey(filePath) == true)
                {
                    continue;
                }
                // GetType records the concrete runtime type, so GetAsset<T> finds these entries
                // only when T is exactly that type.
                ResourcesData data = new ResourcesData(category, asset.GetType(), asset);
                m_loadedList.Add(filePath, data);
            }
            return true;
        }

        /// <summary>
        /// 常駐リソースを非同期で読み込み取得
        /// </summary>
        public IEnumerator LoadResident()
        {
            // Each step is a yielded coroutine that finishes before the next starts, with the
            // shader bundle first. The materials and render textures are requested with
            // assetBundle false, so they come from Resources in both modes, keyed by their full
            // Material/ or Render/ path, and their empty callbacks mean the only goal is a cache
            // entry holding the Static bit.
            isResidentLoaded = false;

            // シェーダー
            yield return StartCoroutine(LoadResidentShader());

            // 攻撃サークル
            yield return StartCoroutine(LoadAsyncCoroutine<Material>(
                MATERIAL_FILENAME_ATTACK_CIRCLE,
                (string fileName, Material asset) => {
                }, ResourcesLoadCategory.Static, false, false));

            // 攻撃スクエア
            yield return StartCoroutine(LoadAsyncCoroutine<Material>(
                MATERIAL_FILENAME_ATTACK_SQUARE,
                (string fileName, Material asset) => {
                }, ResourcesLoadCategory.Static, false, false));

            // 攻撃トレイル
            yield return StartCoroutine(LoadAsyncCoroutine<Material>(
                MATERIAL_FILENAME_ATTACK_TRAIL,
                (string fileName, Material asset) => {
                }, ResourcesLoadCategory.Static, false, false));

            // 支援サークル
            yield return StartCoroutine(LoadAsyncCoroutine<Material>(
                MATERIAL_FILENAME_SUPPORT_CIRCLE,
                (string fileName, Material asset) => {
                }, ResourcesLoadCategory.Static, false, false));

            // 支援スクエア
            yield return StartCoroutine(LoadAsyncCoroutine<Material>(
                MATERIAL_FILENAME_SUPPORT_SQUARE,
                (string fileName, Material asset) => {
                }, ResourcesLoadCategory.Static, false, false));

            // 支援トレイル
            yield return StartCoroutine(LoadAsyncCoroutine<Material>(
                MATERIAL_FILENAME_SUPPORT_TRAIL,
                (string fileName, Material asset) => {
                }, ResourcesLoadCategory.Static, false, false));

            // 攻撃支援(不可視)
            yield return StartCoroutine(LoadAsyncCoroutine<Material>(
                MATERIAL_FILENAME_INVISIBLE,
                (string fileName, Material asset) => {
                }, ResourcesLoadCategory.Static, false, false));

            // システム(頂点カラー)
            yield return StartCoroutine(LoadAsyncCoroutine<Material>(
                MATERIAL_FILENAME_SYSTEM_VERTEXCOLOR,
                (string fileName, Material asset) => {
                }, ResourcesLoadCategory.Static, false, false));

            // 常駐レンダーテクスチャ:ニュートラルLUT(16)
            yield return StartCoroutine(LoadAsyncCoroutine<Texture>(
                RENDER_NEUTRAL_LUT_16,
                (string fileName, Texture asset) => {
                }, ResourcesLoadCategory.Static, false, false));

            // 常駐レンダーテクスチャ:ニュートラルLUT(32)
            yield return StartCoroutine(LoadAsyncCoroutine<Texture>(
                RENDER_NEUTRAL_LUT_32,
                (string fileName, Texture asset) => {
                }, ResourcesLoadCategory.Static, false, false));

            // 常駐レンダーテクスチャ:コンディション LUT(氷結)
            yield return StartCoroutine(LoadAsyncCoroutine<Texture>(
                RENDER_CONDITION_ICE,
                (string fileName, Texture asset) => {
                }, ResourcesLoadCategory.Static, false, false));

            // 常駐レンダーテクスチャ:コンディション LUT(石化)
            yield return StartCoroutine(LoadAsyncCoroutine<Texture>(
                RENDER_CONDITION_STONE,
                (string fileName, Texture asset) => {
                }, ResourcesLoadCategory.Static, false, false));

            // 常駐キャラクター
            for (int i = 0; i < RESIDENT_CHARACTER_LIST.Length; i++)
            {
                // Resident characters are loaded as their _mesh entries only, through
                // LoadCharacterMesh, so the key follows isAssetBundle; the _root entries are not
                // part of the resident set.
                yield return StartCoroutine(LoadCharacterMesh(
                    RESIDENT_CHARACTER_LIST[i],
                    (string fileName, GameObject asset) => {
                    }, ResourcesLoadCategory.Static));
            }

            // 常駐ギミック
            for (int i = 0; i < RESIDENT_GIMMICK_LIST.Length; i++)
            {
                // Gimmicks and the artifact below use the same wrappers as ordinary loads, so
                // their keys also follow isAssetBundle; only the Static bit differs.
                yield return StartCoroutine(LoadGimmick(
                    RESIDENT_GIMMICK_LIST[i],
                    (string fileName, GameObject asset) => {
                    }, ResourcesLoadCategory.Static));
            }

            // 常駐成果物
            for (int i = 0; i < RESIDENT_ARTIFACT_LIST.Length; i++)
            {
                // Resident artifacts are keyed exactly like gimmicks in Resources mode, since
                // GetArtifactPath builds the same path.
                yield return StartCoroutine(LoadArtifact(
                    RESIDENT_ARTIFACT_LIST[i],
                    (string fileName, GameObject asset) => {
                    }, ResourcesLoadCategory.Static));
            }

            // 常駐エフェクト(プール数0で登録されている物)
            int createNum = 0;
            // バフ・デバフのエフェクト
            {
                // Collects distinct effect names from the buff and debuff master data; the
                // dictionary serves only as a set, so an effect named by several entries is
                // requested once.
                Dictionary<string, bool> buffDebuffEffectNameDic = new Dictionary<string, bool>(32);
                if (!OtherExtension.IsNullOrEmpty(SingletonMonoBehaviour<MasterDataManager>.instance.buffIdList))
                {
                    for (int i = 0; i < SingletonMonoBehaviour<MasterDataManager>.instance.buffIdList.Count; i++)
                    {
                        // Only the first parameter entry of each buff is consulted for its state
                        // and play effect IDs; null or empty lists are skipped.
                        var buffParamList = SingletonMonoBehaviour<MasterDataManager>.instance.GetBuffData(SingletonMonoBehaviour<MasterDataManager>.instance.buffIdList[i]);
                        if (OtherExtension.IsNullOrEmpty(buffParamList))
                        {
                            continue;
                        }
                        if (!OtherExtension.IsNullOrEmpty(buffParamList[0].m_stateEffectId))
                        {
                            var effectParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(buffParamList[0].m_stateEffectId, true);
                            // Effect data that is missing or has no name is skipped, as is a name
                            // already collected.
                            if (effectParam != null && !OtherExtension.IsNullOrEmpty(effectParam.m_effectName) && !buffDebuffEffectNameDic.ContainsKey(effectParam.m_effectName))
                            {
                                buffDebuffEffectNameDic.Add(effectParam.m_effectName, true);
                            }
                        }
                        if (!OtherExtension.IsNullOrEmpty(buffParamList[0].m_playEffectId))
                        {
                            var effectParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(buffParamList[0].m_playEffectId, true);
                            if (effectParam != null && !OtherExtension.IsNullOrEmpty(effectParam.m_effectName) && !buffDebuffEffectNameDic.ContainsKey(effectParam.m_effectName))
                            {
                                buffDebuffEffectNameDic.Add(effectParam.m_effectName, true);
                            }
                        }
                    }
                }
                if (!OtherExtension.IsNullOrEmpty(SingletonMonoBehaviour<MasterDataManager>.instance.debuffIdList))
                {
                    for (int i = 0; i < SingletonMonoBehaviour<MasterDataManager>.instance.debuffIdList.Count; i++)
                    {
                        // Debuffs feed the same set, so an effect used by both a buff and a debuff
                        // is still loaded only once.
                        var debuffParamList = SingletonMonoBehaviour<MasterDataManager>.instance.GetDebuffData(SingletonMonoBehaviour<MasterDataManager>.instance.debuffIdList[i]);
                        if (OtherExtension.IsNullOrEmpty(debuffParamList))
                        {
                            continue;
                        }
                        if (!OtherExtension.IsNullOrEmpty(debuffParamList[0].m_stateEffectId))
                        {
                            var effectParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(debuffParamList[0].m_stateEffectId, true);
                            if (effectParam != null && !OtherExtension.IsNullOrEmpty(effectParam.m_effectName) && !buffDebuffEffectNameDic.ContainsKey(effectParam.m_effectName))
                            {
                                buffDebuffEffectNameDic.Add(effectParam.m_effectName, true);
                            }
                        }
                        if (!OtherExtension.IsNullOrEmpty(debuffParamList[0].m_playEffectId))
                        {
                            var effectParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(debuffParamList[0].m_playEffectId, true);
                            if (effectParam != null && !OtherExtension.IsNullOrEmpty(effectParam.m_effectName) && !buffDebuffEffectNameDic.ContainsKey(effectParam.m_effectName))
                            {
                                buffDebuffEffectNameDic.Add(effectParam.m_effectName, true);
                            }
                        }
                    }
                }

                if (buffDebuffEffectNameDic.Count > 0)
                {
                    var buffDebuffEffectNameFileNameList = buffDebuffEffectNameDic.Keys.ToList();
                    for (int i = 0; i < buffDebuffEffectNameFileNameList.Count; i++)
                    {
                        // createNum counts requests whose callback has not yet run; raising it
                        // before each LoadAndPooling call keeps the count balanced even when a
                        // callback runs immediately.
                        ++createNum;
                        // Pool count 0 is passed for these names, as for RESIDENT_EFFECT_LIST
                        // further down.
                        SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(buffDebuffEffectNameFileNameList[i], 0, (filePath, result) =>
                        {
                            --createNum;
                        }, ResourcesLoadCategory.Static);
                    }
                }
            }
            // Each batch waits for its counter to reach zero before the next begins, so the
            // counter is back at zero at every batch boundary; the wait ends only once each
            // callback has run.
            yield return new WaitWhile(() => createNum > 0);
            // プール数指定のエフェクト
            foreach (var dic in BattleCommon.RESIDENT_EFFECT_ID_POOL_NUM_DIC)
            {
                // Pool counts come from BattleCommon's table keyed by effect ID; IDs with no
                // effect data or no name are skipped without touching the counter.
                var poolNum = dic.Value;
                var effectParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(dic.Key, true);
                if (effectParam == null || OtherExtension.IsNullOrEmpty(effectParam.m_effectName))
                {
                    continue;
                }
                ++createNum;
                SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(effectParam.m_effectName, poolNum, (filePath, result) =>
                {
                    --createNum;
                }, ResourcesLoadCategory.Static);
            }
            yield return new WaitWhile(() => createNum > 0);
            for (int i = 0; i < RESIDENT_EFFECT_IDS.Length; i++)
            {
                // These IDs are resolved to effect names through master data and pooled at 4 each,
                // again skipping IDs without a name.
                var effectParam = SingletonMonoBehaviour<MasterDataManager>.instance.GetEffectData(RESIDENT_EFFECT_IDS[i], true);
                if (effectParam == null || OtherExtension.IsNullOrEmpty(effectParam.m_effectName))
                {
                    continue;
                }
                ++createNum;
                SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(effectParam.m_effectName, 4, (filePath, result) =>
                {
                    --createNum;
                }, ResourcesLoadCategory.Static);
            }
            yield return new WaitWhile(() => createNum > 0);
            // Unlike the batches above, these entries are effect names passed straight to
            // LoadAndPooling with no master data lookup.
            for (int i = 0; i < RESIDENT_EFFECT_LIST.Length; i++)
            {
                ++createNum;
                SingletonMonoBehaviour<EffectManager>.instance.LoadAndPooling(RESIDENT_EFFECT_LIST[i], 0, (filePath, result) =>
                {
                    --createNum;
                }, ResourcesLoadCategory.Static);
            }
            yield return new WaitWhile(() => createNum > 0);


            // Set only here, after the last batch has drained.
            this.isResidentLoaded = true;
        }

        /// <summary>
        /// 常駐リソースのパラメーターのロード
        /// </summary>
        public IEnumerator LoadResidentParameter()
        {
            // Only bundle mode loads anything: the parameter bundle is cached whole with
            // loadAllAssets true, the Static bit and a null object, and LoadStaticParameter later
            // loads individual assets from it, so this has to finish first. In Resources mode the
            // coroutine ends at once.
            if (this.isAssetBundle == true)
            {
                yield return StartCoroutine(LoadAsyncCoroutine<ScriptableObject>(
                    PARAMETER_FILENAME,
                    (string fileName, ScriptableObject asset) =>
                    {

                    }, ResourcesLoadCategory.Static, true, false));
            }
        }

        /// <summary>
        /// 常駐リソースのシェーダーのロード
        /// </summary>
        public IEnumerator LoadResidentShader()
        {
            if (this.isAssetBundle == true)
            {
                // Also loaded with loadAllAssets true; LoadAsyncCoroutine adds the entry to
                // m_loadedList before handing the callback on, which is why
                // GetAsset(SHADER_FILENAME) can find the bundle inside it.
                yield return StartCoroutine(LoadAsyncCoroutine<Shader>(
                    SHADER_FILENAME,
                    (string fileName, Shader asset) =>
                    {
                        AssetBundle ab = GetAsset(SHADER_FILENAME);
                        if (ab == null)
                        {
                            return;
                        }
                        // Every asset of the shader bundle is loaded before the warmup so that the
                        // shaders exist when it runs.
                        ab.LoadAllAssets();

                        // ShaderVariantによるコンパイル負荷を引き下げる
                        // 内部的にはペンディングされているコンパイルを再開させるのが目的
                        // 重い処理なのでタイミング注意
                        Shader.WarmupAllShaders();
                    }, ResourcesLoadCategory.Static, true, true));
            }
        }

        /// <summary>
        /// スクリプト：読み込み
        /// </summary>
        public IEnumerator LoadScript(string fileName, System.Action<string, byte[]> callback = null)
        {
            // Builds the same path as GetScriptFilePath. The read is synchronous and the coroutine
            // ends without yielding a frame; when the file does not exist the callback is never
            // reached.
            StringBuilder sb = new StringBuilder();
            sb.Append(this.m_scriptsPath);
            sb.Append(fileName);
            sb.Append(SCRIPTFILE_EXTENSION);
            string filePath = sb.ToString();

            if (System.IO.File.Exists(filePath) == true)
            {
                // The whole file is read into one array sized from the stream length, and the
                // callback receives the name as given rather than the full path.
                var fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                byte[] data = new byte[fileStream.Length];
                fileStream.Read(data, 0, Convert.ToInt32(fileStream.Length));
                fileStream.Close();

                callback.Call(fileName, data);
            }
            yield break;
        }

        /// <summary>
        /// タイトル：読み込み
        /// </summary>
        public IEnumerator LoadTitle(string fileName, System.Action<string, GameObject> callback = null,
            ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            // Bundle mode keys by the name itself, Resources mode by the GetTitlePath result, so
            // the two modes cache the same title under different keys.
            string requestFileName;
            if (this.isAssetBundle == true)
            {
                requestFileName = fileName;

                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    requestFileName,
                    callback, category, true, false));
            }
            else
            {
                requestFileName = GetTitlePath(fileName);

                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    requestFileName,
                    callback, category, false, false));
            }
        }

        /// <summary>
        /// キャラクター ルート：読み込み
        /// </summary>
        public IEnumerator LoadCharacterRoot(string fileName, System.Action<string, GameObject> callback = null,
            ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            string requestFileName;
            // The _root suffix follows the mode-specific base, so the bundle key is
            // "cp_0001_01_root" and the Resources key "Character/cp_0001/cp_0001_01_root".
            string fileExtension = "_root";
            if (this.isAssetBundle == true)
            {
                requestFileName = fileName + fileExtension;

                // loadAllAssets defaults to false here, so the bundle is opened and the asset of
                // the same name as the key is loaded from it.
                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    requestFileName, callback, category, true));
            }
            else
            {
                requestFileName = GetCharacterPath(fileName) + fileExtension;

                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    requestFileName, callback, category, false));
            }
        }

        /// <summary>
        /// キャラクター ルート：カテゴリ変更
        /// </summary>
        public void SetCharacterRootCategory(string fileName, ResourcesLoadCategory category)
        {
            // Under bundles the key is built from the name itself, otherwise from the Resources
            // path, matching the key used by LoadCharacterRoot.
            string path = this.isAssetBundle == true ? fileName : GetCharacterPath(fileName);
            string fileExtension = "_root";
            SetCategory(path + fileExtension, category);
        }

        /// <summary>
        /// キャラクター メッシュ：読み込み
        /// </summary>
        public IEnumerator LoadCharacterMesh(string fileName, System.Action<string, GameObject> callback = null,
            ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            string requestFileName;
            string fileExtension = "_mesh";
            if (this.isAssetBundle == true)
            {
                // The _mesh key is built the same way as the _root key in LoadCharacterRoot, and
                // LoadResident relies on this wrapper for its resident characters.
                requestFileName = fileName + fileExtension;

                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    requestFileName,
                    callback, category, true, false));
            }
            else
            {
                requestFileName = GetCharacterPath(fileName) + fileExtension;

                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    requestFileName,
                    callback, category, false, false));
            }
        }

        /// <summary>
        /// キャラクター メッシュ：カテゴリ変更
        /// </summary>
        public void SetCharacterMeshCategory(string fileName, ResourcesLoadCategory category)
        {
            // Mirrors LoadCharacterMesh's key choice; a name that has not finished loading is
            // ignored by SetCategory.
            if (this.isAssetBundle == true)
            {
                string fileExtension = "_mesh";
                SetCategory(fileName + fileExtension, category);
            }
            else
            {
                string path = GetCharacterPath(fileName);
                string fileExtension = "_mesh";
                SetCategory(path + fileExtension, category);
            }
        }

        /// <summary>
        /// キャラクター：アンロード
        /// </summary>
        public void UnloadCharacter(string fileName, ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            // Clears the given bits from both the _root and _mesh entries; each is released only
            // if no other category still holds it, and keys not in the cache are skipped.
            if (this.isAssetBundle == true)
            {
                string fileExtension = "_root";
                UnloadCategory(fileName + fileExtension, category, false);
                fileExtension = "_mesh";
                UnloadCategory(fileName + fileExtension, category, false);
            }
            else
            {
                string path = GetCharacterPath(fileName);


                string fileExtension = "_root";
                UnloadCategory(path + fileExtension, category, false);
                fileExtension = "_mesh";
                UnloadCategory(path + fileExtension, category, false);
            }
        }

        /// <summary>
        /// アニメーション：読み込み
        /// </summary>
        public IEnumerator LoadAnimationClip(string characterName, string clipName, System.Action<string, AnimationClip> callback = null,
            ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            // Both branches pass the same GetAnimationClipPath result, which already differs by
            // mode: a bare file name in bundle mode and a Character/.../Fbx/ path otherwise.
            if (this.isAssetBundle == true)
            {
                yield return StartCoroutine(LoadAsyncCoroutine<AnimationClip>(
                    GetAnimationClipPath(characterName, clipName),
                    callback, category, true, false));
            }
            else
            {
                yield return StartCoroutine(LoadAsyncCoroutine<AnimationClip>(
                    GetAnimationClipPath(characterName, clipName),
                    callback, category, false, false));
            }
        }

        /// <summary>
        /// 武器：読み込み
        /// </summary>
        public IEnumerator LoadWeapon(string fileName, System.Action<string, GameObject> callback = null,
            ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            // Bundle mode keys by the name and Resources mode by GetWeaponPath; UnloadWeapon makes
            // the same choice so the keys match.
            if (this.isAssetBundle == true)
            {
                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    fileName,
                    callback, category, true, false));
            }
            else
            {
                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    GetWeaponPath(fileName),
                    callback, category, false, false));
            }
        }

        /// <summary>
        /// 武器：アンロード
        /// </summary>
        public void UnloadWeapon(string fileName, ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            if (this.isAssetBundle == true)
            {
                UnloadCategory(fileName, category, false);
            }
            else
            {
                UnloadCategory(GetWeaponPath(fileName), category, false);
            }
        }

        /// <summary>
        /// ギミック：読み込み
        /// </summary>
        public IEnumerator LoadGimmick(string fileName, System.Action<string, GameObject> callback = null,
            ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            // Same key choice as LoadWeapon, with GetGimmickPath in Resources mode; UnloadGimmick
            // mirrors it.
            if (this.isAssetBundle == true)
            {
                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    fileName,
                    callback, category, true, false));
            }
            else
            {
                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    GetGimmickPath(fileName),
                    callback, category, false, false));
            }
        }

        /// <summary>
        /// ギミック：アンロード
        /// </summary>
        public void UnloadGimmick(string fileName, ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            if (this.isAssetBundle == true)
            {
                UnloadCategory(fileName, category, false);
            }
            else
            {
                UnloadCategory(GetGimmickPath(fileName), category, false);
            }
        }

        /// <summary>
        /// 成果物：読み込み
        /// </summary>
        public IEnumerator LoadArtifact(string fileName, System.Action<string, GameObject> callback = null,
            ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            // Same key choice again, with GetArtifactPath; LoadResident loads its artifact through
            // here with the Static bit.
            if (this.isAssetBundle == true)
            {
                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    fileName,
                    callback, category, true, false));
            }
            else
            {
                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    GetArtifactPath(fileName),
                    callback, category, false, false));
            }
        }

        /// <summary>
        /// 成果物：アンロード
        /// </summary>
        public void UnloadArtifact(string fileName, ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            if (this.isAssetBundle == true)
            {
                UnloadCategory(fileName, category, false);
            }
            else
            {
                UnloadCategory(GetArtifactPath(fileName), category, false);
            }
        }

        /// <summary>
        /// エフェクト：読み込み
        /// </summary>
        public IEnumerator LoadEffect(string fileName, System.Action<string, GameObject> callback = null,
            ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            // Bundle mode keys by the bare effect name, Resources mode by the Effect/Prefab/ path.
            if (this.isAssetBundle == true)
            {
                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    fileName,
                    callback, category, true, false));
            }
            else
            {
                yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(
                    GetEffectPath(fileName),
                    callback, category, false, false));
            }
        }

        /// <summary>
        /// エフェクト：アンロード
        /// </summary>
        public void UnloadEffect(string fileName)
        {
            // Unlike the other unload wrappers this takes no category and calls Unload directly,
            // releasing the entry whatever other bits it holds; only a Static bit keeps it.
            if (this.isAssetBundle == true)
            {
                Unload(fileName);
            }
            else
            {
                Unload(GetEffectPath(fileName));
            }
        }

        /// <summary>
        /// 背景大枠：プリロード
        /// </summary>
        public void PreloadBackground(string fileName)
        {
            if (fileName.IsNullOrEmpty() == true)
            {
                return;
            }

            // Requesting the background already preloaded does nothing, and a request made while
            // LoadBackground runs is dropped, not queued.
            if (m_preloadBackground == fileName)
            {
                return;
            }

            // 読み込み中は非対応
            if (this.isLoadingBackground == true)
            {
                return;
            }

            if (!string.IsNullOrEmpty(m_keepBackground))
            {
                // Names are compared after removing every "_N" and "_D": a kept "ma_0001_D" and a
                // requested "ma_0001_N" both become "ma_0001", so the keep is released and the
                // kept variant unloaded before the new one loads.
                string keepBackgroundSceneName = m_keepBackground.Replace("_N", string.Empty).Replace("_D", string.Empty);
                string nextFileSceneName = fileName.Replace("_N", string.Empty).Replace("_D", string.Empty);
                if (keepBackgroundSceneName == nextFileSceneName)
                {
                    this.KeepBackground(string.Empty);
                }
            }

            // The previous preload is unloaded before the new one starts, so only one preloaded
            // background is tracked at a time.
            ClearPreloadBackground();

            // StartCoroutine runs LoadBackground up to its first yield immediately, so
            // isLoadingBackground is already true when the name is recorded.
            StartCoroutine(LoadBackground(fileName));
            m_preloadBackground = fileName;
        }

        /// <summary>
        /// 背景大枠：プリロードクリア
        /// </summary>
        public void ClearPreloadBackground()
        {
            // UnloadBackground leaves the entry alone when it is the kept background, but the
            // preload record is cleared either way.
            if (m_preloadBackground.IsNullOrEmpty() == true)
            {
                return;
            }

            UnloadBackground(m_preloadBackground);
            m_preloadBackground = string.Empty;
        }

        /// <summary>
        /// 背景をアンロードしないよう保持
        /// </summary>
        public void KeepBackground(string fileName)
        {
            // The new name is stored before the old one is unloaded, so the keep check in
            // UnloadBackground no longer shields the outgoing background; passing an empty name
            // releases the keep without keeping anything new.
            if (this.m_keepBackground == fileName)
            {
                return;
            }
            string oldKeepBackground = this.m_keepBackground;
            this.m_keepBackground = fileName;

            if (!string.IsNullOrEmpty(oldKeepBackground))
            {
                UnloadBackground(oldKeepBackground);
            }
        }

        /// <summary>
        /// 背景大枠：読み込み
        /// </summary>
        public IEnumerator LoadBackground(string fileName)
        {
            // The flag covers the whole coroutine even when nothing loads: in Resources mode, or
            // for names without ma_ or mw_, it is cleared at once.
            this.isLoadingBackground = true;

            if (this.isAssetBundle == true)
            {
                if (fileName.Contains("ma_") || fileName.Contains("mw_"))
                {
                    // 同じシーンを保持している場合は保持を解除する
                    if (!string.IsNullOrEmpty(m_keepBackground))
                    {
                        // Same same-scene release as in PreloadBackground, so a direct call to
                        // this public coroutine behaves alike.
                        string m_keepBackgroundSceneName = m_keepBackground.Replace("_N", string.Empty).Replace("_D", string.Empty);
                        string nextFileSceneName = fileName.Replace("_N", string.Empty).Replace("_D", string.Empty);
                        if (m_keepBackgroundSceneName == nextFileSceneName)
                        {
                            this.KeepBackground(string.Empty);
                        }
                    }

                    // Loaded with the Dynamic bit and no callback; a scene bundle is cached with a
                    // null object and its scene names recorded for GetAllSceneNames.
                    yield return StartCoroutine(LoadAsyncCoroutine<GameObject>(fileName, null, ResourcesLoadCategory.Dynamic, true));
                }
            }

            this.isLoadingBackground = false;
        }

        /// <summary>
        /// 背景大枠：アンロード
        /// </summary>
        public void UnloadBackground(string fileName)
        {
            // The kept background is never unloaded through here; other names go to Unload, which
            // still refuses any entry with a Static bit.
            if (this.m_keepBackground == fileName)
            {
                return;
            }

            Unload(fileName);
        }

        /// <summary>
        /// 背景大枠のシーン名を取得
        /// </summary>
        public List<string> GetAllSceneNames(string fileName)
        {
            List<string> sceneNameList = new List<string>();

            // Names without ma_ or mw_ get an empty list.
            if (!fileName.Contains("ma_") && !fileName.Contains("mw_"))
            {
                return sceneNameList;
            }

            // Bundle mode copies the names stored when the scene bundle was loaded; a bundle not
            // loaded yet gives an empty list, so LoadBackground has to run first.
            if (this.isAssetBundle == true)
            {
                // AssetBundleから持ってきた時点で最終ファイル名になっている
                if (this.m_allSceneNames.ContainsKey(fileName))
                {
                    for (int i = 0; i < this.m_allSceneNames[fileName].Length; i++)
                    {
                        sceneNameList.Add(this.m_allSceneNames[fileName][i]);
                    }
                }
            }
            else
            {
                string placementSceneName = GameManager.GetPlacementSceneName(fileName);
                // Resources mode builds each candidate as the placement scene name plus one fixed
                // suffix and keeps only candidates listed in MapSceneName.names, in the suffix
                // array's order.
                for (int i = 0; i < Common.m_additiveSceneFixedArray.Length; i++)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(placementSceneName);
                    sb.Append(Common.m_additiveSceneFixedArray[i]);
                    // 存在するシーン名か
                    int findIndex = Array.FindIndex(MapSceneName.names, mapSceneName => mapSceneName == sb.ToString());
                    if (findIndex >= 0)
                    {
                        sceneNameList.Add(sb.ToString());
                    }
                }
            }

            return sceneNameList;
        }

        /// <summary>
        /// 食材テクスチャ：読み込み
        /// </summary>
        public IEnumerator LoadFoodTexture(string fileName, System.Action<string, Texture> callback = null,
            ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            // Bundle mode keys by the name, Resources mode by GetFoodTexturePath;
            // UnloadFoodTexture makes the same choice.
            if (this.isAssetBundle == true)
            {
                yield return StartCoroutine(LoadAsyncCoroutine<Texture>(
                    fileName,
                    callback, category, true, false));
            }
            else
            {
                yield return StartCoroutine(LoadAsyncCoroutine<Texture>(
                    GetFoodTexturePath(fileName),
                    callback, category, false, false));
            }
        }

        /// <summary>
        /// 食材テクスチャ：アンロード
        /// </summary>
        public void UnloadFoodTexture(string fileName, ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            // Clears the given bits and releases the texture only if none remain.
            if (this.isAssetBundle == true)
            {
                UnloadCategory(fileName, category, false);
            }
            else
            {
                UnloadCategory(GetFoodTexturePath(fileName), category, false);
            }
        }

        /// <summary>
        /// 床テクスチャ：読み込み
        /// </summary>
        public IEnumerator LoadFloorTexture(string fileName, System.Action<string, Texture> callback = null,
            ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            if (this.isAssetBundle == true)
            {
                yield return StartCoroutine(LoadAsyncCoroutine<Texture>(
                    fileName,
                    callback, category, true, false));
            }
            else
            {
                yield return StartCoroutine(LoadAsyncCoroutine<Texture>(
                    GetFloorTexturePath(fileName),
                    callback, category, false, false));
            }
        }

        /// <summary>
        /// 床テクスチャ：アンロード
        /// </summary>
        public void UnloadFloorTexture(string fileName, ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic)
        {
            if (this.isAssetBundle == true)
            {
                UnloadCategory(fileName, category, false);
            }
            else
            {
                UnloadCategory(GetFloorTexturePath(fileName), category, false);
            }
        }

        /// <summary>
        /// パラメーター：読み込み
        /// </summary>
        public T LoadParameter<T>(string fileName) where T : ScriptableObject
        {
            // Goes through Resources with LoadSync regardless of isAssetBundle, under the Dynamic
            // bit; a missing asset comes back null.
            T asset = null;
            this.LoadSync(GetScriptableObjectPath(fileName), out asset, ResourcesLoadCategory.Dynamic);
            return asset;
        }

        /// <summary>
        /// 常駐パラメーター：読み込み
        /// アセットバンドルの場合は、常駐しているパラメーターのアセットバンドルから取得する
        /// </summary>
        public T LoadStaticParameter<T>(string fileName) where T : ScriptableObject
        {
            T asset = null;
            // In bundle mode the asset is loaded from the cached parameter bundle on every call
            // and is not itself cached; if LoadResidentParameter has not cached that bundle, the
            // result is null.
            if (this.isAssetBundle == true)
            {
                AssetBundle bundle = GetAsset(PARAMETER_FILENAME);
                if (bundle != null)
                {
                    //  パラメータ取得
                    asset = bundle.LoadAsset<T>(fileName);
                }
            }
            else
            {
                // Resources mode caches under the Static bit, so UnloadParameter will not release
                // it.
                this.LoadSync(GetScriptableObjectPath(fileName), out asset, ResourcesLoadCategory.Static);
            }
            return asset;
        }

        /// <summary>
        /// パラメーター：アンロード
        /// </summary>
        public void UnloadParameter(string fileName)
        {
            // Keyed like LoadParameter; an entry cached by LoadStaticParameter in Resources mode
            // holds the Static bit, so Unload leaves it in place.
            Unload(GetScriptableObjectPath(fileName));
        }

        /// <summary>
        /// ロード処理
        /// </summary>
        public IEnumerator LoadAsyncCoroutine<T>(string filePath, System.Action<string, T> callBack = null,
            ResourcesLoadCategory category = ResourcesLoadCategory.Dynamic,
            bool assetBundle = false, bool loadAllAssets = false) where T : UnityEngine.Object
        {
            // At most sixteen requests may be registered in m_loadingList at once; later callers
            // wait here frame by frame.
            yield return new WaitWhile(() => m_loadingList.Count >= ASYNC_LOAD_LIMIT);

            // A request for a path already in flight waits until that load ends, then finds the
            // result in the cache below instead of loading it twice.
            while (m_loadingList.ContainsKey(filePath) == true)
            {
                yield return null;
            }

            ResourcesData data = null;
            {
                T asset = null;
                // An entry already cached under another type is reused when its object is a T, so
                // the m_loadedList.Add below is not reached for that path.
                if (this.GetAsset<T>(filePath, out asset, out data) == true || (data != null && data.m_resObject is T))
                {
                    // Cache hit, either by exact type or by an object that is a T: the bit is ORed
                    // in and the cached object goes to the callback. Bundle-only entries match by
                    // type, so a repeat request for them returns a null object.
                    data.m_category |= category;

                    callBack.Call(filePath, data.m_resObject as T);
                    yield break;
                }

                // The placeholder marks the path as in flight for the throttle and duplicate
                // checks; the finished entry is a separate object added to m_loadedList.
                data = new ResourcesData(category, typeof(T));
                m_loadingList.Add(filePath, data);
                if (assetBundle == false)
                {
                    // 未ロードならロードする
                    ResourceRequest resRequest = Resources.LoadAsync<T>(filePath);
                    yield return resRequest;

                    // Removed before the null check so a failed Resources load frees its slot;
                    // nothing is cached on failure and a later call retries.
                    m_loadingList.Remove(filePath);

                    UnityEngine.Object obj = resRequest.asset;
                    if (obj == null)
                    {
                        callBack.Call(filePath, null);
                        yield break;
                    }
                    data = new ResourcesData(category, typeof(T), obj);
                    m_loadedList.Add(filePath, data);

                    // 取得
                    asset = obj as T;
                }
                else
                {
                    // 未ロードならロードする
                    string requestPath = Application.streamingAssetsPath + "/x86_64/" + filePath.ToLower();
                    // The bundle file is looked up in StreamingAssets/x86_64 under the lower-cased
                    // path, so "ABC_root" is read from ".../x86_64/abc_root".
                    AssetBundleCreateRequest loadFromFileRequest = AssetBundle.LoadFromFileAsync(requestPath);
                    yield return loadFromFileRequest;

                    if (loadFromFileRequest.assetBundle == null)
                    {
                        // On failure the callback receives null before the in-flight marker is
                        // removed, the reverse of the Resources branch; nothing is cached.
                        callBack.Call(filePath, null);
                        m_loadingList.Remove(filePath);
                        yield break;
                    }

                    // シーンのアセットバンドルかどうかを判定する
                    if (loadFromFileRequest.assetBundle.isStreamedSceneAssetBundle == false)
                    {
                        if (loadAllAssets == true)
                        {
                            // loadAllAssets keeps only the bundle, with a null object, and leaves
                            // asset null for the callback; callers such as LoadResidentShader and
                            // LoadStaticParameter pull assets from the bundle themselves.
                            data = new ResourcesData(category, typeof(T), null, loadFromFileRequest.assetBundle);
                            m_loadedList.Add(filePath, data);
                        }
                        else
                        {
                            // アセットの取得
                            AssetBundleRequest loadAssetRequest = loadFromFileRequest.assetBundle.LoadAssetAsync<T>(filePath);
                            // Otherwise the asset is loaded under the same name as the request
                            // path, not lower-cased, and stored together with its bundle.
                            yield return loadAssetRequest;

                            data = new ResourcesData(category, typeof(T), loadAssetRequest.asset, loadFromFileRequest.assetBundle);
                            m_loadedList.Add(filePath, data);

                            // 取得
                            asset = loadAssetRequest.asset as T;
                        }
                    }
                    else
                    {
                        // アセットバンドルのシーン名だけ取得している
                        if (!m_allSceneNames.ContainsKey(filePath))
                        {
                            // Scene bundles store no asset; their scene paths are reduced to bare
                            // names, so "Assets/Scenes/ma_0001.unity" becomes "ma_0001", recorded
                            // once per path for GetAllSceneNames.
                            string[] fullScenePathArray = loadFromFileRequest.assetBundle.GetAllScenePaths();
                            if (!OtherExtension.IsNullOrEmpty(fullScenePathArray))
                            {
                                for (int fullScenePathIndex = 0; fullScenePathIndex < fullScenePathArray.Length; fullScenePathIndex++)
                                {
                                    fullScenePathArray[fullScenePathIndex] = System.IO.Path.GetFileNameWithoutExtension(fullScenePathArray[fullScenePathIndex]);
                                }
                                m_allSceneNames.Add(filePath, fullScenePathArray);
                            }
                        }
                        data = new ResourcesData(category, typeof(T), null, loadFromFileRequest.assetBundle);
                        m_loadedList.Add(filePath, data);
                    }
                    // The marker is removed only after the entry is in m_loadedList, so a waiting
                    // duplicate request finds the cached result.
                    m_loadingList.Remove(filePath);
                }
                // asset holds the loaded object cast to T, or stays null for bundle-only and scene
                // entries.
                callBack.Call(filePath, asset);
            }
        }

        /// <summary>
        /// アセットアンロード
        /// </summary>
        /// <param name="unloadAllLoadedObjects">true：AssetBundle.Unload呼び出し時フラグ</param>
        public void Unload(string filePath, bool unloadAllLoadedObjects = false)
        {
            if (filePath.IsNullOrEmpty() == true)
            {
                return;
            }

            ResourcesData data = null;
            // Keys not in the cache are ignored, so a second call for the same path does nothing.
            if (m_loadedList.TryGetValue(filePath, out data) == false)
            {
                return;
            }

            // Any Static bit blocks the release entirely; it has to be cleared first with
            // UnloadCategory.
            if(data.HaveCategory(ResourcesLoadCategory.Static) == true)
            {
                return;
            }

            // ゲームオブジェクトの場合のみ、resource.Unload呼ばない
            if (data.m_resType == typeof(GameObject))
            {
                // Resources.UnloadAsset does not accept GameObjects, so prefab entries are only
                // dereferenced here.
                data.m_resObject = null;
            }
            else
            {
                Resources.UnloadAsset(data.m_resObject);
                data.m_resObject = null;
            }

            if(data.m_assetBundle != null)
            {
                // With false, objects already loaded from the bundle stay alive; with true,
                // AssetBundle.Unload destroys them as well.
                data.m_assetBundle.Unload(unloadAllLoadedObjects);
            }

            m_loadedList.Remove(filePath);
        }
                

        /// <summary>
        /// フォルダ内アセットアンロード
        /// </summary>
        public void UnloadFolder(string folderPath)
        {
            if (folderPath.IsNullOrEmpty() == true)
            {
                return;
            }

            // Keys are copied first because Unload removes entries from m_loadedList during the
            // loop.
            List<string> keyList = new List<string>(m_loadedList.Keys);
            for (int i = 0; i < keyList.Count; i++)
            {
                // The match is made on the directory of each key, with separators unified to '/'
                // and any trailing slash on folderPath ignored.
                if (System.IO.Path.GetDirectoryName(keyList[i]).Replace('\\', '/') == folderPath.TrimEnd('/'))
                {
                    // With folderPath "ScriptableObject/", key "ScriptableObject/foo" matches but
                    // "ScriptableObject/sub/foo" does not, since only the immediate directory is
                    // compared; entries with a Static bit stay.
                    Unload(keyList[i]);
                }
            }
        }

        /// <summary>
        /// カテゴリでアンロード
        /// </summary>
        public void UnloadCategory(string fileName, ResourcesLoadCategory category, bool unloadAllLoadedObjects = false)
        {
            ResourcesData data = GetResourcesData(fileName);
            if (data == null)
            {
                return;
            }
            // Example: an entry holding Static|Dynamic with Dynamic cleared keeps Static and
            // returns below; clearing Static afterwards leaves zero and releases it.
            data.m_category = data.m_category & (~category);

            if(data.m_category > 0)
            {
                return;
            }
            // With no bits left, the Static guard in Unload no longer applies.
            Unload(fileName, unloadAllLoadedObjects);
        }

        /// <summary>
        /// カテゴリでアンロード
        /// </summary>
        public void UnloadCategory(ResourcesLoadCategory category, bool unloadAllLoadedObjects = false, Dictionary<string, bool> ignoreDic = null)
        {
            // Keys are gathered first because UnloadCategory may remove entries; any entry sharing
            // a bit with category is picked, except keys listed in ignoreDic.
            List<string> unloadList = new List<string>(64);

            foreach(var kvp in m_loadedList)
            {
                ResourcesData data = kvp.Value;
                if(data.HaveCategory(category) == false)
                {
                    continue;
                }
                if(ignoreDic != null && ignoreDic.ContainsKey(kvp.Key)== true)
                {
                    continue;
                }
                unloadList.Add(kvp.Key);
            }

            for(int i = 0; i < unloadList.Count; ++i)
            {
                // The whole category mask is cleared from each picked entry, so passing Static
                // here is how resident entries are released.
                UnloadCategory(unloadList[i], category, unloadAllLoadedObjects);
            }
        }

        /// <summary>
        /// 型指定でアンロード
        /// </summary>
        public void UnloadType<T>() where T : UnityEngine.Object
        {
            List<string> unloadList = new List<string>(64);

            foreach (var kvp in m_loadedList)
            {
                ResourcesData data = kvp.Value;
                // Exact type match only, so entries cached under a base type are skipped; Static
                // entries still survive because Unload refuses them.
                if (data.m_resType != typeof(T))
                {
                    continue;
                }
                unloadList.Add(kvp.Key);
            }

            for (int i = 0; i < unloadList.Count; ++i)
            {
                Unload(unloadList[i]);
            }
        }

        /// <summary>
        /// アセットアンロード
        /// </summary>
        public void UnloadAll()
        {
            // Entries holding a Static bit remain after this, since Unload refuses them.
            var keyList = new List<string>(m_loadedList.Keys);
            for (int i = 0; i < keyList.Count; i++)
            {
                Unload(keyList[i]);
            }
        }

        /// <summary>
        /// ダウンロードフォルダ作成
        /// </summary>
        private void CreateDownloadDirectory()
        {
        }
    }

}
