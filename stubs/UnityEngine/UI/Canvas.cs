// Stand-in for the Unity engine's Canvas: the root that UI is drawn under; it keeps its camera and
// draws nothing.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		[SerializeField]
		private Camera m_worldCamera;

		public Camera worldCamera
		{
			get { return m_worldCamera; }
		}
	}
}
