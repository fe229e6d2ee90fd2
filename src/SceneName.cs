/// <summary>
/// Holds scene names as string constants, each value spelled exactly like its identifier, and
/// gathers all 63 into one array in declaration order. Code can name a scene through a constant
/// instead of a literal, so a typo becomes a compile error rather than a failed lookup at run time.
/// Code can also walk `names` to visit every scene or to test whether a string is one of them.
/// Entries cover boot and title flow, many UI windows, the end roll and a few test scenes.
/// </summary>
public static class SceneName
{
	/// <summary>
	/// These are `const`, so C# copies their text into each assembly that reads them at compile
	/// time. After changing a value, those assemblies must be rebuilt, or they keep using the old
	/// string.
	/// </summary>
	public const string BootInitialize = "BootInitialize";
	public const string Download = "Download";
	public const string Boot = "Boot";
	public const string Title = "Title";
	public const string Logo = "Logo";
	public const string Ending = "Ending";
	/// <summary>
	/// Most entries from here to `UiDropIconWindow` follow a Ui…Window pattern. `UiAnalogStick`,
	/// `UiVirtualPad` and `UiScreenTap` do not end in Window, so a filter on that suffix would skip
	/// them.
	/// </summary>
	public const string UiBootMenuWindow = "UiBootMenuWindow";
	public const string UiTitleWindow = "UiTitleWindow";
	public const string UiLogoWindow = "UiLogoWindow";
	public const string UiAnalogStick = "UiAnalogStick";
	public const string UiVirtualPad = "UiVirtualPad";
	public const string UiEnergyWindow = "UiEnergyWindow";
	public const string UiMachinerySkillWindow = "UiMachinerySkillWindow";
	public const string UiScreenTap = "UiScreenTap";
	public const string UiScanningWindow = "UiScanningWindow";
	public const string UiMinimapWindow = "UiMinimapWindow";
	public const string UiTalkWindow = "UiTalkWindow";
	public const string UiCountDownWindow = "UiCountDownWindow";
	public const string UiLocationNameWindow = "UiLocationNameWindow";
	public const string UiCampMenuWindow = "UiCampMenuWindow";
	public const string UiRecordWindow = "UiRecordWindow";
	public const string UiShopWindow = "UiShopWindow";
	public const string UiShopNameWindow = "UiShopNameWindow";
	public const string UiItemSelectWindow = "UiItemSelectWindow";
	public const string UiGenerateSystemWindow = "UiGenerateSystemWindow";
	public const string UiGenerateSystemBackgroundWindow = "UiGenerateSystemBackgroundWindow";
	public const string UiGenerateSystemResultWindow = "UiGenerateSystemResultWindow";
	public const string UiDungeonMenuWindow = "UiDungeonMenuWindow";
	public const string UiWarpWindow = "UiWarpWindow";
	public const string UiEncountWindow = "UiEncountWindow";
	public const string UiBattleWindow = "UiBattleWindow";
	public const string UiBattlePauseWindow = "UiBattlePauseWindow";
	public const string UiBattleResultWindow = "UiBattleResultWindow";
	public const string UiBattleSublimationWindow = "UiBattleSublimationWindow";
	public const string UiTextInputWindow = "UiTextInputWindow";
	public const string UiSystemWindow = "UiSystemWindow";
	public const string UiSystemSelectWindow = "UiSystemSelectWindow";
	public const string UiDifficultySelectWindow = "UiDifficultySelectWindow";
	public const string UiNarrationWindow = "UiNarrationWindow";
	public const string UiSaveLoadWindow = "UiSaveLoadWindow";
	public const string UiSaveProgressWindow = "UiSaveProgressWindow";
	public const string UiButtonHelpWindow = "UiButtonHelpWindow";
	public const string UiLoadingWindow = "UiLoadingWindow";
	public const string UiExitWindow = "UiExitWindow";
	public const string UiDebugMenuWindow = "UiDebugMenuWindow";
	public const string UiColosseumWindow = "UiColosseumWindow";
	public const string UiAnnounceWindow = "UiAnnounceWindow";
	public const string UiAccessIconWindow = "UiAccessIconWindow";
	public const string UiScanResultIconWindow = "UiScanResultIconWindow";
	public const string UiMonumentWindow = "UiMonumentWindow";
	public const string UiGameOverWindow = "UiGameOverWindow";
	public const string UiFoodWindow = "UiFoodWindow";
	public const string UiShowImageWindow = "UiShowImageWindow";
	public const string UiKeyConfigWindow = "UiKeyConfigWindow";
	public const string UiSystemConfigWindow = "UiSystemConfigWindow";
	public const string UiTutorialWindow = "UiTutorialWindow";
	public const string UiMenuTitleWindow = "UiMenuTitleWindow";
	public const string UiDropIconWindow = "UiDropIconWindow";
	/// <summary>
	/// `Endroll` and `Endroll_JP` are two separate entries. This class holds no rule for choosing
	/// between them.
	/// </summary>
	public const string Endroll = "Endroll";
	public const string Endroll_JP = "Endroll_JP";
	/// <summary>
	/// These test entries are listed in `names` like any other scene, so a loop over the array
	/// reaches them too.
	/// </summary>
	public const string RenderTest = "RenderTest";
	public const string NeckControlTest = "NeckControlTest";
	public const string EventTest = "EventTest";
	/// <summary>
	/// Unlike `NavMeshAreaName.names`, this array has no blank slots: index 0 is `BootInitialize`
	/// and index 62 is `EventTest`. A new constant is not added here by itself; it must be listed
	/// by hand, and inserting it mid-array shifts the index of every entry after it.
	/// </summary>
	public static readonly string[] names =
	{
		BootInitialize,
		Download,
		Boot,
		Title,
		Logo,
		Ending,
		UiBootMenuWindow,
		UiTitleWindow,
		UiLogoWindow,
		UiAnalogStick,
		UiVirtualPad,
		UiEnergyWindow,
		UiMachinerySkillWindow,
		UiScreenTap,
		UiScanningWindow,
		UiMinimapWindow,
		UiTalkWindow,
		UiCountDownWindow,
		UiLocationNameWindow,
		UiCampMenuWindow,
		UiRecordWindow,
		UiShopWindow,
		UiShopNameWindow,
		UiItemSelectWindow,
		UiGenerateSystemWindow,
		UiGenerateSystemBackgroundWindow,
		UiGenerateSystemResultWindow,
		UiDungeonMenuWindow,
		UiWarpWindow,
		UiEncountWindow,
		UiBattleWindow,
		UiBattlePauseWindow,
		UiBattleResultWindow,
		UiBattleSublimationWindow,
		UiTextInputWindow,
		UiSystemWindow,
		UiSystemSelectWindow,
		UiDifficultySelectWindow,
		UiNarrationWindow,
		UiSaveLoadWindow,
		UiSaveProgressWindow,
		UiButtonHelpWindow,
		UiLoadingWindow,
		UiExitWindow,
		UiDebugMenuWindow,
		UiColosseumWindow,
		UiAnnounceWindow,
		UiAccessIconWindow,
		UiScanResultIconWindow,
		UiMonumentWindow,
		UiGameOverWindow,
		UiFoodWindow,
		UiShowImageWindow,
		UiKeyConfigWindow,
		UiSystemConfigWindow,
		UiTutorialWindow,
		UiMenuTitleWindow,
		UiDropIconWindow,
		Endroll,
		Endroll_JP,
		RenderTest,
		NeckControlTest,
		EventTest,
	};
};
