/*
 * Holds the current pause state as a set of PauseFlag bits and broadcasts OnPause/OnResume to
 * registered PauseMonoBehaviour targets. Pause and Resume change the bits immediately but only set
 * a request flag; the broadcast happens in LateUpdate, so several calls in one frame produce at
 * most one OnPause and one OnResume round. The query methods read the bits directly and so reflect
 * changes at once.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Garveto
{
    /// <summary>
    /// ポーズ管理クラス
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class PauseManager : SingletonMonoBehaviour<PauseManager>
    {
        /// <summary>
        /// Keyed by instance ID so the same component registers only once.
        /// </summary>
        private Dictionary<int, PauseMonoBehaviour> m_targetDic = new Dictionary<int,PauseMonoBehaviour>(512);
        private bool                                m_pauseFlag;     // リクエスト：ポーズ
        private bool                                m_resumeFlag;    // リクエスト：再開
        /// <summary>
        /// Bit set of active pause reasons; zero means not paused.
        /// </summary>
        private PauseFlag                           m_nowPauseFlags; // 現在のポーズのフラグ



        /// <summary>
        /// ポーズ中か
        /// </summary>
        public bool isAnyPause { get { return m_nowPauseFlags != 0; } }

        /// <summary>
        /// 最終更新処理
        /// </summary>
        private void LateUpdate()
        {
            // どっちかが毎フレーム呼ばれるのを防ぐ
            if (m_pauseFlag == true)
            {
                // Pause is broadcast before resume, so when both were requested in one frame
                // targets see OnPause followed by OnResume.
                PauseExec();
                m_pauseFlag = false;
            }
            if (m_resumeFlag == true)
            {
                ResumeExec();
                m_resumeFlag = false;
            }
        }

        /// <summary>
        /// ポーズ処理を実行
        /// </summary>
        private void PauseExec()
        {
            // Nullを除外
            List<KeyValuePair<int, PauseMonoBehaviour>> errorList = m_targetDic.Where(kv => kv.Value == null).ToList();
            // Destroyed targets compare equal to null in Unity; they are collected first and then
            // removed because modifying the dictionary while enumerating it throws.
            for (int i = 0; i < errorList.Count; i++)
            {
                m_targetDic.Remove(errorList[i].Key);
            }
            
            // ポーズ処理
            foreach (KeyValuePair<int, PauseMonoBehaviour> kv in m_targetDic)
            {
                kv.Value.OnPause();
            }
        }

        /// <summary>
        /// 再開処理を実行
        /// </summary>
        private void ResumeExec()
        {
            // Nullを除外
            List<KeyValuePair<int, PauseMonoBehaviour>> errorList = m_targetDic.Where(kv => kv.Value == null).ToList();
            for (int i = 0; i < errorList.Count; i++)
            {
                m_targetDic.Remove(errorList[i].Key);
            }
            
            // 再開処理
            foreach (KeyValuePair<int, PauseMonoBehaviour> kv in m_targetDic)
            {
                kv.Value.OnResume();
            }
        }
        
        /// <summary>
        /// ポーズの状態になっているか(対象のポーズフラグのフラグが経っているかで調べる)
        /// </summary>
        /// <param name="flag">ポーズフラグ</param>
        public bool IsPause(PauseFlag flag)
        {
            // Exact match: with A and B both set, IsPause(A) is false while HasPause(A) is true.
            return m_nowPauseFlags == flag;
        }

        /// <summary>
        /// ポーズの状態になっているか(現在のポーズフラグ内に内包しているかを調べる)
        /// </summary>
        /// <param name="flag">状態</param>
        public bool HasPause(PauseFlag flag)
        {
            return m_nowPauseFlags.HasFlag(flag);
        }

        /// <summary>
        /// 対象のポーズの状態以外がポーズ中か
        /// </summary>
        /// <param name="flag">状態</param>
        public bool IsOtherPause(PauseFlag flag)
        {
            // Masks out the given bits: with A and B set, IsOtherPause(A) is true, and with only A
            // set it is false.
            return ((int)m_nowPauseFlags & ~(int)flag) != 0;
        }

        /// <summary>
        /// ポーズ対象に追加する
        /// </summary>
        /// <param name="pauseMono">ポーズするMonoBehaviour</param>
        public void AddTarget(PauseMonoBehaviour pauseMono)
        {
            int id = pauseMono.GetInstanceID();

            // Duplicate adds are ignored, so each target receives a single notification per
            // broadcast.
            if (m_targetDic.ContainsKey(id) == true)
                return;

            m_targetDic.Add(id, pauseMono);
        }

        /// <summary>
        /// ポーズ対象から除外する
        /// </summary>
        public void RemoveTarget(PauseMonoBehaviour pauseMono)
        {
            int id = pauseMono.GetInstanceID();

            if (m_targetDic.ContainsKey(id) == false)
                return;

            m_targetDic.Remove(id);
        }

        /// <summary>
        /// ポーズ開始
        /// </summary>
        public void Pause(PauseFlag flag)
        {
            // Sets the bits and always requests a broadcast, even when the flag was already set.
            m_nowPauseFlags |= flag;
            m_pauseFlag = true;
        }

        /// <summary>
        /// ポーズ再開
        /// </summary>
        public void Resume(PauseFlag flag)
        {
            // Clears only the given bits but still requests OnResume for all targets, even if
            // other flags keep isAnyPause true.
            m_nowPauseFlags &= ~flag;
            m_resumeFlag = true;
        }


	}
}
