// Stand-in for the Unity engine's UnityEngine.UI.BaseMeshEffect: the base of the effects that
// change a Graphic's mesh.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour
	{
	}
}
