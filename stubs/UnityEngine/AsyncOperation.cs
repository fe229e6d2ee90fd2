// Stand-in for the Unity engine's AsyncOperation: work that PlayerLoop finishes in the frame after
// it starts, or, while allowSceneActivation is false, holds at progress 0.9 until it is allowed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		static readonly List<AsyncOperation> s_pending = new List<AsyncOperation>();
		internal Action m_complete;

		internal AsyncOperation()
		{
			s_pending.Add(this);
		}

		public bool isDone { get; private set; }

		public float progress { get; private set; }

		public int priority { get; set; }

		public bool allowSceneActivation { get; set; } = true;

		internal static void UpdatePending()
		{
			foreach (AsyncOperation operation in s_pending.ToList())
			{
				operation.progress = 0.9f;
				if (operation.allowSceneActivation)
				{
					s_pending.Remove(operation);
					operation.m_complete?.Invoke();
					operation.progress = 1f;
					operation.isDone = true;
				}
			}
		}
	}
}
