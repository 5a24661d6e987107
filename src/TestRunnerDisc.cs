/*
 * Runs disc-based timing tests of tile alignment or blending. Each test builds a grid tile set in
 * a fresh temporary folder, writes one generated image and copies it to every other tile path, and
 * computes initial positions. It then hands the set to the aligner or blender, which a
 * TileSetWorkerRunner runs asynchronously. Aligner and blender progress is forwarded through
 * ProgressChanged, and runner start and end raise StateChanged. When a runner ends, its time and
 * exception are copied here, the tile files are removed and TestFinished is raised; a new test may
 * start only while neither runner is running.
 */
using System;
using System.Linq;
using Rendario.Stitching.Types;
using Rendario.Stitching.Algorithms.Alignment;
using Rendario.Stitching.Algorithms;
using Rendario.Common;
using Rendario.Common.Cache;
using System.ComponentModel;
using Rendario.Stitching.Algorithms.Blending;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using Rendario.Imaging;
using System.Drawing;
using Rendario.Stitching.Algorithms.Positioning;
using Rendario.Imaging.IO;
using Rendario.Applications.Common.LargeImage;


namespace Rendario.Stitching.PerformanceTester
{
    /// <summary>
    /// Responsible for performance tests related to reading or writing tile images.
    /// Main task: create a tile set of the requested dimensions, create tile files, read and align them (optional), blend them (optional).
    /// Simulation mode: do not read the images from disc when aligning, use identical image instead.
    /// </summary>
    internal class TestRunnerDisc : ITestRunner
    {

        /// <summary>
        /// Backing field. Setting it through the property or SetAligner moves the progress
        /// subscription from the old instance to the new one.
        /// </summary>
        ITileSetAligner _aligner;
        public ITileSetAligner Aligner 
        {
            get { return _aligner; }
            set { SetAligner(value); }
        }

        ITileSetBlender _blender;
        public ITileSetBlender Blender
        {
            get { return _blender; }
            set { SetBlender(value); }
        }

        /// <summary>
        /// Created only for Raw blending output. It is closed when blending ends and the blender
        /// has no canvas.
        /// </summary>
        Stream _outputStream;

        /// <summary>
        /// Copied from whichever runner ended last. InitProps does not reset it, so during a test
        /// it still holds the previous test's value.
        /// </summary>
        public TimeSpan ExecutionTime { get; private set; }

        /// <summary>
        /// Stay null until the first test of their kind, which is why IsBusy and Abort check for
        /// null. A new runner replaces the old one at the start of each test.
        /// </summary>
        private TileSetWorkerRunner AlignerRunner { get; set; }
        private TileSetWorkerRunner BlenderRunner { get; set; }

        /// <summary>
        /// Used by ThrowIfRunning to keep a second test from starting while either runner reports
        /// that it is running.
        /// </summary>
        public bool IsBusy 
        {
            get 
            {
                if (AlignerRunner != null && AlignerRunner.IsRunning) {
                    return true;
                }
                if (BlenderRunner != null && BlenderRunner.IsRunning) {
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

        /// <summary>
        /// Cleared by InitProps at the start of each test and set from the worker when a runner
        /// ends, so HasException reflects only the latest finished test.
        /// </summary>
        public Exception Exception { get; private set; }
        public string Message { get; private set; }

        public TestRunnerDisc()
        {
            // The aligner and blender are set first so that their progress events are wired before
            // any test. The runners are only created when a test starts.
            InitAligner();
            InitBlender();
            InitAsyncRunners();
            InitProps();
        }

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
            // PrepareBlender turns cropping off again after calling Reset on the blender before
            // each blend.
            Blender.EnableCropping = false;
        }

        /// <summary>
        /// The argument must not be null, because SubscribeToAligner dereferences it. A runner that
        /// is already working keeps the old instance, and after the swap that instance's progress
        /// no longer reaches ProgressChanged.
        /// </summary>
        public void SetAligner(ITileSetAligner aligner)
        {
            if (_aligner != null) {
                TryUnsubscribeFromAligner(_aligner);
            }
            _aligner = aligner;
            SubscribeToAligner(_aligner);
        }

        public void SetBlender(ITileSetBlender blender)
        {
            if (_blender != null) {
                TryUnsubscribeFromBlender(_blender);
            }
            _blender = blender;
            SubscribeToBlender(_blender);
        }

        private void SubscribeToAligner(ITileSetAligner aligner)
        {
            aligner.ProgressChanged += new ProgressChangedEventHandler(Aligner_ProgressChanged);
        }

        private void TryUnsubscribeFromAligner(ITileSetAligner aligner)
        {
            // Any failure while detaching is swallowed, so the new instance is still stored and
            // subscribed.
            try
            {
                aligner.ProgressChanged -= Aligner_ProgressChanged;
            }
            catch { }
        }

        private void SubscribeToBlender(ITileSetBlender blender)
        {
            blender.ProgressChanged += new ProgressChangedEventHandler(Blender_ProgressChanged);
        }

        private void TryUnsubscribeFromBlender(ITileSetBlender blender)
        {
            try
            {
                blender.ProgressChanged -= Blender_ProgressChanged;
            }
            catch { }
        }

        private void Aligner_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Aligner and blender progress share one outgoing event with unchanged arguments, so
            // listeners cannot tell which step reported it.
            OnProgressChanged(e);
        }

        private void Blender_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            OnProgressChanged(e);
        }

        private void InitAsyncRunners()
        {
            AlignerRunner = null;
            BlenderRunner = null;
        }

        private void InitAsyncAlignerRunner() 
        {
            // Built around whatever Aligner is current when the test starts. Profiling is enabled
            // here, and ExecutionTime is read from the runner when it ends.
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
        /// Detaches the previous runner before a new one replaces it. Otherwise a late event from
        /// the old runner would run handlers that read the new AlignerRunner's state.
        /// </summary>
        private void TryUnsubscribeAsyncAlignerRunner()
        {
            if (AlignerRunner != null)
            {
                try
                {
                    AlignerRunner.WorkerStarted -= AlignerRunner_WorkerStarted;
                    AlignerRunner.WorkerEnded -= AlignerRunner_WorkerEnded;
                }
                catch { }
            }
        }
        private void TryUnsubscribeAsyncBlenderRunner()
        {
            if (BlenderRunner != null) {
                try {
                    BlenderRunner.WorkerStarted -= BlenderRunner_WorkerStarted;
                    BlenderRunner.WorkerEnded -= BlenderRunner_WorkerEnded;
                }
                catch { }
            }
        }

        void AlignerRunner_WorkerStarted(object sender, EventArgs e)
        {
            OnStateChanged();
        }

        void AlignerRunner_WorkerEnded(object sender, EventArgs e)
        {
            // Results are copied before cleanup and before the events are raised, so StateChanged
            // and TestFinished listeners already see this test's ExecutionTime and Exception. The
            // tile files are removed whether or not the worker failed.
            ExecutionTime = AlignerRunner.ExecutionTime;
            Exception = AlignerRunner.WorkerException;
            CleanAfterTileset(AlignerRunner.TileSetWorker.TileSet);
            OnStateChanged();
            OnTestFinished();
        }

        void BlenderRunner_WorkerStarted(object sender, EventArgs e)
        {
            OnStateChanged();
        }

        void BlenderRunner_WorkerEnded(object sender, EventArgs e)
        {
            // When the blender produced a canvas, its size is recorded in Message and the canvas
            // is closed. Otherwise, an open Raw output stream is closed directly.
            if (Blender.Canvas != null) {
                Message = string.Format("Size = {0} x {1} pixels", Blender.Canvas.Width, Blender.Canvas.Height);
                Blender.Canvas.Close();
            }
            else if (_outputStream != null)
            {
                _outputStream.Close();
            }
            ExecutionTime = BlenderRunner.ExecutionTime;
            Exception = BlenderRunner.WorkerException;
            CleanAfterTileset(BlenderRunner.TileSetWorker.TileSet);
            OnStateChanged();
            OnTestFinished();
        }

        /// <summary>
        /// called by all steps to report current progress
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// called by all steps when a worker transitions from running to stopped and vice versa
        /// </summary>
        public event EventHandler StateChanged;

        public event EventHandler TestFinished;

        private void OnProgressChanged(ProgressChangedEventArgs ev)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, ev);
            }
        }

        private void OnStateChanged()
        {
            if (StateChanged != null) 
            {
                StateChanged(this, new EventArgs());
            }
        }

        private void OnTestFinished()
        {
            if (TestFinished != null) {
                TestFinished(this, new EventArgs());
            }
        }

        /// <summary>
        /// Places each tile at a random offset from its unaligned position, within an eighth of the
        /// overlap. Example: width 1000 and OverlapX 0.2 give dx = 25, and rand.Next(50) - 25
        /// yields an offset from -25 to 24. With zero overlap dx is 0, Next(0) returns 0 and the
        /// tile stays put. The unaligned positions must already be calculated, which PrepareTileSet
        /// does.
        /// </summary>
        public static void DoFakeAlignment(TileSet tileSet)
        {
            Random rand = new Random();
            Size tileSize =  tileSet.TileSize;
            int dx = (int) (tileSize.Width * tileSet.OverlapX / 8);
            int dy = (int) (tileSize.Height * tileSet.OverlapY / 8);
            foreach(Tile tile in tileSet.Tiles)
            {
                int x = rand.Next(2 * dx) - dx;
                int y = rand.Next(2 * dy) - dy;
                PointF point = tile.PositioningDetails.UnalignedPosition;
                PointF positionedPos = new PointF(point.X + x, point.Y + y);
                tile.PositioningDetails.SetToCalculated(positionedPos, true);
            }
        }

        public void TestAlignment(TestParams testSettings)
        {
            // Tile files are written synchronously on the calling thread before the runner exists.
            // Only alignment runs asynchronously, so the runner's ExecutionTime cannot include
            // file creation.
            abort = false;
            ThrowIfRunning();
            InitProps();
            TileSet tileSet = PrepareTileSet(testSettings);
            PrepareAligner(tileSet);
            PrepareAlignerRunner();
            AlignerRunner.RunAsynchronously();
        }

        public void TestBlending(TestParams testSettings, string outputFileName, BlendingOutputType blendingOutputType)
        {
            abort = false;
            ThrowIfRunning();
            InitProps();
            TileSet tileSet = PrepareTileSet(testSettings);
            // The tiles are placed without a real alignment pass before they are blended.
            DoFakeAlignment(tileSet);
            // PrepareBlender can throw for an unknown output type. The exception then reaches the
            // caller before any blender runner is created.
            PrepareBlender(tileSet, outputFileName, blendingOutputType);
            PrepareBlenderRunner();
            BlenderRunner.RunAsynchronously();
        }

        /// <summary>
        /// Set by Abort and cleared at the start of each test. CreateTileFiles checks it after each
        /// tile.
        /// </summary>
        private bool abort;

        /// <summary>
        /// Returns without waiting: it sets the flag and asks each existing runner to abort
        /// asynchronously.
        /// </summary>
        public void Abort()
        {
            abort = true;
            if (AlignerRunner != null)
            {
                AlignerRunner.AbortAsynchronously();
            }
            if (BlenderRunner != null) 
            {
                BlenderRunner.AbortAsynchronously();
            }
        }

        private TileSet PrepareTileSet(TestParams testSettings)
        {
            // Order matters: the tile set must exist before its files are written, and initial
            // positions are computed last on the finished set.
            TileSet tileSet = CreateTileSet(testSettings);
            CreateTileFiles(tileSet);
            InitialPositionCalculator positionCalc = new InitialPositionCalculator(tileSet);
            positionCalc.CalculateAllPositions();
            return tileSet;
        }

        /// <summary>
        /// create the tiles' files on disc by copying a loaded image. 
        /// </summary>
        private void CreateTileFiles(TileSet tileSet)
        {
            // Generates a single tile-sized, 8-bit indexed image.
            FakeTileImageFactory fakeFactory = new FakeTileImageFactory(tileSet.TileSize, PixelFormat.Format8bppIndexed);
            fakeFactory.CacheSize = 0;
            // A sparse set can lose every tile, and then there is no file to write.
            Tile first = tileSet.Tiles.FirstTile;
            // A sparse set can lose every tile, and then there is no file to write.
            if (first == null)
            {
                return;
            }
            // The generated image is written once for the first tile. Every other tile path
            // receives a byte copy of that file, so all tiles carry identical pixels. Setting
            // abort stops further copying.
            using (Reference<RawImage> image = fakeFactory.GetImage(first))
            {
                ImageFileWriter.Save(first.ImageFileFullPath, image.Resource);
                foreach (Tile tile in tileSet.Tiles)
                {
                    if (tile != first)
                    {
                        // File.Copy without overwrite throws if the target exists. The paths lie
                        // in the freshly created folder from CreateTileSet.
                        File.Copy(first.ImageFileFullPath, tile.ImageFileFullPath);
                    }
                    if (abort)
                    {
                        break;
                    }
                }
            }
        }

        private void PrepareAligner(TileSet tileSet)
        {
            // Reset runs before the new tile set and image provider are assigned.
            Aligner.Reset();
            Aligner.TileSet = tileSet;
            Aligner.TileImageProvider = GetImageProvider(tileSet);
        }

        private void PrepareAlignerRunner()
        {
            TryUnsubscribeAsyncAlignerRunner();
            InitAsyncAlignerRunner();
        }

        private void PrepareBlender(TileSet tileSet, string outputFileName, BlendingOutputType blendingOutput)
        {
            Blender.Reset();
            Blender.EnableCropping = false;
            Blender.TileSet = tileSet;
            Blender.TileImageProvider = GetImageProvider(tileSet);

            switch (blendingOutput)
            {
                case BlendingOutputType.HdView:
                    Blender.CanvasProvider = new LargePyramidImageFactory(outputFileName, PixelFormat.Format8bppIndexed);
                    break;
                case BlendingOutputType.Raw:
                    if (string.IsNullOrEmpty(outputFileName))
                    {
                        // Used when no file name is given for Raw output.
                        outputFileName = @"C:\Temp\~stitchingtest.dat";
                    }
                    // Deleting an existing file keeps FileMode.CreateNew from throwing an
                    // IOException.
                    if (File.Exists(outputFileName))
                    {
                        File.Delete(outputFileName);
                    }
                    // The stream stays open after this method returns; the canvas built on it is
                    // closed when blending ends, or the stream itself when no canvas was made.
                    _outputStream = new FileStream(outputFileName, FileMode.CreateNew);
                    Blender.CanvasProvider = new LargeStreamImageFactory(_outputStream);
                    break;
                case BlendingOutputType.InMemory:
                    // The canvas is written into memory, so this output type puts nothing on disc.
                    Stream memoryStream = new MemoryStream();
                    Blender.CanvasProvider = new LargeStreamImageFactory(memoryStream);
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

        private TileSet CreateTileSet(TestParams settings)
        {
            // Rows and columns must both be positive; otherwise an InvalidDataException with no
            // message is thrown.
            if (settings.NumberOfColumns <= 0 || settings.NumberOfRows <= 0)
            {
                throw new InvalidDataException();
            }
            // GetTempFileName creates an empty file with a unique name. Deleting it and creating a
            // directory at the same path gives each test its own new folder.
            string folder = Path.GetTempFileName();
            File.Delete(folder);
            Directory.CreateDirectory(folder);
            TileSet tileSet = TileSet.CreateFilledTileSet(settings.NumberOfRows, settings.NumberOfColumns, settings.TileSize, folder, "Tile_{0}_{1}.tif");
            // Converts percentages to fractions, for example 20 becomes 0.2.
            tileSet.OverlapX = settings.OverlapPercentageX / 100.0;
            tileSet.OverlapY = settings.OverlapPercentageY / 100.0;
            if (settings.IsSparse)
            {
                MakeSparse(settings, tileSet);
            }
            return tileSet;
        }

        /// <summary>
        /// NextDouble returns a value in [0, 1), and a tile is removed when that value exceeds
        /// Sparseness. Sparseness therefore acts as the kept fraction: 0.7 keeps about 70% of
        /// tiles, 1 or more keeps all, and a negative value removes all.
        /// </summary>
        private static void MakeSparse(TestParams settings, TileSet tileSet)
        {
            Random random = new Random();
            for (int i = 0; i < tileSet.Rows; ++i)
            {
                for (int j = 0; j < tileSet.Columns; ++j)
                {
                    double x = random.NextDouble();
                    if (x > settings.Sparseness)
                    {
                        tileSet.Tiles.RemoveAt(i, j);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when no tiles remain. Without a tile image folder, each tile file is
        /// deleted one by one; with a folder, the whole folder and its contents are deleted
        /// recursively.
        /// </summary>
        private static void CleanAfterTileset(TileSet tileSet)
        {
            if (tileSet.Tiles.Count > 0) {
                if (tileSet.TileImageFolder == null) {
                    foreach (Tile tile in tileSet.Tiles) {
                        File.Delete(tile.ImageFileFullPath);
                    }
                }
                else {
                    Directory.Delete(tileSet.TileImageFolder, true);
                }
            }
        }

        private ITileImageFactory GetImageProvider(TileSet tileSet)
        {
            // A new factory is made on each call. The argument 130 * 1024 * 1024 equals
            // 136,314,880.
            return new TileImageFactory(130 * 1024 * 1024);
        }

        private void ThrowIfRunning()
        {
            // Tests cannot overlap because both runners report through the same properties and
            // events of this object.
            if (IsBusy)
            {
                throw new InvalidOperationException("Cannot start a test when another test is still running");
            }
        }
    }
}
