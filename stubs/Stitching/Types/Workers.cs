// Stand-in for the stitching library's worker types (Rendario.Stitching.Types), which are not in
// this repository: aligners, blenders, the canvas they blend into and the tile image sources.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Rendario.Common.Cache;
using Rendario.Imaging;

namespace Rendario.Stitching.Types
{
    /// <summary>
    /// Works on a tile set; TileSetWorkerRunner runs it on a background thread.
    /// </summary>
    public interface ITileSetWorker
    {
        TileSet TileSet { get; set; }
        ITileImageFactory TileImageProvider { get; set; }
        string DisplayName { get; }

        /// <summary>
        /// Percent done, 0 to 100, with an optional status text as UserState.
        /// </summary>
        event ProgressChangedEventHandler ProgressChanged;

        void Reset();

        /// <summary>
        /// Does the work on the calling thread and returns early once abortRequested says so.
        /// </summary>
        void Execute(Func<bool> abortRequested);
    }

    public interface ITileSetAligner : ITileSetWorker
    {
    }

    public interface ITileSetBlender : ITileSetWorker
    {
        bool EnableCropping { get; set; }
        ICanvasProvider CanvasProvider { get; set; }

        /// <summary>
        /// The canvas of the last blend, set until Reset.
        /// </summary>
        ICanvas Canvas { get; }
    }

    public interface ICanvasProvider
    {
        ICanvas CreateCanvas(int width, int height);
    }

    /// <summary>
    /// An 8-bit image too large for memory, written a row piece at a time.
    /// </summary>
    public interface ICanvas
    {
        int Width { get; }
        int Height { get; }
        void WriteRow(int x, int y, byte[] pixels, int offset, int count);
        void Close();
    }

    public static class TileSetWorkerResults
    {
        public enum OperationResult
        {
            Success,
            Failure
        }
    }

    public interface ITileImageFactory
    {
        Reference<RawImage> GetImage(Tile tile);
    }

    /// <summary>
    /// Keeps released tile images up to CacheSize bytes, the oldest released going first; an
    /// image in use stays until its last reference is disposed.
    /// </summary>
    public abstract class BaseCachingTileImageFactory : ITileImageFactory
    {
        private class Entry
        {
            public RawImage Image;
            public long Bytes;
            public int Users;
        }

        private readonly Dictionary<Tile, Entry> _entries = new Dictionary<Tile, Entry>();
        private readonly LinkedList<Tile> _released = new LinkedList<Tile>();
        private long _cachedBytes;

        protected BaseCachingTileImageFactory(long cacheSize)
        {
            CacheSize = cacheSize;
        }

        public long CacheSize { get; set; }

        public Reference<RawImage> GetImage(Tile tile)
        {
            Entry entry;
            lock (_entries)
            {
                if (_entries.TryGetValue(tile, out entry))
                {
                    entry.Users++;
                    _released.Remove(tile);
                }
            }
            if (entry == null)
            {
                RawImage image = GetImageWhenNotInCache(tile);
                entry = new Entry { Image = image, Bytes = image.Pixels.LongLength, Users = 1 };
                lock (_entries)
                {
                    _entries[tile] = entry;
                    _cachedBytes += entry.Bytes;
                }
            }
            return new Reference<RawImage>(entry.Image, () => Release(tile, entry));
        }

        private void Release(Tile tile, Entry entry)
        {
            lock (_entries)
            {
                entry.Users--;
                if (entry.Users == 0)
                {
                    _released.AddLast(tile);
                }
                while (_cachedBytes > CacheSize && _released.Count > 0)
                {
                    Tile oldest = _released.First.Value;
                    _released.RemoveFirst();
                    Entry evicted = _entries[oldest];
                    _entries.Remove(oldest);
                    _cachedBytes -= evicted.Bytes;
                    evicted.Image.Dispose();
                }
            }
        }

        protected abstract RawImage GetImageWhenNotInCache(Tile tile);
    }
}
