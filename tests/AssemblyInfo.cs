// Windows Forms under Mono (libgdiplus, one X11 connection) is not safe to use from two test
// classes at once, so the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
