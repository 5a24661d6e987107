/*
 * Runs blends with each output type and checks the output against the size the runner reports
 * through Runs.ReportedSize. Each test gets its own temporary output path, and Dispose removes it
 * whether it ended up a file, for Raw output, or a folder, for the HdView pyramid. The disc runner
 * tests also require that the tile image folder is gone afterwards, including after an abort.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace Rendario.Stitching.PerformanceTester.Tests
{
    public class BlendingTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens. xUnit makes a new instance for each
        /// test, so each test gets a fresh path and Dispose cleans it up.
        /// </summary>
        private readonly string _output = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (File.Exists(_output))
            {
                File.Delete(_output);
            }
            if (Directory.Exists(_output))
            {
                Directory.Delete(_output, true);
            }
        }

        [Fact]
        public void DiscRunnerReplacesTheRawFileWithTheBlendedPixels()
        {
            // Because of the stale file written here, the length check below only passes if the
            // runner replaces the file rather than appending to it or keeping its content.
            File.WriteAllText(_output, "an earlier run's output");
            TestRunnerDisc runner = new TestRunnerDisc();

            Runs.StartAndWait(runner, r => r.TestBlending(Runs.Grid(2, 3, TileSizes.Preset512), _output, BlendingOutputType.Raw));

            Assert.Null(runner.Exception);
            Size size = Runs.ReportedSize(runner);
            byte[] pixels = File.ReadAllBytes(_output);
            // Raw output holds one byte per pixel, so a 1400 by 1000 canvas must give exactly
            // 1,400,000 bytes.
            Assert.Equal(size.Width * size.Height, pixels.Length);
            // Every tile file is a copy of one grey tile; only corners the shifted tiles miss stay 0.
            Assert.True(pixels.Count(p => p == pixels[pixels.Length / 2]) > pixels.Length * 0.95);
            Assert.False(Directory.Exists(runner.Blender.TileSet.TileImageFolder));
        }

        [Fact]
        public void DiscRunnerWritesAPyramidDownToOneTile()
        {
            TestRunnerDisc runner = new TestRunnerDisc();

            Runs.StartAndWait(runner, r => r.TestBlending(Runs.Grid(2, 3, TileSizes.Preset512), _output, BlendingOutputType.HdView));

            Assert.Null(runner.Exception);
            Size size = Runs.ReportedSize(runner);
            // Sorting by length and then by name orders numeric folder names as numbers, so 2
            // comes before 10. The test requires the first level to be the full-size one and the
            // last to hold a single tile.
            string[] levels = Directory.GetDirectories(_output).OrderBy(level => level.Length).ThenBy(level => level).ToArray();
            // (n + 255) / 256 rounds up to whole 256-pixel tiles: a 1400 by 1000 canvas needs 6 ×
            // 4 = 24 files.
            Assert.Equal(((size.Width + 255) / 256) * ((size.Height + 255) / 256), Directory.GetFiles(levels[0], "*.tif").Length);
            Assert.Equal(new[] { "0_0.tif" }, Directory.GetFiles(levels.Last()).Select(Path.GetFileName));
        }

        [Fact]
        public void DiscRunnerBlendsInMemory()
        {
            TestRunnerDisc runner = new TestRunnerDisc();

            Runs.StartAndWait(runner, r => r.TestBlending(Runs.Grid(2, 3, TileSizes.Preset512), string.Empty, BlendingOutputType.InMemory));

            Assert.Null(runner.Exception);
            // The width must exceed 3 × 512 × 0.8 = 1228.8 pixels.
            Assert.True(Runs.ReportedSize(runner).Width > 3 * 512 * 0.8);
        }

        [Fact]
        public void SyntheticRunnerBlendsIntoTheRawFileItReports()
        {
            ITestRunner runner = new TestRunner();

            Runs.StartAndWait(runner, r => r.TestBlending(Runs.Grid(2, 3, TileSizes.Preset512), _output, BlendingOutputType.Raw));

            Assert.False(runner.HasException);
            Size size = Runs.ReportedSize(runner);
            Assert.Equal(size.Width * size.Height, new FileInfo(_output).Length);
        }

        [Fact]
        public void AbortEndsTheBlend()
        {
            TestRunnerDisc runner = new TestRunnerDisc();
            int lastPercent = -1;
            runner.ProgressChanged += (sender, e) => lastPercent = e.ProgressPercentage;

            Runs.StartAndWait(runner, r =>
            {
                r.TestBlending(Runs.Grid(6, 6, TileSizes.Preset1024), _output, BlendingOutputType.Raw);
                r.Abort();
            });

            Assert.False(runner.IsBusy);
            // The range requires that 100 is never reported; -1 covers an abort that lands before
            // any progress event.
            Assert.InRange(lastPercent, -1, 99);
            Assert.False(Directory.Exists(runner.Blender.TileSet.TileImageFolder));
        }
    }
}
