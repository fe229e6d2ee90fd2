/*
 * Turns the PauseManager's pause state into change notifications: LateUpdate compares
 * PauseManager.isAnyPause with the last state it saw and, only when they differ, calls every
 * registered Action<bool> with the new state. Initialize creates the list and must come before
 * RegistCallback, which otherwise ignores the call. SetDefault removes all callbacks and resets
 * the remembered state to not paused.
 */
namespace Garveto
{
    /// <summary>
    /// ポーズコールバック
    /// </summary>
    public class RenderPauseCallback
    {
        /// <summary>
        /// コールバック設定
        /// </summary>
        System.Collections.Generic.List<System.Action<bool>> m_pauseCallback;

        /// <summary>
        /// ポーズ中かどうか
        /// </summary>
        bool m_isPause;

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            m_pauseCallback = new System.Collections.Generic.List<System.Action<bool>>();

            SetDefault();
        }

        /// <summary>
        /// デフォルト設定（リセット）
        /// </summary>
        public void SetDefault()
        {
            if ( m_pauseCallback != null ) {
                m_pauseCallback.Clear();
            }

            // Because the state resets to false, a game that is paused at reset time sends true to
            // callbacks registered afterwards on the next LateUpdate.
            m_isPause = false;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {

        }

        /// <summary>
        /// 後更新
        /// </summary>
        public void LateUpdate()
        {
            if ( m_pauseCallback == null ) {
                return;
            }

            PauseManager pause_manager = SingletonMonoBehaviour<PauseManager>.instance;
            if ( pause_manager != null ) {
                bool old_pause = m_isPause;
                bool pause = pause_manager.isAnyPause;
                if ( old_pause != pause ) {

                    // Callbacks run in registration order; m_isPause is updated only after all of
                    // them, and only while a PauseManager instance exists.
                    for ( int i = 0; i < m_pauseCallback.Count; ++i ) {
                        m_pauseCallback[i].Call( pause );
                    }

                    m_isPause = pause;
                }
            }
        }

        /// <summary>
        /// コールバック登録
        /// </summary>
        public void RegistCallback( System.Action<bool> action )
        {
            if ( m_pauseCallback == null ) {
                return;
            }

            // Contains uses delegate equality, so registering the same method on the same target
            // twice keeps a single entry.
            if ( m_pauseCallback.Contains( action ) == false ) {
                m_pauseCallback.Add( action );
            }
        }

        /// <summary>
        /// コールバック登録解除
        /// </summary>
        public void UnRegistCallback( System.Action<bool> action )
        {
            if ( m_pauseCallback == null ) {
                return;
            }

            m_pauseCallback.Remove( action );
        }
    }
}
