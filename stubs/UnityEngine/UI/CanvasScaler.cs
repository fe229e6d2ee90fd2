// Stand-in for the Unity engine's UnityEngine.UI.CanvasScaler: the canvas's scale settings; it
// keeps them and draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode
		{
			ConstantPixelSize,
		}

		[SerializeField]
		private ScaleMode m_uiScaleMode;
		[SerializeField]
		private Vector2 m_referenceResolution = new Vector2(800f, 600f);
		[SerializeField]
		private float m_scaleFactor = 1f;

		public ScaleMode uiScaleMode
		{
			get { return m_uiScaleMode; }
			set { m_uiScaleMode = value; }
		}

		public Vector2 referenceResolution
		{
			get { return m_referenceResolution; }
		}

		public float scaleFactor
		{
			get { return m_scaleFactor; }
			set { m_scaleFactor = value; }
		}
	}
}
