/*
 * Bit flags choosing which bracketed parts TraceHelper puts in front of a trace line; DisableTrace
 * (zero) stops the checked writes.
 */
using System;

namespace de.BrileTia.Core.Diagnostics {
	[Flags]
	public enum TraceHelperOptions {
		DisableTrace = 0,
		IncludeCallingMemberName = 1,
		IncludeDate = 2,
		IncludeTimeOffset = 4,
		IncludeUniqueID = 8,
		IncludeCallerName = 16,
		All = IncludeCallingMemberName | IncludeDate | IncludeTimeOffset | IncludeUniqueID | IncludeCallerName
	}
}
