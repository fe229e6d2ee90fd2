/*
 * Map-transition collider that offers a choice. Run does not change the scene itself; it hands
 * this whole object to EventManager. The public getters expose the destination, the exit type and
 * the Type set by Initialize. IsInvalid is always false. On FieldStart the collider is switched
 * off and on again.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// マップ遷移処理用のEventCollider(選択肢付き).
    /// </summary>
    public class EventColliderAccessMapJumpSelect : EventColliderAccess
    {
        /// <summary>
        /// Stored and exposed through type; nothing in this class branches on it.
        /// </summary>
        public enum Type
        {
            Select1,
            Select2
        }

        /// シーン名.
        [SerializeField]
        protected string m_sceneName;

        /// 遷移先ID.
        [SerializeField]
        protected string m_destinationId;

        protected ExcelDefine.MapJumpExitType m_mapJumpExitType;

        /// <summary>
        /// Set only by Initialize; it keeps its default Select1 until then.
        /// </summary>
        protected EventColliderAccessMapJumpSelect.Type m_type;

        public string sceneName
        {
            get
            {
                return m_sceneName;
            }
        }

        /// <summary>
        /// These getters exist because Run passes this object rather than the individual values.
        /// </summary>
        public string destinationId
        {
            get
            {
                return m_destinationId;
            }
        }

        public ExcelDefine.MapJumpExitType mapJumpExitType
        {
            get
            {
                return m_mapJumpExitType;
            }
        }

        public EventColliderAccessMapJumpSelect.Type type
        {
            get
            {
                return m_type;
            }
        }

        //--------------------------------------------------------------------------------
        // メンバ
        //--------------------------------------------------------------------------------

        /// 初期化.
        public void Initialize(string placementId, string sceneName, string destinationId, ExcelDefine.MapJumpExitType mapJumpExitType, EventColliderAccessMapJumpSelect.Type type)
        {
            // These values overwrite the serialized inspector values for the scene and
            // destination.
            m_placementId = placementId;
            m_sceneName = sceneName;
            m_destinationId = destinationId;
            m_mapJumpExitType = mapJumpExitType;
            m_type = type;
        }

        protected override bool IsInvalid()
        {
            return false;
        }

        public override void Run()
        {
            // This calls the EventManager overload that takes the collider, unlike
            // EventColliderAccessScript, which passes a file name.
            SingletonMonoBehaviour<EventManager>.instance.Run(this);
        }

        public override void Notify(Notification notification)
        {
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
            // Shows Check help, whereas EventColliderAccessMapJump shows Enter.
            return UiButtonHelpWindow.Type.Check;
        }

        public override string GetActionButtonTextId()
        {
            return "MNU0051";
        }

        public override UiAccessIconWindow.Type GetAccessIconType()
        {
            return UiAccessIconWindow.Type.Check;
        }
    }
}
