/*
 * Holds progress and cancellation state for IStatusDisplay and raises PropertyChanged on the
 * thread of a given Dispatcher. Each setter stores the value only when it differs and queues the
 * notification at DataBind priority, so code on another thread can update progress without
 * touching UI objects directly. Notifications are asynchronous, so a listener reads the property's
 * current value when the queued call runs, which may already differ from the value that caused it.
 * RequestCancel and ResetCancelRequest set the flag that IsCancelRequested reads.
 */
using System;
using System.Reflection;
using System.Windows.Threading;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.ExceptionDialog;

namespace Autodesk.Map.IM.Forms.WpfControls.StatusDisplay
{
  public class WpfStatusDisplay : IStatusDisplay, System.ComponentModel.INotifyPropertyChanged
  {
    private int minimum;
    private int maximum = 100;
    private int updateInterval = 1;
    private int value;
    private string status;
    private bool cancelRequested;

    public WpfStatusDisplay(Dispatcher dispatcher)
    {
      if (null == dispatcher)
      {
        throw new ArgumentNullException("dispatcher");
      }
      Dispatcher = dispatcher;
    }

    protected Dispatcher Dispatcher { get; private set; }

    public bool CancelRequested
    {
      get
      {
        return cancelRequested;
      }
      set
      {
        if (cancelRequested != value)
        {
          cancelRequested = value;
          // Inside a setter the current method is named like set_CancelRequested, so dropping the
          // first four characters leaves the property name. Every setter below uses the same
          // trick.
          InvokePropertyChangedAsync(MethodInfo.GetCurrentMethod().Name.Substring(4));
        }
      }
    }

    public int Minimum
    {
      get
      {
        return minimum;
      }
      set
      {
        if (minimum != value)
        {
          minimum = value;
          InvokePropertyChangedAsync(MethodInfo.GetCurrentMethod().Name.Substring(4));
        }
      }
    }

    public int Maximum
    {
      get
      {
        return maximum;
      }
      set
      {
        if (maximum != value)
        {
          maximum = value;
          InvokePropertyChangedAsync(MethodInfo.GetCurrentMethod().Name.Substring(4));
        }
      }
    }

    public int UpdateInterval
    {
      get
      {
        return updateInterval;
      }
      set
      {
        if (updateInterval != value)
        {
          updateInterval = value;
          InvokePropertyChangedAsync(MethodInfo.GetCurrentMethod().Name.Substring(4));
        }
      }
    }

    public int Value
    {
      get
      {
        return value;
      }
      set
      {
        if (this.value != value)
        {
          this.value = value;
          InvokePropertyChangedAsync(MethodInfo.GetCurrentMethod().Name.Substring(4));
        }
      }
    }

    public string Status
    {
      get
      {
        return status;
      }
      set
      {
        // An ordinal comparison that treats two nulls as equal, so setting null over null raises
        // nothing.
        if (false == string.Equals(status, value, StringComparison.Ordinal))
        {
          status = value;
          InvokePropertyChangedAsync(MethodInfo.GetCurrentMethod().Name.Substring(4));
        }
      }
    }

    public void PerformStep()
    {
      // Steps are clamped at Maximum. With Value 99 and Maximum 100 the step gives 100, and later
      // calls do nothing. Each step that changes Value queues one notification.
      if (Value < Maximum)
      {
        Value++;
      }
    }

    public bool IsCancelRequested()
    {
      return CancelRequested;
    }

    public void RequestCancel()
    {
      CancelRequested = true;
    }

    public void ResetCancelRequest()
    {
      CancelRequested = false;
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    protected void InvokePropertyChangedAsync(string propertyName)
    {
      // Without subscribers nothing is queued. The lambda checks again because handlers may be
      // removed before the queued call runs.
      if (null == PropertyChanged)
      {
        return;
      }

      if (String.Empty.Equals(propertyName))
      {
        // probably called outside properties; pass a null to indicate that *no* property really changed
        propertyName = null;
      }

      GenericDelegate<string> propertyChangedDispatcher = 
        name =>
        {
          if (null != PropertyChanged)
          {
            try
            {
              // An exception thrown by a handler is shown in the exception dialog instead of
              // escaping into the dispatcher loop.
              PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
            catch (System.Exception ex)
            {
              ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
          }
        };

      // BeginInvoke returns at once, so the setter never waits for the UI thread.
      Dispatcher.BeginInvoke(DispatcherPriority.DataBind, propertyChangedDispatcher, propertyName);
    }
  }
}
