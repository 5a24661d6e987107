/*
 * Supplies synthetic tile images for stitching performance tests. Whenever the caching base class
 * asks for a tile it does not hold, GetImageWhenNotInCache builds a new image of the configured
 * size. The image is filled with one random gray value and converted to the configured pixel
 * format. The tile itself is ignored, so every stub shares the size and format given to the
 * constructor. A single RIPL helper is created lazily and reused for all fills and conversions.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using Rendario.Stitching.Types;
using Rendario.Imaging;

namespace Rendario.Stitching.PerformanceTester
{
    class FakeTileImageFactory : BaseCachingTileImageFactory
    {
        private RIPL _ripl = null;
        /// <summary>
        /// Created on first access and then reused by every later CreateStubImage call.
        /// </summary>
        private RIPL RIPL
        {
            get
            {
                if (_ripl == null)
                {
                    _ripl = new RIPL();
                }
                return _ripl;
            }
        }

        private Size _imageSize = new Size();
        private PixelFormat _imageFormat = PixelFormat.Format8bppIndexed;

        public FakeTileImageFactory(Size tileSize, PixelFormat imageFormat)
            : base(0L)
        {
            _imageSize = tileSize;
            _imageFormat = imageFormat;
        }

        /// <summary>
        /// Always starts from an 8-bit MONO image; Format8bppIndexed returns it unchanged, while
        /// Format24bppRgb recodes it with 24 bits and RGB, and Format32bppArgb recodes it with 32
        /// bits and ARGB.
        /// </summary>
        private RawImage CreateStubImage(PixelFormat imageFormat, Size tileSize)
        {
            RawImage img;
            RawImage unfinishedImage;

            bool recode;
            int bitsPerPixel = 8;
            RawImage.Encoding encoding = RawImage.Encoding.MONO;

            unfinishedImage = new RawImage(tileSize, RawImage.Encoding.MONO, 8, RawImage.Access.READ_WRITE);
            Random rnd = new Random();
            // Next with an exclusive upper bound gives a fill value from 0 to 254.
            int val = rnd.Next(Byte.MaxValue);
            RIPL.Basic.SetTo(unfinishedImage, val);

            switch (imageFormat)
            {
                case PixelFormat.Format8bppIndexed:
                    recode = false;
                    break;
                case PixelFormat.Format24bppRgb:
                    recode = true;
                    bitsPerPixel = 24;
                    encoding = RawImage.Encoding.RGB;
                    break;
                case PixelFormat.Format32bppArgb:
                    recode = true;
                    bitsPerPixel = 32;
                    encoding = RawImage.Encoding.ARGB;
                    break;
                default:
                    // The intermediate image is disposed before throwing, so an unsupported format
                    // does not leave it allocated.
                    unfinishedImage.Dispose();
                    throw new NotSupportedException("Unsupported image format");
            }

            if (recode)
            {
                img = RIPL.Conversions.Recode(unfinishedImage, bitsPerPixel, encoding);
                // Only the recoded image is returned, so the MONO source is disposed here.
                unfinishedImage.Dispose();
            }
            else
            {
                img = unfinishedImage;
            }

            return img;
        }

        /// <summary>
        /// The tile argument plays no part; each cache miss yields a fresh stub of the
        /// constructor's size and format.
        /// </summary>
        protected override RawImage GetImageWhenNotInCache(Tile tile)
        {
            return CreateStubImage(_imageFormat, _imageSize);
        }

    }
}
