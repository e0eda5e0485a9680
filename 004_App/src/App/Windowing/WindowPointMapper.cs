/*
 * Holds an origin pair and a WPF window set after construction, and turns integer coordinate pairs
 * into WPF Point values.
 */
using System.Windows;

namespace App.Windowing
{
    internal class WindowPointMapper
    {
        private readonly int originX;
        private readonly int originY;
        private Window window;

        public WindowPointMapper(int x, int y)
        {
            originX = x;
            originY = y;
        }

        public void SetWindow(Window x)
        {
            window = x;
        }

        /// <summary>
        /// Builds the Point directly from x and y, so ToPoint(3, 4) yields (3, 4).
        /// </summary>
        public Point ToPoint(int x, int y)
        {
            return new Point(x, y);
        }
    }
}
