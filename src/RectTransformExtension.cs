using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// <para>RectTransform 拡張クラス．</para>
    /// <para>RectTransform Extension Class.</para>
    /// </summary>
    public static class RectTransformExtension
    {
        /// <summary>
        /// ローカル座標をリセットします．
        /// </summary>
        /// <param name="transform">変更したい座標を持つ transform．</param>
        public static void ResetAnchoredPosition(this RectTransform transform)
        {
            // Zero here is relative to the anchors and pivot, not to the parent's corner or the
            // screen.
            transform.anchoredPosition = Common.VECTOR2_ZERO;
        }

        /// <summary>
        /// ローカル座標をリセットします．
        /// </summary>
        /// <param name="transform">変更したい座標を持つ transform．</param>
        public static void ResetAnchoredPosition3d(this RectTransform transform)
        {
            // Resets z as well as x and y. The 2D reset leaves z untouched.
            transform.anchoredPosition3D = Common.VECTOR3_ZERO;
        }

        /// <summary>
        /// サイズをリセットします．
        /// </summary>
        /// <param name="transform">変更したいスケールを持つ transform．</param>
        public static void ResetSizeDelta(this RectTransform transform)
        {
            // Vector3.one is implicitly converted to Vector2 here, dropping z, so sizeDelta
            // becomes (1, 1), not (0, 0). Since sizeDelta is added to the anchor-defined area, the
            // result depends on the anchors, not just on this value.
            transform.sizeDelta = Vector3.one;
        }

        /// <summary>
        /// ローカル座標を一時変数 m_tempV2 に代入して更新します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        /// <param name="x">新しいローカル座標のX座標．</param>
        /// <param name="y">新しいローカル座標のY座標．</param>
        public static void SetAnchoredPosition(this RectTransform transform, float x, float y)
        {
            // Fill the shared scratch vector, then copy it into the property. The property must be
            // assigned as a whole, because anchoredPosition returns a copy and setting a component
            // on that copy would not reach the transform.
            m_tempV2.Set(x, y);
            transform.anchoredPosition = m_tempV2;
        }

        /// <summary>
        /// ローカル座標を一時変数 m_tempV2 に代入して更新します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        /// <param name="x">新しいローカル座標のX座標．</param>
        public static void SetAnchoredPositionX(this RectTransform transform, float x)
        {
            // Reads the current y and rewrites the full vector, so only x changes. Each
            // single-axis call is one full property write.
            transform.SetAnchoredPosition(x, transform.anchoredPosition.y);
        }

        /// <summary>
        /// ローカル座標を一時変数 m_tempV2 に代入して更新します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        /// <param name="y">新しいローカル座標のY座標．</param>
        public static void SetAnchoredPositionY(this RectTransform transform, float y)
        {
            transform.SetAnchoredPosition(transform.anchoredPosition.x, y);
        }

        /// <summary>
        /// ローカル座標を一時変数 m_tempV3 に代入して更新します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        /// <param name="x">新しいローカル座標のX座標．</param>
        /// <param name="y">新しいローカル座標のY座標．</param>
        /// <param name="z">新しいローカル座標のZ座標．</param>
        public static void SetAnchoredPosition3d(this RectTransform transform, float x, float y, float z)
        {
            // Writes all three components, including z, as one anchoredPosition3D assignment.
            m_tempV3.Set(x, y, z);
            transform.anchoredPosition3D = m_tempV3;
        }

        /// <summary>
        /// ローカル座標を一時変数 m_tempV3 に代入して更新します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        /// <param name="x">新しいローカル座標のX座標．</param>
        public static void SetAnchoredPosition3dX(this RectTransform transform, float x)
        {
            // Reads y and z back from the transform so that only x changes.
            transform.SetAnchoredPosition3d(x, transform.anchoredPosition3D.y, transform.anchoredPosition3D.z);
        }

        /// <summary>
        /// ローカル座標を一時変数 m_tempV3 に代入して更新します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        /// <param name="y">新しいローカル座標のY座標．</param>
        public static void SetAnchoredPosition3dY(this RectTransform transform, float y)
        {
            transform.SetAnchoredPosition3d(transform.anchoredPosition3D.x, y, transform.anchoredPosition3D.z);
        }

        /// <summary>
        /// ローカル座標を一時変数 m_tempV3 に代入して更新します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        /// <param name="z">新しいローカル座標のZ座標．</param>
        public static void SetAnchoredPosition3dZ(this RectTransform transform, float z)
        {
            transform.SetAnchoredPosition3d(transform.anchoredPosition3D.x, transform.anchoredPosition3D.y, z);
        }

        /// <summary>
        /// サイズデルタを一時変数 m_tempV2 に代入して更新します．
        /// </summary>
        /// <param name="transform">スケールを変更したい transform を持つ transform．</param>
        /// <param name="x">新しいサイズデルタのX値．</param>
        /// <param name="y">新しいサイズデルタのY値．</param>
        public static void SetSizeDelta(this RectTransform transform, float x, float y)
        {
            // sizeDelta is the size beyond the anchor rectangle, so it equals width and height
            // only when the anchors coincide. With stretched anchors, (0, 0) means the element
            // exactly fills the anchored area.
            m_tempV2.Set(x, y);
            transform.sizeDelta = m_tempV2;
        }

        /// <summary>
        /// サイズデルタを一時変数 m_tempV2 に代入して更新します．
        /// </summary>
        /// <param name="transform">スケールを変更したいサイズデルタを持つ transform．</param>
        /// <param name="x">新しいサイズデルタのX値．</param>
        public static void SetSizeDeltaX(this RectTransform transform, float x)
        {
            // Keeps the current y and rewrites the whole sizeDelta vector.
            transform.SetSizeDelta(x, transform.sizeDelta.y);
        }

        /// <summary>
        /// サイズデルタを一時変数 m_tempV2 に代入して更新します．
        /// </summary>
        /// <param name="transform">スケールを変更したいサイズデルタを持つ transform．</param>
        /// <param name="y">新しいサイズデルタのY値．</param>
        public static void SetSizeDeltaY(this RectTransform transform, float y)
        {
            transform.SetSizeDelta(transform.sizeDelta.x, y);
        }

        /// <summary>
        /// ローカル座標に加算します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        public static void AddAnchoredPosition(this RectTransform transform, float x, float y)
        {
            // Offsets are added to the values read at call time. For example, (10, 5) plus (3, -2)
            // gives (13, 3). Repeating the call keeps accumulating.
            transform.SetAnchoredPosition(transform.anchoredPosition.x + x, transform.anchoredPosition.y + y);
        }

        /// <summary>
        /// ローカル座標に加算します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        public static void AddAnchoredPositionX(this RectTransform transform, float x)
        {
            // The current x is read once here and again inside SetAnchoredPositionX for y. Both
            // reads come from the same unchanged state, so the result is consistent.
            transform.SetAnchoredPositionX(transform.anchoredPosition.x + x);
        }

        /// <summary>
        /// ローカル座標に加算します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        public static void AddAnchoredPositionY(this RectTransform transform, float y)
        {
            transform.SetAnchoredPositionY(transform.anchoredPosition.y + y);
        }

        /// <summary>
        /// ローカル座標に加算します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        public static void AddAnchoredPosition3d(this RectTransform transform, float x, float y, float z)
        {
            // A zero offset on any axis still causes a full write of the same value.
            transform.SetAnchoredPosition3d(transform.anchoredPosition3D.x + x, transform.anchoredPosition3D.y + y, transform.anchoredPosition3D.z + z);
        }

        /// <summary>
        /// ローカル座標に加算します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        public static void AddAnchoredPosition3dX(this RectTransform transform, float x)
        {
            transform.SetAnchoredPosition3dX(transform.anchoredPosition3D.x + x);
        }

        /// <summary>
        /// ローカル座標に加算します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        public static void AddAnchoredPosition3dY(this RectTransform transform, float y)
        {
            transform.SetAnchoredPosition3dY(transform.anchoredPosition3D.y + y);
        }

        /// <summary>
        /// ローカル座標に加算します．
        /// </summary>
        /// <param name="transform">変更したいローカル座標を持つ transform．</param>
        public static void AddAnchoredPosition3dZ(this RectTransform transform, float z)
        {
            transform.SetAnchoredPosition3dZ(transform.anchoredPosition3D.z + z);
        }

        /// <summary>
        /// サイズデルタに加算します．
        /// </summary>
        /// <param name="transform">変更したいサイズデルタを持つ transform．</param>
        public static void AddSizeDelta(this RectTransform transform, float x, float y)
        {
            // Nothing stops the sum from going negative. A negative sizeDelta makes the element
            // smaller than its anchor area.
            transform.SetSizeDelta(transform.sizeDelta.x + x, transform.sizeDelta.y + y);
        }

        /// <summary>
        /// サイズデルタに加算します．
        /// </summary>
        /// <param name="transform">変更したいサイズデルタを持つ transform．</param>
        public static void AddSizeDeltaX(this RectTransform transform, float x)
        {
            transform.SetSizeDeltaX(transform.sizeDelta.x + x);
        }

        /// <summary>
        /// サイズデルタに加算します．
        /// </summary>
        /// <param name="transform">変更したいサイズデルタを持つ transform．</param>
        public static void AddSizeDeltaY(this RectTransform transform, float y)
        {
            transform.SetSizeDeltaY(transform.sizeDelta.y + y);
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で transform の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void LerpAnchoredPosition(this RectTransform transform, Vector2 to, float t)
        {
            // The start point is the current position, so calling this every frame with a fixed t
            // eases out toward the target instead of moving linearly. For example, from 0 to 100
            // with t = 0.5, successive calls give 50, 75 and 87.5, approaching 100 without exactly
            // reaching it in a finite number of steps. Vector2.Lerp clamps t to [0, 1].
            transform.anchoredPosition = Vector2.Lerp(transform.anchoredPosition, to, t);
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の座標．</param>
        /// <param name="to">to の座標．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void LerpAnchoredPosition(this RectTransform transform, Vector2 from, Vector2 to, float t)
        {
            // The result depends only on from, to and t, not on the current position, so repeated
            // calls with the same t are idempotent. A linear motion needs t driven from 0 to 1 by
            // the caller.
            transform.anchoredPosition = Vector2.Lerp(from, to, t);
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で transform の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void LerpAnchoredPositionX(this RectTransform transform, float to, float t)
        {
            // Mathf.Lerp clamps t to [0, 1], so values outside that range stop at the endpoints
            // rather than overshooting.
            transform.SetAnchoredPositionX(Mathf.Lerp(transform.anchoredPosition.x, to, t));
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で transform の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void LerpAnchoredPositionY(this RectTransform transform, float to, float t)
        {
            transform.SetAnchoredPositionY(Mathf.Lerp(transform.anchoredPosition.y, to, t));
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の位置．</param>
        /// <param name="to">to の位置．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void LerpAnchoredPositionX(this RectTransform transform, float from, float to, float t)
        {
            // Only x is computed. The current y is kept as it is.
            transform.SetAnchoredPositionX(Mathf.Lerp(from, to, t));
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の位置．</param>
        /// <param name="to">to の位置．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void LerpAnchoredPositionY(this RectTransform transform, float from, float to, float t)
        {
            transform.SetAnchoredPositionY(Mathf.Lerp(from, to, t));
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると transform の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpAnchoredPosition3d(this RectTransform transform, Vector3 to, float t)
        {
            // Uses the current 3D position as the start, which gives the same per-frame easing
            // behaviour as the 2D overload, with z included.
            transform.anchoredPosition3D = Vector3.Lerp(transform.anchoredPosition3D, to, t);
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の座標．</param>
        /// <param name="to">to の座標．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると from の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpAnchoredPosition3d(this RectTransform transform, Vector3 from, Vector3 to, float t)
        {
            // Vector3.Lerp clamps t, so t = 1.5 gives to, not a point beyond it.
            transform.anchoredPosition3D = Vector3.Lerp(from, to, t);
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると transform の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpAnchoredPosition3dX(this RectTransform transform, float to, float t)
        {
            // Eases only x. The current y and z are read back unchanged.
            transform.SetAnchoredPosition3dX(Mathf.Lerp(transform.anchoredPosition3D.x, to, t));
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると transform の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpAnchoredPosition3dY(this RectTransform transform, float to, float t)
        {
            transform.SetAnchoredPosition3dY(Mathf.Lerp(transform.anchoredPosition3D.y, to, t));
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると transform の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpAnchoredPosition3dZ(this RectTransform transform, float to, float t)
        {
            transform.SetAnchoredPosition3dZ(Mathf.Lerp(transform.anchoredPosition3D.z, to, t));
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の位置．</param>
        /// <param name="to">to の位置．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると from の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpAnchoredPosition3dX(this RectTransform transform, float from, float to, float t)
        {
            transform.SetAnchoredPosition3dX(Mathf.Lerp(from, to, t));
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の位置．</param>
        /// <param name="to">to の位置．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると from の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpAnchoredPosition3dY(this RectTransform transform, float from, float to, float t)
        {
            transform.SetAnchoredPosition3dY(Mathf.Lerp(from, to, t));
        }

        /// <summary>
        /// ローカル座標の線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の位置．</param>
        /// <param name="to">to の位置．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると from の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpAnchoredPosition3dZ(this RectTransform transform, float from, float to, float t)
        {
            transform.SetAnchoredPosition3dZ(Mathf.Lerp(from, to, t));
        }

        /// <summary>
        /// サイズデルタの線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいサイズデルタを持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると transform の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpSizeDelta(this RectTransform transform, Vector2 to, float t)
        {
            // With the current size as the start, repeated calls converge toward to. For example,
            // width 200 toward 100 with t = 0.5 gives 150, then 125, then 112.5.
            transform.sizeDelta = Vector2.Lerp(transform.sizeDelta, to, t);
        }

        /// <summary>
        /// サイズデルタの線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいサイズデルタを持つ transform．</param>
        /// <param name="from">from の座標．</param>
        /// <param name="to">to の座標．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると from の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpSizeDelta(this RectTransform transform, Vector2 from, Vector2 to, float t)
        {
            // Sets the size from from and to alone, ignoring the current size.
            transform.sizeDelta = Vector2.Lerp(from, to, t);
        }

        /// <summary>
        /// サイズデルタの線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいサイズデルタを持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると transform の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpSizeDeltaX(this RectTransform transform, float to, float t)
        {
            // Only the x component of sizeDelta is eased. y is rewritten with its current value.
            transform.SetSizeDeltaX(Mathf.Lerp(transform.sizeDelta.x, to, t));
        }

        /// <summary>
        /// サイズデルタの線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいサイズデルタを持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると transform の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpSizeDeltaY(this RectTransform transform, float to, float t)
        {
            transform.SetSizeDeltaY(Mathf.Lerp(transform.sizeDelta.y, to, t));
        }

        /// <summary>
        /// サイズデルタの線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいサイズデルタを持つ transform．</param>
        /// <param name="from">from の位置．</param>
        /// <param name="to">to の位置．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると from の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpSizeDeltaX(this RectTransform transform, float from, float to, float t)
        {
            transform.SetSizeDeltaX(Mathf.Lerp(from, to, t));
        }

        /// <summary>
        /// サイズデルタの線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいサイズデルタを持つ transform．</param>
        /// <param name="from">from の位置．</param>
        /// <param name="to">to の位置．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると from の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void LerpSizeDeltaY(this RectTransform transform, float from, float to, float t)
        {
            transform.SetSizeDeltaY(Mathf.Lerp(from, to, t));
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>当プロパティで 0 に近づけると transform の位置．</para>
        /// <para>当プロパティで 1 に近づけると to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPosition(this RectTransform transform, Vector2 to, float t)
        {
            // Each axis is eased separately with Mathf.SmoothStep, which maps t to 3t² − 2t³ after
            // clamping it to [0, 1]. For example, t = 0.25 moves 15.625% of the way and t = 0.5
            // moves 50%. Since the start is the current position, repeated calls compound this
            // fraction rather than tracing a single S-curve.
            m_tempV2.Set(
                Mathf.SmoothStep(transform.anchoredPosition.x, to.x, t),
                Mathf.SmoothStep(transform.anchoredPosition.y, to.y, t)
                );
            // Both components are computed before this single write, so y is eased from the
            // original position, not from a half-updated one.
            transform.anchoredPosition = m_tempV2;
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の座標．</param>
        /// <param name="to">to の座標．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPosition(this RectTransform transform, Vector2 from, Vector2 to, float t)
        {
            // This gives a true S-curve when t runs from 0 to 1: slow at both ends and fastest at
            // t = 0.5.
            m_tempV2.Set(
                Mathf.SmoothStep(from.x, to.x, t),
                Mathf.SmoothStep(from.y, to.y, t)
                );
            transform.anchoredPosition = m_tempV2;
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で transform の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPositionX(this RectTransform transform, float to, float t)
        {
            // SmoothStep clamps t, so the result always lies between the current x and to.
            transform.SetAnchoredPositionX(Mathf.SmoothStep(transform.anchoredPosition.x, to, t));
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で transform の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPositionY(this RectTransform transform, float to, float t)
        {
            transform.SetAnchoredPositionY(Mathf.SmoothStep(transform.anchoredPosition.y, to, t));
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の座標．</param>
        /// <param name="to">to の座標．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPositionX(this RectTransform transform, float from, float to, float t)
        {
            // Independent of the current x. The same from, to and t always produce the same x.
            transform.SetAnchoredPositionX(Mathf.SmoothStep(from, to, t));
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の座標．</param>
        /// <param name="to">to の座標．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPositionY(this RectTransform transform, float from, float to, float t)
        {
            transform.SetAnchoredPositionY(Mathf.SmoothStep(from, to, t));
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で transform の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPosition3d(this RectTransform transform, Vector3 to, float t)
        {
            // All three components are read from the transform before anything is written, so each
            // axis starts from the pre-call position.
            m_tempV3.Set(
                Mathf.SmoothStep(transform.anchoredPosition3D.x, to.x, t),
                Mathf.SmoothStep(transform.anchoredPosition3D.y, to.y, t),
                Mathf.SmoothStep(transform.anchoredPosition3D.z, to.z, t)
                );
            // A single assignment of the full 3D position, including z.
            transform.anchoredPosition3D = m_tempV3;
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の座標．</param>
        /// <param name="to">to の座標．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPosition3d(this RectTransform transform, Vector3 from, Vector3 to, float t)
        {
            // With from and to fixed, t = 0 gives from and t = 1 gives to exactly.
            m_tempV3.Set(
                Mathf.SmoothStep(from.x, to.x, t),
                Mathf.SmoothStep(from.y, to.y, t),
                Mathf.SmoothStep(from.z, to.z, t)
                );
            transform.anchoredPosition3D = m_tempV3;
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で transform の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPosition3dX(this RectTransform transform, float to, float t)
        {
            // Eases x only. y and z are preserved through SetAnchoredPosition3dX.
            transform.SetAnchoredPosition3dX(Mathf.SmoothStep(transform.anchoredPosition3D.x, to, t));
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で transform の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPosition3dY(this RectTransform transform, float to, float t)
        {
            transform.SetAnchoredPosition3dY(Mathf.SmoothStep(transform.anchoredPosition3D.y, to, t));
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で transform の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPosition3dZ(this RectTransform transform, float to, float t)
        {
            transform.SetAnchoredPosition3dZ(Mathf.SmoothStep(transform.anchoredPosition3D.z, to, t));
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の座標．</param>
        /// <param name="to">to の座標．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPosition3dX(this RectTransform transform, float from, float to, float t)
        {
            // Independent of the current x. The current y and z are kept.
            transform.SetAnchoredPosition3dX(Mathf.SmoothStep(from, to, t));
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の座標．</param>
        /// <param name="to">to の座標．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPosition3dY(this RectTransform transform, float from, float to, float t)
        {
            transform.SetAnchoredPosition3dY(Mathf.SmoothStep(from, to, t));
        }

        /// <summary>
        /// ローカル座標の始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいローカル座標を持つ transform．</param>
        /// <param name="from">from の座標．</param>
        /// <param name="to">to の座標．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from の位置．</para>
        /// <para>t = 1 で to の位置．</para>
        /// </param>
        public static void SmoothStepAnchoredPosition3dZ(this RectTransform transform, float from, float to, float t)
        {
            transform.SetAnchoredPosition3dZ(Mathf.SmoothStep(from, to, t));
        }

        /// <summary>
        /// サイズデルタの始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいサイズデルタを持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で transform のサイズ．</para>
        /// <para>t = 1 で to のサイズ．</para>
        /// </param>
        public static void SmoothStepSizeDelta(this RectTransform transform, Vector2 to, float t)
        {
            // Both size components are computed from the current sizeDelta before the write.
            m_tempV2.Set(
                Mathf.SmoothStep(transform.sizeDelta.x, to.x, t),
                Mathf.SmoothStep(transform.sizeDelta.y, to.y, t)
                );
            // Assigns width and height together, so layout sees one change instead of two.
            transform.sizeDelta = m_tempV2;
        }

        /// <summary>
        /// サイズデルタの始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいサイズデルタを持つ transform．</param>
        /// <param name="from">from のサイズ．</param>
        /// <param name="to">to のサイズ．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from のサイズ．</para>
        /// <para>t = 1 で to のサイズ．</para>
        /// </param>
        public static void SmoothStepSizeDelta(this RectTransform transform, Vector2 from, Vector2 to, float t)
        {
            // Produces a sizeDelta that depends only on from, to and t.
            m_tempV2.Set(
                Mathf.SmoothStep(from.x, to.x, t),
                Mathf.SmoothStep(from.y, to.y, t)
                );
            transform.sizeDelta = m_tempV2;
        }

        /// <summary>
        /// サイズデルタの始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいサイズデルタを持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で transform のサイズ．</para>
        /// <para>t = 1 で to のサイズ．</para>
        /// </param>
        public static void SmoothStepSizeDeltaX(this RectTransform transform, float to, float t)
        {
            // Repeated calls with a fixed t compound the eased fraction toward to.
            transform.SetSizeDeltaX(Mathf.SmoothStep(transform.sizeDelta.x, to, t));
        }

        /// <summary>
        /// サイズデルタの始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいサイズデルタを持つ transform．</param>
        /// <param name="to">補間値．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で transform のサイズ．</para>
        /// <para>t = 1 で to のサイズ．</para>
        /// </param>
        public static void SmoothStepSizeDeltaY(this RectTransform transform, float to, float t)
        {
            transform.SetSizeDeltaY(Mathf.SmoothStep(transform.sizeDelta.y, to, t));
        }

        /// <summary>
        /// サイズデルタの始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいサイズデルタを持つ transform．</param>
        /// <param name="from">from のサイズ．</param>
        /// <param name="to">to のサイズ．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from のサイズ．</para>
        /// <para>t = 1 で to のサイズ．</para>
        /// </param>
        public static void SmoothStepSizeDeltaX(this RectTransform transform, float from, float to, float t)
        {
            // Sets x from from and to alone, keeping the current y.
            transform.SetSizeDeltaX(Mathf.SmoothStep(from, to, t));
        }

        /// <summary>
        /// サイズデルタの始終付近がゆっくりになる線形補間を実行します．
        /// </summary>
        /// <param name="transform">補間したいサイズデルタを持つ transform．</param>
        /// <param name="from">from のサイズ．</param>
        /// <param name="to">to のサイズ．</param>
        /// <param name="t">
        /// <para>0 から 1 の範囲で付加する補間割合．</para>
        /// <para>t = 0 で from のサイズ．</para>
        /// <para>t = 1 で to のサイズ．</para>
        /// </param>
        public static void SmoothStepSizeDeltaY(this RectTransform transform, float from, float to, float t)
        {
            transform.SetSizeDeltaY(Mathf.SmoothStep(from, to, t));
        }

        /// <summary>
        /// ローカル座標が指定した最小値を下らず，
        /// 指定した最大値を超えないように範囲を狭めます．
        /// </summary>
        /// <param name="transform">
        /// 最小値と最大値の間に座標を狭めたい transform．
        /// </param>
        /// <param name="min">最小値．</param>
        /// <param name="max">最大値．</param>
        public static void ClampAnchoredPosition(this RectTransform transform, Vector2 min, Vector2 max)
        {
            // Each axis is clamped independently, so a point outside the box is moved to the
            // nearest edge or corner. For example, (150, −20) clamped to (0, 0)–(100, 100) becomes
            // (100, 0). The expected order is min ≤ max on each axis.
            transform.SetAnchoredPosition(
                Mathf.Clamp(transform.anchoredPosition.x, min.x, max.x),
                Mathf.Clamp(transform.anchoredPosition.y, min.y, max.y)
                );
        }

        /// <summary>
        /// ローカル座標が指定した最小値を下らず，
        /// 指定した最大値を超えないように範囲を狭めます．
        /// </summary>
        /// <param name="transform">
        /// 最小値と最大値の間に座標を狭めたい transform．
        /// </param>
        /// <param name="min">最小値．</param>
        /// <param name="max">最大値．</param>
        public static void ClampAnchoredPositionX(this RectTransform transform, float min, float max)
        {
            // Only x is limited. y is rewritten unchanged.
            transform.SetAnchoredPositionX(Mathf.Clamp(transform.anchoredPosition.x, min, max));
        }

        /// <summary>
        /// ローカル座標が指定した最小値を下らず，
        /// 指定した最大値を超えないように範囲を狭めます．
        /// </summary>
        /// <param name="transform">
        /// 最小値と最大値の間に座標を狭めたい transform．
        /// </param>
        /// <param name="min">最小値．</param>
        /// <param name="max">最大値．</param>
        public static void ClampAnchoredPositionY(this RectTransform transform, float min, float max)
        {
            transform.SetAnchoredPositionY(Mathf.Clamp(transform.anchoredPosition.y, min, max));
        }

        /// <summary>
        /// ローカル座標が指定した最小値を下らず，
        /// 指定した最大値を超えないように範囲を狭めます．
        /// </summary>
        /// <param name="transform">
        /// 最小値と最大値の間に座標を狭めたい transform．
        /// </param>
        /// <param name="min">最小値．</param>
        /// <param name="max">最大値．</param>
        public static void ClampAnchoredPosition3d(this RectTransform transform, Vector3 min, Vector3 max)
        {
            // Clamps z as well. Pass matching min.z and max.z to leave depth effectively fixed.
            transform.SetAnchoredPosition3d(
                Mathf.Clamp(transform.anchoredPosition3D.x, min.x, max.x),
                Mathf.Clamp(transform.anchoredPosition3D.y, min.y, max.y),
                Mathf.Clamp(transform.anchoredPosition3D.z, min.z, max.z)
                );
        }

        /// <summary>
        /// ローカル座標が指定した最小値を下らず，
        /// 指定した最大値を超えないように範囲を狭めます．
        /// </summary>
        /// <param name="transform">
        /// 最小値と最大値の間に座標を狭めたい transform．
        /// </param>
        /// <param name="min">最小値．</param>
        /// <param name="max">最大値．</param>
        public static void ClampAnchoredPosition3dX(this RectTransform transform, float min, float max)
        {
            // Only x is limited. y and z are preserved.
            transform.SetAnchoredPosition3dX(Mathf.Clamp(transform.anchoredPosition3D.x, min, max));
        }

        /// <summary>
        /// ローカル座標が指定した最小値を下らず，
        /// 指定した最大値を超えないように範囲を狭めます．
        /// </summary>
        /// <param name="transform">
        /// 最小値と最大値の間に座標を狭めたい transform．
        /// </param>
        /// <param name="min">最小値．</param>
        /// <param name="max">最大値．</param>
        public static void ClampAnchoredPosition3dY(this RectTransform transform, float min, float max)
        {
            transform.SetAnchoredPosition3dY(Mathf.Clamp(transform.anchoredPosition3D.y, min, max));
        }

        /// <summary>
        /// ローカル座標が指定した最小値を下らず，
        /// 指定した最大値を超えないように範囲を狭めます．
        /// </summary>
        /// <param name="transform">
        /// 最小値と最大値の間に座標を狭めたい transform．
        /// </param>
        /// <param name="min">最小値．</param>
        /// <param name="max">最大値．</param>
        public static void ClampAnchoredPosition3dZ(this RectTransform transform, float min, float max)
        {
            transform.SetAnchoredPosition3dZ(Mathf.Clamp(transform.anchoredPosition3D.z, min, max));
        }

        /// <summary>
        /// サイズデルタが指定した最小値を下らず，
        /// 指定した最大値を超えないように範囲を狭めます．
        /// </summary>
        /// <param name="transform">
        /// 最小値と最大値の間にサイズデルタを狭めたい transform．
        /// </param>
        /// <param name="min">最小値．</param>
        /// <param name="max">最大値．</param>
        public static void ClampSizeDelta(this RectTransform transform, Vector2 min, Vector2 max)
        {
            // Limits sizeDelta, not the rendered size, so with stretched anchors the visible size
            // also depends on the parent.
            transform.SetSizeDelta(
                Mathf.Clamp(transform.sizeDelta.x, min.x, max.x),
                Mathf.Clamp(transform.sizeDelta.y, min.y, max.y)
                );
        }

        /// <summary>
        /// サイズデルタが指定した最小値を下らず，
        /// 指定した最大値を超えないように範囲を狭めます．
        /// </summary>
        /// <param name="transform">
        /// 最小値と最大値の間にサイズデルタを狭めたい transform．
        /// </param>
        /// <param name="min">最小値．</param>
        /// <param name="max">最大値．</param>
        public static void ClampSizeDeltaX(this RectTransform transform, float min, float max)
        {
            // Only the x component is limited. The current y is kept.
            transform.SetSizeDeltaX(Mathf.Clamp(transform.sizeDelta.x, min, max));
        }

        /// <summary>
        /// サイズデルタが指定した最小値を下らず，
        /// 指定した最大値を超えないように範囲を狭めます．
        /// </summary>
        /// <param name="transform">
        /// 最小値と最大値の間にサイズデルタを狭めたい transform．
        /// </param>
        /// <param name="min">最小値．</param>
        /// <param name="max">最大値．</param>
        public static void ClampSizeDeltaY(this RectTransform transform, float min, float max)
        {
            transform.SetSizeDeltaY(Mathf.Clamp(transform.sizeDelta.y, min, max));
        }

        /// <summary>
        /// Shared scratch vector that every 2D setter and SmoothStep helper in this class
        /// overwrites. Its contents only matter between its Set call and the assignment that
        /// follows it. Vector2 is a struct, so assigning it to anchoredPosition or sizeDelta copies
        /// the value, and reusing the field later does not change what was already written. Do not
        /// read it expecting the last value written to any particular transform.
        /// </summary>
        static Vector2 m_tempV2 = Common.VECTOR2_ZERO;
        /// <summary>
        /// Shared scratch vector for the 3D helpers, following the same rule as m_tempV2. It is
        /// overwritten on every call and only meaningful between Set and the assignment right after
        /// it.
        /// </summary>
        static Vector3 m_tempV3 = Common.VECTOR3_ZERO;
    }
}
