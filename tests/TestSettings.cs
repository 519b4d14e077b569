using Xunit;

// Some tests set process-wide state (environment variables, Mono's machine registry) that the tools
// other tests start would read, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
