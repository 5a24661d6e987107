// Stand-in for the stitching service and its client (Rendario.Stitching.ServiceClient), which are not
// in this repository: the proxy does the service's work itself, in this process on a thread of its
// own, and answers through the same events as the service would.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Threading;
using Rendario.Applications.Common.LargeImage;
using Rendario.Common.Cache;
using Rendario.Imaging;
using Rendario.Stitching.Algorithms;
using Rendario.Stitching.Algorithms.Alignment;
using Rendario.Stitching.Algorithms.Blending;
using Rendario.Stitching.Types;

namespace Rendario.Stitching.ServiceClient
{
    public enum AdjacentPosition
    {
        Left,
        Top,
        Right,
        Bottom
    }

    public enum StitchedFileFormat
    {
        /// <summary>
        /// 8-bit pixels, row after row.
        /// </summary>
        Raw
    }

    public class RegistrationOptions
    {
    }

    public class StitchingOptions
    {
        public bool AfterManualIntervention { get; set; }
        public bool EnableBlending { get; set; }
        public bool EnableCropping { get; set; }
        public StitchingChannel[] Channels { get; set; }
    }

    public class StitchingChannel
    {
        public string TargetFilename { get; set; }
        public Rectangle TileSetImageCover { get; set; }
    }

    /// <summary>
    /// Where a tile lies relative to one of its neighbours, as registration found it.
    /// </summary>
    public class TileRegistration
    {
        public int Row { get; set; }
        public int Column { get; set; }
        public AdjacentPosition Neighbour { get; set; }
        public Point Offset { get; set; }
    }

    public class TileRegistrationCollection : Collection<TileRegistration>
    {
    }

    public class OperationResults
    {
        public TileSetWorkerResults.OperationResult ExecutionResult { get; set; }
        public string ExceptionMessage { get; set; }
    }

    public class ImageRegistrationResults
    {
        public OperationResults OperationResults { get; set; }
        public TileRegistrationCollection Registrations { get; set; }
    }

    public class ImageStitchingResults
    {
        public OperationResults OperationResults { get; set; }
    }

    public class StitchingServiceProxy
    {
        public class RegistrationCompletedEventArgs : EventArgs
        {
            public ImageRegistrationResults Results { get; set; }
        }

        public class StitchingCompletedEventArgs : EventArgs
        {
            public ImageStitchingResults Results { get; set; }
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public int ProgressPercentage { get; set; }
        }

        public class StateChangedEventArgs : EventArgs
        {
            public string StatusMessage { get; set; }
        }

        public event EventHandler<RegistrationCompletedEventArgs> RegistrationCompleted;
        public event EventHandler<StitchingCompletedEventArgs> StitchingCompleted;
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<StateChangedEventArgs> StateChanged;

        public StitchingServiceProxy(string location)
        {
            Outbound = new ServiceOperations(this);
            Channel = new ServiceChannel();
        }

        public ServiceOperations Outbound { get; private set; }
        public ServiceChannel Channel { get; private set; }

        public class ServiceChannel
        {
            public void Close()
            {
            }
        }

        /// <summary>
        /// The service's operations; each returns at once and answers through the proxy's events.
        /// </summary>
        public class ServiceOperations
        {
            private const int SearchRadius = 8;
            private const long MemoryLimit = 130L * 1024 * 1024;

            private readonly StitchingServiceProxy _proxy;
            private readonly TileImageFactory _images = new TileImageFactory(MemoryLimit);
            private volatile bool _abort;

            internal ServiceOperations(StitchingServiceProxy proxy)
            {
                _proxy = proxy;
            }

            /// <summary>
            /// Matches the tile against each named neighbour from the tile files and adds what it
            /// found to the registrations.
            /// </summary>
            public void RegisterSingleImage(TileSet tileSet, TileRegistrationCollection registrations, int column, int row, AdjacentPosition[] neighbours, RegistrationOptions options)
            {
                Start(() =>
                {
                    OperationResults outcome = Run(() =>
                    {
                        _proxy.RaiseState(string.Format("Registering tile {0}:{1}", row, column));
                        Tile tile = tileSet.Tiles[row, column];
                        using (Reference<RawImage> image = _images.GetImage(tile))
                        {
                            foreach (AdjacentPosition side in neighbours)
                            {
                                ThrowIfAborted();
                                Tile neighbour = tileSet.Tiles[row + (side == AdjacentPosition.Top ? -1 : side == AdjacentPosition.Bottom ? 1 : 0),
                                    column + (side == AdjacentPosition.Left ? -1 : side == AdjacentPosition.Right ? 1 : 0)];
                                using (Reference<RawImage> neighbourImage = _images.GetImage(neighbour))
                                {
                                    Point offset = OverlapMatcher.MatchBorder(neighbourImage.Resource, image.Resource, OverlapMatcher.Expected(neighbour, tile), SearchRadius);
                                    registrations.Add(new TileRegistration { Row = row, Column = column, Neighbour = side, Offset = offset });
                                }
                            }
                        }
                    });
                    _proxy.Raise(_proxy.RegistrationCompleted, new RegistrationCompletedEventArgs { Results = new ImageRegistrationResults { OperationResults = outcome, Registrations = registrations } });
                });
            }

            /// <summary>
            /// Blends the tile set at its tiles' positions into the first channel's target file.
            /// </summary>
            public void StitchImages(TileSet tileSet, TileRegistrationCollection registrations, StitchedFileFormat format, StitchingOptions options)
            {
                Start(() =>
                {
                    OperationResults outcome = Run(() =>
                    {
                        string target = options.Channels[0].TargetFilename;
                        _proxy.RaiseState("Blending into " + target);
                        TileBlender blender = options.EnableBlending ? (TileBlender)new GradualBlender() : new SimpleBlender();
                        blender.ProgressChanged += (sender, e) => _proxy.Raise(_proxy.ProgressChanged, new ProgressChangedEventArgs { ProgressPercentage = e.ProgressPercentage });
                        using (FileStream stream = new FileStream(target, FileMode.Create))
                        {
                            blender.EnableCropping = options.EnableCropping;
                            blender.TileSet = tileSet;
                            blender.TileImageProvider = _images;
                            blender.CanvasProvider = new LargeStreamImageFactory(stream);
                            blender.Execute(() => _abort);
                        }
                        ThrowIfAborted();
                        _proxy.RaiseState("Stitching completed");
                    });
                    _proxy.Raise(_proxy.StitchingCompleted, new StitchingCompletedEventArgs { Results = new ImageStitchingResults { OperationResults = outcome } });
                });
            }

            public void AbortCurrentOperation()
            {
                _abort = true;
            }

            private void Start(ThreadStart operation)
            {
                _abort = false;
                Thread thread = new Thread(operation);
                thread.IsBackground = true;
                thread.Start();
            }

            private static OperationResults Run(Action work)
            {
                try
                {
                    work();
                    return new OperationResults { ExecutionResult = TileSetWorkerResults.OperationResult.Success };
                }
                catch (Exception ex)
                {
                    return new OperationResults { ExecutionResult = TileSetWorkerResults.OperationResult.Failure, ExceptionMessage = ex.Message };
                }
            }

            private void ThrowIfAborted()
            {
                if (_abort)
                {
                    throw new OperationCanceledException("The operation was aborted");
                }
            }
        }

        private void RaiseState(string message)
        {
            Raise(StateChanged, new StateChangedEventArgs { StatusMessage = message });
        }

        private void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
