// Stand-in for the Unity engine's Animator: keeps its controller, current state, time and speed,
// and runs the state's time on each frame; no pose is computed. A state plays the clip of its name
// when the controller holds one; a state without a clip lasts one second.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		static readonly List<Animator> s_animators = new List<Animator>();
		static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();
		string m_stateName;
		float m_stateTime;

		public Animator()
		{
			s_animators.Add(this);
		}

		// A view names its controller here, as the engine's scene files do.
		[SerializeField]
		RuntimeAnimatorController m_Controller;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; }
		}
		public float speed { get; set; } = 1f;
		public AnimatorCullingMode cullingMode { get; set; }
		public int layerCount { get { return 1; } }

		// A hash that is the same in every run (FNV-1a); no name hashes as the empty one.
		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name ?? "")
			{
				hash = (hash ^ c) * 16777619;
			}
			s_names[(int)hash] = name;
			return (int)hash;
		}

		AnimationClip StateClip
		{
			get { return m_stateName != null && runtimeAnimatorController != null ? runtimeAnimatorController.GetClip(m_stateName) : null; }
		}

		float StateLength
		{
			get
			{
				AnimationClip clip = StateClip;
				return clip != null && clip.length > 0f ? clip.length : 1f;
			}
		}

		// A negative infinite time keeps the time of a state that is already playing.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			bool same = stateName == m_stateName;
			m_stateName = stateName;
			if (!float.IsNegativeInfinity(normalizedTime))
			{
				m_stateTime = normalizedTime * StateLength;
			}
			else if (!same)
			{
				m_stateTime = 0f;
			}
		}

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			if (s_names.TryGetValue(stateNameHash, out string name))
			{
				Play(name.StartsWith(BaseLayer) ? name.Substring(BaseLayer.Length) : name, layer, normalizedTime);
			}
		}

		const string BaseLayer = "Base Layer.";

		// Transitions are immediate.
		public void CrossFade(string stateName, float normalizedTransitionDuration)
		{
			Play(stateName, 0, 0f);
		}

		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer, float fixedTimeOffset)
		{
			Play(stateName, layer, 0f);
			m_stateTime = fixedTimeOffset;
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (m_stateName == null)
			{
				return new AnimatorStateInfo();
			}
			return new AnimatorStateInfo(StringToHash(m_stateName), StringToHash(BaseLayer + m_stateName), StateLength, m_stateTime / StateLength);
		}

		public void GetCurrentAnimatorClipInfo(int layerIndex, List<AnimatorClipInfo> clips)
		{
			clips.Clear();
			AnimationClip clip = StateClip;
			if (clip != null)
			{
				clips.Add(new AnimatorClipInfo(clip));
			}
		}

		// Back to no state, as the controller is bound anew.
		public void Rebind()
		{
			m_stateName = null;
			m_stateTime = 0f;
		}

		public void Update(float deltaTime)
		{
			m_stateTime += deltaTime * speed;
		}

		// Called once a frame, after the Update calls.
		internal static void UpdateAll()
		{
			s_animators.RemoveAll(a => a == null);
			foreach (Animator animator in s_animators.ToArray())
			{
				if (animator.isActiveAndEnabled)
				{
					animator.Update(Time.deltaTime);
				}
			}
		}
	}

	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

	public struct AnimatorStateInfo
	{
		internal AnimatorStateInfo(int shortNameHash, int fullPathHash, float length, float normalizedTime)
		{
			this.shortNameHash = shortNameHash;
			this.fullPathHash = fullPathHash;
			this.length = length;
			this.normalizedTime = normalizedTime;
		}

		public int shortNameHash { get; }
		public int fullPathHash { get; }
		public float length { get; }
		public float normalizedTime { get; }

		// The clips of missing art do not loop.
		public bool loop { get { return false; } }

		// The name alone or with its layer.
		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == shortNameHash || hash == fullPathHash;
		}
	}

	public struct AnimatorClipInfo
	{
		internal AnimatorClipInfo(AnimationClip clip)
		{
			this.clip = clip;
		}

		public AnimationClip clip { get; }
	}
}
