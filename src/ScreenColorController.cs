using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
namespace Garveto
{
  public class ScreenColorController : BaseMonoBehaviour
  {
    public enum FilterType
    {
      Addition,
      Blend,
      Mono,
      Sepia,
      HigherContrast,
      NavyOnly
    }

    public enum FilterIndex
    {
      Field,
      Battle,
      Event,
      Max
    }

    private enum Animation
    {
      None,
      Fade,
      PingPong
    }

    private struct FilterData
    {
      public RenderColorToneCorrectionBaseColor toneCorrection;

      public ScreenColorController.FilterType type;

      public ScreenColorController.Animation animation;

      public Color to;

      public Color from;

      public float time;

      public float totalTime;

      public bool pingPongSwitch;

      public Action pingPongCallback;

      public Action finishCallback;
    }

    /// <summary>
    /// One slot per FilterIndex value below Max, so Field, Battle and Event index this array
    /// directly. Max itself has no slot.
    /// </summary>
    private ScreenColorController.FilterData[] m_filterData = new ScreenColorController.FilterData[3];

    public bool IsAnimation(ScreenColorController.FilterIndex index)
    {
      // Max or any higher index reports "not animating" and never reads past the array.
      if ((int)index >= this.m_filterData.Length)
      {
        return false;
      }
      return this.m_filterData[(int)index].animation != ScreenColorController.Animation.None;
    }

    public void Update()
    {
      for (int i = 0; i < this.m_filterData.Length; i++)
      {
        switch (this.m_filterData[i].animation)
        {
          case ScreenColorController.Animation.Fade:
            // Time is clamped to totalTime so the lerp factor ends at exactly 1. For example, with
            // totalTime 0.5 and deltaTime 0.2, time goes 0.2, 0.4, 0.5, and the last frame lands
            // precisely on the target colour.
            this.m_filterData[i].time = Mathf.Min(this.m_filterData[i].time + GameManager.instance.deltaTime, this.m_filterData[i].totalTime);
            this.m_filterData[i].toneCorrection.srcColor = Color.Lerp(this.m_filterData[i].from, this.m_filterData[i].to, this.m_filterData[i].time / this.m_filterData[i].totalTime);
            if (this.m_filterData[i].time >= this.m_filterData[i].totalTime)
            {
              // The slot is reset before the callback runs. A callback that starts a new fade on
              // the same index therefore keeps its new state and is not undone afterwards.
              this.m_filterData[i].toneCorrection = null;
              this.m_filterData[i].animation = ScreenColorController.Animation.None;
              this.m_filterData[i].finishCallback.Call();
            }
            break;
          case ScreenColorController.Animation.PingPong:
            // Ping-pong rises from the start colour to the peak over totalTime, then falls back
            // over another totalTime, so a full run takes twice the given time.
            if (!this.m_filterData[i].pingPongSwitch)
            {
              this.m_filterData[i].time = Mathf.Min(this.m_filterData[i].time + GameManager.instance.deltaTime, this.m_filterData[i].totalTime);
              this.m_filterData[i].toneCorrection.srcColor = Color.Lerp(this.m_filterData[i].from, this.m_filterData[i].to, this.m_filterData[i].time / this.m_filterData[i].totalTime);
              if (this.m_filterData[i].time >= this.m_filterData[i].totalTime)
              {
                this.m_filterData[i].pingPongSwitch = true;
                // The mid-point callback fires once, when the colour first reaches the peak. The
                // same frame then switches to the falling phase.
                this.m_filterData[i].pingPongCallback.Call();
              }
            }
            else
            {
              // This runs time back down to 0, clamped there, so the last frame shows exactly the
              // start colour before the slot is released.
              this.m_filterData[i].time = Mathf.Max(this.m_filterData[i].time - GameManager.instance.deltaTime, 0f);
              this.m_filterData[i].toneCorrection.srcColor = Color.Lerp(this.m_filterData[i].from, this.m_filterData[i].to, this.m_filterData[i].time / this.m_filterData[i].totalTime);
              if (this.m_filterData[i].time <= 0f)
              {
                this.m_filterData[i].toneCorrection = null;
                this.m_filterData[i].animation = ScreenColorController.Animation.None;
                this.m_filterData[i].finishCallback.Call();
              }
            }
            break;
        }
      }
    }

    /// <summary>
    /// Fades from the given colour to opaque black (0,0,0,1) over the given time. A new call on a
    /// slot replaces whatever fade or ping-pong it held, without calling that earlier one's finish
    /// callback.
    /// </summary>
    public void SetFade(ScreenColorController.FilterIndex index, Color from, float time, Action finishCallback = null, ScreenColorController.FilterType filterType = ScreenColorController.FilterType.Addition)
    {
      // A time of zero or less is ignored. This guarantees totalTime is positive, so Update never
      // divides by zero.
      if (time <= 0f)
      {
        return;
      }
      if ((int)index >= this.m_filterData.Length)
      {
        return;
      }
      RenderColorToneCorrectionBaseColor renderColorToneCorrectionBaseColor;
      if (filterType == ScreenColorController.FilterType.Addition)
      {
        renderColorToneCorrectionBaseColor = new RenderColorToneCorrectionAddition(from);
      }
      else
      {
        renderColorToneCorrectionBaseColor = new RenderColorToneCorrectionBlend(from);
      }
      // Event always uses event filter slot 0. Field and Battle use the effect filter slot that
      // matches their enum value.
      if (index != ScreenColorController.FilterIndex.Event)
      {
        RenderManager.ColorToneCorrection.SetEffectFilter((int)index, renderColorToneCorrectionBaseColor);
      }
      else
      {
        RenderManager.ColorToneCorrection.SetEventFilter(0, renderColorToneCorrectionBaseColor);
      }
      this.m_filterData[(int)index].toneCorrection = renderColorToneCorrectionBaseColor;
      this.m_filterData[(int)index].type = filterType;
      this.m_filterData[(int)index].animation = ScreenColorController.Animation.Fade;
      this.m_filterData[(int)index].from = from;
      this.m_filterData[(int)index].to = new Color(0f, 0f, 0f, 1f);
      this.m_filterData[(int)index].time = 0f;
      this.m_filterData[(int)index].totalTime = time;
      this.m_filterData[(int)index].pingPongSwitch = false;
      this.m_filterData[(int)index].finishCallback = finishCallback;
    }

    /// <summary>
    /// Same as the other overload, but fades to a caller-chosen colour instead of black.
    /// </summary>
    public void SetFade(ScreenColorController.FilterIndex index, Color from, Color to, float time, Action finishCallback = null, ScreenColorController.FilterType filterType = ScreenColorController.FilterType.Addition)
    {
      if (time <= 0f)
      {
        return;
      }
      if ((int)index >= this.m_filterData.Length)
      {
        return;
      }
      RenderColorToneCorrectionBaseColor renderColorToneCorrectionBaseColor;
      if (filterType == ScreenColorController.FilterType.Addition)
      {
        renderColorToneCorrectionBaseColor = new RenderColorToneCorrectionAddition(from);
      }
      else
      {
        renderColorToneCorrectionBaseColor = new RenderColorToneCorrectionBlend(from);
      }
      if (index != ScreenColorController.FilterIndex.Event)
      {
        RenderManager.ColorToneCorrection.SetEffectFilter((int)index, renderColorToneCorrectionBaseColor);
      }
      else
      {
        RenderManager.ColorToneCorrection.SetEventFilter(0, renderColorToneCorrectionBaseColor);
      }
      this.m_filterData[(int)index].toneCorrection = renderColorToneCorrectionBaseColor;
      this.m_filterData[(int)index].type = filterType;
      this.m_filterData[(int)index].animation = ScreenColorController.Animation.Fade;
      this.m_filterData[(int)index].from = from;
      this.m_filterData[(int)index].to = to;
      this.m_filterData[(int)index].time = 0f;
      this.m_filterData[(int)index].totalTime = time;
      this.m_filterData[(int)index].pingPongSwitch = false;
      this.m_filterData[(int)index].finishCallback = finishCallback;
    }

    /// <summary>
    /// Pulses from opaque black up to the given colour and back down to black. pingPongCallback
    /// fires at the peak and finishCallback fires at the end.
    /// </summary>
    public void SetPingPong(ScreenColorController.FilterIndex index, Color to, float time, Action pingPongCallback = null, Action finishCallback = null, ScreenColorController.FilterType filterType = ScreenColorController.FilterType.Addition)
    {
      if (time <= 0f)
      {
        return;
      }
      if ((int)index >= this.m_filterData.Length)
      {
        return;
      }
      // Both ends of a ping-pong are fixed at opaque black. Only the peak colour comes from the
      // caller.
      Color color = new Color(0f, 0f, 0f, 1f);
      RenderColorToneCorrectionBaseColor renderColorToneCorrectionBaseColor;
      if (filterType == ScreenColorController.FilterType.Addition)
      {
        renderColorToneCorrectionBaseColor = new RenderColorToneCorrectionAddition(to);
      }
      else
      {
        renderColorToneCorrectionBaseColor = new RenderColorToneCorrectionBlend(to);
      }
      if (index != ScreenColorController.FilterIndex.Event)
      {
        RenderManager.ColorToneCorrection.SetEffectFilter((int)index, renderColorToneCorrectionBaseColor);
      }
      else
      {
        RenderManager.ColorToneCorrection.SetEventFilter(0, renderColorToneCorrectionBaseColor);
      }
      this.m_filterData[(int)index].toneCorrection = renderColorToneCorrectionBaseColor;
      this.m_filterData[(int)index].type = filterType;
      this.m_filterData[(int)index].animation = ScreenColorController.Animation.PingPong;
      this.m_filterData[(int)index].from = color;
      this.m_filterData[(int)index].to = to;
      this.m_filterData[(int)index].time = 0f;
      this.m_filterData[(int)index].totalTime = time;
      this.m_filterData[(int)index].pingPongSwitch = false;
      this.m_filterData[(int)index].pingPongCallback = pingPongCallback;
      this.m_filterData[(int)index].finishCallback = finishCallback;
    }

    /// <summary>
    /// Stops any animation on the slot at once and leaves it at opaque black. The finish callback
    /// still runs, so callers waiting on it are released.
    /// </summary>
    public void ClearFade(ScreenColorController.FilterIndex index)
    {
      this.m_filterData[(int)index].time = 0f;
      this.m_filterData[(int)index].totalTime = 0f;
      // If no filter is active, a fresh black filter is installed. It goes through the effect
      // filter slot for this index and uses the type from the last Set call.
      if (this.m_filterData[(int)index].toneCorrection != null)
      {
        this.m_filterData[(int)index].toneCorrection.srcColor = new Color(0f, 0f, 0f, 1f);
      }
      else if (this.m_filterData[(int)index].type == ScreenColorController.FilterType.Addition)
      {
        RenderColorToneCorrectionBaseColor renderColorToneCorrectionBaseColor = new RenderColorToneCorrectionAddition(new Color(0f, 0f, 0f, 1f));
        RenderManager.ColorToneCorrection.SetEffectFilter((int)index, renderColorToneCorrectionBaseColor);
      }
      else
      {
        RenderColorToneCorrectionBaseColor renderColorToneCorrectionBaseColor2 = new RenderColorToneCorrectionBlend(new Color(0f, 0f, 0f, 1f));
        RenderManager.ColorToneCorrection.SetEffectFilter((int)index, renderColorToneCorrectionBaseColor2);
      }
      this.m_filterData[(int)index].toneCorrection = null;
      this.m_filterData[(int)index].animation = ScreenColorController.Animation.None;
      this.m_filterData[(int)index].finishCallback.Call();
      // The callback is dropped after it runs, so clearing the same slot twice does not notify the
      // caller twice.
      this.m_filterData[(int)index].finishCallback = null;
    }
  }
  /// <summary>
  /// Adds an enlarged trigger collider on a child object so a 3D object can be picked and can
  /// receive EventSystem pointer events.
  /// </summary>
  public class Selectable3dController : BaseMonoBehaviour
  {
    private List<Selectable3dController.RegistEventParam> registEvParamList = new List<Selectable3dController.RegistEventParam>(16);

    private Transform m_transCollider;

    private EventTrigger m_selectEvTrigger;

    private bool m_colliderCreated;

    /// <summary>
    /// This runs at most once, and only when the object already has a collider. Every later call
    /// does nothing.
    /// </summary>
    public void CreateCollider()
    {
      if (this.m_colliderCreated)
      {
        return;
      }
      if (base.collider == null)
      {
        return;
      }
      GameObject gameObject = new GameObject("SelectCollision");
      this.m_transCollider = gameObject.transform;
      this.m_transCollider.SetParent(base.transform);
      this.m_transCollider.ResetPosition(false);
      // Only capsule, sphere and box colliders are copied. The copy is enlarged by 1.5: a capsule
      // radius of 0.4 becomes 0.6 (height unchanged), and a box of 1×2×1 becomes 1.5×3×1.5. Any
      // other collider type gives a child with an EventTrigger but no collider.
      CapsuleCollider capsuleCollider = base.collider as CapsuleCollider;
      if (capsuleCollider != null)
      {
        CapsuleCollider capsuleCollider2 = gameObject.AddComponent<CapsuleCollider>();
        // The copy is a trigger, so it catches selection without adding physical contact.
        capsuleCollider2.isTrigger = true;
        capsuleCollider2.center = capsuleCollider.center;
        capsuleCollider2.height = capsuleCollider.height;
        capsuleCollider2.radius = capsuleCollider.radius * 1.5f;
        capsuleCollider2.direction = capsuleCollider.direction;
      }
      else
      {
        SphereCollider sphereCollider = base.collider as SphereCollider;
        if (sphereCollider != null)
        {
          SphereCollider sphereCollider2 = gameObject.AddComponent<SphereCollider>();
          sphereCollider2.isTrigger = true;
          sphereCollider2.center = sphereCollider.center;
          sphereCollider2.radius = sphereCollider.radius * 1.5f;
        }
        else
        {
          BoxCollider boxCollider = base.collider as BoxCollider;
          if (boxCollider != null)
          {
            BoxCollider boxCollider2 = gameObject.AddComponent<BoxCollider>();
            boxCollider2.isTrigger = true;
            boxCollider2.center = boxCollider.center;
            boxCollider2.size = boxCollider.size * 1.5f;
          }
        }
      }
      this.m_selectEvTrigger = gameObject.AddComponent<EventTrigger>();
      this.m_colliderCreated = true;
      // The selection collider starts disabled. Callers must enable it with SetActive(true).
      this.SetActive(false);
    }

    /// <summary>
    /// Does nothing until CreateCollider has succeeded.
    /// </summary>
    public void SetActive(bool active)
    {
      if (!this.m_colliderCreated)
      {
        return;
      }
      this.m_transCollider.gameObject.SetActive(active);
      // The layer is applied again on every toggle, not just once at creation.
      this.m_transCollider.gameObject.ChangeLayer("SelectCollision");
    }

    public void RegistEvent(EventTriggerType eventId, UnityAction<BaseEventData> callback)
    {
      if (!this.m_colliderCreated)
      {
        return;
      }
      // Callbacks are matched by the target's ToString plus the method name. Two targets with the
      // same text and method count as one registration.
      string callbackStr = callback.Target.ToString() + "." + callback.Method.Name;
      int num = this.registEvParamList.FindIndex((Selectable3dController.RegistEventParam x) => x.m_eventId == eventId && x.m_callbackStr == callbackStr);
      // Registering the same event and callback again is ignored, so the listener is never added
      // twice.
      if (num >= 0)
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
      int num = this.registEvParamList.FindIndex((Selectable3dController.RegistEventParam x) => x.m_eventId == eventId && x.m_callbackStr == callbackStr);
      if (num >= 0)
      {
        // The listener is removed through the stored entry, because that entry is what AddListener
        // returned.
        this.m_selectEvTrigger.RemoveListener(this.registEvParamList[num].m_entry);
        this.registEvParamList.RemoveAt(num);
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
  /// <summary>
  /// Watches one axis of a transform's local scale as an integer signal. It calls back each time
  /// the rounded absolute value rises.
  /// </summary>
  public class SignalController
  {
    public enum SignalType
    {
      x,
      y,
      z
    }

    /// <summary>
    /// The value starts at 1, so a scale of 1 at the start is silent and only a rise to 2 or more
    /// fires. For example, scale 1 → 2.4 → 3.2 → 0.9 → 2 fires with 2, then 3, then nothing, then
    /// 2.
    /// </summary>
    private int m_oldValue = 1;

    private Transform m_ownerTransform;

    private Transform m_targetTransform;

    private Action<int, int, Transform, Transform> m_callback;

    private SignalController.SignalType m_signalType;

    private int m_userData;

    public Transform ownerTransform
    {
      get
      {
        return this.m_ownerTransform;
      }
    }

    public void Initialize(Transform owner, Transform target, Action<int, int, Transform, Transform> callback, SignalController.SignalType signalType = SignalController.SignalType.x, int userData = 0)
    {
      this.m_ownerTransform = owner;
      this.m_targetTransform = target;
      this.m_callback = callback;
      this.m_signalType = signalType;
      this.m_userData = userData;
    }

    public void Clear()
    {
      this.m_ownerTransform = null;
      this.m_targetTransform = null;
      this.m_callback = null;
      this.m_userData = 0;
    }

    public void Run()
    {
      // A cleared controller has no owner, so Run does nothing after Clear.
      if (this.m_ownerTransform == null)
      {
        return;
      }
      if (this.m_callback == null)
      {
        return;
      }
      int num = Mathf.RoundToInt(Mathf.Abs((this.m_ownerTransform.localScale)[(int)this.m_signalType]));
      // A drop in value also updates the stored value without firing, so the next rise is measured
      // from the lower value.
      if (this.m_oldValue != num)
      {
        if (this.m_oldValue < num)
        {
          this.m_callback.Call(num, this.m_userData, this.m_ownerTransform, this.m_targetTransform);
        }
        this.m_oldValue = num;
      }
    }
  }
  /// <summary>
  /// Keeps a set of SignalControllers. Its owner must call Run each frame for the signals to be
  /// polled.
  /// </summary>
  public class SignalKeeper
  {
    private List<SignalController> m_controllerList = new List<SignalController>();

    public void Run()
    {
      for (int i = 0; i < this.m_controllerList.Count; i++)
      {
        this.m_controllerList[i].Run();
      }
    }

    public void Add(Transform owner, Transform target, Action<int, int, Transform, Transform> callback, SignalController.SignalType signalType = SignalController.SignalType.x, int userData = 0)
    {
      // A missing owner or callback is rejected here, so every stored controller can run.
      if (owner == null)
      {
        return;
      }
      if (callback == null)
      {
        return;
      }
      SignalController signalController = new SignalController();
      signalController.Initialize(owner, target, callback, signalType, userData);
      this.m_controllerList.SafeAdd(signalController, 64);
    }

    public void Remove(Transform owner)
    {
      if (owner == null)
      {
        return;
      }
      // The loop goes backwards so RemoveAt does not skip the entry that shifts into the removed
      // index. Every controller with this owner is removed.
      for (int i = this.m_controllerList.Count - 1; i >= 0; i--)
      {
        if (this.m_controllerList[i].ownerTransform == owner)
        {
          // Clear runs before removal, so any code still holding the controller finds it inert.
          this.m_controllerList[i].Clear();
          this.m_controllerList.RemoveAt(i);
        }
      }
    }

    public void RemoveAll()
    {
      for (int i = this.m_controllerList.Count - 1; i >= 0; i--)
      {
        this.m_controllerList[i].Clear();
        this.m_controllerList.RemoveAt(i);
      }
    }
  }
}
