using System.Collections;
using System.Collections.Generic;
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

		[Fact]
		public void CoroutinesRunNestedAndWaitThroughFrames()
		{
			var log = new List<string>();
			bool open = false;
			int waited = 0;
			IEnumerator Inner()
			{
				log.Add("inner " + Time.frameCount);
				yield return null;
				log.Add("inner done " + Time.frameCount);
			}
			IEnumerator Outer()
			{
				int start = Time.frameCount;
				yield return Inner();
				yield return new WaitWhile(() => !open);
				log.Add("opened " + (Time.frameCount - start));
				yield return new WaitForSeconds(1f);
				waited = Time.frameCount - start;
			}
			int first = Time.frameCount;
			CoroutineManager.instance.StartIE(Outer());
			PlayerLoop.Step(3);
			open = true;
			PlayerLoop.Step(70);
			Assert.Equal(new[] { "inner " + first, "inner done " + (first + 1), "opened 4" }, log);
			Assert.InRange(waited, 64, 65);
		}
	}
}
