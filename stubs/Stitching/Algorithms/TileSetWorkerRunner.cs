// Stand-in for the stitching library's worker runner (Rendario.Stitching.Algorithms), which is not
// in this repository: runs one aligner or blender on a background thread.
using System;
using System.Diagnostics;
using System.Threading;
using Rendario.Stitching.Types;

namespace Rendario.Stitching.Algorithms
{
    public class TileSetWorkerRunner
    {
        private volatile bool _running;
        private volatile bool _abort;

        public TileSetWorkerRunner(ITileSetWorker worker)
        {
            TileSetWorker = worker;
        }

        public ITileSetWorker TileSetWorker { get; private set; }
        public bool EnableProfiling { get; set; }

        /// <summary>
        /// How long the worker ran; measured only when EnableProfiling is on.
        /// </summary>
        public TimeSpan ExecutionTime { get; private set; }

        /// <summary>
        /// True from the start until just before WorkerEnded.
        /// </summary>
        public bool IsRunning { get { return _running; } }

        /// <summary>
        /// What the worker threw in the last run, or null.
        /// </summary>
        public Exception WorkerException { get; private set; }

        public event EventHandler WorkerStarted;
        public event EventHandler WorkerEnded;

        public void RunAsynchronously()
        {
            _running = true;
            _abort = false;
            WorkerException = null;
            ExecutionTime = TimeSpan.Zero;
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Asks the worker to stop early without waiting for it; WorkerEnded still fires.
        /// </summary>
        public void AbortAsynchronously()
        {
            _abort = true;
        }

        private void Run()
        {
            Raise(WorkerStarted);
            Stopwatch watch = Stopwatch.StartNew();
            try
            {
                TileSetWorker.Execute(() => _abort);
            }
            catch (Exception ex)
            {
                WorkerException = ex;
            }
            if (EnableProfiling)
            {
                ExecutionTime = watch.Elapsed;
            }
            _running = false;
            Raise(WorkerEnded);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
