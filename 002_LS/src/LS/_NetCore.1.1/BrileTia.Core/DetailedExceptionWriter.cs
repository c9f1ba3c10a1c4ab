using System;
using System.Runtime.CompilerServices;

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
            if (ex is T)
                return this.toMessage(ex as T);

            throw new InvalidOperationException("Exception is not of type " + ex.GetType().FullName);
        }
    }
}
