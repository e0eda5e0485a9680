/*
 * Imitates mouse input in WPF without a real device. It hit-tests a visual, calls the target's On*
 * handler methods by reflection, and raises the matching routed events. Static fields keep the
 * last position, last target and three button states across every call. SimulateMouse compares
 * each request with them, so it sends enter/leave and move only on change, and down or up only
 * when a button flips. SimulateMouse runs on the target's dispatcher, while the drag helpers run
 * on the caller's thread. A left release on a Button also runs its command or raises Click.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using App.Windowing;
using System.Reflection;

namespace LibSPMonitor
{
    public class MouseSimulator
    {
        /// <summary>
        /// (-1,-1) makes the first call differ from any real position, and ResetState restores it.
        /// </summary>
        static Point lastMousePosition = new Point(-1, -1);
        static UIElement lastMouseTarget = null;
        /// <summary>
        /// These flags say which buttons were last reported down; requested states are compared
        /// against them to find transitions.
        /// </summary>
        static bool leftButtonState = false;
        static bool rightButtonState = false;
        static bool middleButtonState = false;

        // ================================
        // 底层鼠标事件模拟
        // ================================
        public static void SimulateMouse(Visual target, Point pos, bool left_press, bool mid_press, bool right_press)
        {
            if (target == null) return;
            // Invoke blocks until the work has run on the target's UI thread at Render priority,
            // which hit testing and raising events require.
            target.Dispatcher.Invoke(new Action(() =>
            {
                UIElement element = GetElementAtPoint(target, pos);
                if (element == null) return;
                // Events go to the visual parent of the hit element. When nothing is hit, the
                // target itself is returned, and a window root has no parent, so the call does
                // nothing.
                element = System.Windows.Media.VisualTreeHelper.GetParent(element) as UIElement;
                if (element == null)
                    return;
                // Enter and leave are settled before the move, while lastMouseTarget still names
                // the previous element.
                HandleMouseEnterLeave(element, pos);
                if (pos != lastMousePosition || lastMouseTarget != element)
                    HandleMouseMove(element, pos);
                // A down is sent only on a change of state. Calls with left true, true, false
                // produce one down, nothing, then one up.
                if (left_press && !leftButtonState)
                    SimulateMouseDown(element, pos, MouseButton.Left);
                else if (!left_press && leftButtonState)
                    SimulateMouseUp(element, pos, MouseButton.Left);

                if (mid_press && !middleButtonState)
                    SimulateMouseDown(element, pos, MouseButton.Middle);
                else if (!mid_press && middleButtonState)
                    SimulateMouseUp(element, pos, MouseButton.Middle);

                if (right_press && !rightButtonState)
                    SimulateMouseDown(element, pos, MouseButton.Right);
                else if (!right_press && rightButtonState)
                    SimulateMouseUp(element, pos, MouseButton.Right);
                // The state is saved last, so the next call compares against this one.
                lastMousePosition = pos;
                lastMouseTarget = element;
            }), System.Windows.Threading.DispatcherPriority.Render);
        }

        /// <summary>
        /// The hit test uses coordinates relative to the given element. If nothing is hit, or the
        /// hit is a Visual that isn't a UIElement, the element itself is returned. Visuals that
        /// aren't UIElements give null.
        /// </summary>
        static UIElement GetElementAtPoint(Visual window, Point pos)
        {
            if (window is UIElement element)
            {
                HitTestResult result = System.Windows.Media.VisualTreeHelper.HitTest(element, pos);
                if (result != null && result.VisualHit is UIElement hitElement)
                {
                    return hitElement;
                }
                return element;
            }
            return null;
        }
        static void HandleMouseEnterLeave(UIElement target, Point pos)
        {
            // When the target changes, the old element gets a leave event with the old position. A
            // null last target, as on the first call or after ResetState, gives only an enter.
            if (lastMouseTarget != null && lastMouseTarget != target)
            {
                RaiseEvent(lastMouseTarget, "OnMouseLeave", CreateMouseEventArgs(Mouse.MouseLeaveEvent, lastMouseTarget, lastMousePosition));
            }

            if (lastMouseTarget != target)
            {
                RaiseEvent(target, "OnMouseEnter", CreateMouseEventArgs(Mouse.MouseEnterEvent, target, pos));
            }
        }

        static void HandleMouseMove(UIElement target, Point pos)
        {
            // This repeats SimulateMouse's check, so the drag helpers also skip moves that are
            // unchanged.
            if (pos != lastMousePosition || lastMouseTarget != target)
            {
                MouseEventArgs moveArgs = CreateMouseEventArgs(Mouse.MouseMoveEvent, target, pos);
                RaiseEvent(target, "OnMouseMove", moveArgs);
            }
        }

        private static void SimulateMouseDown(UIElement target, Point position, MouseButton button)
        {
            MouseButtonEventArgs downArgs = CreateMouseButtonEventArgs(Mouse.MouseDownEvent, target, position, button);
            // The button is marked down before its events are raised.
            SetButtonState(button, true);

            // Left and right get their specific preview and bubble events first, then the generic
            // pair. Middle gets only the generic pair.
            if (button == MouseButton.Left)
            {
                RaiseEvent(target, "OnPreviewMouseLeftButtonDown", CreateMouseButtonEventArgs(UIElement.PreviewMouseLeftButtonDownEvent, target, position, button));
                RaiseEvent(target, "OnMouseLeftButtonDown", CreateMouseButtonEventArgs(UIElement.MouseLeftButtonDownEvent, target, position, button));
            }
            else if (button == MouseButton.Right)
            {
                RaiseEvent(target, "OnPreviewMouseRightButtonDown", CreateMouseButtonEventArgs(UIElement.PreviewMouseRightButtonDownEvent, target, position, button));
                RaiseEvent(target, "OnMouseRightButtonDown", CreateMouseButtonEventArgs(UIElement.MouseRightButtonDownEvent, target, position, button));
            }

            RaiseEvent(target, "OnPreviewMouseDown", CreateMouseButtonEventArgs(Mouse.PreviewMouseDownEvent, target, position, button));
            RaiseEvent(target, "OnMouseDown", downArgs);
        }

        private static void SimulateMouseUp(UIElement target, Point position, MouseButton button)
        {
            MouseButtonEventArgs upArgs = CreateMouseButtonEventArgs(Mouse.MouseUpEvent, target, position, button);
            // Release raises the generic pair first and the button-specific events after, the
            // reverse of the press order.
            RaiseEvent(target, "OnPreviewMouseUp", CreateMouseButtonEventArgs(Mouse.PreviewMouseUpEvent, target, position, button));
            RaiseEvent(target, "OnMouseUp", upArgs);
            if (button == MouseButton.Left)
            {
                // This applies only when the target itself is a Button. If its command can't
                // execute, or there is none, Click is raised instead.
                if (target is Button btn)
                {
                    // 检查绑定的命令
                    var command = btn.Command;
                    if (command != null && command.CanExecute(btn.CommandParameter))
                    {
                        command.Execute(btn.CommandParameter);
                    }
                    else
                    {
                        // 如果没有命令，手动触发 Click 事件
                        btn.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                    }
                }
                RaiseEvent(target, "OnPreviewMouseLeftButtonUp", CreateMouseButtonEventArgs(UIElement.PreviewMouseLeftButtonUpEvent, target, position, button));
                RaiseEvent(target, "OnMouseLeftButtonUp", CreateMouseButtonEventArgs(UIElement.MouseLeftButtonUpEvent, target, position, button));
            }
            else if (button == MouseButton.Right)
            {
                RaiseEvent(target, "OnPreviewMouseRightButtonUp", CreateMouseButtonEventArgs(UIElement.PreviewMouseRightButtonUpEvent, target, position, button));
                RaiseEvent(target, "OnMouseRightButtonUp", CreateMouseButtonEventArgs(UIElement.MouseRightButtonUpEvent, target, position, button));
            }

            // The button is cleared only after every release event has been raised.
            SetButtonState(button, false);
        }
        private static void SetButtonState(MouseButton button, bool state)
        {
            // Buttons other than left, right and middle are not tracked.
            switch (button)
            {
                case MouseButton.Left:
                    leftButtonState = state;
                    break;
                case MouseButton.Right:
                    rightButtonState = state;
                    break;
                case MouseButton.Middle:
                    middleButtonState = state;
                    break;
            }
        }

        static MouseEventArgs CreateMouseEventArgs(RoutedEvent routedEvent, UIElement target, Point position)
        {
            // The timestamp comes from Environment.TickCount, and the device is always the primary
            // mouse.
            var args = new MouseEventArgs(Mouse.PrimaryDevice, Environment.TickCount)
            {
                RoutedEvent = routedEvent
            };
            typeof(RoutedEventArgs).GetProperty("Source")?.SetValue(args, target);
            return args;
        }

        static MouseButtonEventArgs CreateMouseButtonEventArgs(RoutedEvent routedEvent, UIElement target, Point position, MouseButton button)
        {
            var args = new MouseButtonEventArgs(Mouse.PrimaryDevice, Environment.TickCount, button)
            {
                RoutedEvent = routedEvent
            };
            typeof(RoutedEventArgs).GetProperty("Source")?.SetValue(args, target);
            return args;
        }

        /// <summary>
        /// This tries to run the element's own handler method by name, then raises the routed event
        /// as well. Any failure along the way falls back to a single plain RaiseEvent, and errors
        /// from that are ignored.
        /// </summary>
        static void RaiseEvent(UIElement target, string methodName, RoutedEventArgs args)
        {
            if (target == null || args == null) return;
            try
            {
                PropertyInfo sourceProp = typeof(RoutedEventArgs).GetProperty("Source",
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                if (sourceProp != null && sourceProp.CanWrite)
                {
                    sourceProp.SetValue(args, target);
                }
                // GetMethod on the runtime type finds public and protected inherited instance
                // methods. An overloaded name throws an ambiguity error, which leads to the catch.
                MethodInfo m = target.GetType().GetMethod(methodName,
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Instance);
                if (m != null)
                {
                    m.Invoke(target, new object[] { args });
                }
                else
                {
                    // This walk up the base types can also reach private methods declared on an
                    // ancestor, which the first lookup can't see.
                    Type currentType = target.GetType();
                    while (currentType != null && m == null)
                    {
                        m = currentType.GetMethod(methodName,
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.NonPublic |
                            System.Reflection.BindingFlags.Instance);
                        if (m != null)
                        {
                            m.Invoke(target, new object[] { args });
                            break;
                        }
                        currentType = currentType.BaseType;
                    }
                }
                // This runs even after the handler was invoked by reflection, so listeners on the
                // routed event are notified too.
                target.RaiseEvent(args);
            }
            catch (Exception)
            {
                // 回退到标准RaiseEvent
                try
                {
                    target.RaiseEvent(args);
                }
                catch { }
            }
        }


        // ================================
        // 公开静态方法 - 用户调用
        // ================================
        public static void ResetState()
        {
            // Held buttons are forgotten without an up being raised, and the next call starts as
            // if the pointer had just entered.
            lastMousePosition = new Point(-1, -1);
            lastMouseTarget = null;
            leftButtonState = false;
            rightButtonState = false;
            middleButtonState = false;
        }


        public static void SimulateMouseMove(Visual target, Point pos)
        {
            // Every button is requested up, so this also releases any button still marked down.
            // For example, a move right after SimulateLeftClick raises the left up.
            SimulateMouse(target, pos, false, false, false);
        }

        public static void SimulateLeftClick(Visual target, Point pos)
        {
            // This only presses the left button; the release comes with the next SimulateMouse
            // call that passes false for left.
            SimulateMouse(target, pos, true, false, false);
        }

        public static void SimulateRightClick(Visual target, Point pos)
        {
            SimulateMouse(target, pos, false, false, true);
        }
        public static void SimulateDragStart(Visual target, Point startPos, MouseButton button = MouseButton.Left)
        {
            // The drag helpers neither switch dispatchers nor step up to the parent. They act on
            // the hit element directly, so they must be called on the target's UI thread.
            if (target == null) return;

            var element = GetElementAtPoint(target, startPos);
            if (element == null) return;

            HandleMouseEnterLeave(element, startPos);
            HandleMouseMove(element, startPos);
            // This sets the shared button state, so a later SimulateMouse call sees the button as
            // already down.
            SimulateMouseDown(element, startPos, button);

            lastMousePosition = startPos;
            lastMouseTarget = element;
        }

        public static void SimulateDragMove(Visual target, Point pos)
        {
            if (target == null) return;

            var element = GetElementAtPoint(target, pos);
            if (element == null) return;

            // Only enter/leave and move are raised here; button states are left alone.
            HandleMouseEnterLeave(element, pos);
            HandleMouseMove(element, pos);

            lastMousePosition = pos;
            lastMouseTarget = element;
        }

        public static void SimulateDragEnd(Visual target, Point endPos, MouseButton button = MouseButton.Left)
        {
            if (target == null) return;

            var element = GetElementAtPoint(target, endPos);
            if (element == null) return;

            HandleMouseEnterLeave(element, endPos);
            HandleMouseMove(element, endPos);
            // This always raises the up, even if no matching down was recorded.
            SimulateMouseUp(element, endPos, button);

            lastMousePosition = endPos;
            lastMouseTarget = element;
        }

        public static void SimulateDrag(Visual target, Point startPos, Point endPos, int steps = 10)
        {
            // Start and end always use the left button.
            SimulateDragStart(target, startPos);

            for (int i = 1; i <= steps; i++)
            {
                // With start (0,0), end (100,50) and 10 steps, step 1 gives (10,5) and step 10
                // lands exactly on (100,50). A step count of 0 or less skips the loop.
                double ratio = (double)i / steps;
                Point intermediatePos = new Point(
                    startPos.X + (endPos.X - startPos.X) * ratio,
                    startPos.Y + (endPos.Y - startPos.Y) * ratio
                );
                SimulateDragMove(target, intermediatePos);
                // The 5 ms pause blocks the calling thread, so a full drag takes at least 5 ms per
                // step.
                Thread.Sleep(5);
            }

            SimulateDragEnd(target, endPos);
        }
    }
}
