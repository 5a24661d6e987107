using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// One window at a time: Mono's drawing library is not safe to use from several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rendario.Stitching.PerformanceTester.Tests
{
    internal static class Runs
    {
        public static TestParams Grid(int rows, int columns, Size tileSize)
        {
            return new TestParams
            {
                NumberOfRows = rows,
                NumberOfColumns = columns,
                TileSize = tileSize,
                OverlapPercentageX = 10,
                OverlapPercentageY = 10
            };
        }

        /// <summary>
        /// Starts a test and waits for its TestFinished.
        /// </summary>
        public static void StartAndWait(ITestRunner runner, Action<ITestRunner> start)
        {
            using (ManualResetEventSlim finished = new ManualResetEventSlim())
            {
                EventHandler handler = (sender, e) => finished.Set();
                runner.TestFinished += handler;
                start(runner);
                Assert.True(finished.Wait(TimeSpan.FromMinutes(2)), "TestFinished did not come");
                runner.TestFinished -= handler;
            }
        }

        /// <summary>
        /// The canvas size from the runner's "Size = W x H pixels" message.
        /// </summary>
        public static Size ReportedSize(ITestRunner runner)
        {
            Match size = Regex.Match(runner.Message, @"^Size = (\d+) x (\d+) pixels$");
            Assert.True(size.Success, runner.Message);
            return new Size(int.Parse(size.Groups[1].Value), int.Parse(size.Groups[2].Value));
        }
    }
}
