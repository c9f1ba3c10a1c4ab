namespace de.BrileTia.Core.Windows.WinAPI {
	public enum AccentState {
		Disabled = 1, // enable a disable state
		Gradient = 0, // default display state
		TransparentGradient = 2, // enable a transparent gradient state
		Blurbehind = 3, // enable a blur
		InvaludState = 4 //different value stops windows style from being set
	}
}
