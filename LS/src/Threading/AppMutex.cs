/*
 * Lets one process hold a named system mutex and receive text from other processes over a named
 * pipe of the same name. Get opens an existing mutex and returns a client. If none exists, it
 * creates the mutex and a pipe server. The server loops asynchronously: it waits for a connection,
 * reads blocks up to a terminating zero byte, raises OpenRequest with the joined UTF-8 text, then
 * disconnects and waits again. Clients send their text with SendOpenCommand. Dispose closes the
 * mutex and, on the server, the pipe.
 */
using System;
using System.IO.Pipes;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Collections.Generic;

namespace de.BrileTia.Core.Threading
{
  /// <summary>
  /// Internal Helper Class for App Mutex
  /// </summary>
  public class AppMutex : IDisposable
  {
    internal AppMutex(string name)
    {
      Exists = false;
      mutex = new Mutex(true, name);
      Name = name;
      // A single server instance, inbound only, with asynchronous options so the wait and the
      // reads complete on callbacks.
      pipeServer = new NamedPipeServerStream(name, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
      // Starts the accept loop, which continues in pipe_Connected.
      pipeServer.BeginWaitForConnection(pipe_Connected, null);
    }

    /// <summary>
    /// Client form: no pipe server is created, so pipeServer stays null, which Dispose allows for.
    /// </summary>
    internal AppMutex(string name, Mutex m)
    {
      Exists = true;
      mutex = m;
      Name = name;
    }
  
    public event EventHandler<string> OpenRequest;
    /// <summary>
    /// Get the exists status
    /// </summary>
    public bool Exists { get; }

    public string Name { get; }

    public static AppMutex Get(string name)
    {
      Mutex m;
      // An existing mutex means another instance already serves; this instance becomes a client.
      if (Mutex.TryOpenExisting(name, out m))
      {
        return new AppMutex(name, m);
      }
      return new AppMutex(name);
    }

    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Send a open request to the available server.
    /// </summary>
    /// <param name="command">The complete command line input string</param>
    /// <exception cref="InvalidOperationException">
    /// Throw if this mutex not represent a client
    /// </exception>
    public void SendOpenCommand(string command)
    {
      if (!Exists)
      {
        throw new InvalidOperationException("This Mutex acts as server!");
      }
      using (var pipeClient = new NamedPipeClientStream(".",Name,PipeDirection.Out,PipeOptions.Asynchronous,TokenImpersonationLevel.None))
      {
        // Waits up to 500 ms for the server to accept; a timeout throws to the caller.
        pipeClient.Connect(500);
        var buffer = Encoding.UTF8.GetBytes(command);
        pipeClient.Write(buffer, 0, buffer.Length);
        // The trailing zero marks the end of the message for pipe_Receive.
        pipeClient.WriteByte(0);
      }
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!disposedValue)
      {
        if (disposing)
        {
          mutex.Dispose();
          // Closing the pipe ends a pending wait or read; its callback then stops
          pipeServer?.Dispose();
        }
        disposedValue = true;
      }
    }

    private void pipe_Connected(IAsyncResult ar)
    {
      try
      {
        pipeServer.EndWaitForConnection(ar);
      }
      catch (ObjectDisposedException)
      {
        return;
      }
      // Fresh state for each connection, so blocks from one message never mix with another's.
      var state = new ReadState
      {
        buffer = new byte[4089],
        blocks = new List<byte[]>()
      };
      pipeServer.BeginRead(state.buffer, 0, state.buffer.Length, pipe_Receive, state);
    }

    private void pipe_Receive(IAsyncResult ar)
    {
      var state = (ReadState)ar.AsyncState;
      int length;
      try
      {
        length = pipeServer.EndRead(ar);
      }
      catch (ObjectDisposedException)
      {
        return;
      }
      if (length > 0)
      {
        var lastBlock = false;
        // Only the last byte of each read is checked for the terminator. For example, "ab\0"
        // arriving in one read stores "ab" and ends the message.
        if (state.buffer[length - 1] == 0)
        {
          length--;
          lastBlock = true;
        }
        var _buffer = state.buffer.SubArray<byte>(0, length);
        state.blocks.Add(_buffer);

        if (lastBlock)
        {
          // All blocks are joined before decoding, so a multi-byte UTF-8 character split across
          // two reads still decodes correctly.
          int _length = 0;
          for (int i = 0; i < state.blocks.Count; i++)
            _length += state.blocks[i].Length;

          int pos = 0;
          _buffer = new byte[_length];
          for (int i = 0; i < state.blocks.Count; i++)
          {
            Array.Copy(state.blocks[i], 0, _buffer, pos, state.blocks[i].Length);
            pos += state.blocks[i].Length;
          }
          var str = Encoding.UTF8.GetString(_buffer);
          // Handlers run on the callback thread of the asynchronous read.
          OpenRequest?.Invoke(this, str);

          // Disconnect frees the single server instance for the next client before the wait starts
          // again.
          pipeServer.Disconnect();
          pipeServer.BeginWaitForConnection(pipe_Connected, null);
        }
        else //More Data
        {
          // Each read gets its own array, and the state carrying it travels with the next read.
          state.buffer = new byte[4089];
          pipeServer.BeginRead(state.buffer, 0, state.buffer.Length, pipe_Receive, state);
        }
      }
      else //Client left without the closing zero
      {
        // The blocks collected so far are dropped, and the server waits for the next client.
        pipeServer.Disconnect();
        pipeServer.BeginWaitForConnection(pipe_Connected, null);
      }
    }

    /// <summary>
    /// Copied by value into each read's async state. The blocks list is shared by reference, so all
    /// reads of one message add to the same list.
    /// </summary>
    private struct ReadState
    {
      public byte[] buffer;
      public List<byte[]> blocks;
    }

    private readonly Mutex mutex;
    private readonly NamedPipeServerStream pipeServer;
    private bool disposedValue = false;
  }
}
