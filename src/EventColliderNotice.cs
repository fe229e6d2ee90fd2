/*
 * Notice collider that adds only one behaviour to the base: on FieldStart and FadeIn it switches
 * the collider off and on again.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// マップ上メッセージ処理用のEventCollider.
    /// </summary>
    public class EventColliderNotice : EventCollider
    {
        public override void Notify(Notification notification)
        {
            // On FadeIn the base call clears m_isInvalid before the collider is switched back on.
            base.Notify(notification);

            switch (notification)
            { 
                case Notification.FieldStart:
                case Notification.FadeIn:

                    SetColliderEnable(false);
                    SetColliderEnable(true);
                    break;
            }
        }
    }
}
