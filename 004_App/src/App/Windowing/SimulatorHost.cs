/*
 * Wires a WindowPointMapper and a MouseInjector around one shared DragState, and turns raw screen
 * input into pointer events for an attached WPF window. Attach hands the window to both helpers
 * and Detach hands them null. Inject maps the coordinates first and then forwards the point with a
 * pressed flag.
 */
using System;
using System.Windows;

namespace App.Windowing
{
    class SimulatorHost
    {
        private readonly WindowPointMapper pointMapper;
        private readonly MouseInjector mouseInjector;
        private readonly DragState dragState;
        /// <summary>
        /// The screen size goes only to the mapper; 600 by 1024 is used when the caller gives none.
        /// </summary>
        public SimulatorHost(int screenW = 600, int screenH = 1024)
        {
            pointMapper = new WindowPointMapper(screenW, screenH);
            dragState = new DragState();
            mouseInjector = new MouseInjector(dragState);
        }
        public void Attach(Window window)
        {
            // A null window is refused here, while Detach is the way to pass null to both helpers.
            if (window == null) throw new ArgumentNullException(nameof(window));
            mouseInjector.SetHostWindow(window);
            pointMapper.SetWindow(window);
        }
        public void Detach()
        {
            mouseInjector.SetHostWindow(null);
            pointMapper.SetWindow(null);
        }
        public void Inject(int screen_x, int screen_y, int type)
        {
            // Any nonzero type counts as pressed: 0 means up, and 1 or 2 both mean down.
            bool isdown = type != 0;
            Point trans_pos = pointMapper.ToPoint(screen_x, screen_y);
            mouseInjector.OnPointerInput(trans_pos, isdown);
        }
    }
}
