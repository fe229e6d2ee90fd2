/*
 * Holds the color that the extended UI image and text send to their own material's animation color
 * each frame.
 */
using UnityEngine;


namespace Garveto
{
	/// <summary>
	/// UI用アニメーションシェーダの色情報
	/// </summary>
	public class RenderUIAnimationData : MonoBehaviour
	{
		public Color m_color = Color.white;
	}
}
