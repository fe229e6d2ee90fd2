/*
 * Exposes a static store facade that forwards every call to one shared BaseInterface instance,
 * created as a SteamInterface when the class is loaded. The static isInitialized and isOpen
 * properties read that instance's state. Initialize, Update and Open are instance methods, but
 * they act on the same shared object, so any StoreInterface instance reaches it. Initialize sets
 * the flags, Update does nothing in the base class, and only Open is overridden, to show the store
 * page.
 */
using System.Diagnostics;

namespace Garveto
{
    /// <summary>
    /// ストアインターフェース
    /// </summary>
    public class StoreInterface
    {
        /// <summary>
        /// インスタンス
        /// </summary>
        static BaseInterface m_interface = new SteamInterface();

        /// <summary>
        /// 初期化済みであるか
        /// </summary>
        public static bool isInitialized
        {
            get { return m_interface.isInitialized; }
        }

        /// <summary>
        /// ストア表示中であるか
        /// </summary>
        public static bool isOpen
        {
            get { return m_interface.isOpen; }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            m_interface.Initialize();
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public void Update()
        {
            m_interface.Update();
        }

        /// <summary>
        /// ストアを表示
        /// </summary>
        public void Open()
        {
            m_interface.Open();
        }

        /// <summary>
        /// ストアインターフェースの抽象基底クラス
        /// </summary>
        abstract class BaseInterface
        {
            protected BaseInterface()
            {
            }

            /// <summary>
            /// 初期化済みであるか
            /// </summary>
            public bool isInitialized { get; protected set; }

            /// <summary>
            /// ストア表示中であるか
            /// </summary>
            public bool isOpen { get; protected set; }

            /// <summary>
            /// 初期化処理
            /// </summary>
            public virtual void Initialize()
            {
                // Marks the interface ready and resets isOpen. The setters are protected, so a
                // subclass that overrides Initialize has to call this base method to keep the
                // flags set.
                isInitialized = true;
                isOpen = false;
            }

            /// <summary>
            /// 更新処理
            /// </summary>
            public virtual void Update()
            {
            }

            /// <summary>
            /// ストア表示処理
            /// </summary>
            public virtual void Open()
            {
            }
        }

        /// <summary>
        /// ストアインターフェース
        /// </summary>
        class SteamInterface : BaseInterface
        {
            /// <summary>
            /// ストアURL
            /// </summary>
            const string STORE_URL = "http://store.steampowered.com/app/525240/LOST_SPHEAR/";

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public SteamInterface()
            {
            }

            /// <summary>
            /// ストア表示処理
            /// </summary>
            public override void Open()
            {
                // Uses the in-client overlay when SteamManager reports it enabled; otherwise the
                // URL is handed to the operating system.
                if (SteamManager.instance.IsEnableOverlay())
                {
                    SteamManager.instance.OpenToWebPageOverlay(STORE_URL);
                }
                else
                {
                    // UseShellExecute = true makes Process.Start pass the URL to the shell, which
                    // opens it in the default handler rather than trying to run it as an
                    // executable.
                    Process.Start(new ProcessStartInfo(STORE_URL) { UseShellExecute = true });
                }
            }
        }
    }
}
