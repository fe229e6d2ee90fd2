/*
 * Gives an object a larger trigger copy of its own capsule, sphere or box collider on a child
 * named SelectCollision, adds an EventTrigger there, and adds or removes event callbacks on that
 * trigger. CreateCollider must run first: until it has, SetActive, RegistEvent and UnregistEvent
 * do nothing. Callbacks are recorded by event type and a text key, so each pair is added once and
 * can be removed later through its stored trigger entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
namespace Garveto
{
  public class Selectable3dController : BaseMonoBehaviour
  {
    /// <summary>
    /// One record per registered event type and callback key, holding the trigger entry needed to
    /// remove it; 16 is only the starting capacity.
    /// </summary>
    private List<Selectable3dController.RegistEventParam> registEvParamList = new List<Selectable3dController.RegistEventParam>(16);

    private Transform m_transCollider;

    private EventTrigger m_selectEvTrigger;

    /// <summary>
    /// Set only once the child and its EventTrigger exist; it guards every other method and keeps
    /// CreateCollider from building twice.
    /// </summary>
    private bool m_colliderCreated;

    public void CreateCollider()
    {
      if (this.m_colliderCreated)
      {
        return;
      }
      // With no collider to copy the flag stays false, and every later call stays a no-op.
      if (base.collider == null)
      {
        return;
      }
      GameObject colliderObject = new GameObject("SelectCollision");
      this.m_transCollider = colliderObject.transform;
      this.m_transCollider.SetParent(base.transform);
      this.m_transCollider.ResetPosition(false);
      // The copy is a trigger, so it does not collide physically, and is half again as large as
      // the source: a sphere of radius 0.4 gives 0.6, a box of size (1, 2, 1) gives (1.5, 3, 1.5).
      // A capsule widens but keeps its height.
      CapsuleCollider capsuleCollider = base.collider as CapsuleCollider;
      if (capsuleCollider != null)
      {
        CapsuleCollider capsuleCopy = colliderObject.AddComponent<CapsuleCollider>();
        capsuleCopy.isTrigger = true;
        capsuleCopy.center = capsuleCollider.center;
        capsuleCopy.height = capsuleCollider.height;
        capsuleCopy.radius = capsuleCollider.radius * 1.5f;
        capsuleCopy.direction = capsuleCollider.direction;
      }
      else
      {
        SphereCollider sphereCollider = base.collider as SphereCollider;
        if (sphereCollider != null)
        {
          SphereCollider sphereCopy = colliderObject.AddComponent<SphereCollider>();
          sphereCopy.isTrigger = true;
          sphereCopy.center = sphereCollider.center;
          sphereCopy.radius = sphereCollider.radius * 1.5f;
        }
        else
        {
          BoxCollider boxCollider = base.collider as BoxCollider;
          if (boxCollider != null)
          {
            BoxCollider boxCopy = colliderObject.AddComponent<BoxCollider>();
            boxCopy.isTrigger = true;
            boxCopy.center = boxCollider.center;
            boxCopy.size = boxCollider.size * 1.5f;
          }
        }
      }
      // Reached for any collider type; for one that is not a capsule, sphere or box, the child
      // gets no collider of its own but still gets the trigger and the flag.
      this.m_selectEvTrigger = colliderObject.AddComponent<EventTrigger>();
      this.m_colliderCreated = true;
      // The trigger starts inactive until a caller enables it.
      this.SetActive(false);
    }

    public void SetActive(bool active)
    {
      if (!this.m_colliderCreated)
      {
        return;
      }
      this.m_transCollider.gameObject.SetActive(active);
      this.m_transCollider.gameObject.ChangeLayer("SelectCollision");
    }

    public void RegistEvent(EventTriggerType eventId, UnityAction<BaseEventData> callback)
    {
      if (!this.m_colliderCreated)
      {
        return;
      }
      // The key is the target's text and the method name, e.g. target text "Player" and method
      // OnClick give "Player.OnClick"; two targets with the same text and method count as one
      // callback.
      string callbackStr = callback.Target.ToString() + "." + callback.Method.Name;
      int paramIndex = this.registEvParamList.FindIndex((Selectable3dController.RegistEventParam x) => x.m_eventId == eventId && x.m_callbackStr == callbackStr);
      // The same key for the same event type is added only once.
      if (paramIndex >= 0)
      {
        return;
      }
      EventTrigger.Entry entry = this.m_selectEvTrigger.AddListener(eventId, callback);
      this.registEvParamList.Add(new Selectable3dController.RegistEventParam(eventId, callbackStr, entry));
    }

    public void UnregistEvent(EventTriggerType eventId, UnityAction<BaseEventData> callback)
    {
      if (!this.m_colliderCreated)
      {
        return;
      }
      string callbackStr = callback.Target.ToString() + "." + callback.Method.Name;
      // Looks up the key that RegistEvent built, so a callback is removed only under the event
      // type it was registered with; with no match nothing happens.
      int paramIndex = this.registEvParamList.FindIndex((Selectable3dController.RegistEventParam x) => x.m_eventId == eventId && x.m_callbackStr == callbackStr);
      if (paramIndex >= 0)
      {
        // Both the trigger's entry and the record go, so a later RegistEvent can add the pair
        // again.
        this.m_selectEvTrigger.RemoveListener(this.registEvParamList[paramIndex].m_entry);
        this.registEvParamList.RemoveAt(paramIndex);
      }
    }

    private class RegistEventParam
    {
      public EventTriggerType m_eventId;

      public string m_callbackStr;

      public EventTrigger.Entry m_entry;

      public RegistEventParam(EventTriggerType eventId, string callbackStr, EventTrigger.Entry entry)
      {
        this.m_eventId = eventId;
        this.m_callbackStr = callbackStr;
        this.m_entry = entry;
      }
    }
  }
}
