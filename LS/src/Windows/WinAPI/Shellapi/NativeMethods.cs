/*
 * P/Invoke of SHGetFileInfo with ANSI marshalling: path characters with no ANSI mapping throw
 * instead of being best-fit replaced, and the results are written into the ref SHFILEINFO.
 */
using System;
using System.Runtime.InteropServices;
using de.BrileTia.Core.Windows.Shell32;

namespace de.BrileTia.Core.Windows.WinAPI.Shellapi {
	internal static class NativeMethods {
		// https://msdn.microsoft.com/en-us/library/windows/desktop/bb762179(v=vs.85).aspx
		[DllImport ("Shell32.dll", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false, EntryPoint = "SHGetFileInfo")]
		public static extern IntPtr SHGetFileInfo (string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, SHGFI uFlags);
	}
}
