/*
 * Base character behaviour with empty Run and Uninitialize hooks.
 */
using UnityEngine;

namespace Garveto
{
	public class CharacterBehaviour
	{
		public virtual void Run() { }

		public virtual void Uninitialize() { }
	}
}
