using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// アクセスするイベントコライダー.
	/// </summary>
	public class EventColliderAccess : EventCollider
	{
	}
}
