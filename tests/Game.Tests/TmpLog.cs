namespace Game.Tests
{
	public static class TmpLog
	{
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			var w = new System.IO.StreamWriter("/tmp/boot.log") { AutoFlush = true };
			System.Console.SetError(w);
			System.Console.SetOut(w);
		}
	}
}
