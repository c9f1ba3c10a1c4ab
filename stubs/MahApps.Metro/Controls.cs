// Stand-in for MahApps.Metro, which no package registry here serves:
// only the members that the WPF library uses, built on WPF's own controls.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A busy sign: an indeterminate progress bar.
    /// </summary>
    public class ProgressRing : ProgressBar
    {
        /// <summary>
        /// In MahApps, ProgressRing is a Control, not a ProgressBar.
        /// </summary>
        public ProgressRing()
        {
            IsIndeterminate = true;
        }
    }

    /// <summary>
    /// A tile: a button.
    /// </summary>
    public class Tile : Button
    {
    }

    /// <summary>
    /// The side a flyout opens on.
    /// </summary>
    public enum Position
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
