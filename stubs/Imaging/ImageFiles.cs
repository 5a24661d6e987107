// Stand-in for the imaging library's image file IO (Rendario.Imaging.IO), which is not in this
// repository: TIFF files written and read through BitMiracle.LibTiff.NET.
using System;
using System.Drawing;
using System.IO;
using BitMiracle.LibTiff.Classic;

namespace Rendario.Imaging.IO
{
    public static class ImageFileWriter
    {
        public static void Save(string path, RawImage image)
        {
            int samples = image.BytesPerPixel;
            using (Tiff tiff = Tiff.Open(path, "w"))
            {
                if (tiff == null)
                {
                    throw new IOException("Cannot write " + path);
                }
                tiff.SetField(TiffTag.IMAGEWIDTH, image.Width);
                tiff.SetField(TiffTag.IMAGELENGTH, image.Height);
                tiff.SetField(TiffTag.SAMPLESPERPIXEL, samples);
                tiff.SetField(TiffTag.BITSPERSAMPLE, 8);
                tiff.SetField(TiffTag.PHOTOMETRIC, samples == 1 ? Photometric.MINISBLACK : Photometric.RGB);
                tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                tiff.SetField(TiffTag.ROWSPERSTRIP, 64);
                if (samples == 4)
                {
                    tiff.SetField(TiffTag.EXTRASAMPLES, 1, new short[] { (short)ExtraSample.UNASSALPHA });
                }
                for (int row = 0; row < image.Height; row++)
                {
                    tiff.WriteScanline(image.Pixels, row * image.Stride, row, 0);
                }
            }
        }
    }

    public static class ImageFileReader
    {
        /// <summary>
        /// Reads an 8-bit TIFF of one, three or four samples a pixel.
        /// </summary>
        public static RawImage Load(string path)
        {
            using (Tiff tiff = Tiff.Open(path, "r"))
            {
                if (tiff == null)
                {
                    throw new FileNotFoundException("Cannot read image file", path);
                }
                int width = tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
                int height = tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                FieldValue[] samplesField = tiff.GetField(TiffTag.SAMPLESPERPIXEL);
                int samples = samplesField == null ? 1 : samplesField[0].ToInt();
                RawImage.Encoding encoding = samples == 1 ? RawImage.Encoding.MONO : (samples == 3 ? RawImage.Encoding.RGB : RawImage.Encoding.ARGB);
                RawImage image = new RawImage(new Size(width, height), encoding, samples * 8, RawImage.Access.READ_WRITE);
                for (int row = 0; row < height; row++)
                {
                    tiff.ReadScanline(image.Pixels, row * image.Stride, row, 0);
                }
                return image;
            }
        }
    }
}
