/*
 * Turns one scale axis of an owner transform into a rising signal: each Run rounds that axis's
 * magnitude to a whole number and calls back when it exceeds the last value seen. Initialize sets
 * owner, target, callback, axis and user data; Clear drops all but the axis.
 */
using System;
using UnityEngine;
namespace Garveto
{
  public class SignalController
  {
    /// <summary>
    /// Its value is the Vector3 index read: x 0, y 1, z 2.
    /// </summary>
    public enum SignalType
    {
      x,
      y,
      z
    }

    /// <summary>
    /// Starts at 1, so a first value of 1 raises nothing; Clear leaves it as it was.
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
      if (this.m_ownerTransform == null)
      {
        return;
      }
      if (this.m_callback == null)
      {
        return;
      }
      int scaleValue = Mathf.RoundToInt(Mathf.Abs((this.m_ownerTransform.localScale)[(int)this.m_signalType]));
      if (this.m_oldValue != scaleValue)
      {
        // Only a rise calls back; a fall is stored silently, so from 1 the values 3, 1, 2 call
        // back with 3 and then 2, and a scale of -2.6 counts as 3.
        if (this.m_oldValue < scaleValue)
        {
          this.m_callback.Call(scaleValue, this.m_userData, this.m_ownerTransform, this.m_targetTransform);
        }
        this.m_oldValue = scaleValue;
      }
    }
  }
}
