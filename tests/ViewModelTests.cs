/*
 * Exercises the UI helpers: NotifyBase holding change events between BeginInit and EndInit,
 * RelayICommand and its typed form, TaskRelayICommand running its action on a task, and
 * IsLoadingGuard. Model is a minimal IIsLoading that raises PropertyChanged on each set.
 * ErrorCollectingContext records an exception escaping TaskRelayICommand, so the test thread can
 * wait for it and inspect it.
 */
using System.Collections.Generic;
using System.Threading;
using de.BrileTia.Core;
using de.BrileTia.Core.UI;
using Xunit;

namespace LS.Tests
{
    public class ViewModelTests
    {
        private class Model : NotifyBase, IIsLoading
        {
            private bool isLoading;

            public bool IsLoading
            {
                get => isLoading;
                set
                {
                    isLoading = value;
                    // Raised on every set, even when the value does not change.
                    RaisePropertyChanged();
                }
            }
        }

        // An async void method hands its exception to the SynchronizationContext, as WPF's dispatcher gets it
        private class ErrorCollectingContext : SynchronizationContext
        {
            /// <summary>
            /// Set once a posted callback throws; the test waits on it because the callback runs on
            /// a pool thread.
            /// </summary>
            public readonly ManualResetEventSlim Failed = new ManualResetEventSlim();
            public System.Exception Error;

            /// <summary>
            /// Runs each posted callback on the thread pool and keeps any exception it throws
            /// instead of letting it leave the pool thread.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        d(state);
                    }
                    catch (System.Exception ex)
                    {
                        Error = ex;
                        Failed.Set();
                    }
                });
            }
        }

        [Fact]
        public void NotifyBaseHoldsEventsDuringInit()
        {
            var model = new Model();
            var names = new List<string>();
            model.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            model.IsLoading = true;
            using (model.BeginInit())
            {
                model.IsLoading = false;
                // A second BeginInit while the first is still open is rejected.
                Assert.Throws<System.InvalidOperationException>(() => model.BeginInit());
            }
            model.BeginInit();
            model.EndInit();
            // The set before init reports "IsLoading". The set inside init is held and then
            // reported on disposal as one event with an empty name. The bare BeginInit/EndInit
            // pair raises another empty-name event even though nothing changed.
            Assert.Equal(new[] { "IsLoading", "", "" }, names);
        }

        [Fact]
        public void RelayCommandsConvertParametersAndCheckCanExecute()
        {
            object executed = null;
            var command = new RelayICommand(p => p != null, p => executed = p);
            // The predicate rejects null, and ExecuteIfEnabled with no argument passes null, so
            // the action runs only once "go" is given.
            Assert.False(command.CanExecute(null));
            command.ExecuteIfEnabled();
            Assert.Null(executed);
            command.ExecuteIfEnabled("go");
            Assert.Equal("go", executed);
            ((System.Windows.Input.ICommand)null).ExecuteIfEnabled();

            int sum = 0;
            // The typed command converts its parameter to int: the string "5" and the long 2 both
            // pass, so sum goes 0, 5, 7.
            var typed = new RelayICommand<int>(i => i > 0, i => sum += i);
            Assert.True(typed.CanExecute("5"));
            typed.Execute("5");
            typed.Execute(2L);
            Assert.Equal(7, sum);
        }

        [Fact]
        public void TaskRelayCommandRunsOnATaskAndBlocksWhileRunning()
        {
            var release = new ManualResetEventSlim();
            var done = new ManualResetEventSlim();
            object parameter = null;
            var command = new TaskRelayICommand((p, dispatcher) => { parameter = p; release.Wait(5000); done.Set(); }) { CanNotExecuteIfRunning = true };
            Assert.True(command.CanExecute(null));
            // Execute returns while the action still blocks on release, so IsRunning is true and
            // CanNotExecuteIfRunning makes CanExecute false.
            command.Execute("p");
            Assert.True(command.IsRunning);
            Assert.False(command.CanExecute(null));
            release.Set();
            Assert.True(done.Wait(5000));
            // IsRunning can clear slightly after done is set, so this polls instead of asserting
            // at once.
            SpinWait.SpinUntil(() => !command.IsRunning, 5000);
            Assert.True(command.CanExecute(null));
            Assert.Equal("p", parameter);

            var failing = new TaskRelayICommand((p, dispatcher) => throw new System.InvalidOperationException("task"));
            var context = new ErrorCollectingContext();
            var previous = SynchronizationContext.Current;
            // The action's exception is expected to arrive through the context that is current at
            // Execute; the previous context is restored so this thread is left as it was.
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                failing.Execute(null);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            Assert.True(context.Failed.Wait(5000));
            Assert.Equal("task", context.Error.Message);
            // After the failure, the command is no longer marked running.
            Assert.False(failing.IsRunning);
        }

        [Fact]
        public void IsLoadingGuardResetsLoadingUnlessCanceled()
        {
            var model = new Model { IsLoading = true };
            using (new IsLoadingGuard(model))
            {
            }
            // Disposing a guard whose token is not canceled sets IsLoading back to false.
            Assert.False(model.IsLoading);

            var cts = new CancellationTokenSource();
            model.IsLoading = true;
            var guard = new IsLoadingGuard(cts.Token, model);
            // Once the token is canceled, disposal leaves IsLoading unchanged.
            cts.Cancel();
            guard.Dispose();
            Assert.True(model.IsLoading);
        }
    }
}
