// Stand-in for the Unity engine's Coroutine: an IEnumerator stepped by PlayerLoop. A yielded
// IEnumerator (a CustomYieldInstruction too) runs nested; other yields wait for their point of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_wait;
		int m_frame;
		float m_until;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
			m_stack.Push(routine);
		}

		// Whether what the coroutine waits for has come, at this phase of the frame.
		internal bool IsReady(FramePhase phase)
		{
			switch (m_wait)
			{
				case Coroutine other:
					return other.m_done;
				case WaitForEndOfFrame _:
					return phase == FramePhase.EndOfFrame;
				case WaitForFixedUpdate _:
					return phase == FramePhase.FixedUpdate && Time.frameCount > m_frame;
				case WaitForSeconds _:
					return phase == FramePhase.Update && Time.frameCount > m_frame && Time.time >= m_until;
				case AsyncOperation operation:
					return phase == FramePhase.Update && operation.isDone;
				default:
					return phase == FramePhase.Update && Time.frameCount > m_frame;
			}
		}

		internal void Advance()
		{
			while (!m_done)
			{
				IEnumerator top = m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, m_owner);
					m_stack.Clear();
					Stop();
					return;
				}
				if (!moved)
				{
					m_stack.Pop();
					if (m_stack.Count == 0)
					{
						Stop();
					}
					continue;
				}
				m_wait = top.Current;
				m_frame = Time.frameCount;
				if (m_wait is IEnumerator nested)
				{
					m_stack.Push(nested);
				}
				else if (!(m_wait is Coroutine other && other.m_done))
				{
					m_until = Time.time + ((m_wait as WaitForSeconds)?.m_seconds ?? 0f);
					return;
				}
			}
		}

		internal void Stop()
		{
			m_done = true;
			foreach (Coroutine waiting in PlayerLoop.s_coroutines.Where(c => c.m_wait == this && !c.m_done).ToList())
			{
				waiting.Advance();
			}
		}
	}
}
