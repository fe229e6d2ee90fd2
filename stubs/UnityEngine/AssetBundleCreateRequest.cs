// Stand-in for the Unity engine's AssetBundleCreateRequest: an AssetBundle.LoadFromFileAsync that
// finishes the next frame.
namespace UnityEngine
{
	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundleCreateRequest(string path)
		{
			m_complete = () => assetBundle = AssetBundle.LoadFromFile(path);
		}

		public AssetBundle assetBundle { get; private set; }
	}
}
