// Stand-in for the Unity engine's DownloadHandler: what receives a web request's answer.
namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public byte[] data { get; internal set; }
	}
}
