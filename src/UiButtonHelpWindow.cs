/*
 * Builds a row of button prompts, each a key icon with localized text, from either a preset screen
 * Type or a caller-supplied list of HelpType entries. Open picks one of the two sources and skips
 * the rebuild when the request matches the one already shown. Otherwise it refills m_infoList
 * through the matching Customize method, and CreateUiButtonHelpItem turns that list into pooled
 * item instances laid out leftward from the parent's origin. m_type and m_helpType are kept
 * mutually exclusive: each Open clears the other one, and Close clears both. On Android and iPhone
 * most entries are skipped; only the Event, TalkEvent and MemoryExtraction presets add prompts
 * there, so the row is often empty and its parent hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	/// <summary>
	/// Window that shows the prompt row; its own active flag is what showing reports, and Awake
	/// starts it hidden until the first Open.
	/// </summary>
	public class UiButtonHelpWindow : UiBaseWindow
	{
		/// <summary>
		/// Preset screens accepted by Open(Type); each value is a case in CustomizeUiInfoFromType.
		/// Invalid and the cases with empty blocks (SortFinish, CampStatusNameInput,
		/// CampFoodInformation, ShopMaterialDetail, ShopSpecialEffectDetail) produce no prompts,
		/// which hides the row.
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// Being zero, this is also the default of m_type, so a fresh window already counts as
			/// showing Invalid; Open(List) and Close set it back to this value.
			/// </summary>
			Invalid = 0,

			Decide,
			DecideBack,
			DecideCancel,
			Check,
			Enter,
			Talk,
			BackLog,
			Ride,
			Landing,
			Confirm,
			Sort,
			ListSort,
			SortFinish,
			SwitchCategory,
			ListSwitchCategory,
			List,
			Event,
			TalkEvent,
			MemoryExtraction,
			CampTop,
			CampItem,
			CampItemSwap,
			CampSkill,
			CampSkillNotSelect,
			CampSkillHaveOriginalCommand,
			CampSkillHaveOriginalCommandNotSelect,
			CampSkillShowTutorial,
			CampSkillShowTutorialEnableLog,
			CampEquipmentSelectCategory,
			CampEquipmentSelectItem,
			CampMemoryArtifact,
			CampMemoryFloorPassive,
			CampMemoryFloorPassiveEnable,
			CampMemoryFloorPassiveDisable,
			CampPartyDefault,
			CampConfig,
			CampStatusTop,
			CampStatusNameInput,
			CampFoodInformation,
			CampTips,
			CampEquipmentSelectSpriteCategory,
			CampEquipmentSelectSpriteItem,
			ShopTrade,
			ShopMaterialDetail,
			MaterialInfo,
			ShopStrengtheningResult,
			ShopSelectInheritSource,
			ShopSpecialEffectDetail,
			ShopInheritResult,
			ShopListSwitchCategory,
			ShopListSwitchCategoryGuard,
			ItemSelect,
			SaveDataList,
			ArtifactList,
			ArtifactEnable,
			ArtifactDisable,
			RecordViewMode,
			RecordViewModeEnd,
			RecordCharacter,
			RecordCharacterEnd,
			RecordMachinery,
			RecordOriginalCommand,
			GoToMoon,
			GoToMoonLanding,
			Monument,
			ShipMoving,
			AirshipLanding,
			AirshipMoving,
			BattlePause,
			BattleOriginalCommandSlot,
			BattleMoneyThrow,
			BattleOther,
		}

		/// <summary>
		/// Single prompts that callers combine in Open(List); list order is display order, and one
		/// entry can add zero entries (failed platform or game-state check), one entry, or four
		/// (keyboard guide for the sticks).
		/// </summary>
		public enum HelpType
		{
			Next,
			Swap,
			Switch,
			Decide,
			Cancel,
			Back,
			Ride,
			Landing,
			Confirm,
			MemberChange,
			Boarding,
			GetOffMachine,
			Pause,
			PauseFinish,
			SetsunaSystem,
			Finish,
			StopSlot,
			EscapeMode,
			CancelEscapeMode,
			CharacterSelect,
			CharacterMove,
			CharacterChangeDir,
			InfoSwitching,
			Menu,
			MachineStateDefault,
			MachineStateDeplaning,
			MachineStateBoarding,
			QuickSave,
			MapSize,
			AirShipCall,
			MachinerySkillMenu,
			PartyTalk,
		}

		/// <summary>
		/// Gap placed before an item whose description is non-empty; ICONS_SPACE is the tighter gap
		/// before an icon-only item, so pairs such as R2 then L2 sit close and read as sharing R2's
		/// label.
		/// </summary>
		private const float HELP_SPACE = 20.0f;
		private const float ICONS_SPACE = 5.0f;

		/// <summary>
		/// Container the item instances are parented to; CreateUiButtonHelpItem hides it when
		/// m_infoList is empty.
		/// </summary>
		[SerializeField] private Transform m_parent;
		/// <summary>
		/// Template cloned once per extra slot the pool needs.
		/// </summary>
		[SerializeField] private UiButtonHelpItem m_uiButtonHelpBase;

		/// <summary>
		/// Preset last built; Open(Type) compares against it to avoid rebuilding.
		/// </summary>
		private Type m_type;
		/// <summary>
		/// Copy of the last list given to Open(List), or null when a preset is shown or the window
		/// was closed.
		/// </summary>
		private List<HelpType> m_helpType;
		/// <summary>
		/// Pool of created items; it only grows, and slots beyond m_infoList.Count are deactivated
		/// instead of destroyed.
		/// </summary>
		private List<UiButtonHelpItem> m_helps = new List<UiButtonHelpItem>();
		/// <summary>
		/// Entries produced by a Customize method and consumed, in order, by
		/// CreateUiButtonHelpItem.
		/// </summary>
		private List<HelpInfo> m_infoList = new List<HelpInfo>();

		/// <summary>
		/// Uses activeSelf, so it reports the window's own flag even when a parent object is
		/// inactive.
		/// </summary>
		public override bool showing
		{
			get { return gameObject.activeSelf; }
		}

		/// <summary>
		/// Reads Invalid while a HelpType list is being shown, as well as after Close.
		/// </summary>
		public Type type
		{
			get { return m_type; }
		}

		/// <summary>
		/// Starts hidden; only Open makes the window visible.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			
			SetActive(false);
		}

		/// <summary>
		/// Adds nothing beyond the base per-frame work.
		/// </summary>
		protected override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// Builds prompts for a preset screen. Activation happens before the equality check so a
		/// repeated request still shows the window. A repeat with the same type returns early,
		/// which also means conditions read during the build (food item, tutorial window, event
		/// values) are not re-read; calling Close first forces a fresh build.
		/// </summary>
		public void Open(Type type)
		{
			SetActive(true);

			if (m_type == type)
			{
				return;
			}

			m_type = type;
			// Dropping the stored list keeps a later Open(List) from matching a list that is no
			// longer displayed.
			m_helpType = null;
			CustomizeUiInfoFromType();

			CreateUiButtonHelpItem();
		}

		/// <summary>
		/// Builds prompts from an explicit list; the list must be non-null because its Count is
		/// read. Comparison is element by element, so [Pause, QuickSave] repeated is skipped, while
		/// [QuickSave, Pause] rebuilds because order is display order.
		/// </summary>
		public void Open(List<HelpType> types)
		{
			SetActive(true);

			// A count mismatch or a null stored list goes straight to a rebuild without the loop.
			if (m_helpType != null && m_helpType.Count == types.Count)
			{
				bool isSame = true;
				for (int i = 0; i < m_helpType.Count; ++i)
				{
					if (m_helpType[i] != types[i])
					{
						isSame = false;
						break;
					}
				}
				if (isSame)
				{
					return;
				}
			}
			// Stores a copy so later changes to the caller's list cannot make the next comparison
			// match or miss wrongly.
			m_helpType = new List<HelpType>(types);
			// Clearing the preset means a following Open(Type) with any real type sees a
			// difference and rebuilds.
			m_type = Type.Invalid;
			CustomizeUiInfoFromHelpType(types);

			CreateUiButtonHelpItem();
		}

		/// <summary>
		/// Does nothing when already hidden. Resetting both keys makes the next Open rebuild even
		/// for an identical request; m_infoList and the pooled items are left as they are and
		/// simply refilled later.
		/// </summary>
		public void Close()
		{
			if (!showing)
			{
				return;
			}

			m_type = Type.Invalid;
			m_helpType = null;
			SetActive(false);
		}

		/// <summary>
		/// Turns the current m_infoList into visible items in two passes: grow the pool to fit,
		/// then fill and position every slot. It reads m_infoList as it stands, so it is called
		/// after a Customize method has refilled it.
		/// </summary>
		public void CreateUiButtonHelpItem()
		{
			// Indices already covered by the pool are skipped. With 3 pooled items and 5 entries,
			// only indices 3 and 4 are instantiated and named "3" and "4".
			for (int i = 0; i < m_infoList.Count; ++i)
			{
				if (i < m_helps.Count)
				{
					continue;
				}

				UiButtonHelpItem item = UnityEngine.Object.Instantiate<UiButtonHelpItem>(m_uiButtonHelpBase);
				// Passing false keeps the template's local layout rather than its world position
				// under the new parent.
				item.rectTransform.SetParent(m_parent.transform, false);
				item.name = i.ToString();
				m_helps.Add(item);
			}

			// Running x offset. It starts at zero and only decreases, so the first entry sits at
			// the parent's origin and later entries extend to the left of it.
			float addWidth = 0.0f;
			for (int i = 0; i < m_helps.Count; ++i)
			{
				// Surplus slots from an earlier, longer list are hidden rather than removed.
				if (i >= m_infoList.Count)
				{
					m_helps[i].SetActive(false);
				}
				else
				{
					m_helps[i].SetActive(true);
					// Entries from the KeyConfig overload carry a sprite; entries from the
					// texture-name overload leave sprite null and use the name instead.
					if(m_infoList[i].sprite != null)
					{
						m_helps[i].Set(m_infoList[i].sprite, m_infoList[i].textOperation, m_infoList[i].textDescription);
					}
					else
					{
						m_helps[i].Set(m_infoList[i].textureName, m_infoList[i].textOperation, m_infoList[i].textDescription);
					}
					m_helps[i].SetLocalPositionX(addWidth);
					// Example with widths 40, 30 and 50, where the second entry has no description
					// and the third has one: item 0 is placed at 0, then -40-5 puts item 1 at -45,
					// then -45-30-20 puts item 2 at -95.
					addWidth -= m_helps[i].GetWidth(); 
					// No gap is added after the last item.
					if (i + 1 < m_infoList.Count)
					{
						// The gap depends on the next entry's description, not the current one's;
						// descriptions are never null here because HelpInfo and AddInfo default
						// them to string.Empty.
						if (m_infoList[i+1].textDescription.IsNullOrEmpty())
						{
							addWidth -= ICONS_SPACE;
						}
						else
						{
							addWidth -= HELP_SPACE;

						}
					}
				}
			}

			// Hides the container when there is nothing to show; the window itself stays active,
			// so showing remains true.
			if (m_infoList.Count <= 0)
			{
				m_parent.gameObject.SetActive(false);
			}
			else
			{
				m_parent.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Adds an entry identified by texture name. Text ids are resolved through
		/// MasterDataManager right away, so the strings are fixed at build time. A null or empty id
		/// gives an empty string, which makes the entry icon-only for spacing.
		/// </summary>
		private void AddInfo(string textureName, string textIdDescription = null, string textIdOperation = null)
		{
			HelpInfo info = new HelpInfo();
			info.textureName = textureName;
			info.textDescription = !textIdDescription.IsNullOrEmpty() ?  SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(textIdDescription, false) : string.Empty;
			info.textOperation = !textIdOperation.IsNullOrEmpty() ? SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(textIdOperation, false) : string.Empty;
			m_infoList.Add(info);
		}

		/// <summary>
		/// Adds an entry whose icon sprite UiCommon looks up from the key. Calls with no
		/// description id, such as L2 after R2, give an icon-only partner placed with the small
		/// gap.
		/// </summary>
		private void AddInfo(KeyConfig key, string textIdDescription = null, string textIdOperation = null)
		{
			HelpInfo info = new HelpInfo();
			info.sprite = UiCommon.GetKeyConfigSprite(key);
			info.textDescription = !textIdDescription.IsNullOrEmpty() ? SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(textIdDescription, false) : string.Empty; ;
			info.textOperation = !textIdOperation.IsNullOrEmpty() ? SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData(textIdOperation, false) : string.Empty; ;
			m_infoList.Add(info);
		}

		/// <summary>
		/// 表示ボタン情報をTypeからカスタマイズ
		/// </summary>
		private void CustomizeUiInfoFromType()
		{
			// Cleared first so entries from the previous build do not accumulate.
			m_infoList.Clear();

			// Without a GameManager instance the platform counts as WindowsEditor, so the
			// non-mobile prompts are added.
			var platform = RuntimePlatform.WindowsEditor;
			if(SingletonMonoBehaviour<GameManager>.instance != null)
			{
				platform = SingletonMonoBehaviour<GameManager>.instance.runtimePlatform;
			}

			// AddInfo calls within a case run in display order from right to left. A value with no
			// case, such as Invalid, leaves the list empty.
			switch (m_type)
			{
				case Type.Decide:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Circle, "MNU0041");
					}
					break;
				case Type.DecideBack:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Cross, "MNU0004");
						AddInfo(KeyConfig.Circle, "MNU0041");
					}
					break;
				case Type.DecideCancel:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Cross, "MNU0042");
						AddInfo(KeyConfig.Circle, "MNU0041");
					}
					break;
				case Type.Check:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Circle, "MNU0050");
					}
					break;
				case Type.Enter:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Circle, "MNU0051");
					}
					break;
				case Type.Talk:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Circle, "MNU0052");
					}
					break;
				case Type.BackLog:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R1, "MNU0006");
						AddInfo(KeyConfig.L1, "MNU0004");
						AddInfo(KeyConfig.Cross, "MNU0110");
					}
					break;
				case Type.Ride:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Circle, "MNU0053");
					}
					break;
				case Type.Landing:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Circle, "MNU0055");
					}
					break;
				case Type.Confirm:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Circle, "MNU0069");
					}
					break;
				case Type.Sort:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Triangle, "MNU0062");
					}
					break;
				case Type.ListSort:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						// No text id, so L2 becomes an icon-only entry placed ICONS_SPACE to the
						// left of the labelled R2.
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.Triangle, "MNU0062");
					}
					break;
				case Type.SortFinish:
					// The empty block leaves m_infoList cleared, so this preset shows no prompts
					// and hides the container.
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{ }
					break;
				case Type.SwitchCategory:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
					}
					break;
				case Type.ListSwitchCategory:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
					}
					break;
				case Type.List:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
					}
					break;
				// No platform check here, so this prompt appears on mobile as well.
				case Type.Event:
					{
						AddInfo(KeyConfig.Start, "MNU0038");
					}
					break;
				case Type.TalkEvent:
					{
						AddInfo(KeyConfig.Start, "MNU0038");
						AddInfo(KeyConfig.L1, "MNU0073");
					}
					break;
				case Type.MemoryExtraction:
					{
						AddInfo(KeyConfig.Start, "MNU0038");
						// L1 is added only when TalkTextList has at least 2 items and, after
						// subtracting the talk window's remaining lines (fullTextListCount -
						// textIndex - 1), at least 2 are left. Example: 5 items, fullTextListCount
						// 10 and textIndex 6 leave 3 remaining; 5 - 3 = 2, so L1 is added.
						if (SingletonMonoBehaviour<EventManager>.instance.TalkTextList.Count >= 2
							&& (SingletonMonoBehaviour<EventManager>.instance.TalkTextList.Count - (SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.fullTextListCount - SingletonMonoBehaviour<UiManager>.instance.uiTalkWindow.textIndex - 1)) >= 2)
						{
							AddInfo(KeyConfig.L1, "MNU0073");
						}
						// Passes both a description id and an operation id, so this entry shows
						// two texts.
						AddInfo(KeyConfig.Square, "MNU0232","MNU0290");
					}
					break;
				case Type.CampTop:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R1, "MNU0235");
						// The Square prompt depends on GetFoodItemId returning a non-empty id.
						if (!SingletonMonoBehaviour<GameManager>.instance.GetFoodItemId().IsNullOrEmpty())
						{
							AddInfo(KeyConfig.Square, "MNU0234");
						}
					}
					break;
				case Type.CampItem:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Square, "MNU0170");
						AddInfo(KeyConfig.Triangle, "MNU0062");
					}
					break;
				case Type.CampItemSwap:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Square, "MNU0170");
					}
					break;
				case Type.CampSkill:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0215");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Square, "MNU0227");
					}
					break;
				case Type.CampSkillNotSelect:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0215");
						AddInfo(KeyConfig.L1);
					}
					break;
				case Type.CampSkillHaveOriginalCommand:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0215");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Square, "MNU0227");
						AddInfo(KeyConfig.Triangle, "MNU0246");
					}
					break;
				case Type.CampSkillHaveOriginalCommandNotSelect:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0215");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Triangle, "MNU0246");
					}
					break;
				case Type.CampSkillShowTutorial:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						// The Cross prompt needs both an existing tutorial window and its
						// isCloseCross flag.
						if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow != null && SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.isCloseCross)
						{
							AddInfo(KeyConfig.Cross, "MNU0013");
						}
						AddInfo(KeyConfig.Circle, "MNU0006");
					}
					break;
				case Type.CampSkillShowTutorialEnableLog:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.L1, "MNU0073");
						if (SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow != null && SingletonMonoBehaviour<UiManager>.instance.uiTutorialWindow.isCloseCross)
						{
							AddInfo(KeyConfig.Cross, "MNU0013");
						}
						AddInfo(KeyConfig.Circle, "MNU0006");
					}
					break;
				case Type.CampEquipmentSelectCategory:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R1, "MNU0215");
						AddInfo(KeyConfig.L1);
					}
					break;
				case Type.CampEquipmentSelectItem:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R1, "MNU0215");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Triangle, "MNU0016");
					}
					break;
				case Type.CampMemoryArtifact:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Triangle, "MNU0062");
					}
					break;
				case Type.CampMemoryFloorPassive:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.Square, "MNU0076");
						AddInfo(KeyConfig.Triangle, "MNU0062");
						AddInfo(KeyConfig.Cross, "MNU0270");
					}
					break;
				case Type.CampMemoryFloorPassiveEnable:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						// Inserts an R1/L1 pair between L2 and Square only when
						// AddArtifactListInfo finds more than one list.
						AddArtifactListInfo();
						AddInfo(KeyConfig.Square, "MNU0076");
						AddInfo(KeyConfig.Triangle, "MNU0062");
						AddInfo(KeyConfig.Cross, "MNU0270");
						AddInfo(KeyConfig.Circle, "MNU0245");
					}
					break;
				case Type.CampMemoryFloorPassiveDisable:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddArtifactListInfo();
						AddInfo(KeyConfig.Square, "MNU0076");
						AddInfo(KeyConfig.Triangle, "MNU0062");
						AddInfo(KeyConfig.Cross, "MNU0270");
						AddInfo(KeyConfig.Circle, "MNU0244");
                    }
					break;
				case Type.CampPartyDefault:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Triangle, "MNU0176");
					}
					break;
				case Type.CampConfig:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
						// The text id comes from UiCommon for the platform read straight from
						// GameManager, not from the local platform variable.
						AddInfo(KeyConfig.Square, UiCommon.GetOpenKeyConfigTextKey(SingletonMonoBehaviour<GameManager>.instance.runtimePlatform));
						AddInfo(KeyConfig.Triangle, "MNU0420");
					}
					break;
				case Type.CampStatusTop:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R1, "MNU0229");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Square, "MNU0227");
					}
					break;
				case Type.CampStatusNameInput:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{ }
					break;
				case Type.CampFoodInformation:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{ }
					break;
				case Type.CampTips:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
					}
					break;
				case Type.CampEquipmentSelectSpriteCategory:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R1, "MNU0215");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Square, "MNU0227");
						AddInfo(KeyConfig.Triangle, "MNU0016");
					}
					break;
				case Type.CampEquipmentSelectSpriteItem:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.Square, "MNU0227");
						AddInfo(KeyConfig.Triangle, "MNU0062");
					}
					break;
				case Type.ShopTrade:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Triangle, "MNU0103");
					}
					break;
				case Type.ShopMaterialDetail:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{ }
					break;
				case Type.MaterialInfo:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.Triangle, "MNU0103");
					}
					break;
				case Type.ShopStrengtheningResult:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Circle, "MNU0167");
					}
					break;
				case Type.ShopSelectInheritSource:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Triangle, "MNU0165");
					}
					break;
				case Type.ShopSpecialEffectDetail:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{ }
					break;
				case Type.ShopInheritResult:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Cross, "MNU0168");
					}
					break;
				case Type.ShopListSwitchCategory:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
					}
					break;
				case Type.ShopListSwitchCategoryGuard:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Square, "MNU0449");
					}
					break;
				case Type.ItemSelect:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.Cross, "MNU0243");
					}
					break;
				case Type.SaveDataList:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.Triangle, "MNU0021");
					}
					break;
				case Type.ArtifactList:
					if (platform != RuntimePlatform.Android && platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.Triangle, "MNU0103");
					}
					break;
				case Type.ArtifactEnable:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Square, "MNU0244");
					}
					break;
				case Type.ArtifactDisable:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Square, "MNU0245");
					}
					break;
				case Type.RecordViewMode:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Triangle, "MNU0106");
					}
					break;
				case Type.RecordViewModeEnd:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Cross, "MNU0107");
					}
					break;
				case Type.RecordCharacter:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Square, "MNU0239");
						AddInfo(KeyConfig.Triangle, "MNU0106");
					}
					break;
				case Type.RecordCharacterEnd:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
					}
					break;
				case Type.RecordMachinery:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R2, "MNU0066");
						AddInfo(KeyConfig.L2);
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
						AddInfo(KeyConfig.Square, "MNU0240");
						AddInfo(KeyConfig.Triangle, "MNU0106");
					}
					break;
				case Type.RecordOriginalCommand:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.R1, "MNU0099");
						AddInfo(KeyConfig.L1);
					}
					break;
				case Type.GoToMoon:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						// Called first, so the minimap prompt, when enabled, is the rightmost
						// entry.
						AddMapSizeInfo();
						AddInfo(KeyConfig.Start, "MNU0048");
						AddInfo(KeyConfig.Square, "MNU0084");
					}
					break;
				case Type.GoToMoonLanding:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddMapSizeInfo();
						AddInfo(KeyConfig.Start, "MNU0048");
						AddInfo(KeyConfig.Square, "MNU0084");
						AddInfo(KeyConfig.Circle, "MNU0055");
					}
					break;
				case Type.Monument:
					if (platform != RuntimePlatform.Android && 
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Square, "MNU0227");
						AddInfo(KeyConfig.R1, "MNU0069");
						AddInfo(KeyConfig.Circle, "MNU0180");
                    }
					break;
				case Type.ShipMoving:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddMapSizeInfo();
						AddInfo(KeyConfig.Start, "MNU0048");
						AddInfo(KeyConfig.R1, "MNU0274");
					}
					break;
				case Type.AirshipLanding:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddMapSizeInfo();
						AddInfo(KeyConfig.Start, "MNU0048");
						AddInfo(KeyConfig.R1, "MNU0274");
						AddInfo(KeyConfig.Circle, "MNU0055");
					}
					break;
				case Type.AirshipMoving:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddMapSizeInfo();
						AddInfo(KeyConfig.Start, "MNU0048");
						AddInfo(KeyConfig.R1, "MNU0274");
					}
					break;
				case Type.BattlePause:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Start, "MNU0096");
						// The R1/L1 pair is added only when the save data's event value 2012 is
						// above zero.
						if (SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2012) > 0)
						{
							AddInfo(KeyConfig.R1, "MNU0098");
							AddInfo(KeyConfig.L1);
						}
					}
					break;
				case Type.BattleOriginalCommandSlot:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Start, "MNU0044");
						AddInfo(KeyConfig.Circle, "MNU0127");
					}
					break;
				case Type.BattleMoneyThrow:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Start, "MNU0044");
						AddInfo(KeyConfig.Circle, "MNU0041");
					}
					break;
				case Type.BattleOther:
					if (platform != RuntimePlatform.Android &&
						platform != RuntimePlatform.IPhonePlayer)
					{
						AddInfo(KeyConfig.Start, "MNU0044");
					}
					break;
			}
		}

		/// <summary>
		/// 表示ボタン情報をHelpTypeからカスタマイズ
		/// </summary>
		private void CustomizeUiInfoFromHelpType(List<HelpType> types)
		{
			// Cleared first so only this list's entries remain.
			m_infoList.Clear();
			var platform = RuntimePlatform.WindowsEditor;
			if (SingletonMonoBehaviour<GameManager>.instance != null)
			{
				platform = SingletonMonoBehaviour<GameManager>.instance.runtimePlatform;
			}
			// Entries are processed in list order, which becomes right-to-left display order. A
			// duplicate HelpType adds its prompt twice, and an empty list leaves nothing, so the
			// container is hidden.
			for(int i = 0; i < types.Count; ++i)
			{
				switch (types[i])
				{
					case HelpType.Next:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.R1, "MNU0006");
						}
						break;
					case HelpType.Swap:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Square, "MNU0170");
						}
						break;
					case HelpType.Switch:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Triangle, "MNU0046");
						}
						break;
					case HelpType.Decide:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Cross, "MNU0041");
						}
						break;
					case HelpType.Cancel:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Circle, "MNU0042");
						}
						break;
					case HelpType.Back:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Circle, "MNU0004");
						}
						break;
					case HelpType.Ride:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Cross, "MNU0053");
						}
						break;
					case HelpType.Landing:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Circle, "MNU0055");
						}
						break;
					case HelpType.Confirm:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Cross, "MNU0069");
						}
						break;
					case HelpType.MemberChange:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Triangle, "MNU0101");
						}
						break;
					case HelpType.Boarding:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.L1, "MNU0093");
						}
						break;
					case HelpType.GetOffMachine:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.L1, "MNU0094");
						}
						break;
					case HelpType.Pause:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Start, "MNU0044");
						}
						break;
					case HelpType.PauseFinish:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Start, "MNU0096");
						}
						break;
					case HelpType.SetsunaSystem:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Square, "MNU0100");
						}
						break;
					case HelpType.Finish:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Circle, "MNU0110");
						}
						break;
					case HelpType.StopSlot:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Cross, "MNU0127");
						}
						break;
					case HelpType.EscapeMode:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							// Like the MemoryExtraction Square entry, this one supplies both a
							// description and an operation text.
							AddInfo(KeyConfig.R1, "MNU0177", "MNU0184");
						}
						break;
					case HelpType.CancelEscapeMode:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.R1, "MNU0178", "MNU0185");
						}
						break;
					case HelpType.CharacterSelect:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							// May add one stick entry or four keyboard entries, depending on the
							// keyboard-guide setting.
							AddRightStickInfo("MNU0179");
						}
						break;
					case HelpType.CharacterMove:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddLeftStickInfo("MNU0181");
						}
						break;
					case HelpType.CharacterChangeDir:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddRightStickInfo("MNU0182");
						}
						break;
					case HelpType.InfoSwitching:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.L1, "MNU0183");
						}
						break;
					case HelpType.Menu:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Triangle, "MNU0273");
						}
						break;
					case HelpType.MachineStateDefault:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.L1, "MNU0292");
						}
						break;
					case HelpType.MachineStateDeplaning:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.L1, "MNU0291");
						}
						break;
					case HelpType.MachineStateBoarding:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.L1, "MNU0293");
						}
						break;
					case HelpType.QuickSave:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.Start, "MNU0048");
						}
						break;
					case HelpType.MapSize:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer) 
						{
							// Adds nothing when the minimap is disabled, even on non-mobile
							// platforms.
							AddMapSizeInfo();
						}
						break;
					case HelpType.AirShipCall:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							// The Square prompt appears only when GameManager reports airship
							// calling as enabled.
							AddAirShipCallInfo();
						}
						break;
					case HelpType.MachinerySkillMenu:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddMachinerySkillMenuInfo();
						}
						break;
					case HelpType.PartyTalk:
						if (platform != RuntimePlatform.Android &&
							platform != RuntimePlatform.IPhonePlayer)
						{
							AddInfo(KeyConfig.R1, "MNU0274");
						}
						break;
				}
			}
		}

		/// <summary>
		/// Adds the R2 prompt only when the minimap is enabled; used by several presets and by
		/// HelpType.MapSize.
		/// </summary>
		private void AddMapSizeInfo()
		{
			if (SingletonMonoBehaviour<GameManager>.instance.IsEnableMinimap())
			{
				AddInfo(KeyConfig.R2, "MNU0092");
			}
		}

		/// <summary>
		/// Adds the Square prompt only when GameManager allows the airship call.
		/// </summary>
		private void AddAirShipCallInfo()
		{
			if (SingletonMonoBehaviour<GameManager>.instance.IsEnableAirshipCall())
			{
				AddInfo(KeyConfig.Square, "MNU0233");
			}
		}

		/// <summary>
		/// The R1/L1 list-switch pair is added only when there are at least two floor-passive
		/// lists; with one list there is nothing to switch between.
		/// </summary>
		private void AddArtifactListInfo()
		{
			if(SingletonMonoBehaviour<GameManager>.instance.GetFloorPassiveListNumber() > 1)
			{
				AddInfo(KeyConfig.R1, "MNU0275");
				AddInfo(KeyConfig.L1);
			}
		}

		/// <summary>
		/// All four conditions must hold: not on the world map, machinery enabled, boost or scan
		/// menu enabled, and the save data's event value 2008 at or below zero.
		/// </summary>
		private void AddMachinerySkillMenuInfo()
		{
			if (!SceneChangeManager.isWorldMap && SingletonMonoBehaviour<GameManager>.instance.IsEnableMachinery())
			{
				if (
					SingletonMonoBehaviour<GameManager>.instance.IsEnableMachineryMenuBoost() ||
					SingletonMonoBehaviour<GameManager>.instance.IsEnableMachineryMenuScan()
					)
				{
					if(SingletonMonoBehaviour<SaveDataManager>.instance.GetEventValue(2008) <= 0)
					{
						AddInfo(KeyConfig.Square, "MNU0070");
					}
				}
			}
		}

		/// <summary>
		/// With the keyboard guide on, D carries the label and S, A and W are icon-only, spaced
		/// with ICONS_SPACE. Since the first entry is rightmost, they read W A S D from left to
		/// right; otherwise a single left-stick texture carries the label.
		/// </summary>
		private void AddLeftStickInfo(string textIdDescription)
		{
			if (SingletonMonoBehaviour<SaveDataManager>.instance.GetSystemConfig().m_isKeyboardGuide)
			{
				AddInfo(KeyConfig.KeyD, textIdDescription);
				AddInfo(KeyConfig.KeyS);
				AddInfo(KeyConfig.KeyA);
				AddInfo(KeyConfig.KeyW);
			}
			else
			{
				AddInfo(UiCommon.TEXTURE_STICK_LEFT, textIdDescription);
			}
		}

		/// <summary>
		/// Same pattern using texture names: right carries the label, then down, left and up, which
		/// read up, left, down, right from left to right. Otherwise a single right-stick texture
		/// entry is added.
		/// </summary>
		private void AddRightStickInfo(string textIdDescription)
		{
			if (SingletonMonoBehaviour<SaveDataManager>.instance.GetSystemConfig().m_isKeyboardGuide)
			{
				AddInfo(UiCommon.TEXTURE_KEYBOARD_RIGHT, textIdDescription);
				AddInfo(UiCommon.TEXTURE_KEYBOARD_DOWN);
				AddInfo(UiCommon.TEXTURE_KEYBOARD_LEFT);
				AddInfo(UiCommon.TEXTURE_KEYBOARD_UP);
			}
			else
			{
				AddInfo(UiCommon.TEXTURE_STICK_RIGHT, textIdDescription);
			}
		}

		/// <summary>
		/// Plain data per prompt. sprite is null for texture-name entries, and the strings default
		/// to empty so CreateUiButtonHelpItem can test descriptions and pass texts without null
		/// checks.
		/// </summary>
		private class HelpInfo
		{
			/// <summary>
			/// スプライト
			/// わざわざテクスチャ名にキャストするより楽なのでこちらにする
			/// </summary>
			public Sprite sprite;
			/// <summary>
			/// テクスチャ名
			/// </summary>
			public string textureName = string.Empty;
			/// <summary>
			/// 操作方法テキスト
			/// </summary>
			public string textOperation = string.Empty;
			/// <summary>
			/// 説明文テキスト
			/// </summary>
			public string textDescription = string.Empty;
		}
	}
}
