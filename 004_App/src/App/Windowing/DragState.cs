/*
 * Holds one drag gesture: a dragging flag, where it started, the latest point and an optional
 * target element. BeginDrag seeds both points, MoveDrag advances only the end, and EndDrag clears
 * the flag and target.
 */
using System.Windows;

namespace App.Windowing
{
    internal class DragState
    {
        // Drag state
        public bool IsDragging { get; private set; }
        public Point StartPosition { get; private set; }
        public Point EndPosition { get; private set; }
        public UIElement TargetElement { get; set; }

        public void BeginDrag(Point pos)
        {
            IsDragging = true;
            StartPosition = pos;
            EndPosition = pos;
        }

        public void MoveDrag(Point pos)
        {
            EndPosition = pos;
        }

        public void EndDrag()
        {
            // The start and end points are kept after the drag ends, so they can still be read
            // once it is over.
            IsDragging = false;
            TargetElement = null;
        }
    }
}
