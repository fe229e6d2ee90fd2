using UnityEngine;
using Garveto;


// Class: ProbeCreateArea
// ライトプロープの置く範囲
public class ProbeCreateArea : MonoBehaviour
{
	// Property: useThisBounds
	// 自分のBoundsを使うならON
	// (ModelViewerの＠UseThisBounds参照)
	public bool useThisBounds;


	// Property: xPositionOffset
	// X座標オフセット（左右のプローブ配置間隔調整用）
	public float xPositionOffset;


	// Property: zPositionOffset
	// Z座標オフセット（左右のプローブ配置間隔調整用）
	public float zPositionOffset;

	// Property: createProbeCheckers
	// ProbeChackerの作成
	// プローブの色をチェックする際にONにします
	public bool createProbeCheckers;

	// Property: createLowPositionProbe
	// 低い位置にプローブを作成。人の顔～脚のあたり
	public bool createLowPositionProbe = true;

	// Property: createHighPositionProbe
	// 高い位置にプローブを作成。人の目線より高いあたり
	public bool createHighPositionProbe = true;


	// Function: GetBounds
	// 自分のBoundsを返す.
	public Bounds GetBounds()
	{
		// Requires a MeshRenderer on the same object. The result is in world space, taken from the
		// renderer bounds.
		return gameObject.GetComponent<MeshRenderer>().bounds;
	}
}
