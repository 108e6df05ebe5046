using Xunit;

// the registry, the working directory and the library's singletons are shared
[assembly: CollectionBehavior(DisableTestParallelization = true)]
