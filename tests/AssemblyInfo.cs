// Test assembly settings: the tests share the stand-in engine's static state, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
