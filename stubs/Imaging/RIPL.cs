// Stand-in for the imaging library's processing entry point RIPL (Rendario.Imaging), which is not
// in this repository: only the fill and the layout conversion that the program calls.
using System;

namespace Rendario.Imaging
{
    public class RIPL
    {
        private readonly BasicOperations _basic = new BasicOperations();
        private readonly ConversionOperations _conversions = new ConversionOperations();

        public BasicOperations Basic { get { return _basic; } }
        public ConversionOperations Conversions { get { return _conversions; } }

        public class BasicOperations
        {
            /// <summary>
            /// Sets every byte of every pixel to the value.
            /// </summary>
            public void SetTo(RawImage image, int value)
            {
                byte level = (byte)value;
                byte[] pixels = image.Pixels;
                for (long i = 0; i < pixels.LongLength; i++)
                {
                    pixels[i] = level;
                }
            }
        }

        public class ConversionOperations
        {
            /// <summary>
            /// Returns a new image in the other layout. A grey source is replicated into every
            /// colour channel, and alpha is set opaque.
            /// </summary>
            public RawImage Recode(RawImage source, int bitsPerPixel, RawImage.Encoding encoding)
            {
                if (source.BitsPerPixel != 8)
                {
                    throw new NotSupportedException("Only 8-bit grey sources can be recoded");
                }
                RawImage target = new RawImage(source.Size, encoding, bitsPerPixel, RawImage.Access.READ_WRITE);
                int bytes = target.BytesPerPixel;
                byte[] from = source.Pixels;
                byte[] to = target.Pixels;
                for (long i = 0; i < from.LongLength; i++)
                {
                    for (int b = 0; b < bytes; b++)
                    {
                        to[i * bytes + b] = (encoding == RawImage.Encoding.ARGB && b == 3) ? (byte)255 : from[i];
                    }
                }
                return target;
            }
        }
    }
}
