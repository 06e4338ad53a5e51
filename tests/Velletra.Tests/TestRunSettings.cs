using Xunit;

// The Unity stand-in and the servers the tests start are process-wide: tests run one at a time.
// A test makes its thread the player's main thread (Player.Reset) in its body, not in its class's
// constructor: xunit puts back after the body the synchronization context the constructor left, and a
// later async test would then post its continuations to a player loop that no one runs any more.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
