namespace de.BrileTia.Core.Windows.WinAPI {
	/// <summary>
	/// Members have explicit numbers; keep them as they are, because the integer values are what
	/// carry meaning.
	/// </summary>
	public enum AccentState {
		Disabled = 0, // enable a disable state
		Gradient = 1, // enable a gradient state
		TransparentGradient = 2, // enable a transparent gradient state
		Blurbehind = 3, // enable a blur
		InvaludState = 4 //different value stops windows style from being set
	}
}
