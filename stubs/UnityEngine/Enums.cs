// Stand-in for the Unity engine's small enums that the core classes take.
using System;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self,
	}

	[Flags]
	public enum HideFlags
	{
		None = 0,
		DontSave = 52,
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}
}
