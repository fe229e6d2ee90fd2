// Stand-in for the Unity engine's CanvasGroup: the alpha over a group of UI elements; it keeps the
// value and draws nothing.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField]
		private float m_alpha = 1f;

		public float alpha
		{
			get { return m_alpha; }
			set { m_alpha = Mathf.Clamp01(value); }
		}
	}
}
