/*
 * Gives non-MonoBehaviour code one shared component for coroutines; StartIE hands the enumerator
 * to StartCoroutine and returns the handle.
 */
using System.Collections;
using UnityEngine;

namespace Garveto
{
    [DisallowMultipleComponent]
    public sealed class CoroutineManager : SingletonMonoBehaviour<CoroutineManager>
    {
        protected override void Awake()
        {
            base.Awake();
        }
        public Coroutine StartIE(IEnumerator coroutineMethod)
        {
            return base.StartCoroutine(coroutineMethod);
        }
    }
}
