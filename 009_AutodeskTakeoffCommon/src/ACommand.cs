/*
 * Base for UI commands that can be run, checked, enabled and locked. Execute wraps the subclass's
 * DoExecute in a metric timer and start/end waypoints, and the finally block closes both even if
 * DoExecute throws. Checked and Enabled raise PropertyChanged only on a real change and only while
 * Locked is false.
 */
using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using System.ComponentModel;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Utilities.Diagnostics;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Common
{
	public abstract class ACommand : INotifyPropertyChanged
	{
		protected ITakeoffInstance mTakeoffInstance;
		protected object mTag;
		protected bool mEnabled;
		protected bool mChecked;
		protected bool mLocked;
        /// <summary>
        /// Stays Guid.Empty unless a subclass or the CommandId setter assigns a value.
        /// </summary>
        protected Guid mCommandID=Guid.Empty; // Override in the commands to assign an ID


		#region Constructors

		protected ACommand(ITakeoffInstance takeoffInstance)
			: base()
		{
			mTakeoffInstance = takeoffInstance;
		}

		protected ACommand()
			: base()
		{
		}

		#endregion // Constructors


		#region Methods

		public void Execute()
		{
			Execute(null);
		}

		/// <summary>
		/// Non-null data goes to DoExecute(object), whose base body does nothing, so a subclass
		/// must override it to use the data; null goes to DoExecute().
		/// </summary>
		public void Execute(object data)
		{
            MetricMonitor.Instance.PushTimer(GetType().Name);
			CIP.waypointReachedCommandStart(GetType().Name);
			try
			{
				if (data != null)
				{
					DoExecute(data);
				}
				else
				{
					DoExecute();
				}
			}
			finally
			{
				// Closes in reverse order of opening: end waypoint first, then the timer pushed
				// above is popped.
				CIP.waypointReachedCommandEnd(GetType().Name);
                MetricMonitor.Instance.Pop();
			}
		}

		public abstract void DoExecute();

		public virtual void DoExecute(object data)
		{
		}

		#endregion // Methods


		#region Properties

		public bool Checked
		{
			get
			{
				return mChecked;
			}
			set
			{
				// While Locked is true, assignments are silently dropped and no event fires.
				if (mChecked != value && !Locked)
				{
					mChecked = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Checked"));
				}
			}
		}

		public bool Enabled
		{
			get
			{
				return mEnabled;
			}
			set
			{
				if (mEnabled != value && !Locked)
				{
					mEnabled = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Enabled"));
				}
			}
		}

		public bool Locked
		{
			get
			{
				return mLocked;
			}
			set
			{
				// Not gated by Locked, so unlocking is always possible.
				if (mLocked != value)
				{
					mLocked = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Locked"));
				}
			}
		}

        public object Tag
		{
			get
			{
				return mTag;
			}
			set
			{
				mTag = value;
			}
		}

        public Guid CommandId
        {
            get
            {
                return mCommandID;
            }
            set
            {
                mCommandID = value;
            }
        }

		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// A local copy keeps a handler removed after the null check from causing a null call.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion // Properties

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		public virtual void ApplySettings()
		{
		}

		public virtual void SaveSettings()
		{
		}

		/// <summary>
		/// Null when the parameterless constructor was used.
		/// </summary>
		protected ITakeoffInstance TakeoffInstance
		{
			get
			{
				return mTakeoffInstance;
			}
		}
	}
}
