// Stand-in for the stitching library's worker base (Rendario.Stitching.Algorithms), which is not in
// this repository: what the aligners and blenders share.
using System;
using System.ComponentModel;
using Rendario.Stitching.Types;

namespace Rendario.Stitching.Algorithms
{
    public abstract class TileSetWorker : ITileSetWorker
    {
        private Func<bool> _abortRequested = () => false;

        [Browsable(false)]
        public TileSet TileSet { get; set; }

        [Browsable(false)]
        public ITileImageFactory TileImageProvider { get; set; }

        public abstract string DisplayName { get; }

        public event ProgressChangedEventHandler ProgressChanged;

        public virtual void Reset()
        {
            TileSet = null;
            TileImageProvider = null;
        }

        public void Execute(Func<bool> abortRequested)
        {
            _abortRequested = abortRequested;
            Run();
        }

        protected abstract void Run();

        protected bool AbortRequested
        {
            get { return _abortRequested(); }
        }

        protected void ReportProgress(int percent, string status)
        {
            ProgressChangedEventHandler handler = ProgressChanged;
            if (handler != null)
            {
                handler(this, new ProgressChangedEventArgs(percent, status));
            }
        }
    }
}
