using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;

namespace Autodesk.Pelvotor.Api.Data
{
	/// <summary>
	/// Represents a set of connected Pelvotor data retrieval commands and a database connection that are used to fill a DataSet and update the Pelvotor file.
	/// </summary>
	public class PelvotorDataAdapter : DbDataAdapter
	{
		/// <summary>
		/// Event triggered before executing Update for a row. 
		/// </summary>
		public event EventHandler<RowUpdatingEventArgs> RowUpdating
		{
			// Handlers are kept in the component's shared EventHandlerList under a static key
			// object, so no per-instance delegate field is needed.
			add
			{
				EventHandlerList hs = this.Events;
				object o = m_EventRowUpdating;
				hs.AddHandler(o, value);
			}
			remove
			{
				EventHandlerList hs = this.Events;
				object o = m_EventRowUpdating;
				hs.RemoveHandler(o, value);
			}
		}

		/// <summary>
		/// Event triggered after Update has been executed on a row.
		/// </summary>
		public event EventHandler<RowUpdatedEventArgs> RowUpdated
		{
			add
			{
				EventHandlerList hs = this.Events;
				object o = m_EventRowUpdated;
				hs.AddHandler(o, value);
			}
			remove
			{
				EventHandlerList hs = this.Events;
				object o = m_EventRowUpdated;
				hs.RemoveHandler(o, value);
			}
		}		

		/// <summary>
		/// Raises the RowUpdating event.
		/// </summary>
		/// <param name="value">A RowUpdatingEventArgs that contains the event data. </param>
		protected override void OnRowUpdating(RowUpdatingEventArgs value)
		{
			EventHandlerList hs = this.Events;
			object o = m_EventRowUpdating;
			// The lookup yields null when nothing is subscribed, and the cast yields null if a
			// handler of another delegate type was stored under the same key.
			EventHandler<RowUpdatingEventArgs> handler = hs[o] as EventHandler<RowUpdatingEventArgs>;			
			if (handler != null) 
			{				
				handler(this, value);
			}
		}		

		/// <summary>
		/// Raises the RowUpdated event.
		/// </summary>
		/// <param name="value">A RowUpdatedEventArgs that contains the event data. </param>
		protected override void OnRowUpdated(RowUpdatedEventArgs value)
		{
			EventHandlerList hs = this.Events;
			object o = m_EventRowUpdated;
			EventHandler<RowUpdatedEventArgs> handler = hs[o] as EventHandler<RowUpdatedEventArgs>;
				
			if (handler != null) 
			{				
				handler(this, value);
			}
		}

		/// <summary>
		/// These keys are static so every adapter instance uses the same identity to find its own
		/// handlers in its own Events list.
		/// </summary>
		private static object m_EventRowUpdated = new object();
		private static object m_EventRowUpdating = new object();

		/// <summary>
		/// Initializes a new instance of the PelvotorDataAdapter class with the specified SELECT command text,
		/// and Connection object.
		/// </summary>
		/// <param name="commandText">SELECT command text to use for new PelvotorCommand.</param>
		/// <param name="connection">a connection object to be used.</param>
		public PelvotorDataAdapter(String commandText, PelvotorConnection connection) 
		{

			// If building the command throws, the finally block disposes the half-built adapter
			// before the exception leaves the constructor.
			bool success = false;
			try 
			{
				this.SelectCommand = new PelvotorCommand(commandText, connection);
				success = true;
			} 
			finally 
			{
				if (!success) 
				{
					Dispose(true);
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the PelvotorDataAdapter class with the specified PelvotorCommand as the SelectCommand property and InsertCommand, UpdateCommand and DeleteCommand as NULL reference.
		/// </summary>
		/// <param name="selectCommand">A PelvotorCommand to use as the SelectCommand property.</param>
		public PelvotorDataAdapter(PelvotorCommand selectCommand) 
		{

			// This mirrors the other constructor, so any exception from the setter disposes the
			// adapter before it propagates.
			bool success = false;
			try 
			{
				this.SelectCommand = selectCommand;
				success = true;
			} 
			finally 
			{
				if (!success) 
				{
					Dispose(true);
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the PelvotorDataAdapter class.
		/// </summary>
		public PelvotorDataAdapter() { }

		/// <summary>
		/// Gets or sets a command used to retrieve data from Pelvotor file.
		/// </summary>
		/// <value>A PelvotorCommand that is used during Fill operations to select records from data source for placement in the DataSet.</value>
		public virtual PelvotorCommand SelectCommand 
		{
			get 
			{
				// The base property is typed as DbCommand; the cast throws if a command of another
				// type was assigned through the base class.
				return (PelvotorCommand)base.SelectCommand;
			}
			set 
			{
				base.SelectCommand = value;
			}
		}

		/// <summary>
		/// Gets or sets a PelvotorCommand used to insert data into a Pelvotor file.
		/// </summary>
		/// <value>A PelvotorCommand to insert records in the data source that correspond to new rows in the DataSet.</value>
		public virtual PelvotorCommand InsertCommand 
		{
			get 
			{
				return (PelvotorCommand)base.InsertCommand;
			}
			set 
			{
				base.InsertCommand = value;
			}
		}

		/// <summary>
		///  Gets or sets a PelvotorCommand used to delete records from the Pelvotor file for records corresponding to rows that have been deleted in the DataSet.
		/// </summary>
		/// <value>A PelvotorCommand used during Update to delete records in the Pelvotor file that correspond to deleted rows in the DataSet.</value>
		public virtual PelvotorCommand DeleteCommand 
		{
			get 
			{
				return (PelvotorCommand)base.DeleteCommand;
			}
			set 
			{
				base.DeleteCommand = value;
			}
		}

		/// <summary>
		/// Gets or sets a PelvotorCommand used to update records in a DataSet table with corresponding records in the data source.
		/// </summary>
		/// <value>A PelvotorCommand to update records in the data source with data-bound DataSet rows.</value>
		public virtual PelvotorCommand UpdateCommand 
		{
			get 
			{
				return (PelvotorCommand)base.UpdateCommand;
			}
			set 
			{
				base.UpdateCommand = value;
			}
		}
	}
}
