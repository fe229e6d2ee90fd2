/*
 * Keeps UI sized against the CanvasScaler's reference resolution by setting its scale factor every
 * frame from the canvas camera's pixel size. Awake removes this component if the CanvasScaler,
 * Canvas or world camera is missing, so Update can rely on all three.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Garveto
{
	/// <summary>
	/// UIカメラのスケール基準を16:9として 調整する
	/// </summary>
	public class RenderUICanvasScaler : BaseMonoBehaviour
	{
		private CanvasScaler	m_scaler;
		private Canvas			m_canvas;
		private Camera			m_camera;


		private void Awake()
		{
			m_scaler = GetComponent<CanvasScaler>();
			m_canvas = GetComponent<Canvas>();
			if (m_scaler == null || m_canvas == null)
			{
				Destroy(this);
				return;
			}

			m_camera = m_canvas.worldCamera;
			if (m_camera == null)
			{
				Destroy(this);
				return;
			}

			// 16:9のスケール基準モードにして、
			// 16:9以上の画面にした場合の基準のスケールサイズを考慮に入れて動的に変化をさせる
			m_scaler.uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
		}

		private void Update()
		{
			var aspect = (float)m_camera.pixelWidth / (float)m_camera.pixelHeight;
			float scale;
			// Screens wider than 16:9 scale by height, others by width; with a 1920x1080
			// reference, 2560x1080 gives 1080/1080 = 1.0 and 1280x1024 gives 1280/1920 ≈ 0.667.
			if( aspect > 16f/9f ) {
				scale = m_camera.pixelHeight / m_scaler.referenceResolution.y;
			}
			else {
				scale = m_camera.pixelWidth / m_scaler.referenceResolution.x;
			}
			m_scaler.scaleFactor = scale;
		}
	}
}
