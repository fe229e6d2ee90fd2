// Stand-in for the Unity engine's AssetBundle: the bundle is the data file at its path (or path.json);
// each asset loaded from it is read from that file (see AssetData). A missing file gives no bundle.
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		string m_path;

		public bool isStreamedSceneAssetBundle
		{
			get { return false; }
		}

		internal static AssetBundle LoadFromFile(string path)
		{
			return File.Exists(path) || File.Exists(path + ".json") ? new AssetBundle { m_path = path, name = Path.GetFileName(path) } : null;
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			return new AssetBundleCreateRequest(path);
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)AssetData.Load(m_path, typeof(T));
		}

		public Object[] LoadAllAssets()
		{
			return new[] { LoadAsset<Object>(name) };
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
		{
			return new AssetBundleRequest(() => LoadAsset<T>(name));
		}

		public string[] GetAllScenePaths()
		{
			return new string[0];
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
