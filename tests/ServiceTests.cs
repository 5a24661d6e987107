/*
 * Drives TestRunnerService end to end through Runs.StartAndWait: each test starts an alignment or
 * blending run, waits for TestFinished, then checks Exception, IsBusy, the progress messages or
 * the written file. xUnit builds a new instance for each test, so every test gets its own
 * temporary output path, which Dispose removes. Aborts and second starts are issued from inside
 * ProgressChanged handlers while a run is still going.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Rendario.Stitching.PerformanceTester.Tests
{
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// A GUID name keeps runs from sharing a file; File.Delete in Dispose does not throw when a
        /// test never wrote it.
        /// </summary>
        private readonly string _output = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".raw");

        public void Dispose()
        {
            File.Delete(_output);
        }

        [Fact]
        public void ServiceRegistersEveryTile()
        {
            TestRunnerService runner = new TestRunnerService();
            List<string> messages = new List<string>();
            // Non-string progress states are recorded as null, hence the null checks in the
            // asserts.
            runner.ProgressChanged += (sender, e) => messages.Add(e.UserState as string);

            Runs.StartAndWait(runner, r => r.TestAlignment(Runs.Grid(2, 3, TileSizes.Preset512)));

            Assert.Null(runner.Exception);
            Assert.False(runner.IsBusy);
            Assert.True(runner.ExecutionTime > TimeSpan.Zero);
            // One "Registering tile" message per tile: 2 rows times 3 columns gives 6.
            Assert.Equal(6, messages.Count(m => m != null && m.StartsWith("Registering tile ")));
        }

        [Fact]
        public void ServiceBlendsIntoTheRawFile()
        {
            TestRunnerService runner = new TestRunnerService();

            Runs.StartAndWait(runner, r => r.TestBlending(Runs.Grid(2, 3, TileSizes.Preset512), _output, BlendingOutputType.Raw));

            Assert.Null(runner.Exception);
            byte[] pixels = File.ReadAllBytes(_output);
            // 3 x 2 tiles of 512 x 442 at 10 % overlap cover about 1434 x 840 pixels, give or take
            // the fake alignment's shifts.
            Assert.InRange(pixels.Length, 1420 * 830, 1450 * 850);
            // More than 95 % of the bytes must match the middle byte, so the blend is almost a
            // single value throughout.
            Assert.True(pixels.Count(p => p == pixels[pixels.Length / 2]) > pixels.Length * 0.95);
        }

        [Fact]
        public void ServiceBlendsIntoTheFallbackFileWhenNoneIsGiven()
        {
            // With an empty output path the service writes to this fixed file, which the test
            // removes itself.
            const string fallback = @"C:\Temp\~stitchingtest.raw";
            TestRunnerService runner = new TestRunnerService();

            Runs.StartAndWait(runner, r => r.TestBlending(Runs.Grid(2, 3, TileSizes.Preset512), string.Empty, BlendingOutputType.Raw));

            Assert.Null(runner.Exception);
            Assert.InRange(new FileInfo(fallback).Length, 1420 * 830, 1450 * 850);
            File.Delete(fallback);
        }

        [Fact]
        public void FailedStartsEndThroughTestFinishedAndFreeTheRunner()
        {
            TestRunnerService runner = new TestRunnerService();

            // Zero rows is rejected with InvalidDataException, yet the run still ends through
            // TestFinished and leaves the runner idle.
            Runs.StartAndWait(runner, r => r.TestAlignment(Runs.Grid(0, 3, TileSizes.Preset512)));
            Assert.IsType<InvalidDataException>(runner.Exception);
            Assert.False(runner.IsBusy);

            // The same runner is reused, so each failure must free it for the next start.
            Runs.StartAndWait(runner, r => r.TestBlending(Runs.Grid(2, 3, TileSizes.Preset512), string.Empty, BlendingOutputType.InMemory));
            Assert.IsType<NotSupportedException>(runner.Exception);
            Assert.Equal("Service does not support in-memory blending", runner.Exception.Message);
            Assert.False(runner.IsBusy);

            // A negative overlap fails the fake alignment after the tile files are written.
            string[] folders = Directory.GetDirectories(Path.GetTempPath());
            TestParams negativeOverlap = Runs.Grid(2, 3, TileSizes.Preset512);
            negativeOverlap.OverlapPercentageX = -10;
            Runs.StartAndWait(runner, r => r.TestBlending(negativeOverlap, _output, BlendingOutputType.Raw));
            Assert.IsType<ArgumentOutOfRangeException>(runner.Exception);
            Assert.False(runner.IsBusy);
            // Listing the temp folders before and after shows the failed run left no tile folder
            // behind.
            Assert.Equal(folders, Directory.GetDirectories(Path.GetTempPath()));
        }

        [Fact]
        public void RefusedSecondStartKeepsTheAbort()
        {
            TestRunnerService runner = new TestRunnerService();
            List<string> messages = new List<string>();
            Exception refused = null;
            runner.ProgressChanged += (sender, e) =>
            {
                messages.Add(e.UserState as string);
                // Abort is called while the run is connecting; a start in that same handler must
                // be refused because the runner is still busy.
                if ("Connecting to the service ..." == e.UserState as string)
                {
                    runner.Abort();
                    refused = Record.Exception(() => runner.TestAlignment(Runs.Grid(2, 3, TileSizes.Preset512)));
                }
            };

            Runs.StartAndWait(runner, r => r.TestAlignment(Runs.Grid(2, 3, TileSizes.Preset512)));

            Assert.IsType<InvalidOperationException>(refused);
            // The abort took effect before any tile was registered.
            Assert.DoesNotContain(messages, m => m != null && m.StartsWith("Registering tile "));
        }

        [Fact]
        public void AbortEndsTheBlendWithTheServicesMessage()
        {
            TestRunnerService runner = new TestRunnerService();
            runner.ProgressChanged += (sender, e) =>
            {
                // Abort fires once blending has begun, not earlier.
                if (e.UserState is string && ((string)e.UserState).StartsWith("Blending into"))
                {
                    runner.Abort();
                }
            };

            Runs.StartAndWait(runner, r => r.TestBlending(Runs.Grid(6, 6, TileSizes.Preset1024), _output, BlendingOutputType.Raw));

            // The service's abort text reaches Exception wrapped in the stitching error prefix.
            Assert.Equal("Error encountered during stitching: The operation was aborted", runner.Exception.Message);
            Assert.False(runner.IsBusy);
        }
    }
}
