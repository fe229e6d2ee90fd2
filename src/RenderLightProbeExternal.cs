/*
 * Holds a LightProbes reference in a public field; its Awake does nothing.
 */
using UnityEngine;

namespace Garveto
{
	//============================================================
	/** 外部参照ライトプローブ */

	public class RenderLightProbeExternal : BaseMonoBehaviour
	{
		public			LightProbes				lightProbes;
		
		private void	Awake()
		{
		}
	}
}
