using System;
using System.ComponentModel;
using System.Windows.Threading;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.ExceptionDialog;

namespace Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages
{
    /// <summary>
    /// Status information display.
    /// </summary>
    public class StatusDisplayData : IStatusDisplay, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Gets a value indicating whether a cancel has been requested.
        /// </summary>
        /// <value><c>true</c> if the cancel has been requested; otherwise, <c>false</c>.</value>
        public bool CancelRequested
        {
            get { return cancelRequested; }
        }

        /// <summary>
        /// Returns a value indicating whether cancellation is requested.
        /// </summary>
        /// <returns>If true then cancellation has been requested.</returns>
        public bool IsCancelRequested()
        {
            return CancelRequested;
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>The maximum value.</value>
        public int Maximum
        {
            get { return maximum; }
            set
            {
                // Maximum must be strictly greater than Minimum. To move from 0..100 to 200..300,
                // set Maximum to 300 first and then Minimum to 200. In the reverse order, Minimum
                // 200 against Maximum 100 throws. Value is not adjusted when the range changes.
                if (value <= Minimum)
                {
                    throw new ArgumentOutOfRangeException("value", value, @"The maximum value has to be a greater than the minimum.");
                }

                if (maximum != value)
                {
                    maximum = value;
                    FirePropertyChangedAsync("Maximum");
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        /// <value>The minimum value.</value>
        public int Minimum
        {
            get { return minimum; }
            set
            {
                if (value >= Maximum)
                {
                    throw new ArgumentOutOfRangeException("value", value, @"The minimum value has to be a lower than the maximum.");
                }

                if (minimum != value)
                {
                    minimum = value;
                    FirePropertyChangedAsync("Minimum");
                }
            }
        }

        /// <summary>
        /// Performs a single progress step.
        /// </summary>
        public void PerformStep()
        {
            // do not exceed the maximum for the value
            if (Value < Maximum)
            {
                // This goes through the Value setter, so UpdateInterval applies. Once Value
                // reaches Maximum, further steps do nothing.
                Value++;
            }
        }

        /// <summary>
        /// Requests a cancel.
        /// </summary>
        public void RequestCancel()
        {
            // cancel can only be requested once
            if (cancelRequested)
            {
                // Once a request is accepted, ConfirmCancel is not raised again until
                // ResetCancelRequest.
                return;
            }

            // Cancel starts as true, so the request is accepted unless a handler sets it to false.
            // With no handler it is always accepted. With several handlers, the last one to write
            // decides.
            CancelEventArgs args = new CancelEventArgs(true);

            // trigger event to give calling code a chance to reject the request
            if (ConfirmCancel != null)
            {
                ConfirmCancel(this, args);
            }

            if (args.Cancel)
            {
                cancelRequested = true;
                FirePropertyChangedAsync("CancelRequested");
            }
        }

        /// <summary>
        /// Resets the cancel request.
        /// </summary>
        public void ResetCancelRequest()
        {
            cancelRequested = false;
            FirePropertyChangedAsync("CancelRequested");
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public string Status
        {
            get { return status; }
            set
            {
                if (value == null)
                {
                    // Null is stored as empty, so the getter never returns null. Setting null when
                    // the status is already empty raises no notification.
                    value = string.Empty;
                }

                if (String.Equals(value, status, StringComparison.Ordinal))
                {
                    return;
                }
                status = value;
                FirePropertyChangedAsync("Status");
            }
        }

        /// <summary>
        /// Gets or sets the update interval.
        /// </summary>
        /// <value>The update interval.</value>
        public int UpdateInterval
        {
            get { return updateInterval; }
            set
            {
                // sanity check
                if (value <= 0)
                {
                    // Rejecting zero also prevents a modulo by zero in the Value setter.
                    throw new ArgumentOutOfRangeException("value");
                }

                if (value != updateInterval)
                {
                    updateInterval = value;
                    // if new update interval and current progress value match -> fire property changed
                    if (value == 1 || (Value % value) == 0)
                    {
                        // A null name tells bindings that every property changed. Example: Value
                        // 30 with the interval changed to 10 gives 30 % 10 == 0, so everything
                        // refreshes.
                        FirePropertyChangedAsync(null);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        /// <value>The value.</value>
        public int Value
        {
            get { return value; }
            set
            {
                // sanity check
                if (value < Minimum)
                {
                    throw new ArgumentOutOfRangeException("value", value, @"A new value has to be greater than the minimum.");
                }

                // sanity check
                if (value > Maximum)
                {
                    throw new ArgumentOutOfRangeException("value", value, @"A new value has to be lesser than the maximum.");
                }

                if (this.value != value)
                {
                    this.value = value;
                    // if new value and same as current update interval -> fire property changed
                    if (UpdateInterval == 1 || (value % UpdateInterval == 0))
                    {
                        // With UpdateInterval 10, values 10, 20 and 30 notify, while 15 does not,
                        // and a later skipped value is never reported. Value 0 always notifies.
                        FirePropertyChangedAsync("Value");
                    }
                }
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Event that is triggered when a property on this object has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Triggers the property changed event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void FirePropertyChangedAsync(string propertyName)
        {
            // if no event to trigger -> leave
            if (PropertyChanged == null)
            {
                return;
            }

            // an empty property name is passed on as null
            if (string.IsNullOrEmpty(propertyName))
            {
                propertyName = null;
            }

            // callback that triggers the event
            GenericDelegate<string> triggerEvent = delegate(string name)
            {
                // Checked again at dispatch time, because handlers may have unsubscribed since the
                // call was queued.
                if (PropertyChanged != null)
                {
                    try
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs(name));
                    }
                    catch (System.Exception ex)
                    {
                        // A handler exception is shown in a dialog rather than propagating out of
                        // the dispatcher callback.
                        ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                    }
                }
            };

            // Queued at DataBind priority from any thread. Handlers read the current values when
            // the call runs, which may be newer than the value that triggered it.
            dispatcher.BeginInvoke(DispatcherPriority.DataBind, triggerEvent, propertyName);
        }

        /// <summary>
        /// Occurs when the step display requests a confirmation for a cancel.
        /// </summary>
        public event CancelEventHandler ConfirmCancel;

        #endregion Events

        #region Members

        /// <summary>
        /// Defines whether a cancel has been requested.
        /// </summary>
        private bool cancelRequested;

        /// <summary>
        /// Defines the minimum value.
        /// </summary>
        private int minimum;

        /// <summary>
        /// Defines the current progress value.
        /// </summary>
        private int value;

        /// <summary>
        /// Status text.
        /// </summary>
        private string status = String.Empty;

        /// <summary>
        /// Defines the maximum value.
        /// </summary>
        private int maximum = 100;

        /// <summary>
        /// Defines the number of proress steps that should be skipped when triggering the "Value" property changed event.
        /// </summary>
        private int updateInterval = 1;

        /// <summary>
        /// WPF Dispatcher.
        /// </summary>
        private readonly Dispatcher dispatcher;

        #endregion Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusDisplayData"/> class.
        /// </summary>
        public StatusDisplayData(Dispatcher dispatcher)
        {
            // This must be the UI dispatcher. A null dispatcher fails in FirePropertyChangedAsync
            // as soon as there is a subscriber.
            this.dispatcher = dispatcher;
        }

        #endregion Constructor
    }
}
