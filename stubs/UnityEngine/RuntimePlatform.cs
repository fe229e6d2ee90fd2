// Stand-in for the Unity engine's RuntimePlatform: the platforms the game's code names, and the
// desktop ones this stand-in runs on.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		PS4 = 25,
		WiiU = 30,
	}
}
