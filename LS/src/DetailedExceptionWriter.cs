/*
 * Builds a text report of an exception chain in which per-type formatters can replace the plain
 * message. DetailedExceptioInfo<T> wraps a formatting delegate for one exception type. Register
 * stores it in a concurrent map keyed by that type, and a later registration replaces an earlier
 * one. ToString walks the chain from outer to inner and uses a registered formatter whenever one
 * matches.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Text;

namespace de.BrileTia.Core
{
    public class DetailedExceptioInfo<T> : IDetailedExceptionInfo
where T : Exception
    {
        private Func<T, string> toMessage;

        public DetailedExceptioInfo(Func<T, string> toMessage)
        {
            this.toMessage = toMessage;
        }

        public Type ExceptionType
        {
            get
            {
                return typeof(T);
            }
        }

        public string ExceptionToString(Exception ex)
        {
            // Accepts T or any subclass of it; any other type throws.
            if (ex is T)
                return this.toMessage(ex as T);

            throw new InvalidOperationException("Exception is not of type " + ex.GetType().FullName);
        }
    }

    public static class DetailedExceptionWriter
    {
        private static readonly ConcurrentDictionary<Type, IDetailedExceptionInfo> infos = new ConcurrentDictionary<Type, IDetailedExceptionInfo>();

        /// <summary>
        /// Registers the info that gives the message for its exception type
        /// </summary>
        public static void Register(IDetailedExceptionInfo info)
        {
            infos[info.ExceptionType] = info;
        }

        /// <summary>
        /// Writes type, message and stack trace of each exception of the chain, outer to inner
        /// </summary>
        public static string ToString(Exception ex)
        {
            var builder = new StringBuilder();
            for (; ex != null; ex = ex.InnerException)
            {
                // The lookup uses the exact runtime type, so a formatter registered for a base
                // type is not applied to its subclasses.
                string message = infos.TryGetValue(ex.GetType(), out var info) ? info.ExceptionToString(ex) : ex.Message;
                builder.AppendLine(ex.GetType().FullName + ": " + message);
                if (ex.StackTrace != null)
                    builder.AppendLine(ex.StackTrace);
            }
            return builder.ToString();
        }
    }
}
