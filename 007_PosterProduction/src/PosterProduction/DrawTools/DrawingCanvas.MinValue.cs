/*
 * Holds the smallest width or height, in canvas units, that resize dragging allows.
 */
using System.Windows;

namespace PosterProduction.DrawTools
{
    public partial class DrawingCanvas
    {
        private int minValue = 10;


    }
}
