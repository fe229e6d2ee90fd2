using UnityEngine;

namespace Garveto
{
/// <summary>
/// デバッグ用テクスチャ描画クラス
/// </summary>
public class RenderDrawTexture
{


	/// <summary>
	/// 描画テクスチャ
	/// </summary>
	private Texture2D		m_tex;

	/// <summary>
	/// 描画テクスチャの横幅
	/// </summary>
	private int				m_width;

	/// <summary>
	/// 描画テクスチャの縦幅
	/// </summary>
	private int				m_height;

	/// <summary>
	/// 描画する色の配列
	/// </summary>
	private Color[]			m_colors;

	/// <summary>
	/// 変更を加えたピクセルのインデックス
	/// </summary>
	private int[]			m_writeIndexCache;

	/// <summary>
	/// 書き込み済みのインデックスキャッシュ数
	/// </summary>
	private int				m_writeIndexCacheIndex;


	/// <summary>
	/// 描画開始
	/// </summary>
	/// <param name="tex">描画対象のテクスチャ</param>
	/// <param name="writeCountMax">最大書き込み数</param>
    public void Begin(Texture2D tex, int writeCountMax)
    {
    	if(tex == null) { return; }

    	// The pixel array is reallocated only when the texture changes, so it is reused across
    	// frames and earlier drawings stay until cleared.
    	if(m_tex != tex)
    	{
    		m_tex = tex;
    		m_width = m_tex.width;
    		m_height = m_tex.height;

    		int count = m_height * m_width;
    		if(count > 0)
    		{
    			m_colors = new Color[count];
    		}
    	}

    	if(m_writeIndexCache == null || m_writeIndexCache.Length != writeCountMax)
    	{
    		m_writeIndexCache = new int[writeCountMax];
    	}

    	m_writeIndexCacheIndex = 0;
    }

    /// <summary>
    /// 描画終了
    /// </summary>
    public void End()
    {
    	if(m_tex == null) { return; }

		// The whole pixel array is uploaded on each End, not just the written pixels.
		m_tex.SetPixels(m_colors);
		m_tex.Apply();
    }

    /// <summary>
    /// テクスチャをクリアする
    /// </summary>
    /// <param name="color">クリアする色</param>
    public void Clear(Color color)
    {
    	if(m_tex == null || m_writeIndexCache == null) { return; }

    	// Only pixels written since the last Begin are reset, so call Clear before the next Begin
    	// to erase the previous drawing.
    	for(int i=0; i<m_writeIndexCacheIndex; ++i)
    	{
    		m_colors[m_writeIndexCache[i]] = color;
    	}
    }

    /// <summary>
    /// テクスチャのピクセルに色を適応する
    /// </summary>
    /// <param name="x">ピクセルのX座標</param>
    /// <param name="y">ピクセルのY座標</param>
    /// <param name="color">適応する色</param>
    public void SetPixel(int x, int y, Color color)
    {
    	if(m_tex == null || m_writeIndexCache == null) { return; }

    	if(x < 0 || x >= m_width || y < 0 || y >= m_height) { return; }
    	// Writes beyond writeCountMax are dropped so every changed pixel stays recorded for Clear.
    	if(m_writeIndexCache.Length <= m_writeIndexCacheIndex) { return; }

    	// Row-major index; with width 64, pixel (3, 2) is index 131.
    	int index = y * m_width + x;
    	m_colors[index] = color;
    	m_writeIndexCache[m_writeIndexCacheIndex++] = index;
    }
}
}
