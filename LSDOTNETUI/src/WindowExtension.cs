/*
 * Places WPF windows using screen coordinates from Windows Forms, which are in device pixels.
 * FromDevice converts them into WPF's device-independent units through the window's composition
 * target before Left and Top are assigned.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Screen = System.Windows.Forms.Screen;

namespace de.BrileTia.UI
{
    public static class WindowExtension
    {
        /// <summary>
        /// Centres the window on the mouse cursor
        /// </summary>
        public static void CenterWindowOnCursor(this Window window)
        {
            var cursor = System.Windows.Forms.Cursor.Position;
            // For example, at 150% scaling a cursor at device point (300,150) becomes (200,100),
            // and a window 400 units wide then gets Left = 0.
            Point position = window.FromDevice(new Point(cursor.X, cursor.Y));
            window.Left = position.X - window.ActualWidth / 2;
            window.Top = position.Y - window.ActualHeight / 2;
        }

        /// <summary>
        /// Moves the window so that it lies wholly inside the working area of its screen
        /// </summary>
        public static void MoveEverytingOnScreen(this Window window)
        {
            var area = Screen.FromHandle(new WindowInteropHelper(window).Handle).WorkingArea;
            Point topLeft = window.FromDevice(new Point(area.Left, area.Top));
            Point bottomRight = window.FromDevice(new Point(area.Right, area.Bottom));
            // Min keeps the right edge inside the area and Max keeps the left edge inside. If the
            // window is wider than the area, Max wins and the left edges line up.
            window.Left = Math.Max(topLeft.X, Math.Min(window.Left, bottomRight.X - window.ActualWidth));
            window.Top = Math.Max(topLeft.Y, Math.Min(window.Top, bottomRight.Y - window.ActualHeight));
        }

        private static Point FromDevice(this Window window, Point point)
        {
            // Before the window has a presentation source, for example before it is first shown,
            // the point is returned unchanged in device pixels.
            var target = PresentationSource.FromVisual(window)?.CompositionTarget;
            return target == null ? point : target.TransformFromDevice.Transform(point);
        }
    }
}
