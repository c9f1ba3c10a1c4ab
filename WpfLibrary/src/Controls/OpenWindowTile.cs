/*
 * Turns a MahApps tile into a window launcher: a click calls OpenWindow, which passes this tile's
 * own storage, the window type and the show options to WindowOpenerEx.OpenWindowEX. The helper
 * reports the open state back through a callback that writes the read-only IsWindowOpen.
 */
using System;
using System.Windows;
using de.BrileTia.UI;
using de.BrileTia.UI.Controls;
using MahApps.Metro.Controls;

namespace de.BrileTia.Metro.Controls
{
    public class OpenWindowTile : Tile, IWindowOpener
    {
        public static readonly DependencyProperty IsWindowOpenProperty;

        public static readonly DependencyProperty ShowOptionsProperty = DependencyProperty.Register(nameof(ShowOptions), typeof(WindowShowOptions), typeof(OpenWindowTile), new PropertyMetadata(default(WindowShowOptions)));

        public static readonly DependencyProperty WindowTypeProperty = DependencyProperty.Register(nameof(WindowType), typeof(Type), typeof(OpenWindowTile));

        private static readonly DependencyPropertyKey IsWindowOpenPropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsWindowOpen), typeof(bool), typeof(OpenWindowTile), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Created once per tile and handed to every OpenWindowEX call, so whatever that helper
        /// keeps in it lasts across clicks.
        /// </summary>
        private readonly WindowOpenerEx.ElementStorage store;

        static OpenWindowTile()
        {
            // Set here rather than inline because the key field is declared after it.
            IsWindowOpenProperty = IsWindowOpenPropertyKey.DependencyProperty;
        }

        public OpenWindowTile()
        {
            store = new WindowOpenerEx.ElementStorage();
        }

        public bool IsWindowOpen
        {
            get => (bool)GetValue(IsWindowOpenProperty);
            protected set => SetValue(IsWindowOpenPropertyKey, value);
        }

        public WindowShowOptions ShowOptions
        {
            get => (WindowShowOptions)GetValue(ShowOptionsProperty);
            set => SetValue(ShowOptionsProperty, value);
        }

        public Type WindowType
        {
            get => (Type)GetValue(WindowTypeProperty);
            set => SetValue(WindowTypeProperty, value);
        }

        public Type GetWindowType() => WindowType;

        /// <summary>
        /// Explicit implementation, since this class cannot have both a public method and a public
        /// property named IsWindowOpen.
        /// </summary>
        bool IWindowOpener.IsWindowOpen() => IsWindowOpen;

        /// <summary>
        /// The lambda is the only path in this class by which IsWindowOpen changes.
        /// </summary>
        public IWindowAccess OpenWindow() => WindowOpenerEx.OpenWindowEX(store, WindowType, ShowOptions, true, b => IsWindowOpen = b);

        protected override void OnClick() => OpenWindow();
    }
}
