/*
 * Snapshots a Transform's local position, rotation and scale in SetTransform, and writes that
 * snapshot back in ResetTransform.
 */
using UnityEngine;

namespace Garveto
{

	// レンダリングトランスフォームクラス
	public class RenderTransform
	{
		private Transform m_original;	// 元となるトランスフォーム
		private Vector3		m_initialLocalPosition;		// 初期のポジション
		private Quaternion	m_initialLocalRotation;		// 初期の回転量
		private Vector3		m_initialLocalScale;		// 初期のスケール

		// トランスフォーム設定
		public void SetTransform(Transform trans)
		{
			// A null argument keeps the previous transform and snapshot.
			if(trans == null)
			{
				return;
			}
			m_original = trans;
			m_initialLocalPosition	= m_original.localPosition;	// 現在のポジション
			m_initialLocalRotation	= m_original.localRotation;	// 現在の回転量
			m_initialLocalScale		= m_original.localScale;	// 現在のスケール
		}

		// トランスフォームリセット。
		public void ResetTransform()
		{
			// Nothing happens before a successful SetTransform call.
			if(m_original == null)
			{
				return;
			}
			// 保存していたトランスフォームの値に戻す
			m_original.localPosition	= m_initialLocalPosition;	// 現在のポジション
			m_original.localRotation	= m_initialLocalRotation;	// 現在の回転量
			m_original.localScale		= m_initialLocalScale;		// 現在のスケール
		}

		public Transform original
		{
			get
			{
				return m_original;
			}
		}
	}

}
