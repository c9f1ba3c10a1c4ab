using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace de.BrileTia.Core.UI
{

  /// <summary>
  /// A Basic The Delegate Command Class for Awaitable methology
  /// </summary>
  public class TaskRelayICommand : TaskRelayICommand<object>
  {
    /// <summary>
    /// Initializs an new Instance of this class.
    /// </summary>
    /// <param name="canExecute">The CanExecuteCallback cb</param>
    /// <param name="execute">The ExecutedCallback cb</param>
    public TaskRelayICommand(Predicate<object> canExecute, Action<object,Dispatcher> execute) : base(canExecute, execute)
    {
    }

    /// <summary>
    /// Initializs an new Instance of this class.
    /// </summary>
    /// <param name="execute">The ExecutedCallback cb</param>
    public TaskRelayICommand(Action<object,Dispatcher> execute) : base(execute)
    {
    }

    /// <summary>
    /// Leaves the delegates null; a derived class must assign them before use.
    /// </summary>
    protected TaskRelayICommand()
    {
    }
  }

  /// <summary>
  /// A Basic The Delegate Command Class for Awaitable methology
  /// </summary>
  /// <typeparam name="T">The Parameter Type for this Command</typeparam>
  public class TaskRelayICommand<T> : TaskRelayICommandBase<T>
  {
    /// <summary>
    /// Initializs an new Instance of this class.
    /// </summary>
    /// <param name="canExecute">The CanExecuteCallback cb</param>
    /// <param name="execute">The ExecutedCallback cb</param>
    public TaskRelayICommand(Predicate<T> canExecute, Action<T,Dispatcher> execute) {
      this.canExecute = canExecute;
      this.execute = execute;
      // Dispatcher of the constructing thread, or null if that thread has none; execute gets it so
      // it can reach that thread.
      dispatcher = Dispatcher.FromThread(System.Threading.Thread.CurrentThread);
    }

    /// <summary>
    /// Initializs an new Instance of this class.
    /// </summary>
    /// <param name="execute">The ExecutedCallback cb</param>
    public TaskRelayICommand(Action<T, Dispatcher> execute) : this(p => true, execute)
    {
    }

    /// <summary>
    /// Leaves canExecute and execute null; a derived class must set both before the command is
    /// used.
    /// </summary>
    protected TaskRelayICommand()
    {
    }

    /// <summary>
    /// ExecuteCallback wrapped as Task
    /// </summary>
    /// <param name="parameter">The Parameter which is type T</param>    
    protected override Task AsyncExecuteLogic(T parameter)
    {
      // Runs synchronously inside the Task.Run started by the base class, so it is on a pool
      // thread; UI work must go through the dispatcher.
      execute(parameter, dispatcher);
      // Already completed, because the work has finished by the time execute returns.
      return Task.FromResult<object>(null);
    }

    protected Action<T,Dispatcher> execute;
  }
}
