/*
 * Runs timed alignment and blending tests on synthetic tile sets. Each test builds a grid from
 * TestParams, optionally removes tiles at random, and calculates initial positions. It attaches a
 * FakeTileImageFactory as the image source and runs the aligner or blender in a new
 * TileSetWorkerRunner. Progress events from the aligner and blender are re-raised as
 * ProgressChanged. Runner start and end raise StateChanged, and the end also copies ExecutionTime
 * and Exception and raises TestFinished. Blending tests skip real alignment and jitter tile
 * positions with DoFakeAlignment instead. Starting a test while either runner is busy throws.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Rendario.Stitching.Types;
using Rendario.Stitching.Algorithms.Alignment;
using Rendario.Stitching.Algorithms.Blending;
using Rendario.Stitching.Algorithms.Positioning;
using Rendario.Stitching.Algorithms;
using Rendario.Applications.Common.LargeImage;

namespace Rendario.Stitching.PerformanceTester
{
    public class TestRunner : ITestRunner
    {
        private ITileSetAligner _aligner = null;
        /// <summary>
        /// The setter goes through SetAligner, so the progress handler moves from the old aligner
        /// to the new one.
        /// </summary>
        public ITileSetAligner Aligner
        {
            get
            {
                return _aligner;
            }
            set
            {
                SetAligner(value);
            }
        }

        private ITileSetBlender _blender = null;
        public ITileSetBlender Blender
        {
            get
            {
                return _blender;
            }
            set
            {
                SetBlender(value);
            }
        }

        /// <summary>
        /// Set only for Raw blending output; BlenderRunner_WorkerEnded closes it when the blender
        /// produced no canvas.
        /// </summary>
        private Stream _outputStream = null;

        /// <summary>
        /// Copied from the runner that ended last; InitProps does not clear it, so it keeps the
        /// previous test's value until the next test ends.
        /// </summary>
        public TimeSpan ExecutionTime
        {
            get;
            private set;
        }

        private TileSetWorkerRunner AlignerRunner
        {
            get;
            set;
        }

        private TileSetWorkerRunner BlenderRunner
        {
            get;
            set;
        }

        #region ITestRunner Members

        /// <summary>
        /// Both runners are null until the first test, so a fresh instance is never busy.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                if ((AlignerRunner != null) && (AlignerRunner.IsRunning))
                {
                    return true;
                }
                if ((BlenderRunner != null) && (BlenderRunner.IsRunning))
                {
                    return true;
                }
                return false;
            }
        }

        public bool HasException
        {
            get
            {
                return Exception != null;
            }
        }

        public Exception Exception
        {
            get;
            private set;
        }

        public string Message
        {
            get;
            private set;
        }

        #endregion

        #region Ctor

        /// <summary>
        /// The aligner and blender are set and subscribed first, then the runners and result
        /// properties are cleared.
        /// </summary>
        public TestRunner()
        {
            InitAligner();
            InitBlender();
            InitAsyncRunners();
            InitProps();
        }

        #endregion
        
        #region Init

        private void InitProps()
        {
            Exception = null;
            Message = null;
        }

        private void InitAligner()
        {
            SetAligner(new BorderOverlapAligner());
        }

        private void InitBlender()
        {
            SetBlender(new GradualBlender());
            // Cropping is turned off here and again in PrepareBlender after Reset.
            Blender.EnableCropping = false;
        }

        #endregion

        #region Public

        /// <summary>
        /// Detaches the progress handler from the previous aligner so it stops forwarding progress;
        /// a null argument fails when SubscribeToAligner attaches the handler.
        /// </summary>
        public void SetAligner(ITileSetAligner aligner)
        {
            if (_aligner != null)
            {
                TryUnsubscribeFromAligner(_aligner);
            }

            _aligner = aligner;
            SubscribeToAligner(_aligner);
        }

        /// <summary>
        /// Same handler swap as SetAligner, for the blender's progress events.
        /// </summary>
        public void SetBlender(ITileSetBlender blender)
        {
            if (_blender != null)
            {
                TryUnsubscribeFromBlender(_blender);
            }

            _blender = blender;
            SubscribeToBlender(_blender);
        }

        /// <summary>
        /// Aligns a synthetic tile set on the aligner runner's background thread; TestFinished
        /// tells when it is done.
        /// </summary>
        public void TestAlignment(TestParams testSettings)
        {
            // Checked before InitProps, so a rejected call does not wipe the Exception or Message
            // of a test still running.
            ThrowIfRunning();
            InitProps();

            TileSet tileSet = PrepareTileSet(testSettings);
            PrepareAligner(tileSet);
            // Built after PrepareAligner, so the new runner wraps the aligner as it is now
            // prepared.
            PrepareAlignerRunner();

            AlignerRunner.RunAsynchronously();
        }

        /// <summary>
        /// Places the tiles with DoFakeAlignment, then blends them into the chosen output on the
        /// blender runner's background thread.
        /// </summary>
        public void TestBlending(TestParams testSettings, string outputFileName, BlendingOutputType blendingOutputType)
        {
            ThrowIfRunning();
            InitProps();

            TileSet tileSet = PrepareTileSet(testSettings);
            // Tiles get jittered calculated positions instead of real alignment, so only blending
            // is timed.
            DoFakeAlignment(tileSet);
            PrepareBlender(tileSet, outputFileName, blendingOutputType);
            PrepareBlenderRunner();

            BlenderRunner.RunAsynchronously();
        }

        #endregion

        #region Aligner and blender management

        private void SubscribeToAligner(ITileSetAligner aligner)
        {
            aligner.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Aligner_ProgressChanged);
        }

        private void TryUnsubscribeFromAligner(ITileSetAligner aligner)
        {
            try
            {
                // A new delegate instance still removes the earlier subscription, because
                // delegates compare equal by target and method; any exception from the remove is
                // swallowed.
                aligner.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(Aligner_ProgressChanged);
            }
            catch { }
        }

        private void SubscribeToBlender(ITileSetBlender blender)
        {
            blender.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(Blender_ProgressChanged);
        }

        private void TryUnsubscribeFromBlender(ITileSetBlender blender)
        {
            try
            {
                blender.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(Blender_ProgressChanged);
            }
            catch { }
        }

        #endregion

        #region Handlers

        private void Aligner_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            OnProgressChanged(e);
        }

        private void Blender_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            OnProgressChanged(e);
        }

        #endregion

        #region Private

        #region Async runners

        private void InitAsyncRunners()
        {
            AlignerRunner = null;
            BlenderRunner = null;
        }

        private void InitAsyncAlignerRunner()
        {
            // Each test gets a new runner bound to the Aligner current at that moment; changing
            // Aligner afterwards does not affect this runner.
            AlignerRunner = new TileSetWorkerRunner(Aligner);
            AlignerRunner.EnableProfiling = true;
            AlignerRunner.WorkerStarted += new EventHandler(AlignerRunner_WorkerStarted);
            AlignerRunner.WorkerEnded += new EventHandler(AlignerRunner_WorkerEnded);
        }

        private void InitAsyncBlenderRunner()
        {
            BlenderRunner = new TileSetWorkerRunner(Blender);
            BlenderRunner.EnableProfiling = true;
            BlenderRunner.WorkerStarted += new EventHandler(BlenderRunner_WorkerStarted);
            BlenderRunner.WorkerEnded += new EventHandler(BlenderRunner_WorkerEnded);
        }

        /// <summary>
        /// Detaches this object from the previous runner before it is replaced, so events from the
        /// old runner no longer reach these handlers.
        /// </summary>
        private void TryUnsubscribeAsyncAlignerRunner()
        {
            if (AlignerRunner != null)
            {
                try
                {
                    AlignerRunner.WorkerStarted -= new EventHandler(AlignerRunner_WorkerStarted);
                    AlignerRunner.WorkerEnded -= new EventHandler(AlignerRunner_WorkerEnded);
                }
                catch { }
            }
        }

        private void TryUnsubscribeAsyncBlenderRunner()
        {
            if (BlenderRunner != null)
            {
                try
                {
                    BlenderRunner.WorkerStarted -= new EventHandler(BlenderRunner_WorkerStarted);
                    BlenderRunner.WorkerEnded -= new EventHandler(BlenderRunner_WorkerEnded);
                }
                catch { }
            }
        }

        #endregion

        #region Async aligner runner handlers

        private void AlignerRunner_WorkerStarted(object sender, EventArgs e)
        {
            OnStateChanged();
        }

        private void AlignerRunner_WorkerEnded(object sender, EventArgs e)
        {
            // Results are copied before StateChanged and TestFinished fire, so listeners of either
            // event can read them.
            ExecutionTime = AlignerRunner.ExecutionTime;
            Exception = AlignerRunner.WorkerException;

            OnStateChanged();
            OnTestFinished();
        }

        #endregion

        #region Async blender runner handlers

        private void BlenderRunner_WorkerStarted(object sender, EventArgs e)
        {
            OnStateChanged();
        }

        /// <summary>
        /// With a canvas, its size is recorded in Message and the canvas is closed; for example, a
        /// 1000 by 800 canvas gives "Size = 1000 x 800 pixels". Without one, the raw file stream is
        /// closed directly.
        /// </summary>
        private void BlenderRunner_WorkerEnded(object sender, EventArgs e)
        {
            if (Blender.Canvas != null)
            {
                Message = String.Format("Size = {0} x {1} pixels", Blender.Canvas.Width, Blender.Canvas.Height);

                Blender.Canvas.Close();
            }
            else if (_outputStream != null)
            {
                _outputStream.Close();
            }

            ExecutionTime = BlenderRunner.ExecutionTime;
            Exception = BlenderRunner.WorkerException;

            OnStateChanged();
            OnTestFinished();
        }

        #endregion
        #endregion

        #region Events

        #region ProgressChanged

        public event System.ComponentModel.ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Passes the aligner's or blender's event args on unchanged, with this runner as sender.
        /// </summary>
        private void OnProgressChanged(System.ComponentModel.ProgressChangedEventArgs ev)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, ev);
            }
        }

        #endregion

        #region StateChanged

        public event EventHandler StateChanged;

        private void OnStateChanged()
        {
            if (StateChanged != null)
            {
                StateChanged(this, new EventArgs());
            }
        }

        #endregion

        #region TestFinished

        public event EventHandler TestFinished;

        private void OnTestFinished()
        {
            if (TestFinished != null)
            {
                TestFinished(this, new EventArgs());
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// The jitter limit is one eighth of the overlap in pixels. For example, a 512-pixel-wide
        /// tile with OverlapX 0.2 gives (int)12.8 = 12, and Next(24) - 12 spans -12 to 11. With
        /// zero overlap the limit is 0, Next(0) returns 0, and tiles keep their unaligned
        /// positions.
        /// </summary>
        public static void DoFakeAlignment(TileSet tileSet)
        {
            Random rnd = new Random();

            int tileDiffX;
            int tileDiffY;
            int posDiffX, posDiffY;

            PointF newPos;

            tileDiffX = (int)(tileSet.TileSize.Width * tileSet.OverlapX / 8);
            tileDiffY = (int)(tileSet.TileSize.Height * tileSet.OverlapY / 8);

            foreach (Tile tile in tileSet.Tiles)
            {
                posDiffX = rnd.Next(2*tileDiffX) - tileDiffX;
                posDiffY = rnd.Next(2 * tileDiffY) - tileDiffY;

                newPos = new PointF(tile.PositioningDetails.UnalignedPosition.X + posDiffX, tile.PositioningDetails.UnalignedPosition.Y + posDiffY);
                tile.PositioningDetails.SetToCalculated(newPos, true);
            }
        }

        /// <summary>
        /// Requests an abort from every runner created so far, whether or not it is still running.
        /// </summary>
        public void Abort()
        {
            if (AlignerRunner != null)
            {
                AlignerRunner.AbortAsynchronously();
            }
            if (BlenderRunner != null)
            {
                BlenderRunner.AbortAsynchronously();
            }
        }

        #region Preparation

        /// <summary>
        /// Positions are calculated here, before the aligner or DoFakeAlignment works on the tiles.
        /// </summary>
        private static TileSet PrepareTileSet(TestParams testSettings)
        {
            TileSet tileSet = CreateTileSet(testSettings);
            InitialPositionCalculator positionCalc = new InitialPositionCalculator(tileSet);
            positionCalc.CalculateAllPositions();

            return tileSet;
        }

        private void PrepareAligner(TileSet tileSet)
        {
            Aligner.Reset();
            Aligner.TileSet = tileSet;
            // Each test gets its own new image factory, so nothing built for an earlier test is
            // reused.
            Aligner.TileImageProvider = GetImageProvider(tileSet);
        }

        private void PrepareAlignerRunner()
        {
            TryUnsubscribeAsyncAlignerRunner();
            InitAsyncAlignerRunner();
        }

        private void PrepareBlender(TileSet tileSet, string outputFileName, BlendingOutputType blendingOutput)
        {
            // Reset comes first, and cropping is disabled again afterwards in case Reset changed
            // it.
            Blender.Reset();
            Blender.EnableCropping = false;

            Blender.TileSet = tileSet;
            Blender.TileImageProvider = GetImageProvider(tileSet);

            Stream memStm;

            switch (blendingOutput)
            {
                case BlendingOutputType.HdView:
                    // Writes a pyramid image to outputFileName in 8-bit indexed format.
                    Blender.CanvasProvider = new LargePyramidImageFactory(outputFileName, PixelFormat.Format8bppIndexed);
                    break;
                case BlendingOutputType.Raw:
                    if (String.IsNullOrEmpty(outputFileName))
                    {
                        // A default path is used when no file name is given.
                        outputFileName = @"C:\Temp\~stitchingtest.dat";
                    }
                    if (File.Exists(outputFileName))
                    {
                        // Deleted first because FileMode.CreateNew throws when the file already
                        // exists.
                        File.Delete(outputFileName);
                    }
                    // The file stream is handed to the canvas factory and is not closed here;
                    // WorkerEnded closes it when no canvas was made.
                    _outputStream = new FileStream(outputFileName, FileMode.CreateNew);
                    Blender.CanvasProvider = new LargeStreamImageFactory(_outputStream);
                    break;
                case BlendingOutputType.InMemory:
                    // This stream is not kept in _outputStream, so WorkerEnded can only close it
                    // through the canvas.
                    memStm = new MemoryStream();
                    Blender.CanvasProvider = new LargeStreamImageFactory(memStm);
                    break;
                default:
                    throw new NotSupportedException("Unknown blending output type " + blendingOutput);
            }
        }

        private void PrepareBlenderRunner()
        {
            TryUnsubscribeAsyncBlenderRunner();
            InitAsyncBlenderRunner();
        }

        #endregion

        #region Misc private

        private static TileSet CreateTileSet(TestParams settings)
        {
            TileSet tileSet = TileSet.CreateFilledTileSet(settings.NumberOfRows, settings.NumberOfColumns, settings.TileSize);
            // Percentages become fractions, so 10 becomes 0.1.
            tileSet.OverlapX = settings.OverlapPercentageX / 100.0;
            tileSet.OverlapY = settings.OverlapPercentageY / 100.0;

            if (settings.IsSparse)
            {
                MakeSparse(settings, tileSet);
            }

            return tileSet;
        }

        /// <summary>
        /// A tile is removed when NextDouble exceeds Sparseness, so each tile survives with
        /// probability Sparseness. With 0.7, about 30% of tiles are removed; with 1 or more, none
        /// are; with 0, almost all are, since only an exact 0.0 draw keeps a tile.
        /// </summary>
        private static void MakeSparse(TestParams settings, TileSet tileSet)
        {
            Random rnd = new Random();

            double val;

            for (int r = 0; r < tileSet.Rows; r++)
            {
                for (int c = 0; c < tileSet.Columns; c++)
                {
                    val = rnd.NextDouble();
                    if (val > settings.Sparseness)
                    {
                        tileSet.Tiles.RemoveAt(r, c);
                    }
                }
            }
        }
        
        private ITileImageFactory GetImageProvider(TileSet tileSet)
        {
            // The pixel format is fixed at 8-bit indexed for every test; only the tile size comes
            // from the tile set.
            return new FakeTileImageFactory(tileSet.TileSize, PixelFormat.Format8bppIndexed);
        }

        private void ThrowIfRunning()
        {
            if (IsBusy)
            {
                throw new InvalidOperationException("Cannot start a test when another test is still running");
            }
        }

        #endregion
    }
}
