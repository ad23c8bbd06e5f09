using Xunit;

// The tests share Debug listeners, static registries and the XDG folder variables.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
