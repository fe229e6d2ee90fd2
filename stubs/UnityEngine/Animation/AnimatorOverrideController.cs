// Stand-in for the Unity engine's animator controllers: the clips they hold by name and the
// clips an override controller puts in their place.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		// The clip that the state of this name plays; the controllers of missing art hold none.
		internal virtual AnimationClip GetClip(string stateName)
		{
			return null;
		}
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		List<AnimationClipPair> m_pairs = new List<AnimationClipPair>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimationClip this[string name]
		{
			get { return m_pairs.Find(p => p.originalClip.name == name)?.overrideClip; }
			set
			{
				AnimationClipPair pair = m_pairs.Find(p => p.originalClip.name == name);
				if (pair == null)
				{
					pair = new AnimationClipPair { originalClip = new AnimationClip { name = name } };
					m_pairs.Add(pair);
				}
				pair.overrideClip = value;
			}
		}

		public AnimationClipPair[] clips
		{
			get { return m_pairs.Select(p => new AnimationClipPair { originalClip = p.originalClip, overrideClip = p.overrideClip }).ToArray(); }
			set { m_pairs = value.Select(p => new AnimationClipPair { originalClip = p.originalClip, overrideClip = p.overrideClip }).ToList(); }
		}

		internal override AnimationClip GetClip(string stateName)
		{
			AnimationClip clip = this[stateName];
			return clip != null ? clip : runtimeAnimatorController?.GetClip(stateName);
		}
	}

	public class AnimationClipPair
	{
		public AnimationClip originalClip;
		public AnimationClip overrideClip;
	}
}
