// Stand-in for the Unity engine's UploadHandler: the body a web request sends.
namespace UnityEngine.Networking
{
	public class UploadHandler
	{
		public byte[] data { get; protected set; }
	}
}
