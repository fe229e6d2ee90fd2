/*
 * Reuses released objects from a stack, constructing a new one only when the stack is empty. The
 * optional callbacks run on every Get and every Release.
 */
using System;
using System.Collections.Generic;

namespace UiEffect
{
    /// <summary>
    ///     Pool of objects that are handed out again once released.
    /// </summary>
    public class UiEffectObjectPool<T> where T : new()
    {
        private readonly Stack<T> m_stack = new Stack<T>();
        private readonly Action<T> m_actionOnGet;
        private readonly Action<T> m_actionOnRelease;

        public UiEffectObjectPool(Action<T> actionOnGet, Action<T> actionOnRelease)
        {
            m_actionOnGet = actionOnGet;
            m_actionOnRelease = actionOnRelease;
        }

        public T Get()
        {
            // The stack is last-in first-out, so the most recently released element is handed out
            // first.
            T element = m_stack.Count == 0 ? new T() : m_stack.Pop();
            if (m_actionOnGet != null)
            {
                m_actionOnGet(element);
            }
            return element;
        }

        public void Release(T element)
        {
            if (m_actionOnRelease != null)
            {
                m_actionOnRelease(element);
            }
            // Nothing checks for duplicates, so an element released twice is stacked twice and can
            // later be handed to two callers.
            m_stack.Push(element);
        }
    }
}
