using Xunit;

// The stand-in engine is one process-wide scene (objects, coroutines, Time, Random, Addressables catalog), as
// Unity's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
