/*
 * Checks the singleton rule: a second CoroutineManager still exists until the next frame, then
 * destroys itself and leaves the first as instance. The constructor asserts that the boot root
 * exists before each test.
 */
using Garveto;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one world (objects, frames, coroutines) for the process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class EngineCoreTests
	{
		public EngineCoreTests()
		{
			Assert.NotNull(GameBoot.root);
		}

		[Fact]
		public void SecondSingletonDestroysItselfAtTheEndOfTheFrame()
		{
			CoroutineManager manager = CoroutineManager.instance;
			CoroutineManager second = new GameObject("second").AddComponent<CoroutineManager>();
			Assert.True(second != null);
			PlayerLoop.Step();
			Assert.True(second == null);
			Assert.Same(manager, CoroutineManager.instance);
		}
	}
}
