using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// The start, in the engine's place: the Boot scene's object carries BootInitialize, and the
	/// player loop runs frames until Application.Quit.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			PlayerLoop.Run(() => new GameObject("BootInitialize").AddComponent<BootInitialize>());
		}
	}
}
