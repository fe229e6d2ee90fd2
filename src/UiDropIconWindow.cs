/*
 * Keeps an icon over a world object while a valid type is active, closing itself when the object
 * or the controlled character goes away. Open records the target and type; LateUpdate then
 * converts the target's world position to a UI position each frame and clamps it to the screen
 * area.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiDropIconWindow : UiBaseWindow
	{
		public enum Type
		{
			Invalid,
			Check
		}

		[Header("UiDropIconWindow")]
		[SerializeField]
		private RectTransform m_rectTransCtrlAccessIcon;
		/// <summary>
		/// Bounds for the icon's anchored position in the parent's space.
		/// </summary>
		private static readonly Vector2 ICON_POS_MIN = new Vector2(-900f, -490f);
		private static readonly Vector2 ICON_POS_MAX = new Vector2(900f, 470f);
		private Transform m_targetTransform;
		private Type m_type;

		public override bool showing
		{
			get
			{
				GameObject gameObject = base.gameObject;
				return gameObject.activeSelf;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			SetActive(false);
		}

		protected override void LateUpdate()
		{
			base.LateUpdate();
			// While paused the icon stays where it was and is not closed.
			if (SingletonMonoBehaviour<PauseManager>.instance.isAnyPause)
			{
				return;
			}
			if (m_targetTransform == null)
			{
				Close();
				return;
			}
			FieldCharacter controlCharacter = SingletonMonoBehaviour<FieldPartyManager>.instance.controlCharacter;
			if (controlCharacter == null || controlCharacter.isFalling)
			{
				Close();
				return;
			}
			Vector3 position = m_targetTransform.position;
			MstGlobalFieldData.Param globalFieldData = SingletonMonoBehaviour<MasterDataManager>.instance.GetGlobalFieldData();
			float dropIconOffsetY = globalFieldData.m_dropIconOffsetY;
			// The vertical offset from global field data is applied during the world-to-UI
			// conversion.
			m_rectTransCtrlAccessIcon.anchoredPosition = UiCommon.GetUiPosFromWorldPos(position, (RectTransform)rectTransform.parent, uiRootCtrl.uiRootType, dropIconOffsetY);
			m_rectTransCtrlAccessIcon.ClampAnchoredPosition(ICON_POS_MIN, ICON_POS_MAX);
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
		}

		public void Open(Type type, Transform controlGimmick)
		{
			Image component = m_rectTransCtrlAccessIcon.GetComponent<Image>();
			if (component == null)
			{
				return;
			}
			// Opening with the current type again does nothing, so the target is not replaced;
			// Close resets the type to allow a new Open.
			if (type == Type.Invalid || m_type == type)
			{
				return;
			}
			SetActive(true);
			m_type = type;
			m_targetTransform = controlGimmick;
		}

		public void Close()
		{
			if (!showing)
			{
				return;
			}
			m_type = Type.Invalid;
			m_targetTransform = null;
			SetActive(false);
		}
	}
}
