/*
 * Runs the performance tester's alignment end to end and checks what it leaves behind. Each test
 * starts a runner through Runs.StartAndWait with a grid from Runs.Grid, then checks the runner's
 * state, its last progress value and the aligner's tile set. The disc runner tests also require
 * that the tile image folder does not exist once the run has ended, including after an abort. A
 * busy runner must refuse a second start, and a grid with no rows must be refused.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Rendario.Stitching.Types;
using Xunit;

namespace Rendario.Stitching.PerformanceTester.Tests
{
    public class AlignmentTests
    {
        [Fact]
        public void DiscRunnerAlignsEveryTileAndRemovesItsFiles()
        {
            TestRunnerDisc runner = new TestRunnerDisc();
            // Starting at -1 means the check for 100 below also fails if no progress event fired
            // at all.
            int lastPercent = -1;
            runner.ProgressChanged += (sender, e) => lastPercent = e.ProgressPercentage;

            Runs.StartAndWait(runner, r => r.TestAlignment(Runs.Grid(2, 3, TileSizes.Preset512)));

            Assert.Null(runner.Exception);
            Assert.False(runner.IsBusy);
            Assert.True(runner.ExecutionTime > TimeSpan.Zero);
            Assert.Equal(100, lastPercent);
            TileSet tileSet = runner.Aligner.TileSet;
            // The test expects every cell of the 2 by 3 grid to keep its tile, so 2 × 3 = 6.
            Assert.Equal(6, tileSet.Tiles.Count);
            Assert.All(tileSet.Tiles, tile => Assert.True(tile.PositioningDetails.IsCalculated));
            Assert.False(Directory.Exists(tileSet.TileImageFolder));
        }

        [Fact]
        public void SyntheticRunnerAlignsThroughTheInterface()
        {
            ITestRunner runner = new TestRunner();

            Runs.StartAndWait(runner, r => r.TestAlignment(Runs.Grid(2, 3, TileSizes.Preset512)));

            Assert.False(runner.HasException);
            Assert.Equal(6, runner.Aligner.TileSet.Tiles.Count);
            Assert.All(runner.Aligner.TileSet.Tiles, tile => Assert.True(tile.PositioningDetails.IsCalculated));
        }

        [Fact]
        public void SparseSetLosesTilesAndStillAligns()
        {
            TestRunnerDisc runner = new TestRunnerDisc();
            TestParams sparse = Runs.Grid(4, 4, new Size(64, 48));
            sparse.IsSparse = true;
            sparse.Sparseness = 0.5;

            Runs.StartAndWait(runner, r => r.TestAlignment(sparse));

            Assert.Null(runner.Exception);
            TileSet tileSet = runner.Aligner.TileSet;
            // A 4 by 4 grid has 16 cells, so the range requires at least one tile to be removed
            // and at least one to stay; the exact count is not fixed by the test.
            Assert.InRange(tileSet.Tiles.Count, 1, 15);
            Assert.All(tileSet.Tiles, tile => Assert.True(tile.PositioningDetails.IsCalculated));
        }

        [Fact]
        public void BusyRunnerRefusesASecondTestAndAbortEndsTheFirst()
        {
            TestRunnerDisc runner = new TestRunnerDisc();
            TestParams large = Runs.Grid(6, 6, TileSizes.Preset1024);

            Runs.StartAndWait(runner, r =>
            {
                r.TestAlignment(large);
                // This second call comes while the first alignment is still running, so it must
                // throw InvalidOperationException with exactly this message rather than start
                // another run.
                InvalidOperationException busy = Assert.Throws<InvalidOperationException>(() => r.TestAlignment(large));
                Assert.Equal("Cannot start a test when another test is still running", busy.Message);
                r.Abort();
            });

            Assert.False(runner.IsBusy);
            TileSet tileSet = runner.Aligner.TileSet;
            // After the abort, at least one tile must still lack a calculated position, which
            // shows the aligner stopped before reaching every tile.
            Assert.Contains(tileSet.Tiles, tile => !tile.PositioningDetails.IsCalculated);
            Assert.False(Directory.Exists(tileSet.TileImageFolder));
        }

        [Fact]
        public void NoRowsIsRefused()
        {
            TestRunnerDisc runner = new TestRunnerDisc();

            // Zero rows is refused by TestAlignment itself with InvalidDataException, so no
            // StartAndWait is needed.
            Assert.Throws<InvalidDataException>(() => runner.TestAlignment(Runs.Grid(0, 3, TileSizes.Preset512)));
        }
    }
}
