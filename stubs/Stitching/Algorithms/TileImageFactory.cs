// Stand-in for the stitching library's file-based tile image source (Rendario.Stitching.Algorithms),
// which is not in this repository: reads each tile's image file, caching up to the memory limit.
using Rendario.Imaging;
using Rendario.Imaging.IO;
using Rendario.Stitching.Types;

namespace Rendario.Stitching.Algorithms
{
    public class TileImageFactory : BaseCachingTileImageFactory
    {
        public TileImageFactory(long memoryLimit)
            : base(memoryLimit)
        {
        }

        protected override RawImage GetImageWhenNotInCache(Tile tile)
        {
            return ImageFileReader.Load(tile.ImageFileFullPath);
        }
    }
}
