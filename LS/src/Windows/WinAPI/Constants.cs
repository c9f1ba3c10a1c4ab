/*
 * Shared Win32 constants; MAX_PATH sizes the SHFILEINFO display-name buffer.
 */
namespace de.BrileTia.Core.Windows.WinAPI {
	public static class Constants {
		public const int MAX_PATH = 260;
	}
}
