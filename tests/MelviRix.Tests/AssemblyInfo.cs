using Xunit;

// The app is started as one per process: its platform, popup stack and data folder setting are
// shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
