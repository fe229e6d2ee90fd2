using System.Runtime.InteropServices;
using UnityEngine;

namespace Garveto
{
/// <summary>
/// コンピュートシェーダ制御用のクラス
/// </summary>
/// <typeparam name="T">バッファする汎用データ</typeparam>
public class RenderComputeComponent<T>
{
    /// <summary>
    /// コンピュートシェーダー
    /// </summary>
    private ComputeShader m_shader = null;

    /// <summary>
    /// コンピュートバッファ
    /// </summary>
    private ComputeBuffer m_computeBuffer = null;

    /// <summary>
    /// コンピュートデータ
    /// </summary>
    private T[] m_computeData = null;

    /// <summary>
    /// テクスチャ
    /// </summary>
    private RenderTexture m_texture = null;

    /// <summary>
    /// コンピュートデータ
    /// </summary>
    public T[] computeData { get { return m_computeData; } }

    /// <summary>
    /// テクスチャ参照
    /// </summary>
    public RenderTexture texture { get { return m_texture; } }

    /// <summary>
    /// カーネルを取得
    /// </summary>
    /// <param name="name">取得するカーネル名</param>
    /// <returns>カーネル番号</returns>
    public int FindKernel(string name)
    {
        // Returns -1 until CreateBuffer has succeeded, so callers must check the index before
        // using it.
        if(m_shader == null) { return -1; }
        return m_shader.FindKernel(name);
    }

    /// <summary>
    /// バッファを設定
    /// </summary>
    /// <param name="kernelIndex">カーネルの番号</param>
    /// <param name="bufferName">シェーダー内のバッファ名</param>
    public void SetBuffer(int kernelIndex, string bufferName)
    {
        if(m_shader == null) { return; }
        m_shader.SetBuffer(kernelIndex, bufferName, m_computeBuffer);
    }

    /// <summary>
    /// テクスチャを設定
    /// </summary>
    /// <param name="kernelIndex">カーネルの番号</param>
    /// <param name="textureName">シェーダー内のテクスチャ名</param>
    public void SetTexture(int kernelIndex, string textureName)
    {
        if(m_shader == null) { return; }
        m_shader.SetTexture(kernelIndex, textureName, m_texture);
    }

    /// <summary>
    /// 計算を実行
    /// </summary>
    /// <param name="kernelIndex">カーネルの番号</param>
    /// <param name="threadGroupsX">スレッドのグループX</param>
    /// <param name="threadGroupsY">スレッドのグループY</param>
    /// <param name="threadGroupsZ">スレッドのグループZ</param>
    public void Dispatch(
        int			kernelIndex,
        int			threadGroupsX,
        int			threadGroupsY,
        int			threadGroupsZ)
    {
        if(m_shader == null) { return; }
        m_shader.Dispatch(kernelIndex, threadGroupsX, threadGroupsY, threadGroupsZ);
    }

    /// <summary>
    /// バッファを生成
    /// </summary>
    /// <param name="type">シェーダーの種類</param>
    /// <param name="bufferNum">バッファのデータ数</param>
    /// <param name="texWidth">テクスチャの横幅</param>
    /// <param name="texHeight">テクスチャの縦幅</param>
    /// <param name="texDepth">テクスチャの深度</param>
    /// <returns>生成に成功したか</returns>
    public bool CreateBuffer(RenderResourceShaderCache.E_COMPUTE_TYPE type, int bufferNum, int texWidth, int texHeight, int texDepth=0)
    {
        // A zero or negative count fails before anything is created, leaving any earlier state
        // untouched.
        if(bufferNum <= 0) { return false; }

        // コンピュートシェーダが存在しない場合は処理に入らない
        m_shader = RenderResourceShaderCache.GetCompute(type);
        // On failure m_shader stays null, so FindKernel, SetBuffer, SetTexture and Dispatch all
        // become no-ops.
        if(m_shader == null)
        {
            return false;
        }

        // テクスチャの生成
        m_texture = new RenderTexture(texWidth, texHeight, texDepth);
        if(m_texture != null)
        {
            m_texture.enableRandomWrite = true;
            // A failed Create returns false with m_shader and m_texture already set but no buffer;
            // DeleteBuffer still releases that texture.
            if(!m_texture.Create()) { return false; }
        }

        // バッファの生成
        m_computeData = new T[bufferNum];
        // The stride is the marshalled size of T, so T must be a struct whose layout matches the
        // struct declared in the compute shader.
        m_computeBuffer = new ComputeBuffer(m_computeData.Length, Marshal.SizeOf(typeof(T)));

        return true;
    }

    /// <summary>
    /// バッファを削除
    /// </summary>
    public void DeleteBuffer()
    {
        if(m_computeBuffer != null)
        {
            m_computeBuffer.Release();
            m_computeBuffer = null;
        }
        m_computeData = null;

        if(m_texture != null)
        {
            m_texture.Release();
            m_texture = null;
        }

        // After this the component is back in its initial state and can be rebuilt with
        // CreateBuffer.
        m_shader = null;
    }

    /// <summary>
    /// バッファを更新する
    /// </summary>
    public void UpdateBuffer()
    {
        if(m_computeData != null && m_computeBuffer != null)
        {
            // Changes to computeData reach the GPU only here, so call this before Dispatch.
            m_computeBuffer.SetData(m_computeData);
        }
    }
}
}
