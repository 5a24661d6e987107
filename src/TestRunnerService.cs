/*
 * Runs stitching performance tests on a background worker against a stitching service obtained
 * from a dispatcher. Each test builds a synthetic tile grid in a new temporary folder, fills it
 * with copies of one generated image and computes initial positions. The alignment test then
 * registers tiles one at a time, while the blending test sends the whole set in one stitch call. A
 * ManualResetEvent released by the service's completion callback turns each service call into a
 * blocking step. The abort flag and currentStitchingService are shared with Abort. Once the tile
 * set exists, a finally block clears busy state and deletes the tile folder. StateChanged and
 * TestFinished are then raised from the worker, or from the completion handler when an exception
 * escapes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Threading;
using System.Diagnostics;
using Rendario.Applications.Perseus.DispatcherServiceClient;
using Rendario.Common.Cache;
using Rendario.Imaging.IO;
using Rendario.Stitching.Algorithms.Positioning;
using Rendario.Stitching.ServiceClient;
using Rendario.Stitching.Types;
using TileSet = Rendario.Stitching.Types.TileSet;


namespace Rendario.Stitching.PerformanceTester
{
    /// <summary>
    /// Runs one test at a time on a BackgroundWorker. ProgressChanged, StateChanged and
    /// TestFinished are raised from the worker thread (for a test that failed outside the inner
    /// try, from the thread the worker reports completion on), so UI handlers must marshal to the
    /// UI thread themselves.
    /// </summary>
    internal class TestRunnerService : ITestRunner
    {
        public event ProgressChangedEventHandler ProgressChanged;
        public event EventHandler StateChanged;
        public event EventHandler TestFinished;

        /// <summary>
        /// Replaced on every test start, so only the latest worker is referenced.
        /// </summary>
        private BackgroundWorker workerThread;
        /// <summary>
        /// Set only while a test holds an open service connection, so Abort can ask that service to
        /// stop its current operation. Cleared in each test's finally block.
        /// </summary>
        private StitchingServiceProxy currentStitchingService;
        /// <summary>
        /// Cleared at each test start. The tile registration loop and the tile file copy loop read
        /// it and stop early when it is true.
        /// </summary>
        private bool abort;

        public ITileSetAligner Aligner { get { return null; } set { } }
        public ITileSetBlender Blender { get { return null; } set { } }
        
        public TimeSpan ExecutionTime { get; private set; }
        public bool IsBusy { get; private set; }
        /// <summary>
        /// Reset to false when a new test starts, because both test methods clear Exception before
        /// launching the worker.
        /// </summary>
        public bool HasException { get { return Exception != null; } }
        public Exception Exception { get; private set; }
        public string Message { get; private set; }

        public TestRunnerService()
        {
            InitProps();
        }

        private void InitProps()
        {
            Exception = null;
            Message = null;
        }

        /// <summary>
        /// The delegate is copied to a local first, so a handler removed on another thread between
        /// the null check and the call cannot cause a null reference.
        /// </summary>
        private void OnProgressChanged(ProgressChangedEventArgs ev)
        {
            var handler = ProgressChanged;
            if (handler != null)
                handler(this, ev);
        }

        private void OnStateChanged()
        {
            var handler = StateChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }

        private void OnTestFinished()
        {
            var handler = TestFinished;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Returns once the worker has started, and the outcome arrives through TestFinished.
        /// ExecutionTime covers only the registration loop, not tile preparation or the connection.
        /// </summary>
        public void TestAlignment(TestParams testSettings)
        {
            ThrowIfRunning();
            abort = false;
            IsBusy = true;
            // Raised on the calling thread with IsBusy already true, before the worker exists.
            OnStateChanged();
            Exception = null;

            workerThread = new BackgroundWorker();
            workerThread.DoWork += delegate
            {
                OnProgressChanged(new ProgressChangedEventArgs(0, "Preparing a test tile set ..."));
                // This call sits outside both try blocks, so an exception here leaves the worker
                // directly and is reported by WorkerThread_RunWorkerCompleted.
                TileSet tileSet = PrepareTileSet(testSettings);
                StitchingServiceProxy stitchingService;

                try
                {
                    OnProgressChanged(new ProgressChangedEventArgs(0, "Connecting to the service ..."));
                    // A connection failure bypasses the inner catch. The finally still clears
                    // state and deletes the tiles, and the exception then reaches
                    // WorkerThread_RunWorkerCompleted.
                    stitchingService = ConnectStitchingService();
                    this.currentStitchingService = stitchingService;

                    // The service answers asynchronously. The callback stores the result and then
                    // releases the wait, so the loop blocks once per tile.
                    var imageRegistrationCompleted = new ManualResetEvent(false);
                    ImageRegistrationResults imageRegistrationResults = null;
                    stitchingService.RegistrationCompleted += delegate(object o, StitchingServiceProxy.RegistrationCompletedEventArgs e)
                    {
                        imageRegistrationResults = e.Results;
                        imageRegistrationCompleted.Set();
                    }; 

                    try
                    {
                        Stopwatch sw = Stopwatch.StartNew();
                        int progressCounter = 0;
                        foreach (var tile in tileSet.Tiles)
                        {
                            if (abort)
                                break;

                            // Percent is tiles done times 100 over the tile count, in integer
                            // math. With 7 tiles and 3 done, 3*100/7 gives 42.
                            OnProgressChanged(new ProgressChangedEventArgs(progressCounter * 100 / tileSet.Tiles.Count, string.Format("Registering tile {0}:{1}", tile.Row, tile.Column)));

                            // Reset before sending, so a signal left over from the previous tile
                            // cannot release this wait early.
                            imageRegistrationCompleted.Reset();
                            // Each tile is registered only against the adjacent positions that
                            // still hold a tile, with an empty registration collection and default
                            // options.
                            stitchingService.Outbound.RegisterSingleImage(tileSet, new TileRegistrationCollection(), tile.Column, tile.Row, GetNeighbors(tileSet, tile.Column, tile.Row).ToArray(), new RegistrationOptions());
                            imageRegistrationCompleted.WaitOne();

                            // A failed result becomes an exception, which stops the loop and is
                            // recorded by the inner catch.
                            if (imageRegistrationResults.OperationResults.ExecutionResult == TileSetWorkerResults.OperationResult.Failure)
                                throw new Exception("Error encountered during stitching: " + imageRegistrationResults.OperationResults.ExceptionMessage);

                            progressCounter++;
                        }
                        sw.Stop();
                        // Stored when the loop ends without an exception, including a loop that
                        // stopped at the abort check.
                        ExecutionTime = sw.Elapsed;
                        stitchingService.Channel.Close();
                        OnProgressChanged(new ProgressChangedEventArgs(100, ""));
                    }
                    catch (Exception ex)
                    {
                        // A caught error still ends the test through the finally and both events,
                        // and callers read it through Exception or HasException.
                        Exception = ex;
                    }
                }
                finally
                {
                    // Runs on success, on a caught failure and on an escaping failure alike. Abort
                    // then no longer reaches this service, and the temporary tile folder is
                    // removed.
                    this.currentStitchingService = null;
                    IsBusy = false;
                    CleanAfterTileset(tileSet);
                }
                // IsBusy is already false here, so handlers of both events see the idle state.
                OnStateChanged();
                OnTestFinished();
            };
            workerThread.RunWorkerCompleted += WorkerThread_RunWorkerCompleted;
            workerThread.RunWorkerAsync();
        }

        /// <summary>
        /// Blends the whole set in a single StitchImages call after TestRunner.DoFakeAlignment has
        /// run on it. ExecutionTime covers only the time from that call until its completion
        /// callback.
        /// </summary>
        public void TestBlending(TestParams testSettings, string outputFileName, BlendingOutputType blendingOutput)
        {
            ThrowIfRunning();
            abort = false;
            IsBusy = true;
            OnStateChanged();
            Exception = null;

            // Shared by the service's progress and state callbacks, so each status message is
            // paired with the most recent percentage.
            int lastProgress = 0;
            workerThread = new BackgroundWorker();
            workerThread.DoWork += delegate
            {
                OnProgressChanged(new ProgressChangedEventArgs(0, "Preparing a test tile set ..."));
                TileSet tileSet = PrepareTileSet(testSettings);

                try
                {
                    // make the tiles aligned
                    TestRunner.DoFakeAlignment(tileSet);

                    // prepare blender
                    PrepareBlender(tileSet, ref outputFileName, blendingOutput);

                    // blend the image on the service
                    OnProgressChanged(new ProgressChangedEventArgs(lastProgress, "Connecting to the service ..."));
                    StitchingServiceProxy stitchingService = ConnectStitchingService(); 
                    // From here on, Abort can reach this service.
                    this.currentStitchingService = stitchingService;

                    var stitchingOptions = new StitchingOptions
                                                {
                                                    AfterManualIntervention = false,
                                                    EnableBlending = true,
                                                    EnableCropping = false,
                                                    Channels = new[]{new StitchingChannel{
                                                        // Uses the name as left by PrepareBlender, which
                                                        // substitutes a default path when a Raw output name
                                                        // is empty.
                                                        TargetFilename = outputFileName,
                                                        TileSetImageCover = tileSet.GetCover()
                                                    }}
                                                };
                        
                    // register the events
                    var stitchingCompleted = new ManualResetEvent(false);
                    ImageStitchingResults imageStitchingResults = null;
                    stitchingService.StitchingCompleted += delegate(object o, StitchingServiceProxy.StitchingCompletedEventArgs e)
                    {
                        imageStitchingResults = e.Results;
                        stitchingCompleted.Set();
                    };        
                
                    stitchingService.ProgressChanged += delegate(object sender, StitchingServiceProxy.ProgressChangedEventArgs e)
                    {
                        // Each service percentage is remembered and then forwarded with a null
                        // message.
                        lastProgress = e.ProgressPercentage;
                        OnProgressChanged(new ProgressChangedEventArgs(lastProgress, null));
                    };
                    stitchingService.StateChanged += delegate(object sender, StitchingServiceProxy.StateChangedEventArgs e)
                    {
                        OnProgressChanged(new ProgressChangedEventArgs(lastProgress, e.StatusMessage));
                    };

                    try
                    {
                        // An empty registration collection is sent, so no pairwise registration
                        // results go with the tiles.
                        var registration = new TileRegistrationCollection();

                        Stopwatch sw = Stopwatch.StartNew();
                        // Reset before the call, so only this operation's completion releases the
                        // wait.
                        stitchingCompleted.Reset();
                        // The format argument is Raw for every output type. The chosen type only
                        // decides what PrepareBlender does to the file name beforehand.
                        stitchingService.Outbound.StitchImages(tileSet, registration, StitchedFileFormat.Raw, stitchingOptions);
                        stitchingCompleted.WaitOne();
                        sw.Stop();
                        ExecutionTime = sw.Elapsed;

                        stitchingService.Channel.Close();
                        OnProgressChanged(new ProgressChangedEventArgs(100, ""));

                        // Failure is detected by a non-null exception message. It is checked after
                        // the channel is closed and progress is reported as 100.
                        if (imageStitchingResults.OperationResults.ExceptionMessage != null)
                            throw new Exception("Error encountered during stitching: " + imageStitchingResults.OperationResults.ExceptionMessage);
                    }
                    catch (Exception ex)
                    {
                        Exception = ex;
                    }
                }
                finally
                {
                    this.currentStitchingService = null;
                    IsBusy = false;
                    CleanAfterTileset(tileSet);
                }

                OnStateChanged();
                OnTestFinished();
            };
            workerThread.RunWorkerCompleted += WorkerThread_RunWorkerCompleted;
            workerThread.RunWorkerAsync();
        }

        /// <summary>
        /// An exception that leaves the worker outside its inner try lands here; the test then
        /// ends through TestFinished with that exception.
        /// </summary>
        private void WorkerThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Errors caught inside the worker leave e.Error null, so the events are raised only
            // once per test.
            if (e.Error != null)
            {
                Exception = e.Error;
                IsBusy = false;
                OnStateChanged();
                OnTestFinished();
            }
        }

        public void Abort()
        {
            // When the service is idle, this only sets the flag, which the next test start clears
            // again.
            this.abort = true;

            // A local copy is taken because the worker can clear the field between the null check
            // and the call.
            var s = this.currentStitchingService;
            if (s != null)
                s.Outbound.AbortCurrentOperation();
        }

        /// <summary>
        /// Lists which of the four sides of the tile at column c and row r hold a tile, in left,
        /// top, right, bottom order. Bounds are checked before HasTile, which takes row first. For
        /// a tile at 0,0 in a full grid, the result is Right and Bottom.
        /// </summary>
        private List<AdjacentPosition> GetNeighbors(TileSet tileSet, int c, int r)
        {
            var neighbors = new List<AdjacentPosition>();

            if (c > 0 && tileSet.HasTile(r, c - 1))
                neighbors.Add(AdjacentPosition.Left);
                
            if (r > 0 && tileSet.HasTile(r - 1, c))
                neighbors.Add(AdjacentPosition.Top);
                      
            if (c + 1 < tileSet.Columns && tileSet.HasTile(r, c + 1))
                neighbors.Add(AdjacentPosition.Right);
                  
            if (r + 1 < tileSet.Rows && tileSet.HasTile(r + 1, c))
                neighbors.Add(AdjacentPosition.Bottom);
                    
            return neighbors;
        }

        /// <summary>
        /// Builds the grid, writes its image files and then computes initial positions. Both tests
        /// run this on the worker before connecting.
        /// </summary>
        private TileSet PrepareTileSet(TestParams testSettings)
        {
            TileSet tileSet = CreateTileSet(testSettings);
            CreateTileFiles(tileSet);
            var positionCalculator = new InitialPositionCalculator(tileSet);
            positionCalculator.CalculateAllPositions();
            return tileSet;
        }

        /// <summary>
        /// Generates a single image and copies its file to every other tile path, so every tile has
        /// identical content.
        /// </summary>
        private void CreateTileFiles(TileSet tileSet)
        {
            var tileProvider = new FakeTileImageFactory(tileSet.TileSize, PixelFormat.Format8bppIndexed) {CacheSize = 0};
            Tile firstTile = tileSet.Tiles.FirstTile;
            // A sparse set can lose every tile, and then there is no file to write.
            if (firstTile == null)
                return;

            using(Reference<Imaging.RawImage> imageRef = tileProvider.GetImage(firstTile))
            {
                ImageFileWriter.Save(firstTile.ImageFileFullPath, imageRef.Resource);
                foreach (Tile tile in tileSet.Tiles)
                {
                    if (tile != firstTile)
                        System.IO.File.Copy(firstTile.ImageFileFullPath, tile.ImageFileFullPath);

                    // Checked after each copy, so an aborted test can leave later tiles without
                    // files.
                    if (abort)
                        break;
                }
            }
        }

        /// <summary>
        /// The in-memory type throws before any connection is made, and the exception leaves the
        /// outer try to reach WorkerThread_RunWorkerCompleted. For Raw, an empty name gets a
        /// default path and any existing file there is deleted. HdView passes through unchanged.
        /// The ref parameter carries a substituted name back to the stitching options.
        /// </summary>
        private void PrepareBlender(TileSet tileSet, ref string outputFileName, BlendingOutputType blendingOutput)
        {
            if (blendingOutput == BlendingOutputType.InMemory)
                throw new NotSupportedException("Service does not support in-memory blending");

            if (blendingOutput == BlendingOutputType.Raw)
            {
                if (string.IsNullOrEmpty(outputFileName))
                    outputFileName = @"C:\Temp\~stitchingtest.raw";
                if (System.IO.File.Exists(outputFileName))
                    System.IO.File.Delete(outputFileName);
            }
        }

        /// <summary>
        /// Rejects non-positive grid sizes, reserves a unique empty folder for the tiles and
        /// converts overlap percentages to fractions. For example, 10 becomes 0.1.
        /// </summary>
        private static TileSet CreateTileSet(TestParams settings)
        {
            if (settings.NumberOfColumns <= 0 || settings.NumberOfRows <= 0)
                throw new System.IO.InvalidDataException();

            // GetTempFileName creates a uniquely named empty file. Deleting that file and creating
            // a directory with the same path yields a unique folder.
            string temporaryPath = System.IO.Path.GetTempFileName();
            System.IO.File.Delete(temporaryPath);
            System.IO.Directory.CreateDirectory(temporaryPath);

            var tileSet = TileSet.CreateFilledTileSet(settings.NumberOfRows, settings.NumberOfColumns, settings.TileSize,
                                                      temporaryPath, "Tile_{0}_{1}.tif");

            tileSet.OverlapX = settings.OverlapPercentageX/100.0;
            tileSet.OverlapY = settings.OverlapPercentageY/100.0;

            if (settings.IsSparse)
                MakeSparse(settings, tileSet);

            return tileSet;
        }

        /// <summary>
        /// A tile is removed when its uniform draw in [0,1) exceeds Sparseness, so Sparseness is
        /// the chance a tile stays. With 0.8, about 20 percent of tiles are removed. A value of 1
        /// or more keeps all tiles. This runs before the files are written, so removed tiles get no
        /// file.
        /// </summary>
        private static void MakeSparse(TestParams settings, TileSet tileSet)
        {
            var r = new Random();
            for (int row = 0; row < tileSet.Rows; row++)
            {
                for (int column = 0; column < tileSet.Columns; column++)
                {
                    double testProbability = r.NextDouble();
                    if (testProbability > settings.Sparseness)
                        tileSet.Tiles.RemoveAt(row, column);
                }
            }
        }

        /// <summary>
        /// Deletes the tile folder and its contents recursively. When no tiles remain, the folder
        /// is left in place.
        /// </summary>
        private static void CleanAfterTileset(TileSet tileSet)
        {
            if (tileSet.Tiles.Count > 0)
                System.IO.Directory.Delete(tileSet.TileImageFolder, true);
        }

        private ITileImageFactory GetImageProvider(TileSet tileSet)
        {
            return new FakeTileImageFactory(tileSet.TileSize, PixelFormat.Format8bppIndexed);
        }

        /// <summary>
        /// IsBusy is set on the calling thread before the worker starts, so a second start right
        /// after the first is rejected.
        /// </summary>
        private void ThrowIfRunning()
        {
            if (IsBusy)
                throw new InvalidOperationException("Cannot start a test when another test is still running");
        }

        /// <summary>
        /// Asks the dispatcher to create a stitching service, closes the dispatcher client and
        /// builds a proxy at the returned location. On failure, the client is aborted instead of
        /// closed and the exception is rethrown to the worker.
        /// </summary>
        private static StitchingServiceProxy ConnectStitchingService()
        {
            string stitchingServiceLocation;
            var dispatcherService = new DispatcherServiceClient();
            try
            {
                stitchingServiceLocation = dispatcherService.CreateRendarioService(RendarioService.Stitching, string.Empty);
                dispatcherService.Close();
            }
            catch
            {
                dispatcherService.Abort();
                throw;
            }

            return new StitchingServiceProxy(stitchingServiceLocation);
        }
    }
}
