using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Autodesk.Map.IM.Tools.ProcessCalling
{
  /// <summary>
  /// Runs an external program on a background thread and reports each line it writes to its
  /// standard output and standard error.
  /// </summary>
  public class ProcessCaller
  {
    private readonly ISynchronizeInvoke synchronizingObject;
    private readonly object sync = new object();
    private Thread thread;
    private Process process;
    private volatile bool cancelRequested;
    private bool succeeded;

    /// <param name="synchronizingObject">Raises the events on its thread; null raises them on the reading thread.</param>
    public ProcessCaller(ISynchronizeInvoke synchronizingObject)
    {
      this.synchronizingObject = synchronizingObject;
    }

    public event DataReceivedHandler StdOutReceived;

    public event DataReceivedHandler StdErrReceived;

    public string FileName { get; set; }

    public string Arguments { get; set; }

    public string WorkingDirectory { get; set; }

    public bool CancelRequested
    {
      get { return cancelRequested; }
    }

    /// <summary>
    /// The exception that ended the operation, or null.
    /// </summary>
    public System.Exception FailedExceptionObject { get; private set; }

    public void Start()
    {
      lock (sync)
      {
        if (thread != null && thread.IsAlive)
          throw new AlreadyRunningException();
        cancelRequested = false;
        succeeded = false;
        FailedExceptionObject = null;
        thread = new Thread(Run) { IsBackground = true, Name = "ProcessCaller " + FileName };
        thread.Start();
      }
    }

    /// <summary>
    /// Asks the operation to stop and ends the running program.
    /// </summary>
    public void Cancel()
    {
      cancelRequested = true;
      lock (sync)
      {
        try
        {
          if (process != null && !process.HasExited)
            process.Kill();
        }
        catch (InvalidOperationException)
        {
          // the program has ended meanwhile
        }
      }
    }

    /// <summary>
    /// Waits until the operation has finished.
    /// </summary>
    /// <returns>True if the program ran to its end without a cancel or an exception.</returns>
    public bool WaitUntilDone()
    {
      Thread running;
      lock (sync)
        running = thread;
      if (running != null)
        running.Join();
      return succeeded && !cancelRequested;
    }

    private void Run()
    {
      try
      {
        var startInfo = new ProcessStartInfo(FileName, Arguments ?? string.Empty)
        {
          UseShellExecute = false,
          CreateNoWindow = true,
          RedirectStandardOutput = true,
          RedirectStandardError = true
        };
        if (!string.IsNullOrEmpty(WorkingDirectory))
          startInfo.WorkingDirectory = WorkingDirectory;

        lock (sync)
        {
          if (cancelRequested)
            return;
          process = Process.Start(startInfo);
        }

        var errorReader = new Thread(() => Read(process.StandardError, StdErrReceived)) { IsBackground = true };
        errorReader.Start();
        Read(process.StandardOutput, StdOutReceived);
        errorReader.Join();
        process.WaitForExit();
        succeeded = !cancelRequested;
      }
      catch (System.Exception e)
      {
        FailedExceptionObject = e;
      }
      finally
      {
        lock (sync)
        {
          if (process != null)
            process.Dispose();
          process = null;
        }
      }
    }

    private void Read(TextReader reader, DataReceivedHandler handler)
    {
      string line;
      while ((line = reader.ReadLine()) != null)
        Raise(handler, line);
    }

    private void Raise(DataReceivedHandler handler, string text)
    {
      if (handler == null)
        return;
      var args = new DataReceivedEventArgs(text);
      if (synchronizingObject != null && synchronizingObject.InvokeRequired)
        synchronizingObject.Invoke(handler, new object[] { this, args });
      else
        handler(this, args);
    }
  }
}
