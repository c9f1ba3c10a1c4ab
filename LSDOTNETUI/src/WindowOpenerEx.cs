using System;
using System.Windows;
using de.BrileTia.Core;

namespace de.BrileTia.UI
{
    /// <summary>
    /// How an opened window is shown
    /// </summary>
    public enum WindowShowOptions
    {
        Show,
        ShowDialog
    }

    /// <summary>
    /// Access to an opened window
    /// </summary>
    public interface IWindowAccess
    {
        Window Window { get; }
    }

    /// <summary>
    /// An element that opens a window of a type
    /// </summary>
    public interface IWindowOpener
    {
        Type GetWindowType();

        bool IsWindowOpen();

        IWindowAccess OpenWindow();
    }

    public static class WindowOpenerEx
    {
        /// <summary>
        /// Holds the window that an element has opened
        /// </summary>
        public class ElementStorage : IWindowAccess
        {
            public Window Window { get; internal set; }
        }

        /// <summary>
        /// Opens the window of the type once; while it is open, it is brought to the front instead.
        /// </summary>
        public static IWindowAccess OpenWindowEX(ElementStorage storage, Type windowType, WindowShowOptions options, bool activateIfOpen, Action<bool> isOpenChanged)
        {
            // At most one window per storage: while one is open, no new window is created and the
            // same storage is returned.
            if (storage.Window != null)
            {
                if (activateIfOpen)
                    storage.Window.Activate();
                return storage;
            }

            var window = windowType.CreateInstance<Window>();
            // Stored before showing, so a call made while ShowDialog is blocking already sees the
            // window as open.
            storage.Window = window;
            window.Closed += (s, e) =>
            {
                // Cleared on close so the next call creates a fresh window.
                storage.Window = null;
                isOpenChanged?.Invoke(false);
            };
            isOpenChanged?.Invoke(true);
            // ShowDialog blocks until the window closes, so the returned storage then already
            // holds a null Window.
            if (options == WindowShowOptions.ShowDialog)
                window.ShowDialog();
            else
                window.Show();
            return storage;
        }
    }
}
