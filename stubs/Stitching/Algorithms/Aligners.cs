// Stand-in for the stitching library's aligners (Rendario.Stitching.Algorithms.Alignment), which are
// not in this repository: each tile is matched against its left and top neighbours near the
// expected overlap, and placed where its images fit best.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Rendario.Common.Cache;
using Rendario.Imaging;
using Rendario.Stitching.Types;

namespace Rendario.Stitching.Algorithms.Alignment
{
    public abstract class TileAligner : TileSetWorker, ITileSetAligner
    {
        protected TileAligner()
        {
            SearchRadius = 8;
        }

        [Description("How far, in pixels, the match is searched around the expected overlap.")]
        public int SearchRadius { get; set; }

        protected override void Run()
        {
            int total = TileSet.Tiles.Count;
            int done = 0;
            foreach (Tile tile in TileSet.Tiles)
            {
                if (AbortRequested)
                {
                    return;
                }
                ReportProgress(done * 100 / total, string.Format("Aligning tile {0}:{1}", tile.Row, tile.Column));
                PointF sum = PointF.Empty;
                int matches = 0;
                using (Reference<RawImage> image = TileImageProvider.GetImage(tile))
                {
                    foreach (Tile neighbour in new[] { Neighbour(tile.Row, tile.Column - 1), Neighbour(tile.Row - 1, tile.Column) })
                    {
                        if (neighbour == null)
                        {
                            continue;
                        }
                        Point found;
                        using (Reference<RawImage> neighbourImage = TileImageProvider.GetImage(neighbour))
                        {
                            found = Match(neighbourImage.Resource, image.Resource, OverlapMatcher.Expected(neighbour, tile));
                        }
                        PointF placed = neighbour.PositioningDetails.Position;
                        sum = new PointF(sum.X + placed.X + found.X, sum.Y + placed.Y + found.Y);
                        matches++;
                    }
                }
                tile.PositioningDetails.SetToCalculated(matches == 0 ? tile.PositioningDetails.UnalignedPosition : new PointF(sum.X / matches, sum.Y / matches), true);
                done++;
            }
            ReportProgress(100, string.Format("Aligned {0} tiles", done));
        }

        private Tile Neighbour(int row, int column)
        {
            return (row >= 0 && column >= 0) ? TileSet.Tiles[row, column] : null;
        }

        /// <summary>
        /// Returns the image's position relative to the neighbour's, searched near expected.
        /// </summary>
        protected abstract Point Match(RawImage neighbour, RawImage image, Point expected);
    }

    /// <summary>
    /// Matches the whole overlap strip.
    /// </summary>
    public class BorderOverlapAligner : TileAligner
    {
        public override string DisplayName { get { return "Border Overlap Aligner"; } }

        protected override Point Match(RawImage neighbour, RawImage image, Point expected)
        {
            return OverlapMatcher.MatchBorder(neighbour, image, expected, SearchRadius);
        }
    }

    /// <summary>
    /// Matches a few small patches spread along the overlap strip and takes the median offset.
    /// </summary>
    public class ControlPointAligner : TileAligner
    {
        public ControlPointAligner()
        {
            ControlPoints = 5;
            PatchSize = 16;
        }

        public override string DisplayName { get { return "Control Point Aligner"; } }

        [Description("How many points along the overlap strip are matched.")]
        public int ControlPoints { get; set; }

        [Description("The side, in pixels, of the square matched around each point.")]
        public int PatchSize { get; set; }

        protected override Point Match(RawImage neighbour, RawImage image, Point expected)
        {
            Rectangle region = OverlapMatcher.Overlap(neighbour, image, expected);
            if (region.Width <= 0 || region.Height <= 0)
            {
                return expected;
            }
            bool alongY = region.Height >= region.Width;
            int length = alongY ? region.Height : region.Width;
            List<int> xs = new List<int>();
            List<int> ys = new List<int>();
            for (int i = 0; i < ControlPoints; i++)
            {
                int along = (2 * i + 1) * length / (2 * ControlPoints);
                Point centre = alongY ? new Point(region.X + region.Width / 2, region.Y + along) : new Point(region.X + along, region.Y + region.Height / 2);
                Rectangle patch = Rectangle.Intersect(region, new Rectangle(centre.X - PatchSize / 2, centre.Y - PatchSize / 2, PatchSize, PatchSize));
                Point found = OverlapMatcher.Search(neighbour, image, expected, SearchRadius, patch, 1);
                xs.Add(found.X);
                ys.Add(found.Y);
            }
            xs.Sort();
            ys.Sort();
            return new Point(xs[xs.Count / 2], ys[ys.Count / 2]);
        }
    }

    /// <summary>
    /// An image's pixel (x, y) lies on its neighbour's pixel (x + offset.X, y + offset.Y), where
    /// offset is the image's position less the neighbour's.
    /// </summary>
    internal static class OverlapMatcher
    {
        public static Point Expected(Tile neighbour, Tile tile)
        {
            PointF from = neighbour.PositioningDetails.UnalignedPosition;
            PointF to = tile.PositioningDetails.UnalignedPosition;
            return new Point((int)Math.Round(to.X - from.X), (int)Math.Round(to.Y - from.Y));
        }

        /// <summary>
        /// The part of the image that the neighbour covers at the offset.
        /// </summary>
        public static Rectangle Overlap(RawImage neighbour, RawImage image, Point offset)
        {
            return Rectangle.Intersect(new Rectangle(0, 0, image.Width, image.Height),
                new Rectangle(-offset.X, -offset.Y, neighbour.Width, neighbour.Height));
        }

        /// <summary>
        /// Searches with the whole overlap strip, sampled at about 4096 points.
        /// </summary>
        public static Point MatchBorder(RawImage neighbour, RawImage image, Point expected, int radius)
        {
            Rectangle region = Overlap(neighbour, image, expected);
            int step = Math.Max(1, (int)Math.Sqrt((double)region.Width * region.Height / 4096));
            return Search(neighbour, image, expected, radius, region, step);
        }

        /// <summary>
        /// The offset within radius of expected where the region (image coordinates) differs
        /// least from the neighbour; expected wins ties.
        /// </summary>
        public static Point Search(RawImage neighbour, RawImage image, Point expected, int radius, Rectangle region, int step)
        {
            Point best = expected;
            double bestDifference = Difference(neighbour, image, expected, region, step);
            for (int dy = -radius; dy <= radius; dy++)
            {
                for (int dx = -radius; dx <= radius; dx++)
                {
                    Point candidate = new Point(expected.X + dx, expected.Y + dy);
                    double difference = Difference(neighbour, image, candidate, region, step);
                    if (difference < bestDifference)
                    {
                        best = candidate;
                        bestDifference = difference;
                    }
                }
            }
            return best;
        }

        /// <summary>
        /// Mean absolute difference of the first byte of each pixel; MaxValue where no sample
        /// falls on the neighbour.
        /// </summary>
        private static double Difference(RawImage neighbour, RawImage image, Point offset, Rectangle region, int step)
        {
            long sum = 0;
            long count = 0;
            for (int y = region.Top; y < region.Bottom; y += step)
            {
                int ny = y + offset.Y;
                if (ny < 0 || ny >= neighbour.Height)
                {
                    continue;
                }
                for (int x = region.Left; x < region.Right; x += step)
                {
                    int nx = x + offset.X;
                    if (nx < 0 || nx >= neighbour.Width)
                    {
                        continue;
                    }
                    sum += Math.Abs(image.Pixels[(y * image.Width + x) * image.BytesPerPixel] - neighbour.Pixels[(ny * neighbour.Width + nx) * neighbour.BytesPerPixel]);
                    count++;
                }
            }
            return count == 0 ? double.MaxValue : (double)sum / count;
        }
    }
}
