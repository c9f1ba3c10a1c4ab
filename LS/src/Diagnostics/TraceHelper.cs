/*
 * Writes indented enter, exit and message lines through System.Diagnostics.Trace, tracking nested
 * calls per member, thread and task. Enter derives a key from the calling member name, managed
 * thread ID and current task ID. It stores a TraceInfo for that key in a shared static dictionary,
 * chaining any entry already there as Outer, and raises the global indent. ExitReturn pops that
 * entry, restores the outer one, writes its line and lowers the indent. The message methods look
 * up the open entry for the same key to reuse its indent level, ID and elapsed time. An instance
 * used in a using block calls Enter on construction and ExitReturn on Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace de.BrileTia.Core.Diagnostics {
	/// <summary>
	/// Biwriten Logger
	/// </summary>
	public class TraceHelper : IDisposable {
		/// <summary>
		/// Captured at construction so that Dispose exits under the same name, and therefore the
		/// same key, as the Enter.
		/// </summary>
		private readonly string callingMemberName;

		/// <summary>
		/// Sentinel type meaning "no return value", so that a real null return can still be traced
		/// as null.
		/// </summary>
		private class NoValue { }

		/// <summary>
		/// TraceHelper für einen Context erstellen, dass für ein Clean-up für den Enter / Exit Trace zuständig ist.
		/// </summary>
		public TraceHelper([CallerMemberName]string callingMemberName = ""){
			this.callingMemberName = callingMemberName;
			Enter(callingMemberName);
		}

		/// <summary>
		/// TraceHelper für einen Context erstellen, dass für ein Clean-up für den Enter / Exit Trace zuständig ist.
		/// </summary>
		public TraceHelper(Dictionary<string, object> parameters, [CallerMemberName]string callingMemberName = ""){
			this.callingMemberName = callingMemberName;
			// A null dictionary leaves the parameter part out of the Entering line.
			Enter(parameters, callingMemberName);
		}

		/// <summary>
		/// TraceHelper für einen Context erstellen, dass für ein Clean-up für den Enter / Exit Trace zuständig ist.
		/// </summary>
		public TraceHelper(object[] parameters, [CallerMemberName]string callingMemberName = ""){
			this.callingMemberName = callingMemberName;
			// Array parameters are turned into position-keyed entries by the static Enter
			// overload.
			Enter(parameters, callingMemberName);
		}

		/// <summary>
		/// One open Enter: the indent level after Trace.Indent, the time the Entering line was
		/// prepared, its key, and the entry it shadowed for the same key (Outer), which together
		/// form a stack per key.
		/// </summary>
		private class TraceInfo {
			public int IndentLevel;
			public DateTime EnterTime;
			public uint UniqeID;
			public TraceInfo Outer;
		}

		/// <summary>
		/// Guards Trace.IndentLevel, which is shared by all threads, while it is raised or
		/// temporarily replaced.
		/// </summary>
		private static readonly object indentLockObject = new object();

		/// <summary>
		/// Holds the innermost open TraceInfo for each key; the enclosing entries hang off it
		/// through Outer.
		/// </summary>
		private static ConcurrentDictionary<uint, TraceInfo> traceInfos = new ConcurrentDictionary<uint, TraceInfo>();

		/// <summary>
		/// Prefix options for the Entering and Exiting lines; DisableTrace turns Enter and
		/// ExitReturn into no-ops.
		/// </summary>
		public static TraceHelperOptions EnterExitTraceOptions { get; set; } = TraceHelperOptions.All;

		/// <summary>
		/// Gibt an, ob eine return value übergeben wurde.
		/// </summary>
		public bool HasReturnValue {
			get {
				// Any value other than a NoValue instance counts as a return value, null included.
				return !(ReturnValue is NoValue);
			}
		}

		/// <summary>
		/// A message is written only if all of its kind bits are set here; e.g. Warning | Error
		/// suppresses the Entering and Exiting lines, which are Normal.
		/// </summary>
		public static TraceFilterOptions Filter { get; set; } = TraceFilterOptions.All;
		
		/// <summary>
		/// Prefix options for the overloads that take no options argument; DisableTrace makes those
		/// overloads return early.
		/// </summary>
		public static TraceHelperOptions NormalTraceOptions { get; set; } = TraceHelperOptions.IncludeTimeOffset | TraceHelperOptions.IncludeUniqueID;

		/// <summary>
		/// Starts as the NoValue sentinel, so Dispose writes no Return part unless a value has been
		/// assigned.
		/// </summary>
		public object ReturnValue { get; set; } = new NoValue();

		/// <summary>
		/// Einstiegs-Trace Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void Enter(object[] parameter, [CallerMemberName]string callingMemberName = "") {
			Dictionary<string, object> paramObj = null;
			if (parameter != null) {
				paramObj = new Dictionary<string, object>();
				for (int i = 0; i < parameter.Length; i++) {
					// E.g. { 5, "x" } traces as '0: 5 (System.Int32); 1: x (System.String)'.
					paramObj.Add(i.ToString(), parameter[i]);
				}
			}

			Enter(paramObj, callingMemberName);
		}

		/// <summary>
		/// Einstiegs-Trace Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void Enter(Dictionary<string, object> parameter, [CallerMemberName]string callingMemberName = "") {
			// This is an exact comparison with zero, so any combination of the other flags still
			// traces.
			if (EnterExitTraceOptions == TraceHelperOptions.DisableTrace) {
				return;
			}

			// The same member on the same thread and task yields the same key, so recursive calls
			// stack and ExitReturn finds the matching entry.
			uint uniqueId = CalculteTraceInfoHash(callingMemberName);

			TraceInfo traceInfo = new TraceInfo();
			traceInfo.UniqeID = uniqueId;
			// If an entry is already open for this key it becomes Outer; otherwise TryGetValue
			// leaves Outer null.
			traceInfos.TryGetValue(uniqueId, out traceInfo.Outer);
			// The new entry replaces the old one as the innermost until ExitReturn puts the old
			// one back.
			traceInfos[uniqueId] = traceInfo;

			// Indenting and reading the resulting level happen under one lock, so another thread's
			// write cannot swap the level in between.
			lock (indentLockObject) {
				Trace.Indent();
				traceInfo.IndentLevel = Trace.IndentLevel;
			}

			string line = "Entering";

			// Null or empty parameters leave the line as just 'Entering'.
			if (parameter != null && parameter.Count > 0) {
				List<string> paramList = new List<string>();

				foreach (KeyValuePair<string, object> item in parameter) {
					// Null values print as 'null' with the type 'N/A'.
					paramList.Add($"{item.Key}: {item.Value?.ToString() ?? "null"} ({ item.Value?.GetType().FullName ?? "N/A"})");
				}

				line += $" Parameter: {string.Join("; ", paramList)}";
			}
			
			// Set after the parameters are formatted, so Offset values are measured from just
			// before the Entering line is written.
			traceInfo.EnterTime = DateTime.Now;

			// Offset -1 writes the Entering line one level left of the stored level. Starting at
			// indent 0, Indent gives 1 and the line goes at 0, while messages inside, written with
			// offset 0, appear at 1 beneath it.
			InternalWriteTrace(traceInfo, line, callingMemberName, TraceFilterOptions.Normal, -1, EnterExitTraceOptions);
		}

		/// <summary>
		/// Einstiegs-Trace Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void Enter([CallerMemberName]string callingMemberName = "") {
			Enter((Dictionary<string, object>)null, callingMemberName);
		}

		/// <summary>
		/// Ausstiegs-Trace Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void Exit([CallerMemberName]string callingMemberName = "") {
			// The sentinel keeps the Exiting line free of a Return part.
			ExitReturn(new NoValue(), callingMemberName);
		}

		/// <summary>
		/// Ausstiegs-Trace Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void ExitReturn(object returnValue, [CallerMemberName]string callingMemberName = "") {
			if (EnterExitTraceOptions == TraceHelperOptions.DisableTrace) {
				return;
			}

			uint uniqueId = CalculteTraceInfoHash(callingMemberName);
			TraceInfo traceInfo;
			// Pops the innermost entry for this key. When nothing was open, traceInfo stays null
			// and the line is written without ID or offset at the current indent.
			traceInfos.TryRemove(uniqueId, out traceInfo);
			// Putting Outer back lets an enclosing call of the same member on the same thread and
			// task exit with its own entry.
			if (traceInfo?.Outer != null)
				traceInfos[uniqueId] = traceInfo.Outer;
			
			string line = "Exiting";

			if (!(returnValue is NoValue)) {
				// E.g. returning 42 gives 'Exiting Return:Int32='42'', and a null return gives
				// 'Return:N/A='null''.
				line += $" Return:{returnValue?.GetType().Name ?? "N/A"}='{returnValue?.ToString() ?? "null"}'";
			}

			// Uses the same -1 offset as Enter, so the Exiting line lines up with its Entering
			// line.
			InternalWriteTrace(traceInfo, line, callingMemberName, TraceFilterOptions.Normal, -1, EnterExitTraceOptions);

			// Undoes the Indent from Enter, after the line has been written.
			Trace.Unindent();
		}

		/// <summary>
		/// Trace-Error Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void TraceError(string line, [CallerMemberName]string callingMemberName = "") {
			if (NormalTraceOptions == TraceHelperOptions.DisableTrace) {
				return;
			}

			InternalWriteTrace(line, callingMemberName, TraceFilterOptions.Error, NormalTraceOptions);
		}

		/// <summary>
		/// Trace-Error Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void TraceError(string line, TraceHelperOptions options, [CallerMemberName]string callingMemberName = "") {
			// Unlike the overload above, this writes even when options is DisableTrace; that
			// setting only drops the bracketed prefix.
			InternalWriteTrace(line, callingMemberName, TraceFilterOptions.Error, options);
		}

		/// <summary>
		/// Trace-Info Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void TraceInformation(string line, [CallerMemberName]string callingMemberName = "") {
			if (NormalTraceOptions == TraceHelperOptions.DisableTrace) {
				return;
			}

			InternalWriteTrace(line, callingMemberName, TraceFilterOptions.Information, NormalTraceOptions);
		}

		/// <summary>
		/// Trace-Info Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void TraceInformation(string line, TraceHelperOptions options, [CallerMemberName]string callingMemberName = "") {
			InternalWriteTrace(line, callingMemberName, TraceFilterOptions.Information, options);
		}

		/// <summary>
		/// Trace-Warning Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void TraceWarning(string line, TraceHelperOptions options, [CallerMemberName]string callingMemberName = "") {
			InternalWriteTrace(line, callingMemberName, TraceFilterOptions.Warning, options);
		}

		/// <summary>
		/// Trace-Warning Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void TraceWarning(string line, [CallerMemberName]string callingMemberName = "") {
			if (NormalTraceOptions == TraceHelperOptions.DisableTrace) {
				return;
			}

			InternalWriteTrace(line, callingMemberName, TraceFilterOptions.Warning, NormalTraceOptions);
		}

		/// <summary>
		/// Trace-Info Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void WriteLine(string line, TraceHelperOptions options, [CallerMemberName]string callingMemberName = "") {
			InternalWriteTrace(line, callingMemberName, TraceFilterOptions.Normal, options);
		}
		/// <summary>
		/// Trace-Info Punkt erstellen.
		/// </summary>
		[Conditional("TRACE")]
		public static void WriteLine(string line, [CallerMemberName]string callingMemberName = "") {
			if (NormalTraceOptions == TraceHelperOptions.DisableTrace) {
				return;
			}

			InternalWriteTrace(line, callingMemberName, TraceFilterOptions.Normal, NormalTraceOptions);
		}

		/// <summary>
		/// Löscht den Return-Value
		/// </summary>
		public void ClearReturnValue() {
			ReturnValue = new NoValue();
		}

		/// <summary>
		/// Aufräum-Code ausführen, beendet den Return-Trace
		/// </summary>
		public void Dispose() {
			// Passes the stored ReturnValue, so a using block traces whatever was assigned before
			// leaving it.
			ExitReturn(ReturnValue, callingMemberName);
		}

		/// <summary>
		/// Builds e.g. '[Name:Load; ID:42; Offset:3.5ms] Exiting'; when no part is enabled, the
		/// line is returned unchanged.
		/// </summary>
		private static string BuildLineString(TraceInfo info, string line,string callingMemberName, TraceHelperOptions options) {
			List<string> partList = new List<string>();

			// The name part needs no TraceInfo, so it appears even on messages written outside an
			// open Enter.
			if ((options & TraceHelperOptions.IncludeCallingMemberName) == TraceHelperOptions.IncludeCallingMemberName) {
				partList.Add($"Name:{callingMemberName}");
			}

			if (info != null) {
				BuildTraceInfoParts(info, partList, options);
			}

			if (partList.Count > 0) {
				line = $"[{string.Join("; ", partList)}] {line}";
			}

			return line;
		}

		private static void BuildTraceInfoParts(TraceInfo info, List<string> partList, TraceHelperOptions optionen) {
			if ((optionen & TraceHelperOptions.IncludeUniqueID) == TraceHelperOptions.IncludeUniqueID) {
				partList.Add($"ID:{info.UniqeID.ToString()}");
			}

			if ((optionen & TraceHelperOptions.IncludeDate) == TraceHelperOptions.IncludeDate) {
				// Uses the current local time at the moment of writing, not the Enter time.
				partList.Add($"Time:{DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.FFFFFFF")}");
			}

			if ((optionen & TraceHelperOptions.IncludeTimeOffset) == TraceHelperOptions.IncludeTimeOffset) {
				// Elapsed time since the entry's EnterTime, so later messages in the same scope
				// show growing offsets.
				partList.Add($"Offset:{(DateTime.Now - info.EnterTime).TotalMilliseconds}ms");
			}
		}

		private static uint CalculteTraceInfoHash(string callingMemberName) {
			var managetThreadId = Thread.CurrentThread.ManagedThreadId;
			var taskId = Task.CurrentId;

			// E.g. a name hash of 10 on thread 3 gives 70 ^ 3 = 69; inside task 2 this becomes 483
			// ^ 2 = 481.
			int hashCode = callingMemberName.GetHashCode()*7 ^ managetThreadId;

			if (taskId.HasValue) {
				hashCode = hashCode*7 ^ taskId.Value;
			}

			return (uint)hashCode;
		}

		private static void InternalWriteTrace(TraceInfo info, string line, string callingMemberName, TraceFilterOptions type, int indentOffet, TraceHelperOptions options) {
			// E.g. with Filter = Warning | Error, a Normal line gives 1 & 12 = 0, which differs
			// from 1, so it is dropped.
			if ((type & Filter) != type) {
				return;
			}

			line = BuildLineString(info, line, callingMemberName, options);

			// The global indent is saved, replaced by the entry's level plus the offset, and
			// restored after writing, so a message lands at its scope's depth without shifting
			// other output.
			int alterIndent = Trace.IndentLevel;
			int? indentLevel = info?.IndentLevel;

			lock (indentLockObject) {
				// Without a TraceInfo, the current global indent is used unchanged.
				if (indentLevel.HasValue) {
					Trace.IndentLevel = indentLevel.Value + indentOffet;
				}

				// Each caller passes exactly one kind; any other value that gets past the filter
				// throws.
				switch (type) {
					case TraceFilterOptions.Normal:
						System.Diagnostics.Trace.WriteLine(line);
						break;
					case TraceFilterOptions.Information:
						System.Diagnostics.Trace.TraceInformation(line);
						break;
					case TraceFilterOptions.Warning:
						System.Diagnostics.Trace.TraceWarning(line);
						break;
					case TraceFilterOptions.Error:
						System.Diagnostics.Trace.TraceError(line);
						break;
					default:
						throw new NotSupportedException("Invalid TraceWriteType");
				}

				if (indentLevel.HasValue) {
					Trace.IndentLevel = alterIndent;
				}
			}
		}
		private static void InternalWriteTrace(string line, string callingMemberName, TraceFilterOptions type, TraceHelperOptions options) {
			uint uniqueId = CalculteTraceInfoHash(callingMemberName);

			// An open Enter for the same member, thread and task supplies the indent, ID and
			// offset; otherwise only the name part can be added.
			if (traceInfos.ContainsKey(uniqueId)) {
				InternalWriteTrace(traceInfos[uniqueId], line, callingMemberName, type, 0, options);
			}
			else {
				InternalWriteTrace(null, line, callingMemberName, type, 0, options);
			}
		}
	}
}
