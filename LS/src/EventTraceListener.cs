/*
 * A TraceListener that passes trace output to WriteEvent subscribers instead of writing to a
 * stream. WriteLine appends Environment.NewLine and sends the text through Write, which first
 * emits the indent when NeedIndent is set.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Runtime.Versioning;

namespace de.BrileTia.Core
{
    public class EventTraceListener : TraceListener
    {
        #region Constructors
        public EventTraceListener() : base() { }

        public EventTraceListener(string name) : base(name) { }


        #endregion

        #region Events

        public event EventHandler<string> WriteEvent;

        #endregion

        #region Methods

        public override void Write(string message)
        {
            // The base WriteIndent clears NeedIndent and calls back into Write with the indent
            // text, so the indent arrives as an event of its own.
            if (NeedIndent == true)
                WriteIndent();

            // With no subscribers, the message is dropped.
            if (WriteEvent != null)
                WriteEvent(this, message);
        }

        public override void WriteLine(string message)
        {
            Write(message + Environment.NewLine);
        }

        #endregion


    }
}
