// Stand-in for the Unity engine's UnityEngine.Assertions namespace: files name it, none calls into it.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
