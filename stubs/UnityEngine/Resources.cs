// Stand-in for the Unity engine's Resources: Load("a/b") reads the asset from
// Application.streamingAssetsPath + "/a/b.json" (see AssetData).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Resources
	{
		static string PathOf(string path)
		{
			return Path.Combine(Application.streamingAssetsPath, path);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)AssetData.Load(PathOf(path), typeof(T));
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest(() => Load<T>(path));
		}

		// The files of a folder, each as the asset its data make (a placeholder where it has none).
		public static Object[] LoadAll(string path)
		{
			string folder = PathOf(path);
			return !Directory.Exists(folder) ? new Object[0]
				: Directory.GetFiles(folder).Select(f => AssetData.Load(Path.ChangeExtension(f, null), typeof(Object))).ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}
