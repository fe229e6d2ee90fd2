/*
 * Caches common component lookups behind properties that hide MonoBehaviour's own shortcuts. Each
 * getter calls GetComponent only while its field is null. A component that is absent is therefore
 * looked up again on every access.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// 携帯使いのタメのスーパークラス
	/// </summary>
	public class BaseMonoBehaviour : MonoBehaviour
	{
		private Transform m_transform;
		private Rigidbody m_rigidBody;
		private Collider m_collider;
		private Rigidbody2D m_rigidBody2D;
		private Collider2D m_collider2D;
		private Renderer m_renderer;

		//---------------------------------------------
		// getter
		//---------------------------------------------

		public new Transform transform
		{
			get
			{
				if (m_transform == null)
				{
					m_transform = GetComponent<Transform>();

				}

				return m_transform;
			}
		}

		public new Rigidbody rigidbody
		{
			get
			{
				if (m_rigidBody == null)
				{
					m_rigidBody = GetComponent<Rigidbody>();
				}

				return m_rigidBody;
			}
		}

		public new Collider collider
		{
			get
			{
				if (m_collider == null)
				{
					m_collider = GetComponent<Collider>();
				}
				return m_collider;
			}
		}

		public new Rigidbody2D rigidbody2D
		{
			get
			{
				if (m_rigidBody2D == null)
				{
					m_rigidBody2D = GetComponent<Rigidbody2D>();
				}

				return m_rigidBody2D;
			}
		}

		public new Collider2D collider2D
		{
			get
			{
				if (m_collider2D == null)
				{
					m_collider2D = GetComponent<Collider2D>();
				}

				return m_collider2D;
			}
		}

		public new Renderer renderer
		{
			get
			{
				if (m_renderer == null)
				{
					m_renderer = GetComponent<Renderer>();
				}

				return m_renderer;
			}
		}
	}
}
