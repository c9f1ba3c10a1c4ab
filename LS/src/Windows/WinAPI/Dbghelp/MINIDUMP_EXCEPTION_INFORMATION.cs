/*
 * Native layout, packed to 4 bytes, of the exception details a minidump write can take through its
 * ExceptionParam pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Windows.WinAPI.Dbghelp {
	/// <summary>
	/// Package: DBGHELP
	/// </summary>
	[StructLayout (LayoutKind.Sequential, Pack = 4)]
	public struct MINIDUMP_EXCEPTION_INFORMATION {
		public uint ThreadId;
		public IntPtr ExceptionPointers;
		public int ClientPointers;
	}
}
