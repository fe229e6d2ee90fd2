/*
 * On-screen analog stick that turns a touch drag into horizontal and vertical values. Pointer down
 * marks it visible and, when m_freePosition is set, moves the stick root to the touch point. Each
 * drag places the knob at the touch point relative to the root, clamped to a 125-unit radius, and
 * pointer up or drag end hides it again. horizontal and vertical divide the knob offset by that
 * radius and zero out small values; both read 0 whenever visible is false.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Garveto
{
	// [Note] Graphicを継承しているのはRaycastTargetを取得できるようにするため。
	//        チェックだけならImageでもいいが今後の拡張のため、あえてGraphicを使用して再実装。
	[RequireComponent(typeof(CanvasRenderer), typeof(UiBaseMonoBehaviour))]
	public class UiAnalogStick : Graphic, IPointerDownHandler, IPointerUpHandler, IEndDragHandler, IDragHandler
	{
		private const float MOVE_RANGE_FRONT_IMG = 125f;            // 手元玉が移動できる画像中心座標からの移動範囲数値
		/// <summary>
		/// Dead zone applied per axis after dividing by 125. A knob at x = 25 gives 0.2 and reads
		/// 0, while x = 100 reads 0.8.
		/// </summary>
		private const float STICK_THREATHOLD = 0.25f;               // 入力を受けつける境界値。方向が小さい時は入力ない対象とする。

		[SerializeField]
		private RectTransform m_rectTransRoot = null;                   // アナログスティック画像表示範囲と手元球中心座標と共通に利用する基準点。
		[SerializeField]
		private RectTransform m_rectTransImgFront = null;               // 手元球画像のTransformコンポーネント。
		[SerializeField]
		private Image m_imgBg = null;                                   // 画像背景
		[SerializeField]
		private Image m_imgFront = null;                                // 手元球画像。
		[SerializeField]
		private bool m_freePosition = false;                            // 既定のスイッチ位置と異なるタッチで有効にしたい場合はtrueにしておく。
		[SerializeField]
		private bool m_autoHide = false;                                // 自動非表示するならtrueにしておく。

		/// <summary>
		/// Fetched lazily through uiMonoBehaviour; RequireComponent keeps it on the same
		/// GameObject.
		/// </summary>
		private UiBaseMonoBehaviour m_uiMonoBehaviour;						// UI上部クラス

		private UiBaseMonoBehaviour uiMonoBehaviour
		{
			get {
				if (m_uiMonoBehaviour == null)
				{
					m_uiMonoBehaviour = GetComponent<UiBaseMonoBehaviour>();
				}
				return m_uiMonoBehaviour;
			}
		}

		// タッチ入力の有効状態判定。
		public bool visible { get; private set; }

		public float horizontal
		{
			get {
				if (visible)
				{
					// The knob offset is clamped by length, so each axis stays within -1 to 1. A
					// full diagonal drag gives about 0.71 on both.
					var vec = m_rectTransImgFront.localPosition.x / MOVE_RANGE_FRONT_IMG;

					if (Mathf.Abs(vec) <= STICK_THREATHOLD)
					{
						vec = 0f;
					}

					return vec;
				}
				return 0f;
			}
		}

		public float vertical
		{
			get {
				if (visible)
				{
					var vec = m_rectTransImgFront.localPosition.y / MOVE_RANGE_FRONT_IMG;

					if (Mathf.Abs(vec) <= STICK_THREATHOLD)
					{
						vec = 0f;
					}

					return vec;
				}
				return 0f;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// A clear colour keeps the Graphic invisible, while raycastTarget still lets it
			// receive the pointer events below.
			color = Color.clear;
			raycastTarget = true;

			UpdateEnableImage();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// Clears any touch in progress when the object is re-enabled, so no stale input is
			// reported.
			FinishVisible();
		}

		void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
		{
			// A hidden root ignores new touches and drags, but a release still runs FinishVisible.
			if (!m_rectTransRoot.gameObject.activeSelf)
			{
				return;
			}

			StartVisible(eventData);
		}

		void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
		{
			FinishVisible();
		}

		void IDragHandler.OnDrag(PointerEventData eventData)
		{
			if (!m_rectTransRoot.gameObject.activeSelf)
			{
				return;
			}

			UpdateFrontImgPosFromTouchPos(eventData);
		}

		void IEndDragHandler.OnEndDrag(PointerEventData eventData)
		{
			FinishVisible();
		}

		public void SetActive(bool active)
		{
			gameObject.SetActive(active);
		}

		//--------------------
		// StartVisible
		//--------------------	
		private void StartVisible(PointerEventData eventData)
		{
			visible = true;
			SetLocalPosFromTouchPos(eventData);
			UpdateEnableImage();
		}

		//--------------------
		// FinishVisible
		//--------------------
		private void FinishVisible()
		{
			visible = false;
			m_rectTransImgFront.ResetPosition();
			UpdateEnableImage();
		}

		//--------------------
		// 表示設定の更新。
		//--------------------
		private void UpdateEnableImage()
		{
			// With m_autoHide, the background and knob draw only while a touch is active;
			// otherwise both stay on.
			if (m_autoHide)
			{
				m_imgBg.enabled = visible;
				m_imgFront.enabled = visible;
			}
			else
			{
				m_imgBg.enabled = true;
				m_imgFront.enabled = true;
			}
		}

		//--------------------
		// タッチ押下された座標をスティック表示位置に適応する。
		// @note	m_freePositionがfalseの場合、タッチ位置に関係なく、常に同じ位置にスティック表示する。
		//--------------------
		private void SetLocalPosFromTouchPos(PointerEventData eventData)
		{
			if (!m_freePosition) { return; }
			if (eventData == null) { return; }

			Vector2 localPos;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(uiMonoBehaviour.rectTransform, eventData.position, uiMonoBehaviour.uiRootCtrl.uiCamera, out localPos);
			m_rectTransRoot.localPosition = localPos;
		}

		//--------------------
		// タッチ位置を手元球座標に変換して適用する。
		//--------------------
		private void UpdateFrontImgPosFromTouchPos(PointerEventData eventData)
		{
			if (eventData == null) { return; }

			Vector2 localPos;
			// Gives the touch as a point in the stick root's local space before it is clamped and
			// applied to the knob.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(m_rectTransRoot, eventData.position, uiMonoBehaviour.uiRootCtrl.uiCamera, out localPos);

			// ボタンValue値が0にならない様に範囲外にならない様に調整する。
			localPos = Vector2.ClampMagnitude(localPos, MOVE_RANGE_FRONT_IMG);

			m_rectTransImgFront.localPosition = localPos;
		}
	}
}
