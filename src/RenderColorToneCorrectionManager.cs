/*
 * Combines up to thirteen optional color filters into one 4x4 color matrix and publishes it to the
 * shared shader parameters. Callers place filters into three fixed-size slot arrays, with four
 * effect slots, eight area slots and one event slot, through Set and Clear methods that ignore
 * out-of-range indices. Each Update rebuilds the matrix from identity by multiplying in every
 * filled slot, effect first, then area, then event. It hands the result to the parameter manager
 * as the post color-correction matrix.
 */
using UnityEngine;

namespace Garveto
{
/// <summary>
/// 色調補正のマネージャークラス
/// </summary>
public class RenderColorToneCorrectionManager
{
    #region 変数

    /// <summary>
    /// カラーマトリクス
    /// </summary>
    private Matrix4x4							m_colorMatrix = Matrix4x4.identity;

    /// <summary>
    /// 演出用フィルター
    /// </summary>
    private	RenderColorToneCorrectionBase[]		m_effectFilter = new RenderColorToneCorrectionBase[4];

    /// <summary>
    /// エリア用フィルター
    /// </summary>
    private	RenderColorToneCorrectionBase[]		m_areaFilter = new RenderColorToneCorrectionBase[8];

    /// <summary>
    /// 大型演出用フィルター
    /// </summary>
    private	RenderColorToneCorrectionBase[]		m_eventFilter = new RenderColorToneCorrectionBase[1];

    #endregion

    /// <summary>
    /// 大型演出用フィルターの配列番号
    /// </summary>
    public static class Filter
    {
        /// <summary>
        /// The event array holds a single slot, so this index is the only valid one for
        /// SetEventFilter and ClearEventFilter.
        /// </summary>
        public const int Filter0 = 0;
    }

    /// <summary>
    /// カラーマトリックスを取得
    /// </summary>
    public Matrix4x4 ColorMatrix{ get { return m_colorMatrix; } }

    /// <summary>
    /// 演出用のフィルターを設定
    /// </summary>
    /// <param name="index">演出用のフィルターの配列番号</param>
    /// <param name="filter">設定対象のフィルター</param>
    public void SetEffectFilter(int index, RenderColorToneCorrectionBase filter)
    {
        // An index outside 0 to 3 is silently dropped, so the filter is not stored and no error is
        // raised.
        if(index < 0 || index >= m_effectFilter.Length) { return; }
        m_effectFilter[index] = filter;
    }

    /// <summary>
    /// 演出用のフィルターを解除する
    /// </summary>
    /// <param name="index">演出用のフィルターの配列番号</param>
    public void ClearEffectFilter(int index)
    {
        if(index < 0 || index >= m_effectFilter.Length) { return; }
        m_effectFilter[index] = null;
    }

    /// <summary>
    /// 演出用のフィルターを全解除する
    /// </summary>
    public void ClearAllEffectFilter()
    {
        // Empties every effect slot; area and event slots are left as they are.
        for(int i=0; i<m_effectFilter.Length; ++i)
        {
            m_effectFilter[i] = null;
        }
    }

    /// <summary>
    /// エリア用のフィルターを設定
    /// </summary>
    /// <param name="index">エリア用のフィルターの配列番号</param>
    /// <param name="filter">設定対象のフィルター</param>
    public void SetAreaFilter(int index, RenderColorToneCorrectionBase filter)
    {
        // Valid area indices run from 0 to 7; others are ignored.
        if(index < 0 || index >= m_areaFilter.Length) { return; }
        m_areaFilter[index] = filter;
    }

    /// <summary>
    /// エリア用のフィルターを解除する
    /// </summary>
    /// <param name="index">エリア用のフィルターの配列番号</param>
    public void ClearAreaFilter(int index)
    {
        if(index < 0 || index >= m_areaFilter.Length) { return; }
        m_areaFilter[index] = null;
    }

    /// <summary>
    /// エリア用のフィルターを全解除する
    /// </summary>
    public void ClearAllAreaFilter()
    {
        for(int i=0; i<m_areaFilter.Length; ++i)
        {
            m_areaFilter[i] = null;
        }
    }

    /// <summary>
    /// 大型演出用のフィルターを設定
    /// </summary>
    /// <param name="index">大型演出用のフィルターの配列番号</param>
    /// <param name="filter">設定対象のフィルター</param>
    public void SetEventFilter(int index, RenderColorToneCorrectionBase filter)
    {
        if(index < 0 || index >= m_eventFilter.Length) { return; }
        m_eventFilter[index] = filter;
    }

    /// <summary>
    /// 大型演出用のフィルターを解除する
    /// </summary>
    /// <param name="index">大型演出用のフィルターの配列番号</param>
    public void ClearEventFilter(int index)
    {
        if(index < 0 || index >= m_eventFilter.Length) { return; }
        m_eventFilter[index] = null;
    }

    /// <summary>
    /// 大型演出用のフィルターを全解除する
    /// </summary>
    public void ClearAllEventFilter()
    {
        for(int i=0; i<m_eventFilter.Length; ++i)
        {
            m_eventFilter[i] = null;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {

    }

    /// <summary>
    /// 設定を初期化
    /// </summary>
    public void SetDefault()
    {

    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // Starting from identity on each call means a cleared slot stops affecting the result at
        // the next Update; with every slot empty the output is identity.
        m_colorMatrix = Matrix4x4.identity;

        if(m_effectFilter != null)
        {
            for(int i=0; i<m_effectFilter.Length; ++i)
            {
                if(m_effectFilter[i] == null) { continue; }
                // Each filter is multiplied on the left, so it acts after all earlier ones on a
                // color vector: with effect slot 0 holding F and area slot 2 holding G, the result
                // is G * F.
                m_colorMatrix = m_effectFilter[i].ColorMatrix * m_colorMatrix;
            }
        }

        if(m_areaFilter != null)
        {
            for(int i=0; i<m_areaFilter.Length; ++i)
            {
                if(m_areaFilter[i] == null) { continue; }
                m_colorMatrix = m_areaFilter[i].ColorMatrix * m_colorMatrix;
            }
        }

        if(m_eventFilter != null)
        {
            for(int i=0; i<m_eventFilter.Length; ++i)
            {
                if(m_eventFilter[i] == null) { continue; }
                m_colorMatrix = m_eventFilter[i].ColorMatrix * m_colorMatrix;
            }
        }

        // The matrix is only published when the parameter manager exists; otherwise the new value
        // is kept only in ColorMatrix.
        var paramManager = RenderManager.ParameterManager;
        if(paramManager != null)
        {
            paramManager.SetParameterMatrix(RenderParameterManager.ID._gPostCcMatrix, m_colorMatrix);
        }
    }
}
}
