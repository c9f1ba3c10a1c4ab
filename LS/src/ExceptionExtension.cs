/*
 * Walks an exception's InnerException chain either to join every message, one per line from outer
 * to inner, or to return the innermost exception; ToDetailedString hands off to
 * DetailedExceptionWriter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace de.BrileTia.Core
{
    public static class ExceptionExtension
    {
        public static string GetAllMessages(this Exception ex)
        {
            var strings = new List<string>();
            // The do-while always includes the outer message; a null ex throws.
            do
            {
                strings.Add(ex.Message);
                ex = ex.InnerException;
            } while (ex != null);

            return String.Join(Environment.NewLine, strings);
        }

        public static Exception GetMostInnerException(this Exception ex)
        {
            while (ex.InnerException != null)
                ex = ex.InnerException;

            return ex;
        }

        public static string ToDetailedString(this Exception ex)
        {
            return DetailedExceptionWriter.ToString(ex);
        }
    }
}
