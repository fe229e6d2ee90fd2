// Stand-in for the Unity engine (UnityEngine.Object and the object model): not the engine, only
// what the game's code calls, so that it compiles and runs without the host program.
namespace UnityEngine
{
	public class Object
	{
	}

	public class Component : Object
	{
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public sealed class GameObject : Object
	{
	}

	public class Transform : Component
	{
	}
}
