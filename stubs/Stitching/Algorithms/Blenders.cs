// Stand-in for the stitching library's blenders (Rendario.Stitching.Algorithms.Blending), which are
// not in this repository: each tile's pixels are written into the canvas at the tile's position;
// where tiles overlap, each blender weighs the tiles' pixels in its own way.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Rendario.Common.Cache;
using Rendario.Imaging;
using Rendario.Stitching.Types;

namespace Rendario.Stitching.Algorithms.Blending
{
    public abstract class TileBlender : TileSetWorker, ITileSetBlender
    {
        protected TileBlender()
        {
            EnableCropping = true;
        }

        public bool EnableCropping { get; set; }

        [Browsable(false)]
        public ICanvasProvider CanvasProvider { get; set; }

        [Browsable(false)]
        public ICanvas Canvas { get; private set; }

        public override void Reset()
        {
            base.Reset();
            Canvas = null;
        }

        protected override void Run()
        {
            List<Tile> tiles = TileSet.Tiles.ToList();
            Rectangle area = TileSet.GetCover();
            Canvas = CanvasProvider.CreateCanvas(area.Width, area.Height);
            int done = 0;
            foreach (Tile tile in tiles)
            {
                if (AbortRequested)
                {
                    return;
                }
                ReportProgress(done * 100 / tiles.Count, string.Format("Blending tile {0}:{1}", tile.Row, tile.Column));
                BlendTile(tile, tiles, area);
                done++;
            }
            ReportProgress(100, string.Format("Blended {0} tiles", done));
        }

        /// <summary>
        /// Writes the part of the canvas that the tile covers, weighing in every tile that
        /// overlaps it.
        /// </summary>
        private void BlendTile(Tile tile, List<Tile> tiles, Rectangle area)
        {
            Rectangle target = Rectangle.Intersect(tile.Bounds, area);
            if (target.Width <= 0 || target.Height <= 0)
            {
                return;
            }
            List<Tile> sources = new List<Tile> { tile };
            if (FadesAcrossOverlap)
            {
                sources.AddRange(tiles.Where(t => t != tile && t.Bounds.IntersectsWith(target)));
            }
            Rectangle[] bounds = sources.Select(t => t.Bounds).ToArray();
            List<Reference<RawImage>> images = new List<Reference<RawImage>>();
            try
            {
                foreach (Tile source in sources)
                {
                    images.Add(TileImageProvider.GetImage(source));
                }
                byte[] row = new byte[target.Width];
                for (int y = target.Top; y < target.Bottom; y++)
                {
                    int[] onRow = Enumerable.Range(0, sources.Count).Where(i => y >= bounds[i].Top && y < bounds[i].Bottom).ToArray();
                    for (int x = target.Left; x < target.Right; x++)
                    {
                        double weighted = 0;
                        double weights = 0;
                        foreach (int i in onRow)
                        {
                            if (x < bounds[i].Left || x >= bounds[i].Right)
                            {
                                continue;
                            }
                            RawImage image = images[i].Resource;
                            int localX = x - bounds[i].Left;
                            int localY = y - bounds[i].Top;
                            double weight = Weight(localX, localY, bounds[i].Size);
                            weighted += weight * image.Pixels[(localY * image.Width + localX) * image.BytesPerPixel];
                            weights += weight;
                        }
                        row[x - target.Left] = (byte)Math.Round(weighted / weights);
                    }
                    Canvas.WriteRow(target.Left - area.Left, y - area.Top, row, 0, target.Width);
                }
            }
            finally
            {
                foreach (Reference<RawImage> image in images)
                {
                    image.Dispose();
                }
            }
        }

        /// <summary>
        /// False where a tile's own pixels are written as they are, the later tile winning.
        /// </summary>
        protected virtual bool FadesAcrossOverlap
        {
            get { return true; }
        }

        /// <summary>
        /// The weight of the pixel (x, y) of a tile of the size; always above 0.
        /// </summary>
        protected abstract double Weight(int x, int y, Size size);

        protected static int EdgeDistance(int position, int length)
        {
            return Math.Min(position, length - 1 - position) + 1;
        }
    }

    /// <summary>
    /// Keeps one tile's pixel where tiles overlap: the one blended last.
    /// </summary>
    public class SimpleBlender : TileBlender
    {
        public override string DisplayName { get { return "Simple Blender"; } }

        protected override bool FadesAcrossOverlap
        {
            get { return false; }
        }

        protected override double Weight(int x, int y, Size size)
        {
            return 1;
        }
    }

    /// <summary>
    /// Weighs each pixel by its distance to the nearest edge of its tile.
    /// </summary>
    public class SimpleGradualBlender : TileBlender
    {
        public override string DisplayName { get { return "Simple Gradual Blender"; } }

        protected override double Weight(int x, int y, Size size)
        {
            return Math.Min(EdgeDistance(x, size.Width), EdgeDistance(y, size.Height));
        }
    }

    /// <summary>
    /// Weighs each pixel by the product of its distances to the nearest vertical and horizontal
    /// edges of its tile.
    /// </summary>
    public class GradualBlender : TileBlender
    {
        public override string DisplayName { get { return "Gradual Blender"; } }

        protected override double Weight(int x, int y, Size size)
        {
            return (double)EdgeDistance(x, size.Width) * EdgeDistance(y, size.Height);
        }
    }

    /// <summary>
    /// Fades along a smooth S-curve across the overlap width, flat inside the tile.
    /// </summary>
    public class EnhancedGradualBlender : TileBlender
    {
        public override string DisplayName { get { return "Enhanced Gradual Blender"; } }

        protected override double Weight(int x, int y, Size size)
        {
            return Smooth(EdgeDistance(x, size.Width), size.Width * TileSet.OverlapX)
                * Smooth(EdgeDistance(y, size.Height), size.Height * TileSet.OverlapY);
        }

        private static double Smooth(int distance, double overlap)
        {
            double t = Math.Min(1.0, distance / Math.Max(1.0, overlap));
            return t * t * (3 - 2 * t);
        }
    }
}
