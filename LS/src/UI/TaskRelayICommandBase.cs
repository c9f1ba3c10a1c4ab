using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace de.BrileTia.Core.UI
{
  /// <summary>
  /// Runs AsyncExecuteLogic on the thread pool and tracks IsRunning; with CanNotExecuteIfRunning
  /// set, CanExecute is false while a run is active.
  /// </summary>
  public abstract class TaskRelayICommandBase<T> : RelayICommandBase<T>, INotifyPropertyChanged
  {
    protected TaskRelayICommandBase()
    {
      dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
    }

    /// <summary>
    /// DO NOT USE IT!
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Can Control if this instance could be executed more than once.
    /// </summary>
    public bool CanNotExecuteIfRunning { get; set; }

    /// <summary>
    /// Is this instance currently running?
    /// </summary>
    public bool IsRunning
    {
      get
      {
        return _IsRunning;
      }
      set
      {
        _IsRunning = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsRunning)));
      }
    }

    /// <summary>
    /// Called by CanExecute
    /// </summary>
    /// <param name="parameter">The parameter which is type T</param>
    /// <returns>Return true if this Command can be executed, otherwise false</returns>
    protected override bool CanExecuteLogic(T parameter)
    {
      if (CanNotExecuteIfRunning && IsRunning)
      {
        return false;
      }
      return canExecute(parameter);
    }

    /// <summary>
    /// Called by Execute
    /// </summary>
    /// <param name="parameter">The parameter which is type T</param> 
    protected override async void ExecuteLogic(T parameter)
    {
      // Set before the requery, so CanExecuteLogic already sees the running state.
      IsRunning = true;
      // Force a requery
      if (CanNotExecuteIfRunning)
      {
        UpdateCanExecute(parameter);
      }
      await Task.Run(async () =>
      {
        await AsyncExecuteLogic(parameter);
      }).ContinueWith(t => {
        // Runs after the work ends, whether it succeeded or threw, so IsRunning is always reset.
        IsRunning = false;
        // Force a requery
        if (CanNotExecuteIfRunning)
        {
          UpdateCanExecute(parameter);
        }
        // Rethrows the work's exception after the flags are reset; in an async void method it then
        // goes to the captured synchronization context.
        t.GetAwaiter().GetResult();
      });
    }

    /// <summary>
    /// Logic for the async version, which target paramter is type T
    /// </summary>
    /// <param name="parameter">The parameter which is type T</param>   
    /// <returns>An awaitable Task</returns>
    protected abstract Task AsyncExecuteLogic(T parameter);

    protected Predicate<T> canExecute;
    protected Dispatcher dispatcher;

    private bool _IsRunning;
  }
}
