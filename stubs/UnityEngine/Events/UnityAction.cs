// Stand-in for the Unity engine's UnityEngine.Events.UnityAction delegates: the callback types that
// UnityEvent and the engine's events hand on.
namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
