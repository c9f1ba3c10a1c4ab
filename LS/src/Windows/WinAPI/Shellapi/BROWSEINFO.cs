/*
 * Sequential native layout of the folder-browse dialog parameters; lpszTitle is marshalled as a
 * string pointer and the other fields as raw handles and integers.
 */
using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Windows.WinAPI.Shellapi {
	[StructLayout (LayoutKind.Sequential)]
	internal struct BROWSEINFO {
		public IntPtr hwndOwner;
		public IntPtr pidlRoot;
		public IntPtr pszDisplayName;

		[MarshalAs (UnmanagedType.LPTStr)]
		public string lpszTitle;

		public UInt32 ulFlags;
		public IntPtr lpfn;
		public int lParam;
		public IntPtr iImage;
	}
}
