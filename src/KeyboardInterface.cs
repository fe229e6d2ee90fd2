/*
 * Wraps the text-entry keyboard behind one static backend shared by every KeyboardInterface
 * instance, and each public member forwards to it. The SteamInterface backend overrides nothing.
 * So Open returns true without storing or calling onClose, and isOpen, isCanceled and
 * isInputVulgarWord all read false.
 */
namespace Garveto
{
    public class KeyboardInterface
    {
        public delegate void OnClose(string text);

        public enum KeyboradType
        {
            UserName,
            DownloadCode
        }

        private class BaseInterface
        {
            protected string initialText { get; set; }
            protected KeyboardInterface.OnClose userCallback { get; set; }
            /// <summary>
            /// A virtual get-only auto-property with no initializer, so it reads false unless a
            /// subclass overrides it.
            /// </summary>
            public virtual bool isOpen { get; }
            public virtual bool isCanceled { get; protected set; }
            public bool isInputVulgarWord { get; protected set; }

            public virtual void Initialize()
            {
            }

            public virtual void Update()
            {
            }

            public virtual bool Open(string titleText, string initialText, uint maxTextLength, KeyboardInterface.OnClose onClose, KeyboardInterface.KeyboradType type)
            {
                return true;
            }
        }

        public bool isOpen
        {
            get
            {
                return KeyboardInterface.m_interface.isOpen;
            }
        }

        public bool isCanceled
        {
            get
            {
                return KeyboardInterface.m_interface.isCanceled;
            }
        }

        public bool isInputVulgarWord
        {
            get
            {
                return KeyboardInterface.m_interface.isInputVulgarWord;
            }
        }

        /// <summary>
        /// Created once when the class loads; it is the single backend for every instance.
        /// </summary>
        private static KeyboardInterface.BaseInterface m_interface = new KeyboardInterface.SteamInterface();

        public void Initialize()
        {
            KeyboardInterface.m_interface.Initialize();
        }

        public void Update()
        {
            KeyboardInterface.m_interface.Update();
        }

        public bool Open(string titleText, string initialText, uint maxTextLength, KeyboardInterface.OnClose onClose, KeyboardInterface.KeyboradType type)
        {
            return KeyboardInterface.m_interface.Open(titleText, initialText, maxTextLength, onClose, type);
        }

        private class SteamInterface : KeyboardInterface.BaseInterface
        {
        }
    }
}
