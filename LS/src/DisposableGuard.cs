/*
 * Base class that holds a value and hands it to the subclass's Dispose(bool, T) at most once,
 * whether that comes from Dispose or from the finalizer. disposing is true on the explicit path,
 * which also suppresses finalization, and false when the finalizer runs.
 */
using System;

namespace de.BrileTia.Core
{
    public abstract class DisposableGuard<T> : IDisposable
    {
        #region Fields
        private bool disposedValue;
        #endregion Fields
        #region Constructors

        public DisposableGuard(T val)
        {
            this.Value = val;
        }

        ~DisposableGuard()
        {
            this.InternalDispose(false);
        }
        #endregion Constructors
        #region Properties
        public T Value { get; }
        #endregion Properties
        #region Methods
        public void Dispose()
        {
            this.InternalDispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(bool disposing, T value);

        private void InternalDispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                // The flag is set before the callback, so a throw inside it still prevents a
                // second attempt.
                this.disposedValue = true;
                this.Dispose(disposing, this.Value);
            }
        }
        #endregion Methods
    }
}
