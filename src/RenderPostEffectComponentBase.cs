/*
 * Default no-op hooks for post effects; OnRenderImage returns false, meaning nothing was drawn to
 * the destination.
 */
using UnityEngine;

namespace Garveto
{
	public class RenderPostEffectComponentBase
	{
		public virtual void OnStart()
		{
		}

		public virtual bool OnRenderImage(RenderTexture src, RenderTexture dst, Camera camera)
		{
			return false;
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void OnPreRender(Camera camera)
		{
		}

		public virtual void OnPostRender(Camera camera)
		{
		}
	}
}
