using System.Windows;
using LibSPMonitor;

namespace App.Windowing
{
    /// <summary>
    /// Turns the panel's touches into left-button mouse input on the host window: a touch down
    /// starts a drag (press), further downs move it with the button held, the touch up ends it
    /// (release). A release with no press before it is dropped. MouseSimulator dispatches to the
    /// window's UI thread, so this may be called from the panel's thread.
    /// </summary>
    internal class MouseInjector
    {
        private readonly DragState dragState;
        private Window hostWindow;

        public MouseInjector(DragState dragState)
        {
            this.dragState = dragState;
        }

        public void SetHostWindow(Window window)
        {
            hostWindow = window;
            dragState.EndDrag();
            MouseSimulator.ResetState();
        }

        public void OnPointerInput(Point pos, bool down)
        {
            Window window = hostWindow;
            if (window == null) return;
            if (down)
            {
                if (dragState.IsDragging) dragState.MoveDrag(pos);
                else dragState.BeginDrag(pos);
            }
            else
            {
                if (!dragState.IsDragging) return;
                dragState.MoveDrag(pos);
                dragState.EndDrag();
            }
            MouseSimulator.SimulateMouse(window, pos, down, false, false);
        }
    }
}
