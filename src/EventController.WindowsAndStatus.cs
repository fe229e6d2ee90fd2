/*
 * Event-script commands on the partial EventController that open, close and query UI windows and
 * change party and enemy status. Most show commands turn text IDs into strings through
 * GetEventTextMessage or MasterDataManager, then pass them to a window held by the UiManager
 * singleton. Separate Get and Is methods read that window's state back afterwards and return it as
 * ints or strings. State shared between calls lives on the EventManager singleton, such as
 * talkerName, talkerTransform, talkAnchor, TalkTextList and shopNpcObject.
 * SetTalkWindowCharacterName fills talkerName, which ShowShopWindow, ShowInnSelectWindow and
 * ShowSelectTalkWindow read, so it has to run before them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Garveto
{
    public partial class EventController : PauseMonoBehaviour
    {
        /// <summary>
        /// Opens a talk window that closes itself after a delay instead of waiting for input. A
        /// timed close still pending from an earlier call is stopped first, so two timers never
        /// close the same window. The stopped coroutine skips its cleanup, and the new coroutine
        /// does that cleanup when it ends.
        /// </summary>
        public void ShowTalkWindowTimeDelete(float time, string voicePack = null, string voiceId = null, params string[] messageId) {
            if(m_talkWindowTimeDeleteCoroutine != null) {
                StopCoroutine(m_talkWindowTimeDeleteCoroutine);
            }

            // The delay is 1 second for languages not listed. Japanese uses the time argument. The
            // other four take their time from EventManager and ignore the argument, so time = 3 in
            // English still waits deleteTimeEnglish seconds.
            float addTime = 1.0f;
            switch(SingletonMonoBehaviour<SaveDataManager>.instance.GetLanguage()) {
                case Language.Japanese:
                    addTime = time;
                    break;
                case Language.English:
                    addTime = SingletonMonoBehaviour<EventManager>.instance.deleteTimeEnglish;
                    break;
                case Language.French:
                    addTime = SingletonMonoBehaviour<EventManager>.instance.deleteTimeFrench;
                    break;
                case Language.German:
                    addTime = SingletonMonoBehaviour<EventManager>.instance.deleteTimeGerman;
                    break;
                case Language.Italian:
                    addTime = SingletonMonoBehaviour<EventManager>.instance.deleteTimeItalian;
                    break;
            }

            // Input-close is turned off before the window opens so the player cannot dismiss it
            // early. The coroutine turns it back on once the timer has closed the window.
            DisableCloseByInput();
            ShowTalkWindow(voicePack, voiceId, messageId);

            // The completion callback only clears the stored handle, so the next call sees no
            // timer left to stop.
            m_talkWindowTimeDeleteCoroutine = ShowTalkWindowTimeDeleteCoroutine(addTime, () => {
                m_talkWindowTimeDeleteCoroutine = null;
            });
            StartCoroutine(m_talkWindowTimeDeleteCoroutine);
        }

        /// <summary>
        /// Waits for the delay, closes the window and restores input-close. It then waits until the
        /// talk window no longer reports showing before it signals completion.
        /// </summary>
        IEnumerator ShowTalkWindowTimeDeleteCoroutine(float time, Action finish = null) {
            yield return new WaitForSeconds(time);
            CloseTalkWindow();
            EnableCloseByInput();
            yield return new WaitWhile(() => { return SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.showing == true; });
            finish.Call();

            // The per-language times are reset to zero after each timed window. A script has to
            // set them again before every call that relies on them, or English, French, German and
            // Italian get a delay of zero seconds.
            SingletonMonoBehaviour<EventManager>.instance.deleteTimeEnglish = 0.0f;
            SingletonMonoBehaviour<EventManager>.instance.deleteTimeFrench = 0.0f;
            SingletonMonoBehaviour<EventManager>.instance.deleteTimeGerman = 0.0f;
            SingletonMonoBehaviour<EventManager>.instance.deleteTimeItalian = 0.0f;
        }

        public void CloseTalkWindow() {
            SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.Close();
        }

        /// <summary>
        /// Does nothing when no IDs are passed or when none of them resolve to text.
        /// </summary>
        public void ShowSystemWindow(params string[] messageId) {
            if(messageId == null || messageId.Length <= 0) {
                return;
            }
            List<string> list = GetEventTextMessage(messageId);
            if(list.Count <= 0) {
                return;
            }
            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(list);
        }

        public void ShowNarrationWindow(int narrationAnchor, int backgroundColor, string backTextureName = null, int isScroll = 0, params string[] messageId) {
            if(messageId == null || messageId.Length <= 0) {
                return;
            }

            // Scroll mode passes an extra array holding a single newline to GetEventTextMessage
            // along with the IDs. Page mode passes the IDs alone.
            List<string> list = (isScroll <= 0) ? GetEventTextMessage(messageId) : GetEventTextMessage(new string[] { "\n" }, messageId);
            if(list.Count <= 0) {
                return;
            }

            // An empty texture name becomes null for the window, while the TalkTextList record
            // below keeps the raw value.
            var param = !backTextureName.IsNullOrEmpty() ? backTextureName : null;

            if(isScroll > 0) {
                SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.OpenScroll(list,
                    (UiNarrationWindow.Anchor)narrationAnchor, (UiNarrationWindow.Background)backgroundColor, param);

                // Scrolling narration clears EventManager's TalkTextList instead of adding to it.
                SingletonMonoBehaviour<EventManager>.instance.TalkTextList.Clear();
            }
            else {
                SingletonMonoBehaviour<UiManager>.instance.uiNarrationWindow.Open(list,
                    (UiNarrationWindow.Anchor)narrationAnchor, (UiNarrationWindow.Background)backgroundColor, param);

                // Page-mode narration adds one Narration entry per resolved line, holding the
                // anchor and background it was shown with. The int arguments are cast straight to
                // the UiNarrationWindow enums, so callers pass the enums' numeric values.
                for(int i = 0; i < list.Count; i++) {
                    EventManager.TalkTextData data = new EventManager.TalkTextData() {
                        m_type = EventManager.EventWindowType.Narration,
                        m_talkerName = string.Empty,
                        m_text = list[i],
                        m_talkerPos = null,
                        m_talkerHeight = 0.0f,
                        m_isUseAchor = false,
                        m_narrationAnchor = (UiNarrationWindow.Anchor)narrationAnchor,
                        m_backgroundColor = (UiNarrationWindow.Background)backgroundColor,
                        m_backTextureName = backTextureName
                    };

                    SingletonMonoBehaviour<EventManager>.instance.TalkTextList.Add(data);
                }
            }
        }

        /// <summary>
        /// Plays sound effect 6 and opens the system window for a present ID with true as the
        /// second argument. Empty IDs are skipped without sound.
        /// </summary>
        public void ShowSystemWindowFromPresentId(string presentId) {
            if(presentId.IsNullOrEmpty()) {
                return;
            }
            SingletonMonoBehaviour<SoundManager>.instance.PlaySe(6);
            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(presentId, true);
        }

        /// <summary>
        /// Sound effect 6 plays only when getEnable is true, and the same flag is passed on to the
        /// window.
        /// </summary>
        public void ShowSystemWindowFromPresentList(List<MstPresentData.Param> list, bool getEnable = true) {
            if(getEnable) {
                SingletonMonoBehaviour<SoundManager>.instance.PlaySe(6);
            }
            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(list, getEnable);
        }

        public void ShowSystemWindowFromItemId(string itemId) {
            if(itemId.IsNullOrEmpty()) {
                return;
            }
            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.OpenGetItem(itemId);
        }

        /// <summary>
        /// Both fishing overloads skip empty IDs. This one leaves the size out, and the next one
        /// passes it on.
        /// </summary>
        public void ShowSystemWindowFromFishingData(string itemId) {
            if(itemId.IsNullOrEmpty()) {
                return;
            }

            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.OpenFromFishingData(itemId);
        }

        public void ShowSystemWindowFromFishingData(string itemId, int size) {
            if(itemId.IsNullOrEmpty()) {
                return;
            }

            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.OpenFromFishingData(itemId, size);
        }

        /// <summary>
        /// A talker name is looked up only when EventManager has none yet, so a name set earlier by
        /// SetTalkWindowCharacterName wins. A player name is tried first. Otherwise every "_A",
        /// "_D" and "_N" is removed before the master-data lookup, so "NPC01_A" is looked up as
        /// "NPC01".
        /// </summary>
        public void ShowShopWindow(string shopId, string talkerName, string messageId) {
            if(SingletonMonoBehaviour<EventManager>.instance.talkerName.IsNullOrEmpty()) {
                string name = UiCommon.GetPlayerNameText(talkerName);
                if(name.IsNullOrEmpty()) {
                    StringBuilder sb = new StringBuilder(talkerName);
                    sb.Replace("_A", string.Empty).Replace("_D", string.Empty).Replace("_N", string.Empty);
                    name = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(sb.ToString(), Language.Invalid, 0, true);
                }
                SingletonMonoBehaviour<EventManager>.instance.talkerName = name;
            }

            // Only the first resolved line goes to the shop state. If the message ID resolves to
            // nothing the method stops here, although the talker name may already have been stored
            // above.
            var list = GetEventTextMessage(new string[] { messageId });
            if(list.Count <= 0) {
                return;
            }

            // The contacted object is kept as the shop NPC so that GetShopNpcId can report it
            // later.
            SingletonMonoBehaviour<EventManager>.instance.shopNpcObject = SingletonMonoBehaviour<EventManager>.instance.contactObject;
            // The shop runs as a new GameStateManager state, not as a window opened here.
            SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateShop(shopId, list[0], SingletonMonoBehaviour<EventManager>.instance.talkerName));
        }

        public void ShowShopNameWindow(string shopId) {
            SingletonMonoBehaviour<UiManager>.instance.uiShopNameWindow.Open(shopId);
        }

        /// <summary>
        /// The present list is copied and added as the only inner list. Title and description come
        /// from the unique text for id, and the window is opened as the Character type.
        /// </summary>
        public void ShowGenerateWindow(string id, string presentId) {
            List<MstPresentData.Param> list = new List<MstPresentData.Param>(SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(presentId));
            List<List<MstPresentData.Param>> presentSurfList = new List<List<MstPresentData.Param>>();
            presentSurfList.SafeAdd(list, 64);

            string title = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(id, Language.Invalid, 0, true);
            string description = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextDescription(id);
            // The window is built by a UiManager coroutine started here. IsGenerateSystemResult
            // reads its selection afterwards.
            StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateGenerateSystemWindow(new List<string>() { title }, new List<string>() { description }, presentSurfList, UiGenerateSystemWindow.Type.Character, true));
        }

        /// <summary>
        /// Both save prompts use ShowYesNoSelectWindow with different static text keys and a
        /// different second argument: 0 here and 1 in ShowEndSaveQuestionWindow.
        /// </summary>
        public void ShowYesNoSelectSaveWindow() {
            UiCommon.ShowYesNoSelectWindow(
                SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0703"), 0, false);
        }

        public void ShowEndSaveQuestionWindow() {
            UiCommon.ShowYesNoSelectWindow(
                SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0704"), 1, false);
        }

        /// <summary>
        /// Writes the save state to the managers, then either opens the save UI or saves at once.
        /// Party indexes, save floor, area, position, the clear flag and isSavePlacementInfo are
        /// all set before the save is triggered at the end.
        /// </summary>
        public void ShowSaveWindow(int saveTiming, int type = 0, string floorName = null, string collisionDataId = null, int isSavePlacement = 1, int saveAreaId = -1, int useSavePartyOrganization = 0) {
            if(saveTiming == 1) {
                //フロー1の終了
                SingletonMonoBehaviour<EventManager>.instance.GameFlowEnd();

                // saveTiming 1 ends the current game flow and turns off the flow-end process
                // before saving. Any other value skips this block.
                DisableFlowEndProcess();

                //パーティに参加しているメンバーがフィールドから外れて居なくなる場合特殊な処理
                if(SingletonMonoBehaviour<EventManager>.instance.IsPartyOutInFieldPartyCountZero()) {
                    // Collects members still marked as in the party but not listed in
                    // partyOutList. Sorting them by characterIndex and setting the lowest to 0
                    // puts one of them first, so indexes 2 and 5 become 0 and 5.
                    List<PlayerParameter> partyMemberList =
                        SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList.FindAll(player => {
                            //呼び戻されたメンバー
                            if(player.isPartyIn && SingletonMonoBehaviour<EventManager>.instance.partyOutList.IndexOf(player.characterId) < 0) {
                                return true;
                            }
                            return false;
                        });

                    if(!partyMemberList.IsNullOrEmpty()) {
                        partyMemberList.Sort((a, b) => { return a.characterIndex - b.characterIndex; });
                        partyMemberList[0].characterIndex = 0;
                    }
                }
            }

            if(useSavePartyOrganization > 0) {
                SingletonMonoBehaviour<EventManager>.instance.SetSavePartyCharacterIndex();
            }

            if(!floorName.IsNullOrEmpty()) {
                SingletonMonoBehaviour<EventManager>.instance.saveFloorName = floorName;
                // A non-negative saveAreaId is stored as given. The default of -1 takes m_areaId
                // from the first floor data row for floorName and leaves saveAreaId unchanged if
                // there is no row. None of this runs when floorName is empty.
                if(saveAreaId >= 0) {
                    SingletonMonoBehaviour<EventManager>.instance.saveAreaId = saveAreaId;
                }
                else {
                    List<MstFloorData.Param> floorDataList = SingletonMonoBehaviour<MasterDataManager>.instance.GetFloorDataList(floorName);
                    if(!floorDataList.IsNullOrEmpty()) {
                        SingletonMonoBehaviour<EventManager>.instance.saveAreaId = floorDataList[0].m_areaId;
                    }
                }
            }

            if(!collisionDataId.IsNullOrEmpty()) {
                // The current scene's placement name is taken first because the active placement
                // collision is switched to floorName to read the saved position. It is switched
                // back to this scene at the end.
                string sceneName = GameManager.GetPlacementSceneName(SceneChangeManager.currentSceneName);
                if(!floorName.IsNullOrEmpty()) {
                    SingletonMonoBehaviour<MasterDataManager>.instance.SetActivePlacementCollision(floorName);
                }

                MstPlacementCollisionData.Param position = SingletonMonoBehaviour<MasterDataManager>.instance.GetPlacementCollisionData(collisionDataId);
                // An unknown collision ID leaves the earlier savePosition and saveRotY in place.
                if(position != null) {
                    SingletonMonoBehaviour<EventManager>.instance.savePosition = new Vector3(position.m_posX, position.m_posY, position.m_posZ);
                    SingletonMonoBehaviour<EventManager>.instance.saveRotY = position.m_rotY;
                }

                SingletonMonoBehaviour<MasterDataManager>.instance.SetActivePlacementCollision(sceneName);
            }

            // A positive value in event slot 2047 sets isClear. This method only ever sets it to
            // true.
            if(SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2047) > 0) {
                SingletonMonoBehaviour<SaveDataManager>.instance.isClear = true;
            }

            //配置情報を保存した状態で再開しないようにする場合があるので
            SingletonMonoBehaviour<EventManager>.instance.isSavePlacementInfo = (isSavePlacement > 0) ? true : false;

            // type 0 opens the save/load window in save mode, and type 1 saves temporarily without
            // a window. Any other value saves nothing, but the state above has still been written.
            switch(type) {
                case 0:
                    SingletonMonoBehaviour<UiManager>.instance.uiSaveLoadWindow.Open(UiSaveLoadWindow.Type.Save, true, false);
                    break;
                case 1:
                    SingletonMonoBehaviour<SaveDataManager>.instance.SaveTemporary();
                    break;
            }
        }

        /// <summary>
        /// Returns 1 when the last save-data process result is Success and 0 for any other result.
        /// </summary>
        public int GetSuccessSave() {
            switch(SingletonMonoBehaviour<SaveDataManager>.instance.saveDataInterface.processResult) {
                case SaveDataInterface.ProcessResult.Success:
                    return 1;
                default:
                    break;
            }
            return 0;
        }

        public void ShowInnSelectWindow(int price, string messageId) {
            // The <INN_PRICE> token is replaced with the price in every line, so price 120 turns
            // "Stay for <INN_PRICE> gold?" into "Stay for 120 gold?". Only the first line is
            // passed to the inn state.
            List<StringBuilder> outList = new List<StringBuilder>();
            var list = GetEventTextMessage(new string[] { messageId });
            for(int i = 0; i < list.Count; i++) {
                StringBuilder text = new StringBuilder(list[i]);
                text.Replace("<INN_PRICE>", price.ToString());
                outList.SafeAdd(text);

            }
            string talkerName = SingletonMonoBehaviour<EventManager>.instance.talkerName;
            // The inn reuses MainSceneStateShop with UiCommon.SHOP_ID_INN and the current talker
            // name. GetInnResult reads the chosen action later.
            SingletonMonoBehaviour<GameStateManager>.instance.Add(new MainSceneStateShop(UiCommon.SHOP_ID_INN, outList[0].ToString(), talkerName));
        }

        public void ShowSelectTalkWindow(string talkTextId, int enableCancel = 0, params string[] messageId) {
            if(messageId == null || messageId.Length <= 0) {
                return;
            }
            // talkTextId gives the prompt lines and messageId gives the choices. If either
            // resolves to nothing, no window opens.
            List<string> stList = GetEventTextMessage(new string[] { talkTextId });
            List<string> mList = GetEventTextMessage(messageId);
            if(stList.Count <= 0 || mList.Count <= 0) {
                return;
            }

            string talkerName = SingletonMonoBehaviour<EventManager>.instance.talkerName;
            // Any positive enableCancel lets the choice be cancelled. GetSelectTalkResult reads
            // the pick.
            SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.Open(stList, talkerName, mList, (enableCancel > 0) ? true : false, string.Empty, string.Empty);

            // Only the prompt lines are added to TalkTextList, not the choices. Each gets the
            // current talker name, or an empty string if there is none.
            for(int i = 0; i < stList.Count; i++) {
                EventManager.TalkTextData data = new EventManager.TalkTextData() {
                    m_talkerName = !talkerName.IsNullOrEmpty() ? talkerName : string.Empty,
                    m_text = stList[i],
                    m_isUseAchor = false
                };

                SingletonMonoBehaviour<EventManager>.instance.TalkTextList.Add(data);
            }
        }

        public void ShowSelectSystemWindow(string question, params string[] messageId) {
            if(messageId == null || messageId.Length <= 0) {
                return;
            }
            List<string> list = GetEventTextMessage(messageId);
            if(list.Count <= 0) {
                return;
            }

            // The question is a static text key resolved with the extra true flag, while the
            // choices come from event text.
            string questionText = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(question, true);
            SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.Open(questionText, list);
        }

        /// <summary>
        /// Opens item selection limited to ingredients. GetItemSelectResult reads the chosen item.
        /// </summary>
        public void ShowItemSelectWindow() {
            SingletonMonoBehaviour<UiManager>.instance.uiItemSelectWindow.Open(ItemCategory.Ingredient, true, UiItemSelectWindow.DecideText.Hand);
        }

        public void ShowPartyInWindow(params string[] inIdList) {
            List<string> list = null;
            // When no IDs are passed, EventManager.partyInList is used instead, and nothing is
            // shown if that list is empty. Passed IDs take priority over the stored list.
            if(inIdList.IsNullOrEmpty() || inIdList.Length <= 0) {
                list = SingletonMonoBehaviour<EventManager>.instance.partyInList;
                if(list.IsNullOrEmpty() || list.Count <= 0) {
                    return;
                }
                list = UiCommon.GetPartyInText(SingletonMonoBehaviour<EventManager>.instance.partyInList);
            }
            else {
                list = UiCommon.GetPartyInText(inIdList.ToList());
            }
            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(list);
        }

        public void ShowPartyOutWindow(params string[] outIdList) {
            List<string> list = null;
            // Uses the same fallback as ShowPartyInWindow, with partyOutList.
            if(outIdList.IsNullOrEmpty() || outIdList.Length <= 0) {
                list = SingletonMonoBehaviour<EventManager>.instance.partyOutList;
                if(list.IsNullOrEmpty() || list.Count <= 0) {
                    return;
                }
                list = UiCommon.GetPartyOutText(list);
            }
            else {
                list = UiCommon.GetPartyOutText(outIdList.ToList());
            }
            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(list);
        }

        public void ShowFoodWindow(string presentId) {
            // Only the item of the first present entry is shown. A present ID with no data opens
            // nothing.
            var list = SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(presentId);
            if(list.IsNullOrEmpty()) {
                return;
            }

            StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateFoodWindow(list[0].m_itemId, ResourcesLoadCategory.Event));
        }

        public void CloseFoodWindow() {
            // Closing is skipped when UiManager holds no food window.
            if(SingletonMonoBehaviour<UiManager>.instance.uiFoodWindow != null) {
                SingletonMonoBehaviour<UiManager>.instance.uiFoodWindow.Close();
            }
        }

        public void ShowImageWindow(string textureName, float time = 1.0f, float? sizeX = null, float? sizeY = null, float? anchorX = null, float? anchorY = null) {
            // With neither size given, the default-size overload is used, and any anchors passed
            // are ignored. With either size given, the sized overload is used and each missing
            // size or anchor part becomes 0, so sizeX 300 alone gives size (300, 0) and anchor (0,
            // 0).
            if(sizeX == null && sizeY == null) {
                StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateShowImageWindow(textureName, time, ResourcesLoadCategory.Event));
            }
            else {
                Vector2 size = new Vector2(!sizeX.HasValue ? 0 : sizeX.Value, !sizeY.HasValue ? 0 : sizeY.Value);
                Vector2 anchor = new Vector2(!anchorX.HasValue ? 0 : anchorX.Value, !anchorY.HasValue ? 0 : anchorY.Value);
                StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateShowImageWindow(textureName, size, anchor, time, ResourcesLoadCategory.Event));
            }
        }

        public void CloseImageWindow(float time = 1.0f) {
            SingletonMonoBehaviour<UiManager>.instance.uiShowImageWindow.Close(time);
        }

        /// <summary>
        /// Empty IDs are ignored. The window is built by a UiManager coroutine and removed by
        /// CloseTutorialWindow.
        /// </summary>
        public void ShowTutorialWindow(string id) {
            if(id.IsNullOrEmpty()) {
                return;
            }

            StartCoroutine(SingletonMonoBehaviour<UiManager>.instance.CreateTutorialWindow(id));
        }

        public void CloseTutorialWindow() {
            SingletonMonoBehaviour<UiManager>.instance.DeleteTutorialWindow();
        }

        /// <summary>
        /// Turns the zero-based selection index into a one-based result, so the first choice
        /// returns 1 and an index of -1 returns 0.
        /// </summary>
        public int GetSelectTalkResult() {
            int result = SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.selectIndex;
            result += 1;
            return result;
        }

        /// <summary>
        /// Uses the same one-based conversion for the system select window.
        /// </summary>
        public int GetSelectSystemResult() {
            int result = SingletonMonoBehaviour<UiManager>.instance.uiSystemSelectWindow.selectIndex;
            result += 1;
            return result;
        }

        /// <summary>
        /// Returns null when no item was chosen, otherwise the chosen item's ID.
        /// </summary>
        public string GetItemSelectResult() {
            Item result = SingletonMonoBehaviour<UiManager>.instance.uiItemSelectWindow.selectedItem;
            if(result == null) {
                return null;
            }
            return result.itemId;
        }

        /// <summary>
        /// Returns 1 when an entry is selected. Otherwise it returns -1 when enablePlaceCount is
        /// zero or less, and 0 when places remain. The selection is checked first, so a selection
        /// returns 1 even with no places left.
        /// </summary>
        public int IsGenerateSystemResult() {
            int result = -1;

            if(SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.selectIndex >= 0) {
                result = 1;
            }
            else if(SingletonMonoBehaviour<UiManager>.instance.uiGenerateSystemWindow.enablePlaceCount <= 0) {
                result = -1;
            }
            else {
                result = 0;
            }

            return result;
        }

        public int GetInnResult() {
            // Casts the shop window's innAction enum to its numeric value.
            return (int)SingletonMonoBehaviour<UiManager>.instance.uiShopWindow.innAction;
        }

        public int IsShopSelectedTalk() {
            return SingletonMonoBehaviour<EventManager>.instance.isShopSelectedTalk ? 1 : 0;
        }

        public void ReShowShopWindow() {
            // Only sets the flag on EventManager; the shop window is not reopened here.
            SingletonMonoBehaviour<EventManager>.instance.isReShowShopWindow = true;
        }

        public string GetShopNpcId() {
            // Returns null when shopNpcObject is not set, otherwise its unique ID.
            string result = null;
            if(SingletonMonoBehaviour<EventManager>.instance.shopNpcObject != null) {
                result = SingletonMonoBehaviour<EventManager>.instance.shopNpcObject.GetUniqueId();
            }
            return result;
        }

        /// <summary>
        /// Finds the speaker name in three steps and stops at the first non-empty result. It tries
        /// the player name, then the unique text name for id as it is, then the unique text name
        /// with every "_A", "_D" and "_N" removed. If all three fail, talkerName keeps the name set
        /// before.
        /// </summary>
        public void SetTalkWindowCharacterName(string id) {
            string name = UiCommon.GetPlayerNameText(id);
            //プレイヤー
            if(!name.IsNullOrEmpty()) {
                SingletonMonoBehaviour<EventManager>.instance.talkerName = name;
                return;
            }
            name = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(id, Language.Invalid, 0, false);
            if(!name.IsNullOrEmpty()) {
                SingletonMonoBehaviour<EventManager>.instance.talkerName = name;
                return;
            }
            name = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(id.Replace("_A", string.Empty).Replace("_D", string.Empty).Replace("_N", string.Empty), Language.Invalid, 0, true);
            if(!name.IsNullOrEmpty()) {
                SingletonMonoBehaviour<EventManager>.instance.talkerName = name;
                return;
            }
        }

        /// <summary>
        /// An empty id, or a character that cannot be found, clears talkerTransform instead of
        /// keeping the previous one.
        /// </summary>
        public void SetTalkWindowPosition(string id, int index = 0) {
            if(id.IsNullOrEmpty()) {
                SingletonMonoBehaviour<EventManager>.instance.talkerTransform = null;
                return;
            }

            FieldCharacter character = FindCharacter(id, index);
            if(character == null) {
                SingletonMonoBehaviour<EventManager>.instance.talkerTransform = null;
                return;
            }

            SingletonMonoBehaviour<EventManager>.instance.talkerTransform = character;
        }

        public void SetTalkWindowAnchor(float? anchorX, float? anchorY) {
            // Both coordinates are needed; if either is null, the previous talkAnchor stays.
            if(anchorX != null && anchorY != null) {
                SingletonMonoBehaviour<EventManager>.instance.talkAnchor = new Vector2(anchorX.Value, anchorY.Value);
            }
        }

        public void SetTalkWindowNode(string node) {
            SingletonMonoBehaviour<EventManager>.instance.talkCharacterNode = node;
        }

        public void InputCharacterName(string id) {
            SingletonMonoBehaviour<UiManager>.instance.InputCharacterName(id);
        }

        public void SetCharacterName(string id, string uniqueTextId) {
            // Sets a player's name from unique text. An empty lookup leaves the current name
            // unchanged.
            PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(id);
            string name = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName(uniqueTextId);
            if(name.IsNullOrEmpty()) {
                return;
            }
            if(!name.IsNullOrEmpty()) {
                param.name = name;
            }			
		}

        /// <summary>
        /// The talk window and the system window have separate input-close flags.
        /// ShowTalkWindowTimeDelete only switches the talk window's flag.
        /// </summary>
        public void DisableCloseByInput() {
            SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.isDisableCloseByInput = true;
        }

        public void EnableCloseByInput() {
            SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.isDisableCloseByInput = false;
        }

        public void DisableSystemWindowCloseByInput() {
            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.disableInput = true;
        }

        public void EnableSystemWindowCloseByInput() {
            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.disableInput = false;
        }

        /// <summary>
        /// Disabling sets EventManager's flag and closes the help window at once. Enabling only
        /// clears the flag and does not reopen the window.
        /// </summary>
        public void DisableButtonHelp() {
            SingletonMonoBehaviour<EventManager>.instance.disableButtonHelp = true;
            SingletonMonoBehaviour<UiManager>.instance.uiButtonHelpWindow.Close();
        }

        public void EnableButtonHelp() {
            SingletonMonoBehaviour<EventManager>.instance.disableButtonHelp = false;
        }

        /// <summary>
        /// The energy window's flag and visibility change together: opening clears
        /// disableEnergyWindow and closing sets it.
        /// </summary>
        public void OpenEnergyWindow() {
            SingletonMonoBehaviour<EventManager>.instance.disableEnergyWindow = false;
            SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Open();
        }

		public void CloseEnergyWindow() {
            SingletonMonoBehaviour<EventManager>.instance.disableEnergyWindow = true;
            SingletonMonoBehaviour<UiManager>.instance.uiEnergyWindow.Close();
        }

        public void ShowStorePage() {
            SingletonMonoBehaviour<StoreManager>.instance.Open();
        }

        public void ShowTrialEndWindow() {
            string title = SingletonMonoBehaviour<MasterDataManager>.instance.GetUniqueTextName("ETC_9999");
            SingletonMonoBehaviour<UiManager>.instance.uiSystemWindow.Open(title);
        }

        /// <summary>
        /// Asks a yes/no question from static text TRI_0001. The extra arguments to
        /// ShowYesNoSelectWindow differ from the ones the save prompts use.
        /// </summary>
        public void ShowStoreSelectWindow() {
            string question = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("TRI_0001");
            UiCommon.ShowYesNoSelectWindow(question, 0, true, 0, false);
        }

        /// <summary>
        /// Sets current HP to the value as given. An unknown character ID is ignored.
        /// </summary>
        public void SetHitPoint(string characterId, int value) {
            PlayerParameter param = SingletonMonoBehaviour<SaveDataManager>.instance.GetPlayerParameter(characterId);
            if(param == null) {
                return;
            }

            param.nowHitPoint = value;
        }

        /// <summary>
        /// Applies to every entry in playerParameterList, whether in the party or not, and never
        /// lowers HP below 1, so HP 30 minus 50 becomes 1.
        /// </summary>
        public void SubHitPointAll(int value) {
            List<PlayerParameter> param = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList;
            for(int i = 0; i < param.Count; i++) {
                param[i].nowHitPoint -= value;
                param[i].nowHitPoint = Mathf.Max(1, param[i].nowHitPoint);
            }
        }

        public void RecoveryAll() {
            // Calls FieldPartyManager.RecoveryRatio with 100 for the first two ratios, 0 for the
            // third, and true.
            SingletonMonoBehaviour<FieldPartyManager>.instance.RecoveryRatio(100.0f, 100.0f, 0.0f, true);
        }

        public void RecoveryPlayer(string id) {
            // Only a member currently in the party is healed; unknown IDs and members outside the
            // party are ignored. HP and MP are set to their maximums and all buffs and debuffs are
            // removed.
            PlayerParameter player = SingletonMonoBehaviour<SaveDataManager>.instance.playerParameterList.Find(param => {
                if(param.characterId.Equals(id) == true) {
                    return true;
                }
                return false;
            });
            if(player == null || player.isPartyIn == false) {
                return;
            }

            player.nowHitPoint = player.maxHitPoint;
            player.nowMagicPoint = player.maxMagicPoint;
            player.RemoveAllBuffDebuff();
        }

        public void RecoveryEnemyGroup(string id) {
            // Each group member is passed in as the character, so RecoveryEnemy skips its
            // placement lookup.
            List<FieldCharacter> list = SingletonMonoBehaviour<FieldEnemyManager>.instance.GetGroup(id);
            if(list.IsNullOrEmpty()) {
                return;
            }

            for(int i = 0; i < list.Count; i++) {
                RecoveryEnemy(null, 0, list[i]);
            }
        }

        public void RecoveryEnemy(string id, int index = 0, FieldCharacter character = null) {
            // A supplied character takes priority; id and index are used only to find one by
            // placement ID. Only HP and MP are restored, and buffs are left as they are, unlike
            // RecoveryPlayer.
            character = (character != null) ? character : SingletonMonoBehaviour<FieldEnemyManager>.instance.FindFromPlacementId(id, index);
            if(character == null) {
                return;
            }

            EnemyParameter param = character.GetParameter<EnemyParameter>();
            if(param != null) {
                param.nowHitPoint = param.maxHitPoint;
                param.nowMagicPoint = param.maxMagicPoint;
            }
        }

        /// <summary>
        /// The player parameter is tried first and the enemy parameter second. A character with
        /// neither is left unchanged.
        /// </summary>
        public void SetLevel(string id, int level, int index = 0) {
            FieldCharacter character = FindCharacter(id, index);
            if(character == null) {
                return;
            }

            PlayerParameter player = character.GetParameter<PlayerParameter>();
            if(player != null) {
                player.SetLevel(level);
                return;
            }

            EnemyParameter enemy = character.GetParameter<EnemyParameter>();
            if(enemy != null) {
                enemy.SetLevel(level);
                return;
            }
        }

        /// <summary>
        /// Returns the conversation row as a dictionary with the keys textId, motionName and
        /// disableSpin, where the bool becomes 1 or 0. A missing row returns null, and when
        /// errorLog is above 0 a debug assertion fails first.
        /// </summary>
        public Dictionary<object, object> GetConversationData(string id, int errorLog = 1){
            MstConversationTextData.Param param = SingletonMonoBehaviour<MasterDataManager>.instance.GetConversationTextData(id);
            if(param == null) {
				if(errorLog > 0) {
					Debug.Assert(false, "ミエテルキー：個別会話情報がありません [CharacterId,ConversationTextId]["+id+"]");
				}
                return null;
            }

            Dictionary<object, object> data = new Dictionary<object, object>() {
                { "textId", param.m_textId },
                { "motionName", param.m_motionName },
                { "disableSpin", param.m_disableSpin ? 1 : 0 }
            };
            return data;
        }

        /// <summary>
        /// Returns null unless the character exists and has an NpcParameter, otherwise its
        /// scriptArgument.
        /// </summary>
        public string GetPlacementArgument(string id, int index = 0) {
            FieldCharacter character = FindCharacter(id, index);
            if(character == null) {
                return null;
            }

            NpcParameter param = character.GetParameter<NpcParameter>();
            if(param == null) {
                return null;
            }

            return param.scriptArgument;
        }

        /// <summary>
        /// Chooses the motion a placed character starts in. For NPCs and enemies, the placement
        /// row's m_placementMotion is used when set, and the character's idle state otherwise. Any
        /// other category, or a missing row, also gives the idle state. The row is looked up by id
        /// alone, so index only decides which character's idle state is used.
        /// </summary>
        public string GetPlacementMotion(string id, int index = 0) {
            FieldCharacter character = FindCharacter(id, index);
            if(character == null) {
                return null;
            }

            CharacterParameter param = character.GetParameter<CharacterParameter>();
            if(param == null) {
                return null;
            }

            switch(param.GetCategory()) {
                case CharacterParameter.Category.Npc: {
                        MstNpcPlacementData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetNpcPlacementDataFromId(id);
                        if(data != null) {
                            return data.m_placementMotion.IsNullOrEmpty() ? character.idleStateName : data.m_placementMotion;
                        }
                    }
                    break;
                case CharacterParameter.Category.Enemy: {
                        MstEnemyPlacementData.Param data = SingletonMonoBehaviour<MasterDataManager>.instance.GetEnemyPlacementDataFromId(id);
                        if(data != null) {
                            return data.m_placementMotion.IsNullOrEmpty() ? character.idleStateName : data.m_placementMotion;
                        }
                    }
                    break;
            }

            return character.idleStateName;
        }
    }
}
