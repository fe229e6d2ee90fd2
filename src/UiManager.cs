using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using LoadSceneMode = UnityEngine.SceneManagement.LoadSceneMode;

namespace Garveto
{
    /// <summary>
    /// Only one UiManager component is allowed per GameObject. The shared instance is reached
    /// through SingletonMonoBehaviour&lt;UiManager&gt;.instance, the same access pattern this class
    /// uses for the resource, game, save-data and input managers.
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class UiManager : SingletonMonoBehaviour<UiManager>
    {
        #region Variable

        /// <summary>
        /// Resources folder holding the UiRoot, UiEventSystem, UiFadeMask and UiResident prefabs.
        /// LoadAndCreateUnderUiRootFromResources prepends it to the file name it is given, so
        /// callers pass only the bare prefab name.
        /// </summary>
        private const string RES_PATH_UI_ROOT_FOLDER = "UI/Prefabs/";
        /// <summary>
        /// Holds the created roots, one per UiRootType, because CreateUiRoot refuses a second root
        /// of the same type. Initialize also treats a non-empty list as proof that setup already
        /// ran, so clearing this list would allow a second full initialization.
        /// </summary>
        private List<UiRootController> m_uiRootCtrlList = new List<UiRootController>(4);                // UiRootを管理
        /// <summary>
        /// Every window created by either loader that carries a UiBaseWindow component is appended
        /// here. isOpenAnyWindow reads the list and drops entries whose objects have since been
        /// destroyed.
        /// </summary>
        private List<UiBaseWindow> m_uiWindowList = new List<UiBaseWindow>(32);                         // シーンから生成したUIを管理
        private const string RES_PATH_UI_SCRIPTABLE_OBJ = "UI/ScriptableObject/";                       // UI用スクリプタブルオブジェクト格納場所
        private const string RES_PATH_UI_TEXTURE_PATH_LIST = "UI/ScriptableObject/UiTexturePath";       // UI用スクリプタブルオブジェクトのパス
        /// <summary>
        /// Sprite paths are built as this root plus one of the tails below plus the texture name,
        /// for example UI/Textures/ + PS4/French/ + name. GetSpritePath picks the tail.
        /// </summary>
        private const string RES_PATH_UI_TEXTURE = "UI/Textures/";
        private const string RES_PATH_TAIL_DEFAULT = "Default/";
        private const string RES_PATH_TAIL_MOBILE = "Mobile/";
        private const string RES_PATH_TAIL_PS4 = "PS4/";
        private const string RES_PATH_TAIL_NX = "NX/";
        private const string RES_PATH_TAIL_DEFAULT_ENGLISH = "Default/English/";
        private const string RES_PATH_TAIL_MOBILE_ENGLISH = "Mobile/English/";
        private const string RES_PATH_TAIL_PS4_ENGLISH = "PS4/English/";
        private const string RES_PATH_TAIL_NX_ENGLISH = "NX/English/";
        private const string RES_PATH_TAIL_DEFAULT_FRENCH = "Default/French/";
        private const string RES_PATH_TAIL_MOBILE_FRENCH = "Mobile/French/";
        private const string RES_PATH_TAIL_PS4_FRENCH = "PS4/French/";
        private const string RES_PATH_TAIL_NX_FRENCH = "NX/French/";
        private const string RES_PATH_TAIL_DEFAULT_GERMAN = "Default/German/";
        private const string RES_PATH_TAIL_MOBILE_GERMAN = "Mobile/German/";
        private const string RES_PATH_TAIL_PS4_GERMAN = "PS4/German/";
        private const string RES_PATH_TAIL_NX_GERMAN = "NX/German/";

        /// <summary>
        /// Loaded in Initialize and queried by GetSpritePath to test whether a tail-plus-name entry
        /// exists before that folder is chosen, so sprite lookups need Initialize to have run
        /// first.
        /// </summary>
        private UiTexturePath m_uiTexturePath = null;                                                   // UIリソースのファイル名・フォルダパス
        /// <summary>
        /// Each flag is raised when its Create* coroutine starts and lowered when it ends, spanning
        /// the frames spent loading the UI scene. The matching isCreating* properties expose them,
        /// and isCreatingUi ORs most of them together.
        /// </summary>
        private bool m_isCreatingRecordUi = false;
        private bool m_isCreatingCountDownUi = false;
        private bool m_isCreatingShopUi = false;
        private bool m_isCreatingGenerateSystemUi = false;
        private bool m_isCreatingGenerateSystemBackgroundUi = false;
        private bool m_isCreatingGenerateSystemResultUi = false;
        private bool m_isCreatingMonumentUi = false;
        private bool m_isCreatingDungeonMenuUi = false;
        private bool m_isCreatingColosseumUi = false;
        private bool m_isCreatingWarpUi = false;
        private bool m_isCreatingMinimapUi = false;
        private bool m_isCreatingScanUi = false;
        private bool m_isCreatingLogoUi = false;
        private bool m_isCreatingScanResultUi = false;
        private bool m_isCreatingGameOverUi = false;
        private bool m_isCreatingFoodUi = false;
        private bool m_isCreatingKeyConfigUi = false;
        private bool m_isCreatingCommandDescriptionUi = false;
        private bool m_isCreatingShowImageUi = false;
        private bool m_isCreatingSystemConfigUi = false;
        private bool m_isCreatingDifficultySelectUi = false;

        /// <summary>
        /// Duration in seconds of the scan-icon fades and the background blur ramps. Time is
        /// accumulated from GameManager's deltaTime rather than Time.deltaTime.
        /// </summary>
        private const float FADE_TIME = 0.2f;

        /// <summary>
        /// True when at least one tracked window reports showing. Reading it also prunes the list:
        /// entries whose GameObject is destroyed compare equal to null under Unity's object
        /// comparison and are removed.
        /// </summary>
        public bool isOpenAnyWindow
        {
            get
            {
                if (m_uiWindowList.IsNullOrEmpty() == false)
                {
                    // Walking from the end keeps RemoveAt from shifting entries that are still to
                    // be visited. The scan stops at the first showing window, so destroyed entries
                    // at lower indexes stay until a later read reaches them.
                    for (var i = m_uiWindowList.Count - 1; i >= 0; --i)
                    {
                        if (m_uiWindowList[i] == null)
                        {
                            m_uiWindowList.RemoveAt(i);
                        }
                        else if (m_uiWindowList[i].showing == true)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Static flag, cleared at the start of Initialize and set only after
        /// InitializeUiSceneCoroutine has worked through every resident window. CloseCoroutine does
        /// nothing while it is false.
        /// </summary>
        public static bool isInitialized { get; private set; }

        // UIが動いている最中かどうか
        public bool isClosing
        {
            // True while any of twenty resident windows still reports showing; CloseCoroutine
            // closes them and then waits on this. Every referenced property is dereferenced, so
            // this is only meaningful once initialization has assigned them.
            get
            {
                return (uiMachinerySkillWindow.showing ||
                        uiEnergyWindow.showing ||
                        uiTalkWindow.showing ||
                        uiAnnounceWindow.showing ||
                        uiLocationNameWindow.showing ||
                        uiCampMenuWindow.showing ||
                        uiShopNameWindow.showing ||
                        uiItemSelectWindow.showing ||
                        uiBattleWindow.showing ||
                        uiBattlePauseWindow.showing ||
                        uiBattleResultWindow.showing ||
                        uiBattleSublimationWindow.showing ||
                        uiTextInputWindow.showing ||
                        uiSystemWindow.showing ||
                        uiSystemSelectWindow.showing ||
                        uiNarrationWindow.showing ||
                        uiSaveLoadWindow.showing ||
                        uiSaveProgressWindow.showing ||
                        uiAccessIconWindow.showing ||
                        uiMenuTitleWindow.showing);
            }
        }

        /// <summary>
        /// Most of these references are set once by the loaders: resident ones in
        /// InitializeUiSceneCoroutine, optional ones by their Create* coroutine on first use. Later
        /// calls reuse the existing window because each Create* checks the property for null first.
        /// </summary>
        public UiAnalogStick uiAnalogStick { get; private set; }                        // バトル用アナログスティック
        public UiVirtualPad uiVirtualPad { get; private set; }                          // 仮想パッド
        public UiMachinerySkillWindow uiMachinerySkillWindow { get; private set; }      // 機工スキルUI
        public UiEnergyWindow uiEnergyWindow { get; private set; }                      // エネルギーUI
        public UiScreenTap uiScreenTap { get; private set; }                            // 画面タップ
        public UiMinimapWindow uiMinimapWindow { get; private set; }                    // ダンジョンマップ
        public UiScanningWindow uiScanningWindow { get; private set; }                  // スキャンモーション
        public UiFadeMask uiFadeMaskBack { get; private set; }                          // 背面フェードマスク
        public UiFadeMask uiFadeMaskFront { get; private set; }                         // 前面フェードマスク
        public UiTalkWindow uiTalkWindow { get; private set; }                          // 会話UI
        public UiFoodWindow uiFoodWindow { get; private set; }                          // かじる速度アップUI
        public UiAnnounceWindow uiAnnounceWindow { get; private set; }                  // アナウンスUI
        public UiLocationNameWindow uiLocationNameWindow { get; private set; }          // 場所名称UI
        public UiCountDownWindow uiCountDownWindow { get; private set; }                // カウントダウンUI
        public UiCampMenuWindow uiCampMenuWindow { get; private set; }                  // のばらメニューUI
        public UiRecordWindow uiRecordWindow { get; private set; }                      // のばらメニュー -> 記録UI
        public UiShopNameWindow uiShopNameWindow { get; private set; }                  // ショップ名称UI
        public UiShopWindow uiShopWindow { get; private set; }                          // ショップUI
        public UiItemSelectWindow uiItemSelectWindow { get; private set; }              // アイテム使用UI
        public UiGenerateSystemWindow uiGenerateSystemWindow { get; private set; }      // 総合システムUI
        public UiGenerateSystemBackgroundWindow uiGenerateSystemBackgroundWindow { get; private set; }  // 総合システム背景画像UI
        public UiGenerateSystemResultWindow uiGenerateSystemResultWindow { get; private set; }          // 総合システム結果表示UI
        public UiMonumentWindow uiMonumentWindow { get; private set; }                  // 記念碑UI
        public UiDungeonMenuWindow uiDungeonMenuWindow { get; private set; }            // ダンジョンメニューUI
        public UiColosseumWindow uiColosseumWindow { get; private set; }                // コロシアムUI
        public UiWarpWindow uiWarpWindow { get; private set; }                          // ワープUI
        public UiEncountWindow uiEncountWindow { get; private set; }                    // 会敵UI
        public UiBattleWindow uiBattleWindow { get; private set; }                      // バトルUI
        public UiBattlePauseWindow uiBattlePauseWindow { get; private set; }            // バトルUI -> ポーズ
        public UiBattleResultWindow uiBattleResultWindow { get; private set; }          // バトルUI -> リザルト
        public UiBattleSublimationWindow uiBattleSublimationWindow { get; private set; }// バトルUI -> 昇華報酬
        public UiTextInputWindow uiTextInputWindow { get; private set; }                // 文字入力UI
        public UiSystemConfigWindow uiSystemConfigWindow { get; private set; }          // システムで開く設定UI(の昔のUI)
        public UiSystemWindow uiSystemWindow { get; private set; }                      // システムUI
        public UiSystemSelectWindow uiSystemSelectWindow { get; private set; }          // システムメニューから開くシステムUI
        public UiDifficultySelectWindow uiDifficultySelectWindow { get; private set; }  // システムUI->難易度選択(スケール)
        public UiNarrationWindow uiNarrationWindow { get; private set; }                // ナレーションUI
        public UiShowImageWindow uiShowImageWindow { get; private set; }                // 画像表示UI
        public UiSaveLoadWindow uiSaveLoadWindow { get; private set; }                  // セーブ・ロードUI
        public UiSaveProgressWindow uiSaveProgressWindow { get; private set; }          // 進行状況UI
        public UiButtonHelpWindow uiButtonHelpWindow { get; private set; }              // ボタン説明窓UI
        public UiLoadingWindow uiLoadingWindow { get; private set; }                    // ロードUI
        public UiExitWindow uiExitWindow { get; private set; }                          // 最後に表示するUI
        public UiLogoWindow uiLogoWindow { get; private set; }                          // ロゴ
        public UiResident uiResident { get; private set; }                              // 常駐UI
        public UiEffectManager uiEffectManager { get; private set; }                    // エフェクト
        public UiAccessIconWindow uiAccessIconWindow { get; private set; }              // アクセスアイコン
        public UiScanResultIconWindow uiScanResultIconWindow { get; private set; }      // スキャン結果アイコン
        public UiTutorialWindow uiTutorialWindow { get; private set; }                  // コマンド説明UI
        public UiGameOverWindow uiGameOverWindow { get; private set; }                  // GAMEOVER
        public UiKeyConfigWindow uiKeyConfigWindow { get; private set; }                // キーコンフィグ
        public UiMenuTitleWindow uiMenuTitleWindow { get; private set; }                // メニュー時に表示する前場面のサムネイル
        public UiDropIconWindow uiDropIconWindow { get; private set; }                  // ドロップアイテムアイコン
        /// <summary>
        /// Lets callers wait until no optional-window loader is mid-load. Because it ORs the
        /// individual flags, it is true from the first frame a Create* coroutine starts until that
        /// coroutine finishes.
        /// </summary>
        public bool isCreatingUi
        {
            get { return isCreatingRecordUi || isCreatingCountDownUi || isCreatingShopUi || isCreatingGenerateSystemUi || isCreatingGenerateSystemBackgroundUi || isCreatingGenerateSystemResultUi || isCreatingMonumentUi || isCreatingDungeonMenuUi || isCreatingColosseumUi || isCreatingWarpUi || isCreatingMinimapUi || isCreatingScanUi || isCreatingLogoUi || isCreatingGameOverUi || isCreatingFoodUi || isCreatingTutorialUi || isCreatingShowImageUi || isCreatingSystemConfigUi || isCreatingDifficultySelectUi; }
        }
        public bool isCreatingRecordUi
        {
            get { return m_isCreatingRecordUi; }
            private set { m_isCreatingRecordUi = value; }
        }
        public bool isCreatingCountDownUi
        {
            get { return m_isCreatingCountDownUi; }
            private set { m_isCreatingCountDownUi = value; }
        }
        public bool isCreatingShopUi
        {
            get { return m_isCreatingShopUi; }
            private set { m_isCreatingShopUi = value; }
        }
        public bool isCreatingGenerateSystemUi
        {
            get { return m_isCreatingGenerateSystemUi; }
            private set { m_isCreatingGenerateSystemUi = value; }
        }
        public bool isCreatingGenerateSystemBackgroundUi
        {
            get { return m_isCreatingGenerateSystemBackgroundUi; }
            private set { m_isCreatingGenerateSystemBackgroundUi = value; }
        }
        public bool isCreatingGenerateSystemResultUi
        {
            get { return m_isCreatingGenerateSystemResultUi; }
            private set { m_isCreatingGenerateSystemResultUi = value; }
        }
        public bool isCreatingMonumentUi
        {
            get { return m_isCreatingMonumentUi; }
            private set { m_isCreatingMonumentUi = value; }
        }
        public bool isCreatingDungeonMenuUi
        {
            get { return m_isCreatingDungeonMenuUi; }
            private set { m_isCreatingDungeonMenuUi = value; }
        }
        public bool isCreatingColosseumUi
        {
            get { return m_isCreatingColosseumUi; }
            private set { m_isCreatingColosseumUi = value; }
        }
        public bool isCreatingWarpUi
        {
            get { return m_isCreatingWarpUi; }
            private set { m_isCreatingWarpUi = value; }
        }
        public bool isCreatingMinimapUi
        {
            get { return m_isCreatingMinimapUi; }
            private set { m_isCreatingMinimapUi = value; }
        }
        public bool isCreatingScanUi
        {
            get { return m_isCreatingScanUi; }
            private set { m_isCreatingScanUi = value; }
        }
        public bool isCreatingLogoUi
        {
            get { return m_isCreatingLogoUi; }
            private set { m_isCreatingLogoUi = value; }
        }
        public bool isCreatingScanResultUi
        {
            get { return m_isCreatingScanResultUi; }
            private set { m_isCreatingScanResultUi = value; }
        }
        public bool isCreatingGameOverUi
        {
            get { return m_isCreatingGameOverUi; }
            private set { m_isCreatingGameOverUi = value; }
        }
        public bool isCreatingFoodUi
        {
            get { return m_isCreatingFoodUi; }
            private set { m_isCreatingFoodUi = value; }
        }
        public bool isCreatingKeyConfigUi
        {
            get { return m_isCreatingKeyConfigUi; }
            private set { m_isCreatingKeyConfigUi = value; }
        }
        /// <summary>
        /// This property is backed by m_isCreatingCommandDescriptionUi, the flag that
        /// CreateTutorialWindow raises and lowers.
        /// </summary>
        public bool isCreatingTutorialUi
        {
            get { return m_isCreatingCommandDescriptionUi; }
            private set { m_isCreatingCommandDescriptionUi = value; }
        }
        public bool isCreatingShowImageUi
        {
            get { return m_isCreatingShowImageUi; }
            private set { m_isCreatingShowImageUi = value; }
        }
        public bool isCreatingSystemConfigUi
        {
            get { return m_isCreatingSystemConfigUi; }
            private set { m_isCreatingSystemConfigUi = value; }
        }

        public bool isCreatingDifficultySelectUi
        {
            get { return m_isCreatingDifficultySelectUi; }
            private set { m_isCreatingDifficultySelectUi = value; }
        }

        /// <summary>
        /// Uses IsInputButton, which goes through GetInputButton's priority and simultaneous-press
        /// rules. L1 therefore counts only when no earlier key in CHECK_KEY_ORDER is pressed or
        /// held alongside it. The on-screen virtual pad button is an alternative source.
        /// </summary>
        public bool isInputBacklog
        {
            get
            {
                var res = IsInputButton(KeyConfig.L1) ||
                        uiVirtualPad.isBtnBacklogClicked;
                return res;
            }
        }
        /// <summary>
        /// Shares the L1 button with isInputBacklog, so a single L1 press satisfies both
        /// properties. Only the virtual pad has separate buttons for the two.
        /// </summary>
        public bool isInputBacklogBack
        {
            get
            {
                var res = IsInputButton(KeyConfig.L1) ||
                        uiVirtualPad.isBtnBackClicked;
                return res;
            }
        }
        public bool isInputBacklogForward
        {
            get
            {
                var res = IsInputButton(KeyConfig.R1) ||
                        uiVirtualPad.isBtnForwardClicked;
                return res;
            }
        }

        /// <summary>
        /// Cross on a controller, or a tap anywhere on the UiScreenTap overlay, counts as ending
        /// the backlog.
        /// </summary>
        public bool isInputBacklogEnd
        {
            get
            {
                var res = IsInputButton(KeyConfig.Cross) ||
                        uiScreenTap.isBtnScreenClicked;
                return res;
            }
        }

        // 文字入力の際に使用
        public bool isInputText { get; private set; }       // 入力中かどうか
        /// <summary>
        /// Single result slot. InputTextCoroutine writes it, and each Input*NameCoroutine reads it
        /// immediately after that coroutine finishes, so all name-entry flows share it.
        /// </summary>
        private string inputtedText { get; set; }           // 入力した文字

        // UI関連の処理中か
        public bool isProcessingBlur { get; private set; }          // ブラー
        /// <summary>
        /// Each is true from the start of its Open* coroutine until the target window has been
        /// created and opened. That span includes the time the talk window spends on the preceding
        /// lines.
        /// </summary>
        public bool isOpeningShop { get; private set; }             // ショップを開く
        public bool isOpeningDungeonMenu { get; private set; }      // ダンジョンメニューの開く
        public bool isOpeningColosseum { get; private set; }        // コロシアムを開く

        /// <summary>
        /// Static registry of platform-setting components. Registration order is kept, and List.Add
        /// does not check for duplicates. UpdateAllUiPlatformSetting walks the list to refresh
        /// every registered entry.
        /// </summary>
        private static List<UiPlatformSetting> m_uiPlatformSettingList = new List<UiPlatformSetting>();

        #endregion

#region MonoBehaviour methods
        /// <summary>
        /// Runs the singleton base setup first. The instance check afterwards ends Awake early on a
        /// duplicate copy, and nothing currently follows it.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (this != SingletonMonoBehaviour<UiManager>.instance)
            {
                return;
            }
        }
#endregion

        /// <summary>
        /// Entry point for building the UI, to be called once the resource manager is available.
        /// The synchronous part creates the roots, the event system, the fade masks, the resident
        /// component and the texture path list, then hands off to InitializeUiSceneCoroutine. Most
        /// window properties therefore stay null for several frames after this returns.
        /// </summary>
        public void Initialize()
        {
            // 初期化済みなら抜ける
            if (m_uiRootCtrlList.IsNullOrEmpty() == false)
            {
                return;
            }

            // Lowered before any work, so code polling isInitialized waits for the coroutine
            // started at the end of this method.
            isInitialized = false;

            // UIRootの作成
            GameObject prefabUiRoot;
            // One loaded UiRoot prefab is instantiated twice, once per layer. The roots must exist
            // before any loader runs, because the loaders look up their parent root by type and
            // simply skip parenting when none is found.
            if (SingletonMonoBehaviour<ResourcesManager>.instance.LoadSync<GameObject>(RES_PATH_UI_ROOT_FOLDER + "UiRoot", out prefabUiRoot, ResourcesLoadCategory.Dynamic))
            {
                // 背景UIを作成
                CreateUiRoot(UiRootType.Back, prefabUiRoot);
                // 手前UIを作成
                CreateUiRoot(UiRootType.Front, prefabUiRoot);

                // Load したものを Unload する
                prefabUiRoot = null;
                // Released only after both roots have been instantiated from it.
                SingletonMonoBehaviour<ResourcesManager>.instance.Unload("UiRoot", false);
            }

            // UiEventSystemを生成
            GameObject prefabUiEventSystem;
            if (SingletonMonoBehaviour<ResourcesManager>.instance.LoadSync<GameObject>(RES_PATH_UI_ROOT_FOLDER + "UiEventSystem", out prefabUiEventSystem, ResourcesLoadCategory.Dynamic))
            {
                // シーン上に生成
                Common.CreateGameObject(prefabUiEventSystem, transform, false, false, false, false);

                // Load したものを Unload する
                prefabUiEventSystem = null;
                SingletonMonoBehaviour<ResourcesManager>.instance.Unload("UiEventSystem", false);
            }

            // UiFadeMaskを生成
            var goUiFadeMaskBack = LoadAndCreateUnderUiRootFromResources("UiFadeMask", UiRootType.Back, false);
            // The Back mask call above passes unload false so the UiFadeMask prefab stays loaded
            // for the Front call. The Front call uses the default and unloads it afterwards.
            uiFadeMaskBack = goUiFadeMaskBack.GetComponent<UiFadeMask>();
            var goUiFadeMaskFront = LoadAndCreateUnderUiRootFromResources("UiFadeMask", UiRootType.Front);
            uiFadeMaskFront = goUiFadeMaskFront.GetComponent<UiFadeMask>();

            // UiResident を生成
            GameObject prefabUiResident;
            // UiResident is parented to this manager's transform, not to a root. GetSprite and
            // HasFontCharacter both call into it, so both depend on this load succeeding.
            if (SingletonMonoBehaviour<ResourcesManager>.instance.LoadSync<GameObject>(RES_PATH_UI_ROOT_FOLDER + "UiResident", out prefabUiResident, ResourcesLoadCategory.Dynamic))
            {
                var goUiResident = Common.CreateGameObject(prefabUiResident, transform, false, false, false, false);
                uiResident = goUiResident.GetComponent<UiResident>();

                // Load したものを Unload する
                prefabUiResident = null;
                SingletonMonoBehaviour<ResourcesManager>.instance.Unload("UiResident", false);
            }

            // UI テクスチャのパスを保持しておく
            m_uiTexturePath = null;
            // Loaded with the Static category and not unloaded here. GetSpritePath consults it on
            // every path lookup.
            SingletonMonoBehaviour<ResourcesManager>.instance.LoadSync<UiTexturePath>(RES_PATH_UI_TEXTURE_PATH_LIST, out m_uiTexturePath, ResourcesLoadCategory.Static);

            // Runs on this component, so disabling or destroying the manager stops the remaining
            // window loads, and isInitialized then never becomes true.
            StartCoroutine(InitializeUiSceneCoroutine());
        }

        /// <summary>
        /// Loads each resident window one UI scene at a time, and each step waits for the previous
        /// scene to be loaded and unloaded. Only one UI scene is open at once, which keeps the
        /// UiScene tag search in the loader unambiguous. A failed step leaves its property null and
        /// the sequence continues. Later Create* methods order their windows against these, so this
        /// coroutine must finish first.
        /// </summary>
        private IEnumerator InitializeUiSceneCoroutine()
        {
            // UiScreenTapを生成
            GameObject createdUi = null;
            // createdUi is reset before each step and filled by the callback. A step whose scene
            // yields no object therefore leaves its property unset instead of inheriting the
            // previous window.
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiScreenTap", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiScreenTap = createdUi.GetComponent<UiScreenTap>();
            }

            // UiVirtualPadを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiVirtualPad", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiVirtualPad = createdUi.GetComponent<UiVirtualPad>();
            }

            // UiMachinerySkillWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiMachinerySkillWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiMachinerySkillWindow = createdUi.GetComponent<UiMachinerySkillWindow>();
            }

            // UiEnergyWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiEnergyWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiEnergyWindow = createdUi.GetComponent<UiEnergyWindow>();
            }

            // UiAnalogStickを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiAnalogStick", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiAnalogStick = createdUi.GetComponent<UiAnalogStick>();
            }

            // UiEncountWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiEncountWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiEncountWindow = createdUi.GetComponent<UiEncountWindow>();
            }

            // UiBattleWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiBattleWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiBattleWindow = createdUi.GetComponent<UiBattleWindow>();
                // UiBattleWindow is the only resident window given an Initialize call right after
                // creation.
                uiBattleWindow.Initialize();
            }

            // UiBattlePauseWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiBattlePauseWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiBattlePauseWindow = createdUi.GetComponent<UiBattlePauseWindow>();
            }

            // UiBattleResultWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiBattleResultWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiBattleResultWindow = createdUi.GetComponent<UiBattleResultWindow>();
            }

            // UiBattleSublimationWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiBattleSublimationWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiBattleSublimationWindow = createdUi.GetComponent<UiBattleSublimationWindow>();
            }

            // UiTalkWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiTalkWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiTalkWindow = createdUi.GetComponent<UiTalkWindow>();
            }

            // UiAnnounceWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiAnnounceWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiAnnounceWindow = createdUi.GetComponent<UiAnnounceWindow>();
            }

            // UiLocationNameWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiLocationNameWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiLocationNameWindow = createdUi.GetComponent<UiLocationNameWindow>();
            }

            // UiAccessIconWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiAccessIconWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiAccessIconWindow = createdUi.GetComponent<UiAccessIconWindow>();
            }

            // UiDropIconWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiDropIconWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiDropIconWindow = createdUi.GetComponent<UiDropIconWindow>();
            }

            // UiCampMenuWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiCampMenuWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiCampMenuWindow = createdUi.GetComponent<UiCampMenuWindow>();
            }

            // UiShopNameWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiShopNameWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiShopNameWindow = createdUi.GetComponent<UiShopNameWindow>();
            }

            // UiItemSelectWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiItemSelectWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiItemSelectWindow = createdUi.GetComponent<UiItemSelectWindow>();
            }

            // UiTextInputWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiTextInputWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiTextInputWindow = createdUi.GetComponent<UiTextInputWindow>();
            }

            // UiNarrationWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiNarrationWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiNarrationWindow = createdUi.GetComponent<UiNarrationWindow>();
            }

            // UiSaveLoadWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiSaveLoadWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiSaveLoadWindow = createdUi.GetComponent<UiSaveLoadWindow>();
            }

            // UiSaveProgressWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiSaveProgressWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiSaveProgressWindow = createdUi.GetComponent<UiSaveProgressWindow>();
            }

            // UiMenuTitleWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiMenuTitleWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiMenuTitleWindow = createdUi.GetComponent<UiMenuTitleWindow>();
            }

            // UiSystemWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiSystemWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiSystemWindow = createdUi.GetComponent<UiSystemWindow>();
            }

            // UiSystemSelectWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiSystemSelectWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiSystemSelectWindow = createdUi.GetComponent<UiSystemSelectWindow>();
            }

            // UiButtonHelpWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiButtonHelpWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiButtonHelpWindow = createdUi.GetComponent<UiButtonHelpWindow>();
            }

            // UiLoadingWindowを生成
            createdUi = null;
            // UiLoadingWindow and UiExitWindow are the only windows here placed under the Front
            // root. The ordering helpers do nothing across roots, so these two cannot be reordered
            // against Back windows.
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiLoadingWindow", UiRootType.Front, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiLoadingWindow = createdUi.GetComponent<UiLoadingWindow>();
            }

            // UiExitWindowを生成
            createdUi = null;
            yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiExitWindow", UiRootType.Front, (goUi) => { createdUi = goUi; });
            if (createdUi != null)
            {
                uiExitWindow = createdUi.GetComponent<UiExitWindow>();
            }

            // UiEffectManager をプレハブから生成
            GameObject prefabUiEffect = null;
            // Unlike the windows, the effect manager comes from an asynchronous Resources load
            // rather than a UI scene. It is instantiated under this transform and then given to
            // the Back root.
            yield return SingletonMonoBehaviour<ResourcesManager>.instance.LoadAsyncCoroutine<GameObject>("UI/Prefabs/UiEffectManager", (string fileName, GameObject go) =>
            {
                prefabUiEffect = go;
            });
            if (prefabUiEffect != null)
            {
                var goUi = Common.CreateGameObject(prefabUiEffect, transform, false, false, false, false);
                uiEffectManager = goUi.GetComponent<UiEffectManager>();

                // Load したものを Unload する
                prefabUiEffect = null;
                SingletonMonoBehaviour<ResourcesManager>.instance.Unload("UiEffectManager", false);

                // If the Back root is missing, the effect manager stays under the manager's own
                // transform.
                var uiRootBack = GetUiRoot(UiRootType.Back);
                if (uiRootBack != null)
                {
                    uiRootBack.AddChildUi(goUi);
                }
            }

            // 黒フェード用UIを生成
            var uiRootFront = GetUiRoot(UiRootType.Front);
            if (uiRootFront != null)
            {
                // A full-screen black image is created in code under the Front root's screen
                // panel. Its alpha starts at 0, and anchors from 0 to 1 make it stretch with its
                // parent. No field keeps it, so it can only be reached through that panel's
                // hierarchy.
                var fadeBlack = new GameObject();
                var image = fadeBlack.AddComponent<Image>();
                image.color = new Color(0f, 0f, 0f, 0f);
                image.rectTransform.SetSizeDelta(20, 20);
                image.rectTransform.anchorMin = new Vector2(0f, 0f);
                image.rectTransform.anchorMax = new Vector2(1f, 1f);
                image.rectTransform.SetParent(uiRootFront.rectTransPanelScreen, false);
            }

            // Set only here, after every step above, so the flag means every resident window load
            // has been attempted, not that each one succeeded.
            isInitialized = true;
        }

        /**
         * @brief       指定したUIRootControllerを取得する
         * @param[in]   uiRootType：指定するUIRootControllerのUIRootType
         * @return      指定したUIRootController。無い場合はnull。
         */
        public UiRootController GetUiRoot(UiRootType uiRootType)
        {
            // Linear search returning the first root of the requested type; since CreateUiRoot
            // prevents duplicates, that is the only one. Returns null before Initialize has
            // created any roots.
            if (m_uiRootCtrlList.IsNullOrEmpty() == false)
            {
                for (int i = 0; i < m_uiRootCtrlList.Count; i++)
                {
                    if (m_uiRootCtrlList[i].uiRootType == uiRootType)
                    {
                        return m_uiRootCtrlList[i];
                    }
                }
            }

            return null;
        }

        /**
         * @brief       指定したプレハブからUIRootを作成する。
         * @param[in]   uiRootType：作成するUIのUiRootType
         * @param[in]   prefabUiRoot：作成するプレハブ
         * @return      作成したUIRootController。
         */
        private UiRootController CreateUiRoot(UiRootType uiRootType, GameObject prefabUiRoot)
        {
            // 同じ階層でUI作成済みなら作成せず抜ける
            var createRoot = GetUiRoot(uiRootType);
            // Returns the existing root instead of instantiating a second one. Calling this twice
            // with the same type yields the same controller and leaves the prefab unused.
            if (createRoot != null)
            {
                return createRoot;
            }

            // UIRootを作成
            var goUiRoot = Common.CreateGameObject(prefabUiRoot, transform, false, false, false, false);
            createRoot = goUiRoot.GetComponent<UiRootController>();
            // The root is initialized with its type before being listed, so GetUiRoot never finds
            // a controller whose uiRootType is unset.
            createRoot.Initialize(uiRootType);
            m_uiRootCtrlList.Add(createRoot);

            return createRoot;
        }

        /**
         * @brief       指定したResourcesフォルダ下のプレハブからUIを作成して、指定したUiRootの子要素に追加する。
         * @param[in]   fileNameUiPrefab：プレハブファイル名
         * @param[in]   parentUiRoot：親となるUiRoot
         * @param[in]   unload：生成後にプレハブをアンロードするか
         * @return      生成したUI。
         */
        public GameObject LoadAndCreateUnderUiRootFromResources(string fileNameUiPrefab, UiRootType parentUiRoot, bool unload = true)
        {
            // プレハブをロードして生成
            GameObject prefabUi;
            // Synchronous path for prefabs under RES_PATH_UI_ROOT_FOLDER. It loads, instantiates
            // with no parent, attaches to the requested root, registers any UiBaseWindow,
            // optionally unloads, and returns the instance. Returns null when the load fails, so
            // callers that call GetComponent on the result need the prefab to exist.
            if (SingletonMonoBehaviour<ResourcesManager>.instance.LoadSync<GameObject>(RES_PATH_UI_ROOT_FOLDER + fileNameUiPrefab, out prefabUi, ResourcesLoadCategory.Dynamic))
            {
                // UIを生成
                var goUi = Common.CreateGameObject(prefabUi, null, false, false, false, false);

                // 子要素に追加
                var uiRoot = GetUiRoot(parentUiRoot);
                // Without a matching root the instance stays unparented, but it is still
                // registered and returned.
                if (uiRoot != null)
                {
                    uiRoot.AddChildUi(goUi);
                }

                // 上書き許可ウィンドウとして記憶しておく
                var uiWindow = goUi.GetComponent<UiBaseWindow>();
                if (uiWindow != null)
                {
                    // Registering here lets isOpenAnyWindow see prefab-created windows the same
                    // way as scene-created ones.
                    m_uiWindowList.Add(uiWindow);
                }

                // Load したものを Unload する
                prefabUi = null;
                // Pass false when the same prefab will be instantiated again right away, as
                // Initialize does for the two fade masks.
                if(unload == true)
                {
                    SingletonMonoBehaviour<ResourcesManager>.instance.Unload(fileNameUiPrefab, false);
                }

                return goUi;
            }

            return null;
        }

        /**
         * @brief       指定したUI用シーンに含まれるUiPrefabを生成して、指定したUiRootの子要素に追加する。
         * @param[in]   sceneName：シーン名
         * @param[in]   parentUiRoot：親となるUiRoot
         * @param[in]   callBack：生成したUIを受け取るコールバック
         */
        public IEnumerator LoadAndCreateUnderUiRootFromSceneCoroutine(string sceneName, UiRootType parentUiRoot, System.Action<GameObject> callBack)
        {
            // シーンを読み込む
            // UI用のシーンは、リソースを全て消去し、UI用のシーンを作成する。
            // なので、UnityEngine.SceneManagement.LoadSceneMode.Addditiveで問題ない。
            AsyncOperation asyncOpe = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            // Waits until the operation reports done and its progress has reached 0.9, so the new
            // scene's objects are in place before the search below.
            yield return new WaitWhile(() => asyncOpe.isDone == false || asyncOpe.progress < 0.9f);

            GameObject goUi = null;
            // The window object is located through a UiSceneController on a GameObject tagged
            // UiScene. If the tag, the component or its goUiObject is missing, goUi stays null and
            // the callback receives null after the scene is unloaded.
            var goUiScene = GameObject.FindWithTag("UiScene");
            if (goUiScene != null)
            {
                var uiCtrl = goUiScene.GetComponent<UiSceneController>();
                if (uiCtrl != null)
                {
                    goUi = uiCtrl.goUiObject;
                }
            }

            // 子要素に追加
            if (goUi != null)
            {
                var uiRoot = GetUiRoot(parentUiRoot);
                if (uiRoot != null)
                {
                    // Handing the object to a root happens before the unload below. Unity destroys
                    // objects still belonging to a scene when that scene is unloaded, so the order
                    // matters.
                    uiRoot.AddChildUi(goUi);
                }

                // 上書き許可ウィンドウとして記憶しておく
                var uiWindow = goUi.GetComponent<UiBaseWindow>();
                if (uiWindow != null)
                {
                    m_uiWindowList.Add(uiWindow);
                }
            }

            // 生成が終わったらシーンを閉じる
            AsyncOperation uiSceneUnload = SceneManager.UnloadSceneAsync(sceneName);
            // The coroutine does not finish until the UI scene is fully unloaded, so callers that
            // yield on it in sequence never have two UI scenes loaded at once.
            yield return new WaitWhile(() => uiSceneUnload.isDone == false);

            // Call is an extension on the delegate. Every caller in this class assigns the result
            // to a local and null-checks it afterwards.
            callBack.Call(goUi);
        }

        /**
         * @brief       UI階層以下のオブジェクトオブジェクトを削除する。
         * @param[in]   goUi：削除する対象のUI。
         */
        public void RemoveFromUiRoot(GameObject goUi)
        {
            // Asks the Back root, then the Front root, to remove the window's RectTransform, and
            // falls back to Destroy when neither accepts it. goUi must be non-null, since
            // GetComponent is called on it first.
            var rtUi = goUi.GetComponent<RectTransform>();
            var uiRootBack = GetUiRoot(UiRootType.Back);
            var uiRootFront = GetUiRoot(UiRootType.Front);

            // && binds tighter than ||, so this reads as (back exists and removed) or (front
            // exists and removed). The Front root is not asked once the Back root succeeds.
            if ((uiRootBack != null) && (uiRootBack.RemoveChildUi(rtUi)) ||
                (uiRootFront != null) && (uiRootFront.RemoveChildUi(rtUi)))
            {
                return;
            }

            // Reached for objects that neither root claimed, such as a window whose root lookup
            // found nothing when it was created.
            Destroy(goUi);
        }

        /// <summary>
        /// Shows the pattern shared by the Create* coroutines. Raise the flag, load the window from
        /// its UI scene only if the property is still null, place it in draw order next to a
        /// resident window, open it, and lower the flag. Later calls skip the load and reopen the
        /// existing window with the new callback.
        /// </summary>
        public IEnumerator CreateRecordWindow(System.Action onCloseRecordWindow = null)
        {
            isCreatingRecordUi = true;

            if (uiRecordWindow == null)
            {
                // UiRecordWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiRecordWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiRecordWindow = createdUi.GetComponent<UiRecordWindow>();
                    // Ordering happens only on first creation. SetOrderToFrontThanOther does
                    // nothing if the two windows belong to different roots.
                    SetOrderToFrontThanOther(uiRecordWindow, uiCampMenuWindow);
                }
            }

            if (uiRecordWindow != null)
            {
                uiRecordWindow.Open(onCloseRecordWindow);
            }

            // Lowered only after Open, so isCreatingUi stays true until the window is both created
            // and opened.
            isCreatingRecordUi = false;
        }

        public void DeleteRecordWindow()
        {
            if (uiRecordWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiRecordWindow.gameObject);
        }

        /// <summary>
        /// This parameterless overload opens the countdown with Open(), while the int overload
        /// below passes a count in seconds. Both share the isCreatingCountDownUi flag and the
        /// placement in front of the button help window.
        /// </summary>
        public IEnumerator CreateCountDownWindow()
        {
            isCreatingCountDownUi = true;

            if (uiCountDownWindow == null)
            {
                // UiCountDownWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiCountDownWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiCountDownWindow = createdUi.GetComponent<UiCountDownWindow>();
                    SetOrderToFrontThanOther(uiCountDownWindow, uiButtonHelpWindow);
                }
            }

            if (uiCountDownWindow != null)
            {
                uiCountDownWindow.Open();
            }

            isCreatingCountDownUi = false;
        }

        /**
         * @brief   指定した秒数のカウントダウンを作成する。(画面に、指定した秒数のタイマーが出現する)
         * @param[in]   count：カウント(秒)。
         */
        public IEnumerator CreateCountDownWindow(int count)
        {
            isCreatingCountDownUi = true;

            if (uiCountDownWindow == null)
            {
                // UiCountDownWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiCountDownWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiCountDownWindow = createdUi.GetComponent<UiCountDownWindow>();
                    SetOrderToFrontThanOther(uiCountDownWindow, uiButtonHelpWindow);
                }
            }
            if (uiCountDownWindow != null)
            {
                uiCountDownWindow.Open(count);
            }

            isCreatingCountDownUi = false;
        }

        public void DeleteCountDownWindow()
        {
            if (uiCountDownWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiCountDownWindow.gameObject);
        }

        /// <summary>
        /// Places the shop window in front of the shop-name window and opens it for shopId.
        /// OpenShopCoroutine calls this once the shopkeeper's lines have finished.
        /// </summary>
        public IEnumerator CreateShopWindow(string shopId)
        {
            isCreatingShopUi = true;

            if (uiShopWindow == null)
            {
                // UiShopWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiShopWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiShopWindow = createdUi.GetComponent<UiShopWindow>();
                    SetOrderToFrontThanOther(uiShopWindow, uiShopNameWindow);
                }
            }

            if (uiShopWindow != null)
            {
                uiShopWindow.Open(shopId);
            }

            isCreatingShopUi = false;
        }

        public void DeleteShopWindow()
        {
            if (uiShopWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiShopWindow.gameObject);
        }

        /**
         * @brief 総合システムウィンドウを作成する
         * @param[in]   isDeleteBackgroundOnClose：閉じる際に背景のブラーを削除するか = true
         */
        public IEnumerator CreateGenerateSystemWindow(List<string> ids, List<List<MstPresentData.Param>> presents, string placedId = null, bool isDeleteBackgroundOnClose = true)
        {
            // Both public overloads go through the private CreateGenerateSystemWindow, which also
            // creates or reopens the background window. Each then opens the main window with its
            // own data and passes isDeleteBackgroundOnClose through to Open.
            isCreatingGenerateSystemUi = true;

            yield return CreateGenerateSystemWindow();
            if (uiGenerateSystemWindow != null)
            {
                uiGenerateSystemWindow.Open(ids, presents, placedId, isDeleteBackgroundOnClose);
            }

            isCreatingGenerateSystemUi = false;
        }

        public IEnumerator CreateGenerateSystemWindow(List<string> names, List<string> descriptions, List<List<MstPresentData.Param>> presents, UiGenerateSystemWindow.Type type, bool isDeleteBackgroundOnClose = true)
        {
            isCreatingGenerateSystemUi = true;

            yield return CreateGenerateSystemWindow();
            if (uiGenerateSystemWindow != null)
            {
                uiGenerateSystemWindow.Open(names, descriptions, presents, type, isDeleteBackgroundOnClose);
            }

            isCreatingGenerateSystemUi = false;
        }

        /**
         * @brief 総合システムウィンドウを作成する
         */
        private IEnumerator CreateGenerateSystemWindow()
        {
            // Creates the main window in front of the talk window if needed, then always runs
            // CreateGenerateSystemBackgroundWindow, which reopens the background even when the
            // main window already existed. Because the main window exists by then, a newly created
            // background is ordered behind it rather than behind the talk window.
            if (uiGenerateSystemWindow == null)
            {
                // UiGenerateSystemWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiGenerateSystemWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiGenerateSystemWindow = createdUi.GetComponent<UiGenerateSystemWindow>();
                    SetOrderToFrontThanOther(uiGenerateSystemWindow, uiTalkWindow);
                }
            }

            // バックグランドに表示する為に
            yield return CreateGenerateSystemBackgroundWindow();
        }

        public void DeleteGenerateSystemWindow()
        {
            if (uiGenerateSystemWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiGenerateSystemWindow.gameObject);
        }

        /**
         * @brief 総合システム背景ウィンドウを作成する
         */
        public IEnumerator CreateGenerateSystemBackgroundWindow()
        {
            // Callable on its own or through CreateGenerateSystemWindow. It opens the background
            // on every call, whether the window was just created or reused.
            isCreatingGenerateSystemBackgroundUi = true;

            if (uiGenerateSystemBackgroundWindow == null)
            {
                // uiGenerateSystemBackgroundWindow を生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiGenerateSystemBackgroundWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiGenerateSystemBackgroundWindow = createdUi.GetComponent<UiGenerateSystemBackgroundWindow>();
                    // Placement depends on what exists: behind the generate-system window when it
                    // has been created, otherwise behind the talk window. For example, called
                    // standalone before any generate window exists, the background ends up behind
                    // uiTalkWindow.
                    if (uiGenerateSystemWindow != null)
                    {
                        SetOrderToBackThanOther(uiGenerateSystemBackgroundWindow, uiGenerateSystemWindow);
                    }
                    else
                    {
                        SetOrderToBackThanOther(uiGenerateSystemBackgroundWindow, uiTalkWindow);
                    }
                }
            }
            
            if (uiGenerateSystemBackgroundWindow != null)
            {
                uiGenerateSystemBackgroundWindow.Open();
            }

            isCreatingGenerateSystemBackgroundUi = false;
        }

        public void DeleteGenerateSystemBackgroundWindow()
        {
            if (uiGenerateSystemBackgroundWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiGenerateSystemBackgroundWindow.gameObject);
        }

        /**
         * @brief 総合システム結果ウィンドウを作成する
         * @param   message：メッセージ
         */
        public IEnumerator CreateGenerateSystemResultWindow(string message)
        {
            // Shows the result message in front of the generate-system window when that window
            // exists, otherwise in front of the talk window. On later calls the window is reused
            // and reopened with the new message.
            isCreatingGenerateSystemResultUi = true;

            if (uiGenerateSystemResultWindow == null)
            {
                // uiGenerateSystemResultWindow を生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiGenerateSystemResultWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiGenerateSystemResultWindow = createdUi.GetComponent<UiGenerateSystemResultWindow>();
                    if (uiGenerateSystemWindow != null)
                    {
                        SetOrderToFrontThanOther(uiGenerateSystemResultWindow, uiGenerateSystemWindow);
                    }
                    else
                    {
                        SetOrderToFrontThanOther(uiGenerateSystemResultWindow, uiTalkWindow);
                    }
                }
            }

            if (uiGenerateSystemResultWindow != null)
            {
                uiGenerateSystemResultWindow.Open(message);
            }

            isCreatingGenerateSystemResultUi = false;
        }

        public void DeleteGenerateSystemResultWindow()
        {
            if (uiGenerateSystemResultWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiGenerateSystemResultWindow.gameObject);
        }

        public IEnumerator CreateMonumentWindow(FieldArtifact artifact)
        {
            // Places the monument window in front of the camp menu window and opens it with the
            // artifact within the creation branch.
            isCreatingMonumentUi = true;

            if (uiMonumentWindow == null)
            {
                // UiMonumentWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiMonumentWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiMonumentWindow = createdUi.GetComponent<UiMonumentWindow>();
                    SetOrderToFrontThanOther(uiMonumentWindow, uiCampMenuWindow);
                    uiMonumentWindow.Open(artifact);
                }
            }

            isCreatingMonumentUi = false;
        }

        public void DeleteMonumentWindow()
        {
            if (uiMonumentWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiMonumentWindow.gameObject);
        }

        public IEnumerator CreateDungeonMenuWindow()
        {
            // Placed behind the talk window, so lines spoken while the menu is up draw over it. It
            // is opened with true on every call.
            isCreatingDungeonMenuUi = true;

            if (uiDungeonMenuWindow == null)
            {
                // UiDungeonMenuWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiDungeonMenuWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiDungeonMenuWindow = createdUi.GetComponent<UiDungeonMenuWindow>();
                    SetOrderToBackThanOther(uiDungeonMenuWindow, uiTalkWindow);
                }
            }

            if (uiDungeonMenuWindow != null)
            {
                uiDungeonMenuWindow.Open(true);
            }

            isCreatingDungeonMenuUi = false;
        }

        public void DeleteDungeonMenuWindow()
        {
            if (uiDungeonMenuWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiDungeonMenuWindow.gameObject);
        }

        /*
         * @brief コロシアムウィンドウの作成
         */
        public IEnumerator CreateColosseumWindow()
        {
            // Like the dungeon menu, it is ordered behind the talk window, which
            // OpenColosseumCoroutine shows just before calling this.
            isCreatingColosseumUi = true;

            if (uiColosseumWindow == null)
            {
                // UiColosseumWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiColosseumWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiColosseumWindow = createdUi.GetComponent<UiColosseumWindow>();
                    SetOrderToBackThanOther(uiColosseumWindow, uiTalkWindow);
                }
            }

            if (uiColosseumWindow != null)
            {
                uiColosseumWindow.Open();
            }

            isCreatingColosseumUi = false;
        }

        /*
         * @brief コロシアムウィンドウの削除
         */
        public void DeleteColosseumWindow()
        {
            if (uiColosseumWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiColosseumWindow.gameObject);
        }

        /*
         * @brief ワープウィンドウの作成
         */
        public IEnumerator CreateWarpWindow()
        {
            // Placed behind the talk window and opened with index 0 on every call.
            isCreatingWarpUi = true;

            if (uiWarpWindow == null)
            {
                // UiWarpWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiWarpWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiWarpWindow = createdUi.GetComponent<UiWarpWindow>();
                    SetOrderToBackThanOther(uiWarpWindow, uiTalkWindow);
                }
            }

            if (uiWarpWindow != null)
            {
                uiWarpWindow.Open(0);
            }

            isCreatingWarpUi = false;
        }

        public void DeleteWarpWindow()
        {
            if (uiWarpWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiWarpWindow.gameObject);
        }

        /**
         * @brief ダンジョンマップ作成
         * @param[in]   indexParent：現在分かっているダンジョンのインデックス
         */
        public IEnumerator CreateMinimapWindow(int indexParent)
        {
            // The minimap goes in front of the drop-icon window and is opened with indexParent
            // right after creation. The EventEnd case in Notify later reopens it with the saved
            // minimap state.
            isCreatingMinimapUi = true;

            if (uiMinimapWindow == null)
            {
                // UiMinimapWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiMinimapWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiMinimapWindow = createdUi.GetComponent<UiMinimapWindow>();
                    SetOrderToFrontThanOther(uiMinimapWindow, uiDropIconWindow);
                    uiMinimapWindow.Open(indexParent);
                }
            }

            isCreatingMinimapUi = false;
        }

        public void DeleteMinimapWindow()
        {
            if (uiMinimapWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiMinimapWindow.gameObject);
        }

        /**
         * @brief スキャンUI生成
         */
        public IEnumerator CreateScanningWindow()
        {
            // This opens the window explicitly in both branches, and on creation places it in
            // front of the screen-tap overlay.
            isCreatingScanUi = true;

            if (uiScanningWindow == null)
            {
                // UiScanningWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiScanningWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiScanningWindow = createdUi.GetComponent<UiScanningWindow>();
                    SetOrderToFrontThanOther(uiScanningWindow, uiScreenTap);
                    uiScanningWindow.Open();
                }
            }
            else
            {
                uiScanningWindow.Open();
            }

            isCreatingScanUi = false;
        }

        public void DeleteScanningWindow()
        {
            if (uiScanningWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiScanningWindow.gameObject);
        }

        /**
         * @brief スキャンしたキャラクターのいるアイコンを表示するUI作成
         * @param   enemyList：スキャンしたキャラクター
         */
        public IEnumerator CreateScanResultIconWindow(List<FieldCharacter> enemyList)
        {
            // Shows icons for the scanned characters in front of the screen-tap overlay, and an
            // existing window is reopened with the new list. Its alpha is later driven by the fade
            // and blur coroutines.
            isCreatingScanResultUi = true;

            if (uiScanResultIconWindow == null)
            {
                // UiScanResultIconWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiScanResultIconWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiScanResultIconWindow = createdUi.GetComponent<UiScanResultIconWindow>();
                    SetOrderToFrontThanOther(uiScanResultIconWindow, uiScreenTap);
                    uiScanResultIconWindow.Open(enemyList);
                }
            }
            else
            {
                uiScanResultIconWindow.Open(enemyList);
            }

            isCreatingScanResultUi = false;
        }

        /*
         * @brief スキャン結果のアイコンウィンドウを削除する
         */
        public void DeleteScanResultIconWindow()
        {
            if (uiScanResultIconWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiScanResultIconWindow.gameObject);
        }

        /*
         * @brief スキャン結果のアイコンウィンドウをフェイドアウトする
         */
        public void FadeOutScanResultIcon()
        {
            // Started on this component and not awaited. A fade-in started before this one ends
            // runs at the same time, and both write the alpha each frame.
            StartCoroutine(FadeOutScanResultIconCoroutine());
        }

        public IEnumerator FadeOutScanResultIconCoroutine()
        {
            if (uiScanResultIconWindow != null)
            {
                var time = 0f;
                // Alpha falls linearly to zero over FADE_TIME. With deltaTime 0.05 the loop writes
                // 0.75, 0.5, 0.25 and finally 0 at time 0.2, when the loop ends; Min keeps an
                // overshooting last step from going below zero.
                while (time < FADE_TIME)
                {
                    time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                    uiScanResultIconWindow.SetAlpha(1f - Mathf.Min(time / FADE_TIME, 1f));
                    yield return new WaitForEndOfFrame();
                }
            }
            yield break;
        }

        /*
         * @brief スキャン結果のアイコンウィンドウをフェイドインする
         */
        public void FadeInScanResultIcon()
        {
            StartCoroutine(FadeInScanResultIconCoroutine());
        }

        public IEnumerator FadeInScanResultIconCoroutine()
        {
            if (uiScanResultIconWindow != null)
            {
                var time = 0f;
                while (time < FADE_TIME)
                {
                    time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;
                    // 1 - Max(1 - t/FADE_TIME, 0) equals Min(t/FADE_TIME, 1), a linear rise to
                    // full opacity. With deltaTime 0.05 it writes 0.25, 0.5, 0.75 and 1.
                    uiScanResultIconWindow.SetAlpha(1f - Mathf.Max(1f - time / FADE_TIME, 0f));
                    yield return new WaitForEndOfFrame();
                }
            }
            yield break;
        }

        /// <summary>
        /// SetOrderToMostBack puts the logo first among its parent's children on creation, so every
        /// other window under the Back root draws over it.
        /// </summary>
        public IEnumerator CreateLogoWindow()
        {
            isCreatingLogoUi = true;

            if (uiLogoWindow == null)
            {
                var createdUi = default(GameObject);
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiLogoWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiLogoWindow = createdUi.GetComponent<UiLogoWindow>();
                    SetOrderToMostBack(uiLogoWindow);
                }
            }

            isCreatingLogoUi = false;
        }

        public void DeleteLogoWindow()
        {
            if (uiLogoWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiLogoWindow.gameObject);
        }

        /// <summary>
        /// On first creation the game-over window is placed in front of the system select window.
        /// </summary>
        public IEnumerator CreateGameOverWindow()
        {
            isCreatingGameOverUi = true;

            // GAMEOVER
            if (uiGameOverWindow == null)
            {
                var createdUi = default(GameObject);
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiGameOverWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiGameOverWindow = createdUi.GetComponent<UiGameOverWindow>();
                    SetOrderToFrontThanOther(uiGameOverWindow, uiSystemSelectWindow);
                }
            }

            isCreatingGameOverUi = false;
        }

        public void DeleteGameOverWindow()
        {
            if (uiGameOverWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiGameOverWindow.gameObject);
        }

        /// <summary>
        /// Places the food window in front of the talk window and opens it for itemId, using the
        /// given resource category, which defaults to Menu.
        /// </summary>
        public IEnumerator CreateFoodWindow(string itemId, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Menu)
        {
            isCreatingFoodUi = true;

            if (uiFoodWindow == null)
            {
                // UiFoodWindowを生成
                var createdUi = default(GameObject);
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiFoodWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiFoodWindow = createdUi.GetComponent<UiFoodWindow>();
                    SetOrderToFrontThanOther(uiFoodWindow, uiTalkWindow);
                }
            }

            if (uiFoodWindow != null)
            {
                uiFoodWindow.Open(itemId, loadCategory);
            }

            isCreatingFoodUi = false;
        }

        /**
         * @brief   食事ウィンドウを削除する。
         */
        public void DeleteFoodWindow()
        {
            if (uiFoodWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiFoodWindow.gameObject);
        }

        /// <summary>
        /// Placed in front of the camp menu window on creation; an existing window is simply
        /// reopened.
        /// </summary>
        public IEnumerator CreateKeyConfigWindow()
        {
            isCreatingKeyConfigUi = true;

            if (uiKeyConfigWindow == null)
            {
                // UiKeyConfigWindowを生成
                var createdUi = default(GameObject);
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiKeyConfigWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiKeyConfigWindow = createdUi.GetComponent<UiKeyConfigWindow>();
                    SetOrderToFrontThanOther(uiKeyConfigWindow, uiCampMenuWindow);
                    uiKeyConfigWindow.Open();
                }
            }
            else
            {
                uiKeyConfigWindow.Open();
            }

            isCreatingKeyConfigUi = false;
        }

        public void DeleteKeyConfigWindow()
        {
            if (uiKeyConfigWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiKeyConfigWindow.gameObject);
        }

        /// <summary>
        /// Placed in front of the camp menu window. All arguments, including the close callback and
        /// whether to delete on close, pass straight to Open.
        /// </summary>
        public IEnumerator CreateTutorialWindow(string tutorialId, bool isCloseTriangle = false, bool isEnableBackground = true, System.Action onClose = null, bool isEnableDeleteOnClose = true)
        {
            isCreatingTutorialUi = true;

            if (uiTutorialWindow == null)
            {
                // UiTutorialWindowを生成
                var createdUi = default(GameObject);
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiTutorialWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiTutorialWindow = createdUi.GetComponent<UiTutorialWindow>();
                    SetOrderToFrontThanOther(uiTutorialWindow, uiCampMenuWindow);
                }
            }

            if(uiTutorialWindow != null)
            {
                uiTutorialWindow.Open(tutorialId, isCloseTriangle, isEnableBackground, onClose, isEnableDeleteOnClose);
            }

            isCreatingTutorialUi = false;
        }

        /**
         * @brief   コマンド説明ウィンドウを削除する。
         */
        public void DeleteTutorialWindow()
        {
            if (uiTutorialWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiTutorialWindow.gameObject);
        }

        /// <summary>
        /// The image window sits behind the narration window so narration text draws over the shown
        /// image. This overload leaves size and anchor to the window's own Open overload.
        /// </summary>
        public IEnumerator CreateShowImageWindow(string textureName, float fadeTime = 1f, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Menu)
        {
            isCreatingShowImageUi = true;

            if (uiShowImageWindow == null)
            {
                // UiShowImageWindowを生成
                var createdUi = default(GameObject);
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiShowImageWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiShowImageWindow = createdUi.GetComponent<UiShowImageWindow>();
                    SetOrderToBackThanOther(uiShowImageWindow, uiNarrationWindow);
                }
            }

            if (uiShowImageWindow != null)
            {
                uiShowImageWindow.Open(textureName, fadeTime, loadCategory);
            }

            isCreatingShowImageUi = false;
        }

        /// <summary>
        /// Same as the overload above, but it hands Open an explicit size and anchor.
        /// </summary>
        public IEnumerator CreateShowImageWindow(string textureName, Vector2 size, Vector2 anchor, float fadeTime = 1f, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Menu)
        {
            isCreatingShowImageUi = true;

            if (uiShowImageWindow == null)
            {
                // UiShowImageWindowを生成
                var createdUi = default(GameObject);
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiShowImageWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiShowImageWindow = createdUi.GetComponent<UiShowImageWindow>();
                    SetOrderToBackThanOther(uiShowImageWindow, uiNarrationWindow);
                }
            }

            if (uiShowImageWindow != null)
            {
                uiShowImageWindow.Open(textureName, size, anchor, fadeTime, loadCategory);
            }

            isCreatingShowImageUi = false;
        }

        /**
         * @brief   UIを削除する。
         */
        public void DeleteShowImageWindow()
        {
            if (uiShowImageWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiShowImageWindow.gameObject);
        }

        /// <summary>
        /// Placed behind the system window, so system messages opened over the config screen draw
        /// on top of it.
        /// </summary>
        public IEnumerator CreateSystemConfigWindow()
        {
            isCreatingSystemConfigUi = true;

            if (uiSystemConfigWindow == null)
            {
                // UiSystemConfigWindowを生成
                var createdUi = default(GameObject);
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiSystemConfigWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiSystemConfigWindow = createdUi.GetComponent<UiSystemConfigWindow>();
                    SetOrderToBackThanOther(uiSystemConfigWindow, uiSystemWindow);
                }
            }

            if (uiSystemConfigWindow != null)
            {
                uiSystemConfigWindow.Open();
            }

            isCreatingSystemConfigUi = false;
        }

        /**
         * @brief   システム設定ウィンドウを削除する。
         */
        public void DeleteSystemConfigWindow()
        {
            if (uiSystemConfigWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiSystemConfigWindow.gameObject);
        }

        /// <summary>
        /// On first creation the difficulty window is placed in front of the system select window.
        /// </summary>
        public IEnumerator CreateDifficultySelectWindow()
        {
            isCreatingDifficultySelectUi = true;

            if (uiDifficultySelectWindow == null)
            {
                // UiDifficultySelectWindowを生成
                GameObject createdUi = null;
                yield return LoadAndCreateUnderUiRootFromSceneCoroutine("UiDifficultySelectWindow", UiRootType.Back, (goUi) => { createdUi = goUi; });
                if (createdUi != null)
                {
                    uiDifficultySelectWindow = createdUi.GetComponent<UiDifficultySelectWindow>();
                    SetOrderToFrontThanOther(uiDifficultySelectWindow, uiSystemSelectWindow);
                }
            }

            isCreatingDifficultySelectUi = false;
        }

        public void DeleteDifficultySelectWindow()
        {
            if (uiDifficultySelectWindow == null)
            {
                return;
            }

            RemoveFromUiRoot(uiDifficultySelectWindow.gameObject);
        }

        #region UIの重なり順を変更する

        /**
         * @brief   指定したUIを一番手前にする。
         * @param[in]   uiWindow：指定したUI。
         */ 
        public void SetOrderToMostFront(UiBaseWindow uiWindow)
        {
            // Under uGUI hierarchy order, the last sibling draws on top of the other children of
            // the same parent.
            uiWindow.rectTransform.SetAsLastSibling();
        }

        /**
         * @brief   指定したUIを一番後ろにする。
         * @param[in]   uiWindow：指定したUI。
         */
        public void SetOrderToMostBack(UiBaseWindow uiWindow)
        {
            // The first sibling draws underneath every other child of the same parent.
            uiWindow.rectTransform.SetAsFirstSibling();
        }

        /**
         * @brief   指定したUIを、別のUIよりも手前にする。
         * @param[in]   uiWindow：手前にするUI。
         * @param[in]   otherWindow：uiWindowより後ろにあるUI。
         */
        public void SetOrderToFrontThanOther(UiBaseWindow uiWindow, UiBaseWindow otherWindow)
        {
            // Windows under different roots have unrelated sibling indexes, so the call is skipped
            // rather than reordering across layers.
            if (uiWindow.uiRootCtrl.uiRootType != otherWindow.uiRootCtrl.uiRootType)
            {
                return;
            }

            // For example, with ten children, otherWindow at index 3 and uiWindow at 9, uiWindow
            // moves to 4, directly after otherWindow. The target index is read before the move.
            uiWindow.rectTransform.SetSiblingIndex(otherWindow.rectTransform.GetSiblingIndex() + 1);
        }

        /**
         * @brief   指定したUIを、別のUIよりも後ろにする。
         * @param[in]   uiWindow：後ろにするUI。
         * @param[in]   otherWindow：uiWindowより手前にあるUI。
         */
        public void SetOrderToBackThanOther(UiBaseWindow uiWindow, UiBaseWindow otherWindow)
        {
            if (uiWindow.uiRootCtrl.uiRootType != otherWindow.uiRootCtrl.uiRootType)
            {
                return;
            }

            // Targets the index one below otherWindow's current position, which leaves uiWindow at
            // a lower index and therefore drawn behind otherWindow.
            uiWindow.rectTransform.SetSiblingIndex(otherWindow.rectTransform.GetSiblingIndex() - 1);
        }
        #endregion


        #region InputDeviceManagerのラッパー

        /// <summary>
        /// Returns a movement vector built in layers: device stick axes first, then the on-screen
        /// analog stick when the device reads exactly zero, then keyboard keys that override single
        /// axes. leftStick selects the left axes with WASD and Shift halving; otherwise it uses the
        /// right axes with arrow keys.
        /// </summary>
        public Vector2 GetStickInputDeviceOrVirtual(bool leftStick = true, bool includeUiAlalogStick = true)
        {
            var horizontal = leftStick ? SingletonMonoBehaviour<InputDeviceManager>.instance.inputLeftHorizontal : SingletonMonoBehaviour<InputDeviceManager>.instance.inputRightHorizontal;
            var vertical = leftStick ? SingletonMonoBehaviour<InputDeviceManager>.instance.inputLeftVertical : SingletonMonoBehaviour<InputDeviceManager>.instance.inputRightVertical;
            // The on-screen stick is consulted only when both device axes are zero, so any
            // physical stick deflection, however small, takes precedence over it.
            if (includeUiAlalogStick && horizontal.SafeEquals(0f) && vertical.SafeEquals(0f) && SingletonMonoBehaviour<UiManager>.instance.uiAnalogStick != null)
            {
                // 入力デバイスの入力がなく、仮想パッドが入力されているならそちらを優先
                horizontal = this.uiAnalogStick.horizontal;
                vertical = this.uiAnalogStick.vertical;
            }

            if (leftStick)
            {
                // UIの方向が仮想パッドと同じなので、普通にキーの方向を入れると↑と→が逆になる。
                // WASDキーは上下逆に配置されているので、反転させる必要がある。
                if (SingletonMonoBehaviour<GameManager>.instance.IsRepeatButton(KeyConfig.KeyW))
                {
                    vertical = 1f;
                }
                if (SingletonMonoBehaviour<GameManager>.instance.IsRepeatButton(KeyConfig.KeyA))
                {
                    horizontal = -1f;
                }
                // Keys are tested in W, A, S, D order, and each sets its axis to full deflection,
                // so opposing keys resolve to the later one. W and S together give vertical -1; A
                // and D together give horizontal 1.
                if (SingletonMonoBehaviour<GameManager>.instance.IsRepeatButton(KeyConfig.KeyS))
                {
                    vertical = -1f;
                }
                if (SingletonMonoBehaviour<GameManager>.instance.IsRepeatButton(KeyConfig.KeyD))
                {
                    horizontal = 1f;
                }

                // シフトが押されてる時は移動速度を半分に
                if (SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.LeftShift) || SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.RightShift))
                {
                    // Halving applies to whatever the vector holds at this point, stick or keys.
                    // For example, D with Shift and no stick input gives (0.5, 0).
                    horizontal *= 0.5f;
                    vertical *= 0.5f;
                }
            }
            else
            {
                // Arrow keys override the right-stick axes the same way, with full deflection and
                // the later key winning, but there is no Shift halving on this side.
                if (SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.UpArrow))
                {
                    vertical = 1f;
                }

                if (SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.LeftArrow))
                {
                    horizontal = -1f;
                }

                if (SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.DownArrow))
                {
                    vertical = -1f;
                }

                if (SingletonMonoBehaviour<InputDeviceManager>.instance.IsKeyCode(KeyCode.RightArrow))
                {
                    horizontal = 1f;
                }
            }
            return new Vector2(horizontal, vertical);
        }
        #endregion

        /**
         * @brief       操作に適切なスプライトを取得する
         * @param[in]   name：テクスチャ名
         * @return      テクスチャに対応したSprite
         */
        public Sprite GetSprite(string name, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Dynamic)
        {
            // ボタンテクスチャの書式に合わせて拡張子を取る
            name = UiCommon.ConvertButtonIconTextureName(name);

            // 常駐に一致するものがあるか
            var sprite = uiResident.GetResidentSprite(name);
            // Resident sprites win over loaded ones, so a resident name short-circuits both the
            // path lookup and the resource load.
            if (sprite != null)
            {
                return sprite;
            }

            // パスを取得
            SingletonMonoBehaviour<ResourcesManager>.instance.LoadSync<Sprite>(GetSpritePath(name), out sprite, loadCategory);

            // Only reached when the resident set has no sprite of that name. The result is
            // whatever LoadSync writes for the platform- and language-specific path.
            return sprite;
        }

        /**
         * @brief       プラットフォームと言語に応じたテクスチャのパスを返す。
         * @param[in]   textureName：アイコンのテクスチャファイル名
         * @return      テクスチャが格納されているパス
         */
        private string GetSpritePath(string textureName)
        {
            // パス取得
            string spritePath = RES_PATH_UI_TEXTURE;

            // Builds the folder tail by trying the most specific folder first and falling back
            // step by step, with each step checked against m_uiTexturePath. For example, Android
            // with French and a texture listed only under Default/French/ fails the Mobile/French/
            // check, passes the next one, and yields UI/Textures/Default/French/ plus the name.
            switch (SingletonMonoBehaviour<GameManager>.instance.runtimePlatform)
            {
                case RuntimePlatform.Android:             // Android
                case RuntimePlatform.IPhonePlayer:        // モバイル
                    switch (SingletonMonoBehaviour<SaveDataManager>.instance.GetLanguage())
                    {
                        case Language.Japanese:
                            // Japanese on mobile has no language subfolder: the mobile folder when
                            // the texture is listed there, else Default.
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_MOBILE + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_MOBILE;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                        case Language.French:
                            // The French order on mobile is Mobile/French, Default/French, Mobile,
                            // then Default unconditionally. German below follows the same chain
                            // with its own folders.
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_MOBILE_FRENCH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_MOBILE_FRENCH;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_DEFAULT_FRENCH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT_FRENCH;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_MOBILE + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_MOBILE;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                        case Language.German:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_MOBILE_GERMAN + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_MOBILE_GERMAN;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_DEFAULT_GERMAN + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT_GERMAN;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_MOBILE + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_MOBILE;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                        // English, Italian and Spanish all resolve to the English folders.
                        case Language.English:
                        case Language.Italian:
                        case Language.Spanish:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_MOBILE_ENGLISH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_MOBILE_ENGLISH;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_DEFAULT_ENGLISH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT_ENGLISH;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_MOBILE + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_MOBILE;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                    }
                    break;

                // PS4 repeats the mobile chains with the PS4 tails in place of the Mobile ones.
                case RuntimePlatform.PS4:                 // PlayStation4
                    switch (SingletonMonoBehaviour<SaveDataManager>.instance.GetLanguage())
                    {
                        case Language.Japanese:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_PS4 + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_PS4;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                        case Language.French:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_PS4_FRENCH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_PS4_FRENCH;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_DEFAULT_FRENCH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT_FRENCH;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_PS4 + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_PS4;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                        case Language.German:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_PS4_GERMAN + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_PS4_GERMAN;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_DEFAULT_GERMAN + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT_GERMAN;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_PS4 + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_PS4;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                        case Language.English:
                        case Language.Italian:
                        case Language.Spanish:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_PS4_ENGLISH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_PS4_ENGLISH;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_DEFAULT_ENGLISH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT_ENGLISH;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_PS4 + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_PS4;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                    }
                    break;

                // RuntimePlatform.WiiU selects the NX-tail constants, using the same fallback
                // chains.
                case RuntimePlatform.WiiU:                // Wii U
                    switch (SingletonMonoBehaviour<SaveDataManager>.instance.GetLanguage())
                    {
                        case Language.Japanese:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_NX + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_NX;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                        case Language.French:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_NX_FRENCH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_NX_FRENCH;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_DEFAULT_FRENCH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT_FRENCH;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_NX + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_NX;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                        case Language.German:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_NX_GERMAN + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_NX_GERMAN;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_DEFAULT_GERMAN + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT_GERMAN;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_NX + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_NX;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                        case Language.English:
                        case Language.Italian:
                        case Language.Spanish:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_NX_ENGLISH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_NX_ENGLISH;
                            }
                            else if  (m_uiTexturePath.Contains(RES_PATH_TAIL_DEFAULT_ENGLISH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT_ENGLISH;
                            }
                            else if (m_uiTexturePath.Contains(RES_PATH_TAIL_NX + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_NX;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                    }
                    break;

                // Every other platform skips platform folders and uses the language's Default
                // subfolder if the texture is listed there, else Default.
                default:      // それ以外
                    switch (SingletonMonoBehaviour<SaveDataManager>.instance.GetLanguage())
                    {
                        case Language.Japanese:
                            // Japanese here takes Default without any lookup.
                            spritePath += RES_PATH_TAIL_DEFAULT;
                            break;
                        case Language.French:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_DEFAULT_FRENCH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT_FRENCH;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                        case Language.German:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_DEFAULT_GERMAN + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT_GERMAN;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                        case Language.English:
                        case Language.Italian:
                        case Language.Spanish:
                            if (m_uiTexturePath.Contains(RES_PATH_TAIL_DEFAULT_ENGLISH + textureName) == true)
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT_ENGLISH;
                            }
                            else
                            {
                                spritePath += RES_PATH_TAIL_DEFAULT;
                            }
                            break;
                    }
                    break;
            }
            // The texture name is appended unchanged after whichever tail was chosen. A language
            // matched by none of the cases adds no tail, giving UI/Textures/ plus the name.
            spritePath += textureName;

            return spritePath;
        }

        /// <summary>
        /// Static, so entries can register whether or not the manager instance exists yet. Each Add
        /// should be paired with RemoveUiPlatformSetting, since the list otherwise keeps its
        /// reference.
        /// </summary>
        public static void AddUiPlatformSetting(UiPlatformSetting uiPlatformSetting)
        {
            m_uiPlatformSettingList.Add(uiPlatformSetting);
        }

        /// <summary>
        /// List.Remove drops only the first matching entry, so a setting added twice needs two
        /// removals.
        /// </summary>
        public static void RemoveUiPlatformSetting(UiPlatformSetting uiPlatformSetting)
        {
            m_uiPlatformSettingList.Remove(uiPlatformSetting);
        }

        /// <summary>
        /// Calls ResetAll on every registered setting in registration order.
        /// </summary>
        public static void UpdateAllUiPlatformSetting()
        {
            for (int i = 0; i < m_uiPlatformSettingList.Count;++i)
            {
                m_uiPlatformSettingList[i].ResetAll();
            }
        }

        /*
         * @brief 文字入力コルーチン
         * @param[in]   textMessage：表示するメッセージ
         * @param[in]   textDefault：デフォルトの文字列
         * @param[in]   textBase：初期表示する文字列
         * @param[in]   textMaxLength：最大文字数
        */
        private IEnumerator InputTextCoroutine(string textMessage, string textDefault, string textBase, int textMaxLength)
        {
            // 初めに入力を飛ばすか聞く
            {
                // The flow first asks whether to edit the current name at all, then loops through
                // entry, validation and confirmation until the player confirms. Every rejection
                // shows a message, waits for it to close and restarts the loop. The final text is
                // left in inputtedText.
                var textMessageFirst = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0501");
                textMessageFirst = textMessageFirst.Replace("<INPUT_TEXT_BASE>", textBase);

                UiCommon.ShowYesNoSelectWindow(textMessageFirst);
                yield return new WaitWhile(() => uiSystemSelectWindow.showing == true);
            }

            // Declining keeps the existing name by copying textBase into inputtedText, so callers
            // that write inputtedText back store an unchanged value.
            if (UiCommon.IsSelectNo())
            {
                // 一番最初の文字列を保証する
                inputtedText = textBase;
                yield break;
            }

            while (true)
            {
                // 文字入力
                uiTextInputWindow.Open(textMessage, textDefault, textBase, textMaxLength);
                yield return new WaitWhile(() => uiTextInputWindow.showing == true);

                // 入力中断の際の初期化
                inputtedText = uiTextInputWindow.inputtedText ?? string.Empty;
                // A null result from the input window becomes an empty string, so the checks below
                // can call string methods on it.
                if (inputtedText.IsNullOrEmpty())
                {
                    inputtedText = string.Empty;
                }

                // 空白を除いて空になる入力は受け付けない
                string[] checkWord = new string[] { " ", "\u3000" };
                {
                    // Strips half-width spaces and U+3000 ideographic spaces from a copy only.
                    // Input made of two spaces and one ideographic space becomes empty and is
                    // rejected, while accepted text keeps its inner spaces.
                    string comparisonInputName = inputtedText;
                    for (var i = 0; i < checkWord.Length; ++i)
                    {
                        comparisonInputName = comparisonInputName.Replace(checkWord[i], string.Empty);
                    }

                    if ((inputtedText == string.Empty || comparisonInputName.IsNullOrEmpty()))
                    {
                        uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0917"));
                        yield return new WaitWhile(() => uiSystemWindow.showing == true);
                        continue;
                    }
                }

                // 入力中に不適切な単語が入力されたか判断する
                if (SingletonMonoBehaviour<KeyboardManager>.instance.isInputVulgarWord == true)
                {
                    // ワードアウト
                    uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0916"));
                    yield return new WaitWhile(() => uiSystemWindow.showing == true);
                    continue;
                }

                // ワードアウトと判定する単語だった場合
                {
                    // Two rejection checks run in order: first the flag the keyboard manager
                    // raised during entry, then the master-data word list on the final text.
                    // Either shows the same message and restarts entry; the matched word written
                    // to vulgarWord is not read.
                    var vulgarWord = string.Empty;
                    if (SingletonMonoBehaviour<MasterDataManager>.instance.IsVulgarWord(inputtedText, out vulgarWord) == true)
                    {
                        // ワードアウト
                        uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0916"));
                        yield return new WaitWhile(() => uiSystemWindow.showing == true);
                        continue;
                    }
                }

                // 存在しない文字を変換する
                {
                    var resultString = string.Empty;
                    // Characters missing from the resident font are replaced and the player is
                    // told, but the text is still accepted and goes on to confirmation.
                    if (HasFontCharacter(inputtedText, out resultString) == false)
                    {
                        inputtedText = resultString;
                        // 依存文字が表示される可能性を通知する
                        uiSystemWindow.Open(SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0505"));
                        yield return new WaitWhile(() => uiSystemWindow.showing == true);
                    }
                }

                // 決定確認文
                {
                    string confirmationMessage = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0503");
                    // Trim covers all whitespace, not only the two characters stripped above. A
                    // blank result makes the confirmation show textDefault.
                    if (!inputtedText.Trim().IsNullOrEmpty())
                    {
                        // 入力してた場合はそのままでいい
                        confirmationMessage = confirmationMessage.Replace("<INPUT_TEXT_RESULT>", inputtedText);
                    }
                    else
                    {
                        // 入力していない場合は、入力対象の名前を入れる
                        confirmationMessage = confirmationMessage.Replace("<INPUT_TEXT_RESULT>", textDefault);
                    }

                    UiCommon.ShowYesNoSelectWindow(confirmationMessage);
                    // After the dialog closes, only Yes ends the loop. Any other answer repeats
                    // the whole entry step, reopening the input window with the original
                    // arguments.
                    yield return new WaitWhile(() => uiSystemSelectWindow.showing == true);
                }

                // はいを押された場合はループを抜ける、いいえの場合はもう1度入力する
                if (UiCommon.IsSelectYes())
                {
                    // 確認で誤字脱字がないため、処理を終了する
                    break;
                }
            }
        }

        /*
         * @brief 文字列に使用する文字がフォント内に存在するか
         * @param[in]   str：フォントに含まれるかチェックする文字列
         * @param[in]   result：存在する文字と存在しない文字を置き換えた文字列
         * @return  存在するフォントがある場合はtrue、わからない文字がある場合はfalse
        */
        private bool HasFontCharacter(string str, out string result)
        {
            // Walks str one character at a time. For each character the resident font lacks, it
            // removes the character at the same index in result and inserts the MNU0500 static
            // text there. Returns false if any replacement happened, with result holding the
            // substituted text; otherwise it returns true and result equals str. An empty string
            // returns true.
            result = str;
            bool res = true;
            // 1文字ずつ文字のフォントが含まれているかチェック
            for (int i = 0; i < str.Length; i++)
            {
                if (uiResident.HasFontCharacter(str[i]) == false)
                {
                    // フォントには存在しない文字、きっちり置き換えないと後の処理で問題
                    result = result.Remove(i, 1);       // もともとの文字を消す
                    result = result.Insert(i, SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0500"));   // 代理文言を請け負わせる
                    res = false;
                }
            }
            return res;
        }

        /*
         * @brief 名前入力ウィンドウで使用するデフォルト文言作成
         * @param[in]   textTypeId：StaticTextIDからくる何を入力するための文章の名称
         * @param[in]   maxLength：文字の最大値
         * @return  作成した文字列
        */
        private string CreateInputNameDescription(string textTypeId, int maxLength)
        {
            // Fills the MNU0502 template: <INPUT_TEXT_LENGTH> becomes maxLength and
            // <INPUT_TEXT_TYPE> becomes the static text for textTypeId. For example, maxLength 8
            // puts 8 in the length slot.
            string res = string.Empty;

            // 文章を組み立てる
            res = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0502");
            res = res.Replace("<INPUT_TEXT_LENGTH>", maxLength.ToString());
            res = res.Replace("<INPUT_TEXT_TYPE>", SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(textTypeId));

            return res;
        }

        /*
         * @brief キャラクターの名前を変更するようUI経由で命令する
         * @param[in]   characterId：キャラクターのID、これをベースに表示するキャラクターを決める
        */
        public void InputCharacterName(string characterId)
        {
            // Raises isInputText before starting, so it is already true on return. The coroutine
            // runs on CoroutineManager rather than on this component and clears the flag when
            // done. The other Input*Name methods follow the same pattern.
            isInputText = true;
            SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(InputCharacterNameCoroutine(characterId));
        }

        /*
         * @brief キャラクターの名前を変更するコルーチン
         * @param[in]   characterId：キャラクターのID、これをベースに表示するキャラクターを決める
        */
        private IEnumerator InputCharacterNameCoroutine(string characterId)
        {
            // The name is written back to the PlayerParameter object GetPlayerParameter returns
            // here, once entry finishes.
            PlayerParameter playerData = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(characterId);

            // 入力ウィンドウで使用する情報を生成
            string defaultName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(characterId);
            string baseName = playerData.name;
            int maxLength = UiCommon.CHARACTER_NAME_LENGTH_MAX;
            string message = CreateInputNameDescription("MNU0506", maxLength);

            // 入力コルーチンを呼び出す
            yield return InputTextCoroutine(message, defaultName, baseName, maxLength);

            // キャラクターの名前を変更する
            playerData.name = inputtedText;

            isInputText = false;
            yield break;
        }

        /*
         * @brief 機工からのキャラクターの名前を変更するようUI経由で命令する
         * @param[in]   characterId：キャラクターのID、これをベースに表示するキャラクターを決める
        */
        public void InputMachineryName(string characterId)
        {
            isInputText = true;
            SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(InputMachineryNameCoroutine(characterId));
        }

        /*
         * @brief 機工からのキャラクターの名前を変更する
         * @param[in]   characterId：キャラクターのID
         */
        private IEnumerator InputMachineryNameCoroutine(string characterId)
        {
            PlayerParameter playerData = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(characterId);
            
            // 機工を取る
            MachineryParameter machineData = playerData.machineryParameter;
            // The default name comes from the machinery's own characterId, not from the player
            // character's.
            string defaultName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(machineData.characterId);
            string baseName = machineData.name;

            // 入力ウィンドウで使用する情報を生成 
            int maxLength = UiCommon.CHARACTER_NAME_LENGTH_MAX;
            string message = CreateInputNameDescription("MNU0510", maxLength);

            // 入力コルーチンを呼び出す
            yield return InputTextCoroutine(message, defaultName, baseName, maxLength);

            // キャラクターの機工名を変更する
            machineData.name = inputtedText;

            isInputText = false;
            yield break;
        }

        /*
         * @brief 飛空船の名前を変更する
         */
        public void InputAirShipName()
        {
            isInputText = true;
            SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(InputAirShipNameCoroutine());
        }

        /*
         * @brief 飛空船の名前を変更するコルーチン
         */ 
        private IEnumerator InputAirShipNameCoroutine()
        {
            // 入力ウィンドウで使用する情報を生成
            string defaultName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName("CP_0101");
            // The airship uses a fixed id for its default name and has its own length limit.
            string baseName = SingletonMonoBehaviour<GameManager>.instance.GetAirshipName();
            int maxLength = UiCommon.AIRSHIP_NAME_LENGTH_MAX;
            string message = CreateInputNameDescription("MNU0511", maxLength);

            // 入力コルーチンを呼び出す
            yield return InputTextCoroutine(message, defaultName, baseName, maxLength);

            // 飛空船の名前を変更する
            SingletonMonoBehaviour<GameManager>.instance.SetAirshipName(inputtedText);

            isInputText = false;
            yield break;
        }

        /**
         * @brief 現在選択中の階層パッシブの名称を入力する
         */
        public void InputFloorPassiveName()
        {
            // This form targets the floor passive index currently stored in the save data.
            InputFloorPassiveName(SingletonMonoBehaviour<SaveDataManager>.instance.floorPassiveIndex);
        }

        /*
         * @brief 階層パッシブの名称を入力する
         * @param[in]   index：入力する階層パッシブのインデックス
         */ 
        public void InputFloorPassiveName(int index)
        {
            isInputText = true;
            SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(InputFloorPassiveNameCoroutine(index));
        }

        /*
         * @brief 階層パッシブの名称を入力するコルーチン
         * @param[in]   index：入力する階層パッシブのインデックス
         */
        private IEnumerator InputFloorPassiveNameCoroutine(int index)
        {
            // 入力ウィンドウで使用する情報を生成
            string defaultName = UiCommon.GetDefaultFloorPassiveListName(index);
            // Both the default and the current names come from UiCommon helpers keyed by the same
            // index.
            string baseName = UiCommon.GetFloorPassiveListName(index);
            int maxLength = UiCommon.FLOOR_PASSIVE_LIST_NAME_LENGTH_MAX;
            string message = CreateInputNameDescription("MNU0507", maxLength);

            // 入力コルーチンを呼び出す
            yield return InputTextCoroutine(message, defaultName, baseName, maxLength);

            // 階層パッシブのセーブデータを変更する
            var floorPassive = SingletonMonoBehaviour<SaveDataManager>.instance.GetFloorPassive(index);
            // The save-data entry is fetched after entry finishes, and its list name is
            // overwritten with the result.
            floorPassive.m_listName = inputtedText;

            isInputText = false;
            yield break;
        }

        /*
         * @brief アーティファクの名称を変更する
        */
        public void InputArtifactName(FieldArtifact artifact)
        {
            isInputText = true;
            SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(InputArtifactNameCoroutine(artifact));
        }

        /*
         * @brief アーティファクの名称を変更するコルーチン
         * @param[in]   artifact：名称を入力するアーティファク
         */
        private IEnumerator InputArtifactNameCoroutine(FieldArtifact artifact)
        {
            // 入力ウィンドウで使用する情報を生成
            string defaultName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(artifact.placementData.m_artifactId);
            // The default name is keyed by the artifact's master id, while the stored name is
            // keyed by its placement id; SetArtifactName writes back under the placement id.
            string baseName = SingletonMonoBehaviour<SaveDataManager>.instance.GetArtifactName(artifact.placementData.m_id);
            int maxLength = UiCommon.ARTIFACT_NAME_LENGTH_MAX;
            string message = CreateInputNameDescription("MNU0508", maxLength);

            // 入力コルーチンを呼び出す
            yield return InputTextCoroutine(message, defaultName, baseName, maxLength);

            // アーティファクの名称を変更する
            SingletonMonoBehaviour<SaveDataManager>.instance.SetArtifactName(artifact.placementData.m_id, inputtedText);

            isInputText = false;
            yield break;
        }

        /*
         * @brief スプリトナイトの名称を変更する
        */
        public void InputSpritniteName(ItemSpritniteParameter spritnite)
        {
            isInputText = true;
            SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(InputSpritniteNameCoroutine(spritnite));
        }

        /*
         * @brief スプリトナイトの名称を変更するコルーチン
         * @param[in]   spritnite：名称を入力するスプリトナイト
         */
        private IEnumerator InputSpritniteNameCoroutine(ItemSpritniteParameter spritnite)
        {

            // 入力ウィンドウで使用する情報を生成
            string defaultName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(spritnite.masterData.m_id);
            string baseName = spritnite.name;
            // An unnamed spritnite starts entry from its default name, so declining the first
            // question stores the default as its name.
            if (baseName.IsNullOrEmpty())
            {
                // 名前が未設定ならデフォルト名を使う
                baseName = defaultName;
            }
            // Spritnite and original-command entry both reuse the artifact length limit and the
            // MNU0509 description.
            int maxLength = UiCommon.ARTIFACT_NAME_LENGTH_MAX;
            string message = CreateInputNameDescription("MNU0509", maxLength);

            // 入力コルーチンを呼び出す
            yield return InputTextCoroutine(message, defaultName, baseName, maxLength);

            // スプリトナイトの名称を変更する
            spritnite.name = inputtedText;

            isInputText = false;
            yield break;
        }

        /**
         * @brief   オリジナルコマンド名の入力を行う
         */
        public void InputOriginalCommandName(string skillId)
        {
            isInputText = true;
            SingletonMonoBehaviour<CoroutineManager>.instance.StartCoroutine(InputOriginalCommandNameCoroutine(skillId));
        }

        private IEnumerator InputOriginalCommandNameCoroutine(string skillId)
        {
            // 入力ウィンドウで使用する情報を生成
            var defaultName = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(skillId);
            // Same empty-name fallback as the spritnite flow; declining stores the default name
            // under this skill id.
            var baseName = SingletonMonoBehaviour<SaveDataManager>.instance.GetOriginalCommandName(skillId);
            if (baseName.IsNullOrEmpty())
            {
                // 名前が未設定ならデフォルト名を使う
                baseName = defaultName;
            }

            var maxLength = UiCommon.ARTIFACT_NAME_LENGTH_MAX;
            var message = CreateInputNameDescription("MNU0509", maxLength);

            // 入力コルーチンを呼び出す
            yield return InputTextCoroutine(message, defaultName, baseName, maxLength);

            // コマンド名を変更する
            SingletonMonoBehaviour<SaveDataManager>.instance.SetOriginalCommandName(skillId, inputtedText);

            isInputText = false;
        }

        /**
         * @brief   現在開いているカウントダウンの回数を設定する。
         * @param[in]   count：設定する回数。
         */
        public void UiCountDownSetCount(int count)
        {
            // The countdown wrappers do nothing when no countdown window has been created, so they
            // can be called in any state.
            if (uiCountDownWindow != null)
            {
                uiCountDownWindow.SetCount(count);
            }
        }

        /**
         * @brief   現在開いているカウントダウンの回数を減らす。
         * @param[in]   sub：減らす数。
         */
        public void UiCountDownSubCount(int sub = 1)
        {
            if (uiCountDownWindow != null)
            {
                uiCountDownWindow.SubCount(sub);
            }
        }

        /**
         * @brief   現在開いているカウントダウンの時間を設定する。
         * @param[in]   seconds：カウントダウン終了秒数。
         */
        public void UiCountDownSetTime(float seconds)
        {
            if (uiCountDownWindow != null)
            {
                uiCountDownWindow.SetTime(seconds);
            }
        }


        /*
         * @brief ゲームマネージャーから各情報をUIに伝える
        */
        public void Notify(Notification notification)
        {
            // Maps game-state notifications to window changes; CampEnd, ShopEnd and notifications
            // without a case leave the UI unchanged. Optional windows are closed only after null
            // checks, but resident ones such as uiButtonHelpWindow and uiVirtualPad are used
            // directly, so this expects initialization to be complete.
            switch (notification)
            {
                case Notification.EventStart:                // ゲーム進行状況がイベント中になったことをUIに通知
                    // ヘルプ窓を閉じる
                    uiButtonHelpWindow.Close();

                    // アクセスアイコンを閉じる
                    if (uiAccessIconWindow != null)
                    {
                        uiAccessIconWindow.Close();
                    }

                    if(uiDropIconWindow != null)
                    {
                        uiDropIconWindow.Close();
                    }

                    // 機工スキルボタンを非アクティブにする
                    uiVirtualPad.SetActiveMachinerySkillButton(false);

                    // 会話中行動ボタンを開く
                    uiEnergyWindow.Close();
                    // The virtual pad switches to its event layout after the energy window closes,
                    // and the scan icons begin fading out in a separate coroutine.
                    uiVirtualPad.Open(UiVirtualPad.Type.Event);
                    FadeOutScanResultIcon();
                    break;

                case Notification.EventEnd:                  // ゲーム進行状況がイベント中から切り替わったことをUIに通知
                    // 会話中行動ボタンを切替
                    uiVirtualPad.SetActiveBacklogButton(false);
                    uiVirtualPad.SetActiveBackButton(false);
                    uiVirtualPad.SetActiveForwardButton(false);

                    // 会話UIを閉じる
                    uiTalkWindow.Close();
                    // Scan icons fade back in, and the minimap, if it exists, reopens with the
                    // state kept in the save data.
                    FadeInScanResultIcon();
                    if (uiMinimapWindow != null)
                    {
                        uiMinimapWindow.Open(SingletonMonoBehaviour<SaveDataManager>.instance.minimapState);
                    }
                    break;

                case Notification.CampStart:
                    // Camp hides the virtual pad, the minimap, the access icon and the drop icon.
                    uiVirtualPad.Close();

                    if(uiMinimapWindow != null)
                    {
                        uiMinimapWindow.Close();
                    }

                    // アクセスアイコンを閉じる
                    if (uiAccessIconWindow != null)
                    {
                        uiAccessIconWindow.Close();
                    }

                    if (uiDropIconWindow != null)
                    {
                        uiDropIconWindow.Close();
                    }
                    break;

                case Notification.CampEnd:
                    break;

                case Notification.ShopStart:
                    // Shop hides the same overlays as camp except the minimap, and also closes the
                    // button help window.
                    uiVirtualPad.Close();

                    // アクセスアイコンを閉じる
                    if (uiAccessIconWindow != null)
                    {
                        uiAccessIconWindow.Close();
                    }

                    if (uiDropIconWindow != null)
                    {
                        uiDropIconWindow.Close();
                    }

                    // ヘルプ窓を閉じる
                    uiButtonHelpWindow.Close();
                    break;

                case Notification.ShopEnd:
                    break;

                // Battle closes the field icons and opens the energy window, which the EventStart
                // case closes again.
                case Notification.BattleStart:
                    // アクセスアイコンを閉じる
                    if (uiAccessIconWindow != null)
                    {
                        uiAccessIconWindow.Close();
                    }

                    // ドロップアイコンを閉じる
                    if (uiDropIconWindow != null)
                    {
                        uiDropIconWindow.Close();
                    }

                    // エネルギーUIを開く
                    uiEnergyWindow.Open();
                    break;
            }
        }

        #region 各窓用コルーチン

        /*
         * @brief   UIの背景をぼかす
        */
        public void BackgroundBlurOn()
        {
            // Fire-and-forget wrapper. The coroutine raises the camera blur from 0 to 1 over
            // FADE_TIME, and isProcessingBlur is true while it runs.
            StartCoroutine(BackgroundBlurOnCoroutine());
        }

        public IEnumerator BackgroundBlurOnCoroutine()
        {
            // When no camera manager exists, the loop is skipped and isProcessingBlur is simply
            // lowered.
            var cameraManager = RenderManager.CameraManager;
            if (cameraManager != null)
            {
                // 効果を逐次変更していく
                RenderCameraUIBlur uiBlur = cameraManager.uiBlur;

                // 処理中に変更されないよう、ブラーの動きを停止する。
                isProcessingBlur = true;

                // 時間内に適用
                var time = 0f;
                // blurRate rises as time/FADE_TIME, capped at 1. With deltaTime 0.1 it writes 0.5
                // and then 1.
                while (time < FADE_TIME)
                {
                    time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;

                    // 処理が終わるまでぼかしの強弱を調整する
                    uiBlur.blurRate = Mathf.Min(time / FADE_TIME, 1f);

                    if (uiScanResultIconWindow != null)
                    {
                        // Scan-result icons are kept at 1 - blurRate, so they vanish as the
                        // background blurs and return as it clears.
                        uiScanResultIconWindow.SetAlpha(1f - uiBlur.blurRate);
                    }

                    yield return new WaitForEndOfFrame();
                }
            }

            // ブラー解除には、処理へ反映され始めないとおかしいのでWhileの後に解除する
            isProcessingBlur = false;

            yield break;
        }

        /*
         * @brief   UIのぼかしを解除する
        */
        public void BackgroundBlurOff()
        {
            StartCoroutine(BackgroundBlurOffCoroutine());
        }

        public IEnumerator BackgroundBlurOffCoroutine()
        {
            var cameraManager = RenderManager.CameraManager;
            if (cameraManager != null)
            {
                // 効果を逐次変更していく
                RenderCameraUIBlur uiBlur = cameraManager.uiBlur;

                // 処理中に変更されないよう、ブラーの動きを停止する。
                isProcessingBlur = true;

                // 時間内に適用
                var time = 0f;
                while (time < FADE_TIME)
                {
                    time += SingletonMonoBehaviour<GameManager>.instance.deltaTime;

                    // 処理が終わるまでぼかしの強弱を調整する
                    uiBlur.blurRate = Mathf.Max(1f - (time / FADE_TIME), 0f);

                    // Mirror of the blur-on loop: blurRate falls as 1 - time/FADE_TIME, floored at
                    // 0, and the icons rise in step.
                    if (uiScanResultIconWindow != null)
                    {
                        uiScanResultIconWindow.SetAlpha(1f - uiBlur.blurRate);
                    }

                    yield return new WaitForEndOfFrame();
                }

            }

            // ブラー解除には、処理へ反映され始めないとおかしいのでWhileの後に解除する
            isProcessingBlur = false;
            yield break;
        }

        /*
         * @brief   ショップを開くコルーチンを開始する
        */
        public void OpenShop(string shopId, string talkText, string talkerName)
        {
            // スクリプトに書くの面倒
            var talkTextList = new List<string>();
            // Wraps a single line in a list so that one-line callers share the list overload.
            talkTextList.Add(talkText);

            OpenShop(shopId, talkTextList, talkerName);
        }

        public void OpenShop(string shopId, List<string> talkTextList, string talkerName)
        {
            StartCoroutine(OpenShopCoroutine(shopId, talkTextList, talkerName));
        }

        private IEnumerator OpenShopCoroutine(string shopId, List<string> talkTextList, string talkerName)
        {
            // The talk window is told not to close on input, and its end-of-message state, not its
            // closing, gates the next step, so it stays up while the shop loads.
            isOpeningShop = true;
            uiTalkWindow.isDisableCloseByInput = true;
            // 店主の話し始め
            uiTalkWindow.Open(talkTextList, talkerName);
            yield return new WaitWhile(() => uiTalkWindow.isEndMessage == false);

            // ショップを開く
            yield return CreateShopWindow(shopId);

            // The shop name window opens after the shop window has been created and opened, and
            // then the flag drops.
            uiShopNameWindow.Open(shopId);
            isOpeningShop = false;
        }

        /*
         * @brief   ダンジョンメニューを開くコルーチンを開始する
        */
        public void OpenDungeonMenu(string talkText, string talkerName)
        {
            // スクリプトに書くの面倒
            var talkTextList = new List<string>();
            talkTextList.Add(talkText);

            OpenDungeonMenu(talkTextList, talkerName);
        }

        public void OpenDungeonMenu(List<string> talkTextList, string talkerName)
        {
            StartCoroutine(OpenDungeonMenuCoroutine(talkTextList, talkerName));
        }

        private IEnumerator OpenDungeonMenuCoroutine(List<string> talkTextList, string talkerName)
        {
            // Same sequence as the shop: lock the talk window, wait for the end of its message,
            // then create and open the dungeon menu.
            isOpeningDungeonMenu = true;
            uiTalkWindow.isDisableCloseByInput = true;

            uiTalkWindow.Open(talkTextList, talkerName);
            yield return new WaitWhile(() => uiTalkWindow.isEndMessage == false);

            yield return CreateDungeonMenuWindow();
            isOpeningDungeonMenu = false;
        }

        /*
         * @brief   コロシアムメニューを開くコルーチンを開始する
        */
        public void OpenColosseum(string talkText, string talkerName)
        {
            // スクリプトに書くの面倒
            var talkTextList = new List<string>();
            talkTextList.Add(talkText);

            OpenColosseum(talkTextList, talkerName);
        }

        public void OpenColosseum(List<string> talkTextList, string talkerName)
        {
            StartCoroutine(OpenColosseumCoroutine(talkTextList, talkerName));
        }

        private IEnumerator OpenColosseumCoroutine(List<string> talkTextList, string talkerName)
        {
            // Unlike the shop and dungeon flows, the talk window is not locked, and the wait is
            // for it to stop showing, so the colosseum opens only after the talk window has
            // closed.
            isOpeningColosseum = true;
            uiTalkWindow.Open(talkTextList, talkerName);
            yield return new WaitWhile(() => uiTalkWindow.showing == true);

            // コロシアムを開く
            yield return CreateColosseumWindow();
            isOpeningColosseum = false;
        }

        #endregion

        #region 入力の取得関連
        /// <summary>
        /// Fixed priority for button reads. GetInputButton scans this array from front to back, so
        /// an earlier entry wins when several buttons are active.
        /// </summary>
        private readonly static KeyConfig[] CHECK_KEY_ORDER = { KeyConfig.Start,    // 開始
                                                            KeyConfig.Circle,       // 〇
                                                            KeyConfig.Cross,        // ×
                                                            KeyConfig.Triangle,     // △
                                                            KeyConfig.Square,       // ▢
                                                            KeyConfig.L1,           // L1
                                                            KeyConfig.R1,           // R1
                                                            KeyConfig.L2,           // L2
                                                            KeyConfig.R2 };         // R2

        /*
         * @brief   入力があったボタンを1つを取得する
         * @param[in]   checkRepeat：リピート入力チェックをするかどうかを判断するフラグ
         * @return  入力があったボタン
        */
        private KeyConfig GetInputButton(bool checkRepeat)
        {
            // CHECK_KEY_ORDERの最初に入力があるかを取得する
            // これは、入力があった時点で脱出してしまうと、優位ボタンで設定したボタンより後に存在するボタンにしか入力できないから
            // 先に同時押しかどうかをチェックする
            var pressedButtonIndex = -1;
            // The first pass finds the highest-priority button that GameManager reports as
            // repeat-held. With checkRepeat that button is the answer; otherwise its index is kept
            // for the simultaneous-press test.
            for (var i = 0; i < CHECK_KEY_ORDER.Length; ++i)
            {
                if (SingletonMonoBehaviour<GameManager>.instance.IsRepeatButton(CHECK_KEY_ORDER[i]))
                {
                    if (checkRepeat)
                    {
                        return CHECK_KEY_ORDER[i];
                    }
                    pressedButtonIndex = i;
                    break;
                }
            }

            // The second pass finds the highest-priority fresh press. For example, with Circle
            // held at index 1 and Cross newly pressed at index 2, 2 is greater than 1, so the
            // result is Max. A new Start press at index 0 with Circle held returns Start.
            for (var i = 0; i < CHECK_KEY_ORDER.Length; ++i)
            {
                if (SingletonMonoBehaviour<GameManager>.instance.IsInputButton(CHECK_KEY_ORDER[i]))
                {
                    if (pressedButtonIndex >= 0 && i > pressedButtonIndex)
                    {
                        // 同時押しだから無視
                        return KeyConfig.Max;
                    }

                    return CHECK_KEY_ORDER[i];
                }
            }

            // KeyConfig.Max is the value for no usable button.
            return KeyConfig.Max;
        }

        /*
         * @brief   入力スティックによるキーの割り振りを取得する
         * @return  入力があった方向
        */
        public UiCommon.InputType GetInputStick()
        {
            // Classifies the current input into one UiCommon.InputType with a fixed priority:
            // buttons first, then the left stick, the right stick and the D-pad, telling fresh
            // presses apart from repeats.
            var inputDevice = SingletonMonoBehaviour<InputDeviceManager>.instance;

            var resInput = UiCommon.InputType.InputInvalid;

            // キー入力が正常な場合は、キー入力で大丈夫
            {
                var pressedKey = GetInputButton(true);
                // Any repeat-held button ends the search. L1, L2, R1 and R2 map to their Input or
                // Repeat type depending on the device's fresh-press flag. Any other button returns
                // InputInvalid, so a held face button masks stick and D-pad input.
                if (pressedKey != KeyConfig.Max)
                {
                    switch (pressedKey)
                    {
                        case KeyConfig.L1:
                            return inputDevice.isInputL1 ? UiCommon.InputType.InputL1 : UiCommon.InputType.RepeatL1;
                        case KeyConfig.L2:
                            return inputDevice.isInputL2 ? UiCommon.InputType.InputL2 : UiCommon.InputType.RepeatL2;
                        case KeyConfig.R1:
                            return inputDevice.isInputR1 ? UiCommon.InputType.InputR1 : UiCommon.InputType.RepeatR1;
                        case KeyConfig.R2:
                            return inputDevice.isInputR2 ? UiCommon.InputType.InputR2 : UiCommon.InputType.RepeatR2;
                    }

                    return resInput;
                }
            }

            // リピートチェックを取得しておく為に、判定処理が通らなかった場合でもデバイスの取得をしておく
            var isRepeatUpL = inputDevice.CheckLeftStick(InputDeviceManager.Joystick.InputUp);
            // All repeat queries run before any branch, so every direction's check executes on
            // each call that gets this far, whichever source wins.
            var isRepeatDownL = inputDevice.CheckLeftStick(InputDeviceManager.Joystick.InputDown);
            var isRepeatLeftL = inputDevice.CheckLeftStick(InputDeviceManager.Joystick.InputLeft);
            var isRepeatRightL = inputDevice.CheckLeftStick(InputDeviceManager.Joystick.InputRight);
            var isRepeatUpR = inputDevice.CheckRightStick(InputDeviceManager.Joystick.InputUp);
            var isRepeatDownR = inputDevice.CheckRightStick(InputDeviceManager.Joystick.InputDown);
            var isRepeatLeftR = inputDevice.CheckRightStick(InputDeviceManager.Joystick.InputLeft);
            var isRepeatRightR = inputDevice.CheckRightStick(InputDeviceManager.Joystick.InputRight);
            var isRepeatDpadUp = inputDevice.isRepeatDpadUp;
            var isRepeatDpadDown = inputDevice.isRepeatDpadDown;
            var isRepeatDpadLeft = inputDevice.isRepeatDpadLeft;
            var isRepeatDpadRight = inputDevice.isRepeatDpadRight;

            // 左スティック
            var isVertical = Mathf.Abs(inputDevice.inputLeftHorizontal) <= Mathf.Abs(inputDevice.inputLeftVertical);
            // The dominant axis decides which pair is examined, and ties, including an idle stick,
            // go to vertical. For example, horizontal 0.3 and vertical -0.6 examines up and down
            // only. Within the pair a fresh press beats a repeat, and up beats down.
            if (isVertical)
            {
                if (inputDevice.CheckLeftStick(InputDeviceManager.Joystick.NowInputUp))
                {
                    resInput = UiCommon.InputType.InputUpLStick;
                }
                else if (isRepeatUpL)
                {
                    resInput = UiCommon.InputType.RepeatUpLStick;
                }
                else if (inputDevice.CheckLeftStick(InputDeviceManager.Joystick.NowInputDown))
                {
                    resInput = UiCommon.InputType.InputDownLStick;
                }
                else if (isRepeatDownL)
                {
                    resInput = UiCommon.InputType.RepeatDownLStick;
                }
            }
            else
            {
                if (inputDevice.CheckLeftStick(InputDeviceManager.Joystick.NowInputLeft))
                {
                    resInput = UiCommon.InputType.InputLeftLStick;
                }
                else if (isRepeatLeftL)
                {
                    resInput = UiCommon.InputType.RepeatLeftLStick;
                }
                else if (inputDevice.CheckLeftStick(InputDeviceManager.Joystick.NowInputRight))
                {
                    resInput = UiCommon.InputType.InputRightLStick;
                }
                else if (isRepeatRightL)
                {
                    resInput = UiCommon.InputType.RepeatRightLStick;
                }
            }

            // A left-stick result returns at once, so the right stick and D-pad are read only when
            // the left stick produced nothing.
            if (resInput != UiCommon.InputType.InputInvalid)
            {
                return resInput;
            }

            // 右スティック
            isVertical = Mathf.Abs(inputDevice.inputRightHorizontal) <= Mathf.Abs(inputDevice.inputRightVertical);
            // The right stick follows the same dominant-axis and press-before-repeat rules.
            if (isVertical)
            {
                if (inputDevice.CheckRightStick(InputDeviceManager.Joystick.NowInputUp))
                {
                    resInput = UiCommon.InputType.InputUpRStick;
                }
                else if (isRepeatUpR)
                {
                    resInput = UiCommon.InputType.RepeatUpRStick;
                }
                else if (inputDevice.CheckRightStick(InputDeviceManager.Joystick.NowInputDown))
                {
                    resInput = UiCommon.InputType.InputDownRStick;
                }
                else if (isRepeatDownR)
                {
                    resInput = UiCommon.InputType.RepeatDownRStick;
                }
            }
            else
            {
                if (inputDevice.CheckRightStick(InputDeviceManager.Joystick.NowInputLeft))
                {
                    resInput = UiCommon.InputType.InputLeftRStick;
                }
                else if (isRepeatLeftR)
                {
                    resInput = UiCommon.InputType.RepeatLeftRStick;
                }
                else if (inputDevice.CheckRightStick(InputDeviceManager.Joystick.NowInputRight))
                {
                    resInput = UiCommon.InputType.InputRightRStick;
                }
                else if (isRepeatRightR)
                {
                    resInput = UiCommon.InputType.RepeatRightRStick;
                }
            }

            if (resInput != UiCommon.InputType.InputInvalid)
            {
                return resInput;
            }

            // D-Pad
            if (inputDevice.isInputDpadUp)
            {
                resInput = UiCommon.InputType.InputUpDPad;
            }
            else if (isRepeatDpadUp)
            {
                resInput = UiCommon.InputType.RepeatUpDPad;
            }
            else if (inputDevice.isInputDpadDown)
            {
                resInput = UiCommon.InputType.InputDownDPad;
            }
            else if (isRepeatDpadDown)
            {
                resInput = UiCommon.InputType.RepeatDownDPad;
            }
            else if (inputDevice.isInputDpadLeft)
            {
                resInput = UiCommon.InputType.InputLeftDPad;
            }
            else if (isRepeatDpadLeft)
            {
                resInput = UiCommon.InputType.RepeatLeftDPad;
            }
            else if (inputDevice.isInputDpadRight)
            {
                resInput = UiCommon.InputType.InputRightDPad;
            }
            else if (isRepeatDpadRight)
            {
                resInput = UiCommon.InputType.RepeatRightDPad;
            }

            // The D-pad order is up, down, left, right, with a fresh press before a repeat for
            // each. With no input anywhere, the result stays InputInvalid.
            return resInput;
        }

        /*
         * @brief   指定したボタンが、入力されているか
         * @param[in]   key：指定するボタン
         * @return  入力されているならTrue
        */
        public bool IsInputButton(KeyConfig key)
        {
            // Matches only the single button GetInputButton(false) picks. A press of this key is
            // ignored when a higher-priority key is pressed, or when a held key sits earlier in
            // CHECK_KEY_ORDER.
            var resKey = GetInputButton(false);
            return resKey == key;
        }

        /*
         * @brief   指定したボタンが、リピート入力で入力されているか
         * @param[in]   key：指定するボタン
         * @return  入力がされているならTrue
        */
        public bool IsRepeatButton(KeyConfig key)
        {
            // True only when this key is the highest-priority repeat-held button.
            var resKey = GetInputButton(true);
            return resKey == key;
        }

        #endregion

        /*
         * @brief   UIを閉じる。(終了したコルーチンは、時間差で消去・非アクティブ化する。)
         */
        public IEnumerator CloseCoroutine()
        {
            // 初期化前に終了処理が入ったら開いていないから、処理を実行する必要はない
            if (isInitialized == false)
            {
                yield break;
            }

            // Closes twenty-two resident windows in one frame, then waits for the twenty that
            // isClosing watches to stop showing. uiButtonHelpWindow and uiExitWindow are closed
            // but not waited on.
            uiMachinerySkillWindow.Close();
            uiEnergyWindow.Close();
            uiTalkWindow.Close();
            uiAnnounceWindow.Close();
            uiLocationNameWindow.Close();
            uiCampMenuWindow.Close();
            uiShopNameWindow.Close();
            uiItemSelectWindow.Close();
            uiBattleWindow.Close();
            uiBattlePauseWindow.Close();
            uiBattleResultWindow.Close();
            uiBattleSublimationWindow.Close();
            uiTextInputWindow.Close();
            uiSystemWindow.Close();
            uiSystemSelectWindow.Close();
            uiNarrationWindow.Close();
            uiSaveLoadWindow.Close();
            uiSaveProgressWindow.Close();
            uiButtonHelpWindow.Close();
            uiAccessIconWindow.Close();
            uiMenuTitleWindow.Close();
            uiExitWindow.Close();

            // WaitWhile polls isClosing each frame, so if a listed window never stops showing,
            // this coroutine does not finish.
            yield return new WaitWhile(() => isClosing == true);

            yield break;
        }

    }
}
