/*
 * Collider that reports the area the player has walked into. OnEnter passes m_areaId to
 * GameManager.SetAreaId. IsInvalid always returns false. FieldStart and FadeIn switch the collider
 * off and on again after the base class handles the notification.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// マップ上メッセージ処理用のEventCollider.
    /// </summary>
    public class EventColliderArea : EventCollider
    {
        protected int m_areaId;

        public void Initialize(int areaId)
        {
            m_areaId = areaId;
        }

        protected override void OnEnter()
        {
            SingletonMonoBehaviour<GameManager>.instance.SetAreaId(m_areaId);
        }

        protected override bool IsInvalid()
        {
            return false;
        }

        public override void Notify(Notification notification)
        {
            base.Notify(notification);

            switch (notification)
            {
                case Notification.FieldStart:
                case Notification.FadeIn:

                    // Passes through SetColliderEnable, which also resets isEnter.
                    SetColliderEnable(false);
                    SetColliderEnable(true);
                    break;
            }
        }
    }
}
