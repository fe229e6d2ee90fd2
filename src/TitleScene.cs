/*
 * Builds the title screen and then runs its menu until a scene change is requested. OnFadeIn loads
 * the last-used save slot and starts several Create coroutines side by side. Those coroutines load
 * scenery prefabs chosen from the progress list and parent them under the game root. OnFadeIn
 * waits on the shared creatingCount until they all finish, then builds the characters and the
 * title window and records which kinds of save exist. MainLoop moves through the State machine one
 * step per frame, often with ++m_state, so the enum's declared order is part of the logic. Every
 * scenery object and character goes into m_objectList, which OnFadeOut destroys before it closes
 * windows and unloads the Title resource category.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
    /// <summary>
    /// The three BaseScene overrides are coroutines. The overloaded Create coroutines are started
    /// from OnFadeIn and report back only through creatingCount, m_objectList and, for artifacts, a
    /// callback.
    /// </summary>
    public class TitleScene : BaseScene
    {
        /// <summary>フェード時間</summary>
        private const float FADE_TIME = 0.3f;
        /// <summary>
        /// Steps of the MainLoop state machine. Many cases advance with ++m_state, so each Start,
        /// middle and End member must keep its declared order. For example, UiOpenStart + 1 is
        /// UiOpen and NewGameDifficultyEnd + 1 is NewGameVoiceStart. Inserting or reordering a
        /// member changes which step runs next.
        /// </summary>
        private enum State
        {
            UiOpenStart,
            UiOpen,
            SelectStart,
            Select,
            NewGameTrialStart,
            NewGameTrial,
            NewGameTrialEnd,
            NewGameStart,
            NewGame,
            NewGameDifficultyStart,
            NewGameDifficulty,
            NewGameDifficultyEnd,
            NewGameVoiceStart,
            NewGameVoice,
            NewGameVoiceEnd,
            NewGameEnd,
            LoadGameStart,
            LoadGame,
            LoadGameEnd,
            ContinueStart,
            Continue,
            ContinueEnd,
        }
        /// <summary>オブジェクトリスト</summary>
        private List<TitleObject> m_objectList = new List<TitleObject>(4);
        /// <summary>タイトルウィンドウ</summary>
        private UiTitleWindow m_uiTitleWindow;
        /// <summary>
        /// True when the save interface counts at least one save. It is passed to the title
        /// window's Open and makes LoadGame the initial cursor when the quick save is not the
        /// newest.
        /// </summary>
        private bool m_saveDataExist;
        /// <summary>
        /// Set from QuickSaveExist in OnFadeIn and passed to the title window's Open together with
        /// m_saveDataExist.
        /// </summary>
        private bool m_quickSaveExist;
        /// <summary>
        /// Set in OnFadeIn. When this or m_transSaveBroken is true, choosing New Game first asks
        /// about the transferred data.
        /// </summary>
        private bool m_transSaveExist;
        /// <summary>
        /// When true, answering yes to the transfer prompt only shows a message and returns to the
        /// normal new game confirmation.
        /// </summary>
        private bool m_transSaveBroken;
        /// <summary>
        /// Button the title window opens with, chosen in OnFadeIn from the quick save and save
        /// counts.
        /// </summary>
        private UiTitleWindow.buttonType m_setCursor;
        /// <summary>
        /// Starts at UiOpenStart, the enum's first member and its default value, so MainLoop begins
        /// by opening the title window.
        /// </summary>
        private State m_state;
        /// <summary>
        /// Count of Create coroutines still loading. Each one increments it just before its first
        /// load and decrements it at its end, and OnFadeIn waits until it reaches zero. Every early
        /// yield break sits before the increment, so a Create that stops early never leaves the
        /// count raised.
        /// </summary>
        private int creatingCount
        {
            get;
            set;
        }

        #region BaseScene

        public override IEnumerator OnFadeIn()
        {
            // Only compared with QuickSaveExist() below; because it is true, m_quickSaveExist just
            // takes that call's result.
            bool bQuickSave = true;

            //TitleScene初期生成
            {
                //BGMの再生
                SoundManager.instance.PlayBgm(GameManager.instance.GetDefaultTitleBgmId());
                // Paired with RenderManager.TerminateTitleScene in OnFadeOut.
                RenderManager.InitializeTitleScene();

                //セーブデータの初期化
                SaveDataManager.instance.Initialize();
                // StartProcess and EndProcess bracket this use of the save interface. A second
                // pair further down covers the save count and quick save queries.
                SaveDataManager.instance.saveDataInterface.StartProcess();
                {
                    // A negative slot number means there is no last slot. Loading is then skipped
                    // and SaveDataManager keeps whatever Initialize set up.
                    int lastSaveSlotNumber = SaveDataManager.instance.saveDataInterface.GetLastSaveSlotNumber();
                    if (0 <= lastSaveSlotNumber)
                    {
                        SaveDataManager.instance.saveDataInterface.Load(lastSaveSlotNumber);
                        // Load completes over later frames. This loop yields one frame at a time
                        // while processState is Busy, then calls ResetState before the loaded
                        // bytes are fetched.
                        while (true)
                        {
                            if (SaveDataManager.instance.saveDataInterface.processState != SaveDataInterface.ProcessState.Busy)
                            {
                                SaveDataManager.instance.saveDataInterface.ResetState();
                                break;
                            }
                            yield return null;
                        }
                        byte[] loadedData;
                        // The bytes go to SaveDataManager.Load before anything below reads lost
                        // points or player parameters from SaveDataManager.
                        SaveDataManager.instance.saveDataInterface.GetLoadedData(out loadedData);
                        SaveDataManager.instance.Load(ref loadedData, true);
                    }
                }
                SaveDataManager.instance.saveDataInterface.EndProcess();

                //ゲーム設定の初期化(セーブスロットから戻ったときにID指定で廃止されたものを除外している)
                SaveDataManager.instance.InitializeConfig();

                //進行度状態のリストを取得
                List<int> progressList = TitleDataManager.GetProgressList(MasterDataManager.instance.GetTitleProgressData());

                //山の生成
                StartCoroutine(Create(progressList));

                //地面と船の情報生成
                MstTitleTerrainData.Param titleTerrainData = TitleDataManager.GetTerrainData(MasterDataManager.instance.GetTitleTerrainData());
                MstTitleShipData.Param titleShipData = TitleDataManager.GetShipData(MasterDataManager.instance.GetTitleShipData());
                // None of these Create coroutines is waited on here. Each runs up to its first
                // load and then continues alongside the others while this method goes on.
                StartCoroutine(Create(progressList, titleTerrainData, titleShipData));

                //管理するロストポイントのリストを取得し、それに関連するデータを取得して設置
                MstArtifactData.Param[] createArtifactData = new MstArtifactData.Param[3];
                {
                    // Lost points come from the just-loaded save data, filtered by
                    // TitleDataManager. They decide which artifacts are placed and are filled into
                    // createArtifactData.
                    List<SaveDataManager.LostPoint> lostPointList = TitleDataManager.GetLostPointList(SaveDataManager.instance.GetLostPointList(true));

                    MstTitleArtifactData.Param titleArtifactData = TitleDataManager.GetArtifactData(MasterDataManager.instance.GetTitleArtifactData());
                    // The artifact coroutine calls this callback synchronously, before its first
                    // yield, once for each lost point that has artifact data. It passes the
                    // point's index in the list before sorting. Only indices 0 to 2 are stored, so
                    // createArtifactData is already filled when StartCoroutine returns, and slots
                    // without data stay null.
                    StartCoroutine(Create(progressList, lostPointList, titleArtifactData, (int index, MstArtifactData.Param artifactData) => {
                        //0未満のものは処理しない
                        if (index < 0 || index >= createArtifactData.Length) { return; }
                        //データの設定
                        createArtifactData[index] = artifactData;
                    }));
                }

                //飛行艇生成
                {
                    MstTitleAirshipData.Param titleAirshipData = TitleDataManager.GetAirshipData(MasterDataManager.instance.GetTitleAirshipData());
                    // The airship type and position depend on the progress list; nothing is built
                    // when no airship progress is present.
                    StartCoroutine(Create(progressList, titleAirshipData));
                }

                //ライヴァンの月生成
                {
                    MstTitleMoonData.Param titleMoonData = TitleDataManager.GetMoonData(MasterDataManager.instance.GetTitleMoonData());
                    // The moon model is switched by progress entries, with the default graphic
                    // used when none match.
                    StartCoroutine(Create(progressList, titleMoonData));
                }

                //ダミーの生成
                {
                    MstTitleSkyData.Param titleSkyData = TitleDataManager.GetSkyData(MasterDataManager.instance.GetTitleSkyData());
                    // This is the last parallel start. By this point every running Create has
                    // already raised creatingCount, because StartCoroutine runs each one up to its
                    // first yield. The wait that follows therefore cannot end before all of them
                    // finish.
                    StartCoroutine(Create(progressList, titleSkyData));
                }

                //生成が終わるまで待つ
                yield return new WaitWhile(() => { return creatingCount > 0; });

                //キャラクター情報生成
                MstTitleCharacterData.Param titleCharacterData = TitleDataManager.GetCharacterData(MasterDataManager.instance.GetTitleCharacterData(), createArtifactData);
                // Characters are built only after the scenery, and this call is awaited directly.
                // Their data was chosen with createArtifactData, which the artifact coroutine
                // filled when it was started.
                yield return StartCoroutine(Create(progressList, titleCharacterData));

                //タイトルメニュー生成
                GameObject goTitleWindow = null;
                // The window is loaded and created under the Back UI root. The callback hands over
                // the new GameObject, and its UiTitleWindow component is read once the coroutine
                // has completed.
                yield return StartCoroutine(UiManager.instance.LoadAndCreateUnderUiRootFromSceneCoroutine("UiTitleWindow", UiRootType.Back, (GameObject goUi) => {
                    goTitleWindow = goUi;
                }));
                m_uiTitleWindow = goTitleWindow.GetComponent<UiTitleWindow>();
            }
            // Cursor rule: a newest quick save beats other saves. With two saves and the quick
            // save newest, the cursor starts on Continue. With saves but an older quick save, it
            // starts on LoadGame, and with no saves, on NewGame.
            SaveDataManager.instance.saveDataInterface.StartProcess();
            //セーブデータ有無
            m_saveDataExist = SaveDataManager.instance.saveDataInterface.GetSaveDataCount() > 0;
            //クイックセーブデータ有無
            m_quickSaveExist = SaveDataManager.instance.saveDataInterface.QuickSaveExist() == bQuickSave;
            //つづける or はじめから or つづきから で選択状態を設定する
            if (SaveDataManager.instance.saveDataInterface.QuickSaveThisNew())
            {
                //クイックセーブが最新なら
                m_setCursor = UiTitleWindow.buttonType.Continue;
            }
            else if (m_saveDataExist)
            {
                //セーブデータが1つでもあるなら
                m_setCursor = UiTitleWindow.buttonType.LoadGame;
            }
            else
            {
                //セーブデータが無い
                m_setCursor = UiTitleWindow.buttonType.NewGame;
            }
            // The transfer queries below run after EndProcess and only feed the two flags that
            // route New Game.
            SaveDataManager.instance.saveDataInterface.EndProcess();
            //引き継ぎセーブ有無
            m_transSaveExist = SaveDataManager.instance.saveDataInterface.IsExistTransferringData();
            // Read separately from the existence flag, so a broken transfer is still known and can
            // route New Game through the transfer prompt.
            m_transSaveBroken = SaveDataManager.instance.saveDataInterface.IsTransferringDataBroken();

            //セーブロードUIの表示順序を変更
            UiManager.instance.SetOrderToBackThanOther(m_uiTitleWindow, UiManager.instance.uiSaveLoadWindow);

            // The camp menu window is hidden while the title is shown.
            UiManager.instance.uiCampMenuWindow.SetActive(false);
            
            //カメラの設定
            MainCameraManager.instance.SetTitleParameter();

            // This window is opened by the NewGameDifficulty steps and deleted in OnFadeOut.
            yield return StartCoroutine(UiManager.instance.CreateDifficultySelectWindow());

            // One more frame passes before OnFadeIn ends.
            yield return null;
        }
        /// <summary>
        /// Runs one state step per frame until GameManager reports a scene change or NewGameEnd
        /// ends the coroutine.
        /// </summary>
        public override IEnumerator MainLoop()
        {
            // The fade time and fade wait set here are undone by ResetFadeTime and
            // SetFadeWait(false) in OnFadeOut.
            SceneChangeManager.instance.SetFadeTime(FADE_TIME);
            SceneChangeManager.instance.SetFadeWait(true);
            // The scene change check runs first each frame. The idle End states, such as
            // NewGameTrialEnd, LoadGameEnd and ContinueEnd, keep the loop yielding until that
            // check returns true.
            while (true)
            {
                if (GameManager.instance.IsChangeScene()) { break; }
                switch (m_state)
                {
                case State.UiOpenStart:
                    {
                        // Update events are disabled right after opening, so menu input is ignored
                        // until SelectStart re-enables them after the opening animation.
                        m_uiTitleWindow.Open(m_saveDataExist, m_quickSaveExist, m_setCursor);
                        m_uiTitleWindow.DisableUpdateEvent();

                        ++m_state;
                    }
                    break;
                case State.UiOpen:
                    {
                        // The finished check runs before the skip input. A skip made this frame is
                        // therefore only seen as finished on the next frame.
                        if (!m_uiTitleWindow.isPlayAnimation)
                        {
                            ++m_state;
                        }
                        if (GameManager.instance.IsInputButton(KeyConfig.Circle))
                        {
                            m_uiTitleWindow.OpenAnimationSkip();
                        }
                    }
                    break;
                case State.SelectStart:
                    {
                        // Input is turned back on here. This step is also the return point from
                        // every cancelled choice, so the window's events are enabled again each
                        // time.
                        m_uiTitleWindow.EnableUpdateEvent();
                        m_uiTitleWindow.ResetAnimation();

                        ++m_state;
                    }
                    break;
                case State.Select:
                    {
                        // At most one choice is handled per frame, in the order NewGame, LoadGame,
                        // Continue. Update events are disabled before leaving, so no further
                        // clicks are read during the dialogs.
                        if (m_uiTitleWindow.isClickedNewGame)
                        {
                            m_uiTitleWindow.DisableUpdateEvent();

                            // A broken transfer also goes to the transfer prompt. If the player
                            // answers yes, the broken message is shown there instead of loading.
                            if (m_transSaveExist || m_transSaveBroken)
                            {
                                m_state = State.NewGameTrialStart;
                            }
                            else
                            {
                                m_state = State.NewGameStart;
                            }
                        }
                        else if (m_uiTitleWindow.isClickedLoadGame)
                        {
                            m_uiTitleWindow.DisableUpdateEvent();

                            m_state = State.LoadGameStart;
                        }
                        else if (m_uiTitleWindow.isClickedContinue)
                        {
                            m_uiTitleWindow.DisableUpdateEvent();

                            m_state = State.ContinueStart;
                        }
                    }
                    break;
                #region NewGame-Trial
                case State.NewGameTrialStart:
                    {
                        //トライアルを開始するかどうか
                        UiCommon.ShowYesNoSelectWindow(MasterDataManager.instance.GetStaticTextData("MNU0804"), 0, true, 0);

                        // The next step waits for the yes/no window that was just shown.
                        ++m_state;
                    }
                    break;
                case State.NewGameTrial:
                    {
                        // This break leaves only the switch. The loop still yields and checks
                        // again next frame.
                        if (UiCommon.IsYesNoSelectWindowShowing()) { break; }

                        // No goes on to the normal new game confirmation rather than back to the
                        // title menu.
                        if (UiCommon.IsSelectNo())
                        {
                            //セーブデータ初期の選択に戻る
                            m_state = State.NewGameStart;
                        }
                        else
                        {
                            //トライアルに戻るボタン
                            if (m_transSaveBroken)
                            {
                                //破損している
                                UiManager.instance.uiSystemWindow.Open(MasterDataManager.instance.GetStaticTextData("MNU0918"));
                                // A yield inside the switch holds the whole MainLoop until the
                                // system window closes.
                                yield return new WaitWhile(() => { return UiManager.instance.uiSystemWindow.showing == true; });
                                m_state = State.NewGameStart;
                            }
                            else
                            {
                                //トライアルを読み込む
                                bool isError = false;
                                // The first argument is null, and the second is called on error
                                // and sets isError. Completion of the flow is awaited before the
                                // flag is read.
                                yield return StartCoroutine(UiCommon.TransferringLoadFlow(null, () =>
                                {
                                    isError = true;
                                }));
                                if (isError)
                                {
                                    // The broken state is queried again after the failed load, to
                                    // pick which message to show. Both messages return to
                                    // NewGameStart.
                                    if (SaveDataManager.instance.saveDataInterface.IsTransferringDataBroken())
                                    {
                                        //セーブデータは破損していた
                                        UiManager.instance.uiSystemWindow.Open(MasterDataManager.instance.GetStaticTextData("MNU0918"));
                                        yield return new WaitWhile(() => { return UiManager.instance.uiSystemWindow.showing == true; });
                                    }
                                    else
                                    {
                                        //ロードが失敗した
                                        UiManager.instance.uiSystemWindow.Open(MasterDataManager.instance.GetStaticTextData("MNU0905"));
                                        yield return new WaitWhile(() => { return UiManager.instance.uiSystemWindow.showing == true; });
                                    }
                                    //セーブデータ初期の選択に戻る
                                    m_state = State.NewGameStart;
                                    // Leaves the switch, so the assignment to NewGameTrialEnd is
                                    // skipped.
                                    break;
                                }
                                m_state = State.NewGameTrialEnd;
                            }
                        }
                    }
                    break;
                // Nothing happens here. The loop keeps yielding in this state until IsChangeScene
                // returns true.
                case State.NewGameTrialEnd:
                    {
                        break;
                    }
                #endregion NewGame-Trial
                #region NewGame
                case State.NewGameStart:
                    {
                        //ニューゲームを本当に開始するか
                        UiCommon.ShowYesNoSelectWindow(MasterDataManager.instance.GetStaticTextData("MNU0800"), 0, true, 0);

                        // Moves to NewGame, which waits for the answer.
                        ++m_state;
                    }
                    break;
                case State.NewGame:
                    {
                        if (UiCommon.IsYesNoSelectWindowShowing()) { break; }

                        // No returns to SelectStart. Yes calls SaveDataManager.Initialize, which
                        // undoes the slot loaded in OnFadeIn, before difficulty selection.
                        if (UiCommon.IsSelectNo())
                        {
                            //タイトルの選択に戻る
                            m_state = State.SelectStart;
                        }
                        else
                        {
                            //セーブスロットの初期化
                            SaveDataManager.instance.Initialize();

                            //難易度選択
                            m_state = State.NewGameDifficultyStart;
                        }
                    }
                    break;
                case State.NewGameDifficultyStart:
                    {
                        // The window was created in OnFadeIn by CreateDifficultySelectWindow.
                        UiManager.instance.uiDifficultySelectWindow.Open();

                        ++m_state;
                    }
                    break;
                case State.NewGameDifficulty:
                    {
                        // While the window is showing, the break leaves the switch and the check
                        // repeats next frame.
                        if (UiManager.instance.uiDifficultySelectWindow.showing)
                        {
                            break;
                        }

                        // Cancel goes back to NewGameStart, so the confirmation is asked again and
                        // a yes runs Initialize again.
                        if (UiManager.instance.uiDifficultySelectWindow.isCancelInput)
                        {
                            //戻る
                            m_state = State.NewGameStart;
                        }
                        else
                        {
                            ++m_state;
                        }
                    }
                    break;
                case State.NewGameDifficultyEnd:
                    {
                        // Nothing to do here; it only passes on to the voice prompt.
                        ++m_state;
                    }
                    break;
                case State.NewGameVoiceStart:
                    {
                        //ボイスを再生するか
                        UiCommon.ShowYesNoSelectWindow(MasterDataManager.instance.GetStaticTextData("MNU0803"), 1, true, 0);

                        // Moves to NewGameVoice, which waits for the answer.
                        ++m_state;
                    }
                    break;
                case State.NewGameVoice:
                    {
                        if (UiCommon.IsYesNoSelectWindowShowing()) { break; }
                        
                        // Cancel reopens difficulty selection. Any other answer that is not Yes
                        // sets the voice volume to zero, and Yes leaves the volume as it is.
                        if (UiCommon.IsSelectCancel())
                        {
                            //難易度選択
                            m_state = State.NewGameDifficultyStart;
                        }
                        else
                        {
                            if (!UiCommon.IsSelectYes())
                            {
                                SaveDataManager.instance.SetVoiceVolume(0.0f);
                            }

                            m_state = State.NewGameVoiceEnd;
                        }
                    }
                    break;
                case State.NewGameVoiceEnd:
                    {
                        // This step just passes on to NewGameEnd.
                        m_state = State.NewGameEnd;
                    }
                    break;
                case State.NewGameEnd:
                    {
                        //パーティ情報の初期値をセット
                        InitialPartyInfo();
                        // The same number is passed to GetGameFlowData in InitialPartyInfo, which
                        // has already run at this point.
                        SaveDataManager.instance.scenarioProgress = 100010;

                        EventManager.instance.disablePartyInOutNotify = true;

                        //メカにんエナジーをMaxにする
                        GameManager.instance.SetMachineryEnergy(GameManager.instance.GetMachineryEnergyMax());

                        //ゲーム開始
                        SceneChangeManager.instance.ChangeScene("ma_0105_01_N", SceneChangeManager.Scene.Main, SceneChangeManager.FadeType.Black, true);
                        // MainLoop ends right after the scene change is requested, so no further
                        // state steps run.
                        yield break;
                    }
                #endregion NewGame

                #region LoadGame
                case State.LoadGameStart:
                    {
                        // The save/load window was placed behind the title window in OnFadeIn, and
                        // OnFadeOut closes it.
                        UiManager.instance.uiSaveLoadWindow.Open(UiSaveLoadWindow.Type.Load, true, false);

                        ++m_state;
                    }
                    break;
                case State.LoadGame:
                    {
                        if (UiManager.instance.uiSaveLoadWindow.showing) { break; }

                        // A negative selectIndex means the window closed without a slot chosen, so
                        // the title menu is reopened. Otherwise LoadGameEnd idles until the scene
                        // changes.
                        if (UiManager.instance.uiSaveLoadWindow.selectIndex < 0)
                        {
                            m_state = State.SelectStart;
                        }
                        else
                        {
                            ++m_state;
                        }
                    }
                    break;
                case State.LoadGameEnd:
                    {
                        break;
                    }
                #endregion LoadGame

                #region Continue
                case State.ContinueStart:
                    {
                        // Same yes/no window as the other prompts. Continue then checks it for a
                        // Yes answer.
                        UiCommon.ShowYesNoSelectWindow(MasterDataManager.instance.GetStaticTextData("MNU0801"), 0, true, 0);

                        ++m_state;
                    }
                    break;
                case State.Continue:
                    {
                        if (UiCommon.IsYesNoSelectWindowShowing()) { break; }

                        // Both No and cancel count as not Yes and return to the title menu.
                        if (!UiCommon.IsSelectYes())
                        {
                            m_state = State.SelectStart;
                            break;
                        }
                        else
                        {
                            bool isError = false;
                            // Errors are reported only through the callback. On success the state
                            // advances to ContinueEnd, which idles until the scene changes.
                            yield return StartCoroutine(UiCommon.QuickLoadFlow(null, () => { isError = true; }));
                            if (isError)
                            {
                                m_state = State.SelectStart;
                                break;
                            }
                        }

                        ++m_state;
                    }
                    break;
                // Nothing happens here; the loop keeps yielding until IsChangeScene returns true.
                case State.ContinueEnd:
                    {

                        break;
                    }
                #endregion Continue
                }
                yield return null;
            }
        }
        /// <summary>
        /// Tears down what OnFadeIn and MainLoop set up. It finishes in a single step, with no
        /// frame waits.
        /// </summary>
        public override IEnumerator OnFadeOut(string nextSceneName, SceneChangeManager.Scene nextScene)
        {
            //終了処理

            //ゲームオブジェクトの破棄
            for(int i = 0; i < m_objectList.Count; ++i)
            {
                // Each entry's whole GameObject is destroyed, and the list is cleared so it holds
                // no destroyed references.
                Destroy(m_objectList[i].gameObject);
            }
            m_objectList.Clear();

            // Each of these three UI calls undoes a step from OnFadeIn or MainLoop: the save/load
            // window opened by LoadGameStart, the title window created in OnFadeIn and the
            // difficulty window created there.
            UiManager.instance.uiSaveLoadWindow.Close();
            UiManager.instance.RemoveFromUiRoot(m_uiTitleWindow.gameObject);
            UiManager.instance.DeleteDifficultySelectWindow();

            //リソース解放
            ResourcesManager.instance.UnloadCategory(ResourcesLoadCategory.Title);
            // Resources loaded under the Title category, including the character meshes and
            // weapons, are released after the objects using them are destroyed.
            RenderManager.TerminateTitleScene();

            // These two calls restore the fade settings changed at the start of MainLoop.
            SceneChangeManager.instance.ResetFadeTime();
            SceneChangeManager.instance.SetFadeWait(false);
            yield break;
        }

        #endregion BaseScene

        /// <summary>
        /// パーティ情報の初期値をセット
        /// </summary>
        private void InitialPartyInfo()
        {
            // Only the first game flow entry is used. When the list is null or empty, no player
            // parameter is changed.
            List<MstGameFlowData.Param> gameFlowDataList = MasterDataManager.instance.GetGameFlowData(100010);
            if (gameFlowDataList.IsNullOrEmpty()) { return; }
            MstGameFlowData.Param gameFlowData = gameFlowDataList[0];

            List<PlayerParameter> playerParameterList = SaveDataManager.instance.playerParameterList;
            int partyIndex = 0;
            for (int i = 0; i < playerParameterList.Count; i++)
            {
                // The loop stops at the shortest of the player list, m_cpInfo and m_cmInfo. For
                // example, with 8 players, 5 cp entries and 6 cm entries, only players 0 to 4 are
                // set.
                if (i > gameFlowData.m_cpInfo.Length - 1 || i > gameFlowData.m_cmInfo.Length - 1) { break; }
                ExcelDefine.PartyStateInfo cpInfo = (ExcelDefine.PartyStateInfo)gameFlowData.m_cpInfo[i];

                // partyIndex counts only members put in the party. For example, cp values Normal,
                // Lost and Fixed give characterIndex 0 to player 0 and 1 to player 2, while player
                // 1 keeps its old index. Values not listed leave all three fields untouched.
                switch (cpInfo)
                {
                case ExcelDefine.PartyStateInfo.Normal:
                    playerParameterList[i].isPartyIn = true;
                    playerParameterList[i].isFixedPartyMember = false;
                    playerParameterList[i].characterIndex = partyIndex;
                    ++partyIndex;
                    break;
                case ExcelDefine.PartyStateInfo.Fixed:
                    playerParameterList[i].isPartyIn = true;
                    playerParameterList[i].isFixedPartyMember = true;
                    playerParameterList[i].characterIndex = partyIndex;
                    ++partyIndex;
                    break;
                case ExcelDefine.PartyStateInfo.Lost:
                    playerParameterList[i].isPartyIn = false;
                    playerParameterList[i].isFixedPartyMember = false;
                    break;
                case ExcelDefine.PartyStateInfo.NoCorrection:
                    playerParameterList[i].isPartyIn = true;
                    playerParameterList[i].isFixedPartyMember = false;
                    playerParameterList[i].characterIndex = partyIndex;
                    ++partyIndex;
                    break;
                }

                // The same index reads the separate m_cmInfo array. Every value other than Lost
                // gives the player machinery.
                cpInfo = (ExcelDefine.PartyStateInfo)gameFlowData.m_cmInfo[i];
                switch (cpInfo)
                {
                case ExcelDefine.PartyStateInfo.Lost:
                    playerParameterList[i].isHaveMachinery = false;
                    break;
                default:
                    playerParameterList[i].isHaveMachinery = true;
                    break;
                }
            }
        }

        /// <summary>
        /// 生成(丸)
        /// </summary>
        public IEnumerator Create(List<int> progressList)
        {
            //使用する画像が通常か荒廃後か
            string hillGraphicId = "tt_hill_01";
            // A Dirty entry anywhere in the progress list selects the second hill model. Otherwise
            // the first is kept.
            for (int i = 0; i < progressList.Count; ++i)
            {
                switch (progressList[i])
                {//進行度が荒廃後ならそれを使用する
                case (int)TitleProgress.ID.Dirty:
                    hillGraphicId = "tt_hill_02";
                    break;
                }
            }

            // Raised only here, after the model choice and before the first yield, so OnFadeIn's
            // wait counts this coroutine.
            ++creatingCount;
            //山
            if (!hillGraphicId.IsNullOrEmpty())
            {
                TitleObject hill = null;
                // The same load pattern is used by every Create. A null prefab creates nothing, so
                // the local stays null and nothing is added to m_objectList.
                yield return StartCoroutine(ResourcesManager.instance.LoadTitle(hillGraphicId, (string filePath, GameObject prefab) =>
                {
                    if (prefab != null)
                    {
                        GameObject obj = Common.CreateGameObject(prefab);
                        hill = obj.AddComponent<TitleObject>();
                        hill.SetModel(obj);
                        hill.transform.SetParent(GameManager.instance.gameRoot.transform);
                    }
                }));
                if (hill != null)
                {//リストで保管
                    m_objectList.SafeAdd(hill);
                }
            }
            --creatingCount;
        }
        /// <summary>
        /// 生成(丸)
        /// </summary>
        public IEnumerator Create(List<int> progressList, MstTitleTerrainData.Param terrainData, MstTitleShipData.Param shipData)
        {
            // Missing terrain data ends this coroutine before creatingCount is touched, so neither
            // terrain nor ship is built.
            if (terrainData == null) { yield break; }

            string terrainGraphicId = terrainData.m_defaultGraphicId;

            //使用する画像がどれか
            bool isPlacementShip = false;
            // Later list entries override earlier ones. For example, SeaDirty followed by
            // RiverDirty uses the river graphic. A Dirty entry anywhere stops the whole coroutine,
            // even after other entries were read.
            for (int i = 0; i < progressList.Count; ++i)
            {
                switch (progressList[i])
                {//進行度が荒廃後なら使用する画像を変更
                case (int)TitleProgress.ID.SeaDirty:
                    terrainGraphicId = terrainData.m_seaLostGraphicId;
                    break;
                case (int)TitleProgress.ID.RiverDirty:
                    terrainGraphicId = terrainData.m_riverDirtyGraphicId;
                    break;
                case (int)TitleProgress.ID.Ship:
                    isPlacementShip = true;//帰還者号を設置する
                    break;
                case (int)TitleProgress.ID.Dirty:
                    yield break;//地面と船を設置しない
                }
            }

            ++creatingCount;
            //地面
            if (!terrainGraphicId.IsNullOrEmpty())
            {
                TitleObject terrain = null;
                yield return StartCoroutine(ResourcesManager.instance.LoadTitle(terrainGraphicId, (string filePath, GameObject prefab) =>
                {
                    if (prefab != null)
                    {
                        GameObject obj = Common.CreateGameObject(prefab);
                        terrain = obj.AddComponent<TitleObject>();
                        terrain.SetModel(obj);
                        terrain.transform.SetParent(GameManager.instance.gameRoot.transform);
                    }
                }));
                if (terrain != null)
                {//リストで保管
                    m_objectList.SafeAdd(terrain);
                }
            }
            //帰還者号
            if (isPlacementShip &&
                terrainData.m_isPlacementShip && 
                shipData != null)
            {
                // The ship needs three things: a Ship progress entry, the terrain row's placement
                // flag and ship data. The terrain load is awaited before the ship load starts.
                TitleObject ship = null;
                yield return StartCoroutine(ResourcesManager.instance.LoadTitle(shipData.m_defaultGraphicId, (string filePath, GameObject prefab) =>
                {
                    if (prefab != null)
                    {
                        GameObject obj = Common.CreateGameObject(prefab);
                        ship = obj.AddComponent<TitleObject>();
                        ship.SetModel(obj);
                        ship.transform.SetParent(GameManager.instance.gameRoot.transform);
                    }
                }));
                if (ship != null)
                {
                    // 位置更新
                    string[] posArr = Common.DelimiterToArray(shipData.m_position);
                    // The position string must split into exactly three parts. Otherwise the ship
                    // keeps the position from its prefab.
                    if (posArr.Length == 3)
                    {
                        ship.transform.SetPositionX(posArr[0].ToFloat());
                        ship.transform.SetPositionY(posArr[1].ToFloat());
                        ship.transform.SetPositionZ(posArr[2].ToFloat());
                    }
                    //リストで保管
                    m_objectList.SafeAdd(ship);
                }
            }
            --creatingCount;
        }

        /// <summary>
        /// キャラクター情報生成(丸)
        /// </summary>
        public IEnumerator Create(List<int> progressList, MstTitleCharacterData.Param characterData)
        {
            // Missing character data ends the coroutine before creatingCount is raised, so
            // OnFadeIn's direct wait ends at once.
            if (characterData == null) { yield break; }

            //IDの配列
            string[] characterId = new string[]
            {
            characterData.m_characterId1,
            characterData.m_characterId2,
            characterData.m_characterId3,
            characterData.m_characterId4,
            characterData.m_characterId5,
            characterData.m_characterId6,
            characterData.m_characterId7,
            characterData.m_characterId8,
            };

            //位置の最小値の配列
            string[] positionMin = new string[]
            {
            characterData.m_positionMin1,
            characterData.m_positionMin2,
            characterData.m_positionMin3,
            characterData.m_positionMin4,
            characterData.m_positionMin5,
            characterData.m_positionMin6,
            characterData.m_positionMin7,
            characterData.m_positionMin8,
            };

            //位置の最大値の配列
            string[] positionMax = new string[]
            {
            characterData.m_positionMax1,
            characterData.m_positionMax2,
            characterData.m_positionMax3,
            characterData.m_positionMax4,
            characterData.m_positionMax5,
            characterData.m_positionMax6,
            characterData.m_positionMax7,
            characterData.m_positionMax8,
            };

            //Y軸回転の配列
            float[] rotY = new float[]
            {
                characterData.m_rotY1,
                characterData.m_rotY2,
                characterData.m_rotY3,
                characterData.m_rotY4,
                characterData.m_rotY5,
                characterData.m_rotY6,
                characterData.m_rotY7,
                characterData.m_rotY8,
            };

            //スケールの配列
            float[] scale = new float[]
            {
                characterData.m_scale1,
                characterData.m_scale2,
                characterData.m_scale3,
                characterData.m_scale4,
                characterData.m_scale5,
                characterData.m_scale6,
                characterData.m_scale7,
                characterData.m_scale8,
            };

            // One random ratio is drawn per call and shared by all eight slots. Every character
            // therefore sits at the same fraction along its own min-to-max segment.
            ++creatingCount;
            //どれだけランダム幅を取るか(0〜1)
            float randomRatio = Common.RandomRange(0.0f, 1.0f);
            //配置
            for (int i = 0; i < characterId.Length; ++i)
            {
                string id = characterId[i];
                if (id.IsNullOrEmpty()) { continue; }
                TitleCharacter character = null;

                //プレイヤー
                if (id.IndexOf("CP_") == 0)
                {
                    // Player ids are looked up in the save data's player parameters, so a player
                    // missing there is skipped.
                    PlayerParameter param = SaveDataManager.instance.GetPlayerParameter(id);
                    if (param == null) { continue; }
                    MstPlayerData.Param playerData = param.masterData;

                    yield return StartCoroutine(ResourcesManager.instance.LoadCharacterMesh(playerData.m_graphicId, (string filePath, GameObject prefab) =>
                    {
                        if (prefab != null)
                        {
                            GameObject obj = Common.CreateGameObject(prefab);
                            character = obj.AddComponent<TitleCharacter>();
                            character.SetModel(obj);
                            character.PlayAnimation("f_idleLoop", false, 0.0f, 1.0f, Common.RandomRange(0.0f, 1.0f));
                            character.transform.SetParent(GameManager.instance.gameRoot.transform);
                        }
                    }, ResourcesLoadCategory.Title));
                    // A failed mesh load skips this player before the weapon load and the
                    // OnCreateCharacter call.
                    if (character == null) { continue; }

                    //武器を持たせる
                    Item weaponItem = param.GetEquipmentItem(EquipmentIndex.Weapon);
                    // A weapon is attached only when the player has an equipped weapon item with
                    // weapon parameters. Its model is loaded under the Title category and given
                    // the player's weapon type.
                    if (weaponItem != null)
                    {
                        ItemWeaponParameter weaponParameter = weaponItem.GetParameter<ItemWeaponParameter>();
                        if (weaponParameter != null)
                        {
                            yield return StartCoroutine(ResourcesManager.instance.LoadWeapon(weaponParameter.masterData.m_graphicId, (string filePath, GameObject prefab) =>
                            {
                                if (prefab != null)
                                {
                                    GameObject obj = Common.CreateGameObject(prefab);
                                    character.SetWeapon(obj, (ExcelDefine.WeaponType)playerData.m_weaponType);
                                }
                            }, ResourcesLoadCategory.Title));
                        }
                    }
                    // Only player characters are reported to GameManager. The other kinds are
                    // placed without this call.
                    GameManager.instance.OnCreateCharacter(param.characterId, character.gameObject);
                }
                //メカにん
                else if(id.IndexOf("CM_") == 0)
                {
                    // Machinery characters come from master data and get the same idle animation,
                    // with no weapon.
                    MstMachineryData.Param machineryData = MasterDataManager.instance.GetMachineryData(id);
                    if(machineryData == null) { continue; }

                    yield return StartCoroutine(ResourcesManager.instance.LoadCharacterMesh(machineryData.m_graphicId, (string filePath, GameObject prefab) =>
                    {
                        if (prefab != null)
                        {
                            GameObject obj = Common.CreateGameObject(prefab);
                            character = obj.AddComponent<TitleCharacter>();
                            character.SetModel(obj);
                            character.PlayAnimation("f_idleLoop", false, 0.0f, 1.0f, Common.RandomRange(0.0f, 1.0f));
                            character.transform.SetParent(GameManager.instance.gameRoot.transform);
                        }
                    }, ResourcesLoadCategory.Title));

                    //武器なし
                }
                //NPC or エト
                else if (id.IndexOf("CN_") == 0 ||
                         id.IndexOf("CE_") == 0)
                {
                    // Both the CN_ and CE_ prefixes use the NPC master data.
                    MstNpcData.Param npcData = MasterDataManager.instance.GetNpcData(id);
                    if(npcData == null) { continue; }

                    yield return StartCoroutine(ResourcesManager.instance.LoadCharacterMesh(npcData.m_graphicId, (string filePath, GameObject prefab) =>
                    {
                        if (prefab != null)
                        {
                            GameObject obj = Common.CreateGameObject(prefab);
                            character = obj.AddComponent<TitleCharacter>();
                            character.SetModel(obj);
                            character.PlayAnimation("f_idleLoop", false, 0.0f, 1.0f, Common.RandomRange(0.0f, 1.0f));
                            character.transform.SetParent(GameManager.instance.gameRoot.transform);
                        }
                    }, ResourcesLoadCategory.Title));

                    //武器なし
                }
                //敵
                else
                {
                    // Every id without one of the prefixes above is looked up as an enemy. An id
                    // found in neither table is skipped.
                    MstEnemyData.Param enemyData = MasterDataManager.instance.GetEnemyData(id);
                    if(enemyData == null) { continue; }

                    yield return StartCoroutine(ResourcesManager.instance.LoadCharacterMesh(enemyData.m_graphicId, (string filePath, GameObject prefab) =>
                    {
                        if (prefab != null)
                        {
                            GameObject obj = Common.CreateGameObject(prefab);
                            character = obj.AddComponent<TitleCharacter>();
                            character.SetModel(obj);
                            character.PlayAnimation("f_idleLoop", false, 0.0f, 1.0f, Common.RandomRange(0.0f, 1.0f));
                            character.transform.SetParent(GameManager.instance.gameRoot.transform);
                        }
                    }, ResourcesLoadCategory.Title));

                    //武器なし
                }
                // Covers the non-player kinds whose mesh failed to load. Those slots get no
                // position and are not listed.
                if (character == null) { continue; }
                
                //配置
                Vector3 min = Common.VECTOR3_ZERO;
                Vector3 max = Common.VECTOR3_ZERO;
                {
                    // A position string that does not split into three parts leaves that corner at
                    // zero.
                    string[] arr = Common.DelimiterToArray(positionMin[i]);
                    if(arr.Length == 3)
                    {
                        min.x = arr[0].ToFloat();
                        min.y = arr[1].ToFloat();
                        min.z = arr[2].ToFloat();
                    }
                }
                {
                    string[] arr = Common.DelimiterToArray(positionMax[i]);
                    if (arr.Length == 3)
                    {
                        max.x = arr[0].ToFloat();
                        max.y = arr[1].ToFloat();
                        max.z = arr[2].ToFloat();
                    }
                }
                {
                    //ランダム幅からXZを出す
                    float x = min.x + (max.x - min.x) * randomRatio;
                    float z = min.z + (max.z - min.z) * randomRatio;

                    //XからYを出す(min.xとmax.xが同値の場合はmin.yを返す)
                    float y = min.x != max.x ? min.y + (max.y - min.y) * ((x - min.x) / (max.x - min.x)) : min.y;

                    // Worked example: with min (0,0,0), max (10,2,4) and ratio 0.5, x is 5 and z
                    // is 2. y is 0 + 2 × (5/10) = 1. When min.x equals max.x, y stays at min.y;
                    // for example, min (3,1,0) and max (3,5,6) give y 1 while z is 3.
                    Vector3 pos = new Vector3(x, y, z);
                    character.transform.position = pos;
                }
                //回転
                character.transform.SetEulerAnglesY(rotY[i]);
                //スケール
                if (scale[i] > 0.0f)
                {
                    // Master scale is a percentage, so 100 gives a local scale of 1 and 50 gives
                    // 0.5. Zero or a negative value keeps the prefab's scale.
                    character.transform.localScale = new Vector3(scale[i] * 0.01f, scale[i] * 0.01f, scale[i] * 0.01f);
                }

                //生成リストに追加
                m_objectList.SafeAdd(character);
            }
            --creatingCount;
        }

        /// <summary>
        /// ロストアーティファクト生成(丸)
        /// </summary>
        public IEnumerator Create(List<int> progressList, List<SaveDataManager.LostPoint> lostPointList, MstTitleArtifactData.Param titleArtifactData, System.Action<int, MstArtifactData.Param> createCallback)
        {
            // Nothing is created or reported through the callback when there are no lost points or
            // no title artifact data.
            if (lostPointList.IsNullOrEmpty() || titleArtifactData == null) { yield break; }

            //"荒廃後"ならアーティファクトの生成は終了
            for (int i = 0; i < progressList.Count; ++i)
            {
                switch (progressList[i])
                {
                case (int)TitleProgress.ID.Dirty:
                    yield break;
                }
            }

            //位置の最小値の配列
            string[] positionMin = new string[]
            {
            titleArtifactData.m_positionMin1,
            titleArtifactData.m_positionMin2,
            titleArtifactData.m_positionMin3,
            };

            //位置の最大値の配列
            string[] positionMax = new string[]
            {
            titleArtifactData.m_positionMax1,
            titleArtifactData.m_positionMax2,
            titleArtifactData.m_positionMax3,
            };

            //データを取得
            for (int i = 0; i < lostPointList.Count; ++i)
            {
                MstArtifactData.Param artifactData = MasterDataManager.instance.GetArtifactData(lostPointList[i].m_artifactId);
                if(artifactData == null) { continue; }

                // This loop reports artifacts in the list's incoming order, before sorting. The
                // callback's indices therefore follow that order.
                createCallback.Call(i, artifactData);
            }
            //描画順でソートしておく
            lostPointList.Sort((SaveDataManager.LostPoint a, SaveDataManager.LostPoint b) => {
                MstArtifactData.Param drawOrder_a = MasterDataManager.instance.GetArtifactData(a.m_artifactId);
                if(drawOrder_a == null) { return 0; }
                MstArtifactData.Param drawOrder_b = MasterDataManager.instance.GetArtifactData(b.m_artifactId);
                if(drawOrder_b == null) { return 0; }
                // Artifacts are ordered by ascending m_drawPriority. When either side has no
                // master data, the pair counts as equal.
                return drawOrder_a.m_drawPriority - drawOrder_b.m_drawPriority;
            });

            //生成(遅延で描画されるので描画順は変わる)
            ++creatingCount;
            // Creation follows the sorted order, so positionMin[i] and positionMax[i] belong to
            // the i-th artifact by draw priority. Artifacts without data or a title graphic are
            // skipped.
            for (int i = 0; i < lostPointList.Count; ++i)
            {
                MstArtifactData.Param artifactData = MasterDataManager.instance.GetArtifactData(lostPointList[i].m_artifactId);
                if (artifactData == null) { continue; }

                if (artifactData.m_titleGraphicId.IsNullOrEmpty()) { continue; }

                TitleObject artifact = null;
                yield return StartCoroutine(ResourcesManager.instance.LoadTitle(artifactData.m_titleGraphicId, (string filePath, GameObject prefab) =>
                {
                    if (prefab != null)
                    {
                        GameObject obj = Common.CreateGameObject(prefab);
                        artifact = obj.AddComponent<TitleObject>();
                        artifact.SetModel(obj);
                        artifact.transform.SetParent(GameManager.instance.gameRoot.transform);
                    }
                }));
                if (artifact == null) { continue; }

                //配置
                Vector3 min = Common.VECTOR3_ZERO;
                Vector3 max = Common.VECTOR3_ZERO;
                {
                    // A position string that does not split into three parts leaves that bound at
                    // zero.
                    string[] arr = Common.DelimiterToArray(positionMin[i]);
                    if (arr.Length == 3)
                    {
                        min.x = arr[0].ToFloat();
                        min.y = arr[1].ToFloat();
                        min.z = arr[2].ToFloat();
                    }
                }
                {
                    string[] arr = Common.DelimiterToArray(positionMax[i]);
                    if (arr.Length == 3)
                    {
                        max.x = arr[0].ToFloat();
                        max.y = arr[1].ToFloat();
                        max.z = arr[2].ToFloat();
                    }
                }
                {
                    // Each axis gets its own Common.RandomRange value between min and max, unlike
                    // the characters' single shared ratio.
                    Vector3 pos = new Vector3(Common.RandomRange(min.x, max.x), Common.RandomRange(min.y, max.y), Common.RandomRange(min.z, max.z));
                    artifact.transform.position = pos;
                }

                //生成リストに追加
                m_objectList.SafeAdd(artifact);
            }
            --creatingCount;
        }

        /// <summary>
        /// 飛行艇生成(丸)
        /// </summary>
        public IEnumerator Create(List<int> progressList, MstTitleAirshipData.Param airshipData)
        {
            // Missing airship data ends this coroutine before creatingCount is raised.
            if (airshipData == null) { yield break; }

            //'荒廃後'なら飛行艇の生成は終了
            for (int i = 0; i < progressList.Count; ++i)
            {
                switch (progressList[i])
                {
                case (int)TitleProgress.ID.Dirty:
                    yield break;
                }
            }

            string airshipGraphicId = string.Empty;
            string airshipPosition = string.Empty;

            //進行度によって飛行艇を変える
            for (int i = 0; i < progressList.Count; ++i)
            {
                // Later entries override earlier ones. For example, Airship followed by DarkCastle
                // uses the dark castle graphic and position. With no matching entry the id stays
                // empty and nothing is loaded.
                switch (progressList[i])
                {
                case (int)TitleProgress.ID.Airship:
                    airshipGraphicId = airshipData.m_defaultGraphicId;
                    airshipPosition = airshipData.m_defaultPosition;
                    break;
                case (int)TitleProgress.ID.AirshipPowerUpRepair:
                    airshipGraphicId = airshipData.m_powerUpGraphicId;
                    airshipPosition = airshipData.m_powerUpPosition;
                    break;
                case (int)TitleProgress.ID.DarkCastle:
                    airshipGraphicId = airshipData.m_darkCastleGraphicId;
                    airshipPosition = airshipData.m_darkCastlePosition;
                    break;
                }
            }

            // Raised after the model choice, so OnFadeIn's wait counts this coroutine even when
            // nothing is loaded.
            ++creatingCount;
            //飛行艇生成
            if (!airshipGraphicId.IsNullOrEmpty())
            {
                TitleObject airship = null;
                yield return StartCoroutine(ResourcesManager.instance.LoadTitle(airshipGraphicId, (string filePath, GameObject prefab) =>
                {
                    if (prefab != null)
                    {
                        GameObject obj = Common.CreateGameObject(prefab);
                        airship = obj.AddComponent<TitleObject>();
                        airship.SetModel(obj);
                        airship.transform.SetParent(GameManager.instance.gameRoot.transform);
                    }
                }));
                if (airship != null)
                {
                    // 位置更新
                    string[] posArr = Common.DelimiterToArray(airshipPosition);
                    // Same three-part rule as for the ship: any other split leaves the prefab's
                    // position.
                    if (posArr.Length == 3)
                    {
                        airship.transform.SetPositionX(posArr[0].ToFloat());
                        airship.transform.SetPositionY(posArr[1].ToFloat());
                        airship.transform.SetPositionZ(posArr[2].ToFloat());
                    }
                    //リストで保管
                    m_objectList.Add(airship);
                }
            }
            --creatingCount;
        }

        /// <summary>
        /// ライヴァンの月生成(丸)
        /// </summary>
        public IEnumerator Create(List<int> progressList, MstTitleMoonData.Param moonData)
        {
            // Missing moon data ends this coroutine before creatingCount is raised.
            if (moonData == null) { yield break; }

            //使用する画像がどれか
            string moonGraphicId = moonData.m_defaultGraphicId;
            // The last matching entry wins, for example MoonBig then MoonEnd1 gives the first
            // clear graphic.
            for (int i = 0; i < progressList.Count; ++i)
            {
                switch (progressList[i])
                {
                case (int)TitleProgress.ID.MoonBig:
                    moonGraphicId = moonData.m_giantGraphicId;
                    break;
                case (int)TitleProgress.ID.MoonEnd1:
                    moonGraphicId = moonData.m_clearGraphicId1;
                    break;
                case (int)TitleProgress.ID.MoonEnd2:
                    moonGraphicId = moonData.m_clearGraphicId2;
                    break;
                }
            }

            ++creatingCount;
            //月
            if (!moonGraphicId.IsNullOrEmpty())
            {
                TitleObject moon = null;
                yield return StartCoroutine(ResourcesManager.instance.LoadTitle(moonGraphicId, (string filePath, GameObject prefab) =>
                {
                    if (prefab != null)
                    {
                        GameObject obj = Common.CreateGameObject(prefab);
                        moon = obj.AddComponent<TitleObject>();
                        moon.SetModel(obj);
                        moon.transform.SetParent(GameManager.instance.gameRoot.transform);
                    }
                }));
                if (moon != null)
                {//リストで保管
                    m_objectList.Add(moon);
                }
            }
            --creatingCount;
        }

        /// <summary>
        /// ダミーの生成(丸)
        /// </summary>
        public IEnumerator Create(List<int> progressList, MstTitleSkyData.Param skyData)
        {
            // Missing sky data ends this coroutine before creatingCount is raised.
            if (skyData == null) { yield break; }

            // Only the default graphic is used; the progress list does not change the sky.
            string skyGraphicId = skyData.m_defaultGraphicId;

            ++creatingCount;
            if (!skyGraphicId.IsNullOrEmpty())
            {
                TitleObject sky = null;
                yield return StartCoroutine(ResourcesManager.instance.LoadTitle(skyGraphicId, (string filePath, GameObject prefab) =>
                {
                    if (prefab != null)
                    {
                        GameObject obj = Common.CreateGameObject(prefab);
                        sky = obj.AddComponent<TitleObject>();
                        sky.SetModel(obj);
                        sky.transform.SetParent(GameManager.instance.gameRoot.transform);
                    }
                }));
                if (sky != null)
                {//リストで保管
                    m_objectList.Add(sky);
                }
            }
            --creatingCount;
        }
    }
}
