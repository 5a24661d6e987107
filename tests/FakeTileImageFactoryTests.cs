/*
 * Checks that FakeTileImageFactory makes an image of the size and pixel format given to its
 * constructor. The pixel bytes must all hold one grey value below 255, except ARGB alpha bytes,
 * which must be 255. Any other format must throw NotSupportedException from GetImage.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Rendario.Common.Cache;
using Rendario.Imaging;
using Rendario.Stitching.Types;
using Xunit;

namespace Rendario.Stitching.PerformanceTester.Tests
{
    public class FakeTileImageFactoryTests
    {
        /// <summary>
        /// A set made without a folder gives the tile a null image path, so the factory must
        /// produce an image without any file.
        /// </summary>
        private static readonly Tile Tile = TileSet.CreateFilledTileSet(1, 1, new Size(8, 4)).Tiles.FirstTile;

        [Theory]
        [InlineData(PixelFormat.Format8bppIndexed, 8, RawImage.Encoding.MONO)]
        [InlineData(PixelFormat.Format24bppRgb, 24, RawImage.Encoding.RGB)]
        [InlineData(PixelFormat.Format32bppArgb, 32, RawImage.Encoding.ARGB)]
        public void MakesOneGreyTileInTheFormat(PixelFormat format, int bitsPerPixel, RawImage.Encoding encoding)
        {
            FakeTileImageFactory factory = new FakeTileImageFactory(new Size(8, 4), format);
            using (Reference<RawImage> image = factory.GetImage(Tile))
            {
                Assert.Equal(new Size(8, 4), image.Resource.Size);
                Assert.Equal(bitsPerPixel, image.Resource.BitsPerPixel);
                Assert.Equal(encoding, image.Resource.PixelEncoding);
                byte grey = image.Resource.Pixels[0];
                for (int i = 0; i < image.Resource.Pixels.Length; i++)
                {
                    // In ARGB, every fourth byte (i % 4 == 3) is alpha. For an 8 by 4 image that
                    // is indices 3, 7 and so on up to 127, out of 128 bytes.
                    bool alpha = encoding == RawImage.Encoding.ARGB && i % 4 == 3;
                    Assert.Equal(alpha ? (byte)255 : grey, image.Resource.Pixels[i]);
                }
                Assert.True(grey < 255);
            }
        }

        [Fact]
        public void RefusesAnyOtherFormat()
        {
            FakeTileImageFactory factory = new FakeTileImageFactory(new Size(8, 4), PixelFormat.Format16bppGrayScale);
            // The format is only refused when GetImage is called; constructing the factory with it
            // does not throw.
            Assert.Throws<NotSupportedException>(() => factory.GetImage(Tile));
        }
    }
}
