/*
 * Stores two colors as a ScriptableObject asset, with no behavior.
 */
using UnityEngine;

namespace Garveto
{
/// <summary>
/// ジーンの色情報を保持するためのシリアライズ可能なオブジェクト
/// </summary>
public class RenderGeneColorObject : ScriptableObject
{
	[SerializeField]
	public Color m_color1st;

	[SerializeField]
	public Color m_color2nd;
}
}
