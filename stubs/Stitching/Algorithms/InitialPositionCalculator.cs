// Stand-in for the stitching library's grid positioning (Rendario.Stitching.Algorithms.Positioning),
// which is not in this repository.
using System.Drawing;
using Rendario.Stitching.Types;

namespace Rendario.Stitching.Algorithms.Positioning
{
    public class InitialPositionCalculator
    {
        private readonly TileSet _tileSet;

        public InitialPositionCalculator(TileSet tileSet)
        {
            _tileSet = tileSet;
        }

        /// <summary>
        /// Places each tile on the grid: one step is the tile size less the overlap.
        /// </summary>
        public void CalculateAllPositions()
        {
            double stepX = _tileSet.TileSize.Width * (1 - _tileSet.OverlapX);
            double stepY = _tileSet.TileSize.Height * (1 - _tileSet.OverlapY);
            foreach (Tile tile in _tileSet.Tiles)
            {
                tile.PositioningDetails.UnalignedPosition = new PointF((float)(tile.Column * stepX), (float)(tile.Row * stepY));
            }
        }
    }
}
