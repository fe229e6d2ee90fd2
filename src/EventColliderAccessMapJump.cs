/*
 * Collider that the player accesses to move to another map. Run changes the scene directly to
 * m_sceneName at m_destinationId with the stored exit type. IsInvalid always returns false, so
 * entering works even before FadeIn. On FieldStart the collider is switched off and on again. The
 * UI getters supply an Enter button help, a Check access icon and a location name.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// マップ遷移処理用のEventCollider.
    /// </summary>
    public class EventColliderAccessMapJump : EventColliderAccess
    {
        /// シーン名.
        [SerializeField]
        protected string m_sceneName;

        /// 遷移先ID.
        [SerializeField]
        protected string m_destinationId;

        /// 遷移先テキストID.
        [SerializeField]
        protected string m_destinationTextId;

        /// 地名表示するかどうか.
        protected bool m_isLocationNameDisable;

        /// <summary>
        /// Set only by Initialize and passed unchanged to ChangeScene in Run.
        /// </summary>
        protected ExcelDefine.MapJumpExitType m_mapJumpExitType;

        public string sceneName
        {
            get
            {
                return m_sceneName;
            }
        }

        //--------------------------------------------------------------------------------
        // メンバ
        //--------------------------------------------------------------------------------

        /// 初期化.
        public void Initialize(string placementId, string sceneName, string destinationId, string destinationTextId, ExcelDefine.MapJumpExitType mapJumpExitType, bool isLocationNameDisable = false)
        {
            // These values overwrite the serialized inspector values. isLocationNameDisable
            // defaults to false, so the location name is shown unless the caller asks otherwise.
            m_placementId = placementId;
            m_sceneName = sceneName;
            m_destinationId = destinationId;
            m_destinationTextId = destinationTextId;
            m_mapJumpExitType = mapJumpExitType;
            m_isLocationNameDisable = isLocationNameDisable;
        }

        /// <summary>
        /// Ignores m_isInvalid, so the collider reacts at once after the map loads.
        /// </summary>
        protected override bool IsInvalid()
        {
            return false;
        }

        public override void Run()
        {
            // Performs the transition immediately, with no choice step; compare
            // EventColliderAccessMapJumpSelect.Run.
            SingletonMonoBehaviour<GameManager>.instance.ChangeScene(m_sceneName, m_destinationId, m_mapJumpExitType);
        }

        public override void Notify(Notification notification)
        {
            // The base call comes first so FadeIn and EventEnd still clear the inherited flag,
            // even though IsInvalid here does not read it.
            base.Notify(notification);

            switch (notification)
            {
                case Notification.FieldStart:

                    // Passes through SetColliderEnable, which also resets isEnter.
                    SetColliderEnable(false);
                    SetColliderEnable(true);
                    break;
            }
        }

        public override UiButtonHelpWindow.Type GetButtonHelpType()
        {
            return UiButtonHelpWindow.Type.Enter;
        }

        public override string GetActionButtonTextId()
        {
            // The same text id is returned by EventColliderAccessMapJumpSelect.
            return "MNU0051";
        }

        public override UiAccessIconWindow.Type GetAccessIconType()
        {
            return UiAccessIconWindow.Type.Check;
        }

        public override string GetLocationName()
        {
            if (m_isLocationNameDisable)
            {
                return string.Empty;
            }

            // The text id wins when set. For example, a null or empty m_destinationTextId returns
            // m_sceneName, and a non-empty one returns the id itself rather than resolved text.
            return !m_destinationTextId.IsNullOrEmpty() ? m_destinationTextId : m_sceneName;
        }
    }
}
