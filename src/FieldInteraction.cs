/*
 * Base class for field objects that react when a character enters their trigger. OnTriggerEnter
 * passes a collider on to the OnEnter hook only if it carries a FieldCharacter component and no
 * pause is active. Subclasses override OnEnter and can override either filter.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// 干渉物
	/// </summary>
	public abstract class FieldInteraction : PauseMonoBehaviour
	{
		protected virtual bool IsCharacterEnable(Collider other)
		{
			if( other == null )						{ return false; }
			if( other.gameObject == null )			{ return false; }

			// Any object with a FieldCharacter component passes this check, not just the
			// controlled character.
			FieldCharacter	fieldCharacter = other.gameObject.GetComponent<FieldCharacter>( );
			if( fieldCharacter == null )			{ return false; }

			return true;
		}

		protected virtual bool IsColliderEnable(Collider other)
		{
			// While any pause is active, trigger entries are dropped, not delayed, so OnEnter
			// never sees them.
			if( SingletonMonoBehaviour<PauseManager>.instance.isAnyPause )			{ return false; }	// ポーズ中

			return	true;
		}

		//--------------------------------------------------------
		// Mono継承関数

		/// <summary>
		/// トリガーとの衝突
		/// </summary>
		/// <param name="other"></param>
		protected virtual void OnTriggerEnter( Collider other )
		{
			if( IsCharacterEnable( other ) == false )		{ return; }		// プレイヤー キャラクター以外
			if( IsColliderEnable( other ) == false )		{ return; }		// コライダー検知無効

			OnEnter( other );
		}

		protected virtual void OnEnter( Collider other )
		{
		}
	}
}
