using Xunit;

// The job tests' servers listen on the port the app's settings name, one program at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
