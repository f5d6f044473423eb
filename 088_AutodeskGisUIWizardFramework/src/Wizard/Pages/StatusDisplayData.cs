using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace Autodesk.Gis.UI.WizardFramework.Wizard.Pages
{
	/// <summary>
	/// Class for communication between the progress control and the task to display the progress of the task.
	/// </summary>
	public class StatusDisplayData : IStatusDisplay, INotifyPropertyChanged
	{
		/// <summary>
		/// Setters may be called from the task thread. Notifications are always posted to this
		/// dispatcher rather than raised on the calling thread.
		/// </summary>
		private readonly Dispatcher dispatcher;

		private Boolean cancelRequested;
		private String status = String.Empty;
		private Int32 minimum;
		/// <summary>
		/// Defaults are a range of 0 to 100, a value of 0 and a notification on every step.
		/// </summary>
		private Int32 maximum = 100;
		private Int32 updateInterval = 1;
		private Int32 value;

		public StatusDisplayData(Dispatcher dispatcher)
		{
			this.dispatcher = dispatcher;
		}

		public Boolean CancelRequested
		{
			get
			{
				return this.cancelRequested;
			}
		}

		/// <summary>
		/// Returns whether the task should be cancelled immediately.
		/// </summary>
		public Boolean IsCancelRequested()
		{
			return this.CancelRequested;
		}

		/// <summary>
		/// Gets/sets the maximum value of the progress bar.
		/// </summary>
		public Int32 Maximum
		{
			get
			{
				return this.maximum;
			}
			set
			{
				// Maximum must stay above Minimum. To move from 0..100 to 200..300, set Maximum to
				// 300 first, then Minimum to 200. Setting Minimum first throws, because 200 >=
				// 100. Value is not clamped when the range changes.
				if (value <= this.Minimum)
				{
					throw new ArgumentOutOfRangeException("value", value, "The maximum value has to be a greater than the minimum.");
				}

				if (this.maximum != value)
				{
					this.maximum = value;
					FirePropertyChangedAsync("Maximum");
				}
			}
		}

		/// <summary>
		/// Gets/sets the minimum value of the progress bar.
		/// </summary>
		public Int32 Minimum
		{
			get
			{
				return this.minimum;
			}
			set
			{
				if (value >= this.Maximum)
				{
					throw new ArgumentOutOfRangeException("value", value, "The minimum value has to be a lower than the maximum.");
				}

				if (this.minimum != value)
				{
					this.minimum = value;
					FirePropertyChangedAsync("Minimum");
				}
			}
		}

		public void PerformStep()
		{
			// Stops at Maximum instead of throwing.
			if (this.Value < this.Maximum)
			{
				this.Value++;
			}
		}

		/// <summary>
		/// Sets the cancel requested flag.
		/// </summary>
		public void RequestCancel()
		{
			if (!this.cancelRequested)
			{
				// Cancel is accepted unless a ConfirmCancel handler sets Cancel to false. With no
				// handlers it is always accepted. Once accepted, further requests do nothing until
				// ResetCancelRequest.
				CancelEventArgs args = new CancelEventArgs(true);

				if (this.ConfirmCancel != null)
				{
					this.ConfirmCancel(this, args);
				}

				if (args.Cancel)
				{
					this.cancelRequested = true;
					FirePropertyChangedAsync("CancelRequested");
				}
			}
		}

		public void ResetCancelRequest()
		{
			this.cancelRequested = false;
			FirePropertyChangedAsync("CancelRequested");
		}

		/// <summary>
		/// Gets/sets the status text.
		/// </summary>
		public String Status
		{
			get
			{
				return this.status;
			}
			set
			{
				if (value == null)
				{
					value = String.Empty;
				}

				// Null is stored as an empty string. Unchanged text, compared ordinally, raises no
				// notification.
				if (String.Equals(value, this.status, StringComparison.Ordinal))
				{
					return;
				}

				this.status = value;

				FirePropertyChangedAsync("Status");
			}
		}

		/// <summary>
		/// Defines the step value when status should be updated (requested).
		/// </summary>
		public Int32 UpdateInterval
		{
			get
			{
				return this.updateInterval;
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				if (value != this.updateInterval)
				{
					this.updateInterval = value;
					// A null name refreshes every binding, which also picks up a Value that
					// earlier throttling skipped.
					if (value == 1 || this.Value % value == 0)
					{
						FirePropertyChangedAsync(null);
					}
				}
			}
		}

		/// <summary>
		/// Gets/sets the current value of the progress bar.
		/// </summary>
		public Int32 Value
		{
			get
			{
				return this.value;
			}
			set
			{
				// Both bounds are inclusive: Minimum <= Value <= Maximum.
				if (value < this.Minimum)
				{
					throw new ArgumentOutOfRangeException("value", value, "A new value has to be greater than the minimum.");
				}

				if (value > this.Maximum)
				{
					throw new ArgumentOutOfRangeException("value", value, "A new value has to be lesser than the maximum.");
				}

				if (this.value != value)
				{
					this.value = value;

					// Throttling: with an interval of 10, values 1 to 9 raise nothing and 10
					// raises Value. Bindings can lag behind Value by up to interval - 1 steps.
					if (this.UpdateInterval == 1 || value % this.UpdateInterval == 0)
					{
						FirePropertyChangedAsync("Value");
					}
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void FirePropertyChangedAsync(String propertyName)
		{
			if(this.PropertyChanged == null)
			{
				return;
			}
			
			// An empty name is sent as null, which listeners read as "all properties changed".
			if( String.IsNullOrEmpty(propertyName) )
			{
				propertyName = null;
			}

			GenericDelegate<String> action = new GenericDelegate<String>( delegate( String name )
			{
				if( this.PropertyChanged != null )
				{
					try
					{
						this.PropertyChanged( this, new PropertyChangedEventArgs( name ) );
					}
					catch( Exception e )
					{
						throw e;
					}
				}
			} );

			// Handlers run later on the dispatcher thread. A property read there may already hold
			// a newer value than the one that triggered the event.
			this.dispatcher.BeginInvoke( DispatcherPriority.DataBind, action, propertyName );
		}

		/// <summary>
		/// This event fires if the user requests a cancel operation and the task can be cancelled with user confirmation.
		/// </summary>
		public event CancelEventHandler ConfirmCancel;
	}
}
