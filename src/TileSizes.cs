/*
 * Fixed tile sizes offered as presets. Each one doubles both the width and the height of the
 * previous one, so all share the 512 by 442 aspect ratio.
 */
using System.Drawing;

namespace Rendario.Stitching.PerformanceTester
{
    public static class TileSizes
    {
        public static readonly Size Preset512 = new Size(512, 442);
        public static readonly Size Preset1024 = new Size(1024, 884);
        public static readonly Size Preset2048 = new Size(2048, 1768);
        public static readonly Size Preset4096 = new Size(4096, 3536);
        public static readonly Size Preset8192 = new Size(8192, 7072);

        /// <summary>
        /// Listed from smallest to largest.
        /// </summary>
        public static readonly Size[] Presets = new[] { Preset512, Preset1024, Preset2048, Preset4096, Preset8192 };
    }
}
