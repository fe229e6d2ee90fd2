/*
 * Holds a set of render textures that share one size, depth, format and filter, for swapping
 * between frames. Update creates the set on its first call and deletes and recreates it whenever
 * any requested setting differs from the recorded ones. The settings are recorded only after every
 * texture has been created, and DeleteBuffers resets them to the defaults. buffers exposes the
 * array, which is null before creation, after deletion or after a failed creation.
 */
using UnityEngine;

namespace Garveto
{
    // フレーム間のスワップ用バッファークラス
    public class RenderSwapChain
    {
        // バッファー
        private RenderTexture[] m_buffers = null;
        // バッファーのデータ
        private int m_bufferNum = 0;
        /// <summary>
        /// These recorded settings are the only state IsDirtyBuffer compares against; while no
        /// buffers exist they hold the defaults.
        /// </summary>
        private int m_width = 0;
        private int m_height = 0;
        private int m_depth = 0;
        private int m_antiAlias = 0;
        private RenderTextureFormat m_format = RenderTextureFormat.ARGB32;
        private FilterMode	m_filterMode = FilterMode.Point;

        // バッファーの作成
        public bool CreateBuffers(
            int bufferNum,                      // 作成バッファー数
            int width,							// 横幅
            int height,							// 縦幅
            int depth,							// バッファ深度
            int antiAlias,						// フルスクリーンアンチエイリアシング
            RenderTextureFormat format,			// フォーマット
            FilterMode filterMode				// テクスチャーフィルタ
            )
        {
            // バッファー配列の作成
            m_buffers = new RenderTexture[bufferNum];
            if(m_buffers == null)
            {
                return false;
            }

            // バッファーの作成
            for(int i = 0; i < m_buffers.Length; i++)
            {
                // Each texture is created with anti-aliasing 1 whatever the caller asks for; the
                // antiAlias argument is only recorded, so changing it still triggers a rebuild
                // through IsDirtyBuffer.
                RenderTexture buffer = RenderUtility.CreateRenderTexture(
                                            width, 
                                            height, 
                                            depth, 
                                            format, 
                                            filterMode, 
                                            1                   // バッファーのアンチエイリアスは1以外使わないので固定で1
                                            );
                // On a failed texture, the ones already made are released and the array is set to
                // null, so the next Update call attempts creation again.
                if(buffer == null)
                {
                    DeleteBuffers();
                    return false;
                }
                m_buffers[i] = buffer;
            }

            // バッファーのデータを保存
            m_bufferNum = bufferNum;
            // Reached only when all textures exist, so the recorded settings always describe a
            // complete set.
            m_width = width;
            m_height = height;
            m_depth = depth;
            m_antiAlias = antiAlias;
            m_format = format;
            m_filterMode = filterMode;

            return true;
        }

        // バッファーの削除
        public void DeleteBuffers()
        {
            // Resets to the same values as the field initializers, so the state after deletion
            // matches a fresh instance.
            m_filterMode = FilterMode.Point;
            m_format = RenderTextureFormat.ARGB32;
            m_antiAlias = 0;
            m_depth = 0;
            m_height = 0;
            m_width = 0;
            m_bufferNum = 0;

            if(m_buffers != null)
            {
                // Slots can be null when creation stopped partway, so each one is checked before
                // release.
                for(int i = m_buffers.Length - 1; i >= 0; i--)
                {
                    if(m_buffers[i] != null)
                    {
                        RenderUtility.DeleteRenderTexture(ref m_buffers[i]);
                    }
                }
                m_buffers = null;
            }
        }

        // バッファーのデータが変更かどうかを調べる
        public bool IsDirtyBuffer(
            int bufferNum,						// 作成バッファー数
            int width,							// 横幅
            int height,							// 縦幅
            int depth,							// バッファ深度
            int antiAlias,						// フルスクリーンアンチエイリアシング
            RenderTextureFormat format,			// フォーマット
            FilterMode filterMode				// テクスチャーフィルタ
            )
        {
            // Example: recorded width 1920 and requested width 1280 returns true, and Update then
            // rebuilds every buffer.
            if(bufferNum != m_bufferNum
                || width != m_width
                || height != m_height
                || depth != m_depth
                || antiAlias != m_antiAlias
                || format != m_format
                || filterMode != m_filterMode
                )
            {
                return true;
            }

            return false;
        }

        // 更新
        public bool Update(
            int bufferNum,						// 作成バッファー数
            int width,							// 横幅
            int height,							// 縦幅
            int depth,							// バッファ深度
            int antiAlias,						// フルスクリーンアンチエイリアシング
            RenderTextureFormat format,			// フォーマット
            FilterMode filterMode				// テクスチャーフィルタ
            )
        {
            // バッファーが作られていなければ作る
            if(m_buffers == null)
            {
                // First use, or recovery after a failed creation: no comparison is made.
                return CreateBuffers(
                    bufferNum, 
                    width, 
                    height, 
                    depth, 
                    antiAlias, 
                    format, 
                    filterMode
                    );
            }

            // バッファーのデータが変更されていれば作り直し
            if(IsDirtyBuffer(
                    bufferNum, 
                    width, 
                    height, 
                    depth, 
                    antiAlias, 
                    format, 
                    filterMode
                    ) == true)
            {
                // Rebuilding discards all contents of the previous textures.
                DeleteBuffers();
                return CreateBuffers(
                    bufferNum, 
                    width, 
                    height, 
                    depth, 
                    antiAlias, 
                    format, 
                    filterMode
                    );
            }

            // Settings unchanged: the existing textures are kept and nothing is reallocated.
            return true;
        }

        // バッファー配列の取得
        public RenderTexture[] buffers
        {
            // Callers must handle null, which is returned before the first successful Update.
            get
            {
                return m_buffers;
            }
        }
    }
}
