// Stand-in for the Unity engine's WaitForFixedUpdate: a coroutine goes on at the next fixed update.
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
