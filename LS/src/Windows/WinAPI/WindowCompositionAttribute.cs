/*
 * Selector for window composition data; only the accent-policy attribute is defined.
 */
namespace de.BrileTia.Core.Windows.WinAPI {
	public enum WindowCompositionAttribute {
		WCA_ACCENT_POLICY = 19
	}
}
