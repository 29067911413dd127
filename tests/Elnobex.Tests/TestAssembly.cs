using Xunit;

// The apps keep their container, Forms platform and settings in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
