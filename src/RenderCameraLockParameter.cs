/*
 * Supplies camera movement limits as boxes read from a ScriptableObject asset. A component holds a
 * reference to a RenderCameraLockParameterObject and exposes its array of RenderCameraLockBounds.
 * Each of those describes an axis-aligned box by its minimum and maximum corners and can test
 * whether a point lies inside it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
/// <summary>
/// カメラの可動域を規制するためのパラメータクラス
/// シーンに対応する形でアタッチすること
/// </summary>
public class RenderCameraLockParameter : BaseMonoBehaviour
{
    #region 要求パラメータ
    [SerializeField]
    public RenderCameraLockParameterObject m_parameter;
    #endregion

    /// <summary>
    /// カメラの可動域規制情報
    /// </summary>
    public RenderCameraLockBounds[] bounds
    {
        get
        {
            // With no asset assigned the property yields null rather than an empty array, so
            // callers must check for null before iterating.
            if(m_parameter == null)
            {
                return null;
            }
            return m_parameter.m_bounds;
        }
    }
}

/// <summary>
/// カメラの可動域を規制するための情報本体
/// カメラの中心位置が Min～Maxの範囲内でのみ可動することが可能
/// </summary>
[System.Serializable]
public struct RenderCameraLockBounds
{
    [SerializeField]
    public Vector3		m_minPosition;
    [SerializeField]
    public Vector3		m_maxPosition;
    /// <summary>
    /// When set, the minPosition and maxPosition getters return the locked corners instead, while
    /// their setters still write only m_minPosition and m_maxPosition.
    /// </summary>
    [SerializeField, Header("RenderCameraLockBoundsExt")]
    public	bool		m_useExt;
    [SerializeField]
    public Vector3		m_lockedMinPosition;
    [SerializeField]
    public Vector3		m_lockedMaxPosition;

    /// <summary>
    /// カメラの可動域規制の最小位置
    /// </summary>
    public Vector3 minPosition { get { return !m_useExt? m_minPosition : m_lockedMinPosition;} set { m_minPosition = value; } }

    /// <summary>
    /// カメラの可動域規制の最大位置
    /// </summary>
    public Vector3 maxPosition { get { return !m_useExt? m_maxPosition : m_lockedMaxPosition;} set { m_maxPosition = value; } }


    /// <summary>
    /// 指定した位置が規制範囲内に含まれているかを判定
    /// </summary>
    /// <param name="position">チェックする位置</param>
    /// <returns>true:含まれている</returns>
    public bool Contains(Vector3 position)
    {
        // Uses the m_minPosition and m_maxPosition fields directly, so m_useExt has no effect on
        // this test.
        var dx = m_maxPosition.x - m_minPosition.x;
        var dy = m_maxPosition.y - m_minPosition.y;
        var dz = m_maxPosition.z - m_minPosition.z;

        // A box thinner than 0.01 on any axis contains nothing: min (0,0,0) and max (10,0.005,10)
        // give dy 0.005, so every point returns false. Both faces of each axis are inclusive.
        if(dx < 0.01f || dy < 0.01f || dz < 0.01f) { return false; }

        if(m_minPosition.x <= position.x && position.x <= m_maxPosition.x
        && m_minPosition.y <= position.y && position.y <= m_maxPosition.y
        && m_minPosition.z <= position.z && position.z <= m_maxPosition.z)
        {
            return true;
        }

        return false;
    }
}

/// <summary>
/// カメラの可動域規制情報を保持するためのシリアライズ可能なオブジェクト
/// </summary>
public class RenderCameraLockParameterObject : ScriptableObject
{
    /// <summary>
    /// カメラの可動域規制情報のリスト
    /// </summary>
    public RenderCameraLockBounds[] m_bounds;
}
}
