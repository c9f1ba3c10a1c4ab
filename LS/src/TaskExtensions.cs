using System.Threading.Tasks;


namespace de.BrileTia.Core
{
    public static class TaskExtension
    {
        /// <summary>
        /// Forget <paramref name="task"/>
        /// </summary>
        public static void Forget(this Task task)
        {
            // The continuation calls GetResult, so a faulted task rethrows inside that
            // continuation rather than to the caller.
            var awaiter = task.GetAwaiter();
            awaiter.OnCompleted(awaiter.GetResult);
        }

        /// <summary>
        /// Blocks until <paramref name="task"/> returns
        /// </summary>
        public static T WaitForResult<T>(this Task<T> task)
        {
            // Blocks the calling thread. A fault is rethrown as the original exception, not
            // wrapped in AggregateException.
            return task.GetAwaiter().GetResult();
        }
    }
}
