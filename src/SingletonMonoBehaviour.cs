/*
 * Gives each subclass T one shared component. The instance getter finds an existing T in the scene
 * or creates a GameObject for it; Awake destroys any other copy and keeps the survivor across
 * scene loads; OnDestroy clears the static reference so the next access creates a new one. The
 * static fields exist separately for each T.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// シングルトンなクラスのベース
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class SingletonMonoBehaviour<T> : BaseMonoBehaviour where T : BaseMonoBehaviour
	{
		protected SingletonMonoBehaviour() { }

		/// <summary>
		/// インスタンスのエントリポイント
		/// </summary>
		public static T instance
		{
			get
			{
				// アプリ終了かPlayモード以外はEntryPoint参照できない
				if ( m_isQuitting || !Application.isPlaying ) { return null; }
				
				CreateInstance();

				return m_instance;
			}
		}

		/// <summary>
		/// インスタンスの生成
		/// </summary>
		/// <param name="parent">親</param>
		public static void CreateInstance( Transform parent = null )
		{
			// m_isInstance prevents the scene search from repeating on every access.
			if ( !m_isInstance )
			{
				/* インスタンスが無い時に生成 */
				m_instance = FindObjectOfType<T>();

				if ( m_instance == null )
				{
					m_instance = new GameObject( typeof( T ).Name ).AddComponent<T>();
				}

				// A null parent places the object at the scene root.
				m_instance.transform.SetParent( parent );
				m_isInstance = true;
			}
		}

		/// <summary>
		/// Awakeメッセージ
		/// </summary>
		protected virtual void Awake()
		{
			/* EntryPointでなければ自分を消去 */
			if ( this != instance )
			{
				var gameObj = gameObject;

				Destroy( this );
				Destroy( gameObj );

				return;
			}

			DontDestroyOnLoad( gameObject );
		}

		/// <summary>
		/// OnDestroyメッセージ
		/// </summary>
		protected virtual void OnDestroy()
		{
			/* EntryPointの終了処理 */
			if ( this == m_instance )
			{
				m_instance = null;
				m_isInstance = false;
			}
		}

		/// <summary>
		/// OnApplicationQuitメッセージ
		/// </summary>
		protected virtual void OnApplicationQuit()
		{
			// After this point, instance returns null, so late callers during shutdown get null
			// instead of a new object.
			m_isQuitting = true;
		}

		private static T m_instance;
		private static bool m_isInstance;
		private static bool m_isQuitting;
	}
}
