// Stand-in for the Unity engine's LoadSceneMode: a load replaces the loaded scenes or adds to them.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive,
	}
}
