using Xunit;

// The engine keeps its state in static classes (scene, time, events), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
