// Stand-in for the stitching library's tile set types (Rendario.Stitching.Types), which are not in
// this repository: a grid of tiles, each with its image file and its position.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Rendario.Stitching.Types
{
    public class TileSet
    {
        private TileSet(int rows, int columns, Size tileSize, string folder, string fileNamePattern)
        {
            Rows = rows;
            Columns = columns;
            TileSize = tileSize;
            TileImageFolder = folder;
            Tiles = new Tiles(rows, columns);
            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    string path = folder == null ? null : Path.Combine(folder, string.Format(fileNamePattern, row, column));
                    Tiles.Add(new Tile(row, column, tileSize, path));
                }
            }
        }

        public static TileSet CreateFilledTileSet(int rows, int columns, Size tileSize)
        {
            return new TileSet(rows, columns, tileSize, null, null);
        }

        /// <summary>
        /// The pattern gets the row as {0} and the column as {1}.
        /// </summary>
        public static TileSet CreateFilledTileSet(int rows, int columns, Size tileSize, string folder, string fileNamePattern)
        {
            return new TileSet(rows, columns, tileSize, folder, fileNamePattern);
        }

        public int Rows { get; private set; }
        public int Columns { get; private set; }
        public Size TileSize { get; private set; }

        /// <summary>
        /// Overlap of neighbouring tiles as a fraction of the tile size.
        /// </summary>
        public double OverlapX { get; set; }
        public double OverlapY { get; set; }

        public Tiles Tiles { get; private set; }

        /// <summary>
        /// The folder of the tile files; null for a set without files.
        /// </summary>
        public string TileImageFolder { get; private set; }

        public bool HasTile(int row, int column)
        {
            return Tiles[row, column] != null;
        }

        /// <summary>
        /// The area that the tiles cover at their positions (calculated where set).
        /// </summary>
        public Rectangle GetCover()
        {
            Rectangle cover = Rectangle.Empty;
            foreach (Tile tile in Tiles)
            {
                cover = cover.IsEmpty ? tile.Bounds : Rectangle.Union(cover, tile.Bounds);
            }
            return cover;
        }
    }

    /// <summary>
    /// The tiles of a set, enumerated row by row; a removed tile leaves its grid cell empty.
    /// </summary>
    public class Tiles : IEnumerable<Tile>
    {
        private readonly Tile[,] _grid;

        internal Tiles(int rows, int columns)
        {
            _grid = new Tile[Math.Max(rows, 0), Math.Max(columns, 0)];
        }

        public int Count { get; private set; }

        /// <summary>
        /// The tile at the cell, or null where there is none.
        /// </summary>
        public Tile this[int row, int column]
        {
            get { return _grid[row, column]; }
        }

        public Tile FirstTile
        {
            get
            {
                foreach (Tile tile in this)
                {
                    return tile;
                }
                return null;
            }
        }

        internal void Add(Tile tile)
        {
            _grid[tile.Row, tile.Column] = tile;
            Count++;
        }

        public void RemoveAt(int row, int column)
        {
            if (_grid[row, column] != null)
            {
                _grid[row, column] = null;
                Count--;
            }
        }

        public IEnumerator<Tile> GetEnumerator()
        {
            foreach (Tile tile in _grid)
            {
                if (tile != null)
                {
                    yield return tile;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Tile
    {
        internal Tile(int row, int column, Size size, string imageFileFullPath)
        {
            Row = row;
            Column = column;
            Size = size;
            ImageFileFullPath = imageFileFullPath;
            PositioningDetails = new PositioningDetails();
        }

        public int Row { get; private set; }
        public int Column { get; private set; }
        public Size Size { get; private set; }
        public string ImageFileFullPath { get; private set; }
        public PositioningDetails PositioningDetails { get; private set; }

        /// <summary>
        /// The tile's pixels at its position, rounded to whole pixels.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                PointF position = PositioningDetails.Position;
                return new Rectangle((int)Math.Round(position.X), (int)Math.Round(position.Y), Size.Width, Size.Height);
            }
        }
    }

    public class PositioningDetails
    {
        /// <summary>
        /// The grid position from tile size and overlap, before alignment.
        /// </summary>
        public PointF UnalignedPosition { get; set; }

        public PointF CalculatedPosition { get; private set; }
        public bool IsCalculated { get; private set; }

        /// <summary>
        /// The calculated position where one is set, else the unaligned one.
        /// </summary>
        public PointF Position
        {
            get { return IsCalculated ? CalculatedPosition : UnalignedPosition; }
        }

        /// <summary>
        /// This stand-in keeps no reliability flag.
        /// </summary>
        public void SetToCalculated(PointF position, bool isReliable)
        {
            CalculatedPosition = position;
            IsCalculated = true;
        }
    }
}
