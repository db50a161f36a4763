using Xunit;

// The program keeps its state in singletons (logger, repositories): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
