using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Keys pressed as a player presses them, for the camp, records and generate tests.
	static class Player
	{
		// One press, then frames enough for the windows' animations to end.
		public static void Press(KeyCode key)
		{
			Input.SetKey(key, true);
			PlayerLoop.Step();
			Input.SetKey(key, false);
			PlayerLoop.Step(5);
		}
	}
}
