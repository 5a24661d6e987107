// Stand-in for the imaging library's RawImage (Rendario.Imaging), which is not in this
// repository: a plain 2-D pixel buffer, row after row, with no padding between rows; a colour
// pixel is its R, G, B (and A) bytes.
using System;
using System.Drawing;

namespace Rendario.Imaging
{
    public class RawImage : IDisposable
    {
        public enum Encoding
        {
            MONO,
            RGB,
            ARGB
        }

        public enum Access
        {
            READ_WRITE
        }

        public RawImage(Size size, Encoding encoding, int bitsPerPixel, Access access)
        {
            Size = size;
            PixelEncoding = encoding;
            BitsPerPixel = bitsPerPixel;
            Pixels = new byte[(long)size.Width * size.Height * BytesPerPixel];
        }

        public Size Size { get; private set; }
        public int Width { get { return Size.Width; } }
        public int Height { get { return Size.Height; } }
        public Encoding PixelEncoding { get; private set; }
        public int BitsPerPixel { get; private set; }
        public int BytesPerPixel { get { return BitsPerPixel / 8; } }
        public int Stride { get { return Width * BytesPerPixel; } }

        /// <summary>
        /// The pixels, Stride bytes a row; null once disposed.
        /// </summary>
        public byte[] Pixels { get; private set; }

        public void Dispose()
        {
            Pixels = null;
        }
    }
}
