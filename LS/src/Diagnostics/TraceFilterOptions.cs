/*
 * Bit flags naming the message kinds that TraceHelper.Filter lets through.
 */
using System;

namespace de.BrileTia.Core.Diagnostics {
	[Flags]
	public enum TraceFilterOptions {
		None = 0,
		Normal = 1,
		Information = 2,
		Warning = 4,
		Error = 8,
		All = Normal | Information | Warning | Error
	}
}
