/*
 * Forwards static Initialize and Update calls to one SteamInterface backend. That backend inherits
 * BaseInterface's empty methods, so both calls do nothing.
 */
namespace Garveto
{
    public class PlatformInterface
    {
        private abstract class BaseInterface
        {
            public virtual void Initialize()
            {
            }

            public virtual void Update()
            {
            }
        }

        private class SteamInterface : PlatformInterface.BaseInterface
        {
        }

        private static PlatformInterface.BaseInterface m_interface = new PlatformInterface.SteamInterface();

        public static void Initialize()
        {
            PlatformInterface.m_interface.Initialize();
        }

        public static void Update()
        {
            PlatformInterface.m_interface.Update();
        }
    }
}
