// Stand-in for the Unity engine's UnityEngine.EventSystems.UIBehaviour: the base of the UI
// components, with the engine's messages as overridable methods.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		// Called by RectTransform when its size changes.
		protected virtual void OnRectTransformDimensionsChange()
		{
		}

		internal void NotifyRectTransformDimensionsChange()
		{
			OnRectTransformDimensionsChange();
		}
	}
}
