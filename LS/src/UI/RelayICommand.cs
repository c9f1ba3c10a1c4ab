using System;
using System.Windows.Input;

namespace de.BrileTia.Core.UI
{
  /// <summary>
  /// A Basic The Delegate Command Class, whith CanExecute Support
  /// </summary>
  /// <typeparam name="T">The Target Parameter Type</typeparam>
  public abstract class RelayICommandBase<T> : ICommand
  {
    #region ICommand Members

    /// <summary>
    /// Event for the CanExecuteChanged! Uses in the UI for enable / disable buttons
    /// Adding an event handler will add it to the RequerySuggested event.
    /// </summary>
    public event EventHandler CanExecuteChanged
    {
      // Handlers are added both to the private event raised by UpdateCanExecute and to
      // CommandManager.RequerySuggested, which WPF raises on its own requeries.
      add
      {
        internalCanExecuteChanged += value;
        CommandManager.RequerySuggested += value;
      }
      remove
      {
        // Removal must mirror add, or a handler stays attached to the static RequerySuggested
        // event.
        internalCanExecuteChanged -= value;
        CommandManager.RequerySuggested -= value;
      }
    }

    /// <summary>
    /// Call's the ExecuteLogic method.
    /// </summary>
    /// <param name="parameter">The Parameter which is a type of T.</param>
    public void Execute(object parameter)
    {
      ExecuteLogic(ParamToTOrDefaultOfT(parameter));
    }

    /// <summary>
    /// Call's the CanExecuteLogic method.
    /// </summary>
    /// <param name="parameter">The Parameter which is a type of T.</param>
    /// <returns>Return true if this Command can be executed, otherwise false.</returns>
    public bool CanExecute(object parameter)
    {
      return CanExecuteLogic(ParamToTOrDefaultOfT(parameter));
    }
    #endregion

    /// <summary>
    /// Update the internalCanExecuteChanged event.
    /// Use default(T) as parameter.
    /// </summary>
    public void UpdateCanExecute()
    {
      UpdateCanExecute(default(T));
    }

    /// <summary>
    /// Update the internalCanExecuteChanged event.
    /// Target type T paramter needed.
    /// </summary>
    /// <param name="parameter">The parameter as type T</param>
    public void UpdateCanExecute(T parameter)
    {
      CanExecute(parameter);
      // A local copy keeps a handler removed on another thread from nulling the field between the
      // check and the call.
      EventHandler eventHandler = internalCanExecuteChanged;
      if (eventHandler != null)
      {
        eventHandler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Try to convert this object (parameter) to T or T's default value
    /// </summary>
    /// <param name="parameter">The parameter as object (Can be null too!)</param>
    /// <returns>The parameter as type T.</returns>
    protected T ParamToTOrDefaultOfT(object parameter)
    {
      return parameter.ChangeType<T>();
    }

    /// <summary>
    /// Called by CanExecute
    /// </summary>
    /// <param name="parameter">The parameter which is type T</param>
    /// <returns>Return true of false</returns>
    protected abstract bool CanExecuteLogic(T parameter);

    /// <summary>
    /// Called by Execute
    /// </summary>
    /// <param name="parameter">The parameter which is type T</param>
    protected abstract void ExecuteLogic(T parameter);
    /// <summary>
    /// Raised only through UpdateCanExecute; WPF's own requeries come through RequerySuggested
    /// instead.
    /// </summary>
    protected EventHandler internalCanExecuteChanged;
  }

  /// <summary>
  /// A Basic The Delegate Command Class, whith CanExecute Support
  /// </summary>
  public class RelayICommand : RelayICommand<object>
  {
    /// <summary>
    /// Initializs an new Instance of this class.
    /// </summary>
    /// <param name="canExecute">The CanExecuteCallback cb</param>
    /// <param name="execute">The ExecutedCallback cb</param>
    public RelayICommand(Predicate<object> canExecute, Action<object> execute) : base(canExecute, execute)
    {
    }

    /// <summary>
    /// Initializs an new Instance of this class.
    /// </summary>
    /// <param name="execute">The ExecutedCallback cb</param>
    public RelayICommand(Action<object> execute) : base(execute)
    {
    }

    /// <summary>
    /// Leaves both delegates null; a derived class must assign them before CanExecute or Execute is
    /// called.
    /// </summary>
    protected RelayICommand()
    {
    }
  }

  /// <summary>
  /// A Basic The Delegate Command Class, whith CanExecute Support
  /// </summary>
  /// <typeparam name="T">The Parameter Type for this Command</typeparam>
  public class RelayICommand<T> : RelayICommandBase<T>
  {
    /// <summary>
    /// Initializs an new Instance of this class.
    /// </summary>
    /// <param name="canExecute">The CanExecuteCallback cb</param>
    /// <param name="execute">The ExecutedCallback cb</param>
    public RelayICommand(Predicate<T> canExecute, Action<T> execute)
    {
      // Neither delegate is checked for null here; CanExecute and Execute call them directly.
      this.canExecute = canExecute;
      this.execute = execute;
    }

    /// <summary>
    /// Initializs an new Instance of this class.
    /// </summary>
    /// <param name="execute">The ExecutedCallback cb</param>
    public RelayICommand(Action<T> execute) : this(a => true, execute)
    {
    }

    /// <summary>
    /// Leaves canExecute and execute null; a derived class must set them, or CanExecute and Execute
    /// throw NullReferenceException.
    /// </summary>
    protected RelayICommand()
    {
    }

    /// <summary>
    /// Called by CanExecute
    /// </summary>
    /// <param name="parameter">The parameter which is type T</param>
    /// <returns>Return true if this Command can be execute, otherwise false</returns>
    protected override bool CanExecuteLogic(T parameter)
    {
      return canExecute(ParamToTOrDefaultOfT(parameter));
    }

    /// <summary>
    /// Called by Execute
    /// </summary>
    /// <param name="parameter">The parameter which is type T</param>
    protected override void ExecuteLogic(T parameter)
    {
      execute(ParamToTOrDefaultOfT(parameter));
    }

    protected Predicate<T> canExecute;
    protected Action<T> execute;
  }
}
