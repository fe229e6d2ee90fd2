// Stand-in for the Unity engine's UnityEngine.EventSystems.EventSystem: keeps the selected object
// and the input module beside it; it sends no input of its own.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private GameObject m_currentSelectedGameObject;

		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject
		{
			get { return m_currentSelectedGameObject; }
		}

		public BaseInputModule currentInputModule
		{
			get { return GetComponent<BaseInputModule>(); }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			current = this;
		}

		protected override void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
			base.OnDisable();
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			m_currentSelectedGameObject = selected;
		}
	}
}
