using Xunit;

// The Unity stand-in and the servers the tests start are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
