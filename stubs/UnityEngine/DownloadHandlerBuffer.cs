// Stand-in for the Unity engine's DownloadHandlerBuffer: keeps a web request's answer in memory.
namespace UnityEngine.Networking
{
	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}
}
