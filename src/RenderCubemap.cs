/*
 * Wraps a Cubemap and refreshes it from a camera one face at a time after an initial render. The
 * first RenderToCubemap call uses whatever face mask is stored, which CreateTexture sets to all
 * six faces; later calls cycle through single faces.
 */
using System;
using UnityEngine;

namespace Garveto
{
/// <summary>
/// キューブマップ用のラッパークラス
/// </summary>
[Serializable]
public class RenderCubemap
{
    /// <summary>
    /// キューブマップ
    /// </summary>
    [SerializeField]
    public Cubemap m_cubemap;

    /// <summary>
    /// 描画するキューブマップのフェイス
    /// </summary>
    [NonSerialized]
    private int m_cubemapFace = 0;

    /// <summary>
    /// 更新フレーム
    /// </summary>
    [NonSerialized]
    private int m_updateFrame = 0;

    /// <summary>
    /// 更新完了済みフラグ
    /// </summary>
    [NonSerialized]
    private bool m_updated = false;

    /// <summary>
    /// 更新回数をリセットする
    /// </summary>
	public void ResetUpdateFrame()
	{
		m_updateFrame = 0;
	}

	/// <summary>
	/// 描画テクスチャの生成
	/// </summary>
	/// <param name="texSize">生成するテクスチャのサイズ</param>
	/// <param name="format">生成するテクスチャのフォーマット</param>
	/// <param name="isMipmap">生成するテクスチャがミップマップか</param>
	public void CreateTexture(int texSize, TextureFormat format, bool isMipmap)
	{
        if(m_cubemap == null)
        {
            m_cubemap = new Cubemap(texSize, format, isMipmap);
            // 63 sets all six face bits, so the first render after creation fills the whole
            // cubemap.
            m_cubemapFace = 63;
        }
	}

	/// <summary>
	/// キューブマップへのレンダリング
	/// </summary>
	/// <param name="camera">対象カメラ</param>
	/// <param name="position">カメラの位置</param>
	/// <param name="rotation">カメラの姿勢</param>
	public void RenderToCubemap(Camera camera, Vector3 position, Quaternion rotation)
	{
		if(camera == null || m_cubemap == null) { return; }

		if(m_updated)
		{
			// On low quality the cubemap is rendered once and never refreshed afterwards.
			if(RenderQuality.kind == RenderQuality.QualityKind.Low)
			{
				return;
			}

			// Selects one face per call and advances through faces 0 to 5: with m_updateFrame at 5
			// the mask is 32, and the next call restarts at bit 1.
			m_cubemapFace = 1 << m_updateFrame;
			m_updateFrame = (m_updateFrame+1) % 6;
		}

		// The camera's local pose is saved and restored around the render, so borrowing the camera
		// leaves its transform unchanged.
		var save_position = camera.transform.localPosition;
		var save_rotation = camera.transform.localRotation;

		camera.transform.localPosition = position;
		camera.transform.localRotation = rotation;

		camera.RenderToCubemap(m_cubemap, m_cubemapFace);

        camera.transform.localPosition = save_position;
        camera.transform.localRotation = save_rotation;
		m_updated = true;
	}
}
}
