/*
 * Reports the progress of a long-running operation on a WPF ProgressBar and, optionally, a
 * TextBox. Every read or write of a control first calls CheckAccess: on the control's own thread
 * it touches the control directly, and from any other thread it blocks on Dispatcher.Invoke. After
 * a visible change, Value and Status pump pending window messages with Windows Forms DoEvents so
 * the UI repaints while work runs. RequestCancel sets a flag that the worker reads through
 * CancelRequested, and disposal is handed to a callback supplied by the creator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Reflection;
using Autodesk.Map.IM.Data.Util;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard.Pages
{
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal class ProgressBarStatusDisplay : IStatusDisplay, IDisposable
  {
    [NotNull]
    private readonly ProgressBar progressBar;

    [CanBeNull]
    private readonly TextBox textBox;

    /// <summary>
    /// Value redraws the bar only when the new value is a multiple of this interval. It must be
    /// nonzero unless it is 1, because Value divides by it.
    /// </summary>
    private int updateInterval;
    /// <summary>
    /// Holds the last value set through Value, even one that was not drawn, and starts at 0.
    /// </summary>
    private int value;
    private string text;
    /// <summary>
    /// The constructor does not check this callback, so Dispose(bool) skips the call when it is
    /// null.
    /// </summary>
    private readonly GenericDelegate<bool> dispose;
    private bool cancelRequested;

    /// <summary>
    /// Initializes a new ProgressBarStatusDisplay instance
    /// </summary>
    /// <param name="progressBar">The progress bar</param>
    /// <param name="textBox">The text box to display status information in (optional)</param>
    /// <param name="dispose">A callback to a method providing actual disposing logic</param>
    public ProgressBarStatusDisplay([NotNull] ProgressBar progressBar, [CanBeNull] TextBox textBox, [NotNull] GenericDelegate<bool> dispose)
    {
      if (progressBar == null)
      {
        throw new ArgumentNullException("progressBar");
      }

      this.progressBar = progressBar;
      this.textBox = textBox;
      this.dispose = dispose;

      // An interval of 1 makes every change of Value visible.
      updateInterval = 1;
      text = string.Empty;

      // Progress bar provides no public API for initial value initialization...
      if (progressBar.CheckAccess())
      {
        progressBar.Minimum = 0;
        // With the range 0..1 and a value of 0 the bar shows empty until the caller sets Maximum.
        progressBar.Maximum = 1;
        progressBar.Value = value;
      }
      else
      {
        // Invoke blocks until the UI thread has run the delegate, so the bar is reset before the
        // constructor returns.
        progressBar.Dispatcher.Invoke(() =>
                                      {
                                        progressBar.Minimum = 0;
                                        progressBar.Maximum = 1;
                                        progressBar.Value = value;
                                      }, DispatcherPriority.Normal);
      }

      if (this.textBox != null)
      {
        if (this.textBox.CheckAccess())
        {
          this.textBox.Text = string.Empty;
        }
        else
        {
          this.textBox.Dispatcher.Invoke(() => this.textBox.Text = string.Empty, DispatcherPriority.Normal);
        }
      }

      
      // Processes pending window messages so the reset controls repaint at once.
      System.Windows.Forms.Application.DoEvents();
    }


    public bool CancelRequested
    {
      get { return cancelRequested; }
    }

    public bool IsCancelRequested()
    {
      return CancelRequested;
    }

    public int Maximum
    {
      get
      {
        if (progressBar.CheckAccess())
        {
          return (int)progressBar.Maximum;
        }
        else
        {
          // The lambda captures this local, and it is filled before the return because Invoke runs
          // synchronously.
          int returnValue = 0;
          progressBar.Dispatcher.Invoke(() => returnValue = (int)progressBar.Maximum, DispatcherPriority.Normal);
          return returnValue;
        }
      }
      set
      {
        if (progressBar.CheckAccess())
        {
          progressBar.Maximum = value;
        }
        else
        {
          progressBar.Dispatcher.Invoke(() => progressBar.Maximum = value, DispatcherPriority.Normal);
        }
      }
    }

    public int Minimum
    {
      get
      {
        if (progressBar.CheckAccess())
        {
          return (int)progressBar.Minimum;
        }
        else
        {
          int min=0;
          progressBar.Dispatcher.Invoke(() => min = (int)progressBar.Minimum, DispatcherPriority.Normal);
          return min;
        }
      }
      set
      {
        if (progressBar.CheckAccess())
        {
          progressBar.Minimum = value;
        }
        else
        {
          progressBar.Dispatcher.Invoke(() => progressBar.Minimum = value, DispatcherPriority.Normal);
        }
      }
    }

    public void PerformStep()
    {
      // Goes through Value so the interval filter and the redraw still apply.
      Value++;
    }

    public void RequestCancel()
    {
      cancelRequested = true;
    }

    public void ResetCancelRequest()
    {
      cancelRequested = false;
    }

    public string Status
    {
      get { return text; }
      set
      {
        var oldText = text;
        text = value;

        // The text is stored in every case, but the TextBox is written and the UI pumped only when
        // the text differs from the last one.
        if ((textBox != null) && !string.Equals(value, oldText, StringComparison.CurrentCulture))
        {
          if (textBox.CheckAccess())
          {
            textBox.Text = value;
          }
          else
          {
            textBox.Dispatcher.Invoke(() => textBox.Text = value, DispatcherPriority.Normal);
          }
          
          System.Windows.Forms.Application.DoEvents();
        }

      }
    }

    public int UpdateInterval
    {
      get { return updateInterval; }
      set { updateInterval = value; }
    }

    public int Value
    {
      get { return this.value; }
      set
      {
        // Setting the same value again skips the redraw and DoEvents entirely.
        if (this.value != value)
        {
          this.value = value;
          // For example, with an interval of 10, values 1 to 9 are only stored, and 10 redraws the
          // bar.
          if ((updateInterval == 1) || (this.value%updateInterval == 0))
          {
            if (progressBar.CheckAccess())
            {
              progressBar.Value = value;
            }
            else
            {
              progressBar.Dispatcher.Invoke(() => progressBar.Value = value, DispatcherPriority.Normal);
            }
            System.Windows.Forms.Application.DoEvents();
          }
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing && (dispose != null))
      {
        // Passes true to the callback, since disposal here only ever comes through Dispose().
        dispose(disposing);
      }
    }
  }
}
