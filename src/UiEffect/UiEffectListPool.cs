/*
 * Lends out reusable List<T> objects from a static pool, one pool per element type T, so callers
 * can Get a list and Release it instead of allocating; the pool is built with a delegate that
 * clears a list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace UiEffect
{
    /// <summary>
    ///     Pool for reusing list.
    /// </summary>
    public static class UiEffectListPool<T>
    {
        // Object pool to avoid allocations.
        private static readonly UiEffectObjectPool<List<T>> s_ListPool = new UiEffectObjectPool<List<T>>(null, l => l.Clear());

        public static List<T> Get() { return s_ListPool.Get(); }

        public static void Release(List<T> toRelease) { s_ListPool.Release(toRelease); }
    }
}
