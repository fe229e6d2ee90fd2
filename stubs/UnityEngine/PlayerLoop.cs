// Stand-in for the Unity engine's player loop: runs frames (Start, FixedUpdate and the physics step, Start again,
// Update, coroutines, LateUpdate, the end-of-frame destroys and coroutines) until Application.Quit; tests step frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	internal enum FramePhase
	{
		FixedUpdate,
		Update,
		EndOfFrame,
	}

	public static class PlayerLoop
	{
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<(Object target, float time)> s_destroyQueue = new List<(Object, float)>();

		static float FrameTime
		{
			get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }
		}

		static Action s_sceneLoad;

		// Runs frames paced to the wall clock until the frame in which Application.Quit is called;
		// the first scene loads at the start of the first frame.
		public static void Run(Action loadFirstScene)
		{
			s_sceneLoad = loadFirstScene;
			var clock = Stopwatch.StartNew();
			while (!Step())
			{
				int wait = (int)((Time.unscaledTime * 1000) - clock.ElapsedMilliseconds);
				if (wait > 0)
				{
					Thread.Sleep(wait);
				}
			}
		}

		// Runs one frame; true once Application.Quit has been called (the quit messages are then sent).
		public static bool Step()
		{
			Time.NextFrame(FrameTime);
			Input.NextFrame();
			s_sceneLoad?.Invoke();
			s_sceneLoad = null;
			AsyncOperation.UpdatePending();
			StartEnabled();
			Send("FixedUpdate", b => b.m_started);
			Physics.UpdateTriggers();
			Resume(FramePhase.FixedUpdate);
			StartEnabled();
			Send("Update", b => b.m_started);
			Resume(FramePhase.Update);
			Animator.UpdateAll();
			AI.NavMeshAgent.UpdateAll();
			Send("LateUpdate", b => b.m_started);
			foreach (var entry in s_destroyQueue.Where(e => e.time <= Time.time).ToList())
			{
				s_destroyQueue.Remove(entry);
				Object.DestroyImmediate(entry.target);
			}
			Resume(FramePhase.EndOfFrame);
			if (!Application.s_quitRequested)
			{
				return false;
			}
			Send("OnApplicationQuit", b => true);
			Application.s_quitRequested = false;
			return true;
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		// Calls Start on each script enabled and not yet started: as the frame begins, and after the physics step, so
		// that one a trigger or a fixed update enabled has its Start and Update in that frame, as in the engine.
		static void StartEnabled()
		{
			List<MonoBehaviour> starting;
			while ((starting = MonoBehaviour.s_awoken.Where(b => !b.m_started && b.m_enabledCalled).ToList()).Count > 0)
			{
				foreach (MonoBehaviour behaviour in starting.Where(b => b.m_enabledCalled && !b.m_started))
				{
					behaviour.m_started = true;
					behaviour.SendMessage("Start");
				}
			}
		}

		// Calls the scripts enabled and ready as the pass begins, each still enabled at its turn, as the engine does.
		static void Send(string message, Func<MonoBehaviour, bool> when)
		{
			foreach (MonoBehaviour behaviour in MonoBehaviour.s_awoken.Where(b => b.m_enabledCalled && when(b)).ToList())
			{
				if (behaviour.m_enabledCalled)
				{
					behaviour.SendMessage(message);
				}
			}
		}

		static void Resume(FramePhase phase)
		{
			foreach (Coroutine coroutine in s_coroutines.ToList())
			{
				if (!coroutine.m_done && coroutine.IsReady(phase))
				{
					coroutine.Advance();
				}
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}
	}
}
