/*
 * Base for builders that produce insert, update and delete commands for one data adapter. The
 * adapter is required at construction and never changes, while subclasses supply the commands and
 * the disposal.
 */
using System;

namespace Autodesk.Map.IM.Data.Provider.Common
{
	public abstract class CommonCommandBuilder : IDisposable
	{
		private readonly CommonDataAdapter dataAdapter;

		#region constructor, dispose, dispose pattern

		protected CommonCommandBuilder (CommonDataAdapter dataAdapter)
		{
			if (dataAdapter == null)
				throw new ArgumentNullException ("dataAdapter");

			this.dataAdapter = dataAdapter;
		}

		/// <summary>
		/// Runs the subclass's disposal, then suppresses finalization of this object.
		/// </summary>
		public void Dispose ()
		{
			Dispose (disposing: true);
			GC.SuppressFinalize (this);
		}

		protected abstract void Dispose (bool disposing);

		public abstract bool IsDisposed { get; }

		#endregion

		#region commands

		public abstract CommonCommand GetInsertCommand ();
		public abstract CommonCommand GetUpdateCommand ();
		public abstract CommonCommand GetDeleteCommand ();

		#endregion

		#region data adapter

		public CommonDataAdapter DataAdapter { get { return dataAdapter; }}

		#endregion
	}
}
