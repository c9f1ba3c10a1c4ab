/*
 * Accent settings in sequential layout, passed as unmanaged data; the field order defines the
 * native layout.
 */
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Windows.WinAPI {
	[StructLayout(LayoutKind.Sequential)]
	public struct AccentPolicy {
		public AccentState AccentState;
		public int AccentFlags;
		public int GradientColor;
		public int AnimationId;
	}
}
