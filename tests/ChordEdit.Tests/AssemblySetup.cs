using Xunit;

// WinForms under Mono wants its controls made one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
