/*
 * Tests single-instance signalling and STA execution. The first AppMutex.Get for a name owns it
 * and raises OpenRequest for commands that a later instance sends over a named pipe of the same
 * name. TaskHelper runs delegates on an STA thread and returns tasks. A failing delegate's own
 * exception is rethrown when its result is awaited.
 */
using System;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using de.BrileTia.Core;
using de.BrileTia.Core.Threading;
using Xunit;

namespace LS.Tests
{
    public class ThreadingTests
    {
        [Fact]
        public void SecondAppMutexSendsTheOpenCommandToTheFirst()
        {
            // A fresh name for each run keeps other instances from colliding with this one.
            string name = "LSTest" + Guid.NewGuid().ToString("N");
            var server = AppMutex.Get(name);
            Assert.False(server.Exists);
            var received = new TaskCompletionSource<string>();
            server.OpenRequest += (s, command) => received.TrySetResult(command);
            // The owning instance cannot send to itself and throws instead.
            Assert.Throws<InvalidOperationException>(() => server.SendOpenCommand("x"));

            using (var client = AppMutex.Get(name))
            {
                Assert.True(client.Exists);
                client.SendOpenCommand("OpenMainWindow");
            }
            // The event is raised away from the test thread, so the test waits on the completion
            // source with a timeout.
            Assert.True(received.Task.Wait(5000));
            Assert.Equal("OpenMainWindow", received.Task.Result);
            received = new TaskCompletionSource<string>();
            // This client connects and closes without sending anything. The next command must
            // still arrive, so the server has to survive an empty connection.
            using (var broken = new NamedPipeClientStream(".", name, PipeDirection.Out))
            {
                broken.Connect(500);
            }
            using (var client = AppMutex.Get(name))
            {
                client.SendOpenCommand("OpenMainWindow");
            }
            Assert.True(received.Task.Wait(5000));
            Assert.Equal("OpenMainWindow", received.Task.Result);
            // Dispose runs on a task with a timeout, so a hanging pipe wait fails the test rather
            // than blocking it.
            Assert.True(Task.Run(() => server.Dispose()).Wait(5000));
        }

        [Fact]
        public void ExecutesInASTAThread()
        {
            Assert.Equal(ApartmentState.STA, TaskHelper.ExecuteInSTAThread(() => Thread.CurrentThread.GetApartmentState()).WaitForResult());
            bool ran = false;
            TaskHelper.ExecuteInSTAThread(() => { ran = true; }).Wait();
            Assert.True(ran);
            var failed = TaskHelper.ExecuteInSTAThread<int>(() => throw new InvalidOperationException("sta"));
            // WaitForResult rethrows the delegate's own exception type and message.
            Assert.Equal("sta", Assert.Throws<InvalidOperationException>(() => failed.WaitForResult()).Message);
        }
    }
}
