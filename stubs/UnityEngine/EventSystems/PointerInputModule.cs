// Stand-in for the Unity engine's UnityEngine.EventSystems.PointerInputModule: keeps the data of
// each pointer by its id.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class PointerInputModule : BaseInputModule
	{
		public const int kMouseLeftId = -1;

		protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();
	}
}
