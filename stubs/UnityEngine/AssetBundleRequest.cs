// Stand-in for the Unity engine's AssetBundleRequest: an AssetBundle.LoadAssetAsync that finishes
// the next frame.
using System;

namespace UnityEngine
{
	public class AssetBundleRequest : ResourceRequest
	{
		internal AssetBundleRequest(Func<Object> load) : base(load)
		{
		}
	}
}
