/*
 * Checks TraceHelper's output by sending every Trace message into a list through an
 * EventTraceListener, changing the static TraceHelper options and filter between calls, and
 * asserting on the collected text. All of this state is process-wide, so the finally block puts it
 * back before any assertion runs.
 */
using System.Collections.Generic;
using System.Diagnostics;
using de.BrileTia.Core;
using de.BrileTia.Core.Diagnostics;
using Xunit;

namespace LS.Tests
{
    public class TracingTests
    {
        [Fact]
        public void TraceHelperWritesEnterExitAndFilteredMessages()
        {
            var lines = new List<string>();
            var listener = new EventTraceListener("test");
            listener.WriteEvent += (s, text) => lines.Add(text);
            Trace.Listeners.Add(listener);
            try
            {
                TraceHelper.EnterExitTraceOptions = TraceHelperOptions.IncludeCallingMemberName;
                TraceHelper.NormalTraceOptions = TraceHelperOptions.IncludeCallingMemberName;
                // The object array carries the traced call's arguments, and setting ReturnValue
                // before disposal makes the exit message report 42.
                using (var trace = new TraceHelper(new object[] { 5 }, "Work"))
                {
                    TraceHelper.WriteLine("inside", "Work");
                    trace.ReturnValue = 42;
                }
                TraceHelper.EnterExitTraceOptions = TraceHelperOptions.IncludeCallingMemberName | TraceHelperOptions.IncludeUniqueID;
                using (new TraceHelper("Again"))
                using (new TraceHelper("Again"))
                {
                }
                // Clearing only the Warning bit drops TraceWarning while TraceError still gets
                // through.
                TraceHelper.Filter = TraceFilterOptions.All & ~TraceFilterOptions.Warning;
                TraceHelper.TraceWarning("hidden");
                TraceHelper.TraceError("broken");
                // DisableTrace in the normal options silences WriteLine, so "off" must never reach
                // the listener.
                TraceHelper.NormalTraceOptions = TraceHelperOptions.DisableTrace;
                TraceHelper.WriteLine("off");
            }
            finally
            {
                // Listener and options are shared statics, so they are reset even if a call above
                // throws, and other tests do not inherit these settings.
                Trace.Listeners.Remove(listener);
                TraceHelper.Filter = TraceFilterOptions.All;
                TraceHelper.EnterExitTraceOptions = TraceHelperOptions.All;
                TraceHelper.NormalTraceOptions = TraceHelperOptions.IncludeTimeOffset | TraceHelperOptions.IncludeUniqueID;
            }
            string all = string.Concat(lines);
            Assert.Contains("[Name:Work] Entering Parameter: 0: 5 (System.Int32)", all);
            Assert.Contains("[Name:Work] inside", all);
            Assert.Contains("[Name:Work] Exiting Return:Int32='42'", all);
            Assert.Contains("Error", all);
            Assert.Contains("broken", all);
            Assert.DoesNotContain("hidden", all);
            Assert.DoesNotContain("off", all);
            // With IncludeUniqueID added, exit lines of the two nested Again scopes are expected
            // not to take the plain "[Name:Again] Exiting" form.
            Assert.DoesNotContain("[Name:Again] Exiting", all);
        }
    }
}
