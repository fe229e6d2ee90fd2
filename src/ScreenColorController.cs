/*
 * Runs timed colour tint animations on the screen, one per slot: Field, Battle and Event. The Set
 * methods build an addition or blend tone correction object and register it with RenderManager's
 * colour tone correction. The Event slot goes to event filter 0, and the other slots go to the
 * effect filter at their own index. Each Set method stores that object and its animation state in
 * m_filterData. Update, called each frame, advances each active slot by GameManager's deltaTime
 * and writes the lerped colour into the stored object's srcColor. ClearFade ends a slot at once,
 * and calling a Set method on a busy slot replaces its state.
 */
using System;
using UnityEngine;
namespace Garveto
{
  public class ScreenColorController : BaseMonoBehaviour
  {
    /// <summary>
    /// Only Addition is tested here; any other value, Mono, Sepia, HigherContrast or NavyOnly
    /// included, makes the Set methods build a blend tone correction.
    /// </summary>
    public enum FilterType
    {
      Addition,
      Blend,
      Mono,
      Sepia,
      HigherContrast,
      NavyOnly
    }

    /// <summary>
    /// The values double as indices into m_filterData and, for non-Event slots, as the effect
    /// filter index given to RenderManager; Max sizes the array at three and is turned away by the
    /// bounds checks.
    /// </summary>
    public enum FilterIndex
    {
      Field,
      Battle,
      Event,
      Max
    }

    /// <summary>
    /// None marks an idle slot, which Update skips; IsAnimation reports true for either other
    /// value.
    /// </summary>
    private enum Animation
    {
      None,
      Fade,
      PingPong
    }

    private struct FilterData
    {
      /// <summary>
      /// This is the object registered with the renderer; Update writes each frame's colour into
      /// its srcColor and drops the reference once the animation ends.
      /// </summary>
      public RenderColorToneCorrectionBaseColor toneCorrection;

      public ScreenColorController.FilterType type;

      public ScreenColorController.Animation animation;

      public Color to;

      public Color from;

      /// <summary>
      /// Elapsed seconds, clamped to the range 0 to totalTime; time divided by totalTime is the
      /// lerp factor.
      /// </summary>
      public float time;

      public float totalTime;

      /// <summary>
      /// False while a ping-pong climbs from `from` to `to`, true while it comes back.
      /// </summary>
      public bool pingPongSwitch;

      public Action pingPongCallback;

      public Action finishCallback;
    }

    /// <summary>
    /// The entries are structs, so every change is made through the array index; changes made to a
    /// copied local would be lost.
    /// </summary>
    private ScreenColorController.FilterData[] m_filterData = new ScreenColorController.FilterData[(int)ScreenColorController.FilterIndex.Max];

    public bool IsAnimation(ScreenColorController.FilterIndex index)
    {
      // Indices at or above the array length report false instead of throwing.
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
            // For example, with totalTime 0.5 and deltaTime 0.1, the factor runs 0.2, 0.4 and so
            // on to 1.0 on the fifth frame. The clamp makes the last colour exactly `to`.
            this.m_filterData[i].time = Mathf.Min(this.m_filterData[i].time + GameManager.instance.deltaTime, this.m_filterData[i].totalTime);
            this.m_filterData[i].toneCorrection.srcColor = Color.Lerp(this.m_filterData[i].from, this.m_filterData[i].to, this.m_filterData[i].time / this.m_filterData[i].totalTime);
            if (this.m_filterData[i].time >= this.m_filterData[i].totalTime)
            {
              // The slot is reset before the callback runs, so a Set call made inside the callback
              // keeps its new state.
              this.m_filterData[i].toneCorrection = null;
              this.m_filterData[i].animation = ScreenColorController.Animation.None;
              this.m_filterData[i].finishCallback.Call();
            }
            break;
          case ScreenColorController.Animation.PingPong:
            if (!this.m_filterData[i].pingPongSwitch)
            {
              this.m_filterData[i].time = Mathf.Min(this.m_filterData[i].time + GameManager.instance.deltaTime, this.m_filterData[i].totalTime);
              this.m_filterData[i].toneCorrection.srcColor = Color.Lerp(this.m_filterData[i].from, this.m_filterData[i].to, this.m_filterData[i].time / this.m_filterData[i].totalTime);
              if (this.m_filterData[i].time >= this.m_filterData[i].totalTime)
              {
                // The peak flips the direction; pingPongCallback fires once, on the frame the
                // colour reaches `to`.
                this.m_filterData[i].pingPongSwitch = true;
                this.m_filterData[i].pingPongCallback.Call();
              }
            }
            else
            {
              // The return leg takes another totalTime, so a whole cycle lasts twice totalTime: 1
              // second each way gives 2 seconds.
              this.m_filterData[i].time = Mathf.Max(this.m_filterData[i].time - GameManager.instance.deltaTime, 0f);
              this.m_filterData[i].toneCorrection.srcColor = Color.Lerp(this.m_filterData[i].from, this.m_filterData[i].to, this.m_filterData[i].time / this.m_filterData[i].totalTime);
              if (this.m_filterData[i].time <= 0f)
              {
                // As with Fade, the reset comes before the callback so that a new animation
                // started from the callback survives.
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
    /// Fades from `from` to opaque black. Rejecting a non-positive time keeps Update from dividing
    /// by zero; such a call registers nothing and never runs finishCallback.
    /// </summary>
    public void SetFade(ScreenColorController.FilterIndex index, Color from, float time, Action finishCallback = null, ScreenColorController.FilterType filterType = ScreenColorController.FilterType.Addition)
    {
      if (time <= 0f)
      {
        return;
      }
      if ((int)index >= this.m_filterData.Length)
      {
        return;
      }
      RenderColorToneCorrectionBaseColor toneCorrection;
      if (filterType == ScreenColorController.FilterType.Addition)
      {
        toneCorrection = new RenderColorToneCorrectionAddition(from);
      }
      else
      {
        toneCorrection = new RenderColorToneCorrectionBlend(from);
      }
      // The Event slot uses event filter 0; Field and Battle use the effect filter at their own
      // index.
      if (index != ScreenColorController.FilterIndex.Event)
      {
        RenderManager.ColorToneCorrection.SetEffectFilter((int)index, toneCorrection);
      }
      else
      {
        RenderManager.ColorToneCorrection.SetEventFilter(0, toneCorrection);
      }
      this.m_filterData[(int)index].toneCorrection = toneCorrection;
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
    /// Same as the overload above except that the target colour is given instead of black.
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
      RenderColorToneCorrectionBaseColor toneCorrection;
      if (filterType == ScreenColorController.FilterType.Addition)
      {
        toneCorrection = new RenderColorToneCorrectionAddition(from);
      }
      else
      {
        toneCorrection = new RenderColorToneCorrectionBlend(from);
      }
      if (index != ScreenColorController.FilterIndex.Event)
      {
        RenderManager.ColorToneCorrection.SetEffectFilter((int)index, toneCorrection);
      }
      else
      {
        RenderManager.ColorToneCorrection.SetEventFilter(0, toneCorrection);
      }
      this.m_filterData[(int)index].toneCorrection = toneCorrection;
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
    /// Cycles from black up to `to` and back to black over two periods of `time`. The object is
    /// created with `to`, but the first Update rewrites srcColor with a colour lerped from black.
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
      Color black = new Color(0f, 0f, 0f, 1f);
      RenderColorToneCorrectionBaseColor toneCorrection;
      if (filterType == ScreenColorController.FilterType.Addition)
      {
        toneCorrection = new RenderColorToneCorrectionAddition(to);
      }
      else
      {
        toneCorrection = new RenderColorToneCorrectionBlend(to);
      }
      if (index != ScreenColorController.FilterIndex.Event)
      {
        RenderManager.ColorToneCorrection.SetEffectFilter((int)index, toneCorrection);
      }
      else
      {
        RenderManager.ColorToneCorrection.SetEventFilter(0, toneCorrection);
      }
      this.m_filterData[(int)index].toneCorrection = toneCorrection;
      this.m_filterData[(int)index].type = filterType;
      this.m_filterData[(int)index].animation = ScreenColorController.Animation.PingPong;
      // Starting and ending at black brackets the peak colour on both sides.
      this.m_filterData[(int)index].from = black;
      this.m_filterData[(int)index].to = to;
      this.m_filterData[(int)index].time = 0f;
      this.m_filterData[(int)index].totalTime = time;
      this.m_filterData[(int)index].pingPongSwitch = false;
      this.m_filterData[(int)index].pingPongCallback = pingPongCallback;
      this.m_filterData[(int)index].finishCallback = finishCallback;
    }

    /// <summary>
    /// Stops a slot at once. If a tone correction is still held, its colour is set to black;
    /// otherwise a fresh black filter of the slot's last stored type is registered through the
    /// effect filter at the slot index. The finish callback is then run.
    /// </summary>
    public void ClearFade(ScreenColorController.FilterIndex index)
    {
      this.m_filterData[(int)index].time = 0f;
      // A zero totalTime is harmless here because the animation is set to None below, so Update
      // never divides by it.
      this.m_filterData[(int)index].totalTime = 0f;
      if (this.m_filterData[(int)index].toneCorrection != null)
      {
        this.m_filterData[(int)index].toneCorrection.srcColor = new Color(0f, 0f, 0f, 1f);
      }
      else if (this.m_filterData[(int)index].type == ScreenColorController.FilterType.Addition)
      {
        RenderColorToneCorrectionBaseColor toneCorrection = new RenderColorToneCorrectionAddition(new Color(0f, 0f, 0f, 1f));
        RenderManager.ColorToneCorrection.SetEffectFilter((int)index, toneCorrection);
      }
      else
      {
        RenderColorToneCorrectionBaseColor toneCorrection = new RenderColorToneCorrectionBlend(new Color(0f, 0f, 0f, 1f));
        RenderManager.ColorToneCorrection.SetEffectFilter((int)index, toneCorrection);
      }
      this.m_filterData[(int)index].toneCorrection = null;
      this.m_filterData[(int)index].animation = ScreenColorController.Animation.None;
      this.m_filterData[(int)index].finishCallback.Call();
      // Cleared after the call so that a later ClearFade on this slot does not run the same
      // callback again.
      this.m_filterData[(int)index].finishCallback = null;
    }
  }
}
