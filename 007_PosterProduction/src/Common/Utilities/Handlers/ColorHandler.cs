using System;
using System.Windows.Media;

namespace Common.Utilities.Handlers
{
    public static class ColorHandler
    {
        /// <summary>
        /// The brush colour as a System.Drawing colour with the given alpha.
        /// </summary>
        public static System.Drawing.Color SolidColorBrush2DrawingColor(this SolidColorBrush brush, byte alpha)
        {
            return System.Drawing.Color.FromArgb(alpha, brush.Color.R, brush.Color.G, brush.Color.B);
        }

        /// <summary>
        /// How far a pixel is from the reference colour: the largest difference of red, green,
        /// blue and alpha (the pixel's alpha against the reference's), from 0 (same) to 255.
        /// A pixel matches when the result is within the layer's tolerance.
        /// </summary>
        public static int ToleranceCalculation(System.Drawing.Color color, System.Drawing.Color reference, byte alpha)
        {
            return Math.Max(Math.Max(Math.Abs(color.R - reference.R), Math.Abs(color.G - reference.G)),
                Math.Max(Math.Abs(color.B - reference.B), Math.Abs(alpha - reference.A)));
        }
    }
}
