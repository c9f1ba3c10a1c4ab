/*
 * Runs a delegate on a new background thread in a single-threaded apartment and exposes its result
 * or its exception as a Task. After success, it shuts down the thread's WPF dispatcher. The
 * non-generic form wraps an Action and completes with a null result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace de.BrileTia.Core.Threading
{
  public static class TaskHelper
  {
    public static Task ExecuteInSTAThread(Action act)
    {
      return ExecuteInSTAThread<object>(() => { act(); return null;});
    }

    public static Task<T> ExecuteInSTAThread<T>(Func<T> act)
    {
      var tcs = new TaskCompletionSource<T>();
      var thread = new Thread(() =>
      {
        try
        {
          var t = act();
          tcs.TrySetResult(t);
          // CurrentDispatcher creates a dispatcher for this thread if none exists yet; it is shut
          // down only after the result is set.
          Dispatcher.CurrentDispatcher.InvokeShutdown();
        }
        catch(Exception e)
        {
          tcs.TrySetException(e);
        }
      });
      thread.SetApartmentState(ApartmentState.STA);
      // A background thread, so an action that is still running doesn't keep the process alive.
      thread.IsBackground = true;
      thread.Start();
      return tcs.Task;
    }
  }
}
