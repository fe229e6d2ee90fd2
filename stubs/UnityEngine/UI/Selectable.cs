// Stand-in for the Unity engine's UnityEngine.UI.Selectable: a UI control the event system can
// select; it keeps whether it may be clicked and makes itself the selected object.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField]
		private bool m_interactable = true;

		public bool interactable
		{
			get { return m_interactable; }
			set { m_interactable = value; }
		}

		public void Select()
		{
			if (EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(gameObject);
			}
		}
	}
}
