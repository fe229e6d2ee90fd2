/*
 * Notice collider that also reports the Check drop icon, which the base class leaves Invalid.
 */
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// 転落通知処理用のEventCollider.
    /// </summary>
    public class EventColliderNoticeFallPoint : EventColliderNotice
    {
        public override UiDropIconWindow.Type GetDropIconType()
        {
            return UiDropIconWindow.Type.Check;
        }
    }
}
