using Xunit;

// The kiosk's working folder (kiosk.db) is process-wide, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
