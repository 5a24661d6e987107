// Stand-in for the applications' large image output (Rendario.Applications.Common.LargeImage), which
// is not in this repository: canvases of 8-bit pixels kept in a stream, not in memory.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Rendario.Imaging;
using Rendario.Imaging.IO;
using Rendario.Stitching.Types;

namespace Rendario.Applications.Common.LargeImage
{
    /// <summary>
    /// The canvas is 8-bit pixels, row after row, in the stream; closing it closes the stream.
    /// </summary>
    public class LargeStreamImageFactory : ICanvasProvider
    {
        private readonly Stream _stream;

        public LargeStreamImageFactory(Stream stream)
        {
            _stream = stream;
        }

        public ICanvas CreateCanvas(int width, int height)
        {
            return new StreamCanvas(_stream, width, height);
        }
    }

    /// <summary>
    /// On Close the canvas is written under the folder as an image pyramid: folder L0 holds the
    /// full image, each next folder half the size of the one before, down to one tile, each cut
    /// into TIFF tiles named row_column.tif.
    /// </summary>
    public class LargePyramidImageFactory : ICanvasProvider
    {
        public const int PyramidTileSize = 256;

        private readonly string _folder;

        public LargePyramidImageFactory(string folder, PixelFormat pixelFormat)
        {
            _folder = folder;
        }

        public ICanvas CreateCanvas(int width, int height)
        {
            return new PyramidCanvas(_folder, width, height);
        }

        private class PyramidCanvas : StreamCanvas
        {
            private readonly string _folder;

            public PyramidCanvas(string folder, int width, int height)
                : base(TemporaryStream(), width, height)
            {
                _folder = folder;
            }

            public override void Close()
            {
                Stream level = Stream;
                Size size = new Size(Width, Height);
                for (int index = 0; ; index++)
                {
                    bool last = size.Width <= PyramidTileSize && size.Height <= PyramidTileSize;
                    Size half = new Size((size.Width + 1) / 2, (size.Height + 1) / 2);
                    Stream next = last ? null : TemporaryStream();
                    WriteLevel(level, size, Path.Combine(_folder, "L" + index), next, half);
                    level.Close();
                    if (last)
                    {
                        break;
                    }
                    level = next;
                    size = half;
                }
            }

            private static Stream TemporaryStream()
            {
                return new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 65536, FileOptions.DeleteOnClose);
            }

            /// <summary>
            /// Cuts the level into tiles a band of tile rows at a time, and writes each pair of rows
            /// as one averaged row of the next level.
            /// </summary>
            private static void WriteLevel(Stream level, Size size, string folder, Stream next, Size half)
            {
                Directory.CreateDirectory(folder);
                level.Position = 0;
                byte[] band = new byte[(long)size.Width * PyramidTileSize];
                byte[] halfRow = new byte[half.Width];
                for (int top = 0, tileRow = 0; top < size.Height; top += PyramidTileSize, tileRow++)
                {
                    int rows = Math.Min(PyramidTileSize, size.Height - top);
                    ReadFully(level, band, size.Width * rows);
                    for (int left = 0, tileColumn = 0; left < size.Width; left += PyramidTileSize, tileColumn++)
                    {
                        int columns = Math.Min(PyramidTileSize, size.Width - left);
                        using (RawImage tile = new RawImage(new Size(columns, rows), RawImage.Encoding.MONO, 8, RawImage.Access.READ_WRITE))
                        {
                            for (int y = 0; y < rows; y++)
                            {
                                Buffer.BlockCopy(band, y * size.Width + left, tile.Pixels, y * columns, columns);
                            }
                            ImageFileWriter.Save(Path.Combine(folder, string.Format("{0}_{1}.tif", tileRow, tileColumn)), tile);
                        }
                    }
                    for (int y = 0; next != null && y < rows; y += 2)
                    {
                        int below = Math.Min(y + 1, rows - 1);
                        for (int x = 0; x < half.Width; x++)
                        {
                            int right = Math.Min(2 * x + 1, size.Width - 1);
                            halfRow[x] = (byte)((band[y * size.Width + 2 * x] + band[y * size.Width + right]
                                + band[below * size.Width + 2 * x] + band[below * size.Width + right] + 2) / 4);
                        }
                        next.Write(halfRow, 0, half.Width);
                    }
                }
            }

            private static void ReadFully(Stream stream, byte[] buffer, int count)
            {
                int read = 0;
                while (read < count)
                {
                    int got = stream.Read(buffer, read, count - read);
                    if (got == 0)
                    {
                        throw new EndOfStreamException();
                    }
                    read += got;
                }
            }
        }
    }

    internal class StreamCanvas : ICanvas
    {
        protected readonly Stream Stream;

        public StreamCanvas(Stream stream, int width, int height)
        {
            Stream = stream;
            Width = width;
            Height = height;
            Stream.SetLength((long)width * height);
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        public void WriteRow(int x, int y, byte[] pixels, int offset, int count)
        {
            lock (Stream)
            {
                Stream.Position = (long)y * Width + x;
                Stream.Write(pixels, offset, count);
            }
        }

        public virtual void Close()
        {
            Stream.Close();
        }
    }
}
