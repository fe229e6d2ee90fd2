using System;
using System.Collections.Generic;
using UnityEngine;
namespace Garveto
{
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
