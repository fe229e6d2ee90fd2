/*
 * Forwards initialization, per-frame updates and opening of the store to one owned StoreInterface
 * instance, and exposes its static state as static flags.
 */
using UnityEngine;

namespace Garveto
{
    [DisallowMultipleComponent]
    public class StoreManager : SingletonMonoBehaviour<StoreManager>
    {
        private StoreInterface m_interface = new StoreInterface();
        /// <summary>
        /// Reads StoreInterface's static members rather than the m_interface instance.
        /// </summary>
        public static bool isInitialized { get { return StoreInterface.isInitialized; } }
        public static bool isOpen { get { return StoreInterface.isOpen; } }

        public void Initialize()
        {
            m_interface.Initialize();
        }

        public void Update()
        {
            m_interface.Update();
        }

        public void Open()
        {
            m_interface.Open();
        }
    }
}
