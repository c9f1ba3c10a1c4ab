/*
 * P/Invoke declaration that writes a process minidump through Dbghelp.dll. The exception,
 * user-stream and callback arguments are passed as raw pointers, and a false result reports
 * failure.
 */
using System;
using System.Runtime.InteropServices;

namespace de.BrileTia.Core.Windows.WinAPI.Dbghelp {
	internal static class NativeMethods {
		public const int MINIDUMP_TYPE_MiniDumpWithFullMemory = 0x00000002;

		/// <remarks>
		/// http://msdn.microsoft.com/en-us/library/ms680519(VS.85).aspx
		/// </remarks>
		[DllImport ("Dbghelp.dll", EntryPoint = "MiniDumpWriteDump")]
		public static extern bool MiniDumpWriteDump ([In] IntPtr hProcess, [In] Int32 ProcessId, [In] IntPtr hFile, [In] Int32 DumpType, [In] IntPtr ExceptionParam, [In] IntPtr UserStreamParam, [In] IntPtr CallbackParam);
	}
}
