// Stand-in for the Unity engine's ISerializationCallbackReceiver: told before an object's fields are
// saved and after they are loaded (by the data loader).
namespace UnityEngine
{
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();

		void OnAfterDeserialize();
	}
}
