/*
 * Native file-information record filled by SHGetFileInfo; its two strings are inline fixed-size
 * character buffers of MAX_PATH and 80 characters, not pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Windows.WinAPI.Shellapi {
	[StructLayout (LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal struct SHFILEINFO {
		public IntPtr hIcon;
		public int iIcon;
		public uint dwAttributes;

		[MarshalAs (UnmanagedType.ByValTStr, SizeConst = Constants.MAX_PATH)]
		public string szDisplayName;

		[MarshalAs (UnmanagedType.ByValTStr, SizeConst = 80)]
		public string szTypeName;
	}
}
