// Stand-in for the Unity engine's ResourceRequest: a Resources.LoadAsync that finishes the next frame.
using System;

namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal ResourceRequest(Func<Object> load)
		{
			m_complete = () => asset = load();
		}

		public Object asset { get; private set; }
	}
}
