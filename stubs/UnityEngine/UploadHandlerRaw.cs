// Stand-in for the Unity engine's UploadHandlerRaw: sends these bytes as the body.
namespace UnityEngine.Networking
{
	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data)
		{
			this.data = data;
		}
	}
}
