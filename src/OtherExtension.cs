/*
 * Static extension helpers for Unity game code. The string helpers turn text into numbers,
 * booleans, enums or colours and fall back to the type's default value instead of throwing when
 * parsing fails. Other groups cover approximate float equality, enum bit tests, full and planar
 * vector distances, directions and circle overlap, duplicate-free list adds, random picks,
 * subsequence search, and searches for active or nearest list components. GameObject helpers
 * handle components, tags, layers and materials, while the delegate and UI helpers invoke
 * callbacks only when present and manage UnityEvent and EventTrigger listeners. No state is
 * shared; several helpers build on each other, such as ToColor32 on ToByte and IndexOf on
 * IndicesOf.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Garveto
{
    /// <summary>
    /// 其它類型擴充。
    /// </summary>
    public static class OtherExtension
    {
        #region Float

        /// <summary>
        /// 檢查兩個浮點數是否相等。
        /// </summary>
        public static bool SafeEquals(this float self, float other)
        {
            // Mathf.Approximately allows a small tolerance scaled to the operands' size, so
            // results such as 0.1f + 0.2f compared with 0.3f still count as equal where == might
            // not.
            return Mathf.Approximately(self, other);
        }

        #endregion

        #region String

        /// <summary>
        /// 如果為 null 或 empty，返回 true。
        /// </summary>
        public static bool IsNullOrEmpty(this string self)
        {
            return string.IsNullOrEmpty(self);
        }

        /// <summary>
        /// 計算字元數。
        /// </summary>
        public static int CountChar(this string self, char c)
        {
            // Counts by removing every occurrence and measuring how much shorter the string
            // became; for "banana" and 'a', 6 - 3 gives 3.
            return self.Length - self.Replace(c.ToString(), string.Empty).Length;
        }

        /// <summary>
        /// 字串轉 byte。
        /// </summary>
        public static byte ToByte(this string self)
        {
            // TryParse writes 0 on failure, so "abc", "-1" and the overflowing "300" all come back
            // as 0 and can't be told apart from a real "0".
            byte result = 0;
            byte.TryParse(self, out result);
            return result;
        }

        /// <summary>
        /// 字串轉 bool。
        /// </summary>
        public static bool ToBool(this string self)
        {
            // bool.TryParse accepts only "true" or "false", ignoring case and surrounding white
            // space; "1" or "yes" yields false.
            bool result = false;
            bool.TryParse(self, out result);
            return result;
        }

        /// <summary>
        /// 字串轉 int。
        /// </summary>
        public static int ToInt(this string self)
        {
            // Failing input, including "12.5" or a value beyond the int range, returns 0.
            int result = 0;
            int.TryParse(self, out result);
            return result;
        }

        /// <summary>
        /// 字串轉 long。
        /// </summary>
        public static long ToLong(this string self)
        {
            long result = 0;
            long.TryParse(self, out result);
            return result;
        }

        /// <summary>
        /// 字串轉 float。
        /// </summary>
        public static float ToFloat(this string self)
        {
            float result = 0;
            // The invariant culture makes "." the decimal separator whatever the device locale, so
            // "1.5" parses the same everywhere; NumberStyles.Number has no exponent flag, so "1e3"
            // fails and returns 0.
            float.TryParse(self, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
            return result;
        }

        /// <summary>
        /// 字串轉 double。
        /// </summary>
        public static double ToDouble(this string self)
        {
            double result = 0;
            // Uses the same invariant rules as ToFloat; failure returns 0.
            double.TryParse(self, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
            return result;
        }

        /// <summary>
        /// 字串轉 Enum。
        /// </summary>
        public static T ToEnum<T>(this string self)
        {
            try
            {
                // Matching ignores case, and Enum.Parse also takes numeric text and
                // comma-separated names; an unknown name, null or empty input, or a T that isn't
                // an enum lands in the catch and returns default(T).
                T enumValue = (T)Enum.Parse(typeof(T), self, true);
                return enumValue;
            }
            catch (Exception)
            {
                return default;
            }
        }

        /// <summary>
        /// 字串轉 Color32。
        /// </summary>
        public static Color32 ToColor32(this string self)
        {
            // Null or empty input yields an all-zero Color32, which is transparent black.
            if (self.IsNullOrEmpty())
            {
                return new Color32();
            }

            // Separators take priority: a comma is checked first, then a space, and only text with
            // neither is split into three-digit groups by length.
            string[] colorArr = null;
            if (self.Contains(","))
            {
                colorArr = self.Split(',');
            }
            else if (self.Contains(" "))
            {
                colorArr = self.Split(' ');
            }
            else if (self.Length == 12)
            {
                colorArr = new string[4];
                for (int i = 0; i < 4; ++i)
                {
                    colorArr[i] = self.Substring(3 * i, 3);
                }
            }
            else if (self.Length == 9)
            {
                colorArr = new string[3];
                for (int i = 0; i < 3; ++i)
                {
                    colorArr[i] = self.Substring(3 * i, 3);
                }
            }

            // colorArr stays null for unseparated text of any other length; the list overload of
            // IsNullOrEmpty handles that null.
            if (!colorArr.IsNullOrEmpty())
            {
                if (colorArr.Length >= 4)
                {
                    // Parts past the fourth are ignored, and each part goes through ToByte, so a
                    // part that doesn't parse, or is over 255, becomes 0.
                    return new Color32(colorArr[0].ToByte(), colorArr[1].ToByte(), colorArr[2].ToByte(), colorArr[3].ToByte());
                }
                else if (colorArr.Length >= 3)
                {
                    // Three parts are taken as opaque RGB; "10,20,30" gives (10, 20, 30, 255).
                    return new Color32(colorArr[0].ToByte(), colorArr[1].ToByte(), colorArr[2].ToByte(), 255);
                }
            }

            // Reached when fewer than three parts were found, such as "10,20".
            return new Color32();
        }

        #endregion

        #region Enum

        /// <summary>
        /// 檢查 Enum 是否有具備某個值。
        /// </summary>
        public static bool HasFlag(this Enum self, Enum flag)
        {
            // Values of two different enum types always give false, even when their numbers
            // overlap.
            if (self.GetType() != flag.GetType())
            {
                return false;
            }

            // Both values are widened to ulong, so the bit test works whatever the enum's
            // underlying integer type is.
            ulong valueA = Convert.ToUInt64(self);
            ulong valueB = Convert.ToUInt64(flag);
            // True only when every bit of flag is also set in self; for self = 3 and flag = 2, 3 &
            // 2 is 2, so true, and a flag of 0 always passes.
            return ((valueA & valueB) == valueB);
        }

        #endregion

        #region Vector

        /// <summary>
        /// 計算 XYZ 平面座標的距離。
        /// </summary>
        public static float Distance(this Vector3 self, Vector3 other)
        {
            return Vector3.Distance(self, other);
        }

        /// <summary>
        /// 計算 XY 平面座標的距離。
        /// </summary>
        public static float DistanceXY(this Vector3 self, Vector3 other)
        {
            // The z components are dropped, so only the x and y offsets count.
            Vector2 p1 = new Vector2(self.x, self.y);
            Vector2 p2 = new Vector2(other.x, other.y);
            return Vector2.Distance(p1, p2);
        }

        /// <summary>
        /// 計算 XZ 平面座標的距離。
        /// </summary>
        public static float DistanceXZ(this Vector3 self, Vector3 other)
        {
            Vector2 p1 = new Vector2(self.x, self.z);
            Vector2 p2 = new Vector2(other.x, other.z);
            return Vector2.Distance(p1, p2);
        }

        /// <summary>
        /// 取得指向目標的標準化方向向量。
        /// </summary>
        public static Vector3 GetDirection(this Vector3 self, Vector3 other)
        {
            // When both points are the same, Unity's normalized gives the zero vector rather than
            // a direction.
            return (other - self).normalized;
        }

        /// <summary>
        /// 取得指向目標的標準化方向向量在 XY 平面。
        /// </summary>
        public static Vector3 GetDirectionXY(this Vector3 self, Vector3 other)
        {
            // z is zeroed on both points, so the result lies in the XY plane and is unit length
            // unless the points share x and y.
            return (new Vector3(other.x, other.y, 0) - new Vector3(self.x, self.y, 0)).normalized;
        }

        /// <summary>
        /// 取得指向目標的標準化方向向量在 XZ 平面。
        /// </summary>
        public static Vector3 GetDirectionXZ(this Vector3 self, Vector3 other)
        {
            // y is zeroed on both points, so the result is a horizontal unit direction, or zero
            // when the points share x and z.
            return (new Vector3(other.x, 0, other.z) - new Vector3(self.x, 0, self.z)).normalized;
        }

        /// <summary>
        /// 檢查兩個圓形是否重疊。
        /// </summary>
        public static bool IsOverlap(this Vector3 self, float selfRadius, Vector3 other, float otherRadius)
        {
            // Touching circles count as overlapping because of >=; radii 1 and 2 with centres 3
            // apart give 3 >= 3, so true.
            var minDistance = selfRadius + otherRadius;
            var distance = self.Distance(other);
            return (minDistance >= distance);
        }

        /// <summary>
        /// 檢查兩個圓形是否重疊在 XY 平面。
        /// </summary>
        public static bool IsOverlapXY(this Vector3 self, float selfRadius, Vector3 other, float otherRadius)
        {
            var minDistance = selfRadius + otherRadius;
            var distance = self.DistanceXY(other);
            return (minDistance >= distance);
        }

        /// <summary>
        /// 檢查兩個圓形是否重疊在 XZ 平面。
        /// </summary>
        public static bool IsOverlapXZ(this Vector3 self, float selfRadius, Vector3 other, float otherRadius)
        {
            var minDistance = selfRadius + otherRadius;
            var distance = self.DistanceXZ(other);
            return (minDistance >= distance);
        }

        /// <summary>
        /// 是否為無限向量。
        /// </summary>
        public static bool IsInfinity(this Vector3 self)
        {
            bool isInfinity = true;
            // == binds more tightly than &&, so this is true only when all three components are
            // infinite, of either sign.
            return (float.IsInfinity(self.x) && float.IsInfinity(self.y) && float.IsInfinity(self.z) == isInfinity);
        }

        /// <summary>
        /// 計算平面座標的距離。
        /// </summary>
        public static float Distance(this Vector2 self, Vector2 other)
        {
            return Vector2.Distance(self, other);
        }

        #endregion

        #region List

        /// <summary>
        /// 如果為 null 或 count 為 0，返回 true。
        /// </summary>
        public static bool IsNullOrEmpty<TSource>(this IList<TSource> self)
        {
            // Any IList, arrays included, can use this; null is handled before Count is read.
            return (self == null || self.Count == 0);
        }

        /// <summary>
        /// 安全的擴充 List Add 方法,會先判斷該 obj 是否存在。
        /// </summary>
        public static List<TSource> SafeAdd<TSource>(this List<TSource> self, TSource obj, int initialCapacity = 64)
        {
            // A null item is never stored, and the list is returned unchanged.
            if (obj == null)
            {
                return self;
            }

            // A new list is created when none exists, so callers must keep the returned reference;
            // the caller's own variable isn't updated.
            if (self == null)
            {
                self = new List<TSource>(initialCapacity);
            }

            // Contains uses the type's default equality and scans the whole list, so an equal item
            // already present blocks the add.
            if (self.Contains(obj) != false)
            {
                return self;
            }

            self.Add(obj);
            return self;
        }

        /// <summary>
        /// 擴充 List AddRange 方法,會把不存在的物件添加進去。
        /// </summary>
        public static List<TSource> SafeAddRange<TSource>(this List<TSource> self, List<TSource> objList, int initialCapacity = 64)
        {
            // Empty or null input returns self as it is, which may still be null.
            if (objList.IsNullOrEmpty())
            {
                return self;
            }

            if (self == null)
            {
                self = new List<TSource>(initialCapacity);
            }

            // Only items missing from self are kept, but duplicates inside objList aren't
            // filtered; self [1] plus [2, 2] becomes [1, 2, 2].
            List<TSource> findList = objList.FindAll(x => !self.Contains(x));
            if (!findList.IsNullOrEmpty())
            {
                self.AddRange(findList);
            }

            return self;
        }

        /// <summary>
        /// 取得隨機物件。
        /// </summary>
        public static TSource GetRandom<TSource>(this IList<TSource> self)
        {
            if (self.IsNullOrEmpty())
            {
                return default;
            }

            // The int overload of Random.Range excludes its maximum, so index falls in 0 to Count
            // - 1.
            int index = UnityEngine.Random.Range(0, self.Count);
            return self[index];
        }

        #endregion

        #region IEnumerable

        /// <summary>
        /// 依照選擇器的特徵，取得符合最小值的第一個元素。
        /// </summary>
        public static TSource FindMin<TSource, TResult>(this IList<TSource> self, Func<TSource, TResult> selector)
        {
            if (self.IsNullOrEmpty())
            {
                return default;
            }

            // Returns the first element whose selected value equals the minimum; for values [3, 1,
            // 1], the element at index 1 is returned.
            return self.FirstOrDefault(c => selector(c).Equals(self.Min(selector)));
        }

        /// <summary>
        /// 依照選擇器的特徵，取得符合最大值的第一個元素。
        /// </summary>
        public static TSource FindMax<TSource, TResult>(this IList<TSource> self, Func<TSource, TResult> selector)
        {
            if (self.IsNullOrEmpty())
            {
                return default;
            }

            // Ties go to the earliest element; for values [5, 9, 9], the element at index 1 is
            // returned.
            return self.FirstOrDefault(c => selector(c).Equals(self.Max(selector)));
        }

        /// <summary>
        /// 尋找目標是否在集合內，若有則返回目標的索引。
        /// </summary>
        public static IEnumerable<int> IndicesOf<TSource>(this IEnumerable<TSource> self, IList<TSource> target)
        {
            // A target longer than the source can't match, so the empty sequence is returned at
            // once; a null or empty target does the same.
            if (self == null || self.Count() <= 0 || target.IsNullOrEmpty() || self.Count() < target.Count)
            {
                return Enumerable.Empty<int>();
            }

            // Each position i takes a window of target.Count items starting at i and yields i when
            // the window equals target in order; [1, 2, 1, 2] with target [1, 2] yields 0 and 2.
            // The query is lazy and runs only when enumerated.
            return self
                .Select((x, i) => new { index = i, value = self.Skip(i).Take(target.Count) })
                .Where(x => x.value.SequenceEqual(target))
                .Select(x => x.index);
        }

        /// <summary>
        /// 尋找目標是否在集合內，若有則返回目標的第一個索引。
        /// </summary>
        public static int IndexOf<TSource>(this IEnumerable<TSource> self, IList<TSource> target)
        {
            // DefaultIfEmpty makes a missing target give -1 instead of throwing.
            return self.IndicesOf(target).DefaultIfEmpty(-1).First();
        }

        /// <summary>
        /// 尋找目標是否在集合內，若有則返回目標的最後一個索引。
        /// </summary>
        public static int LastIndexOf<TSource>(this IEnumerable<TSource> self, IList<TSource> target)
        {
            // Enumerates every match to reach the last one; -1 when there is none.
            return self.IndicesOf(target).DefaultIfEmpty(-1).Last();
        }

        /// <summary>
        /// 取得指定索引的上個啟用元件。
        /// </summary>
        public static TSource GetPrevActiveComponent<TSource>(this IList<TSource> self, int startIndex, bool loop, Func<TSource, bool> checkFunc = null) where TSource : BaseMonoBehaviour
        {
            if (self.IsNullOrEmpty())
            {
                return default;
            }

            TSource component = null;

            // The search starts just before startIndex, so the element at startIndex itself isn't
            // chosen in this first pass.
            startIndex--;
            if (startIndex >= 0)
            {
                for (int i = startIndex; i >= 0; --i)
                {
                    var c = self[i];
                    if (c != null && c.gameObject.activeSelf)
                    {
                        if (checkFunc != null && !checkFunc(c))
                        {
                            continue;
                        }

                        component = c;
                        break;
                    }
                }
            }

            // Wrapping restarts from the end and walks down through the whole list, so the element
            // at startIndex can be returned when it is the only match; startIndex 0 of five goes
            // straight to index 4.
            if (component == null && loop)
            {
                for (int i = self.Count - 1; i >= 0; --i)
                {
                    var c = self[i];
                    if (c != null && c.gameObject.activeSelf)
                    {
                        if (checkFunc != null && !checkFunc(c))
                        {
                            continue;
                        }

                        component = c;
                        break;
                    }
                }
            }

            // Null when no element is non-null, has its own activeSelf flag set and passes
            // checkFunc.
            return component;
        }

        /// <summary>
        /// 取得指定索引的下個啟用元件。
        /// </summary>
        public static TSource GetNextActiveComponent<TSource>(this IList<TSource> self, int startIndex, bool loop, Func<TSource, bool> checkFunc = null) where TSource : BaseMonoBehaviour
        {
            if (self.IsNullOrEmpty())
            {
                return default;
            }

            TSource component = null;

            // The search begins just after startIndex; starting at the last index skips this pass
            // entirely.
            startIndex++;
            if (startIndex < self.Count)
            {
                for (int i = startIndex; i < self.Count; ++i)
                {
                    var c = self[i];
                    if (c != null && c.gameObject.activeSelf)
                    {
                        if (checkFunc != null && !checkFunc(c))
                        {
                            continue;
                        }

                        component = c;
                        break;
                    }
                }
            }

            // Wrapping scans from index 0 over the whole list, including startIndex and the
            // elements already checked.
            if (component == null && loop)
            {
                for (int i = 0; i < self.Count; ++i)
                {
                    var c = self[i];
                    if (c != null && c.gameObject.activeSelf)
                    {
                        if (checkFunc != null && !checkFunc(c))
                        {
                            continue;
                        }

                        component = c;
                        break;
                    }
                }
            }

            return component;
        }

        /// <summary>
        /// 取得距離目標物最近的元件。
        /// </summary>
        public static TSource GetNearestComponent<TSource>(this IList<TSource> self, Vector3 position, Func<TSource, bool> checkFunc = null) where TSource : BaseMonoBehaviour
        {
            if (self.IsNullOrEmpty())
            {
                return default;
            }

            TSource component = null;
            // Starting at float.MaxValue lets the first element that passes checkFunc become the
            // first candidate.
            float minDistance = float.MaxValue;
            for (int i = 0; i < self.Count; ++i)
            {
                var c = self[i];
                if (c == null)
                {
                    continue;
                }

                var distance = Vector3.Distance(position, c.transform.position);
                // Strict < keeps the earlier element on equal distances, and checkFunc runs only
                // for elements closer than the current best.
                if (c != null && distance < minDistance)
                {
                    if (checkFunc != null && !checkFunc(c))
                    {
                        continue;
                    }

                    component = c;
                    minDistance = distance;
                }
            }
            // Null when every element is null or rejected by checkFunc; the activeSelf flag isn't
            // checked here.
            return component;
        }

        /// <summary>
        /// 取得距離目標物最遠的元件。
        /// </summary>
        public static TSource GetFarthestComponent<TSource>(this IList<TSource> self, Vector3 position, Func<TSource, bool> checkFunc = null) where TSource : BaseMonoBehaviour
        {
            if (self.IsNullOrEmpty())
            {
                return default;
            }

            TSource component = null;
            // -1 lies below every real distance, so even an element at the exact position can be
            // chosen.
            float maxDistance = -1;
            for (int i = 0; i < self.Count; ++i)
            {
                var c = self[i];
                if (c == null)
                {
                    continue;
                }

                var distance = Vector3.Distance(position, c.transform.position);
                // Strict > keeps the earliest of equally far elements; as with the nearest search,
                // inactive objects aren't skipped.
                if (c != null && distance > maxDistance)
                {
                    if (checkFunc != null && !checkFunc(c))
                    {
                        continue;
                    }

                    component = c;
                    maxDistance = distance;
                }
            }
            return component;
        }

        #endregion

        #region GameObject

        /// <summary>
        /// 添加沒有的 GameObject Component。
        /// </summary>
        public static T AddComponentIfNoExists<T>(this GameObject self) where T : Component
        {
            if (self == null)
            {
                return default;
            }

            // Either the existing component of type T or a new one is returned, so there is at
            // most one added through this path.
            T comp = self.GetComponent<T>();
            if (comp == null)
            {
                return self.AddComponent<T>();
            }
            return comp;
        }

        /// <summary>
        /// 移除 GameObject Component (立即)。
        /// </summary>
        public static void RemoveComponentImmediate<T>(this GameObject self) where T : Component
        {
            if (self == null)
            {
                return;
            }

            T comp = self.GetComponent<T>();
            if (comp == null)
            {
                return;
            }

            // DestroyImmediate removes the component at once; only the first component of type T
            // found is removed.
            UnityEngine.Object.DestroyImmediate(comp);
        }

        /// <summary>
        /// 移除 GameObject Component。
        /// </summary>
        public static void RemoveComponent<T>(this GameObject self) where T : Component
        {
            if (self == null)
            {
                return;
            }

            T comp = self.GetComponent<T>();
            if (comp == null)
            {
                return;
            }

            // Destroy defers removal until after the current frame's update, so the component can
            // still be found for the rest of this frame.
            UnityEngine.Object.Destroy(comp);
        }

        /// <summary>
        /// 移除 Component。
        /// </summary>
        public static void RemoveComponent<T>(this Component self) where T : Component
        {
            if (self == null)
            {
                return;
            }

            // Component.GetComponent searches the same GameObject, so this can remove self when
            // self is of type T.
            T comp = self.GetComponent<T>();
            if (comp == null)
            {
                return;
            }

            UnityEngine.Object.Destroy(comp);
        }

        /// <summary>
        /// 修改 GameObject Tag。
        /// </summary>
        public static void ChangeTag(this GameObject self, string tagName)
        {
            if (tagName.IsNullOrEmpty())
            {
                return;
            }

            // An empty name is ignored, but any other value must be a tag defined in the project,
            // or Unity throws.
            self.tag = tagName;
        }

        /// <summary>
        /// 修改 GameObject Tag 包含子層。
        /// </summary>
        public static void ChangeTagIncludeChildren(this GameObject self, string tagName, bool includeInactive = true)
        {
            if (tagName.IsNullOrEmpty())
            {
                return;
            }

            // GetComponentsInChildren includes self's own Transform, so the root object is
            // retagged along with every descendant.
            Transform[] transforms = self.GetComponentsInChildren<Transform>(includeInactive);
            foreach (Transform child in transforms)
            {
                child.gameObject.tag = tagName;
            }
        }

        /// <summary>
        /// 修改 GameObject Layer。
        /// </summary>
        public static void ChangeLayer(this GameObject self, string layerName)
        {
            if (layerName.IsNullOrEmpty())
            {
                return;
            }

            // NameToLayer returns -1 for an unknown name, and that value is assigned as it is.
            self.layer = LayerMask.NameToLayer(layerName);
        }

        /// <summary>
        /// 修改 GameObject Layer 包含子層。
        /// </summary>
        public static void ChangeLayerIncludeChildren(this GameObject self, string layerName, bool includeInactive = true)
        {
            if (layerName.IsNullOrEmpty())
            {
                return;
            }

            // The name is resolved once before the loop and that same layer index is given to self
            // and every descendant.
            int layer = LayerMask.NameToLayer(layerName);
            Transform[] transforms = self.GetComponentsInChildren<Transform>(includeInactive);
            foreach (Transform child in transforms)
            {
                child.gameObject.layer = layer;
            }
        }

        /// <summary>
        /// 指定 GameObject Layer 名稱,判斷是否該 GameObject 是相同 Layer。
        /// </summary>
        public static bool CompareLayer(this GameObject self, string layerName)
        {
            if (layerName.IsNullOrEmpty())
            {
                return false;
            }

            // An unknown layer name gives -1, which matches no real layer, so the result is false.
            int layer = LayerMask.NameToLayer(layerName);
            return (self.layer == layer);
        }

        /// <summary>
        /// 在子層尋找 GameObject。
        /// </summary>
        public static GameObject FindInChildren(this GameObject self, string name)
        {
            Transform child = self.transform.FindInChildren(name);
            // Passes the lookup to the Transform extension and converts a found Transform into its
            // GameObject.
            return (child != null) ? child.gameObject : null;
        }

        /// <summary>
        /// 刪除所有實例化的 Material。
        /// </summary>
        public static void DestroyChildMaterials(this GameObject self)
        {
            // Called without arguments, GetComponentsInChildren skips inactive objects, so their
            // renderers keep their materials.
            Renderer[] renderers = self.GetComponentsInChildren<Renderer>();
            if (!renderers.IsNullOrEmpty())
            {
                for (int i = 0; i < renderers.Length; ++i)
                {
                    // Reading renderer.materials gives per-renderer material instances, creating
                    // them for any that are still shared, and those are what Destroy receives.
                    Material[] mats = renderers[i].materials;
                    if (!mats.IsNullOrEmpty())
                    {
                        for (int j = 0; j < mats.Length; ++j)
                        {
                            if (mats[j] != null)
                            {
                                UnityEngine.Object.Destroy(mats[j]);
                                mats[j] = null;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Action

        /// <summary>
        /// 讓 delegate Action 支援安全的處理。
        /// </summary>
        public static void Call(this Action self)
        {
            // The null check lets an unsubscribed Action be called without a
            // NullReferenceException; the overloads below do the same for one to four arguments.
            if (self != null)
            {
                self();
            }
        }

        /// <summary>
        /// 讓 delegate Action 支援安全的處理。
        /// </summary>
        public static void Call<T>(this Action<T> self, T arg)
        {
            if (self != null)
            {
                self(arg);
            }
        }

        /// <summary>
        /// 讓 delegate Action 支援安全的處理。
        /// </summary>
        public static void Call<T1, T2>(this Action<T1, T2> self, T1 arg1, T2 arg2)
        {
            if (self != null)
            {
                self(arg1, arg2);
            }
        }

        /// <summary>
        /// 讓 delegate Action 支援安全的處理。
        /// </summary>
        public static void Call<T1, T2, T3>(this Action<T1, T2, T3> self, T1 arg1, T2 arg2, T3 arg3)
        {
            if (self != null)
            {
                self(arg1, arg2, arg3);
            }
        }

        /// <summary>
        /// 讓 delegate Action 支援安全的處理。
        /// </summary>
        public static void Call<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> self, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            if (self != null)
            {
                self(arg1, arg2, arg3, arg4);
            }
        }

        #endregion

        #region UI

        /// <summary>
        /// 添加 callback (防止重複綁定)。
        /// </summary>
        public static void AddSafe(ref UnityEvent self, UnityAction action)
        {
            // A null event is replaced by a new one, which reaches the caller through ref.
            if (self == null)
            {
                self = new UnityEvent();
            }

            // Removing before adding means repeat calls with an equal delegate leave a single
            // registration; AddSafe lacks the this modifier, so it is called as
            // OtherExtension.AddSafe(ref evt, action).
            self.RemoveListener(action);
            self.AddListener(action);
        }

        /// <summary>
        /// 呼叫 callback。
        /// </summary>
        /// <param name="setClearAfterCall">true = 呼叫 callback 後自動卸載 listener</param>
        public static void Call(this UnityEvent self, bool setClearAfterCall = false)
        {
            if (self != null)
            {
                // A null event is ignored instead of throwing.
                self.Invoke();

                if (setClearAfterCall)
                {
                    // RemoveAllListeners clears only listeners added at runtime; those assigned in
                    // the Inspector stay and fire again next time.
                    self.RemoveAllListeners();
                }
            }
        }

        /// <summary>
        /// 添加 callback。
        /// </summary>
        public static EventTrigger.Entry AddListener(this EventTrigger self, EventTriggerType eventId, UnityAction<BaseEventData> callback)
        {
            // A new entry is created on every call, so repeat calls for the same event ID add
            // separate entries rather than merging them.
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = eventId;
            entry.callback.AddListener(callback);
            self.triggers.Add(entry);
            // The returned entry is the handle that RemoveListener needs to take this callback out
            // again.
            return entry;
        }

        /// <summary>
        /// 移除 callback。
        /// </summary>
        public static void RemoveListener(this EventTrigger self, EventTrigger.Entry evEntry)
        {
            if (self.triggers.IsNullOrEmpty())
            {
                return;
            }

            // The entry is found by Equals in the triggers list, so it must be the object that
            // AddListener returned.
            int index = self.triggers.IndexOf(evEntry);
            if (index >= 0)
            {
                // Listeners are cleared before removal so that any other code holding this entry
                // no longer triggers the callback.
                self.triggers[index].callback.RemoveAllListeners();
                self.triggers.RemoveAt(index);
            }
        }

        /// <summary>
        /// 移除 EventTrigger 內的所有 callback。
        /// </summary>
        public static void RemoveAllListeners(this EventTrigger self)
        {
            if (self.triggers.IsNullOrEmpty())
            {
                return;
            }

            for (int i = 0; i < self.triggers.Count; ++i)
            {
                // Each entry's callbacks are emptied before the list is cleared, so entries still
                // referenced elsewhere go silent too.
                self.triggers[i].callback.RemoveAllListeners();
            }
            self.triggers.Clear();
        }

        #endregion
    }
}
