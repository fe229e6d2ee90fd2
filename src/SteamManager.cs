using System.Collections.Generic;
using UnityEngine;
using Steam;

namespace Garveto
{
    /// <summary>
    /// Only one instance per object, since API.Shutdown in OnDestroy would end the session for the
    /// others.
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class SteamManager : SingletonMonoBehaviour<SteamManager>
    {
        private int m_exitState = 0;
        private readonly uint APP_ID = 0;
        public void Initialize()
        {
            // True means the game was not started through the client; Application.Quit does not
            // stop this method, so the init calls below still run.
            if (API.RestartAppIfNecessary(APP_ID)) {
                // if this game is not launched on Steam client
                // close application here
                Application.Quit();
            }

            // Failure only returns early, so later Steam calls are made with the API
            // uninitialized.
            if (!API.Init()) {
                return; // initialization is invalid
            }

            if (!UserStats.Init()) {
                return; // initialization is invalid
            }
        }

        protected override void OnDestroy()
        {
            // uninitialize Steam account info
            API.Shutdown();
        }

        private void Update()
        {
            // Callbacks must be pumped every frame, or async results such as web ticket replies
            // never arrive.
            API.RunCallbacks();

            // This runs every frame, so the SteamOverlay pause flag always follows the current
            // overlay state.
            if (IsOpenOverlay()) {
                PauseManager.instance.Pause(PauseFlag.SteamOverlay);
            } else {
                PauseManager.instance.Resume(PauseFlag.SteamOverlay);
            }

            // Escape-to-quit state machine: 0 waits for Escape, 1 opens the exit window and
            // pauses, 2 waits for a choice, 3 spends one frame before returning to 0.
            switch (m_exitState)
            {
                case 0:
                    if (!GameManager.isInitialized) {
                        break;
                    }

                    if (!Input.GetKeyDown(KeyCode.Escape)) {
                        break;
                    }

                    // The window opens on the next frame rather than this one, so the Escape press
                    // is handled only once.
                    m_exitState++;
                    break;
                case 1:
                    UiManager.instance.uiExitWindow.Open();
                    PauseManager.instance.Pause(PauseFlag.SteamExit);
                    m_exitState++;
                    break;
                case 2:
                    // A negative selectIndex means no choice yet, so the game stays paused under
                    // SteamExit until one is made.
                    if (UiManager.instance.uiExitWindow.selectIndex < 0) {
                        break;
                    }

                    // Index 0 quits; any other index resumes and returns to waiting.
                    if (UiManager.instance.uiExitWindow.selectIndex == 0) {
                        Application.Quit();
                    }
                    PauseManager.instance.Resume(PauseFlag.SteamExit);
                    m_exitState++;
                    break;
                case 3:
                    // The extra state delays re-arming by a frame, so Escape is not read again on
                    // the frame the window closes.
                    m_exitState = 0;
                    break;
            }
        }

        // get Current UI Language
        public Language GetCurrentGameLanguage() {
            // Any language without a case, including unlisted ones, falls back to English.
            Language lang = Language.English;
            switch (Apps.GetCurrentGameLanguage())
            {
                case Apps.Language.Japanese:
                    lang = Language.Japanese;
                    break;
                case Apps.Language.French:
                    lang = Language.French;
                    break;
                case Apps.Language.German:
                    lang = Language.German;
                    break;
                default:
                    lang = Language.English;
                    break;
            }
            return lang;
        }

        // Achievement status check API
        public bool IsUnlockedAchievement(string name) {
            return UserStats.GetAchievement(name);
        }

        // unlock an achievement
        public void UnlockAchievement(string name) {
            UserStats.UnlockAchievement(name);
        }

        // write save data file
        public bool WriteFile(string name, byte[] data, int dataSize) {
            bool isSuccess = RemoteStorage.FileWrite(name, data, dataSize);
            return isSuccess;
        }

        // read save data file
        public byte[] ReadFile(string name) {
            return RemoteStorage.FileRead(name);
        }

        // delete save data file
        public bool DeleteFile(string name) {
            bool isSuccess = RemoteStorage.FileDelete(name);
            return isSuccess;
        }

        // check save data file
        // it is exist is true, or not is false
        public bool IsExistFile(string name) {
            return RemoteStorage.FileExists(name);
        }

        // get saved data file count
        public int GetFileCount() {
            return RemoteStorage.GetFileCount();
        }

        // get saved data file name list
        public List<string> GetFileNameList() {
            return RemoteStorage.GetFileNameList();
        }

        // get saved data file name and its size list
        public List<string> GetFileNameList(out List<int> fileSizeList) {
            // The sizes come back through the out list, which is expected to match the returned
            // names in order.
            return RemoteStorage.GetFileNameList(out fileSizeList);
        }

        // check the steam overlay is open.
        public bool IsOpenOverlay() {
            return Overlay.IsOpened();
        }

        // open to web page using steam overlay
        public void OpenToWebPageOverlay(string url) {
            Overlay.OpenToWebPage(url);
        }

        // check to the steam overlay is enable
        public bool IsEnableOverlay() {
            return Overlay.IsEnabled();
        }

        // request the web api ticket
        public void RequestTicketWebApi() {
            WebApi.RequestTicket();
        }

        // check for auth ticket result on web api
        public bool IsWaitAuthWebApi() {
            return WebApi.IsWaitAuth();
        }

        // get the web api ticket
        public uint GetTicketWebApi() {
            return WebApi.GetAuthTicket();
        }

        // get the token data for current user on web api
        public byte[] GetTokenDataWebApi() {
            return WebApi.GetTokenData();
        }
    }
}
