using Xunit;

// The engine stand-in's player loop and the game's singletons are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
