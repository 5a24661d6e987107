/*
 * Plain mutable settings with no checks or defaults beyond the zero values the language gives:
 * tile size, grid columns and rows, overlap per axis, and sparseness.
 */
using System.Drawing;
using Rendario.Common;
using Rendario.Stitching.Algorithms;
using Rendario.Stitching.Types;

namespace Rendario.Stitching.PerformanceTester
{
	public class TestParams
	{
		public Size TileSize { get; set; }
		public int NumberOfColumns { get; set; }
		public int NumberOfRows { get; set; }
		public int OverlapPercentageX { get; set; }
		public int OverlapPercentageY { get; set; }
		public bool IsSparse { get; set; }
		/// <summary>
		/// Nothing here ties this value to IsSparse; each property is set independently.
		/// </summary>
		public double Sparseness { get; set; }
	}
}
