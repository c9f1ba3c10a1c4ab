/*
 * Flag values for creating a symbolic link; DIRECTORY marks a directory target.
 */
namespace de.BrileTia.Core.Windows.WinAPI.Kernel32.Winbase {
	internal enum SymbolicLinkFlags {
		SYMBOLIC_LINK_FLAG_NONE = 0x0,
		SYMBOLIC_LINK_FLAG_DIRECTORY = 0x1
	}
}
